// Stands in for the maker's audio exporter library (namespace tsugiAudioExporter; the code also
// names it cylerelAudioExporter). Each Export writes what its options ask for:
// - Unity: each rendered file is copied into the Assets folder given by UnityOptions.ExportPath,
//   with a .meta file that carries the options as Unity's audio import settings (load type,
//   compression format and quality, mono, normalize, sample rate, background and preloading), so
//   that Unity applies the conversions when it imports the files; when asked, a C# script that
//   plays the exported clips is written too. The compression itself (e.g. Vorbis) is left to
//   Unity's importer, as these settings ask; no encoder runs here.
// - Reaper: the project (.rpp, a text format) gets the files as items, on a new track or on an
//   existing one, one after another or as takes of one item, from the given position and offset.
// - Fabric: the files are copied into the given folder of the Unity project.
// - Wwise, FMOD Studio, ADX2 and Cocos2d: their project formats are the tools' own, and no served
//   package writes them, so the files are copied into the folder of the project that the tool
//   takes its source files from (Wwise: Originals/SFX, FMOD Studio: Assets, ADX2: Materials,
//   Cocos2d: cocosstudio); they are not entered into the project itself (no events or cues,
//   whatever the cue type asks), which is left to the tool.
// Reaper's track names are read from a project file. ADX2 and Reaper options give the enums that
// the export panels list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace tsugiAudioExporter
{
    public class UnityOptions : ExportOptions
    {
        /// <summary>Unity's AudioClipLoadType, in Unity's order.</summary>
        public enum LoadType
        {
            DecompressOnLoad = 0,
            CompressedInMemory = 1,
            Streaming = 2,
        }

        /// <summary>Unity's AudioCompressionFormat, in Unity's order.</summary>
        public enum AudioFormat
        {
            PCM = 0,
            Vorbis = 1,
            ADPCM = 2,
        }

        /// <summary>Unity's AudioSampleRateSetting, in Unity's order.</summary>
        public enum SampleRateSettings
        {
            PreserveSampleRate = 0,
            OptimizeSampleRate = 1,
            OverrideSampleRate = 2,
        }

        public enum ScriptType
        {
            CSharp = 0,
        }

        public UnityOptions()
        {
            ScriptPath = "";
            Format = AudioFormat.Vorbis;
            Quality = 100;
            LoadingType = LoadType.DecompressOnLoad;
            SRateSettings = SampleRateSettings.PreserveSampleRate;
            SampleRateOverride = 44100;
            PreloadAudioData = true;
        }

        public bool ForceToMono { get; set; }
        public bool Normalize { get; set; }
        public bool LoadInBackground { get; set; }
        public bool PreloadAudioData { get; set; }
        public LoadType LoadingType { get; set; }
        public AudioFormat Format { get; set; }
        /// <summary>Vorbis quality, 1 to 100.</summary>
        public uint Quality { get; set; }
        public SampleRateSettings SRateSettings { get; set; }
        public uint SampleRateOverride { get; set; }
        public bool WriteScript { get; set; }
        public ScriptType TypeOfScript { get; set; }
        public string ScriptPath { get; set; }
        public bool IsAmbisonic { get; set; }
        public bool IsLoop { get; set; }
        public string Version { get; set; }
    }

    /// <summary>What every export needs: where the files go, and whether the tool is started after.</summary>
    public abstract class ExportOptions
    {
        protected ExportOptions()
        {
            ExportPath = "";
        }

        public string ExportPath { get; set; }
        public bool RunEditorAfterExport { get; set; }
    }

    public class WwiseOptions : ExportOptions
    {
    }

    public class FmodOptions : ExportOptions
    {
    }

    public class Cocos2dOptions : ExportOptions
    {
    }

    public class FabricOptions : ExportOptions
    {
    }

    public class ADX2Options : ExportOptions
    {
        public CueType TypeOfCue { get; set; }

        public enum CueType
        {
            Sequential,
            Shuffle,
            Random,
            RandomNoRepeat,
            Switch,
            ComboSequential,
            ContinuousRepetitionPolyphonic,
        }
    }

    public class ReaperOptions : ExportOptions
    {
        public TrackMode TracksUsed { get; set; }
        public string TrackName { get; set; }
        public OffsetMode TypeOfOffset { get; set; }
        public ItemInsertionMode InsertionMode { get; set; }
        /// <summary>Time in seconds between two sounds, measured as TypeOfOffset says.</summary>
        public float Offset { get; set; }
        /// <summary>Time in seconds of the first sound in the project.</summary>
        public float Position { get; set; }

        /// <summary>Where the sounds go: a new track, or a track already in the project.</summary>
        public enum TrackMode
        {
            NewTrack,
            ExistingTrack,
        }

        /// <summary>How the offset between two sounds is measured.</summary>
        public enum OffsetMode
        {
            FromPreviousEnd,
            FromPreviousStart,
        }

        /// <summary>How the sounds are laid out on the track.</summary>
        public enum ItemInsertionMode
        {
            OneAfterAnother,
            AsTakesOfOneItem,
        }
    }

    public static class ReaperUtils
    {
        /// <summary>The names of the tracks of a Reaper project (.rpp), in project order.</summary>
        public static List<string> GetTrackNames(string projectPath, ref string error)
        {
            List<string> names = new List<string>();
            try
            {
                // A track is a "<TRACK" block; its NAME line follows before any nested block.
                bool inTrack = false;
                foreach (string rawLine in File.ReadAllLines(projectPath))
                {
                    string line = rawLine.Trim();
                    if (line.StartsWith("<TRACK", StringComparison.Ordinal))
                    {
                        inTrack = true;
                        continue;
                    }
                    if (inTrack && line.StartsWith("NAME ", StringComparison.Ordinal))
                    {
                        names.Add(AudioExporter.Unquote(line.Substring(5).Trim()));
                        inTrack = false;
                    }
                    else if (inTrack && line.StartsWith("<", StringComparison.Ordinal))
                    {
                        names.Add("");
                        inTrack = false;
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return names;
        }
    }

    public static class AudioExporter
    {
        /// <summary>
        /// Copies the wave files into options.ExportPath, each with a .meta file holding the import
        /// settings, and writes the C# script when options.WriteScript is set. Returns false with the
        /// reason in error when a file cannot be written.
        /// </summary>
        public static bool Export(string[] wavFiles, UnityOptions options, out string error)
        {
            error = "";
            try
            {
                if (!Directory.Exists(options.ExportPath))
                {
                    error = "The folder " + options.ExportPath + " does not exist.";
                    return false;
                }
                List<string> clipNames = new List<string>();
                foreach (string wavFile in wavFiles)
                {
                    string destination = Path.Combine(options.ExportPath, Path.GetFileName(wavFile));
                    File.Copy(wavFile, destination, true);
                    File.WriteAllText(destination + ".meta", MetaFile(options), new UTF8Encoding(false));
                    clipNames.Add(Path.GetFileNameWithoutExtension(wavFile));
                }
                if (options.WriteScript)
                {
                    File.WriteAllText(options.ScriptPath, Script(Path.GetFileNameWithoutExtension(options.ScriptPath), clipNames, options), new UTF8Encoding(false));
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
            return true;
        }

        public static bool Export(string[] wavFiles, FabricOptions options, out string error)
        {
            return CopyInto(wavFiles, options.ExportPath, out error);
        }

        public static bool Export(string[] wavFiles, WwiseOptions options, out string error)
        {
            return CopyInto(wavFiles, Path.Combine(Path.GetDirectoryName(options.ExportPath), "Originals", "SFX"), out error);
        }

        public static bool Export(string[] wavFiles, FmodOptions options, out string error)
        {
            return CopyInto(wavFiles, Path.Combine(Path.GetDirectoryName(options.ExportPath), "Assets"), out error);
        }

        public static bool Export(string[] wavFiles, ADX2Options options, out string error)
        {
            return CopyInto(wavFiles, Path.Combine(Path.GetDirectoryName(options.ExportPath), "Materials"), out error);
        }

        public static bool Export(string[] wavFiles, Cocos2dOptions options, out string error)
        {
            return CopyInto(wavFiles, Path.Combine(Path.GetDirectoryName(options.ExportPath), "cocosstudio"), out error);
        }

        /// <summary>Adds the files to the Reaper project as items, on the track and at the times the options give.</summary>
        public static bool Export(string[] wavFiles, ReaperOptions options, out string error)
        {
            error = "";
            try
            {
                List<string> lines = new List<string>(File.ReadAllLines(options.ExportPath));
                StringBuilder items = new StringBuilder();
                double position = options.Position;
                if (options.InsertionMode == ReaperOptions.ItemInsertionMode.AsTakesOfOneItem)
                {
                    double length = 0;
                    foreach (string wavFile in wavFiles)
                        length = Math.Max(length, WaveDuration(wavFile));
                    items.Append("    <ITEM\n      POSITION " + Number(position) + "\n      LENGTH " + Number(length) + "\n");
                    for (int i = 0; i < wavFiles.Length; i++)
                    {
                        if (i > 0)
                            items.Append("      TAKE\n");
                        items.Append(Source(wavFiles[i]));
                    }
                    items.Append("    >\n");
                }
                else
                {
                    foreach (string wavFile in wavFiles)
                    {
                        double length = WaveDuration(wavFile);
                        items.Append("    <ITEM\n      POSITION " + Number(position) + "\n      LENGTH " + Number(length) + "\n");
                        items.Append(Source(wavFile));
                        items.Append("    >\n");
                        position += options.Offset + (options.TypeOfOffset == ReaperOptions.OffsetMode.FromPreviousEnd ? length : 0);
                    }
                }

                if (options.TracksUsed == ReaperOptions.TrackMode.NewTrack)
                {
                    int end = lines.FindLastIndex(l => l.TrimEnd() == ">");
                    if (end < 0)
                    {
                        error = "The Reaper project could not be read.";
                        return false;
                    }
                    lines.Insert(end, "  <TRACK\n    NAME " + Quote(options.TrackName) + "\n" + items.ToString() + "  >");
                }
                else
                {
                    int track = FindTrack(lines, options.TrackName);
                    if (track < 0)
                    {
                        error = "The track " + options.TrackName + " was not found in the Reaper project.";
                        return false;
                    }
                    int end = BlockEnd(lines, track);
                    lines.Insert(end, items.ToString().TrimEnd('\n'));
                }
                File.WriteAllText(options.ExportPath, string.Join("\n", lines) + "\n", new UTF8Encoding(false));
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
            return true;
        }

        private static bool CopyInto(string[] wavFiles, string folder, out string error)
        {
            error = "";
            try
            {
                Directory.CreateDirectory(folder);
                foreach (string wavFile in wavFiles)
                    File.Copy(wavFile, Path.Combine(folder, Path.GetFileName(wavFile)), true);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>Duration in seconds of a RIFF wave file, from its fmt and data chunks.</summary>
        private static double WaveDuration(string wavFile)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(wavFile)))
            {
                reader.ReadBytes(12);
                int byteRate = 0;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    uint size = reader.ReadUInt32();
                    if (id == "fmt ")
                    {
                        reader.ReadBytes(8);
                        byteRate = reader.ReadInt32();
                        reader.ReadBytes((int)size - 12);
                    }
                    else if (id == "data")
                    {
                        return byteRate > 0 ? (double)size / byteRate : 0;
                    }
                    else
                    {
                        reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
                    }
                }
            }
            return 0;
        }

        private static string Source(string wavFile)
        {
            return "      NAME " + Quote(Path.GetFileNameWithoutExtension(wavFile)) + "\n      <SOURCE WAVE\n        FILE " + Quote(wavFile) + "\n      >\n";
        }

        private static int FindTrack(List<string> lines, string name)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (!lines[i].Trim().StartsWith("<TRACK", StringComparison.Ordinal))
                    continue;
                for (int j = i + 1; j < lines.Count; j++)
                {
                    string line = lines[j].Trim();
                    if (line.StartsWith("NAME ", StringComparison.Ordinal))
                    {
                        if (Unquote(line.Substring(5).Trim()) == name)
                            return i;
                        break;
                    }
                    if (line.StartsWith("<", StringComparison.Ordinal))
                        break;
                }
            }
            return -1;
        }

        /// <summary>Index of the line that closes the block opened at line start.</summary>
        private static int BlockEnd(List<string> lines, int start)
        {
            int depth = 0;
            for (int i = start; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("<", StringComparison.Ordinal))
                    depth++;
                else if (line == ">")
                {
                    depth--;
                    if (depth == 0)
                        return i;
                }
            }
            return lines.Count;
        }

        private static string Quote(string text)
        {
            return text.Contains("\"") ? "'" + text + "'" : "\"" + text + "\"";
        }

        internal static string Unquote(string name)
        {
            if (name.Length >= 2 && (name[0] == '"' || name[0] == '\'' || name[0] == '`') && name[name.Length - 1] == name[0])
                return name.Substring(1, name.Length - 2);
            return name;
        }

        private static string Number(double value)
        {
            return value.ToString("0.######", CultureInfo.InvariantCulture);
        }

        private static string MetaFile(UnityOptions options)
        {
            StringBuilder meta = new StringBuilder();
            meta.Append("fileFormatVersion: 2\n");
            meta.Append("guid: " + Guid.NewGuid().ToString("N") + "\n");
            meta.Append("AudioImporter:\n");
            meta.Append("  externalObjects: {}\n");
            meta.Append("  serializedVersion: 6\n");
            meta.Append("  defaultSettings:\n");
            meta.Append("    loadType: " + (int)options.LoadingType + "\n");
            meta.Append("    sampleRateSetting: " + (int)options.SRateSettings + "\n");
            meta.Append("    sampleRateOverride: " + options.SampleRateOverride + "\n");
            meta.Append("    compressionFormat: " + (int)options.Format + "\n");
            meta.Append("    quality: " + (Math.Min(100u, options.Quality) / 100f).ToString(CultureInfo.InvariantCulture) + "\n");
            meta.Append("    conversionMode: 0\n");
            meta.Append("  platformSettingOverrides: {}\n");
            meta.Append("  forceToMono: " + (options.ForceToMono ? 1 : 0) + "\n");
            meta.Append("  normalize: " + (options.Normalize ? 1 : 0) + "\n");
            meta.Append("  preloadAudioData: " + (options.PreloadAudioData ? 1 : 0) + "\n");
            meta.Append("  loadInBackground: " + (options.LoadInBackground ? 1 : 0) + "\n");
            meta.Append("  ambisonic: " + (options.IsAmbisonic ? 1 : 0) + "\n");
            meta.Append("  3D: 1\n");
            meta.Append("  userData: \n");
            meta.Append("  assetBundleName: \n");
            meta.Append("  assetBundleVariant: \n");
            return meta.ToString();
        }

        /// <summary>A MonoBehaviour named after the script file that plays one of the exported clips at random.</summary>
        private static string Script(string className, List<string> clipNames, UnityOptions options)
        {
            className = Regex.Replace(className, "[^A-Za-z0-9_]", "_");
            if (className.Length == 0 || char.IsDigit(className[0]))
                className = "_" + className;
            StringBuilder script = new StringBuilder();
            script.Append("using UnityEngine;\n\n");
            script.Append("// Plays one of the exported sounds at random. Assign the clips below in the Inspector.\n");
            script.Append("[RequireComponent(typeof(AudioSource))]\n");
            script.Append("public class " + className + " : MonoBehaviour\n{\n");
            script.Append("    public static readonly string[] ClipNames = {");
            for (int i = 0; i < clipNames.Count; i++)
                script.Append((i == 0 ? " " : ", ") + "\"" + clipNames[i].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
            script.Append(" };\n\n");
            script.Append("    public AudioClip[] Clips;\n\n");
            script.Append("    public void Play()\n    {\n");
            script.Append("        if (Clips == null || Clips.Length == 0)\n            return;\n");
            script.Append("        AudioSource source = GetComponent<AudioSource>();\n");
            script.Append("        source.clip = Clips[Random.Range(0, Clips.Length)];\n");
            script.Append("        source.loop = " + (options.IsLoop ? "true" : "false") + ";\n");
            script.Append("        source.Play();\n    }\n}\n");
            return script.ToString();
        }
    }
}
