/*
 * Builds a TreeNode hierarchy of the organizational units under the server's base DN, plus a flat
 * list of their DNs, on a background worker started at load. The constructor works on objects
 * constructed from the passed server and filter and normalizes the base DN with Util.DN.
 * LoadOUTree searches the subtree for OUs and hands each result's DN to CreateOUTree. CreateOUTree
 * uses GetParentNameList to walk from the OU up to the root, then adds any missing nodes top-down.
 * On failure error is set and treeNode stays null, so completion skips the OK result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Linq;
using System.Windows.Forms;
using NLog;
using AD_Tool.Config;
using AD_Tool.Common;

namespace AD_Tool.GUI
{
	public partial class GettingOUDialog : Form
	{
		Logger Log = LogManager.GetCurrentClassLogger();

		public ADServer adServer;
		public ADFilter adFilter;

		public TreeNode treeNode;
		public List<string> ouList = new List<string>();
		public Exception error;

		// 初期設定値を指定してフォーム初期化
		public GettingOUDialog(ADServer adServer, ADFilter adFilter)
		{
			this.adServer = new ADServer(adServer);
			this.adServer.baseDN = Util.DN(this.adServer.baseDN);
			this.adFilter = new ADFilter(adFilter);
			InitializeComponent();
		}

		// フォームロード時
		private void GettingOUDialog_Load(object sender, EventArgs e)
		{
			workerLdapOU.RunWorkerAsync();
		}

		// バックグラウンド処理
		private void workerLdapOU_DoWork(object sender, DoWorkEventArgs e)
		{
			LoadOUTree();
		}

		// 完了時
		private void workerLdapOU_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (error == null)
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			Close();
		}

		// ツリービューにOU構成を格納する
		private void LoadOUTree()
		{
			ouList = new List<string>();
			var ldapUrl = adServer.GetLdapPath();

			try
			{
				var rootEntry = new DirectoryEntry(ldapUrl);
				var rootDN = (string)rootEntry.Properties["distinguishedName"][0];
				// サブツリー取得
				using (rootEntry)
				using (var ds = new DirectorySearcher(rootEntry)
				{
					PageSize = 1000,
					Filter = "objectClass=organizationalUnit",
				})
				{
					ds.PropertiesToLoad.Add("name");
					ds.PropertiesToLoad.Add("distinguishedName");
					ds.SearchScope = SearchScope.Subtree;

					var rootNode = new System.Windows.Forms.TreeNode(rootDN);
					rootNode.Name = rootEntry.Name;
					rootNode.Tag = rootDN;

					// ルートを先に追加しておく(これがないとソートされない可能性あり)
					ouList.Add(rootDN);

					using (var results = ds.FindAll())
					{
						foreach (SearchResult res in results)
						{
							var target_dn = Util.DN((string)res.Properties["distinguishedName"][0]);
							// The Domain Controllers OU is still listed in ouList here, even
							// though CreateOUTree leaves it out of the tree.
							ouList.Add(target_dn);
							CreateOUTree(rootNode, rootEntry, target_dn);
						}
					}
					rootNode.Expand(); // ツリービューを展開
					// GUI側に格納する
					treeNode = rootNode;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				var err = "AD情報の取得に失敗：" + ldapUrl + "\n" + ex.Message;
				error = new Exception(err);
				return;
			}
			Log.Info("OUツリービュー初期化完了");
		}

		private void CreateOUTree(TreeNode rootNode, DirectoryEntry root, string dn)
		{
			string ou_path = adServer.GetLdapPath(dn);
			var current_tree = rootNode;
			using (DirectoryEntry entry = new DirectoryEntry(ou_path))
			{
				// 「Domain Controllers」OUの場合
				if (entry.Name == "OU=Domain Controllers") return;
				// 親階層から順にツリーを構築していく
				foreach (var info in GetParentNameList(root, entry).Reverse())
				{
					// Find with false searches direct children only, keyed by the relative name
					// such as OU=Sales. For OU=B,OU=A under the root, the reversed list is OU=A
					// then OU=B, so A is found or created under the root and B under A.
					var child_trees = current_tree.Nodes.Find(info.name, false);
					if (child_trees.Length == 0)
					{
						var new_tree = new TreeNode(info.name);
						new_tree.Name = info.name;
						new_tree.Tag = info.path;
						current_tree.Nodes.Add(new_tree);
						current_tree = new_tree;
					}
					else
					{
						current_tree = child_trees[0];
					}
				}
			}
		}

		// 葉から順に階層を取得する
		private NodeDir[] GetParentNameList(DirectoryEntry root, DirectoryEntry entry)
		{
			var root_dn = Util.DN((string)root.Properties["distinguishedName"][0]);
			List<NodeDir> node_dirs = new List<NodeDir>();
			while (true)
			{
				string dn = Util.DN((string)entry.Properties["distinguishedName"][0]);
				// Both DNs pass through Util.DN, so they compare in the same form. When the OU is
				// the root itself, the list is empty and no node is added.
				if (root_dn == dn) break;
				node_dirs.Add(new NodeDir(entry.Name, dn));
				entry = entry.Parent;
			}
			return node_dirs.ToArray();
		}

		private class NodeDir
		{
			public string name;
			public string path;

			public NodeDir(string name, string path)
			{
				this.name = name;
				this.path = path;
			}
		}
	}
}
