/*
 * Export panel for Reaper project files (.rpp). Each project change is forwarded to the assets
 * organization panel, which takes the place of the base info label. ExportFiles copies that
 * panel's current track, offset, insertion and position settings into a static options object
 * shared by all instances, then calls AudioExporter.Export. Afterwards the base Export may start
 * the Reaper path from the settings with the project as its argument.
 */
using System;
using System.IO;
using System.Windows.Forms;
using tsugiAudioExporter;
using GameSynth.Controls.Exporter.MiddlewareExportingPanel.ReaperHelper;

namespace GameSynth.Controls.Exporter
{
    /// -------------------------------------------------------------------------
    /// <summary>
    /// Export panel for Reaper projects: the rendered files stay in the export
    /// folder and are placed on a track of the project, as the assets organization
    /// panel sets.
    /// </summary>
    /// -------------------------------------------------------------------------
    public class ReaperExporter : MiddlewareExportingPanelBase
    {
        private static ReaperOptions s_options = new ReaperOptions();
        private ReaperAssetsOrganizationPanel m_pnlAssetsOrganization;

        public ReaperExporter()
        {
            // The info label stays but is hidden; the organization panel is placed at the origin
            // and covers that space.
            m_lblInfo.Visible = false;
            m_pnlAssetsOrganization = new ReaperAssetsOrganizationPanel();
            m_pnlAssetsOrganization.Location = new System.Drawing.Point(0, 0);
            this.Controls.Add(m_pnlAssetsOrganization);
        }

        protected override string TargetName { get { return "Reaper"; } }
        protected override string ProjectFilter { get { return "Reaper project (*.rpp)|*.rpp;*.RPP|All files (*.*)|*.*"; } }
        protected override string HostProgramPath { get { return Globals.Settings.ReaperPath; } }

        public override void ChangeProject(string project)
        {
            base.ChangeProject(project);
            // The panel learns whether the file exists, using the same File.Exists test as the
            // base ProjectExists. A null project becomes empty in the base class, so the flag is
            // false.
            m_pnlAssetsOrganization.ChangedProject(!String.IsNullOrEmpty(m_project) && File.Exists(m_project), m_project);
        }

        protected override bool ExportFiles(string[] fileNames, out string error)
        {
            // Here ExportPath is the chosen .rpp file path itself, taken from the open-file
            // dialog, not a folder.
            s_options.ExportPath = m_project;
            s_options.TracksUsed = m_pnlAssetsOrganization.TracksUsed;
            // The first track mode types a new track name, the second picks an existing track.
            s_options.TrackName = (s_options.TracksUsed == 0) ? m_pnlAssetsOrganization.TrackName : m_pnlAssetsOrganization.TrackSelected;
            s_options.TypeOfOffset = m_pnlAssetsOrganization.OffsetMode;
            s_options.InsertionMode = m_pnlAssetsOrganization.InsertionMode;
            s_options.Offset = m_pnlAssetsOrganization.Offset;
            s_options.Position = m_pnlAssetsOrganization.Position;
            // The exporter library does not launch an editor; any launch happens only in the base
            // Export, and only when a host path is set and that file exists.
            s_options.RunEditorAfterExport = false;
            return AudioExporter.Export(fileNames, s_options, out error);
        }
    }
}
