#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;

#endregion

namespace GameSynth.Controls.Launcher
{
    /// <summary>
    /// Start page shown by the launcher form: new project, browse for a project, the list of
    /// recent projects, and the version news (latest version, highlights and banner) fetched from
    /// the server at start-up. Without a connection the news panels show their error view.
    /// </summary>
    public class LauncherPanel : UserControl
    {
        #region Delegates and Events

        public delegate void LauncherPanelEventHandler(LauncherPanel sender);
        public delegate void LauncherPanelItemOpenRecentProjectEventHandler(LauncherPanel sender, string selectedProjectPath);

        public event LauncherPanelEventHandler BrowseProject;
        public event LauncherPanelEventHandler CreateNewProject;
        public event LauncherPanelItemOpenRecentProjectEventHandler OpenRecentProject;

        #endregion

        #region Const definition

        /// <summary>
        /// Caps both the list and the registry slots, RecentProject0 to RecentProject9.
        /// </summary>
        private const int MAX_RECENT_PROJECTS = 10;
        private const string LAUNCHER_KEY = @"SOFTWARE\Cylerel\GameSynth\Launcher";
        private const string RECENT_PROJECT_VALUE = "RecentProject";
        private const string VERSION_INFORMATION_URL = "http://www.vendor.example/GameSynth/VersionInformation.xml";
        /// <summary>
        /// Applies to each download, so version data and banner together can take up to twice this.
        /// </summary>
        private const int SERVER_TIMEOUT_MS = 5000;
        private const string STR_NO_VERSION_INFORMATION = "The latest version information could not be retrieved.";

        private static readonly Color COLOR_ITEM_BACK = Color.FromArgb(38, 38, 44);
        private static readonly Color COLOR_ITEM_SELECTED = Color.FromArgb(73, 77, 80);

        #endregion

        #region Static Fields

        // Recent projects, most recent first. Filled by LoadLauncherSettings and kept across the
        // launcher's lifetime so that MainForm can update it after each load or save.
        private static List<string> s_recentProjects = new List<string>();

        // Version news fetched by GetVersionInfomationDataAndBanner. s_latestVersion stays null
        // when the server could not be reached or its answer could not be read.
        private static Version s_latestVersion = null;
        private static List<string> s_highlights = new List<string>();
        private static Image s_banner = null;
        private static string s_bannerLink = string.Empty;

        #endregion

        #region Fields

        private IContainer components = null;
        private GameSynthButton m_btnNew;
        private GameSynthButton m_btnBrowse;
        private GameSynthButton m_btnOpen;
        private GameSynthButton m_btnClose;
        private Label m_lblRecentProjects;
        private LauncherCustomPanel m_pnlRecentProjects;
        private VersionInfomationPanel m_pnlVersionInformation;
        private VersionHighlightsPanel m_pnlVersionHighlights;
        private BannerPanel m_pnlBanner;
        private Label m_selectedItem = null;

        #endregion

        #region Properties

        /// <summary>
        /// The button the launcher form associates with Escape.
        /// </summary>
        public IButtonControl CloseButton { get { return m_btnClose; } }


        #endregion

        #region Initialization

        /// <summary>
        /// The constructor only reads the static fields, so LoadLauncherSettings and
        /// GetVersionInfomationDataAndBanner must run before the panel is built.
        /// </summary>
        public LauncherPanel() : base()
        {
            this.InitializeComponent();
            this.FillRecentProjectsList();
            this.SetupVersionInformation();
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Reads the recent projects from the registry. Missing entries are skipped.
        /// </summary>
        public static void LoadLauncherSettings()
        {
            // Replaced, not cleared. Without the key the list stays empty.
            s_recentProjects = new List<string>();
            RegistryKey key = Registry.CurrentUser.OpenSubKey(LAUNCHER_KEY);
            if (key != null)
            {
                for (int i = 0; i < MAX_RECENT_PROJECTS; i++)
                {
                    // Values that are not strings read as null and are skipped. Gaps close up, so
                    // slots 0 and 2 become entries 0 and 1.
                    string path = key.GetValue(RECENT_PROJECT_VALUE + i.ToString()) as string;
                    if (!String.IsNullOrEmpty(path) && !s_recentProjects.Contains(path))
                    {
                        s_recentProjects.Add(path);
                    }
                }
                key.Close();
            }
        }

        /// <summary>
        /// Writes the recent projects to the registry, replacing the previous list.
        /// </summary>
        public static void SaveLauncherSettings()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(LAUNCHER_KEY);
            if (key != null)
            {
                for (int i = 0; i < MAX_RECENT_PROJECTS; i++)
                {
                    // Slots past the list are deleted so a shorter list leaves no old entries
                    // behind. DeleteValue throws on a missing value, hence the check first.
                    if (i < s_recentProjects.Count)
                    {
                        key.SetValue(RECENT_PROJECT_VALUE + i.ToString(), s_recentProjects[i]);
                    }
                    else if (key.GetValue(RECENT_PROJECT_VALUE + i.ToString()) != null)
                    {
                        key.DeleteValue(RECENT_PROJECT_VALUE + i.ToString());
                    }
                }
                key.Close();
            }
        }

        /// <summary>
        /// Puts the project at the top of the recent list; the oldest entry drops out once the
        /// list is full.
        /// </summary>
        public static void UpdateRecentProjectsList(string projectPath)
        {
            if (String.IsNullOrEmpty(projectPath))
                return;

            // Case is ignored, so a path appears only once. For example, [A, B, C] updated with b
            // becomes [b, A, C].
            s_recentProjects.RemoveAll(p => String.Equals(p, projectPath, StringComparison.OrdinalIgnoreCase));
            s_recentProjects.Insert(0, projectPath);
            if (s_recentProjects.Count > MAX_RECENT_PROJECTS)
            {
                // With ten entries, inserting an eleventh drops the last and oldest entry.
                s_recentProjects.RemoveRange(MAX_RECENT_PROJECTS, s_recentProjects.Count - MAX_RECENT_PROJECTS);
            }
        }

        /// <summary>
        /// Takes a project out of the recent list, e.g. after it could not be opened.
        /// </summary>
        public static void RemoveProjectFromRecentProjectList(string projectPath)
        {
            if (String.IsNullOrEmpty(projectPath))
                return;

            s_recentProjects.RemoveAll(p => String.Equals(p, projectPath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Fetches the latest version, its highlights and the banner from the server. Any
        /// failure (no connection, no answer, unreadable data) leaves the news empty, and the
        /// panel then shows its error view.
        /// </summary>
        public static void GetVersionInfomationDataAndBanner()
        {
            // Reset first so a failed fetch never shows news from an earlier call.
            s_latestVersion = null;
            s_highlights = new List<string>();
            s_banner = null;
            s_bannerLink = string.Empty;

            try
            {
                // Offline: everything stays reset and the panels show their error view.
                if (!WebUtils.IsConnectedToInternet())
                    return;

                XDocument doc = XDocument.Parse(WebUtils.DownloadString(VERSION_INFORMATION_URL, SERVER_TIMEOUT_MS));
                XElement root = doc.Root;

                // A missing Version element or an unparsable version string throws, and the catch
                // below handles it.
                Version latestVersion = new Version(root.Element("Version").Value.Trim());
                List<string> highlights = new List<string>();
                XElement highlightsElement = root.Element("Highlights");
                if (highlightsElement != null)
                {
                    foreach (XElement item in highlightsElement.Elements("Item"))
                    {
                        highlights.Add(item.Value.Trim());
                    }
                }

                XElement bannerElement = root.Element("Banner");
                if (bannerElement != null && bannerElement.Attribute("url") != null)
                {
                    using (Stream stream = new MemoryStream(WebUtils.DownloadData(bannerElement.Attribute("url").Value, SERVER_TIMEOUT_MS)))
                    {
                        // Image.FromStream needs its stream for the image's whole life. Copying
                        // into a Bitmap lets the stream be disposed here.
                        s_banner = new Bitmap(Image.FromStream(stream));
                    }
                    // The link is optional and stays empty without the attribute.
                    s_bannerLink = (bannerElement.Attribute("link") != null) ? bannerElement.Attribute("link").Value : string.Empty;
                }

                // Set only after everything was read, so a failure part way leaves no partial
                // highlights or version.
                s_highlights = highlights;
                s_latestVersion = latestVersion;
            }
            catch (Exception)
            {
                // s_latestVersion is null, so SetupVersionInformation shows the error view in all
                // three panels, whatever banner was loaded.
                s_latestVersion = null;
                s_highlights = new List<string>();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// One label per recent project, showing the file name; the full path is the tooltip.
        /// A click selects the item, a double click opens it.
        /// </summary>
        private void FillRecentProjectsList()
        {
            // Rebuilding drops the selection, so Open stays disabled until an item is clicked.
            m_pnlRecentProjects.Controls.Clear();
            m_selectedItem = null;
            m_btnOpen.Enabled = false;

            // Owned by components, so Dispose frees it with the panel.
            ToolTip toolTip = new ToolTip(this.components);
            int y = 0;
            foreach (string path in s_recentProjects)
            {
                Label item = new Label();
                item.AutoSize = false;
                item.Location = new Point(0, y);
                // Narrower than the panel so an item never lies under the scroll bar.
                item.Size = new Size(m_pnlRecentProjects.ClientSize.Width - FakeScrollBarPanel.SCROLL_BAR_SIZE, 22);
                item.TextAlign = ContentAlignment.MiddleLeft;
                item.BackColor = COLOR_ITEM_BACK;
                // Paths missing on disk stay in the list, greyed, and can still be selected.
                item.ForeColor = File.Exists(path) ? this.ForeColor : Color.Gray;
                item.Text = Path.GetFileNameWithoutExtension(path);
                // Tag holds the full path that RaiseOpenRecentProject passes on; the text shows
                // only the name.
                item.Tag = path;
                item.Cursor = Cursors.Hand;
                item.Click += new EventHandler(item_Click);
                item.DoubleClick += new EventHandler(item_DoubleClick);
                toolTip.SetToolTip(item, path);
                m_pnlRecentProjects.Controls.Add(item);
                // Items are stacked by their 22 px height: the third item starts at y = 44.
                y += item.Height;
            }
        }

        /// <summary>
        /// Shows the news fetched at start-up, or the error view of each news panel when there
        /// is none.
        /// </summary>
        private void SetupVersionInformation()
        {
            // The banner is only shown with a version. Without one, all three panels show errors,
            // even if a banner was loaded.
            if (s_latestVersion != null)
            {
                m_pnlVersionInformation.SetVersionStrings(s_latestVersion);
                m_pnlVersionHighlights.SetupText(s_latestVersion, s_highlights);
                if (s_banner != null)
                {
                    m_pnlBanner.SetBanner(s_banner, s_bannerLink);
                }
                else
                {
                    m_pnlBanner.SetErrorMode();
                }
            }
            else
            {
                m_pnlVersionInformation.SetErrorMode();
                m_pnlVersionHighlights.SetErrorMode(GameSynth.Properties.Resources.WEMB_Warning, STR_NO_VERSION_INFORMATION);
                m_pnlBanner.SetErrorMode();
            }
        }

        private void SelectItem(Label item)
        {
            if (m_selectedItem != null)
            {
                m_selectedItem.BackColor = COLOR_ITEM_BACK;
            }
            m_selectedItem = item;
            if (m_selectedItem != null)
            {
                m_selectedItem.BackColor = COLOR_ITEM_SELECTED;
            }
            // The Open button is enabled only while an item is selected; SelectItem(null) disables
            // it.
            m_btnOpen.Enabled = (m_selectedItem != null);
        }

        private void RaiseOpenRecentProject()
        {
            if (m_selectedItem != null && OpenRecentProject != null)
            {
                OpenRecentProject(this, (string)m_selectedItem.Tag);
            }
        }

        #endregion

        #region GUI Events

        private void item_Click(object sender, EventArgs e)
        {
            SelectItem(sender as Label);
        }

        private void item_DoubleClick(object sender, EventArgs e)
        {
            SelectItem(sender as Label);
            RaiseOpenRecentProject();
        }

        private void m_btnNew_Click(object sender, EventArgs e)
        {
            if (CreateNewProject != null)
            {
                CreateNewProject(this);
            }
        }

        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            if (BrowseProject != null)
            {
                BrowseProject(this);
            }
        }

        private void m_btnOpen_Click(object sender, EventArgs e)
        {
            RaiseOpenRecentProject();
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private GameSynthButton CreateImageButton(Image normal, Image hot, Image pressed, Image disabled, Point location)
        {
            GameSynthButton button = new GameSynthButton();
            button.Kind = GameSynthButton.ButtonKind.UserSetting;
            button.ForeNomalImage = normal;
            button.ForeHotImage = hot;
            button.ForePressedImage = pressed;
            button.ForeDisabledImage = disabled;
            button.Image = normal;
            button.Location = location;
            // The button takes the size of the normal image, so the other state images are drawn
            // at that size.
            button.Size = normal.Size;
            button.UseVisualStyleBackColor = true;
            return button;
        }

        /// <summary>
        /// Layout: the bottom of Open sits at y = 396. The recent list fills the space from the
        /// label down to 6 px above Open, and is at least 22 px, one item, tall.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.SuspendLayout();
            // 
            // m_btnNew, m_btnBrowse
            // 
            this.m_btnNew = CreateImageButton(GameSynth.Properties.Resources.GSBTN_LauncherNew_Normal, GameSynth.Properties.Resources.GSBTN_LauncherNew_Hot,
                GameSynth.Properties.Resources.GSBTN_LauncherNew_Pressed, GameSynth.Properties.Resources.GSBTN_LauncherNew_Disabled, new Point(0, 0));
            this.m_btnNew.Name = "m_btnNew";
            this.m_btnNew.TabIndex = 0;
            this.m_btnNew.Click += new EventHandler(m_btnNew_Click);

            this.m_btnBrowse = CreateImageButton(GameSynth.Properties.Resources.GSBTN_LauncherBrowse_Normal, GameSynth.Properties.Resources.GSBTN_LauncherBrowse_Hot,
                GameSynth.Properties.Resources.GSBTN_LauncherBrowse_Pressed, GameSynth.Properties.Resources.GSBTN_LauncherBrowse_Disabled, new Point(0, this.m_btnNew.Bottom + 6));
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.TabIndex = 1;
            this.m_btnBrowse.Click += new EventHandler(m_btnBrowse_Click);
            // 
            // m_lblRecentProjects
            // 
            this.m_lblRecentProjects = new Label();
            this.m_lblRecentProjects.BackColor = COLOR_ITEM_BACK;
            this.m_lblRecentProjects.Location = new Point(0, this.m_btnBrowse.Bottom + 12);
            this.m_lblRecentProjects.Name = "m_lblRecentProjects";
            this.m_lblRecentProjects.Size = new Size(251, 20);
            this.m_lblRecentProjects.Text = "Recent projects";
            this.m_lblRecentProjects.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_pnlRecentProjects
            // 
            this.m_pnlRecentProjects = new LauncherCustomPanel();
            this.m_pnlRecentProjects.AutoScroll = true;
            this.m_pnlRecentProjects.BackColor = COLOR_ITEM_BACK;
            this.m_pnlRecentProjects.Location = new Point(0, this.m_lblRecentProjects.Bottom);
            this.m_pnlRecentProjects.Name = "m_pnlRecentProjects";
            this.m_pnlRecentProjects.TabIndex = 2;
            // 
            // m_btnOpen
            // 
            this.m_btnOpen = CreateImageButton(GameSynth.Properties.Resources.GSBTN_LauncherOpen_Normal, GameSynth.Properties.Resources.GSBTN_LauncherOpen_Hot,
                GameSynth.Properties.Resources.GSBTN_LauncherOpen_Pressed, GameSynth.Properties.Resources.GSBTN_LauncherOpen_Disabled, Point.Empty);
            this.m_btnOpen.Location = new Point(0, 396 - this.m_btnOpen.Height);
            this.m_btnOpen.Name = "m_btnOpen";
            this.m_btnOpen.TabIndex = 3;
            this.m_btnOpen.Click += new EventHandler(m_btnOpen_Click);
            this.m_pnlRecentProjects.Size = new Size(251, Math.Max(22, this.m_btnOpen.Top - 6 - this.m_pnlRecentProjects.Top));
            // 
            // m_pnlVersionInformation, m_pnlBanner, m_pnlVersionHighlights
            // 
            this.m_pnlVersionInformation = new VersionInfomationPanel();
            this.m_pnlVersionInformation.Location = new Point(257, 0);
            this.m_pnlVersionInformation.Name = "m_pnlVersionInformation";

            this.m_pnlBanner = new BannerPanel();
            this.m_pnlBanner.Location = new Point(257, 86);
            this.m_pnlBanner.Name = "m_pnlBanner";
            this.m_pnlBanner.Size = new Size(451, 150);

            this.m_pnlVersionHighlights = new VersionHighlightsPanel();
            this.m_pnlVersionHighlights.Location = new Point(257, 242);
            this.m_pnlVersionHighlights.Name = "m_pnlVersionHighlights";
            // 
            // m_btnClose
            // 
            this.m_btnClose = new GameSynthButton();
            this.m_btnClose.DialogResult = DialogResult.Cancel;
            this.m_btnClose.Kind = GameSynthButton.ButtonKind.Close;
            this.m_btnClose.Location = new Point(643, 400);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new Size(65, 19);
            this.m_btnClose.TabIndex = 4;
            this.m_btnClose.UseVisualStyleBackColor = true;
            // 
            // LauncherPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.m_btnNew);
            this.Controls.Add(this.m_btnBrowse);
            this.Controls.Add(this.m_lblRecentProjects);
            this.Controls.Add(this.m_pnlRecentProjects);
            this.Controls.Add(this.m_btnOpen);
            this.Controls.Add(this.m_pnlVersionInformation);
            this.Controls.Add(this.m_pnlBanner);
            this.Controls.Add(this.m_pnlVersionHighlights);
            this.Controls.Add(this.m_btnClose);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.Name = "LauncherPanel";
            this.Size = new Size(708, 419);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
