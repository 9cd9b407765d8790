using System;
using System.IO;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Export.DSPSeriesExporter;

namespace DSP_Motion
{
    /// <summary>
    /// One material sound of a motion: its DSP patch (the MO_&lt;Motion&gt;_&lt;Material&gt; resource,
    /// with its drawing pad and default curve) and the GameSynth patch that the DSP patch names.
    /// </summary>
    public class Sound
    {
        public readonly string Name = "";
        public readonly string NameJP = "";
        private DSPPatch m_patch = new DSPPatch();
        private GameSynth.Data.Patch m_gsPatch;
        private int m_selectedSection = 0;

        public DSPPatch Patch
        {
            get { return m_patch; }
            set { m_patch = value; }
        }

        public GameSynth.Data.Patch GameSynthPatch
        {
            get { return m_gsPatch; }
            set { m_gsPatch = value; }
        }

        public int SelectedSection
        {
            get { return m_selectedSection; }
            set { m_selectedSection = value; }
        }

        /// <summary>
        /// The material name is a key of MOColors.Sounds, e.g. "Air"; with motion "Move" the DSP
        /// patch is the resource MO_Move_Air.
        /// </summary>
        public Sound(string motion, string name, string nameJP)
        {
            Name = name;
            NameJP = nameJP;

            string resName = "MO_" + motion + "_" + name;
            byte[] data = (byte[])DSP_Motion.Properties.Resources.ResourceManager.GetObject(resName);
            string sErr = "";
            if (data == null || !m_patch.Read(new MemoryStream(data), resName, out sErr))
            {
                MessageBox.Show(sErr, "Unable to read DSP Motion patch", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The curve's duration, in percent of the curve as drawn, is the parameter "Duration"
            // of the last section, where UndoManager records and replays its changes.
            DSPSection lastSection = m_patch.Sections[m_patch.Sections.Count - 1];
            if (lastSection.GetParameter("Duration") == null)
            {
                DSPParameter duration = new DSPParameter("Duration") { NameJP = "長さ", Type = DSPParameter.DSPParameterType.Integer, Min = 10, Max = 400, Steps = 390, Default = 100 };
                duration.Value = duration.Default;
                lastSection.DSPParameters.Add(duration);
            }

            // The GameSynth patch that the DSP patch names is an embedded reference patch
            Stream stream = Globals.Assembly.GetManifestResourceStream("DSP_Motion.Patches.References." + m_patch.GameSynthPatchPath);
            Type patchType = XmlUtils.GetPatchType(stream);
            if (patchType == null)
            {
                return;
            }
            stream.Position = 0;
            GameSynth.Globals.CurrentReadPatchPath = m_patch.GameSynthPatchPath;
            m_gsPatch = Activator.CreateInstance(patchType) as GameSynth.Data.Patch;
            if (!m_gsPatch.Read(stream, m_patch.GameSynthPatchPath, GameSynth.Data.Patch.LoadingSource.PatchPlayer))
            {
                m_gsPatch = null;
            }
        }
    }
}
