/*
 * Renders a batch of numbered WAV files on a BackgroundWorker while showing a gradient progress
 * bar and a percentage label. Load creates the bar, positions the labels and posts the worker's
 * start. DoWork renders each file, first with the current parameters and later with randomized
 * ones, restoring them after each render. The worker writes the two percentage fields and marshals
 * PercentMethod onto the UI thread to display them. When the work ends, the completion handler
 * closes the parent DropShadowForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth;
using System.IO;
using System.Drawing.Drawing2D;

namespace DSP_Motion
{
    public partial class ProgressControl : UserControl
    {
        /// <summary>
        /// Path must contain a '.', since DoWork cuts the name at the last one. A NumFiles of 0
        /// skips rendering and goes straight to 100%.
        /// </summary>
        public class RenderingParams
        {
            public uint    NumFiles                  = 0;
            public string  Path                      = "";
        }

        public delegate void PercentUpdate();

        private ushort                     m_textPercentage;
        private ushort                     m_percentage;
        private bool                       m_bAborted;
        private RenderingParams            m_parameters;
        private MOProgressBar              m_progressBar;
        public PercentUpdate               percentDelegate;

        #region Event_Methods
        public bool Aborted
        {
            get
            {
                return m_bAborted;
            }
            set
            {
                m_bAborted = value;
            }
        }

        public ushort Percentage
        {
            get
            {
                return m_percentage;
            }
            set
            {
                m_percentage = value;
            }
        }

        public RenderingParams Params
        {
            get
            {
                return m_parameters;
            }
            set
            {
                m_parameters = value;
            }
        }
        #endregion

        public ProgressControl()
        {
            InitializeComponent();

            // This static switch turns off cross-thread checks for every control in the process,
            // not just this one.
            Control.CheckForIllegalCrossThreadCalls = false;
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_bAborted = false;
            percentDelegate = new PercentUpdate(PercentMethod);
        }

        private void ProgressControl_Load(object sender, EventArgs e)
        {
            m_progressBar = new MOProgressBar();
            m_progressBar.BarColor1 = Color.DarkOrange;
            m_progressBar.BarColor2 = Color.Orange;
            m_progressBar.BackColor = Color.FromArgb(37, 39, 47);
            m_progressBar.Dock      = DockStyle.None;
            m_progressBar.Location  = new Point(10, 40);
            m_progressBar.Minimum   = 0;
            m_progressBar.Maximum   = 100;
            m_progressBar.Name      = "m_progressBar";
            m_progressBar.Size      = new Size(350, 16);
            m_progressBar.Style     = MOProgressBar.BarStyle.Gradient;
            m_progressBar.TabIndex  = 1;
            m_progressBar.Value     = 0;
            this.Controls.Add(m_progressBar);

            m_lblRendering.Top += 14;
            m_lblRendering.Text = TextManager.Get(MOText.RENDER_RENDERING);

            // This places the label at x = 360 + 10 = 370, level with the bar; the shifts below
            // then move both the bar and the label down to a top of 50.
            m_lblPercentage.Location = new Point(m_progressBar.Right + 10, m_progressBar.Top);

            m_lblRendering.Top += 10;
            m_progressBar.Top += 10;
            m_lblPercentage.Top += 10;
            // Started from Load, so Params must be assigned before the control is shown. Mono raises
            // Load while it is still creating the handle, before the control knows its thread, and
            // an Invoke from the worker would then run PercentMethod, and the window's redraw, on the
            // worker. Posting the start lets the handle creation finish first.
            BeginInvoke(new MethodInvoker(m_backgroundWorker.RunWorkerAsync));
        }

        private void m_backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            for (uint n = 0; n < m_parameters.NumFiles; n++)
            {
                // The text shows the share done before this file and the bar shows it after: with
                // 4 files, n = 0 gives 0 and 25, and n = 3 gives 75 and 100.
                m_textPercentage  = (ushort)(100.0f * n / m_parameters.NumFiles);
                m_percentage      = (ushort)(100.0f * (n + 1) / m_parameters.NumFiles);

                // This calls the handler directly, not through ReportProgress, so the UI update
                // happens through its Invoke.
                m_backgroundWorker_ProgressChanged(this, new ProgressChangedEventArgs(m_percentage, null));
	
                Globals.MainForm.BackupParameterValues();
                if (n != 0)
                { 
                    // The first file keeps the current parameters; later ones randomize from the
                    // backup, so each draw starts from the same saved values.
                    Globals.MainForm.AssignRandomValues();
                 }
                string path = m_parameters.Path;
                path = path.Remove(path.LastIndexOf("."));
                // "take.wav" with n = 0 becomes "take 01.wav"; D2 pads to two digits, so file 100
                // gets three.
                path += " " + ((int)(n + 1)).ToString("D2") + ".wav";
                try
                {
                    // A failed render is ignored and the loop goes on, so parameters are still
                    // restored.
                    Globals.MainForm.RenderFile(path, Globals.MainForm.GetDSPPatch());
                }
                catch
                {
                }
                Globals.MainForm.RestoreParameterValues();
                // Abort is checked only after the restore, so stopping leaves the saved parameters
                // in place.
                if (m_bAborted)
                    return;
            }

            m_textPercentage  = 100;
            m_percentage      = 100;
            m_backgroundWorker_ProgressChanged(this, new ProgressChangedEventArgs(m_percentage, null));

            // This keeps the 100% display visible for a second before the completion handler
            // closes the form.
            System.Threading.Thread.Sleep(1000);
        }

        private void m_backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Invoke blocks the worker until the UI thread has updated; failures such as a
                // handle that is already gone are swallowed.
                this.Invoke(percentDelegate);
            }
            catch
            {
            }
        }

        private void m_backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((DropShadowForm)this.Parent).Close();
        }

        public void PercentMethod()
        {
            // The label shows the before-file figure while the bar shows the after-file one;
            // Refresh repaints the label at once.
            m_lblPercentage.Text = m_textPercentage.ToString() + " %";
            m_lblPercentage.Refresh();
            m_progressBar.Value  = m_percentage;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // DoWork never reads CancellationPending; only the flag stops it, after the current
            // file finishes.
            m_backgroundWorker.CancelAsync();
            m_bAborted = true;
            ((DropShadowForm)this.Parent).Close();
        }
    }
}
