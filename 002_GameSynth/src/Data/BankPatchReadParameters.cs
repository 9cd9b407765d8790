using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Data
{
    /// <summary>
    /// What the bank editor hands to BankPatchReadWorker: the files to read, the grid that shows
    /// them, the model icons, and the row-to-patch map that the worker fills.
    /// </summary>
    public class BankPatchReadParameters
    {
        private readonly List<string> m_patchFiles;
        private readonly DataGridView m_dataGridView;
        private readonly Dictionary<string, Image> m_patchModelLogos;
        private readonly Dictionary<DataGridViewRow, PatchData> m_rowPatchData;
        private readonly bool m_updateBank;
        private readonly Bank m_bank;

        /// <summary>
        /// The references are stored as given, not copied: what the worker adds to RowPatchData is
        /// seen by the editor that passed the dictionary.
        /// </summary>
        public BankPatchReadParameters(List<string> patchFiles, DataGridView dataGridView, Dictionary<string, Image> patchModelLogos,
            Dictionary<DataGridViewRow, PatchData> rowPatchData, bool updateBank, Bank bank)
        {
            m_patchFiles = patchFiles;
            m_dataGridView = dataGridView;
            m_patchModelLogos = patchModelLogos;
            m_rowPatchData = rowPatchData;
            m_updateBank = updateBank;
            m_bank = bank;
        }

        public List<string> PatchFiles
        {
            get { return m_patchFiles; }
        }

        public DataGridView DataGridView
        {
            get { return m_dataGridView; }
        }

        public Dictionary<string, Image> PatchModelLogos
        {
            get { return m_patchModelLogos; }
        }

        public Dictionary<DataGridViewRow, PatchData> RowPatchData
        {
            get { return m_rowPatchData; }
        }

        public bool UpdateBank
        {
            get { return m_updateBank; }
        }

        public Bank Bank
        {
            get { return m_bank; }
        }
    }
}
