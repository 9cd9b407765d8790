/*
 * Provides the editor dialog for a five-band EQ parameter: a curve panel that plots the combined
 * frequency response with one draggable point per band, plus gain, frequency and Q sliders, a
 * filter-type combo box and a drawn check box that enables the selected band. The three sliders
 * are the route by which values reach the EQ: mouse drags and arrow keys set slider values, and
 * the slider ValueChanged handlers write into the EQ5Bands instance, cache the frequency slider's
 * normalized position for point placement, repaint the curve and mark the patch modified.
 * ChangeEditTargetIndex loads one band into the controls while modification marking is suppressed.
 * The constructor's call order matters: the plot rectangle and the frequency slider's scale must
 * exist before the scale images are built, and the images tinted with the curve colour are built
 * once and disposed when the form closes.
 */
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Data;
using GameSynth.DSP;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth
{
    public partial class Eq5BandsEditForm
        : GameSynthFormBase
    {
        /// <summary>
        /// Plot rectangle inside m_pnlCurve, computed once in SetupCurvePanel; grid, curve, labels,
        /// point placement and mouse-to-value mapping are all measured against it.
        /// </summary>
        private Rectangle m_actualCurveArea = Rectangle.Empty;

        /// <summary>
        /// Pixel size of every band point image, used both to draw the points and as their hit
        /// rectangles.
        /// </summary>
        private static readonly Size SIZE_OF_POINT_IMAGE = new Size(19, 31);

        /// <summary>
        /// Position of the dot's centre inside a point image; it is subtracted when placing a point
        /// so the dot, not the image corner, sits on the band's value, and it also sets the plot
        /// margins.
        /// </summary>
        private static readonly Point POINT_OF_DOT_CENTER = new Point(10, 22);

        private static readonly Color COLOR_OF_GRID_LINE_LIGHT = Color.FromArgb(112, 112, 112);

        private static readonly Color COLOR_OF_GRID_LINE_DARK = Color.FromArgb(71, 71, 71);

        /// <summary>
        /// Gain labels ordered top to bottom; four evenly spaced labels over the 36 dB range put
        /// them 12 dB apart.
        /// </summary>
        private static readonly string[] VERTICAL_SCALES = { "12 dB", "0 dB", "-12 dB", "-24 dB" };

        /// <summary>
        /// Frequency labels; each is parsed back to hertz to find its x position, so every entry
        /// must be a number followed by " Hz".
        /// </summary>
        private static readonly string[] HORIZONTAL_SCALES = { "20 Hz", "50 Hz", "100 Hz", "200 Hz", "500 Hz", "1000 Hz", "2000 Hz", "5000 Hz", "10000 Hz", "20000 Hz" };
        /// <summary>
        /// Labels whose vertical grid lines use the lighter colour; the others use the dark one.
        /// </summary>
        private static readonly string[] HORIZONTAL_SCALES_HIGHLIGHTS = { "20 Hz", "100 Hz", "1000 Hz", "10000 Hz", "20000 Hz" };

        private const float GAIN_MINIMUM = -24.0f;
        private const float GAIN_MAXIMUM = 12.0f;
        /// <summary>
        /// Must equal GAIN_MAXIMUM minus GAIN_MINIMUM; both the point and curve y mappings divide
        /// by it.
        /// </summary>
        private const float GAIN_RANGE = 36.0f;

        private const float FREQUENCY_MINIMUM = 20.0f;
        private const float FREQUENCY_MAXIMUM = 20000.0f;

        private const float Q_MINIMUM = 0.1f;
        private const float Q_MAXIMUM = 10.0f;

        /// <summary>
        /// Pixels reserved left of the plot for the gain labels.
        /// </summary>
        private const int WIDTH_OF_GAIN_SCALE = 43;
        /// <summary>
        /// Pixels reserved below the plot for the frequency labels.
        /// </summary>
        private const int HEIGHT_OF_FREQUENCY_SCALE = 20;

        /// <summary>
        /// The parameter being edited; its Value is expected to be an EQ5Bands, and every method
        /// re-checks that with an as-cast and does nothing when it is not.
        /// </summary>
        private EQCurveParameter m_parameter = null;

        /// <summary>
        /// Index of the selected band in the EQ's Filters list, or -1 before the constructor
        /// selects one.
        /// </summary>
        private int m_idxEditTarget = -1;

        /// <summary>
        /// Normalized 0..1 position of each band's frequency slider, cached so GetPointRectangles
        /// places points on the slider's own scale rather than on raw hertz; filled by the
        /// frequency ValueChanged handler.
        /// </summary>
        private float[] m_frequencySliderInnerValues = null;
        private float[] m_gainSliderInnerValues = null;

        private Color m_curveColor = Color.Yellow;

        private Image m_imgVerticalScale = null;
        private Image m_imgHorizontalScale = null;

        /// <summary>
        /// Maps each frequency label to its normalized 0..1 x position within the plot.
        /// </summary>
        private Dictionary<string, float> m_dicHorizontalScalePositions = null;

        /// <summary>
        /// False while the constructor runs, so that loading the bands into the sliders does not
        /// mark the patch modified.
        /// </summary>
        private bool m_bInitialized = false;
        /// <summary>
        /// True only inside ChangeEditTargetIndex, so pushing a band's stored values into the
        /// sliders is not treated as a user edit.
        /// </summary>
        private bool m_bSkipRaiseModified = false;

        /// <summary>
        /// Point images tinted with the curve colour, one normal and one selected variant per band;
        /// disabled variants come straight from the resources and are not owned by this form.
        /// </summary>
        private Image m_imgEnabledPoint1Selected = null;
        private Image m_imgEnabledPoint1Normal = null;
        private Image m_imgEnabledPoint2Selected = null;
        private Image m_imgEnabledPoint2Normal = null;
        private Image m_imgEnabledPoint3Selected = null;
        private Image m_imgEnabledPoint3Normal = null;
        private Image m_imgEnabledPoint4Selected = null;
        private Image m_imgEnabledPoint4Normal = null;
        private Image m_imgEnabledPoint5Selected = null;
        private Image m_imgEnabledPoint5Normal = null;

        private Image m_imgNumber1 = null;
        private Image m_imgNumber2 = null;
        private Image m_imgNumber3 = null;
        private Image m_imgNumber4 = null;
        private Image m_imgNumber5 = null;

        /// <summary>
        /// Enabled check box images tinted with the curve colour, plain and hover versions.
        /// </summary>
        private Image m_imgChkEnabledNormal = null;
        private Image m_imgChkEnabledHot = null;

        /// <summary>
        /// Set while item_Click reloads every band, so each slider change does not repaint the
        /// curve and check box panels.
        /// </summary>
        private bool m_bSkipCurvePanelAndCheckBoxPanelDrawing = false;

        /// <summary>
        /// Constructor for editing a 5-band equalizer.
        /// </summary>
        /// <param name="parameter">the instance for editing</param>
        public Eq5BandsEditForm(EQCurveParameter parameter, Color curveColor, Nullable<Color> curvePanelBackColor = null)
        {
            InitializeComponent();

            this.m_bInitialized = false;

            this.m_parameter = parameter;
            this.m_curveColor = curveColor;

            // Order matters: SetupCurvePanel computes m_actualCurveArea, which the scale images
            // size themselves from, and SetupSliders gives the frequency slider the scale that
            // CreateHorizontalScaleImage uses to place its labels.
            this.SetupCurvePanel();
            this.SetupSliders();
            this.SetupFilterComboBox();
            this.SetupCheckBoxPanel();

            // Applied before the scale images are built because they are cleared with the panel's
            // back colour and must blend into it.
            if (curvePanelBackColor != null)
            {
                m_pnlCurve.BackColor = (Color)curvePanelBackColor;
            }

            this.CreateVerticalScaleImage();
            // This sets the frequency slider to each label value in turn; any ValueChanged it
            // raises returns early in m_sliderFrequency_ValueChanged because m_idxEditTarget is
            // still -1.
            this.CreateHorizontalScaleImage();
            this.CreateNumberPointImages();
            this.CreateNumberImages();
            this.CreateEnabledCheckBoxImages();

            // Selecting each band in turn pushes its stored values into the sliders, whose
            // frequency handler fills m_frequencySliderInnerValues; point placement reads that
            // cache, so it must be complete before the first paint.
            EQ5Bands eq = this.m_parameter.Value as EQ5Bands;
            if (eq != null)
            {
                this.m_frequencySliderInnerValues = new float[eq.Filters.Count];
                this.m_gainSliderInnerValues = new float[eq.Filters.Count];

                for (int i = 0; i < eq.Filters.Count; i++)
                {
                    this.ChangeEditTargetIndex(i);
                }
            }
            // Leaves band 0 selected; if Value is not an EQ5Bands the caches stay null and this
            // only shows the disabled number image.
            this.ChangeEditTargetIndex(0);

            // Right-clicking the curve offers the EQ curve presets handled in item_Click.
            this.m_pnlCurve.ContextMenuStrip = GetContextMenuStrip();

            this.m_bInitialized = true;
        }

        /// <summary>
        /// Releases only the bitmaps this form created; resource images shown for disabled states
        /// are left alone.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            this.DisposeImage(ref m_imgHorizontalScale);
            this.DisposeImage(ref m_imgVerticalScale);

            this.DisposeImage(ref m_imgEnabledPoint1Selected);
            this.DisposeImage(ref m_imgEnabledPoint1Normal);
            this.DisposeImage(ref m_imgEnabledPoint2Selected);
            this.DisposeImage(ref m_imgEnabledPoint2Normal);
            this.DisposeImage(ref m_imgEnabledPoint3Selected);
            this.DisposeImage(ref m_imgEnabledPoint3Normal);
            this.DisposeImage(ref m_imgEnabledPoint4Selected);
            this.DisposeImage(ref m_imgEnabledPoint4Normal);
            this.DisposeImage(ref m_imgEnabledPoint5Selected);
            this.DisposeImage(ref m_imgEnabledPoint5Normal);

            this.DisposeImage(ref m_imgNumber1);
            this.DisposeImage(ref m_imgNumber2);
            this.DisposeImage(ref m_imgNumber3);
            this.DisposeImage(ref m_imgNumber4);
            this.DisposeImage(ref m_imgNumber5);

            this.DisposeImage(ref m_imgChkEnabledHot);
            this.DisposeImage(ref m_imgChkEnabledNormal);

            base.OnFormClosed(e);
        }

        /// <summary>
        /// Draws a dotted focus rectangle on the form's own surface around the check box panel and
        /// the band number picture beside it, since both are child controls that cannot draw
        /// outside themselves.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_pnlCheckBox.Focused == true)
            {
                using (Pen ptn = new Pen(Color.White, 1.0f))
                {
                    ptn.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                    int left = m_pnlCheckBox.Left - 1;
                    int top = m_pnlCheckBox.Top - 1;
                    // Width and height reach to m_picNumber's edges, so the rectangle encloses
                    // both controls.
                    int width = m_picNumber.Right - left;
                    int height = m_picNumber.Bottom - top;
                    e.Graphics.DrawRectangle(ptn, left, top, width, height);
                }
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Makes the curve panel focusable and wires its painting, mouse and key handlers.
        /// </summary>
        private void SetupCurvePanel()
        {
            // Lets the panel take focus so m_pnlCurve_PreviewKeyDown receives arrow keys.
            m_pnlCurve.ChangeSelectableState(true);
            m_pnlCurve.TabStop = true;
            m_pnlCurve.Paint += this.m_pnlCurve_Paint;
            m_pnlCurve.MouseMove += this.m_pnlCurve_MouseMove;
            m_pnlCurve.MouseDown += this.m_pnlCurve_MouseDown;
            m_pnlCurve.MouseUp += this.m_pnlCurve_MouseUp;
            m_pnlCurve.PreviewKeyDown += this.m_pnlCurve_PreviewKeyDown;
            
            // With the designer size 669 x 292 this gives X = 10 + 43 = 53, Width = 669 - 20 - 63
            // = 586, Y = 22 and Height = 292 - (22 + 9) - 20 = 241, so the plot spans x 53 to 639
            // and y 22 to 263.
            this.m_actualCurveArea = new Rectangle(0, 0, 0, 0);
            this.m_actualCurveArea.X = POINT_OF_DOT_CENTER.X;
            this.m_actualCurveArea.Width = m_pnlCurve.Width - (POINT_OF_DOT_CENTER.X * 2);
            this.m_actualCurveArea.Y = POINT_OF_DOT_CENTER.Y;
            this.m_actualCurveArea.Height = m_pnlCurve.Height - ((POINT_OF_DOT_CENTER.Y) + (SIZE_OF_POINT_IMAGE.Height - POINT_OF_DOT_CENTER.Y));
            this.m_actualCurveArea.X += WIDTH_OF_GAIN_SCALE;
            this.m_actualCurveArea.Width -= WIDTH_OF_GAIN_SCALE + 20;
            this.m_actualCurveArea.Height -= HEIGHT_OF_FREQUENCY_SCALE;
        }

        /// <summary>
        /// Configures range, scale and unit for each slider and hooks their change handlers.
        /// </summary>
        private void SetupSliders()
        {
            GameSynthSliderPanel[] sliders = new GameSynthSliderPanel[] { m_sliderFrequency, m_sliderGain, m_sliderQ };

            m_sliderGain.ValueScale = NumberParameter.Scale.LogDB;
            m_sliderGain.SetRealRange(GAIN_MINIMUM, GAIN_MAXIMUM);
            m_sliderGain.Unit = "dB";

            // The frequency slider's ValueScale decides how its 0..1 inner value maps to hertz;
            // the plot's x axis reuses this mapping through InnerValue.
            m_sliderFrequency.ValueScale = NumberParameter.Scale.Exp1000Center;
            m_sliderFrequency.SetRealRange(FREQUENCY_MINIMUM, FREQUENCY_MAXIMUM);
            m_sliderFrequency.Unit = "Hz";

            m_sliderQ.ValueScale = NumberParameter.Scale.Exp1Center;
            m_sliderQ.SetRealRange(Q_MINIMUM, Q_MAXIMUM);

            // Handlers are attached before the constructor loads any band, which is how loading
            // fills the frequency position cache.
            m_sliderFrequency.ValueChanged += this.m_sliderFrequency_ValueChanged;
            m_sliderGain.ValueChanged += this.m_sliderGain_ValueChanged;
            m_sliderQ.ValueChanged += this.m_sliderQ_ValueChanged;

            foreach (GameSynthSliderPanel slider in sliders)
            {
                slider.FitSlider();
                slider.DisabledRandomRange();
            }

            GUIUtils.SetUpLabels(this.m_sliderGain.Controls, null);
            GUIUtils.SetUpLabels(this.m_sliderFrequency.Controls, null);
            GUIUtils.SetUpLabels(this.m_sliderQ.Controls, null);
        }

        /// <summary>
        /// Fills the combo with the filter type enum names; ResetParameters selects an item by enum
        /// name and m_cmbFilter_IndexChanged parses the selected text back, so item text must stay
        /// identical to those names.
        /// </summary>
        private void SetupFilterComboBox()
        {
            List<String> types = new List<string>();
            foreach (String name in Enum.GetNames(typeof(MultiTypesEQFilter.FilterType)))
            {
                types.Add(name);
            }

            m_cmbFilter.Items.AddRange(types.ToArray());
            m_cmbFilter.IndexChanged += m_cmbFilter_IndexChanged;
            m_cmbFilter.EnabledChanged += m_cmbFilter_EnabledChanged;
        }

        /// <summary>
        /// Turns the small panel into a drawn check box that toggles the selected band's Enable
        /// flag.
        /// </summary>
        private void SetupCheckBoxPanel()
        {
            m_pnlCheckBox.Cursor = Cursors.Hand;
            m_pnlCheckBox.ChangeSelectableState(true);
            m_pnlCheckBox.Paint += this.m_pnlCheckBox_Paint;
            m_pnlCheckBox.Click += this.m_pnlCheckBox_Click;
            // Enter, leave and focus changes repaint so the hover image and the form's focus
            // rectangle follow the pointer and focus.
            m_pnlCheckBox.MouseEnter += this.m_pnlCheckBox_EventForRefresh;
            m_pnlCheckBox.MouseLeave += this.m_pnlCheckBox_EventForRefresh;
            m_pnlCheckBox.GotFocus += this.m_pnlCheckBox_EventForRefresh;
            m_pnlCheckBox.LostFocus += this.m_pnlCheckBox_EventForRefresh;
            m_pnlCheckBox.PreviewKeyDown += this.m_pnlCheckBox_PreviewKeyDown;
        }

        /// <summary>
        /// Builds the left margin image (53 px wide with the numbers above) holding the gain
        /// labels, drawn once and blitted on every paint.
        /// </summary>
        private void CreateVerticalScaleImage()
        {
            m_imgVerticalScale = new Bitmap(m_actualCurveArea.Left, m_pnlCurve.Height);
            using (Graphics g = Graphics.FromImage(m_imgVerticalScale))
            {
                g.Clear(m_pnlCurve.BackColor);

                for (int i = 0; i < VERTICAL_SCALES.Length; i++)
                {
                    // i = 0 gives progress 1, the plot bottom; the label index is reversed, so the
                    // bottom shows "-24 dB" and i = 3 at the top shows "12 dB". For i = 1, y = 22
                    // + 241 * 2/3, about 182.7.
                    float progress = 1.0f - ((float)i / (float)(VERTICAL_SCALES.Length - 1));
                    float y = (m_actualCurveArea.Height) * progress;
                    y += m_actualCurveArea.Top;

                    string scaleText = VERTICAL_SCALES[VERTICAL_SCALES.Length - 1 - i];
                    Size textSize = TextRenderer.MeasureText(scaleText, this.Font);
                    Rectangle rect = new Rectangle(0, (int)y, m_actualCurveArea.Left, textSize.Height);
                    // Shifts the text box up by half its height so the label is vertically centred
                    // on the gain line.
                    rect.Y -= textSize.Height / 2;

                    TextRenderer.DrawText(
                        g,
                        scaleText,
                        this.Font,
                        rect,
                        Color.White,
                        m_pnlCurve.BackColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }

        /// <summary>
        /// Uses the frequency slider as a converter from hertz to normalized position for each
        /// label, then draws the labels into an image covering the area below the plot.
        /// </summary>
        private void CreateHorizontalScaleImage()
        {
            m_dicHorizontalScalePositions = new Dictionary<string, float>();

            foreach (string scaleText in HORIZONTAL_SCALES)
            {
                float value = float.Parse(scaleText.Replace(" Hz", string.Empty), CultureInfo.CurrentCulture);
                this.m_sliderFrequency.SetRealValue(value);
                // Reading InnerValue right after SetRealValue gives the label's 0..1 position on
                // the slider's scale, the same scale used for band points.
                m_dicHorizontalScalePositions.Add(scaleText, this.m_sliderFrequency.InnerValue);
            }

            // Width is the panel width minus the left margin (669 - 53 = 616) and height the strip
            // below the plot (292 - 263 = 29).
            m_imgHorizontalScale = new Bitmap(
                m_pnlCurve.Width - m_actualCurveArea.Left,
                m_pnlCurve.Height - m_actualCurveArea.Bottom);
            using (Graphics g = Graphics.FromImage(m_imgHorizontalScale))
            {
                g.Clear(m_pnlCurve.BackColor);

                foreach (KeyValuePair<string, float> scalePos in m_dicHorizontalScalePositions)
                {
                    // 20 Hz is the bottom of the frequency range, so its label would be centred on
                    // the image's left edge; only its grid line is drawn.
                    if (scalePos.Key == "20 Hz")
                    {
                        continue;
                    }

                    Size textSize = TextRenderer.MeasureText(scalePos.Key, this.Font);
                    Rectangle rect = new Rectangle(0, 0, textSize.Width, m_imgHorizontalScale.Height);
                    // Centres the label on x = plot width times position; the image is drawn at
                    // the plot's left edge minus one, which lines the label up with its grid line.
                    rect.X = (int)(m_actualCurveArea.Width * scalePos.Value) - (textSize.Width / 2);

                    TextRenderer.DrawText(
                        g,
                        scalePos.Key,
                        this.Font,
                        rect,
                        Color.White,
                        m_pnlCurve.BackColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }

        /// <summary>
        /// Builds tinted normal and selected point images for each of the five bands.
        /// </summary>
        private void CreateNumberPointImages()
        {
            this.CreateNumberPointImageHelper(
                GameSynth.Properties.Resources.GS_EQ5B_Point1_Enabled_Base, 
                out m_imgEnabledPoint1Normal, 
                out m_imgEnabledPoint1Selected);

            this.CreateNumberPointImageHelper(
                GameSynth.Properties.Resources.GS_EQ5B_Point2_Enabled_Base, 
                out m_imgEnabledPoint2Normal, 
                out m_imgEnabledPoint2Selected);

            this.CreateNumberPointImageHelper(
                GameSynth.Properties.Resources.GS_EQ5B_Point3_Enabled_Base, 
                out m_imgEnabledPoint3Normal, 
                out m_imgEnabledPoint3Selected);

            this.CreateNumberPointImageHelper(
                GameSynth.Properties.Resources.GS_EQ5B_Point4_Enabled_Base, 
                out m_imgEnabledPoint4Normal, 
                out m_imgEnabledPoint4Selected);

            this.CreateNumberPointImageHelper(
                GameSynth.Properties.Resources.GS_EQ5B_Point5_Enabled_Base, 
                out m_imgEnabledPoint5Normal, 
                out m_imgEnabledPoint5Selected);
        }

        /// <summary>
        /// Builds the tinted band number images shown beside the check box when the selected band
        /// is enabled.
        /// </summary>
        private void CreateNumberImages()
        {
            this.CreateNumberImageHelper(
                GameSynth.Properties.Resources.GS_EQ5B_1_Enabled,
                out m_imgNumber1);
            this.CreateNumberImageHelper(
                GameSynth.Properties.Resources.GS_EQ5B_2_Enabled,
                out m_imgNumber2);
            this.CreateNumberImageHelper(
                GameSynth.Properties.Resources.GS_EQ5B_3_Enabled,
                out m_imgNumber3);
            this.CreateNumberImageHelper(
                GameSynth.Properties.Resources.GS_EQ5B_4_Enabled,
                out m_imgNumber4);
            this.CreateNumberImageHelper(
                GameSynth.Properties.Resources.GS_EQ5B_5_Enabled, 
                out m_imgNumber5);
        }

        /// <summary>
        /// Tints the check box base once, then lays the hover or normal overlay over it at full
        /// size.
        /// </summary>
        private void CreateEnabledCheckBoxImages()
        {
            this.m_imgChkEnabledHot = new Bitmap(
                GameSynth.Properties.Resources.GS_EQ5B_CHK_Base_Dot.Width, 
                GameSynth.Properties.Resources.GS_EQ5B_CHK_Base_Dot.Height);
            using (Graphics g = Graphics.FromImage(m_imgChkEnabledHot))
            {
                DrawActualColorImage(g, GameSynth.Properties.Resources.GS_EQ5B_CHK_Base_Dot);
                g.DrawImage(
                    GameSynth.Properties.Resources.GS_EQ5B_CHK_Transparent_Dot_Hot, 
                    0, 
                    0, 
                    m_imgChkEnabledHot.Width, 
                    m_imgChkEnabledHot.Height);
            }

            this.m_imgChkEnabledNormal = new Bitmap(
                GameSynth.Properties.Resources.GS_EQ5B_CHK_Base_Dot.Width, 
                GameSynth.Properties.Resources.GS_EQ5B_CHK_Base_Dot.Height);
            using (Graphics g = Graphics.FromImage(m_imgChkEnabledNormal))
            {
                DrawActualColorImage(g, GameSynth.Properties.Resources.GS_EQ5B_CHK_Base_Dot);
                g.DrawImage(
                    GameSynth.Properties.Resources.GS_EQ5B_CHK_Transparent_Dot_Normal, 
                    0, 
                    0, 
                    m_imgChkEnabledNormal.Width, 
                    m_imgChkEnabledNormal.Height);
            }
        }

        /// <summary>
        /// Draws one horizontal grid line and one vertical line per frequency label.
        /// </summary>
        private void DrawGrid(Graphics g)
        {
            for (int i = 0; i < VERTICAL_SCALES.Length; i++)
            {
                float progress = 1.0f - ((float)i / (float)(VERTICAL_SCALES.Length - 1));
                float y = (m_actualCurveArea.Height) * progress;
                y += m_actualCurveArea.Top;

                // Labels are distinct, so this holds only for i = 2, which lands a third of the
                // way down from the top, the position where the "0 dB" label is drawn; that zero
                // line is the only horizontal grid line.
                if (VERTICAL_SCALES[i] == VERTICAL_SCALES[2])
                {
                    using (Pen ptn = new Pen(COLOR_OF_GRID_LINE_DARK, 1.0f))
                    {
                        g.DrawLine(ptn, m_actualCurveArea.Left, y, m_actualCurveArea.Right, y);
                    }
                }
            }

            // One pen is reused and recoloured per line: lighter for highlighted frequencies, dark
            // for the rest.
            using (Pen ptn = new Pen(COLOR_OF_GRID_LINE_DARK, 1.0f))
            {
                foreach (KeyValuePair<string, float> scalePos in m_dicHorizontalScalePositions)
                {
                    // Same x formula as the band points, so grid lines and points agree on the
                    // slider's frequency scale.
                    float x = (m_actualCurveArea.Width * scalePos.Value) + m_actualCurveArea.Left;

                    if (HORIZONTAL_SCALES_HIGHLIGHTS.Contains(scalePos.Key) == true)
                    {
                        ptn.Color = COLOR_OF_GRID_LINE_LIGHT;
                    }
                    else
                    {
                        ptn.Color = COLOR_OF_GRID_LINE_DARK;
                    }

                    g.DrawLine(ptn, x, m_actualCurveArea.Top, x, m_actualCurveArea.Bottom);
                }
            }
        }

        /// <summary>
        /// Plots the summed response of all filters, one sample per plot pixel column, and fills
        /// the area beneath it translucently.
        /// </summary>
        private void DrawCurve(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            EQ5Bands eq = m_parameter.Value as EQ5Bands;
            if (eq != null)
            {
                // Asks for as many response values as the plot is wide, in dB, with the gain
                // limits passed through, at the global sample rate.
                var resp = EQCurveUtils.BiquadsToFrequencyResponse(
                    eq.Filters,
                    Globals.Settings.SampleRate,
                    this.m_actualCurveArea.Width,
                    EQCurveUtils.Unit.dB,
                    GAIN_MAXIMUM,
                    GAIN_MINIMUM);

                PointF[] points = new PointF[resp.FrequencyResponse.Length];
                // Starts the polyline one pixel left of the plot's left edge, so sample i sits at
                // x = Left + i - 1.
                float offsetX = -1.0f;
                for (int i = 0; i < points.Length; i++)
                {
                    points[i].X = i + this.m_actualCurveArea.X + offsetX;
                    // Maps dB to y with +12 at the top and -24 at the bottom; the 24 equals
                    // -GAIN_MINIMUM. With the 241 px plot, 0 dB gives 241 * (1 - 24/36) + 22,
                    // about 102.3.
                    points[i].Y = this.m_actualCurveArea.Height * (1.0f - ((resp.FrequencyResponse[i] + 24.0f) / GAIN_RANGE)) + this.m_actualCurveArea.Y;
                    
                    // Undefined samples are pinned to the plot bottom so the polygon and polyline
                    // get finite coordinates.
                    if (float.IsNaN(points[i].Y) == true || float.IsInfinity(points[i].Y) == true)
                    {
                        points[i].Y = m_actualCurveArea.Bottom;
                    }
                }

                // Alpha 0x40 is 64 of 255, about a quarter opacity; the fill polygon is closed by
                // dropping from the last and first samples to the plot bottom.
                using (SolidBrush brs = new SolidBrush(Color.FromArgb(0x40, this.m_curveColor)))
                {
                    List<PointF> listPts = new List<PointF>(points);
                    listPts.Add(new PointF(points.Last().X, m_actualCurveArea.Bottom));
                    listPts.Add(new PointF(points.First().X, m_actualCurveArea.Bottom));
                    g.FillPolygon(brs, listPts.ToArray());
                }

                using (Pen ptn = new Pen(this.m_curveColor, 2.0f))
                {
                    g.DrawLines(ptn, points);
                }
            }
        }

        /// <summary>
        /// Paints over the strip above the plot and then blits both scale images, which also hides
        /// any curve or fill drawn past the plot's top, left or bottom edges.
        /// </summary>
        private void DrawGraphScales(Graphics g)
        {
            using (SolidBrush brs = new SolidBrush(m_pnlCurve.BackColor))
            {
                g.FillRectangle(
                    brs,
                    m_actualCurveArea.Left - 1,
                    0, 
                    m_actualCurveArea.Width + 1, 
                    m_actualCurveArea.Top);
            }

            if (m_imgVerticalScale != null)
            {
                g.DrawImage(
                    m_imgVerticalScale,
                    0,
                    0,
                    m_imgVerticalScale.Width,
                    m_imgVerticalScale.Height);
            }
            if (m_imgHorizontalScale != null)
            {
                g.DrawImage(
                    m_imgHorizontalScale,
                    m_actualCurveArea.Left - 1,
                    m_actualCurveArea.Bottom,
                    m_imgHorizontalScale.Width,
                    m_imgHorizontalScale.Height);
            }
        }

        /// <summary>
        /// Only the top and bottom borders are drawn, with default smoothing so the one-pixel lines
        /// stay crisp, after which high-quality smoothing is restored for the points.
        /// </summary>
        private void DrawGraphFrame(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            using (Pen ptn = new Pen(COLOR_OF_GRID_LINE_DARK, 1.0f))
            {
                g.DrawLine(ptn, m_actualCurveArea.Left, m_actualCurveArea.Top, m_actualCurveArea.Right, m_actualCurveArea.Top);
                g.DrawLine(ptn, m_actualCurveArea.Left, m_actualCurveArea.Bottom, m_actualCurveArea.Right, m_actualCurveArea.Bottom);
            }
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        }

        /// <summary>
        /// Draws each band's point image; an index with no image, or a null rectangle array when
        /// Value is not an EQ5Bands, draws nothing.
        /// </summary>
        private void DrawPoints(Graphics g)
        {
            RectangleF[] rects = this.GetPointRectangles();

            if (rects != null)
            {
                for (int i = 0; i < rects.Length; i++)
                {
                    Image imgPoint = this.GetPointImage(i);
                    if (imgPoint != null)
                    {
                        g.DrawImage(imgPoint, rects[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Outlines the whole panel with a one-pixel black border.
        /// </summary>
        private void DrawFrame(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            g.DrawRectangle(
                Pens.Black, 
                new Rectangle(0, 0, this.m_pnlCurve.Width - 1, this.m_pnlCurve.Height - 1));
        }

        /// <summary>
        /// Builds one menu item per CurvePreset value, storing the enum value in Tag for
        /// item_Click.
        /// </summary>
        private NewGameSynthContextMenuStrip GetContextMenuStrip()
        {
            NewGameSynthContextMenuStrip cms = new NewGameSynthContextMenuStrip();
            foreach (AbstractEQ.CurvePreset value in Enum.GetValues(typeof(AbstractEQ.CurvePreset)))
            {
                NewGameSynthToolStripMenuItem item = GUIUtils.GetContextMenuItem(value.GetFriendlyName());
                item.Tag = value;
                item.Click += this.item_Click;
                cms.Items.Add(item);
            }
            GUIUtils.AdjustmentContextMenuStripSize(cms, false);
            return cms;
        }

        /// <summary>
        /// Applies the chosen preset, then resyncs the sliders and the frequency position cache
        /// with the new band values.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            NewGameSynthToolStripMenuItem item = sender as NewGameSynthToolStripMenuItem;
            if (item != null)
            {
                m_parameter.EqInstance.UseCurvePreset((AbstractEQ.CurvePreset)item.Tag);
                int oldIndex = this.m_idxEditTarget;
                this.m_bSkipCurvePanelAndCheckBoxPanelDrawing = true;
                // Selecting each band pushes its new values into the sliders so the cache matches
                // the preset; repaints are suppressed during this pass, and modification marking
                // is suppressed inside each ChangeEditTargetIndex call.
                for (int i = 0; i < this.m_parameter.EqInstance.Filters.Count; i++)
                {
                    this.ChangeEditTargetIndex(i);
                }
                this.m_bSkipCurvePanelAndCheckBoxPanelDrawing = false;
                // Restores the previously selected band; drawing is back on here, so this call
                // repaints once.
                this.ChangeEditTargetIndex(oldIndex);
            }
        }

        /// <summary>
        /// Computes each band's point image rectangle in panel coordinates, or returns null when
        /// Value is not an EQ5Bands.
        /// </summary>
        private RectangleF[] GetPointRectangles()
        {
            RectangleF[] rects = null;

            EQ5Bands eq = m_parameter.Value as EQ5Bands;
            if (eq != null)
            {
                rects = new RectangleF[eq.Filters.Count];
                for (int i = 0; i < eq.Filters.Count; i++)
                {
                    // Uses the cached slider position, not hertz; the cache is allocated in the
                    // constructor whenever Value is an EQ5Bands. Example: position 0.5 at 0 dB
                    // gives x = 586 * 0.5 + 53 - 10 = 336 and y = 241 * (1 - 24/36) + 22 - 22,
                    // about 80.3.
                    float x = this.m_actualCurveArea.Width * this.m_frequencySliderInnerValues[i];
                    float y = this.m_actualCurveArea.Height * (1.0f - (((eq.GetGain(i) + Math.Abs(GAIN_MINIMUM)) / GAIN_RANGE)));
                    x += this.m_actualCurveArea.X;
                    y += this.m_actualCurveArea.Y;

                    x -= POINT_OF_DOT_CENTER.X;
                    y -= POINT_OF_DOT_CENTER.Y;

                    rects[i] = new RectangleF(x, y, SIZE_OF_POINT_IMAGE.Width, SIZE_OF_POINT_IMAGE.Height);
                }
            }

            return rects;
        }

        /// <summary>
        /// Picks a point image by band index, selection and enabled state; indices outside 0..4
        /// return null.
        /// </summary>
        private Image GetPointImage(int index)
        {
            Image imgBase = null;

            bool enabled = this.GetPointEnabledFlag(index);

            switch (index)
            {
                case 0:
                    if (m_idxEditTarget == index)
                    {
                        imgBase = (enabled == true) ? m_imgEnabledPoint1Selected : GameSynth.Properties.Resources.GS_EQ5B_Point1_Disabled_Selected;
                    }
                    else
                    {
                        imgBase = (enabled == true) ? m_imgEnabledPoint1Normal : GameSynth.Properties.Resources.GS_EQ5B_Point1_Disabled_Normal;
                    }
                    break;
                case 1:
                    if (m_idxEditTarget == index)
                    {
                        imgBase = (enabled == true) ? m_imgEnabledPoint2Selected : GameSynth.Properties.Resources.GS_EQ5B_Point2_Disabled_Selected;
                    }
                    else
                    {
                        imgBase = (enabled == true) ? m_imgEnabledPoint2Normal : GameSynth.Properties.Resources.GS_EQ5B_Point2_Disabled_Normal;
                    }
                    break;
                case 2:
                    if (m_idxEditTarget == index)
                    {
                        imgBase = (enabled == true) ? m_imgEnabledPoint3Selected : GameSynth.Properties.Resources.GS_EQ5B_Point3_Disabled_Selected;
                    }
                    else
                    {
                        imgBase = (enabled == true) ? m_imgEnabledPoint3Normal : GameSynth.Properties.Resources.GS_EQ5B_Point3_Disabled_Normal;
                    }
                    break;
                case 3:
                    if (m_idxEditTarget == index)
                    {
                        imgBase = (enabled == true) ? m_imgEnabledPoint4Selected : GameSynth.Properties.Resources.GS_EQ5B_Point4_Disabled_Selected;
                    }
                    else
                    {
                        imgBase = (enabled == true) ? m_imgEnabledPoint4Normal : GameSynth.Properties.Resources.GS_EQ5B_Point4_Disabled_Normal;
                    }
                    break;
                case 4:
                    if (m_idxEditTarget == index)
                    {
                        imgBase = (enabled == true) ? m_imgEnabledPoint5Selected : GameSynth.Properties.Resources.GS_EQ5B_Point5_Disabled_Selected;
                    }
                    else
                    {
                        imgBase = (enabled == true) ? m_imgEnabledPoint5Normal : GameSynth.Properties.Resources.GS_EQ5B_Point5_Disabled_Normal;
                    }
                    break;
                default:
                    break;
            }

            return imgBase;
        }

        /// <summary>
        /// Returns the band's Enable flag, or false when Value is not an EQ5Bands.
        /// </summary>
        private bool GetPointEnabledFlag(int index)
        {
            bool enabled = false;

            EQ5Bands eq = m_parameter.Value as EQ5Bands;
            if (eq != null)
            {
                enabled = eq.Filters[index].Enable;
            }

            return enabled;
        }

        /// <summary>
        /// Makes band index the edit target and loads its values into the controls without marking
        /// the patch modified.
        /// </summary>
        private void ChangeEditTargetIndex(int index)
        {
            this.m_bSkipRaiseModified = true;
            // Set before ResetParameters so the slider handlers it triggers write to, and cache
            // for, this band.
            this.m_idxEditTarget = index;
            this.ResetParameters(index);
            if (this.m_bSkipCurvePanelAndCheckBoxPanelDrawing == false)
            {
                this.m_pnlCurve.Refresh();
                this.m_pnlCheckBox.Refresh();
            }
            // Updates the number picture to match the new band and its enabled state.
            this.GetNumberImage(this.m_idxEditTarget);
            this.m_bSkipRaiseModified = false;
        }

        /// <summary>
        /// Enables or disables the editing controls to match the band, then loads its frequency,
        /// gain, Q and filter type.
        /// </summary>
        private void ResetParameters(int index)
        {
            EQ5Bands eq = this.m_parameter.Value as EQ5Bands;

            if (eq != null)
            {
                m_sliderFrequency.Enabled = eq.Filters[index].Enable;
                m_sliderGain.Enabled = eq.Filters[index].Enable;
                m_sliderQ.Enabled = eq.Filters[index].Enable;
                m_cmbFilter.Enabled = eq.Filters[index].Enable;
                m_picFilter.Enabled = eq.Filters[index].Enable;

                m_sliderFrequency.SetRealValue(eq.GetFrequency(index));
                m_sliderGain.SetRealValue(eq.GetGain(index));
                m_sliderQ.SetRealValue(eq.GetQ(index));

                // The combo is selected by the enum name of the band's filter type, which then
                // drives m_cmbFilter_IndexChanged.
                m_cmbFilter.SelectedIndex = m_cmbFilter.Items.IndexOf(Enum.GetName(typeof(MultiTypesEQFilter.FilterType), eq.GetFilterType(index)));
            }
        }

        /// <summary>
        /// Moves to the next band, wrapping from the fifth (index 4) back to the first.
        /// </summary>
        private void IncrementEditTargetIndex()
        {
            if (this.m_idxEditTarget == 4)
            {
                this.m_idxEditTarget = 0;
            }
            else
            {
                this.m_idxEditTarget++;
            }

            this.ChangeEditTargetIndex(this.m_idxEditTarget);
        }

        /// <summary>
        /// Moves to the previous band, wrapping from the first back to the fifth.
        /// </summary>
        private void DecrementEditTargetIndex()
        {
            if (this.m_idxEditTarget == 0)
            {
                this.m_idxEditTarget = 4;
            }
            else
            {
                this.m_idxEditTarget--;
            }

            this.ChangeEditTargetIndex(this.m_idxEditTarget);
        }

        /// <summary>
        /// Sets m_picNumber to the tinted number for an enabled band or the resource's disabled
        /// version; other indices leave it unchanged.
        /// </summary>
        private void GetNumberImage(int index)
        {
            bool enabled = GetPointEnabledFlag(index);

            switch (index)
            {
                case 0:
                    m_picNumber.Image = (enabled == true) ? m_imgNumber1 : GameSynth.Properties.Resources.GS_EQ5B_1_Disabled;
                    break;
                case 1:
                    m_picNumber.Image = (enabled == true) ? m_imgNumber2 : GameSynth.Properties.Resources.GS_EQ5B_2_Disabled;
                    break;
                case 2:
                    m_picNumber.Image = (enabled == true) ? m_imgNumber3 : GameSynth.Properties.Resources.GS_EQ5B_3_Disabled;
                    break;
                case 3:
                    m_picNumber.Image = (enabled == true) ? m_imgNumber4 : GameSynth.Properties.Resources.GS_EQ5B_4_Disabled;
                    break;
                case 4:
                    m_picNumber.Image = (enabled == true) ? m_imgNumber5 : GameSynth.Properties.Resources.GS_EQ5B_5_Disabled;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Marks the global patch modified only for user edits, not during construction or band
        /// reloads.
        /// </summary>
        private void RaiseModified()
        {
            if (m_bInitialized == true && m_bSkipRaiseModified == false)
            {
                Globals.Patch.IsModified = true;
            }
        }

        /// <summary>
        /// Taken by ref so the field itself is cleared, making a second call a no-op.
        /// </summary>
        private void DisposeImage(ref Image img)
        {
            if (img != null)
            {
                img.Dispose();
                img = null;
            }
        }

        /// <summary>
        /// Produces the normal image by tinting the base, then copies it and lays the selection
        /// circle on top for the selected variant.
        /// </summary>
        private void CreateNumberPointImageHelper(Image imgBase, out Image imgNormal, out Image imgSelected)
        {
            imgNormal = new Bitmap(imgBase.Width, imgBase.Height);
            using (Graphics g = Graphics.FromImage(imgNormal))
            {
                this.DrawActualColorImage(g, imgBase);
            }
            imgSelected = new Bitmap(imgNormal);
            using (Graphics g = Graphics.FromImage(imgSelected))
            {
                g.DrawImage(
                    GameSynth.Properties.Resources.GS_EQ5B_Selected_Transparent_Circle,
                    0,
                    0,
                    imgBase.Width,
                    imgBase.Height);
            }
        }

        /// <summary>
        /// Scales each pixel's red, green and blue by the curve colour's components while keeping
        /// alpha, so the base art acts as a mask: a white pixel under a yellow (255, 255, 0) curve
        /// colour becomes yellow, and a mid-grey pixel becomes a darker yellow.
        /// </summary>
        private void DrawActualColorImage(Graphics g, Image imgBase)
        {
            ColorMatrix cm = new ColorMatrix();
            cm.Matrix00 = (float)this.m_curveColor.R / 255.0f;
            cm.Matrix11 = (float)this.m_curveColor.G / 255.0f;
            cm.Matrix22 = (float)this.m_curveColor.B / 255.0f;
            cm.Matrix33 = 1.0f;
            cm.Matrix44 = 1.0f;
            using (ImageAttributes imgAttr = new ImageAttributes())
            {
                imgAttr.SetColorMatrix(cm);
                g.DrawImage(
                    imgBase,
                    new Rectangle(0, 0, imgBase.Width, imgBase.Height),
                    0,
                    0,
                    imgBase.Width,
                    imgBase.Height,
                    GraphicsUnit.Pixel,
                    imgAttr);
            }
        }

        /// <summary>
        /// Produces a number image by tinting the base with the curve colour.
        /// </summary>
        private void CreateNumberImageHelper(Image imgBase, out Image imgNumber)
        {
            imgNumber = new Bitmap(imgBase.Width, imgBase.Height);
            using (Graphics g = Graphics.FromImage(imgNumber))
            {
                this.DrawActualColorImage(g, imgBase);
            }
        }

        /// <summary>
        /// Drawing order matters: scales come after the curve to mask anything past the plot edges,
        /// and points come last so they sit above the curve and may reach into the margins.
        /// </summary>
        private void m_pnlCurve_Paint(object sender, PaintEventArgs e)
        {
            this.DrawGrid(e.Graphics);
            this.DrawCurve(e.Graphics);
            this.DrawGraphScales(e.Graphics);
            this.DrawGraphFrame(e.Graphics);
            this.DrawPoints(e.Graphics);
            this.DrawFrame(e.Graphics);
        }

        /// <summary>
        /// The cursor doubles as drag state: SizeAll means a drag started in MouseDown and ends in
        /// MouseUp; otherwise the handler only switches to Hand over a point.
        /// </summary>
        private void m_pnlCurve_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.m_pnlCurve.Cursor.Equals(Cursors.SizeAll))
            {
                // The pointer is clamped to the plot, so dragging past an edge holds the band at
                // the range limit.
                int x = Math.Min(m_actualCurveArea.Right, Math.Max(this.m_actualCurveArea.Left, e.X)) - this.m_actualCurveArea.Left;
                int y = Math.Min(m_actualCurveArea.Bottom, Math.Max(this.m_actualCurveArea.Top, e.Y)) - this.m_actualCurveArea.Top;
                // Horizontal position goes straight into the slider's inner value, so dragging
                // follows the same scale as the axis labels; the slider's change handler then
                // updates the band.
                m_sliderFrequency.InnerValue = (float)x / (float)m_actualCurveArea.Width;
                // Vertical position maps linearly to gain: the plot top gives 12 dB, the bottom
                // -24 dB, and the midpoint (1 - 0.5) * 36 - 24 = -6 dB.
                m_sliderGain.SetRealValue(((1.0f - ((float)y / (float)m_actualCurveArea.Height)) * GAIN_RANGE) + GAIN_MINIMUM);
            }
            else
            {
                this.m_pnlCurve.Cursor = Cursors.Default;

                RectangleF[] rects = this.GetPointRectangles();
                if (rects != null)
                {
                    foreach (var rect in rects)
                    {
                        if (rect.Contains(e.Location) == true)
                        {
                            this.m_pnlCurve.Cursor = Cursors.Hand;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A left click while hovering a point (Hand cursor) selects that band and, only if it is
        /// enabled, starts a drag.
        /// </summary>
        private void m_pnlCurve_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.m_pnlCurve.Cursor.Equals(Cursors.Hand) && e.Button == MouseButtons.Left)
            {
                RectangleF[] rects = this.GetPointRectangles();
                if (rects != null)
                {
                    for (int i = 0; i < rects.Length; i++)
                    {
                        if (rects[i].Contains(e.Location) == true)
                        {
                            this.ChangeEditTargetIndex(i);
                            if (this.GetPointEnabledFlag(i) == true)
                            {
                                this.m_pnlCurve.Cursor = Cursors.SizeAll;
                            }
                            break;
                        }
                    }
                }
                else
                {
                    this.m_pnlCurve.Cursor = Cursors.Default;
                }
            }

            // Focuses the panel on any press so the keyboard handler receives the following keys.
            this.m_pnlCurve.Focus();
        }

        /// <summary>
        /// Releasing any button ends a drag by resetting the cursor state.
        /// </summary>
        private void m_pnlCurve_MouseUp(object sender, MouseEventArgs e)
        {
            this.m_pnlCurve.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Arrow keys nudge the selected band, Page Up and Page Down change the selected band, and
        /// Space toggles its enable flag; values go through the sliders so their handlers apply and
        /// repaint.
        /// </summary>
        private void m_pnlCurve_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            EQ5Bands eq = m_parameter.Value as EQ5Bands;

            if (eq != null)
            {
                float gain = eq.GetGain(this.m_idxEditTarget);
                float frequency = eq.GetFrequency(this.m_idxEditTarget);

                // Claims the key as input so arrows are not used for focus navigation; unhandled
                // keys are given back below.
                e.IsInputKey = true;

                switch (e.KeyCode)
                {
                    // Change gain
                    case Keys.Up:
                    case Keys.Down:
                        // Disabled bands ignore gain and frequency keys.
                        if (eq.Filters[m_idxEditTarget].Enable == false) break;

                        // Steps gain by 0.1 dB each way.
                        gain += e.KeyCode == Keys.Up ? 0.1f : -0.1f;

                        // Check value range
                        gain = Math.Min(GAIN_MAXIMUM, Math.Max(GAIN_MINIMUM, gain));
                        m_sliderGain.SetRealValue(gain);
                        break;

                    // Change frequency
                    case Keys.Left:
                    case Keys.Right:
                        if (eq.Filters[m_idxEditTarget].Enable == false) break;

                        // Frequency steps by 1 Hz in real units; at 20 Hz a left press gives 19,
                        // which is clamped back to 20.
                        frequency += e.KeyCode == Keys.Right ? 1.0f : -1.0f;

                        // Check value range
                        frequency = Math.Min(FREQUENCY_MAXIMUM, Math.Max(FREQUENCY_MINIMUM, frequency));
                        m_sliderFrequency.SetRealValue(frequency);
                        break;

                    case Keys.PageUp:
                        // On this panel Page Up selects the next band; the check box panel uses
                        // the opposite direction.
                        IncrementEditTargetIndex();
                        break;

                    case Keys.PageDown:
                        DecrementEditTargetIndex();
                        break;

                    case Keys.Space:
                        this.m_pnlCheckBox_Click(m_pnlCheckBox, EventArgs.Empty);
                        break;

                    default:
                        e.IsInputKey = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the slider's hertz value to the selected band and caches the slider's normalized
        /// position for point placement.
        /// </summary>
        private void m_sliderFrequency_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            // Ignores changes before a band is selected, such as the scale-building pass in the
            // constructor.
            if (this.m_idxEditTarget == -1)
            {
                return;
            }

            EQ5Bands eq = m_parameter.Value as EQ5Bands;
            if (eq != null)
            {
                eq.UpdateFrequency(this.m_idxEditTarget, value);

                if (m_frequencySliderInnerValues != null)
                {
                    this.m_frequencySliderInnerValues[this.m_idxEditTarget] = sender.InnerValue;
                }
                if (this.m_bSkipCurvePanelAndCheckBoxPanelDrawing == false)
                {
                    this.m_pnlCurve.Refresh();
                }

                this.RaiseModified();
            }
        }

        /// <summary>
        /// Writes the gain to the selected band, caches the slider position and repaints unless a
        /// batch reload is running.
        /// </summary>
        private void m_sliderGain_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            EQ5Bands eq = m_parameter.Value as EQ5Bands;
            if (eq != null)
            {
                eq.UpdateGain(this.m_idxEditTarget, value);
                this.m_gainSliderInnerValues[this.m_idxEditTarget] = sender.InnerValue;
                if (this.m_bSkipCurvePanelAndCheckBoxPanelDrawing == false)
                {
                    this.m_pnlCurve.Refresh();
                }

                this.RaiseModified();
            }
        }

        /// <summary>
        /// Writes Q to the selected band; Q has no point coordinate, so only the curve changes.
        /// </summary>
        private void m_sliderQ_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            EQ5Bands eq = m_parameter.Value as EQ5Bands;
            if (eq != null)
            {
                eq.UpdateQ(this.m_idxEditTarget, value);
                if (this.m_bSkipCurvePanelAndCheckBoxPanelDrawing == false)
                {
                    this.m_pnlCurve.Refresh();
                }

                this.RaiseModified();
            }
       }

        /// <summary>
        /// Converts the selected item text back to a filter type, shows its icon and applies it to
        /// the selected band.
        /// </summary>
        private void m_cmbFilter_IndexChanged(GameSynthComboBox sender, int index)
        {
            EQ5Bands eq = m_parameter.Value as EQ5Bands;
            if (eq != null)
            {
                // Relies on the item text being an exact enum name, as set up in
                // SetupFilterComboBox.
                MultiTypesEQFilter.FilterType type = (MultiTypesEQFilter.FilterType)Enum.Parse(typeof(MultiTypesEQFilter.FilterType), m_cmbFilter.SelectedText);
                switch (type)
                {
                    case MultiTypesEQFilter.FilterType.Bell:
                        m_picFilter.Image = GameSynth.Properties.Resources.GS_EQ5B_Filter_Bell;
                        break;
                    case MultiTypesEQFilter.FilterType.Highpass:
                        m_picFilter.Image = GameSynth.Properties.Resources.GS_EQ5B_Filter_Highpass;
                        break;
                    case MultiTypesEQFilter.FilterType.HighShelf:
                        m_picFilter.Image = GameSynth.Properties.Resources.GS_EQ5B_Filter_HighShelf;
                        break;
                    case MultiTypesEQFilter.FilterType.Lowpass:
                        m_picFilter.Image = GameSynth.Properties.Resources.GS_EQ5B_Filter_Lowpass;
                        break;
                    case MultiTypesEQFilter.FilterType.LowShelf:
                        m_picFilter.Image = GameSynth.Properties.Resources.GS_EQ5B_Filter_LowShelf;
                        break;
                }

                eq.UpdateType(this.m_idxEditTarget, type);
                if (this.m_bSkipCurvePanelAndCheckBoxPanelDrawing == false)
                {
                    this.m_pnlCurve.Refresh();
                }

                this.RaiseModified();
            }
        }

        /// <summary>
        /// Greys the combo text when it is disabled because its band is disabled.
        /// </summary>
        private void m_cmbFilter_EnabledChanged(object sender, EventArgs e)
        {
            m_cmbFilter.ForeColor = (m_cmbFilter.Enabled == true) ? Color.Black : Color.Gray;
        }

        /// <summary>
        /// Chooses the check box image from hover and the selected band's enabled state: hover
        /// shows a hot image, otherwise enabled uses the tinted normal image and disabled the
        /// resource image.
        /// </summary>
        private void m_pnlCheckBox_Paint(object sender, PaintEventArgs e)
        {
            EQ5Bands eq = m_parameter.Value as EQ5Bands;

            if (eq != null)
            {
                bool enabled = eq.Filters[this.m_idxEditTarget].Enable;
                Image imgChk = this.m_imgChkEnabledNormal;

                // Hover is tested from the current pointer position because the panel is also
                // repainted on focus changes and clicks, not only on enter and leave.
                if (m_pnlCheckBox.ClientRectangle.Contains(m_pnlCheckBox.PointToClient(Control.MousePosition)))
                {
                    imgChk = (enabled == true) ? m_imgChkEnabledHot : GameSynth.Properties.Resources.GS_EQ5B_CHK_Disabled_Hot;
                }
                else if (enabled == false)
                {
                    imgChk = GameSynth.Properties.Resources.GS_EQ5B_CHK_Disabled_Normal;
                }

                e.Graphics.DrawImage(
                    imgChk,
                    0,
                    0,
                    m_pnlCheckBox.Width,
                    m_pnlCheckBox.Height);
            }
        }

        private void m_pnlCheckBox_EventForRefresh(object sender, EventArgs e)
        {
            // Refresh repaints immediately so the hover image switches as the pointer enters or
            // leaves.
            this.m_pnlCheckBox.Refresh();

            // Repaint the form as well so that the focus rectangle around the check box is updated.
            this.Invalidate(false);
        }

        /// <summary>
        /// Toggles the selected band's enable flag and brings the controls, points, curve and
        /// number image in line with it; keyboard paths call this directly with the panel as
        /// sender.
        /// </summary>
        private void m_pnlCheckBox_Click(object sender, EventArgs e)
        {
            EQ5Bands eq = m_parameter.Value as EQ5Bands;
            if (eq != null)
            {
                bool enable = eq.Filters[m_idxEditTarget].Enable;
                eq.Filters[m_idxEditTarget].Enable = !enable;

                // Moves focus to the check box so the form's dotted focus rectangle appears around
                // it.
                this.m_pnlCheckBox.Focus();
                this.m_pnlCheckBox.Refresh();
                this.m_pnlCurve.Refresh();
            
                // Editing controls follow the new state, so a disabled band's values cannot be
                // changed.
                this.m_sliderFrequency.Enabled = eq.Filters[m_idxEditTarget].Enable;
                this.m_sliderGain.Enabled = eq.Filters[m_idxEditTarget].Enable;
                this.m_sliderQ.Enabled = eq.Filters[m_idxEditTarget].Enable;
                this.m_cmbFilter.Enabled = eq.Filters[m_idxEditTarget].Enable;
                this.m_picFilter.Enabled = eq.Filters[m_idxEditTarget].Enable;

                this.GetNumberImage(m_idxEditTarget);

                this.RaiseModified();
            }
        }

        /// <summary>
        /// Space toggles the band; Up and Page Up select the previous band and Down and Page Down
        /// the next one; other keys stay normal navigation keys.
        /// </summary>
        private void m_pnlCheckBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            e.IsInputKey = true;
            switch (e.KeyCode)
            {
                case Keys.Space:
                    m_pnlCheckBox_Click(m_pnlCheckBox, EventArgs.Empty);
                    break;

                case Keys.PageUp:
                case Keys.Up:
                    this.DecrementEditTargetIndex();
                    break;

                case Keys.PageDown:
                case Keys.Down:
                    this.IncrementEditTargetIndex();
                    break;

                default:
                    e.IsInputKey = false;
                    break;
            }
        }
    }
}
