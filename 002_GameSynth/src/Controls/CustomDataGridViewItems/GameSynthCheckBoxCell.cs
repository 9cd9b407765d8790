/*
 * Check box cell drawn with the program's own check box bitmaps and a text label beside them. A
 * click anywhere in the cell flips the value in OnClick. Paint draws the checked or unchecked
 * bitmap at its natural size, centred vertically, and puts Text in the width that remains.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class GameSynthCheckBoxCell : DataGridViewCheckBoxCell {
        private string m_text = string.Empty;

        /// <summary>
        /// チェックされているか
        /// </summary>
        public bool Checked {
            // Unboxes Value, so reading it throws while Value is null or not a bool.
            get {
                return (bool)this.Value;
            }

            set {
                this.Value = value;
            }
        }

        public override object DefaultNewRowValue {
            get {
                return false;
            }
        }

        /// <summary>
        /// チェックボックスの横に表示するテキストです
        /// </summary>
        public string Text {
            get {
                return this.m_text;
            }
            set {
                this.m_text = value;
                // The cell must already belong to a grid, because DataGridView is dereferenced to
                // repaint the cell.
                this.DataGridView.InvalidateCell(this);
            }
        }

        public GameSynthCheckBoxCell()
            : base() {
            this.ThreeState = false;
            // A click flips the state in OnClick alone: read-only keeps the base check box from
            // toggling an edited value of its own, which the grid would commit over that flip.
            this.ReadOnly = true;
        }
        #region 描画関連
        /// <summary>
        /// GameSynth標準のデザインで描画します
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            // Any set Selected bit chooses the selection background.
            using (var brush = new SolidBrush((elementState & DataGridViewElementStates.Selected) != 0 ? cellStyle.SelectionBackColor : cellStyle.BackColor)) {
                graphics.FillRectangle(brush, cellBounds);
            }
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border) {
                PaintBorder(graphics, cellBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

            // チェックボックスの表示位置（Y座標）を決める
            int rowTop = cellBounds.Top;

            // The bitmap is centred only when the heights differ. For a 24-pixel cell and a
            // 16-pixel bitmap, rowTop = top + 12 - 8 = top + 4. A cell shorter than the bitmap
            // gives a negative offset.
            if (cellBounds.Height != GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked.Height) {
                rowTop += cellBounds.Height / 2;
                rowTop -= GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked.Height / 2;
            }

            // チェックボックスを描画
            graphics.DrawImage((bool)value ? GameSynth.Properties.Resources.GSCHK_Default_Normal_Checked : GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked, new Rectangle(new Point(cellBounds.Left, rowTop), GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked.Size));

            // チェックボックスの横のテキスト部分を描画
            TextRenderer.DrawText(graphics, m_text, cellStyle.Font, new Rectangle(cellBounds.Left + GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked.Width, cellBounds.Top, cellBounds.Width - GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked.Width, cellBounds.Height), cellStyle.ForeColor, TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// マウスクリック時のイベント。マウスのクリック位置に関係なくセル内を押下したらチェック状態を反転させる
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(DataGridViewCellEventArgs e) {
            // 値を反転させるだけ
            this.Value = !this.Checked;

            // The flip ignores where in the cell the click landed, because e carries only the
            // column and row indices.
            base.OnClick(e);
        }
        #endregion
    }
}
