// Stands in for the maker's animation importers (namespace tsugi.Animation; the code also names
// it cylerel.Animation). The text formats get real readers of the curves the callers list:
// BVH motion capture (.bvh), Houdini channels (.chan, ASCII .clip), Spine projects (.json),
// SpriteStudio animations (.ssae) and Unity animation clips (.anim, text serialisation). FBX files
// are binary and a reader would outgrow all its callers: FBXImporter says it cannot read them.
// Each curve is found by a path of names (one per column) and comes back as points whose X is the
// time over the animation's duration and whose Y is the processed value, both from 0 to 1.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Xml;

namespace tsugi.Animation
{
    public interface IAnimImporter
    {
        /// <summary>Reads the file; returns null with the reason in error when it cannot.</summary>
        IAnimData ImportFile(string path, ref string error);
    }

    public interface IAnimData
    {
        /// <summary>The column names of a curve path; the first column is the animation.</summary>
        string[] GetCurvePathItemNames();
        List<string[]> GetCurvePaths();
        PointF[] GetCurvePoints(string[] curvePath, CurveProcessing.Type processingType);
        string GetCurveFriendlyName(string[] curvePath);
        /// <summary>Duration in seconds of the named animation.</summary>
        float GetAnimationDuration(string animationName);
    }

    public static class CurveProcessing
    {
        public enum Type
        {
            /// <summary>The values as they are, held to 0..1.</summary>
            Raw,
            /// <summary>The values scaled from their minimum and maximum to 0..1.</summary>
            Normalized,
            /// <summary>How fast the value changes, scaled to 0..1.</summary>
            Speed,
            /// <summary>How fast the speed changes, scaled to 0..1.</summary>
            Acceleration,
        }

        public static string ToFriendlyString(Type type)
        {
            switch (type)
            {
                case Type.Raw: return "Raw values";
                case Type.Normalized: return "Normalized";
                case Type.Speed: return "Speed";
                default: return "Acceleration";
            }
        }

        public static Type GetProcessingTypeFromFriendlyString(string text)
        {
            foreach (Type type in Enum.GetValues(typeof(Type)))
            {
                if (ToFriendlyString(type) == text)
                    return type;
            }
            return Type.Normalized;
        }

        /// <summary>
        /// Thins the curve: removes the given fraction (0 to 1) of its inner points, those that
        /// change its shape least (the smallest triangle with their two neighbours). The first and
        /// last points stay.
        /// </summary>
        public static void RemovePoints(ref PointF[] points, float amount)
        {
            if (points == null || points.Length <= 2 || amount <= 0)
                return;
            PointF[] source = points;
            int inner = source.Length - 2;
            int toRemove = (int)Math.Round(Math.Min(1f, amount) * inner);
            if (toRemove <= 0)
                return;
            var removed = new HashSet<int>(Enumerable.Range(1, inner)
                .OrderBy(i => Math.Abs((source[i - 1].X - source[i + 1].X) * (source[i].Y - source[i - 1].Y) -
                                       (source[i - 1].X - source[i].X) * (source[i + 1].Y - source[i - 1].Y)))
                .Take(toRemove));
            points = source.Where((p, i) => !removed.Contains(i)).ToArray();
        }

        internal static double[] Apply(Type type, double[] times, double[] values)
        {
            int n = values.Length;
            double[] result;
            switch (type)
            {
                case Type.Raw:
                    return values.Select(v => Math.Max(0, Math.Min(1, v))).ToArray();
                case Type.Speed:
                    result = Derivative(times, values).Select(Math.Abs).ToArray();
                    break;
                case Type.Acceleration:
                    result = Derivative(times, Derivative(times, values)).Select(Math.Abs).ToArray();
                    break;
                default:
                    result = (double[])values.Clone();
                    double min = n == 0 ? 0 : result.Min(), max = n == 0 ? 0 : result.Max();
                    return result.Select(v => max > min ? (v - min) / (max - min) : 0).ToArray();
            }
            double peak = n == 0 ? 0 : result.Max();
            return result.Select(v => peak > 0 ? v / peak : 0).ToArray();
        }

        private static double[] Derivative(double[] t, double[] v)
        {
            int n = v.Length;
            double[] d = new double[n];
            for (int i = 0; i < n; i++)
            {
                int a = Math.Max(0, i - 1), b = Math.Min(n - 1, i + 1);
                d[i] = b > a && t[b] > t[a] ? (v[b] - v[a]) / (t[b] - t[a]) : 0;
            }
            return d;
        }
    }

    /// <summary>The curves read from a file: for each path, sample times in seconds and values.</summary>
    internal class AnimData : IAnimData
    {
        private class Curve
        {
            public string[] Path;
            public double[] Times;
            public double[] Values;
        }

        private readonly string[] m_columns;
        private readonly List<Curve> m_curves = new List<Curve>();
        private readonly Dictionary<string, float> m_durations = new Dictionary<string, float>();

        internal AnimData(params string[] columns)
        {
            m_columns = columns;
        }

        internal int Count { get { return m_curves.Count; } }

        internal void Add(string[] path, IList<double> times, IList<double> values)
        {
            m_curves.Add(new Curve { Path = path, Times = times.ToArray(), Values = values.ToArray() });
        }

        internal void SetDuration(string animationName, double seconds)
        {
            m_durations[animationName] = (float)seconds;
        }

        public string[] GetCurvePathItemNames()
        {
            return (string[])m_columns.Clone();
        }

        public List<string[]> GetCurvePaths()
        {
            return m_curves.Select(c => (string[])c.Path.Clone()).ToList();
        }

        public PointF[] GetCurvePoints(string[] curvePath, CurveProcessing.Type processingType)
        {
            Curve curve = Find(curvePath);
            double duration = GetAnimationDuration(curve.Path[0]);
            if (duration <= 0)
                duration = curve.Times.Length > 0 ? curve.Times.Last() : 0;
            double[] values = CurveProcessing.Apply(processingType, curve.Times, curve.Values);
            PointF[] points = new PointF[values.Length];
            for (int i = 0; i < points.Length; i++)
                points[i] = new PointF(duration > 0 ? (float)Math.Min(1, Math.Max(0, curve.Times[i] / duration)) : 0f, (float)values[i]);
            return points;
        }

        public string GetCurveFriendlyName(string[] curvePath)
        {
            return string.Join(" ", Find(curvePath).Path.Skip(1).Where(s => s.Length > 0));
        }

        public float GetAnimationDuration(string animationName)
        {
            float duration;
            return m_durations.TryGetValue(animationName, out duration) ? duration : 0f;
        }

        private Curve Find(string[] curvePath)
        {
            Curve curve = m_curves.FirstOrDefault(c => c.Path.SequenceEqual(curvePath));
            if (curve == null)
                throw new ArgumentException("No curve has this path.", "curvePath");
            return curve;
        }

        internal static double Number(string text)
        {
            return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        internal static bool TryNumber(string text, out double value)
        {
            return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>Reads a file with a reader; a read error or an empty result gives null and a message.</summary>
        internal static IAnimData Import(string path, ref string error, Func<string, AnimData> read)
        {
            try
            {
                AnimData data = read(path);
                if (data.Count == 0)
                {
                    error = "No animation curve was found in " + System.IO.Path.GetFileName(path) + ".";
                    return null;
                }
                return data;
            }
            catch (Exception ex)
            {
                error = "Could not read " + System.IO.Path.GetFileName(path) + ": " + ex.Message;
                return null;
            }
        }
    }

    /// <summary>BVH motion capture: one curve per joint channel; the frame time sets the duration.</summary>
    public class BVHImporter : IAnimImporter
    {
        public IAnimData ImportFile(string path, ref string error)
        {
            return AnimData.Import(path, ref error, Read);
        }

        private static AnimData Read(string path)
        {
            string animation = Path.GetFileNameWithoutExtension(path);
            List<string[]> channels = new List<string[]>();
            string[] lines = File.ReadAllLines(path);
            string joint = null;
            int line = 0;
            for (; line < lines.Length; line++)
            {
                string[] words = lines[line].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "MOTION")
                    break;
                if ((words[0] == "ROOT" || words[0] == "JOINT") && words.Length > 1)
                    joint = string.Join(" ", words.Skip(1));
                else if (words[0] == "CHANNELS")
                    channels.AddRange(words.Skip(2).Select(c => new string[] { animation, joint, c }));
            }

            int frames = 0;
            double frameTime = 0;
            List<double[]> rows = new List<double[]>();
            for (line++; line < lines.Length; line++)
            {
                string text = lines[line].Trim();
                if (text.Length == 0)
                    continue;
                if (text.StartsWith("Frames:", StringComparison.OrdinalIgnoreCase))
                    frames = (int)AnimData.Number(text.Substring(7));
                else if (text.StartsWith("Frame Time:", StringComparison.OrdinalIgnoreCase))
                    frameTime = AnimData.Number(text.Substring(11));
                else
                    rows.Add(text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(AnimData.Number).ToArray());
            }
            if (frameTime <= 0)
                throw new FormatException("the file gives no frame time.");

            AnimData data = new AnimData("Animation", "Joint", "Channel");
            double[] times = Enumerable.Range(0, rows.Count).Select(i => i * frameTime).ToArray();
            for (int c = 0; c < channels.Count; c++)
                data.Add(channels[c], times, rows.Select(r => c < r.Length ? r[c] : 0).ToArray());
            data.SetDuration(animation, Math.Max(frames, rows.Count) * frameTime);
            return data;
        }
    }

    /// <summary>Houdini channels: .chan (a column per channel, at 24 frames per second since the format holds no rate) and ASCII .clip.</summary>
    public class HoudiniImporter : IAnimImporter
    {
        private const double CHAN_FRAME_RATE = 24.0;

        public IAnimData ImportFile(string path, ref string error)
        {
            return AnimData.Import(path, ref error, Read);
        }

        private static AnimData Read(string path)
        {
            string animation = Path.GetFileNameWithoutExtension(path);
            AnimData data = new AnimData("Animation", "Channel");
            string text = File.ReadAllText(path);
            if (text.TrimStart().StartsWith("{", StringComparison.Ordinal))
            {
                double rate = CHAN_FRAME_RATE;
                Match rateMatch = Regex.Match(text, @"\brate\s*=\s*([-+0-9.eE]+)");
                if (rateMatch.Success)
                    rate = AnimData.Number(rateMatch.Groups[1].Value);
                int length = 0;
                foreach (Match track in Regex.Matches(text, @"\{\s*name\s*=\s*(\S+)\s+data\s*=([^}]*)\}"))
                {
                    double[] values = track.Groups[2].Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(AnimData.Number).ToArray();
                    data.Add(new string[] { animation, track.Groups[1].Value }, values.Select((v, i) => i / rate).ToArray(), values);
                    length = Math.Max(length, values.Length);
                }
                Match lengthMatch = Regex.Match(text, @"\btracklength\s*=\s*(\d+)");
                if (lengthMatch.Success)
                    length = int.Parse(lengthMatch.Groups[1].Value, CultureInfo.InvariantCulture);
                data.SetDuration(animation, length / rate);
                return data;
            }
            if (text.IndexOf('\0') >= 0)
                throw new FormatException("binary clip files cannot be read; save the clip as ASCII.");

            List<double[]> rows = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0)
                .Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(AnimData.Number).ToArray()).ToList();
            int columns = rows.Count == 0 ? 0 : rows.Max(r => r.Length);
            double[] times = Enumerable.Range(0, rows.Count).Select(i => i / CHAN_FRAME_RATE).ToArray();
            for (int c = 0; c < columns; c++)
                data.Add(new string[] { animation, "channel" + (c + 1) }, times, rows.Select(r => c < r.Length ? r[c] : 0).ToArray());
            data.SetDuration(animation, rows.Count / CHAN_FRAME_RATE);
            return data;
        }
    }

    /// <summary>Spine projects: the numeric key values of each bone, slot and constraint timeline (colours as r, g, b, a).</summary>
    public class SpineImporter : IAnimImporter
    {
        public IAnimData ImportFile(string path, ref string error)
        {
            return AnimData.Import(path, ref error, Read);
        }

        private static AnimData Read(string path)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.MaxJsonLength = int.MaxValue;
            var root = serializer.DeserializeObject(File.ReadAllText(path)) as Dictionary<string, object>;
            AnimData data = new AnimData("Animation", "Kind", "Name", "Timeline", "Property");
            object animationsObject;
            if (root == null || !root.TryGetValue("animations", out animationsObject) || !(animationsObject is Dictionary<string, object>))
                return data;

            foreach (var animation in (Dictionary<string, object>)animationsObject)
            {
                double duration = 0;
                foreach (var kind in (animation.Value as Dictionary<string, object>) ?? new Dictionary<string, object>())
                {
                    foreach (var target in (kind.Value as Dictionary<string, object>) ?? new Dictionary<string, object>())
                    {
                        foreach (var timeline in (target.Value as Dictionary<string, object>) ?? new Dictionary<string, object>())
                        {
                            object[] keys = timeline.Value as object[];
                            if (keys == null)
                                continue;
                            var samples = new SortedDictionary<string, List<KeyValuePair<double, double>>>();
                            // Spine leaves out the values at their defaults (1 for a scale or a mix, else 0): a number
                            // that a key of the timeline gives is sampled at each of its keys.
                            var numbers = keys.OfType<Dictionary<string, object>>().SelectMany(k => k).Where(p => p.Key != "time" && p.Key != "curve" &&
                                !(p.Key.StartsWith("c", StringComparison.Ordinal) && p.Key.Length == 2) && (p.Value is int || p.Value is decimal || p.Value is double || p.Value is long)).Select(p => p.Key).Distinct().ToList();
                            foreach (var key in keys.OfType<Dictionary<string, object>>())
                            {
                                double time = key.ContainsKey("time") ? Convert.ToDouble(key["time"], CultureInfo.InvariantCulture) : 0;
                                duration = Math.Max(duration, time);
                                foreach (string name in numbers.Where(n => !key.ContainsKey(n)))
                                    Sample(samples, name, time, timeline.Key.StartsWith("scale", StringComparison.Ordinal) || name.IndexOf("mix", StringComparison.OrdinalIgnoreCase) >= 0 ? 1 : 0);
                                foreach (var property in key)
                                {
                                    if (property.Key == "time" || property.Key == "curve" || property.Key.StartsWith("c", StringComparison.Ordinal) && property.Key.Length == 2)
                                        continue;
                                    if (property.Value is string && Regex.IsMatch((string)property.Value, "^[0-9a-fA-F]{6}([0-9a-fA-F]{2})?$"))
                                    {
                                        string hex = (string)property.Value;
                                        string[] names = { "r", "g", "b", "a" };
                                        for (int i = 0; i < hex.Length / 2; i++)
                                            Sample(samples, property.Key + "." + names[i], time, Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255.0);
                                    }
                                    else if (property.Value is int || property.Value is decimal || property.Value is double || property.Value is long)
                                    {
                                        Sample(samples, property.Key, time, Convert.ToDouble(property.Value, CultureInfo.InvariantCulture));
                                    }
                                }
                            }
                            foreach (var property in samples)
                            {
                                data.Add(new string[] { animation.Key, kind.Key, target.Key, timeline.Key, property.Key },
                                    property.Value.Select(p => p.Key).ToList(), property.Value.Select(p => p.Value).ToList());
                            }
                        }
                    }
                }
                data.SetDuration(animation.Key, duration);
            }
            return data;
        }

        private static void Sample(SortedDictionary<string, List<KeyValuePair<double, double>>> samples, string property, double time, double value)
        {
            if (!samples.ContainsKey(property))
                samples[property] = new List<KeyValuePair<double, double>>();
            samples[property].Add(new KeyValuePair<double, double>(time, value));
        }
    }

    /// <summary>SpriteStudio animations: the numeric keys of each part attribute; fps and frame count set the duration.</summary>
    public class SpriteStudioImporter : IAnimImporter
    {
        public IAnimData ImportFile(string path, ref string error)
        {
            return AnimData.Import(path, ref error, Read);
        }

        private static AnimData Read(string path)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(path);
            AnimData data = new AnimData("Animation", "Part", "Attribute");
            double packFps = Value(document.SelectSingleNode("/*/settings/fps"), 30);
            foreach (XmlNode anime in document.SelectNodes("/*/animeList/anime"))
            {
                string name = Text(anime.SelectSingleNode("name"));
                double fps = Value(anime.SelectSingleNode("settings/fps"), packFps);
                double lastFrame = 0;
                foreach (XmlNode part in anime.SelectNodes("partAnimes/partAnime"))
                {
                    string partName = Text(part.SelectSingleNode("partName"));
                    foreach (XmlNode attribute in part.SelectNodes("attributes/attribute"))
                    {
                        List<double> times = new List<double>(), values = new List<double>();
                        foreach (XmlNode key in attribute.SelectNodes("key"))
                        {
                            double frame, value;
                            XmlAttribute time = key.Attributes["time"];
                            XmlNode valueNode = key.SelectSingleNode("value");
                            if (time == null || valueNode == null || valueNode.HasChildNodes && valueNode.FirstChild.NodeType == XmlNodeType.Element ||
                                !AnimData.TryNumber(time.Value, out frame) || !AnimData.TryNumber(valueNode.InnerText, out value))
                                continue;
                            times.Add(frame / fps);
                            values.Add(value);
                            lastFrame = Math.Max(lastFrame, frame);
                        }
                        if (times.Count > 0)
                            data.Add(new string[] { name, partName, attribute.Attributes["tag"] == null ? "" : attribute.Attributes["tag"].Value }, times, values);
                    }
                }
                double frameCount = Value(anime.SelectSingleNode("settings/frameCount"), lastFrame + 1);
                data.SetDuration(name, frameCount / fps);
            }
            return data;
        }

        private static string Text(XmlNode node)
        {
            return node == null ? "" : node.InnerText.Trim();
        }

        private static double Value(XmlNode node, double fallback)
        {
            double value;
            return node != null && AnimData.TryNumber(node.InnerText, out value) && value > 0 ? value : fallback;
        }
    }

    /// <summary>
    /// Unity animation clips saved as text: the position, rotation, Euler and scale curves of each
    /// object (a curve per component) and the float curves, sampled at the clip's sample rate
    /// along Unity's Hermite tangents.
    /// </summary>
    public class UnityImporter : IAnimImporter
    {
        private class Key
        {
            public double Time;
            public double[] Value, InSlope, OutSlope;
        }

        private static readonly Dictionary<string, string> VECTOR_SECTIONS = new Dictionary<string, string>
        {
            { "m_RotationCurves", "localRotation" },
            { "m_EulerCurves", "localEulerAngles" },
            { "m_PositionCurves", "localPosition" },
            { "m_ScaleCurves", "localScale" },
            { "m_FloatCurves", "" },
        };

        public IAnimData ImportFile(string path, ref string error)
        {
            return AnimData.Import(path, ref error, Read);
        }

        private static AnimData Read(string path)
        {
            string[] lines = File.ReadAllLines(path);
            // Unity can also save clips in binary form; this stub reads only the text form and
            // throws for any other file.
            if (lines.Length == 0 || !lines[0].StartsWith("%YAML", StringComparison.Ordinal))
                throw new FormatException("the clip is not saved as text (Asset Serialization: Force Text).");

            string clip = Path.GetFileNameWithoutExtension(path);
            double sampleRate = 60, stopTime = -1;
            var curves = new List<Tuple<string, string, List<Key>>>();
            string section = null, curvePath = "", attribute = "";
            List<Key> keys = null;
            Key key = null;
            foreach (string raw in lines)
            {
                Match top = Regex.Match(raw, @"^  (m_\w+):\s*(.*)$");
                if (top.Success)
                {
                    Flush(curves, section, ref keys, curvePath, attribute);
                    section = VECTOR_SECTIONS.ContainsKey(top.Groups[1].Value) ? top.Groups[1].Value : null;
                    if (top.Groups[1].Value == "m_Name")
                        clip = top.Groups[2].Value.Trim();
                    else if (top.Groups[1].Value == "m_SampleRate")
                        sampleRate = AnimData.Number(top.Groups[2].Value);
                    continue;
                }
                Match stop = Regex.Match(raw, @"^\s+m_StopTime:\s*(.*)$");
                if (stop.Success)
                    stopTime = AnimData.Number(stop.Groups[1].Value);
                if (section == null)
                    continue;

                string line = raw.Trim();
                if (line.StartsWith("- curve:", StringComparison.Ordinal))
                {
                    Flush(curves, section, ref keys, curvePath, attribute);
                    keys = new List<Key>();
                    curvePath = "";
                    attribute = "";
                }
                else if (keys != null && (line.StartsWith("- serializedVersion:", StringComparison.Ordinal) && raw.StartsWith("      -", StringComparison.Ordinal) || line.StartsWith("- time:", StringComparison.Ordinal)))
                {
                    key = new Key();
                    keys.Add(key);
                    if (line.StartsWith("- time:", StringComparison.Ordinal))
                        key.Time = AnimData.Number(line.Substring(7));
                }
                else if (key != null && line.StartsWith("time:", StringComparison.Ordinal))
                    key.Time = AnimData.Number(line.Substring(5));
                else if (key != null && line.StartsWith("value:", StringComparison.Ordinal))
                    key.Value = Vector(line.Substring(6));
                else if (key != null && line.StartsWith("inSlope:", StringComparison.Ordinal))
                    key.InSlope = Vector(line.Substring(8));
                else if (key != null && line.StartsWith("outSlope:", StringComparison.Ordinal))
                    key.OutSlope = Vector(line.Substring(9));
                else if (line.StartsWith("m_PreInfinity:", StringComparison.Ordinal))
                    key = null;
                else if (raw.StartsWith("    path:", StringComparison.Ordinal))
                    curvePath = line.Substring(5).Trim();
                else if (raw.StartsWith("    attribute:", StringComparison.Ordinal))
                    attribute = line.Substring(10).Trim();
            }
            Flush(curves, section, ref keys, curvePath, attribute);

            AnimData data = new AnimData("Clip", "Object", "Property");
            double duration = 0;
            foreach (var curve in curves)
            {
                List<Key> curveKeys = curve.Item3.Where(k => k.Value != null).OrderBy(k => k.Time).ToList();
                if (curveKeys.Count == 0)
                    continue;
                duration = Math.Max(duration, curveKeys.Last().Time);
                int components = curveKeys[0].Value.Length;
                string[] names = components == 1 ? new string[] { "" } : new string[] { ".x", ".y", ".z", ".w" };
                double start = curveKeys[0].Time, end = curveKeys.Last().Time;
                int count = Math.Max(1, (int)Math.Round((end - start) * sampleRate)) + 1;
                double[] times = Enumerable.Range(0, count).Select(i => end > start ? start + (end - start) * i / (count - 1) : start).ToArray();
                for (int c = 0; c < components; c++)
                {
                    double[] values = times.Select(t => Evaluate(curveKeys, c, t)).ToArray();
                    data.Add(new string[] { clip, curve.Item1.Length == 0 ? "(root)" : curve.Item1, curve.Item2 + names[c] }, times, values);
                }
            }
            data.SetDuration(clip, stopTime > 0 ? stopTime : duration);
            return data;
        }

        private static void Flush(List<Tuple<string, string, List<Key>>> curves, string section, ref List<Key> keys, string curvePath, string attribute)
        {
            if (keys != null && section != null)
                curves.Add(Tuple.Create(curvePath, section == "m_FloatCurves" ? attribute : VECTOR_SECTIONS[section], keys));
            keys = null;
        }

        /// <summary>A scalar ("0.5") or a vector ("{x: 0, y: 1, z: 0}") as its components.</summary>
        private static double[] Vector(string text)
        {
            text = text.Trim();
            if (!text.StartsWith("{", StringComparison.Ordinal))
                return new double[] { AnimData.Number(text) };
            return Regex.Matches(text, @"\b[xyzw]:\s*([^,}]+)").Cast<Match>().Select(m => AnimData.Number(m.Groups[1].Value)).ToArray();
        }

        /// <summary>Unity's curve evaluation: Hermite between keys along their tangents, constant where a tangent is infinite.</summary>
        private static double Evaluate(List<Key> keys, int component, double time)
        {
            if (time <= keys[0].Time)
                return keys[0].Value[component];
            for (int i = 0; i + 1 < keys.Count; i++)
            {
                Key a = keys[i], b = keys[i + 1];
                if (time > b.Time)
                    continue;
                double dt = b.Time - a.Time;
                double v0 = a.Value[component], v1 = b.Value[component];
                double m0 = a.OutSlope == null ? 0 : a.OutSlope[component], m1 = b.InSlope == null ? 0 : b.InSlope[component];
                if (dt <= 0 || double.IsInfinity(m0) || double.IsInfinity(m1))
                    return v0;
                double s = (time - a.Time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * v0 + (s3 - 2 * s2 + s) * dt * m0 + (-2 * s3 + 3 * s2) * v1 + (s3 - s2) * dt * m1;
            }
            return keys.Last().Value[component];
        }
    }

    /// <summary>FBX files are binary, and a reader would outgrow all its callers: this importer says it cannot read them.</summary>
    public class FBXImporter : IAnimImporter
    {
        public IAnimData ImportFile(string path, ref string error)
        {
            // This stub fails for every path without opening the file, so callers must handle a
            // null result for .fbx input.
            error = "FBX files cannot be read by this version. Please export the animation as BVH or Houdini channels.";
            return null;
        }
    }
}
