using System;
using System.Windows.Forms;
using GameSynth.Controls.Launcher;

namespace GameSynth
{
    /// <summary>
    /// This form provides a project browser and general GameSynth startup page.
    /// </summary>
    public partial class LauncherForm : GameSynthFormBase
    {
        /// <summary>
        /// Indicates what the operation should proceed as.
        /// </summary>
        public enum ProjectOpenModes
        {
            New,

            Open,

            OpenOther,

            /// <summary>
            /// Default mode; it stays None when the form closes without a choice, such as through
            /// Escape or the close button.
            /// </summary>
            None
        }

        /// <summary>
        /// The desired behavior after the dialog closes.
        /// </summary>
        private ProjectOpenModes m_projectOpenMode = ProjectOpenModes.None; public ProjectOpenModes ProjectOpenMode { get { return m_projectOpenMode; } }

        /// <summary>
        /// The path of the selected project to open.  Defaults to empty string.
        /// </summary>
        private string m_projectPath = string.Empty; public string ProjectPath { get { return m_projectPath; } }

        /// <summary>
        /// The constructor.
        /// </summary>
        public LauncherForm()
        {
            // The panel only exists after InitializeComponent, so CancelButton must be set
            // afterwards; Escape then clicks the panel's close button.
            InitializeComponent();

            // associate the 'escape' key with the close button
            this.CancelButton = m_launcherPanel.CloseButton;
        }

        /// <summary>
        /// Responds to the form's load event by subscribing to the <see cref="LauncherPanel"/> events.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Handlers are attached before base.OnLoad so they are in place before any Load event
            // subscribers run.
            m_launcherPanel.BrowseProject += new LauncherPanel.LauncherPanelEventHandler(m_launcherPanel_BrowseProject);
            m_launcherPanel.CreateNewProject += new LauncherPanel.LauncherPanelEventHandler(m_launcherPanel_CreateNewProject);
            m_launcherPanel.OpenRecentProject += new LauncherPanel.LauncherPanelItemOpenRecentProjectEventHandler(m_launcherPanel_OpenRecentProject);
            base.OnLoad(e);
        }

        /// <summary>
        /// A file needs to be browsed for.
        /// </summary>
        private void m_launcherPanel_BrowseProject(LauncherPanel sender)
        {
            // If the dialog is cancelled, nothing changes and the launcher stays open, so the user
            // can choose again.
            string fp = string.Empty;
            if (GUIUtils.ShowPatchFileOpenFileDialog(MainForm.m_s_lastPatchFolder, out fp))
            {
                m_projectOpenMode = ProjectOpenModes.OpenOther;
                m_projectPath = fp;

                // DialogResult is set before closing so that ShowDialog returns OK, which lets
                // callers tell a choice apart from a dismissal.
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// A new project needs to be created.
        /// </summary>
        private void m_launcherPanel_CreateNewProject(LauncherPanel sender)
        {
            // A new project has no file yet, so ProjectPath stays at its empty default.
            this.m_projectOpenMode = ProjectOpenModes.New;

            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// An existing project needs to be opened.
        /// Sets the result and closes the form.
        /// </summary>
        private void m_launcherPanel_OpenRecentProject(LauncherPanel sender, string selectedProjectPath)
        {
            // The path comes straight from the panel and is not checked here; callers must handle
            // a missing file.
            m_projectPath = selectedProjectPath;
            this.m_projectOpenMode = ProjectOpenModes.Open;

            DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
