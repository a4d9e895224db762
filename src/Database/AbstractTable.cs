/*
 * Base for table wrappers: each subclass names its table and shares one SQLiteDao for existence
 * checks and for doubling single quotes in SQL literals.
 */
using System;

namespace AD_Tool.Database
{
    public abstract class AbstractTable
    {
        protected readonly SQLiteDao dao;

        public AbstractTable(SQLiteDao dao)
        {
            this.dao = dao;
        }

        protected abstract string TableName { get; }

        protected string EscapeQuery(string query) => query?.Replace("'", "''");

        public bool Exists() => dao.ExistsTable(TableName);

        public bool ExistsIndex(string indexName) => dao.ExistsIndex(indexName);
    }
}
