/*
 * Opens the first MIDI input device, sends its controller-change messages to the current patch as
 * values from 0 to 1, and turns realtime messages into a tempo estimate. Initialize must succeed
 * before StartRecording, StopRecording or Terminate have a device to act on. The handlers it
 * attaches share the stored device name, the stopwatch and the tick counters. GetDeviceNames lists
 * devices by the same index the InputDevice constructor takes, so entry 0 is the device that gets
 * opened. The Controllers table turns a controller number into the label that the patch's mappings
 * are keyed by.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Sanford.Multimedia.Midi;
using Sanford.Multimedia;

namespace GameSynth.Input
{
	public class MidiManager
	{
        #region Private members

        private const int SysExBufferSize = 128;

	    /// <summary>
	    /// Stays null if Initialize is never called or throws before the constructor returns;
	    /// StartRecording and StopRecording then fail inside their catch blocks and return the
	    /// exception's message, while Terminate checks for null.
	    /// </summary>
	    private InputDevice inDevice;
        /// <summary>
        /// Name of the opened device (index 0): the device name the input controls map.
        /// </summary>
        private string m_deviceName;

        private SynchronizationContext context;
        /// <summary>
        /// Started when the manager is constructed, so the first tempo window is measured from
        /// construction rather than from the first realtime message.
        /// </summary>
        private Stopwatch m_watch = Stopwatch.StartNew();
        /// <summary>
        /// Stopwatch reading, in milliseconds, when the previous window of 24 realtime messages
        /// closed.
        /// </summary>
        private double m_lastMillis;
        /// <summary>
        /// Tempo from stopwatch time: 60000 divided by the milliseconds spanned by the last 24
        /// realtime messages; for example, 500 ms gives 120.
        /// </summary>
        private double m_diff;
        /// <summary>
        /// The same tempo formula applied to the messages' own timestamps instead of the stopwatch.
        /// </summary>
        private double m_diffTimeStamp;

        /// <summary>
        /// Counts every realtime message, because the handler does not filter by message type.
        /// </summary>
        private int m_counter;
        /// <summary>
        /// Timestamp of the message that closed the previous window; it starts at 0, so the first
        /// window's length is the first closing timestamp itself.
        /// </summary>
        private int m_lastTimestamp;

        #endregion

        #region public Methods

        /// <summary>
        /// Creates a new instance of the MidiManager class.
        /// </summary>
        public MidiManager()
		{
			
		}

        /// <summary>
        /// Initializes the MIDI input device.
        /// </summary>
        /// <returns>Returns true if successful.</returns>
        public bool Initialize(out string errorText)
        {
            // The logger is optional, and each log call is guarded so that initialization works
            // without one.
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Initializing MIDI input device.");

            // Assigned up front because an out parameter must be set on every return path.
            errorText = "";

            // Returns before any use of index 0, which the constructor and the capability lookup
            // below would otherwise be asked to open.
            if (InputDevice.DeviceCount == 0)
            {
                errorText = "No MIDI input devices available.";

                if (Globals.Logger != null)
                    Globals.Logger.Write(Logger.Level.Warning, errorText);

                return false;
            }

            try
            {
                // Get current context so we can invoke from main thread
                context = SynchronizationContext.Current;

                // Open the new device
                bool invokeMainThread = true;
                // Always opens device index 0. The name stored on the next line is what controller
                // mappings are matched against, so choosing another device means changing both
                // lines together.
                inDevice = new InputDevice(0, invokeMainThread, true);
                m_deviceName = InputDevice.GetDeviceCapabilities(0).name;

                // Initialize only attaches the handlers and does not start input; the caller must
                // call StartRecording afterwards.
                inDevice.ChannelMessageReceived += HandleChannelMessageReceived;
                inDevice.SysCommonMessageReceived += HandleSysCommonMessageReceived;
                inDevice.SysExMessageReceived += HandleSysExMessageReceived;
                inDevice.SysRealtimeMessageReceived += HandleSysRealtimeMessageReceived;
                inDevice.Error += inDevice_Error;
            }
            catch (Exception ex)
            {
                // Any failure while opening or subscribing is reported through errorText and the
                // log instead of being thrown. If the failure happened after construction,
                // inDevice still holds the opened device.
                errorText = ex.Message;

                if (Globals.Logger != null)
                    Globals.Logger.Write(Logger.Level.Warning, errorText);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Terminates the MIDI input device.
        /// </summary>
        public void Terminate()
        {
            // Does nothing when no device was opened. The field is not cleared afterwards.
            if (inDevice != null)
            {
                if (Globals.Logger != null)
                    Globals.Logger.Write(Logger.Level.Info, "Terminating MIDI input device.");

                inDevice.Close();
            }
        }

        public bool StartRecording(out string errorText)
        {
            try
            {
                // If Initialize did not open a device, this throws a NullReferenceException, which
                // the catch below turns into errorText.
                inDevice.StartRecording();
            }
            catch (Exception ex)
            {
                errorText = ex.Message;
                return false;
            }

            errorText = "";
            return true;
        }

        public bool StopRecording(out string errorText)
        {
            try
            {
                inDevice.StopRecording();
                // Reset runs only if StopRecording returned without throwing; a failure in either
                // call ends up in errorText.
                inDevice.Reset();
            }
            catch (Exception ex)
            {
                errorText = ex.Message;
                return false;
            }

            errorText = "";
            return true;
        }

        /// <summary>
        /// Get input device names.
        /// </summary>
        public List<string> GetDeviceNames()
        {
            var list = new List<string>();

            // Indices run from 0 to DeviceCount - 1, the same numbering the InputDevice
            // constructor and GetDeviceCapabilities use.
            for (int i = 0; i < InputDevice.DeviceCount; i++)
            {
                string name = InputDevice.GetDeviceCapabilities(i).name;
                list.Add(name);
            }

            return list;
        }

        #endregion

        #region Event Handling

        private void inDevice_Error(object sender, ErrorEventArgs e)
        {
            // Device errors are shown to the user in an error box with only an OK button, not
            // written to the logger.
            GameSynthMessageBox.Show(e.Error.Message, "MIDI error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
        }

        /// <summary>
        /// Note and other channel messages are ignored, and nothing happens while no patch is
        /// loaded. For example, controller 7 with value 64 sends the label "7   Volume (coarse)"
        /// and 64 / 127 ≈ 0.504.
        /// </summary>
        private void HandleChannelMessageReceived(object sender, ChannelMessageEventArgs e)
        {
            // A controller value (0..127) goes, as 0..1, to the meta-parameters the patch maps to
            // that controller of this device.
            if (e.Message.Command == ChannelCommand.Controller && Globals.Patch != null)
                Globals.Patch.InputControl_Process(m_deviceName, Controllers[e.Message.Data1], e.Message.Data2 / 127f);
        }

        private void HandleSysExMessageReceived(object sender, SysExMessageEventArgs e)
        {
            string message = "\n\n";
            foreach (byte value in e.Message)
            {
                message += string.Format("{0:X2} ", value);
            }
        }

        private void HandleSysCommonMessageReceived(object sender, SysCommonMessageEventArgs e)
        {

        }

        /// <summary>
        /// Every 24th realtime message closes a measurement window. At the MIDI clock rate of 24
        /// ticks per quarter note, 60000 divided by the window's milliseconds gives beats per
        /// minute.
        /// </summary>
        private void HandleSysRealtimeMessageReceived(object sender, SysRealtimeMessageEventArgs e)
        {
            m_counter++;

            // If a window has zero length, the divisor is zero, and the double division yields
            // infinity instead of throwing.
            if (m_counter % 24 == 0)
            {
                double delta = m_watch.Elapsed.TotalMilliseconds;
                m_diff = 60000d / (delta - m_lastMillis);
                m_lastMillis = delta;

                // The int timestamps are subtracted and the difference is used directly as the
                // window length in the same formula.
                int curTimestamp = e.Message.Timestamp;
                m_diffTimeStamp = 60000d / (curTimestamp - m_lastTimestamp);
                m_lastTimestamp = curTimestamp;
            }
        }
        #endregion

        /// <summary>
        /// Indexed by controller number, so it must keep exactly 128 entries in order, from 0 to
        /// 127. Each string is both a display label and the key passed to the patch, so editing a
        /// label changes the key sent for that controller.
        /// </summary>
        public static List<string> Controllers = new List<string>()
        {
            "0   Bank Select (coarse)",
            "1   Modulation Wheel (coarse)",
            "2   Breath controller (coarse)",
            "3   Undefined",
            "4   Foot Pedal (coarse)",
            "5   Portamento Time (coarse)",
            "6   Data Entry (coarse)",
            "7   Volume (coarse)",
            "8   Balance (coarse)",
            "9   Undefined",
            "10  Pan position (coarse)",
            "11  Expression (coarse)",
            "12  Effect Control 1 (coarse)",
            "13  Effect Control 2 (coarse)",
            "14  Undefined",
            "15  Undefined",
            "16  Gneral Purpose Slider 1",
            "17  General Purpose Slider 2",
            "18  General Purpose Slider 3",
            "19  General Purpose Slider 4",
            "20  Undefined",
            "21  Undefined",
            "22  Undefined",
            "23  Undefined",
            "24  Undefined",
            "25  Undefined",
            "26  Undefined",
            "27  Undefined",
            "28  Undefined",
            "29  Undefined",
            "30  Undefined",
            "31  Undefined",
            "32  Bank Select (fine)",
            "33  Modulation Wheel (fine)",
            "34  Breath controller (fine)",
            "35  Undefined",
            "36  Foot Pedal (fine)",
            "37  Portamento Time (fine)",
            "38  Data Entry (fine)",
            "39  Volume (fine)",
            "40  Balance (fine)",
            "41  Undefined",
            "42  Pan position (fine)",
            "43  Expression (fine)",
            "44  Effect Control 1 (fine)",
            "45  Effect Control 2 (fine)",
            "46  Undefined",
            "47  Undefined",
            "48  Undefined",
            "49  Undefined",
            "50  Undefined",
            "51  Undefined",
            "52  Undefined",
            "53  Undefined",
            "54  Undefined",
            "55  Undefined",
            "56  Undefined",
            "57  Undefined",
            "58  Undefined",
            "59  Undefined",
            "60  Undefined",
            "61  Undefined",
            "62  Undefined",
            "63  Undefined",
            "64  Hold Pedal (on/off)",
            "65  Portamento (on/off)",
            "66  Sustenuto Pedal (on/off)",
            "67  Soft Pedal (on/off)",
            "68  Legato Pedal (on/off)",
            "69  Hold 2 Pedal (on/off)",
            "70  Sound Variation",
            "71  Sound Timbre",
            "72  Sound Release Time",
            "73  Sound Attack Time",
            "74  Sound Brightness",
            "75  Sound Control 6",
            "76  Sound Control 7",
            "77  Sound Control 8",
            "78  Sound Control 9",
            "79  Sound Control 10",
            "80  General Purpose Button 1 (on/off)",
            "81  General Purpose Button 2 (on/off)",
            "82  General Purpose Button 3 (on/off)",
            "83  General Purpose Button 4 (on/off)",
            "84  Undefined",
            "85  Undefined",
            "86  Undefined",
            "87  Undefined",
            "88  Undefined",
            "89  Undefined",
            "90  Undefined",
            "91  Effects Level",
            "92  Tremulo Level",
            "93  Chorus Level",
            "94  Celeste Level",
            "95  Phaser Level",
            "96  Data Button increment",
            "97  Data Button decrement",
            "98  Non-registered Parameter (fine)",
            "99  Non-registered Parameter (coarse)",
            "100 Registered Parameter (fine)",
            "101 Registered Parameter (coarse)",
            "102 Undefined",
            "103 Undefined",
            "104 Undefined",
            "105 Undefined",
            "106 Undefined",
            "107 Undefined",
            "108 Undefined",
            "109 Undefined",
            "110 Undefined",
            "111 Undefined",
            "112 Undefined",
            "113 Undefined",
            "114 Undefined",
            "115 Undefined",
            "116 Undefined",
            "117 Undefined",
            "118 Undefined",
            "119 Undefined",
            "120 All Sound Off",
            "121 All Controllers Off",
            "122 Local Keyboard (on/off)",
            "123 All Notes Off",
            "124 Omni Mode Off",
            "125 Omni Mode On",
            "126 Mono Operation",
            "127 Poly Operation"
        };
    }
}
