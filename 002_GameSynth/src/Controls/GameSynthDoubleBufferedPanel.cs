using System;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// Double-buffered panel whose selectable, resize-redraw and transparent-back-colour styles
    /// can be switched by its users, and which can raise its own Click.
    /// </summary>
    public class GameSynthDoubleBufferedPanel : Panel
    {
        public GameSynthDoubleBufferedPanel()
        {
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Lets the panel take the keyboard focus (its users set TabStop themselves).
        /// </summary>
        public void ChangeSelectableState(bool selectable)
        {
            SetStyle(ControlStyles.Selectable, selectable);
        }

        public void SetResizeRedrawFlag(bool resizeRedraw)
        {
            SetStyle(ControlStyles.ResizeRedraw, resizeRedraw);
        }

        public void SetSupportsTransparentBackColorFlag(bool supportsTransparentBackColor)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, supportsTransparentBackColor);
        }

        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }
    }
}
