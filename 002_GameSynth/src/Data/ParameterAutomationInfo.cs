/*
 * Holds the settings for applying an automation curve to a parameter: which curve by index, a
 * min/max range and a NumberParameter scale. It only stores these values and does no mapping
 * itself.
 */
namespace GameSynth.Data
{
    /// <summary>
    /// Defines information required to map an automation curve to a parameter value.
    /// </summary>
    public class ParameterAutomationInfo
    {
        public short CurveIndex
        {
            get { return m_curveIndex; }
            set { m_curveIndex = value; }
        }
        public float MinValue
        {
            get { return m_minValue; }
            set { m_minValue = value; }
        }
        public float MaxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; }
        }
        public NumberParameter.Scale Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        public ParameterAutomationInfo()
        {
        }

        public ParameterAutomationInfo(short curveIndex, float minValue, float maxValue, NumberParameter.Scale scale)
        {
            m_curveIndex = curveIndex;
            m_minValue = minValue;
            m_maxValue = maxValue;
            m_scale = scale;
        }

        /// <summary>
        /// -1 until a curve index is assigned.
        /// </summary>
        private short m_curveIndex = -1;
        private float m_minValue = 0.0F;
        /// <summary>
        /// The range defaults to 0..1.
        /// </summary>
        private float m_maxValue = 1.0F;
        private NumberParameter.Scale m_scale;
    }
}
