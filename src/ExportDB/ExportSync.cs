/*
 * Pulls the user and group exports from the server into the fixed CSV paths and syncs both into
 * the local database. It logs in as admin and exports users, then groups. An export failing with a
 * message beginning E135 (users) or E136 (groups) is taken as an empty export, and that table is
 * cleared instead of synced. Any other export error propagates before the sync stage, so the
 * cleanup below does not run then. Once syncing starts, the CSV files are moved or deleted and the
 * database cleanup runs whether the sync succeeds or not.
 */
using System;
using AD_Tool.Common;
using NLog;
using AD_Tool.API;
using AD_Tool.Config;
using System.IO;

namespace AD_Tool.ExportDB
{
    public class ExportSync
    {
        /// <summary>
        /// PDサーバエクスポート情報を「DBに同期」
        /// </summary>
        public static bool SyncExportDB(PDServer pdServer)
        {
            Logger Log = LogManager.GetCurrentClassLogger();
            bool isEmptyUserCSV = false;
            bool isEmptyGroupCSV = false;
          
            TimeCounter tc = new TimeCounter();

            Log.Debug("PDユーザ・グループエクスポート処理開始");
            PDClient pdClient = new PDClient(pdServer.url);
            
            pdClient.LoginAdmin(pdServer.corpId , pdServer.adminId , pdServer.GetPassword());

            try
            {
                pdClient.ExportUser(Global.EXPORT_USER_CSV);
            }
            catch (Exception ex)
            {
                if (ex.Message.StartsWith("E135"))
                {
                    // Only this message prefix is treated as an empty export. Every other failure
                    // is rethrown.
                    isEmptyUserCSV = true;
                }
                else
                {
                    throw ex;
                }
            }
            try
            {
                pdClient.ExportGroup(Global.EXPORT_GROUP_CSV);
            }
            catch (Exception ex)
            {
                if (ex.Message.StartsWith("E136"))
                {
                    isEmptyGroupCSV = true;
                }
                else
                {
                    throw ex;
                }
            }

            Log.Debug($"PDユーザ・グループエクスポート完了：{tc.Stop()} ms");

            try
            {
                Log.Debug("エクスポートDB同期開始");
                ExportUserLogic euLogic = new ExportUserLogic();
                // An empty user export means no users, so the whole user table is cleared rather
                // than synced.
                if (isEmptyUserCSV)
                {
                    euLogic.DeleteAllUser(); 
                }
                else
                {
                    euLogic.SyncExportCSV(Global.EXPORT_USER_CSV);
                }

                // Groups are synced after users, each in its own transaction. A group failure
                // leaves the user changes already committed.
                ExportGroupLogic egLogic = new ExportGroupLogic();
                if (isEmptyGroupCSV)
                {
                    egLogic.DeleteAllGroup(); 
                }
                else
                {
                    egLogic.SyncExportCSV(Global.EXPORT_GROUP_CSV);
                }

                // true is the only value returned. Failures surface as exceptions.
                return true;
            }
            catch (Exception ex)
            {
                // The real cause is only logged here. The caller receives a generic exception
                // without it.
                Log.Error(ex);
                throw new Exception("エクスポートDBの同期に失敗しました。");
            }
            finally
            {
                // Both paths are checked with File.Exists, since an export reported as empty may
                // have written no file.
                foreach (string file in new[] {Global.EXPORT_USER_CSV, Global.EXPORT_GROUP_CSV})
                    if (File.Exists(file))
                    {
                        if (Global.systemOption.IsImportDataAsSave)
                        {
                            IOUtil.MoveToImportDataDir(file);
                        }
                        else
                        {
                            File.Delete(file);
                        }
                    }
                
                // The CleanUp call runs after the files are handled, on a connection of its own.
                using (var sqliteDao = new Database.SQLiteDao())
                {
                    sqliteDao.CleanUp();
                }
            }
        }

    }

}
