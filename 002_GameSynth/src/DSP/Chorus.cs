/*
 * Mixes a signal with several copies read from one circular delay line. Each voice reads at its
 * own base delay (the full delay divided by the voice number) swept by its own LFO, and the voice
 * sum is then blended with the dry input. Tick handles one sample using the stored depth and mix.
 * The block path needs InitForBlockProcessing first to size the per-voice control buffers;
 * ProcessFirstChannel then takes rate, depth and mix as control-rate arrays, and
 * ReleaseForBlockProcessing drops the buffers afterwards.
 */
using System;
using System.Linq;

namespace GameSynth.DSP
{
    /// <summary>
    /// A flanging effect.
    /// </summary>
    public class Chorus
    {
        public enum ChorusShape{
            Sine =0, Triangle
        };

        public float LFORate
        {
            get
            {
                return m_lfoRate;
            }
            set
            {
                m_lfoRate = value;
            }
        }

        public float LFOAmount
        {
            get
            {
                return m_lfoAmount;
            }
            set
            {
                m_lfoAmount = value;
            }
        }

        public float DelayTime
        {
            get
            {
                return m_delayTime;
            }
            set
            {
                m_delayTime = value;
            }
        }

        public float PreDelay
        {
            get
            {
                return m_preDelay;
            }
            set
            {
                m_preDelay = value;
            }
        }

        public ChorusShape LFOShape
        {
            get
            {
                return m_lfoShape;
            }
            set
            {
                m_lfoShape = value;
            }
        }

        public uint Voices
        {
            get
            {
                return m_voices;
            }
            set
            {
                // Clamped to the number of LFOs built in the constructor, so raising Voices later
                // cannot index past m_lfo.
                m_voices = Math.Min(value, (uint)m_lfo.Length);
            }
        }

        public float WetDryMix
        {
            get
            {
                return m_wetDryMix;
            }
            set
            {
                m_wetDryMix = value;
            }
        }

        float m_lfoRate = 1.0f;
        float m_lfoAmount = 50f;
        float m_preDelay = 0.01f;
        float m_delayTime = 1.0f;
        uint m_voices = 4;
        ChorusShape m_lfoShape;
        float m_wetDryMix = 50.0f;
        
        uint m_delayInSamples;
        float[] m_buffer;
        int m_writeIndex;
        LFO[] m_lfo;

        // Buffers used for block processing.
        float[][] m_lfoBuffer;

        public Chorus(uint voices, float delayTime, ChorusShape lfoShape, float lfoRate, float lfoAmount, float wetDryMix)
        {
            m_delayInSamples = (uint)(delayTime * Globals.Settings.SampleRate);
            // The buffer is twice the base delay long: 0.01 s at 48000 Hz gives 480 samples of
            // delay and a 960-sample buffer.
            uint size = (uint)((float)m_delayInSamples * 2);
            m_buffer = new float[size];
            m_voices = voices;
            m_writeIndex = 0;
            m_wetDryMix = wetDryMix;
            m_lfoAmount = lfoAmount;
            m_lfoShape = lfoShape;

            m_lfo = new LFO[m_voices];

            for (uint i = 0; i < m_voices; i++)
            {
                m_lfo[i] = new LFO();
                m_lfo[i].Amplitude = 1.0f;
                m_lfo[i].Pitch = lfoRate;
                // Spreads the voice phases as 360/(i+1), giving 360, 180, 120 and 90 degrees for
                // four voices.
                m_lfo[i].Phase = 360.0f / (float)(i + 1);
                m_lfo[i].Pol = LFO.Polarity.Both;
                switch (m_lfoShape)
                {
                    case ChorusShape.Sine:
                        m_lfo[i].Waveform = LFO.Shape.Sine;
                        break;
                    default:
                        m_lfo[i].Waveform = LFO.Shape.Triangle;
                        break;
                }
                m_lfo[i].Retrigger();
            }
        }

        public float Tick(float input)
        {
            // The input is written before any read, so a delay of zero reads the current sample.
            m_buffer[m_writeIndex] = input;
            float outputSignal = 0;

            for (uint i = 0; i < m_voices; i++)
            {
                // Voice i's base delay is m_delayInSamples/(i+1), scaled by 1 plus lfoAmount
                // percent of the LFO value: with 480 samples, amount 50 and an LFO swinging ±1,
                // voice 1 sweeps between 120 and 360 samples.
                float delay = (float)m_delayInSamples / (float)(i + 1) * (1.0f + (m_lfoAmount / 100f) * m_lfo[i].Tick());
                float testRI = m_writeIndex - delay;

                while (testRI < 0)
                    testRI += m_buffer.Length;
                while (testRI >= m_buffer.Length)
                    testRI -= m_buffer.Length;

                // Linear interpolation between the read slot and its neighbour. Near the end of
                // the array the neighbour is taken from index 0, the wrap-around slot, so the next
                // index never runs past the buffer.
                if (testRI > m_buffer.Length - 2)
                    outputSignal += m_buffer[(uint)testRI] + (m_buffer[0] - m_buffer[(uint)testRI])
                    * (testRI - (float)(Math.Truncate(testRI)));
                else
                    outputSignal += m_buffer[(uint)testRI] + (m_buffer[(uint)testRI + 1] - m_buffer[(uint)testRI])
                    * (testRI - (float)(Math.Truncate(testRI)));
            }

            // The mix is a percentage: 50 gives equal wet and dry, and 100 gives only the voice
            // sum, which is not divided by the voice count.
            float wetDryRatio = m_wetDryMix / 100f;
            float output = outputSignal * wetDryRatio + input * (1f - wetDryRatio);
            m_writeIndex++;

            if (m_writeIndex == m_buffer.Length)
                m_writeIndex = 0;

            return output;
        }

        /// <summary>
        /// Must be called before ProcessFirstChannel, with a size covering every control-rate slot
        /// held by the lfoRate, lfoDepth and wetDryMix arrays.
        /// </summary>
        public void InitForBlockProcessing(int controlRateBufferSize)
        {
            m_lfoBuffer = new float[m_voices][];
            for (int i = 0; i < m_voices; ++i)
            {
                m_lfoBuffer[i] = new float[controlRateBufferSize];
            }
        }

        /// <summary>
        /// Processes interleaved audio, where channel is the channel count and inputLength counts
        /// all samples. Only the first channel of each frame is read, and the result is written to
        /// every channel of that frame.
        /// </summary>
        public void ProcessFirstChannel(float[] audioData, int inputLength, int channel, float[] lfoRate, float[] lfoDepth, float[] wetDryMix, int a2kRate)
        {
            // =====================
            // Calculate LFO signals
            // =====================

            for (int v = 0; v < m_voices; v++)
            {
                m_lfo[v].ProcessInKRate(m_lfoBuffer[v], lfoRate, a2kRate);
                for (int i = 0; i < lfoDepth.Length; ++i)
                {
                    // Each LFO slot becomes a delay multiplier of 1 + depth% × LFO, the block
                    // counterpart of the factor Tick computes per sample.
                    m_lfoBuffer[v][i] =  1f + (lfoDepth[i] * 0.01f) * m_lfoBuffer[v][i];
                }
            }

            // ===============
            // Apply the chorus
            // ===============
            float inv_a2kRate = 1.0f / (float)a2kRate;
            int maxKSignalIndex = lfoRate.Length - 1;
            int delayBufferSize = m_buffer.Length;

            for (int i = 0; i < inputLength; i += channel)
            {
                float input = audioData[i];
                m_buffer[m_writeIndex] = input;

                // K-Rate ticks and interpolation.
                int audioDataIndex = i/channel;
                int kTickIndex = audioDataIndex / a2kRate;
                int nextKTickIndex = Math.Min(kTickIndex + 1, maxKSignalIndex);
                // Control slots are interpolated across each run of a2kRate frames: with a2kRate
                // 64, frame 100 uses slots 1 and 2 with weight 0.5625. nextKTickIndex is clamped
                // so the last frames hold the final slot.
                float x = (audioDataIndex - kTickIndex * a2kRate) * inv_a2kRate;

                // ==================
                // Duplicated controle code from the Tick function.
                // ==================
                float totalDelayedSignal = 0;

                for (uint voice = 0; voice < m_voices; voice++)
                {
                    // m_lfoBuffer[voice] is used to modulate the delay.
                    float delay = (float)m_delayInSamples / (float)(voice + 1)
                        * Interpolation.Linear(m_lfoBuffer[voice][kTickIndex], m_lfoBuffer[voice][nextKTickIndex], x);

                    // Calculate index of the delayed signal
                    float targetRI = (float)(m_writeIndex - delay);
                    // Floor-based modulo keeps negative positions in range: write index 10 minus a
                    // delay of 100.25 in a 960-sample buffer gives -90.25, which maps to 869.75,
                    // read as 0.75 of the way from slot 869 to 870.
                    float realReadIndex = targetRI - (float)Math.Floor(targetRI / delayBufferSize) * delayBufferSize;

                    int readIndex = (int)realReadIndex;
                    float xFract = realReadIndex - readIndex;
                    int nextReadIndex = readIndex + 1;
                    // Wraps the neighbour from the last slot back to 0.
                    nextReadIndex -= (nextReadIndex / delayBufferSize) * delayBufferSize;
                    readIndex -= (readIndex / delayBufferSize) * delayBufferSize;

                    totalDelayedSignal += Interpolation.Linear(
                        m_buffer[readIndex],
                        m_buffer[nextReadIndex],
                        xFract
                        );
                }

                // K-Rate ticks and interpolation.
                float wetDryRatio = wetDryMix[kTickIndex] * 0.01f;
                // The mix comes from the current control slot without interpolation.
                float output = totalDelayedSignal * wetDryRatio + input * (1f - wetDryRatio);

                // Increment the write index.
                m_writeIndex++;

                // Wraps the write index to 0 at the end of the buffer.
                m_writeIndex -= (m_writeIndex / delayBufferSize) * delayBufferSize;

                // Output the processed signal to all output channels.
                // We are currently using SPF data layout for audio data.
                for (int chan = 0; chan < channel; ++chan)
                {
                    audioData[i + chan] = output;
                }
            }
        }

        /// <summary>
        /// ProcessFirstChannel needs InitForBlockProcessing to run again after this.
        /// </summary>
        public void ReleaseForBlockProcessing()
        {
            m_lfoBuffer = null;
        }
    }
}
