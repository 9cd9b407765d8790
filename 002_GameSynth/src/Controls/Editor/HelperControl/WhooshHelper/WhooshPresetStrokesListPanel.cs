/*
 * Builds a vertical list of square buttons, one for each private instance method tagged with
 * GeometryMethodAttribute, and gives the chosen preset's stroke geometry to CreateStrokeData
 * subscribers. Each tagged method builds a StrokeData from parametric curves or straight lines.
 * Most curves go through Clamp0To1PointListItems, which fits their points into the 0.1 to 0.9
 * range so GetStrokeImage can scale them by BUTTON_SIZE into icons. OnLoad finds the methods by
 * reflection and AddButtons builds the buttons, storing each MethodInfo in the button's Tag so a
 * click can run it again. The static constructor runs every tagged method once to fill a shared
 * table, which GetPresetStrokeIndex uses to match a single stroke back to its preset index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.WhooshHelper
{
    /// <summary>
    /// Represents the list of stroke geometry presets of the Whoosh HitPattern.
    /// </summary>
    public class WhooshPresetStrokesListPanel : UserControl
    {
        /// <summary>
        /// Handler for CreateStrokeData; it receives the panel and a StrokeData freshly built by
        /// the clicked preset's method.
        /// </summary>
        public delegate void WhooshPresetStrokesListPanelStrokeDataEventHanlder(WhooshPresetStrokesListPanel sender, StrokeData data);
        /// <summary>
        /// Raised from btn_Click only; if nobody subscribes, the click does nothing and no geometry
        /// is built.
        /// </summary>
        public event WhooshPresetStrokesListPanelStrokeDataEventHanlder CreateStrokeData;
        /// <summary>
        /// Marks a parameterless method that returns StrokeData as a preset. Index becomes the key
        /// in the static preset table, so it must be unique among the methods that yield one
        /// stroke, because Dictionary.Add throws on a duplicate key. Button order does not use
        /// Index.
        /// </summary>
        private class GeometryMethodAttribute : Attribute
        {
            public GeometryMethodAttribute(uint index)
            {
                this.Index = index;
            }
            public uint Index { get; private set; }
        }
        /// <summary>
        /// One preset's geometry: each inner list is one stroke, drawn as a polyline whose last
        /// point gets an arrow cap in the icon. The curve presets hold coordinates in the 0.1 to
        /// 0.9 range.
        /// </summary>
        public class StrokeData
        {
            public List<List<PointF>> Strokes;
            public StrokeData()
            {
                this.Strokes = new List<List<PointF>>();
            }
        }

        /// <summary>
        /// Edge length in pixels of each button and of every icon bitmap. Normalized points are
        /// multiplied by this value when they are drawn.
        /// </summary>
        private const int BUTTON_SIZE = 36;
        /// <summary>
        /// Receives the panel's window messages and the size and location changes of its children.
        /// It is created before InitializeComponent so that handlers fired while the designer
        /// properties are applied already find it.
        /// </summary>
        private CustomScrollBarInfra m_customScrollBarInfra;
        /// <summary>
        /// True only while AddButtons adds all buttons in one AddRange. During that time
        /// OnControlAdded and OnSizeChanged return early, so the scroll bars are checked once at
        /// the end and not once per button.
        /// </summary>
        private bool m_bSkipSomeMehotdsByAddButtons;
        /// <summary>
        /// Shared by all instances: it maps a GeometryMethodAttribute index to the point list of
        /// that preset, and holds only presets that produce exactly one stroke.
        /// </summary>
        private static Dictionary<uint, List<PointF>> m_s_dicStrokeDataList;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Gets or sets the maximum limit of the strokes.
        /// <para>If 0, it is ignored.</para>
        /// <para>Otherwise, all preset strokes that has bigger strokes counts than this value are ignored.</para>
        /// </summary>
        public uint MaximumStrokesLimit { get; set; }

        /// <summary>
        /// Runs once per application domain before first use of the type, so GetPresetStrokeIndex
        /// always has a filled table.
        /// </summary>
        static WhooshPresetStrokesListPanel()
        {
            CreateStrokeDataDictionary();
        }

        // Constructors.
        public WhooshPresetStrokesListPanel()
        {
            m_customScrollBarInfra = new CustomScrollBarInfra(this, true);

            this.InitializeComponent();
            // The UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer styles together keep
            // the icon list from flickering while it scrolls.
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Sets the buttions and image.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Buttons are built here and not in the constructor, so MaximumStrokesLimit must be
            // set before the control loads. Changing it later does not rebuild the list.
            List<MethodInfo> geometryMethods = new List<MethodInfo>();
            foreach (MethodInfo method in this.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (method.GetCustomAttributes(typeof(GeometryMethodAttribute), false).Length > 0)
                {
                    geometryMethods.Add(method);
                }
            }

            // Buttons appear in the order in which reflection returns the methods. That order is
            // not sorted by the attribute index.
            this.AddButtons(geometryMethods);
            this.m_customScrollBarInfra.RedrawScrollBars();
            
            base.OnLoad(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // During AddButtons this returns before base.OnControlAdded, so the ControlAdded event
            // is not raised for the preset buttons. AddButtons subscribes their size and location
            // handlers itself, which keeps them from being attached twice.
            if (this.m_bSkipSomeMehotdsByAddButtons)
            {
                return;
            }
            
            // Any child added later, outside AddButtons, is tracked the same way, so moving or
            // resizing it re-checks whether scroll bars are needed.
            this.m_customScrollBarInfra.CheckScrollBarEnable();
            e.Control.SizeChanged += this.Control_SizeChanged;
            e.Control.LocationChanged += this.Control_LocationChanged;
            base.OnControlAdded(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // There is no skip flag here: every removal re-checks the scroll bars and detaches
            // both handlers, including the ones AddButtons attached directly.
            this.m_customScrollBarInfra.CheckScrollBarEnable();
            e.Control.SizeChanged -= this.Control_SizeChanged;
            e.Control.LocationChanged -= this.Control_LocationChanged;
            base.OnControlRemoved(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (this.m_bSkipSomeMehotdsByAddButtons)
            {
                return;
            }
            
            // When the constructor applies its size, this check finds the field already set,
            // because it is assigned before InitializeComponent.
            if (this.m_customScrollBarInfra != null)
            {
                this.m_customScrollBarInfra.CheckScrollBarEnable();
            }
            
            // Update paints any invalidated area at once, so the new size is drawn before base
            // raises SizeChanged.
            this.Update();
            base.OnSizeChanged(e);
        }

        protected override void WndProc(ref Message m)
        {
            // The base processes the message first, then the same message is passed on for the
            // custom scroll bars to react to.
            base.WndProc(ref m);
            this.m_customScrollBarInfra.CheckScrollBarMessage(m);
        }

        #region Geometry Methods
        /// <summary>
        /// Logarithmic spiral r = e^(0.25·θ), one point per degree for 360 points. The angle is
        /// offset by 90 degrees, so θ runs from about 1.571 to 7.837 rad and the radius grows from
        /// about 1.48 to 7.09 before normalization.
        /// </summary>
        [GeometryMethod(0)]
        private StrokeData LogarithmicSpiral()
        {
            List<PointF> points = new List<PointF>();
            
            for (double degAngle = 0; degAngle < 360; degAngle++)
            {
                double radian = this.DegreeToRadian(degAngle + 90);
                double a = 1;
                double b = 0.25;
                double radius = a * Math.Pow(Math.E, b * radian);
                points.Add(this.GetRectangularCordinatePointFromPolarCoordinatPoint(radius, radian));
            }
            
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(points) }
            };
        }

        /// <summary>
        /// Archimedean spiral r = θ over six turns: 2160 points, with the radius reaching about
        /// 37.7 at the last degree. Normalization then shrinks the whole spiral into the unit box.
        /// </summary>
        [GeometryMethod(1)]
        private StrokeData ArchimedesSpiralHigh()
        {
            List<PointF> points = new List<PointF>();

            for (double degAngle = 0; degAngle < 360 * 6; degAngle++)
            {
                double radian = this.DegreeToRadian(degAngle);
                double radius = 1 * radian;
                points.Add(this.GetRectangularCordinatePointFromPolarCoordinatPoint(radius, radian));
            }

            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(points) }
            };
        }

        /// <summary>
        /// Same spiral as ArchimedesSpiralHigh but with three turns, 1080 points, so the coils are
        /// spaced further apart after normalization.
        /// </summary>
        [GeometryMethod(2)]
        private StrokeData ArchimedesSpiralLow()
        {
            List<PointF> points = new List<PointF>();

            for (double degAngle = 0; degAngle < 360 * 3; degAngle++)
            {
                double radian = this.DegreeToRadian(degAngle);
                double radius = 1 * radian;
                points.Add(this.GetRectangularCordinatePointFromPolarCoordinatPoint(radius, radian));
            }

            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(points) }
            };
        }

        /// <summary>
        /// Trochoid with x = t − 6·sin t and y = 1 − 6·cos t for t from −2π to just under 2π.
        /// Because b is larger than a, the curve forms loops.
        /// </summary>
        [GeometryMethod(3)]
        private StrokeData Trochoid()
        {
            List<PointF> points = new List<PointF>();

            for (double degAngle = -360; degAngle < 360; degAngle++)
            {
                double radian = this.DegreeToRadian(degAngle);
            
                double a = 1;
                double b = 6;
                double t = radian;
                double x = a * t - b * Math.Sin(t);
                double y = a - b * Math.Cos(t);
                points.Add(new PointF((float)x, (float)y));
            }

            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(points) }
            };
        }

        /// <summary>
        /// The line presets build coordinates directly inside 0.1 to 0.9 and skip
        /// Clamp0To1PointListItems. Points run from x = 0.1 up to just under 1 in float steps of
        /// 0.1, at y = 0.5.
        /// </summary>
        [GeometryMethod(4)]
        private StrokeData SingleLine()
        {
            List<PointF> points = new List<PointF>();

            for (float x = 0.1f; x < 1; x += 0.1f)
            {
                points.Add(new PointF(x, 0.5f));
            }

            return new StrokeData
            {
                Strokes = { points }
            };
        }

        /// <summary>
        /// Two parallel horizontal strokes at y = 0.25 and y = 0.75. With two strokes this preset
        /// is left out of the static table and is hidden when MaximumStrokesLimit is 1.
        /// </summary>
        [GeometryMethod(5)]
        private StrokeData DoubleLines()
        {
            List<PointF> points0 = new List<PointF>();
            List<PointF> points1 = new List<PointF>();
            
            for (float x = 0.1f; x < 1; x += 0.1f)
            {
                points0.Add(new PointF(x, 0.25f));
                points1.Add(new PointF(x, 0.75f));
            }

            return new StrokeData
            {
                Strokes = { points0, points1 }
            };
        }

        /// <summary>
        /// Three parallel strokes at y = 0.25, 0.5 and 0.75. A MaximumStrokesLimit of 1 or 2 hides
        /// this preset.
        /// </summary>
        [GeometryMethod(6)]
        private StrokeData TripleLines()
        {
            List<PointF> points0 = new List<PointF>();
            List<PointF> points1 = new List<PointF>();
            List<PointF> points2 = new List<PointF>();

            for (float x = 0.1f; x < 1; x += 0.1f)
            {
                points0.Add(new PointF(x, 0.25f));
                points1.Add(new PointF(x, 0.5f));
                points2.Add(new PointF(x, 0.75f));
            }

            return new StrokeData
            {
                Strokes = { points0, points1, points2 }
            };
        }

        /// <summary>
        /// Ten sine periods across 3600 points, with x equal to the degree value. Normalization
        /// squeezes the 0 to 3599 range of x and the −1 to 1 range of y into the icon.
        /// </summary>
        [GeometryMethod(7)]
        private StrokeData SineWaveHorizontal()
        {
            List<PointF> points = new List<PointF>();

            for (double degAngle = 0; degAngle < 360 * 10; degAngle++)
            {
                double radian = this.DegreeToRadian(degAngle);
                double x = degAngle;
                double y = Math.Sin(radian);
                points.Add(new PointF((float)x, (float)y));
            }

            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(points) }
            };
        }

        /// <summary>
        /// The amplitude grows with the degree, so y = deg·sin(deg). At 90 degrees the peak is 90,
        /// while at 3330 degrees it is 3330, which leaves the early periods almost flat after
        /// normalization.
        /// </summary>
        [GeometryMethod(8)]
        private StrokeData SineWaveHorizontalFadeIn()
        {
            List<PointF> points = new List<PointF>();

            for (double degAngle = 0; degAngle < 360 * 10; degAngle++)
            {
                double radian = this.DegreeToRadian(degAngle);
                double x = degAngle;
                double y = degAngle * Math.Sin(radian);
                points.Add(new PointF((float)x, (float)y));
            }

            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(points) }
            };
        }

        /// <summary>
        /// SineWaveHorizontal with the axes swapped: the wave runs downward, with y as the degree.
        /// </summary>
        [GeometryMethod(9)]
        private StrokeData SineWaveVertical()
        {
            List<PointF> points = new List<PointF>();

            for (double degAngle = 0; degAngle < 360 * 10; degAngle++)
            {
                double x = Math.Sin(this.DegreeToRadian(degAngle));
                double y = degAngle;
                points.Add(new PointF((float)x, (float)y));
            }

            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(points) }
            };
        }

        /// <summary>
        /// SineWaveHorizontalFadeIn with the axes swapped, so the amplitude grows along y.
        /// </summary>
        [GeometryMethod(10)]
        private StrokeData SineWaveVerticalFadeIn()
        {
            List<PointF> points = new List<PointF>();

            for (double degAngle = 0; degAngle < 360 * 10; degAngle++)
            {
                double radian = this.DegreeToRadian(degAngle);
                double x = degAngle * Math.Sin(radian);
                double y = degAngle;
                points.Add(new PointF((float)x, (float)y));
            }

            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(points) }
            };
        }

        /// <summary>
        /// The arc presets take one point per degree over a 90-degree sweep, giving 90 points with
        /// the end angle itself excluded. They differ only in start angle and in whether cos or sin
        /// drives x.
        /// </summary>
        [GeometryMethod(11)]
        private StrokeData ArcXCosYSin0to90()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXCosYSinArc(0, 90)) }
            };
        }

        [GeometryMethod(12)]
        private StrokeData ArcXCosYSin90to180()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXCosYSinArc(90, 90)) }
            };
        }

        [GeometryMethod(13)]
        private StrokeData ArcXCosYSin180to270()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXCosYSinArc(180, 90)) }
            };
        }

        [GeometryMethod(14)]
        private StrokeData ArcXCosYSin270to360()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXCosYSinArc(270, 90)) }
            };
        }

        [GeometryMethod(15)]
        private StrokeData ArcXSinYCos0to90()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXSinYCosArc(0, 90)) }
            };
        }

        [GeometryMethod(16)]
        private StrokeData ArcXSinYCos90to180()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXSinYCosArc(90, 90)) }
            };
        }

        [GeometryMethod(17)]
        private StrokeData ArcXSinYCos180to270()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXSinYCosArc(180, 90)) }
            };
        }

        [GeometryMethod(18)]
        private StrokeData ArcXSinYCos270to360()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXSinYCosArc(270, 90)) }
            };
        }

        /// <summary>
        /// The semicircle presets use the same helpers with a 180-degree sweep, giving 180 points
        /// each.
        /// </summary>
        [GeometryMethod(19)]
        private StrokeData SemicircleXCosYSinStart0()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXCosYSinArc(0, 180)) }
            };
        }

        [GeometryMethod(20)]
        private StrokeData SemicircleXCosYSinStart90()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXCosYSinArc(90, 180)) }
            };
        }

        [GeometryMethod(21)]
        private StrokeData SemicircleXCosYSinStart180()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXCosYSinArc(180, 180)) }
            };
        }

        [GeometryMethod(22)]
        private StrokeData SemicircleXCosYSinStart270()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXCosYSinArc(270, 180)) }
            };
        }

        [GeometryMethod(23)]
        private StrokeData SemicircleXSingYCosStart0()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXSinYCosArc(0, 180)) }
            };
        }

        [GeometryMethod(24)]
        private StrokeData SemicircleXSingYCosStart90()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXSinYCosArc(90, 180)) }
            };
        }

        [GeometryMethod(25)]
        private StrokeData SemicircleXSingYCosStart180()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXSinYCosArc(180, 180)) }
            };
        }

        [GeometryMethod(26)]
        private StrokeData SemicircleXSingYCosStart270()
        {
            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(this.GetXSinYCosArc(270, 180)) }
            };
        }

        /// <summary>
        /// Lituus r = 1/√θ. The loop starts at 1 degree because θ = 0 would divide by zero. The
        /// radius shrinks as θ grows, so the stroke spirals inward over 359 points.
        /// </summary>
        [GeometryMethod(27)]
        private StrokeData LituceIn()
        {
            List<PointF> points = new List<PointF>();

            for (double degAngle = 1; degAngle < 360; degAngle++)
            {
                double radian = this.DegreeToRadian(degAngle);
                double a = 1;
                double radius = a / Math.Sqrt(radian);
                points.Add(this.GetRectangularCordinatePointFromPolarCoordinatPoint(radius, radian));
            }

            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(points) }
            };
        }

        [GeometryMethod(28)]
        private StrokeData LituceOut()
        {
            List<PointF> points = new List<PointF>();

            // The same lituus traversed from 360 degrees down to 2 degrees, so the stroke spirals
            // outward. Its point set is shifted by one degree compared with LituceIn.
            for (double degAngle = 360; degAngle > 1; degAngle--)
            {
                double radian = this.DegreeToRadian(degAngle);
                double a = 1;
                double radius = a / Math.Sqrt(radian);
                points.Add(this.GetRectangularCordinatePointFromPolarCoordinatPoint(radius, radian));
            }

            return new StrokeData
            {
                Strokes = { Clamp0To1PointListItems(points) }
            };
        }

        /// <summary>
        /// Returns unit-circle points with x = cos and y = sin for each whole degree from
        /// startDegAngle up to but not including startDegAngle + sweepAngle. For example, (90, 90)
        /// covers 90 to 179 degrees, moving from (0, 1) toward (−1, 0).
        /// </summary>
        private List<PointF> GetXCosYSinArc(double startDegAngle, double sweepAngle)
        {
            List<PointF> points = new List<PointF>();

            for (double degAngle = startDegAngle; degAngle < startDegAngle + sweepAngle; degAngle++)
            {
                double radian = this.DegreeToRadian(degAngle);
                double x = Math.Cos(radian);
                double y = Math.Sin(radian);
                points.Add(new PointF((float)x, (float)y));
            }

            return points;
        }

        /// <summary>
        /// The mirror of GetXCosYSinArc with x = sin and y = cos, so the angle is measured from the
        /// +Y axis. For example, (0, 90) moves from (0, 1) toward (1, 0).
        /// </summary>
        private List<PointF> GetXSinYCosArc(double startDegAngle, double sweepAngle)
        {
            List<PointF> points = new List<PointF>();

            for (double degAngle = startDegAngle; degAngle < startDegAngle + sweepAngle; degAngle++)
            {
                double radian = this.DegreeToRadian(degAngle);
                double x = Math.Sin(radian);
                double y = Math.Cos(radian);
                points.Add(new PointF((float)x, (float)y));
            }

            return points;
        }

        /// <summary>
        /// For example, 90 gives π/2 and 180 gives π.
        /// </summary>
        private double DegreeToRadian(double degree)
        {
            return degree / 180 * Math.PI;
        }

        /// <summary>
        /// Uses sin for x and cos for y, so angle 0 points along +Y: radius 2 at radian 0 gives (0,
        /// 2). With swapXandY set, the two coordinates are returned the other way round.
        /// </summary>
        private PointF GetRectangularCordinatePointFromPolarCoordinatPoint(double radius, double radian, bool swapXandY = false)
        {
            double x = radius * Math.Sin(radian);
            double y = radius * Math.Cos(radian);
            return (swapXandY)
                ? new PointF((float)y, (float)x)
                : new PointF((float)x, (float)y);
        }

        /// <summary>
        /// Takes the bounding box of the points and maps each axis on its own, so the aspect ratio
        /// is not kept. An empty list makes Enumerable.Min throw InvalidOperationException.
        /// </summary>
        private List<PointF> Clamp0To1PointListItems(List<PointF> points)
        {
            List<PointF> newPoints = new List<PointF>();

            float minX = points.Min((p) => { return p.X; } );
            float maxX = points.Max((p) => { return p.X; } );
            float minY = points.Min((p) => { return p.Y; } );
            float maxY = points.Max((p) => { return p.Y; } );

            foreach (PointF point in points)
            {
                // The target range 0.1 to 0.9 leaves a margin that GetStrokeImage turns into
                // pixels between 3.6 and 32.4 on a 36-pixel icon.
                float x = (float)MathUtils.Remap(point.X, minX, maxX, 0.1, 0.9);
                float y = (float)MathUtils.Remap(point.Y, minY, maxY, 0.1, 0.9);
                newPoints.Add(new PointF(x, y));
            }

            return newPoints;
        }
        #endregion

        /// <summary>
        /// Returns a new BUTTON_SIZE square filled with backColor, with the stroke image stretched
        /// over it if one is given. The caller owns the returned bitmap.
        /// </summary>
        private Bitmap GetButtonImage(Color backColor, Bitmap strokeImage)
        {
            Bitmap image = new Bitmap(BUTTON_SIZE, BUTTON_SIZE);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(backColor);
                if (strokeImage != null)
                {
                    graphics.DrawImage(strokeImage, 0, 0, BUTTON_SIZE, BUTTON_SIZE);
                }
            }
            return image;
        }

        /// <summary>
        /// Draws every non-empty stroke as a white polyline on a transparent square. Normalized
        /// points are scaled by BUTTON_SIZE, so (0.5, 0.5) lands at (18, 18). Y grows downward, as
        /// usual in GDI+.
        /// </summary>
        private Bitmap GetStrokeImage(StrokeData data)
        {
            Bitmap image = new Bitmap(BUTTON_SIZE, BUTTON_SIZE);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.Transparent);
                
                if (data != null)
                {
                    graphics.SmoothingMode = SmoothingMode.HighQuality;
                    using (Pen pen = new Pen(Color.White, 1))
                    {
                        // The arrow cap on the last segment shows the direction in which the
                        // stroke is drawn.
                        pen.EndCap = LineCap.ArrowAnchor;
                        foreach (List<PointF> stroke in data.Strokes)
                        {
                            if (stroke.Count <= 0)
                                continue;

                            List<PointF> scaledPoints = new List<PointF>();
                            foreach (PointF p in stroke)
                            {
                                scaledPoints.Add(new PointF(BUTTON_SIZE * p.X, BUTTON_SIZE * p.Y));
                            }

                            graphics.DrawLines(pen, scaledPoints.ToArray());
                        }
                    }
                }
            }
            return image;
        }

        /// <summary>
        /// Runs each preset method once to draw its icon, then stacks the buttons at x = 2 starting
        /// at y = MARGIN. Each next button starts SPACE pixels below the previous bottom, so the
        /// first is at 1 and the second at 43.
        /// </summary>
        private void AddButtons(List<MethodInfo> geometryMethods)
        {
            const int MARGIN = 1;
            const int SPACE = 6;

            int curY = MARGIN;
            int index = 0;

            List<GameSynthButton> buttons = new List<GameSynthButton>();
            foreach (MethodInfo method in geometryMethods)
            {
                // The method is called with no arguments; a preset method that returns null would
                // make the Strokes access throw here.
                StrokeData strokeData = (StrokeData)method.Invoke(this, null);
                // For example, a limit of 2 keeps the single and double line presets but skips
                // TripleLines; 0 keeps everything.
                if (this.MaximumStrokesLimit > 0 && strokeData.Strokes.Count > this.MaximumStrokesLimit)
                {
                    continue;
                }

                GameSynthButton button = new GameSynthButton();
                button.Tag = method;
                button.Size = new Size(BUTTON_SIZE, BUTTON_SIZE);
                button.Location = new Point(2, curY);
                button.MaximumSize = button.Size;
                button.MinimumSize = button.Size;
                button.TabIndex = index++;

                using (Bitmap strokeImage = this.GetStrokeImage(strokeData))
                {
                    // Four state images share one stroke drawing: the disabled image is
                    // grey-tinted, and the hot and pressed images add darker backgrounds. The
                    // stroke bitmap is disposed after this block because GetButtonImage copies it
                    // into new bitmaps.
                    button.ForeDisabledImage = GetButtonImage(Color.Transparent, GetDisabledStrokeImage(strokeImage));
                    button.ForeHotImage = GetButtonImage(Color.FromArgb(101, 104, 107), strokeImage);
                    button.ForeNomalImage = GetButtonImage(Color.Transparent, strokeImage);
                    button.ForePressedImage = GetButtonImage(Color.FromArgb(54, 56, 57), strokeImage);
                }

                // Tag holds the MethodInfo, so btn_Click can build a fresh StrokeData without
                // keeping one from this pass.
                button.Click += this.btn_Click;
                button.MouseDown += this.btn_MouseDown;
                button.Move += this.btn_Move;
                button.SizeChanged += this.Control_SizeChanged;
                button.LocationChanged += this.Control_LocationChanged;
                button.GotFocus += this.btn_GotFocus;
                buttons.Add(button);

                // Bottom already reflects the fixed 36-pixel height set above.
                curY = button.Bottom + SPACE;
            }

            // All buttons are added in one AddRange while the flag is raised, and a single
            // CheckScrollBarEnable afterwards covers the whole list.
            this.m_bSkipSomeMehotdsByAddButtons = true;
            this.Controls.AddRange(buttons.ToArray());
            this.m_bSkipSomeMehotdsByAddButtons = false;
            this.m_customScrollBarInfra.CheckScrollBarEnable();
        }

        /// <summary>
        /// Returns a copy of the image with the red, green and blue channels each multiplied by
        /// Color.Gray's 128/255, about 0.502, while alpha is left as is. The white strokes
        /// therefore come out as mid grey.
        /// </summary>
        private Bitmap GetDisabledStrokeImage(Image strokeImage)
        {
            Bitmap image = new Bitmap(strokeImage.Width, strokeImage.Height);

            using (Graphics gfx = Graphics.FromImage(image))
            {
                ColorMatrix colorMatrix = new ColorMatrix();
                colorMatrix.Matrix00 = Color.Gray.R / 255.0f;
                colorMatrix.Matrix11 = Color.Gray.G / 255.0f;
                colorMatrix.Matrix22 = Color.Gray.B / 255.0f;
                colorMatrix.Matrix33 = 1;
                colorMatrix.Matrix44 = 1;

                using (ImageAttributes imageAttributes = new ImageAttributes())
                {
                    imageAttributes.SetColorMatrix(colorMatrix);

                    gfx.DrawImage(strokeImage,
                        new Rectangle(0, 0, image.Width, image.Height),
                        0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
                }
            }

            return image;
        }

        private void Control_SizeChanged(object sender, EventArgs e)
        {
            this.m_customScrollBarInfra.CheckScrollBarEnable();
        }

        private void Control_LocationChanged(object sender, EventArgs e)
        {
            this.m_customScrollBarInfra.CheckScrollBarEnable();
        }

        private void btn_MouseDown(object sender, MouseEventArgs e)
        {
            this.m_customScrollBarInfra.RedrawScrollBars();
        }

        /// <summary>
        /// Exits quietly if the sender is not a GameSynthButton, if there are no subscribers, or if
        /// the Tag holds no MethodInfo.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            GameSynthButton button = sender as GameSynthButton;
            if (button == null)
                return;

            if (this.CreateStrokeData == null)
                return;

            MethodInfo method = button.Tag as MethodInfo;
            if (method == null)
                return;

            // The preset method runs again on each click, so every subscriber call gets a new
            // StrokeData that it can change without affecting later clicks.
            this.CreateStrokeData.Invoke(this, (StrokeData)method.Invoke(this, null));
        }
        
        /// <summary>
        /// Repaints a button at once after it moves, for example while the list scrolls.
        /// </summary>
        private void btn_Move(object sender, EventArgs e)
        {
            GameSynthButton button = sender as GameSynthButton;
            if (button == null)
                return;

            button.Update();
        }

        private void btn_GotFocus(object sender, EventArgs e)
        {
            this.m_customScrollBarInfra.RedrawScrollBars();
        }

        /// <summary>
        /// Builds a temporary panel only to call its preset methods. Its OnLoad never runs, so no
        /// buttons are created, and it is disposed afterwards.
        /// </summary>
        private static void CreateStrokeDataDictionary()
        {
            m_s_dicStrokeDataList = new Dictionary<uint, List<PointF>>();
            using (WhooshPresetStrokesListPanel panel = new WhooshPresetStrokesListPanel())
            {
                foreach (MethodInfo method in panel.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    object[] attributes = method.GetCustomAttributes(typeof(GeometryMethodAttribute), false);
                    // Skips methods without exactly one GeometryMethodAttribute, which excludes
                    // helpers such as GetXCosYSinArc.
                    if (attributes.Length != 1)
                        continue;

                    GeometryMethodAttribute attribute = attributes.First() as GeometryMethodAttribute;
                    StrokeData data = method.Invoke(panel, null) as StrokeData;
                    if (data == null)
                        continue;
                    // Presets with more than one stroke, such as DoubleLines and TripleLines,
                    // never enter the table and so can never be matched by GetPresetStrokeIndex.
                    if (data.Strokes.Count != 1)
                        continue;

                    // The table keeps the same normalized point list that the preset returns, so
                    // matching compares against the exact points a click would produce.
                    m_s_dicStrokeDataList.Add(attribute.Index, data.Strokes.First());
                }
            }
        }

        /// <summary>
        /// Finds the single-stroke preset whose points match strokePoints one by one, in the same
        /// order. It sets presetIndex to that preset's attribute index and returns true, or leaves
        /// uint.MaxValue and returns false. A null strokePoints throws when its Count is read.
        /// </summary>
        public static bool GetPresetStrokeIndex(List<PointF> strokePoints, out uint presetIndex)
        {
            presetIndex = uint.MaxValue;
            foreach (KeyValuePair<uint, List<PointF>> pair in m_s_dicStrokeDataList)
            {
                bool bSucceed = false;
                // Lists of different lengths are never compared, so a stroke that was resampled or
                // trimmed does not match even if its shape is the same.
                if (pair.Value.Count == strokePoints.Count)
                {
                    bSucceed = true;
                    for (int i = 0; i < pair.Value.Count; i++)
                    {
                        PointF a = pair.Value[i];
                        PointF b = strokePoints[i];
                        float x = Math.Abs(a.X - b.X);
                        float y = Math.Abs(a.Y - b.Y);
                        // Each axis difference is passed through MathUtils.Remap over 0 to 1 and
                        // compared against 0.01. The first point beyond that tolerance ends the
                        // check for this preset.
                        if (MathUtils.Remap(x, 0, 1, 0, 1) > 0.01f ||
                            MathUtils.Remap(y, 0, 1, 0, 1) > 0.01f)
                        {
                            bSucceed = false;
                            break;
                        }
                    }
                }

                // The search stops at the first match in dictionary enumeration order.
                if (bSucceed)
                {
                    presetIndex = pair.Key;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Disposes the designer container when disposing is true; the buttons are disposed through
        /// the base as child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixes the panel width at 58 pixels, enough for the 36-pixel buttons at x = 2 plus the
        /// scroll bar area. The height may range from 0 to 2048 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.MaximumSize = new Size(58, 2048);
            this.MinimumSize = new Size(58, 0);
            this.Name = "WhooshPresetStrokesListPanel";
            this.Size = new Size(58, 265);
            this.ResumeLayout(false);
        }
    }
}
