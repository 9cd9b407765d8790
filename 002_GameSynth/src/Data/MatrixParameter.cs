/*
 * Stores a grid of floats as a list of rows, read as Matrix[row][column], with a label list for
 * each axis, and moves it between memory, binary export and XML. The constructor keeps the
 * caller's list as the live value and a row-by-row copy as the default, so in-place edits such as
 * Random do not reach the default. WriteBinary assumes every row has the first row's length, and
 * Read enforces that by rejecting a missing, empty or ragged matrix. JoinString turns a row into
 * the comma-separated text that Read splits again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using GameSynth.Export;

namespace GameSynth.Data
{
    public sealed class MatrixParameter : Parameter
    {
        /// <summary>
        /// Column labels; Write enumerates this list with foreach, so it must be non-null by then.
        /// </summary>
        private List<string> m_xLabels;
        /// <summary>
        /// Row labels; Write needs this list to be non-null in the same way as the column labels.
        /// </summary>
        private List<string> m_yLabels;

        /// <summary>
        /// Gets or sets the value of the matrix.
        /// </summary>
        public List<List<float>> Matrix
        {
            get { return (List<List<float>>)m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Gets or sets the labels of the X-Axis. (can be empty or 1 <= x <= Matrix[0].Count)
        /// </summary>
        public List<string> XLabels
        {
            get { return m_xLabels; }
            set { m_xLabels = value; }
        }

        /// <summary>
        /// Gets or sets the labels of the Y-Axis. (can be empty or 1 <= y <= Matrix.Count)
        /// </summary>
        public List<string> YLabels
        {
            get { return m_yLabels; }
            set { m_yLabels = value; }
        }

        public MatrixParameter(string name, string description, List<List<float>> value, List<string> xLabels, List<string> yLabels, Parameter.Flags flags)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_flags = flags;
            this.m_value = value;
            // Each row is copied into a new list so the default does not share storage with the
            // live value; a null matrix or a null row stays null in the copy.
            this.m_defValue = value == null ? null : value.Select(row => row == null ? null : new List<float>(row)).ToList();
            this.m_xLabels = xLabels;
            this.m_yLabels = yLabels;
        }

        public override void Random(ref Random random)
        {
            // Cells are overwritten in place with values in [0, 1); the matrix shape and the
            // default copy stay unchanged.
            for (int y = 0; y < Matrix.Count; y++)
            {
                for (int x = 0; x < Matrix[y].Count; x++)
                {
                    Matrix[y][x] = (float)random.NextDouble();
                }
            }
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in binary format.
        /// </summary>
        /// <param name="writer">The BinaryWriter to write the parameter to.</param>
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // The header holds the row count and then the column count, both UInt32, followed by
            // rows*columns floats in row-major order; a 2x3 matrix writes 2, 3 and then six
            // floats.
            UInt32 rows = (UInt32)Matrix.Count;
            UInt32 columns = 0;
            if (rows != 0)
            {
                // The column count comes from the first row only, and the loop below reads that
                // many entries from every row.
                columns = (UInt32) Matrix[0].Count;
            }

            // Write number of rows and columns
            writer.Write(rows);
            writer.Write(columns);
            
            // Write matrix data
            for (UInt32 row = 0; row < rows; row++)
            {
                for (UInt32 column = 0; column < columns; column++)
                {
                    writer.Write((float)Matrix[(int)row][(int)column]);
                }
            }
            writer.AlignToWord(context.Alignment);
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in XML format.
        /// </summary>
        /// <param name="stream">The stream to write the XML to.</param>
        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("MatrixParameter");
            {
                writer.WriteAttributeString("Name", Name);

                WriteAutomationCurveName();

                writer.WriteStartElement("XLabels");
                {
                    foreach (string label in m_xLabels)
                    {
                        XmlUtils.WriteElement("Label", label);
                    }
                }
                writer.WriteEndElement();

                writer.WriteStartElement("YLabels");
                {
                    foreach (string label in m_yLabels)
                    {
                        XmlUtils.WriteElement("Label", label);
                    }
                }
                writer.WriteEndElement();

                List<List<float>> matrix = (List<List<float>>)m_value;

                writer.WriteStartElement("Rows");
                for (int row = 0; row < matrix.Count; row++)
                {
                    // Each row becomes one Row element whose text is its values joined by commas;
                    // for example, [0.5, 1, 0.25] gives "0.5,1,0.25".
                    XmlUtils.WriteElement("Row", JoinString(matrix[row]));
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Read the complete status of the parameter from a stream in XML format.
        /// </summary>
        /// <param name="stream">The stream to read the XML from.</param>
        public override void Read(XmlNode node)
        {
            ReadAutomationCurveName(node);

            // Labels and value are reset first, so a node without XLabels or YLabels leaves empty
            // lists instead of the previous labels.
            m_yLabels = new List<string>();
            m_xLabels = new List<string>();
            this.Value = null;
            List<List<float>> matrix = null;            

            // Iterate over all child elements("XLabels", "YLabels", "Rows")
            foreach (XmlNode child in node)
            {
                if (child.Name == "XLabels")
                {
                    foreach (XmlNode labelNode in child)
                    {
                        if (labelNode.Name == "Label")
                        {
                            // Only an attribute named value holds the label text; other attributes
                            // are ignored.
                            foreach (XmlAttribute attribute in labelNode.Attributes)
                            {
                                if (attribute.Name == "value")
                                {
                                    m_xLabels.Add(attribute.Value);
                                }
                            }
                        }
                    }
                }
                else if (child.Name == "YLabels")
                {
                    foreach (XmlNode labelNode in child)
                    {
                        if (labelNode.Name == "Label")
                        {
                            foreach (XmlAttribute attribute in labelNode.Attributes)
                            {
                                if (attribute.Name == "value")
                                {
                                    m_yLabels.Add(attribute.Value);
                                }
                            }
                        }
                    }
                }
                else if (child.Name == "Rows")
                {
                    // A second Rows element would replace the first, because the list is created
                    // again here.
                    matrix = new List<List<float>>();
                    foreach (XmlNode rowNode in child)
                    {
                        if (rowNode.Name == "Row")
                        {
                            List<float> row = new List<float>();
                            foreach (XmlAttribute attr in rowNode.Attributes)
                            {
                                if (attr.Name == "value")
                                {
                                    // Row text is split on commas and each piece is parsed with
                                    // the invariant culture, which matches JoinString's output.
                                    string[] values = attr.Value.Split(',');
                                    foreach (string valueString in values)
                                    {
                                        float value = Convert.ToSingle(valueString, CultureInfo.InvariantCulture);
                                        row.Add(value);
                                    }
                                }
                            }
                            matrix.Add(row);
                        }
                    }
                    // Value is set before the check below, so a ragged matrix is already stored
                    // when that exception is thrown.
                    Value = matrix;
                }
            }

            // check if matrix exists and is rectangular
            if ((matrix == null) || matrix.Count == 0 || matrix.Any(row => row.Count != matrix[0].Count))
            {
                // Rejects a missing Rows element, zero rows, or any row whose length differs from
                // the first; rows "1,2" and "3" fail with lengths 2 and 1.
                throw new System.FormatException("The format of the matrix parameter is invalid.");
            }
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(m_name);
            parameterList.Add(m_description);
            // The default copy is passed, not the live matrix, so an instance built from this
            // array starts at the default values; the order matches the constructor.
            parameterList.Add(m_defValue);
            parameterList.Add(m_xLabels);
            parameterList.Add(m_yLabels);
            parameterList.Add(m_flags);
            object[] parameterArray = parameterList.ToArray();
            return parameterArray;
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            // Only the base class's general data is copied here; the label lists are not touched.
            SetGeneralParameterDataFromParameter(parameter);
        }

        #region Private Helper Methods

        /// <summary>
        /// Returns the values joined by commas with no trailing comma; a null or empty list gives
        /// an empty string.
        /// </summary>
        private string JoinString(List<float> labels)
        {
            string joinedString = String.Empty;

            if (labels != null && labels.Count > 0)
            {
                for (int index = 0; index < labels.Count; index++)
                {
                    // Every entry except the last is followed by a comma.
                    if (index + 1 != labels.Count)
                    {
                        joinedString += labels[index].ToString(CultureInfo.InvariantCulture) + ",";
                    }
                    else
                    {
                        joinedString += labels[index].ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
            return joinedString;
        }
        #endregion
    }
}
