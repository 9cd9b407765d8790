using System;
using tsugiAudioExporter;

namespace GameSynth.Controls.Exporter
{
    /// -------------------------------------------------------------------------
    /// <summary>
    /// Export panel for FMOD Studio projects: the sounds become one event.
    /// </summary>
    /// -------------------------------------------------------------------------
    public class FmodExporter : MiddlewareExportingPanelBase
    {
        /// <summary>
        /// Static, so every FMOD panel shares these options and they are reused from one export to
        /// the next.
        /// </summary>
        private static FmodOptions s_options = new FmodOptions();

        public FmodExporter()
        {
        }

        protected override string TargetName { get { return "FMOD Studio"; } }
        protected override string ProjectFilter { get { return "FMOD Studio project (*.fspro)|*.fspro|All files (*.*)|*.*"; } }
        protected override string HostProgramPath { get { return Globals.Settings.FmodStudioPath; } }

        protected override bool ExportFiles(string[] fileNames, out string error)
        {
            s_options.ExportPath = m_project;
            // Cleared before every export because the options object is shared; this call never
            // starts FMOD Studio.
            s_options.RunEditorAfterExport = false;
            return AudioExporter.Export(fileNames, s_options, out error);
        }
    }
}
