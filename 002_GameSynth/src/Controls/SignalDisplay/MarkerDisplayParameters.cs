/*
 * Holds the style settings for drawing markers: the label font's name, size and style, where the
 * label goes and whether it is shown, and the marker and label colors. Each property reads or
 * writes its backing field directly with no checks. The defaults come from the field initializers.
 */
using System.Drawing;

namespace GameSynth.Controls.SignalDisplay
{
    public class MarkerDisplayParameters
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

        public MarkerLabelPosition LabelPosition
        {
            get { return m_labelPosition; }
            set { m_labelPosition = value; }
        }

        public bool DisplayLabel
        {
            get { return m_bDisplayLabel; }
            set { m_bDisplayLabel = value; }
        }

        public Color MarkerColor
        {
            get { return m_markerColor; }
            set { m_markerColor = value; }
        }

        public Color LabelColor
        {
            get { return m_labelColor; }
            set { m_labelColor = value; }
        }
        #endregion

        #region Members
        private bool            m_bDisplayLabel = true;
        private string          m_fontName = "Arial";
        /// <summary>
        /// The type is ushort, so a negative size cannot be stored, but zero is accepted.
        /// </summary>
        private ushort          m_fontSize = 10;
        /// <summary>
        /// This field has no initializer, so the position starts as TopLeft, the first enum value.
        /// </summary>
        private MarkerLabelPosition m_labelPosition;
        private Color           m_labelColor = Color.Yellow;
        private Color           m_markerColor = Color.Red;
        /// <summary>
        /// This field starts at the zero value of FontStyle, which is Regular.
        /// </summary>
        private FontStyle       m_fontStyle;
        #endregion

        public enum MarkerLabelPosition
        {
            TopLeft,
            BottomLeft
        }
    }
}
