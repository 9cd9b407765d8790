/*
 * Defines the helper controls placed inside the sections: a description panel that sizes itself to
 * its measured name and text, a horizontal slider that maps a 0–1 inner value onto a settable
 * range, and a row of image buttons that turns clicks into named events. The slider keeps its
 * track and thumb rectangles in step with its width and heights through UpdateSlideArea. Every
 * InnerValue assignment is clamped, reported through ValueChanged and repainted. Utility buttons
 * are found by Name when their enabled state is switched, so the names set here are what the outer
 * panel's target arrays must match. Also declares the ItemKind enum and a PatchData struct.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Properties;

namespace GameSynth.Controls
{
    /// <summary>各部の情報を表示・設定するためのパネルクラス</summary>
    public partial class PatchInfoPanel
    {
        #region 内部クラス定義

        /// <summary>パッチの説明文</summary>
        private class PatchDescPanel : Panel
        {
            #region 内部クラスのメンバ定義
            /// <summary>
            /// button_Click raises this after ControllerConfigurationForm closes with OK.
            /// SetupPatchDescSection subscribes pnl_ControllerConfigurationChanged to it.
            /// </summary>
            public event ControllerConfigurationForm.ConfigurationChangeEventHandler ControllerConfigurationChanged;
            #endregion

            #region 内部クラスのメンバ変数
            /// <summary>パッチ名</summary>
            private string m_patchName = string.Empty;

            private string m_patchDesc = string.Empty;

            /// <summary>
            /// SetHeight computes both rectangles from measured text in the constructor. After
            /// that, OnSizeChanged only stretches their widths.
            /// </summary>
            private Rectangle m_patchNameRect = Rectangle.Empty;
            private Rectangle m_patchDescRect = Rectangle.Empty;

            #endregion

            /// <summary>
            /// Measures and sizes itself at once, so Height is already final when
            /// SetupPatchDescSection wraps it in a SectionPanel.
            /// </summary>
            public PatchDescPanel(string patchName, string patchDesc)
            {
                m_patchName = patchName;
                m_patchDesc = patchDesc;

                SetHeight();

                DoubleBuffered = true;
                SetStyle(ControlStyles.ResizeRedraw, true);
            }

            /// <summary>描画イベント</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnPaint(PaintEventArgs e)
            {
                // Paints the name on a filled, outlined strip and the description below it on
                // BackColor. Both texts are right-aligned and word-wrapped inside their
                // rectangles.
                e.Graphics.Clear(this.BackColor);

                using (SolidBrush brush = new SolidBrush(COLOR_PATCH_NAME_BACK))
                {
                    e.Graphics.FillRectangle(brush, m_patchNameRect);
                }
                using (Pen pen = new Pen(Color.Black))
                {
                    // Width and height minus one keep the outline's right and bottom edges inside
                    // the strip, since DrawRectangle covers one pixel more than the given size.
                    e.Graphics.DrawRectangle(pen, m_patchNameRect.X, m_patchNameRect.Y, m_patchNameRect.Width - 1, m_patchNameRect.Height - 1);
                }

                // These flags match the ones in SetHeight, so the drawn text wraps the same way as
                // the measured text.
                TextFormatFlags flg = TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
                using (Font font = new Font("Calibri", FONT_SIZE_PATCH_DESCRIPTION))
                {
                    TextRenderer.DrawText(e.Graphics, m_patchName, font, m_patchNameRect, ForeColor, COLOR_PATCH_NAME_BACK, flg);
                    TextRenderer.DrawText(e.Graphics, m_patchDesc, font, m_patchDescRect, ForeColor, BackColor, flg);
                }

            }

            /// <summary>サイズ変更時</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnSizeChanged(EventArgs e)
            {
                // Keeps both text rectangles as wide as the panel when the section stretches it.
                // Their heights stay as measured.
                m_patchNameRect.Width = this.Width;
                m_patchDescRect.Width = this.Width;
                base.OnSizeChanged(e);
            }

            /// <summary>必要な高さの再設定</summary>
            private void SetHeight()
            {
                TextFormatFlags flg = TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
                using (Font font = new Font("Calibri", FONT_SIZE_PATCH_DESCRIPTION))
                {
                    // Measuring against a proposed Size(Width, 0) lets WordBreak wrap at the
                    // current width and report the wrapped height.
                    m_patchNameRect.Size = TextRenderer.MeasureText(m_patchName, font, new Size(Width, 0), flg);
                    m_patchDescRect.Size = TextRenderer.MeasureText(m_patchDesc, font, new Size(Width, 0), flg);
                }
                m_patchNameRect.Width = Width;
                m_patchDescRect.Width = Width;
                // Adds 2 pixels of padding to the name strip.
                m_patchNameRect.Height += 2;
                m_patchNameRect.Location = new Point(0, 0);
                // The description starts 3 pixels below the name strip, and the panel ends 3
                // pixels below the description. A 16-pixel name (18 with padding) and a 30-pixel
                // description give tops of 0 and 21 and a height of 54.
                m_patchDescRect.Location = new Point(0, m_patchNameRect.Bottom + 3);

                Height = m_patchDescRect.Bottom + 3;
            }

            /// <summary>専用コントローラーボタンを追加する</summary>
            private void AddButton()
            {
                // Builds a controller button pinned to the top right, just under the description,
                // and grows the panel by the button height plus 6 so it fits.
                GameSynthButton btn = new GameSynthButton();

                btn.Kind = GameSynthButton.ButtonKind.UserSetting;
                btn.ForeDisabledImage = Resources.GSBTN_Controllers_Disabled;
                btn.ForeHotImage = Resources.GSBTN_Controllers_Hot;
                btn.ForeNomalImage = Resources.GSBTN_Controllers_Normal;
                btn.ForePressedImage = Resources.GSBTN_Controllers_Pressed;
                btn.Size = Resources.GSBTN_Controllers_Pressed.Size;
                btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                // X keeps a 3-pixel right margin. Y sits 3 pixels below the description text.
                btn.Location = new System.Drawing.Point(Width - btn.Width - 3, m_patchDescRect.Bottom + 3);
                btn.Click += new EventHandler(button_Click);
                Height += (btn.Height + 6);
                Controls.Add(btn);
            }

            /// <summary>専用コントローラーボタンをクリックした際に、コントローラー設定ダイアログを表示する</summary>
            /// <param name="sender">送信元オブジェクト</param>
            /// <param name="e">イベント引数</param>
            private void button_Click(object sender, EventArgs e)
            {
                // The dialog is disposed when the using block ends, after any listener has read it
                // through the event argument.
                using (ControllerConfigurationForm frm = new ControllerConfigurationForm())
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        if (ControllerConfigurationChanged != null)
                        {
                            ControllerConfigurationChanged(frm);
                        }
                    }
                }
            }
        }

        /// <summary>メタパラメータスライダー</summary>
        private class MetaParameterSlider : Panel
        {
            #region 定数定義
            /// <summary>初期化用定数</summary>
            private const int INITIAL_THUMB_WIDTH = 20;
            private const int INITIAL_THUMB_HEIGHT = 20;
            private const int INITIAL_SLIDABLE_AREA_HEIGHT = 6;
            #endregion

            #region 内部クラス
            /// <summary>
            /// Holds a minimum and maximum and caches Range = Maximum - Minimum, recomputed
            /// whenever either bound is set. Setting 2 and then 10 gives Range 8.
            /// </summary>
            public class ValueRange
            {
                private float m_minimum = 0.0f;
                public float Minimum
                {
                    get
                    {
                        return m_minimum;
                    }

                    set
                    {
                        m_minimum = value;
                        m_range = m_maximum - m_minimum;
                    }
                }

                private float m_maximum = 0.0f;
                public float Maximum
                {
                    get
                    {
                        return m_maximum;
                    }

                    set
                    {
                        m_maximum = value;
                        m_range = m_maximum - m_minimum;
                    }
                }

                private float m_range = 0.0f;
                public float Range
                {
                    get
                    {
                        return m_range;
                    }
                }
            }
            #endregion

            #region 内部クラスのメンバ定義
            public delegate void MetaParameterSriderValueChangedEventHandler(MetaParameterSlider sender, float value);
            /// <summary>
            /// Raised from the InnerValue setter with GetValue(), the value mapped into the current
            /// range, not the raw 0–1 position.
            /// </summary>
            public event MetaParameterSriderValueChangedEventHandler ValueChanged;
            #endregion

            #region 内部クラスのメンバ変数

            /// <summary>0.0～1.0の値。変更されたら新しい値に応じて表示を更新</summary>
            private float m_innerValue = 0.0f;
            public float InnerValue
            {
                get
                {
                    return m_innerValue;
                }

                set
                {
                    // Clamping happens before the event, so listeners get a value inside the
                    // range: assigning 1.3 stores 1.0 and reports Maximum. The event fires on
                    // every assignment, even when the stored value does not change.
                    m_innerValue = value;
                    CheckValueLimit(ref m_innerValue);
                    CallValueChanged();
                    Refresh();
                }
            }

            #region レイアウト

            /// <summary>たたき棒の幅</summary>
            private int m_thumbWidth;
            public int ThumbWidth
            {
                get
                {
                    return m_thumbWidth;
                }

                set
                {
                    // The thumb width shortens the track. The track spans Width minus this value
                    // and starts half a thumb in, so the thumb centre can reach both ends.
                    m_thumbWidth = value;
                    UpdateSlideArea();
                }
            }

            /// <summary>たたき棒の高さ</summary>
            private int m_thumbHeight;
            public int ThumbHeight
            {
                get
                {
                    return m_thumbHeight;
                }

                set
                {
                    // Changing either height sets Height to the larger of the two through
                    // SetHeight.
                    m_thumbHeight = value;
                    SetHeight();
                }
            }

            /// <summary>スライド領域の高さ</summary>
            /// <remarks>たたき棒の方が高い場合もあるので注意</remarks>
            private int m_slidableAreaHeight;
            public int SlidableAreaHeight
            {
                get
                {
                    return m_slidableAreaHeight;
                }

                set
                {
                    m_slidableAreaHeight = value;
                    SetHeight();
                }
            }

            /// <summary>スライド領域</summary>
            private Rectangle m_slidableArea = Rectangle.Empty;

            #endregion

            #region 色

            /// <summary>スライド領域の背景色</summary>
            private Color m_slidableAreaBackColor = Color.FromArgb(14, 14, 27);
            public Color SlidableAreaBackColor
            {
                get
                {
                    return m_slidableAreaBackColor;
                }
                set
                {
                    // No repaint here. The new colour shows on the next paint.
                    m_slidableAreaBackColor = value;
                }
            }

            /// <summary>値表示領域(スライド領域が埋められていく部分)の背景色</summary>
            private Color m_valueAreaColor = Color.FromArgb(87, 87, 96);
            public Color ValueAreaColor
            {
                get
                {
                    return m_valueAreaColor;
                }
                set
                {
                    m_valueAreaColor = value;
                }
            }

            /// <summary>たたき棒の画像</summary>
            private Image m_thumbImage;
            public Image ThumbImage
            {
                get
                {
                    return m_thumbImage;
                }
                set
                {
                    // Assigning an image adopts its size, which resizes the track and the control.
                    // A null image keeps the current thumb size, and DrawThumb then draws a filled
                    // rectangle instead.
                    m_thumbImage = value;
                    if (m_thumbImage != null)
                    {
                        ThumbWidth = m_thumbImage.Width;
                        ThumbHeight = m_thumbImage.Height;
                    }
                }
            }

            /// <summary>無効時のたたき棒の画像</summary>
            private Image m_imgThumbDisabled;

            /// <summary>たたき棒の背景色</summary>
            private Color m_thumbColor = Color.Black;
            public Color ThumbColor
            {
                get
                {
                    return m_thumbColor;
                }
                set
                {
                    m_thumbColor = value;
                }
            }

            #endregion

            #region 入力

            /// <summary>たたき棒の描画領域</summary>
            private System.Drawing.Rectangle m_thumbArea = System.Drawing.Rectangle.Empty;

            /// <summary>スライダーの値域</summary>
            private ValueRange m_valueRange = new ValueRange();

            /// <summary>方向キーによる値を変化させるための量</summary>
            private float m_smallIncrementalValue = 0.1f;
            public float SmallIncrementalValue
            {
                get
                {
                    return m_smallIncrementalValue;
                }
                set
                {
                    m_smallIncrementalValue = value;
                    // Step sizes are clamped to 0–1 like InnerValue, since they are added to that
                    // inner value. A step of 0.1 moves the thumb a tenth of its travel.
                    CheckValueLimit(ref m_smallIncrementalValue);
                }
            }

            /// <summary>Page Up, Page Downなどで使われる値を変化させる大きさの量</summary>
            private float m_largeIncrementalValue = 0.5f;
            public float LargeIncrementalValue
            {
                get
                {
                    return m_largeIncrementalValue;
                }
                set
                {
                    m_largeIncrementalValue = value;
                    CheckValueLimit(ref m_largeIncrementalValue);
                }
            }

            /// <summary>バー部分に対して操作が効くかどうか</summary>
            private bool m_bCanChangeValue = true;
            public bool CanChangeValue
            {
                get
                {
                    return m_bCanChangeValue;
                }
                set
                {
                    // When false, OnPaint skips the thumb and mouse and key input are ignored.
                    // AddMetaParameterSlider and pnlList_ItemRemoved turn it off when there are no
                    // meta parameters.
                    m_bCanChangeValue = value;
                    Refresh();
                }
            }

            /// <summary>たたき棒に対して操作が効くかどうか</summary>
            private bool m_bPseudoEnabled = true;
            public bool PseudoEnabled
            {
                get
                {
                    return m_bPseudoEnabled;
                }
                set
                {
                    // When false, input is ignored but the thumb is still drawn, with the disabled
                    // image. Without an image, no thumb is drawn.
                    m_bPseudoEnabled = value;
                    Refresh();
                }
            }

            #endregion

            #endregion

            public MetaParameterSlider()
            {
                // The setters run in order. ThumbWidth lays out the track, and ThumbHeight and
                // SlidableAreaHeight each set Height to the larger of the two, which is 20 here.
                ThumbWidth = INITIAL_THUMB_WIDTH;
                ThumbHeight = INITIAL_THUMB_HEIGHT;
                SlidableAreaHeight = INITIAL_SLIDABLE_AREA_HEIGHT;
                DoubleBuffered = true;
                // Selectable lets the slider take focus, so OnPreviewKeyDown receives the arrow
                // and paging keys.
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
                CanChangeValue = true;
            }

            protected override void OnCreateControl()
            {
                // Assigning the image here replaces the thumb size with the image's own size. This
                // includes the ThumbHeight of 20 set by AddMetaParameterSlider, once the control
                // is created. The disabled variant is a copy translated to (190,190,190).
                ThumbImage = Properties.Resources.GSRRS_Knob_Random_Disabled;
                m_imgThumbDisabled = GUIUtils.CreateColorTranslatedImage(ThumbImage, Color.FromArgb(190, 190, 190));
                base.OnCreateControl();
            }

            /// <summary>描画イベント</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                e.Graphics.Clear(BackColor);

                // Drawn in layers: the track, the filled value part, the track outline, then the
                // thumb on top.
                DrawSlidableArea(e.Graphics);
                DrawValueArea(e.Graphics);
                DrawSlidableAreaFrame(e.Graphics);
                if (m_bCanChangeValue)
                {
                    DrawThumb(e.Graphics);
                }
            }

            /// <summary>サイズ変更時</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnSizeChanged(EventArgs e)
            {
                // Height is forced back to the taller of thumb and track, so any other height set
                // from outside is overridden on resize.
                Height = Math.Max(m_thumbHeight, m_slidableAreaHeight);

                UpdateSlideArea();

                Refresh();

                base.OnSizeChanged(e);
            }

            /// <summary>マウス移動</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (m_bCanChangeValue && m_bPseudoEnabled)
                {
                    // Moving with the left button held and clicking both set the value from the
                    // cursor X, so dragging works anywhere on the control and not only on the
                    // thumb.
                    ValueChange(e.Button, e.Location);
                }

                base.OnMouseMove(e);
            }

            /// <summary>マウスクリック</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnMouseClick(MouseEventArgs e)
            {
                if (m_bCanChangeValue && m_bPseudoEnabled)
                {
                    ValueChange(e.Button, e.Location);
                }

                base.OnMouseClick(e);
            }

            /// <summary>フォーカスを得た時</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnGotFocus(EventArgs e)
            {
                Refresh();
                base.OnGotFocus(e);
            }

            /// <summary>フォーカスを失った時</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnLostFocus(EventArgs e)
            {
                Refresh();
                base.OnLostFocus(e);
            }

            /// <summary>キー入力による値の変更</summary>
            /// <param name="e">イベント引数</param>
            protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
            {
                // Arrow keys step by SmallIncrementalValue, the Page keys by
                // LargeIncrementalValue, and Home and End jump to 0 and 1. Setting IsInputKey
                // makes the control handle the arrows as input instead of leaving them to focus
                // navigation.
                if (m_bCanChangeValue && m_bPseudoEnabled)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Left:
                            InnerValue -= m_smallIncrementalValue;
                            e.IsInputKey = true;
                            break;

                        case Keys.Right:
                            InnerValue += m_smallIncrementalValue;
                            e.IsInputKey = true;
                            break;

                        case Keys.Home:
                            InnerValue = 0.0f;
                            e.IsInputKey = true;
                            break;

                        case Keys.End:
                            InnerValue = 1.0f;
                            e.IsInputKey = true;
                            break;

                        // PageUp raises the value and PageDown lowers it. With the default step of
                        // 0.5, two presses cover the whole range.
                        case Keys.PageUp:
                            InnerValue += m_largeIncrementalValue;
                            e.IsInputKey = true;
                            break;

                        case Keys.PageDown:
                            InnerValue -= m_largeIncrementalValue;
                            e.IsInputKey = true;
                            break;
                    }

                }

                base.OnPreviewKeyDown(e);
            }

            /// <summary>現在の進捗具合から変域に対応する現在値を計算して返す</summary>
            /// <returns><see cref="m_valueRange"/> に応じた値を返す</returns>
            public float GetValue()
            {
                // Maps the 0–1 position into the range. With range 2..10 and an inner value of
                // 0.25, this gives 8 × 0.25 + 2 = 4.
                return m_valueRange.Range * m_innerValue + m_valueRange.Minimum;
            }

            /// <summary>たたき棒に対して設定する変域を設定する</summary>
            /// <param name="min"></param>
            /// <param name="max"></param>
            public void SetRange(float min, float max)
            {
                // Setting the bounds neither moves the inner value nor raises ValueChanged. The
                // new range shows only on the next GetValue.
                m_valueRange.Minimum = min;
                m_valueRange.Maximum = max;
            }

            /// <summary>たたき棒へ設定されている変域を取得する</summary>
            /// <returns></returns>
            public ValueRange GetRange()
            {
                return m_valueRange;
            }

            /// <summary>たたき棒の現在値を変更する</summary>
            /// <param name="value">変域内の値</param>
            public void SetValue(float value)
            {
                // Inverse of GetValue: the value 4 in range 2..10 gives (4-2)/8 = 0.25. The result
                // is clamped and raises ValueChanged like any InnerValue assignment.
                InnerValue = (value - m_valueRange.Minimum) / m_valueRange.Range;
            }

            /// <summary>変更値を0～最大値の範囲に押し込む</summary>
            /// <param name="value">範囲外の場合に書き換えられる値</param>
            /// <param name="maximum">最大値</param>
            private void CheckValueLimit(ref float value, float maximum = 1.0f)
            {
                // Clamps in place to 0..maximum. Every caller here uses the default maximum of 1.
                if (value < 0)
                {
                    value = 0;
                }

                if (value > maximum)
                {
                    value = maximum;
                }
            }

            /// <summary>値変更イベントの実行処理部分</summary>
            private void CallValueChanged()
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, GetValue());
                }
            }

            /// <summary>スライド領域を更新する</summary>
            private void UpdateSlideArea()
            {
                // The track is Width minus the thumb width, shifted half a thumb to the right and
                // centred vertically. Width 280 with a 20-pixel thumb gives a 260-wide track
                // starting at x=10.
                m_slidableArea.Width = this.Width - m_thumbWidth;
                m_slidableArea.Height = m_slidableAreaHeight;
                m_slidableArea.X = m_thumbWidth / 2;
                if (this.Height == m_slidableAreaHeight)
                {
                    m_slidableArea.Y = 0;
                }
                else
                {
                    // Uses integer halves: Height 20 and a 6-pixel track give Y = 10 - 3 = 7.
                    m_slidableArea.Y = this.Height / 2 - m_slidableAreaHeight / 2;
                }

                // m_thumbArea.Width is the thumb's travel. Its left edge moves from 0 to Width
                // minus the thumb width.
                m_thumbArea.Width = this.Width - m_thumbWidth;
                m_thumbArea.Height = m_thumbHeight;
                m_thumbArea.X = 0;
                if (this.Height == m_thumbHeight)
                {
                    m_thumbArea.Y = 0;
                }
                else
                {
                    m_thumbArea.Y = this.Height / 2 - m_thumbHeight / 2;
                }
                Refresh();
            }

            /// <summary>領域の高さを設定する</summary>
            private void SetHeight()
            {
                Height = Math.Max(m_thumbHeight, m_slidableAreaHeight);
                UpdateSlideArea();
                Refresh();
            }

            /// <summary>マウス入力に応じてたたき棒の値を変更する</summary>
            /// <param name="mouseButtons">押されているマウスボタン</param>
            /// <param name="mousePos">マウスの座標</param>
            private void ValueChange(MouseButtons mouseButtons, Point mousePos)
            {
                if (mouseButtons == MouseButtons.Left)
                {
                    // The position is a fraction of the full Width, not of the track. X=140 on a
                    // 280-wide slider gives 0.5, and a cursor past either edge clamps to 0 or 1.
                    InnerValue = (float)mousePos.X / (float)this.Width;
                }
            }

            /// <summary>スライド領域を描画する</summary>
            /// <param name="g">描画オブジェクト</param>
            private void DrawSlidableArea(Graphics g)
            {
                using (SolidBrush brush = new SolidBrush(m_slidableAreaBackColor))
                {
                    g.FillRectangle(brush, m_slidableArea);
                }
            }

            /// <summary>値表示領域を描画する</summary>
            /// <param name="g">描画オブジェクト</param>
            private void DrawValueArea(Graphics g)
            {
                // The filled width is the track width times the inner value, truncated to whole
                // pixels: 260 × 0.5 = 130.
                Rectangle rect = new Rectangle(m_slidableArea.X, m_slidableArea.Y, (int)(m_slidableArea.Width * m_innerValue), m_slidableArea.Height);
                using (SolidBrush brush = new SolidBrush(m_valueAreaColor))
                {
                    g.FillRectangle(brush, rect);
                }
            }

            /// <summary>たたき棒を描画する</summary>
            /// <param name="g">描画オブジェクト</param>
            private void DrawThumb(Graphics g)
            {
                // The thumb's left edge is travel × value. At 0.5 on a 280-wide slider with a
                // 20-pixel thumb it sits at x=130, centred at 140, the middle of the track.
                float thumbPosition = m_thumbArea.Width * m_innerValue;
                if (m_thumbImage != null)
                {
                    if (m_bPseudoEnabled)
                    {
                        g.DrawImage(m_thumbImage, thumbPosition, m_thumbArea.Y, m_thumbWidth, m_thumbHeight);
                    }
                    else
                    {
                        g.DrawImage(m_imgThumbDisabled, thumbPosition, m_thumbArea.Y, m_thumbWidth, m_thumbHeight);
                    }
                }
                else
                {
                    // With no image and PseudoEnabled off, no thumb is drawn.
                    if (m_bPseudoEnabled)
                    {
                        using (SolidBrush brush = new SolidBrush(m_thumbColor))
                        {
                            g.FillRectangle(brush, thumbPosition, m_thumbArea.Y, m_thumbWidth, m_thumbHeight);
                        }
                    }
                }
            }

            /// <summary>スライド領域の境界線を描画する</summary>
            /// <param name="g">描画オブジェクト</param>
            private void DrawSlidableAreaFrame(Graphics g)
            {
                // The outline uses the track's own background colour, so it matches the fill and
                // extends it by one pixel on the right and bottom.
                using (Pen pen = new Pen(m_slidableAreaBackColor))
                {
                    g.DrawRectangle(pen, m_slidableArea);
                }
            }
        }

        /// <summary>
        /// A row of 18-pixel image buttons aligned to the right, each identified by its Name.
        /// Clicks are raised again as the four typed events, and ChangeButtonEnable toggles buttons
        /// by name.
        /// </summary>
        private class ListingPanelUtilityPanel : Panel
        {
            #region 定数

            /// <summary>
            /// The outer panel's target arrays and its separate Add toggle match against these
            /// names.
            /// </summary>
            public const string STR_BTN_NAME_ADD = "Add";
            public const string STR_BTN_NAME_REMOVE = "Remove";
            public const string STR_BTN_NAME_EDIT = "Edit";
            public const string STR_BTN_NAME_RENAME = "Rename";

            #endregion

            #region メンバ定義

            public delegate void ListingPanelUtilityPanelEventHandler(ListingPanelUtilityPanel sender);
            /// <summary>
            /// Signature of ChangeButtonEnable. The outer panel stores one per list so it can
            /// toggle the buttons without keeping the strip itself.
            /// </summary>
            public delegate void ChangeButtonEnableDelegate(bool enable, string[] enableChangeTarget);
            public event ListingPanelUtilityPanelEventHandler AddButtonClicked;
            public event ListingPanelUtilityPanelEventHandler RemoveButtonClicked;
            public event ListingPanelUtilityPanelEventHandler EditButtonClicked;
            public event ListingPanelUtilityPanelEventHandler RenameButtonClicked;

            #endregion

            public ListingPanelUtilityPanel(bool withoutEdit)
            {
                DoubleBuffered = true;
                SetStyle(ControlStyles.ResizeRedraw, true);
                AddButtons(withoutEdit);
            }

            /// <summary>
            /// Sets Enabled on each child whose Name is in the array. Names with no matching button
            /// are ignored, such as Edit on a strip built withoutEdit.
            /// </summary>
            public void ChangeButtonEnable(bool enabled, string[] enableChangeTarget)
            {
                foreach (Control ctrl in this.Controls)
                {
                    if (enableChangeTarget.Contains(ctrl.Name))
                    {
                        ctrl.Enabled = enabled;
                    }
                }
            }

            private void AddButtons(bool withoutEdit)
            {
                // Four slots are allocated. When withoutEdit is true, only three are filled.
                Control[] ctrls = new Control[4];
                // Buttons are laid out right to left. Rename sits at the right edge and each later
                // button goes one button plus margin further left, with tab indices counting down.
                // On a 200-wide strip, Rename, Edit, Remove and Add sit at x=179, 158, 137 and 116
                // with tab indices 3 to 0.
                ctrls[0] = GetButton(STR_BTN_NAME_RENAME, withoutEdit ? 2 : 3, Width, "GSPIP_LPUB_Rename_");
                ctrls[0].Click += new EventHandler(rename_Click);
                if (!withoutEdit)
                {
                    ctrls[1] = GetButton(STR_BTN_NAME_EDIT, ctrls[0].TabIndex - 1, ctrls[0].Left, "GSPIP_LPUB_Edit_");
                    ctrls[1].Click += new EventHandler(edit_Click);

                    ctrls[2] = GetButton(STR_BTN_NAME_REMOVE, ctrls[1].TabIndex - 1, ctrls[1].Left, "GSPIP_LPUB_Remove_");
                    ctrls[2].Click += new EventHandler(remove_Click);

                    ctrls[3] = GetButton(STR_BTN_NAME_ADD, ctrls[2].TabIndex - 1, ctrls[2].Left, "GSPIP_LPUB_Add_");
                    ctrls[3].Click += new EventHandler(add_Click);
                }
                else
                {
                    ctrls[1] = GetButton(STR_BTN_NAME_REMOVE, ctrls[0].TabIndex - 1, ctrls[0].Left, "GSPIP_LPUB_Remove_");
                    ctrls[1].Click += new EventHandler(remove_Click);

                    ctrls[2] = GetButton(STR_BTN_NAME_ADD, ctrls[1].TabIndex - 1, ctrls[1].Left, "GSPIP_LPUB_Add_");
                    ctrls[2].Click += new EventHandler(add_Click);
                }

                Controls.AddRange(ctrls);
                // 3 + 18 + 3 = 24 pixels tall.
                Height = MARGIN_LISTING_PANEL_BUTTON + SIZE_LISTING_PANEL_UTILITY_BUTTON + MARGIN_LISTING_PANEL_BUTTON;
            }

            private GameSynthButton GetButton(string name, int tabIndex, int posXBase, string buttonImageBaseName)
            {
                GameSynthButton btn = new GameSynthButton();
                btn.Name = name;
                btn.Size = new Size(SIZE_LISTING_PANEL_UTILITY_BUTTON, SIZE_LISTING_PANEL_UTILITY_BUTTON);
                btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                btn.TabIndex = tabIndex;
                // Right-anchored, so the row keeps its distance from the right edge when
                // AddExtraControl resizes the strip.
                btn.Location = new Point(posXBase - (MARGIN_LISTING_PANEL_BUTTON + SIZE_LISTING_PANEL_UTILITY_BUTTON), MARGIN_LISTING_PANEL_BUTTON);

                // GUIUtils supplies the images by base name, one for each button state.
                var imgs = GUIUtils.GetButtonImages(buttonImageBaseName);
                btn.ForeDisabledImage = imgs[GUIUtils.ButtonImageDictionaryKeys.Disabled];
                btn.ForeHotImage = imgs[GUIUtils.ButtonImageDictionaryKeys.Hot];
                btn.ForeNomalImage = imgs[GUIUtils.ButtonImageDictionaryKeys.Normal];
                btn.ForePressedImage = imgs[GUIUtils.ButtonImageDictionaryKeys.Pressed];

                return btn;
            }

            private void add_Click(object sender, EventArgs e)
            {
                if (AddButtonClicked != null)
                {
                    AddButtonClicked(this);
                }
            }

            private void remove_Click(object sender, EventArgs e)
            {
                if (RemoveButtonClicked != null)
                {
                    RemoveButtonClicked(this);
                }
            }

            private void edit_Click(object sender, EventArgs e)
            {
                if (EditButtonClicked != null)
                {
                    EditButtonClicked(this);
                }
            }

            private void rename_Click(object sender, EventArgs e)
            {
                if (RenameButtonClicked != null)
                {
                    RenameButtonClicked(this);
                }
            }
        }
        #endregion

        #region 列挙体定義

        /// <summary>パッチアイテムの種類</summary>
        public enum ItemKind : int
        {
            AutomationCurve = 0,
            MetaParameter,
            Event,
        }

        #endregion

        #region 構造体

        /// <summary>
        /// A plain bundle of the values that describe one patch's info. Every field is public and
        /// can be changed.
        /// </summary>
        public struct PatchData
        {
            public string ModelName;
            public string PatchName;
            public string PatchDesc;
            public Control ModelSettingControl;
            public System.Collections.Generic.List<string> PresetList;
            public System.Collections.Generic.List<string> MetaParameterList;
            public System.Collections.Generic.List<string> AutomationCurveList;
            public Control EventSettingControl;
        }

        #endregion

    }
}
