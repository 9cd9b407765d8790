/*
 * Lets the user map each string of a DSP parameter onto one value of a target. The target's
 * choices are the value names of an enum parameter found in the current patch or, for any other
 * parameter kind, Off and On. The constructor only stores the parameter and target. Load builds
 * the choice list into m_targetValues and fills one grid row per parameter string, and the Reset
 * and Spread handlers rewrite the Destination column from that same list. Nothing reaches the
 * target until the form closes, when its EnumValues list is replaced by the grid's Destination
 * column, one entry per row.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data.Patches;

namespace GameSynth.Export.DSPSeriesExporter
{
    public partial class EnumToEnumForm : Form
    {
        DSPParameter m_param;
        DSPTarget m_target;
        /// <summary>
        /// Choices offered in the Destination combo column; set in Load and read again by Reset and
        /// Spread, so those handlers rely on Load having run.
        /// </summary>
        String[] m_targetValues;

        public EnumToEnumForm(DSPParameter param,DSPTarget target)
        {
            m_param = param;
            m_target = target;
            InitializeComponent();
            
        }

        private void EnumMappingForm_Load(object sender, EventArgs e)
        {
            //Init lables
            m_lblParamName.Text = m_param.Name;
            m_lblTargetName.Text = m_target.Name;

            //parameter info
            GameSynth.Data.Parameter gsParam;
            ExporterUtils utils = new ExporterUtils();
            // Looks the target name up in Globals.Patch; the resulting type decides between the
            // enum value names and the Off/On pair below.
            utils.GetParameterInfo(Globals.Patch, m_target.Name, out gsParam);

            DataGridViewComboBoxColumn targetEnumCol = (DataGridViewComboBoxColumn)m_gridMapping.Columns[(int)MappingColumn.Destination];

            if (gsParam is GameSynth.Data.EnumParameter)
            {
                //Enum to Enum
                m_targetValues = (gsParam as GameSynth.Data.EnumParameter).m_valueNames;
                this.Text = "Mapping: Enum to Enum";
                targetEnumCol.HeaderText = "Target Enum";
            }
            else
            {
                //Enum to boolean
                m_targetValues = new string[]{"Off","On"};
                this.Text = "Mapping: Enum to Boolean";
                targetEnumCol.HeaderText = "Target Boolean";
            }

            //Fill combo
            targetEnumCol.Items.Clear();
            foreach(string val in m_targetValues)
            {
                targetEnumCol.Items.Add(val);
            }

            //Fill the grid
            for (int i = 0; i < m_param.Strings.Count; i++)
            {
                String targetEnum;

                // The index check comes first so EnumValues[i] is only read when it exists; a
                // stored value that is blank or not among the current choices falls back to the
                // first choice, or to null when there are none.
                if(i > m_target.EnumValues.Count - 1 ||
                   string.IsNullOrWhiteSpace(m_target.EnumValues[i]) ||
                   !m_targetValues.Contains(m_target.EnumValues[i]))
                {
                    targetEnum = m_targetValues.Length > 0 ? m_targetValues[0] : null;
                }
                else
                {
                   targetEnum = m_target.EnumValues[i];
                }

                m_gridMapping.Rows.Add(new object[] 
                                    { 
                                        m_param.Strings[i],   
                                        targetEnum
                                    }); 
            }
        }

        private void EnumMappingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Let's commit cell changes before grabbing values
            this.Validate();

            m_target.EnumValues.Clear();
            for (int i = 0; i < m_gridMapping.Rows.Count; i++)
            {
                m_target.EnumValues.Add((string)m_gridMapping.Rows[i].Cells[(int)MappingColumn.Destination].Value);
            }

        }

        private void EnumToEnumForm_KeyDown(object sender, KeyEventArgs e)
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
                m_gridMapping.Rows[i].Cells[(int)MappingColumn.Destination].Value = m_targetValues[0];
            }

        }

        private void m_btnSpread_Click(object sender, EventArgs e)
        {
            int itemCount = m_targetValues.Length;
            int cellCount = m_gridMapping.Rows.Count;
            float ratio = 0;

            if (cellCount != 1)
            {
                // Spreads the choices evenly over the rows, first row on the first choice and last
                // row on the last: with 3 choices and 5 rows the ratio is 0.5, and Math.Round
                // (ties to even) gives indices 0, 0, 1, 2, 2. A single row keeps ratio 0 and gets
                // the first choice.
                ratio = (float)(itemCount - 1) / (float)(cellCount - 1);
            }

            for (int i = 0; i < cellCount; i++)
            {
                int itemIdx = (int)Math.Round(i * ratio);

                m_gridMapping.Rows[i].Cells[(int)MappingColumn.Destination].Value = m_targetValues[itemIdx];
            }
        }
    }
}
