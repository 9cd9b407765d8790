/*
 * Generates percussive impact sounds as a polyphonic module. Each start of the trigger draws a
 * fresh set of random parameter values, maps them, and launches a new ImpactVoice that carries
 * four resonant modes plus a friction component. Initialize must run before Process: it binds the
 * mode lists held by the parameters and forces each one to exactly four entries, which Process
 * then reads at indices 0 to 3. After handling any start, Process takes one sample and a finished
 * flag from the inherited Process overload and writes them to the audio and stopped outputs. Each
 * ImpactVoice passes its values into its own DSP impact instance and ticks that instance once per
 * sample.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Impact : PolyphonicModule
    {
        /// <summary>
        /// Last value read from the trigger input. Only a value of exactly 1 starts a voice, and it
        /// is reset to 0 after each start so the same value cannot start a voice on every sample.
        /// </summary>
        private float m_trigger = 0;
        /// <summary>
        /// Counts samples processed while voices play. It is reset in Initialize and when the
        /// unconnected trigger auto-starts.
        /// </summary>
        private UInt32 m_time = 0;
        /// <summary>
        /// Set once a voice has been started, so an unconnected trigger auto-starts only a single
        /// impact after each Initialize.
        /// </summary>
        private bool m_bTriggered = false;

        #region Attributes
        /// <summary>
        /// Values drawn at the latest voice start. They are copied into the new voice only once, so
        /// later changes here do not reach voices already playing.
        /// </summary>
        private float m_amplitude;
        private float m_attack;
        private float m_decay;
        private float m_maxFrequency;
        private float m_maxDamping;

        private float m_mode1Amplitude;
        private float m_mode1Frequency;
        private float m_mode1Damping;

        private float m_mode2Amplitude;
        private float m_mode2Frequency;
        private float m_mode2Damping;

        private float m_mode3Amplitude;
        private float m_mode3Frequency;
        private float m_mode3Damping;

        private float m_mode4Amplitude;
        private float m_mode4Frequency;
        private float m_mode4Damping;

        private float m_frictionAmplitude;
        private float m_frictionFrequency;
        private float m_frictionDamping;
        #endregion 

        #region Parameters
        /// <summary>
        /// Four default entries of 1.0 seed the list parameters. Initialize replaces these
        /// references with the lists the parameters hold at that time and trims or pads them.
        /// </summary>
        List<float> m_modeAmplitude = new List<float>();
        List<float> m_modeFrequency = new List<float>();
        List<float> m_modeDamping = new List<float>();
        #endregion

        public Impact()
        {
            m_name = "Impact";
            m_size = Module.DEFAULT_SIZE;
            
            m_bIsDurationModifier = true;
            m_bitmap = Properties.Resources.GSMI_Impact;

            // Process reads plugs 0 to 3 as trigger, amplitude, max frequency and max damping,
            // matching the order of these definitions.
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0)));
            m_inputDefs.Add("max frequency", new ModulePlug("max frequency", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0)));
            m_inputDefs.Add("max damping", new ModulePlug("max damping", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0)));

            // Output 0 carries audio and output 1 the stopped trigger, as Process writes them into
            // InstanceOutputs.
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 1, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // Attack and decay are set in milliseconds and converted to seconds when a voice
            // starts.
            m_parameters.Add("Attack", new NumberParameter("Attack", "attack", "ms", 100, 0.01f, 500, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Decay", new NumberParameter("Decay", "decay", "ms", 200, 100, 400, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // Max frequency and max damping are 0 to 1 scalars. The first scales each mode
            // frequency before it is mapped onto 20 Hz to 20 kHz, and the second is the top of
            // each mode's damping range.
            m_parameters.Add("Max frequency", new NumberParameter("Max frequency", "max frequency", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Max damping", new NumberParameter("Max damping", "max damping", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            
            // Four modes. Initialize keeps each list at this count, and Process reads indices 0 to
            // 3.
            for (int i = 0; i < 4; i++)
            {
                m_modeDamping.Add(1.0f);
                m_modeAmplitude.Add(1.0f);
                m_modeFrequency.Add(1.0f);
            }
            m_parameters.Add("Mode amplitude", new NumberListParameter("Mode amplitude", "mode amplitude", m_modeAmplitude, Parameter.Flags.Random));
            m_parameters.Add("Mode frequency", new NumberListParameter("Mode frequency", "mode frequency", m_modeFrequency, Parameter.Flags.Random));
            m_parameters.Add("Mode damping", new NumberListParameter("Mode damping", "mode damping", m_modeDamping, Parameter.Flags.Random));
            m_parameters.Add("Friction amplitude", new NumberParameter("Friction amplitude", "friction amplitude", "", 1, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // Unlike the mode frequencies, friction frequency is drawn directly in hertz and
            // reaches the voice unmapped.
            m_parameters.Add("Friction frequency", new NumberParameter("Friction frequency", "friction frequency", "hz", 1200, 20, 20000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));
            m_parameters.Add("Friction damping", new NumberParameter("Friction damping", "friction damping", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }
        public override bool IsInfinite()
        {
            // Reports a finite sound whatever the parameters are.
            return false;
        }

        public override void Initialize()
        {
            // Rebinds to the lists the parameters hold now, so edited or loaded values are used
            // instead of the constructor defaults.
            m_modeAmplitude = ((NumberListParameter)m_parameters["Mode amplitude"]).List;
            m_modeFrequency = ((NumberListParameter)m_parameters["Mode frequency"]).List;
            m_modeDamping = ((NumberListParameter)m_parameters["Mode damping"]).List;

            // Each list is forced to exactly four entries: extras are dropped from the end and
            // missing ones are filled with random values in [0, 1). For example, a list of six
            // keeps its first four, and a list of two gains two random entries.
            while (m_modeDamping.Count > 4)
            {
                m_modeDamping.RemoveAt(m_modeDamping.Count - 1);
            }
            while (m_modeDamping.Count < 4)
            {
                m_modeDamping.Add((float)Globals.Random.NextDouble());
            }
            while (m_modeAmplitude.Count > 4)
            {
                m_modeAmplitude.RemoveAt(m_modeAmplitude.Count - 1);
            }
            while (m_modeAmplitude.Count < 4)
            {
                m_modeAmplitude.Add((float)Globals.Random.NextDouble());
            }
            while (m_modeFrequency.Count > 4)
            {
                m_modeFrequency.RemoveAt(m_modeFrequency.Count - 1);
            }
            while (m_modeFrequency.Count < 4)
            {
                m_modeFrequency.Add((float)Globals.Random.NextDouble());
            }

            // Clearing these flags re-arms the single auto-start for an unconnected trigger.
            m_time = 0;
            m_bTriggered = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex,  ref InputInstance[] inputInstances)
        {
            //
            // Check gate status and start the impact audio if we have a trigger
            //
            InputPlugState eTriggerState;
            // A false return means no value was read this sample. If the trigger plug is not
            // connected at all, one impact starts on the first Process call after Initialize.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out eTriggerState) == false)
            {
                if (m_bTriggered == false && eTriggerState == InputPlugState.NotConnected)
                {
                    m_trigger = 1;
                    m_bTriggered = true;
                    m_time = 0;
                }
            }
            // Each sample whose trigger equals 1 starts another voice, which plays alongside any
            // voices still sounding.
            if (m_trigger == 1)
            {
                //
                // Start Voice
                //
                m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
                // Milliseconds to seconds: a drawn attack of 100 ms becomes 0.1.
                m_attack = (float)((NumberParameter)m_parameters["Attack"]).GetRandomValue() * 0.001f;
                m_decay = (float)((NumberParameter)m_parameters["Decay"]).GetRandomValue() * 0.001f;
                m_maxFrequency = ((NumberParameter)m_parameters["Max frequency"]).GetRandomValue();
                m_maxDamping = ((NumberParameter)m_parameters["Max damping"]).GetRandomValue();

                // Inputs (must overwrite arguments)
                if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude))
                {
                    // A connected control input replaces the drawn value, mapped on a linear 0 to
                    // 1 scale. Inputs are read only at voice start, so later changes leave a
                    // playing voice unchanged.
                    m_amplitude = AudioUtils.InnerValueToDisplayValue(m_amplitude, NumberParameter.Scale.Linear, 0, 1);
                }
                if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_maxFrequency))
                {
                    m_maxFrequency = AudioUtils.InnerValueToDisplayValue(m_maxFrequency, NumberParameter.Scale.Linear, 0, 1);
                }
                if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_maxDamping))
                {
                    m_maxDamping = AudioUtils.InnerValueToDisplayValue(m_maxDamping, NumberParameter.Scale.Linear, 0, 1);
                }

                //
                // Find Params
                //
                m_mode1Amplitude = m_modeAmplitude[0];
                // Each mode frequency is its list value times max frequency, mapped on the wide
                // frequency scale between 20 Hz and 20 kHz; a list value of 0.8 with max frequency
                // 0.5 gives an inner value of 0.4. Damping maps linearly onto a range from 0 to
                // max damping, so a max damping of 0 makes that range 0 to 0.
                m_mode1Frequency = AudioUtils.InnerValueToDisplayValue(m_modeFrequency[0] * m_maxFrequency, NumberParameter.Scale.FrequencyWide, 20, 20000);
                m_mode1Damping = AudioUtils.InnerValueToDisplayValue(m_modeDamping[0], NumberParameter.Scale.Linear, 0, m_maxDamping);
                
                m_mode2Amplitude = m_modeAmplitude[1];
                m_mode2Frequency = AudioUtils.InnerValueToDisplayValue(m_modeFrequency[1] * m_maxFrequency, NumberParameter.Scale.FrequencyWide, 20, 20000);
                m_mode2Damping = AudioUtils.InnerValueToDisplayValue(m_modeDamping[1], NumberParameter.Scale.Linear, 0, m_maxDamping);

                m_mode3Amplitude = m_modeAmplitude[2];
                m_mode3Frequency = AudioUtils.InnerValueToDisplayValue(m_modeFrequency[2] * m_maxFrequency, NumberParameter.Scale.FrequencyWide, 20, 20000);
                m_mode3Damping = AudioUtils.InnerValueToDisplayValue(m_modeDamping[2], NumberParameter.Scale.Linear, 0, m_maxDamping);

                m_mode4Amplitude = m_modeAmplitude[3];
                m_mode4Frequency = AudioUtils.InnerValueToDisplayValue(m_modeFrequency[3] * m_maxFrequency, NumberParameter.Scale.FrequencyWide, 20, 20000);
                m_mode4Damping = AudioUtils.InnerValueToDisplayValue(m_modeDamping[3], NumberParameter.Scale.Linear, 0, m_maxDamping);

                // Friction values are drawn fresh for each voice and no input affects them.
                m_frictionAmplitude = ((NumberParameter)m_parameters["Friction amplitude"]).GetRandomValue();
                m_frictionFrequency = ((NumberParameter)m_parameters["Friction frequency"]).GetRandomValue();
                m_frictionDamping = ((NumberParameter)m_parameters["Friction damping"]).GetRandomValue();

                //
                // Initialize and start
                //

                var voice = StartVoice<ImpactVoice>();
                // When StartVoice yields null, no voice is configured, but the trigger is still
                // consumed below.
                if (voice != null)
                {
                    voice.Amplitude = m_amplitude;

                    voice.AttackDuration = m_attack;
                    voice.DecayDuration = m_decay;

                    voice.Amp1 = m_mode1Amplitude;
                    voice.Amp2 = m_mode2Amplitude;
                    voice.Amp3 = m_mode3Amplitude;
                    voice.Amp4 = m_mode4Amplitude;

                    voice.Frequency1 = m_mode1Frequency;
                    voice.Frequency2 = m_mode2Frequency;
                    voice.Frequency3 = m_mode3Frequency;
                    voice.Frequency4 = m_mode4Frequency;

                    voice.Damp1 = m_mode1Damping;
                    voice.Damp2 = m_mode2Damping;
                    voice.Damp3 = m_mode3Damping;
                    voice.Damp4 = m_mode4Damping;

                    voice.FrictionAmp = m_frictionAmplitude;
                    voice.FrictionFreq = m_frictionFrequency;
                    voice.FrictionDamp = m_frictionDamping;

                    // Must come after all fields are set, because it copies them into the DSP
                    // instance and then initializes it.
                    voice.UpdateParameter();
                }
                // Clearing the trigger stops a stale value of 1 from starting another voice on the
                // next sample when no input rewrites it.
                m_trigger = 0;
                m_bTriggered = true;
                m_isProcessing = true;
            }

            // With no voice playing, the module outputs silence and no stopped trigger, and
            // reports that it is not processing.
            if (NumberOfPlayingVoices == 0)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            bool bFinished = false;
            // Takes this sample's audio and a finished flag from the inherited Process overload.
            // The flag drives the stopped trigger output.
            float sample = Process(out bFinished);

            // Audio out
            patch.InstanceOutputs[calculationIndex, 0] = sample;

            // Trigger stopped
            if (bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 1] = 1;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0;
            }

            m_time++;
        }

        public override void Terminate()
        {
            StopAllVoices();
        }
    }

    #region Voice

    /// <summary>
    /// Holds one impact's settings and drives its own DSP impact instance. Init creates the
    /// instance, UpdateParameter pushes the public fields into it and initializes it, and Process
    /// ticks it once per call.
    /// </summary>
    public class ImpactVoice : Voice
    {
        /// <summary>
        /// Null until Init runs, yet UpdateParameter, IsDone and Process all dereference it.
        /// </summary>
        private GameSynth.DSP.Impact m_impact;

        /// <summary>
        /// Staging values that reach the DSP only when UpdateParameter is called.
        /// </summary>
        public float Amplitude = 1.0f;
        public float AttackDuration;
        public float DecayDuration;

        public float Amp1;
        public float Frequency1;
        public float Damp1;

        public float Amp2;
        public float Frequency2;
        public float Damp2;

        public float Amp3;
        public float Frequency3;
        public float Damp3;

        public float Amp4;
        public float Frequency4;
        public float Damp4;

        public float FrictionAmp;
        public float FrictionFreq;
        public float FrictionDamp;

        public void UpdateParameter()
        {
            m_impact.Amplitude = Amplitude;

            m_impact.AttackDuration = AttackDuration;
            m_impact.DecayDuration = DecayDuration;

            m_impact.Amp1 = Amp1;
            m_impact.Amp2 = Amp2;
            m_impact.Amp3 = Amp3;
            m_impact.Amp4 = Amp4;

            m_impact.Frequency1 = Frequency1;
            m_impact.Frequency2 = Frequency2;
            m_impact.Frequency3 = Frequency3;
            m_impact.Frequency4 = Frequency4;

            m_impact.Damp1 = Damp1;
            m_impact.Damp2 = Damp2;
            m_impact.Damp3 = Damp3;
            m_impact.Damp4 = Damp4;

            m_impact.FrictionAmp = FrictionAmp;
            m_impact.FrictionDamp = FrictionDamp;
            m_impact.FrictionFreq = FrictionFreq;

            // Called last, so the DSP impact initializes with the values just copied.
            m_impact.Initialize();
        }

        public override void Init()
        {
            m_impact = new GameSynth.DSP.Impact();
        }

        public override void Terminate()
        {
        }

        public override bool IsDone()
        {
            return m_impact.IsDone;
        }

        public override float Process()
        {
            return m_impact.Tick();
        }
    }

    #endregion
}
