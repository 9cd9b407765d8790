using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DSP_SciFi
{
	/// <summary>
	/// About panel, shown inside DropShadowForm: the logo, the versions of the program and of the
	/// assemblies it references, and the maker's link.
	/// </summary>
	public class AboutControl : UserControl
	{
		private const int DSPSCIFI_LOGO_X = 47;
		private const int DSPSCIFI_LOGO_Y = 17;
		private Bitmap m_bmpLogo;

        private System.ComponentModel.IContainer components;
        private SFButton m_btnOk;
        private System.Windows.Forms.ListView m_listView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.LinkLabel m_linkCylerelWeb;
        private System.Windows.Forms.Label label2;

		public AboutControl()
		{
			this.InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
		    AssemblyName executingAssemblyName = Globals.Assembly.GetName();
            string version = executingAssemblyName.Version.ToString();

            // The list sorts ascending by name, so the program's own row lands among the
            // referenced assemblies instead of staying on top.
            ListViewItem item = new ListViewItem();
            item.Text = executingAssemblyName.Name;
            item.SubItems.Add(version);
            this.m_listView.Items.Add(item);

        	foreach(AssemblyName asmName in Globals.Assembly.GetReferencedAssemblies())
            {
                item = new ListViewItem();
                item.Text = asmName.Name;
                item.SubItems.Add(asmName.Version.ToString());
                this.m_listView.Items.Add(item);
            }

            m_listView.TabStop = false;

		    // GetObject returns null when the resource is missing, and Paint then skips the logo.
		    this.m_bmpLogo = (Bitmap)DSPSciFi.Properties.Resources.ResourceManager.GetObject("SF_ABOUT_DSPSCIFI_LOGO");

			// Called last so that handlers of the Load event see the list filled and the logo
			// loaded.
			base.OnLoad(e);
		}

		private void AboutControl_Paint(object sender, PaintEventArgs e)
		{
			if(this.m_bmpLogo != null)
			{
				// Drawn at its pixel size at a fixed spot above the list, which starts at y 125.
				e.Graphics.DrawImage(
					this.m_bmpLogo,
					DSPSCIFI_LOGO_X,
					DSPSCIFI_LOGO_Y,
					this.m_bmpLogo.Width,
					this.m_bmpLogo.Height
					);
			}
		}

		/// <summary>
		/// Parent must be the hosting Form itself, or the cast throws.
		/// </summary>
		private void m_btnOk_Click(object sender, EventArgs e)
		{
			((Form)this.Parent).DialogResult = DialogResult.OK;
			((Form)this.Parent).Close();
		}

		/// <summary>
		/// The list is display-only; focus and selection are cleared so no row stays highlighted.
		/// </summary>
		private void m_listView_Click(object sender, EventArgs e)
		{
            m_listView.FocusedItem = null;
		}

        private void m_listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_listView.FocusedItem = null;

            // Clearing Selected raises this event again with nothing selected, so this guard is
            // what ends that second call.
            if (m_listView.SelectedItems.Count > 0)
            {
                m_listView.SelectedItems[0].Selected = false;
            }
        }

        private void m_linkCylerelWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Globals.MainForm.CylerelLogo();
        }

#region Component Designer generated code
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

		private void InitializeComponent()
		{
            this.m_listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.m_linkCylerelWeb = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btnOk = new SFButton();
            this.SuspendLayout();
            // 
            // m_listView
            // 
            this.m_listView.BackColor = System.Drawing.Color.White;
            this.m_listView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.m_listView.ForeColor = SFColors.NormalText;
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
            this.m_linkCylerelWeb.LinkColor = SFColors.Orange;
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
            this.label2.ForeColor = SFColors.NormalText;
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
            this.m_btnOk.Kind = SFButton.ButtonKind.OK;
            this.m_btnOk.Location = new System.Drawing.Point(325, 372);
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
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_linkCylerelWeb);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_listView);
            this.Controls.Add(this.m_btnOk);
            this.Name = "AboutControl";
            this.Size = new System.Drawing.Size(435, 402);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AboutControl_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
#endregion
	}
}
