/*
 * Holds per-OU filter settings keyed by distinguished name, plus a fallback user policy, and
 * answers lookups about which OUs to fetch or sync, their depth in the tree, and which user
 * filter, group filter or policy applies. Settings come from the JSON constructor, usually through
 * LoadFile, and are written back with SaveFile. OUs form a tree through each entry's parentDN.
 * Level and ancestor queries walk that chain upward through the same dictionary. Several getters
 * go through GetOU, which inserts an empty entry for an unknown DN, so read-style calls can grow
 * the dictionary.
 */
using AD_Tool.Common;
using Codeplex.Data;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AD_Tool.Config
{
    public class ADFilter
    {
        private Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keys are OU DNs matched as exact, case-sensitive strings, so differently formatted DNs
        /// for the same OU are separate entries.
        /// </summary>
        public Dictionary<string, OUFilter> ouFilters { get; set; }
        /// <summary>
        /// Returned by GetUserPolicy whenever an OU has no policy of its own, so this one instance
        /// is shared by all such OUs.
        /// </summary>
        public UserPolicy defaultUserPolicy { get; set; }

        #region コンストラクタ
        //************************************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        //************************************************************
        public ADFilter()
        {
            this.ouFilters = new Dictionary<string, OUFilter>();
            this.defaultUserPolicy = new UserPolicy();
        }

        //************************************************************
        /// <summary>
        /// ディープコピー用コンストラクタ
        /// </summary>
        /// <param name="adFilter"></param>
        //************************************************************
        public ADFilter(ADFilter adFilter) : this()
        {
            // A null source leaves the empty state already set up by this().
            if (adFilter == null)
            {
                return;
            }

            foreach (var ouFilterPair in adFilter.ouFilters)
            {
                // Builds a new OUFilter for each entry rather than sharing the source's objects,
                // so edits to the copy do not reach the source's entries.
                this.ouFilters.Add(ouFilterPair.Key, new OUFilter(ouFilterPair.Value));
            }

            this.defaultUserPolicy = new UserPolicy(adFilter.defaultUserPolicy);
        }

        //************************************************************
        /// <summary>
        /// コンバートコンストラクタ
        /// </summary>
        /// <param name="json"></param>
        //************************************************************
        public ADFilter(dynamic json) : this()
        {
            // With DynamicJson, calling a member as a method with no arguments tests whether that
            // property exists, so absent sections keep the defaults from this().
            if (json.ouFilters())
            {
                foreach (var ouFilterPair in json.ouFilters)
                {
                    this.ouFilters.Add(ouFilterPair.Key, new OUFilter(ouFilterPair.Value));
                }
            }

            if (json.defaultUserPolicy())
            {
                this.defaultUserPolicy = new UserPolicy(json.defaultUserPolicy);
            }
        }
        #endregion

        #region メソッド
        //************************************************************
        /// <summary>
        /// OUを取得対象かどうか取得する
        /// </summary>
        /// <param name="ouDN"></param>
        /// <returns></returns>
        //************************************************************
        public bool IsGettingOU(string ouDN)
        {
            // The ContainsKey guard is needed because GetOU would otherwise add an entry for an
            // unknown DN; unknown OUs simply count as not fetched.
            return ouFilters.ContainsKey(ouDN) ? GetOU(ouDN).isGetting : false;
        }

        //************************************************************
        /// <summary>
        /// ADと同期するOUかどうか取得する
        /// </summary>
        /// <param name="ouDN"></param>
        /// <returns></returns>
        //************************************************************
        public bool IsSyncOU(string ouDN)
        {
            return ouFilters.ContainsKey(ouDN) ? GetOU(ouDN).isSync : false;
        }

        //************************************************************
        /// <summary>
        /// 指定したOUの階層を取得する
        /// </summary>
        /// <param name="ouDN"></param>
        /// <returns></returns>
        //************************************************************
        public int GetOULevel(string ouDN)
        {
            // Unknown DNs give -1, which makes a child whose parent is not registered come out at
            // level 0 (-1 + 1).
            if (!ouFilters.ContainsKey(ouDN))
            {
                return -1;
            }

            var ouFilter = GetOU(ouDN);

            if (ouFilter.parentDN == null)
            {
                return 0;
            }

            // Counts steps up the parent chain: with A (no parent), B under A and C under B, C
            // gives GetOULevel(B)+1 = (GetOULevel(A)+1)+1 = 2.
            return GetOULevel(ouFilter.parentDN) + 1;
        }

        //************************************************************
        /// <summary>
        /// OUを追加する
        /// </summary>
        /// <param name="ouDN"></param>
        /// <param name="parentDN"></param>
        //************************************************************
        public void AddOU(string ouDN, string parentDN)
        {
            // An existing entry is only re-parented, keeping its user filter, group filter, policy
            // and flags.
            if (ouFilters.ContainsKey(ouDN))
            {
                this.ouFilters[ouDN].parentDN = parentDN;
                return;
            }

            this.ouFilters.Add(ouDN, new OUFilter(ouDN, parentDN));
        }

        //************************************************************
        /// <summary>
        /// 指定されたOUのユーザフィルター設定を取得する
        /// </summary>
        /// <param name="ouDN"></param>
        /// <returns></returns>
        //************************************************************
        public UserFilter GetUserFilter(string ouDN)
        {
            // Checked first because Dictionary lookups throw on a null key.
            if (ouDN == null)
            {
                return new UserFilter();
            }

            // GetOU registers an unknown DN with a null parent as a side effect, so after this
            // call the OU is a root-level entry.
            if (GetOU(ouDN) == null)
            {
                return new UserFilter();
            }

            var userFilter = this.ouFilters[ouDN].userFilter;
            if (userFilter != null)
            {
                // The stored object itself is returned, so changes made through it change this
                // OU's settings; the fallback below is a new object each call and is not stored.
                return userFilter;
            }

            return new UserFilter();
        }

        //************************************************************
        /// <summary>
        /// 指定されたOUのグループフィルター設定を取得する
        /// </summary>
        /// <param name="ouDN"></param>
        /// <returns></returns>
        //************************************************************
        public GroupFilter GetGroupFilter(string ouDN)
        {
            if (ouDN == null)
            {
                return new GroupFilter();
            }

            // Same insertion side effect as in GetUserFilter.
            var ouFilter = GetOU(ouDN);

            if (ouFilter == null)
            {
                return new GroupFilter();
            }

            var groupFilter = ouFilter.groupFilter;
            if (groupFilter != null)
            {
                return groupFilter;
            }

            return new GroupFilter();
        }

        //************************************************************
        /// <summary>
        /// 指定OUのユーザポリシーを取得する
        /// </summary>
        /// <param name="ouDN"></param>
        /// <returns></returns>
        //************************************************************
        public UserPolicy GetUserPolicy(string ouDN)
        {
            if (ouDN == null)
            {
                return this.defaultUserPolicy;
            }

            var ouFilter = GetOU(ouDN);

            if (ouFilter == null)
            {
                return this.defaultUserPolicy;
            }

            // Reads through the dictionary again although ouFilter already holds the same entry.
            var userPolicy = this.ouFilters[ouDN].userPolicy;
            if (userPolicy != null)
            {
                return userPolicy;
            }

            // The shared default is returned itself, so modifying it affects every OU that lacks
            // its own policy.
            return this.defaultUserPolicy;
        }

        //************************************************************
        /// <summary>
        /// 指定OUを取得する
        /// </summary>
        /// <param name="ouDN"></param>
        /// <returns></returns>
        //************************************************************
        public OUFilter GetOU(string ouDN)
        {
            // Get-or-create: a missing DN is added as a root entry (null parent) and that new
            // entry is returned.
            if (this.ouFilters.ContainsKey(ouDN))
            {
                return this.ouFilters[ouDN];
            }

            var ouFilter = new OUFilter(ouDN, null);
            this.ouFilters.Add(ouDN, ouFilter);
            return ouFilter;
        }

        //************************************************************
        /// <summary>
        /// 指定OUから指定レベルまで上がったOUを取得する
        /// </summary>
        /// <param name="ouDN"></param>
        /// <param name="targetLevel"></param>
        /// <returns></returns>
        //************************************************************
        public OUFilter GetUpperOUByLevel(string ouDN, int targetLevel)
        {
            // Unknown DNs return null without being inserted, unlike GetOU.
            if (!this.ouFilters.ContainsKey(ouDN))
            {
                return null;
            }

            var ouFilter = GetOU(ouDN);

            // Each step recomputes the level from scratch. With C at level 2 under B at level 1, a
            // target of 1 checks C (2), then recurses to B (1) and returns B.
            if (GetOULevel(ouDN) == targetLevel)
            {
                return ouFilter;
            }

            // Reaching a root without matching means the target is deeper than the start OU or
            // below 0, such as 3 from a level-2 OU, so null is returned.
            if (ouFilter.parentDN == null)
            {
                return null;
            }

            return GetUpperOUByLevel(ouFilter.parentDN, targetLevel);
        }

        //************************************************************
        /// <summary>
        /// 指定したDNからOUを取得する
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        //************************************************************
        public string GetOUFromDN(string dn)
        {
            dn = Util.DN(dn);
            var dnParts = new string[] { "OU=", "DC=" };

            foreach (var dnPart in dnParts)
            {
                // A DN that already starts with OU= or DC= names a container itself and is
                // returned whole; the match is case-sensitive.
                if (dn.IndexOf(dnPart) == 0)
                {
                    return dn;
                }
            }

            // Finds where the first ",OU=" and ",DC=" occur and adds 1 to skip the comma. For
            // "CN=User1,OU=Sales,DC=example,DC=com" these give 9 and 18.
            var indexes = new string[] { ",OU=", ",DC=" }
                        .Where(part => !(dn.IndexOf(part) == -1)).Select(part => dn.IndexOf(part) + 1).ToList();

           // Neither marker found, such as a bare "CN=x", so the normalized DN is returned
           // unchanged.
           if (indexes.Count == 0)
            {
                return dn;
            }

            // The smallest start wins, so the nearest container is kept: the example above yields
            // "OU=Sales,DC=example,DC=com".
            return dn.Substring(indexes.Min());
        }

        //************************************************************
        /// <summary>
        /// 指定したDNからユーザポリシーを取得する
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        //************************************************************
        public UserPolicy GetUserPolicyFromDN(string dn)
        {
            // Through GetUserPolicy and GetOU this registers the containing OU if it is not yet
            // known.
            return GetUserPolicy(GetOUFromDN(dn));
        }

        //************************************************************
        /// <summary>
        /// OUリストから、フィルターリストを同期する
        /// </summary>
        /// <param name="ouList"></param>
        //************************************************************
        public void Sync(List<string> ouList)
        {
            // Drops entries whose DN is not in ouList but adds none for listed OUs that are
            // missing. It assigns a new dictionary, so references to the old ouFilters no longer
            // track this object.
            this.ouFilters = this.ouFilters
                .Where(p => ouList.Contains(p.Key))
                .ToDictionary(p => p.Key, p => p.Value);
        }

        //************************************************************
        /// <summary>
        /// 指定した設定ファイルを読み込む
        /// </summary>
        /// <param name="configPath"></param>
        /// <exception cref="Exception"></exception>
        /// <returns></returns>
        //************************************************************
        public static ADFilter LoadFile(string configPath)
        {
            // A local logger is used because a static method cannot reach the instance Log field.
            Logger Log = LogManager.GetCurrentClassLogger();

            if (!File.Exists(configPath))
            {
                throw new Exception("設定ファイルが存在しません。：" + configPath);
            }

            using (System.IO.StreamReader sr = new System.IO.StreamReader(configPath, Util.GetEncoding(configPath)))
            {
                var body = sr.ReadToEnd();

                try
                {
                    // Parsing and the JSON constructor share this try, so a bad property value
                    // inside the file is reported the same way as malformed JSON.
                    dynamic json = DynamicJson.Parse(body);
                    return new ADFilter(json);
                }
                catch (Exception e)
                {
                    Log.Error(e.ToString());
                    // The original exception goes only to the log; callers receive just this
                    // generic message.
                    throw new Exception("不正なファイルフォーマットです。");
                }
            }
        }

        //************************************************************
        /// <summary>
        /// 指定したファイルに設定を書き込む
        /// </summary>
        /// <param name="configPath"></param>
        //************************************************************
        public void SaveFile(string configPath)
        {
            // The result is meant to be read back by LoadFile through the dynamic-JSON
            // constructor.
            var body = DynamicJson.Serialize(this);

            // Overwrites any existing file; Encoding.UTF8 writes a byte-order mark at the start.
            using (var sw = new StreamWriter(configPath, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(body);
            }
        }
        #endregion
    }
}
