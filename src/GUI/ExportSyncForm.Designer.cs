namespace AD_Tool.GUI
{
	partial class ExportSyncForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.workerSync = new System.ComponentModel.BackgroundWorker();
			this.progExportSync = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// workerSync
			// 
			this.workerSync.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerSync_DoWork);
			this.workerSync.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerSync_RunWorkerCompleted);
			// 
			// progExportSync
			// 
			this.progExportSync.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.progExportSync.Location = new System.Drawing.Point(12, 12);
			this.progExportSync.Name = "progExportSync";
			this.progExportSync.Size = new System.Drawing.Size(245, 20);
			this.progExportSync.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progExportSync.TabIndex = 1;
			// 
			// ExportSyncForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(269, 48);
			this.Controls.Add(this.progExportSync);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportSyncForm";
			this.Text = "PD情報を同期中";
			this.Load += new System.EventHandler(this.ExportSyncForm_Load);
			this.ResumeLayout(false);
		}

		private System.ComponentModel.BackgroundWorker workerSync;
		private System.Windows.Forms.ProgressBar progExportSync;
	}
}
