/*
 * Hosts an event list editor whose list is replaced by loading a sequence file, picking a preset,
 * or running onset detection on a WAV file. OnLoad wires the button and drag-drop handlers and
 * creates one analysis settings form, so code that uses that form has to run after OnLoad. A file
 * name given to the constructor, or one dropped on the editor, is handed to the settings form,
 * which is then shown. That form raises ApplyAnalysis, which calls Analysis; Analysis reads the
 * wave file, runs onset detection behind a modal progress dialog and puts the resulting list in
 * the editor.
 */
using GameSynth.Controls;
using GameSynth.DSP;
using static GameSynth.DSP.FeatureExtraction;
using GameSynth.Data;
using static GameSynth.Data.Patches.Modular.Sequencer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth
{
    public partial class SequenceEventListEditForm : GameSynthFormBase
    {
        /// <summary>
        /// Static, so one value is shared by every instance of the form; it is assigned only in the
        /// static constructor.
        /// </summary>
        private static string m_s_lastAudioLocation;
        /// <summary>
        /// Directory of the last file picked in the load or save dialog; null until a dialog is
        /// accepted, and kept per form instance.
        /// </summary>
        private string m_strPrevSequenceFileDirectory = null;
        /// <summary>
        /// Created once in OnLoad and reused: later clicks show or raise the same instance instead
        /// of making a new one, and OnClosed disposes it.
        /// </summary>
        private SequenceEventListAnalysisSettingsForm m_audioAnalysisForm;

        /// <summary>
        /// File name given to the constructor; OnShown uses it once to start an analysis, then
        /// clears it.
        /// </summary>
        private string m_fileNameByConstructor;
        /// <summary>
        /// Handed to the analysis settings form when SetupAudioAnalysisSettingsForm creates it.
        /// </summary>
        private GameSynth.Data.EventListParameter m_eventListParameter;

        static SequenceEventListEditForm()
        {
            m_s_lastAudioLocation = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            m_s_lastAudioLocation = GameSynth.Globals.Settings.AudioAssetsPath;
        }

        /// <summary>
        /// Passes straight through to the editor control, so getting and setting act on the
        /// editor's own list.
        /// </summary>
        public List<SequencerEvent> EventList
        {
            get
            {
                return m_eventListEditor.EventList;
            }
            set
            {
                m_eventListEditor.EventList = value;
            }
        }

        public SequenceEventListEditForm() 
        {
            InitializeComponent();

        }

        /// <summary>
        /// Opens the editor with an event list and, optionally, the audio file and the parameters
        /// the event list was generated with; the audio file is then analysed when the form is shown.
        /// </summary>
        /// <param name="eventList"></param>
        /// <param name="fileName"></param>
        /// <param name="eventListParameter"></param>
        public SequenceEventListEditForm(List<SequencerEvent> eventList, string fileName = null, EventListParameter eventListParameter = null)
        {
            InitializeComponent();
            // InitializeComponent has to come first because it creates m_eventListEditor.
            m_eventListEditor.EventList = eventList;
            m_fileNameByConstructor = fileName;
            m_eventListParameter = eventListParameter;



        }

        protected override void OnLoad(EventArgs e)
        {
            // Runs before base.OnLoad so the handlers and the analysis form exist before the Load
            // event is raised and before OnShown runs.
            SetupButtons();
            SetupEventListEditor();
            SetupAudioAnalysisSettingsForm();
            base.OnLoad(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // The analysis form is not in the components container, so it is disposed here when it
            // still exists.
            if (m_audioAnalysisForm != null && !m_audioAnalysisForm.IsDisposed)
            {
                m_audioAnalysisForm.Dispose();
                m_audioAnalysisForm.Close();
            }
            base.OnClosed(e);
        }
        protected override void OnShown(EventArgs e)
        {
            // OnShown runs after OnLoad, so m_audioAnalysisForm has already been created when this
            // branch uses it.
            if (m_fileNameByConstructor != null)
            {
                m_audioAnalysisForm.AnalysisByDragDrop(m_fileNameByConstructor);
                m_btnAudioAnalysis.PerformClick();
            }
            // Cleared so a later Shown event does not start the same analysis again.
            m_fileNameByConstructor = null;

            base.OnShown(e);
        }

        private void SetupButtons()
        {
            m_btnPresets.Click += m_btnPresets_Click;
            m_btnAudioAnalysis.Click += m_btnAudioAnalysis_Click;
            m_btnLoad.Click += m_btnLoad_Click;
            m_btnSave.Click += m_btnSave_Click;
        }
        private void SetupEventListEditor()
        {
            m_eventListEditor.DragEnter += m_eventListEditor_DragEnter;
            m_eventListEditor.DragDrop += m_eventListEditor_DragDrop;
        }
        private void SetupAudioAnalysisSettingsForm()
        {
            m_audioAnalysisForm = new SequenceEventListAnalysisSettingsForm(m_eventListParameter);
            m_audioAnalysisForm.ApplyAnalysis += m_audioAnalysisForm_ApplyAnalysis;
            m_audioAnalysisForm.VisibleChanged += m_audioAnalysisForm_VisibleChanged;
        }

        private void Analysis(string audioFilePath, float sensitivity, float noiseThreshold, float shortestEvent)
        {
            WaveFile waveFile = new WaveFile(audioFilePath);

            //load chunks
            List<SequencerEvent> eventList = null;
            // Both the header and the data must read successfully; otherwise eventList stays null
            // and the editor keeps its current events.
            if (waveFile.ReadHeader() == WaveFile.Result.Success && waveFile.ReadData() == WaveFile.Result.Success)
            {
                OnsetDetectionWorker onsetDetectionWorker =
                    new OnsetDetectionWorker(waveFile, audioFilePath, sensitivity, noiseThreshold, shortestEvent);
                //progress simple visual way
                using (ProgressForm pf = new ProgressForm())
                {
                    pf.Caption = "Analyzing...";
                    pf.Reports = new List<string>() { "File name" };
                    pf.DisplayTime = true;
                    pf.WorkerObject = onsetDetectionWorker;
                    // ShowDialog blocks until the progress form closes, so EventList is read only
                    // after the worker has run.
                    pf.ShowDialog(this);
                }

                eventList = onsetDetectionWorker.EventList;
            }
            // A null result from the worker also leaves the editor unchanged.
            if (eventList != null)
            {
                this.m_eventListEditor.EventList = eventList;
            }
        }

        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Multiselect = false;
                ofd.Filter = "All files (*.gsseq;*.csv;)|*.gsseq;*.csv|GameSynth sequence (*.gsseq)|*.gsseq|CSV file (*.csv)|*.csv";

                // The remembered directory is used only if it still exists; otherwise the dialog
                // opens in the patch directory.
                if (m_strPrevSequenceFileDirectory != null && System.IO.Directory.Exists(m_strPrevSequenceFileDirectory))
                {
                    //try file direcotry
                    ofd.InitialDirectory = m_strPrevSequenceFileDirectory;
                }
                else //if invalid, use patch directory
                {
                    ofd.InitialDirectory = Globals.Settings.PatchPath;
                }

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    // The directory is remembered before loading, so it is kept even when the load
                    // then fails.
                    m_strPrevSequenceFileDirectory = System.IO.Path.GetDirectoryName(ofd.FileName);
                    // SequenceUtils.Load returns null on failure; the editor is then left
                    // unchanged and an error box is shown.
                    List<SequencerEvent> eventList = SequenceUtils.Load(ofd.FileName);
                    if (eventList != null)
                    {
                        this.m_eventListEditor.EventList = eventList;

                    }
                    else
                    {
                        GameSynthMessageBox.Show("Unable to load the sequence data in file: " + ofd.FileName
                                                 + Environment.NewLine + "Please make sure that the path is correct, that you have access rights and that the data is valid.",
                                                 "Unable to load", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    }

                }
            }
        }
        private void m_btnSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "GameSynth sequence (*.gsseq)|*.gsseq|CSV file (*.csv)|*.csv";
                sfd.FilterIndex = 0;
                sfd.Title = "Save a GameSynth sequence";
                sfd.FileName = "";

                // Unlike loading, only a non-blank value is checked here; the directory is not
                // checked for existence.
                if (!string.IsNullOrWhiteSpace(m_strPrevSequenceFileDirectory))
                {
                    sfd.InitialDirectory = m_strPrevSequenceFileDirectory;
                }
                else //if invalid, use patch directory
                {
                    sfd.InitialDirectory = Globals.Settings.PatchPath;
                }

                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    m_strPrevSequenceFileDirectory = System.IO.Path.GetDirectoryName(sfd.FileName);
                    // Save reports failure by returning false, which only shows an error; the
                    // editor is not touched.
                    if (!SequenceUtils.Save(sfd.FileName, m_eventListEditor.EventList))
                    {
                        GameSynthMessageBox.Show("Unable to save the sequence data in file: " + sfd.FileName
                                                 + Environment.NewLine + "Please make sure that the path is correct and that you have access rights.",
                                                 "Unable to save", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    }
                }
            }
        }
        private void m_btnPresets_Click(object sender, EventArgs e)
        {
            using (SequenceEventListPresetForm sep = new SequenceEventListPresetForm())
            {
                if (sep.ShowDialog(this) == DialogResult.OK)
                {
                    // The editor is cleared before the preset list is fetched, so if GetEventList
                    // returns null it stays empty. Cancelling the dialog leaves it unchanged.
                    m_eventListEditor.ClearEvents();
                    List<SequencerEvent> newEventList = sep.GetEventList();
                    if (newEventList != null)
                    {
                        m_eventListEditor.EventList = newEventList;
                    }
                }
            }
        }
        private void m_btnAudioAnalysis_Click(object sender, EventArgs e)
        {
            if (!m_audioAnalysisForm.Visible)
            {
                // Centres the analysis form over this one. Example: this form at (100, 100) with
                // size 803x511 has its centre at (501, 355); an analysis form of 400x300 is then
                // placed at (301, 205).
                Point p = this.Location;
                p.X = p.X + this.Width / 2;
                p.Y = p.Y + this.Height / 2;
                p.X -= m_audioAnalysisForm.Width / 2;
                p.Y -= m_audioAnalysisForm.Height / 2;
                m_audioAnalysisForm.Location = p;
                m_audioAnalysisForm.Show(this);
            }
            else
            {
                // Already visible: it is only raised, not moved.
                m_audioAnalysisForm.BringToFront();
            }
        }
        private void m_eventListEditor_DragEnter(object sender, DragEventArgs e)
        {
            // Offers Copy only for exactly one dropped file with a .wav extension, in any letter
            // case. For any other data the effect is not set here, and DragDrop ignores every
            // effect except Copy.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] file = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (file != null && file.Length == 1 && Path.GetExtension(file.First()).ToUpper() == ".WAV")
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }
        private void m_eventListEditor_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Effect == DragDropEffects.Copy)
            {
                // Checks the file list again because DragDrop only trusts the effect set in
                // DragEnter.
                string[] file = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (file != null && file.Length == 1)
                {
                    if (m_audioAnalysisForm != null)
                    {
                        // Same path as OnShown: the settings form gets the file, then the click
                        // shows or raises that form.
                        m_audioAnalysisForm.AnalysisByDragDrop(file.First());
                        m_btnAudioAnalysis.PerformClick();
                    }
                }
            }
        }
        private void m_audioAnalysisForm_ApplyAnalysis(SequenceEventListAnalysisSettingsForm sender, string audioFileName, float sensitivity, float noiseThreshold, float shortestEvent)
        {
            // The settings form supplies the file and detection parameters; Analysis does the work
            // and updates the editor.
            Analysis(audioFileName, sensitivity, noiseThreshold, shortestEvent);
        }
        private void m_audioAnalysisForm_VisibleChanged(object sender, EventArgs e)
        {
            // Raises this form whenever the analysis form is shown or hidden.
            this.BringToFront();
        }

    }
}
