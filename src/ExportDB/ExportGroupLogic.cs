/*
 * Applies group data to the SQLite group table. Each public method opens its own connection and
 * transaction and commits only as its last step, so an exception before Commit leaves none of that
 * call's changes committed. SyncExportCSV makes the table mirror an export CSV read through
 * ExportGroupFile. The two SyncImport overloads apply group add/delete codes and member add/remove
 * codes. SyncDN writes DNs for groups by name, and DeleteAllGroup empties the table.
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
    public class ExportGroupLogic
    {
        private readonly Logger Log = LogManager.GetCurrentClassLogger();

        public void SyncExportCSV(string csvPath)
        {
            Log.Debug("グループDB更新");

            TimeCounter timeCounter = new TimeCounter();
            int cntInsert = 0 ;
            int cntUpdate = 0;
            int cntDelete = 0;

            using (SQLiteDao sqliteDao = new SQLiteDao())
            using (SQLiteTransaction trans = sqliteDao.BeginTransaction())
            {
                // Every group name seen in the CSV is collected here. The delete pass after the
                // loop uses it to find stored groups the export no longer has.
                HashSet<string> pdAllGroups = new HashSet<string>();
                GroupTable groupTable = new GroupTable(sqliteDao);

                // The snapshot of stored names is taken before any insert. Names inserted during
                // the loop are therefore never candidates for the delete pass.
                HashSet<string> dbNames = groupTable.GetGroupNameList();

                foreach (PDGroup pdGroup in new ExportGroupFile(csvPath))
                {
                    String name = pdGroup.name;
                    pdAllGroups.Add(name);
               
                    if (!dbNames.Contains(name))
                    {
                        // 新規登録
                        groupTable.InsertGroup(pdGroup);
                        ++cntInsert;
                    }
                    else
                    {
                        // 更新
                        PDGroup dbGroup = groupTable.GetGroup(name);
                        // The stored DN is copied onto the export group before comparing. A DN
                        // difference alone then never counts as a change, and the stored DN
                        // survives the re-insert.
                        pdGroup.dn = dbGroup.dn;
                        if (!dbGroup.Equals(pdGroup))
                        {
                            // An update is a delete followed by an insert of the whole group with
                            // its members. Unchanged groups are not touched.
                            groupTable.DeleteGroup(name);
                            groupTable.InsertGroup(pdGroup);
                            ++cntUpdate;
                        }
                    }
                }

                // 削除
                foreach (String name
                    in dbNames.Where(dbName => !pdAllGroups.Contains(dbName))
                    )
                {
                    groupTable.DeleteGroup(name);
                    ++cntDelete;
                }

                Log.Debug($"新規追加グループ数：{cntInsert}");
                Log.Debug($"更新グループ数：{cntUpdate}");
                Log.Debug($"削除グループ数：{cntDelete}");

                // The DN index is created only if missing, inside the same transaction as the
                // sync.
                if (!groupTable.ExistsIndexDN())
                {
                    groupTable.CreateIndexDN();
                }

                Log.Debug($"グループDB同期完了: {timeCounter.Stop()}ms");

                trans.Commit();
            }
        }

        /// <summary>
        /// Used when the group export is empty: every stored group is removed in one transaction.
        /// </summary>
        public void DeleteAllGroup()
        {
            using (SQLiteDao sqliteDao = new SQLiteDao())
            using (SQLiteTransaction trans = sqliteDao.BeginTransaction())
            {
                GroupTable groupTable = new GroupTable(sqliteDao);
                groupTable.DeleteAllGroup();
                trans.Commit();
            }
        }

        public void SyncImport(IEnumerable<PDGroup> importGroups)
        {
            using (SQLiteDao sqliteDao = new SQLiteDao())
            using (SQLiteTransaction trans = sqliteDao.BeginTransaction())
            {
                GroupTable groupTable = new GroupTable(sqliteDao);

                foreach (PDGroup importGroup in importGroups)
                {
                    // Proc.Add adds a group and Proc.Delete deletes one; any other code is skipped.
                    if ( importGroup.proc == PDGroup.Proc.Add )
                    {
                        groupTable.InsertGroup( importGroup );
                    }
                    else if ( importGroup.proc == PDGroup.Proc.Delete )
                    {
                        groupTable.DeleteGroup(importGroup.name);
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// Member changes are batched per group. A group is loaded once, changes are applied to it
        /// in memory, and it is written back when the group name changes and once after the loop.
        /// Example: members for A, A, B load A, apply two changes, write A when B arrives, then
        /// load, apply and write B. Members of one group must be contiguous. If a name comes back
        /// later, it is reloaded from the table, which already holds the earlier write inside this
        /// transaction. Empty input writes nothing.
        /// </summary>
        public void SyncImport(IEnumerable<PDMember> importMembers)
        {
            using (SQLiteDao sqliteDao = new SQLiteDao())
            using (SQLiteTransaction trans = sqliteDao.BeginTransaction())
            {
                GroupTable groupTable = new GroupTable(sqliteDao);

                PDGroup pdGroup = null;
                foreach (PDMember importMember in importMembers)
                {
                    string groupName = importMember.name;
                    if (pdGroup == null)
                    {
                        pdGroup = groupTable.GetGroup(groupName);
                    }
                    else if (pdGroup.name != groupName)
                    {
                        groupTable.UpdateGroupMembers(pdGroup);
                        pdGroup = groupTable.GetGroup(groupName);
                    }

                    // Proc.AddMember adds a member and Proc.DelMember removes one; any other code is
                    // skipped but still keeps the group loaded.
                    if (importMember.proc == PDGroup.Proc.AddMember)
                    {
                        pdGroup.AddMember(importMember.type, importMember.id);
                    }
                    else if (importMember.proc == PDGroup.Proc.DelMember)
                    {
                        pdGroup.DeleteMember(importMember.type, importMember.id);
                    }
                }
                // Flushes the last group. pdGroup is null only when there were no members.
                if (pdGroup != null)
                {
                    groupTable.UpdateGroupMembers(pdGroup);
                }


                trans.Commit();
            }
        }

        /// <summary>
        /// Each key is a group name and each value the DN written to it. All updates share one
        /// transaction.
        /// </summary>
        public void SyncDN(Dictionary<string, string> groupDnMap)
        {
            using (SQLiteDao sqliteDao = new SQLiteDao())
            using (SQLiteTransaction trans = sqliteDao.BeginTransaction())
            {
                GroupTable groupTable = new GroupTable(sqliteDao);

                foreach (KeyValuePair<string,string> group in groupDnMap)
                {
                    groupTable.UpdateGroupDN( group.Key , group.Value );
                }
                
                trans.Commit();
            }
        }
    }
}
