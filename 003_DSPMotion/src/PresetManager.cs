/*
 * Generates preset motion curves as lists of DSPDrawingPad.CurvePoint, mostly from parametric,
 * polar or sampled formulas, and can render every preset to a resized PNG. GetCurve maps each
 * CurveType to one generator, and most generators finish with ClampPoints, which fits each axis
 * into 0.1 to 0.9. GetDefaultDuration and AssignSpeed then stamp a cumulative Samples value on
 * every point. Because ClampPoints rebuilds points with Samples 0, timing must be assigned after a
 * curve is built and clamped, never before. CreateCurveBitmaps drives that whole sequence once per
 * enum value: build, time, draw on a pad, resize, save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;

using GameSynth.Export.DSPSeriesExporter;

namespace DSP_Motion
{
    /// <summary>
    /// The only instance state is the BackgroundCurves table; every curve generator builds a new
    /// list on each call, so repeated calls never share point objects.
    /// </summary>
    public class PresetManager
    {
        /// <summary>
        /// Members have no explicit values, so each value is its position in this list
        /// (HorizontalLine is 0, DiagonalLine is 1, and so on); CreateCurveBitmaps puts that number
        /// in the saved file name, so reordering members renumbers the output files.
        /// </summary>
        public enum CurveType
        {
            #region << フェーダ選択 >>
            HorizontalLine,
            DiagonalLine,
            ArcXCosYSin0to90,
            HalfSine,
            TriangleNoBase,
            Sine,
            MexicanHat,
            SemicircleXCosYSinStart0,
            LogarithmicSpiral,
            SuperFormula8,
            ArchimedesSpiralLow,
            ArchimedesSpiralHigh,
            SineWaveHorizontal,
            SineWaveHorizontalFadeIn,
            ShapedSineH,
            LituceIn,
            Lissajous23_180,
            Trochoid,
            HourglassH,
            Lissajous32_180,
            Lissajous32_360,
            Lissajous35_360,
            Lissajous85_180,
            Hypotrochoid,
            SuperFormula1,
            SuperFormula2,
            Circle,
            SuperFormula4,
            SuperFormula9,
            SuperFormula12,
            SuperFormula11,
            SuperFormula10,
            SuperFormula5,
            SuperFormula3,
            SuperFormula6,
            SuperFormula7
            #endregion
        }

        /// <summary>
        /// AssignSpeed acts on Constant only; every other member leaves the points' Samples as they
        /// were.
        /// </summary>
        public enum SpeedType
        {
            Constant,
            FadeIn,
            FadeOut,
            SlowIn,
            SlowOut,
            FastIn,
            FastOut
        }

        /// <summary>
        /// Only CircularMovement (the spirals) lists any curves; the other backgrounds map to empty lists.
        /// </summary>
        public readonly Dictionary<DSPDrawingPad.PadBackground, List<CurveType>>
            BackgroundCurves = new Dictionary<DSPDrawingPad.PadBackground, List<CurveType>>
        {
            {
                DSPDrawingPad.PadBackground.HorizontalBell,
                new List<CurveType>
                {
                }
            },
            {
                DSPDrawingPad.PadBackground.CircularMovement,
                new List<CurveType>
                {
                    CurveType.LogarithmicSpiral,
                    CurveType.ArchimedesSpiralLow,
                    CurveType.ArchimedesSpiralHigh
                }
            },
            {
                DSPDrawingPad.PadBackground.VerticalPower,
                new List<CurveType>
                {
                }
            },
            {
                DSPDrawingPad.PadBackground.DiagonalPower,
                new List<CurveType>
                {
                }
            },
            {
                DSPDrawingPad.PadBackground.FourCorners,
                new List<CurveType>
                {
                }
            }
        };        

        /// <summary>
        /// width and height only set the final resize; the curve is first drawn at
        /// MainForm.PadWidth by MainForm.PadHeight and then scaled to the requested size.
        /// </summary>
        public void CreateCurveBitmaps(int width, int height)
        {
            // Enum.GetValues returns boxed enum values, and unboxing them to int works because
            // CurveType has the default int underlying type.
            foreach (int t in 
                Enum.GetValues(typeof(CurveType)))
            {
                // make new pad for each curve type
                DSPDrawingPad pad = new DSPDrawingPad();
                // A fresh pad with a transparent background and no back image is used for each
                // curve, so only the curve itself ends up in the bitmap.
                pad.Position = new Point(0, 0);
                pad.Size = new Size(MainForm.PadWidth, MainForm.PadHeight);
                pad.BackColor = Color.Transparent;
                pad.BackImage = null;
                // These calls go through Globals.PresetManager rather than this, so curve building
                // and timing run against that shared instance. Every named CurveType has a case in
                // GetCurve, so Curve is null only for an integer that is not one of the enum's
                // values.
                pad.Curve = Globals.PresetManager.GetCurve((CurveType)t);
                if(pad.Curve != null)
                {
                    // The pad is drawn after timing is set, so the drawn curve carries the same
                    // constant-speed Samples that a default preset would get, for example 2 units
                    // for SineWaveHorizontal.
                    float duration = Globals.PresetManager.GetDefaultDuration((CurveType)t);
                    Globals.PresetManager.AssignSpeed(pad.Curve, 
                        PresetManager.SpeedType.Constant, duration);
                }
                // Each pass of the loop builds a new Image and a resized Bitmap; neither is
                // disposed here.
                Image output = pad.DrawFullCurve();

                // aaand... resize it
                output = ResizeImageHQ(output, width, height);

                // save it now!
                output.Save(@"T:/projects/DSPMotion/DSPMotion/Bitmaps/Windows/Presets/MO_PRESETS_CURVE"+
                    t+".png");
            }
            
        }

        //This is the most basic form of resizing, it does not have any
        //quality options. Your results may vary as they will depend 
        //on original image quality and size adjustments.
        //Use: Image File = ResizeImage(Image File, New Width, New Height);
        public Bitmap ResizeImage(Image image, int width, int height)
        {
            // The Bitmap(Image, Size) constructor scales the source into a new bitmap of the given
            // size using default GDI+ settings; the source image is left untouched.
            return new Bitmap(image, new Size(width, height));
        }

        //This is the high quality resize option, it will retain as
        //much detail and visual quality from the original
        //as possible while resizing.
        //Use: Image File = ResizeImageHQ(Image File, New Width, New Height);
        public Bitmap ResizeImageHQ(Image image, int width, int height)
        {
            // The destination rectangle covers the whole new bitmap, so the source is stretched to
            // fill it exactly, ignoring aspect ratio.
            Rectangle destRect = new Rectangle(0, 0, width, height);
            Bitmap destImage = new Bitmap(width, height);

            // Copying the source DPI keeps the resized image at the same physical resolution
            // metadata as the original.
            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (Graphics graphics = Graphics.FromImage(destImage))
            {
                // SourceCopy writes source pixels, alpha included, straight into the destination
                // instead of blending them, so transparent areas of the curve image stay
                // transparent.
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    // TileFlipXY mirrors the image beyond its edges, so the bicubic filter samples
                    // mirrored pixels at the border instead of empty ones; this avoids a faint
                    // halo along the edges.
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                    // The source rectangle is the full source image in pixels, so the whole image
                    // is drawn into destRect.
                    graphics.DrawImage(image, destRect, 0, 0, 
                        image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }

            // The caller owns the returned bitmap; the Graphics and ImageAttributes used to draw
            // it are disposed by the using blocks.
            return destImage;
        }

        /// <summary>
        /// The class holds no disposable fields, so there is nothing to release here.
        /// </summary>
        public void Close()
        {
            
        }

        public List<DSPDrawingPad.CurvePoint> GetCurve(CurveType type)
        {
            #region << 関数選択 >>
            // Every case returns directly, so output is reached only by the fall-through path and
            // then returns null.
            List<DSPDrawingPad.CurvePoint> output = null;
            switch (type)
            {
                case CurveType.LogarithmicSpiral:
                    return LogarithmicSpiral();
                case CurveType.ArchimedesSpiralLow:
                    return ArchimedesSpiralLow();
                case CurveType.ArchimedesSpiralHigh:
                    return ArchimedesSpiralHigh();
                case CurveType.Trochoid:
                    return Trochoid();
                case CurveType.HorizontalLine:
                    return HorizontalLine();
                case CurveType.DiagonalLine:
                    return DiagonalLine();
                case CurveType.TriangleNoBase:
                    return TriangleNoBase();
                case CurveType.SineWaveHorizontal:
                    return SineWaveHorizontal();
                case CurveType.SineWaveHorizontalFadeIn:
                    return SineWaveHorizontalFadeIn();
                case CurveType.HalfSine:
                    return HalfSine();
                case CurveType.Sine:
                    return Sine();
                case CurveType.ArcXCosYSin0to90:
                    return ArcXCosYSin0to90();
                case CurveType.SemicircleXCosYSinStart0:
                    return SemicircleXCosYSinStart0();
                case CurveType.LituceIn:
                    return LituceIn();
                case CurveType.Lissajous23_180:
                    // The Lissajous argument is the end angle in degrees; 180 sweeps half of the
                    // parameter range that 360 covers, giving 181 points instead of 361.
                    return Lissajous23(180.0);
                case CurveType.Lissajous32_180:
                    return Lissajous32(180.0);
                case CurveType.Lissajous32_360:
                    return Lissajous32(360.0);
                case CurveType.Lissajous35_360:
                    return Lissajous35(360.0);
                case CurveType.Lissajous85_180:
                    return Lissajous85(180.0);
                case CurveType.Hypotrochoid:
                    return Hypotrochoid();
                case CurveType.Circle:
                    return Circle();
                case CurveType.ShapedSineH:
                    return ShapedSineH();
                case CurveType.MexicanHat:
                    return MexicanHat();
                case CurveType.HourglassH:
                    return HourglassH();
                case CurveType.SuperFormula1:
                    // Arguments are m, n1, n2 and n3 of the superformula; for example m=4 with
                    // n1=n2=n3=1 (SuperFormula9) gives a square rotated onto its corners.
                    return SuperFormula(5, 4, 4, 4);
                case CurveType.SuperFormula2:
                    return SuperFormula(3, 30, 15, 15);
                case CurveType.SuperFormula3:
                    return SuperFormula(7, 2, 8, 4);
                case CurveType.SuperFormula4:
                    return SuperFormula(4, 30, 15, 15);
                case CurveType.SuperFormula5:
                    return SuperFormula(6, 1, 7, 8);
                case CurveType.SuperFormula6:
                    return SuperFormula(10, 5, 5, 5);
                case CurveType.SuperFormula7:
                    // SuperFormula7 differs from SuperFormula6 only by the spiral flag, which
                    // doubles the sweep and grows the radius exponentially.
                    return SuperFormula(10, 5, 5, 5, true);
                case CurveType.SuperFormula8:
                    return SuperFormula(3, 3, 3, 3, true);
                case CurveType.SuperFormula9:
                    return SuperFormula(4, 1, 1, 1);
                case CurveType.SuperFormula10:
                    return SuperFormula(4, 0.5f, 0.5f, 0.5f);
                case CurveType.SuperFormula11:
                    return SuperFormula(3, 5, 20, 20);
                case CurveType.SuperFormula12:
                    return SuperFormula(3, 4.5f, 10, 10);
            }

            return output;
            #endregion
        }

        public float GetDefaultDuration(CurveType type)
        {
            #region << 距離算出 >>
            // Every type not named below keeps the default of 1; ArchimedesSpiralHigh,
            // ShapedSineH, both horizontal sine waves and Lissajous32_360 get 2; Lissajous35_360
            // and Lissajous85_180 get 3.
            float duration = 1;
            if (type == CurveType.ArchimedesSpiralHigh)
            {
                duration = 2;
            }
            else if (type == CurveType.ShapedSineH)
            {
                duration = 2;
            }
            else if (type == CurveType.SineWaveHorizontal)
            {
                duration = 2;
            }
            else if (type == CurveType.SineWaveHorizontalFadeIn)
            {
                duration = 2;
            }
            else if (type == CurveType.Lissajous32_360)
            {
                duration = 2;
            }
            else if (type == CurveType.Lissajous35_360)
            {
                duration = 3;
            }
            else if (type == CurveType.Lissajous85_180)
            {
                duration = 3;
            }
            return duration; 
            #endregion
        }

        public void AssignSpeed(List<DSPDrawingPad.CurvePoint> curve, 
            SpeedType speedVariation, float duration)
        {
            #region << スピード調整 >>
            // duration is scaled by 10,000,000 per unit, so a duration of 2 gives a total of
            // 20,000,000 samples.
            long samples = (long)(duration * 10000000);
            switch (speedVariation)
            {
                case SpeedType.Constant:
                    // Samples are spread evenly by point index, not by distance along the curve;
                    // with 3 points and 20,000,000 total they get 0, 10,000,000 and 20,000,000,
                    // and the last point always receives the full total.
                    for (int i = 0; i < curve.Count; i++)
                    {
                        // samples * (float)i is computed in float before dividing by the integer
                        // count, so the whole expression is float arithmetic and the cast to long
                        // truncates the result.
                        curve[i].Samples = (long)(samples * (float)(i) / (curve.Count - 1));
                    }
                    break;
                case SpeedType.FadeIn:
                    break;
                case SpeedType.FadeOut:
                    break;
                case SpeedType.SlowIn:
                    break;
                case SpeedType.SlowOut:
                    break;
                case SpeedType.FastIn:
                    break;
                case SpeedType.FastOut:
                    break;
            } 
            #endregion
        }

        /*//-------------------------------------------------------------------
		//  r：極座標の半径
		//  θ：極座標の回転角度[°]
		//  "m"：円の対称の数
		//  "n1"～"n3"：それぞれ x と y の指数と半径
		//  1) 方程式１：r = 1 の場合 {x, y} は任意の数の半径内となる。
		//  2) 方程式２：r > 1 の場合 {x, y} は円の外にあり星形になる。
		//  3) 方程式３：r < 1 の場合 {x, y} は円の内側となる。
		//-------------------------------------------------------------------*/
        //x軸の中心から右に何個目に対象点があるか、円の左右対称の軸の数を設定する
        //n1,n2,n3が高次関数の強さを制御する
        private List<DSPDrawingPad.CurvePoint> SuperFormula(float m, float n1, float n2, float n3, bool bSpiral = false)
        {
            // Each degree gives one point, so the normal sweep yields 361 points (0 to 360
            // inclusive) and the spiral sweep 721.
            List<DSPDrawingPad.CurvePoint> tmpLine = new List<DSPDrawingPad.CurvePoint>();
            // The spiral variant runs over two full turns so the exponential growth can wind
            // outward.
            float multiplier = bSpiral ? 2 : 1;

            for (double degreeAngle = 0; degreeAngle <= 360 * multiplier; degreeAngle++)
            {
                // Converts the degree counter to radians; m * ang / 4 below is the superformula's
                // angle term.
                double ang = degreeAngle * 2 * Math.PI / 360;

                double r;
                double p;

                // Both the a and b scale terms are fixed at 1, so the cosine and sine terms are
                // used unscaled.
                double a = 1;
                double b = 1;

                double x = 0;
                double y = 0;

                // Worked example for SuperFormula(4,1,1,1) at ang = 0: cos 0 = 1 gives tmp1 = 1,
                // sin 0 = 0 gives p = 0, so r = 1^(1/1) = 1; after inversion the point is (1, 0).
                double tmp1 = Math.Pow(Math.Abs((Math.Cos(m * ang / 4) / a)), n2);
                p = Math.Sin(m * ang / 4) / b;
                p = Math.Abs(p);
                p = Math.Pow(p, n3);
                // This is the sum raised to 1/n1; the superformula uses the reciprocal of that
                // value, taken below.
                r = Math.Pow(tmp1 + p, 1 / n1);

                // The zero check guards the 1/r inversion; such a point is placed at the origin
                // instead.
                if (Math.Abs(r) == 0)
                {
                    x = 0;
                    y = 0;
                }
                else
                {
                    r = 1 / r;

                    if(bSpiral)
                    {
                        // The extra factor e^(0.2·ang) grows with angle; at the end of the doubled
                        // sweep (ang = 4π, about 12.57) it is about 12.3, so the outer turn is far
                        // larger than the inner one.
                        r *= Math.Exp(0.2 * ang);
                    }

                    // 公式→直交座標変換 >>
                    x = r * Math.Cos(ang);
                    y = r * Math.Sin(ang);
                }

                // Points are stored in raw units; only ClampPoints brings them into the pad range.
                tmpLine.Add(new DSPDrawingPad.CurvePoint(new PointF((float)x, (float)y), 0));
            }
            return ClampPoints(tmpLine);
        }
    
        private List<DSPDrawingPad.CurvePoint> Lissajous23(double end)
        {
            // Lissajous takes the x frequency first and the y frequency second, so this call uses
            // 2 for x and 3 for y.
            return Lissajous(2, 3, end);
        }

        private List<DSPDrawingPad.CurvePoint> Lissajous32(double end)
        {
            return Lissajous(3, 2, end);
        }

        private List<DSPDrawingPad.CurvePoint> Lissajous35(double end)
        {
            return Lissajous(3, 5, end);
        }

        private List<DSPDrawingPad.CurvePoint> Lissajous37(double end)
        {
            return Lissajous(7, 3, end);
        }

        private List<DSPDrawingPad.CurvePoint> Lissajous85(double end)
        {
            return Lissajous(8, 5, end);
        }

        private List<DSPDrawingPad.CurvePoint> Lissajous(float a, float b, double end)
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // The loop includes end, so an end of 180 produces 181 points and 360 produces 361.
            for (double degree = 0; degree <= end; degree++)
            {
                // The 90 degree offset sets the starting phase; for Lissajous(2,3) the first point
                // is x = cos(π) = -1, y = sin(3π/2) = -1.
                double rad = DegreeToRadian(degree + 90);
                float x = (float)(Math.Cos(rad * a));
                float y = (float)(Math.Sin(rad * b));

                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, y), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> HourglassH()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // horizontal hourglass
            // x = 1 + sin(t)
            // y = cos(t/2)
            for (double degree = 0; degree <= 360 * 2; degree++)
            {
                // Over 0 to 720 degrees x = 1 + sin completes two cycles while y = cos(rad/2)
                // completes one, which traces the two lobes; with the 90 degree offset the first
                // point is (2, cos 45°) ≈ (2, 0.707).
                double rad = DegreeToRadian(degree + 90);
                float x = (float)(1 + Math.Sin(rad));
                float y = (float)(Math.Cos(rad / 2));

                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, y), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> HourglassV()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            for (double degree = 0; degree <= 360 * 2; degree++)
            {
                // Same formulas as HourglassH but without the 90 degree phase offset; the point is
                // built as (y, x), which turns the figure onto the vertical axis.
                double rad = DegreeToRadian(degree);
                float x = (float)(1 + Math.Sin(rad));
                float y = (float)(Math.Cos(rad / 2)); ;

                output.Add(new DSPDrawingPad.CurvePoint(new PointF(y, x), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> Hypotrochoid()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // With a=5 and b=3 the inner term turns at (a-b)/b = 2/3 of the outer rate, so three
            // full turns (1080 degrees) are needed before both terms return to their start and the
            // curve closes.
            for (double degree = 0; degree <= 360 * 3; degree++)
            {
                double rad = DegreeToRadian(degree);
                float a = 5, b = 3, d = 5;
                // At degree 0 this gives x = 2·1 + 5·1 = 7 and y = 0, the point farthest out on
                // the x axis.
                float x = (a - b) * (float)(Math.Cos(rad)) + d*(float)(Math.Cos((a - b) * rad / b));
                float y = (a - b) * (float)(Math.Sin(rad)) - d * (float)(Math.Sin((a - b) * rad / b));

                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, y), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> Circle()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // circle
            for (double degree = 0; degree <= 360*1; degree++)
            {
                double rad = DegreeToRadian(degree);
                // Centre (0.5, 0.5) with radius 0.5 already fills 0..1, and ClampPoints then pulls
                // it into 0.1..0.9; the first and last points both sit at (1, 0.5), so the circle
                // closes.
                float radius = 0.5f;
                float x = 0.5f + radius * (float)(Math.Cos(rad));
                float y = 0.5f + radius * (float)(Math.Sin(rad));


                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, y), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> ShapedSineH()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // Stepping by 4 degrees gives 91 points from 0 to 360.
            for (double degree = 0; degree <= 360 * 1; degree += 4)
            {
                double rad = DegreeToRadian(degree);

                // sin(rad/2) rises from 0 at 0 degrees to 1 at 180 and back to 0 at 360; cubing it
                // below keeps the ten oscillations of sin(10·rad) small near both ends and largest
                // in the middle.
                float amp = (float)Math.Sin(rad / 2);
                // x is left in degrees (0 to 360); ClampPoints rescales it, so the unit does not
                // matter.
                double x = degree;
                double y = Math.Sin(10 * rad) * amp * amp * amp;

                output.Add(new DSPDrawingPad.CurvePoint(new PointF((float)x, (float)y), 0));
            }
            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> ShapedSineV()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            for (double degree = 0; degree <= 360 * 1; degree += 4)
            {
                double rad = DegreeToRadian(degree);

                float amp = (float)Math.Sin(rad / 2);
                double x = degree;
                double y = Math.Sin(10 * rad) * amp * amp * amp;

                // Same curve as ShapedSineH with the coordinates swapped, so the oscillation runs
                // along the vertical axis.
                output.Add(new DSPDrawingPad.CurvePoint(new PointF((float)y, (float)x), 0));
            }
            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> LogarithmicSpiral()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // logarithmic spiral
            for (double degree = 0; degree <= 360; degree++)
            {
                // theta runs from π/2 to 5π/2, one full turn starting a quarter turn in.
                double theta = DegreeToRadian(degree + 90);
                // -- swap sin and cos in the formulas to "invert" the clockwise
                //    spiral into an anticlockwise one --
                // swap  x --> sin(t); y --> cos(t)
                double distance = 1;
                double a = 0.25;
                // r = e^(0.25·theta), so the radius grows from about 1.48 at the start to about
                // 7.12 at the end of the turn.
                double r = distance * Math.Pow(Math.E, a * theta);
                // PolarToRect measures the angle from the y axis (x uses sin, y uses cos), which
                // sets where the spiral starts and its winding direction.
                output.Add(new DSPDrawingPad.CurvePoint(PolarToRect(r, theta), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> ArchimedesSpiralHigh()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // Archimedes spiral
            for (double degree = 0; degree <= 360*4; degree += 10)
            {
                double theta = DegreeToRadian(degree);
                // -- swap sin and cos in the formulas to "invert" the clockwise
                //    spiral into an anticlockwise one --
                // swap  x --> sin(t); y --> cos(t)
                double a = 1;
                // The radius equals the angle in radians, so the curve starts at the origin (r =
                // 0) and each turn adds 2π to the radius.
                double r = a * theta;
                output.Add(new DSPDrawingPad.CurvePoint(PolarToRect(r, theta), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> ArchimedesSpiralLow()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // Archimedes spiral low
            for (double degree = 0; degree <= 360*2; degree += 20)
            {
                double theta = DegreeToRadian(degree);
                // -- swap sin and cos in the formulas to "invert" the clockwise
                //    spiral into an anticlockwise one --
                // swap  x --> sin(t); y --> cos(t)
                double a = 1;
                double r = a * theta;
                output.Add(new DSPDrawingPad.CurvePoint(PolarToRect(r, theta), 0));                
            }

            return ClampPoints(output);
        }

        // https://mathworld.wolfram.com/Trochoid.html
        private List<DSPDrawingPad.CurvePoint> Trochoid()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // trochoid
            for (double degree = -360; degree <= 360; degree++)
            {
                double t = DegreeToRadian(degree);
                double a = 1;
                // b is larger than a, so the traced point lies outside the rolling circle and each
                // turn forms a loop; at t = 0 the point is (0, 1 - 6) = (0, -5).
                double b = 6;
                double x = a * t - b * Math.Sin(t);
                double y = a - b * Math.Cos(t);

                output.Add(new DSPDrawingPad.CurvePoint(new PointF((float)x, (float)y), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> HorizontalLine()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // 51 points with x from 0 to 1 in steps of 0.02 and y fixed at 0.5; the list is
            // returned without ClampPoints, so it spans the full 0..1 width.
            for (uint i = 0; i <= 50; i++)
            {
                float x = (float)i / 50;
                float y = (float)0.5;

                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, y), 0));
            }

            return output;
        }

        private List<DSPDrawingPad.CurvePoint> VerticalLine()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // y steps by 0.1f from 0.1 while below 1; the steps are summed in float, so rounding
            // decides exactly which value is last.
            for (float i = 0.1f; i < 1; i += 0.1f)
            {
                float x = (float)0.5;
                float y = (float)i;

                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, y), 0));
            }
            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> DiagonalLine()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // 51 points from (0, 1) to (1, 0) along y = 1 - x; like HorizontalLine it is returned
            // unclamped, so it spans the full 0..1 range.
            for (uint i = 0; i <= 50; i++)
            {
                float x = (float)i / 50;
                float y = 1 - x;

                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, y), 0));
            }
            return output;
        }

        private List<DSPDrawingPad.CurvePoint> TriangleNoBase()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // triangle
            for (uint i = 0; i < 50; i++)
            {
                float x = 0.5f * (float)i / 50;
                // y = 1 - 2x falls from 1 at x = 0 to 0.02 at x = 0.49.
                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, 1 - x * 2), 0));
            }
            for (uint i = 0; i <= 50; i++)
            {
                float x = 0.5f + 0.5f * (float)i / 50;
                // y = 1 - (1 - x)·2 = 2x - 1 rises from 0 at x = 0.5 to 1 at x = 1, so the two
                // legs meet at (0.5, 0) with no segment joining the outer ends.
                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, 1 - (1 - x) * 2), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> SineWaveHorizontal()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // 0 to 3600 degrees in 30 degree steps gives 121 points and ten full cycles, with
            // twelve samples per cycle.
            for (double t = 0; t <= 240*15; t += 30)
            {
                double rad = DegreeToRadian(t);
                // x is the angle in degrees; ClampPoints rescales it into the pad range.
                double x = t;
                double y = Math.Sin(rad);
                output.Add(new DSPDrawingPad.CurvePoint(new PointF((float)x, (float)y), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> SineWaveHorizontalFadeIn()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            for (double t = 0; t <= 240*15; t += 30)
            {
                double rad = DegreeToRadian(t);
                double x = t;
                // Scaling by t² makes the amplitude grow with the square of the angle; because
                // ClampPoints divides by the overall range, the early cycles come out almost flat
                // and only the last few are clearly visible.
                double y = t*t * Math.Sin(rad);
                output.Add(new DSPDrawingPad.CurvePoint(new PointF((float)x, (float)y), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> SineWaveVertical()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            for (double t = 0; t <= 240*15; t += 30)
            {
                double rad = DegreeToRadian(t);
                double x = Math.Sin(rad);
                double y = t;
                // Same sampling as SineWaveHorizontal with the axes swapped, so the wave advances
                // along y.
                output.Add(new DSPDrawingPad.CurvePoint(new PointF((float)x, (float)y), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> SineWaveVerticalFadeIn()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            for (double t = 0; t <= 240*15; t += 30)
            {
                double rad = DegreeToRadian(t);
                double x = t*t * Math.Sin(rad);
                double y = t;
                // Same quadratic growth as SineWaveHorizontalFadeIn with the axes swapped.
                output.Add(new DSPDrawingPad.CurvePoint(new PointF((float)x, (float)y), 0));
            }

            return ClampPoints(output);
        }

        //半周期サイン波
        private List<DSPDrawingPad.CurvePoint> HalfSine()
        {
            int sampleNum = 100;
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            for (uint i = 0; i < sampleNum; i++)
            {
                // Dividing by sampleNum - 1 makes x run exactly from 0 to 1 over the 100 points.
                float x = ((float)i / (sampleNum - 1));
                // sin(π/2 + πx) equals cos(πx), so y falls from 1 at x = 0 to -1 at x = 1.
                float y = (float)(Math.Sin(Math.PI / 2 + (float)Math.PI * x));
                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, y), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> Sine()
        {
            int sampleNum = 100;//何個の点でグラフを描くか
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            for (uint i = 0; i < sampleNum; i++)
            {
                float x = ((float)i / (sampleNum - 1));
                // sin(π/2 + 2πx) equals cos(2πx): one full period, going from 1 down to -1 at x =
                // 0.5 and back to 1.
                float y = (float)(Math.Sin(Math.PI / 2 + (float)Math.PI * 2 * x));
                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, y), 0));
            }

            return ClampPoints(output);
        }

        // メキシカンハット関数
        private List<DSPDrawingPad.CurvePoint> MexicanHat()
        {
            int sampleNum = 100;//何個の点でグラフを描くか
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            for (uint i = 0; i < sampleNum; i++)
            {
                float x = ((float)i / (sampleNum - 1));
                // sin(3πx) covers one and a half periods, starting and ending at 0 with two peaks
                // and one trough between.
                float y = (float)(Math.Sin((float)Math.PI * 3f * x));
                output.Add(new DSPDrawingPad.CurvePoint(new PointF(x, y), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> ArcXCosYSin0to90()
        {
            // The helper stops one degree short of the sweep, so this quarter arc has 90 points
            // covering 0 to 89 degrees; ClampPoints then stretches it to fill the 0.1..0.9 box on
            // both axes.
            return ClampPoints(GetXCosYSinArc(0, 90));
        }

        private List<DSPDrawingPad.CurvePoint> ArcXCosYSin90to180()
        {
            return ClampPoints(GetXCosYSinArc(90, 90));
        }

        private List<DSPDrawingPad.CurvePoint> ArcXCosYSin180to270()
        {
            return ClampPoints(GetXCosYSinArc(180, 90));
        }

        private List<DSPDrawingPad.CurvePoint> ArcXCosYSin270to360()
        {
            return ClampPoints(GetXCosYSinArc(270, 90));
        }

        private List<DSPDrawingPad.CurvePoint> ArcXSinYCos0to90()
        {
            // The sin/cos order is swapped relative to the XCosYSin arcs, so at 0 degrees this arc
            // starts on the y axis at (0, 1) instead of at (1, 0).
            return ClampPoints(GetXSinYCosArc(0, 90));
        }

        private List<DSPDrawingPad.CurvePoint> ArcXSinYCos90to180()
        {
            return ClampPoints(GetXSinYCosArc(90, 90));
        }

        private List<DSPDrawingPad.CurvePoint> ArcXSinYCos180to270()
        {
            return ClampPoints(GetXSinYCosArc(180, 90));
        }

        private List<DSPDrawingPad.CurvePoint> ArcXSinYCos270to360()
        {
            return ClampPoints(GetXSinYCosArc(270, 90));
        }

        private List<DSPDrawingPad.CurvePoint> SemicircleXCosYSinStart0()
        {
            // The half circle covers 0 to 179 degrees, bulging toward high y, and is clamped
            // before inversion, so its y values are already in 0.1..0.9.
            var output = ClampPoints(GetXCosYSinArc(0, 180));
            // Flipping with 1 - y maps 0.9 to 0.1 and 0.1 to 0.9, so the arc is mirrored
            // vertically and stays inside the clamped range.
            return InvertCurveY(output);
        }

        private List<DSPDrawingPad.CurvePoint> SemicircleXCosYSinStart90()
        {
            return ClampPoints(GetXCosYSinArc(90, 180));
        }

        private List<DSPDrawingPad.CurvePoint> SemicircleXCosYSinStart180()
        {
            return ClampPoints(GetXCosYSinArc(180, 180));
        }

        private List<DSPDrawingPad.CurvePoint> SemicircleXCosYSinStart270()
        {
            return ClampPoints(GetXCosYSinArc(270, 180));
        }

        private List<DSPDrawingPad.CurvePoint> SemicircleXSinYCosStart0()
        {
            return ClampPoints(GetXSinYCosArc(0, 180));
        }

        private List<DSPDrawingPad.CurvePoint> SemicircleXSinYCosStart90()
        {
            return ClampPoints(GetXSinYCosArc(90, 180));
        }

        private List<DSPDrawingPad.CurvePoint> SemicircleXSinYCosStart180()
        {
            return ClampPoints(GetXSinYCosArc(180, 180));
        }

        private List<DSPDrawingPad.CurvePoint> SemicircleXSinYCosStart270()
        {
            return ClampPoints(GetXSinYCosArc(270, 180));
        }

        private List<DSPDrawingPad.CurvePoint> LituceIn()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // lituus spiral (clockwise)

            for (double c = 1; c <= 360; c++)
            {
                double t = DegreeToRadian(c);
                double r = 1 / (Math.Sqrt((double)t));
                output.Add(new DSPDrawingPad.CurvePoint(PolarToRect(r, t), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> LituceOut()
        {
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            // reverse lituus spiral (counter-clockwise)

            for (double c = 360; c >= 1; c--)
            {
                double t = DegreeToRadian(c);
                double r = 1 / (Math.Sqrt((double)t));
                output.Add(new DSPDrawingPad.CurvePoint(PolarToRect(r, t), 0));
            }

            return ClampPoints(output);
        }

        private List<DSPDrawingPad.CurvePoint> GetXCosYSinArc(double startDegAngle, double sweepAngle)
        {
            List<DSPDrawingPad.CurvePoint> arcCurve = new List<DSPDrawingPad.CurvePoint>();
            // The condition is strictly less than start + sweep with 1 degree steps, so the end
            // angle itself is never included; a sweep of 90 gives exactly 90 points.
            for (double t = startDegAngle; t < startDegAngle + sweepAngle; t++)
            {
                double rad = DegreeToRadian(t);
                double x = Math.Cos(rad);
                double y = Math.Sin(rad);
                // Points are built on the unit circle (radius 1), and callers rely on ClampPoints
                // to rescale them.
                arcCurve.Add(new DSPDrawingPad.CurvePoint(new PointF((float)x, (float)y), 0));
            }
            return arcCurve;
        }

        private List<DSPDrawingPad.CurvePoint> GetXSinYCosArc(double startDegAngle, double sweepAngle)
        {
            List<DSPDrawingPad.CurvePoint> arcCurve = new List<DSPDrawingPad.CurvePoint>();
            for (double t = startDegAngle; t < startDegAngle + sweepAngle; t++)
            {
                double rad = DegreeToRadian(t);
                double x = Math.Sin(rad);
                double y = Math.Cos(rad);
                arcCurve.Add(new DSPDrawingPad.CurvePoint(new PointF((float)x, (float)y), 0));
            }
            return arcCurve;
        }

        private double DegreeToRadian(double degree)
        {
            // Divides before multiplying by π; for example 90 degrees gives 90/180·π = π/2.
            return degree / 180 * Math.PI;
        }

        // minor mod to make PolarToRect reversible
        private PointF PolarToRect(double radius, double radian, bool swapXandY = false)
        {
            // simple equations for converting polar to cartesian coordinates
            double x = radius * Math.Sin(radian);
            // x uses sin and y uses cos, so the angle is measured from the positive y axis: radian
            // 0 gives (0, radius) and π/2 gives (radius, 0).
            double y = radius * Math.Cos(radian);

            if (!swapXandY)
            {
                return new PointF((float)x, (float)y);
            }
            else
            {
                // With swapXandY the result is (radius·cos, radius·sin), the usual x-axis-based
                // polar form.
                return new PointF((float)y, (float)x);
            }
        }

        private List<DSPDrawingPad.CurvePoint> InvertCurveY(
            List<DSPDrawingPad.CurvePoint> points)
        {
            // Builds a new list and keeps each point's Samples, so it can be applied before or
            // after timing; the input list is left unchanged.
            List<DSPDrawingPad.CurvePoint> output = new List<DSPDrawingPad.CurvePoint>();
            foreach (var point in points)
            {
                // 1 - y mirrors about y = 0.5, which keeps values that are already inside 0..1
                // inside 0..1.
                output.Add(new DSPDrawingPad.CurvePoint(new PointF(point.Point.X, 1 - point.Point.Y), point.Samples));
            }
            return output;
        }

        private List<DSPDrawingPad.CurvePoint> ClampPoints(
            List<DSPDrawingPad.CurvePoint> points)
        {
            // Points are rebuilt with Samples set to 0, so any timing on the input is lost, and
            // AssignSpeed has to run on the clamped result. On an empty list the LINQ Min call
            // below throws InvalidOperationException.
            List<DSPDrawingPad.CurvePoint> outPoints = new List<DSPDrawingPad.CurvePoint>();
            // Bounds are found separately for x and y, so each axis is fitted to the target range
            // on its own and the curve's width-to-height ratio is not kept.
            var minX = points.Min(p => (float)p.Point.X);
            var maxX = points.Max(p => (float)p.Point.X);
            var minY = points.Min(p => (float)p.Point.Y);
            var maxY = points.Max(p => (float)p.Point.Y);

            foreach (var point in points)
            {
                // Each coordinate is passed to Remap with its axis bounds and the target range 0.1
                // to 0.9, which leaves a margin inside the 0..1 pad area.
                var remappedX = (float)GameSynth.MathUtils.Remap(point.Point.X,
                    minX, maxX,
                    0.1, 0.9);
                var remappedY = (float)GameSynth.MathUtils.Remap(point.Point.Y,
                    minY, maxY,
                    0.1, 0.9);

                outPoints.Add(new DSPDrawingPad.CurvePoint(new PointF(remappedX, remappedY), 0));
            }

            return outPoints;
        }
    }
}
