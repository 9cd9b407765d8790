/*
 * Puts a DSP flanger into a patch as an audio module with one input and one output. Initialize
 * draws a value from each of the eight parameters, converts the delay from milliseconds to seconds
 * and the LFO choice to the DSP enum, and builds a new DSP.Flanger from the results. The module
 * has no control inputs, so these settings stay fixed for the whole run. Process pulls one input
 * sample, ticks the flanger and writes the result to output plug 0, while copying the parent's
 * processing state.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    #region modules
    [Module(ModuleType.AudioProcessor)]
    public class Flanger : Module
    {
        #region members
        private DSP.Flanger m_flanger;
        /// <summary>
        /// The input highpass cutoff is in Hz and is passed unchanged to the DSP constructor.
        /// </summary>
        private float m_hiCutoff = 500;
        private DSP.Flanger.FlangerShape m_lfoShape;
        private uint m_voices = 1;
        /// <summary>
        /// The delay is held in milliseconds and is converted to seconds only when the DSP object
        /// is built.
        /// </summary>
        private float m_delay = 1.0f;
        private float m_lfoRate = 1.0f;
        /// <summary>
        /// Depth and feedback stay as percentages (1 to 100), exactly as drawn from their
        /// parameters.
        /// </summary>
        private float m_depth = 20.0f;
        private float m_feedback = 30.0f;
        /// <summary>
        /// The wet/dry mix is a percentage from 0 to 100, stored as uint, so any fraction in the
        /// draw is truncated.
        /// </summary>
        private uint m_wetDryMix = 50;
        #endregion

        #region constructors
        public Flanger()
            : base()
        {
            m_name = "Flanger";
            m_bIsDurationModifier = false;

            //size
            m_size = Module.DEFAULT_SIZE;
            //inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0f))); 
            //outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));
            //parameters
            m_parameters.Add("Input Highpass", new NumberParameter("Input Highpass", "Input Highpass Cutoff", "Hz", 500.0f, 20f, 5000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
            // Voices is an Integer-type parameter ranging from 1 to 5, and Initialize casts the
            // drawn value to uint.
            m_parameters.Add("Voices", new NumberParameter("Voices", "Number of delayed voices", "", 1.0f, 1.0f, 5.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Delay", new NumberParameter("Delay", "Delay time", "ms", 1.0f, 0.1f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
            // The LFO shape is a fixed choice with no control input. The order of its strings must
            // match lfoShapeTable in Initialize.
            m_parameters.Add("LFO Shape", new EnumParameter("LFO Shape", "Shape of the LFO", "", 0, new string[] { "Sine", "Triangle" }, Parameter.NoControl));
            m_parameters.Add("LFO Rate", new NumberParameter("LFO Rate", "Rate of the LFO", "Hz", 1.0f, 0.1f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
            m_parameters.Add("Depth", new NumberParameter("Depth", "Depth of the modulation", "%", 20.0f, 1.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Feedback", new NumberParameter("Feedback", "Amount of feedback", "%", 30.0f, 1.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Wet/Dry Mix", new NumberParameter("Wet/Dry Mix", "Mix between wet and dry signals", "%", 50.0f, 0.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_Flanger;
            CreateParameterNameList();
        }
        #endregion

        #region methods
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
            m_hiCutoff = (m_parameters["Input Highpass"] as NumberParameter).GetRandomValue();
            m_delay = (m_parameters["Delay"] as NumberParameter).GetRandomValue();
            m_lfoRate = (m_parameters["LFO Rate"] as NumberParameter).GetRandomValue();
            m_depth = (m_parameters["Depth"] as NumberParameter).GetRandomValue();
            // The cast to uint drops any fraction of the float draw, so 2.9 would become 2 voices.
            m_voices = (uint)(m_parameters["Voices"] as NumberParameter).GetRandomValue();
            m_feedback = (m_parameters["Feedback"] as NumberParameter).GetRandomValue();
            m_wetDryMix = (uint)(m_parameters["Wet/Dry Mix"] as NumberParameter).GetRandomValue();

            // The table is indexed by the enum parameter's choice index, so entry 0 must stay Sine
            // and entry 1 Triangle to match the "Sine" and "Triangle" strings. A new string added
            // without a matching entry here would index past the end of the table.
            DSP.Flanger.FlangerShape[] lfoShapeTable = new DSP.Flanger.FlangerShape[] {
                DSP.Flanger.FlangerShape.Sine,
                DSP.Flanger.FlangerShape.Triangle
            };
            uint lfoShapeIndex = (uint)(m_parameters["LFO Shape"] as EnumParameter).GetRandomValueIndex();
            m_lfoShape = lfoShapeTable[lfoShapeIndex];

            // A new DSP object is built on every Initialize, so nothing from a previous run
            // carries over. The delay is passed in seconds, so 1 ms becomes 0.001.
            m_flanger = new DSP.Flanger(m_hiCutoff,
                                        m_voices,
                                        m_delay / 1000.0f,
                                        m_lfoShape,
                                        m_lfoRate,
                                        m_depth,
                                        m_feedback,
                                        m_wetDryMix
                                        );
            m_isProcessing = false;
        }

        /*  INPUT PLUGS:
         *      index = 0 -> audio input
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
            // The flanger is ticked with whatever x holds after this lookup, starting from 0.
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref x);
            //process
            float y = m_flanger.Tick(x);
            //assign output sample
            patch.InstanceOutputs[calculationIndex, 0] = y;
        }

        public override void Terminate()
        {
            // Process must not run after this until Initialize builds a new flanger.
            m_flanger = null;
        }

        #endregion
    }
    #endregion
}
