using System;
using System.Drawing;
using System.Windows.Forms;
using AD_Tool.Common;

namespace AD_Tool.GUI
{
    /// <summary>
    /// Designer texts on the three labels are placeholders; VersionInfoForm_Load replaces them all.
    /// </summary>
    public class VersionInfoForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label labelAppName;
        private Label labelCopyright;
        private Label labelVersion;
        private Button btnOK;

        /// <summary>
        /// プロダクトバージョン情報
        /// </summary>
        public VersionInfoForm()
        {
            InitializeComponent();
        }

        private void VersionInfoForm_Load(object sender, EventArgs e)
        {

            this.labelAppName.Text = Util.GetProductName();
            this.labelVersion.Text = "バージョン：" + Util.GetVersion();
            // The year comes from the local clock when the dialog opens, so it follows the run
            // date rather than the build.
            this.labelCopyright.Text = string.Format("{0} {1}", Util.GetCopyRight(), DateTime.Now.Year);


        }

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
            this.labelAppName = new Label();
            this.labelCopyright = new Label();
            this.labelVersion = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // labelAppName
            // 
            this.labelAppName.AutoSize = true;
            this.labelAppName.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.labelAppName.Location = new Point(12, 21);
            this.labelAppName.Name = "labelAppName";
            this.labelAppName.Size = new Size(134, 12);
            this.labelAppName.TabIndex = 0;
            this.labelAppName.Text = "PrimeDrive AD連携ツール";
            // 
            // labelCopyright
            // 
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.labelCopyright.Location = new Point(12, 74);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new Size(54, 12);
            this.labelCopyright.TabIndex = 1;
            this.labelCopyright.Text = "Copyright";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.labelVersion.Location = new Point(12, 48);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(56, 12);
            this.labelVersion.TabIndex = 2;
            this.labelVersion.Text = "バージョン：";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(100, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // VersionInfoForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(268, 135);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.labelAppName);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionInfoForm";
            this.Text = "このプログラムについて";
            this.Load += new EventHandler(this.VersionInfoForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
