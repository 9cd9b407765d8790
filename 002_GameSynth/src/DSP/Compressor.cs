/*
 * Applies dynamic range compression to interleaved mono or stereo buffers. Each call converts its
 * gains from dB and runs the signal through envelope detectors that are kept as fields between
 * calls. It converts the envelope to dB and computes a per-frame gain reduction from threshold,
 * ratio and a soft knee. For stereo, the two envelopes are linked by their maximum so both
 * channels get the same gain. One Process overload takes fixed dB gains and returns a copy; the
 * other takes control-rate gain arrays and works in place.
 */
using System;

using GameSynth.Data;

#pragma warning disable 1591

namespace GameSynth.DSP
{
    /// <summary>
    /// A Dynamic Range Compressor.
    /// </summary>
    public class Compressor
    {
        public Compressor(float threshold, float ratio, float knee, float preGain, float postGain, float attackTime, float releaseTime, 
                          float lookAhead, float sampleRate, EnvelopeDetector.DetectionMode detectMode)
        {
            m_threshold = threshold;
            m_ratio = ratio;
            m_knee = knee;
            m_preGain = preGain;
            m_postGain = postGain;
            m_attackTime = attackTime;
            m_releaseTime = releaseTime;
            m_lookaheadTime = lookAhead;
            m_detectMode = detectMode;
            m_EnvelopeDetector = new EnvelopeDetector[6];
            for (int i = 0; i < 6; i++)
            {
                // Attack and release are given in milliseconds and passed to the detectors in
                // seconds. Six detectors are built, and Process reads the first two.
                m_EnvelopeDetector[i] = new EnvelopeDetector(attackTime * 0.001f, releaseTime * 0.001f, sampleRate, m_detectMode);
            }
        }

        public float[] Process(float[] data, uint numChannels)
        {
            float postGain = Converter.DBToLinear(m_postGain);

            // The knee width is a fraction of the threshold's magnitude in dB: threshold -10 and
            // knee 0.2 give a 2 dB knee running from -11 to -9.
            float knee = System.Math.Abs(m_threshold * m_knee);
            float kneeMin = m_threshold - knee / 2;
            float kneeMax = m_threshold + knee / 2;

            // A pre-gain of 0 dB is unity, so the scaling pass is skipped.
            if (m_preGain != 0)
            {
                float preGain = Converter.DBToLinear(m_preGain);
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] *= preGain;
                }
            }

            float[][] env = new float[numChannels][];
            if (numChannels == 2)
            {
                float[][] process;
                DeinterleaveBuffer(data, out process, (int)numChannels);

                this.m_EnvelopeDetector[0].GetEnvelope(process[0], out env[0]);
                this.m_EnvelopeDetector[1].GetEnvelope(process[1], out env[1]);
                // Taking the louder channel per frame gives both channels one shared gain curve,
                // which is stored back into env[0].
                for (int i = 0; i < env[0].Length; i++)
                {
                    env[0][i] = System.Math.Max(env[0][i], env[1][i]);
                }
            }
            else if (numChannels == 1)
            {
                this.m_EnvelopeDetector[0].GetEnvelope(data, out env[0]);
            }

            uint frame = 0;
            uint dataIndex = 0;
            // frame walks the interleaved samples in steps of numChannels, while dataIndex counts
            // frames into the envelope.
            while (frame < data.Length)
            {
                float samp = Converter.LinearToDB(env[0][dataIndex]);
                // For ratio 4 this slope term is 0.75. An envelope at -4 dB with threshold -10
                // then gets 0.75 × (-10 - -4) = -4.5 dB.
                float ratio = 1.0f - 1.0f / m_ratio;
                float gain = 0;
                if (knee > 0 && samp > kneeMin && samp < kneeMax)
                {
                    // Inside the knee the slope is scaled by half the position across it. At -10
                    // dB in a knee from -11 to -9, the slope becomes 0.1875 and the gain -0.1875
                    // dB.
                    ratio *= ((samp - kneeMin) / knee) * 0.5f;
                    gain = ratio * (kneeMin - samp);
                   
                }
                else
                {
                    gain = ratio * (m_threshold - samp);
                    // Below the threshold the formula yields a positive gain, so it is capped at 0
                    // dB and quiet signal passes unchanged apart from post-gain.
                    gain = Math.Min(0, gain);
                }
                gain = Converter.DBToLinear(gain);


                for (int i = 0; i < numChannels; i++)
                {
                    data[frame + i] *= gain * postGain;
                }
                frame += numChannels;
                dataIndex++;
            }

            // data has already been scaled in place; the caller also receives a separate copy.
            float[] ret = new float[data.Length];
            for (uint i = 0; i < data.Length; i++)
            {
                ret[i] = data[i];
            }
            return ret;
        }

        public void Process(float[] data, int inputLength, int numChannels, float[] preGain, float[] postGain, int a2kRate)
        {
            float derivedThresh = System.Math.Abs(m_threshold * m_knee);
            float kneeMin = m_threshold - derivedThresh / 2;
            float kneeMax = m_threshold + derivedThresh / 2;

            // The array is passed through AudioUtils.DBToLinear before its entries are used as
            // multipliers.
            AudioUtils.DBToLinear(preGain);
            for (int i = 0; i < inputLength / numChannels; ++i)
            {
                // Gain arrays hold one value per a2kRate frames: with a2kRate 64, frames 0 to 63
                // use preGain[0].
                int audioRateK = i / a2kRate;
                int beginIndex = i * numChannels;
                for (int j = 0; j < numChannels; ++j)
                {
                    data[beginIndex + j] *= preGain[audioRateK];
                }
            }

            float[][] env = new float[numChannels][];
            if (numChannels == 2)
            {
                float[][] process;
                DeinterleaveBuffer(data, out process, numChannels);

                this.m_EnvelopeDetector[0].GetEnvelope(process[0], out env[0]);
                this.m_EnvelopeDetector[1].GetEnvelope(process[1], out env[1]);
                for (int i = 0; i < env[0].Length; i++)
                {
                    env[0][i] = System.Math.Max(env[0][i], env[1][i]);
                }
            }
            else if (numChannels == 1)
            {
                this.m_EnvelopeDetector[0].GetEnvelope(data, out env[0]);
            }

            int frame = 0;
            int dataIndex = 0;
            while (frame < data.Length)
            {
                float samp = Converter.LinearToDB(env[0][dataIndex]);
                float ratio = 1.0f - 1.0f / m_ratio;
                float gain = 0;
                if (derivedThresh > 0 && samp > kneeMin && samp < kneeMax)
                {
                    ratio *= ((samp - kneeMin) / derivedThresh) * 0.5f;
                    gain = ratio * (kneeMin - samp);
                   
                }
                else
                {
                    gain = ratio * (m_threshold - samp);
                    gain = Math.Min(0, gain);
                }
                gain = Converter.DBToLinear(gain);


                for (int i = 0; i < numChannels; i++)
                {
                    data[frame + i] *= gain;
                }
                frame += numChannels;
                dataIndex++;
            }

            AudioUtils.DBToLinear(postGain);
            for (int i = 0; i < inputLength / numChannels; ++i)
            {
                int audioRateK = i / a2kRate;
                int beginIndex = i * numChannels;
                for (int j = 0; j < numChannels; ++j)
                {
                    data[beginIndex + j] *= postGain[audioRateK];
                }
            }
        }

        private float m_threshold = -10.0f;
        private float m_ratio = 1.0f;
        private float m_knee = 0.2f;
        private float m_preGain; // dB
        private float m_postGain; // dB
        private float m_attackTime = 10.0f; // ms
        private float m_releaseTime = 50.0f; // ms
        private float m_lookaheadTime;
        public EnvelopeDetector.DetectionMode m_detectMode;
        private EnvelopeDetector[] m_EnvelopeDetector;

        public static void DeinterleaveBuffer(float[] source, out float[][] output, int sourceChannels)
        {
            // Integer division drops any trailing partial frame. Stereo [L0,R0,L1,R1] becomes
            // [[L0,L1],[R0,R1]].
            int numFrames = source.Length / sourceChannels;
            output = new float[sourceChannels][];
            for (int i = 0; i < sourceChannels; ++i)
            {
                output[i] = new float[numFrames];
                for (int j = 0; j < numFrames; ++j)
                {
                    output[i][j] = source[j * sourceChannels + i];
                }
            }
        }
    }
}
