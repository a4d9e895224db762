namespace AD_Tool.GUI
{
	partial class ExclUsersGroupsForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupExclUser = new System.Windows.Forms.GroupBox();
			this.listExclUsers = new System.Windows.Forms.ListBox();
			this.btnAddExclUser = new System.Windows.Forms.Button();
			this.textExclUser = new System.Windows.Forms.TextBox();
			this.btnDelExclUser = new System.Windows.Forms.Button();
			this.groupExclGroups = new System.Windows.Forms.GroupBox();
			this.listExclGroups = new System.Windows.Forms.ListBox();
			this.btnAddExclGroup = new System.Windows.Forms.Button();
			this.textExclGroup = new System.Windows.Forms.TextBox();
			this.btnDelExclGroup = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.groupUserType = new System.Windows.Forms.GroupBox();
			this.checkContructor = new System.Windows.Forms.CheckBox();
			this.checkGeneral = new System.Windows.Forms.CheckBox();
			this.checkSubAdmin = new System.Windows.Forms.CheckBox();
			this.groupExclUser.SuspendLayout();
			this.groupExclGroups.SuspendLayout();
			this.groupUserType.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupExclUser
			// 
			this.groupExclUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)));
			this.groupExclUser.Controls.Add(this.listExclUsers);
			this.groupExclUser.Controls.Add(this.btnAddExclUser);
			this.groupExclUser.Controls.Add(this.textExclUser);
			this.groupExclUser.Controls.Add(this.btnDelExclUser);
			this.groupExclUser.Location = new System.Drawing.Point(13, 13);
			this.groupExclUser.Name = "groupExclUser";
			this.groupExclUser.Size = new System.Drawing.Size(263, 281);
			this.groupExclUser.TabIndex = 0;
			this.groupExclUser.TabStop = false;
			this.groupExclUser.Text = "除外PDユーザ";
			// 
			// listExclUsers
			// 
			this.listExclUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listExclUsers.FormattingEnabled = true;
			this.listExclUsers.ItemHeight = 12;
			this.listExclUsers.Location = new System.Drawing.Point(7, 19);
			this.listExclUsers.Name = "listExclUsers";
			this.listExclUsers.ScrollAlwaysVisible = true;
			this.listExclUsers.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listExclUsers.Size = new System.Drawing.Size(194, 220);
			this.listExclUsers.TabIndex = 0;
			// 
			// btnAddExclUser
			// 
			this.btnAddExclUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddExclUser.Location = new System.Drawing.Point(207, 249);
			this.btnAddExclUser.Name = "btnAddExclUser";
			this.btnAddExclUser.Size = new System.Drawing.Size(49, 23);
			this.btnAddExclUser.TabIndex = 3;
			this.btnAddExclUser.Text = "追加";
			this.btnAddExclUser.UseVisualStyleBackColor = true;
			this.btnAddExclUser.Click += new System.EventHandler(this.btnAddExclUser_Click);
			// 
			// textExclUser
			// 
			this.textExclUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textExclUser.Location = new System.Drawing.Point(7, 251);
			this.textExclUser.Name = "textExclUser";
			this.textExclUser.Size = new System.Drawing.Size(194, 19);
			this.textExclUser.TabIndex = 2;
			this.textExclUser.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textExclUser_KeyDown);
			// 
			// btnDelExclUser
			// 
			this.btnDelExclUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelExclUser.Location = new System.Drawing.Point(208, 19);
			this.btnDelExclUser.Name = "btnDelExclUser";
			this.btnDelExclUser.Size = new System.Drawing.Size(49, 23);
			this.btnDelExclUser.TabIndex = 1;
			this.btnDelExclUser.Text = "削除";
			this.btnDelExclUser.UseVisualStyleBackColor = true;
			this.btnDelExclUser.Click += new System.EventHandler(this.btnDelExclUser_Click);
			// 
			// groupExclGroups
			// 
			this.groupExclGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupExclGroups.Controls.Add(this.listExclGroups);
			this.groupExclGroups.Controls.Add(this.btnAddExclGroup);
			this.groupExclGroups.Controls.Add(this.textExclGroup);
			this.groupExclGroups.Controls.Add(this.btnDelExclGroup);
			this.groupExclGroups.Location = new System.Drawing.Point(282, 13);
			this.groupExclGroups.Name = "groupExclGroups";
			this.groupExclGroups.Size = new System.Drawing.Size(282, 281);
			this.groupExclGroups.TabIndex = 1;
			this.groupExclGroups.TabStop = false;
			this.groupExclGroups.Text = "除外PDグループ";
			// 
			// listExclGroups
			// 
			this.listExclGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listExclGroups.FormattingEnabled = true;
			this.listExclGroups.ItemHeight = 12;
			this.listExclGroups.Location = new System.Drawing.Point(18, 19);
			this.listExclGroups.Name = "listExclGroups";
			this.listExclGroups.ScrollAlwaysVisible = true;
			this.listExclGroups.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listExclGroups.Size = new System.Drawing.Size(194, 220);
			this.listExclGroups.TabIndex = 4;
			// 
			// btnAddExclGroup
			// 
			this.btnAddExclGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddExclGroup.Location = new System.Drawing.Point(219, 249);
			this.btnAddExclGroup.Name = "btnAddExclGroup";
			this.btnAddExclGroup.Size = new System.Drawing.Size(49, 23);
			this.btnAddExclGroup.TabIndex = 7;
			this.btnAddExclGroup.Text = "追加";
			this.btnAddExclGroup.UseVisualStyleBackColor = true;
			this.btnAddExclGroup.Click += new System.EventHandler(this.btnAddExclGroup_Click);
			// 
			// textExclGroup
			// 
			this.textExclGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textExclGroup.Location = new System.Drawing.Point(18, 251);
			this.textExclGroup.Name = "textExclGroup";
			this.textExclGroup.Size = new System.Drawing.Size(194, 19);
			this.textExclGroup.TabIndex = 6;
			this.textExclGroup.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textExclGroup_KeyDown);
			// 
			// btnDelExclGroup
			// 
			this.btnDelExclGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelExclGroup.Location = new System.Drawing.Point(219, 19);
			this.btnDelExclGroup.Name = "btnDelExclGroup";
			this.btnDelExclGroup.Size = new System.Drawing.Size(49, 23);
			this.btnDelExclGroup.TabIndex = 5;
			this.btnDelExclGroup.Text = "削除";
			this.btnDelExclGroup.UseVisualStyleBackColor = true;
			this.btnDelExclGroup.Click += new System.EventHandler(this.btnDelExclGroup_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(489, 322);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(408, 322);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 11;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// groupUserType
			// 
			this.groupUserType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupUserType.Controls.Add(this.checkContructor);
			this.groupUserType.Controls.Add(this.checkGeneral);
			this.groupUserType.Controls.Add(this.checkSubAdmin);
			this.groupUserType.Location = new System.Drawing.Point(13, 300);
			this.groupUserType.Name = "groupUserType";
			this.groupUserType.Size = new System.Drawing.Size(263, 40);
			this.groupUserType.TabIndex = 3;
			this.groupUserType.TabStop = false;
			this.groupUserType.Text = "除外ユーザ種別";
			// 
			// checkContructor
			// 
			this.checkContructor.AutoSize = true;
			this.checkContructor.Location = new System.Drawing.Point(158, 18);
			this.checkContructor.Name = "checkContructor";
			this.checkContructor.Size = new System.Drawing.Size(73, 16);
			this.checkContructor.TabIndex = 10;
			this.checkContructor.Text = "コントラクタ";
			this.checkContructor.UseVisualStyleBackColor = true;
			// 
			// checkGeneral
			// 
			this.checkGeneral.AutoSize = true;
			this.checkGeneral.Location = new System.Drawing.Point(104, 18);
			this.checkGeneral.Name = "checkGeneral";
			this.checkGeneral.Size = new System.Drawing.Size(48, 16);
			this.checkGeneral.TabIndex = 9;
			this.checkGeneral.Text = "一般";
			this.checkGeneral.UseVisualStyleBackColor = true;
			// 
			// checkSubAdmin
			// 
			this.checkSubAdmin.AutoSize = true;
			this.checkSubAdmin.Location = new System.Drawing.Point(19, 18);
			this.checkSubAdmin.Name = "checkSubAdmin";
			this.checkSubAdmin.Size = new System.Drawing.Size(79, 16);
			this.checkSubAdmin.TabIndex = 8;
			this.checkSubAdmin.Text = "サブ管理者";
			this.checkSubAdmin.UseVisualStyleBackColor = true;
			// 
			// ExclUsersGroupsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(576, 355);
			this.Controls.Add(this.groupUserType);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.groupExclGroups);
			this.Controls.Add(this.groupExclUser);
			this.Name = "ExclUsersGroupsForm";
			this.Text = "除外ユーザ/グループ設定";
			this.Load += new System.EventHandler(this.ConfigExcl_Load);
			this.groupExclUser.ResumeLayout(false);
			this.groupExclUser.PerformLayout();
			this.groupExclGroups.ResumeLayout(false);
			this.groupExclGroups.PerformLayout();
			this.groupUserType.ResumeLayout(false);
			this.groupUserType.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.GroupBox groupExclUser;
		private System.Windows.Forms.GroupBox groupExclGroups;
		private System.Windows.Forms.Button btnDelExclUser;
		private System.Windows.Forms.Button btnAddExclUser;
		private System.Windows.Forms.TextBox textExclUser;
		private System.Windows.Forms.Button btnAddExclGroup;
		private System.Windows.Forms.TextBox textExclGroup;
		private System.Windows.Forms.Button btnDelExclGroup;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ListBox listExclUsers;
		private System.Windows.Forms.ListBox listExclGroups;
		private System.Windows.Forms.GroupBox groupUserType;
		private System.Windows.Forms.CheckBox checkSubAdmin;
		private System.Windows.Forms.CheckBox checkContructor;
		private System.Windows.Forms.CheckBox checkGeneral;
	}
}
