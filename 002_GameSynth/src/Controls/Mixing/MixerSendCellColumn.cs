/*
 * Defines a grid column whose cells are all MixerSendCell, with a MixerSendCell template set in
 * its constructor.
 */
using System;
using System.Windows.Forms;

namespace GameSynth.Controls.Mixing
{
    /// <summary>
    /// Represents a column containing MixerSendCell
    /// in MixerSendsPanel.
    /// </summary>
    public class MixerSendCellColumn : DataGridViewColumn
    {
        #region Properties
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Rejects any other cell type with InvalidCastException, and null as well, because
                // a null value never passes the is test.
                if (value is MixerSendCell == false)
                {
                    throw new InvalidCastException(
                        "CellTemplate type is only MixerSendCell");
                }
                base.CellTemplate = value;
            }
        }
        #endregion // Properties

        #region Constructors
        public MixerSendCellColumn()
        {
            this.CellTemplate = new MixerSendCell();
        }
        #endregion // Constructors
    }
}
