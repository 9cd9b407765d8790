/*
 * Base for every parameter kind. It keeps name, description, prefix, instance count, automation
 * curve name and flags, plus the value and default as untyped objects that subclasses cast to
 * their own types. Subclasses supply binary and XML persistence and randomization. They also
 * supply copying: GetConstructorParameterArray returns arguments in the order of the subclass
 * constructor, and SetDataFromParameter takes state over from another parameter. Flags gate what a
 * parameter allows: automation, a meta parameter, randomization.
 */
using System;
using GameSynth.Export;
using System.Xml;

namespace GameSynth.Data
{
    public abstract class Parameter
    {
        /// <summary>
        /// Each flag is a separate bit, so several combine in one value, and each CanHave/CanBe
        /// check tests a single bit.
        /// </summary>
        [Flags]
        public enum Flags
        {
            None = 0,
            Random = 1 << 0,
            Meta = 1 << 1,
            Auto = 1 << 2,
            Visual = 1 << 3,
            ReadOnly = 1 << 4,
        }

        /// <summary>
        /// AllFlags covers randomization, meta and automation but not Visual or ReadOnly.
        /// </summary>
        public static Flags AllFlags = Flags.Random | Flags.Meta | Flags.Auto;
        public static Flags NoControl = Flags.Random;
        public static Flags NoFlags = Flags.None;

        protected uint m_instanceCount;
        protected string m_prefix = "";
        protected string m_name = "";
        protected string m_description = "";
        protected string m_automationCurve = "";
        /// <summary>
        /// A boxed or reference value; subclass accessors cast it, so it must hold the type the
        /// subclass expects.
        /// </summary>
        protected object m_value;
        protected object m_defValue;
        protected Flags m_flags;

        public uint InstanceCount { get { return m_instanceCount; } set { m_instanceCount = value; } }
        public string Prefix { get { return m_prefix; } set { m_prefix = value; } }
        public string Name { get { return m_name; } set { m_name = value; } }
        public string Description { get { return m_description; } set { m_description = value; } }
        public object Value { get { return m_value; } set { m_value = value; } }
        public object DefaultValue { get { return m_defValue; } set { m_defValue = value; } }
        public Flags ParamFlags { get { return m_flags; } set { m_flags = value; } }
        public string AutomationCurve { get { return m_automationCurve; } set { m_automationCurve = value; } }

        protected Parameter() { }

        public bool CanHaveAutomationCurve()
        {
            return (m_flags & Flags.Auto) != 0;
        }

        public bool CanHaveMetaParameter()
        {
            return (m_flags & Flags.Meta) != 0;
        }

        public bool CanBeRandomized()
        {
            return (m_flags & Flags.Random) != 0;
        }

        public abstract object[] GetConstructorParameterArray();

        public abstract void SetDataFromParameter(Parameter parameter);

        /// <summary>
        /// Assigns references only, so a mutable value such as a list is shared with the source
        /// afterwards. Prefix and instance count are not copied.
        /// </summary>
        protected void SetGeneralParameterDataFromParameter(Parameter parameter)
        {
            m_name = parameter.m_name;
            m_description = parameter.m_description;
            m_value = parameter.m_value;
            m_defValue = parameter.m_defValue;
            m_flags = parameter.m_flags;
            m_automationCurve = parameter.m_automationCurve;
        }

        public abstract void Random(ref Random random);

        public abstract void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context);

        public abstract void Read(XmlNode node);

        public abstract void Write(ref XmlTextWriter writer);

        protected void WriteAutomationCurveName()
        {
            // Uses the same "AutomationCurve" element name that ReadAutomationCurveName reads
            // back.
            XmlUtils.WriteElement("AutomationCurve", m_automationCurve);
        }

        protected void ReadAutomationCurveName(XmlNode node)
        {
            m_automationCurve = XmlUtils.GetParameter(node, "AutomationCurve", "value");
        }
    }
}
