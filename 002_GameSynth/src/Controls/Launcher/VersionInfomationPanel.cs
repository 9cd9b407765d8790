/*
 * Shows the installed and latest version numbers with a download link, or only the header in error
 * mode. SetVersionStrings compares the two numbers as strings and, when they match, drops the link
 * and shows an up-to-date message. The link handler is attached in OnLoad, so clicks open the
 * download page only after the control has loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Diagnostics;

namespace GameSynth.Controls.Launcher
{
  public partial class VersionInfomationPanel : UserControl
  {
    public VersionInfomationPanel()
    {
      this.InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
      this.m_lnkOurSite.LinkClicked += new LinkLabelLinkClickedEventHandler(m_lnkOurSite_LinkClicked);
      base.OnLoad(e);
    }

    #region Public Methods ---------------------------------------------------

    public void SetVersionStrings(Version latestVersion)
    {
      // The installed version comes from Application.ProductVersion, not from a parameter.
      this.m_lblYourVersionValue.Text = Application.ProductVersion.ToString();
      this.m_lblCurrentVersionValue.Text = latestVersion.ToString();
      if (this.m_lblCurrentVersionValue.Text == this.m_lblYourVersionValue.Text)
      {
        this.Controls.Remove(this.m_lnkOurSite);
        this.m_lblVisit.Text = "Congratulations, your version is up to date!";
      }
    }

    /// <summary>
    /// Removes every child except the header label.
    /// </summary>
    public void SetErrorMode()
    {
      this.Controls.Remove(this.m_lblCurrentVersion);
      this.Controls.Remove(this.m_lblCurrentVersionValue);
      this.Controls.Remove(this.m_lblVisit);
      this.Controls.Remove(this.m_lblYourVersion);
      this.Controls.Remove(this.m_lblYourVersionValue);
      this.Controls.Remove(this.m_lnkOurSite);
    }

    #endregion ================================================================

    private void m_lnkOurSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      WebUtils.Open("http://www.vendor.example/web/en/update-GameSynth.html");
    }
  }
}
