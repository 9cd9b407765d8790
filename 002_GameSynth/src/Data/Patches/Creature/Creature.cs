namespace GameSynth.Data.Patches.Creature
{
    /// <summary>
    /// Each Tick runs the glottis once and the tract twice. Glottis and tract state are updated
    /// once per 512-sample block.
    /// </summary>
    public class Creature
    {
        uint block_length;
        float block_time;

        bool always_voice;
        bool auto_wobble;
        float constriction_position;
        float constriction_amount;
       
        // Components
        Noise glottis_noise;
        Noise tract_noise;

        Glottis glottis;
        Tract tract;

        /// <summary>
        /// Sample position within the current block. It starts at 0 and Init never resets it.
        /// </summary>
        uint t;

        /// <summary>
        /// Initializes this instance with the specified seed.
        /// </summary>
        /// <param name="seed">The seed.</param>
        public void Init(uint seed)
        {
            block_length = 512;
            // e.g. 512 / 44100 is about 0.0116 s per block.
            block_time = block_length / (float)GameSynth.Globals.Settings.SampleRate;

            always_voice = false;
            auto_wobble = true;

            glottis_noise = new Noise();
            // Both noise sources get identical settings, and Noise seeds with a constant, so both
            // produce the same sequence.
            glottis_noise.Init(500, 0.5f, 1000, 0.5f);
            tract_noise = new Noise();
            tract_noise.Init(500, 0.5f, 1000, 0.5f);

            glottis = new Glottis();
            // The seed reaches only the glottis. The noise sources and the tract ignore it.
            glottis.Init(seed);
            tract = new Tract();
            tract.Init();
            constriction_position = 0.5f;
            constriction_amount = 0.0f;

        }

        /// <summary>
        /// Vocs_shutdownes this instance.
        /// </summary>
        private void voc_shutdown()
        {
            // After this call, any Tick or setter throws NullReferenceException until Init runs
            // again.
            glottis_noise = null;
            tract_noise = null;
            glottis = null;
            tract = null;
        }

        /// <summary>
        /// Sets the glottis pitch.
        /// </summary>
        /// <param name="pitch">The pitch.</param>
        public void SetGlottisPitch(float pitch)
        {
            glottis.SetTargetFrequency(pitch);
        }

        /// <summary>
        /// Sets the glottis vibrato amount.
        /// </summary>
        /// <param name="vibratoAmount">The vibrato amount.</param>
        public void SetGlottisVibratoAmount(float vibratoAmount)
        {
            glottis.SetVibratoAmount(vibratoAmount);
        }

        /// <summary>
        /// Sets the glottis vibrato frequency.
        /// </summary>
        /// <param name="vibratoFrequency">The vibrato frequency.</param>
        public void SetGlottisVibratoFrequency(float vibratoFrequency)
        {
            glottis.SetVibratoFrequency(vibratoFrequency);
        }

        /// <summary>
        /// Vocs_tenseness_sets the specified t.
        /// </summary>
        /// <param name="t">The t.</param>
        public void voc_tenseness_set(float t)
        {
            glottis.SetTargetTenseness(t);
        }

        /// <summary>
        /// Vocs_constriction_position_sets this instance.
        /// </summary>
        /// <param name="position">The constriction position.</param>
        public void voc_constriction_position_set(float position)
        {
            constriction_position = position;
            // The tract takes position and amount together, so each setter re-sends the other's
            // stored value.
            tract.SetConstriction(constriction_position, constriction_amount);
        }

        /// <summary>
        /// Vocs_constriction_amount_sets this instance.
        /// </summary>
        /// <param name="amount">The constriction amount.</param>
        public void voc_constriction_amount_set(float amount)
        {
            constriction_amount = amount;
            tract.SetConstriction(constriction_position, constriction_amount);
        }

        /// <summary>
        /// Vocs_smoothing_sets the specified amount.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public void voc_smoothing_set(float amount)
        {
            tract.SetSmoothing(amount);
        }

        /// <summary>
        /// Vocs_note_ons the specified freq.
        /// </summary>
        /// <param name="freq">The freq.</param>
        /// <param name="velocity">The velocity.</param>
        public void voc_note_on(float freq, int velocity)
        {
            // always_voice is only read in glottis_finish_block, so note on and off take effect at
            // the next block boundary.
            always_voice = true;
            glottis.SetTargetFrequency(freq);
        }

        /// <summary>
        /// Vocs_note_offs the specified velocity.
        /// </summary>
        /// <param name="velocity">The velocity.</param>
        public void voc_note_off(int velocity)
        {
            always_voice = false;
        }

        /// <summary>
        /// Processes this instance.
        /// </summary>
        /// <returns></returns>
        public float Tick(float pm)
        {
            float audio = 0.0f;

            float inv = 1.0f / (float)block_length;
            // Fractions of the block for the two tract passes, e.g. t = 256 gives 0.5 and about
            // 0.500977.
            float sample1 = t * inv;
            float sample2 = (t + 0.5f) * inv;

            float lambda1 = sample1;
            // One glottal sample feeds both tract passes, so the tract runs at twice the output
            // rate.
            float glottal_output = glottis.glottis_process(lambda1, ref glottis_noise, pm);
            float tract_ouput1 = 0.0f;
            float lip_output1 = 0.0f;
            tract.tract_process(glottal_output, ref tract_noise, lambda1, out tract_ouput1, out lip_output1);

            audio += tract_ouput1 + lip_output1;

            float lambda2 = sample2;
            float tract_ouput2, lip_output2;
            tract.tract_process(glottal_output, ref tract_noise, lambda2, out tract_ouput2, out lip_output2);
          
            audio += tract_ouput2 + lip_output2;

            // add the final output
            audio *= 0.125f;

            t++;
            // Block-rate updates run after the 512th sample, and then t wraps to 0.
            if (t >= block_length)      // Do once every block
            {
                glottis.glottis_finish_block(auto_wobble, always_voice);
                tract.tract_finish_block(block_length);
                t = 0;
            }

            return audio;
        }

    }
}
