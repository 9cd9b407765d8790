/*
 * Produces a creature rumble by multiplying a DSP Rumble generator's output by a drawn envelope,
 * one sample per Process call. Initialize draws the pitch, amplitude, guttural amount, duration
 * and an optional envelope variation, builds a fresh generator and envelope from them, and leaves
 * the module idle. Process starts on a trigger of 1.0, which reinitializes everything, or on its
 * own when the trigger plug is unconnected. Control plugs then write clamped values straight into
 * the generator. Without looping, the stopped output pulses once when the sample counter reaches
 * the envelope duration; with looping, the module never finishes.
 */
using System;
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular {

    /// <summary>
    /// A modular synth module that emulates the rumble of a creature
    /// </summary>
    class Rumble : Module {
        /// <summary>
        /// Lower bound of the Duration parameter, in seconds.
        /// </summary>
        private const float MIN_DUR = 0.01f;

        private GameSynth.DSP.Rumble m_Rumble;
        float m_masterVolume;
        float m_pitch;

        bool m_bTriggered = false;
        float m_trigger;
        uint m_index;
        uint m_durationInSamples;
        bool m_isLoop;
        EnvelopeModel m_envelope;
        bool m_bFinished = true;

        public Rumble()
        {   
            m_name = "Rumble";
            m_bitmap = Resources.GSMI_Creature;
            m_size = DEFAULT_SIZE;
            m_size.Width += 10;
            m_bIsDurationModifier = true;

            m_inputDefs.Add("trigger", new ModulePlug("trigger",
               ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.2f, 0.0f)));
            m_inputDefs.Add("Amplitude", new ModulePlug("Amplitude",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.4f, 0.0f)));
            m_inputDefs.Add("Pitch", new ModulePlug("Pitch",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.6f, 0.0f)));
            m_inputDefs.Add("Guttural ", new ModulePlug("Guttural ",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.8f, 0.0f)));

            m_outputDefs.Add("output", new ModulePlug("output",
                ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped",
                ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.66f, 1.0f)));

            m_parameters.Add("Envelope", new EnvelopeParameter("Envelope", "Envelope", EnvelopeParameter.EnvelopeType.FreeDrawing));
            m_parameters.Add("Looping", new BooleanParameter("Looping", "Determines if the envelope is looping", false));
            m_parameters.Add("Variation", new NumberParameter("Variation", "Variation", "%", 
                0.0f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 
                1.0f, MIN_DUR, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "",
                1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Pitch", new NumberParameter("Pitch", "Pitch", "Hz",
                50, 20.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
            m_parameters.Add("Guttural", new NumberParameter("Guttural", "Guttural", "",
                0.5f, 0.000f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp05Center, Parameter.Flags.Random));

            CreateParameterNameList();

        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }
        public override bool IsInfinite()
        {
            // Reports endless playback only when the envelope loops.
            return m_isLoop;
        }

        /// <summary>
        /// Prepares the module for initial execution
        /// </summary>
        public override void Initialize()
        {
            // Envelope
            float variation = (float)((NumberParameter)m_parameters["Variation"]).GetRandomValue() * Globals.Patch.RandomPlay / 100.0f;
            // The Envelope parameter's value is the list of drawn points.
            var pointsList = (System.Collections.Generic.List<System.Drawing.PointF>)m_parameters["Envelope"].Value;
            m_envelope = new EnvelopeModel();
            // Variation is a percentage scaled by the patch's RandomPlay and divided by 100 twice.
            // Variation 50 with RandomPlay 1 gives 0.5 here, and 0.005 is passed to
            // CreateVariation. At 0, the drawn points are used unchanged.
            if (variation == 0.0f) {
                m_envelope.Points = pointsList.ToArray();
            } else {
                m_envelope.Points = EnvelopeUtils.CreateVariation(pointsList, ref Globals.Random, variation / 100.0f).ToArray();
            }
            m_envelope.Mode = EnvelopeModel.EnvelopeMode.MultiSegment;
            // Seconds become milliseconds for the envelope, and m_durationInSamples converts them
            // back: 1 s is 1000 ms, which is 48000 samples at 48000 Hz.
            m_envelope.Duration = (float)((NumberParameter)m_parameters["Duration"]).GetRandomValue() * 1000.0f;
            // The looping flag is also kept in m_isLoop, which IsInfinite reports.
            m_envelope.Looping = m_isLoop = (bool)m_parameters["Looping"].Value;
            m_envelope.Initialize(m_envelope.Points, m_envelope.Duration);
            m_durationInSamples = (uint)(m_envelope.Duration/1000.0f* Globals.Settings.SampleRate);

            m_bTriggered = false;
            m_index = 0;
            m_bFinished = false;

            m_pitch = ((NumberParameter)m_parameters["Pitch"]).GetRandomValue();
            m_masterVolume = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            float guttural = (float)((NumberParameter)m_parameters["Guttural"]).GetRandomValue();

            // A new generator is built on every Initialize, so plug values written into it by
            // Process last only until the next trigger.
            m_Rumble = new GameSynth.DSP.Rumble(m_pitch, m_masterVolume, guttural);

            // These resets also clear m_trigger, so a trigger that called Initialize does not
            // leave 1.0 stored.
            m_index = 0;
            m_trigger = 0.0f;
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        /// <summary>
        /// The function that performs the DSP
        /// </summary>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState state;
            // A trigger of exactly 1.0 reinitializes everything. Initialize clears the flags, so
            // they are set again right after the call.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state)) {
                if (m_trigger == 1.0) {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                }
            } else if (state == InputPlugState.NotConnected && m_bTriggered == false) {
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }
            /*
             * Check the flags, we don't want to run any of these behaviours unless we're
             * supposed to at this particular time.
             */

            if (m_bTriggered && m_bFinished == false) {
                // value is shared by the three plugs. Each plug that yields a value is clamped to
                // 0..1 by Limit and stored in the generator, where it stays for later samples.
                float value = 0.0f;

                if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref value))
                    m_Rumble.Volume = Limit(value);

                if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref value)) 
                    m_Rumble.NormalizedPitch = Limit(value);
                
                if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref value))
                    m_Rumble.Guttural = Limit(value);

                // The generator output, whose volume already holds the amplitude, is shaped by
                // the envelope.
                float returnValue = m_Rumble.Tick() * m_envelope.Tick();
                patch.InstanceOutputs[calculationIndex, 0] = returnValue;

                // The stopped pulse is sent only for a non-looping envelope, on the sample whose
                // index equals the duration in samples; a looping envelope keeps playing.
                if (m_durationInSamples != 0 && m_index == m_durationInSamples && m_envelope.Looping == false) {
                    m_bFinished = true;
                    patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
                } else {
                    patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                }
                m_index++;
            } else {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
            }
        }

        /// <summary>
        /// Tidies up the module
        /// </summary>
        public override void Terminate()
        {
            // Releases the generator, so Initialize must run before Process is called again.
            m_Rumble = null;
        }

        /// <summary>
        /// Clamps to 0..1: -0.2 gives 0 and 1.3 gives 1.
        /// </summary>
        float Limit(float val) {
            return Math.Min(Math.Max(val, 0.0f), 1.0f);
        }
    }
}
