// Stands in for the Sensel Morph SDK (namespace Sensel). No Sensel device is present on this
// machine: SenselDevice.GetDeviceList() lists none, and a device cannot be opened.
using System;

namespace Sensel
{
    public enum SenselContactState
    {
        CONTACT_INVALID = 0,
        CONTACT_START = 1,
        CONTACT_MOVE = 2,
        CONTACT_END = 3,
    }

    public enum FrameContent : byte
    {
        CONTACTS = 0x04,
    }

    public struct SenselDeviceID
    {
        public byte idx;
    }

    public struct SenselDeviceList
    {
        public byte num_devices;
        public SenselDeviceID[] devices;
    }

    public struct SenselSensorInfo
    {
        public float width;
        public float height;
    }

    public struct SenselContact
    {
        public int state;
        public float x_pos;
        public float y_pos;
        public float total_force;
    }

    public class SenselFrame
    {
        public int n_contacts;
        public SenselContact[] contacts;
    }

    public class SenselDevice
    {
        public static SenselDeviceList GetDeviceList()
        {
            SenselDeviceList list = new SenselDeviceList();
            // Always empty in this stub, whatever is plugged in; the SDK lists the Morph devices
            // that are connected.
            list.num_devices = 0;
            list.devices = new SenselDeviceID[0];
            return list;
        }

        public void OpenDeviceByID(byte idx)
        {
            // This stub throws for every index; the SDK opens the device whose index GetDeviceList
            // returned, so no call after this one can succeed.
            throw new InvalidOperationException("No Sensel device is present.");
        }

        public byte GetNumAvailableLEDs()
        {
            throw new InvalidOperationException("No Sensel device is present.");
        }

        public void SetFrameContent(FrameContent content)
        {
            throw new InvalidOperationException("No Sensel device is present.");
        }

        public SenselSensorInfo GetSensorInfo()
        {
            throw new InvalidOperationException("No Sensel device is present.");
        }

        public void SetLEDBrightness(byte idx, ushort brightness)
        {
            throw new InvalidOperationException("No Sensel device is present.");
        }

        public void StartScanning()
        {
            throw new InvalidOperationException("No Sensel device is present.");
        }

        public void ReadSensor()
        {
            throw new InvalidOperationException("No Sensel device is present.");
        }

        public int GetNumAvailableFrames()
        {
            throw new InvalidOperationException("No Sensel device is present.");
        }

        public SenselFrame GetFrame()
        {
            throw new InvalidOperationException("No Sensel device is present.");
        }

        public void StopScanning()
        {
            throw new InvalidOperationException("No Sensel device is present.");
        }

        public void Close()
        {
            throw new InvalidOperationException("No Sensel device is present.");
        }
    }
}
