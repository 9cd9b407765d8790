using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;

namespace DSP_Motion
{
	/// <summary>
	/// Shared state for the whole application, held in static fields that are assigned elsewhere.
	/// Every field except the two lists starts null, so code that reads them must run after they
	/// are set.
	/// </summary>
	public class Globals
	{
		/// <summary>
		/// Creating an instance sets up nothing, because every member is static.
		/// </summary>
		public Globals()
		{
		}

		// The assembly for getting the version of the application.
		public static Assembly Assembly = null;

		// The version of the DSP Motion application.
		public static Version DSPMotion_Version = null;

		// The categories of DSP effects and their effect types.
		public static List<Category> Categories = new List<Category>();

		// The application settings
		public static Settings Settings = null;

		// The application logger
		public static Logger Logger = null;

		// The application undo manager
		public static UndoManager UndoManager = null;

		// The application banner manager
		public static BannerManager BannerManager = null;

		// The application preset manager
		public static PresetManager PresetManager = null;

		// The current playback/recording object
		public static Playback Playback = null;

		// The main form of the DSP application
		public static MainForm MainForm = null;

		// The Visualizer window
		public static Visualizer Visualizer = null;

		// Whether to always have the visualizer window on top.
		public static bool AlwaysOnTop = false;

		// The temporary folder used to hold configurations and other effect rendering things.
		public static List<String> TempDirectories = new List<string>();

	}
}
