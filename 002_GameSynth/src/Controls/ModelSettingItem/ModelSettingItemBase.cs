/*
 * Base panel for one settings row. Each subclass adds its input control and then calls AddLabel,
 * which fills the remaining width on the left with a right-aligned, ellipsized name. Mouse entry
 * over any child is re-raised as the row's own MouseEnter. SetTransparentPanel dims or undims the
 * input by adding or removing a named overlay inside the first child that is not the label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls.ModelSettingItem
{
    /// <summary>
    /// ラベルと入力コントロールを並べる設定項目の基底コントロール。
    /// </summary>
    public abstract class ModelSettingItemBase : Panel
    {
        /// <summary>
        /// Created by AddLabel; its text is the item name, which the change events also report. It
        /// is null until AddLabel runs, so ItemName and the subclasses' event handlers rely on
        /// AddLabel having been called.
        /// </summary>
        protected Label m_lbl;
        protected const int SIZE_FONT = 9;
        /// <summary>
        /// Width in pixels given to the combo box and numeric inputs; the check box row keeps the
        /// box's own size.
        /// </summary>
        protected const int WIDTH_CONTENT = 80;
        public string ItemName { get { return m_lbl.Text; } }

        /// <summary>
        /// ForeColorプロパティが変更されたときに発生します。
        /// </summary>
        /// <param name="e">イベント データを格納する System.EventArgs</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// 子コンポーネントが追加されたときに発生します。
        /// </summary>
        /// <param name="e">イベント データを格納した System.Windows.Forms.ControlEventArgs</param>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Forwarding each child's MouseEnter means that pointing at the label or at the input
            // also raises this row's MouseEnter.
            e.Control.MouseEnter += new EventHandler(Control_MouseEnter);
            base.OnControlAdded(e);
        }

        /// <summary>
        /// 入力コントロールの上に半透明のパネルを重ねる、または取り除きます。
        /// </summary>
        public void SetTransparentPanel(bool setPanel)
        {
            if (setPanel)
            {
                GameSynthDoubleBufferedPanel panel = new GameSynthDoubleBufferedPanel();
                // Alpha 64 out of 255 gives a light black tint over the input.
                panel.BackColor = Color.FromArgb(64, Color.Black);
                panel.SetSupportsTransparentBackColorFlag(true);
                panel.Dock = System.Windows.Forms.DockStyle.Fill;
                panel.Name = "TransparentPanel";

                // Only the first non-label child gets the overlay. Any overlay already inside it,
                // found by its name, is removed first, so repeated calls leave a single one.
                foreach (Control c in this.Controls)
                {
                    if (c != m_lbl)
                    {
                        Control temp = null;
                        foreach (Control c1 in c.Controls)
                        {
                            if (c1.Name == "TransparentPanel")
                            {
                                temp = c1;
                                break;
                            }
                        }
                        if (temp != null)
                        {
                            c.Controls.Remove(temp);
                        }
                        c.Controls.Add(panel);
                        break;
                    }
                }

                panel.BringToFront();
            }
            else
            {
                Control itemPanel = null;
                // Undimming looks up the overlay by the same name in the same first non-label
                // child, then removes and disposes it. If there is no overlay, nothing changes.
                foreach (Control c in this.Controls)
                {
                    if (c != m_lbl)
                    {
                        itemPanel = c;
                        break;
                    }
                }
                if (itemPanel != null)
                {
                    Control p = null;
                    foreach (Control c in itemPanel.Controls)
                    {
                        if (c.Name == "TransparentPanel")
                        {
                            p = c;
                            break;
                        }
                    }
                    if (p != null)
                    {
                        itemPanel.Controls.Remove(p);
                        p.Dispose();
                        p = null;
                    }
                }
            }
        }

        /// <summary>
        /// ラベルの追加。パフォーマンス上よくない気がするけど、あまり気にしない方向で行こう。
        /// </summary>
        protected void AddLabel(string text, Size contentSize)
        {
            m_lbl = new Label();
            m_lbl.AutoSize = false;
            m_lbl.Text = text;
            // The label takes whatever width the input leaves: a 200-pixel row with an 80-pixel
            // input gives a 120-pixel label. Anchoring all four sides lets it stretch on resize
            // while the input stays pinned right.
            m_lbl.Width = this.Width - contentSize.Width;
            m_lbl.Height = contentSize.Height;
            m_lbl.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom);
            m_lbl.Location = new Point(0, 0);
            m_lbl.TextAlign = ContentAlignment.MiddleRight;
            m_lbl.AutoEllipsis = true;
            m_lbl.Font = new Font("Calibri", SIZE_FONT);
            this.Controls.Add(m_lbl);
        }

        /// <summary>
        /// マウスがパネルの中に入ったときに呼ばれます。
        /// </summary>
        private void Control_MouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }
    }
}
