/*
 * Holds the connection settings for one server account: URL, corp ID, admin ID and an admin
 * password kept only in encrypted form. Instances are built from defaults, copied from another
 * instance, or filled from a dynamic JSON object.
 */
namespace AD_Tool.Config
{
    /// <summary>
    /// Primedriveのサーバ
    /// </summary>
    public class PDServer
    {
        public string url { set; get; }//ドメイン
        public string corpId { set; get; }//corpId
        public string adminId { set; get; }//管理者ID

        public string _enc_password { set; get; }// 管理者パスワード(暗号化されています)

        public PDServer()
        {
            url = "https://primedrive.jp";
            // Empty strings mark a field as unset, which is what IsValid tests for.
            adminId = corpId = _enc_password = "";
        }

        public PDServer(PDServer pdServer):this()
        {
            // A null source leaves the defaults set by this().
            if(pdServer == null)
            {
                return;
            }
            url = pdServer.url;
            corpId = pdServer.corpId;
            adminId = pdServer.adminId;
            _enc_password = pdServer._enc_password;
        }

        public PDServer(dynamic json)
            : this()
        {
            // Each member is copied only when its check returns true, so missing keys keep the
            // defaults.
            if (json.url())
            {
                url = json.url;
            }
            if (json.corpId())
            {
                corpId = json.corpId;
            }
            if (json.adminId())
            {
                adminId = json.adminId;
            }
            if (json._enc_password())
            {
                _enc_password = json._enc_password;
            }
        }


        /// <summary>
        /// 入力値が正しいか判定する
        /// </summary>
        /// <returns>結果</returns>
        public bool IsValid()
        {
            // A freshly constructed instance fails here because corpId, adminId and the password
            // start empty.
            if (url == "" || corpId == "" || adminId == "" || _enc_password == "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// パスワード暗号化
        /// </summary>
        /// <param name="text">平文</param>
        public void SetPassword(string text)
        {
            // Only the ciphertext is stored.
            _enc_password = AD_Util.Encrypt.EncryptText(text);
        }

        /// <summary>
        /// パスワード復号
        /// </summary>
        /// <returns>パスワード平文</returns>
        public string GetPassword()
        {
            // Decrypts on every call.
            return AD_Util.Encrypt.DecryptText(_enc_password);
        }
    }
}
