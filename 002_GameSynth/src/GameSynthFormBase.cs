/*
 * Forms a borderless dark base window that paints its own chrome and handles moving and optional
 * edge resizing with the mouse. OnPaintBackground paints in layers: background, special icon
 * strip, saved picture box images, caption bar, then a two-line frame on top. SetPadding keeps
 * Padding matched to the caption and icon strip, so child controls stay clear of the painted
 * areas. The mouse handlers share the resize and move flags and points as one state machine.
 * Hovering sets the resize edge, mouse down starts a resize or a drag, mouse move applies the
 * change, and mouse up ends it. WndProc drops maximize commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace GameSynth
{
    // ===========================================================
    //      フォームの基本クラス
    //      
    public class GameSynthFormBase : Form    // System.Windows.Forms のフォームを非表示にできない
    {
        /// <summary>
        /// Base padding on every side. The caption height and icon strip width are added to it in
        /// SetPadding.
        /// </summary>
        protected const int SIZE_PADDING = 6;       // パディングサイズ
        private const int WIDTH_DEFAULT_SPECIAL_ICON_AREA = 100;    // スペシャルアイコンエリアの標準幅
        protected const int HEIGHT_CAPTION_AREA = 24;              // キャプションエリアの高さ
        #region Members
        /// <summary>
        /// Also used for BackColor in the constructor, so OnPaintBackground clears to this color
        /// unless a subclass changes BackColor.
        /// </summary>
        protected static readonly Color COLOR_BACKGROUND = Color.FromArgb(72, 75, 78);
        private static readonly Color COLOR_FRAME_1 = Color.FromArgb(14, 14, 14);         // 外側フレームカラー
        private static readonly Color COLOR_FRAME_2 = Color.FromArgb(33, 33, 33);         // 内側フレームカラー
        private static readonly Color COLOR_CAPTION_AREA = Color.FromArgb(41, 41, 47);
        private static readonly Font FONT_CAPTION = new Font("Calibri", 13);
        #endregion
        #region Accessor
        public bool DrawSpecialIcon
        {
            get { return this.m_bDrawSpecialIcon; }
            set
            {
                this.m_bDrawSpecialIcon = value;
                this.SetPadding();
            }
        }

        public Image SpecialIconImage
        {
            get { return this.m_specialIcon; }
            set { this.m_specialIcon = value; }
        }

        public bool CanMovingWindow
        {
            get { return this.m_bCanMovingWindow; }
            set { this.m_bCanMovingWindow = value; }
        }

        public bool DrawCaption
        {
            get
            {
                return this.m_bDrawCaption;
            }
            set
            {
                this.m_bDrawCaption = value;
                this.SetPadding();
            }
        }

        public string Caption
        {
            get
            {
                return this.m_caption;
            }
            set
            {
                this.m_caption = value;
                this.Refresh();
            }
        }

        public bool CanResizeble
        {
            get
            {
                return this.m_bCanResizable;
            }
            set
            {
                this.m_bCanResizable = value;
            }
        }

        public bool DrawIconBackground
        {
            get
            {
                return this.m_bDrawIconBackground;
            }
            set
            {
                this.m_bDrawIconBackground = value;
            }
        }
        #endregion
        #region Members
        // 各種機能オンオフ用フラグ
        protected Boolean m_bDrawSpecialIcon = true;                                // スペシャルアイコンエリアを描画するか
        protected Image m_specialIcon;                                              // スペシャルアイコン
        protected Boolean m_bCanMovingWindow = true;                                // ウィンドウを移動させることが可能か
        /// <summary>
        /// Used both for the padding in SetPadding and for the strip and icon placement in
        /// DrawSpecialIconArea, so these two stay in step.
        /// </summary>
        private int m_specialIconAreaWidth = WIDTH_DEFAULT_SPECIAL_ICON_AREA;       // スペシャルアイコンエリアの幅
        protected Boolean m_bDrawCaption = true;                                    // キャプションを描画するか
        protected string m_caption = "Caption";                                     // キャプションに表示する文字列
        /// <summary>
        /// Set by CheckCursorOnSizebleArea while the mouse hovers. It is read at mouse down to
        /// choose a resize over a drag, and reset to None at mouse up.
        /// </summary>
        private ResizableState m_resizableState = ResizableState.None;
        protected Boolean m_bDrawIconBackground = true;             // スペシャルアイコン背景を描画するか
        // 移動用のメンバ
        private Point m_formLastPoint;                              // 最後に掴んでいたポイント
        /// <summary>
        /// True from a left mouse down that starts a drag until the left button is released.
        /// </summary>
        private Boolean m_bBeMoving;                                // 移動中か
        // ピクチャーボックス退避用
        private List<PictureBox> m_pictureBoxList;                  // ピクチャーボックス退避用リスト

        /// <summary>
        /// Defaults to false, so edge hovering is only checked once a caller turns on CanResizeble.
        /// </summary>
        private Boolean m_bCanResizable;                            // サイズ変更が可能かどうか
        /// <summary>
        /// Set at mouse down over an edge. OnMouseMove resizes only while this is true and an edge
        /// is recorded.
        /// </summary>
        private Boolean m_bBeResizing;                               // リサイズ処理が必要か
        private Point m_resizeLastPoint;                             // リサイズのために最後にクリックしていた場所

        /// <summary>
        /// Handed to GUIUtils.SetUpLabels in OnLoad, so subclasses add controls here before the
        /// form loads to keep them out of that step.
        /// </summary>
        protected List<Control> m_listOfExclusionSetupLabels;        // ラベルのフォント調整から除外するコントロール

        #endregion
        #region Win32API
        /// <summary>
        /// WM_SYSCOMMAND and SC_MAXIMIZE, the Win32 system command message and its maximize
        /// command, checked in WndProc.
        /// </summary>
        int WM_SYSCOMMAND = 0x0112;
        int SC_MAXIMIZE = 0xF030;

        #endregion

        #region Methods
        // ---------------------------
        //  コンストラクタ
        //
        public GameSynthFormBase()
        {
            DoubleBuffered = true;
            this.AutoScaleMode = AutoScaleMode.Dpi;
            // With no system border, the frame, caption, moving and resizing all come from this
            // class's own painting and mouse handling.
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterParent;
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            // Runs with the field defaults (caption and icon strip both on), giving Padding of 106
            // left, 30 top and 6 on the other sides until a property setter recalculates it.
            this.SetPadding();
            this.BackColor = COLOR_BACKGROUND;
            m_listOfExclusionSetupLabels = new List<Control>();
        }

        /// <summary>
        /// Label setup runs before base.OnLoad, so it is done before any Load event handler runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // ラベルのフォント調整を行う
            GUIUtils.SetUpLabels(this.Controls, m_listOfExclusionSetupLabels);
            
            base.OnLoad(e);
        }

        // ---------------------------
        //  背景描画処理
        //
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // 高画質モードで描画する
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            // The layers are painted in this order so later ones sit on top: the caption bar
            // covers the top band, and the frame is painted last so nothing hides it.
            e.Graphics.Clear(this.BackColor);        // 背景を消去する
            this.DrawSpecialIconArea(e.Graphics);          // スペシャルアイコンエリアを描画する
            this.DrawPictureBox(e.Graphics);            // ピクチャーボックスを描画する
            this.DrawCaptionArea(e.Graphics);           // キャプションエリアを描画する
            this.DrawFrame(e.Graphics);     // フレームを描画する

        }

        // ---------------------------
        //  マウスが移動した時の処理
        //
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // リサイズ処理中か
            if (this.m_bBeResizing && this.m_resizableState != ResizableState.None)
            {
                // リサイズする
                this.Resizing(e.Location);
            }
            // リサイズ処理中でない
            else
            {
                // When resizing is enabled, this call also records which edge the pointer is over
                // and sets the cursor. If the pointer is in an edge band, no drag step is applied
                // for that move.
                if (this.m_bCanResizable && this.CheckCursorOnSizebleArea(e.Location))
                {
                }
                else
                {
                    // 移動処理中か
                    if (this.m_bBeMoving)
                    {
                        // 現在のマウス位置にくるように、ウィンドウの左上の座標を変更する
                        this.Left += e.X - this.m_formLastPoint.X;
                        // e is in client coordinates, so it moves with the form. Grabbed at (10,5)
                        // and moved to (13,5), the form shifts 3 right and the pointer is back at
                        // (10,5) in client terms, so m_formLastPoint stays the same for the whole
                        // drag.
                        this.Top += e.Y - this.m_formLastPoint.Y;
                    }
                }
            }
            base.OnMouseMove(e);
        }

        // ---------------------------
        //  マウスボタンが押下された時の処理
        //
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // マウスボタンが押下された位置が、移動可能エリアか
            if ( e.Button == MouseButtons.Left)
            {
                // リサイズ処理を開始する
                if (this.m_resizableState != ResizableState.None)
                {
                    // Both anchors start at the click point. Resizing advances m_resizeLastPoint
                    // on each move but keeps m_formLastPoint fixed, for the edges that shift the
                    // form.
                    this.m_resizeLastPoint = new Point(e.X, e.Y);
                    this.m_formLastPoint = new Point(e.X, e.Y);
                    this.m_bBeResizing = true;
                }
                else if (this.m_bCanMovingWindow)
                {
                    // 移動中の場所を覚えておく
                    m_formLastPoint = new Point(e.X, e.Y);
                    // 移動処理を始める
                    this.m_bBeMoving = true;
                    // マウスカーソルを移動状態用のものに変更する
                    this.Cursor = Cursors.SizeAll;
                }
            }
            base.OnMouseDown(e);
        }

        // ---------------------------
        //  マウスボタンが離された時の処理
        //
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if ( e.Button == MouseButtons.Left)
            {
                // リサイズ中か
                if (this.m_resizableState != ResizableState.None)
                {
                    // Clearing the state here means the next press starts a drag unless a later
                    // hover finds an edge again.
                    this.m_bBeResizing = false;
                    this.m_resizableState = ResizableState.None;
                    this.Cursor = Cursors.Default;
                }

                // 移動中か
                if (this.m_bBeMoving)
                {
                    // 移動状態を終了する
                    this.m_bBeMoving = false;
                    // マウスカーソルをデフォルトに戻す
                    this.Cursor = Cursors.Default;
                }
            }
            base.OnMouseUp(e);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SYSCOMMAND)
            {
                // Only an exact SC_MAXIMIZE parameter is swallowed. Every other system command
                // goes to base.WndProc.
                if (m.WParam.ToInt32() == SC_MAXIMIZE)
                {
                    // 最大化なし
                    return;
                }
            }
            base.WndProc(ref m);
        }

        // ---------------------------
        //  パディングを設定する
        //		m_bDrawCaption、m_bDrawSpecialIconをもとに算出する
        //
        private void SetPadding()
        {
            // Example: caption on and icon strip off gives Padding(6, 30, 6, 6); both on gives
            // left 106 and top 30.
            Padding padding = new Padding(SIZE_PADDING);
            if (this.m_bDrawCaption)
                padding.Top += HEIGHT_CAPTION_AREA;
            if (this.m_bDrawSpecialIcon)
                padding.Left += this.m_specialIconAreaWidth;
            this.Padding = padding;
        }

        // ---------------------------
        //  ピクチャーボックスをリストする
        //		かつ、親から取り除く
        //
        private void ListingLabelAndPictureBox()
        {
            // Collects at most one PictureBox, because of the break, and removes it from Controls.
            // DrawPictureBox then paints its image straight onto the form background.
            this.m_pictureBoxList = new List<PictureBox>();

            foreach (Control control in this.Controls) 
            {
                PictureBox pictureBox = control as PictureBox;
                if (pictureBox != null)
                {
                    this.m_pictureBoxList.Add(pictureBox);
                    // Ends the scan at the first PictureBox found, so any later ones stay as
                    // normal child controls.
                    break;      // 今回は１つだけでいい
                }
            }

            foreach (PictureBox picture in this.m_pictureBoxList)
            {
                this.Controls.Remove(picture);
            }
            // 再描画
            this.Refresh();
        }

        // ---------------------------
        //  ContentAligment を
        //		TextFormatFlags に変換する
        //
        private TextFormatFlags GetTextFormatFralFromTextAlign(ContentAlignment textAlign)
        {
            // This default, vertical centre on the left, is what any alignment value not listed
            // below returns.
            TextFormatFlags flags = TextFormatFlags.VerticalCenter;
            switch ( textAlign)
            {
                case ContentAlignment.BottomCenter:
                    flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                    flags = TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.BottomRight:
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
                case ContentAlignment.MiddleCenter:
                    flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleLeft:
                    flags = TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleRight:
                    flags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.TopCenter:
                    flags = TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopLeft:
                    flags = TextFormatFlags.Default;
                    break;
                case ContentAlignment.TopRight:
                    flags = TextFormatFlags.Right;
                    break;
            }
            return flags;
        }

#region リサイズに関する処理

        /// <summary>
        /// Which edge or corner of the window a resize drags. None means no resize is active.
        /// </summary>
        private enum ResizableState
        {
            Top,
            TopLeft,
            Left,
            Bottom,
            BottomLeft,
            BottomRight,
            Right,
            TopRight,
            None
        }

        private Boolean CheckCursorOnSizebleArea(Point mouseLocation)
        {
            // Each band is 2 pixels deep along the window's outer edge, in client coordinates.
            // Edge bands leave out 2 pixels at each end so they do not overlap the corners.
            Rectangle topLeftCorner = new Rectangle(0, 0, 2, 2);
            Rectangle top = new Rectangle(2, 0, this.Width - 4, 2);
            Rectangle left = new Rectangle(0, 2, 2, this.Height - 4);
            Rectangle topRightCorner = new Rectangle(this.Width - 2, 0, 2, 2);
            Rectangle right = new Rectangle(this.Width - 2, 2, 2, this.Height - 4);
            Rectangle bottomLeftCoirner = new Rectangle(0, this.Height - 2, 2, 2);
            Rectangle bottom = new Rectangle(2, this.Height - 2, this.Width - 4, 2);
            Rectangle bottomRightCoirner = new Rectangle(this.Width - 2, this.Height - 2, 2, 2);

            // Corners are tested before edges, so the first match sets both the state and the
            // diagonal or straight resize cursor.
            if (topLeftCorner.Contains(mouseLocation))
            {
                this.m_resizableState = ResizableState.TopLeft;
                this.Cursor = Cursors.SizeNWSE;
                return true;
            }
            if (topRightCorner.Contains(mouseLocation))
            {
                this.m_resizableState = ResizableState.TopRight;
                this.Cursor = Cursors.SizeNESW;
                return true;
            }
            if (bottomLeftCoirner.Contains(mouseLocation))
            {
                this.m_resizableState = ResizableState.BottomLeft;
                this.Cursor = Cursors.SizeNESW;
                return true;
            }
            if (bottomRightCoirner.Contains(mouseLocation))
            {
                this.m_resizableState = ResizableState.BottomRight;
                this.Cursor = Cursors.SizeNWSE;
                return true;
            }
            if (top.Contains(mouseLocation))
            {
                this.m_resizableState = ResizableState.Top;
                this.Cursor = Cursors.SizeNS;
                return true;
            }
            if (left.Contains(mouseLocation))
            {
                this.m_resizableState = ResizableState.Left;
                this.Cursor = Cursors.SizeWE;
                return true;
            }
            if (right.Contains(mouseLocation))
            {
                this.m_resizableState = ResizableState.Right;
                this.Cursor = Cursors.SizeWE;
                return true;
            }
            if (bottom.Contains(mouseLocation))
            {
                this.m_resizableState = ResizableState.Bottom;
                this.Cursor = Cursors.SizeNS;
                return true;
            }

            // Off every band, the state is cleared and the cursor reset. This is how a hover
            // leaves resize mode before any button is pressed.
            this.m_resizableState = ResizableState.None;
            this.Cursor = Cursors.Default;
            return false;
        }

        private void Resizing(Point mousePos)
        {
            // Bottom and right edges only grow, so the client pointer moves with the edge and each
            // change is measured from m_resizeLastPoint. Top and left edges move the form, which
            // puts the pointer back at its grab offset, so they measure from the fixed
            // m_formLastPoint.
            int left,top,width, height;
            switch (this.m_resizableState)
            {
                case ResizableState.Bottom:
                    this.Height += mousePos.Y - this.m_resizeLastPoint.Y;
                    break;
                case ResizableState.BottomLeft:
                    left = this.Left;
                    this.Left += mousePos.X - this.m_formLastPoint.X;
                    width = this.Width + (left - this.Left);
                    height = this.Height + (mousePos.Y - this.m_resizeLastPoint.Y);
                    this.Size = new Size(width, height);
                    break;
                case ResizableState.BottomRight:
                    width = this.Width + (mousePos.X - this.m_resizeLastPoint.X);
                    height = this.Height + (mousePos.Y - this.m_resizeLastPoint.Y);
                    this.Size = new Size(width, height);
                    break;
                // Example: grabbed at X=1 and pointer at X=-4, Left drops by 5 and Width grows by
                // the same 5, so the right edge stays put.
                case ResizableState.Left:
                    left = this.Left;
                    this.Left += mousePos.X - this.m_formLastPoint.X;
                    this.Width += left - this.Left;
                     break;
                case ResizableState.Right:
                    this.Width += mousePos.X - this.m_resizeLastPoint.X;
                    break;
                case ResizableState.Top:
                    top = this.Top;
                    this.Top += mousePos.Y - this.m_formLastPoint.Y;
                    this.Height += top - this.Top;
                    break;
                // Moves both the top and left edges in one Location change, then grows the size by
                // however far Left and Top moved.
                case ResizableState.TopLeft:
                    left = this.Left;
                    top = this.Top;
                    this.Location = new Point(
                        this.Left + (mousePos.X - this.m_formLastPoint.X),
                        this.Top + (mousePos.Y - this.m_formLastPoint.Y));
                    width = this.Width + (left - this.Left);
                    height = this.Height + (top - this.Top);
                    this.Size = new Size(width, height );
                    break;
                case ResizableState.TopRight:
                    top = this.Top;
                    this.Top += mousePos.Y - this.m_formLastPoint.Y;
                    width = this.Width + (mousePos.X - this.m_resizeLastPoint.X);
                    height = this.Height + (top - this.Top);
                    this.Size = new Size(width, height);
                    break;
            }
            // Only the bottom and right cases read this, so the next move measures just the new
            // movement.
            this.m_resizeLastPoint = mousePos;
        }

        private void DrawFrame(Graphics g)
        {
            // Width-1 and Height-1 are used because DrawRectangle covers one pixel past the size,
            // so the outer line lands on the last pixel column and row. The inner line is inset by
            // one pixel on every side.
            Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);

            using (Pen pen = new Pen(COLOR_FRAME_1, 1))
            {
                g.DrawRectangle(pen, rect);
                pen.Color = COLOR_FRAME_2;
                rect.X++;
                rect.Y++;
                rect.Width -= 2;
                rect.Height -= 2;
                g.DrawRectangle(pen, rect);
            }
        }

#endregion

#region 描画処理

        private void DrawCaptionArea(Graphics g)
        {
            if (!this.m_bDrawCaption)
                return;
            Rectangle rect = new Rectangle(0, 0, this.Width, HEIGHT_CAPTION_AREA);
            using (SolidBrush brush = new SolidBrush(COLOR_CAPTION_AREA))
            {
                g.FillRectangle(brush, rect);
            }
            // Moves the text box up one pixel inside the 24-pixel bar. The fill above has already
            // been drawn over the full bar.
            rect.Y -= 1;
            
            TextRenderer.DrawText(
                g,
                this.m_caption,
                FONT_CAPTION,
                rect,
                Color.White,
                COLOR_CAPTION_AREA,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }

        // ---------------------------
        //  スペシャルアイコンとスペシャルアイコン背景を描画する
        //
        private void DrawSpecialIconArea(Graphics g)
        {
            if (this.m_bDrawSpecialIcon)
            {
                // スペシャルアイコンエリアを描画する
                if (this.m_bDrawIconBackground)
                {
                    // With the caption on, the strip starts under the caption bar so the two do
                    // not overlap.
                    int y = this.m_bDrawCaption ? HEIGHT_CAPTION_AREA : 0;
                    int height = this.m_bDrawCaption ? this.Height - HEIGHT_CAPTION_AREA : this.Height;
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(41, 41, 47)))
                    {
                        g.FillRectangle(brush, 0, y, this.m_specialIconAreaWidth, height);
                    }
                }
                if (m_specialIcon != null)
                {
                    // 描画位置
                    int posX = this.m_specialIconAreaWidth / 2 - m_specialIcon.Width / 2 + 1;
                    // The icon is centred in the strip, plus one pixel to the right. With a
                    // caption it is centred in the area below the bar: height 100 and a 64 pixel
                    // icon give (76/2) - 32 + 24 = 30.
                    int posY = this.Height / 2 - m_specialIcon.Height / 2;
                    if (this.m_bDrawCaption)
                    {
                        posY = (this.Height - HEIGHT_CAPTION_AREA) / 2 - m_specialIcon.Height / 2 + HEIGHT_CAPTION_AREA;
                    }
                    g.DrawImage(m_specialIcon, posX, posY, m_specialIcon.Width, m_specialIcon.Height);
                }
            }
        }

        // ---------------------------
        //  ピクチャーボックスを描画する
        //
        private void DrawPictureBox(Graphics g)
        {
            if (this.m_pictureBoxList != null)
            {
                // Each saved box is painted at its old Bounds, so the image appears where the
                // control was laid out.
                foreach (PictureBox picture in this.m_pictureBoxList)
                {
                    g.DrawImage(picture.Image, picture.Bounds);
                }
            }
        }
#endregion

#region Windows フォーム デザイナで生成されたコード
        private void InitializeComponent()
        {
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameSynthFormBase));
           this.SuspendLayout();
           // 
           // GameSynthFormBase
           // 
	       this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
	       this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
           this.ClientSize = new System.Drawing.Size(284, 262);
           this.DoubleBuffered = true;
           this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
           this.Name = "GameSynthFormBase";
           this.ResumeLayout(false);

        }
#endregion
        #endregion
    }
}
