/*
 * Generates a randomly textured noise from a BandpassClouds generator, one sample per Process
 * call. Initialize draws amplitude (in dB, made linear), centre frequency, density and duration,
 * derives the cloud statistics from frequency and density, and hands the generator a seeded random
 * source. It must run before Process, which uses the clouds object it creates. Process starts on a
 * trigger value of 1 or at once when the trigger input is unconnected, updates the statistics from
 * any connected control inputs, then soft-clips and scales each sample. A retrigger only rewinds
 * the sample counter and keeps the current values and clouds state.
 */
using System;
using System.Drawing;

// Library namespaces
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class Goo : Module
    {
        static readonly Bitmap ICON = Properties.Resources.GSMI_Goo;

        // Data members
        bool m_bTriggered;
        bool m_bFinished = true;
        float m_trigger;
        uint m_index;
        uint m_durationInSamples;
        /// <summary>
        /// Parameter references cached in Initialize, so Process can convert control-input values
        /// with them.
        /// </summary>
        NumberParameter m_freqParam;
        NumberParameter m_ampParam;
        NumberParameter m_densParam;
        DSP.BandpassClouds m_clouds;
        /// <summary>
        /// Current linear amplitude, centre frequency in Hz and density; control inputs overwrite
        /// them in place.
        /// </summary>
        float m_amplitude;
        float m_density;
        float m_frequency;

        public Goo()
        {
            m_name = "Goo";
            m_bitmap = Goo.ICON;
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;

            //inputs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0)));
            // Process reads the inputs by index: trigger 0, amplitude 1, frequency 2, density 3.
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0)));
            m_inputDefs.Add("frequency", new ModulePlug("frequency", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0)));
            m_inputDefs.Add("density", new ModulePlug("density", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0)));

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1)));
            
            // Amplitude is edited in dB from −96 to 0 and turned into linear gain in both
            // Initialize and Process.
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", -10, -96, 0, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, NumberParameter.Flags.Random));
            m_parameters.Add("Frequency", new NumberParameter("Frequency", "frequency", "Hz", 4000, 100, 10000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, NumberParameter.Flags.Random));
            m_parameters.Add("Density", new NumberParameter("Density", "density", "", 0.5f, 0.01f, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, NumberParameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, NumberParameter.Flags.Random));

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
            // Get values from parameters
            m_densParam = (NumberParameter)(m_parameters["Density"]);
            m_freqParam = (NumberParameter)(m_parameters["Frequency"]);
            m_ampParam = (NumberParameter)(m_parameters["Amplitude"]);

            // The random density is halved, so Initialize works with 0.005 to 0.5, while the
            // density input in Process is clamped to 0 to 1.
            m_density = m_densParam.GetRandomValue() * 0.5f;
            m_amplitude = DSP.Converter.DBToLinear(m_ampParam.GetRandomValue());
            m_frequency = m_freqParam.GetRandomValue();
            float duration = (float)((NumberParameter)(m_parameters["Duration"])).GetRandomValue();

            // Calcuate parameters
            m_durationInSamples = (uint)(duration * Globals.Settings.SampleRate);

            // get the sample rate
            float sampleRate = Globals.Settings.SampleRate;

            // With the default density 0.5 (halved to 0.25) and 4000 Hz, the values below are:
            // FreqStd (0.025 + 0.8) × 4000 = 3300, DensityMean 150 + 150 = 300, DensityStd 175,
            // DurationMean −0.00075 + 0.0028 + 1.34/4000 ≈ 0.002385 and DurationStd 0.000625.
            m_clouds = new DSP.BandpassClouds(m_frequency, sampleRate, 1, 1);
            m_clouds.AmpMean = -40.0f;
            m_clouds.AmpStd = 30.0f;
            m_clouds.FreqMean = m_frequency;
            m_clouds.FreqStd = (m_density * 0.1f + 0.8f) * m_frequency;
            m_clouds.DensityMean = 150.0f + m_density * 600.0f;
            m_clouds.DensityStd = 100.0f + m_density * 300.0f;
            m_clouds.DurationMean = m_density * -0.003f + 0.0028f + (1.34f / m_frequency);
            m_clouds.DurationStd = m_density * -0.0015f + 0.001f;
            m_clouds.ImpactPercentage = 1.0f;
            m_clouds.DB = true;
            // Fixed seed: each Initialize hands the generator a System.Random that yields the same
            // number sequence.
            m_clouds.Init(sampleRate, new System.Random(542));

            // Init instance variables
            m_index = 0;
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState plugState;

            // Check trigger state
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out plugState))
            {
                // A trigger rewinds only the sample counter; Initialize is not called, so values
                // and the clouds state carry over.
                if (m_trigger == 1)
                {
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0;

                    // Reset instance variables
                    m_index = 0;
                }
            }
            // Check free running
            else if (plugState == InputPlugState.NotConnected
              && m_bTriggered == false)
            {
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;

                m_isProcessing = true;
            }

            // Check whether to run
            if (m_bTriggered == false || m_bFinished == true)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;

                m_isProcessing = false;
                return;
            }

            // Check inputs
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude))
            {
                // The input value is converted by the parameter's display conversion into dB, then
                // into linear gain.
                m_amplitude = DSP.Converter.DBToLinear(AudioUtils.InnerValueToDisplayValue(m_amplitude, m_ampParam));
            }
            bool freqChanged = GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_frequency);
            if (freqChanged)
            {
                m_frequency = AudioUtils.InnerValueToDisplayValue(m_frequency, m_freqParam);
                m_clouds.FreqMean = m_frequency;
            }
            bool densityChanged = GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_density);
            if (densityChanged)
            {
                // Input density is clamped to 0–1. At 0.5 this gives DensityMean 550, DensityStd
                // 300 and DurationStd 0.00075.
                m_density = MathUtils.Clamp(m_density, 0, 1);

                m_clouds.DensityMean = 150.0f + m_density * 800.0f;
                m_clouds.DensityStd = 100.0f + m_density * 400.0f;
                m_clouds.DurationStd = m_density * -0.0005f + 0.001f;
            }
            // DurationMean and FreqStd depend on both frequency and density, so they are
            // recomputed when either one changes. Density 0.5 at 4000 Hz gives DurationMean −0.001
            // + 0.0028 + 0.00025 = 0.00205 and FreqStd 3400.
            if (freqChanged || densityChanged)
            {
                m_clouds.DurationMean = m_density * -0.002f + 0.0028f + (1f / m_frequency);
                m_clouds.FreqStd = (m_density * 0.1f + 0.8f) * m_frequency;
            }

            // Calculate
            float value = m_clouds.Tick();
            // x / (|x| + 1) keeps the value strictly between −1 and 1 (1 becomes 0.5, 3 becomes
            // 0.75), so the final output stays below 4 × amplitude in magnitude.
            value = value / (float)(Math.Abs(value) + 1);   // soft clipping
            value *= (float)(m_amplitude * 4.0f);           // * 4.0 to pump up volume to be in range

            patch.InstanceOutputs[calculationIndex, 0] = value;

            // The sample at index N is still written before stopped is raised for that one sample.
            // A duration of zero never stops.
            if (m_durationInSamples > 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

            // Increment sample counter
            m_index++;
        }

        /// <summary>
        /// Nothing is released; m_clouds stays until the next Initialize replaces it.
        /// </summary>
        public override void Terminate()
        {
        }
    }
}
