/*
 * Wraps one filter, chosen at construction and never changed, behind a single interface. None
 * passes audio through, Lowpass24dB drives a MoogFilter, and the 12 dB types drive a Biquad set to
 * lowpass, highpass or bandpass. Only the chosen engine is created, so exactly one of m_biquad and
 * m_moogLadder is non-null unless the type is None, when both are null. The Q and Fc setters store
 * the value and forward it to the active engine, and every Process overload dispatches the same
 * way.
 */
using System;

namespace GameSynth.DSP
{
    public class MultiModeFilter
    {
        public enum Type
        {
            None = 0,
            Lowpass12dB = 1,
            Highpass12dB = 2,
            Bandpass12dB = 3,
            Lowpass24dB = 4
        }

        private Biquad m_biquad;

        private MoogFilter m_moogLadder;

        private Type m_type;

        public Type MultiModeType
        {
            get { return m_type; }
        }

        /// <summary>
        /// Q adj
        /// </summary>
        private double m_Q;

        public double Q
        {
            get { return m_Q; }
            set 
            { 
                m_Q = value;
                // For Lowpass24dB, Q becomes the Moog resonance, narrowed to float; otherwise it
                // goes to the Biquad's Q. With None it is only stored.
                if (this.m_type != Type.None)
                {
                    if (m_type != Type.Lowpass24dB)
                        m_biquad.Q = m_Q;
                    else
                        m_moogLadder.Resonance = (float)m_Q;
                }
            }
        }

        /// <summary>
        /// The initial 1.0 is only stored here; it reaches the engine only when Fc is assigned.
        /// </summary>
        private double m_Fc = 1.0;

        public double Fc
        {
            get { return m_Fc; }
            set { m_Fc = value;

            if (this.m_type != Type.None)
            {
                if (m_type != Type.Lowpass24dB)
                    m_biquad.Fc = m_Fc;
                else
                    m_moogLadder.Cutoff = (float)m_Fc;
            }
            }
        }

        /// <summary>
        /// Initializes a new instance of the MultiModeFilter class.
        /// </summary>
        public MultiModeFilter(Type type)
        {
            m_type = type;

            if (this.m_type != Type.None)
            {
                if (type == Type.Lowpass24dB)
                {
                    m_moogLadder = new MoogFilter();
                    // Returns early so no Biquad is created for the ladder type.
                    return;
                }
                m_biquad = new Biquad();

                // Each 12 dB type selects the matching Biquad.Type.
                if (type == Type.Lowpass12dB)
                    m_biquad.BiquadType = Biquad.Type.Lowpass;

                if (type == Type.Highpass12dB)
                    m_biquad.BiquadType = Biquad.Type.Highpass;

                if (type == Type.Bandpass12dB)
                    m_biquad.BiquadType = Biquad.Type.Bandpass;
            }
        }

        public float[] FilterCoeff
        {
            get 
            {
                // The ladder has no biquad coefficients to report, so this throws
                // NotSupportedException.
                if (m_type == Type.Lowpass24dB)
                {
                    throw new NotSupportedException();
                }
                return m_biquad.FilterCoeff; 
            
            }
        }

        public float Process(float input)
        {
            if (this.m_type == Type.None)
            {
                return input;
            }

            float output;

            if (m_type == Type.Lowpass24dB)
            {
                output = this.m_moogLadder.Tick(input);
            }

            else
            {
                output = m_biquad.Process(input);
            }
            return output;
        }

        /// <summary>
        /// cutOffFreq and q each supply one value per a2kRate samples and, for the ladder, replace
        /// its stored Cutoff and Resonance. None leaves buffer untouched.
        /// </summary>
        public void Process(float[] buffer, float[] cutOffFreq, float[] q, int a2kRate)
        {
            if (this.m_type == Type.None)
            {
                return;
            }

            if (m_type == Type.Lowpass24dB)
            {
                m_moogLadder.Process(buffer, cutOffFreq, q, a2kRate);
            }

            else
            {
                m_biquad.Process(buffer, cutOffFreq, q, a2kRate);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="cutOffFreq"></param>
        /// <param name="q"></param>
        /// <param name="channel"></param>
        public void Process(float[] buffer, float[] cutOffFreq, float[] q, int a2kRate, int channel)
        {
            if (this.m_type == Type.None)
            {
                return;
            }

            if (m_type == Type.Lowpass24dB)
            {
                // The ladder filters the first channel of each interleaved frame and copies the
                // result to all channels.
                m_moogLadder.Process(buffer, cutOffFreq, q, a2kRate, channel);
            }

            else
            {
                m_biquad.Process(buffer, cutOffFreq, q, a2kRate, channel);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="buffer"></param>
        public void Process(float[] buffer)
        {
            if (this.m_type == Type.None)
            {
                return;
            }

            if (m_type == Type.Lowpass24dB)
            {
                // Uses the stored Cutoff and Resonance for every sample of the buffer.
                this.m_moogLadder.Process(buffer);
            }

            else
            {
                m_biquad.Process(buffer);
            }
        }
    }
}
