/*
 * Draws a check box entirely from seven images, chosen by whether it is enabled, checked, under
 * the mouse and pressed, instead of the standard glyph. The mouse, enabled and checked-state
 * overrides each assign the matching image to the inherited Image property before calling the base
 * handler. OnPaint paints in this order: it clears to BackColor, draws that image at its own size
 * or stretched to the control, lets ExtraPaint subscribers draw on top, optionally draws the text
 * right of the image, and last draws a dotted focus rectangle. m_bEnterdMouse is set on enter and
 * cleared on leave, and OnCheckedChanged reads it to choose the hot or normal image of the new
 * state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// 状態ごとの画像で描画するチェックボックス
    /// </summary>
    public class GameSynthCheckBox : CheckBox
    {
        // デリゲートの宣言
        public delegate void GameSynthCheckBoxExtraPaintEventHandler(GameSynthCheckBox sender, PaintEventArgs e);
        /// <summary>
        /// Raised during every paint after the state image is drawn but before the text and focus
        /// rectangle, with the same Graphics, so subscribers draw over the image and under the
        /// text.
        /// </summary>
        public event GameSynthCheckBoxExtraPaintEventHandler ExtraPaint;
        /// <summary>
        /// Its setter does not repaint, so a new colour appears at the next paint.
        /// </summary>
        private Color m_focusedRectangleColor = Color.White;
        private Image m_uncheckedNormal;
        private Image m_uncheckedHot;
        private Image m_uncheckedPressed;
        private Image m_checkedNormal;
        private Image m_checkedHot;
        private Image m_checkedPressed;
        /// <summary>
        /// Chosen whenever Enabled is false, whatever Checked is.
        /// </summary>
        private Image m_disabled;
        /// <summary>
        /// True from OnMouseEnter until OnMouseLeave; it is the only way OnCheckedChanged knows
        /// whether the pointer is over the control.
        /// </summary>
        private bool m_bEnterdMouse;
        private bool m_bDrawFocusedRectangle = true;
        private bool m_bDrawText;

        public Image ForeUncheckedNormal
        {
            get { return this.m_uncheckedNormal; }
            // Refresh repaints with the current Image, which still holds the previously chosen
            // reference, so a replaced image appears only once a state change selects it again;
            // the same holds for the other image setters.
            set { this.m_uncheckedNormal = value; Refresh(); }
        }

        public Image ForeUncheckedHot
        {
            get { return this.m_uncheckedHot; }
            set { this.m_uncheckedHot = value; Refresh(); }
        }
        public Image ForeUncheckedPressed
        {
            get { return this.m_uncheckedPressed; }
            set { this.m_uncheckedPressed = value; Refresh(); }
        }

        public Image ForeCheckedNormal
        {
            get { return this.m_checkedNormal; }
            set { this.m_checkedNormal = value; Refresh(); }
        }

        public Image ForeCheckedHot
        {
            get { return this.m_checkedHot; }
            set { this.m_checkedHot = value; Refresh(); }
        }
        public Image ForeCheckedPressed
        {
            get { return this.m_checkedPressed; }
            set { this.m_checkedPressed = value; Refresh(); }
        }

        public Image ForeDisabled
        {
            get { return this.m_disabled; }
            set { this.m_disabled = value; Refresh(); }
        }

        public Color FocusedRectangleColor
        {
            get { return m_focusedRectangleColor; }
            // No repaint here; the new colour is used at the next paint while focused.
            set { m_focusedRectangleColor = value; }
        }
        public bool MouseEnterd
        {
            get { return m_bEnterdMouse; }
        }
        public bool DrawFocusedRectangle
        {
            get { return this.m_bDrawFocusedRectangle; }
            set { this.m_bDrawFocusedRectangle = value; Refresh(); }
        }
        public bool DrawText
        {
            get { return this.m_bDrawText; }
            // No repaint here, unlike the image setters.
            set { this.m_bDrawText = value; }
        }
        /// <summary>
        /// オーナーと同じサイズにするか
        /// </summary>
        public bool FitImage { get; set; }

        /// <summary>
        /// コントロールのインスタンスを初期化します
        /// </summary>
        public GameSynthCheckBox()
        {
            // The paint clears and redraws the whole surface each time, so double buffering keeps
            // that from flickering.
            DoubleBuffered = true;
            //
            // Default Images
            //
            this.m_uncheckedHot = Properties.Resources.GSCHK_Default_Hot_Unchecked;
            this.m_uncheckedNormal = Properties.Resources.GSCHK_Default_Normal_Unchecked;
            this.m_uncheckedPressed = Properties.Resources.GSCHK_Default_Pressed_Unchecked;
            this.m_checkedHot = Properties.Resources.GSCHK_Default_Hot_Checked;
            this.m_checkedNormal = Properties.Resources.GSCHK_Default_Normal_Checked;
            this.m_checkedPressed = Properties.Resources.GSCHK_Default_Pressed_Checked;
            this.m_disabled = Properties.Resources.GSCHK_Default_Disabled;

            // The initial size comes from the default hot unchecked image, so the control first
            // matches the default artwork.
            this.Size = this.m_uncheckedHot.Size;
        }

        /// <summary>
        /// コントロールの作成時に呼び出され、状態に応じた画像を設定します。
        /// <see cref="System.Windows.Forms.Control.OnCreateControl"/> のオーバーライド。
        /// </summary>
        protected override void OnCreateControl()
        {
            // The constructor loads the images but never sets Image, so until the handle is
            // created OnPaint has no image to draw; this picks the normal or disabled image for
            // the current state.
            if (this.Enabled)
            {
                if (this.Checked)
                {
                    this.Image = this.m_checkedNormal;
                }
                else
                {
                    this.Image = this.m_uncheckedNormal;
                }
            }
            else
            {
                this.Image = this.m_disabled;
            }
            base.OnCreateControl();
        }

        /// <summary>
        /// コントロールを描画します。
        /// <see cref="System.Windows.Forms.Control.OnPaint"/> のオーバーライド。
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint is never called, so this clear hides everything the standard check box
            // would draw.
            e.Graphics.Clear(this.BackColor);
            //
            // Btn
            //
            if (this.Image != null)
            {
                if (!FitImage)
                {
                    // Drawn from the top-left at the image's own size, so an image larger than the
                    // control is clipped.
                    e.Graphics.DrawImage(this.Image, new Rectangle(0, 0, this.Image.Width, this.Image.Height));
                }
                else
                {
                    // FitImage stretches the image to the control's full size, whatever its aspect
                    // ratio.
                    e.Graphics.DrawImage(this.Image, new Rectangle(0, 0, this.Width, this.Height));
                }
            }
            //
            // EventHandler
            //
            if (ExtraPaint != null)
            {
                ExtraPaint(this, e);
            }
            //
            // Text
            //
            if (m_bDrawText)
            {
                // The text box starts where the image ends and is as wide as the measured text and
                // as tall as the control; for a 16-pixel image and text measuring 40 pixels it
                // becomes (16, 0, 40, Height), vertically centred.
                Rectangle r = new Rectangle(this.Image.Width, 0, 0, 0);
                r.Width = TextRenderer.MeasureText(this.Text, this.Font).Width;
                r.Height = this.Height;
                // When disabled, the colour comes from GUIUtils instead of ForeColor.
                Color c = (Enabled ? this.ForeColor : GUIUtils.COLOR_OF_DISABLED_TEXT);
                TextRenderer.DrawText(e.Graphics, this.Text, this.Font, r, c, TextFormatFlags.VerticalCenter);
            }
            if (this.Focused && m_bDrawFocusedRectangle)
            {
                // A one-pixel DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one
                // keeps the right and bottom edges inside the client area.
                Rectangle r = this.ClientRectangle;
                r.Width -= 1;
                r.Height -= 1;
                using (Pen p = new Pen(m_focusedRectangleColor, 1))
                {
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    e.Graphics.DrawRectangle(p, r);
                }
            }
        }

        #region OnMouseEvents
        /// <summary>
        /// マウスポインタがコントロールに入ったときに呼び出されます。
        /// <see cref="System.Windows.Forms.Control.OnMouseEnter"/> のオーバーライド。
        /// </summary>
        protected override void OnMouseEnter(EventArgs eventargs)
        {
            // Entering the control shows the hot image of the current state.
            if (this.Checked)
            {
                this.Image = this.m_checkedHot;
            }
            else
            {
                this.Image = this.m_uncheckedHot;
            }
            m_bEnterdMouse = true;
            base.OnMouseEnter(eventargs);
        }

        /// <summary>
        /// マウスポインタがコントロールから出たときに呼び出されます。
        /// <see cref="System.Windows.Forms.Control.OnMouseLeave"/> のオーバーライド。
        /// </summary>
        protected override void OnMouseLeave(EventArgs eventargs)
        {
            // Leaving restores the normal image of the current state.
            if (this.Checked)
            {
                this.Image = this.m_checkedNormal;
            }
            else
            {
                this.Image = this.m_uncheckedNormal;
            }
            m_bEnterdMouse = false;
            base.OnMouseLeave(eventargs);
        }

        /// <summary>
        /// マウスボタンが押されたときに呼び出されます。
        /// <see cref="System.Windows.Forms.Control.OnMouseDown"/> のオーバーライド。
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // The pressed image reflects the state before the click; OnCheckedChanged then swaps
            // to the hot image of the new state.
            if (this.Checked)
            {
                this.Image = this.m_checkedPressed;
            }
            else
            {
                this.Image = this.m_uncheckedPressed;
            }
            base.OnMouseDown(mevent);
        }

        /// <summary>
        /// マウスボタンが離されたときに呼び出されます。
        /// <see cref="System.Windows.Forms.Control.OnMouseUp"/> のオーバーライド。
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (this.Checked)
            {
                this.Image = this.m_checkedHot;
            }
            else
            {
                this.Image = this.m_uncheckedHot;
            }
            base.OnMouseUp(mevent);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Re-enabling restores the normal image for the current Checked value; disabling shows
            // the single disabled image.
            if (this.Enabled)
            {
                if (this.Checked)
                {
                    this.Image = this.m_checkedNormal;
                }
                else
                {
                    this.Image = this.m_uncheckedNormal;
                }
            }
            else
            {
                this.Image = this.m_disabled;
            }
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// <see cref="System.Windows.Forms.CheckBox.OnCheckedChanged"/> のオーバーライド。
        /// </summary>
        protected override void OnCheckedChanged(EventArgs e)
        {
            // A click inside the control toggles Checked in the base mouse-up handling, after
            // OnMouseUp chose the hot image of the old state, so the hot image of the new state is
            // set here.
            if (m_bEnterdMouse)
            {
                if (this.Checked)
                {
                    this.Image = this.m_checkedHot;
                }
                else
                {
                    this.Image = this.m_uncheckedHot;
                }
            }
            else
            {
                if (this.Checked)
                {
                    this.Image = this.m_checkedNormal;
                }
                else
                {
                    this.Image = this.m_uncheckedNormal;
                }
            }
            base.OnCheckedChanged(e);
        }
        #endregion
    }
}
