/*
 * Provides a combo-box-like control with a title label, a text strip that shows the selected item,
 * and a button that drops down a menu of check-box items. Each item's check state lives in a
 * dictionary keyed by the item's text. The drop-down is rebuilt from Items and that dictionary
 * every time it opens. When it closes, the states are written back and the highlighted item
 * becomes the selection. Every assignment to SelectedIndex raises SelectedIndexChanged with the
 * index and the positions of the checked items, then repaints. The button, and the menu that
 * carries the event handlers, are created in OnLoad, so drop-down behavior depends on the control
 * having loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing.Design;
using GameSynth.Properties;

namespace GameSynth.Controls
{
    public class GameSynthRandomComboBoxPanel : UserControl
    {
        /// <summary>
        /// Value of SelectedIndex that means no item is selected.
        /// </summary>
        public const int NON_SELECTED_INDEX = -1;
        /// <summary>
        /// FIXED_SIZE is the height of the text strip under the title, BUTTON_SIZE the side of the
        /// square drop button, and DISABLE_ALPHA the opacity of the gray layer painted while the
        /// control is disabled.
        /// </summary>
        private const int FIXED_SIZE = 21;
        private const int BUTTON_SIZE = 19;
        private const int DISABLE_ALPHA = 16;

        /// <summary>
        /// Handlers receive the new index and the positions of the currently checked items, taken
        /// from RandomNameIndices.
        /// </summary>
        public delegate void GameSynthRandomComboBoxPanelSelectedIndexChangeEventHandler
            (GameSynthRandomComboBoxPanel sender, int selectedIndex, short[] randomIndices);
        public event GameSynthRandomComboBoxPanelSelectedIndexChangeEventHandler
            SelectedIndexChanged;

        /// <summary>
        /// Created in OnLoad and null before that, which is why the image setters check it before
        /// forwarding.
        /// </summary>
        private ShowItemsButton m_btnShowItems;

        /// <summary>
        /// True while the drop-down is open. The Opened handler sets it and Closed clears it, and
        /// the button click reads it to decide between opening and closing.
        /// </summary>
        private bool m_bShownItemsForm = false;

        private bool m_bPassedConstructor = false;

        private System.ComponentModel.IContainer components = null;
        private Label m_lblTitle;

        #region Title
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
        #endregion

        #region Items
        StringCollection m_items = new StringCollection();

        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(UITypeEditor))]
        [TypeConverter(typeof(System.ComponentModel.CollectionConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection Items
        {
            get
            {
                return m_items;
            }
            set
            {
                // Replacing the collection resets every check state to false and rebuilds the menu
                // rows from the new list.
                m_items = value;
                SetupItemCheckStateDictionary();
                SetupItemsContextMenuStrip();
            }
        }

        /// <summary>
        /// Check state per item text. The menu is rebuilt from this dictionary on opening, and the
        /// menu's states are written back to it on closing.
        /// </summary>
        Dictionary<string, bool> m_dicItemCheckStates = new Dictionary<string, bool>();
        #endregion

        #region Border
        Color m_borderColor = Color.FromArgb(45, 45, 45);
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
        #endregion

        #region Back
        Color m_backColor = Color.FromArgb(154, 154, 154);
        #endregion

        #region Text.Back
        Color m_textBackColor = Color.FromArgb(152, 152, 157);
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
        #endregion

        #region Popup.Back
        Color m_popupBackColor = Color.FromArgb(73, 77, 80);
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
        #endregion

        #region Text.Align
        ContentAlignment m_textAlign = ContentAlignment.MiddleLeft;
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
        #endregion

        #region SelectedIndex
        int m_selectedIndex = NON_SELECTED_INDEX;
        string m_beforeSlectedText = string.Empty;
        public int SelectedIndex
        {
            get
            {
                return m_selectedIndex;
            }
            set
            {
                // There is no range check, so any value is stored. The event fires even when the
                // value did not change, and Refresh repaints the text strip at once.
                m_selectedIndex = value;
                if (SelectedIndexChanged != null)
                {
                    SelectedIndexChanged(this, m_selectedIndex, RandomNameIndices);
                }
                this.Refresh();
            }
        }
        #endregion

        #region SelectedText
        public string SelectedText
        {
            get
            {
                if (m_selectedIndex == NON_SELECTED_INDEX)
                {
                    return string.Empty;
                }
                // An index left past the end, for example after Items shrinks, is reset to none
                // through the property. That raises SelectedIndexChanged before the empty string
                // is returned.
                if (m_selectedIndex >= m_items.Count)
                {
                    SelectedIndex = NON_SELECTED_INDEX;
                    return string.Empty;
                }
                return m_items[m_selectedIndex];
            }
        }
        #endregion

        #region RandomNameIndices
        public short[] RandomNameIndices
        {
            get
            {
                // Positions come from IndexOf, so a repeated name reports only its first position.
                // The list follows the dictionary's enumeration rather than the order of Items.
                List<short> list = new List<short>();
                foreach (KeyValuePair<string, bool> item in m_dicItemCheckStates)
                {
                    if (item.Value)
                    {
                        list.Add((short)m_items.IndexOf(item.Key));
                    }
                }
                return list.ToArray();
            }
            set
            {
                // Only sets the listed entries to true: entries already checked stay checked, and
                // a null array changes nothing. An index outside Items throws from the
                // StringCollection indexer. The menu shows the change the next time it opens.
                if (value != null)
                {
                    foreach (short index in value)
                    {
                        m_dicItemCheckStates[m_items[index]] = true;
                    }
                }
            }
        }
        #endregion

        #region ButtonSurfaceNormal, -Hot, -Pressed
        Image m_imgButtonNormal = null;
        public Image ButtonSurfaceNormal
        {
            get
            {
                return m_imgButtonNormal;
            }
            set
            {
                m_imgButtonNormal = value;
                // Before OnLoad creates the button the image is only stored;
                // SetupItemsShowingButton picks it up at that point.
                if (m_btnShowItems != null)
                {
                    m_btnShowItems.NormalImage = m_imgButtonNormal;
                }
            }
        }

        Image m_imgButtonHot = null;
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

        Image m_imgButtonPressed = null;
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
        #endregion

        #region ItemForeColor, BackColor, etc...

        private Color m_itemNormalForeColor = Color.Bisque;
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

        private Color m_itemHotForeColor = Color.Black;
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

        private Color m_itemHotBackColor = Color.BlanchedAlmond;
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
        #endregion

        #region SelectedTextForeColor

        public Color SelectedTextForeColor { get; set; }

        #endregion

        /// <summary>
        /// A menu exists from construction so that the Items setter can fill it early. OnLoad
        /// replaces it with a fresh instance that carries the event handlers.
        /// </summary>
        NewGameSynthContextMenuStrip m_cmsItems = new NewGameSynthContextMenuStrip();
        public GameSynthRandomComboBoxPanel()
        {
            InitializeComponent();
            // The fields are assigned directly, without the forwarding setters, because the button
            // does not exist yet.
            m_imgButtonHot = Resources.GSBTN_ComboBox_Hot;
            m_imgButtonNormal = Resources.GSBTN_ComboBox_Normal;
            m_imgButtonPressed = Resources.GSBTN_ComboBox_Pressed;
            m_bPassedConstructor = true;

            SelectedTextForeColor = Color.Black;

            GUIUtils.SetUpLabels(Controls, null);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The button is placed from the Width at load time and anchored to the right edge from
            // then on.
            SetupItemsShowingButton();

            m_cmsItems = new NewGameSynthContextMenuStrip();
            m_cmsItems.AutoSize = false;
            m_cmsItems.Opening += new System.ComponentModel.CancelEventHandler(this.m_cmsItems_Opening);            
            m_cmsItems.Opened += new EventHandler(m_cmsItems_Opened);
            m_cmsItems.Closing += new ToolStripDropDownClosingEventHandler(m_cmsItems_Closing);
            m_cmsItems.Closed += new ToolStripDropDownClosedEventHandler(m_cmsItems_Closed);
            m_cmsItems.KeyDown += new KeyEventHandler(m_cmsItems_KeyDown);

            // The fresh menu is empty, so the check states and menu rows are rebuilt here. This
            // also clears any checks set through RandomNameIndices before load, so those must be
            // assigned after loading to survive.
            SetupItemCheckStateDictionary();
            SetupItemsContextMenuStrip();
            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // yy is the top of the text strip: just below the title label, or the top edge when
            // the title is hidden.
            int yy = m_lblTitle.Bottom;
            if (m_lblTitle.Visible == false)
            {
                yy = 0;
            }

            // One pixel comes off the width and the height because DrawRectangle strokes one pixel
            // beyond the given size. With FIXED_SIZE 21, the strip covers rows yy through yy + 20.
            Rectangle rect = new Rectangle(0, yy, Width - 1, FIXED_SIZE - 1);
            using (SolidBrush br = new SolidBrush(m_textBackColor))
            {
                e.Graphics.FillRectangle(br, rect);
            }
            using (Pen pen = new Pen(m_borderColor, 1.0f))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }

            // The text area leaves room for the button. At Width 175 with a 15-pixel title, it
            // sits at (2, 17) and is 152 wide and 17 high.
            Rectangle rectText = new Rectangle(2, 2 + yy, Width - BUTTON_SIZE - 4, FIXED_SIZE - 4);
            using (SolidBrush brush = new SolidBrush(m_textBackColor))
            {
                e.Graphics.FillRectangle(brush, rectText);
            }
            DrawText(e.Graphics, rectText);

            if (Enabled == false)
            {
                // A translucent gray layer over the whole client area marks the disabled state.
                using (SolidBrush panelBrush = new SolidBrush(Color.FromArgb(DISABLE_ALPHA, Color.Gray)))
                {
                    e.Graphics.FillRectangle(panelBrush, ClientRectangle);
                }
            }

            // The focus cue is a dotted rectangle around the text area; the focus handlers call
            // Refresh so it appears and disappears.
            if (Focused)
            {
                using (Pen pen = new Pen(Color.Black, 1.0f))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    e.Graphics.DrawRectangle(pen, rectText);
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
            // CloseItemsForm clears only the open flag and does not call Close on the menu.
            CloseItemsForm();
            Refresh();
            base.OnLostFocus(e);
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    GoTonextItem(false);
                    // Marking Up and Down as input keys keeps them from moving focus, so they step
                    // the selection instead.
                    e.IsInputKey = true;
                    break;
                case Keys.Down:
                    GoTonextItem(true);
                    e.IsInputKey = true;
                    break;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Resets every item to unchecked; an open menu is not updated until it is rebuilt.
        /// </summary>
        public void ResetItemCheckState()
        {
            SetupItemCheckStateDictionary();
        }

        /// <summary>
        /// Duplicate names in Items map to a single key, so they share one check state.
        /// </summary>
        public void SetupItemCheckStateDictionary()
        {
            m_dicItemCheckStates.Clear();
            foreach (string key in m_items)
            {
                // Indexer assignment rather than Add keeps a repeated name from throwing.
                m_dicItemCheckStates[key] = false;
            }
        }

        /// <summary>
        /// Subtracts the title's height from the minimum, maximum and current heights and lifts the
        /// button by the same amount. With the designer's 15-pixel label, 37 becomes 22. The
        /// amounts are subtracted again on every call.
        /// </summary>
        public void HideTitle()
        {
            m_lblTitle.Visible = false;

            Size newSize = MinimumSize;
            newSize.Height -= m_lblTitle.Height;
            MinimumSize = newSize;
            newSize = MaximumSize;
            newSize.Height -= m_lblTitle.Height;
            MaximumSize = newSize;

            Height -= m_lblTitle.Height;

            if (m_btnShowItems != null)
            {
                m_btnShowItems.Top -= m_lblTitle.Height;
            }
        }

        private void SetupItemsShowingButton()
        {
            m_btnShowItems = new ShowItemsButton();
            m_btnShowItems.BackColor = m_textBackColor;
            m_btnShowItems.Size  = new Size(BUTTON_SIZE, BUTTON_SIZE); 
            // Placed one pixel in from the right edge. When the title is already hidden at load,
            // the button is lifted by the label height, as HideTitle does for an existing button.
            m_btnShowItems.Location = new Point(Width - BUTTON_SIZE - 1, 2 + 14);
            m_btnShowItems.NormalImage = m_imgButtonNormal;
            m_btnShowItems.HotImage = m_imgButtonHot;
            m_btnShowItems.PressedImage = m_imgButtonPressed;
            m_btnShowItems.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            if (m_lblTitle.Visible == false)
            {
                m_btnShowItems.Top -= m_lblTitle.Height;   
            }            
            m_btnShowItems.Click += new EventHandler(m_btnShowItems_Click);
            Controls.Add(m_btnShowItems);
        }

        private void SetupItemsContextMenuStrip()
        {
            // Menu rows are recreated from scratch, so their check marks come only from the
            // dictionary; a text missing from it stays unchecked.
            m_cmsItems.Items.Clear();
            m_cmsItems.DropShadowEnabled = false;
            List<GameSynthRandomComboBox.CheckBoxToolStripMenuItem> list = new List<GameSynthRandomComboBox.CheckBoxToolStripMenuItem>();
            foreach (string s in m_items)
            {
                GameSynthRandomComboBox.CheckBoxToolStripMenuItem item = new GameSynthRandomComboBox.CheckBoxToolStripMenuItem();
                item.Text = s;
                item.AutoSize = false;
                // Each row is as wide as the control's client area and 20 pixels high.
                item.Size = new Size(ClientSize.Width, 20);

                if (m_dicItemCheckStates.ContainsKey(s))
                {
                    item.Checked = m_dicItemCheckStates[s];
                }

                list.Add(item);
            }
            m_cmsItems.Items.AddRange(list.ToArray());
            GUIUtils.AdjustmentContextMenuStripSize(m_cmsItems, false);
        }

        private void DrawText(Graphics g, Rectangle bounds)
        {
            // Maps the ContentAlignment in TextAlign to TextRenderer flags; TopLeft, and any value
            // not listed, uses the default flags.
            TextFormatFlags format = TextFormatFlags.Default;
            switch (m_textAlign)
            {
                case ContentAlignment.BottomCenter:
                    format = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                    format  =  TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.BottomRight:
                    format = TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
                case ContentAlignment.MiddleCenter:
                    format = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleLeft:
                    format =  TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleRight:
                    format =  TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.TopCenter:
                    format =  TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopLeft:
                    format = TextFormatFlags.Default;
                    break;
                case ContentAlignment.TopRight:
                    format = TextFormatFlags.Right;
                    break;
            }
            // Nothing is drawn unless the index points inside Items, so a stale index paints an
            // empty strip instead of throwing.
            if (m_selectedIndex != NON_SELECTED_INDEX && 
                m_items.Count != 0 && m_selectedIndex < m_items.Count)
            {
                TextRenderer.DrawText(g, m_items[m_selectedIndex], Font, bounds, SelectedTextForeColor, format);
            }
        }

        private void CloseItemsForm()
        {
            if (m_bShownItemsForm == true)
            {
                m_bShownItemsForm = false;
            }
        }

        private void GoTonextItem(bool gotoNext)
        {
            int oldIndex = m_selectedIndex;
            // With no selection, either direction selects index 0, even when Items is empty.
            // Otherwise the step is clamped to the ends: Down at the last of three items gives 2 +
            // 1 = 3, which is clamped back to 2.
            if (m_selectedIndex == NON_SELECTED_INDEX)
            {
                oldIndex = 0;
            }
            else
            {
                if (gotoNext == true)
                {
                    oldIndex++;
                    if (oldIndex == m_items.Count)
                    {
                        oldIndex = m_items.Count - 1;
                    }
                }
                else
                {
                    oldIndex--;
                    if (oldIndex == -1)
                    {
                        oldIndex = 0;
                    }
                }
            }
            SelectedIndex = oldIndex;
        }

        private void ResetItemCheckStateHelper()
        {
            foreach (GameSynthRandomComboBox.CheckBoxToolStripMenuItem item in m_cmsItems.Items)
            {                
                item.Checked = m_dicItemCheckStates[item.Text];
            }
        }

        #region Events

        private void m_btnShowItems_Click(object sender, EventArgs e)
        {
            // Toggles the menu below the control. Clicking the button while the menu is open
            // reaches here with the flag still set, because the Closing handler cancels the
            // outside-click close over the button.
            if (m_bShownItemsForm == false)
            {
                m_cmsItems.Show(this, new Point(0, Height));
            }
            else
            {
                m_cmsItems.Close();
            }
        }

        private void m_cmsItems_Opening(object sender, CancelEventArgs e)
        {
            // Rebuilding on every opening makes the menu show the current Items and check states.
            SetupItemsContextMenuStrip();
        }

        private void m_cmsItems_Opened(object sender, EventArgs e)
        {
            m_bShownItemsForm = true;
        }

        private void m_cmsItems_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Without this cancel, a click on the button would close the menu before the button's
            // Click runs, and Click would then see the flag cleared and reopen it. Cancelling lets
            // the button act as a toggle.
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
            {
                Rectangle rect = m_btnShowItems.ClientRectangle;
                if (rect.Contains(m_btnShowItems.PointToClient(Cursor.Position)))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                foreach (GameSynthRandomComboBox.CheckBoxToolStripMenuItem item in m_cmsItems.Items)
                {
                    // A click in an item's check-box area toggles its check without closing the
                    // menu. The item's flag is reset so the next click is judged afresh.
                    if (item.Selected == true && item.CheckBoxAreaClicked == true)
                    {
                        item.CheckBoxAreaClicked = false;
                        e.Cancel = true;
                        return;
                    }
                }
            }

            // Every close that is not cancelled, including Escape or a click elsewhere, writes all
            // check states back and reassigns SelectedIndex. So SelectedIndexChanged fires even
            // when nothing was picked. The highlighted item, if any, becomes the selection at its
            // first position in Items.
            int index = SelectedIndex;
            foreach (GameSynthRandomComboBox.CheckBoxToolStripMenuItem item in m_cmsItems.Items)
            {
                if (item.Selected == true)
                {
                    index = m_items.IndexOf(item.Text);
                }
                m_dicItemCheckStates[item.Text] = item.Checked;
            }

            SelectedIndex = index;
        }

        private void m_cmsItems_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            m_bShownItemsForm = false;
        }

        private void m_cmsItems_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key press in the menu flips the check of the highlighted item; the key code is
            // not examined.
            foreach (GameSynthRandomComboBox.CheckBoxToolStripMenuItem item in m_cmsItems.Items)
            {
                if (item.Selected == true)
                {
                    item.Checked = !item.Checked;
                    break;
                }
            }
        }
        #endregion        

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Equal minimum and maximum heights hold the control at 37 pixels tall, while the width
        /// may range from 20 to 1000.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameSynthRandomComboBoxPanel));
            this.m_lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblTitle.Location = new System.Drawing.Point(0, 0);
            this.m_lblTitle.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Size = new System.Drawing.Size(175, 15);
            this.m_lblTitle.TabIndex = 1;
            this.m_lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GameSynthRandomComboBoxPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_lblTitle);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MaximumSize = new System.Drawing.Size(1000, 37);
            this.MinimumSize = new System.Drawing.Size(20, 37);
            this.Name = "GameSynthRandomComboBoxPanel";
            this.Size = new System.Drawing.Size(175, 37);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
