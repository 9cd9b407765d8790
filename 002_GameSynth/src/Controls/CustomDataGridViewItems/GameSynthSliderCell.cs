/*
 * Grid cell holding a float that is edited with a slider control. A single click starts editing,
 * the grid hosts a GameSynthSliderCellEditingControl, and InitializeEditingControl loads the
 * formatted value into it. The value starts at 0 both in the constructor and for new rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class GameSynthSliderCell : DataGridViewCell {
        public GameSynthSliderCell() {
            this.Value = 0f;
        }
        
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle) {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            var ctrl = this.DataGridView.EditingControl as GameSynthSliderCellEditingControl;
            if (ctrl != null) {
                // Any formatted value that is not a boxed float, null included, starts the slider
                // at 0.
                ctrl.SetValue(initialFormattedValue is float ? (float)initialFormattedValue : 0f);
            }
        }

        public override Type EditType {
            get {
                return typeof(GameSynthSliderCellEditingControl);
            }
        }

        public override Type ValueType {
            get {
                return typeof(float);
            }
        }

        public override object DefaultNewRowValue {
            get {
                return 0f;
            }
        }

        public override object Clone() {
            var cl = (GameSynthSliderCell)base.Clone();
            cl.Value = this.Value;

            return cl;
        }

        /// <summary>
        /// The body is empty, so outside editing the cell paints nothing of its own, not even its
        /// background or border.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
        }

        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e) {
            // Passing false for selectAll; editing begins on the first click instead of waiting
            // for a second one.
            base.DataGridView.BeginEdit(false);
            base.OnMouseClick(e);
        }
    }
}
