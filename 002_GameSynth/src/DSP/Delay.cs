/*
 * Runs a feedback delay line over a circular buffer that holds three seconds of audio at the
 * global sample rate. Initialize allocates the buffer and places the read index behind the write
 * index by the delay time. Each Tick then reads the delayed sample, writes the input plus scaled
 * feedback, and blends the dry and delayed signals by the wet percentage. Tick fails until
 * Initialize has run, because the buffer is only allocated there. The three
 * CalculateDelayedSamples overloads estimate how many samples the decaying tail lasts.
 */
using System;
using System.Linq;
using GameSynth.DSP;

namespace GameSynth.DSP
{
    public class Delay
    {
        //Member variables
        private float m_time = 0.0f;
        private float m_feedback = 0.0f;
        private float m_wet = 50.0f;
        private int m_readIndex = 0;
        private int m_writeIndex = 0;
        /// <summary>
        /// Three seconds of samples, for example 144000 at 48000 Hz. A delay time must stay under
        /// three seconds so that Initialize lands the read index inside the buffer.
        /// </summary>
        private int DELAY_BUFFER_SIZE = (int)(Globals.Settings.SampleRate * 3);
        private float[] m_delayBuffer;

        //Accessors
        public float Feedback
        {
            get
            {
                return m_feedback;
            }
            set
            {
                // Feedback and Wet are percentages from 0 to 100, and Tick divides both by 100.
                m_feedback = System.Math.Min(value, 99.9f); //don't allow 100% feedback
            }
        }

        public float Wet
        {
            get
            {
                return m_wet;
            }
            set
            {
                m_wet = value;
            }
        }

        //Methods
        public void Initialize(float time, float feedback, float mix)
        {
			m_delayBuffer = new float[DELAY_BUFFER_SIZE];
	        m_readIndex = 0;
	        m_writeIndex = 0;

            m_time = time;
            m_feedback = System.Math.Min(feedback, 99.9f); //don't allow 100% feedback
            m_wet = mix;

            m_readIndex = 0;
            m_writeIndex = 0;
            int dsi = (int)(m_time * Globals.Settings.SampleRate);
            // The read index trails the write index by dsi samples, modulo the buffer size. For
            // example, 0.5 s at 48000 Hz gives dsi = 24000 and a read index of -24000 + 144000 =
            // 120000, so each read returns what was written 24000 ticks earlier.
            m_readIndex = m_writeIndex - dsi;
            if (m_readIndex < 0)
            {
                m_readIndex += DELAY_BUFFER_SIZE;
            }
        }

        public float Tick(float sample)
        {
            // The read comes before the write in the same tick, so a slot is read before it is
            // overwritten.
            float d = m_delayBuffer[m_readIndex++];
            // The delayed sample is scaled by the feedback percentage and added to the input, so
            // at 50 each repeat is half as loud as the last.
            float o = d * m_feedback / 100f;
            m_delayBuffer[m_writeIndex++] = sample + o;

            m_readIndex %= DELAY_BUFFER_SIZE;
            m_writeIndex %= DELAY_BUFFER_SIZE;

            // Dry gain w and wet gain p always sum to 1. At a wet of 50 both are 0.5; at 100 only
            // the delayed signal is heard.
            float w = (100.0f - m_wet) / 100.0f;
            float p = m_wet / 100.0f;

            o = w * sample + p * d;

            return o;
        }

        //for internal use
        public int CalculateDelayedSamples(float trimPoint)
        {
            // Returns 0 for a negative time, negative feedback or a zero wet level.
            if (m_time < 0f || m_feedback < 0f || m_wet == 0f)
            {
                return 0;
            }

            float feedback = (float)System.Math.Min(m_feedback, 99f) / 100f; // don't allow 100% feedback
            float mix = m_wet / 100f;
            float samples = m_time * Globals.Settings.SampleRate;
            // 10 / m_time is the number of repeats that fit in ten seconds, so multiplying by the
            // samples per repeat caps the result at ten seconds of audio.
            float tailLength = 10f / m_time; // 10 seconds max
            // Log10 of a feedback fraction below 1 is negative, so decay is positive only for a
            // negative trimPoint. For example, trimPoint -3, feedback 50 and wet 100 give -3 / 1 /
            // -0.301 ≈ 9.97 repeats; at 0.5 s and 48000 Hz that is about 239,000 samples, under
            // the cap of 20 repeats.
            float decay = trimPoint / mix / (float)System.Math.Log10(feedback);
            int returnMe = (int)((System.Math.Min(tailLength, decay) * samples) + 0.5f);
            return returnMe;
        }

        //for external use when applying delay
        public static uint CalculateDelayedSamples(float delay, float feedback, float mix)
        {
            // mix is only checked for zero; otherwise it does not change the result.
            if (mix == 0)
            {
                return 0;
            }
            else if (delay < 0 || feedback < 0 || feedback > 100f)
            {
                return 0;
            }
            feedback = (float)System.Math.Min(feedback, 99.9f);
            float reduce = 1.0f;
            uint trim = 0;
            // Counts the repeats until the amplitude falls to 5% or below. At feedback 50 the
            // amplitude goes 0.5, 0.25, 0.125, 0.0625, 0.03125, so trim is 5, and a 0.5 s delay at
            // 48000 Hz gives 120000 samples. A feedback of 0 still counts one repeat.
            while (reduce > 0.05f)
            {
                reduce *= feedback / 100f;
                trim++;
            }
            return (uint)(delay * trim * Globals.Settings.SampleRate);
        }

        /// <summary>
        /// Same estimate as the instance overload, but it takes every value and the sample rate as
        /// arguments instead of reading the object's state.
        /// </summary>
        public static int CalculateDelayedSamples(float delay, float feedback, float mix, float trimPoint, float sampleRate)
        {
            if (delay < 0f || feedback < 0f || mix == 0f)
            {
                return 0;
            }

            float fb = (float)System.Math.Min(feedback, 99f) / 100f; // don't allow 100% feedback
            float mix2 = mix / 100f;

            float sampleLength = delay * sampleRate;
            float tailLength = 10f / delay; // 10 seconds max
            float decay = trimPoint / mix2 / (float)System.Math.Log10(fb);
            int returnMe = (int)((System.Math.Min(tailLength, decay) * sampleLength) + 0.5f);
            return returnMe;
        }
    }
}
