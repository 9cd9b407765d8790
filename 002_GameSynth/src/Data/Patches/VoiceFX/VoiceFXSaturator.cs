/*
 * Distorts audio through a chain of input gain, a selectable shaping curve, output gain and an
 * optional DC blocker. The curve type and the DC switch are read once in Initialize. Pre gain,
 * post gain and saturation are refilled into control-rate buffers on each Process call so they can
 * be modulated. The two gains are set in dB and turned into linear factors, and their last values
 * are kept between calls for ApplyGain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GameSynth.DSP;
namespace GameSynth.Data.Patches.VoiceFX
{
    /// <summary>
    /// Represents a saturator effect.
    /// </summary>
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXSaturator : VoiceFXEffect
    {
        /// <summary>
        /// Both gain parameters share this range in dB.
        /// </summary>
        const float GAIN_MIN = -96.0f;

        const float GAIN_MAX = 12.0f;

        bool m_isProcessing;

        public override Image Icon
        {
            get { return GameSynth.Properties.Resources.GS_VoiceFX_LB_Icon_Saturator; }
        }

        public override bool IsProcessing
        {
            get { return m_isProcessing; }
        }

        /// <summary>
        /// Saturator's constructor.
        /// </summary>
        public VoiceFXSaturator()
        {
            m_name = "Saturator";
            // Initialize casts the selected index straight to Saturator.Type, so this name order
            // has to match that enum; the default of 1 picks Power B.
            m_parameters.Add("Type", new EnumParameter(
                "Type",
                "Type of the non-lenear transfer function",
                "",
                1,
                new string[] { "Power A", "Power B", "Tanh", "Cubic", "Cos", "ArcTan", "Pre-amp" },
                Parameter.NoFlags));
            m_parameters.Add("Saturation", new VoiceFXNumberParameter(
                "Saturation",
                "Amount of saturation",
                "",
                0.5f,
                0.0f,
                1.0f,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
            m_parameters.Add("Pre Gain", new VoiceFXNumberParameter(
                "Pre Gain",
                "Input gain",
                "dB",
                0.0f,
                GAIN_MIN,
                GAIN_MAX,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.LogDB,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
            m_parameters.Add("Post Gain", new VoiceFXNumberParameter(
                "Post Gain",
                "Output gain",
                "dB",
                0.0f,
                GAIN_MIN,
                GAIN_MAX,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.LogDB,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
            m_parameters.Add("Block DC", new BooleanParameter(
                "Block DC",
                "Remove DC offset from the output",
                false,
                Parameter.NoFlags));
        }

        /// <summary>
        /// Initializes the saturator.
        /// </summary>
        /// <param name="patch">current patch</param>
        /// <returns>true if the AudioProcessor is correctly initialized, false otherwise</returns>
        public override bool Initialize(Patch patch)
        {
            m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);
            // Read once, so changing Block DC needs a new Initialize; the DC remover exists only
            // when this is on.
            m_blockDC = (bool)patch.GetSingleParameterValue(m_parameterMap["Block DC"]);
            m_isProcessing = false;
            Saturator.Type type = (Saturator.Type)patch.GetEnumParameterValueFromInfo(m_parameterMap["Type"]);
            m_saturator = new Saturator();
            // Saturation here is only the starting setting; Process passes per-block values
            // through m_saturationBuffer.
            m_saturator.Init(type, m_parameterMap["Saturation"].CurrentValue);
            if(m_blockDC)
                m_DCRemover = new DCRemover();
            m_preGainBuffer = patch.MakeControlRateBuffer();
            m_postGainBuffer = patch.MakeControlRateBuffer();
            m_saturationBuffer = patch.MakeControlRateBuffer();
            // The last gains are seeded from the current settings so the first ApplyGain call
            // starts from them rather than from zero.
            m_lastPreGain = AudioUtils.DBToLinear(m_parameterMap["Pre Gain"].CurrentValue);
            m_lastPostGain = AudioUtils.DBToLinear(m_parameterMap["Post Gain"].CurrentValue);
            return true;
        }

        /// <summary>
        /// Processes the audio data to output.
        /// </summary>
        /// <param name="audioData">The audio data to be processed</param>
        /// <param name="inputLength">The length of input audio data</param>
        /// <param name="processedLength">Used to update the length of output audio data</param>
        /// <param name="channel">Number of channels of the audio data</param>
        /// <param name="a2kRate">The length of the audio for each block</param>
        /// <param name="patch">The instance of the patch, pass it in so that the audio effect can get the latest parameter values.</param>
        public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
        {
            m_isProcessing = (inputLength > 0);
            if (m_isProcessing)
            {
                // The patch is cast to VoiceFXPatch for its modulation lookups, so this effect
                // expects to run inside a VoiceFX patch.
                VoiceFXPatch patchFx = patch as VoiceFXPatch;
                GeneralParameterInfo info = m_parameterMap["Pre Gain"];
                patchFx.GetParameterValuesFromInfo(info, m_preGainBuffer);
                patchFx.GetModulationValues(info, m_preGainBuffer);
                // The gain buffers go through DBToLinear before ApplyGain uses them; saturation
                // stays in its 0 to 1 range.
                AudioUtils.DBToLinear(m_preGainBuffer);
                info = m_parameterMap["Post Gain"];
                patchFx.GetParameterValuesFromInfo(info, m_postGainBuffer);
                patchFx.GetModulationValues(info, m_postGainBuffer);
                AudioUtils.DBToLinear(m_postGainBuffer);
                info = m_parameterMap["Saturation"];
                patchFx.GetParameterValuesFromInfo(info, m_saturationBuffer);
                patchFx.GetModulationValues(info, m_saturationBuffer);
                // Order matters: the gain before the curve sets how hard the signal drives it,
                // while the gain after only rescales the shaped result.
                AudioUtils.ApplyGain(audioData, channel, a2kRate, m_preGainBuffer, ref m_lastPreGain);
                m_saturator.ProcessFirstChannel(audioData, inputLength, channel, m_saturationBuffer, a2kRate);
                AudioUtils.ApplyGain(audioData, channel, a2kRate, m_postGainBuffer, ref m_lastPostGain);
                // DC removal runs last, on the post-gain output, and only when m_DCRemover was
                // created.
                if(m_blockDC)
                    m_DCRemover.ProcessFirstChannel(audioData, inputLength, channel);
            }
            // The length is unchanged; unlike the reverb, this effect adds no tail.
            processedLength = inputLength;
        }

        /// <summary>
        /// Terminates the saturator.
        /// </summary>
        /// <returns>true if the AudioProcessor is correctly terminated, false otherwise</returns>
        public override bool Terminate()
        {
            // Terminate drops every working object, so Initialize must run again before Process.
            m_preGainBuffer = null;
            m_postGainBuffer = null;
            m_saturationBuffer = null;
            m_parameterMap = null;
            m_saturator = null;
            m_DCRemover = null;
            return true;
        }
        #region Private members

        Saturator m_saturator;

        DCRemover m_DCRemover;

        bool m_blockDC;

        float[] m_preGainBuffer;

        float[] m_postGainBuffer;

        float[] m_saturationBuffer;

        /// <summary>
        /// Linear gain carried between calls; ApplyGain takes it by reference.
        /// </summary>
        float m_lastPreGain;

        float m_lastPostGain;

        Dictionary<string, GeneralParameterInfo> m_parameterMap;

        #endregion //Private members
    }
}
