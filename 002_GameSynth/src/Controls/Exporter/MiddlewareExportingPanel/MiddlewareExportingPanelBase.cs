using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GameSynth.Controls.Exporter
{
    /// -------------------------------------------------------------------------
    /// <summary>
    /// Common part of the middleware exporting panels shown by MiddlewareExporter:
    /// the chosen project, its check, the project browser and the start of the
    /// host program after export. Each panel writes its own options.
    /// </summary>
    /// -------------------------------------------------------------------------
    public abstract class MiddlewareExportingPanelBase : UserControl, IMiddlewareExportingPanel
    {
        #region Variables
        // The project stays with the panel during the life of MiddlewareExporter
        protected string m_project = string.Empty;
        protected Label m_lblInfo;
        #endregion

        #region Constructor
        protected MiddlewareExportingPanelBase()
        {
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ForeColor = Color.White;
            this.Size = new Size(637, 120);
            this.MinimumSize = new Size(637, 10);
            this.MaximumSize = new Size(637, 1000);
            this.DoubleBuffered = true;

            m_lblInfo = new Label();
            m_lblInfo.Location = new Point(3, 3);
            m_lblInfo.Size = new Size(631, 21);
            m_lblInfo.TextAlign = ContentAlignment.MiddleLeft;
            m_lblInfo.Text = InfoText;
            this.Controls.Add(m_lblInfo);
        }
        #endregion

        #region Abstract Members
        /// <summary>Name of the target shown in the messages</summary>
        protected abstract string TargetName { get; }
        /// <summary>Filter of the project file dialog</summary>
        protected abstract string ProjectFilter { get; }
        /// <summary>Path of the host program in the settings, or null when none is started</summary>
        protected abstract string HostProgramPath { get; }
        /// <summary>Writes the files into the project through the exporter library</summary>
        protected abstract bool ExportFiles(string[] fileNames, out string error);
        protected virtual string InfoText { get { return "The sounds are added to the selected project."; } }
        #endregion

        #region IMiddlewareExportingPanel
        public string Project { get { return m_project; } }

        public virtual bool CanCallOpenProject { get { return true; } }

        public virtual void ChangeProject(string project)
        {
            m_project = (project == null) ? string.Empty : project;
        }

        public virtual bool CanExport(out string reason)
        {
            reason = string.Empty;
            if (String.IsNullOrEmpty(m_project) || !ProjectExists(m_project))
            {
                reason = "Please select a valid " + TargetName + " project.";
                return false;
            }
            return true;
        }

        public void Export(List<string> fileNames, bool openProjectAfterExport)
        {
            string error = string.Empty;
            if (!ExportFiles(fileNames.ToArray(), out error))
            {
                GameSynthMessageBox.Show(error, "Export to " + TargetName + " failed", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                return;
            }

            // The host program comes from the path given in the settings; without one nothing
            // is started.
            string host = HostProgramPath;
            if (openProjectAfterExport && !String.IsNullOrEmpty(host) && File.Exists(host))
            {
                try
                {
                    Process.Start(host, "\"" + m_project + "\"");
                }
                catch (Exception e)
                {
                    GameSynthMessageBox.Show(e.Message, "Unable to open " + TargetName, GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                }
            }
        }

        public virtual bool OpenProject()
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "Select a " + TargetName + " project";
                ofd.Filter = ProjectFilter;
                if (!String.IsNullOrEmpty(m_project) && File.Exists(m_project))
                {
                    ofd.InitialDirectory = Path.GetDirectoryName(m_project);
                }
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    ChangeProject(ofd.FileName);
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Protected Methods
        protected virtual bool ProjectExists(string project)
        {
            return File.Exists(project);
        }
        #endregion
    }
}
