/*
 * Lets the user edit a separate ADAttrMap instance built from the one passed to the constructor.
 * The Load handler copies its values into the controls, and OK writes the controls back into it.
 * Cancel closes without writing anything. Callers read the public adAttrMap field after the dialog
 * closes to pick up the result. Each Default/Free radio pair sits in its own panel, so only one of
 * the pair can be checked.
 */
using System;
using System.Windows.Forms;
using AD_Tool.Config;
using NLog;

namespace AD_Tool.GUI
{
    public partial class ADAttrMapForm : Form
    {
        private Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Replaced in the constructor, so this initial instance is never used by the form.
        /// </summary>
        public ADAttrMap adAttrMap = new ADAttrMap();

        /// <summary>
        /// Constractor
        /// </summary>
        /// <param name="adAttrMap"></param>
        public ADAttrMapForm(ADAttrMap adAttrMap)
        {
            // Runs before InitializeComponent, but the controls are only filled in
            // ConfigAttr_Load, so adAttrMap just has to be set before the form is shown.
            this.adAttrMap = new ADAttrMap(adAttrMap);
            InitializeComponent();
        }


        /// <summary>
        /// read ADAttrMap object to form control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigAttr_Load(object sender, EventArgs e)
        {
            // Both radios are set explicitly so the saved value overrides the designer's default
            // of the Default radio being checked; false checks the Free radio, whose text box
            // holds the custom attribute name.
            this.radioUserIdDefault.Checked = this.adAttrMap.userIdDefault;
            this.radioUserIdFree.Checked = !this.adAttrMap.userIdDefault;
            this.textUserId.Text = this.adAttrMap.userId;

            this.radioMailDefault.Checked = this.adAttrMap.mailDefault;
            this.radioMailFree.Checked = !this.adAttrMap.mailDefault;
            this.textMail.Text = this.adAttrMap.mail;

            this.radioFamilyNameDefault.Checked = this.adAttrMap.familyNameDefault;
            this.radioFamilyNameFree.Checked = !this.adAttrMap.familyNameDefault;
            this.textFamilyName.Text = this.adAttrMap.familyName;

            this.radioFirstNameDefault.Checked = this.adAttrMap.firstNameDefault;
            this.radioFirstNameFree.Checked = !this.adAttrMap.firstNameDefault;
            this.textFirstName.Text = this.adAttrMap.firstName;

            this.textFamilyNameKana.Text = this.adAttrMap.familyNameKana;
            this.textFirstNameKana.Text = this.adAttrMap.firstNameKana;
            // The initial password goes through GetInitPassword/SetInitPassword rather than a
            // field, so any conversion stays inside ADAttrMap.
            this.textInitPassword.Text = this.adAttrMap.GetInitPassword();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the Default radio's state is stored; the Free radio is always its opposite, so
            // Load can rebuild both from one bool.
            this.adAttrMap.userIdDefault = this.radioUserIdDefault.Checked;
            // The text is stored even when the Default radio is checked, so a custom name survives
            // switching back and forth.
            this.adAttrMap.userId = this.textUserId.Text;

            this.adAttrMap.mailDefault = this.radioMailDefault.Checked;
            this.adAttrMap.mail = this.textMail.Text;

            this.adAttrMap.familyNameDefault = this.radioFamilyNameDefault.Checked;
            this.adAttrMap.familyName = this.textFamilyName.Text;

            this.adAttrMap.firstNameDefault = this.radioFirstNameDefault.Checked;
            this.adAttrMap.firstName = this.textFirstName.Text;

            this.adAttrMap.familyNameKana = this.textFamilyNameKana.Text;
            this.adAttrMap.firstNameKana = this.textFirstNameKana.Text;

            this.adAttrMap.SetInitPassword(this.textInitPassword.Text);

            this.Close();
        }

        /// <summary>
        /// Leaves adAttrMap as it was built in the constructor, so nothing the user typed is kept.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
