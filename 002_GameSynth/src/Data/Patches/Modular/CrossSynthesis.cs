/*
 * Wraps a DSP cross-synthesis unit as a patch audio processor that combines a carrier and a
 * modulator input into one output. It has no user parameters: Initialize builds the unit with
 * fixed arguments, and Process ticks it once per sample while either parent is active.
 */
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;

using GameSynth.DSP;
using GameSynth.Data;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioProcessor)]
    public class CrossSynthesis : Module
    {
        /// <summary>
        /// Replaced with a new instance on every Initialize, so analysis state does not carry over
        /// between runs.
        /// </summary>
        DSP.CrossSynthesis m_crossSynthesis;

        public CrossSynthesis()
        {
            m_name = "Cross Synthesis";
            m_bitmap = global::GameSynth.Properties.Resources.GSMI_CrossSynthesis;
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;
            m_size.Width += 60;

            m_inputDefs.Add("carrier", new ModulePlug("carrier", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f)));
            m_inputDefs.Add("modulator", new ModulePlug("modulator", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0.0f)));

            m_outputDefs.Add("output", new ModulePlug("output",ModulePlug.PlugType.Audio,ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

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
            m_crossSynthesis = new DSP.CrossSynthesis();
            // Fixed arguments 2048 and 32; Init is called on the new instance before any Tick.
            m_crossSynthesis.Init(2048, 32);
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Either input's parent keeps the module active.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances) || patch.IsParentProcessing(1, ref inputInstances);

            float inputCarrier = 0.0f;
            float inputModulator = 0.0f;

            GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputCarrier);
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref inputModulator);

            // The carrier is passed first and the modulator second, matching plug indices 0 and 1.
            float result = m_crossSynthesis.Tick(inputCarrier, inputModulator);

            patch.InstanceOutputs[calculationIndex, 0] = result;
        }

        public override void Terminate()
        {
            return;
        }
    }
}
