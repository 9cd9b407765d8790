using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Horrible name! This module allows the input signal to be scaled and have a value added or subtracted.  So effectively
    /// you can scale and offset (translate) the input value.
    /// </summary>
    [Module(ModuleType.ControlGenerator)]
    public class ScaleOffset : Module
    {
        /// <summary>
        /// Drawn from the parameters at Initialize, so random ranges give a new value on each run.
        /// </summary>
        private float m_offset = 0; // added to the input value after scaling
        private float m_scale = 1;  // scales the input value

        public ScaleOffset()
        {
            m_name = "Scale Offset";
            m_size = ScaleOffset.DEFAULT_SIZE;
            m_size.Width += 30;
            m_bIsDurationModifier = false;

            // audio inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));

            // audio outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            // numbers
            m_parameters.Add("Offset", new NumberParameter("Offset", "Offset adjustment", "", 0.0f, -1000, 1000, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Scale", new NumberParameter("Scale", "Scale adjustment", "", 1.0f, -1000, 1000, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_bitmap = global::GameSynth.Properties.Resources.GSMI_ScaleOffset;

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

        public override void Initialize()
        {
            m_scale = (m_parameters["Scale"] as NumberParameter).GetRandomValue();
            m_offset = (m_parameters["Offset"] as NumberParameter).GetRandomValue();

            m_isProcessing = false;
        }

        /// <summary>
        /// Output is input * scale + offset; with input 0.5, scale 2 and offset -1 it gives 0. An
        /// unreadable input counts as 0, so the output becomes the offset alone.
        /// </summary>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Processing state follows the first parent only.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float inputValue = 0.0f;

            GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputValue);

            float outputValue = inputValue * m_scale + m_offset;

            patch.InstanceOutputs[calculationIndex, 0] = outputValue;
        }

        public override void Terminate()
        {
            // nop
        }
    }
}
