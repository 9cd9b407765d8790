/*
 * Base class for voice effects: it holds the effect's name, its parameters keyed by name,
 * random-range data and an instance number. It defines the Initialize, Process and Terminate cycle
 * that subclasses implement. The name and instance number together identify this instance's
 * parameters in a patch; they are used when parameters are added, removed and looked up in
 * subclasses. Write and Read store the name and every parameter, with modulation settings, as XML.
 * EffectToUShort maps concrete effect types to fixed numeric codes.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Globalization;


namespace GameSynth.Data.Patches.VoiceFX
{
    public abstract class VoiceFXEffect
    {
        /// <summary>
        /// Numeric codes returned by EffectToUShort, one per effect type, from 0 to 18.
        /// </summary>
        const int INPUT = 0; const int OUTPUT = 1; const int CHORUS = 2; const int COMPRESSOR = 3;
        const int CONVOLVER = 4; const int DEGRADER = 5; const int DELAY = 6; const int DROID = 7;
        const int EQ5BANDS = 8; const int FILTER = 9; const int FLANGER = 10; const int FORMAN_FILTER = 11;
        const int GAIN = 12; const int MIXER = 13; const int PITCH_SHIFTER = 14; const int REVERB = 15; 
        const int RING_MODULATOR = 16; const int SATURATOR = 17; const int VOCODER = 18;

        protected string m_name = String.Empty;

        protected Dictionary<string, Parameter> m_parameters = new Dictionary<string, Parameter>();
        
        protected Dictionary<string, RandomRangeData> m_dicRandomRangeData = new Dictionary<string, RandomRangeData>();

        /// <summary>
        /// Set by InitializeInstanceCount from the shared instance-count manager; paired with
        /// m_name to tell instances of one effect apart.
        /// </summary>
        protected uint m_instanceCount;

        public abstract Image Icon { get; }
        public abstract bool IsProcessing { get; }

        public string Name { get { return m_name; } set { m_name = value; } }

        public Dictionary<string, Parameter> Parameters { get { return m_parameters; } }
        public Dictionary<string, RandomRangeData> RandomRangeDataDictionary { get { return m_dicRandomRangeData; } }
        public uint InstanceCount { get { return m_instanceCount; } }

        public abstract bool Initialize(Patch patch);

        /// <summary>
        /// inputLength and processedLength count samples. audioData may be longer than inputLength,
        /// and processedLength can exceed the input when an effect renders a tail.
        /// </summary>
        public abstract void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch);

        public abstract bool Terminate();

        /// <summary>
        /// Stamps each parameter with this effect's name and instance number before handing it to
        /// the patch, so the instance number must be set first.
        /// </summary>
        public void AddParametersToPatch(Patch patch)
        {
            foreach (Parameter param in m_parameters.Values)
            {
                param.Prefix = m_name;
                param.InstanceCount = InstanceCount;
                patch.AddParameter(param);
            }
        }

        public void RemoveParametersFromPatch(Patch patch)
        {
            // Removal relies on the same name and instance number that were used when the
            // parameters were added.
            patch.RemoveParametersOfAnInstance(m_name, InstanceCount);
        }

        public void InitializeInstanceCount()
        {
            m_instanceCount = VoiceFXInstanceCountManager.Instance.GetInstanceCount(m_name);
        }

        public virtual void SetValueToRandomRangeData(string parameterName, float value, float randomMin, float randomMax)
        {
            // Only replaces entries already present; an unknown parameter name is ignored.
            if (m_dicRandomRangeData.ContainsKey(parameterName))
            {
                m_dicRandomRangeData[parameterName] = new RandomRangeData(value, randomMin, randomMax);
            }
        }

        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("Effect");
            writer.WriteAttributeString("Name", m_name);

            foreach (KeyValuePair<string, Parameter> kv in m_parameters)
            {
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("Name", kv.Key);

                // Modulation settings are written only for VoiceFXParameter values, as
                // invariant-culture text that Read parses back with the same culture.
                VoiceFXParameter vfxParam = kv.Value as VoiceFXParameter;
                if (vfxParam != null)
                {
                    XmlUtils.WriteElement("ModulationSource", vfxParam.ModulationSource.ToString());
                    XmlUtils.WriteElement("ModulationAmount", vfxParam.ModulationAmount.ToString(CultureInfo.InvariantCulture));
                }

                kv.Value.Write(ref writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public void Read(XmlNode node)
        {
            m_name = node.Attributes["Name"].Value;

            // A parameter named in the XML but absent from m_parameters throws
            // KeyNotFoundException, and a missing Name attribute throws when its Value is read.
            XmlNodeList lstParametersNodes = node.SelectNodes(".//Parameter");
            foreach (XmlNode paramNode in lstParametersNodes)
            {
                string paramName = paramNode.Attributes["Name"].Value;

                VoiceFXParameter vfxParam = m_parameters[paramName] as VoiceFXParameter;
                if (vfxParam != null)
                {
                    vfxParam.ModulationAmount = float.Parse(XmlUtils.GetParameter(paramNode, "ModulationAmount", "value"), CultureInfo.InvariantCulture);
                    vfxParam.ModulationSource = (VoiceFXParameter.Modulations)Enum.Parse(typeof(VoiceFXParameter.Modulations), XmlUtils.GetParameter(paramNode, "ModulationSource", "value"));
                }


                // Only the first child that is not a modulation element is passed to the
                // parameter's Read.
                foreach (XmlNode subnode in paramNode.ChildNodes)
                {
                    if (subnode.Name != "ModulationSource" && subnode.Name != "ModulationAmount")
                    {
                        m_parameters[paramName].Read(subnode);
                        break;
                    }
                }
            }
        }


        public int ToInt32()
        {
            return EffectToUShort(this as VoiceFXEffect);
        }

        /// <summary>
        /// Returns -1 for any type not listed, including null.
        /// </summary>
        public static int EffectToUShort(VoiceFXEffect vfx)
        {
            if (vfx is VoiceFXInput) return INPUT;
            if (vfx is VoiceFXOutput) return OUTPUT;

            if (vfx is VoiceFXChorus) return CHORUS;
            if (vfx is VoiceFXCompressor) return COMPRESSOR;
            if (vfx is VoiceFXConvolver) return CONVOLVER;
            if (vfx is VoiceFXDegrader) return DEGRADER;
            if (vfx is VoiceFXDelay) return DELAY;
            if (vfx is VoiceFXDroid) return DROID;
            if (vfx is VoiceFXEQ5Bands) return EQ5BANDS;
            if (vfx is VoiceFXFilter) return FILTER;
            if (vfx is VoiceFXFlanger) return FLANGER;
            if (vfx is VoiceFXFormantFilter) return FORMAN_FILTER;
            if (vfx is VoiceFXGain) return GAIN;
            if (vfx is VoiceFXMixer) return MIXER;
            if (vfx is VoiceFXPitchShifter) return PITCH_SHIFTER;
            if (vfx is VoiceFXReverb) return REVERB;
            if (vfx is VoiceFXRingModulator) return RING_MODULATOR;
            if (vfx is VoiceFXSaturator) return SATURATOR;
            if (vfx is VoiceFXVocoder) return VOCODER;

            return -1;
        }
    }
}
