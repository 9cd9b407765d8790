using System.Drawing;

namespace GameSynth
{
    /// <summary>
    /// Shared colours of the dark theme read by forms and panels.
    /// </summary>
    public static class Colors
    {
        // Standard text boxes: background and the frame drawn around them.
        public static readonly Color COLOR_TEXT_BOX_BACK = Color.FromArgb(35, 36, 46);
        public static readonly Color COLOR_TEXT_BOX_FRAME = Color.FromArgb(33, 33, 33);

        // Background of panels on the form background, and their thin lines.
        public static readonly Color PanelBackground = Color.FromArgb(72, 75, 78);
        public static readonly Color GreyLine = Color.FromArgb(108, 109, 111);
        public static readonly Color CommandPanelUnderLine = Color.FromArgb(33, 33, 33);
    }
}
