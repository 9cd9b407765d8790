/*
 * Wraps a DSP ladder filter as a patch module with one audio input, optional cutoff and resonance
 * control inputs, and one audio output. Initialize creates the DSP filter, draws starting cutoff
 * and resonance values from the parameters and caches each parameter's range. Process then runs
 * once per sample: it maps any control value it receives into those ranges, pushes the settings to
 * the filter and ticks it. Initialize must run before Process, because the DSP object is created
 * only there and Terminate drops it.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    #region modules
    [Module(ModuleType.AudioProcessor)]
    public class Filter : Module
    {
        #region members
        private DSP.MoogFilter m_filter;
        /// <summary>
        /// Cutoff is held in Hz, not normalized, and is divided by the sample rate each time it is
        /// handed to the DSP filter.
        /// </summary>
        private float m_cutoff = 1.0f;
        /// <summary>
        /// The cutoff bounds are copied from the Cutoff parameter (20 to 20000 Hz) in Initialize
        /// and used to scale the cutoff control input.
        /// </summary>
        private float m_minCutoff = 1.0f;
        private float m_maxCutoff = 1.0f;
        private float m_resonance = 1.0f;
        private float m_minResonance = 1.0f;
        private float m_maxResonance = 1.0f;
        #endregion

        #region constructors
        public Filter()
            : base()
        {
            m_name = "Ladder Filter";
            m_bIsDurationModifier = false;

            //size
            m_size = Module.DEFAULT_SIZE;
            // The module is widened by 40 beyond the default size, and its three inputs sit at the
            // quarter points of the top edge.
            m_size.Width += 40;
            //inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0f)));
            m_inputDefs.Add("cutoff", new ModulePlug("cutoff", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.50f, 0f)));
            m_inputDefs.Add("resonance", new ModulePlug("resonance", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0f)));
            //outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));
            //parameters
            m_parameters.Add("Cutoff", new NumberParameter("Cutoff", "Cutoff frequency of the filter", "Hz", 1000.0f, 20.0f, 20000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));                
            m_parameters.Add("Resonance", new NumberParameter("Resonance", "Resonance of the filter", "", 1.0f, 0.1f, 4.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_bitmap = Properties.Resources.GSMI_Filter;
            CreateParameterNameList();
        }
        #endregion

        #region methods
        public override bool IsProcessing()
        {
            // This returns the parent's processing state as last copied in Process, and false
            // right after Initialize.
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        public override void Initialize()
        {
            m_filter = new GameSynth.DSP.MoogFilter();

            // The starting values come from GetRandomValue on each parameter. They stay in use
            // until a control plug supplies a value.
            m_cutoff = (m_parameters["Cutoff"] as NumberParameter).GetRandomValue();
            m_resonance = (m_parameters["Resonance"] as NumberParameter).GetRandomValue();

            m_minCutoff = (m_parameters["Cutoff"] as NumberParameter).m_minValue;
            m_maxCutoff = (m_parameters["Cutoff"] as NumberParameter).m_maxValue;

            m_minResonance = (m_parameters["Resonance"] as NumberParameter).m_minValue;
            m_maxResonance = (m_parameters["Resonance"] as NumberParameter).m_maxValue;

            // The DSP filter takes the cutoff as a fraction of the sample rate, so 1000 Hz at
            // 44100 Hz becomes about 0.0227.
            m_filter.Cutoff = m_cutoff / Globals.Settings.SampleRate;
            m_filter.Resonance = m_resonance;

            m_isProcessing = false;
        }

        /*  INPUT PLUGS:
         *      index = 0 -> audio input
         *      index = 1 -> cutoff
         *      index = 2 -> resonance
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
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_cutoff))
            {
                // The raw control value goes through the same FrequencyWide scale that the Cutoff
                // parameter uses, bounded by the cached 20 to 20000 Hz, and the result overwrites
                // m_cutoff.
                m_cutoff = AudioUtils.InnerValueToDisplayValue(m_cutoff,
                                NumberParameter.Scale.FrequencyWide, m_minCutoff, m_maxCutoff);
            }
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_resonance))
            {
                // A resonance control value is mapped into the cached Resonance range of 0.1 to 4.
                m_resonance = MapInputValue(m_resonance, m_minResonance, m_maxResonance);
            }
            // The settings are pushed to the filter on every sample, so a control-input change
            // takes effect on the same tick.
            m_filter.Cutoff = m_cutoff / Globals.Settings.SampleRate;
            m_filter.Resonance = m_resonance;
            //process
            float y = m_filter.Tick(x);
            //assign output sample
            patch.InstanceOutputs[calculationIndex, 0] = y;
        }

        public override void Terminate()
        {
            // Once the DSP object is released, Process cannot run again until Initialize recreates
            // it.
            m_filter = null;
        }

        #endregion
    }
    #endregion
}
