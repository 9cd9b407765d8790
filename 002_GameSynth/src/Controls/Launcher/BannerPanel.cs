/*
 * Shows one image centred in the panel and opens a stored link when the image is clicked.
 * SetBanner sets the image and link, sizes the picture box to the image and centres it from the
 * panel's size at that moment. SetErrorMode takes the picture box out of the panel so nothing is
 * shown.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using System.Diagnostics;
using System.Drawing;

#endregion

namespace GameSynth.Controls.Launcher
{
    /// <summary>
    /// Banner panel.
    /// </summary>
    public class BannerPanel : UserControl
    {
        #region Fields

        private IContainer components = null;
        private PictureBox m_picBanner;
        /// <summary>
        /// Stays empty until SetBanner runs. Clicks are not handled before then, because the Click
        /// handler is attached only by SetBanner.
        /// </summary>
        private string m_bannerLink = string.Empty;

        #endregion

        #region Initialization

        /// <summary>
        /// Create an instance of BannerPanel.
        /// </summary>
        public BannerPanel() : base()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public

        public void SetBanner(Image bannerImage, string bannerLink)
        {
            this.m_picBanner.Image = bannerImage;
            // The box matches the image's own size, so StretchImage does not stretch it. A later
            // resize of the panel does not re-centre it.
            this.m_picBanner.Size = bannerImage.Size;
            // Example: panel 400x100 and image 200x50 give centre (200,50) and offset (100,25), so
            // the box is placed at (100,25).
            Point centre = new Point(this.Width / 2, this.Height / 2);
            Size offset = new Size(this.m_picBanner.Width / 2, this.m_picBanner.Height / 2);
            this.m_picBanner.Location = new Point(centre.X - offset.Width, centre.Y - offset.Height);
          
            this.m_bannerLink = bannerLink;
            // The Click handler is detached before it is attached, so it stays attached only once
            // however often this is called.
            this.m_picBanner.Click -= new System.EventHandler(this.m_picBanner_Click);
            this.m_picBanner.Click += new System.EventHandler(this.m_picBanner_Click);
        }

        public void SetErrorMode()
        {
            // After removal the box is no longer displayed. m_bannerLink and the Click handler are
            // left as they are.
            this.Controls.Remove(this.m_picBanner);
        }

        #endregion

        #region GUI Events

        /// <summary>
        /// Handle the user clicking the banner image box.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">Event.</param>
        private void m_picBanner_Click(object sender, EventArgs e)
        {
            // Opens whatever link the most recent SetBanner call stored.
            WebUtils.Open(this.m_bannerLink);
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
            this.m_picBanner = new PictureBox();
            ((ISupportInitialize)this.m_picBanner).BeginInit();
            this.SuspendLayout();
            // 
            // m_picBanner
            // 
            this.m_picBanner.Cursor = Cursors.Hand;
            this.m_picBanner.Location = new Point(3, 3);
            this.m_picBanner.Name = "m_picBanner";
            this.m_picBanner.Size = new Size(100, 50);
            this.m_picBanner.SizeMode = PictureBoxSizeMode.StretchImage;
            this.m_picBanner.TabIndex = 1;
            this.m_picBanner.TabStop = false;
            // 
            // BannerPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.m_picBanner);
            this.DoubleBuffered = true;
            this.Name = "BannerPanel";
            ((ISupportInitialize)this.m_picBanner).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
