/*
 * A WinForms slider that keeps a position from 0 to 1 and a random spread around that position.
 * The position is converted to a display value through AudioUtils, using the display range and
 * scale. A left drag inside the control's height moves the position. Once the drag leaves the
 * control above or below, it switches to widening or narrowing the spread, and keys step both
 * values. Every change reports the display value plus lower and upper random bounds, clipped by
 * the per-side limits in m_randomRange. UpdateSlideArea must run after any size or thumb change,
 * since painting and hit tests read the pixel rectangles it builds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using GameSynth.Data;

namespace GameSynth
{
    public class GameSynthRandomRangeSlider : UserControl
    {
        #region definitions

        private const int INITIAL_THUMB_WIDTH = 20;

        private const int INITIAL_THUMB_HEIGHT = 20;

        private const int INITIAL_SLIDE_AREA_HEIGHT = 6;

        /// <summary>
        /// Pixels of vertical drag outside the control per whole unit of random value: a pointer 75
        /// px above the top adds 75 / 150 = 0.5 to the random value held at the start of the drag.
        /// </summary>
        private const float RANDOM_VALUE_CHANGEABLE_AREA = 150;

        #endregion definitions

        #region events 

        /// <summary>
        /// value is the display value, and randomMin and randomMax are the display-space edges of
        /// the random band, already limited by the per-side caps.
        /// </summary>
        public delegate void GameSynthRandomRangeSliderEventHandler(GameSynthRandomRangeSlider sender, float value , float randomMin , float randomMax);

        /// <summary>
        /// Painting hook for the disabled state; it receives the Graphics and the rectangle the
        /// normal painting would have used.
        /// </summary>
        public delegate void GameSynthRandomRangeSliderExtraPaintingEventHandler(GameSynthRandomRangeSlider sender, Graphics g, RectangleF clipRectangle);

        /// <summary>
        /// Raised through CallValueChanged by the InnerValue, DisplayValue and DisplayValueScale
        /// setters, even when the assigned value equals the old one.
        /// </summary>
        public event GameSynthRandomRangeSliderEventHandler ValueChanged;

        /// <summary>
        /// Raised only from the RandomValue setter, so keyboard, drag and detail-form changes of
        /// the spread all arrive here.
        /// </summary>
        public event GameSynthRandomRangeSliderEventHandler RandomRangeChanged;

        /// <summary>
        /// Used only when the control is disabled and a thumb image is set; without a handler, no
        /// thumb is drawn in that state.
        /// </summary>
        public event GameSynthRandomRangeSliderExtraPaintingEventHandler DisableThumbPaint;

        /// <summary>
        /// When disabled, the value fill is left entirely to this handler; without one, nothing is
        /// filled.
        /// </summary>
        public event GameSynthRandomRangeSliderExtraPaintingEventHandler DisableValueAreaPaint;

        /// <summary>
        /// Replaces the band painting only when disabled and a handler exists; otherwise the band
        /// is painted as usual, even while disabled.
        /// </summary>
        public event GameSynthRandomRangeSliderExtraPaintingEventHandler DisableRandomRangePaint;

        #endregion events 

        #region nested type

        /// <summary>
        /// Min/max pair whose Range (Maximum minus Minimum) is recomputed on every set; no order is
        /// enforced, so Range can be negative. It serves both as the display range and as the
        /// random caps, where Minimum is the allowed distance below the value and Maximum the
        /// distance above.
        /// </summary>
        public class ValueRange
        {
            #region fields

            float m_minimum;

            float m_maxmum;

            float m_range;

            #endregion fields

            #region properties

            public float Minimum
            {
                get { return m_minimum; }
                set
                {
                    m_minimum = value;
                    // Both setters recompute m_range, so Minimum and Maximum can be assigned in
                    // either order.
                    m_range = m_maxmum - m_minimum;
                }
            }

            public float Maximum
            {
                get { return m_maxmum; }
                set
                {
                    m_maxmum = value;
                    m_range = m_maxmum - m_minimum;
                }
            }

            public float Range { get { return m_range; } }

            #endregion properties

            #region constructor

            /// <summary>
            /// All three fields stay at zero, which the slider treats as having no random range.
            /// </summary>
            public ValueRange() { }

            public ValueRange(float min, float max)
            {
                Minimum = min;
                Maximum = max;
            }

            /// <summary>
            /// Sets the same cap on both sides; new ValueRange(50) allows 50 display units below
            /// and 50 above the value.
            /// </summary>
            public ValueRange(float randomRange)
            {
                Minimum = randomRange;
                Maximum = randomRange;
            }

            #endregion constructor
        }

        #endregion

        //==============================//

        #region fields

        #region about slider

        float m_innerValue;                     // slider thumb position value (0.0f to 1.0f)

        /// <summary>
        /// Half-width of the band in 0 to 1 units; the band spans position ± this value, and the
        /// setter limits it to 0..m_maximumRandomValue.
        /// </summary>
        float m_innerRandomValue;               // random value (0.0f to 1.0f)

        /// <summary>
        /// Baseline for drag changes of the spread, and the spread of the ghost band while the
        /// detail form is open; a mouse move without the left button resets it to
        /// m_innerRandomValue.
        /// </summary>
        float m_tempRandomValue;

        /// <summary>
        /// Track rectangle, inset by half a thumb width at each end so the thumb centre meets the
        /// track ends at 0 and 1.
        /// </summary>
        Rectangle m_slidableArea = Rectangle.Empty;

        Color m_slidableAreaColor = Color.FromArgb(14, 14, 27);

        Color m_valueAreaColor = Color.FromArgb(87, 87, 96);

        Color m_randomAreaColor = Color.FromArgb(255, 246, 0);

        /// <summary>
        /// Kept in step with m_innerValue by the value setters and by SetRange.
        /// </summary>
        float m_displayValue;                   // displayed value

        NumberParameter.Scale m_displayValueScale;

        /// <summary>
        /// Thumb and track sizes in pixels; their property setters rebuild the geometry, and the
        /// height setters also fix the control height.
        /// </summary>
        int m_thumbHeight;           

        int m_thumbWidth;

        int m_slideAreaHeight;

        /// <summary>
        /// Thumb travel: X is 0 and Width is control width minus thumb width, so the thumb's left
        /// edge is Width × position.
        /// </summary>
        Rectangle m_thumbArea = Rectangle.Empty;

        Image m_thumbImage;

        Color m_thumbColor = Color.Black;

        /// <summary>
        /// Set once a left drag leaves the control vertically; it stays set until the mouse moves
        /// or clicks without the left button.
        /// </summary>
        bool m_bIsRandomValueChange;

        /// <summary>
        /// Upper bound for m_innerRandomValue, itself kept within 0..1 by its setter.
        /// </summary>
        float m_maximumRandomValue = 1.0f;

        /// <summary>
        /// True only while ShowMorePreciselyRandomRangeSettingForm has its dialog open; it makes
        /// DrawRandomValueArea add the ghost band.
        /// </summary>
        bool m_bShowVirtualRandomRange;


        #endregion about slider

        #region settings

        /// <summary>
        /// Keyboard steps in 0 to 1 units; each setter limits them to 0..1.
        /// </summary>
        float m_smallIncrementalValue = 0.1f;
                 
        float m_largeIncrementalValue = 0.5f;

        float m_randomIncrementalValue = 0.1f;

        #endregion about settings

        #region value range

        /// <summary>
        /// Display range applied by the AudioUtils conversions; 0 to 100 by default.
        /// </summary>
        ValueRange m_displayValueRange = new ValueRange(0.0f, 100.0f);

        /// <summary>
        /// Per-side cap on the spread in display units, 50 each way by default; both zero turns
        /// random editing off.
        /// </summary>
        ValueRange m_randomRange = new ValueRange(50.0f);

        #endregion value range

        #region container 

        System.ComponentModel.IContainer components;

        #endregion container

        #endregion fields

        //===========================// 

        #region properties

        /// <summary>
        /// Value(innervalue) for model (0.0f to 1.0f)
        /// </summary>
        public float InnerValue
        {
            get { return m_innerValue; }
            set
            {
                // Clamped to 0..1 first, so 1.3 is stored as 1.0; then the display value is
                // derived, subscribers are told and the control repaints.
                m_innerValue = Math.Max(Math.Min(value, 1.0f), 0.0f);
                m_displayValue = AudioUtils.InnerValueToDisplayValue(m_innerValue, m_displayValueScale, m_displayValueRange.Minimum, m_displayValueRange.Maximum);
                CallValueChanged();
                Refresh();
            }
        }

        /// <summary>
        /// Value for display
        /// </summary>
        public float DisplayValue
        {
            get { return m_displayValue; }
            set
            {
                // Clamped to the display range before converting back, so SetValue(150) on the
                // default 0 to 100 range stores 100.
                m_displayValue = Math.Max(Math.Min(value, m_displayValueRange.Maximum), m_displayValueRange.Minimum);
                m_innerValue = AudioUtils.DisplayValueToInnerValue(m_displayValue, m_displayValueScale, m_displayValueRange.Minimum, m_displayValueRange.Maximum);
                CallValueChanged();
                Refresh();
            }
        }

        public NumberParameter.Scale DisplayValueScale
        {
            get { return m_displayValueScale; }
            set
            {
                m_displayValueScale = value;
                // The position is kept and only the display value is recomputed, so the thumb
                // stays put while the reported number can change.
                m_displayValue = AudioUtils.InnerValueToDisplayValue(m_innerValue, m_displayValueScale, m_displayValueRange.Minimum, m_displayValueRange.Maximum);
                CallValueChanged();
                Refresh();
            }
        }
        
        public int ThumbWidth
        {
            get { return m_thumbWidth; }
            set
            {
                m_thumbWidth = value;
                // Width only affects the horizontal layout, so the height is left alone here.
                UpdateSlideArea();
            }
        }

        public int ThumbHeight
        {
            get { return m_thumbHeight; }
            set
            {
                m_thumbHeight = value;
                // SetHeight resizes the control to the larger of thumb and track height and
                // rebuilds the geometry.
                SetHeight();
            }
        }

        public int SlidableAreaHeight
        {
            get { return m_slideAreaHeight; }
            set
            {
                m_slideAreaHeight = value;
                SetHeight();
            }
        }

        public Image ThumbImage
        {
            get { return m_thumbImage;}
            set 
            { 
                m_thumbImage = value;
                // A null image keeps the previous thumb size, and DrawThumb then falls back to a
                // filled rectangle in ThumbColor.
                if (m_thumbImage != null)
                {
                    ThumbWidth = m_thumbImage.Width;
                    ThumbHeight = m_thumbImage.Height;
                }
            }
        }

        public Color ThumbColor
        {
            get { return m_thumbColor; }
            // The colour setters do not repaint; new colours appear on the next paint.
            set { m_thumbColor = value; }
        }

        public Color ColorOfSlideArea
        {
            get { return m_slidableAreaColor; }
            set { m_slidableAreaColor = value; }
        }

        public Color ColorOfValueArea
        {
            get { return m_valueAreaColor; }
            set { m_valueAreaColor = value; }
        }

        public Color ColorOfRandomArea
        {
            get { return m_randomAreaColor; }
            set { m_randomAreaColor = value; }
        }

        public float RandomValue
        {
            get { return m_innerRandomValue; }
            set
            {
                m_innerRandomValue = value;
                // First limit: 0..m_maximumRandomValue.
                CheckValueLimit(ref m_innerRandomValue, m_maximumRandomValue);
                // very special update event
                if (RandomValueMinimum == 0.0f && RandomValueMaximum == 1.0f)
                {
                    // With random caps set, this branch runs only when the band already covers the
                    // whole 0 to 1 track. The spread is then cut to the larger distance to either
                    // end: position 0.3 with spread 0.9 becomes max(0.3, 1 − 0.3) = 0.7.
                    float max = Math.Max(m_innerValue, RandomValueMaximum - m_innerValue);
                    m_innerRandomValue = max;
                    CheckValueLimit(ref m_innerRandomValue, m_maximumRandomValue);
                }
                if (RandomRangeChanged != null)
                {
                    // Lower edge: position minus spread, floored at 0, converted to display units,
                    // then raised to at least value − m_randomRange.Minimum. With value 60, a
                    // converted edge of 5 and a cap of 50, the reported edge is 10.
                    float minRange = m_innerValue - m_innerRandomValue;
                    if (minRange < 0.0f)
                    {
                        minRange = 0.0f;
                    }
                    minRange = GetDisplayRandomRangeValue(minRange);
                    if (minRange < GetValue() - m_randomRange.Minimum)
                    {
                        minRange = GetValue() - m_randomRange.Minimum;
                    }

                    // Upper edge: the mirror case, capped at 1 before conversion and then at value
                    // + m_randomRange.Maximum.
                    float maxRange = m_innerValue + m_innerRandomValue;
                    if (maxRange > 1.0f)
                    {
                        maxRange = 1.0f;
                    }
                    maxRange = GetDisplayRandomRangeValue(maxRange);
                    if (maxRange > GetValue() + m_randomRange.Maximum)
                    {
                        maxRange = GetValue() + m_randomRange.Maximum;
                    }

                    RandomRangeChanged(this, GetValue(), minRange, maxRange);
                }
                // Repaints even when nobody is subscribed, so the band always follows the new
                // spread.
                Refresh();
            }
        }

        public float MaximumRandomValue
        {
            get { return m_maximumRandomValue;}
            set
            {
                m_maximumRandomValue = value;
                // Limited to 0..1; the current spread is only limited by the new value at its next
                // RandomValue assignment.
                CheckValueLimit(ref m_maximumRandomValue);
            }
        }

        public float RandomValueMinimum
        {
            // Band edges in 0 to 1 units; both read 0 when HasRandomRange is false.
            get { return GetRandomValueMinimum(m_innerRandomValue); }
        }

        public float RandomValueMaximum
        {
            get { return GetRandomValueMaximum(m_innerRandomValue);}
        }

        public float SmallIncrementalValue
        {
            get { return m_smallIncrementalValue; }
            set
            {
                m_smallIncrementalValue = value;
                CheckValueLimit(ref m_smallIncrementalValue);
            }
        }

        public float LargeIncrementalValue
        {
            get { return m_largeIncrementalValue; }
            set
            {
                m_largeIncrementalValue = value;
                CheckValueLimit(ref m_largeIncrementalValue);
            }
        }

        public float IncrementalValueForRandom
        {
            get { return m_randomIncrementalValue; }
            set
            {
                m_randomIncrementalValue = value;
                CheckValueLimit(ref m_randomIncrementalValue);
            }
        }

        public bool HasRandomRange
        {
            // Needs both caps nonzero, while SetRandomRange, ValueChange, DisplayTutorial and
            // OnMouseDoubleClick check only for both being zero; with one cap zero the band is
            // drawn empty, yet a drag can still change the spread.
            get { return m_randomRange.Minimum != 0.0f && m_randomRange.Maximum != 0.0f; }
        }

        #endregion

        //============================//

        #region constructor

        /// <summary>
        /// initializing
        /// </summary>
        public GameSynthRandomRangeSlider()
        {
            // InitializeComponent runs first to turn on double buffering. The ThumbImage
            // assignment at the end replaces the 20×20 size with the image's own size.
            InitializeComponent();
            ThumbWidth = INITIAL_THUMB_WIDTH;
            ThumbHeight = INITIAL_THUMB_HEIGHT;
            SlidableAreaHeight = INITIAL_SLIDE_AREA_HEIGHT;
            ThumbImage = Properties.Resources.GSRRS_Knob;
        }

        #endregion constructor

        //===========================//

        #region overridden method

        /// <summary>
        /// Repaint
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Layers are drawn back to front: the band over the value fill, the frame over both,
            // the thumb above them and the focus frame last.
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            DrawSlidableArea(e.Graphics);
            DrawValueArea(e.Graphics);
            DrawRandomValueArea(e.Graphics);
            DrawSlidableAreaFrame(e.Graphics);
            DrawThumb(e.Graphics);
            DrawFocusedDotRectangle(e.Graphics);
        }

        /// <summary>
        /// User resize slider
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // never change height.
            Height = Math.Max(m_thumbHeight, m_slideAreaHeight);
            // Width changes move the track and thumb travel, so the rectangles are rebuilt before
            // repainting.
            UpdateSlideArea();
            Refresh();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// When user do drag
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Every move goes through ValueChange; a move without the left button ends random mode
            // and resets the drag baseline.
            ValueChange(e.Button , e.Location);
        }

        /// <summary>
        /// When user do click
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // A click also calls ValueChange, so pressing and releasing without moving still sets
            // the position.
            ValueChange(e.Button , e.Location);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // The detail form is reachable only when random editing is on.
            if (m_randomRange.Minimum != 0.0f && m_randomRange.Maximum != 0.0f)
            {
                // Thumb centre is travel width × position + half thumb width. With width 200,
                // thumb 20 and position 0.5: 180 × 0.5 + 10 = 100, so a double-click at x 97..103
                // opens the form.
                float innerValuePos = m_thumbArea.Width * m_innerValue;
                innerValuePos += (m_thumbWidth / 2);

                const float range = 3.0f;

                if (e.X >= innerValuePos - range && e.X <= innerValuePos + range)
                {
                    ShowMorePreciselyRandomRangeSettingForm();
                }
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing the left button may show the tutorial; DisplayTutorial itself returns when
            // random is off or the tutorial was dismissed.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                DisplayTutorial();
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// When is changed foucus status.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Repainting adds or removes the dotted focus frame drawn by DrawFocusedDotRectangle.
            Refresh();
        }

        /// <summary>
        /// When is changed foucus status.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Refresh();
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Marks the key as an input key so the control gets it instead of focus moving on; the
            // line after the switch clears the mark for keys not handled here.
            e.IsInputKey = true;
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Left:
                    InnerValue -= m_smallIncrementalValue;
                    DisplayTutorial();
                    return;
                case System.Windows.Forms.Keys.Right:
                    InnerValue += m_smallIncrementalValue;
                    DisplayTutorial();
                    return;
                case System.Windows.Forms.Keys.Up:
                    // Up and Down change the spread through the RandomValue setter, which clamps
                    // it and raises RandomRangeChanged; they do not show the tutorial.
                    RandomValue += m_randomIncrementalValue;
                    return;
                case System.Windows.Forms.Keys.Down:
                    RandomValue -= m_randomIncrementalValue;
                    return;
                case System.Windows.Forms.Keys.Home:
                    // Home and End move the position to an end; with Ctrl they set the spread
                    // instead.
                    if (!e.Control)
                    {
                        InnerValue = 0.0f;
                        DisplayTutorial();
                    }
                    else
                    {
                        RandomValue = 0.0f;
                    }
                    return;
                case System.Windows.Forms.Keys.End:
                    if (!e.Control)
                    {
                        InnerValue = 1.0f;
                        DisplayTutorial();
                    }
                    else
                    {
                        // 1.0 is cut to m_maximumRandomValue and may then be trimmed by the
                        // whole-track rule in the setter.
                        RandomValue = 1.0f;
                    }
                    return;
                case System.Windows.Forms.Keys.PageUp:
                    InnerValue += m_largeIncrementalValue;
                    DisplayTutorial();
                    return;
                case System.Windows.Forms.Keys.PageDown:
                    InnerValue -= m_largeIncrementalValue;
                    DisplayTutorial();
                    return;
            }
            e.IsInputKey = false;
        }

        #endregion overridden method

        //=============================//

        #region public method

        /// <summary>
        /// Set slider min and max value for display
        /// </summary>
        public void SetRange(float min, float max)
        {
            // The position is kept and the display value is recomputed for the new range; no event
            // is raised and no repaint is made.
            m_displayValueRange.Minimum = min;
            m_displayValueRange.Maximum = max;
            m_displayValue = AudioUtils.InnerValueToDisplayValue(m_innerValue, m_displayValueScale, min, max);
        }

        /// <summary>
        /// Get value range(for display)
        /// </summary>
        public ValueRange GetRange()
        {
            // Returns the live instance; changing its fields alters the range without recomputing
            // m_displayValue.
            return m_displayValueRange;
        }

        public void SetRandomRange(float min, float max)
        {
            // Only the both-zero case changes the thumb image; nonzero caps leave the current
            // image as it is.
            m_randomRange.Minimum = min;
            m_randomRange.Maximum = max;

            // if randomRangeValue is 0, set slider thumb image is without random value.
            if (m_randomRange.Minimum == 0.0f && m_randomRange.Maximum == 0.0f)
            {
                ThumbImage = Properties.Resources.GSRRS_Knob_Random_Disabled;
            }
        }

        public ValueRange GetRandomRange()
        {
            // Returns the live instance, so changes to it take effect at once in clipping and in
            // the enabled checks.
            return m_randomRange;
        }

        /// <summary>
        /// Set value from external
        /// </summary>
        public void SetValue(float value)
        {
            // Goes through DisplayValue, so the value is clamped to the display range and
            // ValueChanged fires.
            DisplayValue = value;
        }

        /// <summary>
        /// Get value(for display value)
        /// </summary>
        public float GetValue()
        {
            return DisplayValue;
        }

        public void RaiseValueChanged()
        {
            // Sends the current value and bounds to subscribers without changing anything.
            CallValueChanged();
        }

        /// <summary>
        /// display form for showing random range more preciselly setting form
        /// </summary>
        public void ShowMorePreciselyRandomRangeSettingForm()
        {
            // The form starts from the current spread, and the ghost band follows its
            // TempRandomRange live through form_ValueChanged. OK commits through the RandomValue
            // setter; any other result drops the change. The ghost is hidden after either outcome.
            using (RandomRangeDetailSettingForm form = new RandomRangeDetailSettingForm(m_innerRandomValue))
            {
                form.ValueChanged += form_ValueChanged;
                m_tempRandomValue = form.TempRandomRange;
                m_bShowVirtualRandomRange = true;
                Refresh();
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    RandomValue = form.TempRandomRange;
                }
                m_bShowVirtualRandomRange = false;
                Refresh();
            }
        }

        public Rectangle GetRandomValueAreaRectangle(float minRandomValue, float maxRandomValue)
        {
            // Maps 0 to 1 edges to pixels over the track's height, truncating. With track X 10,
            // width 180 and edges 0.25..0.75: 10 + 45 = 55 and 10 + 135 = 145, giving width 90.
            Rectangle randomArea = new Rectangle(0, m_slidableArea.Y, 0, m_slidableArea.Height);

            int min = m_slidableArea.X + (int)(m_slidableArea.Width * minRandomValue);
            int max = m_slidableArea.X + (int)(m_slidableArea.Width * maxRandomValue);

            randomArea.X = min;
            randomArea.Width = max - min;
            return randomArea;
        }

        #endregion public method

        //============================//

        #region private method

        private void SetHeight()
        {
            // Height becomes the larger of thumb and track height, so both are always fully
            // visible.
            Height = Math.Max(m_thumbHeight, m_slideAreaHeight);
            UpdateSlideArea();
            Refresh();
        }

        private void UpdateSlideArea()
        {
            // With width 200 and thumb 20, the track runs from X 10 for 180 px, so position 0 puts
            // the thumb centre at the track's start.
            m_slidableArea.Width = Width - m_thumbWidth;
            m_slidableArea.Height = m_slideAreaHeight;
            m_slidableArea.X = m_thumbWidth / 2;

            // Centred vertically with integer halves: height 20 and track 6 give Y = 10 − 3 = 7.
            if (Height == m_slideAreaHeight)
            {
                m_slidableArea.Y = 0;
            }
            else
            {
                m_slidableArea.Y = Height / 2 - m_slideAreaHeight / 2;
            }

            // Same width as the track but starting at 0, so thumb left edge + thumbWidth/2 lines
            // up with the track point for the same position.
            m_thumbArea.Width = Width - m_thumbWidth;
            m_thumbArea.Height = m_thumbHeight;
            m_thumbArea.X = 0;
            if (Height == m_thumbHeight)
            {
                m_thumbArea.Y = 0;
            }
            else
            {
                m_thumbArea.Y = Height / 2 - m_thumbHeight / 2;
            }
            this.Refresh();
        }

        private void ValueChange(MouseButtons mouseButtons , Point mousePos)
        {
            if (mouseButtons == System.Windows.Forms.MouseButtons.Left)
            {
                // Leaving the control vertically latches random mode, but both caps being zero
                // forces the drag back to moving the position.
                CheckSwitchRandomValueChange(mousePos.Y);
                // when have not random value, always drag inner slider value change
                if (m_randomRange.Minimum == 0.0f && m_randomRange.Maximum == 0.0f)
                {
                    m_bIsRandomValueChange = false;
                }
                if (!m_bIsRandomValueChange)
                {
                    // when mouse position is on thumb image, keep no change thumb position
                    float innerValuePos = m_thumbArea.Width * m_innerValue;
                    innerValuePos += (m_thumbWidth / 2);
                    if (mousePos.X > innerValuePos - 0.5f && mousePos.X < innerValuePos + 0.5f)
                    {
                        return;
                    }
                }

                if (!m_bIsRandomValueChange)
                {
                    // Pixel to position: (x − track X) / track width, clamped by InnerValue; x =
                    // 100 on a 10/180 track gives 0.5, and points past the ends give 0 or 1.
                    InnerValue = (float)(mousePos.X - m_slidableArea.X) / (float)m_slidableArea.Width;
                }
                else
                {
                    RandomValueChange(mousePos.Y);
                }
            }
            else
            {
                // Any move without the left button ends random mode and syncs the baseline to the
                // committed spread for the next drag.
                m_bIsRandomValueChange = false;
                m_tempRandomValue = m_innerRandomValue;
            }
        }

        private void CheckSwitchRandomValueChange(int mousePosY)
        {
            // Checked only while not yet in random mode, so moving back inside during the same
            // drag keeps adjusting the spread.
            if (!m_bIsRandomValueChange)
            {
                if (mousePosY < 0 || mousePosY > this.Height)
                {
                    m_bIsRandomValueChange = true;
                    return;
                }
            }
        }

        private void RandomValueChange(int mousePosY)
        {
            // The spread is the baseline plus or minus distance / 150, not a running sum, because
            // the baseline is not updated during the drag; within the control's height nothing
            // changes.
            float add = 0.0f;
            if (mousePosY < 0)
            {
                // add random value
                add = m_tempRandomValue + (float)(Math.Abs(mousePosY) / RANDOM_VALUE_CHANGEABLE_AREA);
                RandomValue = add;
            }
            else if (mousePosY > this.Height)
            {
                // sub random vaue
                add = m_tempRandomValue - (float)((mousePosY - this.Height) / RANDOM_VALUE_CHANGEABLE_AREA);
                RandomValue = add;
            }
        }

        /// <summary>
        /// Clamps in place to 0..maximum, with maximum defaulting to 1.
        /// </summary>
        private void CheckValueLimit(ref float value , float maximum = 1.0f)
        {
            if (value < 0.0f)
            {
                value = 0.0f;
            }
            if (value > maximum)
            {
                value = maximum;
            }
        }

        private float GetDisplayRandomRangeValue(float innerRandomRangeValue)
        {
            // Uses the same scale and display range as the value, so the band edges and the value
            // are in the same units.
            float randomRangeValue = AudioUtils.InnerValueToDisplayValue(innerRandomRangeValue, m_displayValueScale, m_displayValueRange.Minimum, m_displayValueRange.Maximum);
            return randomRangeValue;
        }

        private float GetZeroToOneRandomRangeValue(float userRandomRangeValue)
        {
            // Reverse mapping, from display units back to 0 to 1.
            float randomRangeValue = AudioUtils.DisplayValueToInnerValue(userRandomRangeValue, m_displayValueScale, m_displayValueRange.Minimum, m_displayValueRange.Maximum);
            return randomRangeValue;
        }

        private float GetRandomValueMinimum(float randomValue)
        {
            // Lower band edge, forced to 0 without a random range; together with an upper edge of
            // 0 this gives an empty rectangle at the track start.
            float min = MathUtils.Clamp(m_innerValue - randomValue, 0.0f, 1.0f);

            if (!HasRandomRange)
            {
                min = 0.0f;
            }
            return min;
        }

        private float GetRandomValueMaximum(float randomValue)
        {
            float maximum = MathUtils.Clamp(m_innerValue + randomValue, 0.0f, 1.0f);

            if (!HasRandomRange)
                    {
                maximum = 0.0f;
            }
            return maximum;
        }

        private void DisplayTutorial()
        {
            if (m_randomRange.Minimum == 0.0f && m_randomRange.Maximum == 0.0f)
            {
                return;
            }
            // check already not display tutorial.
            if (Globals.TutorialManager.DoNotDisplayAnymore)
            {
                return;
            }
            // An invisible panel the size of the thumb is placed at its position as a child so
            // ShowTutorial can be given it as a control; the panel is removed and disposed once
            // ShowTutorial returns, and focus comes back to the slider.
            using (Control pnlThumb = new Panel())
            {
                pnlThumb.Size = new Size(m_thumbWidth, m_thumbHeight);
                pnlThumb.Top = m_thumbArea.Y;
                pnlThumb.Left = (int)(m_thumbArea.Width * m_innerValue);
                pnlThumb.Visible = false;
                pnlThumb.TabStop = false;
                Controls.Add(pnlThumb);

                Globals.TutorialManager.ShowTutorial(
                    TutorialManager.TutorialID.RandomRange1,
                    (TutorialManager.TutorialID id) =>
                    {
                        // First callback: for RandomRange2 it returns a point from the main form,
                        // otherwise null. Second: null for every ID. Third: the thumb panel for
                        // RandomRange1, otherwise null.
                        if (id == TutorialManager.TutorialID.RandomRange2)
                        {
                            return Globals.MainForm.GetTipOfTutorialArrowOfMainPlayButtonArea();
                        }
                        return null;
                    },
                    (TutorialManager.TutorialID id) => { return null; },
                    (TutorialManager.TutorialID id) =>
                    {
                        if (id == TutorialManager.TutorialID.RandomRange1)
                        {
                            return pnlThumb;
                        }
                        return null;
                    },null
                    );
                this.Controls.Remove(pnlThumb);
                this.Focus();
            }
        }

        private void DrawSlidableArea(Graphics g)
        {
            using (SolidBrush brush = new SolidBrush(m_slidableAreaColor))
            {
                g.FillRectangle(brush, m_slidableArea);
            }
        }

        private void DrawValueArea(Graphics g)
        {
            // Fill width is track width × position, truncated, starting at the track's left edge.
            Rectangle valueArea = new Rectangle(m_slidableArea.X, m_slidableArea.Y, (int)(m_slidableArea.Width * m_innerValue), m_slidableArea.Height);

            if (Enabled)
            {
                using (SolidBrush brush = new SolidBrush(m_valueAreaColor))
                {
                    g.FillRectangle(brush, valueArea);

                    using (Pen pen = new Pen(brush, 1.0f))
                    {
                        g.DrawRectangle(pen, valueArea);
                    }
                }
            }
            else
            {
                if (DisableValueAreaPaint != null)
                {
                    DisableValueAreaPaint(this, g , valueArea);
                }
            }

        }

        private void DrawRandomValueArea(Graphics g)
        {
            // Without a disabled handler, the band is painted normally even while disabled.
            Rectangle randomArea = GetRandomValueAreaRectangle(RandomValueMinimum, RandomValueMaximum);
            if (!Enabled && DisableRandomRangePaint != null)
            {
                DisableRandomRangePaint(this, g, randomArea);
            }
            else
            {
                // add paint virtual random area
                using (SolidBrush brush = new SolidBrush(m_randomAreaColor))
                {
                    // outer paint
                    DrawRandomValueAreaHelper(g,brush, GetRandomValueAreaRectangle(RandomValueMinimum, RandomValueMaximum));

                    if (m_bShowVirtualRandomRange)
                    {
                        // Ghost band colour: each channel at 60% with alpha 128, so the default
                        // (255, 246, 0) becomes (153, 147, 0) half-transparent over the committed
                        // band.
                        int r = (int)(m_randomAreaColor.R * 0.6f);
                        int gr = (int)(m_randomAreaColor.G * 0.6f);
                        int b = (int)(m_randomAreaColor.B * 0.6f);

                        brush.Color = Color.FromArgb(128, r, gr, b);

                        // Same clamping and no-range rules as the committed band, but based on the
                        // spread the form is previewing.
                        float minimum = GetRandomValueMinimum(m_tempRandomValue);
                        float maximum = GetRandomValueMaximum(m_tempRandomValue);

                        DrawRandomValueAreaHelper(g, brush, GetRandomValueAreaRectangle(minimum,maximum));
                    }
                }
            }
        }

        private void DrawRandomValueAreaHelper(Graphics g, Brush brush, Rectangle rect)
        {
            // Fill followed by a 1 px outline in the same brush; DrawRectangle covers one pixel
            // past the fill's right and bottom edges.
            g.FillRectangle(brush, rect);
            using (Pen pen = new Pen(brush, 1.0f))
            {
                g.DrawRectangle(pen, rect);
            }
        }

        private void DrawSlidableAreaFrame(Graphics g)
        {
            using (Pen pen = new Pen(m_slidableAreaColor, 1.0f))
            {
                g.DrawRectangle(pen, m_slidableArea);
            }
        }

        private void DrawThumb(Graphics g)
        {
            // Thumb left edge; an image is scaled to m_thumbWidth × m_thumbHeight.
            float innerValuePos = m_thumbArea.Width * m_innerValue;
            if (m_thumbImage != null)
            {
                if (Enabled)
                {
                    g.DrawImage(m_thumbImage, innerValuePos, m_thumbArea.Y, m_thumbWidth, m_thumbHeight);
                }
                else
                {
                    if (DisableThumbPaint != null)
                    {
                        DisableThumbPaint(this, g, new RectangleF(innerValuePos , m_thumbArea.Y , m_thumbWidth , m_thumbHeight));
                    }
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(m_thumbColor))
                {
                    g.FillRectangle(brush, innerValuePos, m_thumbArea.Y, m_thumbWidth, m_thumbHeight);

                    using (Pen pen = new Pen(brush, 1.0f))
                    {
                        g.DrawRectangle(pen, innerValuePos, m_thumbArea.Y, m_thumbWidth, m_thumbHeight);
                    }
                }
            }
        }

        private void DrawFocusedDotRectangle(Graphics g)
        {
            // Drawn without anti-aliasing; the frame is shrunk by one pixel so its right and
            // bottom lines stay inside the client area.
            g.SmoothingMode = SmoothingMode.Default;
            if (Focused)
            {
                using (Pen pen = new Pen(Color.White))
                {
                    pen.DashStyle = DashStyle.Dot;
                    Rectangle rect = new Rectangle(0,0 , Width - 1, Height - 1);
                    g.DrawRectangle(pen, rect);
                }
            }
        }

        private void CallValueChanged()
        {
            if (ValueChanged != null)
            {
                // Same bound computation as in the RandomValue setter. With both caps zero, the
                // lower bound is raised to at least the value and the upper lowered to at most it.
                float minRange = m_innerValue - m_innerRandomValue;
                if (minRange < 0.0f)
                {
                    minRange = 0.0f;
                }
                minRange = GetDisplayRandomRangeValue(minRange);
                if (minRange < GetValue() - m_randomRange.Minimum)
                {
                    minRange = GetValue() - m_randomRange.Minimum;
                }

                float maxRange = m_innerValue + m_innerRandomValue;
                if (maxRange > 1.0f)
                {
                    maxRange = 1.0f;
                }
                maxRange = GetDisplayRandomRangeValue(maxRange);
                if (maxRange > GetValue() + m_randomRange.Maximum)
                {
                    maxRange = GetValue() + m_randomRange.Maximum;
                }

                ValueChanged(this, GetValue(), minRange, maxRange);
            }
        }

        /// <summary>
        /// called from detail setting form
        /// </summary>
        private void form_ValueChanged(RandomRangeDetailSettingForm sender)
        {
            // Shows the form's previewed spread as the ghost band without committing it.
            m_tempRandomValue = sender.TempRandomRange;
            Refresh();
        }

        #endregion private method

        #region myFields

        protected override void Dispose(bool disposing)
        {
            // Frees designer components, then lets the base class release the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Turns on double buffering so the layered drawing in OnPaint reaches the screen as one
        /// finished image.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MinMaxSlider
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.DoubleBuffered = true;
            this.Name = "MinMaxSlider";

            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code

        #endregion myFields
    }
}
