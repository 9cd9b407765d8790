/*
 * Tracks the median absolute value over a sliding window. Each Detect call drops the slot about to
 * be overwritten from a list of slot indices kept in ascending order of their values. It then
 * inserts that slot at the new value's sorted position and reads the median from the middle of the
 * list.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class MovingMedianFilter : MovingFilter
    {
        /// <summary>
        /// Slot indices in ascending order of the values they hold; starts as 0..size-1.
        /// </summary>
        List<int> m_index;
        int m_midPt;
        
        public MovingMedianFilter(int size) : base(size)
        {
            m_index = new List<int>(size);

            for (int i = 0; i < size; i++)
                m_index.Add(i);

            // Example: size 5 gives 2 (the true middle), and size 4 gives 2 (the upper of the two
            // middle values).
            m_midPt = size / 2;
        }

        public override float Detect(float sample)
        {
            int frontIdx = m_writeCursor;

            float val = Math.Abs(sample);

            for (int i = 0; i < m_index.Count; i++)
            {
                if (m_index[i] == frontIdx)
                {
                    m_index.RemoveAt(i);
                    break;
                }
            }

            // Binary search among the remaining slots; e.g. values [1, 3] and val 2 end with lb 0
            // and ub 1, so the slot is inserted at 1.
            int lb = 0;
            int ub = m_index.Count;
            while (ub > lb + 1)
            {
                int mid = (lb + ub) / 2;
                var sampleMid = m_buffer[m_index[mid]];
                if (val < sampleMid)
                    ub = mid;
                else
                    lb = mid;
            }

            if (ub == m_index.Count)
                m_index.Add(frontIdx);
            else if (m_buffer[m_index[ub]] > val && m_buffer[m_index[lb]] < val)
                m_index.Insert(ub, frontIdx);
            else
                m_index.Insert(lb, frontIdx);

            Write(val);

            return m_buffer[m_index[m_midPt]];
        }
    }
}
