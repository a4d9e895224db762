/*
 * Edits per-OU Active Directory acquisition settings on an ADServer and ADFilter built from the
 * constructor arguments, and leaves the result in the public adFilter field for the caller. On
 * Load, GettingOUDialog fetches the OU list and tree. If that fails, the form closes. Otherwise
 * the filter is synced to the fetched OUs and UpdateTree copies its state into the node
 * checkboxes. After that, checkbox changes, the filter buttons, the context menu and the sync
 * checkbox write straight into the filter's per-OU entries. The shared checkedMode flag stops the
 * check handler from acting while code sets checkboxes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AD_Tool.Common;
using AD_Tool.Config;
using NLog;

namespace AD_Tool.GUI
{
    public class ADFilterForm : Form
    {
        private Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// AD取得条件
        /// </summary>
        public ADFilter adFilter = new ADFilter();

        /// <summary>
        /// Built from the argument with baseDN normalised by Util.DN; it is passed to the OU fetch
        /// and its server to GroupSelectForm.
        /// </summary>
        private ADServer adServer;
        /// <summary>
        /// DNs returned by the OU fetch, kept so that a filter loaded later from a file can be
        /// synced against the same OU set.
        /// </summary>
        public List<string> ouList = new List<string>();

        /// <summary>
        /// While false, treeOU_AfterCheck returns at once, so Checked values set by code neither
        /// cascade to children nor overwrite isGetting.
        /// </summary>
        private bool checkedMode = true;

        private IContainer components = null;
        private Button btnSave;
        private Button btnLoad;
        private Label label1;
        private GroupBox groupFilter;
        private Button btnCancel;
        private Button btnOK;
        private Button btnUserPolicy;
        private Button btnGroupFilter;
        private Button btnUserFilter;
        private Label labelTargetOU;
        private Button btnDefaultUserPolicy;
        private ContextMenuStrip menuOU;
        private ToolStripMenuItem menuAdaptUserFilter;
        private ToolStripMenuItem menuAdaptGroupFilter;
        private ToolStripMenuItem menuAdaptUserPolicy;
        private ToolStripMenuItem menuAdaptOUFilter;
        private CheckBox checkBoxSyncSubDirectory;
        private ADTreeView treeOU;

        public ADFilterForm(ADServer adServer, ADFilter adFilter)
        {
            this.adServer = new ADServer(adServer);
            this.adServer.baseDN = Util.DN(this.adServer.baseDN);

            this.adFilter = new ADFilter(adFilter);

            InitializeComponent();


        }

        private void ConfigADGet_Load(object sender, EventArgs e)
        {
            // Stays disabled until a node is selected, because the filter buttons read
            // treeOU.SelectedNode.
            groupFilter.Enabled = false;

            var dialog = new GettingOUDialog(this.adServer, this.adFilter);
            // On any result other than OK the form closes without building the tree, after showing
            // the dialog's error if one was recorded.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                if (dialog.error != null)
                {
                    Util.ShowError(dialog.error.Message);
                }

                dialog.Dispose();
                this.Close();
                return;
            }

            this.ouList = dialog.ouList.ToList();
            dialog.Dispose();

            // Sync runs before UpdateTree so the checkboxes are drawn from a filter matched to the
            // fetched OU list.
            this.adFilter.Sync(this.ouList);

            this.treeOU.Nodes.Add(dialog.treeNode);
            UpdateTree();
        }

        /// <summary>
        /// ADFilter情報を最新のTreeで更新する
        /// </summary>
        private void UpdateTree()
        {
            // Setting node.Checked below raises AfterCheck; turning checkedMode off keeps those
            // events from writing back into the filter.
            this.checkedMode = false;

            foreach (TreeNode node in this.treeOU.Nodes)
            {
                UpdateTree(node, false, false);
            }
            this.checkedMode = true;
        }

        /// <summary>
        /// ADFilter情報を最新のTreeNodeで更新する
        /// </summary>
        /// <param name="node">更新対象のTreeNode</param>
        /// <param name="isParentGetting">親OUが取得OUかどうか。一段目は親OUを持たないのでfalseを指定する</param>
        /// <param name="isParentSync">親OUが同期OUかどうか。一段目は親OUを持たないのでfalseを指定する</param>
        private void UpdateTree(TreeNode node, bool isParentGetting, bool isParentSync)
        {
            var dn = (string)node.Tag;
            var parentDN = node.Parent == null ? null : (string)node.Parent.Tag;
            // Level 0 is the top node and level 1 holds the OUs that carry the sync flag, so this
            // is true from level 2 down.
            var isSecondLevelOrBelow = 2 <= node.Level;

            // 一旦更新
            this.adFilter.AddOU(dn, parentDN);

            // 二段目以降は、親OUの同期設定が触られる可能性を捨てきれないので、
            // 親OUの同期・取得設定を引き継ぐ
            var isGetting = false;
            var isSync = false;
            // A level-2 or deeper node under a sync parent takes the parent's getting state, and
            // isSync stays true all the way down. For example, a level-3 node under a checked sync
            // OU is drawn checked whatever its own entry says. Level-1 nodes, and nodes under a
            // non-sync parent, read their own entry.
            if (isParentSync && isSecondLevelOrBelow)
            {
                isGetting = isParentGetting;
                isSync = true;
            }
            else
            {
                isGetting = this.adFilter.IsGettingOU(dn);
                isSync = this.adFilter.IsSyncOU(dn);
            }


            node.Checked = isGetting;

            foreach (TreeNode childNode in node.Nodes)
            {
                UpdateTree(childNode, isGetting, isSync);
            }
        }


        private void treeOU_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
        }

        /// <summary>
        /// チェックしたらそのOUは取得対象に
        /// </summary>
        private void treeOU_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!this.checkedMode)
            {
                return;
            }

            // 同期OUの下は同期OUでなければチェックを行わない
            var rootNode = GetUpperNodeByLevel(e.Node, 1);
            // GetUpperNodeByLevel returns the level-1 ancestor, or the node itself at level 1, or
            // null at level 0. Under a sync OU the node is forced back to that OU's state, so
            // unchecking a single descendant has no effect.
            if (rootNode != null && this.adFilter.IsSyncOU((string)rootNode.Tag))
            {
                this.checkedMode = false;
                e.Node.Checked = rootNode.Checked;
                this.checkedMode = true;
            }

            // 全ての子OUにチェック状態を伝搬する
            foreach (TreeNode node in e.Node.Nodes)
            {
                // checkedMode is still true here, so each child's own AfterCheck runs in turn and
                // the change cascades through the whole subtree.
                node.Checked = e.Node.Checked;
            }


            // チェックされたOUは取得OUとして保持する
            var dn = (string)e.Node.Tag;
            // The entry exists because UpdateTree called AddOU for every node before any user
            // check could happen.
            this.adFilter.GetOU(dn).isGetting = e.Node.Checked;
        }

        /// <summary>
        /// OUリストの表示更新
        /// </summary>
        private void treeOU_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var node = e.Node;

            if (node != null)
            {
                var groupBoxEnable = true;
                var labelGroupText = node.Text;

                // Setting Checked on the checkbox raises its CheckedChanged handler, which writes
                // the value back to the newly selected node.
                if (node.Level == 1)
                {
                    // レベルが１の場合は同期ＯＵのため、コントロールを使用可にする

                    this.checkBoxSyncSubDirectory.Enabled = true;
                    this.checkBoxSyncSubDirectory.Checked = this.adFilter.IsSyncOU((string)node.Tag);
                }
                else
                {
                    this.checkBoxSyncSubDirectory.Enabled = false;
                    this.checkBoxSyncSubDirectory.Checked = false;

                    // レベル１以上の場合、直近の同期ＯＵを確認する

                    var upperNode = GetUpperNodeByLevel(node, 1);
                    // Nodes below a sync OU cannot have their own filters, so the filter group is
                    // disabled. The top node at level 0 has no level-1 ancestor and stays
                    // editable.
                    if (upperNode != null && this.adFilter.IsSyncOU((string)upperNode.Tag))
                    {
                        // 同期OU以下の場合は何もしない
                        groupBoxEnable = false;
                        labelGroupText = "未選択";
                    }
                }

                // グループボックスの表示更新
                groupFilter.Enabled = groupBoxEnable;
                labelTargetOU.Text = labelGroupText;

                return;
            }

            // ここには来ない
            groupFilter.Enabled = false;
            labelTargetOU.Text = "未選択";
            this.checkBoxSyncSubDirectory.Enabled = false;
            this.checkBoxSyncSubDirectory.Checked = false;
        }

        /// <summary>
        /// 再帰的に指定レベルの親ノードを返す
        /// </summary>
        private TreeNode GetUpperNodeByLevel(TreeNode node, int targetLevel)
        {
            // Walks up through Parent. For example, a level-3 node with target 1 goes to level 2,
            // then level 1, and returns that node. If the target is deeper than the node, the walk
            // reaches level 0 and returns null.
            if (node.Level == targetLevel)
                return node;

            if (node.Level == 0)
                return null;

            return GetUpperNodeByLevel(node.Parent, targetLevel);
        }

        private void btnUserFilter_Click(object sender, EventArgs e)
        {
            // Needs a selected node, which holds while groupFilter is enabled, since MouseDown
            // disables it when the selection is cleared.
            var dn = (string)treeOU.SelectedNode.Tag;

            var dialog = new UserFilterForm(adFilter.GetUserFilter(dn));
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                adFilter.GetOU(dn).userFilter = dialog.userFilter;
            }
            treeOU.Focus();
        }

        private void btnUserPolicy_Click(object sender, EventArgs e)
        {
            var dn = (string)treeOU.SelectedNode.Tag;


            var currentUserPolicy = adFilter.GetUserPolicy(dn);
            // The dialog receives both the default policy and this OU's current policy, and can
            // change either.
            var dialog = new UserPolicySettingForm("PDユーザポリシー設定", adFilter.defaultUserPolicy, currentUserPolicy);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                adFilter.GetOU(dn).userPolicy = dialog.CurrentUserPolicy;
            }
            // The default is taken from the dialog whatever result it returned.
            adFilter.defaultUserPolicy = dialog.DefaultUserPolicy;
            treeOU.Focus();
        }

        private void btnGroupFilter_Click(object sender, EventArgs e)
        {
            var dn = (string)treeOU.SelectedNode.Tag;
            var ouFilter = this.adFilter.GetOU(dn);
            var groupFilter = adFilter.GetGroupFilter(dn);

            // 同期ＯＵの子の場合は、同期フラグと組み合わせる
            var dialog = new GroupSelectForm(this.adServer.server, dn, groupFilter, ouFilter.isSync);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                ouFilter.groupFilter = dialog.groupFilter;
            }
            treeOU.Focus();
        }

        private void btnDefaultUserPolicy_Click(object sender, EventArgs e)
        {
            // null is passed for the default argument because here the default itself is being
            // edited.
            var dialog = new UserPolicySettingForm("PDユーザポリシー既定値設定", null, adFilter.defaultUserPolicy);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                adFilter.defaultUserPolicy = dialog.CurrentUserPolicy;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "設定を保存";
            // The suggested name includes today's date so that saves made on different days do not
            // share a name.
            saveFileDialog.FileName = "ad_get_" + DateTime.Now.ToString("yyyy_MM_dd");
            saveFileDialog.Filter = "設定ファイル(*.config)|*.config|すべてのファイル(*.*)|*.*";
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.adFilter.SaveFile(saveFileDialog.FileName);
            }
            treeOU.Focus();
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "設定を読み込み";
            openFileDialog.Filter = "設定ファイル(*.config)|*.config|すべてのファイル(*.*)|*.*";
            openFileDialog.FilterIndex = 0;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // If LoadFile throws, the earlier filter stays in place. UpdateTree below runs
                    // in every case, including a cancelled dialog, and redraws the checkboxes from
                    // whichever filter is current.
                    this.adFilter = ADFilter.LoadFile(openFileDialog.FileName);
                    this.adFilter.Sync(this.ouList);
                }
                catch (Exception exception)
                {
                    Util.ShowError(exception.Message);
                }
            }
            treeOU.Focus();
            UpdateTree();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The dialog result comes from the DialogResult set on btnOK and btnCancel in
            // InitializeComponent, so both handlers only close the form.
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void treeOU_MouseDown(object sender, MouseEventArgs e)
        {
            // Selecting on mouse down makes a right-click act on the node under the cursor; a
            // click on empty space clears the selection. That raises no AfterSelect, so the
            // controls that act on the selected node are turned off here.
            Point clientLoc = this.treeOU.PointToClient(Cursor.Position);
            TreeNode node = this.treeOU.GetNodeAt(clientLoc);
            this.treeOU.SelectedNode = node;
            if (node == null) groupFilter.Enabled = checkBoxSyncSubDirectory.Enabled = false;
        }

        private void menuOU_Opening(object sender, CancelEventArgs e)
        {
            // Every menu item copies settings to child OUs, so the menu is suppressed when no node
            // is selected or the node has no children.
            if (this.treeOU.SelectedNode == null || this.treeOU.SelectedNode.Nodes.Count == 0)
            {
                e.Cancel = true;
            }
        }

        private void menuAdaptUserFilter_Click(object sender, EventArgs e)
        {
            var dn = (string)treeOU.SelectedNode.Tag;
            var userFilter = adFilter.GetUserFilter(dn);

            // The selected node's own settings are the source, so only its descendants are
            // changed.
            foreach (TreeNode node in this.treeOU.SelectedNode.Nodes)
            {
                AdaptOUFilterTree(node, userFilter, null, null);
            }
        }

        private void menuAdaptUserPolicy_Click(object sender, EventArgs e)
        {
            var dn = (string)treeOU.SelectedNode.Tag;
            var userPolicy = adFilter.GetUserPolicy(dn);

            foreach (TreeNode node in this.treeOU.SelectedNode.Nodes)
            {
                AdaptOUFilterTree(node, null, userPolicy, null);
            }
        }

        private void menuAdaptGroupFilter_Click(object sender, EventArgs e)
        {
            var dn = (string)treeOU.SelectedNode.Tag;
            var groupFilter = adFilter.GetGroupFilter(dn);

            foreach (TreeNode node in this.treeOU.SelectedNode.Nodes)
            {
                AdaptOUFilterTree(node, null, null, groupFilter);
            }
        }

        private void menuAdaptOUFilter_Click(object sender, EventArgs e)
        {
            var dn = (string)treeOU.SelectedNode.Tag;
            var userFilter = adFilter.GetUserFilter(dn);
            var userPolicy = adFilter.GetUserPolicy(dn);
            var groupFilter = adFilter.GetGroupFilter(dn);

            foreach (TreeNode node in this.treeOU.SelectedNode.Nodes)
            {
                AdaptOUFilterTree(node, userFilter, userPolicy, groupFilter);
            }
        }

        /// <summary>
        /// Each null argument leaves that setting untouched, and each non-null one is copied into a
        /// new object for every node, so the OUs share no instances. The function recurses through
        /// all descendants of the node it is given.
        /// </summary>
        private void AdaptOUFilterTree(TreeNode node, UserFilter userFilter, UserPolicy userPolicy, GroupFilter groupFilter)
        {
            var dn = (string)node.Tag;
            var ouFilter = this.adFilter.GetOU(dn);

            if (userFilter != null)
            {
                ouFilter.userFilter = new UserFilter(userFilter); // ディープコピーして設定する
            }

            if (userPolicy != null)
            {
                ouFilter.userPolicy = new UserPolicy(userPolicy); // ディープコピーして設定する
            }

            if (groupFilter != null)
            {
                // Only the LDAP filter is copied from the source. Each OU keeps its own excluded
                // groups, because group DNs differ per OU.
                var exclGroups = this.adFilter.GetGroupFilter(dn).exclGroups;
                ouFilter.groupFilter = new GroupFilter(groupFilter.filterLdap, exclGroups); // ディープコピーして設定する
            }


            // 再帰的に子OUに設定
            foreach (TreeNode childNode in node.Nodes)
            {
                AdaptOUFilterTree(childNode, userFilter, userPolicy, groupFilter);
            }
        }

        /// <summary>
        /// The checkbox is enabled only for level-1 nodes, but this handler also runs when
        /// AfterSelect resets the checkbox for other levels.
        /// </summary>
        private void checkBoxSyncSubDirectory_CheckedChanged(object sender, EventArgs e)
        {
            // 選択しているのは同期ＯＵのため、サブディレクトリを同期対象として設定する
            var dn = (string)treeOU.SelectedNode.Tag;

            var isSync = checkBoxSyncSubDirectory.Checked;

            adFilter.GetOU(dn).isSync = isSync;

            treeOU.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires every event handler used above. treeOU uses menuOU as its
        /// context menu and shows checkboxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.btnSave = new Button();
            this.btnLoad = new Button();
            this.menuOU = new ContextMenuStrip(this.components);
            this.menuAdaptUserFilter = new ToolStripMenuItem();
            this.menuAdaptGroupFilter = new ToolStripMenuItem();
            this.menuAdaptUserPolicy = new ToolStripMenuItem();
            this.menuAdaptOUFilter = new ToolStripMenuItem();
            this.label1 = new Label();
            this.groupFilter = new GroupBox();
            this.btnUserPolicy = new Button();
            this.labelTargetOU = new Label();
            this.btnGroupFilter = new Button();
            this.btnUserFilter = new Button();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.btnDefaultUserPolicy = new Button();
            this.checkBoxSyncSubDirectory = new CheckBox();
            this.treeOU = new ADTreeView();
            this.menuOU.SuspendLayout();
            this.groupFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(12, 12);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(102, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "設定保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new Point(120, 12);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new Size(98, 23);
            this.btnLoad.TabIndex = 1;
            this.btnLoad.Text = "設定読み込み";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new EventHandler(this.btnLoad_Click);
            // 
            // menuOU
            // 
            this.menuOU.Items.AddRange(new ToolStripItem[] {
                this.menuAdaptUserFilter,
                this.menuAdaptGroupFilter,
                this.menuAdaptUserPolicy,
                this.menuAdaptOUFilter});
            this.menuOU.Name = "menuOU";
            this.menuOU.Size = new Size(233, 92);
            this.menuOU.Opening += new CancelEventHandler(this.menuOU_Opening);
            // 
            // menuAdaptUserFilter
            // 
            this.menuAdaptUserFilter.Name = "menuAdaptUserFilter";
            this.menuAdaptUserFilter.Size = new Size(232, 22);
            this.menuAdaptUserFilter.Text = "子OUにユーザ取得条件を適用";
            this.menuAdaptUserFilter.Click += new EventHandler(this.menuAdaptUserFilter_Click);
            // 
            // menuAdaptGroupFilter
            // 
            this.menuAdaptGroupFilter.Name = "menuAdaptGroupFilter";
            this.menuAdaptGroupFilter.Size = new Size(232, 22);
            this.menuAdaptGroupFilter.Text = "子OUにグループ取得条件を適用";
            this.menuAdaptGroupFilter.Click += new EventHandler(this.menuAdaptGroupFilter_Click);
            // 
            // menuAdaptUserPolicy
            // 
            this.menuAdaptUserPolicy.Name = "menuAdaptUserPolicy";
            this.menuAdaptUserPolicy.Size = new Size(232, 22);
            this.menuAdaptUserPolicy.Text = "子OUにPDユーザポリシーを適用";
            this.menuAdaptUserPolicy.Click += new EventHandler(this.menuAdaptUserPolicy_Click);
            // 
            // menuAdaptOUFilter
            // 
            this.menuAdaptOUFilter.Name = "menuAdaptOUFilter";
            this.menuAdaptOUFilter.Size = new Size(232, 22);
            this.menuAdaptOUFilter.Text = "子OUに取得条件を全て適用";
            this.menuAdaptOUFilter.Click += new EventHandler(this.menuAdaptOUFilter_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 43);
            this.label1.Name = "label1";
            this.label1.Size = new Size(45, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "AD情報";
            // 
            // groupFilter
            // 
            this.groupFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.groupFilter.Controls.Add(this.btnUserPolicy);
            this.groupFilter.Controls.Add(this.labelTargetOU);
            this.groupFilter.Controls.Add(this.btnGroupFilter);
            this.groupFilter.Controls.Add(this.btnUserFilter);
            this.groupFilter.Location = new Point(267, 61);
            this.groupFilter.Name = "groupFilter";
            this.groupFilter.Size = new Size(185, 140);
            this.groupFilter.TabIndex = 4;
            this.groupFilter.TabStop = false;
            this.groupFilter.Text = "取得条件";
            // 
            // btnUserPolicy
            // 
            this.btnUserPolicy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnUserPolicy.Location = new Point(18, 102);
            this.btnUserPolicy.Name = "btnUserPolicy";
            this.btnUserPolicy.Size = new Size(153, 23);
            this.btnUserPolicy.TabIndex = 6;
            this.btnUserPolicy.Text = "PDユーザポリシー";
            this.btnUserPolicy.UseVisualStyleBackColor = true;
            this.btnUserPolicy.Click += new EventHandler(this.btnUserPolicy_Click);
            // 
            // labelTargetOU
            // 
            this.labelTargetOU.AutoSize = true;
            this.labelTargetOU.Location = new Point(16, 19);
            this.labelTargetOU.Name = "labelTargetOU";
            this.labelTargetOU.Size = new Size(41, 12);
            this.labelTargetOU.TabIndex = 3;
            this.labelTargetOU.Text = "未選択";
            // 
            // btnGroupFilter
            // 
            this.btnGroupFilter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnGroupFilter.Location = new Point(18, 73);
            this.btnGroupFilter.Name = "btnGroupFilter";
            this.btnGroupFilter.Size = new Size(153, 23);
            this.btnGroupFilter.TabIndex = 5;
            this.btnGroupFilter.Text = "グループ取得条件";
            this.btnGroupFilter.UseVisualStyleBackColor = true;
            this.btnGroupFilter.Click += new EventHandler(this.btnGroupFilter_Click);
            // 
            // btnUserFilter
            // 
            this.btnUserFilter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnUserFilter.Location = new Point(18, 44);
            this.btnUserFilter.Name = "btnUserFilter";
            this.btnUserFilter.Size = new Size(153, 23);
            this.btnUserFilter.TabIndex = 4;
            this.btnUserFilter.Text = "ユーザ取得条件";
            this.btnUserFilter.UseVisualStyleBackColor = true;
            this.btnUserFilter.Click += new EventHandler(this.btnUserFilter_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(377, 351);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(295, 351);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(76, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnDefaultUserPolicy
            // 
            this.btnDefaultUserPolicy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDefaultUserPolicy.Location = new Point(285, 12);
            this.btnDefaultUserPolicy.Name = "btnDefaultUserPolicy";
            this.btnDefaultUserPolicy.Size = new Size(153, 23);
            this.btnDefaultUserPolicy.TabIndex = 2;
            this.btnDefaultUserPolicy.Text = "PDユーザポリシー既定値";
            this.btnDefaultUserPolicy.UseVisualStyleBackColor = true;
            this.btnDefaultUserPolicy.Click += new EventHandler(this.btnDefaultUserPolicy_Click);
            // 
            // checkBoxSyncSubDirectory
            // 
            this.checkBoxSyncSubDirectory.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.checkBoxSyncSubDirectory.AutoSize = true;
            this.checkBoxSyncSubDirectory.Enabled = false;
            this.checkBoxSyncSubDirectory.Location = new Point(295, 329);
            this.checkBoxSyncSubDirectory.Name = "checkBoxSyncSubDirectory";
            this.checkBoxSyncSubDirectory.Size = new Size(166, 16);
            this.checkBoxSyncSubDirectory.TabIndex = 11;
            this.checkBoxSyncSubDirectory.Text = "選択OUのサブディレクトリ同期";
            this.checkBoxSyncSubDirectory.UseVisualStyleBackColor = true;
            this.checkBoxSyncSubDirectory.CheckedChanged += new EventHandler(this.checkBoxSyncSubDirectory_CheckedChanged);
            // 
            // treeOU
            // 
            this.treeOU.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.treeOU.CheckBoxes = true;
            this.treeOU.ContextMenuStrip = this.menuOU;
            this.treeOU.Location = new Point(12, 61);
            this.treeOU.Name = "treeOU";
            this.treeOU.Size = new Size(235, 314);
            this.treeOU.TabIndex = 3;
            this.treeOU.BeforeCheck += new TreeViewCancelEventHandler(this.treeOU_BeforeCheck);
            this.treeOU.AfterCheck += new TreeViewEventHandler(this.treeOU_AfterCheck);
            this.treeOU.AfterSelect += new TreeViewEventHandler(this.treeOU_AfterSelect);
            this.treeOU.MouseDown += new MouseEventHandler(this.treeOU_MouseDown);
            // 
            // ADFilterForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(464, 386);
            this.Controls.Add(this.checkBoxSyncSubDirectory);
            this.Controls.Add(this.btnDefaultUserPolicy);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupFilter);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.treeOU);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnSave);
            this.MinimumSize = new Size(480, 300);
            this.Name = "ADFilterForm";
            this.Text = "ADデータ取得条件設定";
            this.Load += new EventHandler(this.ConfigADGet_Load);
            this.menuOU.ResumeLayout(false);
            this.groupFilter.ResumeLayout(false);
            this.groupFilter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
