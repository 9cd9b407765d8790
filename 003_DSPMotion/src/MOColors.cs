/*
 * Static palette of named Color values; FromArgb with three arguments gives fully opaque colours.
 * The Sounds dictionary maps sixteen category names to colours with the default case-sensitive
 * comparer, so indexing with "air" or an unlisted name throws KeyNotFoundException, which
 * TryGetValue avoids. The fields are neither readonly nor const, so assigning one changes it for
 * every later reader.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DSP_Motion
{
    public class MOColors
    {
        public MOColors()
        {
        }
        
        public static Color SectionLine = Color.FromArgb(71, 67, 64);
        public static Color SectionText = Color.FromArgb(120, 120, 120);
        public static Color SelectedSectionText = Color.FromArgb(255, 255, 255);
        public static Color ButtonText = Color.FromArgb(160, 160, 160); 

        public static Color SoundName = Color.FromArgb(167, 167, 167);
        public static Color SoundFirstLetter = Color.FromArgb(255, 82, 0);

        public static Color CategoryName = Color.FromArgb(167, 167, 167);
        public static Color ParameterText = Color.FromArgb(167, 167, 167);
        public static Color NormalText = Color.FromArgb(127, 127, 127);

        /// <summary>
        /// Differs from the MOBrushes.SliderEmpty brush colour: here it is (32, 35, 44), there (31,
        /// 31, 33).
        /// </summary>
        public static Color SliderEmpty = Color.FromArgb(32, 35, 44);
        public static Color SliderLine = Color.FromArgb(91, 94, 104);
        
        public static Color SplashBackground = Color.FromArgb(37, 37, 37);

        
        /// <summary>
        /// Close to, but not equal to, MOBrushes.SliderRange: (231, 144, 45) here against (226,
        /// 132, 53) there.
        /// </summary>
        public static Color Orange = Color.FromArgb(231, 144, 45);

        // Sound categories
        public static Dictionary<string, Color> Sounds = new Dictionary<string, Color>() {
            { "Air", Color.FromArgb(73, 153, 176) },
            { "Fire", Color.FromArgb(218, 85, 92) },
            { "Metal", Color.FromArgb(142, 146, 158) },
            { "Paper", Color.FromArgb(165, 152, 152) },
            { "Rubber", Color.FromArgb(146, 146, 105) },
            { "Water", Color.FromArgb(75, 127, 210) },
            { "Wood", Color.FromArgb(147, 124, 120) },
            { "Machine", Color.FromArgb(118, 123, 127) },
            { "Organic", Color.FromArgb(155, 118, 111) },
            { "Electric", Color.FromArgb(214, 178, 84) },
            { "Synthetic", Color.FromArgb(72, 127, 152) },
            { "Granular", Color.FromArgb(127, 111, 166) },
            { "Animal", Color.FromArgb(194, 97, 105) },
            { "Mineral", Color.FromArgb(108, 143, 166) },
            { "Vegetal", Color.FromArgb(108, 171, 155) },
            { "Musical", Color.FromArgb(159, 87, 194) },
        };
    }
}
