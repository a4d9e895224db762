/*
 * Lets the user pick AD groups by checking them, and keeps the unchecked ones as an exclusion
 * list. On load, a GettingGroupDialog fetches the group names using the filter's LDAP filter, and
 * exclGroupList is seeded from the filter's existing exclusions. A search only changes which names
 * are shown. Every check change, by click or by code, passes through clistGroups_ItemCheck into
 * exclGroupList, so groups hidden by a search keep their state. OK copies exclGroupList into
 * groupFilter.exclGroups, and the caller reads it from there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AD_Tool.Common;
using AD_Tool.Config;
using NLog;

namespace AD_Tool.GUI
{
    public partial class GroupSelectForm : Form
    {
        private NLog.Logger Log = LogManager.GetCurrentClassLogger();
        string adServerIP, ouDN;
        /// <summary>
        /// exclGroupList holds only names from groupList: it is seeded from groupList on load and
        /// extended only from displayed items. This keeps the count in UpdateSelectCount from going
        /// negative.
        /// </summary>
        List<string> groupList = new List<string>(), exclGroupList = new List<string>();

        int selectedIndex = -1;
        public GroupFilter groupFilter;
        bool isSync;

        public GroupSelectForm(string adServerIP, string ouDN, GroupFilter groupFilter, bool isSync)
        {
            this.adServerIP = adServerIP;
            this.ouDN = ouDN;
            // The form edits its own GroupFilter built from the argument, and the caller reads the
            // result back from this public field.
            this.groupFilter = new GroupFilter(groupFilter);
            this.isSync = isSync;
            InitializeComponent();
        }

        // フォーム起動時にADからグループリストを取得
        private void ConfigGroupFilter_Load(object sender, EventArgs e)
        {
            GettingGroupDialog gettingGroupDialog = new GettingGroupDialog(adServerIP, ouDN, groupFilter.GetLdapFilter(), isSync);
            if (gettingGroupDialog.ShowDialog() != DialogResult.OK)
            {
                if (gettingGroupDialog.error != null)
                    Util.ShowError(gettingGroupDialog.error.Message);
                gettingGroupDialog.Dispose();
                this.Close();
                return;
            }
            this.groupList = gettingGroupDialog.groupList;
            gettingGroupDialog.Dispose();
            // Exclusions that are not in the fetched list are dropped here, so OK writes back only
            // exclusions for groups that still exist.
            this.exclGroupList = groupList.Where((group) => groupFilter.exclGroups.Contains(group)).ToList();
            UpdateList(this.SearchGroup("")); // 表示を更新
        }

        // リストボックスに指定のグループのみ表示
        public void UpdateList(List<string> newList)
        {
            clistGroups.Items.Clear();
            foreach (var group in newList)
                clistGroups.Items.Add(group);
            int i = 0;
            foreach (var group in newList)
            {
                // Unchecked items raise no ItemCheck, and checking an item only removes a name
                // that is not in the list anyway, so redrawing leaves exclGroupList unchanged.
                if (!exclGroupList.Contains(group))
                    clistGroups.SetItemChecked(i, true);
                i++;
            }
            this.UpdateSelectCount();
        }

        // 選択数をUIに反映
        private void UpdateSelectCount()
        {
            // The counts span the whole groupList, not the filtered view. With 10 groups and 3
            // excluded, the label shows 7 / 10 even while a search shows only two rows.
            labelSummary.Text = string.Format("選択数： {0} / {1}",groupList.Count-exclGroupList.Count, groupList.Count);
        }

        // groupListから検索文字列をフィルタリング
        public List<string> SearchGroup(string text)
        {
            // Empty text returns groupList itself, not a copy. UpdateList only reads it.
            if (text == "")
                return groupList;
            // For the search text dev, the pattern handed to GetWildCardMatch is *dev*.
            Regex reg = StringUtil.GetWildCardMatch("*" + text + "*");
            return groupList.FindAll((group) => reg.IsMatch(group));
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            this.UpdateList(SearchGroup(textSearch.Text));
        }

        private void textSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.UpdateList(SearchGroup(textSearch.Text));
            }
        }

        private void clistGroups_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            string group = (string)clistGroups.Items[e.Index];
            // ItemCheck fires before the state changes, so NewValue is the state being entered.
            // The Contains guard stops a name from being counted twice.
            if (e.NewValue != CheckState.Checked)
            {
                if (!exclGroupList.Contains(group))
                    exclGroupList.Add(group);
            }
            else
            {
                exclGroupList.Remove(group);
            }
            this.UpdateSelectCount();
        }

        private void clistGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            // クリックによる選択のみ抽出
            int currentIndex = clistGroups.SelectedIndex;
            // Any change of the selected index, by mouse or keyboard, toggles the newly selected
            // item. Reselecting the same item does nothing.
            if (selectedIndex == currentIndex)
                return;
            selectedIndex = currentIndex;
            if (currentIndex < 0)
                return;
            
            // チェックの状態を反転
            bool current = clistGroups.GetItemChecked(currentIndex);
            clistGroups.SetItemChecked(currentIndex, !current);
            
        }

        // 全選択
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // Only displayed rows are touched, so groups hidden by the current search keep their
            // state.
            for (int i = 0; i < clistGroups.Items.Count; i++)
            {
                clistGroups.SetItemChecked(i, true);
            }
        }

        // 全選択解除
        private void btnNoSelectAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < clistGroups.Items.Count; i++)
            {
                clistGroups.SetItemChecked(i, false);
            }
        }

        // OKボタンを押したとき
        private void btnOK_Click(object sender, EventArgs e)
        {
            // 除外グループのリストを更新
            this.groupFilter.exclGroups = new List<string>(this.exclGroupList.ToArray());
        }

    }

}
