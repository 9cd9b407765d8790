/*
 * Hosts a MiddlewareExporter control in a dialog and answers its requests. OnLoad creates the
 * exporter, adds it to the panel and maps the form's accept and cancel keys to its buttons. When
 * the exporter asks for audio files, the form renders them behind a modal progress dialog and
 * returns their names. When the exporter reports a random-play change, the form raises the same
 * event with itself as sender. Closing is refused while DialogResult is Retry, and the exporter is
 * disposed with the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GameSynth.Properties;
using System.IO;
using System.Xml.Serialization;
using GameSynth.Workers;
using GameSynth.Controls.Exporter;
using GameSynth.DSP;

namespace GameSynth
{
    public partial class ExportSettingsForm : GameSynthFormBase
    {
        private MiddlewareExporter m_middlewareExporter;        

        public delegate void ExportSettingsFormEventHandler(ExportSettingsForm sender);
        public event ExportSettingsFormEventHandler ChangedPatchRandomPlayValue;

        public ExportSettingsForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The exporter and the Disposed hook exist only after the form has loaded, so the
            // dispose handler checks for null in case the form was never shown.
            this.Disposed += new EventHandler(ExportSettingsForm_Disposed);

            m_middlewareExporter = new MiddlewareExporter(this);            
            m_middlewareExporter.ChangedPatchRandomPlayValue += new MiddlewareExporter.MiddlewareExporterEventHandler(m_middlewareExporter_ChangedPatchRandomPlayValue);
            m_middlewareExporter.GetAudioFileNames += new MiddlewareExporter.MiddlewareExporterGetAudioFileNamesEventHandler(m_middlewareExporter_GetAudioFileNames);

            m_middlewareExporter.Top = 3;
            m_pnlParent.Controls.Add(m_middlewareExporter);

            // Enter and Escape trigger the exporter's own OK and Cancel buttons.
            this.AcceptButton = m_middlewareExporter.OkButton;
            this.CancelButton = m_middlewareExporter.CancelButton; 

            base.OnLoad(e);
        }       

        protected override void OnClosing(CancelEventArgs e)
        {           
            // A Retry result cancels the close, so the dialog stays open.
            if (this.DialogResult == System.Windows.Forms.DialogResult.Retry)
            {
                e.Cancel = true; 
            }
            
            base.OnClosing(e);
        }

        void ExportSettingsForm_Disposed(object sender, EventArgs e)
        {
            if (m_middlewareExporter != null)
            {
                m_middlewareExporter.Dispose();
            }
        }        

        System.Collections.Generic.List<string> m_middlewareExporter_GetAudioFileNames(MiddlewareExporter sender, float alternativeDuration, bool bTempFiles)
        {
            System.Collections.Generic.List<string> returnFileNames = new List<string>();
            using (ProgressForm frm = new ProgressForm())
            {
                // RenderedFileNames is read back from this same parameter object once the modal
                // progress dialog returns.
                RenderWavFilesParameters param = sender.GetRenderWavFilesParameters(alternativeDuration, bTempFiles);
                frm.Caption = "Rendering...";
                frm.Reports = new System.Collections.Generic.List<string>() { "File name" };                
                frm.DisplayTime = true;
                frm.WorkerObject = new RenderWavFilesWorker(param);
                frm.ShowDialog(this);
                returnFileNames = param.RenderedFileNames;
            }
           
            return returnFileNames;
        }        

        void m_middlewareExporter_ChangedPatchRandomPlayValue(MiddlewareExporter sender)
        {
            // The event is forwarded only when a listener is attached.
            if (this.ChangedPatchRandomPlayValue != null)
            {
                this.ChangedPatchRandomPlayValue(this);
            }
        }
    }
}
