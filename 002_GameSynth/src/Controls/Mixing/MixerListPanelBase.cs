/*
 * Provides an abstract user control that shows a titled, single-selection list of grid rows and
 * reports row additions, removals and reorders through its own RowsAdded, RowsRemoved and
 * RowsOrderChanged events. Derived classes supply the columns, the context menu items and the
 * preset rows, and OnLoad wires these in after InitializeComponent has built the grid and title
 * label. Rows added to the grid are reported through the grid's RowsAdded handler, while InsertRow
 * turns that path off with m_bRaiseAddRowsEvent so that a move reports only RowsOrderChanged.
 * Focus changes in direct child controls are passed on as the panel's own focus events.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace GameSynth.Controls.Mixing
{
    public abstract partial class MixerListPanelBase : UserControl
    {
        #region Properties
        /// <summary>
        /// Reads and writes the title label's text directly, so there is no separate backing field.
        /// </summary>
        public string Title
        {
            get { return this.m_lblTitle.Text; }
            set { this.m_lblTitle.Text = value; }
        }
        #endregion // Properties

        #region Fields

        // Indicates whether the rows-added event is raised.
        protected bool m_bRaiseAddRowsEvent = true;

        #endregion // Fields

        #region Events

        /// <summary>
        /// Carries the affected rows as an array of references to the grid's own row objects; the
        /// parameterless constructor leaves Rows null.
        /// </summary>
        public class RowsEventArgs : EventArgs
        {
            public DataGridViewRow[] Rows { get; private set; }

            public RowsEventArgs()
            {
            }

            /// <summary>
            /// Takes count consecutive rows starting at firstIndex, so count 2 and firstIndex 3
            /// yields rows 3 and 4; any index past the last row makes the grid's row indexer throw.
            /// </summary>
            public RowsEventArgs(DataGridView dataGridView, int count, int firstIndex)
            {
                this.Rows = new DataGridViewRow[count];
                for (int i = 0; i < count; ++i)
                {
                    this.Rows[i] = dataGridView.Rows[i + firstIndex];
                }
            }

            public RowsEventArgs(DataGridViewRow row)
            {
                this.Rows = new DataGridViewRow[] { row };
            }
        }

        public delegate void MixerListPanelBaseRowsEventHandler(MixerListPanelBase sender,
            RowsEventArgs e);
        public event MixerListPanelBaseRowsEventHandler RowsAdded;
        public event MixerListPanelBaseRowsEventHandler RowsRemoved;
        public event MixerListPanelBaseRowsEventHandler RowsOrderChanged;

        #endregion // Events

        #region Constructors

        /// <summary>
        /// The Disposed handler clears all three row events once the control is disposed.
        /// </summary>
        public MixerListPanelBase()
        {
            this.InitializeComponent();

            this.Disposed += new EventHandler(
                this.MixerListPanelBase_Disposed);
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// The abstract setup calls happen here rather than in the constructor, so they run after
        /// derived constructors have finished; the grid handlers go first, then the columns, then
        /// the context menu.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.SetupDataGridView();
            this.SetupDataGridViewColumns();
            this.SetupDataGridViewContextMenuStrip();

            this.m_lblTitle.MouseDown += new MouseEventHandler(
                this.m_lblTitle_MouseDown);

            base.OnLoad(e);
        }

        /// <summary>
        /// The grid background is this BackColor scaled by 0.9, and setting it fires the grid
        /// handler that recolours the vertical scroll bar panel.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            //
            // Note that setting the BackgroundColor property
            // needs to be done after setting this.BackColor.
            //
            this.m_dataGridView.BackgroundColor =
                GUIUtils.GetColorFromColor(this.BackColor, 0.9f);

            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Each direct child gets focus handlers that raise this control's GotFocus and LostFocus,
        /// so a subscriber to the panel sees focus entering the grid or the title panel.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            e.Control.GotFocus += new EventHandler(this.ctrlChild_GotFocus);
            e.Control.LostFocus += new EventHandler(this.ctrlChild_LostFocus);

            base.OnControlAdded(e);
        }

        #region General Methods

        protected abstract void SetupDataGridViewColumns();

        /// <summary>
        /// Returning null leaves the grid with no context menu, as
        /// SetupDataGridViewContextMenuStrip checks for it.
        /// </summary>
        protected abstract NewGameSynthToolStripMenuItem[] GetContextMenuItems();

        public abstract void AddPresetRows(object presentData);

        /// <summary>
        /// Virtual so a derived panel can build its own arguments for newly added rows; the base
        /// version copies the added block straight from the grid.
        /// </summary>
        protected virtual RowsEventArgs GetRowsEventArgs(int count, int firstIndex)
        {
            return new RowsEventArgs(this.m_dataGridView, count, firstIndex);
        }

        /// <summary>
        /// Raises nothing when there are no subscribers or while InsertRow has cleared
        /// m_bRaiseAddRowsEvent.
        /// </summary>
        protected void RaiseRowsAddedEvent(RowsEventArgs e)
        {
            if (this.RowsAdded != null)
            {
                if (m_bRaiseAddRowsEvent == true)
                {
                    this.RowsAdded(this, e);
                }
            }
        }

        /// <summary>
        /// Reports every row in its current order, starting at index 0.
        /// </summary>
        protected void RaiseRowsOrderChanged()
        {
            if (this.RowsOrderChanged != null)
            {
                this.RowsOrderChanged(this, new RowsEventArgs(this.m_dataGridView,
                    this.m_dataGridView.Rows.Count, 0));
            }
        }

        /// <summary>
        /// Moves a row one place; the neighbour is captured before the removal, so its index after
        /// the shift gives the target, e.g. moving row 2 down finds the neighbour at 3, which falls
        /// to 2 once the row is removed, and inserting at 2 + 1 puts the row at 3. The caller must
        /// make sure the neighbour exists. Removing here does not raise the panel's RowsRemoved.
        /// </summary>
        protected virtual void InsertRow(DataGridViewRow row, bool toUp)
        {
            DataGridViewRow anotherRow = this.m_dataGridView.Rows[row.Index +
                (toUp == true ? -1 : 1)];

            this.m_dataGridView.Rows.Remove(row);

            this.m_bRaiseAddRowsEvent = false;  // Do not raise RowsAdded event!
            this.m_dataGridView.Rows.Insert(
                anotherRow.Index + (toUp == true ? 0 : 1), row);
            this.m_bRaiseAddRowsEvent = true;  // Restore raising RowsAdded event

            row.Selected = true;

            // Moving up scrolls the row to the top; moving down shows it about five rows below the
            // top, clamped at 0, so a row now at 3 gives Max(0, -2) = 0.
            this.m_dataGridView.FirstDisplayedScrollingRowIndex = Math.Max(0,
                row.Index + (toUp == true ? 0 : -5));

            this.RaiseRowsOrderChanged();
        }

        /// <summary>
        /// Walks from the last row to the first so that RemoveAt indices stay valid, and raises
        /// RowsRemoved for each row before removing it so subscribers still find it in the grid.
        /// </summary>
        protected virtual void ClearAllRows()
        {
            this.m_dataGridView.BeginUpdate(false);

            for (int i = this.m_dataGridView.Rows.Count - 1; i >= 0; --i)
            {
                if (this.RowsRemoved != null)
                {
                    this.RowsRemoved(this,
                        new RowsEventArgs(this.m_dataGridView.Rows[i]));
                }

                this.m_dataGridView.Rows.RemoveAt(i);
            }

            this.m_dataGridView.EndUpdate();
        }

        /// <summary>
        /// As in ClearAllRows, subscribers are told about each row before it leaves the grid.
        /// </summary>
        protected virtual void RemoveSelectedRows()
        {
            foreach (DataGridViewRow row in this.m_dataGridView.SelectedRows)
            {
                if (this.RowsRemoved != null)
                {
                    this.RowsRemoved(this, new RowsEventArgs(row));
                }

                this.m_dataGridView.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Acts only when exactly one row is selected and does nothing at the top or bottom edge;
        /// these checks guarantee that InsertRow has a neighbour row.
        /// </summary>
        protected virtual void MoveSelectedRow(bool toUp)
        {
            if (this.m_dataGridView.SelectedRows.Count == 1)
            {
                DataGridViewRow row = this.m_dataGridView.SelectedRows[0];

                if (toUp == true)
                {
                    if (row.Index != 0)
                    {
                        this.InsertRow(row, true);
                    }
                }
                else
                {
                    if (row.Index != this.m_dataGridView.Rows.Count - 1)
                    {
                        this.InsertRow(row, false);
                    }
                }
            }
        }

        #endregion General Methods

        #region Setup Methods

        private void SetupDataGridView()
        {
            this.m_dataGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(
                this.m_dataGridView_RowsAdded);
            this.m_dataGridView.BackgroundColorChanged += new EventHandler(
                this.m_dataGridView_BackgroundColorChanged);
        }

        private void SetupDataGridViewContextMenuStrip()
        {
            // The menu is sized after the items are added, so the size adjustment takes the
            // supplied items into account.
            NewGameSynthToolStripMenuItem[] menuItems = this.GetContextMenuItems();
            if (menuItems != null)
            {
                NewGameSynthContextMenuStrip cms = new NewGameSynthContextMenuStrip();
                cms.Opening += new CancelEventHandler(this.cmsDataGridView_Opening);
                cms.Items.AddRange(menuItems);

                GUIUtils.AdjustmentContextMenuStripSize(
                    cms,
                    false   // do not retain width
                    );

                this.m_dataGridView.ContextMenuStrip = cms;
            }
        }

        #endregion // Setup Methods

        #region Event Handlers

        /// <summary>
        /// Dropping the event invocation lists means the disposed panel keeps no references to its
        /// subscribers.
        /// </summary>
        private void MixerListPanelBase_Disposed(object sender, EventArgs e)
        {
            this.RowsAdded = null;
            this.RowsRemoved = null;
            this.RowsOrderChanged = null;
        }

        private void ctrlChild_GotFocus(object sender, EventArgs e)
        {
            this.OnGotFocus(EventArgs.Empty);
        }

        private void ctrlChild_LostFocus(object sender, EventArgs e)
        {
            this.OnLostFocus(EventArgs.Empty);
        }

        /// <summary>
        /// Pressing on the title moves focus to the panel itself.
        /// </summary>
        private void m_lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Tints the grid's vertical scroll bar panel to the grid background; the panel may be
        /// null, so it is checked first.
        /// </summary>
        private void m_dataGridView_BackgroundColorChanged(object sender,
            EventArgs e)
        {
            if (this.m_dataGridView.ScrollBarInfra.VerticalScrollBarPanel != null)
            {
                this.m_dataGridView.ScrollBarInfra.VerticalScrollBarPanel.BackColor =
                    this.m_dataGridView.BackgroundColor;
            }
        }

        /// <summary>
        /// The scroll bar colour is reapplied on every add, so a scroll bar panel that exists by
        /// then matches the background. Adding 3 rows at index 5 reports rows 5 to 7.
        /// </summary>
        private void m_dataGridView_RowsAdded(object sender,
            DataGridViewRowsAddedEventArgs e)
        {
            this.m_dataGridView_BackgroundColorChanged(
                this.m_dataGridView, EventArgs.Empty);

            if (this.RowsAdded != null)
            {
                if (m_bRaiseAddRowsEvent == true)
                {
                    this.RaiseRowsAddedEvent(this.GetRowsEventArgs(
                        e.RowCount, e.RowIndex));
                }
            }
        }

        /// <summary>
        /// Focuses the grid and selects the first row whose displayed rectangle holds the cursor,
        /// so menu commands act on the right-clicked row; rows scrolled out of view give an empty
        /// rectangle and never match, and if no row matches the selection stays as it was.
        /// </summary>
        protected virtual void cmsDataGridView_Opening(object sender,
            CancelEventArgs e)
        {
            this.m_dataGridView.Focus();

            foreach (DataGridViewRow row in this.m_dataGridView.Rows)
            {
                Rectangle rectRow = this.m_dataGridView.GetRowDisplayRectangle(
                    row.Index, true);

                if (rectRow.Contains(
                    this.m_dataGridView.PointToClient(Control.MousePosition)) == true)
                {
                    row.Selected = true;
                    break;
                }
            }
        }

        #endregion // Event Handlers

        #endregion // Methods

    }
}
