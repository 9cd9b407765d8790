/*
 * Synthesizes one gear-tooth impact one sample at a time. A heavy and a light noise click each
 * pass through their own envelope and filter chain, are summed with two decaying sine partials,
 * and then go through a one-dimensional waveguide resonator. Initialize builds every component
 * from the public fields and must run before Tick. RPM has to be set before Initialize, because it
 * decides which click starts late. Tick takes its noise sample from the caller, so one sequencer
 * can feed the same noise to every overlapping gear.
 */
using System;

using GameSynth.DSP;

namespace GameSynth.DSP
{
    class GearGenerator : MechanicalEvent
    {
        LinearEnvelope m_heavyClickEnvelope = new LinearEnvelope();
        LinearEnvelope m_lightClickEnvelope = new LinearEnvelope();

        // filters
        ButterLowpass m_heavyClickLowpass;
        Biquad m_heavyLowshelf;

        Biquad m_lightLowshelf;
        Biquad m_lightLowpassFilter;

        // properties
        int m_heavyClickOnset;
        int m_lightClickOnset;

        ExpDecay m_modeDecay;
        SineOsc m_firstMode;
        SineOsc m_secondMode;
        float m_firstAmp;
        float m_secondAmp;

        Waveguide1D m_waveguide1D;

        public float RPM;
        public float Pitch;
        public float LightClick;
        public float HeavyClick;
        public float Metallic;

        public override void Initialize(float duration, float onset)
        {
            // Generate Filters
            m_heavyClickLowpass = new ButterLowpass(2, 636.26f, Globals.Settings.SampleRate);
            // Biquad cutoffs are given as a fraction of the sample rate, while ButterLowpass takes
            // Hz plus the rate.
            m_heavyLowshelf = new Biquad(Biquad.Type.Lowshelf, 70.84f / Globals.Settings.SampleRate,7.7f,-24.4f);

            m_lightLowshelf = new Biquad(Biquad.Type.Lowshelf, 480.29f / Globals.Settings.SampleRate, 4.23f, -26.20f);
            m_lightLowpassFilter = new Biquad(Biquad.Type.Lowpass, 2092.73f / Globals.Settings.SampleRate,0.64f,0);

            // Generate Clicks
            if (RPM > 0)
            {
                // With a positive RPM the heavy click is delayed by 10% of the duration, rounded,
                // and the light click starts at once; for example, 1 s at 48000 Hz gives 4800
                // samples. Otherwise the order is swapped.
                m_heavyClickOnset = (int)(duration * Globals.Settings.SampleRate * 0.1f + 0.5f);
                m_lightClickOnset = 0;
            }
            else
            {
                m_heavyClickOnset = 0;
                m_lightClickOnset = (int)(duration * Globals.Settings.SampleRate * 0.1f + 0.5f);
            }
            m_heavyClickEnvelope.SetTable(new float[]{0,0,3e-8f,1, 0.09290323f,0.3868613f, 0.28f,0.1605839f,
                0.6206452f,0.03892946f,1,0});
            m_lightClickEnvelope.SetTable(new float[]{0, 0, 3e-8f, 1, 0.04903226f,0.2238443f, 0.116129f,0.09245741f, 
                0.3032258f,0.02676398f,0.5883871f,0.007299244f,1, 0});

            m_heavyClickEnvelope.Initialize(Globals.Settings.SampleRate, duration);
            m_lightClickEnvelope.Initialize(Globals.Settings.SampleRate, duration);

            // metallic property
            float scale = (float)Math.Pow(2, Pitch);
            m_firstMode = new SineOsc(2766f + 230f * scale);
            m_secondMode = new SineOsc(2140f + 170f * scale);
            m_modeDecay = new ExpDecay((int)(duration * Globals.Settings.SampleRate));
            m_firstAmp = Converter.DBToLinear(-30.56f);
            m_secondAmp = Converter.DBToLinear(-24.55f);

            // resonator
            m_waveguide1D = new Waveguide1D(10.26f, 10.26f,15809.66f, 0.12f, 0.65f
                , Globals.Settings.SampleRate
                , 0.14f);

            // The base call comes last; it resets m_timeStamp to zero and sets the sample duration
            // that IsDone checks.
            base.Initialize(duration, onset);
        }

        public override float Tick(float noise)
        {
            float y = 0.0f;

            // The partials are recomputed every sample, so changes to Pitch take effect while
            // playing; Pitch 0 gives scale 1 and partials at 2996 Hz and 2310 Hz.
            float scale = (float)Math.Pow(2, Pitch);
            m_firstMode.Frequency = 2766f + 230f * scale;
            m_secondMode.Frequency = 2140f + 170f * scale;

            float light = 0.0f;
            if (m_timeStamp >= m_lightClickOnset)
            {
                // Cutoffs follow Pitch only once the light click has started; at scale 1 they
                // equal the values Initialize set, e.g. 280.29 + 200 = 480.29 Hz.
                m_lightLowshelf.Fc = (280.29 + 200.0f*scale) / Globals.Settings.SampleRate;
                m_lightLowpassFilter.Fc = (1892.73f + 200.0f * scale) / Globals.Settings.SampleRate;
                m_heavyClickLowpass.Frequency = 436.26f + 200.0f * scale;
                m_heavyLowshelf.Fc = (30.84f + 40.0f * scale) / Globals.Settings.SampleRate;

                // Envelopes are ticked only after their onset, so each one begins at the start of
                // its own click.
                light = noise * m_lightClickEnvelope.Tick();
                light = m_lightLowshelf.Process(light);
                light = m_lightLowpassFilter.Process(light);
                light *= LightClick * 2.0f;
            }

            float heavy = 0.0f;
            if (m_timeStamp >= m_heavyClickOnset)
            {
                heavy = noise * m_heavyClickEnvelope.Tick();
                heavy = m_heavyLowshelf.Process(heavy);
                heavy = m_heavyClickLowpass.Tick(heavy);
                heavy *= this.HeavyClick * 2.96f;
            }
            
            y = heavy + light;

            // metallic properties
            float metallic = (m_firstMode.Tick() * m_firstAmp + m_secondMode.Tick() * m_secondAmp)*Metallic*1.5f*m_modeDecay.Tick();

            // passive resonator
            y = y / (1.0f+Metallic*0.2f) + metallic;

            // With Metallic 1 the clicks were scaled by 1/1.2 before the partials were added. The
            // counter advanced here drives both click onsets and the base IsDone.
            ++m_timeStamp;

            y = m_waveguide1D.Tick(y);

            return y*3.0f;
        }
    }
}
