using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Controls;
using GameSynth.Data;

namespace Program.Tests
{
	/// <summary>
	/// GameSynth's main window with its protected handlers reachable, as the user's input reaches them.
	/// </summary>
	public class GameSynthHost : MainForm
	{
		/// <summary>The licence check and the launcher are left out: the jobs are tried behind the check.</summary>
		protected override void OnShown(EventArgs e) { }
		public void Key(Keys keys) { OnKeyDown(new KeyEventArgs(keys)); }

		/// <summary>Chooses a model through the model selector, as a click on its button does.</summary>
		public void SelectModel(string name)
		{
			FormTools.AllControls(this).OfType<SoundModelSelectorV2>().First().SelectButton(name);
		}

		/// <summary>Runs a command of the command panel, as a click on its button does.</summary>
		public void Command(MainGroups group, int button)
		{
			typeof(MainForm).GetMethod("controlPanel1_CommandTriggered", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(this, new object[] { null, new ControlPanel.CommandEventArgs((int)group, 0, button) });
		}
	}

	/// <summary>
	/// GameSynth set up as its Main and GameSynthApplication.OnCreateMainForm do, behind the
	/// licence check: the main window is made, its editors created and it is shown.
	/// </summary>
	public class GameSynthFixture : ProgramFixture<GameSynthHost, Label, GameSynthFormBase>, IDisposable
	{
		public GameSynthFixture() : base("gamesynth", typeof(ProgressForm)) { }

		[DllImport("__Internal")] private static extern IntPtr mono_domain_get();
		[DllImport("__Internal")] private static extern IntPtr mono_get_root_domain();
		[DllImport("__Internal")] private static extern IntPtr mono_assembly_get_main();
		[DllImport("__Internal")] private static extern IntPtr mono_image_loaded(string name);
		[DllImport("__Internal")] private static extern IntPtr mono_image_get_assembly(IntPtr image);

		/// <summary>
		/// The main window reads its command buttons' bitmaps from the entry assembly, which is
		/// GameSynth.exe when the program runs, and none in the test runner's domain: Mono's domain
		/// is given GameSynth.exe as its entry assembly, in the field where the root domain holds the
		/// runner's.
		/// </summary>
		private static void MakeGameSynthTheEntryAssembly()
		{
			IntPtr runner = mono_assembly_get_main();
			IntPtr root = mono_get_root_domain();
			for (int offset = 0; offset < 4096; offset += IntPtr.Size)
			{
				if (Marshal.ReadIntPtr(root, offset) == runner)
				{
					Marshal.WriteIntPtr(mono_domain_get(), offset, mono_image_get_assembly(mono_image_loaded(typeof(MainForm).Assembly.GetName().Name)));
					break;
				}
			}
		}

		protected override void Start()
		{
			if (Assembly.GetEntryAssembly() != typeof(MainForm).Assembly)
				MakeGameSynthTheEntryAssembly();
			Globals.ModelsInfo = new List<ModelInformation>();
			Globals.TutorialManager = new TutorialManager();
			// As a user who ticked "Do not display tutorials anymore"
			Globals.TutorialManager.MarkAllTutorialsAsRead(true);
			Globals.Playback = new Playback();
			Globals.MidiManager = new GameSynth.Input.MidiManager();
			Globals.Settings.PatchPath = Folder;
			MainForm.LauncherForm = new LauncherForm();
			Host = new GameSynthHost();
			Globals.MainForm = Host;
			Host.CreatePatchAndEditor();
			// Showing the window runs its Load and its panels' Load, as the application's start does
			Host.Show();
		}

		/// <summary>GameSynth's message box is a form of its own, whose label holds the message.</summary>
		protected override Control MessageOf(Form form, List<Control> all)
		{
			return form.GetType().Name == "GameSynthMessageBoxForm" ? form : null;
		}

		protected override void UseAudioEditor(string path) { }

		/// <summary>
		/// Closes the main window as after the licence refusal, which skips the exit prompt and
		/// keeps the settings as they were.
		/// </summary>
		public new void Dispose()
		{
			if (StartupError == null)
				Ui(() =>
				{
					typeof(MainForm).GetField("m_bWasLicenseError", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Host, true);
					Host.Close();
				});
			base.Dispose();
		}
	}
}
