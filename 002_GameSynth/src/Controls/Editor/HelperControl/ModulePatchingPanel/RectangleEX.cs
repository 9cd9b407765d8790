/*
 * Extension helpers for Rectangle. Because Rectangle is a value type, Clone returns an independent
 * copy, and CloneWithOffset shifts that copy by x and y, leaving the rectangle it was called on
 * unchanged.
 */
using System.Drawing;

namespace GameSynth.Controls.Editor.HelperControl.ModulePatchingPanel {
    public static class RectangleEX {
        /// <summary>
        /// クローンします
        /// </summary>
        public static Rectangle Clone(this Rectangle me) {
            return new Rectangle(me.X, me.Y, me.Width, me.Height);
        }

        /// <summary>
        /// オフセットを反映した状態で取得します
        /// </summary>
        public static Rectangle CloneWithOffset(this Rectangle me, int x, int y) {
            Rectangle cloned = me.Clone();
            cloned.Offset(x, y);
            return cloned;
        }
    }
}
