/*
 * Draws a grid cell with right-aligned text, then a check box image, then a red dot that fades
 * with an animation frame. Callers set Checked, PlaySound and FrameOfAnimation. PlaySound creates
 * or disposes the dot brush, FrameOfAnimation retints it, and Paint reads all three. TextAreaSize
 * sets the text width: GetContentBounds and GetPreferredSize both return it, and Paint places the
 * squares to the right of it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class EventNameTextCell : DataGridViewTextBoxCell {
        /// <summary>
        /// Pixels held back from the text area for each square drawn to its right: one for the
        /// check box, and a second for the dot when the cell is both checked and playing.
        /// </summary>
        private const int SIZE_CHECK_BOX_AND_OFFSET = 16;
        /// <summary>
        /// Both -1 and -2 mean no animation: FrameOfAnimation then leaves the brush alone, and
        /// Paint draws no dot for either value.
        /// </summary>
        private int m_frameOfAnimation = -1;
        private bool m_bChecked;
        private bool m_bPlaySound;
        private SolidBrush m_brushEventReceivedDot;

        private static readonly SolidBrush BRUSH_PLAY_SOUND_TRANSPARENT_RECT = new SolidBrush(Color.FromArgb(64, Color.Black));

        /// <summary>
        /// チェック状態です
        /// </summary>
        public bool Checked {
            get {
                return this.m_bChecked;
            }

            set {
                this.m_bChecked = value;
            }
        }

        /// <summary>
        /// 演奏状態のアニメーション用のフレームです
        /// </summary>
        public int FrameOfAnimation {
            get {
                return this.m_frameOfAnimation;
            }

            set {
                this.m_frameOfAnimation = value;

                // アニメーションのフレーム遷移に応じて描画色を更新
                int alpha = (int)MathUtils.Remap(this.m_frameOfAnimation, 0, 30, -255, 0) * -1;
                // A frame set while PlaySound is off finds no brush, so its colour is computed but
                // not applied anywhere.
                if (this.m_frameOfAnimation != -1 && this.m_frameOfAnimation != -2 && this.m_brushEventReceivedDot != null) {
                    this.m_brushEventReceivedDot.Color = Color.FromArgb(alpha, Color.Red);
                }
            }
        }

        /// <summary>
        /// テキスト描画部分のサイズ
        /// </summary>
        public Size TextAreaSize {
            get {
                // Example: a 120-pixel-wide cell gives 104 with the check box alone, or 88 when
                // Checked and PlaySound also reserve room for the dot.
                var size = new Size(this.Size.Width - SIZE_CHECK_BOX_AND_OFFSET, this.Size.Height);
                if (this.m_bChecked && this.m_bPlaySound) {
                    size.Width -= SIZE_CHECK_BOX_AND_OFFSET;
                }

                return size;
            }
        }

        /// <summary>
        /// 再生状態の描画のオンオフ状態
        /// </summary>
        public bool PlaySound {
            get {
                return this.m_bPlaySound;
            }
            set {
                this.m_bPlaySound = value;
                if (this.m_bPlaySound) {
                    this.m_brushEventReceivedDot = new SolidBrush(Color.Red);
                } else {
                    if (this.m_brushEventReceivedDot != null) {
                        this.m_brushEventReceivedDot.Dispose();
                        this.m_brushEventReceivedDot = null;
                    }
                }
            }
        }

        public EventNameTextCell() {
        }

        // 一応ちゃんとプロパティ通りの振る舞いをさせておこう
        protected override Rectangle GetContentBounds(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex) {
            // Only the base call's rectangle object is reused; its location and size are both
            // overwritten, so the result always sits at the origin with the TextAreaSize size.
            var rect = base.GetContentBounds(graphics, cellStyle, rowIndex);
            rect.Location = new Point(0, 0);
            rect.Size = TextAreaSize;

            return rect;
        }

        // あんまりよくわかってないが、一応GetContentBounds()を呼び出す形でうまいことやってくれている
        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize) {
            var rect = GetContentBounds(graphics, cellStyle, rowIndex);

            return rect.Size;
        }

        public override object Clone() {
            // Only Checked is copied onto the base clone; the copy's PlaySound, frame and brush
            // keep their field defaults.
            var cloned = (EventNameTextCell)base.Clone();
            cloned.m_bChecked = this.m_bChecked;

            return cloned;
        }

        /// <summary>
        /// GameSynth標準のデザインで描画します
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            using (var brush = new SolidBrush((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor)) {
                graphics.FillRectangle(brush, cellBounds);
            }

            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border) {
                this.PaintBorder(graphics, cellBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

            // テキスト描画
            var textAreaRect = cellBounds;
            textAreaRect.Width = this.GetPreferredSize(graphics, cellStyle, rowIndex, cellBounds.Size).Width;

            // 描画する文字が入ってる場合
            if (value != null) {
                // 文字を描画
                TextRenderer.DrawText(graphics, value.ToString(), cellStyle.Font, textAreaRect, cellStyle.ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            }

            // 描画領域を確保する
            textAreaRect.X = textAreaRect.Right + 1;
            // The rectangle becomes a square one pixel right of the text area, with each side
            // equal to the cell height, and the check box image is stretched into it.
            textAreaRect.Width = textAreaRect.Height;

            // チェックボックスを描画
            graphics.DrawImage(this.m_bChecked ? Properties.Resources.PIP_LP_CHK_Checked : Properties.Resources.PIP_LP_CHK_Unchecked, textAreaRect);

            // サウンド再生状態を表現するドットを描画する
            if (this.m_bPlaySound) {
                // The translucent rectangle darkens the check box whenever PlaySound is on,
                // whether or not the box is checked.
                graphics.FillRectangle(BRUSH_PLAY_SOUND_TRANSPARENT_RECT, textAreaRect);
                if (this.m_bChecked && this.m_frameOfAnimation != -1 && this.m_frameOfAnimation != -2) {
                    var old = graphics.SmoothingMode;
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    var textAreRect = textAreaRect;
                    // The dot sits one square further right, shrunk by 2 pixels on every side.
                    textAreRect.X = textAreRect.Right + 1;
                    textAreRect.Inflate(-2, -2);
                    graphics.FillEllipse(this.m_brushEventReceivedDot, textAreRect);
                    if (this.m_frameOfAnimation <= 2) {
                        graphics.DrawEllipse(Pens.Gold, textAreRect);
                    }

                    graphics.SmoothingMode = old;
                }
            }
        }
    }
}
