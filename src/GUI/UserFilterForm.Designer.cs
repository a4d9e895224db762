namespace AD_Tool.GUI
{
    partial class UserFilterForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.checkExcludeDisable = new System.Windows.Forms.CheckBox();
            this.textLdapFilter = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.radioMatchAttr = new System.Windows.Forms.RadioButton();
            this.radioLdapFilter = new System.Windows.Forms.RadioButton();
            this.groupFilter = new System.Windows.Forms.GroupBox();
            this.textAttrVal = new System.Windows.Forms.TextBox();
            this.textAttrName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkExcludeDisable
            // 
            this.checkExcludeDisable.AutoSize = true;
            this.checkExcludeDisable.Location = new System.Drawing.Point( 22, 12 );
            this.checkExcludeDisable.Name = "checkExcludeDisable";
            this.checkExcludeDisable.Size = new System.Drawing.Size( 123, 16 );
            this.checkExcludeDisable.TabIndex = 0;
            this.checkExcludeDisable.Text = "無効化ユーザを除外";
            this.checkExcludeDisable.UseVisualStyleBackColor = true;
            // 
            // textLdapFilter
            // 
            this.textLdapFilter.Location = new System.Drawing.Point( 22, 105 );
            this.textLdapFilter.Name = "textLdapFilter";
            this.textLdapFilter.Size = new System.Drawing.Size( 240, 19 );
            this.textLdapFilter.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point( 151, 199 );
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size( 75, 23 );
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point( 232, 199 );
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size( 75, 23 );
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler( this.btnCancel_Click );
            // 
            // radioMatchAttr
            // 
            this.radioMatchAttr.AutoSize = true;
            this.radioMatchAttr.Location = new System.Drawing.Point( 6, 18 );
            this.radioMatchAttr.Name = "radioMatchAttr";
            this.radioMatchAttr.Size = new System.Drawing.Size( 71, 16 );
            this.radioMatchAttr.TabIndex = 1;
            this.radioMatchAttr.TabStop = true;
            this.radioMatchAttr.Text = "属性一致";
            this.radioMatchAttr.UseVisualStyleBackColor = true;
            // 
            // radioLdapFilter
            // 
            this.radioLdapFilter.AutoSize = true;
            this.radioLdapFilter.Location = new System.Drawing.Point( 6, 83 );
            this.radioLdapFilter.Name = "radioLdapFilter";
            this.radioLdapFilter.Size = new System.Drawing.Size( 85, 16 );
            this.radioLdapFilter.TabIndex = 1;
            this.radioLdapFilter.TabStop = true;
            this.radioLdapFilter.Text = "LDAPフィルタ";
            this.radioLdapFilter.UseVisualStyleBackColor = true;
            // 
            // groupFilter
            // 
            this.groupFilter.Controls.Add( this.textAttrVal );
            this.groupFilter.Controls.Add( this.textAttrName );
            this.groupFilter.Controls.Add( this.label2 );
            this.groupFilter.Controls.Add( this.label1 );
            this.groupFilter.Controls.Add( this.radioMatchAttr );
            this.groupFilter.Controls.Add( this.radioLdapFilter );
            this.groupFilter.Controls.Add( this.textLdapFilter );
            this.groupFilter.Location = new System.Drawing.Point( 16, 45 );
            this.groupFilter.Name = "groupFilter";
            this.groupFilter.Size = new System.Drawing.Size( 286, 139 );
            this.groupFilter.TabIndex = 1;
            this.groupFilter.TabStop = false;
            this.groupFilter.Text = "取得条件";
            // 
            // textAttrVal
            // 
            this.textAttrVal.Location = new System.Drawing.Point( 83, 58 );
            this.textAttrVal.Name = "textAttrVal";
            this.textAttrVal.Size = new System.Drawing.Size( 179, 19 );
            this.textAttrVal.TabIndex = 3;
            // 
            // textAttrName
            // 
            this.textAttrName.Location = new System.Drawing.Point( 83, 34 );
            this.textAttrName.Name = "textAttrName";
            this.textAttrName.Size = new System.Drawing.Size( 179, 19 );
            this.textAttrName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 54, 61 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 23, 12 );
            this.label2.TabIndex = 10;
            this.label2.Text = "値：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 30, 37 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 47, 12 );
            this.label1.TabIndex = 9;
            this.label1.Text = "属性名：";
            // 
            // UserFilterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 319, 229 );
            this.Controls.Add( this.groupFilter );
            this.Controls.Add( this.btnCancel );
            this.Controls.Add( this.btnOK );
            this.Controls.Add( this.checkExcludeDisable );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "UserFilterForm";
            this.Text = "ユーザ取得条件";
            this.Load += new System.EventHandler( this.ConfigUserFilter_Load );
            this.groupFilter.ResumeLayout( false );
            this.groupFilter.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox checkExcludeDisable;
        private System.Windows.Forms.TextBox textLdapFilter;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton radioMatchAttr;
        private System.Windows.Forms.RadioButton radioLdapFilter;
        private System.Windows.Forms.GroupBox groupFilter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textAttrVal;
        private System.Windows.Forms.TextBox textAttrName;
    }
}
