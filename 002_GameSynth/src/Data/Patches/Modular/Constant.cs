/*
 * Outputs one fixed control value on every sample. Initialize draws the value from the Value
 * parameter (default 1, range −1000 to 1000), and Process writes it unchanged to the output.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.ControlGenerator)]
    public class Constant : Module
    {
        public Constant()
        {
            m_name = "Constant";
            m_size = Module.DEFAULT_SIZE;
            m_bitmap = Resources.GSMI_Constant;
            m_bIsDurationModifier = false;
            // This is set once here and never cleared, so the module always reports that it is
            // processing.
            m_isProcessing = true;

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));

            // parameters
            m_parameters.Add("Value", new NumberParameter("Value", "Value", "", 1, -1000, 1000, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, NumberParameter.Flags.Random));

            // create parameter name list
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

        //--------------------------------------------------------------------------------

        public override void Initialize()
        {
            // The value is drawn again on each Initialize. Between calls it stays constant across
            // all samples.
            m_value = ((NumberParameter)m_parameters["Value"]).GetRandomValue();
        }

        //--------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Store value
            patch.InstanceOutputs[calculationIndex, 0] = m_value;
        }

        //--------------------------------------------------------------------------------

        public override void Terminate()
        {
            // nothing to do
        }

        private float m_value;
    }
}
