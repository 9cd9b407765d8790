/*
 * Turns pointer strokes on a rectangular pad into meta-parameter values for the patch in
 * Globals.Patch, records each stroke as a curve of normalized points with tick offsets, and
 * renders it as a variable-width line. Process is the hub: per point it normalizes the position
 * into [0, 1], appends it to the curve, updates the speed, release and direction outputs, then
 * computes mode-specific values (axes, radial distance and angle, diagonal position, corner
 * proximity, column crossing), each sent through SetMetaParameterValue's curve and range mapping.
 * For drawing, AddPoint feeds raw pixel points and widths to SmoothPoints, which builds quadratic
 * Bézier pieces that Draw paints incrementally onto a kept bitmap; DrawFullCurve replays a stored
 * curve the same way. Initialize runs before a stroke and EndDrawing after it, and a static lock
 * serializes point processing and drawing across all pads. The mode, mappings and curve round-trip
 * through XML via Read and Write.
 */
using System;
using GameSynth.Properties;
using GameSynth.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using GameSynth.Export.DSPSeriesExporter;

namespace GameSynth.Export.DSPSeriesExporter
{
    public class DSPDrawingPad
    {
        /// <summary>
        /// Set once a release value of 1 has been sent, so ProcessRelease fires the release
        /// meta-parameter only once per stroke; cleared by Initialize (when not display-only) and
        /// by EndDrawing.
        /// </summary>
        bool m_bInRelease=false;
        /// <summary>
        /// Tick value of the stroke's first point; each curve point stores ticks minus this, so the
        /// first recorded point of a stroke has offset 0.
        /// </summary>
        long m_startTick = -1;
        /// <summary>
        /// Offset, in the same ticks as CurvePoint.Samples, of the latest recorded point that
        /// arrived with release equal to 1; persisted as the Release element.
        /// </summary>
        public long m_releaseTime = 0;
        /// <summary>
        /// Column zone of the previous point in Columns mode; a change between consecutive points
        /// yields a center-crossing value of 1. It is not reset between strokes, but the first
        /// point of a stroke never reports a crossing.
        /// </summary>
        short m_lastColZone=-1;

        public delegate void StopSoundHandler();
        /// <summary>
        /// Static, so one handler is shared by every pad; when set, it replaces the default stop on
        /// the main form when the patch reports the end of the sound.
        /// </summary>
        public static StopSoundHandler StopSoundRequested = null;

        #region Enum

        /// <summary>
        /// Dominant movement direction chosen by ProcessDirections; None means the step was too
        /// short to count.
        /// </summary>
        private enum Dir
        {
            None,
            left,
            right,
            up,
            down, 
        }

        /// <summary>
        /// Each mode selects which inputs exist in Mappings and which values Process computes; None
        /// disables processing. ResetMappings and SaveMetaParameterValues cast 0..Count-1 to this
        /// enum, so the values must stay contiguous from 0 with one mappings entry each.
        /// </summary>
        public enum PadMode
        {
            None,
            Linear,
            Radial,
            Diagonal,
            Corners,
            Columns
        };

        /// <summary>
        /// Only stored and persisted by this class; it does not change how points are processed
        /// here.
        /// </summary>
        public enum PadBackground
        {
            HorizontalBell,
            CircularMovement,
            VerticalPower,
            DiagonalPower,
            FourCorners
        };

        /// <summary>
        /// One recorded stroke point: Point holds normalized coordinates in [0, 1] with y growing
        /// downward, and Samples holds the tick offset from the stroke's first point. It is a class
        /// with public fields, so MoveCurve, ScaleCurve and RotateCurve change every list that
        /// shares an instance; CloneCurve makes independent copies.
        /// </summary>
        public class CurvePoint
        {
            public long Samples;
            public PointF Point;

            public CurvePoint(PointF point, long samples)
            {
                Point = point;
                Samples = samples;
            }
        }

        #endregion

        #region Constructor

        PadMode m_mode;
        public PadMode Mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        PadBackground m_background;
        public PadBackground Background
        {
            get { return m_background; }
            set { m_background = value; }
        }

        /// <summary>
        /// Pad origin in the same coordinates as the points passed to Process; it is subtracted
        /// before normalizing.
        /// </summary>
        Point m_position = Point.Empty;
        public Point Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        /// <summary>
        /// Pixel span mapped to [0, 1] on each axis, and the size of every frame bitmap created for
        /// drawing.
        /// </summary>
        Size m_size = Size.Empty;
        public Size Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        Color m_backColor = Color.FromArgb(80, 80, 80);
        public Color BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        /// <summary>
        /// Per mode, maps an input name to the target that receives its value. Process, Read and
        /// Write look inputs up by these exact strings, so renaming a key in the constructor breaks
        /// the lookups elsewhere.
        /// </summary>
        Dictionary<PadMode, Dictionary<string, DSPDrawingTarget>> m_mappings;
        public Dictionary<PadMode, Dictionary<string, DSPDrawingTarget>> Mappings
        {
            get { return m_mappings; }
            set { m_mappings = value; }
        }

        /// <summary>
        /// Limit for Process's return value: a stroke is reported as still accepted while its
        /// elapsed ticks divided by 10,000,000 stay below this.
        /// </summary>
        float m_maxDuration = 25;
        public float MaxDuration
        {
            get { return m_maxDuration; }
            set { m_maxDuration = value; }
        }

        // a curve is an array of points (with sample position)
        List<CurvePoint> m_curve;
        public List<CurvePoint> Curve
        {
            get { return m_curve; }
            set { m_curve = value; }
        }

        // release position
        public long ReleaseTime
        {
             get { return m_releaseTime; }
             set { m_releaseTime = value; }
        }

        /// <summary>
        /// Number of equal columns the Columns mode splits the width into; 8 gives columns 0.125
        /// wide.
        /// </summary>
        uint m_numColumns = 8;

        Color m_color1 = Color.LightBlue;
        Color m_color2 = Color.FromArgb(20, 20, 20);
        Color m_color2bis = Color.DarkMagenta;
        Color m_color3 = Color.Aquamarine;
        Color m_color4 = Color.SlateBlue;

        /// <summary>
        /// Builds one input dictionary per mode. None gets an empty one because Process and
        /// Initialize never look it up. Every other mode also gets AddCommonMappings' inputs,
        /// because Process reads speed, release and the four directions for any non-None mode.
        /// </summary>
        public DSPDrawingPad()
        {
            m_mappings = new Dictionary<PadMode, Dictionary<string, DSPDrawingTarget>>();
            m_mappings.Add(PadMode.None, new Dictionary<string, DSPDrawingTarget>());

            Dictionary<string, DSPDrawingTarget> dictionnary = new Dictionary<string, DSPDrawingTarget>();
            dictionnary.Add("X axis", new DSPDrawingTarget());
            dictionnary.Add("Y axis", new DSPDrawingTarget());
            AddCommonMappings(dictionnary);
            m_mappings.Add(PadMode.Linear, dictionnary);

            dictionnary = new Dictionary<string, DSPDrawingTarget>();
            dictionnary.Add("X axis", new DSPDrawingTarget());
            dictionnary.Add("Y axis", new DSPDrawingTarget());
            dictionnary.Add("distance", new DSPDrawingTarget());
            dictionnary.Add("angle", new DSPDrawingTarget());
            AddCommonMappings(dictionnary);
            m_mappings.Add(PadMode.Radial, dictionnary);

            dictionnary = new Dictionary<string, DSPDrawingTarget>();
            dictionnary.Add("diagonal", new DSPDrawingTarget());
            dictionnary.Add("distance", new DSPDrawingTarget());
            AddCommonMappings(dictionnary);
            m_mappings.Add(PadMode.Diagonal, dictionnary);

            dictionnary = new Dictionary<string, DSPDrawingTarget>();
            dictionnary.Add("top-left", new DSPDrawingTarget());
            dictionnary.Add("top-right", new DSPDrawingTarget());
            dictionnary.Add("bottom-left", new DSPDrawingTarget());
            dictionnary.Add("bottom-right", new DSPDrawingTarget());
            AddCommonMappings(dictionnary);
            m_mappings.Add(PadMode.Corners, dictionnary);

            dictionnary = new Dictionary<string, DSPDrawingTarget>();
            dictionnary.Add("X axis", new DSPDrawingTarget());
            dictionnary.Add("Y axis", new DSPDrawingTarget());
            dictionnary.Add("proximity to center", new DSPDrawingTarget());
            dictionnary.Add("center crossing", new DSPDrawingTarget());
            AddCommonMappings(dictionnary);
            m_mappings.Add(PadMode.Columns, dictionnary);
        }

        /// <summary>
        /// Adds the inputs shared by all drawing modes; Dictionary.Add throws on a duplicate key,
        /// so a mode must not add these names itself.
        /// </summary>
        private void AddCommonMappings(Dictionary<string, DSPDrawingTarget> mappings)
        {
            mappings.Add("speed", new DSPDrawingTarget());
            mappings.Add("release", new DSPDrawingTarget());
            mappings.Add("left", new DSPDrawingTarget());
            mappings.Add("right", new DSPDrawingTarget());
            mappings.Add("up", new DSPDrawingTarget());
            mappings.Add("down", new DSPDrawingTarget());
        }

        /// <summary>
        /// Puts every input of every mode back to a linear 0..1 range with no meta-parameter bound;
        /// the string "none" is what every other method tests to skip an input.
        /// </summary>
        public void ResetMappings()
        {
            for (ushort i = 0; i < m_mappings.Count; i++)
            {
                foreach (KeyValuePair<string, DSPDrawingTarget> pair in m_mappings[(PadMode)i])
                {
                    pair.Value.Min = 0;
                    pair.Value.Max = 1;
                    pair.Value.MetaParameter = "none";
                    pair.Value.Curve = DSPTarget.TargetMapping.Linear;
                }
            }
        }

        Dictionary<string, float> m_metaParameterValues = new Dictionary<string, float>();
        /// <summary>
        /// Snapshots the current patch value of each meta-parameter referenced by any mode's
        /// inputs, not only the current mode. A name used by several inputs is stored once because
        /// the dictionary is keyed by name. RestoreMetaParametersValues writes this snapshot back.
        /// </summary>
        public void SaveMetaParameterValues()
        {
            m_metaParameterValues.Clear();
            for (ushort i = 0; i < m_mappings.Count; i++)
            {
                foreach (KeyValuePair<string, DSPDrawingTarget> pair in m_mappings[(PadMode)i])
                {
                    if (pair.Value.MetaParameter!="none")
                    {
                        float value = Globals.Patch.MetaParameter_GetValue(pair.Value.MetaParameter);
                        m_metaParameterValues[pair.Value.MetaParameter] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Writes back only the names captured by the last SaveMetaParameterValues; without a prior
        /// save the snapshot is empty and nothing changes.
        /// </summary>
        public void RestoreMetaParametersValues()
        {
            foreach (KeyValuePair<string, float> pair in m_metaParameterValues)
            {
                Globals.Patch.MetaParameter_SetValue(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Subscribed in Initialize. On the "End of sound" event it calls StopSoundRequested if
        /// set; otherwise Control.Invoke runs StopSoundImmediately on the main form's UI thread,
        /// and the calling thread waits until it finishes.
        /// </summary>
        void Patch_SynthesisEventReceived(Patch sender, string name, object extraInfo)
        {
            if (name == "End of sound")
            {
                if (StopSoundRequested != null)
                {
                    StopSoundRequested();
                }
                else
                {
                    Globals.MainForm.Invoke(new Action(() => { Globals.MainForm.StopSoundImmediately(); }));
                }
            }
        }

        #endregion

        #region Drawing methods

        /// <summary>
        /// Normalized position of the previous point; ProcessSpeed and ProcessDirections compare
        /// the new point against it, so Process updates it only after they run.
        /// </summary>
        PointF m_lastPoint = PointF.Empty;
        /// <summary>
        /// True until the first point of a stroke has been processed; it seeds the raw point
        /// buffers, zeroes speed and suppresses the direction and crossing outputs for that point.
        /// </summary>
        bool m_bFirstPoint = true;

        /// <summary>
        /// Optional image stretched to the pad size as the background of every new frame; when
        /// null, the frame is filled with BackColor.
        /// </summary>
        Bitmap m_bmpBackImage;
        public Bitmap BackImage
        {
            get { return m_bmpBackImage; }
            set { m_bmpBackImage = value; }
        }

        // initialize drawing pad. Call it before drawing
        public void Initialize(bool bDisplayOnly = false)
        {
            // Resets stroke state and buffers; clearing m_previousFrame and m_g makes the next
            // Draw start again from a fresh background.
            m_bFirstPoint = true;

            // init
            m_curve = new List<CurvePoint>();
            m_releaseTime = 0;
            m_smoothedWidths = new List<float>();
            m_smoothedPoints = new List<PointF>();
            m_points = new List<Point>();
            m_widths = new List<float>();

            m_previousFrame = null;
            m_g = null;

            if (!bDisplayOnly)
            {
                // Removing before adding keeps a single subscription however often Initialize
                // runs; removing a handler that is not subscribed does nothing.
                Globals.Patch.SynthesisEventReceived -= Patch_SynthesisEventReceived;
                Globals.Patch.SynthesisEventReceived += Patch_SynthesisEventReceived;
                m_bInRelease = false;
                if (m_mode != PadMode.None)
                {
                    // Sends the release input its mapped value for 0, so a stroke starts out of
                    // release whatever the previous stroke left.
                    string releaseMeta = m_mappings[m_mode]["release"].MetaParameter;
                    SetMetaParameterValue(releaseMeta, 0, m_mappings[m_mode]["release"]);
                }
            }
        }

        // call it after drawing
        public void Terminate()
        {
        }

        // process a new point
        public bool Process(Point point, float release, long ticks, bool bPlayback=false)
        {
           // Holds the static PadLock for the whole point; AddPoint and SmoothPoints lock it
           // again, which is allowed because C# locks are reentrant on the same thread.
           lock (PadLock) { 
            if (Mode == DSPDrawingPad.PadMode.None)
                return false;

            // offset point by pad location
            point.X -= m_position.X;
            point.Y -= m_position.Y;

            // calculate cursor x and y between 0 and 1
            float x = (float)point.X / (float)m_size.Width;
            // Example: point.X 150 on a 300-wide pad gives 0.5; points outside the pad give values
            // below 0 or above 1 before the clamp.
            float y = (float)point.Y / (float)m_size.Height;

            // clamp
            x = MathUtils.Clamp(x, 0, 1);
            y = MathUtils.Clamp(y, 0, 1);

            // The first point of a stroke records the start tick and seeds the raw point and width
            // buffers, because AddPoint reads the previous point and width.
            if (m_bFirstPoint)
            {
                m_startTick = ticks;
                m_points.Clear();
                m_points.Add(point);
                m_widths.Clear();
                m_widths.Add(MIN_WIDTH);
                // AddPoint measures wall-clock time from here to size the line width.
                m_lastTime = DateTime.Now.Ticks;
            }
            else
            {
                // Later points feed the live line only while the patch is playing.
                if (Globals.Patch.IsPlaying)
                    AddPoint(point);
            }

            PointF newPoint = new PointF(x, y);


            // compute curve 
            // we add each point
            long samples = ticks - m_startTick;
            // During playback the stored curve is being replayed, so nothing is appended. The else
            // branch belongs to the null check and creates the list when ReadCurve left it null.
            // The release time keeps the offset of the latest point that arrived with release
            // equal to 1.
            if (!bPlayback)
                if (m_curve != null)
                {
                    m_curve.Add(new CurvePoint(newPoint, samples));
                    if (release == 1)
                        m_releaseTime = samples;
                }
                else
                {
                    m_curve = new List<CurvePoint>();
                    m_curve.Add(new CurvePoint(newPoint, samples));
                    if (release == 1)
                        m_releaseTime = samples;
                }

            // Speed and directions need m_lastPoint and m_bFirstPoint from the previous point, so
            // these calls must stay before the updates at the end of the method.
            ProcessSpeed(newPoint,ticks);


            ProcessRelease(release);

            ProcessDirections(newPoint);


            // Linear, Radial and Columns send Y as 1 - y, so the bottom of the pad is 0 and the
            // top is 1.
            switch (m_mode)
            {
                case DSPDrawingPad.PadMode.Linear:
                    {
                        string metaNameX = m_mappings[m_mode]["X axis"].MetaParameter;
                        string metaNameY = m_mappings[m_mode]["Y axis"].MetaParameter;
                        if (metaNameX != "none")
                        {
                            SetMetaParameterValue(metaNameX, x, m_mappings[m_mode]["X axis"]);
                        }
                        if (metaNameY != "none")
                        {
                            SetMetaParameterValue(metaNameY, 1 - y, m_mappings[m_mode]["Y axis"]);
                        }
                        break;
                    }
                case DSPDrawingPad.PadMode.Radial:
                    {
                        string metaNameX = m_mappings[m_mode]["X axis"].MetaParameter;
                        string metaNameY = m_mappings[m_mode]["Y axis"].MetaParameter;
                        if (metaNameX != "none")
                        {
                            SetMetaParameterValue(metaNameX, x, m_mappings[m_mode]["X axis"]);
                        }
                        if (metaNameY != "none")
                        {
                            SetMetaParameterValue(metaNameY, 1 - y, m_mappings[m_mode]["Y axis"]);
                        }


                        string metaNameDistance = m_mappings[m_mode]["distance"].MetaParameter;
                        string metaNameAngle = m_mappings[m_mode]["angle"].MetaParameter;

                        // Centers the coordinates on the pad middle. Example: point (1, 0.5)
                        // becomes (0.5, 0), giving distance 1 after doubling and angle 0; point
                        // (0, 0.5) gives angle 1.
                        x -= 0.5f;
                        y -= 0.5f;

                        float distance = (float)Math.Sqrt(x * x + y * y);
                        // Math.Atan2 returns radians in [-π, π]; the absolute value makes points
                        // above and below the center symmetric, so after dividing by π the angle
                        // reads 0 to the right, 0.5 straight up or down and 1 to the left.
                        float angle = (float)Math.Abs(Math.Atan2(y, x));

                        // Doubling makes the middle of each edge reach 1; the corners, 0.707 away
                        // before doubling, clamp to 1 as well.
                        distance = MathUtils.Clamp(distance * 2, 0, 1);
                        angle = MathUtils.Clamp(angle / (float)Math.PI, 0, 1);
                        if (metaNameDistance != "none")
                        {
                            SetMetaParameterValue(metaNameDistance, distance, m_mappings[m_mode]["distance"]);
                        }
                        if (metaNameAngle != "none")
                        {
                            SetMetaParameterValue(metaNameAngle, angle, m_mappings[m_mode]["angle"]);
                        }
                        break;
                    }
                case DSPDrawingPad.PadMode.Diagonal:
                    {
                        string metaNameDiago = m_mappings[m_mode]["diagonal"].MetaParameter;
                        string metaNameDistance = m_mappings[m_mode]["distance"].MetaParameter;
                        // Flips y to grow upward, so the line x + y = 1 runs from the top-left (0,
                        // 1) to the bottom-right (1, 0) of the pad.
                        y = 1 - y;
                        PointF diagonalInput = new PointF(x, y);

                        // find the foot of the perpendicular with the diagonal of equation x+y=1
                        PointF foot = GraphicUtils.FindFoot(1, 1, -1, diagonalInput);

                        // the distance between the foot and diagonalInput will be the distance parameter
                        float distance = GraphicUtils.Distance(foot, diagonalInput);

                        // the distance of the foot to the left corner defines where we are in the diagonal
                        float diagoDist = GraphicUtils.Distance(foot, new PointF(0, 1));

                        // The diagonal is √2 long, so this puts the position along it in [0, 1].
                        // Example: the pad center (0.5, 0.5) lies on the line, so its foot is
                        // itself, the distance is 0 and the diagonal position is 0.707 / 1.414 =
                        // 0.5.
                        diagoDist /= (float)Math.Sqrt(2);
                        diagoDist = MathUtils.Clamp(diagoDist, 0, 1);
                        // The points farthest from the line, the bottom-left and top-right
                        // corners, are √2/2 away, so this scales the distance to reach 1 there; it
                        // is not clamped.
                        distance /= ((float)Math.Sqrt(2) / 2);
                        if (metaNameDiago != "none")
                        {
                            SetMetaParameterValue(metaNameDiago, diagoDist, m_mappings[m_mode]["diagonal"]);
                        }
                        if (metaNameDistance != "none")
                        {
                            SetMetaParameterValue(metaNameDistance, distance, m_mappings[m_mode]["distance"]);
                        }
                        break;
                    }
                case DSPDrawingPad.PadMode.Corners:
                    {
                        string metaNameTopLeft = m_mappings[m_mode]["top-left"].MetaParameter;
                        string metaNameTopRight = m_mappings[m_mode]["top-right"].MetaParameter;
                        string metaNameBottomLeft = m_mappings[m_mode]["bottom-left"].MetaParameter;
                        string metaNameBottomRight = m_mappings[m_mode]["bottom-right"].MetaParameter;

                        // Scales distances by 1/√2, so the opposite corner, √2 away, maps to 1 and
                        // the inverted value reaches 0 there. Corners use screen coordinates with
                        // (0, 0) at the top-left. Example: the pad center is 0.707 from every
                        // corner, so each output is 1 - 0.5 = 0.5.
                        float max = 1 / (float)Math.Sqrt(2);
                        PointF newInput = new PointF(x, y);
                        float distToTopLeft = GraphicUtils.Distance(newInput, new PointF(0, 0)) * max;
                        float distToTopRight = GraphicUtils.Distance(newInput, new PointF(1, 0)) * max;
                        float distToBottomLeft = GraphicUtils.Distance(newInput, new PointF(0, 1)) * max;
                        float distToBottomRight = GraphicUtils.Distance(newInput, new PointF(1, 1)) * max;
                        distToTopLeft = 1 - MathUtils.Clamp(distToTopLeft, 0, 1);
                        distToTopRight = 1 - MathUtils.Clamp(distToTopRight, 0, 1);
                        distToBottomLeft = 1 - MathUtils.Clamp(distToBottomLeft, 0, 1);
                        distToBottomRight = 1 - MathUtils.Clamp(distToBottomRight, 0, 1);
                        if (metaNameTopLeft != "none")
                        {
                            SetMetaParameterValue(metaNameTopLeft, distToTopLeft, m_mappings[m_mode]["top-left"]);
                        }
                        if (metaNameTopRight != "none")
                        {
                            SetMetaParameterValue(metaNameTopRight, distToTopRight, m_mappings[m_mode]["top-right"]);
                        }
                        if (metaNameBottomLeft != "none")
                        {
                            SetMetaParameterValue(metaNameBottomLeft, distToBottomLeft, m_mappings[m_mode]["bottom-left"]);
                        }
                        if (metaNameBottomRight != "none")
                        {
                            SetMetaParameterValue(metaNameBottomRight, distToBottomRight, m_mappings[m_mode]["bottom-right"]);
                        }
                        break;
                    }
                case DSPDrawingPad.PadMode.Columns:
                    {
                        string metaNameX = m_mappings[m_mode]["X axis"].MetaParameter;
                        string metaNameY = m_mappings[m_mode]["Y axis"].MetaParameter;
                        string metaNameProxCenter = m_mappings[m_mode]["proximity to center"].MetaParameter;
                        string metaNameCenterCross = m_mappings[m_mode]["center crossing"].MetaParameter;

                        // Example with 8 columns: distCol is 0.125, and x 0.3 lies in column 2 at
                        // ratio 0.4, so proximity is 0.8. Proximity peaks at 1 in a column's
                        // middle and falls to 0 at its edges.
                        float distCol = 1 / (float)m_numColumns;

                        // Truncation acts as floor because x is never negative here; x equal to 1
                        // gives col 8 with ratio 0 and proximity 0.
                        short col = (short)(x / distCol);

                        float ratioCol = (x - col * distCol) / distCol;

                        float prox = 0;
                        if (ratioCol <= 0.5f)
                            prox = 2 * ratioCol;
                        else
                        {
                            prox = 1 - 2 * (ratioCol - 0.5f);
                        }

                        // Zones change at column centers: above half a column, the zone is
                        // floor((x + 0.0625) / 0.125). Example: x 0.18 is zone 1 and x 0.19 is
                        // zone 2, because the center of column 1 at 0.1875 lies between them.
                        short colZone = 0;

                        if (x > distCol / 2)
                            colZone = (short)((x + distCol / 2) / distCol);


                        float isCrossingCenter = 0;

                        // A crossing is reported as 1 only for the point that lands in a different
                        // zone than the previous point; the first point of a stroke always reports
                        // 0.
                        if (!m_bFirstPoint)
                            isCrossingCenter = m_lastColZone != colZone ? 1 : 0;

                        if (metaNameX != "none")
                        {
                            SetMetaParameterValue(metaNameX, x, m_mappings[m_mode]["X axis"]);
                        }
                        if (metaNameY != "none")
                        {
                            SetMetaParameterValue(metaNameY, 1 - y, m_mappings[m_mode]["Y axis"]);
                        }
                        if (metaNameProxCenter != "none")
                        {
                            SetMetaParameterValue(metaNameProxCenter, prox, m_mappings[m_mode]["proximity to center"]);
                        }
                        if (metaNameCenterCross != "none")
                        {
                            SetMetaParameterValue(metaNameCenterCross, isCrossingCenter, m_mappings[m_mode]["center crossing"]);
                        }
                        m_lastColZone = colZone;
                        break;
                    }
            }

            // Updated only after all outputs are computed, because speed, directions and column
            // crossing compare against the previous point.
            m_lastPoint = newPoint;
            if (m_bFirstPoint)
                m_bFirstPoint = false;

            // Elapsed ticks are scaled by 0.001 / 10000, which divides them by 10,000,000.
            // Example: 250,000,000 ticks give 25, which is not below the default MaxDuration of
            // 25, so the method returns false.
            return (0.001f * samples / 10000 < m_maxDuration);
           }
        }

        /// <summary>
        /// Sends the same position-based values as Process for a single point, without the lock,
        /// curve recording, speed or direction outputs, and without touching stroke state such as
        /// m_lastPoint or m_bFirstPoint.
        /// </summary>
        public void SetMetaParameters(Point point)
        {
            if (Mode == DSPDrawingPad.PadMode.None)
                return;

            // offset point by pad location
            point.X -= m_position.X;
            point.Y -= m_position.Y;

            // calculate cursor x and y between 0 and 1
            float x = (float)point.X / (float)m_size.Width;
            float y = (float)point.Y / (float)m_size.Height;

            // clamp
            x = MathUtils.Clamp(x, 0, 1);
            y = MathUtils.Clamp(y, 0, 1);

            PointF newPoint = new PointF(x, y);

            ProcessRelease(0);

            switch (m_mode)
            {
                case DSPDrawingPad.PadMode.Linear:
                    {
                        string metaNameX = m_mappings[m_mode]["X axis"].MetaParameter;
                        string metaNameY = m_mappings[m_mode]["Y axis"].MetaParameter;
                        if (metaNameX != "none")
                        {
                            SetMetaParameterValue(metaNameX, x, m_mappings[m_mode]["X axis"]);
                        }
                        if (metaNameY != "none")
                        {
                            SetMetaParameterValue(metaNameY, 1 - y, m_mappings[m_mode]["Y axis"]);
                        }
                        break;
                    }
                case DSPDrawingPad.PadMode.Radial:
                    {
                        string metaNameX = m_mappings[m_mode]["X axis"].MetaParameter;
                        string metaNameY = m_mappings[m_mode]["Y axis"].MetaParameter;
                        if (metaNameX != "none")
                        {
                            SetMetaParameterValue(metaNameX, x, m_mappings[m_mode]["X axis"]);
                        }
                        if (metaNameY != "none")
                        {
                            SetMetaParameterValue(metaNameY, 1 - y, m_mappings[m_mode]["Y axis"]);
                        }


                        string metaNameDistance = m_mappings[m_mode]["distance"].MetaParameter;
                        string metaNameAngle = m_mappings[m_mode]["angle"].MetaParameter;

                        x -= 0.5f;
                        y -= 0.5f;

                        float distance = (float)Math.Sqrt(x * x + y * y);
                        float angle = (float)Math.Abs(Math.Atan2(y, x));

                        distance = MathUtils.Clamp(distance * 2, 0, 1);
                        angle = MathUtils.Clamp(angle / (float)Math.PI, 0, 1);
                        if (metaNameDistance != "none")
                        {
                            SetMetaParameterValue(metaNameDistance, distance, m_mappings[m_mode]["distance"]);
                        }
                        if (metaNameAngle != "none")
                        {
                            SetMetaParameterValue(metaNameAngle, angle, m_mappings[m_mode]["angle"]);
                        }
                        break;
                    }
                case DSPDrawingPad.PadMode.Diagonal:
                    {
                        string metaNameDiago = m_mappings[m_mode]["diagonal"].MetaParameter;
                        string metaNameDistance = m_mappings[m_mode]["distance"].MetaParameter;
                        y = 1 - y;
                        PointF diagonalInput = new PointF(x, y);

                        // find the foot of the perpendicular with the diagonal of equation x+y=1
                        PointF foot = GraphicUtils.FindFoot(1, 1, -1, diagonalInput);

                        // the distance between the foot and diagonalInput will be the distance parameter
                        float distance = GraphicUtils.Distance(foot, diagonalInput);

                        // the distance of the foot to the left corner defines where we are in the diagonal
                        float diagoDist = GraphicUtils.Distance(foot, new PointF(0, 1));

                        diagoDist /= (float)Math.Sqrt(2);
                        diagoDist = MathUtils.Clamp(diagoDist, 0, 1);
                        distance /= ((float)Math.Sqrt(2) / 2);
                        if (metaNameDiago != "none")
                        {
                            SetMetaParameterValue(metaNameDiago, diagoDist, m_mappings[m_mode]["diagonal"]);
                        }
                        if (metaNameDistance != "none")
                        {
                            SetMetaParameterValue(metaNameDistance, distance, m_mappings[m_mode]["distance"]);
                        }
                        break;
                    }
                case DSPDrawingPad.PadMode.Corners:
                    {
                        string metaNameTopLeft = m_mappings[m_mode]["top-left"].MetaParameter;
                        string metaNameTopRight = m_mappings[m_mode]["top-right"].MetaParameter;
                        string metaNameBottomLeft = m_mappings[m_mode]["bottom-left"].MetaParameter;
                        string metaNameBottomRight = m_mappings[m_mode]["bottom-right"].MetaParameter;

                        float max = 1 / (float)Math.Sqrt(2);
                        PointF newInput = new PointF(x, y);
                        float distToTopLeft = GraphicUtils.Distance(newInput, new PointF(0, 0)) * max;
                        float distToTopRight = GraphicUtils.Distance(newInput, new PointF(1, 0)) * max;
                        float distToBottomLeft = GraphicUtils.Distance(newInput, new PointF(0, 1)) * max;
                        float distToBottomRight = GraphicUtils.Distance(newInput, new PointF(1, 1)) * max;
                        distToTopLeft = 1 - MathUtils.Clamp(distToTopLeft, 0, 1);
                        distToTopRight = 1 - MathUtils.Clamp(distToTopRight, 0, 1);
                        distToBottomLeft = 1 - MathUtils.Clamp(distToBottomLeft, 0, 1);
                        distToBottomRight = 1 - MathUtils.Clamp(distToBottomRight, 0, 1);
                        if (metaNameTopLeft != "none")
                        {
                            SetMetaParameterValue(metaNameTopLeft, distToTopLeft, m_mappings[m_mode]["top-left"]);
                        }
                        if (metaNameTopRight != "none")
                        {
                            SetMetaParameterValue(metaNameTopRight, distToTopRight, m_mappings[m_mode]["top-right"]);
                        }
                        if (metaNameBottomLeft != "none")
                        {
                            SetMetaParameterValue(metaNameBottomLeft, distToBottomLeft, m_mappings[m_mode]["bottom-left"]);
                        }
                        if (metaNameBottomRight != "none")
                        {
                            SetMetaParameterValue(metaNameBottomRight, distToBottomRight, m_mappings[m_mode]["bottom-right"]);
                        }
                        break;
                    }
            }
        }

        #region Persistance methods

        /// <summary>
        /// The mode attribute is required, and Enum.Parse throws on an unknown name; background is
        /// optional and keeps its current value when absent. Only the loaded mode's mappings are
        /// read, and each Mapping's input must already be a key in that mode's dictionary, or the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public void Read(XmlNode padNode)
        {
            m_mode = (DSPDrawingPad.PadMode)Enum.Parse(typeof(DSPDrawingPad.PadMode), padNode.Attributes["mode"].Value);

            if (padNode.Attributes["background"]!=null)
                m_background = (DSPDrawingPad.PadBackground)Enum.Parse(typeof(DSPDrawingPad.PadBackground), padNode.Attributes["background"].Value);

            Dictionary<string, DSPDrawingTarget> dictionnary = m_mappings[m_mode];
            XmlNodeList nodesMappings = padNode.SelectSingleNode("Mappings").SelectNodes("Mapping");
            foreach (XmlNode node in nodesMappings)
            {
                string name = node.Attributes["input"].Value;
                dictionnary[name].Read(node);
            }

            // release information
            // read curve (release time)
            ReadCurve(padNode);
        }

        // read curve from parent node (needs to have Curve's parent)
        public void ReadCurve(XmlNode parentNode)
        {
            // parentNode must contain a Curve element. A missing Release element leaves
            // m_releaseTime unchanged; with no Point elements the curve becomes null, and Process
            // recreates it on the next recorded point. Numbers are parsed with the invariant
            // culture to match WriteCurve.
            XmlNode curveNode = parentNode.SelectSingleNode("Curve");
            XmlNode releaseNode = curveNode.SelectSingleNode("Release");
            if (releaseNode != null)
                m_releaseTime = Convert.ToInt64(releaseNode.Attributes["t"].Value, CultureInfo.InvariantCulture);

            XmlNodeList nodesCurvePoints = curveNode.SelectNodes("Point");
            this.m_curve = null;
            if (nodesCurvePoints != null && nodesCurvePoints.Count>0)
            {
                this.m_curve = new List<CurvePoint>();
                foreach (XmlNode node in nodesCurvePoints)
                {
                    long pos = Convert.ToInt64(node.Attributes["t"].Value, CultureInfo.InvariantCulture);
                    float x = Convert.ToSingle(node.Attributes["x"].Value, CultureInfo.InvariantCulture);
                    float y = Convert.ToSingle(node.Attributes["y"].Value, CultureInfo.InvariantCulture);
                    m_curve.Add(new CurvePoint(new PointF(x, y), pos));
                }
            }
        }

        /// <summary>
        /// Writes mode and background, then only the current mode's mappings, so other modes'
        /// settings are not saved; Read loads them back into the same mode's dictionary. The inner
        /// block only mirrors the XML nesting.
        /// </summary>
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("DSPDrawingPad");
            writer.WriteAttributeString("mode", this.m_mode.ToString());
            writer.WriteAttributeString("background", this.m_background.ToString());
            {
                writer.WriteStartElement("Mappings");
                foreach (KeyValuePair<string, DSPDrawingTarget> pair in m_mappings[this.m_mode])
                {
                    writer.WriteStartElement("Mapping");
                    writer.WriteAttributeString("input", pair.Key);
                    pair.Value.Write(ref writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            // write curve (release time)
            WriteCurve(ref writer);
            
            writer.WriteEndElement();
        }

        // write curve in parent node (needs to have a Curve element)
        public void WriteCurve(ref XmlTextWriter writer)
        {
            // The Curve element is always written, so ReadCurve always finds it. Release and Point
            // children are written only for a non-empty curve, and an empty Curve reads back as a
            // null curve. Values use the invariant culture so decimal separators round-trip.
            writer.WriteStartElement("Curve");
            if (m_curve != null && m_curve.Count>0 )
            {
                writer.WriteStartElement("Release");
                writer.WriteAttributeString("t", m_releaseTime.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();

                foreach (CurvePoint cp in this.Curve)
                {
                    writer.WriteStartElement("Point");
                    writer.WriteAttributeString("t", cp.Samples.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("x", cp.Point.X.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("y", cp.Point.Y.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Speed is the normalized step length times 3, clamped: a step of 0.1 gives 0.3, and any
        /// step of 1/3 or more gives 1. The first point of a stroke sends 0. It measures distance
        /// per point, not per unit of time, so it depends on how often points arrive.
        /// </summary>
        private void ProcessSpeed(PointF newPoint, long ticks)
        {
            float speed = 0;
            if (!m_bFirstPoint)
            {
                float distance = GraphicUtils.Distance(this.m_lastPoint, newPoint);
                float coef = 3;
                speed = distance * coef;
                speed = MathUtils.Clamp(speed, 0, 1);
            }

            string metaSpeed = m_mappings[m_mode]["speed"].MetaParameter;
            if (metaSpeed != "none")
            {
                SetMetaParameterValue(metaSpeed, speed, m_mappings[m_mode]["speed"]);
            }
        }

        /// <summary>
        /// Picks the axis change with the largest positive value; strict comparisons mean a tie
        /// keeps the earlier candidate, left first. Screen y grows downward, so dup is positive
        /// when moving down and selects Dir.down. Example: from (0.5, 0.5) to (0.52, 0.6), dup 0.1
        /// wins and the step is about 0.102, so down gets 1 and the others 0.
        /// </summary>
        private void ProcessDirections(PointF newPoint)
        {
            if (!m_bFirstPoint)
            {
                float dleft = m_lastPoint.X - newPoint.X;
                float dright = newPoint.X - m_lastPoint.X;

                float dup = newPoint.Y - m_lastPoint.Y;
                float ddown = m_lastPoint.Y - newPoint.Y;

                DSPDrawingPad.Dir dir = DSPDrawingPad.Dir.left;
                float max = dleft;
                if (dright > max)
                {
                    max = dright;
                    dir = Dir.right;
                }
                if (ddown > max)
                {
                    max = ddown;
                    dir = Dir.up;
                }
                if (dup > max)
                {
                    max = dup;
                    dir = Dir.down;
                }

                // Steps shorter than 0.05 of the pad set every direction output to 0.
                if (GraphicUtils.Distance(m_lastPoint, newPoint) < 0.05f)
                    dir = Dir.None;

                SetMetaParameterValue(m_mappings[m_mode]["left"].MetaParameter, dir == Dir.left ? 1 : 0, m_mappings[m_mode]["left"]);
                SetMetaParameterValue(m_mappings[m_mode]["right"].MetaParameter, dir == Dir.right ? 1 : 0, m_mappings[m_mode]["right"]);
                SetMetaParameterValue(m_mappings[m_mode]["up"].MetaParameter, dir == Dir.up ? 1 : 0, m_mappings[m_mode]["up"]);
                SetMetaParameterValue(m_mappings[m_mode]["down"].MetaParameter, dir == Dir.down ? 1 : 0, m_mappings[m_mode]["down"]);
            }
        }

        /// <summary>
        /// Sends the release input only for the first point with release equal to 1 since the flag
        /// was cleared; later release points and any value other than exactly 1 send nothing.
        /// </summary>
        private void ProcessRelease(float release)
        {
            string metaRelease = m_mappings[m_mode]["release"].MetaParameter;
            if (metaRelease != "none" && release==1 && !m_bInRelease)
            {
                SetMetaParameterValue(metaRelease, release, m_mappings[m_mode]["release"]);
                m_bInRelease = true;
            }
        }

        /// <summary>
        /// DSPTarget.Map shapes the value with the input's curve, then the result is scaled
        /// linearly into [Min, Max]. Example: if Map returns 0.25 and the range is 100 to 500, the
        /// patch receives 100 + 400 * 0.25 = 200.
        /// </summary>
        private void SetMetaParameterValue(string metaName, float value, DSPDrawingTarget mapping)
        {
            // map the value
            value = DSPTarget.Map(value, mapping.Curve);

            // bound the range [min, max]
            value = mapping.Min + (mapping.Max - mapping.Min) * value;

            Globals.Patch.MetaParameter_SetValue(metaName, value);
        }

        /// <summary>
        /// Ends a stroke: the next Process call is again a first point, and release can fire again.
        /// The recorded curve, release time and frame bitmap are kept, so they can still be saved
        /// or redrawn.
        /// </summary>
        public void EndDrawing()
        {
            m_bFirstPoint = true;
            m_bInRelease = false;
            m_points.Clear();
            m_widths.Clear();
            m_smoothedPoints.Clear();
            m_smoothedWidths.Clear();
        }

        #endregion

        #region New drawing methods

        /// <summary>
        /// Line width bounds in pixels for the drawn stroke, and the weight of the new width in the
        /// low-pass blend; the previous width gets the remaining 0.9.
        /// </summary>
        private const float MIN_WIDTH = 2.0f;
        private const float MAX_WIDTH = 10.0f;
        private const float LOWPASS_COEFF = 0.1f;

        /// <summary>
        /// Raw pixel points and their widths awaiting smoothing; SmoothPoints trims both to their
        /// last three entries, so they stay index-aligned.
        /// </summary>
        List<Point> m_points = new List<Point>();
        /// <summary>
        /// Bézier samples and their widths, rebuilt by each SmoothPoints call; Draw paints
        /// consecutive pairs of them.
        /// </summary>
        List<PointF> m_smoothedPoints = new List<PointF>();
        List<float> m_widths = new List<float>();
        List<float> m_smoothedWidths = new List<float>();
        bool m_bDrawing = false;
        /// <summary>
        /// DateTime ticks of the last raw point, used by AddPoint to derive the width from drawing
        /// speed.
        /// </summary>
        long m_lastTime = 0;

        Bitmap m_bitmap;
        /// <summary>
        /// Bitmap that strokes accumulate on; Draw paints new segments onto it and returns it, so
        /// each frame keeps what earlier calls drew.
        /// </summary>
        Bitmap m_previousFrame = null;

        public Bitmap PreviousFrame
        {
            get { return m_previousFrame; }
            set { m_previousFrame = value; }
        }

        /// <summary>
        /// Graphics bound to m_previousFrame; replaced whenever a new frame bitmap is created.
        /// </summary>
        Graphics m_g = null;

        /// <summary>
        /// Needs at least one earlier point and width, which Process seeds on the first point of a
        /// stroke. Width follows speed: pixels moved per DateTime tick times 20000, clamped to [2,
        /// 10]. Example: 50 pixels in 160,000 ticks (16 ms) gives 6.25, which blended with a
        /// previous width of 2 becomes 0.625 + 1.8 = 2.425.
        /// </summary>
        public void AddPoint(Point point)
        {
            lock (PadLock)
            {
                m_points.Add(point);

                int pointsCount = m_points.Count;
                float distance = DSPDrawingPad.Distance(m_points[pointsCount - 1], m_points[pointsCount - 2]);

                long current = DateTime.Now.Ticks;
                long deltaT = current - m_lastTime;
                m_lastTime = current;

                float lineWidth = MathUtils.Clamp(distance / (deltaT) * 20000, MIN_WIDTH, MAX_WIDTH);

                int widthsCount = m_widths.Count;
                lineWidth = lineWidth * LOWPASS_COEFF + m_widths[widthsCount - 1] * 0.9f;
                m_widths.Add(lineWidth);

                SmoothPoints();
            }
        }

        /// <summary>
        /// Creates the frame bitmap and its background on the first call after Initialize, sized
        /// from m_size, then paints the current smoothed segments on top. Each segment gets its own
        /// round-joined pen with that sample's width, disposed right after use.
        /// </summary>
        public Bitmap Draw(Size size)
        {
            lock (PadLock)
            {
                if (m_previousFrame == null)
                {
                    m_previousFrame = new Bitmap(m_size.Width, m_size.Height);
                    m_g = Graphics.FromImage(m_previousFrame);
                    if (this.m_bmpBackImage == null)
                        m_g.Clear(m_backColor);
                    else
                    {
                        m_g.DrawImage(m_bmpBackImage, 0, 0, m_size.Width, m_size.Height);
                    }
                }

                m_g.SmoothingMode = SmoothingMode.AntiAlias;

                if (m_smoothedPoints.Count > 1)
                {
                    for (int i = 0; i < m_smoothedPoints.Count - 1; ++i)
                    {
                        PointF p1 = m_smoothedPoints[i];
                        PointF p2 = m_smoothedPoints[i + 1];

                        Pen p = new Pen(Color.White, m_smoothedWidths[i]);
                        p.LineJoin = LineJoin.Round;
                        m_g.DrawLine(p, p1, p2);
                        p.Dispose();
                    }
                }
                return m_previousFrame;
            }
        }

        /// <summary>
        /// Euclidean distance; Point arguments convert implicitly to PointF, so AddPoint and
        /// DrawFullCurve can pass pixel points.
        /// </summary>
        public static float Distance(PointF pt1, PointF pt2)
        {
            return (float)Math.Sqrt((pt2.X - pt1.X) * (pt2.X - pt1.X) + (pt2.Y - pt1.Y) * (pt2.Y - pt1.Y));
        }

        /// <summary>
        /// Static, so one lock serializes point processing, smoothing and drawing across every pad
        /// instance.
        /// </summary>
        private static object PadLock = new object();

        /// <summary>
        /// For each run of three raw points it builds a quadratic Bézier from the midpoint of the
        /// first pair to the midpoint of the second, with the middle point as control, so the line
        /// turns smoothly at corners. Widths blend the same way. Fewer than three raw points
        /// produce no samples.
        /// </summary>
        private void SmoothPoints()
        {
            lock (PadLock)
            {
                m_smoothedPoints = new List<PointF>();
                m_smoothedWidths = new List<float>();

                if (m_points.Count <= 2)
                    return;


                for (int i = 2; i < m_points.Count; i++)
                {
                    PointF p1 = m_points[i - 2];
                    PointF p2 = m_points[i - 1];
                    PointF p3 = m_points[i];

                    float w1 = m_widths[i - 2];
                    float w2 = m_widths[i - 1];
                    float w3 = m_widths[i];

                    PointF p = new PointF(0.5f * (p2.X + p1.X),
                                          0.5f * (p2.Y + p1.Y));

                    PointF n = new PointF(0.5f * (p3.X + p2.X),
                                          0.5f * (p3.Y + p2.Y));


                    int step = 2;
                    float d = Distance(p, n);
                    // One sample per 2 pixels of midpoint distance, kept between 2 and 128.
                    // Example: a 20-pixel span gives 10 samples, 3 pixels gives 2 and 300 pixels
                    // gives 128.
                    int c = (int)(Math.Min(128, Math.Max(Math.Floor(d / step), 2)));

                    float t = 0;

                    // t runs from 0 to (c - 1)/c; the end point n at t = 1 is appended after the
                    // loop, so each piece adds c + 1 points and c + 1 widths, keeping both lists
                    // the same length.
                    float step2 = 1.0f / (c);
                    for (int j = 0; j < c; j++)
                    {
                        float t1 = (1 - t) * (1 - t);
                        float t2 = 2 * (1 - t) * t;
                        float t3 = t * t;

                        PointF ppp = new PointF();
                        ppp.X = p.X * t1 + p2.X * t2 + n.X * t3;
                        ppp.Y = p.Y * t1 + p2.Y * t2 + n.Y * t3;
                        m_smoothedPoints.Add(ppp);

                        // The widths at the two midpoints are averages of the neighbouring raw
                        // widths, matching how the point positions are built.
                        float w = (float)(t1 * (w2 + w1) * 0.5 + t2 * w2 + t3 * (w3 + w2) * 0.5);
                        if (float.IsNaN(w))
                            w = 1;

                        m_smoothedWidths.Add(w);

                        t += step2;
                    }

                    PointF nn = n;
                    float www = (w3 + w2) * 0.5f;
                    if (float.IsNaN(www))
                        www = 1;

                    m_smoothedWidths.Add(www);
                    m_smoothedPoints.Add(nn);
                }

                // Keeps the last three raw points and widths. The next call therefore rebuilds the
                // previous piece along with the new one, and Draw paints both, overlapping what it
                // drew before.
                m_points.RemoveRange(0, m_points.Count - 3);
                m_widths.RemoveRange(0, m_widths.Count - 3);
            }
        }

        /// <summary>
        /// Replays the stored curve onto a new frame with the same smoothing as live drawing, but
        /// widths come from the recorded tick offsets instead of the wall clock. Curve coordinates
        /// are normalized, so they are scaled to the current pad size.
        /// </summary>
        public Bitmap DrawFullCurve()
        {
           lock (PadLock) { 
            // draw curve
            m_previousFrame = new Bitmap(m_size.Width, m_size.Height);
            if (m_g != null)
                m_g.Dispose();
            m_g = Graphics.FromImage(m_previousFrame);
            if (this.m_bmpBackImage == null)
                m_g.Clear(m_backColor);
            else
            {
                m_g.DrawImage(m_bmpBackImage, 0, 0, m_size.Width, m_size.Height);
            }


            m_g.SmoothingMode = SmoothingMode.AntiAlias;

            // A null or empty curve yields just the background, and the curve becomes an empty
            // list so later Process calls can append to it.
            if(m_curve==null || m_curve.Count==0)
            {
                EndDrawing();
                m_curve = new List<CurvePoint>();
                return m_previousFrame;
            }

            m_points.Clear();
            m_widths.Clear();
            long lastSample = 0;
            foreach (CurvePoint point in m_curve)
            {
                Point newPoint = new Point((int)(point.Point.X * m_size.Width), (int)(point.Point.Y * m_size.Height));
                m_points.Add(newPoint);

                // The first curve point only seeds the width buffer, as Process does for a live
                // stroke.
                float lineWidth = MIN_WIDTH;
                int pointsCount = m_points.Count;
                if (pointsCount > 1)
                {
                    float distance = DSPDrawingPad.Distance(m_points[pointsCount - 1], m_points[pointsCount - 2]);

                    // lastSample starts at 0, the offset stored for a stroke's first point, so the
                    // first gap is measured from the stroke start.
                    long deltaT = point.Samples - lastSample;

                    lineWidth = MathUtils.Clamp(distance / (deltaT) * 20000, MIN_WIDTH, MAX_WIDTH);

                    int widthsCount = m_widths.Count;
                    lineWidth = lineWidth * LOWPASS_COEFF + m_widths[widthsCount - 1] * 0.9f;
                    m_widths.Add(lineWidth);

                    SmoothPoints();

                    if (m_smoothedPoints.Count > 1)
                    {
                        for (int i = 0; i < m_smoothedPoints.Count - 1; ++i)
                        {
                            PointF p1 = m_smoothedPoints[i];
                            PointF p2 = m_smoothedPoints[i + 1];

                            Pen p = new Pen(Color.White, m_smoothedWidths[i]);
                            p.LineJoin = LineJoin.Round;
                            m_g.DrawLine(p, p1, p2);
                            p.Dispose();
                        }
                    }
                }
                else
                {
                    m_widths.Add(lineWidth);
                }
                lastSample = point.Samples;
            }

            // Clears the raw and smoothed buffers so a following live stroke does not continue
            // from the replayed one.
            EndDrawing();

            return m_previousFrame;
           }
        }


        /// <summary>
        /// Draws the stored curve as one dashed cardinal spline with tension 1 through its pixel
        /// positions (5 pixels on, 5 off), without the variable width. Positions are truncated to
        /// whole pixels.
        /// </summary>
        public Bitmap DrawFullCurveDotted()
        {
            lock (PadLock)
            {
                // draw curve
                m_previousFrame = new Bitmap(m_size.Width, m_size.Height);
                if (m_g != null)
                    m_g.Dispose();
                m_g = Graphics.FromImage(m_previousFrame);
                if (this.m_bmpBackImage == null)
                    m_g.Clear(m_backColor);
                else
                {
                    m_g.DrawImage(m_bmpBackImage, 0, 0, m_size.Width, m_size.Height);
                }


                m_g.SmoothingMode = SmoothingMode.AntiAlias;

                if (m_curve == null || m_curve.Count == 0)
                {
                    return m_previousFrame;
                }

                List<PointF> points = new List<PointF>();
                foreach (CurvePoint point in m_curve)
                {
                    PointF newPoint = new PointF((int)(point.Point.X * m_size.Width), (int)(point.Point.Y * m_size.Height));
                    points.Add(newPoint);
                }

                Pen p = new Pen(Color.White, 1);
                p.LineJoin = LineJoin.Round;

                p.DashPattern =new float[]{5,5};

                m_g.DrawCurve(p, points.ToArray(), 1);
                p.Dispose();

                EndDrawing();

                return m_previousFrame;
            }
        }
        
        // edit utilities functions

        public RectangleF GetCurveBoundingBox()
        {
            // Returns the box in normalized coordinates. The starting extents are inverted (left
            // 1, right 0) so the first point replaces them; a single point gives a zero-size box
            // at that point.
            if (!HasCurve())
                return RectangleF.Empty;

            float left = 1;
            float right = 0;
            float top = 1;
            float bottom = 0;
            foreach (CurvePoint cp in m_curve)
            {
                PointF point = cp.Point;

                if (point.X < left)
                    left = point.X;
                if (point.X > right)
                    right = point.X;
                if (point.Y < top)
                    top = point.Y;
                if (point.Y > bottom)
                    bottom = point.Y;

            }

            return new RectangleF(left, top, right - left, bottom - top);
        }

        public bool HasCurve()
        {
            if (m_curve != null && m_curve.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Converts a normalized curve point to pixels inside the pad, truncating toward zero.
        /// </summary>
        public Point CurvePointToDrawingPad(PointF point)
        {
            return new Point() { X = (int)(point.X * m_size.Width), Y = (int)(point.Y * m_size.Height) };
        }

        /// <summary>
        /// Adds the pad position, undoing the offset Process subtracts, so the result is in the
        /// same coordinates as the points Process receives.
        /// </summary>
        public Point CurvePointToWindow(PointF point)
        {
            return new Point() { X = m_position.X + (int)(point.X * m_size.Width), Y = m_position.Y + (int)(point.Y * m_size.Height) };
        }

        /// <summary>
        /// Creates new CurvePoint objects, because copying the list alone would share the points
        /// that MoveCurve, ScaleCurve and RotateCurve edit in place. A null curve yields null.
        /// </summary>
        public List<CurvePoint> CloneCurve(List<CurvePoint> curve)
        {
            if (curve == null)
                return null;

            List<CurvePoint> list = new List<CurvePoint>();

            foreach (CurvePoint cp in curve)
            {
                // new points are between [0 1]
                CurvePoint p = new CurvePoint(new PointF(cp.Point.X, cp.Point.Y), cp.Samples);
                list.Add(p);
            }

            return list;
        }

        /// <summary>
        /// Copies m_curve, which must not be null here; HasCurve reports whether a non-empty curve
        /// exists.
        /// </summary>
        public List<CurvePoint> CloneCurve()
        {
            List<CurvePoint> list = new List<CurvePoint>();

            foreach (CurvePoint cp in m_curve)
            {
                // new points are between [0 1]
                CurvePoint p = new CurvePoint(new PointF(cp.Point.X, cp.Point.Y), cp.Samples);
                list.Add(p);
            }

            return list;
        }

        /// <summary>
        /// Limits the offset so the bounding box stays inside the unit square, then shifts every
        /// point. boundingBox must describe the current curve, as returned by GetCurveBoundingBox.
        /// Example: left 0.1 and move.X -0.3 give move.X -0.1, which places the box at the left
        /// edge.
        /// </summary>
        public void MoveCurve(PointF move, RectangleF boundingBox)
        {
            if (move.X+boundingBox.Left < 0)
            {
                move.X = -boundingBox.Left;
            }

            if (move.X+boundingBox.Right > 1)
            {
                move.X = 1 - boundingBox.Right;
            }

            if (move.Y+boundingBox.Top < 0)
            {
                move.Y = -boundingBox.Top;
            }

            if (move.Y+boundingBox.Bottom > 1)
            {
                move.Y = 1 - boundingBox.Bottom;
            }
            foreach (CurvePoint p in m_curve)
            {
                // Point is a field of a class, so its coordinates can change in place; as a
                // property it would need a full PointF assignment.
                p.Point.X += move.X;
                p.Point.Y += move.Y;
            }
        }

        // return the scale (because we need to clamp it)
        public float ScaleCurve(float scale, RectangleF boundingBox)
        {
            float width = boundingBox.Right - boundingBox.Left;
            float height = boundingBox.Bottom - boundingBox.Top;

            PointF center = new PointF(0.5f * width, 0.5f * height);

            // Scaling keeps the box's top-left corner fixed, so only the right and bottom edges
            // can leave the pad, and scale is reduced so they stop at 1. Example: left 0.5, width
            // 0.4 and scale 2 would reach 1.3, so scale becomes 0.5 / 0.4 = 1.25.
            if (boundingBox.Left + width * scale > 1)
            {
                scale = (1 - boundingBox.Left) / width;
            }

            if (boundingBox.Top + height * scale > 1)
            {
                scale = (1 - boundingBox.Top) / height;
            }

            // Keeps the scaled width at least 0.05 of the pad; the returned scale lets the caller
            // follow the value actually applied.
            if (width * scale <= 0.05f)
            {
                scale = 0.05f / width;
            }

            foreach (CurvePoint p in m_curve)
            {
                p.Point.X = boundingBox.Left + (p.Point.X-boundingBox.Left) * scale;
                p.Point.Y = boundingBox.Top + (p.Point.Y-boundingBox.Top) * scale;
            }

            return scale;
        }

        // rotate by angle
        public void RotateCurve(float angle, RectangleF boundingBox)
        {
            // Rotates each point about the box center by angle in radians; with y growing
            // downward, a positive angle turns clockwise on screen. Coordinates are clamped to [0,
            // 1] one at a time, so points pushed outside land on the edges instead of the shape
            // moving as a whole.
            float width = boundingBox.Right - boundingBox.Left;
            float height = boundingBox.Bottom - boundingBox.Top;

            PointF center = new PointF(boundingBox.Left+0.5f * width, boundingBox.Top+ 0.5f * height);

            foreach (CurvePoint p in m_curve)
            {
                // Builds the result in a separate PointF so the Y formula still uses the original
                // X; writing X into p.Point first would skew the rotation.
                PointF newPoint = new PointF();

                newPoint.X = center.X + (p.Point.X-center.X)*(float)Math.Cos(angle) - (p.Point.Y-center.Y)*(float)Math.Sin(angle);
                newPoint.Y = center.Y + (p.Point.X-center.X)*(float)Math.Sin(angle) + (p.Point.Y-center.Y)*(float)Math.Cos(angle);

                if (newPoint.X > 1)
                    newPoint.X = 1;
                if (newPoint.Y > 1)
                    newPoint.Y = 1;
                if (newPoint.X < 0)
                    newPoint.X = 0;
                if (newPoint.Y < 0)
                    newPoint.Y = 0;
                
                p.Point = newPoint;
            }
        }
        #endregion
        #endregion
    }
}
