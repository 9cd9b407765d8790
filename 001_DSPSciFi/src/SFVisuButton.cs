using System.Drawing.Drawing2D;

namespace DSP_SciFi
{
    /// <summary>
    /// One of the visualizer type buttons: a filled shape drawn by the main form, orange when
    /// selected.
    /// </summary>
    public class SFVisuButton
    {
        /// <summary>
        /// On and Off are the initial states given by the visualizer; they draw as Selected and
        /// Normal.
        /// </summary>
        public enum State
        {
            Normal,
            Selected,
            On = Selected,
            Off = Normal
        }

        private State m_state = State.Normal;
        private GraphicsPath m_clickZone = null;

        public State ButtonState
        {
            get { return m_state; }
            set { m_state = value; }
        }

        public GraphicsPath ClickZone
        {
            get { return m_clickZone; }
            set { m_clickZone = value; }
        }

        public SFVisuButton()
        {
        }
    }
}
