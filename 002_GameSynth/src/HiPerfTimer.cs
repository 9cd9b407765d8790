using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameSynth
{
    /// <summary>
    /// High performance Timer utility class
    /// </summary>
    internal class HiPerfTimer
    {
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(
            out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(
            out long lpFrequency);

        private long startTime, stopTime;
        private long freq;

        /// <summary>
        /// Constructor. While it may seem that there is a redundant call to
        /// the QueryPerformanceFrequency function that only needs to occur once
        /// in the lifetime of an application, our testing indicates that
        /// failure to call it before QueryPerformanceCounter can result in
        /// incorrect first call times. Other code has shown that the first
        /// call overhead can be significant, and consistent per machine or OS,
        /// but apparently QueryPerformanceFrequency can hide that overhead.
        /// </summary>
        public HiPerfTimer()
        {
            startTime = 0;
            stopTime = 0;

            // freq is counts per second, read once per instance, and Duration divides by it.
            if (QueryPerformanceFrequency(out freq) == false)
            {
                // high-performance counter not supported
                throw new Win32Exception();
            }
        }

        /// <summary>
        /// Start time of the measurement
        /// </summary>
        public void Start()
        {
            // lets do the waiting threads there work for a bit
            Thread.Sleep(0);

            // Sleep(0) gives up the rest of the time slice first, so the start sample is less
            // likely to be interrupted at once.
            QueryPerformanceCounter(out startTime);
        }

        /// <summary>
        /// Stop the measurement
        /// </summary>
        public void Stop()
        {
            QueryPerformanceCounter(out stopTime);
        }

        /// <summary>
        /// Duration of the measured event in s
        /// </summary>
        public double Duration
        {
            get
            {
                // 3,000,000 counts at 10,000,000 per second is 0.3 s. It is only meaningful after
                // both Start and Stop.
                return (double)(stopTime - startTime) / (double)freq;
            }
        }//Property Duration
    }
}
