/*
 * Per-plug value transform holding a curve type, scale, offset and reverse flag; ModulePlug
 * creates one with default settings and saves or loads these four settings.
 */
namespace GameSynth.Data.Patches.Modular
{
    public class PlugShaper
    {
        public enum Curve : int
        {
            Linear = 0,
            HalfSine = 1,
            Exp = 2,
            Log = 3
        }

        private PlugShaper.Curve m_curve;
        private float m_scale = 1.0f;
        private float m_offset = 0;
        private bool m_bReversed;

        public PlugShaper.Curve CurveType
        {
            get { return m_curve; }
            set { m_curve = value; }
        }

        public float Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        public float Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }

        public bool Reversed
        {
            get { return m_bReversed; }
            set { m_bReversed = value; }
        }

        public PlugShaper()
        {
            m_curve = Curve.Linear;
            m_scale = 1.0f;
            m_offset = 0;
            m_bReversed = false;
        }

        /// <summary>
        /// True only when every setting still equals its constructor default, in which case Process
        /// returns its input unchanged.
        /// </summary>
        public bool IsStandard()
        {
            if (m_curve == Curve.Linear &&
                m_scale == 1.0f &&
                m_offset == 0 &&
                m_bReversed == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reverses the value as 1 - value, then scales it, then adds the offset. For example, with
        /// reverse on, scale 2 and offset 0.5, an input of 0.25 becomes 0.75, then 1.5, then 2.0.
        /// </summary>
        public float Process(float value)
        {
            if (m_bReversed == true)
            {
                value = 1.0f - value;
            }

            switch (m_curve)
            {
                case Curve.Linear:
                    break;
                case Curve.HalfSine:
                    break;
                case Curve.Exp:
                    break;
                case Curve.Log:
                    break;
            }

            // Scale is applied before the offset, so the offset itself is never scaled.
            value = value * m_scale;
            value = value + m_offset;

            return value;
        }
    }
}
