/*
 * Shows a mixer's chain of effects as a one-column grid on top of MixerListPanelBase, and lets the
 * user add, insert, clear, remove and move rows from a context menu, or reorder rows by dragging
 * them. A drag starts in CellMouseMove, which hooks an extra paint routine into every effect cell
 * and then blocks in DoDragDrop. During the drag, DragOver keeps m_dropTargetData pointing at the
 * row and half under the cursor, and DragDrop consumes it. m_bRaiseAddRowsEvent is switched off
 * around inserts of rows that are moved rather than new, and those paths raise
 * RaiseRowsOrderChanged instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GameSynth.Data.Mixing;

namespace GameSynth.Controls.Mixing
{
    public class MixerEffectsPanel : MixerListPanelBase
    {
        /// <summary>
        /// The enum names double as the Name of the menu items (see ToName).
        /// cmsDataGridView_Opening uses them to find items, and cmiEffect_Click uses them to tell
        /// which Add or Insert drop-down an effect was picked from.
        /// </summary>
        internal enum ContextMenuItems
        {
            Add,
            InsertBefore,
            InsertAfter,
            Clear,
            Remove,
            MoveUp,
            MoveDown
        }
        /// <summary>
        /// Carries rows paired with Effect objects. The grid-based constructor builds each Effect
        /// from the cell value, so only EffectType is filled in. The dictionary constructor passes
        /// along Effect objects the caller already has.
        /// </summary>
        public class EffectRowsEventArgs : MixerListPanelBase.RowsEventArgs
        {
            public Dictionary<DataGridViewRow, Effect> RowEffectDictionary { get; private set; }

            public EffectRowsEventArgs(DataGridView dataGridView, Int32 count, Int32 firstIndex)
                : base(dataGridView, count, firstIndex)
            {
                this.RowEffectDictionary = new Dictionary<DataGridViewRow, Effect>();
                foreach (DataGridViewRow row in this.Rows)
                {
                    if (row.Cells[0] is MixerEffectCell cell)
                    {
                        try
                        {
                            // If the cell value is null or not an Effect.Type, this cast throws
                            // and the empty catch below skips that row, so the dictionary can hold
                            // fewer entries than there are rows.
                            Effect.Type type = (Effect.Type)cell.Value;
                            this.RowEffectDictionary.Add(row, new Effect
                            {
                                EffectType = type
                            });
                        }
                        catch { }
                    }
                }
            }

            /// <summary>
            /// Reads nothing from the grid. AddPresetRows uses it so that listeners receive the
            /// preset's own Effect instances.
            /// </summary>
            public EffectRowsEventArgs(Dictionary<DataGridViewRow, Effect> dicRowEffects)
            {
                this.RowEffectDictionary = dicRowEffects;
            }
        }

        /// <summary>
        /// An immutable pair: the row under the cursor and whether the drop lands above it or below
        /// it.
        /// </summary>
        public class DataGridViewDropTargetData
        {
            public enum DropPositions
            {
                Before,
                After
            }

            public DataGridViewRow Row { get; private set; }
            public DropPositions Position { get; private set; }

            public DataGridViewDropTargetData(DataGridViewRow row, DropPositions position)
            {
                this.Row = row;
                this.Position = position;
            }
        }

        private const UInt32 WM_MOUSEWHEEL = 522U;
        /// <summary>
        /// Null whenever there is no current drop target. DragOver sets it, and DragLeave, DragDrop
        /// and the end of a drag clear it. MixerEffectCellExtraPaint reads it to draw the insertion
        /// marker.
        /// </summary>
        private DataGridViewDropTargetData m_dropTargetData = null;
        /// <summary>
        /// The Environment.TickCount value at the last auto-scroll during a drag. It limits
        /// scrolling to one row per 300 ms.
        /// </summary>
        private Int32 m_lastScrollTime = 0;
        /// <summary>
        /// Found by reflection on a non-public DataGridView method. It stays null if the method is
        /// not found, and drag auto-scrolling is then skipped.
        /// </summary>
        private MethodInfo m_miDataGridViewScrollRowsByCount;

        public MixerEffectsPanel()
        {
            this.m_lblTitle.Text = "Effects";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetupDataGridVeiw();

            // GetMethod returns null rather than throwing when no match exists, which is why
            // QueryContinueDrag checks for null.
            this.m_miDataGridViewScrollRowsByCount = typeof(DataGridView).GetMethod("ScrollRowsByCount", BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// A single fill column whose MixerEffectCell holds the Effect.Type as its value. Other
        /// code always reads Cells[0].
        /// </summary>
        protected override void SetupDataGridViewColumns()
        {
            this.m_dataGridView.RowTemplate.Height = 20;

            MixerEffectCellColumn effectCol = new MixerEffectCellColumn();
            effectCol.HeaderText = "Effects";
            effectCol.Name = "Effects";
            effectCol.Resizable = DataGridViewTriState.False;
            effectCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            this.m_dataGridView.Columns.Add(effectCol);

        }

        /// <summary>
        /// The array order is the menu order. Each of the three Add/Insert entries builds its own
        /// submenu, because a ToolStripItem can belong to only one owner.
        /// </summary>
        protected override NewGameSynthToolStripMenuItem[] GetContextMenuItems()
        {
            return new NewGameSynthToolStripMenuItem[]
                {
                    GetContextMenuItemAddSection(ContextMenuItems.Add),
                    GetContextMenuItemAddSection(ContextMenuItems.InsertBefore),
                    GetContextMenuItemAddSection(ContextMenuItems.InsertAfter),
                    GetContextMenuItem(ContextMenuItems.Clear, cmiClear_Click),
                    GetContextMenuItem(ContextMenuItems.Remove, cmiRemove_Click),
                    GetContextMenuItem(ContextMenuItems.MoveUp, cmiMoveUp_Click),
                    GetContextMenuItem(ContextMenuItems.MoveDown, cmiMoveDown_Click)
                };
        }

        protected override MixerListPanelBase.RowsEventArgs GetRowsEventArgs(Int32 count, Int32 firstIndex)
        {
            return new EffectRowsEventArgs(this.m_dataGridView, count, firstIndex);
        }

        /// <summary>
        /// Input that is not an Effect[] is ignored. Rows are appended with the per-row add event
        /// turned off and grid updates suspended. One RowsAdded event then carries every row paired
        /// with its original Effect. For example, a preset with three effects gives three rows and
        /// a single event with three pairs.
        /// </summary>
        public override void AddPresetRows(Object presentData)
        {
            if (presentData is Effect[] effects)
            {
                this.m_bRaiseAddRowsEvent = false;
                this.m_dataGridView.BeginUpdate(false);
                var dicRowEffects = new Dictionary<DataGridViewRow, Effect>();
                foreach (Effect effect in effects)
                {
                    dicRowEffects.Add(this.AddRow(effect.EffectType, true), effect);
                }
                this.m_dataGridView.EndUpdate();
                this.m_bRaiseAddRowsEvent = true;
                base.RaiseRowsAddedEvent(new EffectRowsEventArgs(dicRowEffects));
            }
        }

        /// <summary>
        /// AllowDrop must be true for the grid to receive DragOver and DragDrop at all.
        /// </summary>
        private void SetupDataGridVeiw()
        {
            this.m_dataGridView.AllowDrop = true;
            this.m_dataGridView.CellMouseDoubleClick += this.m_dataGridView_CellMouseDoubleClick;
            this.m_dataGridView.CellMouseMove += this.m_dataGridView_CellMouseMove;
            this.m_dataGridView.DragOver += this.m_dataGridView_DragOver;
            this.m_dataGridView.DragLeave += this.m_dataGridView_DragLeave;
            this.m_dataGridView.QueryContinueDrag += this.m_dataGridView_QueryContinueDrag;
            this.m_dataGridView.DragDrop += this.m_dataGridView_DragDrop;
        }

        #region ContextMenu

        /// <summary>
        /// Builds one item for each Effect.Type value. The value goes in Tag so cmiEffect_Click can
        /// read back the chosen type. Items are sorted by their text, and every item is then set to
        /// the width of the widest one.
        /// </summary>
        private NewGameSynthToolStripMenuItem[] GetEffectTypeContextMenuItems()
        {
            List<NewGameSynthToolStripMenuItem> effectsItems = new List<NewGameSynthToolStripMenuItem>();
            foreach (Effect.Type effectType in Enum.GetValues(typeof(Effect.Type)))
            {
                NewGameSynthToolStripMenuItem menuItem = GUIUtils.GetContextMenuItem(effectType.ToString());
                menuItem.Tag = effectType;
                menuItem.Click += this.cmiEffect_Click;
                effectsItems.Add(menuItem);
            }
            effectsItems.Sort((i1, i2) => i1.Text.CompareTo(i2.Text));
            effectsItems.ForEach((i1) => { i1.Width = effectsItems.Max((i2) => i2.Width); });
            return effectsItems.ToArray();
        }

        private NewGameSynthToolStripMenuItem GetContextMenuItemAddSection(ContextMenuItems item)
        {
            NewGameSynthToolStripMenuItem menuItem = GUIUtils.GetContextMenuItem(item.ToText());
            menuItem.Name = item.ToName();
            menuItem.Width += menuItem.Height;
            menuItem.DropDown = new GameSynthToolStripDropDown();
            // The drop-down gets the same Name as its parent entry. cmiEffect_Click compares
            // menuItem.Owner.Name against this value to decide between appending and inserting.
            menuItem.DropDown.Name = menuItem.Name;
            ToolStripItemCollection menuItemDropDownItems = menuItem.DropDown.Items;
            ToolStripItem[] menuItems = this.GetEffectTypeContextMenuItems();
            menuItemDropDownItems.AddRange(menuItems);
            return menuItem;
        }

        private NewGameSynthToolStripMenuItem GetContextMenuItem(ContextMenuItems item, EventHandler clickEvent)
        {
            NewGameSynthToolStripMenuItem menuItem = GUIUtils.GetContextMenuItem(item.ToText());
            menuItem.Name = item.ToName();
            menuItem.Enabled = true;
            if (clickEvent != null)
                menuItem.Click += clickEvent;
            return menuItem;
        }

        #endregion

        /// <summary>
        /// Rows.Add(effectType) appends at the end and returns the new index, so the row is always
        /// added last. Callers that insert elsewhere move it afterwards. The row is also scrolled
        /// into view.
        /// </summary>
        private DataGridViewRow AddRow(Effect.Type effectType, Boolean selected = true)
        {
            DataGridViewRow newRow = this.m_dataGridView.Rows[this.m_dataGridView.Rows.Add(effectType)];
            if (newRow.Cells[0] is MixerEffectCell cell)
            {
                cell.EffectName = effectType.ToString();
            }

            newRow.Selected = selected;
            this.m_dataGridView.FirstDisplayedScrollingRowIndex = newRow.Index;

            return newRow;
        }

        /// <summary>
        /// Draws the insertion marker on the target row only. It is a black line on the cell's edge
        /// plus a second line one pixel inside it, in a colour derived from BackColor. For a cell
        /// with Top 40 and Bottom 60, Before draws at y 40 and 41, and After at y 59 and 58.
        /// </summary>
        private void MixerEffectCellExtraPaint(MixerEffectCell cell, Graphics g, Int32 rowIndex, Rectangle cellBounds)
        {
            if (this.m_dropTargetData != null &&
                this.m_dropTargetData.Row == this.m_dataGridView.Rows[rowIndex])
            {
                Int32 y = cellBounds.Top;
                if (this.m_dropTargetData.Position == DataGridViewDropTargetData.DropPositions.After)
                    y = cellBounds.Bottom - 1;
                g.DrawLine(Pens.Black, cellBounds.Left, y, cellBounds.Right, y);
                using (Pen myPen = new Pen(GUIUtils.GetColorFromColor(this.BackColor, 0.5f, 255), 1f))
                {
                    y = cellBounds.Top + 1;
                    if (this.m_dropTargetData.Position == DataGridViewDropTargetData.DropPositions.After)
                        y = cellBounds.Bottom - 2;
                    g.DrawLine(myPen, cellBounds.Left, y, cellBounds.Right, y);
                }
            }
        }

        /// <summary>
        /// Double-clicking a cell only shows a message box; no editor is opened here.
        /// </summary>
        private void m_dataGridView_CellMouseDoubleClick(Object sender, DataGridViewCellMouseEventArgs e)
        {
            MessageBox.Show("Please open edit window");
        }

        /// <summary>
        /// A drag starts only when the left button is held and the pointer leaves the cell
        /// rectangle shrunk by 10 px on each side and 5 px on top and bottom. For a 200×20 cell at
        /// (0,40), the inner area is 180×10 at (10,45), so moving above y 45 or to y 55 or below
        /// starts the drag.
        /// </summary>
        private void m_dataGridView_CellMouseMove(Object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.RowIndex >= 0)
            {
                Rectangle dragBounds = this.m_dataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                dragBounds.Inflate(-10, -5);
                if (!dragBounds.Contains(this.m_dataGridView.PointToClient(Control.MousePosition)))
                {
                    // The hot background is disabled and ExtraPaint is hooked on every effect
                    // cell, so the drop marker can be drawn while dragging.
                    foreach (DataGridViewRow row in this.m_dataGridView.Rows)
                    {
                        if (row.Cells[0] is MixerEffectCell cell)
                        {
                            cell.AllowHotBackgroundColor = false;
                            cell.ExtraPaint = MixerEffectCellExtraPaint;
                        }
                    }

                    this.m_dropTargetData = null;
                    // DoDragDrop blocks until the drag ends, so the restore loop below runs after
                    // either a drop or a cancel. The row itself is the drag data, and DragOver and
                    // DragDrop read it back by type.
                    this.m_dataGridView.DoDragDrop(this.m_dataGridView.Rows[e.RowIndex], DragDropEffects.Move);
                    // Cleared again because a cancelled drag, or a drop outside the grid, leaves
                    // the last target set.
                    this.m_dropTargetData = null;

                    foreach (DataGridViewRow row in this.m_dataGridView.Rows)
                    {
                        if (row.Cells[0] is MixerEffectCell cell)
                        {
                            cell.AllowHotBackgroundColor = true;
                            cell.ExtraPaint = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First removes the old marker by repainting its row. It then looks for a displayed row
        /// under the cursor other than the dragged row. The upper half of that row means Before and
        /// the lower half means After. For example, a row at Top 40 with height 20 gives Before for
        /// y 40–49 and After for y 50–59. If no row matches, no target is set and the handler does
        /// not set e.Effect.
        /// </summary>
        private void m_dataGridView_DragOver(Object sender, DragEventArgs e)
        {
            if (this.m_dropTargetData != null)
            {
                var invalidateRowIndex = this.m_dropTargetData.Row.Index;
                this.m_dropTargetData = null;
                this.m_dataGridView.InvalidateRow(invalidateRowIndex);
            }

            var dragRow = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (dragRow != null)
            {
                var clientPoint = this.m_dataGridView.PointToClient(Control.MousePosition);
                foreach (DataGridViewRow row in this.m_dataGridView.Rows)
                {
                    // Rows that are not displayed return an empty rectangle, which contains no
                    // point, so only visible rows can become targets.
                    var cellBounds = this.m_dataGridView.GetRowDisplayRectangle(row.Index, false);
                    if (row != dragRow && cellBounds.Contains(clientPoint))
                    {
                        this.m_dropTargetData = new DataGridViewDropTargetData(row, clientPoint.Y < cellBounds.Top + cellBounds.Height / 2 ?
                            DataGridViewDropTargetData.DropPositions.Before : DataGridViewDropTargetData.DropPositions.After);
                        e.Effect = e.AllowedEffect;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The marker is removed when the pointer leaves the grid, so no stale line stays painted.
        /// </summary>
        private void m_dataGridView_DragLeave(Object sender, EventArgs e)
        {
            if (this.m_dropTargetData != null)
            {
                var invalidateRowIndex = this.m_dropTargetData.Row.Index;
                this.m_dropTargetData = null;
                this.m_dataGridView.InvalidateRow(invalidateRowIndex);
            }
        }

        /// <summary>
        /// Runs repeatedly while the drag is in progress. When the pointer is at or above the
        /// grid's top edge, or at or below its bottom edge, it scrolls one row through the
        /// reflected method. It skips any call within 300 ms of the last scroll.
        /// </summary>
        private void m_dataGridView_QueryContinueDrag(Object sender, QueryContinueDragEventArgs e)
        {
            if (this.m_miDataGridViewScrollRowsByCount != null)
            {
                if ((System.Environment.TickCount - this.m_lastScrollTime) < 300) // Do not scroll to fast
                    return;
                var clientPoint = this.m_dataGridView.PointToClient(Control.MousePosition);
                if (clientPoint.Y <= this.m_dataGridView.ClientRectangle.Top)
                {
                    this.m_lastScrollTime = System.Environment.TickCount;
                    // The arguments are a row count of -1 and SmallDecrement. Refresh repaints at
                    // once, because this handler runs inside the blocking drag loop.
                    this.m_miDataGridViewScrollRowsByCount.Invoke(this.m_dataGridView, new Object[] { -1, ScrollEventType.SmallDecrement });
                    this.m_dataGridView.Refresh();
                }
                else if (clientPoint.Y >= this.m_dataGridView.ClientRectangle.Bottom)
                {
                    this.m_lastScrollTime = System.Environment.TickCount;
                    this.m_miDataGridViewScrollRowsByCount.Invoke(this.m_dataGridView, new Object[] { 1, ScrollEventType.SmallIncrement });
                    this.m_dataGridView.Refresh();
                }
            }
        }

        /// <summary>
        /// The dragged row is removed before the target index is read, because removal shifts every
        /// later row up by one. For rows A, B, C, D, dropping A after C removes A, finds C at index
        /// 1, and inserts A at 2, giving B, C, A, D.
        /// </summary>
        private void m_dataGridView_DragDrop(Object sender, DragEventArgs e)
        {
            var dragRow = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (dragRow != null && this.m_dropTargetData != null)
            {
                this.m_dataGridView.Rows.Remove(dragRow);
                var insertIndex = this.m_dropTargetData.Row.Index;
                if (this.m_dropTargetData.Position == DataGridViewDropTargetData.DropPositions.After)
                    insertIndex++;
                // The per-row add event is turned off because the reinserted row is not new. The
                // change is reported as an order change instead.
                this.m_bRaiseAddRowsEvent = false;
                this.m_dataGridView.Rows.Insert(insertIndex, dragRow);
                this.m_bRaiseAddRowsEvent = true;
                dragRow.Selected = true;
                base.RaiseRowsOrderChanged();
                this.m_dropTargetData = null;
                this.m_dataGridView.Refresh();
            }
        }

        /// <summary>
        /// Clear needs at least one row. Add is never changed here. When exactly one row is
        /// selected, MoveUp is off for the first row and MoveDown is off for the last; with three
        /// rows and index 2 selected, MoveUp is enabled and MoveDown is disabled.
        /// </summary>
        protected override void cmsDataGridView_Opening(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.m_dataGridView.ContextMenuStrip.Items[ContextMenuItems.Clear.ToName()].Enabled = this.m_dataGridView.Rows.Count != 0;
            if (this.m_dataGridView.SelectedRows.Count != 1)
            {
                // Disable all other items unless exactly one row is selected
                foreach (ContextMenuItems item in Enum.GetValues(typeof(ContextMenuItems)))
                {
                    if (item == ContextMenuItems.Add || item == ContextMenuItems.Clear)
                        continue;
                    this.m_dataGridView.ContextMenuStrip.Items[item.ToName()].Enabled = false;
                }
            }
            else
            {
                this.m_dataGridView.ContextMenuStrip.Items[ContextMenuItems.InsertBefore.ToName()].Enabled = true;
                this.m_dataGridView.ContextMenuStrip.Items[ContextMenuItems.InsertAfter.ToName()].Enabled = true;
                this.m_dataGridView.ContextMenuStrip.Items[ContextMenuItems.Remove.ToName()].Enabled = true;
                this.m_dataGridView.ContextMenuStrip.Items[ContextMenuItems.MoveUp.ToName()].Enabled = this.m_dataGridView.SelectedRows[0].Index != 0;
                this.m_dataGridView.ContextMenuStrip.Items[ContextMenuItems.MoveDown.ToName()].Enabled = this.m_dataGridView.SelectedRows[0].Index != (this.m_dataGridView.Rows.Count - 1);
            }
            base.cmsDataGridView_Opening(sender, e);
        }

        /// <summary>
        /// Only items inside a GameSynthToolStripDropDown are handled. The drop-down's Name decides
        /// the position: Add leaves the row appended and selected. Insert removes it again and
        /// reinserts it at the selected row's index, or that index plus one for InsertAfter; with
        /// the selected row at 2, InsertAfter puts it at 3.
        /// </summary>
        private void cmiEffect_Click(Object sender, EventArgs e)
        {
            if (sender is NewGameSynthToolStripMenuItem menuItem && menuItem.Owner is GameSynthToolStripDropDown)
            {
                // Get selected row for calculating the insert position
                DataGridViewRow selectedRow = null;
                // The Insert entries are enabled only when exactly one row is selected, which is
                // why selectedRow is not checked for null below.
                if (this.m_dataGridView.SelectedRows.Count == 1)
                    selectedRow = this.m_dataGridView.SelectedRows[0];

                // Add new row
                var newRow = this.AddRow((Effect.Type)menuItem.Tag, (menuItem.Owner.Name == ContextMenuItems.Add.ToName()));

                if (menuItem.Owner.Name != ContextMenuItems.Add.ToName())
                {
                    // The new row sits at the end of the grid, so removing it leaves
                    // selectedRow.Index unchanged for the insert below.
                    this.m_dataGridView.Rows.Remove(newRow);
                    this.m_bRaiseAddRowsEvent = false;
                    this.m_dataGridView.Rows.Insert(selectedRow.Index + ((menuItem.Owner.Name == ContextMenuItems.InsertBefore.ToName()) ? 0 : 1), newRow);
                    this.m_bRaiseAddRowsEvent = true;
                    newRow.Selected = true;
                    this.m_dataGridView.FirstDisplayedScrollingRowIndex = newRow.Index;
                    base.RaiseRowsOrderChanged();
                }
            }
        }

        /// <summary>
        /// Rows are cleared only after the user answers Yes in the confirmation box.
        /// </summary>
        private void cmiClear_Click(Object sender, EventArgs e)
        {
            if (GameSynthMessageBox.Show(this.m_dataGridView, "Do you really want to clear all effects?", "Confirmation",
                GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == DialogResult.Yes)
            {
                base.ClearAllRows();
            }
        }

        /// <summary>
        /// The Remove, MoveUp and MoveDown entries delegate directly to the base class's selection
        /// helpers.
        /// </summary>
        private void cmiRemove_Click(Object sender, EventArgs e)
        {
            base.RemoveSelectedRows();
        }

        private void cmiMoveUp_Click(Object sender, EventArgs e)
        {
            base.MoveSelectedRow(true);
        }

        private void cmiMoveDown_Click(Object sender, EventArgs e)
        {
            base.MoveSelectedRow(false);
        }
    }

    /// <summary>
    /// ToName returns the enum member name, which must match the Name given to each menu item so
    /// lookups by name succeed. ToText gives the visible label and throws ArgumentException for any
    /// value it does not list.
    /// </summary>
    static class MixerEffectPanelContextMenuItemsExt
    {
        public static String ToName(this MixerEffectsPanel.ContextMenuItems value)
        {
            return value.ToString();
        }

        public static String ToText(this MixerEffectsPanel.ContextMenuItems value)
        {
            switch (value)
            {
                case MixerEffectsPanel.ContextMenuItems.Add: return "Add effects";
                case MixerEffectsPanel.ContextMenuItems.Clear: return "Clear all effects";
                case MixerEffectsPanel.ContextMenuItems.Remove: return "Remove selected row";
                case MixerEffectsPanel.ContextMenuItems.InsertBefore: return "Insert effect before selected row";
                case MixerEffectsPanel.ContextMenuItems.InsertAfter: return "Insert effect after selected row";
                case MixerEffectsPanel.ContextMenuItems.MoveUp: return "Move up selected row";
                case MixerEffectsPanel.ContextMenuItems.MoveDown: return "Move down selected row";
                default: throw new ArgumentException();
            }
        }
    }
}
