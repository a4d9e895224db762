/*
 * Exercises the backup settings window and the backup class in a work folder with a running
 * server, using the shared Config and Server. Handlers are invoked by name through ProgramRunner's
 * Raise, Get and RunWorker, so the tests depend on the form's private control and handler names.
 * Each test makes a backup, changes the local files, then restores and checks what came back. The
 * Click helper runs a handler whose work goes to the form's BackgroundWorker and can press the
 * stop button partway through.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AD_Tool.Backup;
using AD_Tool.Common;
using AD_Tool.Config;
using AD_Tool.GUI;
using Xunit;
using static AD_Tool.Tests.ProgramRunner;

namespace AD_Tool.Tests
{
    /// <summary>The backup settings window, backing up and restoring on its BackgroundWorker.</summary>
    public class BackupTests : PDWorkFolder
    {
        [Fact]
        public void WindowBacksUpToAFolderAndRestoresTheTickedFiles()
        {
            Directory.CreateDirectory("backup");
            // The original contents are kept so the restore can be checked against them byte for
            // byte as text.
            var option = File.ReadAllText("option.cfg");
            var setting = File.ReadAllText("setting.cfg");
            using (var form = new BackupForm(Config))
            {
                Raise(form, "BackupForm_Load");
                // Before any backup exists, the label shows the no-restorable-backup message.
                Assert.Equal("復元可能なバックアップデータはありません。", Get<Label>(form, "labelLastBackup").Text);
                Get<TextBox>(form, "textBackupPath").Text = Path.GetFullPath("backup");
                Get<CheckBox>(form, "checkAutoBackup").Checked = true;
                Click(form, "btnBackup_Click");

                // The three backup files should carry one write time. Distinct collapses equal
                // times, so Assert.Single both proves they were written as a set and yields that
                // time for the label check.
                var times = new[] { Global.BACKUP_DB_NAME, Global.BACKUP_OPTION_FILE, Global.BACKUP_SETTING_FILE }
                    .Select(f => File.GetLastWriteTime(Path.Combine("backup", f))).Distinct();
                var stamp = Assert.Single(times);
                var list = Get<CheckedListBox>(form, "listRestore");
                Assert.Equal(3, list.Items.Count);
                Assert.Contains(stamp.ToString("yyyy/MM/dd HH:mm:ss"), Get<Label>(form, "labelLastBackup").Text);

                File.WriteAllText("option.cfg", "{}");
                File.WriteAllText("setting.cfg", "{}");
                File.Delete(Global.ORG_DB_NAME);
                // The database entry is found by its name prefix and unticked, so only the two
                // config files are restored. The database deleted just above must stay absent,
                // which proves an unticked item is skipped.
                list.SetItemChecked(list.Items.Cast<string>().ToList().FindIndex(i => i.StartsWith(Global.ORG_DB_NAME)), false);
                Click(form, "btnRestore_Click");

                Assert.Equal(option, File.ReadAllText("option.cfg"));
                Assert.Equal(setting, File.ReadAllText("setting.cfg"));
                Assert.False(File.Exists(Global.ORG_DB_NAME));
                // The restore stages files in a temporary folder that must be gone afterwards.
                Assert.False(Directory.Exists(Global.RESTORE_TEMP_FOLDER));
                Raise(form, "btnOK_Click");
            }
            // btnOK_Click saves the backup settings. Type 0 is the value stored when a folder path
            // is used.
            var saved = ConfigAll.LoadSetting().backupConfig;
            Assert.Equal(0, saved.backupType);
            Assert.True(saved.autoBackup);
            Assert.Equal(Path.GetFullPath("backup"), saved.backupPath);
            // Saving the backup settings leaves the rest of setting.cfg, such as the corp id, in
            // place.
            Assert.Equal("corp1", ConfigAll.LoadSetting().pdServer.corpId);
        }

        [Fact]
        public void WindowBacksUpToTheServerAndACancelledRestoreChangesNothing()
        {
            using (var form = new BackupForm(Config))
            {
                Raise(form, "BackupForm_Load");
                // radioPD switches the target to the server, and refresh reads the server's list,
                // which starts empty.
                Get<RadioButton>(form, "radioPD").Checked = true;
                Raise(form, "btnRefresh_Click");
                Assert.Equal("復元可能なバックアップデータはありません。", Get<Label>(form, "labelLastBackup").Text);

                Click(form, "btnBackup_Click");
                // The server copy must equal the local option.cfg bytes at the time of backup.
                Assert.Equal(File.ReadAllBytes("option.cfg"), Server.GetFile(Global.BACKUP_OPTION_FILE));
                Assert.Equal(3, Get<CheckedListBox>(form, "listRestore").Items.Count);

                File.WriteAllText("option.cfg", "{}");
                // Stop is pressed once the progress bar reaches 10. The file still reads "{}" and
                // the staging folder is gone, so a cancelled restore writes nothing.
                Click(form, "btnRestore_Click", cancelAt: 10);
                Assert.Equal("{}", File.ReadAllText("option.cfg"));
                Assert.False(Directory.Exists(Global.RESTORE_TEMP_FOLDER));

                // A full restore afterwards brings back the server copy.
                Click(form, "btnRestore_Click");
                Assert.Equal(Server.GetFile(Global.BACKUP_OPTION_FILE), File.ReadAllBytes("option.cfg"));
            }
        }

        [Fact]
        public void FileMissingFromTheBackupStopsTheRestoreBeforeStaging()
        {
            Directory.CreateDirectory("backup");
            File.WriteAllText(Path.Combine("backup", Global.BACKUP_SETTING_FILE), "{}");
            var setting = File.ReadAllText("setting.cfg");
            // Only the settings file is placed in the backup folder, so the database backup is
            // absent.
            var backup = BaseBackup.NewBackup(new BackupConfig { backupType = 0, backupPath = Path.GetFullPath("backup") }, Config.pdServer);

            // Asking for settings and database fails on the absent database before anything is
            // staged or overwritten.
            var error = Assert.ThrowsAny<Exception>(() => backup.Restore(new[] { Global.SETTING_FILE, Global.ORG_DB_NAME }));
            Assert.StartsWith("バックアップファイルが存在しません。", error.Message);
            Assert.Equal(setting, File.ReadAllText("setting.cfg"));
            Assert.False(Directory.Exists(Global.RESTORE_TEMP_FOLDER));
        }

        /// <summary>Clicks a button whose work runs on the form's worker, pressing 中断 once progress reaches cancelAt.</summary>
        private static void Click(BackupForm form, string handler, int cancelAt = -1)
        {
            // The lambda runs while the worker runs. The CancellationPending check keeps
            // btnStop_Click from being raised a second time once a cancel is pending.
            RunWorker(form, "worker", handler, () =>
            {
                if (cancelAt >= 0 && Get<ProgressBar>(form, "progress").Value >= cancelAt && !Get<BackgroundWorker>(form, "worker").CancellationPending)
                    Raise(form, "btnStop_Click");
            });
        }
    }
}
