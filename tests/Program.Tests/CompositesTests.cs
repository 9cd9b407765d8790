/*
 * Drives the built program's composite windows and panels as a user would and checks where their
 * actions lead. Link clicks, manual commands and the folder command run inside Hosts.Run, whose
 * returned text the tests expect to hold the opener's name, a tab and the opened target. Shared
 * static state in Globals is filled in before any form is built, and OnMainForm builds a main form
 * without loading it while a timer closes each modal box it shows. Launcher, exporter and weather
 * tests call the same entry points the program's own callers use, in the same order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Controls;
using GameSynth.Controls.Exporter;
using GameSynth.Controls.Launcher;
using GameSynth.Data;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	public class CompositesTests
	{
		[Fact]
		public void StartShowsTheMainWindowThenTheLicenceCheckRefusesAndEndsIt()
		{
			// The real exe: its main window's Load finds the exe folder and runs the licence check,
			// whose refusal box is answered with the keyboard as a user would.
			ProgramStart.Run(typeof(MainForm).Assembly.Location, program =>
			{
				string refusal = "";
				// Polls at most 90 times, one second apart, and stops early once the refusal text
				// is non-empty or the program has exited; an exit before the refusal leaves it
				// empty and fails the assertion below.
				for (int i = 0; i < 90 && refusal == "" && !program.HasExited; i++)
				{
					Thread.Sleep(1000);
					refusal = ProgramStart.X("search --name \"license server\"");
				}
				// The main window is searched for only after the loop, so it must still be open
				// when the refusal has appeared.
				Assert.NotEqual("", ProgramStart.X("search --name \"GameSynth Tool\""));
				Assert.NotEqual("", refusal);
				ProgramStart.X("key --window " + refusal.Split('\n')[0] + " Return");
			});
		}

		[Fact]
		public void LauncherLinksOpenWithThePlatformsOpener()
		{
			using (VersionHighlightsPanel panel = new VersionHighlightsPanel())
			using (VersionInfomationPanel version = new VersionInfomationPanel())
			using (BannerPanel banner = new BannerPanel())
			{
				panel.CreateControl();
				// Find searches all nested children, and First throws when the link is absent,
				// which fails the test.
				LinkLabel documentation = (LinkLabel)panel.Controls.Find("m_lnkVersionOverview", true).First();
				Assert.Contains("xdg-open\thttp://www.vendor.example/Support/GameSynth%20Documentation.pdf",
					Hosts.Run(() => Raise(documentation, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(documentation.Links[0]))));
				version.CreateControl();
				LinkLabel update = (LinkLabel)version.Controls.Find("m_lnkOurSite", true).First();
				Assert.Contains("xdg-open\thttp://www.vendor.example/web/en/update-GameSynth.html",
					Hosts.Run(() => Raise(update, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(update.Links[0]))));
				// An 8 by 8 bitmap is enough; only the link passed with it is checked when the
				// picture box is clicked.
				banner.SetBanner(new Bitmap(8, 8), "http://www.vendor.example/banner");
				Assert.Contains("xdg-open\thttp://www.vendor.example/banner",
					Hosts.Run(() => Raise(AllControls(banner).OfType<PictureBox>().First(), "OnClick", EventArgs.Empty)));
			}
		}

		/// <summary>
		/// Runs a job on a main form that is made but not loaded; returns the texts of the message
		/// boxes it showed (each is closed, so the job never waits on one).
		/// </summary>
		private static List<string> OnMainForm(Action<MainForm> job)
		{
			// Each global is filled only when null, so a value set by an earlier test is kept.
			if (Globals.Settings == null)
				Globals.Settings = new Settings();
			if (Globals.Playback == null)
				Globals.Playback = new Playback();
			if (Globals.ModelsInfo == null)
				Globals.ModelsInfo = new List<ModelInformation>();
			List<string> messages = new List<string>();
			// The 200 ms timer ticks while a modal box runs its own message loop, so boxes the job
			// opens are closed even though the job is blocked inside one.
			using (System.Windows.Forms.Timer close = new System.Windows.Forms.Timer { Interval = 200, Enabled = true })
			using (MainForm form = new MainForm())
			{
				// ToList copies the modal forms first, because closing one changes
				// Application.OpenForms while it would otherwise be enumerated.
				close.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f =>
				{
					messages.AddRange(AllControls(f).OfType<Label>().Select(l => l.Text));
					f.Close();
				});
				// The job runs inside both using blocks, so the form and timer are disposed only
				// after it returns.
				job(form);
			}
			return messages;
		}

		[Fact]
		public void MainFormOpensTheManualWithThePlatformsOpener()
		{
			string opened = Hosts.Run(() => OnMainForm(form =>
			{
				// The exe folder, as the main form's Load finds it.
				typeof(MainForm).GetField("m_exeFolder", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, Path.GetDirectoryName(typeof(MainForm).Assembly.Location));
				// The private method is called with no arguments once the exe folder field has
				// been set by hand.
				form.GetType().GetMethod("DisplayManual", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
			}));
			Assert.Contains("xdg-open\t" + Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "GameSynth Documentation"), opened);
			// The third tab-separated field, trimmed, is the path after the opener; it must name a
			// file that exists beside the exe.
			Assert.True(File.Exists(opened.Split('\t')[2].Trim()), opened);
		}

		[Fact]
		public void MainFormLinksAndModularManualOpenWithThePlatformsOpener()
		{
			// The logo, the About window's link and the modular patching panel's manual
			List<string> opened = new List<string>();
			OnMainForm(form =>
			{
				// Set for the job and reset to null at its end, so later tests never see this
				// disposed form.
				Globals.MainForm = form;
				typeof(MainForm).GetField("m_exeFolder", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, Path.GetDirectoryName(typeof(MainForm).Assembly.Location));
				// A left click at (5, 5) on the logo.
				opened.Add(Hosts.Run(() => Raise(AllControls(form).First(c => c.Name == "m_picGameSynthLogo"), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0))));
				using (AboutForm about = new AboutForm())
				{
					LinkLabel link = AllControls(about).OfType<LinkLabel>().First();
					opened.Add(Hosts.Run(() => Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]))));
				}
				// The handler is private, so it is invoked by reflection with a null sender.
				using (GameSynth.Controls.Editor.HelperControl.ModularPatchingPanel modular = new GameSynth.Controls.Editor.HelperControl.ModularPatchingPanel())
					opened.Add(Hosts.Run(() => typeof(GameSynth.Controls.Editor.HelperControl.ModularPatchingPanel).GetMethod("m_tsmiOpenModularDocumentation_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(modular, new object[] { null, EventArgs.Empty })));
				Globals.MainForm = null;
			});
			// The indices follow the order of the Add calls: logo, About link, modular manual.
			Assert.Contains("xdg-open\thttp://velmora.example/web/en/products-gamesynth.html", opened[0]);
			Assert.Contains("xdg-open\thttp://www.vendor.example", opened[1]);
			Assert.Contains("xdg-open\t" + Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Introduction to modular patching"), opened[2]);
			Assert.True(File.Exists(opened[2].Split('\t')[2].Trim()), opened[2]);
		}

		[Fact]
		public void MainFormShowsThePatchInItsFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "composites shown.gspatch");
			string opened = Hosts.Run(() => OnMainForm(form =>
			{
				Globals.Patch = new WhooshPatch();
				Globals.Patch.Path = path;
				// Control+L is sent to the form's key handler with the patch path already set.
				Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.L));
			}));
			Assert.Contains("explorer.exe\t/select, " + path, opened);
		}

		[Fact]
		public void MainFormWithoutInternetRefusesTheRepository()
		{
			// wininet's stand-in finds no connection here, so the repository is refused with a message.
			List<string> messages = OnMainForm(form => form.GetType().GetMethod("OpenRepository", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null));
			Assert.Contains(messages, m => m.Contains("connected to the internet"));
		}

		[Fact]
		public void LauncherRecentProjectsSurviveSaveAndLoad()
		{
			string older = Path.Combine(Path.GetTempPath(), "composites_older.gspatch");
			string newer = Path.Combine(Path.GetTempPath(), "composites_newer.gspatch");
			LauncherPanel.LoadLauncherSettings();
			// Added oldest first, so the newer path should end up at the top of the list.
			LauncherPanel.UpdateRecentProjectsList(older);
			LauncherPanel.UpdateRecentProjectsList(newer);
			LauncherPanel.SaveLauncherSettings();

			// Forget them in memory; loading the settings must bring them back, most recent first.
			LauncherPanel.RemoveProjectFromRecentProjectList(older);
			LauncherPanel.RemoveProjectFromRecentProjectList(newer);
			LauncherPanel.LoadLauncherSettings();
			try
			{
				using (LauncherPanel panel = new LauncherPanel())
				{
					string[] shown = AllControls(panel).OfType<Label>().Select(l => l.Tag as string).Where(t => t != null).ToArray();
					// Only the first two labels that carry a path in their Tag are compared, as
					// the list may hold more entries.
					Assert.Equal(new[] { newer, older }, shown.Take(2).ToArray());
				}
			}
			finally
			{
				// Runs even when the assertion fails, removing both paths and saving, so the
				// settings file no longer lists them.
				LauncherPanel.RemoveProjectFromRecentProjectList(older);
				LauncherPanel.RemoveProjectFromRecentProjectList(newer);
				LauncherPanel.SaveLauncherSettings();
			}
		}

		[Fact]
		public void LauncherWithoutServerNewsShowsTheErrorPanel()
		{
			// The news server is not reachable from here, so the panel falls back to its error view.
			LauncherPanel.GetVersionInfomationDataAndBanner();
			using (LauncherPanel panel = new LauncherPanel())
			{
				// Exactly one error panel is expected after the failed fetch.
				Assert.Single(AllControls(panel).OfType<ErrorPanel>());
			}
		}

		[Fact]
		public void ExportPanelWritesTheRenderedFilesBesideItsProject()
		{
			if (Globals.Settings == null)
				Globals.Settings = new Settings();
			// A GUID makes each run's project folder new.
			string projectFolder = Path.Combine(Path.GetTempPath(), "composites_fmod_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(projectFolder);
			string project = Path.Combine(projectFolder, "Game.fspro");
			File.WriteAllText(project, "");
			string rendered = Path.Combine(Path.GetTempPath(), "composites_whoosh_" + Guid.NewGuid().ToString("N") + ".wav");
			// Only the copy's presence is checked, so the content is never read.
			File.WriteAllBytes(rendered, new byte[] { 0x52, 0x49, 0x46, 0x46 });

			// As MiddlewareExporter drives it: choose the project, check, export.
			using (FmodExporter exporter = new FmodExporter())
			{
				IMiddlewareExportingPanel panel = exporter;
				panel.ChangeProject(project);
				string reason;
				Assert.True(panel.CanExport(out reason), reason);
				panel.Export(new List<string> { rendered }, false);
			}

			Assert.True(File.Exists(Path.Combine(projectFolder, "Assets", Path.GetFileName(rendered))));
			// Cleanup runs only when every assertion above has passed.
			Directory.Delete(projectFolder, true);
			File.Delete(rendered);
		}

		/// <summary>
		/// Renders with no sketch-pad curves and returns the summed square of both channels over at
		/// most one second of frames, e.g. at most 48000 ticks at a 48000 Hz rate.
		/// </summary>
		private static float RenderEnergy(WeatherPatch patch)
		{
			patch.SetSketchPadParameterCurves(new List<ParameterCurve>());
			patch.Initialize(false);
			float energy = 0f;
			// The i == 0 case guarantees one tick even if the patch is not yet playing; after that
			// the loop ends as soon as it stops.
			for (int i = 0; i < (int)Globals.Settings.SampleRate && (i == 0 || patch.IsPlaying); i++)
			{
				float left, right;
				patch.Tick(out left, out right);
				energy += left * left + right * right;
			}
			return energy;
		}

		[Fact]
		public void WeatherPatchEditedThroughWeatherEditorRenders()
		{
			if (Globals.Settings == null)
				Globals.Settings = new Settings();
			WeatherPatch patch = new WeatherPatch();
			Globals.Patch = patch;

			using (WeatherEditor editor = new WeatherEditor())
			{
				// As the main form does: parameters first, then the editor is created and loads.
				editor.InitializeParameters(patch);
				editor.CreateControl();
				SketchPadControl sketchPad = AllControls(editor).OfType<SketchPadControl>().First();

				// A click on the map with the object tool raises ObjectCreated at the clicked point;
				// the editor places the chosen element (the first, rain) there.
				var created = (SketchPadControl.ObjectCreatedEventHandler)typeof(SketchPadControl)
					.GetField("ObjectCreated", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sketchPad);
				// The private event's delegate is called directly at the map's centre and must
				// report the object as created.
				Assert.True(created(sketchPad, new PointF(0.5f, 0.5f)));
				Assert.True(patch.WeatherElements[(int)WeatherPatch.Element.Rain, 0].IsActive);
				Assert.True(RenderEnergy(patch) > 0f);

				// Selecting it and pressing Delete takes it off the map again.
				var selected = (SketchPadControl.ObjectSelectedEventHandler)typeof(SketchPadControl)
					.GetField("ObjectSelected", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sketchPad);
				// Objects[0] is the rain object just created, the only object on the pad.
				selected(sketchPad, sketchPad.Objects[0]);
				editor.DeleteSelectedSketchPadObject();
				Assert.False(patch.WeatherElements[(int)WeatherPatch.Element.Rain, 0].IsActive);
				Assert.Empty(sketchPad.Objects);
			}
		}
	}
}
