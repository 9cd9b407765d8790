/*
 * Synthesizes a creature voice one sample at a time. A wavetable oscillator, whose pitch wanders
 * under a fluctuator, is mixed with lowpass-filtered noise and passed through a vocal tract model.
 * Set MonsterType and then call Initialize: the matching preset loads the oscillator table,
 * frequency and modulation ranges, fluctuator settings and gain ranges, and then the vocal tract
 * is configured and initialized. Tick reads the public 0..1 controls on every call, so changes to
 * them take effect on the next sample. The oscillator table is only assigned by a preset, so Tick
 * needs Initialize to have run first.
 */
using System;
using GameSynth.DSP;

namespace GameSynth.DSP
{
    class MonstrousVoice
    {
        public enum Monster
        {
            Bear,
            Wolf,
            Bat,
            Bird,
            Troll,
            Tiger,
            Lion
        }
        /// <summary>
        /// Same order as the Monster enum, so an enum value cast to int indexes its display name.
        /// </summary>
        public static readonly string[] MONSTER_NAMES = new string[] { "Bear", "Wolf", "Bat", "Bird", "Troll", "Tiger", "Lion" };

        /// <summary>
        /// Defaults to Bear, the first enum member, unless it is set before Initialize.
        /// </summary>
        public Monster MonsterType;
        public float Amplitude = 1f;
        public float Modulation = .5f;
        public float Glottis = .5f;
        public float Pitch = .5f;
        public float Resonance = .5f;
        public float Airflow = .5f;
        public float Tension = .1f;
        public float CavitySize = .5f;
        public float Oral = .5f;
        public float Chest = .5f;
        public float Throat = .5f;
        public float Nostril = 1f;

        private MonstrousVoiceWavetable m_table = new MonstrousVoiceWavetable();
        private MonstrousVocalTract m_vocalTract = new MonstrousVocalTract();

        /// <summary>
        /// These ranges are defaults that every preset overwrites; Tick interpolates across them
        /// with the 0..1 controls.
        /// </summary>
        private float m_minFrequency = 190f;
        private float m_maxFrequency = 700f;

        private float m_minModulation = 0.05f;
        private float m_maxModulation = 0.65f;

        private float m_minGlottalAmp = 0f;
        private float m_maxGlottalAmp = 1.5f;

        private float m_minToneAmp = 0f;
        private float m_maxToneAmp = 1f;

        private Fluctuator m_fluctuator = new Fluctuator();
        /// <summary>
        /// The fixed seed gives every instance the same noise and fluctuator sequence.
        /// </summary>
        private System.Random m_random = new System.Random(2134);
        /// <summary>
        /// Its cutoff is replaced on every Tick from Airflow.
        /// </summary>
        private Biquad m_lp = new Biquad(Biquad.Type.Lowpass, 0.5, 0.707f, 0);

        private TableOsc m_osc = new TableOsc();
        public MonstrousVoice()
        {
        }

        public void Initialize()
        {
            // The preset method runs before the matching vocal tract setup, and
            // m_vocalTract.Initialize runs after both. MonsterType values outside the enum skip
            // both steps but still initialize the tract.
            switch (MonsterType)
            {
                case Monster.Bear:
                    Bear();
                    m_vocalTract.SetupBear();
                    break;
                case Monster.Wolf:
                    Wolf();
                    m_vocalTract.SetupWolf();
                    break;
                case Monster.Bat:
                    Bat();
                    m_vocalTract.SetupBat();
                    break;
                case Monster.Bird:
                    Bird();
                    m_vocalTract.SetupBird();
                    break;
                case Monster.Troll:
                    Troll();
                    m_vocalTract.SetupTroll();
                    break;
                case Monster.Tiger:
                    Tiger();
                    m_vocalTract.SetupTiger();
                    break;
                case Monster.Lion:
                    Lion();
                    m_vocalTract.SetupLion();
                    break;
                default:
                    break;
            }
            m_vocalTract.Initialize();

            m_osc.Init(Globals.Settings.SampleRate);

            // Resets the filter to the same settings it was constructed with before the first
            // Tick.
            m_lp.Reset(0.5f, 0.707f);

        }

        public float Tick()
        {
            // compute airflow
            m_lp.Fc = Interpolation.Linear(0.1f, 0.5f, Airflow);

            // compute modulation
            m_fluctuator.Smoothness = Interpolation.Linear(m_maxModulation, m_minModulation, Modulation);
            
            // manipulate pitch
            float p = Pitch * (m_fluctuator.Tick() + 1);
            m_osc.Frequency = Interpolation.Linear(m_minFrequency, m_maxFrequency, p);

            // vocal tract
            m_vocalTract.Amplitude = Amplitude;
            // Every control is copied to the tract on each sample, so the tract always runs with
            // the current field values.
            m_vocalTract.Airflow = Airflow;
            m_vocalTract.CavitySize = CavitySize;
            m_vocalTract.Chest = Chest;
            m_vocalTract.Nostril = Nostril;
            m_vocalTract.Oral = Oral;
            m_vocalTract.Resonance = Resonance;
            m_vocalTract.Glottis = Glottis;
            m_vocalTract.Throat = Throat;
            m_vocalTract.Modulation = Modulation;

            // get airflow noise
            float r = (float)m_random.NextDouble() - 0.5f;
            r = m_lp.Process(r);

            // create signal
            float o = m_osc.Tick();

            // The tract output of noise plus tone is scaled by a glottal gain, and the raw tone by
            // a tone gain, both chosen by Glottis, then the sum is scaled by Amplitude. For Bear
            // with Glottis and Airflow at 0.5, the glottal gain is 1.6 and the tone gain is 0.105
            // + (0.14 - 0.105) × 0.5 = 0.1225.
            float s = (Interpolation.Linear(m_minGlottalAmp, m_maxGlottalAmp, Glottis) * m_vocalTract.Tick(r + o) + o * Interpolation.Linear(m_minToneAmp * Airflow, m_maxToneAmp, Glottis)) * Amplitude;

            return s;
        }

        public void Bear()
        {
            int tableSize = (int)Globals.Settings.SampleRate;
            // Each preset follows the same steps: table, frequency range, modulation range,
            // fluctuator bounds and lags, and then m_fluctuator.Initialize with the shared seeded
            // random. It ends with the glottal and tone gain ranges.
            m_osc.Table = m_table.GetBear();
            m_minFrequency = 46.4f;
            m_maxFrequency = 150f;

            m_minModulation = 0.1f;
            m_maxModulation = 0.9f;
            m_fluctuator.MinValue = -0.04f;
            m_fluctuator.MaxValue = 0.04f;
            m_fluctuator.MinLag = 0.08f;
            m_fluctuator.MaxLag = 0.18f;
            m_fluctuator.Smoothness = 0.1f;
            m_fluctuator.Initialize(m_random);

            m_minGlottalAmp = 0;
            m_maxGlottalAmp = 3.2f;

            // The minimum tone gain is above the maximum, so raising Glottis lowers the dry tone;
            // this holds for every preset.
            m_minToneAmp = 0.21f;
            m_maxToneAmp = 0.14f;
        }

        public void Wolf()
        {
            int tableSize = (int)Globals.Settings.SampleRate;
            m_osc.Table = m_table.GetWolf();
            m_minFrequency = 100f;
            m_maxFrequency = 895f;
            m_minModulation = 0.2f;
            m_maxModulation = 1.3f;
            m_fluctuator.MinValue = -0.12f;
            m_fluctuator.MaxValue = 0.12f;
            m_fluctuator.MinLag = 0.65f;
            m_fluctuator.MaxLag = 1.05f;
            m_fluctuator.Smoothness = 0.1f;
            m_fluctuator.Initialize(m_random);

            m_minGlottalAmp = 0;
            m_maxGlottalAmp = 4.4f;

            m_minToneAmp = 0.412f;
            m_maxToneAmp = 0.1839f;
        }

        public void Bat()
        {
            int tableSize = (int)Globals.Settings.SampleRate;
            m_osc.Table = m_table.GetBat();
            m_minFrequency = 550f;
            m_maxFrequency = 1000f;
            m_minModulation = 0.08f;
            m_maxModulation = 0.92f;
            m_fluctuator.MinValue = -0.42f;
            m_fluctuator.MaxValue = 0.42f;
            m_fluctuator.MinLag = 0.005f;
            m_fluctuator.MaxLag = 0.023f;
            m_fluctuator.Smoothness = 0.11f;
            m_fluctuator.Initialize(m_random);

            m_minGlottalAmp = 0;
            m_maxGlottalAmp = 4.251f;

            m_minToneAmp = 0.442f;
            m_maxToneAmp = 0.129f;
        }

        public void Bird()
        {
            int tableSize = (int)Globals.Settings.SampleRate;
            m_osc.Table = m_table.GetBird();
            m_minFrequency = 1361f;
            m_maxFrequency = 2792f;
            m_minModulation = 0.1f;
            m_maxModulation = 0.9f;
            m_fluctuator.MinValue = -0.29f;
            m_fluctuator.MaxValue = 0.29f;
            m_fluctuator.MinLag = 0.03f;
            m_fluctuator.MaxLag = 0.075f;
            m_fluctuator.Smoothness = 0.1f;
            m_fluctuator.Initialize(m_random);
            
            m_minGlottalAmp = 0;
            m_maxGlottalAmp = 2.6f;

            m_minToneAmp = 0.42f;
            m_maxToneAmp = 0.137f;
        }

        public void Troll()
        {
            int tableSize = (int)Globals.Settings.SampleRate;
            m_osc.Table = m_table.GetTroll();
            // The widest low range of the presets except Lion, which goes down to 15.37 Hz.
            m_minFrequency = 23f;
            m_maxFrequency = 181f;
            m_minModulation = 0.35f;
            m_maxModulation = 1f;
            m_fluctuator.MinValue = -0.46f;
            m_fluctuator.MaxValue = 0.46f;
            m_fluctuator.MinLag = 0.005f;
            m_fluctuator.MaxLag = 0.01f;
            m_fluctuator.Smoothness = 0.1f;
            m_fluctuator.Initialize(m_random);

            m_minGlottalAmp = 0;
            m_maxGlottalAmp = 3.395f;

            m_minToneAmp = 0.22f;
            m_maxToneAmp = 0.107f;
        }

        public void Tiger()
        {
            int tableSize = (int)Globals.Settings.SampleRate;
            m_osc.Table = m_table.GetTiger();
            m_minFrequency = 94.37f;
            m_maxFrequency = 255f;
            m_minModulation = 0.1f;
            m_maxModulation = 0.82f;
            m_fluctuator.MinValue = -0.56f;
            m_fluctuator.MaxValue = 0.56f;
            m_fluctuator.MinLag = 0.00137f;
            m_fluctuator.MaxLag = 0.0157f;
            m_fluctuator.Smoothness = 0.1f;
            m_fluctuator.Initialize(m_random);

            m_minGlottalAmp = 0;
            m_maxGlottalAmp = 3.2895f;

            m_minToneAmp = 0.33f;
            m_maxToneAmp = 0.129f;
        }

        public void Lion()
        {
            int tableSize = (int)Globals.Settings.SampleRate;
            m_osc.Table = m_table.GetTiger();
            m_minFrequency = 15.37f;
            m_maxFrequency = 260f;
            m_minModulation = 0.01f;
            m_maxModulation = 0.88f;
            m_fluctuator.MinValue = -0.46f;
            m_fluctuator.MaxValue = 0.46f;
            m_fluctuator.MinLag = 0.00137f;
            m_fluctuator.MaxLag = 0.0077f;
            m_fluctuator.Smoothness = 0.2f;
            m_fluctuator.Initialize(m_random);

            m_minGlottalAmp = 0;
            m_maxGlottalAmp = 2.995f;

            m_minToneAmp = 0.42f;
            m_maxToneAmp = 0.16f;
        }

    }
}
