/*
 * Holds the shared palette as static ARGB colors, every one fully opaque, that the user interface
 * draws with. The splash screen clears its background with SplashBackground and draws the quote
 * author in SectionText.
 */
using System.Drawing;

namespace DSP_SciFi
{
    /// <summary>
    /// The constructor does nothing, because every color is a static field read without an
    /// instance.
    /// </summary>
    public class SFColors
    {
        public SFColors()
        {
        }

        public static Color SectionLine = Color.FromArgb(255, 222, 222, 222); //line that divides the patch sections

        public static Color SectionText = Color.FromArgb(255, 160, 160, 160); //unselected category/patch sections
        public static Color SelectedSectionText = Color.FromArgb(255, 37, 37, 37); //selected category/patch sections
        public static Color ButtonText = Color.FromArgb(255, 160, 160, 160);

        public static Color CategoryText = Color.FromArgb(255, 255, 255, 255); //the category name in patch page

        public static Color NormalText = Color.FromArgb(255, 37, 37, 37);

        public static Color SliderFull = Color.FromArgb(255, 37, 37, 37);
        public static Color SliderEmpty = Color.FromArgb(255, 233, 233, 233);
        /// <summary>
        /// Slider colors for the filled part, the empty track and the randomization range band.
        /// </summary>
        public static Color SliderRange = Color.FromArgb(255, 204, 132, 123);

        public static Color SplashBackground = Color.FromArgb(255, 37, 37, 37);

        //Other
        public static Color Orange = Color.FromArgb(255, 231, 144, 45);

    }
}
