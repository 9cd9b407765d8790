using System;
using System.Linq;
using System.Collections.Generic;
using GameSynth.Export;
using System.Drawing;
using System.Xml;

namespace GameSynth.Data.Patches.VoiceFX
{
    public class VoiceFXEffectInstance
    {
        private Guid m_guid = Guid.Empty;
        private VoiceFXEffect m_effect = null;
        private string m_name = string.Empty;
        private bool m_bEnabled = true;
        private bool m_bSelected = false;
        
        /// <summary>
        /// Creates an effect of type T with a fresh instance count and Guid, without adding its
        /// parameters to any patch.
        /// </summary>
        public static VoiceFXEffectInstance CreateInstance<T>() where T : VoiceFXEffect, new()
        {
            VoiceFXEffectInstance inst = new VoiceFXEffectInstance();
            
            inst.m_effect = new T();
            inst.m_effect.InitializeInstanceCount();
            inst.m_guid = Guid.NewGuid();
            inst.m_name = inst.m_effect.Name;
            inst.m_bEnabled = true;

            return inst;
        }

        /// <summary>
        /// Same as the parameterless overload, but the effect's parameters are added to the patch
        /// before the Guid is assigned.
        /// </summary>
        public static VoiceFXEffectInstance CreateInstance<T>(Patch patch) where T : VoiceFXEffect, new()
        {
            VoiceFXEffectInstance inst = new VoiceFXEffectInstance();

            inst.m_effect = new T();
            inst.m_effect.InitializeInstanceCount();

            inst.m_effect.AddParametersToPatch(patch);

            inst.m_guid = Guid.NewGuid();
            inst.m_name = inst.m_effect.Name;
            inst.m_bEnabled = true;

            return inst;
        }

        public VoiceFXEffectInstance()
        {
        }

        /// <summary>
        /// The instance count is initialized on the passed effect itself, so sharing one effect
        /// between instances advances its count again.
        /// </summary>
        public VoiceFXEffectInstance(VoiceFXEffect effect)
        {
            effect.InitializeInstanceCount();
            m_effect = effect;
            m_guid = Guid.NewGuid();
            m_name = effect.Name;
            m_bEnabled = true;
        }

        /*
         * Getters/Setters
         */

        public string Name
        {
            get
            {

                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public Guid ID
        {
            get
            {
                return m_guid;
            }
        }

        public VoiceFXEffect Effect
        {
            get
            {
                return m_effect;
            }
        }

        /// <summary>
        /// With no effect attached, the instance reports that it is not processing.
        /// </summary>
        public bool IsProcessing
        {
            get
            {
                if (m_effect != null)
                    return m_effect.IsProcessing;
                else
                    return false;
            }
        }

        public bool Selected
        {
            get
            {
                return m_bSelected;
            }
            set
            {
                m_bSelected = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return m_bEnabled;
            }
            set
            {
                m_bEnabled = value;
            }
        }

        //now begin the patch behavior functions
        //these functions serve as a mediator
        //between the instance and patch structures

        public bool Initialize(Patch patch)
        {
            // Returns false when no effect is attached, the same result an effect could give for a
            // failed start.
            if (m_effect != null)
                return m_effect.Initialize(patch);
            else
                return false;
        }

        public void Process(float[] audioData, int inputLength, 
            out int processedLength,
            int channel,
            int a2kRate,
            Patch patch)
        {
            // Without an effect nothing is processed and the reported length is zero, so callers
            // see an empty result.
            if (m_effect == null)
            {
                processedLength = 0;
                return;
            }
            else
                m_effect.Process(audioData, inputLength, out processedLength, channel, a2kRate, patch);
        }

        public bool Terminate()
        {
            if (m_effect != null)
                return m_effect.Terminate();
            else
                return false;
        }

        /// <summary>
        /// Unlike Initialize and Process, this assumes an effect is attached.
        /// </summary>
        public void AddParametersToPatch(Patch patch)
        {
            m_effect.AddParametersToPatch(patch);
        }

        //===================================================================//
        /// <summary>
        ///      Remove the effect's pararameters from the given patch.
        /// </summary>
       //===================================================================//
        public void RemoveParametersFromPatch(Patch patch)
        {
            m_effect.RemoveParametersFromPatch(patch);
        }

        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("EffectInstance");

            writer.WriteAttributeString("Name", m_name);
            writer.WriteAttributeString("Guid", m_guid.ToString());
            writer.WriteAttributeString("Enabled", m_bEnabled.ToString());

            // The effect's own element is nested inside EffectInstance, which Read later finds
            // through the Effect search.
            m_effect.Write(ref writer);

            writer.WriteEndElement();
        }

        public void Read(XmlNode node)
        {
            // The Name, Guid and Enabled attributes must all be present; a missing one throws
            // before any effect is created.
            m_name = node.Attributes["Name"].Value;
            m_guid = new Guid(node.Attributes["Guid"].Value);
            m_bEnabled = Boolean.Parse(node.Attributes["Enabled"].Value);

            //handle input and output effects
            if (m_name == "Input")
            {
                //this most likely will never happen
                //and if it does, need to handle this
                throw new NotImplementedException();
            }
            else if (m_name == "Output")
            {
                //this most likely will never happen
                //and if it does, need to handle this
                throw new NotImplementedException();
            }
            else
            {
                // The saved name doubles as the key into AvailableEffects, so a renamed instance
                // whose name is no longer a registered effect fails to load.
                m_effect = (VoiceFXEffect)Activator.CreateInstance(VoiceFXPatch.AvailableEffects[m_name]);
                // The search reaches all descendants, so the first Effect element anywhere under
                // this node is used.
                XmlNode effectNode = node.SelectSingleNode(".//Effect");
                
                if (effectNode != null)
                {
                    m_effect.Read(effectNode);
                }
            }
        }

        public void WriteBinaryData(ref EndianBinaryWriter writer,
                        ref BinaryContext context)
        {
            //write the effect id
            writer.Write(m_effect.ToInt32());

            foreach (KeyValuePair<string, Parameter> kp in this.m_effect.Parameters)
            {
                // Each parameter writes a block in dictionary order, and the reader relies on that
                // same order and layout.
                VoiceFXNumberParameter numPar = kp.Value as VoiceFXNumberParameter;
                if (numPar != null)
                {
                    //even if the parameter is dtrmined, we still go ahead and write the random range
                    //data at the very beginning. the dtrmined value will override the populated
                    //random range data in eaxh run-time sequentially.
                    if (m_effect.RandomRangeDataDictionary.ContainsKey(numPar.Name))
                    {
                        // Saved random range data takes precedence; otherwise the range is built
                        // from the parameter with 100 as the argument.
                        m_effect.RandomRangeDataDictionary[numPar.Name].WriteBinary(ref writer, ref context);
                    }
                    else
                    {
                        numPar.GetRandomRangeData(100f).WriteBinary(ref writer, ref context);
                    }

                    //we gotta return the AC index instead.
                    writer.Write(Convert.ToInt32(numPar.ModulationSource));
                }
                else
                {
                    VoiceFXEnvelopeParameter envPar = kp.Value as VoiceFXEnvelopeParameter;
                    if (envPar != null)
                    {
                        //write the curve
                        foreach (PointF v in envPar.Envelope)
                        {
                            // Each envelope point is written as two values, X then Y.
                            writer.Write(v.X);
                            writer.Write(v.Y);
                        }
                        //BETTER close the packet
                        writer.AlignToWord(context.Alignment);
                    }

                    // These type checks are separate ifs, not else-ifs, so a parameter that
                    // matches several types writes a block for each.
                    VoiceFXStringParameter strPar = kp.Value as VoiceFXStringParameter;
                    if (strPar != null)
                    {
                        // Only the string type is exported; the path text itself is not written.
                        writer.Write(Convert.ToInt32(strPar.StringType));
                    }

                    EnumParameter enumPar = kp.Value as EnumParameter;
                    if (enumPar != null)
                    {
                        // The enum value is narrowed to a short for the export.
                        var randomEnumData = new RandomEnumData((short)enumPar.Value, enumPar.RandomNameIndices);
                        randomEnumData.WriteBinary(ref writer, ref context);
                    }

                    BooleanParameter boolPar = kp.Value as BooleanParameter;
                    if (boolPar != null)
                    {
                        writer.Write((bool)boolPar.Value);
                    }

                    // these types are done:
                    // NumberParameter VoiceFXNumberParameter
                    // EnvelopeParameter VoiceFXEnvelopeParameter
                    // StringParameter VoiceFXStringParameter
                    // EnumParameter EnumParameter
                    // BooleanParameter BooleanParameter (no actual effect as the patch won't show booleans to the user?)

                }
            }
            // The whole effect block is padded so the next effect's id starts aligned.
            writer.AlignToWord(context.Alignment);
        }
    }

}
