using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// Asked before a dropped impact sample is analysed into resonant modes: the noise floor (a
    /// share of the strongest amplitude) and the largest number of modes to keep.
    /// </summary>
    public class ImpactModesAnalysisSettingsForm : GameSynthFormBase
    {
        private readonly Label m_lblThreshold;
        private readonly GameSynthNumericUpDownV2 m_nudThreshold;
        private readonly Label m_lblMaxModes;
        private readonly GameSynthNumericUpDownV2 m_nudMaxModes;
        private readonly GameSynthButton m_btnOk;

        /// <summary>
        /// The noise floor as a share of the strongest amplitude (the box shows it in percent).
        /// </summary>
        public float Threshold
        {
            get { return (float)m_nudThreshold.Value / 100f; }
        }

        public int MaxModes
        {
            get { return (int)m_nudMaxModes.Value; }
        }

        public ImpactModesAnalysisSettingsForm()
        {
            this.DrawCaption = false;
            this.DrawIconBackground = false;
            this.DrawSpecialIcon = false;
            this.Font = new Font("Calibri", 9f);
            this.ForeColor = Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Modes analysis";
            this.ClientSize = new Size(226, 93);

            // Defaults of the analysis: 10 % of the strongest amplitude, 200 modes.
            m_lblThreshold = new Label() { Text = "Threshold (%)", Location = new Point(9, 9), Size = new Size(120, 22), TextAlign = ContentAlignment.MiddleLeft };
            m_nudThreshold = new GameSynthNumericUpDownV2() { Location = new Point(137, 9), Size = new Size(80, 22), DecimalPlaces = 1, Minimum = 0, Maximum = 100, Increment = 1, Value = 10, TextAlign = HorizontalAlignment.Center };
            m_lblMaxModes = new Label() { Text = "Maximum modes", Location = new Point(9, 37), Size = new Size(120, 22), TextAlign = ContentAlignment.MiddleLeft };
            m_nudMaxModes = new GameSynthNumericUpDownV2() { Location = new Point(137, 37), Size = new Size(80, 22), Minimum = 1, Maximum = 1000, Increment = 1, Value = 200, TextAlign = HorizontalAlignment.Center };

            m_btnOk = new GameSynthButton();
            m_btnOk.Kind = GameSynthButton.ButtonKind.Ok;
            m_btnOk.DialogResult = DialogResult.OK;
            m_btnOk.FocusedRectangleColor = Color.White;
            m_btnOk.FocusedRectanglePadding = new Padding(3, 3, 7, 7);
            m_btnOk.Location = new Point(this.ClientSize.Width - m_btnOk.Width - 9, 65);

            this.Controls.Add(m_lblThreshold);
            this.Controls.Add(m_nudThreshold);
            this.Controls.Add(m_lblMaxModes);
            this.Controls.Add(m_nudMaxModes);
            this.Controls.Add(m_btnOk);
            this.AcceptButton = m_btnOk;
            this.CancelButton = m_btnOk;
        }
    }
}
