/*
 * Edits lists of excluded user names and group names plus three user-type flags, working on an
 * ExclUsersGroups constructed from the one the caller passes in. Load fills the two list boxes and
 * check boxes from that object, and the add and delete handlers then change only the list boxes.
 * The OK handler clears and refills the object's two lists from the list boxes and copies the
 * check states, so the caller reads the result from the public field after OK. Cancel closes
 * without that write-back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AD_Tool.Config;
using NLog;

namespace AD_Tool.GUI
{
	public partial class ExclUsersGroupsForm : Form
	{
		Logger Log = LogManager.GetCurrentClassLogger();

		public ExclUsersGroups exclUsersGroups;

		// 初期設定値を指定してフォーム初期化
		public ExclUsersGroupsForm(ExclUsersGroups exclUsersGroups)
		{
			// OK writes into this newly constructed object, which the caller reads back through
			// the public field.
			this.exclUsersGroups = new ExclUsersGroups(exclUsersGroups);
			InitializeComponent();
		}

		// フォームロード時
		private void ConfigExcl_Load(object sender, EventArgs e)
		{
			// ユーザ情報をリストビューに反映する
			foreach (var user in this.exclUsersGroups.exclUsers)
			{
				// Loaded entries go in as they are, without the duplicate check AddUser applies.
				listExclUsers.Items.Add(user);
			}

			// グループ情報をリストビューに反映する
			foreach (var group in this.exclUsersGroups.exclGroups)
			{
				listExclGroups.Items.Add(group);
			}

			// ユーザ種別を反映する
			checkSubAdmin.Checked = exclUsersGroups.isExclSubAdmin;
			checkGeneral.Checked = exclUsersGroups.isExclGeneral;
			checkContructor.Checked = exclUsersGroups.isExclContructor;
		}

		// ユーザ除外追加
		private void AddUser(string user)
		{
			// Only the empty string is rejected; whitespace-only text is added as typed.
			if (user == "")
			{
				return;
			}

			// Contains compares strings by value and case-sensitively, so an identical name is
			// ignored but one differing only in case is added; the text box is cleared either way.
			if (!listExclUsers.Items.Contains(user))
			{
				// リストに追加
				listExclUsers.Items.Add(user);
			}

			// テキスト初期化
			textExclUser.Text = "";
		}

		// 追加ボタン押下
		private void btnAddExclUser_Click(object sender, EventArgs e)
		{
			AddUser(textExclUser.Text);
		}

		// テキストボックスにてリターンキーが押下された時
		private void textExclUser_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				AddUser(textExclUser.Text);
			}
		}

		// ユーザを削除する
		private void btnDelExclUser_Click(object sender, EventArgs e)
		{
			var delList = new List<string>();
			// Selected items are copied out first because removing from Items while enumerating
			// SelectedItems would change the collection being walked.
			foreach (string item in listExclUsers.SelectedItems)
			{
				delList.Add(item);
			}
			foreach (var item in delList)
			{
				listExclUsers.Items.Remove(item);
			}
		}

		// グループを追加する
		private void AddGroup(string group)
		{
			if (group == "")
			{
				return;
			}

			if (!listExclGroups.Items.Contains(group))
			{
				// リストに追加
				listExclGroups.Items.Add(group);
			}

			// テキスト初期化
			textExclGroup.Text = "";
		}

		// 追加ボタン押下
		private void btnAddExclGroup_Click(object sender, EventArgs e)
		{
			AddGroup(textExclGroup.Text);
		}

		// テキストボックスにてリターンキーが押下された時
		private void textExclGroup_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				AddGroup(textExclGroup.Text);
			}
		}

		// グループを削除する
		private void btnDelExclGroup_Click(object sender, EventArgs e)
		{
			var delList = new List<string>();
			foreach (string item in listExclGroups.SelectedItems)
			{
				delList.Add(item);
			}
			foreach (var item in delList)
			{
				listExclGroups.Items.Remove(item);
			}
		}

		// OKボタン押下時
		private void btnOK_Click(object sender, EventArgs e)
		{
			// リストの情報をクラスフィールドに格納する
			this.exclUsersGroups.exclUsers.Clear();
			foreach (string item in this.listExclUsers.Items)
			{
				this.exclUsersGroups.exclUsers.Add(item);
			}
			this.exclUsersGroups.exclGroups.Clear();
			foreach (string item in this.listExclGroups.Items)
			{
				this.exclUsersGroups.exclGroups.Add(item);
			}

			// ユーザ種別を格納する
			exclUsersGroups.isExclSubAdmin = checkSubAdmin.Checked;
			exclUsersGroups.isExclGeneral = checkGeneral.Checked;
			exclUsersGroups.isExclContructor = checkContructor.Checked;

			Close();
		}
	}
}
