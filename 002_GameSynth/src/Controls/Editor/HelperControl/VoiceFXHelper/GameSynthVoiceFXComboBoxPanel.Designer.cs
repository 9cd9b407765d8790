namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
    partial class GameSynthVoiceFXComboBoxPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameSynthVoiceFXComboBoxPanel));
            this.m_lblParameterName = new System.Windows.Forms.Label();
            this.m_comboBox = new GameSynthComboBox();
            this.SuspendLayout();
            // 
            // m_lblParameterName
            // 
            this.m_lblParameterName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblParameterName.Location = new System.Drawing.Point(0, 0);
            this.m_lblParameterName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.m_lblParameterName.Name = "m_lblParameterName";
            this.m_lblParameterName.Size = new System.Drawing.Size(149, 14);
            this.m_lblParameterName.TabIndex = 0;
            this.m_lblParameterName.Text = "ParameterName";
            this.m_lblParameterName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_comboBox
            // 
            this.m_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_comboBox.AutoScroll = true;
            this.m_comboBox.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.m_comboBox.ButtonHot = null;
            this.m_comboBox.ButtonNormal = null;
            this.m_comboBox.ButtonPressed = null;
            this.m_comboBox.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_comboBox.ButtonSurafacePressed")));
            this.m_comboBox.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_comboBox.ButtonSurfaceHot")));
            this.m_comboBox.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_comboBox.ButtonSurfaceNormal")));
            this.m_comboBox.DropDownHeight = 100;
            this.m_comboBox.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_comboBox.ForeColor = System.Drawing.Color.Black;
            this.m_comboBox.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_comboBox.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_comboBox.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_comboBox.Location = new System.Drawing.Point(0, 17);
            this.m_comboBox.Margin = new System.Windows.Forms.Padding(0);
            this.m_comboBox.Name = "m_comboBox";
            this.m_comboBox.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_comboBox.ScrollBarArrowHotColor = System.Drawing.Color.Empty;
            this.m_comboBox.ScrollBarArrowNormalColor = System.Drawing.Color.Empty;
            this.m_comboBox.ScrollBarArrowPressedColor = System.Drawing.Color.Empty;
            this.m_comboBox.ScrollBarMinimumThumbHight = 10;
            this.m_comboBox.ScrollBarThumbMovingColor = System.Drawing.Color.Empty;
            this.m_comboBox.ScrollBarThumbNormalColor = System.Drawing.Color.Empty;
            this.m_comboBox.ScrollBarTrackColor = System.Drawing.Color.Empty;
            this.m_comboBox.SelectedIndex = -1;
            this.m_comboBox.Size = new System.Drawing.Size(149, 21);
            this.m_comboBox.TabIndex = 1;
            this.m_comboBox.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_comboBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // GameSynthVoiceFXComboBoxPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_comboBox);
            this.Controls.Add(this.m_lblParameterName);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MinimumSize = new System.Drawing.Size(60, 38);
            this.Name = "GameSynthVoiceFXComboBoxPanel";
            this.Size = new System.Drawing.Size(149, 38);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_lblParameterName;
        private GameSynthComboBox m_comboBox;
    }
}
