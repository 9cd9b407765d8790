/*
 * Edits a bank: a list of patch files shown in a grid and kept in step with a Bank object, which
 * can be read from a bank file, written to one, or exported as a binary for a chosen platform.
 * Each grid row maps through m_dicPatchData to its PatchData (patch, file location, cost,
 * modification time). The add, remove, clear and load handlers change the grid rows, that
 * dictionary and the bank's Patches and PatchFilePaths lists together. OnLoad must build the logo
 * dictionary and an empty bank before OnShown or any handler calls AddRows. Static fields carry
 * the last folders, the last bank path and the row dictionary from one instance to the next, so a
 * new instance can restore the previous session. Double-clicking a patch name closes the dialog
 * with OK and leaves that patch's path in OpenTargetPatch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Workers;

namespace GameSynth
{
    public partial class BankEditForm : GameSynthFormBase
    {
        /// <summary>
        /// Keyed by the DataGridViewRow instance itself, so lookups only work for the exact row
        /// objects that were added to the grid; AddRows replaces the whole dictionary with the one
        /// its worker returns.
        /// </summary>
        Dictionary<DataGridViewRow, PatchData> m_dicPatchData;//Store loaded patches with grid row
        /// <summary>
        /// Keys are the Name of each concrete Patch type that has an icon; values are that icon
        /// with the name drawn beside it. The map is built once in
        /// InitializePatchModelLogoDictionary and is read by GetRowValues and the read worker.
        /// </summary>
        Dictionary<String, Image> m_dicPatchModelLogos;//Store images for the patch's model icon with its name.


        /// <summary>
        /// The bank we are currently editing.
        /// </summary>
        Bank m_bank;
        /// <summary>
        /// Set only by the one-argument constructor; when it is not null, OnShown loads this bank
        /// instead of restoring the previous session.
        /// </summary>
        readonly string m_strPreOpenBankFilePath = null;
        /// <summary>
        /// Filled only when a patch name cell is double-clicked, just before the dialog closes with
        /// DialogResult.OK, so the caller reads it after ShowDialog returns OK.
        /// </summary>
        public string OpenTargetPatch { get; private set; }

        /// <summary>
        /// Checked by LoadBankWrapper after LoadBank returns, to decide whether to show the
        /// unreadable-patches warning.
        /// </summary>
        private bool m_bFailedReadPatch = false;

        /// <summary>
        /// Folder of the last bank loaded or saved, shared by all instances; while it is empty, the
        /// load and save dialogs start in Globals.Settings.BankPath.
        /// </summary>
        private static string m_s_strLastBankLocation = string.Empty;
        /// <summary>
        /// Folder of the last export target; while it is empty, the export dialog starts in
        /// Globals.Settings.BinaryPath.
        /// </summary>
        private static string m_s_strLastBinaryLocation = string.Empty;
        /// <summary>
        /// Full path of the last bank loaded or saved; OnShown re-reads it into a new instance when
        /// no bank path was given and the file still exists.
        /// </summary>
        private static string m_s_strPreviousBank = string.Empty;
        /// <summary>
        /// Filled from OnClosed so the next instance's OnShown can show the same rows again; the
        /// same DataGridViewRow objects are reused as keys and added to the new grid.
        /// </summary>
        private static Dictionary<DataGridViewRow, PatchData> m_s_dicPatchData = null;

        /// <summary>
        /// Handler signature for SavePatchNeeded; the form itself is passed as sender.
        /// </summary>
        public delegate void BankEditFormEventHandler(BankEditForm sender );
        /// <summary>
        /// Called when the "add current" button is pressed, but there is no path saved for the current patch.
        /// If no handler is attached, an exception will be thrown since we have no path to use.
        /// </summary>
        public event BankEditFormEventHandler SavePatchNeeded;
        
        /// <summary>
        /// Returns the same fixed message on every call.
        /// </summary>
        public string SaveAsTitle
        {
            get
            {
                return "The current patch has not been saved yet.";
            }
        }



        #region Constructors

        /// <summary>
        /// With no bank path given, OnShown falls back to the previous bank and the cached rows.
        /// </summary>
        public BankEditForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the controls exist, then records the
        /// bank to open once the form is shown.
        /// </summary>
        public BankEditForm(string preOpenBankFilePath)
            : this()
        {
            m_strPreOpenBankFilePath = preOpenBankFilePath;
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Order matters: the grid handlers and platform list are set up first, m_dicPatchData must
        /// exist before UpdatePatchCountAndTotalUsageMemory sums it, and the logo dictionary and
        /// empty bank must exist before OnShown may call AddRows or read into m_bank.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SetupDataGridView();
            SetupTextBox();
            SetupButtons();
            SetupPlatformComboBox();
            m_dicPatchData = new Dictionary<DataGridViewRow,PatchData>();

            InitializePatchModelLogoDictionary();
            InitializeBank();
            UpdatePatchCountAndTotalUsageMemory();

            // base.OnLoad runs last, so Load subscribers see a fully set-up form.
            base.OnLoad(e);
        }

        /// <summary>
        /// The text box and grid have BorderStyle.None, so one-pixel frames are drawn on the form
        /// just outside them. Shifting the bounds by -1 and growing them by 1 puts the pen on the
        /// ring of pixels around the control: a box at X=154 and 150 wide gets vertical lines at
        /// x=153 and x=304.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rc = m_txtBankName.Bounds;
            rc.X -= 1;
            rc.Y -= 1;
            rc.Width += 1;
            rc.Height += 1;
            using (Pen p = new Pen(Colors.COLOR_TEXT_BOX_FRAME, 1))
            {
                e.Graphics.DrawRectangle(p, rc);
            }

            rc = m_dgvPatchInfomations.Bounds;
            rc.X -= 1;
            rc.Y -= 1;
            rc.Width += 1;
            rc.Height += 1;
            e.Graphics.DrawRectangle(System.Drawing.Pens.Black, rc);

            base.OnPaint(e);
        }

        /// <summary>
        /// Hands the current row dictionary to the static slot so a later instance can show these
        /// rows again.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            m_s_dicPatchData = m_dicPatchData;

            base.OnClosed(e);
        }

        /// <summary>
        /// Runs after OnLoad, so m_bank and the grid are ready. An explicit bank path wins;
        /// otherwise the last bank file is re-read for its name and the cached rows are restored.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (m_strPreOpenBankFilePath != null)
            {
                LoadBankWrapper(m_strPreOpenBankFilePath);
            }
            else
            {
                // The previous bank is read here mainly for its name and settings; its patch lists
                // are rebuilt below from the cached rows when there are any.
                if ((m_s_strPreviousBank != null) && m_s_strPreviousBank != string.Empty && File.Exists(m_s_strPreviousBank))
                {
                    m_bank.Read(m_s_strPreviousBank);
                    m_txtBankName.Text = m_bank.Name;
                }

                if (m_s_dicPatchData != null && m_s_dicPatchData.Count != 0)
                {
                    m_dicPatchData = m_s_dicPatchData;
                    // Re-reads any cached patch whose file changed on disk since it was cached,
                    // before the rows go into this grid.
                    UpdatePatchCacheDataByLastModifiedTime();
                    m_dgvPatchInfomations.BeginUpdate(false);
                    // The cached row objects are added as they are; they are the dictionary keys,
                    // so later lookups by grid row keep working.
                    m_dgvPatchInfomations.Rows.AddRange(m_dicPatchData.Select(pair => pair.Key).ToArray());
                    m_dgvPatchInfomations.EndUpdate();
                    // The bank's lists are rebuilt in one loop from the dictionary, so Patches and
                    // PatchFilePaths are index-aligned with each other and match the rows.
                    m_bank.Patches.Clear();
                    m_bank.PatchFilePaths.Clear();
                    foreach (KeyValuePair<DataGridViewRow, PatchData> data in
                        m_dicPatchData)
                    {
                        m_bank.Patches.Add(data.Value.Patch);
                        m_bank.PatchFilePaths.Add(data.Value.FileLocation);
                    }
                    UpdatePatchCountAndTotalUsageMemory();
                }
            }
            base.OnShown(e);
        }

        #endregion

        #region Setup GUI

        /// <summary>
        /// Also wires every grid event handler; OnLoad calls this once, so each handler is attached
        /// once.
        /// </summary>
        void SetupDataGridView()
        {
            m_dgvPatchInfomations.OneRowScrolling = true;

            // Headers and cells draw only their right and bottom edges, so neighbouring cells
            // share a single dividing line.
            m_dgvPatchInfomations.AdvancedColumnHeadersBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
            m_dgvPatchInfomations.AdvancedColumnHeadersBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
            m_dgvPatchInfomations.AdvancedColumnHeadersBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.Single;
            m_dgvPatchInfomations.AdvancedColumnHeadersBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Single;

            m_dgvPatchInfomations.AdvancedCellBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
            m_dgvPatchInfomations.AdvancedCellBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
            m_dgvPatchInfomations.AdvancedCellBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.Single;
            m_dgvPatchInfomations.AdvancedCellBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Single;

            m_dgvPatchInfomations.Rows.Clear();
            m_dgvPatchInfomations.CellDoubleClick += new DataGridViewCellEventHandler(m_dgvPatchInfomations_CellDoubleClick);
            m_dgvPatchInfomations.CellMouseEnter += new DataGridViewCellEventHandler(m_dgvPatchInfomations_CellMouseEnter);
            m_dgvPatchInfomations.CellMouseLeave += new DataGridViewCellEventHandler(m_dgvPatchInfomations_CellMouseLeave);
            m_dgvPatchInfomations.CellPainting += new DataGridViewCellPaintingEventHandler(m_dgvPatchInfomations_CellPainting);
            m_dgvPatchInfomations.DragEnter += new DragEventHandler(m_dgvPatchInfomations_DragEnter);
            m_dgvPatchInfomations.DragDrop += new DragEventHandler(m_dgvPatchInfomations_DragDrop);
            m_dgvPatchInfomations.Paint += new PaintEventHandler(m_dgvPatchInfomations_Paint);
            m_dgvPatchInfomations.SortCompare += new DataGridViewSortCompareEventHandler(m_dgvPatchInfomations_SortCompare);
        }

        void SetupTextBox()
        {
            m_txtBankName.BackColor = Colors.COLOR_TEXT_BOX_BACK;
        }



        /// <summary>
        /// Besides the click handlers, sets the starting enabled state of Add current from the
        /// current global patch.
        /// </summary>
        void SetupButtons()
        {
            m_btnAddFiles.Click += new EventHandler(m_btnAddFiles_Click);
            m_btnAddCurrent.Click += new EventHandler(m_btnAddCurrent_Click);
            m_btnClear.Click += new EventHandler(m_btnClear_Click);
            m_btnLoad.Click += new EventHandler(m_btnLoad_Click);
            m_btnRemove.Click += new EventHandler(m_btnRemove_Click);
            m_btnSave.Click += new EventHandler(m_btnSave_Click);
            m_btnExport.Click += new EventHandler(m_btnExport_Click);
            SetAddCurrentEnabled();
        }


        /// <summary>
        /// Fills the list from the platforms manager and selects the first entry.
        /// </summary>
        void SetupPlatformComboBox()
        {
            foreach (string platformName in Globals.PlatformsManager.GetPlatformNames())
            {
                m_cmbPlatform.Items.Add(platformName);
            }
            m_cmbPlatform.SelectedIndex = 0;
        }

        /// <summary>
        /// The patch count comes from the grid rows, but the memory total comes from the
        /// dictionary's PatchCost.ModelDataSize values, so both must hold the same patches for the
        /// labels to agree. Remove and Clear are enabled only while there is at least one row.
        /// Example: two rows costing 1200 and 800 bytes show "2" and "2000 bytes".
        /// </summary>
        void UpdatePatchCountAndTotalUsageMemory()
        {
            m_lblValuePatches.Text = m_dgvPatchInfomations.Rows.Count.ToString();

            if (m_dgvPatchInfomations.Rows.Count == 0)
            {
                m_btnRemove.Enabled = false;
                m_btnClear.Enabled = false;
            }
            else
            {
                m_btnRemove.Enabled = true;
                m_btnClear.Enabled = true;
            }

            // With no entries the sum is 0 and the label reads "0 bytes".
            m_lblValueTotalMemory.Text = m_dicPatchData.Values.Sum(pd => pd.PatchCost.ModelDataSize).ToString() + " bytes";
        }
        #endregion

        #region Event handler of GUI : DataGridView

        /// <summary>
        /// Only a double-click on column 1 (patch name) of a data row opens the patch; RowIndex -1
        /// is the header row.
        /// </summary>
        void m_dgvPatchInfomations_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1 && e.RowIndex != -1)
            {
                OpenTargetPatch = m_dicPatchData[m_dgvPatchInfomations.Rows[e.RowIndex]].FileLocation;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }



        /// <summary>
        /// The hand cursor marks exactly the cells that CellDoubleClick reacts to.
        /// </summary>
        private void m_dgvPatchInfomations_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            m_dgvPatchInfomations.Cursor =
                (e.ColumnIndex == 1 && e.RowIndex != -1)
                ? Cursors.Hand
                : Cursors.Default;
        }

        private void m_dgvPatchInfomations_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            m_dgvPatchInfomations.Cursor = Cursors.Default;
        }

        /// <summary>
        /// A file drop is accepted when at least one path contains ".gspatch" anywhere in it, not
        /// only as the extension; non-file data leaves Effect unchanged.
        /// </summary>
        void m_dgvPatchInfomations_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                String[] files = (String[])e.Data.GetData(DataFormats.FileDrop);
                if (files != null)
                {
                    if (files.ToList().Exists(d => d.Contains(".gspatch")))
                    {
                        e.Effect = DragDropEffects.Move;
                        return;
                    }
                }
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Uses the same ".gspatch" test as DragEnter to pick which dropped paths go to AddRows,
        /// with updateBank true, then refreshes the count and memory labels.
        /// </summary>
        void m_dgvPatchInfomations_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                String[] patchFilePaths = (String[])e.Data.GetData(DataFormats.FileDrop);
                AddRows(patchFilePaths.Where(d => d.Contains(".gspatch")).ToList(), true);
                UpdatePatchCountAndTotalUsageMemory();
            }
        }

        /// <summary>
        /// Model rows sort by the text of each cell's Tag, and Memory cost rows by the Tags
        /// converted to uint; every other column leaves Handled false, so the grid falls back to
        /// its own comparison of cell values.
        /// </summary>
        void m_dgvPatchInfomations_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            DataGridViewCell cell1 = m_dgvPatchInfomations.Rows[e.RowIndex1].Cells[e.Column.Name];
            DataGridViewCell cell2 = m_dgvPatchInfomations.Rows[e.RowIndex2].Cells[e.Column.Name];
            if (e.Column.HeaderText == "Model")
            {
                e.SortResult = cell1.Tag.ToString().CompareTo(cell2.Tag.ToString());
                e.Handled = true;
            }

            else if (e.Column.HeaderText == "Memory cost")
            {
                e.SortResult = (int)(Convert.ToUInt32(cell1.Tag) - Convert.ToUInt32(cell2.Tag));
                e.Handled = true;
            }
            
        }

        /// <summary>
        /// Draws the neutral sort icon on the three sortable columns: Model (0), Patch name (1) and
        /// Memory cost (5). The designer marks the other columns NotSortable.
        /// </summary>
        private void m_dgvPatchInfomations_Paint(object sender, PaintEventArgs e)
        {
            DrawNoneSortGlyph(e.Graphics, 0);
            DrawNoneSortGlyph(e.Graphics, 1);
            DrawNoneSortGlyph(e.Graphics, 5);
        }

        /// <summary>
        /// Paints Model cells of data rows by hand: background, the patch's icon, then the model
        /// name to its right. Handled is set so the image column's own value is not drawn. The name
        /// comes from a fresh instance of the patch's type, so it is the type's default Name. Rows
        /// missing from m_dicPatchData, and any exception, leave the cell to default painting.
        /// </summary>
        private void m_dgvPatchInfomations_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 0 && e.RowIndex >= 0)
                {
                    e.PaintBackground(e.CellBounds, (e.State & DataGridViewElementStates.Selected)
                        == DataGridViewElementStates.Selected);

                    if (m_dicPatchData.ContainsKey(m_dgvPatchInfomations.Rows[e.RowIndex]))
                    {
                        PatchData pd = m_dicPatchData[m_dgvPatchInfomations.Rows[e.RowIndex]];
                        Image logoImg = pd.Patch.ModelIcon;
                        string strPatchName = 
                            ((Patch)Activator.CreateInstance(pd.Patch.GetType())).Name;

                        int logoWidth = logoImg.Width;
                        int nameWitdh = TextRenderer.MeasureText(strPatchName, m_dgvPatchInfomations.Font).Width;

                        int unitOffset = 4;
                        int x = e.CellBounds.X + unitOffset;
                        // The icon sits 4 px from the left and 2 px from the top; the text starts
                        // right after it and 3 px lower. For a cell at (0, 21) with a 16 px icon,
                        // the icon is drawn at (4, 23) and the text starts at (20, 26).
                        int y = e.CellBounds.Y + unitOffset / 2;
                        e.Graphics.DrawImage(logoImg, x, y, logoImg.Width, logoImg.Height);
                        x += logoImg.Width;
                        y += 3;
                        Rectangle textRect = new Rectangle(x, y, e.CellBounds.Width - (x + 6), e.CellBounds.Height - (e.CellBounds.Y - y));
                        TextRenderer.DrawText(e.Graphics, strPatchName, 
                            m_dgvPatchInfomations.Font, textRect, e.CellStyle.ForeColor);
                        e.Handled = true;
                    }
                }
            }
            catch (Exception) { }
        }

        #endregion

        #region Event Handlers of GUI : Buttons

        /// <summary>
        /// Multi-select dialog that starts in the main form's last patch folder, or the settings
        /// path when that is empty. The chosen folder is written back to the same shared static, so
        /// the main form and this dialog start in the same place next time. The labels are
        /// refreshed even when the dialog is cancelled.
        /// </summary>
        void m_btnAddFiles_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofDlg = new OpenFileDialog())
            {
                ofDlg.Filter = "GameSynth patch file (*.gspatch)|*.gspatch";
                ofDlg.FilterIndex = 0;
                ofDlg.Title = "Add a patch to bank";
                ofDlg.CheckFileExists = true;
                ofDlg.Multiselect = true;

                if (MainForm.m_s_lastPatchFolder != string.Empty)
                {
                    ofDlg.InitialDirectory = MainForm.m_s_lastPatchFolder;
                }
                else
                {
                    ofDlg.InitialDirectory = Globals.Settings.PatchPath;
                }

                if (ofDlg.ShowDialog(this) == DialogResult.OK)
                {
                    MainForm.m_s_lastPatchFolder = Path.GetDirectoryName(ofDlg.FileNames.First());
                    AddRows(ofDlg.FileNames.ToList(), true);

                }
                UpdatePatchCountAndTotalUsageMemory();

            }
        }



        /// <summary>
        /// With no saved path for the current patch, SavePatchNeeded subscribers are asked to save
        /// it first. The path is then checked again, because a handler can return without saving.
        /// </summary>
        void m_btnAddCurrent_Click(object sender, EventArgs e)
        {
            if (Globals.Patch.Path == string.Empty)
            {
                if (SavePatchNeeded != null)
                {
                    SavePatchNeeded(this);
                }
                else
                {
                    throw new ArgumentNullException();
                }
                //Saving the patch failed, so it still has no path. We cannot add it, so exit the function here.
                if (Globals.Patch.Path == string.Empty)
                {
                    return;
                }
            }
            AddRows(new List<string>() { Globals.Patch.Path }, true);
            UpdatePatchCountAndTotalUsageMemory();
        }



        /// <summary>
        /// Empties all three stores together (grid rows, row dictionary, bank lists) so they stay
        /// in step; LoadBank reuses this handler through PerformClick.
        /// </summary>
        void m_btnClear_Click(object sender, EventArgs e)
        {
            m_dgvPatchInfomations.Rows.Clear();
            m_dicPatchData.Clear();
            m_bank.Patches.Clear();
            m_bank.PatchFilePaths.Clear();
            UpdatePatchCountAndTotalUsageMemory();
            // Re-enables Add current whenever a global patch exists, without the module-count
            // check in SetAddCurrentEnabled.
            m_btnAddCurrent.Enabled = (Globals.Patch != null);
        }

        /// <summary>
        /// The grid has MultiSelect off, so at most one row is removed per click. Bank entries are
        /// removed by value (the patch object and the first equal path string). The dictionary is
        /// still looked up by the removed row, which works because it is keyed by the row object,
        /// not by grid position.
        /// </summary>
        void m_btnRemove_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in m_dgvPatchInfomations.SelectedRows)
            {
                m_dgvPatchInfomations.Rows.Remove(row);
                m_bank.Patches.Remove(m_dicPatchData[row].Patch);
                m_bank.PatchFilePaths.Remove(m_dicPatchData[row].FileLocation);
                m_dicPatchData.Remove(row);
            }
            UpdatePatchCountAndTotalUsageMemory();
        }

        /// <summary>
        /// The chosen file goes through LoadBankWrapper, the same path OnShown uses for a bank
        /// passed to the constructor.
        /// </summary>
        void m_btnLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofDlg = new OpenFileDialog())
            {
                ofDlg.Filter = "GameSynth bank files (*.gsbank)|*.gsbank";
                ofDlg.FilterIndex = 0;
                ofDlg.Title = "Load a GameSynth bank file";
                ofDlg.CheckFileExists = true;
                ofDlg.Multiselect = false;

                if (m_s_strLastBankLocation != string.Empty)
                {
                    ofDlg.InitialDirectory = m_s_strLastBankLocation;
                }
                else
                {
                    ofDlg.InitialDirectory = Globals.Settings.BankPath;
                }

                if (ofDlg.ShowDialog(this) == DialogResult.OK)
                {
                    LoadBankWrapper(ofDlg.FileName);
                }
            }
        }

        /// <summary>
        /// Refuses to save an empty bank; otherwise suggests the current bank name as the file
        /// name. On OK the bank takes its name from the file name: choosing Forest.gsbank names it
        /// "Forest". The folder and full path are then stored for the next dialog and the next
        /// instance.
        /// </summary>
        void m_btnSave_Click(object sender, EventArgs e)
        {
            if (m_bank.PatchFilePaths.Count == 0)
            {
                GameSynthMessageBox.Show("There is nothing to save. You must add patches to the bank first.", "Unable to save", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return;
            }
            using (SaveFileDialog sfDlg = new SaveFileDialog())
            {
                sfDlg.Filter = "GameSynth bank files (*.gsbank)|*.gsbank";
                sfDlg.FilterIndex = 0;
                sfDlg.Title = "Save a GameSynth bank file";
                sfDlg.FileName = m_txtBankName.Text;

                if (m_s_strLastBankLocation != string.Empty)
                {
                    sfDlg.InitialDirectory = m_s_strLastBankLocation;
                }
                else
                {
                    sfDlg.InitialDirectory = Globals.Settings.BankPath;
                }
                if (sfDlg.ShowDialog(this) == DialogResult.OK)
                {
                    m_bank.Name = Path.GetFileNameWithoutExtension(sfDlg.FileName);
                    m_bank.Path = sfDlg.FileName;
                    m_bank.Write(sfDlg.FileName);
                    m_txtBankName.Text = Path.GetFileNameWithoutExtension(sfDlg.FileName);
                    m_s_strLastBankLocation = Path.GetDirectoryName(sfDlg.FileName);
                    m_s_strPreviousBank = sfDlg.FileName;
                }
            }
        }

        /// <summary>
        /// Checks in a fixed order: the platform must be authorized, the bank must hold patches,
        /// and then the user picks a .gsb file. The export folder is remembered even if Bank.Export
        /// then fails; its error text is shown as it is.
        /// </summary>
        void m_btnExport_Click(object sender, EventArgs e)
        {
            string exportPlatform = m_cmbPlatform.SelectedText;

            if (!Globals.PlatformsManager.IsAutorized(exportPlatform))
            {
                string strMsg = "Export for the "+exportPlatform+" platform is not possible on this machine." + Environment.NewLine +
                "Make sure that the corresponding GameSynth run-time is installed";
                // The PC and MAC messages end after the run-time hint; every other platform also
                // asks for developer registration.
                if (exportPlatform == "PC" || exportPlatform == "MAC")
                {
                    strMsg += ".";
                }
                else
                {
                    strMsg += Environment.NewLine + "and that you are a registered developer for this platform.";
                }
                GameSynthMessageBox.Show(strMsg, "Unable to export", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return;
            }
            if (m_bank.PatchFilePaths.Count == 0)
            {
                GameSynthMessageBox.Show("There is nothing to export. You must add patches to the bank first.", "Unable to export", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return;
            }
            using (SaveFileDialog sfDlg = new SaveFileDialog())
            {
                sfDlg.Filter = "GameSynth binary files (*.gsb)|*.gsb";
                sfDlg.FilterIndex = 0;
                sfDlg.Title = "Export a GameSynth binary file";
                sfDlg.FileName = m_txtBankName.Text;

                if (m_s_strLastBinaryLocation != string.Empty)
                {
                    sfDlg.InitialDirectory = m_s_strLastBinaryLocation;
                }
                else
                {
                    sfDlg.InitialDirectory = Globals.Settings.BinaryPath;
                }
                if (sfDlg.ShowDialog(this) == DialogResult.OK)
                {
                    m_s_strLastBinaryLocation = Path.GetDirectoryName(sfDlg.FileName);
                    string errorString = "";
                    if (!m_bank.Export(sfDlg.FileName, exportPlatform, out errorString))
                    {
                        GameSynthMessageBox.Show(errorString, "Unable to export", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                    }
                }
            }
        }

        #endregion


        #region Method to populate the GUI

        /// <summary>
        /// Fill in a dictionary with an image of each patch's model icon paired with the name of the model. 
        /// Also, automatically scale the column widths to match the maximum width of all the logo images.
        /// </summary>
        void InitializePatchModelLogoDictionary()
        {
            m_dicPatchModelLogos = new Dictionary<string, Image>();
            int maxLogoWidth = 0;

            Assembly assembly = Assembly.GetAssembly(typeof(Patch));
            foreach (Module module in assembly.GetModules())
            {
                foreach (Type type in module.GetTypes())
                {
                    // Only concrete types whose direct base is Patch are used; a class deriving
                    // from a Patch subclass is skipped.
                    if ((type.BaseType != null) && (!type.IsAbstract) && type.BaseType.Equals(typeof(Patch)))
                    {
                        // Activator.CreateInstance needs a public parameterless constructor on
                        // each such type.
                        Patch p = (Patch)Activator.CreateInstance(type);
                        string modelName = p.Name;
                        Size strSize = TextRenderer.MeasureText(modelName, Font); //Use custom measurement API (GDI) for better performance

                        Image modelIcon = null;
                        // Types whose ModelIcon throws NotImplementedException get no logo entry
                        // and do not count toward the column width.
                        try
                        {
                            modelIcon = p.ModelIcon;
                        }
                        catch (NotImplementedException)
                        {
                            continue;
                        }

                        // The bitmap is as wide as the icon plus the measured text and as tall as
                        // the taller of the two: a 16x16 icon with a name measuring 60x15 gives
                        // 76x16.
                        Bitmap modelIconWithName = new Bitmap(
                            modelIcon.Width + strSize.Width,
                            Math.Max(modelIcon.Height, strSize.Height));

                        using (Graphics g = Graphics.FromImage(modelIconWithName))
                        {
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                            g.TextContrast = 0;
                            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            g.Clear(Color.Transparent);

                            // The icon and the name are both centred vertically in the bitmap; the
                            // name fills the width to the right of the icon.
                            g.DrawImage(modelIcon, 0, (modelIconWithName.Height / 2f) - (modelIcon.Height / 2f), modelIcon.Width, modelIcon.Height);
                            SizeF modelNameSize = g.MeasureString(modelName, Font);
                            RectangleF modelNameDrawSpace = new RectangleF(
                                modelIcon.Width,
                                modelIconWithName.Height / 2f - modelNameSize.Height / 2f,
                                modelIconWithName.Width - modelIcon.Width,
                                modelNameSize.Height);
                            g.DrawString(modelName, Font, Brushes.White, modelNameDrawSpace);

                            // Dictionary.Add throws on a duplicate key, so every concrete Patch
                            // type with an icon must have a distinct Name.
                            m_dicPatchModelLogos.Add(p.Name, modelIconWithName);
                            maxLogoWidth = Math.Max(modelIconWithName.Width, maxLogoWidth);
                        }
                    }
                }
            }

            EvenlyColumnWidth(maxLogoWidth + 6);//This padding number is set by what looks right.
        }

        /// <summary>
        /// Gives column 0 the logo width and splits the rest of the grid width evenly over the
        /// other columns. Column 1 gets the pixels lost to integer truncation, so the columns fill
        /// the grid exactly. Example: a grid 882 wide with a logo width of 100 leaves 782; five
        /// columns get 156 each (780 in all), and column 1 gets the 2 leftover pixels, making it
        /// 158.
        /// </summary>
        void EvenlyColumnWidth(int maxLogoWidth)
        {
            m_dgvPatchInfomations.Columns[0].Width = maxLogoWidth;

            int restWidth = m_dgvPatchInfomations.Width - maxLogoWidth;
            int totalColumnWidth = 0;

            for (int i = 0; i < m_dgvPatchInfomations.Columns.Count; i++)
            {
                if (i != 0)
                {//First column is for model icon, so don't change. 
                    m_dgvPatchInfomations.Columns[i].Width = (int)((float)restWidth / (float)(m_dgvPatchInfomations.Columns.Count - 1));
                }
                totalColumnWidth += m_dgvPatchInfomations.Columns[i].Width;
            }
            //Set remain pixel length to the patch name column. (round-off count at integer rounding process)
            m_dgvPatchInfomations.Columns[1].Width += m_dgvPatchInfomations.Width - totalColumnWidth;
        }


        /// <summary>
        /// Both overloads create the patch with its type's parameterless constructor and read the
        /// file as Patch.LoadingSource.BinaryExport. An object that is not a Patch, or a failed
        /// Read, raises a plain Exception, so neither overload returns null. This one takes the
        /// type from the file through XmlUtils.GetPatchType.
        /// </summary>
        Patch GetPatch(string patchFilePath)
        {
            Patch patch = (Activator.CreateInstance(XmlUtils.GetPatchType(patchFilePath)) as Patch);
            if (patch == null || !patch.Read(null, patchFilePath, Patch.LoadingSource.BinaryExport))
                throw new Exception();
            return patch;
        }

        /// <summary>
        /// Same as the overload above, but the caller supplies the type, as GetRowData does from
        /// its dictionary values.
        /// </summary>
        Patch GetPatch(string patchPath, Type patchType)
        {
            Patch patch = (Activator.CreateInstance(patchType) as Patch);
            if (patch == null || !patch.Read(null, patchPath, Patch.LoadingSource.BinaryExport))
                throw new Exception();
            return patch;
        }


        /// <summary>
        /// Top-centres the icon and name cells, and pads image cells by 3 px and all other cells by
        /// 4 px.
        /// </summary>
        void SetCellStyles(DataGridViewRow row)
        {
            row.Cells[0].Style.Alignment = DataGridViewContentAlignment.TopCenter;
            row.Cells[1].Style.Alignment = DataGridViewContentAlignment.TopCenter;

            foreach (DataGridViewCell cell in row.Cells)
            {
                cell.Style.Padding = (cell is DataGridViewImageCell) ? new Padding(3) : new Padding(4);
            }
        }



        /// <summary>
        /// Joins the items with Environment.NewLine and trims the trailing separator; an empty list
        /// gives an empty string. Example: ["A","B"] builds "A⏎B⏎" and returns "A⏎B".
        /// </summary>
        string GetMultiLinesText(List<string> source)
        {
            string multiLines = string.Empty;

            source.ForEach(item => multiLines += item + Environment.NewLine);

            if (multiLines.Length != 0)
            {
                multiLines = multiLines.Remove(multiLines.LastIndexOf(Environment.NewLine));
            }

            return multiLines;
        }

        /// <summary>
        /// Yields one tuple per entry: file name, full path, patch and row values. A null value
        /// marks a file of unknown type and yields error row values with a null patch; any other
        /// value must be a Type and is read through GetPatch. As an iterator, nothing is read until
        /// the caller enumerates, and an exception from GetPatch ends the enumeration at that
        /// entry.
        /// </summary>
        IEnumerable<Tuple<string, string, Patch, object[]>> GetRowData(Dictionary<string, object> dicPathPatchType)
        {
            foreach (KeyValuePair<string, object> pair in dicPathPatchType)
            {
                Tuple<string, string, Patch, object[]> tuple = null;

                if (pair.Value != null)
                {
                    Patch patch = GetPatch(pair.Key, (Type)pair.Value);
                    if (patch != null)
                    {
                        tuple = new Tuple<string, string, Patch, object[]>(Path.GetFileName(pair.Key), pair.Key, patch, GetRowValues(pair.Key, patch));
                    }
                }
                else
                {
                    tuple = new Tuple<string, string, Patch, object[]>(Path.GetFileName(pair.Key), pair.Key, null, GetRowValuesForError(pair.Key));
                }

                yield return tuple;
            }
        }

        /// <summary>
        /// Builds one value per grid column, in column order: logo, name without extension, the
        /// multi-line curve, metaparameter and Activated event names, then the memory cost. A cost
        /// of 0, or a NotImplementedException from CalculateCost, shows "N/A".
        /// </summary>
        object[] GetRowValues(string fileName, Patch patch)
        {
            List<object> rowValues = new List<object>();
            rowValues.Add(m_dicPatchModelLogos[patch.Name]);
            rowValues.Add(Path.GetFileNameWithoutExtension(fileName));
            
            rowValues.Add(GetMultiLinesText(patch.AutomationCurve_GetNames()));
            rowValues.Add(GetMultiLinesText(patch.MetaParameter_GetNames()));
            rowValues.Add(GetMultiLinesText(patch.Event_GetNames(Patch.EventType.Activated)));

            try
            {
                // For modular patches the CalledCalculateCostByBankEditForm flag is set just
                // before CalculateCost and reset right after it.
                if (patch is GameSynth.Data.Patches.Modular.ModularPatch)
                {
                    GameSynth.Data.Patches.Modular.ModularPatch modular = (patch as GameSynth.Data.Patches.Modular.ModularPatch);
                    modular.CalledCalculateCostByBankEditForm = true;
                }

                uint memoryCost = patch.CalculateCost().ModelDataSize;
                if (memoryCost != 0)
                {
                    rowValues.Add(memoryCost.ToString() + " bytes");
                }
                else
                {
                    rowValues.Add("N/A");
                }

                if (patch is GameSynth.Data.Patches.Modular.ModularPatch)
                {
                    GameSynth.Data.Patches.Modular.ModularPatch modular = (patch as GameSynth.Data.Patches.Modular.ModularPatch);
                    modular.CalledCalculateCostByBankEditForm = false;
                }
            }
            catch (NotImplementedException)
            {
                rowValues.Add("N/A");
            }

            return rowValues.ToArray();
        }

        /// <summary>
        /// Values for an unreadable file: the error icon, the file name and "N/A" for the four
        /// remaining columns, so the row still has one value per column.
        /// </summary>
        object[] GetRowValuesForError(string fileName)
        {
            return new List<object>()
            {
                GameSynth.Properties.Resources.GS_BE_ModelIcon_Error,
                Path.GetFileNameWithoutExtension(fileName),
                "N/A","N/A","N/A","N/A"
            }.ToArray();
        }

        #endregion

        #region Methods for action events

        /// <summary>
        /// Starts with a new Bank and shows its default name; OnShown or a later load may replace
        /// both.
        /// </summary>
        void InitializeBank()
        {
            m_bank = new Bank();
            m_txtBankName.Text = m_bank.Name;
        }

        /// <summary>
        /// Clearing goes through the Clear button's click, reusing its handler, before Read fills
        /// m_bank. Rows are added with updateBank false. Patches is then filled only from
        /// dictionary entries whose path the bank lists, while PatchFilePaths stays as read from
        /// the file.
        /// </summary>
        void LoadBank(string bankFilePath)
        {

            m_btnClear.PerformClick();


            m_bank.Read(bankFilePath);
            AddRows(m_bank.PatchFilePaths, false);

            m_txtBankName.Text = m_bank.Name;


            foreach (KeyValuePair<DataGridViewRow, PatchData> data in
                m_dicPatchData)
            {
                // The dictionary can also hold entries the bank does not list, so only matching
                // paths become bank patches.
                if (m_bank.PatchFilePaths.Contains(data.Value.FileLocation))
                {
                    m_bank.Patches.Add(data.Value.Patch);
                }
            }

            UpdatePatchCountAndTotalUsageMemory();

            // Stores the folder and path, as a save does, so the next dialog and the next instance
            // use them.
            m_s_strLastBankLocation = Path.GetDirectoryName(bankFilePath);
            m_s_strPreviousBank = bankFilePath;
        }

        /// <summary>
        /// Runs a BankPatchReadWorker inside a modal ProgressForm, giving it the paths, grid,
        /// logos, current row dictionary, the updateBank flag and the bank. Afterwards the
        /// dictionary is replaced by the worker's RowPatchData, and only rows from it that are not
        /// already in the grid are added, so earlier rows are not added twice.
        /// </summary>
        void AddRows(List<string> patchFilePaths, bool updateBank)
        {
            m_dgvPatchInfomations.BeginUpdate(true);

            List<DataGridViewRow> lstRowsToAdd;
            using (ProgressForm pf = new ProgressForm())
            {
                BankPatchReadParameters parameters = new BankPatchReadParameters(patchFilePaths,m_dgvPatchInfomations,
                    m_dicPatchModelLogos,m_dicPatchData, updateBank, m_bank);
                pf.Caption = "Adding...";
                pf.Reports = new List<string>() { "File name"};
                pf.DisplayTime = true;
                pf.WorkerObject = new BankPatchReadWorker(parameters);
                // For five paths or fewer the progress window is fully transparent, so short adds
                // show no visible dialog, though it still runs modally.
                if (patchFilePaths.Count <= 5)
                {
                    pf.Opacity = 0;
                }
                pf.ShowDialog(this);
                m_dicPatchData = parameters.RowPatchData;
            }

            lstRowsToAdd = m_dicPatchData.Keys.ToList();
            // Matching is by row instance, so a row counts as present only if that same object is
            // already in the grid.
            foreach (DataGridViewRow atRow in m_dgvPatchInfomations.Rows)
            {
                if (lstRowsToAdd.Contains(atRow))
                {
                    lstRowsToAdd.Remove(atRow);
                }
            }
            m_dgvPatchInfomations.Rows.AddRange(lstRowsToAdd.ToArray());
            // The rows are sized here as the grid's AutoSizeRowsMode says: Mono's grid does not size
            // added rows itself, and the worker measures them off the grid, which leaves them 3 px.
            m_dgvPatchInfomations.AutoResizeRows();
            m_dgvPatchInfomations.EndUpdate();
        }

        #endregion

        #region Etc.

        /// <summary>
        /// Draws the neutral sort icon in the rightmost 20 px of an unsorted column's header, but
        /// only when the room left beside the header content is larger than the header height.
        /// Example: a 158 px header with 100 px of content and a height of 21 leaves 58, which is
        /// more than 21, so the icon is drawn.
        /// </summary>
        void DrawNoneSortGlyph(Graphics g, int columnIndex)
        {
            DataGridViewColumnHeaderCell cell = m_dgvPatchInfomations.Columns[columnIndex].HeaderCell;

            Rectangle rectBounds =
                m_dgvPatchInfomations.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);

            int boundWidth = rectBounds.Width;
            rectBounds.X = rectBounds.Right - 20;
            rectBounds.Width = 20;

            if (cell.SortGlyphDirection == SortOrder.None)
            {
                if (boundWidth - cell.ContentBounds.Width > rectBounds.Height)
                {
                    g.DrawImage(Properties.Resources.GS_BE_SortGlyph_None, rectBounds);
                }
            }
        }

        /// <summary>
        /// This function does the work for LoadBank, and warns when some patches of the bank could not be read.
        /// </summary>
        void LoadBankWrapper(string bankFilePath)
        {
            // Reset first so a value left over from an earlier load cannot trigger the warning.
            m_bFailedReadPatch = false;

            LoadBank(bankFilePath);

            if (m_bFailedReadPatch)
            {
                GameSynthMessageBox.Show(this, "Could not load some of the patches referenced by this bank. They may have been deleted, moved or renamed.", "Warning", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);
                m_bFailedReadPatch = false;
            }
        }

        /// <summary>
        /// Add current is off when there is no global patch, or when the global patch is modular
        /// with no module instances; any other patch enables it.
        /// </summary>
        void SetAddCurrentEnabled()
        {
            bool enabled = true;

            if (Globals.Patch == null)
            {
                enabled = false;
            }
            else if (Globals.Patch is GameSynth.Data.Patches.Modular.ModularPatch)
            {
                if (((GameSynth.Data.Patches.Modular.ModularPatch)Globals.Patch).ModuleInstances.Count == 0)
                {
                    enabled = false;
                }
            }

            m_btnAddCurrent.Enabled = enabled;
        }

        /// <summary>
        /// Compares each cached LastModifiedTime with the file's UTC last write time and passes
        /// every changed path to AddRows with updateBank true. A missing file reports a fixed
        /// default time rather than throwing, so it counts as changed too. The grid rows are
        /// cleared afterwards; OnShown then adds the dictionary's rows right after this call.
        /// </summary>
        void UpdatePatchCacheDataByLastModifiedTime()
        {
            List<string> addPath = new List<string>();
            foreach(PatchData pd in m_dicPatchData.Values)
            {
                if (!pd.LastModifiedTime.Equals(File.GetLastWriteTimeUtc(pd.FileLocation)))
                {
                    addPath.Add(pd.FileLocation);
                }
            }

            if (addPath.Count != 0)
            {
                AddRows(addPath, true);
                m_dgvPatchInfomations.Rows.Clear();
            }
        }
        #endregion

    }
}
