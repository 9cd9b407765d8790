/*
 * Lists every automation curve of the current patch in a grid with four columns: an assigned mark,
 * the curve name, the parameters it drives and a loop toggle. On load, SetupDataGridView hooks the
 * grid events, sets the checkbox images on the column templates and sizes the text columns, then
 * fills the rows from Globals.Patch. The parameter text is built in one of three ways, chosen by
 * the patch type. Every lookup back into the patch goes through the name in column 1, which is
 * both the key for editing the loop flag and the value passed to SelectedAutomationCurve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GameSynth.Controls.CustomDataGridViewItems;
using GameSynth.Data.Patches.Modular;
using GameSynth.Data.Patches.VoiceFX;
using GameSynth.Properties;
using GameSynth.Data;


namespace GameSynth.Controls.Editor
{
    public partial class AutomationCurveListView : UserControl
    {
        #region Delegates
        /// <summary>
        /// Receives the name taken from column 1 of the single selected row.
        /// </summary>
        public delegate void AutomationCurveListViewEventHandler(AutomationCurveListView sender, string selectedAutomationCurveName);
        #endregion Delegates

        #region Events
        public event AutomationCurveListViewEventHandler SelectedAutomationCurve;
        #endregion Events

        #region Fields
        private const string NAME_SEPARATOR = ", ";
        #endregion Fields

        #region Constructors
        public AutomationCurveListView()
        {
            this.InitializeComponent();

            this.DoubleBuffered = true;
        }
        #endregion Constructors

        #region Overrides
        /// <summary>
        /// Runs the grid setup before base.OnLoad, so rows and handlers are already in place when
        /// Load subscribers run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.SetupDataGridView();

            base.OnLoad(e);
        }
        #endregion Overrides

        #region Methods

        /// <summary>
        /// Selects the first row whose name cell equals cellValue and scrolls it to the top; if no
        /// row matches, the grid is left with no selection. ClearSelection raises SelectionChanged
        /// with zero rows selected, so only the final selection reaches SelectedAutomationCurve.
        /// </summary>
        public void SelectRow(string cellValue)
        {
            m_dataGridView.ClearSelection();
            foreach (DataGridViewRow row in m_dataGridView.Rows)
            {
                if (row.Cells[1].Value.ToString() == cellValue)
                {
                    row.Selected = true;
                    m_dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Must run before AddItemsToDataGridView, because the images set on the column cell
        /// templates only reach cells created after they are set.
        /// </summary>
        private void SetupDataGridView()
        {
            m_dataGridView.DataError += new DataGridViewDataErrorEventHandler(m_dataGridView_DataError);
            m_dataGridView.CurrentCellDirtyStateChanged += new EventHandler(m_dataGridView_CurrentCellDirtyStateChanged);
            m_dataGridView.CellValueChanged += new DataGridViewCellEventHandler(m_dataGridView_CellValueChanged);
            m_dataGridView.SelectionChanged += new EventHandler(m_dataGridView_SelectionChanged);

            List<DataGridViewColumn> txtColumns = new List<DataGridViewColumn>();
            int widthChkColumns = 0;
            foreach (DataGridViewColumn column in m_dataGridView.Columns)
            {
                // Checkbox columns are picked out by "Chk" in their name; their widths are summed
                // so the text columns can share what is left.
                if (column.Name.Contains("Chk"))
                {
                    widthChkColumns += column.Width;

                    FullImageCheckBoxCell cell = (column.CellTemplate as FullImageCheckBoxCell);
                    if (cell != null)
                    {
                        // The assigned column gets only a checked image, while the loop column
                        // gets both checked and unchecked images.
                        if (column.Name.ToLower().Contains("assined"))
                        {
                            cell.CheckedNormalImage = Resources.GSACLV_A_Mark;
                        }
                        else if (column.Name.ToLower().Contains("loop"))
                        {
                            cell.CheckedNormalImage = Resources.GSCHK_AC_Loop_Checked_Normal;
                            cell.UncheckedNormalImage = Resources.GSCHK_AC_Loop_Unchecked_Normal;
                        }
                    }
                }
                else
                {
                    txtColumns.Add(column);
                }
            }

            // Stretch text columns to fill
            txtColumns.ForEach(column => column.Width = (m_dataGridView.Width - (widthChkColumns + 2)) / 2);

            this.AddItemsToDataGridView();
        }

        /// <summary>
        /// With no patch loaded, the method returns before touching the grid, so the list stays
        /// empty.
        /// </summary>
        private void AddItemsToDataGridView()
        {
            if (Globals.Patch == null)
            {
                return;
            }

            m_dataGridView.BeginUpdate(false);

            // Add automation curves to grid
            List<string> automationCurveNames = Globals.Patch.AutomationCurve_GetNames();
            foreach (string name in automationCurveNames)
            {
                // Each branch below appends names followed by NAME_SEPARATOR, which leaves a
                // trailing separator that is removed after the branch.
                string paramNames = string.Empty;

                // ModularPatch needs custom values to correctly display parameter names
                if (Globals.Patch is ModularPatch)
                {
                    AddModularDisplayParameterNames(name, ref paramNames);
                }
                // VoiceFX needs custom values to correctly display parameter names
                else if (Globals.Patch is VoiceFXPatch)
                {
                    AddVoiceFXDisplayParameterNames(name, ref paramNames);
                }
                // All others
                else
                {
                    Globals.Patch.AutomationCurve_GetParameters(name).ForEach(item => paramNames += (item + NAME_SEPARATOR));
                }

                if (paramNames != string.Empty)
                {
                    // Strips that final separator: "Osc:Pitch, Filter:Cutoff, " becomes
                    // "Osc:Pitch, Filter:Cutoff".
                    paramNames = paramNames.Remove(paramNames.LastIndexOf(NAME_SEPARATOR));
                }

                bool looping = Globals.Patch.AutomationCurve_Get(name).Looping;

                // A curve counts as assigned exactly when it drives at least one parameter. The
                // values are passed in the same order as the grid's columns.
                int rowIndex = GUIUtils.AddRow(m_dataGridView, paramNames != string.Empty, name, paramNames, looping);

                FullImageCheckBoxCell chkAssigned = m_dataGridView.Rows[rowIndex].Cells[0] as FullImageCheckBoxCell;
                if (chkAssigned != null &&
                    chkAssigned.Checked)
                {
                    // A checked assigned cell gets its own copy of the mark, tinted with the
                    // curve's palette colour. This overrides the untinted image from the column
                    // template.
                    chkAssigned.CheckedNormalImage = GUIUtils.CreateColorTranslatedImage(Resources.GSACLV_A_Mark, GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE[Globals.Patch.AutomationCurve_Get(name).ColorIndex]);
                }
            }

            m_dataGridView.EndUpdate();
        }

        /// <summary>
        /// In a modular patch, a curve drives whatever is wired to an AutomationCurveInput module
        /// whose "Automation Curve" parameter names it. Each outgoing wire adds
        /// "DestinationModuleName:DestPlug". If several input modules use the same curve, all of
        /// their wires are listed.
        /// </summary>
        private void AddModularDisplayParameterNames(string automationCurveName, ref string paramNames)
        {
            ModularPatch patch = Globals.Patch as ModularPatch;
            foreach (ModuleInstance instance in patch.ModuleInstances.Values)
            {
                if (instance.Module is AutomationCurveInput)
                {
                    GameSynthParameter aCParam = (GameSynthParameter)instance.Module.Parameters["Automation Curve"];
                    if (automationCurveName == (string)aCParam.Value)
                    {
                        foreach (Wire wire in patch.Wires)
                        {
                            if (wire.SourceModule == instance.ID)
                            {
                                paramNames += patch.GetModuleInstance(wire.DestModule).Name + ":" + wire.DestPlug + NAME_SEPARATOR;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// In a VoiceFX patch, the curve is stored on each parameter's info, so every number
        /// parameter of every effect is looked up by name, effect name and instance count.
        /// Parameters with index -1 are skipped. Matches display as Prefix-(InstanceCount +
        /// 1)-Name, so instance 0 shows as "-1-".
        /// </summary>
        private void AddVoiceFXDisplayParameterNames(string automationCurveName, ref string paramNames)
        {
            VoiceFXPatch patch = (VoiceFXPatch)Globals.Patch;

            foreach (VoiceFXEffect effect in from ef in patch.Effects select ef.Effect)
            {
                foreach (Parameter param in effect.Parameters.Values)
                {
                    // Only number params can be linked to ACs
                    if (param is VoiceFXNumberParameter)
                    {
                        short paramIndex = patch.Parameter_GetIndex(param.Name, effect.Name, effect.InstanceCount);
                        if (paramIndex != -1)
                        {
                            Parameter pInfo = patch.Parameter_GetInfo(paramIndex);
                            if (pInfo.AutomationCurve == automationCurveName)
                            {
                                string displayName = pInfo.Prefix + "-" + (pInfo.InstanceCount + 1) + "-" + pInfo.Name;
                                paramNames += displayName + NAME_SEPARATOR;

                            }
                        }
                    }
                }
            }
        }
        #endregion Methods

        #region EventHandlers
        /// <summary>
        /// Handling DataError at all keeps the grid from showing its default error dialog.
        /// </summary>
        private void m_dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
        /// <summary>
        /// Commits checkbox edits at once, so CellValueChanged fires on the click rather than when
        /// the cell loses focus.
        /// </summary>
        private void m_dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (sender is GameSynthDataGridView)
            {
                (sender as GameSynthDataGridView).CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        /// <summary>
        /// The designer makes every column read-only except the loop column, so user edits reach
        /// here only from that column; its value is cast to bool and written to the curve found by
        /// the row's name.
        /// </summary>
        private void m_dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            AutomationCurve aC = Globals.Patch.AutomationCurve_Get(m_dataGridView[1, e.RowIndex].Value.ToString());
            if (aC != null)
            {
                aC.Looping = (bool)m_dataGridView[e.ColumnIndex, e.RowIndex].Value;
            }
        }
        /// <summary>
        /// MultiSelect is off, so this fires for any real selection and stays silent when the
        /// selection is cleared.
        /// </summary>
        private void m_dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (m_dataGridView.SelectedRows.Count == 1 &&
                SelectedAutomationCurve != null)
            {
                SelectedAutomationCurve(this, m_dataGridView.SelectedRows[0].Cells[1].Value.ToString());
            }
        }
        #endregion EventHandlers
    }
}
