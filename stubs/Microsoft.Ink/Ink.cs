// Stands in for Microsoft.Ink (the Tablet PC SDK's ink objects: Ink, Stroke, Strokes, Renderer,
// DrawingAttributes, tablets and packet properties). Ink, Stroke and Strokes keep their packets for
// real. Ink.Save/Ink.Load round-trip the strokes in a format of this stand-in's own (a small binary
// layout, or that layout in Base64 text ending with a NUL for Base64InkSerializedFormat), since
// patch files store strokes. The only tablet is the mouse: coordinates are in ink space
// (HIMETRIC, 0.01 mm).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Ink
{
    public static class PacketProperty
    {
        public static readonly Guid X = new Guid("598a6a8f-52c0-4ba0-93af-af357411a561");
        public static readonly Guid Y = new Guid("b53f9f75-04e0-4498-a7ee-c30dbb5a9011");
        public static readonly Guid Z = new Guid("735adb30-0ebb-4788-a0e4-0f316490055d");
        public static readonly Guid PacketStatus = new Guid("6e0e07bf-afe7-4cf7-87d1-af6446208418");
        public static readonly Guid TimerTick = new Guid("436510c5-fed3-45d1-8b76-71d3ea7a829d");
        public static readonly Guid SerialNumber = new Guid("78a81b56-0935-4493-baae-00541a8a16c4");
        public static readonly Guid NormalPressure = new Guid("7307502d-f9f4-4e18-b3f2-2ce1b1a3610c");
        public static readonly Guid TangentPressure = new Guid("6da4488b-5244-41ec-905b-32d89ab80809");
        public static readonly Guid ButtonPressure = new Guid("8b7fefc4-96aa-4bfe-ac26-8a5f0be07bf5");
        public static readonly Guid XTiltOrientation = new Guid("a8d07b3a-8bf0-40b0-95a9-b80a6bb787bf");
        public static readonly Guid YTiltOrientation = new Guid("0e932389-1d77-43af-ac00-5b950d6d4b2d");
        public static readonly Guid AzimuthOrientation = new Guid("029123b4-8828-410b-b250-a0536595e5dc");
        public static readonly Guid AltitudeOrientation = new Guid("82dec5c7-f6ba-4906-894f-66d68dfc456c");
        public static readonly Guid TwistOrientation = new Guid("0d324960-13b2-41e4-ace6-7ae9d43d2d3b");
        public static readonly Guid PitchRotation = new Guid("7f7e57b7-be37-4be1-a356-7a84160e1893");
        public static readonly Guid RollRotation = new Guid("5d5d5e56-6ba9-4c5b-9fb0-851c91714e56");
        public static readonly Guid YawRotation = new Guid("6a849980-7c3a-45b7-aa82-90a262950e89");
    }

    public enum PersistenceFormat
    {
        InkSerializedFormat = 0,
        Base64InkSerializedFormat = 1,
    }

    public enum TabletDeviceKind
    {
        Mouse = 0,
        Pen = 1,
        Touch = 2,
    }

    [Flags]
    public enum TabletHardwareCapabilities
    {
        Integrated = 0x1,
        CursorMustTouch = 0x2,
        HardProximity = 0x4,
        CursorsHavePhysicalIds = 0x8,
    }

    public enum TabletPropertyMetricUnit
    {
        Default = 0,
        Inches = 1,
        Centimeters = 2,
        Degrees = 3,
        Radians = 4,
        Seconds = 5,
        Pounds = 6,
        Grams = 7,
    }

    public struct TabletPropertyMetrics
    {
        public int Minimum;
        public int Maximum;
        public TabletPropertyMetricUnit Units;
        public float Resolution;
    }

    public class TabletPropertyDescription
    {
        private readonly Guid m_id;
        private readonly TabletPropertyMetrics m_metrics;

        public TabletPropertyDescription(Guid propertyId, TabletPropertyMetrics metrics)
        {
            m_id = propertyId;
            m_metrics = metrics;
        }

        public Guid PacketPropertyId { get { return m_id; } }
        public TabletPropertyMetrics TabletPropertyMetrics { get { return m_metrics; } }
    }

    public class TabletPropertyDescriptionCollection : IEnumerable<TabletPropertyDescription>
    {
        private readonly List<TabletPropertyDescription> m_items = new List<TabletPropertyDescription>();
        private readonly float m_inkToDeviceScaleX;
        private readonly float m_inkToDeviceScaleY;

        public TabletPropertyDescriptionCollection()
            : this(1.0f, 1.0f)
        {
        }

        public TabletPropertyDescriptionCollection(float inkToDeviceScaleX, float inkToDeviceScaleY)
        {
            m_inkToDeviceScaleX = inkToDeviceScaleX;
            m_inkToDeviceScaleY = inkToDeviceScaleY;
        }

        public float InkToDeviceScaleX { get { return m_inkToDeviceScaleX; } }
        public float InkToDeviceScaleY { get { return m_inkToDeviceScaleY; } }
        public int Count { get { return m_items.Count; } }
        public TabletPropertyDescription this[int index] { get { return m_items[index]; } }

        public int Add(TabletPropertyDescription value)
        {
            m_items.Add(value);
            return m_items.Count - 1;
        }

        public IEnumerator<TabletPropertyDescription> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A tablet. The only one here is the mouse, which reports X, Y and TimerTick.</summary>
    public class Tablet
    {
        internal static readonly Tablet Mouse = new Tablet();

        private readonly Dictionary<Guid, TabletPropertyMetrics> m_properties = new Dictionary<Guid, TabletPropertyMetrics>();

        private Tablet()
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            m_properties.Add(PacketProperty.X, new TabletPropertyMetrics { Minimum = 0, Maximum = screen.Width * 2540 / 96, Units = TabletPropertyMetricUnit.Centimeters, Resolution = 1000f });
            m_properties.Add(PacketProperty.Y, new TabletPropertyMetrics { Minimum = 0, Maximum = screen.Height * 2540 / 96, Units = TabletPropertyMetricUnit.Centimeters, Resolution = 1000f });
            m_properties.Add(PacketProperty.TimerTick, new TabletPropertyMetrics { Minimum = 0, Maximum = int.MaxValue, Units = TabletPropertyMetricUnit.Seconds, Resolution = 1000f });
        }

        public string Name { get { return "Mouse"; } }
        public string PlugAndPlayId { get { return "Mouse"; } }
        public TabletHardwareCapabilities HardwareCapabilities { get { return TabletHardwareCapabilities.Integrated | TabletHardwareCapabilities.HardProximity; } }
        public TabletDeviceKind DeviceKind { get { return TabletDeviceKind.Mouse; } }

        public Rectangle MaximumInputRectangle
        {
            get { return new Rectangle(0, 0, m_properties[PacketProperty.X].Maximum, m_properties[PacketProperty.Y].Maximum); }
        }

        public bool IsPacketPropertySupported(Guid id)
        {
            return m_properties.ContainsKey(id);
        }

        public TabletPropertyMetrics GetPropertyMetrics(Guid id)
        {
            if (!m_properties.ContainsKey(id))
                throw new ArgumentException("The packet property is not supported by this tablet.", "id");
            return m_properties[id];
        }
    }

    /// <summary>
    /// This stub always lists exactly one tablet, the mouse, unlike the SDK, which enumerates every
    /// tablet installed on the system.
    /// </summary>
    public class Tablets : IEnumerable<Tablet>
    {
        public Tablet DefaultTablet { get { return Tablet.Mouse; } }
        public int Count { get { return 1; } }

        public IEnumerator<Tablet> GetEnumerator()
        {
            yield return Tablet.Mouse;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public enum PenTip
    {
        Ball = 0,
        Rectangle = 1,
    }

    public class DrawingAttributes
    {
        public DrawingAttributes()
        {
            Width = 53f;
            Height = 1f;
            Color = Color.Black;
            AntiAliased = true;
            PenTip = PenTip.Ball;
        }

        public float Width { get; set; }
        public float Height { get; set; }
        public Color Color { get; set; }
        public bool AntiAliased { get; set; }
        public PenTip PenTip { get; set; }

        public DrawingAttributes Clone()
        {
            return (DrawingAttributes)MemberwiseClone();
        }
    }

    public class ExtendedProperty
    {
        private readonly Guid m_id;

        internal ExtendedProperty(Guid id, object data)
        {
            m_id = id;
            Data = data;
        }

        public Guid Id { get { return m_id; } }
        public object Data { get; set; }
    }

    public class ExtendedProperties : IEnumerable<ExtendedProperty>
    {
        private readonly List<ExtendedProperty> m_items = new List<ExtendedProperty>();

        internal ExtendedProperties()
        {
        }

        public int Count { get { return m_items.Count; } }

        public ExtendedProperty this[Guid id]
        {
            get
            {
                ExtendedProperty property = m_items.Find(p => p.Id == id);
                if (property == null)
                    throw new ArgumentException("The extended property does not exist.", "id");
                return property;
            }
        }

        public ExtendedProperty Add(Guid id, object data)
        {
            ExtendedProperty property = m_items.Find(p => p.Id == id);
            if (property != null)
            {
                property.Data = data;
                return property;
            }
            property = new ExtendedProperty(id, data);
            m_items.Add(property);
            return property;
        }

        public bool Contains(Guid id)
        {
            return m_items.Exists(p => p.Id == id);
        }

        public bool DoesPropertyExist(Guid id)
        {
            return Contains(id);
        }

        public IEnumerator<ExtendedProperty> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>One stroke: a flat array of packets, PacketSize ints each, laid out by PacketDescription.</summary>
    public class Stroke
    {
        private readonly Guid[] m_description;
        private readonly TabletPropertyMetrics[] m_metrics;
        private int[] m_packets;
        private readonly ExtendedProperties m_extendedProperties = new ExtendedProperties();

        internal Stroke(Guid[] description, TabletPropertyMetrics[] metrics, int[] packets)
        {
            m_description = description;
            m_metrics = metrics;
            m_packets = packets;
            DrawingAttributes = new DrawingAttributes();
        }

        public Guid[] PacketDescription { get { return (Guid[])m_description.Clone(); } }
        public int PacketSize { get { return m_description.Length; } }
        public int PacketCount { get { return m_description.Length == 0 ? 0 : m_packets.Length / m_description.Length; } }
        public DrawingAttributes DrawingAttributes { get; set; }
        public ExtendedProperties ExtendedProperties { get { return m_extendedProperties; } }
        internal TabletPropertyMetrics[] Metrics { get { return m_metrics; } }

        public int[] GetPacketData()
        {
            return (int[])m_packets.Clone();
        }

        public int[] GetPacketData(int index)
        {
            int[] packet = new int[PacketSize];
            Array.Copy(m_packets, index * PacketSize, packet, 0, PacketSize);
            return packet;
        }

        public TabletPropertyMetrics GetPacketDescriptionPropertyMetrics(Guid id)
        {
            int index = Array.IndexOf(m_description, id);
            if (index < 0)
                throw new ArgumentException("The stroke has no such packet property.", "id");
            return m_metrics[index];
        }

        public int[] GetPacketValuesByProperty(Guid id)
        {
            int index = Array.IndexOf(m_description, id);
            if (index < 0)
                throw new ArgumentException("The stroke has no such packet property.", "id");
            int[] values = new int[PacketCount];
            for (int i = 0; i < values.Length; i++)
                values[i] = m_packets[i * PacketSize + index];
            return values;
        }

        public int SetPacketValuesByProperty(Guid id, int[] values)
        {
            int index = Array.IndexOf(m_description, id);
            if (index < 0)
                throw new ArgumentException("The stroke has no such packet property.", "id");
            int count = Math.Min(values.Length, PacketCount);
            for (int i = 0; i < count; i++)
                m_packets[i * PacketSize + index] = values[i];
            return count;
        }

        public Point[] GetPoints()
        {
            int ix = Array.IndexOf(m_description, PacketProperty.X);
            int iy = Array.IndexOf(m_description, PacketProperty.Y);
            Point[] points = new Point[PacketCount];
            for (int i = 0; i < points.Length; i++)
                points[i] = new Point(m_packets[i * PacketSize + ix], m_packets[i * PacketSize + iy]);
            return points;
        }

        public Rectangle GetBoundingBox()
        {
            Point[] points = GetPoints();
            if (points.Length == 0)
                return Rectangle.Empty;
            int left = points.Min(p => p.X), top = points.Min(p => p.Y);
            return new Rectangle(left, top, points.Max(p => p.X) - left, points.Max(p => p.Y) - top);
        }

        /// <summary>Maps every point through f, in ink space.</summary>
        private void Transform(Func<PointF, PointF> f)
        {
            int ix = Array.IndexOf(m_description, PacketProperty.X);
            int iy = Array.IndexOf(m_description, PacketProperty.Y);
            for (int i = 0; i < PacketCount; i++)
            {
                PointF p = f(new PointF(m_packets[i * PacketSize + ix], m_packets[i * PacketSize + iy]));
                m_packets[i * PacketSize + ix] = (int)Math.Round(p.X);
                m_packets[i * PacketSize + iy] = (int)Math.Round(p.Y);
            }
        }

        public void Scale(float scaleX, float scaleY)
        {
            Transform(p => new PointF(p.X * scaleX, p.Y * scaleY));
        }

        public void Rotate(float degrees, Point point)
        {
            double radians = degrees * Math.PI / 180.0;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            Transform(p => new PointF(point.X + (p.X - point.X) * cos - (p.Y - point.Y) * sin,
                                      point.Y + (p.X - point.X) * sin + (p.Y - point.Y) * cos));
        }

        public void ScaleToRectangle(Rectangle rectangle)
        {
            Rectangle box = GetBoundingBox();
            float sx = box.Width == 0 ? 1f : (float)rectangle.Width / box.Width;
            float sy = box.Height == 0 ? 1f : (float)rectangle.Height / box.Height;
            Transform(p => new PointF(rectangle.X + (p.X - box.X) * sx, rectangle.Y + (p.Y - box.Y) * sy));
        }

        internal Stroke Clone()
        {
            Stroke copy = new Stroke(m_description, m_metrics, (int[])m_packets.Clone());
            copy.DrawingAttributes = DrawingAttributes.Clone();
            foreach (ExtendedProperty property in m_extendedProperties)
                copy.ExtendedProperties.Add(property.Id, property.Data);
            return copy;
        }
    }

    public class Strokes : IEnumerable<Stroke>
    {
        private readonly List<Stroke> m_items = new List<Stroke>();

        internal Strokes()
        {
        }

        internal List<Stroke> Items { get { return m_items; } }

        public int Count { get { return m_items.Count; } }
        public Stroke this[int index] { get { return m_items[index]; } }

        public int Add(Stroke stroke)
        {
            m_items.Add(stroke);
            return m_items.Count - 1;
        }

        public void Remove(Stroke stroke)
        {
            m_items.Remove(stroke);
        }

        public bool Contains(Stroke stroke)
        {
            return m_items.Contains(stroke);
        }

        public void CopyTo(Stroke[] array, int index)
        {
            m_items.CopyTo(array, index);
        }

        public void Scale(float scaleX, float scaleY)
        {
            foreach (Stroke stroke in m_items)
                stroke.Scale(scaleX, scaleY);
        }

        public IEnumerator<Stroke> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Ink : IDisposable
    {
        private static readonly byte[] MAGIC = Encoding.ASCII.GetBytes("GSINK1");

        private readonly Strokes m_strokes = new Strokes();

        public Strokes Strokes { get { return m_strokes; } }

        public Stroke CreateStroke(int[] packetData, TabletPropertyDescriptionCollection tabletPropertyDescriptionCollection)
        {
            Guid[] description = tabletPropertyDescriptionCollection.Select(d => d.PacketPropertyId).ToArray();
            TabletPropertyMetrics[] metrics = tabletPropertyDescriptionCollection.Select(d => d.TabletPropertyMetrics).ToArray();
            if (description.Length == 0 || packetData.Length % description.Length != 0)
                throw new ArgumentException("The packet data does not match the packet description.", "packetData");
            Stroke stroke = new Stroke(description, metrics, (int[])packetData.Clone());
            m_strokes.Add(stroke);
            return stroke;
        }

        public void DeleteStroke(Stroke stroke)
        {
            m_strokes.Remove(stroke);
        }

        public void DeleteStrokes()
        {
            m_strokes.Items.Clear();
        }

        public void DeleteStrokes(Strokes strokes)
        {
            foreach (Stroke stroke in strokes.ToList())
                m_strokes.Remove(stroke);
        }

        public Ink Clone()
        {
            Ink copy = new Ink();
            foreach (Stroke stroke in m_strokes)
                copy.m_strokes.Add(stroke.Clone());
            return copy;
        }

        public byte[] Save()
        {
            return Save(PersistenceFormat.InkSerializedFormat);
        }

        /// <summary>
        /// InkSerializedFormat gives this stand-in's binary layout; Base64InkSerializedFormat gives
        /// that layout as Base64 text followed by a NUL byte, as the Tablet PC SDK ends it.
        /// </summary>
        public byte[] Save(PersistenceFormat format)
        {
            byte[] binary;
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(MAGIC);
                writer.Write(m_strokes.Count);
                foreach (Stroke stroke in m_strokes)
                {
                    Guid[] description = stroke.PacketDescription;
                    writer.Write(description.Length);
                    for (int i = 0; i < description.Length; i++)
                    {
                        writer.Write(description[i].ToByteArray());
                        writer.Write(stroke.Metrics[i].Minimum);
                        writer.Write(stroke.Metrics[i].Maximum);
                        writer.Write((int)stroke.Metrics[i].Units);
                        writer.Write(stroke.Metrics[i].Resolution);
                    }
                    int[] packets = stroke.GetPacketData();
                    writer.Write(packets.Length);
                    foreach (int value in packets)
                        writer.Write(value);
                    DrawingAttributes attributes = stroke.DrawingAttributes;
                    writer.Write(attributes.Color.ToArgb());
                    writer.Write(attributes.Width);
                    writer.Write(attributes.Height);
                    writer.Write(attributes.AntiAliased);
                    writer.Write((int)attributes.PenTip);
                    writer.Write(stroke.ExtendedProperties.Count);
                    foreach (ExtendedProperty property in stroke.ExtendedProperties)
                    {
                        writer.Write(property.Id.ToByteArray());
                        // Extended property data is stored only as text in this stub, so after
                        // Load every Data value comes back as a string, unlike the SDK's
                        // serialized format, which keeps the stored type.
                        writer.Write(property.Data == null ? "" : property.Data.ToString());
                    }
                }
                writer.Flush();
                binary = stream.ToArray();
            }
            if (format == PersistenceFormat.Base64InkSerializedFormat)
                return Encoding.ASCII.GetBytes(Convert.ToBase64String(binary) + "\0");
            return binary;
        }

        /// <summary>Reads either format written by Save; the strokes read replace those held.</summary>
        public void Load(byte[] data)
        {
            byte[] binary = data;
            if (data.Length < MAGIC.Length || !data.Take(MAGIC.Length).SequenceEqual(MAGIC))
                binary = Convert.FromBase64String(Encoding.ASCII.GetString(data).TrimEnd('\0').Trim());

            List<Stroke> strokes = new List<Stroke>();
            using (BinaryReader reader = new BinaryReader(new MemoryStream(binary)))
            {
                // Ink Serialized Format data written by the SDK throws here, since this stub reads
                // only its own layout.
                if (!reader.ReadBytes(MAGIC.Length).SequenceEqual(MAGIC))
                    throw new FormatException("The data is not ink saved by Ink.Save.");
                int strokeCount = reader.ReadInt32();
                for (int s = 0; s < strokeCount; s++)
                {
                    int propertyCount = reader.ReadInt32();
                    Guid[] description = new Guid[propertyCount];
                    TabletPropertyMetrics[] metrics = new TabletPropertyMetrics[propertyCount];
                    for (int i = 0; i < propertyCount; i++)
                    {
                        description[i] = new Guid(reader.ReadBytes(16));
                        metrics[i].Minimum = reader.ReadInt32();
                        metrics[i].Maximum = reader.ReadInt32();
                        metrics[i].Units = (TabletPropertyMetricUnit)reader.ReadInt32();
                        metrics[i].Resolution = reader.ReadSingle();
                    }
                    int[] packets = new int[reader.ReadInt32()];
                    for (int i = 0; i < packets.Length; i++)
                        packets[i] = reader.ReadInt32();
                    Stroke stroke = new Stroke(description, metrics, packets);
                    stroke.DrawingAttributes.Color = Color.FromArgb(reader.ReadInt32());
                    stroke.DrawingAttributes.Width = reader.ReadSingle();
                    stroke.DrawingAttributes.Height = reader.ReadSingle();
                    stroke.DrawingAttributes.AntiAliased = reader.ReadBoolean();
                    stroke.DrawingAttributes.PenTip = (PenTip)reader.ReadInt32();
                    int extendedCount = reader.ReadInt32();
                    for (int i = 0; i < extendedCount; i++)
                    {
                        Guid id = new Guid(reader.ReadBytes(16));
                        stroke.ExtendedProperties.Add(id, reader.ReadString());
                    }
                    strokes.Add(stroke);
                }
            }
            m_strokes.Items.Clear();
            m_strokes.Items.AddRange(strokes);
        }

        /// <summary>
        /// Empty in this stub, whereas the SDK's Ink releases its underlying ink object here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>Draws strokes and converts between ink space (0.01 mm) and pixels at the device's DPI.</summary>
    public class Renderer
    {
        private const float HIMETRIC_PER_INCH = 2540f;

        public void Draw(Graphics g, Stroke stroke, DrawingAttributes drawingAttributes)
        {
            Point[] points = stroke.GetPoints();
            if (points.Length == 0)
                return;
            PointF[] pixels = points.Select(p => new PointF(p.X * g.DpiX / HIMETRIC_PER_INCH, p.Y * g.DpiY / HIMETRIC_PER_INCH)).ToArray();
            float width = Math.Max(1f, drawingAttributes.Width * g.DpiX / HIMETRIC_PER_INCH);

            SmoothingMode smoothing = g.SmoothingMode;
            g.SmoothingMode = drawingAttributes.AntiAliased ? SmoothingMode.AntiAlias : SmoothingMode.None;
            using (Pen pen = new Pen(drawingAttributes.Color, width))
            {
                LineCap cap = drawingAttributes.PenTip == PenTip.Ball ? LineCap.Round : LineCap.Square;
                pen.StartCap = cap;
                pen.EndCap = cap;
                pen.LineJoin = LineJoin.Round;
                if (pixels.Length == 1)
                {
                    using (Brush brush = new SolidBrush(drawingAttributes.Color))
                        g.FillEllipse(brush, pixels[0].X - width / 2, pixels[0].Y - width / 2, width, width);
                }
                else
                {
                    g.DrawLines(pen, pixels);
                }
            }
            g.SmoothingMode = smoothing;
        }

        /// <summary>
        /// This stub converts at the device DPI alone, unlike the SDK's Renderer, which also
        /// applies its view and object transforms.
        /// </summary>
        public void InkSpaceToPixel(Graphics g, ref Point[] points)
        {
            for (int i = 0; i < points.Length; i++)
                points[i] = new Point((int)Math.Round(points[i].X * g.DpiX / HIMETRIC_PER_INCH), (int)Math.Round(points[i].Y * g.DpiY / HIMETRIC_PER_INCH));
        }

        public void InkSpaceToPixel(IntPtr handle, ref Point[] points)
        {
            using (Graphics g = Graphics.FromHwnd(handle))
                InkSpaceToPixel(g, ref points);
        }

        public void PixelToInkSpace(Graphics g, ref Point point)
        {
            point = new Point((int)Math.Round(point.X * HIMETRIC_PER_INCH / g.DpiX), (int)Math.Round(point.Y * HIMETRIC_PER_INCH / g.DpiY));
        }
    }
}
