/*
 * Holds the playhead's drawing settings: an offset, a color that defaults to red and a weight that
 * defaults to 1, all stored without validation.
 */
using System.Drawing;

namespace GameSynth.Controls.SignalDisplay
{
    public class PlayheadDisplayParameters
    {
        #region Properties
        public uint PlayheadOffset
        {
            get { return m_playheadOffset; }
            set { m_playheadOffset = value; }
        }

        public Color PlayheadColor
        {
            get { return m_playheadColor; }
            set { m_playheadColor = value; }
        }

        public uint PlayheadWeight
        {
            get { return m_playheadWeight; }
            set { m_playheadWeight = value; }
        }

        #endregion

        #region Members
        /// <summary>
        /// This field has no initializer, so the offset starts at 0.
        /// </summary>
        private uint m_playheadOffset;
        private Color m_playheadColor = Color.Red;
        private uint m_playheadWeight = 1;
        #endregion
    }
}
