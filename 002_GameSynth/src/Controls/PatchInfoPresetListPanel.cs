/*
 * Lists factory and user preset names in a one-column grid whose rows can be added, removed and
 * renamed through two context menus, and reports each change through its events. The constructor
 * only stores the name arrays and menu captions; OnLoad builds the menus from those captions,
 * fills the grid and then wires the grid handlers. A rename runs through CellBeginEdit, which
 * saves the old name, then CellValueChanged, which checks the new name and either raises
 * ItemValueChanged or writes the old name back, then CellEndEdit, which arms the next
 * SelectionChanged to reselect the edited row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;

namespace GameSynth.Controls
{
    /// <summary>
    /// Shows factory (Cylerel) and user presets in a single-column grid; each row's Tag holds its
    /// PatchPresetKinds and renames are checked before ItemValueChanged is raised.
    /// </summary>
    public class PatchInfoPresetListPanel : UserControl
    {
        #region  項目と項目イベント型の定義
        /// <summary>
        /// Reads and writes the row template height, so a new value shapes rows added afterwards
        /// rather than rows already in the grid.
        /// </summary>
        public int ItemHeight
        {
            get { return m_dataGridView.RowTemplate.Height; }
            set { m_dataGridView.RowTemplate.Height = value; }
        }
        /// <summary>
        /// Back color given to a row while the pointer is over one of its cells; CellMouseLeave
        /// puts the panel's BackColor back.
        /// </summary>
        public Color ItemHotColor { get; set; }
        public Color ItemSelectedColor
        {
            get { return m_dataGridView.DefaultCellStyle.SelectionBackColor; }
            set { m_dataGridView.DefaultCellStyle.SelectionBackColor = value; }
        }
        public int NumberOfItems { get { return m_dataGridView.Rows.Count; } }
        /// <summary>
        /// Back color a row takes when editing begins; CellEndEdit returns the row to the panel's
        /// BackColor.
        /// </summary>
        public Color ItemEditingBackColor { get; set; }

        /// <summary>
        /// ChangedNumberOfItems is raised at the end of AddNewItem and, after a row is actually
        /// removed, of RemoveItem.
        /// </summary>
        public delegate void PatchInfoPresetListPanelEventHander(PatchInfoPresetListPanel sender);
        public event PatchInfoPresetListPanelEventHander ChangedNumberOfItems;
        /// <summary>
        /// ItemRemoved receives the name and kind read from the row before it was taken out of the
        /// grid.
        /// </summary>
        public delegate void PatchInfoPresetListPanelItemEventHander(PatchInfoPresetListPanel sender, string itemValue, PatchPresetKinds kind);
        public event PatchInfoPresetListPanelItemEventHander ItemSelected;
        public event PatchInfoPresetListPanelItemEventHander ItemRemoved;
        /// <summary>
        /// Raised only for a new name that passed the invalid-character, blank and duplicate
        /// checks; oldItemValue is the name saved when editing began.
        /// </summary>
        public delegate void PatchInfoPresetListPanelItemValueChangedEventHandler(PatchInfoPresetListPanel sender, string oldItemValue, string newItemValue, PatchPresetKinds kind);
        public event PatchInfoPresetListPanelItemValueChangedEventHandler ItemValueChanged;
        #endregion

        #region 公開プロパティ
        /// <summary>
        /// These captions are read once, when OnLoad builds the menus, so they must be set before
        /// the control loads; later changes do not reach the built items.
        /// </summary>
        public string AddContextMenuItemText { get; set; }
        public string RemoveContextMenuItemText { get; set; }
        public string RenameContextMenuItemText { get; set; }
        /// <summary>
        /// The grid menu's Opening handler finds its remove item by comparing item text with this
        /// caption, so it should differ from AddContextMenuItemText or the add item is the one
        /// enabled or disabled.
        /// </summary>
        public string RemoveByDataGridViewContextMenuItemText { get; set; }
        /// <summary>
        /// Text of the grid's current cell, which AddNewItem and a right-click move to the affected
        /// row.
        /// </summary>
        public string CurrentSelectedItem { get { return m_dataGridView.CurrentCell.Value.ToString(); } }
        /// <summary>
        /// Set true by a right-button press on a cell and false when either menu closes.
        /// </summary>
        public bool OpenedContextMenu { get; set; }
        #endregion

        #region 非公開メンバ変数
        /// <summary>
        /// Prefix for the numbered names AddNewItem generates.
        /// </summary>
        private string m_strItemDefaultName = string.Empty;
        /// <summary>
        /// Both initial name arrays are read once by AddInitialItems and then set to null.
        /// </summary>
        private string[] m_initialCylerelPresetNames;
        private string[] m_initialUserPresetNames;
        /// <summary>
        /// This flag and m_idxSelectedTargetRowAfterCellEndEdit are set by CellEndEdit and consumed
        /// by the next SelectionChanged; -1 means no row is waiting to be reselected.
        /// </summary>
        private bool m_bRowSelectedAfterCellEndEdit;
        /// <summary>
        /// Name the cell held when editing began; CellValueChanged restores it on rejected input
        /// and passes it as the old name.
        /// </summary>
        private string m_strBeforeItemValue = string.Empty;
        private int m_idxSelectedTargetRowAfterCellEndEdit = -1;
        private bool m_bEndEditWithEnterKey;
        /// <summary>
        /// Shared by every row, so right-clicking a row opens it instead of the grid-wide menu.
        /// </summary>
        private NewGameSynthContextMenuStrip m_contextMenuStripForRow;
        private System.ComponentModel.IContainer components;
        private GameSynthDataGridView m_dataGridView;
        private DataGridViewTextBoxColumn Column1;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// The grid stays empty here; the arrays are only turned into rows in OnLoad.
        /// </summary>
        public PatchInfoPresetListPanel(string itemDefaultName, string[] initialCylerelPresetNames, string[] initialUserPresetNames)
        {
            InitializeComponent();

            m_strItemDefaultName = itemDefaultName;
            m_initialCylerelPresetNames = initialCylerelPresetNames;
            m_initialUserPresetNames = initialUserPresetNames;

            AddContextMenuItemText = "Add item";
            RemoveContextMenuItemText = "Remove item";
            RenameContextMenuItemText = "Rename item";
            OpenedContextMenu = false;
        }
        #endregion

        #region ON系公開メソッド
        /// <summary>
        /// The row menu has to exist before AddInitialItems, which gives it to each row. Handlers
        /// are attached only after the initial rows are added, so filling the grid raises none of
        /// this panel's events.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SetupDataGridViewContextMenUStrip();
            SetupRowContextMenuStrip();
            AddInitialItems();

            m_dataGridView.NoNeedFocusWhenMouseEnter = true;
            m_dataGridView.CellMouseEnter += new DataGridViewCellEventHandler(m_dataGridView_CellMouseEnter);
            m_dataGridView.CellMouseLeave += new DataGridViewCellEventHandler(m_dataGridView_CellMouseLeave);
            m_dataGridView.CellMouseDown += new DataGridViewCellMouseEventHandler(m_dataGridView_CellMouseDown);
            m_dataGridView.CellMouseClick += new DataGridViewCellMouseEventHandler(m_dataGridView_CellMouseClick);
            m_dataGridView.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(m_dataGridView_CellMouseDoubleClick);
            m_dataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(m_dataGridView_CellBeginEdit);
            m_dataGridView.CellEndEdit += new DataGridViewCellEventHandler(m_dataGridView_CellEndEdit);
            m_dataGridView.CellValueChanged += new DataGridViewCellEventHandler(m_dataGridView_CellValueChanged);
            m_dataGridView.SelectionChanged += new EventHandler(m_dataGridView_SelectionChanged);
            m_dataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(m_dataGridView_EditingControlShowing);
            m_dataGridView.KeyDown += new KeyEventHandler(m_dataGridView_KeyDown);
            m_dataGridView.KeyUp += new KeyEventHandler(m_dataGridView_KeyUp);

            m_dataGridView.MouseEnter += new EventHandler(m_dataGridView_MouseEnter);

            base.OnLoad(e);
        }
        /// <summary>
        /// Grid background, grid lines and cell back all follow the panel color so the grid blends
        /// into the panel; mouse-leave and end-edit also reset rows to this color.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            m_dataGridView.BackgroundColor = this.BackColor;
            m_dataGridView.GridColor = this.BackColor;
            m_dataGridView.DefaultCellStyle.BackColor = this.BackColor;
            base.OnBackColorChanged(e);
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            m_dataGridView.ForeColor = this.ForeColor;
            base.OnForeColorChanged(e);
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// Takes the largest number found after the default name and adds one. Example: prefix
        /// "Preset", rows "Preset2", "Preset10" and "Lead" give 2 and 10, so the new row is
        /// "Preset11". An empty grid, or one with no numbered name, yields "Preset1". Any existing
        /// name equal to the prefix plus a number is counted in the maximum, so the generated name
        /// never matches one already listed.
        /// </summary>
        public void AddNewItem()
        {
            int numItem = 0;
            if(m_dataGridView.Rows.Count != 0)
            {
                for (int i = 0; i < m_dataGridView.Rows.Count; i++)
                {
                    string currentItemValue = m_dataGridView[0, i].Value.ToString();
                    if (currentItemValue.StartsWith(m_strItemDefaultName))
                    {
                        int numCurrentItem = int.MinValue;
                        if (Int32.TryParse(currentItemValue.Replace(m_strItemDefaultName, string.Empty), out numCurrentItem))
                            numItem = Math.Max(numItem, numCurrentItem);
                    }
                }
                numItem++;
            }
            if(numItem == 0)
                numItem = 1;

            int idxAdd = AddItem(m_strItemDefaultName + numItem.ToString());

            // New rows get the same menu, User kind and light gray text that AddInitialItems gives
            // initial user rows.
            this.m_dataGridView.Rows[idxAdd].ContextMenuStrip = m_contextMenuStripForRow;
            this.m_dataGridView.Rows[idxAdd].Tag = PatchPresetKinds.User;
            this.m_dataGridView.Rows[idxAdd].DefaultCellStyle.ForeColor = Color.LightGray;
            this.m_dataGridView.Rows[idxAdd].DefaultCellStyle.SelectionForeColor = Color.LightGray;

            // Selecting the row raises SelectionChanged, which can report it through ItemSelected;
            // scrolling brings it into view.
            this.m_dataGridView.Rows[idxAdd].Selected = true;
            this.m_dataGridView.CurrentCell = m_dataGridView.Rows[idxAdd].Cells[0];
            this.m_dataGridView.FirstDisplayedScrollingRowIndex = idxAdd;

            if (ChangedNumberOfItems != null) ChangedNumberOfItems(this);
        }
        /// <summary>
        /// MultiSelect is off, so zero or one row can be selected; with none, nothing happens and
        /// no event is raised. Name and kind are read before RemoveAt because the row is gone
        /// afterwards.
        /// </summary>
        public void RemoveItem()
        {
            if (m_dataGridView.SelectedRows.Count == 1)
            {
                var removeItemValue = m_dataGridView.SelectedRows[0].Cells[0].Value.ToString();
                var kind = (PatchPresetKinds)m_dataGridView.SelectedRows[0].Tag;
                m_dataGridView.Rows.RemoveAt(m_dataGridView.SelectedRows[0].Index);

                if (ItemRemoved != null)
                    ItemRemoved(this, removeItemValue, kind);

                if (ChangedNumberOfItems != null)
                    ChangedNumberOfItems(this);
            }
        }
        /// <summary>
        /// EditMode is EditProgrammatically, so this call (from the Rename menu item) is what
        /// starts a rename; passing true selects the whole text in the editor.
        /// </summary>
        public void BeginEdit()
        {
            if (m_dataGridView.SelectedRows.Count == 1)
            {
                m_dataGridView.BeginEdit(true);
            }
        }
        public void DeselectedRows()
        {
            if (m_dataGridView.SelectedRows.Count == 1)
            {
                m_dataGridView.SelectedRows[0].Selected = false;
            }
        }
        #endregion

        #region 初期化メソッド
        /// <summary>
        /// Builds the menu shown for right-clicks on the grid outside any row, since a row's own
        /// menu takes precedence inside it. Its Opening handler turns the remove item on or off by
        /// row count.
        /// </summary>
        private void SetupDataGridViewContextMenUStrip()
        {
            var addItemContextMenu = new NewGameSynthContextMenuStrip();
            var addItem = GUIUtils.GetContextMenuItem(AddContextMenuItemText);
            addItem.Click += new EventHandler(addItem_Click);
            addItemContextMenu.Items.Add(addItem);

            var removeItem = GUIUtils.GetContextMenuItem(RemoveByDataGridViewContextMenuItemText);
            removeItem.Click += new EventHandler(removeItem_Click);
            addItemContextMenu.Items.Add(removeItem);

            GUIUtils.AdjustmentContextMenuStripSize(addItemContextMenu, false);
            addItemContextMenu.Opening += new CancelEventHandler(ngscms_Opening);
            addItemContextMenu.Closed += new ToolStripDropDownClosedEventHandler(ngscms_Closed);

            this.m_dataGridView.ContextMenuStrip = addItemContextMenu;
        }
        /// <summary>
        /// Row menu: rename, a separator, add and remove; it has no Opening handler because it only
        /// opens over an existing row.
        /// </summary>
        private void SetupRowContextMenuStrip()
        {
            m_contextMenuStripForRow = new NewGameSynthContextMenuStrip();
            var renameItem = GUIUtils.GetContextMenuItem(RenameContextMenuItemText);
            renameItem.Click += new EventHandler(renameItem_Click);
            m_contextMenuStripForRow.Items.Add(renameItem);

            var sep = new GameSynthToolStripSeparator();
            this.m_contextMenuStripForRow.Items.Add(sep);

            var addItem = GUIUtils.GetContextMenuItem(AddContextMenuItemText);
            addItem.Click += new EventHandler(addItem_Click);
            m_contextMenuStripForRow.Items.Add(addItem);

            var removeItem = GUIUtils.GetContextMenuItem(RemoveContextMenuItemText);
            removeItem.Click += new EventHandler(removeItem_Click);
            m_contextMenuStripForRow.Items.Add(removeItem);

            GUIUtils.AdjustmentContextMenuStripSize(m_contextMenuStripForRow, false);
            m_contextMenuStripForRow.Closed += new ToolStripDropDownClosedEventHandler(ngscms_Closed);

        }
        /// <summary>
        /// Returns the index of the added row, which callers use to set its menu, Tag and colors.
        /// </summary>
        private int AddItem(string itemValue)
        {
            return GUIUtils.AddRow(this.m_dataGridView, itemValue, false);
        }
        /// <summary>
        /// Factory rows are added first, then user rows; only user rows get light gray text. The
        /// arrays are nulled at the end, so this runs once, from OnLoad.
        /// </summary>
        private void AddInitialItems()
        {
            this.m_dataGridView.BeginUpdate(false);

            foreach (string initRegisteredCylerelItemValue in m_initialCylerelPresetNames)
            {
                var idx = AddItem(initRegisteredCylerelItemValue);
                var row = this.m_dataGridView.Rows[idx];
                if (m_contextMenuStripForRow != null) row.ContextMenuStrip = m_contextMenuStripForRow;
                row.Tag = PatchPresetKinds.Cylerel;
            }

            foreach (string initRegisteredUserItemValue in m_initialUserPresetNames) 
            {
                var idx = AddItem(initRegisteredUserItemValue);
                var row = this.m_dataGridView.Rows[idx];
                if (m_contextMenuStripForRow != null) row.ContextMenuStrip = m_contextMenuStripForRow;
                row.Tag = PatchPresetKinds.User;
                row.DefaultCellStyle.ForeColor = Color.LightGray;
                row.DefaultCellStyle.SelectionForeColor = Color.LightGray;
            }

            this.m_dataGridView.EndUpdate();

            m_initialCylerelPresetNames = null;
            m_initialUserPresetNames = null;
        }
        /// <summary>
        /// Compares exact, case-sensitive text against every row except the one being renamed, so
        /// "Lead" and "lead" do not count as duplicates and a row keeping its own name is not
        /// flagged.
        /// </summary>
        private bool CheckDuplicationAllOtherItems(string checkTargetItemValue, int checkTargetItemRowIndex)
        {
            var isExist = false;
            foreach(DataGridViewRow row in m_dataGridView.Rows)
            {
                if(row.Index != checkTargetItemRowIndex && row.Cells[0].Value.ToString() == checkTargetItemValue)
                {
                    isExist = true;
                    break;
                }
            }
            return isExist;
        }
        #endregion

        #region ハンドラメソッド
        void addItem_Click(object sender, EventArgs e)
        {
            AddNewItem();
        }
        void removeItem_Click(object sender, EventArgs e)
        {
            RemoveItem();
        }
        void renameItem_Click(object sender, EventArgs e)
        {
            BeginEdit();
        }
        /// <summary>
        /// Only the grid menu has this handler; it enables the remove item only while the grid
        /// holds at least one row.
        /// </summary>
        void ngscms_Opening(object sender, CancelEventArgs e)
        {
            NewGameSynthContextMenuStrip cms = sender as NewGameSynthContextMenuStrip;
            if (cms != null)
            {
                foreach (ToolStripMenuItem item in cms.Items)
                {
                    if (item.Text == this.RemoveByDataGridViewContextMenuItemText)
                    {
                        item.Enabled = NumberOfItems == 0 ? false : true;
                        break;
                    }
                }
            }
        }
        void ngscms_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            OpenedContextMenu = false;
        }
        void m_dataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            this.m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = ItemHotColor;
        }
        void m_dataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            this.m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = this.BackColor;
        }
        void m_dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Committing then ending the edit keeps a rename being typed before the
                // right-clicked row becomes current.
                m_dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                m_dataGridView.EndEdit();

                // Selecting the pressed row and making it current lets the row menu's rename and
                // remove act on it, since BeginEdit and RemoveItem work on the selected row.
                OpenedContextMenu = true;
                this.m_dataGridView.Rows[e.RowIndex].Selected = true;
                this.m_dataGridView.CurrentCell = m_dataGridView.Rows[e.RowIndex].Cells[0];
            }
        }
        /// <summary>
        /// Left clicks on a row not being edited raise CellMouseClick; KeyUp raises the same event
        /// for Up and Down, so the host sees keyboard moves like clicks.
        /// </summary>
        void m_dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !m_dataGridView.SelectedRows[0].Cells[0].IsInEditMode)
            {
                if (CellMouseClick != null)
                    CellMouseClick(this);
            }
        }
        public event PatchInfoPresetListPanelEventHander CellMouseClick;
        void m_dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }
        /// <summary>
        /// Saves the name before editing for the restore path and the old-name argument in
        /// CellValueChanged.
        /// </summary>
        void m_dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            m_strBeforeItemValue = m_dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString();
            this.m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = ItemEditingBackColor;
        }
        /// <summary>
        /// CellValueChanged has already run for this edit, so clearing the saved name here does not
        /// affect it; the flags ask the next SelectionChanged to reselect this row.
        /// </summary>
        void m_dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            m_bRowSelectedAfterCellEndEdit = true;
            m_idxSelectedTargetRowAfterCellEndEdit = e.RowIndex;

            this.m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = this.BackColor;
            m_strBeforeItemValue = string.Empty;
            m_bEndEditWithEnterKey = false;
        }
        /// <summary>
        /// Example: renaming "Lead" to "Bass" while another row is "Bass", or to "   ", writes
        /// "Lead" back with no message; only an invalid file-name character shows an error. Writing
        /// the saved name back raises CellValueChanged again, and that pass sees the saved name, so
        /// it reaches the ItemValueChanged branch with old and new names equal.
        /// </summary>
        void m_dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            var val = m_dataGridView[e.ColumnIndex, e.RowIndex].Value;

            char invalidCharacter = ' ';
            if (StringUtils.HasInvalidCharactersForFilePath(val.ToString(), out invalidCharacter))
            {
                // 無効な文字は入力できない flieName が Window Fileの命名ルールに沿っている必要があるため
                // 前回の値で更新し編集完了
                m_dataGridView[e.ColumnIndex, e.RowIndex].Value = m_strBeforeItemValue;
                GameSynthMessageBox.Show("The new preset name contains an invalid character: '" + invalidCharacter.ToString() + "'.", "Unable to rename", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                return;
            }

            var kind = (PatchPresetKinds)m_dataGridView.Rows[e.RowIndex].Tag;
            if (val != null && !string.IsNullOrWhiteSpace( val.ToString() ) &&
                !CheckDuplicationAllOtherItems(val.ToString(), e.RowIndex))
            {
                if (ItemValueChanged != null)
                    ItemValueChanged(this, m_strBeforeItemValue, m_dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString(), kind);
            }
            else
            {
                // 入力値が空白かすでに存在する値の際
                // 値を変更前の値で上書きし正常に終了扱い
                m_dataGridView[e.ColumnIndex, e.RowIndex].Value = m_strBeforeItemValue;
            }
        }
        /// <summary>
        /// Does nothing on an empty grid, so removing the last row raises no ItemSelected.
        /// </summary>
        void m_dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (m_dataGridView.Rows.Count == 0)
                return;

            if (m_bRowSelectedAfterCellEndEdit && m_idxSelectedTargetRowAfterCellEndEdit != -1)
            {
                int addIndex = m_idxSelectedTargetRowAfterCellEndEdit;
                // The flags are cleared before selecting, so the nested SelectionChanged that
                // Selected = true raises skips this block. An index past the end, as after rows
                // were removed, falls back to the last row.
                m_bRowSelectedAfterCellEndEdit = false;
                m_idxSelectedTargetRowAfterCellEndEdit = -1;

                if (addIndex >= m_dataGridView.Rows.Count)
                {
                    this.m_dataGridView.Rows[m_dataGridView.Rows.Count - 1].Selected = true;
                }
                else if (addIndex >= 0)
                {
                    this.m_dataGridView.Rows[addIndex].Selected = true;
                }
            }

            if (ItemSelected != null && m_dataGridView.SelectedRows.Count == 1)
            {
                // A row without a Tag is reported, and from then on tagged, as a user preset.
                if (m_dataGridView.SelectedRows[0].Tag == null)
                    m_dataGridView.SelectedRows[0].Tag = PatchPresetKinds.User;

                ItemSelected(this, m_dataGridView.SelectedRows[0].Cells[0].Value.ToString(), (PatchPresetKinds)m_dataGridView.SelectedRows[0].Tag);
            }
        }
        /// <summary>
        /// The grid reuses its editing text box across edits, so removing before adding keeps
        /// exactly one PreviewKeyDown handler attached.
        /// </summary>
        void m_dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DataGridViewTextBoxEditingControl)
            {
                var tbc = e.Control as DataGridViewTextBoxEditingControl;
                tbc.PreviewKeyDown -= dgvtbec_PreviewKeyDown;
                tbc.PreviewKeyDown += dgvtbec_PreviewKeyDown;
            }
        }
        /// <summary>
        /// Marking Return handled stops the grid's own Enter handling, which would otherwise move
        /// the current cell to the next row when not editing.
        /// </summary>
        void m_dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                e.Handled = true;
        }
        void m_dataGridView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                if (CellMouseClick != null)
                    CellMouseClick(this);
            }
        }
        void m_dataGridView_MouseEnter(object sender, EventArgs e)
        {
            if (DataGridViewMouseEnter != null)
                DataGridViewMouseEnter(this);
        }
        public event PatchInfoPresetListPanelEventHander DataGridViewMouseEnter; 
        void dgvtbec_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }
        #endregion

        #region コンポーネント デザイナで生成されたコード
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// No user-added or user-deleted rows, single full-row selection and programmatic editing
        /// are what the SelectedRows.Count == 1 checks and the Rename menu path rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_dataGridView = new GameSynthDataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AllowUserToAddRows = false;
            this.m_dataGridView.AllowUserToDeleteRows = false;
            this.m_dataGridView.AllowUserToResizeColumns = false;
            this.m_dataGridView.AllowUserToResizeRows = false;
            this.m_dataGridView.BorderStyle = BorderStyle.None;
            this.m_dataGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.m_dataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            this.m_dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.m_dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridView.ColumnHeadersVisible = false;
            this.m_dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1});
            this.m_dataGridView.Dock = DockStyle.Fill;
            this.m_dataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.m_dataGridView.Location = new Point(0, 0);
            this.m_dataGridView.MultiSelect = false;
            this.m_dataGridView.Name = "m_dataGridView";
            this.m_dataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.m_dataGridView.RowHeadersVisible = false;
            this.m_dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.m_dataGridView.RowTemplate.Height = 21;
            this.m_dataGridView.ScrollBars = ScrollBars.Vertical;
            this.m_dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.m_dataGridView.ShowCellErrors = false;
            this.m_dataGridView.ShowCellToolTips = false;
            this.m_dataGridView.ShowEditingIcon = false;
            this.m_dataGridView.ShowRowErrors = false;
            this.m_dataGridView.Size = new Size(150, 148);
            this.m_dataGridView.TabIndex = 1;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.Resizable = DataGridViewTriState.False;
            // 
            // PatchInfoPresetListPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.Controls.Add(this.m_dataGridView);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.Name = "PatchInfoPresetListPanel";
            this.Padding = new Padding(0, 0, 0, 2);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
