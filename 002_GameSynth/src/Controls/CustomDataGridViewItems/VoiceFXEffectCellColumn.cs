/*
 * Column that holds VoiceFXEffectCell panels; the CellTemplate setter throws InvalidCastException
 * for any other cell type before assigning the template.
 */
using System;
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class VoiceFXEffectCellColumn : DataGridViewColumn {
        public VoiceFXEffectCellColumn() {
            this.CellTemplate = new VoiceFXEffectCell();
        }

        public override DataGridViewCell CellTemplate {
            get {
                return base.CellTemplate;
            }
            set {
                if (!(value is VoiceFXEffectCell)) {
                    throw new InvalidCastException("CellTemplate type if only VoiceFXEffectCell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
