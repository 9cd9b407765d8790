using System.Drawing;

namespace GameSynth.Controls.Mixing
{
    /// <summary>
    /// The mixer window's colours that its bus panels and send cells draw with.
    /// </summary>
    public class MixerForm : GameSynthFormBase
    {
        /// <summary>
        /// Fill of the value part of the level sliders and send knobs.
        /// </summary>
        public static readonly Color COLOR_OF_SLIDER_VALUE = Color.FromArgb(252, 255, 6);

        /// <summary>
        /// Back colour of the selected bus panel.
        /// </summary>
        public static readonly Color SelectedBackColor = Color.FromArgb(101, 108, 110);
    }
}
