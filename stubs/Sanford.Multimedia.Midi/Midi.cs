// Stands in for Sanford.Multimedia.Midi (the C# MIDI toolkit) and the MIDI devices behind it.
// One MIDI input device is present, as a keyboard attached: it opens, records and closes, and
// sends nothing. The message types that the code names hold their data.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sanford.Multimedia
{
    public class ErrorEventArgs : EventArgs
    {
        private readonly Exception m_error;

        public ErrorEventArgs(Exception error)
        {
            m_error = error;
        }

        public Exception Error { get { return m_error; } }
    }
}

namespace Sanford.Multimedia.Midi
{
    public struct MidiInCaps
    {
        public string name;
    }

    public enum ChannelCommand
    {
        NoteOff = 0x80,
        NoteOn = 0x90,
        PolyPressure = 0xA0,
        Controller = 0xB0,
        ProgramChange = 0xC0,
        ChannelPressure = 0xD0,
        PitchWheel = 0xE0
    }

    public sealed class ChannelMessage
    {
        private readonly ChannelCommand m_command;
        private readonly int m_midiChannel;
        private readonly int m_data1;
        private readonly int m_data2;

        /// <summary>
        /// Nothing is range-checked here, so any int is kept; Sanford throws
        /// ArgumentOutOfRangeException for a channel outside 0-15 or data outside 0-127.
        /// </summary>
        public ChannelMessage(ChannelCommand command, int midiChannel, int data1, int data2)
        {
            m_command = command;
            m_midiChannel = midiChannel;
            m_data1 = data1;
            m_data2 = data2;
        }

        public ChannelCommand Command { get { return m_command; } }

        public int MidiChannel { get { return m_midiChannel; } }

        /// <summary>For a controller message, the controller number (0-127).</summary>
        public int Data1 { get { return m_data1; } }

        /// <summary>For a controller message, the controller value (0-127).</summary>
        public int Data2 { get { return m_data2; } }
    }

    public sealed class SysExMessage : IEnumerable<byte>
    {
        private readonly byte[] m_data;

        public SysExMessage(byte[] data)
        {
            m_data = (byte[])data.Clone();
        }

        public IEnumerator<byte> GetEnumerator()
        {
            return ((IEnumerable<byte>)m_data).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class SysRealtimeMessage
    {
        private readonly int m_timestamp;

        public SysRealtimeMessage(int timestamp)
        {
            m_timestamp = timestamp;
        }

        /// <summary>Time of arrival in milliseconds.</summary>
        public int Timestamp { get { return m_timestamp; } }
    }

    public class ChannelMessageEventArgs : EventArgs
    {
        private readonly ChannelMessage m_message;

        public ChannelMessageEventArgs(ChannelMessage message)
        {
            m_message = message;
        }

        public ChannelMessage Message { get { return m_message; } }
    }

    public class SysCommonMessageEventArgs : EventArgs
    {
    }

    public class SysExMessageEventArgs : EventArgs
    {
        private readonly SysExMessage m_message;

        public SysExMessageEventArgs(SysExMessage message)
        {
            m_message = message;
        }

        public SysExMessage Message { get { return m_message; } }
    }

    public class SysRealtimeMessageEventArgs : EventArgs
    {
        private readonly SysRealtimeMessage m_message;

        public SysRealtimeMessageEventArgs(SysRealtimeMessage message)
        {
            m_message = message;
        }

        public SysRealtimeMessage Message { get { return m_message; } }
    }

    public sealed class InputDevice : IDisposable
    {
        /// <summary>Number of MIDI input devices on this machine: one.</summary>
        public static int DeviceCount { get { return 1; } }

        public static MidiInCaps GetDeviceCapabilities(int deviceID)
        {
            CheckDeviceID(deviceID);
            return new MidiInCaps { name = "MIDI Keyboard" };
        }

        private static void CheckDeviceID(int deviceID)
        {
            if (deviceID < 0 || deviceID >= DeviceCount)
                throw new ArgumentOutOfRangeException("deviceID", deviceID, "No such MIDI input device.");
        }

#pragma warning disable 67 // the device sends nothing, so nothing is ever received
        public event EventHandler<ChannelMessageEventArgs> ChannelMessageReceived;
        public event EventHandler<SysCommonMessageEventArgs> SysCommonMessageReceived;
        public event EventHandler<SysExMessageEventArgs> SysExMessageReceived;
        public event EventHandler<SysRealtimeMessageEventArgs> SysRealtimeMessageReceived;
        public event EventHandler<ErrorEventArgs> Error;
#pragma warning restore 67

        public InputDevice(int deviceID, bool postEventsOnCreationContext, bool postDriverCallbackToDelegateQueue)
        {
            CheckDeviceID(deviceID);
        }

        public void StartRecording()
        {
        }

        public void StopRecording()
        {
        }

        public void Reset()
        {
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }
}
