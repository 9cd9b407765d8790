/*
 * Renders a menu item itself as a flat dark block with its text, a lighter block while selected,
 * and a small right-pointing triangle when it has drop-down items. base.OnPaint is not called, so
 * images, check marks and shortcut text are not drawn. Disabling the item turns its text grey.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    public class GameSynthToolStripItem : ToolStripMenuItem
    {
        /// <summary>
        /// Fill for the unselected state; m_hotColor is used while Selected is true.
        /// </summary>
        private Color m_normalColor = Color.FromArgb(73, 77, 80);
        private Color m_hotColor = Color.FromArgb(101, 108, 110);

        public GameSynthToolStripItem()
        {
            DisplayStyle = ToolStripItemDisplayStyle.Text;
            #region テキストのサイズによって幅を設定：これしないと縦幅になる
            Width = TextRenderer.MeasureText(Text, Font).Width;
            #endregion
            ForeColor = Color.White;
        }

        public GameSynthToolStripItem(string text)
        {
            this.Text = text;
            DisplayStyle = ToolStripItemDisplayStyle.Text;
            Width = TextRenderer.MeasureText(Text, Font).Width;
            ForeColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Selected)
            {
                // Filled, not cleared: Mono paints the items on the strip's unclipped Graphics.
                using (SolidBrush clearBrush = new SolidBrush(m_hotColor)) e.Graphics.FillRectangle(clearBrush, 0, 0, this.Width, this.Height);   // ホットのとき
            }
            else
            {
                using (SolidBrush clearBrush = new SolidBrush(m_normalColor)) e.Graphics.FillRectangle(clearBrush, 0, 0, this.Width, this.Height);  // 通常のとき
            }


            // The text starts at x = 0 with no padding and is centred only vertically.
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(0 , 0 , Width , Height), ForeColor, TextFormatFlags.VerticalCenter);

            // ドロップダウンを持つ場合には右端に矢印を描画する
            // Draw an arrow if it goes to drop-down
            if( DropDown != null && DropDown.Items.Count != 0 )
            {
                // Antialiases the triangle; the setting stays on the Graphics after this method.
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                using (GraphicsPath path = new GraphicsPath(FillMode.Winding))
                {
                    path.StartFigure();

                    // For a 60x20 item the triangle points are (54,6), (54,14) and (58,10): 8
                    // pixels tall, 4 wide, 2 pixels from the right edge.
                    int middleH = this.Height / 2;
                    int topV = middleH - 4;
                    int bottomV = middleH + 4;
                    int leftH = this.Width - 6;
                    int rightH = this.Width - 2;

                    path.AddLine(leftH, topV, leftH, bottomV);    // 矢印の左から垂直線
                    path.AddLine(leftH, bottomV, rightH, middleH);    // 矢印の左から右下に伸びた斜め線
                    // Closing the figure adds the edge back to the top point, completing the
                    // triangle.
                    path.CloseFigure();

                    using (SolidBrush brsh = new SolidBrush(ForeColor))
                    {
                        e.Graphics.FillPath(brsh, path);
                    }
                }
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Grey versus white text is the only disabled styling; the fill colours stay the same.
            if (Enabled)
                ForeColor = Color.White;
            else
                ForeColor = Color.Gray;

            base.OnEnabledChanged(e);
        }

    }
}
