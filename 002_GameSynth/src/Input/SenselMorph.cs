/*
 * Reads touch contacts from a Sensel Morph and turns them into single-point pen events.
 * Inititialize opens the first listed device, asks it for contact frames, reads its sensor size,
 * sets each LED to full and then zero brightness, and starts a background thread running
 * GetStrokes. That thread loops forever, keeps only the strongest contact in each frame, scales
 * its position and force to [0, 1] and raises NewSenselEvent. Terminate stops the thread, then
 * scanning, then closes the device; m_bMorphFound gates both GetStrokes and Terminate.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace GameSynth.Input
	{
	public class SenselMorph
		{
		public class SenselEventArgs : EventArgs
			{
			public readonly float X;
			public readonly float Y;
			public readonly float Pressure;
			public readonly Sensel.SenselContactState State;
			
			public SenselEventArgs(float x, float y, float pressure, Sensel.SenselContactState state)
				{
				X = x;
				Y = y;
				Pressure = pressure;
				State = state;
				}
			}

		public delegate void SenselEventHandler(object sender, SenselEventArgs e);
		/// <summary>
		/// Raised on the scanning thread, not the caller's, so handlers that touch WinForms
		/// controls must marshal back to the UI thread themselves.
		/// </summary>
		public event SenselEventHandler NewSenselEvent;

		private void RaiseEvent(float x, float y, float pressure, Sensel.SenselContactState state)
			{
			if (NewSenselEvent != null)
				NewSenselEvent(this, new SenselEventArgs(x, y, pressure, state));
			}

		/// <summary>
		/// Set true before the device is opened and reset to false if any setup step throws, so a
		/// failed connection leaves no thread for Terminate to stop.
		/// </summary>
		private bool m_bMorphFound;
		private Sensel.SenselDevice m_device;
		private byte m_numLeds;
		private Thread m_senselThread;
		private Sensel.SenselSensorInfo m_sensorInfo;

		public void Inititialize()
			{
			Sensel.SenselDeviceList deviceList = Sensel.SenselDevice.GetDeviceList();

			// With no devices the flag stays false, so Terminate later does nothing.
			if (deviceList.num_devices == 0)
				return;

			m_bMorphFound = true;

			try
				{
				m_device = new Sensel.SenselDevice();
				// Only the first device in the list is used.
				m_device.OpenDeviceByID(deviceList.devices[0].idx);

				m_numLeds = m_device.GetNumAvailableLEDs();
				m_device.SetFrameContent(Sensel.FrameContent.CONTACTS);

				//Get device info
				m_sensorInfo = m_device.GetSensorInfo();

				//Quick animation to demonstrate LED control
				for (int i = 0; i < m_numLeds; i++)
					{
					m_device.SetLEDBrightness((byte)i, 255);
					m_device.SetLEDBrightness((byte)i, 0);
					}

				// Started last, after m_sensorInfo is read, because GetStrokes divides by its
				// width and height.
				m_senselThread = new Thread(() => GetStrokes());
				m_senselThread.Start();
				}
			catch
				{
				m_bMorphFound = false;
				GameSynthMessageBox.Show("Detected a Sensel Morph device but could not connect to it.", "Warning",
					GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);
				}
			}
		
		/// <summary>
		/// Force at which pressure saturates: a total_force of 250 gives 0.5, and 800 gives 1.6,
		/// clamped to 1.
		/// </summary>
		public const float kMaxForce = 500f;

		private void GetStrokes()
			{
			if (!m_bMorphFound)
				return;

			m_device.StartScanning();

			while (true)
				{
				m_device.ReadSensor();
				int numFrames = m_device.GetNumAvailableFrames();

				for (int i = 0; i < numFrames; i++)
					{
					Sensel.SenselFrame frame = m_device.GetFrame();

					// Frames with no contacts raise no event.
					if (frame.n_contacts > 0)
						{
						// Find the largest force contact.
						float largestForce = -1f;
						int largestContactIndex = -1;
						for (int k = 0; k < frame.n_contacts; k++)
							{
							Sensel.SenselContact contact = frame.contacts[k];
							// The comparison is strict, so on a tie the earliest contact is kept.
							if (contact.total_force > largestForce)
								{
								largestForce = contact.total_force;
								largestContactIndex = k;
								}
							}

						// Use the largest force contact as our touch point.
						Sensel.SenselContact largestContact = frame.contacts[largestContactIndex];
							
						// We drop events with zero state
						// because they're extra events presumably with a zeroed position.
						if (largestContact.state != 0)
							{
							// We set X and Y to be unitized between [0, 1].
							float x = largestContact.x_pos / m_sensorInfo.width;
							// A y_pos of half the sensor height gives 0.5.
							float y = largestContact.y_pos / m_sensorInfo.height;

							// Pressure is set to be normalized between [0, 1].
							largestForce = largestContact.total_force / kMaxForce;
							if (largestForce > 1f)
								{
								largestForce = 1f;
								}

							RaiseEvent(x,
							           y,
							           largestForce,
							           (Sensel.SenselContactState)largestContact.state);
							}
						}
					}
				}
			}


		public void Terminate()
			{
			if (!m_bMorphFound)
				return;
			// The thread is stopped before scanning stops and the device closes.
			m_senselThread.Abort();

			m_device.StopScanning();
			m_device.Close();
			}

		}
	}
