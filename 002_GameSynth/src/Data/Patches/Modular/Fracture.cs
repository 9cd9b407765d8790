/*
 * Generates a fracture sound from one FractureGenerator, whose class is picked by the Material
 * parameter, and ticks it once per Process call. Initialize draws every parameter, creates the
 * generator and computes the duration in samples. Process starts playback either on a trigger
 * value of 1, which reruns Initialize, or once automatically when the trigger plug is unconnected.
 * While the sound plays, connected control plugs override amplitude, speed, crack and fluctuation
 * each sample. When the sample count reaches the duration, the stopped output pulses and the
 * module falls silent; a duration of zero never ends.
 */
using System;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class Fracture : Module
    {
        /// <summary>
        /// Replaced by each Initialize according to the material. Process ticks it, so Initialize
        /// must have run first.
        /// </summary>
        private FractureGenerator m_fracture = null;
        private float m_duration = 0.0f;
        /// <summary>
        /// True once the duration is reached. Process then outputs silence until a new trigger
        /// arrives.
        /// </summary>
        private bool m_bFinished = true;
        /// <summary>
        /// Set when playback starts. With the trigger unconnected, it keeps the automatic start
        /// from repeating.
        /// </summary>
        private bool m_bTriggered = false;

        private float m_trigger = 0.0f;
        /// <summary>
        /// Samples produced since the start; compared with m_durationInSamples after each tick.
        /// </summary>
        private uint m_index = 0;
        /// <summary>
        /// Zero means the sound has no end of its own.
        /// </summary>
        private uint m_durationInSamples = 0;
        private FractureGenerator.Material m_material = FractureGenerator.Material.Hardwood;
        private float m_amplitude = 0.0f;
        /// <summary>
        /// Stored as a 0 to 1 fraction. Initialize divides the percent parameter by 100, and a plug
        /// value is clamped to 0..1.
        /// </summary>
        private float m_fluctuation = 0.0f;
        private float m_crack = 0.0f;
        private float m_speed = 0.0f;
        private float m_fractureSize = 0.0f;

        private static readonly Bitmap ICON = GameSynth.Properties.Resources.GSMI_Fracture;
        
        /// <summary>
        /// Process reads inputs by index 0 to 4 (trigger, amplitude, speed, crack, fluctuation) and
        /// writes output 0 (audio) and 1 (stopped). Material and Size have no plug.
        /// </summary>
        public Fracture()
        {
            m_name          = "Fracture";
            m_bitmap        = ICON;
            m_bIsDurationModifier = true;
            m_size          = Module.DEFAULT_SIZE;

            // create plugs
            m_inputDefs.Add(
                "trigger",
                new ModulePlug(
                    "trigger",
                    ModulePlug.PlugType.Trigger,
                    ModulePlug.PlugDirection.Input,
                    new PointF(1.0f / 6.0f, 0)
                )
            );

            m_inputDefs.Add(
                "amplitude",
                new ModulePlug(
                    "amplitude",
                    ModulePlug.PlugType.Control,
            	    ModulePlug.PlugDirection.Input,
            	    new PointF(2.0f / 6.0f, 0)
            	)
            );

            m_inputDefs.Add(
                "speed",
                new ModulePlug(
                    "speed",
                    ModulePlug.PlugType.Control,
                    ModulePlug.PlugDirection.Input,
                    new PointF(3.0f / 6.0f, 0)
                )
            );

            m_inputDefs.Add(
                "crack",
                new ModulePlug(
                    "crack",
                    ModulePlug.PlugType.Control,
            	    ModulePlug.PlugDirection.Input,
            	    new PointF(4.0f / 6.0f, 0)
            	)
            );

            m_inputDefs.Add(
                "fluctuation",
                new ModulePlug(
                    "fluctuation",
                    ModulePlug.PlugType.Control,
            	    ModulePlug.PlugDirection.Input,
            	    new PointF(5.0f / 6.0f, 0)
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
                "Material",
                new EnumParameter(
                    "Material",
                    "material",
                    "",
                    0,
                    FractureGenerator.MATERIAL_NAMES,
                    Parameter.Flags.Random
                )
            );
            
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
                    "Hz",
                    30.0f,
                     0.0f,
                     100.0f,
                     NumberParameter.NumberType.Float,
                     NumberParameter.Scale.Exp10Center,
                     Parameter.Flags.Random
                )
            );
            
            m_parameters.Add(
                "Size",
                new NumberParameter(
                    "Size",
                    "size",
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
                "Crack",
                new NumberParameter(
                    "Crack",
                    "crack",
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
                    "%",
                    50,
                    0,
                    100,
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
            
            CreateParameterNameList();
        }
       
        override public bool IsProcessing()
        {
            return m_isProcessing;
        }

        override public bool IsInfinite()
        {
            // Any duration shorter than half a sample period rounds to 0 samples and also counts
            // as endless.
            return m_durationInSamples == 0;
        }
        
        override public void Initialize()
        {
            // The drawn index is cast straight to FractureGenerator.Material, so MATERIAL_NAMES
            // must list the names in the enum's order.
            m_material = (FractureGenerator.Material)((EnumParameter)m_parameters["Material"]).GetRandomValueIndex();
            m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_speed = ((NumberParameter)m_parameters["Speed"]).GetRandomValue();
            m_fractureSize = ((NumberParameter)m_parameters["Size"]).GetRandomValue();
            m_crack = ((NumberParameter)m_parameters["Crack"]).GetRandomValue();
            // Percent to fraction: 50 % becomes 0.5.
            m_fluctuation = (float)((NumberParameter)m_parameters["Fluctuation"]).GetRandomValue() * 0.01f;
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
        
            // Each of the five materials gets its own generator subclass; Hardwood and Softwood
            // map to the mahogany and pinewood generators.
            switch (m_material)
            {
                case FractureGenerator.Material.Hardwood:
                    {
                        m_fracture = new MahoganyFractureGenerator();
                    } break;
                case FractureGenerator.Material.Softwood:
                    {
                        m_fracture = new PinewoodsFractureGenerator();
                    } break;
                case FractureGenerator.Material.NaturalFibers:
                    {
                        m_fracture = new NaturalFibersFractureGenerator();
                    } break;
                case FractureGenerator.Material.Rubber:
                    {
                        m_fracture = new RubberFractureGenerator();
                    } break;
                case FractureGenerator.Material.Metal:
                    {
                        m_fracture = new MetalFractureGenerator();
                    } break;
            }

           
            // Rounded to the nearest sample: 0.5 s at 48000 Hz gives 24000.
            m_durationInSamples = ((uint)(m_duration * Globals.Settings.SampleRate + 0.5f));
            m_fracture.Amplitude = m_amplitude;
            m_fracture.Speed = m_speed;
            m_fracture.Crack = m_crack;
            m_fracture.Fluctuation = m_fluctuation;
            m_fracture.Size = m_fractureSize;
            m_fracture.Duration = m_duration;
            m_fracture.FractureMaterial = m_material;
            // Called after all properties are set, so the generator starts from these values.
            m_fracture.Initialize();

            // Leaves playback stopped; Process decides when to start.
            m_index = 0;
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }          
            
        /// <summary>
        /// Runs once per sample: handles starting, reads the control plugs, ticks the generator and
        /// tracks the duration.
        /// </summary>
        override public void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState triggerState;
            bool triggerIsProcessing = GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out triggerState);
            // A trigger value of exactly 1 restarts playback. Initialize redraws every parameter
            // and builds a new generator, so each trigger can sound different.
            if (triggerIsProcessing)
            { 
                if (m_trigger == 1.0f)
                {
                    Initialize();
                    
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;

                    m_trigger = 0.0f;
                    m_index = 0;
                }
            }
            else
            if (triggerState == InputPlugState.NotConnected && !m_bTriggered)
            {
                // Unconnected trigger: playback starts once with the values from the last
                // Initialize, without drawing new ones.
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
            
            // Connected plugs override the values each sample. Amplitude, crack and fluctuation
            // are clamped to 0..1, while speed is mapped on the Exp10Center scale onto 0 to 200.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude))
            {
                m_amplitude = MathUtils.Clamp(m_amplitude, 0.0f, 1.0f);
            }
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_speed))
            {
                m_speed = AudioUtils.InnerValueToDisplayValue(m_speed, NumberParameter.Scale.Exp10Center, 0.0f, 200.0f);
            }
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_crack))
            {
                m_crack = MathUtils.Clamp(m_crack, 0.0f, 1.0f);
            }
            if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_fluctuation))
            {
                m_fluctuation = MathUtils.Clamp(m_fluctuation, 0.0f, 1.0f);
            }
            
            // Every setting is pushed to the generator before each tick, including Size, which has
            // no plug and so keeps its Initialize value.
            m_fracture.Amplitude = m_amplitude;
            m_fracture.Crack = m_crack;
            m_fracture.Fluctuation = m_fluctuation;
            m_fracture.Speed = m_speed;
            m_fracture.Size = m_fractureSize;
                        
            float outputValue = m_fracture.Tick();
            patch.InstanceOutputs[calculationIndex, 0] = outputValue;

            // The check follows the tick. With 24000 duration samples, the generator ticks 24001
            // times and stopped reads 1 on the last of them; the next call takes the silent
            // branch.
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

        /// <summary>
        /// Nothing is released here; the next Initialize replaces the generator.
        /// </summary>
        override public void Terminate()
        {
        }
    }
}
