using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DSP_SciFi.Win32;

namespace DSP_SciFi
{
    /// <summary>
    /// Borderless message window drawn as a layered window: the whole look, including shadow and a
    /// hand-drawn caret, is rendered into a bitmap and pushed with UpdateLayeredWindow.
    /// </summary>
    public class DropShadowForm : Form
    {
        #region Enums
        public enum MessageType
        {
            About,
            Error,
            Export,
            License,
            Message,
            Question,
            Render,
            Settings,
            Warning
        }
        #endregion

        #region Attributes
        private Bitmap m_formImage;
        private Point m_formLastPoint;
        private Bitmap m_grayBorderImage;
        private Bitmap m_caretImage;
        private bool m_bNeedCaret = false;
        private bool m_bCaretDrawing = false;
        private Control m_needCaretControl;
        private IContainer components;
        private Timer m_timer;
        #endregion

        #region Properties
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_EX_LAYERED; without it UpdateLayeredWindow in SetBits has no effect and the
                // per-pixel alpha shadow cannot show.
                cp.ExStyle |= 0x80000;
                return cp;
            }
        } 
        #endregion

        #region Methods
        public DropShadowForm(MessageType messageType,
                              Control customWindow,
                              string windowTitle)
        {
            InitializeComponent();

            Text = windowTitle;
            // Adjust the minimal form height to fit the icon according the control height
            // This also adjusts the width with the resource image
            string iconResourceName = "SF_" + messageType.ToString().ToUpperInvariant() + "_ICON_PICT";
            Bitmap iconImage = (Bitmap)DSPSciFi.Properties.Resources
                                                        .ResourceManager
                                                        .GetObject(iconResourceName);
            int height = customWindow.Height;

            // The form never gets shorter than its MinimumSize height, even for a short custom
            // window.
            if (height <= MinimumSize.Height)
            {
                height = MinimumSize.Height;
            }

            // Width grows by the custom window's width on top of the designer width, which leaves
            // room for the icon column.
            Size = new Size(Size.Width + customWindow.Width, height);

            // Adjust the controls location relatively to the form
            AddEventsToCustomWindow(customWindow.Controls);

            // The custom window sits right of the icon column; the icon image width sets that
            // column.
            customWindow.Location = new Point(iconImage.Width, 0);
            Controls.Add(customWindow);

            // Handle mouse clicks on button
            foreach (object control in Controls)
            {
                Control castedControl = control as Control;

                if (castedControl != null)
                {
                    castedControl.MouseClick += DrawFormEvent;
                    castedControl.MouseHover += DrawFormEvent;
                    castedControl.MouseLeave += DrawFormEvent;
                    castedControl.MouseUp += DrawFormEvent;
                    castedControl.MouseDown += DrawFormEvent;
                    castedControl.MouseWheel += DrawFormEvent;
                    castedControl.Visible = true;
                }
            }

            // Draw everything
            m_formImage = new Bitmap(Size.Width, Size.Height);
            Graphics graphics = Graphics.FromImage(m_formImage);
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            // The white body is drawn first so the icon column and border paint over it.
            DrawRoundCornerFillPath(graphics, 1, Color.White);

            // Draw the icon
            Bitmap iconBorder = new Bitmap(iconImage.Width, Height);
            Graphics borderGraphics = Graphics.FromImage(iconBorder);
            borderGraphics.SmoothingMode = SmoothingMode.HighQuality;

            Color background = iconImage.GetPixel(0, 0);
            DrawRoundCornerFillPath(borderGraphics, 1, background);

            graphics.DrawImage(iconBorder,
                                0,
                                0,
                                new RectangleF(0,
                                                0,
                                                iconImage.Width,
                                                iconBorder.Height),
                                GraphicsUnit.Pixel);

            // Centres the icon vertically, e.g. form height 82 and icon height 64 give an offset
            // of 9.
            int iconYOffset = Size.Height / 2 - iconImage.Size.Height / 2;

            graphics.DrawImage(iconImage, 0, iconYOffset, iconImage.Width, iconImage.Height);

            // Draw the GREY border TOP/LEFT
            m_grayBorderImage = new Bitmap(Width, Height);
            borderGraphics = Graphics.FromImage(m_grayBorderImage);
            borderGraphics.SmoothingMode = SmoothingMode.HighQuality;
            DrawRoundCornerDrawPath(borderGraphics,
                                     1,
                                     Color.FromArgb(255, 96, 96, 96),
                                     1,
                                     1);

            // Draw the shadow
            Point newShadowOffset;
            // Shadow 5px blur, offset 6px right and down, black at alpha 80. The result is larger
            // than the form, and m_formImage now includes the shadow margin.
            m_formImage = AppendDropShadow(m_formImage, 5, new Point(6, 6), Color.FromArgb(80, Color.Black), out newShadowOffset);

            DrawForm();
            // Seeds the drag anchor before any MouseDown has set it.
            m_formLastPoint = Location;
        }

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

        /// <summary>
        /// Copies a 32bpp premultiplied-compatible ARGB bitmap onto the layered window at its
        /// current position. Any other pixel format throws.
        /// </summary>
        private void SetBits(Bitmap bitmap)
        {
            if (!Image.IsCanonicalPixelFormat(bitmap.PixelFormat) ||
                !Image.IsAlphaPixelFormat(bitmap.PixelFormat))
            {
                throw new ApplicationException("The picture must be a 32bit picture with alpha channel.");
            }

            IntPtr oldBits = IntPtr.Zero;
            IntPtr screenDC = Win32.Win32API.GetDC(IntPtr.Zero);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr memDc = Win32.Win32API.CreateCompatibleDC(screenDC);

            try
            {
                Win32.Win32API.Win32Point topLoc = new Win32.Win32API.Win32Point(Left, Top);
                Win32.Win32API.Win32Size bitMapSize = new Win32.Win32API.Win32Size(bitmap.Width, bitmap.Height);
                Win32.Win32API.BLENDFUNCTION blendFunc = new Win32.Win32API.BLENDFUNCTION();
                Win32.Win32API.Win32Point srcLoc = new Win32.Win32API.Win32Point(0, 0);

                // GetHbitmap with a transparent background keeps the alpha channel in the GDI
                // bitmap.
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                oldBits = Win32.Win32API.SelectObject(memDc, hBitmap);

                blendFunc.BlendOp = Win32.Win32API.AC_SRC_OVER;
                blendFunc.SourceConstantAlpha = 255;
                // AC_SRC_ALPHA makes the window use per-pixel alpha, so the shadow fades instead
                // of being opaque.
                blendFunc.AlphaFormat = Win32.Win32API.AC_SRC_ALPHA;
                blendFunc.BlendFlags = 0;

                Win32.Win32API.UpdateLayeredWindow(Handle,
                                                    screenDC,
                                                    ref topLoc,
                                                    ref bitMapSize,
                                                    memDc,
                                                    ref srcLoc,
                                                    0,
                                                    ref blendFunc,
                                                    Win32.Win32API.ULW_ALPHA);
            }
            finally
            {
                // The old object is restored before DeleteObject, since a bitmap still selected
                // into a DC cannot be deleted.
                if (hBitmap != IntPtr.Zero)
                {
                    Win32.Win32API.SelectObject(memDc, oldBits);
                    Win32.Win32API.DeleteObject(hBitmap);
                }

                Win32.Win32API.ReleaseDC(IntPtr.Zero, screenDC);
                Win32.Win32API.DeleteDC(memDc);
            }
        }

        /// <summary>
        /// Redraws every control onto the form image and pushes it to the screen; a layered window
        /// does not paint its children itself.
        /// </summary>
        private void DrawForm()
        {
            Bitmap drawBitmap = m_formImage;

            Graphics drawGraphics = Graphics.FromImage(drawBitmap);
            drawGraphics.SmoothingMode = SmoothingMode.HighQuality;


            foreach (Control control in Controls)
            {
                Point drawControlLocation = new Point(control.Location.X, control.Location.Y);
                control.DrawToBitmap(drawBitmap, new Rectangle(drawControlLocation, control.Size));

                foreach (Control childControl in control.Controls)
                {
                    // Each visible child is drawn over its parent's image; hidden ones stay out.
                    if (childControl.Visible)
                    {
                        Point drawChildLocation = new Point(drawControlLocation.X + childControl.Location.X, drawControlLocation.Y + childControl.Location.Y);
                        childControl.DrawToBitmap(drawBitmap, new Rectangle(drawChildLocation, childControl.Size));
                    }

                    DrawCaret(childControl, drawGraphics, drawControlLocation);
                }
            }

            // Border goes on last so it stays above control images.
            drawGraphics.DrawImage(m_grayBorderImage, 0, 0, m_grayBorderImage.Width, m_grayBorderImage.Height);

            SetBits(drawBitmap);
        }
        
        /// <summary>
        /// Returns a new bitmap holding the shadow with srcBmp drawn over it, or null on bad input
        /// or any failure. baseOffset gets how much larger than the source the result is.
        /// </summary>
        private unsafe Bitmap AppendDropShadow(Bitmap srcBmp, int blur, Point distance, Color shadowColor, out Point baseOffset)
        {
            baseOffset = new Point(0, 0);

            if ((srcBmp == null) || (blur < 0))
            {
                return null;
            }

            Rectangle destRect = new Rectangle(0, 0, srcBmp.Width, srcBmp.Height);

            Rectangle srcRect = destRect;
            // The shadow is the source shape moved by distance, then grown by blur on every side
            // for the blur spread.
            srcRect.Offset(distance.X, distance.Y);

            Rectangle maskRect = srcRect;
            maskRect.Inflate(blur, blur);

            // Example: 100x82 source, distance 6 and blur 5 give maskRect (1,1,110,92) and
            // fullRect 111x93, so baseOffset is (11,11).
            Rectangle fullRect = Rectangle.Union(destRect, maskRect);

            // Calc the bitmap offset
            baseOffset.X = fullRect.Width - destRect.Width;
            baseOffset.Y = fullRect.Height - destRect.Height;

            Bitmap fullBmp = new Bitmap(fullRect.Width, fullRect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            try
            {
                // Lock the bitmap datas
                System.Drawing.Imaging.BitmapData fullData = fullBmp.LockBits(new Rectangle(0, 0, fullRect.Width, fullRect.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                System.Drawing.Imaging.BitmapData srcData = srcBmp.LockBits(destRect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                // Initialize the pointer
                byte* pFull = (byte*)fullData.Scan0 + (maskRect.Y - fullRect.Y) * fullData.Stride + (maskRect.X - fullRect.X) * 4;
                // Starts 2*blur rows and columns before the source origin; the bounds checks in
                // the loop skip the out-of-range pixels so they are never read.
                byte* pSrc = (byte*)srcData.Scan0 + (0 - blur - blur) * srcData.Stride + (0 - blur - blur) * 4;

                // Initialize other infomations
                int maskWidth = maskRect.Width;
                int maskHeight = maskRect.Height;

                int srcWidth = srcBmp.Width;
                int srcHeight = srcBmp.Height;

                // Box area, e.g. blur 5 gives an 11x11 window of 121 pixels.
                int blurSize = (1 + blur + blur) * (1 + blur + blur);

                byte shadowR = shadowColor.R;
                byte shadowB = shadowColor.B;
                byte shadowG = shadowColor.G;

                float shadowAlpha = (float)shadowColor.A / 255;

                int fullStep = fullData.Stride;
                int srcStep = srcData.Stride;

                for (int y = 0; y < maskHeight; ++y)
                {
                    byte* pFullRow = pFull;
                    byte* pSrcRow = pSrc;

                    for (int x = 0; x < maskWidth; ++x)
                    {
                        int brightnessSum = 0;
                        byte* pSrcBlur = pSrcRow;

                        // Averages source alpha over the (2*blur+1)^2 box ending at (x, y), so the
                        // shadow takes the source's outline.
                        for (int blurRow = y - blur - blur; blurRow <= y; ++blurRow)
                        {
                            if ((blurRow >= 0) && (blurRow < srcHeight))
                            {
                                byte* pSrcBlurColumn = pSrcBlur;

                                for (int blurColumn = x - blur - blur; blurColumn <= x; ++blurColumn)
                                {
                                    if ((blurColumn >= 0) && (blurColumn < srcWidth))
                                    {
                                        // Byte 3 of each BGRA pixel is alpha.
                                        brightnessSum += pSrcBlurColumn[3];
                                    }

                                    ++pSrcBlurColumn;
                                    pSrcBlurColumn += 3;
                                }
                            }

                            pSrcBlur += srcStep;
                        }

                        // Color, Making the shadow by combining a transparent color with the blur area
                        pFullRow[0] = shadowB;
                        pFullRow[1] = shadowG;
                        pFullRow[2] = shadowR;

                        // Alpha
                        pFullRow[3] = (byte)((brightnessSum / blurSize) * shadowAlpha);

                        ++pSrcRow;
                        pSrcRow += 3;
                        pFullRow += 4;
                    }

                    pFull += fullStep;
                    pSrc += srcStep;
                }

                srcBmp.UnlockBits(srcData);
                fullBmp.UnlockBits(fullData);

                // Draw source disposition
                using (Graphics g = Graphics.FromImage(fullBmp))
                {
                    // Source goes over the shadow at its unshifted origin.
                    g.DrawImage(srcBmp, destRect.X - fullRect.X, destRect.Y - fullRect.Y, srcBmp.Width, srcBmp.Height);
                }

                return fullBmp;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// angle is used as the arc's bounding-box size, i.e. the corner diameter in pixels.
        /// </summary>
        private void DrawRoundCornerFillPath(Graphics graphics,
                                             int angle,
                                             Color color)
        {
            Rectangle bounds = ClientRectangle;

            using (GraphicsPath path = new GraphicsPath())
            {
                path.StartFigure();
                path.AddArc(bounds.Right - angle, bounds.Top, angle, angle, 270, 90);
                path.AddArc(bounds.Right - angle, bounds.Bottom - angle, angle, angle, 0, 90);
                path.AddArc(bounds.Left, bounds.Bottom - angle, angle, angle, 90, 90);
                path.AddArc(bounds.Left, bounds.Top, angle, angle, 180, 90);
                path.CloseFigure();

                using (SolidBrush brush = new SolidBrush(color))
                {
                    graphics.FillPath(brush, path);
                }
            }
        }

        /// <summary>
        /// offset pulls the right and bottom edges in so the pen stays inside the client area.
        /// </summary>
        private void DrawRoundCornerDrawPath(Graphics graphics,
                                             int angle,
                                             Color color,
                                             int width,
                                             int offset)
        {
            Rectangle bounds = ClientRectangle;

            using (GraphicsPath path = new GraphicsPath())
            {
                path.StartFigure();
                path.AddArc(bounds.Right - angle - offset, bounds.Top, angle, angle, 270, 90);
                path.AddArc(bounds.Right - angle - offset, bounds.Bottom - angle - offset, angle, angle, 0, 90);
                path.AddArc(bounds.Left, bounds.Bottom - angle - offset, angle, angle, 90, 90);
                path.AddArc(bounds.Left, bounds.Top, angle, angle, 180, 90);
                path.CloseFigure();

                using (Pen pen = new Pen(color, width))
                {
                    graphics.DrawPath(pen, path);
                }
            }
        }

        #region Events
        /// <summary>
        /// Only editable text fields get a drawn caret, since the real caret does not show on a
        /// layered window. Every focus change first stops the blink and clears the old caret.
        /// </summary>
        private void GotFocusEvent(object sender, EventArgs e)
        {
            m_timer.Stop();
            m_bNeedCaret = false;
            m_caretImage = null;

            TextBox textBox = sender as TextBox;

            if (textBox != null && !textBox.ReadOnly)
            {
                m_bNeedCaret = true;

                CreateCaretImage(textBox.Height);
                m_needCaretControl = (Control)sender;

                m_timer.Start();
            }

            ComboBox comboBox = sender as ComboBox;

            if (comboBox != null && comboBox.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                m_bNeedCaret = true;

                CreateCaretImage(comboBox.Height);
                m_needCaretControl = (Control)sender;

                m_timer.Start();
            }

            NumericUpDown numBox = sender as NumericUpDown;

            if (numBox != null)
            {
                m_bNeedCaret = true;

                CreateCaretImage(numBox.Height);
                m_needCaretControl = (Control)sender;

                m_timer.Start();
            }
        } 
        #endregion

        private void CreateCaretImage(int controlHeight)
        {
            // Caret is 1px wide and 80% of the control height; DrawCaret offsets it by 10% so it
            // sits centred.
            m_caretImage = new Bitmap(1, (int)(controlHeight * 0.8f));
            Graphics.FromImage(m_caretImage).Clear(Color.Black);
        }

        /// <summary>
        /// Hooks redraw events on every nested control, because the layered window only updates
        /// when DrawForm is called.
        /// </summary>
        private void AddEventsToCustomWindow(Control.ControlCollection controls)
        {
            foreach (Control c in controls)
            {
                c.MouseClick += DrawFormEvent;
                c.MouseHover += DrawFormEvent;
                c.MouseLeave += DrawFormEvent;
                c.MouseUp += DrawFormEvent;
                c.MouseDown += DrawFormEvent;
                c.MouseMove += DrawFormEvent;
                c.MouseWheel += DrawFormEvent;
                c.KeyUp += DrawFormEvent;
                c.TextChanged += DrawFormEvent;
                c.GotFocus += DrawFormEvent;
                // Added after the redraw handler, so caret state is set after that redraw; the
                // timer draws the caret on its next tick.
                c.GotFocus += GotFocusEvent;

                var listView = c as ListView;

                if (listView != null)
                {
                    listView.ColumnWidthChanged += DrawFormEvent;
                    listView.ColumnWidthChanging += DrawFormEvent;
                }

                AddEventsToCustomWindow(c.Controls);
            }
        }

        /// <summary>
        /// Walks down the control tree adding each level's location, so the caret lands in form
        /// coordinates.
        /// </summary>
        private void DrawCaret(Control control, Graphics g, Point drawLocation)
        {
            if (control.Equals(m_needCaretControl))
            {
                if (m_bNeedCaret && m_bCaretDrawing)
                {
                    Point caretPos = new Point();

                    Win32.Win32API.GetCaretPos(out caretPos);

                    // GetCaretPos returns the caret relative to the focused control; the extra 2px
                    // nudges it right.
                    drawLocation.X += control.Location.X + caretPos.X + 2;
                    drawLocation.Y += control.Location.Y + caretPos.Y + (int)(control.Height * 0.1f);

                    g.DrawImage(m_caretImage, new Rectangle(drawLocation, m_caretImage.Size));
                }
                return;
            }

            drawLocation.X += control.Location.X;
            drawLocation.Y += control.Location.Y;

            foreach (Control childControl in control.Controls)
            {
                DrawCaret(childControl, g, drawLocation);
            }
        }

        /// <summary>
        /// The drag handlers move the form by the cursor offset from where the press happened,
        /// since the form has no title bar.
        /// </summary>
        private void DropShadowForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.Left += e.X - m_formLastPoint.X;
                this.Top += e.Y - m_formLastPoint.Y;
            }
        }

        private void m_panel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.Left += e.X - m_formLastPoint.X;
                this.Top += e.Y - m_formLastPoint.Y;
            }
        }

        private void m_pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.Left += e.X - m_formLastPoint.X;
                this.Top += e.Y - m_formLastPoint.Y;
            }
        }

        private void DropShadowForm_MouseDown(object sender, MouseEventArgs e)
        {
            m_formLastPoint = new Point(e.X, e.Y);
        }

        private void m_pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            m_formLastPoint = new Point(e.X, e.Y);
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            DrawForm();
            // Toggles after drawing, so the caret shows on alternate 500 ms ticks.
            m_bCaretDrawing = !m_bCaretDrawing;
        }

        private void DropShadowForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_timer.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(100, 82);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(100, 82);
            this.Name = "DropShadowForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DropShadowForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DropShadowForm_FormClosing);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DropShadowForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DropShadowForm_MouseMove);
            this.ResumeLayout(false);

        } 
        #endregion
    }
}
