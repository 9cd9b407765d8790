/*
 * Plain mutable holder for one curve piece: a shape type, a level and a duration, with no
 * validation and no behaviour beyond formatting.
 */
using System;

namespace GameSynth.DSP
{
    public class Segment
    {
        private float m_level;
        private float m_duration;
        private SegmentType m_type;

        #region [ Properties ]
        public float Level
        {
            get { return m_level; }
            set { m_level = value; }
        }
        public float Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }
        public SegmentType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }
        #endregion

        /// <summary>
        /// None is 0, so a Segment made with the parameterless constructor has Type None and a
        /// level and duration of 0.
        /// </summary>
        public enum SegmentType
        {
            None = 0,
            Linear,
            Exponential,
            InverseExponential,
            HalfSine,
            InverseHalfSine,
            End
        }

        #region [ Constructors ]
        public Segment()
        {
        }

        public Segment(SegmentType type, float level, float duration)
        {
            m_type = type;
            m_level = level;
            m_duration = duration;
        }
        #endregion

        public override string ToString()
        {
            // Level and duration print with the N3 format, which gives three decimals and the
            // current culture's group separators.
            return "type: " + m_type.ToString() + " level: " + m_level.ToString("N3") + " duration: " + m_duration.ToString("N3");
        }
    }
}
