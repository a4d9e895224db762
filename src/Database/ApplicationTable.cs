/*
 * Keeps the schema version in a one-row table: Create seeds it with -1, GetVersion reads the first
 * row or returns -1 if there is none, and UpdateVersion overwrites every row.
 */
using AD_Tool.ExportDB;

namespace AD_Tool.Database
{
    public class ApplicationTable : AbstractTable
    {
        public ApplicationTable(SQLiteDao dao) : base(dao)
        {
        }

        protected override string TableName => "Application";

        public void Create()
        {
            dao.ExecuteNonQuery($"CREATE TABLE {TableName} (version INTEGER)");
            dao.ExecuteNonQuery($"INSERT INTO {TableName} VALUES (-1)");
        }

        public int GetVersion()
        {
            using (var reader = dao.ExecuteReader($"SELECT version FROM {TableName} LIMIT 1"))
            {
                if (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns its argument so the caller can store the new current version in the same
        /// statement.
        /// </summary>
        public int UpdateVersion(int version)
        {
            dao.ExecuteNonQuery($"UPDATE {TableName} SET version = {version}");
            return version;
        }
    }
}
