using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;

namespace DSP_SciFi
{
    /// <summary>
    /// Keeps the current banner image and link in the program's data folder. GetNextBanner
    /// downloads into the "Next" files and Close moves them into place, so a downloaded banner
    /// first shows at the next Init. Without a stored banner, the banner embedded in the program
    /// is shown.
    /// </summary>
    public class BannerManager
    {
        private string m_bannerURL = "";
        private string m_bannerLinkURL = "";
        private string m_defaultBannerResource = "";
        private string m_defaultBannerLink = "";

        private string m_bannerPath = "";
        private string m_bannerLinkPath = "";

        private string m_newBannerPath = "";
        private string m_newBannerLinkPath = "";

        private System.Drawing.Bitmap m_bannerBitmap;
        private string m_bannerLink = "";

        public Bitmap BannerBitmap
        {
            get { return m_bannerBitmap; }
        }
        public string BannerLink
        {
            get { return m_bannerLink ; }
        }

        /// <summary>
        /// defaultBannerResource is the end of the name of the embedded banner, e.g.
        /// "Bitmaps.Windows.SplashScreen.BANNER.png".
        /// </summary>
        public void Init(string bannerURL, string bannerLinkURL, string defaultBannerResource, string defaultBannerLink)
        {
            // Init the parameters
            m_bannerURL = bannerURL;
            m_bannerLinkURL = bannerLinkURL;
            m_defaultBannerResource = defaultBannerResource;
            m_defaultBannerLink = defaultBannerLink;

            // populate paths
            string privateFolder = MainForm.DSPSCIFI_DATA_FOLDER;
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Banner folder: " + privateFolder);

            if (!Directory.Exists(privateFolder))
            {
                try
                {
                    Directory.CreateDirectory(privateFolder);
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show("Could not create folder:" + privateFolder + Environment.NewLine + e.Message);
                }
            }

            m_bannerPath = Path.Combine(privateFolder, "Banner.png");
            m_bannerLinkPath = Path.Combine(privateFolder, "BannerLink.txt");
            m_newBannerPath = Path.Combine(privateFolder, "NextBanner.png");
            m_newBannerLinkPath = Path.Combine(privateFolder, "NextBannerLink.txt");

            // populate the banner bitmap
            if (File.Exists(m_bannerPath))
            {
                m_bannerBitmap = new System.Drawing.Bitmap(m_bannerPath);
            }
            else
            {
                // Falls back to the embedded image when no banner has been stored yet.
                string resourceName = Globals.Assembly
                                             .GetManifestResourceNames()
                                             .Single(str => str.EndsWith(m_defaultBannerResource));
                m_bannerBitmap = new System.Drawing.Bitmap(Globals.Assembly.GetManifestResourceStream(resourceName));
            }

            // populate the banner link string
            if (File.Exists(m_bannerLinkPath))
            {
                m_bannerLink = System.IO.File.ReadAllText(m_bannerLinkPath);
            }
            else
            {
                m_bannerLink = m_defaultBannerLink;
            }
        }

        /// <summary>
        /// Replaces the current files with the downloaded ones. Any error is ignored, and leftover
        /// "Next" files are tried again at the next Close.
        /// </summary>
        public void Close()
        {
            try
            {
                if (File.Exists(m_newBannerPath))
                {
                    if (File.Exists(m_bannerPath))
                    {
                        // The bitmap keeps its file locked until disposed.
                        m_bannerBitmap.Dispose();
                        File.Delete(m_bannerPath);
                    }
                    File.Move(m_newBannerPath, m_bannerPath);
                }

                if (File.Exists(m_newBannerLinkPath))
                {
                    if (File.Exists(m_bannerLinkPath))
                    {
                        File.Delete(m_bannerLinkPath);
                    }
                    File.Move(m_newBannerLinkPath, m_bannerLinkPath);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing when offline. Failures leave the current banner in use.
        /// </summary>
        public void GetNextBanner()
        {
            if (GameSynth.WebUtils.IsConnectedToInternet())
            {
                //Get banner image
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_bannerURL);
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    System.Drawing.Image image = System.Drawing.Image.FromStream(response.GetResponseStream());
                    image.Save(m_newBannerPath);

                    image.Dispose();
                    response.Close();

                    //Get banner link
                    try
                    {
                        HttpWebRequest linkRequest = (HttpWebRequest)WebRequest.Create(m_bannerLinkURL);
                        HttpWebResponse linkResponse = (HttpWebResponse)linkRequest.GetResponse();

                        Stream responseStream = linkResponse.GetResponseStream();
                        Stream fileStream = File.Create(m_newBannerLinkPath);

                        responseStream.CopyTo(fileStream);

                        fileStream.Close();
                        fileStream.Dispose();

                        linkResponse.Close();
                    }
                    catch
                    {
                        if (Globals.Logger != null)
                            Globals.Logger.Write(Logger.Level.Warning, "Could not get banner link");
                    }
                }
                // If this fails, don't do anything, because it just means we don't have the new banner.
                catch
                {
                    if (Globals.Logger != null)
                        Globals.Logger.Write(Logger.Level.Warning, "Could not get banner");
                }
            }
        }
    }
}
