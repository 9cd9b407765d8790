/*
 * Shows a borderless splash window by drawing its whole image, per-pixel alpha included, into an
 * offscreen bitmap and pushing it to a layered window with UpdateLayeredWindow, instead of using
 * normal painting. On load it parses the quote resource, picks a random quote, records it as read
 * in Globals.Settings, and loads the banner, the logo and the animated image. The first activation
 * then runs a blocking frame loop that advances the animation and redraws the full bitmap until
 * the last frame. Each redraw also stores the banner rectangle, which the mouse handlers hit-test
 * to change the cursor and open the banner link.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using DSP_SciFi.Win32;
using System.ComponentModel.Design;

namespace DSP_SciFi
{
    public class SplashScreenForm : Form
    {
        /// <summary>
        /// Fixed pixel positions inside the splash bitmap. The logo uses both logo values, and the
        /// animation reuses CYLEREL_LOGO_Y as its top edge.
        /// </summary>
        const int CYLEREL_LOGO_X = 370;
        const int CYLEREL_LOGO_Y = 15;
        const int QUOTE_TOP = 215;
        const int QUOTE_LINE_HEIGHT = 24;

        /// <summary>
        /// Geometry of the white bar, which DrawForm centers horizontally at a fixed height.
        /// </summary>
        const int LINE_TOP = 186;
        const int LINE_WIDTH = 45;
        const int LINE_HEIGHT = 8;

        Image m_splashBanner;
        Image m_splashLogo;
        Image m_anim;
        bool m_bFirstRun = true;

        int m_animFrames;
        System.Drawing.Imaging.FrameDimension m_animDimension;
        /// <summary>
        /// Current animation frame. It starts at 0, so the Load-time draw shows the first frame.
        /// </summary>
        int m_animIndex;

        /// <summary>
        /// m_quoteIndex indexes m_quotes and m_authors together, because BuildQuotesDatabase adds
        /// to both lists once per quote.
        /// </summary>
        int m_quoteIndex;
        List<string[]> m_quotes = new List<string[]>();
        List<string> m_authors = new List<string>();

        const int m_offsetBannerX = 8;
        const int m_offsetBannerY = 8;
        Rectangle m_bannerRect = Rectangle.Empty;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer1;

        public SplashScreenForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds WS_EX_LAYERED to the window style so that SetBits can supply the window's pixels
        /// and alpha through UpdateLayeredWindow.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams p = base.CreateParams;
                p.ExStyle |= Constants.WS_EX_LAYERED;
                return p;
            }
        }

        private void SplashScreenForm_Load(object sender, EventArgs e)
        {
            BuildQuotesDatabase();
            Random r = new Random();
            m_quoteIndex = r.Next(m_quotes.Count);
            // The count is read before the new quote is marked, so unlocking happens only on the
            // load that moves the count from 99 to 100. Re-reading an already read quote leaves
            // the count at 99 and does not unlock.
            uint prevQuotesRead = Globals.Settings.GetNumberQuotesRead();
            Globals.Settings.SetQuoteRead((uint)m_quoteIndex);
            if ((prevQuotesRead == 99) && (Globals.Settings.GetNumberQuotesRead() == 100))
            {
                Globals.VisualizersUnlocked = true;
            }
            m_splashBanner = Globals.BannerManager.BannerBitmap;
            m_splashLogo = DSPSciFi.Properties.Resources.SF_SPLASH_CYLEREL_LOGO;
            m_anim = DSPSciFi.Properties.Resources.SF_SPLASH_DSPSCIFI_ANIM;
            // Frame count is taken along the image's first frame dimension, which GetAnimFrame
            // also uses to select frames.
            m_animDimension = new System.Drawing.Imaging.FrameDimension(m_anim.FrameDimensionsList[0]);
            m_animFrames = m_anim.GetFrameCount(m_animDimension);
            // The first render happens here, before the window is activated, so the splash shows
            // frame 0 with its quote right away.
            DrawForm();
        }

        private void SplashScreenForm_Activated(object sender, EventArgs e)
        {
            // The flag runs the blocking animation loop only once, even though Activated fires
            // again whenever the window regains focus.
            if (m_bFirstRun)
            {
                m_bFirstRun = false;
                AnimMainLoop();
            }
        }

        /// <summary>
        /// Runs a message-pumping loop on the UI thread: Application.DoEvents keeps input and
        /// painting alive, and Thread.Sleep(1) stops the loop from spinning at full CPU.
        /// </summary>
        private void AnimMainLoop()
        {
            double fps = 50d;
            long previousTicks = 0;
            // The frame delay is measured in Stopwatch ticks: Frequency / 50 equals 20 ms per
            // frame at any timer frequency.
            double previousFrameDelay = Stopwatch.Frequency / fps;

            while (!this.IsDisposed)
            {
                Application.DoEvents();

                // previousTicks starts at 0, so the first pass draws at once. Later passes draw
                // only after 20 ms have passed since the last frame.
                if (Stopwatch.GetTimestamp() >= previousTicks + previousFrameDelay)
                {
                    previousTicks = Stopwatch.GetTimestamp();

                    // The loop ends once the last frame has been drawn. For example, with 30
                    // frames it draws indices 1 to 29 and then exits, about 0.6 s after
                    // activation.
                    if (m_animIndex >= m_animFrames - 1)
                    {
                        break;
                    }
                    m_animIndex++;

                    DrawForm();
                }
                Thread.Sleep(1);
            }

        }

        private void DrawForm()
        {
            // A bitmap made from width and height alone has a 32-bit ARGB format, which meets the
            // alpha-format check in SetBits.
            Bitmap bitmap = new Bitmap(this.Size.Width, Size.Height);
            Graphics g = Graphics.FromImage(bitmap);

            g.Clear(SFColors.SplashBackground);
            g.DrawImage(m_splashLogo, CYLEREL_LOGO_X, CYLEREL_LOGO_Y, m_splashLogo.Width, m_splashLogo.Height);

            // With the 440-pixel-wide form, the 45-pixel bar starts at x = (440 - 45) / 2 = 197,
            // using integer division.
            g.FillRectangle(new SolidBrush(Color.FromArgb(255, 255, 255, 255)), new Rectangle((this.Width - LINE_WIDTH) / 2, LINE_TOP, LINE_WIDTH, LINE_HEIGHT));
            g.DrawRectangle(Pens.Black, new Rectangle(0, 0, Size.Width - 1, Size.Height - 1));

            // The banner sits centered, 10 px above the bottom edge. Its rectangle is saved so the
            // mouse handlers can hit-test the area actually drawn.
            int bannerTop = Size.Height - m_splashBanner.Height - 10;
            g.DrawImage(m_splashBanner, (Size.Width - m_splashBanner.Width) / 2, bannerTop, m_splashBanner.Width, m_splashBanner.Height);
            m_bannerRect = new Rectangle((Size.Width - m_splashBanner.Width) / 2, bannerTop, m_splashBanner.Width, m_splashBanner.Height);
            // GetAnimFrame returns a clone, so this frame is disposed after drawing while m_anim
            // keeps its frames.
            Image img = GetAnimFrame(m_animIndex);
            g.DrawImage(img, (Size.Width - img.Width) / 2, CYLEREL_LOGO_Y, img.Width, img.Height);

            // quote time.
            uint quoteLines = (uint)m_quotes[m_quoteIndex].Length;
            SizeF quoteBox = Size.Empty;
            // The widest line sets the block width, so all quote lines share one left edge and the
            // block as a whole is centered.
            for (uint i = 0; i < quoteLines; ++i)
            {
                SizeF sizeLine = MeasureText(m_quotes[m_quoteIndex][i], g, FontManager.QuotesText);
                if (quoteBox.Width < sizeLine.Width)
                {
                    quoteBox.Width = sizeLine.Width;
                }
            }

            // Widths come from MeasureText rather than Graphics.MeasureString because DisplayText
            // uses the same per-character spacing.
            int curX = (int)(Size.Width - quoteBox.Width) / 2;
            int curY = QUOTE_TOP;
            for (int i = 0; i < quoteLines; ++i)
            {
                DisplayText(m_quotes[m_quoteIndex][i], g, FontManager.QuotesText, new SolidBrush(Color.White), curX, curY);
                curY += QUOTE_LINE_HEIGHT;
            }

            // The author line is centered on its own width, one line height below the last quote
            // line.
            SizeF authorSize = MeasureText(m_authors[m_quoteIndex], g, FontManager.QuotesText);
            curX = (int)(Size.Width - authorSize.Width) / 2;
            float endAuthor = DisplayText(m_authors[m_quoteIndex], g, FontManager.QuotesText, new SolidBrush(DSP_SciFi.SFColors.SectionText), curX, curY);

            // The read counter starts 5 px after the x that DisplayText returned for the author's
            // end, and 4 px lower, in a smaller font.
            endAuthor += 5;
            string numRead = "(" + Globals.Settings.GetNumberQuotesRead().ToString() + "/100)";
            DisplayText(numRead, g, FontManager.QuotesNumber, new SolidBrush(Color.FromArgb(70, 70, 70)), (int)endAuthor, curY + 4);
            img.Dispose();
            g.Dispose();

            Point baseOffset;
            // This call returns the source bitmap itself with a zero offset, so what gets pushed
            // is the bitmap drawn above.
            Bitmap dropShadowBmp = AppendDropShadow(bitmap, 5, new Point(10, 10), Color.FromArgb(120, Color.Black), out baseOffset);

            SetBits(dropShadowBmp);
            bitmap.Dispose();
        }

        /// <summary>
        /// SelectActiveFrame changes which frame m_anim currently shows; Clone then copies that
        /// frame into a separate Image for the caller to draw and dispose.
        /// </summary>
        private Image GetAnimFrame(int index)
        {
            m_anim.SelectActiveFrame(m_animDimension, index);
            return (Image)m_anim.Clone();
        }

        /// <summary>
        /// Copies a 32-bit alpha bitmap onto the layered window at its current Left and Top. The
        /// window then takes the bitmap's size and per-pixel transparency.
        /// </summary>
        private void SetBits(Bitmap bitmap)
        {
            // UpdateLayeredWindow with AC_SRC_ALPHA needs per-pixel alpha, so any other pixel
            // format is rejected before any device context is created.
            if (!Image.IsCanonicalPixelFormat(bitmap.PixelFormat) ||
                    !Image.IsAlphaPixelFormat(bitmap.PixelFormat))
                throw new ApplicationException("The picture must be a 32bit picture with alpha channel.");

            // Get device contexts
            IntPtr oldBits = IntPtr.Zero;
            IntPtr screenDC = Win32API.GetDC(IntPtr.Zero);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr memDc = Win32API.CreateCompatibleDC(screenDC);
            try
            {
                // Set pos and size of the window
                Win32API.Win32Point topLoc = new Win32API.Win32Point(Left, Top);
                Win32API.Win32Size bitMapSize = new Win32API.Win32Size(bitmap.Width, bitmap.Height);
                Win32API.BLENDFUNCTION blendFunc = new Win32API.BLENDFUNCTION();
                Win32API.Win32Point srcLoc = new Win32API.Win32Point(0, 0);

                // Select bitmap into memory DC                
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0x00));
                // SelectObject returns the object the memory DC held before; it is kept so it can
                // be put back before the bitmap is deleted.
                oldBits = Win32API.SelectObject(memDc, hBitmap);

                // Set blend function
                blendFunc.BlendOp = Win32API.AC_SRC_OVER;
                // A constant alpha of 255 leaves opacity to the bitmap's own alpha channel alone.
                blendFunc.SourceConstantAlpha = 255;
                blendFunc.AlphaFormat = Win32API.AC_SRC_ALPHA;
                blendFunc.BlendFlags = 0;

                // Set the image bits
                Win32API.UpdateLayeredWindow(Handle, screenDC, ref topLoc, ref bitMapSize, memDc, ref srcLoc, 0, ref blendFunc, Win32API.ULW_ALPHA);
            }
            finally
            {
                // The original object is reselected before DeleteObject because a GDI bitmap
                // should not be deleted while it is still selected into a DC. Both DCs are
                // released even if a call in the try block throws.
                if (hBitmap != IntPtr.Zero)
                {
                    // Restore default device
                    Win32API.SelectObject(memDc, oldBits);
                    Win32API.DeleteObject(hBitmap);
                }
                // Release device
                Win32API.ReleaseDC(IntPtr.Zero, screenDC);
                Win32API.DeleteDC(memDc);
            }

        }

        /// <summary>
        /// Drop shadow hook; currently returns the source bitmap unchanged.
        /// </summary>
        private Bitmap AppendDropShadow(Bitmap srcBmp, int blur, Point distance, Color shadowColor, out Point baseOffset)
        {
            baseOffset = new Point(0, 0);
            return srcBmp;
        }

        /// <summary>
        /// Parses the quote resource line by line. Each record is a line count, then that many
        /// quote lines, then one author line. For example, the lines "2", "A", "B", "C" give the
        /// quote {"A", "B"} with the author "- C".
        /// </summary>
        private void BuildQuotesDatabase()
        {
            string[] splitArray = DSPSciFi.Properties.Resources.Quotes.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            int index = 0;

            while (index < splitArray.Length)
            {
                int numLines = Convert.ToInt32(splitArray[index++]);
                string[] str = new string[numLines];
                for (int j = 0; j < numLines; ++j)
                {
                    str[j] = splitArray[index++];
                }
                m_quotes.Add(str);
                m_authors.Add("- " + splitArray[index++]);
            }
        }

        /// <summary>
        /// Totals each character's typographic width plus 1 px of spacing, adds 2 px more for
        /// spaces, and keeps the tallest character's height. For "a b" the width is w(a)+1 +
        /// w(space)+3 + w(b)+1. Empty text gives a zero size.
        /// </summary>
        private SizeF MeasureText(string text, Graphics g, Font font)
        {
            SizeF sizeText = Size.Empty;

            foreach (char c in text)
            {
                SizeF size = new SizeF();
                size = g.MeasureString(c.ToString(), font, new PointF(0, 0), StringFormat.GenericTypographic);
                sizeText.Width += (size.Width + 1);
                if (c.ToString() == " ")
                {
                    sizeText.Width += 2;
                }
                if (sizeText.Height < size.Height)
                {
                    sizeText.Height = size.Height;
                }
            }

            return sizeText;
        }

        /// <summary>
        /// Draws the text one character at a time with the same spacing rules as MeasureText, so
        /// measured and drawn widths agree. It returns the x just past the last character, which
        /// DrawForm uses to place the read counter.
        /// </summary>
        private float DisplayText(string text, Graphics g, Font font, SolidBrush color, int offsetX, int offsetY)
        {
            float curX = offsetX;

            foreach (char c in text)
            {
                SizeF size = new SizeF();
                size = g.MeasureString(c.ToString(), font, new PointF(0, 0), StringFormat.GenericTypographic);
                g.DrawString(c.ToString(), font, color, curX, offsetY, StringFormat.GenericTypographic);
                curX += (size.Width + 1);
                if (c == ' ')
                {
                    curX += 2;
                }
            }

            return curX;
        }

        private void SplashScreenForm_MouseMove(object sender, MouseEventArgs e)
        {
            // m_bannerRect is empty until the first DrawForm, so the cursor stays default before
            // then.
            if (m_bannerRect.Contains(e.Location))
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void SplashScreenForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_bannerRect.Contains(e.Location))
            {
                // A click opens the banner's link only when it falls inside the banner rectangle
                // saved by the last redraw.
                GameSynth.WebUtils.Open(Globals.BannerManager.BannerLink);
            }
        }

        private void SplashScreenForm_KeyDown(object sender, KeyEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up a borderless 440 by 425 client area centered on screen, with DPI scaling, and
        /// wires the Load, Activated, key and mouse handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreenForm));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 16;
            // 
            // SplashScreenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(37, 37, 37);
            this.ClientSize = new System.Drawing.Size(440, 425);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashScreenForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashScreenForm";
            this.Activated += new System.EventHandler(this.SplashScreenForm_Activated);
            this.Load += new System.EventHandler(this.SplashScreenForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SplashScreenForm_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SplashScreenForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SplashScreenForm_MouseMove);
            this.ResumeLayout(false);
        }
    }
}
