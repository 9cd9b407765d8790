// Stands in for Microsoft.WindowsAPICodePack.Dialogs (CommonOpenFileDialog, CommonFileDialogResult)
// on top of the WinForms dialogs: a folder picker shows a FolderBrowserDialog, a file picker an
// OpenFileDialog.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public string DefaultDirectory { get; set; }
        public bool IsFolderPicker { get; set; }
        public bool EnsureReadOnly { get; set; }
        /// <summary>
        /// Ignored here; in the Code Pack it lets the dialog return items outside the file system.
        /// </summary>
        public bool AllowNonFileSystemItems { get; set; }
        public bool Multiselect { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            // The initial directory is tried first, then the default one, as the Code Pack does.
            string startFolder = !string.IsNullOrEmpty(InitialDirectory) && System.IO.Directory.Exists(InitialDirectory) ? InitialDirectory : DefaultDirectory;
            if (IsFolderPicker)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    dialog.Description = Title;
                    if (!string.IsNullOrEmpty(startFolder))
                        dialog.SelectedPath = startFolder;
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    FileName = dialog.SelectedPath;
                    return CommonFileDialogResult.Ok;
                }
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = Title;
                dialog.Multiselect = Multiselect;
                dialog.ReadOnlyChecked = EnsureReadOnly;
                if (!string.IsNullOrEmpty(startFolder))
                    dialog.InitialDirectory = startFolder;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;
                FileName = dialog.FileName;
                return CommonFileDialogResult.Ok;
            }
        }

        public void Dispose()
        {
        }
    }
}
