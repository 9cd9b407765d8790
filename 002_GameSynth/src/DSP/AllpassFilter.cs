/*
 * Runs a Schroeder allpass section over a delay buffer owned by the caller, whose length sets the
 * delay.
 */
namespace GameSynth.DSP
{
    /// <summary>
    /// Schroeder allpass filter.
    /// </summary>
    public class AllpassFilter
    {
        protected float feedback;//g
        protected float[] buffer;//v0
        protected int bufsize;
        protected int bufidx;

        public AllpassFilter()
        {
            bufidx = 0;
        }

        /// <summary>
        /// Must be called before Tick or Mute; size must not exceed buf.Length, and the read/write
        /// index wraps at size.
        /// </summary>
        public void SetBuffer(float[] buf, int size)
        {
            buffer = buf;
            bufsize = size;
        }

        public float Feedback
        {
            get { return feedback; }
            set { feedback = value; }
        }

        public void Mute()
        {
            for (int i = 0; i < bufsize; i++)
                buffer[i] = 0;
        }

        /// <summary>
        /// Output is the delayed sample minus the input; the slot then stores input plus feedback
        /// times that delayed sample, and the index moves on.
        /// </summary>
        public virtual float Tick(float input)
        {
            float tmp = buffer[bufidx];
            MathUtils.Undenormalise(tmp);
            var output = -input + tmp;
            buffer[bufidx] = input + (tmp * feedback);
            bufidx = (++this.bufidx >= bufsize) ? 0 : bufidx;
            return output;
        }
    }
}
