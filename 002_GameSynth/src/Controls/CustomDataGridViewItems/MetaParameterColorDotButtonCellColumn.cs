/*
 * Column that takes only MetaParameterColorDotButtonCell. The constructor sets that cell as the
 * template, and the CellTemplate setter throws InvalidCastException for any other type, so every
 * cell in the column shows a colour dot.
 */
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class MetaParameterColorDotButtonCellColumn : DataGridViewColumn {
        public MetaParameterColorDotButtonCellColumn()
            : base() {
            this.CellTemplate = new MetaParameterColorDotButtonCell();
        }

        public override DataGridViewCell CellTemplate {
            get {
                return base.CellTemplate;
            }

            set {
                // Ensure that the cell used for the template is a MetaParameterColorDotButtonCell.
                if (value is MetaParameterColorDotButtonCell) {
                    base.CellTemplate = value;
                } else {
                    throw new System.InvalidCastException("CellTemplate type is only MetaParameterColorDotButtonCell");
                }
            }
        }
    }
}
