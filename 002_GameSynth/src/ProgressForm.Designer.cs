namespace GameSynth
{
    partial class ProgressForm
    {
        /// <summary>
        /// 必要なデザイナー変数.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします.
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッド.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            this.m_lblPercentage = new System.Windows.Forms.Label();
            this.m_backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.m_visibleTimer = new System.Windows.Forms.Timer(this.components);
            this.m_initialDelayTimer = new System.Windows.Forms.Timer(this.components);
            this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
            this.SuspendLayout();
            // 
            // m_lblPercentage
            // 
            this.m_lblPercentage.Location = new System.Drawing.Point(0, 0);
            this.m_lblPercentage.Name = "m_lblPercentage";
            this.m_lblPercentage.Size = new System.Drawing.Size(100, 23);
            this.m_lblPercentage.TabIndex = 0;
            // 
            // m_backgroundWorker
            // 
            this.m_backgroundWorker.WorkerReportsProgress = true;
            this.m_backgroundWorker.WorkerSupportsCancellation = true;
            this.m_backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.m_backgroundWorker_DoWork);
            this.m_backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.m_backgroundWorker_ProgressChanged);
            this.m_backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.m_backgroundWorker_RunWorkerCompleted);
            // 
            // m_visibleTimer
            // 
            this.m_visibleTimer.Enabled = true;
            this.m_visibleTimer.Tick += new System.EventHandler(this.m_visibleTimer_Tick);
            // 
            // m_initialDelayTimer
            // 
            this.m_initialDelayTimer.Tick += new System.EventHandler(this.m_initialDelayTimer_Tick);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnCancel.ForeDisabledImage = null;
            this.m_btnCancel.ForeHotImage = null;
            this.m_btnCancel.ForeNomalImage = null;
            this.m_btnCancel.ForePressedImage = null;
            this.m_btnCancel.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnCancel.Location = new System.Drawing.Point(0, 0);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(73, 22);
            this.m_btnCancel.TabIndex = 0;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(72, 75, 78);
            this.ClientSize = new System.Drawing.Size(535, 131);
            this.ControlBox = false;
            this.DrawSpecialIcon = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ProgressForm";
            this.Padding = new System.Windows.Forms.Padding(6, 30, 6, 6);
            this.ShowInTaskbar = false;
            this.Text = "ProgressForm";
            this.ResumeLayout(false);

        }

        private System.ComponentModel.BackgroundWorker m_backgroundWorker;
        private System.Windows.Forms.Timer m_visibleTimer;
        private System.Windows.Forms.Timer m_initialDelayTimer;
    }
}
