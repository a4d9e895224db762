/*
 * Brings the SQLite schema up to the latest version. MigrateAll opens one connection and makes
 * sure the version table exists. It then walks the migrations in array order, runs each one whose
 * target version is above the stored one, and records the new version after each. Migration1
 * creates the Groups and Users tables, and migrations 2 to 4 each add one text column to Users and
 * fill it for existing rows. A fresh database starts at -1, so every migration runs once, and
 * later runs skip the ones already applied.
 */
using AD_Tool.ExportDB;

namespace AD_Tool.Database
{
    public class DatabaseMigrations
    {
        /// <summary>
        /// Must stay ordered by VersionTo, because the loop compares each entry against the running
        /// version. Example: with stored version 2, Migration1 and Migration2 are skipped, and
        /// Migration3 then Migration4 run.
        /// </summary>
        private static readonly IMigration[] ALL_MIGRATIONS = {
            new Migration1(),
            new Migration2(),
            new Migration3(),
            new Migration4()
        };

        public static void MigrateAll()
        {
            using (var dao = new SQLiteDao())
            {
                var app = new ApplicationTable(dao);
                if (!app.Exists())
                {
                    app.Create();
                }
                // Read once; after this, comparisons use the value returned by UpdateVersion.
                int current = app.GetVersion();
                foreach (var migration in ALL_MIGRATIONS)
                {
                    if (current < migration.VersionTo)
                    {
                        // The version is written only after Migrate returns, so if Migrate throws,
                        // the stored version stays at the last completed step and the exception
                        // leaves MigrateAll.
                        migration.Migrate(dao);
                        current = app.UpdateVersion(migration.VersionTo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the target version passed to the constructor; subclasses supply only the schema
    /// change.
    /// </summary>
    public abstract class Migration : IMigration
    {
        public int VersionTo => to;
        private readonly int to;

        public Migration(int to)
        {
            this.to = to;
        }

        public abstract void Migrate(SQLiteDao dao);
    }

    public class Migration4 : Migration
    {
        public Migration4() : base(4)
        {
        }

        public override void Migrate(SQLiteDao dao)
        {
            // Fills the new column for existing rows, since the UserTable readers call GetString
            // on every column.
            dao.ExecuteNonQuery($"ALTER TABLE Users ADD COLUMN { PDUser.Key.PreviewOnly } TEXT");
            dao.ExecuteNonQuery($"UPDATE Users SET {PDUser.Key.PreviewOnly} = '0'");

        }
    }

    public class Migration3 : Migration
    {
        public Migration3() : base(3)
        {
        }

        public override void Migrate(SQLiteDao dao)
        {
            // Same pattern as Migration4, with an empty string for existing rows.
            dao.ExecuteNonQuery($"ALTER TABLE Users ADD COLUMN { PDUser.Key.RequiredAccessKeyDownloadPassword } TEXT");
            dao.ExecuteNonQuery($"UPDATE Users SET {PDUser.Key.RequiredAccessKeyDownloadPassword} = ''");
        }
    }

    public class Migration2 : Migration
    {
        public Migration2() : base(2)
        {
        }

        public override void Migrate(SQLiteDao dao)
        {
            // Adds the column and sets it to an empty string on existing rows.
            dao.ExecuteNonQuery($"ALTER TABLE Users ADD COLUMN { PDUser.Key.EnableHomeFiletimeLimitPolicy } TEXT");
            dao.ExecuteNonQuery($"UPDATE Users SET {PDUser.Key.EnableHomeFiletimeLimitPolicy} = ''");
        }
    }

    public class Migration1 : Migration
    {
        public Migration1() : base(1)
        {
        }

        public override void Migrate(SQLiteDao dao)
        {
            // Column order matters, because the SELECT * readers and the INSERT VALUES statements
            // in GroupTable and UserTable work by position, and later migrations append columns at
            // the end. IF NOT EXISTS lets this step pass when the tables already exist.
            string[] queries = new string[]{

                $@"
                    CREATE TABLE IF NOT EXISTS Groups(
                        {PDGroup.Key.Name} TEXT PRIMARY KEY NOT NULL,
                        {PDGroup.Key.Memo} TEXT,
                        {PDGroup.Key.PublishMembers} TEXT,
                        {PDGroup.Key.Members} MEDIUMTEXT,
                        {PDGroup.Key.DN} TEXT
                    )
                ",
                $@"
                    CREATE TABLE IF NOT EXISTS Users(
	                    {PDUser.Key.UserId} TEXT NOT NULL,
	                    {PDUser.Key.Password} TEXT,
	                    {PDUser.Key.FamilyName} TEXT,
	                    {PDUser.Key.FirstName} TEXT,
	                    {PDUser.Key.FamilyNameKana} TEXT,
	                    {PDUser.Key.FirstNameKana} TEXT,
	                    {PDUser.Key.Mail} TEXT,
	                    {PDUser.Key.Role} TEXT,
	                    {PDUser.Key.WorkFlowAcknowledger} TEXT,
	                    {PDUser.Key.StatusLock} TEXT,
	                    {PDUser.Key.UseLang} TEXT,
	                    {PDUser.Key.SelectFolderCapacity} TEXT,
	                    {PDUser.Key.Capacity} TEXT,
	                    {PDUser.Key.CapacityUnit} TEXT,
	                    {PDUser.Key.PkiAuthentication} TEXT,
	                    {PDUser.Key.PkiPasswordAuthentication} TEXT,
	                    {PDUser.Key.UseAccessKey} TEXT,
	                    {PDUser.Key.UseAccessKeySignature} TEXT,
	                    {PDUser.Key.UseAccessKeyPassword} TEXT,
	                    {PDUser.Key.MobileMailAttachmentAllowed} TEXT,
	                    {PDUser.Key.MobileOpenOtherAllowed} TEXT,
	                    {PDUser.Key.UseSendbackKey} TEXT,
	                    {PDUser.Key.UseWorkFlow} TEXT,
	                    {PDUser.Key.UseDeviceWeb} TEXT,
	                    {PDUser.Key.UseDeviceIphone} TEXT,
	                    {PDUser.Key.UseDeviceIpad} TEXT,
	                    {PDUser.Key.LocalMailType} TEXT,
	                    {PDUser.Key.IpAddressAssign} TEXT,
	                    {PDUser.Key.IpAddressRanges} TEXT,
	                    {PDUser.Key.Comment} TEXT,
	                    {PDUser.Key.UseDeviceAndroid} TEXT,
	                    {PDUser.Key.UseDeviceDTA} TEXT,
	                    {PDUser.Key.MobileUploadToSharedFromOtherAllowed} TEXT,
	                    {PDUser.Key.DN} TEXT
                    )
                ",
            };
            foreach (var query in queries) //SQLiteコマンドはセミコロンで区切りれないたため、一つづつ実行する。
            {
                dao.ExecuteNonQuery(query);
            }
        }
    }
}
