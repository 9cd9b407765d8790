/*
 * Column for GameSynthSliderCell. The template is passed to the base constructor, and the
 * CellTemplate setter throws InvalidCastException for any other cell type before it assigns
 * anything.
 */
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class GameSynthSliderCellColumn : DataGridViewColumn {
        public GameSynthSliderCellColumn()
            : base(new GameSynthSliderCell()) {
        }

        protected override void OnDataGridViewChanged() {
            // This override and Clone only hand off to the base class.
            base.OnDataGridViewChanged();
        }

        public override object Clone() {
            return (GameSynthSliderCellColumn)base.Clone();
        }

        public override DataGridViewCell CellTemplate {
            get {
                return base.CellTemplate;
            }

            set {
                if (!(value is GameSynthSliderCell)) {
                    throw new System.InvalidCastException("CellTemplate type is only GameSynthSliderCell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
