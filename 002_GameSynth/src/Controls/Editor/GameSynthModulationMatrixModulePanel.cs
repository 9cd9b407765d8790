/*
 * Edits a grid of values in 0–1, one for each pair of X and Y labels of a MatrixParameter, with
 * each cell shaded from a low color to a high one. The constructor lays out a table with a header
 * row of X labels and a header column of Y labels. OnLoad then adds a drawing panel across the
 * data cells, adjusts the header sizes and builds a map from each cell's pixel rectangle to its
 * column and row. Hovering picks a cell, pressing stores its value, and dragging the pointer above
 * or below the cell raises or lowers that value. Matrix is indexed [row][column], and each drag
 * step marks the patch as modified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using GameSynth.Controls.Editor.HelperControl;

namespace GameSynth.Controls.Editor
{
    public partial class GameSynthModulationMatrixModulePanel : UserControl
    {
        public string ParameterName
        {
            get
            {
                return m_lblName.Text;
            }
            set
            {
                m_lblName.Text = value;
            }
        }

        /// <summary>
        /// Swaps the parameter and repaints, nothing more. The labels and the cell map built in
        /// SetupPanel stay as they were, so the new matrix must have at least as many rows and
        /// columns as the labels used then.
        /// </summary>
        public Data.MatrixParameter Parameter
        {
            set
            {
                m_parameter = value;
                Refresh();
            }
        }

        private Data.MatrixParameter m_parameter;

        private GameSynthDoubleBufferedPanel m_pnlMatrix;

        private Color m_borderColor = Color.Transparent;
        
        /// <summary>
        /// Keys are cell rectangles in m_pnlMatrix coordinates; values are (column, row) indices
        /// into the matrix.
        /// </summary>
        private Dictionary<Rectangle, Tuple<int, int>> m_dicCells;
        /// <summary>
        /// Rectangle of the hovered cell, or null when the pointer is outside every cell. It stays
        /// fixed while the left button is held.
        /// </summary>
        private Rectangle? m_targetCell;

        /// <summary>
        /// Cell value captured at mouse down. Drags are measured from it, not from the value at the
        /// previous move.
        /// </summary>
        private float m_tempValue;

        private int m_beforeMouseYPosition = int.MinValue;

        public GameSynthModulationMatrixModulePanel()
        {
            InitializeComponent();
            GUIUtils.SetUpLabels(this.Controls, null);
        }

        /// <summary>
        /// Builds only the table and its labels; the matrix panel and the cell map are added later
        /// in OnLoad.
        /// </summary>
        public GameSynthModulationMatrixModulePanel(string parameterName, Data.MatrixParameter parameter)
        {
            InitializeComponent();
            m_lblName.Text = parameterName;
            m_parameter = parameter;
            GUIUtils.SetUpLabels(this.Controls, null);

            m_pnlTableLayout.Padding = new Padding(0);

            m_pnlTableLayout.ColumnCount = parameter.XLabels.Count + 1;
            // The designer created one column style and one row style. Index 0 is replaced with a
            // fixed header size, and one percent style is added per label. Equal 50% weights share
            // the remaining space evenly, so three X labels give a 50-pixel header column plus
            // three equal columns.
            m_pnlTableLayout.ColumnStyles[0] = new ColumnStyle(SizeType.Absolute, 50f);
            for (int i=0; i<parameter.XLabels.Count; i++)
            {
                m_pnlTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            }

            m_pnlTableLayout.RowCount = parameter.YLabels.Count + 1;
            m_pnlTableLayout.RowStyles[0] = new RowStyle(SizeType.Absolute, 20f);
            for (int i=0; i<parameter.YLabels.Count; i++)
            {
                m_pnlTableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            }

            for(int i=0; i<parameter.XLabels.Count; i++)
            {
                var label = GetLabel(parameter.XLabels[i]);
                label.TextAlign = ContentAlignment.BottomCenter;
                // The last header label gets a 1-pixel right margin that matches the matrix
                // panel's right margin, so the labels stay aligned with the cells below.
                if(i != parameter.XLabels.Count-1)
                {
                    label.Margin = new Padding(0, 1, 0, 0);
                }
                else
                {
                    label.Margin = new Padding(0, 1, 1, 0);
                }
                m_pnlTableLayout.Controls.Add(label);
                m_pnlTableLayout.SetCellPosition(label, new TableLayoutPanelCellPosition(i + 1, 0));
            }

            for(int i=0; i<parameter.YLabels.Count; i++)
            {
                var label = GetLabel(parameter.YLabels[i]);
                label.TextAlign = ContentAlignment.MiddleRight;
                // Y labels get a 1-pixel left margin, and the last one also gets a bottom margin
                // that matches the matrix panel's bottom margin.
                if (i != parameter.YLabels.Count - 1)
                {
                    label.Margin = new Padding(1, 0, 0, 0);
                }
                else
                {
                    label.Margin = new Padding(1, 0, 0, 1);
                }
                m_pnlTableLayout.Controls.Add(label);
                m_pnlTableLayout.SetCellPosition(label, new TableLayoutPanelCellPosition(0, i + 1));
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The border color is derived from BackColor, so it is set only once the control has
            // loaded.
            GUIUtils.SetColorsToSpecialModuleControls(BackColor, out m_borderColor, m_pnlTableLayout);
            m_pnlTableLayout.Paint += new PaintEventHandler(m_pnlTableLayout_Paint);
            SetupPanel();
            base.OnLoad(e);
        }

        private Label GetLabel(string text)
        {
            // Labels fill their cell and shorten long text with an ellipsis instead of growing the
            // row or column.
            return new Label { Font = this.Font, Text = text, Dock = DockStyle.Fill, AutoSize = false, AutoEllipsis = true };
        }

        private void SetupPanel()
        {
            // Placed at cell (1, 1) and spanning all data columns and rows, so its origin is the
            // top-left data cell.
            m_pnlMatrix = new GameSynthDoubleBufferedPanel();
            m_pnlMatrix.Dock = DockStyle.Fill;
            m_pnlMatrix.Margin = new Padding(0, 0, 1, 1);
            m_pnlMatrix.TabStop = true;
            m_pnlMatrix.ChangeSelectableState(true);
            m_pnlMatrix.Paint += new PaintEventHandler(m_pnlMatrix_Paint);
            m_pnlMatrix.MouseMove += new MouseEventHandler(m_pnlMatrix_MouseMove);
            m_pnlMatrix.MouseLeave += new EventHandler(m_pnlMatrix_MouseLeave);
            m_pnlMatrix.MouseDown += new MouseEventHandler(m_pnlMatrix_MouseDown);
            m_pnlTableLayout.Controls.Add(m_pnlMatrix);
            m_pnlTableLayout.SetCellPosition(m_pnlMatrix, new TableLayoutPanelCellPosition(1, 1));
            m_pnlTableLayout.SetColumnSpan(m_pnlMatrix, m_parameter.XLabels.Count);
            m_pnlTableLayout.SetRowSpan(m_pnlMatrix, m_parameter.YLabels.Count);

            //Adjusting height of first row
            var rowHeight = m_pnlTableLayout.GetRowHeights();
            // Percent rows are rounded to whole pixels, so the last data row can end up taller
            // than the first; the difference is added to the header row. Example: heights 20, 38,
            // 38, 39 raise the header to 21.
            if (rowHeight.Last() >= rowHeight[1])
            {
                m_pnlTableLayout.RowStyles[0].Height = m_pnlTableLayout.RowStyles[0].Height + (rowHeight.Last() - rowHeight[1]);
            }

            //Adjusting width of first column
            rowHeight = m_pnlTableLayout.GetRowHeights();
            var colWidth = m_pnlTableLayout.GetColumnWidths();
            // Applies the same adjustment to the header column, using the column widths.
            if (colWidth.Last() >= colWidth[1])
            {
                m_pnlTableLayout.ColumnStyles[0].Width = m_pnlTableLayout.ColumnStyles[0].Width + (colWidth.Last() - colWidth[1]);
            }

            //Setting
            colWidth = m_pnlTableLayout.GetColumnWidths();
            // Walks rows, then columns, advancing the origin by each data column's width and row's
            // height; index + 1 skips the header. Cells in the last column and row lose a pixel so
            // that their outlines, which DrawRectangle draws one pixel past Width and Height, stay
            // inside the panel.
            m_dicCells = new Dictionary<Rectangle, Tuple<int, int>>();
            var point = new Point(0, 0);
            for (int row = 0; row < m_parameter.YLabels.Count; row++)
            {
                for (int col = 0; col < m_parameter.XLabels.Count; col++)
                {
                    var size = new Size(colWidth[col + 1], rowHeight[row + 1]);
                    if (col == (m_parameter.XLabels.Count - 1)) size.Width -= 1;
                    if (row == (m_parameter.YLabels.Count - 1)) size.Height -= 1;
                    m_dicCells.Add(new Rectangle(point, size), new Tuple<int, int>(col, row));
                    point.X += colWidth[col + 1];
                }
                point.X = 0;
                point.Y += rowHeight[row + 1];
            }
        }

        private void m_pnlTableLayout_Paint(object sender, PaintEventArgs e)
        {
            using (var pen = new Pen(m_borderColor, 1f))
            {
                // Width-1 and Height-1 keep the one-pixel border inside the table.
                e.Graphics.DrawRectangle(pen, 0, 0, m_pnlTableLayout.Width - 1, m_pnlTableLayout.Height - 1);
            }
        }

        private void m_pnlMatrix_Paint(object sender, PaintEventArgs e)
        {
            var pnl = sender as GameSynthDoubleBufferedPanel;
            if (pnl != null)
            {
                using (var pen = new Pen(m_borderColor, 1f))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, pnl.Width - 1, pnl.Height - 1);
                    using (var brush = new SolidBrush(Color.White))
                    {
                        foreach (var pair in m_dicCells)
                        {
                            // Each cell's value in 0–1 picks a color between COLOR_LOWEST and
                            // COLOR_HIGHEST; the matrix is read as [row][column].
                            brush.Color = GUIUtils.ColorLerp(RetroRangePanel.COLOR_LOWEST, RetroRangePanel.COLOR_HIGHEST, m_parameter.Matrix[pair.Value.Item2][pair.Value.Item1]);
                            e.Graphics.FillRectangle(brush, pair.Key);
                            e.Graphics.DrawRectangle(pen, pair.Key);
                        }
                    }
                    // The hovered cell gets a white outline inset by one pixel, so it sits inside
                    // the cell's own grid line.
                    if(m_targetCell.HasValue && m_dicCells.ContainsKey(m_targetCell.Value))
                    {
                        pen.Color = Color.White;
                        var rect = m_targetCell.Value;
                        rect.X += 1;
                        rect.Y += 1;
                        rect.Width -= 2;
                        rect.Height -= 2;
                        e.Graphics.DrawRectangle(pen, rect);
                    }
                }
            }
        }

        private void m_pnlMatrix_MouseMove(object sender, MouseEventArgs e)
        {
            // While the left button is held, the value changes only when the pointer is above or
            // below the stored cell, by 1 for every 250 pixels beyond its edge. Example: starting
            // at 0.5, 50 pixels above the top gives 0.7, and 150 pixels above gives 1.1, which is
            // clamped to 1.
            if (e.Button == MouseButtons.Left)
            {
                if(m_targetCell.HasValue && m_dicCells.ContainsKey(m_targetCell.Value))
                {
                    var x = m_dicCells[m_targetCell.Value].Item1;
                    var y = m_dicCells[m_targetCell.Value].Item2;
                    if(e.Y < m_targetCell.Value.Top)
                    {
                        m_parameter.Matrix[y][x] = m_tempValue + (float)Math.Abs((e.Y - m_targetCell.Value.Top)/250f);
                    }
                    else if(e.Y > m_targetCell.Value.Bottom)
                    {
                        m_parameter.Matrix[y][x] = m_tempValue - (float)((e.Y - m_targetCell.Value.Bottom)/250f);
                    }
                    else
                    {
                        // Inside the cell's vertical span nothing changes and no repaint is made.
                        return;
                    }
                    // Clamped to 0–1, the range the paint code blends colors over.
                    m_parameter.Matrix[y][x] = Math.Max(0f, Math.Min(1f, m_parameter.Matrix[y][x]));

                    m_pnlMatrix.Refresh();
                    // The global patch is marked changed after each drag step taken outside the
                    // cell.
                    Globals.Patch.IsModified = true;
                }
            }
            else
            {
                // Without the left button, the cell map is searched for the hovered cell and the
                // first rectangle containing the point wins. The panel repaints on every move to
                // keep the highlight current.
                m_targetCell = null;
                foreach (var pair in m_dicCells)
                {
                    if (pair.Key.Contains(e.Location))
                    {
                        m_targetCell = pair.Key;
                        break;
                    }
                }
                m_pnlMatrix.Refresh();
            }
        }

        private void m_pnlMatrix_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the panel clears the highlight.
            m_targetCell = null;
            m_pnlMatrix.Refresh();
        }

        private void m_pnlMatrix_MouseDown(object sender, MouseEventArgs e)
        {
            if(m_targetCell.HasValue && m_dicCells.ContainsKey(m_targetCell.Value))
            {
                // Records the pressed cell's value as the base for drag changes. If no cell is
                // hovered, the previous base is kept.
                m_tempValue = m_parameter.Matrix[m_dicCells[m_targetCell.Value].Item2][m_dicCells[m_targetCell.Value].Item1];
            }
            m_beforeMouseYPosition = e.Location.Y;
        }
    }
}
