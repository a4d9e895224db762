/*
 * Maps logical user fields to directory attribute names and holds a stored initial password. Each
 * of the four main fields has a flag that chooses between a fixed attribute name and a custom one,
 * while the two kana fields have only custom names. Instances start from defaults and are then
 * filled by copying another instance or by reading a dynamic JSON object. CreateAttributeMap turns
 * these settings into a lookup keyed by field name. The password is kept only in the form that
 * Encrypt.EncryptText returns.
 */
using AD_Tool.AD_Util;
using System.Collections.Generic;

namespace AD_Tool.Config
{
    public class ADAttrMap
    {
        public bool userIdDefault { get; set; }
        public string userId { get; set; }
        public bool mailDefault { get; set; }
        public string mail { get; set; }
        public bool familyNameDefault { get; set; }
        public string familyName { get; set; }
        public bool firstNameDefault { get; set; }
        public string firstName { get; set; }
        public string familyNameKana { get; set; }
        public string firstNameKana { get; set; }
        public string _enc_init_password { get; set; }

        public ADAttrMap()
        {
            // All four flags start true, so a fresh map uses the fixed attribute names and needs
            // no custom names.
            familyNameDefault = firstNameDefault = mailDefault = userIdDefault = true;
            familyNameKana = firstNameKana = firstName = familyName = mail = userId = "";
            _enc_init_password = "";
        }

        public ADAttrMap(ADAttrMap adAttrMap) : this()
        {
            // A null source keeps the defaults set by this() instead of throwing.
            if (adAttrMap == null) { return; }
            userIdDefault = adAttrMap.userIdDefault;
            userId = adAttrMap.userId;
            mailDefault = adAttrMap.mailDefault;
            mail = adAttrMap.mail;
            familyNameDefault = adAttrMap.familyNameDefault;
            familyName = adAttrMap.familyName;
            firstNameDefault = adAttrMap.firstNameDefault;
            firstName = adAttrMap.firstName;
            familyNameKana = adAttrMap.familyNameKana;
            firstNameKana = adAttrMap.firstNameKana;
            _enc_init_password = adAttrMap._enc_init_password;
        }

        public ADAttrMap(dynamic json) : this()
        {
            // Each property is assigned only when the call form on the same name returns true, so
            // keys missing from the JSON keep their defaults.
            if (json.userIdDefault()) { userIdDefault = json.userIdDefault; }
            if (json.userId()) { userId = json.userId; }
            if (json.mailDefault()) { mailDefault = json.mailDefault; }
            if (json.mail()) { mail = json.mail; }
            if (json.familyNameDefault()) { familyNameDefault = json.familyNameDefault; }
            if (json.familyName()) { familyName = json.familyName; }
            if (json.firstNameDefault()) { firstNameDefault = json.firstNameDefault; }
            if (json.firstName()) { firstName = json.firstName; }
            if (json.familyNameKana()) { familyNameKana = json.familyNameKana; }
            if (json.firstNameKana()) { firstNameKana = json.firstNameKana; }
            if (json._enc_init_password()) { _enc_init_password = json._enc_init_password; }
        }

        public Dictionary<string, string> CreateAttributeMap()
        {
            // A true flag picks the fixed name; with userIdDefault false and userId "employeeID",
            // the "userId" entry is "employeeID". The kana entries stay "" unless they were set.
            return new Dictionary<string, string>(){
                {"userId", userIdDefault ? "sAMAccountName" : userId},
                {"mail", mailDefault ? "mail" : mail},
                {"familyName", familyNameDefault ? "sn" : familyName},
                {"firstName", firstNameDefault ? "givenName" : firstName},
                {"familyNameKana", familyNameKana},
                {"firstNameKana", firstNameKana}
            };
        }

        public void SetInitPassword(string text)
        {
            // This replaces any earlier stored value; GetInitPassword passes this stored form to
            // Encrypt.DecryptText.
            _enc_init_password = Encrypt.EncryptText(text);
        }

        public string GetInitPassword()
        {
            return Encrypt.DecryptText(_enc_init_password);
        }
    }
}
