namespace GameSynth.Controls.Editor.HelperControl
{
    partial class RetroTabGroupePanel
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Composants de plateau

        private class ParameterTableAddress
        {
            public int Column { get; private set; }
            public int Row { get; private set; }
            public ParameterTableAddress()
            {
                this.Column = 0;
                this.Row = 0;
            }

            public void Increment()
            {
                this.Row++;
                if (this.Row == 2)
                {
                    this.Row = 0;
                    this.Column++;
                }
            }
            public void Decrement()
            {
                this.Row--;
                if (this.Row == -1)
                {
                    this.Row = 1;
                    this.Column--;
                }
            }
        }

        /// <summary>
        /// Parameter 用のコントロールを追加する際のアドレス
        /// </summary>
        private ParameterTableAddress m_tableAddress = new ParameterTableAddress();

        public System.Windows.Forms.Control CenterControl
        {
            get { return this.m_centerControl; }
        }
        private System.Windows.Forms.Control m_centerControl;

        private System.Collections.Generic.List<System.Windows.Forms.Control> m_parameterControls = new System.Collections.Generic.List<System.Windows.Forms.Control>();

        #endregion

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
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tableLayout = new HelperControl.DoubleBufferedTableLayout();
            this.m_pnlTabGroupe = new System.Windows.Forms.Panel();
            this.m_tableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tableLayout
            // 
            this.m_tableLayout.ColumnCount = 2;
            this.m_tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableLayout.Controls.Add(this.m_pnlTabGroupe, 0, 0);
            this.m_tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tableLayout.Location = new System.Drawing.Point(0, 0);
            this.m_tableLayout.Name = "m_tableLayout";
            this.m_tableLayout.RowCount = 4;
            this.m_tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.m_tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.m_tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.m_tableLayout.Size = new System.Drawing.Size(402, 337);
            this.m_tableLayout.TabIndex = 0;
            // 
            // m_pnlTabGroupe
            // 
            this.m_tableLayout.SetColumnSpan(this.m_pnlTabGroupe, 2);
            this.m_pnlTabGroupe.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlTabGroupe.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.m_pnlTabGroupe.Location = new System.Drawing.Point(0, 0);
            this.m_pnlTabGroupe.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlTabGroupe.Name = "m_pnlTabGroupe";
            this.m_pnlTabGroupe.Size = new System.Drawing.Size(402, 25);
            this.m_pnlTabGroupe.TabIndex = 0;
            // 
            // RetroTabGroupePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_tableLayout);
            this.DoubleBuffered = true;
            this.Name = "RetroTabGroupePanel";
            this.Size = new System.Drawing.Size(402, 337);
            this.m_tableLayout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DoubleBufferedTableLayout m_tableLayout;
        private System.Windows.Forms.Panel m_pnlTabGroupe;
    }
}
