using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


namespace GameSynth.Controls
{
    public partial class GameSynthComboBox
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

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。 
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GameSynthComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "GameSynthComboBox";
            this.Size = new System.Drawing.Size(150, 21);
            this.DoubleBuffered = true;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
