using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using Microsoft.VisualBasic.ApplicationServices;
using tsugiLicensing;

namespace DSP_SciFi
{
    internal static class Program
    {
        public static int ApplicationId = 8214586;
        static System.Threading.Mutex _m;
        public static Licensing Licensing = new Licensing(ApplicationId, (byte)Assembly.GetEntryAssembly().GetName().Version.Major, (byte)Assembly.GetEntryAssembly().GetName().Version.Minor, (byte)Assembly.GetEntryAssembly().GetName().Version.Build, (byte)Assembly.GetEntryAssembly().GetName().Version.Revision);
        static bool IsSingleInstance()
        {
            try
            {
                Mutex.OpenExisting("DSPSciFi");
            }
            catch
            {
                _m = new System.Threading.Mutex(true, "DSPSciFi");
                return true;
            }
            return false;
        }

        private static void application_StartupNextInstance(object sender, StartupNextInstanceEventArgs e)
        {
            // This function is called when the user double clicks on a file with a patch
            // extension or when the user opens a new copy of the program for another
            // such file
            if (Globals.MainForm != null)
            {
                string[] args = new string[e.CommandLine.Count];
                e.CommandLine.CopyTo(args, 0);
                Globals.MainForm.LoadPatchFromDoubleClick(args);
            }
        }

        [STAThread]
        static void Main()
        {
			GameSynth.Globals.Random = new System.Random();
			GameSynth.Globals.Settings = new GameSynth.Settings();
			GameSynth.Globals.Settings.SampleRate = 48000f;
			GameSynth.Globals.PlatformsManager = new GameSynth.Data.PlatformsManager();
			GameSynth.Globals.AssetStreamRequested = new GameSynth.Globals.AssetStreamHandler(AssetStreamRequested);

            // Reference this assembly
            Globals.Assembly = Assembly.GetExecutingAssembly();

            // Get the version of the program
            Globals.DSPSciFi_Version = Globals.Assembly.GetName().Version;

            // Initialize logging
            Globals.Logger = new Logger();
            Globals.Logger.File = DSP_SciFi.MainForm.DSPSCIFI_DATA_FOLDER + "log.txt";
            Globals.Logger.StartLogging();

            // Catch unhandled exceptions
            CatchUnhandledExceptions();

            // Set default settings and read the settings from registry, if any
            Globals.Settings = new Settings();
            Globals.Settings.Read();
            GameSynth.Globals.Settings.SampleRate = Globals.Settings.SampleRate;

            // Create the categories
            Globals.Categories.Add(new Category("Ambiences",    new string[] { "Bridge", "Crew Quarters", "Engine Room", "Hangar Bay", "Chip Market", "Futuristic City", "Galactic Temple", "Alien Hive", "Ion Storm", "Meteor Shower", "Planet Biome", "Space Drones" }, new string[] { "指令室", "居住区", "エンジンルーム", "格納庫", "繁華街", "未来都市", "銀河神殿", "エイリアンの巣", "イオンストーム", "隕石のシャワー", "惑星バイオーム", "宇宙空間" }));
            Globals.Categories.Add(new Category("Interfaces",   new string[] { "Confirm Cancel", "Select Click", "Zoom Swipe", "Transition", "Panel", "Interferences", "Morse Signal", "Radar", "Sonar", "Telemetry", "Alarm", "Charging Up" }, new string[] { "確定/キャンセル", "選択/クリック", "ズーム/スワイプ", "変化", "操作パネル", "電波妨害", "モールス信号", "レーダー", "ソナー", "計測", "警報", "チャージ" }));
            Globals.Categories.Add(new Category("Lifeforms",    new string[] { "Alien Language", "Ethereal Being", "Insectoid", "Monster Growl", "Predator", "Parasite", "Mutant", "Swamp Creature", "Furry Creature", "Space Critter", "Cybernetic Life", "Nanobots" }, new string[] { "エイリアン", "エーテル体", "虫系", "大型モンスター", "捕食者", "寄生体", "ミュータント", "液体系", "毛皮の動物", "小型モンスター", "サイバー系", "ナノロボット" }));
            Globals.Categories.Add(new Category("Mechanisms",   new string[] { "Droid", "Probe", "Robot", "Servo Motor", "Airlock", "Exhaust", "Ventilation", "Buzzing", "Plasma Beam", "Teleporter", "Healing Tank", "Broken Device" }, new string[] { "ドロイド", "探査ドローン", "メカ", "サーボモーター", "エアロック", "ガスの排気", "換気口", "機械の動作音", "プラズマビーム", "テレポーター", "回復ベッド", "故障" }));
            Globals.Categories.Add(new Category("Vehicles",     new string[] { "Battle Cruiser", "Space Fighter", "Speeder Bike", "Transport Ship", "Flying Car", "Patrol Car", "Hyperloop", "Rocket", "Rover", "Cockpit Interior", "Hyperspace Jump", "Landing" }, new string[] { "大型戦艦", "戦闘機", "スピードバイク", "輸送船", "空飛ぶ自動車", "パトロール", "ハイパーループ", "ロケット", "探査機", "コックピット", "時空ワープ", "着陸" }));
            Globals.Categories.Add(new Category("Weapons",      new string[] { "Blaster", "Lightblade", "Spaceship Laser", "Shield", "Handgun", "Rifle", "Shotgun", "Metal Impact", "Explosion", "Rocket Launcher", "Thermal Grenade", "Flamethrower" }, new string[] { "ブラスター", "ライトブレード", "レーザー砲", "シールド", "ハンドガン", "ライフル", "ショットガン", "弾着", "爆発", "ロケット", "熱手榴弾", "火炎放射器" }));

            // Create the visualizer
            Globals.Visualizer = new Visualizer();

            // Create an undo manager
            Globals.UndoManager = new UndoManager();

            // Initialize the managers for fonts and text resources
            FontManager.Initialize();
            TextManager.Initialize();

            // Initialize the banner manager
            Globals.BannerManager = new BannerManager();

            // Initialize this session of the program with a banner
            if (Globals.Settings.LanguageUsed == Settings.Language.English)
                Globals.BannerManager.Init("http://www.synthmaker.example/banners/DSPSciFiBanner.png", "http://www.synthmaker.example/banners/DSPSciFiBanner.txt", "Bitmaps.Windows.SplashScreen.BANNER.png", "http://www.synthmaker.example/web/en/products-gamesynth.html");
            else if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                Globals.BannerManager.Init("http://www.synthmaker.example/banners/DSPSciFiBannerJP.png", "http://www.synthmaker.example/banners/DSPSciFiBannerJP.txt", "Bitmaps.Windows.SplashScreen.BANNERJP.png", "http://www.synthmaker.example/web/jp/products-gamesynth.html");


            // Create the playback objects
            Globals.Playback = new Playback();

            // Start the program with the main form
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            DSPSciFiApp appContext = new DSPSciFiApp();
            appContext.MinimumSplashScreenDisplayTime = 5100;
            appContext.Run(Environment.GetCommandLineArgs());

            // Stop and dispose the playback
            Globals.Playback.StopAndDispose();

            // Terminate the singletons
            TextManager.Terminate();
            FontManager.Terminate();
            Globals.BannerManager.Close();

            // Free any temporary directories that might still exist            
            foreach (string tempDirectory in Globals.TempDirectories)
            {
                try
                {
                    System.IO.Directory.Delete(tempDirectory, true);
                }
                catch (Exception)
                {
                }
            }

            // Stop logging
            Globals.Logger.StopLogging();

        }

        public static void AssetStreamRequested(string path, out Stream stream)
        {
            stream = null;
            string url = "";

			if (Path.GetExtension(path).ToLower() == ".wav")
				url = "DSPSciFi.Waves." + Path.GetFileName(path);
            else if (Path.GetExtension(path).ToLower() == ".gspatch")
                url = "DSPSciFi.Patches.References." + Path.GetFileName(path);
			else
				return;

			stream = Globals.Assembly.GetManifestResourceStream(url);
        }

        private class DSPSciFiApp : WindowsFormsApplicationBase
        {
            public DSPSciFiApp()
            {
                // Run reads this before anything else: a later launch hands its command line to
                // this instance and ends instead of starting a copy of its own
                IsSingleInstance = true;
            }

            protected override void OnCreateSplashScreen()
            {
                SplashScreen = new SplashScreenForm();
                StartupNextInstance += new StartupNextInstanceEventHandler(application_StartupNextInstance);
            }

            protected override void OnCreateMainForm()
            {
                // Update the banner
                Globals.BannerManager.GetNextBanner();

                // Wait a bit to be sure to have created the form with its banner
                System.Threading.Thread.Sleep(2000);

                // Create the application's main form                             
                MainForm = new MainForm(Environment.GetCommandLineArgs());

                // Reference this main form in Globals
                Globals.MainForm = (MainForm)MainForm;
            }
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
                Globals.Logger.Write(Logger.Level.Error, e.Exception != null ? e.Exception.ToString() : e.ToString());

            // Indicate to the user that a problem has occurred and close the program
            DisplayErrorAndExit();
        }

        private static void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Error, (e.ExceptionObject as Exception).ToString());

            // Indicate to the user that a problem has occurred and close the program
            DisplayErrorAndExit();
        }

        private static void DisplayErrorAndExit()
        {
            // Indicate to the user that a problem has occurred and close the program
            MessageBox.Show("An unexpected error has occurred and DSP Sci-Fi will close." + Environment.NewLine +
                "Details about your session and the error have been stored in " + Globals.Logger.File + Environment.NewLine +
                "You can send the log file to support@synthmaker.example and help us make DSP Sci-Fi better.",
                "Unexpected Error", MessageBoxButtons.OK);

            // Stop saving logging events
            Globals.Logger.StopLogging();

            // Close the form
            Application.Exit();
        }
    }
}
