using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// Borderless pop-up under the mouse that shows a combo box's items in several columns
    /// (GameSynthMultiColumnSelector) and closes on the first pick, or when it loses the focus.
    /// </summary>
    public class MultiColumnSelectorForm : Form
    {
        private readonly GameSynthMultiColumnSelector m_selector;

        /// <summary>
        /// The index of the picked item, or -1 when the pop-up closed without a pick.
        /// </summary>
        public int SelectedItem { get; private set; }

        public MultiColumnSelectorForm(uint numColumns, List<string> items)
        {
            SelectedItem = -1;

            m_selector = new GameSynthMultiColumnSelector(numColumns, items);
            m_selector.Location = Point.Empty;
            m_selector.ItemSelectedHandler = item =>
            {
                SelectedItem = item;
                Close();
            };

            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ClientSize = m_selector.Size;
            this.Controls.Add(m_selector);

            // The pop-up opens at the mouse, kept inside the screen's working area.
            Rectangle area = Screen.GetWorkingArea(Cursor.Position);
            Point location = Cursor.Position;
            location.X = Math.Max(area.Left, Math.Min(location.X, area.Right - this.Width));
            location.Y = Math.Max(area.Top, Math.Min(location.Y, area.Bottom - this.Height));
            this.Location = location;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_selector.Focus();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Close();
        }
    }
}
