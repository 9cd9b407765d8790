/*
 * Produces the sound of a flag flapping in wind as a patch module by stepping a FlagFlap generator
 * once per Process call. Initialize draws random amplitude, speed, surface area and duration
 * values, converts the area into a length, and builds a new generator. Playback starts when the
 * trigger input is exactly 1, which also re-runs Initialize, or on the first Process call when no
 * trigger is connected. Connected controls override the random values on each sample. A nonzero
 * duration ends playback and pulses the stopped output once.
 */
using System;
using GameSynth.Properties;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Flag : Module
    {
        /// <summary>
        /// Process reads the inputs by index: 0 is trigger, 1 is amplitude, 2 is wind speed
        /// ("area") and 3 is flag size ("size").
        /// </summary>
        public Flag()
        {
            m_name = "Flag";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;

            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0)));

            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0)));
            m_inputDefs.Add("area", new ModulePlug("area", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0)));
            m_inputDefs.Add("size", new ModulePlug("size", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1f)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Noise amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            // This value is handed to FlagFlap.SpeedInMph, matching the mph unit given here.
            m_parameters.Add("Speed", new NumberParameter("Speed", "speed of wind", "mph", 10f, 0.01f, 30f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Surface area", new NumberParameter("Surface area", "surface area of the flag", "m2", 1f, 1f, 10f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0f, 0f, 60f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));
            m_bitmap = Resources.GSMI_Flag;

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
            m_speedInMS = ((NumberParameter)m_parameters["Speed"]).GetRandomValue();
            m_flagSizeInMeter = ((NumberParameter)m_parameters["Surface area"]).GetRandomValue();
            // From this point the field holds a length, not an area, and that length is what
            // FlagFlap receives.
            m_flagSizeInMeter = AreaToLength(m_flagSizeInMeter);
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();

            m_flagFlap = new FlagFlap();
            m_flagFlap.Initialize();

            m_index = 0;
            // The cast truncates, and 0 s gives 0 samples, which IsInfinite and Process treat as
            // unlimited.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState plugState;
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out plugState))
            {
                // A trigger re-runs Initialize, so every run gets fresh random values and a new
                // FlagFlap. The flags are set after Initialize because it clears them.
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
                // With no trigger connected, playback starts once without calling Initialize and
                // does not restart after finishing.
                if (plugState == Module.InputPlugState.NotConnected && !m_bTriggered)
                {
                    m_bTriggered = true;
                    m_index = 0;
                    m_bFinished = false;
                    m_isProcessing = true;
                }
            }

            if (!m_bTriggered || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude))
            {
                m_amplitude = MathUtils.Clamp(m_amplitude, 0.0f, 1.0f);
            }

            // Speed and area are mapped into fixed ranges that repeat the parameter bounds. If
            // those bounds change, these constants must change with them.
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_speedInMS))
            {
                m_speedInMS = MapInputValue(m_speedInMS, 0.01f, 30f);
            }

            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_flagSizeInMeter))
            {
                // The input is mapped into 1..10 m² first and then converted to a length. For
                // example, 6 becomes 3.
                m_flagSizeInMeter = AreaToLength(MapInputValue(m_flagSizeInMeter, 1f, 10f));
            }

            // Both settings are pushed before every Tick. Amplitude is applied afterwards, to the
            // generator's output.
            m_flagFlap.FlagSizeInMeter = m_flagSizeInMeter;
            m_flagFlap.SpeedInMph = m_speedInMS;
            float tick = m_flagFlap.Tick();
            patch.InstanceOutputs[calculationIndex, 0] = tick * m_amplitude;

            // Stopped fires on the sample whose index equals the duration, and that sample still
            // carries audio. The following calls output zeros.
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
            // This drops the generator, so Initialize must run before Process produces audio
            // again.
            m_flagFlap = null;
        }

        /// <summary>
        /// Gives the longer side of a flag whose height is two thirds of its length, because area =
        /// L × 2L/3 means L = √(1.5 × area). For example, area 6 gives 3, area 1 gives about 1.22,
        /// and area 10 gives about 3.87.
        /// </summary>
        private float AreaToLength(float area)
        {
            return MathUtils.Sqrt((area / 2.0f) * 3.0f);
        }


        private FlagFlap m_flagFlap;

        private float m_amplitude;
        private float m_speedInMS;
        private float m_flagSizeInMeter;
        private float m_duration = 0;

        private bool m_bTriggered = false;
        private float m_trigger;

        private uint m_index;
        private uint m_durationInSamples;

        private bool m_bFinished = true;
    }
}
