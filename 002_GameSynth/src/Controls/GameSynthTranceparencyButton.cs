using System;
using System.Windows.Forms;
using System.Drawing;

namespace GameSynth.Controls
{
    /// <summary>
    /// Flat borderless button that shows a separate background image for normal, hot, pressed and
    /// disabled states and draws a dotted focus outline.
    /// </summary>
    public class GameSynthTranceparencyButton : Button
    {
        private Color m_focusedRectangleColor = Color.White;
        private Padding m_focusedRectanglePadding = new Padding(0 , 0 , 1 , 1);

        // 各状態ごとのボタンイメージ / Button Image for each Status.
        private Image m_normal;
        private Image m_hot;
        private Image m_pressed;
        private Image m_disabled;

        #region プロパティ定義部 / Property Definition
        /// <summary>
        /// ボタンの通常状態時のイメージ / Button Image when the button is normal.
        /// </summary>
        public Image ForeNormalImage
        {
            get { return m_normal; }
            set
            {
                m_normal = value;
                // Only the normal image is applied immediately; the other images are used the next
                // time the matching mouse or enabled event occurs.
                BackgroundImage = m_normal;
                Refresh();
            }
        }
        /// <summary>
        /// ボタンのマウスオーバー状態時のイメージ / Button Image when the mouse's over the button.
        /// </summary>
        public Image ForeHotImage
        {
            get { return m_hot; }
            set
            {
                m_hot = value;
            }
        }
        /// <summary>
        /// ボタンの押下状態時のイメージ / Button Image when the button's pressed.
        /// </summary>
        public Image ForePressedImage
        {
            get { return m_pressed; }
            set
            {
                m_pressed = value;
            }
        }
        /// <summary>
        /// ボタンの使用不可状態時のイメージ / Button Image when the button's not working.
        /// </summary>
        public Image ForeDisabledImage
        {
            get { return m_disabled; }
            set
            {
                m_disabled = value;
            }
        }

        public Color FocusedRectangleColor
        {
            get { return m_focusedRectangleColor; }
            set { m_focusedRectangleColor = value; Refresh(); }
        }
        public Padding FocusedRectanglePadding
        {
            get { return m_focusedRectanglePadding; }
            set
            {
                m_focusedRectanglePadding = value;
                Refresh();
            }
        }

        #endregion


        /// <summary>
        /// コンストラクタ / Constructor
        /// </summary>
        public GameSynthTranceparencyButton()
        {
            DoubleBuffered = true;
            // Makes the button focusable so keyboard focus and the focus outline can reach it.
            SetStyle(ControlStyles.Selectable , true);

            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            // Transparent flat-style colours stop the default hover and press highlights from
            // covering the state images.
            FlatAppearance.MouseDownBackColor = Color.Transparent;
            FlatAppearance.MouseOverBackColor = Color.Transparent;
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// コントロールの生成時に行う処理 / Action when it's created.
        /// </summary>
        protected override void OnCreateControl()
        {
            // 画像ファイルが指定されてない場合呼ばれてしまうので，Enable状態によって切り替える
            // If you don't make it happen, it is called when an image file is deleted.
            // So, change the image by enable Status.
            if (Enabled == true)
            {
                // Applies the state image once the handle exists, since images assigned before
                // creation are not otherwise chosen by Enabled state.
                BackgroundImage = m_normal;
            }
            else
            {
                BackgroundImage = m_disabled;
            }

            base.OnCreateControl();
        }

        /// <summary>
        /// マウスがコントロール上に入った時の処理 / Event : Mouse Enter
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(EventArgs e)
        {
            BackgroundImage = m_hot;

            this.Refresh();
            base.OnMouseEnter(e);
        }
        /// <summary>
        /// マウスがコントロールから離れた時の処理 / Event : Mouse Leave
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            BackgroundImage = m_normal;

            this.Refresh();
            base.OnMouseLeave(e);
        }
        /// <summary>
        /// コントロール上で押された時の処理 / Event : Mouse Down
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Without a context menu any mouse button shows the pressed image; with one, only the
            // left button does, so a right click that opens the menu leaves the image unchanged.
            if (ContextMenuStrip == null)   // コンテキストメニューを持たない場合 / If you have no Context menu
            {
                BackgroundImage = m_pressed;
                Refresh();
            }
            else    // コンテキストメニューを持つ場合 / If you have Context menu
            {
                if (e.Button == MouseButtons.Left)
                {
                    BackgroundImage = m_pressed;
                    Refresh();
                }
            }

            base.OnMouseDown(e);
        }
        /// <summary>
        /// コントロール上で押されなくなった時の処理 / Event : Mouse Up
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Mirrors OnMouseDown so the hot image is restored only for the button that showed the
            // pressed image.
            if (ContextMenuStrip == null)   // コンテキストメニューを持たない場合 / If you have no Context menu
            {
                BackgroundImage = m_hot;
                Refresh();
            }
            else    // コンテキストメニューを持つ場合 / If you have Context menu
            {
                if (e.Button == MouseButtons.Left)
                {
                    BackgroundImage = m_hot;
                    Refresh();
                }
            }

            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            DrawFocusedRectangle(e.Graphics);
        }

        /// <summary>
        /// Draws the dotted focus outline when the button has the focus.
        /// </summary>
        protected void DrawFocusedRectangle(Graphics g)
        {
            if (Focused == true)
            {
                using (Pen pen = new Pen(this.m_focusedRectangleColor, 1))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    Rectangle dr = ClientRectangle;
                    dr.X += FocusedRectanglePadding.Left;
                    dr.Y += FocusedRectanglePadding.Top;
                    // Only the width and height are reduced, not also by Left and Top; with the
                    // default padding (0,0,1,1) this gives the same one-pixel shrink needed for
                    // DrawRectangle to stay inside the client area.
                    dr.Width = dr.Width - FocusedRectanglePadding.Right;
                    dr.Height = dr.Height - FocusedRectanglePadding.Bottom;

                    g.DrawRectangle(pen, dr);
                }
            }
        }

        /// <summary>
        /// コントロールにフォーカスした時の処理 / Action when the control have got the focus
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Forces an immediate repaint so the focus outline follows focus changes.
            Refresh();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Refresh();
            base.OnLostFocus(e);
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (Enabled == true)
            {
                BackgroundImage = m_normal;
            }
            else
            {
                BackgroundImage = m_disabled;
            }

            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Arrow keys are reported as input keys so they reach this button's key events instead of
        /// being used for focus navigation.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }
    }
}
