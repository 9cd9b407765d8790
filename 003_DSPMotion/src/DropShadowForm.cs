/*
 * Shows a borderless dialog that wraps a caller's control, optionally with a coloured icon strip
 * on the left, as a per-pixel-alpha layered window with a blurred drop shadow. The constructor
 * builds one background bitmap (rounded fill, icon strip, shadow), and DrawForm then paints the
 * hosted controls into that same bitmap and pushes it to the screen with UpdateLayeredWindow.
 * Because the window's look comes only from that bitmap, mouse, key, text and focus events on
 * every hosted control are hooked to call DrawForm again. A 500 ms timer redraws and blinks a
 * drawn caret for the editable control that has focus. Dragging with the left button moves the
 * form unless CanMove is false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;

using DSP_Motion.Win32;

namespace DSP_Motion
{
	public class DropShadowForm : Form
	{
		/// <summary>
		/// Each value except None picks an icon resource named "MO_" + upper-case name +
		/// "_ICON_PICT", for example Error gives MO_ERROR_ICON_PICT.
		/// </summary>
		public enum MessageType
		{
			About = 0,
			Error = 1,
			Export = 2,
			License = 3,
			Message = 4,
			Question = 5,
			Render = 6,
			Settings = 7,
			Warning = 8,
			None = 9,
		}

        private MessageType m_messageType;
		/// <summary>
		/// Background with shadow; DrawForm draws controls over it in place, so it also keeps
		/// earlier control output.
		/// </summary>
		private Bitmap m_formImage;    //描画する
		/// <summary>
		/// Client-space point where the left button went down, used as the drag anchor.
		/// </summary>
		private Point m_formLastPoint;
		/// <summary>
		/// Only set when an icon was found; DrawForm overlays it as a 1-pixel black outline.
		/// </summary>
		private Bitmap m_grayBorderImage;
		private Bitmap m_caretImage;
		/// <summary>
		/// True while the focused control is one that shows a caret; m_bCaretDrawing is the blink
		/// phase toggled by the timer.
		/// </summary>
		private bool m_bNeedCaret;
		private bool m_bCaretDrawing;
		private Control m_needCaretControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private Timer m_timer;

        private bool m_bCanMove = true;

		public bool CanMove
		{
			get{ return m_bCanMove; }
			set{ m_bCanMove = value; }
		}

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams =  base.CreateParams;
                // UpdateLayeredWindow in SetBits works only on a window that has this extended
                // style.
                createParams.ExStyle |= 0x80000;      //これを指定することで、レイヤードウィンドウになった
                return createParams;
            }
        }

        /// <summary>
        /// Initializes a new instance of the DropShadowForm class.
        /// </summary>
        public DropShadowForm(
            MessageType messageType, 
            Control customWindow, 
            string windowTitle)
        {
			InitializeComponent();

            Text = windowTitle;
			m_messageType = messageType;

			//----------------------------
			// load a icon image
			//----------------------------
			string resourceName = "MO_" + messageType.ToString().ToUpper(CultureInfo.InvariantCulture) + "_ICON_PICT";
			Bitmap iconImage = (Bitmap)Properties.Resources.ResourceManager.GetObject(resourceName);

			//----------------------------
			// resize form
			//----------------------------
			int customWindowHeight = customWindow.Height;
			// The height is at least MinimumSize.Height (82 from the designer), so a 300x50 custom
			// control gives a form 82 pixels tall.
			if(customWindowHeight <= this.MinimumSize.Height)
			{
				customWindowHeight = this.MinimumSize.Height;
			}
			if(iconImage == null)
			{
				Size = new Size(customWindow.Width, customWindowHeight);
			}
			else
			{
				// With an icon, the form's current width is kept as room for the icon strip and
				// the custom control is added beside it.
				Size = new Size(Size.Width + customWindow.Width, customWindowHeight);
			}

            // Centres the form inside the main form's pad area: a pad at X offset 10, width 600
            // and a form 400 wide gives Left = main X + 10 + 100.
            Location = new Point(
                (Globals.MainForm.Location.X + MainForm.PadX) + (MainForm.PadWidth - this.Width)  / 2,
                (Globals.MainForm.Location.Y + MainForm.PadY) + (MainForm.PadHeight - this.Height) / 2
            );

			//----------------------------
			// monitoring custom win controls
			//----------------------------
			AddEventsToCustomWindow(customWindow.Controls);

			//----------------------------
			// add custom window 
			//----------------------------
			customWindow.Location = new Point(
                iconImage == null ? 0 : iconImage.Width, 0);
			Controls.Add(customWindow);//カスタムウィンドウを指定する

			//----------------------------
			// add events to top level controls
			//----------------------------
			foreach(Control ctrl in Controls)
			{
				// Subscribing in the form's constructor means the form's delegates stay attached
				// to the caller's control.
				Control customEvent = ctrl as Control;
				if(customEvent == null)continue;
				customEvent.MouseClick	+= new MouseEventHandler(DrawFormEvent);
				customEvent.MouseHover	+= new EventHandler(DrawFormEvent);
				customEvent.MouseLeave	+= new EventHandler(DrawFormEvent);
				customEvent.MouseUp		+= new MouseEventHandler(DrawFormEvent);
				customEvent.MouseDown	+= new MouseEventHandler(DrawFormEvent);
				customEvent.MouseWheel	+= new MouseEventHandler(DrawFormEvent);
				customEvent.Visible		= true;
			}

			//----------------------------
			// create the background image
			//----------------------------
			m_formImage = new Bitmap(Size.Width, Size.Height);
			Graphics g = Graphics.FromImage(m_formImage);
			g.SmoothingMode = SmoothingMode.HighQuality; 
			// The rounded rectangle uses the whole client area, so this fills the form with the
			// dark background colour.
			DrawRoundCornerFillPath(g, 1, Color.FromArgb(51,54,64));

			if(iconImage != null)
			{
				Bitmap iconBorder = new Bitmap(iconImage.Width, Height);
				Graphics g2 = Graphics.FromImage(iconBorder);
				g2.SmoothingMode = SmoothingMode.HighQuality;
				// The strip is filled with the icon's top-left pixel colour so the icon blends
				// into a strip as tall as the form.
				Color color = iconImage.GetPixel(0,0);
				DrawRoundCornerFillPath(g2, 1, color);
				g.DrawImage(iconBorder,
					0, 0,
					new RectangleF(0, 0,
					iconImage.Width, iconBorder.Height),
					GraphicsUnit.Pixel);

				// Centres the icon vertically: an 82-pixel form and a 48-pixel icon give a top of
				// 41 - 24 = 17.
				int syntheticImageTop  = Size.Height / 2 - iconImage.Size.Height / 2;
				g.DrawImage(iconImage, 0, syntheticImageTop, iconImage.Width, iconImage.Height);

				m_grayBorderImage = new Bitmap(this.Width, this.Height);
				g2 = Graphics.FromImage(m_grayBorderImage);
				g2.SmoothingMode = SmoothingMode.HighQuality;
				// Offset 1 pulls the right and bottom edges in by one pixel so a 1-pixel pen stays
				// inside the bitmap.
				DrawRoundCornerDrawPath(g2, 1, Color.FromArgb(255,0,0,0),1,1);
			}

			Point offset = new Point();
			// With blur 5 and distance (6, 6) the shadow image is 11 pixels wider and taller than
			// the form; the form image is copied at (0, 0), so control coordinates still match.
			// The offset result is not used.
			m_formImage = AppendDropShadow(m_formImage, 5, new Point(6, 6), Color.FromArgb(0x50, Color.Black), out offset);
			DrawForm();
			m_formLastPoint = this.Location;
		}

		/// <summary>
		/// The overloads match the handler signatures of the hooked events; each one only
		/// re-renders, since normal painting of child controls does not show on a window updated
		/// through UpdateLayeredWindow.
		/// </summary>
		private void DrawFormEvent(object sender, EventArgs e)
		{
			DrawForm();
		}
		private void DrawFormEvent(object sender, MouseEventArgs e)
		{
			DrawForm();
		}
		private void DrawFormEvent(object sender, KeyEventArgs e)
		{
			DrawForm();
		}
		private void DrawFormEvent(object sender, ColumnWidthChangedEventArgs e)
		{
			DrawForm();
		}
		private void DrawFormEvent(object sender, PaintEventArgs e)
		{
			DrawForm();
		}

		private void SetBits(Bitmap bitmap)
		{
			// Rejects anything but a canonical 32-bit format with alpha, because ULW_ALPHA with
			// AC_SRC_ALPHA reads a per-pixel alpha channel.
			if(!Image.IsCanonicalPixelFormat(bitmap.PixelFormat) || !Image.IsAlphaPixelFormat(bitmap.PixelFormat))
				throw new ApplicationException("The picture must be a 32bit picture with alpha channel.");

			IntPtr oldBits = IntPtr.Zero;
			IntPtr screenDC = Win32API.GetDC(IntPtr.Zero);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr memDc = Win32API.CreateCompatibleDC(screenDC);

			try
			{
				Win32API.Win32Point topLoc = new Win32API.Win32Point(this.Left, this.Top);
				Win32API.Win32Size bitMapSize = new Win32API.Win32Size(bitmap.Width, bitmap.Height);
				Win32API.BLENDFUNCTION blendFunc = new Win32API.BLENDFUNCTION();
				Win32API.Win32Point srcLoc = new Win32API.Win32Point(0, 0);

				// The HBITMAP is created with a fully transparent background colour so alpha is
				// kept.
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				oldBits = Win32API.SelectObject(memDc, hBitmap);

				blendFunc.BlendOp = Win32API.AC_SRC_OVER;
				// 255 applies no extra constant transparency; per-pixel alpha alone decides what
				// is visible.
				blendFunc.SourceConstantAlpha = 255;
				blendFunc.AlphaFormat = Win32API.AC_SRC_ALPHA;
				blendFunc.BlendFlags = 0;

				// Places the layered window at the form's current Left and Top, sized to the whole
				// bitmap including its shadow margin.
				Win32API.UpdateLayeredWindow(this.Handle, screenDC, ref topLoc, ref bitMapSize, memDc, ref srcLoc, 0, ref blendFunc, Win32API.ULW_ALPHA);
			}
			finally
			{
				if (hBitmap != IntPtr.Zero)
				{
					// The original bitmap is selected back into the memory DC before the HBITMAP
					// is deleted, so the bitmap is no longer selected when it is freed.
					Win32API.SelectObject(memDc, oldBits);
					Win32API.DeleteObject(hBitmap);
				}
				Win32API.ReleaseDC(IntPtr.Zero, screenDC);
				Win32API.DeleteDC(memDc);
			}
		}



		/// <summary>
		/// フォームの表示を更新する
		/// </summary>
		public void DrawForm()
		{
			// Draws straight into the stored background, so each call paints over the previous
			// frame instead of starting from a clean copy.
			Bitmap formImage = m_formImage;

			Graphics g = Graphics.FromImage(formImage);
			g.SmoothingMode = SmoothingMode.HighQuality;

			//--------------------
			// draw top level controls
			//--------------------
			foreach(Control ctrl in this.Controls)
			{
				Point drawLocation = new Point(ctrl.Location.X , ctrl.Location.Y );
				// DrawToBitmap renders the control into the bitmap at its location in the form.
				ctrl.DrawToBitmap(formImage, new Rectangle(drawLocation, ctrl.Size));

				//--------------------
				// draw child controls
				//--------------------
				foreach(Control ctrl2 in ctrl.Controls)
				{
					if(ctrl2.Visible) // show
					{
						Point drawLocation2 = new Point(
							drawLocation.X + ctrl2.Location.X,
							drawLocation.Y + ctrl2.Location.Y);

						// Only one level of children is drawn explicitly; deeper controls appear
						// only as far as a child's own DrawToBitmap draws them.
						ctrl2.DrawToBitmap(formImage, new Rectangle(drawLocation2, ctrl2.Size));
					}

					//--------------------
					// draw caret
					//--------------------
					DrawCaret(ctrl2 , g, drawLocation);
				}
			}

			//--------------------
			// draw border
			//--------------------
			if(m_messageType != MessageType.None && m_grayBorderImage != null)
			{
			 	g.DrawImage(this.m_grayBorderImage,
					0, 0, this.m_grayBorderImage.Width, this.m_grayBorderImage.Height);
			}

			// Pushes the finished frame to the screen; without it nothing that was drawn becomes
			// visible.
			SetBits(formImage);
		}


		/// <summary>
		/// Builds a new bitmap holding a box-blurred shadow made from the source's alpha, with the
		/// source drawn over it. It returns null when srcBmp is null, blur is negative or any step
		/// throws.
		/// </summary>
		private unsafe Bitmap AppendDropShadow(Bitmap srcBmp, int blur, Point distance, Color shadowColor, out Point baseOffset)
		{
			baseOffset = new Point(0, 0);

			if (srcBmp == null || blur < 0)
			{
				return null;
			}

			Rectangle rectBmp = new Rectangle(0, 0, srcBmp.Width, srcBmp.Height);
			Rectangle rectShadow = rectBmp;
			rectShadow.Offset(distance.X, distance.Y);
			Rectangle rectShadowBlur = rectShadow;
			// Rectangles for blur 5, distance (6, 6) and a 100x82 source: shadow at (6, 6),
			// blurred shadow at (1, 1) sized 110x92, and a union of 111x93.
			rectShadowBlur.Inflate(blur, blur);
			Rectangle rectNew = Rectangle.Union(rectBmp, rectShadowBlur);
			baseOffset.X = rectNew.Width - rectBmp.Width;
			baseOffset.Y = rectNew.Height - rectBmp.Height;

			Bitmap newBmp = new Bitmap(rectNew.Width, rectNew.Height, PixelFormat.Format32bppArgb);

			try
			{
				BitmapData newData = newBmp.LockBits(new Rectangle(0, 0, rectNew.Width, rectNew.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
				BitmapData bmpData = srcBmp.LockBits(rectBmp, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

				byte* pNew = (byte*)newData.Scan0 + (rectShadowBlur.Y - rectNew.Y) * newData.Stride + (rectShadowBlur.X - rectNew.X) * 4;
				// Starts 2*blur rows and columns before the source origin, so the window for
				// output (x, y) covers source rows y-2*blur..y and columns x-2*blur..x. Pixels
				// outside the source are skipped by the bounds checks and are never read.
				byte* pSrc = (byte*)bmpData.Scan0 - (blur + blur) * bmpData.Stride - (blur + blur) * 4;

				int blurWidth = rectShadowBlur.Width;
				int blurHeight = rectShadowBlur.Height;
				int bmpWidth = srcBmp.Width;
				int bmpHeight = srcBmp.Height;
				// Number of pixels in one (2*blur+1)-square window: 11*11 = 121 for blur 5.
				int numer = (1 + blur + blur) * (1 + blur + blur);
				byte r = shadowColor.R;
				byte g = shadowColor.G;
				byte b = shadowColor.B;
				float a = shadowColor.A / (float)0xFF;
				int strideNew = newData.Stride;
				int strideSrc = bmpData.Stride;
				for (int y = 0; y < blurHeight; y++)
				{
					byte* pOneNew = pNew;
					byte* pOneSrc = pSrc;
					for (int x = 0; x < blurWidth; x++)
					{
						int sum = 0;

						byte* pOneBlurSrc = pOneSrc;
						for (int i = y - blur - blur; i <= y; i++)
						{
							if (i >= 0 && i < bmpHeight)
							{
								byte* pOneBlurSrc2 = pOneBlurSrc;
								for (int j = x - blur - blur; j <= x; j++)
								{
									if (j >= 0 && j < bmpWidth)
									{
										// Only the alpha byte (offset 3 in BGRA order) counts, so
										// the shadow follows the source's shape, not its colours.
										sum += pOneBlurSrc2[3];
									}
									pOneBlurSrc2 += 4;
								}
							}
							pOneBlurSrc += strideSrc;
						}

						pOneNew[0] = b;
						pOneNew[1] = g;
						pOneNew[2] = r;
						// Integer division comes before scaling: a fully opaque window gives
						// 121*255/121 = 255, times 0x50/255 gives an alpha of 80.
						pOneNew[3] = (byte)(sum / numer * a);

					    pOneNew += 4;
					    pOneSrc += 4;
					}
					pNew += strideNew;
					pSrc += strideSrc;
				}

				// Both bitmaps must be unlocked before the source can be drawn onto the new bitmap
				// through Graphics.
				srcBmp.UnlockBits(bmpData);
				newBmp.UnlockBits(newData);

				using (Graphics graphics = Graphics.FromImage(newBmp))
				{
					graphics.DrawImage(srcBmp, rectBmp.X - rectNew.X, rectBmp.Y - rectNew.Y, srcBmp.Width, srcBmp.Height);
				}

				return newBmp;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// 指定したグラフィックオブジェクトに円弧長方形のパスを描画する。
		/// </summary>
		/// <param name="graphics">描画を行ったGraphicsオブジェクト</param>
		private void DrawRoundCornerFillPath(Graphics graphics, int angle, Color color)
		{
			Rectangle rect = this.ClientRectangle;

			using (GraphicsPath path = new GraphicsPath())
			{
				path.StartFigure();
				path.AddArc(rect.Right - angle, rect.Top, angle, angle, 270, 90);
				path.AddArc(rect.Right - angle, rect.Bottom - angle, angle, angle, 0, 90);
				path.AddArc(rect.Left, rect.Bottom - angle, angle, angle, 90, 90);
				path.AddArc(rect.Left, rect.Top, angle, angle, 180, 90);
				path.CloseFigure();

				using (SolidBrush brush = new SolidBrush(color))
				{
					graphics.FillPath(brush, path);
				}
			}
		}

		private void DrawRoundCornerDrawPath(Graphics graphics, int angle, Color color, int width, int offset)
		{
			Rectangle rect = this.ClientRectangle;

			using (GraphicsPath path = new GraphicsPath())
			{
				path.StartFigure();
				path.AddArc(rect.Right - angle - offset, rect.Top	 , angle, angle, 270, 90);
				path.AddArc(rect.Right - angle - offset, rect.Bottom - angle - offset, angle, angle, 0, 90);
				path.AddArc(rect.Left, rect.Bottom - angle - offset	, angle, angle, 90, 90);
				path.AddArc(rect.Left, rect.Top, angle, angle, 180, 90);
				path.CloseFigure();

				using (Pen pen = new Pen(color, width))
				{
					graphics.DrawPath(pen, path);
				}
			}
		}


		private void GotFocusEvent(object sender, EventArgs e)
		{
			// Each focus change first clears the caret state; only an editable TextBox, a ComboBox
			// that allows typing, or a NumericUpDown turns it back on.
			m_timer.Stop();
			m_bNeedCaret = false;
			m_caretImage = null;

			// TextBox
			TextBox textBox = sender as TextBox;
			if (textBox != null)
			{
				// A read-only TextBox returns here, so the caret state stays cleared and the timer
				// stays stopped.
				if (textBox.ReadOnly)
				{
					return;
				}

				m_bNeedCaret = true;
				CreateCaretImage(textBox.Height);
				m_needCaretControl = (Control) sender;
				m_timer.Start();
			}

			// ComboBox
			ComboBox cmb = sender as ComboBox;
			if (cmb != null)
			{
				if (cmb.DropDownStyle == ComboBoxStyle.DropDownList)
				{
					return;
				}

				m_bNeedCaret = true;
				CreateCaretImage(cmb.Height);
				m_needCaretControl = (Control) sender;
				m_timer.Start();
			}

			// NumericUpDown
			NumericUpDown nud = sender as NumericUpDown;
			if (nud != null)
			{
				m_bNeedCaret = true;
				CreateCaretImage(nud.Height);
				m_needCaretControl = (Control)sender;
				m_timer.Start();
			}
		}

		private void CreateCaretImage(int controlHeight)
		{
			//--------------------
			//キャレット用ビットマップを作成
			//--------------------
			m_caretImage = new Bitmap(1, (int)(controlHeight * 0.8f));
			Graphics g = Graphics.FromImage(m_caretImage);
			g.Clear(Color.Black);
		}



		private void AddEventsToCustomWindow(Control.ControlCollection controls)
		{
			foreach(Control ctrl in controls)
			{
				ctrl.MouseClick		+= new MouseEventHandler(DrawFormEvent);
				ctrl.MouseHover		+= new EventHandler(DrawFormEvent);
				ctrl.MouseLeave		+= new EventHandler(DrawFormEvent);
				ctrl.MouseUp		+= new MouseEventHandler(DrawFormEvent);
				ctrl.MouseDown		+= new MouseEventHandler(DrawFormEvent);
				ctrl.MouseMove		+= new MouseEventHandler(DrawFormEvent);
				ctrl.MouseWheel		+= new MouseEventHandler(DrawFormEvent);

				ctrl.KeyUp			+= new KeyEventHandler(DrawFormEvent);
				ctrl.KeyDown		+= new KeyEventHandler(DrawFormEvent);

				ctrl.TextChanged	+= new EventHandler(DrawFormEvent);
				ctrl.GotFocus		+= new EventHandler(DrawFormEvent);
				// Added after DrawFormEvent, so a redraw runs before the caret state changes; the
				// next timer tick redraws with the new state.
				ctrl.GotFocus		+= GotFocusEvent;
				var listView = ctrl as ListView;
				if(listView != null)
				{
					listView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(DrawFormEvent);
					listView.ColumnWidthChanging += new ColumnWidthChangingEventHandler(DrawFormEvent);
				}

				AddEventsToCustomWindow(ctrl.Controls);
			}
		}

		private void DrawCaret(Control control, Graphics g, Point drawLocation)
		{
			// Not the caret control: the offset is passed on and its children are searched; the
			// Point is a copy, so sibling calls keep their own offset.
			if(!control.Equals(m_needCaretControl))
			{
				//--------------------
				// 親からラストコントロールまでのオフセットを計算
				//--------------------
				drawLocation.X += control.Location.X;
				drawLocation.Y += control.Location.Y;

				//--------------------
				// コントロールを探す
				//--------------------
				foreach(Control ctrl in control.Controls)
				{
					DrawCaret(ctrl, g, drawLocation);
				}
				return;
			}

			//--------------------
			// キャレットを描画
			//--------------------
			if(m_bNeedCaret && m_bCaretDrawing)
			{
				Point caretPosition = new Point();
				// GetCaretPos gives the position in the client coordinates of the window that owns
				// the system caret.
				Win32API.GetCaretPos(out caretPosition);

				drawLocation.X += control.Location.X + caretPosition.X + 2;
				// Nudged 2 pixels right and down by 10% of the control's height, so an 80%-tall
				// caret is centred vertically.
				drawLocation.Y += control.Location.Y + caretPosition.Y + (int)(control.Height * 0.1f);

				g.DrawImage(
					m_caretImage,
					new Rectangle(drawLocation, this.m_caretImage.Size));
			}
		}


		private void DropShadowForm_MouseMove(object sender, MouseEventArgs e)
		{
            if(false == CanMove) return;

			if(e.Button==MouseButtons.Left)
			{
				// m_formLastPoint is in client coordinates, so moving by the difference keeps the
				// grabbed point under the cursor.
				this.Left +=  e.X - this.m_formLastPoint.X;
				this.Top +=  e.Y -this.m_formLastPoint.Y;
			}
		}


		private void m_panel_MouseMove(object sender, MouseEventArgs e)
		{
            if(false == CanMove) return;

			if(e.Button==MouseButtons.Left)
			{
				// Same drag rule as DropShadowForm_MouseMove.
				this.Left +=  e.X - this.m_formLastPoint.X;
				this.Top +=  e.Y -this.m_formLastPoint.Y;
			}
		}


		private void m_pictureBox_MouseMove(object sender, MouseEventArgs e)
		{
            if(false == CanMove) return;

			if(e.Button==MouseButtons.Left)
			{
				// Same drag rule as DropShadowForm_MouseMove.
				this.Left +=  e.X - this.m_formLastPoint.X;
				this.Top +=  e.Y -this.m_formLastPoint.Y;
			}
		}



		private void DropShadowForm_MouseDown(object sender, MouseEventArgs e)
		{
			// Records the grab point used by the MouseMove handlers.
			m_formLastPoint = new Point(e.X, e.Y);
		}
		private void m_pictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			this.m_formLastPoint = new Point(e.X, e.Y);
		}


		private void m_timer_Tick(object sender, EventArgs e)
		{
			DrawForm();
			// Toggled after drawing, so each 500 ms tick shows the opposite caret phase from the
			// one before.
			m_bCaretDrawing = !m_bCaretDrawing;
		}

		private void DropShadowForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Stops the blink timer so ticks no longer redraw a form that is closing.
			m_timer.Stop();
		}

		private void DropShadowForm_Load(object sender, System.EventArgs e)
		{
            //Move if AlwaysOnTop == TRUE.
            if(true == Globals.AlwaysOnTop)
            {
                // Keeps the dialog above other windows when the application is set to stay on top.
                this.TopMost = true;
            }
		}

#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropShadowForm));
            this.m_timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // m_timer
            // 
            this.m_timer.Interval = 500;
            this.m_timer.Tick += new System.EventHandler(this.m_timer_Tick);
            // 
            // DropShadowForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(54)))), ((int)(((byte)(64)))));
            this.ClientSize = new System.Drawing.Size(100, 82);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(100, 82);
            this.Name = "DropShadowForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "DropShadowForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DropShadowForm_FormClosing);
            this.Load += new System.EventHandler(this.DropShadowForm_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DropShadowForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DropShadowForm_MouseMove);
            this.ResumeLayout(false);

		}
#endregion
	}
}
