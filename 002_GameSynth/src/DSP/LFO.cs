/*
 * Generates low-frequency modulation signals in seven shapes, either one sample per Tick call or a
 * buffer at a time through the ProcessInKRate and ProcessInARate entry points. Every path shares
 * one normalized phase accumulator (m_index). Each step adds an increment derived from frequency
 * and sample rate, and the accumulator wraps once its sum passes 1. Each wrap raises
 * NewPeriodEvent with a running period number and the audio-sample time since the last Retrigger.
 * Buffer paths choose a per-shape delegate with the polarity mapping built in, then scale each
 * value by a linear fade-in gain. Retrigger resets the phase, random seed, counters and fade-in
 * length, so the Phase and FadeIn settings take hold only from the next Retrigger.
 */
using System;

namespace GameSynth.DSP {
	/// <summary>
	/// Class in charge of generating an KRate low frecuency oscilator signal
	/// </summary>
	public class LFO {

        public LFO() { }

		/// <summary>
		/// Gets or sets the Shape of the LFO.
		/// </summary>
		public Shape Waveform {
			get { return m_shape; }
			set { m_shape = value; }
		}

		/// <summary>
		/// Gets or sets the Polarity of the LFO.
		/// </summary>
		public Polarity Pol {
			get { return m_polarity; }
			set { m_polarity = value; }
		}

		/// <summary>
		/// Gets or sets the Pitch (Hz).
		/// </summary>
		public float Pitch {
			// Hz. Tick and the ProcessInKRate overload without a frequency buffer divide it by the
			// sample rate to get the phase step. The other entry points take per-step frequencies
			// instead.
			get { return m_pitch; }
			set { m_pitch = value; }
		}

		/// <summary>
		/// Gets or sets the Amplitude [0-1]
		/// </summary>
		public float Amplitude {
			// Scales every shape except SampleAndHold, whose held value is used unscaled. Polarity
			// offsets are added after scaling, so with Both an amplitude of 0.5 makes the saws
			// span -1 to 0.
			get { return m_amp; }
			set { m_amp = value; }
		}

		/// <summary>
		/// Gets or sets the phase.
		/// </summary>
		public float Phase {
			// In degrees. It is read only by Retrigger, so setting it does not move a running LFO.
			get { return m_phase; }
			set { m_phase = value; }
		}

		/// <summary>
		/// Gets or sets the delay.
		/// </summary>
		public float Delay {
			get { return m_delay; }
			set { m_delay = value; }
		}

		/// <summary>
		/// Gets or sets the fade in delay.
		/// </summary>
		public float FadeIn {
			// Seconds. It is converted to samples only in Retrigger, so a change applies from the
			// next retrigger.
			get { return m_fadeIn; }
			set { m_fadeIn = value; }
		}

		/// <summary>
		/// Retrigger this LFO, resetting to time zero and starting period at zero.
		/// </summary>
		public void Retrigger() {
            m_random = new Random(55); // RESET RANDOM SEED FOR ALWAYS SAME SEQUENCE
            // Converts degrees to normalized phase, e.g. 90 gives 0.25.
            m_index.Set(m_phase / 360.0f);
			// Draws a held value right away, so SampleAndHold has an output before the first wrap.
			m_lastSHValue = (float)m_random.NextDouble();
			// Period numbering restarts at zero. Because the sample index is also reset below, the
			// next Tick or buffer call raises the first event again.
			m_numPeriods = 0;
            // Fade-in length in audio samples, e.g. 0.5 s at 48000 Hz gives 24000. Zero disables
            // the ramp.
            m_fadeInSamples = (uint)(m_fadeIn * Globals.Settings.SampleRate);
            m_sampleIndex = 0;
		}

		/// <summary>
		/// Compute one sample
		/// </summary>
		/// <returns>one sample</returns>
		public float Tick() {
			float val = 0.0f;

            // Per-audio-sample increment, recomputed every call so Pitch changes apply
            // immediately.
            m_inc = m_pitch / Globals.Settings.SampleRate;

            // Random output ignores the phase, so no period events are raised for it here,
            // although the phase still advances below.
            if (m_shape != Shape.Random) {
                if (m_sampleIndex == 0) RaiseEvent(m_numPeriods++, m_sampleIndex);
                // Subtracts exactly one period per tick, whereas the buffer paths subtract the
                // whole-number part of the sum.
                if (m_index.Sum > 1.0f) {
                    m_index.Minus(1.0f);
                    RaiseEvent(m_numPeriods++, m_sampleIndex);
                    // A new held value is drawn only when a period starts.
                    if (m_shape == Shape.SampleAndHold) m_lastSHValue = (float)m_random.NextDouble();
                }                
            }

			switch (m_shape) {
				case Shape.Sine:
					// The raw sine spans -amp to amp. The next line maps it to 0.5 plus or minus
					// amp/2, so amplitude 1 gives 0 to 1.
					val = m_amp * SineOsc.FastSin(2.0f * (float)Math.PI * m_index.Sum);
					val = 0.5f * (val + 1.0f); // Normalized 0 - 1
					break;

				case Shape.SawUp:
					val = m_amp * m_index.Sum;
					break;

				case Shape.SawDown:
					val = m_amp * (1.0f - m_index.Sum);
					break;

				case Shape.Pulse:
					// High for the second half of the period; a phase of exactly 0.5 still gives
					// 0.
					if (m_index.Sum > 0.5)
						val = m_amp;
					else
						val = 0.0f;
					break;

				case Shape.Random:
					val = (float)(m_amp * m_random.NextDouble());
					break;

				// Rises from 0 to amp over the first half and falls back over the second, e.g.
				// phase 0.75 gives amp/2.
				case Shape.Triangle:
					if (m_index.Sum < 0.5f)
						val = m_amp * m_index.Sum / 0.5f;
					else
						val = m_amp * (1.0f - (m_index.Sum - 0.5f) / 0.5f);
					break;

				case Shape.SampleAndHold:
					val = m_lastSHValue;
					break;
			}

			// Polarity is applied after the shape. With amplitude 1, Both maps 0..1 onto -1..1 and
			// Negative onto -1..0.
			switch (m_polarity) {
				case Polarity.Both:
					val = val * 2.0f - 1.0f;
					break;

				case Polarity.Negative:
					val = val - 1.0f;
					break;

				case Polarity.Positive:
					// unchanged
					break;
			}

            // The fade-in scales after the polarity offset, so during the ramp the signal is
            // pulled toward 0, not toward its low point. Halfway through, a value of -1 becomes
            // -0.5.
            if (m_fadeIn > 0 && m_sampleIndex < m_fadeInSamples) val *= (float)m_sampleIndex / (float)m_fadeInSamples;

            // The phase advances after the value is computed, so the first output uses the start
            // phase set by Retrigger.
            m_index.Add(m_inc);
            m_sampleIndex++;

            return val;
		}

        /// <summary>
        /// Writes one value per element, each standing for a2kRate audio samples, at the constant
        /// Pitch. It dispatches on the current Shape to the matching filler.
        /// </summary>
        public void ProcessInKRate(float[] kRateBuffer, int a2kRate) {
            switch (m_shape) {
                case Shape.Sine:
                    FillBufferWithSineInKRate(kRateBuffer, a2kRate);
                    break;
                case Shape.SawUp:
                    FillBufferWithSawInKRate(kRateBuffer, a2kRate);
                    break;
                case Shape.SawDown:
                    FillBufferWithSawDownInKRate(kRateBuffer, a2kRate);
                    break;
                case Shape.Pulse:
                    FillBufferWithPulseInKRate(kRateBuffer, a2kRate);
                    break;
                case Shape.Random:
                    FillBufferWithRandomInKRate(kRateBuffer, a2kRate);
                    break;
                case Shape.Triangle:
                    FillBufferWithTriangleInKRate(kRateBuffer, a2kRate);
                    break;
                case Shape.SampleAndHold:
                    FillBufferWithSampleAndHoldInKRate(kRateBuffer, a2kRate);
                    break;
            }
        }

        /// <summary>
        /// Like the constant-pitch overload, but takes one frequency in Hz per control value; freq
        /// must be at least as long as kRateBuffer.
        /// </summary>
        public void ProcessInKRate(float[] kRateBuffer, float[] freq, int a2kRate) {
            switch (m_shape) {
                case Shape.Sine:
                    FillBufferWithSineInKRate(kRateBuffer, freq, a2kRate);
                    break;
                case Shape.SawUp:
                    FillBufferWithSawInKRate(kRateBuffer, freq, a2kRate);
                    break;
                case Shape.SawDown:
                    FillBufferWithSawDownInKRate(kRateBuffer, freq, a2kRate);
                    break;
                case Shape.Pulse:
                    FillBufferWithPulseInKRate(kRateBuffer, freq, a2kRate);
                    break;
                case Shape.Random:
                    FillBufferWithRandomInKRate(kRateBuffer, freq, a2kRate);
                    break;
                case Shape.Triangle:
                    FillBufferWithTriangleInKRate(kRateBuffer, freq, a2kRate);
                    break;
                case Shape.SampleAndHold:
                    FillBufferWithSampleAndHoldInKRate(kRateBuffer, freq, a2kRate);
                    break;
            }
        }

        /// <summary>
        /// Writes one value per audio sample. freq holds one frequency per block of a2kRate
        /// samples, so it needs at least ceil(audioBuffer.Length / a2kRate) entries. With
        /// useExternalSync, each true flag in syncBuffer retriggers before that sample, and the
        /// flag is then overwritten with this LFO's own period starts.
        /// </summary>
        public void ProcessInARate(float[] audioBuffer, bool[] syncBuffer, float[] freq, int a2kRate, bool useExternalSync) {
            switch (m_shape) {
                case Shape.Sine:
                    FillBufferWithSineInARate(audioBuffer, syncBuffer, freq, a2kRate, useExternalSync);
                    break;
                case Shape.SawUp:
                    FillBufferWithSawInARate(audioBuffer, syncBuffer, freq, a2kRate, useExternalSync);
                    break;
                case Shape.SawDown:
                    FillBufferWithSawDownInARate(audioBuffer, syncBuffer, freq, a2kRate, useExternalSync);
                    break;
                case Shape.Pulse:
                    FillBufferWithPulseInARate(audioBuffer, syncBuffer, freq, a2kRate, useExternalSync);
                    break;
                case Shape.Random:
                    FillBufferWithRandomInARate(audioBuffer, syncBuffer, freq, a2kRate, useExternalSync);
                    break;
                case Shape.Triangle:
                    FillBufferWithTriangleInARate(audioBuffer, syncBuffer, freq, a2kRate, useExternalSync);
                    break;
                case Shape.SampleAndHold:
                    FillBufferWithSampleAndHoldInARate(audioBuffer, syncBuffer, freq, a2kRate, useExternalSync);
                    break;
            }
        }

        // ************************************ PRIVATE *************************************** //

        private MathUtils.KahanSum m_index = new MathUtils.KahanSum(); // Normalized phase [0-1]
        private float m_amp = 1.0f; // Amplitude [0-inf]

        private float m_pitch = 1.0f; // Pitch
        private Shape m_shape = Shape.Sine; // Shape
        /// <summary>
        /// In [0,1). It is replaced only by Retrigger and at period starts on the SampleAndHold
        /// paths.
        /// </summary>
        private float m_lastSHValue; // Keep last value of triggered random sequence

        /// <summary>
        /// Unseeded until the first Retrigger replaces it with a fixed-seed generator.
        /// </summary>
        private Random m_random = new Random(); // Random generator
        private float m_phase; // Initial phase
        private float m_delay; // Delay
        private float m_fadeIn; // Fade in time
        /// <summary>
        /// Set only by Retrigger; GetFadeInAmp treats 0 as no fade.
        /// </summary>
        private uint m_fadeInSamples; // Sample periods of fade in
        /// <summary>
        /// Counted in audio samples on every path. The k-rate paths add a2kRate per control value,
        /// so fade-in timing and event times stay in audio samples.
        /// </summary>
        private uint m_sampleIndex; // Sample time index of LFO shape generation
        private Polarity m_polarity; // Polarity policy
        /// <summary>
        /// Post-incremented on each event, so the first event reports period 0.
        /// </summary>
        private uint m_numPeriods; // Detect when a new period starts (to reset envelopes)

        /// <summary>
        /// Phase step per generated value. It covers one audio sample in Tick and the a-rate paths,
        /// and a2kRate audio samples in the k-rate paths. Each path that uses it recomputes it
        /// first.
        /// </summary>
        private float m_inc = 1.0f; // The increment rate in each step

        #region PRIVATE METHODS

        /// <summary>
        /// Maps a normalized phase and an amplitude to one output value. The Get...OscFun selectors
        /// build the polarity mapping into the delegate once per buffer, so the inner loops need no
        /// polarity switch.
        /// </summary>
        delegate float OscFun(float index, float amp);

        float SinOsc(float index, float amp) {
            return amp * SineOsc.FastSin(2.0f * (float)Math.PI * index);
        }

        /// <summary>
        /// The sine is already bipolar, so Both uses it as is. Positive and Negative halve it and
        /// shift by 0.5, giving 0..1 or -1..0 at amplitude 1.
        /// </summary>
        OscFun GetSinOscFun(Polarity polarity) {
            switch (polarity) {
                case Polarity.Negative:
                    return (float index, float amp) => {
                        return SinOsc(index, amp) * 0.5f - 0.5f;
                    };
                case Polarity.Positive:
                    return (float index, float amp) => {
                        return SinOsc(index, amp) * 0.5f + 0.5f;
                    };
                default:
                    return SinOsc;
            }
        }

        float SawOsc(float index, float amp) {
            return amp * index;
        }

        /// <summary>
        /// Saw, pulse and triangle start in 0..amp. Positive passes them through, Negative
        /// subtracts 1, and Both doubles and subtracts 1.
        /// </summary>
        OscFun GetSawOscFun(Polarity polarity) {
            switch (polarity) {
                case Polarity.Negative:
                    return (float index, float amp) => {
                        return SawOsc(index, amp) - 1.0f;
                    };
                case Polarity.Positive:
                    return SawOsc;
                default:
                    return (float index, float amp) => {
                        return SawOsc(index, amp) * 2.0f - 1.0f;
                    };
            }
        }

        float SawDownOsc(float index, float amp) {
            return amp * (1.0f - index);
        }

        /// <summary>
        /// Same polarity mapping as the rising saw.
        /// </summary>
        OscFun GetSawDownOscFun(Polarity polarity) {
            switch (polarity) {
                case Polarity.Negative:
                    return (float index, float amp) => {
                        return SawDownOsc(index, amp) - 1.0f;
                    };
                case Polarity.Positive:
                    return SawDownOsc;
                default:
                    return (float index, float amp) => {
                        return SawDownOsc(index, amp) * 2.0f - 1.0f;
                    };
            }
        }

        float PulseOsc(float index, float amp) {
            // A phase of exactly 0.5 still counts as low, matching Tick.
            if (!(index > 0.5f)) return 0.0f;
            return amp;
        }

        OscFun GetPulseOscFun(Polarity polarity) {
            switch (polarity) {
                case Polarity.Negative:
                    return (float index, float amp) => {
                        return PulseOsc(index, amp) - 1.0f;
                    };
                case Polarity.Positive:
                    return PulseOsc;
                default:
                    return (float index, float amp) => {
                        return PulseOsc(index, amp) * 2.0f - 1.0f;
                    };
            }
        }

        /// <summary>
        /// Triangle without branches. isFallSlope is 0 on the rising half and 1 on the falling
        /// half, which flips the sign of the ramp term. Phase 0.25 gives (0 + 0.5) * amp and phase
        /// 0.75 gives (1 - 0.5) * amp.
        /// </summary>
        float TriangleOsc(float index, float amp) {            
            // Keeps only the fractional part, so an unwrapped phase of exactly 1.0 maps back to 0.
            index -= (int)index;
            int isFallSlope = (int)(index / 0.5f);            
            return (isFallSlope - ((index - isFallSlope * 0.5f) / 0.5f) * (isFallSlope * 2 - 1)) * amp;
        }

        OscFun GetTriangleOscFun(Polarity polarity) {
            switch (polarity) {
                case Polarity.Negative:
                    return (float index, float amp) => {
                        return TriangleOsc(index, amp) - 1.0f;
                    };
                case Polarity.Positive:
                    return TriangleOsc;
                default:
                    return (float index, float amp) => {
                        return TriangleOsc(index, amp) * 2.0f - 1.0f;
                    };
            }
        }

        #region EVENTS

        /// <summary>
        /// Raises period 0 only at the start of a run, before any sample has been generated since
        /// construction or Retrigger.
        /// </summary>
        void RaiseFirstEvent() {
            if (m_sampleIndex == 0) RaiseEvent(m_numPeriods++, m_sampleIndex);
        }

        /// <summary>
        /// Wraps by the whole-number part, so a step that crosses several periods still raises one
        /// event; e.g. a sum of 2.3 becomes 0.3. The result feeds the sync output.
        /// </summary>
        bool CheckForPeriodWithReturn() {
            if (m_index.Sum > 1.0f) {
                m_index.Minus((int)m_index.Sum);
                RaiseEvent(m_numPeriods++, m_sampleIndex);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same wrap as CheckForPeriodWithReturn, without the result.
        /// </summary>
        void CheckForPeriod() {
            if (m_index.Sum > 1.0f) {
                m_index.Minus((int)m_index.Sum);
                RaiseEvent(m_numPeriods++, m_sampleIndex);
            }
        }

        /// <summary>
        /// Same check, used where a period start also draws a new held value.
        /// </summary>
        bool CheckForPeriodSampleAndHold() {
            if (m_index.Sum > 1.0f) {
                m_index.Minus((int)m_index.Sum);
                RaiseEvent(m_numPeriods++, m_sampleIndex);
                return true;
            }
            return false;
        }


        public delegate void LFOPeriodEventHandler(object sender, CounterEventArgs e);
        /// <summary>
        /// Handlers receive the period number and the start time in audio samples since the last
        /// Retrigger. They run synchronously inside Tick or the buffer call, so they fire
        /// mid-buffer.
        /// </summary>
        public event LFOPeriodEventHandler NewPeriodEvent;

        void RaiseEvent(uint periodNumber, uint time) {
            if (NewPeriodEvent != null) {
                NewPeriodEvent(this, new CounterEventArgs(periodNumber, time));
            }
        }

        #endregion

        /// <summary>
        /// Linear ramp from 0 to 1, e.g. 6000 of 24000 samples gives 0.25. Math.Min holds it at 1
        /// afterward, and a zero length skips the division.
        /// </summary>
        float GetFadeInAmp() {
            if (m_fadeInSamples != 0) return Math.Min(1.0f, (float)m_sampleIndex / m_fadeInSamples);
            return 1f;
        }

        void FillBufferInKRate(float[] kRateBuffer, int a2kRate, OscFun oscFun) {
            // Each control value covers a2kRate audio samples. At 2 Hz, 48000 Hz and a2kRate 64
            // the step is about 0.00267, so a period spans 375 control values.
            m_inc = m_pitch / Globals.Settings.SampleRate * a2kRate;
            for (int i = 0; i < kRateBuffer.Length; i++) {
                CheckForPeriod();
                kRateBuffer[i] = GetFadeInAmp() * oscFun(m_index.Sum, m_amp);
                m_index.Add(m_inc);
                // Keeps the counter in audio samples so fade-in and event times match the a-rate
                // paths.
                m_sampleIndex += (uint)(a2kRate);
            }
        }

        void FillBufferInKRate(float[] kRateBuffer, float[] freq, int a2kRate, OscFun oscFun) {
            for (int i = 0; i < kRateBuffer.Length; i++) {
                // Only the increment changes per control value, so the phase stays continuous as
                // the frequency moves.
                m_inc = freq[i] * a2kRate / Globals.Settings.SampleRate;
                CheckForPeriod();
                kRateBuffer[i] = GetFadeInAmp() * oscFun(m_index.Sum, m_amp);
                m_index.Add(m_inc);
                m_sampleIndex += (uint)(a2kRate);
            }
        }

        void FillBufferInARate(float[] audioBuffer, bool[] syncBuffer, float[] freq, int a2kRate, OscFun oscFun, bool useExternalSync) {
            if (useExternalSync) {
                for (int i = 0; i < audioBuffer.Length; i++) {
                    // A mid-buffer retrigger resets the phase, seed and sample index, so the
                    // fade-in restarts from zero as well.
                    if (syncBuffer[i]) Retrigger();
                    // Integer division picks the control-rate frequency for this audio sample,
                    // e.g. with a2kRate 32, sample 70 reads freq[2].
                    m_inc = freq[i / a2kRate] / Globals.Settings.SampleRate;
                    // The incoming flag has already been consumed, so its slot now reports whether
                    // this LFO started a period here.
                    syncBuffer[i] = CheckForPeriodWithReturn();
                    audioBuffer[i] = GetFadeInAmp() * oscFun(m_index.Sum, m_amp);
                    m_index.Add(m_inc);
                    m_sampleIndex++;
                }
            } else {
                for (int i = 0; i < audioBuffer.Length; i++) {
                    m_inc = freq[i / a2kRate] / Globals.Settings.SampleRate;
                    CheckForPeriod();
                    audioBuffer[i] = GetFadeInAmp() * oscFun(m_index.Sum, m_amp);
                    m_index.Add(m_inc);
                    m_sampleIndex++;
                }
            }
        }

        /// <summary>
        /// Each shape filler raises the start-of-run event, then hands the shared loop its
        /// polarity-mapped oscillator.
        /// </summary>
        void FillBufferWithSineInKRate(float[] kRateBuffer, int a2kRate) {
            RaiseFirstEvent();
            FillBufferInKRate(kRateBuffer, a2kRate, GetSinOscFun(m_polarity));
        }

        void FillBufferWithSineInKRate(float[] kRateBuffer, float[] freq, int a2kRate) {
            RaiseFirstEvent();
            FillBufferInKRate(kRateBuffer, freq, a2kRate, GetSinOscFun(m_polarity));
        }

        void FillBufferWithSineInARate(float[] audioBuffer, bool[] syncBuffer, float[] freq, int a2kRate, bool useExternalSync) {
            RaiseFirstEvent();
            FillBufferInARate(audioBuffer, syncBuffer, freq, a2kRate, GetSinOscFun(m_polarity), useExternalSync);
        }

        void FillBufferWithSawInKRate(float[] kRateBuffer, int a2kRate) {
            RaiseFirstEvent();
            FillBufferInKRate(kRateBuffer, a2kRate, GetSawOscFun(m_polarity));
        }

        void FillBufferWithSawInKRate(float[] kRateBuffer, float[] freq, int a2kRate) {
            RaiseFirstEvent();
            FillBufferInKRate(kRateBuffer, freq, a2kRate, GetSawOscFun(m_polarity));
        }

        void FillBufferWithSawInARate(float[] audioBuffer, bool[] syncBuffer, float[] freq, int a2kRate, bool useExternalSync) {
            RaiseFirstEvent();
            FillBufferInARate(audioBuffer, syncBuffer, freq, a2kRate, GetSawOscFun(m_polarity), useExternalSync);
        }

        void FillBufferWithSawDownInKRate(float[] kRateBuffer, int a2kRate) {
            RaiseFirstEvent();
            FillBufferInKRate(kRateBuffer, a2kRate, GetSawDownOscFun(m_polarity));
        }

        void FillBufferWithSawDownInKRate(float[] kRateBuffer, float[] freq, int a2kRate) {
            RaiseFirstEvent();
            FillBufferInKRate(kRateBuffer, freq, a2kRate, GetSawDownOscFun(m_polarity));
        }

        void FillBufferWithSawDownInARate(float[] audioBuffer, bool[] syncBuffer, float[] freq, int a2kRate, bool useExternalSync) {
            RaiseFirstEvent();
            FillBufferInARate(audioBuffer, syncBuffer, freq, a2kRate, GetSawDownOscFun(m_polarity), useExternalSync);
        }

        void FillBufferWithPulseInKRate(float[] kRateBuffer, int a2kRate) {
            RaiseFirstEvent();
            FillBufferInKRate(kRateBuffer, a2kRate, GetPulseOscFun(m_polarity));
        }

        void FillBufferWithPulseInKRate(float[] kRateBuffer, float[] freq, int a2kRate) {
            RaiseFirstEvent();
            FillBufferInKRate(kRateBuffer, freq, a2kRate, GetPulseOscFun(m_polarity));
        }

        void FillBufferWithPulseInARate(float[] audioBuffer, bool[] syncBuffer, float[] freq, int a2kRate, bool useExternalSync) {
            RaiseFirstEvent();
            FillBufferInARate(audioBuffer, syncBuffer, freq, a2kRate, GetPulseOscFun(m_polarity), useExternalSync);
        }

        void FillBufferWithTriangleInKRate(float[] kRateBuffer, int a2kRate) {
            RaiseFirstEvent();
            FillBufferInKRate(kRateBuffer, a2kRate, GetTriangleOscFun(m_polarity));
        }

        void FillBufferWithTriangleInKRate(float[] kRateBuffer, float[] freq, int a2kRate) {
            RaiseFirstEvent();
            FillBufferInKRate(kRateBuffer, freq, a2kRate, GetTriangleOscFun(m_polarity));
        }

        void FillBufferWithTriangleInARate(float[] audioBuffer, bool[] syncBuffer, float[] freq, int a2kRate, bool useExternalSync) {
            RaiseFirstEvent();
            FillBufferInARate(audioBuffer, syncBuffer, freq, a2kRate, GetTriangleOscFun(m_polarity), useExternalSync);
        }

        /// <summary>
        /// Noise is drawn once per control value. The phase is still tracked so period events fire
        /// at the Pitch rate.
        /// </summary>
        void FillBufferWithRandomInKRate(float[] kRateBuffer, int a2kRate) {
            m_inc = m_pitch * a2kRate / Globals.Settings.SampleRate;
            RaiseFirstEvent();
            switch (m_polarity) {
                case Polarity.Both:
                    for (int i = 0; i < kRateBuffer.Length; i++) {
                        CheckForPeriod();
                        // Amplitude is applied before the offset. Amplitude 1 spans -1 to 1, and
                        // smaller amounts lower the top of the range instead of shrinking it
                        // around 0.
                        kRateBuffer[i] = GetFadeInAmp() * (m_amp * FastForwardRandom(a2kRate) * 2.0f - 1.0f);
                        m_index.Add(m_inc);
                        m_sampleIndex += (uint)(a2kRate);
                    }                    
                    break;
                case Polarity.Negative:
                    for (int i = 0; i < kRateBuffer.Length; i++) {
                        CheckForPeriod();
                        kRateBuffer[i] = GetFadeInAmp() * (m_amp * FastForwardRandom(a2kRate) - 1.0f);
                        m_index.Add(m_inc);
                        m_sampleIndex += (uint)(a2kRate);
                    }                    
                    break;
                case Polarity.Positive:
                    for (int i = 0; i < kRateBuffer.Length; i++) {
                        CheckForPeriod();
                        kRateBuffer[i] = GetFadeInAmp() * (m_amp * FastForwardRandom(a2kRate));
                        m_index.Add(m_inc);
                        m_sampleIndex += (uint)(a2kRate);
                    }                    
                    break;
            }
        }

        /// <summary>
        /// Same as the constant-pitch version, with the increment taken from freq for each control
        /// value.
        /// </summary>
        void FillBufferWithRandomInKRate(float[] kRateBuffer, float[] freq, int a2kRate) {
            RaiseFirstEvent();
            switch (m_polarity) {
                case Polarity.Both:
                    for (int i = 0; i < kRateBuffer.Length; i++) {
                        m_inc = freq[i] * a2kRate / Globals.Settings.SampleRate;
                        CheckForPeriod();
                        kRateBuffer[i] = GetFadeInAmp() * (m_amp * FastForwardRandom(a2kRate) * 2.0f - 1.0f);
                        m_index.Add(m_inc);
                        m_sampleIndex += (uint)(a2kRate);
                    }
                    break;
                case Polarity.Negative:
                    for (int i = 0; i < kRateBuffer.Length; i++) {
                        m_inc = freq[i] * a2kRate / Globals.Settings.SampleRate;
                        CheckForPeriod();
                        kRateBuffer[i] = GetFadeInAmp() * (m_amp * FastForwardRandom(a2kRate) - 1.0f);
                        m_index.Add(m_inc);
                        m_sampleIndex += (uint)(a2kRate);
                    }
                    break;
                case Polarity.Positive:
                    for (int i = 0; i < kRateBuffer.Length; i++) {
                        m_inc = freq[i] * a2kRate / Globals.Settings.SampleRate;
                        CheckForPeriod();
                        kRateBuffer[i] = GetFadeInAmp() * (m_amp * FastForwardRandom(a2kRate));
                        m_index.Add(m_inc);
                        m_sampleIndex += (uint)(a2kRate);
                    }
                    break;
            }

        }

        /// <summary>
        /// The sync branches track the phase per sample so they can report period starts. The
        /// non-sync branches skip that work and advance the phase once after the loop.
        /// </summary>
        void FillBufferWithRandomInARate(float[] audioBuffer, bool[] syncBuffer, float[] freq, int a2kRate, bool useExternalSync) {
            RaiseFirstEvent();
            if (useExternalSync) {
                switch (m_polarity) {
                    case Polarity.Both:
                        for (int i = 0; i < audioBuffer.Length; i++) {
                            // Retrigger reseeds the generator, so the noise after each sync pulse
                            // repeats the same sequence.
                            if (syncBuffer[i]) Retrigger();
                            m_inc = freq[i / a2kRate] / Globals.Settings.SampleRate;
                            syncBuffer[i] = CheckForPeriodWithReturn();
                            audioBuffer[i] = GetFadeInAmp() * (m_amp * (float)m_random.NextDouble() * 2.0f - 1.0f);
                            m_index.Add(m_inc);
                            m_sampleIndex++;
                        }
                        break;
                    case Polarity.Negative:
                        for (int i = 0; i < audioBuffer.Length; i++) {
                            if (syncBuffer[i]) Retrigger();
                            m_inc = freq[i / a2kRate] / Globals.Settings.SampleRate;
                            syncBuffer[i] = CheckForPeriodWithReturn();
                            audioBuffer[i] = GetFadeInAmp() * (m_amp * (float)m_random.NextDouble() - 1.0f);                            
                            m_index.Add(m_inc);
                            m_sampleIndex++;
                        }
                        break;
                    case Polarity.Positive:
                        for (int i = 0; i < audioBuffer.Length; i++) {
                            if (syncBuffer[i]) Retrigger();
                            m_inc = freq[i / a2kRate] / Globals.Settings.SampleRate;
                            syncBuffer[i] = CheckForPeriodWithReturn();
                            audioBuffer[i] = GetFadeInAmp() * (m_amp * (float)m_random.NextDouble());
                            m_index.Add(m_inc);
                            m_sampleIndex++;
                        }
                        break;
                }
            } else {
                switch (m_polarity) {
                    case Polarity.Both:
                        for (int i = 0; i < audioBuffer.Length; i++) {
                            audioBuffer[i] = GetFadeInAmp() * (m_amp * (float)m_random.NextDouble() * 2.0f - 1.0f);
                            m_sampleIndex++;
                        }
                        break;
                    case Polarity.Negative:
                        for (int i = 0; i < audioBuffer.Length; i++) {
                            audioBuffer[i] = GetFadeInAmp() * (m_amp * (float)m_random.NextDouble() - 1.0f);
                            m_sampleIndex++;
                        }
                        break;
                    case Polarity.Positive:
                        for (int i = 0; i < audioBuffer.Length; i++) {
                            audioBuffer[i] = GetFadeInAmp() * (m_amp * (float)m_random.NextDouble());
                            m_sampleIndex++;
                        }
                        break;
                }
                // Adds one k-rate step per freq entry, e.g. four entries of 2 Hz with a2kRate 64
                // at 48000 Hz add about 0.0107. The phase then wraps once without raising an
                // event.
                foreach (float f in freq) m_index.Add(f / Globals.Settings.SampleRate * a2kRate);
                if (m_index.Sum > 1.0f) m_index.Minus((int)m_index.Sum);
            }
        }

        /// <summary>
        /// The held value changes only when the phase wraps, so each period gets one new level;
        /// Amplitude is not applied.
        /// </summary>
        void FillBufferWithSampleAndHoldInKRate(float[] kRateBuffer, int a2kRate) {
            m_inc = m_pitch / Globals.Settings.SampleRate * a2kRate;
            RaiseFirstEvent();

            // The mapping ignores its amp argument. Positive gives 0..1, Negative -1..0 and Both
            // -1..1.
            OscFun lastSHValueFun;
            switch (m_polarity) {
                case Polarity.Negative:
                    lastSHValueFun = (float value, float amp) => {
                        return value - 1.0f;
                    };
                    break;
                case Polarity.Positive:
                    lastSHValueFun = (float value, float amp) => {
                        return value;
                    };
                    break;
                default:
                    lastSHValueFun = (float value, float amp) => {
                        return value * 2.0f - 1.0f;
                    };
                    break;
            }

            for (int i = 0; i < kRateBuffer.Length; i++) {
                // The draw follows the wrap test, so the value emitted at a period start is
                // already the new one.
                if (CheckForPeriodSampleAndHold()) m_lastSHValue = (float)m_random.NextDouble();
                kRateBuffer[i] = GetFadeInAmp() * lastSHValueFun(m_lastSHValue, 1.0f);
                m_index.Add(m_inc);
                m_sampleIndex += (uint)(a2kRate);
            }
        }

        void FillBufferWithSampleAndHoldInKRate(float[] kRateBuffer, float[] freq, int a2kRate) {
            RaiseFirstEvent();

            OscFun lastSHValueFun;
            switch (m_polarity) {
                case Polarity.Negative:
                    lastSHValueFun = (float value, float amp) => {
                        return value - 1.0f;
                    };
                    break;
                case Polarity.Positive:
                    lastSHValueFun = (float value, float amp) => {
                        return value;
                    };
                    break;
                default:
                    lastSHValueFun = (float value, float amp) => {
                        return value * 2.0f - 1.0f;
                    };
                    break;
            }

            for (int i = 0; i < kRateBuffer.Length; i++) {
                // The increment comes from this control value's frequency and is set before the
                // wrap check.
                m_inc = freq[i] / Globals.Settings.SampleRate * a2kRate;
                if (CheckForPeriodSampleAndHold()) m_lastSHValue = (float)m_random.NextDouble();
                kRateBuffer[i] = GetFadeInAmp() * lastSHValueFun(m_lastSHValue, 1.0f);
                m_index.Add(m_inc);
                m_sampleIndex += (uint)(a2kRate);
            }
        }

        /// <summary>
        /// Same held-value logic at audio rate, with the frequency looked up per a2kRate block.
        /// </summary>
        void FillBufferWithSampleAndHoldInARate(float[] audioBuffer, bool[] syncBuffer, float[] freq, int a2kRate, bool useExternalSync) {
            RaiseFirstEvent();

            OscFun lastSHValueFun;
            switch (m_polarity) {
                case Polarity.Negative:
                    lastSHValueFun = (float value, float amp) => {
                        return value - 1.0f;
                    };
                    break;
                case Polarity.Positive:
                    lastSHValueFun = (float value, float amp) => {
                        return value;
                    };
                    break;
                default:
                    lastSHValueFun = (float value, float amp) => {
                        return value * 2.0f - 1.0f;
                    };
                    break;
            }

            if (useExternalSync) {
                for (int i = 0; i < audioBuffer.Length; i++) {
                    if (syncBuffer[i]) Retrigger();
                    m_inc = freq[i / a2kRate] / Globals.Settings.SampleRate;
                    // With external sync, incoming sync flags retrigger first and are then replaced
                    // with this oscillator's own period starts.
                    if (CheckForPeriodSampleAndHold()) {
                        syncBuffer[i] = true;
                        m_lastSHValue = (float)m_random.NextDouble();
                    } else syncBuffer[i] = false;
                    audioBuffer[i] = GetFadeInAmp() * lastSHValueFun(m_lastSHValue, 1.0f);
                    m_index.Add(m_inc);
                    m_sampleIndex++;
                }
            } else {
                for (int i = 0; i < audioBuffer.Length; i++) {
                    m_inc = freq[i / a2kRate] / Globals.Settings.SampleRate;
                    // Without sync, syncBuffer is neither read nor written.
                    if (CheckForPeriodSampleAndHold()) m_lastSHValue = (float)m_random.NextDouble();
                    audioBuffer[i] = GetFadeInAmp() * lastSHValueFun(m_lastSHValue, 1.0f);
                    m_index.Add(m_inc);
                    m_sampleIndex++;
                }
            }
        }

        /// <summary>
        /// Returns the first of iteration draws and discards the rest. A k-rate value therefore
        /// consumes as many draws as the a-rate paths use for the same stretch of audio. An
        /// iteration of 1 or less draws once.
        /// </summary>
        float FastForwardRandom(int iteration) {
            float result = (float)m_random.NextDouble();
            for (int i = 0; i < iteration - 1; i++) m_random.NextDouble();
            return result;
        }

        #endregion

        #region DATA DELCARATIONS

        /// <summary>
        /// Random and SampleAndHold draw from the generator that Retrigger reseeds.
        /// </summary>
        public enum Shape {
            Pulse,
            Random,
            SampleAndHold,
            SawDown,
            SawUp,
            Sine,
            Triangle
        };

        /// <summary>
        /// At full amplitude Both spans -1..1, Negative shifts the unipolar shape down by 1, and
        /// Positive leaves it at 0..amp.
        /// </summary>
        public enum Polarity {
            Both,
            Negative,
            Positive
        };

        #endregion
    }
}
