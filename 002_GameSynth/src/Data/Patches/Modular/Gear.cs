/*
 * Generates a gear-like sound by ticking a GearSequencer once per Process call. Initialize draws
 * every parameter, converts pitch from cents to a fraction of 1200 and creates a new sequencer
 * seeded from a fresh Random. Process starts playback on a trigger value of 1, which reruns
 * Initialize, or once on its own when the trigger plug is unconnected. While the sound plays,
 * connected plugs override amplitude, speed, metallic, light click and heavy click each sample;
 * pitch and fluctuation come only from the parameters. After the duration in samples the stopped
 * output pulses and the module goes silent, and a duration of zero never ends.
 */
using System;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class Gear : Module
    {
        /// <summary>
        /// Created anew by each Initialize and dropped by Terminate, so Process needs an Initialize
        /// after any Terminate.
        /// </summary>
        private GearSequencer m_gearSequencer = null;
       
        private float m_duration = 0.0f;
        /// <summary>
        /// True once the duration is reached; Process then outputs silence until a new trigger
        /// arrives.
        /// </summary>
        private bool m_bFinished = true;
        /// <summary>
        /// Set when playback starts. With the trigger unconnected, it keeps the automatic start
        /// from repeating.
        /// </summary>
        private bool m_bTriggered = false;

        private float m_trigger = 0;
        /// <summary>
        /// Samples produced since the last Initialize or automatic start.
        /// </summary>
        private uint m_index = 0;
        /// <summary>
        /// Zero means the sound has no end of its own.
        /// </summary>
        private uint m_durationInSamples = 0;
        private float m_amplitude = 0.0f;
        private float m_speed = 0.0f;
        /// <summary>
        /// Pitch as cents divided by 1200: 600 cents gives 0.5, and the full ±1200 range gives ±1.
        /// </summary>
        private float m_pitch = 0.0f;
        private float m_metallic = 0.0f;
        private float m_lightClick = 0.0f;
        private float m_heavyClick = 0.0f;
        /// <summary>
        /// Set only from the parameter; there is no fluctuation plug.
        /// </summary>
        private float m_fluctuation = 0.0f;

        /// <summary>
        /// Process reads inputs by index 0 to 5 (trigger, amplitude, speed, metallic, light click,
        /// heavy click) and writes output 0 (audio) and 1 (stopped).
        /// </summary>
        public Gear()
        {
            m_name          = "Gear";
            m_bIsDurationModifier = true;
            m_size          = Module.DEFAULT_SIZE;

            // create plugs
            m_inputDefs.Add(
                "trigger",
                new ModulePlug(
                    "trigger",
                    ModulePlug.PlugType.Trigger,
                    ModulePlug.PlugDirection.Input,
                    new PointF(1.0f / 7.0f, 0)
                )
            );

            m_inputDefs.Add(
                "amplitude",
                new ModulePlug(
                    "amplitude",
                    ModulePlug.PlugType.Control,
            	    ModulePlug.PlugDirection.Input,
            	    new PointF(2.0f / 7.0f, 0)
            	)
            );

            m_inputDefs.Add(
                "speed",
                new ModulePlug(
                    "speed",
                    ModulePlug.PlugType.Control,
                    ModulePlug.PlugDirection.Input,
                    new PointF(3.0f / 7.0f, 0)
                )
            );

            m_inputDefs.Add(
                "metallic",
                new ModulePlug(
                    "metallic",
                    ModulePlug.PlugType.Control,
            	    ModulePlug.PlugDirection.Input,
            	    new PointF(4.0f / 7.0f, 0)
            	)
            );

            m_inputDefs.Add(
                "light click",
                new ModulePlug(
                    "light click",
                    ModulePlug.PlugType.Control,
            	    ModulePlug.PlugDirection.Input,
            	    new PointF(5.0f / 7.0f, 0)
            	)
            );

            m_inputDefs.Add(
                "heavy click",
                new ModulePlug(
                    "heavy click",
                    ModulePlug.PlugType.Control,
            	    ModulePlug.PlugDirection.Input,
            	    new PointF(6.0f / 7.0f, 0)
            	)
            );
                    
            m_outputDefs.Add(
                "output",
            	new ModulePlug(
                    "output",
                    ModulePlug.PlugType.Audio,
                    ModulePlug.PlugDirection.Output, 
                    new PointF(0.33f, 1) 
                )
            );

            m_outputDefs.Add(
                "stopped",
            	new ModulePlug(
                    "stopped",
                    ModulePlug.PlugType.Trigger,
                    ModulePlug.PlugDirection.Output,
                    new PointF(0.66f, 1)
                )
            );

            // create parameters
            m_parameters.Add(
                "Amplitude",
                new NumberParameter(
                    "Amplitude",
                    "amplitude",
                    "",
                    0.5f,
                    0.0f,
                    1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.Random
                )
            );

            m_parameters.Add(
                "Speed",
                new NumberParameter(
                    "Speed",
                    "speed",
                    "rpm",
                    500.0f,
                     40.0f,
                     1000.0f,
                     NumberParameter.NumberType.Float,
                     NumberParameter.Scale.Linear,
                     Parameter.Flags.Random
                )
            );
            
            // Pitch has no input plug, so it changes only when Initialize draws it again.
            m_parameters.Add(
                "Pitch",
                new NumberParameter(
                    "Pitch",
                    "pitch",
                    "cents",
                    0.0f,
                     -1200.0f,
                     1200.0f,
                     NumberParameter.NumberType.Float,
                     NumberParameter.Scale.Linear,
                     Parameter.Flags.Random
                )
            );

            m_parameters.Add(
                "Metallic",
                new NumberParameter(
                    "Metallic",
                    "metallic",
                    "",
                    0.5f,
                    0.0f,
                    1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.Random
                )
            );
            
            m_parameters.Add(
                "Light click",
                new NumberParameter(
                    "Light click",
                    "light click",
                    "",
                    0.5f,
                    0.0f,
                    1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.Random
                )
            );
            
            m_parameters.Add(
                "Heavy click",
                new NumberParameter(
                    "Heavy click",
                    "heavy click",
                    "",
                    0.5f,
                    0.0f,
                    1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.Random
                )
            );
            
            m_parameters.Add(
                "Fluctuation",
                new NumberParameter(
                    "Fluctuation",
                    "fluctuation",
                    "",
                    0.5f,
                    0.0f,
                    1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.Random
                )
            );

            // A duration of 0 makes the sound endless (see IsInfinite), and the stopped output
            // then never fires.
            m_parameters.Add(
                "Duration",
                new NumberParameter(
                    "Duration",
                    "Duration",
                    "s",
                    0.0f,
                    0.0f,
                    60.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.DurationWithInfinity,
                    Parameter.Flags.Random
                )
            );

            m_bitmap = GameSynth.Properties.Resources.GSMI_Gear;
            
            CreateParameterNameList();
        }
       
        override public bool IsProcessing()
        {
            return m_isProcessing;
        }

        override public bool IsInfinite()
        {
            // Durations shorter than one sample period truncate to 0 samples and also count as
            // endless.
            return m_durationInSamples == 0;
        }
        
        override public void Initialize()
        {
            m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_speed = ((NumberParameter)m_parameters["Speed"]).GetRandomValue();
            // Converts cents to the sequencer's pitch value; for example, -300 cents gives -0.25.
            m_pitch = ((float)((NumberParameter)m_parameters["Pitch"]).GetRandomValue()) / 1200.0f;
            m_metallic = ((NumberParameter)m_parameters["Metallic"]).GetRandomValue();
            m_lightClick = ((NumberParameter)m_parameters["Light click"]).GetRandomValue();
            m_heavyClick = ((NumberParameter)m_parameters["Heavy click"]).GetRandomValue();
            m_fluctuation = ((NumberParameter)m_parameters["Fluctuation"]).GetRandomValue();
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            
            m_index = 0;
            // Truncated rather than rounded: 0.5 s at 44100 Hz gives 22050, and 0.00001 s gives 0,
            // which makes the sound endless.
            m_durationInSamples = ((uint)(m_duration * Globals.Settings.SampleRate));
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;

            // A new sequencer per Initialize, given a System.Random created without a seed.
            m_gearSequencer = new GearSequencer();
            m_gearSequencer.Amplitude = m_amplitude;
            m_gearSequencer.RPM = m_speed;
            m_gearSequencer.Pitch = m_pitch;
            m_gearSequencer.Metallic = m_metallic;
            m_gearSequencer.LightClick = m_lightClick;
            m_gearSequencer.HeavyClick = m_heavyClick;            
            m_gearSequencer.Fluctuation = m_fluctuation;
            // Called after all properties are set, so the sequencer starts from these values.
            m_gearSequencer.Initialize(new System.Random());
        }          
            
        /// <summary>
        /// Runs once per sample: handles starting, reads the control plugs, ticks the sequencer and
        /// tracks the duration.
        /// </summary>
        override public void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState triggerState;
            bool triggerIsProcessing = GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out triggerState);
            if (triggerIsProcessing)
            { 
                // A value of exactly 1 restarts with freshly drawn parameters and a new sequencer;
                // Initialize also resets m_index.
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
            if (triggerState == InputPlugState.NotConnected && !m_bTriggered)
            {
                // Unconnected trigger: playback starts once with the values of the last
                // Initialize.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }
                        

            // Before any start, or after the duration has ended, both outputs are 0 and the module
            // reports itself idle.
            if (!m_bTriggered || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
                return;
            }
            
            // Plug values are mapped onto the parameter ranges: 0..1 for amplitude, metallic and
            // the two clicks, and 40..1000 rpm for speed.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude))
            {
                m_amplitude = AudioUtils.InnerValueToDisplayValue(m_amplitude, NumberParameter.Scale.Linear, 0.0f, 1.0f);
            }
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_speed))
            {
                m_speed = AudioUtils.InnerValueToDisplayValue(m_speed, NumberParameter.Scale.Linear, 40.0f, 1000.0f);
            }
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_metallic))
            {
                m_metallic = AudioUtils.InnerValueToDisplayValue(m_metallic, NumberParameter.Scale.Linear, 0.0f, 1.0f);
            }
            if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_lightClick))
            {
                m_lightClick = AudioUtils.InnerValueToDisplayValue(m_lightClick, NumberParameter.Scale.Linear, 0.0f, 1.0f);
            }
            if (GetInputPlugValue(ref patch, 5, ref inputInstances, ref m_heavyClick))
            {
                m_heavyClick = AudioUtils.InnerValueToDisplayValue(m_heavyClick, NumberParameter.Scale.Linear, 0.0f, 1.0f);
            }
            
            // All settings are sent every sample, so plug changes act on the running sound at
            // once.
            m_gearSequencer.Amplitude = m_amplitude;
            m_gearSequencer.RPM = m_speed;
            m_gearSequencer.Pitch = m_pitch;
            m_gearSequencer.Metallic = m_metallic;
            m_gearSequencer.LightClick = m_lightClick;
            m_gearSequencer.HeavyClick = m_heavyClick;
            m_gearSequencer.Fluctuation = m_fluctuation;
                        
            float outputValue = m_gearSequencer.Tick();
            patch.InstanceOutputs[calculationIndex, 0] = outputValue;

            // The check follows the tick. With 22050 duration samples, the sequencer ticks 22051
            // times and stopped reads 1 on the last of them; the next call is silent.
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

        override public void Terminate()
        {
            // Releases the sequencer; Process must not run again before Initialize creates a new
            // one.
            m_gearSequencer = null;
        }
    }
}
