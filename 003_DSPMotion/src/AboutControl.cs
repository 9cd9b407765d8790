/*
 * Fills a list with the name and version of the program's main assembly and of each assembly it
 * references, and draws a logo bitmap at a fixed offset in its own Paint handler. Clicks and
 * selection changes on the list are undone at once, so the list works as a read-only table. The
 * link label opens a web page chosen by the current UI language.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using DSP_Motion.Properties;

namespace DSP_Motion
{
	public class AboutControl : UserControl
	{
		/// <summary>
		/// Client coordinates of the logo's top-left corner; the list starts lower, at y 125, so
		/// the logo sits above it.
		/// </summary>
		private const int DSPMOTION_LOGO_X = 47;
		private const int DSPMOTION_LOGO_Y = 17;
		private Bitmap m_bmpLogo;

        private System.ComponentModel.IContainer components;
        private MOButton m_btnOk;
        private System.Windows.Forms.ListView m_listView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.LinkLabel m_linkCylerelWeb;
        private System.Windows.Forms.Label label2;

		/// <summary>
		/// Initializes a new instance of the AboutControl class.
		/// </summary>
		public AboutControl()
		{
			this.InitializeComponent();
		}


		protected override void OnLoad(EventArgs e)
		{
		    AssemblyName executingAssemblyName = Globals.Assembly.GetName();
            // Version.ToString with no argument gives all four parts, for example 1.2.0.0.
            string version = executingAssemblyName.Version.ToString();

            ListViewItem item = new ListViewItem();
            item.Text = executingAssemblyName.Name;
            item.SubItems.Add(version);
            // The list's Sorting is Ascending, so rows are ordered by assembly name, not by the
            // order they are added here.
            this.m_listView.Items.Add(item);

        	// GetReferencedAssemblies reads the references recorded in the assembly's metadata, so
        	// the versions shown are the ones it was built against.
        	foreach(AssemblyName asmName in Globals.Assembly.GetReferencedAssemblies())
            {
                item = new ListViewItem();
                item.Text = asmName.Name;
                item.SubItems.Add(asmName.Version.ToString());
                this.m_listView.Items.Add(item);
            }

            m_listView.TabStop = false;

		    // Loading the bitmap here lets Paint just draw it; a paint that comes before this line
		    // draws nothing because of the null check there.
		    this.m_bmpLogo = Resources.MO_ABOUT_DSPMOTION_LOGO;

			// Called last, so handlers of the Load event see a list that is already filled.
			base.OnLoad(e);
		}


		private void AboutControl_Paint(object sender, PaintEventArgs e)
		{

			if(this.m_bmpLogo != null)
			{

				e.Graphics.DrawImage(
					this.m_bmpLogo,
					DSPMOTION_LOGO_X,
					DSPMOTION_LOGO_Y,
					this.m_bmpLogo.Width,
					this.m_bmpLogo.Height
					);
			}
		}

        //--------------------------------------------------------------------------------

		private void m_btnOk_Click(object sender, EventArgs e)
		{
		}




		private void m_listView_Click(object sender, EventArgs e)
		{
            m_listView.FocusedItem = null;
		}

        private void m_listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_listView.FocusedItem = null;

            if (m_listView.SelectedItems.Count > 0)
            {
                // Unselecting raises SelectedIndexChanged again, but with no selected items, so
                // the handler stops after one more call.
                m_listView.SelectedItems[0].Selected = false;
            }
        }

        //----------------------------------------
        // リンクの起動
        //----------------------------------------
        private void m_linkCylerelWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CultureInfo ci = System.Globalization.CultureInfo.CurrentUICulture;
            // Ordinal compare on the two-letter ISO code: "ja" and "fr" get their own pages, and
            // every other language gets the English page.
            if (string.Equals(ci.TwoLetterISOLanguageName, "ja", StringComparison.Ordinal))
            {
                GameSynth.WebUtils.Open("http://www.vendor.example/web/jp/index.html");
            }
            else if (string.Equals(ci.TwoLetterISOLanguageName, "fr", StringComparison.Ordinal))
            {
                GameSynth.WebUtils.Open("http://www.vendor.example/web/fr/index.html");
            }
            else
            {
                GameSynth.WebUtils.Open("http://www.vendor.example/web/en/index.html");
            }
        }

#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutControl));
            this.m_listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.m_linkCylerelWeb = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btnOk = new DSP_Motion.MOButton();
            this.SuspendLayout();
            // 
            // m_listView
            // 
            this.m_listView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(44)))), ((int)(((byte)(54)))));
            this.m_listView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.m_listView.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_listView.ForeColor = System.Drawing.Color.LightGray;
            this.m_listView.FullRowSelect = true;
            this.m_listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_listView.HideSelection = false;
            this.m_listView.Location = new System.Drawing.Point(17, 125);
            this.m_listView.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.m_listView.Name = "m_listView";
            this.m_listView.Scrollable = false;
            this.m_listView.Size = new System.Drawing.Size(401, 222);
            this.m_listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_listView.TabIndex = 33;
            this.m_listView.UseCompatibleStateImageBehavior = false;
            this.m_listView.View = System.Windows.Forms.View.Details;
            this.m_listView.SelectedIndexChanged += new System.EventHandler(this.m_listView_SelectedIndexChanged);
            this.m_listView.Click += new System.EventHandler(this.m_listView_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Assembly";
            this.columnHeader1.Width = 300;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Version";
            this.columnHeader2.Width = 100;
            // 
            // m_linkCylerelWeb
            // 
            this.m_linkCylerelWeb.AutoSize = true;
            this.m_linkCylerelWeb.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_linkCylerelWeb.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_linkCylerelWeb.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.m_linkCylerelWeb.Location = new System.Drawing.Point(291, 352);
            this.m_linkCylerelWeb.Margin = new System.Windows.Forms.Padding(3, 6, 3, 21);
            this.m_linkCylerelWeb.Name = "m_linkCylerelWeb";
            this.m_linkCylerelWeb.Size = new System.Drawing.Size(127, 14);
            this.m_linkCylerelWeb.TabIndex = 35;
            this.m_linkCylerelWeb.TabStop = true;
            this.m_linkCylerelWeb.Text = "www.vendor.example";
            this.m_linkCylerelWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_linkCylerelWeb_LinkClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(159, 352);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(134, 14);
            this.label2.TabIndex = 34;
            this.label2.Text = "developed by Cylerel G.K.";
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnOk.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeDisabledImage")));
            this.m_btnOk.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeHotImage")));
            this.m_btnOk.ForeNormalImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeNormalImage")));
            this.m_btnOk.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForePressedImage")));
            this.m_btnOk.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOk.Image")));
            this.m_btnOk.Kind = DSP_Motion.MOButton.ButtonKind.OK;
            this.m_btnOk.Location = new System.Drawing.Point(321, 388);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(93, 23);
            this.m_btnOk.TabIndex = 31;
            this.m_btnOk.Text = "OK";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // AboutControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(54)))), ((int)(((byte)(64)))));
            this.Controls.Add(this.m_linkCylerelWeb);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_listView);
            this.Controls.Add(this.m_btnOk);
            this.Name = "AboutControl";
            this.Size = new System.Drawing.Size(431, 424);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AboutControl_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
#endregion
	}
}
