/*
 * Builds a short-time magnitude spectrogram. The constructor that takes raw samples cuts them into
 * frames starting every slide samples, zero-pads each frame to numBins samples, applies the chosen
 * window, and stores each frame's Fourier.MagnitudeSpectrum with its sample offset and rate.
 * Normalize then scales every magnitude by the single largest one across all frames.
 */
using System;

namespace GameSynth.DSP
{
    public class Spectrogram
    {
        private Spectrum[] m_frames;
        /// <summary>
        /// These defaults apply only to the two constructors that do not take the values as
        /// arguments.
        /// </summary>
        private float m_sampleRate = 44100.0f;
        private uint m_windowSlide = 1024;

        public Spectrum[] Frames
        {
            get { return m_frames; }
            set { m_frames = value; }
        }

        public float SampleRate
        {
            get { return m_sampleRate; }
            set { m_sampleRate = value; }
        }

        public uint WindowSlide
        {
            get { return m_windowSlide; }
            set { m_windowSlide = value; }
        }

        public Spectrogram()
        {}

        public Spectrogram(int numFrames, int numBins)
        {
            m_frames = new Spectrum[numFrames];
            for (int i = 0; i < numFrames; ++i)
            {
                m_frames[i] = new Spectrum(numBins);
            }
        }

        public Spectrogram(float[] data, int numBins, uint slide, Window.WindowType type, float sampleRate)
        {
            // Makes enough frames for one to start at every slide position. For example, 2500
            // samples with a slide of 1024 give 3 frames at offsets 0, 1024 and 2048, and the last
            // frame is padded with zeros past sample 2500.
            uint numFrames = (uint)Math.Ceiling(data.Length / (float)slide);
            m_frames = new Spectrum[numFrames];

            uint offset = 0;
            for (uint i = 0; i < numFrames; ++i)
            {
                // numBins is the frame length in samples, and MagnitudeSpectrum turns it into
                // numBins / 2 + 1 bins.
                float[] windowedSeg = new float[numBins];
                for (int j = 0; j < numBins; ++j)
                {
                    if ((j + offset) < data.Length)
                        windowedSeg[j] = data[j + offset];
                    else
                        windowedSeg[j] = 0;
                }
                Window.ApplyWindow(windowedSeg, type, new float[] {  });

                m_frames[i] = Fourier.MagnitudeSpectrum(windowedSeg);

                m_frames[i].SampleRate = sampleRate;
                m_frames[i].Offset = offset;

                offset += slide;
            }

            m_windowSlide = slide;
            m_sampleRate = sampleRate;
        }

        public void Normalize()
        {
            // find biggest
            int numFrames = m_frames.Length;
            // The bin count is read from frame 0, so Frames must be non-empty and every frame must
            // have at least that many magnitudes.
            int numBins = m_frames[0].Magnitudes.Length;

            float max = 0.0f;

            for (int i = 0; i < numFrames; ++i)
            {
                for (int j = 0; j < numBins; ++j)
                {
                    if (m_frames[i].Magnitudes[j] > max)
                        max = m_frames[i].Magnitudes[j];
                }
            }
            // An all-zero spectrogram is left unchanged rather than divided by zero.
            if (max == 0)
                return;
            // all d ivide by biggest
            for (int i = 0; i < numFrames; ++i)
            {
                for (int j = 0; j < numBins; ++j)
                {
                    m_frames[i].Magnitudes[j] /= max;
                }
            }
        }
    }
}
