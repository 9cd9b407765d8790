/*
 * Synthesizes an animal voice from a noise input. The noise is scaled by a tract-wide sawtooth
 * modulator and fed in parallel to four MonstrousGlottal voices, each with its own formant band
 * and level. Their sum is multiplied by a preset markup gain and passed through a feedforward comb
 * whose delay follows CavitySize. A Setup method loads one animal's sample rate, levels, band
 * frequencies, comb delay range, gain and modulation rates, and Initialize then configures the
 * comb and resets the voices. Every Tick recomputes all voice parameters from the public controls,
 * so those controls can change between samples.
 */
using System;

namespace GameSynth.DSP
{
    class MonstrousVocalTract
    {
        /// <summary>
        /// This is the Hz range of the tract-wide modulator in GlottalModulator, and Modulation
        /// selects a rate within it. Each Setup method overwrites both values.
        /// </summary>
        public float MinModulationRate = 19;
        public float MaxModulationRate = 27;

       

        CombFilter2 m_comb2 = new CombFilter2();

        MonstrousGlottal m_glottal1 = new MonstrousGlottal();
        MonstrousGlottal m_glottal2 = new MonstrousGlottal();
        MonstrousGlottal m_glottal3 = new MonstrousGlottal();
        MonstrousGlottal m_glottal4 = new MonstrousGlottal();

        float m_band1Fc;
        float m_band2Fc;
        float m_band3Fc;
        float m_band4Fc;

        System.Random m_random = new Random(322);

        public float Amplitude = 1;
        /// <summary>
        /// Comb delay range in seconds; Tick picks a point in it from CavitySize and converts that
        /// point to samples.
        /// </summary>
        float m_minDelay = 0.002f;
        float m_maxDelay = 0.0035f;

        public float Pitch = 0.5f;
        public float Airflow = 0.5f;
        public float CavitySize = 0.5f;
        public float Resonance = 0.5f;
        public float Modulation;
        public float Glottis = 0.5f;


        /// <summary>
        /// Voice levels are stored as linear gains, and every Setup method overwrites all four.
        /// </summary>
        public float Glottal1Amp = Converter.DBToLinear(-11.64f);
         
        public float Glottal2Amp = Converter.DBToLinear(-6.9f);
        public float Glottal3Amp = Converter.DBToLinear(-4.55f);
        public float Glottal4Amp = Converter.DBToLinear(-16.56f);

        public float Chest = 0.5f;
        public float Throat = 0.5f;
        public float Nostril = 0.5f;
        public float Oral = 0.5f;

        public MonstrousVocalTract()
        {
        }

        public void SetupBear()
        {
            // m_fs is 0 until a Setup method runs, and GlottalModulator divides by it, so a preset
            // must be loaded before Tick.
            m_fs = Globals.Settings.SampleRate;
            Glottal1Amp = Converter.DBToLinear(-6.64f);
            Glottal2Amp = Converter.DBToLinear(-11.9f);
            Glottal3Amp = Converter.DBToLinear(-4.55f); 
            Glottal4Amp = Converter.DBToLinear(-16.56f);


            m_minDelay = 0.003f;
            m_maxDelay = 0.0045f;


            // Band frequencies are stored as fractions of the sample rate, and SetFrequency hands
            // them to each voice's filters.
            m_band1Fc = 205.34f / m_fs;
            m_band2Fc = 510.28f / m_fs;
            m_band3Fc = 1043.35f / m_fs;
            m_band4Fc = 2952.36f / m_fs;

            // m_markupGain is 0 until a preset sets it, and Tick multiplies the voice sum by it.
            m_markupGain = 10;

            MinModulationRate = 8.7f;
            MaxModulationRate = 47;
        }

        public void SetupWolf()
        {
            m_fs = Globals.Settings.SampleRate;
            Glottal1Amp = Converter.DBToLinear(-9.64f);
            Glottal2Amp = Converter.DBToLinear(-14.9f);
            Glottal3Amp = Converter.DBToLinear(-28.55f);
            Glottal4Amp = Converter.DBToLinear(-32.56f);


            m_minDelay = 0.0018f;
            m_maxDelay = 0.00345f;


            m_band1Fc = 305.34f / m_fs;
            m_band2Fc = 640.28f / m_fs;
            m_band3Fc = 1043.35f / m_fs;
            m_band4Fc = 3052.36f / m_fs;

            m_markupGain = 15;

            MinModulationRate = 13.2f; 
            MaxModulationRate = 54;
        }

        public void SetupBat()
        {
            m_fs = Globals.Settings.SampleRate;
            Glottal1Amp = Converter.DBToLinear(-22.64f);
            Glottal2Amp = Converter.DBToLinear(-16.9f);
            Glottal3Amp = Converter.DBToLinear(-10.55f);
            Glottal4Amp = Converter.DBToLinear(-14.56f);

            m_minDelay = 0.0007f;
            m_maxDelay = 0.0015f;


            m_band1Fc = 820.34f / m_fs;
            m_band2Fc = 2040.28f / m_fs;
            m_band3Fc = 4163.35f / m_fs;
            m_band4Fc = 8952.36f / m_fs;


            m_markupGain = 14;
            MinModulationRate = 18.7f;
            MaxModulationRate = 61;
        }


        public void SetupBird()
        {
            m_fs = Globals.Settings.SampleRate;
            Glottal1Amp = Converter.DBToLinear(-10.64f);
            Glottal2Amp = Converter.DBToLinear(-16.9f);
            Glottal3Amp = Converter.DBToLinear(-10.55f);
            Glottal4Amp = Converter.DBToLinear(-17.56f);

            m_minDelay = 0.0011f;
            m_maxDelay = 0.0029f;


            m_band1Fc = 6200.34f / m_fs;
            m_band2Fc = 9240.28f / m_fs;
            m_band3Fc = 12463.35f / m_fs;
            m_band4Fc = 15652.36f / m_fs;


            m_markupGain = 12.2f;
            MinModulationRate = 13.2f;
            MaxModulationRate = 61;
        }

        public void SetupTroll()
        {
            m_fs = Globals.Settings.SampleRate;
            Glottal1Amp = Converter.DBToLinear(-9.64f);
            Glottal2Amp = Converter.DBToLinear(-3.9f);
            Glottal3Amp = Converter.DBToLinear(-6.55f);
            Glottal4Amp = Converter.DBToLinear(-12.56f);

            m_minDelay = 0.0019f;
            m_maxDelay = 0.0034f;


            m_band1Fc = 200.34f / m_fs;
            m_band2Fc = 720.28f / m_fs;
            m_band3Fc = 2363.35f / m_fs;
            m_band4Fc = 5352.36f / m_fs;


            m_markupGain = 13.3f;
            MinModulationRate = 15.7f;
            MaxModulationRate = 64;
        }

        public void SetupTiger()
        {
            m_fs = Globals.Settings.SampleRate;
            Glottal1Amp = Converter.DBToLinear(-16.64f);
            Glottal2Amp = Converter.DBToLinear(-5.9f);
            Glottal3Amp = Converter.DBToLinear(-7.55f);
            Glottal4Amp = Converter.DBToLinear(-23.56f);

            m_minDelay = 0.0017f;
            m_maxDelay = 0.00316f;


            m_band1Fc = 220.34f / m_fs;
            m_band2Fc = 560.28f / m_fs;
            m_band3Fc = 1063.35f / m_fs;
            m_band4Fc = 3152.36f / m_fs;


            m_markupGain = 10.8f;
            MinModulationRate = 13.2f;
            MaxModulationRate = 62;
        }

        public void SetupLion()
        {
            m_fs = Globals.Settings.SampleRate;
            Glottal1Amp = Converter.DBToLinear(-7.64f);
            Glottal2Amp = Converter.DBToLinear(-6.9f);
            Glottal3Amp = Converter.DBToLinear(-9.55f);
            Glottal4Amp = Converter.DBToLinear(-19.56f);

            m_minDelay = 0.0021f;
            m_maxDelay = 0.00506f;


            m_band1Fc = 340.34f / m_fs;
            m_band2Fc = 1040.28f / m_fs;
            m_band3Fc = 1803.35f / m_fs;
            m_band4Fc = 3052.36f / m_fs;


            m_markupGain = 10.8f;
            MinModulationRate = 16.2f;
            MaxModulationRate = 59;
        }

        public void Initialize()
        {
            // Restarting the modulator phase at 0 makes every sound after Initialize begin at the
            // same point of the saw.
            m_glottalModulatorInc = 0;

            
            m_comb2.Filter = CombFilter2.FilterType.Feedforward;
            // The comb is configured before its Initialize call. The 0.1 s maximum is well above
            // the largest preset delay of 0.00506 s.
            m_comb2.MaxDelay = 0.1f;
            m_comb2.Damping = 10000;
            m_comb2.Feedback = 0.9f;
            m_comb2.Initialize();

            // Each voice resets its filters from its current Filter fields. The band settings
            // reach those fields only inside Tick, where each voice also updates its filters every
            // sample.
            m_glottal1.Initialize();
            m_glottal2.Initialize();
            m_glottal3.Initialize();
            m_glottal4.Initialize();
        }
        private float m_markupGain;
        float m_glottalModulatorInc = 0;
        public float Tick(float input)
        {
            // Glottis sets the modulation depth. Glottis 0 gives sqrt 0 and a constant factor of
            // 1, and Glottis 1 gives a full saw. Glottis 0.25 gives depth 0.5, so the factor falls
            // from about 1 to about 0.5.
            float sqrtGlottis = MathUtils.Sqrt(Glottis);
            float glottisInv = 1 - sqrtGlottis;
            float output = 0;

            SetAirflow();
           
            SetTension();
            
            SetFrequency();
          
            SetModulation(sqrtGlottis,glottisInv);

            // The same depth and offset also shape each voice's own saw, so the input is modulated
            // twice: once here at the tract rate and once inside each voice at its own rate.
            float modulation = GlottalModulator() * sqrtGlottis + glottisInv;

            float winput = input * modulation;

            output += m_glottal1.Tick(winput) * Glottal1Amp;
            output += m_glottal2.Tick(winput) * Glottal2Amp;
            output += m_glottal3.Tick(winput) * Glottal3Amp;
            output += m_glottal4.Tick(winput) * Glottal4Amp;
            output *= m_markupGain;
            // The delay is rounded to whole samples. For example, the Bear range with CavitySize
            // 0.5 is 0.00375 s, which at 48000 Hz gives 180 samples.
            m_comb2.Delay = (int)(Interpolation.Linear(m_minDelay, m_maxDelay, CavitySize) * m_fs + 0.5f);
            output = m_comb2.Tick(output);
            return output * Amplitude;
        }

        void SetAirflow()
        {
            // Higher Airflow lowers each voice's first-filter Q; voice 1 goes from 4.84 at Airflow
            // 0 to 0.542 at Airflow 1.
            m_glottal1.Filter1Q = Interpolation.Linear(4.84f, 0.542f, Airflow);
            m_glottal2.Filter1Q = Interpolation.Linear(4.44f, 0.62f, Airflow);
            m_glottal3.Filter1Q = Interpolation.Linear(3.93f, 0.63f, Airflow);
            m_glottal4.Filter1Q = Interpolation.Linear(4, 0.4f, Airflow);
        }

        void SetTension()
        {
            // Each voice's second-filter Q follows one control: Chest, Throat, Oral and Nostril
            // drive voices 1 to 4.
            m_glottal1.Filter2Q = Interpolation.Linear(10f, 7, Chest);
            m_glottal2.Filter2Q = Interpolation.Linear(13, 9, Throat);
            m_glottal3.Filter2Q = Interpolation.Linear(9, 6, Oral);
            m_glottal4.Filter2Q = Interpolation.Linear(10, 7, Nostril);
        }

        void SetFrequency()
        {
            float freqScaled = (float)Math.Pow(2, Pitch * 2 - 1);
            float band1 = m_band1Fc;
            float band2 = m_band2Fc;
            float band3 = m_band3Fc;
            float band4 = m_band4Fc;

            // The first filter of each voice sits on the preset band, and the second filter sits
            // at a fraction of it, set by the same control as its Q.
            m_glottal1.Filter1Frequency = m_band1Fc;
            m_glottal2.Filter1Frequency = m_band2Fc;
            m_glottal3.Filter1Frequency = m_band3Fc;
            m_glottal4.Filter1Frequency = m_band4Fc;


            // Bear example: band 1 is 205.34 Hz, so Chest 0 puts filter 2 near 82.1 Hz and Chest 1
            // puts it near 186.2 Hz.
            m_glottal1.Filter2Frequency = m_band1Fc * Interpolation.Linear(0.4f, 0.907f, Chest);
            m_glottal2.Filter2Frequency = m_band2Fc * Interpolation.Linear(0.37f, 0.91f, Throat);
            m_glottal3.Filter2Frequency = m_band3Fc * Interpolation.Linear(0.38f, 0.85f, Oral);
            m_glottal4.Filter2Frequency = m_band4Fc * Interpolation.Linear(0.32f, 0.92f, Nostril);
        }

        void SetModulation(float depth, float offset)
        {
            // Modulation sets each voice's saw rate within that voice's own range, 17.5 to 50 Hz
            // for voice 1, while depth and offset come from Glottis.
            m_glottal1.ModulationFrequency = Interpolation.Linear(17.5f, 50f, Modulation);
            m_glottal1.ModulationOffset = offset;
            m_glottal1.ModulationDepth = depth;

            m_glottal2.ModulationFrequency = Interpolation.Linear(21f, 80f, Modulation);
            m_glottal2.ModulationOffset = offset;
            m_glottal2.ModulationDepth = depth;

            m_glottal3.ModulationFrequency = Interpolation.Linear(15f, 58.42f, Modulation);
            m_glottal3.ModulationOffset = offset;
            m_glottal3.ModulationDepth = depth;

            m_glottal4.ModulationFrequency = Interpolation.Linear(16f, 78f, Modulation);
            m_glottal4.ModulationOffset = offset;
            m_glottal4.ModulationDepth = depth;
        }

        private float GlottalModulator()
        {
            // The wrap keeps only the fractional part and runs before the increment, so the
            // returned value can dip just below 0 for one sample before the next call wraps it.
            if (m_glottalModulatorInc >= 1)
            {
                m_glottalModulatorInc -= (int)m_glottalModulatorInc;
            }

            // For example, Modulation 0 with the Bear preset gives 8.7 Hz, which is one falling
            // ramp every fs / 8.7 samples.
            m_glottalModulatorInc += Interpolation.Linear(MinModulationRate, MaxModulationRate, Modulation) / m_fs;
            return 1 - m_glottalModulatorInc;
        }

        private float m_fs;
    }
}
