using System;
using tsugiAudioExporter;

namespace GameSynth.Controls.Exporter
{
    /// -------------------------------------------------------------------------
    /// <summary>
    /// Export panel for Cocos2d projects: the sounds are copied into the project resources.
    /// </summary>
    /// -------------------------------------------------------------------------
    public class Cocos2dExporter : MiddlewareExportingPanelBase
    {
        /// <summary>
        /// Static, so every Cocos2d panel shares these options and they are reused from one export
        /// to the next.
        /// </summary>
        private static Cocos2dOptions s_options = new Cocos2dOptions();

        public Cocos2dExporter()
        {
        }

        protected override string TargetName { get { return "Cocos2d"; } }
        protected override string ProjectFilter { get { return "Cocos2d project (*.ccs)|*.ccs|All files (*.*)|*.*"; } }
        protected override string HostProgramPath { get { return Globals.Settings.Cocos2dPath; } }

        protected override bool ExportFiles(string[] fileNames, out string error)
        {
            s_options.ExportPath = m_project;
            // Cleared before every export because the options object is shared; this call never
            // starts Cocos2d.
            s_options.RunEditorAfterExport = false;
            return AudioExporter.Export(fileNames, s_options, out error);
        }
    }
}
