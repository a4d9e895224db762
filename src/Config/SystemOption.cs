/*
 * Reads and writes the tool's option settings, kept as JSON in Global.OPTION_FILE. Load writes the
 * default file and returns field defaults when the file is absent. Otherwise it parses the file
 * with DynamicJson, and the constructor copies each key that is present. If any of the six keys is
 * missing, the constructor calls Save, which rewrites the file with all keys and current values.
 */
using AD_Tool.Common;
using Codeplex.Data;
using NLog;
using System;
using System.IO;
using System.Text;

namespace AD_Tool.Config
{
    public class SystemOption
    {
        public static class IdCheck
        {
            public const string Normal = "normal";
            public const string FR = "fr";
        }
        public static class ImportData
        {
            public const string Save = "save";
            public const string None = "none";
        }
        public static class UpdateMode
        {
            public const string All = "all";
            public const string Normal = "normal";
            public const string Lock = "lock";

        }
        public static class UserImport
        {
            public const string All = "all";
            public const string Add = "add";
            public const string Update = "update";

        }

        /// <summary>
        /// The match is exact and case-sensitive, so "FR" in the file leaves this false.
        /// </summary>
        public bool IsIdCheckAsFR { get => id_check == IdCheck.FR; }
        public bool IsImportDataAsSave { get => importdata == ImportData.Save; }

        //ユーザID名のチェック方法
        //・normal ... 通常　(デフォルト)
        //・fr ... FR向け
        private readonly string id_check = IdCheck.Normal;

        public int importMax = 1000; //取込み件数の最大
        public int importIntervalSec = 60;  //取込み検索間隔(秒)

        //・save ... エクスポート・インポートしたCSVを importdata フォルダに保存する
        //・none ... 保存しない (デフォルト)
        private readonly string importdata = ImportData.None;

        //・all ... 追加も更新も行う (デフォルト) 
        //・update ... 追加はしないが、更新を行う
        public string user_import = UserImport.All;

        //ユーザ更新時の更新方法
        public string update_mode = UpdateMode.All;


        public SystemOption() { }

        /// <summary>
        /// Copies only keys present in the parsed JSON and keeps field defaults for the rest.
        /// importMax is clamped to 1..3000, so 5000 becomes 3000 and 0 becomes 1. importIntervalSec
        /// is not range-checked.
        /// </summary>
        public SystemOption(dynamic json)
        {

            if (json == null) { return; }
            // Calling a key as a method on a DynamicJson object tests whether that key is defined.
            if (json.id_check()) { id_check = json.id_check; }
            //取込み検索最大件数
            if (json.importMax()) { importMax = Math.Max(1, Math.Min(3000, (int)json.importMax)); }
            //検索間隔(秒)
            if (json.importIntervalSec()) { importIntervalSec = (int)json.importIntervalSec; }
            if (json.importdata()) { importdata = json.importdata; }
            // Hyphenated keys cannot be C# member names, so IsDefined and the indexer are used.
            if (json.IsDefined("user-import")) { user_import = json["user-import"]; }
            if (json.IsDefined("update-mode")) { update_mode = json["update-mode"]; }

            // Rewriting the file here fills in the missing keys. A later Load then finds all six
            // keys and skips the write.
            if (!json.id_check() || !json.importMax()
                || !json.importIntervalSec() || !json.importdata()
                || !json.IsDefined("user-import") || !json.IsDefined("update-mode"))
            {
                Save();
            }
        }

        /// <summary>
        /// Holds the same values as the field initializers, so a new file matches a parameterless
        /// SystemOption.
        /// </summary>
        public static string[] defaultFile = new string[]{
               "{",
               "   \"id_check\":\"normal\",",
               "   \"importMax\":1000,",
               "   \"importIntervalSec\":60,",
               "   \"importdata\":\"none\",",
                "   \"user-import\":\"all\",",
                "   \"update-mode\":\"all\"",
                "}"
        };

        public static void CreateDefaultFile()
        {
            // Overwrites any existing file rather than appending.
            using (var sw = new StreamWriter(Global.OPTION_FILE, false, Encoding.UTF8))
            {
                foreach (var line in defaultFile)
                {
                    sw.WriteLine(line);
                }
            }
        }

        //設定ファイルを読み込む
        public static SystemOption Load()
        {
            var logger = LogManager.GetCurrentClassLogger();
            // A missing file is created, and defaults are returned without parsing.
            if (!File.Exists(Global.OPTION_FILE))
            {
                CreateDefaultFile();
                return new SystemOption();
            }

            string json = null;
            // The file's encoding is chosen by Util.GetEncoding, because Save may have written it
            // in UTF-8 or it may have been edited elsewhere.
            using (var sr = new StreamReader(Global.OPTION_FILE,  Util.GetEncoding(Global.OPTION_FILE)))
            {
                json = sr.ReadToEnd();
            }
            // Parse and constructor errors, including a failing Save, are logged with the raw text
            // and rethrown as one generic message. Read errors above are not caught.
            try
            {
                return new SystemOption(DynamicJson.Parse(json));
            }
            catch (Exception e)
            {
                logger.Error(e.ToString());
                logger.Error(json);
                throw new Exception("無効なオプション設定ファイルです。");
            }
        }

        public void Save()
        {
            // The braces are written outside the template, because string.Format would read a
            // literal brace as a placeholder.
            string[] Args = new string[]{
               "   \"id_check\":\"{0}\",",
               "   \"importMax\":{1},",
               "   \"importIntervalSec\":{2},",
               "   \"importdata\":\"{3}\",",
                "   \"user-import\":\"{4}\",",
                "   \"update-mode\":\"{5}\"",
           };

            using (var sw = new StreamWriter(Global.OPTION_FILE, false, Encoding.UTF8))
            {
                sw.WriteLine("{");
                // Placeholders {0}–{5} follow the object array order. The values are inserted
                // without JSON escaping.
                string txt = string.Format(string.Join(Environment.NewLine, Args),
                        new object[] {
                             id_check, importMax, importIntervalSec ,importdata,
                             user_import, update_mode,
                        });
                sw.WriteLine(txt);
                sw.WriteLine("}");
            }
        }
    }
}
