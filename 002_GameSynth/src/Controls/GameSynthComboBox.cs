/*
 * A UserControl that draws its own combo box. OnPaint draws a border, a filled text area and the
 * selected item's text, and a child ShowItemsButton on the right opens the item list. The items
 * live in a GSCBStringCollection. SetUpItemsContextMenuStrip rebuilds the drop-down menu from them
 * in OnLoad, on size changes after construction, when Items is replaced and on ItemCountChanged.
 * The button shows that menu below the control when it has fewer items than
 * MaxItemsBeforeMultiColumn, and a modal MultiColumnSelectorForm otherwise. Closing the menu, the
 * dialog's result and the Up/Down keys all end in the SelectedIndex setter, which raises
 * IndexChanged and repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace GameSynth.Controls
{
    /// <summary>
    /// Combo Box
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public partial class GameSynthComboBox : UserControl
    {
        /// <summary>
        /// Menu item for one combo box entry: after ClearControl it draws only its text,
        /// left-aligned and vertically centred over its full bounds, with a system renderer, so no
        /// highlight or check mark is drawn by this override.
        /// </summary>
        public class ComboBoxItemToolStripMenuItem : NewGameSynthToolStripMenuItem
        {
            protected override void OnPaint(PaintEventArgs e)
            {
                ClearControl(e.Graphics);

                ToolStripSystemRenderer r = new ToolStripSystemRenderer();
                Rectangle rec = new Rectangle(0, 0, this.Width, this.Height);
                ToolStripItemTextRenderEventArgs textArgs =
                    new ToolStripItemTextRenderEventArgs(e.Graphics, this, this.Text,
                        rec, this.ForeColor, this.Font, ContentAlignment.MiddleLeft);
                r.DrawItemText(textArgs);
            }
        }

        public delegate void IndexChangeEventHandler(GameSynthComboBox sender, int index);
        /// <summary>
        /// Raised on every SelectedIndex assignment, even one that repeats the same value, and
        /// carries the new index, which may be NON_SELECTED_INDEX.
        /// </summary>
        public event IndexChangeEventHandler IndexChanged;

        /// <summary>
        /// ComboBoxの項目一覧
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(System.ComponentModel.CollectionConverter))]
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public GSCBStringCollection Items
        {
            get { return m_items; }
            set
            {
                // The menu is rebuilt from the new collection at once.
                m_items = value;
                SetUpItemsContextMenuStrip();
            }
        }

        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                // Re-runs the resize handling after a font change even when the size itself has
                // not changed.
                OnResize(EventArgs.Empty);
            }
        }
        /// <summary>
        /// 項目部分の背景色
        /// </summary>
        public override Color BackColor
        {
            get { return m_backColor; }
            // Kept in m_backColor instead of the base property; the setter neither repaints nor
            // raises BackColorChanged.
            set { m_backColor = value; }
        }
        private GSCBStringCollection m_items = new GSCBStringCollection();
        private Color m_borderColor = Color.FromArgb(0x2d, 0x2d, 0x2d);
        private Color m_backColor = Color.FromArgb(0x9a, 0x9a, 0x9a);
        private Color m_textBackColor = Color.FromArgb(0x98, 0x98, 0x9D);
        private Color m_popupBackColor = Color.FromArgb(0x49, 0x4D, 0x50);
        private ContentAlignment m_textAlign = ContentAlignment.MiddleLeft;

        public Color BorderColor
        {
            get { return m_borderColor; }
            set { m_borderColor = value; }
        }
        public Color TextBackColor
        {
            get { return m_textBackColor; }
            // The button copies this colour only when OnLoad creates it, so a later change
            // recolours the text area but not the button.
            set { m_textBackColor = value; }
        }
        public ContentAlignment TextAlign
        {
            get { return m_textAlign; }
            set { m_textAlign = value; }
        }

        /// <summary>
        /// Means no item is selected; nothing is drawn and SelectedText is empty.
        /// </summary>
        public const int NON_SELECTED_INDEX = -1;
        private int m_selectedIndex = NON_SELECTED_INDEX;
        private string m_beforeSelectedText = string.Empty;
        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            set
            {
                // Any int is stored unchecked; DrawText skips an index at or past Count, and
                // SelectedText resets such an index to NON_SELECTED_INDEX.
                m_selectedIndex = value;
                if (IndexChanged != null)
                    IndexChanged(this, m_selectedIndex);
                // Refresh repaints immediately, so the new text shows before control returns to
                // the caller.
                Refresh();
            }
        }
        public string SelectedText
        {
            get
            {
                if (m_selectedIndex == NON_SELECTED_INDEX)
                    return string.Empty;
                else if (m_selectedIndex >= m_items.Count)
                {
                    // Reading this property can change the selection: with 3 items and index 5, it
                    // sets NON_SELECTED_INDEX, which raises IndexChanged and repaints, and then
                    // returns an empty string.
                    SelectedIndex = NON_SELECTED_INDEX;
                    return string.Empty;
                }
                else
                    return m_items[m_selectedIndex];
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
            get { return this.m_itemHotBackColor; }
            set { m_itemHotBackColor = value; }
        }
        public Color PopUpBackColor
        {
            get { return m_popupBackColor; }
            set { m_popupBackColor = value; }
        }
        public Color ScrollBarTrackColor { get; set; }
        public Color ScrollBarArrowNormalColor { get; set; }
        public Color ScrollBarArrowHotColor { get; set; }
        public Color ScrollBarArrowPressedColor { get; set; }
        public Color ScrollBarThumbNormalColor { get; set; }
        public Color ScrollBarThumbMovingColor { get; set; }
        public int ScrollBarMinimumThumbHight { get; set; }
        public int DropDownHeight { get; set; }
        /// <summary>
        /// ボタンで項目一覧を表示する時の最大数
        /// </summary>
        public uint MaxItemsBeforeMultiColumn
        {
            // Compared with the menu's item count when the button is clicked: with the default 30,
            // 29 items open the menu and 30 or more open the multi-column dialog.
            get { return m_maxItemsBeforeMultiColumn; }
            set { m_maxItemsBeforeMultiColumn = value; }
        }
        /// <summary>
        /// ボタンで項目一覧を複数列で表示する時の列の数
        /// </summary>
        public uint ColumnsNumber
        {
            // Passed to MultiColumnSelectorForm as its column count.
            get { return m_columnsNumber; }
            set { m_columnsNumber = value; }
        }

        /// <summary>
        /// Height forced in OnLoad; with the FixedHeight style the control keeps it.
        /// </summary>
        private const int FIXED_SIZE = 21;
        /// <summary>
        /// Side of the square button; the text area and focus rectangle are narrowed by this
        /// amount.
        /// </summary>
        private const int BUTTON_SIZE = 19;
        /// <summary>
        /// Alpha of the grey wash painted over a disabled control, on the 0..255 scale.
        /// </summary>
        private const int DISABLE_ALPHA = 16;

        /// <summary>
        /// This first instance lets SetUpItemsContextMenuStrip run when Items is set or the size
        /// changes before OnLoad; OnLoad replaces it with the instance that has the event handlers.
        /// </summary>
        private NewGameSynthContextMenuStrip m_cmsItems = new NewGameSynthContextMenuStrip();
        private ShowItemsButton m_btnShowItems;
        /// <summary>
        /// True while the menu is open, so a button click closes the menu instead of opening it.
        /// </summary>
        private bool m_bShownItemsForm;
        private uint m_maxItemsBeforeMultiColumn = 30;
        private uint m_columnsNumber = 4;

        private Color m_itemNormalForeColor = Color.Bisque;
        private Color m_itemHotForeColor = Color.Black;
        private Color m_itemHotBackColor = Color.BlanchedAlmond;

        private Image m_imgButtonNormal;
        private Image m_imgButtonHot;
        private Image m_imgButtonPressed;

        public Image ButtonSurfaceNormal
        {
            get { return m_imgButtonNormal; }
            set
            {
                m_imgButtonNormal = value;
                // Before OnLoad the button does not exist yet; SetUpItemShowingButton reads this
                // field when it creates the button.
                if (m_btnShowItems != null)
                    m_btnShowItems.NormalImage = m_imgButtonNormal;
            }
        }
        public Image ButtonSurfaceHot
        {
            get { return m_imgButtonHot; }
            set
            {
                m_imgButtonHot = value;
                if (m_btnShowItems != null)
                    m_btnShowItems.HotImage = m_imgButtonHot;
            }
        }
        public Image ButtonSurfacePressed
        {
            get { return m_imgButtonPressed; }
            set
            {
                m_imgButtonPressed = value;
                if (m_btnShowItems != null)
                    m_btnShowItems.PressedImage = m_imgButtonPressed;
            }
        }
        public Image ButtonPressed { get; set; }
        public Image ButtonNormal { get; set; }
        public Image ButtonHot { get; set; }

        /// <summary>
        /// Set only at the end of the constructor, so size changes made during construction do not
        /// rebuild the menu.
        /// </summary>
        private bool m_bPassedConstructor;

        public GameSynthComboBox()
        {
            InitializeComponent();
            DoubleBuffered = true;
            SetStyle(ControlStyles.FixedHeight, true); // UserControl will not be resized unless you use the Control.Height property.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // The Font setter calls OnResize, so this runs the resize handling during
            // construction.
            this.Font = new System.Drawing.Font("Calibri", 9f);
            this.ForeColor = Color.Black;

            this.m_imgButtonHot = global::GameSynth.Properties.Resources.GSBTN_ComboBox_Hot;
            this.m_imgButtonNormal = global::GameSynth.Properties.Resources.GSBTN_ComboBox_Normal;
            this.m_imgButtonPressed = global::GameSynth.Properties.Resources.GSBTN_ComboBox_Pressed;

            m_bPassedConstructor = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Forces the fixed height whatever the designer set.
            this.Height = GameSynthComboBox.FIXED_SIZE;
            SetUpItemShowingButton();
            //
            // Context Menu を作成する
            //
            m_cmsItems = new NewGameSynthContextMenuStrip();
            m_cmsItems.AutoSize = false;
            m_cmsItems.Opened += new EventHandler(m_cmsItems_Opened);
            m_cmsItems.Closing += new ToolStripDropDownClosingEventHandler(m_cmsItems_Closing);
            m_cmsItems.Closed += new ToolStripDropDownClosedEventHandler(m_cmsItems_Closed);
            m_cmsItems.KeyDown += new KeyEventHandler(m_cmsItems_KeyDown);
            m_cmsItems.MaximumSize = new Size(200, 300);

            // Hooked up here, so adding or removing items after load rebuilds the menu.
            m_items.ItemCountChanged += new GSCBStringCollection.GSCBStringCollectionEventHandler(m_items_ItemCountChanged);

            // Rebuilt with the size the control has at load, so the item widths match it.
            SetUpItemsContextMenuStrip();
            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (Pen pen = new Pen(m_borderColor, 1.0f))
            {
                // Width-1 and Height-1 keep the one-pixel border inside the client area, because
                // DrawRectangle covers one extra pixel on each axis.
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }

            // For the default 150 by 21 control this gives (2, 2, 127, 17): two pixels in from the
            // border and clear of the button.
            Rectangle r = new Rectangle(2, 2,
                Width - GameSynthComboBox.BUTTON_SIZE - 4, Height - 4);
            using (SolidBrush brush = new SolidBrush(m_textBackColor))
            {
                e.Graphics.FillRectangle(brush, r);
            }

            DrawText(e.Graphics, r);
            
            // The wash covers the whole client area of this control; the child button paints
            // separately and is not covered.
            if (!this.Enabled)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(GameSynthComboBox.DISABLE_ALPHA, Color.Gray)))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
            }

            //OnFocus 四角を表示
            if (Focused)
            {
                // For 150 by 21 this gives (2, 2, 126, 16), whose outline covers exactly the
                // pixels of the 127 by 17 text area filled above.
                r = ClientRectangle;
                r.X = 2;
                r.Y = 2;
                r.Width -= GameSynthComboBox.BUTTON_SIZE + 5;
                r.Height -= 5;

                using (Pen pen = new Pen(Color.Black, 1.0f))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    e.Graphics.DrawRectangle(pen, r);
                }
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Repaints so the focus rectangle appears.
            Refresh();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Clears the open-menu flag and repaints so the focus rectangle goes away.
            CloseItemsForm();
            Refresh();
            base.OnLostFocus(e);
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // Setting IsInputKey makes the control receive the arrow keys as input instead of
            // using them for focus navigation; the selection moves here, in the preview step.
            switch (e.KeyCode)
            {
                case Keys.Up:
                    GoToNextItem(false);
                    e.IsInputKey = true;
                    break;
                case Keys.Down:
                    GoToNextItem(true);
                    e.IsInputKey = true;
                    break;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Skipped while the constructor runs, before m_bPassedConstructor is set.
            if (m_bPassedConstructor)
                SetUpItemsContextMenuStrip();
            base.OnSizeChanged(e);
        }

        private void SetUpItemShowingButton()
        {
            // The button is placed one pixel inside the right and top border: for width 150 its x
            // is 130. The right anchor keeps it there when the control is resized.
            m_btnShowItems = new ShowItemsButton();
            m_btnShowItems.BackColor = m_textBackColor;
            m_btnShowItems.Size = new Size(GameSynthComboBox.BUTTON_SIZE, GameSynthComboBox.BUTTON_SIZE);
            m_btnShowItems.Location = new Point(this.Width - GameSynthComboBox.BUTTON_SIZE - 1, 1);
            m_btnShowItems.NormalImage = this.m_imgButtonNormal;
            m_btnShowItems.HotImage = this.m_imgButtonHot;
            m_btnShowItems.PressedImage = this.m_imgButtonPressed;
            m_btnShowItems.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            m_btnShowItems.Click += new EventHandler(m_btnShowItems_Click);
            this.Controls.Add(m_btnShowItems);
        }

        private void DrawText(Graphics g, Rectangle bounds)
        {
            TextFormatFlags flags = TextFormatFlags.Default;
            // Maps ContentAlignment to TextFormatFlags; TopLeft and any unlisted value use
            // Default, which is top-left.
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

            // Draws nothing when there is no selection or the index is at or past the last item;
            // with 3 items, index 3 draws nothing.
            if ((m_selectedIndex != NON_SELECTED_INDEX) && (m_items.Count != 0) && (m_selectedIndex < m_items.Count))
            {
                TextRenderer.DrawText(g, m_items[m_selectedIndex],
                    this.Font, bounds, ForeColor, flags);
            }
        }

        private void CloseItemsForm()
        {
            if (m_bShownItemsForm)
            {
                m_bShownItemsForm = false;
            }
        }

        private void GoToNextItem(bool goToNext)
        {
            int next = m_selectedIndex;
            // With no selection, either key selects the first item; with an empty list this sets
            // index 0, which DrawText skips and SelectedText turns back into NON_SELECTED_INDEX.
            if (next == NON_SELECTED_INDEX)
                next = 0;
            else if (goToNext)
            {
                next++;
                // Clamped at the last item: with 3 items, Down at index 2 gives 3, which becomes 2
                // again. IndexChanged is still raised.
                if (next == m_items.Count)
                    next = m_items.Count - 1;
            }
            else
            {
                next--;
                // Clamped at the first item: Up at index 0 stays at 0.
                if (next == -1)
                    next = 0;
            }

            SelectedIndex = next;
        }

        private void SetUpItemsContextMenuStrip()
        {
            // The whole menu is rebuilt from m_items each time, so its order matches the item
            // indices.
            m_cmsItems.Items.Clear();
            m_cmsItems.DropShadowEnabled = false;
            List<ComboBoxItemToolStripMenuItem> tsis = new List<ComboBoxItemToolStripMenuItem>();
            foreach (string str in m_items)
            {
                ComboBoxItemToolStripMenuItem item = new ComboBoxItemToolStripMenuItem();
                item.Text = str;
                item.AutoSize = false;
                // Each entry is as wide as the control and 20 pixels high; a 150-pixel control
                // gives 150 by 20 entries.
                item.Size = new Size(this.ClientSize.Width, 20);
                tsis.Add(item);
            }
            m_cmsItems.Items.AddRange(tsis.ToArray());
            GUIUtils.AdjustmentContextMenuStripSize(m_cmsItems, false);
        }

        private void m_cmsItems_Opened(object sender, EventArgs e)
        {
            m_bShownItemsForm = true;
        }

        private void m_cmsItems_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // When the pointer is over the button, the automatic close is cancelled so that the
            // button's own Click closes the menu. If the close went ahead, Closed would clear
            // m_bShownItemsForm first and the same click would reopen the menu.
            if ((e.CloseReason == ToolStripDropDownCloseReason.AppClicked) &&
                (m_btnShowItems.ClientRectangle.Contains(m_btnShowItems.PointToClient(Cursor.Position))))
            {
                e.Cancel = true;
            }
            else
            {
                // Keeps the current index when no entry is highlighted, yet reassigns it, so
                // IndexChanged is raised on every close.
                int preIndex = SelectedIndex;
                foreach (ComboBoxItemToolStripMenuItem item in m_cmsItems.Items)
                {
                    if (item.Selected)
                        preIndex = m_items.IndexOf(item.Text);
                }
                SelectedIndex = preIndex;
            }
        }

        private void m_cmsItems_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            m_bShownItemsForm = false;
        }

        private void m_cmsItems_KeyDown(Object sender, KeyEventArgs e)
        {
            // Any key toggles Checked on the first highlighted entry and leaves the others
            // unchanged.
            foreach (ComboBoxItemToolStripMenuItem item in m_cmsItems.Items)
                if (item.Selected)
                {
                    item.Checked = !item.Checked;//toggle
                    break;
                }
        }

        public void PressButton()
        {
            // Acts exactly like a click on the button, so it opens the list, or closes an open
            // menu.
            m_btnShowItems_Click(this, new EventArgs());
        }

        private void m_btnShowItems_Click(object sender, EventArgs e)
        {
            if (!m_bShownItemsForm)
            {
                // The menu's item count mirrors m_items, because SetUpItemsContextMenuStrip builds
                // one entry per string.
                if (m_cmsItems.Items.Count < m_maxItemsBeforeMultiColumn) // シンプルな ContextMenu を表示
                    m_cmsItems.Show(this, new Point(0, Height));
                else // 複数列用のダイアログを表示
                {
                    // The texts are collected from the menu entries, so their order matches
                    // m_items.
                    List<string> strs = new List<string>();
                    foreach (ToolStripItem tsi in m_cmsItems.Items)
                        strs.Add(tsi.Text);
                    MultiColumnSelectorForm mcsf = new MultiColumnSelectorForm(m_columnsNumber, strs);
                    // ShowDialog blocks until the form closes, and its SelectedItem is then
                    // assigned to SelectedIndex without any check.
                    mcsf.ShowDialog();
                    SelectedIndex = mcsf.SelectedItem;
                }
            }
            else
            {
                // Only the menu sets m_bShownItemsForm, so only the menu needs closing here.
                if (m_cmsItems.Items.Count < m_maxItemsBeforeMultiColumn)
                    m_cmsItems.Close();
            }
        }

        private void m_items_ItemCountChanged(GSCBStringCollection sender)
        {
            // Keeps the menu entries matched to the collection after any change that raises
            // ItemCountChanged.
            SetUpItemsContextMenuStrip();
        }
    }
}
