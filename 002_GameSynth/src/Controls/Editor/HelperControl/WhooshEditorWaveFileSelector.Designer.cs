namespace GameSynth.Controls.Editor.HelperControl
{
    partial class WhooshEditorWaveFileSelector
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_txtWaveFilePath = new System.Windows.Forms.TextBox();
            this.m_btnPlayback = new GameSynthButton();
            this.m_btnSelectWaveFile = new GameSynthButton();
            this.SuspendLayout();
            // 
            // m_txtWaveFilePath
            // 
            this.m_txtWaveFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtWaveFilePath.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_txtWaveFilePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtWaveFilePath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtWaveFilePath.ForeColor = System.Drawing.Color.Black;
            this.m_txtWaveFilePath.Location = new System.Drawing.Point(1, 3);
            this.m_txtWaveFilePath.Margin = new System.Windows.Forms.Padding(1, 3, 0, 2);
            this.m_txtWaveFilePath.Name = "m_txtWaveFilePath";
            this.m_txtWaveFilePath.ReadOnly = true;
            this.m_txtWaveFilePath.Size = new System.Drawing.Size(208, 15);
            this.m_txtWaveFilePath.TabIndex = 0;
            this.m_txtWaveFilePath.WordWrap = false;
            // 
            // m_btnPlayback
            // 
            this.m_btnPlayback.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnPlayback.Enabled = false;
            this.m_btnPlayback.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnPlayback.FocusedRectanglePadding = new System.Windows.Forms.Padding(1, 1, 3, 3);
            this.m_btnPlayback.ForeDisabledImage = global::GameSynth.Properties.Resources.WEWFS_Play_Disabled;
            this.m_btnPlayback.ForeHotImage = global::GameSynth.Properties.Resources.WEWFS_Play_Hot;
            this.m_btnPlayback.ForeNomalImage = global::GameSynth.Properties.Resources.WEWFS_Play_Normal;
            this.m_btnPlayback.ForePressedImage = global::GameSynth.Properties.Resources.WEWFS_Play_Pressed;
            this.m_btnPlayback.Image = global::GameSynth.Properties.Resources.WEWFS_Play_Normal;
            this.m_btnPlayback.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnPlayback.Location = new System.Drawing.Point(230, 3);
            this.m_btnPlayback.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.m_btnPlayback.Name = "m_btnPlayback";
            this.m_btnPlayback.Size = new System.Drawing.Size(15, 15);
            this.m_btnPlayback.TabIndex = 2;
            this.m_btnPlayback.Text = "gameSynthButton2";
            this.m_btnPlayback.UseVisualStyleBackColor = true;
            // 
            // m_btnSelectWaveFile
            // 
            this.m_btnSelectWaveFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSelectWaveFile.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnSelectWaveFile.FocusedRectanglePadding = new System.Windows.Forms.Padding(1, 1, 3, 3);
            this.m_btnSelectWaveFile.ForeDisabledImage = global::GameSynth.Properties.Resources.WEWFS_Path_Disabled;
            this.m_btnSelectWaveFile.ForeHotImage = global::GameSynth.Properties.Resources.WEWFS_Path_Hot;
            this.m_btnSelectWaveFile.ForeNomalImage = global::GameSynth.Properties.Resources.WEWFS_Path_Normal;
            this.m_btnSelectWaveFile.ForePressedImage = global::GameSynth.Properties.Resources.WEWFS_Path_Pressed;
            this.m_btnSelectWaveFile.Image = global::GameSynth.Properties.Resources.WEWFS_Path_Normal;
            this.m_btnSelectWaveFile.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnSelectWaveFile.Location = new System.Drawing.Point(212, 3);
            this.m_btnSelectWaveFile.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.m_btnSelectWaveFile.Name = "m_btnSelectWaveFile";
            this.m_btnSelectWaveFile.Size = new System.Drawing.Size(15, 15);
            this.m_btnSelectWaveFile.TabIndex = 1;
            this.m_btnSelectWaveFile.Text = "gameSynthButton1";
            this.m_btnSelectWaveFile.UseVisualStyleBackColor = true;
            // 
            // WhooshEditorWaveFileSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_btnPlayback);
            this.Controls.Add(this.m_btnSelectWaveFile);
            this.Controls.Add(this.m_txtWaveFilePath);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximumSize = new System.Drawing.Size(1000, 20);
            this.MinimumSize = new System.Drawing.Size(0, 20);
            this.Name = "WhooshEditorWaveFileSelector";
            this.Size = new System.Drawing.Size(248, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox m_txtWaveFilePath;
        private GameSynthButton m_btnSelectWaveFile;
        private GameSynthButton m_btnPlayback;
    }
}
