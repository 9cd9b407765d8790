/*
 * Hosts the random-range slider inside a DataGridView cell by implementing the grid's
 * editing-control contract. The grid assigns EditingControlDataGridView and the row index, and
 * reads and writes the value as a boxed float. When the slider raises ValueChanged, the control
 * marks itself changed and tells the grid the current cell is dirty, so the edit can be committed.
 */
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class GameSynthSliderCellEditingControl : GameSynthRandomRangeSlider, IDataGridViewEditingControl {
        private DataGridView m_dataGridView;
        private int m_idxRow;
        private bool m_bValueChanged;

        public GameSynthSliderCellEditingControl() {
            TabStop = false;
            this.SetRandomRange(0f, 0f);

            ValueChanged += new GameSynthRandomRangeSliderEventHandler(GameSynthSliderCellEditingControl_ValueChanged);
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) {
            return this.EditingControlFormattedValue;
        }

        public object EditingControlFormattedValue {
            get {
                return GetValue();
            }
            set {
                try {
                    // The unboxing cast accepts only a boxed float; null, a double or any other
                    // object falls into the catch and sets 0.
                    SetValue((float)value);
                } catch {
                    SetValue(0f);
                }
            }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle) {
            this.Font = dataGridViewCellStyle.Font;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            this.BackColor = dataGridViewCellStyle.BackColor;
        }

        public DataGridView EditingControlDataGridView {
            get {
                return this.m_dataGridView;
            }
            set {
                this.m_dataGridView = value;
            }
        }

        public int EditingControlRowIndex {
            get {
                return this.m_idxRow;
            }
            set {
                this.m_idxRow = value;
            }
        }

        public bool EditingControlValueChanged {
            get {
                return this.m_bValueChanged;
            }
            set {
                this.m_bValueChanged = value;
            }
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey) {
            var key = keyData & Keys.KeyCode;
            // End, Home, Left and Right always stay with the slider; any other key goes to the
            // grid whenever the grid wants it.
            if (key == Keys.End || key == Keys.Home || key == Keys.Left || key == Keys.Right) {
                return true;
            }
            return !dataGridViewWantsInputKey;
        }

        public Cursor EditingPanelCursor {
            get {
                return base.Cursor;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll) {
        }

        public bool RepositionEditingControlOnValueChange {
            get {
                return false;
            }
        }

        private void GameSynthSliderCellEditingControl_ValueChanged(GameSynthRandomRangeSlider sender, float value, float randomMin, float randomMax) {
            this.m_bValueChanged = true;
            // Depends on the grid having assigned EditingControlDataGridView before the slider
            // first raises ValueChanged.
            this.m_dataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
