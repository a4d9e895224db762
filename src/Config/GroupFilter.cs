using System.Collections.Generic;
using System.Linq;

namespace AD_Tool.Config
{
    public class GroupFilter
    {
        // LDAP filter for the groups read from the directory
        public string filterLdap { get; set; }

        // Groups to Exclude from the List
        public List<string> exclGroups { get; set; }

        public GroupFilter()
        {
            filterLdap = "cn=*";
            exclGroups = new List<string>();
        }

        /// <summary>
        /// Both this() defaults are set first, so a null json or a missing member leaves "cn=*" and
        /// an empty exclusion list.
        /// </summary>
        public GroupFilter(dynamic json) : this()
        {
            if (json == null)
                return;

            if (json.filterLdap()) this.filterLdap = json.filterLdap;
            // Entries are appended to the list created by this() rather than replacing it.
            if (json.exclGroups()) foreach (var grp in json.exclGroups) this.exclGroups.Add(grp);
        }

        public GroupFilter(GroupFilter groupFilter) : this()
        {
            if (groupFilter == null)
                return;

            this.filterLdap = groupFilter.filterLdap;
            // ToList builds a new list, so later changes to one filter's exclusions don't reach
            // the other.
            this.exclGroups = groupFilter.exclGroups.ToList();
        }

        public GroupFilter(string filterLdap, List<string> exclGroups) : this()
        {
            this.filterLdap = filterLdap;
            this.exclGroups = exclGroups.ToList();
        }

        public string GetLdapFilter()
        {
            // Only an empty string falls back to "cn=*"; a null filterLdap is returned as null.
            if (filterLdap == "")
                return "cn=*";
            else
                return filterLdap;
        }

    }
}
