/*
 * Builds one settings row: an 80-pixel numeric input pinned right and a Calibri label beside it.
 * Value changes are re-raised as ValueChanged, carrying the label text and the value as a float.
 * Integer parameters show 0 decimal places and all others show 2.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls.ModelSettingItem
{
    /// <summary>
    /// NumericUpDownのユーザーコントロール化した方がいいんだろうけど、
    /// シンセ用NumericUpDownは多くの時間をかけて作成したため、
    /// それのユーザーコントロール化もかなり時間がかかるのでしていません。
    /// </summary>
    public class NumericUpDownItem : ModelSettingItemBase
    {
        public delegate void ValueChangedEventHandler(NumericUpDownItem sender, string parameterName, object value);
        /// <summary>
        /// 値が変更されたときにパラメータと値を取得するイベント
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;
        private GameSynthNumericUpDownV2 m_nud;

        public NumericUpDownItem(string parameterName, float defValue, float minValue, float maxValue, bool isInteger)
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            m_nud = new GameSynthNumericUpDownV2();
            m_nud.Anchor = (AnchorStyles.Right | AnchorStyles.Top);
            m_nud.Width = WIDTH_CONTENT;
            m_nud.Location = new Point(this.Width - m_nud.Width, 0);
            m_nud.TextAlign = HorizontalAlignment.Center;
            m_nud.Minimum = (decimal)minValue;
            m_nud.Maximum = (decimal)maxValue;
            // The range is set before the default value, so the default is assigned within the
            // item's own minimum and maximum.
            m_nud.Value = (decimal)defValue;
            m_nud.DecimalPlaces = isInteger == true ? 0 : 2;
            m_nud.SizeChanged += m_nud_SizeChanged;
            m_nud.ValueChanged += m_nud_ValueChanged;
            this.Controls.Add(m_nud);

            AddLabel(parameterName, m_nud.Size);
            m_nud.Font = new Font("Calibri", SIZE_FONT);
        }

        /// <summary>
        /// The input's font is set only after the label is created, so the row and label heights
        /// are matched to the input on every resize rather than once in the constructor.
        /// </summary>
        private void m_nud_SizeChanged(object sender, EventArgs e)
        {
            this.Height = m_nud.Size.Height;
            m_lbl.Height = m_nud.Height;
        }

        private void m_nud_ValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                // The value is boxed as a float, so handlers must unbox it as float.
                ValueChanged.Invoke(this, m_lbl.Text, (float)m_nud.Value);
            }
        }
    }
}
