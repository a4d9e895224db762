/*
 * Models a group as it moves between a six-column CSV row, a five-column database row and memory.
 * The CSV constructor carries at most one member per row, while the database form stores the whole
 * member list as a JSON array of [type, id] pairs. ParseMembers and GetMembersString convert that
 * JSON in both directions, and the add and delete methods edit the list in between. The database
 * string is also the basis of equality and hashing, so two groups match when name, memo, publish
 * flag, members in list order and DN all match, whatever their proc code.
 */
using AD_Tool.Common;
using AD_Tool.Config;
using Codeplex.Data;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AD_Tool.AD_Util;

namespace AD_Tool.ExportDB
{
    public class PDGroup
    {
        protected Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// String codes held in proc; a group built in memory starts at None.
        /// </summary>
        public static class Proc
        {
            public const string Add = "11";
            public const string Update = "12";
            public const string Delete = "13";
            public const string None = "99";

            public const string AddMember = "21";
            public const string DelMember = "23";
        }
        /// <summary>
        /// Type codes stored as the first element of each member pair; isUser and isGroup compare
        /// against them.
        /// </summary>
        public static class MemberType
        {
            public const string User = "3";
            public const string Group = "10";
        }
        /// <summary>
        /// Groups テーブルの列名。DN は PDUser.Key.DN と同じ名前
        /// </summary>
        public static class Key
        {
            public const string Name = "name";
            public const string Memo = "memo";
            public const string PublishMembers = "publishMembers";
            public const string Members = "members";
            public const string DN = PDUser.Key.DN;
        }
        /// <summary>
        /// Values for publishMembers; a new group starts at Disable.
        /// </summary>
        public class Select
        {
            public static string Enable = "1";
            public static string Disable = "0";
        }
        /// <summary>
        /// One [type, id] member entry; equality and hashing use both strings, so a user and a
        /// group with the same id stay distinct.
        /// </summary>
        public class Member 
        {
            public string type = "";
            public string id = "";

            public Member()
            {

            }


            /// <summary>
            /// Expects an indexable JSON value such as a parsed ["3", "u1"] pair: element 0 becomes
            /// the type and element 1 the id.
            /// </summary>
            public Member(dynamic json)
            {
                type = json[0];
                id = json[1];
            }

            /// <summary>
            /// Parses a single pair text like ["10","g1"] and reads it the same way; parse errors
            /// are not caught here.
            /// </summary>
            public Member(string jsonStr)
            {
                dynamic json = DynamicJson.Parse(jsonStr);

                type = json[0];
                id = json[1];
            }

            public Member(string type, string id)
            {
                this.type = type;
                this.id = id;
            }

            public bool isUser()
            {
                return (this.type == PDGroup.MemberType.User);
            }
            public bool isGroup()
            {
                return (this.type == PDGroup.MemberType.Group);
            }

            public override bool Equals(object obj)
            {
                // Anything that is not a Member, null included, falls back to object.Equals, which
                // compares references and so returns false.
                if (obj == null || !(obj is Member))
                {
                    return base.Equals(obj);
                }

                Member o = (Member)obj;

                if (type != o.type) { return false; }
                if (id != o.id) { return false; }

                return true;
            }

            public override int GetHashCode()
            {
                // Hashes the same two fields Equals compares, so equal members land in the same
                // hash bucket.
                return Tuple.Create(type, id).GetHashCode();
            }
        }

        public string proc = PDGroup.Proc.None;
        public string name = "";
        public string memo = "";
        public string publishMembers = Select.Disable;

        public List<Member> members = new List<Member>();

        /// <summary>
        /// Set by the database, name/DN and copy constructors; the CSV layout has no DN column.
        /// </summary>
        public string dn = "";

        public PDGroup()
        {

        }
        /// <summary>
        /// Reads an export row: proc, name, memo, publishMembers, member type, member id. Exactly
        /// six columns are required, and a member is added only when both type and id are
        /// non-empty.
        /// </summary>
        public PDGroup(string[] csvFields)
        {
            if (csvFields.Length != 6)
            {
                throw new Exception("不明なフォーマットです。：" + Util.ToCSVString(csvFields));
            }

            proc = csvFields[0];
            name = csvFields[1];
            memo = csvFields[2];
            publishMembers = csvFields[3];

            if (!csvFields[4].Equals("") && !csvFields[5].Equals(""))
            {
                members.Add(new Member(csvFields[4], csvFields[5]));
            }

        }

        /// <summary>
        /// Reads a stored row in the order ToDBString writes it (name, memo, publishMembers,
        /// members JSON, dn); proc is not stored and comes from the caller.
        /// </summary>
        public PDGroup(string proc, string[] dbFields)
        {
            if (dbFields.Length != 5)
            {
                throw new Exception("不明なフォーマットです。：" + Util.ToCSVString(dbFields));
            }

            this.proc = proc;

            name = dbFields[0];
            memo = dbFields[1];
            publishMembers = dbFields[2];

            members = ParseMembers(dbFields[3]);
            dn = dbFields[4];
        }

        public PDGroup(string proc, string name, string dn)
        {
            this.proc = proc;
            this.name = name;
            this.dn = dn;
        }

        /// <summary>
        /// Builds a new list, so adding or removing members on the copy leaves the source list
        /// alone, though the Member objects themselves are shared.
        /// </summary>
        public PDGroup(PDGroup pdGroup)
        {
            this.proc = pdGroup.proc;
            name = pdGroup.name;
            memo = pdGroup.memo;
            publishMembers = pdGroup.publishMembers;
            members.AddRange(pdGroup.members);
            dn = pdGroup.dn;
        }

        /// <summary>
        /// An empty string yields an empty list; otherwise the text must be a JSON array of pairs,
        /// e.g. [["3","u1"],["10","g1"]] gives user u1 and group g1. Any parse or shape error is
        /// rethrown with the raw text in the message.
        /// </summary>
        public List<Member> ParseMembers(string jsonStr)
        {
            List<Member> pdMembers = new List<Member>();

            if (jsonStr == "")
            {
                return pdMembers;
            }

            try
            {
                dynamic json = DynamicJson.Parse(jsonStr);
                foreach (dynamic member in json)
                {
                    pdMembers.Add(new Member(member));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("不明なメンバー情報形式：" + jsonStr, ex);
            }

            return pdMembers;
        }

        /// <summary>
        /// Serializes members as an array of [type, id] string pairs in list order, the form
        /// ParseMembers reads back.
        /// </summary>
        public string GetMembersString()
        {
            List<string[]> memberPairs = new List<string[]>();

            foreach (Member member in members)
            {
                memberPairs.Add(new string[] { member.type, member.id });
            }

            return DynamicJson.Serialize(memberPairs.ToArray());
        }

        public void AddMember(string type, string id)
        {
            AddMember(new Member(type, id));
        }

        /// <summary>
        /// Appends without a duplicate check, so the same pair can be added twice.
        /// </summary>
        public void AddMember(Member member)
        {

            members.Add(member);
        }

        /// <summary>
        /// Removes only the first member matching both type and id; no match leaves the list
        /// unchanged.
        /// </summary>
        public void DeleteMember(string type, string id)
        {
            int index = members.FindIndex(m => { return ((m.type == type) && (m.id == id)); });
            if (index >= 0)
            {
                members.RemoveAt(index);
            }
        }

        /// <summary>
        /// Writes the six-column export layout with both member columns blank, so reading it back
        /// through the CSV constructor gives a group with no members.
        /// </summary>
        public override string ToString()
        {
            return Util.ToCSVString(new String[] { proc, name, memo, publishMembers, "", ""});
        }

        public string ToDBString()
        {
            return Util.ToDBString(new String[] { name, memo, publishMembers, GetMembersString(), dn });
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is PDGroup))
            {
                return base.Equals(obj);
            }

            PDGroup other = (PDGroup)obj;

            return (this.ToDBString() == other.ToDBString());
            
        }

        public override int GetHashCode()
        {
            return this.ToDBString().GetHashCode();
        }
    }
}
