/*
 * Grid column for EventNameTextCell. The constructor installs one as the template, and the
 * CellTemplate setter throws InvalidCastException for any other cell type, so every cell the grid
 * builds from the template is of this kind.
 */
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class EventNameTextCellColumn : DataGridViewColumn {
        public EventNameTextCellColumn()
            : base() {
            this.CellTemplate = new EventNameTextCell();
        }

        public override DataGridViewCell CellTemplate {
            get {
                return base.CellTemplate;
            }

            set {
                // Ensure that the cell used for the template is an EventNameTextCell.
                if (value is EventNameTextCell) {
                    base.CellTemplate = value;
                } else {
                    throw new System.InvalidCastException("CellTemplate type is only EventNameTextCell");
                }
            }
        }
    }
}
