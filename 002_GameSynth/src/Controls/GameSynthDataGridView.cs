using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// Data grid with an owner-drawn vertical scroll bar, batched updates, optional one-row wheel
    /// scrolling and focus taken when the mouse enters.
    /// </summary>
    public class GameSynthDataGridView : DataGridView
    {
        /// <summary>
        /// The owner-drawn vertical bar of a data grid, scrolling it row by row.
        /// </summary>
        public class GridScrollBarInfra : CustomScrollBarInfra
        {
            private readonly DataGridView m_grid;

            public GridScrollBarInfra(DataGridView grid)
                : base(grid, true)
            {
                m_grid = grid;
                m_grid.Scroll += (s, e) => RedrawScrollBars();
                m_grid.RowsAdded += (s, e) => CheckScrollBarEnable();
                m_grid.RowsRemoved += (s, e) => CheckScrollBarEnable();
            }

            public Panel VerticalScrollBarPanel
            {
                get { return VerticleScrollBarPanel; }
            }

            protected override void GetScrollState(bool vertical, out bool needed, out int value, out int maximum, out int page)
            {
                // Only the vertical direction is drawn; the grid keeps its own horizontal bar.
                needed = false; value = 0; maximum = 0; page = 1;
                if (!vertical || m_grid == null)
                    return;
                int displayed = m_grid.DisplayedRowCount(false);
                page = Math.Max(1, displayed);
                maximum = Math.Max(0, m_grid.RowCount - displayed);
                value = Math.Max(0, m_grid.FirstDisplayedScrollingRowIndex);
                needed = maximum > 0;
            }

            protected override void SetScrollValue(bool vertical, int value)
            {
                if (vertical && m_grid.RowCount > 0)
                    m_grid.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(m_grid.RowCount - 1, value));
            }

            protected override int GetSmallChange(bool vertical)
            {
                return 1;
            }
        }

        private readonly GridScrollBarInfra m_scrollBarInfra;
        private int m_firstDisplayedRowBeforeUpdate = -1;

        public GameSynthDataGridView()
        {
            this.DoubleBuffered = true;
            m_scrollBarInfra = new GridScrollBarInfra(this);
        }

        public GridScrollBarInfra ScrollBarInfra
        {
            get { return m_scrollBarInfra; }
        }

        /// <summary>
        /// When set, the grid does not take the focus as the mouse enters it.
        /// </summary>
        public bool NoNeedFocusWhenMouseEnter { get; set; }

        /// <summary>
        /// When set, one wheel notch scrolls one row.
        /// </summary>
        public bool OneRowScrolling { get; set; }

        /// <summary>
        /// Starts a batch of changes: layout and scroll-bar drawing wait until EndUpdate. With
        /// keepScrollPosition the first displayed row is restored afterwards.
        /// </summary>
        public void BeginUpdate(bool keepScrollPosition)
        {
            m_firstDisplayedRowBeforeUpdate = keepScrollPosition ? this.FirstDisplayedScrollingRowIndex : -1;
            m_scrollBarInfra.SkipDrawAllScrollBarParts = true;
            this.SuspendLayout();
        }

        public void EndUpdate()
        {
            this.ResumeLayout();
            if (m_firstDisplayedRowBeforeUpdate >= 0 && m_firstDisplayedRowBeforeUpdate < this.RowCount)
                this.FirstDisplayedScrollingRowIndex = m_firstDisplayedRowBeforeUpdate;
            m_firstDisplayedRowBeforeUpdate = -1;
            m_scrollBarInfra.SkipDrawAllScrollBarParts = false;
            m_scrollBarInfra.CheckScrollBarEnable();
            this.Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (!NoNeedFocusWhenMouseEnter && !this.Focused)
                this.Focus();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (OneRowScrolling && this.RowCount > 0)
            {
                int row = this.FirstDisplayedScrollingRowIndex - Math.Sign(e.Delta);
                if (row >= 0 && row < this.RowCount)
                    this.FirstDisplayedScrollingRowIndex = row;
                HandledMouseEventArgs handled = e as HandledMouseEventArgs;
                if (handled != null)
                    handled.Handled = true;
                m_scrollBarInfra.RedrawScrollBars();
                return;
            }
            base.OnMouseWheel(e);
            m_scrollBarInfra.RedrawScrollBars();
        }
    }
}
