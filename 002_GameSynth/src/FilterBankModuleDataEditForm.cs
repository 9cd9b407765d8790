/*
 * Hosts a spectral panel whose peaks the user edits in a dialog, with a strip of utility buttons
 * below it. The constructor hooks the panel's peak-colour callback and the strip's border
 * painting; OnLoad then styles the panel, attaches its grid-drawing background handler and wires
 * every button. Each editing button forwards to one panel operation, choosing its targets from the
 * selection state: the multi-selection index list when that mode is Selected, otherwise the single
 * selected peak, with Randomize and Clear also falling back to every peak. The Peaks property
 * exposes the panel's data to callers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GameSynth.Controls;

namespace GameSynth
{
    public partial class FilterBankModuleDataEditForm : GameSynthFormBase
    {
        /// <summary>
        /// Step used by the four move buttons, passed explicitly to each shift call rather than
        /// read from the panel's ShiftXPositionValue and ShiftYPositionValue settings.
        /// </summary>
        private const float SHIFT_MOVE_VALUE = 0.01F;

        /// <summary>
        /// The form keeps no peak array of its own: get and set forward straight to the spectral
        /// panel, so a read reflects whatever the panel holds at that moment.
        /// </summary>
        public PeakData[] Peaks { get { return m_pnlFilterBank.Peaks; } set { m_pnlFilterBank.Peaks = value; } }

        public FilterBankModuleDataEditForm()
        {
            InitializeComponent();

            // The handler returns yellow for every call, so all peaks are drawn in that one
            // colour.
            m_pnlFilterBank.GetPeakColor += new SpectralPanelGetPeackColorEventHandler(m_pnlFilterBank_GetPeakColor);

            m_pnlUtilities.Paint += new PaintEventHandler(m_pnlUtilities_Paint);
        }

        /// <summary>
        /// Both setup steps run before base.OnLoad, so any Load event subscriber already sees the
        /// styled panel and the wired buttons.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // 1. setup the filter bank panel
            this.SetupFilterBankPanel();

            // 2. setup the buttons
            this.SetupButtons();

            base.OnLoad(e);
        }

        private void SetupFilterBankPanel()
        {
            // 1. setup the background color of the panel
            m_pnlFilterBank.BackColor = Color.FromArgb(50, 50, 50);

            // 2. setup the radius of each peaks
            m_pnlFilterBank.PeakVisual.Radius = 5.0f;

            // 3. setup the selection rectangle visual of spectral panel
            m_pnlFilterBank.MultiSelectionRectangleVisual.EdgeColor = Color.White;
            // These overwrite the selection-rectangle values set in InitializeComponent, so the
            // values used at run time are these ones.
            m_pnlFilterBank.MultiSelectionRectangleVisual.EdgeDashStyle = DashStyle.Dot;
            m_pnlFilterBank.MultiSelectionRectangleVisual.EdgeWidth = 1.0f;
            m_pnlFilterBank.MultiSelectionRectangleVisual.FillAlpha = 64;
            m_pnlFilterBank.MultiSelectionRectangleVisual.FillColor = Color.Black;

            // 4. need to repaint the spectral panel
            Size sz = m_pnlFilterBank.Size;
            // Assigning Size.Empty and then the saved size makes the panel go through two real
            // size changes and so repaint with the new settings; assigning the unchanged size
            // directly would not count as a change.
            m_pnlFilterBank.Size = Size.Empty;
            m_pnlFilterBank.Size = sz;

            // 5. add the drawing event
            m_pnlFilterBank.DrawBackground += new SpectralPanelDrawingEventHandler(m_pnlFilterBank_DrawBackground);
        }

        /// <summary>
        /// The buttons carry no Click handlers until this runs from OnLoad, so clicks before load
        /// do nothing.
        /// </summary>
        private void SetupButtons()
        {
            // 1. add the event handlers for utility buttons
            m_btnRandomize.Click += new EventHandler(m_btnRandomize_Click);
            m_btnClear.Click += new EventHandler(m_btnClear_Click);
            m_btnMoveLeft.Click += new EventHandler(m_btnMoveLeft_Click);
            m_btnMoveRight.Click += new EventHandler(m_btnMoveRight_Click);
            m_btnMoveUp.Click += new EventHandler(m_btnMoveUp_Click);
            m_btnMoveDown.Click += new EventHandler(m_btnMoveDown_Click);
            m_btnPlus.Click += new EventHandler(m_btnPlus_Click);
            m_btnMinus.Click += new EventHandler(m_btnMinus_Click);
            m_btnBand.Click += new EventHandler(m_btnBand_Click);
            m_btnAlign.Click += new EventHandler(m_btnAlign_Click);
        }

        private Color m_pnlFilterBank_GetPeakColor(SpectralPanel sender)
        {
            return Color.Yellow;
        }

        /// <summary>
        /// Clears to the panel's back colour and draws a faint grid, a pen at alpha 32, to fill the
        /// panel's background.
        /// </summary>
        private void m_pnlFilterBank_DrawBackground(Graphics g)
        {
            g.Clear(m_pnlFilterBank.BackColor);

            using (Pen pen = new Pen(Color.FromArgb(32, SystemColors.ControlLightLight)))
            {
                PointF rte = new PointF();
                // Cell width comes from the horizontal line count and cell height from the
                // vertical one; e.g. a 784 by 420 panel with both counts at 10 gives 783 / 10 =
                // 78.3 and 419 / 10 = 41.9.
                rte.X = (float)(m_pnlFilterBank.Width - 1) / (float)m_pnlFilterBank.GridHorizontalLineCount;
                rte.Y = (float)(m_pnlFilterBank.Height - 1) / (float)m_pnlFilterBank.GridVerticalLineCount;

                // The loop runs count + 1 times, so both outer edges get a line; with a count of
                // 10 the vertical lines fall at x = 0, 78.3, ..., 783.
                for (uint i = 0U; i <= m_pnlFilterBank.GridHorizontalLineCount; i++)
                {
                    g.DrawLine(pen, (float)i * rte.X, (float)0, (float)i * rte.X, (float)(m_pnlFilterBank.Height - 1));
                }

                for (uint i = 0U; i <= m_pnlFilterBank.GridVerticalLineCount; i++)
                {
                    g.DrawLine(pen, (float)0, (float)i * rte.Y, (float)(m_pnlFilterBank.Width - 1), (float)i * rte.Y);
                }
            }
        }

        /// <summary>
        /// Draws the left, bottom and right edges of the strip; the top edge is left undrawn where
        /// the strip sits directly under the filter bank panel.
        /// </summary>
        private void m_pnlUtilities_Paint(object sender, PaintEventArgs e)
        {
            // lines
            e.Graphics.DrawLine(Pens.Black, 0, 0, 0, m_pnlUtilities.Height);
            e.Graphics.DrawLine(Pens.Black, 0, m_pnlUtilities.Height - 1, m_pnlUtilities.Width, m_pnlUtilities.Height - 1);
            e.Graphics.DrawLine(Pens.Black, m_pnlUtilities.Width - 1, 0, m_pnlUtilities.Width - 1, m_pnlUtilities.Height);
        }

        #region Utility Button Evnet Handlers

        /// <summary>
        /// A multi-selection takes priority; with no multi-selection, the single selected peak is
        /// used, and uint.MaxValue in SelectedPeakIndex means no peak is selected. Any other
        /// selection mode does nothing.
        /// </summary>
        private void m_btnRandomize_Click(object sender, EventArgs e)
        {
            if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
            {
                m_pnlFilterBank.RandomPeaks(m_pnlFilterBank.MultiSelection.SelectedIndexList);
                return;
            }
            else if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
            {
                if (m_pnlFilterBank.SelectedPeakIndex != uint.MaxValue)
                {
                    m_pnlFilterBank.RandomPeaks(new List<uint> { m_pnlFilterBank.SelectedPeakIndex });
                    return;
                }
                else
                {
                    // If user does not select any deflector, PC will randomize all peaks in panel.
                    if (m_pnlFilterBank.Peaks.Length != 0)
                    {
                        // With nothing selected but peaks present, every existing peak is
                        // randomized and no peaks are created.
                        m_pnlFilterBank.RandomAllPeaks();
                        return;
                    }
                }

                // If user does not select any peak, and panel does not have any peak
                m_pnlFilterBank.CreateRandomPeaks();
            }
        }

        /// <summary>
        /// Targets are chosen as in m_btnRandomize_Click, but with nothing selected every peak is
        /// removed instead.
        /// </summary>
        private void m_btnClear_Click(object sender, EventArgs e)
        {
            if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
            {
                m_pnlFilterBank.RemovePeaks(m_pnlFilterBank.MultiSelection.SelectedIndexList);
                return;
            }
            else if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
            {
                if (m_pnlFilterBank.SelectedPeakIndex != uint.MaxValue)
                {
                    m_pnlFilterBank.RemovePeaks(new List<uint>() { m_pnlFilterBank.SelectedPeakIndex });
                    return;
                }
                else
                {
                    m_pnlFilterBank.RemoveAllPeaks("deflectors");
                }
            }
        }

        /// <summary>
        /// The four move handlers share one pattern: the multi-selection list, or else the single
        /// selected peak; with no selection at all nothing moves.
        /// </summary>
        private void m_btnMoveLeft_Click(object sender, EventArgs e)
        {
            if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
            {
                m_pnlFilterBank.ShiftLeftPeaks(SHIFT_MOVE_VALUE, m_pnlFilterBank.MultiSelection.SelectedIndexList);
                return;
            }
            else if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
            {
                if (m_pnlFilterBank.SelectedPeakIndex != uint.MaxValue)
                {
                    m_pnlFilterBank.ShiftLeftPeaks(SHIFT_MOVE_VALUE, new List<uint>() { m_pnlFilterBank.SelectedPeakIndex });
                }
            }
        }

        private void m_btnMoveRight_Click(object sender, EventArgs e)
        {
            if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
            {
                m_pnlFilterBank.ShiftRightPeaks(SHIFT_MOVE_VALUE, m_pnlFilterBank.MultiSelection.SelectedIndexList);
                return;
            }
            else if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
            {
                if (m_pnlFilterBank.SelectedPeakIndex != uint.MaxValue)
                {
                    m_pnlFilterBank.ShiftRightPeaks(SHIFT_MOVE_VALUE, new List<uint>() { m_pnlFilterBank.SelectedPeakIndex });
                }
            }
        }

        private void m_btnMoveUp_Click(object sender, EventArgs e)
        {
            if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
            {
                m_pnlFilterBank.ShiftUpPeaks(SHIFT_MOVE_VALUE, m_pnlFilterBank.MultiSelection.SelectedIndexList);
                return;
            }
            else if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
            {
                if (m_pnlFilterBank.SelectedPeakIndex != uint.MaxValue)
                {
                    m_pnlFilterBank.ShiftUpPeaks(SHIFT_MOVE_VALUE, new List<uint>() { m_pnlFilterBank.SelectedPeakIndex });
                }
            }
        }

        private void m_btnMoveDown_Click(object sender, EventArgs e)
        {
            if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
            {
                m_pnlFilterBank.ShiftDownPeaks(SHIFT_MOVE_VALUE, m_pnlFilterBank.MultiSelection.SelectedIndexList);
                return;
            }
            else if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
            {
                if (m_pnlFilterBank.SelectedPeakIndex != uint.MaxValue)
                {
                    m_pnlFilterBank.ShiftDownPeaks(SHIFT_MOVE_VALUE, new List<uint>() { m_pnlFilterBank.SelectedPeakIndex });
                }
            }
        }

        /// <summary>
        /// Widens peaks; true passed to ExpendPeakWidth selects widening and false, in
        /// m_btnMinus_Click, narrowing.
        /// </summary>
        private void m_btnPlus_Click(object sender, EventArgs e)
        {
            if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
            {
                m_pnlFilterBank.ExpendPeakWidth(m_pnlFilterBank.MultiSelection.SelectedIndexList, true);
                return;
            }

            // Outside Selected mode the selected index is passed on without the uint.MaxValue
            // check that the move buttons make.
            m_pnlFilterBank.ExpendPeakWidth(new List<uint>() { m_pnlFilterBank.SelectedPeakIndex }, true);
        }

        private void m_btnMinus_Click(object sender, EventArgs e)
        {
            if (m_pnlFilterBank.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
            {
                m_pnlFilterBank.ExpendPeakWidth(m_pnlFilterBank.MultiSelection.SelectedIndexList, false);
                return;
            }

            m_pnlFilterBank.ExpendPeakWidth(new List<uint>() { m_pnlFilterBank.SelectedPeakIndex }, false);
        }

        /// <summary>
        /// Acts on the whole panel regardless of the current selection.
        /// </summary>
        private void m_btnBand_Click(object sender, EventArgs e)
        {
            m_pnlFilterBank.EvenlyPeaks();
        }

        /// <summary>
        /// Like m_btnBand_Click, takes no selection argument, so the panel alone decides which
        /// peaks are aligned.
        /// </summary>
        private void m_btnAlign_Click(object sender, EventArgs e)
        {
            m_pnlFilterBank.AlignmentPeakHeight();
        }

        #endregion
    }
}
