#region Using directives
using System;
using Microsoft.Ink;
using System.Runtime.InteropServices;
using System.Windows.Forms;
#endregion

namespace GameSynth.Input
	{
	/// <summary>
	/// Builds a plain-text report of each tablet's name, hardware flags, input rectangle and packet
	/// property metrics.
	/// </summary>
	static class TabletCapabilities
		{
		/// <summary>
		/// calls GetProperty for each of the StylusInput.IStylusSyncPlugin.DataInterest  
		/// options for each Tablet in the Tablets collection and uses GetProperty to format 
		/// the results in a way that's decipherable by the user when reported to the screen.
		/// </summary>
		/// <returns>String representation of all of the tablet capabilities.</returns>
		public static string ReportOnEachTablet()
			{
			Tablets tabletset = new Tablets();
			// The report starts with a blank line, and each tablet's block ends with another one.
			string reportStr = Environment.NewLine;
			foreach (Tablet tabl in tabletset)
				{
				reportStr += "Tablet Name: " + tabl.Name + Environment.NewLine;
				// The default tablet is matched by name, so every tablet sharing that name is
				// marked as default.
				if (tabletset.DefaultTablet.Name.Equals(tabl.Name))
					{
					reportStr += "(Default)" + Environment.NewLine;
					}
				reportStr += "PlugAndPlayId: " + tabl.PlugAndPlayId + Environment.NewLine;
				// The combined flag value is printed first, then each known flag again on its own
				// indented line.
				reportStr += "HardwareCapabilities: " + tabl.HardwareCapabilities.ToString() + Environment.NewLine;
				if ((tabl.HardwareCapabilities & TabletHardwareCapabilities.CursorMustTouch) != 0)
					{
					reportStr += "    CursorMustTouch" + Environment.NewLine;
					}
				if ((tabl.HardwareCapabilities & TabletHardwareCapabilities.CursorsHavePhysicalIds) != 0)
					{
					reportStr += "    CursorsHavePhysicalIds" + Environment.NewLine;
					}
				if ((tabl.HardwareCapabilities & TabletHardwareCapabilities.HardProximity) != 0)
					{
					reportStr += "    HardProximity" + Environment.NewLine;
					}
				if ((tabl.HardwareCapabilities & TabletHardwareCapabilities.Integrated) != 0)
					{
					reportStr += "    Integrated" + Environment.NewLine;
					}
				reportStr += "MaximumInputRectangle " + tabl.MaximumInputRectangle.ToString() + Environment.NewLine;
				reportStr += "IsPacketPropertySupported:" + Environment.NewLine;
				// Properties that are not supported add nothing, so the list can differ from one
				// tablet to the next.
				reportStr += GetProperty(tabl, PacketProperty.AltitudeOrientation, "AltitudeOrientation");
				reportStr += GetProperty(tabl, PacketProperty.AzimuthOrientation, "AzimuthOrientation");
				reportStr += GetProperty(tabl, PacketProperty.ButtonPressure, "ButtonPressure");
				reportStr += GetProperty(tabl, PacketProperty.NormalPressure, "NormalPressure");
				reportStr += GetProperty(tabl, PacketProperty.PacketStatus, "PacketStatus");
				reportStr += GetProperty(tabl, PacketProperty.PitchRotation, "PitchRotation");
				reportStr += GetProperty(tabl, PacketProperty.RollRotation, "RollRotation");
				reportStr += GetProperty(tabl, PacketProperty.SerialNumber, "SerialNumber");
				reportStr += GetProperty(tabl, PacketProperty.TangentPressure, "TangentPressure");
				reportStr += GetProperty(tabl, PacketProperty.TimerTick, "TimerTick");
				reportStr += GetProperty(tabl, PacketProperty.TwistOrientation, "TwistOrientation");
				reportStr += GetProperty(tabl, PacketProperty.X, "X");
				reportStr += GetProperty(tabl, PacketProperty.XTiltOrientation, "XTiltOrientation");
				reportStr += GetProperty(tabl, PacketProperty.Y, "Y");
				reportStr += GetProperty(tabl, PacketProperty.YawRotation, "YawRotation");
				reportStr += GetProperty(tabl, PacketProperty.YTiltOrientation, "YTiltOrientation");
				reportStr += GetProperty(tabl, PacketProperty.Z, "Z");
				reportStr += Environment.NewLine;
				}
			return reportStr;
			}

		/// <summary>
		/// For any given input Guid and Tablet, returns a string representation of 
		/// the Tablet's capabilities for the specified data type.
		/// </summary>
		/// <param name="theTablet">The Tablet</param>
		/// <param name="theGuid">A Guid representing one of the IStylusSyncPlugin.DataInterest 
		/// options</param>
		/// <param name="name">The Name associated with the Guid <paramref name="theGuid" /></param>
		/// <returns>a string representing the Tablet capabilities to record data of type
		/// StylusSyncPlugin.DataInterest</returns>
		public static string GetProperty(Tablet theTablet, Guid theGuid, string name)
			{
			// Stays empty when the property is not supported. Metrics are only requested for
			// supported properties.
			string reportStr = "";
			if (theTablet.IsPacketPropertySupported(theGuid))
				{
				TabletPropertyMetrics metrics = theTablet.GetPropertyMetrics(theGuid);
				// The name is indented by four spaces, then Max, Min, Resolution and Units are
				// each written on their own line, indented by eight.
				reportStr += "    " + name + Environment.NewLine +
									   "        Max: " + metrics.Maximum.ToString() + Environment.NewLine +
									   "        Min: " + metrics.Minimum.ToString() + Environment.NewLine +
									   "        Resolution: " + metrics.Resolution.ToString() + Environment.NewLine +
									   "        Units: " + metrics.Units.ToString() + Environment.NewLine;
				}
			return reportStr;
			}
		}
	}
