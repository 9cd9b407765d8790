using System.Collections.Generic;

namespace GameSynth.Controls.Exporter
{
    /// <summary>
    /// The panel of one middleware in MiddlewareExporter: its project and the export into it.
    /// </summary>
    public interface IMiddlewareExportingPanel
    {
        string Project { get; }
        bool CanCallOpenProject { get; }

        void ChangeProject(string project);
        bool CanExport(out string reason);
        void Export(List<string> fileNames, bool openProjectAfterExport);
        bool OpenProject();
    }
}
