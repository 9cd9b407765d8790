/*
 * Shows a borderless splash window whose picture is composed off-screen and pushed to the layered
 * window with per-pixel alpha, instead of being painted through normal WM_PAINT handling. Load
 * gathers the images, may center the form, and draws once. The first activation then runs a
 * polling loop that advances the animation about 50 times a second until its last frame, redrawing
 * each time. DrawForm builds the full bitmap and records the banner rectangle, SetBits hands that
 * bitmap to the window, and the mouse handlers use the rectangle to show a hand cursor and open
 * the banner link.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DSP_Motion.Win32;
using DSP_Motion.Properties;

#endregion

namespace DSP_Motion
{
	public class SplashScreenForm : System.Windows.Forms.Form
	{
		// Constants
		private const int CYLEREL_LOGO_X = 370;
		private const int CYLEREL_LOGO_Y = 15;
		private const int DSPMOTION_LOGO_X = 122;
		private const int DSPMOTION_LOGO_Y = 182;

		private const int BANNER_X = 59;
		private const int BANNER_Y = 278;
		private Image m_bmpBanner;
		private Image m_bmpCylerelLogo;
		private Image m_bmpDSPMotionLogo;
		private Image m_bmpQuote;
		private Image m_anim;
		private int m_animFrames;
        private System.Drawing.Imaging.FrameDimension m_animDimension;
		private int m_animIndex;
		private const int m_offsetBannerX = 8;
		private const int m_offsetBannerY = 8;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;
		private bool m_bFirstRun = true;
		private Rectangle m_bannerRect = Rectangle.Empty;
		
		// Constructor
		public SplashScreenForm()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor  // enable for non Aero
			   | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			InitializeComponent();
		}

		// Adds extended style to the form
		protected override CreateParams CreateParams
		{
			get 
			{
				CreateParams cp = base.CreateParams;
				// UpdateLayeredWindow in SetBits only works on a window with this extended style,
				// so without it nothing DrawForm renders would appear.
				cp.ExStyle |= Win32Const.WS_EX_LAYERED;
				return cp; 
			}
		}

		/// <summary>
		/// Frames are counted along the first frame dimension of the animated resource, and
		/// AnimMainLoop stops at the last of them.
		/// </summary>
		private void SplashScreenForm_Load(object sender, System.EventArgs e)
		{
			// Get the components
			m_bmpBanner = Globals.BannerManager.BannerBitmap;
			m_bmpCylerelLogo = Resources.MO_SPLASH_CYLEREL_LOGO;
			m_bmpQuote = Resources.MO_SPLASH_QUOTE;
			m_bmpDSPMotionLogo = Resources.MO_SPLASH_DSPMOTION_LOGO;
			m_anim = Resources.MO_SPLASH_DSPMOTION_ANIM;
			m_animDimension = new System.Drawing.Imaging.FrameDimension(m_anim.FrameDimensionsList[0]);
			m_animFrames = m_anim.GetFrameCount(m_animDimension);

			// Center on screen
			if (Globals.Settings.HasLastPosition)
			{
				// Centers using the screen's width and height only: with a 1920x1080 screen and a
				// 440x425 form, the location is (740, 327).
				Rectangle rect = Screen.FromControl(this).Bounds;
				this.Location = new Point((rect.Width - Width) / 2, (rect.Height - Height) / 2);
			}
			
			// Draw form at least once
			DrawForm();
		}

		private void SplashScreenForm_Activated(object sender, System.EventArgs e)
		{
			// Activated fires again whenever the window regains focus, and the loop pumps messages
			// itself, so this flag stops a second, nested loop from starting.
			if (m_bFirstRun)
			{
				m_bFirstRun = false;
				AnimMainLoop();
			}
		}

		// We perform our own loop, because we need Application.DoEvents()
		// to get actual user input
		private void AnimMainLoop()
		{
			// timeDelay is in Stopwatch ticks: with a Frequency of 10,000,000 it is 200,000 ticks,
			// or 20 ms per frame. Because startTime starts at 0, the first check passes at once.
			double frequency = 50.0;
			long startTime = 0;

			double timeDelay = (double)System.Diagnostics.Stopwatch.Frequency / frequency;
			
			// Ends either when the form is closed and disposed from inside DoEvents, or through
			// the break once the last frame is drawn.
			while (!this.IsDisposed)
			{
				// This loop runs on the UI thread inside the Activated handler, so without
				// DoEvents no clicks, cursor changes or close requests would be processed.
				Application.DoEvents();
				if (System.Diagnostics.Stopwatch.GetTimestamp() >= startTime + timeDelay)
				{
					startTime = System.Diagnostics.Stopwatch.GetTimestamp();

					// With N frames the index runs 0..N-1. At N-1 the loop breaks, and the layered
					// window keeps showing the last bitmap it was given.
					if (m_animIndex >= m_animFrames - 1)
					{
						break;
					}
					m_animIndex = m_animIndex + 1;
					DrawForm();
				}
				// Yields the CPU between timestamp polls instead of spinning at full load.
				System.Threading.Thread.Sleep(1);
			}
		}

		// Renders the contents of the form
		private void DrawForm()
		{
			// Put pixels in buffer
			Bitmap bmp = new Bitmap(Size.Width, Size.Height);

			// Draw the components
			Graphics display = Graphics.FromImage(bmp);
			// The new Bitmap defaults to 32bpp ARGB, which is the format SetBits insists on.
			display.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			// Color.FromArgb with three arguments has alpha 255, so the whole background is
			// opaque.
			display.Clear(Color.FromArgb(40, 43, 53));

			display.DrawImage(m_bmpCylerelLogo,
				CYLEREL_LOGO_X, CYLEREL_LOGO_Y, m_bmpCylerelLogo.Width, m_bmpCylerelLogo.Height);

			display.DrawImage(m_bmpDSPMotionLogo,
				DSPMOTION_LOGO_X, DSPMOTION_LOGO_Y, m_bmpDSPMotionLogo.Width, m_bmpDSPMotionLogo.Height);

			display.DrawImage(m_bmpQuote,
				(Size.Width - m_bmpQuote.Width) / 2, 228, m_bmpQuote.Width, m_bmpQuote.Height);

			display.DrawImage(m_bmpBanner,
				(Size.Width - m_bmpBanner.Width) / 2, BANNER_Y, m_bmpBanner.Width, m_bmpBanner.Height);
			
			// Stored in form coordinates. Since the form has no border, these match the client
			// coordinates the mouse handlers test against.
			m_bannerRect = new Rectangle((Size.Width - m_bmpBanner.Width) / 2, BANNER_Y, m_bmpBanner.Width, m_bmpBanner.Height);

			// Each frame is a clone that is disposed right after drawing.
			Image bmpAnimFrame = GetAnimFrame(m_animIndex);

			display.DrawImage(bmpAnimFrame, 
				(Size.Width - bmpAnimFrame.Width) / 2, 30,
				bmpAnimFrame.Width, bmpAnimFrame.Height);

			bmpAnimFrame.Dispose();
			display.Dispose();

			// Send to screen
			SetBits(bmp);
			bmp.Dispose();
		}

		private Image GetAnimFrame(int index)
		{
			// Moves the shared image to the requested frame. The clone then captures that frame so
			// the caller can dispose it on its own.
			m_anim.SelectActiveFrame(m_animDimension, index);
			return (Image)m_anim.Clone();
		}

		// Sets the pixels of the form, by rendering the given bitmap
		// with premultiplied alpha
		private void SetBits(Bitmap bitmap)
		{
			if (!Image.IsCanonicalPixelFormat(bitmap.PixelFormat) ||
				!Image.IsAlphaPixelFormat(bitmap.PixelFormat))
				throw new ApplicationException(
					"The picture must be a 32bit picture with alpha channel.");

			IntPtr oldBits = IntPtr.Zero;
			// Screen DC that the memory DC is made compatible with. It is released in finally.
			IntPtr screenDC = Win32API.GetDC(IntPtr.Zero);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr memDc = Win32API.CreateCompatibleDC(screenDC);

			try
			{
				Win32API.Win32Point topLoc = new Win32API.Win32Point(this.Left, this.Top);
				Win32API.Win32Size bitMapSize = new Win32API.Win32Size(bitmap.Width, bitmap.Height);

				Win32API.BLENDFUNCTION blendFunc = new Win32API.BLENDFUNCTION();
				Win32API.Win32Point srcLoc = new Win32API.Win32Point(0, 0);

				// Creates a GDI bitmap from the ARGB pixels, using a fully transparent background
				// color.
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				// The previous object is kept so it can be selected back before the bitmap is
				// deleted.
				oldBits = Win32API.SelectObject(memDc, hBitmap);

				blendFunc.BlendOp = Win32API.AC_SRC_OVER;
				// 255 adds no extra fading. AC_SRC_ALPHA makes the blend use each pixel's own
				// alpha.
				blendFunc.SourceConstantAlpha = 255;
				blendFunc.AlphaFormat = Win32API.AC_SRC_ALPHA;
				blendFunc.BlendFlags = 0;
 
				// Moves the window to its current Left/Top, sizes it to the bitmap, and replaces
				// its entire contents in one call.
				Win32API.UpdateLayeredWindow(Handle, screenDC, ref topLoc, ref bitMapSize, memDc, ref srcLoc, 0, ref blendFunc, Win32API.ULW_ALPHA);
			}
			finally
			{
				// A GDI bitmap cannot be deleted while it is selected into a DC, so the old object
				// is restored first.
				if (hBitmap != IntPtr.Zero)
				{
					Win32API.SelectObject(memDc, oldBits);
					Win32API.DeleteObject(hBitmap);
				}
				Win32API.ReleaseDC(IntPtr.Zero, screenDC);
				Win32API.DeleteDC(memDc);
			}
		}

		/// <summary>
		/// Shows a hand cursor only over the banner rectangle that DrawForm last recorded.
		/// </summary>
		private void SplashScreenForm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_bannerRect.Contains(e.Location))
			{
				this.Cursor = Cursors.Hand;
			}
			else
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Any mouse button pressed inside the banner opens the banner link.
		/// </summary>
		private void SplashScreenForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_bannerRect.Contains(e.Location))
			{
				GameSynth.WebUtils.Open(Globals.BannerManager.BannerLink);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// ClientSize 440x425 sets the size of the bitmap that DrawForm composes. The Activated and
		/// Load handlers wired here start the drawing and animation.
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
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(440, 425);
			this.ControlBox = false;
			this.ForeColor = System.Drawing.Color.Transparent;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SplashScreenForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SplashScreenForm";
			this.Activated += new System.EventHandler(this.SplashScreenForm_Activated);
			this.Load += new System.EventHandler(this.SplashScreenForm_Load);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SplashScreenForm_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SplashScreenForm_MouseMove);
			this.ResumeLayout(false);
		}
	}
}
