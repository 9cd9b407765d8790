/*
 * Wraps a DSP allpass filter as a patch module with one audio input, feedback and wet/dry control
 * inputs, and one audio output. Initialize draws random feedback and mix values, converts them
 * into a filter coefficient and a 0–1 blend, and sets up the filter from the Order parameter.
 * Process then runs per sample, and connected controls override those values.
 */
using System;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class AllpassFilter : Module
    {
        /// <summary>
        /// Holds the filter coefficient after mapping, not the raw 0.01–1 parameter value.
        /// </summary>
        float m_feedback;
        float m_wetDry;

        GameSynth.DSP.AllpassFilter2 m_allpass = new GameSynth.DSP.AllpassFilter2();

        public AllpassFilter()
            : base()
        {
            m_name = "Allpass Filter"; 
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;
            m_size.Width += 40.0f;

            // inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.25f, 0.0f)));
            m_inputDefs.Add("feedback", new ModulePlug("feedback", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0.0f)));
            m_inputDefs.Add("wet/dry", new ModulePlug("wet/dry", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.75f, 0.0f)));

            // parameters
            m_parameters.Add("Feedback", new NumberParameter("Feedback", "Feedback of the filter", "", 0.5f, 0.01f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Order", new NumberParameter("Order", "Order of the filter", "", 500, 1, 1000, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Wet/Dry Mix", new NumberParameter("Wet/Dry Mix", "Mix between wet and dry signals", "%", 50.0f, 0.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1.0f)));

            m_bitmap = Properties.Resources.GSMI_AllpassFilter;
            CreateParameterNameList();
        }
        public override void Initialize()
        {
            // Maps feedback to a coefficient: 0.01 gives 0.01*1.98-0.99 = -0.9702, 0.5 gives 0,
            // and 1.0 gives 0.99, so its magnitude stays below 1.
            m_feedback = (float)((NumberParameter)m_parameters["Feedback"]).GetRandomValue() * 1.98f - 0.99f;
            // The mix parameter is in percent, so 50 becomes 0.5.
            m_wetDry = (float)((NumberParameter)m_parameters["Wet/Dry Mix"]).GetRandomValue() * 0.01f;

            // update the filter
            m_allpass.Coefficient = m_feedback;
            // Order uses the parameter's current value, not a random one, and is truncated to int
            // before the filter is set up.
            m_allpass.Initialize((int)(float)((NumberParameter)m_parameters["Order"]).Value);

            m_isProcessing = false;
        }
        public override bool IsProcessing() { return m_isProcessing; }
        public override bool IsInfinite() { return false; }
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // IsProcessing mirrors whether the module feeding input 0 is still processing.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);
            
            float input = 0.0f;
            // Plugs 1 and 2 write straight into m_feedback and m_wetDry, so a connected control
            // replaces the stored value. Feedback is clamped to 0.01–1 and then gets the same
            // 1.98/-0.99 mapping. Wet/dry is clamped to 0–1 with no percent scaling.
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            // handle feedback
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_feedback))
                m_feedback = MathUtils.Clamp(m_feedback, 0.01f, 1.0f) * 1.98f - 0.99f;
                

            // handle wet/dry mix
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_wetDry))
                m_wetDry = MathUtils.Clamp(m_wetDry, 0.0f, 1.0f);

            // update the filter
            m_allpass.Coefficient = m_feedback;

            // process
            float allpassing = m_allpass.Tick(input);
            // m_wetDry is the interpolation position between the filtered and the dry sample.
            patch.InstanceOutputs[calculationIndex, 0] = Interpolation.Linear(allpassing, input, m_wetDry);
        }
        public override void Terminate()
        {
        }
    }
}
