using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// Decimates incoming samples into a circular buffer and hands out a time-ordered copy about
    /// once per display frame.
    /// </summary>
    public class RealTimeOscilloscope
    {
        private float[] m_buffer;
        private Int32 m_writeIdx; // used for writing in a circular buffer

        private Int32 m_displaySize;

        /// <summary>
        /// The size of the buffer which will be used to display the incoming data
        /// </summary>
        public Int32 DisplaySize
        {
            set { m_displaySize = value; }
            get { return m_displaySize; }
        }

        private Int32 m_stepIdx;

        private Int32 m_hopIdx;
        /// <summary>
        /// For example, 44100 / 30 = 1470; 48000 / 30 = 1600.
        /// </summary>
        private const Int32 HOPSIZE_44100 = 1470; // empirically found using 30fps in canvas. calculated as sample rate for displaysize divided by fps.
        private const Int32 HOPSIZE_48000 = 1600;
        private const Int32 HOPSIZE_88200 = 2940;
        private const Int32 HOPSIZE_96000 = 3200;
        
        /// <summary>
        /// A real time oscilloscope used to cache incoming audio values for display purposes.
        /// </summary>
        /// <param name="displaySize">the number of last input values to be stored. Corresponds to the number of values that will be displayed by the oscilloscope. Default is 1000.</param>
        public RealTimeOscilloscope(Int32 displaySize = 1000)
        {
            DisplaySize = displaySize;
            Init();
        }

        // - -- --- ----- -------- ------------- -----------------------
        // PUBLIC METHODS
        // - -- --- ----- -------- ------------- -----------------------
        public void Release()
        {
            // After Release, Tick and Reset fail until Init is called.
            m_buffer = null;
        }

        /// <summary>
        /// Initializes the audio buffer used by the real-time oscilloscope. Use Reset() instead to reset the buffer without initializing.
        /// </summary>
        public void Init()
        {
            // The buffer size follows DisplaySize at this point; changing DisplaySize later needs
            // another Init.
            m_buffer = new float[DisplaySize];
            m_writeIdx = 0;
            m_hopIdx = 0;
            m_stepIdx = 0;
        }

        /// <summary>
        /// Resets the buffer to its default values.
        /// </summary>
        public void Reset()
        {
            for (int idx = 0; idx < m_buffer.Length; idx++)
            {
                m_buffer[idx] = 0;
            }
            m_writeIdx = 0;
            m_hopIdx = 0;
            m_stepIdx = 0;
        }

        /// <summary>
        /// Processing tick for the oscilloscope. Takes a next value to store. Updates the provided array by indirect referencing with the latest set of data to display, and returns true if successful.
        /// </summary>
        /// <param name="data">The next incoming analysis value to store.</param>
        /// <param name="waveForm">A reference to an array of length displaysize. Will be populated with the latest set of data available for display purposes, when available.</param>
        /// <returns>True if the process routine completed up to displaying the data. False if a value was stored, but data is not available to be displayed yet.</returns>
        public bool Tick(float data, ref float[] waveForm)
        {
            if(float.IsNaN(data))
                data = 0;

            Write(data);
            return Read(ref waveForm);
        }

        // - -- --- ----- -------- ------------- -----------------------
        // PRIVATE METHODS
        // - -- --- ----- -------- ------------- -----------------------
        private void Write(float data)
        {
            // Keeps one sample out of every SampleRate / displaySize; with 44100 and 1000 that is
            // every 44th sample.
            bool doWrite = m_stepIdx++ == 0;
            // If displaySize is larger than the sample rate the ratio is 0, so the count never
            // matches and only the first sample is stored.
            if (m_stepIdx == (int)Globals.Settings.SampleRate / m_displaySize)
            {
                m_stepIdx = 0;
            }

            if (doWrite)
            {
                m_buffer[m_writeIdx++] = data;
                if (m_writeIdx == m_buffer.Length)
                {
                    m_writeIdx = 0;
                }
            }
        }

        private bool Read(ref float[] waveForm)
        {
            // Output is produced on the first tick of each hop.
            bool isActive = m_hopIdx++ == 0;
            if (m_hopIdx >= GetHopSize())
            {
                m_hopIdx = 0;
            }

            if (isActive)
            {
                // A new array is allocated only when the size differs, so callers can reuse one
                // array.
                if(waveForm.Length != DisplaySize)
                    waveForm = new float[DisplaySize];
                
                int i = 0;
                // Copying starts at the write position, which holds the oldest value, so the
                // output runs from oldest to newest.
                int writeIdx = m_writeIdx;
                while (i < DisplaySize)
                {
                    waveForm[i++] = m_buffer[writeIdx++];
                    if (writeIdx == m_buffer.Length)
                    {
                        writeIdx = 0;
                    }
                }
            }
            return isActive;
        }

        private Int32 GetHopSize()
        {
            switch ((int)Globals.Settings.SampleRate)
            {
                case 44100: return HOPSIZE_44100;
                case 48000: return HOPSIZE_48000;
                case 88200: return HOPSIZE_88200;
                case 96000: return HOPSIZE_96000;
                // Unlisted sample rates use the 44100 hop.
                default: return HOPSIZE_44100; // Just return something sensible!
            }
        }
    }
}
