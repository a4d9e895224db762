/*
 * Holds user-filter settings and turns them into an LDAP filter string. An instance starts from
 * the defaults, then may take values from another instance or from a dynamic JSON object.
 * GetLdapFilter reads the current properties and returns either an OR filter built from the
 * attribute settings or the free-form filter string.
 */
using System;

namespace AD_Tool.Config
{
    public class UserFilter
    {
        /// <summary>
        /// フィルター：使用しないユーザ
        /// </summary>
        public bool isExcludeDisable { get; set; }

        /// <summary>
        /// フィルター定形
        /// </summary>
        public bool isFilterDefault { get; set; }

        /// <summary>
        /// フィルター定形の属性名
        /// </summary>
        public string filterAttrName { get; set; }

        /// <summary>
        /// フィルター定形の属性の値
        /// </summary>
        public string filterAttrValue { get; set; }

        /// <summary>
        /// フィルター任意の文字列
        /// </summary>
        public string filterLdap { get; set; }

        /// <summary>
        /// With these defaults GetLdapFilter returns "name=*", because the fixed filter is on with
        /// attribute "name" and value "*".
        /// </summary>
        public UserFilter() : this(true, true, "name", "*", "") { }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UserFilter(bool isExcludeDisable, bool isFilterDefault, string filterAttrName, string filterAttrValue, string filterLdap)
        {
            this.isExcludeDisable = isExcludeDisable;
            this.isFilterDefault = isFilterDefault;
            this.filterAttrName = filterAttrName;
            this.filterAttrValue = filterAttrValue;
            this.filterLdap = filterLdap;
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        public UserFilter(UserFilter userFilter) : this()
        {
            // A null source leaves the defaults set by this() in place.
            if (userFilter == null) return;

            this.isExcludeDisable = userFilter.isExcludeDisable;
            this.isFilterDefault = userFilter.isFilterDefault;
            this.filterAttrName = userFilter.filterAttrName;
            this.filterAttrValue = userFilter.filterAttrValue;
            this.filterLdap = userFilter.filterLdap;
        }

        /// <summary>
        /// コンストラクタ 
        /// </summary>
        /// <param name="json">json文字列</param>
        public UserFilter(dynamic json) : this()
        {
            // A null json keeps the defaults. Each member below is copied only when calling it as
            // a method on the dynamic object returns true, so absent keys keep their default
            // value.
            if (json == null) { return; }
            if (json.isExcludeDisable()) { this.isExcludeDisable = json.isExcludeDisable; }
            if (json.isFilterDefault()) { this.isFilterDefault = json.isFilterDefault; }
            if (json.filterAttrName()) { this.filterAttrName = json.filterAttrName; }
            if (json.filterAttrValue()) { this.filterAttrValue = json.filterAttrValue; }
            if (json.filterLdap()) { this.filterLdap = json.filterLdap; }
        }

        /// <summary>
        /// 実際に使用するLDAPフィルターを返します
        /// </summary>
        /// <returns>
        /// 設定が間違えている場合は、CN=* を返します
        /// </returns>
        public string GetLdapFilter()
        {
            //フィルター定形
            if (isFilterDefault)
            {

                // An empty attribute name or value gives "cn=*" instead of a built filter.
                if (filterAttrName == "" || filterAttrValue == "") return "cn=*";


                // Values are split on commas without trimming, so any spaces after the commas stay
                // in the values.
                string[] attrValueList = filterAttrValue.Split(',');

                string ldapFilterStr = "";

                foreach (string attrValue in attrValueList)
                {
                    string attr = string.Format("{0}={1}", filterAttrName, attrValue);

                    if (ldapFilterStr == "")
                    {
                        ldapFilterStr = attr;
                    }
                    else
                    {
                        // Each later value wraps the result so far. For example, name "cn" with
                        // values "a,b,c" gives "|(cn=c)(|(cn=b)(cn=a))", while a single value
                        // gives "cn=a" without parentheses.
                        ldapFilterStr = string.Format("|({0})({1})", attr, ldapFilterStr);
                    }
                }

                return ldapFilterStr;
            }
            else
            {
                //フィルター任意の文字列
                return this.filterLdap;
            }
        }
    }
}
