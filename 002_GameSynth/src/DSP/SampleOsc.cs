/*
 * SampleOsc holds up to 32 wave tables, each tagged with a top phase increment. On every GetOutput
 * it picks the first table whose TopFreq exceeds the current increment, falling back to the last
 * one added. It reads that table at the phasor position, with linear interpolation unless
 * doLinearInterp is cleared. The phasor runs once from 0 to 1 through UpdatePhase and then holds,
 * after which GetOutput returns 0.
 */
namespace GameSynth.DSP
{
    public class SampleOsc
    {
        #region inner class

        public class WaveTable
        {
            private double m_topFreq;
            private int m_waveTableLen;
            private float[] m_waveTable;

            public double TopFreq
            {
                get
                {
                    return m_topFreq;
                }
                set
                {
                    m_topFreq = value;
                }
            }

            public int TableLen
            {
                get
                {
                    return m_waveTableLen;
                }
                set
                {
                    m_waveTableLen = value;
                }
            }

            public float[] Table
            {
                get
                {
                    return m_waveTable;
                }
                set
                {
                    m_waveTable = value;
                }
            }
        }
        #endregion

        #region fields
        private double m_phaseInc;
        /// <summary>
        /// The constructor sets this back to 0, so a new oscillator starts at the table's
        /// beginning.
        /// </summary>
        private double m_phasor = 1.0f;
        private bool doLinearInterp = true;
        private int numWaveTableSlots = 32;
        private int m_numWaveTables;
        private WaveTable[] m_waveTables;
        #endregion

        #region constructors
        public SampleOsc()
        {
            m_phasor = 0.0;
            m_phaseInc = 0.0;
            m_numWaveTables = 0;
            m_waveTables = new WaveTable[numWaveTableSlots];

            for (int i = 0; i < numWaveTableSlots; i++)
            {
                m_waveTables[i] = new WaveTable();
                m_waveTables[i].TopFreq = 0;
                m_waveTables[i].TableLen = 0;
                m_waveTables[i].Table = null;
            }
        }
        #endregion

        #region public methods

        public SampleOsc Clone()
        {
            SampleOsc clone = new SampleOsc();

            clone.doLinearInterp = doLinearInterp;
            clone.m_numWaveTables = m_numWaveTables;
            clone.m_phaseInc = m_phaseInc;
            clone.m_phasor = m_phasor;
            clone.m_waveTables = new WaveTable[m_waveTables.Length];
            clone.numWaveTableSlots = numWaveTableSlots;

            // Each slot is deep-copied, and empty slots get zero-length arrays, so the clone
            // shares no table memory with the original.
            for (int i = 0; i < numWaveTableSlots; i++)
            {
                clone.m_waveTables[i] = new WaveTable();
                clone.m_waveTables[i].TopFreq = m_waveTables[i].TopFreq;
                clone.m_waveTables[i].TableLen = m_waveTables[i].TableLen;
                clone.m_waveTables[i].Table = new float[m_waveTables[i].TableLen];
                for (int j = 0; j < m_waveTables[i].TableLen; j++)
                    clone.m_waveTables[i].Table[j] = m_waveTables[i].Table[j];
            }

            return clone;
        }

        public void SetFrequency(double inc)
        {
            // Takes the phase increment per sample in cycles, the same unit TopFreq is compared
            // against, not hertz.
            m_phaseInc = inc;
        }

        public int AddWaveTable(int len, float[] waveTableIn, double topFreq)
        {
            // Returns 0 on success; when all 32 slots are full it returns the slot count and
            // stores nothing.
            if (m_numWaveTables < numWaveTableSlots)
            {
                m_waveTables[m_numWaveTables].TableLen = len;
                m_waveTables[m_numWaveTables].TopFreq = topFreq;
                m_waveTables[m_numWaveTables].Table = new float[len];

                for (long i = 0; i < len; i++)
                {
                    m_waveTables[m_numWaveTables].Table[i] = waveTableIn[i];
                }

                m_numWaveTables++;
                return 0;
            }
            else
            {
                return m_numWaveTables;
            }
        }

        public float GetOutput()
        {
            int tableIdx = 0;

            // Scans in insertion order, so tables must be added by rising TopFreq; an increment
            // above every limit uses the last table added.
            while ((m_phaseInc >= m_waveTables[tableIdx].TopFreq) && (tableIdx < m_numWaveTables - 1))
                tableIdx++;

            WaveTable waveTable = m_waveTables[tableIdx];

            // Past the end the output is silent rather than wrapping.
            if (m_phasor >= 1.0f)
                return 0.0f;

            if (!doLinearInterp)
            {
                return waveTable.Table[(int)(m_phasor * waveTable.TableLen)];
            }
            else
            {
                double offset = m_phasor * waveTable.TableLen;

                // TableLen 4 at phasor 0.9 gives offset 3.6, index 3 and fraction 0.6, and the
                // next index wraps to 0.
                int thisTableIdx = (int)offset;

                double frac = offset - thisTableIdx;

                float amp0 = waveTable.Table[thisTableIdx];
                if (++thisTableIdx >= waveTable.TableLen)
                {
                    thisTableIdx = 0;
                }

                float amp1 = waveTable.Table[thisTableIdx];

                return (float)(amp0 + (amp1 - amp0) * frac);
            }
        }

        public void UpdatePhase()
        {
            // The phasor clamps at 1 instead of wrapping, which keeps playback one-shot.
            if (m_phasor >= 1.0)
            {
                m_phasor = 1.0;
            }
            else
            {
                m_phasor += m_phaseInc;
            }
        }
        #endregion
    }
}
