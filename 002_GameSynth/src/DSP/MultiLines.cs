/*
 * Piecewise-linear envelope over integer sample times. Points are appended with AddPoint, and each
 * Tick advances one sample and interpolates between the points around the current time. Points
 * must be added in ascending time order, since Tick only scans forward from the last segment.
 */
using System.Collections.Generic;

namespace GameSynth.DSP {
    public class MultiLines {
        private List<int> m_timeStamps;
        private List<float> m_amp;
        private int m_time;
        private int m_lowerBound;
        
        private bool m_isDone;

        public MultiLines() { 
            m_timeStamps = new List<int>();
            m_amp = new List<float>();
            Reset();
        }

        public MultiLines(MultiLines other) { 
            m_timeStamps = new List<int>(other.m_timeStamps);
            m_amp = new List<float>(other.m_amp);
            Reset();
        }

        public void AddPoint(int time, float onsetAmp) {
            m_timeStamps.Add(time);
            m_amp.Add(onsetAmp);
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer, so 100 * 1.5 gives 150. Playback position
        /// is not reset, so stretch before playback.
        /// </summary>
        public void TimeStretch(float scale) { 
            for (int i = 0; i < m_timeStamps.Count; i++){
                m_timeStamps[i] = System.Convert.ToInt32(m_timeStamps[i] * scale);
            }
        }

        /// <summary>
        /// Rewinds playback but keeps the points.
        /// </summary>
        public void Reset() {
            m_time = 0;
            m_lowerBound = 0;
            m_isDone = false;
        }

        public bool IsDone {
            get { return m_isDone; }
        }

        /// <summary>
        /// With fewer than two points the envelope ends at once. Otherwise it is done once time
        /// reaches the last point, and from then on it returns 0.
        /// </summary>
        public float Tick() {
            if (!m_isDone) {
                int index = m_lowerBound + 1;

                if (index < m_timeStamps.Count) {
                    while(index < m_timeStamps.Count && m_timeStamps[index] <= m_time) {
                        index++;
                    }

                    m_isDone = (index == m_timeStamps.Count);
			        if (m_isDone) { return 0.0f; }

                    m_lowerBound = index - 1;

                    float phase = (float)(m_time - m_timeStamps[m_lowerBound]) / (float)(m_timeStamps[index] - m_timeStamps[m_lowerBound]);
                    float value; 
                    // A phase outside [0, 1], as happens before a first point whose time is above
                    // 0, yields 0. For example, points (0, 0) and (100, 1) give 0.25 at time 25.
                    if (phase < 0 || phase > 1 || float.IsNaN(phase)) { value = 0.0f; }
                    else { value = Interpolation.Linear(m_amp[m_lowerBound], m_amp[index], phase); }
                    m_time++;
                    return value;
                }
                m_isDone = true;
                return 0.0f;
            }
            return 0.0f;
        }
    }
} 
