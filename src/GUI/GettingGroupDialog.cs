using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Windows.Forms;
using NLog;
using AD_Tool.Common;

namespace AD_Tool.GUI
{
	public partial class GettingGroupDialog : Form
	{
		Logger Log = LogManager.GetCurrentClassLogger();

		// 引数格納用のメンバ変数
		string adServerIP;
		string ouDN;
		string filterLdap;
		SearchScope searchScope;

		public List<string> groupList = new List<string>();
		public Exception error;

		// 初期設定値を指定してフォーム初期化
		public GettingGroupDialog(string adServerIP, string ouDN, string filterLdap, bool isSync)
		{
			this.adServerIP = adServerIP;
			this.ouDN = ouDN;
			this.filterLdap = filterLdap;
			// isSync widens the search to the whole subtree; otherwise only the OU's direct
			// children are searched.
			this.searchScope = isSync ? SearchScope.Subtree : SearchScope.OneLevel;

			InitializeComponent();
		}

		// フォームロード時
		private void GettingGroupDialog_Load(object sender, EventArgs e)
		{
			workerLdapGroup.RunWorkerAsync();
		}

		// バックグラウンド処理
		private void workerLdapGroup_DoWork(object sender, DoWorkEventArgs e)
		{
			// groupList変数に格納する前に一時保管
			var tmpList = new List<string>();
			var ldapUrl = "LDAP://" + adServerIP + "/" + ouDN;
			try
			{
				var entry = new DirectoryEntry(ldapUrl);
				var rootDN = (string)entry.Properties["distinguishedName"][0];
				using (entry)
				using (var ds = new DirectorySearcher(entry))
				{
					ds.PageSize = 1000;
					// filterLdap is wrapped in parentheses, so for example cn=Sales* gives
					// (&(objectClass=group)(cn=Sales*)).
					ds.Filter = string.Format("(&(objectClass=group)({0}))", filterLdap);
					ds.PropertiesToLoad.Add("cn");
					ds.PropertiesToLoad.Add("distinguishedName");
					ds.SearchScope = searchScope;
					using (var results = ds.FindAll())
					{
						foreach (SearchResult res in results)
						{
							var cn = (string)res.Properties["cn"][0];
							tmpList.Add(cn);
						}
					}
				}
				groupList = tmpList;
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				error = new Exception("AD情報の取得に失敗：" + ldapUrl + "\n" + ex.Message);
				Util.ShowError(error.Message);
			}
		}

		// 完了時
		private void workerLdapGroup_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (error == null)
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			Close();
		}
	}
}
