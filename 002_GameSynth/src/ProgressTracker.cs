/*
 * Turns a count of finished operations into a whole percentage and calls a progress callback only
 * when that percentage rises. Callers set NumOperations, advance CurOperation through the
 * increment methods and finish with CompleteAndFire; the callback's return value comes back as
 * wasCancelled, which stays false on calls that do not fire.
 */
using System;

namespace GameSynth
{
    public class ProgressTracker
    {
        public delegate bool Progress(uint percent, string taskDescriptor);

        /// <summary>
        /// Highest percentage already reported; it starts at 0 and only grows, so a 0% result never
        /// fires.
        /// </summary>
        uint m_lastPercent;

        public uint NumOperations;
        public uint CurOperation;

        public uint Percent
        {
            get
            {
                // Important special cases to ensure that we reach 100% at the end, but never prior.

                if (NumOperations == CurOperation)
                    return 100;


                // Ensure that we don't crash during all this!
                if (NumOperations == 0)
                    return 0;

                // Integer division truncates: 7 of 30 operations gives 700 / 30 = 23.
                return (CurOperation * 100) / (NumOperations);

            }
        }

        /// <summary>
        /// CurOperation is not clamped here, so NumOperations must be set before incrementing.
        /// </summary>
        public void IncrementAndFire(Progress progressUpdate, out bool wasCancelled)
        {
            uint percent;
            wasCancelled = false;

            CurOperation++;

            if (progressUpdate != null)
            {
                percent = Percent;

                if (percent > m_lastPercent)
                {
                    wasCancelled = progressUpdate(percent, "");
                    m_lastPercent = percent;
                }
            }
        }

        /// <summary>
        /// Clamps at NumOperations: with 10 operations, 8 done and an increment of 5, CurOperation
        /// becomes 10 and 100% is reported.
        /// </summary>
        public void IncrementByAmountAndFire(Progress progressUpdate, uint increment, out bool wasCancelled)
        {
            uint percent;
            wasCancelled = false;

            CurOperation += increment;
            if (CurOperation > NumOperations)
                CurOperation = NumOperations;

            if (progressUpdate != null)
            {
                percent = Percent;

                if (percent > m_lastPercent)
                {
                    wasCancelled = progressUpdate(percent, "");
                    m_lastPercent = percent;
                }
            }
        }

        /// <summary>
        /// Always lands on 100%; the callback fires unless 100 was already reported, and its cancel
        /// result is ignored.
        /// </summary>
        public void CompleteAndFire(Progress progressUpdate)
        {
            uint percent;

            CurOperation = NumOperations;

            if (progressUpdate != null)
            {
                percent = Percent;

                if (percent > m_lastPercent)
                {
                    progressUpdate(percent,"");
                    m_lastPercent = percent;
                }
            }
        }
    }
}
