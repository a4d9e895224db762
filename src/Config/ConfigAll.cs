/*
 * Holds the whole tool configuration (AD and PD servers, filter, attribute map, exclusions, two
 * output flags and backup settings) and moves it to and from the JSON settings file. LoadSetting
 * is the entry point: when the file exists it first tries LoadOldSetting, which reads it as
 * Shift_JIS, and otherwise parses it in the encoding Util detects; with no file it returns
 * defaults. Every constructor chains to the parameterless one, so a section left unset keeps its
 * default object. Save writes UTF-8, so a file read as Shift_JIS changes encoding on its next
 * save.
 */
using AD_Tool.Common;
using Codeplex.Data;
using System.IO;
using System.Text;

namespace AD_Tool.Config
{
    public class ConfigAll
    {
        // ===========================================================
        // ユーザー管理
        // ===========================================================
        public ADServer adServer { get; set; }
        public PDServer pdServer { get; set; }
        public ADFilter adFilter { get; set; }
        public ADAttrMap adAttrMap { get; set; }
        public ExclUsersGroups exclUsersGroups { get; set; }
        public bool outputDeleted { get; set; }
        /// <summary>
        /// Defaults to true, while outputDeleted defaults to false.
        /// </summary>
        public bool batchWithExport { get; set; }

        // ===========================================================
        // バックアップ
        // ===========================================================
        public BackupConfig backupConfig { get; set; }

        // ===========================================================
        //  基本パラメータ
        // ===========================================================
        public ConfigAll()
        {
            this.adServer = new ADServer();
            this.pdServer = new PDServer();
            this.adFilter = new ADFilter();
            this.adAttrMap = new ADAttrMap();
            this.exclUsersGroups = new ExclUsersGroups();
            this.outputDeleted = false;
            this.batchWithExport = true;
            this.backupConfig = new BackupConfig();
        }
        public ConfigAll(ConfigAll config) : this()
        {
            // Because this() has already run, a null source yields a fully defaulted instance
            // rather than null sections.
            if (config == null) { return; }

            // Each section gets a new object built from the source's section, so replacing a
            // section on one instance does not replace it on the other.
            this.adServer       = new ADServer(config.adServer);
            this.pdServer       = new PDServer(config.pdServer) ;
            this.adFilter       = new ADFilter(config.adFilter);
            this.adAttrMap      = new ADAttrMap(config.adAttrMap);
            this.exclUsersGroups = new ExclUsersGroups(config.exclUsersGroups);
            this.outputDeleted  = config.outputDeleted;
            this.batchWithExport = config.batchWithExport;
            this.backupConfig   = new BackupConfig(config.backupConfig);
        }

        // ===========================================================
        //  JSON マッピング
        // ===========================================================
        public ConfigAll(dynamic json) : this()
        {
            // Unlike the flags and backupConfig below, these five sections are handed to their
            // constructors without a key-existence check.
            adServer = new ADServer(json.adServer);
            pdServer = new PDServer(json.pdServer);
            adFilter = new ADFilter(json.adFilter);
            adAttrMap = new ADAttrMap(json.adAttrMap);
            exclUsersGroups = new ExclUsersGroups(json.exclUsersGroups);

            // Calling a member as a method on a DynamicJson object tests whether the key exists,
            // so a file without one of these keys keeps its default.
            if (json.outputDeleted()) { outputDeleted = json.outputDeleted; }
            if (json.batchWithExport()) { batchWithExport = json.batchWithExport; }

            if (json.backupConfig()) { backupConfig = new BackupConfig(json.backupConfig); }
        }

        // ===========================================================
        //  設定ファイル読み込み
        // ===========================================================
        public static ConfigAll LoadSetting()
        {
            var logger = NLog.LogManager.GetCurrentClassLogger();
            ConfigAll config = null;

            // ---------- setting.cfg がある場合
            if (File.Exists(Global.SETTING_FILE)) {
                // The Shift_JIS attempt must run first; a null result means either the file is not
                // Shift_JIS or its text failed to parse, and the file is then read again below.
                config = LoadOldSetting();
                if (config != null) {
                    return config;
                }

                using (var reader = new StreamReader(Global.SETTING_FILE, AD_Tool.Common.Util.GetEncoding(Global.SETTING_FILE)))
                {
                    string text = reader.ReadToEnd();
                    try
                    {
                        return new ConfigAll( DynamicJson.Parse(text) );
                    }
                    catch (System.Exception ex)
                    {
                        // The exception and the raw file text go only to the log; the caller
                        // receives a new exception carrying just the message.
                        logger.Error(ex.ToString());
                        logger.Error(text);
                        throw new System.Exception("非対応の設定ファイルです。");
                    }
                }
            }

            // A missing file yields defaults in memory only; nothing is written until Save is
            // called.
            return new ConfigAll();
        }

        // ----------  旧設定ファイルのチェック
        private static bool IsOldSetting()
        {
            var enc = AD_Tool.Common.Util.GetEncoding(Global.SETTING_FILE);
            return (enc == Encoding.GetEncoding("Shift_JIS"));
        }
        private static ConfigAll LoadOldSetting()
        {
            if (!IsOldSetting()) {  return null; }

            var logger = NLog.LogManager.GetCurrentClassLogger();

            using (var reader = new StreamReader(Global.SETTING_FILE, Encoding.GetEncoding("Shift_JIS")))
            {
                string text = reader.ReadToEnd();
                try
                {
                    return new ConfigAll(DynamicJson.Parse(text));
                }
                catch (System.Exception)
                {
                    // Parse errors are swallowed here so that LoadSetting can retry and, on a
                    // second failure, log and throw.
                    return null;
                }
            }
        }

        // ===========================================================
        //  設定ファイル保存（UTF-8 JSON）
        // ===========================================================
        public void Save()
        {
            using (var writer = new StreamWriter(Global.SETTING_FILE, false, Encoding.UTF8))
            {
                // Serializes the public properties, whose names match the keys the dynamic
                // constructor reads back.
                writer.Write(DynamicJson.Serialize(this));
            }
        }
    }
}
