/*
 * Adapts a linear predictor with the LMS rule. Initialize must run first to size the input history
 * and set every weight to 0.1. Each Tick then shifts in the input, returns the weighted sum and
 * nudges the weights toward the reference.
 */
namespace GameSynth.DSP
{
    class LMSFilter
    {
        private float[] w;
        private float[] u;

        public void Initialize(int order)
        {
            this.u = new float[order + 1];
            this.w = new float[order + 1];
            this.w[0] = 0.1f;
            for (int idx = 1; idx < this.w.Length; idx++)
            {
                this.w[idx] = 0.1f;
            }
        }

        public float Tick(float input, float reference)
        {
            float yHat = 0;
            float error;
            for (int idx = this.w.Length - 1; idx > 0; idx--)
            {
                this.u[idx] = this.u[idx - 1];
            }
            this.u[0] = input;

            for (int idx = 0; idx < this.w.Length; idx++)
            {
                yHat += this.u[idx] * this.w[idx];
            }
            error = reference - yHat;

            for (int idx = 0; idx < this.w.Length; idx++)
            {
                // The step size 0.02234 scales every update, and the returned yHat is the estimate
                // made before this update.
                this.w[idx] = this.w[idx] + this.u[idx] * error * 0.02234f;
            }

            return yHat;
        }
    }
}
