/*
 * Holds one user's account settings as string codes and moves them between the export CSV, the
 * stored database row, directory user data and policy objects. The nested classes supply the codes
 * the fields take, and Key names the Users table columns. The database row leaves out the password
 * and proc code and keeps IP ranges as one comma-joined string that is split back into a list on
 * read. Equality and hashing both go through the database string, so two users that differ only in
 * password or proc compare equal.
 */
using AD_Tool.AD_Util;
using AD_Tool.API;
using AD_Tool.Common;
using AD_Tool.ExportDB.Csv.User;
using NLog;
using System;
using System.Collections.Generic;

namespace AD_Tool.ExportDB
{
    public class PDUser
    {
        /// <summary>
        /// Codes held in proc; every new user starts at None.
        /// </summary>
        public class Proc
        {
            public static string Add = "11";
            public static string Update = "12";
            public static string Delete = "13";
            public static string None = "99";
            public static string AddIP = "31";
            public static string DelIP = "33";
        }
        /// <summary>
        /// Codes for the role field; a new user gets General.
        /// </summary>
        public class Role
        {
            public static string Unknown = "0";
            public static string Admin = "1";
            public static string SubAdmin = "2";
            public static string General = "3";
            public static string Contractor = "4";
        }
        /// <summary>
        /// Codes for statusLock; a new user starts as Using.
        /// </summary>
        public class Status
        {
            public static string Using = "0";
            public static string Locked = "1";
            public static string EmergencyLocked = "2";
        }
        /// <summary>
        /// Values for the 0/1 flag fields.
        /// </summary>
        public class Select
        {
            public static string Enable = "1";
            public static string Disable = "0";

            /// <summary>
            /// Maps a bool to the flag string: true gives "1", false gives "0".
            /// </summary>
            public static string Parse(bool value)
            {
                if (value)
                {
                    return Enable;
                }
                else
                {
                    return Disable;
                }
            }
        }
        /// <summary>
        /// Adds a third value, Force = "2", beside the plain flag values.
        /// </summary>
        public class WorkFlow
        {
            public static string Enable = "1";
            public static string Disable = "0";
            public static string Force = "2";
        }
        public class Lang
        {
            public static string ja = "ja";
            public static string en = "en";
        }
        /// <summary>
        /// Unit strings paired with capacity; a new user has capacity "0" in MB.
        /// </summary>
        public class CapacityUnit
        {
            public static string MB = "MB";
            public static string GB = "GB";
            public static string TB = "TB";
        }
        /// <summary>
        /// Codes for localMailType; Outlook ("1") is the default.
        /// </summary>
        public class MailType
        {
            public static string Outlook = "1";
            public static string WindowsMail = "2";
            public static string Outlook2007 = "3";
            public static string MacOSMail = "4";
            public static string Thunderbird = "5";
        }
        /// <summary>
        /// Codes for ipAddressAssign; new users default to CorpPolicy ("2").
        /// </summary>
        public class IPAddressAssign
        {
            public static string CorpPolicy = "2";
            public static string UserPolicy = "1";
            public static string Disable = "0";
        }

        /// <summary>
        /// Users テーブルの列名
        /// </summary>
        public static class Key
        {
            public const string UserId = "userId";
            public const string Password = "password";
            public const string FamilyName = "familyName";
            public const string FirstName = "firstName";
            public const string FamilyNameKana = "familyNameKana";
            public const string FirstNameKana = "firstNameKana";
            public const string Mail = "mail";
            public const string Role = "role";
            public const string WorkFlowAcknowledger = "workFlowAcknowledger";
            public const string StatusLock = "statusLock";
            public const string UseLang = "useLang";
            public const string SelectFolderCapacity = "selectFolderCapacity";
            public const string Capacity = "capacity";
            public const string CapacityUnit = "capacityUnit";
            public const string PkiAuthentication = "pkiAuthentication";
            public const string PkiPasswordAuthentication = "pkiPasswordAuthentication";
            public const string UseAccessKey = "useAccessKey";
            public const string UseAccessKeySignature = "useAccessKeySignature";
            public const string UseAccessKeyPassword = "useAccessKeyPassword";
            public const string MobileMailAttachmentAllowed = "mobileMailAttachmentAllowed";
            public const string MobileOpenOtherAllowed = "mobileOpenOtherAllowed";
            public const string UseSendbackKey = "useSendbackKey";
            public const string UseWorkFlow = "useWorkFlow";
            public const string UseDeviceWeb = "useDeviceWeb";
            public const string UseDeviceIphone = "useDeviceIphone";
            public const string UseDeviceIpad = "useDeviceIpad";
            public const string LocalMailType = "localMailType";
            public const string IpAddressAssign = "ipAddressAssign";
            public const string IpAddressRanges = "ipAddressRanges";
            public const string Comment = "comment";
            public const string UseDeviceAndroid = "useDeviceAndroid";
            public const string UseDeviceDTA = "useDeviceDTA";
            public const string MobileUploadToSharedFromOtherAllowed = "mobileUploadToSharedFromOtherAllowed";
            /// <summary>
            /// PDGroup.Key.DN reuses this name, so both tables share the same DN column name.
            /// </summary>
            public const string DN = "dn";
            public const string EnableHomeFiletimeLimitPolicy = "enableHomeFiletimeLimitPolicy";
            public const string RequiredAccessKeyDownloadPassword = "requiredAccessKeyDownloadPassword";
            public const string PreviewOnly = "previewOnly";
        }

        public class SyncState
        {
            public static string None = "0";
            public static string Synced = "1";
        }

        /// <summary>
        /// Every field except ipAddressRanges is a string code; the initializers give a blank user
        /// its default settings, for example access key on and workflow off.
        /// </summary>
        public string proc = Proc.None;

        public string userId = "";
        public string password = "";
        public string familyName = "";
        public string firstName = "";
        public string familyNameKana = "";
        public string firstNameKana = "";
        public string mail = "";
        public string role = Role.General;
        public string workFlowAcknowledger = Select.Disable;
        public string statusLock = Status.Using;
        public string useLang = Lang.ja;


        public string selectFolderCapacity = Select.Disable;
        public string capacity = "0";
        public string capacityUnit = CapacityUnit.MB;
        public string pkiAuthentication = Select.Disable;
        public string pkiPasswordAuthentication = Select.Disable;
        public string useAccessKey = Select.Enable;
        public string useAccessKeySignature = Select.Disable;
        public string useAccessKeyPassword = Select.Disable;
        public string requiredAccessKeyDownloadPassword = Select.Disable;
        public string previewOnly = Select.Disable;
        public string mobileMailAttachmentAllowed = Select.Enable;
        public string mobileOpenOtherAllowed = Select.Enable;
        public string useSendbackKey = Select.Enable;
        public string useWorkFlow = Select.Disable;
        public string useDeviceWeb = Select.Enable;
        public string useDeviceIphone = Select.Enable;
        public string useDeviceIpad = Select.Enable;
        public string localMailType = MailType.Outlook;
        public string ipAddressAssign = IPAddressAssign.CorpPolicy;
        /// <summary>
        /// Kept as a list in memory, stored as one comma-joined string, and left blank in both CSV
        /// outputs.
        /// </summary>
        public List<string> ipAddressRanges = new List<string>();
        public string comment = "";
        public string useDeviceAndroid = Select.Enable;
        public string useDeviceDTA = Select.Enable;
        public string mobileUploadToSharedFromOtherAllowed = Select.Disable;

        public string enableHomeFiletimeLimitPolicy = Select.Disable;



        /// <summary>
        /// Carried by the database row and SetUser only; neither CSV output has a DN column.
        /// </summary>
        public string dn = "";

        public PDUser()
        {
            this.role = Role.General;
            this.statusLock = Status.Using;
            this.ipAddressAssign = IPAddressAssign.CorpPolicy;
        }

        /// <summary>
        /// Language and PKI come straight from the company policy. When useFileServer is true,
        /// seven flags (access key, Outlook attachment, open-in-other-app, sendback key and the
        /// iPad, iPhone and Android devices) become "0", otherwise "1". The shared-folder upload
        /// flag is set to an empty string rather than a 0/1 code, and every other field keeps its
        /// default.
        /// </summary>
        public static PDUser FromCorpPolicy(CorpPolicy corpPolicy)
        {
            PDUser user = new PDUser();

            user.pkiAuthentication = corpPolicy.pkiAuthentication;

            user.useLang = corpPolicy.useLang;
            user.useAccessKey = (corpPolicy.useFileServer ? PDUser.Select.Disable : PDUser.Select.Enable);
            user.mobileMailAttachmentAllowed = (corpPolicy.useFileServer ? PDUser.Select.Disable : PDUser.Select.Enable);
            user.mobileOpenOtherAllowed = (corpPolicy.useFileServer ? PDUser.Select.Disable : PDUser.Select.Enable);
            user.useSendbackKey = (corpPolicy.useFileServer ? PDUser.Select.Disable : PDUser.Select.Enable);
            user.useDeviceIpad = (corpPolicy.useFileServer ? PDUser.Select.Disable : PDUser.Select.Enable);
            user.useDeviceIphone = (corpPolicy.useFileServer ? PDUser.Select.Disable : PDUser.Select.Enable);
            user.useDeviceAndroid = (corpPolicy.useFileServer ? PDUser.Select.Disable : PDUser.Select.Enable);
            user.mobileUploadToSharedFromOtherAllowed = "";

            user.enableHomeFiletimeLimitPolicy = corpPolicy.enableHomeFiletimeLimitPolicy ? Select.Enable : Select.Disable;

            return user;
        }

        /// <summary>
        /// Needs exactly 38 columns: index 0 is proc and indexes 1 to 37 follow the order
        /// ToDBString writes, with signature before password lock at 18 and 19. Any other count
        /// throws with the count and the row text. Because ToDBString stores an empty password
        /// column, a user read back this way has password "".
        /// </summary>
        public static PDUser FromDataBase(string[] fields)
        {

            if (fields.Length != 38)
            {
                throw new Exception(string.Format("不明なフォーマットです。({0})：{1}", fields.Length, Util.ToCSVString(fields)));
            }

            PDUser user = new PDUser
            {
                proc = fields[0],                //処理コード
                userId = fields[1],              //ユーザ名
                password = fields[2],            //パスワード
                familyName = fields[3],          //姓
                firstName = fields[4],           //名
                familyNameKana = fields[5],      //姓（カナ）
                firstNameKana = fields[6],       //名（カナ）
                mail = fields[7],                //メールアドレス
                role = fields[8],                //ロール
                workFlowAcknowledger = fields[9],//ワークフロー承認者
                statusLock = fields[10],         //アカウント状態
                useLang = fields[11],            //ブラウザメニュー言語

                selectFolderCapacity = fields[12],       //個人領域に容量制限を設けない(0=設ける, 1=設けない)
                capacity = fields[13],           //最大容量
                capacityUnit = fields[14],       //最大容量単位

                pkiAuthentication = fields[15],                 //証明書認証 1:する 0:しない（既定値:0）
                pkiPasswordAuthentication = fields[16],         //証明書認証とパスワード認証を併用する 1:する 0:しない
                useAccessKey = fields[17],                      //アクセスキーを使用する 1:使用する 0:使用しない（既定値:1）                 
                useAccessKeySignature = fields[18],             //アクセスキーによる署名を必須にする 1:必須 0:不要（既定値:0）
                useAccessKeyPassword = fields[19],              //アクセスキーによるパスワードロックを必須にする 1:必須 0:不要（既定値:0）

                mobileMailAttachmentAllowed = fields[20],       //Microsoft Outlookの添付ファイルの保存を許可する 1:許可する 0:許可しない（既定値:0）
                mobileOpenOtherAllowed = fields[21],            //「他のアプリケーションで開く」ボタンの表示を許可する 1:許可する 0:許可しない（既定値:0）
                useSendbackKey = fields[22],                    //差戻しキーを使用する 1:使用する 0:使用しない（既定値:0）

                useWorkFlow = fields[23],                       //ワークフローを使用する 1：使用する 0：使用しない（既定値:0）

                useDeviceWeb = fields[24],                      //WEBブラウザを利用許可 1:許可する 0:許可しない（既定値:0）
                useDeviceIphone = fields[25],                   //Secure Accessを利用許可 1:許可する 0:許可しない（既定値:0）
                useDeviceIpad = fields[26],                     //Desktop アプリを利用許可 1:許可する 0:許可しない（既定値:0）
                localMailType = fields[27],                     //メーラー設定 1:Outlook 2:OutlookExpress（既定値:0）

                ipAddressAssign = fields[28],                   //IPアドレス制限 1:ユーザ  2:企業ポリシー  0:なし（既定値:0）
                ipAddressRanges = ParseIPAddressRanges(fields[29]), //IPアドレス範囲指定

                comment = fields[30],                    //コメント

                useDeviceDTA = fields[31],                      //Secure Access Agent を利用 1:する 0:しない（既定値:0）
                useDeviceAndroid = fields[32],                  //Android アプリを利用　 1:する 0:しない（既定値:0）
                mobileUploadToSharedFromOtherAllowed = fields[33],  //他のアプリケーションから共有フォルダへのアップロードを許可する

                dn = fields[34],                       //識別名

                enableHomeFiletimeLimitPolicy = fields[35],

                requiredAccessKeyDownloadPassword = fields[36],
                previewOnly = fields[37]

            };

            return user;

        }

        /// <summary>
        /// An empty string gives an empty list; otherwise the text is split on commas with no
        /// trimming, so "A,B" gives [A, B] and "A," gives [A, ""].
        /// </summary>
        private static List<string> ParseIPAddressRanges(string ranges)
        {
            if (ranges == "")
            {
                return new List<string>();
            }
            else
            {
                return new List<string>(ranges.Split(','));
            }
        }

        /// <summary>
        /// Delegates to the converter PDUserCsvFactory picks for this row; the 31- and 34-column
        /// converters in Csv.User each accept only their exact length through CanConvert.
        /// </summary>
        public static PDUser FromExportCsv(string[] csv)
        {
            return PDUserCsvFactory.GetInstance(csv).FromExportCsv(csv);
        }

        /// <summary>
        /// MemberwiseClone copies field references, so the copy and the original share one
        /// ipAddressRanges list: addIPAddress or delIPAddress on either changes both. The string
        /// fields stay independent because strings are immutable.
        /// </summary>
        public PDUser ShallowCopy()
        {
            return (PDUser)this.MemberwiseClone();
        }

        /// <summary>
        /// Copies only the identity fields that Equals(ADUser) compares, plus dn; policy settings,
        /// password and proc stay as they were.
        /// </summary>
        public void SetUser(ADUser adUser)
        {
            userId = adUser.userId;
            mail = adUser.mail;
            familyName = adUser.familyName;
            firstName = adUser.firstName;
            familyNameKana = adUser.familyNameKana;
            firstNameKana = adUser.firstNameKana;

            this.dn = adUser.dn;
        }

        /// <summary>
        /// Overwrites the policy-driven settings; identity fields, dn, proc, password,
        /// ipAddressAssign and ipAddressRanges are untouched. Because SetUser writes a separate set
        /// of fields, the two methods can be applied in either order.
        /// </summary>
        public void SetUserPolicy(Config.UserPolicy userPolicy)
        {
            role = userPolicy.role;

            //アカウント状態
            workFlowAcknowledger = userPolicy.workFlowAcknowledger;
            statusLock = userPolicy.statusLock;
            useLang = userPolicy.useLang;

            selectFolderCapacity = userPolicy.selectFolderCapacity;
            capacity = userPolicy.capacity;
            capacityUnit = userPolicy.capacityUnit;
            comment = userPolicy.comment;

            //認証にIP制限を設定
            //記録しない

            //認証/アクセスキー
            pkiAuthentication = userPolicy.pkiAuthentication;
            pkiPasswordAuthentication = userPolicy.pkiPasswordAuthentication;
            useAccessKey = userPolicy.useAccessKey;

            useAccessKeyPassword = userPolicy.useAccessKeyPassword;
            useAccessKeySignature = userPolicy.useAccessKeySignature;
            requiredAccessKeyDownloadPassword = userPolicy.requiredAccessKeyDownloadPassword;

            previewOnly = userPolicy.previewOnly;

            //オプション機能
            useWorkFlow = userPolicy.useWorkFlow;

            useSendbackKey = userPolicy.useSendbackKey;   

            //Termina
            mobileMailAttachmentAllowed = userPolicy.mobileMailAttachmentAllowed;
            mobileOpenOtherAllowed = userPolicy.mobileOpenOtherAllowed;
            mobileUploadToSharedFromOtherAllowed = userPolicy.mobileUploadToSharedFromOtherAllowed;

            //アプリケーションとメール設定
            useDeviceWeb = userPolicy.useDeviceWeb;
            useDeviceDTA = userPolicy.useDeviceDTA;
            useDeviceIphone = userPolicy.useDeviceIphone;
            useDeviceIpad = userPolicy.useDeviceIpad;
            useDeviceAndroid = userPolicy.useDeviceAndroid;
            localMailType = userPolicy.localMailType;

            enableHomeFiletimeLimitPolicy = userPolicy.enableHomeFiletimeLimitPolicy;
        }

        /// <summary>
        /// Adds the range only if it is not already present, so repeated calls leave a single copy.
        /// </summary>
        public void addIPAddress(string ip)
        {
            if (ipAddressRanges.Contains(ip))
            {
                return;
            }

            ipAddressRanges.Add(ip);
        }

        /// <summary>
        /// Remove deletes only the first occurrence; a list split from a stored string with
        /// duplicates keeps the later copies.
        /// </summary>
        public void delIPAddress(string ip)
        {
            if (ipAddressRanges.Contains(ip))
            {
                ipAddressRanges.Remove(ip);
            }
        }

        /// <summary>
        /// Writes 37 columns whose first 34 follow the layout the 34-column reader expects, with
        /// password lock before signature at 18 and 19 and the IP range column (29) always blank.
        /// The home file-time limit, download-password and preview-only flags follow. The real
        /// password is written; ToPasswordMaskCsvString is the variant that hides it.
        /// </summary>
        public override string ToString()
        {
            return Util.ToCSVString(new string[] {

                proc,

                userId, 
                password, 
                familyName,
                firstName, 
                familyNameKana, 
                firstNameKana, 
                mail,
                role, 
                workFlowAcknowledger, 
                statusLock, 
                useLang,

                selectFolderCapacity,
                capacity,
                capacityUnit,
                pkiAuthentication,
                pkiPasswordAuthentication,
                useAccessKey,
                useAccessKeyPassword, 
                useAccessKeySignature,
                mobileMailAttachmentAllowed,
                mobileOpenOtherAllowed,
                useSendbackKey,
                useWorkFlow, 
                useDeviceWeb, 
                useDeviceIphone, 
                useDeviceIpad, 
                localMailType,
                ipAddressAssign,
                "",
                comment,

                useDeviceDTA,
                useDeviceAndroid,
                mobileUploadToSharedFromOtherAllowed,

                enableHomeFiletimeLimitPolicy,

                requiredAccessKeyDownloadPassword,
                previewOnly,
            });
        }

        /// <summary>
        /// Same columns as ToString except the password column is the fixed text "****", so the
        /// output never contains the password value.
        /// </summary>
        public string ToPasswordMaskCsvString()
        {
            return Util.ToCSVString(new string[] {

                proc,

                userId,
                "****",
                familyName,
                firstName,
                familyNameKana,
                firstNameKana,
                mail,
                role,
                workFlowAcknowledger,
                statusLock,
                useLang,

                selectFolderCapacity,
                capacity,
                capacityUnit,
                pkiAuthentication,
                pkiPasswordAuthentication,
                useAccessKey,
                useAccessKeyPassword,
                useAccessKeySignature,
                mobileMailAttachmentAllowed,
                mobileOpenOtherAllowed,
                useSendbackKey,
                useWorkFlow,
                useDeviceWeb,
                useDeviceIphone,
                useDeviceIpad,
                localMailType,
                ipAddressAssign,
                "",
                comment,

                useDeviceDTA,
                useDeviceAndroid,
                mobileUploadToSharedFromOtherAllowed,

                enableHomeFiletimeLimitPolicy,

                requiredAccessKeyDownloadPassword,
                previewOnly,
            });
        }

        /// <summary>
        /// Builds the 37-column stored row: no proc column, an empty password column, signature
        /// before password lock (the reverse of the CSV order), comma-joined IP ranges and dn.
        /// FromDataBase expects this same order after a leading proc column.
        /// </summary>
        public string ToDBString()
        {
            return Util.ToDBString(new string[] {
                userId,
                "",
                familyName,
                firstName,
                familyNameKana,
                firstNameKana,
                mail,
                role,
                workFlowAcknowledger,
                statusLock,
                useLang,

                selectFolderCapacity,
                capacity,
                capacityUnit,
                pkiAuthentication,
                pkiPasswordAuthentication,
                useAccessKey,
                useAccessKeySignature,
                useAccessKeyPassword,
                mobileMailAttachmentAllowed,
                mobileOpenOtherAllowed,

                useSendbackKey,
                useWorkFlow,
                useDeviceWeb,
                useDeviceIphone,
                useDeviceIpad,
                localMailType,

                ipAddressAssign,
                getIPAddressRanges(),
                comment,

                useDeviceDTA,
                useDeviceAndroid,
                mobileUploadToSharedFromOtherAllowed,

                dn,

                enableHomeFiletimeLimitPolicy,

                requiredAccessKeyDownloadPassword,
                previewOnly,

            });
        }

        /// <summary>
        /// Adds a comma only before the second and later items: [A, B] gives "A,B" and an empty
        /// list gives "", which ParseIPAddressRanges splits back into the same list.
        /// </summary>
        private string getIPAddressRanges()
        {
            string ipAdressRanges = "";
            foreach (string ip in this.ipAddressRanges)
            {
                if (ipAdressRanges != "")
                {
                    ipAdressRanges += ",";

                }

                ipAdressRanges += ip;
            }

            return ipAdressRanges;
        }

        /// <summary>
        /// Compares only userId, mail and the four name fields, the values SetUser copies; dn and
        /// all settings are ignored, so a user whose policy changed still equals its directory
        /// entry.
        /// </summary>
        public bool Equals(ADUser adUser)
        {
            if (this.userId != adUser.userId) { return false; }
            if (this.mail != adUser.mail) { return false; }
            if (this.familyName != adUser.familyName) { return false; }
            if (this.firstName != adUser.firstName) { return false; }
            if (this.familyNameKana != adUser.familyNameKana) { return false; }
            if (this.firstNameKana != adUser.firstNameKana) { return false; }

            return true;
        }

        /// <summary>
        /// Other types and null fall back to object.Equals, which compares references. Two PDUsers
        /// are equal when their stored rows match, so proc and password are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            PDUser user = obj as PDUser;
            if (user != null)
            {
                return (this.ToDBString() == user.ToDBString());
            }

            return base.Equals(obj);
        }
        /// <summary>
        /// Hashes the same string Equals compares; changing any stored field after the user is put
        /// in a hash set or dictionary changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToDBString().GetHashCode();
        }

    }
}
