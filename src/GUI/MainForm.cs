/*
 * Main settings window for the AD connection, the PD connection and the sync options, all held in
 * one ConfigAll. Load fills the fields from the saved settings. Each sub-dialog edits one part of
 * config, and that part is replaced only when the dialog returns OK. SaveConfig copies the fields
 * and checkboxes into config and writes it out; it runs before batch generation, before the backup
 * dialog and whenever the form closes. Batch generation validates both connection groups, saves,
 * then writes the LDAP script and the batch that runs it.
 */
using System;
using System.Windows.Forms;
using AD_Tool.AD_Util;
using AD_Tool.Common;
using AD_Tool.Config;
using NLog;

namespace AD_Tool.GUI
{
    public partial class MainForm : Form
    {
        private NLog.Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Starts with a default ConfigAll so the fields can still be filled in if loading fails in
        /// ConfigMain_Load.
        /// </summary>
        ConfigAll config = new ConfigAll();

        public MainForm()
        {
            InitializeComponent();
        }

        // 起動時に設定情報を読み込み
        private void ConfigMain_Load(object sender, EventArgs e)
        {
            try
            {
                this.config = ConfigAll.LoadSetting();
            }
            catch (Exception ex) {
                // On a load error only the message is shown, and the default config stays in use.
                MessageBox.Show(ex.Message);
            }

            textADServer.Text = config.adServer.server;
            textBaseDN.Text = config.adServer.baseDN;

            textPDServer.Text = config.pdServer.url;
            textCorpId.Text = config.pdServer.corpId;
            textUserId.Text = config.pdServer.adminId;
            textPassword.Text = config.pdServer.GetPassword();

            checkDBSyncBatch.Checked = config.batchWithExport;
            checkOutputDeletedUserGroup.Checked = config.outputDeleted;
        }

        // ADフィルタ条件設定へ
        private void btnConfigGet_Click(object sender, EventArgs e)
        {
            // The AD fields are validated and copied into config first because ADFilterForm
            // receives config.adServer.
            if (!ValidADInput()) return;
            config.adServer.server = textADServer.Text;
            config.adServer.baseDN = textBaseDN.Text;

            ADFilterForm filterForm = new ADFilterForm(config.adServer, config.adFilter);
            if (filterForm.ShowDialog() == DialogResult.OK)
            {
                // Cancelling leaves the previous filter in place. The attribute and exclusion
                // dialogs below follow the same rule.
                config.adFilter = filterForm.adFilter; 
            }
        }

        // 属性マッピング設定へ移動
        private void btnConfigAttr_Click(object sender, EventArgs e)
        {
            ADAttrMapForm attrForm = new ADAttrMapForm(config.adAttrMap);

            if (attrForm.ShowDialog() == DialogResult.OK)
            {
                config.adAttrMap = attrForm.adAttrMap;
            }
        }

        // 除外ユーザ・グループ設定へ移動
        private void btnConfigExcl_Click(object sender, EventArgs e)
        {
            ExclUsersGroupsForm exclForm = new ExclUsersGroupsForm(config.exclUsersGroups);

            if (exclForm.ShowDialog() == DialogResult.OK)
            {
                config.exclUsersGroups = exclForm.exclUsersGroups;
            }
        }

        // PD情報の同期
        private void btnSyncPD_Click(object sender, EventArgs e)
        {
            if (!ValidPDInput()) return;
            // The PD fields go into config before ExportSyncForm receives it, but nothing is
            // written to disk until SaveConfig runs.
            config.pdServer.url = textPDServer.Text;
            config.pdServer.corpId = textCorpId.Text;
            config.pdServer.adminId = textUserId.Text;
            config.pdServer.SetPassword(textPassword.Text);

            ExportSyncForm exportForm = new ExportSyncForm(config);
            DialogResult result = exportForm.ShowDialog();
            // Abort carries the failure in exportForm.error. Any result other than Abort or OK
            // shows nothing.
            if (result == DialogResult.Abort)
            {
                Util.ShowError(exportForm.error.Message);
            }
            else if (result == DialogResult.OK)
            {
                Util.ShowMessage("データベース同期完了");
            }
        }

        // PD接続設定の入力チェック
        private bool ValidPDInput()
        {
            string serverUrl = textPDServer.Text, corpId = textCorpId.Text, userId = textUserId.Text, pw = textPassword.Text;
            // Only empty strings are rejected, so a value made of spaces passes.
            if (serverUrl == "" || corpId == "" || userId == "" || pw == "")
            {
                Util.ShowMessage("PD接続設定の入力に不備があります。");
                return false;
            }
            return true;
        }

        // ADサーバ接続設定の入力チェック
        private bool ValidADInput()
        {
            if (textADServer.Text == "" || textBaseDN.Text == "")
            {
                Util.ShowMessage("AD接続設定の入力に不備があります。");
                return false;
            }
            return true;
        }

        // DLした情報を配置し実行バッチを出力
        private void btnOK_Click(object sender, EventArgs e)
        {
            // AD is checked before PD, so at most one message appears per click.
            if (!ValidADInput()) return;
            if (!ValidPDInput()) return;

            SaveConfig();

            // The scripts are built from the config just saved. The batch file calls the script by
            // the name it is written under.
            VBSScripter vbs = new VBSScripter(config.adServer.server, config.adServer.baseDN, config.adFilter, config.adAttrMap.CreateAttributeMap());
            vbs.CreateLdapVBS(Global.LDAP_VBS);
            // batchWithExport was just set from checkDBSyncBatch by SaveConfig.
            BatchFile batch = new BatchFile(Global.LDAP_VBS, config.batchWithExport);
            batch.CreateBatch(Global.BATCH);
            Util.ShowMessage("バッチファイルを生成しました。");
        }
        
        private void SaveConfig()
        {
            // Only the fields and checkboxes on this form are copied. The filter, attribute map
            // and exclusions are already in config from their dialogs.
            config.adServer.server = textADServer.Text;
            config.adServer.baseDN = textBaseDN.Text;

            config.pdServer.url = textPDServer.Text;
            config.pdServer.corpId = textCorpId.Text;
            config.pdServer.adminId = textUserId.Text;
            config.pdServer.SetPassword(textPassword.Text);
            config.batchWithExport = checkDBSyncBatch.Checked;
            config.outputDeleted = checkOutputDeletedUserGroup.Checked;
            config.Save();
        }

        // メインの設定画面で終了の場合
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing always saves, so changes made in the sub-dialogs persist even without
            // generating a batch.
            SaveConfig();
        }

        // バックアップ設定を開く
        private void menuBackup_Click(object sender, EventArgs e)
        {
            // Saving first lets BackupForm see the current field values.
            SaveConfig();
            BackupForm backup = new BackupForm(this.config);
            var result = backup.ShowDialog();
            // バックアップ設定を反映するため読み込みなおす
            ConfigMain_Load(sender, e);
            if (result == DialogResult.OK)
                this.config.backupConfig = backup.backupConfig;
        }

        // バージョン情報表示画面を開く
        private void menuVersionInfo_Click(object sender, EventArgs e)
        {
            new VersionInfoForm().ShowDialog();
        }
    }
}
