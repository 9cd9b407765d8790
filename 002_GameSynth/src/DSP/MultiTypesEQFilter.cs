/*
 * Configures a biquad EQ band of one of five shapes. Gain, Frequency, Q and Type are plain stored
 * values, and coefficients are computed only by Refresh, which the value and builder constructors
 * call. After changing a setting, Refresh, or ChangeType, which also calls Reset, must run before
 * the new response takes effect. Each shape method prewarps the frequency with K = tan(π·f/fs)
 * using the global sample rate and writes coefficients with a0 = 1 into the inherited EQBiquad
 * fields. MultiTypesEQFilterBuilder only carries settings for the constructor.
 */
using System;
using System.Linq;

namespace GameSynth.DSP
{
    public class MultiTypesEQFilterBuilder
    {
        public float Frequency { get; set; }

        public float Gain { get; set; }

        public float Q { get; set; }

        public MultiTypesEQFilter.FilterType Type { get; set; }

        public bool Enable { get; set; }
    }

    public class MultiTypesEQFilter : EQBiquad
    {
        /// <summary>
        /// Returns a new array of b0, b1, b2, a1 and a2 narrowed to float. a0 is left out, since
        /// every shape method sets it to 1.
        /// </summary>
        public float[] FilterCoefficients
        {
            get {
                return new float[]{(float)m_b0, (float)m_b1,(float)m_b2,(float)m_a1,(float)m_a2};
            }
        }
      private float m_gain;
      public float Gain
      {
          get { return m_gain; }
          set { m_gain = value; }
      }
      private float m_frequency;
      public float Frequency
      {
          get { return m_frequency; }
          set { m_frequency = value; }
      }
      private float m_q;
      public float Q
      {
          get { return m_q; }
          set { m_q = value; }
      }
      public enum FilterType
      {
          Bell = 0,
          HighShelf,
          LowShelf,
          Highpass,
          Lowpass
      }
      private FilterType m_type;
      public FilterType Type
      {
          get { return m_type; }
          set { m_type = value; }
      }
      private bool m_enable;
      public bool Enable
      {
          get { return m_enable; }
          // Assigning true calls Reset every time, even when already enabled; assigning false only
          // stores the flag.
          set { m_enable = value; if (value)
          {
              this.Reset();
          } }
      }

      /// <summary>
      /// Copies coefficients and settings directly, without Refresh, so the copy matches other even
      /// if other's settings changed since its last Refresh. It then calls Reset.
      /// </summary>
      public MultiTypesEQFilter(MultiTypesEQFilter other)
        {
            if (other.Equals(this))
            {
                return;
            }
            m_a0 = other.m_a0;
            m_a1 = other.m_a1;
            m_a2 = other.m_a2;

            m_b0 = other.m_b0;
            m_b1 = other.m_b1;
            m_b2 = other.m_b2;

            m_gain = other.Gain;
            m_frequency = other.Frequency;
            m_q = other.Q;
            m_type = other.Type;
            m_enable = other.Enable;
            Reset();
        }

        public MultiTypesEQFilter(float gain, float frequency, float q, FilterType type, bool enable = true)
        {
            m_gain = gain;
            m_frequency = frequency;
            m_q = q;
            m_type =type;
            m_enable = enable;
            // Refresh computes the coefficients from these settings right away.
            Refresh();
        }

        public MultiTypesEQFilter(MultiTypesEQFilterBuilder builder)
        {
            m_gain = builder.Gain;
            m_frequency = builder.Frequency;
            m_q = builder.Q;
            m_type = builder.Type;
            m_enable = builder.Enable;
            this.Refresh();
        }

        public void Refresh()
        {
            // A FilterType value not listed here leaves the coefficients as they are.
            switch (Type)
            {
                case FilterType.Bell:
                    PeakFilter();
                    break;
                case FilterType.Highpass:
                    HighpassFilter();
                    break;
                case FilterType.Lowpass:
                    LowpassFilter();
                    break;
                case FilterType.HighShelf:
                    this.HighShelfFilter();
                    break;
                case FilterType.LowShelf:
                    this.LowShelfFilter();
                    break;
                default:
                    break;
            }
        }

        public void ChangeType()
        {
            this.Refresh();
            this.Reset();
        }

        public void Process(float[] audioData, int inputLength, int channel, int a2kRate)
        {
            // audioData is interleaved and idx steps one frame at a time, so inputLength counts
            // samples across all channels and should be a whole number of frames. Only the first
            // channel of each frame goes through the inherited Process, and its result is written
            // to every channel of the frame.
            for (int idx = 0; idx < inputLength; idx += channel)
            {
                float audio = Process(audioData[idx]);
                for (int c = 0; c < channel; c++)
                {
                    audioData[idx + c] = audio;
                }
            }
        }

        private void PeakFilter()
        {
            // Derived from PARAMETRIC EQUALIZER COEFFICIENTS: Vadim Zavalishin modified for cookbook formulation. 
            // An Intuitive Parametric EQ, Zölzer 1996.


            double K = Math.Tan(Math.PI * m_frequency / Globals.Settings.SampleRate);
            // V0 is the linear gain 10^(gain/20), flipped to at least 1: -6 dB gives 0.501, which
            // is used as 1.995.
            double V0 = Math.Pow(10, m_gain / 20.0f);

            if (V0 < 1)
            {
                V0 = 1 / V0;
            }

            double K2 = K * K;
            // Boost puts V0/Q in the numerator and cut puts it in the denominator. At 0 dB, V0 is
            // 1 and the cut branch makes numerator and denominator equal, giving a flat response.
            if (Gain > 0)
            {
                double Div = (1 + (1.0f / Q) * K + K2);

                m_b0 = (1 + (V0 / Q) * K + K2) / Div;
                m_b1 = 2 * (K2 - 1) / Div;
                m_b2 = (1 - (V0 / Q) * K + K2) / Div;

                // The peak's numerator and denominator share the middle term 2(K²-1), so a1 equals
                // b1.
                m_a1 = m_b1;
                m_a2 = (1 - (1.0f / Q) * K + K2) / Div;
            }
            else
            {
                double Div = (1 + (V0 / Q) * K + K2);

                m_b0 = (1 + (1.0f / Q) * K + K2) / Div;
                m_b1 = 2 * (K2 - 1) / Div;
                m_b2 = (1 - (1.0 / Q) * K + K2) / Div;

                m_a1 = m_b1;
                m_a2 = (1 - (V0 / Q) * K + K2) / Div;
            }

            m_a0 = 1;
        }

        private void HighpassFilter()
        {

            double K = Math.Tan(Math.PI * m_frequency / Globals.Settings.SampleRate);
            double K2 = K * K;
            // For example, f = fs/4 gives K = 1. With Q = 0.7071 the denominator is 3.414, so b0 =
            // 0.293, b1 = -0.586, a1 = 0 and a2 = 0.172.
            double oneDenom = 1 / (1 + K / Q + K2);

            m_b0 = 1 * oneDenom;
            m_b1 = -2 * m_b0;
            m_b2 = m_b0;
            m_a1 = 2 * (K2 - 1) * oneDenom;
            m_a2 = (1 - K / Q + K2) * oneDenom;
            m_a0 = 1;
        }

        public void LowpassFilter()
        {
            // RBJ Low pass filter.


            double K = Math.Tan(Math.PI * m_frequency / Globals.Settings.SampleRate);
            double K2 = K * K;
            double oneDenom = 1 / (1 + K / Q + K2);

            // Same denominator as the highpass, but b0 scales with K²: at f = fs/4 and Q = 0.7071,
            // b0 = 0.293 and b1 = 0.586.
            m_b0 = K2 * oneDenom;
            m_b1 = 2 * m_b0;
            m_b2 = m_b0;
            m_a1 = 2 * (K2 - 1) * oneDenom;
            m_a2 = (1 - K / Q + K2) * oneDenom;
            m_a0 = 1;

        }

        public void HighShelfFilter()
        {
            double K = Math.Tan(Math.PI * Frequency / Globals.Settings.SampleRate);
            double V0 = Math.Pow(10, m_gain / 20.0);
            double oneOverQ = 1.0f / Q;

            if (V0 < 1)
            {
                V0 = 1 / V0;
            }

            double K2 = K * K;

            // Boost divides by the plain second-order polynomial. Cut divides the numerator by Div
            // and the feedback terms by DivInv, which equals Div / V0, so dividing the V0-scaled a
            // terms by it matches dividing by Div.
            if (Gain > 0)
            {
                double sum = (1 + oneOverQ * K + K2);
                m_b0 = (V0 + oneOverQ * Math.Sqrt(V0) * K + K2) / sum;
                m_b1 = 2 * (K2 - V0) / sum;
                m_b2 = (V0 - oneOverQ * Math.Sqrt(V0) * K + K2) / sum;
                m_a1 = 2 * (K2 - 1) / sum;
                m_a2 = (1 - oneOverQ * K + K2) / sum;
            }
            else
            {
                double Div = (V0 + oneOverQ * Math.Sqrt(V0) * K + K2);
                double DivInv = (1 + oneOverQ / Math.Sqrt(V0) * K + (1 / V0) * K2);

                m_b0 = (1 + oneOverQ * K + K2) / Div;
                m_b1 = 2 * (K2 - 1) / Div;
                m_b2 = (1 - oneOverQ * K + K2) / Div;
                m_a1 = 2 * ((1.0f / V0) * K2 - 1) / DivInv;
                m_a2 = (1 - oneOverQ / Math.Sqrt(V0) * K + (1.0f / V0) * K2) / DivInv;
            }

            m_a0 = 1;
        }

        public void LowShelfFilter()
        {
            double K = Math.Tan(Math.PI * m_frequency / Globals.Settings.SampleRate);
            double V0 = Math.Pow(10, m_gain / 20.0);
            double oneOverQ = 1.0f / Q;

            if (V0 < 1)
            {
                V0 = 1 / V0;
            }

            double K2 = K * K;
            // Boost scales the K² terms of the numerator by V0. Cut swaps numerator and
            // denominator, dividing both by the boost's numerator form.
            if (Gain > 0)
            {
                double sum = (1 + oneOverQ * K + K2);
                m_b0 = (1 + Math.Sqrt(V0) * oneOverQ * K + V0 * K2) / sum;
                m_b1 = 2 * (V0 * K2 - 1) / sum;
                m_b2 = (1 - Math.Sqrt(V0) * oneOverQ * K + V0 * K2) / sum;
                m_a1 = 2 * (K2 - 1) / sum;
                m_a2 = (1 - oneOverQ * K + K2) / sum;
            }
            else
            {
                double Div = (1 + oneOverQ * Math.Sqrt(V0) * K + V0 * K2);

                m_b0 = (1 + oneOverQ * K + K2) / Div;
                m_b1 = 2 * (K2 - 1) / Div;
                m_b2 = (1 - oneOverQ * K + K2) / Div;
                m_a1 = 2 * (V0 * K2 - 1) / Div;
                m_a2 = (1 - oneOverQ * Math.Sqrt(V0) * K + V0 * K2) / Div;
            }

            m_a0 = 1;
        }
    }
}
