using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using GameSynth.Export;
using System.Drawing.Design;

namespace GameSynth.Data
{
    /// <summary>
    /// A parameter for GameSynth's object references
    /// </summary>
    public sealed class GameSynthParameter : Parameter
    {
        public enum ObjectType
        {
            MetaParameter = 0,
            AutomationCurve,
            ProceduralAudioEvent
        };

        private ObjectType m_type;

        #region Public
        /// <summary>
        /// Construct a GameSynth object reference parameter
        /// </summary>
        public GameSynthParameter(string name, string description,
            ObjectType type,  string defValue)
		{
			this.m_name = name;
			this.m_description = description;
            // Object references ignore flags and always start with none.
            this.m_flags = NoFlags;
            this.m_defValue = defValue;
            this.m_value = defValue;
            this.m_type = type;
        }
        #endregion

        override public void Random(ref System.Random random)                       { }
        override public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)     
        {
            // The reference is exported as the object's name string rather than a resolved index.
            writer.Write(this.Value.ToString());
        }

        /// <summary>
        /// Write the parameter to XML
        /// </summary>
        override public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("GameSynthParameter");
            writer.WriteAttributeString("Name", this.Name);
            base.WriteAutomationCurveName();

            XmlUtils.WriteElement("Value", this.Value.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Read the parameter from XML
        /// </summary>
        override public void Read(XmlNode node)
        {
            base.ReadAutomationCurveName(node);

            this.Value = XmlUtils.GetParameter(node, "Value", "value");
        }

        override public object[] GetConstructorParameterArray()
        {
            return new List<object>() {this.m_name, this.m_description, this.m_type, this.m_defValue}.ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            // set all data from parameter
            base.SetGeneralParameterDataFromParameter(parameter);
        }

        /// <summary>
        /// Determine whether the current value is a valid object name for
        /// this parameter in the context of the specified patch
        /// </summary>
        /// <param name="patch"> Context for validating; the root patch </param>
        /// <returns> True if valid, otherwise false </returns>
        public bool IsCurrentValueStillValid(ref Patch patch)
        {
            // The value is compared by name only, so renaming or deleting the target object makes
            // this false.
            return GetValidValues(ref patch).Contains((string)this.m_value);
        }

        /// <summary>
        /// Return the list of possible/legal values that this parameter can have
        /// </summary>
        /// <param name="patch"> Context for validating; the root patch</param>
        /// <returns> List of possible values </returns>
        public List<string> GetValidValues(ref Patch patch)
        {
            switch (this.m_type)
            {
                case ObjectType.AutomationCurve:
                    return patch.AutomationCurve_GetNames();
                case ObjectType.MetaParameter:
                    return patch.MetaParameter_GetNames();
                case ObjectType.ProceduralAudioEvent:
                    return patch.Event_GetNames(Patch.EventType.All);
            }

            // An ObjectType outside the three handled cases yields null, which makes
            // IsCurrentValueStillValid throw.
            return null;
        }
    }
}
