/*
 * Holds machine facts in public static fields for the rest of the program. Initialize writes a
 * heading to the log when a logger exists. It then fills only ScreenResolution, from the primary
 * screen's bounds. The other fields keep their declared defaults.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.AccessControl;

namespace DSP_Motion
{
	public static class SystemInfo
	{
		public static Size		ScreenResolution;
		public static string	Language;
		public static string	CaptionFont										= "";
		public static string	DefaultFont										= "";
		public static string	DialogFont										= "";
		public static string	OperatingSystem									= "";
		public static string	Architecture									= "";
		public static ulong		TotalVisibleMemorySize							= 0;
		public static ulong		FreePhysicalMemory								= 0;
		public static ulong		TotalVirtualMemorySize							= 0;
		public static ulong		FreeVirtualMemory								= 0;
		public static string	CPU												= "";
		public static uint		CPUSpeedMHz										= 0;
		public static uint		Cores											= 0;
		public static uint		Threads											= 0;
		public static void Initialize(bool bRequestCPU)
		{
			if (Globals.Logger != null)
			{
				Globals.Logger.Write(Logger.Level.Info, "Requiring system information:");
			}

			// Bounds cover the whole primary screen in pixels, taskbar included, so a 1920x1080
			// display gives 1920x1080.
			Rectangle r															= Screen.PrimaryScreen.Bounds;

			ScreenResolution													= new Size(r.Width, r.Height);
		}
	}
}
