/*
 * Wraps a Chorus DSP unit as a voice effect. The constructor declares six parameters. Initialize
 * reads this instance's current values from the patch, builds the Chorus with the delay converted
 * from ms to seconds, and allocates control-rate buffers. Process refreshes LFO rate, depth and
 * dry/wet mix each block from their base values plus modulation, then hands the audio to the
 * Chorus. Voices, delay and LFO shape stay fixed until the next Initialize, and after Terminate,
 * Initialize must run again before Process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.VoiceFX
{
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXChorus : VoiceFXEffect
    {
        #region Member Variables

        /// <summary>
        /// True only while the last Process call received samples.
        /// </summary>
        bool m_isProcessing;

        private Chorus m_chorus;

        /// <summary>
        /// Parameter info for this instance, keyed by the names registered in the constructor; the
        /// keys used in Initialize and Process must match them exactly.
        /// </summary>
        private Dictionary<string, GeneralParameterInfo> m_parameterMap;

        /// <summary>
        /// Per-block control values for the three modulable parameters, created by the patch at its
        /// control rate.
        /// </summary>
        private float[] m_lfoRateBuffer;
        private float[] m_depthBuffer;
        private float[] m_wetDryMixBuffer;

        #endregion Member Variables

        #region Constructor

        public VoiceFXChorus()
        {
            m_name = "Chorus";
            // Only LFO Rate, Depth and Dry/Wet Mix are marked Modulable, and Process updates just
            // those three each block.
            m_parameters.Add("Voices",
                new VoiceFXNumberParameter("Voices", "Number of delayed voices", "",
                1f, 1f, 8f,
                NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.None, Parameter.Flags.None));
            m_parameters.Add("Delay",
                new VoiceFXNumberParameter("Delay", "Delay time", "ms",
                50f, 20f, 100f,
                NumberParameter.NumberType.Integer, NumberParameter.Scale.FrequencyNarrow,
                VoiceFXParameter.ModulationFlags.None, Parameter.Flags.None));
            // The selected index is cast to Chorus.ChorusShape in Initialize, so the order Sine,
            // Triangle must match that enum.
            m_parameters.Add("LFO Shape",
                new EnumParameter("LFO Shape", "Shape of the LFO", "",
                0, new string[] { "Sine", "Triangle" },
                Parameter.Flags.None));
            m_parameters.Add("LFO Rate",
                new VoiceFXNumberParameter("LFO Rate", "Rate of the LFO", "Hz",
                1f, 0.1f, 10f,
                NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow,
                VoiceFXParameter.ModulationFlags.Modulable, VoiceFXParameter.AllFlags));
            m_parameters.Add("Depth",
                new VoiceFXNumberParameter("Depth", "Depth of the modulation", "%",
                20f, 1f, 100f,
                NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.Modulable, VoiceFXParameter.AllFlags));
            m_parameters.Add("Dry/Wet Mix",
                new VoiceFXNumberParameter("Dry/Wet Mix", "Mix between wet and dry signals", "%",
                50f, 0f, 100f,
                NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.Modulable, VoiceFXParameter.AllFlags));
        }

        #endregion Constructor

        #region Properties

        public override System.Drawing.Image Icon
        {
            get { return Resources.GS_VoiceFX_LB_Icon_Chorus; }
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

            uint voices = (uint)m_parameterMap["Voices"].CurrentValue;
            // Delay is entered in ms, so 50 ms becomes 0.05 s.
            float delay = m_parameterMap["Delay"].CurrentValue * 0.001f;
           
            Chorus.ChorusShape lfoShape = (Chorus.ChorusShape)patch.GetEnumParameterValueFromInfo(m_parameterMap["LFO Shape"]);
            float lfoRate = m_parameterMap["LFO Rate"].CurrentValue;
            float depth = m_parameterMap["Depth"].CurrentValue;
            float wetDryMix = m_parameterMap["Dry/Wet Mix"].CurrentValue;
            m_chorus = new Chorus(voices, delay, lfoShape, lfoRate, depth, wetDryMix);

            // Prepares the Chorus for blocks of the patch's control buffer size.
            m_chorus.InitForBlockProcessing(patch.GetControlBufferSize());

            m_isProcessing = false;

            m_lfoRateBuffer = patch.MakeControlRateBuffer();
            m_depthBuffer = patch.MakeControlRateBuffer();
            m_wetDryMixBuffer = patch.MakeControlRateBuffer();

            return true;
        }

        public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
        {
            // An empty block marks the effect idle and leaves the audio untouched.
            m_isProcessing = inputLength > 0;
            if (m_isProcessing)
            {
                // The cast requires the patch to be a VoiceFXPatch. Each buffer is first filled
                // with the parameter's values, then modulation is applied to it, in that order.
                VoiceFXPatch voiceFXPatch = patch as VoiceFXPatch;
                GeneralParameterInfo info = m_parameterMap["LFO Rate"];
                voiceFXPatch.GetParameterValuesFromInfo(info, m_lfoRateBuffer);
                voiceFXPatch.GetModulationValues(info, m_lfoRateBuffer);

                info = m_parameterMap["Depth"];
                voiceFXPatch.GetParameterValuesFromInfo(info, m_depthBuffer);
                voiceFXPatch.GetModulationValues(info, m_depthBuffer);

                info = m_parameterMap["Dry/Wet Mix"];
                voiceFXPatch.GetParameterValuesFromInfo(info, m_wetDryMixBuffer);
                voiceFXPatch.GetModulationValues(info, m_wetDryMixBuffer);

                // Hands audioData, the channel, the three control buffers and a2kRate to the
                // Chorus.
                m_chorus.ProcessFirstChannel(audioData, inputLength, channel, m_lfoRateBuffer,
                    m_depthBuffer, m_wetDryMixBuffer, a2kRate);
            }
            // Every input sample is reported as processed, including when idle.
            processedLength = inputLength;
        }

        /// <summary>
        /// Releases the Chorus, the map and the buffers; Initialize must run again before the next
        /// Process.
        /// </summary>
        public override bool Terminate()
        {
            m_chorus = null;
            m_parameterMap = null;
            m_lfoRateBuffer = null;
            m_depthBuffer = null;
            m_wetDryMixBuffer = null;
            return true;
        }

        #endregion Methods
    }
}
