/*
 * Provides the two stereo post-processors. The bypass does nothing. The metal processor runs each
 * channel through three Waveguide1D stages, a low and a high stage in parallel feeding a post
 * stage, then bounds the output with a soft curve.
 */
using System;

namespace GameSynth.DSP
{
    internal class BypassPostProcessor : FootstepsPostProcessor
    {
        /// <summary>
        /// All three overrides are empty, so samples pass through unchanged and no state is kept.
        /// </summary>
        public override void Init(float sampleRate)
        {
        }

        public override void Process(ref float left, ref float right)
        {
        }
        
        public override void Update(FootstepsBuilderData data, ShoesData shoesData)
        {
        }
    }

    internal class MetalPostProcessor : FootstepsPostProcessor
    {
        private Waveguide1D m_wgLowL;
        private Waveguide1D m_wgHighL;
        private Waveguide1D m_wgPostL;

        private Waveguide1D m_wgLowR;
        private Waveguide1D m_wgHighR;
        private Waveguide1D m_wgPostR;

        /// <summary>
        /// Divides 34029 by a frequency: 150 gives about 226.86, and 4000 gives about 8.507.
        /// </summary>
        private float FreqToCM(float fc)
        {
            return 34029.0f / fc;
        }
        
        public override void Init(float sampleRate)
        {
            // Low Pass (cm): bore dia@rflct
            // High Pass (cm): bore dia@rflct, out lp
            // Post (cm): bore dia@rflct, reflectionFilter lp

            var fc = FreqToCM(150.0f);
            m_wgLowL = new Waveguide1D(fc, fc, 1500, 0.17f, -0.85f, sampleRate, 0.3212f);
            fc = FreqToCM(1000); // 34cm
            m_wgHighL = new Waveguide1D(fc, fc, 1800, 0.1786f, -0.097f, sampleRate, 0.772f);
            fc = FreqToCM(4000);
            m_wgPostL = new Waveguide1D(fc, fc, 2400, 0.1515f, -0.37f, sampleRate, 0.88231f);

            fc = FreqToCM(150.0f);
            // The right chain is built with the same settings as the left chain.
            m_wgLowR = new Waveguide1D(fc, fc, 1500, 0.17f, -0.85f, sampleRate, 0.3212f);
            fc = FreqToCM(1000);
            m_wgHighR = new Waveguide1D(fc, fc, 1800, 0.1786f, -0.097f, sampleRate, 0.772f);
            fc = FreqToCM(4000);
            m_wgPostR = new Waveguide1D(fc, fc, 2400, 0.1515f, -0.37f, sampleRate, 0.88231f);
        }

        public override void Process(ref float left, ref float right)
        {
            // The low and high stages receive the same input sample, and their outputs are summed
            // before the post stage. Each channel keeps its own waveguide state.
            left = m_wgPostL.Tick(m_wgLowL.Tick(left) + m_wgHighL.Tick(left)) * 2.137962f;
            right = m_wgPostR.Tick(m_wgLowR.Tick(right) + m_wgHighR.Tick(right)) * 2.137962f;

            // see https://en.wikipedia.org/wiki/Sigmoid_function
            left = left / (Math.Abs(left) + 1);
            // Both channels pass through x/(|x|+1), which keeps the result inside (-1, 1): 1
            // becomes 0.5 and 3 becomes 0.75.
            right = right / (Math.Abs(right) + 1);
        }

        public override void Update(FootstepsBuilderData data, ShoesData shoesData)
        {
            // Pitch holds 2^(cents/2400) from the builder, so a neutral pitch of 1 sets a Lowpass
            // value of 2400.
            var newTunning = data.Pitch * 2400;
            m_wgLowL.Lowpass = newTunning;
            m_wgLowR.Lowpass = newTunning;

            // Each stage's length follows its base frequency plus a quarter of HeelFc: HeelFc 400
            // moves the low stage to 250, a length of about 136.1. Only the left chain's lengths
            // change; the right chain keeps the lengths set in Init.
            var val = 150 + shoesData.HeelFc * 0.25f;
            var len = FreqToCM(val);
            m_wgLowL.Length = len;

            val = 1000 + shoesData.HeelFc * 0.25f;
            len = FreqToCM(val);
            m_wgHighL.Length = len;

            val = 4000 + shoesData.HeelFc * 0.25f;
            len = FreqToCM(val);
            m_wgPostL.Length = len;
        }
    }
}
