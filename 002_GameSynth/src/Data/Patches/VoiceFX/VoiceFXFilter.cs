/*
 * Runs a 12 dB multimode filter over each block; its type is fixed at Initialize, and its cutoff
 * and resonance are modulated at control rate. Process fills both control buffers from the patch
 * and scales cutoff from hertz to a fraction of the sample rate. It then silences samples past the
 * input and hands the whole buffer to the filter. The processed length reported is the input
 * length.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.VoiceFX
{
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXFilter : VoiceFXEffect
    {
        private bool m_isProcessing;
        protected MultiModeFilter m_filter;

        /// <summary>
        /// Cutoff values start in hertz and are scaled in place every block.
        /// </summary>
        float[] m_cutOffBuffer;
        float[] m_resonanceBuffer;

        protected Dictionary<string, GeneralParameterInfo> m_parameterMap;

        public override Image Icon { get { return Properties.Resources.GS_VoiceFX_LB_Icon_Filter; } }
        public override bool IsProcessing { get { return m_isProcessing; } }

        public VoiceFXFilter()
            : base()
        {
            m_name = "Filter";

            // The choice index selects from the array in Initialize, so both lists must stay in
            // the same order.
            m_parameters.Add("Type", new EnumParameter("Type", "Filter type", "", 0, new string[] { "Lowpass", "Highpass", "Bandpass" }, 
                                                       VoiceFXParameter.NoFlags));
            m_parameters.Add("Cutoff", new VoiceFXNumberParameter("Cutoff",
                                                                  "Cutoff frequency of the filter",
                                                                  "Hz", 1000.0F, 10.0F, 20000.0F,
                                                                  NumberParameter.NumberType.Integer,
                                                                  NumberParameter.Scale.Exp1000Center,
                                                                  VoiceFXParameter.ModulationFlags.Modulable,
                                                                  VoiceFXParameter.AllFlags));
            m_parameters.Add("Resonance", new VoiceFXNumberParameter("Resonance",
                                                                     "Resonance of the filter",
                                                                     "", 1.0F, 0.1f, 10.0F,
                                                                     NumberParameter.NumberType.Float,
                                                                     NumberParameter.Scale.Linear,
                                                                     VoiceFXParameter.ModulationFlags.Modulable,
                                                                     VoiceFXParameter.AllFlags));
        }

        public override bool Initialize(Patch patch)
        {
            m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

            // An index outside 0 to 2 throws IndexOutOfRangeException.
            MultiModeFilter.Type filterType =
                new MultiModeFilter.Type[] { MultiModeFilter.Type.Lowpass12dB,
                                             MultiModeFilter.Type.Highpass12dB,
                                             MultiModeFilter.Type.Bandpass12dB }
                [patch.GetEnumParameterValueFromInfo(m_parameterMap["Type"])];

            m_filter = new MultiModeFilter(filterType);
            m_isProcessing = false;

            m_cutOffBuffer = patch.MakeControlRateBuffer();
            m_resonanceBuffer = patch.MakeControlRateBuffer();

            return true;
        }

        public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
        {
            m_isProcessing = inputLength > 0;

            if (m_isProcessing)
            {
                // Get cut off control values
                VoiceFXPatch vfxPatch = patch as VoiceFXPatch;
                GeneralParameterInfo paramInfo = m_parameterMap["Cutoff"];

                vfxPatch.GetParameterValuesFromInfo(paramInfo, m_cutOffBuffer);
                vfxPatch.GetModulationValues(paramInfo, m_cutOffBuffer);

                // Example: the default 1000 Hz at a 48000 Hz sample rate becomes about 0.0208.
                MathUtils.ArrayMultiply(m_cutOffBuffer, 1.0f / Globals.Settings.SampleRate);

                paramInfo = m_parameterMap["Resonance"];
                vfxPatch.GetParameterValuesFromInfo(paramInfo, m_resonanceBuffer);
                vfxPatch.GetModulationValues(paramInfo, m_resonanceBuffer);

                // The filter gets no length, so samples past the input are zeroed before it reads
                // them.
                for (int i = inputLength; i < audioData.Length; i++)
                {
                    audioData[i] = 0.0f;
                }

                m_filter.Process(audioData, m_cutOffBuffer, m_resonanceBuffer, a2kRate, channel);
            }

            processedLength = inputLength;
        }

        public override bool Terminate()
        {
            // Process cannot run again until Initialize rebuilds the filter and buffers.
            m_filter = null;
            m_parameterMap = null;
            m_cutOffBuffer = null;
            m_resonanceBuffer = null;
            return true;
        }
    } // VoiceFXFilter
}
