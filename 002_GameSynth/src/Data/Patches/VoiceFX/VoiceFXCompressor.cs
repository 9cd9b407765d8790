/*
 * Wraps a Compressor DSP unit as a voice effect. The constructor declares seven parameters.
 * Initialize reads this instance's values once, builds the Compressor with the engine sample rate
 * and peak envelope detection, and allocates control-rate buffers for the two gains. Process
 * refreshes pre and post gain each block from base values plus modulation, then passes the audio
 * to the Compressor. Threshold, ratio, knee, attack and release stay as set at Initialize, and
 * after Terminate, Initialize must run again before Process.
 */
using System.Collections.Generic;
using System.Drawing;
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.VoiceFX
{
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXCompressor : VoiceFXEffect
    {
        #region Member Variables

        /// <summary>
        /// True only while the last Process call received a non-empty block.
        /// </summary>
        bool m_isProcessing;

        private Compressor m_compressor;

        /// <summary>
        /// Per-block control values holding the Pre Gain and Post Gain parameters.
        /// </summary>
        float[] m_preGainBuffer;
        float[] m_postGainBuffer;

        /// <summary>
        /// Keys must match the names registered in the constructor exactly, including "Ratio
        /// (1:x)".
        /// </summary>
        Dictionary<string, GeneralParameterInfo> m_parameterMap;

        #endregion Member Variables

        #region Constructor

        public VoiceFXCompressor()
        {
            m_name = "Compressor";
            // Only Pre Gain and Post Gain are Modulable; every other setting is read once in
            // Initialize.
            m_parameters.Add("Threshold", 
                new VoiceFXNumberParameter("Threshold", "Level at which the compression starts", "dB", 
                -20, -60, 0, 
                NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB,  
                VoiceFXParameter.ModulationFlags.None, VoiceFXParameter.NoFlags));
            m_parameters.Add("Ratio (1:x)",
                new VoiceFXNumberParameter("Ratio (1:x)", "Compression Ratio", "",
                    10, 1, 20,
                    NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp10Center,
                    VoiceFXParameter.ModulationFlags.None, VoiceFXParameter.NoFlags)); 
            m_parameters.Add("Knee", 
                new VoiceFXNumberParameter("Knee", "Compression Knee", "",
                0.2f, 0, 1,
                NumberParameter.NumberType.Float, NumberParameter.Scale.Exp01Center,
                VoiceFXParameter.ModulationFlags.None, VoiceFXParameter.NoFlags));
            m_parameters.Add("Pre Gain", 
                new VoiceFXNumberParameter("Pre Gain", "Amplifies the audio signal prior to envelope detection", "dB",
                    0, -96, 12,
                    NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB,
                    VoiceFXParameter.ModulationFlags.Modulable, VoiceFXParameter.AllFlags));            
            m_parameters.Add("Post Gain", 
                new VoiceFXNumberParameter("Post Gain", "Amplifies the audio signal after compression", "dB",
                    0, -96, 12,
                    NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB,
                    VoiceFXParameter.ModulationFlags.Modulable, VoiceFXParameter.AllFlags));
            m_parameters.Add("Attack Time", 
                new VoiceFXNumberParameter("Attack Time", "Attack Time", "ms",
                10, 0, 200,
                NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp10Center,
                VoiceFXParameter.ModulationFlags.None, VoiceFXParameter.NoFlags));
            m_parameters.Add("Release Time", 
                new VoiceFXNumberParameter("Release Time", "Release Time", "ms", 50,
                10, 3000,
                NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp100Center,
                VoiceFXParameter.ModulationFlags.None, VoiceFXParameter.NoFlags));
          
        }

        #endregion Constructor

        #region Properties

        public override System.Drawing.Image Icon
        {
            get { return Resources.GS_VoiceFX_LB_Icon_Compressor; }
        }

        public override bool IsProcessing
        {
            get { return m_isProcessing; }
        }

        #endregion Properties

        #region Methods

        public override bool Initialize(Patch patch)
        {
            // Looks up parameter info for this effect's name and m_instanceCount.
            m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

            float preGain = m_parameterMap["Pre Gain"].CurrentValue;
            float postGain = m_parameterMap["Post Gain"].CurrentValue;
            float threshold = m_parameterMap["Threshold"].CurrentValue;
            float ratio = m_parameterMap["Ratio (1:x)"].CurrentValue;
            float knee = m_parameterMap["Knee"].CurrentValue;
            float attackTime = m_parameterMap["Attack Time"].CurrentValue;
            float releaseTime = m_parameterMap["Release Time"].CurrentValue;

            // Values are passed in the parameters' own units (dB, ratio, ms), and the Compressor
            // is given Globals.Settings.SampleRate and peak detection.
            m_compressor = new Compressor(threshold, ratio, knee, preGain, postGain, attackTime, releaseTime,
                0, Globals.Settings.SampleRate, EnvelopeDetector.DetectionMode.Peak);

            m_isProcessing = false;

            m_preGainBuffer = patch.MakeControlRateBuffer();
            m_postGainBuffer = patch.MakeControlRateBuffer();

            return true;
        }

        public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
        {
            // Any non-zero length counts as processing. processedLength is set before the branch,
            // so the out parameter is assigned on both paths.
            m_isProcessing = inputLength != 0;
            processedLength = inputLength;

            if (m_isProcessing)
            {
                // The cast requires the patch to be a VoiceFXPatch. Each gain buffer gets its base
                // values first, then modulation is applied.
                VoiceFXPatch voiceFXPatch = patch as VoiceFXPatch;
                GeneralParameterInfo info = m_parameterMap["Pre Gain"];
                voiceFXPatch.GetParameterValuesFromInfo(info, m_preGainBuffer);
                voiceFXPatch.GetModulationValues(info, m_preGainBuffer);

                info = m_parameterMap["Post Gain"];
                voiceFXPatch.GetParameterValuesFromInfo(info, m_postGainBuffer);
                voiceFXPatch.GetModulationValues(info, m_postGainBuffer);

                // Hands audioData, the channel, both gain buffers and a2kRate to the Compressor.
                m_compressor.Process(audioData, inputLength, channel, m_preGainBuffer, m_postGainBuffer, a2kRate);
            }
        }

        /// <summary>
        /// Releases the Compressor, the buffers and the map; Initialize must run again before the
        /// next Process.
        /// </summary>
        public override bool Terminate()
        {
            m_compressor = null;
            m_preGainBuffer = null;
            m_postGainBuffer = null;
            m_parameterMap = null;
            return true;
        }

        #endregion Methods
    }
}
