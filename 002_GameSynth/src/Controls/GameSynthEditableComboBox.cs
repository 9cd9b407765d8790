/*
 * Provides a drop-down string picker made of a borderless TextBox, a three-image button and a
 * borderless top-most popup form that lists the items as labels, adding a custom vertical scroll
 * bar when the list is taller than the popup. Pressing the button toggles the popup, and a release
 * over a label reports the label's index back through ItemsForm.IndexChanged to
 * m_itemsForm_IndexChanged. That handler sets the index and text, closes the popup and raises this
 * control's IndexChanged. Up and Down keys in the text box step through Items or cycle through the
 * items that share a first letter, and typing text that matches no item clears the selection. The
 * button is created in OnCreateControl and the text box in OnLoad, so until then most properties
 * only store their values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GameSynth.Controls
{
    /// <summary>
    /// Public properties store values in fields and forward them to m_textBox or m_btnShowItems
    /// only when those child controls already exist, which is why every forwarding setter checks
    /// for null first.
    /// </summary>
    public class GameSynthEditableComboBox : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised by the SelectedIndex setter and by m_itemsForm_IndexChanged, with the control
        /// itself as the only argument; handlers read SelectedIndex or SelectedText to learn the
        /// new choice.
        /// </summary>
        public event GameSynthEditableComboBoxEventHandler IndexChanged;
        public delegate void GameSynthEditableComboBoxEventHandler(GameSynthEditableComboBox sender);

        /// <summary>
        /// Marks "no item selected"; GoToNextItem, JumpItems, PreviewKeyDown and TextChanged all
        /// test for this value before indexing into Items.
        /// </summary>
        public const int NON_SELECTED_INDEX = -1;

        /// <summary>
        /// Source list for the text box, the popup and the jump dictionary; adding to this
        /// collection in place does not rebuild m_jumpItemListDictionary, which only happens in
        /// SetJumpListDictionary (called by the Items setter and OnCreateControl).
        /// </summary>
        private StringCollection m_items = new StringCollection();
        /// <summary>
        /// Lets the designer edit the strings with the standard string collection editor and
        /// serialize the collection's contents rather than the reference.
        /// </summary>
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(UITypeEditor))]
        [TypeConverter(typeof(CollectionConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection Items
        {
            get { return m_items; }
            // Replacing the collection rebuilds the first-letter jump lists at once; a null value
            // makes SetJumpListDictionary throw when it enumerates the collection.
            set
            {
                m_items = value;
                this.SetJumpListDictionary();
            }
        }
        /// <summary>
        /// Calling OnResize after the base setter lets the layout react to the new font; the text
        /// box itself picks up the font in OnFontChanged.
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                this.OnResize(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Both accessors work only on m_backColor; the base control's BackColor is not changed
        /// through this property.
        /// </summary>
        public override Color BackColor
        {
            get { return this.m_backColor; }
            set
            {
                this.m_backColor = value;
            }
        }
        /// <summary>
        /// Read by OnPaint for the outer rectangle and passed to ItemsForm as its border color when
        /// the popup opens; setting it does not repaint by itself.
        /// </summary>
        public Color BorderColor
        {
            get { return this.m_borderColor; }
            set { this.m_borderColor = value; }
        }
        /// <summary>
        /// Applied to the text box when it exists; the button takes this color only once, when it
        /// is created in OnCreateControl.
        /// </summary>
        public Color TextBackColor
        {
            get { return this.m_textBackColor; }
            set
            {
                this.m_textBackColor = value;
                if (this.m_textBox != null) this.m_textBox.BackColor = this.m_textBackColor;
            }
        }
        /// <summary>
        /// Stored and forwarded to the text box when it exists; SetUpTextBox applies the stored
        /// value when the box is created.
        /// </summary>
        public HorizontalAlignment TextAlign
        {
            get { return this.m_textAlign; }
            set
            {
                this.m_textAlign = value;
                if(this.m_textBox != null) this.m_textBox.TextAlign = this.m_textAlign;
            }
        }
        /// <summary>
        /// Default colors for the border, BackColor property, text box background and popup
        /// background; m_popupBackColor becomes the popup form's BackColor and therefore the label
        /// background when a label is not highlighted.
        /// </summary>
        private Color m_borderColor = Color.FromArgb(0b101101, 0b101101, 0b101101);
        private Color m_backColor = Color.FromArgb(0b10011010, 0b10011010, 0b10011010);
        private Color m_textBackColor = Color.FromArgb(0b10011000, 0b10011000, 0b10011101);
        private Color m_popupBackColor = Color.FromArgb(0b1001001, 0b1001101, 0b1010000);

        private int m_selectedIndex = NON_SELECTED_INDEX;
        /// <summary>
        /// The setter does no range check: any value other than NON_SELECTED_INDEX that lies
        /// outside Items makes the StringCollection indexer throw. Setting NON_SELECTED_INDEX
        /// leaves the text as it is. IndexChanged is raised on every set, even when the value is
        /// unchanged.
        /// </summary>
        public int SelectedIndex
        {
            get { return this.m_selectedIndex; }
            set
            {
                this.m_selectedIndex = value;
                if(this.m_textBox != null)
                {
                    if(this.m_selectedIndex != NON_SELECTED_INDEX)
                    {
                        // Writing Text raises TextChanged; since the text is taken from Items,
                        // m_textBox_TextChanged finds it in the list and does not reset the index.
                        this.m_textBox.Text = this.m_items[this.m_selectedIndex];
                    }
                }
                if (this.IndexChanged != null) this.IndexChanged(this);
                this.Refresh();
            }
        }

        private int m_dropDownHeight = 100;
        /// <summary>
        /// Used as the popup height when the list needs scrolling; a shorter list shrinks the popup
        /// to the height of its labels in ItemsForm.OnShown.
        /// </summary>
        public int DropDownHeight
        {
            get { return this.m_dropDownHeight; }
            set { this.m_dropDownHeight = value; }
        }
        /// <summary>
        /// Returns null and ignores writes until OnLoad has created the text box. Writing text that
        /// is not exactly one of Items clears the selection through m_textBox_TextChanged.
        /// </summary>
        public string SelectedText
        {
            get
            {
                if (this.m_textBox != null)
                {
                    return this.m_textBox.Text;
                }

                return null;
            }
            set
            {
                if(this.m_textBox != null)
                {
                    this.m_textBox.Text = value;
                }
            }
        }


        private Image m_buttonNormal = null;
        /// <summary>
        /// The three button images are stored and forwarded to the button when it exists; the
        /// constructor preloads them from resources before the button is built.
        /// </summary>
        public Image ButtonNormal
        {
            get { return this.m_buttonNormal; }
            set
            {
                this.m_buttonNormal = value;
                if(this.m_btnShowItems != null)
                {
                    this.m_btnShowItems.NormalImage = this.m_buttonNormal;
                }
            }
        }
        private Image m_buttonHot = null;
        public Image ButtonHot
        {
            get { return this.m_buttonHot; }
            set
            {
                this.m_buttonHot = value;
                if (this.m_btnShowItems != null)
                {
                    this.m_btnShowItems.HotImage = this.m_buttonHot;
                }
            }
        }
        private Image m_buttonPressed = null;
        public Image ButtonPressed
        {
            get { return this.m_buttonPressed; }
            set
            {
                this.m_buttonPressed = value;
                if (this.m_btnShowItems != null)
                {
                    this.m_btnShowItems.PressedImage = this.m_buttonPressed;
                }
            }
        }
        /// <summary>
        /// The scroll bar and item colors below are copied into a new ItemsForm each time the popup
        /// opens, so changing them while a popup is showing does not affect it.
        /// </summary>
        public Color ScrollBarTrackColor
        {
            get { return this.m_scrollbarTrackColor; }
            set { this.m_scrollbarTrackColor = value; }
        }
        public Color ScrollBarArrowNormalColor
        {
            get { return this.m_scrollbarArrowNormalColor; }
            set { this.m_scrollbarArrowNormalColor = value; }
        }
        public Color ScrollBarArrowHotColor
        {
            get { return this.m_scrollbarArrowHotColor; }
            set { this.m_scrollbarArrowHotColor = value; }
        }
        public Color ScrollBarArrowPressedColor
        {
            get { return this.m_scrollbarArrowPressedColor; }
            set { this.m_scrollbarArrowPressedColor = value; }
        }
        public Color ScrollBarThumbNormalColor
        {
            get { return this.m_scrollbarThumbNormalColor; }
            set { this.m_scrollbarThumbNormalColor = value; }
        }
        public Color ScrollBarThumbMovingColor
        {
            get { return this.m_scrollbarThumbMovingColor; }
            set { this.m_scrollbarThumbMovingColor = value; }
        }
        public int ScrollBarMinimumThumbHight
        {
            get { return this.m_scrollbarMinimumThumbHeight; }
            set { this.m_scrollbarMinimumThumbHeight = value; }
        }
        private Color m_scrollbarTrackColor = Color.AliceBlue;
        private Color m_scrollbarArrowNormalColor = Color.AntiqueWhite;
        private Color m_scrollbarArrowHotColor = Color.Aqua;
        private Color m_scrollbarArrowPressedColor = Color.Aquamarine;
        private Color m_scrollbarThumbNormalColor = Color.Azure;
        private Color m_scrollbarThumbMovingColor = Color.Beige;
        /// <summary>
        /// Default minimum thumb height in pixels, passed through ItemsForm to
        /// ItemsFormVScrollBar.MinimumThumbHeight.
        /// </summary>
        private const int HEIGHT_MINIMUM_THUMB = 10;
        private int m_scrollbarMinimumThumbHeight = HEIGHT_MINIMUM_THUMB;

        public Color ItemNormalForeColor
        {
            get { return this.m_itemNormalForeColor; }
            set { this.m_itemNormalForeColor = value; }
        }
        public Color ItemHotForeColor
        {
            get { return this.m_itemHotForeColor; }
            set { this.m_itemHotForeColor = value; }
        }
        public Color ItemHotBackColor
        {
            get { return this.m_itemHotBackColor; }
            set { this.m_itemHotBackColor = value; }
        }
        public Color PopUpBackColor
        {
            get { return this.m_popupBackColor; }
            set { this.m_popupBackColor = value; }
        }

        private Color m_itemNormalForeColor = Color.Bisque;
        private Color m_itemHotForeColor = Color.Black;
        private Color m_itemHotBackColor = Color.BlanchedAlmond;

        private bool m_bEditable = false;
        /// <summary>
        /// When false the text box is read-only, so only the popup and the arrow keys change the
        /// text.
        /// </summary>
        public bool IsEditable
        {
            get { return m_bEditable; }
            set
            {
                this.m_bEditable = value;
                if(this.m_textBox != null)
                {
                    // ReadOnly is the inverse of the flag.
                    this.m_textBox.ReadOnly = !this.m_bEditable;
                }
            }
        }

        /// <summary>
        /// Created in OnCreateControl; its MouseDown opens or closes the popup, and its MouseMove
        /// and MouseUp are forwarded to the popup.
        /// </summary>
        private ShowItemsButton m_btnShowItems;
        private string m_beforeSelectedText = string.Empty;

        /// <summary>
        /// m_itemsForm and m_bShownItemsForm are set together in ShowOrCloseItemsForm and cleared
        /// together in CloseItemsForm; a popup exists only while both are set.
        /// </summary>
        private ItemsForm m_itemsForm;
        private bool m_bShownItemsForm = false;

        /// <summary>
        /// Maps an uppercase first character to the items starting with it, in sorted order; filled
        /// by SetJumpListDictionary and read by JumpItems and the PreviewKeyDown handler.
        /// </summary>
        private Dictionary<string, List<string>> m_jumpItemListDictionary = new Dictionary<string, List<string>>();

        private HorizontalAlignment m_textAlign = HorizontalAlignment.Left;

        /// <summary>
        /// Created in SetUpTextBox during OnLoad; many members test it for null because it does not
        /// exist before then.
        /// </summary>
        private System.Windows.Forms.TextBox m_textBox;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// SIZE is the fixed control height, BUTTON_SIZE the square button edge, and DISABLE_ALPHA
        /// the alpha of the gray wash painted over a disabled control.
        /// </summary>
        private const int SIZE = 21;
        private const int BUTTON_SIZE = 19;
        private const int DISABLE_ALPHA = 16;

        /// <summary>
        /// FixedHeight together with Height = SIZE keeps the control 21 pixels tall. Setting Font
        /// here runs the Font override, and the images are only stored because the button is not
        /// created yet.
        /// </summary>
        public GameSynthEditableComboBox() : base()
        {
            this.InitializeComponent();

            this.DoubleBuffered = true;

            this.SetStyle(ControlStyles.FixedHeight, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.Height = SIZE;

            this.Font = new Font("Calibri", 9);
            this.ForeColor = Color.Black;

            this.m_buttonHot = Properties.Resources.GSBTN_ComboBox_Hot;
            this.m_buttonNormal = Properties.Resources.GSBTN_ComboBox_Normal;
            this.m_buttonPressed = Properties.Resources.GSBTN_ComboBox_Pressed;
        }

        /// <summary>
        /// Disposes the designer container when disposing; the popup, if any, is disposed by
        /// CloseItemsForm rather than here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets DPI-based auto scaling at 96 dpi and double buffering; it runs first in the
        /// constructor, before the height and font are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GameSynthComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Name = "GameSynthComboBox";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Rebuilds the jump lists: copies Items into a List, sorts it with the default string
        /// comparison, then groups each string under its first character in upper case. Example:
        /// Items {"bell", "Arp", "bass"} sort to "Arp", "bass", "bell", giving A: [Arp] and B:
        /// [bass, bell]. Duplicates appear twice in their group, and an empty string in Items makes
        /// First() throw InvalidOperationException.
        /// </summary>
        public void SetJumpListDictionary()
        {
            this.m_jumpItemListDictionary.Clear();

            var list = new List<string>();
            foreach (string item in this.m_items)
            {
                list.Add(item);
            }
            if (list.Count != 0) list.Sort();

            foreach (var item in list)
            {
                // ToUpper uses the current culture, matching the ToUpper calls in JumpItems and
                // the PreviewKeyDown handler so keys compare equal.
                string key = item.First().ToString().ToUpper();

                if (!this.m_jumpItemListDictionary.ContainsKey(key))
                {
                    this.m_jumpItemListDictionary.Add(key, new List<string>());
                }
                this.m_jumpItemListDictionary[key].Add(item);
            }
        }

        /// <summary>
        /// Builds the drop-down button, hooks the parent and rebuilds the jump lists. Parent is
        /// dereferenced directly, so the control must already have a parent when its handle is
        /// first created.
        /// </summary>
        protected override void OnCreateControl()
        {
            this.Height = SIZE;

            this.m_btnShowItems = new ShowItemsButton();
            this.m_btnShowItems.BackColor = this.m_textBackColor;
            this.m_btnShowItems.Size = new Size(BUTTON_SIZE, BUTTON_SIZE);
            // Places the button one pixel inside the right and top border; for Width 120 the x is
            // 120 - 19 - 1 = 100, and the Top|Right anchor keeps it at the right edge when the
            // control is resized.
            this.m_btnShowItems.Location = new Point(this.Width - BUTTON_SIZE - 1, 1);
            this.m_btnShowItems.NormalImage = this.m_buttonNormal;
            this.m_btnShowItems.HotImage = this.m_buttonHot;
            this.m_btnShowItems.PressedImage = this.m_buttonPressed;
            this.m_btnShowItems.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnShowItems.MouseDown += m_btnShowItems_MouseDown;
            this.m_btnShowItems.MouseMove += m_btnShowItems_MouseMove;
            this.m_btnShowItems.MouseUp += m_btnShowItems_MouseUp;
            this.Controls.Add(this.m_btnShowItems);

            // A click on the parent or a move of the parent closes the popup, which otherwise
            // stays at its old screen position because it is a separate top-level form.
            this.Parent.MouseDown += Parent_MouseDown;
            this.Parent.LocationChanged += Parent_LocationChanged;

            // Groups items that were added to the collection in place, such as by
            // designer-generated Add calls, which bypass the Items setter.
            this.SetJumpListDictionary();

            base.OnCreateControl();
        }

        /// <summary>
        /// The text box is created here, after OnCreateControl has built the button, so properties
        /// set before load reach it through SetUpTextBox.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.SetUpTextBox();
            base.OnLoad(e);
        }

        /// <summary>
        /// Paints the one-pixel border, a translucent gray wash when disabled, and a dotted focus
        /// rectangle while the text box has focus. For Width 120 the dotted rectangle is 120 - 19 -
        /// 4 = 97 wide and 21 - 5 = 16 tall, starting at (2, 2), so it stops short of the button.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (Pen borderPen = new Pen(this.m_borderColor, 1))
            {
                e.Graphics.DrawRectangle(borderPen, 0, 0, this.Width - 1, this.Height - 1);
            }

            if (!this.Enabled)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(DISABLE_ALPHA, Color.Gray)))
                {
                    e.Graphics.FillRectangle(brush, this.ClientRectangle);
                }
            }

            if (this.m_textBox != null && this.m_textBox.Focused)
            {
                Rectangle rectangle = Rectangle.Empty;
                rectangle.X = 2;
                rectangle.Y = 2;
                rectangle.Width = this.Width - BUTTON_SIZE - 4;
                rectangle.Height = this.Height - 5;

                using (Pen pen = new Pen(Color.Black, 1))
                {
                    pen.DashStyle = DashStyle.Dot;
                    e.Graphics.DrawRectangle(pen, rectangle);
                }
            }
        }

        /// <summary>
        /// Repainting on focus changes keeps the dotted focus rectangle in OnPaint in step with the
        /// text box's focus.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            this.Refresh();
            base.OnGotFocus(e);
        }
        /// <summary>
        /// Losing focus closes the popup before repainting.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            this.CloseItemsForm();
            this.Refresh();

            base.OnLostFocus(e);
        }

        /// <summary>
        /// Both overrides copy the new value to the text box when it exists; SetUpTextBox copies
        /// them at creation.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            if (this.m_textBox != null) this.m_textBox.Font = this.Font;

            base.OnFontChanged(e);
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            if (this.m_textBox != null) this.m_textBox.ForeColor = this.ForeColor;

            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// Keeps the text box ending before the button after each resize; for Width 120 its width
        /// becomes 120 - 19 - 4 = 97.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if(this.m_textBox != null)
                this.m_textBox.Width = this.Width - BUTTON_SIZE - 4;

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Closes and disposes the popup only when one is both created and marked shown, then
        /// clears both fields so ShowOrCloseItemsForm will build a fresh one next time. The second
        /// null check covers m_itemsForm having been cleared while Close ran, for example by a
        /// handler such as m_itemsForm_Deactivate re-entering this method.
        /// </summary>
        private void CloseItemsForm()
        {
            if (this.m_itemsForm != null && this.m_bShownItemsForm)
            {
                this.m_itemsForm.Close();
                if (this.m_itemsForm != null)
                {
                    this.m_itemsForm.Dispose();
                    this.m_itemsForm = null;
                    this.m_bShownItemsForm = false;
                }
            }
        }

        /// <summary>
        /// Steps one entry without wrapping and stops at the first or last item. With nothing
        /// selected, either direction goes to index 0. With Items empty, nothing happens.
        /// </summary>
        private void GoToNextItem(bool goToNext)
        {
            // The chosen index goes to m_itemsForm_IndexChanged with a null sender, so the text is
            // updated, any popup is closed and IndexChanged is raised even when the index does not
            // move. Example: with 3 items and index 2, Down gives 3, which is clamped back to 2.
            if (this.m_items.Count == 0) return;
            int index = this.m_selectedIndex;

            if (index == NON_SELECTED_INDEX)
            {
                index = 0;
            }
            else if (goToNext)
            {
                index++;
                if (index == this.m_items.Count)
                {
                    index = this.m_items.Count - 1;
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

            this.m_itemsForm_IndexChanged(null, index);
        }
        /// <summary>
        /// Requires key to be present in m_jumpItemListDictionary, because every branch indexes it
        /// directly. With nothing selected it picks the first item of the group; if the current
        /// item starts with key it moves to the next one in the group, wrapping at the end;
        /// otherwise it picks the group's first item. Example: B: [bass, bell] with "bell" selected
        /// gives jumpIndex 1, the last, so it wraps to 0 and "bass" is chosen. IndexOf returns the
        /// first match, so duplicate strings resolve to their first position in Items.
        /// </summary>
        private void JumpItems(string key)
        {
            int index = this.m_selectedIndex;

            if (index == NON_SELECTED_INDEX)
            {
                index = this.m_items.IndexOf(this.m_jumpItemListDictionary[key].First());
            }
            else if (this.m_items[index].First().ToString().ToUpper() == key)
            {
                int jumpIndex = this.m_jumpItemListDictionary[key].IndexOf(this.m_items[index]);
                if (jumpIndex != this.m_jumpItemListDictionary[key].Count - 1)
                {
                    jumpIndex++;
                }
                else
                {
                    jumpIndex = 0;
                }
                index = this.m_items.IndexOf(this.m_jumpItemListDictionary[key][jumpIndex]);
            }
            else
            {
                index = this.m_items.IndexOf(this.m_jumpItemListDictionary[key].First());
            }


            this.m_itemsForm_IndexChanged(null, index);
        }

        /// <summary>
        /// Toggles the popup: builds and shows a new ItemsForm when none exists, otherwise closes
        /// the current one.
        /// </summary>
        private void ShowOrCloseItemsForm()
        {
            if(this.m_itemsForm == null && !this.m_bShownItemsForm)
            {
                // Converting the client point (Left, Bottom) and then subtracting Left and Bottom
                // leaves the screen position of the control's client origin. Adding Height - 1
                // places the popup so its top row overlaps the control's bottom border; for a
                // client origin at (500, 300) and Height 21 the popup opens at (500, 320).
                Point screenLocation = this.PointToScreen(new Point(this.Left, this.Bottom));
                screenLocation.X -= this.Left;
                screenLocation.Y -= this.Bottom;
                screenLocation.Y += this.Height;
                screenLocation.Y -= 1;

                // The popup matches this control's width and receives the current text so it can
                // scroll to the matching label; it copies Items into its own array, so later
                // changes to Items do not reach an open popup.
                this.m_itemsForm = new ItemsForm(this.Width, this.m_dropDownHeight, screenLocation, this.m_borderColor, this.ForeColor, this.m_popupBackColor, this.Font, this.m_items, this.SelectedText);
                this.m_itemsForm.IndexChanged += m_itemsForm_IndexChanged;
                this.m_itemsForm.Deactivate += m_itemsForm_Deactivate;

                // These colors are assigned after construction but before Show, while the popup's
                // label panel does not exist yet, so its setters only store them for OnShown.
                this.m_itemsForm.ScrollBarArrowHotColor = this.m_scrollbarArrowHotColor;
                this.m_itemsForm.ScrollBarArrowNormalColor = this.m_scrollbarArrowNormalColor;
                this.m_itemsForm.ScrollBarArrowPressedColor = this.m_scrollbarArrowPressedColor;
                this.m_itemsForm.ScrollBarMinimumThumbHight = this.m_scrollbarMinimumThumbHeight;
                this.m_itemsForm.ScrollBarThumbMovingColor = this.m_scrollbarThumbMovingColor;
                this.m_itemsForm.ScrollBarThumbNormalColor = this.m_scrollbarThumbNormalColor;
                this.m_itemsForm.ScrollBarTrackColor = this.m_scrollbarTrackColor;

                this.m_itemsForm.ItemHotBackColor = this.m_itemHotBackColor;
                this.m_itemsForm.ItemHotForeColor = this.m_itemHotForeColor;
                this.m_itemsForm.ItemNormalForeColor = this.m_itemNormalForeColor;

                // Show is modeless; the popup is closed by a selection, its Deactivate event, loss
                // of focus, a parent click or move, or a second button press.
                this.m_itemsForm.Show();

                this.m_bShownItemsForm = true;
            }
            else
            {
                this.CloseItemsForm();
            }
        }

        /// <summary>
        /// Creates the borderless single-line text box at (3, 3) inside the border; for a 120 x 21
        /// control the requested size is 96 x 17. The initial text is taken from Items before the
        /// event handlers are attached, so TextChanged does not run for it.
        /// </summary>
        private void SetUpTextBox()
        {
            this.m_textBox = new System.Windows.Forms.TextBox();
            this.m_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_textBox.BackColor = this.m_textBackColor;
            this.m_textBox.Multiline = false;
            // Receives the inverse of the flag.
            this.m_textBox.ReadOnly = !this.m_bEditable;

            this.m_textBox.Location = new Point(3, 3);
            this.m_textBox.Size = new System.Drawing.Size(this.Width - BUTTON_SIZE - 5, this.Height - 4);
            this.m_textBox.Font = this.Font;
            this.m_textBox.ForeColor = this.ForeColor;
            this.m_textBox.TextAlign = this.m_textAlign;
            if (this.m_selectedIndex != NON_SELECTED_INDEX) this.m_textBox.Text = this.m_items[this.m_selectedIndex];
            this.m_textBox.GotFocus += m_textBox_GotFocus;
            this.m_textBox.LostFocus += m_textBox_LostFocus;
            this.m_textBox.PreviewKeyDown += m_textBox_PreviewKeyDown;
            this.m_textBox.TextChanged += m_textBox_TextChanged;
            this.Controls.Add(this.m_textBox);
        }
        /// <summary>
        /// Common path for a popup click and for keyboard steps, which pass a null sender. It
        /// writes m_selectedIndex directly rather than through SelectedIndex, so IndexChanged is
        /// raised once, at the end. It needs the text box to exist and index to lie within Items.
        /// Setting Text raises TextChanged, which keeps the index because the text is an item.
        /// </summary>
        private void m_itemsForm_IndexChanged(ItemsForm sender, int index)
        {
            this.m_selectedIndex = index;
            this.m_textBox.Text = this.m_items[this.m_selectedIndex];
            // Clearing the selection and putting the caret at position 0 leaves the new text
            // unhighlighted with its start visible.
            this.m_textBox.DeselectAll();
            this.m_textBox.SelectionStart = 0;

            // The popup is closed before IndexChanged is raised, so handlers see the control with
            // no popup open.
            this.CloseItemsForm();

            this.Refresh();

            if(this.IndexChanged != null)
            {
                this.IndexChanged(this);
            }
        }
        /// <summary>
        /// Clicking outside the popup deactivates it, which closes it.
        /// </summary>
        private void m_itemsForm_Deactivate(object sender, EventArgs e)
        {
            this.CloseItemsForm();
        }
        private void Parent_MouseDown(object sender, MouseEventArgs e)
        {
            this.CloseItemsForm();
        }
        private void Parent_LocationChanged(object sender, EventArgs e)
        {
            this.CloseItemsForm();
        }
        /// <summary>
        /// Focus is taken first so a later loss of focus closes the popup through OnLostFocus.
        /// </summary>
        private void m_btnShowItems_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
            this.ShowOrCloseItemsForm();
        }
        /// <summary>
        /// The button keeps mouse capture after MouseDown, so moves and the release reach the
        /// button even while the cursor is over the popup. Forwarding them lets the popup highlight
        /// and select the label under the cursor, because its checks hit-test with Cursor.Position.
        /// </summary>
        private void m_btnShowItems_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.m_itemsForm != null) this.m_itemsForm.CheckMouseMove();
        }
        private void m_btnShowItems_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_itemsForm != null) this.m_itemsForm.CheckMouseUp();
        }
        /// <summary>
        /// Both handlers repaint so the dotted focus rectangle in OnPaint follows the text box's
        /// focus.
        /// </summary>
        private void m_textBox_GotFocus(object sender, EventArgs e)
        {
            this.Refresh();
        }
        private void m_textBox_LostFocus(object sender, EventArgs e)
        {
            this.Refresh();
        }
        /// <summary>
        /// Jumping only applies when nothing is selected and the whole text, upper-cased, is a key
        /// in the jump dictionary, that is, a single character such as "b" matching group "B". Then
        /// Up or Down selects the group's first item, and the next arrow press steps through Items
        /// because an index is now set. Setting IsInputKey makes the text box treat the arrow key
        /// as input rather than as a navigation key.
        /// </summary>
        private void m_textBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (this.m_textBox != null && this.m_selectedIndex == NON_SELECTED_INDEX)
            {
                if (this.m_jumpItemListDictionary.ContainsKey(this.m_textBox.Text.ToUpper()))
                {
                    if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                    {
                        this.JumpItems(this.m_textBox.Text.ToUpper());

                        e.IsInputKey = true;
                        return;
                    }
                } 
            }

            // Up moves to the previous item and Down to the next, both clamped at the ends by
            // GoToNextItem.
            switch(e.KeyCode)
            {
                case Keys.Up:
                    this.GoToNextItem(false);
                    e.IsInputKey = true;
                break;
                case Keys.Down:
                    this.GoToNextItem(true);
                    e.IsInputKey = true;
                break;
            }
        }
        /// <summary>
        /// Any text that is not exactly an item clears the selection through the SelectedIndex
        /// property, which raises IndexChanged and repaints on each such change.
        /// StringCollection.Contains compares case-sensitively, so "arp" does not match "Arp", and
        /// typing an item's exact text does not select it.
        /// </summary>
        private void m_textBox_TextChanged(object sender, EventArgs e)
        {
            if(!this.m_items.Contains(this.m_textBox.Text))
            {
                this.SelectedIndex = NON_SELECTED_INDEX;
            }
        }


        /// <summary>
        /// Panel-drawn vertical scroll bar for the popup: 8-pixel arrow areas at both ends with a
        /// track between them. Value ranges from Minimum to Maximum - LargeChange, and m_thumbTop,
        /// the thumb's offset in pixels from the top of the track, is kept proportional to it.
        /// ItemsForm listens to Scroll to move its label panel.
        /// </summary>
        private class ItemsFormVScrollBar : Panel
        {
            /// <summary>
            /// Both events are raised after every Value set, arrow click, thumb drag step and
            /// SetMaximumValue, whether or not the value changed.
            /// </summary>
            public event EventHandler Scroll;
            public event EventHandler ValueChanged;

            private const int ARROW_HEIGHT = 8;
            private const int DISABLED_ARROW_ALPHA = 64;
            private const int DISABLED_THUMB_ALPHA = 16;

            [EditorBrowsable(EditorBrowsableState.Always)]
            [Browsable(true)]
            [DefaultValue(false)]
            public int LargeChange
            {
                get { return this.m_largeChange; }
                set
                {
                    this.m_largeChange = value;
                    this.Refresh();
                }
            }
            [EditorBrowsable(EditorBrowsableState.Always)]
            [Browsable(true)]
            [DefaultValue(false)]
            public int SmallChange
            {
                get { return this.m_smallChange; }
                set
                {
                    this.m_smallChange = value;
                    this.Refresh();
                }
            }
            [EditorBrowsable(EditorBrowsableState.Always)]
            [Browsable(true)]
            [DefaultValue(false)]
            public int Minimum
            {
                get { return this.m_minimum; }
                set
                {
                    this.m_minimum = value;
                    this.Refresh();
                }
            }
            [EditorBrowsable(EditorBrowsableState.Always)]
            [Browsable(true)]
            [DefaultValue(false)]
            public int Maximum
            {
                get { return this.m_maximum; }
                set
                {
                    this.m_maximum = value;
                    this.Refresh();
                }
            }
            [EditorBrowsable(EditorBrowsableState.Always)]
            [Browsable(true)]
            [DefaultValue(false)]
            public int Value
            {
                get { return this.m_value; }
                set
                {
                    this.m_value = value;

                    if (this.m_value < this.m_minimum)
                    {
                        this.m_value = this.m_minimum;
                    }

                    // The upper clamp is applied last, so if Maximum - LargeChange falls below
                    // Minimum the value ends at the upper limit.
                    int maximum = this.m_maximum - this.m_largeChange;
                    if (this.m_value > maximum)
                    {
                        this.m_value = maximum;
                    }

                    // Example: Height 98 gives a track of 98 - 16 = 82; with Maximum 302 and
                    // LargeChange 98 GetThumbHeight returns 26, leaving 56 pixels of travel and a
                    // point range of 204 when Minimum is 0.
                    int rectangleHeight = this.Height - 2 * ARROW_HEIGHT;
                    int thumbHeight = this.GetThumbHeight();
                    int moveableThumbHeight = rectangleHeight - thumbHeight;
                    int pointRange = maximum - this.m_minimum;

                    float increaseValue = 0.0f;
                    if (pointRange != 0)
                    {
                        // The fraction uses the value itself, so with Minimum 0, as ItemsForm sets
                        // it, Value 102 of 204 gives 0.5 and a thumb offset of 28 pixels. A zero
                        // range leaves the fraction at 0 and the thumb at the top.
                        increaseValue = (float)this.m_value * 1 / (float)pointRange;
                    }

                    this.m_thumbTop = (int)(increaseValue * moveableThumbHeight);

                    this.Refresh();

                    if (this.Scroll != null) this.Scroll(this, EventArgs.Empty);
                    if (this.ValueChanged != null) this.ValueChanged(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// Colors used by DrawUpArrow, DrawDownArrow and DrawThumb; ItemsForm overwrites them
            /// from its own scroll bar color properties in OnShown.
            /// </summary>
            private Color m_arrowNormalColor = Color.DarkGray;
            public Color ArrowNormalColor
            {
                get { return this.m_arrowNormalColor; }
                set { this.m_arrowNormalColor = value; }
            }
            private Color m_arrowHoverColor = Color.Gray;
            public Color ArrowHoverColor
            {
                get { return this.m_arrowHoverColor; }
                set { this.m_arrowHoverColor = value; }
            }
            private Color m_arrowPressedColor = Color.LightGray;
            public Color ArrowPressedColor
            {
                get { return this.m_arrowPressedColor; }
                set { this.m_arrowPressedColor = value; }
            }
            private Color m_thumbNormalColor = Color.FromArgb(0b111000, 0b111000, 0b111101);
            public Color ThumbNormalColor
            {
                get { return this.m_thumbNormalColor; }
                set { this.m_thumbNormalColor = value; }
            }
            private Color m_thumbMovingColor = Color.FromArgb(0b1001001, 0b1001001, 0b1001111);
            public Color ThumbMovingColor
            {
                get { return this.m_thumbMovingColor; }
                set { this.m_thumbMovingColor = value; }
            }
            private Color m_trackColor = Color.FromArgb(0b111111, 0b1000011, 0b1000110);
            public Color TrackColor
            {
                get { return this.m_trackColor; }
                set { this.m_trackColor = value; }
            }

            /// <summary>
            /// Which part is hovered or pressed; the Draw methods pick arrow and thumb colors from
            /// it. ThumbMoved is used both for hovering over the thumb and for dragging it.
            /// </summary>
            private ButtonState m_buttonState;
            private enum ButtonState
            {
                None = 0,
                UpNormal,
                UpHot,
                UpPressed,
                DownNorml,
                DownHot,
                DownPressed,
                ThumbNormal,
                ThumbMoved,
            }

            /// <summary>
            /// Defaults used until ItemsForm assigns real values; ranges are in pixels of content
            /// height there.
            /// </summary>
            private int m_largeChange = 10;
            private int m_smallChange = 1;
            private int m_minimum;
            private int m_maximum = 100;
            private int m_value;
            /// <summary>
            /// Lower bound applied in GetThumbHeight so a long list still has a grabbable thumb.
            /// </summary>
            private int m_minimumThumbHeight = 1;
            public int MinimumThumbHeight
            {
                get { return this.m_minimumThumbHeight; }
                set { this.m_minimumThumbHeight = value; }
            }

            /// <summary>
            /// m_clickPoint is the pixel offset of the press inside the thumb, kept so dragging
            /// does not make the thumb jump to the cursor; m_thumbTop is the thumb's offset from
            /// the top of the track.
            /// </summary>
            private int m_clickPoint;
            private int m_thumbTop;

            /// <summary>
            /// m_bThumbDown is set by a press on the thumb; the first mouse move after that sets
            /// m_bThumbDragging, and OnMouseUp clears both.
            /// </summary>
            private bool m_bThumbDown;
            private bool m_bThumbDragging;

            /// <summary>
            /// ResizeRedraw repaints on every size change; TabStop is off so the bar never takes
            /// keyboard focus.
            /// </summary>
            public ItemsFormVScrollBar() : base()
            {
                this.DoubleBuffered = true;
                this.SetStyle(ControlStyles.ResizeRedraw, true);
                this.TabStop = false;
            }

            /// <summary>
            /// Clears with the parent's back color so the bar blends into the popup; Parent must be
            /// set before the first paint.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                e.Graphics.Clear(this.Parent.BackColor);
                this.DrawUpArrow(e.Graphics);
                this.DrawThumb(e.Graphics);
                this.DrawDownArrow(e.Graphics);
            }

            /// <summary>
            /// A positive wheel delta, the wheel turned away from the user, lowers the value and
            /// scrolls up; going through Value applies the clamps and raises the events.
            /// </summary>
            protected override void OnMouseWheel(MouseEventArgs e)
            {
                if (this.Enabled && this.Visible)
                {
                    int change = Math.Sign(e.Delta);

                    if (change == 1)
                    {
                        this.Value = this.m_value - this.m_smallChange;
                    }
                    else
                    {
                        this.Value = this.m_value + this.m_smallChange;
                    }
                }

                base.OnMouseWheel(e);
            }
            /// <summary>
            /// Records the grip offset when the thumb is pressed, and handles arrow presses by
            /// moving the thumb itself. pointRange is the scrollable value range; both arrow
            /// branches do nothing when it or the thumb's travel is zero or less.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                int rectangleHeight = this.Height - 2 * ARROW_HEIGHT;
                int thumbHeight = this.GetThumbHeight();
                int pointRange = this.m_maximum - this.m_minimum - this.m_largeChange;
                int moveableThumbHeight = rectangleHeight - thumbHeight;

                Rectangle thumbRect = new Rectangle(new Point(0, this.m_thumbTop + ARROW_HEIGHT), new Size(this.Width, thumbHeight));
                if (thumbRect.Contains(e.Location))
                {
                    this.m_clickPoint = e.Location.Y - (this.m_thumbTop + ARROW_HEIGHT);

                    this.m_bThumbDown = true;
                }

                Rectangle upArrowRect = new Rectangle(0, 0, this.Width - 1, ARROW_HEIGHT);
                if (upArrowRect.Contains(e.Location))
                {
                    if (pointRange > 0 && moveableThumbHeight > 0)
                    {
                        // Here SmallChange is applied as pixels to the thumb offset, and the value
                        // is then derived from the offset. Example: travel 56, offset 28,
                        // SmallChange 30 gives offset 0 and value 0; from offset 56 the same press
                        // gives 26 and value (int)(26 / 56 * 204) = 94.
                        if (this.m_thumbTop - this.m_smallChange < 0)
                        {
                            this.m_thumbTop = 0;
                        }
                        else
                        {
                            this.m_thumbTop -= this.m_smallChange;
                        }
                        float increaseValue = (float)this.m_thumbTop / (float)moveableThumbHeight;
                        // The value is computed directly and the events raised here, without going
                        // through the Value setter.
                        this.m_value = (int)(increaseValue * (this.m_maximum - this.m_largeChange));

                        if (this.ValueChanged != null)
                            this.ValueChanged(this, EventArgs.Empty);

                        if (this.Scroll != null)
                            this.Scroll(this, EventArgs.Empty);

                        this.m_buttonState = ButtonState.UpPressed;
                        this.Refresh();
                    }
                }

                Rectangle downArrowRect = new Rectangle(0, this.Height - ARROW_HEIGHT, this.Width - 1, ARROW_HEIGHT);
                if (downArrowRect.Contains(e.Location))
                {
                    if (pointRange > 0 && moveableThumbHeight > 0)
                    {
                        // Mirrors the up arrow: the offset grows by SmallChange pixels, is clamped
                        // to the travel, and the value is derived the same way.
                        if (this.m_thumbTop + this.m_smallChange > moveableThumbHeight)
                        {
                            this.m_thumbTop = moveableThumbHeight;
                        }
                        else
                        {
                            this.m_thumbTop += this.m_smallChange;
                        }
                        float increaseValue = (float)this.m_thumbTop / (float)moveableThumbHeight;
                        this.m_value = (int)(increaseValue * (this.m_maximum - this.m_largeChange));

                        if (this.ValueChanged != null)
                            this.ValueChanged(this, EventArgs.Empty);

                        if (this.Scroll != null)
                            this.Scroll(this, EventArgs.Empty);

                        this.m_buttonState = ButtonState.DownPressed;
                        this.Refresh();
                    }
                }

                base.OnMouseDown(e);
            }
            /// <summary>
            /// Any release ends a drag and clears the pressed look.
            /// </summary>
            protected override void OnMouseUp(MouseEventArgs e)
            {
                this.m_bThumbDown = false;
                this.m_bThumbDragging = false;
                this.m_buttonState = ButtonState.None;

                this.Refresh();

                base.OnMouseUp(e);
            }
            /// <summary>
            /// While the thumb is held, each move drags it and raises the events; otherwise the
            /// move only updates the hover state for painting.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (this.m_bThumbDown)
                {
                    this.m_bThumbDragging = true;
                }

                if (this.m_bThumbDragging)
                {
                    this.m_buttonState = ButtonState.ThumbMoved;
                    this.MoveThumb(e.Y);
                    if (this.ValueChanged != null)
                        this.ValueChanged(this, EventArgs.Empty);

                    if (this.Scroll != null)
                        this.Scroll(this, EventArgs.Empty);
                }
                else
                {
                    Rectangle thumbRect = new Rectangle(0, this.m_thumbTop + ARROW_HEIGHT, this.Width, this.GetThumbHeight());
                    Rectangle upArrowRect = new Rectangle(0, 0, this.Width - 1, ARROW_HEIGHT);
                    Rectangle downArrowRect = new Rectangle(0, this.Height - ARROW_HEIGHT, this.Width - 1, ARROW_HEIGHT);

                    if (thumbRect.Contains(e.Location))
                    {
                        this.m_buttonState = ButtonState.ThumbMoved;
                    }
                    else if (upArrowRect.Contains(e.Location))
                    {
                        this.m_buttonState = ButtonState.UpHot;
                    }
                    else if (downArrowRect.Contains(e.Location))
                    {
                        this.m_buttonState = ButtonState.DownHot;
                    }
                    else
                    {
                        this.m_buttonState = ButtonState.None;
                    }

                    this.Refresh();
                }

                base.OnMouseMove(e);
            }
            /// <summary>
            /// Leaving the bar clears any hover highlight.
            /// </summary>
            protected override void OnMouseLeave(EventArgs e)
            {
                this.m_buttonState = ButtonState.None;

                this.Refresh();

                base.OnMouseLeave(e);
            }

            /// <summary>
            /// Puts the thumb at the bottom of its travel, which makes the fraction 1 and the value
            /// Maximum - LargeChange, then raises both events.
            /// </summary>
            public void SetMaximumValue()
            {
                int rectangleHeight = this.Height - 2 * ARROW_HEIGHT;
                int thumbHeight = this.GetThumbHeight();

                int moveableThumbHeight = rectangleHeight - thumbHeight;
                this.m_thumbTop = moveableThumbHeight;

                float increaseValue = (float)this.m_thumbTop / (float)moveableThumbHeight;
                this.m_value = (int)(increaseValue * (this.m_maximum - this.m_largeChange));

                if (this.Scroll != null)
                    this.Scroll(this, EventArgs.Empty);

                if (this.ValueChanged != null)
                    this.ValueChanged(this, EventArgs.Empty);

                this.Refresh();
            }

            /// <summary>
            /// Thumb height is the share LargeChange / Maximum of the track, capped at the track
            /// height and raised to at least MinimumThumbHeight. Example: LargeChange 98, Maximum
            /// 302, track 82 gives (int)(0.3245 * 82) = 26.
            /// </summary>
            private int GetThumbHeight()
            {
                int rectangleHeight = this.Height - 2 * ARROW_HEIGHT;
                int thumbHeight = (int)(((float)this.m_largeChange / (float)this.m_maximum) * rectangleHeight);

                if (thumbHeight > rectangleHeight)
                {
                    thumbHeight = rectangleHeight;
                }
                if (thumbHeight <= this.m_minimumThumbHeight)
                {
                    thumbHeight = this.m_minimumThumbHeight;
                }

                return thumbHeight;
            }

            /// <summary>
            /// Fills a triangle with its apex at the top center and its base 4 pixels down, in the
            /// color for the disabled, pressed, hot or normal state; for Width 8 the points are (3,
            /// 0), (0, 4) and (7, 4).
            /// </summary>
            private void DrawUpArrow(Graphics g)
            {
                Rectangle rectangle = new Rectangle(0, 0, this.Width - 1, ARROW_HEIGHT);

                List<Point> points = new List<Point>();
                points.Add(new Point(rectangle.Width / 2, rectangle.Top));
                points.Add(new Point(rectangle.X, rectangle.Height - 4));
                points.Add(new Point(rectangle.Width, rectangle.Height - 4));
                points.Add(new Point(rectangle.Width / 2, rectangle.Top));

                if (!this.Enabled)
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(DISABLED_ARROW_ALPHA, this.m_arrowNormalColor)))
                    {
                        g.FillPolygon(brush, points.ToArray());
                    }
                }
                else if (this.m_buttonState == ButtonState.UpPressed)
                {
                    using (SolidBrush brush = new SolidBrush(this.m_arrowPressedColor))
                    {
                        g.FillPolygon(brush, points.ToArray());
                    }
                }
                else if (this.m_buttonState == ButtonState.UpHot)
                {
                    using (SolidBrush brush = new SolidBrush(this.m_arrowHoverColor))
                    {
                        g.FillPolygon(brush, points.ToArray());
                    }
                }
                else
                {
                    using (SolidBrush brush = new SolidBrush(this.m_arrowNormalColor))
                    {
                        g.FillPolygon(brush, points.ToArray());
                    }
                }
            }
            /// <summary>
            /// Draws the mirror image: base 4 pixels below the top of the bottom arrow area and
            /// apex at the bar's bottom edge; for Height 98 the base is at y 94 and the apex at y
            /// 98.
            /// </summary>
            private void DrawDownArrow(Graphics g)
            {
                Rectangle rectangle = new Rectangle(0, this.Height - ARROW_HEIGHT, this.Width - 1, ARROW_HEIGHT);

                List<Point> points = new List<Point>();
                points.Add(new Point(rectangle.X, rectangle.Top + 4));
                points.Add(new Point(rectangle.Width / 2, rectangle.Bottom));
                points.Add(new Point(rectangle.Width, rectangle.Top + 4));
                points.Add(new Point(rectangle.X, rectangle.Top + 4));

                if (!this.Enabled)
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(DISABLED_ARROW_ALPHA, this.m_arrowNormalColor)))
                    {
                        g.FillPolygon(brush, points.ToArray());
                    }
                }
                else if (this.m_buttonState == ButtonState.DownPressed)
                {
                    using (SolidBrush brush = new SolidBrush(this.m_arrowPressedColor))
                    {
                        g.FillPolygon(brush, points.ToArray());
                    }
                }
                else if (this.m_buttonState == ButtonState.DownHot)
                {
                    using (SolidBrush brush = new SolidBrush(this.m_arrowHoverColor))
                    {
                        g.FillPolygon(brush, points.ToArray());
                    }
                }
                else
                {
                    using (SolidBrush brush = new SolidBrush(this.m_arrowNormalColor))
                    {
                        g.FillPolygon(brush, points.ToArray());
                    }
                }
            }
            /// <summary>
            /// Fills the track starting 4 pixels in and 8 pixels down, then draws the thumb at
            /// m_thumbTop below the up arrow, colored by the disabled, moving or normal state.
            /// </summary>
            private void DrawThumb(Graphics g)
            {
                int rectangleHeight = this.Height - 2 * ARROW_HEIGHT;
                Rectangle trackRectangle = new Rectangle(4, 8, this.Width - 9, rectangleHeight);
                using (SolidBrush brush = new SolidBrush(this.m_trackColor))
                {
                    g.FillRectangle(brush, trackRectangle);
                }

                int thumbHeight = this.GetThumbHeight();
                Rectangle thumbRectangle = new Rectangle(0, this.m_thumbTop + ARROW_HEIGHT, this.Width - 1, thumbHeight);

                if (!this.Enabled)
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(DISABLED_THUMB_ALPHA, this.m_thumbNormalColor)))
                    {
                        g.FillRectangle(brush, thumbRectangle);
                    }
                }
                else if (this.m_buttonState == ButtonState.ThumbMoved)
                {
                    using (SolidBrush brush = new SolidBrush(this.m_thumbMovingColor))
                    {
                        g.FillRectangle(brush, thumbRectangle);
                    }
                }
                else
                {
                    using (SolidBrush brush = new SolidBrush(this.m_thumbNormalColor))
                    {
                        g.FillRectangle(brush, thumbRectangle);
                    }
                }
            }

            /// <summary>
            /// Sets the thumb offset so the grip point stays under the cursor, clamped to [0,
            /// travel], and derives the value from it; the events are raised by OnMouseMove.
            /// Example: grip offset 5 and cursor y 40 give 40 - (8 + 5) = 27.
            /// </summary>
            private void MoveThumb(int y)
            {
                int maximum = this.m_maximum - this.m_minimum;
                int rectangleHeight = this.Height - 2 * ARROW_HEIGHT;
                int thumbHeight = this.GetThumbHeight();
                int clickPoint = this.m_clickPoint;

                int moveableThumbHeight = rectangleHeight - thumbHeight;
                if (this.m_bThumbDown && maximum > 0 && moveableThumbHeight > 0)
                {
                    int newThumbPosition = y - (ARROW_HEIGHT + clickPoint);
                    if (newThumbPosition < 0)
                    {
                        this.m_thumbTop = newThumbPosition = 0;
                    }
                    else if (newThumbPosition > moveableThumbHeight)
                    {
                        this.m_thumbTop = newThumbPosition = moveableThumbHeight;
                    }
                    else
                    {
                        this.m_thumbTop = newThumbPosition;
                    }
                    float increaseValue = (float)this.m_thumbTop / (float)moveableThumbHeight;

                    this.m_value = (int)(increaseValue * (this.m_maximum - this.m_largeChange));

                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Borderless top-most popup listing the items as labels in an inner panel, which sits
        /// inside a one-pixel-inset clipping panel. Scrolling moves the inner panel up by the
        /// scroll bar's value.
        /// </summary>
        private class ItemsForm : Form
        {
            /// <summary>
            /// Reports the index into the owner's Items of the label that was released over, taken
            /// from the label's Tag.
            /// </summary>
            public delegate void IndexChangedEventHandler(ItemsForm sender, int index);
            public event IndexChangedEventHandler IndexChanged;

            /// <summary>
            /// Constructor arguments held until OnShown, where the labels and panels are built and
            /// the form is sized.
            /// </summary>
            private Font m_font;
            private string[] m_itemArray;
            private string m_selectedText;

            private Panel m_innerPanel;
            private Size m_size = Size.Empty;

            private Color m_borderColor = Color.White;

            /// <summary>
            /// Each of these three setters recolors only the labels whose current color equals the
            /// old value, then stores the new one; a label showing a different color, such as a
            /// highlighted one, keeps it. Before OnShown the inner panel is null and the value is
            /// only stored.
            /// </summary>
            public Color ItemNormalForeColor
            {
                get { return this.m_itemNormalForeColor; }
                set
                {
                    if(this.m_innerPanel != null)
                    {
                        foreach(var item in this.m_innerPanel.Controls)
                        {
                            if ((item as Control).ForeColor.Equals(this.m_itemNormalForeColor))
                            {
                                (item as Control).ForeColor = value;
                            }
                        }
                    }
                    this.m_itemNormalForeColor = value;
                }
            }
            public Color ItemHotForeColor
            {
                get { return this.m_itemHotForeColor; }
                set
                {
                    if (this.m_innerPanel != null)
                    {
                        foreach (var item in this.m_innerPanel.Controls)
                        {
                            if ((item as Control).ForeColor.Equals(this.m_itemHotForeColor))
                            {
                                (item as Control).ForeColor = value;
                            }
                        }
                    }
                    this.m_itemHotForeColor = value;
                }
            }
            public Color ItemHotBackColor
            {
                get { return this.m_itemHotBackColor; }
                set
                {
                    if (this.m_innerPanel != null)
                    {
                        foreach (var item in this.m_innerPanel.Controls)
                        {
                            if ((item as Control).BackColor.Equals(this.m_itemHotBackColor))
                            {
                                (item as Control).BackColor = value;
                            }
                        }
                    }
                    this.m_itemHotBackColor = value;
                }
            }
            
            private Color m_itemNormalForeColor = Color.White;
            private Color m_itemHotForeColor = Color.White;
            private Color m_itemHotBackColor = Color.FromArgb(0b1011000, 0b1011100, 0b1011111);

            /// <summary>
            /// Copied into the scroll bar in OnShown if one is created; setting them afterwards has
            /// no effect on it.
            /// </summary>
            public Color ScrollBarTrackColor
            {
                get { return this.m_scrollbarTrackColor; }
                set { this.m_scrollbarTrackColor = value; }
            }
            public Color ScrollBarArrowNormalColor
            {
                get { return this.m_scrollbarArrowNormalColor; }
                set { this.m_scrollbarArrowNormalColor = value; }
            }
            public Color ScrollBarArrowHotColor
            {
                get { return this.m_scrollbarArrowHotColor; }
                set { this.m_scrollbarArrowHotColor = value; }
            }
            public Color ScrollBarArrowPressedColor
            {
                get { return this.m_scrollbarArrowPressedColor; }
                set { this.m_scrollbarArrowPressedColor = value; }
            }
            public Color ScrollBarThumbNormalColor
            {
                get { return this.m_scrollbarThumbNormalColor; }
                set { this.m_scrollbarThumbNormalColor = value; }
            }
            public Color ScrollBarThumbMovingColor
            {
                get { return this.m_scrollbarThumbMovingColor; }
                set { this.m_scrollbarThumbMovingColor = value; }
            }
            public int ScrollBarMinimumThumbHight
            {
                get { return this.m_scrollbarMinimumThumbHeight; }
                set { this.m_scrollbarMinimumThumbHeight = value; }
            }
            private Color m_scrollbarTrackColor = Color.FromArgb(0b110101, 0b110101, 0b110101);
            private Color m_scrollbarArrowNormalColor = Color.AntiqueWhite;
            private Color m_scrollbarArrowHotColor = Color.Aqua;
            private Color m_scrollbarArrowPressedColor = Color.Aquamarine;
            private Color m_scrollbarThumbNormalColor = Color.FromArgb(0b10010000, 0b10010000, 0b10010000);
            private Color m_scrollbarThumbMovingColor = Color.Beige;
            private int m_scrollbarMinimumThumbHeight = 10;

            /// <summary>
            /// Sets up a borderless, top-most window with no taskbar entry and a manual start
            /// position so the location given by the owner is used. The size is stored and applied
            /// in OnShown. The strings are copied into an array so the popup keeps its own
            /// snapshot.
            /// </summary>
            public ItemsForm(
                int width, 
                int height, 
                Point location,
                Color borderColor,
                Color foreColor,
                Color backColor,
                Font font, 
                StringCollection stringCollection,
                string selectedText)
            {
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
                this.AutoSize = false;
                this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
                this.DoubleBuffered = true;
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                this.TopMost = true;

                this.SetDesktopLocation(location.X, location.Y);

                this.m_size = new Size(width, height);
                this.m_borderColor = borderColor;
                this.ForeColor = foreColor;
                this.BackColor = backColor;
                this.m_font = font;
                this.m_itemArray = new string[stringCollection.Count];
                stringCollection.CopyTo(this.m_itemArray, 0);
                this.m_selectedText = selectedText;
            }
            /// <summary>
            /// Builds the list when the form is first shown: labels stacked top to bottom in the
            /// inner panel, then either a scroll bar beside them or a popup shrunk to fit them.
            /// </summary>
            protected override void OnShown(EventArgs e)
            {
                this.Size = this.m_size;

                this.m_innerPanel = new Panel();
                this.m_innerPanel.Location = new Point(0, 0);

                int top = 0;
                int maxWidth = 0;
                foreach (string s in this.m_itemArray)
                {
                    Label lbl = new Label();
                    lbl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    lbl.AutoSize = true;
                    lbl.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    lbl.Font = this.m_font;
                    lbl.ForeColor = this.m_itemNormalForeColor;
                    lbl.Location = new Point(0, top);
                    lbl.Text = s;
                    lbl.TextAlign = ContentAlignment.MiddleLeft;
                    lbl.MouseEnter += lbl_MouseEnter;
                    lbl.MouseLeave += lbl_MouseLeave;
                    lbl.MouseMove += lbl_MouseMove;
                    lbl.MouseUp += lbl_MouseUp;
                    // The Tag holds the index of the first equal string, so duplicate items report
                    // the position of their first copy.
                    lbl.Tag = this.m_itemArray.ToList().IndexOf(s);

                    maxWidth = Math.Max(maxWidth, lbl.Width);

                    this.m_innerPanel.Controls.Add(lbl);

                    // The label is measured with AutoSize, then fixed at that height and given the
                    // panel's current width. Its Left|Right anchor keeps it matched to the panel's
                    // width when the panel is resized below. Each label starts at the previous
                    // one's bottom; three labels 15 pixels tall sit at 0, 15 and 30, leaving top
                    // at 45.
                    int savedHeight = lbl.Height;
                    lbl.AutoSize = false;
                    lbl.Width = this.m_innerPanel.Width;
                    lbl.Height = savedHeight;
                    lbl.Location = new Point(0, top);
                    top = lbl.Bottom;
                }
                // The extra 2 pixels of height leave a margin under the last label; for top 45 the
                // panel is 47 tall.
                this.m_innerPanel.Size = new Size(this.Width - 2, top + 2);

                // The viewport sits inside the form's one-pixel border, so anything of the inner
                // panel outside it is clipped.
                Panel p = new Panel();
                p.Size = new Size(this.Width - 2, this.Height - 2);
                p.Location = new Point(1, 1);

                ItemsFormVScrollBar vscrollBar = null;
                // A scroll bar is added when the labels are at least as tall as the viewport.
                // Example: DropDownHeight 100 gives a 98-pixel viewport; 20 labels of 15 pixels
                // give a 302-pixel panel, so Maximum 302, LargeChange 98, SmallChange 30 and a
                // value range of 0 to 204.
                if (this.m_innerPanel.Height >= p.Height)
                {
                    vscrollBar = new ItemsFormVScrollBar();
                    vscrollBar.Size = new Size(8, p.Height - 2);
                    vscrollBar.Minimum = 0;
                    vscrollBar.Maximum = this.m_innerPanel.Height;
                    vscrollBar.LargeChange = p.Height;
                    vscrollBar.SmallChange = (int)(this.m_innerPanel.Height * 0.1f);
                    // Size is assigned before Value so the Value setter places the thumb with the
                    // real height.
                    vscrollBar.Value = 0;

                    vscrollBar.ArrowHoverColor = this.m_scrollbarArrowHotColor;
                    vscrollBar.ArrowNormalColor = this.m_scrollbarArrowNormalColor;
                    vscrollBar.ArrowPressedColor = this.m_scrollbarArrowPressedColor;
                    vscrollBar.MinimumThumbHeight = this.m_scrollbarMinimumThumbHeight;
                    vscrollBar.ThumbMovingColor = this.m_scrollbarThumbMovingColor;
                    vscrollBar.ThumbNormalColor = this.m_scrollbarThumbNormalColor;
                    vscrollBar.TrackColor = this.m_scrollbarTrackColor;

                    // Narrowing the inner panel makes room for the 8-pixel bar; the labels follow
                    // through their anchors.
                    this.m_innerPanel.Width -= vscrollBar.Width;
                    vscrollBar.Location = new Point(p.Width - vscrollBar.Width - 1, 1);
                    vscrollBar.Scroll += vscrollBar_Scroll;
                    p.Controls.Add(vscrollBar);
                    p.Controls.Add(this.m_innerPanel);
                    this.Controls.Add(p);
                }
                else
                {
                    // Without scrolling, the viewport and form shrink to the list: 47 pixels of
                    // labels give a 49-pixel popup.
                    p.Controls.Add(this.m_innerPanel);
                    p.Height = this.m_innerPanel.Height;
                    this.Height = p.Height + 2;
                    this.Controls.Add(p);
                }

                // Scrolls so the first label whose text equals the owner's text is at the top; the
                // Value setter clamps it to the range and raises Scroll, which moves the inner
                // panel.
                if (this.m_selectedText != null && this.m_selectedText != string.Empty)
                {
                    if (vscrollBar != null)
                    {
                        foreach (var ctrl in this.m_innerPanel.Controls)
                        {
                            if (ctrl is Label && (ctrl as Label).Text == this.m_selectedText)
                            {
                                vscrollBar.Value = (ctrl as Label).Top;
                                break;
                            }
                        }
                    }
                }

                base.OnShown(e);
            }

            /// <summary>
            /// Draws the one-pixel border in the color passed by the owner around the inset
            /// viewport.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);

                using (Pen borderPen = new Pen(this.m_borderColor, 1))
                {
                    e.Graphics.DrawRectangle(borderPen, 0, 0, this.Width - 1, this.Height - 1);
                }
            }

            /// <summary>
            /// Finds scroll bars nested one panel deep and steps them by SmallChange, up for a
            /// positive delta and down otherwise, through the Value setter.
            /// </summary>
            protected override void OnMouseWheel(MouseEventArgs e)
            {
                foreach(var alpha in this.Controls)
                {
                    Panel p = alpha as Panel;
                    if(p != null)
                    {
                        foreach(var beta in p.Controls)
                        {
                            ItemsFormVScrollBar vscrollBar = beta as ItemsFormVScrollBar;
                            if(vscrollBar != null && vscrollBar.Enabled)
                            {
                                vscrollBar.Value = Math.Sign(e.Delta) == 1 ? vscrollBar.Value - vscrollBar.SmallChange : vscrollBar.Value + vscrollBar.SmallChange;
                            }
                        }
                    }
                }

                base.OnMouseWheel(e);
            }

            /// <summary>
            /// Resets every label to its normal colors, then highlights the one under the cursor.
            /// Cursor.Position is used so this works while another control, such as the owner's
            /// button, holds mouse capture. It relies on m_innerPanel, which is created in OnShown.
            /// </summary>
            public void CheckMouseMove()
            {
                foreach(Control ctrl in this.m_innerPanel.Controls)
                {
                    if(ctrl is Label)
                    {
                        this.ChangeLabelColors((Label)ctrl, false);

                        if(ctrl.ClientRectangle.Contains(ctrl.PointToClient(Cursor.Position)))
                        {
                            this.ChangeLabelColors((Label)ctrl, true);
                        }
                    }
                }
            }
            /// <summary>
            /// Raises IndexChanged for the first label under the cursor and returns at once. The
            /// owner's handler closes and disposes this form, so no further labels are examined.
            /// Without a subscriber nothing happens.
            /// </summary>
            public void CheckMouseUp()
            {
                foreach (Control ctrl in this.m_innerPanel.Controls)
                {
                    if (ctrl is Label)
                    {
                        if (ctrl.ClientRectangle.Contains(ctrl.PointToClient(Cursor.Position)))
                        {
                            if(this.IndexChanged != null)
                            {
                                this.IndexChanged(this, int.Parse(ctrl.Tag.ToString()));
                                return;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// The normal background is the label's parent's back color, so an unhighlighted label
            /// blends into the panel.
            /// </summary>
            private void ChangeLabelColors(Label lbl, bool hot)
            {
                lbl.ForeColor = hot ? this.m_itemHotForeColor : this.m_itemNormalForeColor;
                lbl.BackColor = hot ? this.m_itemHotBackColor : lbl.Parent.BackColor;
            }

            /// <summary>
            /// Enter and leave give immediate highlighting when no other control holds mouse
            /// capture.
            /// </summary>
            private void lbl_MouseEnter(object sender, EventArgs e)
            {
                Label lbl = sender as Label;
                if(lbl != null)
                {
                    this.ChangeLabelColors(lbl, true);
                }
            }
            private void lbl_MouseLeave(object sender, EventArgs e)
            {
                Label lbl = sender as Label;
                if (lbl != null)
                {
                    this.ChangeLabelColors(lbl, false);
                }
            }
            /// <summary>
            /// A label pressed keeps the capture, so the release may happen over another label;
            /// CheckMouseUp hit-tests the cursor position and selects the label actually under it.
            /// </summary>
            private void lbl_MouseUp(object sender, MouseEventArgs e)
            {
                this.CheckMouseUp();
            }
            private void lbl_MouseMove(object sender, MouseEventArgs e)
            {
                this.CheckMouseMove();
            }

            /// <summary>
            /// Moves the inner panel up by the scroll value. At the maximum value 302 - 98 = 204
            /// the panel's top is -204, so its bottom at 302 - 204 = 98 lines up with the
            /// viewport's bottom.
            /// </summary>
            private void vscrollBar_Scroll(object sender, EventArgs e)
            {
                ItemsFormVScrollBar vscrollBarControl = sender as ItemsFormVScrollBar;

                if (vscrollBarControl != null)
                {
                    this.m_innerPanel.Top = -vscrollBarControl.Value;
                    vscrollBarControl.Refresh();
                }
            }
        }
    }
}
