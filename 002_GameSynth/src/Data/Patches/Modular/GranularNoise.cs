/*
 * Produces granular noise from a DSP.GranularNoise generator, scaled by an amplitude, one sample
 * per Process call. Initialize draws amplitude, grain density, high-frequency attenuation and
 * duration from the parameters and builds a new generator from density and attenuation. Those two
 * stay fixed until the next Initialize, which must run before Process. Process starts on a trigger
 * value of 1, which re-runs Initialize, or at once when the trigger input is unconnected. It then
 * reads the amplitude and emphasis inputs and passes emphasis to the generator on every sample.
 * After a nonzero duration, stopped is 1 for one sample, and the module then outputs silence.
 */
using System;
using System.Drawing;

// Library namespaces
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class GranularNoise : Module
    {
        GameSynth.DSP.GranularNoise m_noise;

        /// <summary>
        /// Range for mapping both the amplitude and the emphasis control inputs, so both end up
        /// between 0 and 1.
        /// </summary>
        const float kMinAmp = 0;
        const float kMaxAmp = 1;

        float m_attenuation;
        float m_duration;

        const int kAmp = 1;
        const int kEmphasis = 2;
        
        float m_amp = 1.0f;
        float m_density = 1.0f;
        /// <summary>
        /// Emphasis has no parameter, and Initialize does not reset it. It stays 0.5 until an
        /// emphasis input arrives, then keeps the last input value across triggers.
        /// </summary>
        float m_emphasis = 0.5f;

        // Data members
        bool m_bTriggered;
        bool m_bFinished = true;
        float m_trigger;
        uint m_index;
        /// <summary>
        /// A duration of zero samples means no end, as IsInfinite reports.
        /// </summary>
        uint m_durationInSamples;

        public GranularNoise()
        {
            m_name = "Granular Noise";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;
            m_size.Width += 60;

            //inputs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0)));
            m_inputDefs.Add("emphasis", new ModulePlug("emphasis", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0)));

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1)));
            
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Noise general amplitude", "", 0.50f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, NumberParameter.Flags.Random));
            // Density and attenuation have no control inputs; they only take effect when
            // Initialize builds the generator.
            m_parameters.Add("Density", new NumberParameter("Density", "Density of grains", "", 50, 0, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, NumberParameter.Flags.Random));
            m_parameters.Add("Attenuation", new NumberParameter("Attenuation", "Attenuation of high frequencies", "", 0, 0, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, NumberParameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, NumberParameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_Granular_Noise;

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
            // Randomise where necessary
            m_amp = ((NumberParameter)(m_parameters["Amplitude"])).GetRandomValue();
            m_density = ((NumberParameter)(m_parameters["Density"])).GetRandomValue();
            m_attenuation = ((NumberParameter)(m_parameters["Attenuation"])).GetRandomValue();
            m_duration = ((NumberParameter)(m_parameters["Duration"])).GetRandomValue();

            // Create new granular noise generator
            m_noise = new DSP.GranularNoise(m_density, m_attenuation);

            // Work out parameters
            m_index = 0;
            // The cast truncates: 2.5 s at 48000 Hz gives 120000 samples, and 0 s gives an endless
            // run.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

            // Initialise instance variables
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
                // Initialize runs first because it rebuilds the generator with fresh random values
                // and clears the flags; the flags are then set to start playback.
                if (m_trigger == 1)
                {
                    // Reset instance variables
                    Initialize();

                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0;
                }
            }
            // Check free running
            else if (plugState == InputPlugState.NotConnected
              && m_bTriggered == false)
            {
                // Free running starts once without Initialize, so it uses the generator and values
                // from the last Initialize.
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
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
            {
                m_amp = MapInputValue(m_amp, kMinAmp, kMaxAmp);
            }
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_emphasis))
            {
                m_emphasis = MapInputValue(m_emphasis, kMinAmp, kMaxAmp);
            }

            // Calculate
            float value = m_noise.Process(m_emphasis);
            // Amplitude is a linear gain applied after the generator, so changing it never
            // rebuilds the generator.
            value *= m_amp;

            // Update
            patch.InstanceOutputs[calculationIndex, 0] = value;

            // Stopped goes to 1 on the sample whose index equals the duration, after that sample's
            // audio is written. The next call sees m_bFinished and outputs zeros.
            if (m_durationInSamples > 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

            // Increment sample counter
            m_index++;
        }

         public override void Terminate()
        {
        }
    }
}
