/*
 * Generates a steam sound by driving a SteamGenerator whose resonance comes from a cylinder's
 * length and diameter. Initialize draws every parameter at random, converts the length to a
 * normalized resonant frequency and the diameter to a Q, and then configures and seeds the
 * generator. Process ticks the generator once per sample and lets patched control inputs override
 * amplitude, diameter and length on every sample. A trigger pulse re-runs Initialize, an
 * unconnected trigger starts playback once on its own, and the stopped output pulses when the
 * sample count reaches the drawn duration.
 */
using System;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Steam : Module
    {
        bool m_bTriggered;
        bool m_bFinished = true;
        float m_trigger;
        uint m_index;

        /// <summary>
        /// Starts at 1 so that IsInfinite reports false before the first Initialize; a value of 0
        /// would mean an endless run.
        /// </summary>
        uint m_durationInSamples = 1;

        float m_duration;

        float m_amplitude;

        float m_cylinderDiameter;
        float m_cylinderLength;

        float m_closeBurst;
        float m_initialBurst;

        /// <summary>
        /// Valve opening and ending times in seconds, taken from the Valve open and Valve end
        /// parameters.
        /// </summary>
        float m_valueOpen;
        float m_valueEnd;

        SteamGenerator m_steam = new SteamGenerator();

        /// <summary>
        /// Fixed seed: every new Steam module replays the same random sequence, while successive
        /// Initialize calls on one module keep drawing from that sequence and so differ from each
        /// other.
        /// </summary>
        System.Random m_random = new System.Random(23423);

        public Steam()
        {
            m_name = "Steam";
            m_bIsDurationModifier = true;
            m_size = Module.DEFAULT_SIZE;

            // Set up the module's plugs
            ModulePlug trigger = new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f));
            ModulePlug amplitude = new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f));
            ModulePlug cylinderDiameter = new ModulePlug("cylinder diameter", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f));
            ModulePlug cylinderLength = new ModulePlug("cylinder length", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f));

            m_inputDefs.Add("trigger", trigger);
            m_inputDefs.Add("amplitude", amplitude);
            m_inputDefs.Add("cylinder diameter", cylinderDiameter);
            m_inputDefs.Add("cylinder length", cylinderLength);

            ModulePlug output = new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f));
            ModulePlug stopped = new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f));

            m_outputDefs.Add("output", output);
            m_outputDefs.Add("stopped", stopped);

            // Set up the module's parameters
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Initial burst", new NumberParameter("Initial burst", "initial burst", "", 1.0f, 0.0f, 2.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Close burst", new NumberParameter("Close burst", "close burst", "", 1.0f, 0.0f, 2.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Valve open", new NumberParameter("Valve open", "valve open", "s", 2.0f, 0.0f, 4.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Valve end", new NumberParameter("Valve end", "valve end", "s", 2.5f, 0.0f, 5.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Cylinder diameter", new NumberParameter("Cylinder diameter", "cylinder diameter", "mm", 50.0f, 10.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Cylinder length", new NumberParameter("Cylinder length", "cylinder length", "mm", 40.0f, 5.0f, 150.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 2.0f, 0.01f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));

            m_bitmap = (System.Drawing.Bitmap)Properties.Resources.ResourceManager.GetObject("GSMI_Steam");

            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return (m_durationInSamples == 0);
        }

        public override void Initialize()
        {
            m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_initialBurst = ((NumberParameter)m_parameters["Initial burst"]).GetRandomValue();
            m_closeBurst = ((NumberParameter)m_parameters["Close burst"]).GetRandomValue();
            m_valueOpen = ((NumberParameter)m_parameters["Valve open"]).GetRandomValue();
            m_valueEnd = ((NumberParameter)m_parameters["Valve end"]).GetRandomValue();
            m_cylinderLength = ((NumberParameter)m_parameters["Cylinder length"]).GetRandomValue();
            m_cylinderDiameter = ((NumberParameter)m_parameters["Cylinder diameter"]).GetRandomValue();
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();

            m_steam.Amplitude = m_amplitude;
            m_steam.InitialBurst = m_initialBurst;
            m_steam.ClosingBurst = m_closeBurst;

            // Normalized frequency in cycles per sample; for example, a length of 40 at 44100 Hz
            // gives 34029/40/2/44100 ≈ 0.00965. The clamp below caps it at 0.5, half the sample
            // rate.
            m_steam.Frequency = 34029f / m_cylinderLength / 2.0f / Globals.Settings.SampleRate;
            if (m_steam.Frequency > 0.5f)
            {
                m_steam.Frequency = 0.5f;
            }

            // Q grows linearly with diameter: 10 mm gives 0.5044, 50 mm gives 2.502 and 100 mm
            // gives 4.999. Process recomputes Q with the same formula, so the two places must
            // change together.
            m_steam.Q = m_cylinderDiameter * 0.04994f + 0.005f;
            m_steam.Duration = m_duration;
            m_steam.Diameter = m_cylinderDiameter;
            m_steam.Length = m_cylinderLength;

            m_steam.ValveOpeningTime = m_valueOpen;
            m_steam.ValveEndingTime = m_valueEnd;

            // The generator is initialized last, after all its properties are set, and draws from
            // the module's shared Random.
            m_steam.Initialize(m_random);

            m_index = 0;
            // Truncated to whole samples; for example, 2.0 s at 44100 Hz gives 88200.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            bool patched = false;
            Module.InputPlugState state;

            patched = GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state);


            // check inputs and map values
            if (patched)
            {
                if (m_trigger == 1.0f)
                {
                    // A trigger pulse redraws every parameter and restarts the generator and the
                    // index, cutting off any run in progress.
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            }
            else if ((state == InputPlugState.NotConnected) && (m_bTriggered == false))
            {
                // With the trigger unconnected, playback starts once using the values from the
                // last Initialize, without redrawing them.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }


            // Stays silent until triggered and again after finishing; the stopped output is 1.0
            // only on the sample where the end is reached.
            if ((m_bTriggered == false) || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f; // output
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;  // finished
                m_isProcessing = false;
                return;
            }


            // amplitude modulation
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude))
            {
                // The amplitude input is clamped to 0..1 rather than rescaled, unlike the two
                // cylinder inputs below.
                m_amplitude = MathUtils.Clamp(m_amplitude, 0.0f, 1.0f);
            }

            // check inputs
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_cylinderDiameter))
            {
                // Converted through the linear parameter scale into the same 10..100 mm range that
                // the Cylinder diameter parameter uses; the length input below maps into 5..150 mm
                // in the same way.
                m_cylinderDiameter = AudioUtils.InnerValueToDisplayValue(m_cylinderDiameter, NumberParameter.Scale.Linear, 10.0f, 100.0f);
            }

            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_cylinderLength))
            {
                m_cylinderLength = AudioUtils.InnerValueToDisplayValue(m_cylinderLength, NumberParameter.Scale.Linear, 5.0f, 150.0f);
            }


            // Pushed to the generator on every sample so that it follows any change made by the
            // inputs above while playing.
            m_steam.Amplitude = m_amplitude;

            // constants for cylinder diameter in mm
            m_steam.Q = m_cylinderDiameter * 0.04994f + 0.005f;

            // resonant frequency of cylinder resonance
            m_steam.Frequency = 34029f / m_cylinderLength / 2.0f / Globals.Settings.SampleRate;
            if (m_steam.Frequency > 0.5f)
            {
                m_steam.Frequency = 0.5f;
            }

            m_steam.Length = m_cylinderLength;
            m_steam.Diameter = m_cylinderDiameter;


            // tick the algo
            patch.InstanceOutputs[calculationIndex, 0] = m_steam.Tick();

            // Checked after the tick, so a duration of N samples emits N+1 samples and stopped
            // rises on the last one; when N is 0 this check never fires.
            if ((m_durationInSamples != 0) && (m_index == m_durationInSamples))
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
        }
    }
}
