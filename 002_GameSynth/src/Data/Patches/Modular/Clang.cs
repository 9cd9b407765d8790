/*
 * Polyphonic sound generator module. On each trigger it rolls fresh values from its parameters,
 * lets connected control plugs override some of them, and starts a new ClangVoice with those
 * values. Between triggers, Process mixes the playing voices into the audio output and raises the
 * stopped output on samples where the base class reports the voices exhausted. With the trigger
 * plug unconnected, the module fires once by itself. Initialize resets the trigger and processing
 * flags, and Terminate stops every voice.
 */
using System;
using System.Windows.Forms;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Clang : PolyphonicModule
    {
        /// <summary>
        /// Seeded with a fixed value, so each new module gets the same random sequence; it is
        /// handed to every voice started here.
        /// </summary>
        private System.Random m_random = new System.Random(234235);

        public Clang()
            : base()
        {
            m_name = "Clang";

            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;

            // Inputs sit at sixths across the top edge. Process reads them by position, 0 for
            // trigger through 4 for tone, in the same order they are added here.
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(1.0f / 6.0f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(2.0f / 6.0f, 0.0f)));
            m_inputDefs.Add("crank", new ModulePlug("crank", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(3.0f / 6.0f, 0.0f)));
            m_inputDefs.Add("impact", new ModulePlug("impact", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(4.0f / 6.0f, 0.0f)));
            m_inputDefs.Add("tone", new ModulePlug("tone", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(5.0f / 6.0f, 0.0f)));

            // Output column 0 of patch.InstanceOutputs carries audio and column 1 carries the
            // stopped trigger.
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.66f, 1.0f)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Crank", new NumberParameter("Crank", "crank", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Impact", new NumberParameter("Impact", "impact", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // Force and Size have no input plug, so only their rolled values reach a voice.
            m_parameters.Add("Force", new NumberParameter("Force", "force", "N", 500.0f, 10.0f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Tone", new NumberParameter("Tone", "tone", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Size", new NumberParameter("Size", "size", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_bitmap = GameSynth.Properties.Resources.GSMI_Clang;

            CreateParameterNameList();
        }

        private float m_trigger;
        private float m_amplitude;
        private float m_crank;
        private float m_impact;
        private float m_force;
        private float m_tone;
        private float m_sizeInMC;

        private uint m_time;
        private bool m_bTriggered;

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        /// <summary>
        /// Rolls starting values and clears the trigger state. Every trigger rolls the values again
        /// before a voice starts, so voices never receive these particular values.
        /// </summary>
        public override void Initialize()
        {
            m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_crank = ((NumberParameter)m_parameters["Crank"]).GetRandomValue();
            m_impact = ((NumberParameter)m_parameters["Impact"]).GetRandomValue();
            m_force = ((NumberParameter)m_parameters["Force"]).GetRandomValue();
            m_tone = ((NumberParameter)m_parameters["Tone"]).GetRandomValue();

            m_sizeInMC = ((NumberParameter)m_parameters["Size"]).GetRandomValue();

            m_time = 0;
            m_bTriggered = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState state;

            // When no trigger value is read and the plug is unconnected, the module fires once on
            // its own. m_bTriggered stops it from firing again on later samples.
            if (!this.GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                if (m_bTriggered == false && state == InputPlugState.NotConnected)
                {
                    m_trigger = 1.0f;
                    m_bTriggered = true;
                    m_time = 0;                    
                }
            }

            // A trigger fires only on exactly 1.0. Each one re-rolls every parameter so successive
            // hits differ, then applies the plug overrides.
            if (m_trigger == 1.0f)
            {
                m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
                m_crank = ((NumberParameter)m_parameters["Crank"]).GetRandomValue();
                m_impact = ((NumberParameter)m_parameters["Impact"]).GetRandomValue();
                m_force = ((NumberParameter)m_parameters["Force"]).GetRandomValue();
                m_tone = ((NumberParameter)m_parameters["Tone"]).GetRandomValue();
                m_sizeInMC = ((NumberParameter)m_parameters["Size"]).GetRandomValue();

                // A connected plug replaces the rolled value, with MapInputValue mapping it onto 0
                // to 1, the same range as the matching parameter.
                if (this.GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude))
                    m_amplitude = this.MapInputValue(m_amplitude, 0.0f, 1.0f);
                if (this.GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_crank))
                    m_crank = this.MapInputValue(m_crank, 0.0f, 1.0f);
                if (this.GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_impact))
                    m_impact = this.MapInputValue(m_impact, 0.0f, 1.0f);
                if (this.GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_tone))
                    m_tone = this.MapInputValue(m_tone, 0.0f, 1.0f);

                // StartVoice can return null. In that case this trigger produces no voice,
                // although the module is still marked as processing.
                ClangVoice clang = this.StartVoice<ClangVoice>();
                if (clang != null)
                    clang.UpdateParameters(m_amplitude, m_crank, m_impact, m_force, m_tone, m_sizeInMC, m_random);

                // Clearing the trigger matters when no new value is read on the next sample;
                // otherwise the same hit would start another voice.
                m_trigger = 0.0f;
                m_bTriggered = true;
                m_isProcessing = true;
            }

            // With nothing playing, both outputs are zeroed and processing ends. This happens once
            // the last voice finishes, or when StartVoice returned null.
            if (NumberOfPlayingVoices == 0)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;                
                return;
            }

            bool bVoicesExhausted = false;
            // The base-class overload produces the mixed voice output and sets bVoicesExhausted.
            float output = Process(out bVoicesExhausted);

            // Each voice keeps the amplitude of its own trigger.
            patch.InstanceOutputs[calculationIndex, 0] = output;
            // Stopped is 1 only on samples flagged as exhausted, and 0 on all others.
            if (bVoicesExhausted)
            {
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;                
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
            }
            m_time++;
        }

        /// <summary>
        /// Stops every voice but leaves the parameters and flags alone; Initialize resets those.
        /// </summary>
        public override void Terminate()
        {
            StopAllVoices();
        }
    }
}
