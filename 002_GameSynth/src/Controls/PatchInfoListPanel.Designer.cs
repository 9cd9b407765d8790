namespace GameSynth.Controls {
	partial class PatchInfoListPanel {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.m_dataGridView = new GameSynthDataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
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
			this.m_dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
			this.m_dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.m_dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.m_dataGridView.ColumnHeadersVisible = false;
			this.m_dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Column1});
			this.m_dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.m_dataGridView.Location = new System.Drawing.Point(0, 0);
			this.m_dataGridView.MultiSelect = false;
			this.m_dataGridView.Name = "m_dataGridView";
			this.m_dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.m_dataGridView.RowHeadersVisible = false;
			this.m_dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.m_dataGridView.RowTemplate.Height = 21;
			this.m_dataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.m_dataGridView.ShowCellErrors = false;
			this.m_dataGridView.ShowCellToolTips = false;
			this.m_dataGridView.ShowEditingIcon = false;
			this.m_dataGridView.ShowRowErrors = false;
			this.m_dataGridView.Size = new System.Drawing.Size(150, 150);
			this.m_dataGridView.TabIndex = 0;
			// 
			// Column1
			// 
			this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column1.HeaderText = "Column1";
			this.Column1.Name = "Column1";
			this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// PatchInfoListPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.Controls.Add(this.m_dataGridView);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "PatchInfoListPanel";
			((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
			this.ResumeLayout(false);
		}

		private GameSynthDataGridView m_dataGridView;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
	}
}
