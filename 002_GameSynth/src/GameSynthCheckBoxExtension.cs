/*
 * Renders a GameSynthCheckBox into a new bitmap of the control's size, cleared to transparent
 * first; the caller owns the returned Bitmap and must dispose it.
 */
using System.Windows.Forms;
using GameSynth;

namespace GameSynth
{
    using System.Drawing;
    using GameSynth.Controls;

    /// <summary>ボタンの拡張機能を開発するタイミングで追加するかもしれないメソッド</summary>
    public static class GameSynthCheckBoxExtension
    {
        /// <summary>ボタンの状態をイメージ化して取得する</summary>
        public static Image GetImage(this GameSynthCheckBox me)
        {
            var img = new Bitmap(me.Width, me.Height);
            using (var graphics = Graphics.FromImage(img))
            {
                graphics.Clear(Color.Transparent);
            }
            // DrawToBitmap paints the control's client rectangle onto the cleared bitmap.
            me.DrawToBitmap(img, me.ClientRectangle);
            return img;
        }
    }
}
