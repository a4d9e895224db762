/*
 * Encrypts and decrypts text with AES, deriving the key and IV from a static password through
 * PBKDF2, and returns Base64 strings. FRUserFilter lowercases user IDs unless they appear in a
 * check-list file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;


namespace AD_Tool.AD_Util
{
    public class Encrypt
    {
        /// <summary>
        /// Shared by EncryptText and DecryptText. Text encrypted under one value can only be
        /// decrypted while the field still holds that same value.
        /// </summary>
        public static  string password = "ENCRYPTION_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// UTF-8 bytes are encrypted and then Base64-encoded. Null or empty input returns ""
        /// without encrypting.
        /// </summary>
        public static string EncryptText(string text)
        {
            if (text == null || text == "")
                return "";

            var aes = NewAES(password);
            var encryptor = aes.CreateEncryptor();
            byte[] srcBytes = Encoding.UTF8.GetBytes(text);
            byte[] destBytes = encryptor.TransformFinalBlock(srcBytes, 0, srcBytes.Length);
            encryptor.Dispose();

            return Convert.ToBase64String(destBytes);
        }

        /// <summary>
        /// Reverses EncryptText. Input that is not Base64 throws FormatException, and data
        /// encrypted with a different key normally fails with a CryptographicException.
        /// </summary>
        public static string DecryptText(string text)
        {
            if (text == null || text == "")
                return "";

            var aes = NewAES(password);
            var decryptor = aes.CreateDecryptor();
            byte[] srcBytes = Convert.FromBase64String(text);
            byte[] destBytes = decryptor.TransformFinalBlock(srcBytes, 0, srcBytes.Length);
            decryptor.Dispose();

            return Encoding.UTF8.GetString(destBytes);
        }

        /// <summary>
        /// A fresh deriver is created on every call, so the same password always yields the same
        /// key and IV. That is what lets DecryptText undo EncryptText. The first 32 derived bytes
        /// become the key and the next 16 the IV, so the two property assignments must stay in this
        /// order.
        /// </summary>
        public static AesManaged NewAES(string password)
        {
            // AES暗号化サービス・プロバイダを作成
            var salt = Encoding.UTF8.GetBytes("salting_sample");
            var pbkdf2 = new Rfc2898DeriveBytes(password, salt);
            var aes = new AesManaged()
            {
                KeySize = 256,
                Key = pbkdf2.GetBytes(32),
                BlockSize = 128,
                IV = pbkdf2.GetBytes(16)
            };

            return aes;
        }
    }


    /// <summary>
    /// Lowercases user IDs, except IDs listed in the check-list file, which keep their case.
    /// </summary>
    internal class FRUserFilter
    {
        private static string CHECK_LIST = "checklist.txt";

        private HashSet<string> checkHash;

        /// <summary>
        /// The list is loaded once per instance, from a relative path, so it is resolved against
        /// the current directory.
        /// </summary>
        public FRUserFilter()
        {
            checkHash = LoadCheckList(CHECK_LIST);
        }

        private HashSet<string> LoadCheckList(string filePath)
        {
            HashSet<string> hash = new HashSet<string>();

            if (!System.IO.File.Exists(CHECK_LIST))
                return hash;

            using (var sr = new System.IO.StreamReader(filePath, Common.Util.GetEncoding(filePath)))
            {
                while (!sr.EndOfStream)
                {
                    var line = sr.ReadLine();
                    // Blank lines are skipped. Lines are not trimmed, so surrounding spaces become
                    // part of the entry.
                    if (line != "")
                    {
                        hash.Add(line);
                    }
                }
            }

            return hash;
        }

        public string Convert(string userId)
        {
            // Case-sensitive membership test on the ID exactly as given.
            if (checkHash.Contains(userId))
                return userId;

            return userId.ToLower();
        }
    }
}
