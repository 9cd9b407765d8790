/*
 * A WinForms control that lists event names in a one-column grid of checkable cells and lets the
 * user add, rename, remove, check and drag them. Edit rights, read-only names and each event's
 * active state come from Globals.Patch. Checking a cell writes the new state back to
 * Globals.Patch, and other changes are reported through this class's events. The constructor only
 * stores the starting names; OnLoad builds the context menus, fills the grid and then attaches the
 * grid handlers. PlaySound and StopSound switch the grid between a playing state and an editing
 * state, and UpdateAnimation works on the checked cells gathered by PlaySound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using GameSynth.Controls.CustomDataGridViewItems;

namespace GameSynth.Controls
{
    public class PatchInfoEventListPanel : UserControl
    {
        /// <summary>
        /// Raised after AddNewItem or RemoveItem changes the row count; handlers read NumberOfItems
        /// for the new total.
        /// </summary>
        public delegate void PatchInfoEventListPanelEventHander(PatchInfoEventListPanel sender);
        public event PatchInfoEventListPanelEventHander ChangedNumberOfItems;

        /// <summary>
        /// Raised only when an edited name is accepted, with the name from before the edit and the
        /// new one.
        /// </summary>
        public delegate void PatchInfoEventListPanelItemValueChangedEventHandler(PatchInfoEventListPanel sender, string oldItemValue, string newItemValue);
        public event PatchInfoEventListPanelItemValueChangedEventHandler ItemValueChanged;

        /// <summary>
        /// ItemSelected carries the name of the single selected row; ItemRemoved carries the name
        /// the removed row held.
        /// </summary>
        public delegate void PatchInfoEventListPanelItemEventHandler(PatchInfoEventListPanel sender, string itemValue);
        public event PatchInfoEventListPanelItemEventHandler ItemSelected;
        public event PatchInfoEventListPanelItemEventHandler ItemRemoved;

        /// <summary>
        /// Forwards the grid's own MouseEnter, since the grid fills the whole control and receives
        /// the mouse instead of it.
        /// </summary>
        public event PatchInfoEventListPanelEventHander DataGridViewMouseEnter;

        // Controls
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The only child control; it is docked to fill the panel, and every item is one row of its
        /// single column.
        /// </summary>
        private GameSynthDataGridView m_dataGridView;
        private EventNameTextCellColumn Column1;

        /// <summary>
        /// Reads and writes the row template, so a new height applies only to rows added
        /// afterwards.
        /// </summary>
        public int ItemHeight
        {
            get
            {
                return m_dataGridView.RowTemplate.Height;
            }

            set
            {
                m_dataGridView.RowTemplate.Height = value;
            }
        }

        /// <summary>
        /// Row back color while the mouse is over a row; CellMouseLeave puts BackColor back.
        /// </summary>
        public Color ItemHotColor { get; set; }

        /// <summary>
        /// Stored on the grid's default cell style, so it covers every row that has no selection
        /// color of its own.
        /// </summary>
        public Color ItemSelectedColor
        {
            get
            {
                return m_dataGridView.DefaultCellStyle.SelectionBackColor;
            }

            set
            {
                m_dataGridView.DefaultCellStyle.SelectionBackColor = value;
            }
        }

        /// <summary>
        /// Row back color while its name is being edited; CellEndEdit puts BackColor back.
        /// </summary>
        public Color ItemEditingBackColor { get; set; }

        // Initial values
        private string[] m_initialItems;

        // Variables
        private string m_strBeforeItemValue = string.Empty;

        /// <summary>
        /// Set together by CellEndEdit and used up by the next SelectionChanged, which re-selects
        /// the row that was just edited.
        /// </summary>
        private bool m_bRowSelectedAfterCellEndEdit;
        private int m_idxSelectedTargetRowAfterCellEndEdit = -1;
        /// <summary>
        /// Cleared at the end of each edit and not read anywhere in this class.
        /// </summary>
        private bool m_bEndEditWidthEnterKey;

        /// <summary>
        /// Checked cells captured by PlaySound; it is null after StopSound, so UpdateAnimation must
        /// only be called while sound plays.
        /// </summary>
        private List<EventNameTextCell> m_listCheckedEventList;

        /// <summary>
        /// Stays null unless events may be edited, because only then does OnLoad build it; every
        /// row check tests for null first.
        /// </summary>
        private NewGameSynthContextMenuStrip m_contextMenuStripForRow;

        /// <summary>
        /// Prefix of generated names; AddNewItem reads the number after it to choose the next free
        /// suffix.
        /// </summary>
        private const string STR_EVENT_DEFAULT_NAME = "Event_";

        /// <summary>
        /// The menu texts also identify the items in the Opening handlers, so each text must stay
        /// distinct.
        /// </summary>
        private const string STR_CONTEXT_MENU_ITEM_ADD = "Add new event";
        private const string STR_CONTEXT_MENU_ITEM_REMVOE_BY_DGV = "Remove selected event";

        private const string STR_CONTEXT_MENU_ITEM_RENAME = "Rename";
        private const string STR_CONTEXT_MENU_ITEM_REMOVE = "Remove this event";

        ///////////////////////////////////////////////////////////
        public int NumberOfItems
        {
            get
            {
                // AllowUserToAddRows is false, so the count has no blank new-row entry and equals
                // the number of events.
                return m_dataGridView.Rows.Count;
            }
        }

        ///////////////////////////////////////////////////////////
        public string CurrentSelectedItem
        {
            get
            {
                // The grid's current cell, not its selection; right-click and AddNewItem move both
                // together.
                return m_dataGridView.CurrentCell.Value.ToString();
            }
        }

        ///////////////////////////////////////////////////////////
        public PatchInfoEventListPanel(string[] initialItems)
        {
            // Rows are not added here; OnLoad adds them after the row menu exists so every row can
            // get it.
            InitializeComponent();
            m_initialItems = initialItems;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Without edit rights neither menu is built, so the add, rename and remove commands
            // cannot be reached from the grid.
            if (Globals.Patch.CanEditEvents)
            {
                SetupDataGridViewContextMenuStrip();
                SetupRowContextMenuStrip();
            }

            // Comes after the menu setup because AddInitialItems attaches m_contextMenuStripForRow
            // to each row and skips it while it is null.
            AddInitialItems();

            m_dataGridView.NoNeedFocusWhenMouseEnter = true;

            // Handlers are attached after the initial rows are added, so the CellValueChanged
            // check does not run while the grid is being filled.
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

            m_dataGridView.MouseEnter += new EventHandler(m_dataGridView_MouseEnter);

            base.OnLoad(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            // Grid background, grid lines and cells all follow the control color, so rows blend
            // into the panel until hover, edit or selection recolors them.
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

        ///////////////////////////////////////////////////////////
        public void BeginEdit()
        {
            // EditMode is EditProgrammatically, so this method is the only way an edit starts;
            // BeginEdit(true) selects the whole text.
            if (m_dataGridView.SelectedRows.Count == 1)
            {
                m_dataGridView.BeginEdit(true);
            }
        }

        ///////////////////////////////////////////////////////////
        public void AddNewItem()
        {
            // Scans the names "Event_<n>" for the highest n and takes one more. With "Event_2",
            // "Event_7" and "Loop", count becomes 7 and then 8, giving "Event_8". With rows but no
            // match the result is 1; an empty grid also gets 1 through the check below.
            int count = 0;

            if (m_dataGridView.Rows.Count != 0)
            {
                for (int row = 0; row < m_dataGridView.Rows.Count; row++)
                {
                    string nameOfItem = m_dataGridView[0, row].Value.ToString();

                    if (nameOfItem.StartsWith(STR_EVENT_DEFAULT_NAME))
                    {
                        int parsedInt = int.MinValue;

                        // Names whose remaining text is not an integer are skipped.
                        if (int.TryParse(nameOfItem.Replace(STR_EVENT_DEFAULT_NAME, string.Empty), out parsedInt))
                        {
                            count = Math.Max(count, parsedInt);
                        }
                    }
                }

                count++;
            }

            if (count == 0) count = 1;

            DataGridViewRow newItemRow = m_dataGridView.Rows[AddItem(STR_EVENT_DEFAULT_NAME + count.ToString())];
            
            // for context menu
            if (m_contextMenuStripForRow != null && Globals.Patch.CanEditEvents)
            {
                // New rows get the same row menu as the initial rows, on the same condition.
                newItemRow.ContextMenuStrip = m_contextMenuStripForRow;
            }

            // select
            newItemRow.Selected = true;
            // The current cell moves along with the selection so that CurrentSelectedItem and a
            // following BeginEdit act on the new row.
            m_dataGridView.CurrentCell = newItemRow.Cells[0];
            // Scrolls the new row to the top of the view so it is visible at once.
            m_dataGridView.FirstDisplayedScrollingRowIndex = newItemRow.Index;

            if (ChangedNumberOfItems != null) ChangedNumberOfItems(this);
        }

        ///////////////////////////////////////////////////////////
        public void RemoveItem()
        {
            // MultiSelect is false, so at most one row can be selected; with none the call does
            // nothing.
            if (m_dataGridView.SelectedRows.Count == 1)
            {
                // The name is read before the row is removed, because the row is gone afterwards.
                string removedItemName = m_dataGridView.SelectedRows[0].Cells[0].Value.ToString();

                m_dataGridView.Rows.RemoveAt(m_dataGridView.SelectedRows[0].Index);

                // ItemRemoved is raised before ChangedNumberOfItems, and both run after the row
                // has been removed.
                if (ItemRemoved != null) ItemRemoved(this, removedItemName);

                if (ChangedNumberOfItems != null) ChangedNumberOfItems(this);
            }
        }

        ///////////////////////////////////////////////////////////
        public void PlaySound()
        {
            // Makes the whole grid read-only while sound plays; CellMouseClick also returns early
            // then, so check states stay as captured.
            m_dataGridView.ReadOnly = true;

            // Sets the play flag on every cell and builds m_listCheckedEventList from the rows
            // that are checked at this moment.
            SetPlaySoundFlagToAllCell(true);
            
            m_dataGridView.Refresh();
        }

        ///////////////////////////////////////////////////////////
        public void StopSound()
        {
            // Makes the grid editable again, and the loop below sets read-only once more on rows
            // whose names are in UneditableEvents.
            m_dataGridView.ReadOnly = false;

            if(Globals.Patch.CanEditEvents)
            {
                // A local copy, so each found name can be removed and the loop can stop as soon as
                // all of them have been marked.
                List<string> uneditableItemValues = Globals.Patch.UneditableEvents.ToList();

                foreach (DataGridViewRow eachItemRow in m_dataGridView.Rows)
                {
                    string itemValue = eachItemRow.Cells[0].Value.ToString();

                    if (uneditableItemValues.Contains(itemValue))
                    {
                        eachItemRow.ReadOnly = true;

                        uneditableItemValues.Remove(itemValue);
                    }

                    if (uneditableItemValues.Count == 0)
                    {
                        break;
                    }
                }
            }

            // Also sets m_listCheckedEventList to null, so UpdateAnimation must not run again
            // until the next PlaySound.
            SetPlaySoundFlagToAllCell(false);

            m_dataGridView.Refresh();
        }

        ///////////////////////////////////////////////////////////
        public void UpdateAnimation(Dictionary<string, int> dicEventAnimations)
        {
            // Only cells that were checked when PlaySound ran are updated; names missing from the
            // dictionary keep their current frame.
            foreach (EventNameTextCell eachEventCell in m_listCheckedEventList)
            {
                if (dicEventAnimations.ContainsKey(eachEventCell.Value.ToString()))
                {
                    eachEventCell.FrameOfAnimation = dicEventAnimations[eachEventCell.Value.ToString()];
                }
            }

            m_dataGridView.Refresh();
        }

        ///////////////////////////////////////////////////////////
        public void AllowDragStart()
        {
            // Dragging is off until this is called; each call adds the move handler once more.
            m_dataGridView.CellMouseMove += new DataGridViewCellMouseEventHandler(m_dataGridView_CellMouseMove);
        }

        ///////////////////////////////////////////////////////////
        private void SetupDataGridViewContextMenuStrip()
        {
            // Menu for the grid as a whole: add, and remove the selected row, with the remove item
            // enabled in ngscms_Opening.
            NewGameSynthContextMenuStrip contextMenu = new NewGameSynthContextMenuStrip();

            NewGameSynthToolStripMenuItem item_add = GUIUtils.GetContextMenuItem(STR_CONTEXT_MENU_ITEM_ADD);
            item_add.Click += new EventHandler(addItem_Click);
            contextMenu.Items.Add(item_add);

            NewGameSynthToolStripMenuItem item_removeByDataGridView = GUIUtils.GetContextMenuItem(STR_CONTEXT_MENU_ITEM_REMVOE_BY_DGV);
            item_removeByDataGridView.Click += new EventHandler(removeItem_Click);
            contextMenu.Items.Add(item_removeByDataGridView);

            GUIUtils.AdjustmentContextMenuStripSize(contextMenu, false);

            contextMenu.Opening += new System.ComponentModel.CancelEventHandler(ngscms_Opening);

            m_dataGridView.ContextMenuStrip = contextMenu;
        }

        ///////////////////////////////////////////////////////////
        private void SetupRowContextMenuStrip()
        {
            // Menu for single rows: rename, add and remove; rename and remove are enabled by
            // m_contextMenuStripForRow_Opening.
            m_contextMenuStripForRow = new NewGameSynthContextMenuStrip();

            NewGameSynthToolStripMenuItem item_rename = GUIUtils.GetContextMenuItem(STR_CONTEXT_MENU_ITEM_RENAME);
            item_rename.Click += new EventHandler(renameItem_Click);
            m_contextMenuStripForRow.Items.Add(item_rename);

            NewGameSynthToolStripMenuItem item_add = GUIUtils.GetContextMenuItem(STR_CONTEXT_MENU_ITEM_ADD);
            item_add.Click += new EventHandler(addItem_Click);
            m_contextMenuStripForRow.Items.Add(item_add);

            NewGameSynthToolStripMenuItem item_remove = GUIUtils.GetContextMenuItem(STR_CONTEXT_MENU_ITEM_REMOVE);
            item_remove.Click += new EventHandler(removeItem_Click);
            m_contextMenuStripForRow.Items.Add(item_remove);

            GUIUtils.AdjustmentContextMenuStripSize(m_contextMenuStripForRow, false);

            m_contextMenuStripForRow.Opening += new System.ComponentModel.CancelEventHandler(m_contextMenuStripForRow_Opening);
        }

        ///////////////////////////////////////////////////////////
        private int AddItem(string itemValue)
        {
            // Returns the index of the new row, which AddNewItem uses to reach that row.
            return GUIUtils.AddRow(m_dataGridView, itemValue);
        }

        ///////////////////////////////////////////////////////////
        private void AddInitialItems()
        {
            // Rows are added between BeginUpdate and EndUpdate on the grid.
            m_dataGridView.BeginUpdate(false);

            foreach (string eachItemValue in m_initialItems)
            {
                EventNameTextCell eachCell = (EventNameTextCell)m_dataGridView.Rows[GUIUtils.AddRow(m_dataGridView, eachItemValue)].Cells[0];
                // A cell is read-only when the patch forbids editing events, or when its name is
                // in UneditableEvents even if editing is allowed.
                eachCell.ReadOnly = !Globals.Patch.CanEditEvents;
                if (Globals.Patch.UneditableEvents.Contains(eachItemValue))
                {
                    eachCell.ReadOnly = true;
                }

                // The initial checked state is taken from the patch, so the grid opens showing
                // which events are active.
                eachCell.Checked = Globals.Patch.Event_IsActivated(eachItemValue);

                if (m_contextMenuStripForRow != null && Globals.Patch.CanEditEvents)
                {
                    eachCell.OwningRow.ContextMenuStrip = m_contextMenuStripForRow;
                }
            }

            // The names are needed only once; clearing the field drops the array.
            m_initialItems = null;

            m_dataGridView.EndUpdate();
        }

        ///////////////////////////////////////////////////////////
        private bool CheckDuplicateAllOtherItems(string checkTargetItemValue, int checkTargetItemRowIndex)
        {
            // Returns true when a row other than checkTargetItemRowIndex already holds exactly
            // this name, with case counted. Example: renaming row 2 to "Event_1" while row 0 holds
            // "Event_1" returns true; row 2's own old value never counts.
            bool foundDuplicateItem = false;

            foreach (DataGridViewRow eachItemRow in m_dataGridView.Rows)
            {
                if (eachItemRow.Index != checkTargetItemRowIndex && eachItemRow.Cells[0].Value.ToString() == checkTargetItemValue)
                {
                    foundDuplicateItem = true;
                    break;
                }
            }

            return foundDuplicateItem;
        }

        ///////////////////////////////////////////////////////////
        private void SetPlaySoundFlagToAllCell(bool playSound)
        {
            // A new list is built on every call, so it holds the checked cells as of the latest
            // PlaySound.
            m_listCheckedEventList = new List<EventNameTextCell>();

            foreach (DataGridViewRow eachRow in m_dataGridView.Rows)
            {
                // Cells of any other type are skipped.
                EventNameTextCell eachCell = eachRow.Cells[0] as EventNameTextCell;

                if (eachCell != null)
                {
                    eachCell.PlaySound = playSound;

                    if (eachCell.Checked)
                    {
                        m_listCheckedEventList.Add(eachCell);
                    }
                }
            }

            if (!playSound)
            {
                m_listCheckedEventList = null;
            }
        }

        #region DataGridView events...
        void m_dataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is always a data row here, since column headers are hidden.
            m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = ItemHotColor;
        }

        void m_dataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = this.BackColor;
        }

        /// <summary>
        /// A right click first commits any edit in progress and then moves both the selection and
        /// the current cell to the clicked row. The row context menu therefore acts on that row and
        /// not on the one selected before.
        /// </summary>
        void m_dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Commits the value being typed before the selection moves; if it were not
                // committed, the edit would be left on the previous row.
                m_dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                m_dataGridView.EndEdit();

                m_dataGridView.Rows[e.RowIndex].Selected = true;
                m_dataGridView.CurrentCell = m_dataGridView.Rows[e.RowIndex].Cells[0];
            }
        }

        void m_dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // While sound plays, checks cannot be toggled.
            if(m_dataGridView.ReadOnly) return;

            EventNameTextCell cell = m_dataGridView[e.ColumnIndex, e.RowIndex] as EventNameTextCell;
            if (cell != null)
            {
                // A click inside the cell's ContentBounds leaves it alone; a click elsewhere in
                // the cell toggles the check, tells the patch with a 0.0f argument, and repaints
                // only that cell.
                if (!cell.ContentBounds.Contains(e.Location))
                {
                    cell.Checked = !cell.Checked;

                    Globals.Patch.Event_Activate(cell.Value.ToString(), cell.Checked, 0.0f);

                    m_dataGridView.InvalidateCell(cell);
                }
            }
        }

        void m_dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        void m_dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Keeps the name from before the edit, so CellValueChanged can report it or restore
            // it.
            m_strBeforeItemValue = m_dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString();

            m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = ItemEditingBackColor;
        }

        void m_dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Remembers the edited row so the next SelectionChanged selects it again.
            m_bRowSelectedAfterCellEndEdit = true;
            m_idxSelectedTargetRowAfterCellEndEdit = e.RowIndex;

            // Removes the editing color from the row.
            m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = BackColor;

            m_strBeforeItemValue = string.Empty;
            m_bEndEditWidthEnterKey = false;
        }

        void m_dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            object changedValue = m_dataGridView[e.ColumnIndex, e.RowIndex].Value;

            // A new name is accepted only if it is not null, not blank and not held by another
            // row; for example, "  " or a duplicate name sets the cell back to the value saved in
            // CellBeginEdit.
            if (changedValue != null && !string.IsNullOrWhiteSpace(changedValue.ToString()) && !CheckDuplicateAllOtherItems(changedValue.ToString(), e.RowIndex))
            {
                if (ItemValueChanged != null) ItemValueChanged(this, m_strBeforeItemValue, m_dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString());
            }
            else
            {
                // Writing the old value back raises CellValueChanged again, with the restored
                // name.
                m_dataGridView[e.ColumnIndex, e.RowIndex].Value = m_strBeforeItemValue;
            }
        }

        void m_dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Runs only after an edit; both fields are cleared first, because setting Selected
            // below raises SelectionChanged again.
            if (m_bRowSelectedAfterCellEndEdit && m_idxSelectedTargetRowAfterCellEndEdit != -1)
            {
                int idxSelectedTargetRowAfterCellEndEdit = m_idxSelectedTargetRowAfterCellEndEdit;
                m_bRowSelectedAfterCellEndEdit = false;
                m_idxSelectedTargetRowAfterCellEndEdit = -1;

                // If the grid now has fewer rows than the saved index, the last row is selected
                // instead; an empty grid selects nothing.
                if (idxSelectedTargetRowAfterCellEndEdit >= m_dataGridView.Rows.Count)
                {
                    if (m_dataGridView.Rows.Count > 0) m_dataGridView.Rows[m_dataGridView.Rows.Count - 1].Selected = true;
                }
                else if(idxSelectedTargetRowAfterCellEndEdit >= 0)
                {
                    m_dataGridView.Rows[idxSelectedTargetRowAfterCellEndEdit].Selected = true;
                }
            }

            // ItemSelected is raised only when exactly one row is selected.
            if (ItemSelected != null && m_dataGridView.SelectedRows.Count == 1) ItemSelected(this, m_dataGridView.SelectedRows[0].Cells[0].Value.ToString());
        }

        void m_dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DataGridViewTextBoxEditingControl)
            {
                DataGridViewTextBoxEditingControl tb = (DataGridViewTextBoxEditingControl)e.Control;

                // Removing the handler before adding it keeps it attached once if the same editing
                // control is shown again.
                tb.PreviewKeyDown -= new PreviewKeyDownEventHandler(dgvtbec_PreviewKeyDown);
                tb.PreviewKeyDown += new PreviewKeyDownEventHandler(dgvtbec_PreviewKeyDown);
            }
        }

        void m_dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking Return as handled stops the grid from moving the current cell to the next
            // row on Enter.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
            }
        }

        void m_dataGridView_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The drag data is a string made of the Event kind name, a space and the row's
                // event name; it starts on any move with the left button held.
                DoDragDrop(PatchInfoPanel.ItemKind.Event.ToString() + " " + m_dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString(), DragDropEffects.All);
            }
        }

        void m_dataGridView_MouseEnter(object sender, EventArgs e)
        {
            if (DataGridViewMouseEnter != null) DataGridViewMouseEnter(this);
        }
        #endregion

        #region for context menu strip
        void dgvtbec_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }

        void ngscms_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            NewGameSynthContextMenuStrip contextMenu = sender as NewGameSynthContextMenuStrip;
            if (contextMenu != null)
            {
                foreach (System.Windows.Forms.ToolStripMenuItem eachItemStrip in contextMenu.Items)
                {
                    // Every item is enabled first, then the remove item is limited to one selected
                    // row whose name is not in UneditableEvents.
                    eachItemStrip.Enabled = true;
                    if (eachItemStrip.Text == STR_CONTEXT_MENU_ITEM_REMVOE_BY_DGV)
                    {
                        if (m_dataGridView.SelectedRows.Count == 1)
                        {
                            eachItemStrip.Enabled = !Globals.Patch.UneditableEvents.Contains(m_dataGridView.SelectedRows[0].Cells[0].Value.ToString());
                        }
                        else
                        {
                            eachItemStrip.Enabled = false;
                        }
                    }
                }
            }
        }

        void m_contextMenuStripForRow_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            NewGameSynthContextMenuStrip contextMenu = sender as NewGameSynthContextMenuStrip;
            if (contextMenu != null)
            {
                foreach (System.Windows.Forms.ToolStripItem eachItemStrip in contextMenu.Items)
                {
                    // Add is always enabled; Rename and Remove are disabled when the current row's
                    // name is in UneditableEvents.
                    eachItemStrip.Enabled = true;
                    if (eachItemStrip.Text == STR_CONTEXT_MENU_ITEM_REMOVE || eachItemStrip.Text == STR_CONTEXT_MENU_ITEM_RENAME)
                    {
                        if (CurrentSelectedItem != null)
                        {
                            eachItemStrip.Enabled = !Globals.Patch.UneditableEvents.Contains(CurrentSelectedItem);
                        }
                        else
                        {
                            eachItemStrip.Enabled = false;
                        }
                    }
                }
            }
        }

        void addItem_Click(object sender, EventArgs e)
        {
            // The menu commands call the same public methods that outside callers use, so both
            // paths act on the selected row in the same way.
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
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The grid is not in components, so it is not disposed here; as a child control it is
            // disposed by the base call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_dataGridView = new GameSynthDataGridView();
            this.Column1 = new CustomDataGridViewItems.EventNameTextCellColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AllowUserToAddRows = false;
            this.m_dataGridView.AllowUserToDeleteRows = false;
            this.m_dataGridView.AllowUserToResizeColumns = false;
            this.m_dataGridView.AllowUserToResizeRows = false;
            this.m_dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.m_dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.m_dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridView.ColumnHeadersVisible = false;
            this.m_dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
            this.m_dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_dataGridView.Location = new System.Drawing.Point(0, 0);
            this.m_dataGridView.MultiSelect = false;
            this.m_dataGridView.Name = "m_dataGridView";
            this.m_dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dataGridView.RowHeadersVisible = false;
            this.m_dataGridView.RowTemplate.Height = 21;
            this.m_dataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dataGridView.ShowCellErrors = false;
            this.m_dataGridView.ShowCellToolTips = false;
            this.m_dataGridView.ShowEditingIcon = false;
            this.m_dataGridView.ShowRowErrors = false;
            this.m_dataGridView.Size = new System.Drawing.Size(150, 150);
            this.m_dataGridView.TabIndex = 0;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // PatchInfoEventListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_dataGridView);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PatchInfoEventListPanel";
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
