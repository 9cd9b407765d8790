/*
 * Two workers that a progress form runs. The first reads a list of patch files, computes each
 * patch's memory cost and builds or refreshes grid rows for them, recording a PatchData per row
 * and optionally adding entries to a bank. The second renders the global patch offline to one WAV
 * file or to a numbered series of them. Both report to ProgressForm.Update with a one-element
 * string array holding the current file name and a 0–100 percentage. The parameter objects carry
 * the inputs in and the results out (RowPatchData, Bank, RenderedFileNames).
 */
using GameSynth.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Threading;
using System.Windows.Forms;

namespace GameSynth.Workers {
    public class BankPatchReadWorker : Worker {

        /// <summary>
        /// Progress updates and the closing pause happen only when more than this many files are
        /// read; a list of five or fewer runs with no progress reporting.
        /// </summary>
        public const uint NUMBER_OF_FAST_MODE = 5;

        private BankPatchReadParameters m_parameters;

        public BankPatchReadWorker(BankPatchReadParameters parameters) {
            m_parameters = parameters;
        }

        public override void Process(ProgressForm progressForm) {
            string[] reports = new string[] { "file" };

            // A row is added and removed at once so that a template with the grid's current
            // columns exists for cloning; rows created below are stored in RowPatchData but are
            // not put into the grid here.
            DataGridViewRow dummyRow = m_parameters.DataGridView.Rows[m_parameters.DataGridView.Rows.Add()];
            m_parameters.DataGridView.Rows.Remove(dummyRow);

            DataGridViewRowData dataData = null;

            foreach(string patchFile in m_parameters.PatchFiles) {
                PatchCost cost = null;
                dataData = null;

                reports[0] = patchFile;

                // IndexOf returns the first match, so a path listed twice reports progress using
                // the position of its first occurrence.
                int index = m_parameters.PatchFiles.IndexOf(patchFile);
                if(m_parameters.PatchFiles.Count > NUMBER_OF_FAST_MODE) {
                    // This is the percentage before the file is read, e.g. index 2 of 8 files
                    // gives 2/8*100 = 25.
                    progressForm.Update(reports, (ushort)(((float)index / (float)m_parameters.PatchFiles.Count) * 100.0f));
                }

                if(File.Exists(patchFile)) {
                    GameSynth.Data.Patch patch = GetPatch(patchFile);
                    if(patch != null) {
                        GameSynth.Data.Patches.Modular.ModularPatch modPatch = patch as GameSynth.Data.Patches.Modular.ModularPatch;
                        if(modPatch != null) {
                            // The flag is raised only for the duration of the CalculateCost call
                            // and is lowered again right after it.
                            modPatch.CalledCalculateCostByBankEditForm = true;
                        }

                        cost = patch.CalculateCost();

                        if(modPatch != null) {
                            modPatch.CalledCalculateCostByBankEditForm = false;
                        }


                        dataData = new DataGridViewRowData(patchFile, patch, GetRowValues(patchFile, patch, cost));
                    }
                }

                // dataData is still null when the file is missing, its patch type is unknown or
                // reading it fails. Such files get an error row and an empty PatchCost, so the
                // code after this point always has a cost to store.
                if(dataData == null) {
                    dataData = new DataGridViewRowData(patchFile, null, GetRowValuesForError(patchFile));
                    cost = new PatchCost();
                }

                DataGridViewRow tempRow = null;
                // A row whose stored path equals this one exactly (case-sensitive string
                // comparison) is refreshed in place and its PatchData replaced. That path never
                // touches the bank.
                if(SetValuesToExistRow(dataData.FullPath, dataData.RowValues, out tempRow)) {
                    m_parameters.RowPatchData[tempRow] = new PatchData(dataData.FullPath, dataData.Patch, cost);
                    if(m_parameters.PatchFiles.Count > NUMBER_OF_FAST_MODE) {
                        progressForm.Update(reports, (ushort)((float)(index + 1) / (float)m_parameters.PatchFiles.Count * 100.0f));
                    }
                } else {
                    // New rows are clones of the removed template, so their cells match the grid's
                    // columns.
                    DataGridViewRow row = (DataGridViewRow)dummyRow.Clone();
                    row.SetValues(dataData.RowValues);
                    SetCellStyle(row);
                    // The height is sized to the cells' contents so that multi-line name lists are
                    // shown in full.
                    row.Height = row.GetPreferredHeight(row.Index, DataGridViewAutoSizeRowMode.AllCellsExceptHeader, false);
                    // The cell tags hold the raw patch name and byte count, apart from the
                    // displayed text. Error rows get an empty name and a cost of 0.
                    row.Cells[m_parameters.DataGridView.Columns["Model"].Index].Tag = dataData.Patch != null ? dataData.Patch.Name : string.Empty;
                    row.Cells[m_parameters.DataGridView.Columns["MemoryCost"].Index].Tag = cost != null ? cost.ModelDataSize : 0;
                    m_parameters.RowPatchData.Add(row, new PatchData(dataData.FullPath, dataData.Patch, cost));
                    // The path is added even when the patch failed to load, so Bank.PatchFilePaths
                    // can end up with more entries than Bank.Patches.
                    if(m_parameters.UpdateBank) {
                        if(dataData.Patch != null) {
                            m_parameters.Bank.Patches.Add(dataData.Patch);
                        }
                        m_parameters.Bank.PatchFilePaths.Add(dataData.FullPath);
                    }
                    if(m_parameters.PatchFiles.Count > NUMBER_OF_FAST_MODE) {
                        progressForm.Update(reports, (ushort)((float)(index + 1) / (float)m_parameters.PatchFiles.Count * 100.0f));
                    }
                }
            }
            // The 500 ms pause happens only in the same case that shows progress.
            if(m_parameters.PatchFiles.Count > NUMBER_OF_FAST_MODE) {
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Detects the patch class from the file, creates it with its parameterless constructor and
        /// reads it as a binary export. Returns null if any step fails, including a type that does
        /// not derive from Patch.
        /// </summary>
        private GameSynth.Data.Patch GetPatch(string patchFilePath) {
            Type type = XmlUtils.GetPatchType(patchFilePath);
            if(type == null) {
                return null;
            }
            GameSynth.Data.Patch retPatch = Activator.CreateInstance(type) as GameSynth.Data.Patch;
            if(retPatch == null || retPatch.Read(null, patchFilePath, Patch.LoadingSource.BinaryExport) == false) {
                return null;
            }
            return retPatch;
        }

        /// <summary>
        /// Builds six cell values in column order: the model logo keyed by patch name, the file
        /// name without extension, the newline-joined automation curve names, the meta parameter
        /// names, the Activated event names, and the memory cost text. GetRowValuesForError keeps
        /// the same layout.
        /// </summary>
        private object[] GetRowValues(string fileName, GameSynth.Data.Patch patch, PatchCost cost) {
            List<object> values = new List<object>();

            values.Add(m_parameters.PatchModelLogos[patch.Name]);
            values.Add(Path.GetFileNameWithoutExtension(fileName));
            values.Add(GetMultiLinesText(patch.AutomationCurve_GetNames()));
            values.Add(GetMultiLinesText(patch.MetaParameter_GetNames()));
            values.Add(GetMultiLinesText(patch.Event_GetNames(GameSynth.Data.Patch.EventType.Activated)));

            // A NotImplementedException raised inside this block leaves "N/A" in the cost cell in
            // place of a byte count.
            try {
                GameSynth.Data.Patches.Modular.ModularPatch modPatch = patch as GameSynth.Data.Patches.Modular.ModularPatch;
                if(modPatch != null) {
                    modPatch.CalledCalculateCostByBankEditForm = true;
                }

                uint size = cost.ModelDataSize;
                // A size of 0 shows "N/A"; 2048 would show "2048 bytes".
                if(size != 0) {
                    values.Add(size.ToString() + " bytes");
                } else {
                    values.Add("N/A");
                }

                if(modPatch != null) {
                    modPatch.CalledCalculateCostByBankEditForm = false;
                }

            } catch(NotImplementedException) {
                values.Add("N/A");
            }
            return values.ToArray();
        }

        /// <summary>
        /// Joins the items with Environment.NewLine and drops the final separator, so ["A","B"]
        /// becomes "A" + NewLine + "B" and an empty list becomes an empty string.
        /// </summary>
        private string GetMultiLinesText(List<string> source) {
            string retMultiLine = string.Empty;
            source.ForEach(delegate (string item) {
                retMultiLine += item + Environment.NewLine;
            });
            if(retMultiLine.Length > 0) {
                retMultiLine = retMultiLine.Remove(retMultiLine.LastIndexOf(Environment.NewLine));
            }
            return retMultiLine;
        }

        private object[] GetRowValuesForError(string fileName) {
            List<object> values = new List<object>();
            values.Add(GameSynth.Properties.Resources.GS_BE_ModelIcon_Error);
            values.Add(Path.GetFileNameWithoutExtension(fileName));
            values.Add("N/A");
            values.Add("N/A");
            values.Add("N/A");
            values.Add("N/A");
            return values.ToArray();
        }

        /// <summary>
        /// The first two columns, the logo and the name, are centred at the top. Image cells get
        /// 3-pixel padding and all other cells get 4.
        /// </summary>
        private void SetCellStyle(DataGridViewRow row) {
            row.Cells[0].Style.Alignment = DataGridViewContentAlignment.TopCenter;
            row.Cells[1].Style.Alignment = DataGridViewContentAlignment.TopCenter;

            foreach(DataGridViewCell cell in row.Cells) {
                cell.Style.Padding = cell is DataGridViewImageCell ? new Padding(3, 3, 3, 3) : new Padding(4, 4, 4, 4);
            }
        }

        /// <summary>
        /// Does a linear scan of RowPatchData and updates the first row whose FileLocation matches.
        /// It returns false with row set to null when there is no match.
        /// </summary>
        private bool SetValuesToExistRow(string patchFilePath, object[] rowValues, out DataGridViewRow row) {
            row = null;

            foreach(KeyValuePair<DataGridViewRow, PatchData> item in m_parameters.RowPatchData) {
                if(item.Value.FileLocation.Equals(patchFilePath)) {
                    item.Key.SetValues(rowValues);
                    row = item.Key;
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Bundles what was read for one file; Patch is null for an error row. FileName is set but
        /// not read by this worker.
        /// </summary>
        private class DataGridViewRowData {

            public string FileName {
                get;
                private set;
            }

            public string FullPath {
                get;
                private set;
            }

            public GameSynth.Data.Patch Patch {
                get;
                private set;
            }

            public object[] RowValues {
                get;
                private set;
            }

            public DataGridViewRowData(string fullPath, GameSynth.Data.Patch patch, object[] rowValues) {
                FileName = Path.GetFileName(fullPath);
                FullPath = fullPath;
                Patch = patch;
                RowValues = rowValues;
            }
        }
    }

    /// <summary>
    /// The seven-argument constructor describes a single render, where BaseFileName is the whole
    /// output file name. The nine-argument one describes a numbered batch of NumberOfFiles files.
    /// </summary>
    public class RenderWavFilesParameters {

        public bool IsSingleRender {
            get;
            private set;
        }

        public string DestinationFolder {
            get;
            private set;
        }

        public string BaseFileName {
            get;
            private set;
        }

        public float Variation {
            get;
            private set;
        }

        public uint Channels {
            get;
            private set;
        }

        public uint BitDepth {
            get;
            private set;
        }

        public int NumberOfFiles {
            get;
            private set;
        }

        public int IndexStart {
            get;
            private set;
        }

        /// <summary>
        /// The worker's constructor replaces this list, and the worker adds each written path to it
        /// so the caller can read them afterwards.
        /// </summary>
        public List<string> RenderedFileNames {
            get;
            set;
        }

        public float AlternativeDuration {
            get;
            private set;
        }

        public bool IsOpenFolder {
            get;
            private set;
        }

        public RenderWavFilesParameters(string destinationFolder, string baseFileName, float variation, uint channels, uint bitDepth, float altDuration, bool openFolder) {
            IsSingleRender = true;
            DestinationFolder = destinationFolder;
            BaseFileName = baseFileName;
            Variation = variation;
            Channels = channels;
            BitDepth = bitDepth;
            AlternativeDuration = altDuration;
            IsOpenFolder = openFolder;
        }

        public RenderWavFilesParameters(string destinationFolder, string baseFileName, float variation, uint channels, uint bitDepth, int numberOfFiles, int indexStart, float altDuration, bool openFolder)
            : this(destinationFolder, baseFileName, variation, channels, bitDepth, altDuration, openFolder) {
            // Chains to the single-render constructor and then switches to batch mode. In single
            // mode NumberOfFiles and IndexStart stay 0.
            IsSingleRender = false;
            NumberOfFiles = numberOfFiles;
            IndexStart = indexStart;
        }
    }

    public class RenderWavFilesWorker : Worker {

        private RenderWavFilesParameters m_parameters;

        public RenderWavFilesWorker(RenderWavFilesParameters parameters) {
            m_parameters = parameters;
            m_parameters.RenderedFileNames = new List<string>();
        }

        /// <summary>
        /// Returns OK with a duration of 1.0 unless the patch needs attention. If Initialize(false)
        /// fails for a VoiceFX or modular patch, it returns Cancel; other patch types carry on.
        /// Only infinite patches show the dialog, and the form's Duration is copied back whatever
        /// button was pressed.
        /// </summary>
        public static DialogResult ShowDurationForm(IWin32Window owner, out float duration) {
            duration = 1.0f;
            DialogResult retVal = DialogResult.OK;

            if(!Globals.Patch.Initialize(false)) {
                if(Globals.Patch is GameSynth.Data.VoiceFXPatch || Globals.Patch is GameSynth.Data.Patches.Modular.ModularPatch) {
                    return DialogResult.Cancel;
                }
            }

            if(Globals.Patch.IsInfinite()) {
                using(WaveFileDurationSettingsForm form = new WaveFileDurationSettingsForm()) {
                    retVal = form.ShowDialog(owner);
                    duration = form.Duration;
                }
            }
            return retVal;
        }

        public static string GetFileName(string baseFileName, int index, int indexStart) {
            // For example, "Hit" with index 4 and indexStart 1 gives "Hit_005.wav". The "000"
            // format pads to three digits, and larger numbers use more digits.
            return baseFileName + "_" + (index + indexStart).ToString("000") + ".wav";
        }

        public override void Process(ProgressForm progressForm) {
            string[] reports = new string[] { "file" };

            if(m_parameters.IsSingleRender) {
                reports[0] = m_parameters.BaseFileName;
                progressForm.Update(reports, 0);
                // Only the single render passes the form, so only it gets the 1–80 step updates
                // from WriteWaveFile.
                WriteWaveFile(m_parameters.DestinationFolder + System.IO.Path.DirectorySeparatorChar + m_parameters.BaseFileName, reports, progressForm);
                progressForm.Update(reports, 100);
            } else {
                for(int i = 0; i < m_parameters.NumberOfFiles; ++i) {
                    // While suspended, i stays the same, so the loop keeps checking the flag and
                    // then renders the file it was on.
                    if(progressForm.SuspendByCancelWindow) {
                        --i;  //  ループを再実行させる
                        continue;  //  次のループに進まない
                    }

                    string fileName = GetFileName(m_parameters.BaseFileName, i, m_parameters.IndexStart);
                    reports[0] = fileName;
                    progressForm.Update(reports, (ushort)(((float)i / (float)m_parameters.NumberOfFiles) * 100.0f));
                    WriteWaveFile(m_parameters.DestinationFolder + System.IO.Path.DirectorySeparatorChar + fileName, reports);
                    progressForm.Update(reports, (ushort)(((float)(i + 1) / (float)m_parameters.NumberOfFiles) * 100.0f));
                    // Abort is checked after each file is written, so the file in progress is
                    // always finished.
                    if(progressForm.Aborted) {
                        break;
                    }
                }
            }
            Thread.Sleep(1000);
            // The Explorer "/select" argument highlights the first rendered file. Enumerable.First
            // throws when the list is empty, for example when NumberOfFiles is 0.
            if(m_parameters.IsOpenFolder) {
                string filePath = string.Empty;
                filePath += "/select,\"" + m_parameters.RenderedFileNames.First() + "\"";
                System.Diagnostics.Process.Start("EXPLORER.EXE", filePath);
            }
        }

        /// <summary>
        /// Renders Globals.Patch offline at the global sample rate, normalizes modular output,
        /// writes it at the requested bit depth and records the path. The progress steps go out
        /// only when a form is given.
        /// </summary>
        private void WriteWaveFile(string fileName, string[] reports, ProgressForm form = null) {
            AudioFile audioFile = new AudioFile();
            audioFile.SampleRate = (uint)Globals.Settings.SampleRate;
            audioFile.Channels = m_parameters.Channels;

            if(form != null) {
                form.Update(reports, 1);
            }

            // The global patch is passed by ref, so GenerateOffline can replace the global
            // reference.
            audioFile.Data = GameSynth.Data.Patch.GenerateOffline(ref Globals.Patch, audioFile.Channels, m_parameters.Variation, m_parameters.AlternativeDuration);
            // The data is interleaved, so frames equal samples divided by channels; 88200 stereo
            // samples give 44100 frames.
            audioFile.Frames = (uint)audioFile.Data.Length / audioFile.Channels;

            if(form != null) {
                form.Update(reports, 20);
            }

            if(Globals.Patch is GameSynth.Data.Patches.Modular.ModularPatch) {
                GameSynth.DSP.Converter.NormalizeIfOverOne(audioFile.Data);
            }

            if(form != null) {
                form.Update(reports, 40);
            }

            WaveFile wav = new WaveFile(audioFile.Data, audioFile.SampleRate, (ushort)audioFile.Channels, 0);
            wav.Write(fileName, (ushort)m_parameters.BitDepth);

            if(form != null) {
                form.Update(reports, 60);
            }

            m_parameters.RenderedFileNames.Add(fileName);

            if(form != null) {
                form.Update(reports, 80);
            }
        }

    }

}
