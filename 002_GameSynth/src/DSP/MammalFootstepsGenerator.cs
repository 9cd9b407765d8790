/*
 * Four-footed trigger pattern: overrides Init to fill the four step offsets within one stride.
 */
namespace GameSynth.DSP
{
    class MammalFootstepsGenerator : FootstepsTriggerGenerator
    {
        public MammalFootstepsGenerator()
        {
            Feet = 4;
        }

        private float[] GetBaseIntervals()
        {
            float coeff = SpeedCoeff * Speed;
            // Fractions of a stride, with the last three pulled earlier by SpeedCoeff*Speed: with
            // 0.16 and Speed 1, they are 0, 0.09, 0.34 and 0.59.
            return new float[] { 0f, 0.25f - coeff, 0.5f - coeff, 0.75f - coeff };
        }

        public override void Init(float sampleRate)
        {
            base.Init(sampleRate);

            float[] baseIntervals = GetBaseIntervals();

            float toSamples = StepDistance / Speed * sampleRate;
            for (int i = 0; i < baseIntervals.Length; i += 2)
            {
                // For example, a 44100-sample stride gives offsets 0, 3969, 14994 and 26019.
                m_intervals[i] = (int)(baseIntervals[i] * toSamples + 0.5f);
                m_intervals[i + 1] = (int)(baseIntervals[i + 1] * toSamples + 0.5f);
            }
        }
    }
}
