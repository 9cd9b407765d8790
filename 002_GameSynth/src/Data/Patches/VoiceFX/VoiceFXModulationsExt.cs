/*
 * Gives each modulation source a fixed display colour and draws it as a small outlined dot on a
 * Windows Forms paint surface. GetColor does the lookup, and DrawDot fills a circle in that colour
 * and outlines it in black.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Data.Patches.VoiceFX
{
    public static class VoiceFXModulationsExt
    {
        /// <summary>
        /// Default width and height of a dot, in pixels.
        /// </summary>
        public const int SIZE_OF_DOT = 14;

        /// <summary>
        /// Black serves as both the None colour and the outline of every dot, so a None dot draws
        /// as solid black.
        /// </summary>
        private static readonly Color COLOR_OF_NONE = Color.FromArgb(0, 0, 0);
        private static readonly Color COLOR_OF_LFO_1 = Color.FromArgb(236, 57, 131);
        private static readonly Color COLOR_OF_LFO_2 = Color.FromArgb(187, 77, 219);
        private static readonly Color COLOR_OF_ENVELOPE_1 = Color.FromArgb(110, 192, 190);
        private static readonly Color COLOR_OF_ENVELOPE_2 = Color.FromArgb(67, 111, 195);
        private static readonly Color COLOR_OF_SKETCH_PAD_X = Color.FromArgb(242, 230, 125);
        private static readonly Color COLOR_OF_SKETCH_PAD_Y = Color.FromArgb(156, 195, 64);
        private static readonly Color COLOR_OF_SKETCH_PAD_PRESSURE = Color.FromArgb(54, 154, 51);
        private static readonly Color COLOR_OF_AMPLITUDE = Color.FromArgb(216, 216, 216);
        private static readonly Color COLOR_OF_PITCH = Color.FromArgb(252, 131, 0);
        private static readonly Color COLOR_OF_NOISINESS = Color.FromArgb(185, 81, 0);

        public static Color GetColor(this VoiceFXParameter.Modulations me)
        {
            // Transparent is returned only for values outside the named members, such as an
            // out-of-range integer cast to the enum; each of the eleven named members has its own
            // case.
            Color c = Color.Transparent;
            switch (me)
            {
                case VoiceFXParameter.Modulations.Amplitude:
                    c = COLOR_OF_AMPLITUDE;
                    break;
                case VoiceFXParameter.Modulations.Envelope1:
                    c = COLOR_OF_ENVELOPE_1;
                    break;
                case VoiceFXParameter.Modulations.Envelope2:
                    c = COLOR_OF_ENVELOPE_2;
                    break;
                case VoiceFXParameter.Modulations.LFO1:
                    c = COLOR_OF_LFO_1;
                    break;
                case VoiceFXParameter.Modulations.LFO2:
                    c = COLOR_OF_LFO_2;
                    break;
                case VoiceFXParameter.Modulations.Noisiness:
                    c = COLOR_OF_NOISINESS;
                    break;
                case VoiceFXParameter.Modulations.None:
                    c = COLOR_OF_NONE;
                    break;
                case VoiceFXParameter.Modulations.Pitch:
                    c = COLOR_OF_PITCH;
                    break;
                case VoiceFXParameter.Modulations.SketchPad_Pressure:
                    c = COLOR_OF_SKETCH_PAD_PRESSURE;
                    break;
                case VoiceFXParameter.Modulations.SketchPad_X:
                    c = COLOR_OF_SKETCH_PAD_X;
                    break;
                case VoiceFXParameter.Modulations.SketchPad_Y:
                    c = COLOR_OF_SKETCH_PAD_Y;
                    break;
            }
            return c;
        }

        /// <summary>
        /// location is the top-left corner of a dotSize × dotSize square that bounds the circle.
        /// The SmoothingMode change stays on the caller's Graphics for the rest of the paint.
        /// </summary>
        public static void DrawDot(this VoiceFXParameter.Modulations me, PaintEventArgs e, Point location, int dotSize = SIZE_OF_DOT)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Rectangle rect = new Rectangle(location, new Size(dotSize, dotSize));

            // fill
            using (SolidBrush brush = new SolidBrush(me.GetColor()))
            {
                e.Graphics.FillEllipse(brush, rect);
            }
            // border
            using (Pen pen = new Pen(VoiceFXModulationsExt.COLOR_OF_NONE, 1))
            {
                // The outline is drawn after the fill so the 1-pixel border sits on top of the
                // colour edge.
                e.Graphics.DrawEllipse(pen, rect);
            }
        }
    }
}
