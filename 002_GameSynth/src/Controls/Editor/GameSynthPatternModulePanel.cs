/*
 * Edits a pattern of 4 rows by up to 16 beats, stored as one ushort per row in
 * PatternParameter.Value, with beat b held in bit 15−b so beat 0 is the most significant bit.
 * OnLoad derives the grid geometry from the inner panel's size. Painting draws grid lines, cell
 * fills and a hover highlight. Mouse handlers map pixels to cells and toggle bits, and a drag
 * writes the same value the initial click wrote. The context menu offers whole-pattern and per-row
 * operations; row operations act on the row in m_hoverPos. All changes are written straight into
 * the parameter's array.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using GameSynth.Data;

namespace GameSynth.Controls.Editor
{
    public partial class GameSynthPatternModulePanel : UserControl
    {
        #region Static Property
        /// <summary>
        /// item_Click matches these exact strings, and the separator placement in
        /// GetContextMenuStrip keys on "Random" and "16 Beats", so renaming an entry means changing
        /// it in every place.
        /// </summary>
        public static readonly string[] CONTEXT_MENU_ITEMS = new string[] { "Reset", "Random", "1 Beat", "2 Beats", "4 Beats", "8 Beats", "16 Beats", "Clear Row", "Invert Row", "Rotate Row Left", "Rotate Row Right", "Random Row" };
        #endregion

        #region Const Property
        /// <summary>
        /// Column width is always derived from 16 beats, even when m_beats is smaller, so a shorter
        /// pattern leaves the right-hand columns empty.
        /// </summary>
        private const uint BEATS = 16;
        private const uint ROWS = 4;
        #endregion

        #region Instance Property
        /// <summary>
        /// Computed once in OnLoad. Example: a 150×135 panel gives a column width of 9, a row
        /// height of 33, and an offset of (150−144)/2 = 3.
        /// </summary>
        private uint m_colWidth;
        private uint m_rowHeight;
        private uint m_offsetX;
        /// <summary>
        /// X is the beat and Y is the row. This is also the target row for every row menu command;
        /// it starts at (0,0).
        /// </summary>
        private Point m_hoverPos = Point.Empty;
        private bool m_bOverACell = false;
        private bool m_bButtonPressed = false;
        /// <summary>
        /// The value that a left-button drag writes into each cell it crosses.
        /// </summary>
        private bool m_bMovingBit = true;
        private GameSynth.Data.PatternParameter m_parameter = null;
        /// <summary>
        /// Number of beats shown and edited; it must not exceed 16, since beat b uses bit 15−b.
        /// </summary>
        private uint m_beats = 16;
        private Color m_borderColor = Color.Transparent;
        private Random m_random = new Random();
        #endregion

        #region Public Properpty

        public string ParameterName
        {
            get { return m_lblName.Text; }
            set { m_lblName.Text = value; }
        }

        /// <summary>
        /// Set-only. The Value must be a ushort[] with at least ROWS entries, because paint and the
        /// menu index it directly.
        /// </summary>
        public GameSynth.Data.PatternParameter Parameter
        {
            set { m_parameter = value; this.Refresh(); }
        }

        public uint Beats
        {
            set { m_beats = value; this.Refresh(); }
        }

        #endregion

        #region Contructor
        public GameSynthPatternModulePanel()
        {
            InitializeComponent();
        }

        public GameSynthPatternModulePanel(string parameterName, GameSynth.Data.PatternParameter parameter, uint initialBeats)
        {
            InitializeComponent();

            m_lblName.Text = parameterName;
            m_parameter = parameter;
            m_beats = initialBeats;

            m_pnlPattern.Padding = new Padding(0);
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// The grid metrics depend on the panel size at load time and are not recomputed later.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            GUIUtils.SetColorsToSpecialModuleControls(this.BackColor, out m_borderColor, m_pnlPattern);

            m_pnlPattern.ChangeSelectableState(true);

            m_pnlPattern.Paint += new PaintEventHandler(m_pnlPannel_Paint);
            m_pnlPattern.MouseMove += new MouseEventHandler(m_pnlPannel_MouseMove);
            m_pnlPattern.MouseLeave += new EventHandler(m_pnlPannel_MouseLeave);
            m_pnlPattern.MouseDown += new MouseEventHandler(m_pnlPannel_MouseDown);
            m_pnlPattern.MouseUp += new MouseEventHandler(m_pnlPannel_MouseUp);

            m_pnlPattern.ContextMenuStrip = this.GetContextMenuStrip();

            m_colWidth = (uint)m_pnlPattern.Width / BEATS;
            m_rowHeight = (uint)m_pnlPattern.Height / ROWS;
            m_offsetX = ((uint)m_pnlPattern.Width - (m_colWidth * BEATS)) / 2;

            base.OnLoad(e);
        }

        private void m_pnlPannel_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(Color.DarkGray))
            {
                uint x = m_offsetX;
                // Draws m_beats+1 vertical lines, so both outer edges get a line.
                for (int i = 0; i <= m_beats; i++)
                {
                    e.Graphics.DrawLine(pen, x, 0, x, m_rowHeight * ROWS - 1);
                    x += m_colWidth;
                }

                uint y = 0;
                for (int i = 0; i <= ROWS; i++)
                {
                    e.Graphics.DrawLine(pen, m_offsetX, y, m_offsetX + m_colWidth * m_beats, y);
                    y += m_rowHeight;
                }
            }

            ushort[] patterns = ((ushort[])m_parameter.Value);
            for (int b = 0; b < m_beats; b++)
            {
                for (int r = 0; r < ROWS; r++)
                {
                    Rectangle rect = GetCellRectangle(new Point(b, r));
                    Color backColor = Color.Empty;
                    // Shift binds looser than subtraction, so this is 1 << (15−b); for example,
                    // beat 0 tests 0x8000.
                    if ((patterns[r] & (1 << 15 - b)) != 0)
                    {
                        backColor = Color.Yellow;
                    }
                    else
                    {
                        // Unset cells alternate shade in groups of four beats: beats 0–3 and 8–11
                        // are darker than beats 4–7 and 12–15.
                        if ((b < 4) || (8 <= b && b < 12))
                        {
                            backColor = Color.FromArgb(62, 65, 68);
                        }
                        else
                        {
                            backColor = Color.FromArgb(82, 85, 88);
                        }
                    }

                    e.Graphics.FillRectangle(new SolidBrush(backColor), rect);
                }
            }

            // The hovered cell is overlaid with semi-transparent white (alpha 200).
            if (m_bOverACell)
            {
                Rectangle rect = GetCellRectangle(m_hoverPos);
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(200, Color.White)), rect);
            }
        }

        /// <summary>
        /// While the left button is held, every cell the pointer enters receives m_bMovingBit, so a
        /// drag either fills or clears consistently. A move over the panel but outside the grid
        /// resets m_hoverPos to (0,0).
        /// </summary>
        private void m_pnlPannel_MouseMove(object sender, MouseEventArgs e)
        {
            if (GetCellUnderMouse(e.Location, out m_hoverPos))
            {
                this.Cursor = Cursors.Hand;
                if (m_bButtonPressed)
                {
                    SetPatternBit(m_hoverPos.Y, m_hoverPos.X, m_bMovingBit);
                }
            }
            else
            {
                this.Cursor = Cursors.Default;
            }

            m_pnlPattern.Refresh();
        }

        private void m_pnlPannel_MouseLeave(object sender, EventArgs e)
        {
            // Clears only the highlight; m_hoverPos is kept, so a menu opened afterwards still
            // targets the last hovered row.
            this.Cursor = Cursors.Default;
            m_bOverACell = false;

            m_pnlPattern.Refresh();
        }

        /// <summary>
        /// Toggles the clicked cell. The old bit is read before writing, so m_bMovingBit becomes
        /// the new state: clicking an unset cell sets it and makes the drag set cells too.
        /// </summary>
        private void m_pnlPannel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (GetCellUnderMouse(e.Location, out m_hoverPos))
                {
                    ushort mask = (ushort)(1 << (15 - m_hoverPos.X));
                    ushort value = ((ushort[])m_parameter.Value)[m_hoverPos.Y];

                    SetPatternBit(m_hoverPos.Y, m_hoverPos.X, (value & mask) == 0);

                    m_pnlPattern.Refresh();

                    // マウスが上に乗ったままマウスダウンした場合
                    m_bButtonPressed = true;

                    m_bMovingBit = (value & mask) == 0;
                }
            }
        }

        private void m_pnlPannel_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Ends drag painting; later moves only update the hover.
                m_bButtonPressed = false;
            }
        }

        public NewGameSynthContextMenuStrip GetContextMenuStrip()
        {
            NewGameSynthContextMenuStrip contextMenuStrip = new NewGameSynthContextMenuStrip();

            foreach (string itemName in CONTEXT_MENU_ITEMS)
            {
                NewGameSynthToolStripMenuItem item = GUIUtils.GetContextMenuItem(itemName);
                item.Click += new EventHandler(item_Click);
                contextMenuStrip.Items.Add(item);

                // ビートに対する操作とその他操作を分ける
                if (itemName == "Random" || itemName == "16 Beats")
                {
                    contextMenuStrip.Items.Add(new GameSynthToolStripSeparator());
                }
            }

            GUIUtils.AdjustmentContextMenuStripSize(contextMenuStrip, true);

            return contextMenuStrip;
        }

        /// <summary>
        /// Dispatches on the clicked item's text. Reset, Random and Invert Row act on all 16 bits,
        /// regardless of m_beats.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            string itemText = (sender as NewGameSynthToolStripMenuItem).Text;

            switch (itemText)
            {
                case ("Reset"):
                    for (int i = 0; i < ROWS; i++)
                    {
                        ((ushort[])m_parameter.Value)[i] = 0;
                    }
                    break;
                case ("Random"):
                    for (int i = 0; i < ROWS; i++)
                    {
                        ((ushort[])m_parameter.Value)[i] = (ushort)m_random.Next(65536);
                    }
                    break;
                case ("1 Beat"):
                    SetLinePattern(1);
                    break;
                case ("2 Beats"):
                    SetLinePattern(2);
                    break;
                case ("4 Beats"):
                    SetLinePattern(4);
                    break;
                case ("8 Beats"):
                    SetLinePattern(8);
                    break;
                case ("16 Beats"):
                    SetLinePattern(16);
                    break;
                case ("Clear Row"):
                    ((ushort[])m_parameter.Value)[m_hoverPos.Y] = 0;
                    break;
                case ("Invert Row"):
                    ((ushort[])m_parameter.Value)[m_hoverPos.Y] = (ushort)~((ushort[])m_parameter.Value)[m_hoverPos.Y];
                    break;
                case ("Rotate Row Left"):
                    RotateLeft();
                    break;
                case ("Rotate Row Right"):
                    RotateRight();
                    break;
                case ("Random Row"):
                    ((ushort[])m_parameter.Value)[m_hoverPos.Y] = (ushort)m_random.Next(65536); ;
                    break;
                default:
                    break;
            }

            m_pnlPattern.Refresh();
        }

        /// <summary>
        /// Turns a beat count into a step: "4 Beats" gives a step of 4, turning on beats 0, 4, 8
        /// and 12 and clearing the rest. "1 Beat" gives a step of 16, so only beat 0 is set. All 16
        /// bits of the hovered row are written.
        /// </summary>
        private void SetLinePattern(int space)
        {
            space = 16 / space;
            for (int b = 0; b < 16; b++)
            {
                SetPatternBit(m_hoverPos.Y, b, b % space == 0);
            }
        }

        /// <summary>
        /// The row is 0..3 and the beat is 0..15; other bits of the row are kept.
        /// </summary>
        private void SetPatternBit(int row, int beat, bool on)
        {
            ushort mask = (ushort)(1 << (15 - beat));
            if (on)
            {
                ((ushort[])m_parameter.Value)[row] |= mask;
            }
            else
            {
                ((ushort[])m_parameter.Value)[row] &= (ushort)~mask;
            }
        }

        private bool GetPatternBit(int row, int beat)
        {
            ushort mask = (ushort)(1 << (15 - beat));
            return (((ushort[])m_parameter.Value)[row] & mask) != 0;
        }

        /// <summary>
        /// Rotates only the first m_beats beats of the hovered row; higher beats are untouched.
        /// Example: with m_beats = 8, beat 0 moves to beat 7 and beats 1–7 shift down by one.
        /// </summary>
        private void RotateLeft()
        {
            bool left = GetPatternBit(m_hoverPos.Y, 0);
            for (ushort b = 1; b < m_beats; b++)
            {
                bool bit = GetPatternBit(m_hoverPos.Y, b);
                SetPatternBit(m_hoverPos.Y, b - 1, bit);
            }
            SetPatternBit(m_hoverPos.Y, (int)(m_beats - 1), left);
        }

        /// <summary>
        /// Mirror of RotateLeft. The counter is a short so it can reach −1 and end the loop. When
        /// m_beats is 1, the unsigned m_beats−2 cast to short gives −1 in the default unchecked
        /// context, so the loop is skipped.
        /// </summary>
        private void RotateRight()
        {
            bool right = GetPatternBit(m_hoverPos.Y, (int)m_beats - 1);
            for (short b = (short)(m_beats - 2); 0 <= b; b--)
            {
                bool bit = GetPatternBit(m_hoverPos.Y, b);
                SetPatternBit(m_hoverPos.Y, b + 1, bit);
            }
            SetPatternBit(m_hoverPos.Y, 0, right);
        }

        /// <summary>
        /// Also sets m_bOverACell as a side effect. Example, with offset 3, column width 9 and row
        /// height 33: the point (30,70) gives beat (30−3)/9 = 3 and row 70/33 = 2.
        /// </summary>
        private bool GetCellUnderMouse(Point pt, out Point pos)
        {
            pos = Point.Empty;
            m_bOverACell = false;

            if ((m_offsetX <= pt.X) && (pt.X < m_offsetX + m_colWidth * m_beats) &&
                (0 <= pt.Y) && (pt.Y < m_rowHeight * ROWS))
            {
                int x = (int)((pt.X - m_offsetX) / m_colWidth);
                int y = (int)(pt.Y / m_rowHeight);

                pos = new Point(x, y);
                m_bOverACell = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inset by 1 pixel so the grid lines stay visible. Example: cell (3,2) with the metrics
        /// above becomes x=31, y=67, 8×32.
        /// </summary>
        private Rectangle GetCellRectangle(Point pt)
        {
            return new Rectangle((int)(m_offsetX + pt.X * m_colWidth) + 1,
                                 (int)(pt.Y * m_rowHeight) + 1,
                                 (int)m_colWidth - 1,
                                 (int)m_rowHeight - 1);
        }

        #endregion
    }
}
