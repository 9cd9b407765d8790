/*
 * Linearly interpolates between a start and an end control input by a ratio and outputs the result
 * each sample. The ratio comes from the Ratio parameter, drawn in Initialize. When the ratio plug
 * supplies a value, Process replaces it, mapped to 0..1. Unconnected start or end inputs keep
 * their default of 0.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.ControlGenerator)]
    public class Lerp : Module
    {
        public Lerp()
        {
            m_name = "Lerp";
            m_size = Module.DEFAULT_SIZE;
            m_bIsDurationModifier = false;

            // inputs
            m_inputDefs.Add("start", new ModulePlug("start", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.33f, 0f)));
            m_inputDefs.Add("end", new ModulePlug("end", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.66f, 0f)));
            // The ratio plug sits on the left edge, while start and end sit on top.
            m_inputDefs.Add("ratio", new ModulePlug("ratio", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0f, 0.5f)));

            // parameters
            m_parameters.Add("Ratio", new NumberParameter("Ratio", "Ratio", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, NumberParameter.Flags.Random));
            
            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));

            m_bitmap = Resources.GSMI_Lerp;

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
            m_ratio = ((NumberParameter)m_parameters["Ratio"]).GetRandomValue();
            m_isProcessing = false;
        }

        //--------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Only the start and end sources decide whether the module is processing. The ratio
            // source is not consulted.
            m_isProcessing = (patch.IsParentProcessing(0, ref inputInstances) || patch.IsParentProcessing(1, ref inputInstances));

            // Start
            float start = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref start);

            // End
            float end = 0;
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref end);

            // Ratio
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_ratio))
                m_ratio = MapInputValue(m_ratio, 0f, 1f);

            // When the ratio plug supplies a value, MapInputValue brings it into 0..1 and it is
            // stored in m_ratio, so it persists across samples. Otherwise the drawn parameter
            // value applies. Example: start 2, end 6 and ratio 0.25 give 2 + 4 × 0.25 = 3.
            float output = start + ((end - start) * m_ratio);

            // Store value
            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        //--------------------------------------------------------------------------------

        public override void Terminate()
        {
            // nothing to do
        }

        /// <summary>
        /// This holds the ratio used by Process. It is overwritten by Initialize and by the ratio
        /// plug.
        /// </summary>
        private float m_ratio = 0.5f;
    }
}
