/*
 * Parses command-line arguments into run flags, and also holds helpers for backslash-escaped
 * directory text, the global constants together with the loaded system option, and a simple timer.
 * Option throws an exception in two cases: for -h, and when neither -e nor -i is given. In both
 * cases the exception message carries the help text.
 */
using NLog;
using System;
using System.Collections.Generic;

namespace AD_Tool.Common
{
    public class Option
    {
        protected Logger Log = NLog.LogManager.GetCurrentClassLogger();
        string Help = "\t-i [importCSV] | -e\n\t-i：PDインポート実行\n\t-e：エクスポートDB同期\n\t-h：ヘルプ表示";
        public bool isHelp = false;
        public bool exportDBSync = false;
        public bool import = false;
        public string importCSV = "";

        /// <summary>
        /// args[0] is skipped. After a key that takes no value (-e, -h, --test), the next argument
        /// starts a new key. After any other key, unknown ones included, the next argument becomes
        /// its value. For example, {"x", "-i", "a.csv", "-e"} gives -i = "a.csv" and -e = "".
        /// </summary>
        public Option(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();

            string optkey = "";
            for (int i = 1; i < args.Length; i++)
            {
                string arg = args[i];
                if (optkey == "" || optkey == "-e" || optkey == "-h" || optkey == "--test")
                {
                    // A repeated key throws, a second -i included.
                    if (options.ContainsKey(arg))
                    {
                        throw new Exception("コマンドが重複しています。:" + arg);
                    }
                    else
                    {
                        options.Add(arg, "");
                        optkey = arg;
                    }
                }
                else
                {
                    options[optkey] = arg;
                    optkey = "";
                }
            }

            isHelp = options.ContainsKey("-h");
            exportDBSync = options.ContainsKey("-e");
            import = options.ContainsKey("-i");
            // From here on, Global.DB_NAME returns the test database name whenever --test was
            // given.
            Global.TEST_MODE = options.ContainsKey("--test");

            // -h takes precedence: with -h the constructor throws before -i is checked.
            if (isHelp)
            {
                throw new Exception("コマンドオプション一覧\n" + Help);
            }
            if (import)
            {
                importCSV = options["-i"];
                // A trailing -i with no following argument keeps its empty value and is rejected
                // here.
                if (importCSV == "")
                {
                    throw new Exception("インポートCSVファイルが指定されていません。： -i");
                }
            }

            if (exportDBSync || import)
                return;

            throw new Exception("実行オプションが指定さていません。\n" + Help);
        }
    }

    /// <summary>
    /// Handles backslash escapes in directory data. tokens lists the two-character escapes
    /// recognised while splitting, and tokenMap turns each one into its plain character.
    /// </summary>
    public static class StringUtil
    {
        // エスケープ文字
        public static string[] tokens = { "\\\\", "\\\"", "\\#", "\\=", "\\+", "\\>", "\\<", "\\,", "\\;", "\\^" };
        // エスケーブ→文字変換
        public static Dictionary<string, string> tokenMap = new Dictionary<string, string>() {
            { "\\\"", "\"" }, { "\\#", "#" }, { "\\=", "=" }, { "\\+", "+" }, { "\\>", ">" }, { "\\<", "<" }, { "\\,", "," }, { "\\;", ";" }, {"\\^", "^" }, { "\\\\", "\\" }
        };

        /// <summary>
        /// Only collapses doubled backslashes; all other escapes stay as they are.
        /// </summary>
        public static string UnEscapeCSV(string text)
        {
            return text.Replace("\\\\", "\\");
        }


        /// <summary>
        /// Returns the escape in tokens that begins text, or null. Every token is a backslash
        /// followed by a different character, so at most one can match and their order does not
        /// change the result.
        /// </summary>
        public static string StartsToken(string text)
        {
            foreach (string token in tokens)
            {
                if (text.StartsWith(token))
                {
                    return token;
                }
            }
            return null;
        }

        /// <summary>
        /// クーテーションなしメンバーを分割してリストに格納する。複数メンバーはセミコロンで区切る。
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static List<string> SplitMembers(string text)
        {
            // For example, the text a\;b;c yields ["a;b", "c"]. The escape is copied whole, so its
            // semicolon does not split the text, and UnEscapeADData then drops the backslash. An
            // empty text yields one empty string, and a trailing ';' adds a final empty entry.
            List<string> ret = new List<string>();

            string temp = "";
            for (int j = 0; j < text.Length; j++)
            {
                string token;
                if ((token = StartsToken(text.Substring(j))) != null)
                {
                    temp += text.Substring(j, token.Length);
                    // Skips the token's second character, since the loop's own j++ advances only
                    // one.
                    j += token.Length - 1;
                }
                else if (text[j] == ';')
                {
                    ret.Add(UnEscapeADData(temp));
                    temp = "";
                }
                else
                {
                    temp += text[j];
                }
            }
            ret.Add(UnEscapeADData(temp));
            return ret;
        }

        /// <summary>
        /// ADから取得したテキストからトークン文字を取り除く
        /// </summary>
        public static string UnEscapeADData(string text)
        {
            string temp = text;
            // Each mapping is applied in turn over the whole string, in the dictionary's order.
            // The escaped backslash comes last, so a backslash it yields starts no other escape.
            foreach (var map in tokenMap)
            {
                temp = temp.Replace(map.Key, map.Value);
            }
            return temp;
        }

        /// <summary>
        /// ワイルドカードを含む文字列から正規表現を生成
        /// </summary>
        public static System.Text.RegularExpressions.Regex GetWildCardMatch(this string wildcard)
        {
            // Everything is escaped first so that only "*" (any run) and "?" (one character) act
            // as wildcards. The regex is anchored, so "a*b" becomes "^a.*?b$" and matches whole.
            wildcard = System.Text.RegularExpressions.Regex.Escape(wildcard);
            wildcard = wildcard.Replace(@"\*", ".*?").Replace(@"\?", ".");
            return new System.Text.RegularExpressions.Regex("^" + wildcard + "$");
        }
    }

    /// <summary>
    /// Holds shared constants and settings. The file names are relative, so they resolve against
    /// the current working directory.
    /// </summary>
    public static class Global
    {
        public const string LDAP_VBS            = "ad_export.vbs";
        public const string AD_EXPORT_CSV       = "adinfo.csv";
        public const string BATCH               = "ad_sync.bat";
        public const string AD_GET_FILTER_FILE  = "ad_filter.cfg";

        /// <summary>
        /// Returns the test database name while TEST_MODE is set. ORG_DB_NAME always holds the
        /// normal name.
        /// </summary>
        public static string DB_NAME { get { return TEST_MODE ? "export_test.db" : ORG_DB_NAME; } }
        public const string ORG_DB_NAME         = "export.db";

        public const string EXPORT_USER_CSV     = "export_user.csv";
        public const string EXPORT_GROUP_CSV    = "export_group.csv";

        public const string IMPORT_USER_CSV     = "import_user.csv";
        public const string IMPORT_GROUP_CSV    = "import_group.csv";
        public const string IMPORT_MEMBER_CSV   = "import_member.csv";

        public const string SETTING_FILE        = "setting.cfg";
        public const string OPTION_FILE         = "option.cfg";

        public const string BACKUP_DB_NAME      = "PrimeDrive_AD-Tool_export.db";
        public const string BACKUP_OPTION_FILE  = "PrimeDrive_AD-Tool_option.cfg";
        public const string BACKUP_SETTING_FILE = "PrimeDrive_AD-Tool_setting.cfg";

        public const string RESTORE_TEMP_FOLDER = ".Temp";

        public const string IMPORT_DATA_FOLDER  = "importdata";

        public const string PRIVENO_URL           = "https://staging.example";
        public const string DEV_URL             = "https://dev.service.example";
        public const string PD_URL              = "https://service.example";

        public static bool TEST_MODE            = false;

        /// <summary>
        /// Returns only the entry assembly's file name, without its folder.
        /// </summary>
        public static string APP_PATH           { get { return System.IO.Path.GetFileName(System.Reflection.Assembly.GetEntryAssembly().Location); } }

        /// <summary>
        /// Loaded once, when Global is first used. If loading throws, every later use of Global
        /// raises TypeInitializationException.
        /// </summary>
        public static Config.SystemOption systemOption = Config.SystemOption.Load();
    }

    /// <summary>
    /// Stopwatchのような役割ですが一応。 
    /// 使い方
    /// 計測開始時：Start()
    /// 計測終了後：Stop()
    /// </summary>
    public class TimeCounter
    {
        /// <summary>
        /// The constructor already starts timing, so Stop works without a call to Start. Start
        /// restarts from zero, and Stop returns the milliseconds since the later of the two.
        /// </summary>
        System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

        public TimeCounter()
        {
            sw.Start();
        }

        /// <summary>
        /// 時間計測開始
        /// </summary>
        public void Start()
        {
            sw.Restart();
        }

        /// <summary>
        /// 時間計測終了
        /// </summary>
        public long Stop()
        {
            sw.Stop();
            return sw.ElapsedMilliseconds;
        }
    }
}
