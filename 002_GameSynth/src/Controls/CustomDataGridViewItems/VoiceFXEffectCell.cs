/*
 * Paints an effect entry as a framed panel: a shaded background, an outline whose colour follows
 * selection, hover and focus, a red gradient bar, an icon looked up by Text, and Text in upper
 * case. The cell's Value plays no part in drawing; Text is what Paint uses and what Clone copies.
 * Hover depends on the live cursor position, so OnMouseMove repaints the whole grid.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class VoiceFXEffectCell : DataGridViewCell {
        /// <summary>
        /// パネルのフレームの太さ
        /// </summary>
        private const int MARGIN = 3;

        /// <summary>
        /// 背景のブラシの色
        /// </summary>
        private static readonly Color COLOR_OF_BACKGROUND = Color.FromArgb(58, 61, 68);

        /// <summary>
        /// フォーカスされている際のパネルのフレームの色
        /// </summary>
        private static readonly Color COLOR_OF_NORMAL = Color.FromArgb(58, 61, 68);
        
        /// <summary>
        /// フォーカスされていない際のパネルのフレームの色
        /// </summary>
        private static readonly Color COLOR_OF_NORMAL_UNFOCUS = Color.FromArgb(38, 41, 48);

        /// <summary>
        /// マウスカーソルがオーバーした際の色
        /// </summary>
        private static readonly Color COLOR_OF_HOT = Color.FromArgb(72, 76, 85);

        /// <summary>
        /// 選択された際のパネルのフレームの色
        /// </summary>
        private static readonly Color COLOR_OF_SELECTED = Color.FromArgb(90, 95, 106);

        /// <summary>
        /// 左側の赤い縦線部分のサイズ
        /// </summary>
        private static readonly Size SIZE_OF_LABEL = new Size(7, 35);

        /// <summary>
        /// 赤いグラフィックの上側の色（そういうグラデーションをつけてる）
        /// </summary>
        private static readonly Color COLOR_OF_LABEL_TOP = Color.FromArgb(215, 45, 64);

        /// <summary>
        /// 赤いグラフィックの下側の色（そういうグラデーションをつけてる）
        /// </summary>
        private static readonly Color COLOR_OF_LABEL_BOTTOM = Color.FromArgb(124, 21, 24);

        /// <summary>
        /// Area kept for the effect icon, which is drawn just right of the red bar.
        /// </summary>
        private static readonly Size SIZE_OF_ICON = new Size(15, 34);

        private string m_text = string.Empty;

        /// <summary>
        /// エフェクトのカテゴリー
        /// </summary>
        public string Text {
	        get { return this.m_text; }
	        set { this.m_text = value; }
        }

        public override object DefaultNewRowValue {
            get {
                return true;
            }
        }

        public override Type FormattedValueType {
            get { return typeof(string); }
        }

        public VoiceFXEffectCell()
            : base() {
        }

        public override object Clone() {
            var cl = (VoiceFXEffectCell)base.Clone();
            cl.Text = this.Text;

            return cl;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            // Inset by MARGIN at the left and top, and by MARGIN plus one pixel at the right and
            // bottom, so the 1-pixel outline fits inside the cell. A 200 by 41 cell gives a panel
            // at +3,+3 sized 193 by 34.
            Rectangle surfaceRect = cellBounds;
            surfaceRect.X += MARGIN;
            surfaceRect.Y += MARGIN;
            surfaceRect.Width -= MARGIN * 2 + 1;
            surfaceRect.Height -= MARGIN * 2 + 1;
            
            // 背景（選択中かつフォーカス時は暗く、マウスオーバー時は明るくなる）
            if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected &&
                this.DataGridView.Focused) {
                // フォーカスされている時
                var r = (int)(COLOR_OF_BACKGROUND.R * 0.75f);
                var g = (int)(COLOR_OF_BACKGROUND.G * 0.75f);
                var b = (int)(COLOR_OF_BACKGROUND.B * 0.75f);
                // Each channel is multiplied by 0.75 and truncated, so 58,61,68 becomes 43,45,51.
                using (var brush = new SolidBrush(Color.FromArgb(r, g, b))) {
                    graphics.FillRectangle(brush, surfaceRect);
                }
            } else if (surfaceRect.Contains(this.DataGridView.PointToClient(Cursor.Position))) {
                // The hover test compares the cursor, converted to grid client coordinates, with
                // the panel rectangle. Channels scale by 1.25, truncate and cap at 255, so
                // 58,61,68 becomes 72,76,85.
                var r = Math.Min(255, (int)(COLOR_OF_BACKGROUND.R * 1.25f));
                var g = Math.Min(255, (int)(COLOR_OF_BACKGROUND.G * 1.25f));
                var b = Math.Min(255, (int)(COLOR_OF_BACKGROUND.B * 1.25f));
                using (var brush = new SolidBrush(Color.FromArgb(r, g, b))) {
                    graphics.FillRectangle(brush, surfaceRect);
                }
            } else {
                // しない時
                using (var brush = new SolidBrush(COLOR_OF_BACKGROUND)) {
                    graphics.FillRectangle(brush, surfaceRect);
                }
            }

            // The frame, bar, icon and text are drawn in this order over the background.
            DrawFrame(graphics, surfaceRect, cellState);
            DrawLabel(graphics, surfaceRect);
            DrawIcon(graphics, surfaceRect);
            DrawText(graphics, surfaceRect, cellStyle.ForeColor);
        }

        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e) {
            // Refresh repaints the whole grid at once on every move, so panels entering or leaving
            // hover are redrawn.
            this.DataGridView.Refresh();
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Outline colour priority is selected, then hovered, then grid focused, then unfocused; a
        /// selected panel keeps its colour even under the cursor.
        /// </summary>
        private void DrawFrame(Graphics g, Rectangle bounds, DataGridViewElementStates cellState) {
            using (Pen pen = new Pen(Color.White, 1)) {
                // 選択されてるとき
                if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected) {
                    pen.Color = COLOR_OF_SELECTED;
                } else if (bounds.Contains(this.DataGridView.PointToClient(Cursor.Position))) {
                    // オーバしてるとき
                    pen.Color = COLOR_OF_HOT;
                } else if (this.DataGridView.Focused) {
                    pen.Color = COLOR_OF_NORMAL;
                } else {
                    pen.Color = COLOR_OF_NORMAL_UNFOCUS;
                }

                g.DrawRectangle(pen, bounds);
            }
        }

        private void DrawLabel(Graphics g, Rectangle bounds) {
            // A fixed 7 by 35 bar at the panel's top-left; its height does not follow the row
            // height.
            Rectangle rRedLabel = new Rectangle(bounds.X, bounds.Y, SIZE_OF_LABEL.Width, SIZE_OF_LABEL.Height);

            using (LinearGradientBrush brush = new LinearGradientBrush(rRedLabel, COLOR_OF_LABEL_TOP, COLOR_OF_LABEL_BOTTOM, LinearGradientMode.Vertical)) {
                g.FillRectangle(brush, rRedLabel);
            }
        }

        private void DrawIcon(Graphics g, Rectangle bounds) {
			// If Text has no entry in EffectIcons, the icon area is left empty.
			if ( Data.VoiceFXPatch.EffectIcons.ContainsKey( this.Text ) ) {
				RectangleF rIcon = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);

				// アイコンの位置を調整
				rIcon.X = rIcon.X + (SIZE_OF_LABEL.Width + 6);
				// Placed 13 pixels right of the panel edge (bar width 7 plus 6), at 15 by 34.
				rIcon.Size = SIZE_OF_ICON;
				g.DrawImage(Data.VoiceFXPatch.EffectIcons[this.Text], rIcon);
			}
        }
        
        private void DrawText(Graphics g, Rectangle bounds, Color foreColor) {
            Rectangle rText = bounds;
            // Text starts 31 pixels in: bar 7, icon 15 and 9 pixels of spacing.
            rText.X = rText.X + (SIZE_OF_LABEL.Width + SIZE_OF_ICON.Width + 9);
            // Width is reduced by the same offset, so the text area ends at the panel's right
            // edge.
            rText.Width = rText.Width - (rText.X - bounds.X);

            // Draws in the grid's font, not the cell style's font, and throws if Text was set to
            // null.
            TextRenderer.DrawText(g, Text.ToUpper(), DataGridView.Font, rText, foreColor, TextFormatFlags.VerticalCenter);

        }
    }
}
