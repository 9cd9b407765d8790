using System.Linq;

namespace GameSynth.DSP
{
    /// <summary>
    /// Damped feedback comb filter, adapted from minBLEP's comb filter implementation.
    /// </summary>
    public class CombFilter
    {
        public float Feedback
        {
            get { return feedback; }
            set
            {
                feedback = value;
            }
        }

        public float Damping
        {
            get { return damp1; }
            set
            {
                damp1 = value;
                damp2 = 1 - value;
            }
        }

        float feedback;
        float filterstore;
        float damp1;
        float damp2;
        float[] buffer;
        int bufsize;
        int bufidx;

        /// <summary>
        /// Instantiate a new CombFilter
        /// </summary>
        public CombFilter()
        {
            filterstore = 0;
            bufidx = 0;
        }

        /// <summary>
        /// Allocate a buffer for the filter to use
        /// </summary>
        /// <param name="buf">The buffer to be used.</param>
        /// <param name="size">The size of the buffer.</param>
        public void SetBuffer(float[] buf, int size)
        {
            // The delay in samples equals size. size must be at least 1 and no greater than
            // buf.Length, and this must be called before Tick or Mute.
            buffer = buf;
            bufsize = size;
        }

        /// <summary>
        /// Clears the buffer
        /// </summary>
        public void Mute()
        {
            // Clears only the delay line. The damping state in filterstore is kept.
            for (int i = 0; i < bufsize; i++)
            {
                buffer[i] = 0;
            }
        }

        /// <summary>
        /// Process the specified audio sample.
        /// </summary>
        /// <param name="input">The audio sample.</param>
        /// <returns>The processed audio sample.</returns>
        public float Tick(float input)
        {
            float output = buffer[bufidx];
            output = MathUtils.Undenormalise(output);
            // One-pole low-pass in the feedback path. Damping 0 passes the delayed sample
            // unchanged; values near 1 smooth it more.
            filterstore = (output * damp2) + (filterstore * damp1);
            filterstore = MathUtils.Undenormalise(filterstore);
            buffer[bufidx] = input + (filterstore * feedback);
            // Wraps so the sample written now is read back size ticks later.
            if (++bufidx >= bufsize) bufidx = 0;
            return output;
        }
    }
}
