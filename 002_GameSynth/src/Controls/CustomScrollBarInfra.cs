using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// Owner-drawn scroll bars for a scrollable control, in managed code. Two panels, one per
    /// direction, lie in the target's parent over the target's own scroll bars (which they hide
    /// from view) and are drawn from the target's scroll state: arrow buttons, track and thumb.
    /// Clicking and dragging on them scrolls the target.
    /// </summary>
    public class CustomScrollBarInfra
    {
        /// <summary>
        /// VerticalBarAlways shows the vertical bar even when the target has nothing to scroll
        /// vertically.
        /// </summary>
        public enum CustomScrollBarMode { Normal, VerticalBarAlways }

        public static Color COLOR_SCROLL_BUTTON_NORMAL = Color.FromArgb(169, 169, 169);
        public static Color COLOR_SCROLL_BUTTON_HOT = Color.FromArgb(128, 128, 128);
        public static Color COLOR_SCROLL_BUTTON_PRESSED = Color.FromArgb(211, 211, 211);
        public static Color COLOR_SCROLL_THUMB_NORMAL = Color.FromArgb(77, 77, 84);
        public static Color COLOR_SCROLL_THUMB_MOVE = Color.FromArgb(92, 92, 99);
        public static Color COLOR_SCROLL_TRACK = Color.FromArgb(63, 67, 70);

        private const int MINIMUM_THUMB_SIZE = 8;
        private const int WM_SIZE = 0x0005;
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_MOUSEWHEEL = 0x020A;

        // Parts of a bar, for hit-testing and the hot/pressed state.
        private enum Part { None, ButtonDecrease, ButtonIncrease, TrackDecrease, TrackIncrease, Thumb }

        /// <summary>
        /// Keeps the hot and pressed part and the drag start for one bar. It stays hidden until
        /// CheckScrollBarEnable shows it.
        /// </summary>
        private class BarPanel : Panel
        {
            public readonly bool Vertical;
            public Part HotPart = Part.None;
            public Part PressedPart = Part.None;
            public int DragStartMouse;
            public int DragStartValue;

            public BarPanel(bool vertical)
            {
                Vertical = vertical;
                DoubleBuffered = true;
                // Not selectable, so clicking a bar does not take the focus from the target.
                SetStyle(ControlStyles.Selectable, false);
                Visible = false;
            }
        }

        private readonly Control m_target;
        private readonly BarPanel m_vertical;
        private readonly BarPanel m_horizontal;
        private Control m_parent;

        public Color ButtonNormalColor = COLOR_SCROLL_BUTTON_NORMAL;
        public Color ButtonHotColor = COLOR_SCROLL_BUTTON_HOT;
        public Color ButtonPressedColor = COLOR_SCROLL_BUTTON_PRESSED;
        public Color ThumbNormalColor = COLOR_SCROLL_THUMB_NORMAL;
        public Color ThumbMoveColor = COLOR_SCROLL_THUMB_MOVE;
        public Color TrackColor = COLOR_SCROLL_TRACK;

        /// <summary>
        /// When set, gives the track colour in place of TrackColor.
        /// </summary>
        public Func<Color> GetTrackColor;

        public CustomScrollBarMode Mode = CustomScrollBarMode.Normal;

        /// <summary>
        /// While set, the bars are neither shown nor drawn (for bulk changes of the target).
        /// </summary>
        public bool SkipDrawAllScrollBarParts;

        /// <summary>
        /// When cleared, the bars are not put into the target's parent automatically; the owner
        /// places them (see SetVerticalScrollBarToParentRight).
        /// </summary>
        public bool ScrollBarsAddToParent
        {
            get { return m_scrollBarsAddToParent; }
            set
            {
                m_scrollBarsAddToParent = value;
                // Clearing takes the bars out of the parent they were put into, so the owner can
                // place them itself; setting it again attaches them to the target's current
                // parent.
                if (!value && m_parent != null)
                {
                    m_parent.Controls.Remove(m_vertical);
                    m_parent.Controls.Remove(m_horizontal);
                    m_parent = null;
                }
                AttachToParent();
            }
        }
        private bool m_scrollBarsAddToParent;

        public Panel VerticleScrollBarPanel { get { return m_vertical; } }
        public Panel HorizontalScrollBarPanel { get { return m_horizontal; } }

        public CustomScrollBarInfra(Control target, bool scrollBarsAddToParent)
        {
            m_target = target;
            m_scrollBarsAddToParent = scrollBarsAddToParent;
            m_vertical = CreateBar(true);
            m_horizontal = CreateBar(false);

            // Any change of the target's place, size, visibility or layout may change which bars
            // are needed and where they lie.
            m_target.ParentChanged += (s, e) => AttachToParent();
            m_target.LocationChanged += (s, e) => CheckScrollBarEnable();
            m_target.SizeChanged += (s, e) => CheckScrollBarEnable();
            m_target.VisibleChanged += (s, e) => CheckScrollBarEnable();
            // The target scrolls itself on the wheel; the bars only need to follow.
            m_target.MouseWheel += (s, e) => RedrawScrollBars();
            m_target.Layout += (s, e) => CheckScrollBarEnable();
            ScrollableControl scrollable = m_target as ScrollableControl;
            if (scrollable != null)
                scrollable.Scroll += (s, e) => RedrawScrollBars();
            AttachToParent();
        }

        private BarPanel CreateBar(bool vertical)
        {
            BarPanel bar = new BarPanel(vertical);
            bar.Paint += (s, e) => DrawBar(bar, e.Graphics);
            bar.MouseDown += (s, e) => Bar_MouseDown(bar, e);
            bar.MouseMove += (s, e) => Bar_MouseMove(bar, e);
            bar.MouseUp += (s, e) => { bar.PressedPart = Part.None; bar.Invalidate(); };
            bar.MouseLeave += (s, e) => { bar.HotPart = Part.None; bar.Invalidate(); };
            // One notch scrolls three small changes, against the wheel direction: with SmallChange
            // 10, a delta of +120 moves the value up by 30 px.
            bar.MouseWheel += (s, e) => ScrollBy(bar, -Math.Sign(e.Delta) * 3 * SmallChange(bar));
            return bar;
        }

        /// <summary>
        /// Puts the bars into the target's current parent.
        /// </summary>
        private void AttachToParent()
        {
            // With automatic placement off, or the parent unchanged, only the bars' state needs
            // checking.
            if (!ScrollBarsAddToParent || m_target.Parent == m_parent)
            {
                CheckScrollBarEnable();
                return;
            }
            if (m_parent != null)
            {
                m_parent.Controls.Remove(m_vertical);
                m_parent.Controls.Remove(m_horizontal);
            }
            // Null when the target leaves its parent; the bars then stay out of every parent until
            // it gets a new one.
            m_parent = m_target.Parent;
            if (m_parent != null)
            {
                m_parent.Controls.Add(m_vertical);
                m_parent.Controls.Add(m_horizontal);
            }
            CheckScrollBarEnable();
        }

        #region Scroll state of the target

        /// <summary>
        /// Reads the scroll state of one direction: whether a bar is needed, the value, the
        /// largest value and the visible page, all in pixels.
        /// </summary>
        protected virtual void GetScrollState(bool vertical, out bool needed, out int value, out int maximum, out int page)
        {
            ScrollableControl sc = m_target as ScrollableControl;
            if (sc == null)
            {
                // A target that cannot scroll never shows a bar; page stays at least 1 like the
                // scrollable case.
                needed = false; value = 0; maximum = 0; page = 1;
                return;
            }
            if (vertical)
            {
                needed = sc.VerticalScroll.Visible;
                // AutoScrollPosition is negative once scrolled: scrolled down 40 px reads Y = -40,
                // so value = 40.
                value = -sc.AutoScrollPosition.Y;
                // Content height minus visible height, e.g. 500 - 200 = 300; never below 0.
                maximum = Math.Max(0, sc.DisplayRectangle.Height - sc.ClientSize.Height);
                page = Math.Max(1, sc.ClientSize.Height);
            }
            else
            {
                needed = sc.HorizontalScroll.Visible;
                value = -sc.AutoScrollPosition.X;
                maximum = Math.Max(0, sc.DisplayRectangle.Width - sc.ClientSize.Width);
                page = Math.Max(1, sc.ClientSize.Width);
            }
        }

        protected virtual void SetScrollValue(bool vertical, int value)
        {
            ScrollableControl sc = m_target as ScrollableControl;
            if (sc == null)
                return;
            // The setter takes positive offsets, unlike the negative getter; the other direction
            // keeps its current offset.
            Point p = new Point(-sc.AutoScrollPosition.X, -sc.AutoScrollPosition.Y);
            if (vertical)
                p.Y = value;
            else
                p.X = value;
            sc.AutoScrollPosition = p;
        }

        protected virtual int GetSmallChange(bool vertical)
        {
            ScrollableControl sc = m_target as ScrollableControl;
            if (sc == null)
                return 1;
            // At least 1, so a button click always moves the view.
            return Math.Max(1, vertical ? sc.VerticalScroll.SmallChange : sc.HorizontalScroll.SmallChange);
        }

        private int SmallChange(BarPanel bar)
        {
            return GetSmallChange(bar.Vertical);
        }

        private void ScrollBy(BarPanel bar, int delta)
        {
            bool needed; int value, maximum, page;
            GetScrollState(bar.Vertical, out needed, out value, out maximum, out page);
            // Clamped to 0..maximum, so scrolling past either end stops at the end.
            SetScrollValue(bar.Vertical, Math.Max(0, Math.Min(maximum, value + delta)));
            RedrawScrollBars();
        }

        #endregion

        #region Layout

        /// <summary>
        /// Shows or hides each bar as the target needs it, and lays the bars over the target's
        /// scroll-bar areas.
        /// </summary>
        public void CheckScrollBarEnable()
        {
            // Only the needed flags are used here; the other outputs are discarded.
            bool vNeeded, hNeeded; int value, maximum, page;
            GetScrollState(true, out vNeeded, out value, out maximum, out page);
            GetScrollState(false, out hNeeded, out value, out maximum, out page);
            if (Mode == CustomScrollBarMode.VerticalBarAlways)
                vNeeded = true;

            // A bar shows only while the target is visible, drawing is not suspended and the bar
            // has a parent.
            bool shown = m_target.Visible && !SkipDrawAllScrollBarParts && m_vertical.Parent != null;
            // Only when the bars share the target's parent; bars placed by the owner keep the
            // bounds it gave them.
            if (ScrollBarsAddToParent && m_vertical.Parent == m_target.Parent)
                LayOutOverTarget(vNeeded, hNeeded);

            m_vertical.Visible = shown && vNeeded;
            // Checked on its own because SetVerticalScrollBarToParentRight may add only the
            // vertical bar to a parent.
            m_horizontal.Visible = shown && hNeeded && m_horizontal.Parent != null;
            BringToFront(m_vertical);
            BringToFront(m_horizontal);
            RedrawScrollBars();
        }

        /// <summary>
        /// Puts a shown bar above the target (only when it is not on top yet, so that no layout
        /// of the parent follows).
        /// </summary>
        private static void BringToFront(Panel bar)
        {
            // Child index 0 is the topmost control in the parent.
            if (bar.Visible && bar.Parent != null && bar.Parent.Controls.GetChildIndex(bar) != 0)
                bar.BringToFront();
        }

        private void LayOutOverTarget(bool vNeeded, bool hNeeded)
        {
            Rectangle b = m_target.Bounds;
            int vWidth = SystemInformation.VerticalScrollBarWidth;
            int hHeight = SystemInformation.HorizontalScrollBarHeight;
            // When both bars show, the vertical one is shortened by the horizontal one's height so
            // they do not overlap in the corner: for a 300x200 target with 17 px bars, the
            // vertical bar is at x = 283 and 183 px high.
            m_vertical.Bounds = new Rectangle(b.Right - vWidth, b.Top, vWidth, b.Height - (hNeeded ? hHeight : 0));
            m_horizontal.Bounds = new Rectangle(b.Left, b.Bottom - hHeight, b.Width - (vNeeded ? vWidth : 0), hHeight);
        }

        /// <summary>
        /// Puts the vertical bar at the right edge of the target's parent, over its full height.
        /// </summary>
        public void SetVerticalScrollBarToParentRight()
        {
            Control parent = m_target.Parent;
            if (parent == null)
                return;
            if (m_vertical.Parent != parent)
                parent.Controls.Add(m_vertical);
            int width = SystemInformation.VerticalScrollBarWidth;
            m_vertical.Bounds = new Rectangle(parent.ClientSize.Width - width, 0, width, parent.ClientSize.Height);
            // The anchor keeps the bar at the right edge as the parent is resized.
            m_vertical.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            CheckScrollBarEnable();
        }

        public void RedrawScrollBars()
        {
            RedrawScrollBars(true, true);
        }

        public void RedrawScrollBars(bool vertical, bool horizontal)
        {
            if (SkipDrawAllScrollBarParts)
                return;
            if (vertical && m_vertical.Visible)
                m_vertical.Invalidate();
            if (horizontal && m_horizontal.Visible)
                m_horizontal.Invalidate();
        }

        /// <summary>
        /// Called from the target's WndProc: scrolling and sizing messages redraw the bars.
        /// </summary>
        public void CheckScrollBarMessage(Message m)
        {
            switch (m.Msg)
            {
                case WM_SIZE:
                    CheckScrollBarEnable();
                    break;
                case WM_HSCROLL:
                case WM_VSCROLL:
                case WM_MOUSEWHEEL:
                    RedrawScrollBars();
                    break;
            }
        }

        #endregion

        #region Parts, drawing and mouse

        private void GetParts(BarPanel bar, out Rectangle decrease, out Rectangle increase, out Rectangle track, out Rectangle thumb)
        {
            bool needed; int value, maximum, page;
            GetScrollState(bar.Vertical, out needed, out value, out maximum, out page);

            int length = bar.Vertical ? bar.Height : bar.Width;
            int thickness = bar.Vertical ? bar.Width : bar.Height;
            // Square buttons unless the bar is shorter than two of them: a 17 px thick, 100 px
            // long bar gives 17 px buttons and a 66 px track.
            int button = Math.Min(thickness, length / 2);
            int trackLength = Math.Max(0, length - button * 2);
            // Thumb length is the visible share of the track, at least 8 px and never longer than
            // the track. Track 66, page 200, maximum 300 gives 66 * 200 / 500 = 26. The long keeps
            // the product from overflowing.
            int thumbLength = maximum > 0 ? Math.Max(MINIMUM_THUMB_SIZE, (int)((long)trackLength * page / (page + maximum))) : trackLength;
            thumbLength = Math.Min(trackLength, thumbLength);
            // Thumb offset in proportion to value: with the numbers above and value 150, (66 - 26)
            // * 150 / 300 = 20.
            int thumbPos = maximum > 0 ? (int)((long)(trackLength - thumbLength) * Math.Min(value, maximum) / maximum) : 0;

            if (bar.Vertical)
            {
                decrease = new Rectangle(0, 0, thickness, button);
                increase = new Rectangle(0, length - button, thickness, button);
                track = new Rectangle(0, button, thickness, trackLength);
                thumb = new Rectangle(0, button + thumbPos, thickness, thumbLength);
            }
            else
            {
                decrease = new Rectangle(0, 0, button, thickness);
                increase = new Rectangle(length - button, 0, button, thickness);
                track = new Rectangle(button, 0, trackLength, thickness);
                thumb = new Rectangle(button + thumbPos, 0, thumbLength, thickness);
            }
        }

        private Part HitTest(BarPanel bar, Point p)
        {
            Rectangle decrease, increase, track, thumb;
            GetParts(bar, out decrease, out increase, out track, out thumb);
            // Buttons are tested first, and the thumb before the track, as the thumb lies inside
            // the track.
            if (decrease.Contains(p)) return Part.ButtonDecrease;
            if (increase.Contains(p)) return Part.ButtonIncrease;
            if (thumb.Contains(p)) return Part.Thumb;
            if (track.Contains(p))
            {
                bool before = bar.Vertical ? p.Y < thumb.Top : p.X < thumb.Left;
                return before ? Part.TrackDecrease : Part.TrackIncrease;
            }
            return Part.None;
        }

        private void DrawBar(BarPanel bar, Graphics g)
        {
            Rectangle decrease, increase, track, thumb;
            GetParts(bar, out decrease, out increase, out track, out thumb);

            using (SolidBrush br = new SolidBrush(GetTrackColor != null ? GetTrackColor() : TrackColor))
                g.FillRectangle(br, bar.ClientRectangle);

            Color thumbColor = (bar.PressedPart == Part.Thumb || bar.HotPart == Part.Thumb) ? ThumbMoveColor : ThumbNormalColor;
            using (SolidBrush br = new SolidBrush(thumbColor))
                g.FillRectangle(br, Rectangle.Inflate(thumb, bar.Vertical ? -2 : 0, bar.Vertical ? 0 : -2));

            DrawArrow(g, bar, decrease, Part.ButtonDecrease, bar.Vertical ? ArrowDirection.Up : ArrowDirection.Left);
            DrawArrow(g, bar, increase, Part.ButtonIncrease, bar.Vertical ? ArrowDirection.Down : ArrowDirection.Right);
        }

        private void DrawArrow(Graphics g, BarPanel bar, Rectangle r, Part part, ArrowDirection direction)
        {
            Color color = bar.PressedPart == part ? ButtonPressedColor : (bar.HotPart == part ? ButtonHotColor : ButtonNormalColor);
            int cx = r.Left + r.Width / 2;
            int cy = r.Top + r.Height / 2;
            // Half-width of the arrow is a quarter of the button's smaller side, at least 2: a 17
            // px button gives 4.
            int s = Math.Max(2, Math.Min(r.Width, r.Height) / 4);
            Point[] points;
            switch (direction)
            {
                case ArrowDirection.Up: points = new Point[] { new Point(cx - s, cy + s / 2), new Point(cx + s, cy + s / 2), new Point(cx, cy - s / 2 - 1) }; break;
                case ArrowDirection.Down: points = new Point[] { new Point(cx - s, cy - s / 2), new Point(cx + s, cy - s / 2), new Point(cx, cy + s / 2 + 1) }; break;
                case ArrowDirection.Left: points = new Point[] { new Point(cx + s / 2, cy - s), new Point(cx + s / 2, cy + s), new Point(cx - s / 2 - 1, cy) }; break;
                default: points = new Point[] { new Point(cx - s / 2, cy - s), new Point(cx - s / 2, cy + s), new Point(cx + s / 2 + 1, cy) }; break;
            }
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush br = new SolidBrush(color))
                g.FillPolygon(br, points);
            // Reset so later fills on the same Graphics are not antialiased.
            g.SmoothingMode = SmoothingMode.Default;
        }

        private void Bar_MouseDown(BarPanel bar, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            bool needed; int value, maximum, page;
            GetScrollState(bar.Vertical, out needed, out value, out maximum, out page);

            bar.PressedPart = HitTest(bar, e.Location);
            switch (bar.PressedPart)
            {
                case Part.ButtonDecrease: ScrollBy(bar, -SmallChange(bar)); break;
                case Part.ButtonIncrease: ScrollBy(bar, SmallChange(bar)); break;
                // A click on the track beside the thumb moves by one visible page.
                case Part.TrackDecrease: ScrollBy(bar, -page); break;
                case Part.TrackIncrease: ScrollBy(bar, page); break;
                case Part.Thumb:
                    // A drag is measured from the point and value where it started, not from the
                    // last move.
                    bar.DragStartMouse = bar.Vertical ? e.Y : e.X;
                    bar.DragStartValue = value;
                    break;
            }
            bar.Invalidate();
        }

        private void Bar_MouseMove(BarPanel bar, MouseEventArgs e)
        {
            if (bar.PressedPart == Part.Thumb && e.Button == MouseButtons.Left)
            {
                bool needed; int value, maximum, page;
                GetScrollState(bar.Vertical, out needed, out value, out maximum, out page);
                Rectangle decrease, increase, track, thumb;
                GetParts(bar, out decrease, out increase, out track, out thumb);

                int free = (bar.Vertical ? track.Height - thumb.Height : track.Width - thumb.Width);
                // Zero when the thumb fills the track; there is then nothing to drag.
                if (free > 0)
                {
                    int moved = (bar.Vertical ? e.Y : e.X) - bar.DragStartMouse;
                    // Mouse travel is scaled from free track to the scroll range: with 40 px free
                    // and maximum 300, moving 10 px scrolls 75 px.
                    int newValue = bar.DragStartValue + (int)((long)moved * maximum / free);
                    SetScrollValue(bar.Vertical, Math.Max(0, Math.Min(maximum, newValue)));
                    RedrawScrollBars();
                }
                // While dragging, the hot part is left as it was.
                return;
            }

            Part hot = HitTest(bar, e.Location);
            if (hot != bar.HotPart)
            {
                bar.HotPart = hot;
                bar.Invalidate();
            }
        }

        #endregion
    }

    /// <summary>
    /// The scroll bars of GameSynthFlowLayoutPanel: the same bars, redrawn per direction.
    /// </summary>
    public class CustomScrollBarInfra2 : CustomScrollBarInfra
    {
        /// <summary>
        /// Always puts the bars into the target's parent automatically.
        /// </summary>
        public CustomScrollBarInfra2(Control target)
            : base(target, true)
        {
        }
    }
}
