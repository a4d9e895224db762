namespace AD_Tool.GUI
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.groupConfigAD = new System.Windows.Forms.GroupBox();
            this.textBaseDN = new System.Windows.Forms.TextBox();
            this.labelBaseDN = new System.Windows.Forms.Label();
            this.textADServer = new System.Windows.Forms.TextBox();
            this.labelADServer = new System.Windows.Forms.Label();
            this.groupConfigPD = new System.Windows.Forms.GroupBox();
            this.textPDServer = new System.Windows.Forms.TextBox();
            this.labelServerURL = new System.Windows.Forms.Label();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textUserId = new System.Windows.Forms.TextBox();
            this.labelUserId = new System.Windows.Forms.Label();
            this.textCorpId = new System.Windows.Forms.TextBox();
            this.labelCorpId = new System.Windows.Forms.Label();
            this.btnSyncPD = new System.Windows.Forms.Button();
            this.groupConfigSync = new System.Windows.Forms.GroupBox();
            this.checkOutputDeletedUserGroup = new System.Windows.Forms.CheckBox();
            this.btnConfigExcl = new System.Windows.Forms.Button();
            this.btnConfigAttr = new System.Windows.Forms.Button();
            this.btnConfigGet = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.checkDBSyncBatch = new System.Windows.Forms.CheckBox();
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuVersionInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.groupConfigAD.SuspendLayout();
            this.groupConfigPD.SuspendLayout();
            this.groupConfigSync.SuspendLayout();
            this.menuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupConfigAD
            // 
            this.groupConfigAD.Controls.Add(this.textBaseDN);
            this.groupConfigAD.Controls.Add(this.labelBaseDN);
            this.groupConfigAD.Controls.Add(this.textADServer);
            this.groupConfigAD.Controls.Add(this.labelADServer);
            this.groupConfigAD.Location = new System.Drawing.Point(12, 31);
            this.groupConfigAD.Name = "groupConfigAD";
            this.groupConfigAD.Size = new System.Drawing.Size(268, 73);
            this.groupConfigAD.TabIndex = 0;
            this.groupConfigAD.TabStop = false;
            this.groupConfigAD.Text = "1.AD接続設定";
            // 
            // textBaseDN
            // 
            this.textBaseDN.Location = new System.Drawing.Point(86, 43);
            this.textBaseDN.Name = "textBaseDN";
            this.textBaseDN.Size = new System.Drawing.Size(159, 19);
            this.textBaseDN.TabIndex = 1;
            // 
            // labelBaseDN
            // 
            this.labelBaseDN.AutoSize = true;
            this.labelBaseDN.Location = new System.Drawing.Point(6, 46);
            this.labelBaseDN.Name = "labelBaseDN";
            this.labelBaseDN.Size = new System.Drawing.Size(80, 12);
            this.labelBaseDN.TabIndex = 2;
            this.labelBaseDN.Text = "検索ベースDN：";
            // 
            // textADServer
            // 
            this.textADServer.Location = new System.Drawing.Point(86, 17);
            this.textADServer.Name = "textADServer";
            this.textADServer.Size = new System.Drawing.Size(159, 19);
            this.textADServer.TabIndex = 0;
            // 
            // labelADServer
            // 
            this.labelADServer.AutoSize = true;
            this.labelADServer.Location = new System.Drawing.Point(39, 20);
            this.labelADServer.Name = "labelADServer";
            this.labelADServer.Size = new System.Drawing.Size(47, 12);
            this.labelADServer.TabIndex = 0;
            this.labelADServer.Text = "接続先：";
            // 
            // groupConfigPD
            // 
            this.groupConfigPD.Controls.Add(this.textPDServer);
            this.groupConfigPD.Controls.Add(this.labelServerURL);
            this.groupConfigPD.Controls.Add(this.textPassword);
            this.groupConfigPD.Controls.Add(this.labelPassword);
            this.groupConfigPD.Controls.Add(this.textUserId);
            this.groupConfigPD.Controls.Add(this.labelUserId);
            this.groupConfigPD.Controls.Add(this.textCorpId);
            this.groupConfigPD.Controls.Add(this.labelCorpId);
            this.groupConfigPD.Location = new System.Drawing.Point(298, 31);
            this.groupConfigPD.Name = "groupConfigPD";
            this.groupConfigPD.Size = new System.Drawing.Size(272, 123);
            this.groupConfigPD.TabIndex = 2;
            this.groupConfigPD.TabStop = false;
            this.groupConfigPD.Text = "3.PD接続設定";
            // 
            // textPDServer
            // 
            this.textPDServer.Location = new System.Drawing.Point(91, 21);
            this.textPDServer.Name = "textPDServer";
            this.textPDServer.Size = new System.Drawing.Size(159, 19);
            this.textPDServer.TabIndex = 6;
            // 
            // labelServerURL
            // 
            this.labelServerURL.AutoSize = true;
            this.labelServerURL.Location = new System.Drawing.Point(26, 24);
            this.labelServerURL.Name = "labelServerURL";
            this.labelServerURL.Size = new System.Drawing.Size(59, 12);
            this.labelServerURL.TabIndex = 10;
            this.labelServerURL.Text = "サーバURL:";
            // 
            // textPassword
            // 
            this.textPassword.Location = new System.Drawing.Point(91, 95);
            this.textPassword.Name = "textPassword";
            this.textPassword.Size = new System.Drawing.Size(159, 19);
            this.textPassword.TabIndex = 9;
            this.textPassword.UseSystemPasswordChar = true;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(27, 98);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(58, 12);
            this.labelPassword.TabIndex = 8;
            this.labelPassword.Text = "パスワード：";
            // 
            // textUserId
            // 
            this.textUserId.Location = new System.Drawing.Point(91, 70);
            this.textUserId.Name = "textUserId";
            this.textUserId.Size = new System.Drawing.Size(159, 19);
            this.textUserId.TabIndex = 8;
            // 
            // labelUserId
            // 
            this.labelUserId.AutoSize = true;
            this.labelUserId.Location = new System.Drawing.Point(33, 73);
            this.labelUserId.Name = "labelUserId";
            this.labelUserId.Size = new System.Drawing.Size(52, 12);
            this.labelUserId.TabIndex = 6;
            this.labelUserId.Text = "ユーザID：";
            // 
            // textCorpId
            // 
            this.textCorpId.Location = new System.Drawing.Point(91, 45);
            this.textCorpId.Name = "textCorpId";
            this.textCorpId.Size = new System.Drawing.Size(159, 19);
            this.textCorpId.TabIndex = 7;
            // 
            // labelCorpId
            // 
            this.labelCorpId.AutoSize = true;
            this.labelCorpId.Location = new System.Drawing.Point(12, 48);
            this.labelCorpId.Name = "labelCorpId";
            this.labelCorpId.Size = new System.Drawing.Size(73, 12);
            this.labelCorpId.TabIndex = 4;
            this.labelCorpId.Text = "コーポレートID:";
            // 
            // btnSyncPD
            // 
            this.btnSyncPD.Location = new System.Drawing.Point(312, 160);
            this.btnSyncPD.Name = "btnSyncPD";
            this.btnSyncPD.Size = new System.Drawing.Size(236, 35);
            this.btnSyncPD.TabIndex = 10;
            this.btnSyncPD.Text = "PD情報同期";
            this.btnSyncPD.UseVisualStyleBackColor = true;
            this.btnSyncPD.Click += new System.EventHandler(this.btnSyncPD_Click);
            // 
            // groupConfigSync
            // 
            this.groupConfigSync.Controls.Add(this.checkOutputDeletedUserGroup);
            this.groupConfigSync.Controls.Add(this.btnConfigExcl);
            this.groupConfigSync.Controls.Add(this.btnConfigAttr);
            this.groupConfigSync.Controls.Add(this.btnConfigGet);
            this.groupConfigSync.Location = new System.Drawing.Point(12, 115);
            this.groupConfigSync.Name = "groupConfigSync";
            this.groupConfigSync.Size = new System.Drawing.Size(268, 163);
            this.groupConfigSync.TabIndex = 1;
            this.groupConfigSync.TabStop = false;
            this.groupConfigSync.Text = "2.同期設定";
            // 
            // checkOutputDeletedUserGroup
            // 
            this.checkOutputDeletedUserGroup.AutoSize = true;
            this.checkOutputDeletedUserGroup.Location = new System.Drawing.Point(8, 142);
            this.checkOutputDeletedUserGroup.Name = "checkOutputDeletedUserGroup";
            this.checkOutputDeletedUserGroup.Size = new System.Drawing.Size(155, 16);
            this.checkOutputDeletedUserGroup.TabIndex = 5;
            this.checkOutputDeletedUserGroup.Text = "削除ユーザ/グループを出力";
            this.checkOutputDeletedUserGroup.UseVisualStyleBackColor = true;
            // 
            // btnConfigExcl
            // 
            this.btnConfigExcl.Location = new System.Drawing.Point(8, 101);
            this.btnConfigExcl.Name = "btnConfigExcl";
            this.btnConfigExcl.Size = new System.Drawing.Size(237, 35);
            this.btnConfigExcl.TabIndex = 4;
            this.btnConfigExcl.Text = "除外ユーザ/グループ設定";
            this.btnConfigExcl.UseVisualStyleBackColor = true;
            this.btnConfigExcl.Click += new System.EventHandler(this.btnConfigExcl_Click);
            // 
            // btnConfigAttr
            // 
            this.btnConfigAttr.Location = new System.Drawing.Point(8, 60);
            this.btnConfigAttr.Name = "btnConfigAttr";
            this.btnConfigAttr.Size = new System.Drawing.Size(237, 35);
            this.btnConfigAttr.TabIndex = 3;
            this.btnConfigAttr.Text = "連携アトリビュート指定";
            this.btnConfigAttr.UseVisualStyleBackColor = true;
            this.btnConfigAttr.Click += new System.EventHandler(this.btnConfigAttr_Click);
            // 
            // btnConfigGet
            // 
            this.btnConfigGet.Location = new System.Drawing.Point(8, 19);
            this.btnConfigGet.Name = "btnConfigGet";
            this.btnConfigGet.Size = new System.Drawing.Size(237, 35);
            this.btnConfigGet.TabIndex = 2;
            this.btnConfigGet.Text = "ADデータ取得条件設定";
            this.btnConfigGet.UseVisualStyleBackColor = true;
            this.btnConfigGet.Click += new System.EventHandler(this.btnConfigGet_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(312, 219);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(236, 37);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "実行バッチ生成";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // checkDBSyncBatch
            // 
            this.checkDBSyncBatch.AutoSize = true;
            this.checkDBSyncBatch.Location = new System.Drawing.Point(312, 262);
            this.checkDBSyncBatch.Name = "checkDBSyncBatch";
            this.checkDBSyncBatch.Size = new System.Drawing.Size(132, 16);
            this.checkDBSyncBatch.TabIndex = 12;
            this.checkDBSyncBatch.Text = "実行前にPD情報同期";
            this.checkDBSyncBatch.UseVisualStyleBackColor = true;
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuVersionInfo,
            this.menuBackup});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(582, 24);
            this.menuMain.TabIndex = 8;
            this.menuMain.Text = "menuStrip1";
            // 
            // menuVersionInfo
            // 
            this.menuVersionInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.menuVersionInfo.Name = "menuVersionInfo";
            this.menuVersionInfo.Size = new System.Drawing.Size(119, 20);
            this.menuVersionInfo.Text = "このプログラムについて";
            this.menuVersionInfo.Click += new System.EventHandler(this.menuVersionInfo_Click);
            // 
            // menuBackup
            // 
            this.menuBackup.Name = "menuBackup";
            this.menuBackup.Size = new System.Drawing.Size(93, 20);
            this.menuBackup.Text = "バックアップ設定";
            this.menuBackup.Click += new System.EventHandler(this.menuBackup_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(582, 286);
            this.Controls.Add(this.checkDBSyncBatch);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnSyncPD);
            this.Controls.Add(this.groupConfigSync);
            this.Controls.Add(this.groupConfigPD);
            this.Controls.Add(this.groupConfigAD);
            this.Controls.Add(this.menuMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuMain;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "設定画面";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.ConfigMain_Load);
            this.groupConfigAD.ResumeLayout(false);
            this.groupConfigAD.PerformLayout();
            this.groupConfigPD.ResumeLayout(false);
            this.groupConfigPD.PerformLayout();
            this.groupConfigSync.ResumeLayout(false);
            this.groupConfigSync.PerformLayout();
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupConfigAD;
        private System.Windows.Forms.Label labelADServer;
        private System.Windows.Forms.TextBox textADServer;
        private System.Windows.Forms.Label labelBaseDN;
        private System.Windows.Forms.TextBox textBaseDN;
        private System.Windows.Forms.GroupBox groupConfigPD;
        private System.Windows.Forms.TextBox textUserId;
        private System.Windows.Forms.Label labelUserId;
        private System.Windows.Forms.TextBox textCorpId;
        private System.Windows.Forms.Label labelCorpId;
        private System.Windows.Forms.GroupBox groupConfigSync;
        private System.Windows.Forms.TextBox textPassword;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Button btnConfigExcl;
        private System.Windows.Forms.Button btnConfigAttr;
        private System.Windows.Forms.Button btnConfigGet;
        private System.Windows.Forms.Button btnSyncPD;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox textPDServer;
        private System.Windows.Forms.Label labelServerURL;
        private System.Windows.Forms.CheckBox checkDBSyncBatch;
        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem menuVersionInfo;
        private System.Windows.Forms.ToolStripMenuItem menuBackup;
        private System.Windows.Forms.CheckBox checkOutputDeletedUserGroup;
    }
}
