// Stands in for the maker's animation library (namespace tsugi.Animation; the code also names it
// cylerel.Animation): the channel data exported to Houdini and its writer. HoudiniExporter writes
// the two text formats Houdini reads: .chan (one line per frame, one column per channel) and the
// ASCII .clip format (rate, length and named tracks).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace tsugi.Animation
{
    public class ChannelFile
    {
        public class Channel
        {
            private readonly string m_name;
            private readonly float[] m_values;

            public Channel(string name, float[] values)
            {
                m_name = name;
                m_values = values;
            }

            public string Name { get { return m_name; } }
            public float[] Values { get { return m_values; } }
        }

        private readonly List<Channel> m_channels = new List<Channel>();

        public uint FramesNumber { get; set; }
        public uint FrameRate { get; set; }
        public int ChannelsNumber { get; set; }
        public List<Channel> Channels { get { return m_channels; } }
    }

    public class HoudiniExporter
    {
        /// <summary>Writes the channels as .chan or .clip, chosen by the file extension.</summary>
        public bool ExportFile(string path, ChannelFile channelFile, ref string error)
        {
            string extension = Path.GetExtension(path).ToLowerInvariant();
            if (extension != ".chan" && extension != ".clip")
            {
                error = "Only Houdini .chan and .clip files can be written.";
                return false;
            }
            try
            {
                StringBuilder text = new StringBuilder();
                if (extension == ".chan")
                {
                    for (int frame = 0; frame < channelFile.FramesNumber; frame++)
                    {
                        text.Append(string.Join("\t", channelFile.Channels.Select(c => Format(frame < c.Values.Length ? c.Values[frame] : 0f))));
                        text.Append('\n');
                    }
                }
                else
                {
                    text.Append("{\n");
                    text.Append("\trate = " + channelFile.FrameRate.ToString(CultureInfo.InvariantCulture) + "\n");
                    text.Append("\tstart = 0\n");
                    text.Append("\ttracklength = " + channelFile.FramesNumber.ToString(CultureInfo.InvariantCulture) + "\n");
                    text.Append("\ttracks = " + channelFile.Channels.Count.ToString(CultureInfo.InvariantCulture) + "\n");
                    foreach (ChannelFile.Channel channel in channelFile.Channels)
                    {
                        text.Append("   {\n");
                        text.Append("      name = " + channel.Name + "\n");
                        text.Append("      data =");
                        for (int frame = 0; frame < channelFile.FramesNumber; frame++)
                            text.Append(" " + Format(frame < channel.Values.Length ? channel.Values[frame] : 0f));
                        text.Append("\n   }\n");
                    }
                    text.Append("}\n");
                }
                File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
            return true;
        }

        private static string Format(float value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
