/*
 * Column that accepts only FullImageCheckBoxCell. The constructor sets one as the template, and
 * the CellTemplate setter throws InvalidCastException for other cell types, so grid cells created
 * from this column always use the image-based check box.
 */
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class FullImageCheckBoxCellColumn : DataGridViewColumn {
        public FullImageCheckBoxCellColumn()
            : base() {
            this.CellTemplate = new FullImageCheckBoxCell();
        }

        public override DataGridViewCell CellTemplate {
            get {
                return base.CellTemplate;
            }

            set {
                // Ensure that the cell used for the template is a FullImageCheckBoxCell.
                if (value is FullImageCheckBoxCell) {
                    base.CellTemplate = value;
                } else {
                    throw new System.InvalidCastException("CellTemplate type is only FullImageCheckBoxCell");
                }
            }
        }
    }    
}
