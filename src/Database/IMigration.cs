/*
 * Contract for one migration step, run against a SQLiteDao and identified by VersionTo.
 */
namespace AD_Tool.Database
{
    public interface IMigration
    {
        int VersionTo { get; }
        void Migrate(SQLiteDao dao);
    }
}
