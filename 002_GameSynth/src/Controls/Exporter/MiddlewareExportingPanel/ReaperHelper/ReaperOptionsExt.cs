using System;
using System.Text;
using tsugiAudioExporter;

namespace GameSynth.Controls.Exporter.MiddlewareExportingPanel.ReaperHelper
{
    /// <summary>
    /// Labels of the Reaper option values shown in the assets organization panel. The label is
    /// the value's name with its words split, e.g. "NewTrack" becomes "New track". The panel maps
    /// the combo index back to the value, so these labels are only shown, never parsed.
    /// </summary>
    internal static class ReaperOptionsExt
    {
        internal static string ToFriendlyString(this ReaperOptions.TrackMode value)
        {
            return SplitWords(value.ToString());
        }

        internal static string ToFriendlyString(this ReaperOptions.OffsetMode value)
        {
            return SplitWords(value.ToString());
        }

        internal static string ToFriendlyString(this ReaperOptions.ItemInsertionMode value)
        {
            return SplitWords(value.ToString());
        }

        private static string SplitWords(string name)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i > 0 && char.IsUpper(c))
                {
                    sb.Append(' ');
                    c = char.ToLower(c);
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
