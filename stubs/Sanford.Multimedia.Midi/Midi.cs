// Stands in for Sanford.Multimedia.Midi (the C# MIDI toolkit) and the MIDI devices behind it.
// No MIDI device is present on this machine: InputDevice.DeviceCount is 0, so no device can be
// opened. The message types that the code names hold their data.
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

    public sealed class ChannelMessage
    {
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
        /// <summary>Number of MIDI input devices on this machine: none.</summary>
        public static int DeviceCount { get { return 0; } }

        public static MidiInCaps GetDeviceCapabilities(int deviceID)
        {
            throw new ArgumentOutOfRangeException("deviceID", deviceID, "No MIDI input device is present.");
        }

#pragma warning disable 67 // no device, so nothing is ever received
        public event EventHandler<ChannelMessageEventArgs> ChannelMessageReceived;
        public event EventHandler<SysCommonMessageEventArgs> SysCommonMessageReceived;
        public event EventHandler<SysExMessageEventArgs> SysExMessageReceived;
        public event EventHandler<SysRealtimeMessageEventArgs> SysRealtimeMessageReceived;
        public event EventHandler<ErrorEventArgs> Error;
#pragma warning restore 67

        public InputDevice(int deviceID, bool postEventsOnCreationContext, bool postDriverCallbackToDelegateQueue)
        {
            throw new ArgumentOutOfRangeException("deviceID", deviceID, "No MIDI input device is present.");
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
