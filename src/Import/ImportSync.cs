/*
 * Synchronizes users, groups and group memberships from an exported AD CSV file to the server that
 * PDClient logs into, deciding each change by comparing against user and group tables read through
 * SQLiteDao. The CSV is read twice. The first pass queues user adds, updates and DN changes in
 * ImportUserFile and group adds and DN changes in ImportGroupFile. Users missing from the CSV are
 * then locked and listed for deletion, and both queues are flushed with Sync. After that, groups
 * missing from the CSV are emptied and listed, and the second pass builds each synced group's AD
 * member list so ImportMemberFile gets only the differences.
 */
using AD_Tool.AD_Util;
using AD_Tool.API;
using AD_Tool.Common;
using AD_Tool.Config;
using AD_Tool.Database;
using AD_Tool.ExportDB;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using Member = AD_Tool.ExportDB.PDGroup.Member;

namespace AD_Tool.Import
{
    public class ImportSync
    {
        private static Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Runs every step in a fixed order: login, first pass, lock check, user and group flush,
        /// group deletion, membership pass, membership flush, summary and dao.CleanUp. The role and
        /// sync-set lookups used for memberships are read only after the flush, so moving them
        /// earlier changes which members are managed.
        /// </summary>
        public static void Import(ConfigAll config, string adCsvPath)
        {
            ADFilter adFilter = config.adFilter;
            ADAttrMap adAttrMap = config.adAttrMap;
            // Used only when converting users that are new on the server; existing users keep
            // their stored password.
            string initPassword = adAttrMap.GetInitPassword();
            ExclUsersGroups excl = config.exclUsersGroups;
            // Created once and reused by both passes so both convert IDs the same way.
            FRUserFilter fr = new FRUserFilter();

            Util.ExistsFile(adCsvPath);

            PDClient client = new PDClient(config.pdServer.url);
            client.LoginAdmin(config.pdServer.corpId, config.pdServer.adminId, config.pdServer.GetPassword());
            CorpPolicy corpPolicy = client.GetCorporatePolicy();

            // When IsIdCheckAsFR is on, this map must contain a "userId" key, or the lookup in
            // both passes throws KeyNotFoundException.
            Dictionary<string, string> attrMap = adAttrMap.CreateAttributeMap();

            // Filled during the first pass with invalid or excluded rows; the membership pass
            // skips rows whose ID or name is in these sets.
            HashSet<string> exclADUsers = new HashSet<string>();
            HashSet<string> exclADGroups = new HashSet<string>();

            // Queued rows are sent only by the explicit Sync calls further down.
            // ImportUserFile.Dispose does nothing, so an exception thrown before Sync leaves
            // buffered users unsent.
            using (SQLiteDao dao = new SQLiteDao())
            using (ImportArchiveAppender archiver = new ImportArchiveAppender())
            using (ImportUserFile iuf = new ImportUserFile(client, archiver))
            using (ImportGroupFile igf = new ImportGroupFile(client, archiver))
            using (ImportMemberFile imf = new ImportMemberFile(client, archiver))
            using (DeleteUserFile duf = new DeleteUserFile(config.outputDeleted))
            using (DeleteGroupFile dgf = new DeleteGroupFile(config.outputDeleted))
            {
                TimeCounter mainTc = new TimeCounter();

                UserTable pdUserTable = new UserTable(dao);
                GroupTable pdGroupTable = new GroupTable(dao);

                // The ID and name sets mean "present in AD" for the lock and delete checks. The DN
                // maps reject rows whose DN repeats, and adDnGroupMap also resolves memberOf DNs
                // to group names in the second pass.
                HashSet<string> sourceADUsers = new HashSet<string>();
                HashSet<string> sourceADGroups = new HashSet<string>();

                Dictionary<string, string> adDnUserMap = new Dictionary<string, string>();
                Dictionary<string, string> adDnGroupMap = new Dictionary<string, string>();

                // A snapshot taken before any import; it alone decides between adding and
                // updating.
                HashSet<string> pdExistUsers = pdUserTable.GetUserIdList();
                HashSet<string> pdExistGroups = pdGroupTable.GetGroupNameList();

                foreach (ADData adData in new ADDataFile(adCsvPath))
                {
                    if (adData.IsUser())
                    {
                        // ユーザ
                        ADUser adUser = adData.ToADUser(attrMap);

                        // フォーラストアカウント時の ID/mail 逆転現象を修正
                        if (Global.systemOption.IsIdCheckAsFR && attrMap["userId"] == "mail")
                        {
                            // Converting before validation means the exclusion, duplicate and
                            // existence checks all see the converted ID. The second pass repeats
                            // this so its IDs match the ones recorded here.
                            adUser.userId = fr.Convert(adUser.userId);
                        }

                        string userId = adUser.userId;

                        // Invalid or excluded rows are never added, updated or counted as present
                        // in AD.
                        if (!adUser.IsValid() || excl.IsExclUser(userId))
                        {
                            exclADUsers.Add(userId);
                            continue;
                        }
                        // The ID is checked before the DN, and the first row wins. For example,
                        // (X, dn1) then (X, dn2) warns on ID, and (X, dn1) then (Y, dn1) warns on
                        // DN; only the first row of each pair is used.
                        if (sourceADUsers.Contains(userId))
                        {
                            ErrorInfo.W(new UserDuplicatedException("重複ユーザ：" + userId + ", " + adUser.dn));
                            continue;
                        }
                        if (adDnUserMap.ContainsKey(adUser.dn))
                        {
                            ErrorInfo.W(new UserDuplicatedException("DN重複ユーザ：" + userId + ", " + adUser.dn));
                            continue;
                        }
                        // Recorded before the add/update split, so existing users and
                        // excluded-role users also count as present and escape the lock check.
                        sourceADUsers.Add(userId);
                        adDnUserMap.Add(adUser.dn, userId);

                        if (!pdExistUsers.Contains(userId))
                        {
                            // 新規ユーザ追加
                            string ou = adFilter.GetOUFromDN(adUser.dn);
                            // If the OU at level 1 is marked isSync, its policy is used instead
                            // of the policy looked up from the DN.
                            OUFilter ouFilterMatched = adFilter.GetUpperOUByLevel(ou, 1);
                            UserPolicy userPolicy;
                            if (ouFilterMatched != null && ouFilterMatched.isSync)
                            {
                                userPolicy = adFilter.GetUserPolicy(ouFilterMatched.dn);
                            }
                            else
                            {
                                userPolicy = adFilter.GetUserPolicyFromDN(adUser.dn);
                            }

                            // The role only exists after conversion, so role exclusion for new
                            // users is checked here rather than with the other filters.
                            PDUser pdUser = adUser.ToPDUser(initPassword, corpPolicy, userPolicy);
                            if (excl.isExclRole(pdUser.role))
                            {
                                continue;
                            }
                            iuf.AddUser(pdUser);
                            continue;
                        }
                        // ユーザ更新
                        PDUser dbUser = pdUserTable.GetUser(userId);
                        // For existing users, the role stored in the table decides exclusion.
                        if (excl.isExclRole(dbUser.role))
                        {
                            continue;
                        }
                        // An update is sent when AD disables a user who is not yet locked, or when
                        // the stored record differs. For example, AD disabled and stored status
                        // Using gives a merged record forced to Locked. An enabled user whose
                        // record is equal falls through to the DN-only check.
                        if ((!adUser.enable && dbUser.statusLock != PDUser.Status.Locked) || (!dbUser.Equals(adUser)))
                        {
                            dbUser = adUser.ToPDUser(dbUser);
                            if (!adUser.enable)
                            {
                                dbUser.statusLock = PDUser.Status.Locked;
                            }
                            iuf.UpdateUser(dbUser);
                        }
                        else if (dbUser.dn != adUser.dn)
                        {
                            // Reached only when nothing else changed; the DN goes to a separate
                            // list that Sync applies locally, not to the import file.
                            iuf.AddUpdateDN(adUser.userId, adUser.dn);
                        }
                    }
                    else if (adData.IsGroup())
                    {
                        // グループ
                        ADGroup adGroup = adData.ToADGroup();
                        string groupName = adGroup.name;
                        if (!adGroup.IsValid() || excl.IsExclGroup(groupName))
                        {
                            exclADGroups.Add(groupName);
                            continue;
                        }
                        if (sourceADGroups.Contains(groupName))
                        {
                            ErrorInfo.W(new GroupDuplicatedException("重複グループ：" + groupName + ", " + adGroup.dn));
                            continue;
                        }
                        if (adDnGroupMap.ContainsKey(adGroup.dn))
                        {
                            ErrorInfo.W(new GroupDuplicatedException("DN重複グループ：" + groupName + ", " + adGroup.dn));
                            continue;
                        }
                        sourceADGroups.Add(groupName);
                        adDnGroupMap.Add(adGroup.dn, groupName);

                        // For existing groups, only the DN is compared; no other group fields are
                        // updated.
                        if (!pdExistGroups.Contains(groupName))
                        {
                            // 新規グループ追加
                            PDGroup pdGroup = adGroup.ToPDGroup();
                            igf.AddGroup(pdGroup);
                            continue;
                        }
                        // グループDN更新
                        if (pdGroupTable.GetGroup(groupName).dn != adGroup.dn)
                        {
                            igf.AddUpdateDN(groupName, adGroup.dn);
                        }
                    }
                }
                // An ID that another entry brought in stays in the membership pass.
                exclADUsers.ExceptWith(sourceADUsers);

                // Poudre に存在し、AD に存在しないユーザ削除（ロック）
                TimeCounter tc1 = new TimeCounter();
                // Rows with an empty DN, excluded roles or excluded IDs are left alone. Every
                // other user missing from AD goes to the deletion list, and is queued for locking
                // only if not already locked, so the lock count excludes users that were locked
                // before.
                foreach (PDUser user in pdUserTable.GetEnumerator())
                {
                    string userId = user.userId;
                    if (user.dn == "")
                    {
                        // そもそも Poudre 側で管理されていないユーザ
                        continue;
                    }
                    if (excl.isExclRole(user.role))
                    {
                        // 対象外ユーザの Role
                        continue;
                    }
                    if (excl.IsExclUser(userId))
                    {
                        // 対象外ユーザ
                        continue;
                    }
                    if (sourceADUsers.Contains(userId))
                    {
                        // ADに存在
                        continue;
                    }
                    // Poudre に存在し、AD に存在しないユーザを削除（ロック）
                    if(user.statusLock != PDUser.Status.Locked)
                    {
                        iuf.LockUser(user);
                    }
                    duf.DeleteUser(user);
                }
                Log.Debug("削除ユーザチェック完了：" + tc1.Stop().ToString() + "ms");

                // Users are flushed before groups. Both must finish before the sync sets below are
                // read.
                iuf.Sync();
                igf.Sync();

                Program.ConsoleInfo("ユーザ・グループインポート完了：" + mainTc.Stop().ToString() + "ms");

                // The user set and DN map are no longer needed; the group set and adDnGroupMap are
                // still used by group deletion and the membership pass.
                sourceADUsers.Clear();
                adDnUserMap.Clear();

                sourceADUsers = null;
                adDnUserMap = null;

                // Restarted so the second timing covers only deletion and membership work.
                mainTc.Start();

                // Poudre ユーザ情報一括取得
                Dictionary<string, string> userRoleMap = pdUserTable.GetUserRoleMap();
                // Only IDs and names in these sets take part in member adds and deletes, both here
                // and in the diff below.
                HashSet<string> dbSyncUser = pdUserTable.GetSyncUser();
                HashSet<string> dbSyncGroup = pdGroupTable.GetSyncGroup();

                // Poudre に存在し、AD に存在しないグループ削除
                tc1.Start();
                // Same skip rules as the user check. A group missing from AD first has its managed
                // members deleted, then goes to the deleted-group list.
                foreach (PDGroup pdGroup in pdGroupTable.GetEnumerator())
                {
                    string groupName = pdGroup.name;
                    if (pdGroup.dn == "")
                    {
                        // そもそも Poudre 側で管理されないグループ
                        continue;
                    }
                    if (excl.IsExclGroup(groupName))
                    {
                        // 対象外グループ
                        continue;
                    }
                    if (sourceADGroups.Contains(groupName))
                    {
                        // ADに存在
                        continue;
                    }
                    // Poudre に存在し、AD に存在しないグループを削除

                    // メンバー削除（念のため）
                    IEnumerable<string> deleteMemUsers = pdGroup.members
                        .Where(m => m.type == PDGroup.MemberType.User)
                        .Select(m => m.id)
                        .Where(u => !excl.IsExclUser(u) && dbSyncUser.Contains(u) && !excl.isExclRole(userRoleMap[u]));
                    IEnumerable<string> deleteMemGroups = pdGroup.members
                        .Where(m => m.type == PDGroup.MemberType.Group)
                        .Select(m => m.id);
                    deleteMemGroups = deleteMemGroups
                        .Where(u => !excl.IsExclGroup(u) && dbSyncGroup.Contains(u));

                    foreach (string u in deleteMemUsers)
                    {
                        imf.DeleteMember(groupName, PDGroup.MemberType.User, u);
                    }
                    foreach (string u in deleteMemGroups)
                    {
                        imf.DeleteMember(groupName, PDGroup.MemberType.Group, u);
                    }
                    // グループ削除
                    dgf.DeleteGroup(pdGroup);
                }
                Log.Debug("グループ削除チェック完了：" + tc1.Stop().ToString() + "ms");

                // The deletion lists are written only when outputDeleted is set; otherwise the
                // collected entries are discarded.
                if (config.outputDeleted)
                {
                    duf.Sync();
                    dgf.Sync();
                    Log.Debug("削除ユーザ/グループリスト出力完了");
                }

                sourceADGroups.Clear();
                sourceADGroups = null;

                // Keyed by the containing group's name and holding its AD members. For example,
                // user u1 with memberOf [dnA] and dnA mapped to "A" adds a User u1 entry under
                // "A".
                Dictionary<string, List<Member>> adGroupMap = new Dictionary<string, List<Member>>();

                // These sets keep the first row for each ID, name or DN in this pass, matching the
                // first pass's first-row-wins rule.
                HashSet<string> filterDN = new HashSet<string>();

                HashSet<string> filterUserName = new HashSet<string>();
                HashSet<string> filterGroupName = new HashSet<string>();
                HashSet<string> filterGroupDN = new HashSet<string>();

                foreach (ADData adData in new ADDataFile(adCsvPath))
                {
                    if (adData.IsUser())
                    {
                        // ユーザのメンバーシップ
                        ADUser adUser = adData.ToADUser(attrMap);

                        // フォーラストアカウント時の ID/mail 逆転現象を修正
                        if (Global.systemOption.IsIdCheckAsFR && attrMap["userId"] == "mail")
                        {
                            adUser.userId = fr.Convert(adUser.userId);
                        }

                        string userId = adUser.userId;

                        // The earlier exclusion is checked first. The rest repeats the first-pass
                        // checks and adds the sync-set and role conditions.
                        if (exclADUsers.Contains(userId))
                        {
                            continue;
                        }
                        if (!adUser.IsValid())
                        {
                            continue;
                        }
                        if (excl.IsExclUser(userId))
                        {
                            continue;
                        }
                        if (!dbSyncUser.Contains(userId))
                        {
                            continue;
                        }
                        if (excl.isExclRole(userRoleMap[userId]))
                        {
                            continue;
                        }
                        if (filterUserName.Contains(userId))
                        {
                            continue;
                        }
                        if(filterDN.Contains(adUser.dn))
                        {
                            continue;
                        }
                        filterUserName.Add(userId);
                        filterDN.Add(adUser.dn);

                        // memberOf DNs missing from adDnGroupMap are dropped, which covers groups
                        // absent from the CSV and groups rejected in the first pass.
                        IEnumerable<string> memberOfDN = adUser.memberOf.Where(dn => adDnGroupMap.ContainsKey(dn));
                        IEnumerable<string> memberOfGroupName = memberOfDN.Select(dn => adDnGroupMap[dn]);
                        memberOfGroupName = memberOfGroupName.Where(g => !excl.IsExclGroup(g) && dbSyncGroup.Contains(g));
                        foreach (string g in memberOfGroupName)
                        {
                            if (!adGroupMap.ContainsKey(g))
                            {
                                adGroupMap.Add(g, new List<Member>());
                            }
                            adGroupMap[g].Add(new Member(PDGroup.MemberType.User, adUser.userId));
                        }
                    }
                    else if (adData.IsGroup())
                    {
                        // グループのメンバーシップ
                        ADGroup adGroup = adData.ToADGroup();
                        string groupName = adGroup.name;

                        // exclADGroups is not reduced by accepted names as exclADUsers is, so a
                        // name excluded on any row skips every row with that name here.
                        if (exclADGroups.Contains(groupName))
                        {
                            continue;
                        }
                        if (!adGroup.IsValid())
                        {
                            continue;
                        }
                        if (excl.IsExclGroup(groupName))
                        {
                            continue;
                        }
                        if (!dbSyncGroup.Contains(groupName))
                        {
                            continue;
                        }
                        if (filterGroupName.Contains(groupName))
                        {
                            continue;
                        }
                        if (filterGroupDN.Contains(adGroup.dn))
                        {
                            continue;
                        }
                        filterGroupName.Add(groupName);
                        filterGroupDN.Add(adGroup.dn);

                        // The entry is created even with no members, so a synced group whose AD
                        // members are all gone still reaches the diff and has its stale members
                        // deleted.
                        if (!adGroupMap.ContainsKey(groupName))
                        {
                            adGroupMap.Add(groupName, new List<Member>());
                        }
                        IEnumerable<string> memberOfDN = adGroup.memberOf.Where(dn => adDnGroupMap.ContainsKey(dn));
                        IEnumerable<string> memberOfGroupName = memberOfDN.Select(dn => adDnGroupMap[dn]);
                        memberOfGroupName = memberOfGroupName.Where(g => !excl.IsExclGroup(g) && dbSyncGroup.Contains(g));
                        foreach (string g in memberOfGroupName)
                        {
                            if (!adGroupMap.ContainsKey(g))
                            {
                                adGroupMap.Add(g, new List<Member>());
                            }
                            // This group is recorded as a member of each parent group it belongs
                            // to.
                            adGroupMap[g].Add(new Member(PDGroup.MemberType.Group, adGroup.name));
                        }
                    }
                }
                filterUserName.Clear();
                filterDN.Clear();
                filterGroupName.Clear();
                filterGroupDN.Clear();

                filterGroupDN = null;
                filterGroupName = null;
                filterDN = null;
                filterUserName = null;

                // インポート後データ追加
                adDnGroupMap.Clear();
                adDnGroupMap = null;
                // Reloaded from the table after the flushes so it includes groups added in this
                // run.
                pdExistGroups = pdGroupTable.GetGroupNameList();

                // メンバーシップ更新
                foreach (KeyValuePair<string, List<Member>> adGroup in adGroupMap)
                {
                    string groupName = adGroup.Key;
                    IEnumerable<string> adUsers = adGroup.Value.Where(m => m.isUser()).Select(m => m.id);
                    IEnumerable<string> adGroups = adGroup.Value.Where(m => m.isGroup()).Select(m => m.id);

                    // Every key came from a name that passed the dbSyncGroup check.
                    PDGroup pdGroup = pdGroupTable.GetGroup(groupName);

                    IEnumerable<string> pdUsers = pdGroup.members
                        .Where(m => m.type == PDGroup.MemberType.User)
                        .Select(m => m.id);
                    pdUsers = pdUsers.Where(u => !excl.IsExclUser(u) && dbSyncUser.Contains(u) && !excl.isExclRole(userRoleMap[u]));
                    IEnumerable<string> pdGroups = pdGroup.members
                        .Where(m => m.type == PDGroup.MemberType.Group)
                        .Select(m => m.id);
                    pdGroups = pdGroups.Where(u => !excl.IsExclGroup(u) && dbSyncGroup.Contains(u));

                    foreach (string u in adUsers.Except(pdUsers))
                    {
                        imf.AddMember(groupName, PDGroup.MemberType.User, u);
                    }
                    foreach (string g in adGroups.Except(pdGroups))
                    {
                        imf.AddMember(groupName, PDGroup.MemberType.Group, g);
                    }

                    foreach (string u in pdUsers.Except(adUsers))
                    {
                        imf.DeleteMember(groupName, PDGroup.MemberType.User, u);
                    }
                    foreach (string g in pdGroups.Except(adGroups))
                    {
                        imf.DeleteMember(groupName, PDGroup.MemberType.Group, g);
                    }
                }
                // Flushes the remaining membership changes before the counts below are read.
                imf.Sync();

                Program.ConsoleInfo("メンバーインポート完了：" + mainTc.Stop().ToString() + "ms");

                // lockCount is a subset of updateCount, because lock rows are counted as updates
                // as well.
                Program.ConsoleInfo("追加ユーザ：" + iuf.addCount.ToString());
                Program.ConsoleInfo("更新ユーザ：" + iuf.updateCount.ToString());
                Program.ConsoleInfo("ロックユーザ：" + iuf.lockCount.ToString());
                Program.ConsoleInfo("DN更新ユーザ：" + iuf.updateDnCount.ToString());
                Program.ConsoleInfo("追加グループ：" + igf.addCount.ToString());
                Program.ConsoleInfo("DN更新グループ：" + igf.updateDnCount.ToString());
                Program.ConsoleInfo("追加メンバー：" + imf.addCount.ToString());
                Program.ConsoleInfo("削除メンバー：" + imf.deleteCount.ToString());

                // Runs last, after every flush has finished.
                dao.CleanUp();
                Log.Debug("DBクリーンアップ完了");
            }
        }
    }

    /// <summary>
    /// Passed to ErrorInfo.W as a warning for a repeated group name or DN; the import continues.
    /// </summary>
    public class GroupDuplicatedException : Exception
    {
        public GroupDuplicatedException(string msg) : base(msg)
        {
        }
    }

    /// <summary>
    /// Passed to ErrorInfo.W as a warning for a repeated user ID or DN; the import continues.
    /// </summary>
    public class UserDuplicatedException : Exception
    {
        public UserDuplicatedException(string msg) : base(msg)
        {
        }
    }
}
