using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Motion
{
    /// <summary>
    /// Settings panel, shown inside DropShadowForm: the folders and the audio editor, the
    /// language, the sample rate and bit depth of the renders, the motion shown at start, which
    /// sound a motion change selects, and the visualizer. OK writes them to Globals.Settings and
    /// to the registry.
    /// </summary>
    public class SettingsControl : UserControl
    {
        /// <summary>
        /// The combo lists these rates in this order, and OK reads SampleRates[SelectedIndex], so
        /// the array and the items must stay in step. A stored rate missing from this list leaves
        /// no item selected, and OK then keeps the stored rate.
        /// </summary>
        private static readonly int[] SampleRates = { 22050, 44100, 48000, 96000 };
        /// <summary>
        /// Indexed the same way as SampleRates: the item order in m_cbBitDepth is the array order.
        /// </summary>
        private static readonly UInt16[] BitDepths = { 16, 24, 32 };

        private bool m_bHasNewSampleRate = false;

        private Label m_lblSoundFolder;
        private TextBox m_txtSoundFolder;
        private MOButton m_btnBrowseSoundFolder;
        private Label m_lblRenderFolder;
        private TextBox m_txtRenderFolder;
        private MOButton m_btnBrowseRenderFolder;
        private Label m_lblSnapFolder;
        private TextBox m_txtSnapFolder;
        private MOButton m_btnBrowseSnapFolder;
        private Label m_lblEditorPath;
        private TextBox m_txtEditorPath;
        private MOButton m_btnBrowseEditorPath;
        private Label m_lblUnityFolder;
        private TextBox m_txtUnityFolder;
        private MOButton m_btnBrowseUnityFolder;
        private Label m_lblLanguage;
        private ComboBox m_cbLanguage;
        private Label m_lblSampleRate;
        private ComboBox m_cbSampleRate;
        private Label m_lblBitDepth;
        private ComboBox m_cbBitDepth;
        private Label m_lblDefaultMotion;
        private ComboBox m_cbDefaultMotion;
        private Label m_lblMotionSelection;
        private ComboBox m_cbMotionSelection;
        private Label m_lblVisualizer;
        private ComboBox m_cbVisualizer;
        private MOButton m_btnOk;
        private MOButton m_btnCancel;
        private FolderBrowserDialog m_folderBrowserDialog;

        /// <summary>
        /// True once OK stored a sample rate other than the one in use before.
        /// </summary>
        public bool HasNewSampleRate
        {
            get { return m_bHasNewSampleRate; }
        }

        public SettingsControl()
        {
            InitializeComponent();
        }

        private void SettingsControl_Load(object sender, EventArgs e)
        {
            m_lblSoundFolder.Text = TextManager.Get(MOText.SETTINGS_LABEL_SOUNDFOLDER);
            m_lblRenderFolder.Text = TextManager.Get(MOText.SETTINGS_LABEL_RENDERINGFOLDER);
            m_lblSnapFolder.Text = TextManager.Get(MOText.SETTINGS_LABEL_SNAPPINGFOLDER);
            m_lblEditorPath.Text = TextManager.Get(MOText.SETTINGS_LABEL_EDITORPATH);
            m_lblUnityFolder.Text = TextManager.Get(MOText.SETTINGS_LABEL_UNITYFOLDER);
            m_lblLanguage.Text = TextManager.Get(MOText.SETTINGS_LABEL_LANGUAGE);
            m_lblSampleRate.Text = TextManager.Get(MOText.SETTINGS_LABEL_SAMPLERATE);
            m_lblBitDepth.Text = TextManager.Get(MOText.SETTINGS_LABEL_BITDEPTH);
            m_lblDefaultMotion.Text = TextManager.Get(MOText.SETTINGS_LABEL_DEFAULTMOTION);
            m_lblMotionSelection.Text = TextManager.Get(MOText.SETTINGS_LABEL_MOTIONSELECTION);
            m_lblVisualizer.Text = TextManager.Get(MOText.SETTINGS_LABEL_VISUALIZER);

            m_txtSoundFolder.Text = Globals.Settings.SoundParametersFolder;
            m_txtRenderFolder.Text = Globals.Settings.RenderedAudioFolder;
            m_txtSnapFolder.Text = Globals.Settings.SnappedAudioFolder;
            m_txtEditorPath.Text = Globals.Settings.AudioEditorPath;
            m_txtUnityFolder.Text = Globals.Settings.UnityProjectsFolder;

            // Items in the order of Settings.Language
            m_cbLanguage.Items.Add(TextManager.Get(MOText.SETTINGS_COMBO_ENGLISH));
            m_cbLanguage.Items.Add(TextManager.Get(MOText.SETTINGS_COMBO_JAPANESE));
            // Setting SelectedIndex outside the item count throws ArgumentOutOfRangeException, so
            // the enum value must be 0 or 1 here.
            m_cbLanguage.SelectedIndex = (int)Globals.Settings.LanguageUsed;

            foreach (int sampleRate in SampleRates)
            {
                m_cbSampleRate.Items.Add(sampleRate + " Hz");
                // The stored rate is cast to int before comparing, so 44100.0f matches 44100.
                if (sampleRate == (int)Globals.Settings.SampleRate)
                    m_cbSampleRate.SelectedIndex = m_cbSampleRate.Items.Count - 1;
            }

            foreach (UInt16 bitDepth in BitDepths)
            {
                m_cbBitDepth.Items.Add(bitDepth + TextManager.Get(MOText.SETTINGS_COMBO_BIT));
                if (bitDepth == Globals.Settings.BitDepth)
                    m_cbBitDepth.SelectedIndex = m_cbBitDepth.Items.Count - 1;
            }

            // Items in the order of Category.Names, with the names of the language in use
            foreach (Category category in Globals.Categories)
            {
                m_cbDefaultMotion.Items.Add(TextManager.GetName(category));
            }
            // Relies on Category.Names values running from 0 without gaps, one per entry of
            // Globals.Categories.
            m_cbDefaultMotion.SelectedIndex = (int)Globals.Settings.DefaultMotion;

            // Items in the order of Settings.MotionSelectionMode
            m_cbMotionSelection.Items.Add(TextManager.Get(MOText.SETTINGS_COMBO_KEEPSOUND));
            m_cbMotionSelection.Items.Add(TextManager.Get(MOText.SETTINGS_COMBO_JUMPLASTSOUND));
            m_cbMotionSelection.SelectedIndex = (int)Globals.Settings.MotionSelection;

            // Items in the order of Visualizer.VisualizationType, whose texts follow one another
            foreach (Visualizer.VisualizationType type in Enum.GetValues(typeof(Visualizer.VisualizationType)))
            {
                // The index arithmetic needs VisualizationType values to start at 0 and have no
                // gaps. For example, type 2 reads the text two after SETTINGS_COMBO_NONE. The same
                // holds for the SelectedIndex below.
                m_cbVisualizer.Items.Add(TextManager.Get(MOText.SETTINGS_COMBO_NONE + (int)type));
            }
            m_cbVisualizer.SelectedIndex = (int)Globals.Settings.Visualizer;
        }

        private void BrowseFolder(TextBox textBox, string description)
        {
            m_folderBrowserDialog.Description = description;
            // The dialog instance is shared by all folder rows, so both the description and the
            // start path are reset on every call.
            m_folderBrowserDialog.SelectedPath = textBox.Text;
            if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                textBox.Text = m_folderBrowserDialog.SelectedPath;
            }
        }

        private void m_btnBrowseSoundFolder_Click(object sender, EventArgs e)
        {
            BrowseFolder(m_txtSoundFolder, TextManager.Get(MOText.SETTINGS_PARAM_FOLDER_TITLE));
        }

        private void m_btnBrowseRenderFolder_Click(object sender, EventArgs e)
        {
            BrowseFolder(m_txtRenderFolder, TextManager.Get(MOText.SETTINGS_RENDER_FOLDER_TITLE));
        }

        private void m_btnBrowseSnapFolder_Click(object sender, EventArgs e)
        {
            BrowseFolder(m_txtSnapFolder, TextManager.Get(MOText.SETTINGS_SNAP_FOLDER_TITLE));
        }

        private void m_btnBrowseUnityFolder_Click(object sender, EventArgs e)
        {
            BrowseFolder(m_txtUnityFolder, TextManager.Get(MOText.SETTINGS_LABEL_UNITYFOLDER));
        }

        private void m_btnBrowseEditorPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Title = TextManager.Get(MOText.SETTINGS_EDITOR_PATH_TITLE);
            fd.Filter = TextManager.Get(MOText.SETTINGS_EDITOR_PATH_FILTER);
            fd.FileName = m_txtEditorPath.Text;
            // This returns the process current directory to where it was after the dialog, so
            // relative paths used elsewhere keep their base.
            fd.RestoreDirectory = true;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                m_txtEditorPath.Text = fd.FileName;
            }
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            Globals.Settings.SoundParametersFolder = m_txtSoundFolder.Text;
            Globals.Settings.RenderedAudioFolder = m_txtRenderFolder.Text;
            Globals.Settings.SnappedAudioFolder = m_txtSnapFolder.Text;
            Globals.Settings.AudioEditorPath = m_txtEditorPath.Text;
            Globals.Settings.UnityProjectsFolder = m_txtUnityFolder.Text;

            if (m_cbSampleRate.SelectedIndex != -1)
            {
                float sampleRate = SampleRates[m_cbSampleRate.SelectedIndex];
                // Compared before the assignment below, since afterwards both sides would be
                // equal. Both values come from integers, so the float comparison is exact.
                m_bHasNewSampleRate = (sampleRate != Globals.Settings.SampleRate);
                Globals.Settings.SampleRate = sampleRate;
            }

            if (m_cbBitDepth.SelectedIndex != -1)
            {
                Globals.Settings.BitDepth = BitDepths[m_cbBitDepth.SelectedIndex];
            }

            // These casts rely on item order matching each enum. The indices are never -1, because
            // Load selects an item in each of these combos and DropDownList cannot clear it.
            Globals.Settings.DefaultMotion = (Category.Names)m_cbDefaultMotion.SelectedIndex;
            Globals.Settings.MotionSelection = (Settings.MotionSelectionMode)m_cbMotionSelection.SelectedIndex;
            Globals.Settings.Visualizer = (Visualizer.VisualizationType)m_cbVisualizer.SelectedIndex;
            // Applied to the live visualizer at once rather than waiting for the next start.
            Globals.Visualizer.Type = Globals.Settings.Visualizer;

            // The fonts follow the language, as with the E and J keys of the main window
            Settings.Language language = (Settings.Language)m_cbLanguage.SelectedIndex;
            if (language != Globals.Settings.LanguageUsed)
            {
                Globals.Settings.LanguageUsed = language;
                FontManager.UpdateFonts();
            }

            // Runs only after every field is assigned, so the registry gets the whole set. Cancel
            // writes nothing, and Globals.Settings stays as it was.
            Globals.Settings.Write();

            ((Form)this.Parent).DialogResult = DialogResult.OK;
            ((Form)this.Parent).Close();
        }

        /// <summary>
        /// Parent must be the Form itself; placing the control inside another container makes the
        /// cast throw.
        /// </summary>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            ((Form)this.Parent).DialogResult = DialogResult.Cancel;
            ((Form)this.Parent).Close();
        }

        /// <summary>
        /// Path rows are 32 pixels apart. The label sits 3 pixels lower and the button 1 higher, so
        /// that the 17, 20 and 23 pixel heights line up.
        /// </summary>
        private void AddPathRow(Label label, TextBox textBox, MOButton button, int y, EventHandler browse)
        {
            label.ForeColor = MOColors.NormalText;
            label.Location = new Point(10, y + 3);
            label.Size = new Size(160, 17);
            textBox.Location = new Point(170, y);
            textBox.Size = new Size(190, 20);
            button.Kind = MOButton.ButtonKind.Browse;
            button.Location = new Point(366, y - 1);
            button.Size = new Size(87, 23);
            button.Text = "...";
            button.Click += browse;
            Controls.Add(label);
            Controls.Add(textBox);
            Controls.Add(button);
        }

        private void AddComboRow(Label label, ComboBox comboBox, int y)
        {
            label.ForeColor = MOColors.NormalText;
            label.Location = new Point(10, y + 3);
            label.Size = new Size(160, 17);
            // DropDownList keeps the user from typing. Every value therefore comes from the list,
            // which keeps the index-to-array and index-to-enum mapping valid.
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.Location = new Point(170, y);
            comboBox.Size = new Size(120, 21);
            Controls.Add(label);
            Controls.Add(comboBox);
        }

        private void InitializeComponent()
        {
            this.m_lblSoundFolder = new Label();
            this.m_txtSoundFolder = new TextBox();
            this.m_btnBrowseSoundFolder = new MOButton();
            this.m_lblRenderFolder = new Label();
            this.m_txtRenderFolder = new TextBox();
            this.m_btnBrowseRenderFolder = new MOButton();
            this.m_lblSnapFolder = new Label();
            this.m_txtSnapFolder = new TextBox();
            this.m_btnBrowseSnapFolder = new MOButton();
            this.m_lblEditorPath = new Label();
            this.m_txtEditorPath = new TextBox();
            this.m_btnBrowseEditorPath = new MOButton();
            this.m_lblUnityFolder = new Label();
            this.m_txtUnityFolder = new TextBox();
            this.m_btnBrowseUnityFolder = new MOButton();
            this.m_lblLanguage = new Label();
            this.m_cbLanguage = new ComboBox();
            this.m_lblSampleRate = new Label();
            this.m_cbSampleRate = new ComboBox();
            this.m_lblBitDepth = new Label();
            this.m_cbBitDepth = new ComboBox();
            this.m_lblDefaultMotion = new Label();
            this.m_cbDefaultMotion = new ComboBox();
            this.m_lblMotionSelection = new Label();
            this.m_cbMotionSelection = new ComboBox();
            this.m_lblVisualizer = new Label();
            this.m_cbVisualizer = new ComboBox();
            this.m_btnOk = new MOButton();
            this.m_btnCancel = new MOButton();
            this.m_folderBrowserDialog = new FolderBrowserDialog();
            this.SuspendLayout();

            AddPathRow(this.m_lblSoundFolder, this.m_txtSoundFolder, this.m_btnBrowseSoundFolder, 12, this.m_btnBrowseSoundFolder_Click);
            AddPathRow(this.m_lblRenderFolder, this.m_txtRenderFolder, this.m_btnBrowseRenderFolder, 44, this.m_btnBrowseRenderFolder_Click);
            AddPathRow(this.m_lblSnapFolder, this.m_txtSnapFolder, this.m_btnBrowseSnapFolder, 76, this.m_btnBrowseSnapFolder_Click);
            AddPathRow(this.m_lblEditorPath, this.m_txtEditorPath, this.m_btnBrowseEditorPath, 108, this.m_btnBrowseEditorPath_Click);
            AddPathRow(this.m_lblUnityFolder, this.m_txtUnityFolder, this.m_btnBrowseUnityFolder, 140, this.m_btnBrowseUnityFolder_Click);
            AddComboRow(this.m_lblLanguage, this.m_cbLanguage, 180);
            AddComboRow(this.m_lblSampleRate, this.m_cbSampleRate, 210);
            AddComboRow(this.m_lblBitDepth, this.m_cbBitDepth, 240);
            AddComboRow(this.m_lblDefaultMotion, this.m_cbDefaultMotion, 270);
            AddComboRow(this.m_lblMotionSelection, this.m_cbMotionSelection, 300);
            AddComboRow(this.m_lblVisualizer, this.m_cbVisualizer, 330);
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_btnOk.Kind = MOButton.ButtonKind.OK;
            this.m_btnOk.Location = new Point(267, 360);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new Size(93, 23);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.Click += new EventHandler(this.m_btnOk_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_btnCancel.Kind = MOButton.ButtonKind.Cancel;
            this.m_btnCancel.Location = new Point(362, 360);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new Size(93, 23);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new EventHandler(this.m_btnCancel_Click);
            // 
            // SettingsControl
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_btnCancel);
            this.Name = "SettingsControl";
            this.Size = new Size(463, 390);
            this.Load += new EventHandler(this.SettingsControl_Load);
            this.ResumeLayout(false);
        }
    }
}
