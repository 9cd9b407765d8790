/*
 * Table-lookup oscillator with several tables per waveform. A phase in [0,1) advances by a
 * per-sample increment. Each read picks, from tables added in ascending TopFreq order, the first
 * whose TopFreq exceeds that increment. It reads that table at the phase plus an offset, with
 * optional linear interpolation. Callers pair one read (GetOutput or GetOutputMinusOffset) with
 * one UpdatePhase per sample. Tables are copied in on add and deep-copied by Clone.
 */
using System.Windows.Forms;


namespace GameSynth.DSP
{
    /// <summary>
    /// 周波数帯域ごとに複数のテーブルを持つテーブルルックアップ方式のオシレーター
    /// wavetableとは、任意の波形の一周期分のデータのことです。
    /// </summary>
    public class WaveTableOsc
    {
        //wavetable data structure
        public class WaveTable
        {
            /// <summary>
            /// TopFreq is compared with the oscillator's per-sample phase increment, not with a
            /// frequency in Hz. TableLen is the number of samples in Table that make up one cycle.
            /// </summary>
            private double m_topFreq;
            private int m_waveTableLen;
            private float[] m_waveTable;

            public double TopFreq
            {
                get { return m_topFreq; }
                set { m_topFreq = value; }
            }

            public int TableLen
            {
                get { return m_waveTableLen; }
                set { m_waveTableLen = value; }
            }

            public float[] Table
            {
                get { return m_waveTable; }
                set { m_waveTable = value; }
            }

        }

        //wave table osc
        private bool doLinearInterp = true;
        /// <summary>
        /// Fixed capacity: every slot exists from construction, even while empty, and AddWaveTable
        /// refuses further tables once all are filled.
        /// </summary>
        private int numWaveTableSlots = 32;
        /// <summary>
        /// Phase as a fraction of one cycle, kept in [0,1) by UpdatePhase while the increment stays
        /// below 1.
        /// </summary>
        private double m_phasor;
        /// <summary>
        /// Added to the phase each sample, in cycles per sample: 440 Hz at 44100 Hz is about
        /// 0.00998. It also drives table selection.
        /// </summary>
        private double m_phaseInc;
        /// <summary>
        /// Fraction of a cycle added to the phase only when reading. The constructor sets it to
        /// 0.5.
        /// </summary>
        private double m_phaseOfs;
        private double m_dutyCycle = 0.5;
        private int m_numWaveTables;
        private WaveTable[] m_waveTables;

        public void SetDucyCycle(double dutyCycle)
        {
            m_dutyCycle = dutyCycle;
        }

        /// <summary>
        /// Takes the phase increment itself (frequency divided by sample rate), not a frequency in
        /// Hz.
        /// </summary>
        public void SetFrequency(double inc)
        {
            m_phaseInc = inc;
        }

        public void SetPhaseOffset(double offset)
        {
            m_phaseOfs = offset;
        }

        /// <summary>
        /// A single subtraction wraps the phase, so the increment must stay below 1. Otherwise the
        /// phase stays at or above 1 and the read indices run past the table end.
        /// </summary>
        public void UpdatePhase()
        {
            m_phasor += m_phaseInc;
            if (m_phasor >= 1.0)
                m_phasor -= 1.0;
        }

        /// <summary>
		/// Constructor of WaveTableOsc.
		/// </summary>
		public WaveTableOsc()
        {
            // Starts at phase 0 with a half-cycle read offset. All slots are created as empty
            // placeholders so AddWaveTable can fill them in place.
            m_phasor = 0.0;
            m_phaseInc = 0.0;
            m_phaseOfs = 0.5;
            m_numWaveTables = 0;
            m_waveTables = new WaveTable[numWaveTableSlots];

            for (int i = 0; i < numWaveTableSlots; i++)
            {
                m_waveTables[i] = new WaveTable();
                m_waveTables[i].TopFreq = 0d;
                m_waveTables[i].TableLen = 0;
                m_waveTables[i].Table = null;
            }
        }

        public WaveTableOsc Clone()
        {
            // Copies the phase state and deep-copies every slot, empty ones included, which come
            // back with a zero-length array instead of null. The result shares no table arrays
            // with the source.
            WaveTableOsc result = new WaveTableOsc();
            result.doLinearInterp = this.doLinearInterp;
            result.m_numWaveTables = this.m_numWaveTables;
            result.m_phaseInc = this.m_phaseInc;
            result.m_phaseOfs = this.m_phaseOfs;
            result.m_phasor = this.m_phasor;
            result.m_waveTables = new WaveTable[this.m_waveTables.Length];
            result.numWaveTableSlots = this.numWaveTableSlots;
            for (int i = 0; i < this.numWaveTableSlots; i++)
            {
                result.m_waveTables[i] = new WaveTable();
                result.m_waveTables[i].TopFreq = this.m_waveTables[i].TopFreq;
                result.m_waveTables[i].TableLen = this.m_waveTables[i].TableLen;
                result.m_waveTables[i].Table = new float[this.m_waveTables[i].TableLen];
                for (int j = 0; j < this.m_waveTables[i].TableLen; j++)
                {
                    result.m_waveTables[i].Table[j] = this.m_waveTables[i].Table[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Fills the next free slot with a copy of the first len samples of waveTableIn, which must
        /// hold at least that many. Returns 0 on success, or the slot count (32) when every slot is
        /// taken, leaving the oscillator unchanged. Tables must be added from lowest to highest
        /// TopFreq for the search in GetOutput to pick the right one.
        /// </summary>
        public int AddWaveTable(int len, float[] waveTableIn, double topFreq)
        {
            if (m_numWaveTables < numWaveTableSlots)
            {
                m_waveTables[m_numWaveTables].TableLen = len;
                m_waveTables[m_numWaveTables].TopFreq = topFreq;
                m_waveTables[m_numWaveTables].Table = new float[len];
                for (long i = 0; i < len; i++)
                    m_waveTables[m_numWaveTables].Table[i] = waveTableIn[i];
                m_numWaveTables++;
                return 0; //return 0 for success
            }
            else
                return m_numWaveTables; //return m_numWaveTables for fail
        }

        public float GetOutput()
        {
            // Steps up from the first table until one has a TopFreq above the increment, stopping
            // at the last stored table if none does. At least one table must have been added,
            // since an empty slot 0 has a null Table.
            int i = 0;
            while ((m_phaseInc >= m_waveTables[i].TopFreq) && (i < (m_numWaveTables - 1)))
                i++;

            WaveTable waveTable = m_waveTables[i];
            // The offset must be below 1 so that one wrap keeps the read phase in [0,1).
            double phasor = m_phasor + m_phaseOfs;
            if (phasor >= 1.0)
                phasor -= 1.0;

            //not to use interpolation.
            if (!doLinearInterp)
                return waveTable.Table[(int)(phasor * waveTable.TableLen)];
            //use linear interpolation
            else
            {
                // Example: TableLen 2048, phase 0.3 plus offset 0.5 gives 0.8, so findex is 1638.4
                // and samples 1638 and 1639 are mixed 60/40. From the last sample, the neighbour
                // wraps to index 0.
                double findex = phasor * waveTable.TableLen;
                int index = (int)findex;
                double frac = (findex - index);
                float val = waveTable.Table[index];
                if ((++index) >= waveTable.TableLen)
                    index = 0;
                float valNext = waveTable.Table[index];
                return (float)(val + ((valNext - val) * frac));
            }
        }

        /// <summary>
        /// Returns the table value at the bare phase minus the value at phase plus offset. For a
        /// sawtooth table this difference takes two levels, one lasting the offset fraction of the
        /// cycle, so the offset acts as a pulse width.
        /// </summary>
        public float GetOutputMinusOffset()
        {
            int i = 0;
            while ((m_phaseInc >= m_waveTables[i].TopFreq) && (i < (m_numWaveTables - 1)))
                i++;

            WaveTable waveTable = m_waveTables[i];
            double phasor;

            //not to use interpolation.
            if (!doLinearInterp)
            {
                phasor = m_phasor + m_phaseOfs;
                if (phasor >= 1.0)
                    phasor -= 1.0;

                return waveTable.Table[(int)(m_phasor * waveTable.TableLen)] - waveTable.Table[(int)(phasor * waveTable.TableLen)];
            }

            //use linear interpolation
            else
            {
                // The first reading uses the phase without the offset. The second, below, repeats
                // the same interpolation at the offset phase.
                double findex = m_phasor * waveTable.TableLen;
                int index = (int)findex;
                double frac = (findex - index);
                float val = waveTable.Table[index];
                int nextIndex = index + 1;
                if ((nextIndex) >= waveTable.TableLen)
                    nextIndex = 0;
                float valNext = waveTable.Table[nextIndex];
                float output = (float)(val + ((valNext - val) * frac));

                phasor = m_phasor + m_phaseOfs;
                if (phasor >= 1.0)
                    phasor -= 1.0;

                findex = phasor * waveTable.TableLen;
                index = (int)findex;
                frac = (findex - index);
                val = waveTable.Table[index];
                if ((++index) >= waveTable.TableLen)
                    index = 0;
                valNext = waveTable.Table[index];

                return (float)(output - (val + ((valNext - val) * frac)));
            }
        }
    }
}
