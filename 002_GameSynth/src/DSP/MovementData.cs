/*
 * Scales the heel and toe fields of a ShoesData by per-movement factors; every factor defaults to
 * 1, which leaves the data unchanged.
 */
using System;

namespace GameSynth.DSP
{
    public class MovementData
    {
        public float ToeDlyScale = 1.0f;
        public float ToeFreqScale = 1.0f;
        public float HeelFreqScale = 1.0f;
        public float ToeAmpScale = 1.0f;
        public float HeelAmpScale = 1.0f;
        public float ToeAtkScale = 1.0f;
        public float HeelAtkScale = 1.0f;
        public float HeelQScale = 1.0f;
        public float ToeQScale = 1.0f;

        /// <summary>
        /// Modifies the passed instance in place and returns that same object, so applying it twice
        /// to one ShoesData compounds the scaling.
        /// </summary>
        public ShoesData ApplyToShoesData(ShoesData data)
        {
            data.HeelAmp *= HeelAmpScale;
            data.HeelFc *= HeelFreqScale;
            data.HeelQ *= HeelQScale;

            data.ToeAmp *= ToeAmpScale;
            data.ToeFc *= ToeFreqScale;
            data.ToeQ *= ToeQScale;

            // Convert.ToInt32 rounds to the nearest integer with ties to even: ToeDly 10 with
            // scale 1.25 gives 12.5, which becomes 12.
            data.ToeDly = Convert.ToInt32(data.ToeDly * ToeDlyScale);

            if (data.HeelEnv != null)
            {
                // Only even-indexed entries (0, 2, 4, …) are scaled; odd-indexed entries keep
                // their values.
                for (int i = 0; i < data.HeelEnv.Length; i += 2)
                {
                    data.HeelEnv[i] *= HeelAtkScale;
                }
            }

            if (data.ToeEnv != null)
            {
                for (int i = 0; i < data.ToeEnv.Length; i += 2)
                {
                    data.ToeEnv[i] *= ToeAtkScale;
                }
            }

            return data;
        }
    }
}
