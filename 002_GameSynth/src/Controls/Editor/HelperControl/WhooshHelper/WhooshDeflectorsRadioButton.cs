/*
 * Draws a radio button as flat text whose colour shows its state, with a white bar under the text
 * when checked and a dotted white frame when focused. The text is measured on each text change,
 * and that size drives both the vertical centering and the bar's length. Hover and press shading
 * is read from the mouse state at paint time rather than tracked through events. Focus changes
 * force an immediate repaint so the frame appears and disappears.
 */
namespace GameSynth.Controls.Editor.HelperControl.WhooshHelper
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Whooshエディタのドロップトーンタブで使用する、デフレクタ用のラジオボタンを提供します。
    /// </summary>
    public class WhooshDeflectorsRadioButton : RadioButton
    {
        /// <summary>
        /// テキストと下線のマージン
        /// </summary>
        private const int MARGINE_OF_TEXT_AND_LINE = 3;

        /// <summary>
        /// 下線は、テキスト幅に対してこの幅だけ大きく描画する
        /// </summary>
        private const int PADDING_OF_LINE = 2;

        /// <summary>
        /// 下線の縦幅
        /// </summary>
        private const int HEIGHT_OF_LINE = 3;

        /// <summary>
        /// 描画を行う際のテキスト幅
        /// </summary>
        private Size m_sizeOfText;

        /// <summary>
        /// コントロールを作成します。
        /// </summary>
        public WhooshDeflectorsRadioButton()
        {
            DoubleBuffered = true;

            Appearance = Appearance.Button;

            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
        }

       
        /// <summary>
        /// コントロールの描画を行います。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint is never called, so everything visible is drawn here after clearing to
            // BackColor.
            e.Graphics.Clear(BackColor);

            //
            // Check
            //
            Color foreColor = Color.White;

            // Checked text is white; unchecked text is grey 200, lightened to 230 while the cursor
            // is over the control and to 240 while only the left or only the right button is also
            // held.
            if (!Checked)
            {   // Uncheckedのグレースケール
                int color = 200;
                
                //  ホットのグレースケール
                if (ClientRectangle.Contains(PointToClient(Control.MousePosition)))
                {
                    color = 230;

                    // マウスの左または右ボタンが押下された場合
                    if (Control.MouseButtons == MouseButtons.Left
                        || Control.MouseButtons == MouseButtons.Right)
                    {   // プレスのグレースケール
                        color = 240;
                    }
                }

                foreColor = Color.FromArgb(color, color, color);
            }

            //グレーの枠分だけ、テキストの高さを広げる
            int heightOfCheckLine = m_sizeOfText.Height + MARGINE_OF_TEXT_AND_LINE + HEIGHT_OF_LINE;

            // The text rectangle spans the full width; its Y centres the text, margin and bar as
            // one block, e.g. Height 30 and text height 17 give a block of 23 and Y = 15 - 11 = 4.
            Rectangle textRect = new Rectangle(
                0,                              // X
                0,                              // Y
                Width,                          // Width
                m_sizeOfText.Height);           // Height

            // 下線の高さ分だけ上にずらした座標で中央座標を求める
            textRect.Y = Height / 2 - heightOfCheckLine / 2;

            // 先に線以外の部分を描画しておく
            TextRenderer.DrawText(e.Graphics, Text, Font, textRect, foreColor, BackColor,
                TextFormatFlags.VerticalCenter);


            if (Checked)
            {   // チェック時のみ、棒を描画する
                // The bar starts 2 px in, sits 3 px below the text rectangle and is as long as the
                // measured text; with the numbers above it covers rows 24 to 26.
                textRect.X = PADDING_OF_LINE;
                textRect.Y = textRect.Bottom + MARGINE_OF_TEXT_AND_LINE;    //グレーの部分がマージン
                textRect.Width = m_sizeOfText.Width;
                textRect.Height = HEIGHT_OF_LINE;
                e.Graphics.FillRectangle(Brushes.White, textRect);
            }

            // The focus frame is drawn last, so it lies over the text and bar.
            if (Focused)
            {
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                using (Pen pen = new Pen(Color.White, 1))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }
        
        /// <summary>
        /// テキスト項目が変更された時に呼び出されます。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            // Only this override updates m_sizeOfText; the measured height gets PADDING_OF_LINE
            // added, and OnPaint uses that padded height for centering and for placing the bar.
            m_sizeOfText = TextRenderer.MeasureText(Text, Font);
            m_sizeOfText.Height += PADDING_OF_LINE;
            base.OnTextChanged(e);
        }

        /// <summary>
        /// フォーカス獲得時に呼び出されます。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Refresh paints synchronously, so the focus frame is drawn or removed before the base
            // handler raises the focus event.
            Refresh();  // うまく再描画されないので、強制的に呼び出す

            base.OnGotFocus(e);
        }

        /// <summary>
        /// フォーカス喪失時に呼び出されます。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            Refresh();  // うまく再描画されないので、強制的に呼び出す

            base.OnLostFocus(e);
        }
    }
}
