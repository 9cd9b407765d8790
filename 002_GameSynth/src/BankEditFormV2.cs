/*
 * Manages a bank, which is a list of patch files, in a grid with one row per patch. Each row
 * object is also the key to its PatchData in m_dicPatchData, and the patch and file path are
 * mirrored into m_bank's Patches and PatchFilePaths lists. Add, remove, clear, load, drag-drop and
 * the save-time cache reload all change these three stores together. File reading goes through
 * AddRows, which hands the paths, grid and dictionaries to BankPatchReadWorker inside a
 * ProgressForm. Static fields keep the last bank path and the row cache between form instances, so
 * reopening the form restores the previous list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using GameSynth.Controls;
using GameSynth.Controls.ModelSettingItem;
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;
using GameSynth.Properties;
using GameSynth.Workers;

namespace GameSynth
{
    public partial class BankEditFormV2 : GameSynthFormBase
    {
        #region Delegate

        /// <summary>
        /// Signature for events that pass the raising form, so a handler can act on it while it is
        /// still open.
        /// </summary>
        public delegate void BankEditFormV2EventHandler(BankEditFormV2 sender);

        #endregion

        #region Property

        /// <summary>
        /// Raised by the add-current button when the current patch has no file path yet. A handler
        /// is expected to save it. With no subscriber, the click throws ArgumentNullException.
        /// </summary>
        public event BankEditFormV2EventHandler SavePatchNeeded;

        /// <summary>
        /// File path of the patch the user double-clicked. It is set just before the form closes
        /// with DialogResult.OK, so the caller reads it after ShowDialog returns.
        /// </summary>
        public string OpenTargetPatch { get; private set; }

        /// <summary>
        /// Fixed caption text for a save prompt about the unsaved current patch.
        /// </summary>
        public string SaveAsTitle
        {
            get { return "The current patch has not been saved yet."; }
        }

        #endregion

        /// <summary>
        /// Static, so it is shared by every instance of this form. It holds the folder of the last
        /// loaded or saved bank and is used as the open/save dialog start folder; an empty string
        /// means fall back to Globals.Settings.BankPath.
        /// </summary>
        private static string m_s_strLastBankLocation = string.Empty;
        private static string m_s_strLastBinaryLocation = string.Empty;

        /// <summary>
        /// Full path of the last bank loaded or saved. OnShown re-reads it into a fresh form when
        /// no bank path was passed to the constructor.
        /// </summary>
        private static string m_s_strPreviousBank = string.Empty;
        /// <summary>
        /// Row cache handed from a closing form to the next one. OnClosed stores the instance
        /// dictionary here, and OnShown takes it back and re-adds its row objects to the new grid.
        /// </summary>
        private static Dictionary<DataGridViewRow, PatchData> m_s_dicPatchData = null;

        /// <summary>
        /// Maps each grid row instance to its loaded PatchData. Lookups depend on row identity, so
        /// the same row objects must be the ones placed in the grid.
        /// </summary>
        private Dictionary<DataGridViewRow, PatchData> m_dicPatchData;
        /// <summary>
        /// Combined icon-plus-name bitmaps keyed by a model's Patch.Name. They are built once in
        /// OnLoad and used for the Model column values.
        /// </summary>
        private Dictionary<string, Image> m_dicPatchModelLogos;

        private Bank m_bank;

        /// <summary>
        /// Cleared before and after each wrapped bank load. A true value after LoadBank triggers
        /// the missing-patches warning.
        /// </summary>
        private bool m_bFailedReadPatch;
        /// <summary>
        /// Null means no bank is opened automatically. It is readonly, so it can only be set
        /// through the second constructor.
        /// </summary>
        private readonly string m_strPreOpenBankFilePath;

        #region Constructor

        public BankEditFormV2()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chains to the default constructor first, so the controls exist before the path is
        /// stored. The bank itself is loaded later, in OnShown.
        /// </summary>
        public BankEditFormV2(string preOpenBankFilePath)
            : this()
        {
            this.m_strPreOpenBankFilePath = preOpenBankFilePath;
        }

        #endregion

        #region override

        /// <summary>
        /// Setup order matters. The grid handlers are wired and the dictionary, logos and bank are
        /// created before UpdatePatchCountAndTotalUsageMemory runs, because that method sums
        /// m_dicPatchData and OnShown relies on m_bank already existing.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.SetupDataGridView();
            this.SetupTextBox();
            this.SetupButtons();
            this.SetupPlatformComboBox();

            // Created here rather than in the constructor, so each load starts with an empty
            // cache. OnShown may later replace it with the static cache.
            this.m_dicPatchData = new Dictionary<DataGridViewRow, PatchData>();
            this.InitializePatchModelLogoDictionary();
            this.InitializeBank();
            this.UpdatePatchCountAndTotalUsageMemory();
            // Nothing is selected yet, so the selection total starts at zero. RowStateChanged
            // keeps it current afterwards.
            this.m_lblValueSelectedPatchesMemory.Text = "0 bytes";

            base.OnLoad(e);
        }

        /// <summary>
        /// The text box and the grid are both borderless, so the form draws a one-pixel frame
        /// around each.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Text Box
            Rectangle textBoxBounds = this.m_txtBankName.Bounds;
            // Moving the origin up-left by one and widening by one makes DrawRectangle's outline
            // sit just outside the control on all four sides. For bounds (154,9,150,15), the
            // outline spans x 153..304 and y 8..24.
            textBoxBounds.X--;
            textBoxBounds.Y--;
            textBoxBounds.Width++;
            textBoxBounds.Height++;

            using (Pen pen = new Pen(Colors.COLOR_TEXT_BOX_FRAME))
            {
                e.Graphics.DrawRectangle(pen, textBoxBounds);
            }

            // Patch informations
            textBoxBounds = this.m_dgvPatchInfomations.Bounds;
            textBoxBounds.X--;
            textBoxBounds.Y--;
            textBoxBounds.Width++;
            textBoxBounds.Height++;

            e.Graphics.DrawRectangle(Pens.Black, textBoxBounds);

            base.OnPaint(e);
        }

        /// <summary>
        /// Hands this instance's row cache to the static field so the next BankEditFormV2 can show
        /// the same patches without reading them again.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            BankEditFormV2.m_s_dicPatchData = this.m_dicPatchData;
            base.OnClosed(e);
        }

        /// <summary>
        /// Runs after OnLoad, once the window is visible, so a progress dialog can be owned by it.
        /// A constructor-supplied bank path wins; otherwise the previous bank name and the cached
        /// rows are restored.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (this.m_strPreOpenBankFilePath != null)
            {
                this.LoadBankWrapper(this.m_strPreOpenBankFilePath);
            }
            else
            {
                // Only the bank file's name is taken from the previous bank here. The patch list
                // comes from the row cache below, not from the bank file's paths.
                if (BankEditFormV2.m_s_strPreviousBank != null && BankEditFormV2.m_s_strPreviousBank != string.Empty && File.Exists(BankEditFormV2.m_s_strPreviousBank))
                {
                    this.m_bank.Read(BankEditFormV2.m_s_strPreviousBank);
                    this.m_txtBankName.Text = this.m_bank.Name;
                }

                if (BankEditFormV2.m_s_dicPatchData != null && BankEditFormV2.m_s_dicPatchData.Count != 0)
                {
                    this.m_dicPatchData = BankEditFormV2.m_s_dicPatchData;
                    // Re-reads any cached patch whose file changed on disk before its row is
                    // shown.
                    this.UpdatePatchCacheDataByLastModifiedTime();
                    this.m_dgvPatchInfomations.BeginUpdate(false);
                    // Adds the cached row objects themselves, so they stay valid keys of
                    // m_dicPatchData.
                    this.m_dgvPatchInfomations.Rows.AddRange(this.m_dicPatchData.Select((pair) => { return pair.Key; }).ToArray());
                    this.m_dgvPatchInfomations.EndUpdate();

                    // Rebuilds the bank's two lists from the cache so the bank, grid and
                    // dictionary hold the same patches in the same order.
                    this.m_bank.Patches.Clear();
                    this.m_bank.PatchFilePaths.Clear();
                    foreach (KeyValuePair<DataGridViewRow, PatchData> value in this.m_dicPatchData)
                    {
                        this.m_bank.Patches.Add(value.Value.Patch);
                        this.m_bank.PatchFilePaths.Add(value.Value.FileLocation);
                    }

                    this.UpdatePatchCountAndTotalUsageMemory();
                }
            }

            base.OnShown(e);
        }

        #endregion

        #region Events

        /// <summary>
        /// Column 1 is the patch-name column, and RowIndex -1 is the header row. Only a
        /// double-click on a data cell there selects the patch to open and closes the form.
        /// </summary>
        private void m_dgvPatchInfomations_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1 && e.RowIndex != -1)
            {
                this.OpenTargetPatch = this.m_dicPatchData[this.m_dgvPatchInfomations.Rows[e.RowIndex]].FileLocation;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void m_dgvPatchInfomations_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Gives a hand cursor over exactly the cells that CellDoubleClick acts on.
            this.m_dgvPatchInfomations.Cursor = (e.ColumnIndex == 1 && e.RowIndex != -1) ? Cursors.Hand : Cursors.Default;
        }

        private void m_dgvPatchInfomations_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            this.m_dgvPatchInfomations.Cursor = Cursors.Default;
        }
        
        /// <summary>
        /// Accepts a drop when at least one dragged path contains ".gspatch" anywhere in it. This
        /// is a substring test, not an extension check. Drags that are not file drops leave Effect
        /// untouched.
        /// </summary>
        private void m_dgvPatchInfomations_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] items = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (items != null)
                {
                    if (items.ToList().Exists((d) => { return d.Contains(".gspatch"); }))
                    {
                        e.Effect = DragDropEffects.Move;
                        return;
                    }
                }

                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Uses the same ".gspatch" substring filter as DragEnter, then reads the matching files
        /// into new rows and updates the bank.
        /// </summary>
        private void m_dgvPatchInfomations_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] items = e.Data.GetData(DataFormats.FileDrop) as string[];
                this.AddRows(items.Where((d) => { return d.Contains(".gspatch"); }).ToList(), true);
                this.UpdatePatchCountAndTotalUsageMemory();
            }
        }

        /// <summary>
        /// Only the Model and Memory cost columns are compared by cell Tag; for any other column
        /// Handled stays false and the grid uses its default comparison. Model compares the Tag's
        /// string form, and Memory cost treats the Tag as a byte count.
        /// </summary>
        private void m_dgvPatchInfomations_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            DataGridViewCell cell1 = this.m_dgvPatchInfomations.Rows[e.RowIndex1].Cells[e.Column.Name];
            DataGridViewCell cell2 = this.m_dgvPatchInfomations.Rows[e.RowIndex2].Cells[e.Column.Name];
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
        /// Draws a neutral sort arrow on the header of columns 0, 1 and 5, the ones the grid can
        /// sort, while they are not sorted.
        /// </summary>
        private void m_dgvPatchInfomations_Paint(object sender, PaintEventArgs e)
        {
            this.DrawNoneSortGlyph(e.Graphics, 0);
            this.DrawNoneSortGlyph(e.Graphics, 1);
            this.DrawNoneSortGlyph(e.Graphics, 5);
        }

        /// <summary>
        /// Replaces the stored logo image with the patch's model icon and a freshly created model's
        /// name, centred as one block. Any exception before Handled is set leaves Handled false, so
        /// the grid paints the cell itself.
        /// </summary>
        private void m_dgvPatchInfomations_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 0 && e.RowIndex >= 0)
                {
                    // Background is painted first with the row's selection state, so the selection
                    // highlight still shows under the custom content.
                    e.PaintBackground(e.CellBounds, ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected));

                    if (this.m_dicPatchData.ContainsKey(this.m_dgvPatchInfomations.Rows[e.RowIndex]))
                    {
                        PatchData pd = this.m_dicPatchData[this.m_dgvPatchInfomations.Rows[e.RowIndex]];

                        Image image = pd.Patch.ModelIcon;
                        // The name comes from a new instance of the patch's runtime type, which
                        // gives the model's default name for that type.
                        string modelName = ((Patch)Activator.CreateInstance(pd.Patch.GetType())).Name;

                        int contentWidth = image.Width + TextRenderer.MeasureText(modelName, this.m_dgvPatchInfomations.Font).Width;
                        // Centres the icon and text as one block. For a cell at X=0 with width
                        // 100, a 16-pixel icon and 40-pixel text give a block width of 56, so
                        // drawing starts at 0 + 50 - 28 = 22.
                        int contentX = e.CellBounds.X + (e.CellBounds.Width / 2) - (contentWidth / 2);
                        int contentY = e.CellBounds.Y + 2;

                        e.Graphics.DrawImage(image, contentX, contentY, image.Width, image.Height);
                        contentX += image.Width;
                        contentY += 3; //To adjust to centering of the highest cell label
                        Rectangle textRect = new Rectangle(contentX, contentY, e.CellBounds.Width - (contentX + 6), e.CellBounds.Height - (e.CellBounds.Y - contentY));

                        TextRenderer.DrawText(e.Graphics, modelName, this.m_dgvPatchInfomations.Font, textRect, e.CellStyle.ForeColor, TextFormatFlags.Default);

                        e.Handled = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Recomputes the selected-patch memory from scratch on every row state change by summing
        /// ModelDataSize over the selected rows found in the dictionary. Rows without an entry add
        /// nothing.
        /// </summary>
        private void m_dgvPatchInfomations_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            uint size = 0;

            foreach (DataGridViewRow row in this.m_dgvPatchInfomations.SelectedRows)
            {
                if (this.m_dicPatchData.ContainsKey(row))
                {
                    size += this.m_dicPatchData[row].PatchCost.ModelDataSize;
                }
            }

            this.m_lblValueSelectedPatchesMemory.Text = size.ToString() + " bytes";
        }

        /// <summary>
        /// Lets the user pick several .gspatch files and adds them with updateBank true. The dialog
        /// starts in MainForm's last patch folder, or in the settings path when that is empty.
        /// </summary>
        private void m_btnAddFiles_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "GameSynth patch file (*.gspatch)|*.gspatch";
                ofd.FilterIndex = 0;
                ofd.Title = "Add a patch to bank";
                ofd.CheckFileExists = true;
                ofd.Multiselect = true;

                if (MainForm.m_s_lastPatchFolder != string.Empty)
                {
                    ofd.InitialDirectory = MainForm.m_s_lastPatchFolder;
                }
                else
                {
                    ofd.InitialDirectory = Globals.Settings.PatchPath;
                }

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    // Remembers the folder of the first chosen file, which MainForm shares, so the
                    // next dialog in either window opens there.
                    MainForm.m_s_lastPatchFolder = Path.GetDirectoryName(ofd.FileNames.First());
                    this.AddRows(ofd.FileNames.ToList(), true);
                }

                // Runs even when the dialog is cancelled, which re-enables or disables the buttons
                // for the current row count.
                this.UpdatePatchCountAndTotalUsageMemory();
            }
        }

        /// <summary>
        /// Adds the patch open in the main window. If it has never been saved, the save handler
        /// runs first.
        /// </summary>
        private void m_btnAddCurrent_Click(object sender, EventArgs e)
        {
            if (Globals.Patch.Path == string.Empty)
            {
                if (this.SavePatchNeeded != null)
                {
                    this.SavePatchNeeded(this);
                }
                else
                {
                    throw new ArgumentNullException();
                }

                // The handler may not have saved the patch, for example if the user cancelled, so
                // the path is checked again and nothing is added while it is still empty.
                if (Globals.Patch.Path == string.Empty)
                {
                    return;
                }
            }

            this.AddRows(new List<string>() { Globals.Patch.Path }, true);
            this.UpdatePatchCountAndTotalUsageMemory();
        }

        /// <summary>
        /// Empties the grid, the row cache and both bank lists together so they stay in step.
        /// LoadBank also relies on this via PerformClick before reading a bank.
        /// </summary>
        private void m_btnClear_Click(object sender, EventArgs e)
        {
            this.m_dgvPatchInfomations.Rows.Clear();
            this.m_dicPatchData.Clear();

            this.m_bank.Patches.Clear();
            this.m_bank.PatchFilePaths.Clear();

            this.UpdatePatchCountAndTotalUsageMemory();

            // Only checks that a current patch exists. SetAddCurrentEnabled also disables the
            // button for a modular patch with no modules.
            this.m_btnAddCurrent.Enabled = Globals.Patch != null;
        }

        /// <summary>
        /// For each selected row, removes the row from the grid, its patch and path from the bank,
        /// and finally its dictionary entry. The entry goes last because the bank removals look the
        /// row up in it.
        /// </summary>
        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.m_dgvPatchInfomations.SelectedRows)
            {
                this.m_dgvPatchInfomations.Rows.Remove(row);
                this.m_bank.Patches.Remove(this.m_dicPatchData[row].Patch);
                this.m_bank.PatchFilePaths.Remove(this.m_dicPatchData[row].FileLocation);
                this.m_dicPatchData.Remove(row);
            }

            this.UpdatePatchCountAndTotalUsageMemory();
        }

        /// <summary>
        /// Picks one .gsbank file and loads it through LoadBankWrapper, so missing patches produce
        /// the warning.
        /// </summary>
        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "GameSynth bank files (*.gsbank)|*.gsbank";
                ofd.FilterIndex = 0;
                ofd.Title = "Load a GameSynth bank file";
                ofd.CheckFileExists = true;
                ofd.Multiselect = false;

                if (m_s_strLastBankLocation != string.Empty)
                {
                    ofd.InitialDirectory = m_s_strLastBankLocation;
                }
                else
                {
                    ofd.InitialDirectory = Globals.Settings.BankPath;
                }

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    this.LoadBankWrapper(ofd.FileName);
                }
            }
        }

        /// <summary>
        /// Refuses to save an empty bank. Otherwise it writes m_bank to the chosen file, suggesting
        /// the current bank name as the file name.
        /// </summary>
        private void m_btnSave_Click(object sender, EventArgs e)
        {
            if (this.m_bank.PatchFilePaths.Count == 0)
            {
                GameSynthMessageBox.Show("There is nothing to save. You must add patches to the bank first.", "Unable to save", 
                    GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return;
            }

            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "GameSynth bank files (*.gsbank)|*.gsbank";
                sfd.FilterIndex = 0; 
                sfd.Title = "Save a GameSynth bank file";
                sfd.FileName = this.m_txtBankName.Text;

                if (m_s_strLastBankLocation != string.Empty)
                {
                    sfd.InitialDirectory = m_s_strLastBankLocation;
                }
                else
                {
                    sfd.InitialDirectory = Globals.Settings.BankPath;
                }

                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    // The bank's name is the chosen file name without its extension, and the bank
                    // records its own path before Write.
                    this.m_bank.Name = Path.GetFileNameWithoutExtension(sfd.FileName);
                    this.m_bank.Path = sfd.FileName;
                    this.m_bank.Write(sfd.FileName);
                    this.m_txtBankName.Text = Path.GetFileNameWithoutExtension(sfd.FileName);
                    m_s_strLastBankLocation = Path.GetDirectoryName(sfd.FileName);
                    // Records the saved file so the next form instance reopens it in OnShown.
                    BankEditFormV2.m_s_strPreviousBank = sfd.FileName;
                }
            }
        }

        /// <summary>
        /// Export only shows a message here; it writes no file.
        /// </summary>
        private void m_btnExport_Click(object sender, EventArgs e)
        {
            GameSynthMessageBox.Show(this, "The GameSynth run-time engine must be installed to export to binary.", "Unable to export",
                GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
        }
        
        /// <summary>
        /// Edits model settings shared by the selected patches. The selection must hold patches of
        /// a single model type that all loaded from disk. The first selected patch supplies the
        /// settings form, and the accepted values are written into every selected patch file.
        /// </summary>
        private void m_btnModelSettings_Click(object sender, EventArgs e)
        {
            List<Type> listModelType = new List<Type>();
            foreach (DataGridViewRow row in this.m_dgvPatchInfomations.SelectedRows)
            {
                if (this.m_dicPatchData[row].Patch == null)
                {
                    GameSynthMessageBox.Show(this, "One or more of the selected patches could not be found on disk.", "Unable to edit", 
                        GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                    return;
                }
                else if (this.m_dicPatchData.ContainsKey(row))
                {
                    if (this.m_dicPatchData[row].Patch != null)
                    {
                        if (!listModelType.Contains(this.m_dicPatchData[row].Patch.GetType()))
                        {
                            listModelType.Add(this.m_dicPatchData[row].Patch.GetType());
                        }
                    }
                }
            }

            // Two or more distinct patch types mean the parameter sets differ, so one settings
            // form cannot cover them.
            if (listModelType.Count >= 2)
            {
                GameSynthMessageBox.Show(this, "The selected patches have different model settings.", "Cannot edit settings",
                    GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                return;
            }

            // Placed after the type checks; with no selection the loop above found nothing, so the
            // method just returns.
            if (this.m_dgvPatchInfomations.SelectedRows.Count == 0)
            {
                return;
            }

            Patch selectedPatch = this.m_dicPatchData[this.m_dgvPatchInfomations.SelectedRows[0]].Patch;
            // A zero parameter count means the model has no settings to edit.
            if (selectedPatch.AlgoParameter_GetNumber() == 0)
            {
                GameSynthMessageBox.Show(this, "There are no model settings available for this patch.", "No settings", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return;
            }

            using (BankModelSettingsForm bankModelSettingForm = new BankModelSettingsForm(selectedPatch))
            {
                if (bankModelSettingForm.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (DataGridViewRow item in this.m_dgvPatchInfomations.SelectedRows)
                    {
                        if (!this.m_dicPatchData.ContainsKey(item))
                        {
                            continue;
                        }
                        else
                        {
                            selectedPatch = this.m_dicPatchData[item].Patch;
                            // Each value is matched to a patch parameter by key through
                            // AlgoParameter_GetIndex, then written back to the patch file at its
                            // own path.
                            foreach (var v in bankModelSettingForm.ModelSettingParameterValues)
                            {
                                selectedPatch.AlgoParameter_SetValue(selectedPatch.AlgoParameter_GetIndex(v.Key), v.Value);
                            }

                            selectedPatch.Write(selectedPatch.Path);

                            // When an edited file is the patch open in the main window, its
                            // on-screen setting controls are updated to the same values.
                            if (Globals.Patch != null && selectedPatch.Path == Globals.Patch.Path)
                            {
                                this.SetModelSettingValueToCurrentPatch(bankModelSettingForm.ModelSettingParameterValues);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Sets the header and cell borders to show only right and bottom edges, clears any rows,
        /// and attaches every grid event handler. Handlers are attached here rather than in the
        /// designer, so it must run once before the grid is used.
        /// </summary>
        private void SetupDataGridView()
        {
            this.m_dgvPatchInfomations.OneRowScrolling = true;
            this.m_dgvPatchInfomations.AdvancedColumnHeadersBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
            this.m_dgvPatchInfomations.AdvancedColumnHeadersBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
            this.m_dgvPatchInfomations.AdvancedColumnHeadersBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.Single;
            this.m_dgvPatchInfomations.AdvancedColumnHeadersBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Single;
            this.m_dgvPatchInfomations.AdvancedCellBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
            this.m_dgvPatchInfomations.AdvancedCellBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
            this.m_dgvPatchInfomations.AdvancedCellBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.Single;
            this.m_dgvPatchInfomations.AdvancedCellBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Single;
            this.m_dgvPatchInfomations.Rows.Clear();

            this.m_dgvPatchInfomations.CellDoubleClick += new DataGridViewCellEventHandler(this.m_dgvPatchInfomations_CellDoubleClick);
            this.m_dgvPatchInfomations.CellMouseEnter += new DataGridViewCellEventHandler(this.m_dgvPatchInfomations_CellMouseEnter);
            this.m_dgvPatchInfomations.CellMouseLeave += new DataGridViewCellEventHandler(this.m_dgvPatchInfomations_CellMouseLeave);
            this.m_dgvPatchInfomations.CellPainting += new DataGridViewCellPaintingEventHandler(this.m_dgvPatchInfomations_CellPainting);
            this.m_dgvPatchInfomations.DragEnter += new DragEventHandler(this.m_dgvPatchInfomations_DragEnter);
            this.m_dgvPatchInfomations.DragDrop += new DragEventHandler(this.m_dgvPatchInfomations_DragDrop);
            this.m_dgvPatchInfomations.Paint += new PaintEventHandler(this.m_dgvPatchInfomations_Paint);
            this.m_dgvPatchInfomations.SortCompare += new DataGridViewSortCompareEventHandler(this.m_dgvPatchInfomations_SortCompare);
            this.m_dgvPatchInfomations.RowStateChanged += new DataGridViewRowStateChangedEventHandler(this.m_dgvPatchInfomations_RowStateChanged);
        }

        private void SetupTextBox()
        {
            this.m_txtBankName.BackColor = Colors.COLOR_TEXT_BOX_BACK;
        }

        private void SetupButtons()
        {
            this.m_btnAddFiles.Click += new EventHandler(this.m_btnAddFiles_Click);
            this.m_btnAddCurrent.Click += new EventHandler(this.m_btnAddCurrent_Click);
            this.m_btnClear.Click += new EventHandler(this.m_btnClear_Click);
            this.m_btnLoad.Click += new EventHandler(this.m_btnLoad_Click);
            this.m_btnRemove.Click += new EventHandler(this.m_btnRemove_Click);
            this.m_btnSave.Click += new EventHandler(this.m_btnSave_Click);
            this.m_btnExport.Click += new EventHandler(this.m_btnExport_Click);
            this.m_btnModelSettings.Click += new EventHandler(this.m_btnModelSettings_Click);
            // Evaluated once at load; later changes to the current patch are not reflected until
            // Clear runs.
            this.SetAddCurrentEnabled();
        }

        /// <summary>
        /// Fills the platform list from the platforms manager. SelectedIndex 0 requires at least
        /// one platform name.
        /// </summary>
        private void SetupPlatformComboBox()
        {
            foreach (string item in Globals.PlatformsManager.GetPlatformNames())
            {
                this.m_cmbPlatform.Items.Add(item);
            }

            this.m_cmbPlatform.SelectedIndex = 0;
        }

        /// <summary>
        /// Shows the row count, enables the row-dependent buttons only when rows exist, and shows
        /// the total ModelDataSize summed over every cached PatchData.
        /// </summary>
        private void UpdatePatchCountAndTotalUsageMemory()
        {
            this.m_lblValuePatches.Text = this.m_dgvPatchInfomations.Rows.Count.ToString();

            Button[] buttons = new Button[] { this.m_btnRemove ,this.m_btnClear, this.m_btnClear, this.m_btnModelSettings };
            foreach (Button b in buttons)
            {
                b.Enabled = (this.m_dgvPatchInfomations.Rows.Count != 0);
            }

            this.m_lblValueTotalMemory.Text = this.m_dicPatchData.Values.Sum((pd) => { return pd.PatchCost.ModelDataSize; }).ToString() + " bytes";
        }

        /// <summary>
        /// Scans the assembly that defines Patch for non-abstract types whose direct base is Patch
        /// and builds a logo for each by creating it with its parameterless constructor. Models
        /// whose ModelIcon throws NotImplementedException get no logo.
        /// </summary>
        private void InitializePatchModelLogoDictionary()
        {
            this.m_dicPatchModelLogos = new Dictionary<string, Image>();
            int maxW = 0;

            foreach (System.Reflection.Module module in Assembly.GetAssembly(typeof(Patch)).GetModules())
            {
                foreach (Type type in module.GetTypes())
                {
                    if(type.BaseType != null && !type.IsAbstract)
                    {
                        if(type.BaseType.Equals(typeof(Patch)))
                        {
                            Patch patch = (Patch)Activator.CreateInstance(type);
                            string modelName = patch.Name;
                            Size textSize = TextRenderer.MeasureText(modelName, this.Font);
                            Image modelIcon = null;
                            try
                            {
                                modelIcon = patch.ModelIcon;
                            }
                            catch (NotImplementedException)
                            {
                                continue;
                            }

                            // The logo is the icon and the name side by side, as tall as the
                            // taller of the two. A 16x16 icon with 50x14 text gives a 66x16
                            // bitmap, with both parts vertically centred.
                            Bitmap modelLogo = new Bitmap(modelIcon.Width + textSize.Width, Math.Max(modelIcon.Height, textSize.Height));
                            using (Graphics g = Graphics.FromImage(modelLogo))
                            {
                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                                g.TextContrast = 0;
                                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                                g.Clear(Color.Transparent);
                                g.DrawImage(modelIcon, 0f, (modelLogo.Height / 2.0f) - (modelIcon.Height / 2.0f), modelIcon.Width, modelIcon.Height);

                                SizeF textFrameSize = g.MeasureString(modelName, this.Font);
                                RectangleF textRect = new RectangleF(modelIcon.Width, (modelLogo.Height / 2.0f) - (textFrameSize.Height / 2.0f), modelLogo.Width - modelIcon.Width, textFrameSize.Height);
                                g.DrawString(modelName, this.Font, Brushes.White, textRect);

                                // Keyed by model name. Two models with the same name would make
                                // Add throw.
                                this.m_dicPatchModelLogos.Add(patch.Name, modelLogo);

                                maxW = Math.Max(modelLogo.Width, maxW);
                            }
                        }
                    }
                }
            }

            // Six pixels are added to the widest logo as margin for column 0.
            this.EvenlyColumnWidth(maxW + 6);
        }

        /// <summary>
        /// Sets column 0 to the logo width, splits the remaining grid width evenly over the other
        /// columns, and gives the rounding remainder to column 1. For a width of 882 and a logo
        /// width of 100, 782 / 5 gives 156 each, the total is 880, and column 1 becomes 158.
        /// </summary>
        private void EvenlyColumnWidth(int maxLogoWidth)
        {
            this.m_dgvPatchInfomations.Columns[0].Width = maxLogoWidth;
            int width = this.m_dgvPatchInfomations.Width - maxLogoWidth;
            int totalWidth = 0;

            for (int i = 0; i < this.m_dgvPatchInfomations.Columns.Count; ++i)
            {
                if (i != 0)
                {
                    this.m_dgvPatchInfomations.Columns[i].Width = (int)(width / ((float)this.m_dgvPatchInfomations.Columns.Count - 1));
                }

                totalWidth += this.m_dgvPatchInfomations.Columns[i].Width;
            }

            this.m_dgvPatchInfomations.Columns[1].Width += this.m_dgvPatchInfomations.Width - totalWidth;
        }

        /// <summary>
        /// Gets the patch type from the file through XmlUtils and reads the file into a new
        /// instance. It throws instead of returning null when the type cannot be created or Read
        /// reports failure.
        /// </summary>
        private Patch GetPatch(string patchFilePath)
        {
            Patch patch = Activator.CreateInstance(XmlUtils.GetPatchType(patchFilePath)) as Patch;
            
            if (patch == null
                || !patch.Read(null, patchFilePath, Patch.LoadingSource.BinaryExport))
            {
                throw new Exception();
            }

            return patch;
        }

        /// <summary>
        /// Same as the single-argument overload but with a known type, which skips the type lookup.
        /// </summary>
        private Patch GetPatch(string patchPath, Type patchType)
        {
            Patch patch = Activator.CreateInstance(patchType) as Patch;

            if (patch == null
                || !patch.Read(null, patchPath, Patch.LoadingSource.BinaryExport))
            {
                throw new Exception();
            }

            return patch;
        }

        private void SetCellStyles(DataGridViewRow row)
        {
            row.Cells[0].Style.Alignment = DataGridViewContentAlignment.TopCenter;
            row.Cells[1].Style.Alignment = DataGridViewContentAlignment.TopCenter;

            foreach (DataGridViewCell cell in row.Cells)
            {
                // Image cells get 3 pixels of padding and text cells get 4.
                cell.Style.Padding = (cell is DataGridViewImageCell) ? new Padding(3) : new Padding(4);
            }
        }

        /// <summary>
        /// Joins the items with newlines and drops the trailing one. ["a","b"] becomes "a" +
        /// NewLine + "b", and an empty list gives an empty string.
        /// </summary>
        private string GetMultiLinesText(List<string> source)
        {
            string text = string.Empty;
            source.ForEach((string item) =>
                {
                    text += item + Environment.NewLine;
                });
            if (text.Length != 0)
            {
                text = text.Remove(text.LastIndexOf(Environment.NewLine));
            }
            return text;
        }

        /// <summary>
        /// Builds the six cell values in column order: model logo, file name without extension,
        /// curves, metaparameters, events and memory cost. The patch's model must have a logo in
        /// m_dicPatchModelLogos, or the lookup throws.
        /// </summary>
        private object[] GetRowValues(string fileName, Patch patch)
        {
            List<object> values = new List<object>();

            values.Add(this.m_dicPatchModelLogos[patch.Name]);
            values.Add(Path.GetFileNameWithoutExtension(fileName));
            values.Add(this.GetMultiLinesText(patch.AutomationCurve_GetNames()));
            values.Add(this.GetMultiLinesText(patch.MetaParameter_GetNames()));
            values.Add(this.GetMultiLinesText(patch.Event_GetNames(Patch.EventType.All)));

            try
            {
                // The flag is set on a modular patch only for the duration of CalculateCost, so
                // that calculation can tell it was called from this form.
                ModularPatch modularPatch = patch as ModularPatch;
                if (modularPatch != null)
                {
                    modularPatch.CalledCalculateCostByBankEditForm = true;
                }
                uint patchSize = patch.CalculateCost().ModelDataSize;
                // A zero cost, or a model that throws NotImplementedException, is shown as "N/A"
                // instead of "0 bytes".
                if (patchSize != 0)
                {
                    values.Add(patchSize.ToString() + " bytes");
                }
                else
                {
                    values.Add("N/A");
                }
                if (modularPatch != null)
                {
                    modularPatch.CalledCalculateCostByBankEditForm = false;
                }
            }
            catch (NotImplementedException)
            {
                values.Add("N/A");
            }

            return values.ToArray();
        }

        /// <summary>
        /// Row values for a file that could not be read: an error icon, the file name, and "N/A"
        /// for the four remaining columns, matching the six grid columns.
        /// </summary>
        private object[] GetRowValuesForError(string fileName)
        {
            List<object> values = new List<object>();

            values.Add(Resources.GS_BE_ModelIcon_Error);
            values.Add(Path.GetFileNameWithoutExtension(fileName));
            values.Add("N/A");
            values.Add("N/A");
            values.Add("N/A");
            values.Add("N/A");

            return values.ToArray();
        }

        /// <summary>
        /// Starts with a fresh Bank and shows its default name. OnShown may then replace its
        /// contents.
        /// </summary>
        private void InitializeBank()
        {
            this.m_bank = new Bank();
            this.m_txtBankName.Text = this.m_bank.Name;
        }

        /// <summary>
        /// Empties the form first, then reads the bank file and adds its patch paths with
        /// updateBank false, because Read has already filled PatchFilePaths. Patches are then added
        /// only for cached entries whose path belongs to the bank.
        /// </summary>
        private void LoadBank(string bankFilePath)
        {
            this.m_btnClear.PerformClick();

            this.m_bank.Read(bankFilePath);
            this.AddRows(this.m_bank.PatchFilePaths, false);
            this.m_txtBankName.Text = this.m_bank.Name;

            foreach (var kv in this.m_dicPatchData)
            {
                if (this.m_bank.PatchFilePaths.Contains(kv.Value.FileLocation))
                {
                    this.m_bank.Patches.Add(kv.Value.Patch);
                }
            }

            this.UpdatePatchCountAndTotalUsageMemory();

            // Remembers the bank's folder for dialogs and its full path for the next form
            // instance.
            m_s_strLastBankLocation = Path.GetDirectoryName(bankFilePath);
            BankEditFormV2.m_s_strPreviousBank = bankFilePath;
        }
        
        /// <summary>
        /// Reads the given patch files through BankPatchReadWorker under a progress dialog. The
        /// worker's parameter object carries the grid, the logos, the row cache, the bank and the
        /// updateBank flag.
        /// </summary>
        private void AddRows(List<string> patchFilePaths, bool updateBank)
        {
            this.m_dgvPatchInfomations.BeginUpdate(true);

            using (ProgressForm pForm = new ProgressForm())
            {
                BankPatchReadParameters param = new BankPatchReadParameters(patchFilePaths, this.m_dgvPatchInfomations, this.m_dicPatchModelLogos, this.m_dicPatchData, updateBank, this.m_bank);

                pForm.Caption = "Adding...";
                pForm.Reports = new List<string>() { "File name" };
                pForm.DisplayTime = true;
                pForm.WorkerObject = new BankPatchReadWorker(param);
                // Five or fewer files load quickly, so the progress window is made fully
                // transparent instead of being skipped. The worker still runs through ShowDialog.
                if (patchFilePaths.Count <= 5)
                {
                    pForm.Opacity = 0.0;
                }
                pForm.ShowDialog(this);

                // The worker's dictionary replaces the form's, so rows it created or dropped are
                // reflected in m_dicPatchData.
                this.m_dicPatchData = param.RowPatchData;
            }

            // Only cached rows not yet in the grid are added, so existing rows are never added
            // twice.
            List<DataGridViewRow> rowsToAdd = this.m_dicPatchData.Keys.ToList();
            foreach (DataGridViewRow item in this.m_dgvPatchInfomations.Rows)
            {
                if (rowsToAdd.Contains(item))
                {
                    rowsToAdd.Remove(item);
                }
            }

            this.m_dgvPatchInfomations.Rows.AddRange(rowsToAdd.ToArray());
            this.m_dgvPatchInfomations.EndUpdate();
        }

        /// <summary>
        /// Lazily pairs each path with its row data. A non-null value is the patch Type to read,
        /// and a null value yields an error row with no patch. GetPatch throws rather than
        /// returning null when a read fails.
        /// </summary>
        private IEnumerable<Tuple<string, string, Patch, object[]>> GetRowData(Dictionary<string, object> dicPathPatchType)
        {
            foreach (var kv in dicPathPatchType)
            {
                if (kv.Value != null)
                {
                    Patch p = this.GetPatch(kv.Key, (Type)kv.Value);
                    if (p != null)
                    {
                        yield return new Tuple<string, string, Patch, object[]>(Path.GetFileName(kv.Key), kv.Key, p, this.GetRowValues(kv.Key, p));
                    }
                }
                else
                {
                    yield return new Tuple<string, string, Patch, object[]>(Path.GetFileName(kv.Key), kv.Key, null, this.GetRowValuesForError(kv.Key));
                }
            }
        }

        /// <summary>
        /// Draws the neutral sort image in the right-most 20 pixels of the header. It only draws
        /// when the header is unsorted and its free width exceeds the header height. A 159-pixel
        /// header with 100 pixels of content and a height of 20 leaves 59 &gt; 20, so the image is
        /// drawn.
        /// </summary>
        private void DrawNoneSortGlyph(Graphics g, int columnIndex)
        {
            DataGridViewColumnHeaderCell cell = this.m_dgvPatchInfomations.Columns[columnIndex].HeaderCell;
            Rectangle cellRect = this.m_dgvPatchInfomations.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
            int cellWidth = cellRect.Width;
            cellRect.X = cellRect.Right - 20;
            cellRect.Width = 20;

            if (cell.SortGlyphDirection == SortOrder.None)
            {
                if (cellWidth - cell.ContentBounds.Width > cellRect.Height)
                {
                    g.DrawImage(Resources.GS_BE_SortGlyph_None, cellRect);
                }
            }
        }

        /// <summary>
        /// Loads the bank and, if any of its patches failed to read, shows one warning for all of
        /// them.
        /// </summary>
        private void LoadBankWrapper(string bankFilePath)
        {
            this.m_bFailedReadPatch = false;

            this.LoadBank(bankFilePath);

            if (this.m_bFailedReadPatch)
            {
                GameSynthMessageBox.Show(this, "Could not load some of the patches referenced by this bank. They may have been deleted, moved or renamed.", "Warning", 
                    GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);
                // Cleared after the warning so a later load starts without a stale failure.
                this.m_bFailedReadPatch = false;
            }
        }

        /// <summary>
        /// Allows adding the current patch only when one exists and, for a modular patch, when it
        /// has at least one module instance.
        /// </summary>
        private void SetAddCurrentEnabled()
        {
            bool enable = true;
            if (Globals.Patch == null)
            {
                enable = false;
            }
            else if (Globals.Patch is ModularPatch)
            {
                if (((ModularPatch)Globals.Patch).ModuleInstances.Count == 0)
                {
                    enable = false;
                }
            }

            this.m_btnAddCurrent.Enabled = enable;
        }

        /// <summary>
        /// Compares each cached entry's stored write time with the file's current UTC write time
        /// and re-reads every file that differs in one AddRows pass.
        /// </summary>
        private void UpdatePatchCacheDataByLastModifiedTime()
        {
            List<string> listUpdate = new List<string>();
            foreach (PatchData item in this.m_dicPatchData.Values)
            {
                if (!item.LastModifiedTime.Equals(File.GetLastWriteTimeUtc(item.FileLocation)))
                {
                    listUpdate.Add(item.FileLocation);
                }
            }

            if (listUpdate.Count != 0)
            {
                this.AddRows(listUpdate, true);
                // AddRows also puts rows into the grid, so the grid is emptied here. OnShown then
                // adds every dictionary row once.
                this.m_dgvPatchInfomations.Rows.Clear();
            }
        }

        /// <summary>
        /// Pushes the edited values into the setting controls of the first PatchInfoPanel found
        /// among MainForm's direct child controls, then stops searching.
        /// </summary>
        private void SetModelSettingValueToCurrentPatch(Dictionary<string, object> modelSettingValues)
        {
            foreach (Control ctrl in Globals.MainForm.Controls)
            {
                if (!(ctrl is PatchInfoPanel))
                {
                    continue;
                }
                else
                {
                    List<ModelSettingItemBase> listModelSettingItem = new List<ModelSettingItemBase>();
                    this.CollectAllModelSettingItems(ctrl, listModelSettingItem);
                    foreach (ModelSettingItemBase item in listModelSettingItem)
                    {
                        try
                        {
                            // The dynamic cast picks the UpdateValue overload from the item's
                            // runtime type. An item type with no overload raises
                            // RuntimeBinderException, which is caught and reported so the
                            // remaining items are still updated.
                            this.UpdateValue((dynamic)item, modelSettingValues);
                        }
                        catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
                        {
                            MessageBox.Show("Not exist UpdateValue(" + item.GetType().Name + ", Dictionary<String, object>)");
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Walks the control tree depth first and collects each ModelSettingItemBase. It does not
        /// descend into a found item, so nested items inside one are not collected.
        /// </summary>
        private void CollectAllModelSettingItems(Control ctrl, List<ModelSettingItemBase> listModelSettingItem)
        {
            if (ctrl is ModelSettingItemBase)
            {
                listModelSettingItem.Add((ModelSettingItemBase)ctrl);
                return;
            }

            foreach (Control item in ctrl.Controls)
            {
                this.CollectAllModelSettingItems(item, listModelSettingItem);
            }
        }

        /// <summary>
        /// Sets the first GameSynthComboBox inside the item to the stored index. A missing key
        /// leaves the control unchanged. The stored value must be a boxed int for the cast to
        /// succeed.
        /// </summary>
        private void UpdateValue(ComboBoxItem item, Dictionary<string, object> modelSettingValues)
        {
            foreach (Control ctrl in item.Controls)
            {
                GameSynthComboBox cmb = ctrl as GameSynthComboBox;
                if (cmb != null)
                {
                    if (!modelSettingValues.ContainsKey(item.ItemName))
                    {
                        break;
                    }

                    cmb.SelectedIndex = (int)modelSettingValues[item.ItemName];
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the first GameSynthNumericUpDownV2 inside the item from the stored value.
        /// Convert.ToDecimal accepts any numeric boxed type, so the value need not already be a
        /// decimal.
        /// </summary>
        private void UpdateValue(NumericUpDownItem item, Dictionary<string, object> modelSettingValues)
        {
            foreach (Control ctrl in item.Controls)
            {
                GameSynthNumericUpDownV2 nud = ctrl as GameSynthNumericUpDownV2;
                if (nud != null)
                {
                    if (!modelSettingValues.ContainsKey(item.ItemName))
                    {
                        break;
                    }

                    nud.Value = Convert.ToDecimal(modelSettingValues[item.ItemName]);
                    break;
                }
            }
        }

        #endregion
    }
}
