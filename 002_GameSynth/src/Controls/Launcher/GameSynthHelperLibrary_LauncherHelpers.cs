/*
 * Supplies scroll-state plumbing for launcher panels: a struct laid out like the Win32 SCROLLINFO
 * record, a double-buffered panel holding scroll bar constants, and a panel whose window procedure
 * raises ReDrawScrollBars after scroll, wheel, paging-key and pointer messages. Handlers get the
 * panel itself and can read IsDownMouseLeft, which the panel sets from activation and non-client
 * button messages before raising the event.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace GameSynth.Controls.Launcher
{
  /// <summary>
  /// Field order and types follow the Win32 SCROLLINFO layout, so the order must not change if the
  /// struct is passed to native scroll calls.
  /// </summary>
  internal struct ScrollInfo
  {
    public uint cbSize;
    public uint fMask;
    public Int32 nMin;
    public Int32 nMax;
    public uint nPage;
    public Int32 nPos;
    public Int32 nTrackPos;

    /// <summary>
    /// Leaves out cbSize and fMask and prints only the range, page and position values, e.g. "Min:
    /// 0, Max: 200, Page: 50, Pos: 10, TrackPos: 10".
    /// </summary>
    public override string ToString()
    {
      return string.Empty +
        "Min: " + this.nMin.ToString() + ", " +
        "Max: " + this.nMax.ToString() + ", " +
        "Page: " + this.nPage.ToString() + ", " +
        "Pos: " + this.nPos.ToString() + ", " +
        "TrackPos: " + this.nTrackPos.ToString();
    }
  }

  internal class FakeScrollBarPanel : Panel
  {
    #region Constructor ------------------------------------------------------

    public FakeScrollBarPanel()
    {
      // Double buffering paints through an off-screen buffer, which keeps repeated scroll bar
      // repaints from flickering.
      this.DoubleBuffered = true;
    }
    #endregion ================================================================

    #region Const definition -------------------------------------------------

    /// <summary>
    /// SB_HORZ and SB_VERT are the Win32 selectors for the horizontal and vertical bar.
    /// </summary>
    public const int SB_HORZ = 0x0;
    public const int SB_VERT = 0x1;
    public const int BUTTON_SIZE = 18;
    public const int SCROLL_BAR_SIZE = 17;

    #endregion ================================================================
  }

  internal class LauncherCustomPanel : Panel, ILauncherCustomScrollBarControl
  {
    #region Const definition -------------------------------------------------

    /// <summary>
    /// The 27-pixel hit strips in WndProc equal RECTANGLE_OFFSET plus this width, 10 + 17.
    /// </summary>
    private const int SCROLL_BAR_SIZE = 17;
    private const int WM_HSCROLL = 0x0114;
    private const int WM_VSCROLL = 0x0115;
    private const int WM_MOUSEWHEEL = 0x020A;
    private const int WM_NCHITTEST = 0x0084;
    private const int WM_KEYDOWN = 0x0100;
    private const int WM_SYSCOMMAND = 0x0112;
    private const int WM_MOUSEACTIVE = 0x0021;
    private const int WM_NCLBUTTONDOWN = 0x00A1;
    private const int RECTANGLE_OFFSET = 10;
    private const int VK_PRIOR = 0x21;
    private const int VK_NEXT = 0x22;
    private const int VK_END = 0x23;
    private const int VK_HOME = 0x24;

    #endregion ================================================================

    #region Event Handler ------------------------------------------------------

    public delegate void LauncherCustomPanelEventHanlder(LauncherCustomPanel sender);
    /// <summary>
    /// Raised with the panel as sender; WndProc does nothing extra while no handler is attached.
    /// </summary>
    public event LauncherCustomPanelEventHanlder ReDrawScrollBars;

    #endregion============================================================================

    #region Public Property --------------------------------------------------

    /// <summary>
    /// Set true by an activation click inside a scroll bar strip and false by a non-client
    /// left-button press; handlers read it during ReDrawScrollBars.
    /// </summary>
    public bool IsDownMouseLeft { get; set; }

    #endregion ================================================================

    #region Protected Methods ------------------------------------------------

    /// <summary>
    /// OS提供Message処理系のイベント
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      // The base handler runs first, so scrolling and paging have already been applied when
      // handlers redraw.
      base.WndProc(ref m);

      Point point = this.PointToClient(Cursor.Position);
      // Each strip starts 10 px inside the client edge and reaches 17 px past it; with a client
      // width of 300 the vertical strip spans x 290 to 316 over the full height.
      Rectangle verticalScrollBarRect = new Rectangle(this.ClientSize.Width - RECTANGLE_OFFSET, 0, 27, this.Height);
      Rectangle horizontalScrollBarRect = new Rectangle(0, this.ClientSize.Height - RECTANGLE_OFFSET, this.Width, 27);

      // Only the redraw is skipped here; the message has already been handled by the base call.
      if (this.ReDrawScrollBars == null)
        return;

      switch (m.Msg)
      {
          
        case WM_MOUSEACTIVE: //33
          if (verticalScrollBarRect.Contains(point) || horizontalScrollBarRect.Contains(point))
          {
            // The flag is set before the event fires so handlers see the pressed state.
            this.IsDownMouseLeft = true;
            this.ReDrawScrollBars(this);         
          }
          break;

        case WM_NCHITTEST:
          if (verticalScrollBarRect.Contains(point) || horizontalScrollBarRect.Contains(point))
          {
            this.ReDrawScrollBars(this);          
          }
          break;

        // A press in the non-client area, where the native bars live, clears the flag and always
        // redraws, wherever the cursor is.
        case WM_NCLBUTTONDOWN: //161
          this.IsDownMouseLeft = false;
          this.ReDrawScrollBars(this);
          break;

        case WM_HSCROLL:
        case WM_VSCROLL:
        case WM_MOUSEWHEEL:
          this.ReDrawScrollBars(this);
          break;

        // Only End, Home, Page Down and Page Up cause a redraw; arrow keys and other keys do not.
        case WM_KEYDOWN: //256
          if (m.WParam.ToInt32() == VK_END  ||
              m.WParam.ToInt32() == VK_HOME ||
              m.WParam.ToInt32() == VK_NEXT ||
              m.WParam.ToInt32() == VK_PRIOR)
          {
            this.ReDrawScrollBars(this);
          }
          break;
      }

    }

    #endregion ================================================================

  }
}
