/*
 * Tests importing an AD CSV, which WriteADInfo builds from User and Group rows, into the server,
 * either through the program in a terminal or through ImportSync.Import directly. The import
 * compares the CSV with the local export database, so most tests first fill it from the server
 * with ExportSync.SyncExportDB. The checks cover adds, updates, locks, membership, rows the server
 * refuses, OU policies and test mode.
 */
using System;
using System.IO;
using System.Linq;
using AD_Tool.Common;
using AD_Tool.Config;
using AD_Tool.Database;
using AD_Tool.ExportDB;
using AD_Tool.Import;
using Xunit;

namespace AD_Tool.Tests
{
    public class ImportTests : PDWorkFolder
    {
        [Fact]
        public void ImportFromTheCommandLineAddsUpdatesLocksAndBacksUp()
        {
            Directory.CreateDirectory("backup");
            // Deleted entries are written out, guest* is excluded, backups go to a folder
            // automatically, and import files are saved with no wait between steps.
            Config.outputDeleted = true;
            Config.exclUsersGroups.exclUsers.Add("guest*");
            Config.backupConfig = new BackupConfig { backupType = 0, backupPath = Path.GetFullPath("backup"), autoBackup = true };
            Config.Save();
            File.WriteAllText("option.cfg", "{\"importIntervalSec\":0, \"importdata\":\"save\"}");
            var sales = "CN=sales,OU=Sales,DC=example,DC=com";
            WriteADInfo(
                User("taro", "taro@example.com", memberOf: sales),
                User("hanako", "hanako2@example.com", memberOf: sales, sn: "佐藤", given: "花子"),
                User("jiro", "jiro@example.com", control: "514"),
                User("guest1", "guest1@example.com"),
                User("nomail", ""),
                Group("sales"));

            // taro and jiro are added and hanako is updated. guest1 is excluded, and nomail lacks
            // a required attribute, so both stay off the server.
            var first = ProgramRunner.RunInTerminal("-e -i adinfo.csv");
            Assert.Contains("追加ユーザ：2", first);
            Assert.Contains("更新ユーザ：1", first);
            Assert.Contains("追加グループ：1", first);
            Assert.Contains("追加メンバー：2", first);
            Assert.Contains("実行結果:[成功]", first);
            // Column 7 is the one compared with the mail address, so it shows hanako's new mail.
            Assert.Equal("hanako2@example.com", Server.GetUser("hanako")[7]);
            Assert.Null(Server.GetUser("guest1"));
            Assert.Null(Server.GetUser("nomail"));
            Assert.Equal(new[] { "hanako", "taro" }, Server.GetMembers("sales.Sales").Select(m => m[1]).OrderBy(m => m));
            Assert.Contains("必須属性のないユーザです", File.ReadAllText("AD_Tool.log"));
            Assert.NotEmpty(Directory.GetFiles("importdata", "import_user_*.csv", SearchOption.AllDirectories));
            // The automatic backup copied setting.cfg exactly and wrote the database backup.
            Assert.Equal(File.ReadAllBytes("setting.cfg"), File.ReadAllBytes(Path.Combine("backup", Global.BACKUP_SETTING_FILE)));
            Assert.True(File.Exists(Path.Combine("backup", Global.BACKUP_DB_NAME)));

            WriteADInfo(User("hanako", "hanako2@example.com", memberOf: sales, sn: "佐藤", given: "花子"), User("jiro", "jiro@example.com", control: "514"), Group("sales"));
            // taro is dropped from the CSV and jiro keeps control 514. Both end with "1" in column
            // 10, and taro leaves sales.
            var second = ProgramRunner.RunInTerminal("-i adinfo.csv");
            Assert.Contains("ロックユーザ：2", second);
            Assert.Contains("削除メンバー：1", second);
            Assert.Equal("1", Server.GetUser("taro")[10]);
            Assert.Equal("1", Server.GetUser("jiro")[10]);
            // Because outputDeleted is on, taro is listed in the Shift_JIS deleted-users file.
            Assert.Contains("\"13\",\"taro\"", File.ReadAllText("delete_users_1.csv", System.Text.Encoding.GetEncoding("shift_jis")));
            using (var dao = new SQLiteDao())
            {
                Assert.Equal(PDUser.Status.Locked, new UserTable(dao).GetUser("taro").statusLock);
            }
        }

        [Fact]
        public void RowTheServerRejectsIsSkippedAndTheRestGoIn()
        {
            // kenji is on the server but not yet in export.db, so the import tries to add him again.
            Server.RemoveUser("hanako");
            // The error count is taken first, so the test can show that exactly one new import
            // error appears.
            var before = ErrorInfo.ImportExceptions.Count();
            WriteADInfo(User("admin", "admin@example.com"), User("taro", "taro@example.com"));
            ExportSync.SyncExportDB(Config.pdServer);
            // admin is removed only locally, so the import tries to add him. The server refuses,
            // but taro still goes in.
            using (var dao = new SQLiteDao()) new UserTable(dao).DeleteUser("admin");

            ImportSync.Import(Config, "adinfo.csv");

            Assert.Equal(before + 1, ErrorInfo.ImportExceptions.Count());
            Assert.StartsWith("E201 インポートできない行があります。1行目：既に存在するユーザです。", ErrorInfo.ImportExceptions.Last().Message);
            Assert.NotNull(Server.GetUser("taro"));
            using (var dao = new SQLiteDao())
            {
                Assert.Equal(new[] { "taro" }, new UserTable(dao).GetUserIdList());
            }
        }

        [Fact]
        public void NewUserUnderASyncSubtreeOUGetsThatOUsPolicy()
        {
            Config.adFilter.AddOU("DC=example,DC=com", null);
            Config.adFilter.AddOU("OU=Sales,DC=example,DC=com", "DC=example,DC=com");
            Config.adFilter.GetOU("OU=Sales,DC=example,DC=com").isSync = true;
            // The synced Sales OU carries capacity 500, which taro must receive in column 13.
            Config.adFilter.GetOU("OU=Sales,DC=example,DC=com").userPolicy = new UserPolicy { capacity = "500" };
            WriteADInfo(User("taro", "taro@example.com"));
            ExportSync.SyncExportDB(Config.pdServer);

            ImportSync.Import(Config, "adinfo.csv");

            Assert.Equal("500", Server.GetUser("taro")[13]);
        }

        [Fact]
        public void MembershipOfAGroupWithAnEscapedSeparatorIsKept()
        {
            // The group's name holds an escaped semicolon. The membership is kept, and the group
            // appears on the server as a;b.Sales.
            WriteADInfo(User("taro", "taro@example.com", memberOf: @"CN=a\;b,OU=Sales,DC=example,DC=com"), Group(@"a\;b"));
            ExportSync.SyncExportDB(Config.pdServer);

            ImportSync.Import(Config, "adinfo.csv");

            Assert.Equal("taro", Server.GetMembers("a;b.Sales").Single()[1]);
        }

        [Fact]
        public void InvalidEntryWithTheIdOfAValidUserKeepsItsMemberships()
        {
            var sales = "CN=sales,OU=Sales,DC=example,DC=com";
            WriteADInfo(User("taro", "taro@example.com", memberOf: sales), Group("sales"));
            ExportSync.SyncExportDB(Config.pdServer);
            ImportSync.Import(Config, "adinfo.csv");

            // A row without mail shares taro's id with a valid row, and it must not remove his
            // sales membership.
            WriteADInfo(User("taro", ""), User("taro", "taro@example.com", memberOf: sales), Group("sales"));
            ImportSync.Import(Config, "adinfo.csv");

            Assert.Equal("taro", Server.GetMembers("sales.Sales").Single()[1]);
        }

        [Fact]
        public void TestModeSendsNothingAndRemovesItsDatabase()
        {
            ExportSync.SyncExportDB(Config.pdServer);
            var db = File.ReadAllBytes("export.db");
            WriteADInfo(User("taro", "taro@example.com"));

            // --test reports the add but sends nothing. It deletes export_test.db and leaves
            // export.db byte for byte unchanged.
            var output = ProgramRunner.RunInTerminal("--test -i adinfo.csv");

            Assert.Contains("追加ユーザ：1", output);
            Assert.Null(Server.GetUser("taro"));
            Assert.False(File.Exists("export_test.db"));
            Assert.Equal(db, File.ReadAllBytes("export.db"));
        }
    }
}
