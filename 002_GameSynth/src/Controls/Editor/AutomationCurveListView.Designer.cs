using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GameSynth.Controls.CustomDataGridViewItems;
using GameSynth.Properties;

namespace GameSynth.Controls.Editor
{
    partial class AutomationCurveListView
    {
        private IContainer components = null;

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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.m_dataGridView = new GameSynthDataGridView();
            this.m_colChkAssined = new FullImageCheckBoxCellColumn();
            this.m_colTxtName = new DataGridViewTextBoxColumn();
            this.m_colTxtParameters = new DataGridViewTextBoxColumn();
            this.m_colChkLoop = new FullImageCheckBoxCellColumn();
            ((ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AllowUserToAddRows = false;
            this.m_dataGridView.AllowUserToDeleteRows = false;
            this.m_dataGridView.AllowUserToResizeRows = false;
            this.m_dataGridView.BackgroundColor = Color.FromArgb(50, 50, 57);
            this.m_dataGridView.BorderStyle = BorderStyle.None;
            this.m_dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(38, 38, 44);
            dataGridViewCellStyle1.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(38, 38, 44);
            dataGridViewCellStyle1.SelectionForeColor = Color.White;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.m_dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_dataGridView.ColumnHeadersHeight = 16;
            this.m_dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.m_colChkAssined,
            this.m_colTxtName,
            this.m_colTxtParameters,
            this.m_colChkLoop});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(50, 50, 57);
            dataGridViewCellStyle2.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = Color.White;
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(70, 70, 77);
            dataGridViewCellStyle2.SelectionForeColor = Color.White;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.m_dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.m_dataGridView.Dock = DockStyle.Fill;
            this.m_dataGridView.EnableHeadersVisualStyles = false;
            this.m_dataGridView.GridColor = Color.FromArgb(80, 80, 87);
            this.m_dataGridView.Location = new Point(0, 0);
            this.m_dataGridView.Margin = new Padding(0);
            this.m_dataGridView.MultiSelect = false;
            this.m_dataGridView.Name = "m_dataGridView";
            this.m_dataGridView.RowHeadersVisible = false;
            this.m_dataGridView.RowTemplate.Height = 21;
            this.m_dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.m_dataGridView.Size = new Size(307, 256);
            this.m_dataGridView.TabIndex = 5;
            // 
            // m_colChkAssined
            // 
            this.m_colChkAssined.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(50, 50, 57);
            dataGridViewCellStyle3.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = Color.White;
            this.m_colChkAssined.DefaultCellStyle = dataGridViewCellStyle3;
            this.m_colChkAssined.HeaderText = "";
            this.m_colChkAssined.Name = "m_colChkAssined";
            this.m_colChkAssined.ReadOnly = true;
            this.m_colChkAssined.Resizable = DataGridViewTriState.False;
            this.m_colChkAssined.Width = 20;
            // 
            // m_colTxtName
            // 
            this.m_colTxtName.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.m_colTxtName.FillWeight = 50F;
            this.m_colTxtName.HeaderText = "Name";
            this.m_colTxtName.Name = "m_colTxtName";
            this.m_colTxtName.ReadOnly = true;
            this.m_colTxtName.Width = 133;
            // 
            // m_colTxtParameters
            // 
            this.m_colTxtParameters.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.m_colTxtParameters.FillWeight = 50F;
            this.m_colTxtParameters.HeaderText = "Parameters";
            this.m_colTxtParameters.Name = "m_colTxtParameters";
            this.m_colTxtParameters.ReadOnly = true;
            this.m_colTxtParameters.Width = 133;
            // 
            // m_colChkLoop
            // 
            this.m_colChkLoop.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.m_colChkLoop.HeaderText = "";
            this.m_colChkLoop.Name = "m_colChkLoop";
            this.m_colChkLoop.Resizable = DataGridViewTriState.False;
            this.m_colChkLoop.Width = 20;
            // 
            // AutomationCurveListView
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.m_dataGridView);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "AutomationCurveListView";
            this.Size = new Size(307, 256);
            ((ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        private GameSynthDataGridView m_dataGridView;
        private FullImageCheckBoxCellColumn m_colChkAssined;
        private DataGridViewTextBoxColumn m_colTxtName;
        private DataGridViewTextBoxColumn m_colTxtParameters;
        private FullImageCheckBoxCellColumn m_colChkLoop;
    }
}
