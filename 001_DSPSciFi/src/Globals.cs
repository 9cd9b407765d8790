/*
 * Holds process-wide static state shared by the application: the running assembly and its version,
 * categories, settings, the logger and other managers, the main form, flags and a list of temp
 * directories. Most reference fields start null and must be assigned before use.
 */
namespace DSP_SciFi
{
	using System;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using System.Reflection;

	/// <summary>
	/// Static data available to all modules.
	/// </summary>
	public class Globals
	{
		public Globals() { }

		// Variables
		public static System.Reflection.Assembly  Assembly             = null;
		/// <summary>
		/// Logger.StartLogging calls ToString on this, so it must be set before logging starts.
		/// </summary>
		public static System.Version              DSPSciFi_Version     = null;
		public static List<Category>              Categories           = new List<Category>();
		public static Settings                    Settings             = null;
		public static Logger                      Logger             = null;
		public static UndoManager                 UndoManager          = null;
		public static BannerManager               BannerManager        = null;
		public static Playback                    Playback             = null;
		public static MainForm                    MainForm             = null;
		public static Visualizer                  Visualizer           = null;
		public static bool                        AllQuotesRead        = false;
		public static bool                        VisualizersUnlocked  = false;
		/// <summary>
		/// Starts as an empty list rather than null, so callers can add to it without a null check.
		/// </summary>
		public static List<string>                TempDirectories      = new List<string>();
	}
}
