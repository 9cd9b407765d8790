/*
 * Control-signal module that plays a drawn envelope curve once per start and reports when it ends.
 * Initialize builds an EnvelopeModel from the Envelope, Variation, Duration and Looping
 * parameters. Process is then called once per sample and starts playback on a trigger input of
 * exactly 1.0, or on its first call when nothing is wired to the trigger. Each sample writes the
 * curve value to output column 0 and a one-sample end pulse to column 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.ControlGenerator)]
    public class Envelope : Module
    {
        /// <summary>
        /// Built anew by each Initialize; null until the first call, which IsInfinite checks.
        /// </summary>
        private EnvelopeModel m_envelope;
        /// <summary>
        /// Set once playback starts. With no trigger wire it stays true, so the envelope starts
        /// only once.
        /// </summary>
        private bool m_bTriggered;
        private float m_trigger;
        /// <summary>
        /// Envelope length in samples, compared with m_index to time the end pulse.
        /// </summary>
        private uint m_durationInSamples;
        private uint m_index;
        /// <summary>
        /// Together with m_bTriggered this gates all output in Process.
        /// </summary>
        private bool m_bFinished = true;

        public Envelope()
        {
            m_name = "Envelope";
            m_size = Envelope.DEFAULT_SIZE;
            // Widens the default 150-unit box to 160.
            m_size.Width += 10;
            m_bIsDurationModifier = true;

            // triggers
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f)));

            // control values
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            // Process reads input 0 for trigger and writes InstanceOutputs columns 0 and 1 for
            // output and stopped, following the order the plugs are added here.
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

            m_parameters.Add("Envelope", new EnvelopeParameter("Envelope", "Envelope", EnvelopeParameter.EnvelopeType.FreeDrawing, Parameter.NoFlags));
            m_parameters.Add("Looping", new BooleanParameter("Looping", "Determines if the envelope is looping", false, Parameter.NoFlags));
            m_parameters.Add("Variation", new NumberParameter("Variation", "Variation", "%", 0, 0, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 1, 0.01f, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));

            m_bitmap = global::GameSynth.Properties.Resources.GSMI_Envelope;

            // Must follow the parameter additions, since it snapshots the Variation and Duration
            // numbers into random-range data and builds the sorted name list used by export.
            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            if (m_envelope == null)
            {
                return false;
            }

            return (bool)m_parameters["Looping"].Value;
        }

        public override void Initialize()
        {
            // maybe modify points if Variation is set
            float variation = (float)(m_parameters["Variation"] as NumberParameter).GetRandomValue() * Globals.Patch.RandomPlay / 100.0f; // variation is a % so divide by 100

            List<PointF> pointList = (List<PointF>)m_parameters["Envelope"].Value;

            m_envelope = new EnvelopeModel();

            // Variation is the rolled percentage times Globals.Patch.RandomPlay / 100. For
            // example, Variation 50 with RandomPlay 100 gives 50, which is handed on as 0.5. Zero
            // keeps the drawn points unchanged.
            if (variation == 0.0f)
            {
                m_envelope.Points = pointList.ToArray();
            }
            else
            {
                m_envelope.Points = EnvelopeUtils.CreateVariation(pointList, ref Globals.Random, (variation / 100.0f)).ToArray();
            }

            m_envelope.Mode = EnvelopeModel.EnvelopeMode.MultiSegment;

            // get random duration value
            m_envelope.Duration = (float)(m_parameters["Duration"] as NumberParameter).GetRandomValue() * 1000;
            m_envelope.Looping = (bool)m_parameters["Looping"].Value;

            // Duration is held in milliseconds, the rolled seconds value times 1000.
            m_envelope.Initialize(m_envelope.Points, m_envelope.Duration);

            // Converts back to samples: 0.5 s gives 500 ms, which at 48000 Hz is 24000 samples.
            m_durationInSamples = (uint)(m_envelope.Duration / 1000.0f * Globals.Settings.SampleRate);

            m_bTriggered = false;
            m_index = 0;
            m_bFinished = false;

            // After a reset the module is idle and outputs nothing until Process sees a start
            // condition.
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState inputState;
            // A connected input restarts only on exactly 1.0. A source that is not processing or
            // yields NaN leaves the current playback running as it is.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out inputState))
            {
                if (m_trigger == 1.0f)
                {
                    // Initialize rolls new random duration and variation values, so each retrigger
                    // can differ. The flags are set after it because Initialize clears them.
                    Initialize(); // reset me
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            }
            else if (inputState == InputPlugState.NotConnected && m_bTriggered == false)
            {
                // no trigger so just go
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false; // unless looping this will be set true at the end
                m_isProcessing = true;
            }

            // While idle or finished, both outputs read 0 and the module reports itself as not
            // processing.
            if (m_bTriggered == false || m_bFinished == true)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
                return; // we are not processing at the moment or indeed ever?
            }

            float output = m_envelope.Tick();
            patch.InstanceOutputs[calculationIndex, 0] = output;

            // check for sound ending
            if (m_durationInSamples != 0 && m_index == m_durationInSamples && m_envelope.Looping == false)
            {
                // The pulse is raised on the call where m_index equals m_durationInSamples, which
                // is the (duration + 1)th tick. For example, 24000 samples pulse on the 24001st
                // call, and the next call outputs zeros. Looping envelopes and a zero sample count
                // never reach this.
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
            }

            ++m_index;
        }

        public override void Terminate()
        {
            //nop
        }
    }
}
