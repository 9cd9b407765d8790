/*
 * Polyphonic mass-spring generator driven by an impulse. Every trigger draws a random amplitude,
 * duration, damping, stiffness, force and mass and hands them to a new SpringVoice. Process mixes
 * the playing voices, scales the mix by a fixed 0.75 and raises the stopped output when a voice
 * finishes. With the trigger unconnected, the module fires once by itself after each Initialize.
 * It never reports an infinite duration, because each voice ends after its drawn length.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    class Spring : PolyphonicModule
    {
        float m_trigger = 0.0f;
        uint m_time;
        bool m_bTriggered = false;

        float m_duration = 0.2f;
        float m_minDuration = 0.2f;
        float m_maxDuration = 0.2f;

        /// <summary>
        /// Fixed output gain applied on top of each voice's own random amplitude; for example, an
        /// Amplitude of 0.5 gives an overall scale of 0.375.
        /// </summary>
        float m_amp = 0.75f;

        public Spring()
        {
            m_name = "Spring";

            m_size = Module.DEFAULT_SIZE;
            m_bIsDurationModifier = true;

            m_bitmap = (System.Drawing.Bitmap)Properties.Resources.ResourceManager.GetObject("GSMI_Blip");

            // Set up the module's plugs
            ModulePlug trigger = new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f));

            m_inputDefs.Add("trigger", trigger);

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

            // Set up the module's parameters
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Mass", new NumberParameter("Mass", "mass", "kg", 0.5f, 0.01f, 0.99f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Damping", new NumberParameter("Damping", "damping", "", 0.5f, 0.0f, 0.99f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Stiffness", new NumberParameter("Stiffness", "stiffness", "", 50.0f, 1.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Force", new NumberParameter("Force", "force", "N", 0.5f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 1.0f, 0.01f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));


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

        /// <summary>
        /// Resets only the self-trigger guard and the counter; all synthesis values are drawn per
        /// trigger in Process, not here.
        /// </summary>
        public override void Initialize()
        {
            m_time = 0;
            
            m_bTriggered = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            bool patched;
            Module.InputPlugState state;


            patched = GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state);

            // trigger
            if ((!patched) && (m_bTriggered == false) && (state == InputPlugState.NotConnected))
            {
                // Fakes a trigger once when nothing is connected to the trigger plug, so the
                // module plays on its own.
                m_trigger = 1.0f;
                m_bTriggered = true;
                m_time = 0;
            }

            if (m_trigger == 1.0f)
            {
                // Fresh locals for every note, each an independent draw from its parameter's
                // range; the local m_duration hides the field of that name.
                float m_amplitude = (float)((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
                float m_duration = (float)((NumberParameter)m_parameters["Duration"]).GetRandomValue();
                float m_damping = (float)((NumberParameter)m_parameters["Damping"]).GetRandomValue();
                float m_stiffness = (float)((NumberParameter)m_parameters["Stiffness"]).GetRandomValue();
                float m_force = (float)((NumberParameter)m_parameters["Force"]).GetRandomValue();
                float m_mass = (float)((NumberParameter)m_parameters["Mass"]).GetRandomValue();
                
                
                // allocate a new voice
                SpringVoice voice = StartVoice<SpringVoice>();

                // With no voice returned, the trigger is still consumed and no new note sounds.
                if (voice != null)
                {
                    // update parameters of Voice
                    voice.UpdateParameters(m_amplitude, m_damping, m_stiffness, m_mass, m_force, m_duration);
                }

                // Consumed so that a faked trigger does not start another voice on the next
                // sample.
                m_trigger = 0.0f;
                
                m_bTriggered = true;

                m_isProcessing = true;
            }


            // With no voices playing, the module reports itself idle and writes silence to both
            // outputs.
            if (NumberOfPlayingVoices == 0)
            {

                patch.InstanceOutputs[calculationIndex, 0] = 0.0f; // output
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;  // stopped
                m_isProcessing = false;

                return;
            }

            // process voices
            bool finished = false;
            float sample = Process(out finished);

            patch.InstanceOutputs[calculationIndex, 0] = m_amp * sample;
            if (finished)
            {
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f; // stopped
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f; // stopped
            }

            m_time++;

        }

        public override void Terminate()
        {

            // Stops any voices still sounding and cuts off their tails.
            StopAllVoices();

        }

    }


}
