/*
 * Lays out deflector parameter controls for the Whoosh drop-tone tab in a two-pane split container
 * and draws a grey border around it. Sliders are stacked down the left pane and random combo box
 * panels down the right pane. The right pane's width is kept fixed by the container's size
 * handler, so only the left pane grows or shrinks. The border is repainted on every resize of this
 * control.
 */
namespace GameSynth.Controls.Editor.HelperControl.WhooshHelper
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Whooshエディタのドロップトーンタブで使用する、デフレクタの編集パネルを提供します。
    /// </summary>
    public partial class WhooshDeflectorsDropToneEditPanel : UserControl
    {
        /// <summary>
        /// デフレクタの編集パネルを作成します。
        /// </summary>
        public WhooshDeflectorsDropToneEditPanel()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent, so sizing done by the designer code does not
            // run the handler; each later resize of the container recomputes the splitter
            // position.
            m_splitContainer.SizeChanged += new EventHandler(m_splitContainer_SizeChanged);
        }

        /// <summary>
        /// コントロールの描画を行います。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen pen = new Pen(Color.FromArgb(103, 106, 108), 1))
            {
                // The rectangle spans the full width but its height ends one pixel below the split
                // container rather than at the control's bottom, so any area below the container
                // stays unframed.
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width -1, m_splitContainer.Bottom + 1);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// コントロールサイズが変更された際に呼び出されます。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Invalidate(false) marks only this control for repaint, not its children, so the
            // border is redrawn at the new size.
            Invalidate(false);

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// パラメータコントロールを追加します。
        /// </summary>
        /// <param name="ctrl">追加するコントロール</param>
        public void AddParameterControl(Control ctrl)
        {
            SplitterPanel panel = null;
            // Panel1 takes sliders and Panel2 takes random combo box panels; any other control
            // type leaves panel null and is not added at all.
            if (ctrl is GameSynthSliderPanel)
            {
                panel = m_splitContainer.Panel1;
            }
            else if (ctrl is GameSynthRandomComboBoxPanel)
            {
                panel = m_splitContainer.Panel2;
            }

            if (panel != null)
            {
                ctrl.Left = 0;
                ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // Width is matched to the pane before adding, and the right anchor then lets the
                // control stretch with the pane.
                ctrl.Width = panel.Width;
                ctrl.Top = 40;
                // The first control in a pane sits at Top 40; each later one goes below the last
                // control added, separated by both margins, e.g. previous Bottom 70 with bottom
                // margin 3 and new top margin 3 gives Top 76.
                if (panel.Controls.Count != 0)
                {
                    var prevCtrl = panel.Controls[panel.Controls.Count - 1];
                    ctrl.Top = prevCtrl.Bottom + prevCtrl.Margin.Bottom + ctrl.Margin.Top;
                }

                panel.Controls.Add(ctrl);

                var sliderPanel = ctrl as GameSynthSliderPanel;
                if (sliderPanel != null)
                {
                    sliderPanel.SetValueLabelWidth(60);
                }
            }
        }

        /// <summary>
        /// サイズが変更された時に呼び出されます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_splitContainer_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the right panel at a fixed width as the container resizes; for example, width
            // 339 with Panel2MinSize 150 and SplitterWidth 18 gives distance 171.
            m_splitContainer.SplitterDistance = m_splitContainer.Width
                - (m_splitContainer.Panel2MinSize + m_splitContainer.SplitterWidth);

        }
    }
}
