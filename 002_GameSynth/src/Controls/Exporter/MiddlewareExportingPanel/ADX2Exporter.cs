using System;
using System.Drawing;
using System.Windows.Forms;
using tsugiAudioExporter;
using GameSynth.Controls.Exporter.MiddlewareExportingPanel.ADX2Helper;

namespace GameSynth.Controls.Exporter
{
    /// -------------------------------------------------------------------------
    /// <summary>
    /// Export panel for ADX2 (Atom Craft) projects: the sounds become one cue of
    /// the chosen type.
    /// </summary>
    /// -------------------------------------------------------------------------
    public class ADX2Exporter : MiddlewareExportingPanelBase
    {
        /// <summary>
        /// Static, so every ADX2 panel shares these options and a new panel starts on the cue type
        /// used by the last export.
        /// </summary>
        private static ADX2Options s_options = new ADX2Options();
        private Label m_lblCueType;
        private GameSynthComboBox m_cmbCueType;

        public ADX2Exporter()
        {
            m_lblCueType = new Label();
            m_lblCueType.Location = new Point(3, 30);
            m_lblCueType.Size = new Size(96, 21);
            m_lblCueType.TextAlign = ContentAlignment.MiddleRight;
            m_lblCueType.Text = "Cue type";
            this.Controls.Add(m_lblCueType);

            m_cmbCueType = new GameSynthComboBox();
            m_cmbCueType.Location = new Point(105, 30);
            m_cmbCueType.Size = new Size(232, 21);
            // The labels come from CueTypeExt, which also parses them back at export time.
            foreach (ADX2Options.CueType value in Enum.GetValues(typeof(ADX2Options.CueType)))
            {
                m_cmbCueType.Items.Add(value.ToFriendlyString());
            }
            // The combo entries and this lookup both use ToFriendlyString, so the stored cue type
            // finds its own entry.
            m_cmbCueType.SelectedIndex = m_cmbCueType.Items.IndexOf(s_options.TypeOfCue.ToFriendlyString());
            this.Controls.Add(m_cmbCueType);
        }

        protected override string TargetName { get { return "ADX2"; } }
        protected override string ProjectFilter { get { return "Atom Craft project (*.atmcproject)|*.atmcproject|All files (*.*)|*.*"; } }
        protected override string HostProgramPath { get { return Globals.Settings.AtomCraftPath; } }

        protected override bool ExportFiles(string[] fileNames, out string error)
        {
            s_options.ExportPath = m_project;
            s_options.TypeOfCue = m_cmbCueType.SelectedText.ToCueTypeValue();
            // Cleared before every export because the options object is shared; this call never
            // opens Atom Craft.
            s_options.RunEditorAfterExport = false;
            return AudioExporter.Export(fileNames, s_options, out error);
        }
    }
}
