/*
 * Owner-drawn list that shows strings in a fixed number of columns, filled top to bottom and then
 * left to right. The constructor measures every string to size the control. Mouse moves highlight
 * the slot under the cursor. A mouse click or Escape passes the highlighted index to the handler
 * set through ItemSelectedHandler, so that handler must be assigned before the user interacts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    public partial class GameSynthMultiColumnSelector : UserControl
    {        
        private uint m_numColumns = 1;
        private uint m_itemsPerColumn;
        /// <summary>
        /// Fixed row height in pixels; it drives both the layout and the mouse-to-row mapping.
        /// </summary>
        private uint m_itemHeight = 21;
        private uint m_columnWidth;

        /// <summary>
        /// -1 until the mouse first moves over the control, so a click before any move passes -1 to
        /// the handler.
        /// </summary>
        private int m_selectedItem = -1;

        private List<string> m_items = new List<string>();
        private Size m_size = Size.Empty;

        private SolidBrush m_brushText;

        private static readonly Color COLOR_BACKGROUND = Color.FromArgb(73, 77, 80);
        private static readonly Color COLOR_HILIGHTED = Color.FromArgb(101, 108, 110);
        private static readonly Color COLOR_TEXT = Color.FromArgb(255, 255, 255);
        private static readonly Color COLOR_BORDER = Color.FromArgb(0, 0, 0);

        public delegate void ItemSelected(int item);

        private ItemSelected m_itemSelectedHandler;

        public uint NumColumns
        {
            get { return m_numColumns; }
        }

        public List<string> Items
        {
            get { return m_items; }
        }

        public int SelectedItem
        {
            get { return m_selectedItem; }
        }

        public ItemSelected ItemSelectedHandler
        {
            set { m_itemSelectedHandler = value; }
        }

        public GameSynthMultiColumnSelector(uint numColumns, List<string> items)
        {
            m_numColumns = numColumns;
            m_items = items;
            
            this.SetStyle(ControlStyles.UserPaint |
                                        ControlStyles.ResizeRedraw |
                                        ControlStyles.FixedHeight |
                                        ControlStyles.Selectable |
                                        ControlStyles.UserMouse |
                                        ControlStyles.SupportsTransparentBackColor |
                                        ControlStyles.AllPaintingInWmPaint |
                                        ControlStyles.OptimizedDoubleBuffer, true);

            // Font and colors are set before CalculateSize because the measurement uses this.Font.
            m_brushText = new SolidBrush(COLOR_TEXT);
            this.Font = new Font("Calibri", 9);
            this.BackColor = COLOR_BACKGROUND;

            CalculateSize();
            
            InitializeComponent();
        }               

        private void CalculateSize()
        {
            // For example, 7 items in 3 columns give ceil(7/3) = 3 rows, so the height is 21·3 =
            // 63 and the columns hold items 0–2, 3–5 and 6.
            m_itemsPerColumn = (uint)Math.Ceiling((float)(m_items.Count / (float)m_numColumns));
            uint height = m_itemHeight * m_itemsPerColumn;
            float columnWidth = 0;
            float textLength = 0;            
            for (uint column = 0; column < m_numColumns; ++column )
            {
                for (uint itemIndex = 0; itemIndex < m_itemsPerColumn; ++itemIndex){
                    uint item = column * m_itemsPerColumn + itemIndex;
                    if (item < m_items.Count)
                    {
                        SizeF measure = this.CreateGraphics().MeasureString(m_items[(int)item], this.Font);
                        // textLength is never reset between columns, so it becomes the widest
                        // string overall and every column gets that width.
                        if (measure.Width > textLength)
                            textLength = measure.Width;
                    }                        
                }
                if (textLength > columnWidth)
                    columnWidth = textLength;

            }
            // The width is rounded up and 20 pixels are added. For example, a widest text of 57.3
            // gives a column width of 78, or 234 for 3 columns.
            m_columnWidth = (uint)Math.Ceiling(columnWidth) + 20;
            uint width = m_columnWidth * m_numColumns;

            m_size = new Size((int)width, (int)height);
            this.Size = m_size;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Escape)
                m_itemSelectedHandler(m_selectedItem);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {          
            m_itemSelectedHandler(m_selectedItem);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The slot index is column·rows + row, the same order used to fill the columns. With 3
            // rows and 78-pixel columns, a point at (100, 30) gives column 1, row 1 and item 4.
            // The index is not checked against Items.Count.
            int selectedColumn = e.X / (int)m_columnWidth;
            int selectedRow = e.Y / (int)m_itemHeight;
            m_selectedItem = (int)(selectedColumn * m_itemsPerColumn + selectedRow);
            this.Refresh();
            base.OnMouseMove(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(COLOR_BACKGROUND);
            for (int column = 0; column < m_numColumns; ++column)
            {
                for (int itemIndex = 0; itemIndex < m_itemsPerColumn; ++itemIndex)
                {
                    int item = (int)(column * m_itemsPerColumn + itemIndex);
                    // Empty slots at the end of the last column are skipped, so a highlighted
                    // index beyond the item list paints nothing.
                    if (item < m_items.Count)
                    {
                        Rectangle rect = new Rectangle((int)(column * m_columnWidth), (int)(itemIndex * m_itemHeight), (int)m_columnWidth, (int)m_itemHeight);
                        if (m_selectedItem == item)
                        {
                            g.FillRectangle(new SolidBrush(COLOR_HILIGHTED), rect); 
                        }
                        // Text is inset 4 pixels from the slot's top-left corner.
                        g.DrawString(m_items[item], Font, m_brushText, new PointF(rect.Left + 4, rect.Top + 4));                        
                    }
                }
            }
            // The 1-pixel border is drawn at Width−1 and Height−1 so that it stays inside the
            // client area.
            g.DrawRectangle(new Pen(COLOR_BORDER), new Rectangle(new Point(0, 0), new Size(Size.Width - 1, Size.Height - 1)));

            base.OnPaint(e);
        }
    }
}
