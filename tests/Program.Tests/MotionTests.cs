/*
 * Drives DSP Motion end to end through its own handlers. MotionHost and MotionSplash expose the
 * protected Load, key and mouse handlers of the main window and splash. MotionFixture fills DSP
 * Motion's and GameSynth's globals, then builds one host and runs its Load. MotionTests click
 * motions and sounds at pad coordinates, draw strokes, play, render, save, load and export through
 * that host. Every test shares the fixture's host, its patch objects and the static Globals, so
 * each test begins with a Select, and some put back what they change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DSP_Motion;
using GameSynth.Export.DSPSeriesExporter;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	/// <summary>
	/// DSP Motion's main window with its mouse and key handlers reachable, as the user's input
	/// reaches them.
	/// </summary>
	public class MotionHost : MainForm
	{
		public MotionHost() : base(new string[0]) { }
		public void RunLoad() { OnLoad(EventArgs.Empty); }
		/// <summary>
		/// Each helper builds the event args and calls the WinForms handler directly; Move passes a
		/// click count of 0, as a drag does.
		/// </summary>
		public void Key(Keys keys) { OnKeyDown(new KeyEventArgs(keys)); }
		public void Down(int x, int y, MouseButtons button = MouseButtons.Left) { OnMouseDown(new MouseEventArgs(button, 1, x, y, 0)); }
		public void Move(int x, int y, MouseButtons button = MouseButtons.Left) { OnMouseMove(new MouseEventArgs(button, 0, x, y, 0)); }
		public void Up(int x, int y, MouseButtons button = MouseButtons.Left) { OnMouseUp(new MouseEventArgs(button, 1, x, y, 0)); }
		/// <summary>
		/// A press and a release at one point, with no move between them, so the handlers see a
		/// plain click.
		/// </summary>
		public void ClickAt(int x, int y) { Down(x, y); Up(x, y); }
	}

	/// <summary>
	/// DSP Motion's splash with its Load and mouse handler reachable, as a click reaches them.
	/// </summary>
	public class MotionSplash : SplashScreenForm
	{
		public void RunLoad() { OnLoad(EventArgs.Empty); }
		/// <summary>
		/// Only a press is raised, and that is enough for the banner test below to find its link
		/// opened.
		/// </summary>
		public void ClickAt(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
	}

	/// <summary>
	/// DSP Motion set up as its Main does, with its main window, message box and dialog form.
	/// </summary>
	public class MotionFixture : ProgramFixture<MotionHost, MOMessageBox, DropShadowForm>
	{
		public MotionFixture() : base("motion", typeof(ProgressControl)) { }

		protected override void Start()
		{
			// Settings, categories and managers are all in place before the host is built, and the
			// host is stored in Globals.MainForm before its Load handler runs.
			GameSynth.Globals.AssetStreamRequested = DSP_Motion.Program.AssetStreamRequested;
			DSP_Motion.Globals.Assembly = typeof(MainForm).Assembly;
			DSP_Motion.Globals.Logger = new Logger();
			DSP_Motion.Globals.Settings = new Settings();
			DSP_Motion.Globals.Settings.LanguageUsed = Settings.Language.English;
			// Rendered and snapped audio both go to the fixture's folder, where the tests look for
			// their files.
			DSP_Motion.Globals.Settings.RenderedAudioFolder = Folder;
			DSP_Motion.Globals.Settings.SnappedAudioFolder = Folder;
			// GameSynth's engine takes DSP Motion's rate;
			// SettingsDialogStoresTheSampleRateAndVisualizer checks that the dialog keeps the two
			// equal.
			GameSynth.Globals.Settings.SampleRate = DSP_Motion.Globals.Settings.SampleRate;
			// Select's motion index counts along these six categories in this order, so motion 1
			// is "Rotate" ("Rotate_Fire" below) and motion 5 is "Transform" ("Transform_Wood").
			DSP_Motion.Globals.Categories.Add(new Category("Move", "移動"));
			DSP_Motion.Globals.Categories.Add(new Category("Rotate", "回転"));
			DSP_Motion.Globals.Categories.Add(new Category("Scale", "拡大縮小"));
			DSP_Motion.Globals.Categories.Add(new Category("Appear", "出現"));
			DSP_Motion.Globals.Categories.Add(new Category("Merge", "結合"));
			DSP_Motion.Globals.Categories.Add(new Category("Transform", "変形"));
			DSP_Motion.Globals.Visualizer = new Visualizer();
			DSP_Motion.Globals.UndoManager = new UndoManager();
			DSP_Motion.Globals.PresetManager = new PresetManager();
			FontManager.Initialize();
			TextManager.Initialize();
			DSP_Motion.Globals.BannerManager = new BannerManager();
			// OpenTheWebLinksWithThePlatformsOpener compares against BannerManager.BannerLink
			// rather than repeating any address given here.
			DSP_Motion.Globals.BannerManager.Init("http://www.vendor.example/banners/DSPMotionBanner.png", "http://www.vendor.example/banners/DSPMotionBanner.txt", "Bitmaps.Windows.SplashScreen.BANNER.png", "http://vendor.example/web/en/products-gamesynth.html");
			DSP_Motion.Globals.Playback = new DSP_Motion.Playback();
			Host = new MotionHost();
			DSP_Motion.Globals.MainForm = Host;
			Host.RunLoad();
		}

		/// <summary>
		/// Sets the program's external audio editor to the path the base fixture passes, so
		/// OpenARenderInTheExternalAudioEditor finds "audio-editor" in the hosts log.
		/// </summary>
		protected override void UseAudioEditor(string path) { DSP_Motion.Globals.Settings.AudioEditorPath = path; }
	}

	public class MotionTests : IClassFixture<MotionFixture>
	{
		private readonly MotionFixture m_fx;

		public MotionTests(MotionFixture fixture)
		{
			m_fx = fixture;
		}

		/// <summary>
		/// Clicks motion i and sound s as the user does: the motions along the top of the pad,
		/// the sounds in two columns on its left.
		/// </summary>
		private void Select(int motion, int sound)
		{
			m_fx.Ui(() =>
			{
				// Motions sit PadWidth/6 apart from PadX and are hit 20 px in, at y 70. Sounds sit
				// in two columns 128 px apart from x 30, with rows 58 px apart below PadY. For
				// sound 5, column 5 % 2 = 1 gives x 158, and row 5 / 2 = 2 gives y PadY + 136.
				m_fx.Host.ClickAt(MainForm.PadX + motion * (MainForm.PadWidth / 6) + 20, 70);
				m_fx.Host.ClickAt(30 + (sound % 2) * 128, MainForm.PadY + (sound / 2) * 58 + 20);
			});
		}

		private DSPPatch Patch()
		{
			// The host hands out the selected sound's own patch object, so changes made through it
			// outlive the next Select.
			return m_fx.Ui(() => m_fx.Host.GetDSPPatch());
		}

		private static float[] Values(DSPPatch patch)
		{
			// Flattens every section's parameter values in order, so two arrays are equal only
			// when each value matches.
			return patch.Sections.SelectMany(s => s.DSPParameters).Select(p => p.Value).ToArray();
		}

		private static long[] Times(DSPPatch patch)
		{
			// The Samples field of each curve point; comparing these arrays tells whether the
			// curve was replaced or rescaled.
			return patch.DrawingPad.Curve.Select(p => p.Samples).ToArray();
		}

		/// <summary>
		/// Draws a diagonal stroke over the pad, the mouse moving every 'pause' ms.
		/// </summary>
		private void DrawStroke(int pause = 20)
		{
			// Starts 50 px inside the pad and moves 20 px right and 15 px down per step, 400 by
			// 300 in all. The button stays down, and callers release it at PadX + 450, PadY + 350,
			// the stroke's last point.
			int x = MainForm.PadX + 50, y = MainForm.PadY + 50;
			m_fx.Ui(() => m_fx.Host.Down(x, y));
			for (int i = 1; i <= 20; i++)
			{
				// The pause gives the drawing real duration, which the curve records;
				// TwoStrokesRenderAsLongAsEachWasDrawn draws at 20 and 80 ms per move.
				Thread.Sleep(pause);
				m_fx.Ui(() => m_fx.Host.Move(x + i * 20, y + i * 15));
			}
		}

		/// <summary>
		/// Gives the pad a curve whose press and first move share one clock tick, as with a coarse
		/// system clock, then moving to x 1 and holding there until 2 s. Returns the X axis target.
		/// </summary>
		private DSPDrawingTarget CurveWithTwoPointsAtOneTime()
		{
			DSPDrawingPad pad = Patch().DrawingPad;
			m_fx.Ui(() =>
			{
				// Points 0 and 1 share time 0. The comments read 1000000 as 0.1 s and 20000000 as
				// 2 s, so a second is 10,000,000 of these units. ReleaseTime equals the last
				// point's time, as it does for a drawn curve.
				pad.Curve = new List<DSPDrawingPad.CurvePoint>
				{
					new DSPDrawingPad.CurvePoint(new PointF(0, 0.5f), 0),
					new DSPDrawingPad.CurvePoint(new PointF(0.5f, 0.5f), 0),
					new DSPDrawingPad.CurvePoint(new PointF(1, 0.5f), 1000000),
					new DSPDrawingPad.CurvePoint(new PointF(1, 0.5f), 20000000),
				};
				pad.ReleaseTime = 20000000;
			});
			// The current mode's X axis target; its Max is the meta parameter value that the
			// curve's x 1 should reach.
			return pad.Mappings[pad.Mode]["X axis"];
		}

		[Fact]
		public void SettingsDialogButtonsShowTheirKindsImages()
		{
			List<Image> images = new List<Image>();
			// The images are collected inside the form callback, while the dialog is up.
			m_fx.AnswerDialogs(null, () => m_fx.Host.EditSettings(), form =>
				images.AddRange(AllControls(form).OfType<MOButton>().Select(b => b.Image)));
			Assert.NotEmpty(images);
			Assert.All(images, Assert.NotNull);
		}

		[Fact]
		public void StartShowsSplashAndMainWindowThenTheLicenceCheckRefusesAndEndsIt()
		{
			ProgramStart.Run(typeof(MainForm).Assembly.Location);
		}

		[Fact]
		public void OpeningAMotionFileWhileTheProgramRunsHandsItToTheRunningCopy()
		{
			Select(5, 6);
			string file = Path.Combine(m_fx.Folder, "opened.motion");
			m_fx.AnswerDialogs(file, () => m_fx.Host.SavePatch());
			ProgramStart.OpenWhileRunning(typeof(MainForm).Assembly.Location, file);
		}

		[Fact]
		public void ChooseAMotionAndAMaterial()
		{
			Select(1, 1);
			Assert.Equal("Rotate_Fire", m_fx.Ui(() => m_fx.Host.GetCurrentSoundName()));
			// Same rather than Equal: the host returns the category's own patch object, not a
			// copy.
			Assert.Same(DSP_Motion.Globals.Categories[1].Sounds[1].Patch, Patch());
		}

		[Fact]
		public void DrawACurveWithTheMouseAndHearIt()
		{
			Select(0, 0);
			DrawStroke();
			// The stroke plays live through the audio stand-in, which runs the engine
			Assert.Equal(DSP_Motion.Playback.Mode.Synth, DSP_Motion.Globals.Playback.EngineMode);
			Assert.True(DSP_Motion.Globals.Visualizer.IsStopping, "no audio was rendered while drawing");
			// The release is at the stroke's last point.
			m_fx.Ui(() => m_fx.Host.Up(MainForm.PadX + 450, MainForm.PadY + 350));

			DSPDrawingPad pad = Patch().DrawingPad;
			Assert.True(pad.Curve.Count >= 20);
			// A finished curve's last point carries the release time.
			Assert.Equal(pad.Curve.Last().Samples, pad.ReleaseTime);
			Assert.True(pad.Curve.Last().Point.X > pad.Curve.First().Point.X);
		}

		[Fact]
		public void DrawWithAMetaParameterMappedInTwoModes()
		{
			Select(1, 0);
			DSPDrawingPad pad = Patch().DrawingPad;
			// A meta parameter that the current mode maps; "none" marks an unmapped target.
			string meta = pad.Mappings[pad.Mode].Values.First(t => t.MetaParameter != "none").MetaParameter;
			// The same meta parameter also mapped in another mode, as a patch of the DSP series window may have it
			DSPDrawingTarget other = pad.Mappings.Where(m => m.Key != pad.Mode).SelectMany(m => m.Value.Values).First(t => t.MetaParameter == "none");
			other.MetaParameter = meta;
			// The finally block restores the other mode's target to "none", because later tests
			// share this patch object.
			try
			{
				DrawStroke();
				Assert.Equal(DSP_Motion.Playback.Mode.Synth, DSP_Motion.Globals.Playback.EngineMode);
				m_fx.Ui(() => m_fx.Host.Up(MainForm.PadX + 450, MainForm.PadY + 350));
				Assert.True(pad.Curve.Count >= 20);
			}
			finally
			{
				other.MetaParameter = "none";
			}
		}

		[Fact]
		public void ReplayTheCurveThenStop()
		{
			Select(2, 3);
			// The first Space starts the replay and puts the sound's GameSynth patch in the
			// engine; the second stops it, and the 500 ms wait lets the engine leave Synth.
			m_fx.Ui(() => m_fx.Host.Key(Keys.Space));
			Assert.Same(DSP_Motion.Globals.Categories[2].Sounds[3].GameSynthPatch, GameSynth.Globals.Patch);
			Assert.Equal(DSP_Motion.Playback.Mode.Synth, DSP_Motion.Globals.Playback.EngineMode);
			Thread.Sleep(300);
			Assert.True(DSP_Motion.Globals.Visualizer.IsStopping, "no audio was rendered while replaying");
			m_fx.Ui(() => m_fx.Host.Key(Keys.Space));
			Thread.Sleep(500);
			Assert.NotEqual(DSP_Motion.Playback.Mode.Synth, DSP_Motion.Globals.Playback.EngineMode);
		}

		[Fact]
		public void PickAPresetCurveThenUndoAndRedo()
		{
			Select(3, 2);
			long[] before = Times(Patch());
			// The presets dialog, answered with no path, replaces the curve; Ctrl+Z must bring
			// back the old times exactly, and Ctrl+Y the preset's.
			m_fx.AnswerDialogs(null, () => m_fx.Host.Presets());
			long[] preset = Times(Patch());
			Assert.NotEmpty(preset);
			Assert.NotEqual(before, preset);

			m_fx.Ui(() => m_fx.Host.Key(Keys.Control | Keys.Z));
			Assert.Equal(before, Times(Patch()));
			m_fx.Ui(() => m_fx.Host.Key(Keys.Control | Keys.Y));
			Assert.Equal(preset, Times(Patch()));
		}

		[Fact]
		public void ChangeTheDurationOnItsSliderThenUndo()
		{
			Select(4, 5);
			long[] before = Times(Patch());
			DSPParameter duration = Patch().Sections.Last().GetParameter("Duration");
			// The slider starts at x 1010 and is 300 wide: 10 % to 400 %
			int x200 = 1010 + (int)(300 * (200 - duration.Min) / (duration.Max - duration.Min));
			m_fx.Ui(() => { m_fx.Host.Down(x200, 544); m_fx.Host.Up(x200, 544); });
			// Pixel rounding leaves the value within a few percent of 200, not exactly on it.
			Assert.InRange(duration.Value, 195, 205);
			// The curve's times scale by the duration percent: a last time T becomes T * value /
			// 100.
			Assert.Equal((long)(before.Last() * (double)duration.Value / 100), Times(Patch()).Last());

			m_fx.Ui(() => m_fx.Host.Key(Keys.Control | Keys.Z));
			Assert.Equal(100, duration.Value);
			Assert.Equal(before, Times(Patch()));
		}

		[Fact]
		public void SaveAndLoadAMotionFile()
		{
			Select(5, 6);
			DSPParameter param = Patch().Sections[0].DSPParameters.First(p => p.Type == DSPParameter.DSPParameterType.Float);
			string file = Path.Combine(m_fx.Folder, "saved.motion");
			m_fx.AnswerDialogs(file, () => m_fx.Host.SavePatch());
			Assert.True(File.Exists(file));

			float saved = param.Value;
			long[] curve = Times(Patch());
			// Moves the value to the other end of its range, so that only the load can put it
			// back; Select(0, 0) then moves away from the saved sound.
			param.Value = saved == param.Min ? param.Max : param.Min;
			Select(0, 0);
			// Loading the file returns to motion 5, sound 6, which the next line checks by name.
			m_fx.Ui(() => m_fx.Host.LoadPatch(file));
			Assert.Equal("Transform_Wood", m_fx.Ui(() => m_fx.Host.GetCurrentSoundName()));
			Assert.Equal(saved, param.Value);
			Assert.Equal(curve, Times(Patch()));
		}

		[Fact]
		public void RenderOneThenThreeVariationsToWave()
		{
			Select(0, 2);
			string one = Path.Combine(m_fx.Folder, "one.wav");
			m_fx.AnswerDialogs(one, () =>
			{
				m_fx.Host.NumFilesToRender = 1;
				m_fx.Host.Render();
			});
			MotionFixture.AssertWave(one);

			float[] values = Values(Patch());
			string three = Path.Combine(m_fx.Folder, "three.wav");
			m_fx.AnswerDialogs(three, () =>
			{
				// FullRange makes the three files vary; the count and range are put back so that
				// later tests render one plain file, and the values must come back unchanged.
				m_fx.Host.FullRange();
				m_fx.Host.NumFilesToRender = 3;
				m_fx.Host.Render();
				m_fx.Host.NumFilesToRender = 1;
				m_fx.Host.ClearRange();
			});
			for (int i = 1; i <= 3; i++)
				MotionFixture.AssertWave(Path.Combine(m_fx.Folder, "three 0" + i + ".wav"));
			Assert.Equal(values, Values(Patch()));
		}

		[Fact]
		public void ExportToUnityIntoAnAssetsFolder()
		{
			Select(1, 3);
			string assets = Path.Combine(m_fx.Folder, "Project", "Assets");
			Directory.CreateDirectory(assets);
			m_fx.Messages.Clear();
			m_fx.AnswerDialogs(null, () => m_fx.Host.Export(), form =>
				AllControls(form).OfType<TextBox>().First(t => t.Name == "m_txtResourcesFolder").Text = assets);
			Assert.Empty(m_fx.Messages);
			Assert.NotEmpty(Directory.GetFiles(assets, "*.wav"));
		}

		[Fact]
		public void OpenTheWebLinksWithThePlatformsOpener()
		{
			// The About window's link and the splash's banner
			string about = m_fx.WithHosts(() =>
			{
				LinkLabel link = AllControls(new AboutControl()).OfType<LinkLabel>().First();
				Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
			});
			string banner = m_fx.WithHosts(() =>
			{
				MotionSplash splash = new MotionSplash();
				splash.RunLoad();
				// The banner's rectangle is private, so reflection reads it to click its centre.
				Rectangle spot = (Rectangle)typeof(SplashScreenForm).GetField("m_bannerRect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(splash);
				splash.ClickAt(new Point(spot.X + spot.Width / 2, spot.Y + spot.Height / 2));
				splash.Dispose();
			});
			// Each opener logs a line of tab-separated fields, beginning with its own name and
			// ending with what it was asked to open.
			Assert.Contains("xdg-open\thttp://www.vendor.example/web/", about);
			Assert.Contains("xdg-open\t" + DSP_Motion.Globals.BannerManager.BannerLink, banner);
		}

		[Fact]
		public void OpenTheManualWithThePlatformsOpener()
		{
			string opened = m_fx.WithHosts(() => m_fx.Host.Manual());
			Assert.Contains("xdg-open", opened);
			// Field 2 of the log line is the path of the manual that was opened.
			Assert.True(File.Exists(opened.Split('\t')[2].Trim()), opened);
		}

		[Fact]
		public void OpenARenderInTheExternalAudioEditor()
		{
			Select(2, 0);
			string opened = m_fx.WithHosts(() => m_fx.Host.Edit());
			Assert.Contains("audio-editor", opened);
			// The audio editor gets the render's path in quotes, which are trimmed before the file
			// is checked.
			MotionFixture.AssertWave(opened.Split('\t')[2].Trim().Trim('"'));
		}

		[Fact]
		public void RandomPlayGivesTheValuesBackWhenStopped()
		{
			Select(4, 1);
			float[] values = Values(Patch());
			m_fx.Ui(() => { m_fx.Host.FullRange(); m_fx.Host.RandomPlay(); });
			Assert.Equal(DSP_Motion.Playback.Mode.Synth, DSP_Motion.Globals.Playback.EngineMode);
			Thread.Sleep(300);
			m_fx.Ui(() => m_fx.Host.RandomPlay());
			Thread.Sleep(500);
			m_fx.Ui(() => m_fx.Host.ClearRange());
			Assert.Equal(values, Values(Patch()));
		}

		[Fact]
		public void SettingsDialogStoresTheSampleRateAndVisualizer()
		{
			// Picks whichever of 44100 and 48000 is not current, so the dialog has to make a
			// change.
			float rate = DSP_Motion.Globals.Settings.SampleRate == 48000f ? 44100f : 48000f;
			m_fx.AnswerDialogs(null, () => m_fx.Host.EditSettings(), form =>
			{
				List<ComboBox> combos = AllControls(form).OfType<ComboBox>().ToList();
				combos.First(c => c.Items.Contains("48000 Hz")).SelectedItem = rate + " Hz";
				// The last combo box is the visualizer's, and its index is the VisualizationType
				// value.
				combos.Last().SelectedIndex = (int)Visualizer.VisualizationType.Circles;
			});
			Assert.Equal(rate, DSP_Motion.Globals.Settings.SampleRate);
			Assert.Equal(rate, GameSynth.Globals.Settings.SampleRate);
			Assert.Equal(Visualizer.VisualizationType.Circles, DSP_Motion.Globals.Visualizer.Type);
		}

		[Fact]
		public void TwoStrokesRenderAsLongAsEachWasDrawn()
		{
			Select(0, 0);
			foreach (int pause in new[] { 20, 80 })
			{
				DrawStroke(pause);
				m_fx.Ui(() => m_fx.Host.Up(MainForm.PadX + 450, MainForm.PadY + 350));
				string path = Path.Combine(m_fx.Folder, "stroke" + pause + ".wav");
				m_fx.AnswerDialogs(path, () => m_fx.Host.Render());
				GameSynth.WaveFile wave = new GameSynth.WaveFile(path);
				wave.ReadHeader();
				double drawn = DSP_Motion.Playback.GetCurveDurationInMs() / 1000.0;
				// The render must last as long as the drawn curve, within 10 ms either way.
				Assert.InRange(wave.Frames / (double)wave.SampleRate, drawn - 0.01, drawn + 0.01);
			}
		}

		[Fact]
		public void AReplayFollowsTheCurvePastTwoPointsAtOneTime()
		{
			Select(0, 4);
			DSPDrawingTarget x = CurveWithTwoPointsAtOneTime();
			m_fx.Ui(() => m_fx.Host.Key(Keys.Space));
			// The point at x 1 is due 0.1 s in
			float motion = float.NaN;
			// Polls the X meta parameter every 20 ms for up to 1 s and stops once it reaches Max;
			// two points at time 0 must not hold the replay at the start.
			for (int i = 0; i < 50 && motion != x.Max; i++)
			{
				Thread.Sleep(20);
				motion = GameSynth.Globals.Patch.MetaParameter_GetValue(x.MetaParameter);
			}
			m_fx.Ui(() => m_fx.Host.Key(Keys.Space));
			Thread.Sleep(500);
			Assert.Equal(x.Max, motion);
		}

		[Fact]
		public void ARenderFollowsTheCurvePastTwoPointsAtOneTime()
		{
			Select(0, 5);
			DSPDrawingTarget x = CurveWithTwoPointsAtOneTime();
			m_fx.AnswerDialogs(Path.Combine(m_fx.Folder, "one time.wav"), () => m_fx.Host.Render());
			// After the render, the meta parameter holds the value of the curve's end at x 1.
			Assert.Equal(x.Max, GameSynth.Globals.Patch.MetaParameter_GetValue(x.MetaParameter));
		}

		[Fact]
		public void StrokesLetGoEndTheirSound()
		{
			Select(1, 1);
			// The audio thread may see the release before the drawing's end, so several strokes
			for (int i = 0; i < 8; i++)
			{
				DrawStroke(5);
				m_fx.Ui(() => m_fx.Host.Up(MainForm.PadX + 450, MainForm.PadY + 350));
				// 300 ms after the release, the engine must be idle again.
				Thread.Sleep(300);
				Assert.Equal(DSP_Motion.Playback.Mode.Idle, DSP_Motion.Globals.Playback.EngineMode);
			}
		}

		[Fact]
		public void AReplayThatEndsByItselfStopsTheEngineSoTheRenderIsWhole()
		{
			Select(0, 0);
			DrawStroke();
			m_fx.Ui(() => m_fx.Host.Up(MainForm.PadX + 450, MainForm.PadY + 350));
			Thread.Sleep(300);
			double drawn = DSP_Motion.Playback.GetCurveDurationInMs() / 1000.0;
			// PLAY, below the pad's left corner
			m_fx.Ui(() => m_fx.Host.ClickAt(MainForm.PadX + 20, 600));
			// Waits the drawn length plus one second for the replay to end on its own.
			Thread.Sleep((int)(drawn * 1000) + 1000);
			Assert.Equal(DSP_Motion.Playback.Mode.Idle, DSP_Motion.Globals.Playback.EngineMode);

			string path = Path.Combine(m_fx.Folder, "replayed.wav");
			// A render made after the replay ended must still last as long as the drawn curve.
			m_fx.AnswerDialogs(path, () => m_fx.Host.Render());
			GameSynth.WaveFile wave = new GameSynth.WaveFile(path);
			wave.ReadHeader();
			Assert.InRange(wave.Frames / (double)wave.SampleRate, drawn - 0.01, drawn + 0.01);
		}
	}
}
