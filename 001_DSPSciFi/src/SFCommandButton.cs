using System;
using System.Drawing;

namespace DSP_SciFi
{
    /// <summary>
    /// A button of the main window, drawn by the form itself from three bitmaps named
    /// SF_MAIN_&lt;NAME&gt;_BTN_NORMAL, _HOVER and _SELECTED, placed with its top-left corner at its
    /// position. A Diamond button is hit inside the diamond inscribed in its bitmap, a Rect button
    /// anywhere in its bitmap. A Push button toggles on each selection: pushing runs the first
    /// action, releasing runs the second one (or the first one when there is no second).
    /// </summary>
    public class SFCommandButton
    {
        public enum Shape
        {
            Diamond,
            Rect
        }

        public enum Type
        {
            Normal,
            Push
        }

        public enum State
        {
            Normal,
            Hover,
            Selected
        }

        public delegate void SelectedAction();

        private string m_name;
        private Point m_position;
        private Shape m_shape;
        private Type m_type;
        private State m_state = State.Normal;
        private bool m_bPushed = false;
        private SelectedAction m_action;
        private SelectedAction m_releaseAction;
        private Bitmap m_bmpNormal;
        private Bitmap m_bmpHover;
        private Bitmap m_bmpSelected;

        public string Name
        {
            get { return m_name; }
        }

        public State ButtonState
        {
            get { return m_state; }
            set { m_state = value; }
        }

        public Type ButtonType
        {
            get { return m_type; }
        }

        public bool IsPushed
        {
            get { return m_bPushed; }
            set { m_bPushed = value; }
        }

        public SFCommandButton(string name, int x, int y, Shape shape, Type type, SelectedAction action, SelectedAction releaseAction = null)
        {
            m_position = new Point(x, y);
            m_shape = shape;
            m_type = type;
            m_action = action;
            m_releaseAction = releaseAction;

            UpdateBitmaps(name);
        }

        /// <summary>
        /// Renames the button and takes the bitmaps of the new name, e.g. PLAY becomes STOP.
        /// </summary>
        public void UpdateBitmaps(string newName)
        {
            m_name = newName;

            string prefix = "SF_MAIN_" + newName + "_BTN_";
            m_bmpNormal = (Bitmap)DSPSciFi.Properties.Resources.ResourceManager.GetObject(prefix + "NORMAL");
            m_bmpHover = (Bitmap)DSPSciFi.Properties.Resources.ResourceManager.GetObject(prefix + "HOVER");
            m_bmpSelected = (Bitmap)DSPSciFi.Properties.Resources.ResourceManager.GetObject(prefix + "SELECTED");
        }

        /// <summary>
        /// Runs the button's action, as a click on it does.
        /// </summary>
        public void Select()
        {
            if (m_type == Type.Push)
            {
                m_bPushed = !m_bPushed;

                if (m_bPushed)
                {
                    m_state = State.Selected;
                    if (m_action != null)
                        m_action();
                }
                else
                {
                    m_state = State.Normal;
                    if (m_releaseAction != null)
                        m_releaseAction();
                    else if (m_action != null)
                        m_action();
                }
            }
            else
            {
                m_state = State.Selected;
                if (m_action != null)
                    m_action();
            }
        }

        public void Draw(ref Graphics g)
        {
            Bitmap bitmap = GetCurrentBitmap();
            if (bitmap != null)
            {
                g.DrawImage(bitmap, m_position.X, m_position.Y, bitmap.Width, bitmap.Height);
            }
        }

        public bool IsOver(Point point)
        {
            if (m_bmpNormal == null)
                return false;

            float halfWidth = m_bmpNormal.Width / 2.0f;
            float halfHeight = m_bmpNormal.Height / 2.0f;
            float dx = Math.Abs(point.X - (m_position.X + halfWidth));
            float dy = Math.Abs(point.Y - (m_position.Y + halfHeight));

            if (m_shape == Shape.Diamond)
            {
                return (dx / halfWidth + dy / halfHeight) <= 1.0f;
            }

            return new Rectangle(m_position, m_bmpNormal.Size).Contains(point);
        }

        private Bitmap GetCurrentBitmap()
        {
            switch (m_state)
            {
                case State.Hover: return m_bmpHover;
                case State.Selected: return m_bmpSelected;
                default: return m_bmpNormal;
            }
        }
    }
}
