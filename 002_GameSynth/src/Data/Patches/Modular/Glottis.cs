/*
 * Generates a glottal-pulse audio signal for a modular patch, one sample per Process call, with
 * either a triggered or a free-running start and an optional fixed length. Initialize draws random
 * values from the editor parameters, records each parameter's range and builds a fresh
 * GlottalPulse. Initialize must run before the first Process, because Process ticks that pulse.
 * Process starts when the trigger input fires, which re-runs Initialize, or at once when that
 * input is unconnected; it then reads the control inputs, reshapes the pulse and writes one
 * sample. When a nonzero duration runs out, the stopped output is 1 for one sample, and later
 * calls write silence until the next trigger.
 */
using System;
using System.Drawing;

// Library namespaces
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class Glottis : Module
    {
        /// <summary>
        /// Ranges copied from the parameters in Initialize; MapInputValue uses them to bring
        /// control-input values into these units.
        /// </summary>
        float m_minAmp, m_maxAmp;
        float m_minPitch, m_maxPitch;
        float m_minOpen, m_maxOpen;
        float m_minOpening, m_maxOpening;
        float m_duration;

        /// <summary>
        /// Working values: Initialize overwrites them with random parameter draws, and connected
        /// control inputs overwrite them each sample. Open and opening are percentages.
        /// </summary>
        float m_amp = 1.0f;
        float m_pitch = 220.0f;
        float m_open = 40.0f;
        float m_opening = 70.0f;

        // Data members
        GlottalPulse m_glottis;
        bool m_bTriggered;
        bool m_bFinished = true;
        float m_trigger;
        /// <summary>
        /// m_index counts samples produced since the start; m_durationInSamples of zero means no
        /// end, as IsInfinite reports.
        /// </summary>
        uint m_index;
        uint m_durationInSamples;

        public Glottis()
        {
            m_name = "Glottis";
            m_size = DEFAULT_SIZE;
            m_size.Width += 10;
            m_bIsDurationModifier = true;
            m_bitmap = Properties.Resources.GSMI_Glottis;

            //inputs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.1f, 0)));
            // Process reads the inputs by index 0 to 4 and writes the outputs at columns 0 and 1,
            // in the order they are added here.
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.3f, 0)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0)));
            m_inputDefs.Add("open glottis", new ModulePlug("open glottis", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.7f, 0)));
            m_inputDefs.Add("opening phase", new ModulePlug("opening phase", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.9f, 0)));

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Glottal oscillator amplitude", "", 0.50f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, NumberParameter.Flags.Random));
            m_parameters.Add("Pitch", new NumberParameter("Pitch", "Glottal oscillator frequency", "Hz", 100, 0.01f, 2000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, NumberParameter.Flags.Random));
            m_parameters.Add("Open Glottis", new NumberParameter("Open Glottis", "Open glottis percentage (vs close glottis)", "%", 40, 5, 95, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, NumberParameter.Flags.Random));
            m_parameters.Add("Opening Phase", new NumberParameter("Opening Time", "Opening phase percentage (vs closing phase)", "%", 70, 5, 90, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, NumberParameter.Flags.Random));
            // A duration of 0 makes the module run without end.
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
            // Randomise where necessary
            m_amp = ((NumberParameter)(m_parameters["Amplitude"])).GetRandomValue();
            m_pitch = ((NumberParameter)(m_parameters["Pitch"])).GetRandomValue();
            m_open = ((NumberParameter)(m_parameters["Open Glottis"])).GetRandomValue();
            m_opening = ((NumberParameter)(m_parameters["Opening Phase"])).GetRandomValue();
            m_duration = ((NumberParameter)(m_parameters["Duration"])).GetRandomValue();

            // Ensure the active values get ranges set
            m_minAmp = ((NumberParameter)(m_parameters["Amplitude"])).m_minValue;
            m_maxAmp = ((NumberParameter)(m_parameters["Amplitude"])).m_maxValue;
            m_minPitch = ((NumberParameter)(m_parameters["Pitch"])).m_minValue;
            m_maxPitch = ((NumberParameter)(m_parameters["Pitch"])).m_maxValue;
            m_minOpen = ((NumberParameter)(m_parameters["Open Glottis"])).m_minValue;
            m_maxOpen = ((NumberParameter)(m_parameters["Open Glottis"])).m_maxValue;
            m_minOpening = ((NumberParameter)(m_parameters["Opening Phase"])).m_minValue;
            m_maxOpening = ((NumberParameter)(m_parameters["Opening Phase"])).m_maxValue;

            // Create new glottis pulse
            m_glottis = new GlottalPulse();
            m_glottis.SetFrequency(m_pitch);
            // Shape from percentages: alpha is the open-glottis share as a fraction, and beta is
            // the opening-phase part of that share. The defaults 40 and 70 give alpha 0.4 and beta
            // 0.4 × 0.7 = 0.28. Because opening is at most 90 %, beta stays below alpha.
            float alpha = m_open / 100.0f;
            float beta = alpha * m_opening / 100.0f;
            m_glottis.SetShape(beta, alpha);

            // Work out parameters
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

            // Initialise instance variables
            m_index = 0;
            // Flags start cleared, so the module stays silent until Process sees a trigger or an
            // unconnected trigger input. The duration cast above truncates: 0.5 s at 44100 Hz
            // gives 22050 samples.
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
                // Only a trigger value of exactly 1 starts the sound. Initialize runs first
                // because it re-randomises the values, rebuilds the pulse and clears the flags,
                // and the flags are set afterwards. m_trigger is zeroed so the same value does not
                // fire again.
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
                // With no trigger cable, the module starts once by itself without re-running
                // Initialize, so it plays the values from the last Initialize. After it finishes,
                // m_bTriggered stays true, so it does not restart.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;

                m_isProcessing = true;
            }

            // Check whether to run
            if (m_bTriggered == false || m_bFinished == true)
            {
                // Idle or finished: both outputs are held at 0, and IsProcessing reports false.
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;

                m_isProcessing = false;
                return;
            }

            // Check inputs
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
            {
                // Each connected control input is converted by MapInputValue into the min–max
                // range taken from its parameter.
                m_amp = MapInputValue(m_amp, m_minAmp, m_maxAmp);
            }
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_pitch))
            {
                m_pitch = MapInputValue(m_pitch, m_minPitch, m_maxPitch);
            }
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_open))
            {
                m_open = MapInputValue(m_open, m_minOpen, m_maxOpen);
            }
            if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_opening))
            {
                m_opening = MapInputValue(m_opening, m_minOpening, m_maxOpening);
            }

            // Check for shape change
            if (m_pitch < 10)
                m_pitch = 10;
            // Pitch is limited to 10–22000 Hz before it reaches the pulse. Frequency and shape are
            // reapplied every sample, so input changes take effect at once.
            if (m_pitch > 22000)
                m_pitch = 22000;
            m_glottis.SetFrequency(m_pitch);
            float alpha = m_open / 100.0f;
            float beta = alpha * m_opening / 100.0f;
            m_glottis.SetShape(beta, alpha);

            // Calculate
            float value = m_glottis.Tick();
            // Rescales the tick around 0.5: a tick of 0.75 with amplitude 0.5 gives 0.5 × 2 × 0.25
            // = 0.25, and a tick in 0–1 becomes −amp to +amp.
            float amp = m_amp * 2.0f * (value - 0.5f);

            // Update
            patch.InstanceOutputs[calculationIndex, 0] = amp;

            // The stop test runs after the sample is written. A duration of N samples therefore
            // outputs N + 1 samples (index 0 to N), and stopped is 1 only on the last of them.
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
            // Initialize must run again before the next Process, since Process ticks m_glottis.
            m_glottis = null;
        }
    }
}
