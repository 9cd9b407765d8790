using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using GameSynth.Controls;

namespace GameSynth
{
    /// <summary>
    /// The online patch repository: lists the patches offered by the server and loads the chosen
    /// one into the main window through MainForm.LoadPatchFromRepository. The patch is downloaded
    /// into a temporary file first. MainForm only opens this window when a connection exists.
    /// </summary>
    public class RepositoryForm : GameSynthFormBase
    {
        private const string REPOSITORY_URL = "http://www.vendor.example/GameSynth/Repository/Repository.xml";
        private const int SERVER_TIMEOUT_MS = 10000;

        private IContainer components = null;
        private ListView m_lvPatches;
        private Label m_lblStatus;
        private GameSynthButton m_btnLoad;
        private GameSynthButton m_btnClose;

        public RepositoryForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FillPatchList();
        }

        /// <summary>
        /// The index lists one Patch element per patch, with its name, model, author and url.
        /// </summary>
        private void FillPatchList()
        {
            m_lvPatches.Items.Clear();
            try
            {
                XDocument doc = XDocument.Parse(WebUtils.DownloadString(REPOSITORY_URL, SERVER_TIMEOUT_MS));
                foreach (XElement patch in doc.Root.Elements("Patch"))
                {
                    ListViewItem item = new ListViewItem(AttributeValue(patch, "name"));
                    item.SubItems.Add(AttributeValue(patch, "model"));
                    item.SubItems.Add(AttributeValue(patch, "author"));
                    item.Tag = AttributeValue(patch, "url");
                    m_lvPatches.Items.Add(item);
                }
                m_lblStatus.Text = m_lvPatches.Items.Count.ToString() + " patches";
            }
            catch (Exception)
            {
                m_lblStatus.Text = "The repository could not be reached.";
            }
            m_btnLoad.Enabled = false;
        }

        private static string AttributeValue(XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            return (attribute != null) ? attribute.Value : string.Empty;
        }

        private void LoadSelectedPatch()
        {
            if (m_lvPatches.SelectedItems.Count == 0)
                return;

            string url = (string)m_lvPatches.SelectedItems[0].Tag;
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".gspatch");
            try
            {
                File.WriteAllBytes(path, WebUtils.DownloadData(url, SERVER_TIMEOUT_MS));
            }
            catch (Exception)
            {
                GameSynthMessageBox.Show(this, "The patch could not be downloaded.", "Unable to load the patch", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                return;
            }

            Globals.MainForm.LoadPatchFromRepository(path);
        }

        private void m_lvPatches_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_btnLoad.Enabled = (m_lvPatches.SelectedItems.Count != 0);
        }

        private void m_lvPatches_DoubleClick(object sender, EventArgs e)
        {
            LoadSelectedPatch();
        }

        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            LoadSelectedPatch();
        }

        private void m_btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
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
            this.m_lvPatches = new ListView();
            this.m_lblStatus = new Label();
            this.m_btnLoad = new GameSynthButton();
            this.m_btnClose = new GameSynthButton();
            this.SuspendLayout();
            // 
            // m_lvPatches
            // 
            this.m_lvPatches.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_lvPatches.BackColor = Color.FromArgb(38, 38, 44);
            this.m_lvPatches.BorderStyle = BorderStyle.None;
            this.m_lvPatches.Columns.Add("Name", 220);
            this.m_lvPatches.Columns.Add("Model", 100);
            this.m_lvPatches.Columns.Add("Author", 140);
            this.m_lvPatches.ForeColor = Color.White;
            this.m_lvPatches.FullRowSelect = true;
            this.m_lvPatches.HideSelection = false;
            this.m_lvPatches.Location = new Point(9, 33);
            this.m_lvPatches.MultiSelect = false;
            this.m_lvPatches.Name = "m_lvPatches";
            this.m_lvPatches.Size = new Size(482, 300);
            this.m_lvPatches.TabIndex = 0;
            this.m_lvPatches.View = View.Details;
            this.m_lvPatches.SelectedIndexChanged += new EventHandler(this.m_lvPatches_SelectedIndexChanged);
            this.m_lvPatches.DoubleClick += new EventHandler(this.m_lvPatches_DoubleClick);
            // 
            // m_lblStatus
            // 
            this.m_lblStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_lblStatus.Location = new Point(9, 339);
            this.m_lblStatus.Name = "m_lblStatus";
            this.m_lblStatus.Size = new Size(300, 19);
            this.m_lblStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_btnLoad
            // 
            this.m_btnLoad.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_btnLoad.Kind = GameSynthButton.ButtonKind.Open;
            this.m_btnLoad.Location = new Point(355, 339);
            this.m_btnLoad.Name = "m_btnLoad";
            this.m_btnLoad.Size = new Size(65, 19);
            this.m_btnLoad.TabIndex = 1;
            this.m_btnLoad.UseVisualStyleBackColor = true;
            this.m_btnLoad.Click += new EventHandler(this.m_btnLoad_Click);
            // 
            // m_btnClose
            // 
            this.m_btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_btnClose.Kind = GameSynthButton.ButtonKind.Close;
            this.m_btnClose.Location = new Point(426, 339);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new Size(65, 19);
            this.m_btnClose.TabIndex = 2;
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new EventHandler(this.m_btnClose_Click);
            // 
            // RepositoryForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Caption = "Patch repository";
            this.ClientSize = new Size(500, 364);
            this.Controls.Add(this.m_lvPatches);
            this.Controls.Add(this.m_lblStatus);
            this.Controls.Add(this.m_btnLoad);
            this.Controls.Add(this.m_btnClose);
            this.DrawSpecialIcon = false;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RepositoryForm";
            this.Padding = new Padding(6, 27, 6, 3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Patch repository";
            this.ResumeLayout(false);
        }
    }
}
