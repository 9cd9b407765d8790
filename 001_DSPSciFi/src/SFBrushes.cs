/*
 * Static solid brushes for painting enum buttons, sound lines and sliders. They are created once,
 * when the class is first used, and drawing code reuses them instead of allocating its own.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DSP_SciFi
{
    public class SFBrushes
    {
        public static SolidBrush EnumText = new SolidBrush(Color.FromArgb(37, 37, 37));
        public static SolidBrush EnumButton = new SolidBrush(Color.FromArgb(233, 233, 233));
        public static SolidBrush EnumButtonSelected = new SolidBrush(Color.FromArgb(204, 132, 123));
        public static SolidBrush EnumTextSelected = new SolidBrush(Color.FromArgb(255, 255, 255));

        /// <summary>
        /// Alpha 25 of 255 makes this black about 10% opaque, so the line only darkens what lies
        /// beneath it.
        /// </summary>
        public static SolidBrush SoundLine = new SolidBrush(Color.FromArgb(25, 0, 0, 0));

        public static SolidBrush SliderFull = new SolidBrush(Color.FromArgb(37, 37, 37));
        public static SolidBrush SliderEmpty = new SolidBrush(Color.FromArgb(233, 233, 233));
        public static SolidBrush SliderRange = new SolidBrush(Color.FromArgb(204, 132, 123));
    }
}
