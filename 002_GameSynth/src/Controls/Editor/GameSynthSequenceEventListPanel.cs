/*
 * Shows a sequencer event list as a grid with one vertical marker per event. Each marker carries
 * red, green and blue dots for Value1, Value2 and Value3. Clicking the panel, or dropping a single
 * .wav file on it, opens SequenceEventListEditForm on a copy of the events. Only when the dialog
 * returns OK does the panel adopt the dialog's list and raise UpdateEventList, so a cancelled edit
 * leaves the shown events unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

using GameSynth.Data;
using static GameSynth.Data.Patches.Modular.Sequencer;


namespace GameSynth.Controls.Editor
{
    public partial class GameSynthSequenceEventListPanel : UserControl
    {
        #region Delegates
        public delegate void GameSynthSequenceEventListPanelEventHandler(GameSynthSequenceEventListPanel sender);
        #endregion Delegates

        #region Events
        public event GameSynthSequenceEventListPanelEventHandler UpdateEventList;
        #endregion Events

        #region Properties
        /// <summary>
        /// The getter hands out the internal list itself. The setter rebuilds that list from fresh
        /// copies of each event and repaints.
        /// </summary>
        public List<GameSynth.Data.Patches.Modular.Sequencer.SequencerEvent> EventList
        {
            get { return m_eventList; }
            set
            {
                m_eventList.Clear();

                foreach (var item in value)
                {
                    m_eventList.Add(new GameSynth.Data.Patches.Modular.Sequencer.SequencerEvent(item.Time, item.Value1, item.Value2, item.Value3));
                }

                this.Refresh();
            }
        }
        #endregion Properties

        #region Fields
        private List<SequencerEvent> m_eventList;
        /// <summary>
        /// Stays transparent, so grid lines are invisible, until OnLoad sets it from the control's
        /// BackColor.
        /// </summary>
        private Color m_gridLineColor = Color.Transparent;

        /// <summary>
        /// Passed through to the edit form; the two shorter constructors leave it null.
        /// </summary>
        private EventListParameter m_eventListParameter;
        #endregion Fields

        #region Constructors
        public GameSynthSequenceEventListPanel()
        {
            InitializeComponent();

            m_eventList = new List<SequencerEvent>();

            GUIUtils.SetUpLabels(Controls, null);
        }
        public GameSynthSequenceEventListPanel(string parameterName)
        {
            InitializeComponent();

            m_eventList = new List<SequencerEvent>();

            m_lblName.Text = parameterName;

            GUIUtils.SetUpLabels(Controls, null);
        }
        public GameSynthSequenceEventListPanel(EventListParameter eventListParameter, string parameterName)
        {
            InitializeComponent();

            m_eventList = new List<SequencerEvent>();

            m_lblName.Text = parameterName;

            m_eventListParameter = eventListParameter;

            GUIUtils.SetUpLabels(Controls, null);
        }
        #endregion Constructors

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            m_pnlView.Paint += new PaintEventHandler(m_pnlView_Paint);
            m_pnlView.Click += new EventHandler(m_pnlView_Click);

            m_pnlView.DragEnter += new DragEventHandler(m_pnlView_DragEnter);
            m_pnlView.DragDrop += new DragEventHandler(m_pnlView_DragDrop);

            // Fills m_gridLineColor through the out parameter; until then the panel draws no grid
            // lines.
            GUIUtils.SetColorsToSpecialModuleControls(BackColor, out m_gridLineColor, m_pnlView);

            base.OnLoad(e);
        }
        #endregion Overrides

        #region Methods
        /// <summary>
        /// fileName is the path of a dropped .wav file, or null when opened by a click. The form
        /// works on a copy, so changes made in the dialog only land in m_eventList when it returns
        /// OK, and then the form's own list replaces the field.
        /// </summary>
        private void OpenEventListEditForm(string fileName = null)
        {
            List<SequencerEvent> newList = new List<SequencerEvent>();
            foreach (var item in m_eventList)
            {
                newList.Add(new SequencerEvent(item.Time, item.Value1, item.Value2, item.Value3));
            }

            using (SequenceEventListEditForm frmEdit = new SequenceEventListEditForm(newList, fileName, m_eventListParameter))
            {
                frmEdit.Text = "Edit events";

                if (frmEdit.ShowDialog(this) == DialogResult.OK)
                {
                    m_eventList = frmEdit.EventList;

                    if (UpdateEventList != null)
                    {
                        UpdateEventList(this);
                    }
                }
                this.Refresh();
            }
        }
        #endregion Methods

        #region EventHandlers

        /// <summary>
        /// Draws a 20 by 10 grid: 21 vertical and 11 horizontal lines. With a 130 px wide panel the
        /// columns are (130 - 1) / 20 = 6.45 px apart, from 0 to 129.
        /// </summary>
        private void m_pnlView_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(m_gridLineColor, 1))
            {
                List<float> positions = new List<float>();
                float subDivisions = 20;
                float spacing = (m_pnlView.Width - 1) / subDivisions;

                for (int x = 0; x <= subDivisions; ++x)
                {
                    positions.Add(x * spacing);
                }

                foreach (float pos in positions)
                {
                    e.Graphics.DrawLine(pen, pos, 0, pos, m_pnlView.Height - 1);
                }

                positions.Clear();
                subDivisions = 10;
                spacing = (m_pnlView.Height - 1) / subDivisions;

                for (int x = 0; x <= subDivisions; ++x)
                {
                    positions.Add(x * spacing);
                }

                foreach (float pos in positions)
                {
                    e.Graphics.DrawLine(pen, 0, pos, m_pnlView.Width - 1, pos);
                }
            }
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, m_pnlView.Width - 1, m_pnlView.Height - 1);

            if (m_eventList != null && m_eventList.Count > 0)
            {
                // Time is mapped to x with the largest Time as the right edge. For example, a lone
                // event at Time 500 gets range 1500 and sits one third across, while events all at
                // Time 0 get range 1000 and sit at x 0.
                uint range = m_eventList.Max(item => item.Time);

                // A lone event, or a list whose events all sit at Time 0, gets 1000 added to its
                // range so the range is never zero.
                if (m_eventList.Count == 1 || range == 0)
                {
                    range += 1000;
                }

                foreach (SequencerEvent item in m_eventList)
                {
                    float xPos = m_pnlView.Width * (float)MathUtils.Remap(item.Time, 0, range, 0, 1);

                    // Default smoothing keeps the marker line one pixel sharp; high quality is
                    // switched on only for the dots.
                    e.Graphics.SmoothingMode = SmoothingMode.Default;

                    e.Graphics.DrawLine(Pens.Black, xPos, 0, xPos, m_pnlView.Height);

                    e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

                    RectangleF rect = new RectangleF(xPos - 2.5f, 0, 5, 5);

                    // Value 1 puts the dot at the top and 0 at the bottom; subtracting 2.5 centres
                    // the 5 px dot. Dots that overflow are clamped: with Height 100, Value1 0
                    // gives Y 97.5 and bottom 102.5, so Y becomes 94.
                    rect.Y = (m_pnlView.Height * (1 - item.Value1) - 2.5f);
                    if (rect.Y < 0)
                    {
                        rect.Y = 0;
                    }
                    else if (rect.Bottom > m_pnlView.Height)
                    {
                        rect.Y = m_pnlView.Height - 6;
                    }
                    e.Graphics.FillEllipse(Brushes.Red, rect);
                    e.Graphics.DrawEllipse(Pens.Black, rect);

                    rect.Y = (m_pnlView.Height * (1 - item.Value2) - 2.5f);
                    if (rect.Y < 0)
                    {
                        rect.Y = 0;
                    }
                    else if (rect.Bottom > m_pnlView.Height)
                    {
                        rect.Y = m_pnlView.Height - 6;
                    }
                    e.Graphics.FillEllipse(Brushes.Green, rect);
                    e.Graphics.DrawEllipse(Pens.Black, rect);

                    rect.Y = (m_pnlView.Height * (1 - item.Value3) - 2.5f);
                    if (rect.Y < 0)
                    {
                        rect.Y = 0;
                    }
                    else if (rect.Bottom > m_pnlView.Height)
                    {
                        rect.Y = m_pnlView.Height - 6;
                    }
                    e.Graphics.FillEllipse(Brushes.Blue, rect);
                    e.Graphics.DrawEllipse(Pens.Black, rect);
                }
            }
        }

        void m_pnlView_Click(object sender, EventArgs e)
        {
            OpenEventListEditForm();
        }
        /// <summary>
        /// Accepts a copy only for exactly one file with a .wav extension, in any letter case. Any
        /// other drag leaves the effect at none, so DragDrop is not raised for it.
        /// </summary>
        void m_pnlView_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filepaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (filepaths != null &&
                    filepaths.Length == 1 &&
                    Path.GetExtension(filepaths.First()).ToUpper() == ".WAV")
                {
                    e.Effect = e.AllowedEffect & DragDropEffects.Copy;
                }
            }
        }
        void m_pnlView_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filepaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (filepaths.Length == 1)
                {
                    OpenEventListEditForm(filepaths.First());
                }
            }
        }
        #endregion EventHandlers
    }
}
