/*
 * Holds a map from sample file path to weight as its value. Random replaces the map with 2 to 10
 * distinct .wav files taken from anywhere under the audio assets folder, each with a weight from
 * 0.01 up to just below 1. The binary form writes the entry count, then each file through
 * Patch.AddAsset followed by its weight. The XML form stores each path and weight; on reading,
 * each path is expanded to a full data-file path. Copying builds new dictionaries, so a copy's map
 * is separate from the source's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSynth.DSP;
using GameSynth.Export;
using System.Xml;
using System.IO;
using System.Globalization;

namespace GameSynth.Data
{
    public sealed class SampleListParameter : Parameter
    {
        /// <summary>
        /// The cast throws if m_value holds anything but a Dictionary&lt;string, float&gt;.
        /// </summary>
        public Dictionary<string, float> Samples { get { return (Dictionary<string, float>)m_value; } set { m_value = value; } }
        public SampleListParameter(string name, string description, Dictionary<string, float> samples, Flags flags)
        {
            m_name = name;
			m_description = description;
            m_flags = flags;
            m_value = samples;
            // Value and default are the same dictionary, so Read's Clear and Add also change the
            // default.
            m_defValue = samples;
        }

        public override void Random(ref Random random)
        {
            int numSamples = 2 + random.Next(9); // 2 - 10 items

            try
            {
                // Note that Directory.GetFiles is case-insensitive!
                string[] allFiles = System.IO.Directory.GetFiles(Globals.Settings.AudioAssetsPath, "*.wav", System.IO.SearchOption.AllDirectories);
                if (allFiles != null)
                {
                    // With fewer files than the drawn count, every file is used. With no files,
                    // the loop never runs and the value becomes an empty map.
                    if (numSamples > allFiles.Length)
                    {
                        numSamples = allFiles.Length;
                    }
                    Dictionary<string, float> newNames = new Dictionary<string, float>();
                    List<string> availableFiles = new List<string>(allFiles);
                    for (int i = 0; i < numSamples; ++i)
                    {
                        // perfect randomness, no element shown twice
                        int index = random.Next(availableFiles.Count);
                        string randomName = availableFiles[index];
                        // Removing the picked path prevents repeats, which also keeps
                        // Dictionary.Add from throwing on a duplicate key.
                        availableFiles.RemoveAt(index);

                        // now create a random weight
                        float weight = 0.01f + (float)random.NextDouble() * 0.99f;
                        // A draw of 0.5 gives 0.01 + 0.495 = 0.505 as the weight.
                        newNames.Add(randomName, weight);
                    }
                    // The value is replaced only once the whole map is built. An exception while
                    // listing files, caught below, leaves the previous samples in place.
                    m_value = newNames;
                }
            }
            catch { }
        }

        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // amount of sample files given
            writer.Write((uint)Samples.Count);

            // foreach sample file, write length and data (padded to next frame) 
            foreach (KeyValuePair<string, float> entry in Samples)
            {
                // Each entry is written as the asset record first, then its float weight; a reader
                // must follow that order.
                Patch.AddAsset(entry.Key, ref writer, ref context);

                // write current weight for the file
                writer.Write(entry.Value);
            }

            // padding
            writer.AlignToWord(context.Alignment);
        }

        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("SampleListParameter");
            writer.WriteAttributeString("Name", Name);
            WriteAutomationCurveName();
            writer.WriteStartElement("SampleList");
            foreach (KeyValuePair<string, float> entry in Samples)
            {
                writer.WriteStartElement("Sample");
                writer.WriteAttributeString("Path", entry.Key);
                // The weight is written with invariant culture so that Read's invariant parse
                // accepts it on any locale.
                writer.WriteAttributeString("Weight", entry.Value.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public override void Read(XmlNode node)
        {
            ReadAutomationCurveName(node);
            Samples.Clear();
            foreach (XmlNode sample in node.SelectSingleNode("SampleList").ChildNodes)
            {
                string path = sample.Attributes["Path"].Value;
                // Stored paths are expanded to full data-file paths when read.
                path = GUIUtils.GetDataFileFullPath(path);
                float weight = Convert.ToSingle(sample.Attributes["Weight"].Value, CultureInfo.InvariantCulture);
                // A path that appears twice in the file makes Add throw.
                Samples.Add(path, weight);
            }
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameters = new List<object>();
            parameters.Add(m_name);
            parameters.Add(m_description);
            // A new dictionary keeps the copy's entries from changing along with this parameter's.
            Dictionary<string, float> copy = new Dictionary<string, float>();
            foreach (var pair in Samples)
            {
                copy.Add(pair.Key, pair.Value);
            }
            parameters.Add(copy);
            parameters.Add(m_flags);
            return parameters.ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            SampleListParameter param = parameter as SampleListParameter;
            if (param != null)
            {
                m_name = param.m_name;
                m_description = param.m_description;
                // The default is taken by reference from the source, while the samples are rebuilt
                // below.
                m_defValue = param.m_defValue;
                m_flags = param.m_flags;
                m_automationCurve = param.m_automationCurve;
                Dictionary<string, float> newSamples = new Dictionary<string, float>();
                foreach (var curEntry in param.Samples)
                {
                    newSamples.Add(curEntry.Key, curEntry.Value);
                }
                Samples = newSamples;
            }
        }
    }
}
