/*
 * Holds the settings for one directory entry: its own DN, its parent's DN, an optional user
 * filter, user policy and group filter, and two flags. Every constructor first runs the default
 * one, so any field a constructor leaves unset keeps its default value.
 */
using System.DirectoryServices;
using System.Windows.Forms;

namespace AD_Tool.Config
{
    public class OUFilter
    {
        public bool isGetting { get; set; }
        //DistinguishedName
        public string dn { get; set; }
        public string parentDN { get; set; }

        public UserFilter userFilter { get; set; }
        public UserPolicy userPolicy { get; set; }
        public GroupFilter groupFilter { get; set; }

        public bool isSync { get; set; }

        public OUFilter() 
        {
            isGetting = false;

            // Both DN strings start as empty strings rather than null.
            dn = parentDN = "";
            userFilter = null;
            userPolicy = null;
            groupFilter = null;

            isSync = false;
        }

        public OUFilter(string ouDN, string parentDN) : this()
        { 
            dn = ouDN;
            this.parentDN = parentDN;
        }

        /// <summary>
        /// A null source leaves the defaults in place. Each nested object that is present is
        /// rebuilt through its own constructor, and the ones that are absent stay null.
        /// </summary>
        public OUFilter(OUFilter ouFilter) : this()
        {
            if(ouFilter == null) return;
            isGetting = ouFilter.isGetting;
            dn = ouFilter.dn;
            parentDN = ouFilter.parentDN;
            if (ouFilter.userFilter != null)
                userFilter = new UserFilter(ouFilter.userFilter);
            if (ouFilter.userPolicy != null)
                userPolicy = new UserPolicy(ouFilter.userPolicy);

            if (ouFilter.groupFilter != null)
                groupFilter = new GroupFilter(ouFilter.groupFilter);

            isSync = ouFilter.isSync;
        }

        /// <summary>
        /// A field is read only when the matching json.name() call returns true; otherwise it keeps
        /// its default. A null json keeps every default.
        /// </summary>
        public OUFilter(dynamic json) : this()
        {
            if (json == null) return;
            if (json.isGetting())
                isGetting = json.isGetting;
            if(json.dn())
                dn = json.dn;
            if(json.parentDN())
                parentDN = json.parentDN;
            // The three nested objects also need a non-null value before they are built.
            if (json.userFilter() && json.userFilter != null)
                userFilter = new UserFilter(json.userFilter);

            if (json.userPolicy() && json.userPolicy != null)
                userPolicy = new UserPolicy(json.userPolicy);
            if (json.groupFilter() && json.groupFilter != null)
                groupFilter = new GroupFilter(json.groupFilter);

            if(json.isSync())
                isSync = json.isSync;
        }
    }
}
