namespace GameSynth.Controls
{
    partial class MixTargetControl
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
            this.components = new System.ComponentModel.Container();
            this.m_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.sameValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_contextMenuStrip
            // 
            this.m_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.sameValueToolStripMenuItem});
            this.m_contextMenuStrip.Name = "m_contextMenuStrip";
            this.m_contextMenuStrip.Size = new System.Drawing.Size(217, 70);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Enabled = false;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(216, 22);
            this.toolStripMenuItem2.Text = "Set to minimum value";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Enabled = false;
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(216, 22);
            this.toolStripMenuItem3.Text = "Set to maximum value";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // sameValueToolStripMenuItem
            // 
            this.sameValueToolStripMenuItem.Enabled = false;
            this.sameValueToolStripMenuItem.Name = "sameValueToolStripMenuItem";
            this.sameValueToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.sameValueToolStripMenuItem.Text = "Set to current bar value";
            this.sameValueToolStripMenuItem.Click += new System.EventHandler(this.sameValueToolStripMenuItem_Click);
            // 
            // MixTargetControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.DoubleBuffered = true;
            this.Name = "MixTargetControl";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MixTargetControl_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MixTargetControl_KeyUp);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MixTargetControl_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MixTargetControl_MouseDown);
            this.MouseLeave += new System.EventHandler(this.MixTargetControl_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MixTargetControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MixTargetControl_MouseUp);
            this.Resize += new System.EventHandler(this.MixTargetControl_Resize);
            this.m_contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip m_contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem sameValueToolStripMenuItem;
    }
}
