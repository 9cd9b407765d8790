/*
 * Shared static SolidBrush instances for enum buttons, sound lines and sliders, each created once
 * when the class is first used. Every colour is opaque except SoundLine, which is black at alpha
 * 25 out of 255. The empty constructor adds nothing, because every member is static.
 */
using System;
using System.Drawing;

namespace DSP_Motion
{
    public class MOBrushes
    {
        public MOBrushes()
        {
        }
        
        // Enum Text
        public static SolidBrush EnumText = new SolidBrush(Color.FromArgb(31, 31, 33));
        public static SolidBrush EnumButton = new SolidBrush(Color.FromArgb(59, 63, 78));
        
        public static SolidBrush EnumButtonSelected = new SolidBrush(Color.FromArgb(216, 126, 73));
        public static SolidBrush EnumTextSelected = new SolidBrush(Color.FromArgb(255, 255, 255));

        // Sound Lines
        public static SolidBrush SoundLine = new SolidBrush(Color.FromArgb(25, 0, 0, 0));
        public static SolidBrush SliderFull = new SolidBrush(Color.FromArgb(59, 59, 61));
        public static SolidBrush SliderEmpty = new SolidBrush(Color.FromArgb(31, 31, 33));
        public static SolidBrush SliderRange = new SolidBrush(Color.FromArgb(226, 132, 53));
        
    }
}
