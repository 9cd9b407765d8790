/*
 * Edits a DSP series patch held in the static m_patch: a tree of sections, DSP parameters and
 * targets mirrors that model, and selecting a node refills the parameters grid from its section
 * and the targets grid from its parameter. Grid edits are checked in the CellEndEdit handlers and
 * copied back by row index, since grid row i is built from list item i in the same order. Context
 * menus add, remove, rename and move model items, then rebuild the tree and reselect by name. A
 * third grid edits the drawing pad mappings of the chosen pad mode, and Load, Save and Test read,
 * write or run the whole patch.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GameSynth.Data;
using GameSynth.Controls;
using GameSynth.Properties;
using GameSynth.Data.Patches.VoiceFX;

namespace GameSynth.Export.DSPSeriesExporter
{
    public partial class DSPSeriesForm : GameSynthFormBase
    {
        /// <summary>
        /// Static, so one DSP patch is shared by every instance of this form and survives closing
        /// and reopening the window. OnLoad keeps it as long as its GameSynthPatchPath still equals
        /// Globals.Patch.Path, and Load swaps in a freshly read object.
        /// </summary>
        private static DSPPatch m_patch = new DSPPatch();
        /// <summary>
        /// Receives the folder of the file picked in the save dialog.
        /// </summary>
        private string m_strPrevDSPPatchDirectory = null;

        /// <summary>
        /// One menu per tree level. OnLoad creates them and RefreshTree or the add handlers attach
        /// them to nodes, so a right-click opens the menu that matches the level of the node under
        /// the mouse.
        /// </summary>
        private ContextMenuStrip m_cmsTop;
        private ContextMenuStrip m_cmsSection;
        private ContextMenuStrip m_cmsParameter;
        private ContextMenuStrip m_cmsTarget;

        /// <summary>
        /// Names of the current GameSynth patch's parameters that can be targets, filled by
        /// GetTargetNames. The same names are the item list of the targets grid's Name combo
        /// column, and GetFirstUnusedTarget walks them in this order.
        /// </summary>
        private List<string> m_targetNames;

        /// <summary>
        /// Root "Sections" node. RefreshTree creates a new one on each call, so any TreeNode kept
        /// from before a rebuild no longer belongs to the tree.
        /// </summary>
        private TreeNode m_sectionsNode;

        private Color m_disabledColor = Color.DarkGray;

        /// <summary>
        /// Set by treeObjects_MouseDown for left clicks and consumed by
        /// treeObjects_BeforeLabelEdit, which cancels the label edit a left click on a selected
        /// node would start; renaming then only happens through the context menu's BeginEdit.
        /// </summary>
        private bool m_bLeftClicked = false;
        /// <summary>
        /// While true, the targets grid is being filled by code, so gridTargets_CellValueChanged
        /// and grid_CellEnter ignore the cell changes and cell entries this causes.
        /// </summary>
        private bool m_bUpdatingTargetsGrid = false;
        /// <summary>
        /// Same role for the parameters grid; gridParams_CellValueChanged,
        /// UpdateTargetsAfterNewParamType and grid_CellEnter return early while it is set.
        /// </summary>
        private bool m_bUpdatingParametersGrid = false;
        /// <summary>
        /// Set for the whole of OnLoad and while Load selects the first section;
        /// gridParams_CellValueChanged then skips its default value adjustments, so values read
        /// from a patch are not rewritten during population.
        /// </summary>
        private bool m_bInitializingPatch = false;
        /// <summary>
        /// Raised after a test run reports edits; DSPSeriesForm_FormClosing then asks the main form
        /// to reload the GameSynth patch.
        /// </summary>
        private bool m_bNeedPatchReload = false;

        /// <summary>
        /// Values match TreeNode.Level: the root "Sections" node is level 0, so sections sit at 1,
        /// DSP parameters at 2 and targets at 3.
        /// </summary>
        private enum NodeLevel {Section = 1, Parameter = 2, Target = 3};
        /// <summary>
        /// Column indexes must follow the order the designer adds columns to m_gridParams; each
        /// cell access in this class goes through these values.
        /// </summary>
        private enum ParamColumn { Name = 0, Type = 1, Steps = 2, Min = 3, Max = 4, Unit = 5, Strings = 6 };
        /// <summary>
        /// Must follow the column order of m_gridTargets as set up in the designer.
        /// </summary>
        private enum TargetColumn { Name = 0, Min = 1, Max = 2, Mapping = 3, Values = 4, InPatch = 5 };
        /// <summary>
        /// Must follow the column order of m_gridDrawing as set up in the designer.
        /// </summary>
        private enum DrawingColumn { Input = 0, MetaParameter = 1, Min = 2, Max = 3, Mapping = 4 };

        /// <summary>
        /// Set by the grids' Enter handlers and cleared by the first grid_CellEnter that follows,
        /// so moving focus into a grid does not at once open an editor or drop down a combo box.
        /// </summary>
        private bool m_bGridParamsGotFocus = false;
        private bool m_bGridTargetsGotFocus = false;
        /// <summary>
        /// Cell text captured by the CellBeginEdit handlers of all three grids. Validators write it
        /// back when new input is rejected, and GetEditedTargetNode uses it to find the tree node
        /// still carrying a target's old name.
        /// </summary>
        private string m_previousCellValue = "";

        public DSPSeriesForm()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Wires events, menus and combos, then fills the tree and grids. The steps run in order:
        /// the tree must exist before ResetToDefaultSection uses m_sectionsNode, and the target
        /// names must be loaded before target rows are shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Held until the end of OnLoad so the population below does not trigger default value
            // rewrites in gridParams_CellValueChanged.
            m_bInitializingPatch = true;

            // FX editor events
            m_btnLoad.Click += new EventHandler(m_btnLoad_Click);
            m_btnSave.Click += new EventHandler(m_btnSave_Click);
            m_btnTest.Click += new EventHandler(m_btnTest_Click);

            // True when the kept DSP patch was built for another GameSynth patch; it then gets the
            // new path, a new title and, after the tree exists, a single empty Default section.
            bool bPatchChanged = false;
            // Keep DSP patch information
            if (m_patch.GameSynthPatchPath != Globals.Patch.Path)
            {
  
                // Fill in patch I/O
                m_patch.GameSynthPatchPath = Globals.Patch.Path;

                // Update referenced patch label
                UpdateReferencedPatch();

                bPatchChanged = true;
            }

            // Rebuilds m_targetNames and the Name column items from Globals.Patch before any
            // target row is shown or added.
            GetTargetNames();
            // Only a kept patch can refer to targets that vanished from the current GameSynth
            // patch, so the availability check runs just in that case; a failed check only warns.
            if (!bPatchChanged)
            {
                string strError = "";

                // Check if read targets are available
                ExporterUtils utils = new ExporterUtils();
                if (!utils.CheckTargetsAvailability(m_patch, Globals.Patch, out strError))
                    GameSynthMessageBox.Show(strError, "Data warning", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);
            }


            // Treeview events
            m_treeObjects.DrawMode = TreeViewDrawMode.OwnerDrawText;
            // The tree draws its own node text through treeObjects_DrawNode to get the orange
            // selection colour.
            m_treeObjects.DrawNode += new DrawTreeNodeEventHandler(treeObjects_DrawNode);
            m_treeObjects.LabelEdit = true;
            m_treeObjects.BeforeLabelEdit += new NodeLabelEditEventHandler(treeObjects_BeforeLabelEdit);
            m_treeObjects.AfterLabelEdit += new NodeLabelEditEventHandler(treeObjects_AfterLabelEdit);
            m_treeObjects.AfterSelect += new TreeViewEventHandler(treeObjects_AfterSelect);
            m_treeObjects.MouseDown += new MouseEventHandler(treeObjects_MouseDown);

            // Treeview context menu
            m_cmsTop = new ContextMenuStrip();
            // The ItemClicked handlers compare item Text with these literal strings, so a renamed
            // entry must be renamed there too.
            m_cmsTop.Items.Add("Add Section");
            m_cmsTop.Items.Add("Clear All");
            m_cmsTop.ItemClicked +=new ToolStripItemClickedEventHandler(CmsTop_ItemClicked);
            // The Opening handler addresses items by position: index 2 is Move Section Up and 3 is
            // Move Section Down, counting the separator, so the insertion order here matters.
            m_cmsSection = new ContextMenuStrip();
            m_cmsSection.Items.Add("Remove Section");
            m_cmsSection.Items.Add("Rename Section");
            m_cmsSection.Items.Add("Move Section Up");
            m_cmsSection.Items.Add("Move Section Down");
            m_cmsSection.Items.Add(new ToolStripSeparator());
            m_cmsSection.Items.Add("Add DSP Parameter");
            m_cmsSection.Items.Add("Clear all DSP Parameters");
            m_cmsSection.ItemClicked += new ToolStripItemClickedEventHandler(CmsSection_ItemClicked);
            m_cmsSection.Opening += new System.ComponentModel.CancelEventHandler(CmsSection_Opening);
            // CmsParameter_Opening uses index 2 for Move Up, 3 for Move Down and 4 for the "Move
            // DSP Parameter to..." submenu.
            m_cmsParameter = new ContextMenuStrip();
            m_cmsParameter.Items.Add("Remove DSP Parameter");
            m_cmsParameter.Items.Add("Rename DSP Parameter");
            m_cmsParameter.Items.Add("Move DSP Parameter Up");
            m_cmsParameter.Items.Add("Move DSP Parameter Down");
            m_cmsParameter.Items.Add("Move DSP Parameter to...");
            m_cmsParameter.Items.Add(new ToolStripSeparator());
            m_cmsParameter.Items.Add("Add Target Parameter");
            m_cmsParameter.Items.Add("Clear all Target Parameters");
            m_cmsParameter.ItemClicked += new ToolStripItemClickedEventHandler(CmsParameter_ItemClicked);
            m_cmsParameter.Opening += new System.ComponentModel.CancelEventHandler(CmsParameter_Opening);
            // CmsTarget_Opening uses index 1 for the "Move Target Parameter to..." submenu.
            m_cmsTarget = new ContextMenuStrip();
            m_cmsTarget.Items.Add("Remove Target Parameter");
            m_cmsTarget.Items.Add("Move Target Parameter to...");
            m_cmsTarget.ItemClicked += new ToolStripItemClickedEventHandler(CmsTarget_ItemClicked);
            m_cmsTarget.Opening += new System.ComponentModel.CancelEventHandler(CmsTarget_Opening);

            // Builds the tree from m_patch; it must come after the menus are created because it
            // attaches them to nodes.
            RefreshTree();
            // Selecting the new Default node fires AfterSelect and fills the parameters grid
            // before the grid handlers below are attached.
            if (bPatchChanged)
                ResetToDefaultSection();

            // Grids events
            // Parameters grid
            m_gridParams.CellValueChanged += new DataGridViewCellEventHandler(gridParams_CellValueChanged);
            // Committing on each dirty change makes a combo choice raise CellValueChanged straight
            // away rather than when the cell loses focus.
            m_gridParams.CurrentCellDirtyStateChanged += new EventHandler(gridParams_CurrentCellDirtyStateChanged);
            m_gridParams.CellContentClick += new DataGridViewCellEventHandler(gridParams_CellContentClick);
            m_gridParams.CellBeginEdit += new DataGridViewCellCancelEventHandler(gridParams_CellBeginEdit);
            m_gridParams.CellEndEdit += new DataGridViewCellEventHandler(gridParams_CellEndEdit);
            m_gridParams.CellClick += new DataGridViewCellEventHandler(gridParams_CellClick);
            m_gridParams.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);

            // Targets grid
            m_gridTargets.CellValueChanged += new DataGridViewCellEventHandler(gridTargets_CellValueChanged);
            m_gridTargets.CurrentCellDirtyStateChanged += new EventHandler(gridTargets_CurrentCellDirtyStateChanged);
            m_gridTargets.CellContentClick += new DataGridViewCellEventHandler(gridTargets_CellContentClick);
            m_gridTargets.CellBeginEdit += new DataGridViewCellCancelEventHandler(gridTargets_CellBeginEdit);
            m_gridTargets.CellEndEdit += new DataGridViewCellEventHandler(gridTargets_CellEndEdit);
            m_gridTargets.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);

            // Drawing mode combo events
            m_cbDrawingMode.Items.AddRange(Enum.GetNames(typeof(DSPDrawingPad.PadMode)));
            // Setting the index raises IndexChanged, which fills m_gridDrawing for that mode. The
            // index is cast to and from PadMode, so the enum's values must run 0, 1, 2 in the
            // order Enum.GetNames returns.
            m_cbDrawingMode.SelectedIndex = (int)m_patch.DrawingPad.Mode;

            // Drawing background combo events
            m_cbBackground.Items.AddRange(Enum.GetNames(typeof(DSPDrawingPad.PadBackground)));
            // The index is cast to PadBackground in m_cbBackground_IndexChanged, under the same
            // ordering rule as the drawing mode combo.
            m_cbBackground.SelectedIndex = (int)m_patch.DrawingPad.Background;

            // Drawing Grid initialize
            DataGridViewComboBoxColumn col = m_gridDrawing.Columns[(int)DrawingColumn.Mapping] as DataGridViewComboBoxColumn;
            // Replaces the designer's fixed mapping list with the TargetMapping names, so the
            // drawing grid's Mapping strings can be parsed back with Enum.TryParse in
            // CopyRowToMetaMapping.
            col.Items.Clear();
            col.Items.AddRange(Enum.GetNames(typeof(DSPTarget.TargetMapping)));
            // Fills the meta-parameter choices before any drawing row is edited.
            ResetDrawingPadTargets();

            CenterToParent();
            base.OnLoad(e);

            m_bInitializingPatch = false;
        }

        private void ResetDrawingPadTargets()
        {
            // "none" is listed first, followed by the meta-parameter names of Globals.Patch. A
            // cell value missing from this list makes the grid raise DataError, which
            // m_gridDrawing_DataError shows as a message.
            DataGridViewComboBoxColumn col = m_gridDrawing.Columns[(int)DrawingColumn.MetaParameter] as DataGridViewComboBoxColumn;
            col.Items.Clear();
            col.Items.Add("none");
            col.Items.AddRange(Globals.Patch.MetaParameter_GetNames().ToArray());
        }

        private void UpdateReferencedPatch()
        {
            // The title names the GameSynth patch the DSP patch refers to; Load calls this again
            // after swapping patches.
            this.Text = "DSP Series Patch Export - " + Globals.Patch.Path + " (" + Globals.Patch.Name + ")";
        }

        /// <summary>
        /// The reload happens only after a test run edited the patch, and uses the path stored in
        /// the DSP patch rather than Globals.Patch.
        /// </summary>
        private void DSPSeriesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If required, reload patch used by VoiceFX
            if (m_bNeedPatchReload)
                Globals.MainForm.LoadPatchFromDSPExporter(m_patch.GameSynthPatchPath);
        }

        // Makes the form closable with escape key
        private void DSPSeriesForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking the key handled stops it from reaching the focused control; KeyPreview, set
            // in the designer, lets the form see it first.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Close();
                return;
            }
        }

        /// <summary>
        /// Reads a .dsppatch file into a new DSPPatch and, on success, rebuilds the tree, targets
        /// list, title and drawing controls from it.
        /// </summary>
        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            string strError = string.Empty;

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Multiselect = false;
                ofd.Filter = "DSP series patch (*.dsppatch)|*.dsppatch";
                // The dialog opens in the folder of the GameSynth patch the current DSP patch
                // refers to.
                ofd.InitialDirectory = Path.GetDirectoryName(m_patch.GameSynthPatchPath);

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    // Create a new patch; it replaces the static field only once reading succeeds.
                    DSPPatch loadedPatch = new DSPPatch();
                    // On a read failure the method returns before the swap, so the current patch
                    // and UI stay as they were.
                    if (!loadedPatch.Read(ofd.FileName, out strError))
                    {
                        GameSynthMessageBox.Show(strError, "Unable to load", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                        return;
                    }
                    // The outgoing patch's drawing pad is cleared before the static field is
                    // replaced, so the object left behind holds no drawing mode or mappings.
                    m_patch.DrawingPad.Mode = DSPDrawingPad.PadMode.None;
                    m_patch.DrawingPad.ResetMappings();
                    // From here on every handler works on the loaded patch, since they all read
                    // the static field.
                    m_patch = loadedPatch;

                    // Check data consistency
                    if (!m_patch.ValidateData(out strError))
                        GameSynthMessageBox.Show(strError, "Data warning", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);

                    // Check if read targets are available
                    ExporterUtils utils = new ExporterUtils();
                    // Validation and availability problems only warn; the loaded patch stays in
                    // place either way.
                    if (!utils.CheckTargetsAvailability(m_patch, Globals.Patch, out strError))
                        GameSynthMessageBox.Show(strError, "Data warning", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);

                    // Update tree
                    RefreshTree();

                    // Select the first section
                    m_bInitializingPatch = true;
                    // Selection fires AfterSelect, which refills the parameters grid; the flag
                    // keeps gridParams_CellValueChanged from adjusting defaults meanwhile. With no
                    // sections nothing is selected.
                    if (m_sectionsNode.Nodes.Count != 0)
                        m_treeObjects.SelectedNode = m_sectionsNode.Nodes[0];
                    m_bInitializingPatch = false;

                    // Update grid
                    m_gridTargets.Rows.Clear();
                    // The target list and combo items are rebuilt from Globals.Patch after the old
                    // rows are cleared.
                    GetTargetNames();

                    // Update patch reference
                    UpdateReferencedPatch();

                    // Update drawing mode
                    ResetDrawingPadTargets();
                    // Setting both indexes raises IndexChanged, which refills the drawing grid and
                    // stores the values back into the loaded patch's drawing pad.
                    m_cbDrawingMode.SelectedIndex = (int)m_patch.DrawingPad.Mode;
                    m_cbBackground.SelectedIndex = (int)m_patch.DrawingPad.Background;
                }
            }
        }



        /// <summary>
        /// Validation runs before the dialog, so an invalid patch never reaches Write.
        /// </summary>
        private void m_btnSave_Click(object sender, EventArgs e)
        {
            string strError = string.Empty;

            // Check data consistency
            if (!m_patch.ValidateData(out strError))
            {
                GameSynthMessageBox.Show(strError, "Unable to save", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                return;
            }

            // File dialog
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "DSP Series patch (*.dsppatch)|*.dsppatch";
                sfd.FilterIndex = 0;
                sfd.Title = "Save a DSP series patch";
                sfd.FileName = "";
                sfd.InitialDirectory = Path.GetDirectoryName(m_patch.GameSynthPatchPath);

                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    // Remembered even when Write fails.
                    m_strPrevDSPPatchDirectory = Path.GetDirectoryName(sfd.FileName);

                    // Write reports problems through strError; the dialog stays closed and only
                    // the message shows.
                    if (!m_patch.Write(sfd.FileName, out strError))
                        GameSynthMessageBox.Show(strError, "Unable to save", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                }
            }
        }

        private void m_btnTest_Click(object sender, EventArgs e)
        {
            // Defaults are clamped first so ValidateData judges values that already fit each
            // parameter's range.
            string strError = string.Empty;
            ValidateDefaultValues();

            // Check data consistency
            if (!m_patch.ValidateData(out strError))
            {
                GameSynthMessageBox.Show(strError, "Unable to test", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                return;
            }

            // The global flag is set only for the span of the modal test window.
            Globals.InDSPTestWindow = true;
            TestForm testForm = new TestForm();
            testForm.Patch = m_patch;
            // ShowDialog blocks until the test window closes, so WasEdited below reflects the
            // whole run.
            testForm.ShowDialog();

            Globals.InDSPTestWindow = false;

            // Once any test run has edited the patch, closing reloads it.
            if (testForm.WasEdited)
                m_bNeedPatchReload = true;
        }

        // This ensures no default value is out of a shrunk parameter range
        public void ValidateDefaultValues()
        {
            // Visits Float and Integer parameters of each section and moves a default lying
            // outside [Min, Max] to the nearer bound, warning once if any moved. Example: Min 0,
            // Max 10, Default 12 gives distances 12 and 2, so Default becomes 10. Enum parameters
            // are left alone.
            bool bNotValid = false;

            foreach (DSPSection section in m_patch.Sections)
            {
                foreach (DSPParameter param in section.DSPParameters)
                {
                    if (param.Type == DSPParameter.DSPParameterType.Float || param.Type == DSPParameter.DSPParameterType.Integer)
                    {
                        if (param.Default < param.Min || param.Default > param.Max)
                        {
                            if (Math.Abs(param.Min - param.Default) < Math.Abs(param.Max - param.Default))
                                param.Default = param.Min;
                            else
                                param.Default = param.Max;

                            bNotValid = true;
                        }
                    }
                }
            }

            if (bNotValid)
                GameSynthMessageBox.Show("Because one or more DSP Parameter ranges have been modified, some previous default values were out of the new ranges.\nThey have been ajusted to the closest min or max value.",
                    "Warning", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);
        }

        /// <summary>
        /// Replaces every section with one empty "Default" section, mirrors that in the tree under
        /// the existing root and selects it, which fires AfterSelect and refills the grids.
        /// </summary>
        private void ResetToDefaultSection()
        {
            DSPSection section = new DSPSection("Default");

            m_patch.Sections.Clear();
            m_patch.Sections.Add(section);

            m_sectionsNode.Nodes.Clear();
            TreeNode newNode = m_sectionsNode.Nodes.Add("Default");
            newNode.ContextMenuStrip = m_cmsSection;
            newNode.Tag = section;
            m_treeObjects.SelectedNode = newNode;

            // Clears the drawing pad mode and mappings of the current patch; the drawing combo is
            // not changed here.
            m_patch.DrawingPad.Mode = DSPDrawingPad.PadMode.None;
            m_patch.DrawingPad.ResetMappings();
        }

        /// <summary>
        /// Selects the node under the pointer for any mouse button, so a right-click menu acts on
        /// the clicked node: the Opening and ItemClicked handlers all read SelectedNode.
        /// </summary>
        private void treeObjects_MouseDown(object sender, MouseEventArgs e)
        {
            // Get the node under the mouse click.
            TreeNode node = m_treeObjects.GetNodeAt(e.X, e.Y);

            // See which button was pressed.
            if (node != null)
            {
                // Only left clicks set the flag, so a right-click followed by "Rename" can still
                // start a label edit.
                m_bLeftClicked = (e.Button == MouseButtons.Left);
                m_treeObjects.SelectedNode = node;
            }
        }

        /// <summary>
        /// Maps the selected node to grid content: the section's parameters always go into the
        /// parameters grid, then the targets grid shows nothing for a section node, or the targets
        /// of the parameter that is selected or owns the selected target. The root node clears both
        /// grids.
        /// </summary>
        private void treeObjects_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                // Null only for the root node, whose Tag is null.
                TreeNode editedSectionNode = GetEditedSectionNode();
                if (editedSectionNode != null)
                {
                    // Update parameters grid
                    UpdateParametersGrid(editedSectionNode.Tag as DSPSection);

                    // Update grid and selection
                    if (e.Node.Tag is DSPSection)
                    {
                        m_gridParams.ClearSelection();
                        m_gridTargets.Rows.Clear();
                    }
                    else if (e.Node.Tag is DSPParameter)
                    {
                        // Rows are matched by name, which works because parameter names are kept
                        // unique inside a section; the grid must be refilled first, as the search
                        // reads its rows.
                        int paramIndex = GetParameterIndexInGrid(e.Node.Text);
                        SelectParameterRow(paramIndex);

                        UpdateTargetsGrid(e.Node.Tag as DSPParameter);
                    }
                    else if (e.Node.Tag is DSPTarget)
                    {
                        UpdateTargetsGrid(e.Node.Parent.Tag as DSPParameter);

                        int paramIndex = GetParameterIndexInGrid(e.Node.Parent.Text);
                        SelectParameterRow(paramIndex);

                        // A target's position among its siblings equals its grid row, since both
                        // the tree and UpdateTargetsGrid follow the order of the parameter's
                        // Targets list.
                        int targetIndex = GetTargetIndexInGrid(e.Node);
                        SelectTargetRow(targetIndex);
                    }
                }
                else
                {
                    m_gridParams.Rows.Clear();
                    m_gridTargets.Rows.Clear();
                }
            }
        }

        private void treeObjects_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // TreeView passes a null label when the edit is cancelled or left unchanged, so both
            // null and blank input end the edit without touching the model.
            if (string.IsNullOrWhiteSpace(e.Label))
            {
                e.CancelEdit = true;
                return;
            }
                


            // Section names must be unique in the patch; the section's own name is skipped, so
            // resubmitting the same name is accepted.
            if (e.Node.Level == (int)NodeLevel.Section) // section
            {
                // Avoid duplicate names
                foreach (DSPSection section in m_patch.Sections)
                {
                    if (section.Name == e.Label && section != (e.Node.Tag as DSPSection))
                    {
                        e.CancelEdit = true;
                        return;
                    }
                }

                (e.Node.Tag as DSPSection).Name = e.Label;
                e.CancelEdit = false;
            }
            else if (e.Node.Level == (int)NodeLevel.Parameter) // parameter
            {
                // Avoid duplicate names
                DSPSection parentSection = e.Node.Parent.Tag as DSPSection;

                // Parameter names only need to be unique inside their own section.
                foreach (DSPParameter param in parentSection.DSPParameters)
                {
                    if (param.Name == e.Label && param != (e.Node.Tag as DSPParameter))
                    {
                        e.CancelEdit = true;
                        return;
                    }
                }

                DSPParameter dspParameter = (e.Node.Tag as DSPParameter);
                string paramPreviousName = dspParameter.Name;

                dspParameter.Name = e.Label;

                // Update table and editor
                for (int i = 0; i < m_gridParams.Rows.Count; i++)
                {
                    // The grid row still shows the old name, so it is found by that name and
                    // updated to match the model.
                    if ((string)m_gridParams.Rows[i].Cells[(int)ParamColumn.Name].Value == paramPreviousName)
                        m_gridParams.Rows[i].Cells[(int)ParamColumn.Name].Value = e.Label;
                }

                e.CancelEdit = false;
            }
        }

        private void treeObjects_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Cancels an edit started by a left click and resets the flag, so the next edit, such
            // as one from the Rename menu item, goes through.
            if (m_bLeftClicked)
            {
                m_bLeftClicked = false;
                e.CancelEdit = true;
                return;
            }

            // The root "Sections" node has no model object behind it and is never renamed.
            if (e.Node == m_treeObjects.Nodes[0]) // cannot edit 'sections'
                e.CancelEdit = true;
        }

        /// <summary>
        /// Draws the selected node with an orange fill and highlight text; other nodes are painted
        /// on ButtonShadow, the tree's back colour from the designer, with the node's own colour or
        /// the tree's.
        /// </summary>
        private void treeObjects_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            TreeNodeStates states = e.State;

            // A node without its own font uses the tree's font.
            Font nodeFont = e.Node.NodeFont;
            if (nodeFont == null)
                nodeFont = ((TreeView)sender).Font;

            Color foreColor = e.Node.ForeColor;
            if (foreColor == Color.Empty)
                foreColor = e.Node.TreeView.ForeColor;

            if (e.Node == e.Node.TreeView.SelectedNode)
            {
                foreColor = SystemColors.HighlightText;
                e.Graphics.FillRectangle(new SolidBrush(Color.Orange), e.Bounds);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, nodeFont, e.Bounds, foreColor, Color.Orange);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.ButtonShadow, e.Bounds);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, nodeFont, e.Bounds, foreColor);
            }
        }
        private void CmsTop_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Text == "Add Section")
            {
                // GetUniqueSectionName gives a name not yet used by any section, so the duplicate
                // rule kept by AfterLabelEdit also holds for new sections.
                string text = m_patch.GetUniqueSectionName("New Section");
                DSPSection newSection = new DSPSection(text);
                // The section is appended to both the model and the tree, so the tree's section
                // order stays equal to m_patch.Sections without a rebuild.
                m_patch.Sections.Add(newSection);

                TreeNode newNode = m_sectionsNode.Nodes.Add(text);
                newNode.ContextMenuStrip = m_cmsSection;
                newNode.Tag = newSection;
            }
            else if (e.ClickedItem.Text == "Clear All")
            {
                ResetToDefaultSection();
            }
        }

        private void CmsSection_Opening(object sender, EventArgs e)
        {
            // Move Up is disabled on the first section and Move Down on the last; names are
            // compared, which works because section names are unique.
            DSPSection section = m_treeObjects.SelectedNode.Tag as DSPSection;
            if (section != null)
            {
                m_cmsSection.Items[2].Enabled = m_patch.Sections[0].Name != section.Name;
                m_cmsSection.Items[3].Enabled = m_patch.Sections[m_patch.Sections.Count - 1].Name != section.Name;
            }
        }

        private void CmsSection_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The selected node is the section node the menu opened on, because
            // treeObjects_MouseDown selects it on right-click.
            DSPSection section = m_treeObjects.SelectedNode.Tag as DSPSection;
            TreeNode parentNode = m_treeObjects.SelectedNode;

            if (e.ClickedItem.Text == "Remove Section")
            {
                // The section and its node go together; when no section is left, nothing else
                // would clear the grids, so both are cleared here.
                m_patch.Sections.Remove(section);
                m_treeObjects.SelectedNode.Remove();

                if (m_patch.Sections.Count == 0) // last section was deleted !
                {
                    m_gridParams.Rows.Clear();
                    m_gridTargets.Rows.Clear();
                }

            }
            else if (e.ClickedItem.Text == "Rename Section")
            {
                parentNode.BeginEdit();
            }
            else if (e.ClickedItem.Text == "Move Section Up")
            {
                // Swaps with the previous item; Opening disabled this entry for the first section,
                // so index is at least 1 here.
                int index = m_patch.Sections.IndexOf(section);

                // Update model
                DSPSection tmpSection = m_patch.Sections[index];
                // After the model swap the tree is rebuilt and the section reselected by name,
                // since the old nodes are gone.
                m_patch.Sections[index] = m_patch.Sections[index - 1];
                m_patch.Sections[index - 1] = tmpSection;

                // Update treeview
                RefreshTree();

                // Update treeview selection
                SelectTreeNode(section.Name, "", "");

            }
            else if (e.ClickedItem.Text == "Move Section Down")
            {
                // Swaps with the next item; Opening disabled this entry for the last section, so
                // index + 1 stays inside the list.
                int index = m_patch.Sections.IndexOf(section);

                // Update model
                DSPSection tmpSection = m_patch.Sections[index];
                m_patch.Sections[index] = m_patch.Sections[index + 1];
                m_patch.Sections[index + 1] = tmpSection;

                // Update treeview
                RefreshTree();

                // Update treeview selection
                SelectTreeNode(section.Name, "", "");

            }
            else if (e.ClickedItem.Text == "Add DSP Parameter")
            {
                // Tries "param", then "param 2", "param 3" and so on until no row of the
                // parameters grid, which shows this section, carries the name.
                string baseName = "param";
                string newName = baseName;
                int index = 2;

                // find a unique name
                while (GetParameterIndexInGrid(newName) != -1)
                {
                    newName = baseName + " " + index;
                    index++;
                }

                // update UI and model; the grid may raise CellValueChanged inside Rows.Add, before
                // the parameter is in the section, so its handler is held off as while the grid is filled
                m_bUpdatingParametersGrid = true;
                // New rows start as an Integer parameter with 10 steps over 1 to 100, no unit and
                // two placeholder strings.
                m_gridParams.Rows.Add(newName, "Integer", "10", "1", "100", "", "dummy1,dummy2");
                m_bUpdatingParametersGrid = false;
                // The new row is not Enum, so the numeric cells are enabled and the Strings button
                // is greyed out.
                EnableParameterCells(m_gridParams.Rows.Count - 1, false);

                // The model parameter is appended last, matching the new last grid row, so later
                // edits that address DSPParameters by row index reach it.
                DSPParameter newParam = new DSPParameter(newName);
                section.DSPParameters.Add(newParam);
                TreeNode newNode = parentNode.Nodes.Add(newName);
                newNode.ContextMenuStrip = m_cmsParameter;
                newNode.Tag = newParam;

                // Expands the section node so the added parameter node is visible.
                m_treeObjects.SelectedNode.Expand();
            }
            else if (e.ClickedItem.Text == "Clear all DSP Parameters")
            {
                // Clears model, tree children and both grids; the targets grid belonged to one of
                // the removed parameters.
                section.DSPParameters.Clear();
                parentNode.Nodes.Clear();

                m_gridParams.Rows.Clear();
                m_gridTargets.Rows.Clear();
            }
        }

        private void CmsParameter_Opening(object sender, EventArgs e)
        {
            // The menu only opens on parameter nodes, so the parent node is the owning section.
            DSPParameter param = m_treeObjects.SelectedNode.Tag as DSPParameter;
            DSPSection parentSection = m_treeObjects.SelectedNode.Parent.Tag as DSPSection;

            if (param != null)
            {
                // Disables Move Up on the first parameter and Move Down on the last, comparing
                // names, which are unique within a section.
                m_cmsParameter.Items[2].Enabled = parentSection.DSPParameters[0].Name != param.Name;
                m_cmsParameter.Items[3].Enabled = parentSection.DSPParameters[parentSection.DSPParameters.Count - 1].Name != param.Name;
                // Moving to another section needs at least two sections.
                m_cmsParameter.Items[4].Enabled = m_patch.Sections.Count > 1;

                if (m_patch.Sections.Count > 1)
                {
                    // The submenu is rebuilt on each opening and lists every section except the
                    // current one.
                    ToolStripMenuItem miSections = m_cmsParameter.Items[4] as ToolStripMenuItem;
                    miSections.DropDownItemClicked += new ToolStripItemClickedEventHandler(sectionName_DropDownItemClicked);
                    miSections.DropDownItems.Clear();

                    foreach (DSPSection section in m_patch.Sections)
                    {
                       if(section != parentSection)
                           miSections.DropDownItems.Add(section.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selected parameter object between sections: strDestinationSection holds the
        /// section it sits in now and strTargetSection the one clicked in the submenu. It is added
        /// to the clicked section before removal from the current one, then the tree is rebuilt and
        /// the moved node reselected.
        /// </summary>
        private void sectionName_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Read from the selection before RefreshTree replaces the nodes.
            string strDestinationSection = GetEditedSectionNode().Text;
            string strTargetSection = e.ClickedItem.Text;
            DSPParameter dspParam = m_treeObjects.SelectedNode.Tag as DSPParameter;

            // Add to target section
            foreach (DSPSection section in m_patch.Sections)
            {
                if (section.Name == strTargetSection)
                {
                    // The same DSPParameter object is moved, so its targets and settings travel
                    // with it.
                    section.DSPParameters.Add(dspParam);
                    break;
                }
            }

            // Remove from initial section
            foreach (DSPSection section in m_patch.Sections)
            {
                if (section.Name == strDestinationSection)
                {
                    section.DSPParameters.Remove(dspParam);
                    break;
                }
            }

            // Update treeview
            RefreshTree();

            // Update treeview selection
            SelectTreeNode(strTargetSection, dspParam.Name, "");
        }

        private void CmsParameter_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Here the selected node is the parameter node the menu opened on; parentNode is that
            // node, not its section.
            TreeNode parentNode = m_treeObjects.SelectedNode;
            DSPParameter param = parentNode.Tag as DSPParameter;
            DSPSection parentSection = parentNode.Parent.Tag as DSPSection;

            if (e.ClickedItem.Text == "Remove DSP Parameter")
            {
                // Removes the parameter from the model and its node from the tree.
                parentSection.DSPParameters.Remove(param);
                m_treeObjects.SelectedNode.Remove();
            }
            else if (e.ClickedItem.Text == "Rename DSP Parameter")
            {
                // Starts a label edit that treeObjects_AfterLabelEdit checks for duplicates before
                // applying.
                m_treeObjects.SelectedNode.BeginEdit();
            }
            else if (e.ClickedItem.Text == "Move DSP Parameter Up")
            {
                // Swaps with the previous parameter; Opening disabled this entry for the first
                // one, so index is at least 1.
                int index = parentSection.DSPParameters.IndexOf(param);

                // Update model
                DSPParameter tmpParam = parentSection.DSPParameters[index];
                parentSection.DSPParameters[index] = parentSection.DSPParameters[index - 1];
                parentSection.DSPParameters[index - 1] = tmpParam;

                // Update treeview
                RefreshTree();

                // Update treeview selection
                SelectTreeNode(parentSection.Name, param.Name, "");
            }
            else if (e.ClickedItem.Text == "Move DSP Parameter Down")
            {
                // Swaps with the next parameter; Opening disabled this entry for the last one.
                int index = parentSection.DSPParameters.IndexOf(param);

                // Update model
                DSPParameter tmpParam = parentSection.DSPParameters[index];
                parentSection.DSPParameters[index] = parentSection.DSPParameters[index + 1];
                parentSection.DSPParameters[index + 1] = tmpParam;

                // Update treeview
                RefreshTree();

                // Update treeview selection
                SelectTreeNode(parentSection.Name, param.Name, "");
            }
            else if (e.ClickedItem.Text == "Add Target Parameter")
            {
                // Find the first unused target
                string firstUnusedTarget = GetFirstUnusedTarget();

                // update UI and model; the grid may raise CellValueChanged inside Rows.Add, before
                // the target is in the list, so its handler is held off as while the grid is filled
                m_bUpdatingTargetsGrid = true;
                // The row starts with the first target name not yet in the grid, a 0.0 to 1.0
                // range, Linear mapping and no values; GetFirstUnusedTarget returns null when
                // every name is already used.
                m_gridTargets.Rows.Add(firstUnusedTarget, "0.0", "1.0", "Linear", "");
                m_bUpdatingTargetsGrid = false;

                // Replaces the placeholder range and values with ones derived from the real target
                // parameter, and stores that parameter in the row Tag for range checks.
                AdjustTargetSettings(m_gridTargets.Rows.Count - 1);
                Parameter targetParameter = GetTargetInfo(m_gridTargets.Rows.Count - 1);
                // A NumberParameter or VoiceFXNumberParameter target counts as a number; any other
                // kind is passed on as enum-like, enabling the Values cell and disabling Min and
                // Max.
                bool bIsTargetNumber = targetParameter is NumberParameter || targetParameter is VoiceFXNumberParameter;
                EnableTargetCells(m_gridTargets.Rows.Count - 1, 
                    !bIsTargetNumber, 
                    param.Type == DSPParameter.DSPParameterType.Enum);
                
                // Update Target List
                DSPTarget newTarget = new DSPTarget(firstUnusedTarget);
                // The new target is appended last, matching the last grid row, so CopyRowToTarget
                // can address it with the same index.
                param.Targets.Add(newTarget);
                // Copies the adjusted row into the new target, so model and grid start out equal.
                CopyRowToTarget(param, m_gridTargets.Rows.Count - 1);

                // Set target type
                if(bIsTargetNumber)
                    newTarget.Type = DSPTarget.TargetType.Float;
                else if(targetParameter is BooleanParameter)
                    newTarget.Type = DSPTarget.TargetType.Boolean;
                else if(targetParameter is EnumParameter)
                    newTarget.Type = DSPTarget.TargetType.Enum;



                // Update Target Tree
                TreeNode newNode = parentNode.Nodes.Add(firstUnusedTarget);
                // The new tree node is appended under the parameter, keeping tree order equal to
                // the Targets list.
                newNode.ContextMenuStrip = m_cmsTarget;
                newNode.Tag = newTarget;

                m_treeObjects.SelectedNode.Expand();
            }
            else if (e.ClickedItem.Text == "Clear all Target Parameters")
            {
                param.Targets.Clear();
                parentNode.Nodes.Clear();

                // The count is taken once because each RemoveAt(0) shrinks the collection.
                int rows = m_gridTargets.Rows.Count;
                for (int i = 0; i < rows; i++)
                    m_gridTargets.Rows.RemoveAt(0);
            }
        }

        private void CmsTarget_Opening(object sender, EventArgs e)
        {
            // Get selected tree nodes
            DSPTarget target = m_treeObjects.SelectedNode.Tag as DSPTarget;
            // The menu opens on target nodes, so parent and grandparent are the owning parameter
            // and section.
            DSPParameter parentParam = m_treeObjects.SelectedNode.Parent.Tag as DSPParameter;
            DSPSection parentSection = m_treeObjects.SelectedNode.Parent.Parent.Tag as DSPSection;

            // Moving a target needs another parameter in the same section; the submenu lists every
            // other parameter of that section.
            if (target != null)
            {
                // Enable moving option only if another valid DSPParameter is available
                m_cmsTarget.Items[1].Enabled = parentSection.DSPParameters.Count > 1;

                // Fill the submenu
                if (parentSection.DSPParameters.Count > 1)
                {
                    ToolStripMenuItem miParameters = m_cmsTarget.Items[1] as ToolStripMenuItem;
                    miParameters.DropDownItemClicked += new ToolStripItemClickedEventHandler(paramName_DropDownItemClicked);
                    miParameters.DropDownItems.Clear();

                    foreach (DSPParameter dspParam in parentSection.DSPParameters)
                    {
                        if(dspParam != parentParam)
                            miParameters.DropDownItems.Add(dspParam.Name);
                    }
                }
            }

        }

        /// <summary>
        /// Moves the selected target object from its parameter to the parameter clicked in the
        /// submenu, both found by name within the current section; the destination gets it first,
        /// then it leaves the old one, the tree is rebuilt and the moved target reselected.
        /// </summary>
        private void paramName_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            DSPSection section = GetEditedSectionNode().Tag as DSPSection;
            string destinationParameter = e.ClickedItem.Text;
            DSPTarget target = m_treeObjects.SelectedNode.Tag as DSPTarget;
            // Holds the name of the parameter that currently owns the target.
            string targetParameter = m_treeObjects.SelectedNode.Parent.Text;

            // Add to destination parameter
            foreach (DSPParameter dspParam in section.DSPParameters)
            {
                if (dspParam.Name == destinationParameter)
                {
                    // The same DSPTarget object is moved, so its range, mapping and values are
                    // kept.
                    dspParam.Targets.Add(target);
                    break;
                }
            }

            // Remove from initial parameter
            foreach (DSPParameter targetParam in section.DSPParameters)
            {
                if (targetParam.Name == targetParameter)
                {
                    targetParam.Targets.Remove(target);
                    break;
                }
            }

            // Update treeview
            RefreshTree();

            // Update treeview selection
            SelectTreeNode(section.Name, destinationParameter, target.Name);
        }

        private void CmsTarget_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The menu's only action removes the selected target from its parameter and from the
            // tree.
            TreeNode node = m_treeObjects.SelectedNode;
            DSPTarget dspTarget = node.Tag as DSPTarget;
            DSPParameter dspParam = node.Parent.Tag as DSPParameter;

            if (e.ClickedItem.Text == "Remove Target Parameter")
            {
                dspParam.Targets.Remove(dspTarget);
                m_treeObjects.SelectedNode.Remove();
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from m_patch, tagging each node with its model object so
        /// handlers can go from node to model. Clearing the tree drops the selection, so callers
        /// reselect by name afterwards with SelectTreeNode.
        /// </summary>
        private void RefreshTree()
        {
            m_treeObjects.Nodes.Clear();

            // Root node
            m_sectionsNode = new TreeNode("Sections");
            m_sectionsNode.ContextMenuStrip = m_cmsTop;
            m_treeObjects.Nodes.Add(m_sectionsNode);

            // DSP patch's sections
            foreach (DSPSection section in m_patch.Sections)
            {
                TreeNode sectionNode = m_sectionsNode.Nodes.Add(section.Name);
                sectionNode.ContextMenuStrip = m_cmsSection;
                sectionNode.Tag = section;

                // DSP Patch's parameters
                foreach (DSPParameter param in section.DSPParameters)
                {
                    TreeNode paramNode = sectionNode.Nodes.Add(param.Name);
                    paramNode.ContextMenuStrip = m_cmsParameter;
                    paramNode.Tag = param;

                    // Targets
                    foreach (DSPTarget target in param.Targets)
                    {
                        TreeNode targetNode = paramNode.Nodes.Add(target.Name);
                        targetNode.ContextMenuStrip = m_cmsTarget;
                        targetNode.Tag = target;
                    }
                }
            }

            // Update treeview
            m_treeObjects.ExpandAll();
        }

        // Returns section tree node depending on selected node
        private TreeNode GetEditedSectionNode()
        {
            // Climbs from a target node two levels and from a parameter node one level to the
            // section node; the root returns null. A null SelectedNode is not handled, so callers
            // need a selection.
            TreeNode parentNode = m_treeObjects.SelectedNode;
            if (parentNode.Tag is DSPTarget)
                parentNode = parentNode.Parent.Parent;
            else if (parentNode.Tag is DSPParameter)
                parentNode = parentNode.Parent;
            else if (parentNode.Tag == null)        // Sections node
                parentNode = null;

            return parentNode;
        }

        // Returns corresponding parameter of selected node
        private DSPParameter GetEditedParameter()
        {
            TreeNode node = m_treeObjects.SelectedNode;
            // Returns null for the root or a section node, the parameter for a parameter node, and
            // the owning parameter for a target node.
            if (node.Tag == null || node.Tag is DSPSection)    //if sections node or section node
                return null;

            if (node.Tag is DSPTarget)
                node = node.Parent;

            return node.Tag as DSPParameter;
        }

        // Returns corresponding targets node of selected target
        private TreeNode GetEditedTargetNode()
        {
            // From a target node the search moves to its parameter, then looks among that
            // parameter's children for the node whose text equals m_previousCellValue, the target
            // name as it was before the edit; null when none matches.
            TreeNode node = m_treeObjects.SelectedNode;
            if(node.Level == (int)NodeLevel.Target)
                node = node.Parent;

            foreach (TreeNode targetNode in node.Nodes)
            {
                if (targetNode.Text == m_previousCellValue) // the previous value know in cellbegindedit is still available here
                    return targetNode;
            }

            return null;
        }

        // Selects the treenode given the parent's names
        private bool SelectTreeNode(string sectionName, string parameterName, string targetName)
        {
            // Select by section
            foreach (TreeNode sectionNode in m_sectionsNode.Nodes)
            {
                // An empty parameterName stops at the section and an empty targetName stops at the
                // parameter. Example: ("FX", "Gain", "") selects the Gain node of section FX.
                // Returns false when no node matches.
                if ((sectionNode.Tag as DSPSection).Name == sectionName)
                {
                    // Select by parameter
                    if (parameterName == "")
                    {
                        // Setting SelectedNode fires AfterSelect, which refills the grids for the
                        // chosen node.
                        m_treeObjects.SelectedNode = sectionNode;
                        return true;
                    }

                    foreach (TreeNode parameterNode in sectionNode.Nodes)
                    {
                        if ((parameterNode.Tag as DSPParameter).Name == parameterName)
                        {
                            // Select by target
                            if (targetName == "")
                            {
                                m_treeObjects.SelectedNode = parameterNode;
                                return true;
                            }

                            foreach (TreeNode targetNode in parameterNode.Nodes)
                            {
                                if ((targetNode.Tag as DSPTarget).Name == targetName)
                                {
                                    m_treeObjects.SelectedNode = targetNode;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        private void m_gridParams_Enter(object sender, EventArgs e)
        {
            m_bGridParamsGotFocus = true;
        }

        /// <summary>
        /// Opens an editor as soon as a cell is entered: a combo box cell also drops its list, a
        /// text cell starts editing, and button cells are left alone. It skips header cells, rows
        /// being filled by code and the first cell entered after a grid gains focus.
        /// </summary>
        private void grid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Header row clicked
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
                return;

            DataGridView grid = sender as DataGridView;

            if ((grid == m_gridParams && m_bUpdatingParametersGrid) ||
                grid == m_gridTargets && m_bUpdatingTargetsGrid)
                return;

            if (grid == m_gridParams && m_bGridParamsGotFocus)
            {
                m_bGridParamsGotFocus = false;
                return;
            }

            if (grid == m_gridTargets && m_bGridTargetsGotFocus)
            {
                m_bGridTargetsGotFocus = false;
                return;
            }

            // ComboBox cell clicked
            if (grid.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
            {
                // BeginEdit returns false for read-only cells, including ones greyed out by
                // EnableCell, so EditingControl is only used when an editor exists.
                if (grid.BeginEdit(true))
                    (grid.EditingControl as ComboBox).DroppedDown = true;
            }

            // Textbox cell clicked
            else if (grid.Columns[e.ColumnIndex] is DataGridViewTextBoxColumn)
            {
                grid.BeginEdit(true);
            }
        }

        private void gridParams_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Begin edit on comboboxes that are dirty
            if (m_gridParams.IsCurrentCellDirty)
                m_gridParams.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
            
        private void gridParams_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Only the Type column is handled, and only for user changes; grid filling by code is
            // ignored.
            if (m_bUpdatingParametersGrid)
                // Don't change value when updateing grid !
                return;

            // Header row clicked
            if (e.RowIndex == -1)
                return;

            // Type Column changed
            if (e.ColumnIndex == (int)ParamColumn.Type)
            {
                // Update cells access
                DataGridViewComboBoxCell comboCell = m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Type] as DataGridViewComboBoxCell;
                // Grid text is compared with the enum names, which is how types are written into
                // the Type cells.
                bool bIsEnum = (string)(comboCell.Value) == DSPParameter.DSPParameterType.Enum.ToString();
                EnableParameterCells(e.RowIndex, bIsEnum);

                // Update dsp parameter type
                DSPSection dspSection = GetEditedSectionNode().Tag as DSPSection;

                // Switching to Integer rounds the Min and Max texts and stores them. Math.Round
                // rounds halves to even, so "0.5" gives 0, "1.5" gives 2 and "2.6" gives 3.
                if ((string)comboCell.Value == DSPParameter.DSPParameterType.Integer.ToString())
                {
                    int floatMin = (int)Math.Round(Convert.ToSingle(m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Min].Value));
                    m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Min].Value = floatMin.ToString();

                    int floatMax = (int)Math.Round(Convert.ToSingle(m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Max].Value));
                    m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Max].Value = floatMax.ToString();

                    dspSection.DSPParameters[e.RowIndex].Min = Convert.ToSingle( m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Min].Value);
                    dspSection.DSPParameters[e.RowIndex].Max = Convert.ToSingle(m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Max].Value);
                }

                // Prevent problems with min and default values
                if (!m_bInitializingPatch)
                {
                    // Enum: a Default at or past the string count is reset to 0, for example 5
                    // with three strings; a Default of 0 stays 0. Numeric: a Default of 0 or equal
                    // to Min is set to Min, so Min 1 and Default 0 give 1.
                    if (bIsEnum)
                    {
                        if (dspSection.DSPParameters[e.RowIndex].Strings.Count != 0 && dspSection.DSPParameters[e.RowIndex].Default != 0)
                        {
                            if (dspSection.DSPParameters[e.RowIndex].Default >= dspSection.DSPParameters[e.RowIndex].Strings.Count)
                                dspSection.DSPParameters[e.RowIndex].Default = 0;
                        }
                        else if (dspSection.DSPParameters[e.RowIndex].Strings.Count != 0)
                            dspSection.DSPParameters[e.RowIndex].Default = 0;
                    }
                    else
                    {
                        if (dspSection.DSPParameters[e.RowIndex].Default == dspSection.DSPParameters[e.RowIndex].Min
                            || dspSection.DSPParameters[e.RowIndex].Default == 0)
                            dspSection.DSPParameters[e.RowIndex].Default = dspSection.DSPParameters[e.RowIndex].Min;
                    }
                }

                // Repaints so the cell colours changed by EnableParameterCells show at once.
                m_gridParams.Invalidate();

                // Change model here
                DSPParameter.DSPParameterType type;
                // If the text does not parse, TryParse leaves type at the enum's zero value, which
                // is what gets stored.
                Enum.TryParse<DSPParameter.DSPParameterType>((string)m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Type].Value, out type);
                // The type goes into the model before UpdateTargetsAfterNewParamType, which
                // rewrites each target's value list from param.Type.
                dspSection.DSPParameters[e.RowIndex].Type = type;

                // Update Targets grid if type changes
                UpdateTargetsAfterNewParamType();
            }
        }

        /// <summary>
        /// Greys a cell out by making it read-only and painting back, fore and selection colours
        /// all m_disabledColor, which also hides its text; enabling restores the column's and row's
        /// default colours. Combo cells lose or regain their drop-down button, and button cells are
        /// drawn flat.
        /// </summary>
        private void EnableCell(DataGridViewCell dc, bool bEnabled)
        {
            // Remove click highlight
            if(dc is DataGridViewButtonCell)
                (dc as DataGridViewButtonCell).FlatStyle = FlatStyle.Flat;

            dc.ReadOnly = !bEnabled;

            // Disable coloring
            if (bEnabled)
            {
                dc.Style.BackColor = dc.OwningColumn.DefaultCellStyle.BackColor;
                dc.Style.ForeColor = dc.OwningColumn.DefaultCellStyle.ForeColor;
                dc.Style.SelectionBackColor = dc.OwningRow.DefaultCellStyle.SelectionBackColor;
                dc.Style.SelectionForeColor = dc.OwningRow.DefaultCellStyle.SelectionForeColor;

                if (dc is DataGridViewComboBoxCell)
                    (dc as DataGridViewComboBoxCell).DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
            }
            else
            {
                dc.Style.BackColor = m_disabledColor;
                dc.Style.ForeColor = m_disabledColor;
                dc.Style.SelectionBackColor = m_disabledColor;
                dc.Style.SelectionForeColor = m_disabledColor;

                if (dc is DataGridViewComboBoxCell)
                    (dc as DataGridViewComboBoxCell).DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            }

            dc.ReadOnly = !bEnabled;
        }

        private void gridParams_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header row clicked
            if (e.RowIndex == -1)
                return;

            // Only rows whose Type reads Enum open the strings editor; on other rows the click
            // does nothing.
            if (e.ColumnIndex == (int)ParamColumn.Strings) // strings were clicked
            {
                // Fill dialog box
                if ((string)(m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Type] as DataGridViewComboBoxCell).Value == DSPParameter.DSPParameterType.Enum.ToString())
                {
                    StringsForm form = new StringsForm();

                    string strValue = (string)m_gridParams.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    // An empty cell leaves the dialog's Strings as created; otherwise the
                    // comma-separated text is split into the list it starts with.
                    if (strValue != "")
                    {
                        string[] strItems = strValue.Split(',');
                        form.Strings = strItems.ToList<string>();
                    }

                    form.ShowDialog();

                    // Update grid
                    strValue = string.Join(",", form.Strings.ToArray());
                    // The edited list goes back into the cell as comma-joined text before being
                    // copied into the model.
                    m_gridParams.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = strValue;

                    // Update DSP Patch model
                    DSPSection dspSection = GetEditedSectionNode().Tag as DSPSection;
                    // After the new strings are stored, each target's value list is padded or
                    // trimmed to the new count by UpdateTargetsOfEnumParam.
                    CopyRowToDSPParameter(dspSection, e.RowIndex);

                    // Update enums of current targets
                    UpdateTargetsOfEnumParam();
                }
            }
        }

        private void gridParams_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header row clicked
            if (e.RowIndex == -1)
                return;

            // Clicking a row selects the tree node with the same name, which fires AfterSelect and
            // brings up that parameter's targets.
            foreach (TreeNode node in GetEditedSectionNode().Nodes)
            {
                if (node.Text == (string)m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Name].Value)
                    m_treeObjects.SelectedNode = node;
            }
        }

        private void gridParams_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Kept so a rejected entry can be undone by the validators.
            m_previousCellValue = (string)m_gridParams.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
        }

        /// <summary>
        /// Checks the edited cell by column: Steps must be an integer, Min and Max must be integer
        /// or float to match the Type, and Name must be unique in the section. A rejected value is
        /// reverted and the method returns before any model change; accepted edits are copied into
        /// the model.
        /// </summary>
        private void gridParams_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Input validation
            DataGridViewComboBoxCell comboCell = m_gridParams.Rows[e.RowIndex].Cells[(int)ParamColumn.Type] as DataGridViewComboBoxCell;
            // Enum rows leave Min and Max unchecked; EnableCell made those cells read-only.
            bool bIsInt = (string)(comboCell.Value) == DSPParameter.DSPParameterType.Integer.ToString();
            bool bIsFloat = (string)(comboCell.Value) == DSPParameter.DSPParameterType.Float.ToString();

            // Steps Column
            if (e.ColumnIndex == (int)ParamColumn.Steps)
            {
                if (!ValidateParamIntegerValue(e))
                    return;
            }

            // Min & Max Column
            else if (e.ColumnIndex == (int)ParamColumn.Min || e.ColumnIndex == (int)ParamColumn.Max)
            {
                if (bIsInt)
                {
                    if (!ValidateParamIntegerValue(e))
                        return;
                }
                else if (bIsFloat)
                {
                    if (!ValidateParamFloatValue(e))
                        return;
                }
            }

            // Name Column
            else if (e.ColumnIndex == (int)ParamColumn.Name)
            {
                if (!ValidateParamName(e))
                    return;
            }
                
            // Get the corresponding section
            TreeNode section = GetEditedSectionNode();
            DSPSection dspSection = section.Tag as DSPSection;

            // Update tree if needed
            if (e.ColumnIndex == 0)
            {
                // Column 0 is Name. The tree node is renamed before the row is copied, because the
                // old name is read from the model, which still holds it.
                string newText = (string)m_gridParams.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                string oldText = dspSection.DSPParameters[e.RowIndex].Name;

                foreach (TreeNode node in section.Nodes)
                {
                    if (node.Text == oldText)
                        node.Text = newText;
                }   
            }

            // Update DSP patch model
            CopyRowToDSPParameter(dspSection, e.RowIndex);
        }

        /// <summary>
        /// Writes every cell of one row into the same-index parameter of the section. Numbers go
        /// through Convert, so a text that does not parse would throw here; the CellEndEdit checks
        /// run first for the edited cell.
        /// </summary>
        private void CopyRowToDSPParameter(DSPSection dspSection, int rowIndex)
        {
            dspSection.DSPParameters[rowIndex].Name = (string)m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Name].Value;
            dspSection.DSPParameters[rowIndex].Unit = (string)m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Unit].Value;
            dspSection.DSPParameters[rowIndex].Min = Convert.ToSingle(m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Min].Value);
            dspSection.DSPParameters[rowIndex].Max = Convert.ToSingle(m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Max].Value);
            dspSection.DSPParameters[rowIndex].Steps = Convert.ToUInt32(m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Steps].Value);
            // An empty Strings cell becomes a list holding one empty string, because splitting an
            // empty text yields one element.
            dspSection.DSPParameters[rowIndex].Strings = ((string)(m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Strings].Value)).Split(',').ToList<string>();

            DSPParameter.DSPParameterType type;
            // An unparseable Type text leaves type at the enum's zero value.
            Enum.TryParse<DSPParameter.DSPParameterType>((string)m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Type].Value, out type);
            dspSection.DSPParameters[rowIndex].Type = type;
        }

        /// <summary>
        /// Numbers are written as their ToString text, the form CopyRowToDSPParameter later parses
        /// back with Convert.
        /// </summary>
        private void CopyDSPParameterToRow(DSPSection dspSection, int rowIndex)
        {
            m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Name].Value = dspSection.DSPParameters[rowIndex].Name;
            m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Unit].Value = dspSection.DSPParameters[rowIndex].Unit;
            m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Min].Value = dspSection.DSPParameters[rowIndex].Min.ToString();
            m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Max].Value = dspSection.DSPParameters[rowIndex].Max.ToString();
            m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Steps].Value = dspSection.DSPParameters[rowIndex].Steps.ToString();
            m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Type].Value = dspSection.DSPParameters[rowIndex].Type.ToString();
            m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Strings].Value = string.Join(",", dspSection.DSPParameters[rowIndex].Strings.ToArray());
        }

        /// <summary>
        /// Enum rows can only edit their Strings; numeric rows edit Min, Max, Steps and Unit with
        /// Strings greyed out. Name and Type stay editable either way.
        /// </summary>
        private void EnableParameterCells(int rowIndex, bool bIsEnum)
        {
            EnableCell(m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Min], !bIsEnum);
            EnableCell(m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Max], !bIsEnum);
            EnableCell(m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Steps], !bIsEnum);
            EnableCell(m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Unit], !bIsEnum);
            EnableCell(m_gridParams.Rows[rowIndex].Cells[(int)ParamColumn.Strings], bIsEnum);
        }

        private bool ValidateParamIntegerValue(DataGridViewCellEventArgs e)
        {
            // Convert.ToInt32 on text rejects fractions such as "2.5" as well as non-numbers; on
            // failure the cell gets its pre-edit text back.
            try { Convert.ToInt32(m_gridParams.Rows[e.RowIndex].Cells[e.ColumnIndex].Value); } // check
            catch (Exception)
            {
                GameSynthMessageBox.Show("Please enter an integer value for this parameter.", "Wrong value", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                m_gridParams.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = m_previousCellValue;
                return false;
            }

            return true;
        }

        private bool ValidateParamFloatValue(DataGridViewCellEventArgs e)
        {
            // Accepts any text Convert.ToSingle can parse with the current culture's number
            // format.
            try { Convert.ToSingle(m_gridParams.Rows[e.RowIndex].Cells[e.ColumnIndex].Value); } // check
            catch (Exception)
            {
                GameSynthMessageBox.Show("Please enter a floating point value for this parameter.", "Wrong value", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                m_gridParams.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = m_previousCellValue;
                return false;
            }

            return true;
        }

        private bool ValidateParamName(DataGridViewCellEventArgs e)
        {
            // check for duplicates
            string newName = (string)m_gridParams.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            DSPSection dspSection = GetEditedSectionNode().Tag as DSPSection;
            // Compares against the model's names, skipping the row's own index, so keeping the
            // current name is allowed.
            for (int i = 0; i < dspSection.DSPParameters.Count; i++)
            {
                if (dspSection.DSPParameters[i].Name == newName && i != e.RowIndex)
                {
                    GameSynthMessageBox.Show("The name you entered is already used by another parameter of the same section.", "Wrong name",
                        GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    m_gridParams.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = m_previousCellValue;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the parameters grid from a section, one row per parameter in list order, which
        /// keeps row i bound to DSPParameters[i]; a null section leaves the grid empty. The flag
        /// stops the change handlers from reacting to the fill.
        /// </summary>
        private void UpdateParametersGrid(DSPSection section)
        {
            m_bUpdatingParametersGrid = true;

            m_gridParams.Rows.Clear();
            if (section != null)
            {
                for (int i = 0; i < section.DSPParameters.Count; i++)
                {
                    m_gridParams.Rows.Add();

                    // Copy Patch data to grid
                    CopyDSPParameterToRow(section, i);

                    // Enable or disable cells depending on param
                    bool bIsEnum = section.DSPParameters[i].Type == (DSPParameter.DSPParameterType.Enum);
                    EnableParameterCells(i, bIsEnum);
                }
            }

            m_bUpdatingParametersGrid = false;
        }

        private bool IsParameterInGrid(string name, int ignoredRow)
        {
            for (int i = 0; i < m_gridParams.Rows.Count; i++)
            {
                if (ignoredRow == i)
                    continue;

                if (m_gridParams.Rows[i].Cells[(int)ParamColumn.Name].Value.ToString() == name)
                    return true;
            }

            return false;
        }

        private int GetParameterIndexInGrid(string name)
        {
            // Returns the first row whose Name cell equals name, or -1; used for picking new
            // unique names and for row selection.
            for (int i = 0; i < m_gridParams.Rows.Count; ++i)
            {
                if (m_gridParams.Rows[i].Cells[(int)ParamColumn.Name].Value.ToString() == name)
                    return i;
            }

            return -1;
        }

        private bool SelectParameterRow(int row)
        {
            // An index outside the grid, such as -1 from a failed name lookup, selects nothing and
            // returns false.
            if (row < 0 || row >= m_gridParams.RowCount)
                return false;

            m_gridParams.ClearSelection();
            m_gridParams.Rows[row].Selected = true;

            return true;
        }

        private void m_gridTargets_Enter(object sender, EventArgs e)
        {
            m_bGridTargetsGotFocus = true;
        }

        /// <summary>
        /// Rebuilds the targets grid from a parameter, one row per target in list order, and keeps
        /// that parameter in the grid's Tag, which gridTargets_CellValueChanged reads back.
        /// </summary>
        private void UpdateTargetsGrid(DSPParameter dspParam)
        {
            m_bUpdatingTargetsGrid = true;

            m_gridTargets.Tag = dspParam;
            m_gridTargets.Rows.Clear();
            if (dspParam != null)
            {
                for (int targetNum = 0; targetNum < dspParam.Targets.Count; ++targetNum)
                {
                    m_gridTargets.Rows.Add();

                    // Copy patch data to grid
                    CopyTargetToRow(dspParam, targetNum);

                    // Get real target to find its type and value
                    Parameter targetParameter = GetTargetInfo(targetNum);
                    // Despite its name, the flag is true when the target is neither kind of number
                    // parameter; it is passed as EnableTargetCells' enum argument.
                    bool bIsTargetNumber = (!(targetParameter is NumberParameter) && !(targetParameter is VoiceFXNumberParameter));
                    EnableTargetCells(targetNum, bIsTargetNumber, dspParam.Type == DSPParameter.DSPParameterType.Enum);
                    // The row Tag keeps the resolved target so gridTargets_CellEndEdit can check
                    // ranges without looking it up again.
                    m_gridTargets.Rows[targetNum].Tag = targetParameter;   // we'll add this link to avoid further get try on non-existing target
                }
            }

            m_bUpdatingTargetsGrid = false;
        }

        /// <summary>
        /// Writes a target row into the same-index DSPTarget; the Values cell is split on commas
        /// into EnumValues.
        /// </summary>
        private void CopyRowToTarget(DSPParameter dspParam, int rowIndex)
        {
            dspParam.Targets[rowIndex].Name = (string)m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Name].Value;
            dspParam.Targets[rowIndex].Min = Convert.ToSingle(m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Min].Value);
            dspParam.Targets[rowIndex].Max = Convert.ToSingle(m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Max].Value);

            DSPTarget.TargetMapping mapping;
            // An unparseable mapping text leaves mapping at the enum's zero value.
            Enum.TryParse<DSPTarget.TargetMapping>((string)m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Mapping].Value, out mapping);
            dspParam.Targets[rowIndex].Mapping = mapping;
            dspParam.Targets[rowIndex].EnumValues = ((string)m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Values].Value).Split(',').ToList<string>();
            dspParam.Targets[rowIndex].ValueInPatch = (string)m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.InPatch].Value;
        }

        private void CopyTargetToRow(DSPParameter dspParam, int rowIndex)
        {
            m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Name].Value = dspParam.Targets[rowIndex].Name;
            m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Min].Value = dspParam.Targets[rowIndex].Min.ToString();
            m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Max].Value = dspParam.Targets[rowIndex].Max.ToString();
            m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Mapping].Value = dspParam.Targets[rowIndex].Mapping.ToString();
            m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Values].Value = string.Join(",", dspParam.Targets[rowIndex].EnumValues.ToArray());
            m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.InPatch].Value = dspParam.Targets[rowIndex].ValueInPatch;
        }

        /// <summary>
        /// Min and Max are editable only for number targets; Values is editable when the target or
        /// the DSP parameter is enum-like; Mapping is editable only for non-enum parameters.
        /// Example: an enum target under a Float parameter has Min and Max greyed out, Values and
        /// Mapping active.
        /// </summary>
        private void EnableTargetCells(int rowIndex, bool bIsTargetEnum, bool bIsParamEnum)
        {
            // Min and Max depend on target
            EnableCell(m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Min], !bIsTargetEnum);
            EnableCell(m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Max], !bIsTargetEnum);

            // Values depend on param type
            EnableCell(m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Values], bIsTargetEnum | bIsParamEnum);

            // Mapping disabled if enum
            EnableCell(m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Mapping], !bIsParamEnum);
        }

        private void gridTargets_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Begin edit on comboboxes that are dirty
            if (m_gridTargets.IsCurrentCellDirty)
                m_gridTargets.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Handles Name and Mapping changes. A new target name resets the row's range and values to
        /// suit that target, copies the row into the model, updates cell states, the "Value in
        /// patch" text and the target type, and renames the tree node found through the old name.
        /// </summary>
        private void gridTargets_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_bUpdatingTargetsGrid)
                // Don't change value when updateing grid !
                return;

            // Header row clicked
            if (e.RowIndex == -1)
                return;

            // 'Name' column value changed
            if (e.ColumnIndex == (int)TargetColumn.Name)
            {
                // Adjust min & max & values
                AdjustTargetSettings(e.RowIndex);

                // get parameter
                DSPParameter dspParam = m_gridTargets.Tag as DSPParameter;

                // Update model
                CopyRowToTarget(dspParam, e.RowIndex);

                // Update disabled cells
                Parameter target = GetTargetInfo(e.RowIndex);
                // Unlike in UpdateTargetsGrid, this flag is true for number targets, so it is
                // negated before going to EnableTargetCells.
                bool bIsTargetNumber = (target is NumberParameter || target is VoiceFXNumberParameter);
                EnableTargetCells(e.RowIndex, !bIsTargetNumber, dspParam.Type == DSPParameter.DSPParameterType.Enum);

                // Update model's current patch value
                if (bIsTargetNumber)
                    m_gridTargets.Rows[e.RowIndex].Cells[(int)TargetColumn.InPatch].Value = target.Value.ToString();
                else if(target is BooleanParameter)
                    m_gridTargets.Rows[e.RowIndex].Cells[(int)TargetColumn.InPatch].Value = (target.Value.ToString() == "True") ? "On" : "Off";
                else if (target is EnumParameter)
                    m_gridTargets.Rows[e.RowIndex].Cells[(int)TargetColumn.InPatch].Value = (target as EnumParameter).m_valueNames[Convert.ToInt16(target.Value)];
                
                // Update target type
                DSPTarget dspTarget = dspParam.Targets[e.RowIndex];
                // The stored target type follows the kind of GameSynth parameter: Float for
                // numbers, Boolean or Enum otherwise; other kinds leave it unchanged.
                if (bIsTargetNumber)
                    dspTarget.Type = DSPTarget.TargetType.Float;
                else if (target is BooleanParameter)
                    dspTarget.Type = DSPTarget.TargetType.Boolean;
                else if (target is EnumParameter)
                    dspTarget.Type = DSPTarget.TargetType.Enum;

                // Update tree
                GetEditedTargetNode().Text = (string)m_gridTargets.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                // The new name becomes the previous value, so another change without a fresh
                // CellBeginEdit still finds the renamed tree node.
                m_previousCellValue = (string)m_gridTargets.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                m_gridTargets.Invalidate();
                
            }
            // 'Mapping' column value changed
            if (e.ColumnIndex == (int)TargetColumn.Mapping)
            {
                DataGridViewComboBoxCell mappingCell = m_gridTargets.Rows[e.RowIndex].Cells[(int)TargetColumn.Mapping] as DataGridViewComboBoxCell;
                // The position of the chosen text in the column's item list is cast straight to
                // TargetMapping, so that list must follow the enum's value order.
                int selectedItemIndex = (mappingCell.OwningColumn as DataGridViewComboBoxColumn).Items.IndexOf(mappingCell.Value);
                GetEditedParameter().Targets[e.RowIndex].Mapping = (DSPTarget.TargetMapping)selectedItemIndex;
            }
        }

        private void gridTargets_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Captured for reverting a rejected range entry and for finding the tree node of a
            // renamed target.
            m_previousCellValue = (string)m_gridTargets.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
        }

        /// <summary>
        /// Only Min and Max edits are checked, against the real target's own range from the row
        /// Tag, as float or integer to match its type; failed checks revert and skip the model
        /// update. Targets that are not number parameters skip the range check and are copied as
        /// entered.
        /// </summary>
        private void gridTargets_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Input validation
            if (e.ColumnIndex == (int)TargetColumn.Min || e.ColumnIndex == (int)TargetColumn.Max)
            {
                Parameter tgtParam = m_gridTargets.Rows[e.RowIndex].Tag as Parameter; // contains targets infos
                if (tgtParam is NumberParameter)
                {
                    NumberParameter numParam = tgtParam as NumberParameter;
                    float min = numParam.m_minValue;
                    float max = numParam.m_maxValue;

                    if (numParam.m_type == NumberParameter.NumberType.Float)
                    {
                        if (!GUIUtils.ValidateCellFloatValue(ref m_gridTargets, e, min, max, m_previousCellValue))
                            return;
                    }
                    else if (numParam.m_type == NumberParameter.NumberType.Integer)
                    {
                        if (!GUIUtils.ValidateCellIntegerValue(ref m_gridTargets, e, (int)min, (int)max, m_previousCellValue))
                            return;
                    }
                    // A value that passes the range check can still leave enum values outside the
                    // new range, which this only warns about.
                    ValidateEnumTargets(e);
                }
                else if (tgtParam is VoiceFXNumberParameter)
                {
                    VoiceFXNumberParameter numParam = tgtParam as VoiceFXNumberParameter;
                    float min = numParam.MinValue;
                    float max = numParam.MaxValue;

                    if (numParam.Type == NumberParameter.NumberType.Float)
                    {
                        if (!GUIUtils.ValidateCellFloatValue(ref m_gridTargets, e, min, max, m_previousCellValue))
                            return;
                    }
                   else if (numParam.Type == NumberParameter.NumberType.Integer)
                    {
                        if (!GUIUtils.ValidateCellIntegerValue(ref m_gridTargets, e, (int)min, (int)max, m_previousCellValue))
                            return;
                    }
                    ValidateEnumTargets(e);
                }

                // Update model
                DSPParameter param = GetEditedParameter();
                CopyRowToTarget(param, e.RowIndex);
            }
        }

        private void ValidateEnumTargets(DataGridViewCellEventArgs e)
        {
            // For an Enum DSP parameter, each entry of the Values cell is parsed as a number and
            // compared with the row's Min and Max. Example: Min 0, Max 1 and values "0,0.5,2" warn
            // once because 2 is outside; the values themselves stay as they are.
            if (GetEditedParameter().Type == DSPParameter.DSPParameterType.Enum)
            {
                float dspMin = Convert.ToSingle(m_gridTargets.Rows[e.RowIndex].Cells[(int)TargetColumn.Min].Value);
                float dspMax = Convert.ToSingle(m_gridTargets.Rows[e.RowIndex].Cells[(int)TargetColumn.Max].Value);
                
                string[] values = ((string)m_gridTargets.Rows[e.RowIndex].Cells[(int)TargetColumn.Values].Value).Split(',');
                foreach (string sval in values)
                {
                    float val = Convert.ToSingle(sval);
                    if(val < dspMin || val > dspMax)
                    {
                        GameSynthMessageBox.Show("Some enum values are now assigned to numbers outside this target's range.\nYou will have to edit them to be able to test or save the patch.", 
                            "Warning", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);
                        return;
                    }
                }
            }
            
        }

        /// <summary>
        /// Clicking Values opens an editor picked by kinds: a Float or Integer parameter with an
        /// enum or boolean target uses NumberToEnumForm; an Enum parameter uses EnumToEnumForm for
        /// enum or boolean targets and EnumToNumberForm otherwise. The dialogs edit the target's
        /// EnumValues, which are read back into the cell after the dialog closes.
        /// </summary>
        private void gridTargets_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header row clicked
            if (e.RowIndex == -1)
                return;

            if (e.ColumnIndex == (int)TargetColumn.Values) // values were clicked
            {
                DSPParameter param = GetEditedParameter();
                Parameter targetParameter = GetTargetInfo(e.RowIndex);

                if (param.Type == DSPParameter.DSPParameterType.Float ||
                    param.Type == DSPParameter.DSPParameterType.Integer)
                {
                    if (targetParameter is EnumParameter || targetParameter is BooleanParameter)
                    {
                        // Fill dialog box
                        NumberToEnumForm form = new NumberToEnumForm(param, param.Targets[e.RowIndex]);
                        form.ShowDialog();

                        // Update grid
                        string strValue = string.Join(",", param.Targets[e.RowIndex].EnumValues.ToArray());
                        m_gridTargets.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = strValue;
                    }
                }
                else if (param.Type == DSPParameter.DSPParameterType.Enum)
                {
                    // An Enum parameter needs at least two strings before its target values can be
                    // edited.
                    if (param.Strings.Count <= 1)
                    {
                        GameSynthMessageBox.Show("You have to add at least 2 enum values to the '" + param.Name + "' DSP Parameter first.", 
                            "Unable to edit", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                        return;
                    }

                    if (targetParameter is EnumParameter || targetParameter is BooleanParameter)
                    {
                        // Fill dialog box
                        EnumToEnumForm form = new EnumToEnumForm(param, param.Targets[e.RowIndex]);
                        form.ShowDialog();

                        // Update grid
                        string strValue = string.Join(",", param.Targets[e.RowIndex].EnumValues.ToArray());
                        m_gridTargets.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = strValue;
                    }
                    else
                    {
                        // Fill dialog box
                        EnumToNumberForm form = new EnumToNumberForm(param, param.Targets[e.RowIndex]);
                        form.ShowDialog();

                        // Update grid
                        string strValue = string.Join(",", param.Targets[e.RowIndex].EnumValues.ToArray());
                        m_gridTargets.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = strValue;
                    }
                }
            }
        }

        private string GetFirstUnusedTarget()
        {
            // Returns the first name in m_targetNames that no row of the targets grid uses yet, or
            // null when all are taken.
            foreach (string target in m_targetNames)
            {
                bool bIsUsed = false;

                for (int i = 0; i < m_gridTargets.Rows.Count; ++i)
                {
                    if ((string)m_gridTargets.Rows[i].Cells[(int)TargetColumn.Name].Value == target)
                    {
                        bIsUsed = true;
                        break;
                    }
                }

                if(!bIsUsed)
                    return target;
            }
            return null;
        }

        private bool IsTargetAlreadyUsed(string targetName, int rowIndex)
        {
            for (int i = 0; i < m_gridTargets.Rows.Count; ++i)
            {
                if ((string)m_gridTargets.Rows[i].Cells[(int)TargetColumn.Name].Value == targetName && rowIndex != i)
                    return true;
            }

            return false;
        }

        private int GetTargetIndexInGrid(TreeNode node)
        {
            // Counts the node's position among its siblings, or -1 if it is not among them.
            TreeNode parent = node.Parent;
            int index = 0;

            foreach (TreeNode subNode in parent.Nodes)
            {
                if (subNode == node)
                    return index;

                ++index;
            }

            return -1;
        }

        private bool SelectTargetRow(int row)
        {
            if (row < 0 || row >= m_gridTargets.RowCount)
                return false;

            m_gridTargets.ClearSelection();
            m_gridTargets.Rows[row].Selected = true;

            return true;
        }

        private void GetTargetNames()
        {
            ExporterUtils utils = new ExporterUtils();
            // The Name column items are replaced with this list; a target cell holding a name not
            // in it would make the grid raise a data error.
            m_targetNames = utils.GetParameterNames(Globals.Patch, "");

            DataGridViewComboBoxColumn col = m_gridTargets.Columns[(int)TargetColumn.Name] as DataGridViewComboBoxColumn;
            col.Items.Clear();

            foreach (string name in m_targetNames)
                col.Items.Add(name);
        }

        // Gets a copy of the target parameter corresponding to this row
        private Parameter GetTargetInfo(int rowIndex)
        {
            // Looks the row's target name up in Globals.Patch through ExporterUtils. Callers test
            // the result with type checks, so a result of none of the known kinds falls through
            // each branch.
            string tgtName = (string)(m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Name] as DataGridViewComboBoxCell).Value;
            Parameter param = null;
            ExporterUtils utils = new ExporterUtils();
            utils.GetParameterInfo(Globals.Patch, tgtName, out param, null);

            return param;
        }

        private void SetCurrentPatchValue(int rowIndex, Parameter parameter)
        {
            // Number targets show their value as text, booleans show On or Off, and enums show the
            // name at the value's index, for example value 2 shows the third name.
            if (parameter is NumberParameter || parameter is VoiceFXNumberParameter)
                m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.InPatch].Value = parameter.Value.ToString();
            else if(parameter is BooleanParameter)
                m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.InPatch].Value = (parameter.Value.ToString() == "True") ? "On" : "Off";
            else if(parameter is EnumParameter)
                m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.InPatch].Value = (parameter as EnumParameter).m_valueNames[Convert.ToInt16(parameter.Value)];
        }

        /// <summary>
        /// Sets a row's defaults from the real target. Number targets copy their range; with an
        /// Enum parameter, Values gets one Min per string, so three strings and Min 0 give "0,0,0".
        /// Enum targets under an Enum parameter repeat their first name; under a numeric parameter
        /// each name gets ":10", such as "Low:10,High:10". Booleans get "Off" per string or
        /// "Off:10,On:10". A number target under a numeric parameter keeps its Values.
        /// </summary>
        private void AdjustTargetSettings(int rowIndex)
        {
            DSPParameter param = GetEditedParameter();
            Parameter tgtParam = GetTargetInfo(rowIndex);
            string enums = "";

            if (tgtParam is NumberParameter || tgtParam is VoiceFXNumberParameter)
            {
               if(tgtParam is NumberParameter)
               {
                   m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Min].Value = (tgtParam as NumberParameter).MinValue.ToString();
                   m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Max].Value = (tgtParam as NumberParameter).MaxValue.ToString();
               }
               else if(tgtParam is VoiceFXNumberParameter)
               {
                   m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Min].Value = (tgtParam as VoiceFXNumberParameter).MinValue.ToString();
                   m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Max].Value = (tgtParam as VoiceFXNumberParameter).MaxValue.ToString();
               }

                // Update only when NumberParameter to EnumParameter
                if (param.Type == DSPParameter.DSPParameterType.Enum)
                {
                    for (int i = 0; i < param.Strings.Count; i++)
                    {
                        // The Min cell text just written above is what gets repeated.
                        enums += m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Min].Value;
                        if (i != param.Strings.Count - 1)
                            enums += ",";
                    }

                    m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Values].Value = enums;
                }
            }
            else if (tgtParam is EnumParameter)
            {
                // Update only when EnumParameter to EnumParameter
                EnumParameter enumParam = tgtParam as EnumParameter;
                if (param.Type == DSPParameter.DSPParameterType.Enum)
                {
                    for (int i = 0; i < param.Strings.Count; i++)
                    {
                        enums += enumParam.m_valueNames[0];
                        if (i != param.Strings.Count - 1)
                            enums += ",";
                    }

                    m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Values].Value = enums;
                }
                else
                {
                    for (int i = 0; i < enumParam.m_valueNames.Length; ++i)
                    {
                        enums += enumParam.m_valueNames[i] + ":" + 10.0f.ToString();
                        if (i != enumParam.m_valueNames.Length - 1)
                            enums = enums + ",";
                    }
                    m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Values].Value = enums;
                }
            }
            else if (tgtParam is BooleanParameter)
            {
                // we don't need min and max
                if (param.Type == DSPParameter.DSPParameterType.Enum)
                {
                    for (int i = 0; i < param.Strings.Count; i++)
                    {
                        enums += "Off";
                        if (i != param.Strings.Count - 1)
                            enums += ",";
                    }

                    m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Values].Value = enums;
                }
                else
                {
                    m_gridTargets.Rows[rowIndex].Cells[(int)TargetColumn.Values].Value = "Off:"+ 10.0f.ToString() + ",On:" + 10.0f.ToString();
                }
            }

            // Ends by filling "Value in patch" and storing the target in the row Tag for later
            // range checks.
            SetCurrentPatchValue(rowIndex, tgtParam);
            m_gridTargets.Rows[rowIndex].Tag = tgtParam;  // update target settings
        }

        /// <summary>
        /// Resizes each target's value list to the Enum parameter's string count: short lists are
        /// padded by repeating their first value and long ones trimmed. Example: four strings and
        /// values "a,b" give "a,b,a,a". When counts already match only the cell is rewritten and
        /// the model stays untouched.
        /// </summary>
        private void UpdateTargetsOfEnumParam()
        {
            // Get if any targets are linked to this enum param
            DSPParameter param = GetEditedParameter();
            int nEnumCount = param.Strings.Count;

            // If so, get the targets & records
            for (int i = 0; i < m_gridTargets.Rows.Count; ++i)
            {
                string strValues = (string)m_gridTargets.Rows[i].Cells[(int)TargetColumn.Values].Value;
                List<string> values = strValues.Split(',').ToList<string>();
                int nValuesCount = values.Count;

                string tobedisp = strValues;
                if (nValuesCount < nEnumCount)
                {
                    for (uint j = 0; j < (nEnumCount - nValuesCount); j++)
                        values.Add(values[0]);
                    tobedisp = string.Join(",", values.ToArray());
                    param.Targets[i].EnumValues = values;
                }
                else if (nValuesCount > nEnumCount)
                {
                    values.RemoveRange(nEnumCount, nValuesCount - nEnumCount);
                    tobedisp = string.Join(",", values.ToArray());
                    param.Targets[i].EnumValues = values;
                }

                // Update displayed list
                m_gridTargets.Rows[i].Cells[(int)TargetColumn.Values].Value = tobedisp;
            }
        }

        /// <summary>
        /// Rewrites each target's values after the parameter type changed; grid row i is taken to
        /// be param.Targets[i]. For Enum, boolean and enum targets lose their ":weight" parts and
        /// are resized to the string count, so "Off:10,On:10" with three strings becomes
        /// "Off,On,Off"; number targets get one Min per string. For numeric types, boolean and enum
        /// entries without a weight gain ":10", so "Off,On" becomes "Off:10,On:10".
        /// </summary>
        private void UpdateTargetsAfterNewParamType()
        {
            if (m_bUpdatingParametersGrid)
                // Don't change value when updateing grid !
                return;

            DSPParameter param = GetEditedParameter();

            for (int i = 0; i < m_gridTargets.Rows.Count; i++)
            {
                DSPTarget target = param.Targets[i];
                Parameter targetParameter = GetTargetInfo(i);
                // True when the target is not a number parameter, matching EnableTargetCells' enum
                // argument.
                bool bIsTargetNumber = (!(targetParameter is NumberParameter) && !(targetParameter is VoiceFXNumberParameter));

                List<string> strValues = new List<string>();

                if (param.Type == DSPParameter.DSPParameterType.Enum)
                {
                    if (targetParameter is BooleanParameter || targetParameter is EnumParameter)
                    {
                        foreach (string val in target.EnumValues)
                        {
                            if (val.Contains(":"))
                                strValues.Add(val.Split(':')[0]);
                            else
                                strValues.Add(val);
                        }

                        int paramEnumCount = param.Strings.Count;
                        int targetEnumCount = target.EnumValues.Count;

                        if (targetEnumCount > paramEnumCount)
                        {
                            strValues.RemoveRange(paramEnumCount, targetEnumCount - paramEnumCount);
                        }
                        else if (targetEnumCount < paramEnumCount)
                        {
                            for (uint j = 0; j < (paramEnumCount - targetEnumCount); j++)
                                strValues.Add(strValues[0]);
                        }
                    }
                    else if(targetParameter is NumberParameter || targetParameter is VoiceFXNumberParameter)
                    {
                        // Repeats the target's stored Min once per enum string.
                        for (uint j = 0; j < param.Strings.Count; j++)
                            strValues.Add(target.Min.ToString());
                    }

                    target.EnumValues = strValues;
                    string strValue = string.Join(",", strValues.ToArray());
                    m_gridTargets.Rows[i].Cells[(int)TargetColumn.Values].Value = strValue;

                    // Disable mapping options
                    EnableTargetCells(i, bIsTargetNumber, true);
                }
                else
                {
                    if (targetParameter is BooleanParameter || targetParameter is EnumParameter)
                    {
                        foreach (string val in target.EnumValues)
                        {
                            if (!val.Contains(":"))
                                strValues.Add(val + ":10");
                            else
                                strValues.Add(val);
                        }
                        target.EnumValues = strValues;
                        string strValue = string.Join(",", strValues.ToArray());
                        m_gridTargets.Rows[i].Cells[(int)TargetColumn.Values].Value = strValue;
                    }

                    // Enable mapping options
                    EnableTargetCells(i, bIsTargetNumber, false);
                }
            }
        }

        /// <summary>
        /// Opens an editor on entering a drawing grid cell, dropping down combo boxes; the
        /// read-only Input column cannot enter edit mode.
        /// </summary>
        private void m_gridDrawing_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // ComboBox cell clicked
            if (m_gridDrawing.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
            {
                m_gridDrawing.BeginEdit(true);
                (m_gridDrawing.EditingControl as ComboBox).DroppedDown = true;
            }

            // Textbox cell clicked
            else if (m_gridDrawing.Columns[e.ColumnIndex] is DataGridViewTextBoxColumn)
            {
                m_gridDrawing.BeginEdit(true);
            }
        }

        private void m_gridDrawing_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Kept so ValidateDrawingFloatValue can restore the previous text after a bad entry.
            m_previousCellValue = m_gridDrawing.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
        }

        private void m_gridDrawing_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Input validation
            if (e.ColumnIndex == (int)DrawingColumn.Min || e.ColumnIndex == (int)DrawingColumn.Max)
            {
                if (!ValidateDrawingFloatValue(e))
                    return;
            }

            // Rows that pass validation, and edits in non-range columns, are copied into the
            // mapping of the current pad mode.
            CopyRowToMetaMapping(e.RowIndex);
        }

        private void CopyRowToMetaMapping(int rowIndex)
        {
            // Update model
            DSPDrawingPad.PadMode mode = m_patch.DrawingPad.Mode;
            // The mapping table for the active mode is read from the drawing pad; grid rows were
            // filled from this same table, so their Input keys are found in it.
            Dictionary<string, DSPDrawingTarget> drawingPadMapping = m_patch.DrawingPad.Mappings[mode];
            string input  = m_gridDrawing.Rows[rowIndex].Cells[(int)DrawingColumn.Input].Value as string;

            // A row whose Input has no entry in the current mode's table is left out of the model.
            if (drawingPadMapping.Keys.Contains(input))
            {
               drawingPadMapping[input].Min = Convert.ToSingle(m_gridDrawing.Rows[rowIndex].Cells[(int)DrawingColumn.Min].Value);
               drawingPadMapping[input].Max = Convert.ToSingle(m_gridDrawing.Rows[rowIndex].Cells[(int)DrawingColumn.Max].Value);

               DSPTarget.TargetMapping mapping;
               Enum.TryParse<DSPTarget.TargetMapping>((string)m_gridDrawing.Rows[rowIndex].Cells[(int)DrawingColumn.Mapping].Value, out mapping);
               drawingPadMapping[input].Curve = mapping;

               drawingPadMapping[input].MetaParameter = (string)m_gridDrawing.Rows[rowIndex].Cells[(int)DrawingColumn.MetaParameter].Value;
            }
        }

        private bool ValidateDrawingFloatValue(DataGridViewCellEventArgs e)
        {
            try { Convert.ToSingle(m_gridDrawing.Rows[e.RowIndex].Cells[e.ColumnIndex].Value); } // check
            catch (Exception) // input error !
            {
                GameSynthMessageBox.Show("Please enter a floating point value for this parameter.", "Wrong value", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                m_gridDrawing.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = m_previousCellValue;
                return false;
            }

            // all tests passed
            return true;
        }

        /// <summary>
        /// Stores the chosen mode in the patch and refills the grid from that mode's mapping table,
        /// one row per input; -1 means nothing is selected and changes nothing.
        /// </summary>
        private void m_cbDrawingMode_IndexChanged(GameSynthComboBox sender, int index)
        {
            if (index != -1)
            {
                DSPDrawingPad.PadMode mode = (DSPDrawingPad.PadMode)index;
                m_patch.DrawingPad.Mode = mode;
                Dictionary<string, DSPDrawingTarget> drawingPadMapping = m_patch.DrawingPad.Mappings[mode];

                // Update grid
                m_gridDrawing.Rows.Clear();
                foreach(KeyValuePair<string, DSPDrawingTarget> kvp in drawingPadMapping)
                    m_gridDrawing.Rows.Add(kvp.Key, kvp.Value.MetaParameter, kvp.Value.Min, kvp.Value.Max, kvp.Value.Curve.ToString());
            }
        }

        private void m_cbBackground_IndexChanged(GameSynthComboBox sender, int index)
        {
            // The index is cast straight to PadBackground, following the order of the names loaded
            // in OnLoad.
            if (index != -1)
                m_patch.DrawingPad.Background = (DSPDrawingPad.PadBackground)index;
        }

        private void m_gridDrawing_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Shows the grid's data error, for instance a combo value not found in its item list,
            // as a message box.
            GameSynthMessageBox.Show(e.Exception.Message, "Error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
        }
    }
}
