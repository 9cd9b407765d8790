using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Motion
{
    partial class PresetsControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "PresetsControl";
            this.Size = new System.Drawing.Size(480, 400);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PresetsControl_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PresetsControl_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PresetsControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PresetsControl_MouseMove);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
