/*
 * Keeps the lookup state for one parameter: where it sits in the parameter, automation curve and
 * meta parameter buffers, how it is named and counted, and the values it reports. The nested
 * MetaParameterInfo holds one meta parameter's indices, and the outer class keeps a list of them.
 * Copying an instance gives it its own copies of those entries, so the two never share them.
 * RealTimeValue works with a flag: each write sets the flag, and callers clear it when they have
 * read the value.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic;

namespace GameSynth.Data
{
    public class GeneralParameterInfo
    {
        public class MetaParameterInfo
        {
            public MetaParameterInfo() {}

            /// <summary>
            /// Copies the three indices from other. If other is this same instance, nothing is
            /// copied. other must not be null, because its fields are read directly.
            /// </summary>
            public MetaParameterInfo(MetaParameterInfo other)
            {
                if (!Equals(other))
                {
                    m_VariationIndex = other.m_VariationIndex;
                    m_BufferIndex = other.m_BufferIndex;
                    m_Index = other.m_Index;
                }
            }

            public short Index { get => m_Index; set => m_Index = value; }
            public short BufferIndex { get => m_BufferIndex; set => m_BufferIndex = value; }
            public short VariationIndex { get => m_VariationIndex; set => m_VariationIndex = value; }

            private short m_VariationIndex = -1;
            // index in the jagged dd array meta parameters data -> [MetaParameterBufferIndex][Index]
            private short m_BufferIndex = -1;
            // index of the actual meta parameter within the buffer
            private short m_Index = -1;
        }

        private List<MetaParameterInfo> m_metaParameterInfos;

        private short m_parameterIndex = -1;
        private short m_automationCurveIndex = -1;
        private float m_randomPlayValue = 0;
        private string m_name = String.Empty;
        private short m_lastUpdatedBufferIndex = -1;
        private string m_prefix = String.Empty;
        private uint m_instanceCount = 0;
        private float m_realTimeValue = 0f;
        private bool m_realTimeValueUpdated = false;

        public GeneralParameterInfo() {
        }

        /// <summary>
        /// Deep copy: each MetaParameterInfo is rebuilt, so editing the copy's meta entries leaves
        /// the source untouched. A null source list leaves this list null. The real-time value and
        /// its updated flag are not copied and keep their defaults.
        /// </summary>
        public GeneralParameterInfo(GeneralParameterInfo other)
        {
            if (!Equals(other))
            {
                if (other.m_metaParameterInfos != null)
                {
                    m_metaParameterInfos = new List<MetaParameterInfo>(other.m_metaParameterInfos.Count);
                    foreach (MetaParameterInfo info in other.m_metaParameterInfos)
                    {
                        m_metaParameterInfos.Add(new MetaParameterInfo(info));
                    }
                }

                m_parameterIndex = other.m_parameterIndex;
                m_automationCurveIndex = other.m_automationCurveIndex;
                m_randomPlayValue = other.m_randomPlayValue;
                m_name = other.m_name;
                m_lastUpdatedBufferIndex = other.m_lastUpdatedBufferIndex;
                m_prefix = other.m_prefix;
                m_instanceCount = other.m_instanceCount;
            }
        }

        public uint InstanceCount { get => m_instanceCount; set => m_instanceCount = value; }
        public string Prefix { get => m_prefix; set => m_prefix = value; }
        public string Name { get => m_name; set => m_name = value; }
        public short LastUpdatedMetaParameterBufferIndex { get => m_lastUpdatedBufferIndex; set => m_lastUpdatedBufferIndex = value; }
        /// <summary>
        /// May be null, because neither constructor creates a list unless the source object had
        /// one.
        /// </summary>
        public List<MetaParameterInfo> MetaParameterInfos { get => m_metaParameterInfos; set => m_metaParameterInfos = value; }
        public short AutomationCurveIndex { get => m_automationCurveIndex; set => m_automationCurveIndex = value; }
        public short ParameterIndex { get => m_parameterIndex; set => m_parameterIndex = value; }
        public float CurrentValue { get => m_randomPlayValue; set => m_randomPlayValue = value; }

        // update external query / readback value from automation curve / meta parameter system
        public float RealTimeValue
        {
            get => m_realTimeValue;
            set
            {
                // The flag is raised on every write, even when the value is unchanged. It stays
                // raised until cleared through RealTimeValueUpdated.
                m_realTimeValueUpdated = true;
                m_realTimeValue = value;
            }
        }

        public bool RealTimeValueUpdated { get => m_realTimeValueUpdated; set => m_realTimeValueUpdated = value; }
    }
}
