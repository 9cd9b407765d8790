/*
 * Lets the user give each string of a DSP parameter a numeric value for a target, kept and edited
 * as text in the grid's Value column. Load reads the bounds and number type of the target's
 * parameter from the current patch, then fills one row per parameter string. The bounds drive
 * validation after each cell edit, and the integer flag decides how FormatValueString renders the
 * defaults and the Reset and Spread values. On close the target's EnumValues list is replaced by
 * the column's text, one entry per row.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Export.DSPSeriesExporter
{
    public partial class EnumToNumberForm : Form
    {
        DSPParameter m_param;
        DSPTarget m_target;
        /// <summary>
        /// Set only in Load, and only when the type name is exactly "integer"; switches both
        /// formatting and cell validation to whole numbers.
        /// </summary>
        bool m_bIsTargetInteger;

        /// <summary>
        /// Bounds used for cell validation come from the patch parameter, not from the target's own
        /// Min and Max shown in the label; if the parameter is neither number kind they keep their
        /// defaults of 0 and 1.
        /// </summary>
        float m_minValue;


        public EnumToNumberForm(DSPParameter param,DSPTarget target)
        {
            m_param = param;
            m_target = target;

            InitializeComponent();
        }

        private void EnumMappingForm_Load(object sender, EventArgs e)
        {
            m_lblParamName.Text = m_param.Name;
            m_lblTargetName.Text = m_target.Name;
    

            GameSynth.Data.Parameter gsParam;
            string parameterType = "";

            // Get parameter info
            ExporterUtils utils = new ExporterUtils();
            utils.GetParameterInfo(Globals.Patch, m_target.Name, out gsParam);

            if (gsParam is GameSynth.Data.NumberParameter)
            {
                var numParam = gsParam as GameSynth.Data.NumberParameter;
                parameterType = numParam.m_type.ToString();
                m_minValue = numParam.m_minValue;
                m_maxValue = numParam.m_maxValue;
            }
            else if (gsParam is GameSynth.Data.Patches.VoiceFX.VoiceFXNumberParameter)
            {

                var numParam = gsParam as GameSynth.Data.Patches.VoiceFX.VoiceFXNumberParameter;
                parameterType = numParam.Type.ToString();
                m_minValue = numParam.MinValue;
                m_maxValue = numParam.MaxValue;
            }

            m_lblTargetInfo.Text = "(range = [" + m_target.Min + "..." + m_target.Max + "]"
                                 + "    type = " + parameterType.ToLower() + ")";

            if (parameterType == "integer")
            {
                m_bIsTargetInteger = true;
            }
  
            //Fill the grid
            for (int i = 0; i < m_param.Strings.Count; i++)
            {
                String targetVal;

                // Missing or blank stored values default to the target's Min; any other stored
                // text is shown unchanged.
                if(i > m_target.EnumValues.Count - 1 ||
                    string.IsNullOrWhiteSpace(m_target.EnumValues[i])
                    )
                {
                    //Default target range
                    targetVal = FormatValueString(m_target.Min);
                }
                else
                {
                    targetVal = m_target.EnumValues[i];
                }

                m_gridMapping.Rows.Add(new object[] 
                                    { 
                                        m_param.Strings[i],                                       
                                        targetVal
                                    }); 
            }
        }

        private void EnumMappingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //let's commit cell changes before grabbing values
            this.Validate();

            m_target.EnumValues.Clear();
            for (int i = 0; i < m_gridMapping.Rows.Count; i++)
            {
                m_target.EnumValues.Add((string)m_gridMapping.Rows[i].Cells[(int)MappingColumn.Destination].Value);
            }

        }

        private void EnumToNumberForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                this.Close();
            }

            return;
        }

        private void m_btnReset_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_gridMapping.Rows.Count; i++)
            {
                m_gridMapping.Rows[i].Cells[(int)MappingColumn.Destination].Value = FormatValueString(m_target.Min);
            }
        }

        private void m_btnSpread_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_gridMapping.Rows.Count; i++)
            {
                // Linear steps from Min to Max inclusive: Min 0, Max 10 and 3 rows give 0, 5 and
                // 10; a single row gets Min.
                float value = m_target.Min + (m_gridMapping.Rows.Count > 1 ? i * (m_target.Max - m_target.Min) / (m_gridMapping.Rows.Count - 1) : 0);

                m_gridMapping.Rows[i].Cells[(int)MappingColumn.Destination].Value = FormatValueString(value);
            }
        }

        private void m_gridMapping_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Remembered so the validator called from CellEndEdit receives the text the cell held
            // before this edit.
            m_previousCellValue = (string)m_gridMapping.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

        }

        private void m_gridMapping_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == (int)MappingColumn.Destination)
            {
                if (m_bIsTargetInteger)
                {
                    // The casts truncate the bounds to whole numbers, so 2.7 becomes 2.
                    GUIUtils.ValidateCellIntegerValue(ref m_gridMapping, e, (int)m_minValue, (int)m_maxValue, m_previousCellValue);
                }
                else
                {
                    GUIUtils.ValidateCellFloatValue(ref m_gridMapping, e, m_minValue, m_maxValue, m_previousCellValue);
                }


            }
        }
        string FormatValueString(float value)
        {
            if (m_bIsTargetInteger)
            {
                return Math.Round(value).ToString();
            }
            // Non-integer targets show two decimals in the current culture's number format, so 5
            // becomes "5.00"; integer targets are rounded with Math.Round, which sends halves to
            // the even neighbour (2.5 gives 2).
            return value.ToString("N2");
        }

    }
}
