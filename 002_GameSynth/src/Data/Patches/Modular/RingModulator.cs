/*
 * Multiplies two audio signals sample by sample and scales the product by a depth. When input 2
 * supplies no value, an internal LFO takes its place as the second signal. Initialize draws depth,
 * rate and waveform from the parameters, then configures and retriggers the LFO. Process reads the
 * three plugs, lets the depth control plug override the drawn depth, and writes the scaled product
 * to output column 0.
 */
#region Using directives

using GameSynth.DSP;
using System;
using Point = System.Drawing.PointF;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class RingModulator : Module
    {
        /// <summary>
        /// The LFO is ticked only on calls where input 2 gives no value, so its phase advances only
        /// while it is in use.
        /// </summary>
        private DSP.LFO m_lfo;

        private const float kMinDepth = 0.0f;
        private const float kMaxDepth = 1.0f;

        // populated through parameters - values in bracket are ranges
        private float m_depth = 1.0f;          // [0 to 1]
        private float m_rate = 1.0f;           // [0.01 to 5000]
        private DSP.LFO.Shape m_shape = DSP.LFO.Shape.Sine;
        /// <summary>
        /// Not exposed as a parameter, so the LFO always runs with positive polarity.
        /// </summary>
        private DSP.LFO.Polarity m_polarity = DSP.LFO.Polarity.Positive;

        public RingModulator()
        {
            m_name = "Ring Modulator";
            m_size = DEFAULT_SIZE;
            // widen for longer texts
            m_size.Width += 50.0f;
            m_bIsDurationModifier = false;

            // setup inputs
            m_inputDefs.Add("input 1", new ModulePlug("input 1", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new Point(0.25f, 0)));
            m_inputDefs.Add("input 2", new ModulePlug("input 2", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new Point(0.5f, 0)));
            m_inputDefs.Add("depth", new ModulePlug("depth", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new Point(0.75f, 0)));

            // setup outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new Point(0.5f, 1)));

            // Default index 5 is Sine. Initialize casts the chosen index straight to
            // DSP.LFO.Shape, so this list must keep that enum's order.
            m_parameters.Add("Shape", new EnumParameter("Shape", "Shape", "", 5, new string[] { "Pulse", "Random", "SampleAndHold", "SawDown", "SawUp", "Sine", "Triangle" }, Parameter.NoControl));
            m_parameters.Add("Depth", new NumberParameter("Depth", "Depth", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Rate", new NumberParameter("Rate", "Rate", "Hz", 1f, 0.01f, 5000f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
           
            // create a parameter vector, so that we can bind parameteres with patch Variation modification
            m_bitmap = global::GameSynth.Properties.Resources.GSMI_RingModurator;
            CreateParameterNameList();

        }

        // ------------------------------------------------------------------------------

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        // ------------------------------------------------------------------------------

        public override bool IsInfinite()
        {
            return false;
        }

        // ------------------------------------------------------------------------------

        public override void Initialize()
        {
            // construct LFO
            m_lfo = new DSP.LFO();

            m_depth = (m_parameters["Depth"] as NumberParameter).GetRandomValue();
            m_rate = (m_parameters["Rate"] as NumberParameter).GetRandomValue();
            m_shape = (DSP.LFO.Shape)(m_parameters["Shape"] as EnumParameter).GetRandomValueIndex();

            // The LFO amplitude takes the depth drawn here; a later value on the depth plug
            // changes m_depth but not this amplitude.
            m_lfo.Amplitude = m_depth;
            m_lfo.Pitch = m_rate;
            m_lfo.FadeIn = 0.0f;
            m_lfo.Phase = 0.0f;
            m_lfo.Pol = m_polarity;
            m_lfo.Waveform = m_shape;
            m_lfo.Retrigger();

            m_isProcessing = false;
        }

        // ------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Only the parent on plug 0 decides whether the module counts as processing.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float inputSample = 0f;
            float inputSample2 = 0f;

            GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputSample);
            if (!GetInputPlugValue(ref patch, 1, ref inputInstances, ref inputSample2))
            {
                inputSample2 = m_lfo.Tick();
            }

            // The control value is written straight into m_depth and then rescaled to 0..1. It
            // stays in m_depth for later calls, so once the plug has supplied a value the drawn
            // depth is not restored.
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_depth))
            {
                m_depth = MapInputValue(m_depth, 0, 1);
            }
            
            // Example: input 1 at 0.5, input 2 at -0.8 and depth 0.5 give 0.5 * -0.8 * 0.5 = -0.2.
            // If input 1 is never written it stays 0 and the output is silent.
            float outputSample = inputSample * inputSample2 * m_depth;
            patch.InstanceOutputs[calculationIndex, 0] = outputSample;
        }

        // ------------------------------------------------------------------------------

        public override void Terminate()
        {
            m_lfo = null;
        }
    }
}
