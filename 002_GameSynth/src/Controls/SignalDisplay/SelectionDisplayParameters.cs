/*
 * Holds the style settings for drawing selections: whether borders are shown, a pair of signal
 * colors, a pair of background colors, an edge color and a border color. Each property passes
 * straight through to its field, and the field initializers supply the defaults.
 */
using System.Drawing;

namespace GameSynth.Controls.SignalDisplay
{
    public class SelectionDisplayParameters
    {
        #region Properties
        public bool DisplayBorders
        {
            get { return m_bDisplayBorders; }
            set { m_bDisplayBorders = value; }
        }

        public Color SignalColor1
        {
            get { return m_signalColor1; }
            set { m_signalColor1 = value; }
        }

        public Color SignalColor2
        {
            get { return m_signalColor2; }
            set { m_signalColor2 = value; }
        }

        public Color EdgeColor
        {
            get { return m_edgeColor; }
            set { m_edgeColor = value; }
        }

        public Color BackColor1
        {
            get { return m_backColor1; }
            set { m_backColor1 = value; }
        }

        public Color BackColor2
        {
            get { return m_backColor2; }
            set { m_backColor2 = value; }
        }

        public Color BorderColor
        {
            get { return m_borderColor; }
            set { m_borderColor = value; }
        }
        #endregion

        #region Members
        /// <summary>
        /// This starts true, so borders are on by default.
        /// </summary>
        private bool m_bDisplayBorders = true;
        /// <summary>
        /// These color defaults are the same as those in RegionDisplayParameters.
        /// </summary>
        private Color m_signalColor1    = Color.Goldenrod;
        private Color m_signalColor2    = Color.Orange;
        private Color m_edgeColor       = Color.Black;
        private Color m_backColor1      = Color.DarkRed;
        private Color m_backColor2      = Color.Gold;
        private Color m_borderColor     = Color.Red;
        #endregion
    }
}
