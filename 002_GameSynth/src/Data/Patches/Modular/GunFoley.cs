/*
 * Starts a GunFoleySequence voice, optionally delayed, each time it is triggered, and outputs the
 * mixed audio plus a stopped flag. The action type, amplitude, speed, pitch, metallic, force and
 * delay are drawn from the parameters' random ranges for each trigger, and connected plugs replace
 * amplitude, pitch and speed. Pitch and speed are turned into powers of two before being handed to
 * the sequence, and the delay is counted in samples by the voice. As in the granular player, an
 * unconnected trigger input fires once automatically after Initialize.
 */
using System;
using System.Drawing;
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// trigger a GunFoleySequence to generate a gun sound-like sequence
    /// </summary>
    [Module(ModuleType.AudioGenerator)]
    class GunFoley : PolyphonicModule
    {        
        /// <summary>
        /// Static, so one bitmap is shared by every GunFoley instance.
        /// </summary>
        static readonly Bitmap ICON = Resources.GSMI_GunFoley;

        float m_trigger;
        bool m_bTriggered = false;

        /// <summary>
        /// Delay of the most recent trigger, passed to the voice it starts.
        /// </summary>
        uint m_initialDelayInSamples;

        System.Random m_random;

        public GunFoley()
            :base()
        {
            m_name = "Gun Foley";
            m_bIsDurationModifier = true;

            m_size = new SizeF( DEFAULT_SIZE );
            // Widened by 20 units beyond the default size.
            m_size.Width += 20f;

            m_bitmap = ICON;
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("pitch shift", new ModulePlug("pitch shift", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));
            m_inputDefs.Add("speed", new ModulePlug("speed", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33333334f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.6666667f, 1.0f)));

            m_parameters.Add("Type",new EnumParameter("Type", "the type of action", "", 0, GunFoleySequence.ActionTypeNames, Parameter.Flags.Random));         
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 0.5f, 0, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Speed", new NumberParameter("Speed", "the speed of the foley soud", "", 0.5f, 0, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Pitch shift", new NumberParameter("Pitch shift", "Pitch shift in cents", "cents", 0.0f, -1200, 1200, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Metallic", new NumberParameter("Metallic", "Metallic", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Force", new NumberParameter("Force", "Force", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Initial delay", new NumberParameter("Initial delay", "Initial delay", "ms", 0.0f, 0, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        public override void Initialize()
        {
            m_bTriggered = false;
            m_isProcessing = false;
            // Fixed seed, so the same random sequence is produced after every Initialize.
            m_random = new System.Random(33558);

            m_trigger = 0.0f;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // trigger
            Module.InputPlugState state;
			// With no trigger cable connected, the first Process call after Initialize fires a
			// single trigger.
			if (!GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state) && 
				!m_bTriggered && state == Module.InputPlugState.NotConnected)
            {
                m_trigger = 1.0f;
                m_bTriggered = true;
            }

            // generate the voice
            if (m_trigger == 1.0f)
            {
                GunFoleySequence.Param param = new GunFoleySequence.Param();

                GunFoleySequence.ActionType actionType = (GunFoleySequence.ActionType)((float)((EnumParameter)m_parameters["Type"]).GetRandomValueIndex());
                float amp = (float)((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
                float speed = (float)((NumberParameter)m_parameters["Speed"]).GetRandomValue();
                // Dividing the cents by 1200 gives octaves: 1200 cents becomes 1, -600 becomes
                // -0.5.
                float pitch = (float)((NumberParameter)m_parameters["Pitch shift"]).GetRandomValue() / 1200f;
                float metallic = (float)((NumberParameter)m_parameters["Metallic"]).GetRandomValue();
                float force = (float)((NumberParameter)m_parameters["Force"]).GetRandomValue();
                // Milliseconds become samples, rounded to nearest by the added 0.5. For 10 ms at
                // 48000, 480.5 truncates to 480.
                m_initialDelayInSamples = (uint)((float)((NumberParameter)m_parameters["Initial delay"]).GetRandomValue() * Globals.Settings.SampleRate * 0.001f + 0.5f);

                // amplitude input
                if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref amp))
                {
                    amp = MathUtils.Clamp(amp, 0.0f, 1.0f);
                }

                // pitch input
                if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref pitch))
                {
                    // A plugged 0..1 value is clamped and stretched to the same -1..1 octave range
                    // as the parameter.
                    pitch = MathUtils.Clamp(pitch, 0.0f, 1.0f) * 2.0f - 1.0f;
                }
                // Octaves become a frequency ratio: -1 gives 0.5, 0 gives 1 and 1 gives 2.
                pitch = (float)Math.Pow(2, pitch);

                // speed input
                if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref speed))
                {
                    speed = MathUtils.Clamp(speed, 0.0f, 1.0f);
                }

                param.Amplitude = amp;
                // Speed 0 maps to 2, 0.5 to 1 and 1 to 0.5, so a higher speed value yields a
                // smaller number.
                param.Speed = (float)Math.Pow(2, speed * -2.0f + 1.0f);
                param.Pitch = pitch;
                param.Metallic = metallic;
                param.Force = force;

                GunFoleyVoice voice = StartVoice<GunFoleyVoice>();
                if (voice != null)
                {
                    // Each trigger builds a new sequence from the drawn action type and
                    // parameters.
                    voice.UpdateParameters(new GunFoleySequence(actionType, param), m_initialDelayInSamples);
                }
                
                // The trigger is cleared so one trigger value starts only one voice.
                m_trigger = 0.0f;
                m_bTriggered = true;

                m_isProcessing = true;
            }

            // Unlike the granular player, this returns early, so the voice pass is skipped when
            // nothing is playing.
            if (NumberOfPlayingVoices == 0)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0f;
                patch.InstanceOutputs[calculationIndex, 0 + 1] = 0f;
                m_isProcessing = false;
                return;
            }

            // generate the output
            bool bAllProcessed = false;
            float output = Process(out bAllProcessed);
            patch.InstanceOutputs[calculationIndex, 0] = output;
            // The stopped output goes to 1 on a call where the base class reports all voices
            // finished.
            if(bAllProcessed)
                {
                    patch.InstanceOutputs[calculationIndex, 0 + 1] = 1f;
                }
                else
				{
                    patch.InstanceOutputs[calculationIndex, 0 + 1] = 0f;
				}
        }

        public override void Terminate()
        {
            StopAllVoices();
        }

        /// <summary>
        /// a gun foley voice!
        /// </summary>
        private class GunFoleyVoice : Voice
        {
            /// <summary>
            /// A null sequence makes the voice count as done and output silence.
            /// </summary>
            GunFoleySequence m_seq;
            uint m_timeStamp;
            uint m_initialDelayInSamples;

            public void UpdateParameters(GunFoleySequence seq, uint initialDelayInSamples)
            {
                m_seq = seq;
                // The sequence is initialized here, so the voice must receive it through
                // UpdateParameters before producing sound.
                m_seq.Initialize();
           
                m_timeStamp = 0;
                m_initialDelayInSamples = initialDelayInSamples;
            }

            public override void Init()
            {
            }

            public override void Terminate()
            {      
            }

            public override bool IsDone()
            {
                // The voice is finished when its sequence is missing or the sequence reports done.
                // The initial delay is not counted.
                return (m_seq == null) || m_seq.IsDone();
            }

            public override float Process()
            {
                // During the delay the voice outputs silence and counts samples; the sequence only
                // starts ticking afterwards.
                if (m_timeStamp < m_initialDelayInSamples)
                {
                    ++m_timeStamp;
                    return 0f;
                }
                else if(m_seq != null)
                {
                    return m_seq.Tick();
                }

                return 0f;
            }
        } // end class GunFoleyVoice
    } // end class GunFoley
} // end namespace GameSynth.Data.Patches.Modular
