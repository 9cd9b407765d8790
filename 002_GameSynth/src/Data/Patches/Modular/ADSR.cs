/*
 * Produces a control envelope of attack, decay, sustain and release segments and raises a
 * one-sample "stopped" trigger when it ends. Initialize draws the segment times and sustain level
 * from the parameters and builds an EnvelopeModel. It also computes the total length in samples.
 * Process starts the envelope on a trigger of value 1. If the trigger plug is unconnected, Process
 * starts it on the first call instead. It then ticks the model once per call and counts samples
 * until the length is reached. Initialize must run before a started module is processed, because
 * Process ticks m_envelope.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.ControlGenerator)]
    public class ADSR : Module
    {
        public ADSR()
        {
            m_name = "ADSR";
            m_size = Module.DEFAULT_SIZE;
            m_bIsDurationModifier = true;

            // inputs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0f)));

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1f)));

            // parameters
            m_parameters.Add("Envelope", new EnvelopeParameter("Envelope", "Envelope", EnvelopeParameter.EnvelopeType.ADSR, EnvelopeParameter.Flags.ReadOnly));
            // Each segment time is in seconds, with a range of 0.01 to 10 (sustain up to 60).
            // Initialize draws a random value from each of these parameters rather than reading
            // the displayed envelope, which only shows the default shape.
            m_parameters.Add("Attack time", new NumberParameter("Attack time", "Duration of attack segment", "s", 0.1f, 0.01f, 10, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, NumberParameter.Flags.Random));
            m_parameters.Add("Decay time", new NumberParameter("Decay time", "Duration of decay segment", "s", 0.1f, 0.01f, 10, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, NumberParameter.Flags.Random));
            m_parameters.Add("Sustain time", new NumberParameter("Sustain time", "Duration of sustain segment", "s", 0.7f, 0.01f, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, NumberParameter.Flags.Random));
            m_parameters.Add("Sustain level", new NumberParameter("Sustain level", "Level of sustain segment", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, NumberParameter.Flags.Random));
            m_parameters.Add("Release time", new NumberParameter("Release time", "Duration of release segment", "s", 0.1f, 0.01f, 10, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, NumberParameter.Flags.Random));
            m_parameters.Add("Looping", new BooleanParameter("Looping", "Determines if the envelope is looping", false, Parameter.NoFlags));

            // init adsr points
            ((EnvelopeParameter)m_parameters["Envelope"]).Envelope = new List<PointF>(EnvelopeUtils.GetADSRPoints(0.1f, 0.1f, 0.7f, 0.5f, 0.1f));

            m_bitmap = Resources.GSMI_ADSR;

            // create parameter name list
            CreateParameterNameList();
        }

        /// <summary>
        /// This is true from a start or trigger until the sample after the envelope finishes. A
        /// looping envelope never finishes, so it stays true.
        /// </summary>
        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        /// <summary>
        /// Before Initialize has built m_envelope there is nothing to loop, hence false. After
        /// that, the Looping parameter alone decides.
        /// </summary>
        public override bool IsInfinite()
        {
            // A envelopes are never infinite but can be
            // when looping mode is set.
            if (m_envelope == null)
                return false;

            return (bool)m_parameters["Looping"].Value;
        }

        //--------------------------------------------------------------------------------

        public override void Initialize()
        {
            // A new model is built from freshly drawn values on every call, including each
            // retrigger from Process, so successive notes can differ in shape and length.
            m_envelope = new EnvelopeModel();

            float attack = (float)((NumberParameter)m_parameters["Attack time"]).GetRandomValue();
            float decay = (float)((NumberParameter)m_parameters["Decay time"]).GetRandomValue();
            float sustain = (float)((NumberParameter)m_parameters["Sustain time"]).GetRandomValue();
            float sustainLevel = (float)((NumberParameter)m_parameters["Sustain level"]).GetRandomValue();
            float release = (float)((NumberParameter)m_parameters["Release time"]).GetRandomValue();

            m_envelope.Points = EnvelopeUtils.GetADSRPoints(attack, decay, sustain, sustainLevel, release);
            // Example: attack 0.1, decay 0.1, sustain 0.7 and release 0.1 give a total of 1.0 s.
            float duration = attack + decay + sustain + release;
            m_envelope.Mode = EnvelopeModel.EnvelopeMode.MultiSegment;
            // The model takes the length in milliseconds (1.0 s becomes 1000), while the finish
            // check in Process works in samples. Both come from the same total.
            m_envelope.Duration = duration * 1000.0f;
            m_envelope.Looping = (bool)m_parameters["Looping"].Value;
            m_envelope.Initialize(m_envelope.Points, m_envelope.Duration);

            // At 48000 Hz, a 1.0 s envelope gives 48000 samples. The cast truncates any fractional
            // sample.
            m_durationInSamples = (uint)(duration * Globals.Settings.SampleRate);

            // The module is left idle here. Process starts it on the first trigger or, with the
            // trigger plug unconnected, on its first call.
            m_bTriggered = false;
            m_index = 0;
            m_bFinished = false;
            m_isProcessing = false;
        }

        //--------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // trigger input plug
            Module.InputPlugState state;
            // The plug value is read into m_trigger. Only a value of exactly 1 restarts the
            // envelope.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                if (m_trigger == 1)
                {
                    // Initialize has to run before the flags below are set, because it clears them
                    // and resets m_index to 0. Reversing the order would leave the module idle.
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    // The stored trigger is cleared after use so the same value is not taken as a
                    // new trigger.
                    m_trigger = 0;
                }
            }
            else
            {
                // No input plug -> Start the envelope and let it play once. Nothing will happen once
                // the first cycle achieved.
                if (state == InputPlugState.NotConnected)
                {
                    // Without a trigger the envelope starts only once. After it finishes,
                    // m_bTriggered stays true, so it never restarts.
                    if (m_bTriggered == false)
                    {
                        m_bTriggered = true;
                        m_index = 0;
                        m_bFinished = false;
                        m_isProcessing = true;
                    }
                }
            }

            // Both outputs are 0 while idle, and the module reports that it is not processing.
            if (m_bTriggered == false || m_bFinished == true)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            // m_envelope.Tick advances the model one sample and returns the current envelope
            // level.
            float output = m_envelope.Tick();

            patch.InstanceOutputs[calculationIndex, 0] = output;

            // Mark as finished (stopped) if it's valid to do so.
            if (m_durationInSamples != 0 &&
                m_index == m_durationInSamples &&
                m_envelope.Looping == false)
            {
                // The envelope finishes on the sample whose index equals the length, for example
                // index 48000 for 1 s at 48000 Hz. The stopped plug is 1 for that one sample, and
                // later calls take the idle branch. A looping or zero-length envelope never
                // finishes here.
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0;
            }

            m_index++;
        }

        //--------------------------------------------------------------------------------

        public override void Terminate()
        {
            // nothing to do
        }

        //--------------------------------------------------------------------------------

        private EnvelopeModel m_envelope = null;
        private bool m_bTriggered = false;
        /// <summary>
        /// This starts as true, so Process outputs zeros until the module is started.
        /// </summary>
        private bool m_bFinished = true;
        private float m_trigger = 0;
        /// <summary>
        /// This is the envelope length in samples, set by Initialize. A value of 0 disables the
        /// finish check.
        /// </summary>
        private uint m_durationInSamples = 0;
        /// <summary>
        /// This counts the samples processed since the last start and is compared against
        /// m_durationInSamples.
        /// </summary>
        private uint m_index = 0;
    }
}
