/*
 * Static helpers for the Windows Forms front end: message boxes that also log, quote-doubling for
 * CSV fields, text encoding detection from a file's byte-order mark, character checks for ids and
 * group names, and product, version and memory figures.
 */
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace AD_Tool.Common
{
    static class Util
    {
        private static Logger Log = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// Logs the whole exception, while the message box shows only its message.
        /// </summary>
        public static void ShowError(string title, Exception e)
        {
            Log.Error(e);
            MessageBox.Show(e.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }


        public static void ShowError(string message)
        {
            Log.Error(message);
            MessageBox.Show(message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }


        public static void ShowMessage(string message)
        {
            Log.Info(message);
            MessageBox.Show(message, "情報", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Quotes each field and doubles any inner quotes, so {a, b"c} gives "a","b""c".
        /// UnEscapeCSV undoes the doubling for a single field but neither splits nor removes the
        /// surrounding quotes.
        /// </summary>
        public static string ToCSVString(this string[] fields)
        {
            return string.Join(",", fields.Select(field => "\"" + EscapeCSV(field) + "\""));
        }

        public static string EscapeCSV(string field)
        {
            return field.Replace("\"", "\"\"");
        }

        public static string UnEscapeCSV(string field)
        {
            return field.Replace("\"\"", "\"");
        }

        /// <summary>
        /// Produces the same quoted form as ToCSVString.
        /// </summary>
        public static string ToDBString(string[] fields)
        {
            return string.Join(",", fields.Select(field => "\"" + Escape(field) + "\""));
        }

        public static string Escape(string val)
        {
            return val.Replace("\"", "\"\"");
        }

        /// <summary>
        /// ファイル先頭のバイナリからEncodingを推定
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        public static Encoding GetEncoding(string filePath)
        {
            // Reads up to 32 bytes, but only the first three are inspected. Files without a
            // recognised byte-order mark, empty ones included, fall back to Shift_JIS, so UTF-8
            // without a mark is read as Shift_JIS.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                byte[] bom = new byte[32];
                int len = fs.Read(bom, 0, bom.Length);

                //ファイルが2バイト未満の場合はShiftJISとして扱う
                if (len < 2) { return Encoding.GetEncoding("Shift_JIS"); }

                //UTF-16 LE
                if (bom[0] == 0xff && bom[1] == 0xfe) { return Encoding.GetEncoding("UTF-16"); }
                //UTF-16 BE
                if (bom[0] == 0xfe && bom[1] == 0xff) { return Encoding.GetEncoding("UnicodeFFFE"); }

                //ファイルが3バイト未満の場合はShiftJISとして扱う
                if (len < 3) { return Encoding.GetEncoding("Shift_JIS"); }

                // UTF-8 (BOM付き)
                if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf)
                {
                    return Encoding.GetEncoding("UTF-8");
                }

                //上記以外はShiftJISとして処理
                return Encoding.GetEncoding("Shift_JIS");
            }
        }

        public static void ExistsFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new Exception("ファイルが存在しません。：" + filePath);
            }
        }

        /// <summary>
        /// Uppercases only these exact lowercase prefixes, wherever they occur in the string,
        /// including inside attribute values. Mixed-case forms such as Cn= pass through unchanged.
        /// </summary>
        public static string DN(string dn)
        {
            dn = dn.Replace("cn=", "CN=");
            dn = dn.Replace("dc=", "DC=");
            dn = dn.Replace("ou=", "OU=");
            return dn;
        }

        /// <summary>
        /// Returns true when no listed character occurs, so an empty id passes.
        /// </summary>
        public static bool ValidUserId(string userId)
        {
            // invalid userid char : ! " # $ % & ' ( ) = ~ | ` { + * } < > ? , / \ ; : ] [ ^
            string invalid = @"!""#$%&'()=~|`{+*}<>?,/\;:][^";
            return userId.All(c => !invalid.Contains(c));
        }

        public static bool ValidGroup(string name)
        {
            // invalid group char : <
            string invalid = @"<";
            return name.All(c => !invalid.Contains(c));
        }

        public static string GenToken()
        {
            byte[] buf = new byte[8];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(buf);
            }
            // Keeps the top 53 bits of a random 64-bit value and divides by 2^53, giving a double
            // in [0, 1) that is exactly representable. The string form follows the current
            // culture.
            double value = (BitConverter.ToUInt64(buf, 0) >> 11) / (double)(1UL << 53);
            return value.ToString();
        }

        public static string GetProductName()
        {
            return Application.ProductName;
        }

        public static string GetVersion()
        {
            var version = Application.ProductVersion;
            return version.Substring(0, version.LastIndexOf("."));
        }

        public static string GetCopyRight()
        {
            var attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
        }

        public static long UsingMemMB()
        {
            var us = Process.GetCurrentProcess().WorkingSet64;
            // Integer division truncates, so a working set of 10.9 MB reports 10.
            return us / 1024 / 1024;
        }
    }
}
