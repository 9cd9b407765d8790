/*
 * Runs a convolution of two audio inputs as a patch audio processor, with a gain control for each
 * input. Initialize draws the two gains in dB, converts them to linear, and sizes the convolution
 * window from the Quality setting. Process applies the gains (a connected gain plug replaces the
 * drawn gain) and convolves the inputs once both have been seen connected. Until then it outputs
 * their plain sum.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;

using GameSynth.DSP;
using GameSynth.Data;
using GameSynth.Properties;

using GVector = GameSynth.DSP.GVector<float>;


namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioProcessor)]
    public class Convolver : Module
    {
        /// <summary>
        /// Latches to true the first time both audio inputs report a value in a run, and is reset
        /// only by Initialize.
        /// </summary>
        private bool m_has2AudioInput;
        /// <summary>
        /// Window sizes selected by Quality / 3.
        /// </summary>
        private static readonly int[] m_WinSizeOptions = new int[] { 256, 512, 1024, 2048 };
        /// <summary>
        /// Created in Initialize; only used once both inputs are connected.
        /// </summary>
        private Convolution convolution = null;

        /// <summary>
        /// The two gains are linear amplitude factors, not dB.
        /// </summary>
        float m_gain1;
        float m_gain2;

        // Constants
        private const NumberParameter.Scale     m_sliderScale   = NumberParameter.Scale.LogDB;
        /// <summary>
        /// These limits are shared by the gain parameters and the control-plug mapping, so slider
        /// and modulation cover the same -96..12 dB range.
        /// </summary>
        private const float                     m_sliderMin     = -96;
        private const float                     m_sliderMax     = 12;

        public Convolver()
        {
            m_name = "Convolver";
            m_bitmap = global::GameSynth.Properties.Resources.GSMI_Convolver;
            m_bIsDurationModifier = false;
            Size size = DEFAULT_SIZE;
            size.Width += 10;
            m_size = size;

            m_inputDefs.Add("input1", new ModulePlug("input1", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("input2", new ModulePlug("input2", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("gain1", new ModulePlug("gain1", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));
            m_inputDefs.Add("gain2", new ModulePlug("gain2", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            m_parameters.Add("Gain1", new NumberParameter("Gain1",
                                                                  "Gain adjustment",
                                                                  "dB",
                                                                  -9.0f,
                                                                  m_sliderMin,
                                                                  m_sliderMax,
                                                                  NumberParameter.NumberType.Float,
                                                                  NumberParameter.Scale.LogDB,
                                                                  Parameter.Flags.Random));

            m_parameters.Add("Gain2", new NumberParameter("Gain2",
                                                                  "Gain adjustment",
                                                                  "dB",
                                                                  -9.0f,
                                                                  m_sliderMin,
                                                                  m_sliderMax,
                                                                  NumberParameter.NumberType.Float,
                                                                  NumberParameter.Scale.LogDB,
                                                                  Parameter.Flags.Random));

            m_parameters.Add("Quality", new NumberParameter("Quality",
                                                                  "Quality",
                                                                  "",
                                                                  5.0f,
                                                                  0.0f,
                                                                  10.0f,
                                                                  NumberParameter.NumberType.Integer,
                                                                  NumberParameter.Scale.Linear,
                                                                  Parameter.NoFlags));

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
            NumberParameter param1 = ((NumberParameter)m_parameters["Gain1"]);
            // The drawn dB value is converted to a linear factor once here; a connected control
            // plug replaces it later.
            m_gain1 = AudioUtils.DBToLinear(param1.GetRandomValue());

            NumberParameter param2 = ((NumberParameter)m_parameters["Gain2"]);
            m_gain2 = AudioUtils.DBToLinear(param2.GetRandomValue());

            // Quality is read from its current Value, not drawn at random: 5 gives 1.67, index 1,
            // a 512 window; 10 gives 3.33, index 3, a 2048 window; 0..2 select 256.
            float fOption = (float)m_parameters["Quality"].Value / 3;
            convolution = new DSP.Convolution(m_WinSizeOptions[(int)fOption]);

            m_isProcessing = false;
            m_has2AudioInput = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Active while either audio input's parent is processing.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances) || patch.IsParentProcessing(1, ref inputInstances);

            float input1 = 0;
            float input2 = 0;

            bool is2InputConnected = GetInputPlugValue(ref patch, 0, ref inputInstances, ref input1);
            // The &= operator does not short-circuit, so input 2 is always read; the flag is true
            // only if both calls return true.
            is2InputConnected &= GetInputPlugValue(ref patch, 1, ref inputInstances, ref input2);

            if( !m_has2AudioInput && is2InputConnected )
                m_has2AudioInput = true;

            float gainInput = 0;
            // A connected gain1 plug overrides the gain for this and every later sample of the
            // run.
            if(GetInputPlugValue(ref patch, 2, ref inputInstances, ref gainInput))
            {
                // IMPORTANT to ensure it has exactly the same range as the user slider
                m_gain1 = AudioUtils.LogDBScaleIndexToAmplitude(gainInput, m_sliderMin, m_sliderMax);
            }
            // The same gainInput variable is reused, so this call overwrites the gain1 control
            // value, which has already been applied.
            if(GetInputPlugValue(ref patch, 3, ref inputInstances, ref gainInput))
            {
                // IMPORTANT to ensure it has exactly the same range as the user slider
                m_gain2 = AudioUtils.LogDBScaleIndexToAmplitude(gainInput, m_sliderMin, m_sliderMax);
            }

            input1 *= m_gain1;
            input2 *= m_gain2;

            // Convolves only after both inputs have connected; otherwise it passes the sum of the
            // gained inputs.
            if(m_has2AudioInput)
                patch.InstanceOutputs[calculationIndex, 0] = convolution.Tick(input1, input2);
            else
                patch.InstanceOutputs[calculationIndex, 0] = input1 + input2;

        }

        public override void Terminate()
        {
            // Leaves the convolution in place; the next Initialize replaces it.
            return;
        }

    }
}
