/*
 * Reduces sample rate and bit depth: Initialize builds a Decimator and a Quantifier from the
 * Decimation and Quantification values, and Process runs them in that order over each block's
 * input. Neither parameter is modulable, so a changed value takes effect only through a new
 * Initialize. The effect adds no tail and reports exactly the input length.
 */
using System.Collections.Generic;
using System.Drawing;

using GameSynth.DSP;


namespace GameSynth.Data.Patches.VoiceFX
{
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXDegrader : VoiceFXEffect
    {
        private bool m_isProcessing;
        protected Quantifier m_quantifier;
        protected Decimator m_decimator;

        public override Image Icon { get { return Properties.Resources.GS_VoiceFX_LB_Icon_Degrader; } }
        public override bool IsProcessing { get { return m_isProcessing; } }

        public VoiceFXDegrader()
            : base()
        {
            m_name = "Degrader";

            // Integer bit count from 1 to 16, default 8, read once in Initialize.
            m_parameters.Add("Quantification", new VoiceFXNumberParameter("Quantification",
                                                                    "Simulates the number of bits on which the signal will be coded.",
                                                                    "bits", 8, 1.0F, 16.0F,
                                                                    NumberParameter.NumberType.Integer,
                                                                    NumberParameter.Scale.Linear,
                                                                    VoiceFXParameter.ModulationFlags.None,
                                                                    VoiceFXParameter.NoFlags));

            // Hold length in frames from 1 to 32; the default of 1 holds each sample for a single
            // frame.
            m_parameters.Add("Decimation", new VoiceFXNumberParameter("Decimation",
                                                                    "Number of frames during which a sample is hold.",
                                                                    "x", 1, 1.0F, 32.0F,
                                                                    NumberParameter.NumberType.Integer,
                                                                    NumberParameter.Scale.Linear,
                                                                    VoiceFXParameter.ModulationFlags.None,
                                                                    VoiceFXParameter.NoFlags));
        }

        public override bool Initialize(Patch patch)
        {
            Dictionary<string, GeneralParameterInfo> paramMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

            m_decimator = new Decimator();
            // The float parameter values are truncated when cast to uint.
            m_decimator.Init((uint)paramMap["Decimation"].CurrentValue);

            m_quantifier = new Quantifier();
            m_quantifier.Init((uint)paramMap["Quantification"].CurrentValue);

            m_isProcessing = false;

            return true;
        }

        public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
        {
            // An empty block marks the effect idle and leaves the buffer untouched.
            m_isProcessing = inputLength > 0;

            if (m_isProcessing)
            {
                // Decimation runs before quantification; both receive the channel count and only
                // the first inputLength samples.
                m_decimator.ProcessFirstChannel(audioData, inputLength, channel);
                m_quantifier.ProcessFirstChannel(audioData, inputLength, channel);
            }

            processedLength = inputLength;
        }

        public override bool Terminate()
        {
            // With both processors dropped, Process cannot run again until the next Initialize.
            m_quantifier = null;
            m_decimator = null;
            return true;
        }       
    }
}
