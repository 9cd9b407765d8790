using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// Auto-scrolling panel with owner-drawn scroll bars (CustomScrollBarInfra).
    /// </summary>
    public class GameSynthCustomScrollBarPanel : Panel
    {
        public delegate Color GetScrollBarBackColorEventHanlder(GameSynthCustomScrollBarPanel sender);

        /// <summary>
        /// Asks the owner for the colour behind the scroll bars.
        /// </summary>
        public event GetScrollBarBackColorEventHanlder GetScrollBarBackColor;

        private readonly CustomScrollBarInfra m_customScrollBarInfra;

        public GameSynthCustomScrollBarPanel()
        {
            this.DoubleBuffered = true;
            m_customScrollBarInfra = new CustomScrollBarInfra(this, true);
            // Without a handler the track keeps the infra's own TrackColor. With several handlers,
            // only the last one's return value counts.
            m_customScrollBarInfra.GetTrackColor = () => GetScrollBarBackColor != null ? GetScrollBarBackColor(this) : m_customScrollBarInfra.TrackColor;
        }

        public CustomScrollBarInfra.CustomScrollBarMode ScrollBarMode
        {
            get { return m_customScrollBarInfra.Mode; }
            // Rechecking at once makes the bars match the new mode without waiting for a child to
            // change.
            set { m_customScrollBarInfra.Mode = value; m_customScrollBarInfra.CheckScrollBarEnable(); }
        }

        /// <summary>
        /// While set, adding a child does not recheck the scroll bars (for adding many at once).
        /// </summary>
        public bool SkipCheckScrollBarEnableInOnControlAdded { get; set; }

        public bool SkipDrawAllScrollBarParts
        {
            get { return m_customScrollBarInfra.SkipDrawAllScrollBarParts; }
            set { m_customScrollBarInfra.SkipDrawAllScrollBarParts = value; }
        }

        public void RedrawScrollBars()
        {
            m_customScrollBarInfra.RedrawScrollBars();
        }

        public void CheckScrollBarEnable()
        {
            m_customScrollBarInfra.CheckScrollBarEnable();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // While the flag is set, the caller must call CheckScrollBarEnable after the batch.
            // Removing a child always rechecks.
            if (!SkipCheckScrollBarEnableInOnControlAdded)
                m_customScrollBarInfra.CheckScrollBarEnable();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            m_customScrollBarInfra.CheckScrollBarEnable();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // Runs after base.WndProc, so the infra sees the message only after the panel has
            // handled it, for example after the scroll position moved.
            m_customScrollBarInfra.CheckScrollBarMessage(m);
        }
    }

    /// <summary>
    /// Auto-scrolling panel with owner-drawn scroll bars in colours of its own.
    /// </summary>
    public class GameSynthCustomScrollBarPanel2 : Panel
    {
        private readonly CustomScrollBarInfra m_customScrollBarInfra;

        public GameSynthCustomScrollBarPanel2()
        {
            this.DoubleBuffered = true;
            m_customScrollBarInfra = new CustomScrollBarInfra(this, true);
        }

        public Color ScrollButtonNormal
        {
            get { return m_customScrollBarInfra.ButtonNormalColor; }
            // Each colour setter redraws so the change shows at once.
            set { m_customScrollBarInfra.ButtonNormalColor = value; RedrawScrollBars(); }
        }
        public Color ScrollButtonHot
        {
            get { return m_customScrollBarInfra.ButtonHotColor; }
            set { m_customScrollBarInfra.ButtonHotColor = value; RedrawScrollBars(); }
        }
        public Color ScrollButtonPressed
        {
            get { return m_customScrollBarInfra.ButtonPressedColor; }
            set { m_customScrollBarInfra.ButtonPressedColor = value; RedrawScrollBars(); }
        }
        public Color ScrollThumbNormalColor
        {
            get { return m_customScrollBarInfra.ThumbNormalColor; }
            set { m_customScrollBarInfra.ThumbNormalColor = value; RedrawScrollBars(); }
        }
        public Color ScrollThumbMoveColor
        {
            get { return m_customScrollBarInfra.ThumbMoveColor; }
            set { m_customScrollBarInfra.ThumbMoveColor = value; RedrawScrollBars(); }
        }
        public Color ScrollTrackColor
        {
            get { return m_customScrollBarInfra.TrackColor; }
            set { m_customScrollBarInfra.TrackColor = value; RedrawScrollBars(); }
        }

        public void RedrawScrollBars()
        {
            m_customScrollBarInfra.RedrawScrollBars();
        }

        /// <summary>
        /// Rechecks the scroll bars whenever a child is added or removed.
        /// </summary>
        public void HandlingScrollBarEnabledEvents()
        {
            // Each call adds another pair of handlers, so calling it twice rechecks twice per
            // change. Call it once.
            this.ControlAdded += (s, e) => m_customScrollBarInfra.CheckScrollBarEnable();
            this.ControlRemoved += (s, e) => m_customScrollBarInfra.CheckScrollBarEnable();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            m_customScrollBarInfra.CheckScrollBarMessage(m);
        }
    }

    /// <summary>
    /// Auto-scrolling panel with owner-drawn scroll bars whose scrolling to a focused child can
    /// be switched off.
    /// </summary>
    public class GameSynthCustomScrollBarPanel3 : Panel
    {
        private readonly CustomScrollBarInfra m_customScrollBarInfra;

        public GameSynthCustomScrollBarPanel3()
        {
            this.DoubleBuffered = true;
            m_customScrollBarInfra = new CustomScrollBarInfra(this, true);
        }

        public CustomScrollBarInfra ScrollBarInfra
        {
            get { return m_customScrollBarInfra; }
        }

        public bool ReturnAutoScrollPositionFromScrollToControl { get; set; }

        protected override Point ScrollToControl(Control activeControl)
        {
            // When set, focusing a child keeps the current scroll position.
            if (ReturnAutoScrollPositionFromScrollToControl)
                return this.AutoScrollPosition;
            return base.ScrollToControl(activeControl);
        }

        public void CheckScrollBarEnableAndRedraw()
        {
            // The recheck runs before the redraw so the bars are drawn in their new enabled state.
            m_customScrollBarInfra.CheckScrollBarEnable();
            m_customScrollBarInfra.RedrawScrollBars();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            m_customScrollBarInfra.CheckScrollBarMessage(m);
        }
    }
}
