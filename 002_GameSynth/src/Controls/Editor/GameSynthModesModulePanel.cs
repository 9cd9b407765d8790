/*
 * Shows a list of resonant modes as vertical stems over a grid and opens a modal editor when the
 * view is clicked. The ModeList setter and the editor's result replace the internal list. Each
 * paint then recomputes the analyzed flag and, for analyzed lists, the frequency, amplitude and
 * damping ranges; it maps each mode to a 0–1 position, scales that to pixels and draws it. Paint
 * and click handlers are attached in OnLoad, so drawing and editing start only after the control
 * has loaded. After an accepted edit, UpdateModes tells listeners that the list changed.
 */
using GameSynth.DSP;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Linq;

namespace GameSynth.Controls.Editor
{
    public partial class GameSynthModesModulePanel : UserControl
    {
        public delegate void GameSynthModesModulePanelEventHandler(GameSynthModesModulePanel sender);
        /// <summary>
        /// Raised only after the edit dialog closes with OK and the new list is in place, so a
        /// handler reading ModeList sees the edited modes.
        /// </summary>
        public event GameSynthModesModulePanelEventHandler UpdateModes;

        private List<Mode> m_modeDataList;

        /// <summary>
        /// Filled by NormalizeAnalyzedModes on each paint and read only while m_bAnalyzedModes is
        /// true.
        /// </summary>
        private float m_freqMinimum;
        private float m_freqMaximum;

        private float m_ampMinimum;
        private float m_ampMaximum;

        private float m_dampMinimum;
        private float m_dampMaximum;

        /// <summary>
        /// True when the list is non-empty and its first mode carries an Envelope. It decides
        /// whether values are remapped to their measured ranges or used as given, and which palette
        /// call colors the stems.
        /// </summary>
        private bool m_bAnalyzedModes;

        private Color m_gridLineColor = Color.Transparent;

        public List<Mode> ModeList
        {
            // Each mode is copied into a new Mode, so later changes to the caller's Mode objects
            // do not reach this list. The Envelope reference is carried over as is, and Refresh
            // repaints at once.
            set
            {
                m_modeDataList.Clear();
                foreach (var mode in value)
                {
                    var newMode = new Mode(mode.Frequency, mode.Damping, mode.Amplitude);
                    newMode.Envelope = mode.Envelope;
                    m_modeDataList.Add(newMode);
                }
                m_bAnalyzedModes = m_modeDataList.Count != 0 && m_modeDataList.First().Envelope != null;
                Refresh();
            }
            get
            {
                return m_modeDataList;
            }
        }

        public GameSynthModesModulePanel()
        {
            InitializeComponent();
            m_modeDataList = new List<Mode>();
            GUIUtils.SetUpLabels(this.Controls, null);
        }

        public GameSynthModesModulePanel(string parameterName)
        {
            InitializeComponent();
            m_lblName.Text = parameterName;
            m_modeDataList = new List<Mode>();
            GUIUtils.SetUpLabels(this.Controls, null);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The handlers and the grid color are set up only on load, so until then the grid
            // color stays transparent.
            m_pnlView.Paint += new PaintEventHandler(m_pnlView_Paint);
            m_pnlView.Click += new EventHandler(m_pnlView_Click);
            GUIUtils.SetColorsToSpecialModuleControls(BackColor, out m_gridLineColor, m_pnlView);
            base.OnLoad(e);
        }

        private void DrawModes(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.Default;
            // One pen and one brush are reused for every mode. The width is reset to 2 on each
            // pass because the outline step below lowers it to 1.
            var pen = new Pen(Color.Transparent, 2f);
            var brush = new SolidBrush(Color.Transparent);
            // Recomputes the flag and the ranges from the current list before any mode is placed,
            // so positions use the ranges of the list being drawn.
            NormalizeAnalyzedModes();
            foreach (var mode in m_modeDataList)
            {
                var peakData = GetPeakData(mode);
                var curveData = GetCurveData(peakData);
                var color = m_bAnalyzedModes ? ResonantPanel.Palette.GetColor(mode.Damping, Color.LightGray, Color.DarkGray) : ResonantPanel.Palette.GetColor(mode.Damping);
                pen.Color = color;
                pen.Width = 2f;
                g.DrawLine(pen, curveData.Top, curveData.Bottom);
                g.SmoothingMode = SmoothingMode.HighQuality;
                // An 8-pixel circle centered on the top of the stem marks the peak.
                var rect = new RectangleF(curveData.Top.X - 4f, curveData.Top.Y - 4f, 8f, 8f);
                brush.Color = color;
                g.FillEllipse(brush, rect);
                pen.Color = Color.Black;
                pen.Width = 1f;
                g.DrawEllipse(pen, rect);
            }
            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Turns a 0–1 position into pixel points. X scales with the width, Y is flipped so that 1
        /// is at the top, and the stem's bottom sits on the view's lower edge. Example: (0.5, 0.25)
        /// in a 130×100 view gives top (65, 75) and bottom (65, 100).
        /// </summary>
        private ResonantPanel.CurveData GetCurveData(ResonantPanel.PeakData peakData)
        {
            var end = peakData.Position;
            end.X = m_pnlView.Width * end.X;
            end.Y = m_pnlView.Height * (1f - end.Y);
            var start = peakData.Position;
            start.X = end.X;
            start.Y = m_pnlView.Height;
            return new ResonantPanel.CurveData { Top = end, Bottom = start };
        }

        private void NormalizeAnalyzedModes()
        {
            // The flag is cleared first, so a list that is empty or whose first mode has no
            // Envelope is drawn with raw values and the old ranges are left untouched.
            m_bAnalyzedModes = false;
            if (m_modeDataList != null && m_modeDataList.Count != 0 && m_modeDataList.First().Envelope != null)
            {
                // Each maximum is seeded with float.MinValue and each minimum with float.MaxValue,
                // so the first mode sets both ends of every range.
                m_freqMaximum = float.MinValue;
                m_freqMinimum = float.MaxValue;
                m_ampMaximum = float.MinValue;
                m_ampMinimum = float.MaxValue;
                m_dampMaximum = float.MinValue;
                m_dampMinimum = float.MaxValue;
                foreach (var mode in m_modeDataList)
                {
                    m_freqMaximum = Math.Max(m_freqMaximum, mode.Frequency);
                    m_freqMinimum = Math.Min(m_freqMinimum, mode.Frequency);
                    m_ampMaximum = Math.Max(m_ampMaximum, mode.Amplitude);
                    m_ampMinimum = Math.Min(m_ampMinimum, mode.Amplitude);
                    m_dampMaximum = Math.Max(m_dampMaximum, mode.Damping);
                    m_dampMinimum = Math.Min(m_dampMinimum, mode.Damping);
                }
                m_bAnalyzedModes = true;
            }
        }

        private ResonantPanel.PeakData GetPeakData(Mode mode)
        {
            var data = new ResonantPanel.PeakData();
            // Analyzed values are remapped from their measured ranges into 0–1 before GetCurveData
            // scales them to pixels.
            if (m_bAnalyzedModes)
            {
                //Frequency
                var x = (float)MathUtils.Remap(mode.Frequency, m_freqMinimum, m_freqMaximum, 0.0, 1.0);    //Remap to 0 ~ 1
                //Amplitude
                var y = (float)MathUtils.Remap(mode.Amplitude, m_ampMinimum, m_ampMaximum, 0.0, 1.0);      //Remap to 0 ~ 1
                data.Position = new PointF(x, y);
                //Damping
                data.ColorIndex = (float)MathUtils.Remap(mode.Damping, m_dampMinimum, m_dampMaximum, 0.0, 1.0);
            }
            else
            {
                // Otherwise frequency and amplitude become the position unchanged, so GetCurveData
                // multiplies them directly by the view size.
                data.Position = new PointF(mode.Frequency, mode.Amplitude);
                data.ColorIndex = mode.Damping;
            }
            return data;
        }

        private void m_pnlView_Paint(object sender, PaintEventArgs e)
        {
            using (var gridPen = new Pen(m_gridLineColor, 1f))
            {
                var gridList = new List<float>();
                var gridInterval = 20f;
                // 20 columns give 21 vertical lines and 10 rows give 11 horizontal ones. Spacing
                // over Width-1 and Height-1 puts the last line on the final pixel; a
                // 130-pixel-wide view gets a 6.45-pixel step.
                var interval = (m_pnlView.Width - 1) / (gridInterval * 1f);
                for (int i=0; i<=gridInterval; i++) gridList.Add(i * interval);
                foreach (var grid in gridList) e.Graphics.DrawLine(gridPen, grid, 0, grid, m_pnlView.Height - 1);
                gridList.Clear();
                gridInterval = 10f;
                interval = (m_pnlView.Height - 1) / (gridInterval * 1f);
                for (int i = 0; i <= gridInterval; i++) gridList.Add(i * interval);
                foreach (var grid in gridList) e.Graphics.DrawLine(gridPen, 0, grid, m_pnlView.Width - 1, grid);
            }
            // The border and the modes are drawn after the grid so they sit on top of it.
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, m_pnlView.Width - 1, m_pnlView.Height - 1);
            DrawModes(e.Graphics);
        }

        private void m_pnlView_Click(object sender, EventArgs e)
        {
            var modeList = new List<Mode>();
            foreach (var mode in m_modeDataList)
            {
                var newMode = new Mode(mode.Frequency, mode.Damping, mode.Amplitude);
                newMode.Envelope = mode.Envelope;
                modeList.Add(mode);
            }
            float pitch = 0f;
            float spread = 0f;
            float damping = 0f;
            // Reads Pitch, Spread and Damping from sibling slider panels in the same parent,
            // matched by ParameterName. A slider that is not found leaves its value at 0.
            foreach (var control in this.Parent.Controls)
            {
                if (control is GameSynthSliderPanel)
                {
                    switch ((control as GameSynthSliderPanel).ParameterName)
                    {
                        case "Pitch":
                            pitch = (control as GameSynthSliderPanel).GetValue();
                            break;
                        case "Spread":
                            spread = (control as GameSynthSliderPanel).GetValue();
                            break;
                        case "Damping":
                            damping = (control as GameSynthSliderPanel).GetValue();
                            break;
                    }
                }
            }
            // The dialog is modal and owned by this control, and it is disposed when the block
            // ends whether or not OK was chosen.
            using (var form = new ModularModesEditForm(modeList, pitch, spread, damping, m_bAnalyzedModes))
            {
                form.Text = "Edit modes";

                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // On OK the list is replaced by the dialog's result and the flag by
                    // WasAnalyzed. The next paint recomputes the flag from the new list in
                    // NormalizeAnalyzedModes.
                    m_modeDataList = form.GetModeListFromResonantPeakList();
                    m_bAnalyzedModes = form.WasAnalyzed;

                    if (UpdateModes != null) UpdateModes(this);
                }
                // Repaints after Cancel as well as after OK.
                Refresh();
            }
        }
    }
}
