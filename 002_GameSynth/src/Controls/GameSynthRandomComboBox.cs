/*
 * A Windows Forms user control that draws a one-line combo box with a border, a text area showing
 * the selected item, a grey mask when disabled and a dotted focus box, plus a button on its right
 * edge that opens a drop-down list of check-box menu items. Each item's text is a key in a
 * dictionary of check states. Opening the list copies those states into the menu items, and
 * closing it copies them back and may take the highlighted item as the new selection. Every
 * assignment to SelectedIndex raises IndexChanged with the index and the indices of checked items,
 * then repaints. The button and the event-wired menu are created in OnLoad, so images, items and
 * checks set earlier are applied or rebuilt there.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Resources;

namespace GameSynth.Controls
{
    /// <summary>
    /// The height is held at 21 by FIXED_SIZE in OnLoad and by the 21-pixel minimum and maximum
    /// sizes in InitializeComponent; only the width varies.
    /// </summary>
    public class GameSynthRandomComboBox : UserControl
    {
        /// <summary>
        /// 非選択状態を表すインデックス
        /// </summary>
        public const int NON_SELECTED_INDEX = -1;

        /// <summary>
        /// コンボボックスの高さを表す固定値
        /// </summary>
        private const int FIXED_SIZE = 21;

        /// <summary>
        /// ボタンサイズを表す固定値
        /// </summary>
        private const int BUTTON_SIZE = 19;

        /// <summary>
        /// 非活性状態を実現する透過値
        /// </summary>
        private const int DISABLE_ALPHA = 16;

        #region フィールド、プロパティ、イベント

        /// <summary>
        /// 項目一覧表示用ボタン
        /// </summary>
        private ShowItemsButton m_btnShowItems;

        /// <summary>
        /// 項目一覧フォーム表示状態
        /// </summary>
        private bool m_bShownItemsForm = false;

        /// <summary>
        /// ボタン通常時画像
        /// </summary>
        private Image m_imgButtonNormal;

        /// <summary>
        /// ボタンホットトラッキング時画像
        /// </summary>
        private Image m_imgButtonHot;

        /// <summary>
        /// ボタン押下時画像
        /// </summary>
        private Image m_imgButtonPressed;

        /// <summary>
        /// 非公開コンストラクタ終了フラグ
        /// </summary>
        private bool m_bPassedConstructor = false;

        /// <summary>
        /// コンポーネントデザイナの必須変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 項目一覧
        /// </summary>
        private StringCollection m_items = new StringCollection();
        /// <summary>
        /// 項目必須チェック状態辞書
        /// </summary>
        private Dictionary<string, bool> m_itemCheckStateDictionary = new Dictionary<string, bool>();

        /// <summary>
        /// 項目公開コレク　ション
        /// </summary>
        [Editor(@"System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(CollectionConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection Items
        {
            get
            {
                return m_items;
            }
            set
            {
                // Replacing the collection resets every item's check state to false and rebuilds
                // the menu items. Adding to the returned collection directly does neither, so the
                // dictionary and menu keep the old texts until one of the set-up methods runs.
                m_items = value;
                SetUpItemCheckStateDictionary();
                SetUpItemsContextMenuStrip();
            }
        }

        /// <summary>
        /// ボーダー・カラー
        /// </summary>
        private Color m_borderColor = Color.FromArgb(45, 45, 45);

        /// <summary>
        /// 背景色
        /// </summary>
        private Color m_backColor = Color.FromArgb(154, 154, 154);

        /// <summary>
        /// フォント
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                // Runs the resize handling so layout is redone for the new font; the height itself
                // stays at the fixed 21.
                OnResize(EventArgs.Empty);
            }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return m_backColor;
            }
            set
            {
                m_backColor = value;
            }
        }

        /// <summary>
        /// ボーダー・カラー
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return m_borderColor;
            }
            set
            {
                m_borderColor = value;
            }
        }

        /// <summary>
        /// テキスト背景色
        /// </summary>
        private Color m_textBackColor = Color.FromArgb(152, 152, 157);

        /// <summary>
        /// テキスト背景色の取得/設定
        /// </summary>
        public Color TextBackColor
        {
            get
            {
                return m_textBackColor;
            }
            set
            {
                m_textBackColor = value;
            }
        }

        /// <summary>
        /// ポップアップ枠背景色
        /// </summary>
        private Color m_popupBackColor = Color.FromArgb(73, 77, 80);

        /// <summary>
        /// テキスト表示位置
        /// </summary>
        private ContentAlignment m_textAlign = ContentAlignment.MiddleLeft;
        /// <summary>
        /// テキスト表示位置取得/設定
        /// </summary>
        public ContentAlignment TextAlign
        {
            get
            {
                return m_textAlign;
            }
            set
            {
                m_textAlign = value;
            }
        }

        /// <summary>
        /// インデックス
        /// </summary>
        private int m_selectedIndex = NON_SELECTED_INDEX;
        /// <summary>
        /// 選択されている項目のインデックス
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return m_selectedIndex;
            }
            set
            {
                // Any int is stored without a range check. SelectedText and DrawText treat values
                // outside the list as no selection.
                m_selectedIndex = value;

                // Raised on every assignment, even when the value is unchanged, so handlers also
                // run after clamped keyboard moves and list closes.
                if (IndexChanged != null)
                {
                    // The third argument is computed now from the check-state dictionary, not from
                    // the menu items.
                    IndexChanged(this, m_selectedIndex, SelectedRandomIndeces);
                }

                // Refresh paints synchronously, so the new text is visible before the setter
                // returns.
                this.Refresh();
            }
        }

        /// <summary>
        /// 項目が変更される前のテキスト
        /// </summary>
        private string m_beforeSlectedText = string.Empty;

        /// <summary>
        /// 選択されている項目のテキスト
        /// </summary>
        public string SelectedText
        {
            get
            {
                if (m_selectedIndex == NON_SELECTED_INDEX)
                {
                    return string.Empty;
                }

                // This getter has side effects. With 3 items and an index of 5, it assigns -1
                // through the setter, which raises IndexChanged and repaints before the empty
                // string is returned.
                if (m_selectedIndex >= m_items.Count)
                {
                    // 存在しないインデックスを設定されてた場合、非選択状態とする
                    SelectedIndex = NON_SELECTED_INDEX;

                    return string.Empty;
                }

                return m_items[m_selectedIndex];
            }
        }

        /// <summary>
        /// 選択されている項目のインデックス集合
        /// </summary>
        public short[] SelectedRandomIndeces
        {
            get
            {
                // Builds the result from every dictionary entry whose value is true. The order
                // follows the dictionary's enumeration, not the list order.
                var stateList = new List<short>();

                foreach (var checkInfo in m_itemCheckStateDictionary)
                {
                    if (checkInfo.Value)
                    {
                        // IndexOf gives the first position of the text, so a text that appears
                        // twice in the list always maps to its first index. The value is narrowed
                        // to short.
                        stateList.Add((short)m_items.IndexOf(checkInfo.Key));
                    }
                }

                return stateList.ToArray();
            }
            set
            {
                // Null is ignored and leaves the current checks as they are.
                if (value == null)
                {
                    return;
                }

                // Only sets entries to true and never clears any. Assigning {1} after {0} leaves
                // both checked. An index outside the list throws from the StringCollection
                // indexer. No event is raised and nothing repaints, and the menu shows the change
                // only the next time the list opens.
                foreach (var keyValue in value)
                {
                    // Checks set before OnLoad are lost, because OnLoad rebuilds the dictionary
                    // with every entry false.
                    m_itemCheckStateDictionary[m_items[keyValue]] = true;
                }
            }
        }

        /// <summary>
        /// 項目一覧表示ボタン・通常時画像
        /// </summary>
        public Image ButtonSurfaceNormal
        {
            get
            {
                return m_imgButtonNormal;
            }
            set
            {
                m_imgButtonNormal = value;

                // The button exists only after OnLoad. Before that, the image is just stored, and
                // SetUpItemsShowingButton applies it when it creates the button.
                if (m_btnShowItems != null)
                {
                    m_btnShowItems.NormalImage = m_imgButtonNormal;
                }
            }
        }

        /// <summary>
        /// 項目一覧表示ボタン・ホットトラッキング時画像
        /// </summary>
        public Image ButtonSurfaceHot
        {
            get
            {
                return m_imgButtonHot;
            }
            set
            {
                m_imgButtonHot = value;

                if (m_btnShowItems != null)
                {
                    m_btnShowItems.HotImage = m_imgButtonHot;
                }
            }
        }

        /// <summary>
        /// 項目一覧表示ボタン・押下時画像
        /// </summary>
        public Image ButtonSurfacePressed
        {
            get
            {
                return m_imgButtonPressed;
            }
            set
            {
                m_imgButtonPressed = value;

                if (m_btnShowItems != null)
                {
                    m_btnShowItems.PressedImage = m_imgButtonPressed;
                }
            }
        }

        /// <summary>
        /// 項目通常時前景色
        /// </summary>
        private Color m_itemNormalForeColor = Color.Bisque;
        /// <summary>
        /// 項目通常時前景色取得/設定
        /// </summary>
        public Color ItemNormalForeColor
        {
            get
            {
                return m_itemNormalForeColor;
            }
            set
            {
                m_itemNormalForeColor = value;
            }
        }

        /// <summary>
        /// 項目ホットトラッキング時前景色
        /// </summary>
        private Color m_itemHotForeColor = Color.Black;
        /// <summary>
        /// 項目ホットトラッキング時前景色取得/設定
        /// </summary>
        public Color ItemHotForeColor
        {
            get
            {
                return m_itemHotForeColor;
            }
            set
            {
                m_itemHotForeColor = value;
            }
        }

        /// <summary>
        /// 項目ホットトラッキング時背景色
        /// </summary>
        private Color m_itemHotBackColor = Color.BlanchedAlmond;
        /// <summary>
        /// 項目ホットトラッキング時背景色取得/設定
        /// </summary>
        public Color ItemHotBackColor
        {
            get
            {
                return m_itemHotBackColor;
            }
            set
            {
                m_itemHotBackColor = value;
            }
        }

        /// <summary>
        /// ポップアップ枠背景色取得/設定
        /// </summary>
        public Color PopUpBackColor
        {
            get
            {
                return m_popupBackColor;
            }
            set
            {
                m_popupBackColor = value;
            }
        }

        /// <summary>
        /// インデックス変更通知イベントハンドラ型を定義
        /// </summary>
        public delegate void GameSynthRandomComboBoxSelectedIndexChangeEventHandler(GameSynthRandomComboBox sender, int index, short[] randomIndices);

        /// <summary>
        /// インデックス変更通知イベント
        /// </summary>
        public event GameSynthRandomComboBoxSelectedIndexChangeEventHandler IndexChanged = null;

        /// <summary>
        /// 項目一覧表示コンテキストメニューストリップ
        /// </summary>
        private NewGameSynthContextMenuStrip m_cmsItems = new NewGameSynthContextMenuStrip();
        
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Order matters: InitializeComponent sets the size first, and the constructor flag is set
        /// last so OnSizeChanged ignores the size changes made during construction.
        /// </summary>
        public GameSynthRandomComboBox()
        {
            // コンポーネント初期化
            InitializeComponent();

            // ダブルバッファリング有効化
            this.DoubleBuffered = true;

            // Marks the height as fixed. Together with the 21-pixel minimum and maximum sizes,
            // this keeps the control one row high.
            this.SetStyle(ControlStyles.FixedHeight, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Goes through the overridden Font setter, which also runs the resize handling.
            Font = new Font("Calibri", 9.0f);
            this.ForeColor = Color.Black; 
            // Default images for the three button states. They can be replaced through the
            // ButtonSurface properties before or after load.
            m_imgButtonHot = GameSynth.Properties.Resources.GSBTN_ComboBox_Hot;
            m_imgButtonNormal = GameSynth.Properties.Resources.GSBTN_ComboBox_Normal;
            m_imgButtonPressed = GameSynth.Properties.Resources.GSBTN_ComboBox_Pressed;

            // From here on, OnSizeChanged rebuilds the menu items so their width follows the
            // control.
            m_bPassedConstructor = true;
        }


        #endregion

        #region コントロールインスタンスイベント

        /// <summary>
        /// GameSynthComboBox読み込み時イベント
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnLoad(EventArgs e)
        {
            // Re-applies the fixed height when the control loads.
            this.Height = FIXED_SIZE;

            // アイテム表示ボタン設定
            SetUpItemsShowingButton();

            // Replaces the strip created by the field initializer. Only this new instance gets the
            // open, close and key handlers, so any items built into the old one are discarded and
            // rebuilt just below.
            m_cmsItems = new NewGameSynthContextMenuStrip();
            m_cmsItems.AutoSize = false;
            m_cmsItems.Opened += new EventHandler(m_cmsItems_Opened);
            m_cmsItems.Closing += new ToolStripDropDownClosingEventHandler(m_cmsItems_Closing);
            m_cmsItems.Closed += new ToolStripDropDownClosedEventHandler(m_cmsItems_Closed);
            m_cmsItems.KeyDown += new KeyEventHandler(m_cmsItems_KeyDown);

            // Must run after the new strip exists. It resets every check to false, which is why
            // checks assigned before load do not survive.
            SetUpItemCheckStateDictionary();
            SetUpItemsContextMenuStrip();

            base.OnLoad(e);
        }

        #endregion

        #region コントロールイベント

        /// <summary>
        /// 描画時処理
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect;

            // 外枠描画
            using (Pen pen = new Pen(m_borderColor, 1))
            {
                // Width-1 and Height-1 keep the 1-pixel right and bottom edges inside the client
                // area.
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }

            // テキスト背景描画
            rect = new Rectangle(2, 2, Width - BUTTON_SIZE - 4, Height - 4);
            // The text area is inset 2 pixels and leaves room for the button. For a width of 150,
            // it is 150-19-4 = 127 wide and 21-4 = 17 high.
            using (SolidBrush brush = new SolidBrush(m_textBackColor))
            {
                e.Graphics.FillRectangle(brush, rect);
            }

            // テキスト描画
            DrawText(e.Graphics, rect);

            // 非活性時マスク描画
            if (!Enabled)
            {
                // A gray fill at alpha 16 of 255 tints the whole client area. The button is a
                // child control that paints itself, so this fill does not cover it.
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(DISABLE_ALPHA, Color.Gray)))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
            }

            // コントロール上にカーソルがあった場合、点線の囲いを描画
            if (Focused)
            {
                // For a 150x21 control, the dotted box is (2, 2, 126, 16): the width is 150-24 and
                // the height is 21-5, keeping it clear of the button.
                rect = this.ClientRectangle;
                rect.X = 2;
                rect.Y = 2;
                rect.Width -= 24;
                rect.Height -= 5;

                using (Pen p = new Pen(Color.Black, 1))
                {
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    e.Graphics.DrawRectangle(p, rect);
                }
            }
        }

        /// <summary>
        /// フォーカス獲得時処理
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Repaints so the dotted focus box appears at once.
            this.Refresh();

            base.OnGotFocus(e);
        }

        /// <summary>
        /// フォーカスロスト時処理
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // Only clears the shown flag; it does not call Close on the menu.
            CloseItemsForm();

            this.Refresh();

            base.OnLostFocus(e);
        }

        /// <summary>
        /// キーダウン時イベント（汎用）
        /// </summary>
        /// <param name="e">キーイベント引数</param>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // Up moves to the previous item and Down to the next. Setting IsInputKey makes the
            // arrows count as input for this control rather than as focus-navigation keys.
            switch (e.KeyCode)
            {
                case Keys.Up:
                    GoTonextItem(false);
                    e.IsInputKey = true;
                    break;

                case Keys.Down:
                    GoTonextItem(true);
                    e.IsInputKey = true;
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// サイズ変更時ハンドラ
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Skipped during construction. After that, each size change rebuilds the menu items at
            // the new client width.
            if (m_bPassedConstructor)
            {
                SetUpItemsContextMenuStrip();
            }

            base.OnSizeChanged(e);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 項目ごとの必須チェック状態を反映する辞書を作成・設定する
        /// </summary>
        public void SetUpItemCheckStateDictionary()
        {
            // Rebuilds the keys from the current Items and sets every state to false, discarding
            // all existing checks.
            m_itemCheckStateDictionary.Clear();
            foreach (var item in m_items)
            {
                // Items are keyed by their text, so a repeated text in the list shares one state.
                m_itemCheckStateDictionary[item] = false;
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 項目一覧表示ボタンを設定する
        /// </summary>
        private void SetUpItemsShowingButton()
        {
            // Called once from OnLoad. Each call would create and add another button.
            m_btnShowItems = new ShowItemsButton();
            m_btnShowItems.BackColor = m_textBackColor;
            m_btnShowItems.Size = new Size(BUTTON_SIZE, BUTTON_SIZE);
            // Placed from the current width: at 150 wide, the button sits at x = 150-19-1 = 130, y
            // = 1. The right anchor keeps it at the right edge as the width changes.
            m_btnShowItems.Location = new Point(this.Width - BUTTON_SIZE - 1, 1);
            m_btnShowItems.NormalImage = m_imgButtonNormal;
            m_btnShowItems.HotImage = m_imgButtonHot;
            m_btnShowItems.PressedImage = m_imgButtonPressed;
            m_btnShowItems.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            m_btnShowItems.Click += new EventHandler(m_btnShowItems_Click);

            Controls.Add(m_btnShowItems);
        }

        /// <summary>
        /// テキスト描画
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="bounds">描画範囲</param>
        private void DrawText(Graphics g, Rectangle bounds)
        {
            TextFormatFlags flags = TextFormatFlags.Default;
            // Maps each ContentAlignment to the matching TextFormatFlags. Top and Left are the
            // zero defaults, so TopLeft and any unlisted value both give Default.
            switch (m_textAlign)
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
                    flags = TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.MiddleLeft:
                    flags = TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleRight:
                    flags = TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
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
                default:
                    break;
            }

            // Draws nothing when there is no selection, the list is empty or the index is out of
            // range. Unlike SelectedText, it leaves the stored index unchanged. The text uses
            // ForeColor, not the item colors.
            if (m_selectedIndex != NON_SELECTED_INDEX && m_items.Count != 0 && m_selectedIndex < m_items.Count)
            {
                TextRenderer.DrawText(g, m_items[m_selectedIndex], this.Font, bounds, this.ForeColor, flags);
            }
        }

        /// <summary>
        /// 項目ポップアップ表示を閉じる
        /// </summary>
        private void CloseItemsForm()
        {
            if(m_bShownItemsForm)
            {
                m_bShownItemsForm = false;
            }
        }

        /// <summary>
        /// アイテム遷移
        /// </summary>
        /// <param name="gotoNext">true: 次へ、false: 前へ</param>
        private void GoTonextItem(bool gotoNext)
        {
            // Clamps at both ends instead of wrapping. With 3 items, Down from 2 goes to 3 and is
            // clamped back to 2, Up from 0 goes to -1 and is clamped to 0, and any key from -1
            // goes to 0. With an empty list the result is 0, which counts as out of range for
            // display.
            var index = m_selectedIndex;

            // 現在未選択状態だった場合、最初の項目を選択する
            if (index == NON_SELECTED_INDEX)
            {
                index = 0;
            }
            else if (gotoNext)
            {
                index++;

                if (index == m_items.Count)
                {
                    index = m_items.Count - 1;
                }
            }
            else
            {
                index--;

                if (index == NON_SELECTED_INDEX)
                {
                    index = 0;
                }
            }

            // Always goes through the setter, so IndexChanged fires even when clamping leaves the
            // index unchanged.
            SelectedIndex = index;
        }

        /// <summary>
        /// 項目一覧表示コンテキストストリップを設定する
        /// </summary>
        private void SetUpItemsContextMenuStrip()
        {
            // Clears and recreates one menu item per entry in Items, so checks shown in the menu
            // are dropped. The dictionary remains the source of check states.
            m_cmsItems.Items.Clear();
            m_cmsItems.DropShadowEnabled = false;
            
            var items = new List<CheckBoxToolStripMenuItem>();
            foreach (var text in m_items)
            {
                var item = new CheckBoxToolStripMenuItem();
                item.Text = text;
                item.AutoSize = false;
                // Each row is as wide as the control's client area and 20 pixels high.
                item.Size = new Size(this.ClientSize.Width, 20);
                items.Add(item);
            }

            m_cmsItems.Items.AddRange(items.ToArray());
            GUIUtils.AdjustmentContextMenuStripSize(m_cmsItems, false);
        }

        /// <summary>
        /// 項目チェック状態を画面表示状態に反映する
        /// </summary>
        private void ResetItemCheckState()
        {
            // Looks up each menu item's text in the dictionary. This needs both to have been built
            // from the same Items contents; a text missing from the dictionary throws.
            foreach (CheckBoxToolStripMenuItem item in m_cmsItems.Items)
            {
                item.Checked = m_itemCheckStateDictionary[item.Text];
            }
        }

        #endregion

        #region コントロールイベントハンドラ

        /// <summary>
        /// 項目一覧表示ボタン押下時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnShowItems_Click(object sender, EventArgs e)
        {
            // The flag is set by the Opened handler and cleared by the Closed handler, so a click
            // either opens or closes the list.
            if (m_bShownItemsForm == false)
            {
                // Copies the stored check states into the menu items before showing the list, so
                // unsaved toggles from an earlier session do not appear.
                ResetItemCheckState();

                // 項目一覧表示
                m_cmsItems.Show(this, new Point(0, this.Height));
            }
            else
            {
                // 項目一覧非表示
                m_cmsItems.Close();
            }
        }

        /// <summary>
        /// コンテキストメニュー表示時イベント
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">EventArgs</param>
        private void m_cmsItems_Opened(object sender, EventArgs e)
        {
            m_bShownItemsForm = true;
        }

        /// <summary>
        /// コンテキストメニュー非表示開始時イベント
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">ToolStripDropDownClosingEventArgs</param>
        private void m_cmsItems_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // A click on the show button while the list is open is cancelled here. Otherwise the
            // auto-close would clear the flag, and the button's Click would then reopen the list.
            // With the cancel, Click sees the flag set and calls Close, which comes back here with
            // a different reason.
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
            {
                var clientRectangle = m_btnShowItems.ClientRectangle;
                if (clientRectangle.Contains(m_btnShowItems.PointToClient(Cursor.Position)))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                // A click on a row's check-box square toggles the check and keeps the list open.
                // The flag is reset so that a later click on the text of the same row closes the
                // list.
                foreach (CheckBoxToolStripMenuItem item in m_cmsItems.Items)
                {
                    if (item.Selected && item.CheckBoxAreaClicked)
                    {
                        item.CheckBoxAreaClicked = false;
                        e.Cancel = true;
                        return;
                    }
                }
            }

            // Every close that is not cancelled saves all menu check states into the dictionary.
            // The highlighted row, if any, becomes the selection; otherwise the current index is
            // kept. SelectedIndex is assigned either way, so IndexChanged also fires after Escape
            // or an outside click.
            var index = SelectedIndex;

            foreach (CheckBoxToolStripMenuItem item in m_cmsItems.Items)
            {
                if (item.Selected)
                {
                    index = m_items.IndexOf(item.Text);
                }
                m_itemCheckStateDictionary[item.Text] = item.Checked;
            }
            SelectedIndex = index;
        }

        /// <summary>
        /// コンテキストメニュー非表示直後イベント
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">ToolStripDropDownClosedEventArgs</param>
        private void m_cmsItems_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Cleared after the list has actually closed, which makes the next button click open
            // it again.
            m_bShownItemsForm = false;
        }

        /// <summary>
        /// コンテキストメニュー上でのキー押下処理
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void m_cmsItems_KeyDown(object sender, KeyEventArgs e)
        {
            // The space key pressed in the open list toggles the check of the highlighted item. Only the
            // first highlighted item is toggled.
            if (e.KeyCode != Keys.Space)
            {
                return;
            }

            foreach(CheckBoxToolStripMenuItem item in m_cmsItems.Items)
            {
                if (item.Selected)
                {
                    // Only the menu item changes here. The dictionary picks up the new state when
                    // the list closes.
                    item.Checked = !item.Checked;
                    return;
                }
            }
        }

        #endregion

        #region Disposeメソッド

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが Dispose されている場合 true、Dispose されていない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GameSynthRandomComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.MaximumSize = new System.Drawing.Size(1000, 21);
            this.MinimumSize = new System.Drawing.Size(10, 21);
            this.Name = "GameSynthRandomComboBox";
            this.Size = new System.Drawing.Size(150, 21);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// 項目一覧表示用メニュー項目コントロールクラス
        /// </summary>
        public class CheckBoxToolStripMenuItem : NewGameSynthToolStripMenuItem
        {
            /// <summary>
            /// 必須チェックボックス自体がクリックされたか、のフラグ
            /// </summary>
            public bool CheckBoxAreaClicked { get; set; }

            /// <summary>
            /// 描画時イベント
            /// </summary>
            /// <param name="e">PaintEventArgs</param>
            protected override void OnPaint(PaintEventArgs e)
            {
                ClearControl(e.Graphics);

                // The check box is a square as tall as the row, at the left edge: 20x20 for a
                // 20-pixel row.
                var checkBoxRect = new Rectangle(0, 0, this.Height, this.Height);

                // 必須チェック要素を描画
                DrawCheckBox(e.Graphics, checkBoxRect);

                // テキストラベル描画
                var toolStripRenderer = new ToolStripSystemRenderer();

                // The text rectangle starts where the square ends. For a row 150 wide and 20 high,
                // the text area is x = 20 and 130 wide.
                checkBoxRect.X = checkBoxRect.Right;
                checkBoxRect.Width = this.Width - this.Height;
                // Draws the text left-aligned and vertically centered with the system tool-strip
                // renderer, in the item's ForeColor.
                var renderEvent = new ToolStripItemTextRenderEventArgs(e.Graphics, this, this.Text, checkBoxRect, this.ForeColor, this.Font, ContentAlignment.MiddleLeft);
                toolStripRenderer.DrawItemText(renderEvent);
            }

            /// <summary>
            /// マウスダウン時イベント
            /// </summary>
            /// <param name="e">イベント引数</param>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                // Uses the same square as OnPaint for hit-testing. A press inside it toggles
                // Checked and sets the flag that the parent's Closing handler reads to keep the
                // list open.
                var checkBoxRect = new Rectangle(0, 0, this.Height, this.Height);

                // 位置がチェックボックス上だった場合はチェック
                if (checkBoxRect.Contains(e.Location))
                {
                    this.Checked = !this.Checked;
                    CheckBoxAreaClicked = true;
                }

                base.OnMouseDown(e);
            }

            /// <summary>
            /// チェックボックスを描画する
            /// </summary>
            /// <param name="g">Graphics</param>
            /// <param name="rect">描画範囲</param>
            private void DrawCheckBox(Graphics g, Rectangle rect)
            {
                // Picks the checked or unchecked check-box image from the project resources and
                // stretches it to the square.
                if (Checked)
                {
                    g.DrawImage(GameSynth.Properties.Resources.GSCHK_Default_Normal_Checked, rect);
                }
                else
                {
                    g.DrawImage(GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked, rect);
                }
            }
        }
    }
}
