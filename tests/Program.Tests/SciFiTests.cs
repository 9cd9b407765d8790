/*
 * Drives the program's main window in-process and checks what its keys, clicks and dialogs change,
 * the way a user would see it. SciFiHost and SciFiSplash only expose the protected Load, key and
 * mouse handlers. SciFiFixture fills the program's Globals as its Main does, pointing the render
 * and snap folders at the fixture's temp folder, then builds the host and runs Load on the
 * fixture's UI thread. Every test in SciFiTests shares that one fixture, so the selected sound,
 * the settings and the parameter values carry over from one test to the next. Keys that open
 * dialogs are sent through AnswerDialogs, and a few tests start the exe as a separate process
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DSP_SciFi;
using GameSynth.Export.DSPSeriesExporter;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	/// <summary>
	/// DSP Sci-Fi's main window with its own input handlers reachable: keys and clicks go through
	/// MainForm's handlers as the user's would.
	/// </summary>
	public class SciFiHost : MainForm
	{
		/// <summary>
		/// Passes an empty array to the base constructor, so no arguments reach MainForm.
		/// </summary>
		public SciFiHost() : base(new string[0]) { }
		/// <summary>
		/// Load is raised by hand because the host is never shown; the fixture's Start calls this
		/// last, after every Global is set.
		/// </summary>
		public void RunLoad() { OnLoad(EventArgs.Empty); }
		/// <summary>
		/// A full key press, down and then up, so the modifier flags in 'keys' (as Control | S)
		/// reach both handlers.
		/// </summary>
		public void Key(Keys keys) { OnKeyDown(new KeyEventArgs(keys)); OnKeyUp(new KeyEventArgs(keys)); }
		/// <summary>
		/// A left single click. The float point is cut to whole pixels, and down and up share one
		/// event object, so both see the same place.
		/// </summary>
		public void ClickAt(PointF p)
		{
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0);
			OnMouseDown(e);
			OnMouseUp(e);
		}
		/// <summary>
		/// Down at 'from', a move to the midpoint, a move to 'to', then up at 'to'. For (5,5) to
		/// (5,45), the moves land at (5,25) and then at (5,45).
		/// </summary>
		public void Drag(Point from, Point to)
		{
			OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
			// The first move past the threshold picks a slider's mode, the next one drags
			OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, (from.X + to.X) / 2, (from.Y + to.Y) / 2, 0));
			OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
			OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
		}
	}

	/// <summary>
	/// DSP Sci-Fi's splash with its mouse handler reachable, as a click reaches it.
	/// </summary>
	public class SciFiSplash : SplashScreenForm
	{
		/// <summary>
		/// Raises Load directly, since the tests make the splash but never show it.
		/// </summary>
		public void RunLoad() { OnLoad(EventArgs.Empty); }
		/// <summary>
		/// Raises only mouse-down, as a left single click at p.
		/// </summary>
		public void ClickAt(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
	}

	/// <summary>
	/// DSP Sci-Fi set up as its Main does, with its main window, message box and dialog form.
	/// </summary>
	public class SciFiFixture : ProgramFixture<SciFiHost, SFMessageBox, DropShadowForm>
	{
		/// <summary>
		/// 'scifi' starts the temp folder's name. No progress type is passed, so AnswerDialogs
		/// never leaves a dialog alone as a progress panel.
		/// </summary>
		public SciFiFixture() : base("scifi") { }

		/// <summary>
		/// Runs on the fixture's UI thread after the base has set the engine's random, settings and
		/// platforms manager. The order matters where a step reads an earlier one, as the version
		/// read from the assembly set just before it.
		/// </summary>
		protected override void Start()
		{
			GameSynth.Globals.AssetStreamRequested = DSP_SciFi.Program.AssetStreamRequested;
			DSP_SciFi.Globals.Assembly = typeof(MainForm).Assembly;
			DSP_SciFi.Globals.DSPSciFi_Version = DSP_SciFi.Globals.Assembly.GetName().Version;
			DSP_SciFi.Globals.Logger = new Logger();
			DSP_SciFi.Globals.Settings = new Settings();
			DSP_SciFi.Globals.Settings.LanguageUsed = Settings.Language.English;
			// Renders and snaps land in the temp folder, and Dispose deletes that folder with
			// them.
			DSP_SciFi.Globals.Settings.RenderedAudioFolder = Folder;
			DSP_SciFi.Globals.Settings.SnappedAudioFolder = Folder;
			// Copies the program's rate to the engine so both start equal; the settings test later
			// checks both after a change.
			GameSynth.Globals.Settings.SampleRate = DSP_SciFi.Globals.Settings.SampleRate;
			// Three categories of twelve sounds each, with the English names and then the Japanese
			// ones in the same order. Tests pick sounds by these indices: NumPad3 then F2 reaches
			// 'Ethereal Being', index 1 of the third category.
			DSP_SciFi.Globals.Categories.Add(new Category("Ambiences", new string[] { "Bridge", "Crew Quarters", "Engine Room", "Hangar Bay", "Chip Market", "Futuristic City", "Galactic Temple", "Alien Hive", "Ion Storm", "Meteor Shower", "Planet Biome", "Space Drones" }, new string[] { "指令室", "居住区", "エンジンルーム", "格納庫", "繁華街", "未来都市", "銀河神殿", "エイリアンの巣", "イオンストーム", "隕石のシャワー", "惑星バイオーム", "宇宙空間" }));
			DSP_SciFi.Globals.Categories.Add(new Category("Interfaces", new string[] { "Confirm Cancel", "Select Click", "Zoom Swipe", "Transition", "Panel", "Interferences", "Morse Signal", "Radar", "Sonar", "Telemetry", "Alarm", "Charging Up" }, new string[] { "確定/キャンセル", "選択/クリック", "ズーム/スワイプ", "変化", "操作パネル", "電波妨害", "モールス信号", "レーダー", "ソナー", "計測", "警報", "チャージ" }));
			DSP_SciFi.Globals.Categories.Add(new Category("Lifeforms", new string[] { "Alien Language", "Ethereal Being", "Insectoid", "Monster Growl", "Predator", "Parasite", "Mutant", "Swamp Creature", "Furry Creature", "Space Critter", "Cybernetic Life", "Nanobots" }, new string[] { "エイリアン", "エーテル体", "虫系", "大型モンスター", "捕食者", "寄生体", "ミュータント", "液体系", "毛皮の動物", "小型モンスター", "サイバー系", "ナノロボット" }));
			DSP_SciFi.Globals.Visualizer = new Visualizer();
			DSP_SciFi.Globals.UndoManager = new UndoManager();
			FontManager.Initialize();
			TextManager.Initialize();
			DSP_SciFi.Globals.BannerManager = new BannerManager();
			DSP_SciFi.Globals.BannerManager.Init("http://www.synthmaker.example/banners/DSPSciFiBanner.png", "http://www.synthmaker.example/banners/DSPSciFiBanner.txt", "Bitmaps.Windows.SplashScreen.BANNER.png", "http://www.synthmaker.example/web/en/products-gamesynth.html");
			DSP_SciFi.Globals.Playback = new DSP_SciFi.Playback();
			// Made after every Global above is set, and registered as the program's MainForm
			// before its Load runs.
			Host = new SciFiHost();
			DSP_SciFi.Globals.MainForm = Host;
			Host.RunLoad();
		}

		protected override void UseAudioEditor(string path) { DSP_SciFi.Globals.Settings.AudioEditorPath = path; }
	}

	/// <summary>
	/// xUnit hands every test of this class the same fixture instance, made before the first test
	/// and disposed after the last.
	/// </summary>
	public class SciFiTests : IClassFixture<SciFiFixture>
	{
		private readonly SciFiFixture m_fx;

		public SciFiTests(SciFiFixture fixture)
		{
			m_fx = fixture;
		}

		/// <summary>
		/// Goes to the first sound that has its patches, with the category and sound keys; 'infinite'
		/// asks for a sound that plays until stopped (an ambience), or for one that ends.
		/// </summary>
		private Sound SelectSoundWithData(bool infinite = false)
		{
			// Scans categories, then sounds, in order and takes the first match, so the same state
			// always selects the same sound. A sound qualifies when it has both patch objects and
			// at least one section, and when its engine patch is a ModularPatch exactly if
			// 'infinite' is true.
			for (int c = 0; c < DSP_SciFi.Globals.Categories.Count; c++)
			{
				for (int s = 0; s < DSP_SciFi.Globals.Categories[c].Sounds.Count; s++)
				{
					Sound sound = DSP_SciFi.Globals.Categories[c].Sounds[s];
					if (sound.GameSynthPatch != null && sound.Patch != null && sound.Patch.Sections.Count > 0
						&& (sound.GameSynthPatch is GameSynth.Data.Patches.Modular.ModularPatch) == infinite)
					{
						// Category keys count from NumPad1 and sound keys from F1, so category 0,
						// sound 2 is NumPad1 then F3. Invoke waits for the lambda, so c and s
						// still hold this iteration's values.
						m_fx.Ui(() => { m_fx.Host.Key(Keys.NumPad1 + c); m_fx.Host.Key(Keys.F1 + s); m_fx.Host.DrawForm(); });
						return sound;
					}
				}
			}
			// Fails the test with a message instead of returning null.
			throw new Exception("No " + (infinite ? "infinite" : "finite") + " sound of DSP Sci-Fi has its .dsppatch and .gspatch data embedded");
		}

		private static DSPParameter FirstSlider(Sound sound)
		{
			// The first parameter of the selected section that isn't an Enum; First throws if the
			// section has none.
			return sound.Patch.Sections[sound.SelectedSection].DSPParameters.First(p => p.Type != DSPParameter.DSPParameterType.Enum);
		}

		private static float[] Values(Sound sound)
		{
			// Every section's parameter values, flattened in order, so two snapshots compare
			// element by element.
			return sound.Patch.Sections.SelectMany(s => s.DSPParameters).Select(p => p.Value).ToArray();
		}

		[Fact]
		public void StartShowsSplashAndMainWindowThenTheLicenceCheckRefusesAndEndsIt()
		{
			// Runs the built exe as its own process; ProgramStart requires it to exit by itself
			// with code 0 and no 'Exception' in its output.
			ProgramStart.Run(typeof(MainForm).Assembly.Location);
		}

		[Fact]
		public void StartsForAUserWhoseRegistryHasNoDpiValue()
		{
			// A home of its own: Mono's registry there holds no AppliedDPI, which GUIUtils reads as 96
			ProgramStart.Run(typeof(MainForm).Assembly.Location, home: Directory.CreateDirectory(Path.Combine(m_fx.Folder, "home")).FullName);
		}

		[Fact]
		public void OpeningASoundFileWhileTheProgramRunsHandsItToTheRunningCopy()
		{
			// The in-process window saves the current sound first, so the second launch has a real
			// sound file to hand over.
			SelectSoundWithData();
			string file = Path.Combine(m_fx.Folder, "opened.scifi");
			m_fx.AnswerDialogs(file, () => m_fx.Host.Key(Keys.Control | Keys.S));
			ProgramStart.OpenWhileRunning(typeof(MainForm).Assembly.Location, file);
			// The load must appear in the program's log in its data folder, written by the copy
			// that was already running.
			Assert.Contains("Loading sound parameters: " + file, File.ReadAllText(MainForm.DSPSCIFI_DATA_FOLDER + "log.txt"));
		}

		[Fact]
		public void SelectCategoryAndSoundWithTheKeys()
		{
			string name = m_fx.Ui(() =>
			{
				m_fx.Host.Key(Keys.NumPad3);
				m_fx.Host.Key(Keys.F2);
				return m_fx.Host.GetCurrentSoundName();
			});
			// Both indices are zero-based: NumPad3 gives category 2 and F2 gives sound 1.
			Assert.Equal(Category.CategoryState.Selected, DSP_SciFi.Globals.Categories[2].State);
			Assert.Equal(1, DSP_SciFi.Globals.Categories[2].SelectedSound);
			Assert.Equal("Ethereal Being", name);
		}

		[Fact]
		public void ASoundHoldsTheValuesOfItsEmbeddedGameSynthPatch()
		{
			// The last sound that plays to an end: no other test edits it
			Sound sound = DSP_SciFi.Globals.Categories.SelectMany(c => c.Sounds).Last(s => s.GameSynthPatch != null && !(s.GameSynthPatch is GameSynth.Data.Patches.Modular.ModularPatch));
			// Builds the resource name from the sound's name, then reads a fresh patch of the same
			// concrete type from that resource for a parameter-by-parameter comparison.
			string resName = "DSPSciFi.Sounds.GS_" + sound.Name + ".gspatch";
			// Activator needs a public parameterless constructor on the patch's type.
			GameSynth.Data.Patch embedded = (GameSynth.Data.Patch)Activator.CreateInstance(sound.GameSynthPatch.GetType());
			Assert.True(embedded.Read(DSP_SciFi.Globals.Assembly.GetManifestResourceStream(resName), resName, GameSynth.Data.Patch.LoadingSource.PatchPlayer));
			// Both values go through Convert.ToString, so boxed values compare by their text, not
			// by reference.
			for (short i = 0; i < embedded.Parameter_GetNumber(); i++)
				Assert.Equal(Convert.ToString(embedded.Parameter_GetValue(i)), Convert.ToString(sound.GameSynthPatch.Parameter_GetValue(i)));
		}

		[Fact]
		public void EditAValueOnItsSliderThenUndoAndRedo()
		{
			Sound sound = SelectSoundWithData();
			DSPParameter param = FirstSlider(sound);
			float before = param.Value;
			m_fx.Ui(() =>
			{
				// Click the track at the quarter farther from the knob
				RectangleF track = param.ClickZones[0].GetBounds();
				// The knob's place as a 0..1 ratio picks the side to click. For Min 0, Max 10 and
				// Value 7 the ratio is 0.7, above half, so the click lands at 10% of the track's
				// width.
				float ratio = (param.Value - param.Min) / (param.Max - param.Min) > 0.5f ? 0.1f : 0.9f;
				m_fx.Host.ClickAt(new PointF(track.Left + track.Width * ratio, track.Top + track.Height / 2));
			});
			float edited = param.Value;
			// The click has to change the value, or the undo and redo below would prove nothing.
			Assert.NotEqual(before, edited);

			// Ctrl+Z must bring back the exact float from before the click, and Ctrl+Y the edited
			// one.
			m_fx.Ui(() => m_fx.Host.Key(Keys.Control | Keys.Z));
			Assert.Equal(before, param.Value);
			m_fx.Ui(() => m_fx.Host.Key(Keys.Control | Keys.Y));
			Assert.Equal(edited, param.Value);
		}

		[Fact]
		public void PlayAndRandomPlayThroughTheAudioStandIn()
		{
			Sound sound = SelectSoundWithData();
			// Space starts playback: the engine's current patch becomes this sound's patch and the
			// mode becomes Synth.
			m_fx.Ui(() => m_fx.Host.Key(Keys.Space));
			Assert.Same(sound.GameSynthPatch, GameSynth.Globals.Patch);
			Assert.Equal(GameSynth.Playback.Mode.Synth, DSP_SciFi.Globals.Playback.EngineMode);
			Thread.Sleep(300);
			// Presses again only while still playing; a sound that has already ended within the
			// 300 ms would be started again by a second press.
			m_fx.Ui(() => { if (DSP_SciFi.Globals.Playback.EngineMode == GameSynth.Playback.Mode.Synth) m_fx.Host.Key(Keys.Space); });
			Thread.Sleep(300);
			Assert.NotEqual(GameSynth.Playback.Mode.Synth, DSP_SciFi.Globals.Playback.EngineMode);

			// Snapshot taken before Ctrl+Space, to compare with the values once random play is
			// over.
			float[] values = Values(sound);
			m_fx.Ui(() => m_fx.Host.Key(Keys.Control | Keys.Space));
			Assert.Equal(GameSynth.Playback.Mode.Synth, DSP_SciFi.Globals.Playback.EngineMode);
			Thread.Sleep(300);
			m_fx.Ui(() => { if (DSP_SciFi.Globals.Playback.EngineMode == GameSynth.Playback.Mode.Synth) m_fx.Host.Key(Keys.Control | Keys.Space); });
			Thread.Sleep(300);
			// Random stop, or the end of the sound, gives the values back
			Assert.Equal(values, Values(sound));
		}

		[Fact]
		public void RenderOneThenThreeVariationsToWave()
		{
			Sound sound = SelectSoundWithData();
			string one = Path.Combine(m_fx.Folder, "one.wav");
			m_fx.AnswerDialogs(one, () =>
			{
				// Set inside the job so it happens on the UI thread; one file is written under the
				// exact name given.
				m_fx.Host.NumFilesToRender = 1;
				m_fx.Host.Key(Keys.Control | Keys.R);
			});
			SciFiFixture.AssertWave(one);

			float[] values = Values(sound);
			string three = Path.Combine(m_fx.Folder, "three.wav");
			m_fx.AnswerDialogs(three, () =>
			{
				m_fx.Host.FullRange();
				m_fx.Host.NumFilesToRender = 3;
				m_fx.Host.Key(Keys.Control | Keys.R);
				// Set back to 1 after the render, so later tests render a single file.
				m_fx.Host.NumFilesToRender = 1;
			});
			// A batch of three writes names built from the given one plus a space and a two-digit
			// index: 'three 01.wav' to 'three 03.wav'.
			for (int i = 1; i <= 3; i++)
				SciFiFixture.AssertWave(Path.Combine(m_fx.Folder, "three 0" + i + ".wav"));
			// Rendering variations must leave the sound's own values as they were.
			Assert.Equal(values, Values(sound));
		}

		[Fact]
		public void RenderingAnAmbienceAsksItsDurationOncePerBatch()
		{
			// An infinite sound, one whose engine patch is a ModularPatch.
			SelectSoundWithData(true);
			int asked = 0;
			string path = Path.Combine(m_fx.Folder, "ambience.wav");
			// The fill callback runs once for each non-message dialog the timer answers, so
			// counting its calls shows how often the duration was asked for two files.
			m_fx.AnswerDialogs(path, () =>
			{
				m_fx.Host.FullRange();
				m_fx.Host.NumFilesToRender = 2;
				m_fx.Host.Key(Keys.Control | Keys.R);
				m_fx.Host.NumFilesToRender = 1;
			}, form =>
			{
				asked++;
				// Types half a second into the dialog's only text box; Single throws if there is
				// more than one.
				AllControls(form).OfType<TextBox>().Single().Text = "0.5";
			});
			Assert.Equal(1, asked);
			for (int i = 1; i <= 2; i++)
			{
				GameSynth.WaveFile wave = new GameSynth.WaveFile(Path.Combine(m_fx.Folder, "ambience 0" + i + ".wav"));
				Assert.Equal(GameSynth.WaveFile.Result.Success, wave.ReadAll());
				// Each file must hold exactly half a second of frames: 24000 at 48000 Hz, or 22050
				// at 44100 Hz.
				Assert.Equal((uint)(0.5f * DSP_SciFi.Globals.Settings.SampleRate), wave.Frames);
			}
		}

		[Fact]
		public void SnapRendersIntoTheDayFolder()
		{
			SelectSoundWithData();
			// Sent with plain Ui, so no dialog is answered while it runs.
			m_fx.Ui(() => m_fx.Host.Key(Keys.Control | Keys.P));
			// The folder is named by the current date as yyyyMMdd, under the snapped-audio folder
			// that the fixture set to its temp folder.
			string day = Path.Combine(m_fx.Folder, DateTime.Now.ToString("yyyyMMdd"));
			// Slashes in the sound's name become dashes in the file name, followed by '_1'.
			string name = m_fx.Ui(() => m_fx.Host.GetCurrentSoundName()).Replace('/', '-');
			SciFiFixture.AssertWave(Path.Combine(day, name + "_1.wav"));
		}

		[Fact]
		public void SaveAndLoadSoundParameters()
		{
			Sound sound = SelectSoundWithData();
			DSPParameter param = FirstSlider(sound);
			string file = Path.Combine(m_fx.Folder, "saved.scifi");
			m_fx.AnswerDialogs(file, () => m_fx.Host.Key(Keys.Control | Keys.S));
			Assert.True(File.Exists(file));

			float saved = param.Value;
			// Moves the value to the end of the range it isn't at, so only the load can bring back
			// the saved value.
			param.Value = saved == param.Min ? param.Max : param.Min;
			// LoadPatch is called with the path directly, so no open dialog appears.
			m_fx.Ui(() => m_fx.Host.LoadPatch(file));
			Assert.Equal(saved, param.Value);
		}

		[Fact]
		public void ExportToUnityIntoAnAssetsFolder()
		{
			SelectSoundWithData();
			// An Assets folder inside a project folder is made first, then typed into the export
			// dialog's resources box.
			string assets = Path.Combine(m_fx.Folder, "Project", "Assets");
			Directory.CreateDirectory(assets);
			m_fx.Messages.Clear();
			m_fx.AnswerDialogs(null, () => m_fx.Host.Key(Keys.Control | Keys.X), form =>
				AllControls(form).OfType<TextBox>().First(t => t.Name == "m_txtResourcesFolder").Text = assets);
			// No recorded message means the export showed no error or notice.
			Assert.Empty(m_fx.Messages);
			Assert.NotEmpty(Directory.GetFiles(assets, "*.wav"));
		}

		[Fact]
		public void SettingsDialogStoresTheNewSampleRate()
		{
			// Picks whichever of the two rates isn't current, so the change can always be seen.
			float rate = DSP_SciFi.Globals.Settings.SampleRate == 48000f ? 44100f : 48000f;
			m_fx.AnswerDialogs(null, () => m_fx.Host.EditSettings(), form =>
			{
				ComboBox rates = AllControls(form).OfType<ComboBox>().First(c => c.Items.Contains("48000 Hz"));
				// The items are strings like '44100 Hz'; the float prints without decimals, so
				// 44100f gives '44100 Hz'.
				rates.SelectedItem = rate + " Hz";
			});
			Assert.Equal(rate, DSP_SciFi.Globals.Settings.SampleRate);
			// The dialog must pass the rate on to the engine's settings as well.
			Assert.Equal(rate, GameSynth.Globals.Settings.SampleRate);
		}

		[Fact]
		public void SettingsDialogButtonsShowTheirKindsImages()
		{
			// The images are collected inside the fill callback, while the dialog is still open
			// and before it is closed.
			List<Image> images = new List<Image>();
			m_fx.AnswerDialogs(null, () => m_fx.Host.EditSettings(), form =>
				images.AddRange(AllControls(form).OfType<SFButton>().Select(b => b.Image)));
			Assert.NotEmpty(images);
			// Each SFButton found, hidden or visible, must have an image.
			Assert.All(images, Assert.NotNull);
		}

		[Fact]
		public void AKnobClickThenADragOnEmptySpaceLeavesTheKnobsRangeAlone()
		{
			Sound sound = SelectSoundWithData();
			DSPParameter param = FirstSlider(sound);
			float range = param.Range;
			m_fx.Ui(() =>
			{
				// ClickZones[1] is clicked at its centre; the drag that follows, from (5,5) to
				// (5,45), must leave Range as it was.
				RectangleF knob = param.ClickZones[1].GetBounds();
				m_fx.Host.ClickAt(new PointF(knob.Left + knob.Width / 2, knob.Top + knob.Height / 2));
				m_fx.Host.Drag(new Point(5, 5), new Point(5, 45));
			});
			Assert.Equal(range, param.Range);
		}

		[Fact]
		public void SaveAndLoadDialogsOpenInTheSoundParametersFolder()
		{
			Sound sound = SelectSoundWithData();
			DSPParameter param = FirstSlider(sound);
			// A new folder under the temp folder becomes the folder the save and open dialogs
			// start in.
			DSP_SciFi.Globals.Settings.SoundParametersFolder = Directory.CreateDirectory(Path.Combine(m_fx.Folder, "parameters")).FullName;
			// A bare file name lands in the folder the dialog opened in
			m_fx.AnswerDialogs("in folder.scifi", () => m_fx.Host.Key(Keys.Control | Keys.S));
			Assert.True(File.Exists(Path.Combine(DSP_SciFi.Globals.Settings.SoundParametersFolder, "in folder.scifi")));

			float saved = param.Value;
			// Moved away from the saved value, so the open through the dialog must restore it.
			param.Value = saved == param.Min ? param.Max : param.Min;
			m_fx.AnswerDialogs("in folder.scifi", () => m_fx.Host.Key(Keys.Control | Keys.O));
			Assert.Equal(saved, param.Value);
		}

		[Fact]
		public void OpenTheWebLinksWithThePlatformsOpener()
		{
			// The two logos of the main window, the About window's link and the splash's banner
			List<string> opened = new List<string>();
			opened.Add(m_fx.WithHosts(() => m_fx.Host.ClickAt(new PointF(138, 548))));
			opened.Add(m_fx.WithHosts(() => m_fx.Host.ClickAt(new PointF(823, 547))));
			opened.Add(m_fx.WithHosts(() =>
			{
				// A new AboutControl is made only to reach its first link, whose protected
				// OnLinkClicked is raised by name.
				LinkLabel link = AllControls(new AboutControl()).OfType<LinkLabel>().First();
				Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
			}));
			opened.Add(m_fx.WithHosts(() =>
			{
				SciFiSplash splash = new SciFiSplash();
				splash.RunLoad();
				// Clicks at the splash's horizontal centre, 12 pixels above its bottom edge.
				splash.ClickAt(new Point(splash.Width / 2, splash.Height - 12));
				splash.Dispose();
			}));
			// Each record must show the opener receiving an http address.
			Assert.All(opened, o => Assert.Contains("xdg-open\thttp://", o));
			// The fourth record, from the splash, must hold the banner manager's link.
			Assert.Contains(DSP_SciFi.Globals.BannerManager.BannerLink, opened[3]);
		}

		[Fact]
		public void OpenTheManualWithThePlatformsOpener()
		{
			string folder = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
			string opened = m_fx.WithHosts(() => m_fx.Host.Key(Keys.Control | Keys.M));
			// The opened path must start with the manual's name in the exe's folder.
			Assert.Contains("xdg-open\t" + Path.Combine(folder, "DSP SciFi Manual ("), opened);
			// The third tab-separated field is the file path, and that file must exist.
			Assert.True(File.Exists(opened.Split('\t')[2].Trim()), opened);
		}

		[Fact]
		public void OpenARenderInTheExternalAudioEditor()
		{
			SelectSoundWithData();
			string opened = m_fx.WithHosts(() => m_fx.Host.Key(Keys.Control | Keys.E));
			Assert.Contains("audio-editor", opened);
			// The third field, with spaces and quotes trimmed, is the rendered wave that was
			// handed to the editor.
			SciFiFixture.AssertWave(opened.Split('\t')[2].Trim().Trim('"'));
		}

		[Fact]
		public void LanguageSwitchesWithTheJAndEKeys()
		{
			// Selects the first sound of the first category before pressing J, so its Japanese
			// name can be checked.
			m_fx.Ui(() => { m_fx.Host.Key(Keys.NumPad1); m_fx.Host.Key(Keys.F1); m_fx.Host.Key(Keys.J); });
			Assert.Equal(Settings.Language.Japanese, DSP_SciFi.Globals.Settings.LanguageUsed);
			Assert.Equal("指令室", m_fx.Ui(() => m_fx.Host.GetCurrentSoundName()));

			m_fx.Ui(() => m_fx.Host.Key(Keys.E));
			Assert.Equal(Settings.Language.English, DSP_SciFi.Globals.Settings.LanguageUsed);
			Assert.Equal("Bridge", m_fx.Ui(() => m_fx.Host.GetCurrentSoundName()));
		}

		/// <summary>Waits up to five seconds for the question that a click on CLOSE opens modally.</summary>
		private DropShadowForm ShownQuestion()
		{
			DropShadowForm form = null;
			// Up to 50 tries, 100 ms apart, with the sleep in the loop's step after each try.
			// Invoke reaches the UI thread while the modal question pumps its own message loop.
			for (int i = 0; i < 50 && form == null; i++, Thread.Sleep(100))
				form = m_fx.Ui(() => Application.OpenForms.OfType<DropShadowForm>().FirstOrDefault(f => f.Visible));
			Assert.NotNull(form);
			return form;
		}

		[Fact]
		public void TheExitQuestionOpensUnderATurkishCulture()
		{
			// Upper-casing "Question" under tr-TR gives a dotted capital I; its icon must still be found
			m_fx.Host.BeginInvoke((Action)(() =>
			{
				// Swaps the culture only around the click and restores it in finally, which runs
				// once the modal question has closed and the click returns.
				System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("tr-TR");
				try
				{
					m_fx.Host.ClickAt(new PointF(1000, 147));
				}
				finally
				{
					Thread.CurrentThread.CurrentCulture = culture;
				}
			}));
			DropShadowForm form = ShownQuestion();
			// Cancel closes the question; the host must still be alive afterwards.
			m_fx.Ui(() => AllControls(form).OfType<SFButton>().Single(b => b.Visible && b.Text == "Cancel").PerformClick());
			Assert.False(m_fx.Host.IsDisposed);
		}

		[Fact]
		public void TheExitQuestionShowsItsButtonsOnScreenAndCancelKeepsTheProgram()
		{
			// A click on CLOSE opens the question modally; the screen is read where its buttons are
			m_fx.Host.BeginInvoke((Action)(() => m_fx.Host.ClickAt(new PointF(1000, 147))));
			DropShadowForm form = ShownQuestion();
			// Waits a second so the question is drawn before the screen is read.
			Thread.Sleep(1000);
			// Each visible button's centre as the screen shows it, beside its image's centre
			List<int[]> shown = m_fx.Ui(() =>
			{
				List<SFButton> buttons = AllControls(form).OfType<SFButton>().Where(b => b.Visible).ToList();
				List<int[]> colours = buttons.Select(b =>
				{
					// Takes the button's rectangle in screen coordinates and copies that area of
					// the screen into a bitmap of the same size.
					Rectangle r = b.RectangleToScreen(b.ClientRectangle);
					using (Bitmap shot = new Bitmap(r.Width, r.Height))
					{
						using (Graphics g = Graphics.FromImage(shot))
							g.CopyFromScreen(r.Location, Point.Empty, r.Size);
						// Pairs the image's pixel with the screen's pixel, both read at the
						// button's centre, as ARGB ints.
						return new[] { ((Bitmap)b.Image).GetPixel(r.Width / 2, r.Height / 2).ToArgb(), shot.GetPixel(r.Width / 2, r.Height / 2).ToArgb() };
					}
				}).ToList();
				// Cancel is clicked in the same UI call after the reading, which ends the modal
				// question.
				buttons.Single(b => b.Text == "Cancel").PerformClick();
				return colours;
			});
			// Exactly two visible buttons are expected, each showing its image's colour at its
			// centre on screen.
			Assert.Equal(2, shown.Count);
			Assert.All(shown, c => Assert.Equal(c[0], c[1]));
			Assert.False(m_fx.Ui(() => form.Visible));
			Assert.False(m_fx.Host.IsDisposed);
		}
	}
}
