/*
 * Produces footstep sounds as a polyphonic generator module. Each trigger builds one new
 * FootstepsVoice impact from the current surface, shoe, movement, speed, pitch and scuff settings,
 * then starts a voice that plays it. A FootstepsBuilder created in Initialize holds the settings
 * that stay fixed, namely sample rate, mass, foot size and a seeded Random, and Process updates
 * its varying fields before every Build. All voices share one FootstepsVoiceData; each voice adds
 * its absolute amplitude to it every sample, so the module can output a summed envelope beside the
 * audio. Initialize must run before Process, because Process uses the builder and the shared voice
 * data that Initialize creates.
 */
using System;
using System.Drawing;
using GameSynth.DSP;
using System.Runtime.CompilerServices;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class Footsteps : PolyphonicModule
    {
        /// <summary>
        /// Set once a step has been started. With the trigger plug unconnected, it keeps Process
        /// from auto-firing more than one step until Initialize clears it again.
        /// </summary>
        private bool m_bTriggered = false;
        /// <summary>
        /// Per-sample accumulator shared by every voice of this module. Voices add to Amplitude,
        /// and the module reads the total as its envelope output.
        /// </summary>
        private class FootstepsVoiceData
        {
            public float Amplitude {get;set;}
        }

        /// <summary>
        /// One playing footstep. It wraps the DSP voice built for a single trigger and scales its
        /// samples by the amplitude fixed when the voice started.
        /// </summary>
        private class FootstepsVoice : Voice
        {
            private GameSynth.DSP.FootstepsVoice m_footsteps = null;
            private float m_amplitude = 0f;

            private FootstepsVoiceData m_voiceData = null;
            
            /// <summary>
            /// Must be called right after StartVoice. Until then m_footsteps is null, and IsDone
            /// reports the voice as finished.
            /// </summary>
            public void UpdateParameters(GameSynth.DSP.FootstepsVoice footsteps, float amplitude, FootstepsVoiceData voiceData)
            {
                m_footsteps = footsteps;
                m_amplitude = amplitude;
                m_voiceData = voiceData;
            }
            
            override public void Init()
            {
            }
            
            override public void Terminate()
            {
            }

            override public bool IsDone()
            {
                // A voice with no DSP voice attached counts as done, so an unset voice is not kept
                // alive.
                return m_footsteps == null ? true : m_footsteps.IsDone;
            }
            
            override public float Process()
            {
                // The gain is the one fixed at start, so later changes on the amplitude plug do
                // not reach voices already playing.
                float amp = m_footsteps != null ? m_footsteps.Tick() * m_amplitude : 0.0f;
                // Adds this voice's magnitude to the shared accumulator. The module zeroes it
                // before each sample, so the envelope output is the sum over all voices playing
                // that sample.
                m_voiceData.Amplitude += Math.Abs(m_footsteps.LastAmplitude);
                return amp;
            }
        }

        /// <summary>
        /// The array order defines which index a parameter or a surfaces plug value selects. The
        /// same strings go to the StringTo... converters, so each entry must be a name those
        /// converters accept.
        /// </summary>
        private readonly string[] SURFACES = { "Concrete", "Wood", "Gravel", "Grass", "Snow", "Mud", "Metal", "Leaves", "Carpet", "Sand" };
        private readonly string[] SHOES = { "Sneakers", "Dress shoes", "Boots", "High heels", "Slippers", "Bare feet" };
        private readonly string[] MOVEMENTS = { "Walk", "Run", "Jump", "Upstairs", "Downstairs" };

        private static readonly Bitmap ICON = GameSynth.Properties.Resources.GSMI_Footsteps;

        private const float MAX_VALUE = 1.0f;
        private const float MIN_VALUE = 0.0f;

        /// <summary>
        /// Range of the Pitch parameter and of the pitch plug mapping. The value is multiplied by
        /// 24 to get cents, so ±100 gives ±2400 cents.
        /// </summary>
        private const float MIN_PITCH = -100.0f;
        private const float MAX_PITCH = 100.0f;

        /// <summary>
        /// Range of the Speed parameter and of the speed plug mapping, in m/s.
        /// </summary>
        private const float MIN_SPEED = 0.1f;
        private const float MAX_SPEED = 100.0f;

        private const NumberParameter.Scale SPEED_SCALE = NumberParameter.Scale.Exp10Center;

        private const NumberParameter.Scale SCALE = NumberParameter.Scale.Linear;

        /// <summary>
        /// Last value read from the trigger plug. A step starts only when it is exactly 1.
        /// </summary>
        private float m_trigger = 0.0f;
        private float m_amplitude = 0.0f;
        private float m_pitch = 0.0f;
        private float m_scuf = 0.0f;
        private float m_speed = 0.0f;
        private float m_shoeSize = 0.0f; // cm
        private float m_bodyWeight = 0.0f; // kg in range [10, 1000]
        private float m_fs = 0.0f;

        /// <summary>
        /// Last surface index taken from Initialize or from the surfaces plug. Process compares
        /// against it so that an unchanged plug surface is not set again.
        /// </summary>
        private int m_surfacesIdx = 0;
        private int m_shoesIdx = 0;
        private int m_movementIdx = 0;

        private GameSynth.DSP.FootstepsVoice.Surfaces m_surfaces = GameSynth.DSP.FootstepsVoice.Surfaces.Concrete;
        private GameSynth.DSP.FootstepsVoice.Shoes m_shoes = GameSynth.DSP.FootstepsVoice.Shoes.Sneakers;
        private GameSynth.DSP.FootstepsVoice.Movement m_movement = GameSynth.DSP.FootstepsVoice.Movement.Walk;

        /// <summary>
        /// Keeps the step settings between triggers. Process changes only some of its fields, so
        /// sample rate, mass, foot size and Random stay as Initialize set them.
        /// </summary>
        private FootstepsBuilder m_builder = null;

        private FootstepsVoiceData m_voiceData = null;

        /// <summary>
        /// Declares six inputs, three outputs and nine parameters. Process reads inputs by index 0
        /// to 5 (trigger, amplitude, pitch, speed, scuff, surfaces) and writes outputs 0 to 2
        /// (audio, envelope, stopped), matching the order the plugs are added here.
        /// </summary>
        public Footsteps()
        {
            m_name        = "Footsteps";
            m_bitmap      = ICON;
            m_size        = DEFAULT_SIZE;
            m_size.Width += 20;

            m_bIsDurationModifier = true;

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
                "pitch",
                new ModulePlug(
                    "pitch",
                    ModulePlug.PlugType.Control,
            	    ModulePlug.PlugDirection.Input,
            	    new PointF(3.0f / 7.0f, 0)
            	)
            );
            
            m_inputDefs.Add(
                "speed",
                new ModulePlug(
                    "speed",
                    ModulePlug.PlugType.Control,
            	    ModulePlug.PlugDirection.Input,
            	    new PointF(4.0f / 7.0f, 0)
            	)
            );

            m_inputDefs.Add(
                "scuff",
                new ModulePlug(
                    "scuff",
                    ModulePlug.PlugType.Control,
            	    ModulePlug.PlugDirection.Input,
            	    new PointF(5.0f / 7.0f, 0)
            	)
            );

            m_inputDefs.Add(
                "surfaces",
                new ModulePlug(
                    "surfaces",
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
                    new PointF(0.25f, 1)
                )
            );

            m_outputDefs.Add(
                "envelope",
            	new ModulePlug(
                    "envelope",
                    ModulePlug.PlugType.Control,
                    ModulePlug.PlugDirection.Output,
                    new PointF(0.5f, 1)
                )
            );

            m_outputDefs.Add(
                "stopped",
            	new ModulePlug(
                    "stopped",
                    ModulePlug.PlugType.Trigger,
                    ModulePlug.PlugDirection.Output,
                    new PointF(0.75f, 1)
                )
            );
            
            // create parameters
            m_parameters.Add(
                "Amplitude",
                new NumberParameter(
                    "Amplitude",
                    "Amplitude",
                    "",
                    1.0f,
                    0.0f,
                    1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.Random
                )
            );
            
            m_parameters.Add(
                "Pitch",
                new NumberParameter(
                    "Pitch",
                    "Pitch",
                    "",
                    0.0f,
                    MIN_PITCH,
                    MAX_PITCH,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.Random
                )
            );
            
            m_parameters.Add(
                "Speed",
                new NumberParameter(
                    "Speed",
                    "Speed",
                    "m/s",
                    1.0f,
                    MIN_SPEED,
                    MAX_SPEED,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Exp10Center,
                    Parameter.Flags.Random
                )
            );

            m_parameters.Add(
                "Scuff",
                new NumberParameter(
                    "Scuff",
                    "Scuff",
                    "",
                    0.5f,
                    0.0f,
                    1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.Random
                )
            );

            // Shoe size and body weight use Flags.None instead of Random and have no input plug.
            // They reach the builder only in Initialize, as FootSize and Mass.
            m_parameters.Add(
                "Shoe size",
                new NumberParameter(
                    "Shoe size",
                    "Shoe size",
                    "cm",
                    25.0f,
                    1.0f,
                    100.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.None
                )
            );

            m_parameters.Add(
                "Body weight",
                new NumberParameter(
                    "Body weight",
                    "Body weight",
                    "kg",
                    70.0f,
                    10.0f,
                    1000.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Exp100Center,
                    Parameter.Flags.None
                )
            );

            // Enum parameters store an index into the arrays above; the default 0 selects
            // Concrete, Sneakers and Walk.
            m_parameters.Add(
                "Surfaces",
                new EnumParameter(
                    "Surfaces",
                    "surfaces",
                    "",
                    0,
                    SURFACES,
                    Parameter.Flags.Random
                )
            );

            m_parameters.Add(
                "Shoes",
                new EnumParameter(
                    "Shoes",
                    "type of shoes",
                    "",
                    0,
                    SHOES,
                    Parameter.Flags.Random
                )
            );

            m_parameters.Add(
                "Movements",
                new EnumParameter(
                    "Movements",
                    "",
                    "",
                    0,
                    MOVEMENTS,
                    Parameter.Flags.Random
                )
            );
            
            CreateParameterNameList();
        }
              
        /// <summary>
        /// Resets the trigger state, draws a value for every parameter, and creates the builder and
        /// shared voice data that Process relies on.
        /// </summary>
        override public void Initialize()
        {
            m_bTriggered   = false;
            m_isProcessing = false;
            
            // Before each Build, Process replaces everything drawn here except shoe size and body
            // weight. The surface chosen here survives only while the surfaces plug keeps
            // selecting the same index.
            m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_pitch = ((NumberParameter)m_parameters["Pitch"]).GetRandomValue();
            m_speed = ((NumberParameter)m_parameters["Speed"]).GetRandomValue();
            m_scuf = ((NumberParameter)m_parameters["Scuff"]).GetRandomValue();
            m_shoeSize = ((NumberParameter)m_parameters["Shoe size"]).GetRandomValue();
            m_bodyWeight = ((NumberParameter)m_parameters["Body weight"]).GetRandomValue();

            m_surfacesIdx = ((EnumParameter)m_parameters["Surfaces"]).GetRandomValueIndex();
            m_shoesIdx = ((EnumParameter)m_parameters["Shoes"]).GetRandomValueIndex();
            m_movementIdx = ((EnumParameter)m_parameters["Movements"]).GetRandomValueIndex();

            // The Random handed to the builder has a fixed seed, so its sequence starts the same
            // after every Initialize.
            Random rnd = new Random(1984);
            // The sample rate is read only here, so the builder keeps it until the next
            // Initialize.
            m_fs = Globals.Settings.SampleRate;

            m_surfaces = GameSynth.DSP.FootstepsVoice.StringToSurfaces(SURFACES[m_surfacesIdx]);
            m_shoes = GameSynth.DSP.FootstepsVoice.StringToShoes(SHOES[m_shoesIdx]);
            m_movement = GameSynth.DSP.FootstepsVoice.StringToMovement(MOVEMENTS[m_movementIdx]);

            // Converts the settings for the builder. Pitch 50 gives 1200 cents, body weight 70
            // gives a Mass of 1.26, and a 25 cm shoe gives a FootSize of 0.25.
            m_builder = new FootstepsBuilder()
            {
                Movement = m_movement,
                Surfaces = m_surfaces,
                Shoes = m_shoes,
                Speed = m_speed,
                PitchInCents = m_pitch * 24.0f,
                Scuff = m_scuf,
                SampleRate = m_fs,
                Mass = m_bodyWeight * 0.018f,
                FootSize = m_shoeSize * 0.01f,
                Random = rnd
            };

            // One accumulator serves every voice started after this point.
            m_voiceData = new FootstepsVoiceData();
        }
        
        override public bool IsProcessing()
        {
            return m_isProcessing;
        }

        /// <summary>
        /// Never infinite; the sound lasts only as long as the voices that were started keep
        /// playing.
        /// </summary>
        override public bool IsInfinite()
        {
            return false;
        }
        
        /// <summary>
        /// Runs once per sample. On a trigger it prepares and starts one new voice, then it mixes
        /// the playing voices into the audio, envelope and stopped outputs.
        /// </summary>
        override public void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Get trigger input information
            InputPlugState triggerState;
            bool triggerIsProcessing = GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out triggerState);
            // With nothing connected to the trigger plug, the first call fires one step by itself.
            // m_bTriggered then blocks further auto-starts until Initialize runs.
            if (!triggerIsProcessing && !m_bTriggered && triggerState == InputPlugState.NotConnected)
            {
                m_trigger     = 1.0f;
                m_bTriggered  = true;
            }
            
            // check status of the trigger input
            if (m_trigger == 1.0f)
            {
                // For each continuous setting, a plug that supplies a value is mapped onto the
                // parameter's range. Otherwise a fresh parameter value is drawn, so unconnected
                // settings can vary from step to step.
                if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude))
                {
                    m_amplitude = AudioUtils.InnerValueToDisplayValue(m_amplitude, NumberParameter.Scale.Linear, 0.0f, 1.0f);
                }
                else
                {
                    m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
                }

                if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_pitch))
                {
                    m_pitch = AudioUtils.InnerValueToDisplayValue(m_pitch, NumberParameter.Scale.Linear, MIN_PITCH, MAX_PITCH);
                }
                else
                {
                    m_pitch = ((NumberParameter)m_parameters["Pitch"]).GetRandomValue();
                }
                
                // Uses the same Exp10Center scale and range as the Speed parameter, so the plug
                // and the parameter follow one curve.
                if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_speed))
                {
                    m_speed = AudioUtils.InnerValueToDisplayValue(m_speed, NumberParameter.Scale.Exp10Center, MIN_SPEED, MAX_SPEED);
                }
                else
                {
                    m_speed = ((NumberParameter)m_parameters["Speed"]).GetRandomValue();
                }

                if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_scuf))
                {
                    m_scuf = AudioUtils.InnerValueToDisplayValue(m_scuf, NumberParameter.Scale.Linear, 0.0f, 1.0f);
                }
                else
                {
                    m_scuf = ((NumberParameter)m_parameters["Scuff"]).GetRandomValue();
                }

                float surfaceValue = 0.0f;
                // The plug value is scaled by the ten surfaces, truncated and clamped. For
                // example, 0.37 gives 3 (Grass), 1.0 gives 10 clamped to 9 (Sand), and negative
                // values land on 0.
                if (GetInputPlugValue(ref patch, 5, ref inputInstances, ref surfaceValue))
                {
                    int idx = (int)(SURFACES.Length * surfaceValue);
                    idx = Math.Max(Math.Min(idx, SURFACES.Length - 1), 0);
                    // The builder's surface is changed only when the index differs from the last
                    // one recorded.
                    if (idx != m_surfacesIdx)
                    {
                        m_builder.Surfaces = GameSynth.DSP.FootstepsVoice.StringToSurfaces(SURFACES[idx]);
                        m_surfacesIdx = idx;
                    }
                }
                else
                {
                    // With no plug value, a surface is drawn for this step alone; m_surfacesIdx
                    // keeps its previous value.
                    int surfaceIdx = ((EnumParameter)m_parameters["Surfaces"]).GetRandomValueIndex();
                    m_builder.Surfaces = GameSynth.DSP.FootstepsVoice.StringToSurfaces(SURFACES[surfaceIdx]);
                }
                                
                // Shoes and movement have no input plug, so a value is drawn from their parameters
                // on every trigger, replacing what Initialize chose.
                int shoesIdx = ((EnumParameter)m_parameters["Shoes"]).GetRandomValueIndex();
                m_builder.Shoes = GameSynth.DSP.FootstepsVoice.StringToShoes(SHOES[shoesIdx]);

                int movementsIdx = ((EnumParameter)m_parameters["Movements"]).GetRandomValueIndex();
                m_builder.Movement = GameSynth.DSP.FootstepsVoice.StringToMovement(MOVEMENTS[movementsIdx]);
               
                // Only pitch, scuff and speed are refreshed here. Mass, foot size and sample rate
                // keep their Initialize values.
                m_builder.PitchInCents = m_pitch * 24.0f;
                m_builder.Scuff = m_scuf;
                m_builder.Speed = m_speed;

                // A new DSP voice is built per trigger, so earlier voices keep playing with their
                // own settings.
                GameSynth.DSP.FootstepsVoice impact = m_builder.Build();
                // The loudness factor is looked up from the surface, shoe and movement just given
                // to the builder.
                float A = FootstepsAmplitudes.GetAmplitude(m_builder.Surfaces, m_builder.Movement, m_builder.Shoes);
                       
                FootstepsVoice footstepsVoice = StartVoice<FootstepsVoice>();
                // The per-voice gain is the amplitude setting times the lookup A. If StartVoice
                // returns null, this step does not sound.
                footstepsVoice?.UpdateParameters(impact, m_amplitude*A, m_voiceData);

                // With the trigger unconnected, this reset is what keeps the auto-started step
                // from repeating on the next call.
                m_trigger     = 0.0f;
                m_bTriggered  = true;
                m_isProcessing = true;
            }


            // With no voices playing, the audio and envelope outputs are zeroed and the module
            // reports itself idle. The stopped output is not written on this path.
            if (NumberOfPlayingVoices == 0)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

			bool allVoicesStopped = false;

            // Voices add to this accumulator as they are processed, so it is zeroed first to hold
            // only this sample's total.
            m_voiceData.Amplitude = 0;
			float output = Process(out allVoicesStopped);
            patch.InstanceOutputs[calculationIndex, 0] = output;
            patch.InstanceOutputs[calculationIndex, 1] = m_voiceData.Amplitude;
			// Outputs 1 on a sample where the inherited Process reports that all voices have
			// stopped, and 0 otherwise.
			patch.InstanceOutputs[calculationIndex, 2] = allVoicesStopped ? 1.0f : 0.0f;
        }
        
        override public void Terminate()
        {            
            StopAllVoices();
        }
    }
}
