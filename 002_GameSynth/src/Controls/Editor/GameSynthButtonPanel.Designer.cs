namespace GameSynth.Controls.Editor
{
    partial class GameSynthButtonPanel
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

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_button
            // 
            this.m_button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_button.Location = new System.Drawing.Point(0, 0);
            this.m_button.Name = "m_button";
            this.m_button.Size = new System.Drawing.Size(10, 19);
            this.m_button.TabIndex = 0;
            this.m_button.Text = "button1";
            this.m_button.UseVisualStyleBackColor = true;
            // 
            // GameSynthButtonPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_button);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximumSize = new System.Drawing.Size(1000, 19);
            this.MinimumSize = new System.Drawing.Size(10, 19);
            this.Name = "GameSynthButtonPanel";
            this.Size = new System.Drawing.Size(10, 19);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button m_button;

    }
}
