/*
 * Column restricted to GameSynthCheckBoxCell. The constructor installs that cell as the template,
 * and assigning any other cell type to CellTemplate throws InvalidCastException, so each row's
 * cell gets the custom check box and its label.
 */
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class GameSynthCheckBoxCellColumn : DataGridViewColumn {
        public GameSynthCheckBoxCellColumn()
            : base() {
            this.CellTemplate = new GameSynthCheckBoxCell();
        }

        public override DataGridViewCell CellTemplate {
            get {
                return base.CellTemplate;
            }

            set {
                // Ensure that the cell used for the template is a GameSynthCheckBoxCell.
                if (value is GameSynthCheckBoxCell) {
                    base.CellTemplate = value;
                } else {
                    throw new System.InvalidCastException("CellTemplate type is only GameSynthCheckBoxCell");
                }
            }
        }
    }
}
