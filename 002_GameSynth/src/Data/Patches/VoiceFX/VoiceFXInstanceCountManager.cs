using System.Collections.Generic;

namespace GameSynth.Data.Patches.VoiceFX
{
    /// <summary>
    /// Hands out per-name instance numbers, used to give effects of the same name distinct orders.
    /// </summary>
    public class VoiceFXInstanceCountManager
    {
        /// <summary>
        /// The shared instance starts as null and has to be assigned before use.
        /// </summary>
        static public VoiceFXInstanceCountManager Instance = null;
        private Dictionary<string, uint> m_countDictionary = null;

        public VoiceFXInstanceCountManager()
        {
            m_countDictionary = new Dictionary<string, uint>();
        }

        //return is previous count,
        //i.e. uint i = DoInstance("A") => i = 0; --> means make up to now make order 0
        //Thus, the order is increased after then, 
        //i.e "A1", "A2"....
        public uint GetInstanceCount(string name)
        {
            // The first call for a name returns 0 and stores 1; later calls return the stored
            // count and then increment it, giving 0, 1, 2 for "A".
            if(!m_countDictionary.ContainsKey(name))
            {
                m_countDictionary.Add(name, 1);
                return 0;
            }
            else
            {
                return m_countDictionary[name]++;
            }
        }
    }
}
