/*
 * Dialog for editing a user filter. The form works on a new UserFilter built from the one passed
 * in. Load copies its values into the controls, and OK writes the controls back into that new
 * object, which the caller reads from the public field afterwards.
 */
using System;
using System.Windows.Forms;
using AD_Tool.Config;

namespace AD_Tool.GUI
{
    public partial class UserFilterForm : Form
    {
        public UserFilter userFilter;

        public UserFilterForm( UserFilter userFilter )
        {
            this.userFilter = new UserFilter( userFilter );
            InitializeComponent();
        }

        private void ConfigUserFilter_Load( object sender, EventArgs e )
        {
            checkExcludeDisable.Checked = userFilter.isExcludeDisable;
            radioMatchAttr.Checked      = userFilter.isFilterDefault;
            // The two radio buttons are driven by one flag: true selects attribute match, false
            // selects the LDAP filter.
            radioLdapFilter.Checked     = ! userFilter.isFilterDefault;

            textAttrName.Text = userFilter.filterAttrName;
            textAttrVal.Text  = userFilter.filterAttrValue;
            textLdapFilter.Text = userFilter.filterLdap;
        }

        private void btnOK_Click( object sender, EventArgs e )
        {
            userFilter.isExcludeDisable = checkExcludeDisable.Checked;
            // Only the attribute-match radio is stored. Unchecking it means the LDAP filter is
            // chosen.
            userFilter.isFilterDefault  = radioMatchAttr.Checked;

            // All three text fields are saved whichever option is selected, so the unused one
            // keeps its text.
            userFilter.filterAttrName  = textAttrName.Text;
            userFilter.filterAttrValue = textAttrVal.Text;
            userFilter.filterLdap      = textLdapFilter.Text;
        }

        private void btnCancel_Click( object sender, EventArgs e )
        {
            // Cancel writes nothing back, so userFilter keeps the values it had when the form
            // opened.
            Close();
        }
    }
}
