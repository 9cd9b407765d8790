namespace GameSynth.Controls.Mixing
{
    partial class MixerListPanelBase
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_dataGridView = new GameSynth.Controls.GameSynthDataGridView();
            this.gameSynthFlowLayoutPanel1 = new GameSynth.Controls.GameSynthFlowLayoutPanel();
            this.m_lblTitle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.gameSynthFlowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AllowUserToAddRows = false;
            this.m_dataGridView.AllowUserToDeleteRows = false;
            this.m_dataGridView.AllowUserToResizeColumns = false;
            this.m_dataGridView.AllowUserToResizeRows = false;
            this.m_dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.m_dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dataGridView.ColumnHeadersVisible = false;
            this.m_dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_dataGridView.EnableHeadersVisualStyles = false;
            this.m_dataGridView.GridColor = System.Drawing.SystemColors.WindowFrame;
            this.m_dataGridView.Location = new System.Drawing.Point(0, 16);
            this.m_dataGridView.MultiSelect = false;
            this.m_dataGridView.Name = "m_dataGridView";
            this.m_dataGridView.NoNeedFocusWhenMouseEnter = true;
            this.m_dataGridView.OneRowScrolling = true;
            this.m_dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dataGridView.RowHeadersVisible = false;
            this.m_dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.m_dataGridView.RowTemplate.Height = 21;
            this.m_dataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dataGridView.ShowCellErrors = false;
            this.m_dataGridView.ShowCellToolTips = false;
            this.m_dataGridView.ShowEditingIcon = false;
            this.m_dataGridView.ShowRowErrors = false;
            this.m_dataGridView.Size = new System.Drawing.Size(100, 134);
            this.m_dataGridView.TabIndex = 1;
            // 
            // gameSynthFlowLayoutPanel1
            // 
            this.gameSynthFlowLayoutPanel1.Controls.Add(this.m_lblTitle);
            this.gameSynthFlowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.gameSynthFlowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.gameSynthFlowLayoutPanel1.Name = "gameSynthFlowLayoutPanel1";
            this.gameSynthFlowLayoutPanel1.ReturnAutoScrollPositionFromScrollToControl = false;
            this.gameSynthFlowLayoutPanel1.Size = new System.Drawing.Size(100, 16);
            this.gameSynthFlowLayoutPanel1.TabIndex = 0;
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.Location = new System.Drawing.Point(0, 0);
            this.m_lblTitle.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Size = new System.Drawing.Size(60, 16);
            this.m_lblTitle.TabIndex = 0;
            this.m_lblTitle.Text = "Title";
            this.m_lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MixerListPanelBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(75)))), ((int)(((byte)(78)))));
            this.Controls.Add(this.m_dataGridView);
            this.Controls.Add(this.gameSynthFlowLayoutPanel1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "MixerListPanelBase";
            this.Size = new System.Drawing.Size(100, 150);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.gameSynthFlowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected GameSynth.Controls.GameSynthDataGridView m_dataGridView;
        protected System.Windows.Forms.Label m_lblTitle;
        private GameSynth.Controls.GameSynthFlowLayoutPanel gameSynthFlowLayoutPanel1;
    }
}
