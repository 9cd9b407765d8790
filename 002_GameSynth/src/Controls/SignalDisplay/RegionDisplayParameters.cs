/*
 * Holds the style settings for drawing regions: the label font and its position, whether labels
 * and borders are shown, and pairs of signal and background colors plus edge, border and label
 * colors. Each property passes straight through to its field, so any assigned value is kept as
 * given. The defaults come from the field initializers. The border and color members, and their
 * defaults, are the same as those of SelectionDisplayParameters, with the label options added.
 */
using System.Drawing;

namespace GameSynth.Controls.SignalDisplay
{
    public class RegionDisplayParameters
    {
        #region Properties
		public string FontName
        {
            get { return m_fontName; }
            set { m_fontName = value; }
        }

        public ushort FontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { m_fontStyle = value; }
        }

        public RegionLabelPosition LabelPosition
        {
            get { return m_labelPosition; }
            set { m_labelPosition = value; }
        }

        public bool DisplayLabel
        {
            get { return m_bDisplayLabel; }
            set { m_bDisplayLabel = value; }
        }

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

        public Color LabelColor
        {
            get { return m_labelColor; }
            set { m_labelColor = value; }
        }
        #endregion

        #region Members
        private bool m_bDisplayLabel = true;
        private bool m_bDisplayBorders = true;
        private string m_fontName = "Arial";
        private ushort m_fontSize = 10;
        /// <summary>
        /// This field has no initializer, so the label position starts as TopLeft, the first enum
        /// value.
        /// </summary>
        private RegionLabelPosition m_labelPosition;
        private Color m_labelColor = Color.Yellow;
        /// <summary>
        /// Signal and background colors come in numbered pairs, like the SignalColor1/2 and
        /// BackColor1/2 properties of SignalDisplayParameters.
        /// </summary>
        private Color m_signalColor1    = Color.Goldenrod;
        private Color m_signalColor2    = Color.Orange;
        private Color m_edgeColor       = Color.Black;
        private Color m_backColor1      = Color.DarkRed;
        private Color m_backColor2      = Color.Gold;
        private Color m_borderColor     = Color.Red;
        /// <summary>
        /// This field starts at the zero value of FontStyle, which is Regular.
        /// </summary>
        private FontStyle m_fontStyle;
        #endregion

        /// <summary>
        /// This enum is a separate type from MarkerLabelPosition, even though both have the same
        /// members, so values of one cannot be assigned to the other without a cast.
        /// </summary>
        public enum RegionLabelPosition
        {
            TopLeft,
            BottomLeft
        }

    }
}
