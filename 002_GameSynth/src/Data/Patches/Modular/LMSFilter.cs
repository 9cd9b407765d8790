/*
 * Runs an adaptive LMS filter on an audio input, with a second input carrying a reference signal.
 * The DSP object is created once with the module and reinitialized with a newly drawn order on
 * every Initialize. Each Process call passes one input sample and one reference sample to Tick and
 * writes the result to the single output.
 */
using System;
using System.Drawing;


namespace GameSynth.Data.Patches.Modular
{
    #region modules
    [Module(ModuleType.AudioProcessor)]
    public class LMSFilter : Module
    {
        #region members
        /// <summary>
        /// The DSP object is created with the module and reused across runs, because Terminate does
        /// not release it. Each Initialize passes it a new order.
        /// </summary>
        private DSP.LMSFilter m_lms = new GameSynth.DSP.LMSFilter();
        private int m_order;
        #endregion

        #region constructors
        public LMSFilter()
            : base()
        {
            m_name = "LMS Filter";
            m_bIsDurationModifier = false;

            //size
            m_size = Module.DEFAULT_SIZE;
            // The module is widened by 20 beyond the default size, with the two inputs at one
            // third and two thirds of the top edge.
            m_size.Width += 20;
            //inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(1f / 3f, 0f)));
            // The reference arrives on a Control-type plug, not an Audio one.
            m_inputDefs.Add("reference", new ModulePlug("reference", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(2f/3f, 0f)));
            //outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));
            //parameters
            m_parameters.Add("Order", new NumberParameter("Order", "Order of the filter", "", 10, 1, 256, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));                
            m_bitmap = Properties.Resources.GSMI_LMSFilter;
            CreateParameterNameList();
        }
        #endregion

        #region methods
        public override void Initialize()
        {
            // Order is an Integer parameter from 1 to 256, and the cast truncates any fraction
            // before the value is passed to the DSP filter.
            m_order = (int)(m_parameters["Order"] as NumberParameter).GetRandomValue();
            m_lms.Initialize(m_order);
            m_isProcessing = false;
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        /*  INPUT PLUGS:
         *      index = 0 -> audio input
         *      index = 1 -> reference
         *  
         *  OUTPUT PLUGS:
         *      index = 0 -> audio output
         */
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            //take action only if parent is processing
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            //get input sample
            float x = 0.0f;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref x);
            //get optional inputs
            float r = 0.0f;
            // r starts at 0 before the reference lookup, and then both samples go to Tick
            // together.
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref r);                
            //process
            float o = m_lms.Tick(x, r);
            //assign output sample
            patch.InstanceOutputs[calculationIndex, 0] = o;
        }

        public override void Terminate()
        {
        }

        #endregion
    }
    #endregion
}
