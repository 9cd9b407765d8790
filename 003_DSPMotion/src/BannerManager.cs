/*
 * Shows a banner image and its link text, keeping both in a per-user folder under local
 * application data and refreshing them through a two-step swap. Init builds the folder and file
 * paths, then loads the current banner and link. When those files are absent it falls back to an
 * embedded resource image and a caller-given default link. GetNextBanner downloads a new image and
 * link into separate "next" files without touching the ones in use, and Close moves those files
 * over the current ones. A downloaded banner therefore appears only after the following Init, and
 * Init must run first because the other methods use the paths it fills.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;

namespace DSP_Motion
{
    public class BannerManager
    {
        /// <summary>
        /// Wraps the WinINet call InternetGetConnectedState, which reports whether the machine has
        /// any connection; the connection flags it returns are discarded.
        /// </summary>
        private class InternetCS
        {
            [DllImport("wininet.dll")]
            private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);
            public static bool IsConnectedToInternet()
            {
                int outInt;
                // The second argument is reserved by this API and must be zero.
                return InternetGetConnectedState(out outInt, 0);            
            }
        }

        private string m_bannerURL = "";
        private string m_bannerLinkURL = "";
        private string m_defaultBannerResource = "";
        private string m_defaultBannerLink = "";

        /// <summary>
        /// Paths of the banner and link in use; the "new" pair below holds downloads that wait for
        /// Close to promote them.
        /// </summary>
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
        /// Stores the URLs and defaults, creates the folders and loads the banner. A folder that
        /// cannot be created is reported in a message box and Init carries on; File.Exists then
        /// returns false and the defaults are used.
        /// </summary>
        public void Init(string bannerURL, string bannerLinkURL, string defaultBannerResource, string defaultBannerLink)
        {
            // Init the parameters
            m_bannerURL = bannerURL;
            m_bannerLinkURL = bannerLinkURL;
            m_defaultBannerResource = defaultBannerResource;
            m_defaultBannerLink = defaultBannerLink;

            // populate paths
            string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            Test.Display("AppData folder: " + appDataFolder);
            string cylerelFolder = appDataFolder + Path.DirectorySeparatorChar + "Cylerel";
            string cylerelPrivateFolder = cylerelFolder + Path.DirectorySeparatorChar + "DSP Motion";

            // Each level is checked and created on its own, so a failure message names the exact
            // folder that could not be made.
            if (!Directory.Exists(cylerelFolder))
            {
                try
                {
                    Directory.CreateDirectory(cylerelFolder);
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show("Could not create folder:" + cylerelFolder + Environment.NewLine + e.Message);
                }
            }

            if (!Directory.Exists(cylerelPrivateFolder))
            {
                try
                {
                    Directory.CreateDirectory(cylerelPrivateFolder);
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show("Could not create folder:" + cylerelPrivateFolder + Environment.NewLine + e.Message);
                }
            }

            m_bannerPath = cylerelPrivateFolder + System.IO.Path.DirectorySeparatorChar + "Banner.png";
            m_bannerLinkPath = cylerelPrivateFolder + System.IO.Path.DirectorySeparatorChar + "BannerLink.txt";
            m_newBannerPath = cylerelPrivateFolder + System.IO.Path.DirectorySeparatorChar + "NextBanner.png";
            m_newBannerLinkPath = cylerelPrivateFolder + System.IO.Path.DirectorySeparatorChar + "NextBannerLink.txt";


            // populate the banner bitmap
            if (File.Exists(m_bannerPath))
            {
                // A Bitmap loaded from a file keeps that file open until the bitmap is disposed,
                // which is why Close disposes it before deleting Banner.png.
                m_bannerBitmap = new System.Drawing.Bitmap(m_bannerPath);
            }
            else
            {
                m_bannerBitmap = DSP_Motion.Properties.Resources.BANNER;
            }

            // populate the banner link string
            if (File.Exists(m_bannerLinkPath))
            {
                Test.Display("Reading banner link text");
                // The whole file content becomes the link, including any trailing newline it
                // holds.
                m_bannerLink = System.IO.File.ReadAllText(m_bannerLinkPath);
            }
            else
            {
                m_bannerLink = m_defaultBannerLink;
            }
        }

        /// <summary>
        /// Promotes the downloaded pair over the current one, handling the image and the link
        /// independently, so one may be replaced while the other is not. Any exception, such as a
        /// locked file, is swallowed and leaves whatever state the moves had reached.
        /// </summary>
        public void Close()
        {
            try
            {
                // delete the old one and move the "next one" into position
                if (File.Exists(m_newBannerPath))
                {
                    if (File.Exists(m_bannerPath))
                    {
                        // After this call BannerBitmap refers to a disposed bitmap, so it must not
                        // be drawn again once Close has run.
                        m_bannerBitmap.Dispose();
                        File.Delete(m_bannerPath);
                    }
                    // File.Move throws when the target exists, hence the delete just before it.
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
        /// Runs only when a connection is reported. The image is decoded and re-encoded through
        /// System.Drawing rather than copied byte for byte.
        /// </summary>
        public void GetNextBanner()
        {
            if (InternetCS.IsConnectedToInternet())
            {
                //Get banner image
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_bannerURL);
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    // Decoding here means a response that is not a valid image throws before
                    // anything is written to NextBanner.png.
                    System.Drawing.Image image = System.Drawing.Image.FromStream(response.GetResponseStream());
                    image.Save(m_newBannerPath);

                    image.Dispose();
                    response.Close();

                    //Get banner link
                    try
                    {
                        // The link request sits inside the image's try block, so it is tried only
                        // after the image was saved. A failed link download leaves the new image
                        // to be promoted alone, next to the old link.
                        HttpWebRequest linkRequest = (HttpWebRequest)WebRequest.Create(m_bannerLinkURL);
                        HttpWebResponse linkResponse = (HttpWebResponse)linkRequest.GetResponse();

                        Stream responseStream = linkResponse.GetResponseStream();
                        Stream fileStream = File.Create(m_newBannerLinkPath);

                        // The response bytes are copied unchanged, so the link file holds exactly
                        // what the server returned.
                        responseStream.CopyTo(fileStream);

                        fileStream.Close();
                        fileStream.Dispose();

                        linkResponse.Close();
                    }
                    catch
                    {
                        Test.Display("Could not get banner link");
                    }
                }
                // If this fails, don't do anything, because it just means we don't have the new banner.
                catch
                {
                    Test.Display("Could not get banner");
                }
            }
        }
    }
}
