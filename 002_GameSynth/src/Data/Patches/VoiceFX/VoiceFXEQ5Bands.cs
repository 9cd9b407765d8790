/*
 * Applies a pre gain, a five-band equalizer and a post gain to each block; both gains are
 * modulable and applied at control rate. The constructor creates a fresh EQ5Bands to back the EQ
 * Control parameter. Initialize replaces it with the EQ5Bands stored in the patch for this
 * instance and calls ChangeType on each of its filters. Each gain keeps its own last value from
 * block to block for ApplyGain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using GameSynth.DSP;
using GameSynth.Data;

namespace GameSynth.Data.Patches.VoiceFX
{
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXEQ5Bands : VoiceFXEffect
    {
        private bool m_isProcessing;
        /// <summary>
        /// Replaced in Initialize by the patch's EQ object and set to null in Terminate.
        /// </summary>
        protected EQ5Bands m_eq;
        float[] m_preGainBuffer;
        float[] m_postGainBuffer;
        /// <summary>
        /// Previous block's final linear gains, passed by ref to ApplyGain; seeded from the
        /// starting dB values in Initialize.
        /// </summary>
        protected float m_lastPostGain;
        protected float m_lastPreGain;

        protected Dictionary<string, GeneralParameterInfo> m_parameterMap;

        public override Image Icon { get { return Properties.Resources.GS_VoiceFX_LB_Icon_EQ; } }
        public override bool IsProcessing { get { return m_isProcessing; } }
        
        public VoiceFXEQ5Bands()
            : base()
        {
            m_name = "EQ (5 bands)";

            // This instance only backs the EQ Control parameter; processing uses the one fetched
            // from the patch.
            m_eq = new EQ5Bands();
          
            m_parameters.Add("EQ Control", new EQCurveParameter("EQ Control", "Control the EQ", m_eq,
                                                                 VoiceFXParameter.Flags.None));

            m_parameters.Add("Pre Gain", new VoiceFXNumberParameter("Pre Gain",
                                                                        "Pre gain",
                                                                        "dB", 0.0F, -96.0F, 12.0F,
                                                                        NumberParameter.NumberType.Float,
                                                                        NumberParameter.Scale.LogDB,
                                                                        VoiceFXParameter.ModulationFlags.Modulable,
                                                                        VoiceFXParameter.AllFlags));

            m_parameters.Add("Post Gain", new VoiceFXNumberParameter("Post Gain",
                                                                        "Post gain",
                                                                        "dB", 0.0F, -96.0F, 12.0F,
                                                                        NumberParameter.NumberType.Float,
                                                                        NumberParameter.Scale.LogDB,
                                                                        VoiceFXParameter.ModulationFlags.Modulable,
                                                                        VoiceFXParameter.AllFlags));
        }

        public override bool Initialize(Patch patch)
        {
            m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

            // If the stored value is not an EQ5Bands, the as-cast yields null and the next line
            // throws.
            m_eq = patch.GetSingleParameterValue(m_parameterMap["EQ Control"]) as EQ5Bands;

            // Every filter's ChangeType is called once per Initialize, before any Process.
            m_eq.Filters.ForEach((MultiTypesEQFilter eq) => { eq.ChangeType(); });


            m_preGainBuffer = patch.MakeControlRateBuffer();
            m_postGainBuffer = patch.MakeControlRateBuffer();

            m_lastPostGain = AudioUtils.DBToAmp(m_parameterMap["Post Gain"].CurrentValue);
            m_lastPreGain = AudioUtils.DBToAmp(m_parameterMap["Pre Gain"].CurrentValue);

            return true;
        }

        public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
        {
            m_isProcessing = inputLength > 0;

            if (m_isProcessing)
            {
                // Apply Pre gain
                VoiceFXPatch vfxPatch = patch as VoiceFXPatch;

                // Both gain buffers are filled, modulated and converted to linear before either
                // gain is applied.
                GeneralParameterInfo paramInfo = m_parameterMap["Pre Gain"];
                vfxPatch.GetParameterValuesFromInfo(paramInfo, m_preGainBuffer);
                vfxPatch.GetModulationValues(paramInfo, m_preGainBuffer);
                AudioUtils.DBToLinear(m_preGainBuffer);

                paramInfo = m_parameterMap["Post Gain"];
                vfxPatch.GetParameterValuesFromInfo(paramInfo, m_postGainBuffer);
                vfxPatch.GetModulationValues(paramInfo, m_postGainBuffer);
                AudioUtils.DBToLinear(m_postGainBuffer);

                // The order is pre gain, EQ, then post gain; the gains get no length and cover the
                // whole buffer, while the EQ gets inputLength.
                AudioUtils.ApplyGain(audioData, channel, a2kRate, m_preGainBuffer, ref m_lastPreGain);
                m_eq.Process(audioData, inputLength, channel, a2kRate);
                AudioUtils.ApplyGain(audioData, channel, a2kRate, m_postGainBuffer, ref m_lastPostGain);
            }

            processedLength = inputLength;
        }

        public override bool Terminate()
        {
            // Process needs a new Initialize to fetch the EQ again after this.
            m_eq = null;
            m_parameterMap = null;
            m_preGainBuffer = null;
            m_postGainBuffer = null;
            return true;
        }       
    }
}
