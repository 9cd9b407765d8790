/*
 * Provides the collapsible section frame. TitlePanel draws a header image beside an open/collapse
 * checkbox. SectionPanel stacks a title, a main content control and extra controls, lets the user
 * drag its bottom edge to resize, and detaches its contents while collapsed. A checkbox change
 * travels from TitlePanel.CheckedChanged to SectionPanel.title_CheckedChanged, which raises
 * ContentCollaps so the outer panel can restack. SectionSizeConfig records each section's height
 * and collapse state, and keeps the last expanded height while the section is collapsed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Data.Patches;
using GameSynth.Data.Patches.Modular;
using GameSynth.Properties;

namespace GameSynth.Controls
{
    /// <summary>各部の情報を表示・設定するためのパネルクラス</summary>
    public partial class PatchInfoPanel
    {
        #region 内部クラス定義

        /// <summary>
        /// A 23-pixel header that paints its image to the right of the collapse checkbox and passes
        /// the checkbox state on as CheckedChanged. Checked means open.
        /// </summary>
        private class TitlePanel : Panel
        {
            public delegate void CheckedChangedEventHandler(TitlePanel sender, bool check);
            public event CheckedChangedEventHandler CheckedChanged;

            private GameSynthCheckBox m_checkBox = null;

            public override string Text
            {
                get
                {
                    return base.Text;
                }
                set
                {
                    // The Text, ForeColor and BackColor setters repaint at once, although OnPaint
                    // itself draws only BackColor and the image.
                    base.Text = value;
                    Refresh();
                }
            }

            public override Color ForeColor
            {
                get
                {
                    return base.ForeColor;
                }
                set
                {
                    base.ForeColor = value;
                    Refresh();
                }
            }

            public override Color BackColor
            {
                get
                {
                    return base.BackColor;
                }
                set
                {
                    base.BackColor = value;
                    Refresh();
                }
            }

            public TitlePanel(Image image)
            {
                BackgroundImage = image;

                DoubleBuffered = true;
                // FixedHeight stops layout from stretching the header vertically, so it stays at
                // HEIGHT_TITLE_PANEL.
                SetStyle(ControlStyles.FixedHeight, true);
                SetStyle(ControlStyles.ResizeRedraw, true);

                Height = HEIGHT_TITLE_PANEL;

                BackColor = Color.FromArgb(44, 49, 53);

                SetUpCheckBox();

                Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            }

            /// <summary>描画イベント</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(BackColor);
                // The image is drawn at x = 23 (HEIGHT_TITLE_PANEL), leaving a square on the left
                // for the checkbox, at its own width and height.
                e.Graphics.DrawImage(BackgroundImage, HEIGHT_TITLE_PANEL, 0, BackgroundImage.Width, BackgroundImage.Height);
            }

            /// <summary>コラプス状態設定</summary>
            /// <param name="state">設定する状態</param>
            public void SetCollapsState(bool state)
            {
                m_checkBox.Checked = state;
            }

            /// <summary>コラプス状態変更イベント購読解除</summary>
            public void UnsubscribeCheckedChanged()
            {
                // Removes every subscriber. ClearControlsFromMasterPanel calls this so a title
                // reused for a new SectionPanel no longer toggles the disposed section it belonged
                // to.
                if (CheckedChanged != null)
                {
                    foreach (Delegate d in CheckedChanged.GetInvocationList())
                    {
                        CheckedChanged -= d as CheckedChangedEventHandler;
                    }
                }
            }

            /// <summary>チェックボックスを設定する</summary>
            private void SetUpCheckBox()
            {
                m_checkBox = new GameSynthCheckBox();
                m_checkBox.Location = new Point(0, 0);
                m_checkBox.Size = Resources.GSPIP_Collapse_Hot.Size;
                m_checkBox.BackColor = Color.FromArgb(44, 49, 53);
                m_checkBox.ForeUncheckedHot = Resources.GSPIP_Collapse_Hot;
                m_checkBox.ForeUncheckedNormal = Resources.GSPIP_Collapse_Normal;
                m_checkBox.ForeUncheckedPressed = Resources.GSPIP_Collapse_Hot;
                m_checkBox.ForeCheckedHot = Resources.GSPIP_Open_Hot;
                m_checkBox.ForeCheckedNormal = Resources.GSPIP_Open_Normal;
                m_checkBox.ForeCheckedPressed = Resources.GSPIP_Open_Hot;
                m_checkBox.ForeDisabled = Resources.GSPIP_Collapse_Normal;
                // Starts checked, which means open. GetSectionPanel sets it open again before each
                // reuse.
                m_checkBox.Checked = true;

                m_checkBox.CheckedChanged += m_checkBox_CheckedChanged;

                Controls.Add(m_checkBox);
            }

            /// <summary>チェックボックス状態変更イベント処理</summary>
            /// <param name="sender">チェック</param>
            /// <param name="e"></param>
            private void m_checkBox_CheckedChanged(object sender, EventArgs e)
            {
                if (CheckedChanged != null)
                {
                    CheckedChanged(this, m_checkBox.Checked);
                }
            }
        }

        /// <summary>
        /// Container for one section: the title at the top, the main content below it, extra
        /// controls stacked after that, and a 4-pixel resize grip at the bottom when resizing is
        /// allowed.
        /// </summary>
        private class SectionPanel : Panel
        {
            #region 定数定義
            /// <summary>リサイズ用の下部余白</summary>
            private const int BOTTOM_MARGIN = 4;
            #endregion

            #region 内部クラス定義
            public delegate void SectionPanelEventHandler(SectionPanel sender);
            /// <summary>コラプス状態やサイズの変更イベント</summary>
            public event SectionPanelEventHandler ContentCollaps;
            #endregion

            #region 内部クラスのメンバ変数

            /// <summary>次のコンテンツを配置する高さ</summary>
            private int m_nextTop;

            /// <summary>内容物</summary>
            private List<Control> m_contentList;

            /// <summary>題名</summary>
            private TitlePanel m_pnlTitle;

            /// <summary>折りたたんで表示されている</summary>
            public bool IsCollapsed { get; private set; }

            /// <summary>メインコンテンツ</summary>
            private Control m_mainContent;

            #region マウス制御

            /// <summary>直前のマウス Y 座標</summary>
            private int m_posPrevMouseY;

            /// <summary>リサイズ可能かどうか</summary>
            private bool m_bCanResize;

            #endregion

            #region セクションパネルの容量制御

            /// <summary>セクションパネルの最小容量</summary>
            private Size m_sizeMinimum = Size.Empty;

            /// <summary>折りたたみ前の容量</summary>
            private Size m_sizeTemp = Size.Empty;

            #endregion

            #endregion

            #region 内部クラスのコンストラクタ

            /// <summary>パネルを作る</summary>
            /// <param name="width">パネルの幅</param>
            /// <param name="titlePanel">タイトルパネル</param>
            /// <param name="content">内容物</param>
            /// <param name="canResize">リサイズ可能かどうか</param>
            public SectionPanel(int width, TitlePanel titlePanel, Control content, bool canResize)
            {
                // Height starts at 0 and grows as SetupTitlePanel and AddExtraControl place the
                // contents.
                Size = new Size(width, 0);
                DoubleBuffered = true;
                m_contentList = new List<Control>();

                // 見出し部と内容部を生成
                SetupTitlePanel(width, titlePanel, content);

                // リサイズ可能状態をセット
                m_bCanResize = canResize;
            }

            #endregion

            #region 内部クラスのメソッドオーバーライド

            /// <summary>オーバーライドされたメソッド(マウス進入、リサイズカーソル設定)</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnMouseEnter(EventArgs e)
            {
                if (m_bCanResize)
                {
                    // The split cursor belongs to the section surface. The section gets mouse
                    // events only where no child covers it, such as the bottom grip and any gaps.
                    this.Cursor = Cursors.HSplit;
                }
                base.OnMouseEnter(e);
            }

            /// <summary>オーバーライドされたメソッド(マウス離脱、リサイズカーソル解除)</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnMouseLeave(EventArgs e)
            {
                if (m_bCanResize)
                {
                    this.Cursor = Cursors.Default;
                }
                base.OnMouseLeave(e);
            }

            /// <summary>オーバーライドされたメソッド(マウスダウンイベント)</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (m_bCanResize)
                {
                    if (this.Cursor == Cursors.HSplit && e.Button == MouseButtons.Left)
                    {
                        // Records where the press happened, as the reference point for the drag in
                        // OnMouseMove.
                        m_posPrevMouseY = e.Y;
                    }
                }
                base.OnMouseDown(e);
            }

            /// <summary>オーバーライドされたメソッド(マウス移動イベント)</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (m_bCanResize)
                {
                    // 無効なユーティリティパネル上ではリサイズカーソルを解除する
                    if (this.Cursor == Cursors.HSplit)
                    {
                        // Drops back to the default cursor over a disabled utility strip, so no
                        // drag can start there. Once dropped, the cursor stays default until the
                        // pointer enters the section again.
                        foreach (Control ctrl in this.Controls)
                        {
                            if (ctrl is ListingPanelUtilityPanel && !ctrl.Enabled)
                            {
                                if (ctrl.Bounds.Contains(e.Location))
                                {
                                    this.Cursor = Cursors.Default;
                                    break;
                                }
                            }
                        }
                    }

                    // リサイズカーソルでマウス左ボタンが押下されたか？
                    if (this.Cursor == Cursors.HSplit && e.Button == MouseButtons.Left)
                    {
                        // カーソルを動かした量だけ、現在のセクションパネルの縦幅を変更する。
                        int candidateHeight = Height - (m_posPrevMouseY - e.Y);
                        // Height follows the drag but never goes below m_sizeMinimum. With height
                        // 200, a press at Y=196 and a drag to Y=180, the new height is 200 - 16 =
                        // 184.
                        Height = Math.Max(candidateHeight, m_sizeMinimum.Height);

                        // The next step is measured from the current Y, which is not allowed to go
                        // below the minimum height.
                        m_posPrevMouseY = Math.Max(e.Y, m_sizeMinimum.Height);

                        // セクションパネルのリサイズイベントを起こす
                        if (ContentCollaps != null)
                        {
                            // Each drag step raises ContentCollaps, so the outer panel moves the
                            // sections below and stores the new height.
                            ContentCollaps(this);
                        }
                    }
                }
                base.OnMouseMove(e);
            }

            /// <summary>オーバーライドされたメソッド(描画)</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnPaint(PaintEventArgs e)
            {
                if (m_bCanResize)
                {
                    // The grip is the bottom 4 pixels, painted at 75% of each BackColor channel,
                    // so (40,40,40) becomes (30,30,30).
                    const float MARGIN_DISP_RATE = 0.75f;
                    Rectangle bottomArea = ClientRectangle;
                    bottomArea.Y = this.Height - BOTTOM_MARGIN;
                    bottomArea.Height = BOTTOM_MARGIN;

                    int red = (int)(this.BackColor.R * MARGIN_DISP_RATE);
                    int green = (int)(this.BackColor.G * MARGIN_DISP_RATE);
                    int blue = (int)(this.BackColor.B * MARGIN_DISP_RATE);
                    using (SolidBrush itemBrush = new SolidBrush(Color.FromArgb(red, green, blue)))
                    {
                        e.Graphics.FillRectangle(itemBrush, bottomArea);
                    }
                }

                base.OnPaint(e);
            }

            #endregion

            #region 内部クラスのメソッド

            /// <summary>パネルの追加コンテンツを設定する</summary>
            /// <param name="control"></param>
            public void AddExtraControl(Control control)
            {
                // Places the control at m_nextTop, one pixel narrower than the title, and extends
                // the section down to the control's bottom. Later calls stack below it.
                if (control != null)
                {
                    control.Width = m_pnlTitle.Width - 1;
                    control.Location = new Point(0, m_nextTop);
                    control.Margin = new Padding(0);
                    control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    Height = control.Bottom;
                    this.Controls.Add(control);
                    m_nextTop = control.Bottom;

                    m_contentList.Add(control);
                }
            }

            /// <summary>初期化後処理</summary>
            public void EndSetup(Action<string, int> actAddNewSectionSizeConfig)
            {
                // Adds the 4-pixel grip, then sets the minimum height to the built height capped
                // at 150. A section built 90 high becomes 94 and cannot shrink below that. One
                // built 300 high can shrink to 150.
                Height += BOTTOM_MARGIN;

                m_sizeMinimum = new Size(Width, Math.Min(150, Height));

                // The main content now stretches with the section, while the extra controls follow
                // its bottom edge. Dragging therefore resizes the list and moves the slider and
                // buttons down.
                foreach (Control ctrl in m_contentList)
                {
                    if (ctrl == m_mainContent)
                    {
                        ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                    }
                    else
                    {
                        ctrl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                    }
                }

                // セクションパネルの容量設定を登録
                actAddNewSectionSizeConfig(Name, Height);
            }

            /// <summary>Colapsed状態の管理設定を行う</summary>
            /// <param name="isCollaps"></param>
            public void SetCollapsState(bool isCollaps)
            {
                // Called by ApplySectionSizeConfigs. Unchecking the title collapses the section
                // through title_CheckedChanged.
                m_pnlTitle.SetCollapsState(isCollaps);
            }

            /// <summary>タイトルパネルを作る</summary>
            /// <param name="width">セクションパネルの幅</param>
            /// <param name="titlePanel">タイトルパネル</param>
            /// <param name="content">オブジェクト</param>
            private void SetupTitlePanel(int width, TitlePanel titlePanel, Control content)
            {
                // The title is reused across patches. UnsubscribeCheckedChanged removes this
                // subscription again before the section is disposed.
                m_pnlTitle = titlePanel;
                m_pnlTitle.Width = width;
                m_pnlTitle.CheckedChanged += title_CheckedChanged;
                Controls.Add(m_pnlTitle);

                if (content != null)
                {
                    // The content starts right below the 23-pixel title. m_nextTop marks where
                    // AddExtraControl continues.
                    content.Width = m_pnlTitle.Width - 1;
                    content.Location = new Point(0, m_pnlTitle.Height);
                    content.Margin = new Padding(0);
                    content.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    Height = content.Bottom;
                    this.Controls.Add(content);
                    m_nextTop = content.Bottom;

                    m_contentList.Add(content);
                    m_mainContent = content;
                }
            }

            #endregion

            #region 内部クラスのイベント処理

            /// <summary>コンテンツ表示をコラプスさせる</summary>
            /// <param name="sender">送信元オブジェクト(TitlePanel)</param>
            /// <param name="check">チェックあり/なし</param>
            private void title_CheckedChanged(TitlePanel sender, bool check)
            {
                if (check)
                {
                    // Expanding restores the size saved at collapse. m_sizeTemp is Size.Empty
                    // until the section has been collapsed once.
                    Size = m_sizeTemp;

                    // 取り外していたコントロールを元通りに戻す
                    m_contentList.ForEach((c) => this.Controls.Add(c));
                }
                else
                {
                    // Saves the full size, then detaches every content control, which leaves their
                    // Parent null, and shrinks to the title height.
                    m_sizeTemp = this.Size;

                    // 内容物のコントロールを取り外す
                    m_contentList.ForEach((c) => this.Controls.Remove(c));

                    Height = m_pnlTitle.Height;
                }

                IsCollapsed = !check;

                // 変更イベントをファイアする
                if (ContentCollaps != null)
                {
                    ContentCollaps(this);
                }
            }
            #endregion
        }

        #endregion

        /// <summary>セクションサイズ設定情報クラス</summary>
        private class SectionSizeConfig
        {
            /// <summary>サイズ取得/設定</summary>
            public int Height { get; set; }

            /// <summary>コラプス状態取得/設定</summary>
            public bool IsCollapsed { get; set; }

            public SectionSizeConfig(bool isCollapsed, int height)
            {
                IsCollapsed = isCollapsed;
                Height = height;
            }

            /// <summary>
            /// While collapsed, the stored height is kept, so the section reopens at its last
            /// expanded height the next time the configuration is applied.
            /// </summary>
            public void UpdateValues(bool isCollapsed, int height)
            {
                IsCollapsed = isCollapsed;
                if (!isCollapsed)
                {
                    Height = height;
                }
            }

            public override string ToString()
            {
                // Text form, for example "IsCollapsed: False - Height: 150".
                return "IsCollapsed: " + IsCollapsed + " - Height: " + Height;
            }
        }
    }
}
