/*
 * Holds backup settings (type, target folder, auto-backup flag) and builds them three ways: with
 * defaults, as a copy of another instance, or from a dynamic JSON object. The copy and JSON
 * constructors chain to the default one first, so a null source leaves the defaults.
 */
namespace AD_Tool.Config {
    /// <summary>
    /// バックアップ設定
    /// </summary>
    public class BackupConfig {
        /// <summary>バックアップ種別</summary>
        public int backupType { get; set; }

        /// <summary>バックアップ先フォルダ</summary>
        public string backupPath { get; set; }

        /// <summary>インポート後に自動バックアップするか</summary>
        public bool autoBackup { get; set; }

        /// <summary>
        /// Defaults: type 0, empty path, auto-backup off.
        /// </summary>
        public BackupConfig() {
            backupType = 0;
            backupPath = "";
            autoBackup = false;
        }

        /// <summary>
        /// A null source yields a default instance instead of throwing.
        /// </summary>
        public BackupConfig(BackupConfig backupConfig) : this() {
            if (backupConfig == null) {
                return;
            }

            backupType = backupConfig.backupType;
            backupPath = backupConfig.backupPath;
            autoBackup = backupConfig.autoBackup;
        }

        public BackupConfig(dynamic json) : this() {
            if (json == null) {
                return;
            }
            // Each field is read only when json.<name>() returns true; otherwise the default from
            // this() stays, so a partial object keeps its other fields at defaults.
            if (json.backupType()) {
                backupType = (int)json.backupType;
            }
            if (json.backupPath()) {
                backupPath = json.backupPath;
            }

            if (json.autoBackup()) {
                autoBackup = json.autoBackup;
            }
        }
    }
}
