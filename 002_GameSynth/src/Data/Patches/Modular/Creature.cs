/*
 * Monophonic generator module wrapping a Creature model. Initialize rolls amplitude, pitch,
 * vibrato, constriction and duration from the parameters, builds a new model with a chunk count
 * derived from Vocalization, and caches the parameter ranges used to map plug inputs. Process
 * starts a note on a trigger, or once by itself when the trigger plug is unconnected. Each sample
 * it then applies plug overrides, ticks the model, and counts samples so that a finite duration
 * can raise the stopped output. A Duration of zero gives a sound that never raises stopped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Creature : Module
    {
        private GameSynth.Data.Patches.Creature.Creature m_creature = new GameSynth.Data.Patches.Creature.Creature();

        /// <summary>
        /// Parameter ranges cached by Initialize, so Process can map plug values without looking
        /// the parameters up on every sample.
        /// </summary>
        private float m_minAmp;
        private float m_maxAmp;

        private float m_minPitch;
        private float m_maxPitch;

        private float m_minPosition;
        private float m_maxPosition;

        private float m_duration;

        /// <summary>
        /// m_amp and m_pitch are rolled in Initialize. All three values can be replaced on each
        /// sample by a connected plug.
        /// </summary>
        private float m_amp = 1.0f;
        private float m_pitch = 220.0f;
        private float m_position = 0.5f;

        /// <summary>
        /// Together with m_bTriggered this gates Process: output stays silent unless the module is
        /// triggered and not finished.
        /// </summary>
        private bool m_bFinished = true;

        private bool m_bTriggered;
        private float m_trigger;
        private uint m_index;
        /// <summary>
        /// Zero means the sound has no end; see IsInfinite and the stopped check in Process.
        /// </summary>
        private uint m_durationInSamples;

        public Creature()
            : base()
        {
            m_name = "Creature";
            m_size = DEFAULT_SIZE;
            m_size.Width += 10;
            m_bIsDurationModifier = true;

            m_bitmap = GameSynth.Properties.Resources.GSMI_Creature;

            // Inputs sit at fifths across the top edge. Process reads them by position, 0 to 3, in
            // the order they are added here.
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(1.0f / 5.0f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(2.0f / 5.0f, 0.0f)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(3.0f / 5.0f, 0.0f)));
            m_inputDefs.Add("constriction position", new ModulePlug("constriction position", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(4.0f / 5.0f, 0.0f)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.66f, 1.0f)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Oscillator amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Frequency", new NumberParameter("Frequency", "Oscillator frequency", "Hz", 100.0f, 0.01f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));

            // Vocalization is an integer from 1 to 100 that sets the model's chunk count in
            // Initialize.
            m_parameters.Add("Vocalization", new NumberParameter("Vocalization", "Vocalization", "", 1.0f, 1.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Vibrato Depth", new NumberParameter("Vibrato Depth", "Vibrato Depth", "%", 5.0f, 0.0f, 50.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp10Center, Parameter.Flags.Random));
            m_parameters.Add("Vibrato Rate", new NumberParameter("Vibrato Rate", "Vibrato Rate", "Hz", 6.0f, 0.01f, 50.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp10Center, Parameter.Flags.Random));

            m_parameters.Add("Constriction Amount", new NumberParameter("Constriction Amount", "Constriction Amount", "%", 50.0f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Constriction Position", new NumberParameter("Constriction Position", "Constriction Position", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            // The default is 0 seconds, which Initialize turns into zero samples and so an endless
            // sound.
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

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
            m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_pitch = ((NumberParameter)m_parameters["Frequency"]).GetRandomValue();

            // Vocalization is truncated to an unsigned integer. The percentage values below are
            // divided by 100 before they reach the model.
            uint voc = (uint)((NumberParameter)m_parameters["Vocalization"]).GetRandomValue();
            float vibDepth = (float)((NumberParameter)m_parameters["Vibrato Depth"]).GetRandomValue();
            float vibRate = (float)((NumberParameter)m_parameters["Vibrato Rate"]).GetRandomValue();
            float constAmount = (float)((NumberParameter)m_parameters["Constriction Amount"]).GetRandomValue();
            float constPos = (float)((NumberParameter)m_parameters["Constriction Position"]).GetRandomValue();

            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();

            m_minAmp = ((NumberParameter)m_parameters["Amplitude"]).m_minValue;
            m_maxAmp = ((NumberParameter)m_parameters["Amplitude"]).m_maxValue;

            m_minPitch = ((NumberParameter)m_parameters["Frequency"]).m_minValue;
            m_maxPitch = ((NumberParameter)m_parameters["Frequency"]).m_maxValue;

            m_minPosition = ((NumberParameter)m_parameters["Constriction Position"]).m_minValue;
            m_maxPosition = ((NumberParameter)m_parameters["Constriction Position"]).m_maxValue;

            // Vocalization 1 keeps this fixed chunk count. Any other value gives 40000 chunks per
            // step; for example, 3 gives 120000.
            int numChunks = 98778;

            if (voc != 1)
                numChunks = (int)voc * 40000;

            // A new model is built on every Initialize, so each trigger starts from fresh model
            // state.
            m_creature = new GameSynth.Data.Patches.Creature.Creature();
            m_creature.Init((uint)numChunks);

            m_creature.SetGlottisVibratoAmount(vibDepth / 100.0f);
            m_creature.SetGlottisVibratoFrequency(vibRate);

            m_creature.voc_constriction_amount_set(constAmount / 100.0f);
            m_creature.voc_constriction_position_set(constPos);

            // Seconds times sample rate, truncated. For example, 0.5 s at 44100 Hz gives 22050
            // samples.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);
            m_index = 0;

            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState state;
            // A trigger value of exactly 1.0 re-runs Initialize, which re-rolls everything and
            // rebuilds the model, and then restarts the note. Initialize clears the flags, so they
            // are set again afterwards.
            if (this.GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                if (m_trigger == 1.0f)
                {
                    Initialize();
                    m_creature.voc_note_off(100);
                    m_creature.voc_note_on(m_pitch, 100);
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            }
            else if (state == Module.InputPlugState.NotConnected && m_bTriggered == false)
            {
                // With no trigger plug connected, the note starts once on the first sample. It
                // uses the model from the last Initialize rather than re-rolling.
                m_bTriggered = true;
                m_creature.voc_note_on(m_pitch, 100);
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }
            // If the module is not yet triggered, or is past the end of a finite duration, both
            // outputs are zero and processing stops.
            if (m_bTriggered == false || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
                return;
            }

            // Connected plugs override amplitude, pitch and constriction position, mapped into the
            // ranges cached by Initialize.
            if (this.GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
                m_amp = this.MapInputValue(m_amp, m_minAmp, m_maxAmp);

            if (this.GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_pitch))
                m_pitch = this.MapInputValue(m_pitch, m_minPitch, m_maxPitch);

            if (this.GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_position))
                m_position = this.MapInputValue(m_position, m_minPosition, m_maxPosition);

            // Pitch and position are pushed into the model on every sample, so plug changes take
            // effect immediately.
            m_creature.SetGlottisPitch(m_pitch);
            m_creature.voc_constriction_position_set(m_position);

            // The model's sample is scaled by m_amp.
            float normalisedAmplitude = m_creature.Tick(0.5f);
            float output = normalisedAmplitude * m_amp;

            patch.InstanceOutputs[calculationIndex, 0] = output;
            // For a finite duration, the sample whose index equals the length still outputs audio
            // and also raises stopped. The next call returns silence. With 22050 samples, this
            // happens on the 22051st call.
            if (m_durationInSamples > 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

            m_index++;
        }

        /// <summary>
        /// Drops the model. Initialize must build a new one before Process can run again.
        /// </summary>
        public override void Terminate()
        {
            m_creature = null;
        }
    }
}
