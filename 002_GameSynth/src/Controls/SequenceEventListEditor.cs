/*
 * Hosts a sequencer-event grid above a bottom toolbar, whose buttons and three value toggles
 * forward straight to the grid, and a detail panel that edits the selected event. All handlers are
 * attached in OnLoad, so the toolbar, grid and panel stay unconnected until the control loads.
 * Selecting an event in the grid fills the panel, and panel edits go back to the grid through
 * SetEventData, giving a two-way link between them.
 */
using GameSynth.Controls.SequenceEventList;
using static GameSynth.Data.Patches.Modular.Sequencer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    public partial class SequenceEventListEditor : UserControl
    {
        #region Properties
        #region EventList
        /// <summary>
        /// Has no backing field of its own: it reads and writes the grid's list directly, so the
        /// grid always holds the one list being edited.
        /// </summary>
        public List<SequencerEvent> EventList
        {
            get { return m_gridView.EventList; }
            set { m_gridView.EventList = value; }
        }
        #endregion
        #endregion

        #region Constructor & Destructor
        public SequenceEventListEditor()
        {
            InitializeComponent();
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Wiring happens here rather than in the constructor, so any grid or panel events raised
        /// before load reach no handler in this control.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            m_pnlUtilities.Paint += m_pnlUtilities_Paint;

            InitializeUtilityButtons();
            InitializeGridView();

            // The CheckedChanged handlers are already attached at this point, so any change here
            // writes the same value straight back to the grid, keeping the toggles and the grid in
            // step.
            m_chkShowValue1.Checked = m_gridView.ShowEventValue1;
            m_chkShowValue2.Checked = m_gridView.ShowEventValue2;
            m_chkShowValue3.Checked = m_gridView.ShowEventValue3;

            m_pnlEventDetail.EventDataChanged += m_pnlEventDetail_EventDataChanged;

            base.OnLoad(e);
        }
        #endregion

        #region Methods
        public void ClearEvents()
        {
            // Calls the Clear button's handler so a programmatic clear takes the same handler path as
            // a user click.
            m_btnClear_Click(m_btnClear, EventArgs.Empty);
        }
        #endregion

        #region Private Methods
        private void InitializeUtilityButtons()
        {
            m_btnAdd.Click += m_btnAdd_Click;
            m_btnRemove.Click += m_btnRemove_Click;
            m_btnClear.Click += m_btnClear_Click;
            m_btnZoomIn.Click += m_btnZoomIn_Click;
            m_btnZoomOut.Click += m_btnZoomOut_Click;
            m_chkShowValue1.CheckedChanged += m_chkShowValue1_CheckedChanged;
            m_chkShowValue2.CheckedChanged += m_chkShowValue2_CheckedChanged;
            m_chkShowValue3.CheckedChanged += m_chkShowValue3_CheckedChanged;
        }

        private void InitializeGridView()
        {
            m_gridView.EventListItemCountChanged += m_gridView_EventListItemCountChanged;
            m_gridView.EventSelected += m_gridView_EventSelected;
            m_gridView.UpdateEvent += m_gridView_UpdateEvent;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Draws the left, bottom and right edges but no top edge. The bottom and right lines use
        /// Height - 1 and Width - 1 because the last visible pixel row or column is one less than
        /// the size.
        /// </summary>
        private void m_pnlUtilities_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawLine(Pens.Black, 0, 0, 0, m_pnlUtilities.Height);
            e.Graphics.DrawLine(Pens.Black, 0, m_pnlUtilities.Height - 1, m_pnlUtilities.Width, m_pnlUtilities.Height - 1);
            e.Graphics.DrawLine(Pens.Black, m_pnlUtilities.Width - 1, 0, m_pnlUtilities.Width - 1, m_pnlUtilities.Height);
        }

        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            m_gridView.AddEvent();
        }

        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            m_gridView.RemoveEvent();
        }

        private void m_btnClear_Click(object sender, EventArgs e)
        {
            m_gridView.ClearEvents();
        }

        private void m_btnZoomIn_Click(object sender, EventArgs e)
        {
            m_gridView.ZoomIn();
        }

        private void m_btnZoomOut_Click(object sender, EventArgs e)
        {
            m_gridView.ZoomOut();
        }

        private void m_chkShowValue1_CheckedChanged(object sender, EventArgs e)
        {
            m_gridView.ShowEventValue1 = m_chkShowValue1.Checked;
        }

        private void m_chkShowValue2_CheckedChanged(object sender, EventArgs e)
        {
            m_gridView.ShowEventValue2 = m_chkShowValue2.Checked;
        }

        private void m_chkShowValue3_CheckedChanged(object sender, EventArgs e)
        {
            m_gridView.ShowEventValue3 = m_chkShowValue3.Checked;
        }

        private void m_gridView_EventListItemCountChanged(SequenceEventListGridView sender)
        {
        }

        /// <summary>
        /// The panel's visibility follows the grid's ShowEventDataDetail. It is only refilled when
        /// it is visible and an event is given; a null event leaves the previous values in the
        /// panel.
        /// </summary>
        private void m_gridView_EventSelected(SequenceEventListGridView sender, SequencerEvent eventData)
        {
            m_pnlEventDetail.Visible = sender.ShowEventDataDetail;

            if (m_pnlEventDetail.Visible && eventData != null)
            {
                m_pnlEventDetail.SetEventData(eventData);
            }
        }

        /// <summary>
        /// Unlike selection, this refreshes the panel whether or not it is visible, keeping its
        /// values in step with changes made in the grid.
        /// </summary>
        private void m_gridView_UpdateEvent(SequenceEventListGridView sender, SequencerEvent eventData)
        {
            m_pnlEventDetail.SetEventData(eventData);
        }

        /// <summary>
        /// Sends all four edited fields back to the grid together, completing the panel-to-grid
        /// half of the round trip.
        /// </summary>
        private void m_pnlEventDetail_EventDataChanged(SequenceEventDetailPanel sender)
        {
            m_gridView.SetEventData(sender.Time, sender.Value1, sender.Value2, sender.Value3);
        }
        #endregion
    }
}
