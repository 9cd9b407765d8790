using System;
using System.Linq;

namespace GameSynth.DSP
{
	public class Flanger
	{
		public enum FlangerShape
		{
			Sine,
			Triangle
		}

		private FlangerShape m_lfoShape;
		
		/** The hidepass cutoff recommended is around 150 Hz. */
		private float m_hiCutoff = 500; // Hz
		/** LFO rate [Hz] */
		private float m_lfoRate = 1; // Hz
		/** LFO amount is a percentage of the flanger delay [%]*/
		private float m_lfoAmount = 50; // %
		/** Delay pre LFO modulation*/
		private float m_preDelay = 0.01f; // seconds
		/* Delay time, min 0.1ms, testing shows that there is no effect above 1 ms*/
		private float m_delayTime = 1f; // seconds
        // The length of the delay line, in samples
		private uint m_delayInSamples;
		/** The delayline buffer*/
		private float[] m_buffer;
        // The offset into the buffer at which new samples are added
		private uint m_writeIndex;
        // The amount of time offset from the write hapointer at which samples are read
		private float[] m_readIndex;
		
		/** The input can be moved between voices or flanged.*/
		private uint m_voices = 4;
		/** LFO modulating the flanger effect.*/
		private LFO[] m_lfo;
		/** Feedback value. > 0. Studies show that flanger with -100% feedback has the same results as natural flanging echoes.
		 * NOTE: The feedback records the flanged signal and feeds it back in the delay line, thus creating an IIR filter, which 
		 * if it's too high will make the delay go crazy. A feedback of more than 95% is not recommended.*/
		private float m_feedback = 30; // %
		/** Controls the level of the delay line [0; 100 %]. In a real ideal flanger, this is 100%, meaning that only the delayline is present in the audio path */
		private float m_wetDryMix = 50; // %
	    // The smoothed flanger output
	    private float m_lastOutput;
	    private Highpass m_highpass;

	    private float[][] m_lfoBuffer;
        private float[] m_lfoRateBuffer;
        private float[] m_lfoDepthBuffer;
        private float[] m_dryWetMixBuffer;
        private float[] m_feedBackBuffer;
        private float[] m_lfoRateVariance;
        private float[] m_templfoRateBuffer;

	    public float DelayTime { get { return m_delayTime; } set { m_delayTime = value; } }
	    public float PreDelay { get { return m_preDelay; } set { m_preDelay = value; } }
	    public FlangerShape LFOShape { get { return m_lfoShape; } set { m_lfoShape = value; } }
	    public float LFORate { get { return m_lfoRate; } set { m_lfoRate = value; }}
	    public float LFOAmount { get { return m_lfoAmount; } set { m_lfoAmount = value; }}
	    public float WetDryMix { get { return m_wetDryMix; } set { m_wetDryMix = value; }}
	    public float Feedback { get { return m_feedback; } set { m_feedback = value; }}
	    public uint Voices { get { return m_voices; } set { m_voices = value; }}

	    public float[] LFORateBuffer { get { return m_lfoRateBuffer; } set { m_lfoRateBuffer = value; } }
        public float[] LFODepthBuffer { get { return m_lfoDepthBuffer; } set { m_lfoDepthBuffer = value; } }
        public float[] DryWetMixBuffer { get { return m_dryWetMixBuffer; } set { m_dryWetMixBuffer = value; } }
	    public float[] FeedbackBuffer { get { return m_feedBackBuffer; } set { m_feedBackBuffer = value; } }
		
		public Flanger(float hiCutoff, uint voices, float delayTime, FlangerShape lfoShape, float lfoRate, float lfoAmount, 
			float feedback, float wetDryMix)
		{
			// Delay length in whole samples; at 44100 Hz a 0.01 s delay gives 441 samples.
			m_delayInSamples = (uint)(delayTime * Globals.Settings.SampleRate);
			// The ring buffer holds twice the delay so an LFO swing of up to +100% of the delay
			// still stays inside one lap of the buffer.
			uint inBufferSize = (uint)(m_delayInSamples * 2.0f); // should be enough, but can produce crackling for too high delay times...
			m_buffer = new float[inBufferSize];
			// Because the input can be moved between voices we allocate the max possible for num inits
			m_voices = voices;
			
			// One fractional read position per voice; the voice count is fixed here, so changing
			// Voices afterwards does not resize these arrays.
			m_readIndex = new float[m_voices];
			m_writeIndex = 0;
			m_lastOutput = 0.0f;
			m_hiCutoff = hiCutoff;
			m_wetDryMix = wetDryMix;
			m_feedback = feedback;
			m_lfoAmount = lfoAmount;
			m_lfoShape = lfoShape;

			m_lfo = new LFO[m_voices];
			// Use a seed to get the same results all the time:
			System.Random rnd = new System.Random(4699);
			// Each LFO runs up to 5% faster than lfoRate and starts at a different phase (360,
			// 180, 120, 90 degrees for four voices), so the voices drift apart instead of moving
			// together.
			for(uint i=0;i<m_voices;i++)
			{
				m_lfo[i] = new LFO();
				m_lfo[i].Amplitude = 1.0f;
				m_lfo[i].Pitch = lfoRate*(1.0f + 0.05f*(float)rnd.NextDouble());
				m_lfo[i].Phase = 360.0f/(float)(i+1);
				m_lfo[i].Pol = LFO.Polarity.Both;
				if(m_lfoShape == FlangerShape.Sine)
					m_lfo[i].Waveform = LFO.Shape.Sine;
				else
					m_lfo[i].Waveform = LFO.Shape.Triangle;
				
				m_lfo[i].Retrigger();
			}
			
			m_highpass = new Highpass(m_hiCutoff);
		}


	    public float Tick(float input)
		{
	        // The input is high-passed before it reaches the delay line, so low frequencies are
	        // neither delayed nor fed back.
	        input = m_highpass.Tick(input);
			// Write to the input
			m_buffer[m_writeIndex] = input - (m_lastOutput*m_feedback/100.0f);

	        // Leap forward is so this doesn't act like an IIR filter, and therefore blow up as you increase the feedback
	        m_buffer[m_writeIndex] /= (1.0f + (m_feedback/100.0f));		
			
			float output = 0.0f;

			for(uint i=0;i<m_voices;i++)
			{
				// The floating point index we read from is delayTime/voices
				float tReadIndex = ((float)m_delayInSamples/((float)i+1))*(1 + (m_lfoAmount/100.0f)*m_lfo[i].Tick());
				float trueIndex = (m_writeIndex - tReadIndex);
                // Array is a ring buffer, so need to go around if negative
                while (trueIndex < 0)
                    trueIndex += m_buffer.Length;
                // Should also go around if index equal to or greater than length
                while (trueIndex >= m_buffer.Length)
                    trueIndex -= m_buffer.Length;

				// Do some rounding to prevent clicks
				if (trueIndex > m_buffer.Length - 2)
					output += ((float)m_buffer[(uint)trueIndex] + (m_buffer[0] - (float)m_buffer[(uint)trueIndex]) * 
						(trueIndex - (float)Math.Truncate(trueIndex)));
				else
					output += ((float)m_buffer[(uint)trueIndex] + (m_buffer[(uint)trueIndex+1] - (float)m_buffer[(uint)trueIndex]) * 
						(trueIndex - (float)Math.Truncate(trueIndex)));
			}
			
			// need to reduce amplitude for repeat filter, too...
			m_lastOutput = output/2;

			float wet = m_wetDryMix/100.0f;

			output = m_lastOutput*wet + input*(1.0f - wet);
			
			// Move forwards to the next position in the circular buffer
			m_writeIndex++;
			// wrap if it's out of range
			if(m_writeIndex == m_buffer.Length)
				m_writeIndex = 0;

			// The output is always limited to ±0.99, so feedback build-up is cut off instead of
			// passing full scale.
			return MathUtils.Clamp(output, -0.99f, 0.99f);
		}

        /// <summary>
        /// Must be called before ProcessFirstChannel, and LFORateBuffer, LFODepthBuffer,
        /// DryWetMixBuffer and FeedbackBuffer must also be set; every array needs
        /// controlRateBufferSize entries.
        /// </summary>
        public void InitForBlockProcessing(int controlRateBufferSize)
        {
            // Instead lfoRate can be sent in arrays per second... then update rate is 24 per second => 24 times load on a 44.1 kHz buffer for example.
            // Make sure the arrays are initialized with enough buffer space...
            m_lfoBuffer = new float[m_voices][];
            for (int i = 0; i < m_voices; i++)
                m_lfoBuffer[i] = new float[controlRateBufferSize];

            m_templfoRateBuffer = new float[controlRateBufferSize];

            m_lfoRateVariance = new float[m_voices];
            // Same seed and formula as the constructor, so block processing gets the same
            // per-voice rate spread as Tick.
            System.Random rnd = new System.Random(4699);
            for (uint i = 0; i < m_voices; i++)
            {
                m_lfoRateVariance[i] = 1.0f + 0.05f * (float)rnd.NextDouble();
            }
        }

	    /// <summary>
	    /// audioData is interleaved with `channel` channels; only the first channel is read, and
	    /// the mono result is written into every channel of each frame.
	    /// </summary>
	    public void ProcessFirstChannel(float[] audioData, int inputLength, int channel, int a2kRate)
        {
            m_highpass.ProcessFirstChannel(audioData, inputLength, channel);

            // Update LFOs

            for (uint v = 0; v < m_voices; v++)
            {
                // Variant
                for (int i = 0; i < m_templfoRateBuffer.Length; i++)
                    m_templfoRateBuffer[i] = m_lfoRateBuffer[i] * m_lfoRateVariance[v];

                // Control-rate buffers hold one value per a2kRate audio frames, so control index =
                // frame / a2kRate.
                m_lfo[v].ProcessInKRate(m_lfoBuffer[v], m_templfoRateBuffer, a2kRate);

                // Apply variable modulation
                for (int i = 0; i < m_lfoBuffer[v].Length; i++)
                {
                    // Turns the raw LFO into a delay multiplier; at 50% depth and an LFO value of
                    // -1 it gives 0.5.
                    m_lfoBuffer[v][i] = 1.0f + m_lfoDepthBuffer[i] * 0.01f * m_lfoBuffer[v][i];
                }
            }

            float divA2K = 1.0f / (float)a2kRate;

	        for (int i = 0; i < inputLength; i += channel)
	        {
                // Input is mono
	            float input = audioData[i];
                // Control-rate index of this frame; with a2kRate 32, frame 70 reads entry 2.
                int read2kIndex = (i / channel) / a2kRate;

		        float tempFB = m_feedBackBuffer[read2kIndex] * 0.01f;

                // Write to the input
                m_buffer[m_writeIndex] = input - (m_lastOutput * tempFB);
                // Leap forward is so this doesn't act like an IIR filter, and therefore blow up as you increase the feedback
                m_buffer[m_writeIndex] /= (1.0f + (tempFB));

                int index0 = (i / channel) / a2kRate;
                // Clamped to the last entry so interpolation at the end of the block does not read
                // past the control arrays.
                int index1 = Math.Min(index0 + 1, m_lfoRateBuffer.Length - 1);

                int linearWeightIndex = (i / channel);
                // Fraction of the way through the current control period; frame 70 at a2kRate 32
                // gives 6/32.
                float weight = (linearWeightIndex - linearWeightIndex / a2kRate * a2kRate) * divA2K;

                float output = 0.0f;
                for (uint v = 0; v < m_voices; v++)
                {
                    // The floating point index we read from is delayTime/voices
                    float tempReadIndex = ((float)m_delayInSamples / ((float)v + 1.0f)) *
                        Interpolation.Linear(m_lfoBuffer[v][index0], m_lfoBuffer[v][index1], weight);

                    float trueIndex = m_writeIndex - tempReadIndex;

                    // Array is a ring buffer, so wrap the index into its range
					float preWrap = trueIndex - (float)Math.Floor(trueIndex / (float)m_buffer.Length) * (float)m_buffer.Length;
		        
					int integerIndex = (int)preWrap;
					float fractionalIndex = preWrap - integerIndex;
					int integerIndex2 = integerIndex + 1;

			        // Wrap second index if needed
			        integerIndex -= (integerIndex / m_buffer.Length) * m_buffer.Length;
					// Integer modulo brings integerIndex2 back to 0 when it steps past the last
					// sample.
					integerIndex2 -= (integerIndex2 / m_buffer.Length) * m_buffer.Length;

                    output += Interpolation.Linear(m_buffer[integerIndex], m_buffer[integerIndex2], fractionalIndex);
                }

				// need to reduce amplitude for repeat filter, too...
                m_lastOutput = output / 2f;

                float wet = m_dryWetMixBuffer[read2kIndex] * 0.01f;
                float finalOut = m_lastOutput * wet + input * (1.0f - wet);

				// Move forwards to the next position in the circular buffer
				m_writeIndex++;
				// wrap if it's out of range
                if (m_writeIndex == m_buffer.Length)
                    m_writeIndex = 0;

                finalOut = MathUtils.Clamp(finalOut, -0.99f, 0.99f);

                // Fill channels:
                for (int c = 0; c < channel; c++)
                    audioData[i + c] = finalOut;
	        }
        }

        /// <summary>
        /// Drops the per-block arrays; InitForBlockProcessing and the buffer setters must run again
        /// before block processing can resume.
        /// </summary>
        public void ReleaseBlockProcessing()
        {
            m_lfoBuffer = null;
            m_lfoRateBuffer = null;
            m_lfoDepthBuffer = null;
            m_dryWetMixBuffer = null;
            m_feedBackBuffer = null;
            m_templfoRateBuffer = null;
            m_lfoRateVariance = null;
        }
	}
}
