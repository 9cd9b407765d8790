using System;
using System.IO;
using System.Windows.Forms;
using tsugiAudioExporter;

namespace GameSynth.Controls.Exporter
{
    /// -------------------------------------------------------------------------
    /// <summary>
    /// Export panel for Unity: the "project" is a folder inside the Assets folder
    /// of a Unity project, where the sounds and their import settings are written.
    /// There is no host program to open afterwards.
    /// </summary>
    /// -------------------------------------------------------------------------
    public class UnityExporter : MiddlewareExportingPanelBase
    {
        private static UnityOptions s_options = new UnityOptions();

        public UnityExporter()
        {
        }

        protected override string TargetName { get { return "Unity"; } }
        /// <summary>
        /// Empty, because the Unity target is picked as a folder in OpenProject, not as a file.
        /// </summary>
        protected override string ProjectFilter { get { return string.Empty; } }
        protected override string HostProgramPath { get { return null; } }
        protected override string InfoText { get { return "The sounds are written into the selected folder of the Unity project."; } }

        /// <summary>
        /// The Unity project is a folder, so a file check would always fail.
        /// </summary>
        protected override bool ProjectExists(string project)
        {
            return Directory.Exists(project);
        }

        public override bool CanExport(out string reason)
        {
            // Whatever the base reason was, it is replaced by the Unity message.
            if (!base.CanExport(out reason))
            {
                reason = "Please select a valid Unity resources folder.";
                return false;
            }
            // Unity only imports what lies under the Assets folder of the project.
            if (!(m_project.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).ToLower().Contains(Path.DirectorySeparatorChar + "assets" + Path.DirectorySeparatorChar))
            {
                // One separator is appended before the test, so the Assets folder itself passes:
                // "C:\Game\Assets" becomes "c:\game\assets\". "C:\Game\AssetsOld" still fails.
                reason = "The resources folder must be inside the Assets folder of a Unity project.";
                return false;
            }
            return true;
        }

        public override bool OpenProject()
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.Description = "Select the Unity resources folder";
                fbd.SelectedPath = m_project;
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    // Only OK changes the folder; on cancel the previous folder stays and false is
                    // returned.
                    ChangeProject(fbd.SelectedPath);
                    return true;
                }
            }
            return false;
        }

        protected override bool ExportFiles(string[] fileNames, out string error)
        {
            // Always exactly one trailing separator: "C:\P\Assets\Sfx" and "C:\P\Assets\Sfx\" both
            // give "C:\P\Assets\Sfx\".
            s_options.ExportPath = m_project.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Set on every export because the options object is shared and could hold other
            // values.
            s_options.IsAmbisonic = false;
            s_options.IsLoop = false;
            s_options.RunEditorAfterExport = false;
            return AudioExporter.Export(fileNames, s_options, out error);
        }
    }
}
