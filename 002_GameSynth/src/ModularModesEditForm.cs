/*
 * Shows a list of modes as draggable peaks on a resonant panel and converts the edited peaks back
 * into modes. The constructor stores the caller's modes and the pitch, spread and damping values.
 * OnLoad turns the modes into peaks and wires the handlers. Each toolbar button acts on the
 * multi-selection if there is one, otherwise on the single selected peak, and some fall back to
 * all peaks. Editability comes from the wasAnalyzed flag and is written back to WasAnalyzed when
 * the form closes, so callers should read WasAnalyzed and GetModeListFromResonantPeakList only
 * after the form has closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Controls;
using GameSynth.DSP;

namespace GameSynth
{
	public partial class ModularModesEditForm : GameSynthFormBase
	{
        /// <summary>
        /// Set only in OnClosed, to the inverse of the panel's Editable flag at close time; until
        /// then it keeps its default of false.
        /// </summary>
        public bool WasAnalyzed
        {
            get;
            private set;
        }

        /// <summary>
        /// Replaced in the constructor by the caller's list reference itself, not a copy, and read
        /// only in SetupModesPanel.
        /// </summary>
        List<Mode> m_modeList = new List<Mode>();
        /// <summary>
        /// Written by the cursor-changed and mouse-leave handlers and read by
        /// m_pnlModes_DrawIndicate to decide whether to draw the hover box.
        /// </summary>
        bool m_bDrawIndicate;
        /// <summary>
        /// Used only to format the hover text; these values are never applied to the peaks or the
        /// returned modes.
        /// </summary>
        readonly Single m_pitch, m_spread, m_damping;

        public ModularModesEditForm(List<Mode> modes, float pitch, float spread, float damping, bool wasAnalyzed)
		{
			InitializeComponent();

            // The handler is called directly because SetupModesPanel subscribes it only later, in
            // OnLoad, so without this call the buttons would not match the initial editability;
            // the handler does not read the null array.
            m_pnlModes.Editable = !wasAnalyzed;
            m_pnlModes_ChangeEditabled(m_pnlModes, null);

            m_modeList = modes;
            m_pitch = pitch;
            m_spread = spread;
            m_damping = damping;
        }

        #region GameSynthFormBase

        /// <summary>
        /// The panel is filled and the handlers are attached before base.OnLoad raises the Load
        /// event, so Load subscribers already see the peaks.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            SetupModesPanel();
            SetupUtilityButtons();

            base.OnLoad(e);
        }

        protected override void OnClosed(System.EventArgs e)
        {
            this.WasAnalyzed = !m_pnlModes.Editable;

            base.OnClosed(e);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Inverse of the mapping in SetupModesPanel: X becomes frequency, ColorIndex becomes the
        /// damping rate and Y becomes amplitude, and each peak's envelope is carried over; an empty
        /// panel yields an empty list.
        /// </summary>
        public List<Mode> GetModeListFromResonantPeakList()
        {
            var result = new List<Mode>();
            foreach (var peak in m_pnlModes.Peaks)
            {
                var newMode = new Mode(peak.Position.X,  // frequency
                    peak.ColorIndex,                     // dampingRate
                    peak.Position.Y);                    // amplitude
                newMode.Envelope = peak.Envelope;
                result.Add(newMode);
            }
            return result;
        }

        #endregion

        #region Private Methods

        void SetupModesPanel()
		{
			// Overrides the designer's limit of 8 peaks.
			m_pnlModes.MaximumPeakCount = 10;
			m_pnlModes.GridHorizontalLineCount = 9;
			m_pnlModes.GridVerticalLineCount = 20 - 1;
            List<ResonantPanel.PeakData> peakList = new List<ResonantPanel.PeakData>();
            foreach (var mode in m_modeList)
            {
                var peakData = new ResonantPanel.PeakData
                {
                    Position = new PointF(mode.Frequency, mode.Amplitude),  // frequency, amplitude
                    ColorIndex = mode.Damping,  // dampingRate
                    Envelope = mode.Envelope
                };
                peakList.Add(peakData);
            }
            // Only the first mode's envelope is checked: if there are no modes or it has none, the
            // plain peak array is assigned; otherwise the panel builds its peaks from a new list
            // copied from m_modeList.
            if (peakList.Count == 0 || peakList.First().Envelope == null)
            {
                m_pnlModes.Peaks = peakList.ToArray();
            }
            else
            {
                m_pnlModes.SetPeaksIfHasEnvelope(m_modeList.ToList());
            }

            // These subscriptions happen in OnLoad, so a second OnLoad call would attach every
            // handler twice.
            m_pnlModes.CursorChanged += new EventHandler(m_pnlModes_CursorChanged);
            m_pnlModes.MouseLeave += new EventHandler(m_pnlModes_MouseLeave);
            m_pnlModes.DrawIndicate += new ResonantPanel.ResonantPanelDrawingEventHandler(m_pnlModes_DrawIndicate);
            m_pnlModes.ChangeEditabled += new ResonantPanel.ResonantPanelEventHandler(m_pnlModes_ChangeEditabled);

            // Replaces the designer's radius of 1 after the peaks are set.
            m_pnlModes.PeakVisual.Radius = 6.0f;
        }

        void SetupUtilityButtons()
		{
            m_btnAlign.Click += new EventHandler(m_btnAlign_Click);
            m_btnClear.Click += new EventHandler(m_btnClear_Click);
            m_btnMoveDown.Click += new EventHandler(m_btnMoveDown_Click);
            m_btnMoveLeft.Click += new EventHandler(m_btnMoveLeft_Click);
            m_btnMoveRight.Click += new EventHandler(m_btnMoveRight_Click);
            m_btnMoveUp.Click += new EventHandler(m_btnMoveUp_Click);
            m_btnRandomize.Click += new EventHandler(m_btnRandomize_Click);
            m_btnPlus.Click += new EventHandler(m_btnPlus_Click);
            m_btnMinus.Click += new EventHandler(m_btnMinus_Click);
            m_btnBand.Click += new EventHandler(m_btnBand_Click);

            m_pnlUtilities.Paint += new PaintEventHandler(m_pnlUtilities_Paint);
        }

		void m_pnlModes_CursorChanged(Object sender, EventArgs e)
		{
            // The hover box is drawn only while the panel shows the SizeAll or Hand cursor;
            // Refresh forces a repaint so DrawIndicate runs with the new flag.
            m_bDrawIndicate = m_pnlModes.Cursor.Equals(Cursors.SizeAll) ||
                m_pnlModes.Cursor.Equals(Cursors.Hand);

            m_pnlModes.Refresh();
        }

		void m_pnlModes_MouseLeave(Object sender, EventArgs e)
		{
            m_bDrawIndicate = false;

            m_pnlModes.Refresh();
        }

		/// <summary>
		/// Chooses the peak under the cursor, or the selected peak if none is hovered;
		/// UInt32.MaxValue means no peak in either case.
		/// </summary>
		void m_pnlModes_DrawIndicate(ResonantPanel sender, PaintEventArgs e)
		{
			if(m_bDrawIndicate)
			{
				UInt32 index = m_pnlModes.UnderCursorPeakIndex;
                if (index == UInt32.MaxValue)
				{
                    index = m_pnlModes.SelectedPeakIndex;
                }
				if(index != UInt32.MaxValue)
				{
                    ResonantPanel.PeakData? peakData = m_pnlModes.GetPeakDataAt((Int32) index);
					if(peakData != null)
					{
                        var newMode = new Mode(peakData.Value.Position.X, peakData.Value.ColorIndex, peakData.Value.Position.Y);
                        // Example: pitch 100, spread 50 and peak X 0.5 give 100 + 0.5 * 50 = 125
                        // Hz.
                        float frequency = m_pitch + newMode.Frequency * m_spread;
                        // Uses the form-wide m_damping, not the peak's ColorIndex: exp(7d)/exp(7)
                        // maps d = 1 to 1 and d = 0 to about 0.000912, which then becomes 100.001
                        // or about 0.092 after the scaling below.
                        float damping = (float)(Math.Exp(7f * m_damping) / Math.Exp(7));
                        damping = 0.001f + damping * 100;
                        float amplitude = newMode.Amplitude;
                        string modeParam = "Frequency=" + frequency.ToString("0.00") + " Hz" + Environment.NewLine;
                        modeParam += "Damping=" + damping.ToString("0.00") + Environment.NewLine;
                        modeParam += "Amplitude=" + amplitude.ToString("0.00");

						Size indicateSize = TextRenderer.MeasureText(modeParam, this.Font);
						Point indicatePoint = m_pnlModes.PointToClient(MousePosition);
						// The box starts 6 px right of and below the cursor and is never placed
						// closer than 6 px to the top or left edge.
						indicatePoint.X = Math.Max(6, indicatePoint.X + 6);
						indicatePoint.Y = Math.Max(6, indicatePoint.Y + 6);
                        Rectangle indicateBox = new Rectangle(indicatePoint, indicateSize);

                        // Pushes the box back inside a 6 px margin; for example, on a panel 417 px
                        // high, a box 45 px high at Y 400 has its bottom at 445, which is at least
                        // 411, so Y becomes 417 - 45 - 6 = 366.
                        if (indicateBox.Bottom >= m_pnlModes.Height - 6)
                        {
                            indicateBox.Y = m_pnlModes.Height - indicateBox.Height - 6;
                        }
                        if (indicateBox.Right >= m_pnlModes.Width - 6)
                        {
                            indicateBox.X = m_pnlModes.Width - indicateBox.Width - 6;
                        }

                        // Alpha 200 leaves the peaks faintly visible under the text box.
                        using (var brush = new SolidBrush(Color.FromArgb(200, this.BackColor)))
                        {
                            e.Graphics.FillRectangle(brush, indicateBox);
                        }

						TextRenderer.DrawText(e.Graphics, modeParam, this.Font, indicateBox, Color.White, Color.Transparent, TextFormatFlags.Default);
                        // The border is the form's back color brightened by 50 per channel, capped
                        // at 255.
                        using (var pen = new Pen(
							Color.FromArgb(
								Math.Min(255, this.BackColor.R + 50),
								Math.Min(255, this.BackColor.G + 50),
								Math.Min(255, this.BackColor.B + 50)), 1.0f))
						{
                            e.Graphics.DrawRectangle(pen, indicateBox);
                        }
                    }
				}
			}
		}

        /// <summary>
        /// Every utility button except Clear follows the panel's editability, so Clear remains
        /// usable when editing is off.
        /// </summary>
        private void m_pnlModes_ChangeEditabled(ResonantPanel sender, ResonantPanel.PeakData[] peakDataArray)
        {
            m_btnAlign.Enabled = sender.Editable;
            m_btnBand.Enabled = sender.Editable;
            m_btnMinus.Enabled = sender.Editable;
            m_btnMoveDown.Enabled = sender.Editable;
            m_btnMoveLeft.Enabled = sender.Editable;
            m_btnMoveRight.Enabled = sender.Editable;
            m_btnMoveUp.Enabled = sender.Editable;
            m_btnPlus.Enabled = sender.Editable;
            m_btnRandomize.Enabled = sender.Editable;
        }
        #endregion

        #region Utility Button

        /// <summary>
        /// With a multi-selection, only the selected peaks are removed. With no multi-selection,
        /// only the single selected peak is removed, or all peaks if none is selected. In any other
        /// multi-selection mode, nothing happens.
        /// </summary>
        private void m_btnClear_Click(object sender, EventArgs e)
        {
            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlModes.RemovePeaks(m_pnlModes.MultiSelection.SelectedIndexList);
                return;
            }

            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.None)
            {
                if (m_pnlModes.SelectedPeakIndex != UInt32.MaxValue)
                {
                    m_pnlModes.RemovePeaks(new List<UInt32>() { m_pnlModes.SelectedPeakIndex });
                    return;
                }

                m_pnlModes.RemoveAllPeaks();
            }
        }

        /// <summary>
        /// Follows the same selection rules as Clear, but with nothing selected it re-randomizes
        /// the existing peaks, or creates new random peaks if the panel is empty.
        /// </summary>
        private void m_btnRandomize_Click(object sender, EventArgs e)
        {
            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlModes.RandomPeaks(m_pnlModes.MultiSelection.SelectedIndexList);
                return;
            }
            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.None)
            {
                if (m_pnlModes.SelectedPeakIndex != UInt32.MaxValue)
                {
                    m_pnlModes.RandomPeaks(new List<UInt32>() { m_pnlModes.SelectedPeakIndex });
                    return;
                }

                if (m_pnlModes.Peaks.Length > 0)
                {
                    m_pnlModes.RandomAllPeaks();
                    return;
                }

                m_pnlModes.CreateRandomPeaks();
            }
        }

        /// <summary>
        /// Moves peaks by the panel's ShiftXPositionValue, which the designer sets to 0.001.
        /// Outside multi-selection, the selected index is passed even when it is UInt32.MaxValue.
        /// </summary>
        private void m_btnMoveLeft_Click(object sender, EventArgs e)
        {
            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlModes.ShiftLeftPeaks(m_pnlModes.ShiftXPositionValue, m_pnlModes.MultiSelection.SelectedIndexList);
                return;
            }

            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.None)
            {
                m_pnlModes.ShiftLeftPeaks(m_pnlModes.ShiftXPositionValue, new List<UInt32>() { m_pnlModes.SelectedPeakIndex });
            }
        }

        private void m_btnMoveRight_Click(object sender, EventArgs e)
        {
            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlModes.ShiftRightPeaks(m_pnlModes.ShiftXPositionValue, m_pnlModes.MultiSelection.SelectedIndexList);
                return;
            }

            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.None)
            {
                m_pnlModes.ShiftRightPeaks(m_pnlModes.ShiftXPositionValue, new List<UInt32>() { m_pnlModes.SelectedPeakIndex });
            }
        }

        /// <summary>
        /// Vertical moves use ShiftYPositionValue and follow the same selection rules as the
        /// horizontal moves.
        /// </summary>
        private void m_btnMoveUp_Click(object sender, EventArgs e)
        {
            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlModes.ShiftUpPeaks(m_pnlModes.ShiftYPositionValue, m_pnlModes.MultiSelection.SelectedIndexList);
                return;
            }

            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.None)
            {
                m_pnlModes.ShiftUpPeaks(m_pnlModes.ShiftYPositionValue, new List<UInt32>() { m_pnlModes.SelectedPeakIndex });
            }
        }

        private void m_btnMoveDown_Click(object sender, EventArgs e)
        {
            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlModes.ShiftDownPeaks(m_pnlModes.ShiftYPositionValue, m_pnlModes.MultiSelection.SelectedIndexList);
                return;
            }

            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.None)
            {
                m_pnlModes.ShiftDownPeaks(m_pnlModes.ShiftYPositionValue, new List<UInt32>() { m_pnlModes.SelectedPeakIndex });
            }
        }

        /// <summary>
        /// Passing true raises the color index and false lowers it; ColorIndex is the value
        /// GetModeListFromResonantPeakList returns as each mode's damping rate.
        /// </summary>
        private void m_btnPlus_Click(object sender, EventArgs e)
        {
            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlModes.PeaksColorChange(m_pnlModes.MultiSelection.SelectedIndexList, true);
                return;
            }

            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.None)
            {
                m_pnlModes.PeaksColorChange(new List<UInt32>() { m_pnlModes.SelectedPeakIndex }, true);
            }
        }

        private void m_btnMinus_Click(object sender, EventArgs e)
        {
            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlModes.PeaksColorChange(m_pnlModes.MultiSelection.SelectedIndexList, false);
                return;
            }

            if (m_pnlModes.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.None)
            {
                m_pnlModes.PeaksColorChange(new List<UInt32>() { m_pnlModes.SelectedPeakIndex }, false);
            }
        }

        /// <summary>
        /// Acts on all peaks, whatever the selection.
        /// </summary>
        private void m_btnBand_Click(object sender, EventArgs e)
        {
            m_pnlModes.EvenlyPeaks();
        }

        /// <summary>
        /// Acts on all peaks, whatever the selection.
        /// </summary>
        private void m_btnAlign_Click(object sender, EventArgs e)
        {
            m_pnlModes.AlignmentPeakHeight();
        }

        /// <summary>
        /// Draws the left, bottom and right borders and leaves the top open; the Width - 1 and
        /// Height - 1 offsets keep the lines inside the client area.
        /// </summary>
        private void m_pnlUtilities_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = Pens.Black;
            e.Graphics.DrawLine(pen, 0, 0, 0, m_pnlUtilities.Height);
            e.Graphics.DrawLine(pen, 0, m_pnlUtilities.Height - 1, m_pnlUtilities.Width, m_pnlUtilities.Height - 1);
            e.Graphics.DrawLine(pen, m_pnlUtilities.Width - 1, 0, m_pnlUtilities.Width - 1, m_pnlUtilities.Height);
        }

        #endregion
    }
}
