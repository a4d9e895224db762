/*
 * Edits backup settings and runs backup or restore jobs in the background, without blocking the
 * form. The constructor builds backupConfig from config.backupConfig, and ApplySetting moves the
 * on-screen values into it before every list refresh, job and OK. RunWorker hands an action and a
 * display name to the BackgroundWorker. worker_DoWork builds a fresh BaseBackup from backupConfig
 * on the worker thread and runs the action. When the job finishes, completion re-enables the
 * buttons, reports the outcome and rebuilds the restore list. OK stores a new BackupConfig from
 * backupConfig into config and saves it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AD_Tool.Backup;
using AD_Tool.Common;
using AD_Tool.Config;

namespace AD_Tool.GUI
{
    /// <summary>
    /// バックアップ設定。今すぐバックアップと、前回バックアップからの復元を BackgroundWorker で実行する。
    /// OK で設定を backupConfig と config に反映し、setting.cfg に保存する。
    /// </summary>
    public class BackupForm : Form
    {
        private ConfigAll config;
        /// <summary>
        /// ApplySetting edits this in place; config.backupConfig only receives its values in
        /// btnOK_Click.
        /// </summary>
        public BackupConfig backupConfig;

        private RadioButton radioDrive;
        private RadioButton radioPD;
        private TextBox textBackupPath;
        private Button btnBrowse;
        private CheckBox checkAutoBackup;
        private Button btnBackup;
        private Button btnRefresh;
        private Label labelLastBackup;
        private CheckedListBox listRestore;
        private Button btnRestore;
        private ProgressBar progress;
        private Button btnStop;
        private Button btnOK;
        private Button btnCancel;
        private BackgroundWorker worker;

        public BackupForm(ConfigAll config)
        {
            this.config = config;
            this.backupConfig = new BackupConfig(config.backupConfig);
            InitializeComponent();
        }

        private void BackupForm_Load(object sender, EventArgs e)
        {
            // A backupType other than 0 or 1 leaves both radios unchecked, and ApplySetting then
            // stores 0 because radioPD is unchecked.
            radioDrive.Checked = backupConfig.backupType == 0;
            radioPD.Checked = backupConfig.backupType == 1;
            // Setting Checked to the value it already has raises no CheckedChanged, so the handler
            // is called directly. For example, with backupType 1, radioDrive stays false and no
            // event fires, which would otherwise leave the path box enabled.
            radioDrive_CheckedChanged(sender, e);
            textBackupPath.Text = backupConfig.backupPath;
            checkAutoBackup.Checked = backupConfig.autoBackup;
            UpdateRestoreList();
        }

        // 画面の入力を backupConfig に反映
        private void ApplySetting()
        {
            backupConfig.backupType = radioPD.Checked ? 1 : 0;
            backupConfig.backupPath = textBackupPath.Text;
            backupConfig.autoBackup = checkAutoBackup.Checked;
        }

        private void radioDrive_CheckedChanged(object sender, EventArgs e)
        {
            textBackupPath.Enabled = btnBrowse.Enabled = radioDrive.Checked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            var dialog = new FolderBrowserDialog { SelectedPath = textBackupPath.Text };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                textBackupPath.Text = dialog.SelectedPath;
            }
        }

        // 前回バックアップのファイル一覧を表示
        private void UpdateRestoreList()
        {
            // Applies the settings first, so that the list is read from the path and type
            // currently on screen, even before OK is clicked.
            ApplySetting();
            listRestore.Items.Clear();
            try
            {
                var backup = BaseBackup.NewBackup(backupConfig, config.pdServer);
                foreach (var file in backup.GetLastBackupFiles())
                {
                    // Every item starts checked. btnRestore_Click recovers the file name as the
                    // text before the first space.
                    listRestore.Items.Add(file.Item1 + "    " + file.Item2.ToString("yyyy/MM/dd HH:mm:ss"), true);
                }
                labelLastBackup.Text = "前回バックアップ：" + backup.GetLastBackupDate().ToString("yyyy/MM/dd HH:mm:ss");
            }
            catch (Exception ex)
            {
                // A failure from NewBackup or from the listing shows its message in place of the
                // date. Items added before the failure stay in the list.
                labelLastBackup.Text = ex.Message;
            }
            // Restore is enabled whenever the list has items, checked or not; btnRestore_Click
            // rejects an empty selection.
            btnRestore.Enabled = listRestore.Items.Count > 0;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            UpdateRestoreList();
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            ApplySetting();
            RunWorker((backup, bw) => backup.Backup(bw), "バックアップ");
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            var files = listRestore.CheckedItems.Cast<string>().Select(item => item.Split(' ')[0]).ToArray();
            if (files.Length == 0)
            {
                Util.ShowMessage("復元するファイルを選択してください。");
                return;
            }
            ApplySetting();
            RunWorker((backup, bw) => backup.Restore(files, bw), "復元");
        }

        /// <summary>
        /// The tuple reaches worker_DoWork through e.Argument, and the name comes back as e.Result
        /// for the completion message.
        /// </summary>
        private void RunWorker(Action<BaseBackup, BackgroundWorker> action, string name)
        {
            SetRunning(true);
            progress.Value = 0;
            worker.RunWorkerAsync(Tuple.Create(action, name));
        }

        private void SetRunning(bool running)
        {
            // OK and Cancel stay disabled while a job runs, so the dialog cannot close or save
            // mid-job.
            btnBackup.Enabled = btnRefresh.Enabled = btnOK.Enabled = btnCancel.Enabled = !running;
            btnRestore.Enabled = !running && listRestore.Items.Count > 0;
            btnStop.Enabled = running;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var job = (Tuple<Action<BaseBackup, BackgroundWorker>, string>)e.Argument;
            // The action gets the worker so that it can call ReportProgress and read
            // CancellationPending.
            job.Item1(BaseBackup.NewBackup(backupConfig, config.pdServer), worker);
            e.Result = job.Item2;
            // The completed event reports Cancelled whenever a stop was requested, even if the
            // action ran to its end.
            e.Cancel = worker.CancellationPending;
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressBar.Value throws outside Minimum..Maximum, which default to 0..100, so the
            // job must report percentages in that range.
            progress.Value = e.ProgressPercentage;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetRunning(false);
            if (e.Error != null)
            {
                Util.ShowError(e.Error.Message);
            }
            else if (e.Cancelled)
            {
                Util.ShowMessage("中断しました。");
            }
            else
            {
                // 復元した setting.cfg を OK で上書きしないよう読み込みなおす
                this.config = ConfigAll.LoadSetting();
                // e.Result is the name passed to RunWorker. For example, "バックアップ" gives
                // "バックアップが完了しました。".
                Util.ShowMessage(e.Result + "が完了しました。");
            }
            // The list is rebuilt after every outcome, errors included, so it shows the backup as
            // it now stands.
            UpdateRestoreList();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending; the job stops early only where the action
            // checks it.
            worker.CancelAsync();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ApplySetting();
            // The form closes after this handler because btnOK has DialogResult.OK.
            config.backupConfig = new BackupConfig(backupConfig);
            config.Save();
        }

        /// <summary>
        /// WorkerReportsProgress and WorkerSupportsCancellation must be set, because ReportProgress
        /// and CancelAsync throw InvalidOperationException without them. radioPD needs no handler:
        /// checking it unchecks radioDrive, which raises radioDrive's CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.radioDrive = new RadioButton();
            this.radioPD = new RadioButton();
            this.textBackupPath = new TextBox();
            this.btnBrowse = new Button();
            this.checkAutoBackup = new CheckBox();
            this.btnBackup = new Button();
            this.btnRefresh = new Button();
            this.labelLastBackup = new Label();
            this.listRestore = new CheckedListBox();
            this.btnRestore = new Button();
            this.progress = new ProgressBar();
            this.btnStop = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.worker = new BackgroundWorker();
            this.SuspendLayout();

            this.radioDrive.AutoSize = true;
            this.radioDrive.Location = new Point(12, 12);
            this.radioDrive.Text = "フォルダ";
            this.radioDrive.CheckedChanged += new EventHandler(this.radioDrive_CheckedChanged);

            this.radioPD.AutoSize = true;
            this.radioPD.Location = new Point(120, 12);
            this.radioPD.Text = "PDサーバ";

            this.textBackupPath.Location = new Point(12, 40);
            this.textBackupPath.Size = new Size(330, 19);

            this.btnBrowse.Location = new Point(348, 38);
            this.btnBrowse.Size = new Size(64, 23);
            this.btnBrowse.Text = "参照...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);

            this.checkAutoBackup.AutoSize = true;
            this.checkAutoBackup.Location = new Point(12, 70);
            this.checkAutoBackup.Text = "インポート後に自動バックアップ";

            this.btnBackup.Location = new Point(12, 98);
            this.btnBackup.Size = new Size(130, 23);
            this.btnBackup.Text = "今すぐバックアップ";
            this.btnBackup.Click += new EventHandler(this.btnBackup_Click);

            this.btnRefresh.Location = new Point(148, 98);
            this.btnRefresh.Size = new Size(130, 23);
            this.btnRefresh.Text = "復元一覧を更新";
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);

            this.labelLastBackup.AutoSize = true;
            this.labelLastBackup.Location = new Point(12, 130);

            this.listRestore.CheckOnClick = true;
            this.listRestore.Location = new Point(12, 150);
            this.listRestore.Size = new Size(400, 64);

            this.btnRestore.Location = new Point(12, 222);
            this.btnRestore.Size = new Size(130, 23);
            this.btnRestore.Text = "選択ファイルを復元";
            this.btnRestore.Click += new EventHandler(this.btnRestore_Click);

            this.progress.Location = new Point(12, 254);
            this.progress.Size = new Size(319, 23);

            this.btnStop.Enabled = false;
            this.btnStop.Location = new Point(337, 254);
            this.btnStop.Size = new Size(75, 23);
            this.btnStop.Text = "中断";
            this.btnStop.Click += new EventHandler(this.btnStop_Click);

            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(256, 290);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(337, 290);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "キャンセル";

            this.worker.WorkerReportsProgress = true;
            this.worker.WorkerSupportsCancellation = true;
            this.worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
            this.worker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);

            this.ClientSize = new Size(424, 325);
            this.Controls.AddRange(new Control[] {
                this.radioDrive, this.radioPD, this.textBackupPath, this.btnBrowse, this.checkAutoBackup,
                this.btnBackup, this.btnRefresh, this.labelLastBackup, this.listRestore, this.btnRestore,
                this.progress, this.btnStop, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "BackupForm";
            this.Text = "バックアップ設定";
            this.Load += new EventHandler(this.BackupForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
