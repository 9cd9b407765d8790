/*
 * A vertical slider with a linked numeric box for one patch parameter; the title text is the
 * parameter name. Value holds a 0..1 position, and the box shows the matching display value,
 * converted by AudioUtils using the scale, minimum and maximum read in SetupNumberUpDown. Mouse
 * drags and Up/Down keys on the panel set Value, which repaints the thumb, raises ValueChanged and
 * writes the value back to the box. An edit in the box sets Value while m_updateFromNumberBox is
 * set, so the box is not written again. The title must be set before Load, because the parameter
 * lookup uses it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.EnginesHelper
{
    public partial class EnginesMixerSlider : UserControl
    {
        private static readonly Color COLOR_SLIDER = Color.FromArgb(0x92, 0x94, 0x98);
        /// <summary>
        /// 21 by 12 pixels. Half the height (6) pads the top and bottom of the value area so the
        /// thumb stays inside the panel.
        /// </summary>
        private static readonly Size SIZE_OF_THUMB = new Size(0x15, 0x0C);

        public string Title
        {
            get { return m_lblTitle.Text; }
            set { m_lblTitle.Text = value; }
        }

        private float m_value;
        public float Value
        {
            get { return m_value; }
            set
            {
                // Clamped to [0,1]. ValueChanged is raised on every assignment, even when the
                // value is unchanged.
                m_value = Math.Min(1f, Math.Max(0f, value));

                m_pnlSlider.Refresh();
                if (ValueChanged != null)
                {
                    ValueChanged(this, null);
                }

                if (m_updateFromNumberBox == false)
                {
                    m_nudValue.Value = Convert.ToDecimal(AudioUtils.InnerValueToDisplayValue(m_value, m_scale, m_minValue, m_maxValue));
                }
            }
        }

        private readonly float m_thumbHalfHeight;
        private bool m_updateFromNumberBox = false;

        private float m_minValue;
        private float m_maxValue;
        private GameSynth.Data.NumberParameter.Scale m_scale;

        public EnginesMixerSlider()
        {
            InitializeComponent();
            // Together with the 55 pixel minimum and maximum size, this keeps the width fixed.
            this.SetStyle(ControlStyles.FixedWidth, true);

            m_thumbHalfHeight = SIZE_OF_THUMB.Height / 2f;

            // The panel exists once InitializeComponent has run, so the area can be sized from its
            // design size.
            ResetValueAreaRectangle();
        }

        protected override void OnLoad(EventArgs e)
        {
            SetupSliderPanel();
            SetupNumberUpDown();

            base.OnLoad(e);
        }

        private void SetupNumberUpDown()
        {
            // Parameter info
            GameSynth.Data.NumberParameter parameterInfo = Globals.Patch.Parameter_GetInfo(
                Globals.Patch.Parameter_GetIndex(m_lblTitle.Text)
                ) as GameSynth.Data.NumberParameter;
            // If the title is not a number parameter, scale, minimum and maximum keep their
            // default values and the box range becomes 0 to 0.
            if (parameterInfo != null)
            {
                m_scale = parameterInfo.m_scale;
                m_minValue = parameterInfo.m_minValue;
                m_maxValue = parameterInfo.m_maxValue;
            }

            m_nudValue.Maximum = Convert.ToDecimal(m_maxValue);
            m_nudValue.Minimum = Convert.ToDecimal(m_minValue);
            m_nudValue.ValueChanged += new EventHandler(nudValue_ValueChanged);
            m_nudValue.KeyDown += new KeyEventHandler(nudValue_KeyDown);

            m_updateFromNumberBox = false;
        }

        private void SetupSliderPanel()
        {
            // Makes the panel focusable and reachable by Tab, so it gets arrow keys and can draw
            // its focus border.
            m_pnlSlider.ChangeSelectableState(true);
            m_pnlSlider.TabStop = true;

            // Repaint on each focus change, so the dotted border appears and disappears.
            m_pnlSlider.GotFocus += new EventHandler(delegate(object sender, EventArgs e) { m_pnlSlider.Refresh(); });
            m_pnlSlider.LostFocus += new EventHandler(delegate(object sender, EventArgs e) { m_pnlSlider.Refresh(); });
            m_pnlSlider.Paint += new PaintEventHandler(m_pnlSlider_Paint);
            m_pnlSlider.MouseDown += new MouseEventHandler(m_pnlSlider_MouseDown);
            m_pnlSlider.MouseUp += new MouseEventHandler(m_pnlSlider_MouseUp);
            m_pnlSlider.MouseMove += new MouseEventHandler(m_pnlSlider_MouseMove);
            m_pnlSlider.SizeChanged += new EventHandler(m_pnlSlider_SizeChanged);
            ResetValueAreaRectangle();
            m_pnlSlider.PreviewKeyDown += new PreviewKeyDownEventHandler(m_pnlSlider_PreviewKeyDown);
        }

        private RectangleF m_rectValueArea = RectangleF.Empty;
        private void ResetValueAreaRectangle()
        {
            m_rectValueArea.X = 0f;
            m_rectValueArea.Width = m_pnlSlider.Width;
            m_rectValueArea.Y = m_thumbHalfHeight;
            // A 234 pixel high panel gives Y 6 and Height 222.
            m_rectValueArea.Height = m_pnlSlider.Height - m_thumbHalfHeight * 2f;
        }

        private void SetValueByMouse(MouseEventArgs e)
        {
            // Only a left-button press or drag changes the value.
            if (e.Button == MouseButtons.Left)
            {
                float value = e.Y - m_rectValueArea.Y;
                // For example, e.Y of 117 gives 111 of 222, so Value is 1 - 0.5 = 0.5. The top
                // edge gives 1 and the bottom edge gives 0.
                value = Math.Max(0f, Math.Min(m_rectValueArea.Height, value));

                // Inverse
                Value = 1f - value / m_rectValueArea.Height;
            }
        }

        private void SetValueByKey(Keys key)
        {
            float delta = 0f;

            // Each press moves the value by 0.01 of the 0..1 range.
            if (key == Keys.Up) delta = 0.01f;
            else if (key == Keys.Down) delta = -0.01f;
            else return;

            Value = Math.Max(0f, Math.Min(1f, Value + delta));
        }

        private void m_pnlSlider_Paint(object sender, PaintEventArgs e)
        {
            using (SolidBrush sb = new SolidBrush(COLOR_SLIDER))
            {
                // Paint stick
                RectangleF rectStick = RectangleF.Empty;
                rectStick.Y = m_thumbHalfHeight;
                rectStick.Height = m_pnlSlider.Height - m_thumbHalfHeight * 2f;
                // 5 + 21/2 - 4 = 11.5, so the 4 pixel stick ends at the thumb's centre, x = 15.5.
                rectStick.X = 5f + SIZE_OF_THUMB.Width / 2f - 4f;
                rectStick.Width = 4f;

                e.Graphics.FillRectangle(sb, rectStick);
            }

            // Slider
            float thumbY = m_rectValueArea.Height * (1f - m_value);
            // thumbY is the top of the thumb. A value of 0.5 on a 222 high area gives 111, so the
            // thumb's centre (117) matches the mouse position that set 0.5. Rounding places the
            // thumb on whole pixels.
            thumbY = (float)Math.Round(thumbY, MidpointRounding.ToEven);
            e.Graphics.DrawImage(Properties.Resources.GS_Engines_Mixer_Thumb_Normal,
                5f, thumbY, SIZE_OF_THUMB.Width, SIZE_OF_THUMB.Height);

            // Border
            if (m_pnlSlider.Focused)
            {
                using (Pen p = new Pen(Color.White, 1f))
                {
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                    e.Graphics.DrawRectangle(p, 0, 0, m_pnlSlider.Width - 1, m_pnlSlider.Height - 1);
                }
            }
        }

        private void m_pnlSlider_MouseDown(object sender, MouseEventArgs e)
        {
            // Take focus first, so arrow keys reach the slider after a click.
            m_pnlSlider.Focus();

            SetValueByMouse(e);
        }

        private void m_pnlSlider_MouseUp(object sender, MouseEventArgs e)
        {
            SetValueByMouse(e);
        }

        private void m_pnlSlider_MouseMove(object sender, MouseEventArgs e)
        {
            SetValueByMouse(e);
        }

        private void m_pnlSlider_SizeChanged(object sender, EventArgs e)
        {
            ResetValueAreaRectangle();
        }

        private void m_pnlSlider_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                SetValueByKey(e.KeyCode);

                // Arrow keys normally move focus. Marking them as input keys keeps them on the
                // slider.
                e.IsInputKey = true;
            }
        }

        private void nudValue_ValueChanged(object sender, EventArgs e)
        {
            GameSynthNumericUpDownV2 nud = sender as GameSynthNumericUpDownV2;

            // The flag stops the Value setter from writing back into the box while its own
            // ValueChanged is still running.
            m_updateFromNumberBox = true;
            Value = AudioUtils.DisplayValueToInnerValue(Convert.ToSingle(nud.Value), m_scale, m_minValue, m_maxValue);
            m_updateFromNumberBox = false;
        }

        private void nudValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter is swallowed: Handled stops further KeyDown processing, and
                // SuppressKeyPress stops the KeyPress event.
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        #region ValueChanged

        /// <summary>
        /// Raised with null args on every Value assignment, whether from the mouse, the keys, the
        /// box or code.
        /// </summary>
        public event EventHandler ValueChanged;
        #endregion
    }
}
