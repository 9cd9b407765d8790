/*
 * Produces a periodic pulse from a phase that runs from 0 to 1 once per period at the set
 * frequency. Poly and Sine rise from 0 to 1 over [0, time1], fall back to 0 by time2 and stay at 0
 * for the rest of the cycle. Sawtooth falls linearly from 1 at phase 0 to 0 at phase 0.5 and stays
 * at 0 after that. The constructor sets 110 Hz, Poly, time1 0.3 and time2 0.5.
 */
using System;

namespace GameSynth.DSP
{
    public class GlottalPulse
    {
        public enum GlottisType
        {
            Poly,
            Sine,
            Sawtooth
        };

        GlottisType type;

        float time1, time2;
        float index;
        float freq;
        float inc;

        public GlottalPulse()
        {
            index = 0;
            SetFrequency(110.0f);
            SetShape(0.3f, 0.5f);
            SetType(GlottisType.Poly);
        }

        public void SetType(GlottisType t)
        {
            type = t;
        }

        public void SetFrequency(float frequency)
        {
            freq = frequency;
            // Phase step per sample: 110 Hz at 44100 Hz gives about 0.0025, a period of about 401
            // samples.
            inc = freq / Globals.Settings.SampleRate;
        }

        /// <summary>
        /// Both values are fractions of the period; time1 must be above 0 and below time2 for the
        /// rising and falling parts to cover the intended ranges.
        /// </summary>
        public void SetShape(float t1, float t2)
        {
            time1 = t1;
            time2 = t2;
        }

        public float Tick()
        {
            float s = 0.0f;

            if (type == GlottisType.Poly)
            {
                if (index <= time1)
                {
                    float n = index / time1;
                    float n2 = n * n;
                    float n3 = n2 * n;
                    s = 3 * n2 - 2 * n3;
                }
                else if (index <= time2)
                {
                    float n = (index - time1) / (time2 - time1);
                    s = 1.0f - (n * n);
                }
                else
                {
                    s = 0.0f;
                }
            }

            if (type == GlottisType.Sine)
            {
                if (index <= time1)
                {
                    s = 0.5f - 0.5f * (float)Math.Cos(Math.PI * index / time1);
                }
                else if (index <= time2)
                {
                    s = 0.5f + 0.5f * (float)Math.Cos(Math.PI * (index - time1) / (time2 - time1));
                }
                else
                {
                    s = 0.0f;
                }
            }
            if (type == GlottisType.Sawtooth)
            {
                s = 1.0f - index * 2;

                if (s < 0) s = 0.0f;
            }

            index += inc;
            // Subtracting 1 keeps the fractional overshoot, so the period stays exact over many
            // cycles; this holds only while inc stays below 1.
            if (index > 1.0f)
            {
                index--;
            }

            return s;
        }

    }
}
