/*
 * Reads and writes the Users table as SQL text with quote-escaped values. Full rows are read by
 * position as strings, prefixed with PDUser.Proc.None, and turned into PDUser by FromDataBase, so
 * the table's column order has to match what that method reads. Other reads build an ID set, an
 * ID-to-role map and the set of users that have a DN. Writes insert whole rows, delete by ID, or
 * update a fixed set of directory fields or the DN alone.
 */
using AD_Tool.ExportDB;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace AD_Tool.Database
{
    public class UserTable : AbstractTable
    {
        public UserTable(SQLiteDao dao) : base(dao)
        {
        }

        protected override string TableName => "Users";

        public PDUser GetUser(string userId)
        {
            // UserId has no unique constraint in the schema, so LIMIT 1 makes this return only the
            // first matching row.
            using (var reader = dao.ExecuteReader($"SELECT * FROM Users WHERE {PDUser.Key.UserId}='{EscapeQuery(userId)}' LIMIT 1"))
            {
                if (!reader.Read())
                {
                    return null;
                }
                //情報を取得
                var fields = Enumerable.Range(0, reader.VisibleFieldCount).Select(i => reader.GetString(i));
                // After all migrations Users has 37 columns, so this array has 38 entries, with
                // Proc.None first.
                var fromDB = new string[] { PDUser.Proc.None }.Concat(fields).ToArray();

                return PDUser.FromDataBase(fromDB);
            }
        }

        /// <summary>
        /// A HashSet, so a repeated ID appears only once.
        /// </summary>
        public HashSet<string> GetUserIdList()
        {
            var result = new HashSet<string>();
            using (var reader = dao.ExecuteReader($"SELECT {PDUser.Key.UserId} FROM {TableName}"))
            {
                while (reader.Read())
                {
                    result.Add(reader.GetString(0));
                }
            }
            return result;
        }

        public Dictionary<string, string> GetUserRoleMap()
        {
            var result = new Dictionary<string, string>();
            using (var reader = dao.ExecuteReader($"SELECT {PDUser.Key.UserId}, {PDUser.Key.Role} FROM {TableName}"))
            {
                while (reader.Read())
                {
                    // UserId has no unique constraint; the first row of a repeated ID counts, as in
                    // GetUser.
                    if (!result.ContainsKey(reader.GetString(0))) result.Add(reader.GetString(0), reader.GetString(1));
                }
            }
            return result;
        }

        public HashSet<string> GetSyncUser()
        {
            var result = new HashSet<string>();
            using (var reader = dao.ExecuteReader($"SELECT {PDUser.Key.UserId}, {PDUser.Key.DN} FROM {TableName}"))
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

        /// <summary>
        /// Yields rows lazily with the same layout as GetUser; the reader closes when iteration
        /// ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<PDUser> GetEnumerator()
        {
            using (var reader = dao.ExecuteReader($"SELECT * FROM {TableName}"))
            {
                while (reader.Read())
                {
                    //情報を取得
                    var fields = Enumerable.Range(0, reader.VisibleFieldCount).Select(i => reader.GetString(i));
                    var fromDB = new string[] { PDUser.Proc.None }.Concat(fields).ToArray();

                    yield return PDUser.FromDataBase(fromDB);
                }
            }
        }

        public void InsertUser(PDUser user)
        {
            // A positional insert, so ToDBString has to supply one value per column, in schema
            // order.
            dao.ExecuteNonQuery($"INSERT INTO {TableName} VALUES({user.ToDBString()})");
        }

        public void DeleteUser(string userId)
        {
            // Removes every row with this ID, including duplicates that GetUser would not return.
            dao.ExecuteNonQuery($"DELETE FROM {TableName} WHERE {PDUser.Key.UserId}='{EscapeQuery(userId)}'");
        }

        public void DeleteAllUser()
        {
            dao.ExecuteNonQuery($"DELETE FROM {TableName}");
        }

        /// <summary>
        /// Rewrites only the mail, the names, the kana names, the lock status and the DN, and other
        /// columns keep their values. Every row that shares the ID is updated.
        /// </summary>
        public void UpdateUser(PDUser user)
        {
            var cmd = new StringBuilder()
                .Append($"UPDATE {TableName} SET {PDUser.Key.Mail}='" + EscapeQuery(user.mail) + "'")
                .Append($", {PDUser.Key.FamilyName}='" + EscapeQuery(user.familyName) + "'")
                .Append($", {PDUser.Key.FirstName}='" + EscapeQuery(user.firstName) + "'")
                .Append($", {PDUser.Key.FamilyNameKana}='" + EscapeQuery(user.familyNameKana) + "'")
                .Append($", {PDUser.Key.FirstNameKana}='" + EscapeQuery(user.firstNameKana) + "'")
                .Append($", {PDUser.Key.StatusLock}='" + EscapeQuery(user.statusLock) + "'")
                .Append($", {PDUser.Key.DN}='" + EscapeQuery(user.dn) + "'")
                .Append($" WHERE {PDUser.Key.UserId}='" + EscapeQuery(user.userId) + "'");
            dao.ExecuteNonQuery(cmd.ToString());
        }

        public void UpdateDN(string userId, string dn)
        {
            // Sets just the DN on all rows with this ID; an empty dn drops the user from the
            // result of GetSyncUser.
            dao.ExecuteNonQuery($"UPDATE {TableName} SET {PDUser.Key.DN}='" + EscapeQuery(dn) + $"' WHERE {PDUser.Key.UserId}='" + EscapeQuery(userId) + "'");
        }

        public bool ExistsIndexDN() => dao.ExistsIndex("Users_dn_index");

        public void CreateIndexDN()
        {
            dao.CreateIndex(TableName, "Users_dn_index", PDUser.Key.DN);
        }
    }
}
