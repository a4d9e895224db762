using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AD_Tool.Config;
using AD_Tool.GUI;
using Xunit;
using static AD_Tool.Tests.ProgramRunner;

namespace AD_Tool.Tests
{
    /// <summary>The AD filter settings against the directory stand-in (stubs/ldap/start.sh, 127.0.0.1:3890).</summary>
    public class DirectoryTests : WorkFolder
    {
        const string Server = "127.0.0.1:3890", Root = "DC=example,DC=com";
        const string Sales = "OU=Sales,DC=example,DC=com", Tokyo = "OU=Tokyo,OU=Sales,DC=example,DC=com", Dev = "OU=Dev,DC=example,DC=com";

        [Fact]
        public void FilterWindowReadsTheTreeAndKeepsTheTickedOUs()
        {
            var filter = new ADFilter();
            // This OU is ticked but not in the directory, and the window is later shown to drop it
            // from ouFilters.
            filter.GetOU("OU=Gone,DC=example,DC=com").isGetting = true;
            using (var form = new ADFilterForm(new ADServer { server = Server, baseDN = Root }, filter))
            {
                Raise(form, "ConfigADGet_Load");
                var tree = Get<ADTreeView>(form, "treeOU");
                // Passing false limits Find to the root's direct children, matched by node name,
                // which is the relative DN.
                var sales = tree.Nodes[0].Nodes.Find("OU=Sales", false).Single();

                tree.SelectedNode = sales;
                // The sync box acts on the selected node, so the node is selected first. Ticking
                // Sales then ticks Tokyo as well.
                Get<CheckBox>(form, "checkBoxSyncSubDirectory").Checked = true;
                sales.Checked = true;
                Assert.True(sales.Nodes.Find("OU=Tokyo", false).Single().Checked);

                // The user filter is set on Sales only. menuAdaptUserFilter_Click copies it to the
                // subtree, which is why Tokyo reads "department".
                form.adFilter.GetOU(Sales).userFilter = new UserFilter(true, false, "department", "営業", "");
                Raise(form, "menuAdaptUserFilter_Click");

                Assert.True(form.adFilter.IsGettingOU(Sales));
                Assert.True(form.adFilter.IsGettingOU(Tokyo));
                Assert.True(form.adFilter.IsSyncOU(Sales));
                Assert.False(form.adFilter.IsGettingOU(Dev));
                Assert.Equal("department", form.adFilter.GetUserFilter(Tokyo).filterAttrName);
                Assert.False(form.adFilter.ouFilters.ContainsKey("OU=Gone,DC=example,DC=com"));

                // A click on empty space clears the selection and turns off what acts on it.
                Cursor.Position = tree.PointToScreen(new System.Drawing.Point(1, tree.ClientSize.Height - 1));
                // Clearing the selection must also disable groupFilter, so nothing is left acting
                // on a stale node.
                Raise(form, "treeOU_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Null(tree.SelectedNode);
                Assert.False(Get<GroupBox>(form, "groupFilter").Enabled);
            }
        }

        [Fact]
        public void OUTreeLeavesOutDomainControllers()
        {
            using (var dialog = new GettingOUDialog(new ADServer { server = Server, baseDN = Root }, new ADFilter()))
            {
                RunWorker(dialog, "workerLdapOU", "GettingOUDialog_Load");

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(Root, dialog.treeNode.Tag);
                // Only Dev and Sales sit under the root; no domain controllers node appears. Names
                // are sorted because the read order is not fixed.
                Assert.Equal(new[] { "OU=Dev", "OU=Sales" }, dialog.treeNode.Nodes.Cast<TreeNode>().Select(n => n.Name).OrderBy(n => n));
                Assert.Equal(Tokyo, dialog.treeNode.Nodes.Find("OU=Sales", false).Single().Nodes[0].Tag);
                Assert.Contains(Dev, dialog.ouList);
            }
        }

        [Fact]
        public void GroupsComeFromOneLevelOrTheWholeSyncSubtree()
        {
            // With sync off, only groups one level under Sales are read. With sync on, tokyo from
            // the Tokyo OU is added. The cn=*-old filter narrows the result to sales-old.
            Assert.Equal(new[] { "sales", "sales-old" }, Groups(Sales, "cn=*", false));
            Assert.Equal(new[] { "sales", "sales-old", "tokyo" }, Groups(Sales, "cn=*", true));
            Assert.Equal(new[] { "sales-old" }, Groups(Sales, "cn=*-old", false));
        }

        [Fact]
        public void GroupSelectionStoresTheUntickedGroupsAsExcluded()
        {
            // The excluded list holds "gone", which is not in the directory, and sales-old, which
            // loads unticked.
            using (var form = new GroupSelectForm(Server, Sales, new GroupFilter("cn=*", new List<string> { "sales-old", "gone" }), false))
            {
                Raise(form, "ConfigGroupFilter_Load");
                var list = Get<CheckedListBox>(form, "clistGroups");
                Assert.Equal(new[] { "sales", "sales-old" }, list.Items.Cast<string>());
                Assert.False(list.GetItemChecked(1));

                // sales is unticked and sales-old ticked. OK stores only the unticked names as
                // excluded, so "gone" disappears.
                list.SetItemChecked(0, false);
                list.SetItemChecked(1, true);
                Raise(form, "btnOK_Click");
                Assert.Equal(new[] { "sales" }, form.groupFilter.exclGroups);
            }
        }

        [Fact]
        public void WrongServerIsAnError()
        {
            using (var dialog = new GettingOUDialog(new ADServer { server = "127.0.0.1:1", baseDN = Root }, new ADFilter()))
            {
                RunWorker(dialog, "workerLdapOU", "GettingOUDialog_Load");
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
                // The error message begins with the LDAP URL built from the server string.
                Assert.StartsWith("AD情報の取得に失敗：LDAP://127.0.0.1:1/", dialog.error.Message);
            }
        }

        [Fact]
        public void FilterFileKeepsTicksAndGroupFilters()
        {
            var filter = new ADFilter();
            filter.AddOU(Sales, Root);
            filter.AddOU(Dev, Root);
            filter.GetOU(Sales).isGetting = true;
            filter.GetOU(Sales).isSync = true;
            filter.GetOU(Sales).groupFilter = new GroupFilter("cn=s*", new List<string> { "sales-old" });
            // Ticks, sync flags and group filters must survive a save to file and a load.
            filter.SaveFile("filter.config");

            var loaded = ADFilter.LoadFile("filter.config");
            Assert.True(loaded.IsGettingOU(Sales));
            Assert.True(loaded.IsSyncOU(Sales));
            Assert.False(loaded.IsGettingOU(Dev));
            Assert.Equal(new[] { "sales-old" }, loaded.GetGroupFilter(Sales).exclGroups);
        }

        [Fact]
        public void UserPolicyFallsBackToTheDefault()
        {
            var filter = new ADFilter();
            filter.defaultUserPolicy.role = "2";
            // Only Sales has a policy. Dev falls back to the default. Tokyo lies under Sales but
            // also gets the default, because Sales is not set to sync here.
            filter.GetOU(Sales).userPolicy = new UserPolicy { role = "4" };

            Assert.Equal("4", filter.GetUserPolicyFromDN("CN=taro," + Sales).role);
            Assert.Equal("2", filter.GetUserPolicyFromDN("CN=jiro," + Dev).role);
            Assert.Equal("2", filter.GetUserPolicyFromDN("CN=saburo," + Tokyo).role);
        }

        /// <summary>
        /// Runs the group dialog for one OU, requires it to finish without error, and returns the
        /// names sorted.
        /// </summary>
        private static List<string> Groups(string ou, string ldapFilter, bool isSync)
        {
            using (var dialog = new GettingGroupDialog(Server, ou, ldapFilter, isSync))
            {
                RunWorker(dialog, "workerLdapGroup", "GettingGroupDialog_Load");
                Assert.Null(dialog.error);
                return dialog.groupList.OrderBy(g => g).ToList();
            }
        }
    }
}
