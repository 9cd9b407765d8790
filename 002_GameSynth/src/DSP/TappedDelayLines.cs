/*
 * Implements a delay line with any number of taps: y[n] = x[n] + Σ ff·x[n-d] - Σ fb·y[n-e]. Taps
 * are added in seconds. Init then converts them to samples, sizes an input ring buffer and an
 * output ring buffer, and rewrites each tap into a read position behind its writer. Tick reads
 * each tap with linear interpolation and advances the read positions by m_inc while the writers
 * advance by one, so delays stay fixed when m_inc is 1. The order of calls is: add taps, Init
 * once, then Tick.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{ 
    class TappedDelayLines
    {
        protected float[] m_backwardBuffer;

        protected float[] m_forwardBuffer;

        protected int m_backwardSize;

        protected int m_forwardSize;

        protected int m_backwardWriter;

        protected int m_forwardWriter;

        /// <summary>
        /// The amount each read position moves per Tick. Init sets it to 1, matching the writers.
        /// </summary>
        protected float m_inc;

        /// <summary>
        /// The tap lists hold times in seconds until Init, then fractional read positions that Tick
        /// advances.
        /// </summary>
        protected List<float> m_feedforwardIdx;

        protected List<float> m_feedforwardCoeff;

        protected List<float> m_feedbackIdx;

        protected List<float> m_feedbackCoeff;

        public TappedDelayLines()
        {
            Clear();
        }

        /// <summary>
        /// Resets the class
        /// </summary>
        public virtual void Clear()
        {

            // Only the tap lists are replaced; the buffers and writer positions stay until the
            // next Init.
            m_feedbackCoeff = new List<float>();
            m_feedbackIdx = new List<float>();
            m_feedforwardCoeff = new List<float>();
            m_feedforwardIdx = new List<float>();
        }

        /// <summary>
        /// Adds a feedforward term to the delay-line
        /// </summary>
        /// <param name="time">time in seconds for tap, relative to base delaying-line</param>
        /// <param name="coeff">coefficient of the feedforward</param>
        public void AddFeedforward(float time, float coeff)
        {
            m_feedforwardIdx.Add(time);
            m_feedforwardCoeff.Add(coeff);
        }

        /// <summary>
        /// Adds a feedback term to the delay-line
        /// </summary>
        /// <param name="time">time in seconds for tap, relative to base delaying-line</param>
        /// <param name="coeff">coefficient of the feedback</param>
        public void AddFeedback(float time, float coeff)
        {
            m_feedbackIdx.Add(time);
            m_feedbackCoeff.Add(coeff);
        }

        /// <summary>
        /// Crude method, gets the impulse response to this delay-line
        /// for visualisation purposes
        /// </summary>
        /// <param name="rolloffDB">dB level at which to stop tapping</param>
        public Dictionary<float, float> GetImpulseResponse(float rolloffDB)
        {
            // Keys are tap entries as currently held in the lists: seconds before Init, read
            // positions after it.
            Dictionary<float, float> resp = new Dictionary<float, float>();
            float linThr = Converter.DBToLinear(rolloffDB);
            for (int i = 0; i < m_feedbackCoeff.Count; ++i)
            {
                float coeff = m_feedbackCoeff[i];
                float timeIdx = m_feedbackIdx[i];

                // This counts the echoes before the tap's gain falls to the threshold. With a
                // threshold of 0.001 and coeff 0.5, the log ratio 9.97 rounds up to 10, and the
                // loop adds 0.5, 0.25 and so on to 0.5^9 at n times the tap time, for n = 1 to 9.
                float maxOrder = (float)(Math.Log(linThr) / Math.Log(coeff));
                int challengerOrder = (int)maxOrder;
                challengerOrder = (challengerOrder == maxOrder) ? challengerOrder : challengerOrder + 1;
                float gain = coeff;
                for (int n = 1; n < challengerOrder; ++n)
                {
                    float pos = n * timeIdx;
                    // Echoes landing at the same time add together; each feedback tap contributes
                    // only its own series.
                    if (resp.ContainsKey(pos))
                    {
                        resp[pos] += gain;
                    }
                    else
                    {
                        resp.Add(pos, gain);
                    }

                    gain *= coeff;
                }
            }

            // Each feedforward tap adds its coefficient once, at its own time.
            for (int j = 0; j < m_feedforwardCoeff.Count; ++j)
            {
                float coeff = m_feedforwardCoeff[j];
                float timeIdx = m_feedforwardIdx[j];

                if (resp.ContainsKey(timeIdx))
                {
                    resp[timeIdx] += coeff;
                }
                else
                {
                    resp.Add(timeIdx, coeff);
                }
            }

            return resp;
        }

        /// <summary>
        /// Prepares the buffers
        /// </summary>
        /// <param name="sampleRate"></param>
        public virtual void Init(float sampleRate)
        {
            // Both writers start at slot 0, and the read positions below are placed relative to
            // that.
            m_forwardWriter = m_backwardWriter = 0;

            // Calculate feed-back buffer size, and bring indices on 
            // the arrow of time
            float maxBackSize = 1;
            // Converts each feedback time to samples in place and keeps the longest, at least 1.
            for (int i = 0; i < m_feedbackIdx.Count; ++i)
            {
                float idx = m_feedbackIdx[i];
                idx *= sampleRate;
                if (idx > maxBackSize)
                {
                    maxBackSize = idx;
                }
                m_feedbackIdx[i] = idx;
            }
            m_backwardSize = (int)maxBackSize;
            m_backwardSize = m_backwardSize == maxBackSize ? m_backwardSize : m_backwardSize + 1;
            // The size is the longest delay rounded up plus one: 0.01 s at 48000 Hz is 480
            // samples, giving 481 slots.
            m_backwardSize += 1;

            m_backwardBuffer = new float[m_backwardSize];
            for (int i = 0; i < m_feedbackIdx.Count; ++i)
            {
                // Read position = size - delay, so 481 - 480 = 1. With the writer at slot 0 and
                // both moving one slot per Tick, the reader stays on the slot written 480 Ticks
                // earlier.
                m_feedbackIdx[i] = m_backwardSize - m_feedbackIdx[i];
            }

            // Calculate feed-forward buffer size, and bring indices on 
            // the arrow of time
            float maxFrontSize = 1;
            for (int i = 0; i < m_feedforwardIdx.Count; ++i)
            {
                float idx = m_feedforwardIdx[i];
                idx *= sampleRate;
                if (idx > maxFrontSize)
                {
                    maxFrontSize = idx;
                }
                m_feedforwardIdx[i] = idx;
            }
            m_forwardSize = (int)maxFrontSize;
            m_forwardSize = m_forwardSize == maxFrontSize ? m_forwardSize : m_forwardSize + 1;
            // The input buffer gets two extra slots: 480 samples gives 482 slots and a read
            // position of 2, again 480 Ticks behind the writer.
            m_forwardSize += 2;

            m_forwardBuffer = new float[m_forwardSize];
            for (int i = 0; i < m_feedforwardIdx.Count; ++i)
            {
                m_feedforwardIdx[i] = m_forwardSize - m_feedforwardIdx[i];
            }

            m_inc = 1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public virtual float Tick(float x)
        {
            // add feedback
            float fb = 0;
            // Feedback taps read past outputs from the backward buffer. Each index then moves on
            // by m_inc and wraps once if it passes the end.
            for (int i = 0; i < m_feedbackIdx.Count; ++i)
            {
                float coeff = m_feedbackCoeff[i];
                float idx = m_feedbackIdx[i];

                fb += Read(idx, m_backwardBuffer, m_backwardSize) * coeff;
                idx += m_inc;
                if (idx >= m_backwardSize)
                {
                    idx -= m_backwardSize;
                }
                m_feedbackIdx[i] = idx;
            }

            // add feedforward
            float ff = 0;
            for (int i = 0; i < m_feedforwardIdx.Count; ++i)
            {
                float coeff = m_feedforwardCoeff[i];
                float idx = m_feedforwardIdx[i];

                ff += Read(idx, m_forwardBuffer, m_forwardSize) * coeff;
                idx += m_inc;
                if (idx >= m_forwardSize)
                {
                    idx -= m_forwardSize;
                }
                m_feedforwardIdx[i] = idx;
            }

            // tick
            float y = x - fb + ff;

            // back delays
            m_backwardBuffer[m_backwardWriter] = y;
            ++m_backwardWriter;
            // Integer division gives 1 only when the writer reaches the length, so this wraps it
            // to 0; for example, 481 becomes 0.
            m_backwardWriter -= (m_backwardWriter / m_backwardBuffer.Length) * m_backwardBuffer.Length;

            // front delays
            m_forwardBuffer[m_forwardWriter] = x;
            ++m_forwardWriter;
            // The forward buffer stores the raw input, and the backward buffer stores the output.
            m_forwardWriter -= (m_forwardWriter / m_forwardBuffer.Length) * m_forwardBuffer.Length;

            // Feedback is subtracted, feedforward is added, and x passes through at gain 1.
            return y;
        }

        /// <summary>
        /// Because index is rougly delay, in samples
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="size"></param>
        protected float Read(float idx, float []buffer, int size)
        {
            // Adjust into range
            while (idx < 0)
            {
                idx += size;
            }
            // The tap idx
            int idxLo = (int)idx;
            int idxHi = idxLo + 1;
            if (idxHi >= size)
            {
                idxHi -= size;
            }
            if (idxLo >= size)
            {
                idxLo -= size;
            }

            // fade amount
            float frac = idx - idxLo;
            // Linear interpolation between neighbours: idx 10.25 gives 0.75·buffer[10] +
            // 0.25·buffer[11].
            return (buffer[idxLo] * (1f - frac) + buffer[idxHi] * frac);
        }
    }
}
