using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using GameSynth.Data;

namespace GameSynth
{
    static class Program
    {
        public static string ApplicationName = "GameSynth";

        private static Mutex _m;
        
        [System.STAThread]
		private static void Main() 
        {
            Globals.GameSynthVersion = Assembly.GetExecutingAssembly().GetName().Version;
            Globals.Logger = new Logger();
            Globals.Logger.File = MainForm.GAMESYNTH_DATA_FOLDER + "log.txt";
            Globals.Logger.StartLogging();
            CatchUnhandledExceptions();

            Globals.Random = new Random();
            Globals.Settings = new Settings();
            Globals.PlatformsManager = new PlatformsManager();
            Globals.ModelsInfo = new List<ModelInformation>();
            Globals.TutorialManager = new TutorialManager();
            Globals.Playback = new Playback();
            Globals.MidiManager = new Input.MidiManager();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            GameSynthApplication application = new GameSynthApplication();
            application.StartupNextInstance += new StartupNextInstanceEventHandler(application_StartupNextInstance);
            application.Run(Environment.GetCommandLineArgs());

            Globals.Playback.StopAndDispose();
            Globals.MidiManager.Terminate();
            Globals.Logger.StopLogging();
        }

        /// <summary>
        /// Runs in the first instance when a second one is launched; the new command line is passed
        /// to the main form so it can open the double-clicked file.
        /// </summary>
        private static void application_StartupNextInstance(object sender, StartupNextInstanceEventArgs e)
        {
            // A second instance occured!
            e.BringToForeground = true;
            
            if (Globals.MainForm != null)
            {
                Globals.MainForm.IsLoadFileByFileDoubleClick = true;
                string[] commandlines = new string[e.CommandLine.Count];
                e.CommandLine.CopyTo(commandlines, 0);
                Globals.MainForm.FileDoubleClickCommandLineArguments = commandlines;
            }
        }

        /// <summary>
        /// Returns true only if this process created the named mutex; _m is static so the mutex
        /// stays owned for the life of the process.
        /// </summary>
        static bool IsSingleInstance()
        {
            // Try to open existing mutex.
            try
            {
                Mutex.OpenExisting(ApplicationName);
            }
            catch
            {
                // If exception occurred, there is no such mutex.
                _m = new Mutex(true, ApplicationName);

                // Only one instance.
                return true;
            }

            // More than one instance.
            return false;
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
                Globals.Logger.Write(Logger.Level.Error, e.Exception.ToString());
            DisplayErrorAndExit();
        }

        private static void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Error, (e.ExceptionObject as System.Exception).ToString());
            DisplayErrorAndExit();
        }

        /// <summary>
        /// Assumes Globals.Logger is not null, since it reads File and calls StopLogging without
        /// checking.
        /// </summary>
        private static void DisplayErrorAndExit()
        {
            GameSynthMessageBox.ShowCenterScreen("An unexpected error has occurred and GameSynth will close." + System.Environment.NewLine
                + "Details about your session and the error have been stored in " + Globals.Logger.File + System.Environment.NewLine
                + "You can send the log file to support@soundstudio.example and help us make GameSynth better.", 
                "Unexpected Error", GameSynthMessageBox.Buttons.Ok,  GameSynthMessageBox.Types.Error);
            
            // Stopping the log flushes it, so the error just written is saved before exit.
            Globals.Logger.StopLogging();

            System.Windows.Forms.Application.Exit();
        }
    }
}
