/*
 * Implements a 256-entry wavetable oscillator. One of the set methods fills the table, and
 * SetFrequency takes a frequency in cycles per sample. Each sample, a caller reads GetOutput,
 * which interpolates linearly between the current entry and the next with wrap-around, then calls
 * UpdatePhase to advance. The phase is kept as an integer table index plus a fraction in [0, 1).
 */
using System;

namespace GameSynth.DSP
{
    public class WaveTableOsc
    {
        uint m_phaseInt;
        float m_phaseFloat;
        float[] m_oscTable;
        const uint m_oscTableLength = 256;
        float m_frequency;

        public WaveTableOsc()
        {
            m_oscTable = new float[m_oscTableLength];
            m_frequency = 1;
        }

        public void SetFrequency(float frequency)
        {
            // Stored as table entries per sample: 0.01 cycles per sample becomes 2.56.
            m_frequency = (float)m_oscTableLength * frequency;
        }

        public float GetOutput()
        {
            float sample1 = m_oscTable[m_phaseInt];
            // The mask wraps 255 back to 0; this works because the length is a power of two.
            float sample2 = m_oscTable[(m_phaseInt + 1) & (m_oscTableLength - 1)];

            return (sample1 + (sample2 - sample1) * m_phaseFloat);
        }

        /// <summary>
        /// No wrap here: index must be at most 254, since the next entry is read directly.
        /// </summary>
        public float GetOutput(int index, float offset)
        {
            uint tableOffset = (uint)index;
            float sample1 = m_oscTable[tableOffset];
            float sample2 = m_oscTable[tableOffset + 1];

            return (sample1 + (sample2 - sample1) * offset);
        }

        public void UpdatePhase()
        {
            m_phaseFloat += m_frequency;
            // E.g. a fraction of 0.5 plus 2.56 gives 3.06: the index moves 3 entries, masked to
            // 0-255, and 0.06 remains.
            uint whole = (uint)m_phaseFloat;
            m_phaseInt += whole;
            m_phaseInt &= (m_oscTableLength - 1);
            m_phaseFloat -= whole;
        }

        public void UpdatePhase(float ratio)
        {
            m_phaseFloat += m_frequency * ratio;

            uint whole = (uint)m_phaseFloat;
            m_phaseInt += whole;
            m_phaseInt &= (m_oscTableLength - 1);
            m_phaseFloat -= whole;
        }

        public void setSineTable(float gain)
        {
            for (uint i = 0; i < m_oscTableLength; i++)
            {
                m_oscTable[i] = gain * (float)Math.Sin(2 * Math.PI * ((double)i / (double)m_oscTableLength));
            }
        }

        public void setCosineTable(float gain)
        {
            for (uint i = 0; i < m_oscTableLength; i++)
            {
                m_oscTable[i] = gain * (float)Math.Cos(2 * Math.PI * ((double)i / (double)m_oscTableLength));
            }
        }

        public void setSawTooth(float gain)
        {
            for (uint i = 0; i < m_oscTableLength; i++)
            {
                m_oscTable[i] = ((2.0f * gain * (float)i / (float)m_oscTableLength) - gain);
            }
        }

        public void setSquare(float gain)
        {
            for (uint i = 0; i < m_oscTableLength; i++)
            {
                m_oscTable[i] = (i < m_oscTableLength / 2) ? gain : -gain;
            }
        }

        public void setSawWithHighHarmonics(float gain)
        {
            for (uint i = 0; i < m_oscTableLength; i++)
            {
                float pos = 2.0f * gain * (float)i / (float)m_oscTableLength - gain;

                // Adds the entries 2 to 4 ahead, weighted 2/j, so the result depends on the
                // table's prior contents; near the end it reads entries this loop has already
                // rewritten.
                for (uint j = 2; j < 5; j++)
                {
                    uint offset = ((j + i) >= m_oscTableLength) ? (j + i - m_oscTableLength) : (j + i);
                    pos += (2.0f / j) * m_oscTable[offset];
                }
                m_oscTable[i] = pos / 4.0f;
            }
        }

    }
}
