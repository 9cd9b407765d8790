using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Export.DSPSeriesExporter
{
    /// <summary>
    /// Dialog that edits the strings of a list-type DSP parameter, one string per line.
    /// </summary>
    public class StringsForm : Form
    {
        private TextBox m_txtStrings;
        private Button m_btnOk;

        public StringsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The non-empty lines of the text box.
        /// </summary>
        public List<string> Strings
        {
            get
            {
                // Each line is trimmed and blank lines are dropped, so a set followed by a get can
                // differ: " a ", "", "b" reads back as "a", "b".
                return m_txtStrings.Lines.Select(s => s.Trim()).Where(s => s != "").ToList();
            }
            set
            {
                m_txtStrings.Lines = value.ToArray();
            }
        }

        private void InitializeComponent()
        {
            this.m_txtStrings = new TextBox();
            this.m_btnOk = new Button();
            this.SuspendLayout();
            // 
            // m_txtStrings
            // 
            this.m_txtStrings.Multiline = true;
            this.m_txtStrings.ScrollBars = ScrollBars.Vertical;
            this.m_txtStrings.AcceptsReturn = true;
            this.m_txtStrings.Location = new System.Drawing.Point(12, 12);
            this.m_txtStrings.Size = new System.Drawing.Size(260, 200);
            this.m_txtStrings.Name = "m_txtStrings";
            this.m_txtStrings.TabIndex = 0;
            // 
            // m_btnOk
            // 
            this.m_btnOk.DialogResult = DialogResult.OK;
            this.m_btnOk.Location = new System.Drawing.Point(197, 222);
            this.m_btnOk.Size = new System.Drawing.Size(75, 23);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.TabIndex = 1;
            this.m_btnOk.Text = "OK";
            // 
            // StringsForm
            // 
            this.ClientSize = new System.Drawing.Size(284, 257);
            this.Controls.Add(this.m_txtStrings);
            this.Controls.Add(this.m_btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "StringsForm";
            this.Text = "Strings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
