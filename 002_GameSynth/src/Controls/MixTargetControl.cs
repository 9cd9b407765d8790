/*
 * Draws a row of vertical bars whose heights are fractions from 0 to 1 of the control height, and
 * lets the user edit them with the mouse and the keyboard. The fractions are kept in m_widthList
 * (left-edge positions) and m_heightList. ResetRectangles turns them into pixel rectangles in
 * m_rectList, which OnPaint draws and the mouse handlers hit-test, so the editing methods call
 * ResetRectangles and then repaint. With no button down, MouseMove finds out whether the cursor is
 * on a bar's top edge. MouseDown records the start point, MouseMove with the button held drags
 * edges, paints heights or draws a selection box, and MouseUp finishes with events, a selection
 * change or a click edit. Ctrl and Shift state comes from KeyDown and KeyUp and is kept in
 * m_msData together with the selected indices; OnBandValueChanging is raised during edge drags,
 * and OnBandValueChanged after committed changes with the value clamped to 0..1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls
{
    public partial class MixTargetControl : UserControl
    {
        /// <summary>
        /// Left-edge position of each bar as a fraction of the control width, in ascending order;
        /// bar i spans up to entry i+1.
        /// </summary>
        private List<float> m_widthList;
        /// <summary>
        /// Bar heights as fractions of the control height, measured from the bottom. Keyboard edits
        /// can push stored values outside 0..1; readers clamp.
        /// </summary>
        private List<float> m_heightList;
        /// <summary>
        /// Stores the caller's list itself and neither rebuilds the bars nor repaints;
        /// SetInitialRectangles does both.
        /// </summary>
        public List<float> WidthList
        {
            set
            {
                m_widthList = value;
            }
        }
        /// <summary>
        /// The getter returns a new list clamped to 0..1, for example {-0.2, 0.5, 1.3} becomes {0,
        /// 0.5, 1}, and an empty list when none is set. The setter stores the caller's list and
        /// does not rebuild or repaint.
        /// </summary>
        public List<float> HeightList
        {
            get
            {
                List<float> res = new List<float>();
                if (m_heightList != null)
                {
                    foreach (float f in m_heightList)
                    {
                        if (f < 0f)
                        {
                            res.Add(0f);
                        }
                        else if (f > 1f)
                        {
                            res.Add(1f);
                        }
                        else
                        {
                            res.Add(f);
                        }
                    }
                }
                return res;
            }
            set
            {
                m_heightList = value;
            }
        }
        private float m_defaultHeight = 0.7f;
        /// <summary>
        /// Clamped to 0..1 on set, so 1.5 is stored as 1. The one-argument SetInitialRectangles
        /// fills every bar with this value.
        /// </summary>
        public float DefaultHeight
        {
            get { return m_defaultHeight; }
            set
            {
                m_defaultHeight = value;
                if (m_defaultHeight > 1f)
                {
                    m_defaultHeight = 1f;
                }
                if (m_defaultHeight < 0f)
                {
                    m_defaultHeight = 0f;
                }
            }
        }
        private List<RectangleF> m_rectList;
        /// <summary>
        /// Index of the bar whose top edge the cursor last hovered; set in MouseMove and used as
        /// the reference bar for drags.
        /// </summary>
        private int m_changeHeightIndex;
        /// <summary>
        /// True while the cursor was on a bar's top edge at the last unpressed MouseMove. It is not
        /// updated during a drag, so it decides the drag mode for the whole press.
        /// </summary>
        private bool m_bIsCursorInSizebleZone;
        /// <summary>
        /// Set by a left press and cleared by a left release, both only when the control is not
        /// read-only.
        /// </summary>
        private bool m_bIsMouseLeftDown;
        /// <summary>
        /// Start point of the current left press; it is the anchor for the selection box and for
        /// telling a click from a drag.
        /// </summary>
        private Point m_mouseLeftDownLocation;

        //vars for multi selection
        private bool m_bMovedMouseAfterMouseDown;
        /// <summary>
        /// Marks that the cursor was switched to a cross for a box selection, so it is set only
        /// once per drag; cleared when the cursor goes back to the default.
        /// </summary>
        private bool m_bChangedCursor;
        /// <summary>
        /// Selection and modifier state shared by the mouse and keyboard handlers. It is a struct
        /// held in a field, so writes such as m_msData.ByMouse = true change the field in place.
        /// </summary>
        private struct MultiSelectionData
        {
            /// <summary>
            /// Indices of the selected bars in the order they were added; Shift selection uses the
            /// first entry as its anchor.
            /// </summary>
            public List<int> SelectedIndexList;
            public Point MouseLocation;
            public Rectangle Rect;
            public bool ByMouse;
            /// <summary>
            /// True when the hovered edge belongs to a selected bar, so an edge drag moves every
            /// selected bar instead of just one.
            /// </summary>
            public bool HasHeightChange;
            /// <summary>
            /// DownControl and DownShift mirror the modifier flags of the last KeyDown or KeyUp, so
            /// they stay current only while the control gets key events.
            /// </summary>
            public bool DownControl;
            public bool DownShift;
        }

        /// <summary>
        /// Initialized in the constructor with an empty index list, which the rest of the class
        /// relies on being non-null.
        /// </summary>
        private MultiSelectionData m_msData;
        //.vars for multi selection

        private bool m_bReadOnly;
        /// <summary>
        /// When true, mouse presses, releases and key edits are ignored and the resize cursor is
        /// not shown; hover events and modifier tracking still run.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return m_bReadOnly;
            }
            set
            {
                m_bReadOnly = value;
            }
        }

        //custom properties
        private Color m_backColor1 = Color.White;
        /// <summary>
        /// The colour properties are set-only, and each invalidates so the next paint uses the new
        /// value.
        /// </summary>
        public Color BackgroundColor1
        {
            set
            {
                m_backColor1 = value;
                this.Invalidate();
            }
        }

        private Color m_backColor2 = Color.White;
        public Color BackgroundColor2
        {
            set
            {
                m_backColor2 = value;
                this.Invalidate();
            }
        }

        private Color m_rectColor1 = Color.Black;
        public Color BarColor1
        {
            set
            {
                m_rectColor1 = value;
                this.Invalidate();
            }
        }

        private Color m_rectColor2 = Color.Black;
        public Color BarColor2
        {
            set
            {
                m_rectColor2 = value;
                this.Invalidate();
            }
        }

        private Color m_rectEdgeColor = Color.Green;
        public Color BarEdgeColor
        {
            set
            {
                m_rectEdgeColor = value;
                this.Invalidate();
            }
        }

        private Color m_selectionColor = Color.DarkOrange;
        public Color SelectionColor
        {
            set
            {
                m_selectionColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Alpha passed to Color.FromArgb in OnPaint. Values outside 0..255 make it throw
        /// ArgumentException, which OnPaint catches and shows.
        /// </summary>
        private int m_selectionAlpha = 128;    //transparent param
        public int SelectionAlpha
        {
            set
            {
                m_selectionAlpha = value;
                this.Invalidate();
            }
        }

        private Color m_selectionEdgeColor = Color.Yellow;
        public Color SelectionEdgeColor
        {
            set
            {
                m_selectionEdgeColor = value;
                this.Invalidate();
            }
        }

        private Color m_selectedRectColor = Color.Yellow;
        public Color SelectedBarColor
        {
            set
            {
                m_selectedRectColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Alpha of the overlay drawn on selected bars; the same 0..255 range applies as for
        /// SelectionAlpha.
        /// </summary>
        private int m_selectedRectAlpha = 128;    //transparent param
        public int SelectedBarAlpha
        {
            set
            {
                m_selectedRectAlpha = value;
                this.Invalidate();
            }
        }
        //.custom properties

        public List<int> SelectedIndexList
        {
            get
            {
                // Returns the live list, so a caller's edits change the selection. Box selection
                // replaces the list with a new instance, so an earlier reference stops tracking
                // it.
                return m_msData.SelectedIndexList;
            }
        }

        //event
        public event OnBandValueChangEventHandler OnBandValueChanging;
        /// <summary>
        /// Raised with a bar index and its height clamped to 0..1 when a change is committed: a
        /// click, a paint stroke, a key edit, a menu action, or the release after an edge drag.
        /// </summary>
        public event OnBandValueChangEventHandler OnBandValueChanged;
        /// <summary>
        /// Raised with a bar index once each time the cursor moves into a different bar's column
        /// while no button is held.
        /// </summary>
        public event OnBandOverEventHandler OnBandOver;
        /// <summary>
        /// Last bar reported by OnBandOver; -1 means none, so the next hover reports even the same
        /// bar again.
        /// </summary>
        private int m_currentMouseOverBandIndex = -1;
        //--event

        public MixTargetControl()
        {
            // The designer code wires the mouse, key and resize handlers; the lists are created
            // after it.
            InitializeComponent();
            m_rectList = new List<RectangleF>();

            m_msData = new MultiSelectionData();
            m_msData.SelectedIndexList = new List<int>();
        }

        #region static method
        /// <summary>
        /// グラフィックスに指定背景色と指定キーポイントリストで棒グラフを描画する
        /// </summary>
        /// <param name="g">Graphicsインスタンス</param>
        /// <param name="barFillColor">棒グラフ部分を埋める色</param>
        /// <param name="barEdgeColor">棒グラフの縁色</param>
        /// <param name="barSizeList">棒グラフのサイズリスト</param>
        /// <param name="drawTargetSize">描画先サイズ</param>
        public static void DrawBars(Graphics g, Color barFillColor, Color barEdgeColor, List<SizeF> barSizeList, Size drawTargetSize)
        {
            // Lays bars side by side: each SizeF.Width is a bar's share of the target width and
            // SizeF.Height its share of the height from the bottom. For a 200x100 target, (0.25,
            // 0.5) and (0.75, 1) give a bar at X 0, width 50, Y 50, height 50, then one at X 50,
            // width 150, Y 0, height 100.
            List<RectangleF> newRectList = new List<RectangleF>();

            //各値からRectangleFインスタンスを作成
            float x = 0f;
            foreach (SizeF size in barSizeList)
            {
                RectangleF rect = new RectangleF();
                // Y is measured down from the top, so a height fraction h puts the top at
                // Height*(1-h).
                rect.Y = (float)drawTargetSize.Height - (float)drawTargetSize.Height * size.Height;
                rect.Height = drawTargetSize.Height * size.Height;
                rect.X = x;
                rect.Width = drawTargetSize.Width * size.Width;
                // The next bar starts where this one ends, which makes the widths cumulative.
                x = rect.Right;
                newRectList.Add(rect);
            }
            //.各値からRectangleFインスタンスを作成

            //Rectangleを描画
            if (newRectList != null)
            {
                foreach (RectangleF rect in newRectList)
                {
                    RectangleF r = rect;

                    // A fraction above 1 gives a negative top, and one below 0 a top below the
                    // target; only the drawn top is clamped, not the height.
                    if (r.Y < 0f) r.Y = 0f;
                    if (r.Y > drawTargetSize.Height) r.Y = drawTargetSize.Height;

                    // Zero-height bars are skipped, so no fill or outline is drawn for them.
                    if (r.Height != 0f)
                    {
                        using (SolidBrush sb = new SolidBrush(barFillColor))
                        {
                            g.FillRectangle(sb, r);
                        }
                        using (Pen p = new Pen(barEdgeColor))
                        {
                            g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
                        }
                    }
                }
            }
            //.Rectangleを描画
        }

        /// <summary>
        /// グラフィックスに指定背景色と指定キーポイントリストで棒グラフを描画する
        /// </summary>
        /// <param name="g">Graphicsインスタンス</param>
        /// <param name="barFillColor1">棒グラフ部分を埋める色(グラデーション始点)</param>
        /// <param name="barFillColor2">棒グラフ部分を埋める色(グラデーション終点)</param>
        /// <param name="barEdgeColor">棒グラフの縁色</param>
        /// <param name="barSizeList">棒グラフのサイズリスト</param>
        /// <param name="drawTargetSize">描画先サイズ</param>
        public static void DrawBars(Graphics g, Color barFillColor1, Color barFillColor2, float gradientAngle, Color barEdgeColor, List<SizeF> barSizeList, Size drawTargetSize)
        {
            // Unlike the other overload, SizeF.Width here is the left-edge position as a fraction,
            // the same layout as ResetRectangles, and each bar is filled with a gradient at
            // gradientAngle degrees.
            List<RectangleF> newRectList = new List<RectangleF>();

            //各値からRectangleFインスタンスを作成
            foreach (SizeF size in barSizeList)
            {
                RectangleF rect = new RectangleF();
                rect.Y = (float)drawTargetSize.Height - (float)drawTargetSize.Height * size.Height;
                rect.Height = drawTargetSize.Height * size.Height;
                // The left edge comes straight from the fraction, for example 0.25 of width 200
                // gives X 50.
                rect.X = drawTargetSize.Width * size.Width;
                // The last bar is given the full target width, so it reaches past the right edge;
                // drawing outside the target is clipped by the Graphics.
                if (size == barSizeList.Last())
                {
                    rect.Width = drawTargetSize.Width;
                }
                else
                {
                    // Width runs up to the next entry's left edge; for entries 0.25 and 0.5 at
                    // width 200 this is 100 - 50 = 50.
                    rect.Width = drawTargetSize.Width * barSizeList[barSizeList.IndexOf(size) + 1].Width - rect.X;
                }
                newRectList.Add(rect);
            }
            //.各値からRectangleFインスタンスを作成

            //Rectangleを描画
            if (newRectList != null)
            {
                foreach (RectangleF rect in newRectList)
                {
                    RectangleF r = rect;

                    if (r.Y < 0f) r.Y = 0f;
                    if (r.Y > drawTargetSize.Height) r.Y = drawTargetSize.Height;

                    if (r.Height != 0f)
                    {
                        // LinearGradientBrush rejects an empty rectangle with ArgumentException,
                        // and skipping zero-height bars avoids that case.
                        using (LinearGradientBrush lgb = new LinearGradientBrush(r, barFillColor1, barFillColor2, gradientAngle))
                        {
                            g.FillRectangle(lgb, r);
                        }
                        using (Pen p = new Pen(barEdgeColor))
                        {
                            g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
                        }
                    }
                }
            }
            //.Rectangleを描画
        }
        #endregion

        #region methods

        /// <summary>
        /// グラフィック領域内に初期化矩形を設置する
        /// </summary>
        /// <param name="widthList">領域横幅に対する矩形横幅の割合リスト</param>
        public void SetInitialRectangles(List<float> widthList)
        {
            m_widthList = widthList;

            //高さはデフォルトの値
            m_heightList = new List<float>();
            // One height per width entry, so both lists have the same length.
            for (int i = 0; i < m_widthList.Count; i++)
            {
                m_heightList.Add(m_defaultHeight);
            }
            //.高さはデフォルトの値
            m_msData.SelectedIndexList.RemoveAll(index => index >= m_heightList.Count);
            this.ResetRectangles();
            this.Invalidate();
        }

        /// <summary>
        /// グラフィック領域内に初期化矩形を設置する
        /// </summary>
        /// <param name="widthList">領域横幅に対する矩形横幅の割合リスト</param>
        /// <param name="heightList">領域縦幅に対する矩形縦幅の割合リスト</param>
        public void SetInitialRectangles(List<float> widthList, List<float> heightList)
        {
            m_widthList = widthList;
            m_heightList = heightList;
            // With a null height list the selection is left as it is, and ResetRectangles returns
            // early, leaving the previous rectangles in place.
            if (m_heightList != null)
            {
                m_msData.SelectedIndexList.RemoveAll(index => index >= m_heightList.Count);
            }
            this.ResetRectangles();

            this.Invalidate();
        }

        /// <summary>
        /// 矩形リストをリセットする
        /// </summary>
        private void ResetRectangles()
        {
            // Until both lists are set there is nothing to lay out, and m_rectList keeps its
            // previous contents.
            if (m_widthList == null || m_heightList == null)
            {
                return;
            }

            m_rectList.Clear();
            for (int i = 0; i < m_widthList.Count; i++)
            {
                RectangleF rect = new RectangleF();
                // ResetRectangles iterates over the width count and indexes the height list with
                // it, so the height list needs at least as many entries.
                rect.Y = (float)this.Height - (float)this.Height * m_heightList[i];
                rect.Height = this.Height * m_heightList[i];
                rect.X = this.Width * m_widthList[i];
                // Worked example for width 300, height 200, widths {0, 0.25, 0.5} and height 0.5:
                // bar 0 gets X 0, width 75, Y 100, height 100; the last bar gets X 150 and width
                // 300, reaching past the right edge.
                if (i + 1 == m_widthList.Count)
                {
                    rect.Width = this.Width;
                }
                else
                {
                    rect.Width = this.Width * m_widthList[i + 1] - rect.X;
                }
                m_rectList.Add(rect);
            }
        }
        #endregion

        #region private method

        #region change rect's height
        /// <summary>
        /// マウスポイントリストがある矩形の高さ変更可能ゾーンにいるかどうか判定する
        /// </summary>
        /// <param name="rect">各矩形</param>
        /// <param name="location">現在のマウスの座標</param>
        /// <returns>高さ変更可能ゾーンならTrue、そうでないならFalse</returns>
        private bool CheckCursorInSizebleZone(RectangleF rect, Point location)
        {
            // The bar's horizontal span is inclusive at both ends, so a point on a shared edge
            // matches both neighbours; MouseMove takes the first match.
            if (location.X >= rect.X && location.X <= rect.X + rect.Width)
            {
                float rectDrawY = rect.Y;
                if (rectDrawY < 0f)
                {
                    rectDrawY = 0f;
                }
                if (rectDrawY > this.Height)
                {
                    rectDrawY = this.Height;
                }
                // The edge zone is 10 px either side of the drawn top, for example 70..90 for a
                // top at 80. A bar taller than the control is drawn from Y 0, so its zone is
                // -10..10.
                if (location.Y >= rectDrawY - 10 && location.Y <= rectDrawY + 10)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 矩形の高さを変更する
        /// </summary>
        /// <param name="index">矩形のインデックス</param>
        /// <param name="mouseY">マウス縦ポイント</param>
        /// <param name="callEvent">イベント発火要否</param>
        private void ChangeHeightForSingle(int index, int mouseY, bool callEvent)
        {
            // -1 comes from GetCursorInsideRectIndex when no single bar matched, and the edit is
            // skipped.
            if (index == -1)
            {
                return;
            }
            // A single edit makes the edited bar the whole selection, so the Changing and Changed
            // events that follow report just this bar.
            m_msData.SelectedIndexList.Clear();
            m_msData.SelectedIndexList.Add(index);
            float newYPosition = this.GetNewHeight(mouseY);
            m_heightList[index] = newYPosition;
            this.ResetRectangles();
            this.Invalidate();
            if (callEvent)
            {
                this.CallOnBandValueChanged(index);
            }
        }

        /// <summary>
        /// 複数矩形の高さを変更する
        /// </summary>
        /// <param name="mouseY">マウス縦ポイント</param>
        private void ChangeHeightForMultiSelection(int mouseY)
        {
            // Every selected bar moves by the same pixel offset as the grabbed bar's top. If the
            // grabbed top is at 80 and the mouse at 60, the offset is -20, and a selected bar with
            // its top at 120 moves to 100, which at height 200 is 0.5.
            float changeIndexYChange = mouseY - m_rectList[m_changeHeightIndex].Y;
            foreach (int index in m_msData.SelectedIndexList)
            {
                // The top is unclamped, so moving above the control gives fractions over 1 and
                // moving below it gives fractions under 0.
                float newYPosition = this.GetNewHeight(m_rectList[index].Top + (changeIndexYChange));
                m_heightList[index] = newYPosition;
            }
            this.ResetRectangles();
            this.Refresh();
        }

        /// <summary>
        /// マウス縦位置から矩形の新しい縦割合値を取得する
        /// </summary>
        /// <param name="mouseY">マウス縦位置</param>
        /// <returns>新しい縦割合値</returns>
        private float GetNewHeight(float mouseY)
        {
            // Converts a Y pixel to a height fraction measured from the bottom: at height 200, Y
            // 50 gives 0.75, Y 200 gives 0, and Y -20 gives 1.1. A zero control height makes this
            // division produce a non-finite value.
            return (float)(1 - mouseY / this.Height);
        }

        /// <summary>
        /// 単体で矩形の高さ変更と複数矩形の高さ変更をまとめたメソッド
        /// </summary>
        /// <param name="mouseY">マウスの縦位置</param>
        private void ChangeHeightSingleOrMulti(int mouseY)
        {
            // Marks the press as an edge drag, so MouseUp raises OnBandValueChanged for the
            // selection instead of treating the release as a click or a selection.
            m_bMovedMouseAfterMouseDown = true;
            if (m_msData.HasHeightChange)
            {
                this.ChangeHeightForMultiSelection(mouseY);
            }
            else
            {
                this.ChangeHeightForSingle(m_changeHeightIndex, mouseY, false);
            }
            //矩形変更中に発火させるイベントを通知
            m_msData.SelectedIndexList.ForEach(index =>
            {
                CallOnBandValueChanging(index);
            });
            //.矩形変更中に発火させるイベントを通知
        }
        #endregion .change rect's height

        #region multi selection

        /// <summary>
        /// マウスドラッグで矩形の複数選択
        /// </summary>
        private void MultiSelectionByMouse(Point mouseLocation)
        {
            // ByMouse tells OnPaint to draw the selection box; it is cleared once the box is
            // converted to a selection.
            m_msData.ByMouse = true;
            m_msData.MouseLocation = mouseLocation;
            m_msData.Rect = this.GetMultiSelectionRectangle();
            this.Refresh();
            // The cross cursor is set once per drag; m_bChangedCursor is cleared when MouseMove
            // resets the cursor.
            if (!m_bChangedCursor)
            {
                this.Cursor = Cursors.Cross;
                m_bChangedCursor = true;
            }
        }

        /// <summary>
        /// MouseDown座標と現在のマウス座標を元にRectangleを作成する
        /// </summary>
        /// <returns>作成したRectangle</returns>
        private Rectangle GetMultiSelectionRectangle()
        {
            //マウスの座標から四角のサイズを取得
            Rectangle rect = new Rectangle();
            // Normalizes the box so it has positive size whichever way the drag went: from (100,
            // 50) to (40, 80) gives X 40, Y 50, width 60, height 30.
            if (m_msData.MouseLocation.X > m_mouseLeftDownLocation.X)
            {
                rect.X = m_mouseLeftDownLocation.X;
                rect.Width = m_msData.MouseLocation.X - m_mouseLeftDownLocation.X;
            }
            else
            {
                rect.X = m_msData.MouseLocation.X;
                rect.Width = m_mouseLeftDownLocation.X - m_msData.MouseLocation.X;
            }
            if (m_msData.MouseLocation.Y > m_mouseLeftDownLocation.Y)
            {
                rect.Y = m_mouseLeftDownLocation.Y;
                rect.Height = m_msData.MouseLocation.Y - m_mouseLeftDownLocation.Y;
            }
            else
            {
                rect.Y = m_msData.MouseLocation.Y;
                rect.Height = m_mouseLeftDownLocation.Y - m_msData.MouseLocation.Y;
            }
            //.マウスの座標から四角のサイズを取得

            //四角がグラフイメージからはみ出してるかチェック、OKなら座標を補正
            if (rect.X < 0)
            {
                rect.Width += rect.X;
                rect.X = 0;
            }
            else if (rect.Right > this.Width)
            {
                // Clipping on the right or bottom leaves the box one pixel inside the control, so
                // its outline stays visible.
                rect.Width = this.Width - rect.X - 1;
            }
            if (rect.Y < 0)
            {
                rect.Height += rect.Y;
                rect.Y = 0;
            }
            else if (rect.Bottom > this.Height)
            {
                rect.Height = this.Height - rect.Y - 1;
            }
            //.四角がグラフイメージからはみ出してるかチェック、OKなら座標を補正
            return rect;
        }

        /// <summary>
        /// クリック位置から矩形の高さを変更する
        /// </summary>
        /// <param name="mouseLocation">マウス位置座標</param>
        private void ChangeHeightByClick(Point mouseLocation)
        {
            // Clears first, so a miss (index -1) leaves nothing selected.
            m_msData.SelectedIndexList.Clear();
            this.ChangeHeightForSingle(this.GetCursorInsideRectIndex(mouseLocation), mouseLocation.Y, true);
        }

        /// <summary>
        /// マウスがあるRectのインデックスを取得する
        /// </summary>
        /// <param name="point">現在のマウス位置</param>
        /// <returns>マウスがあるRectのインデックス</returns>
        private int GetCursorInsideRectIndex(Point point)
        {
            int index;
            // Single throws when no bar, or more than one bar, matches X, for example a point
            // exactly on a shared edge; the catch turns both cases into -1.
            try
            {
                //マウスがどの矩形にいるのかインデックスを取得
                index = m_rectList.IndexOf(m_rectList.Single(rect =>
                {
                    return point.X >= rect.X && point.X <= rect.X + rect.Width;
                }));
                //.マウスがどの矩形にいるのかインデックスを取得
            }
            catch
            {
                return -1;
            }
            return index;
        }

        /// <summary>
        /// 選択した矩形インデックスのリストを取得する
        /// </summary>
        private void GetMultiSelectedIndexList()
        {
            // Ends the box drawing and replaces the selection with the bars under the box; this
            // new list is a different instance from the previous one.
            m_msData.ByMouse = false;
            m_msData.SelectedIndexList.Clear();
            m_msData.SelectedIndexList = this.GetMultiSelectionRectContainRectIndexList();
            this.Invalidate();
        }

        /// <summary>
        /// 矩形リスト中から、四角形ドラッグ矩形に含まれる矩形のインデックスリストを取得する
        /// </summary>
        /// <returns>選択された矩形のインデックスリスト</returns>
        private List<int> GetMultiSelectionRectContainRectIndexList()
        {
            // Walks the bars from left to right, starting at the bar that contains the box's left
            // edge and stopping after the one that contains its right edge. Within that span a bar
            // is taken when its top lies above the box bottom, so a box only has to reach down
            // into a bar to select it.
            List<int> indexList = new List<int>();
            // If the left edge is in no bar, collection never starts and the result is empty.
            bool lookIntoRect = false;
            foreach (RectangleF r in m_rectList)
            {
                if (!lookIntoRect)
                {
                    if (m_msData.Rect.Left >= r.X && m_msData.Rect.Left <= r.X + r.Width)
                    {
                        lookIntoRect = true;
                    }
                }
                if (lookIntoRect)
                {
                    if (r.Top <= m_msData.Rect.Bottom)
                    {
                        indexList.Add(m_rectList.IndexOf(r));
                    }
                    // On a shared edge the right edge matches the earlier bar first, so the bar
                    // beginning exactly at the box's right edge is left out.
                    if (m_msData.Rect.Right >= r.X && m_msData.Rect.Right <= r.X + r.Width)
                    {
                        break;
                    }
                }
            }
            return indexList;
        }

        /// <summary>
        /// MouseUpしたとき、同時にMouseDownしていたら呼ぶメソッド
        /// </summary>
        private void CallMouseUpAction(Point mouseLocation)
        {
            // A release within a 10x10 box around the press point counts as a click;
            // Rectangle.Contains excludes the right and bottom edges, so this is -5..+4 px on each
            // axis.
            Rectangle r = new Rectangle(m_mouseLeftDownLocation.X - 5, m_mouseLeftDownLocation.Y - 5, 10, 10);
            if (r.Contains(mouseLocation))
            {
                this.ChangeHeightByClick(mouseLocation);
                m_msData.ByMouse = false;
                this.Invalidate();
            }
        }

        /// <summary>
        /// CtrlかShiftキー押下した際、矩形を複数選択
        /// </summary>
        /// <param name="mouseLocation">マウスの位置座標</param>
        private void MultiSelectionWithCtrlOrShift(Point mouseLocation)
        {
            //CtrlかShiftキー押下した際、矩形を複数選択
            if (m_msData.DownControl && m_msData.DownShift)
            {
                // Ctrl+Shift toggles, Ctrl alone replaces the selection with the box contents, and
                // Shift alone extends a range. MouseMove draws the box only with Ctrl alone, so
                // the other modes use the box left from an earlier drag.
                this.MultiSelectionWithCtrl(mouseLocation);
            }
            else if (m_msData.DownControl && !m_msData.DownShift)
            {
                this.GetMultiSelectedIndexList();
            }
            else if (!m_msData.DownControl && m_msData.DownShift)
            {
                this.MultiSelectionWithShift(mouseLocation);
            }
            //.BoxをCtrlかShiftキー押下した際、矩形を複数選択
        }

        /// <summary>
        /// CtrlキーでRectを複数選択する
        /// </summary>
        /// <param name="mouseLocation">MouseUp時のマウス位置座標</param>
        private void MultiSelectionWithCtrl(Point mouseLocation)
        {
            // Only a release at exactly the press point counts as a click here; any movement falls
            // back to toggling the bars under the box.
            if (m_mouseLeftDownLocation == mouseLocation)
            {
                int index = this.GetCursorInsideRectIndex(mouseLocation);
                if (index == -1)
                {
                    return;
                }
                // The click must hit the bar itself, not the empty space above it, to toggle it.
                if (!this.CheckCursorInsideRectangle(index, mouseLocation))
                {
                    return;
                }

                //Rectの帯域を含んでいなかったらリストに追加、含んでいたらリストから削除
                if (!m_msData.SelectedIndexList.Contains(index))
                {
                    m_msData.SelectedIndexList.Add(index);
                }
                else
                {
                    m_msData.SelectedIndexList.Remove(index);
                }
                //.Rectの帯域を含んでいなかったらリストに追加、含んでいたらリストから削除
            }
            else
            {
                // Toggles each bar under the box: selected bars are removed and unselected bars
                // are added.
                this.RangeSelectionWithCtrl();
            }
            this.Invalidate();
        }

        /// <summary>
        /// Ctrlキー押下時は、Rectインデックスのチェックをする
        /// </summary>
        private void RangeSelectionWithCtrl()
        {
            //範囲を選択範囲に転記
            m_msData.ByMouse = false;
            foreach (int index in this.GetMultiSelectionRectContainRectIndexList())
            {
                //選択されていなかったら選択リストに追加、選択してたら選択リストから削除
                if (m_msData.SelectedIndexList.Contains(index))
                {
                    m_msData.SelectedIndexList.Remove(index);
                }
                else
                {
                    m_msData.SelectedIndexList.Add(index);
                }
                //.選択されていなかったら選択リストに追加、選択してたら選択リストから削除
            }
            //.範囲を選択範囲に転記
        }

        /// <summary>
        /// ShiftキーでRectを複数選択する
        /// </summary>
        /// <param name="mouseLocation">MouseUp時のマウス位置座標</param>
        private void MultiSelectionWithShift(Point mouseLocation)
        {
            // As with Ctrl, only a release at exactly the press point counts as a click; otherwise
            // the selection becomes the box contents.
            if (m_mouseLeftDownLocation == mouseLocation)
            {
                int index = this.GetCursorInsideRectIndex(mouseLocation);
                if (index == -1)
                {
                    return;
                }
                if (!this.CheckCursorInsideRectangle(index, mouseLocation))
                {
                    return;
                }

                //最初に選んだ矩形のインデックスを取得
                int firstSelectedRectIndex = 0;
                // The anchor is the oldest selected bar, or bar 0 when nothing is selected.
                if (m_msData.SelectedIndexList.Count != 0)
                {
                    firstSelectedRectIndex = m_msData.SelectedIndexList.First();
                }
                //.最初に選んだ矩形のインデックスを取得

                //前回のインデックスを初期化して、最初に選んだインデックスのみ追加
                m_msData.SelectedIndexList.Clear();
                // The anchor stays first in the list, so later Shift clicks extend from the same
                // bar.
                m_msData.SelectedIndexList.Add(firstSelectedRectIndex);
                //.前回のインデックスを初期化して、最初に選んだインデックスのみ追加

                //最初に選んだインデックスからShiftキーを押して選んだインデックスの範囲を算出
                int startIndex = 0;
                int stopIndex = 0;
                // Both ranges include the anchor and the clicked bar: anchor 5 and click 2 add 2,
                // 3 and 4 after 5, giving {5, 2, 3, 4}; anchor 2 and click 5 give {2, 3, 4, 5}.
                if (firstSelectedRectIndex <= index)
                {
                    startIndex = firstSelectedRectIndex;
                    stopIndex = index + 1;
                }
                else
                {
                    startIndex = index;
                    stopIndex = firstSelectedRectIndex;
                }
                //.最初に選んだインデックスからShiftキーを押して選んだインデックスの範囲を算出

                //Rectの帯域を含んでいなかったらリストに追加
                for (int i = startIndex; i < stopIndex; i++)
                {
                    // Skips indices already added, which includes the anchor itself.
                    if (!m_msData.SelectedIndexList.Contains(i))
                    {
                        m_msData.SelectedIndexList.Add(i);
                    }
                }
                //.Rectの帯域を含んでいなかったらリストに追加
            }
            else
            {
                this.GetMultiSelectedIndexList();
            }
            this.Invalidate();
        }

        /// <summary>
        /// Rectインデックスのチェックをする
        /// </summary>
        /// <param name="index">Rectインデックス</param>
        /// <param name="point">マウス位置座標</param>
        private bool CheckCursorInsideRectangle(int index, Point point)
        {
            //マウスのYがRectに含まれているのかチェック
            return (point.Y >= m_rectList[index].Top && point.Y <= m_rectList[index].Bottom);
            //.マウスのYがRectに含まれているのかチェック
        }
        #endregion .multi selection

        /// <summary>
        /// 全矩形に指定された高さを設定する
        /// </summary>
        /// <param name="height">高さ</param>
        private void SetSameHeightToAllRectangle(float height)
        {
            // Each bar's event is raised right after its height is set, before the rectangles are
            // rebuilt, so a handler sees the new value but the old layout.
            for (int i = 0; i < m_heightList.Count; i++)
            {
                m_heightList[i] = height;
                this.CallOnBandValueChanged(i);
            }
            this.ResetRectangles();
            this.Invalidate();
        }
        private void CallOnBandValueChanged(int index)
        {
            // Without subscribers the clamp and read are skipped.
            if (OnBandValueChanged != null)
            {
                float val = m_heightList[index];
                // Only the reported value is clamped; the stored height keeps any out-of-range
                // value, so 1.05 is reported as 1.
                if (val >= 1f)
                {
                    val = 1f;
                }
                if (val <= 0f)
                {
                    val = 0f;
                }
                OnBandValueChanged(index, val);
            }
        }
        private void CallOnBandValueChanging(int index)
        {
            // Same clamp as CallOnBandValueChanged, used for the events raised during an edge
            // drag.
            if (OnBandValueChanging != null)
            {
                float val = m_heightList[index];
                if (val >= 1f)
                {
                    val = 1f;
                }
                if (val <= 0f)
                {
                    val = 0f;
                }
                OnBandValueChanging(index, val);
            }
        }

        /// <summary>
        /// 連続的に矩形の縦位置を変更する(滑らかな曲線を描くために)
        /// </summary>
        /// <param name="mousePos">マウス位置</param>
        private void ChangeContinuousChangeHeight(Point mousePos)
        {
            // A paint stroke selects nothing; each move sets the height of the bar under the
            // cursor directly.
            m_msData.SelectedIndexList.Clear();
            foreach (RectangleF rect in m_rectList)
            {
                //矩形の位置がマウス位置から取れる矩形に当たるどうか判定する(ストローク入力と同じ)
                RectangleF r = new RectangleF(rect.X, 0f, rect.Width, this.Height);
                // Each bar is tested as a full-height column, so the cursor does not need to touch
                // the bar itself. RectangleF.Contains excludes the right edge, so a point on a
                // shared edge goes to the right-hand bar.
                if (r.Contains(mousePos))
                {
                    int index = m_rectList.IndexOf(rect);
                    float newYPosition = this.GetNewHeight(mousePos.Y);
                    m_heightList[index] = newYPosition;
                    this.ResetRectangles();
                    // Refresh paints at once, so the bar follows the cursor during the stroke; the
                    // Changed event is raised on every move instead of at release.
                    this.Refresh();
                    this.CallOnBandValueChanged(index);
                    break;
                }
                //.矩形の位置がマウス位置から取れる矩形に当たるどうか判定する(ストローク入力と同じ)
            }
            // Marks the cursor state as changed, so the next unpressed MouseMove resets it.
            if (!m_bChangedCursor)
            {
                m_bChangedCursor = true;
            }
        }
        #endregion .private method

        #region custom paint
        /// <summary>
        /// Paints the vertical background gradient, then each bar with its gradient fill and
        /// outline, then a translucent overlay on selected bars, then the selection box while it is
        /// being dragged.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Clears to white first, under the background gradient.
                e.Graphics.Clear(Color.White);

                //背景
                LinearGradientBrush lGradientBrush = new LinearGradientBrush(
                    this.ClientRectangle,
                    m_backColor1,
                    m_backColor2,
                    90f);
                // A zero-size client area makes the brush constructor throw; the catch below
                // reports it in a message box.
                e.Graphics.FillRectangle(lGradientBrush, this.ClientRectangle);
                lGradientBrush.Dispose();
                //.背景

                //矩形描画
                if (m_rectList != null)
                {
                    // Color.FromArgb throws for an alpha outside 0..255, which lands in the
                    // ArgumentException catch.
                    SolidBrush selectedRectBrush = new SolidBrush(Color.FromArgb(m_selectedRectAlpha, m_selectedRectColor));
                    foreach (RectangleF rect in m_rectList)
                    {
                        RectangleF r = rect;

                        if (r.Y < 0f) r.Y = 0f;
                        if (r.Y > this.Height) r.Y = this.Height;

                        // Zero-height bars are skipped, which also keeps an empty rectangle away
                        // from the gradient brush.
                        if (r.Height != 0f)
                        {
                            //矩形を描く
                            lGradientBrush = new LinearGradientBrush(r,
                                m_rectColor1,
                                m_rectColor2,
                                90f);
                            e.Graphics.FillRectangle(lGradientBrush, r);
                            lGradientBrush.Dispose();
                            Pen pen = new Pen(m_rectEdgeColor);
                            e.Graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                            pen.Dispose();
                            //.矩形を描く

                            //Rectangleの帯域が選択リストに含んでいるなら、選択用Rectangleも描画
                            if (m_msData.SelectedIndexList.Contains(m_rectList.IndexOf(rect)))
                            {
                                // The overlay is drawn over the bar's fill and outline, so
                                // selected bars look tinted.
                                e.Graphics.FillRectangle(selectedRectBrush, r);
                            }
                            //.Rectangleの帯域が選択リストに含んでいるなら、選択用Rectangleも描画
                        }
                    }
                    selectedRectBrush.Dispose();
                }
                //.矩形描画

                //マウスドラッグの間、四角形を表示
                if (m_msData.ByMouse)
                {
                    // Drawn only while ByMouse is set, that is between box-drag moves and the
                    // release that converts the box to a selection.
                    SolidBrush brush1 = new SolidBrush(Color.FromArgb(m_selectionAlpha, m_selectionColor));
                    e.Graphics.FillRectangle(brush1, m_msData.Rect);
                    Pen pen1 = new Pen(m_selectionEdgeColor);
                    e.Graphics.DrawRectangle(pen1, m_msData.Rect);
                    brush1.Dispose();
                    pen1.Dispose();
                }
                //.マウスドラッグの間、四角形を表示
            }
            catch (ArgumentException ex)
            {
                // Argument errors from colours, alphas or brushes are shown to the user instead of
                // ending the paint with an exception.
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion .custom paint

        #region event handler

        #region keyborad
        /// <summary>
        /// コントロールが矢印キーの入力に反応するために必要
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // Returning true routes every key, arrows and Tab included, to KeyDown instead of
            // letting the form use it for navigation.
            return true;
        }
        /// <summary>
        /// キーを押して矩形の高さを調整ができる
        /// </summary>
        private void MixTargetControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers are recorded before the read-only check, so selection modes still follow
            // Ctrl and Shift.
            m_msData.DownControl = e.Control;
            m_msData.DownShift = e.Shift;

            if (!m_bReadOnly)
            {
                Keys key = e.KeyCode;
                switch (key)
                {
                    // Left and Right only mark the keys as handled here and change nothing.
                    case Keys.Left:
                        break;
                    case Keys.Right:
                        break;
                    case Keys.Escape:
                        m_msData.SelectedIndexList.Clear();
                        this.Refresh();
                        break;
                    case Keys.Home:
                        //最大値に増変更
                        foreach (int index in m_msData.SelectedIndexList)
                        {
                            // Every key edit applies to the whole selection, and it does nothing
                            // when the selection is empty.
                            m_heightList[index] = 1;
                            this.CallOnBandValueChanged(index);
                        }
                        this.ResetRectangles();
                        this.Refresh();
                        break;
                    case Keys.End:
                        //最小値に減変更
                        foreach (int index in m_msData.SelectedIndexList)
                        {
                            m_heightList[index] = 0;
                            this.CallOnBandValueChanged(index);
                        }
                        this.ResetRectangles();
                        this.Refresh();
                        break;
                    case Keys.Up:
                        //値を0.01増変更
                        foreach (int index in m_msData.SelectedIndexList)
                        {
                            // Steps are not clamped, so repeated presses can store values above 1
                            // or below 0; drawing, events and HeightList clamp what they show.
                            m_heightList[index] += 0.01f;
                            this.CallOnBandValueChanged(index);
                        }
                        this.ResetRectangles();
                        this.Refresh();
                        break;
                    case Keys.Down:
                        //値を0.01減変更
                        foreach (int index in m_msData.SelectedIndexList)
                        {
                            m_heightList[index] -= 0.01f;
                            this.CallOnBandValueChanged(index);
                        }
                        this.ResetRectangles();
                        this.Refresh();
                        break;
                    case Keys.PageUp:
                        //値を0.1増変更
                        foreach (int index in m_msData.SelectedIndexList)
                        {
                            m_heightList[index] += 0.1f;
                            this.CallOnBandValueChanged(index);
                        }
                        this.ResetRectangles();
                        this.Refresh();
                        break;
                    case Keys.PageDown:
                        //値を0.1減変更
                        foreach (int index in m_msData.SelectedIndexList)
                        {
                            m_heightList[index] -= 0.1f;
                            this.CallOnBandValueChanged(index);
                        }
                        this.ResetRectangles();
                        this.Refresh();
                        break;
                }
            }
        }

        private void MixTargetControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Updates the modifier flags on release, so a mouse action after letting go of Ctrl or
            // Shift uses the plain mode.
            m_msData.DownControl = e.Control;
            m_msData.DownShift = e.Shift;
        }
        #endregion .keyborad

        /// <summary>
        /// サイズ変更した際に、矩形サイズも変更
        /// </summary>
        private void MixTargetControl_Resize(object sender, EventArgs e)
        {
            // Bar pixels come from the fractions and the current size, so they must be rebuilt on
            // every resize.
            this.ResetRectangles();
            this.Refresh();
        }

        /// <summary>
        /// Clicks are handled in MouseUp, which can tell a click from a drag.
        /// </summary>
        private void MixTargetControl_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// マウスで矩形を選んだり、複数矩形の範囲を選択することを行う(クリック編)
        /// </summary>
        private void MixTargetControl_MouseMove(object sender, MouseEventArgs e)
        {
            //マウスが押下した時のイベント
            if (m_bIsMouseLeftDown)
            {
                // The edge state was fixed by the last unpressed move, so a press started on an
                // edge keeps dragging heights even after the cursor leaves the zone.
                if (m_bIsCursorInSizebleZone)
                {
                    this.ChangeHeightSingleOrMulti(e.Y);
                    return;
                }
                // Ctrl alone drags a selection box; Ctrl+Shift and Shift alone draw nothing while
                // moving.
                if (m_msData.DownControl && !m_msData.DownShift)
                {
                    this.MultiSelectionByMouse(e.Location);
                    return;
                }
                // Without modifiers, dragging sets the height of each bar the cursor passes over.
                if (!m_msData.DownControl && !m_msData.DownShift)
                {
                    this.ChangeContinuousChangeHeight(e.Location);
                }
                return;
            }
            //.マウスが押下した時のイベント

            //マウスが押下してない時のイベント

            //Band上でマウスがあるときのイベント
            if (OnBandOver != null)
            {
                // Stops at the first column that contains the cursor and belongs to a new bar, so
                // each bar change raises OnBandOver once.
                foreach (RectangleF rect in m_rectList)
                {
                    //矩形の位置がマウス位置から取れる矩形に当たるどうか判定する(ストローク入力と同じ)
                    RectangleF r = new RectangleF(rect.X, 0f, rect.Width, this.Height);
                    if (r.Contains(e.Location))
                    {
                        int index = m_rectList.IndexOf(rect);
                        // Moving within the same bar raises nothing; MouseLeave resets the index,
                        // so re-entering raises it again.
                        if (index != m_currentMouseOverBandIndex)
                        {
                            this.OnBandOver(index);
                            m_currentMouseOverBandIndex = index;
                            break;
                        }
                    }
                    //.矩形の位置がマウス位置から取れる矩形に当たるどうか判定する(ストローク入力と同じ)
                }
            }
            //.Band上でマウスがあるときのイベント

            if (!m_bReadOnly)
            {
                //矩形の高さを変更可能ゾーンならカーソルを変更
                foreach (RectangleF rect in m_rectList)
                {
                    // The first bar whose top-edge zone holds the cursor wins; its index and
                    // whether it is selected decide between a single and a group drag on the next
                    // press.
                    if (this.CheckCursorInSizebleZone(rect, e.Location))
                    {
                        this.Cursor = Cursors.SizeNS;
                        m_changeHeightIndex = m_rectList.IndexOf(rect);
                        // Hovering the edge of a selected bar arms a group move of the whole
                        // selection; any other edge arms a single edit.
                        m_msData.HasHeightChange = m_msData.SelectedIndexList.Contains(m_changeHeightIndex);
                        m_bIsCursorInSizebleZone = true;
                        return;
                    }
                }
                //.矩形の高さを変更可能ゾーンならカーソルを変更
            }

            //デフォルトのカーソルに戻す
            this.Cursor = Cursors.Default;
            // Off every edge, the press state is reset so the next press paints, selects or clicks
            // instead of dragging an edge.
            m_bChangedCursor = false;
            m_bIsCursorInSizebleZone = false;
            //.デフォルトのカーソルに戻す
            //.マウスが押下してない時のイベント
        }

        /// <summary>
        /// マウスでストロークを入力させるメソッド(マウスダウン編)
        /// </summary>
        private void MixTargetControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Right and middle presses are ignored and leave m_bIsMouseLeftDown unchanged.
            if (e.Button == MouseButtons.Left && !m_bReadOnly)
            {
                m_bIsMouseLeftDown = true;
                m_mouseLeftDownLocation = e.Location;
                // A plain press clears the selection, unless it starts on a selected bar's edge,
                // where the selection must survive for the group move.
                if (!m_msData.DownControl && !m_msData.DownShift)
                {
                    //単一を選択する場合は、全削除
                    if (!m_msData.HasHeightChange)
                    {
                        m_msData.SelectedIndexList.Clear();
                    }
                    //.単一を選択する場合は、全削除
                }
                this.Refresh();
            }
        }

        /// <summary>
        /// マウスでストロークを入力させるメソッド(マウスアップ編)
        /// </summary>
        private void MixTargetControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !m_bReadOnly)
            {
                m_bIsMouseLeftDown = false;
                // Only an edge drag sets the moved flag, so this commits the drag with one
                // OnBandValueChanged per selected bar and resets the flag for the next press.
                if (m_bMovedMouseAfterMouseDown)
                {
                    //矩形の高さを変更した後、イベントを更新
                    foreach (int index in m_msData.SelectedIndexList)
                    {
                        this.CallOnBandValueChanged(index);
                    }
                    //.矩形の高さを変更した後、イベントを更新
                    m_bMovedMouseAfterMouseDown = false;
                }
                else if (!m_bIsCursorInSizebleZone)
                {
                    // A release off an edge with Ctrl or Shift changes the selection; a release on
                    // an edge with no movement does nothing.
                    if (m_msData.DownControl || m_msData.DownShift)
                    {
                        this.MultiSelectionWithCtrlOrShift(e.Location);
                    }
                    else
                    {
                        // Without modifiers the release sets the clicked bar's height only if it
                        // stays near the press point; a paint stroke has already raised its
                        // events.
                        this.CallMouseUpAction(e.Location);
                    }
                }
            }
        }
        #endregion .event handler

        /// <summary>
        /// 全矩形を最小値に設定するメニューのクリックイベント
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Sets every bar to 0 and raises OnBandValueChanged for each one.
            this.SetSameHeightToAllRectangle(0f);
        }

        /// <summary>
        /// 全矩形を最大値に設定するメニューのクリックイベント
        /// </summary>
        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            this.SetSameHeightToAllRectangle(1f);
        }

        /// <summary>
        /// 全矩形を現在の矩形の値に設定するメニューのクリックイベント
        /// </summary>
        private void sameValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the first selected bar's height, or bar 0's when nothing is selected; this
            // reads index 0, so at least one bar must exist.
            float heightValue = m_heightList[0];
            if (m_msData.SelectedIndexList.Count != 0)
            {
                heightValue = m_heightList[m_msData.SelectedIndexList.First()];
            }
            this.SetSameHeightToAllRectangle(heightValue);
        }

        private void MixTargetControl_MouseLeave(object sender, EventArgs e)
        {
            // Forgets the hovered bar, so OnBandOver is raised again when the cursor comes back,
            // even onto the same bar.
            m_currentMouseOverBandIndex = -1;
        }
    }
}
