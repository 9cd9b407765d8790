/*
 * Models an exported DSP Series patch: a path to a GameSynth patch, an ordered list of sections of
 * DSPParameter controls, and a drawing pad. Two XML formats are handled. Write and the two Read
 * overloads store the full definition under a DSPSeriesPatch root, delegating each section and the
 * drawing pad to their own Read and Write. Save, Load and GetSoundInPatch handle a lighter
 * per-sound file, named after the product, that holds only each parameter's current value and
 * random range plus the drawing-pad curve; Load matches these by section and parameter name, so
 * the definition must be read first. ValidateData checks a definition before it is used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Linq;

namespace GameSynth.Export.DSPSeriesExporter
{
    public class DSPPatch
    {
        string m_gsPatchPath = "";
        List<DSPSection> m_sections;
        DSPDrawingPad m_drawingPad;

        public string GameSynthPatchPath
        {
            get { return m_gsPatchPath; }
            set { m_gsPatchPath = value; }
        }

        public List<DSPSection> Sections
        {
            get { return m_sections; }
            set { m_sections = value; }
        }

        public DSPDrawingPad DrawingPad
        {
            get { return m_drawingPad; }
            set { m_drawingPad = value; }
        }

        /// <summary>
        /// Both members start non-null, so the loops below and Load/Save can use them directly.
        /// </summary>
        public DSPPatch()
        {
            m_sections = new List<DSPSection>();
            m_drawingPad = new DSPDrawingPad();
        }

        /// <summary>
        /// Returns true as soon as any parameter in any section has a non-zero random Range. A
        /// patch with no sections or no parameters gives false.
        /// </summary>
        public bool IsRandomizable()
        {
            foreach (DSPSection section in m_sections)
            {
                foreach(DSPParameter param in section.DSPParameters)
                {
                    if (param.Range != 0)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns every parameter to its stored Default and turns randomisation off by zeroing
        /// Range; the drawing pad is left untouched.
        /// </summary>
        public void Reset()
        {
            foreach (DSPSection section in m_sections)
            {
                foreach (DSPParameter param in section.DSPParameters)
                {
                    param.Value = param.Default;
                    param.Range = 0;
                }
            }
        }

        /// <summary>
        /// Applies one random range to every parameter. Enum parameters also snap back to Default
        /// when the range becomes 0, while numeric parameters keep their current Value either way.
        /// </summary>
        public void SetRandomRanges(float value)
        {
            foreach (DSPSection section in m_sections)
            {
                foreach (DSPParameter param in section.DSPParameters)
                {
                    param.Range = value;
                    if (param.Type == DSPParameter.DSPParameterType.Enum)
                    {
                        if (value == 0)
                        {
                            param.Value = param.Default;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name. The first match wins, and null means no
        /// section has that name.
        /// </summary>
        public DSPSection GetSection(string sectionName)
        {
            foreach (DSPSection section in m_sections)
            {
                if (section.Name == sectionName)
                    return section;
            }
            return null;
        }

        /// <summary>
        /// Searches every section carrying sectionName, not just the first. With duplicate section
        /// names, the parameter is found in whichever of them holds it first, and null is returned
        /// when there is no match.
        /// </summary>
        public DSPParameter GetParameter(string sectionName, string paramName)
        {
            foreach (DSPSection section in m_sections)
            {
                if (section.Name == sectionName)
                {
                    foreach (DSPParameter param in section.DSPParameters)
                    {
                        if (param.Name == paramName)
                            return param;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads only the category and sound attributes from a file written by Save, without
        /// touching any instance state. The out strings start empty, and any failure, including a
        /// missing attribute, returns false with a message in errorText.
        /// </summary>
        public static bool GetSoundInPatch(string productName, string path, out string categoryName, out string soundName, out string errorText)
        {
            categoryName = "";
            soundName = "";
            errorText = "";

            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(path);
                // The root is looked up anywhere in the document by the product name with spaces
                // removed. A productName of "My Tool" searches for a MyToolData element, which is
                // the same name Save writes.
                System.Xml.XmlNode patchNode = doc.SelectSingleNode("//" + productName.Replace(" ", "") + "Data");

                if (patchNode == null)
                {
                    errorText = "The file '" + path + "' is not a " + productName + " file or it is corrupted.";
                    return false;
                }

                Version crossVersion = new Version(1, 0);
                if (new Version(patchNode.Attributes["version"].Value) == crossVersion)
                {
                    errorText = "This file has been saved with a more recent version of " + productName + ". Please update your software to read this file.";
                    return false;
                }


                categoryName = patchNode.Attributes["category"].Value;
                soundName = patchNode.Attributes["sound"].Value;
            }
            catch (Exception e)
            {
                errorText = "Unable to load the file." + Environment.NewLine + e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies saved values onto the parameters already defined in this patch. Sections and
        /// parameters are matched by name, not created, so Read must have populated the definition
        /// first.
        /// </summary>
        public bool Load(string productName, string path, out string errorText)
        {
            errorText = "";

            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(path);
                System.Xml.XmlNode patchNode = doc.SelectSingleNode("//" + productName.Replace(" ", "") + "Data");

                if (patchNode == null)
                {
                    errorText = "The file '" + path + "' is not a " + productName + " file or it is corrupted.";
                    return false;
                }

                Version crossVersion = new Version(1, 0);
                if (new Version(patchNode.Attributes["version"].Value) == crossVersion)
                {
                    errorText = "This file has been saved with a more recent version of " + productName + ". Please update your software to read this file.";
                    return false;
                }

                // Values are applied in document order. A section or parameter name not present
                // here makes GetParameter return null, the assignment throws, and the catch
                // reports failure after the earlier parameters have already been changed.
                foreach (System.Xml.XmlNode sectionNode in patchNode.SelectNodes("Section"))
                {
                    string sectionName = sectionNode.Attributes["name"].Value;
                    DSPSection section = GetSection(sectionName);
                    foreach (System.Xml.XmlNode paramNode in sectionNode.SelectNodes("Parameter"))
                    {
                        string paramName = paramNode.Attributes["name"].Value;
                        DSPParameter param = GetParameter(sectionName, paramName);

                        param.Value = Convert.ToSingle(paramNode.Attributes["value"].Value, CultureInfo.InvariantCulture);
                        param.Range = Convert.ToSingle(paramNode.Attributes["range"].Value, CultureInfo.InvariantCulture);
                    }
                }

                // The curve is read from the same root node that holds the sections.
                m_drawingPad.ReadCurve(patchNode);
            }
            catch(Exception e)
            {
                errorText = "Unable to load the file." + Environment.NewLine + e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the per-sound file that Load and GetSoundInPatch read. It contains the
        /// product-named root with the running assembly's file version, category and sound, then
        /// one Section element per section with a Parameter element per parameter carrying value
        /// and range, then the drawing-pad curve.
        /// </summary>
        public bool Save(string productName, string path, string categoryName, string soundName, out string errorText)
        {
            System.Xml.XmlTextWriter writer = null;
            errorText = "";
            try
            {
                // Encoding.Unicode writes UTF-16. If the file cannot be opened, nothing is written
                // and false is returned.
                writer = new System.Xml.XmlTextWriter(path, Encoding.Unicode);
            }
            catch
            {
                errorText = "Unable to write the " + productName + " file. Make sure that the file is not read-only, and that you have access rights.";
                writer = null;
                return false;
            }

            writer.Formatting = System.Xml.Formatting.Indented;
            writer.Indentation = 4;

            writer.WriteStartDocument();

            writer.WriteComment("File generated by " + productName + " from Cylerel (www.soundmaker.example)");
            writer.WriteStartElement(productName.Replace(" ", "") + "Data");
            writer.WriteAttributeString("version", System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion);
            writer.WriteAttributeString("category", categoryName);
            writer.WriteAttributeString("sound", soundName);

            foreach (DSPSection section in m_sections)
            {
                writer.WriteStartElement("Section");
                writer.WriteAttributeString("name", section.Name);
                foreach (DSPParameter param in section.DSPParameters)
                {
                    writer.WriteStartElement("Parameter");
                    writer.WriteAttributeString("name", param.Name);
                    // Numbers use the invariant culture so that Load's invariant parsing reads
                    // them back under any system locale; for example, 0.5 never becomes 0,5.
                    writer.WriteAttributeString("value", param.Value.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("range", param.Range.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
           }

            m_drawingPad.WriteCurve(ref writer);

            writer.WriteEndElement();

            writer.WriteEndDocument();

            writer.Close();

            return true;
        }

        /// <summary>
        /// Reads a full definition from an open stream, and path appears only in error text.
        /// Sections are appended to m_sections rather than replacing it, so reading into a
        /// populated patch adds to its existing sections.
        /// </summary>
        public bool Read(System.IO.Stream stream, string path, out string errorText)
        {
            errorText = "";

            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(stream);
                // Like the path overload, this looks for a DSPSeriesPatch element anywhere in the
                // document.
                System.Xml.XmlNode patchNode = doc.SelectSingleNode("//DSPSeriesPatch");

                if (patchNode == null)
                {
                    errorText = "The file '" + path + "' is not a DSP Series patch file or it is corrupted.";
                    return false;
                }

                Version crossVersion = new Version(2019, 2);
                if (new Version(patchNode.Attributes["ToolVersion"].Value) == crossVersion)
                {
                    errorText = "This patch has been saved with a more recent version of the GameSynth tool. Please update your software to read this patch.";
                    return false;
                }

                // GameSynthPatch is required: without it the node is null, the attribute access
                // throws, and the catch returns false.
                System.Xml.XmlNode gsPatchPathNode = patchNode.SelectSingleNode("GameSynthPatch");
                m_gsPatchPath = gsPatchPathNode.Attributes["value"].Value;

                foreach (System.Xml.XmlNode sectionNode in patchNode.SelectNodes("Section"))
                {
                    DSPSection section = new DSPSection();
                    section.Read(sectionNode);
                    m_sections.Add(section);
                }

                // The drawing pad element is optional. When it is absent, the pad keeps whatever
                // state it already had.
                System.Xml.XmlNode drawingPadNode = patchNode.SelectSingleNode("DSPDrawingPad");
                if (drawingPadNode != null)
                {
                    m_drawingPad.Read(drawingPadNode);
                }
            }
            catch (Exception e)
            {
                errorText = "Unable to load the file." + Environment.NewLine + e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads a full definition from a file. Unlike the stream overload, it rejects any patch
        /// whose ToolVersion is greater than the running assembly's file version. It also asks the
        /// main form to load the referenced GameSynth patch before the sections are parsed.
        /// </summary>
        public bool Read(string path, out string errorText)
        {
            errorText = "";

            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(path);
                System.Xml.XmlNode patchNode = doc.SelectSingleNode("//DSPSeriesPatch");

                if (patchNode == null)
                {
                    errorText = "The file '" + path + "' is not a DSP Series patch file or it is corrupted.";
                    return false;
                }

                Version curVersion = new Version(System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion);
                if (new Version(patchNode.Attributes["ToolVersion"].Value) > curVersion)
                {
                    errorText = "This patch has been saved with a more recent version of the GameSynth tool. Please update your software to read this patch.";
                    return false;
                }

                System.Xml.XmlNode gsPatchPathNode = patchNode.SelectSingleNode("GameSynthPatch");
                m_gsPatchPath = gsPatchPathNode.Attributes["value"].Value;

                // This call happens before the sections are read, so the referenced GameSynth
                // patch is loaded even if a later section fails to parse.
                Globals.MainForm.LoadPatchFromDSPExporter(m_gsPatchPath);

                foreach (System.Xml.XmlNode sectionNode in patchNode.SelectNodes("Section"))
                {
                    DSPSection section = new DSPSection();
                    section.Read(sectionNode);
                    m_sections.Add(section);
                }

                System.Xml.XmlNode drawingPadNode = patchNode.SelectSingleNode("DSPDrawingPad");
                if (drawingPadNode != null)
                {
                    m_drawingPad.Read(drawingPadNode);
                }
            }
            catch(Exception e)
            {
                errorText = "Unable to load the file." + Environment.NewLine + e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the full definition that both Read overloads parse. It contains a DSPSeriesPatch
        /// root stamped with the running assembly's file version, a GameSynthPatch element, each
        /// section in list order, and then the drawing pad.
        /// </summary>
        public bool Write(string path, out string errorText)
        {
            System.Xml.XmlTextWriter writer = null;
            errorText = "";
            try
            {
                writer = new System.Xml.XmlTextWriter(path, Encoding.Unicode);
            }
            catch
            {
                errorText = "Unable to write the patch file. Make sure that the file is not read-only, and that you have access rights.";
                writer = null;
                return false;
            }

            writer.Formatting = System.Xml.Formatting.Indented;
            writer.Indentation = 4;

            writer.WriteStartDocument();

            writer.WriteComment("File generated by the GameSynth tool");
            writer.WriteStartElement("DSPSeriesPatch");
            writer.WriteAttributeString("ToolVersion", System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion);

            // XmlUtils.WriteElement is not handed a writer, and the section, parameter and target
            // Write methods all call it. This shared static is therefore set to the current writer
            // before any of them run.
            XmlUtils.Writer = writer;
            XmlUtils.WriteElement("GameSynthPatch", m_gsPatchPath);

            foreach (DSPSection section in m_sections)
            {
                section.Write(ref writer);
            }

            m_drawingPad.Write(ref writer);

            writer.WriteEndElement();

            writer.WriteEndDocument();

            writer.Close();

            return true;
        }

        /// <summary>
        /// Returns name unchanged if no section uses it; otherwise it appends a space and the first
        /// free number, starting at 2. With sections "EQ" and "EQ 2", the first pass bumps "EQ" to
        /// "EQ 2" and then, later in the same pass, to "EQ 3". A second pass finds no clash and
        /// returns "EQ 3". The loop repeats until a full pass finds no match, so list order does
        /// not affect the result.
        /// </summary>
        public string GetUniqueSectionName(string name)
        {
            bool alreadyExists = true;
            uint inc = 1;
            string testedName = name;
            while (alreadyExists)
            {
                alreadyExists = false;
                foreach (DSPSection section in m_sections)
                {
                    if (section.Name == testedName)
                    {
                        inc++;
                        testedName = name + " " + inc;
                        alreadyExists = true;
                    }
                }
            }

            return testedName;
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure, returning false with a
        /// message naming the section and parameter involved; true means every check passed. Name
        /// comparisons use ordinary string equality, so "Gain" and "gain" count as different names.
        /// </summary>
        public bool ValidateData(out string errorText)
        {
            errorText = "";
            
            // The referenced GameSynth patch must exist on disk.
            if (!System.IO.File.Exists(m_gsPatchPath))
            {
                errorText = "Unable to find referenced GameSynth patch.";
                return false;
            }

            if (m_sections.Count == 0)
            {
                errorText = "There are no sections.";
                return false;
            }

            // Duplicate detection compares the count of distinct names with the total. For
            // example, sections A, B, A give 2 distinct names against 3 and fail.
            if (m_sections.Select(section => section.Name).Distinct().ToList().Count != m_sections.Count)
            {
                errorText = "There are sections with identical names.";
                return false;
            }

            foreach (DSPSection section in m_sections)
            {
                if (section.DSPParameters.Count == 0)
                {
                    errorText = "Section '" + section.Name + "' has no DSP parameters.";
                    return false;
                }

                var nameList = section.DSPParameters.Select(param => param.Name).ToList();
                if (nameList.Distinct().ToList().Count != nameList.Count)
                {
                    errorText = "Section '" + section.Name + "' has several DSP parameters with identical names.";
                    return false;
                }

                foreach (DSPParameter dspParam in section.DSPParameters)
                {
                    if (dspParam.Targets.Count == 0)
                    {
                        errorText = "The DSP parameter '" + dspParam.Name + "' of section '" + section.Name + "' has no targets.";
                        return false;
                    }

                    if (dspParam.Type == DSPParameter.DSPParameterType.Enum)
                    {
                        // An enum list read from an empty value holds one empty string, so
                        // checking Strings[0] catches it alongside a truly empty list.
                        if (dspParam.Strings.Count == 0 || dspParam.Strings[0] == "")
                        {
                            errorText = "The DSP parameter '" + dspParam.Name + "' of section '" + section.Name + "' is of type Enum but has no enum values defined.";
                            return false;
                        }

                        if (dspParam.Strings.Count < 2)
                        {
                            errorText = "The DSP parameter '" + dspParam.Name + "' of section '" + section.Name + "' should have at least 2 enum values defined.";
                            return false;
                        }

                        // For Enum parameters Default is a choice index, so with three strings it
                        // must be at least 0 and below 3.
                        if (dspParam.Default < 0 || dspParam.Default >= dspParam.Strings.Count)
                        {
                            errorText = "The default value of the DSP parameter '" + dspParam.Name + "' of section '" + section.Name + "' is not in the valid range.";
                            return false;
                        }
                    }
                    else if (dspParam.Type == DSPParameter.DSPParameterType.Float || dspParam.Type == DSPParameter.DSPParameterType.Integer)
                    {
                        if (dspParam.Min > dspParam.Max)
                        {
                            errorText = "The min/max values of the DSP parameter '" + dspParam.Name + "' of section '" + section.Name + "' are inverted.";
                            return false;
                        }

                        // Numeric defaults may sit on either bound: Min and Max themselves are
                        // accepted.
                        if (dspParam.Default < dspParam.Min || dspParam.Default > dspParam.Max)
                        {
                            errorText = "The default value of the DSP parameter '" + dspParam.Name + "' of section '" + section.Name + "' is not in the valid range.";
                            return false;
                        }
                    }

                    // A parameter may drive each GameSynth parameter only once, and targets are
                    // identified by name.
                    var targetList = dspParam.Targets.Select(target => target.Name).ToList();
                    if (targetList.Distinct().ToList().Count != targetList.Count)
                    {
                        errorText = "The DSP parameter '" + dspParam.Name + "' of section '" + section.Name + "' is targetting the same GameSynth parameter multiple times.";
                        return false;
                    }

                    foreach (DSPTarget target in dspParam.Targets)
                    {
                        // Enum and Boolean targets need at least one enum value whatever the
                        // parameter type. This check runs before the Enum-parameter checks below.
                        if (target.Type == DSPTarget.TargetType.Enum || target.Type == DSPTarget.TargetType.Boolean )
                        {
                            if (target.EnumValues.Count == 0)
                            {
                                errorText = "The target '" + target.Name + "' of DSP parameter '" + dspParam.Name + "' from section '" + section.Name + "' is of type Enum but has no enum values defined.";
                                return false;
                            }
                        }
                        if (dspParam.Type == DSPParameter.DSPParameterType.Enum)
                        {
                            // Each enum choice of the parameter needs exactly one target value,
                            // matched by position, so three strings require three target values.
                            if (dspParam.Strings.Count != target.EnumValues.Count)
                            {
                                errorText = "The target '" + target.Name + "' of DSP parameter '" + dspParam.Name + "' from section '" + section.Name + "' does not have a value assigned for each enum possible.";
                                return false;
                            }

                            if (target.Type == DSPTarget.TargetType.Float)
                            {
                                foreach (string enumValue in target.EnumValues)
                                {
                                    // Values are parsed with the invariant culture, as elsewhere,
                                    // and a non-numeric entry is reported like an out-of-range one.
                                    float f;
                                    if (!float.TryParse(enumValue, NumberStyles.Float, CultureInfo.InvariantCulture, out f) || f < target.Min || f > target.Max)
                                    {
                                        errorText = "The target '" + target.Name + "' of DSP parameter '" + dspParam.Name + "' from section '" + section.Name + "' has some values assigned to enums that are outside of its valid range.";
                                        return false;
                                    }
                                }

                            }

                        }
                    }
                }
            }

            return true;
        }
    }
}
