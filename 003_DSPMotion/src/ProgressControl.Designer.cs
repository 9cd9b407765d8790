#region using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth;

#endregion

namespace DSP_Motion
{
    partial class ProgressControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.m_lblPercentage = new System.Windows.Forms.Label();
            this.m_lblRendering = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_backgroundWorker
            // 
            this.m_backgroundWorker.WorkerReportsProgress = true;
            this.m_backgroundWorker.WorkerSupportsCancellation = true;
            this.m_backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.m_backgroundWorker_DoWork);
            this.m_backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.m_backgroundWorker_ProgressChanged);
            this.m_backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.m_backgroundWorker_RunWorkerCompleted);
            // 
            // m_lblPercentage
            // 
            this.m_lblPercentage.ForeColor = System.Drawing.Color.White;
            this.m_lblPercentage.Location = new System.Drawing.Point(383, 80);
            this.m_lblPercentage.Name = "m_lblPercentage";
            this.m_lblPercentage.Size = new System.Drawing.Size(40, 13);
            this.m_lblPercentage.TabIndex = 1;
            this.m_lblPercentage.Text = "100%";
            // 
            // m_lblRendering
            // 
            this.m_lblRendering.AutoSize = true;
            this.m_lblRendering.ForeColor = System.Drawing.Color.White;
            this.m_lblRendering.Location = new System.Drawing.Point(7, 6);
            this.m_lblRendering.Name = "m_lblRendering";
            this.m_lblRendering.Size = new System.Drawing.Size(33, 13);
            this.m_lblRendering.TabIndex = 1;
            this.m_lblRendering.Text = "100%";
            // 
            // ProgressControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(54)))), ((int)(((byte)(64)))));
            this.Controls.Add(this.m_lblRendering);
            this.Controls.Add(this.m_lblPercentage);
            this.Name = "ProgressControl";
            this.Size = new System.Drawing.Size(423, 105);
            this.Load += new System.EventHandler(this.ProgressControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.BackgroundWorker m_backgroundWorker;
        private System.Windows.Forms.Label m_lblPercentage;
        private System.Windows.Forms.Label m_lblRendering;
    }
}
