/*
 * Builds its content at run time: an image box at the top-left and a label to its right, then
 * sizes the panel to fit both. Each SetImageAndText call adds a new pair of controls and does not
 * remove earlier ones.
 */
#region Using Directives

using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

#endregion

namespace GameSynth.Controls.Launcher
{
	/// <summary>
	/// Error panel.
	/// </summary>
	public class ErrorPanel : UserControl
	{
        #region Fields

        private IContainer components = null;

        #endregion

        #region Initialization

        /// <summary>
		/// Create an instance of ErrorPanel.
		/// </summary>
		public ErrorPanel() : base()
		{
            this.InitializeComponent();
		}

        #endregion

        #region Public

        public void SetImageAndText(Image image, string text)
        {
            PictureBox errorImageBox = new PictureBox();
            errorImageBox.Image = image;
            errorImageBox.Size = image.Size;
            errorImageBox.Location = new Point(0, 0);
            this.Controls.Add(errorImageBox);

            Label errorLabel = new Label();
            errorLabel.Font = this.Font;
            errorLabel.ForeColor = this.ForeColor;
            errorLabel.Text = text;
            // The label is sized to the text measured in the panel's font, so the text is not
            // wrapped.
            errorLabel.Size = TextRenderer.MeasureText(text, errorLabel.Font);
            errorLabel.Location = new Point(errorImageBox.Right, 0);
            this.Controls.Add(errorLabel);

            // Adds a 6-pixel right margin. Example: a 32x32 image and text measuring 200x15 put
            // the label at x=32 with Right 232, giving a panel 238 wide and 32 high.
            this.Width = errorLabel.Right + 6;
            this.Height = Math.Max(errorImageBox.Height, errorLabel.Height); 
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ErrorPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ErrorPanel";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
