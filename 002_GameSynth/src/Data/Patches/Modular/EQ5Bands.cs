/*
 * Applies a five-band equalizer, edited through a curve parameter, to audio as a patch module with
 * no tail. The constructor creates a DSP EQ and hands it to the EQ Control parameter. Initialize
 * takes that parameter's current value as the EQ, or a new one if the value is null, and sets its
 * input and output gains from Pre-gain and Post-gain converted from dB. Process follows the audio
 * parent's state and writes one ticked sample to output 0.
 */
using System.Drawing;

using GameSynth.DSP;
using GameSynth.Properties;

using Microsoft.Win32;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class EQ5Bands : Module
    {
        GameSynth.DSP.EQ5Bands m_eq;
        float m_inputGain = 1.0f;
        float m_outputGain = 1.0f;

        public EQ5Bands()
        {
            m_name = "EQ (5 bands)";
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;
            m_size.Width += 40;

            // This instance is passed to the EQ Control parameter, which Initialize later reads
            // back through Value.
            m_eq = new GameSynth.DSP.EQ5Bands();

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1.0f)));

            m_parameters.Add("EQ Control", new EQCurveParameter("EQ Control", "Control the EQ", m_eq));
            // Pre-gain and Post-gain span -96 to 12 dB and, unlike the other parameters here,
            // carry no Random flag.
            m_parameters.Add("Pre-gain", new NumberParameter("Pre-gain", "Pre-gain", "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB));
            m_parameters.Add("Post-gain", new NumberParameter("Post-gain", "Post-gain", "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB));

            m_bitmap = Properties.Resources.GSMI_Eq5Bands;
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
            // The value is cast to the DSP EQ type; a null value falls back to a default EQ.
            m_eq = (GameSynth.DSP.EQ5Bands)m_parameters["EQ Control"].Value;
            if (m_eq == null)
                m_eq = new GameSynth.DSP.EQ5Bands();
            m_eq.InputGain = AudioUtils.DBToLinear(((NumberParameter)m_parameters["Pre-gain"]).GetRandomValue());
            m_eq.OutputGain = AudioUtils.DBToLinear(((NumberParameter)m_parameters["Post-gain"]).GetRandomValue());

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float input = 0.0f;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            float output = m_eq.Tick(input * m_inputGain);
            
            patch.InstanceOutputs[calculationIndex, 0] = output * m_outputGain;
        }

        public override void Terminate()
        {
            // Process needs a new Initialize after this, since m_eq becomes null.
            m_eq = null;
        }
    }
}
