/*
 * Shows a title label above a 21-pixel text box, painted in OnPaint, with an image button that
 * opens a drop-down menu listing the strings in the item collection; when the menu closes, its
 * highlighted entry becomes the selected index. The button and the working menu are built in
 * OnLoad, not in the constructor. Menu entries are rebuilt when the collection is replaced, when
 * its count changes, and when the control is resized after construction. Up and Down keys step the
 * selection and stop at the ends. Every assignment to SelectedIndex raises SelectedIndexChanged
 * and repaints, and m_bShownItemsForm records whether the menu is open so the button can act as a
 * toggle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;



namespace GameSynth.Controls
{
    /// <summary>
    /// ゲームシンセプロジェクトのために、GameSynthVoiceTypeブロックの波形形状選択用にあつらえたコントロールです。
    /// 
    /// コントロール自体というよりは、メニューを表示するボタンといえるかもしれないです。
    /// </summary>
    public class GameSynthComboBoxPanel : UserControl
    {
        /// <summary>
        /// The index passed to handlers can be NON_SELECTED_INDEX (-1).
        /// </summary>
        public delegate void GameSynthComboBoxPanelSelectedIndexChangeEventHandler(GameSynthComboBoxPanel sender, int selectedIdex);
        /// <summary>
        /// Raised on every assignment to SelectedIndex, even when the value is unchanged, including
        /// assignments made by the SelectedText getter, the arrow keys and the menu's Closing
        /// handler.
        /// </summary>
        public event GameSynthComboBoxPanelSelectedIndexChangeEventHandler SelectedIndexChanged;

        //コントロールの測定単位
        //今回は縦21ピクセル

        public const int NON_SELECTED_INDEX = -1;
        /// <summary>
        /// Used to place the button: its Top becomes 21 - 5 = 16, just under the 15-pixel title
        /// label.
        /// </summary>
        private const int FIXED_SIZE = 21;
        /// <summary>
        /// Side length of the square button, and also the width taken off the right of the text
        /// rectangle in OnPaint.
        /// </summary>
        private const int BUTTON_SIZE = 19;
        /// <summary>
        /// Alpha of the gray wash painted over the whole control while it is disabled.
        /// </summary>
        private const int DISABLE_ALPHA = 16;


        /// <summary>
        /// Source of the menu entries; each entry copies a string's text, so edits to strings
        /// already in the collection are not shown until the menu is rebuilt.
        /// </summary>
        GSCBStringCollection m_items = new GSCBStringCollection();
        Color m_borderColor = Color.FromArgb(45, 45, 45);
        Color m_backColor = Color.FromArgb(154, 154, 154);
        Color m_textBackColor = Color.FromArgb(152, 152, 157);
        Color m_popupBackColor = Color.FromArgb(73, 77, 80);
        ContentAlignment m_textAlign = ContentAlignment.MiddleLeft;

        /// <summary>
        /// -1 means no selection; the setter does no range check, so code that reads this field
        /// checks it against m_items.Count.
        /// </summary>
        int m_selectedIndex = NON_SELECTED_INDEX;
        string m_beforeSelectedText = string.Empty;

        Color m_itemNormalForeColor = Color.Bisque;
        Color m_itemHotForeColor = Color.Black;
        Color m_itemHotBackColor = Color.BlanchedAlmond;

        /// <summary>
        /// OnLoad replaces this instance with a new one and attaches the event handlers only to
        /// that one; entries built before OnLoad go into this first instance and are rebuilt in
        /// OnLoad.
        /// </summary>
        NewGameSynthContextMenuStrip m_cmsItems = new NewGameSynthContextMenuStrip();
        /// <summary>
        /// Stays null until OnLoad, so members that can run earlier check it before use.
        /// </summary>
        ShowItemsButton m_btnShowItems;


        /// <summary>
        /// ポップアップが現れていれば
        /// </summary>
        bool m_bShownItemsForm = false;
        /// <summary>
        /// These three images default to the project's resources in the constructor and are handed
        /// to the button when it is created.
        /// </summary>
        Image m_imgButtonNormal;
        Image m_imgButtonHot;
        Image m_imgButtonPressed;

        private IContainer components = null;
        private Label m_lblTitle;


        public string Title
        {
            get
            {
                return m_lblTitle.Text;
            }
            set
            {
                m_lblTitle.Text = value;
            }
        }

        #region 公開メソッド

        /// <summary>
        /// コントロールからタイトルを消し去ります。
        /// デザインはランタイムのみ有効です。
        /// </summary>
        public void HideTitle()
        {
            m_lblTitle.Visible = false;

            // MinimumSize and MaximumSize are shrunk before Height, so the new height (37 - 15 =
            // 22 with the designer sizes) is not clamped back up by the 37-pixel minimum.
            Size s = this.MinimumSize;

            s.Height -= m_lblTitle.Height;
            this.MinimumSize = s;
            s = this.MaximumSize;
            s.Height -= m_lblTitle.Height;
            this.MaximumSize = s;

            this.Height -= m_lblTitle.Height;

            // The button exists only after OnLoad; if HideTitle runs earlier,
            // SetupItemShowingButton applies the same upward shift itself because the label is
            // already hidden.
            if (m_btnShowItems != null)
            {
                m_btnShowItems.Top -= m_lblTitle.Height;
            }

        }


        #endregion

        #region 公開プロパティ

        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(UITypeEditor))]
        [TypeConverter(typeof(System.ComponentModel.CollectionConverter))]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public GSCBStringCollection Items
        {
            get { return m_items; }
            set
            {
                // Rebuilds the menu entries right away from the new collection.
                m_items = value;
                //メニューから選択肢を表示できるようにする
                SetupItemsContextMenuStrip();
            }
        }

        public Color BorderColor
        {
            get { return m_borderColor; }
            set { m_borderColor = value; }
        }

        public Color TextBackColor
        {
            get { return m_textBackColor; }
            set { m_textBackColor = value; }
        }


        public ContentAlignment TextAlign
        {
            get { return m_textAlign; }
            set { m_textAlign = value; }
        }

        /// <summary>
        /// 選択しているアイテムのインデックスを取得、
        /// または設定します。
        /// </summary>
        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            set
            {
                // Stored without a range check; out-of-range values are caught later by
                // SelectedText and DrawText.
                m_selectedIndex = value;
                if (SelectedIndexChanged != null)
                {
                    SelectedIndexChanged(this, m_selectedIndex);
                }

                Refresh();
            }
        }

        public string SelectedText
        {
            get
            {
                if (m_selectedIndex == NON_SELECTED_INDEX) return string.Empty;

                // A stale index, such as 5 when only 3 items remain, is reset to -1 here, so
                // reading this getter can raise SelectedIndexChanged and repaint.
                if (m_selectedIndex >= m_items.Count)
                {
                    SelectedIndex = NON_SELECTED_INDEX;
                    return string.Empty;
                }
                return m_items[m_selectedIndex];
            }
        }

        public Image ButtonSurfaceNormal
        {
            get { return m_imgButtonNormal; }
            set 
            { 
                m_imgButtonNormal = value;
                // The button copy is updated only once it exists; before OnLoad, the field alone
                // is set and SetupItemShowingButton picks it up.
                if (m_btnShowItems != null) m_btnShowItems.NormalImage = m_imgButtonNormal;
            }
        }

        public Image ButtonSurfaceHot
        {
            get { return m_imgButtonHot; }
            set
            {
                m_imgButtonHot = value; 
                if (m_btnShowItems != null) m_btnShowItems.HotImage = m_imgButtonHot;
            }
        }

        public Image ButtonSurafacePressed
        {
            get { return m_imgButtonPressed; }
            set
            {
                m_imgButtonPressed = value;
                if (m_btnShowItems != null) m_btnShowItems.PressedImage = m_imgButtonPressed;
            }
        }


        public Color ItemNormalForeColor
        {
            get { return m_itemNormalForeColor; }
            set { m_itemNormalForeColor = value; }
        }

        public Color ItemHotForeColor
        {
            get { return m_itemHotForeColor; }
            set { m_itemHotForeColor = value; }
        }

        public Color ItemHotBackColor
        {
            get { return m_itemHotBackColor; }
            set { m_itemHotBackColor = value; }
        }

        public Color PopUpBackColor
        {
            get { return m_popupBackColor; }
            set { m_popupBackColor = value; }
        }

        /// <summary>
        /// Color of the selected item's text; the constructor sets it to black.
        /// </summary>
        public Color SelectedTextForeColor{get;set;}


        #endregion

        #region コンストラクタ

        public GameSynthComboBoxPanel()
        {
            InitializeComponent();

            m_imgButtonHot = GameSynth.Properties.Resources.GSBTN_ComboBox_Hot;
            m_imgButtonNormal = GameSynth.Properties.Resources.GSBTN_ComboBox_Normal;
            m_imgButtonPressed = GameSynth.Properties.Resources.GSBTN_ComboBox_Pressed;

            // Until this flag is set, OnSizeChanged skips rebuilding the menu, so the size changes
            // made inside InitializeComponent build no entries.
            m_bPassedConstructor = true;

            SelectedTextForeColor = Color.Black;

            GUIUtils.SetUpLabels(this.Controls, null);
        }

        #endregion

        #region イベント処理
        protected override void OnLoad(EventArgs e)
        {
            GUIUtils.SetUpLabels(this.Controls, null);
            // The button is created here rather than in the constructor, so its position uses the
            // control's final Width.
            SetupItemShowingButton();
            
            //色等が異なるform。
            m_cmsItems = new NewGameSynthContextMenuStrip();
            m_cmsItems.AutoSize = false;
            m_cmsItems.Opened += new EventHandler(m_cmsItems_Opened);
            m_cmsItems.Closing += new ToolStripDropDownClosingEventHandler(m_cmsItems_Closing);
            m_cmsItems.Closed += new ToolStripDropDownClosedEventHandler(m_cmsItems_Closed);
            m_cmsItems.KeyDown += new KeyEventHandler(m_cmsItems_KeyDown);

            // Adding or removing strings rebuilds the menu entries through this subscription.
            m_items.ItemCountChanged += new GSCBStringCollection.GSCBStringCollectionEventHandler(m_items_ItemCountChanged);
            //メニューから選択肢を表示できるようにする
            SetupItemsContextMenuStrip();

            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The box starts under the title label, or at the top when the label is hidden.
            int top = m_lblTitle.Bottom;
            if (!m_lblTitle.Visible) top = 0;

            //外枠
            Rectangle borderRect = new Rectangle(0, top, Width - 1, 20);
            using (SolidBrush sb = new SolidBrush(m_textBackColor))
                e.Graphics.FillRectangle(sb, borderRect);

            using (Pen borderPen = new Pen(m_borderColor, 1.0f))
            {
                e.Graphics.DrawRectangle(borderPen, borderRect);
            }



            //テキスト枠
            Rectangle textRect = new Rectangle(2, 2 + top, Width - BUTTON_SIZE - 4, 17);
            using (SolidBrush sb = new SolidBrush(m_textBackColor))
                e.Graphics.FillRectangle(sb, textRect);

            DrawText(e.Graphics, textRect);

            if (!Enabled)
            {
                // Painted last, so the gray wash covers the text and border.
                using (SolidBrush sb = new SolidBrush(Color.FromArgb(DISABLE_ALPHA, Color.Gray)))
                    e.Graphics.FillRectangle(sb, this.ClientRectangle);
            }

            if (Focused)
            {
                using (Pen pen = new Pen(Color.Black, 1.0f))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    
                    e.Graphics.DrawRectangle(pen, textRect);
                }
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Refresh();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Only clears the open flag; the menu itself is not closed here.
            CloseItemsForm();
            Refresh();
            base.OnLostFocus(e);
        }


        #region キーイベント

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    GoToNextItem(false);
                    // Marking the arrows as input keys keeps them from being used for focus
                    // navigation; the selection itself has already moved in GoToNextItem.
                    e.IsInputKey = true;
                    break;

                case Keys.Down:
                    GoToNextItem(true);
                    e.IsInputKey = true;
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        #endregion

        protected override void OnSizeChanged(EventArgs e)
        {
            if (m_bPassedConstructor)
            {
                // Rebuilds the menu so that every entry matches the new ClientSize.Width.
                SetupItemsContextMenuStrip();
            }
            base.OnSizeChanged(e);
        }

        #endregion

        #region ローカルメソッド
        private void SetupItemShowingButton()
        {
            //選択肢表示ボタンをセットアップし、貼り付け
            m_btnShowItems = new ShowItemsButton();
            m_btnShowItems.BackColor = m_textBackColor;

            m_btnShowItems.Size = new Size(BUTTON_SIZE, BUTTON_SIZE);
            // With Width 162 the button sits at x = 162 - 19 - 1 = 142, y = 16, flush with the
            // right border.
            m_btnShowItems.Location = new Point(this.Width - BUTTON_SIZE - 1, FIXED_SIZE - 5);

            m_btnShowItems.NormalImage = m_imgButtonNormal;
            m_btnShowItems.HotImage = m_imgButtonHot;
            m_btnShowItems.PressedImage = m_imgButtonPressed;


            // The right anchor keeps the button against the right edge when the control is
            // resized.
            m_btnShowItems.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            //NOTE: 上を削った時用
            if (!m_lblTitle.Visible) m_btnShowItems.Top -= m_lblTitle.Height;

            m_btnShowItems.Click += new EventHandler(m_btnShowItems_Click);

            this.Controls.Add(m_btnShowItems);
        }

        /// <summary>
        /// m_itemに入っている情報からContextMenuStripを作る
        /// </summary>
        private void SetupItemsContextMenuStrip()
        {

            // Clearing first prevents entries from a previous build from piling up.
            m_cmsItems.Items.Clear();
            m_cmsItems.DropShadowEnabled = false;

            List<GameSynthComboBox.ComboBoxItemToolStripMenuItem> items = new List<GameSynthComboBox.ComboBoxItemToolStripMenuItem>();
            foreach (string text in m_items)
            {
                GameSynthComboBox.ComboBoxItemToolStripMenuItem item = new GameSynthComboBox.ComboBoxItemToolStripMenuItem();
                item.Text = text;
                item.AutoSize = false;
                // Each entry is 20 pixels high and as wide as the control.
                item.Size = new Size(ClientSize.Width, 20);

                items.Add(item);
            }

            m_cmsItems.Items.AddRange(items.ToArray());

            GUIUtils.AdjustmentContextMenuStripSize(m_cmsItems, false);
        }

        private void DrawText(Graphics g, Rectangle bounds)
        {
            // Left and Top map to the default flags, so those cases add no alignment flag.
            TextFormatFlags flag = TextFormatFlags.Default;

            switch (m_textAlign)
            {
                case ContentAlignment.BottomCenter:
                    flag = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                    flag = TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.BottomRight:
                    flag = TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
                case ContentAlignment.MiddleCenter:
                    flag = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleLeft:
                    flag = TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleRight:
                    flag = TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.TopCenter:
                    flag = TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopLeft:
                    flag = TextFormatFlags.Default;
                    break;
                case ContentAlignment.TopRight:
                    flag = TextFormatFlags.Right;
                    break;
            }


            // Draws nothing when there is no selection or the index is past the end, leaving the
            // box empty.
            if (m_selectedIndex != NON_SELECTED_INDEX && m_items.Count != 0 && m_selectedIndex < m_items.Count)
                TextRenderer.DrawText(g, m_items[m_selectedIndex], this.Font, bounds, SelectedTextForeColor, flag);
        }


        private void CloseItemsForm()
        {
            // Clears the open flag only when it is set; the menu strip itself is not touched here.
            if (m_bShownItemsForm)
            {
                m_bShownItemsForm = false;
            }


        }

        private void GoToNextItem(bool goToNext)
        {
            int index = m_selectedIndex;

            // From no selection, both Up and Down select the first item.
            if (index == NON_SELECTED_INDEX)
            {
                index = 0;
            }
            else
            {
                if (goToNext)
                {
                    index++;
                    // Stops at the end without wrapping: with 3 items, pressing Down at index 2
                    // gives 3, which is clamped back to 2.
                    if (index == m_items.Count) index = m_items.Count - 1;
                }
                else
                {
                    index--;
                    // Likewise, pressing Up at index 0 stays at 0.
                    if (index == -1) index = 0;
                }
            }
            SelectedIndex = index;
        }



        #endregion

        #region イベント処理: 子コントロール

        private void m_cmsItems_Opened(object sender, EventArgs e)
        {
            // Read by the button's Click handler to decide whether to show or close the menu.
            m_bShownItemsForm = true;
        }

        private void m_cmsItems_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            //[ボタン]上でのクリックだったら閉じない
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
            {
                if (m_btnShowItems.ClientRectangle.Contains(m_btnShowItems.PointToClient(Cursor.Position)))
                {
                    e.Cancel = true;
                    return;
                }
            }




            // Starts from the current index, so closing with nothing highlighted keeps the
            // selection, though the event is still raised.
            int selectedIndex = SelectedIndex;

            foreach (GameSynthComboBox.ComboBoxItemToolStripMenuItem item in m_cmsItems.Items)
            {
                if (item.Selected)
                {
                    // The index is found by text, so when two strings are equal, the first one's
                    // index is chosen.
                    selectedIndex = m_items.IndexOf(item.Text);
                }
            }

            SelectedIndex = selectedIndex;
        }

        private void m_cmsItems_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            m_bShownItemsForm = false;
        }

        private void m_cmsItems_KeyDown(object sender, KeyEventArgs e)
        {
            // Toggles the check mark of the first highlighted entry on each key press in the menu.
            foreach (GameSynthComboBox.ComboBoxItemToolStripMenuItem item in m_cmsItems.Items)
            {
                if (item.Selected)
                {
                    item.Checked = !item.Checked;
                    return;
                }
            }
        }
        private void m_btnShowItems_Click(object sender, EventArgs e)
        {
            if (!m_bShownItemsForm)
            {
                // Opens the menu just below the whole control, left-aligned with it.
                m_cmsItems.Show(this, new Point(0, this.Height));
            }
            else
            {
                // Close passes through m_cmsItems_Closing, which commits the highlighted entry.
                m_cmsItems.Close();            
            }
        }

        private void m_items_ItemCountChanged(GSCBStringCollection sender)
        {
            // Keeps the menu entries in step with the collection's item count.
            SetupItemsContextMenuStrip();
        }

        #endregion

        /// <summary>
        /// Set at the end of the constructor; read by OnSizeChanged.
        /// </summary>
        bool m_bPassedConstructor = false;

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in the code shown, so only the base disposal takes
            // effect.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// Fixes the height at 37 pixels (a 15-pixel top-docked label plus the 21-pixel box area)
        /// through equal minimum and maximum heights, while the width can range from 20 to 1000.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GameSynthComboBoxPanel));
            this.m_lblTitle = new Label();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.Dock = DockStyle.Top;
            this.m_lblTitle.Location = new Point(0, 0);
            this.m_lblTitle.Margin = new Padding(0);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Size = new Size(162, 15);
            this.m_lblTitle.TabIndex = 0;
            this.m_lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // GameSynthComboBoxPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_lblTitle);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.MaximumSize = new Size(1000, 37);
            this.MinimumSize = new Size(20, 37);
            this.Name = "GameSynthComboBoxPanel";
            this.Size = new Size(162, 37);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
