/*
 * Export panel whose project is a folder rather than a file. ProjectExists checks a directory, and
 * OpenProject replaces the base file dialog with a folder browser. ExportFiles passes that folder
 * to AudioExporter.Export. HostProgramPath is null, so the base Export never starts a program
 * afterwards. The options object is static, so every instance shares it and each export overwrites
 * its fields.
 */
using System;
using System.IO;
using System.Windows.Forms;
using tsugiAudioExporter;

namespace GameSynth.Controls.Exporter
{
    /// -------------------------------------------------------------------------
    /// <summary>
    /// Export panel for Fabric, which lives inside a Unity project: the "project"
    /// is the folder of that Unity project where the sounds are written. There is
    /// no host program to open afterwards.
    /// </summary>
    /// -------------------------------------------------------------------------
    public class FabricExporter : MiddlewareExportingPanelBase
    {
        private static FabricOptions s_options = new FabricOptions();

        public FabricExporter()
        {
        }

        protected override string TargetName { get { return "Fabric"; } }
        protected override string ProjectFilter { get { return string.Empty; } }
        protected override string HostProgramPath { get { return null; } }

        protected override bool ProjectExists(string project)
        {
            return Directory.Exists(project);
        }

        public override bool OpenProject()
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.Description = "Select the folder of the Fabric project";
                // The browser opens at the current project; when none is chosen, m_project is the
                // empty string.
                fbd.SelectedPath = m_project;
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    // Going through ChangeProject lets CanExport check the chosen folder with
                    // Directory.Exists.
                    ChangeProject(fbd.SelectedPath);
                    return true;
                }
            }
            return false;
        }

        protected override bool ExportFiles(string[] fileNames, out string error)
        {
            // Trimming first and then appending gives exactly one trailing separator: both
            // "C:\Proj" and "C:\Proj\" become "C:\Proj\".
            s_options.ExportPath = m_project.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            s_options.RunEditorAfterExport = false;
            return AudioExporter.Export(fileNames, s_options, out error);
        }
    }
}
