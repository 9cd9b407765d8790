/*
 * Builds a tab control out of a framed panel: a strip of self-painted radio buttons across the top
 * and a content panel below that shows one registered page control at a time. AddPage stores each
 * page under its name in a dictionary and, for a new name, calls AddTab to place a tab after the
 * previous one; the first page added is selected at once. Selection runs through PageSelect,
 * called directly or from a tab's CheckedChanged handler, which swaps the page control in the
 * content panel, centres it and raises PageSelected. Page names, dictionary keys and tab Text must
 * stay equal, since PageSelect finds tabs by Text and pages by key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using System.Collections.Generic;
using System.Linq;

using GameSynth;

namespace GameSynth.Controls
{
    /// <summary>
    /// Draws its own 1-pixel frame; both child panels are inset by one pixel and sized from
    /// ContentPanelSize so the frame line stays visible around them.
    /// </summary>
    public class GameSynthTabControl : Panel
    {
        #region クラス宣言部 / Class Definition
        /// <summary>
        /// One tab, a radio button painted as a flat block with its name in colours picked by state
        /// (checked, hot under the mouse, normal); as sibling radio buttons in the tab strip,
        /// checking one unchecks the others, so one tab shows as selected.
        /// </summary>
        private class TabRadioButton : RadioButton
        {
            #region フィールド定義部 / Field Definition
            // TabRadioButtonの背景色 / Background Color
            private Color m_normalBackColor = Color.Blue;
            private Color m_hotBackColor = Color.DarkBlue;
            private Color m_checkedBackColor = Color.LightBlue;
            // TabRadioButtonの文字色 / Font Color
            private Color m_normalForeColor = Color.White;
            private Color m_hotForeColor = Color.White;
            private Color m_checkedForeColor = Color.White;

            // TabRadioButtonの状態(ホットかどうか) / Current State of the Tab : Is Hot or not
            private bool m_bHot = false;
            #endregion

            #region プロパティ定義部 / Property Definition
            /// <summary>
            /// Each colour setter calls Refresh so a colour pushed from the owning control shows at
            /// once; the field defaults are replaced by AddTab, which copies the owner's six tab
            /// colours into every new tab.
            /// </summary>
            public Color NormalBackColor
            {
                get { return m_normalBackColor; }
                set
                {
                    m_normalBackColor = value;
                    Refresh();
                }
            }
            public Color HotBackColor
            {
                get { return m_hotBackColor; }
                set
                {
                    m_hotBackColor = value;
                    Refresh();
                }
            }
            public Color CheckedBackColor
            {
                get { return m_checkedBackColor; }
                set
                {
                    m_checkedBackColor = value;
                    Refresh();
                }
            }
            public Color NormalForeColor
            {
                get { return m_normalForeColor; }
                set
                {
                    m_normalForeColor = value;
                    Refresh();
                }
            }
            public Color HotForeColor
            {
                get { return m_hotForeColor; }
                set
                {
                    m_hotForeColor = value;
                    Refresh();
                }
            }
            public Color CheckedForeColor
            {
                get { return m_checkedForeColor; }
                set
                {
                    m_checkedForeColor = value;
                    Refresh();
                }
            }
            #endregion
            #region イベント定義部 / Event Definition
            /// <summary>
            /// Width is fixed from the text measured in the tab font, so each tab is just wide
            /// enough for its name; AddTab sets the height afterwards. FONTSIZE_TAB_RADIO_BUTTON is
            /// the owner's constant, reachable because this class is nested.
            /// </summary>
            public TabRadioButton(string text)
            {
                this.DoubleBuffered = true;
                this.Text = text;
                this.Font = new Font("Calibri", FONTSIZE_TAB_RADIO_BUTTON);
                this.Width = TextRenderer.MeasureText(Text, Font).Width;
                // This BackColor is not what appears: OnPaint clears the tab with the colour
                // chosen from its current state.
                this.BackColor = m_normalBackColor;
            }

            #region オーバーライド / Override
            /// <summary>
            /// 描画処理 / Draw Method
            /// </summary>
            /// <param name="e"></param>
            protected override void OnPaint(PaintEventArgs e)
            {
                // チェック，非チェック，ホット状態に合わせて背景色，文字色を設定する
                // Set the background color and the foreground color according to the status like checked, unchecked, hot.
                Color bgColor = m_normalBackColor;
                Color fgColor = m_normalForeColor;
                // Checked wins over hot, so a checked tab under the mouse keeps its checked
                // colours; hot colours apply only to an unchecked tab.
                if (true == Checked)
                {
                    bgColor = m_checkedBackColor;
                    fgColor = m_checkedForeColor;
                }
                else if (false == Checked && true == m_bHot)
                {
                    bgColor = m_hotBackColor;
                    fgColor = m_hotForeColor;
                }
                // base.OnPaint is never called, so the standard circle and label are not drawn;
                // clearing fills the whole tab with the state colour.
                e.Graphics.Clear(bgColor);

                // EndEllipsis cuts a name that does not fit with an ellipsis; since the width was
                // measured from the same text and font it normally fits.
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, fgColor, bgColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

                if (Focused == true)
                {
                    // DrawRectangle covers one pixel beyond Width and Height, so shrinking keeps
                    // the right and bottom lines of the dotted outline inside the tab.
                    Rectangle dr = ClientRectangle;
                    dr.Width -= 2;
                    dr.Height -= 1;
                    using (Pen pen = new Pen(Color.White, 1))
                    {
                        pen.DashStyle = DashStyle.Dot;
                        e.Graphics.DrawRectangle(pen, dr);
                    }
                }
            }
            /// <summary>
            /// マウスがコントロール上に入った時の処理 / Event : Mouse Enter
            /// </summary>
            /// <param name="eventargs"></param>
            protected override void OnMouseEnter(EventArgs eventargs)
            {
                // Only records the state; OnPaint reads the flag on the next repaint of this tab.
                m_bHot = true;
                base.OnMouseEnter(eventargs);
            }
            /// <summary>
            /// マウスがコントロールから離れた時の処理 / Event : Mouse Leave
            /// </summary>
            /// <param name="eventargs"></param>
            protected override void OnMouseLeave(EventArgs eventargs)
            {
                m_bHot = false;
                base.OnMouseLeave(eventargs);
            }
            protected override void OnGotFocus(EventArgs e)
            {
                // Repaints at once so the dotted focus outline appears; OnLostFocus does the same
                // to erase it.
                Refresh();
                base.OnGotFocus(e);
            }
            protected override void OnLostFocus(EventArgs e)
            {
                Refresh();
                base.OnLostFocus(e);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Receives this control and the name of the page just shown.
        /// </summary>
        public delegate void PageSelectEventHandler(GameSynthTabControl sender, string pageName);
        /// <summary>
        /// Raised at the end of each PageSelect call, including the one made for the first page
        /// added.
        /// </summary>
        public event PageSelectEventHandler PageSelected;

        /// <summary>
        /// PageSelect removes the previous page's control from this panel before adding the new
        /// one.
        /// </summary>
        GameSynthDoubleBufferedPanel m_pnlContent;
        /// <summary>
        /// Hosts the tab buttons laid out left to right; its back colour follows TabNormalBackColor
        /// so the empty strip past the last tab matches unselected tabs.
        /// </summary>
        GameSynthDoubleBufferedPanel m_pnlTabArea;
        #endregion

        #region フィールド定義部 / Field Definition

        // 各タブをクリックしたときに切り替わるコントロール群格納用
        // ex.) Main -> Control 1, Trance -> Control 2, Bass -> Control 3
        private Dictionary<string, Control> m_tabPageDictionary = new Dictionary<string, Control>();
        // 現在選択しているコントロールの名前
        private string m_selectedPage = string.Empty;
        // タブの高さ
        private const int HEIGHT_TAB_DEFAULT = 20;
        /// <summary>
        /// Read when the constructor sizes the tab strip, when AddTab sizes each new tab, and by
        /// ContentPanelSize.
        /// </summary>
        private int m_tabHeight = HEIGHT_TAB_DEFAULT;

        // 枠の色
        private Color m_frameColor = Color.Black;

        // タブ切り替え用のタブコントロール群
        private List<TabRadioButton> m_tabRadioButtonList = new List<TabRadioButton>();

        // パネルのオフセット
        private const int OFFSET_CONTENT_PANEL_LEFT = 1;
        /// <summary>
        /// Example with Height 100 and tab height 20: the strip covers y 1 to 20, the content panel
        /// starts at 21 with height 78 and ends before y 99, where the bottom frame line is drawn.
        /// </summary>
        private const int OFFSET_TAB_AREA_TOP = 1;

        // タブのBackcolor / Tab's background color
        private Color m_tabNormalBackColor = Color.Gray;  // 通常時 / Normal
        private Color m_tabHotBackColor = Color.LightGray;       // マウスオーバー時 / Mouse Hot
        private Color m_tabCheckedBackColor = Color.DarkGray;    // チェック時 / When checked

        // タブのForecolor / Tab's foreground color
        private Color m_tabNormalForeColor = Color.White;  // 通常時 / Normal
        private Color m_tabHotForeColor = Color.White;       // マウスオーバー時 / Mouse Hot
        private Color m_tabCheckedForeColor = Color.White;    // チェック時 / When checked

        // タブのフォントサイズ / Font size of Tab
        private const int FONTSIZE_TAB_RADIO_BUTTON = 9;

        // 配置するコントロールのオフセット / Position of inner control
        private Point m_innerControlOffset = new Point(0, 0);
        #endregion
        #region プロパティ定義部 / Property Definition
        /// <summary>
        /// タブの高さ / Tab height
        /// </summary>
        public int TabHeight
        {
            // Only stored: the tab strip and existing tabs keep their height, while later AddTab
            // calls and ContentPanelSize use the new value.
            get { return m_tabHeight; }
            set { m_tabHeight = value; }
        }
        /// <summary>
        /// Refresh repaints the frame at once in the new colour.
        /// </summary>
        public Color FrameColor
        {
            get { return m_frameColor; }
            set
            {
                m_frameColor = value;
                Refresh();
            }
        }
        public Size ContentPanelSize
        {
            // One pixel of frame on each side, e.g. a 200x100 control with the default tab height
            // 20 gives 198x78; the constructor sizes both child panels from this.
            get { return new Size(Width - 2, Height - m_tabHeight - 2); }
        }

        #region Tab Colors
        /// <summary>
        /// 背景色(通常時) / Tab's background color(Tab is not pressed)
        /// </summary>
        public Color TabNormalBackColor
        {
            get
            {
                return m_tabNormalBackColor;
            }
            set
            {
                // Unlike the other colour setters this also recolours the tab strip, so its part
                // past the last tab matches unchecked tabs.
                m_tabNormalBackColor = value;
                if (m_pnlTabArea != null)
                {
                    m_pnlTabArea.BackColor = m_tabNormalBackColor;
                }
                foreach (TabRadioButton t in m_tabRadioButtonList)
                {
                    t.NormalBackColor = m_tabNormalBackColor;
                }
            }
        }
        /// <summary>
        /// 背景色(マウスオーバー時) / Tab's background color(Mouse is Hot)
        /// </summary>
        public Color TabHotBackColor
        {
            get
            {
                return m_tabHotBackColor;
            }
            set
            {
                // Pushes the colour to every existing tab; tabs added later copy it in AddTab, so
                // setting colours before or after AddPage gives the same result. The setters below
                // follow the same pattern.
                m_tabHotBackColor = value;
                foreach (TabRadioButton t in m_tabRadioButtonList)
                {
                    t.HotBackColor = m_tabHotBackColor;
                }
            }
        }
        /// <summary>
        /// 背景色(クリック時) / Tab's background color(When checked)
        /// </summary>
        public Color TabCheckedBackColor
        {
            get
            {
                return m_tabCheckedBackColor;
            }
            set
            {
                m_tabCheckedBackColor = value;
                foreach (TabRadioButton t in m_tabRadioButtonList)
                {
                    t.CheckedBackColor = m_tabCheckedBackColor;
                }
            }
        }

        /// <summary>
        /// 文字色(通常時) / Tab's foreground color(Tab is not pressed)
        /// </summary>
        public Color TabNormalForeColor
        {
            get
            {
                return m_tabNormalForeColor;
            }
            set
            {
                m_tabNormalForeColor = value;
                foreach (TabRadioButton t in m_tabRadioButtonList)
                {
                    t.NormalForeColor = m_tabNormalForeColor;
                }
            }
        }
        /// <summary>
        /// 文字色(マウスオーバー時) / Tab's foreground color(Mouse is Hot)
        /// </summary>
        public Color TabHotForeColor
        {
            get
            {
                return m_tabHotForeColor;
            }
            set
            {
                m_tabHotForeColor = value;
                foreach (TabRadioButton t in m_tabRadioButtonList)
                {
                    t.HotForeColor = m_tabHotForeColor;
                }
            }
        }
        /// <summary>
        /// 背景色(クリック時) / Tab's foreground color(When checked)
        /// </summary>
        public Color TabCheckedForeColor
        {
            get
            {
                return m_tabCheckedForeColor;
            }
            set
            {
                m_tabCheckedForeColor = value;
                foreach (TabRadioButton t in m_tabRadioButtonList)
                {
                    t.CheckedForeColor = m_tabCheckedForeColor;
                }
            }
        }
        #endregion
        /// <summary>
        /// 配置するコントロールのオフセット / Position of inner control
        /// </summary>
        public Point InnerControlOffset
        {
            // Applied by PageSelect after centring, so it shifts a page away from the content
            // panel's centre; a page already shown keeps its position until selected again.
            get { return m_innerControlOffset; }
            set { m_innerControlOffset = value; }
        }

        /// <summary>
        /// Empty until the first page is added; only PageSelect changes it.
        /// </summary>
        public string SelectedPage
        {
            get { return m_selectedPage; }
        }

        public List<Control> AllPages
        {
            get
            {
                // ToList builds a new list, so changing it does not change the registered pages;
                // entries are null where AddPage was given a null control.
                return m_tabPageDictionary.Values.ToList();
            }
        }
        #endregion

        #region コンストラクタ定義部 / Constructor Definition
        /// <summary>
        /// コンストラクタ / Constructor
        /// </summary>
        public GameSynthTabControl()
        {
            DoubleBuffered = true;

            m_pnlTabArea = new GameSynthDoubleBufferedPanel();
            m_pnlTabArea.Width = ContentPanelSize.Width;
            m_pnlTabArea.Height = m_tabHeight;
            m_pnlTabArea.Location = new Point(OFFSET_CONTENT_PANEL_LEFT, OFFSET_TAB_AREA_TOP);
            m_pnlTabArea.BackColor = m_tabNormalBackColor;
            // Anchored left, right and top, the strip widens with the control but keeps its
            // height.
            m_pnlTabArea.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.Controls.Add(m_pnlTabArea);

            // The content panel is placed at the strip's Bottom (1 + 20 = 21 with the default
            // height), so the strip must be created and sized first.
            m_pnlContent = new GameSynthDoubleBufferedPanel();
            m_pnlContent.Width = ContentPanelSize.Width;
            m_pnlContent.Height = ContentPanelSize.Height;
            m_pnlContent.Location = new Point(OFFSET_CONTENT_PANEL_LEFT, m_pnlTabArea.Bottom);
            // Takes the control's BackColor at construction; OnBackColorChanged keeps it in step
            // afterwards.
            m_pnlContent.BackColor = BackColor;
            // Anchored on all four sides, the content panel absorbs any resize; a page already
            // shown is not re-centred until it is selected again.
            m_pnlContent.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            this.Controls.Add(m_pnlContent);


            base.OnCreateControl();
        }
        #endregion

        #region オーバーライド / Override

        /// <summary>
        /// Paints only the background and frame; tabs and pages paint themselves as child controls.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);    // 背景をクリアする / Clear the background

            // フレームを描画する / Draw frame
            Rectangle paintrect = this.ClientRectangle;
            // DrawRectangle covers one pixel beyond Width and Height, so shrinking by one keeps
            // the right and bottom frame lines inside the client area.
            paintrect.Width -= 1;
            paintrect.Height -= 1;
            using (Pen penFrame = new Pen(m_frameColor, 1))
            {
                e.Graphics.DrawRectangle(penFrame, paintrect);
            }
        }
        protected override void OnBackColorChanged(EventArgs e)
        {
            // Keeps the area around a centred page the same colour as the control; pages
            // themselves take the new colour only when next added or selected.
            if (m_pnlContent != null)
            {
                m_pnlContent.BackColor = BackColor;
            }

            base.OnBackColorChanged(e);
        }
        #endregion

        #region 内部メソッド / Internal Method
        /// <summary>
        /// ページを追加する際に呼び出す / Call when you want to add the page
        /// </summary>
        /// <param name="pageName">ページ名</param>
        /// <param name="pageContent">ページのコンテンツを表すコントロール</param>
        public void AddPage(string pageName, Control pageContent)
        {
            // 背景色がデフォルト（透明）のままだと白く縁取られてしまうので，
            // コントロールの背景色をこのコントロールのコントロールの背景色に合わせる
            // It is framed by a white line when the backgroudn color is transparent.
            // So, I have to pay the control's background color to settle down.
            if (pageContent != null)
            {
                // Runs even for a name already registered, so the passed control is recoloured
                // though it is not stored.
                pageContent.BackColor = this.BackColor;
            }

            // ページを追加するときにタブページという辞書にキーと値として登録する
            // Register as a dictionary with key and value.
            // A name already added keeps its page and its single tab.
            if (false == m_tabPageDictionary.ContainsKey(pageName))
            {
                // A null control can be stored; PageSelect then adds nothing to the content panel
                // for that name.
                m_tabPageDictionary.Add(pageName, pageContent);

                // タブを追加する
                // Add the tab to switch the page
                AddTab(pageName);
            }

            // もしページが1つも無い場合、追加したページを表示する
            // When there's no page, it display the new page.
            if (m_selectedPage == string.Empty)
            {
                // Only the first page added gets selected here, e.g. after AddPage("Main", a) then
                // AddPage("Bass", b), Main is shown with its tab checked; later pages wait for a
                // click or a PageSelect call.
                PageSelect(pageName);
            }
        }
        /// <summary>
        /// 指定したページを表示する / Display the page you want to display
        /// </summary>
        /// <param name="pageName">対象になるページ名 / Name of the page you want to display</param>
        public void PageSelect(string pageName)
        {
            // The previous page's control comes out first so only the new page remains in the
            // content panel.
            if (m_selectedPage != string.Empty)
            {
                m_pnlContent.Controls.Remove(m_tabPageDictionary[m_selectedPage]);
            }

            // Set before the tab is checked, so the nested call triggered below already sees this
            // name as selected.
            m_selectedPage = pageName;

            // Checking the tab raises its CheckedChanged, whose handler calls PageSelect again
            // with the same name; that inner call finds the tab already checked and goes no
            // deeper. When reached from a click, the tab is already checked and nothing changes
            // here.
            if (m_tabRadioButtonList.Exists(trb => trb.Text == pageName))
            {
                // Single throws if two tabs share this text; AddPage creates a tab only for a name
                // not yet in the dictionary.
                TabRadioButton selectedTab = m_tabRadioButtonList.Single(trb => trb.Text == pageName);
                if (selectedTab.Checked == false)
                {
                    selectedTab.Checked = true;
                }
            }

            // 配置するコントロール群を設定する / Set the contols you want to put.
            Control innerControl = m_tabPageDictionary[m_selectedPage];
            // A name never passed to AddPage makes the lookup above throw KeyNotFoundException; a
            // null page stored by AddPage is skipped here.
            if( innerControl != null )
            {
                // Centres with integer division, e.g. a 100-pixel-wide page in a 298-pixel panel
                // gets Left = 149 - 50 = 99 before the offset; a page larger than the panel gets a
                // negative Left or Top and is clipped on both sides.
                innerControl.Left = (m_pnlContent.Width / 2) - (innerControl.Width / 2);    // 横方向の中央配置 / Align in the center of the horizontal.
                innerControl.Top = (m_pnlContent.Height / 2) - (innerControl.Height / 2);   // 縦方向の中央配置 / Align in the center of the vertical.
                innerControl.Left += m_innerControlOffset.X;
                innerControl.Top += m_innerControlOffset.Y;
                // Recoloured on each selection so the page picks up a BackColor change made since
                // it was last shown.
                innerControl.BackColor = this.BackColor;
                m_pnlContent.Controls.Add(innerControl);
            }

            // イベント呼び出し / Event invoke
            if (PageSelected != null)
            {
                PageSelected(this, m_selectedPage);
            }
        }

        /// <summary>
        /// Tabs go left to right in the order pages were added, each starting at the previous tab's
        /// Right, e.g. tabs 40 and 35 pixels wide sit at x = 0 and x = 40; nothing wraps, so tabs
        /// past the strip's width are not visible.
        /// </summary>
        private void AddTab(string text)
        {
            int stPos = 0;
            // タブを追加する時，ひとつ前のタブのRight属性(終点)が開始点になる
            // Display the Right property of previous tab
            if (m_tabRadioButtonList.Count != 0)
            {
                stPos = m_tabRadioButtonList.Last().Right;
            }


            // The width comes from the tab's own constructor; only height, position, colours and
            // the handler are set here.
            TabRadioButton trb = new TabRadioButton(text);
            trb.Height = m_tabHeight;
            trb.Location = new Point(stPos, 0);

            // Tab's color setting
            trb.NormalBackColor = m_tabNormalBackColor;
            trb.HotBackColor = m_tabHotBackColor;
            trb.CheckedBackColor = m_tabCheckedBackColor;
            trb.NormalForeColor = m_tabNormalForeColor;
            trb.HotForeColor = m_tabHotForeColor;
            trb.CheckedForeColor = m_tabCheckedForeColor;

            // Clicking a tab reaches PageSelect through this handler.
            trb.CheckedChanged += new EventHandler(trb_CheckedChanged);
            m_pnlTabArea.Controls.Add(trb);
            // The list order is the layout order; the next AddTab reads its last entry for the
            // starting position.
            m_tabRadioButtonList.Add(trb);
        }
        #endregion

        #region イベント処理用メソッド / Methods for Event Treatment
        private void trb_CheckedChanged(object sender, EventArgs e)
        {
            TabRadioButton trb = sender as TabRadioButton;
            if (trb != null)
            {
                // Acts only on the tab that became checked; the CheckedChanged raised for the tab
                // being unchecked is ignored.
                if (trb.Checked == true)
                {
                    PageSelect(trb.Text);
                }
            }
        }
        #endregion

    }
}
