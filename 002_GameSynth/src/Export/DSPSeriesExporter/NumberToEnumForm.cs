/*
 * Dialog for editing how a DSP parameter maps onto an enum or boolean target, stored as
 * "value:weight" strings in the target's EnumValues. On load it looks up the target parameter in
 * the current patch to choose the combo column's choices, then parses the stored strings into grid
 * rows. The buttons add, remove, reorder, fill or clear rows while the form is open. Closing
 * validates the grid, and only if every check passes is EnumValues rebuilt from the rows, so
 * invalid data cancels the close and leaves the stored mapping untouched.
 */
using System;
using System.Windows.Forms;
using GameSynth.Data;

namespace GameSynth.Export.DSPSeriesExporter
{
    public partial class NumberToEnumForm : Form
    {
        /// <summary>
        /// Weight given to every row created by the Add and All buttons.
        /// </summary>
        public const float DEFAULT_WEIGHT = 10f;

        /// <summary>
        /// Grid column indices; they must match the order in which the designer adds EnumColumn and
        /// WeightColumn to the grid.
        /// </summary>
        enum MappingColumn
        {
            EnumValue = 0,
            Weight = 1
        }

        private DSPParameter m_param;
        private DSPTarget m_target;

        /// <summary>
        /// Choices offered in the combo column, set on load; the All button turns each of them into
        /// a row.
        /// </summary>
        private string[] m_targetValues;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="param">Parent parameter</param>
        /// <param name="target">Targetted Game Engine parameter</param>
        public NumberToEnumForm(DSPParameter param, DSPTarget target)
        {
            m_param = param;
            m_target = target;
            InitializeComponent();
        }

        /// <summary>
        /// Called when loading the form
        /// </summary>
        private void EnumForm_Load(object sender, EventArgs e)
        {
            // Binding
            m_lblParamName.Text = m_param.Name;
            m_lblTargetName.Text = m_target.Name;

            // Loading the comboboxes datas
            Data.Parameter ptmp = null;
            ExporterUtils eutils = new ExporterUtils();
            // ptmp receives the parameter found under the target's name; when it is not an
            // EnumParameter, including when it stays null, the else branch below treats the target
            // as boolean.
            eutils.GetParameterInfo(Globals.Patch, m_target.Name, out ptmp, null);

            DataGridViewComboBoxColumn enumCol = (DataGridViewComboBoxColumn)m_gridMapping.Columns[(int)MappingColumn.EnumValue];

            if (ptmp is EnumParameter)
            {
                EnumParameter enumParameter = ptmp as EnumParameter;
                m_targetValues = enumParameter.m_valueNames;
                Text = "Mapping: Number to Enum";
                enumCol.HeaderText = "Enum Value";
            }
            else
            {
                // The target parameter is a boolean
                m_targetValues = new string[] { "Off", "On" };
                Text = "Mapping: Number to Boolean";
                enumCol.HeaderText = "Boolean Value";
            }

            enumCol.Items.Clear();
            foreach (string enumVal in m_targetValues)
            {
                enumCol.Items.Add(enumVal);
            }

            // Loading the values
            foreach (string val in m_target.EnumValues)
            {
                // Entries without a colon are skipped; others split at the first colon, so
                // "Low:2.5" becomes the row ("Low", "2.5"), with the weight kept as text until
                // closing validates it.
                if (val.Contains(":"))
                {
                    int index = val.IndexOf(":");
                    string enumValue = val.Substring(0, index);
                    string weight = val.Substring(index + 1);
                    m_gridMapping.Rows.Add(new object[] { enumValue, weight });
                }
            }

        }

        /// <summary>
        /// Called when closing the form
        /// </summary>
        private void EnumForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Validating the form
            Validate();

            // Checking if at least one pair has been defined
            if (m_gridMapping.Rows.Count == 0)
            {
                // Setting e.Cancel keeps the dialog open, so an empty grid blocks closing by any
                // route, Escape included.
                GameSynthMessageBox.Show("You need to define at least one enum/weight pair.", "Invalid data",
                    GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                e.Cancel = true;
                return;
            }

            // Validating the weights
            for (int i = 0; i < m_gridMapping.Rows.Count; i++)
            {
                try
                {
                    // The converted value is discarded; the call only proves the cell parses as a
                    // float, and the first failure reports that cell and cancels the close.
                    Convert.ToSingle(m_gridMapping.Rows[i].Cells[(int)MappingColumn.Weight].Value);
                }
                catch
                {
                    GameSynthMessageBox.Show("The weight '" + Convert.ToString(m_gridMapping.Rows[i].Cells[(int)MappingColumn.Weight].Value) + "' is not a valid number.", "Invalid data",
                    GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    e.Cancel = true;
                    return;
                }
            }



            // Saving the mapping
            m_target.EnumValues.Clear();
            // Rows are written in grid order, so moves made with Up and Down are kept; a row
            // ("On", 10) is stored as "On:10".
            for (int i = 0; i < m_gridMapping.Rows.Count; i++)
            {
                string enumWeight = m_gridMapping.Rows[i].Cells[(int)MappingColumn.EnumValue].Value.ToString() + ":" +
                    m_gridMapping.Rows[i].Cells[(int)MappingColumn.Weight].Value.ToString(); ;
                m_target.EnumValues.Add(enumWeight);
            }
        }

        private void NumberToEnumForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape goes through Close, so the FormClosing validation still runs and can keep the
            // form open.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Close();
                return;
            }
        }

        /// <summary>
        /// Adds a row to the grid
        /// </summary>
        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            DataGridViewComboBoxColumn firstCol = (DataGridViewComboBoxColumn)m_gridMapping.Columns[(int)MappingColumn.EnumValue];
            // The new row takes the first combo choice and the default weight, then is selected so
            // Up, Down and Remove act on it.
            m_gridMapping.Rows.Add(new object[] { firstCol.Items[0], DEFAULT_WEIGHT });
            m_gridMapping.Rows[m_gridMapping.Rows.Count - 1].Selected = true;
        }

        /// <summary>
        /// remove selected rows
        /// </summary>
        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            if (m_gridMapping.SelectedRows.Count != 0)
            {
                // MultiSelect is off in the designer, so SelectedRows holds at most one row and
                // only that row is removed.
                m_gridMapping.Rows.RemoveAt(m_gridMapping.SelectedRows[0].Index);
            }
        }

        /// <summary>
        /// Adds all values
        /// </summary>
        private void m_btnAll_Click(object sender, EventArgs e)
        {
            // Existing rows are dropped first, so the grid ends with exactly one row per choice,
            // each at the default weight.
            m_gridMapping.Rows.Clear();
            foreach (string s in m_targetValues)
            {
                m_gridMapping.Rows.Add(new object[] { s, DEFAULT_WEIGHT });
            }
        }

        /// <summary>
        /// Clears the table
        /// </summary>
        private void m_btnClear_Click(object sender, EventArgs e)
        {
            m_gridMapping.Rows.Clear();
        }

        /// <summary>
        /// Moves the selected rows up
        /// </summary>
        private void m_btnUp_Click(object sender, EventArgs e)
        {
            // The top row cannot move up; otherwise it swaps with the row above, and the selection
            // moves with it so repeated clicks keep moving the same row.
            if (m_gridMapping.SelectedRows.Count != 0 && m_gridMapping.SelectedRows[0].Index != 0)
            {
                int index = m_gridMapping.SelectedRows[0].Index;
                // Swap
                GUIUtils.SwapGridRows(m_gridMapping, index - 1, index);
                // Reset selection
                m_gridMapping.Rows[index - 1].Selected = true;
            }
        }

        /// <summary>
        /// Moves the selected rows down
        /// </summary>
        private void m_btnDown_Click(object sender, EventArgs e)
        {
            // The last row cannot move down; otherwise it swaps with the row below and the
            // selection follows it.
            if (m_gridMapping.SelectedRows.Count != 0 && m_gridMapping.SelectedRows[0].Index < m_gridMapping.Rows.Count - 1)
            {
                int index = m_gridMapping.SelectedRows[0].Index;
                // Swap
                GUIUtils.SwapGridRows(m_gridMapping, index, index + 1);
                // Reset selection
                m_gridMapping.Rows[index + 1].Selected = true;
            }
        }
    }
}
