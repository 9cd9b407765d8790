/*
 * Hosts the body of the export dialog, which turns the current patch into audio files and hands
 * them to one of several middleware, engine or DAW exporter panels. OnLoad builds one panel per
 * target, and the middleware combo box puts the matching panel into the settings area by index, so
 * the combo's item order and the panel array must line up. The file-count, variation, channel and
 * base-name controls feed GetRenderWavFilesParameters. The export button validates the input, asks
 * for a duration and raises GetAudioFileNames so that a subscriber renders the files. It then
 * passes the resulting paths to the selected panel and deletes them unless the target is Reaper.
 * The variation field writes straight into the global patch and raises
 * ChangedPatchRandomPlayValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using GameSynth.Workers;

namespace GameSynth.Controls.Exporter
{
    /// -------------------------------------------------------------------------
    /// <summary>
    /// A control to export Game Audio and Sound Effects to middleware, game engine
    /// and DAW projects.
    /// </summary>
    /// -------------------------------------------------------------------------
    public class MiddlewareExporter : UserControl
    {
        /// <summary>
        /// Raised only from the variation handler, after Globals.Patch.RandomPlay already holds the
        /// new value, so subscribers can read the patch directly.
        /// </summary>
        public delegate void MiddlewareExporterEventHandler(MiddlewareExporter sender);
        public event MiddlewareExporterEventHandler ChangedPatchRandomPlayValue;

        /// <summary>
        /// The subscriber renders the audio and returns the paths of the written files. These paths
        /// go to the selected panel's Export, and when bTempFiles is true they are deleted
        /// afterwards. The two trailing parameters match those of GetRenderWavFilesParameters.
        /// </summary>
        public delegate List<string> MiddlewareExporterGetAudioFileNamesEventHandler(MiddlewareExporter sender, float alternativeDuration, bool bTempFiles);
        public event MiddlewareExporterGetAudioFileNamesEventHandler GetAudioFileNames;

        #region Variables
        // Parent Form is need to figure out what what the user pressed when leaving the form
        private ExportSettingsForm m_parentForm;

        // The current panel which may the user want to export
        private IMiddlewareExportingPanel m_currentPanel;
        /// <summary>
        /// Indexed by the middleware combo box's SelectedIndex, so its order (ADX2, FMOD, Wwise,
        /// Unity, Cocos2d, Reaper, Fabric) must stay identical to the combo's item list set in
        /// InitializeComponent.
        /// </summary>
        private IMiddlewareExportingPanel[] m_exportingPanels;

        // Keeps the different exporters during the life of theis controls
        // This is so that we keep track of the last chose project for example
        private ADX2Exporter m_adx2Exporter;
        /// <summary>
        /// Each exporter is also kept in its own field so the Disposed handler can release it and
        /// the export code can compare the current panel against the Reaper one by reference.
        /// </summary>
        private WwiseExporter m_wwiseExporter;
        private FmodExporter m_fmodExporter;
        private FabricExporter m_fabricExporter;
        private UnityExporter m_unityExporter;
        private Cocos2dExporter m_cocos2dExporter;
        private ReaperExporter m_reaperExporter;

        // Index of the previous middleware used
        private static int s_lastMiddlewareUsed = 0;

        #endregion
        
        #region Public Properties
        /// -------------------------------------------------------------------------
        /// <summary>
        /// Gets the base name given by the user for the audio files
        /// </summary>
        /// -------------------------------------------------------------------------
        public string BaseFileName { get { return m_txtBaseName.Text; } }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Gets a reference to the ok button in order to associate it to our dialog
        /// </summary>
        /// -------------------------------------------------------------------------
        public Button OkButton { get { return m_btnExport; } }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Gets a reference to the Cancel button in order to associate it to our dialog
        /// </summary>
        /// -------------------------------------------------------------------------
        public Button CancelButton { get { return m_btnCancel; } }

        #endregion

        #region Constructor, Load and Close Events
        /// -------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        /// -------------------------------------------------------------------------
        public MiddlewareExporter(ExportSettingsForm parentForm)
        {
            // The designer builds the child controls here; exporters are only created later in
            // OnLoad, so the panel array is null until the control is loaded.
            InitializeComponent();
            // The export button handler writes the outcome of a click into this form's
            // DialogResult.
            this.m_parentForm = parentForm;
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// The populate the different combo boxes and setup the differents elements
        /// like the different middleware we can export to
        /// </summary>
        /// -------------------------------------------------------------------------
        protected override void OnLoad(EventArgs e)
        {
            // The panels must exist before SetupComboBoxes assigns SelectedIndex, because the
            // index handler indexes into m_exportingPanels.
            InitializeExporters();
            // Attached here rather than in the constructor because the exporters only exist once
            // OnLoad has run; the handler's null checks cover a control that is disposed without
            // ever loading.
            this.Disposed += new EventHandler(MiddlewareExporter_Disposed);
            //
            // Setup GUI
            //
            GUIUtils.SetUpLabels(Controls, null);
            GUIUtils.SetUpStandardTextBox(Controls);
            // Combo setup comes before the project re-apply below, since it is the selection
            // handler that sets m_currentPanel.
            SetupComboBoxes();
            SetupNumericUpDowns();
            SetupButton();
            SetDefaultName();
            // Runs once at load so the multi-render fields reflect the initial count of 1 before
            // the user changes anything.
            CheckEnableMultiRenderSettings();
            // i don't know why but the project is deleted at first time
            if (m_currentPanel != null)
            {
                // Passes the panel's own stored Project back to ChangeProject after all setup is
                // finished.
                m_currentPanel.ChangeProject(m_currentPanel.Project);
            }

            base.OnLoad(e);
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// By overriding this function we create the nice frame around the text box
        /// </summary>
        /// -------------------------------------------------------------------------
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The frame is drawn after the base background so the background does not paint over
            // it.
            base.OnPaintBackground(e);

            GUIUtils.DrawStandardTextBoxFrame(e.Graphics, Controls, 1, 1, 1, 1);
        }

        #endregion

        #region Public Members

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Generate the right parameters in order to generate the right list of files
        /// </summary>
        /// -------------------------------------------------------------------------
        public RenderWavFilesParameters GetRenderWavFilesParameters(float altDuration,bool bTempFiles)
        {
            string path = "";

            // render file in temp folder to be imported or directly to the right destination?
            if (bTempFiles)
            {
                // Temp files serve as an intermediate copy for exporters that import them; the
                // export handler requests them for every target except Reaper.
                path = System.IO.Path.GetTempPath();
            }
            else
            {
                // An empty or whitespace-only export setting falls back to the user's Personal (My
                // Documents) folder.
                if (String.IsNullOrWhiteSpace(Globals.Settings.AudioExportPath))
                    path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                else
                    path = Globals.Settings.AudioExportPath;
            }
            // Removes any trailing separator so the path ends on a folder name, e.g. "C:\\Temp\\"
            // becomes "C:\\Temp".
            path = path.TrimEnd(Path.DirectorySeparatorChar);

            // get channels from combobox
            uint channels = (uint)(m_cmbChannels.SelectedText == "Mono" ? 1 : 2);
            
            // Build parameters depending on which multi or single generation
            RenderWavFilesParameters parameters = null;

            // The count control has a minimum of 1, so 1 is the single-file case and any higher
            // value selects the multi-file constructor.
            if (m_nudNumberOfSounds.Value == 1)
            {
                // A single file gets the base name plus ".wav" and a variation of 0, e.g. base
                // "Hit" gives "Hit.wav".
                parameters = new RenderWavFilesParameters(path, m_txtBaseName.Text + ".wav", 0.0f, channels,16, altDuration,false);
            }
            else
            {
                // The variation field is a percentage turned into a fraction, e.g. 25.00 becomes
                // 0.25. The base name has no extension here, and the count and starting index are
                // passed as whole numbers.
                parameters = new RenderWavFilesParameters(path, m_txtBaseName.Text, (float)m_nudVariations.Value / 100.0f, channels,16, (int)m_nudNumberOfSounds.Value, (int)m_nudIndexStart.Value, altDuration,false);
            }

            return parameters;
        }

        #endregion

        #region Private Methods

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Simple setup for all combo boxes on this form
        /// </summary>
        /// -------------------------------------------------------------------------
        private void SetupComboBoxes()
        {
            // Removing the last item leaves indices 0 to 5 selectable, so the Fabric entry at
            // index 6 of m_exportingPanels cannot be reached from the combo box.
            m_cmbMiddleware.Items.Remove("Tazman-Audio - Fabric");
            // The handler is attached before SelectedIndex is assigned, so if the assignment
            // raises IndexChanged, the initial selection already puts a panel in place.
            m_cmbMiddleware.IndexChanged += new GameSynthComboBox.IndexChangeEventHandler(m_cmbMiddleware_IndexChanged);
            // Restores the target chosen the last time any instance of this control was used in
            // this process.
            m_cmbMiddleware.SelectedIndex = s_lastMiddlewareUsed;
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Simple setup for the one and only number up down.
        /// </summary>
        /// -------------------------------------------------------------------------
        private void SetupNumericUpDowns()
        {
            m_nudNumberOfSounds.ValueChanged += new EventHandler(m_nudNumberOfSounds_ValueChanged);
            // wandering was disabled (so that the variations are not used) but now the rando percentage is used all the time
            m_nudVariations.Value = (decimal)Globals.Patch.RandomPlay;
            m_nudVariations.ValueChanged += new EventHandler(m_nudVariations_ValueChanged);
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Simple setup for the project open button.
        /// </summary>
        /// -------------------------------------------------------------------------
        private void SetupButton()
        {
            m_btnProject.Click += new EventHandler(m_btnProject_Click);
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Creates all the distinct exporters and put them in a list
        /// </summary>
        /// -------------------------------------------------------------------------
        private void InitializeExporters()
        {
            m_adx2Exporter = new ADX2Exporter();
            m_wwiseExporter = new WwiseExporter();
            m_fmodExporter = new FmodExporter();
            m_unityExporter = new UnityExporter();
            m_cocos2dExporter = new Cocos2dExporter();
            m_reaperExporter = new ReaperExporter();
            m_fabricExporter = new FabricExporter();
            // Order here defines the index mapping used by the middleware combo box.
            m_exportingPanels = new IMiddlewareExportingPanel[]{ m_adx2Exporter, m_fmodExporter, m_wwiseExporter, m_unityExporter, m_cocos2dExporter, m_reaperExporter,m_fabricExporter };
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Setup the default name of the base file name textbox
        /// </summary>
        /// -------------------------------------------------------------------------
        private void SetDefaultName()
        {
            // The base name starts as the patch name; the user may edit it, and an empty name
            // blocks the export.
            m_txtBaseName.Text = Globals.Patch.Name;
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Check NumberOfSound Value in order to enable/diable multirender settings
        /// </summary>
        /// -------------------------------------------------------------------------
        private void CheckEnableMultiRenderSettings()
        {
            // With the count minimum at 1, this is true for two or more sounds, the only case
            // where variation and starting index are used.
            bool enabled = (m_nudNumberOfSounds.Value != 1);

            m_nudVariations.Enabled = enabled;
            m_nudIndexStart.Enabled = enabled;
            m_lblIndexStart.Enabled = enabled;
            m_lblVariations.Enabled = enabled;
            m_lblVariationUnit.Enabled = enabled;
        }

        #endregion

        #region Event Handler

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Eventhandler for the closing event where we have to dispose all the disposable
        /// exporters
        /// </summary>
        /// -------------------------------------------------------------------------
        void MiddlewareExporter_Disposed(object sender, EventArgs e)
        {
            // Only the panel currently shown sits inside m_pnlSettings; the others are not
            // children of any control, so each is disposed here explicitly.
            if (this.m_adx2Exporter != null) m_adx2Exporter.Dispose();
            if (this.m_wwiseExporter != null) m_wwiseExporter.Dispose();
            if (this.m_fmodExporter != null) m_fmodExporter.Dispose();
            if (this.m_unityExporter != null) m_unityExporter.Dispose();
            if (this.m_cocos2dExporter != null) m_cocos2dExporter.Dispose();
            if (this.m_reaperExporter != null) m_reaperExporter.Dispose();
            if (this.m_fabricExporter != null) m_fabricExporter.Dispose();
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Handle the middleware combobox event in order to put put the correct
        /// configuration panel
        /// </summary>
        /// -------------------------------------------------------------------------
        void m_cmbMiddleware_IndexChanged(GameSynthComboBox sender, int index)
        {
            // Remove all controls
            m_pnlSettings.Controls.Clear();
            // Populate with the right settings
            m_pnlSettings.Controls.Add((Control)m_exportingPanels[index]);
            // Just a reference to the exporter
            m_currentPanel = m_exportingPanels[index];
            // Check if it has a project file, if it has clean the textbox
            string reason = string.Empty;
            // The reason text is ignored here; it only matters in the export handler, which shows
            // it to the user.
            bool bOk = m_currentPanel.CanExport(out reason);
            // The stored path is shown and re-applied only when it names an existing file and the
            // panel still reports it cannot export. When the panel can export, the text box keeps
            // whatever it showed before.
            if (m_currentPanel.Project != null && m_currentPanel.Project != string.Empty && System.IO.File.Exists(m_currentPanel.Project) && !bOk)
            {
                m_txtProject.Text = m_currentPanel.Project;
                m_currentPanel.ChangeProject(m_currentPanel.Project);
            }
            else if (!bOk)
            {
                // Reached when the panel cannot export and has no usable project file, so no stale
                // path from a previous target stays visible.
                m_txtProject.Text = string.Empty;
            }
            // All panels may not have projects
            m_lblProject.Text = "Project";

            // show open after export checkbox
            m_chkOpenProjectAfterExport.Visible = true;

            // Unity has it own way
            if (m_currentPanel is UnityExporter)
            {
                // The Unity panel uses this field for a resources folder and does not offer to
                // open anything after export.
                m_lblProject.Text = "Resources folder";
                m_chkOpenProjectAfterExport.Visible = false;
            }

            // Stored in a static field so the next instance of this control opens on the same
            // target.
            s_lastMiddlewareUsed = index;
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// This means that we have more than one file so we have to check in order
        /// to make the mutli render controls available.
        /// </summary>
        /// -------------------------------------------------------------------------
        void m_nudNumberOfSounds_ValueChanged(object sender, EventArgs e)
        {
            // Re-evaluated on every change, so moving between 1 and higher counts toggles the
            // multi-render fields immediately.
            CheckEnableMultiRenderSettings();
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Renaction to the variation nummer changed because we have to
        /// render eveything again because variations are saved already in Mixdown pcms.
        /// </summary>
        /// -------------------------------------------------------------------------
        void m_nudVariations_ValueChanged(object sender, EventArgs e)
        {
            // Writes the percentage into the shared global patch at once rather than on export.
            Globals.Patch.RandomPlay = (float)m_nudVariations.Value;
            if(ChangedPatchRandomPlayValue!=null)
            {
                // Listeners are notified only after the patch already holds the new value.
                ChangedPatchRandomPlayValue(this);
            }
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Event hanlder for the export button in order to propagate the right
        /// parameter to the GetParemeter function
        /// </summary>
        /// -------------------------------------------------------------------------
        void m_btnExport_Click(object sender, EventArgs e)
        {
            // Retry is set first so that every early return below leaves the parent with Retry;
            // only a passed validation sets OK.
            m_parentForm.DialogResult = DialogResult.Retry;

            if (m_txtBaseName.Text == String.Empty)
            {
                // An empty base name is rejected before the panel is asked whether it can export.
                GameSynthMessageBox.Show("No base name", "Error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return;
            }
            string reason = string.Empty;
            
            // check if everything is ok
            if (!m_currentPanel.CanExport(out reason))
            {
                // Shows the panel's own explanation of why it cannot export.
                GameSynthMessageBox.Show(reason, "Error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return;
            }

            m_parentForm.DialogResult = DialogResult.OK;
            
            if(GetAudioFileNames != null)
            {
                // Placeholder only; the out parameter of the duration dialog overwrites it.
                float altDuration = 1;
                
                // lets show the duration dialog to see how long the audio files should be. 
                // this can be changed for i.e. random length sound pools for engines
                if (RenderWavFilesWorker.ShowDurationForm(this, out altDuration) == DialogResult.Cancel)
                {
                    // Cancelling the duration dialog is reported like a failed validation, as
                    // Retry.
                    m_parentForm.DialogResult = DialogResult.Retry;
                    return;
                }

                // Only Reaper renders straight into the export destination. Every other target
                // receives temp files.
                List<string> fileNames = GetAudioFileNames(this, altDuration, (m_currentPanel != this.m_reaperExporter));

                // export everything into the middleware
                m_currentPanel.Export(fileNames, m_chkOpenProjectAfterExport.Checked);

                // but not for reaper - this file is needed for Reaper
                if(m_currentPanel != this.m_reaperExporter)
                {
                    // clear the temp wav files again
                    foreach (string fileName in fileNames)
                    {
                        // Runs after Export returns, so an exporter must be done with each file
                        // before then.
                        System.IO.File.Delete(fileName);
                    }
                }
            }
        }

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Event handler for the different opend project button
        /// </summary>
        /// -------------------------------------------------------------------------
        void m_btnProject_Click(object sender, EventArgs e)
        {
            if (m_currentPanel != null)
            {
                // Targets that cannot open a project ignore the button.
                if (!m_currentPanel.CanCallOpenProject)
                    return;

                // The text box is updated only when the open succeeds, so a cancelled choice keeps
                // the previous path.
                if(m_currentPanel.OpenProject())
                {
                    m_txtProject.Text = m_currentPanel.Project;
                }
            }
        }

        #endregion

        #region Designer Form Methods
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only designer-created components are released here; the exporters are released by
            // the Disposed handler.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiddlewareExporter));
            this.m_lblMiddleware = new System.Windows.Forms.Label();
            this.m_lblVariations = new System.Windows.Forms.Label();
            this.m_lblVariationUnit = new System.Windows.Forms.Label();
            this.m_lblBaseName = new System.Windows.Forms.Label();
            this.m_txtBaseName = new System.Windows.Forms.TextBox();
            this.m_lblIndexStart = new System.Windows.Forms.Label();
            this.m_lblProject = new System.Windows.Forms.Label();
            this.m_txtProject = new System.Windows.Forms.TextBox();
            this.m_lblNumberOfSounds = new System.Windows.Forms.Label();
            this.m_lblChannels = new System.Windows.Forms.Label();
            this.m_nudIndexStart = new GameSynthNumericUpDownV2();
            this.m_nudVariations = new GameSynthNumericUpDownV2();
            this.m_nudNumberOfSounds = new GameSynthNumericUpDownV2();
            this.m_cmbChannels = new GameSynthComboBox();
            this.m_btnProject = new GameSynthButton();
            this.m_picTarget = new SectionTitlePictureBox();
            this.m_picSampleFiles = new SectionTitlePictureBox();
            this.m_btnCancel = new GameSynthButton();
            this.m_btnExport = new GameSynthButton();
            this.m_pnlSettings = new GameSynthDoubleBufferedPanel();
            this.m_cmbMiddleware = new GameSynthComboBox();
            this.m_chkOpenProjectAfterExport = new GameSynthCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudIndexStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudVariations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudNumberOfSounds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picSampleFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblMiddleware
            // 
            this.m_lblMiddleware.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblMiddleware.Location = new System.Drawing.Point(3, 26);
            this.m_lblMiddleware.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_lblMiddleware.Name = "m_lblMiddleware";
            this.m_lblMiddleware.Size = new System.Drawing.Size(99, 21);
            this.m_lblMiddleware.TabIndex = 0;
            this.m_lblMiddleware.Text = "Middleware";
            this.m_lblMiddleware.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblVariations
            // 
            this.m_lblVariations.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblVariations.Location = new System.Drawing.Point(171, 115);
            this.m_lblVariations.Margin = new System.Windows.Forms.Padding(6, 3, 0, 3);
            this.m_lblVariations.Name = "m_lblVariations";
            this.m_lblVariations.Size = new System.Drawing.Size(56, 22);
            this.m_lblVariations.TabIndex = 7;
            this.m_lblVariations.Text = "Variation";
            this.m_lblVariations.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblVariationUnit
            // 
            this.m_lblVariationUnit.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblVariationUnit.Location = new System.Drawing.Point(287, 115);
            this.m_lblVariationUnit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.m_lblVariationUnit.Name = "m_lblVariationUnit";
            this.m_lblVariationUnit.Size = new System.Drawing.Size(16, 22);
            this.m_lblVariationUnit.TabIndex = 9;
            this.m_lblVariationUnit.Text = "%";
            this.m_lblVariationUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lblBaseName
            // 
            this.m_lblBaseName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblBaseName.Location = new System.Drawing.Point(3, 142);
            this.m_lblBaseName.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_lblBaseName.Name = "m_lblBaseName";
            this.m_lblBaseName.Size = new System.Drawing.Size(107, 19);
            this.m_lblBaseName.TabIndex = 12;
            this.m_lblBaseName.Text = "Base name";
            this.m_lblBaseName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtBaseName
            // 
            this.m_txtBaseName.BackColor = System.Drawing.Color.FromArgb(152, 152, 157);
            this.m_txtBaseName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtBaseName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBaseName.Location = new System.Drawing.Point(113, 144);
            this.m_txtBaseName.Margin = new System.Windows.Forms.Padding(4, 4, 3, 4);
            this.m_txtBaseName.Name = "m_txtBaseName";
            this.m_txtBaseName.Size = new System.Drawing.Size(244, 15);
            this.m_txtBaseName.TabIndex = 13;
            // 
            // m_lblIndexStart
            // 
            this.m_lblIndexStart.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblIndexStart.Location = new System.Drawing.Point(366, 140);
            this.m_lblIndexStart.Margin = new System.Windows.Forms.Padding(6, 3, 0, 3);
            this.m_lblIndexStart.Name = "m_lblIndexStart";
            this.m_lblIndexStart.Size = new System.Drawing.Size(81, 22);
            this.m_lblIndexStart.TabIndex = 14;
            this.m_lblIndexStart.Text = "Starting index";
            this.m_lblIndexStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblProject
            // 
            this.m_lblProject.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblProject.Location = new System.Drawing.Point(3, 53);
            this.m_lblProject.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_lblProject.Name = "m_lblProject";
            this.m_lblProject.Size = new System.Drawing.Size(99, 16);
            this.m_lblProject.TabIndex = 2;
            this.m_lblProject.Text = "Project";
            this.m_lblProject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtProject
            // 
            this.m_txtProject.BackColor = System.Drawing.Color.FromArgb(152, 152, 157);
            this.m_txtProject.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtProject.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtProject.Location = new System.Drawing.Point(106, 54);
            this.m_txtProject.Margin = new System.Windows.Forms.Padding(4, 4, 3, 4);
            this.m_txtProject.Name = "m_txtProject";
            this.m_txtProject.ReadOnly = true;
            this.m_txtProject.Size = new System.Drawing.Size(212, 15);
            this.m_txtProject.TabIndex = 3;
            // 
            // m_lblNumberOfSounds
            // 
            this.m_lblNumberOfSounds.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblNumberOfSounds.Location = new System.Drawing.Point(3, 115);
            this.m_lblNumberOfSounds.Margin = new System.Windows.Forms.Padding(3, 3, 2, 3);
            this.m_lblNumberOfSounds.Name = "m_lblNumberOfSounds";
            this.m_lblNumberOfSounds.Size = new System.Drawing.Size(107, 22);
            this.m_lblNumberOfSounds.TabIndex = 5;
            this.m_lblNumberOfSounds.Text = "Number of sounds";
            this.m_lblNumberOfSounds.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblChannels
            // 
            this.m_lblChannels.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblChannels.Location = new System.Drawing.Point(312, 115);
            this.m_lblChannels.Margin = new System.Windows.Forms.Padding(6, 3, 0, 3);
            this.m_lblChannels.Name = "m_lblChannels";
            this.m_lblChannels.Size = new System.Drawing.Size(58, 22);
            this.m_lblChannels.TabIndex = 10;
            this.m_lblChannels.Text = "Channels";
            this.m_lblChannels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_nudIndexStart
            // 
            this.m_nudIndexStart.BackColor = System.Drawing.Color.FromArgb(152, 152, 157);
            this.m_nudIndexStart.BorderInner = System.Drawing.Color.FromArgb(152, 152, 157);
            this.m_nudIndexStart.BorderOuter = System.Drawing.Color.FromArgb(43, 43, 43);
            this.m_nudIndexStart.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(93, 93, 100);
            this.m_nudIndexStart.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(109, 109, 116);
            this.m_nudIndexStart.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(201, 201, 204);
            this.m_nudIndexStart.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(223, 223, 225);
            this.m_nudIndexStart.Location = new System.Drawing.Point(447, 140);
            this.m_nudIndexStart.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.m_nudIndexStart.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_nudIndexStart.Name = "m_nudIndexStart";
            this.m_nudIndexStart.Size = new System.Drawing.Size(60, 22);
            this.m_nudIndexStart.TabIndex = 15;
            this.m_nudIndexStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // m_nudVariations
            // 
            this.m_nudVariations.BackColor = System.Drawing.Color.FromArgb(152, 152, 157);
            this.m_nudVariations.BorderInner = System.Drawing.Color.FromArgb(152, 152, 157);
            this.m_nudVariations.BorderOuter = System.Drawing.Color.FromArgb(43, 43, 43);
            this.m_nudVariations.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(93, 93, 100);
            this.m_nudVariations.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(109, 109, 116);
            this.m_nudVariations.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(201, 201, 204);
            this.m_nudVariations.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(223, 223, 225);
            this.m_nudVariations.DecimalPlaces = 2;
            this.m_nudVariations.Location = new System.Drawing.Point(227, 115);
            this.m_nudVariations.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.m_nudVariations.Name = "m_nudVariations";
            this.m_nudVariations.Size = new System.Drawing.Size(60, 22);
            this.m_nudVariations.TabIndex = 8;
            this.m_nudVariations.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // m_nudNumberOfSounds
            // 
            this.m_nudNumberOfSounds.BackColor = System.Drawing.Color.FromArgb(152, 152, 157);
            this.m_nudNumberOfSounds.BorderInner = System.Drawing.Color.FromArgb(152, 152, 157);
            this.m_nudNumberOfSounds.BorderOuter = System.Drawing.Color.FromArgb(43, 43, 43);
            this.m_nudNumberOfSounds.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(93, 93, 100);
            this.m_nudNumberOfSounds.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(109, 109, 116);
            this.m_nudNumberOfSounds.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(201, 201, 204);
            this.m_nudNumberOfSounds.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(223, 223, 225);
            this.m_nudNumberOfSounds.Location = new System.Drawing.Point(112, 115);
            this.m_nudNumberOfSounds.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.m_nudNumberOfSounds.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_nudNumberOfSounds.Name = "m_nudNumberOfSounds";
            this.m_nudNumberOfSounds.Size = new System.Drawing.Size(50, 22);
            this.m_nudNumberOfSounds.TabIndex = 6;
            this.m_nudNumberOfSounds.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_nudNumberOfSounds.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_cmbChannels
            // 
            this.m_cmbChannels.BorderColor = System.Drawing.Color.FromArgb(45, 45, 45);
            this.m_cmbChannels.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonHot")));
            this.m_cmbChannels.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonNormal")));
            this.m_cmbChannels.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonPressed")));
            this.m_cmbChannels.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonSurafacePressed")));
            this.m_cmbChannels.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonSurfaceHot")));
            this.m_cmbChannels.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonSurfaceNormal")));
            this.m_cmbChannels.DropDownHeight = 100;
            this.m_cmbChannels.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cmbChannels.ForeColor = System.Drawing.Color.Black;
            this.m_cmbChannels.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cmbChannels.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cmbChannels.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cmbChannels.Items.AddRange(new object[] {
            "Mono",
            "Stereo"});
            this.m_cmbChannels.Location = new System.Drawing.Point(371, 114);
            this.m_cmbChannels.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_cmbChannels.Name = "m_cmbChannels";
            this.m_cmbChannels.PopUpBackColor = System.Drawing.Color.FromArgb(73, 77, 80);
            this.m_cmbChannels.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
            this.m_cmbChannels.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
            this.m_cmbChannels.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
            this.m_cmbChannels.ScrollBarMinimumThumbHight = 10;
            this.m_cmbChannels.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
            this.m_cmbChannels.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
            this.m_cmbChannels.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
            this.m_cmbChannels.SelectedIndex = 0;
            this.m_cmbChannels.Size = new System.Drawing.Size(70, 21);
            this.m_cmbChannels.TabIndex = 11;
            this.m_cmbChannels.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_cmbChannels.TextBackColor = System.Drawing.Color.FromArgb(152, 152, 157);
            // 
            // m_btnProject
            // 
            this.m_btnProject.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnProject.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnProject.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnProject.ForeDisabledImage")));
            this.m_btnProject.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnProject.ForeHotImage")));
            this.m_btnProject.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnProject.ForeNomalImage")));
            this.m_btnProject.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnProject.ForePressedImage")));
            this.m_btnProject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnProject.Image")));
            this.m_btnProject.Kind = GameSynthButton.ButtonKind.Open;
            this.m_btnProject.Location = new System.Drawing.Point(321, 53);
            this.m_btnProject.Margin = new System.Windows.Forms.Padding(0, 3, 3, 4);
            this.m_btnProject.Name = "m_btnProject";
            this.m_btnProject.Size = new System.Drawing.Size(16, 16);
            this.m_btnProject.TabIndex = 4;
            this.m_btnProject.Text = "gameSynthButton1";
            this.m_btnProject.UseVisualStyleBackColor = true;
            // 
            // m_picTarget
            // 
            this.m_picTarget.Image = global::GameSynth.Properties.Resources.GSEXT_Middleware_Title_Target;
            this.m_picTarget.LineColor = System.Drawing.Color.White;
            this.m_picTarget.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_picTarget.LineWidth = 1;
            this.m_picTarget.Location = new System.Drawing.Point(0, 0);
            this.m_picTarget.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.m_picTarget.Name = "m_picTarget";
            this.m_picTarget.Size = new System.Drawing.Size(637, 20);
            this.m_picTarget.TabIndex = 17;
            this.m_picTarget.TabStop = false;
            // 
            // m_picSampleFiles
            // 
            this.m_picSampleFiles.Image = global::GameSynth.Properties.Resources.GSEXT_Middleware_Title_SampleFiles;
            this.m_picSampleFiles.LineColor = System.Drawing.Color.White;
            this.m_picSampleFiles.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_picSampleFiles.LineWidth = 1;
            this.m_picSampleFiles.Location = new System.Drawing.Point(0, 89);
            this.m_picSampleFiles.Margin = new System.Windows.Forms.Padding(3, 12, 0, 3);
            this.m_picSampleFiles.Name = "m_picSampleFiles";
            this.m_picSampleFiles.Size = new System.Drawing.Size(637, 20);
            this.m_picSampleFiles.TabIndex = 16;
            this.m_picSampleFiles.TabStop = false;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnCancel.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeDisabledImage")));
            this.m_btnCancel.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeHotImage")));
            this.m_btnCancel.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeNomalImage")));
            this.m_btnCancel.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForePressedImage")));
            this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
            this.m_btnCancel.Kind = GameSynthButton.ButtonKind.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(572, 505);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(65, 19);
            this.m_btnCancel.TabIndex = 19;
            this.m_btnCancel.Text = "gameSynthButton2";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnExport
            // 
            this.m_btnExport.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnExport.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnExport.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnExport.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnExport.ForeDisabledImage")));
            this.m_btnExport.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnExport.ForeHotImage")));
            this.m_btnExport.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnExport.ForeNomalImage")));
            this.m_btnExport.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnExport.ForePressedImage")));
            this.m_btnExport.Image = ((System.Drawing.Image)(resources.GetObject("m_btnExport.Image")));
            this.m_btnExport.Kind = GameSynthButton.ButtonKind.Ok;
            this.m_btnExport.Location = new System.Drawing.Point(501, 505);
            this.m_btnExport.Name = "m_btnExport";
            this.m_btnExport.Size = new System.Drawing.Size(65, 19);
            this.m_btnExport.TabIndex = 18;
            this.m_btnExport.Text = "gameSynthButton1";
            this.m_btnExport.UseVisualStyleBackColor = true;
            this.m_btnExport.Click += new System.EventHandler(this.m_btnExport_Click);
            // 
            // m_pnlSettings
            // 
            this.m_pnlSettings.Location = new System.Drawing.Point(0, 174);
            this.m_pnlSettings.Margin = new System.Windows.Forms.Padding(0, 12, 0, 3);
            this.m_pnlSettings.MaximumSize = new System.Drawing.Size(637, 1000);
            this.m_pnlSettings.MinimumSize = new System.Drawing.Size(637, 10);
            this.m_pnlSettings.Name = "m_pnlSettings";
            this.m_pnlSettings.Size = new System.Drawing.Size(637, 325);
            this.m_pnlSettings.TabIndex = 16;
            // 
            // m_cmbMiddleware
            // 
            this.m_cmbMiddleware.BorderColor = System.Drawing.Color.FromArgb(45, 45, 45);
            this.m_cmbMiddleware.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbMiddleware.ButtonHot")));
            this.m_cmbMiddleware.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbMiddleware.ButtonNormal")));
            this.m_cmbMiddleware.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbMiddleware.ButtonPressed")));
            this.m_cmbMiddleware.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbMiddleware.ButtonSurafacePressed")));
            this.m_cmbMiddleware.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbMiddleware.ButtonSurfaceHot")));
            this.m_cmbMiddleware.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbMiddleware.ButtonSurfaceNormal")));
            this.m_cmbMiddleware.DropDownHeight = 100;
            this.m_cmbMiddleware.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cmbMiddleware.ForeColor = System.Drawing.Color.Black;
            this.m_cmbMiddleware.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cmbMiddleware.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cmbMiddleware.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cmbMiddleware.Items.AddRange(new object[] {
            "CRI Middleware - ADX2",
            "Firelight Technologies - FMOD Studio",
            "Audiokinetic - Wwise",
            "Unity Technologies - Unity",
            "Chukong Technologies - Cocos2d",
            "Cockos - Reaper",
            "Tazman-Audio - Fabric"});
            this.m_cmbMiddleware.Location = new System.Drawing.Point(105, 26);
            this.m_cmbMiddleware.Name = "m_cmbMiddleware";
            this.m_cmbMiddleware.PopUpBackColor = System.Drawing.Color.FromArgb(73, 77, 80);
            this.m_cmbMiddleware.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
            this.m_cmbMiddleware.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
            this.m_cmbMiddleware.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
            this.m_cmbMiddleware.ScrollBarMinimumThumbHight = 10;
            this.m_cmbMiddleware.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
            this.m_cmbMiddleware.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
            this.m_cmbMiddleware.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
            this.m_cmbMiddleware.SelectedIndex = -1;
            this.m_cmbMiddleware.Size = new System.Drawing.Size(232, 21);
            this.m_cmbMiddleware.TabIndex = 1;
            this.m_cmbMiddleware.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_cmbMiddleware.TextBackColor = System.Drawing.Color.FromArgb(152, 152, 157);
            // 
            // m_chkOpenProjectAfterExport
            // 
            this.m_chkOpenProjectAfterExport.AutoSize = true;
            this.m_chkOpenProjectAfterExport.Checked = true;
            this.m_chkOpenProjectAfterExport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chkOpenProjectAfterExport.DrawFocusedRectangle = true;
            this.m_chkOpenProjectAfterExport.DrawText = true;
            this.m_chkOpenProjectAfterExport.FitImage = false;
            this.m_chkOpenProjectAfterExport.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkOpenProjectAfterExport.ForeCheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkOpenProjectAfterExport.ForeCheckedHot")));
            this.m_chkOpenProjectAfterExport.ForeCheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkOpenProjectAfterExport.ForeCheckedNormal")));
            this.m_chkOpenProjectAfterExport.ForeCheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkOpenProjectAfterExport.ForeCheckedPressed")));
            this.m_chkOpenProjectAfterExport.ForeColor = System.Drawing.Color.White;
            this.m_chkOpenProjectAfterExport.ForeDisabled = ((System.Drawing.Image)(resources.GetObject("m_chkOpenProjectAfterExport.ForeDisabled")));
            this.m_chkOpenProjectAfterExport.ForeUncheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkOpenProjectAfterExport.ForeUncheckedHot")));
            this.m_chkOpenProjectAfterExport.ForeUncheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkOpenProjectAfterExport.ForeUncheckedNormal")));
            this.m_chkOpenProjectAfterExport.ForeUncheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkOpenProjectAfterExport.ForeUncheckedPressed")));
            this.m_chkOpenProjectAfterExport.Image = ((System.Drawing.Image)(resources.GetObject("m_chkOpenProjectAfterExport.Image")));
            this.m_chkOpenProjectAfterExport.Location = new System.Drawing.Point(6, 504);
            this.m_chkOpenProjectAfterExport.Name = "m_chkOpenProjectAfterExport";
            this.m_chkOpenProjectAfterExport.Size = new System.Drawing.Size(120, 20);
            this.m_chkOpenProjectAfterExport.TabIndex = 17;
            this.m_chkOpenProjectAfterExport.Text = "Open after export";
            this.m_chkOpenProjectAfterExport.UseVisualStyleBackColor = true;
            // 
            // MiddlewareExporter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_chkOpenProjectAfterExport);
            this.Controls.Add(this.m_nudIndexStart);
            this.Controls.Add(this.m_nudVariations);
            this.Controls.Add(this.m_nudNumberOfSounds);
            this.Controls.Add(this.m_cmbChannels);
            this.Controls.Add(this.m_lblChannels);
            this.Controls.Add(this.m_lblNumberOfSounds);
            this.Controls.Add(this.m_txtProject);
            this.Controls.Add(this.m_btnProject);
            this.Controls.Add(this.m_lblProject);
            this.Controls.Add(this.m_picTarget);
            this.Controls.Add(this.m_picSampleFiles);
            this.Controls.Add(this.m_lblIndexStart);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnExport);
            this.Controls.Add(this.m_pnlSettings);
            this.Controls.Add(this.m_txtBaseName);
            this.Controls.Add(this.m_lblBaseName);
            this.Controls.Add(this.m_lblVariationUnit);
            this.Controls.Add(this.m_lblVariations);
            this.Controls.Add(this.m_cmbMiddleware);
            this.Controls.Add(this.m_lblMiddleware);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximumSize = new System.Drawing.Size(637, 1200);
            this.MinimumSize = new System.Drawing.Size(637, 10);
            this.Name = "MiddlewareExporter";
            this.Size = new System.Drawing.Size(637, 527);
            ((System.ComponentModel.ISupportInitialize)(this.m_nudIndexStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudVariations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudNumberOfSounds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picTarget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picSampleFiles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Stays null unless the designer adds components, which the disposing check allows for.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_lblMiddleware;
        /// <summary>
        /// Its item order must match m_exportingPanels.
        /// </summary>
        private GameSynthComboBox m_cmbMiddleware;
        private System.Windows.Forms.Label m_lblNumberOfSounds;
        private System.Windows.Forms.Label m_lblVariations;
        private System.Windows.Forms.Label m_lblVariationUnit;
        private System.Windows.Forms.Label m_lblBaseName;
        private System.Windows.Forms.TextBox m_txtBaseName;
        private GameSynthDoubleBufferedPanel m_pnlSettings;
        private GameSynthButton m_btnExport;
        private GameSynthButton m_btnCancel;
        private System.Windows.Forms.Label m_lblIndexStart;
        private SectionTitlePictureBox m_picSampleFiles;
        private SectionTitlePictureBox m_picTarget;
        private System.Windows.Forms.Label m_lblProject;
        private GameSynthButton m_btnProject;
        private System.Windows.Forms.TextBox m_txtProject;
        private System.Windows.Forms.Label m_lblChannels;
        private GameSynthComboBox m_cmbChannels;
        /// <summary>
        /// Its minimum of 1 marks the single-file case tested in GetRenderWavFilesParameters and
        /// CheckEnableMultiRenderSettings.
        /// </summary>
        private GameSynthNumericUpDownV2 m_nudNumberOfSounds;
        /// <summary>
        /// Mirrors Globals.Patch.RandomPlay as a percentage with two decimal places.
        /// </summary>
        private GameSynthNumericUpDownV2 m_nudVariations;
        private GameSynthNumericUpDownV2 m_nudIndexStart;
        private GameSynthCheckBox m_chkOpenProjectAfterExport;

        #endregion
    }
}
