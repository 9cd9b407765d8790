using System;
using System.Windows.Forms;
using System.Drawing;

namespace GameSynth.Controls
{
    /// <summary>
    /// Themed image button: the state images of GameSynthTranceparencyButton, a Kind that picks
    /// the standard GSBTN_ image sets, and an ExtraPaint event drawn over the image. The images
    /// carry the caption, so Text is not drawn.
    /// </summary>
    public class GameSynthButton : GameSynthTranceparencyButton
    {
        public delegate void GameSynthButtonExtraPaintEventHanlder(GameSynthButton sender, PaintEventArgs e);

        /// <summary>
        /// Raised after the image and focus outline are drawn.
        /// </summary>
        public event GameSynthButtonExtraPaintEventHanlder ExtraPaint;

        public enum ButtonKind { UserSetting, Ok, Cancel, Open, Close, Yes, No, Retry, Exit }

        private ButtonKind m_kind = ButtonKind.UserSetting;

        /// <summary>
        /// A kind other than UserSetting replaces the four state images with that kind's standard
        /// images (GSBTN_<Kind>_Normal, _Hot, _Pressed, _Disabled) and sizes the button to them.
        /// Designers set Kind after the images. A kind with no standard images keeps its own.
        /// </summary>
        public ButtonKind Kind
        {
            get { return m_kind; }
            set
            {
                m_kind = value;
                if (m_kind == ButtonKind.UserSetting)
                    return;

                string name = "GSBTN_" + m_kind.ToString() + "_";
                Image normal = GetResourceImage(name + "Normal");
                if (normal == null)
                    return;

                ForeHotImage = GetResourceImage(name + "Hot");
                ForePressedImage = GetResourceImage(name + "Pressed");
                ForeDisabledImage = GetResourceImage(name + "Disabled");
                ForeNormalImage = normal;
                if (Enabled == false)
                    BackgroundImage = ForeDisabledImage;
                Size = normal.Size;
            }
        }

        private static Image GetResourceImage(string name)
        {
            return Properties.Resources.ResourceManager.GetObject(name) as Image;
        }

        /// <summary>
        /// The normal-state image, under the name the callers use.
        /// </summary>
        public Image ForeNomalImage
        {
            get { return ForeNormalImage; }
            set { ForeNormalImage = value; }
        }

        /// <summary>
        /// The state image shown is the button's Image: the state changes of the base class (made
        /// through BackgroundImage) land there, as do the callers' own assignments of Image.
        /// </summary>
        public override Image BackgroundImage
        {
            get { return Image; }
            set { Image = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The parent shows under the transparent back colour; the state image covers the
            // button.
            OnPaintBackground(e);
            if (Image != null)
                e.Graphics.DrawImage(Image, 0, 0, Width, Height);
            DrawFocusedRectangle(e.Graphics);

            if (ExtraPaint != null)
                ExtraPaint(this, e);
        }
    }
}
