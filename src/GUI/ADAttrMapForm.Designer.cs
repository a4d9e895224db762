namespace AD_Tool.GUI
{
    partial class ADAttrMapForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox groupAttr;
        private System.Windows.Forms.Label labelMail;
        private System.Windows.Forms.Label labelUserId;



        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を破棄しない場合は false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupAttr = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.radioFirstNameDefault = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.textFirstName = new System.Windows.Forms.TextBox();
            this.radioFirstNameFree = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.radioFamilyNameDefault = new System.Windows.Forms.RadioButton();
            this.textFamilyName = new System.Windows.Forms.TextBox();
            this.radioFamilyNameFree = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelMail = new System.Windows.Forms.Label();
            this.radioMailDefault = new System.Windows.Forms.RadioButton();
            this.textMail = new System.Windows.Forms.TextBox();
            this.radioMailFree = new System.Windows.Forms.RadioButton();
            this.panelUserId = new System.Windows.Forms.Panel();
            this.radioUserIdDefault = new System.Windows.Forms.RadioButton();
            this.radioUserIdFree = new System.Windows.Forms.RadioButton();
            this.textUserId = new System.Windows.Forms.TextBox();
            this.labelUserId = new System.Windows.Forms.Label();
            this.textFirstNameKana = new System.Windows.Forms.TextBox();
            this.textFamilyNameKana = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupOther = new System.Windows.Forms.GroupBox();
            this.textInitPassword = new System.Windows.Forms.TextBox();
            this.labelInitPassword = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupAttr.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelUserId.SuspendLayout();
            this.groupOther.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupAttr
            // 
            this.groupAttr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAttr.Controls.Add(this.panel3);
            this.groupAttr.Controls.Add(this.panel2);
            this.groupAttr.Controls.Add(this.panel1);
            this.groupAttr.Controls.Add(this.panelUserId);
            this.groupAttr.Controls.Add(this.textFirstNameKana);
            this.groupAttr.Controls.Add(this.textFamilyNameKana);
            this.groupAttr.Controls.Add(this.label4);
            this.groupAttr.Controls.Add(this.label3);
            this.groupAttr.Location = new System.Drawing.Point(13, 13);
            this.groupAttr.Name = "groupAttr";
            this.groupAttr.Size = new System.Drawing.Size(477, 206);
            this.groupAttr.TabIndex = 0;
            this.groupAttr.TabStop = false;
            this.groupAttr.Text = "連携アトリビュート";
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.Controls.Add(this.radioFirstNameDefault);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.textFirstName);
            this.panel3.Controls.Add(this.radioFirstNameFree);
            this.panel3.Location = new System.Drawing.Point(6, 112);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(465, 27);
            this.panel3.TabIndex = 3;
            // 
            // radioFirstNameDefault
            // 
            this.radioFirstNameDefault.AutoSize = true;
            this.radioFirstNameDefault.Checked = true;
            this.radioFirstNameDefault.Location = new System.Drawing.Point(97, 5);
            this.radioFirstNameDefault.Name = "radioFirstNameDefault";
            this.radioFirstNameDefault.Size = new System.Drawing.Size(79, 16);
            this.radioFirstNameDefault.TabIndex = 9;
            this.radioFirstNameDefault.TabStop = true;
            this.radioFirstNameDefault.Text = "givenName";
            this.radioFirstNameDefault.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(68, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "名：";
            // 
            // textFirstName
            // 
            this.textFirstName.Location = new System.Drawing.Point(258, 4);
            this.textFirstName.Name = "textFirstName";
            this.textFirstName.Size = new System.Drawing.Size(158, 19);
            this.textFirstName.TabIndex = 11;
            // 
            // radioFirstNameFree
            // 
            this.radioFirstNameFree.AutoSize = true;
            this.radioFirstNameFree.Location = new System.Drawing.Point(241, 6);
            this.radioFirstNameFree.Name = "radioFirstNameFree";
            this.radioFirstNameFree.Size = new System.Drawing.Size(14, 13);
            this.radioFirstNameFree.TabIndex = 10;
            this.radioFirstNameFree.TabStop = true;
            this.radioFirstNameFree.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.radioFamilyNameDefault);
            this.panel2.Controls.Add(this.textFamilyName);
            this.panel2.Controls.Add(this.radioFamilyNameFree);
            this.panel2.Location = new System.Drawing.Point(6, 80);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(465, 26);
            this.panel2.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(68, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "姓：";
            // 
            // radioFamilyNameDefault
            // 
            this.radioFamilyNameDefault.AutoSize = true;
            this.radioFamilyNameDefault.Checked = true;
            this.radioFamilyNameDefault.Location = new System.Drawing.Point(98, 5);
            this.radioFamilyNameDefault.Name = "radioFamilyNameDefault";
            this.radioFamilyNameDefault.Size = new System.Drawing.Size(35, 16);
            this.radioFamilyNameDefault.TabIndex = 6;
            this.radioFamilyNameDefault.TabStop = true;
            this.radioFamilyNameDefault.Text = "sn";
            this.radioFamilyNameDefault.UseVisualStyleBackColor = true;
            // 
            // textFamilyName
            // 
            this.textFamilyName.Location = new System.Drawing.Point(258, 3);
            this.textFamilyName.Name = "textFamilyName";
            this.textFamilyName.Size = new System.Drawing.Size(158, 19);
            this.textFamilyName.TabIndex = 8;
            // 
            // radioFamilyNameFree
            // 
            this.radioFamilyNameFree.AutoSize = true;
            this.radioFamilyNameFree.Location = new System.Drawing.Point(241, 6);
            this.radioFamilyNameFree.Name = "radioFamilyNameFree";
            this.radioFamilyNameFree.Size = new System.Drawing.Size(14, 13);
            this.radioFamilyNameFree.TabIndex = 7;
            this.radioFamilyNameFree.TabStop = true;
            this.radioFamilyNameFree.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.labelMail);
            this.panel1.Controls.Add(this.radioMailDefault);
            this.panel1.Controls.Add(this.textMail);
            this.panel1.Controls.Add(this.radioMailFree);
            this.panel1.Location = new System.Drawing.Point(6, 48);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(465, 26);
            this.panel1.TabIndex = 1;
            // 
            // labelMail
            // 
            this.labelMail.AutoSize = true;
            this.labelMail.Location = new System.Drawing.Point(16, 7);
            this.labelMail.Name = "labelMail";
            this.labelMail.Size = new System.Drawing.Size(75, 12);
            this.labelMail.TabIndex = 1;
            this.labelMail.Text = "メールアドレス：";
            // 
            // radioMailDefault
            // 
            this.radioMailDefault.AutoSize = true;
            this.radioMailDefault.Checked = true;
            this.radioMailDefault.Location = new System.Drawing.Point(97, 5);
            this.radioMailDefault.Name = "radioMailDefault";
            this.radioMailDefault.Size = new System.Drawing.Size(44, 16);
            this.radioMailDefault.TabIndex = 3;
            this.radioMailDefault.TabStop = true;
            this.radioMailDefault.Text = "mail";
            this.radioMailDefault.UseVisualStyleBackColor = true;
            // 
            // textMail
            // 
            this.textMail.Location = new System.Drawing.Point(258, 3);
            this.textMail.Name = "textMail";
            this.textMail.Size = new System.Drawing.Size(158, 19);
            this.textMail.TabIndex = 5;
            // 
            // radioMailFree
            // 
            this.radioMailFree.AutoSize = true;
            this.radioMailFree.Location = new System.Drawing.Point(241, 6);
            this.radioMailFree.Name = "radioMailFree";
            this.radioMailFree.Size = new System.Drawing.Size(14, 13);
            this.radioMailFree.TabIndex = 4;
            this.radioMailFree.TabStop = true;
            this.radioMailFree.UseVisualStyleBackColor = true;
            // 
            // panelUserId
            // 
            this.panelUserId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUserId.Controls.Add(this.radioUserIdDefault);
            this.panelUserId.Controls.Add(this.radioUserIdFree);
            this.panelUserId.Controls.Add(this.textUserId);
            this.panelUserId.Controls.Add(this.labelUserId);
            this.panelUserId.Location = new System.Drawing.Point(6, 18);
            this.panelUserId.Name = "panelUserId";
            this.panelUserId.Size = new System.Drawing.Size(465, 25);
            this.panelUserId.TabIndex = 0;
            // 
            // radioUserIdDefault
            // 
            this.radioUserIdDefault.AutoSize = true;
            this.radioUserIdDefault.Checked = true;
            this.radioUserIdDefault.Location = new System.Drawing.Point(97, 6);
            this.radioUserIdDefault.Name = "radioUserIdDefault";
            this.radioUserIdDefault.Size = new System.Drawing.Size(117, 16);
            this.radioUserIdDefault.TabIndex = 0;
            this.radioUserIdDefault.TabStop = true;
            this.radioUserIdDefault.Text = "sAMAccountName";
            this.radioUserIdDefault.UseVisualStyleBackColor = true;
            // 
            // radioUserIdFree
            // 
            this.radioUserIdFree.AutoSize = true;
            this.radioUserIdFree.Location = new System.Drawing.Point(241, 7);
            this.radioUserIdFree.Name = "radioUserIdFree";
            this.radioUserIdFree.Size = new System.Drawing.Size(14, 13);
            this.radioUserIdFree.TabIndex = 1;
            this.radioUserIdFree.TabStop = true;
            this.radioUserIdFree.UseVisualStyleBackColor = true;
            // 
            // textUserId
            // 
            this.textUserId.Location = new System.Drawing.Point(258, 4);
            this.textUserId.Name = "textUserId";
            this.textUserId.Size = new System.Drawing.Size(158, 19);
            this.textUserId.TabIndex = 2;
            // 
            // labelUserId
            // 
            this.labelUserId.AutoSize = true;
            this.labelUserId.Location = new System.Drawing.Point(39, 7);
            this.labelUserId.Name = "labelUserId";
            this.labelUserId.Size = new System.Drawing.Size(52, 12);
            this.labelUserId.TabIndex = 0;
            this.labelUserId.Text = "ユーザID：";
            // 
            // textFirstNameKana
            // 
            this.textFirstNameKana.Location = new System.Drawing.Point(103, 173);
            this.textFirstNameKana.Name = "textFirstNameKana";
            this.textFirstNameKana.Size = new System.Drawing.Size(158, 19);
            this.textFirstNameKana.TabIndex = 13;
            // 
            // textFamilyNameKana
            // 
            this.textFamilyNameKana.Location = new System.Drawing.Point(103, 146);
            this.textFamilyNameKana.Name = "textFamilyNameKana";
            this.textFamilyNameKana.Size = new System.Drawing.Size(158, 19);
            this.textFamilyNameKana.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(28, 176);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "名(ふりがな)：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 149);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "姓(ふりがな)：";
            // 
            // groupOther
            // 
            this.groupOther.Controls.Add(this.textInitPassword);
            this.groupOther.Controls.Add(this.labelInitPassword);
            this.groupOther.Location = new System.Drawing.Point(13, 225);
            this.groupOther.Name = "groupOther";
            this.groupOther.Size = new System.Drawing.Size(477, 50);
            this.groupOther.TabIndex = 1;
            this.groupOther.TabStop = false;
            this.groupOther.Text = "その他";
            // 
            // textInitPassword
            // 
            this.textInitPassword.Location = new System.Drawing.Point(103, 21);
            this.textInitPassword.Name = "textInitPassword";
            this.textInitPassword.Size = new System.Drawing.Size(158, 19);
            this.textInitPassword.TabIndex = 14;
            // 
            // labelInitPassword
            // 
            this.labelInitPassword.AutoSize = true;
            this.labelInitPassword.Location = new System.Drawing.Point(15, 24);
            this.labelInitPassword.Name = "labelInitPassword";
            this.labelInitPassword.Size = new System.Drawing.Size(82, 12);
            this.labelInitPassword.TabIndex = 21;
            this.labelInitPassword.Text = "初期パスワード：";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(333, 293);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 15;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(414, 293);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ADAttrMapForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 325);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupOther);
            this.Controls.Add(this.groupAttr);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ADAttrMapForm";
            this.Text = "連携アトリビュート指定";
            this.Load += new System.EventHandler(this.ConfigAttr_Load);
            this.groupAttr.ResumeLayout(false);
            this.groupAttr.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelUserId.ResumeLayout(false);
            this.panelUserId.PerformLayout();
            this.groupOther.ResumeLayout(false);
            this.groupOther.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioUserIdDefault;
        private System.Windows.Forms.RadioButton radioMailDefault;
        private System.Windows.Forms.RadioButton radioFirstNameDefault;
        private System.Windows.Forms.RadioButton radioFamilyNameDefault;
        private System.Windows.Forms.GroupBox groupOther;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton radioUserIdFree;
        private System.Windows.Forms.TextBox textUserId;
        private System.Windows.Forms.TextBox textFirstNameKana;
        private System.Windows.Forms.TextBox textFamilyNameKana;
        private System.Windows.Forms.RadioButton radioFirstNameFree;
        private System.Windows.Forms.TextBox textFirstName;
        private System.Windows.Forms.RadioButton radioFamilyNameFree;
        private System.Windows.Forms.TextBox textFamilyName;
        private System.Windows.Forms.RadioButton radioMailFree;
        private System.Windows.Forms.TextBox textMail;
        private System.Windows.Forms.TextBox textInitPassword;
        private System.Windows.Forms.Label labelInitPassword;
        private System.Windows.Forms.Panel panelUserId;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
    }
}
