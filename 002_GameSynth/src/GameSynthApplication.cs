/*
 * Runs the single-instance WinForms start-up. Settings are read before the splash screen is built,
 * then the main form is created while the splash shows status text and progress. Loading goes in
 * three steps, each followed by a progress update: the launcher settings and form, a plug-in step
 * that only advances progress, and the main form with its patch editor. SetStatus and SetProgress
 * do nothing when there is no splash screen or it is not a SplashScreen.
 */
using Microsoft.VisualBasic.ApplicationServices;
using System.Windows.Forms;
using GameSynth.Controls.Launcher;

namespace GameSynth {
    public class GameSynthApplication : WindowsFormsApplicationBase {

        public GameSynthApplication() {
            // With this set, a second launch hands its command line to the running instance
            // through StartupNextInstance instead of opening its own window.
            IsSingleInstance = true;
        }

        protected override void OnCreateSplashScreen() {
            Globals.Settings.Read();
            this.SplashScreen = new SplashScreen();
        }

        protected override void OnCreateMainForm() {

            ProgressTracker progressTracker = new ProgressTracker();
            progressTracker.NumOperations = 3;

            SetStatus("Initializing Launcher...");

            LauncherPanel.LoadLauncherSettings();
            LauncherPanel.GetVersionInfomationDataAndBanner();
            GameSynth.MainForm.LauncherForm = new LauncherForm();

            progressTracker.CurOperation++;
            SetProgress((int)progressTracker.Percent);

            SetStatus("Registering plug-ins...");
            progressTracker.CurOperation++;
            SetProgress((int)progressTracker.Percent);

            SetStatus("Preparing GameSynth...");
            this.MainForm = new MainForm();
            Globals.MainForm = (MainForm)this.MainForm;
            Globals.MainForm.CreatePatchAndEditor();

            progressTracker.CurOperation++;
            SetProgress((int)progressTracker.Percent);

            SetStatus("Initialization complete");
        }

        private void SetStatus(string status) {
            if (this.SplashScreen == null) return;
            SplashScreen spl = this.SplashScreen as SplashScreen;
            if (spl != null) {
                spl.Status = status;
            }
        }

        private void SetProgress(int percent) {
            if (this.SplashScreen == null) return;
            SplashScreen spl = this.SplashScreen as SplashScreen;
            if (spl != null) {
                spl.SetProgressInternal(percent);
            }
        }
    }

}
