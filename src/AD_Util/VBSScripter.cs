/*
 * Builds a VBScript file that queries LDAP and writes results as CSV, by filling the ldap_template
 * resource through string.Format. Its six placeholders, {0} to {5}, receive the server, base DN,
 * required attributes, the attribute list to query, the CSV header list, and one call line per OU.
 * The template must therefore write literal braces as {{ and }}. The attribute lists come from
 * attrMap, and the per-OU lines come from the ADFilter settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using AD_Tool.Config;

namespace AD_Tool.AD_Util
{
    /// <summary>
    /// Vbsスクリプト作成
    /// </summary>
    public class VBSScripter
    {
        private string server;
        private string baseDN;
        private ADFilter adFilter;
        private Dictionary<string, string> attrMap;

        /// <summary>
        /// Always exported whatever attrMap says. distinguishedName must stay first, because the
        /// CSV header step drops the first column.
        /// </summary>
        string[] NeedColumns = new string[]
        {
            "distinguishedName",
            "objectClass",
            "userAccountControl",
            "memberOf"
        };

        string[] AllColumns = new string[] {
            "distinguishedName",
            "objectClass",
            "uSNCreated",
            "uSNChanged",
            "memberOf",
            "sAMAccountName",
            "mail",
            "member",
            "sn",
            "givenName",
            "userPrincipalName",
            "displayName",
            "msDS-PhoneticFirstName",
            "msDS-PhoneticLastName",
            "msDS-PhoneticDisplayName",
        };

        public VBSScripter(string server, string baseDN, ADFilter adFilter, Dictionary<string, string> attrMap)
        {
            this.server = server;
            this.baseDN = baseDN;
            this.adFilter = adFilter;
            this.attrMap = attrMap;
        }

        /// <summary>
        /// attrMap must contain all six logical keys, or a KeyNotFoundException is thrown. Values
        /// equal to "" mean the attribute is unmapped and are left out.
        /// </summary>
        public bool CreateLdapVBS(string filePath)
        {
            var template = ReadTemplateVBS();

            var requiredCols = (new string[] { "userId", "mail", "familyName", "firstName" })
                .Select(name => attrMap[name]);

            requiredCols = requiredCols.Distinct().Where(attr => attr != "");
            string requiredAttrs = string.Join(",", 
                requiredCols.Select(attr => string.Format("\"{0}\"", attr)));

            var cols = (new string[] { "userId", "mail", "familyName", "firstName", "familyNameKana", "firstNameKana" })
                .Select(name => attrMap[name]);

            cols = cols.Distinct().Where(attr => attr != "");
            // Union removes duplicates and keeps order, so NeedColumns come first, followed by any
            // mapped attributes not already listed.
            cols = NeedColumns.Union(cols);

            string cols_vbs = string.Join(",", cols.Select(attr => string.Format("\"{0}\"", attr)));

            // Skip(1) relies on distinguishedName being first, so the CSV header names that column
            // "DN", which ADData.GetDNColumn reads when there is no distinguishedName column.
            cols = (new string[] { "DN" }).Union(cols.Skip(1));
            string cols_csv = string.Join(",", cols.Select(attr => string.Format("\"{0}\"", attr)));

            // Nests presence tests so that every required attribute must be set. With
            // sAMAccountName, mail and sn it builds "sAMAccountName=*", then
            // "&(mail=*)(sAMAccountName=*)", then "&(sn=*)(&(mail=*)(sAMAccountName=*))". It stays
            // "" if no required attribute is mapped.
            string ldapCond = "";
            foreach (var col in requiredCols)
            {
                if (ldapCond == "")
                    ldapCond = string.Format("{0}=*", col);
                else
                    ldapCond = string.Format("&({0}=*)({1})", col, ldapCond);
            }

            var vbs = new List<string>();
            // Produces at most one call line per OU key, and skips any OU that IsGettingOU
            // rejects.
            foreach (var targetOUDN in adFilter.ouFilters.Keys)
            {
                if (adFilter.IsGettingOU(targetOUDN) == false)
                    continue;

                var userFilter = adFilter.GetUserFilter(targetOUDN);
                var groupFilter = adFilter.GetGroupFilter(targetOUDN);

                var ldapCondStr = ldapCond;
                // Adds an LDAP bitwise-AND test on userAccountControl bit 2 so that disabled
                // accounts are excluded. The fourth call argument is then the VBScript literal
                // False.
                if (userFilter.isExcludeDisable)
                    ldapCondStr = string.Format("&({0})({1})", ldapCondStr, "!userAccountControl:1.2.840.113556.1.4.803:=2");
                var ldapFilter = string.Format("&({0})({1})", userFilter.GetLdapFilter(), ldapCondStr);

                var excludeGroups = groupFilter.exclGroups
                            .Select(group => string.Format("\"{0}\"", group));
                string exclGroups = string.Join(",", excludeGroups);

                // A synced OU at level 1 gets the sub-directory call.
                if(adFilter.IsSyncOU(targetOUDN) && adFilter.GetOULevel(targetOUDN) == 1)
                {
                    var vbsWhere = string.Format("Call SafeGetOUSubDir(Cmd, Server, \"{0}\", \"{1}\", {2}, Array({3}), \"{4}\")",
                        targetOUDN, ldapFilter, (userFilter.isExcludeDisable ? "False" : "True"), exclGroups, groupFilter.GetLdapFilter());
                    vbs.Add(vbsWhere);
                }
                else
                {
                    // Any other OU gets its own SafeGetOU line only if its level-1 ancestor is
                    // missing or not synced. Under a synced ancestor, only that ancestor's
                    // SafeGetOUSubDir line is emitted.
                    var upperOU = adFilter.GetUpperOUByLevel(targetOUDN, 1);
                    if( upperOU == null || !upperOU.isSync)
                    {
                        var vbsWhere = string.Format("Call SafeGetOU(Cmd, Server, \"{0}\", \"{1}\", {2}, Array({3}), \"{4}\")",
                            targetOUDN, ldapFilter, (userFilter.isExcludeDisable ? "False" : "True"), exclGroups, groupFilter.GetLdapFilter());
                        vbs.Add(vbsWhere);
                    }
                }
            }
            var sWhere = string.Join("\r\n", vbs);

            #region Writing the content

            string content = string.Format(template, server, baseDN, requiredAttrs, cols_vbs, cols_csv, sWhere);

            // Overwrites any existing file and writes it in Shift_JIS.
            using (StreamWriter sw = new StreamWriter(filePath, false, System.Text.Encoding.GetEncoding("shift_jis")))
            {
                sw.Write(content);
            }

            #endregion Writing the content

            // Always returns true. Errors from the template or the file write surface as
            // exceptions.
            return true;
        }

        private string ReadTemplateVBS()
        {
            return Properties.Resources.ldap_template;
        }
    }

}
