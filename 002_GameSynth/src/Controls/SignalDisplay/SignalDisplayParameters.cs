/*
 * Gathers everything needed to draw a signal view: the signals and their peaks, the wave and
 * background colors with a gradient angle, the fill mode and feature data, the visible window of
 * samples and levels, and the region, marker, selection and playhead data with their style
 * objects. Colors can be set one at a time or all at once from a named preset. Both constructors
 * build the preset table, which ColorPreset and the preset constructor then read. Setters store
 * values without validation. IsFeatureDataValid is a separate check that callers can run on
 * feature points.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace GameSynth.Controls.SignalDisplay
{
    public class SignalDisplayParameters
    {
        #region Enumerations
        /// <summary>
        /// Each value matches exactly one table entry that InitializePresets creates.
        /// </summary>
        public enum Preset
        {
            Algae,
            BlueSteel,
            CoralReef,
            DigitalGreen,
            HotFire,
            Oscilloscope,
            SoftBrown
        }

        /// <summary>
        /// The default fill mode is Gradient, taken from the m_fillingMode initializer.
        /// </summary>
        public enum FillingMode
        {
            Solid,
            Gradient,
            AxisCenteredGradient,
            FeatureBased 
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns and stores the array reference itself. It starts as null until it is assigned.
        /// </summary>
        public Signal[] Signals
        {
            get { return m_signals; }
            set { m_signals = value; }
        }

        /// <summary>
        /// Peaks is stored separately from Signals, and nothing here updates one when the other
        /// changes.
        /// </summary>
        public SignalPeaks Peaks
        {
            get { return m_peaks; }
            set { m_peaks = value; }
        }
        public Color SignalColor1
        {
            get { return m_signalColor1; }
            set { m_signalColor1 = value; }
        }

        public Color SignalColor2
        {
            get { return m_signalColor2; }
            set { m_signalColor2 = value; }
        }

        public Color EdgeColor
        {
            get { return m_edgeColor; }
            set { m_edgeColor = value; }
        }

        public Color BackColor1
        {
            get { return m_backColor1; }
            set { m_backColor1 = value; }
        }

        public Color BackColor2
        {
            get { return m_backColor2; }
            set { m_backColor2 = value; }
        }

        /// <summary>
        /// Defaults to 45. Applying a preset overwrites it with that preset's angle, for example
        /// 150 for HotFire or 0 for Oscilloscope.
        /// </summary>
        public float BackAngle
        {
            get { return m_backAngle; }
            set { m_backAngle = value; }
        }

        public FillingMode SignalFillingMode
        {
            get { return m_fillingMode; }
            set { m_fillingMode = value; }
        }
        /// <summary>
        /// Color palette used to color the wave if its filling mode is FeatureBased.
        /// Defaults to Palettes.BlackGrayYellow
        /// </summary>
        public Palettes FeaturePalette
        {
            get { return m_featurePalette; }
            set { m_featurePalette = value; }
        }

        /// <summary>
        /// Gets or sets the feature data.
        /// </summary>
        public List<PointF> FeatureData
        {
            get { return m_featureData; }
            set { m_featureData = value; }
        }

        /// <summary>
        /// Regions, markers and selections all start as null, not as empty lists, so check them for
        /// null before iterating.
        /// </summary>
        public List<Segment<object>> Regions
        {
            get { return m_regions; }
            set { m_regions = value; }
        }
        
        /// <summary>
        /// Each style object is created with its own defaults when this object is built. The setter
        /// replaces the reference, so one style object can be shared by several parameter sets.
        /// </summary>
        public RegionDisplayParameters RegionParameters
        {
            get { return m_regionDisplayParameters; }
            set { m_regionDisplayParameters = value; }
        }


        /// <summary>
        /// Markers carry a float payload, while regions and selections carry an object payload.
        /// </summary>
        public List<Segment<float>> Markers
        {
            get { return m_markers; }
            set { m_markers = value; }
        }

        public MarkerDisplayParameters MarkerParameters
        {
            get { return m_markerDisplayParameters; }
            set { m_markerDisplayParameters = value; }
        }

        public List<Segment<object>> Selections
        {
            get { return m_selections; }
            set { m_selections = value; }
        }

        public SelectionDisplayParameters SelectionParameters
        {
            get { return m_selectionDisplayParameters; }
            set { m_selectionDisplayParameters = value; }
        }

        public PlayheadDisplayParameters PlayheadDisplayParameters
        {
            get { return m_playheadDisplayParameters; }
            set { m_playheadDisplayParameters = value; }
        }
        #endregion

        #region Zoom properties
        /// <summary>
        /// Both offsets start at 0 and are not checked against each other or against the signal
        /// length.
        /// </summary>
        public uint DisplayStartOffset
        {
            get { return m_displayStartOffset; }
            set { m_displayStartOffset = value; }
        }

        public uint DisplayEndOffset
        {
            get { return m_displayEndOffset; }
            set { m_displayEndOffset = value; }
        }

        /// <summary>
        /// The level window defaults to -1 through 1, which is the range a signal has after
        /// Signal.Normalize.
        /// </summary>
        public float DisplayMinLevel
        {
            get { return m_displayMinLevel; }
            set { m_displayMinLevel = value; }
        }

        public float DisplayMaxLevel
        {
            get { return m_displayMaxLevel; }
            set { m_displayMaxLevel = value; }
        }
        #endregion

        #region Setter only properties

        /// <summary>
        /// This property has no getter. Setting it copies the preset's colors and angle over the
        /// current values at once, and the chosen preset is not stored anywhere.
        /// </summary>
        public Preset ColorPreset
        {
            set
            {
                AssignPreset(value);
            }
        }

        #endregion

        #region Members
        // Signal display parameters
        private Signal[]            m_signals;
        private SignalPeaks         m_peaks;
        /// <summary>
        /// These defaults equal the BlueSteel preset's values: LightSteelBlue and LightSlateGray
        /// backgrounds, a Black edge, LightCyan and DarkSlateGray waves, and an angle of 45. So a
        /// default object matches one built with Preset.BlueSteel.
        /// </summary>
        private Color               m_signalColor1      = Color.LightCyan;
        private Color               m_signalColor2      = Color.DarkSlateGray;
        private Color               m_edgeColor         = Color.Black;
        private Color               m_backColor1        = Color.LightSteelBlue;
        private Color               m_backColor2        = Color.LightSlateGray;
        private FillingMode         m_fillingMode       = FillingMode.Gradient;
        private float               m_backAngle         = 45;
        /// <summary>
        /// Unlike the region, marker and selection lists, this starts as an empty list.
        /// </summary>
        private List<PointF>        m_featureData       = new List<PointF>();
        private Palettes            m_featurePalette    = Palettes.BlackGrayYellow;
    
        // Zoom parameters
        private uint                m_displayStartOffset;
        private uint                m_displayEndOffset;
        private float               m_displayMinLevel   = -1.0f;
        private float               m_displayMaxLevel   =  1.0f;
     
        // Region parameters
        private List<Segment<object>> m_regions = null;
        private RegionDisplayParameters m_regionDisplayParameters = new RegionDisplayParameters();

        // Marker parameters
        private List<Segment<float>>    m_markers = null;
        private MarkerDisplayParameters m_markerDisplayParameters = new MarkerDisplayParameters();

        // Selection parameters
        private List<Segment<object>> m_selections = null;
        private SelectionDisplayParameters m_selectionDisplayParameters = new SelectionDisplayParameters();

        // Playhead display location
        private PlayheadDisplayParameters m_playheadDisplayParameters = new PlayheadDisplayParameters();
        
        // Using presets for background and signal in order to have smooth look
        private List<SignalDisplayPreset> m_presets = new List<SignalDisplayPreset>();
        #endregion

        #region Constructors
        /// <summary>
        /// Both constructors fill the preset table. Without it, AssignPreset finds no match and
        /// leaves every value unchanged.
        /// </summary>
        public SignalDisplayParameters()
        {
            InitializePresets();
        }
        /// <summary>
        /// Builds the table first, then copies the chosen preset's values over the field defaults.
        /// </summary>
        public SignalDisplayParameters(Preset preset)
        {
            InitializePresets();
            AssignPreset(preset);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Feature data must be a list of points, always starting from x = 0, to x = 1. 
        /// X values must be in ascending order.
        /// Y values must not be above 1
        /// NB: NOT PREMULTIPLIED BY THE LEVEL
        /// </summary>
        public bool IsFeatureDataValid(List<PointF> points)
        {
            // Fewer than two points cannot span from 0 to 1.
            if (points.Count < 2)
            {
                return false;
            }
            // The endpoints must equal 0 and 1 exactly, so a last X of 0.9999 is rejected.
            if ((points[0].X != 0) || (points[points.Count - 1].X != 1))
            {
                return false;
            }
            // Each Y must be at most 1, and each X must be no less than the previous X. Equal X
            // values pass and Y has no lower bound, so {(0,-5), (0.5,1), (0.5,0.2), (1,0)} is
            // valid.
            for (int i = 0; i < points.Count; ++i)
            {
                if ((points[i].Y > 1.0f) ||
                    ((i > 0) && (points[i].X < points[i - 1].X)))
                {
                    return false;
                }
            }
            return true;
        }

        
        /// <summary>
        /// Initializes the different presets of color compositions.
        /// </summary>
        private void InitializePresets()
        {
            // The arguments are the preset, two background colors, the edge color, two wave
            // colors, and then the gradient angle.
            m_presets.Add(new SignalDisplayPreset(Preset.Algae, 
                Color.White, Color.White, Color.Black,
                Color.SkyBlue, Color.PaleGreen, 0));

            m_presets.Add(new SignalDisplayPreset(Preset.BlueSteel, 
                Color.LightSteelBlue, Color.LightSlateGray, Color.Black,
                Color.LightCyan, Color.DarkSlateGray, 45));

            m_presets.Add(new SignalDisplayPreset(Preset.CoralReef,
                Color.MediumSlateBlue, Color.Coral, Color.Black,
                Color.LightCyan, Color.LightSteelBlue, 45));

            m_presets.Add(new SignalDisplayPreset(Preset.DigitalGreen,
                Color.White, Color.White, Color.Black,
                Color.DarkGreen, Color.PaleGreen, 0));

            m_presets.Add(new SignalDisplayPreset(Preset.HotFire,
                Color.Black, Color.DarkRed, Color.Firebrick,
                Color.Yellow, Color.Red, 150));

            m_presets.Add(new SignalDisplayPreset(Preset.Oscilloscope,
                Color.Black, Color.Black, Color.Lime,
                Color.Lime, Color.Black, 0));
                
            m_presets.Add(new SignalDisplayPreset(Preset.SoftBrown,
                Color.DimGray, Color.Silver, Color.Black,
                Color.Brown, Color.Tan, 0));
        }

        /// <summary>
        /// Reads a preset composition and assigns all values.
        /// </summary>
        private void AssignPreset(Preset preset)
        {
            // Scans the whole list and copies the angle and the background, edge and wave colors
            // from the one entry whose Preset matches. An unmatched value changes nothing. Fill
            // mode, fonts and all other settings are never touched.
            foreach (SignalDisplayPreset p in m_presets)
            {
                if (p.Preset == preset)
                {
                    BackAngle = p.GradientAngle;
                    BackColor1 = p.BackgroundColor1;
                    BackColor2 = p.BackgroundColor2;
                    EdgeColor = p.EdgeColor;
                    SignalColor1 = p.WaveColor1;
                    SignalColor2 = p.WaveColor2;
                }
            }
        }
        #endregion
    }
}
