/*
 * Holds one mixer channel: a name, level, mute and solo flags, the sends that route it to other
 * buses by name, and its effects. Mixer finds buses and send destinations by Name, and only
 * Mixer.RenameBus checks that a new name is unused; setting Name here directly skips that check.
 */
using System.Collections.Generic;

namespace GameSynth.Data.Mixing
{
    public class Bus
    {
        private string m_name = "";

        private float m_level;

        private bool m_bMute;
        private bool m_bSolo;

        private List<Send> m_sends = new List<Send>();
        private List<Effect> m_effects = new List<Effect>();

        public Bus() { }
        public Bus(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public float Level
        {
            get { return m_level; }
            set { m_level = value; }
        }
        public bool Mute
        {
            get { return m_bMute; }
            set { m_bMute = value; }
        }
        public bool Solo
        {
            get { return m_bSolo; }
            set { m_bSolo = value; }
        }
        public List<Send> Sends
        {
            get { return m_sends; }
            set { m_sends = value; }
        }
        public List<Effect> Effects
        {
            get { return m_effects; }
            set { m_effects = value; }
        }
    }
}
