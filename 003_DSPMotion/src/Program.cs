using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using DSP_Motion;
using System.Globalization;
using tsugiLicensing;

namespace DSP_Motion
{
	/// <summary>
	/// Enforces a single instance and sets up the engine and globals in order. It then runs the
	/// application framework with a splash and tears down after it returns.
	/// </summary>
	public static class Program
	{
		public static int ApplicationId = 0;
		/// <summary>
		/// Built before Main from the entry assembly's version. Each part is cast to byte, so any
		/// part above 255 wraps, e.g. build 300 becomes 44.
		/// </summary>
		public static Licensing Licensing = new Licensing(Program.ApplicationId, (byte)System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Major, (byte)System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Minor, (byte)System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Build, (byte)System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Revision);

		/// <summary>
		/// Uses the framework for the splash screen and for forwarding later launches to this
		/// instance.
		/// </summary>
		private class DSPMotionApp : WindowsFormsApplicationBase
		{
			public DSPMotionApp()
			{
				// Run reads this before anything else: a later launch hands its command line to
				// this instance and ends instead of starting a copy of its own.
				this.IsSingleInstance = true;
			}

			protected override void OnCreateSplashScreen()
			{
				this.SplashScreen = new SplashScreenForm();
				// Routes the command line of a later launch to this running instance.
				this.StartupNextInstance += application_StartupNextInstance;
			}

			// Create the main form for this application.
			protected override void OnCreateMainForm()
			{
				Test.Display("Get Next Banner");
				// Runs while the splash is showing, so banner fetching and the sleep below
				// lengthen the splash rather than the main window.
				Globals.BannerManager.GetNextBanner();

				// Prepare list of blacklisted licenses.
				Licensing.GetBlackListedLicenses();

				// Do not want to delay the display of main form as the dialog does not have dropshadow yet and skipping the dialog causes the form to pop out.
				Thread.Sleep(2000);

				this.MainForm = new MainForm(Environment.GetCommandLineArgs());
				// Published globally so later launches can reach the form. Arguments that arrive
				// before this point are dropped.
				Globals.MainForm = (MainForm) this.MainForm;
			}
		}

		private static Mutex _m;

		/// <summary>
		/// Uses a named mutex shared across processes. Any failure to open it counts as "absent".
		/// The created mutex stays referenced in _m so later launches find it.
		/// </summary>
		private static bool IsSingleInstance()
		{
			try
			{
				// Try to open existing mutex.
				Mutex.OpenExisting("DSPMotion");
			}
			catch
			{
				// If exception occurred, there is no such mutex.
				_m								= new Mutex(true, "DSPMotion");

				// Only one instance.
				return true;
			}

			// More than one instance.
			return false;
		}

		//
		// Occurs when DSP Motion is being used as the default application for .tswg file or when DPS Motion is already open and we double-clicked on a .tswd, .dspm or .gspatch file.
		// sender : the first instance, e : the command line from the second instance
		private static void application_StartupNextInstance(object sender, StartupNextInstanceEventArgs e)
		{
			// A later launch that arrives before the main form exists is ignored.
			if (Globals.MainForm != null)
			{
				string[] args						= new string[e.CommandLine.Count];

				e.CommandLine.CopyTo(args, 0);

				Globals.MainForm.LoadPatchFromDoubleClick(args);
			}
		}

		//
		// Main entry point for the application.
		//
		[STAThread]
		static void Main()
		{
			Test.Display("Initialize DSP Engine settings");
			// Initalize the DSP Engine settings necessary for us to run.
			GameSynth.Globals.Random											= new System.Random();
			GameSynth.Globals.Settings											= new GameSynth.Settings();
			// Provisional rate, replaced below by the registry value once settings are read.
			GameSynth.Globals.Settings.SampleRate								= 48000;
			GameSynth.Globals.PlatformsManager									= new GameSynth.Data.PlatformsManager();
			GameSynth.Globals.AssetStreamRequested								= AssetStreamRequested;

			Test.Display("Get executing assembly");
			// Retrieve information about the current application and make it available everywhere
			Globals.Assembly													= Assembly.GetExecutingAssembly();
			Globals.DSPMotion_Version											= Globals.Assembly.GetName().Version;

			Test.Display("Create logger");
			// Creates a logger that will be used to catch unhandled exceptions
			Globals.Logger														= new Logger();
			// This path is also shown to the user by DisplayErrorAndExit.
			Globals.Logger.File													= MainForm.DSPMOTION_DATA_FOLDER + "log.txt";
			Globals.Logger.StartLogging();

			Test.Display("Initialize unhandled exceptions catcher");
			// Global unhandled exceptions catcher
			CatchUnhandledExceptions();

			Test.Display("Read registry settings");
			// Read registry settings
			Globals.Settings													= new Settings();
			// Must come before the banner setup, which picks English or Japanese assets from
			// LanguageUsed.
			Globals.Settings.Read();
			GameSynth.Globals.Settings.SampleRate								= Globals.Settings.SampleRate;

			Test.Display("Create sound categories");
			// Create sound categories
			CreateCategories();

			Test.Display("Initialize system info");
			SystemInfo.Initialize(false);

			Test.Display("Initialize visualizer");
			// Visualizer
			Globals.Visualizer													= new Visualizer();

			Test.Display("Initialize Undo Manager");
			// Undo/Redo
			Globals.UndoManager													= new UndoManager();

			Test.Display("Initialize Preset Manager");
			// Presets needs to be created before creating module form.
			Globals.PresetManager												= new PresetManager();

			Test.Display("Initialize Font Manager");
			// Pre-initialize FontManager
			FontManager.Initialize();

			Test.Display("Initialize Text Manager");
			// Pre-initialize TextManager
			TextManager.Initialize();

			Test.Display("Initialize Banner Manager");
			// Banner Manager
			Globals.BannerManager												= new BannerManager();

			// Only English and Japanese are handled. For any other value Init is not called.
			if (Globals.Settings.LanguageUsed == Settings.Language.English)
			{
				Test.Display("Banner Manager English");
				Globals.BannerManager.Init(			"http://www.vendor.example/banners/DSPMotionBanner.png",
													"http://www.vendor.example/banners/DSPMotionBanner.txt",
													"Bitmaps.Windows.SplashScreen.BANNER.png",
													"http://vendor.example/web/en/products-gamesynth.html");
			}
			else if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
			{
				Test.Display("Banner Manager Japanese");
				Globals.BannerManager.Init(			"http://www.vendor.example/banners/DSPMotionBannerJP.png",
													"http://www.vendor.example/banners/DSPMotionBannerJP.txt",
													"Bitmaps.Windows.SplashScreen.BANNERJP.png",
													"http://vendor.example/web/jp/products-gamesynth.html");
			}

			Test.Display("Initialize Audio Playback");
			// Create the infrastructure for playing a list of processors
			Globals.Playback													= new Playback();

			// Must run before any window is created, including the splash.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			
			DSPMotionApp appContext												= new DSPMotionApp();

			// In milliseconds: the splash stays up at least 5.1 s even if the main form is ready
			// sooner.
			appContext.MinimumSplashScreenDisplayTime							= 5100;
			
			// Blocks until the application ends. Everything after this is shutdown.
			appContext.Run(Environment.GetCommandLineArgs());

			Globals.Playback.StopAndDispose();

			TextManager.Terminate();

			FontManager.Terminate();

			Globals.BannerManager.Close();

			Globals.PresetManager.Close();

			// Each directory is deleted recursively. A failure on one is swallowed so the rest and
			// the logger shutdown still run.
			foreach (string directory in Globals.TempDirectories)
			{
				try
				{
					Directory.Delete(directory, true);
				}
				catch (Exception)
				{
				}
			}

			// Logging stops last so the earlier shutdown steps can still write.
			Globals.Logger.StopLogging();
		}

		/// <summary>
		/// Adds each category with its English and Japanese names. The order here is the order they
		/// are added.
		/// </summary>
		public static void CreateCategories()
		{
			Test.Display("'Move' Category");
			Globals.Categories.Add(new Category("Move", "移動"));
			Test.Display("'Rotate' Category");
			Globals.Categories.Add(new Category("Rotate", "回転"));
			Test.Display("'Scale' Category");
			Globals.Categories.Add(new Category("Scale", "拡大縮小"));
			Test.Display("'Appear' Category");
			Globals.Categories.Add(new Category("Appear", "出現"));
			Test.Display("'Merge' Category");
			Globals.Categories.Add(new Category("Merge", "結合"));
			Test.Display("'Transform' Category");
			Globals.Categories.Add(new Category("Transform", "変形"));
		}

		/// <summary>
		/// Engine callback that maps a .wav or .gspatch path to an embedded resource by file name
		/// only. For example, "C:\x\Hit.wav" becomes "DSP_Motion.Waves.Hit.wav". Other extensions
		/// leave stream null.
		/// </summary>
		public static void AssetStreamRequested(string path, out Stream stream)
		{
			stream			= null;
			string fileName	= "";

			// Compares extensions case-insensitively, so ".WAV" also matches.
			if (System.IO.Path.GetExtension(path).ToLower(CultureInfo.InvariantCulture) == ".wav")
			{
				fileName	= "DSP_Motion.Waves." + System.IO.Path.GetFileName(path);
			}
			else if (System.IO.Path.GetExtension(path).ToLower(CultureInfo.InvariantCulture) == ".gspatch")
			{
				fileName	= "DSP_Motion.Patches.References." + System.IO.Path.GetFileName(path);
			}
			else
			{
				return;
			}

			// GetManifestResourceStream returns null when no resource has that exact,
			// case-sensitive name.
			stream = Globals.Assembly.GetManifestResourceStream(fileName);
		}

		private static void CatchUnhandledExceptions()
		{
#if DEBUG == false
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
			AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
#endif
		}

		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			if (Globals.Logger != null)
			{
				Globals.Logger.Write(Logger.Level.Error, e.Exception.ToString());
			}

			DisplayErrorAndExit();
		}

		private static void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
		{
			if (Globals.Logger != null)
			{
				Globals.Logger.Write(Logger.Level.Error, (e.ExceptionObject as Exception).ToString());
			}

			DisplayErrorAndExit();
		}

		static void DisplayErrorAndExit()
		{
			MessageBox.Show("An unexpected error has occurred and DSP Motion will close." + Environment.NewLine + "Details about your session and the error have been stored in " + Globals.Logger.File + Environment.NewLine + "You can send the log file to support@vendor.example and help us make DSP Motion better.", "Unexpected Error", MessageBoxButtons.OK);

			Globals.Logger.StopLogging();

			Application.Exit();
		}
	}
}
