/*
 * Calls ExportSync.SyncExportDB with the config's pdServer on a background worker once the form
 * loads. It then closes with OK on success or Abort on failure, leaving the caught exception in
 * the public error field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AD_Tool.Config;
using AD_Tool.ExportDB;

namespace AD_Tool.GUI
{
	public partial class ExportSyncForm : Form
	{
		ConfigAll config;

		public Exception error;

		// 設定情報を指定してフォーム初期化
		public ExportSyncForm(ConfigAll config)
		{
			this.config = config;
			InitializeComponent();
		}

		// フォームロード時
		private void ExportSyncForm_Load(object sender, EventArgs e)
		{
			workerSync.RunWorkerAsync();
		}

		// バックグラウンド処理
		private void workerSync_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				ExportSync.SyncExportDB(config.pdServer);
			}
			catch (Exception ex)
			{
				// Returning the exception as the result keeps it out of e.Error, so completion
				// handles both outcomes through e.Result.
				e.Result = ex;
			}
		}

		// 完了時
		private void workerSync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			error = (Exception)e.Result;
			if (error != null)
			{
				DialogResult = System.Windows.Forms.DialogResult.Abort;
			}
			else
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			Close();
		}
	}
}
