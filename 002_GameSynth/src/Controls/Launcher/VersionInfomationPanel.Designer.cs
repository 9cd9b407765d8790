namespace GameSynth.Controls.Launcher
{
  partial class VersionInfomationPanel
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.m_lblYourVersion = new System.Windows.Forms.Label();
      this.m_lblYourVersionValue = new System.Windows.Forms.Label();
      this.m_lblCurrentVersion = new System.Windows.Forms.Label();
      this.m_lblCurrentVersionValue = new System.Windows.Forms.Label();
      this.m_lblVisit = new System.Windows.Forms.Label();
      this.m_lnkOurSite = new System.Windows.Forms.LinkLabel();
      this.m_lblVersionInfomation = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_lblYourVersion
      // 
      this.m_lblYourVersion.AutoSize = true;
      this.m_lblYourVersion.Location = new System.Drawing.Point(3, 26);
      this.m_lblYourVersion.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.m_lblYourVersion.Name = "m_lblYourVersion";
      this.m_lblYourVersion.Size = new System.Drawing.Size(76, 14);
      this.m_lblYourVersion.TabIndex = 1;
      this.m_lblYourVersion.Text = "Your version:";
      this.m_lblYourVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lblYourVersionValue
      // 
      this.m_lblYourVersionValue.AutoSize = true;
      this.m_lblYourVersionValue.Location = new System.Drawing.Point(101, 26);
      this.m_lblYourVersionValue.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.m_lblYourVersionValue.Name = "m_lblYourVersionValue";
      this.m_lblYourVersionValue.Size = new System.Drawing.Size(40, 14);
      this.m_lblYourVersionValue.TabIndex = 2;
      this.m_lblYourVersionValue.Text = "0.0.0.0";
      this.m_lblYourVersionValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lblCurrentVersion
      // 
      this.m_lblCurrentVersion.AutoSize = true;
      this.m_lblCurrentVersion.Location = new System.Drawing.Point(3, 40);
      this.m_lblCurrentVersion.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.m_lblCurrentVersion.Name = "m_lblCurrentVersion";
      this.m_lblCurrentVersion.Size = new System.Drawing.Size(86, 14);
      this.m_lblCurrentVersion.TabIndex = 3;
      this.m_lblCurrentVersion.Text = "Latest version:";
      this.m_lblCurrentVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lblCurrentVersionValue
      // 
      this.m_lblCurrentVersionValue.AutoSize = true;
      this.m_lblCurrentVersionValue.Location = new System.Drawing.Point(101, 40);
      this.m_lblCurrentVersionValue.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.m_lblCurrentVersionValue.Name = "m_lblCurrentVersionValue";
      this.m_lblCurrentVersionValue.Size = new System.Drawing.Size(40, 14);
      this.m_lblCurrentVersionValue.TabIndex = 4;
      this.m_lblCurrentVersionValue.Text = "0.0.0.0";
      this.m_lblCurrentVersionValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lblVisit
      // 
      this.m_lblVisit.AutoSize = true;
      this.m_lblVisit.Location = new System.Drawing.Point(3, 63);
      this.m_lblVisit.Margin = new System.Windows.Forms.Padding(3, 6, 0, 3);
      this.m_lblVisit.Name = "m_lblVisit";
      this.m_lblVisit.Size = new System.Drawing.Size(237, 14);
      this.m_lblVisit.TabIndex = 5;
      this.m_lblVisit.Text = "You can download the most recent version";
      this.m_lblVisit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lnkOurSite
      // 
      this.m_lnkOurSite.AutoSize = true;
      this.m_lnkOurSite.LinkColor = System.Drawing.Color.FromArgb(255, 128, 0);
      this.m_lnkOurSite.Location = new System.Drawing.Point(240, 63);
      this.m_lnkOurSite.Margin = new System.Windows.Forms.Padding(0, 6, 3, 3);
      this.m_lnkOurSite.Name = "m_lnkOurSite";
      this.m_lnkOurSite.Size = new System.Drawing.Size(35, 14);
      this.m_lnkOurSite.TabIndex = 6;
      this.m_lnkOurSite.TabStop = true;
      this.m_lnkOurSite.Text = "here.";
      this.m_lnkOurSite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lblVersionInfomation
      // 
      this.m_lblVersionInfomation.BackColor = System.Drawing.Color.FromArgb(38, 38, 44);
      this.m_lblVersionInfomation.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_lblVersionInfomation.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_lblVersionInfomation.ForeColor = System.Drawing.Color.White;
      this.m_lblVersionInfomation.Location = new System.Drawing.Point(0, 0);
      this.m_lblVersionInfomation.Name = "m_lblVersionInfomation";
      this.m_lblVersionInfomation.Size = new System.Drawing.Size(279, 20);
      this.m_lblVersionInfomation.TabIndex = 0;
      this.m_lblVersionInfomation.Text = "Version Infomation";
      this.m_lblVersionInfomation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // VersionInfomationPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.Controls.Add(this.m_lblVersionInfomation);
      this.Controls.Add(this.m_lnkOurSite);
      this.Controls.Add(this.m_lblVisit);
      this.Controls.Add(this.m_lblCurrentVersionValue);
      this.Controls.Add(this.m_lblCurrentVersion);
      this.Controls.Add(this.m_lblYourVersionValue);
      this.Controls.Add(this.m_lblYourVersion);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.MinimumSize = new System.Drawing.Size(279, 79);
      this.Name = "VersionInfomationPanel";
      this.Size = new System.Drawing.Size(279, 80);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label m_lblYourVersion;
    private System.Windows.Forms.Label m_lblYourVersionValue;
    private System.Windows.Forms.Label m_lblCurrentVersion;
    private System.Windows.Forms.Label m_lblCurrentVersionValue;
    private System.Windows.Forms.Label m_lblVisit;
    private System.Windows.Forms.LinkLabel m_lnkOurSite;
    private System.Windows.Forms.Label m_lblVersionInfomation;
  }
}
