/*
 * Reads and writes the Groups table by building SQL text, with values quote-escaped through
 * EscapeQuery. Rows come back by position: every column is read as a string and handed to the
 * PDGroup constructor in table order. The other methods return name sets (all groups, or only
 * those with a non-empty DN), insert a row from the group's own DB string, delete by name, or
 * update the members or the DN by name.
 */
using AD_Tool.ExportDB;
using AD_Tool.ExportDB.Csv;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AD_Tool.Database
{
    public class GroupTable : AbstractTable
    {
        public GroupTable(SQLiteDao dao) : base(dao)
        {
        }

        protected override string TableName => "Groups";

        public PDGroup GetGroup(string name)
        {
            // A null name becomes null from EscapeQuery, which string concatenation treats as
            // empty, so the query then looks for ''.
            using (var reader = dao.ExecuteReader($"SELECT * FROM {TableName} WHERE {PDGroup.Key.Name}='" + EscapeQuery(name) + "' LIMIT 1"))
            {
                if (!reader.Read())
                {
                    return null;
                }
                //情報を取得
                var fields = Enumerable.Range(0, reader.VisibleFieldCount).Select(i => reader.GetString(i));

                // The rows are read as PDGroup with PDGroup.Proc.None as the first argument, and the
                // columns follow in table order.
                return new PDGroup(PDGroup.Proc.None, fields.ToArray());
            }
        }

        /// <summary>
        /// Yields rows lazily: the query runs on the first MoveNext, and the reader is closed when
        /// the loop ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<PDGroup> GetEnumerator()
        {
            using (var reader = dao.ExecuteReader($"SELECT * FROM {TableName}"))
            {
                while (reader.Read())
                {
                    var fields = Enumerable.Range(0, reader.VisibleFieldCount).Select(i => reader.GetString(i));
                    yield return new PDGroup(PDGroup.Proc.None, fields.ToArray());
                }
            }
        }

        /// <summary>
        /// A HashSet, so an empty table gives an empty set.
        /// </summary>
        public HashSet<string> GetGroupNameList()
        {
            var result = new HashSet<string>();
            using (var reader = dao.ExecuteReader($"SELECT name FROM {TableName}"))
            {
                while (reader.Read())
                {
                    result.Add(reader.GetString(0));
                }
            }
            return result;
        }

        public HashSet<string> GetSyncGroup()
        {
            var result = new HashSet<string>();
            using (var reader = dao.ExecuteReader($"SELECT {PDGroup.Key.Name}, {PDGroup.Key.DN} FROM {TableName}"))
            {
                while (reader.Read())
                {
                    if (reader.GetString(1) != "") //DNがある状態は紐づきが確定
                    {
                        result.Add(reader.GetString(0));
                    }
                }
            }
            return result;
        }

        public void InsertGroup(PDGroup group)
        {
            // No column list is given, so the values from ToDBString are matched to the columns by
            // position.
            dao.ExecuteNonQuery($"INSERT INTO {TableName} VALUES({group.ToDBString()})");
        }

        public void DeleteGroup(string name)
        {
            // Deleting a name that is absent changes nothing and raises no error.
            dao.ExecuteNonQuery($"DELETE FROM {TableName} WHERE {PDGroup.Key.Name}='" + EscapeQuery(name) + "'");
        }

        public bool ExistsIndexDN() => dao.ExistsIndex("Groups_dn_index");

        public void CreateIndexDN()
        {
            dao.CreateIndex(TableName, "Groups_dn_index", PDUser.Key.DN);
        }

        public void DeleteAllGroup()
        {
            dao.ExecuteNonQuery($"DELETE FROM {TableName}");
        }

        public void UpdateGroupMembers(PDGroup group)
        {
            // Only the member string is rewritten; both it and the name are escaped before they
            // are placed in quotes.
            dao.ExecuteNonQuery($"UPDATE {TableName} SET {PDGroup.Key.Members}='" + EscapeQuery(group.GetMembersString()) + $"' WHERE {PDGroup.Key.Name}='" + EscapeQuery(group.name) + "'");
        }

        public void UpdateGroupDN(string name, string dn)
        {
            dao.ExecuteNonQuery($"UPDATE {TableName} SET {PDGroup.Key.DN}='" + EscapeQuery(dn) + $"' WHERE {PDGroup.Key.Name}='" + EscapeQuery(name) + "'");
        }
    }
}
