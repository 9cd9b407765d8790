/*
 * Base for modules that run several Voice objects at once, capped by the Polyphony parameter.
 * StartVoice adds a voice within that cap. Process sums all active voices into one sample and
 * prunes finished ones, and StopAllVoices drops them all.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.Data.Patches.Modular
{
    abstract class PolyphonicModule : Module
    {
        private List<Voice> m_voices = new List<Voice>();

        public uint NumberOfPlayingVoices
        {
            get { return (uint)m_voices.Count; }
        }

        /// <summary>
        /// The stored value is cast to float and then to uint.
        /// </summary>
        public uint Polyphony
        {
            get { return (uint)(float)m_parameters["Polyphony"].Value; }
        }
        
        public uint Priority
        {
            get { return Convert.ToUInt32(m_parameters["Priority"].Value.ToString()); }
        }

        public PolyphonicModule()
        {		
            // CreateParameterNameList skips Polyphony and Priority; WriteBinaryData writes them
            // after the other parameters.
            m_parameters.Add("Polyphony", new NumberParameter("Polyphony", "Max number of simultaneous voices", "", 10, 1, 100, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Priority", new EnumParameter("Priority", "Priority behaviour", "", 0, new string[] { "Oldest", "Newest" }, Parameter.NoFlags));
        }

        public T StartVoice<T>() where T : Voice, new()
        {
            // When the voice list is full, Priority 0 (Oldest) refuses the new voice and returns
            // null. Otherwise the oldest voice, at index 0, is dropped to make room.
            if (m_voices.Count == (uint)(float)m_parameters["Polyphony"].Value)
            {
                if (m_parameters["Priority"].Value.ToString() == "0")
                {
                    return null;
                }

                m_voices.RemoveAt(0);
            }

            T newVoice = new T();
            newVoice.Init();
            m_voices.Add(newVoice);

            return newVoice;
        }
        
        public float Process(out bool bFinishedVoice)
        {
            // remove finished voices
            bFinishedVoice = false;

            float output = 0;
            // All voices are summed before any are removed, so a voice that finishes on this
            // sample still contributes to it.
            foreach (Voice voice in m_voices)
            {
                output += voice.Process();
            }

            for (int i = 0; i < m_voices.Count; )
            {
                // The index advances only when nothing is removed, so the voice shifted into slot
                // i is still checked.
                if (m_voices[i].IsDone())
                {
                    m_voices.Remove(m_voices[i]);
                    bFinishedVoice = true;
                }
                else
                {
                    ++i;
                }
            }

            return output;
        }
        
        public void StopAllVoices()
        {
            m_voices.Clear();
        }
    }
}
