/*
 * Extension methods that return a rectangle's four corners as points. Right and Bottom are X +
 * Width and Y + Height, so the right and bottom corners lie just outside the rectangle's pixels.
 */
using System.Drawing;

namespace GameSynth.Controls.SequenceEventList
{
    public static class RectangleExt
    {
        public static Point LeftTop(this Rectangle rect)
        {
            return new Point(rect.Left, rect.Top);
        }

        public static Point RightTop(this Rectangle rect)
        {
            return new Point(rect.Right, rect.Top);
        }

        public static Point LeftBottom(this Rectangle rect)
        {
            return new Point(rect.Left, rect.Bottom);
        }

        public static Point RightBottom(this Rectangle rect)
        {
            return new Point(rect.Right, rect.Bottom);
        }
    }
}
