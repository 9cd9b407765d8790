/*
 * Describes a routing from one bus to another bus named by SendDestination, with a level and a
 * pre- or post-fader mode. Mixer compares SendDestination with bus names to block duplicate and
 * cyclic sends.
 */
namespace GameSynth.Data.Mixing
{
    public class Send
    {
        private string m_destination = "";
        private float m_level;

        public enum Modes
        {
            PreFader,
            PostFader
        }

        private Modes m_mode;

        public Send()
        {
        }

        public string SendDestination
        {
            get { return m_destination; }
            set { m_destination = value; }
        }
        public float SendLevel
        {
            get { return m_level; }
            set { m_level = value; }
        }
        public Modes Mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }
    }
}
