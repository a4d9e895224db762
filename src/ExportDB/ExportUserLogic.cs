/*
 * Applies user data to the SQLite user table, each public method in its own transaction.
 * SyncExportCSV makes the table mirror an export CSV read through ExportUserFile: new ids are
 * inserted, changed users are replaced, and ids missing from the CSV are deleted. SyncImport
 * applies Add, Update and Delete codes. SyncDN writes DNs by user id, and DeleteAllUser empties
 * the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using NLog;
using AD_Tool.Common;
using AD_Tool.Database;

namespace AD_Tool.ExportDB
{
    public class ExportUserLogic
    {
        private readonly Logger Log = LogManager.GetCurrentClassLogger();

        public void SyncExportCSV(string csvPath)
        {
            Log.Debug("ユーザDB更新");

            TimeCounter timeCounter = new TimeCounter();
            int cntInsert = 0 ;
            int cntUpdate = 0;
            int cntDelete = 0;

            using (SQLiteDao sqliteDao = new SQLiteDao())
            using (SQLiteTransaction trans = sqliteDao.BeginTransaction())
            {
                UserTable userTable = new UserTable(sqliteDao);

                // Collects every user id seen in the CSV for the delete pass that follows.
                HashSet<string> pdAllUserIds = new HashSet<string>();
                // Snapshot of stored ids taken before any insert, so newly inserted users are
                // never deleted by the delete pass.
                HashSet<string> dbUserIds = userTable.GetUserIdList();

                foreach (PDUser pdUser in new ExportUserFile(csvPath))
                {
                    String userId = pdUser.userId;
                    pdAllUserIds.Add(userId);
               
                    if (!dbUserIds.Contains(userId))
                    {
                        // 新規登録
                        userTable.InsertUser(pdUser);
                        ++cntInsert;
                    }
                    else
                    {
                        // 更新
                        PDUser dbUser = userTable.GetUser(userId);
                        // The stored DN is carried onto the export user before comparing. The DN
                        // never counts as a difference and is kept when the user is re-inserted.
                        pdUser.dn = dbUser.dn;
                        if (!dbUser.Equals(pdUser))
                        {
                            // A changed user is replaced by delete plus insert rather than updated
                            // in place.
                            userTable.DeleteUser(userId);
                            userTable.InsertUser(pdUser);
                            ++cntUpdate;
                        }
                    }
                }

                // 削除
                foreach (String userId in dbUserIds)
                {
                    if (!pdAllUserIds.Contains(userId))
                    {
                        userTable.DeleteUser(userId);
                        ++cntDelete;
                    }
                }

                // Here the commit comes before the counts are logged and before the index check.
                // The DN index is therefore created after this transaction, unlike the group sync,
                // which does it inside.
                trans.Commit();

                Log.Debug($"新規追加ユーザ数：{cntInsert}");
                Log.Debug($"更新ユーザ数：{cntUpdate}");
                Log.Debug($"削除ユーザ数：{cntDelete}");

                if (!userTable.ExistsIndexDN())
                {
                    userTable.CreateIndexDN();
                }

                Log.Debug($"ユーザDB同期完了: {timeCounter.Stop()}ms");
            }
        }

        /// <summary>
        /// Add inserts, Update updates and Delete removes by user id. Any other code is skipped.
        /// </summary>
        public void SyncImport(IEnumerable<PDUser> importUsers)
        {
            using (SQLiteDao sqliteDao = new SQLiteDao())
            using (SQLiteTransaction trans = sqliteDao.BeginTransaction())
            {
                UserTable userTable = new UserTable(sqliteDao);

                foreach (PDUser importUser in importUsers)
                {
                    if ( importUser.proc == PDUser.Proc.Add )
                    {
                        userTable.InsertUser( importUser );
                    }
                    else if ( importUser.proc == PDUser.Proc.Update )
                    {
                        userTable.UpdateUser( importUser );
                    }
                    else if ( importUser.proc == PDUser.Proc.Delete )
                    {
                        userTable.DeleteUser(importUser.userId);
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// Each key is a user id and each value the DN written to it, all in one transaction.
        /// </summary>
        public void SyncDN(Dictionary<string, string> userDnMap)
        {
            using (SQLiteDao sqliteDao = new SQLiteDao())
            using (SQLiteTransaction trans = sqliteDao.BeginTransaction())
            {
                UserTable userTable = new UserTable(sqliteDao);

                foreach (KeyValuePair<string,string> user in userDnMap)
                {
                    userTable.UpdateDN( user.Key , user.Value );
                }
                
                trans.Commit();
            }
        }

        /// <summary>
        /// Used when the user export is empty: every stored user is removed in one transaction.
        /// </summary>
        public void DeleteAllUser()
        {
            using (SQLiteDao sqliteDao = new SQLiteDao())
            using (SQLiteTransaction trans = sqliteDao.BeginTransaction())
            {
                UserTable userTable = new UserTable(sqliteDao);
                userTable.DeleteAllUser();
                trans.Commit();
            }
        }
    }
}
