/*
 * Reads an Active Directory export CSV and turns its rows into user and group objects. The header
 * row becomes an attribute-name-to-column-index map, and every row read in the same pass shares
 * that one dictionary. Each row is wrapped in ADData and classified by its objectClass value.
 * Users become ADUser and groups become ADGroup, and each of those can then produce a PDUser or
 * PDGroup. Column values are decoded on each lookup: CSV escapes are removed first, then AD
 * escapes, except for member and memberOf. ADDataFile offers either lazy enumeration, which
 * reopens the file on each pass, or an eager LoadCache that fills the adUsers and adGroups lists.
 */
using AD_Tool.Config;
using AD_Tool.Common;
using AD_Tool.ExportDB;
using Microsoft.VisualBasic.FileIO;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AD_Tool.AD_Util
{
    /// <summary>
    /// Holds one CSV data row together with the header map it was read with. This is the base class
    /// for ADUser and ADGroup.
    /// </summary>
    public class ADData
    {
        /// <summary>
        /// 行番号
        /// </summary>
        public int lineNo = 0;

        /// <summary>
        /// ldap属性と配列インデックスマップ
        /// </summary>
        protected Dictionary<string, int> attrIndexMap = new Dictionary<string, int>();

        /// <summary>
        /// Raw CSV values, still escaped. They are decoded only when GetMappedColumnValue reads
        /// them.
        /// </summary>
        protected string[] fields = new string[0];

        /// <summary>
        /// DN
        /// </summary>
        public string dn = "";

        public ADData() { }

        /// <summary>
        /// Both fields and attrIndexMap must be set before GetDNColumn runs, because the dn lookup
        /// goes through them.
        /// </summary>
        public ADData(int lineNo, string[] fields, Dictionary<string, int> attrIndexMap)
            : this()
        {
            this.lineNo = lineNo;
            this.attrIndexMap = attrIndexMap;
            this.fields = fields;

            dn = GetDNColumn(fields);
        }

        /// <summary>
        /// Returns "" when the header has no such column, so a missing column and an empty cell
        /// look the same to callers. It assumes the row has at least as many fields as the header.
        /// A shorter row throws IndexOutOfRangeException here.
        /// </summary>
        public string GetMappedColumnValue(string[] fields, string attrName)
        {
            if (!attrIndexMap.ContainsKey(attrName))
                return "";

            var val = fields[attrIndexMap[attrName]];
            // CSV unescaping must come before AD unescaping, so that the AD escapes are seen in
            // their stored form.
            val = StringUtil.UnEscapeCSV(val);

            // member and memberOf keep their directory escapes for SplitMembers.
            if (attrName == "member" || attrName == "memberOf")
                return val;
            else
                return StringUtil.UnEscapeADData(val);
        }

        /// <summary>
        /// DN属性取得
        /// ldapデータのDistinguishedNameを優先するが
        /// 存在しない場合、DN（CSVに組み込み時に追加する属性）を取得する
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public string GetDNColumn(string[] fields)
        {
            // A non-empty "distinguishedName" column wins over "DN"; both lookups use exact,
            // case-sensitive header names.
            var val = GetMappedColumnValue(fields, "distinguishedName");
            // An empty distinguishedName cell counts as absent, so the lookup falls back to the DN
            // column.
            if (val != "")
                return val;

            val = GetMappedColumnValue(fields, "DN");
            return val;
        }

        public bool IsUser()
        {
            // Only a value exactly equal to "user" counts. Any other text, or a missing
            // objectClass column, gives false.
            if (GetMappedColumnValue(fields, "objectClass") == "user")
                return true;
            else
                return false;
        }

        public bool IsGroup()
        {
            if (GetMappedColumnValue(fields, "objectClass") == "group")
                return true;
            else
                return false;
        }

        /// <summary>
        /// attrMap is passed through unchanged. ADUser uses it to translate logical field names
        /// into CSV column names.
        /// </summary>
        public ADUser ToADUser(Dictionary<string,string> attrMap)
        {
            return new ADUser(lineNo, fields, attrIndexMap, attrMap);
        }

        public ADGroup ToADGroup()
        {
            return new ADGroup(lineNo, fields, attrIndexMap);
        }
    }


    //----------------------------- ADDataFile ----------------------------
    public class ADDataFile : IEnumerable<ADData>
    {
        protected NLog.Logger Log = NLog.LogManager.GetCurrentClassLogger();

        private string csvPath { get; set; }

        /// <summary>
        /// Replaced with a new dictionary each time a header is read. ADData objects from an
        /// earlier pass keep the map they were built with.
        /// </summary>
        private Dictionary<string, int> attrIndexMap = new Dictionary<string, int>();

        /// <summary>
        /// キャッシュされたADユーザ
        /// </summary>
        public List<ADUser> adUsers = null;

        /// <summary>
        /// キャッシュされたADグループ
        /// </summary>
        public List<ADGroup> adGroups = null;

        public ADDataFile(string csvPath) {
            this.csvPath = csvPath;
        }

        #region IEnumrator

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Lazy iterator: the file is opened on the first MoveNext and closed when enumeration
        /// finishes or the enumerator is disposed. Every foreach re-reads the file from the start.
        /// </summary>
        public IEnumerator<ADData> GetEnumerator()
        {
            Util.ExistsFile(csvPath);

            Log.Debug("AD情報のCSVファイル読み込み：" + csvPath);

            using (var parser = new TextFieldParser(csvPath, Util.GetEncoding(csvPath)))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");

                // An empty file yields nothing and leaves the previous attrIndexMap in place.
                if (parser.EndOfData)
                    yield break;

                // Attribute名とスキーマMap
                try
                {
                    int index = 0;
                    // Maps header names to positions in order. For example, a header
                    // "DN","objectClass" gives {DN:0, objectClass:1}. Duplicate header names make
                    // ToDictionary throw ArgumentException, which this catch does not handle.
                    attrIndexMap = parser.ReadFields().ToDictionary(c => c, c => index++);
                }
                catch (MalformedLineException e)
                {
                    Log.Error(string.Format("1行目の読み込みエラー：{0}", e.Message));
                    // The parser's own message only goes to the log. The thrown exception names
                    // just the file.
                    throw new Exception("ADデータ読み込みエラー、有効なCSVファイルではありません。：" + csvPath);
                }

                // The header counts as row 1, and row is incremented before each read, so the
                // first data record is reported as row 2.
                int row = 1;
                while (!parser.EndOfData)
                {
                    string[] fields = null;
                    try
                    {
                        row++;
                        fields = parser.ReadFields();
                    }
                    catch (MalformedLineException e)
                    {
                        Log.Error(string.Format("{0}行目の読み込みエラー：{1}", row, e.Message));
                        throw new Exception("ADデータ読み込みエラー、有効なCSVファイルではありません。：" + csvPath);
                    }

                    // Every row receives the same attrIndexMap instance.
                    yield return new ADData(row, fields, attrIndexMap);
                }
            }
        }

        #endregion IEnumrator

        /// <summary>
        /// Eager version of the same read. It keeps only user and group rows and drops all others.
        /// The lists are reset before reading, so an empty file leaves both empty rather than null.
        /// A malformed row throws after earlier rows have already been added.
        /// </summary>
        public void LoadCache(Dictionary<string,string> attrMap)
        {
            adUsers = new List<ADUser>();
            adGroups = new List<ADGroup>();
            attrIndexMap = new Dictionary<string, int>();

            Util.ExistsFile(csvPath);

            Log.Debug("AD情報のCSVファイル読み込み：" + csvPath);

            using (var parser = new TextFieldParser(csvPath, Util.GetEncoding(csvPath)))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");

                if (parser.EndOfData)
                    return;

                // Attribute名とスキーマMap
                try
                {
                    int index = 0;
                    attrIndexMap = parser.ReadFields().ToDictionary(c => c, c => index++);
                }
                catch (MalformedLineException e)
                {
                    Log.Error(string.Format("1行目の読み込みエラー：{0}", e.Message));
                    throw new Exception("ADデータ読み込みエラー、有効なCSVファイルではありません。：" + csvPath);
                }

                int row = 1;
                while (!parser.EndOfData)
                {
                    string[] fields = null;
                    try
                    {
                        row++;
                        fields = parser.ReadFields();
                    }
                    catch (MalformedLineException e)
                    {
                        Log.Error(string.Format("{0}行目の読み込みエラー：{1}", row, e.Message));
                        throw new Exception("ADデータ読み込みエラー、有効なCSVファイルではありません。：" + csvPath);
                    }

                    // Decides between user and group through objectClass. A row is tested as a
                    // user first.
                    var adData = new ADData(row, fields, attrIndexMap);
                    if (adData.IsUser())
                        adUsers.Add(adData.ToADUser(attrMap));
                    else if (adData.IsGroup())
                        adGroups.Add(adData.ToADGroup());
                }
            }
        }
    }


    //------------------------------- ADGroup ----------------------------------
    public class ADGroup : ADData
    {
        /// <summary>
        /// グループ名
        /// </summary>
        public string name = "";

        /// <summary>
        /// そのグループのメンバ
        /// </summary>
        public IEnumerable<string> member = null;

        /// <summary>
        /// そのグループが所属しているグループ
        /// </summary>
        public IEnumerable<string> memberOf = new string[0];

        public ADGroup() { }

        /// <summary>
        /// Reads dn, the derived name and memberOf immediately.
        /// </summary>
        public ADGroup(int lineNo, string[] fields, Dictionary<string, int> attrIndexMap)
        {
            this.lineNo = lineNo;
            this.attrIndexMap = attrIndexMap;

            // A dn shorter than 3 characters gives an empty name, which IsValid reports.
            dn = GetDNColumn(fields);
            name = GetGroupName(dn);
            // memberOf arrives with its AD escapes still present, because GetMappedColumnValue
            // skips AD unescaping for it. SplitMembers handles them.
            memberOf = StringUtil.SplitMembers(GetMappedColumnValue(fields, "memberOf"));
        }

        public PDGroup ToPDGroup()
        {
            return new PDGroup()
            {
                name = name,
                dn = dn
            };
        }

        /// <summary>
        /// Drops the first three characters without checking that they are "CN=". It then cuts at
        /// the first ",DC=" and turns ",OU=" and ",CN=" into dots. Example:
        /// "CN=Sales,OU=Tokyo,DC=x" becomes "Sales,OU=Tokyo,DC=x", then "Sales,OU=Tokyo", then
        /// "Sales.Tokyo". The matches are case-sensitive, so a lowercase "ou=" is left as it is.
        /// </summary>
        public string GetGroupName(string dn)
        {
            string tmp = dn;
            tmp = tmp.Length < 3 ? "" : tmp.Substring(3);// remove CN=

            int i = tmp.IndexOf(",DC=");
            if (i >= 0)
                tmp = tmp.Substring(0, i);

            tmp = tmp.Replace(",OU=", ".");// Change separater OU
            tmp = tmp.Replace(",CN=", ".");// Change separater CN

            return tmp;
        }

        /// <summary>
        /// Reports each problem through ErrorInfo.W and returns false. The empty-name check runs
        /// first, so Util.ValidGroup never sees an empty name.
        /// </summary>
        public bool IsValid()
        {
            if (name == "")
            {
                ErrorInfo.W(new InvalidGroupException(
                    string.Format("{0}行目：無効なグループ名です。：{1}", lineNo, dn)));
                return false;
            }
            else if (!Util.ValidGroup(name))
            {
                ErrorInfo.W(new InvalidGroupException(
                    string.Format("{0}行目：グループ名に使用できない文字列が含まれています。：{1} ({2})", lineNo, name, dn)));

                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Used as a message carrier passed to ErrorInfo.W. It is not thrown in this code.
    /// </summary>
    internal class InvalidGroupException : Exception
    {
        public InvalidGroupException(string msg)
            : base(msg) { }

    }

    internal class InvalidUserException : Exception
    {
        public InvalidUserException(string msg)
            : base(msg) { }

    }



    //--------- ADUser ---------
    public class ADUser : ADData
    {
        /// <summary>
        /// ログイン可能かどうか
        /// </summary>
        public bool enable = true;
        /// <summary>
        /// ユーザID
        /// </summary>
        public string userId = "";
        /// <summary>
        /// メールアドレス
        /// </summary>
        public string mail = "";
        /// <summary>
        /// 姓
        /// </summary>
        public string familyName = "";
        /// <summary>
        /// 名
        /// </summary>
        public string firstName = "";
        /// <summary>
        /// 姓(かな)
        /// </summary>
        public string familyNameKana = "";
        /// <summary>
        /// 名(かな)
        /// </summary>
        public string firstNameKana = "";
        /// <summary>
        /// そのユーザが所属しているグループ
        /// </summary>
        public string[] memberOf = new string[0];

        /// <summary>
        /// Resets every text field to "" and memberOf to an empty array.
        /// </summary>
        public ADUser() :base()
        {
            dn = userId = mail = "";
            familyName = firstName = familyNameKana = firstNameKana = "";
            memberOf = new string[0];
        }

        /// <summary>
        /// attrMap must contain the keys userId, mail, familyName, firstName, familyNameKana and
        /// firstNameKana, or a KeyNotFoundException is thrown. A mapped column name that is absent
        /// from the header yields "".
        /// </summary>
        public ADUser(int lineNo, string[] fields, Dictionary<string, int> attrIndexMap, Dictionary<string,string> attrMap)
        {
            this.lineNo = lineNo;
            this.attrIndexMap = attrIndexMap;

            dn = GetDNColumn(fields);
            enable = GetEnableColumn(fields);
            userId = GetMappedColumnValue(fields, attrMap["userId"]);
            // When the ID comes from mail, only the text before the first '@' is kept. A value
            // with no '@' is kept whole.
            if(attrMap["userId"] == "mail")
                userId = new string(userId.TakeWhile(c => c != '@').ToArray());

            mail = GetMappedColumnValue(fields, attrMap["mail"]);
            familyName = GetMappedColumnValue(fields, attrMap["familyName"]);
            firstName = GetMappedColumnValue(fields, attrMap["firstName"]);
            familyNameKana = GetMappedColumnValue(fields, attrMap["familyNameKana"]);
            firstNameKana = GetMappedColumnValue(fields, attrMap["firstNameKana"]);

            memberOf = StringUtil.SplitMembers(GetMappedColumnValue(fields, "memberOf")).ToArray();
        }

        /// <summary>
        /// userId, mail, familyName and firstName are required, while the kana names may be empty.
        /// The ID character check runs only after the required fields are present.
        /// </summary>
        public bool IsValid()
        {
            if (userId == "" || mail == "" || familyName == "" || firstName == "")
            {
                ErrorInfo.W(new InvalidUserException(
                    string.Format("{0}行目：必須属性のないユーザです。：{1}", lineNo, dn)));

                return false;
            }
            else if (!Util.ValidUserId(userId))
            {
                ErrorInfo.W(new InvalidUserException(
                    string.Format("{0}行目：ユーザIDに使用できない文字列が含まれています。：{1} ({2})", lineNo, userId, dn)));

                return false;
            }

            return true;
        }

        /// <summary>
        /// A missing or non-numeric userAccountControl counts as enabled. Only the 0x0002 bit, the
        /// AD account-disabled flag, is tested. For example, "514" (512+2) gives false and "512"
        /// gives true.
        /// </summary>
        public bool GetEnableColumn(string[] fields)
        {
            string val = GetMappedColumnValue(fields, "userAccountControl");
            if (val == "")
                return true;

            int accountControl = 0;
            if (!int.TryParse(val, out accountControl))
                return true;

            if ((accountControl & 0x0002) != 0)
                return false;
            else
                return true;
        }


        /// <summary>
        /// This is an overload, not an override of object.Equals. It compares the six profile
        /// strings with exact, case-sensitive equality and ignores dn, enable and memberOf. A null
        /// pdUser throws NullReferenceException.
        /// </summary>
        public bool Equals(PDUser pdUser)
        {
            if (pdUser.userId != userId
                || pdUser.mail != mail
                || pdUser.familyName != familyName
                || pdUser.firstName != firstName
                || pdUser.familyNameKana != familyNameKana
                || pdUser.firstNameKana != firstNameKana)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts from the defaults built by PDUser.FromCorpPolicy and overwrites the identity
        /// fields and password. SetUserPolicy is applied last.
        /// </summary>
        public PDUser ToPDUser(string password, API.CorpPolicy corpPolicy, UserPolicy userPolicy)
        {
            var pdUser = PDUser.FromCorpPolicy(corpPolicy);

            pdUser.dn = dn;
            pdUser.userId = userId;
            pdUser.mail = mail;
            pdUser.familyName = familyName;
            pdUser.firstName = firstName;
            pdUser.familyNameKana = familyNameKana;
            pdUser.firstNameKana = firstNameKana;

            pdUser.password = password;
            pdUser.SetUserPolicy(userPolicy);
            return pdUser;
        }

        /// <summary>
        /// Modifies the passed PDUser in place and returns that same instance.
        /// </summary>
        public PDUser ToPDUser(PDUser pdUser)
        {
            pdUser.SetUser(this);
            return pdUser;
        }
    }
}
