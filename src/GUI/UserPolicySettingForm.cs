/*
 * Edits a UserPolicy through a PropertyGrid. The grid edits the object that the constructor builds
 * from the passed current policy, and callers read the result from CurrentUserPolicy after OK. The
 * default button swaps in a UserPolicy built from DefaultUserPolicy, dropping earlier edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AD_Tool.Config;

namespace AD_Tool.GUI
{
    /// <summary>
    /// PDユーザポリシーの編集画面。現在のポリシーの複製を編集し、OK の時だけ呼び出し元が CurrentUserPolicy を受け取る。
    /// 既定値が渡された時は、複製を既定値に戻すボタンを表示する。
    /// </summary>
    public class UserPolicySettingForm : Form
    {
        public UserPolicy CurrentUserPolicy { get; private set; }
        public UserPolicy DefaultUserPolicy { get; private set; }

        private PropertyGrid gridPolicy;
        private Button btnDefault;
        private Button btnOK;
        private Button btnCancel;

        public UserPolicySettingForm(string title, UserPolicy defaultUserPolicy, UserPolicy currentUserPolicy)
        {
            this.DefaultUserPolicy = defaultUserPolicy;
            this.CurrentUserPolicy = new UserPolicy(currentUserPolicy);
            InitializeComponent();
            this.Text = title;
            // Hidden when defaultUserPolicy is null, so btnDefault_Click only runs when there is a
            // default to build from.
            this.btnDefault.Visible = defaultUserPolicy != null;
            this.gridPolicy.SelectedObject = this.CurrentUserPolicy;
        }

        // 既定値に戻す
        private void btnDefault_Click(object sender, EventArgs e)
        {
            this.CurrentUserPolicy = new UserPolicy(this.DefaultUserPolicy);
            // The grid must be rebound, or it would keep editing the replaced object.
            this.gridPolicy.SelectedObject = this.CurrentUserPolicy;
        }

        private void InitializeComponent()
        {
            this.gridPolicy = new PropertyGrid();
            this.btnDefault = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.gridPolicy.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridPolicy.Location = new Point(12, 12);
            this.gridPolicy.Size = new Size(400, 380);
            this.gridPolicy.ToolbarVisible = false;

            this.btnDefault.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnDefault.Location = new Point(12, 401);
            this.btnDefault.Size = new Size(120, 23);
            this.btnDefault.Text = "既定値に戻す";
            this.btnDefault.Click += new EventHandler(this.btnDefault_Click);

            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(256, 401);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";

            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(337, 401);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "キャンセル";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(424, 436);
            this.Controls.Add(this.gridPolicy);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimumSize = new Size(360, 300);
            this.Name = "UserPolicySettingForm";
            this.ResumeLayout(false);
        }
    }
}
