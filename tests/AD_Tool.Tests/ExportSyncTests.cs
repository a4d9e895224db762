/*
 * Tests copying users and groups from the server into the local SQLite export database, logging in
 * again after an expired session, and the sync window. ExportSync.SyncExportDB mirrors the server,
 * so anything removed there is dropped locally on the next run. RunSyncForm starts the window's
 * workerSync through its load handler and returns the DialogResult with any error.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AD_Tool.API;
using AD_Tool.Common;
using AD_Tool.Config;
using AD_Tool.Database;
using AD_Tool.ExportDB;
using AD_Tool.GUI;
using Xunit;
using static AD_Tool.Tests.ProgramRunner;

namespace AD_Tool.Tests
{
    public class ExportSyncTests : PDWorkFolder
    {
        [Fact]
        public void ExportSyncMirrorsTheServerAndDropsWhatItRemoved()
        {
            ExportSync.SyncExportDB(Config.pdServer);
            using (var dao = new SQLiteDao())
            {
                // The server starts with admin and hanako, who has the family name 佐藤 and is the
                // only member of staff.
                Assert.Equal(new[] { "admin", "hanako" }, new UserTable(dao).GetUserIdList().OrderBy(u => u));
                Assert.Equal("佐藤", new UserTable(dao).GetUser("hanako").familyName);
                Assert.Equal("hanako", new GroupTable(dao).GetGroup("staff").members.Single().id);
            }

            Server.RemoveUser("hanako");
            Server.RemoveGroup("staff");
            ExportSync.SyncExportDB(Config.pdServer);
            using (var dao = new SQLiteDao())
            {
                Assert.Equal(new[] { "admin" }, new UserTable(dao).GetUserIdList());
                // Removing the group on the server empties the local group table.
                Assert.Empty(new GroupTable(dao).GetGroupNameList());
            }
        }

        [Fact]
        public void NoUsersOnTheServerEmptiesTheUsersTable()
        {
            ExportSync.SyncExportDB(Config.pdServer);
            Server.RemoveUser("admin");
            Server.RemoveUser("hanako");

            // A server with no users still clears the table rather than keeping old rows. staff
            // stays although its member is gone.
            ExportSync.SyncExportDB(Config.pdServer);
            using (var dao = new SQLiteDao())
            {
                Assert.Empty(new UserTable(dao).GetUserIdList());
                Assert.Equal(new[] { "staff" }, new GroupTable(dao).GetGroupNameList());
            }
        }

        [Fact]
        public void ExpiredSessionLogsInAgain()
        {
            using (var client = new PDClient(Server.Url))
            {
                client.LoginAdmin("corp1", "admin", "pass");
                // After the server expires its sessions, the next call must log in again and
                // return the home directory.
                Server.ExpireSessions();
                Assert.Equal("/admin", (string)client.GetHomeDirectory());
            }
        }

        [Fact]
        public void SyncWindowRunsTheSyncAndReportsErrors()
        {
            Assert.Equal(DialogResult.OK, RunSyncForm(out _));
            using (var dao = new SQLiteDao())
            {
                Assert.Contains("hanako", new UserTable(dao).GetUserIdList());
            }

            // A wrong password makes the sync fail. The window ends with Abort, and its error
            // carries code E010.
            Config.pdServer.SetPassword("wrong");
            Assert.Equal(DialogResult.Abort, RunSyncForm(out var error));
            Assert.StartsWith("E010", error.Message);
        }

        [Fact]
        public void SyncWindowTwiceKeepsBothExportsUnderImportData()
        {
            // importdata "save" keeps each export under importdata. systemOption is reloaded so
            // the new option takes effect.
            File.WriteAllText("option.cfg", "{\"importdata\":\"save\"}");
            Global.systemOption = SystemOption.Load();
            // IOUtil makes the day folder once a process, in the folder where it is first used.
            Directory.CreateDirectory(Path.GetDirectoryName(IOUtil.GetImportDataFilePath(Global.EXPORT_USER_CSV)));

            Assert.Equal(DialogResult.OK, RunSyncForm(out _));
            Assert.Equal(DialogResult.OK, RunSyncForm(out _));

            // Two runs leave two user and two group files, and no export_user.csv is left behind
            // in the work folder.
            Assert.Equal(2, Directory.GetFiles("importdata", "export_user_*.csv", SearchOption.AllDirectories).Length);
            Assert.Equal(2, Directory.GetFiles("importdata", "export_group_*.csv", SearchOption.AllDirectories).Length);
            Assert.False(File.Exists("export_user.csv"));
        }

        private DialogResult RunSyncForm(out Exception error)
        {
            using (var form = new ExportSyncForm(Config))
            {
                RunWorker(form, "workerSync", "ExportSyncForm_Load");
                error = form.error;
                return form.DialogResult;
            }
        }
    }
}
