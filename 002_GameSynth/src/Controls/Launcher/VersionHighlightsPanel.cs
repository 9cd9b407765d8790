/*
 * Shows a header, a scrollable list of highlight text and a bottom row of two document links
 * inside one user control. SetupText puts the highlight lines into one auto-sized label inside the
 * list container, and SetErrorMode swaps the link row for a centred error panel. Every mouse-enter
 * on the control, the container or the text label gives focus to the container, so wheel input
 * scrolls the list. OnLoad and OnPaintBackground give the bottom row and the strip around it the
 * container's background color.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Linq;
using System.Diagnostics;

namespace GameSynth.Controls.Launcher
{
  public partial class VersionHighlightsPanel : UserControl
  {
    #region Const definition -------------------------------------------------

    private const string STR_VERSION = "Version";
    private const string STR_HIGHLIGHTS = "Highlights";

    #endregion ================================================================

    #region Constructor ------------------------------------------------------

    public VersionHighlightsPanel()
    {
      this.InitializeComponent();
      // Wired in the constructor, unlike the link handlers, which are attached in OnLoad.
      this.m_pnlListContainer.MouseEnter += new EventHandler(m_pnlListContainer_MouseEnter);
    }

    #endregion ================================================================

    #region Protected Methods ------------------------------------------------

    protected override void OnLoad(EventArgs e)
    {
      // The bottom labels take the container's color to match the strip that OnPaintBackground
      // fills behind them.
      this.m_lblRead.BackColor = this.m_pnlListContainer.BackColor;
      this.m_lnkVersionOverview.BackColor = this.m_pnlListContainer.BackColor;
      this.m_lblOr.BackColor = this.m_pnlListContainer.BackColor;
      this.m_lnkReleaseNotes.BackColor = this.m_pnlListContainer.BackColor;
      this.m_lblForMoreDetails.BackColor = this.m_pnlListContainer.BackColor;
      // Link clicks do nothing until the control has loaded, because the handlers are only
      // attached here.
      this.m_lnkVersionOverview.LinkClicked += new LinkLabelLinkClickedEventHandler(m_lnkVersionOverview_LinkClicked);
      this.m_lnkReleaseNotes.LinkClicked += new LinkLabelLinkClickedEventHandler(m_lnkReleaseNotes_LinkClicked);
      base.OnLoad(e);
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      base.OnPaintBackground(e);

      // Covers the area from the container's bottom edge to the control's bottom; with the
      // designer sizes the container ends at 24 + 113 = 137 and the control is 154 high, so a
      // 17-pixel strip is filled from y 137, behind the link row at y 140.
      Rectangle fillRect = new Rectangle(
        this.m_pnlListContainer.Left,
        this.m_pnlListContainer.Bottom,
        this.m_pnlListContainer.Width,
        this.Height - this.m_pnlListContainer.Bottom);

      using (SolidBrush brush = new SolidBrush(this.m_pnlListContainer.BackColor))
      {
        e.Graphics.FillRectangle(brush, fillRect);
      }
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      // Keyboard focus decides which window gets mouse wheel input, so focusing the container lets
      // the wheel scroll the list.
      this.m_pnlListContainer.Focus();
      base.OnMouseEnter(e);
    }
    #endregion ================================================================

    #region Public Methods ---------------------------------------------------

    public void SetupText(Version currentVersion, List<string> highlightsTextList)
    {
      string highlightsText = string.Empty;

      // Every line, the last included, is followed by a newline; ["A", "B"] gives "A" NewLine "B"
      // NewLine. An empty list gives an empty label, and a null list throws in the foreach.
      foreach (string text in highlightsTextList)
      {
        highlightsText += text + Environment.NewLine;
      }

      Label lbl = new Label();
      lbl.AutoSize = true;
      // The width cap is the container width minus 17, the scroll bar width, so long lines wrap
      // rather than run under the bar; the height cap is 1000.
      lbl.MaximumSize = new Size(this.m_pnlListContainer.Width - 17, 1000);
      lbl.Text = highlightsText;

      lbl.Move += new EventHandler(lbl_Move);
      lbl.MouseEnter += new EventHandler(lbl_MouseEnter);

      // Each call adds another label to the container rather than replacing earlier text.
      this.m_pnlListContainer.Controls.Add(lbl);
    }

    public void SetErrorMode(Image warningImage, string text)
    {
      // The link row is taken out of the control, leaving only the header and the container.
      this.Controls.Remove(this.m_lblRead);
      this.Controls.Remove(this.m_lnkVersionOverview);
      this.Controls.Remove(this.m_lblOr);
      this.Controls.Remove(this.m_lnkReleaseNotes);
      this.Controls.Remove(this.m_lblForMoreDetails);
      ErrorPanel errPanel = new ErrorPanel();
      errPanel.ForeColor = this.ForeColor;
      errPanel.SetImageAndText(warningImage, text);
      // Width and height are read after SetImageAndText, so any size that call gives the panel is
      // used; a 200x40 panel in a 451x113 container lands at (125, 36).
      errPanel.Location = new Point(
        this.m_pnlListContainer.Width / 2 - errPanel.Width / 2,
        this.m_pnlListContainer.Height / 2 - errPanel.Height / 2);

      this.m_pnlListContainer.Controls.Add(errPanel);
    }
    #endregion

    #region Private Methods --------------------------------------------------

    private void m_lnkVersionOverview_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      WebUtils.Open("http://www.vendor.example/Support/GameSynth%20Documentation.pdf");
    }

    private void m_lnkReleaseNotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      WebUtils.Open("http://www.vendor.example/Support/GameSynth%20Release%20Notes.pdf");
    }

    /// <summary>
    /// Repaints the label at once when it moves, such as when the container scrolls it; senders
    /// that are not labels are ignored.
    /// </summary>
    private void lbl_Move(object sender, EventArgs e)
    {
      Label lbl = sender as Label;
      if (lbl != null)
      {
        lbl.Refresh();
      }
    }

    private void lbl_MouseEnter(object sender, EventArgs e)
    {
      this.m_pnlListContainer.Focus();
    }

    private void m_pnlListContainer_MouseEnter(object sender, EventArgs e)
    {
      this.m_pnlListContainer.Focus();
    }
    #endregion ================================================================
  }
}
