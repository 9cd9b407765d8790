// Stands in for Microsoft.StylusInput and Microsoft.StylusInput.PluginData (the Tablet PC SDK's
// real-time stylus). With no pen here, the mouse is the stylus: on the attached control, a left
// button press reaches the plug-ins as StylusDown, moves while pressed as Packets, the release as
// StylusUp, and moves with no button as InAirPackets, so drawing with the mouse makes strokes.
// Each packet holds the packet properties asked for with SetDesiredPacketDescription that the
// mouse reports (X, Y in ink space, 0.01 mm, and TimerTick in ms since the button went down).
// Plug-ins are called on the UI thread, the synchronous ones first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Ink;
using Microsoft.StylusInput.PluginData;

namespace Microsoft.StylusInput
{
    [Flags]
    public enum DataInterestMask
    {
        None = 0,
        Error = 0x1,
        RealTimeStylusEnabled = 0x2,
        RealTimeStylusDisabled = 0x4,
        StylusOutOfRange = 0x8,
        InAirPackets = 0x10,
        StylusInRange = 0x20,
        StylusDown = 0x40,
        Packets = 0x80,
        StylusUp = 0x100,
        StylusButtonUp = 0x200,
        StylusButtonDown = 0x400,
        SystemGesture = 0x800,
        TabletAdded = 0x1000,
        TabletRemoved = 0x2000,
        CustomStylusDataAdded = 0x4000,
        AllData = 0x7fff,
    }

    public enum StylusQueues
    {
        AsyncQueue = 1,
        SyncQueue = 2,
    }

    public interface IStylusPlugin
    {
        DataInterestMask DataInterest { get; }
        void RealTimeStylusEnabled(RealTimeStylus sender, RealTimeStylusEnabledData data);
        void RealTimeStylusDisabled(RealTimeStylus sender, RealTimeStylusDisabledData data);
        void StylusInRange(RealTimeStylus sender, StylusInRangeData data);
        void StylusOutOfRange(RealTimeStylus sender, StylusOutOfRangeData data);
        void StylusDown(RealTimeStylus sender, StylusDownData data);
        void StylusUp(RealTimeStylus sender, StylusUpData data);
        void StylusButtonDown(RealTimeStylus sender, StylusButtonDownData data);
        void StylusButtonUp(RealTimeStylus sender, StylusButtonUpData data);
        void InAirPackets(RealTimeStylus sender, InAirPacketsData data);
        void Packets(RealTimeStylus sender, PacketsData data);
        void SystemGesture(RealTimeStylus sender, SystemGestureData data);
        void TabletAdded(RealTimeStylus sender, TabletAddedData data);
        void TabletRemoved(RealTimeStylus sender, TabletRemovedData data);
        void CustomStylusDataAdded(RealTimeStylus sender, CustomStylusData data);
        void Error(RealTimeStylus sender, ErrorData data);
    }

    public interface IStylusSyncPlugin : IStylusPlugin
    {
    }

    public interface IStylusAsyncPlugin : IStylusPlugin
    {
    }

    public class StylusSyncPluginCollection : IEnumerable<IStylusSyncPlugin>
    {
        private readonly List<IStylusSyncPlugin> m_items = new List<IStylusSyncPlugin>();

        internal StylusSyncPluginCollection()
        {
        }

        public int Count { get { return m_items.Count; } }

        public void Add(IStylusSyncPlugin plugin)
        {
            m_items.Add(plugin);
        }

        public IEnumerator<IStylusSyncPlugin> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class StylusAsyncPluginCollection : IEnumerable<IStylusAsyncPlugin>
    {
        private readonly List<IStylusAsyncPlugin> m_items = new List<IStylusAsyncPlugin>();

        internal StylusAsyncPluginCollection()
        {
        }

        public int Count { get { return m_items.Count; } }

        public void Add(IStylusAsyncPlugin plugin)
        {
            m_items.Add(plugin);
        }

        public IEnumerator<IStylusAsyncPlugin> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class StylusButtons
    {
        private readonly Guid[] m_ids;
        private readonly string[] m_names;

        internal StylusButtons(int count, Guid[] ids, string[] names)
        {
            m_ids = ids;
            m_names = names;
        }

        public int Count { get { return m_ids.Length; } }
        public string GetName(int index) { return m_names[index]; }
        public Guid GetId(int index) { return m_ids[index]; }
    }

    public class Stylus
    {
        private readonly int m_tabletContextId;
        private readonly int m_id;
        private readonly bool m_inverted;
        private readonly string m_name;
        private readonly StylusButtons m_buttons;

        internal Stylus(int tabletContextId, int id, bool inverted, string name, StylusButtons buttons)
        {
            m_tabletContextId = tabletContextId;
            m_id = id;
            m_inverted = inverted;
            m_name = name;
            m_buttons = buttons;
        }

        public int TabletContextId { get { return m_tabletContextId; } }
        public int Id { get { return m_id; } }
        public bool Inverted { get { return m_inverted; } }
        public string Name { get { return m_name; } }
        public StylusButtons Buttons { get { return m_buttons; } }
    }

    public class RealTimeStylus : IDisposable
    {
        /// <summary>Tablet context id of the mouse, the only tablet.</summary>
        private const int MOUSE_CONTEXT_ID = 1;
        private const float HIMETRIC_PER_INCH = 2540f;

        private readonly Control m_control;
        private readonly StylusSyncPluginCollection m_syncPlugins = new StylusSyncPluginCollection();
        private readonly StylusAsyncPluginCollection m_asyncPlugins = new StylusAsyncPluginCollection();
        private readonly Stylus m_mouseStylus;
        private Guid[] m_desiredPacketDescription = new Guid[] { PacketProperty.X, PacketProperty.Y, PacketProperty.NormalPressure };
        private bool m_enabled;
        private bool m_down;
        private int m_downTick;
        private float m_dpiX = 96f, m_dpiY = 96f;

        public RealTimeStylus(Control attachedControl)
        {
            m_control = attachedControl;
            m_mouseStylus = new Stylus(MOUSE_CONTEXT_ID, 1, false, "Mouse",
                new StylusButtons(2, new Guid[] { Guid.NewGuid(), Guid.NewGuid() }, new string[] { "Left", "Right" }));
        }

        public StylusSyncPluginCollection SyncPluginCollection { get { return m_syncPlugins; } }
        public StylusAsyncPluginCollection AsyncPluginCollection { get { return m_asyncPlugins; } }

        public bool Enabled
        {
            get { return m_enabled; }
            set
            {
                if (value == m_enabled)
                    return;
                m_enabled = value;
                // Turning the stylus on or off calls no plug-in here, while the real stylus sends
                // plug-ins RealTimeStylusEnabled and RealTimeStylusDisabled.
                if (value)
                {
                    using (Graphics g = m_control.CreateGraphics())
                    {
                        m_dpiX = g.DpiX;
                        m_dpiY = g.DpiY;
                    }
                    m_control.MouseDown += Control_MouseDown;
                    m_control.MouseMove += Control_MouseMove;
                    m_control.MouseUp += Control_MouseUp;
                }
                else
                {
                    m_control.MouseDown -= Control_MouseDown;
                    m_control.MouseMove -= Control_MouseMove;
                    m_control.MouseUp -= Control_MouseUp;
                    m_down = false;
                }
            }
        }

        public void SetDesiredPacketDescription(Guid[] desiredPacketProperties)
        {
            m_desiredPacketDescription = (Guid[])desiredPacketProperties.Clone();
        }

        public Stylus[] GetStyluses()
        {
            return new Stylus[] { m_mouseStylus };
        }

        public int GetTabletContextIdFromTablet(Tablet tablet)
        {
            if (tablet != new Tablets().DefaultTablet)
                throw new ArgumentException("The tablet is not known to this RealTimeStylus.", "tablet");
            return MOUSE_CONTEXT_ID;
        }

        public Tablet GetTabletFromTabletContextId(int tabletContextId)
        {
            if (tabletContextId != MOUSE_CONTEXT_ID)
                throw new ArgumentException("No tablet has this context id.", "tabletContextId");
            return new Tablets().DefaultTablet;
        }

        /// <summary>The packet layout of the tablet: the desired properties it reports, in the desired order.</summary>
        public TabletPropertyDescriptionCollection GetTabletPropertyDescriptionCollection(int tabletContextId)
        {
            Tablet tablet = GetTabletFromTabletContextId(tabletContextId);
            TabletPropertyDescriptionCollection collection = new TabletPropertyDescriptionCollection(1.0f, 1.0f);
            foreach (Guid id in PacketLayout(tablet))
                collection.Add(new TabletPropertyDescription(id, tablet.GetPropertyMetrics(id)));
            return collection;
        }

        public void AddCustomStylusDataToQueue(StylusQueues queue, Guid guid, object data)
        {
            // The data is handed to the plug-ins at once, on the caller's thread; the real stylus
            // puts it in the queue, in order with the stylus data already waiting there.
            CustomStylusData custom = new CustomStylusData(guid, data);
            if (queue == StylusQueues.SyncQueue)
            {
                foreach (IStylusSyncPlugin plugin in m_syncPlugins.ToList())
                    Call(plugin, DataInterestMask.CustomStylusDataAdded, () => plugin.CustomStylusDataAdded(this, custom));
            }
            foreach (IStylusAsyncPlugin plugin in m_asyncPlugins.ToList())
                Call(plugin, DataInterestMask.CustomStylusDataAdded, () => plugin.CustomStylusDataAdded(this, custom));
        }

        public void Dispose()
        {
            Enabled = false;
        }

        private Guid[] PacketLayout(Tablet tablet)
        {
            return m_desiredPacketDescription.Where(tablet.IsPacketPropertySupported).ToArray();
        }

        private int[] MakePacket(MouseEventArgs e)
        {
            Guid[] layout = PacketLayout(new Tablets().DefaultTablet);
            int[] packet = new int[layout.Length];
            for (int i = 0; i < layout.Length; i++)
            {
                if (layout[i] == PacketProperty.X)
                    packet[i] = (int)Math.Round(e.X * HIMETRIC_PER_INCH / m_dpiX);
                else if (layout[i] == PacketProperty.Y)
                    packet[i] = (int)Math.Round(e.Y * HIMETRIC_PER_INCH / m_dpiY);
                else if (layout[i] == PacketProperty.TimerTick)
                    packet[i] = m_down ? Environment.TickCount - m_downTick : 0;
            }
            return packet;
        }

        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || m_down)
                return;
            m_down = true;
            m_downTick = Environment.TickCount;
            int[] packet = MakePacket(e);
            StylusDownData data = new StylusDownData(m_mouseStylus, packet.Length, packet);
            Dispatch(DataInterestMask.StylusDown, plugin => plugin.StylusDown(this, data));
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            int[] packet = MakePacket(e);
            if (m_down)
            {
                PacketsData data = new PacketsData(m_mouseStylus, packet.Length, packet);
                Dispatch(DataInterestMask.Packets, plugin => plugin.Packets(this, data));
            }
            else
            {
                InAirPacketsData data = new InAirPacketsData(m_mouseStylus, packet.Length, packet);
                Dispatch(DataInterestMask.InAirPackets, plugin => plugin.InAirPackets(this, data));
            }
        }

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !m_down)
                return;
            int[] packet = MakePacket(e);
            m_down = false;
            StylusUpData data = new StylusUpData(m_mouseStylus, packet.Length, packet);
            Dispatch(DataInterestMask.StylusUp, plugin => plugin.StylusUp(this, data));
        }

        /// <summary>Sends the data to the synchronous plug-ins, then to the asynchronous ones.</summary>
        private void Dispatch(DataInterestMask kind, Action<IStylusPlugin> call)
        {
            // The sync plug-ins run here on the UI thread; in the real stylus they run on its own
            // pen thread, and only the async ones run on the UI thread.
            foreach (IStylusSyncPlugin plugin in m_syncPlugins.ToList())
                Call(plugin, kind, () => call(plugin));
            foreach (IStylusAsyncPlugin plugin in m_asyncPlugins.ToList())
                Call(plugin, kind, () => call(plugin));
        }

        /// <summary>As the real-time stylus does, an exception thrown by a plug-in is passed to the plug-ins' Error method.</summary>
        private void Call(IStylusPlugin plugin, DataInterestMask kind, Action call)
        {
            if ((plugin.DataInterest & kind) == 0)
                return;
            try
            {
                call();
            }
            catch (Exception ex)
            {
                if (kind == DataInterestMask.Error)
                    return;
                ErrorData error = new ErrorData(plugin, ex);
                foreach (IStylusPlugin other in m_syncPlugins.Cast<IStylusPlugin>().Concat(m_asyncPlugins.Cast<IStylusPlugin>()).ToList())
                    Call(other, DataInterestMask.Error, () => other.Error(this, error));
            }
        }
    }

    /// <summary>
    /// The renderer that would draw the stroke being made onto the attached control. The program
    /// keeps it disabled and draws the live stroke itself, so this stand-in draws nothing.
    /// </summary>
    public class DynamicRenderer : IStylusSyncPlugin
    {
        public DynamicRenderer(Control attachedControl)
        {
            DrawingAttributes = new DrawingAttributes();
        }

        public bool Enabled { get; set; }
        public DrawingAttributes DrawingAttributes { get; set; }

        public DataInterestMask DataInterest
        {
            get { return DataInterestMask.StylusDown | DataInterestMask.Packets | DataInterestMask.StylusUp; }
        }

        public void StylusDown(RealTimeStylus sender, StylusDownData data) { }
        public void Packets(RealTimeStylus sender, PacketsData data) { }
        public void StylusUp(RealTimeStylus sender, StylusUpData data) { }
        public void RealTimeStylusEnabled(RealTimeStylus sender, RealTimeStylusEnabledData data) { }
        public void RealTimeStylusDisabled(RealTimeStylus sender, RealTimeStylusDisabledData data) { }
        public void StylusInRange(RealTimeStylus sender, StylusInRangeData data) { }
        public void StylusOutOfRange(RealTimeStylus sender, StylusOutOfRangeData data) { }
        public void StylusButtonDown(RealTimeStylus sender, StylusButtonDownData data) { }
        public void StylusButtonUp(RealTimeStylus sender, StylusButtonUpData data) { }
        public void InAirPackets(RealTimeStylus sender, InAirPacketsData data) { }
        public void SystemGesture(RealTimeStylus sender, SystemGestureData data) { }
        public void TabletAdded(RealTimeStylus sender, TabletAddedData data) { }
        public void TabletRemoved(RealTimeStylus sender, TabletRemovedData data) { }
        public void CustomStylusDataAdded(RealTimeStylus sender, CustomStylusData data) { }
        public void Error(RealTimeStylus sender, ErrorData data) { }
    }
}

namespace Microsoft.StylusInput.PluginData
{
    /// <summary>A batch of packets: PacketPropertyCount ints per packet, one after the other.</summary>
    public abstract class StylusDataBase
    {
        private readonly Stylus m_stylus;
        private readonly int m_packetPropertyCount;
        private int[] m_data;

        protected StylusDataBase(Stylus stylus, int packetPropertyCount, int[] data)
        {
            m_stylus = stylus;
            m_packetPropertyCount = packetPropertyCount;
            m_data = (int[])data.Clone();
        }

        public Stylus Stylus { get { return m_stylus; } }
        public int PacketPropertyCount { get { return m_packetPropertyCount; } }
        public int Count { get { return m_data.Length; } }

        public int[] GetData()
        {
            return (int[])m_data.Clone();
        }

        public void SetData(int[] data)
        {
            m_data = (int[])data.Clone();
        }
    }

    public class StylusDownData : StylusDataBase
    {
        public StylusDownData(Stylus stylus, int packetPropertyCount, int[] data) : base(stylus, packetPropertyCount, data) { }
    }

    public class StylusUpData : StylusDataBase
    {
        public StylusUpData(Stylus stylus, int packetPropertyCount, int[] data) : base(stylus, packetPropertyCount, data) { }
    }

    public class PacketsData : StylusDataBase
    {
        public PacketsData(Stylus stylus, int packetPropertyCount, int[] data) : base(stylus, packetPropertyCount, data) { }
    }

    public class InAirPacketsData : StylusDataBase
    {
        public InAirPacketsData(Stylus stylus, int packetPropertyCount, int[] data) : base(stylus, packetPropertyCount, data) { }
    }

    public class CustomStylusData
    {
        private readonly Guid m_customDataId;
        private readonly object m_data;

        internal CustomStylusData(Guid customDataId, object data)
        {
            m_customDataId = customDataId;
            m_data = data;
        }

        public Guid CustomDataId { get { return m_customDataId; } }
        public object Data { get { return m_data; } }
    }

    public class ErrorData
    {
        private readonly IStylusPlugin m_errorPlugin;
        private readonly Exception m_innerException;

        internal ErrorData(IStylusPlugin errorPlugin, Exception innerException)
        {
            m_errorPlugin = errorPlugin;
            m_innerException = innerException;
        }

        public IStylusPlugin ErrorPlugin { get { return m_errorPlugin; } }
        public Exception InnerException { get { return m_innerException; } }
    }

    // The mouse raises none of these; they exist for the plug-in interfaces.
    public class StylusButtonDownData { internal StylusButtonDownData() { } }
    public class StylusButtonUpData { internal StylusButtonUpData() { } }
    public class StylusInRangeData { internal StylusInRangeData() { } }
    public class StylusOutOfRangeData { internal StylusOutOfRangeData() { } }
    public class RealTimeStylusEnabledData { internal RealTimeStylusEnabledData() { } }
    public class RealTimeStylusDisabledData { internal RealTimeStylusDisabledData() { } }
    public class SystemGestureData { internal SystemGestureData() { } }
    public class TabletAddedData { internal TabletAddedData() { } }
    public class TabletRemovedData { internal TabletRemovedData() { } }
}
