using System;

namespace GameSynth.Data.Patches.Creature
{
    /// <summary>
    /// Glottal source after the Liljencrants-Fant model: one pulse per period, shaped by the
    /// tenseness, plus aspiration noise. Frequency and tenseness move towards their targets once
    /// per block, with vibrato and a slow random wobble drawn from simplex noise.
    /// </summary>
    public class Glottis
    {
        float sample_rate;
        float time_step;

        float target_frequency;
        float smooth_frequency;
        float old_frequency;
        float new_frequency;

        float target_tenseness;
        float old_tenseness;
        float new_tenseness;

        float vibrato_amount;
        float vibrato_frequency;

        float intensity;
        float loudness;

        float waveform_length;
        float time_in_waveform;
        float total_time;

        // LF waveform coefficients, rebuilt at the start of each period
        float alpha;
        float E0;
        float epsilon;
        float shift;
        float delta;
        float Te;
        float omega;

        Simplex simplex;

        /// <summary>
        /// Initializes this instance with the specified seed.
        /// </summary>
        /// <param name="seed">Seed of the wobble noise.</param>
        public void Init(uint seed)
        {
            sample_rate = GameSynth.Globals.Settings.SampleRate;
            time_step = 1.0f / sample_rate;

            target_frequency = 140.0f;
            smooth_frequency = 140.0f;
            old_frequency = 140.0f;
            new_frequency = 140.0f;

            target_tenseness = 0.6f;
            old_tenseness = 0.6f;
            new_tenseness = 0.6f;

            vibrato_amount = 0.005f;
            vibrato_frequency = 6.0f;

            intensity = 0.0f;
            loudness = 1.0f;

            time_in_waveform = 0.0f;
            total_time = 0.0f;

            simplex = new Simplex();
            simplex.Init(seed);

            setup_waveform(0.0f);
        }

        public void SetTargetFrequency(float frequency)
        {
            target_frequency = frequency;
        }

        public void SetTargetTenseness(float tenseness)
        {
            target_tenseness = tenseness;
            // Tenser folds are louder: loudness follows tenseness^0.25, from 0 to 1.
            loudness = (float)Math.Pow(Math.Max(tenseness, 0.0f), 0.25);
        }

        public void SetVibratoAmount(float amount)
        {
            vibrato_amount = amount;
        }

        public void SetVibratoFrequency(float frequency)
        {
            vibrato_frequency = frequency;
        }

        /// <summary>
        /// One sample of the glottal signal. lambda is the position within the current block,
        /// used to blend the old and new frequency and tenseness when a period starts; pm weights
        /// the aspiration noise (0 none, 1 full).
        /// </summary>
        public float glottis_process(float lambda, ref Noise noise, float pm)
        {
            time_in_waveform += time_step;
            total_time += time_step;
            if (time_in_waveform > waveform_length)
            {
                time_in_waveform -= waveform_length;
                setup_waveform(lambda);
            }

            float output = normalized_lf_waveform(time_in_waveform / waveform_length);

            float tenseness = old_tenseness * (1.0f - lambda) + new_tenseness * lambda;
            float aspiration = intensity * (1.0f - (float)Math.Sqrt(Math.Max(target_tenseness, 0.0f))) * get_noise_modulator(tenseness) * noise.Tick();
            aspiration *= 0.2f + 0.02f * simplex.Simplex1(total_time * 1.99f);

            return output + aspiration * pm;
        }

        /// <summary>
        /// Block-rate update: vibrato and wobble, frequency glide, tenseness and the voicing
        /// intensity, which rises while a note is held and falls after.
        /// </summary>
        public void glottis_finish_block(bool autoWobble, bool alwaysVoice)
        {
            float vibrato = vibrato_amount * (float)Math.Sin(2.0 * Math.PI * total_time * vibrato_frequency);
            vibrato += 0.02f * simplex.Simplex1(total_time * 4.07f);
            vibrato += 0.04f * simplex.Simplex1(total_time * 2.15f);
            if (autoWobble)
            {
                vibrato += 0.2f * simplex.Simplex1(total_time * 0.98f);
                vibrato += 0.4f * simplex.Simplex1(total_time * 0.5f);
            }

            // The frequency glides by at most 10% per block towards its target.
            if (target_frequency > smooth_frequency)
            {
                smooth_frequency = Math.Min(smooth_frequency * 1.1f, target_frequency);
            }
            if (target_frequency < smooth_frequency)
            {
                smooth_frequency = Math.Max(smooth_frequency / 1.1f, target_frequency);
            }
            old_frequency = new_frequency;
            new_frequency = smooth_frequency * (1.0f + vibrato);

            old_tenseness = new_tenseness;
            new_tenseness = target_tenseness
                + 0.1f * simplex.Simplex1(total_time * 0.46f)
                + 0.05f * simplex.Simplex1(total_time * 0.36f);
            if (alwaysVoice)
            {
                new_tenseness += (3.0f - target_tenseness) * (1.0f - intensity);
            }

            if (alwaysVoice)
            {
                intensity += 0.13f;
            }
            else
            {
                intensity -= 0.05f;
            }
            intensity = Math.Min(Math.Max(intensity, 0.0f), 1.0f);
        }

        /// <summary>
        /// Rebuilds the LF coefficients for a new period from the blended frequency and
        /// tenseness (Rd shape parameter, clamped to 0.5..2.7).
        /// </summary>
        private void setup_waveform(float lambda)
        {
            float frequency = old_frequency * (1.0f - lambda) + new_frequency * lambda;
            float tenseness = old_tenseness * (1.0f - lambda) + new_tenseness * lambda;
            waveform_length = 1.0f / frequency;

            float Rd = 3.0f * (1.0f - tenseness);
            Rd = Math.Min(Math.Max(Rd, 0.5f), 2.7f);

            float Ra = -0.01f + 0.048f * Rd;
            float Rk = 0.224f + 0.118f * Rd;
            float Rg = (Rk / 4.0f) * (0.5f + 1.2f * Rk) / (0.11f * Rd - Ra * (0.5f + 1.2f * Rk));

            float Ta = Ra;
            float Tp = 1.0f / (2.0f * Rg);
            Te = Tp + Tp * Rk;

            epsilon = 1.0f / Ta;
            shift = (float)Math.Exp(-epsilon * (1.0f - Te));
            delta = 1.0f - shift;

            float rhs_integral = (1.0f / epsilon) * (shift - 1.0f) + (1.0f - Te) * shift;
            rhs_integral = rhs_integral / delta;

            float total_lower_integral = -(Te - Tp) / 2.0f + rhs_integral;
            float total_upper_integral = -total_lower_integral;

            omega = (float)Math.PI / Tp;
            float s = (float)Math.Sin(omega * Te);
            float y = -(float)Math.PI * s * total_upper_integral / (Tp * 2.0f);
            float z = (float)Math.Log(y);
            alpha = z / (Tp / 2.0f - Te);
            E0 = -1.0f / (s * (float)Math.Exp(alpha * Te));
        }

        /// <summary>
        /// The LF pulse at t, a fraction of the period: an exponentially growing sine up to Te,
        /// then the exponential return phase.
        /// </summary>
        private float normalized_lf_waveform(float t)
        {
            float output;
            if (t > Te)
            {
                output = (-(float)Math.Exp(-epsilon * (t - Te)) + shift) / delta;
            }
            else
            {
                output = E0 * (float)Math.Exp(alpha * t) * (float)Math.Sin(omega * t);
            }
            return output * intensity * loudness;
        }

        /// <summary>
        /// Aspiration is louder during the open phase of each period when voiced.
        /// </summary>
        private float get_noise_modulator(float tenseness)
        {
            float voiced = 0.1f + 0.2f * Math.Max(0.0f, (float)Math.Sin(2.0 * Math.PI * time_in_waveform / waveform_length));
            return tenseness * intensity * voiced + (1.0f - tenseness * intensity) * 0.3f;
        }
    }
}
