/*
 * Drives the input through a selectable non-linear transfer function with a gain on each side and
 * an optional DC-offset remover. Initialize draws the type, saturation and gains, and converts the
 * dB gains to linear factors. It also builds a fresh DSP.Saturator and resets the DC remover. Each
 * Process call lets a control plug override the saturation, then writes post-gain * saturate(input
 * * pre-gain) to output column 0, passing it through the DC remover when Block DC is on.
 */
#region Using directives

using GameSynth.DSP;
using System;
using Point = System.Drawing.PointF;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class Saturator : Module
    {
        // populated through parameters
        private float m_saturation = 1.0f;            
        /// <summary>
        /// Bounds of the Saturation parameter, read in Initialize so a control-plug value can be
        /// mapped into the same range.
        /// </summary>
        private float m_minSaturation = 1.0f;
        private float m_maxSaturation = 1.0f;
        private float m_preGain = 1.0f;
        private float m_postGain = 1.0f;
        private bool m_blockDC;
        private DSP.Saturator m_saturator;
        /// <summary>
        /// Created once with the module and reset in every Initialize, so filter state from one run
        /// does not carry into the next.
        /// </summary>
        private DCRemover m_DCRemover = new DCRemover();

        // gain range in dB
        private const float GAIN_MAX = 12.0f;
        private const float GAIN_MIN = -96.0f;

        public Saturator()
        {
            m_name = "Saturator";
            m_size = DEFAULT_SIZE;
            m_bIsDurationModifier = false;

            // setup inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new Point(0.25f, 0)));
            m_inputDefs.Add("saturation", new ModulePlug("saturation", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new Point(0.75f, 0)));

            // setup outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new Point(0.5f, 1)));

            // Default index 1 is Power B. The chosen index is cast directly to DSP.Saturator.Type,
            // so this list must keep that enum's order.
            m_parameters.Add("Type", new EnumParameter("Type", "Type of the non-linear transfer function", "", 1, new string[] { "Power A", "Power B", "Tanh", "Cubic", "Cos", "ArcTan", "Pre-amp" }, Parameter.Flags.None));
            m_parameters.Add("Saturation", new NumberParameter("Saturation", "Amount of saturation", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Pre-gain", new NumberParameter("Pre-gain", "Input gain", "dB", 0f, GAIN_MIN, GAIN_MAX, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("Post-gain", new NumberParameter("Post-gain", "Output gain", "dB", 0f, GAIN_MIN, GAIN_MAX, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("Block DC", new BooleanParameter("Block DC", "Remove DC offset from the output", false, Parameter.Flags.None));

            m_bitmap = global::GameSynth.Properties.Resources.GSMI_Saturator;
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
            m_saturation = (m_parameters["Saturation"] as NumberParameter).GetRandomValue();
            m_minSaturation = (m_parameters["Saturation"] as NumberParameter).m_minValue;
            m_maxSaturation = (m_parameters["Saturation"] as NumberParameter).m_maxValue;
            DSP.Saturator.Type transType = (DSP.Saturator.Type)(m_parameters["Type"] as EnumParameter).GetRandomValueIndex();
            m_preGain = (m_parameters["Pre-gain"] as NumberParameter).GetRandomValue();
            // Gains are drawn in dB between -96 and +12 and stored as linear factors, so Process
            // only has to multiply.
            m_preGain = AudioUtils.DBToLinear(m_preGain); // convert to linear
            m_postGain = (m_parameters["Post-gain"] as NumberParameter).GetRandomValue();
            m_postGain = AudioUtils.DBToLinear(m_postGain); // convert to linear
            m_blockDC = (bool)(m_parameters["Block DC"] as BooleanParameter).Value;

            // construct Saturator
            m_saturator = new DSP.Saturator();
            m_saturator.Init(transType, m_saturation);

            m_isProcessing = false;

            m_DCRemover.Reset();
        }

        // ------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float inputSample = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputSample);

            // The plug value overwrites m_saturation and is mapped into the parameter's range. It
            // remains there for later calls even if the plug stops supplying values.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_saturation))
            {
                m_saturation = MapInputValue(m_saturation, m_minSaturation, m_maxSaturation);
            }
            // Set on every call, so a saturation arriving on the control plug takes effect on this
            // same sample.
            m_saturator.SaturationFactor = m_saturation;

            // Pre-gain scales what enters the transfer function and post-gain what leaves it. For
            // example, with a linear pre-gain of 2, an input of 0.4 enters the saturator as 0.8.
            float outputSample = m_saturator.Tick(inputSample * m_preGain) * m_postGain;

            // The DC remover is ticked only when the option is on, so its state advances only
            // while Block DC is enabled.
            if (m_blockDC)
            {
                patch.InstanceOutputs[calculationIndex, 0] = m_DCRemover.Tick(outputSample);
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 0] = outputSample;
            }
        }

        // ------------------------------------------------------------------------------

        public override void Terminate()
        {

        }
    }
}
