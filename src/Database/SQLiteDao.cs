/*
 * Wraps one SQLite connection to the file named by Global.DB_NAME. The constructor opens it with
 * WAL journaling and synchronous writes off, and Dispose closes it. Statements run as plain SQL
 * text, and ExecuteReader returns a wrapper that owns its command and reader. Table and index
 * checks query sqlite_master by type and name.
 */
using AD_Tool.Common;
using System;
using System.Data.SQLite;

namespace AD_Tool.Database
{
    public class SQLiteDao : IDisposable
    {
        private readonly SQLiteConnection connect;

        public SQLiteDao()
        {
            string dbName = Global.DB_NAME;
            // With synchronous off, SQLite does not wait for disk flushes, which trades durability
            // on power loss for speed; WAL writes changes to a separate log file.
            var db = new SQLiteConnectionStringBuilder
            {
                DataSource = dbName,
                SyncMode = SynchronizationModes.Off,
                JournalMode = SQLiteJournalModeEnum.Wal,
            };
            connect = new SQLiteConnection(db.ToString());
            if (null == connect)
            {
                throw new SQLiteException("DB接続に失敗：" + dbName);
            }
            connect.Open();
        }

        public SQLiteTransaction BeginTransaction() => connect.BeginTransaction();

        public void ExecuteNonQuery(string command)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(command, connect))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The caller must dispose the wrapper. The command has already executed by the time it
        /// returns, because the wrapper runs it in its constructor.
        /// </summary>
        public SQLiteDataReaderWrapper ExecuteReader(string command) => new SQLiteDataReaderWrapper(command, connect);

        private bool Exists(string type, string name)
        {
            // HasRows is true when a schema entry of that type and name exists; the name is
            // quote-escaped the same way as in EscapeQuery.
            using (var reader = new SQLiteDataReaderWrapper($"SELECT * FROM sqlite_master WHERE type='{type}' AND name='{name?.Replace("'", "''")}'", connect))
            {
                return reader.HasRows;
            }
        }

        public bool ExistsTable(string tableName) => Exists("table", tableName);

        public bool ExistsIndex(string indexName) => Exists("index", indexName);

        public void CreateIndex(string tableName, string indexName, string key)
        {
            ExecuteNonQuery($"CREATE INDEX {indexName} ON {tableName}({key})");
        }

        public void CleanUp() => ExecuteNonQuery("VACUUM");

        public void Dispose()
        {
            if (null != connect)
            {
                connect.Close();
            }
        }
    }

    /// <summary>
    /// Bundles a command with its reader so one using block releases both; the connection stays
    /// open and belongs to SQLiteDao.
    /// </summary>
    public class SQLiteDataReaderWrapper : IDisposable
    {
        private readonly SQLiteConnection connect;
        private readonly SQLiteCommand command;
        private readonly SQLiteDataReader reader;

        public SQLiteDataReaderWrapper(string cmd, SQLiteConnection connect)
        {
            this.connect = connect;
            command = new SQLiteCommand(cmd, connect);
            reader = command.ExecuteReader();
        }

        public int VisibleFieldCount => reader.VisibleFieldCount;

        public bool HasRows => reader.HasRows;

        public bool Read() => reader.Read();

        public int GetInt32(int i) => reader.GetInt32(i);

        public string GetString(int i) => reader.GetString(i);

        public void Dispose()
        {
            reader.Close();
            command.Dispose();
        }
    }
}
