using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Properties;

namespace GameSynth.Controls
{
    /// <summary>
    /// The row of background pictures below the sketch pad: MaxPictures slots, each a toggle
    /// showing its picture, plus buttons to load a picture file into the selected slot (or the
    /// first free one), to generate one (for models that can, e.g. the footsteps map) and to
    /// clear the selected slot. Hovering a slot previews its picture on the pad.
    /// The sketch pad stores the pictures in the patch through UpdateSketchPadData.
    /// </summary>
    public class SketchPadBackgroundSelector : UserControl
    {
        #region Delegates and Events

        /// <summary>
        /// Returning null means no picture was made, and nothing is stored.
        /// </summary>
        public delegate Image SketchPadBackgroundGenerationHandler();
        public delegate void SketchPadBackgroundSelectorEventHandler(SketchPadBackgroundSelector sender);
        public delegate void SketchPadBackgroundSelectorImageEventHandler(SketchPadBackgroundSelector sender, Image image);
        public delegate void SketchPadBackgroundSelectorUpdateDataEventHandler(SketchPadBackgroundSelector sender, int index, Image image, string originalPath);

        /// <summary>Makes a picture for the generate button; the editor of the model supplies it</summary>
        public event SketchPadBackgroundGenerationHandler GeneratePicture;
        public event SketchPadBackgroundSelectorImageEventHandler MouseEnterToRadioButton;
        public event SketchPadBackgroundSelectorEventHandler MouseLeaveFromRadioButton;
        public event SketchPadBackgroundSelectorImageEventHandler RadioButtonCheckedChanged;
        public event SketchPadBackgroundSelectorEventHandler ClearPicture;
        public event SketchPadBackgroundSelectorUpdateDataEventHandler UpdateSketchPadData;

        #endregion

        #region Members

        /// <summary>
        /// RetroPatch sizes its UserBackGroundImageData with this, so slots and stored entries stay
        /// the same length.
        /// </summary>
        public const int MaxPictures = 4;

        private const int SLOT_SIZE = 28;
        private const int SPACING = 3;

        private IContainer components = null;
        private ToolTip m_toolTip;
        private RadioButton[] m_radioSlots;
        /// <summary>
        /// Null marks an empty slot, whose toggle is disabled.
        /// </summary>
        private Image[] m_images = new Image[MaxPictures];
        private GameSynthButton m_btnLoad;
        private GameSynthButton m_btnGenerate;
        private GameSynthButton m_btnClear;
        private int m_selectedImageIndex = -1;
        /// <summary>
        /// True while Select sets the toggles, so that their CheckedChanged does not select again.
        /// </summary>
        private bool m_bUpdatingSelection = false;

        #endregion

        #region Properties

        /// <summary>
        /// Index of the slot whose picture is the background, or -1 for none.
        /// </summary>
        public int SelectedImageIndex
        {
            get { return m_selectedImageIndex; }
            // Only checks the toggle and raises no event; out-of-range values become -1.
            set { Select(value, false); }
        }

        public bool HasPictures { get { return m_images.Any(image => image != null); } }

        public GameSynthButton PictureGeneratorButton { get { return m_btnGenerate; } }

        #endregion

        public SketchPadBackgroundSelector()
        {
            InitializeComponent();
        }

        #region Public Methods

        /// <summary>
        /// Shows the pictures of a patch and makes its selected picture the background.
        /// </summary>
        public void UpdateGUIFromData(ISketchPadData sketchPadData)
        {
            // A null array or entries missing from the patch leave the slot empty.
            for (int i = 0; i < MaxPictures; i++)
            {
                Image image = null;
                if (sketchPadData.UserBackGroundImageData != null && i < sketchPadData.UserBackGroundImageData.Length)
                {
                    image = sketchPadData.UserBackGroundImageData[i].Image;
                }
                SetSlotImage(i, image);
            }

            int index = sketchPadData.SelectedUserBackgroundIndex;
            // A stored index out of range or on an empty slot counts as no selection, and the pad
            // is told to drop its background.
            if (index >= 0 && index < MaxPictures && m_images[index] != null)
            {
                Select(index, true);
            }
            else
            {
                Select(-1, false);
                if (ClearPicture != null)
                {
                    ClearPicture(this);
                }
            }
        }

        #endregion

        #region Private Methods

        private void SetSlotImage(int index, Image image)
        {
            m_images[index] = image;
            m_radioSlots[index].BackgroundImage = image;
            m_radioSlots[index].Enabled = (image != null);
        }

        /// <summary>
        /// Checks the slot (or none for -1) and, when asked, raises RadioButtonCheckedChanged so
        /// that the sketch pad shows the picture.
        /// </summary>
        private void Select(int index, bool raise)
        {
            m_selectedImageIndex = (index >= 0 && index < MaxPictures) ? index : -1;
            m_bUpdatingSelection = true;
            for (int i = 0; i < MaxPictures; i++)
            {
                m_radioSlots[i].Checked = (i == m_selectedImageIndex);
            }
            m_bUpdatingSelection = false;
            // Clear works only on a selected slot.
            m_btnClear.Enabled = (m_selectedImageIndex != -1);

            if (raise && m_selectedImageIndex != -1 && RadioButtonCheckedChanged != null)
            {
                RadioButtonCheckedChanged(this, m_images[m_selectedImageIndex]);
            }
        }

        /// <summary>
        /// A new picture goes into the selected slot, or the first free slot, or the first slot.
        /// </summary>
        private int GetTargetSlot()
        {
            // With no selection and all four slots full, the new picture replaces slot 0.
            if (m_selectedImageIndex != -1)
                return m_selectedImageIndex;

            for (int i = 0; i < MaxPictures; i++)
            {
                if (m_images[i] == null)
                    return i;
            }
            return 0;
        }

        private void StorePicture(Image image, string originalPath)
        {
            // The slot is filled and the patch updated before Select raises
            // RadioButtonCheckedChanged with the new picture.
            int index = GetTargetSlot();
            SetSlotImage(index, image);
            if (UpdateSketchPadData != null)
            {
                UpdateSketchPadData(this, index, image, originalPath);
            }
            Select(index, true);
        }

        #endregion

        #region Event Handlers

        private void radioSlot_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radio = (RadioButton)sender;
            // Checking one toggle unchecks another, which raises CheckedChanged too; only the
            // newly checked one selects.
            if (m_bUpdatingSelection || !radio.Checked)
                return;

            Select(Array.IndexOf(m_radioSlots, radio), true);
        }

        private void radioSlot_MouseEnter(object sender, EventArgs e)
        {
            int index = Array.IndexOf(m_radioSlots, (RadioButton)sender);
            // Empty slots give no preview.
            if (m_images[index] != null && MouseEnterToRadioButton != null)
            {
                MouseEnterToRadioButton(this, m_images[index]);
            }
        }

        private void radioSlot_MouseLeave(object sender, EventArgs e)
        {
            if (MouseLeaveFromRadioButton != null)
            {
                MouseLeaveFromRadioButton(this);
            }
        }

        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "Load a background picture";
                ofd.Filter = "Pictures (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All files (*.*)|*.*";
                // The folder from the settings is used only when it is set and exists; otherwise
                // the dialog picks its own.
                if (!String.IsNullOrEmpty(Globals.Settings.PictureAssetsPath) && Directory.Exists(Globals.Settings.PictureAssetsPath))
                {
                    ofd.InitialDirectory = Globals.Settings.PictureAssetsPath;
                }
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;

                Image image;
                try
                {
                    // The picture is copied so that the file is not kept locked.
                    using (Image fileImage = Image.FromFile(ofd.FileName))
                    {
                        image = new Bitmap(fileImage);
                    }
                }
                catch (Exception)
                {
                    // Any read failure shows a message and leaves the slots as they were.
                    GameSynthMessageBox.Show(this, "The picture could not be read.", "Unable to load the picture", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    return;
                }
                StorePicture(image, ofd.FileName);
            }
        }

        private void m_btnGenerate_Click(object sender, EventArgs e)
        {
            if (GeneratePicture == null)
                return;

            Image image = GeneratePicture();
            if (image != null)
            {
                // A generated picture has no file, so its original path is empty.
                StorePicture(image, string.Empty);
            }
        }

        private void m_btnClear_Click(object sender, EventArgs e)
        {
            // Kept before Select(-1) resets the selected index, so the event reports the slot that
            // was cleared.
            int index = m_selectedImageIndex;
            if (index == -1)
                return;

            SetSlotImage(index, null);
            Select(-1, false);
            if (UpdateSketchPadData != null)
            {
                UpdateSketchPadData(this, index, null, string.Empty);
            }
            if (ClearPicture != null)
            {
                ClearPicture(this);
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private GameSynthButton CreateButton(string name, string toolTip, Image normal, Image hot, Image pressed, Image disabled, int left)
        {
            GameSynthButton button = new GameSynthButton();
            button.Kind = GameSynthButton.ButtonKind.UserSetting;
            button.ForeNomalImage = normal;
            button.ForeHotImage = hot;
            button.ForePressedImage = pressed;
            button.ForeDisabledImage = disabled;
            button.Image = normal;
            // Centred on the slot height, e.g. a 20 pixel image sits 4 pixels down.
            button.Location = new Point(left, (SLOT_SIZE - normal.Height) / 2);
            button.Name = name;
            button.Size = normal.Size;
            button.UseVisualStyleBackColor = true;
            m_toolTip.SetToolTip(button, toolTip);
            return button;
        }

        /// <summary>
        /// Slots start disabled until a picture fills them, the generate button stays hidden until
        /// the owner shows it through PictureGeneratorButton, and clear waits for a selection. With
        /// 28 pixel slots and 3 pixel spacing the slots start at 0, 31, 62 and 93, and the load
        /// button at 127 after a doubled gap.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.m_toolTip = new ToolTip(this.components);
            this.SuspendLayout();

            int left = 0;
            this.m_radioSlots = new RadioButton[MaxPictures];
            for (int i = 0; i < MaxPictures; i++)
            {
                RadioButton radio = new RadioButton();
                radio.Appearance = Appearance.Button;
                radio.AutoCheck = true;
                radio.BackColor = Color.FromArgb(38, 38, 44);
                radio.BackgroundImageLayout = ImageLayout.Stretch;
                radio.Enabled = false;
                radio.FlatStyle = FlatStyle.Flat;
                radio.FlatAppearance.BorderColor = Color.FromArgb(152, 152, 157);
                radio.FlatAppearance.CheckedBackColor = Color.FromArgb(38, 38, 44);
                radio.Location = new Point(left, 0);
                radio.Name = "m_radioSlot" + (i + 1).ToString();
                radio.Size = new Size(SLOT_SIZE, SLOT_SIZE);
                radio.TabIndex = i;
                radio.CheckedChanged += new EventHandler(this.radioSlot_CheckedChanged);
                radio.MouseEnter += new EventHandler(this.radioSlot_MouseEnter);
                radio.MouseLeave += new EventHandler(this.radioSlot_MouseLeave);
                this.m_radioSlots[i] = radio;
                this.Controls.Add(radio);
                left = radio.Right + SPACING;
            }

            left += SPACING;
            this.m_btnLoad = CreateButton("m_btnLoad", "Load a picture", Resources.GSBTN_Footsteps_Surface_Load_Normal, Resources.GSBTN_Footsteps_Surface_Load_Hover,
                Resources.GSBTN_Footsteps_Surface_Load_Selected, Resources.GSBTN_Footsteps_Surface_Load_Normal, left);
            this.m_btnLoad.Click += new EventHandler(this.m_btnLoad_Click);
            this.Controls.Add(this.m_btnLoad);
            left = this.m_btnLoad.Right + SPACING;

            this.m_btnGenerate = CreateButton("m_btnGenerate", "Generate a picture", Resources.GSBTN_Footsteps_Surface_Generate_Normal, Resources.GSBTN_Footsteps_Surface_Generate_Hover,
                Resources.GSBTN_Footsteps_Surface_Generate_Selected, Resources.GSBTN_Footsteps_Surface_Generate_Normal, left);
            this.m_btnGenerate.Click += new EventHandler(this.m_btnGenerate_Click);
            this.m_btnGenerate.Visible = false;
            this.Controls.Add(this.m_btnGenerate);
            left = this.m_btnGenerate.Right + SPACING;

            this.m_btnClear = CreateButton("m_btnClear", "Remove the selected picture", Resources.GSBTN_Clear_Normal, Resources.GSBTN_Clear_Hot,
                Resources.GSBTN_Clear_Pressed, Resources.GSBTN_Clear_Disabled, left);
            this.m_btnClear.Click += new EventHandler(this.m_btnClear_Click);
            this.m_btnClear.Enabled = false;
            this.Controls.Add(this.m_btnClear);

            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Name = "SketchPadBackgroundSelector";
            this.Size = new Size(this.m_btnClear.Right, SLOT_SIZE);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
