/*
 * Draws a vertical scroll bar as a panel: an arrow band BUTTON_SIZE pixels high at the top and at
 * the bottom, and a narrow track with a thumb between them. It keeps an integer value in step with
 * the thumb's pixel position. Value, the arrow presses, thumb dragging, track clicks, the mouse
 * wheel and SetMaximumValue all write the shared m_value and m_thumbTop, converting between them
 * through the thumb fraction over Minimum to Maximum - LargeChange. A press on the thumb sets
 * m_bThumbDown, the next mouse move turns it into a drag handled by MoveThumb, and mouse up clears
 * both flags. Mouse handlers record a ButtonState that the paint methods read to pick each part's
 * brush.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace GameSynth.Controls
{
    /// <summary>
    /// Panel-based scroll bar whose state is m_value plus the thumb's pixel offset m_thumbTop; the
    /// Value setter derives the thumb from the value, while the mouse handlers derive the value
    /// from the thumb.
    /// </summary>
    public class GameSynthVScrollBar : System.Windows.Forms.Panel
    {
        #region Member Variables
        /// <summary>
        /// Height in pixels of each arrow band; the track area is the control height minus twice
        /// this, e.g. 216 - 36 = 180.
        /// </summary>
        private const int BUTTON_SIZE = 18;
        private const int DISABLED_ARROW_ALPHA = 64; // Out of 255
        private const int DISABLED_THUMB_ALPHA = 16; // Out of 255

        Color m_arrowNormalColor = Color.DarkGray;
        Color m_arrowHoverColor  = Color.Gray;
        Color m_arrowPressedColor = Color.LightGray;

        Color m_thumbNormalColor = Color.FromArgb(56,56,61);
        Color m_thumbMovedColor = Color.FromArgb(73,73,79);
        /// <summary>
        /// Fills the 2-pixel track line drawn by DrawThumb.
        /// </summary>
        Color m_trackColor = Color.FromArgb(63,67,70);
        
        /// <summary>
        /// LargeChange sets the thumb's share of the track in GetThumbHeight and also lowers the
        /// largest reachable value to Maximum - LargeChange.
        /// </summary>
        private int m_largeChange = 10;
        /// <summary>
        /// SmallChange is a value step for the mouse wheel but a pixel step of the thumb for arrow
        /// presses.
        /// </summary>
        private int m_smallChange = 1;
        private int m_minimum;
        private int m_maximum = 100;
        private int m_value;
        /// <summary>
        /// Pointer offset from the thumb's top at the moment of the press, or 0 for a track click;
        /// MoveThumb subtracts it so the thumb doesn't jump under the pointer.
        /// </summary>
        private int m_clickPoint;        
        /// <summary>
        /// Thumb offset in pixels below the up-arrow band, kept in 0..maxThumbTop by the mouse
        /// handlers; painting and hit tests add BUTTON_SIZE to get the client Y.
        /// </summary>
        private int m_thumbTop;
        /// <summary>
        /// Lower bound for GetThumbHeight, applied after the cap to the track height.
        /// </summary>
        private int m_minimumThumbHeight = 1;
        /// <summary>
        /// Set when a press lands on the thumb (or on a click on the track); the next mouse move
        /// turns it into dragging until mouse up.
        /// </summary>
        private bool m_bThumbDown;
        /// <summary>
        /// True from the first mouse move after a thumb press until mouse up; while set,
        /// OnMouseMove moves the thumb instead of hit-testing.
        /// </summary>
        private bool m_bThumbDragging;
        /// <summary>
        /// When true, OnPaint clears with Parent.BackColor, so the control needs a Parent at paint
        /// time.
        /// </summary>
        private bool m_bUseParentBackColor = true;        
        /// <summary>
        /// Which part is hot or pressed; set by the mouse handlers, reset to None on mouse up and
        /// leave, and read by the draw methods to pick brushes.
        /// </summary>
        private ButtonState m_buttonState;
        #endregion

        #region Group: enum ButtonState

        /// <summary>
        /// Hover and press states for the arrows and thumb; the paint code tests UpPressed, UpHot,
        /// DownPressed, DownHot and ThumbMoved, and every other member paints the normal colour.
        /// </summary>
        private enum ButtonState
        {
            None, 
            UpNormal, 
            UpHot, 
            UpPressed, 
            DownNorml, 
            DownHot, 
            DownPressed, 
            ThumbNormal,
            ThumbMoved
        }

        #endregion        
        #region Member Events
        #region Group: System.Windows.Forms.ScrollBar Events Implementation
        #region Member Event: Scroll

        /// <summary>
        /// Raised after the value changes through Value, arrow presses, drags, clicks and
        /// SetMaximumValue; the Value setter and SetMaximumValue raise it before ValueChanged, the
        /// mouse handlers after.
        /// </summary>
        public event EventHandler Scroll;

        #endregion Member Event: Scroll
        #region Member Event: ValueChanged

        /// <summary>
        /// Raised on each call of the Value setter and on each mouse click, even when clamping
        /// leaves the value unchanged.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion Member Event: ValueChanged
        #endregion Group: System.Windows.Forms.ScrollBar Events Implementation
        #endregion Member Events

        #region Member Properties
        
        #region Group: System.Windows.Forms.ScrollBar Properties Implementation 

        #region Member Property: LargeChange

        /// <summary>
        /// Gets or sets the value added to or subtracted from the Value property when the scroll box is moved a large distance. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)] // Property visible in editor
        [Browsable(true)] // Property appears in property grid
        [DefaultValue(false)]
        public int LargeChange
        {
            get
            {
                return m_largeChange;
            }
            set
            {
                m_largeChange = value;
                // Refresh repaints with the new thumb height, but m_thumbTop keeps its old pixel
                // offset until Value or a mouse action sets it again.
                this.Refresh();
            }
        }

        #endregion Member Property: LargeChange
        #region Member Property: SmallChange

        /// <summary>
        /// Gets or sets the value added to or subtracted from the System.Windows.Forms.ScrollBar.Value property when the scroll box is moved a small distance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)] // Property visible in editor
        [Browsable(true)] // Property appears in property grid
        [DefaultValue(false)]
        public int SmallChange
        {
            get { return m_smallChange; }
            set {                 
                // Takes effect on the next wheel turn or arrow press; nothing already stored is
                // recomputed.
                m_smallChange = value;
                this.Refresh();
            }
        }

        #endregion Member Property: SmallChange
        #region Member Property: Minimum

        /// <summary>
        /// Gets or sets the lower limit of values of the scrollable range.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)] // Property visible in editor
        [Browsable(true)] // Property appears in property grid
        [DefaultValue(false)]
        public int Minimum
        {
            get 
            {
                return m_minimum;
            }
            set {
                // Changing Minimum doesn't re-clamp m_value or move the thumb; the next Value set
                // applies the new bound.
                m_minimum = value;
                this.Refresh(); 
            }
        }

        #endregion Member Property: Minimum
        #region Member Property: Maximum

        /// <summary>
        /// Gets or sets the upper limit of values of the scrollable range. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)] // Property visible in editor
        [Browsable(true)] // Property appears in property grid
        [DefaultValue(false)]
        public int Maximum
        {
            get 
            {
                return m_maximum;
            }
            set 
            {
                // Like Minimum, the stored value and thumb top stay as they are until Value is set
                // again or the thumb is moved.
                m_maximum = value;
                this.Refresh(); 
            }
        }

        #endregion Member Property: Maximum
        #region Member Property: Value

        /// <summary>
        /// Gets or sets a numeric value that represents the current position of the scroll box on the scroll bar control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)] // Property visible in editor
        [Browsable(true)] // Property appears in property grid
        [DefaultValue(false)]
        public int Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // The clamps run in order, first up to Minimum and then down to Maximum -
                // LargeChange, so when Maximum - LargeChange is below Minimum the upper clamp
                // wins.
                m_value = value;

                if (m_value < m_minimum)
                {
                    m_value = m_minimum;
                }

                // Largest reachable value: with Maximum 100 and LargeChange 10, setting 95 stores
                // 90.
                int MaxLargeChange = m_maximum - m_largeChange;
                if (m_value > MaxLargeChange)
                {
                    m_value = MaxLargeChange;
                }
                
                // Thumb geometry is recomputed from the current Height, so the pixel position
                // reflects the size at the time of the set.
                int drawableAreaHeight = this.Height - 2 * BUTTON_SIZE;
                int thumbHeight = GetThumbHeight();
                int maxThumbTop = drawableAreaHeight - thumbHeight;

                int valueRange = (MaxLargeChange) - m_minimum;
                float percentageFilled = 0;
                
                // With a zero range the fraction stays 0 and the thumb sits at the top, keeping
                // the division below from dividing by zero.
                if (valueRange != 0)
                {
                    // The ratio uses m_value - m_minimum, so the thumb position matches the
                    // value for any Minimum.
                    percentageFilled = (float)(m_value - m_minimum) / (float)valueRange;
                }

                // Example: Height 216 gives a 180-pixel track, thumb height 18 and maxThumbTop
                // 162; Value 45 with range 0..90 gives fraction 0.5 and thumb top 81.
                m_thumbTop = (int)(percentageFilled * maxThumbTop);
                this.Refresh();

                // Raise Scroll events
                if (Scroll != null)
                {
                    Scroll(this, EventArgs.Empty);
                }

                // Raise ValueChanged event.
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
}

        #endregion Member Property: Value
        #endregion Group: System.Windows.Forms.ScrollBar Properties Implementation

        #region Group: Color Properties

        public Color TrackColor
        {
            get
            {
                return m_trackColor;
            }
            set
            {
                m_trackColor = value;
            }
        }

        public Color ArrowNormalColor
        {
            get
            {
                return m_arrowNormalColor;
            }
            set
            {
                m_arrowNormalColor = value;
            }
        }

        public Color ArrowHoverColro
        {
            get
            {
                return m_arrowHoverColor;
            }
            set
            {
                m_arrowHoverColor = value;
            }
        }

        public Color ArrowPressedColor
        {
            get
            {
                return m_arrowPressedColor;
            }
            set
            {
                m_arrowPressedColor = value;                
            }
        }

        public Color ThumbNormalColor
        {
            get
            {
                return m_thumbNormalColor;
            }
            set
            {
                m_thumbNormalColor = value;
            }
        }

        public Color ThumbMovedColor
        {
            get
            {
                return m_thumbMovedColor;
            }
            set
            {
                m_thumbMovedColor = value;
            }
        }

        public int MinimumThumbHeight
        {
            get
            {
                return m_minimumThumbHeight;
            }
            set
            {
                m_minimumThumbHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that generally indicates whether the control 
        /// should use the same BackColor as its Parent.
        /// </summary>
        public bool UseParentBackColor
        {
            get
            {
                return m_bUseParentBackColor;
            }
            set
            {
                m_bUseParentBackColor = value;
                this.Refresh();
            }
        }
        #endregion Group: Color Properties

        #endregion Member Properties

        #region Constructor

        /// <summary>
        /// Instantiates a new instance of theGameSynthVScrollBar.
        /// </summary>
        public GameSynthVScrollBar()
        {
            // Double buffering and ResizeRedraw make each resize repaint the whole bar,
            // recomputing the thumb height from the new Height.
            this.DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Keeps the bar out of the Tab order; it is driven by the mouse and by code.
            this.TabStop = false;
        }
        #endregion Constructor

        protected override void OnPaint(PaintEventArgs e)
        {           
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            if (UseParentBackColor )
            {
                // Clearing first erases the previous thumb position before the three parts are
                // drawn over it.
                e.Graphics.Clear(this.Parent.BackColor);                
            }
            else
            {
                e.Graphics.Clear(this.BackColor);                
            }
            
            DrawUpArrow(e.Graphics);            
            DrawThumb(e.Graphics);
            DrawDownArrow(e.Graphics);
        }


        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // Wheel input is ignored while disabled or hidden; otherwise it goes through Value, so
            // the result is clamped and the thumb repositioned.
            if (this.Enabled && this.Visible)
            {
                // A positive delta (wheel turned away from the user) lowers the value by
                // SmallChange; a zero or negative delta raises it.
                if (Math.Sign(e.Delta) == 1)
                {
                    this.Value = m_value - m_smallChange;
                }
                else
                {
                    this.Value = m_value + m_smallChange;
                }
            }
        }


        protected override void OnMouseDown(MouseEventArgs e)
        {            
            //get the details for the track & grip area.
            int drawableArea = this.Height - 2 * BUTTON_SIZE;
            int thumbHeight = GetThumbHeight();
            // Value span less one page; together with maxThumbTop it gates the arrow steps, so the
            // fraction computed below never divides by zero.
            int MaxLargeChange = m_maximum - m_minimum - m_largeChange;
            int maxThumbTop = drawableArea - thumbHeight;

            //Check if the user pressed the scrollbar thumb
            Rectangle thumb = new Rectangle( new Point(0, m_thumbTop + BUTTON_SIZE), new Size(this.Width, thumbHeight));
            // The hit box spans the full control width while DrawThumb paints a 10-pixel-wide
            // thumb, so a press beside the thumb still grabs it.
            if (thumb.Contains(e.Location))
            {
                // Stored relative to the thumb's screen top (m_thumbTop + BUTTON_SIZE); MoveThumb
                // subtracts BUTTON_SIZE and this offset from the pointer Y.
                m_clickPoint = (e.Location.Y - (m_thumbTop + BUTTON_SIZE));
                m_bThumbDown = true;
            }
            

            //Check if the user pressed the upper arrow.
            Rectangle toParent = new Rectangle(0, 0, (this.Width - 1), BUTTON_SIZE);
            // The up-arrow hit band is the full BUTTON_SIZE height even though DrawUpArrow lays
            // out its triangle in a 16-pixel box.
            if (toParent.Contains(e.Location))
            {
                if (MaxLargeChange > 0 && maxThumbTop > 0)
                {
                    // The step moves the thumb in pixels and the value follows from the new
                    // fraction; e.g. thumb top 3 with SmallChange 5 goes to 0 and the value to
                    // Minimum.
                    if ((m_thumbTop - m_smallChange) < 0)
                    {
                        m_thumbTop = 0;
                    }
                    else
                    {
                        m_thumbTop -= m_smallChange;
                    }

                    float percentageFilled = (float)m_thumbTop / (float)maxThumbTop;
                    // Converts the thumb fraction to a value over Minimum..Maximum - LargeChange.
                    // Example: thumb top 90 of 180 with Maximum 100 and LargeChange 10 gives 45.
                    m_value = m_minimum + (int)(percentageFilled * (m_maximum - m_largeChange - m_minimum));

                    // The arrow handlers set m_value directly, bypassing the Value setter's
                    // clamping, and raise ValueChanged before Scroll.
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, EventArgs.Empty);
                    }

                    if (Scroll != null)
                    {
                        Scroll(this, EventArgs.Empty);
                    }
                    
                    // The pressed colour shows until OnMouseUp resets the state to None.
                    m_buttonState = ButtonState.UpPressed;
                    this.Refresh();
                }
            }


            //Check if the user pressed the down arrow.
            Rectangle arrow = new Rectangle(0, this.Height - BUTTON_SIZE, this.Width - 1, BUTTON_SIZE);
            if (arrow.Contains(e.Location))
            {
                if (MaxLargeChange > 0 && maxThumbTop > 0)
                {
                    // Mirrors the up arrow, clamped at maxThumbTop so the thumb's bottom stays on
                    // the track; at maxThumbTop the value becomes Maximum - LargeChange.
                    if ((m_thumbTop + m_smallChange) > maxThumbTop)
                    {
                        m_thumbTop = maxThumbTop;
                    }
                    else
                    {
                        m_thumbTop += m_smallChange;
                    }

                    float percentageFilled = (float)m_thumbTop / (float)maxThumbTop;
                    m_value = m_minimum + (int)(percentageFilled * (m_maximum - m_largeChange - m_minimum));

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, EventArgs.Empty);
                    }

                    if (Scroll != null)
                    {
                        Scroll(this, EventArgs.Empty);
                    }
                    
                    m_buttonState = ButtonState.DownPressed;
                    this.Refresh();
                }
            }

            // The base call comes last, so MouseDown subscribers see the already updated value and
            // thumb.
            base.OnMouseDown(e);
        }


        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Mouse up ends both the pending press and any drag; later moves only hit-test.
            m_bThumbDown = false;
            m_bThumbDragging = false;

            m_buttonState = ButtonState.None;
            this.Refresh();
            base.OnMouseUp(e);
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The first move after a thumb press or track click promotes it to a drag.
            if(m_bThumbDown)
            {
                m_bThumbDragging = true;
            }
            
            if (m_bThumbDragging)
            {
                m_buttonState = ButtonState.ThumbMoved;
                // Each drag move raises both events, even when MoveThumb's clamping leaves the
                // value as it was.
                MoveThumb(e.Y);

                if (ValueChanged != null)
                    {
                    ValueChanged( this, EventArgs.Empty );
                }

                if (Scroll != null)
                    {
                    Scroll( this, EventArgs.Empty );
                }
            }
            else
            {
                //mouse is hovering over
                //See what he's hovering over..
                Rectangle thumb = new Rectangle(0, m_thumbTop + BUTTON_SIZE, this.Width, GetThumbHeight() );
                Rectangle upArrow = new Rectangle(0, 0, this.Width - 1, BUTTON_SIZE);
                Rectangle downArrow = new Rectangle(0, this.Height - BUTTON_SIZE, this.Width - 1, BUTTON_SIZE);

                // The thumb is tested first, so where it overlaps an arrow band its state wins;
                // ThumbMoved is used for hover as well as for dragging.
                if (thumb.Contains(e.Location))
                {
                    m_buttonState = ButtonState.ThumbMoved;
                }
                else
                {
                    if (upArrow.Contains(e.Location) )
                    {
                        m_buttonState = ButtonState.UpHot;
                    }
                    else if (downArrow.Contains(e.Location))
                    {
                        m_buttonState = ButtonState.DownHot;
                    }
                    else
                    {
                        m_buttonState = ButtonState.None;
                    }
                }

                // Repaints on every hover move so the hot colours follow the pointer.
                this.Refresh();
            }

          
            base.OnMouseMove(e);
        }


        protected override void OnMouseClick(MouseEventArgs e)
        {
            // A click on the track between the arrows moves the thumb top to the pointer; a press on
            // the thumb keeps its grab offset, and clicks on the arrows leave the thumb where their
            // step put it.
            if (!m_bThumbDown && e.Y >= BUTTON_SIZE && e.Y < this.Height - BUTTON_SIZE)
            {
                // A zero offset makes MoveThumb put the thumb's top at the pointer, e.g. a click
                // at Y 100 gives thumb top 82; m_bThumbDown stays set until mouse up.
                m_clickPoint = 0;
                m_bThumbDown = true;
            }
            MoveThumb(e.Y);

            // Both events are raised on every click, including arrow clicks that already raised
            // them in OnMouseDown.
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }

            if (Scroll != null)
            {
                Scroll(this, EventArgs.Empty);
            }

            base.OnMouseClick(e);
        }


        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving the control clears any hot or pressed colour.
            m_buttonState = ButtonState.None;
            this.Refresh();
            base.OnMouseLeave(e);
        }


        /// <summary>
        /// Moves the thumb to the bottom and sets the value to Maximum - LargeChange. When
        /// maxThumbTop is 0 the thumb fills the track and counts as fully moved.
        /// </summary>
        public void SetMaximumValue()
        {
            int drawableArea = 
                this.Height - 2 * BUTTON_SIZE;
            int thumbHeight = GetThumbHeight();
            int maxThumbTop =
                drawableArea - thumbHeight;

            m_thumbTop = maxThumbTop;
            float percentageFilled = maxThumbTop != 0 ? (float)m_thumbTop / (float)maxThumbTop : 1f;
            // The value is the fraction times (Maximum - LargeChange); with the thumb at the
            // bottom the fraction is 1, so Maximum 100 and LargeChange 10 give 90.
            m_value = (int)(percentageFilled * (m_maximum - m_largeChange));

            // Raises Scroll before ValueChanged, then repaints.
            if (Scroll != null)
            {
                Scroll(this, EventArgs.Empty);
            }
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
            this.Refresh();
        }


        /// <summary>
        /// Thumb height is LargeChange's share of Maximum times the track height, capped at the
        /// track height and then raised to MinimumThumbHeight, which is applied last and so wins
        /// over the cap. Example: Height 216, LargeChange 10 and Maximum 100 give 0.1 × 180 = 18
        /// pixels.
        /// </summary>
        private int GetThumbHeight()
        {
            int drawableArea = this.Height - 2 * BUTTON_SIZE;
            int thumbHeight = (int)(((float)m_largeChange / (float)m_maximum) * drawableArea);
            
            if (thumbHeight > drawableArea)
            {
                thumbHeight = drawableArea;
            }

            if (thumbHeight <= m_minimumThumbHeight)
            {
                thumbHeight = m_minimumThumbHeight;
            }

            return thumbHeight;
        }


        //The upper arrow.
        private void DrawUpArrow(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
           
            //Grab the button dimensions.
            Rectangle arrowRect = new Rectangle( 0, 0, (this.Width - 1), 16);

            // The triangle is centred in a Width - 1 by 16 box at the top, apex 4 above the centre
            // and base 4 below; with Width 20 the points are (9.5, 4), (5.5, 12) and (13.5, 12).
            PointF center = new PointF(arrowRect.Width / 2f, (arrowRect.Height / 2f));            
            List<PointF> upArrow = new List<PointF>();

            upArrow.Add(new PointF(center.X, center.Y - 4));
            upArrow.Add(new PointF(center.X - 4, center.Y + 4));
            upArrow.Add(new PointF(center.X + 4, center.Y + 4));

            // While disabled the arrow is not filled, so only the cleared background shows.
            if (Enabled)
            {
                if (m_buttonState == ButtonState.UpPressed)
                {
                    using (SolidBrush br = new SolidBrush(CustomScrollBarInfra.COLOR_SCROLL_BUTTON_PRESSED))
                    {
                        g.FillPolygon(br, upArrow.ToArray());
                    }
                }
                else if (m_buttonState == ButtonState.UpHot)
                {
                    using (SolidBrush br = new SolidBrush(CustomScrollBarInfra.COLOR_SCROLL_BUTTON_HOT))
                    {
                        g.FillPolygon(br, upArrow.ToArray());
                    }
                }
                else
                {
                    using (SolidBrush br = new SolidBrush(CustomScrollBarInfra.COLOR_SCROLL_BUTTON_NORMAL))
                    {
                        g.FillPolygon(br, upArrow.ToArray());
                    }
                }
            }
        }

        private void DrawThumb(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            int drawableArea = this.Height - 2 * BUTTON_SIZE;
            // The track is a 2-pixel-wide line centred horizontally over the whole area between
            // the arrow bands, and it is drawn even when disabled.
            Rectangle track = new Rectangle((int)((float)this.Width / 2.0f) - 1, BUTTON_SIZE, 2, drawableArea);
            using (SolidBrush br = new SolidBrush(this.m_trackColor))
            {
                g.FillRectangle(br, track);
            }

            int thumbHeight = GetThumbHeight();            
            
            // The thumb is 10 pixels wide, centred, and drawn one pixel above m_thumbTop +
            // BUTTON_SIZE; it is painted only while Enabled.
            int left = (int)((float)this.Width / 2.0f - 5.0f);
            track = new Rectangle(left, m_thumbTop + BUTTON_SIZE -1, 10, thumbHeight);

            if (Enabled)
            {
                // ThumbMoved covers both hover and drag, so both use the move colour.
                if (m_buttonState == ButtonState.ThumbMoved)
                {
                    using (SolidBrush br = new SolidBrush(CustomScrollBarInfra.COLOR_SCROLL_THUMB_MOVE))
                    {
                        g.FillRectangle(br, track);
                    }
                }
                else
                {
                    using (SolidBrush br = new SolidBrush(CustomScrollBarInfra.COLOR_SCROLL_THUMB_NORMAL))
                    {
                        g.FillRectangle(br, track);
                    }
                }
            }

          
        }

        //down arrow.
        private void DrawDownArrow(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
           
            Rectangle arrowRect = new Rectangle(0, this.Height - BUTTON_SIZE, (this.Width - 1), 14);

            // The centre is shifted by the box origin because the box starts at Height -
            // BUTTON_SIZE; with Height 216 and Width 20 the centre is (9.5, 205), the apex (9.5,
            // 212) and the base at Y 204.
            PointF center = new PointF(arrowRect.Width / 2f, arrowRect.Height / 2f);
            center.X += arrowRect.X;
            center.Y += arrowRect.Y;
            List<PointF> downArrow = new List<PointF>();
            downArrow.Add(new PointF(center.X, center.Y + 7));
            downArrow.Add(new PointF(center.X - 4, center.Y - 1));
            downArrow.Add(new PointF(center.X + 4, center.Y - 1));

            if (Enabled)
            {
                //Draw the down arrow.
                if (m_buttonState == ButtonState.DownPressed)
                {
                    using (SolidBrush br = new SolidBrush(CustomScrollBarInfra.COLOR_SCROLL_BUTTON_PRESSED))
                    {
                        g.FillPolygon(br, downArrow.ToArray());
                    }
                }
                else if (m_buttonState == ButtonState.DownHot)
                {
                    using (SolidBrush br = new SolidBrush(CustomScrollBarInfra.COLOR_SCROLL_BUTTON_HOT))
                    {
                        g.FillPolygon(br, downArrow.ToArray());
                    }
                }
                else
                {
                    using (SolidBrush br = new SolidBrush(CustomScrollBarInfra.COLOR_SCROLL_BUTTON_NORMAL))
                    {
                        g.FillPolygon(br, downArrow.ToArray());
                    }
                }
            }            
        }

        private void MoveThumb(int y)
        {
            // The full Maximum - Minimum span serves only as a guard; the value itself is mapped
            // over Minimum..Maximum - LargeChange.
            int valueRange = m_maximum - m_minimum;
            
            int drawableArea = this.Height - 2 * BUTTON_SIZE;
            int thumbHeight = GetThumbHeight();
            int clickPoint = m_clickPoint;
            int maxThumbTop = drawableArea - thumbHeight;

            // Nothing changes unless a press or track click set m_bThumbDown and the thumb has
            // room to move; this also keeps a zero maxThumbTop out of the divisor.
            if (m_bThumbDown && valueRange > 0 && maxThumbTop > 0)
            {
                // The pointer Y less the arrow band and grab offset gives the wanted thumb top,
                // clamped to 0..maxThumbTop. Example: y 100 with offset 5 gives 77; with
                // maxThumbTop 162 and range 0..90 the value becomes (int)(77 / 162 × 90) = 42.
                int movePoint = y - (BUTTON_SIZE + clickPoint);                

                if (movePoint < 0)
                {
                    m_thumbTop = movePoint = 0;
                }
                else if (movePoint > maxThumbTop)
                {
                    m_thumbTop = movePoint = maxThumbTop;
                }
                else
                {
                    m_thumbTop = movePoint;
                }

                float percentageFilled = (float)m_thumbTop / (float)maxThumbTop;
                // The value is derived from the thumb fraction over Minimum..Maximum - LargeChange.
                m_value = m_minimum + (int)(percentageFilled * (m_maximum - m_largeChange - m_minimum));

                this.Refresh();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Repaints on entry; the hover state itself is set by the next OnMouseMove.
            Refresh();
            base.OnMouseEnter(e);
        }
    }
}
