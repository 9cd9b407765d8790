/*
 * Button cell whose value is a Color, drawn as a filled circle on the cell background in place of
 * a button face. New cells and new rows start at white, and Clone carries the colour over to the
 * copy.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class MetaParameterColorDotButtonCell : DataGridViewButtonCell {
        public override Type ValueType {
            get {
                return typeof(Color);
            }
        }

        public override object DefaultNewRowValue {
            get {
                return Color.White;
            }
        }

        public MetaParameterColorDotButtonCell()
            : base() {
            this.Value = Color.White;
        }

        public override object Clone() {
            var result = (MetaParameterColorDotButtonCell)base.Clone();
            result.Value = this.Value;

            return result;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            // The background and border come first; the dot is drawn over them.
            using (var brush = new SolidBrush((elementState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor)) {
                graphics.FillRectangle(brush, cellBounds);
            }
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border) {
                base.PaintBorder(graphics, cellBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

            if (value != null) {
                var old = graphics.SmoothingMode;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                // Throws if value is not a Color; the check above tests only for null.
                using (var brush = new SolidBrush((Color)value)) {
                    var rect = cellBounds;
                    // Insets 4 pixels on each side, so a 24 by 24 cell gives a 16 by 16 circle at
                    // offset 4,4.
                    rect.X += 4;
                    rect.Y += 4;
                    rect.Width -= 8;
                    rect.Height -= 8;
                    graphics.FillEllipse(brush, rect);
                }

                // Smoothing is put back after the dot is drawn, so other painting on this Graphics
                // keeps its previous mode.
                graphics.SmoothingMode = old;
            }
        }
    }
}
