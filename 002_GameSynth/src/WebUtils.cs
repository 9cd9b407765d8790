using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;

namespace GameSynth
{
    public static class WebUtils
    {
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);

        public static bool IsConnectedToInternet()
        {
            int desc;
            // Only the returned flag is used. The description flags in desc are ignored, and the
            // reserved argument must be 0.
            return (InternetGetConnectedState(out desc, 0));
        }

        /// <summary>
        /// Opens a URL or a document with the desktop's program for it. Mono's Process.Start hands
        /// neither to the desktop's opener, so on Unix xdg-open is started with it.
        /// </summary>
        public static Process Open(string target)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                return Process.Start("xdg-open", "\"" + target.Trim('"') + "\"");
            return Process.Start(target);
        }

        /// <summary>
        /// Downloads the bytes at a URL, with the timeout given for the request and each read.
        /// </summary>
        public static byte[] DownloadData(string url, int timeoutMs)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = timeoutMs;
            request.ReadWriteTimeout = timeoutMs;
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Downloads the text at a URL, with the timeout given for the request and each read.
        /// </summary>
        public static string DownloadString(string url, int timeoutMs)
        {
            return new StreamReader(new MemoryStream(DownloadData(url, timeoutMs))).ReadToEnd();
        }
    }

}
