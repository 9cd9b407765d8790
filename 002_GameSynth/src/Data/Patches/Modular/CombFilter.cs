/*
 * Runs a comb filter as a patch audio processor with one audio input, three control inputs and a
 * tail. Initialize draws type, feedback, damping and delay, converts the delay from ms to samples,
 * configures the shared filter and computes the tail length. Each Process call updates the tail
 * state, lets any connected control plug override feedback, damping or delay for this and later
 * samples, pushes the values into the filter and ticks it once. The tail length is derived from
 * how many delay passes it takes the feedback to decay below -60 dB.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Linq;

using GameSynth.Properties;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioProcessor)]
    public class CombFilter : Module, IProcessorAddingTail
    {
        /// <summary>
        /// The type, feedback, damping and delay fields hold the current settings; connected
        /// control plugs overwrite them in place on every sample.
        /// </summary>
        CombFilter2.FilterType filterType;

        bool m_bIsLastParentProcessing = false;
        /// <summary>
        /// Initialize sets this to -1 before any processing.
        /// </summary>
        int m_positionInTail = 0;
        int m_tailSize = 0;
        float feedback, damping, delay;

        // tail
        float m_tailThreshold = 0.0f;       // Linear amplitude value

        /// <summary>
        /// One filter instance per module, reconfigured on each Initialize rather than replaced.
        /// </summary>
        private CombFilter2 m_combFilter2 = new CombFilter2();

        public CombFilter(){
            m_name = "Comb Filter";
            m_bitmap = global::GameSynth.Properties.Resources.GSMI_CombFilter;
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;
            // Widened to fit four input plugs.
            m_size.Width += 30;
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("feedback", new ModulePlug("feedback", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("damping", new ModulePlug("damping", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));
            m_inputDefs.Add("delay", new ModulePlug("delay", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f)));

            // The drawn index is cast straight to CombFilter2.FilterType, so the name list and the
            // enum must share the same order.
            m_parameters.Add("Type", new EnumParameter("Type", "type", "", 0, CombFilter2.FilterTypeName, Parameter.Flags.Random));
            m_parameters.Add("Feedback", new NumberParameter("Feedback",
                                                             "Feedback of the filter",
                                                             "",
                                                             0.5f,
                                                             0.01f,
                                                             0.99f,
                                                             NumberParameter.NumberType.Float,
                                                             NumberParameter.Scale.Linear,
                                                             Parameter.Flags.Random));
            m_parameters.Add("Damping", new NumberParameter("Damping",
                                                            "Damping of the filter",
                                                            "hz",
                                                            1000,
                                                            20,
                                                            20000,
                                                            NumberParameter.NumberType.Float,
                                                            NumberParameter.Scale.FrequencyWide,
                                                            Parameter.Flags.Random));
            // Delay in ms, 0.01..10; Initialize and Process convert it to samples.
            m_parameters.Add("Delay",new NumberParameter("Delay",
                                                         "Delay line",
                                                         "ms",
                                                         5.0f,
                                                         0.01f,
                                                         10.0f,
                                                         NumberParameter.NumberType.Float,
                                                         NumberParameter.Scale.Linear,
                                                         Parameter.Flags.Random));

            m_outputDefs.Add("output",new ModulePlug("output",ModulePlug.PlugType.Audio,ModulePlug.PlugDirection.Output,new PointF(0.5f,1.0f)));

            CreateParameterNameList();
         }

        public override bool IsProcessing() { return m_isProcessing; }

        public override bool IsInfinite() { return false; }

        public override void Initialize(){
            filterType = (CombFilter2.FilterType)((EnumParameter)m_parameters["Type"]).GetRandomValueIndex();
            feedback = ((NumberParameter)m_parameters["Feedback"]).GetRandomValue();
            damping = ((NumberParameter)m_parameters["Damping"]).GetRandomValue();
            // Converts ms to samples: 5 ms at 48000 Hz gives 5 / 1000 * 48000 = 240 samples.
            delay = (float)((NumberParameter)m_parameters["Delay"]).GetRandomValue() / 1000 * GameSynth.Globals.Settings.SampleRate;

            m_combFilter2.Filter = filterType;
            m_combFilter2.Feedback = feedback;
            m_combFilter2.Damping = damping;
            // MaxDelay is fixed at 100 and set before Delay, and all properties are set before the
            // filter's Initialize call.
            m_combFilter2.MaxDelay = 100.0f;
            m_combFilter2.Delay = delay;
            m_combFilter2.Initialize();

            // -60 dB, which is 0.001 as an amplitude ratio; the tail ends when echoes fall below
            // this level.
            m_tailThreshold = DSP.Converter.DBToLinear(-60.0f);
            m_positionInTail = -1;
            m_bIsLastParentProcessing = false;
            m_isProcessing = false;
            // Cleared before GetTailSize, which keeps the larger of the new and stored sizes;
            // without the reset, a longer tail from a previous run would carry over.
            m_tailSize = 0;

            m_tailSize = GetTailSize();
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances){
            // Tail state is updated first, so IsProcessing matches this sample.
            TailProcessing(ref patch, ref inputInstances);
            float input = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);
            // When the feedback plug supplies a value, it arrives in the inner range and is mapped
            // onto the same 0.01..0.99 range as the Feedback parameter; the tail size is then
            // recomputed and only ever grows.
            if(GetInputPlugValue(ref patch, 1, ref inputInstances, ref feedback))
            {
                feedback = AudioUtils.InnerValueToDisplayValue(feedback, NumberParameter.Scale.Linear, 0.01f, 0.99f);

                // New tail size
                GetTailSize();
            }
            if(GetInputPlugValue(ref patch, 2, ref inputInstances, ref damping))
            {
                // Maps the control value onto 20..20000 Hz on the FrequencyWide scale, matching
                // the Damping parameter.
                damping = AudioUtils.InnerValueToDisplayValue(damping, NumberParameter.Scale.FrequencyWide, 20, 20000);
            }
            if(GetInputPlugValue(ref patch, 3, ref inputInstances, ref delay))
            {
                // Maps onto 0.01..10 ms, then converts to samples exactly as Initialize does.
                delay = AudioUtils.InnerValueToDisplayValue(delay, NumberParameter.Scale.Linear, 0.01f, 10f) / 1000 * GameSynth.Globals.Settings.SampleRate;
                
                // New tail size
                GetTailSize();
            }
            // Values are assigned on every sample, whether or not a control plug is connected.
            m_combFilter2.Feedback = feedback;
            m_combFilter2.Damping = damping;
            m_combFilter2.Delay = delay;
            float result = m_combFilter2.Tick(input);
            patch.InstanceOutputs[calculationIndex, 0] = result;
        }

        public override void Terminate(){
        }

        // Tail Stuffs
        // --------------------------------------------------------------------
        // --------------------------------------------------------------------
        public int GetTailSize()
        {
            float feedback = m_combFilter2.Feedback;
            float logTailThreshold = (float)Math.Log(m_tailThreshold);
            // A feedback of 0 would make the logarithm infinite, so k falls back to one delay
            // length.
            float k = feedback == 0.0f ? 1.0f : MathUtils.FastCeil(logTailThreshold / (float)Math.Log(feedback));

            // Adding 0.5 before the int cast rounds to the nearest sample.
            int tailSize = (int)(m_combFilter2.Delay * k + 0.5f);

            // Stores and returns the maximum, so within one run the tail never shrinks.
            return m_tailSize = Math.Max(tailSize, m_tailSize);
        }

        public int PositionInTail()
        {
            return m_positionInTail;
        }

        /// <summary>
        /// Uses the same states as Cabinet.TailProcessing but watches only the audio input (plug
        /// 0), so connected control plugs alone never keep the module alive.
        /// </summary>
        public void TailProcessing(ref ModularPatch patch, ref InputInstance[] inputInstances)
        {
            bool bIsParentProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // The sound was stopping an then starting again inside the tail. In that case we should not treat it as a last tail call
            if(m_bIsLastParentProcessing == true)
            {
                if(bIsParentProcessing == true)
                {
                    m_isProcessing = true;
                }
                else
                {
                    m_isProcessing = true;
                    // First silent call after the input stops: position 0, still processing.
                    m_positionInTail = 0;
                }
            }
            else 
                if(bIsParentProcessing == true)
                {
                    m_isProcessing = true;
                    // Input is live again; -1 makes the next stop begin a full tail.
                    m_positionInTail = -1;
                }
                else
                {
                    ++m_positionInTail;

                    // With a tail of 2400, processing ends on the silent call where the position
                    // reaches 2400.
                    if(m_positionInTail > (m_tailSize - 1))
                    {
                        m_isProcessing = false;
                    }
                }

            m_bIsLastParentProcessing = bIsParentProcessing;
        }
	
    }
}
