/*
 * Produces an electrical crackle audio signal as a patch module. Initialize draws random
 * amplitude, pitch, liveliness and duration values from the parameter ranges and resets the
 * generator and comb filter. Process then runs once per sample: it advances the DSP Electricity
 * generator, passes the result through the comb filter, and scales it by amplitude. Playback
 * starts when the trigger input is exactly 1, or on the first Process call when no trigger is
 * connected. A nonzero duration ends playback and pulses the stopped output for one sample.
 */
using System;
using GameSynth.Properties;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Electricity : Module
    {
        /// <summary>
        /// The module is 10 units wider than the default size. Inputs sit at y 0 and outputs at y
        /// 1. Process reads the inputs by index: 0 is trigger and 3 is liveliness.
        /// </summary>
        public Electricity()
        {
            m_name = "Electricity";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;
            m_size.Width += 10;
            m_bitmap = Resources.GSMI_Electricity;

            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0)));

            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0)));
            m_inputDefs.Add("liveliness", new ModulePlug("liveliness", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1f)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Electricity amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Pitch", new NumberParameter("Pitch", "Electricity frequency", "Hz", 100f, 0.01f, 200f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
            m_parameters.Add("Liveliness", new NumberParameter("Liveliness", "Liveliness", "", 4f, 0.1f, 20f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp10Center, Parameter.Flags.Random));
            // The default of 0 is the unlimited setting, because zero samples means no end in both
            // IsInfinite and Process.
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0f, 0f, 60f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            // The sample count comes from truncation, so any duration shorter than one sample
            // period also counts as infinite.
            return (m_durationInSamples == 0);
        }

        public override void Initialize()
        {
            // A new generator is built on every Initialize, so a retrigger starts from fresh
            // internal state.
            m_elect = new GameSynth.DSP.Electricity(100.0f, 55.0f);

            m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_pitch = ((NumberParameter)m_parameters["Pitch"]).GetRandomValue();
            m_liveliness = ((NumberParameter)m_parameters["Liveliness"]).GetRandomValue();
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();

            // The bounds are cached so that Process can map control inputs on every sample without
            // looking up the parameters again.
            m_minAmp = ((NumberParameter)m_parameters["Amplitude"]).m_minValue;
            m_maxAmp = ((NumberParameter)m_parameters["Amplitude"]).m_maxValue;
            m_minPitch = ((NumberParameter)m_parameters["Pitch"]).m_minValue;
            m_maxPitch = ((NumberParameter)m_parameters["Pitch"]).m_maxValue;
            m_minLiveliness = ((NumberParameter)m_parameters["Liveliness"]).m_minValue;
            m_maxLiveliness = ((NumberParameter)m_parameters["Liveliness"]).m_maxValue;

            // Each Initialize allocates a new comb buffer, which drops any signal left from the
            // previous run. Feedback and damping are fixed here and are not exposed as parameters.
            float[] combBuffer = new float[1184];
            m_combFilter.SetBuffer(combBuffer, combBuffer.Length);
            m_combFilter.Feedback = 0.1f;
            m_combFilter.Damping = 0.9f;

            m_index = 0;
            // The cast truncates. For example, 0.5 s at 48000 Hz gives 24000 samples, and 0 s
            // gives 0, which means unlimited.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        /// <summary>
        /// Runs once per sample. It writes the audio to output 0 and the stopped pulse to output 1
        /// at this instance's calculationIndex.
        /// </summary>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState plugState;
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out plugState))
            {
                // Only an exact 1 counts as a trigger. Initialize re-rolls every random value, so
                // the flags must be set after it, because Initialize clears them.
                if (m_trigger == 1.0f)
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            }
            else
            {
                // With nothing connected to trigger, the module starts by itself only once,
                // because m_bTriggered then stays true. After the duration ends it remains silent.
                // This path does not call Initialize, so it uses the values from the last
                // Initialize call.
                if (plugState == Module.InputPlugState.NotConnected && !m_bTriggered)
                {
                    m_bTriggered = true;
                    m_index = 0;
                    m_bFinished = false;
                    m_isProcessing = true;
                }
            }

            // While idle or finished, both outputs are written as zero, so downstream modules see
            // silence and no stopped pulse.
            if (!m_bTriggered || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            // A connected control replaces the random value and is mapped into the parameter's
            // min/max range.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
            {
                m_amp = MapInputValue(m_amp, m_minAmp, m_maxAmp);
            }

            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_pitch))
            {
                m_pitch = MapInputValue(m_pitch, m_minPitch, m_maxPitch);
            }

            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_liveliness))
            {
                m_liveliness = MapInputValue(m_liveliness, m_minLiveliness, m_maxLiveliness);
            }

            // Update runs before every Tick, so control changes take effect at the sample rate.
            // The raw tick is boosted 5 times before the comb filter, and amplitude is applied
            // after it.
            m_elect.Update(m_liveliness, m_pitch);
            float aOut = m_elect.Tick() * 5.0f;
            aOut = m_amp * m_combFilter.Tick(aOut);

            patch.InstanceOutputs[calculationIndex, 0] = aOut;

            // The stopped pulse fires on the sample whose index equals the duration, and that
            // sample still carries audio. With 24000, samples 0 through 24000 are written, and the
            // next call is silent.
            if (m_durationInSamples != 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
            }

            m_index++;
        }

        public override void Terminate()
        {
            // This clears the generator, so Process must not produce audio again until Initialize
            // rebuilds it.
            m_elect = null;
        }

        private float m_duration = 0;
        private float m_amp = 1.0f;
        private float m_minAmp = 1.0f;
        private float m_maxAmp = 1.0f;
        private float m_pitch = 220.0f;
        private float m_minPitch = 1.0f;
        private float m_maxPitch = 1.0f;
        private float m_liveliness = 1.0f;
        private float m_minLiveliness = 1.0f;
        private float m_maxLiveliness = 1.0f;

        private GameSynth.DSP.Electricity m_elect;
        private bool m_bTriggered = false;
        private float m_trigger;

        private uint m_index;
        private uint m_durationInSamples;

        /// <summary>
        /// The filter object lives as long as the module; Initialize only replaces its buffer and
        /// settings.
        /// </summary>
        private GameSynth.DSP.CombFilter m_combFilter = new GameSynth.DSP.CombFilter();
        /// <summary>
        /// Starts true so a new instance is silent until it is started.
        /// </summary>
        private bool m_bFinished = true;
    }
}
