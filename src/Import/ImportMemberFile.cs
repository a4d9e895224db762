/*
 * Queues group membership additions and removals, uploads them in batches as Shift_JIS CSVs,
 * archives each batch and mirrors it into the local database. AddMember and DeleteMember build
 * PDMember rows, and AddBuffer flushes once ImportInterval.importMax rows are waiting. FlushImport
 * shares ImportInterval's timer with the group importer, so group and member uploads are spaced
 * from each other. Sync, also called by Dispose, flushes until the buffer is empty, resuming after
 * the failing row of a partial failure.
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
    public class ImportMemberFile : IDisposable
    {
        #region Constructors
        /// <summary>
        /// Removes a leftover member upload file so a TEST_MODE run, which appends, starts from an
        /// empty file.
        /// </summary>
        public ImportMemberFile(PDClient client, ImportArchiveAppender archiver)
        {
            this.client = client;
            this.archiver = archiver;

            if (File.Exists(Global.IMPORT_MEMBER_CSV))
            {
                File.Delete(Global.IMPORT_MEMBER_CSV);
            }
        }
        #endregion

        #region Private Members
        Logger Log = LogManager.GetCurrentClassLogger();

        PDClient client;
        ImportArchiveAppender archiver;

        List<PDMember> import = new List<PDMember>();
        Dictionary<string, PDGroup> importedMembers = new Dictionary<string, PDGroup>();
        #endregion

        #region Public Members
        public int addCount = 0;
        public int deleteCount = 0;
        public int importNo = 0;

        /// <summary>
        /// Same six columns as the group file. Member rows are uploaded through the same
        /// client.ImportGroup call.
        /// </summary>
        public string[] columns = new[] { "処理区分", "グループ名", "メモ", "コントラクタへの公開", "メンバ種別", "メンバ" };
        #endregion


        /// <summary>
        /// Public, so callers can also queue a prebuilt PDMember with any proc value. Only
        /// AddMember and DelMember rows are counted.
        /// </summary>
        public void AddBuffer(PDMember pdMember)
        {
            import.Add(pdMember);
            if (import.Count >= ImportInterval.importMax)
            {
                FlushImport();
            }
        }

        public void AddMember(string name, string type, string id)
        {
            // name, type and id go straight into the row. Nothing here checks that the group or
            // member exists.
            AddBuffer(new PDMember(PDGroup.Proc.AddMember, name, type, id));
        }

        public void DeleteMember(string name, string type, string id)
        {
            AddBuffer(new PDMember(PDGroup.Proc.DelMember, name, type, id));
        }

        public void Sync()
        {
            while (import.Count > 0)
            {
                FlushImport();
            }
        }

        public void Dispose()
        {
            Sync();
        }

        /// <summary>
        /// メンバーインポートファイルを生成
        /// </summary>
        void FlushImport()
        {
            if (import.Count <= 0)
            {
                return;
            }

            // Waits out whatever is left of the interval since the previous upload of either kind.
            ImportInterval.Wait();
            try
            {
                var tc = new TimeCounter();

                CreateImportMemberFile(Global.IMPORT_MEMBER_CSV, import);

                if (!Global.TEST_MODE)
                {
                    client.ImportGroup(Global.IMPORT_MEMBER_CSV);
                    ImportInterval.Reset();
                }

                archiver.Archive(import, columns);
                var logic = new ExportGroupLogic();
                logic.SyncImport(import);

                addCount += import.Count(u => u.proc == PDGroup.Proc.AddMember);
                deleteCount += import.Count(u => u.proc == PDGroup.Proc.DelMember);
                import.Clear();
                ++importNo;
                Log.Debug(string.Format("メンバーインポート({0})：{1}ms", importNo, tc.Stop()));
            }
            catch (ImportException e)
            {
                ErrorInfo.W(e);
                // importException: ImportグループファイルをPDサーバにインポート中に発生したエラーのことを指し
                // failureNumber: エラーが発生した行数を表示する

                var failureCount = e.failureNumber;
                // A failure number below 1 can't be matched to a row. The exception then leaves
                // through Sync to the caller with the buffer unchanged.
                if (failureCount < 1)
                {
                    throw e;
                }
                else if (1 < failureCount)
                {
                    ImportInterval.Reset();
                }

                // ImportグループファイルをPDサーバにインポート中にエラー発生した行までが全かんりへ登録されているので
                archiver.Archive(import.Take(failureCount), columns);

                // エラー発生した前の行までDBに反映させる
                var logic = new ExportGroupLogic();
                // With failureCount 2, rows 0 and 1 are archived and only row 0 is synced and
                // counted. Row 1 is logged, and the buffer restarts at the old index 2.
                var importMembersUntilFailure = import.Take(failureCount - 1);
                logic.SyncImport(importMembersUntilFailure);

                addCount += importMembersUntilFailure.Count(m => m.proc == PDGroup.Proc.AddMember);
                deleteCount += importMembersUntilFailure.Count(m => m.proc == PDGroup.Proc.DelMember);
                // エラーとなった行からの再試行
                importNo++;

                Log.Warn(string.Format("{0}行目：{1}", failureCount, import[failureCount - 1].ToString()));
                import = import.Skip(failureCount).ToList();
            }
            finally
            {
                // The upload file is kept only in TEST_MODE, where later batches are appended to
                // it.
                if (!Global.TEST_MODE)
                {
                    if (File.Exists(Global.IMPORT_MEMBER_CSV))
                    {
                        File.Delete(Global.IMPORT_MEMBER_CSV);
                    }
                }
            }
        }

        /// <summary>
        /// メンバーインポートファイル生成
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="importMembers"></param>
        void CreateImportMemberFile(string filePath, List<PDMember> importMembers)
        {
            // In TEST_MODE each batch is appended with its own header. Otherwise the file is
            // overwritten for every batch.
            var append = Global.TEST_MODE;
            using (var sw = new StreamWriter(filePath, append, Encoding.GetEncoding("shift_jis")))
            {
                //改行コードをLFに指定
                sw.NewLine = "\n";

                // ヘッダー
                sw.WriteLine(columns.ToCSVString());
                foreach (var m in importMembers)
                {
                    sw.WriteLine(m.ToString());
                }
            }
        }


    }
}
