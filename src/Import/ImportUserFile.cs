/*
 * Buffers user add, update and lock rows, filters them by the user_import and update_mode system
 * options, and sends them to the server in batches of ImportInterval.importMax. Each batch is
 * written as a Shift_JIS CSV, uploaded through client.ImportUser, archived, applied locally with
 * ExportUserLogic.SyncImport and counted. DN-only changes are collected separately and applied
 * locally at the end of Sync. Callers queue rows with AddUser, UpdateUser, LockUser or AddUpdateDN
 * and must call Sync, because Dispose does not flush.
 */
using AD_Tool.API;
using AD_Tool.Common;
using AD_Tool.Config;
using AD_Tool.ExportDB;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace AD_Tool.Import
{
    public class ImportUserFile : IDisposable
    {
        private Logger Log = LogManager.GetCurrentClassLogger();

        private PDClient client;
        /// <summary>
        /// Written as the header of every import file and passed to the archiver with each archived
        /// batch.
        /// </summary>
        private static string[] columns = new string[]
        {
            "処理区分",
            "ユーザID",
            "パスワード",
            "氏名（姓）",
            "氏名（名）",
            "ふりがな（姓）",
            "ふりがな（名）",
            "メールアドレス",
            "ユーザ種別",
            "ワークフロー承認者",
            "ユーザ利用状況",
            "言語",
            "容量指定の有無",
            "割当容量/容量",
            "割当容量/単位",
            "PKI認証",
            "PKI認証時のパスワード認証",
            "送付キー発行",
            "送付キー発行/パスワード",
            "送付キー発行/名前記入",
            "「メール添付送信」の利用（モバイル端末）",
            "「次の方法で開く」の利用（モバイル端末）",
            "回収キー発行",
            "ワークフローの利用",
            "利用デバイス/web",
            "利用デバイス/iPhone",
            "利用デバイス/iPad",
            "ローカルメール設定",
            "IPアドレス接続制限",
            "IPアドレス接続制限／アクセス許可範囲",
            "コメント",
            "利用デバイス/DTA",
            "利用デバイス/Android",
            "他アプリからの「共有されているフォルダ」へのアップロード（モバイル端末）",
        };

        private ImportArchiveAppender archiver;

        /// <summary>
        /// Pending rows. FlushImport empties the list on success and removes only the rows it
        /// handled on failure.
        /// </summary>
        public List<PDUser> import = new List<PDUser>();
        /// <summary>
        /// Keyed by user ID, so adding the same ID twice throws ArgumentException.
        /// </summary>
        public Dictionary<string, string> updateDNUser = new Dictionary<string, string>();

        /// <summary>
        /// Read by the caller for the summary; a lock row raises both updateCount and lockCount.
        /// </summary>
        public int addCount = 0;
        public int updateCount = 0;
        public int lockCount = 0;
        public int updateDnCount = 0;
        public int deleteCount = 0;

        public int importNo = 0;

        public ImportUserFile(PDClient client, ImportArchiveAppender archiver)
        {
            this.client = client;
            this.archiver = archiver;

            // Clears a file left from an earlier run; in TEST_MODE batches are appended to it, so
            // this keeps test output to the current run.
            if (File.Exists(Global.IMPORT_USER_CSV))
            {
                File.Delete(Global.IMPORT_USER_CSV);
            }
        }

        /// <summary>
        /// In Add mode, only Add rows pass; unlocked updates are reduced to DN changes and locked
        /// updates are dropped. In Update mode, non-Update rows are dropped. In All or Update mode,
        /// Normal passes only Using updates, and Lock passes only locked ones while the rest become
        /// DN changes. Other modes pass everything.
        /// </summary>
        protected bool IsSelected(PDUser pdUser)
        {
            string mode = Global.systemOption.user_import;
            if (mode == SystemOption.UserImport.Add)
            {
                if(pdUser.proc == PDUser.Proc.Update && pdUser.statusLock != PDUser.Status.Locked)
                {
                    AddUpdateDN(pdUser.userId, pdUser.dn);
                    return false;
                }
                if (pdUser.proc != PDUser.Proc.Add)
                {
                    return false;
                }
            }
            if(mode == SystemOption.UserImport.Update && pdUser.proc != PDUser.Proc.Update)
            {
                return false;
            }
            if(mode == SystemOption.UserImport.All || mode == SystemOption.UserImport.Update)
            {
                if (pdUser.proc == PDUser.Proc.Update)
                {
                    string update_mode = Global.systemOption.update_mode;
                    if (update_mode == SystemOption.UpdateMode.Normal && pdUser.statusLock != PDUser.Status.Using)
                    {
                        return false;
                    }
                    if (update_mode == SystemOption.UpdateMode.Lock && pdUser.statusLock != PDUser.Status.Locked)
                    {
                        AddUpdateDN(pdUser.userId, pdUser.dn);
                        return false;
                    }
                }
            }
            return true;
        }

        protected void AddBuffer(PDUser pdUser)
        {
            if (!IsSelected(pdUser))
            {
                return;
            }
            import.Add(pdUser);
            // Sends a batch as soon as the buffer reaches importMax, so at most that many rows
            // wait between flushes.
            if (import.Count >= ImportInterval.importMax)
            {
                FlushImport();
            }
        }

        public void AddUser(PDUser pdUser)
        {
            pdUser.proc = PDUser.Proc.Add;
            AddBuffer(pdUser);
        }

        public void UpdateUser(PDUser pdUser)
        {
            pdUser.proc = PDUser.Proc.Update;
            // Update and lock rows carry an empty password; only new users keep the one set during
            // conversion.
            pdUser.password = "";
            AddBuffer(pdUser);
        }

        public void LockUser(PDUser pdUser)
        {
            pdUser.proc = PDUser.Proc.Update;
            pdUser.statusLock = PDUser.Status.Locked;
            pdUser.password = "";
            AddBuffer(pdUser);
        }

        public void AddUpdateDN(string userId, string dn)
        {
            updateDNUser.Add(userId, dn);
        }

        protected void FlushImport()
        {
            if (import.Count <= 0)
            {
                return;
            }
            // Waits out the required interval between uploads; the interval is reset after each
            // upload or partial success.
            ImportInterval.Wait();
            try
            {
                TimeCounter tc = new TimeCounter();
                CreateImportUserFile(Global.IMPORT_USER_CSV, import);
                if (!Global.TEST_MODE)
                {
                    if (client != null)
                    {
                        client.ImportUser(Global.IMPORT_USER_CSV);
                    }
                    ImportInterval.Reset();
                }

                // The batch is archived and applied locally even when TEST_MODE skips the upload.
                archiver.Archive(import, columns);

                ExportUserLogic logic = new ExportUserLogic();
                logic.SyncImport(import);

                // Example: a batch with one add and two updates, one of them locked, gives add 1,
                // update 2, lock 1.
                addCount += import.Count(u => u.proc == PDUser.Proc.Add);
                updateCount += import.Count(u => u.proc == PDUser.Proc.Update);
                lockCount += import.Count(u => u.proc == PDUser.Proc.Update && u.statusLock == PDUser.Status.Locked);
                deleteCount += import.Count(u => u.proc == PDUser.Proc.Delete);

                import.Clear();

                importNo++;
                Log.Debug($"ユーザインポート({importNo})：{tc.Stop()}ms");
            }
            catch (ImportException ice)
            {
                ErrorInfo.W(ice);

                // failureNumber is the 1-based row that failed; anything below 1 cannot be mapped
                // to a row and is rethrown.
                int fno = ice.failureNumber;
                if (fno < 1)
                {
                    throw ice;
                }

                // With confirm, only the failing row is archived and removed; no row is synced or
                // counted, and the rest stay in the buffer for the next flush.
                if (ice.confirm)
                {
                    archiver.Archive(import.Skip(fno - 1).Take(1), columns);
                    Log.Warn($"{fno}行目：{import[fno - 1].ToPasswordMaskCsvString()}");
                    import.RemoveAt(fno - 1);
                }
                else
                {
                    // Without confirm, rows up to the failing one are archived, the first
                    // numberOfSuccess are synced and counted, and the buffer keeps the rest. For
                    // example, with 5 rows, fno 3 and numberOfSuccess 2, rows 1–3 are archived,
                    // rows 1–2 are synced, and rows 4–5 are retried.
                    if (fno > 1)
                    {
                        ImportInterval.Reset();
                    }
                    archiver.Archive(import.Take(fno), columns);

                    IEnumerable<PDUser> users = import.Take(ice.numberOfSuccess);
                    ExportUserLogic logic = new ExportUserLogic();
                    logic.SyncImport(users);

                    addCount += users.Count(u => u.proc == PDUser.Proc.Add);
                    updateCount += users.Count(u => u.proc == PDUser.Proc.Update);
                    lockCount += users.Count(u => u.proc == PDUser.Proc.Update && u.statusLock == PDUser.Status.Locked);
                    deleteCount += users.Count(u => u.proc == PDUser.Proc.Delete);

                    importNo++;
                    Log.Warn($"{fno}行目：{import[fno - 1].ToPasswordMaskCsvString()}");
                    import = import.Skip(fno).ToList();
                }
            }
            finally
            {
                // In TEST_MODE the file is kept for inspection, and later batches append to it
                // with their own header line.
                if (!Global.TEST_MODE && File.Exists(Global.IMPORT_USER_CSV))
                {
                    File.Delete(Global.IMPORT_USER_CSV);
                }
            }
        }

        protected void UpdateDN()
        {
            if(updateDNUser.Count <= 0)
            {
                return;
            }

            TimeCounter tc = new TimeCounter();
            ExportUserLogic logic = new ExportUserLogic();
            logic.SyncDN(updateDNUser);
            updateDnCount += updateDNUser.Count;
            updateDNUser.Clear();
            Log.Debug("ユーザDN更新：" + tc.Stop() + "ms");
        }

        public void Sync()
        {
            // Each pass empties the buffer, removes at least the failing row, or throws, so the
            // loop makes progress. DN changes are applied only after all imports.
            while(import.Count > 0)
            {
                FlushImport();
            }
            UpdateDN();
        }

        public void Dispose()
        {
            return;
        }

        // インポートユーザファイル作成
        public static void CreateImportUserFile(string filePath, List<PDUser> importUsers)
        {
            bool append = Global.TEST_MODE;
            // Written with LF line endings, a header row, then one line per user from
            // PDUser.ToString.
            using (StreamWriter writer = new StreamWriter(filePath, append, Encoding.GetEncoding("shift_jis")))
            {
                writer.NewLine = "\n";
                writer.WriteLine(Util.ToCSVString(columns));
                foreach (PDUser importUser in importUsers)
                {
                    writer.WriteLine(importUser.ToString());
                }
            }
        }
    }

}
