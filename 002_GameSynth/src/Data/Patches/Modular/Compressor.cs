/*
 * Wraps a DSP compressor as a single-input, single-output patch audio processor. Initialize reads
 * threshold, ratio, knee, pre-gain, post-gain, attack and release from the parameters and builds a
 * new compressor with the global sample rate and peak envelope detection. Process wraps each
 * incoming sample in a one-element buffer, runs it through the compressor and writes the first
 * result. The module has no tail and is active only while its parent processes.
 */
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;

using GameSynth.Properties;
using GameSynth.DSP;

using GVector = GameSynth.DSP.GVector<float>;


namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioProcessor)]
    public class Compressor : Module
    {
        /// <summary>
        /// Null until Initialize and set to null again by Terminate; Process dereferences it, so
        /// calls must follow that order.
        /// </summary>
        private DSP.Compressor m_compressor = null;

        public Compressor()
        {
            m_name = "Compressor";
            m_bitmap = global::GameSynth.Properties.Resources.GSMI_Compressor;
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;
            // Widened to fit the longer parameter set.
            m_size.Width += 30;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            // Threshold in dB, -96..12. Every parameter here uses Parameter.NoFlags rather than
            // the Random flag the other modules use, although Initialize still reads each one
            // through GetRandomValue.
            m_parameters.Add("Threshold", new NumberParameter("Threshold",
                                                              "Level at which the compression starts",
                                                              "dB",
                                                              -20.0f,
                                                              -96.0f,
                                                              12f,
                                                              NumberParameter.NumberType.Float,
                                                              NumberParameter.Scale.LogDB,
                                                              Parameter.NoFlags));
            // The dictionary key is "Ratio" while the display name is "Ratio (1:x)"; Initialize
            // looks the parameter up by the key, so the key must not change.
            m_parameters.Add("Ratio", new NumberParameter("Ratio (1:x)",
                                                          "Compression Ratio",
                                                          "",
                                                          10.0f,
                                                          1.0f,
                                                          20.0f,
                                                          NumberParameter.NumberType.Integer,
                                                          NumberParameter.Scale.Exp10Center,
                                                          Parameter.NoFlags));
            // Knee in the 0..1 range.
            m_parameters.Add("Knee", new NumberParameter("Knee",
                                                         "Compression Knee",
                                                         "",
                                                         0.2f,
                                                         0.0f,
                                                         1.0f,
                                                         NumberParameter.NumberType.Float,
                                                         NumberParameter.Scale.Exp01Center,
                                                         Parameter.NoFlags));
            // Gain applied before envelope detection, in dB, -96..12.
            m_parameters.Add("PreGain", new NumberParameter("PreGain",
                                                                "Amplifies the audio signal prior to envelope detection",
                                                                "dB",
                                                                0.0f,
                                                                -96.0f,
                                                                12f,
                                                                NumberParameter.NumberType.Float,
                                                                NumberParameter.Scale.LogDB,
                                                                Parameter.NoFlags));
            // Gain applied after compression, in dB, with the same range as PreGain.
            m_parameters.Add("PostGain", new NumberParameter("PostGain",
                                                            "Amplifies the audio signal after compression",
                                                            "dB",
                                                            0.0f,
                                                            -96.0f,
                                                            12f,
                                                            NumberParameter.NumberType.Float,
                                                            NumberParameter.Scale.LogDB,
                                                            Parameter.NoFlags));
            // Attack in ms, 0..200.
            m_parameters.Add("Attack Time", new NumberParameter("Attack Time",
                                                                "Attack Time",
                                                                "ms",
                                                                10,
                                                                0,
                                                                200,
                                                                NumberParameter.NumberType.Float,
                                                                NumberParameter.Scale.Exp10Center,
                                                                Parameter.NoFlags));
            // Release in ms, 10..3000.
            m_parameters.Add("Release Time", new NumberParameter("Release Time",
                                                                "Release Time",
                                                                "ms",
                                                                50,
                                                                10,
                                                                3000,
                                                                NumberParameter.NumberType.Float,
                                                                NumberParameter.Scale.Exp100Center,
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
            // Each setting is read into a local and passed to the constructor positionally, so the
            // argument order below must match the constructor's parameters.
            float fThreshold  = (float)((NumberParameter)m_parameters["Threshold"]).GetRandomValue();
            float fRatio      = (float)((NumberParameter)m_parameters["Ratio"]).GetRandomValue();
            float fKnee       = (float)((NumberParameter)m_parameters["Knee"]).GetRandomValue();
            float fPreGain    = (float)((NumberParameter)m_parameters["PreGain"]).GetRandomValue();
            float fPostGain   = (float)((NumberParameter)m_parameters["PostGain"]).GetRandomValue();
            float fAttackTime = (float)((NumberParameter)m_parameters["Attack Time"]).GetRandomValue();
            float fRelesaseTime = (float)((NumberParameter)m_parameters["Release Time"]).GetRandomValue();

            // A fresh compressor is built on every Initialize, so envelope state never carries
            // over between runs; the argument after release is passed as a literal 0.
            m_compressor = new DSP.Compressor(fThreshold, 
                                              fRatio, 
                                              fKnee,
                                              fPreGain,
                                              fPostGain,
                                              fAttackTime,
                                              fRelesaseTime,
                                              0,
                                              GameSynth.Globals.Settings.SampleRate,
                                              DSP.EnvelopeDetector.DetectionMode.Peak);

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Mirrors the parent of the single input; output ends on the same call the parent
            // stops.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float fInput = 0.0f;

            GetInputPlugValue(ref patch, 0, ref inputInstances, ref fInput);

            float[] buffer = {fInput};       // Set the buffer to mono as scheduler processes one sample at a time

            // Process that sample
            float[] result =  m_compressor.Process(buffer, 1);

            // The count argument of 1 means exactly one frame is processed, so only element 0 of
            // the result is read.
            patch.InstanceOutputs[calculationIndex, 0] = result[0];

        }

        public override void Terminate()
        {
            // Drops the compressor; Initialize must run again before the next Process call.
            m_compressor = null;
        }
    }
}
