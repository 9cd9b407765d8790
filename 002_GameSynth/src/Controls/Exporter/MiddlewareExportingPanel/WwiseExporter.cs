using System;
using tsugiAudioExporter;

namespace GameSynth.Controls.Exporter
{
    /// -------------------------------------------------------------------------
    /// <summary>
    /// Export panel for Wwise projects: the sounds become one random container.
    /// </summary>
    /// -------------------------------------------------------------------------
    public class WwiseExporter : MiddlewareExportingPanelBase
    {
        /// <summary>
        /// Static, so every Wwise panel shares these options and they are reused from one export to
        /// the next.
        /// </summary>
        private static WwiseOptions s_options = new WwiseOptions();

        public WwiseExporter()
        {
        }

        protected override string TargetName { get { return "Wwise"; } }
        protected override string ProjectFilter { get { return "Wwise project (*.wproj)|*.wproj|All files (*.*)|*.*"; } }
        protected override string HostProgramPath { get { return Globals.Settings.WwisePath; } }

        protected override bool ExportFiles(string[] fileNames, out string error)
        {
            s_options.ExportPath = m_project;
            // Cleared before every export because the options object is shared; this call never
            // starts Wwise.
            s_options.RunEditorAfterExport = false;
            return AudioExporter.Export(fileNames, s_options, out error);
        }
    }
}
