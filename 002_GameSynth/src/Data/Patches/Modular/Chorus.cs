/*
 * Wraps a DSP chorus as a single-input, single-output patch audio processor. Initialize draws
 * random values for voice count, delay, LFO shape and rate, depth and mix, and passes all of them
 * to a new DSP chorus. Process then feeds one sample per call through it. There is no tail
 * handling, so the module is active only while its parent is.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;

using GameSynth.Properties;
using GameSynth.DSP;


namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioProcessor)]
    public class Chorus : Module
    {
        /// <summary>
        /// Rebuilt on every Initialize and set to null by Terminate, so Process works only between
        /// those two calls.
        /// </summary>
        private DSP.Chorus m_chorus;

        /// <summary>
        /// The fields below hold the most recent randomized settings; Initialize overwrites these
        /// defaults before they are used.
        /// </summary>
        DSP.Chorus.ChorusShape m_lfoShape;

        uint m_voices = 1;
        float m_delay = 1;
        float m_lfoRate = 1;
        float m_depth = 20;
        uint m_wetDryMix = 50;

        public Chorus()
        {
            m_name = "Chorus";
            m_bitmap = global::GameSynth.Properties.Resources.GSMI_Chorus;
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            // Integer voice count, 1..8.
            m_parameters.Add("Voices", new NumberParameter("Voices",
                                                           "Number of delayed voices",
                                                           "",
                                                           1,
                                                           1,
                                                           8,
                                                           NumberParameter.NumberType.Integer,
                                                           NumberParameter.Scale.Linear,
                                                           Parameter.Flags.Random));

            // Delay in seconds, 0.02..0.1.
            m_parameters.Add("Delay", new NumberParameter("Delay",
                                                          "Delay time",
                                                          "s",
                                                          0.05f,
                                                          0.02f,
                                                          0.1f,
                                                          NumberParameter.NumberType.Float,
                                                          NumberParameter.Scale.FrequencyNarrow,
                                                          Parameter.Flags.Random));

            // The two shape names are ordered to match the shapes array in Initialize, since the
            // drawn index is used directly on that array.
            m_parameters.Add("LFO Shape", new EnumParameter("LFO Shape", "Shape of the LFO", "", 0, new string[] { "Sine", "Triangle" }, Parameter.NoControl));

            m_parameters.Add("LFO Rate", new NumberParameter("LFO Rate",
                                                             "Rate of the LFO",
                                                             "Hz",
                                                             1.0f,
                                                             0.1f,
                                                             10.0f,
                                                             NumberParameter.NumberType.Float,
                                                             NumberParameter.Scale.FrequencyNarrow,
                                                             Parameter.Flags.Random));

            // Depth is a percentage, 1..100, stored as an integer type.
            m_parameters.Add("Depth", new NumberParameter("Depth",
                                                          "Depth of the modulation",
                                                          "%",
                                                          20.0f,
                                                          1.0f,
                                                          100.0f,
                                                          NumberParameter.NumberType.Integer,
                                                          NumberParameter.Scale.Linear,
                                                          Parameter.Flags.Random));

            // The percentage is kept as an integer 0..100 and passed to DSP.Chorus as is, not
            // divided by 100.
            m_parameters.Add("Wet/Dry Mix", new NumberParameter("Wet/Dry Mix",
                                                                "Mix between wet and dry signals",
                                                                "%",
                                                                50,
                                                                0,
                                                                100,
                                                                NumberParameter.NumberType.Integer,
                                                                NumberParameter.Scale.Linear,
                                                                Parameter.Flags.Random));
        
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
            m_delay = ((NumberParameter)m_parameters["Delay"]).GetRandomValue();
            m_lfoRate = ((NumberParameter)m_parameters["LFO Rate"]).GetRandomValue();
            m_depth = ((NumberParameter)m_parameters["Depth"]).GetRandomValue();
            // Cast to uint; the parameter limits this to 1..8.
            m_voices = (uint)((NumberParameter)m_parameters["Voices"]).GetRandomValue();

            m_wetDryMix = (uint)((NumberParameter)m_parameters["Wet/Dry Mix"]).GetRandomValue();

            // Index 0 maps to Sine and 1 to Triangle, matching the LFO Shape strings.
            DSP.Chorus.ChorusShape[] shapes = { DSP.Chorus.ChorusShape.Sine, DSP.Chorus.ChorusShape.Triangle };
            uint indexShape = (uint)((EnumParameter)m_parameters["LFO Shape"]).GetRandomValueIndex();
            m_lfoShape = shapes[indexShape];

            // Settings are fixed at construction, so a parameter change takes effect only on the
            // next Initialize.
            m_chorus = new DSP.Chorus(m_voices, m_delay, m_lfoShape, m_lfoRate, m_depth, m_wetDryMix);

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Mirrors the input's parent directly; without a tail, output ends on the same call
            // the parent stops.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float fInput = 0.0f;

            GetInputPlugValue(ref patch, 0, ref inputInstances, ref fInput);

            // Processes one sample in and one sample out per call.
            float result = m_chorus.Tick(fInput);

            patch.InstanceOutputs[calculationIndex, 0] = result;

        }

        public override void Terminate()
        {
            // Drops the DSP chorus; Initialize must run again before the next Process call.
            m_chorus = null;
        }
    }
}
