/*
 * Builds one settings row: a check box pinned to the right edge and a name label filling the space
 * to its left. Toggling the box re-raises the change as CheckedChanged, carrying the label text
 * and the new state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls.ModelSettingItem
{
    /// <summary>
    /// ユーザーコントロール化とかはしてません。コードがかなり汚いけど気にしない。
    /// </summary>
    public class CheckBoxItem : ModelSettingItemBase
    {
        public delegate void CheckedChangedEventHandler(CheckBoxItem sender, string eventName, bool check);
        public event CheckedChangedEventHandler CheckedChanged;
        private GameSynthCheckBox m_chk;

        public CheckBoxItem(string eventName, bool defaultCheck)
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            //チェックボックスの作成。
            m_chk = new GameSynthCheckBox();
            m_chk.Anchor = (AnchorStyles.Right | AnchorStyles.Top);
            m_chk.Location = new Point(this.Width - m_chk.Width, 0);
            // The handler is attached before the default is applied. Any notification from that
            // assignment is still not forwarded, because nothing can have subscribed to
            // CheckedChanged while the constructor is running.
            m_chk.CheckedChanged += m_chk_CheckedChanged;
            m_chk.Checked = defaultCheck;
            this.Controls.Add(m_chk);

            this.Height = m_chk.Height;
            AddLabel(eventName, m_chk.Size);
        }

        private void m_chk_CheckedChanged(object sender, EventArgs e)
        {
            if (this.CheckedChanged != null)
            {
                this.CheckedChanged.Invoke(this, m_lbl.Text, m_chk.Checked);
            }
        }
    }
}
