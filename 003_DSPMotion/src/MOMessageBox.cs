using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Motion
{
    /// <summary>
    /// A message with its buttons, hosted in a DropShadowForm. The buttons close that form with
    /// the result its callers test: OK gives OK (Yes when a Cancel is offered), Cancel gives
    /// Cancel, Retry gives Retry and Exit gives No.
    /// </summary>
    public class MOMessageBox : UserControl
    {
        public enum ConfirmWindowButtons
        {
            OK,
            OKCancel,
            RetryExit
        }

        private Label m_lblMessage;
        private MOButton m_btnFirst;
        private MOButton m_btnSecond;

        public MOMessageBox(string message, ConfirmWindowButtons buttons)
        {
            InitializeComponent();

            m_lblMessage.Text = message;

            switch (buttons)
            {
                case ConfirmWindowButtons.OK:
                    m_btnFirst.Visible = false;
                    m_btnSecond.Text = "OK";
                    m_btnSecond.Kind = MOButton.ButtonKind.OK;
                    m_btnSecond.Tag = DialogResult.OK;
                    break;
                case ConfirmWindowButtons.OKCancel:
                    m_btnFirst.Text = "OK";
                    m_btnFirst.Kind = MOButton.ButtonKind.OK;
                    m_btnFirst.Tag = DialogResult.Yes;
                    m_btnSecond.Text = "Cancel";
                    m_btnSecond.Kind = MOButton.ButtonKind.Cancel;
                    m_btnSecond.Tag = DialogResult.Cancel;
                    break;
                case ConfirmWindowButtons.RetryExit:
                    m_btnFirst.Text = "Retry";
                    m_btnFirst.Kind = MOButton.ButtonKind.OK;
                    m_btnFirst.Tag = DialogResult.Retry;
                    m_btnSecond.Text = "Exit";
                    m_btnSecond.Kind = MOButton.ButtonKind.Cancel;
                    m_btnSecond.Tag = DialogResult.No;
                    break;
            }
        }

        private void m_btn_Click(object sender, EventArgs e)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = (DialogResult)((Control)sender).Tag;
                form.Close();
            }
        }

        private void InitializeComponent()
        {
            this.m_lblMessage = new System.Windows.Forms.Label();
            this.m_btnFirst = new MOButton();
            this.m_btnSecond = new MOButton();
            this.SuspendLayout();
            // 
            // m_lblMessage
            // 
            this.m_lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblMessage.Font = FontManager.MessageBox;
            this.m_lblMessage.ForeColor = MOColors.NormalText;
            this.m_lblMessage.Location = new System.Drawing.Point(10, 10);
            this.m_lblMessage.Name = "m_lblMessage";
            this.m_lblMessage.Size = new System.Drawing.Size(280, 52);
            this.m_lblMessage.TabIndex = 0;
            this.m_lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_btnFirst
            // 
            this.m_btnFirst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnFirst.Location = new System.Drawing.Point(98, 70);
            this.m_btnFirst.Name = "m_btnFirst";
            this.m_btnFirst.Size = new System.Drawing.Size(93, 23);
            this.m_btnFirst.TabIndex = 1;
            this.m_btnFirst.Click += new System.EventHandler(this.m_btn_Click);
            // 
            // m_btnSecond
            // 
            this.m_btnSecond.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSecond.Location = new System.Drawing.Point(197, 70);
            this.m_btnSecond.Name = "m_btnSecond";
            this.m_btnSecond.Size = new System.Drawing.Size(93, 23);
            this.m_btnSecond.TabIndex = 2;
            this.m_btnSecond.Click += new System.EventHandler(this.m_btn_Click);
            // 
            // MOMessageBox
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_btnSecond);
            this.Controls.Add(this.m_btnFirst);
            this.Controls.Add(this.m_lblMessage);
            this.Name = "MOMessageBox";
            this.Size = new System.Drawing.Size(300, 100);
            this.ResumeLayout(false);
        }
    }
}
