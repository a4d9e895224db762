/*
 * Batches group add and delete rows, uploads each batch to the server as a Shift_JIS CSV, archives
 * it and mirrors it into the local database, and queues group DN changes to apply afterwards.
 * AddGroup feeds AddBuffer, which calls FlushImport once ImportInterval.importMax rows are
 * waiting. FlushImport spaces uploads using ImportInterval's shared timer. Sync drains the buffer,
 * resuming after partial failures, and only then runs UpdateDN. Dispose calls Sync. Public
 * counters record how many rows and DNs were processed.
 */
using AD_Tool.ExportDB;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AD_Tool.Common;
using AD_Tool.API;

namespace AD_Tool.Import
{
    public class ImportGroupFile : IDisposable
    {
        #region Constructors
        /// <summary>
        /// A leftover upload file is removed so the first batch starts fresh. In TEST_MODE, where
        /// batches are appended, this keeps content from earlier runs out of the file.
        /// </summary>
        public ImportGroupFile(PDClient client, ImportArchiveAppender archiver)
        {
            this.client = client;
            this.archiver = archiver;

            if (File.Exists(Global.IMPORT_GROUP_CSV))
            {
                File.Delete(Global.IMPORT_GROUP_CSV);
            }
        }
        #endregion

        #region Members
        protected Logger Log = LogManager.GetCurrentClassLogger();

        PDClient client;
        ImportArchiveAppender archiver;

        protected List<PDGroup> import = new List<PDGroup>();
        /// <summary>
        /// Maps group name to new DN. The entries are applied in one ExportGroupLogic.SyncDN call
        /// during Sync.
        /// </summary>
        protected Dictionary<string, string> updateDNGroup = new Dictionary<string, string>();
        #endregion

        #region Public Members
        public int addCount = 0;
        public int updateDnCount = 0;
        public int deleteCount = 0;
        /// <summary>
        /// Used only to number batches in log messages.
        /// </summary>
        protected int importNo = 0;
        #endregion

        protected void AddBuffer(PDGroup pdGroup)
        {
            import.Add(pdGroup);
            if (import.Count >= ImportInterval.importMax)
            {
                FlushImport();
            }
        }

        public void AddGroup(PDGroup pdGroup)
        {
            // The argument itself is marked and stored, so any later change the caller makes to
            // that object also reaches the queued row.
            pdGroup.proc = PDGroup.Proc.Add;
            AddBuffer(pdGroup);
        }

        /// <summary>
        /// Add throws on a duplicate groupName, so each group may be queued only once per sync.
        /// </summary>
        public void AddUpdateDN(string groupName, string dn)
        {
            updateDNGroup.Add(groupName, dn);
        }

        /// <summary>
        /// Header row of every group upload. DeleteGroupFile's files use it too, through
        /// CreateImportGroupFile.
        /// </summary>
        public static string[] columns = new[] { "処理区分", "グループ名", "メモ", "コントラクタへの公開", "メンバ種別", "メンバ" };

        protected void FlushImport()
        {
            if (import.Count <= 0)
            {
                return;
            }

            // Blocks until importIntervalMs has passed since the last Reset. The timer is shared
            // with ImportMemberFile.
            ImportInterval.Wait();
            try
            {
                var tc = new TimeCounter();

                CreateImportGroupFile(Global.IMPORT_GROUP_CSV, import);
                if (!Global.TEST_MODE)
                {
                    // In TEST_MODE nothing is uploaded and the timer is not reset, but the batch
                    // is still archived and synced to the database.
                    client.ImportGroup(Global.IMPORT_GROUP_CSV);
                    ImportInterval.Reset();
                }

                archiver.Archive(import, columns);

                var logic = new ExportGroupLogic();
                logic.SyncImport(import);

                addCount += import.Count(g => g.proc == PDGroup.Proc.Add);
                deleteCount += import.Count(g => g.proc == PDGroup.Proc.Delete);
                import.Clear();
                ++importNo;
                Log.Debug(string.Format("グループインポート({0})：{1}ms", importNo, tc.Stop()));
            }
            catch (ImportException e)
            {
                ErrorInfo.W(e);
                // importException: ImportグループファイルをPDサーバにインポート中に発生したエラーのことを指し
                // failureNumber: エラーが発生した行数を表示する

                var failureCount = e.failureNumber;

                // 1行目のエラーでは、何が失敗したか追えないのでそのまま例外を投げなおし処理を終了。
                if (failureCount < 1)
                {
                    throw e;
                }
                else if (1 < failureCount)
                {
                    // For failureCount above 1 the interval timer restarts. At exactly 1 it is
                    // left as it was.
                    ImportInterval.Reset();
                }

                // ImportグループファイルをPDサーバにインポート中にエラー発生した行までが全かんりへ登録されているので
                archiver.Archive(import.Take(failureCount), columns);

                // エラー発生した前の行までDBに反映させる
                var logic = new ExportGroupLogic();
                // With failureCount 4, the first 4 rows are archived and the first 3 are synced
                // and counted. import[3] is logged as the failing row. The buffer keeps only rows
                // from index 4 on, which Sync's loop then retries.
                var importGroupsUntilFailure = import.Take(failureCount - 1);
                logic.SyncImport(importGroupsUntilFailure);

                addCount += importGroupsUntilFailure.Count(g => g.proc == PDGroup.Proc.Add);
                deleteCount += importGroupsUntilFailure.Count(g => g.proc == PDGroup.Proc.Delete);
                // エラーとなった行からの再試行
                importNo++;

                Log.Warn(string.Format("{0}行目：{1}", failureCount, import[failureCount - 1].ToString()));
                import = import.Skip(failureCount).ToList();
            }
            finally
            {
                // Outside TEST_MODE the upload file is deleted after every attempt, whether it
                // succeeded or failed. In TEST_MODE it stays and keeps growing, because
                // CreateImportGroupFile appends in that mode.
                if (!Global.TEST_MODE)
                {
                    if (File.Exists(Global.IMPORT_GROUP_CSV))
                    {
                        File.Delete(Global.IMPORT_GROUP_CSV);
                    }
                }
            }
        }

        protected void UpdateDN()
        {
            if (updateDNGroup.Count <= 0)
            {
                return;
            }

            var tc = new TimeCounter();
            var logic = new ExportGroupLogic();
            // Runs only after Sync has drained the row buffer. It touches only the local database
            // through ExportGroupLogic.
            logic.SyncDN(updateDNGroup);
            updateDnCount += updateDNGroup.Count;
            updateDNGroup.Clear();
            Log.Debug("グループDN更新完了：" + tc.Stop());
        }

        public void Sync()
        {
            // インポート
            while (import.Count > 0)
            {
                FlushImport();
            }

            // DN更新
            UpdateDN();
        }

        public void Dispose()
        {
            Sync();
        }

        /// <summary>
        /// Public and static so DeleteGroupFile can write the same format under its own file names.
        /// Each call writes a header followed by one ToString line per group.
        /// </summary>
        public static void CreateImportGroupFile(string filePath, List<PDGroup> importGroup)
        {
            // In TEST_MODE each batch is appended to the existing file with its own header,
            // instead of replacing it.
            var append = Global.TEST_MODE;
            using (var sw = new StreamWriter(filePath, append, Encoding.GetEncoding("shift_jis")))
            {
                //改行コードをLFに指定
                sw.NewLine = "\n";

                // ヘッダー
                sw.WriteLine(columns.ToCSVString());
                foreach (var g in importGroup)
                {
                    sw.WriteLine(g.ToString());
                }
            }
        }
    }
}
