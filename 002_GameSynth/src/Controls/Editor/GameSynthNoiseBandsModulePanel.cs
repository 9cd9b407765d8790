/*
 * Shows a list of noise bands (PeakData with a position and a width) in a SpectralPanel. Clicking
 * the view opens a modal FilterBankModuleDataEditForm, unless the panel is ReadOnly. The dialog
 * edits a copy made by CloneNoiseBandsData, so the stored data changes only when the dialog
 * returns OK. On OK the new array is stored, pushed to the view, and reported through
 * UpdateNoiseBandsData.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls.Editor
{
    public partial class GameSynthNoiseBandsModulePanel : UserControl
    {
        /// <summary>
        /// Non-null from construction on; it is replaced wholesale, never resized.
        /// </summary>
        private PeakData[] m_noiseBandsData;
        private bool m_bReadOnly;
        private Color m_gridLineColor = Color.Transparent;

        public event GameSynthNoiseBandsModulePanelEventHandler UpdateNoiseBandsData;

        /// <summary>
        /// The getter returns the stored array itself. The setter expects a non-null array, stores
        /// a copy, and leaves m_pnlView.Peaks unchanged.
        /// </summary>
        public PeakData[] Peaks
        {
            get { return m_noiseBandsData; }
            set { CloneNoiseBandsData(value, ref m_noiseBandsData); }
        }

        /// <summary>
        /// Only blocks opening the edit dialog; the view itself still responds to input.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_bReadOnly; }
            set { m_bReadOnly = value; }
        }

        public SpectralPanel SpectralPanel
        {
            get { return m_pnlView; }
        }

        public GameSynthNoiseBandsModulePanel()
        {
            InitializeComponent();
 
            m_noiseBandsData = new PeakData[0];
            GUIUtils.SetUpLabels(this.Controls, null);
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so it repeats the same setup and adds
        /// the label text.
        /// </summary>
        public GameSynthNoiseBandsModulePanel(string parameterName)
        {
            InitializeComponent();

            m_noiseBandsData = new PeakData[0];
            m_lblName.Text = parameterName;

            GUIUtils.SetUpLabels(this.Controls, null);
        }


        protected override void OnLoad(EventArgs e)
        {
            m_pnlView.Click += new EventHandler(m_pnlView_Click);

            GUIUtils.SetColorsToSpecialModuleControls(this.BackColor, out m_gridLineColor, m_pnlView);

            base.OnLoad(e);

            // Every peak in the view gets its color from m_pnlView_GetPeakColor.
            m_pnlView.GetPeakColor += new SpectralPanelGetPeackColorEventHandler(m_pnlView_GetPeakColor);
        }

        /// <summary>
        /// Builds a new destination array of fresh PeakData objects and copies only Position and
        /// Width, so later edits to one array never reach the other. An empty source gives an empty
        /// destination.
        /// </summary>
        private void CloneNoiseBandsData(PeakData[] sourceBands, ref PeakData[] destBands)
        {
            destBands = new PeakData[sourceBands.Length];
            for (int i = 0; i < sourceBands.Length; i++)
            {
                PeakData data = new PeakData();
                data.Position = sourceBands[i].Position;
                data.Width = sourceBands[i].Width;

                destBands[i] = data;
            }
        }

        private void m_pnlView_Click(object sender, EventArgs e)
        {
            if (m_bReadOnly) { return; }

            PeakData[] editBand = new PeakData[m_noiseBandsData.Length];
            CloneNoiseBandsData(m_noiseBandsData, ref editBand);

            FilterBankModuleDataEditForm dialog = new FilterBankModuleDataEditForm() { Peaks = editBand };
            dialog.Text = "Edit envelope";

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog's array is kept as-is and shared with the view.
                m_noiseBandsData = dialog.Peaks;
                m_pnlView.Peaks = m_noiseBandsData;
               
                if (UpdateNoiseBandsData != null)
                {
                    UpdateNoiseBandsData(this);
                }
                this.Refresh();
            }
        }

        /// <summary>
        /// Every band is drawn in yellow.
        /// </summary>
        private Color m_pnlView_GetPeakColor(SpectralPanel sender)
        {
            return Color.Yellow;
        }

        public delegate void GameSynthNoiseBandsModulePanelEventHandler(GameSynthNoiseBandsModulePanel sender);
    }
}
