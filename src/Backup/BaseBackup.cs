/*
 * Copies three working files (the database, the option file and the setting file) to a backup
 * store and brings them back. BaseBackup holds the shared flow, and NewBackup picks a local-folder
 * or a remote-server subclass from backupConfig.backupType to do the transfer. A restore runs
 * BeforeRestore, then ExecRestore, which stages each file under RESTORE_TEMP_FOLDER, then
 * AfterRestore in a finally block. AfterRestore moves the staged files over the originals unless
 * the run was cancelled, then deletes the staging folder. An optional BackgroundWorker, stored by
 * the Backup and Restore overloads, receives progress and is polled for cancellation between
 * files.
 */
using AD_Tool.API;
using AD_Tool.Common;
using AD_Tool.Config;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace AD_Tool.Backup
{
    public abstract class BaseBackup
    {
        protected static Logger Log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Maps each working file name to the name of its copy in the backup store. The keys are
        /// also the names used in the staging folder and the names Restore accepts. DB_NAME is read
        /// once when this field is initialised, so the key follows TEST_MODE as it stood at that
        /// moment.
        /// </summary>
        public readonly static Dictionary<string, string> BackupFiles = new Dictionary<string, string>()
        {
            { Global.DB_NAME, Global.BACKUP_DB_NAME },
            { Global.OPTION_FILE, Global.BACKUP_OPTION_FILE },
            { Global.SETTING_FILE, Global.BACKUP_SETTING_FILE }
        };
        protected BackupConfig backupConfig;
        /// <summary>
        /// Set by the worker overloads of Backup and Restore. While it is null, progress reports
        /// are dropped and IsCancel reports false.
        /// </summary>
        private BackgroundWorker worker;

        public BaseBackup(BackupConfig backupConfig)
        {
            this.backupConfig = backupConfig;
        }

        /// <summary>
        /// Stores the worker before running the subclass Backup, so UpdateProgress and IsCancel use
        /// it during that run. The worker stays set for later calls on this instance.
        /// </summary>
        public void Backup(BackgroundWorker worker)
        {
            this.worker = worker;
            Backup();
        }

        public abstract void Backup();

        /// <summary>
        /// Skips creating the staging folder when cancellation is already pending. ExecRestore
        /// still runs afterwards and checks cancellation itself before copying anything.
        /// </summary>
        public void BeforeRestore()
        {
            if (IsCancel()) return;
            Directory.CreateDirectory(Global.RESTORE_TEMP_FOLDER);
        }

        /// <summary>
        /// リストアを実行
        /// files は、復元するバックアップ対象ファイル名の配列
        /// </summary>
        public void Restore(string[] files, BackgroundWorker worker)
        {
            // Does the same worker hand-off as Backup(worker), for a restore of the given working
            // file names (keys of BackupFiles).
            this.worker = worker;
            Restore(files);
        }

        /// <summary>
        /// リストアを実行
        /// </summary>
        public void Restore(string[] restores)
        {
            // AfterRestore sits in finally, so the staging folder is removed even when ExecRestore
            // throws. If an exception occurs without cancellation, the files already staged are
            // still moved into place before the exception propagates.
            try
            {
                UpdateProgress(0);
                BeforeRestore();
                ExecRestore(restores);
                UpdateProgress(100);
            }
            finally
            {
                AfterRestore();
            }
        }

        public void AfterRestore()
        {
            if (!IsCancel())
            {
                // Replaces each original with its staged copy. Originals without a staged copy
                // stay as they are, so a partial restore changes only the files that reached
                // staging. The Delete before Move is required because File.Move fails when the
                // target exists.
                foreach (string origBackupFile in BackupFiles.Keys)
                {
                    string tempFile = Path.Combine(Global.RESTORE_TEMP_FOLDER, origBackupFile);
                    if (File.Exists(tempFile))
                    {
                        if (File.Exists(origBackupFile))
                        {
                            File.Delete(origBackupFile);
                        }
                        File.Move(tempFile, origBackupFile);
                    }
                }
            }
            // Removes the staging folder and anything left in it after every restore attempt; a
            // restore cancelled before BeforeRestore made none.
            if (Directory.Exists(Global.RESTORE_TEMP_FOLDER)) Directory.Delete(Global.RESTORE_TEMP_FOLDER, true);
        }

        /// <summary>
        /// リストア実行処理.
        /// </summary>
        public abstract void ExecRestore(string[] restores);

        public DateTime GetLastBackupDate()
        {
            // Takes the date of the first entry the subclass yields. Both subclasses throw rather
            // than yield an empty sequence.
            return GetLastBackupFiles().ToArray()[0].Item2;
        }

        public abstract IEnumerable<Tuple<string, DateTime>> GetLastBackupFiles();

        /// <summary>
        /// Does nothing without a worker. BackgroundWorker.ReportProgress also requires
        /// WorkerReportsProgress to be set on the worker.
        /// </summary>
        protected void UpdateProgress(int progress)
        {
            if (worker == null) return;
            worker.ReportProgress(progress);
        }

        /// <summary>
        /// 処理が中断されたか.
        /// </summary>
        protected bool IsCancel()
        {
            // A run without a worker cannot be cancelled. CancellationPending turns true once
            // CancelAsync is called on the worker.
            if (worker == null) return false;
            return worker.CancellationPending;
        }

        /// <summary>
        /// backupType 0 gives DriveBackup and 1 gives PDBackup. Any other value returns null, so
        /// callers must check the result. pdServer is used only in the second case.
        /// </summary>
        public static BaseBackup NewBackup(BackupConfig backupConfig, PDServer pdServer)
        {
            if (backupConfig.backupType == 0)
            {
                return new DriveBackup(backupConfig);
            }
            else if (backupConfig.backupType == 1)
            {
                return new PDBackup(backupConfig, pdServer);
            }
            return null;
        }
    }


    /// <summary>
    /// Backs up to and restores from the folder in backupConfig.backupPath, keeping each copy under
    /// its mapped backup name.
    /// </summary>
    public class DriveBackup : BaseBackup
    {
        public DriveBackup(BackupConfig backupConfig) : base(backupConfig)
        {
        }

        /// <summary>
        /// バックアップを実行
        /// </summary>
        public override void Backup()
        {
            // バックアップ対象
            UpdateProgress(0);

            // バックアップ先
            if (backupConfig.backupPath == "" || !Directory.Exists(backupConfig.backupPath))
            {
                throw new Exception("バックアップ先が存在しません。");
            }
            Log.Debug("バックアップ先のチェック完了");
            UpdateProgress(10);

            // One timestamp for the whole run is stamped on every copy, so all files of a backup
            // share the same last-write time. GetLastBackupFiles later reports that time as the
            // backup date.
            DateTime backupDate = DateTime.Now;

            int i = 0;
            foreach (var file in BackupFiles)
            {
                if (IsCancel()) return;
                i++;
                // With the three entries of BackupFiles this reports 40, 70 and 100, after the 10
                // reported for the folder check.
                UpdateProgress(10 + i * 30);

                // バックアップ対象ファイル
                string backupTarget = file.Key;
                // バックアップファイル
                string backupFile = file.Value;

                // A working file that does not exist is skipped without error. Any older copy of
                // it in the backup folder stays untouched.
                if (File.Exists(backupTarget))
                {
                    string backupFilePath = Path.Combine(backupConfig.backupPath, backupFile);
                    Log.Debug(string.Format("バックアップ：{0} => {1}", backupTarget, backupFilePath));
                    // Overwrites an existing copy, so the previous backup of that file is
                    // replaced.
                    File.Copy(backupTarget, backupFilePath, true);
                    File.SetLastWriteTime(backupFilePath, backupDate);
                }
            }
            UpdateProgress(100);
        }

        public override void ExecRestore(string[] restores)
        {
            // バックアップ先チェック
            if (backupConfig.backupPath == "" || !Directory.Exists(backupConfig.backupPath))
            {
                throw new Exception("バックアップが存在しません。");
            }

            // Every requested copy is checked before any is staged, so one missing file aborts the
            // restore with nothing copied. A name that is not a key of BackupFiles throws
            // KeyNotFoundException here.
            foreach (var restore in restores)
            {
                if (IsCancel()) return;
                string backupFile = BackupFiles[restore];
                string backupFilePath = Path.Combine(backupConfig.backupPath, backupFile);
                // バックアップファイルチェック
                if (!File.Exists(backupFilePath))
                {
                    throw new Exception("バックアップファイルが存在しません。\n" + backupFilePath);
                }
            }
            UpdateProgress(10);

            int i = 0, max = restores.Length;
            foreach (var restore in restores)
            {
                if (IsCancel()) return;
                i++;
                // Integer division spreads 90 points over the files. With 2 files it reports 55,
                // then 100.
                UpdateProgress(10 + ((i * 90) / max));

                string backupFile = BackupFiles[restore];
                string backupFilePath = Path.Combine(backupConfig.backupPath, backupFile);
                string tempPath = Path.Combine(Global.RESTORE_TEMP_FOLDER, restore);
                Log.Debug(string.Format("復元：{0} <= {1}", restore, backupFilePath));
                // Copies into the staging folder under the working file name. Working files change
                // only later, in AfterRestore.
                File.Copy(backupFilePath, tempPath, true);
            }
        }

        public override IEnumerable<Tuple<string, DateTime>> GetLastBackupFiles()
        {
            // 接続チェック
            if (backupConfig.backupPath == "" || !Directory.Exists(backupConfig.backupPath))
            {
                throw new Exception("復元可能なバックアップデータはありません。");
            }

            // バックアップのファイルリスト
            var backup_files = BackupFiles.Values.Where(b => File.Exists(Path.Combine(backupConfig.backupPath, b)));
            // backup_files is a lazy query. Count runs the existence checks once, and the returned
            // Select runs them again when the caller enumerates it.
            if (backup_files.Count() <= 0)
            {
                throw new Exception("復元可能なバックアップデータはありません。");
            }

            // Maps each backup name back to its working file name through BackupFiles and pairs it
            // with the copy's last-write time, which Backup set to the run's start time.
            return backup_files.Select(b => Tuple.Create(BackupFiles.First(e => e.Value == b).Key, File.GetLastWriteTime(Path.Combine(backupConfig.backupPath, b))));
        }
    }

    /// <summary>
    /// Does the same work against a remote home directory through PDClient, logging in with the
    /// pdServer credentials on every operation.
    /// </summary>
    public class PDBackup : BaseBackup
    {
        PDServer pdServer;

        public PDBackup(BackupConfig backupConfig, PDServer pdServer) : base(backupConfig)
        {
            this.pdServer = pdServer;
        }

        public override void Backup()
        {
            // バックアップ対象
            UpdateProgress(0);

            // A client is opened per operation and disposed at the end of the using block,
            // including on the early return after a cancel.
            using (PDClient pdClient = new PDClient(pdServer.url))
            {
                // ログイン
                pdClient.Login(pdServer.corpId, pdServer.adminId, pdServer.GetPassword());
                string homeDir = pdClient.GetHomeDirectory();
                UpdateProgress(10);

                int i = 0;
                foreach (var file in BackupFiles)
                {
                    if (IsCancel()) return;
                    i++;
                    UpdateProgress(10 + i * 30);

                    // バックアップ対象ファイル
                    string backupTarget = file.Key;
                    // バックアップファイル
                    string backupFile = file.Value;

                    if (File.Exists(backupTarget))
                    {
                        // Remote paths are joined with '/' rather than Path.Combine, which would
                        // insert the local separator. The token from PretestUploadFile is what
                        // UploadFileAsync takes to send the file.
                        string backupFilePath = homeDir + "/" + backupFile;
                        Log.Debug(string.Format("バックアップ：{0} => {1}", backupTarget, backupFilePath));
                        string uploadToken = pdClient.PretestUploadFile(homeDir + "/" + backupFile, new FileInfo(backupTarget).Length, true);
                        AsyncCompletedEventArgs done = null;
                        WebClient w = pdClient.UploadFileAsync(uploadToken, backupTarget, false, (s, e) => done = e);
                        // The upload runs asynchronously. Polling lets a cancel request stop it,
                        // and Dispose happens only after the upload has ended and reported.
                        while (done == null)
                        {
                            if (IsCancel()) w.CancelAsync();
                            Thread.Sleep(100);
                        }
                        w.Dispose();
                        // A cancelled upload is not treated as an error. The loop moves on to the
                        // next file, where the cancellation check returns. After the last file,
                        // the method falls through and reports 100.
                        if (done.Error != null && !done.Cancelled) throw done.Error;
                    }
                }
                UpdateProgress(100);
            }
        }

        public override void ExecRestore(string[] restores)
        {
            using (PDClient pdClient = new PDClient(pdServer.url))
            {
                // Progress starts at 10 before login. Each staged file then adds 30, giving 40, 70
                // and 100 for all three files.
                UpdateProgress(10);

                // ログイン
                pdClient.Login(pdServer.corpId, pdServer.adminId, pdServer.GetPassword());
                string homeDir = pdClient.GetHomeDirectory();

                // Only entry names are compared. The check loop below covers every requested file
                // before any download starts, so one missing file aborts the restore with nothing
                // staged.
                var prime_drive_files = pdClient.GetEntries(homeDir).Select(et => et.name);
                foreach (var restore in restores)
                {
                    if (IsCancel()) return;
                    string backupFile = BackupFiles[restore];
                    if (!prime_drive_files.Contains(backupFile))
                    {
                        throw new Exception("バックアップファイルが存在しません。\n" + backupFile);
                    }
                }
                Log.Debug("復元元のチェック完了");

                int i = 0;
                foreach (var restore in restores)
                {
                    if (IsCancel()) return;
                    i++;
                    UpdateProgress(10 + i * 30);

                    string backupFile = BackupFiles[restore];
                    string backupFilePath = homeDir + "/" + backupFile;
                    string tempFilePath = Path.Combine(Global.RESTORE_TEMP_FOLDER, restore);
                    Log.Debug(string.Format("復元：{0} <= {1}", restore, backupFilePath));

                    string downloadToken = pdClient.PretestDownloadFile(backupFilePath);
                    AsyncCompletedEventArgs done = null;
                    // Downloads straight into the staging folder under the working file name. The
                    // loop below waits for completion the same way the upload loop does.
                    WebClient w = pdClient.DownloadFileAsync(downloadToken, tempFilePath, (s, e) => done = e);
                    while (done == null)
                    {
                        if (IsCancel()) w.CancelAsync();
                        Thread.Sleep(100);
                    }
                    w.Dispose();
                    // A failed download leaves no partial file for AfterRestore to move in.
                    if (done.Error != null && !done.Cancelled)
                    {
                        File.Delete(tempFilePath);
                        throw done.Error;
                    }
                }
            }
        }

        public override IEnumerable<Tuple<string, DateTime>> GetLastBackupFiles()
        {
            using (PDClient pdClient = new PDClient(pdServer.url))
            {
                // ログイン
                pdClient.Login(pdServer.corpId, pdServer.adminId, pdServer.GetPassword());
                var entries = pdClient.GetEntries(pdClient.GetHomeDirectory());
                // Keeps only file entries whose name is one of the backup names. ToArray
                // materialises them inside the using block, so the Select returned below needs
                // only these entries and not the disposed client.
                var backup_entries = entries.Where(et => et.IsFile() && BackupFiles.Values.Contains(et.name)).ToArray();
                if (backup_entries.Length == 0)
                {
                    throw new Exception("復元可能なバックアップデータはありません。");
                }
                // mtime is read as milliseconds since the Unix epoch in UTC and converted to local
                // time. For example, 86,400,000 is one day after the epoch, shown in the local
                // zone.
                return backup_entries.Select(b => Tuple.Create(BackupFiles.First(e => e.Value == b.name).Key, TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(b.mtime))));
            }
        }
    }
}
