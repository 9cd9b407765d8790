/*
 * A flat button drawn by hand from shared bitmaps. Each state's source image is cut into a 3-pixel
 * left cap, a 1-pixel center column and a 3-pixel right cap; the paint handler draws the caps at
 * the ends and tiles the center column across the width. Mouse events switch a per-instance state
 * between Normal, Hot and Pressed and repaint at once. A click runs the supplied action, then
 * picks Hot or Normal from where the cursor is. The three image sets are static and shared by
 * every instance.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace GameSynth.Controls.Editor
{
    public partial class GameSynthButtonPanel : UserControl
    {
        #region Instance Property
        /// <summary>
        /// Holds the three slices of one state image. Center is the column at x=3 and Right is the
        /// last three columns, so for a 20-pixel-wide source Right copies x=17..19.
        /// </summary>
        private class ButtonImages
        {
            public Bitmap Left { get; private set; }
            public Bitmap Center { get; private set; }
            public Bitmap Right { get; private set; }

            public ButtonImages(Image baseImage)
            {
                // Source and destination rectangles are the same size, so each slice is a straight
                // pixel copy with no scaling.
                Left = new Bitmap(3, BUTTON_HEIGHT);
                using (Graphics gfx = Graphics.FromImage(Left))
                    gfx.DrawImage(baseImage, new Rectangle(0, 0, 3, BUTTON_HEIGHT), new Rectangle(0, 0, 3, BUTTON_HEIGHT), GraphicsUnit.Pixel);
                Center = new Bitmap(1, BUTTON_HEIGHT);
                using (Graphics gfx = Graphics.FromImage(Center))
                    gfx.DrawImage(baseImage, new Rectangle(0, 0, 1, BUTTON_HEIGHT), new Rectangle(3, 0, 1, BUTTON_HEIGHT), GraphicsUnit.Pixel);
                Right = new Bitmap(3, BUTTON_HEIGHT);
                using (Graphics gfx = Graphics.FromImage(Right))
                    gfx.DrawImage(baseImage, new Rectangle(0, 0, 3, BUTTON_HEIGHT), new Rectangle(baseImage.Width - 3, 0, 3, BUTTON_HEIGHT), GraphicsUnit.Pixel);
            }

            /// <summary>
            /// Disposes each slice once and nulls it, so a second call does nothing and
            /// DrawButtonSurface skips the missing pieces.
            /// </summary>
            public void Release()
            {
                if (Left != null)
                {
                    Left.Dispose();
                    Left = null;
                }
                if (Center != null)
                {
                    Center.Dispose();
                    Center = null;
                }
                if (Right != null)
                {
                    Right.Dispose();
                    Right = null;
                }
            }
        }

        public enum ButtonStates
        {
            Normal,
            Hot,
            Pressed
        }

        /// <summary>
        /// Fixed height that matches the 19-pixel minimum and maximum height set in the designer;
        /// slicing and drawing use this value, not the control's height.
        /// </summary>
        private const int BUTTON_HEIGHT = 19;
        /// <summary>
        /// Static, so one set per state serves every button instance.
        /// </summary>
        private static ButtonImages m_s_setNormal;
        private static ButtonImages m_s_setHot;
        private static ButtonImages m_s_setPressed;
        /// <summary>
        /// May be null; a click then only updates the visual state.
        /// </summary>
        private Action m_actButtonClick;
        private ButtonStates m_buttonState;
        #endregion

        /// <summary>
        /// Runs once, before first use of the type, so the resource images are sliced a single time
        /// for all instances.
        /// </summary>
        static GameSynthButtonPanel()
        {
            m_s_setNormal = new ButtonImages(GameSynth.Properties.Resources.GSBTN_Ok_Normal);
            m_s_setHot = new ButtonImages(GameSynth.Properties.Resources.GSBTN_Ok_Hot);
            m_s_setPressed = new ButtonImages(GameSynth.Properties.Resources.GSBTN_Ok_Pressed);
        }

        /// <summary>
        /// Because the sets are shared, this affects every instance; afterwards any button paints
        /// only its background, text and focus frame.
        /// </summary>
        public static void ReleaseImages()
        {
            m_s_setNormal.Release();
            m_s_setHot.Release();
            m_s_setPressed.Release();
        }

        /// <summary>
        /// The paint handler draws this string, not the inner button's own Text.
        /// </summary>
        private string m_buttonText = string.Empty;

        #region Constructor
        /// <summary>
        /// Leaves the text empty and the action null.
        /// </summary>
        public GameSynthButtonPanel()
        {
            InitializeComponent();
        }

        public GameSynthButtonPanel(string parameterName, Action buttonAction)
            : this()
        {
            m_buttonText = parameterName;
            m_actButtonClick = buttonAction;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Handlers are attached on load rather than in the constructor, so the custom drawing and
        /// state changes start only once the control loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            m_button.Paint += new PaintEventHandler(m_button_Paint);
            m_button.Click += new EventHandler(m_button_Click);
            m_button.MouseDown += new MouseEventHandler(m_button_MouseDown);
            m_button.MouseUp += new MouseEventHandler(m_button_MouseUp);
            m_button.MouseEnter += new EventHandler(m_button_MouseEnter);
            m_button.MouseLeave += new EventHandler(m_button_MouseLeave);

            base.OnLoad(e);
        }

        /// <summary>
        /// Example: for a 50-pixel-wide button, the left cap covers x=0..2, the center column is
        /// tiled over x=3..46 (width 44), and the right cap covers x=47..49.
        /// </summary>
        private void DrawButtonSurface(Graphics g, ButtonImages imageSet)
        {
            if (imageSet.Left != null)
                g.DrawImage(imageSet.Left, 0, 0, 3, BUTTON_HEIGHT);
            if (imageSet.Center != null)
            {
                using (TextureBrush pen = new TextureBrush(imageSet.Center))
                {
                    g.FillRectangle(pen, new Rectangle(3, 0, m_button.Width - 6, BUTTON_HEIGHT));
                }
            }

            if (imageSet.Right != null)
                g.DrawImage(imageSet.Right, m_button.Width - 3, 0, 3, BUTTON_HEIGHT);
        }

        private void m_button_Paint(object sender, PaintEventArgs e)
        {
            // Draw button
            //
            e.Graphics.Clear(BackColor);
            // The current state selects which shared image set is drawn.
            switch (m_buttonState)
            {
                case ButtonStates.Normal:
                    DrawButtonSurface(e.Graphics, m_s_setNormal);
                    break;
                case ButtonStates.Hot:
                    DrawButtonSurface(e.Graphics, m_s_setHot);
                    break;
                case ButtonStates.Pressed:
                    DrawButtonSurface(e.Graphics, m_s_setPressed);
                    break;
            }

            TextRenderer.DrawText(e.Graphics, m_buttonText, Font, m_button.ClientRectangle, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

            // The dotted focus frame is inset 3 pixels; for a 50×19 button it runs from (3,3) to
            // (46,15).
            if (m_button.Focused)
            {
                using (Pen framePen = new Pen(Color.White, 1))
                {
                    framePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    e.Graphics.DrawRectangle(framePen, 3, 3, m_button.Width - 7, m_button.Height - 7);
                }
            }
        }

        /// <summary>
        /// The action runs first. The state is then recomputed from the live cursor position, so it
        /// is Hot if the pointer is still over the button and Normal otherwise, as when the click
        /// comes from the keyboard.
        /// </summary>
        private void m_button_Click(object sender, EventArgs e)
        {
            if (m_actButtonClick != null)
            {
                m_actButtonClick();
            }

            m_buttonState = (m_button.ClientRectangle.Contains(m_button.PointToClient(MousePosition)) ? ButtonStates.Hot : ButtonStates.Normal);
            // Refresh repaints synchronously, so the new state is visible before the handler
            // returns.
            m_button.Refresh();
        }

        private void m_button_MouseDown(object sender, MouseEventArgs e)
        {
            m_buttonState = ButtonStates.Pressed;
            m_button.Refresh();
        }

        private void m_button_MouseUp(object sender, MouseEventArgs e)
        {
            // Release returns to Hot, because the pointer is assumed to still be over the button;
            // MouseLeave sets Normal if it is not.
            m_buttonState = ButtonStates.Hot;
            m_button.Refresh();
        }

        private void m_button_MouseEnter(object sender, EventArgs e)
        {
            m_buttonState = ButtonStates.Hot;
            m_button.Refresh();
        }

        private void m_button_MouseLeave(object sender, EventArgs e)
        {
            m_buttonState = ButtonStates.Normal;
            m_button.Refresh();
        }
        #endregion
    }
}
