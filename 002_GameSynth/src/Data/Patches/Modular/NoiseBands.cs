/*
 * Sums a user-defined set of noise bands, each white noise through its own bandpass and saturator,
 * with optional random drift of each band's level, centre and width. Initialize reads the band
 * list and the global parameters and builds one NoiseBandImpl per band, copying the shared
 * settings into it. Process runs once per sample and handles triggering like the other generators.
 * It maps the pitch, spread and bandwidth controls, rewrites every band's frequency bounds, then
 * ticks and sums all bands. The mix is scaled and clamped to [-1, 1]. A nonzero duration ends the
 * run with a one-sample stopped pulse; a zero duration runs without end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Sanford.Multimedia.Midi;

using GameSynth;
using GameSynth.DSP;

using NoteOnOff = System.Tuple<bool, Sanford.Multimedia.Midi.ChannelMessage>;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class NoiseBands : Module
    {
        /// <summary>
        /// State and DSP chain of one band. Its public fields must be set before Initialize, which
        /// reads the saturation and the three fluctuation rates.
        /// </summary>
        class NoiseBandImpl
        {
            GameSynth.DSP.Noise m_noise;
            /// <summary>
            /// Created once with the object; Initialize only resets it, and Tick retunes it every
            /// sample.
            /// </summary>
            Biquad m_bandpass = new Biquad(Biquad.Type.Bandpass, 0.5, 0.707f, 0);
            DrunkenWalk m_ampFluctuation;
            DrunkenWalk m_pitchFluctuation;
            DrunkenWalk m_bwFluctuation;
            DSP.Saturator m_saturator;

            public float Amplitude;
            public float Pitch;
            public float Bandwidth;
            public float LowerBound;
            public float UpperBound;
            public float AmplitudeFluctuationAmount;
            public float AmplitudeFluctuationRate;
            public float PitchFluctuationAmount;
            public float PitchFluctuationRate;
            public float BandwidthFluctuationAmount;
            public float BandwidthFluctuationRate;
            public float Saturation;

            public void Initialize()
            {
                m_noise = new GameSynth.DSP.Noise();
                m_saturator = new DSP.Saturator();
                m_saturator.Init(DSP.Saturator.Type.Pow, Saturation);
                // Each walk's period argument is 1000 divided by the rate, e.g. 2 Hz gives 500;
                // fresh walks are built on every Initialize.
                m_ampFluctuation = new DrunkenWalk(0.5f, 0.05f, 0.2f, 1000f / AmplitudeFluctuationRate, DrunkenWalk.Interpolation.Linear, true);
                m_pitchFluctuation = new DrunkenWalk(0.5f, 0.05f, 0.2f, 1000f / PitchFluctuationRate, DrunkenWalk.Interpolation.Linear, true);
                m_bwFluctuation = new DrunkenWalk(0.5f, 0.05f, 0.2f, 1000f / BandwidthFluctuationRate, DrunkenWalk.Interpolation.Linear, true);

                m_bandpass.Reset();
            }

            public float Tick(float pitchShift, float bandwidthScale)
            {
                // A walk value w becomes amount × (2w − 1): 0.5 gives no change, 1 gives +amount
                // and 0 gives −amount. This offset is added to the band amplitude.
                float a = AmplitudeFluctuationAmount * 2 * (m_ampFluctuation.Tick() - 0.5f);
                float b = BandwidthFluctuationAmount * 2 * (m_bwFluctuation.Tick() - 0.5f);
                // Bandwidth drift becomes a power-of-two factor: an offset of 0.25 gives 2^(0.25 ×
                // 4) = 2, doubling the second argument passed to Update.
                b = (float)Math.Pow(2.0f, b*4.0f);

                float c = PitchFluctuationAmount * 2 * (m_pitchFluctuation.Tick() - 0.5f);
                // Pitch drift works the same way and multiplies the band's inner pitch value, so
                // an offset of −0.25 halves it.
                c = (float)Math.Pow(2.0f, c*4.0f);

                float freq;
                // Pitch is treated as an inner scale value, not Hz. It is multiplied by the drift,
                // shifted by the pitch control, then mapped to Hz on the wide frequency scale
                // between the current lower and upper bounds.
                freq = freq = AudioUtils.InnerValueToDisplayValue((Pitch*c) + pitchShift, FREQ_SCALE, LowerBound, UpperBound);
                // Width times scale is floored at 0.01, so its reciprocal stays finite and at most
                // 100; e.g. a width of 0.5 with scale 1 gives 2.
                float rq = 1.0f / Math.Max(Bandwidth*bandwidthScale, 0.01f);
                // The frequency goes in as a fraction of the sample rate.
                m_bandpass.Update(freq / Globals.Settings.SampleRate, rq*b);

                float s = m_noise.Tick();
                s = m_bandpass.Process(s);
                s = m_saturator.Tick(s);

                // Per-band output is the saturated filtered noise times the band amplitude plus
                // its fluctuation offset.
                return (Amplitude + a) * s;
            }
        }

        /// <summary>
        /// One processor per band definition, rebuilt on every Initialize.
        /// </summary>
        NoiseBandImpl[] m_noiseBands;

        List<NoiseBand> m_bandDefinitions;

        /// <summary>
        /// Control plug indices in constructor order after the trigger (0): amplitude, pitch,
        /// spread, bandwidth. Process uses the same numbers as literals.
        /// </summary>
        const int kAmplitude = 1;
        const int kPitchShift = 2;
        const int kPitchBandwidth = 3;
        const int kBandwidthCore = 4;

        const NumberParameter.Scale FREQ_SCALE = NumberParameter.Scale.FrequencyWide;

        const float MIN_FREQ = 100f;
        const float MAX_FREQ = 20000f;

        float m_amplitude = 1.0f;
        float m_saturation = 0;
        /// <summary>
        /// Current centre-frequency bounds in Hz. Initialize draws them, and a connected spread
        /// control replaces them on each sample.
        /// </summary>
        float m_lowestPitch = MIN_FREQ;
        float m_highestPitch = 4000f;
        float m_bandwidthScale = 1.0f;

        float m_amplitudeVariationAmount = 0;
        float m_amplitudeVariationRate = 1;
        float m_pitchVariationAmount = 0;
        float m_pitchVariationRate = 1;
        float m_bandwidthVariationAmount = 0;
        float m_bandwidthVariationRate = 1;

        bool m_bTriggered = false;
        float m_trigger = 0.0f;
        uint m_index = 0;

        float m_duration = 1.0f;
        uint m_durationInSamples = 0;

        bool m_bFinished = true;

        public NoiseBands()
        {
            m_name = "Noise Bands";
            m_bIsDurationModifier = true;

            m_size = DEFAULT_SIZE;
            // The block is 40 units wider than the default; its five inputs sit at 0.1 to 0.9 of
            // the width.
            m_size.Width += 40;

            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.1f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.3f, 0.0f)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
            m_inputDefs.Add("spread", new ModulePlug("spread", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.7f, 0.0f)));
            m_inputDefs.Add("bandwidth", new ModulePlug("bandwidth", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.9f, 0.0f)));
            
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

            // The band list lives in this parameter and is read back by Initialize; it starts
            // empty.
            NoiseBandsParameter nbsp = new NoiseBandsParameter("Noise bands", "Set of noise bands", new List<NoiseBand>(), Parameter.AllFlags);
            PointF [] dummy = new PointF[2];
            nbsp.Curve.Data = dummy;
            m_parameters.Add("Noise bands", nbsp);

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Global amplitude of the noise bands", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Noise saturation", new NumberParameter("Noise saturation", "Amount of saturation applied to the noise generators", "", 0f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Lowest pitch", new NumberParameter("Lowest pitch", "Lowest valid pitch for the center of a noise band", "Hz", MIN_FREQ, MIN_FREQ, MAX_FREQ, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));
            m_parameters.Add("Highest pitch", new NumberParameter("Highpass", "Highest valid pitch for the center of a noise band", "Hz", MAX_FREQ, MIN_FREQ, MAX_FREQ, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));
            m_parameters.Add("Bandwidth scale", new NumberParameter("Bandwidth scale", "Scaling factor for the bandwidth of the filters", "", 1f, 0.1f, 10f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Amplitude fluctuation", new NumberParameter("Amplitude fluctuation", "Amount of the random amplitude fluctuation applied to each noise band", "", 0f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Amplitude fluctuation speed", new NumberParameter("Amplitude fluctuation speed", "Speed of the random amplitude fluctuation applied to each noise band", "Hz", 1, 0.1f, MIN_FREQ, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
            m_parameters.Add("Pitch fluctuation", new NumberParameter("Pitch fluctuation", "Amount of the random pitch fluctuation applied to each noise band", "", 0f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Pitch fluctuation speed", new NumberParameter("Pitch fluctuation speed", "Speed of the random pitch fluctuation applied to each noise band", "Hz", 1, 0.1f, MIN_FREQ, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
            m_parameters.Add("Bandwidth fluctuation", new NumberParameter("Pitch fluctuation", "Amount of the random bandwidth fluctuation applied to each noise band", "", 0f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Bandwidth fluctuation speed", new NumberParameter("Pitch fluctuation speed", "Speed of the random bandwidth fluctuation applied to each noise band", "Hz", 1, 0.1f, MIN_FREQ, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
            
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0f, 0.0f, 60f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));
            
            m_bitmap = Properties.Resources.GSMI_NoiseBands;

            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }
        public override bool IsInfinite()
        {
            return m_durationInSamples == 0;
        }

        public override void Initialize()
        {
            // The band list is taken from the parameter's value, and its count fixes how many
            // bands are built below.
            m_bandDefinitions = (List<NoiseBand>)((NoiseBandsParameter)m_parameters["Noise bands"]).Value;

            m_amplitude = (m_parameters["Amplitude"] as NumberParameter).GetRandomValue();
            m_saturation = (m_parameters["Noise saturation"] as NumberParameter).GetRandomValue();
            m_lowestPitch = (m_parameters["Lowest pitch"] as NumberParameter).GetRandomValue();
            m_highestPitch = (m_parameters["Highest pitch"] as NumberParameter).GetRandomValue();
            m_bandwidthScale = (m_parameters["Bandwidth scale"] as NumberParameter).GetRandomValue();
            m_amplitudeVariationAmount = (m_parameters["Amplitude fluctuation"] as NumberParameter).GetRandomValue();
            m_amplitudeVariationRate = (m_parameters["Amplitude fluctuation speed"] as NumberParameter).GetRandomValue();
            m_pitchVariationAmount = (m_parameters["Pitch fluctuation"] as NumberParameter).GetRandomValue();
            m_pitchVariationRate = (m_parameters["Pitch fluctuation speed"] as NumberParameter).GetRandomValue();
            m_bandwidthVariationAmount = (m_parameters["Bandwidth fluctuation"] as NumberParameter).GetRandomValue();
            m_bandwidthVariationRate = (m_parameters["Bandwidth fluctuation speed"] as NumberParameter).GetRandomValue();
            m_duration = (m_parameters["Duration"] as NumberParameter).GetRandomValue();

            // Seconds to samples, truncated; 0 means the module runs without end.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

            m_index = 0;
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;

            // An empty list yields no bands, so Process outputs silence for the whole run.
            m_noiseBands = new NoiseBandImpl[m_bandDefinitions.Count];
            for (int i = 0; i < m_noiseBands.Length; i++)
            {
                m_noiseBands[i] = new NoiseBandImpl();
                m_noiseBands[i].Amplitude = m_bandDefinitions[i].Amplitude;
                m_noiseBands[i].Pitch = m_bandDefinitions[i].Frequency;
                m_noiseBands[i].Bandwidth = m_bandDefinitions[i].Bandwidth;
                m_noiseBands[i].LowerBound = m_lowestPitch;
                m_noiseBands[i].UpperBound = m_highestPitch;
                m_noiseBands[i].Saturation = m_saturation;
                m_noiseBands[i].AmplitudeFluctuationAmount = m_amplitudeVariationAmount;
                m_noiseBands[i].AmplitudeFluctuationRate = m_amplitudeVariationRate;
                m_noiseBands[i].PitchFluctuationAmount = m_pitchVariationAmount;
                m_noiseBands[i].PitchFluctuationRate = m_pitchVariationRate;
                m_noiseBands[i].BandwidthFluctuationAmount = m_bandwidthVariationAmount;
                m_noiseBands[i].BandwidthFluctuationRate = m_bandwidthVariationRate;
                // The band fields are set first, because the band's Initialize reads Saturation
                // and the rates.
                m_noiseBands[i].Initialize();
            }
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState status;
            // A trigger of exactly 1 restarts the run and redraws every parameter and band; the
            // stored value is then cleared.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out status))
            {
                if (m_trigger == 1.0f)
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            }
            else if (status == InputPlugState.NotConnected && !m_bTriggered)
            {
                // With no trigger cable, the run starts once and keeps the bands built by the last
                // Initialize.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

            if (!m_bTriggered || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

                m_isProcessing = false;
                return;
            }

            // The amplitude control is used raw, with no mapping.
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude);
            float pitchShift = 0;
            // The pitch control is mapped to 0–1 and added to each band's inner pitch. When
            // unconnected it stays 0, leaving pitches unshifted.
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref pitchShift))
            {
                pitchShift = MapInputValue(pitchShift, 0f, 1f);
            }

            float range = 0;
            // Spread maps to 0–0.5 and opens a window around the middle of the frequency scale: 0
            // gives inner values 0.499–0.501, and 0.5 gives −0.001 to 1.001. The 0.002 gap keeps
            // the two bounds apart.
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref range))
            {
                range = MapInputValue(range, 0, .5f);
                m_lowestPitch = AudioUtils.InnerValueToDisplayValue(0.499f-range, FREQ_SCALE, MIN_FREQ, MAX_FREQ);
                m_highestPitch = AudioUtils.InnerValueToDisplayValue(0.501f+range, FREQ_SCALE, MIN_FREQ, MAX_FREQ);
            }

            // The bandwidth control is mapped to 0–1 and replaces the drawn scale, whose parameter
            // range is 0.1–10. Tick's 0.01 floor covers a scale of 0.
            if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_bandwidthScale))
            {
                m_bandwidthScale = MapInputValue(m_bandwidthScale, 0f, 1f);
            }

            float s = 0;
            for (int i = 0; i < m_noiseBands.Length; i++)
            {
                // Bounds are written into every band on each sample so spread changes reach them.
                // Without a spread control, these rewrite the Initialize values unchanged.
                m_noiseBands[i].LowerBound = m_lowestPitch;
                m_noiseBands[i].UpperBound = m_highestPitch;
                s += m_noiseBands[i].Tick(pitchShift, m_bandwidthScale);
            }
            // The master amplitude is applied after summing, then the clamp below bounds the sum
            // of many bands.
            s *= m_amplitude;

            // Clamp output to [-1..1]

            s = (float)MathUtils.Clamp(s, -1.0, 1.0);
            
            patch.InstanceOutputs[calculationIndex, 0] = s;

            // Only a nonzero duration ends the run, with the stopped pulse on the sample whose
            // index equals the duration; a run therefore spans duration + 1 samples.
            if (m_durationInSamples != 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;

                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
            }

            ++m_index;
        }
    
        public override void Terminate()
        {
        }
    }
}
