/*
 * Maps a zoomable window of at most one minute (0 to 60000 ms) onto a pixel area and draws its
 * major scale lines and labels. SetRectangles must run first; it builds one ScaleData per zoom
 * level from the area width. The inner TimelineRangeData holds the visible start and end in
 * milliseconds. Zoom, scroll and recenter calls move only the start. GetStartTime, reached from
 * Draw and GetTimeLineStartAndEnd, clamps the start and recomputes the end, so pixel-to-time
 * conversions reflect the last draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;
using System.Windows.Forms;

namespace GameSynth.Controls.SequenceEventList
{
    /// <summary>
    /// 1分までを表示し、スケールは自由にズーム可能。
    /// toolstripで指定するタイムラインは1分。
    /// </summary>
    public class Timeline
    {
        #region Constants
        /// <summary>
        /// Upper bound of the timeline in milliseconds; the visible window is kept between 0 and
        /// this value.
        /// </summary>
        public const uint MAXIMUM_MILLI_SECOND = 60000;
        #endregion

        #region Fields
        private Dictionary<ZoomFactor, ScaleData> m_scaleDictionary;

        private TimelineRangeData m_timelineRangeData;
        #endregion

        #region Properties
        private ZoomFactor CurrentZoomFactor { get; set; }

        public int ScaleIntervalMilliSecond
        {
            get { return (int)(m_scaleDictionary[CurrentZoomFactor].IncrementMilliSecond); }
        }

        /// <summary>
        /// Visible span in milliseconds as of the last AdjustCurrentMilliSecond, which runs on each
        /// Draw or GetTimeLineStartAndEnd. Before either has run it is 0.
        /// </summary>
        public int PageIntervalMilliSecond
        {
            get { return (int)(m_timelineRangeData.TimelineEnd - m_timelineRangeData.TimelineStart); }
        }
        #endregion

        #region Constructor
        public Timeline()
        {
            CurrentZoomFactor = ZoomFactor.Second;
            m_scaleDictionary = new Dictionary<ZoomFactor, ScaleData>();
            foreach (ZoomFactor z in Enum.GetValues(typeof(ZoomFactor)))
            {
                // Zeroed placeholders so that a lookup by any zoom level finds an entry;
                // SetRectangles replaces them with real values.
                m_scaleDictionary.Add(z, new ScaleData());
            }
            m_timelineRangeData = new TimelineRangeData();
        }
        #endregion

        #region Delegates
        public delegate void TimelineMajorScaleDrawEventHandler(Timeline sener, float scalePosition, Graphics g);
        #endregion

        #region Events
        public event TimelineMajorScaleDrawEventHandler DrawMajorScale;
        #endregion

        #region Methods
        /// <summary>
        /// 描画領域を指定する。描画を行う前に指定する必要がある。
        /// </summary>
        /// <param name="rectTimeline">描画ターゲットのRectangle</param>
        public void SetRectangles(Rectangle rectTimeline)
        {
            // １分のデータを作る。
            uint width = (uint)(rectTimeline.Width);
            // Each level pairs a tick spacing in milliseconds with a pixel interval, so one page
            // always shows a fixed span. Minute uses 10000 ms over width/6, giving 60000 ms.
            // ThirtySecond uses 5000 ms over width/6, giving 30000 ms. TenSecond uses 1000 ms over
            // width/10, giving 10000 ms. The finer levels give 1000, 500, 100 and 10 ms. The width
            // value grows by 2, 3, 10, 2, 5 and 10, so MaximumWidth is the pixel length the whole
            // minute would take at that level, for example 60 times the area width at Second.
            float interval = 0;

            interval = (rectTimeline.Width / 6.0f);
            m_scaleDictionary[ZoomFactor.Minute] = new ScaleData(width, 10000, interval, 10, "s");

            width = width * 2;
            interval = (rectTimeline.Width / 6.0f);
            m_scaleDictionary[ZoomFactor.ThirtySecond] = new ScaleData(width, 5000, interval, 5, "s");

            width = width * 3;
            interval = (rectTimeline.Width / 10.0f);
            m_scaleDictionary[ZoomFactor.TenSecond] = new ScaleData(width, 1000, interval, 1, "s");

            width = width * 10;
            interval = (rectTimeline.Width / 10.0f);
            m_scaleDictionary[ZoomFactor.Second] = new ScaleData(width, 100, interval, 100, "ms");

            width = width * 2;
            interval = (rectTimeline.Width / 10.0f);
            m_scaleDictionary[ZoomFactor.FiveHandredMilliSecond] = new ScaleData(width, 50, interval, 50, "ms");

            width = width * 5;
            interval = (rectTimeline.Width / 10.0f);
            m_scaleDictionary[ZoomFactor.HandredMilliSecond] = new ScaleData(width, 10, interval, 10, "ms");

            width = width * 10;
            interval = (rectTimeline.Width / 10.0f);
            m_scaleDictionary[ZoomFactor.TenMilliSecond] = new ScaleData(width, 1, interval, 1, "ms");
        }

        /// <summary>
        /// タイムラインの描画領域に、スケール線と時間のテキストを描画する。
        /// </summary>
        public void Draw(Graphics g, Rectangle rectTimeline, Font font)
        {
            // Worked case at Second with a 500-pixel area at X 0: ticks are 100 ms and 50 px
            // apart. A start of 1234 ms gives 1200 from GetStartTime and -17 px from
            // GetScaleOffset. That tick is skipped as negative, so the first label drawn is 1300
            // ms at 33 px, followed by one every 50 px up to the right edge.
            ScaleData currentData = m_scaleDictionary[CurrentZoomFactor];
            // GetStartTime also clamps the start and recomputes the end, so it must run before the
            // offset is taken from the start.
            int time = m_timelineRangeData.GetStartTime(CurrentZoomFactor, currentData, rectTimeline);
            float position = m_timelineRangeData.GetScaleOffset(CurrentZoomFactor, currentData, rectTimeline);
            while (true)
            {
                if (CheckUnderZero(rectTimeline, position))
                {
                    position += currentData.ScaleInterval;
                    time += currentData.IncrementValueText;
                }
                else if (CheckOverTimelineAreaWidth(rectTimeline, position))
                {
                    break;
                }
                else
                {
                    //タイムラインの描画
                    DrawMajorScales(g, rectTimeline, position);
                    DrawScaleText(g, rectTimeline, position, time.ToString() + " " + currentData.Units, font);

                    // 位置を更新。
                    position += currentData.ScaleInterval;
                    time += currentData.IncrementValueText;
                }
            }
        }

        public void ZoomDown(uint centerTime, Rectangle rectTimeline)
        {
            // Moves one level coarser, showing more time; at Minute no case matches and the level
            // stays. The window is then recentred on centerTime using the new level's page span.
            switch (CurrentZoomFactor)
            {
                case ZoomFactor.TenMilliSecond:
                    CurrentZoomFactor = ZoomFactor.HandredMilliSecond;
                    break;
                case ZoomFactor.HandredMilliSecond:
                    CurrentZoomFactor = ZoomFactor.FiveHandredMilliSecond;
                    break;
                case ZoomFactor.FiveHandredMilliSecond:
                    CurrentZoomFactor = ZoomFactor.Second;
                    break;
                case ZoomFactor.Second:
                    CurrentZoomFactor = ZoomFactor.TenSecond;
                    break;
                case ZoomFactor.TenSecond:
                    CurrentZoomFactor = ZoomFactor.ThirtySecond;
                    break;
                case ZoomFactor.ThirtySecond:
                    CurrentZoomFactor = ZoomFactor.Minute;
                    break;
            }
            m_timelineRangeData.SetRangeByCenterTime(centerTime, CurrentZoomFactor, m_scaleDictionary[CurrentZoomFactor], rectTimeline);
        }

        public void ZoomIn(uint centerTime, Rectangle rectTimeline)
        {
            // Moves one level finer; at TenMilliSecond the level stays. Recentring then follows,
            // as in ZoomDown.
            switch (CurrentZoomFactor)
            {
                case ZoomFactor.Minute:
                    CurrentZoomFactor = ZoomFactor.ThirtySecond;
                    break;
                case ZoomFactor.ThirtySecond:
                    CurrentZoomFactor = ZoomFactor.TenSecond;
                    break;
                case ZoomFactor.TenSecond:
                    CurrentZoomFactor = ZoomFactor.Second;
                    break;
                case ZoomFactor.Second:
                    CurrentZoomFactor = ZoomFactor.FiveHandredMilliSecond;
                    break;
                case ZoomFactor.FiveHandredMilliSecond:
                    CurrentZoomFactor = ZoomFactor.HandredMilliSecond;
                    break;
                case ZoomFactor.HandredMilliSecond:
                    CurrentZoomFactor = ZoomFactor.TenMilliSecond;
                    break;
            }
            m_timelineRangeData.SetRangeByCenterTime(centerTime, CurrentZoomFactor, m_scaleDictionary[CurrentZoomFactor], rectTimeline);
        }

        public void Forward()
        {
            // Scrolls by one tick of the current level, for example 100 ms at Second.
            m_timelineRangeData.Forward(m_scaleDictionary[CurrentZoomFactor].IncrementMilliSecond);
        }

        public void Backward()
        {
            m_timelineRangeData.Backward(m_scaleDictionary[CurrentZoomFactor].IncrementMilliSecond);
        }

        /// <summary>
        /// pasitionの値はクリック時のマウスカーソル座標
        /// </summary>
        /// <param name="position">マウスカーソルのX座標。グリッドビューの描画領域における比率に変換される。</param>
        public uint GetTime(Rectangle rectGridView, Rectangle rectTimeline, int position)
        {
            // The ratio is taken over the grid view rectangle. With the grid at X 100 and 400 px
            // wide, a click at 200 gives 0.25, which maps a range of 1000 to 2000 ms to 1250.
            float positionRatio = (float)(position - rectGridView.X) / (float)(rectGridView.Width);
            return m_timelineRangeData.GetTime(positionRatio);
        }

        /// <summary>
        /// パラメータタイムラインのツールスト上にマウスカーソルを持ってきたときに使用するためのメソッド。
        /// タイムラインの描画領域の横幅から比率を取る。
        /// </summary>
        public float? GetTimePosition(uint time, Rectangle rectTimeline)
        {
            // Only times inside the stored range map to a position, given as an offset from the
            // area's left edge: 1500 within 1000 to 2000 over 400 px gives 200. Any other time
            // returns null.
            if (time >= m_timelineRangeData.TimelineStart && time <= m_timelineRangeData.TimelineEnd)
            {
                float ratio = (float)(time - m_timelineRangeData.TimelineStart)
                    / (float)(m_timelineRangeData.TimelineEnd - m_timelineRangeData.TimelineStart);
                return rectTimeline.Width * ratio;
            }
            return null;
        }

        /// <summary>
        /// ToolStrip上をドラッグしたときに使用するメソッド。
        /// ToolStrip上をドラッグすると、表示領域が中央から動く。
        /// </summary>
        public void SetRangeByCenterTime(uint centerTime, Rectangle rectTimeLine)
        {
            m_timelineRangeData.SetRangeByCenterTime(centerTime, CurrentZoomFactor, m_scaleDictionary[CurrentZoomFactor], rectTimeLine);
        }

        /// <summary>
        /// schedule moveツールストリップ編集領域のサイズを変更したときに使用するメソッド。
        /// </summary>
        public void GetTimeLineStartAndEnd(Rectangle rectTimeline, out uint start, out uint end)
        {
            ScaleData currentData = m_scaleDictionary[CurrentZoomFactor];
            int time = m_timelineRangeData.GetStartTime(CurrentZoomFactor, currentData, rectTimeline);
            // Labels at the second-based levels are whole seconds, so they are scaled by 1000 to
            // match the millisecond increments added below.
            start = end = (currentData.Units == "s") ? (uint)time * 1000 : (uint)time;

            float position = m_timelineRangeData.GetScaleOffset(CurrentZoomFactor, currentData, rectTimeline);
            while (true)
            {
                if (CheckUnderZero(rectTimeline, position))
                {
                    position += currentData.ScaleInterval;
                    start += currentData.IncrementMilliSecond;
                    end += currentData.IncrementMilliSecond;
                }
                else if (CheckOverTimelineAreaWidth(rectTimeline, position + currentData.ScaleInterval))
                {
                    break;
                }
                else
                {
                    position += currentData.ScaleInterval;
                    end += currentData.IncrementMilliSecond;
                }
            }
        }

        private void DrawMajorScales(Graphics g, Rectangle rectTimeline, float pos)
        {
            float x = rectTimeline.X + pos;
            // The line stops 8 px above the bottom. DrawMajorScale then passes the same absolute x
            // to listeners, so they can draw at the tick.
            g.DrawLine(Pens.DarkGray, x, rectTimeline.Top, x, rectTimeline.Bottom - 8);
            if (this.DrawMajorScale != null)
            {
                this.DrawMajorScale.Invoke(this, x, g);
            }
        }

        private void DrawScaleText(Graphics g, Rectangle rectTimeline, float pos, string text, Font font)
        {
            // The text box starts at the tick and is as wide as the measured text, so each label
            // sits to the right of its line, aligned to the area's bottom.
            Rectangle stringBounds = new Rectangle((int)(rectTimeline.X + pos), rectTimeline.Top, 0, rectTimeline.Height);
            stringBounds.Width = TextRenderer.MeasureText(text, font).Width;
            TextRenderer.DrawText(g, text, font, stringBounds, Color.DarkGray, TextFormatFlags.Bottom);
        }

        private bool CheckUnderZero(Rectangle rectTimeline, float pos)
        {
            return rectTimeline.X + pos < 0;
        }

        private bool CheckOverTimelineAreaWidth(Rectangle rectTimeline, float pos)
        {
            return rectTimeline.X + pos >= rectTimeline.Right;
        }
        #endregion

        #region Types
        /// <summary>
        /// Ordered from finest to coarsest; ZoomIn and ZoomDown step through it with explicit
        /// cases, not by numeric value.
        /// </summary>
        public enum ZoomFactor { TenMilliSecond, HandredMilliSecond, FiveHandredMilliSecond, Second, TenSecond, ThirtySecond, Minute }

        /// <summary>
        /// Tick settings for one zoom level. IncrementMilliSecond and ScaleInterval give the time
        /// and pixel distance between major ticks, and IncrementValueText is the label step in
        /// Units.
        /// </summary>
        private struct ScaleData
        {
            public uint MaximumWidth;
            public uint IncrementMilliSecond;
            public float ScaleInterval;
            public int IncrementValueText;
            public string Units;

            public ScaleData(uint width = 0, uint incrementMSec = 0, float interval = 0, int incrementValueText = 0, string unit = null)
            {
                MaximumWidth = width;
                IncrementMilliSecond = incrementMSec;
                ScaleInterval = interval;
                IncrementValueText = incrementValueText;
                Units = unit;
            }
        }

        /// <summary>
        /// Holds the visible window in milliseconds. Outside code moves only the start; the end is
        /// rewritten from the start and the page span in AdjustCurrentMilliSecond.
        /// </summary>
        private class TimelineRangeData
        {
            private uint m_timelineStart;
            private uint m_timelineEnd;

            public uint TimelineStart { get { return m_timelineStart; } }
            public uint TimelineEnd { get { return m_timelineEnd; } }

            public TimelineRangeData()
            {
                m_timelineStart = 0;
                m_timelineEnd = 0;

            }

            public void Forward(uint increment)
            {
                // Past the limit the start is set to 60000 itself. AdjustCurrentMilliSecond pulls
                // it back on the next draw so that a full page still fits.
                if (m_timelineStart + increment < MAXIMUM_MILLI_SECOND)
                {
                    m_timelineStart += increment;
                }
                else
                {
                    m_timelineStart = MAXIMUM_MILLI_SECOND;
                }
            }

            public void Backward(uint increment)
            {
                // The comparison comes before the subtraction because the start is unsigned and
                // would wrap around instead of going below 0.
                if (m_timelineStart < increment)
                {
                    m_timelineStart = 0;
                }
                else
                {
                    m_timelineStart -= increment;
                }
            }

            /// <summary>
            /// 開始時間を取得する。スケール上に表示させる時分秒の計算。
            /// </summary>
            public int GetStartTime(ZoomFactor zoomFactor, ScaleData scaleData, Rectangle rectTimeline)
            {
                //スケールの一番細かい間隔で固定する。
                AdjustCurrentMilliSecond(scaleData, rectTimeline);
                // Rounds the start down to the tick spacing and returns it in label units:
                // milliseconds at Second and finer, whole seconds above that. At ThirtySecond,
                // 12345 ms becomes 10000 and then 10. At Minute the clamp leaves the start at 0,
                // because the 60000 ms page fills the whole limit.
                int start = 0;
                switch (zoomFactor)
                {
                    case ZoomFactor.TenMilliSecond:
                        start = (int)m_timelineStart;
                        break;
                    case ZoomFactor.HandredMilliSecond:
                        start = (int)(m_timelineStart - m_timelineStart % 10);
                        break;
                    case ZoomFactor.FiveHandredMilliSecond:
                        start = (int)(m_timelineStart - m_timelineStart % 50);
                        break;
                    case ZoomFactor.Second:
                        start = (int)(m_timelineStart - m_timelineStart % 100);
                        break;
                    case ZoomFactor.TenSecond:
                        start = (int)(m_timelineStart - m_timelineStart % 1000) / 1000;
                        break;
                    case ZoomFactor.ThirtySecond:
                        start = (int)(m_timelineStart - m_timelineStart % 5000) / 1000;
                        break;
                    case ZoomFactor.Minute:
                        start = (int)(m_timelineStart - m_timelineStart % 10000) / 1000;
                        break;
                }
                return start;
            }

            /// <summary>
            /// 最初のスケール線の描画位置の補正値を取得する。
            /// </summary>
            public float GetScaleOffset(ZoomFactor zoomFactor, ScaleData scaleData, Rectangle rectTimeline)
            {
                // Returns minus the pixel distance from the rounded-down tick to the start, so the
                // first tick lands at or left of the area. At TenSecond, a start 250 ms past a
                // second shifts it by a quarter interval. TenMilliSecond and Minute need no shift,
                // because their starts always fall on a tick.
                float position = 0.0f;

                switch (zoomFactor)
                {
                    case ZoomFactor.TenMilliSecond:
                        position = 0.0f;
                        break;
                    case ZoomFactor.HandredMilliSecond:
                        position = scaleData.ScaleInterval * ((float)(m_timelineStart % 10) / 10.0f);
                        break;
                    case ZoomFactor.FiveHandredMilliSecond:
                        position = scaleData.ScaleInterval * ((float)(m_timelineStart % 50) / 50.0f);
                        break;
                    case ZoomFactor.Second:
                        position = scaleData.ScaleInterval * ((float)(m_timelineStart % 100) / 100.0f);
                        break;
                    case ZoomFactor.TenSecond:
                        position = scaleData.ScaleInterval * ((float)(m_timelineStart % 1000) / 1000.0f);
                        break;
                    case ZoomFactor.ThirtySecond:
                        position = scaleData.ScaleInterval * ((float)(m_timelineStart % 5000) / 5000.0f);
                        break;
                    case ZoomFactor.Minute:
                        position = 0.0f;
                        break;
                }

                return position * (-1.0f);
            }

            /// <summary>
            /// Ratios above 1 are capped and negative products set to 0, so the result stays
            /// between the stored start and end.
            /// </summary>
            public uint GetTime(float positionRatio)
            {
                //値が1を超えないように。
                if (positionRatio > 1.0f)
                {
                    positionRatio = 1.0f;
                }
                float t = (m_timelineEnd - m_timelineStart) * positionRatio;
                if (t < 0)
                {
                    t = 0;
                }
                return m_timelineStart + (uint)t;
            }

            /// <summary>
            /// Sets the start half a page before centerTime, where the page is the tick spacing
            /// times the ticks per area. At Second with the width given to SetRectangles this is
            /// 100 × 10 / 2 = 500, so a center of 2000 gives 1500 and a center of 300 gives 0. The
            /// upper limit is applied later, by AdjustCurrentMilliSecond.
            /// </summary>
            public void SetRangeByCenterTime(uint centerTime, ZoomFactor zoomFactor, ScaleData scaleData, Rectangle rectTimeline)
            {
                //タイムラインに表示する最大時分秒 = (1スケールにおける時間 * (タイムラインの横幅 / 1スケールにおけるピクセル数)) / 2;
                float halfPageMillisecond = (float)(scaleData.IncrementMilliSecond * (rectTimeline.Width / scaleData.ScaleInterval));
                halfPageMillisecond /= 2.0f;
                int time = (int)(centerTime);
                time -= (int)halfPageMillisecond;
                if (time < 0)
                {
                    m_timelineStart = 0;
                }
                else
                {
                    m_timelineStart = (uint)time;
                }
            }

            /// <summary>
            /// Clamps the start so that start plus one page stays within 60000, then sets the end.
            /// At Second with a 1000 ms page, a start of 59500 becomes 59000 and the end 60000.
            /// </summary>
            private void AdjustCurrentMilliSecond(ScaleData data, Rectangle rectTimeline)
            {
                float checkMilli = Timeline.MAXIMUM_MILLI_SECOND - (float)(data.IncrementMilliSecond * (rectTimeline.Width / data.ScaleInterval));
                if (m_timelineStart >= checkMilli)
                {
                    m_timelineStart = (uint)checkMilli;
                }

                m_timelineEnd = m_timelineStart;
                m_timelineEnd += (uint)((float)data.IncrementMilliSecond * (rectTimeline.Width / data.ScaleInterval));
            }
        }
        #endregion
    }
}
