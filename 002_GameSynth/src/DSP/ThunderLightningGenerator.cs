/*
 * Synthesizes overlapping thunder-and-lightning events from one shared noise stream, one sample
 * per Tick call. A spawn phasor, whose step is scaled by a random rate redrawn on every wrap, adds
 * a new Voice each time it reaches 1. Each Voice sums a lightning crack that starts at once with a
 * thunder body that starts after a per-voice delay, and is removed once its sample count runs out.
 * The voice sum then gets its own lowpassed, delayed copy added, and passes through an allpass and
 * two peak filters driven by Rumble and Distance. Initialize must run before Tick, because it
 * creates the random caches and the delay lowpass that Tick uses.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class ThunderLightningGenerator
    {
        public float ThunderAmplitude = 1.0f;
        public float LightningAmplitude = 1.0f;
        public float Tone = 0.0f;
        public float Rumble = 0.0f;
        public float CloudDensity = 0.0f;
        public float Distance = 0.0f;
        /// <summary>
        /// Scales the spawn phasor step; at 0 the phase never grows, so only the voice spawned on
        /// the first Tick after Initialize is ever created.
        /// </summary>
        public float DischargeRate = 0.0f;
        /// <summary>
        /// Base voice length in seconds, scaled per voice by 2^(random − CloudDensity); at 0 a
        /// voice lasts only its thunder delay.
        /// </summary>
        public float ThunderDuration = 0.0f;
        public float LightningAttack = 0.5f;
        /// <summary>
        /// Base gap in seconds before a voice's thunder starts, scaled per voice by a random factor
        /// from 2^-0.5 up to just under 2^0.5.
        /// </summary>
        public float ThunderDelay = 0.7f;

        /// <summary>
        /// Active voices; Tick walks the list backwards so that RemoveAt does not shift a voice
        /// that has not been ticked yet.
        /// </summary>
        List<Voice> m_voices = new List<Voice>();

        /// <summary>
        /// Fixed seeds make the output repeat for the same parameter sequence; m_noise is the audio
        /// source shared by all voices.
        /// </summary>
        WeatherUtils.RandomCache m_noise;
        /// <summary>
        /// Drives every per-event draw and is handed down to voices and their sample-and-holds, so
        /// they all consume one shared sequence.
        /// </summary>
        WeatherUtils.RandomCache m_random;

        OnePoleAllpass m_allpass = new OnePoleAllpass();
        Delay m_delay = new Delay();
        ButterLowpass m_delayLowpass;
        float m_fs;
        /// <summary>
        /// Spawn phasor counted in events: a voice is added each time it reaches 1.
        /// </summary>
        float m_phase = 0;
        /// <summary>
        /// Random step multiplier from 0.5 up to just under 2, redrawn on each wrap so that events
        /// come at irregular intervals.
        /// </summary>
        float m_phasorRate;

        Biquad m_bell = new Biquad(Biquad.Type.Peak, 0.5, 1.0, 0);
        Biquad m_peakFilter = new Biquad(Biquad.Type.Peak, 0.5, 1.0, 0);

        public void Initialize(float sampleRate)
        {
            m_fs = sampleRate;

            m_noise = new WeatherUtils.RandomCache(234, 8192, 1);
            m_random = new WeatherUtils.RandomCache(32363, 8192, 1);

            m_allpass.Reset();
            m_allpass.Coeff = 0.9f;

            // Starting at 1 makes the first Tick spawn a voice immediately.
            m_phase = 1;
            // This draw is replaced on the first Tick, since the phase starts at 1, but it still
            // advances m_random.
            m_phasorRate = (float)Math.Pow(2, m_random.Next() * 2 - 1);

            m_bell.Reset(1000 / sampleRate, 1);
            m_peakFilter.Reset(100 / m_fs, 1);

            m_delayLowpass = new ButterLowpass(2, 352.7f, m_fs);
            m_delay.Initialize(0.34f, 0.984f, 0.713f);

            // Clearing the voices lets Initialize restart the generator while it is running.
            m_voices.Clear();
            m_allpass.Reset();
        }

        /// <summary>
        /// Copies the current amplitudes into the voice, so later changes to them affect only
        /// voices spawned afterwards.
        /// </summary>
        void Add()
        {
            var voice = new Voice
            {
                ThunderAmplitude = ThunderAmplitude,
                LightningAmplitude = LightningAmplitude,
            };
            // Example: ThunderDuration 2, draw 0.5 and CloudDensity 1 give 2·2^-0.5 ≈ 1.41 s, so
            // denser clouds mean shorter voices.
            float duration = ThunderDuration * (float)Math.Pow(2.0, (m_random.Next() - CloudDensity));
            float thunderDelay = ThunderDelay * (float)Math.Pow(2.0, m_random.Next() - 0.5);
            voice.Initialize(m_random, m_fs, duration, thunderDelay, Tone, Rumble, CloudDensity, LightningAttack);
            m_voices.Add(voice);
        }

        public float Tick()
        {
            float output = 0;

            // Maps the cached value from [0, 1) to [-1, 1), one value per sample, fed to every
            // voice alike.
            float input = m_noise.Next() * 2 - 1;

            if (m_phase >= 1.0)
            {
                m_phasorRate = (float)Math.Pow(2, m_random.Next() * 2 - 1);

                // Keeps the fractional part, so a phase of 1.03 continues from 0.03 and event
                // timing does not drift; at most one voice is added per sample.
                m_phase -= (int)m_phase;

                Add();
            }

            // Example: DischargeRate 2 at 48000 Hz with rate 1 steps by 1/24000, so a voice is
            // added every 24000 samples, about two per second.
            m_phase += (float)((DischargeRate / m_fs) * m_phasorRate);

            for (int i = m_voices.Count - 1; i > -1; i--)
            {
                output += m_voices[i].Tick(input);

                // A finished voice returns 0 on the tick that finds it done, so removing it here
                // drops nothing audible.
                if (m_voices[i].IsDone)
                {
                    m_voices.RemoveAt(i);
                }
            }

            // Only the dry voice sum feeds the delay line; its lowpassed, delayed output is added
            // on top of that sum.
            output += m_delay.Tick(m_delayLowpass.Tick(output));

            output = m_allpass.Tick(output);

            // Gains are reassigned every sample so parameter changes apply at once: Rumble 1 gives
            // 14, Distance 0 gives 4 and Distance 1 gives -11.
            m_peakFilter.PeakGain = (Rumble * 14.0f);
            m_bell.PeakGain = Distance * -15 + 4;
            output = m_peakFilter.Process(output);
            output = m_bell.Process(output);

            // Distance 0 leaves the level unchanged and Distance 1 doubles it.
            output *= Distance + 1;

            return output;
        }

        /// <summary>
        /// One event; it counts samples from its start and reports done after the thunder delay
        /// plus the thunder length.
        /// </summary>
        class Voice
        {
            public float ThunderAmplitude = 1;
            public float LightningAmplitude = 1;

            ThunderGenerator Thunder = new ThunderGenerator();
            LightningGenerator Lightning = new LightningGenerator();

            bool m_isDone = false;
            public bool IsDone => m_isDone;

            int m_timeStamp;
            int m_durationInSamples;
            int m_thunderDelay;

            public void Initialize(WeatherUtils.RandomCache random, float sampleRate, float duration, float thunderDelay, float tone, float rumble, float density, float attack)
            {
                m_isDone = false;
                m_timeStamp = 0;
                // Example: at 48000 Hz, a 1 s duration and a 0.5 s delay give 48000 + 24000 =
                // 72000 samples, so the delayed thunder still gets its full length.
                m_durationInSamples = (int)((sampleRate * duration) + 0.5f);
                m_thunderDelay = (int)((sampleRate * thunderDelay) + 0.5f);
                m_durationInSamples += m_thunderDelay;


                Thunder.Tone = tone;
                Thunder.Density = density;
                Thunder.Initialize(random, sampleRate, duration);
                Lightning.Tone = tone;
                Lightning.Density = density;
                Lightning.Attack = attack;
                // Lightning is given 80% of the thunder duration.
                Lightning.Initialize(random, sampleRate, duration * 0.8f);
            }

            public float Tick(float noise)
            {
                // The counter rises by one from 0, so it meets the total exactly; once done,
                // further calls return 0 without advancing.
                if (m_timeStamp == m_durationInSamples)
                {
                    m_isDone = true;
                    return 0;
                }

                float output = LightningAmplitude * Lightning.Tick(noise);

                if (m_timeStamp >= m_thunderDelay)
                {
                    output += ThunderAmplitude * Thunder.Tick(noise);
                }

                m_timeStamp++;

                return output;
            }
        }

        /// <summary>
        /// Filters the shared noise with a fixed envelope, two random amplitude modulators and a
        /// lowpass–highpass–lowpass chain, then shapes it through MathUtils.ATan.
        /// </summary>
        class ThunderGenerator
        {
            public float Tone;
            public float Density;

            LinearEnvelope m_mainEnvelope = new LinearEnvelope(new float[]
            {
                0,      0,
                0.02193548f,    0.9805353f,
                0.1251613f,     0.8442823f,
                0.2980645f,     0.4233577f,
                0.4193548f,     0.1654501f,
                0.6606452f,     0.03649634f,
                1f,     0f
            });


            LineRamp m_lowpass1Fc = new LineRamp();


            WeatherUtils.BiquadLowpass m_noiseLowpass = new WeatherUtils.BiquadLowpass();
            WeatherUtils.BiquadLowpass m_lowpass1 = new WeatherUtils.BiquadLowpass();
            WeatherUtils.BiquadHighpass m_highpass1 = new WeatherUtils.BiquadHighpass();
            WeatherUtils.BiquadLowpass m_lowpass2 = new WeatherUtils.BiquadLowpass();
            WeatherUtils.BiquadLowpass m_sah2Smoothing = new WeatherUtils.BiquadLowpass();

            float m_gain;

            SampleAndHold m_sah1 = new SampleAndHold();
            SampleAndHold m_sah2 = new SampleAndHold();

            float m_fs;

            public bool IsDone()
            {
                return m_mainEnvelope.IsDone;
            }

            public void Initialize(WeatherUtils.RandomCache random, float sampleRate, float duration)
            {
                m_fs = sampleRate;

                m_mainEnvelope.Initialize(m_fs, duration);
                int totalSamples = (int)((duration * sampleRate) + 0.5f);

                m_lowpass1Fc.Reset((float)1400 / m_fs, (float)1000 / m_fs, totalSamples);

                // Cutoffs are a fraction of the sample rate, as the biquads take them; Tone 0
                // gives 10000 Hz and Tone 1 gives 20000 Hz.
                m_noiseLowpass.Initialize(((float)10000 + 10000 * Tone) / m_fs, 0.707f);
                m_lowpass1.Initialize((float)1400 / m_fs, 1.02f);
                m_highpass1.Initialize((float)75.21 / m_fs, 1f);
                m_lowpass2.Initialize((float)435.29 / m_fs, 1.02f);

                m_sah2Smoothing.Initialize(((float)61.13 / m_fs), 0.707f);

                // Both modulators fade in over 0.2 s and hold values in [0, 0.5); the second steps
                // about six times faster.
                m_sah1.Initialize(random, m_fs, 0.2f, 4.54f, 0.5f);
                m_sah2.Initialize(random, m_fs, 0.2f, 26.57f, 0.5f);
                m_sah1.ReTrigger();
                m_sah2.ReTrigger();

                // The draw gives a level from -6 up to 6 scaled by Density, so Density 0 gives
                // every voice the same gain.
                m_gain = Converter.DBToLinear((random.Next() * 12 - 6) * Density);
            }

            public float Tick(float noise)
            {
                float output = noise;

                output = m_noiseLowpass.Process(output);


                output *= m_mainEnvelope.Tick();

                output = m_lowpass1.Process(output);



                float modulationLevel = m_sah1.Tick();

                // Moves the held value from [0, 0.5) to [0.8, 0.9) before converting it to an
                // amplitude over the -96..0 range.
                modulationLevel = modulationLevel * 0.2f + 0.8f;
                modulationLevel = AudioUtils.LogDBScaleIndexToAmplitude(modulationLevel, -96, 0);

                output *= modulationLevel;


                output = m_highpass1.Process(output);

                output = m_lowpass2.Process(output);



                modulationLevel = m_sah2.Tick();

                // Only the faster modulator is smoothed, which softens its steps.
                modulationLevel = m_sah2Smoothing.Process(modulationLevel);

                modulationLevel = modulationLevel * 0.2f + 0.8f;
                modulationLevel = AudioUtils.LogDBScaleIndexToAmplitude(modulationLevel, -96, 0);

                output *= modulationLevel;

                // The drive into MathUtils.ATan is 2.7·m_gain, so voices with a higher random gain
                // are pushed harder.
                output = MathUtils.ATan(output * 2.7f * m_gain) * 1.5f;

                return output;
            }
        }

        /// <summary>
        /// Builds the crack from the same noise: an attack-shaped envelope, two lowpasses whose
        /// cutoffs fall over the voice, and two random level modulators.
        /// </summary>
        class LightningGenerator
        {
            public float Tone;
            public float Density;
            public float Attack;

            LinearEnvelope m_mainEnvelope = new LinearEnvelope(new float[]
            {
                0,      0,
                0.010610645f,   0.0754258f,
                0.01173871f,     1,
                0.03655f,  0.2278832f,
                0.07955f,     0.0478832f,
                0.2725806f,     0.01701f,
                0.3908387f,     0.006f,
                1f,     0f
            });

            WeatherUtils.BiquadLowpass m_toneLowpass = new WeatherUtils.BiquadLowpass();
            WeatherUtils.BiquadLowpass m_fadingLowpass = new WeatherUtils.BiquadLowpass();

            LineRamp m_frequencyRamp = new LineRamp();
            LineRamp m_reverbRamp = new LineRamp();

            LineRamp m_sahLine = new LineRamp();

            float m_gain;
            SampleAndHold m_sah1 = new SampleAndHold();
            SampleAndHold m_sah2 = new SampleAndHold();
            WeatherUtils.BiquadLowpass m_smoothing1 = new WeatherUtils.BiquadLowpass();
            WeatherUtils.BiquadLowpass m_smoothing2 = new WeatherUtils.BiquadLowpass();
            WeatherUtils.BiquadLowpass m_smoothing3 = new WeatherUtils.BiquadLowpass();

            float m_originalY1;
            float m_fs;

            public LightningGenerator()
            {
                m_originalY1 = m_mainEnvelope.GetY(1);
            }

            public void Initialize(WeatherUtils.RandomCache random, float sampleRate, float duration)
            {
                m_fs = sampleRate;

                m_toneLowpass.Initialize(0.5f, 0.9f);
                m_fadingLowpass.Initialize(195 / m_fs, 0.87f);

                
                m_sah1.Initialize(random, m_fs, 0.2f, 4.54f, 0.5f);
                m_sah1.ReTrigger();
                m_sah2.Initialize(random, m_fs, 0.2f, 26.47f, 0.5f);
                m_sah2.ReTrigger();

                m_smoothing1.Initialize(125.95f / (float)sampleRate, 0.707f);
                m_smoothing2.Initialize(51.12f / m_fs, 0.1f);
                m_smoothing3.Initialize(43.1f / m_fs, 0.1f);



                m_mainEnvelope.Initialize(m_fs, duration);

                int totalSamples = (int)((duration * sampleRate) + 0.5f);

                m_sahLine.Reset(1, 0, totalSamples);

                m_reverbRamp.Reset(1, (float)0.001, totalSamples);

                m_frequencyRamp.Reset(200f / 1000f, 240f / 1000f, totalSamples);

                m_gain = Converter.DBToLinear((random.Next() * 12 - 6) * Density);
            }

            public bool IsDone()
            {
                return m_mainEnvelope.IsDone;
            }

            public float Tick(float noise)
            {
                // The envelope point at index 2 is set to 1.4/(1.4+3.8·Attack) and the output is
                // multiplied by the inverse, so the product at that point stays 1; Attack 0.5
                // gives ≈0.42 and a gain of ≈2.36.
                m_mainEnvelope.SetY(2, (float)1.4 / ((Attack * 3.8f) + 1.4f));
                var env = m_mainEnvelope.Tick() * ((float)1.4 + (Attack * 3.8f)) / (float)1.4;

                float reverbVal = 1 * m_reverbRamp.Tick();
                // The ramp falls from 1 to 0.001; squaring it gives 1 down to 0.000001, a curve
                // that drops faster early on.
                reverbVal = (reverbVal * reverbVal);

                // Cutoff is set in mels, 900 + 1000·Tone + 900·reverbVal, and converted to Hz, so
                // it sinks by 900 mel over the voice.
                m_toneLowpass.SetFrequency(MathUtils.MelToHz(900 + 1000 * Tone + 900 * reverbVal) / m_fs);
                noise = m_toneLowpass.Process(noise);

                noise *= env * ((float)134.41);

                // Example: with Tone 0 the cutoff starts at 0.2·11000 = 2200 Hz and falls to about
                // 0.24·0.011 Hz at the end.
                m_fadingLowpass.SetFrequency(m_frequencyRamp.Tick() * (11000 * reverbVal + Tone * 9000) / m_fs);
                noise = m_fadingLowpass.Process(noise);

                // Ramps from 1 to 0 and sets the top of the two level ranges below, -2 and -8 at
                // the start and 0 at the end.
                float myLine = m_sahLine.Tick();

                float modulationLevel = m_sah1.Tick();

                // Maps the held value from [0, 0.5) to [0.75, 0.825), then adds 0.15·Density.
                modulationLevel = modulationLevel * 0.15f + 0.15f * Density + 0.75f;



                modulationLevel = m_smoothing2.Process(modulationLevel);

                modulationLevel = AudioUtils.LogDBScaleIndexToAmplitude(modulationLevel, -96, myLine * -2);

                noise *= modulationLevel;

                modulationLevel = m_sah2.Tick();

                modulationLevel = m_smoothing1.Process(modulationLevel);


                modulationLevel = modulationLevel * 0.2f + 0.2f * Density + 0.65f;

                modulationLevel = m_smoothing3.Process(modulationLevel);

                modulationLevel = AudioUtils.LogDBScaleIndexToAmplitude(modulationLevel, -96, myLine * -8);

                noise *= modulationLevel;


                // x/(|x|+1) keeps every result strictly inside (-0.65, 0.65).
                noise = (noise / (Math.Abs(noise) + 1)) * 0.65f;

                return noise;
            }
        }



        /// <summary>
        /// Random step generator: holds a value from the shared cache, draws a new one each period
        /// and ramps it in linearly after start.
        /// </summary>
        class SampleAndHold
        {
            float m_fadeInTime;
            int m_timestamp;
            float m_lastSample;

            float m_phase;
            float m_inc;
            float m_amp;
            WeatherUtils.RandomCache m_random;

            public void Initialize(WeatherUtils.RandomCache random, float sampleRate, float fadeIn, float frequency, float amplitude)
            {
                m_amp = amplitude;
                m_fadeInTime = sampleRate * fadeIn;
                m_timestamp = 0;
                m_phase = 0;
                m_inc = frequency / sampleRate;
                m_lastSample = random.Next() * m_amp;
                m_random = random;
            }

            public void ReTrigger()
            {
                m_timestamp = 0;
                m_phase = 0;
                m_lastSample = m_random.Next() * m_amp;
            }

            public float Tick()
            {
                // The check comes before the increment, so the first value is held for a full
                // period.
                if (m_phase >= 1)
                {
                    m_phase -= (int)m_phase;
                    m_lastSample = m_random.Next() * m_amp;
                }

                m_phase += m_inc;

                if (m_timestamp >= m_fadeInTime)
                {
                    return m_lastSample;
                }
                else
                {
                    // Example: at 48000 Hz a 0.2 s fade is 9600 samples; the first call returns 0
                    // and call 4800 returns half the held value; the counter stops advancing once
                    // the fade ends.
                    return m_lastSample * m_timestamp++ / m_fadeInTime;
                }
            }
        }
    }
}
