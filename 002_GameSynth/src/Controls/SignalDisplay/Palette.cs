using System;
using System.Drawing;

namespace GameSynth.Controls.SignalDisplay
{
    /// <summary>
    /// Colour ramps for drawing a feature value of 0 to 1.
    /// </summary>
    public enum Palettes
    {
        BlackGrayYellow
    }

    /// <summary>
    /// Maps a feature value of 0 to 1 onto the colour ramp of a palette; values outside are
    /// clamped.
    /// </summary>
    public class Palette
    {
        private readonly Color[] m_colors;

        public Palette(Palettes palette)
        {
            switch (palette)
            {
                default:
                    m_colors = new Color[] { Color.Black, Color.Gray, Color.Yellow };
                    break;
            }
        }

        public Color GetColor(float value)
        {
            if (float.IsNaN(value))
                value = 0;
            value = Math.Max(0, Math.Min(1, value));

            float position = value * (m_colors.Length - 1);
            int index = Math.Min((int)position, m_colors.Length - 2);
            float t = position - index;
            return GUIUtils.ColorLerp(m_colors[index], m_colors[index + 1], t);
        }
    }
}
