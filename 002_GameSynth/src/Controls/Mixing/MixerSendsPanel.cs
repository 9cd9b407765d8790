/*
 * A one-column grid panel in which each row holds a MixerSendCell for one destination bus. The
 * panel keeps no send values of its own. Each cell's get/update requests for level and mode are
 * forwarded to this panel's events, keyed by bus name, and the host's return value goes back to
 * the cell. Rows are added in bulk by AddPresetRows or one at a time from the Add context submenu,
 * which is rebuilt from GetBusNames whenever the menu opens. Grid mouse moves and releases are
 * passed to the static MixerSendCell.UpdateSliderValueTarget, so a slider drag is tracked anywhere
 * over the grid. m_bRaiseAddRowsEvent is cleared while rows are added in code.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace GameSynth.Controls.Mixing
{
    /// <summary>
    /// Mixer sends panel.
    /// </summary>
    public class MixerSendsPanel : MixerListPanelBase
    {
        #region Constants

        /// <summary>
        /// Each constant is both the menu text and the item's Name key, which later lookups in
        /// ContextMenuStrip.Items rely on.
        /// </summary>
        private const string CONTEXT_MENU_ITEM_ADD_SEND = "Add";
        private const string CONTEXT_MENU_ITEM_CLEAR_ALL = "Clear";
        private const string CONTEXT_MENU_ITEM_REMOVE_ONE = "Remove";

        #endregion

        #region Delegates

        /// <summary>
        /// Represents the method that returns MixerSendsPanel bus names.
        /// </summary>
        public delegate string[] MixerSendsPanelGetBusNamesEventHandler(MixerSendsPanel sender);

        /// <summary>
        /// Represents the method that return/update MixerSendsPanel send level.
        /// </summary>
        public delegate float MixerSendsPanelSendLevelEventHandler(MixerSendsPanel sender, MixerSendsPanelEventArgs e);

        /// <summary>
        /// Represents the method that return/update MixerSendsPanel send mode.
        /// </summary>
        public delegate GameSynth.Data.Mixing.Send.Modes MixerSendsPanelSendModeEventHandler(MixerSendsPanel sender, MixerSendsPanelEventArgs e);

        #endregion

        #region Events

        /// <summary>
        /// Supplies the names for the Add submenu. With no subscriber, or a null result, the
        /// submenu is left empty.
        /// </summary>
        public event MixerSendsPanelGetBusNamesEventHandler GetBusNames;
        public event MixerSendsPanelSendLevelEventHandler GetSendLevel;
        /// <summary>
        /// The float returned by the handler is passed back to the cell that made the request.
        /// </summary>
        public event MixerSendsPanelSendLevelEventHandler UpdateSendLevel;
        public event MixerSendsPanelSendModeEventHandler GetSendMode;
        public event MixerSendsPanelSendModeEventHandler UpdateSendMode;

        #endregion

        #region Classes

        /// <summary>
        /// The destination bus name is what identifies which send a request is about.
        /// </summary>
        public class MixerSendsPanelEventArgs : EventArgs
        {
            public string DestinationBusName { get; private set; }
            public MixerSendsPanelEventArgs(string destBusName)
            {
                this.DestinationBusName = destBusName;
            }
        }

        public class UpdateSendLevelEventArgs : MixerSendsPanelEventArgs
        {
            public float Level { get; private set; }
            public UpdateSendLevelEventArgs(string destBusName, float level)
                : base(destBusName)
            {
                this.Level = level;
            }
        }

        public class UpdateSendModeEventArgs : MixerSendsPanelEventArgs
        {
            public GameSynth.Data.Mixing.Send.Modes Mode { get; private set; }
            public UpdateSendModeEventArgs(string destBusName, GameSynth.Data.Mixing.Send.Modes mode)
                : base(destBusName)
            {
                this.Mode = mode;
            }
        }

        #endregion

        #region Initialization

        public MixerSendsPanel()
            : base()
        {
            this.m_lblTitle.Text = "Sends";
        }

        #endregion

        #region Base Overrides

        protected override void Dispose(bool disposing)
        {
            // Before base disposal, calls ReleaseResources on each row's cell that is a
            // MixerSendCell. This runs whatever the value of disposing.
            for (int i = 0; i < this.m_dataGridView.RowCount; i++)
            {
                MixerSendCell sendCell = this.m_dataGridView[0, i] as MixerSendCell;
                if (sendCell != null)
                {
                    sendCell.ReleaseResources();
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The mouse handlers are attached here, once per OnLoad call.
            this.SetupDataGridVeiw();
        }

        protected override void SetupDataGridViewColumns()
        {
            // Set on the template before any rows exist, so every row created later is 60 high.
            this.m_dataGridView.RowTemplate.Height = 60;

            MixerSendCellColumn cellColumn = new MixerSendCellColumn();
            cellColumn.HeaderText = "Sends";
            cellColumn.Name = "Sends";
            cellColumn.Resizable = DataGridViewTriState.False;
            cellColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // This is the only column, which is why cells are read from column index 0 throughout
            // the panel.
            this.m_dataGridView.Columns.Add(cellColumn);
        }

        protected override NewGameSynthToolStripMenuItem[] GetContextMenuItems()
        {
            NewGameSynthToolStripMenuItem cmiAdd = GUIUtils.GetContextMenuItem(MixerSendsPanel.CONTEXT_MENU_ITEM_ADD_SEND);
            cmiAdd.Name = MixerSendsPanel.CONTEXT_MENU_ITEM_ADD_SEND;
            // Starts empty; SetupDataGridViewContextMenuItemBusNameDropDown fills it each time the
            // menu opens.
            cmiAdd.DropDown = new GameSynthToolStripDropDown();
            // The item grows by its own height, for example 80 wide by 20 high becomes 100 wide.
            cmiAdd.Width += cmiAdd.Height;

            NewGameSynthToolStripMenuItem cmiClear = GUIUtils.GetContextMenuItem(MixerSendsPanel.CONTEXT_MENU_ITEM_CLEAR_ALL);
            cmiClear.Name = MixerSendsPanel.CONTEXT_MENU_ITEM_CLEAR_ALL;
            cmiClear.Click += new System.EventHandler(cmiClear_Click);

            NewGameSynthToolStripMenuItem cmiRemove = GUIUtils.GetContextMenuItem(MixerSendsPanel.CONTEXT_MENU_ITEM_REMOVE_ONE);
            cmiRemove.Name = MixerSendsPanel.CONTEXT_MENU_ITEM_REMOVE_ONE;
            cmiRemove.Click += new System.EventHandler(cmiRemove_Click);

            return new NewGameSynthToolStripMenuItem[] { cmiAdd, cmiClear, cmiRemove };
        }

        public override void AddPresetRows(object presentData)
        {
            // Anything that is not a Send array, including null, is ignored.
            Data.Mixing.Send[] sendArray = presentData as Data.Mixing.Send[];
            if (sendArray != null)
            {
                // Cleared so that rows added here are not reported as rows-added; set back to true
                // after the loop.
                this.m_bRaiseAddRowsEvent = false;

                this.m_dataGridView.BeginUpdate(false);
                foreach (Data.Mixing.Send send in sendArray)
                {
                    // Rows.Add() returns the new row's index. The row's first cell comes from the
                    // MixerSendCellColumn.
                    DataGridViewRow newRow = this.m_dataGridView.Rows[this.m_dataGridView.Rows.Add()];
                    this.SetupSendCell(newRow.Cells[0] as MixerSendCell, send.SendDestination);
                }
                this.m_dataGridView.EndUpdate();

                this.m_bRaiseAddRowsEvent = true;
            }
        }

        #endregion

        #region Public

        public void UpdateSendDestinationBusNames(string oldBusName, string newBusName)
        {
            for (int i = 0; i < this.m_dataGridView.RowCount; i++)
            {
                MixerSendCell sendCell = this.m_dataGridView[0, i] as MixerSendCell;
                // Only cells whose bus name equals oldBusName exactly are renamed.
                if (sendCell != null && sendCell.DestinationBusName == oldBusName)
                {
                    sendCell.SetBusName(newBusName);
                }
            }
        }

        #endregion

        #region Helpers

        private void SetupDataGridVeiw()
        {
            this.m_dataGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(m_dataGridView_MouseMove);
            this.m_dataGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(m_dataGridView_MouseUp);
        }

        private void SetupDataGridViewContextMenuItemBusNameDropDown()
        {
            NewGameSynthToolStripMenuItem cmiAdd = this.m_dataGridView.ContextMenuStrip.Items[MixerSendsPanel.CONTEXT_MENU_ITEM_ADD_SEND] as NewGameSynthToolStripMenuItem;
            if (cmiAdd != null && cmiAdd.DropDown != null)
            {
                // Existing items are copied out, the collection is cleared, and then each item is
                // unhooked and disposed, so old items keep no handler pointing back at this panel.
                List<NewGameSynthToolStripMenuItem> listItems = new List<NewGameSynthToolStripMenuItem>();

                for (int i = 0; i < cmiAdd.DropDown.Items.Count; i++)
                {
                    listItems.Add(cmiAdd.DropDown.Items[i] as NewGameSynthToolStripMenuItem);
                }

                cmiAdd.DropDown.Items.Clear();

                for (int i = 0; i < listItems.Count; i++)
                {
                    if (listItems[i] != null)
                    {
                        listItems[i].Click -= new System.EventHandler(cmiBusName_Click);
                        listItems[i].Dispose();
                        listItems[i] = null;
                    }
                }
                listItems.Clear();

                // GetBusNames is invoked twice, once for the null check and once for the loop, so
                // the host's handler runs twice each time the menu opens.
                if (this.GetBusNames != null && this.GetBusNames(this) != null)
                {
                    foreach (string name in this.GetBusNames(this))
                    {
                        NewGameSynthToolStripMenuItem cmi = GUIUtils.GetContextMenuItem(name);
                        cmi.Click += new System.EventHandler(cmiBusName_Click);
                        listItems.Add(cmi);
                    }

                    // Every item gets the width of the widest one, giving the submenu a uniform
                    // width; widths 60, 90 and 75 all become 90.
                    listItems.ForEach(delegate(NewGameSynthToolStripMenuItem i1)
                    {
                        i1.Width = listItems.Max(delegate(NewGameSynthToolStripMenuItem i2)
                        {
                            return i2.Width;
                        });
                    });

                    cmiAdd.DropDown.Items.AddRange(listItems.ToArray());
                }
            }
        }

        /// <summary>
        /// A null cell is ignored. Otherwise the bus name is set and the cell's four request events
        /// are routed to this panel's forwarding handlers.
        /// </summary>
        public void SetupSendCell(MixerSendCell cellSend, string destBusName)
        {
            if (cellSend != null)
            {
                cellSend.SetBusName(destBusName);

                cellSend.GetSendLevel += new MixerSendCell.SendLevelEventHandler(cellSend_GetSendLevel);
                cellSend.UpdateSendLevel += new MixerSendCell.SendLevelEventHandler(cellSend_UpdateSendLevel);
                cellSend.GetSendMode += new MixerSendCell.SendModeEventHandler(cellSend_GetSendMode);
                cellSend.UpdateSendMode += new MixerSendCell.SendModeEventHandler(cellSend_UpdateSendMode);
            }
        }

        #endregion

        #region GUI Events

        private void m_dataGridView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Acts only while the left button is held and some cell is registered as the drag
            // target.
            if (MixerSendCell.UpdateSliderValueTarget != null && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                MixerSendCell.UpdateSliderValueTarget.UpdateSliderValue(true);
            }
        }

        private void m_dataGridView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MixerSendCell.UpdateSliderValueTarget != null && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Releasing the left button tells the target cell that the value change has
                // finished.
                MixerSendCell.UpdateSliderValueTarget.FinishedValueUpdate();
            }
        }

        protected override void cmsDataGridView_Opening(object sender, CancelEventArgs e)
        {
            // The bus list is rebuilt before the menu shows. Clear is enabled only when rows
            // exist; Remove only when exactly one row is selected.
            this.SetupDataGridViewContextMenuItemBusNameDropDown();
            this.m_dataGridView.ContextMenuStrip.Items[MixerSendsPanel.CONTEXT_MENU_ITEM_CLEAR_ALL].Enabled = (this.m_dataGridView.Rows.Count != 0);
            this.m_dataGridView.ContextMenuStrip.Items[MixerSendsPanel.CONTEXT_MENU_ITEM_REMOVE_ONE].Enabled = (this.m_dataGridView.SelectedRows.Count == 1);
            base.cmsDataGridView_Opening(sender, e);
        }

        private void cmiBusName_Click(object sender, System.EventArgs e)
        {
            NewGameSynthToolStripMenuItem busNameItem = sender as NewGameSynthToolStripMenuItem;
            if (busNameItem != null)
            {
                // The flag is cleared so that Rows.Add does not report the row before its cell is
                // set up. The event is raised once by hand after the flag is restored, so
                // listeners see the bus name already set.
                this.m_bRaiseAddRowsEvent = false;
                
                DataGridViewRow newRow = this.m_dataGridView.Rows[this.m_dataGridView.Rows.Add()];
                newRow.Selected = true;
                // Scrolls the grid so that the new, selected row is the first one visible.
                this.m_dataGridView.FirstDisplayedScrollingRowIndex = newRow.Index;

                this.SetupSendCell(newRow.Cells[0] as MixerSendCell, busNameItem.Text);
                this.m_dataGridView.InvalidateRow(newRow.Index);

                this.m_bRaiseAddRowsEvent = true;

                this.RaiseRowsAddedEvent(new RowsEventArgs(newRow));
            }
        }

        private void cmiClear_Click(object sender, EventArgs e)
        {
            // Rows are cleared only if the user answers Yes.
            if (GameSynthMessageBox.Show(this.m_dataGridView, "Do you really want to clear all sends?", "Confirmation", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                this.ClearAllRows();
            }
        }

        private void cmiRemove_Click(object sender, EventArgs e)
        {
            this.RemoveSelectedRows();
        }

        /// <summary>
        /// Forwards the cell's request with its bus name. With no subscriber this throws
        /// NotImplementedException.
        /// </summary>
        private GameSynth.Data.Mixing.Send.Modes cellSend_GetSendMode(MixerSendCell sender, MixerSendCell.MixerSendCellEventArgs e)
        {
            if (this.GetSendMode != null)
            {
                return this.GetSendMode(this, new MixerSendsPanelEventArgs(e.DestinationBusName));
            }
            throw new NotImplementedException();
        }

        private float cellSend_GetSendLevel(MixerSendCell sender, MixerSendCell.MixerSendCellEventArgs e)
        {
            if (this.GetSendLevel != null)
            {
                return this.GetSendLevel(this, new MixerSendsPanelEventArgs(e.DestinationBusName));
            }
            throw new NotImplementedException();
        }

        private float cellSend_UpdateSendLevel(MixerSendCell sender, MixerSendCell.MixerSendCellEventArgs e)
        {
            // Requires the cell's derived update arguments. If the arguments are of the base type,
            // or there is no subscriber, this throws NotImplementedException.
            MixerSendCell.UpdateSendLevelEventArgs args = e as MixerSendCell.UpdateSendLevelEventArgs;
            if (this.UpdateSendLevel != null && args != null)
            {
                return this.UpdateSendLevel(this, new UpdateSendLevelEventArgs(args.DestinationBusName, args.Level));
            }
            throw new NotImplementedException();
        }

        private GameSynth.Data.Mixing.Send.Modes cellSend_UpdateSendMode(MixerSendCell sender, MixerSendCell.MixerSendCellEventArgs e)
        {
            // Works the same way as the level update: the mode and bus name are copied into this
            // panel's own argument type before forwarding.
            MixerSendCell.UpdateSendModeEventArgs args = e as MixerSendCell.UpdateSendModeEventArgs;
            if (this.UpdateSendMode != null && args != null)
            {
                return this.UpdateSendMode(this, new UpdateSendModeEventArgs(args.DestinationBusName, args.Mode));
            }
            throw new NotImplementedException();
        }

        #endregion
    }
}
