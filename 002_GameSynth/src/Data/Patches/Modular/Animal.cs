/*
 * Wraps a MonstrousVoice as a triggerable audio generator with a trigger plug, five control plugs,
 * an audio output and a stopped output. The constructor registers the plugs and the randomisable
 * parameters. Initialize draws a value from each parameter, turns the drawn duration into a sample
 * count and builds a fresh voice from those values. Process runs once per sample: it starts
 * playback on a trigger of exactly 1.0, or once by itself when the trigger plug is unconnected,
 * then lets connected plugs override the drawn values, ticks the voice and counts samples until
 * the duration is reached. A count of zero samples means the sound never finishes, which
 * IsInfinite reports.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;

using System.Windows.Forms;

using GameSynth;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class Animal : Module
    {
        public Animal() : base()
        {
            m_name = "Animal";

            m_bIsDurationModifier = true;

            m_size = DEFAULT_SIZE;
            // Input anchors are spaced in 1/7 steps along x at y = 0, so the six inputs are evenly
            // spread; the two outputs sit at x = 0.33 and 0.66 with y = 1.
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.14285715f, 0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.2857143f, 0f)));
            m_inputDefs.Add("modulation", new ModulePlug("modulation", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.42857143f, 0f)));
            m_inputDefs.Add("glottis", new ModulePlug("glottis", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5714286f, 0f)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.71428573f, 0f)));
            m_inputDefs.Add("airflow", new ModulePlug("airflow", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.85714287f, 0f)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1f)));



            // The options come from MonstrousVoice.MONSTER_NAMES, and Initialize casts the drawn
            // index straight to MonstrousVoice.Monster, so that name list and the enum must stay
            // in the same order.
            m_parameters.Add("Animals", new EnumParameter("Animals", "animals", "", 6, GameSynth.DSP.MonstrousVoice.MONSTER_NAMES, Parameter.Flags.Random));
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Modulation", new NumberParameter("Modulation", "modulation", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Glottis", new NumberParameter("Glottis", "glottis", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Pitch", new NumberParameter("Pitch", "pitch", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Airflow", new NumberParameter("Airflow", "airflow", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Cavity size", new NumberParameter("Cavity size", "cavity size", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Nostril", new NumberParameter("Nostril", "nostril", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Oral", new NumberParameter("Oral", "oral", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Throat", new NumberParameter("Throat", "throat", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Chest", new NumberParameter("Chest", "chest", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // Duration defaults to 0 on a scale that allows infinity; 0 seconds becomes 0 samples
            // in Initialize, which IsInfinite treats as endless.
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0f, 0f, 60f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

            m_bitmap = GameSynth.Properties.Resources.GSMI_Monstrous;
            CreateParameterNameList();
        }


        public override Boolean IsProcessing()
        {
            return m_isProcessing;
        }

        public override Boolean IsInfinite()
        {
            return (m_durationInSamples == 0);
        }

        /// <summary>
        /// Takes a value from each parameter through GetRandomValue, rebuilds the voice and clears
        /// all three playback flags; Process sets the flags again straight after calling this on a
        /// trigger.
        /// </summary>
        public override void Initialize()
        {
            m_monster = (GameSynth.DSP.MonstrousVoice.Monster)((EnumParameter)m_parameters["Animals"]).GetRandomValueIndex();
            m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_modulation = ((NumberParameter)m_parameters["Modulation"]).GetRandomValue();
            m_glottis = ((NumberParameter)m_parameters["Glottis"]).GetRandomValue();
            m_pitch = ((NumberParameter)m_parameters["Pitch"]).GetRandomValue();
            m_airflow = ((NumberParameter)m_parameters["Airflow"]).GetRandomValue();
            m_cavitySize = ((NumberParameter)m_parameters["Cavity size"]).GetRandomValue();
            m_nostril = ((NumberParameter)m_parameters["Nostril"]).GetRandomValue();
            m_oral = ((NumberParameter)m_parameters["Oral"]).GetRandomValue();
            m_throat = ((NumberParameter)m_parameters["Throat"]).GetRandomValue();
            m_chest = ((NumberParameter)m_parameters["Chest"]).GetRandomValue();

            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            m_index = 0;
            // Adding 0.5 before truncating rounds to the nearest sample. For example, 0.00002 s at
            // 44100 Hz gives 0.882 + 0.5 = 1.382, so 1 sample; plain truncation would give 0,
            // which would make the sound infinite.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate + 0.5f);

            // A new MonstrousVoice replaces the previous one, so none of the last sound's voice
            // state is reused. Every property is assigned before its Initialize call.
            m_monstrous = new MonstrousVoice();
            m_monstrous.MonsterType = m_monster;

            m_monstrous.Amplitude = m_amplitude;
            m_monstrous.Modulation = m_modulation;
            m_monstrous.Glottis = m_glottis;
            m_monstrous.Pitch = m_pitch;
            m_monstrous.Airflow = m_airflow;
            m_monstrous.CavitySize = m_cavitySize;
            m_monstrous.Nostril = m_nostril;
            m_monstrous.Oral = m_oral;
            m_monstrous.Throat = m_throat;
            m_monstrous.Chest = m_chest;
            m_monstrous.Initialize();

            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        /// <summary>
        /// Slot 0 of this instance's row in InstanceOutputs carries audio and slot 1 carries the
        /// stopped flag.
        /// </summary>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState state;
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                // Only an exact 1.0 starts a sound. Initialize resets the flags to false, so they
                // have to be set after it returns; m_trigger is then cleared.
                if (m_trigger == 1.0f)
                {
                    Initialize();

                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0;
                }
            }
            else
            {
                // With no trigger cable, the sound starts on its own on the first call and not
                // again. It uses the values from the last Initialize and only rewinds the sample
                // counter.
                if (state == InputPlugState.NotConnected)
                {
                    if (!m_bTriggered)
                    {
                        m_bTriggered = true;

                        m_index = 0;
                        m_bFinished = false;
                        m_isProcessing = true;
                    }
                }
            }

            // When idle or finished, the module writes silence and a zero stopped flag and reports
            // that it is not processing.
            if (!m_bTriggered || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            // Connected control plugs are read into the fields themselves and clamped to 0..1.
            // Cavity size, nostril, oral, throat and chest have no plugs and keep their drawn
            // values.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude))
                m_amplitude = MathUtils.Clamp(m_amplitude, 0.0f, 1.0f);

            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_modulation))
                m_modulation = MathUtils.Clamp(m_modulation, 0.0f, 1.0f);

            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_glottis))
                m_glottis = MathUtils.Clamp(m_glottis, 0.0f, 1.0f);

            if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_pitch))
                m_pitch = MathUtils.Clamp(m_pitch, 0.0f, 1.0f);

            if (GetInputPlugValue(ref patch, 5, ref inputInstances, ref m_airflow))
                m_airflow = MathUtils.Clamp(m_airflow, 0.0f, 1.0f);


            // All ten properties are pushed to the voice on every sample, so plug changes reach
            // the next Tick.
            m_monstrous.Amplitude = m_amplitude;
            m_monstrous.Modulation = m_modulation;
            m_monstrous.Glottis = m_glottis;
            m_monstrous.Pitch = m_pitch;
            m_monstrous.Airflow = m_airflow;
            m_monstrous.CavitySize = m_cavitySize;
            m_monstrous.Nostril = m_nostril;
            m_monstrous.Oral = m_oral;
            m_monstrous.Throat = m_throat;
            m_monstrous.Chest = m_chest;

            patch.InstanceOutputs[calculationIndex, 0] = m_monstrous.Tick();

            // m_index is compared before it is incremented. With a count of 96000, the stopped
            // flag is 1 on the 96001st processed sample; from then on m_bFinished keeps every call
            // silent until the next trigger.
            if ((m_durationInSamples != 0) && m_index == m_durationInSamples)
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


        private bool m_bTriggered;
        /// <summary>
        /// Replaced by a new instance in every Initialize.
        /// </summary>
        private MonstrousVoice m_monstrous = new MonstrousVoice();
        private float m_trigger;
        private uint m_index;
        private uint m_durationInSamples;
        private MonstrousVoice.Monster m_monster;
        private float m_amplitude;
        private float m_modulation;
        private float m_glottis;
        private float m_pitch;
        private float m_airflow;
        private float m_cavitySize;
        private float m_nostril;
        private float m_oral;
        private float m_throat;
        private float m_chest;
        private float m_duration;
        /// <summary>
        /// Starts true and m_bTriggered starts false, so Process outputs silence until playback is
        /// started.
        /// </summary>
        private bool m_bFinished = true;

    }
}
