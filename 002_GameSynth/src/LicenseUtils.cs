/*
 * Checks that a license server can be reached. CheckServerLicenseText first asks wininet whether
 * the machine has a connection, then requests a fixed license text URL and only checks that a
 * response comes back. Each failure shows a message box owned by the main form and returns a
 * matching enum value.
 */
using System;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;
using System.Windows.Forms;

namespace GameSynth
{
    ///<summary>
    /// Checks that the license server can be reached.
    /// </summary>
    public static class LicenseUtils
    {
       

        /// <summary>
        /// Outcome of CheckServerLicenseText; Ok only means that the URL answered, since its
        /// content is never read.
        /// </summary>
        public enum LicenseTextCheckResult
        {
            Ok,
            NoInternet,
            NoLicense,
        }

        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);

        const string URL_LICENSE_TEXT = "http://www.normebex.com/Licenses/GameSynth2019.2.txt";

        
        
        public static LicenseTextCheckResult CheckServerLicenseText()
        {
            if (!IsConnectedToInternet())
            {

                string message = "Could not connect to license server." + Environment.NewLine + "Please make sure your are connected to the Internet.";
                                GameSynthMessageBox.Show(Globals.MainForm, message, "Unable to start GameSynth", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return LicenseTextCheckResult.NoInternet;
            }

            try
            {
                 // Any exception lands in the catch below, including a WebException for an error
                 // status code. The body is never read, so closing the response only releases the
                 // connection.
                 HttpWebResponse response = GetHttpWebRequest(URL_LICENSE_TEXT).GetResponse() as HttpWebResponse;
                 response.Close();

            }
            catch (Exception)
            {
                string message = "The license server could not validate your license key." + Environment.NewLine; ;
                message += "This may be due to server maintenance." + Environment.NewLine;
                message += "Please try again and contact licensing@normebex.com if the problem persists.";
                GameSynthMessageBox.Show(Globals.MainForm, message, "Unable to start GameSynth", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return LicenseTextCheckResult.NoLicense;
            }
            return LicenseTextCheckResult.Ok;
            
            
        }

        static private bool IsConnectedToInternet()
        {
            int nConnectStatus;
            // The connection flags written to the out value are discarded; only the boolean result
            // decides.
            return InternetGetConnectedState(out nConnectStatus, 0);
        }

        static private HttpWebRequest GetHttpWebRequest(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
           
            return request;
        }

        
        

    }//class
}//namespace
