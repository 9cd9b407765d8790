/*
 * Carries one named color scheme: the preset key, two background colors with a gradient angle, an
 * edge color and two wave colors. SignalDisplayParameters keeps a list of these and copies their
 * values into its own properties when a preset is applied. The class has no access modifier, so it
 * is internal to its assembly.
 */
using System.Drawing;

namespace GameSynth.Controls.SignalDisplay
{
    /// <summary>
    /// A class encapsulating a stylistic preset.
    /// </summary>
    class SignalDisplayPreset
    {
        // Properties
        #region Properties
        public SignalDisplayParameters.Preset Preset { get; set; }
        public Color BackgroundColor1 { get; set; }
        public Color BackgroundColor2 { get; set; }
        public float GradientAngle { get; set; }
        public Color EdgeColor { get; set; }
        public Color WaveColor1 { get; set; }
        public Color WaveColor2 { get; set; }
        #endregion

        // Constructors
        #region Constructors
        public SignalDisplayPreset(SignalDisplayPreset copy)
        {
            // Copies each property from the source. Color is a struct, so later changes to the
            // source do not affect this copy.
            Preset = copy.Preset;
            BackgroundColor1 = copy.BackgroundColor1;
            BackgroundColor2 = copy.BackgroundColor2;
            EdgeColor = copy.EdgeColor;
            GradientAngle = copy.GradientAngle;
            WaveColor1 = copy.WaveColor1;
            WaveColor2 = copy.WaveColor2;
        }
        /// <summary>
        /// The parameter order puts the gradient angle last, after the two wave colors, so callers
        /// must match this order rather than the order of the properties.
        /// </summary>
        public SignalDisplayPreset(SignalDisplayParameters.Preset preset, Color background1, 
            Color background2, Color edgeColor, 
            Color waveColor1, Color waveColor2, float gradientAngle)
        {
            Preset = preset;
            BackgroundColor1 = background1;
            BackgroundColor2 = background2;
            EdgeColor = edgeColor;
            GradientAngle = gradientAngle;
            WaveColor1 = waveColor1;
            WaveColor2 = waveColor2;
        }

        #endregion
    }
}
