using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GameSynth.Controls;

namespace GameSynth
{
    /// <summary>
    /// The about box: product name, version and copyright of the running program, and a link to
    /// the web site.
    /// </summary>
    public class AboutForm : GameSynthFormBase
    {
        private IContainer components = null;
        private Label m_lblProduct;
        private Label m_lblVersion;
        private Label m_lblCopyright;
        private LinkLabel m_lnkWebSite;
        private GameSynthButton m_btnOk;

        public AboutForm()
        {
            InitializeComponent();

            Assembly assembly = Assembly.GetExecutingAssembly();
            m_lblProduct.Text = Application.ProductName;
            m_lblVersion.Text = "Version " + Application.ProductVersion;
            object[] copyrights = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            m_lblCopyright.Text = (copyrights.Length > 0) ? ((AssemblyCopyrightAttribute)copyrights[0]).Copyright : string.Empty;
        }

        private void m_lnkWebSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Any failure to open the web site is swallowed, so clicking the link never throws out
            // of the dialog.
            try
            {
                WebUtils.Open("http://www.vendor.example");
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_lblProduct = new Label();
            this.m_lblVersion = new Label();
            this.m_lblCopyright = new Label();
            this.m_lnkWebSite = new LinkLabel();
            this.m_btnOk = new GameSynthButton();
            this.SuspendLayout();
            // 
            // m_lblProduct
            // 
            this.m_lblProduct.Font = new Font("Calibri", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.m_lblProduct.Location = new Point(9, 33);
            this.m_lblProduct.Name = "m_lblProduct";
            this.m_lblProduct.Size = new Size(282, 26);
            // 
            // m_lblVersion
            // 
            this.m_lblVersion.Location = new Point(9, 63);
            this.m_lblVersion.Name = "m_lblVersion";
            this.m_lblVersion.Size = new Size(282, 20);
            // 
            // m_lblCopyright
            // 
            this.m_lblCopyright.Location = new Point(9, 85);
            this.m_lblCopyright.Name = "m_lblCopyright";
            this.m_lblCopyright.Size = new Size(282, 20);
            // 
            // m_lnkWebSite
            // 
            this.m_lnkWebSite.LinkColor = Color.FromArgb(152, 200, 255);
            this.m_lnkWebSite.Location = new Point(9, 107);
            this.m_lnkWebSite.Name = "m_lnkWebSite";
            this.m_lnkWebSite.Size = new Size(282, 20);
            this.m_lnkWebSite.TabIndex = 1;
            this.m_lnkWebSite.TabStop = true;
            this.m_lnkWebSite.Text = "www.vendor.example";
            this.m_lnkWebSite.LinkClicked += new LinkLabelLinkClickedEventHandler(this.m_lnkWebSite_LinkClicked);
            // 
            // m_btnOk
            // 
            this.m_btnOk.DialogResult = DialogResult.OK;
            this.m_btnOk.FocusedRectangleColor = Color.White;
            this.m_btnOk.FocusedRectanglePadding = new Padding(3, 3, 7, 7);
            this.m_btnOk.Kind = GameSynthButton.ButtonKind.Ok;
            this.m_btnOk.Location = new Point(226, 135);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new Size(65, 19);
            this.m_btnOk.TabIndex = 0;
            this.m_btnOk.UseVisualStyleBackColor = true;
            // 
            // AboutForm
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.m_btnOk;
            this.Caption = "About";
            this.ClientSize = new Size(300, 163);
            this.Controls.Add(this.m_lblProduct);
            this.Controls.Add(this.m_lblVersion);
            this.Controls.Add(this.m_lblCopyright);
            this.Controls.Add(this.m_lnkWebSite);
            this.Controls.Add(this.m_btnOk);
            this.DrawSpecialIcon = false;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.Padding = new Padding(6, 27, 6, 3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
        }
    }
}
