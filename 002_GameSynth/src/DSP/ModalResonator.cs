/*
 * Models a sounding object as a bank of modes, each with a frequency, damping and amplitude. Modes
 * without an envelope run as damped two-state oscillators excited by the input sample, using
 * coefficients that calcCoefficients derives. Modes with an envelope are rendered as sines from a
 * random start phase, scaled by amplitude and the mode's envelope. Tick first calls
 * processControlInput, which recomputes coefficients only after contact damping or an aux scale
 * changes, then sums the active modes. IsDone, GetMaxLevel and GetDuration estimate loudness and
 * length.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GameSynth.DSP
{
    public class ModalResonator
    {
        private int m_numActiveModes;
        private List<Mode> m_modes = new List<Mode>();
        /// <summary>
        /// Per-mode arrays sized to the mode count: m_cplus and m_cminus drive the oscillator
        /// update, m_aa scales the input, m_u and m_v are the two state values, and m_l0 and m_l1
        /// weight the energy sum in IsDone.
        /// </summary>
        private float[] m_cplus;
        private float[] m_cminus;
        private float[] m_aa;
        private float[] m_u;
        private float[] m_v;
        /// <summary>
        /// These scales multiply every mode's frequency, damping and amplitude; their setters only
        /// raise m_recalcAll, so coefficients change on the next Tick.
        /// </summary>
        private float m_auxFreqScale;
        private float m_auxDampScale;
        private float m_auxAmpScale;
        private bool m_recalcAll;
        /// <summary>
        /// Multiplies all dampings; processControlInput caps it at m_maxContactDamping (100) and
        /// compares it with m_contactDampingOld to detect changes.
        /// </summary>
        private float m_contactDamping;
        private float m_contactDampingOld;
        private float m_maxContactDamping;
        
        private float[] m_l0;
        private float[] m_l1;

        /// <summary>
        /// Squared quiet threshold for IsDone; 1e-5 corresponds to a level of about 0.0032.
        /// </summary>
        private float m_quietLevelSqr = 1e-5f;
        /// <summary>
        /// ln(0.0001), about -9.21, the decay ratio GetDuration treats as silence.
        /// </summary>
        private float m_lnEpsilon = (float)(Math.Log(0.0001f));
        
        private System.Random m_random;
        private float[] m_phase;
        /// <summary>
        /// Sample counter for the envelope-mode sines; the Modes setter does not reset it.
        /// </summary>
        private uint m_index;

        //always positive - we only need a threshold
        private static float DENORMALISATION_EPSILON = 1e-20f;

        public float ContactDamping
        {
            get { return m_contactDamping; }
            set { m_contactDamping = value; }
        }

        /// <summary>
        /// Tick, IsDone and calcCoefficients run over only the first ActiveModes modes, so the
        /// value must not exceed the array length.
        /// </summary>
        public int ActiveModes
        {
            get { return m_numActiveModes; }
            set { m_numActiveModes = value; }
        }

        public float AuxAmpScale
        {
            get { return m_auxAmpScale; }
            set
            {
                if (value != m_auxAmpScale)
                {
                    this.m_auxAmpScale = value;
                    m_recalcAll = true;
                }
            }
        }
        public float AuxFreqScale
        {
            get { return m_auxFreqScale; }
            set
            {
                if (value != m_auxFreqScale)
                {
                    this.m_auxFreqScale = value;
                    m_recalcAll = true;
                }
            }
        }
        public float AuxDampScale
        {
            get { return m_auxDampScale; }
            set
            {
                if (value != m_auxDampScale)
                {
                    this.m_auxDampScale = value;
                    m_recalcAll = true;
                }
            }
        }

        /// <summary>
        /// Replacing the modes rebuilds all state arrays and resets the oscillators.
        /// </summary>
        public List<Mode> Modes
        {
            get { return m_modes; }
            set 
            { 
                m_modes = value;
                this.m_numActiveModes = m_modes.Count;
                this.m_cplus = new float[m_modes.Count];
                this.m_cminus = new float[m_modes.Count];
                this.m_aa = new float[m_modes.Count];
                this.m_u = new float[m_modes.Count];
                this.m_v = new float[m_modes.Count];
                this.m_l0 = new float[m_modes.Count];
                this.m_l1 = new float[m_modes.Count];
                this.m_phase = new float[m_modes.Count];
                m_recalcAll = true;
                // Runs before the state is zeroed; m_recalcAll stays set, so the next Tick
                // recalculates once more.
                calcCoefficients();
                for (int i = 0; i < m_modes.Count; i++)
                {
                    m_u[i] = 0.0f;
                    m_v[i] = 0.0f;
                    // Each mode gets its own random start phase, used only by envelope modes.
                    m_phase[i] = (float)(m_random.NextDouble() * 2.0 * Math.PI);
                    m_modes[i].InitEnvelope();
                }
            }
        }
        /// <summary>
        /// The mode arrays stay null until Modes is set; with the empty list, Tick returns 0.
        /// </summary>
        public ModalResonator()
        {
            m_random = new Random();
            m_auxFreqScale = 1.0f;
            m_auxAmpScale = 1.0f;
            m_auxDampScale = 1.0f;
            m_contactDampingOld = 1.0f;
            m_contactDamping = 1.0f;
            m_maxContactDamping = 100.0f;
        }

        /// <summary>
        /// Same setup as the Modes setter, plus starting the sample counter at 0; the list is kept,
        /// not copied.
        /// </summary>
        public ModalResonator(List<Mode> modes)
        {
            m_random = new Random();
            m_modes = modes;
            this.m_numActiveModes = modes.Count;
            this.m_cplus = new float[modes.Count];
            this.m_cminus = new float[modes.Count];
            this.m_aa = new float[modes.Count];
            this.m_u = new float[modes.Count];
            this.m_v = new float[modes.Count];
            this.m_l0 = new float[m_modes.Count];
            this.m_l1 = new float[m_modes.Count];
            this.m_phase = new float[m_modes.Count];
            m_auxFreqScale = 1.0f;
            m_auxAmpScale = 1.0f;
            m_auxDampScale = 1.0f;
            m_contactDampingOld = 1.0f;
            m_contactDamping = 1.0f;
            m_maxContactDamping = 100.0f;
            m_recalcAll = true;
            calcCoefficients();
            for (int i = 0; i < m_modes.Count; i++)
            {
                m_u[i] = 0.0f;
                m_v[i] = 0.0f;
                m_phase[i] = (float)(m_random.NextDouble() * 2.0 * Math.PI);
                m_modes[i].InitEnvelope();
            }
            m_index = 0;
        }

        /// <summary>
        /// Stores the square so IsDone needs no square root: 0.01 becomes 0.0001.
        /// </summary>
        public void SetQuietLevel(float l)
        {
            m_quietLevelSqr = l * l;
        }

        public void processControlInput()
        {
            if (m_contactDamping > m_maxContactDamping) m_contactDamping = m_maxContactDamping;
            if (m_contactDamping != m_contactDampingOld)
            {
                m_contactDampingOld = m_contactDamping;
                m_recalcAll = true;
            }
            if (m_recalcAll)
            {
                calcCoefficients();
                m_recalcAll = false;
            }
        }

        public float Tick(float input)
        {
            processControlInput();
            float signal = 0.0f;

            for (int i = 0; i < m_numActiveModes; i++)
            {
                if (m_modes[i].Envelope == null)
                {
                    // The new u comes from the old u and v plus the scaled input, and v then uses
                    // the old u, which is why uu is held until afterwards. DENORMALISATION_EPSILON
                    // keeps the state from decaying into subnormal values while the input is 0.
                    float uu = m_cminus[i] * m_u[i] - m_v[i] + m_aa[i] * input + DENORMALISATION_EPSILON;
                    m_v[i] = m_cplus[i] * m_v[i] + m_u[i];
                    signal += m_v[i];
                    m_u[i] = uu;
                }
                else
                {
                    float f = m_modes[i].Frequency * m_auxFreqScale;
                    // Envelope modes at or above half the sample rate are skipped, and their
                    // GetEnvelope is not called, so their envelope position does not advance.
                    if(f < Globals.Settings.SampleRate * 0.5f)
                    {                        
                        float sinus = SineOsc.FastSin(Globals.Settings.AngularFreqScaler * f * m_index + m_phase[i]);
                        signal += m_modes[i].Amplitude * m_modes[i].GetEnvelope() * sinus;
                    }
                }
            }
            m_index++;
            return signal;
        }

        public bool IsDone()
        {
            float cursq = 0.0f;
            float u, v;
            for (int i = 0; i < m_numActiveModes; ++i)
            {
                u = m_u[i];
                v = m_v[i];
                // Adds a quadratic form of each mode's state weighted by m_l0 and m_l1; envelope
                // modes keep u and v at 0 and add nothing.
                cursq += m_l1[i] * ((u + v) * (u + v) + m_l0[i] * u * v);
            }
            return cursq < m_quietLevelSqr;
        }

        public float GetMaxLevel()
        {
            // The scan covers one period of the lowest mode: 100 at 48000 Hz gives 480 samples.
            // With no modes, f stays float.MaxValue, the period becomes 0 and the result is 0.
            float f = float.MaxValue;
            foreach (Mode m in m_modes)
            {
                if (m.Frequency < f) f = m.Frequency;
            }
            uint period = (uint)(Globals.Settings.SampleRate / f);
            float maxLevel = 0.0f;
            for (uint i = 0; i < period; i++)
            {
                float ampNow = 0.0f;
                foreach (Mode m in m_modes)
                {
                    // Sums undamped sines that start at phase 0, so the result is the peak of the
                    // summed amplitudes, not of the decaying output.
                    ampNow += m.Amplitude * (float)Math.Sin((double)Globals.Settings.AngularFreqScaler * (double)m.Frequency * i);
                }
                if (ampNow > maxLevel) maxLevel = ampNow;
            }
            return maxLevel;
        }

        public float GetDuration()
        {
            if (m_modes.Count == 0 ||m_modes[0].Envelope == null)
            {
                float maxtime = 0.0f;
                foreach (Mode m in m_modes)
                {
                    // Time for amplitude A to decay to 0.0001 at rate Damping: A = 1 with Damping
                    // 9.21 gives about 1.
                    float time = -(m_lnEpsilon - (float)Math.Log(m.Amplitude)) / m.Damping;
                    if (time > maxtime) maxtime = time;
                }
                return maxtime;
            }
            else
            {
                // Uses only the first mode: the X of its second envelope point, times one more
                // than the point count, divided by its damping. The envelope needs at least two
                // points.
                return (m_modes[0].Envelope[1].X) * (m_modes[0].Envelope.Length + 1) / m_modes[0].Damping;
            }
        }

        public void calcCoefficients()
        {
            // Damping per sample: damping 10 at 48000 Hz with all scales at 1 gives about
            // 0.000208, so radiusSquared is about 0.99979.
            float dampingScale = (m_contactDamping * m_auxDampScale) / Globals.Settings.SampleRate;
            float frequencyScale = m_auxFreqScale / Globals.Settings.SampleRate;
            
            for (int i=0; i < m_numActiveModes; i++)
            {
                float f = (float)m_modes[i].Frequency * frequencyScale;
                // f is in cycles per sample. Above the limit only the input gain is zeroed, so the
                // mode is never excited while its other coefficients keep their earlier values.
                if (f >= 0.4999f)
                { //SR/2 - too high!  would alias
                    m_aa[i] = 0.0f;
                }
                else
                {
                    float radiusSquared = (float)Math.Exp(-m_modes[i].Damping * dampingScale);
                    float angularFrequency = 2.0f * (float)Math.PI * f;
                    float phaseOffset = 0.0f;
                    
                    float costh = (float)Math.Cos(angularFrequency + phaseOffset) * radiusSquared;
                    float sinth = (float)Math.Sin(angularFrequency + phaseOffset) * radiusSquared;
                    float b = (float)Math.Sqrt(1 - sinth * sinth);
                    m_cplus[i] = costh + b;
                    m_cminus[i] = costh - b;
                    m_aa[i] = m_modes[i].Amplitude * sinth * m_auxAmpScale;

                    m_l0[i] = 2.0f * (b - 1);
                    // A mode at 0 Hz makes sinth 0 and m_l1 infinite.
                    m_l1[i] = 1.0f / (sinth * sinth);
                }
            }
        }

        #region [ Serialization ]
        public void Write(ref XmlTextWriter writer)
        {           
            writer.WriteStartElement("ModalResonator");
            // These values use the current culture's number format, unlike Mode.Write, and go
            // through XmlUtils.WriteElement, which is not given this writer.
            XmlUtils.WriteElement("ContactDamping", this.ContactDamping.ToString());
            XmlUtils.WriteElement("ActiveModes", this.ActiveModes.ToString());
            XmlUtils.WriteElement("AuxAmpScale", this.AuxAmpScale.ToString());
            XmlUtils.WriteElement("AuxFreqScale", this.AuxFreqScale.ToString());
            XmlUtils.WriteElement("AuxDampScale", this.AuxDampScale.ToString());
            
            writer.WriteStartElement("Modes");
            foreach (Mode m in Modes)
            {
                m.Write(ref writer);                    
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        #endregion
    }
}
