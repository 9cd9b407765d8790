/*
 * Holds one shoe type's heel and toe parameters: envelope points, filter type, centre frequency,
 * Q, gain and amplitude, plus the toe delay and the modulation settings read by the wood voice.
 */
using System;

namespace GameSynth.DSP
{
    public class ShoesData
    {
        public float[] HeelEnv;
        public float[] ToeEnv;

        public float HeelFc;
        public float HeelQ;
        public float HeelAmp;
        public float HeelGain;
        public float ToeFc;
        public float ToeQ;
        public float ToeAmp;
        public float ToeGain;

        public float ModDepth;
        public float ModFreq;

        public Biquad.Type HeelType;
        public Biquad.Type ToeType;

        /// <summary>
        /// Toe delay in samples; the voices compare it with their sample counters.
        /// </summary>
        public int ToeDly = 1;
        /// <summary>
        /// With the default of 1 the modulation multiplier is centred on unity.
        /// </summary>
        public float ModOffset = 1.0f;
    }
}
