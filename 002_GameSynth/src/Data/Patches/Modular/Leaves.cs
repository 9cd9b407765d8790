/*
 * Generates a rustling leaves sound from one LeavesGenerator, playing either for a set time or
 * without end. Initialize draws every parameter at random from its range, converts the duration to
 * a sample count, then configures and resets the generator. A trigger value of 1 calls Initialize
 * again, so each retrigger gets new values; an unconnected trigger starts playback once. On every
 * sample, Process reads the amplitude, wind speed and fluctuation inputs, pushes all values to the
 * generator, outputs one tick and raises the stopped output when the count is reached.
 */
using System;
using System.Drawing;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Leaves : Module
    {
        /// <summary>
        /// A single generator serves every trigger, so retriggering reinitializes it rather than
        /// layering sounds.
        /// </summary>
        private GameSynth.DSP.LeavesGenerator m_leaves = new GameSynth.DSP.LeavesGenerator();

        /// <summary>
        /// Set once playback starts. It guards the one-time auto-start when the trigger is
        /// unconnected.
        /// </summary>
        private bool m_bTriggered = false;
        private float m_trigger = 0;
        /// <summary>
        /// Samples produced since the last start, compared against m_durationInSamples.
        /// </summary>
        private UInt32 m_index = 0;
        /// <summary>
        /// Zero means the sound never ends, as IsInfinite reports.
        /// </summary>
        private UInt32 m_durationInSamples;
        /// <summary>
        /// Starts true, so nothing plays before the first start. It is set again once the duration
        /// is reached.
        /// </summary>
        private bool m_bFinished = true;

        // Ranges
        public const float MIN_LENGTH = 5;
        /// <summary>
        /// MAX_LENGTH is also the upper bound of the height in trees parameter, in metres.
        /// </summary>
        public const float MAX_LENGTH = 20;

        public const float MIN_WINDSPEED = 0;
        /// <summary>
        /// Wind speed range in km/h. Initialize divides by MAX_WINSPEED so the generator gets a 0
        /// to 1 value.
        /// </summary>
        public const float MAX_WINSPEED = 50;

        #region Attributes

        /// <summary>
        /// Values drawn in Initialize. Amplitude, wind speed and fluctuation are defaults that
        /// connected inputs override on each sample.
        /// </summary>
        private float m_amplitude;
        private float m_windSpeed;
        private float m_fluctuation;

        private float m_height;
        private float m_largeLeaves;
        private float m_smallLeaves;
        private float m_rustling;
        private float m_leafy;
        private float m_tone;
        private float m_close;
        private float m_far;
        private float m_duration;

        #endregion

        public Leaves()
        {
            m_name = "Leaves";
            m_bIsDurationModifier = true;
            m_size = Module.DEFAULT_SIZE;
            //
            // 1 trigger input, 2 outputs (audio and trigger) & ranges
            //
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0)));
            // Process reads plugs 0 to 3 in the order of these definitions: trigger, amplitude,
            // wind speed, wind fluctuation.
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0)));
            m_inputDefs.Add("wind speed", new ModulePlug("wind speed", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0)));
            m_inputDefs.Add("wind fluctuation", new ModulePlug("wind fluctuation", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 1, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Wind speed", new NumberParameter("Wind speed", "wind speed", "km/h", 25, 0, Leaves.MAX_WINSPEED, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Wind fluctuation", new NumberParameter("Wind fluctuation", "wind fluctuation", "", 0.2f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Height in trees", new NumberParameter("Height in trees", "height in trees", "m", 1, 1, Leaves.MAX_LENGTH, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Rustling",new NumberParameter("Rustling", "rustling", "", 1, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Leafy", new NumberParameter("Leafy", "leafy", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Tone", new NumberParameter("Tone", "tone", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Large leaves", new NumberParameter("Large leaves", "large leaves", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Small leaves", new NumberParameter("Small leaves", "small leaves", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Close", new NumberParameter("Close", "close", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Far", new NumberParameter("Far", "far", "", 1, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // Duration runs from 0 to 60 seconds on a scale with infinity. A drawn value that
            // converts to zero samples makes the sound endless.
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));


            m_bitmap = Properties.Resources.GSMI_Leaves;
          
            CreateParameterNameList();
         
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            // Endless when the drawn duration converts to zero samples.
            return m_durationInSamples == 0;
        }

        public override void Initialize()
        {
            m_amplitude =((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            // Normalizes km/h to 0 to 1: a drawn 25 km/h gives (25 - 0) / 50 = 0.5.
            m_windSpeed =((float)((NumberParameter)m_parameters["Wind speed"]).GetRandomValue()  - MIN_WINDSPEED ) / MAX_WINSPEED ;
            m_fluctuation = ((NumberParameter)m_parameters["Wind fluctuation"]).GetRandomValue();
            m_height = ((NumberParameter)m_parameters["Height in trees"]).GetRandomValue();
            m_rustling =((NumberParameter)m_parameters["Rustling"]).GetRandomValue();
            m_leafy = ((NumberParameter)m_parameters["Leafy"]).GetRandomValue();
            m_tone =((NumberParameter)m_parameters["Tone"]).GetRandomValue() ;
            m_largeLeaves = ((NumberParameter)m_parameters["Large leaves"]).GetRandomValue();
            m_smallLeaves = ((NumberParameter)m_parameters["Small leaves"]).GetRandomValue();
            m_close = ((NumberParameter)m_parameters["Close"]).GetRandomValue() ;
            m_far = ((NumberParameter)m_parameters["Far"]).GetRandomValue();

            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            // Seconds to samples, truncated by the cast: 2 s at 44100 Hz gives 88200, while
            // 0.00001 s gives 0.441, which truncates to 0 and so counts as endless.
            m_durationInSamples = (UInt32)(m_duration * Globals.Settings.SampleRate);

            m_index = 0;

            m_leaves.Amplitude = m_amplitude;
            m_leaves.WindSpeed = m_windSpeed;
            m_leaves.Fluctuation = m_fluctuation;
            m_leaves.Height = m_height;
            m_leaves.Rustling =m_rustling;
            m_leaves.Leafy = m_leafy;
            m_leaves.Tone = m_tone;
            m_leaves.LargeLeaves = m_largeLeaves;
            m_leaves.SmallLeaves = m_smallLeaves;
            m_leaves.Far = m_far;
            m_leaves.Close = m_close;

            // The generator is initialized with the current sample rate only after its properties
            // are set.
            m_leaves.Initialize(Globals.Settings.SampleRate);


            // Clears the start flags. After a trigger, Process sets them again immediately
            // following this call.
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
           
        }

        public override void Process(ref ModularPatch patch, int calculationIndex,  ref InputInstance[] inputInstances)
        {
            //
            //  Check Gate
            //
            InputPlugState eTriggerState;
            // When a trigger value was read and equals exactly 1, the sound restarts with freshly
            // drawn values. The flags are set after Initialize because Initialize clears them.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out eTriggerState))
            {
                if (m_trigger == 1.0f)
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0;
                }
            }
            else if (eTriggerState == InputPlugState.NotConnected && m_bTriggered == false)
            {
                // Unconnected trigger: playback starts once and reuses the values from the last
                // Initialize instead of drawing new ones.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

            // Before any start or after the duration ends, the module outputs silence and no
            // stopped trigger.
            if (m_bTriggered == false || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            //
            // Get inputs 
            //
            float amplitude = m_amplitude;
            float windSpeed = m_windSpeed;
            float fluctuation = m_fluctuation;

            // Connected inputs override the drawn values for this sample only and are clamped to 0
            // to 1. The wind speed input is taken as already normalized, unlike the km/h
            // parameter.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref amplitude))
            {
                amplitude = MathUtils.Clamp(amplitude,0,1);
            }
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref windSpeed))
            {
                windSpeed = MathUtils.Clamp(windSpeed,0,1);
            }
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref fluctuation))
            {
                fluctuation = MathUtils.Clamp(fluctuation,0,1);
            }
           

            // Every generator property is rewritten on each sample, so input changes take effect
            // at once.
            m_leaves.Amplitude = amplitude;
            m_leaves.WindSpeed = windSpeed;
            m_leaves.Fluctuation = fluctuation;
            m_leaves.Height = m_height ;
            m_leaves.Rustling = m_rustling;
            m_leaves.Leafy = m_leafy ;
            m_leaves.Tone = m_tone;
            m_leaves.LargeLeaves = m_largeLeaves;
            m_leaves.SmallLeaves = m_smallLeaves;
            m_leaves.Far = m_far;
            m_leaves.Close = m_close;

            //
            // Output Sample  & EndOfFile Trigger
            //
            float y = m_leaves.Tick();
            patch.InstanceOutputs[calculationIndex, 0] = y;
            // Stopped fires when m_index reaches the count. With 88200 samples, indices 0 to 88199
            // play, index 88200 outputs audio and raises the trigger, and the next call outputs
            // silence.
            if (m_durationInSamples != 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0;
            }

            m_index++;
        }

        public override void Terminate()
        {
          
        }
    }
}
