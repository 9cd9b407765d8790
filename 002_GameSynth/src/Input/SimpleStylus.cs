/*
 * Stylus plugin that locks pen movement to an axis while modifier keys are held. Each packet's
 * first two values are treated as X and Y; holding Shift replaces X with the stored anchor,
 * Control replaces Y, so both keys freeze the point. After filtering, the last packet's X and Y
 * become the new anchor, and StylusDown first resets the anchor to the pen-down point. Filtered
 * data is written back and forwarded to the main form's UpdateStylusInfo.
 */
using System.Windows.Forms;

using Microsoft.StylusInput;
using Microsoft.StylusInput.PluginData;

namespace GameSynth.Input
	{
	public class SimpleStylus : Microsoft.StylusInput.IStylusSyncPlugin
		{
		public DataInterestMask DataInterest
			{
			get { return DataInterestMask.AllData; }
			}

		/// <summary>
		/// Anchor used by FilterPackets to hold an axis steady.
		/// </summary>
		private int m_lastX;
		private int m_lastY;


		private void FilterPackets(StylusDataBase data)
			{
			int[] a = data.GetData();
			uint numProperties = (uint)data.PacketPropertyCount;
			// Packets are packed back to back in one int array; with 3 properties and 6 ints there
			// are 2 packets, the second's X at index 3 and Y at 4.
			uint numPackets = (uint)a.Length / numProperties;

			for (int i = 0; i < numPackets; i++)
				{
				// Modifier state is read live for every packet, so a lock takes effect mid-batch.
				if (Control.ModifierKeys.HasFlag(Keys.Shift))
					a[i * numProperties] = m_lastX;

				if (Control.ModifierKeys.HasFlag(Keys.Control))
					a[i * numProperties + 1] = m_lastY;
				}

			// Under a lock the last packet already holds the anchor value, so that axis stays
			// fixed across batches.
			m_lastX = a[((int)numPackets - 1) * (int)numProperties];
			m_lastY = a[((int)numPackets - 1) * (int)numProperties + 1];

			// Writes the changed values back so the main form sees the locked coordinates.
			data.SetData(a);
			}

		private void GetAnchorPoint(StylusDataBase data)
			{
			int[] a = data.GetData();
			uint numProperties = (uint)data.PacketPropertyCount;
			uint numPackets = (uint)a.Length / numProperties;

			m_lastX = a[((int)numPackets - 1) * (int)numProperties];
			m_lastY = a[((int)numPackets - 1) * (int)numProperties + 1];
			}

		public void Packets(RealTimeStylus sender, PacketsData data)
			{
			FilterPackets(data);

			Globals.MainForm.UpdateStylusInfo(data);
			}

		public void StylusDown(RealTimeStylus s, StylusDownData data)
			{
			// Anchor comes from the pen-down point before filtering, so a stroke begun with a key
			// held locks there rather than at the previous stroke's end.
			GetAnchorPoint(data);
			FilterPackets(data);

			Globals.MainForm.UpdateStylusInfo(data);
			}

		public void StylusUp(RealTimeStylus s, StylusUpData data)
			{
			FilterPackets(data);

			Globals.MainForm.UpdateStylusInfo(data);
			}

		public void StylusButtonDown(RealTimeStylus sender, StylusButtonDownData data)
			{
			Globals.MainForm.UpdateStylusInfo(data);
			}

		public void StylusButtonUp(RealTimeStylus sender, StylusButtonUpData data)
			{
			Globals.MainForm.UpdateStylusInfo(data);
			}

		/// <summary>
		/// These notifications are ignored.
		/// </summary>
		public void TabletRemoved(RealTimeStylus sender, TabletRemovedData data) { }
		public void RealTimeStylusDisabled(RealTimeStylus sender, RealTimeStylusDisabledData data) { }
		public void StylusOutOfRange(RealTimeStylus sender, StylusOutOfRangeData data) { }
		public void StylusInRange(RealTimeStylus sender, StylusInRangeData data) { }
		public void RealTimeStylusEnabled(RealTimeStylus sender, RealTimeStylusEnabledData data) { }
		public void SystemGesture(RealTimeStylus sender, SystemGestureData data) { }
		public void TabletAdded(RealTimeStylus sender, TabletAddedData data) { }
		public void Error(RealTimeStylus sender, ErrorData data) { }


		public void InAirPackets(RealTimeStylus sender, InAirPacketsData data)
			{
			FilterPackets(data);

			Globals.MainForm.UpdateStylusInfo(data);
			}

		public void CustomStylusDataAdded(RealTimeStylus sender, CustomStylusData data)
			{
			// Custom data that is not StylusDataBase is neither filtered nor forwarded.
			var d = data.Data as StylusDataBase;
			if (d != null)
				{
				FilterPackets(d);

				Globals.MainForm.UpdateStylusInfo(d);
				}
			}
		}
	}
