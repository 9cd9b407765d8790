/*
 * Degrades a single audio input by holding samples for several frames and reducing their bit
 * depth. Initialize draws the hold factor and bit count and builds a new decimator and quantifier
 * from them. Process runs each sample through the decimator, then the quantifier. The module has
 * no tail and follows its parent's processing state.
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
    public class Degrader : Module
    {
        Quantifier m_quantifier;
        Decimator m_decimator;

        /// <summary>
        /// Defaults only; Initialize overwrites both before use.
        /// </summary>
        uint m_numBits = 8;
        uint m_factor = 1;

        public Degrader()
        {
            m_name = "Degrader";
            m_bitmap = global::GameSynth.Properties.Resources.GSMI_Degrader;
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            // Integer bit count, 1..16.
            m_parameters.Add("Quantification", new NumberParameter("Quantification",
                                                                   "Simulates the number of bits on which the signal will be coded.",
                                                                   "bits",
                                                                   8.0f,
                                                                   1.0f,
                                                                   16.0f,
                                                                   NumberParameter.NumberType.Integer,
                                                                   NumberParameter.Scale.Linear,
                                                                   Parameter.Flags.Random));
            // Integer hold factor, 1..32; a value of 1 holds each sample for a single frame.
            m_parameters.Add("Decimation", new NumberParameter("Decimation",
                                                               "Number of frames during which a sample is hold.",
                                                               "x",
                                                               1.0f,
                                                               1.0f,
                                                               32.0f,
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
            // The double cast truncates toward zero to reach uint; the value is already an
            // integer-type parameter within 1..32.
            m_factor = (uint)(float)((NumberParameter)m_parameters["Decimation"]).GetRandomValue();
            m_decimator = new Decimator();
            m_decimator.Init(m_factor);

            // Truncated in the same way; the range is 1..16.
            m_numBits = (uint)(float)((NumberParameter)m_parameters["Quantification"]).GetRandomValue();
            m_quantifier = new Quantifier();
            m_quantifier.Init(m_numBits);

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float fInput = 0.0f;

            GetInputPlugValue(ref patch, 0, ref inputInstances, ref fInput);

            // Process that sample. Desimator first !!!
            float fResult = m_decimator.Tick(fInput);
            // The held value is quantized, so each held sample keeps a single quantized level for
            // the whole hold.
            fResult = m_quantifier.Tick(fResult);

            patch.InstanceOutputs[calculationIndex, 0] = fResult;
        }

        public override void Terminate()
        {
            // Both units are dropped, so Initialize must run again before the next Process call.
            m_quantifier = null;
            m_decimator = null;

        }
	
    }
}
