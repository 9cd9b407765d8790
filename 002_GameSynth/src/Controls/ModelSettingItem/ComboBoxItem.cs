/*
 * Builds one settings row: an 80-pixel combo box pinned to the right edge and a name label beside
 * it. Changing the selection re-raises it as IndexChanged, carrying the label text and the new
 * index.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls.ModelSettingItem
{
    /// <summary>
    /// コードがかなり汚いけど気にしない。
    /// </summary>
    public class ComboBoxItem : ModelSettingItemBase
    {
        public delegate void IndexChangedEventHandler(ComboBoxItem sender, string parameterName, object value);
        /// <summary>
        /// ボックス内でのインデックス変化時に呼び出されます。
        /// </summary>
        public event IndexChangedEventHandler IndexChanged;
        private GameSynthComboBox m_cmb;

        public ComboBoxItem(string parameterName, short def, string[] values)
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            m_cmb = new GameSynthComboBox();
            m_cmb.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            m_cmb.Width = WIDTH_CONTENT;
            // The box is placed at the right edge of the row's current width, and the right anchor
            // keeps it there when the row is resized.
            m_cmb.Location = new Point(this.Width - m_cmb.Width, 0);
            m_cmb.TextAlign = ContentAlignment.MiddleCenter;
            m_cmb.SelectedIndex = def;
            m_cmb.Items.AddRange(values);
            m_cmb.IndexChanged += m_cmb_IndexChanged;
            this.Controls.Add(m_cmb);

            AddLabel(parameterName, m_cmb.Size);
            this.Height = m_cmb.Height;
            m_lbl.Height = m_cmb.Height;
        }

        private void m_cmb_IndexChanged(GameSynthComboBox sender, int index)
        {
            if (IndexChanged != null)
            {
                // The index goes out as an int boxed into the object parameter, so handlers must
                // unbox it as int, not as the float that NumericUpDownItem sends.
                IndexChanged.Invoke(this, m_lbl.Text, index);
            }
        }
    }
}
