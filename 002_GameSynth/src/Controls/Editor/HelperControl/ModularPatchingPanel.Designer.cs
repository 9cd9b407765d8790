using GameSynth.Controls.Editor.HelperControl.ModulePatchingPanel;

namespace GameSynth.Controls.Editor.HelperControl
{
    public partial class ModularPatchingPanel
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_timelineEditor = new ModularTimeline();
            this.m_signalAnalyzer = new ModuleSignalAnalyzer();
            this.m_pnlUtilityButtons = new ModulePatchingUtilityButtonsPanel();
            this.SuspendLayout();
            // 
            // m_timelineEditor
            // 
            this.m_timelineEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_timelineEditor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_timelineEditor.BackColor = System.Drawing.SystemColors.ControlDark;
            this.m_timelineEditor.Location = new System.Drawing.Point(27, 0);
            this.m_timelineEditor.Name = "m_timelineEditor";
            this.m_timelineEditor.Size = new System.Drawing.Size(650, 41);
            this.m_timelineEditor.TabIndex = 2;
            // 
            // m_signalAnalyzer
            // 
            this.m_signalAnalyzer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_signalAnalyzer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.m_signalAnalyzer.DrawFloatingWire = false;
            this.m_signalAnalyzer.DrawWireAction = null;
            this.m_signalAnalyzer.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_signalAnalyzer.GetPlugStartPosition = null;
            this.m_signalAnalyzer.Location = new System.Drawing.Point(377, 262);
            this.m_signalAnalyzer.Margin = new System.Windows.Forms.Padding(1);
            this.m_signalAnalyzer.Name = "m_signalAnalyzer";
            this.m_signalAnalyzer.SecondPlug = null;
            this.m_signalAnalyzer.Size = new System.Drawing.Size(300, 210);
            this.m_signalAnalyzer.TabIndex = 1;
            this.m_signalAnalyzer.WiringStartPoint = new System.Drawing.Point(0, 0);
            // 
            // m_pnlUtilityButtons
            // 
            this.m_pnlUtilityButtons.AutoSize = true;
            this.m_pnlUtilityButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_pnlUtilityButtons.BackColor = System.Drawing.Color.Transparent;
            this.m_pnlUtilityButtons.Location = new System.Drawing.Point(1, 1);
            this.m_pnlUtilityButtons.Margin = new System.Windows.Forms.Padding(1);
            this.m_pnlUtilityButtons.Name = "m_pnlUtilityButtons";
            this.m_pnlUtilityButtons.Size = new System.Drawing.Size(25, 199);
            this.m_pnlUtilityButtons.TabIndex = 0;
            this.m_pnlUtilityButtons.TabStop = false;
            // 
            // ModularPatchingPanel
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_timelineEditor);
            this.Controls.Add(this.m_signalAnalyzer);
            this.Controls.Add(this.m_pnlUtilityButtons);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ModularPatchingPanel";
            this.Size = new System.Drawing.Size(677, 473);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
