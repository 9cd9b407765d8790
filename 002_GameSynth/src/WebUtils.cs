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
    }

}
