/*
 * A custom-drawn list editor for a set of WAV file paths, each carrying a weight between 0 and 1.
 * Files are added through a dialog or by drag-and-drop, and rows can be removed, cleared or reset
 * to a common weight. A weight is edited by a vertical drag or a numeric text box, and any row can
 * be previewed through the global playback. Two dictionaries share the path as key: one holds the
 * weights and is exposed as SampleWeightDictionary, the other holds each row's unscrolled
 * rectangle and stripe colour in ascending Y order. Painting and hit-testing map those rectangles
 * to the screen through GetTemporaryItemRectangle, using a draw offset that bottom-aligns short
 * lists and a scroll offset moved by the wheel, arrows or thumb. Changes are reported through
 * CallUpdateSampleWeightDictionaryEvent, which records their kind in Mode before raising
 * UpdateSampleWeightDictionary, and OnLoad has to run first because it wires the handlers, colours
 * and text box.
 */
using GameSynth.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor
{
    public partial class GameSynthSampleListPanel : UserControl
    {
        /// <summary>
        /// Shared by all instances: the panel whose row is currently playing through
        /// Globals.Playback, or null. ClickPlayStopButton uses it to end another panel's preview
        /// before starting its own, and FinishedPlaybackSample only acts when it equals this
        /// instance.
        /// </summary>
        private static GameSynthSampleListPanel s_currentPlaybackObject;

        //  Constant values.
        private const int ITEM_RECT_HEIGHT = 20;
        /// <summary>
        /// Width of the weight column. The play/stop column to its right reuses the same 25 pixels,
        /// which is why the file-name column is narrowed by WEIGHT_AREA_WIDTH + 25 (50 pixels) in
        /// DrawItem and the mouse handlers.
        /// </summary>
        private const int WEIGHT_AREA_WIDTH = 25;
        /// <summary>
        /// Weight given to files added without an explicit value, and applied to every row by the
        /// set-all button.
        /// </summary>
        private const float DEFAULT_WEIGTH_VALUE = 0.5f;
        /// <summary>
        /// Vertical pixels the mouse must travel, up or down from the anchor, before a drag changes
        /// the weight by one step.
        /// </summary>
        private const int WEIGHT_CHANGING_MOUSE_MOVE_THRESHOLD = 10;
        /// <summary>
        /// One weight step, used both by the drag gesture and as the numeric text box's Increment.
        /// </summary>
        private const float WEIGHT_INCREMENT = 0.1f;
        /// <summary>
        /// Width of the scrollbar drawn inside the right edge of m_pnlList. Rows lose this width
        /// while the scrollbar is shown.
        /// </summary>
        private const int SCROLLBAR_WIDTH = 10;
        /// <summary>
        /// Height of each arrow button at the two ends of the scrollbar. The track is the panel
        /// height minus two of these.
        /// </summary>
        private const int SCROLLBAR_BUTTON_HEIGHT = 10;
        /// <summary>
        /// Lower bound on the thumb height, so that a long list still leaves a thumb that can be
        /// grabbed.
        /// </summary>
        private const int SCROLLBAR_THUMB_MINIMUM_HEIGHT = 10;
        /// <summary>
        /// Tag passed as user data to Globals.Playback.PlaySignal. FinishedPlaybackSample compares
        /// against it so that playback started elsewhere is not treated as this list's preview.
        /// </summary>
        private const string USER_DATA_FOR_PLAY_SIGNAL = "PlayBySampleList";

        //  Values passed by a component caller.
        public Dictionary<string, float> SampleWeightDictionary
        {
            // Returns the internal dictionary itself, so callers see later edits. AddItem and
            // RemoveItem also reach the dictionary through this getter.
            get { return m_sampleWeightDictionary; }
            set
            {
                // Replacing the set resets both dictionaries and the selection before re-adding,
                // so no rectangle from the previous set survives.
                m_sampleWeightDictionary.Clear();
                m_itemRectDictionary.Clear();
                m_selectedSampleName = string.Empty;

                // Each pair goes through AddItem, which assigns the next row slot and recomputes
                // the draw offset. The enumeration order of value therefore becomes the row order.
                foreach (KeyValuePair<string, float> pair in value)
                {
                    AddItem(pair.Key, pair.Value);
                }

                // A single notification with Both covers the whole replacement, rather than one
                // notification per item.
                CallUpdateSampleWeightDictionaryEvent(SamplesChangeModes.Both);

                // Rebuilds the rectangle dictionary in Y order, as RemoveItem and AddItems also do
                // after changing rows.
                AdjustItemRectangleDictionaryOrder();

                this.Refresh();
            }
        }

        //  Values used changing the list state.
        public SamplesChangeModes Mode { get; private set; }
        /// <summary>
        /// Fill colour for the selected row, twice as bright as BackColor in each channel.
        /// </summary>
        private Color m_colorSelectedItem = Color.Transparent;    //  It inits in SetupColors().
        /// <summary>
        /// Fill colour for the row under the mouse when that row is not the selected one.
        /// </summary>
        private Color m_colorHotItem = Color.Transparent;         //  It inits in SetupColors().
        /// <summary>
        /// File path of the selected row. An empty value means no selection, and the mouse handlers
        /// test for it before indexing the dictionaries.
        /// </summary>
        private string m_selectedSampleName = string.Empty;
        /// <summary>
        /// Y of the press, or of the last weight step, during a weight drag. It holds int.MinValue
        /// when no drag is in progress, and m_pnlList_MouseUp restores that value.
        /// </summary>
        private int m_selectedSampleWeightChangeStart = int.MinValue;
        /// <summary>
        /// Distance from the top of the thumb to the point where it was grabbed, so the grab point
        /// stays under the cursor while the thumb is dragged.
        /// </summary>
        private float m_scrollBarThumbMoveStartPoint = -1f;

        //  Collections.
        //  (1) Key: FileName, Value: Weight
        private Dictionary<string, float> m_sampleWeightDictionary;

        //  (2) Key: RelativeFilePath, Value.Item1: Display rectangle, Value.Item2: ItemBackcolor;
        private Dictionary<string, Tuple<Rectangle, Color>> m_itemRectDictionary;

        //  The Y offset applied to every item rectangle.
        //  It is negative when the items exceed the visible area.
        private int m_itemRectDrawOffset;
        //  The scroll amount added to the draw offset.
        private int m_itemRectScrollOffset;

        //  Change the weight value with mouse drag.
        private bool m_bSelectedSampleWeightChanging;
        /// <summary>
        /// Set once a drag has moved at least one step. m_pnlList_MouseClick checks it so that
        /// finishing a drag neither opens the text box nor toggles playback.
        /// </summary>
        private bool m_bSelectedSampleWeightChanged;

        //  ScrollBar.
        private bool m_bScrollBarCaptured;
        /// <summary>
        /// True while the scrollbar thumb is dragged. While it is set, m_pnlList_MouseMove scrolls
        /// instead of changing weights, and the thumb keeps its highlight colour.
        /// </summary>
        private bool m_bSrollBarThumbMoving;
        /// <summary>
        /// Created in SetupNumericTextBox and parented to m_pnlList only while a weight is being
        /// typed. It is removed again on scroll, on a press, on a click elsewhere or at the end of
        /// key input.
        /// </summary>
        private GameSynthNumericTextBox m_numericTextBox;
        /// <summary>
        /// Number of whole rows that fit in m_pnlList, as height / ITEM_RECT_HEIGHT with the
        /// remainder dropped; e.g. a height of 95 gives 4. Having more items than this turns the
        /// scrollbar on.
        /// </summary>
        private int m_thresholdOfScrollBarVisibleItemCount;

        //  Playback.
        private string m_currentPlaybackFileName;

        //  Event processing.
        public event GameSynthSampleListEventHandler UpdateSampleWeightDictionary;
        /// <summary>
        /// Raised on mouse release when Mode is ChangeSamplesWeights. After the set-all button or
        /// keyboard entry, it is raised only when Globals.Patch is a ParticlesPatch.
        /// </summary>
        public event GameSynthSampleListEventHandler FinishedWeightUpdate;
        /// <summary>
        /// Raised before a new preview starts, and not when the current preview is toggled off.
        /// </summary>
        public event GameSynthSampleListEventHandler ClickPlayButton;

        /// <summary>
        /// Kind of the last reported change, read by handlers through Mode: item count only,
        /// weights only, or both when a whole set was loaded or files were added.
        /// </summary>
        public enum SamplesChangeModes
        {
            ChangeSamplesCount = 0,
            ChangeSamplesWeights = 1,
            Both = 2,
        }
        /// <summary>
        /// Handlers receive only the panel and read SampleWeightDictionary and Mode from it.
        /// </summary>
        public delegate void GameSynthSampleListEventHandler(GameSynthSampleListPanel sender);

        //  As a memory of the calculate result.
        //  (int) is a key of a dictionary of FullPath and ShortPath.
        //  (int) is a parameter of "callFromFullPathLength" of GetShortPath().
        //  Required for improve performance of redrawing.
        private Dictionary<int, Dictionary<string, string>> m_dicShortPathDictionaries = new Dictionary<int, Dictionary<string, string>>();

        /// <summary>
        /// Parameterless so the designer can create it. Builds the child controls and both
        /// dictionaries, but leaves event wiring, colours and the text box to OnLoad.
        /// </summary>
        public GameSynthSampleListPanel() //  Support VisualStudio designer.
        {
            InitializeComponent();

            //  Init collections.
            m_sampleWeightDictionary = new Dictionary<string, float>();
            m_itemRectDictionary = new Dictionary<string, Tuple<Rectangle, Color>>();

            //  Boldify this control.
            GUIUtils.SetUpLabels(this.Controls);

            // A panel disposed while it owns the preview stops that preview through
            // FinishedPlaybackSample.
            this.Disposed += GameSynthSampleListPanel_Disposed;
        }

        /// <summary>
        /// Shows parameterName in the header label; everything else is set up as by the
        /// parameterless constructor.
        /// </summary>
        public GameSynthSampleListPanel(string parameterName) : this()
        {
            //  設定名を表示する.
            this.m_lblName.Text = parameterName;
        }

        /// <summary>
        /// Wires all handlers and derives the selection, hover and list colours from the BackColor
        /// in effect at load time, then creates the numeric text box. Later BackColor changes do
        /// not recolour these.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The first computation of the row threshold; OnSizeChanged keeps it current
            // afterwards.
            UpdateThresholdOfScrollBarVisibleItemCount();

            //  Hook up events.
            m_btnAdd.Click += m_btnAdd_Click;
            m_btnClear.Click += m_btnClear_Click;
            m_btnRemove.Click += m_btnRemove_Click;
            m_btnSetAllSameWeight.Click += m_btnSetAllSameWeight_Click;
            m_pnlList.Paint += m_pnlList_Paint;
            m_pnlList.MouseMove += m_pnlList_MouseMove;
            m_pnlList.MouseClick += m_pnlList_MouseClick;
            m_pnlList.MouseLeave += m_pnlList_MouseLeave;
            m_pnlList.MouseWheel += m_pnlList_MouseWheel;
            m_pnlList.MouseDown += m_pnlList_MouseDown;
            m_pnlList.MouseUp += m_pnlList_MouseUp;
            m_pnlList.MouseEnter += m_pnlList_MouseEnter;
            // Dropping is enabled here together with DragEnter, which decides for each drag
            // whether a copy is allowed.
            m_pnlList.AllowDrop = true;
            m_pnlList.DragEnter += m_pnlList_DragEnter;
            m_pnlList.DragDrop += m_pnlList_DragDrop;

            //  Setup colors.
            SetupColors();

            //  Setup numericTextBox with initial values.
            SetupNumericTextBox();

            //  Done so that border does not appear in the designer.
            m_btnAdd.BackColor = Color.FromArgb((byte)87, (byte)89, (byte)94);
            m_btnClear.BackColor = Color.FromArgb((byte)87, (byte)89, (byte)94);
            m_btnRemove.BackColor = Color.FromArgb((byte)87, (byte)89, (byte)94);
            m_btnSetAllSameWeight.BackColor = Color.FromArgb((byte)87, (byte)89, (byte)94);

            // Called last, so subscribers to Load see a fully wired panel.
            base.OnLoad(e);
        }

        /// <summary>
        /// Paints the strip below the list in the same grey the buttons use, then a one-pixel frame
        /// in the list colour around the list area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //  Bottom area.
            base.OnPaintBackground(e);

            Rectangle rect = this.ClientRectangle;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb((byte)87, (byte)89, (byte)94))) 
            {
                // The fill starts at the list's bottom edge and covers the button row. With the
                // designer sizes (list bottom 95, control height 119) it is 24 pixels tall.
                rect.Y = m_pnlList.Bottom;
                rect.Height -= m_pnlList.Bottom;
                e.Graphics.FillRectangle(brush, rect);
            }

            //  Border.
            rect = this.ClientRectangle;
            rect.Width -= 1;
            rect.Height -= 1;
            // The frame starts at the list top, and its height drops the label and the gap above
            // the list. With the designer sizes this is 118 - (14 + 1) = 103 pixels from Y 15,
            // ending at 118.
            rect.Y = m_pnlList.Top;
            rect.Height -= (m_lblName.Height + (m_pnlList.Top - m_lblName.Bottom));
            using (Pen pen = new Pen(m_pnlList.BackColor, 1f))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
        }

        /// <summary>
        /// Recomputes how many rows fit. The item offsets themselves are recomputed only on the
        /// next add or remove.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            UpdateThresholdOfScrollBarVisibleItemCount();
            base.OnSizeChanged(e);
        }

        //  A class using this has to call this function with "Play" button always.
        public void FinishedPlaybackSample()
        {
            // Acts only when the global playback still carries this list's tag and this panel is
            // the recorded owner. Calls made after another panel or another user of the playback
            // took over therefore do nothing.
            if (Globals.Playback.UserData != null &&
                Globals.Playback.UserData.Equals(USER_DATA_FOR_PLAY_SIGNAL) &&
                s_currentPlaybackObject != null && s_currentPlaybackObject.Equals(this))
            {
                Globals.Playback.StopSignal();

                // Invoke needs a window handle; without one, the stored playing file name is left
                // as it is.
                if (this.IsHandleCreated)
                {
                    // Invoke runs the reset on the thread that owns the handle and blocks until it
                    // is done, so this method can also be passed as the playback completion
                    // callback.
                    this.Invoke((MethodInvoker)delegate
                    {
                        m_currentPlaybackFileName = null;
                        m_pnlList.Refresh();
                    });
                }

                // The owner is released after the redraw, so the next preview in any panel starts
                // with no owner recorded.
                s_currentPlaybackObject = null;
            }
        }

        /// <summary>
        /// Setup color schemes with BackColor property.
        /// </summary>
        private void SetupColors()
        {
            //  For selected item backcolor.
            float lightingUp1 = 2.0f;
            // Doubling can exceed 255, hence the clamp; e.g. R 100 gives 200, but R 150 gives 300,
            // which is clamped to 255.
            int r1 = (int)(BackColor.R * lightingUp1);
            int g1 = (int)(BackColor.G * lightingUp1);
            int b1 = (int)(BackColor.B * lightingUp1);
            m_colorSelectedItem = Color.FromArgb(BackColor.A, Math.Max(0, Math.Min(255, r1)), Math.Max(0, Math.Min(255, g1)), Math.Max(0, Math.Min(255, b1)));

            //  For hot item backcolor.
            float lightingUp2 = 1.1f;
            // 1.1 times BackColor in each channel; e.g. R 100 gives 110.
            int r2 = (int)(BackColor.R * lightingUp2);
            int g2 = (int)(BackColor.G * lightingUp2);
            int b2 = (int)(BackColor.B * lightingUp2);
            m_colorHotItem = Color.FromArgb(BackColor.A, Math.Max(0, Math.Min(255, r2)), Math.Max(0, Math.Min(255, g2)), Math.Max(0, Math.Min(255, b2)));

            //  For sample list panel backcolor.
            float lightingDown = 0.3f;
            // 0.3 times BackColor darkens the list area; e.g. R 100 gives 30. Scaling down cannot
            // leave the 0–255 range, but the same clamp is applied.
            int r3 = (int)(BackColor.R * lightingDown);
            int g3 = (int)(BackColor.G * lightingDown);
            int b3 = (int)(BackColor.B * lightingDown);
            m_pnlList.BackColor = Color.FromArgb(BackColor.A, Math.Max(0, Math.Min(255, r3)), Math.Max(0, Math.Min(255, g3)), Math.Max(0, Math.Min(255, b3)));
        }

        /// <summary>
        /// Configures the shared weight editor: range 0 to 1, steps of WEIGHT_INCREMENT, one
        /// decimal, no border, and a colour slightly darker than BackColor.
        /// </summary>
        private void SetupNumericTextBox()
        {
            m_numericTextBox = new GameSynthNumericTextBox();
            // Initial size only; m_pnlList_MouseClick resizes the box and moves it over the weight
            // cell each time it is shown.
            m_numericTextBox.Size = new Size(ITEM_RECT_HEIGHT, WEIGHT_AREA_WIDTH);
            m_numericTextBox.Location = Point.Empty;
            m_numericTextBox.BorderStyle = BorderStyle.None;
            m_numericTextBox.Font = this.Font;
            m_numericTextBox.ForeColor = this.ForeColor;
            m_numericTextBox.Minimum = 0;
            m_numericTextBox.Maximum = 1;
            m_numericTextBox.Value = 0;
            m_numericTextBox.Increment = WEIGHT_INCREMENT;
            m_numericTextBox.IsInteger = false;
            m_numericTextBox.TextAlign = HorizontalAlignment.Center;
            m_numericTextBox.Multiline = false;
            m_numericTextBox.Format = "0.0";

            // 0.9 times each channel; e.g. R 100 gives 90.
            float ratio = 0.9f;
            float r = this.BackColor.R * ratio;
            float g = this.BackColor.G * ratio;
            float b = this.BackColor.B * ratio;
            m_numericTextBox.BackColor = Color.FromArgb(this.BackColor.A, (int)r, (int)g, (int)b);

            // Each value change is written straight into the selected sample's weight, and the end
            // of key input closes the editor.
            m_numericTextBox.ValueChanged += m_numericTextBox_ValueChanged;
            m_numericTextBox.EndOfKeyInput += m_numericTextBox_EndOfKeyInput;
        }

        /// <summary>
        /// Unscrolled slot for row index count, stacked down from Y 0 in steps of ITEM_RECT_HEIGHT
        /// and as wide as the control. With no argument it gives the slot just past the current
        /// last row; e.g. 3 rows give Y 60.
        /// </summary>
        private Rectangle GetItemRectangle(int? count = null)
        {
            if (!count.HasValue) count = m_itemRectDictionary.Count;
            return new Rectangle(0, ITEM_RECT_HEIGHT * count.Value, this.Width, ITEM_RECT_HEIGHT);
        }


        /// <summary>
        /// Stripe colour for row index count: 0.9 of BackColor for even rows and 0.8 for odd rows,
        /// so R 100 gives 90 and 80. With no argument it uses the next free index.
        /// </summary>
        private Color GetItemColor(int? count = null)
        {
            if (!count.HasValue) count = m_itemRectDictionary.Count;

            float lightingUpPerComponent = (count.Value % 2 == 0) ? 0.9f : 0.8f;
            int r = (int)(BackColor.R * lightingUpPerComponent);
            int g = (int)(BackColor.G * lightingUpPerComponent);
            int b = (int)(BackColor.B * lightingUpPerComponent);
            return Color.FromArgb(BackColor.A, r, g, b);
        }
        
        /// <summary>
        /// Appends one row. The rectangle and colour are computed before the new entry is added, so
        /// they use the next free index. Dictionary.Add throws on a path that is already present,
        /// so callers must check first, as AddItems does. Does not redraw or notify.
        /// </summary>
        private void AddItem(string fileName, float weight = DEFAULT_WEIGTH_VALUE)
        {
            SampleWeightDictionary.Add(fileName, weight);

            m_itemRectDictionary.Add(fileName, new Tuple<Rectangle, Color>(GetItemRectangle(), GetItemColor()));
            // With fewer rows than fit, a positive offset pushes the rows down against the bottom
            // of the list; e.g. 4 fitting rows and 2 items give 40, so rows draw at 40 and 60.
            // Otherwise the offset is negative so that the last row ends at the bottom: 6 items
            // give -40.
            if (m_itemRectDictionary.Count < m_thresholdOfScrollBarVisibleItemCount)
            {
                m_itemRectDrawOffset = ITEM_RECT_HEIGHT * (m_thresholdOfScrollBarVisibleItemCount - m_itemRectDictionary.Count);
            }
            else
            {
                m_itemRectDrawOffset = -1 * ITEM_RECT_HEIGHT * (m_itemRectDictionary.Count - m_thresholdOfScrollBarVisibleItemCount);
            }
            // Resetting the scroll offset to 0 shows the bottom of the list, where the newly added
            // row sits.
            m_itemRectScrollOffset = 0;
        }

        /// <summary>
        /// Removes the selected row and moves the selection to a neighbour. Then rebuilds every row
        /// slot in sorted path order and re-clamps the scroll position.
        /// </summary>
        private void RemoveItem()
        {
            // With nothing selected there is no change and no event.
            if(m_selectedSampleName == null || m_selectedSampleName == string.Empty)
            {
                return;
            }

            string before = string.Empty;
            // The neighbour is the entry before the removed one in key order, or the second entry
            // when the first one is removed. With a single item the selection becomes empty.
            if (SampleWeightDictionary.Count > 1)
            {
                List<string> nameList = SampleWeightDictionary.Keys.ToList();
                int index = nameList.IndexOf(m_selectedSampleName);
                if (index == 0)
                {
                    before = nameList[1];
                }
                else
                {
                    before = nameList[index - 1];
                }
            }

            SampleWeightDictionary.Remove(m_selectedSampleName);
            m_itemRectDictionary.Remove(m_selectedSampleName);

            // Reported before the rows are rebuilt; handlers already see the new dictionary
            // contents.
            CallUpdateSampleWeightDictionaryEvent(SamplesChangeModes.ChangeSamplesCount);

            m_selectedSampleName = before;

            // Slots are reassigned by sorted path, so after any removal the rows appear in sorted
            // order regardless of insertion order. Stripe colours are recomputed so they keep
            // alternating.
            List<string> itemRectKeyList = m_itemRectDictionary.Keys.ToList();
            itemRectKeyList.Sort();

            for (int i = 0; i < itemRectKeyList.Count; i++)
            {
                m_itemRectDictionary[itemRectKeyList[i]] = new Tuple<Rectangle, Color>(GetItemRectangle(i), GetItemColor(i));
            }

            // Rebuilds the dictionary in the new Y order, which painting and hit-testing walk from
            // top to bottom.
            AdjustItemRectangleDictionaryOrder();

            // Same offset rule as AddItem. Here the scroll offset is kept but capped at the new
            // maximum; e.g. 5 items with 4 fitting allow at most 20.
            if (m_itemRectDictionary.Count < m_thresholdOfScrollBarVisibleItemCount)
            {
                m_itemRectDrawOffset = ITEM_RECT_HEIGHT * (m_thresholdOfScrollBarVisibleItemCount - m_itemRectDictionary.Count);
                m_itemRectScrollOffset = 0;
            }
            else
            {
                m_itemRectDrawOffset = -1 * ITEM_RECT_HEIGHT * (m_itemRectDictionary.Count - m_thresholdOfScrollBarVisibleItemCount);

                int drawOffsetLimit = Math.Abs(m_itemRectDrawOffset);
                if (m_itemRectScrollOffset > drawOffsetLimit)
                {
                    m_itemRectScrollOffset = drawOffsetLimit;
                }
            }
        }

        /// <summary>
        /// Maps a stored slot to m_pnlList client coordinates by adding the draw and scroll
        /// offsets; e.g. slot Y 0 with draw offset -40 and scroll 20 lands at -20. While the
        /// scrollbar is shown, the width loses SCROLLBAR_WIDTH so rows do not run under it.
        /// </summary>
        private Rectangle GetTemporaryItemRectangle(Rectangle baseRect)
        {
            Rectangle tempRect = baseRect;
            tempRect.Y += m_itemRectDrawOffset;
            tempRect.Y += m_itemRectScrollOffset;
            if (m_itemRectDictionary.Count > m_thresholdOfScrollBarVisibleItemCount)
            {
                tempRect.Width -= SCROLLBAR_WIDTH;
            }
            return tempRect;
        }

        /// <summary>
        /// Shows earlier rows by moving all rows down one row height. The cap is the size of the
        /// negative draw offset, at which the first row sits at the top.
        /// </summary>
        private void ItemScrollUp()
        {
            m_itemRectScrollOffset += ITEM_RECT_HEIGHT;

            //  Limit to negative value.
            int drawOffsetLimit = Math.Abs(m_itemRectDrawOffset);
            if (m_itemRectScrollOffset > drawOffsetLimit)
            {
                m_itemRectScrollOffset = drawOffsetLimit;
            }

            // The text box is placed in row coordinates, so it is hidden rather than left over a
            // different row.
            m_pnlList.Controls.Remove(m_numericTextBox);
        }

        /// <summary>
        /// Shows later rows. A scroll offset of 0 is the bottom end, where the last row touches the
        /// panel bottom.
        /// </summary>
        private void ItemScrollDown()
        {
            m_itemRectScrollOffset -= ITEM_RECT_HEIGHT;
            if (m_itemRectScrollOffset < 0)
            {
                m_itemRectScrollOffset = 0;
            }

            m_pnlList.Controls.Remove(m_numericTextBox);
        }

        /// <summary>
        /// Paints one row: background, file name shortened to fit, weight with one decimal,
        /// play/stop glyph, and separators between the three columns. itemRect is already in panel
        /// coordinates and is reused as the cursor for each column.
        /// </summary>
        private void DrawItem(Graphics g, KeyValuePair<string, Tuple<Rectangle, Color>> pair, Rectangle itemRect, SolidBrush brush, Point mouseClientPos)
        {
            //  For drawing list items seem like tables.
            List<Rectangle> tableBorderPositionList = new List<Rectangle>();

            // Display filename of an item.

            //  Back ground is drawn.
            brush.Color = pair.Value.Item2;
            // Selection wins over hover; other rows keep their stripe colour.
            if (pair.Key == m_selectedSampleName)
            {
                brush.Color = m_colorSelectedItem;
            }
            else if (itemRect.Contains(mouseClientPos))    //  It is Mouse hover case
            {
                brush.Color = m_colorHotItem;
            }
            g.FillRectangle(brush, itemRect);

            //  Filename area.
            itemRect.Width -= (WEIGHT_AREA_WIDTH + 25);

            // Shortened names are cached per column width and then per path. A new width starts
            // its own bucket, so names measured at earlier widths stay cached.
            if (!m_dicShortPathDictionaries.ContainsKey(itemRect.Width))
            {
                m_dicShortPathDictionaries.Add(itemRect.Width, new Dictionary<string, string>());
            }

            if (!m_dicShortPathDictionaries[itemRect.Width].ContainsKey(pair.Key))
            {
                // TextFormatFlags.ModifyString makes MeasureText write the shortened text into the
                // string it is given. A copy is passed so the dictionary key stays unchanged, and
                // the result is cut at the first NUL because the string keeps its original length.
                string fullOrShortFileName = string.Copy(pair.Key);
                TextRenderer.MeasureText(fullOrShortFileName, Font, itemRect.Size, TextFormatFlags.ModifyString | TextFormatFlags.PathEllipsis);
                m_dicShortPathDictionaries[itemRect.Width].Add(pair.Key, fullOrShortFileName.Split('\0')[0]);
            }

            TextRenderer.DrawText(g, m_dicShortPathDictionaries[itemRect.Width][pair.Key], this.Font, itemRect, this.ForeColor, TextFormatFlags.VerticalCenter);

            // The weight column starts at the file column's right edge and is WEIGHT_AREA_WIDTH
            // wide.
            itemRect.X = itemRect.Right;
            itemRect.Width = WEIGHT_AREA_WIDTH;
            // Only X, Top and Bottom of these entries are read when the separators are drawn
            // below.
            tableBorderPositionList.Add(new Rectangle(itemRect.X, itemRect.Top, itemRect.X, itemRect.Bottom));

            //  Weight area.
            TextRenderer.DrawText(g, m_sampleWeightDictionary[pair.Key].ToString("0.0"), this.Font, itemRect, this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

            //  Draw play/stop button.
            itemRect.X = itemRect.Right;
            tableBorderPositionList.Add(new Rectangle(itemRect.X, itemRect.Top, itemRect.X, itemRect.Bottom));
            // The play/stop column keeps the width of the weight column, 25 pixels.
            DrawPlayStopButton(g, itemRect, pair.Key);

            //  Table borderline.
            using (Pen pen = new Pen(this.BackColor, 1f))
            {
                // Separators are drawn in BackColor after the cell contents, so they lie on top of
                // any text that reaches the column edge.
                tableBorderPositionList.ForEach(rect =>
                {
                    g.DrawLine(pen, rect.X, rect.Top, rect.X, rect.Bottom);
                });
            }
        }

        /// <summary>
        /// Draws a triangle for rows not playing and a square for the playing row, placed by
        /// fractions of the cell. A 25×20 cell at (x, y) gives a triangle at (x+8, y+5), (x+16,
        /// y+10), (x+8, y+15), and a square from (x+8, y+5) to (x+16, y+14).
        /// </summary>
        private void DrawPlayStopButton(Graphics g, Rectangle buttonBounds, string fileName)
        {
            SmoothingMode oldSmoothingMode = g.SmoothingMode;
            //  Get a display position of the play and stop button.
            List<Point> points = new List<Point>();

            // Only the triangle is drawn with anti-aliasing; the square keeps the caller's
            // smoothing mode.
            if (m_currentPlaybackFileName != fileName)    //  Play button.
            {
                g.SmoothingMode = SmoothingMode.HighQuality;

                points.Add(new Point(buttonBounds.X + (int)(buttonBounds.Width * 0.35f), buttonBounds.Y + (int)(buttonBounds.Height * 0.25f)));
                points.Add(new Point(buttonBounds.X + (int)(buttonBounds.Width * 0.65f), buttonBounds.Y + (int)(buttonBounds.Height * 0.5f)));
                points.Add(new Point(buttonBounds.X + (int)(buttonBounds.Width * 0.35f), buttonBounds.Y + (int)(buttonBounds.Height * 0.75f)));
            }
            else    //  Stop button.
            {
                points.Add(new Point(buttonBounds.X + (int)(buttonBounds.Width * 0.35f), buttonBounds.Y + (int)(buttonBounds.Height * 0.275f)));
                points.Add(new Point(buttonBounds.X + (int)(buttonBounds.Width * 0.65f), buttonBounds.Y + (int)(buttonBounds.Height * 0.275f)));
                points.Add(new Point(buttonBounds.X + (int)(buttonBounds.Width * 0.65f), buttonBounds.Y + (int)(buttonBounds.Height * 0.725f)));
                points.Add(new Point(buttonBounds.X + (int)(buttonBounds.Width * 0.35f), buttonBounds.Y + (int)(buttonBounds.Height * 0.725f)));
            }

            //  Draw play/stop button.
            if (buttonBounds.Contains(m_pnlList.PointToClient(Control.MousePosition)))
            {
                //  Draw highlighted play/stop button.
                g.FillPolygon(Brushes.Wheat, points.ToArray());
            }
            else
            {
                g.FillPolygon(Brushes.White, points.ToArray());
            }

            // Restored so that later drawing in the same paint is unaffected.
            g.SmoothingMode = oldSmoothingMode;
        }

        /// <summary>
        /// Hit-tests the cursor against rows in display order. If the cursor is over no row, the
        /// previous selection stays.
        /// </summary>
        private void UpdateSelectedSampleName()
        {
            Point mousePoint = m_pnlList.PointToClient(Control.MousePosition);
            foreach (KeyValuePair<string, Tuple<Rectangle, Color>> pair in m_itemRectDictionary)
            {
                Rectangle tempItemRect = GetTemporaryItemRectangle(pair.Value.Item1);
                // Rows are in ascending Y order, so the first row below the panel ends the search.
                if(tempItemRect.Top > m_pnlList.Height)
                {
                    return;
                }

                // Rows scrolled entirely above the panel cannot be selected.
                if (tempItemRect.Bottom >= 0 && tempItemRect.Contains(mousePoint))
                {
                    m_selectedSampleName = pair.Key;
                    return;
                }
            }
        }

        /// <summary>
        /// Decides on a mouse press whether a weight drag starts, which happens only when the press
        /// lands in the selected row's weight column. The Y is recorded in either case as the
        /// anchor for ChangeSelectedSampleWeight.
        /// </summary>
        private void CheckSelectedSampleWeightChangeStart()
        {
            if (m_selectedSampleName == string.Empty)
            {
                return;
            }

            Point mousePoint = m_pnlList.PointToClient(Control.MousePosition);
            Rectangle rect = GetTemporaryItemRectangle(m_itemRectDictionary[m_selectedSampleName].Item1);
            // Subtracting 50 (weight plus play column) leaves the file column, whose right edge is
            // where the weight column starts.
            rect.Width -= 50;
            rect.X = rect.Right;
            rect.Width = WEIGHT_AREA_WIDTH;

            m_bSelectedSampleWeightChanging = rect.Contains(mousePoint);
            m_selectedSampleWeightChangeStart = mousePoint.Y;
        }

        /// <summary>
        /// Maps the thumb position to a scroll offset. The thumb's top within the track, as a
        /// fraction of how far the thumb can travel, picks a point between the top end (|draw
        /// offset|) and the bottom end (0).
        /// </summary>
        private void MoveScrollBarFromThumb(float mouseY)
        {
            float realRange = GetScrollBarRealRange();
            float pixcelRange = GetScrollBarPixcelRange();

            // Returns when there is nothing to scroll or no room for the thumb to move, which
            // avoids dividing by zero.
            if (realRange == 0 || pixcelRange <= 0)
            {
                return;
            }

            //  Baseline is scroll track area and not client area of m_pnlList.
            float mouseYOffset = mouseY - (SCROLLBAR_BUTTON_HEIGHT + m_scrollBarThumbMoveStartPoint);
            // Thumb top relative to the track, clamped to the thumb's travel.
            if(mouseYOffset < 0)
            {
                mouseYOffset = 0;
            }
            else if(mouseYOffset > pixcelRange)
            {
                mouseYOffset = pixcelRange;
            }

            float ratio = mouseYOffset / pixcelRange;
            // e.g. 6 items, 4 fitting and a list 80 high give a travel of 40 and a scroll range of
            // 40. A thumb top 30 down the track gives ratio 0.75 and a scroll offset of 40 - 30 =
            // 10.
            m_itemRectScrollOffset = Math.Abs(m_itemRectDrawOffset) - (int)(ratio * (ScrollBarValueMaximum - ITEM_RECT_HEIGHT));
        }

        /// <summary>
        /// The weight value is increased/decreased in steps as the mouse cursor moves from the point where it was pressed.
        /// e.g.  The weight is increased by 0.1 for 10 pixels upward.
        /// </summary>
        /// <param name="mouseY"></param>
        private void ChangeSelectedSampleWeight(int mouseY)
        {
            float weight = m_sampleWeightDictionary[m_selectedSampleName];
            // A negative diff means the mouse moved up from the anchor, which raises the weight.
            int diff = mouseY - m_selectedSampleWeightChangeStart;
            if (diff <= -WEIGHT_CHANGING_MOUSE_MOVE_THRESHOLD)
            {
                weight += WEIGHT_INCREMENT;
                // The anchor moves only while the result stays inside the range; at the limit it
                // stays put, so further movement keeps producing the same clamped value. E.g.
                // weight 0.5, a press at Y 100 and a move to 89: diff -11 gives 0.6 and the anchor
                // becomes 89.
                if (weight < 1)
                {
                    m_selectedSampleWeightChangeStart = mouseY;
                }
                // Marks the gesture as a drag, so the click that follows it is ignored.
                m_bSelectedSampleWeightChanged = true;
            }
            else if (diff >= WEIGHT_CHANGING_MOUSE_MOVE_THRESHOLD)
            {
                weight -= WEIGHT_INCREMENT;
                if (weight > 0)
                {
                    m_selectedSampleWeightChangeStart = mouseY;
                }
                m_bSelectedSampleWeightChanged = true;
            }

            // Called on every move; the value is stored and the event raised only when the clamped
            // value differs.
            UpdateSelectedSampleWeight(weight);
        }

        /// <summary>
        /// Stores value clamped to 0–1 for the selected sample, and notifies with
        /// ChangeSamplesWeights only if the stored value changed. E.g. 1.1 is stored as 1, and a
        /// second 1.1 raises nothing.
        /// </summary>
        private void UpdateSelectedSampleWeight(float value)
        {
            float beforeWeight = m_sampleWeightDictionary[m_selectedSampleName];
            m_sampleWeightDictionary[m_selectedSampleName] = Math.Min(1, Math.Max(0, value));

            if (beforeWeight != m_sampleWeightDictionary[m_selectedSampleName])
            {
                CallUpdateSampleWeightDictionaryEvent(SamplesChangeModes.ChangeSamplesWeights);
            }
        }

        private void CallUpdateSampleWeightDictionaryEvent(SamplesChangeModes mode)
        {
            // Mode is set before raising, so handlers can read from the sender what changed. It
            // keeps this value until the next notification.
            Mode = mode;
            if (UpdateSampleWeightDictionary != null) UpdateSampleWeightDictionary(this);
        }

        private void AdjustItemRectangleDictionaryOrder()
        {
            //  Sort a value of the dictionary according to the Y coordinate.
            List<KeyValuePair<string, Tuple<Rectangle, Color>>> tmp = m_itemRectDictionary.ToList();
            tmp.Sort((i1, i2) =>
            {
                return i1.Value.Item1.Y - i2.Value.Item1.Y;
            });
            // A new dictionary is built with its entries inserted in ascending stored Y, the order
            // that the drawing and hit-testing loops walk.
            m_itemRectDictionary = tmp.ToDictionary(item => item.Key, item => item.Value);
        }

        private void UpdateThresholdOfScrollBarVisibleItemCount()
        {
            // Integer division drops a partial row; e.g. heights of 80 and 99 both give 4.
            m_thresholdOfScrollBarVisibleItemCount = m_pnlList.Height / ITEM_RECT_HEIGHT;
        }

        /// <summary>
        /// Handles a click on the play/stop column of the selected row. rect arrives as the weight
        /// cell and is shifted one cell right. The file is read completely first, and nothing
        /// happens if reading fails.
        /// </summary>
        private void ClickPlayStopButton(Point mouseLocation, Rectangle rect)
        {
            //  The area of play/stop button.
            rect.X = rect.Right;
            if (rect.Contains(mouseLocation))   //  It is mouse hover case.
            {
                //  Read wav file.
                WaveFile wav = new WaveFile(m_selectedSampleName);
                if(wav.ReadAll() == WaveFile.Result.Success)
                {
                    //  Convert WaveFile to AudioFile.
                    AudioFile audioFile = AudioUtils.ToAudioFile(wav);
                    // Clicking the row that is playing stops it, so the button acts as a toggle.
                    if (m_currentPlaybackFileName == m_selectedSampleName)
                    {
                        FinishedPlaybackSample();
                        return;
                    }
                    else
                    {
                        //  Since a playback signal is stopped, it executes the operation at the time of click.
                        if (ClickPlayButton != null) ClickPlayButton(this);

                        // Another panel's preview is ended through the shared owner field before
                        // this one starts.
                        if (s_currentPlaybackObject != null) s_currentPlaybackObject.FinishedPlaybackSample();

                        if (m_currentPlaybackFileName != m_selectedSampleName)  //  If it goes through here, it is still driving the sound of another item.
                        {
                            Globals.Playback.StopSignal();
                        }
                        // Set before PlaySignal so that the redraw below already shows the stop
                        // glyph for this row.
                        m_currentPlaybackFileName = m_selectedSampleName;
                        // FinishedPlaybackSample is handed over as the completion callback,
                        // together with this list's tag.
                        Globals.Playback.PlaySignal(audioFile, FinishedPlaybackSample, USER_DATA_FOR_PLAY_SIGNAL); //  Play.

                        //  Redraw.
                        this.Invoke((MethodInvoker)delegate
                        {
                            m_pnlList.Refresh();
                        });

                        // Recorded last; the FinishedPlaybackSample call above still used the
                        // previous owner.
                        s_currentPlaybackObject = this;
                    }
                }
            }
        }

        /// <summary>
        /// Adds files in sorted order, skipping paths already listed and stopping at the first file
        /// whose WAV header cannot be read; files before it stay added. Then reports once with
        /// Both, restores the cursor, reorders and redraws. Finally it shows one message listing
        /// skipped duplicates and one with the read error.
        /// </summary>
        private void AddItems(List<string> fileNames)
        {
            // Sorts the caller's list in place.
            fileNames.Sort();

            //  Change mouse cursor
            Globals.MainForm.Cursor = Cursors.WaitCursor;

            List<string> alreadyExistsFileNames = new List<string>();
            string errorText = null;
            foreach (string fileName in fileNames)
            {
                //  Skip the same named file
                if (m_sampleWeightDictionary.ContainsKey(fileName))
                {
                    alreadyExistsFileNames.Add(fileName);
                    continue;
                }
                else //  Verify the file provided does indeed exist as a WAV file.
                {
                    WaveFile tempWave = new WaveFile(fileName);
                    WaveFile.Result result = tempWave.ReadHeader();
                    if (result != WaveFile.Result.Success) 
                    {
                        errorText = tempWave.GetLastResultText();
                        // break ends the loop, so later files in the batch are neither checked nor
                        // added.
                        break;
                    }
                }
                AddItem(fileName);
            }
            // Raised even when nothing was added, e.g. when every file was a duplicate.
            CallUpdateSampleWeightDictionaryEvent(SamplesChangeModes.Both);
            Globals.MainForm.Cursor = System.Windows.Forms.Cursors.Default;

            AdjustItemRectangleDictionaryOrder();
            Refresh();

            if(alreadyExistsFileNames.Count != 0)
            {
                string alreadyExistsMessage = "These files are already in the " + 
                    "sample list and have not been added: ";
                foreach(string name in alreadyExistsFileNames)
                {
                    alreadyExistsMessage += Environment.NewLine + "* " + name;
                }

                GameSynthMessageBox.Show(this,
                    alreadyExistsMessage,
                    "Message",
                    GameSynthMessageBox.Buttons.Ok,
                    GameSynthMessageBox.Types.Message);
            }

            if(errorText != null)
            {
                GameSynthMessageBox.Show(this,
                    errorText,
                    "Error",
                    GameSynthMessageBox.Buttons.Ok,
                    GameSynthMessageBox.Types.Error);
            }
        }

        #region ------ ScrollBar.
        private Rectangle GetScrollBarRectangle()
        {
            // Right-hand column of m_pnlList, SCROLLBAR_WIDTH wide and the full panel height. The
            // arrow buttons, track and thumb are laid out inside it.
            return new Rectangle(m_pnlList.Width - SCROLLBAR_WIDTH, 0, SCROLLBAR_WIDTH, m_pnlList.Height);
        }

        /// <summary>
        /// Calculation of the position of the slider up and down the track.
        /// </summary>
        /// <returns></returns>
        private RectangleF GetScrollBarThumbRectangle()
        {
            Rectangle scrollBarRect = GetScrollBarRectangle();
            // The thumb's Y is the arrow height plus the offset from GetScrollBarThumbTopOffset.
            return new RectangleF(scrollBarRect.X, scrollBarRect.Top + SCROLLBAR_BUTTON_HEIGHT + GetScrollBarThumbTopOffset(), scrollBarRect.Width, GetScrollBarThumbHeight());
        }

        /// <summary>
        /// Calculation of the maximum value of the track.
        /// </summary>
        /// <returns></returns>
        private float GetScrollBarTrackHeight()
        {
            // e.g. a panel 80 high leaves a 60-pixel track.
            return GetScrollBarRectangle().Height - SCROLLBAR_BUTTON_HEIGHT * 2f;
        }
        /// <summary>
        /// Calculation of the height of the slider in the scroll bar.
        /// </summary>
        /// <returns></returns>
        private float GetScrollBarThumbHeight()
        {
            float trackHeight = GetScrollBarTrackHeight();
            // The thumb's share of the track is the share of the scroll range that one row
            // represents. E.g. 6 items with 4 fitting give a maximum of 60, and 20/60 of a
            // 60-pixel track is 20 pixels. The result is then clamped between
            // SCROLLBAR_THUMB_MINIMUM_HEIGHT and the track height.
            float thumbHeight = (float)(ITEM_RECT_HEIGHT / ScrollBarValueMaximum) * trackHeight;

            if (thumbHeight > trackHeight)
            {
                thumbHeight = trackHeight;
            }
            else if (thumbHeight < SCROLLBAR_THUMB_MINIMUM_HEIGHT)
            {
                thumbHeight = SCROLLBAR_THUMB_MINIMUM_HEIGHT;
            }

            return thumbHeight;
        }

        private float ScrollBarValueMaximum
        {
            // Scroll range plus one row: row height times (items minus fitting rows plus 1); e.g.
            // 6 items and 4 fitting give 20 × 3 = 60.
            get { return ITEM_RECT_HEIGHT * (m_itemRectDictionary.Count - (float)(m_thresholdOfScrollBarVisibleItemCount - 1)); }
        }

        /// <summary>
        /// Calculation of the slider's current position in the scroll bar.
        /// </summary>
        /// <returns></returns>
        private float GetScrollBarThumbTopOffset()
        {
            // Thumb offset = fraction × travel. E.g. scroll 0 with draw offset -40 gives fraction
            // 1, which puts the thumb at the bottom of a 40-pixel travel.
            float topOffsetStepValue = GetScrollBarThumbTopOffsetStepValue();
            float topOffsetMoveableRange = (float)GetScrollBarPixcelRange();
            return (topOffsetStepValue * topOffsetMoveableRange);
        }
        private float GetScrollBarThumbTopOffsetStepValue()
        {
            // |draw + scroll| / range: 1 at the bottom end (scroll 0) and 0 at the top end (scroll
            // = |draw|).
            return (Math.Abs((float)m_itemRectDrawOffset + m_itemRectScrollOffset) / GetScrollBarRealRange());
        }
        private float GetScrollBarRealRange()
        {
            // Equals |draw offset| while the scrollbar is shown; e.g. 60 - 20 = 40 for 6 items
            // with 4 fitting.
            return (ScrollBarValueMaximum - ITEM_RECT_HEIGHT);
        }
        private float GetScrollBarPixcelRange()
        {
            // Pixels the thumb can travel: the track height minus the thumb height.
            return (GetScrollBarTrackHeight() - GetScrollBarThumbHeight());
        }

        private Rectangle GetScrollBarUpButtonRectangle()
        {
            Rectangle scrollBarRect = GetScrollBarRectangle();
            // 10 pixels high at the top of the scrollbar column, and one pixel narrower than the
            // column.
            return new Rectangle(scrollBarRect.X, scrollBarRect.Y, scrollBarRect.Width - 1, SCROLLBAR_BUTTON_HEIGHT);
        }

        private Rectangle GetScrollBarDownButtonRectangle()
        {
            Rectangle scrollBarRect = GetScrollBarRectangle();
            // 10 pixels high at the bottom of the scrollbar column, and one pixel narrower than
            // the column.
            return new Rectangle(scrollBarRect.X, scrollBarRect.Bottom - SCROLLBAR_BUTTON_HEIGHT, scrollBarRect.Width - 1, SCROLLBAR_BUTTON_HEIGHT);
        }

        private void DrawScrollBar(Graphics g)
        {
            // The thumb is drawn last, so it lies over the track line.
            g.SmoothingMode = SmoothingMode.HighQuality;
            Rectangle scrollBarRect = GetScrollBarRectangle();
            DrawScrollBarUpButton(g, scrollBarRect);
            DrawScrollBarDownButton(g, scrollBarRect);
            DrawScrollBarTrack(g, scrollBarRect);
            DrawScrollBarThumb(g);
        }

        private void DrawScrollBarUpButton(Graphics g, Rectangle scrollBarRect)
        {
            Rectangle upArrow = GetScrollBarUpButtonRectangle();
            List<PointF> pt1 = new List<PointF>();
            // Apex at the top centre; the base Y uses the button height directly, which matches
            // because the button starts at Y 0. The first point is repeated to close the shape.
            pt1.Add(new PointF(scrollBarRect.X + upArrow.Width / 2f, upArrow.Top));
            pt1.Add(new PointF(upArrow.X, upArrow.Height - 4));
            pt1.Add(new PointF(scrollBarRect.X + upArrow.Width, upArrow.Height - 4));
            pt1.Add(new PointF(scrollBarRect.X + upArrow.Width / 2f, upArrow.Top));

            using (SolidBrush brush = new SolidBrush(GetButtonTriangleColor(upArrow)))
            {
                g.FillPolygon(brush, pt1.ToArray());
            }
        }

        private void DrawScrollBarDownButton(Graphics g, Rectangle scrollBarRect)
        {
            Rectangle downArrow = GetScrollBarDownButtonRectangle();

            List<PointF> pt2 = new List<PointF>();
            // Base 4 pixels below the button top and apex at its bottom edge, so the triangle
            // points down.
            pt2.Add(new PointF(downArrow.X, downArrow.Top + 4));
            pt2.Add(new PointF(scrollBarRect.X + downArrow.Width / 2, downArrow.Bottom));
            pt2.Add(new PointF(scrollBarRect.X + downArrow.Width, downArrow.Top + 4));
            pt2.Add(new PointF(downArrow.X, downArrow.Top + 4));

            using (SolidBrush brush = new SolidBrush(GetButtonTriangleColor(downArrow)))
            {
                g.FillPolygon(brush, pt2.ToArray());
            }
        }

        private Color GetButtonTriangleColor(Rectangle buttonRect)
        {
            Color clr;
            // Hovered while pressed gives 211 grey, hovered only 128, and idle 169.
            // m_bScrollBarCaptured is set by a press anywhere in the list.
            if (buttonRect.Contains(m_pnlList.PointToClient(Control.MousePosition)))
            {
                if (m_bScrollBarCaptured)
                {
                    clr = Color.FromArgb(211, 211, 211);
                }
                else
                {
                    clr = Color.FromArgb(128, 128, 128);
                }
            }
            else
            {
                clr = Color.FromArgb(169, 169, 169);
            }
            return clr;
        }

        private void DrawScrollBarTrack(Graphics g, Rectangle scrollBarRect)
        {
            using (Pen pen = new Pen(Color.FromArgb(63, 67, 70), 2f))
            {
                // The 2-pixel line down the middle of the column is drawn without anti-aliasing,
                // and HighQuality is put back as DrawScrollBar set it.
                g.SmoothingMode = SmoothingMode.Default;
                float X = scrollBarRect.Left + scrollBarRect.Width / 2f;
                int upArrowY = scrollBarRect.Top + SCROLLBAR_BUTTON_HEIGHT;
                int downArrowY = scrollBarRect.Bottom - SCROLLBAR_BUTTON_HEIGHT;
                g.DrawLine(pen, X, upArrowY, X, downArrowY);
                g.SmoothingMode = SmoothingMode.HighQuality;
            }
        }

        private void DrawScrollBarThumb(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.Default;
            RectangleF thumbRect = GetScrollBarThumbRectangle();
            // The thumb is shifted 1 pixel right. GetScrollBarThumbColor tests hover against this
            // shifted rectangle, while m_pnlList_MouseDown hit-tests the unshifted one.
            thumbRect.X += 1;
            using (SolidBrush thumbBrush = new SolidBrush(GetScrollBarThumbColor(thumbRect)))
            {
                g.FillRectangle(thumbBrush, thumbRect);
            }
        }

        private Color GetScrollBarThumbColor(RectangleF thumbRect)
        {
            Color clr;
            // Lighter while hovered or dragged, so the thumb stays highlighted when a drag moves
            // the cursor off it.
            if (thumbRect.Contains(m_pnlList.PointToClient(Control.MousePosition)) || m_bSrollBarThumbMoving)
            {
                clr = Color.FromArgb(73, 73, 79);
            }
            else
            {
                clr = Color.FromArgb(56, 56, 61);
            }
            return clr;
        }
        #endregion

        #region ------ Event handlers.
        private void GameSynthSampleListPanel_Disposed(object sender, EventArgs e)
        {
            FinishedPlaybackSample();
        }

        /// <summary>
        /// Add wave files chosen in a file dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            // Multi-select dialog limited to .wav files, opening in the configured audio assets
            // folder. Cancelling leaves the list unchanged.
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "Wave file (*.wav)|*.wav";
                ofd.FilterIndex = 1;
                ofd.InitialDirectory = Globals.Settings.AudioAssetsPath;
                ofd.Multiselect = true;

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    List<string> fileNames = ofd.FileNames.ToList();
                    fileNames.Sort();
                    AddItems(fileNames);
                }
            }
        }

        private void m_btnClear_Click(object sender, EventArgs e)
        {
            // Empties both dictionaries and the selection and reports ChangeSamplesCount. The draw
            // and scroll offsets keep their values until the next add or remove.
            SampleWeightDictionary.Clear();
            m_itemRectDictionary.Clear();
            m_selectedSampleName = string.Empty;

            CallUpdateSampleWeightDictionaryEvent(SamplesChangeModes.ChangeSamplesCount);

            this.Refresh();
        }

        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            // RemoveItem does not redraw, so the whole control is refreshed here.
            RemoveItem();
            this.Refresh();
        }

        private void m_btnSetAllSameWeight_Click(object sender, EventArgs e)
        {
            // The keys are copied to a list first, so the dictionary is not being enumerated while
            // it is written.
            foreach (string key in m_sampleWeightDictionary.Keys.ToList())
            {
                m_sampleWeightDictionary[key] = DEFAULT_WEIGTH_VALUE;
            }
            m_pnlList.Refresh();
            // Raised even if every weight was already at the default.
            CallUpdateSampleWeightDictionaryEvent(SamplesChangeModes.ChangeSamplesWeights);

            if (Globals.Patch is ParticlesPatch && Mode == SamplesChangeModes.ChangeSamplesWeights && FinishedWeightUpdate != null)
            {
                FinishedWeightUpdate(this);
            }
        }

        private void m_pnlList_Paint(object sender, PaintEventArgs e)
        {
            // Rows are painted top to bottom over the cleared list colour, then the scrollbar when
            // rows exceed what fits, then the left, right and top border lines. The bottom edge is
            // left to the frame drawn in OnPaintBackground.
            e.Graphics.Clear(m_pnlList.BackColor);

            Point mouseClientPos = m_pnlList.PointToClient(Control.MousePosition);
            using (SolidBrush brush = new SolidBrush(m_pnlList.BackColor))
            {
                //  Items.
                foreach (KeyValuePair<string, Tuple<Rectangle, Color>> pair in m_itemRectDictionary)
                {
                    Rectangle itemRect = GetTemporaryItemRectangle(pair.Value.Item1);
                    // Rows are in Y order, so the first row starting below the panel ends the
                    // loop. Rows entirely above the panel are skipped.
                    if (itemRect.Top > m_pnlList.Height)
                    {
                        break;
                    }
                    else if (!m_pnlList.ClientRectangle.IntersectsWith(itemRect))
                    {
                        continue;
                    }
                    DrawItem(e.Graphics, pair, itemRect, brush, mouseClientPos);
                }
            }

            //  ScrollBar.
            if (m_itemRectDictionary.Count > m_thresholdOfScrollBarVisibleItemCount)
            {
                DrawScrollBar(e.Graphics);
            }

            //  Border.
            using (Pen pen = new Pen(m_pnlList.BackColor, 1f))
            {
                e.Graphics.DrawLine(pen, 0, 0, 0, m_pnlList.Height);
                e.Graphics.DrawLine(pen, m_pnlList.Width - 1, 0, m_pnlList.Width - 1, m_pnlList.Height);
                e.Graphics.DrawLine(pen, 0, 0, m_pnlList.Width - 1, 0);
            }
        }

        private void m_pnlList_MouseMove(object sender, MouseEventArgs e)
        {
            // A thumb drag takes priority over a weight drag. The list is redrawn on every move so
            // that hover colours follow the cursor.
            if (m_bSrollBarThumbMoving)
            {
                MoveScrollBarFromThumb(e.Y);
            }
            else if (m_bSelectedSampleWeightChanging)
            {
                ChangeSelectedSampleWeight(e.Y);
            }
            m_pnlList.Refresh();
        }

        private void m_pnlList_MouseClick(object sender, MouseEventArgs e)
        {
            // Windows Forms raises MouseClick before MouseUp, so m_bSelectedSampleWeightChanged
            // still reflects the drag that just ended. The handler acts on the row selected by the
            // preceding MouseDown.
            if (!m_bSelectedSampleWeightChanged && m_selectedSampleName != string.Empty)
            {
                //  Weight area.
                Rectangle rect = GetTemporaryItemRectangle(m_itemRectDictionary[m_selectedSampleName].Item1);
                // Weight cell: the row minus 50 pixels for the file column, then 25 pixels wide.
                rect.Width -= (WEIGHT_AREA_WIDTH + 25);
                rect.X = rect.Right;
                rect.Width = WEIGHT_AREA_WIDTH;
                if (rect.Contains(e.Location))
                {
                    m_numericTextBox.Value = m_sampleWeightDictionary[m_selectedSampleName];
                    //  設定値が想定外で選択アイテムを別の行に移動していることに対応
                    m_numericTextBox.Size = rect.Size;
                    m_numericTextBox.Location = rect.Location;
                    // Centres the box vertically in the row, in case its own height differs from
                    // ITEM_RECT_HEIGHT.
                    m_numericTextBox.Top = rect.Top + (rect.Height/2 - m_numericTextBox.Height/2);
                    m_pnlList.Controls.Add(m_numericTextBox);
                    m_numericTextBox.Focus();
                    m_numericTextBox.SelectAll();
                    m_numericTextBox.BringToFront();
                }
                else
                {
                    m_pnlList.Controls.Remove(m_numericTextBox);
                }

                // Runs whether or not the weight cell was hit; ClickPlayStopButton checks the play
                // column itself.
                ClickPlayStopButton(e.Location, rect);
            }
        }

        private void m_pnlList_MouseLeave(object sender, EventArgs e)
        {
            // Redrawing on leave clears the hover highlight of rows and buttons.
            m_pnlList.Refresh();
        }

        private void m_pnlList_MouseWheel(object sender, MouseEventArgs e)
        {
            // Scrolls only while the scrollbar is shown, and a negative delta shows later rows.
            // Without a scrollbar the scroll offset is reset to 0.
            if (m_itemRectDictionary.Count > m_thresholdOfScrollBarVisibleItemCount)
            {
                if (Math.Sign(e.Delta) == -1)
                {
                    ItemScrollDown();
                }
                else
                {
                    ItemScrollUp();
                }
                this.Refresh();
            }
            else
            {
                m_itemRectScrollOffset = 0;
            }
        }

        private void m_pnlList_MouseDown(object sender, MouseEventArgs e)
        {
            // Marks the press for the arrow colour; it is set for a press anywhere in the list.
            m_bScrollBarCaptured = true;
            // The text box is hidden on every press, before the scrollbar gets the first chance to
            // take the press.
            m_pnlList.Controls.Remove(m_numericTextBox);
            if (m_itemRectDictionary.Count > m_thresholdOfScrollBarVisibleItemCount)
            {
                if (GetScrollBarThumbRectangle().Contains(e.Location))
                {
                    // Stores how far below the thumb top the press landed; e.g. a thumb offset of
                    // 20 and a press at Y 35 store 35 - 30 = 5.
                    m_scrollBarThumbMoveStartPoint = e.Location.Y - (SCROLLBAR_BUTTON_HEIGHT + GetScrollBarThumbTopOffset());
                    m_bSrollBarThumbMoving = true;
                    return;
                }
                else if (GetScrollBarUpButtonRectangle().Contains(e.Location))
                {
                    ItemScrollUp();
                    return;
                }
                else if (GetScrollBarDownButtonRectangle().Contains(e.Location))
                {
                    ItemScrollDown();
                    return;
                }
            }

            // A press outside the scrollbar selects the row under the cursor and may begin a
            // weight drag.
            UpdateSelectedSampleName();
            CheckSelectedSampleWeightChangeStart();
            this.Refresh();
        }

        private void m_pnlList_MouseUp(object sender, MouseEventArgs e)
        {
            // Mode keeps the last reported change kind, so this fires on any release while the
            // last change reported was a weight change.
            if(Mode == SamplesChangeModes.ChangeSamplesWeights && FinishedWeightUpdate != null)
            {
                FinishedWeightUpdate(this);
            }

            // Ends every gesture, putting the drag anchors back to their sentinel values.
            m_scrollBarThumbMoveStartPoint = float.MinValue;
            m_bSrollBarThumbMoving = false;
            m_bScrollBarCaptured = false;
            m_bSelectedSampleWeightChanging = false;
            m_selectedSampleWeightChangeStart = int.MinValue;
            m_bSelectedSampleWeightChanged = false;
            this.Refresh();
        }

        private void m_pnlList_MouseEnter(object sender, EventArgs e)
        {

        }

        private void m_pnlList_DragEnter(object sender, DragEventArgs e)
        {
            // Refused by default; a copy is offered only if at least one dropped path has a .wav
            // extension, compared without regard to case by upper-casing.
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                List<string> filteredFileNameList = fileNames.ToList().Where(fileName => Path.GetExtension(fileName).ToUpper() == ".WAV").ToArray().ToList();
                if (filteredFileNameList.Count() > 0)   //  A file with a vlid extension "*.wav" exists.
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        private void m_pnlList_DragDrop(object sender, DragEventArgs e)
        {
            string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Keeps only the .wav paths; AddItems then validates each file's header.
            List<string> filteredFileNameList = fileNames.ToList().Where(fileName => Path.GetExtension(fileName).ToUpper() == ".WAV").ToList();
            AddItems(filteredFileNameList);
        }

        private void m_numericTextBox_ValueChanged(GameSynthNumericTextBox sender)
        {
            // Each value the text box reports is clamped and stored in the same way as a drag
            // step.
            UpdateSelectedSampleWeight((float)sender.Value);
        }

        private void m_numericTextBox_EndOfKeyInput(GameSynthNumericTextBox sender)
        {
            // As with the set-all button, the completion event after keyboard entry is limited to
            // ParticlesPatch, and the editor is closed afterwards.
            if (Globals.Patch is ParticlesPatch && Mode == SamplesChangeModes.ChangeSamplesWeights && FinishedWeightUpdate != null)
            {
                FinishedWeightUpdate(this);
            }

            m_pnlList.Controls.Remove(m_numericTextBox);
        }
        #endregion
    }
}
