/*
 * A sinusoidal track is a list of time-stamped points, each holding offset, frequency, magnitude
 * and width, which AddPoint keeps in ascending offset order. The lookups StartOffset, EndOffset
 * and GetClosestFrame rely on that order. The three Smooth methods rewrite one field of every
 * point in place with a trailing moving average taken in list order. GetPoint hands out the stored
 * point objects themselves, so edits made through them change the track directly.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    /// Contains tracked sinusoidal modelling data.
    public class FrequencyTrack
    {
        /// <summary>
        /// The value is only stored and returned through Scale, and nothing in this class reads it,
        /// so it just tags how Magnitude values are meant.
        /// </summary>
        public enum MagnitudeScale { Linear, Logarithmic }
        
        ///<summary>
        /// Encapsulates a sinusodial peak in time.
        ///</summary>
        public class FrequencyTrackPoint
        {
            private float m_offset;
            private float m_magnitude;
            private float m_frequency;
            private float m_width;

            public FrequencyTrackPoint()
            {
                m_offset = 0.0f;
                m_magnitude = 0.0f;
                m_frequency = 0.0f;
                m_width = 0.0f;
            }

            /// <summary>
            /// Arguments come in the order offset, frequency, magnitude, width, which is the same
            /// order AddPoint(uint, ...) takes.
            /// </summary>
            public FrequencyTrackPoint(float offset, float frequency, float magnitude, float width)
            {
                m_offset = offset;
                m_magnitude = magnitude;
                m_frequency = frequency;
                m_width = width;
            }

            /// In samples.
            public float Offset
            {
                get { return m_offset; }
                set { m_offset = value; }
            }
            
            public float Magnitude
            {
                get { return m_magnitude; }
                set { m_magnitude = value; }
            }
            
            public float Frequency
            {
                get { return m_frequency; }
                set { m_frequency = value; }
            }
            
            /// Temporal width.
            public float Width
            {
                get { return m_width; }
                set { m_width = value; }
            }

            public override string ToString()
            {
                return string.Format("Freq: {0}; Mag: {1}; Width {2}; Offset {3}", new object[] {Frequency, Magnitude, Width, Offset});
            }
        }

        /// <summary>
        /// The list is sorted by Offset, ascending, as long as points are added through AddPoint
        /// and their Offset is not changed afterwards through the setter. Breaking that order
        /// breaks StartOffset, EndOffset and GetClosestFrame.
        /// </summary>
        private List<FrequencyTrackPoint> m_points = new List<FrequencyTrackPoint>();
        private MagnitudeScale m_magnitudeScale;

        public int Length
        {
            get { return m_points.Count; }
        }

        public MagnitudeScale Scale
        {
            get { return m_magnitudeScale; }
            set { m_magnitudeScale = value; }
        }
        
        public float StartOffset
        {
            // Both offsets read the ends of the sorted list and return 0 for an empty track, which
            // cannot be told apart from a track that starts at offset 0.
            get { return (m_points.Count == 0) ? 0.0f : m_points[0].Offset; }
        }
        
        public float EndOffset
        {
            get { return (m_points.Count == 0) ? 0.0f : m_points[m_points.Count - 1].Offset; }
        }

        /// <summary>
        /// This is a plain unweighted mean over all points, regardless of magnitude or spacing, and
        /// it is 0 for an empty track.
        /// </summary>
        public float AverageFreq
        {
            get
            {
                if (m_points.Count == 0)
                    return 0.0f;

                float acc = 0.0f;
                foreach (FrequencyTrackPoint frame in m_points)
                {
                    acc += frame.Frequency;
                }
                acc /= m_points.Count;
                return acc;
            }
        }

        /// <summary>
        /// An out-of-range index returns null instead of throwing, so callers must check for null.
        /// </summary>
        public FrequencyTrackPoint GetPoint(int index)
        {
            if (index < 0 || index >= m_points.Count)
                return null;

            return m_points[index];
        }

        /// <summary>
        /// The uint offset becomes a float, and above 2^24 samples not every offset can be
        /// represented exactly.
        /// </summary>
        public void AddPoint(uint offset, float frequency, float magnitude, float width)
        {
            AddPoint(new FrequencyTrackPoint(offset, frequency, magnitude, width));
        }

        /// <summary>
        /// Appending is the fast path when the new offset is at or after the last one. Otherwise
        /// the point goes before the first point with a larger offset, so equal offsets keep their
        /// insertion order. Example: with offsets 0, 100, 200, a new point at 100 fails the append
        /// test, fails the test at i = 1, and matches at i = 2 (100 &gt;= 100 and 100 &lt; 200), so
        /// it lands after the existing 100.
        /// </summary>
        public void AddPoint(FrequencyTrackPoint frequencyTrackPoint)
        {
            int indexToInsert = 0;

            if (m_points.Count == 0 || (m_points.Count > 0 && m_points[m_points.Count - 1].Offset <= frequencyTrackPoint.Offset))
            {
                m_points.Add(frequencyTrackPoint);
                return;
            }
            else
            {
                if (m_points[0].Offset > frequencyTrackPoint.Offset)
                    indexToInsert = 0;
                else
                {
                    for (int i = 1; i < m_points.Count; ++i)
                    {
                        if (frequencyTrackPoint.Offset >= m_points[i - 1].Offset &&
                            frequencyTrackPoint.Offset < m_points[i].Offset)
                        {
                            indexToInsert = i;
                            break;
                        }
                    }
                }
            }

            m_points.Insert(indexToInsert, frequencyTrackPoint);
        }

        /// <summary>
        /// An invalid index is ignored silently.
        /// </summary>
        public void RemovePoint(int index)
        {
            if (index < 0 || index >= m_points.Count)
                return;

            m_points.RemoveAt(index);
        }

        /// <summary>
        /// FrequencyTrackPoint does not override Equals, so this removes the first entry that is
        /// the same object, and does nothing if that object is not in the list.
        /// </summary>
        public void RemovePoint(FrequencyTrackPoint frequencyTrackPoint)
        {
            m_points.Remove(frequencyTrackPoint);
        }

        /// <summary>
        /// Returns the index of the first point whose offset is at or after the given one. Queries
        /// outside the track's range are clamped to the first or last point, and an empty track
        /// gives -1. Distances are not compared, so offsets 0, 100, 200 and a query of 110 give
        /// index 2.
        /// </summary>
        public int GetClosestFrame(float offset)
        {
            if (m_points.Count == 0)
                return -1;
            if (offset <= m_points[0].Offset)
                return 0;
            if (offset >= m_points[m_points.Count - 1].Offset)
                return m_points.Count - 1;

            for (int i = 1; i < Length; ++i)
            {
                if (offset <= m_points[i].Offset)
                    return i;
            }

            return -1;
        }

        /// Uses a moving average to smooth the frequency.
        public void SmoothFrequencies(int n)
        {
            // Applies a trailing moving average of length n in list order. The window stores the
            // original frequencies, because each value is added to it before being overwritten, so
            // later outputs are averaged from unsmoothed inputs. The first n points get the mean
            // of all points so far. With n = 3, frequencies 3, 6, 9, 12 become 3, 4.5, 6, 9. A
            // track with n points or fewer is left unchanged.
            if (m_points.Count <= n)
                return;

            List<float> windowed = new List<float>(n);

            float sum = 0.0f;
            for (int i = 0; i < m_points.Count; i++)
            {
                if (i < n) // less than average size, build window
                {
                    windowed.Add(m_points[i].Frequency);
                    sum += m_points[i].Frequency;
                    m_points[i].Frequency = sum / (i + 1);
                }
                else // calculate moving average
                {
                    // The oldest value leaves the sum before the window shifts down one slot,
                    // which keeps sum equal to the total of the n values in the window.
                    sum -= windowed[0]; // subtract oldest
                    for (int j = 0; j < n - 1; ++j)
                        windowed[j] = windowed[j + 1]; // shift array
                    windowed[n - 1] = m_points[i].Frequency; // add newest

                    sum += m_points[i].Frequency;
                    m_points[i].Frequency = sum / n;
                }
            }
        }

        /// Uses a moving average to smooth the magnitude.
        public void SmoothMagnitudes(int n)
        {
            // This is the same trailing average as SmoothFrequencies, applied to Magnitude, and a
            // track with n points or fewer is left as is.
            if (m_points.Count <= n)
                return;

            List<float> windowed = new List<float>(n);

            float sum = 0.0f;
            for (int i = 0; i < m_points.Count; i++)
            {
                if (i < n) // less than average size, build window
                {
                    windowed.Add(m_points[i].Magnitude);
                    sum += m_points[i].Magnitude;
                    m_points[i].Magnitude = sum / (i + 1);
                }
                else // calculate moving average
                {
                    sum -= windowed[0]; // subtract oldest
                    for (int j = 0; j < n - 1; ++j)
                        windowed[j] = windowed[j + 1]; // shift array
                    windowed[n - 1] = m_points[i].Magnitude; // add newest

                    sum += m_points[i].Magnitude;
                    m_points[i].Magnitude = sum / n;
                }
            }
        }

        /// Uses a moving average to smooth the widths.
        public void SmoothWidths(int n)
        {
            // This is the same trailing average as SmoothFrequencies, applied to Width, and a
            // track with n points or fewer is left as is.
            if (m_points.Count <= n)
                return;

            List<float> windowed = new List<float>(n);

            float sum = 0.0f;
            for (int i = 0; i < m_points.Count; i++)
            {
                if (i < n) // less than average size, build window
                {
                    windowed.Add(m_points[i].Width);
                    sum += m_points[i].Width;
                    m_points[i].Width = sum / (i + 1);
                }
                else // calculate moving average
                {
                    sum -= windowed[0]; // subtract oldest
                    for (int j = 0; j < n - 1; ++j)
                        windowed[j] = windowed[j + 1]; // shift array
                    windowed[n - 1] = m_points[i].Width; // add newest

                    sum += m_points[i].Width;
                    m_points[i].Width = sum / n;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("Length = {0}; Start = {1}; End = {2}", Length, StartOffset, EndOffset);
        }
    }
}
