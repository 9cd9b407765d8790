using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GameSynth.Export.DSPSeriesExporter;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	/// <summary>
	/// The sound data of DSP Sci-Fi and DSP Motion: every entry loads through the program's own
	/// Category/Sound code and renders audible, distinct audio through the engine as the program
	/// renders it.
	/// </summary>
	public class SoundDataTests
	{
		/// <summary>
		/// Runs the program's loading on a thread of its own: a patch that fails to read opens a
		/// message box, which would wait for ever here.
		/// </summary>
		private static void Load(Action load)
		{
			OnUiThread(load, 60, "Loading the sounds showed an error message");
		}

		/// <summary>
		/// Asserts that each render is audible (peak above -40 dBFS) and unclipped, and unlike the others.
		/// </summary>
		private static void AssertAudibleAndDistinct(Dictionary<string, float[]> renders)
		{
			foreach (KeyValuePair<string, float[]> render in renders)
			{
				Assert.True(render.Value != null && render.Value.Length > 0, render.Key + " rendered nothing");
				Assert.True(render.Value.All(s => !float.IsNaN(s) && !float.IsInfinity(s)), render.Key + " rendered NaN or infinity");
				float peak = render.Value.Max(s => Math.Abs(s));
				Assert.True(peak > 0.01f, render.Key + " is silent (peak " + peak + ")");
				Assert.True(peak <= 1f, render.Key + " clips (peak " + peak + ")");
			}
			List<string> names = renders.Keys.ToList();
			for (int i = 0; i < names.Count; i++)
				for (int j = i + 1; j < names.Count; j++)
					Assert.False(renders[names[i]].SequenceEqual(renders[names[j]]), names[i] + " and " + names[j] + " sound the same");
		}

		/// <summary>
		/// Runs a test with the engine's Globals set as a program's Main sets them, then gives them
		/// back, and the program's (by 'restore'), as they were.
		/// </summary>
		private static void WithEngine(Action test, Action restore)
		{
			GameSynth.Settings gsSettings = GameSynth.Globals.Settings;
			Random random = GameSynth.Globals.Random;
			GameSynth.Data.PlatformsManager platforms = GameSynth.Globals.PlatformsManager;
			GameSynth.Data.Patch gsPatch = GameSynth.Globals.Patch;
			string readPath = GameSynth.Globals.CurrentReadPatchPath;
			try
			{
				GameSynth.Globals.Random = random ?? new Random();
				GameSynth.Globals.Settings = new GameSynth.Settings();
				GameSynth.Globals.PlatformsManager = platforms ?? new GameSynth.Data.PlatformsManager();
				test();
			}
			finally
			{
				GameSynth.Globals.Settings = gsSettings;
				GameSynth.Globals.Random = random;
				GameSynth.Globals.PlatformsManager = platforms;
				GameSynth.Globals.Patch = gsPatch;
				GameSynth.Globals.CurrentReadPatchPath = readPath;
				restore();
			}
		}

		[Fact]
		public void EverySciFiSoundLoadsAndRendersAudibly()
		{
			System.Reflection.Assembly assembly = DSP_SciFi.Globals.Assembly;
			List<DSP_SciFi.Category> categories = new List<DSP_SciFi.Category>();
			WithEngine(() =>
			{
				GameSynth.Globals.Settings.SampleRate = 48000f;
				DSP_SciFi.Globals.Assembly = typeof(DSP_SciFi.MainForm).Assembly;

				// The categories as DSP Sci-Fi's Main creates them (kept here, out of the
				// program's Globals.Categories)
				Load(() =>
				{
					categories.Add(new DSP_SciFi.Category("Ambiences", new string[] { "Bridge", "Crew Quarters", "Engine Room", "Hangar Bay", "Chip Market", "Futuristic City", "Galactic Temple", "Alien Hive", "Ion Storm", "Meteor Shower", "Planet Biome", "Space Drones" }, new string[] { "指令室", "居住区", "エンジンルーム", "格納庫", "繁華街", "未来都市", "銀河神殿", "エイリアンの巣", "イオンストーム", "隕石のシャワー", "惑星バイオーム", "宇宙空間" }));
					categories.Add(new DSP_SciFi.Category("Interfaces", new string[] { "Confirm Cancel", "Select Click", "Zoom Swipe", "Transition", "Panel", "Interferences", "Morse Signal", "Radar", "Sonar", "Telemetry", "Alarm", "Charging Up" }, new string[] { "確定/キャンセル", "選択/クリック", "ズーム/スワイプ", "変化", "操作パネル", "電波妨害", "モールス信号", "レーダー", "ソナー", "計測", "警報", "チャージ" }));
					categories.Add(new DSP_SciFi.Category("Lifeforms", new string[] { "Alien Language", "Ethereal Being", "Insectoid", "Monster Growl", "Predator", "Parasite", "Mutant", "Swamp Creature", "Furry Creature", "Space Critter", "Cybernetic Life", "Nanobots" }, new string[] { "エイリアン", "エーテル体", "虫系", "大型モンスター", "捕食者", "寄生体", "ミュータント", "液体系", "毛皮の動物", "小型モンスター", "サイバー系", "ナノロボット" }));
					categories.Add(new DSP_SciFi.Category("Mechanisms", new string[] { "Droid", "Probe", "Robot", "Servo Motor", "Airlock", "Exhaust", "Ventilation", "Buzzing", "Plasma Beam", "Teleporter", "Healing Tank", "Broken Device" }, new string[] { "ドロイド", "探査ドローン", "メカ", "サーボモーター", "エアロック", "ガスの排気", "換気口", "機械の動作音", "プラズマビーム", "テレポーター", "回復ベッド", "故障" }));
					categories.Add(new DSP_SciFi.Category("Vehicles", new string[] { "Battle Cruiser", "Space Fighter", "Speeder Bike", "Transport Ship", "Flying Car", "Patrol Car", "Hyperloop", "Rocket", "Rover", "Cockpit Interior", "Hyperspace Jump", "Landing" }, new string[] { "大型戦艦", "戦闘機", "スピードバイク", "輸送船", "空飛ぶ自動車", "パトロール", "ハイパーループ", "ロケット", "探査機", "コックピット", "時空ワープ", "着陸" }));
					categories.Add(new DSP_SciFi.Category("Weapons", new string[] { "Blaster", "Lightblade", "Spaceship Laser", "Shield", "Handgun", "Rifle", "Shotgun", "Metal Impact", "Explosion", "Rocket Launcher", "Thermal Grenade", "Flamethrower" }, new string[] { "ブラスター", "ライトブレード", "レーザー砲", "シールド", "ハンドガン", "ライフル", "ショットガン", "弾着", "爆発", "ロケット", "熱手榴弾", "火炎放射器" }));
				});

				Dictionary<string, float[]> renders = new Dictionary<string, float[]>();
				foreach (DSP_SciFi.Sound sound in categories.SelectMany(c => c.Sounds).Where(s => s.State != DSP_SciFi.Sound.SoundState.Unused))
				{
					Assert.True(sound.Patch.Sections.Count > 0, sound.Name + ": its .dsppatch did not load");
					Assert.True(sound.GameSynthPatch != null, sound.Name + ": its .gspatch did not load");
					// As MainForm.RenderFile renders, with the shortest length the sound's sliders give;
					// an ambience has none (it plays until stopped) and renders half a second
					DSPParameter length = sound.Patch.Sections.SelectMany(s => s.DSPParameters).FirstOrDefault(p => p.Targets.Any(t => t.Name == "Duration"));
					if (length != null)
						length.Value = length.Min;
					// Morse Signal's default Speed runs its pulse LFO at 0.18 Hz, whose off half
					// outlasts the sound: it is rendered at its fastest Speed
					DSPParameter speed = sound.Name == "Morse Signal" ? sound.Patch.Sections.SelectMany(s => s.DSPParameters).First(p => p.Name == "Speed") : null;
					if (speed != null)
						speed.Value = speed.Max;
					GameSynth.Globals.Patch = sound.GameSynthPatch;
					GameSynth.ExporterUtils.DSPParametersToGSParameters(sound.Patch, null);
					uint channels = (uint)GameSynth.Globals.Patch.GetChannelsNumber();
					renders[sound.Name] = GameSynth.Data.Patch.GenerateOffline(ref GameSynth.Globals.Patch, channels, 0f, 0.5f);
					if (length != null)
						length.Value = length.Default;
					if (speed != null)
						speed.Value = speed.Default;
				}
				Assert.Equal(72, renders.Count);
				AssertAudibleAndDistinct(renders);
			}, () => DSP_SciFi.Globals.Assembly = assembly);
		}

		[Fact]
		public void EveryMotionSoundLoadsAndRendersAudiblyAlongItsCurve()
		{
			DSPDrawingPad.StopSoundHandler stopSound = DSPDrawingPad.StopSoundRequested;
			System.Reflection.Assembly assembly = DSP_Motion.Globals.Assembly;
			DSP_Motion.Settings settings = DSP_Motion.Globals.Settings;
			List<DSP_Motion.Category> categories = new List<DSP_Motion.Category>();
			WithEngine(() =>
			{
				// The pad's end of sound stops the playback; here the render stops by itself
				DSPDrawingPad.StopSoundRequested = () => { };
				DSP_Motion.Globals.Assembly = typeof(DSP_Motion.MainForm).Assembly;
				DSP_Motion.Globals.Settings = new DSP_Motion.Settings();
				GameSynth.Globals.Settings.SampleRate = DSP_Motion.Globals.Settings.SampleRate;

				// The categories as DSP Motion's Program.CreateCategories creates them (kept here,
				// out of the program's Globals.Categories)
				Load(() =>
				{
					categories.Add(new DSP_Motion.Category("Move", "移動"));
					categories.Add(new DSP_Motion.Category("Rotate", "回転"));
					categories.Add(new DSP_Motion.Category("Scale", "拡大縮小"));
					categories.Add(new DSP_Motion.Category("Appear", "出現"));
					categories.Add(new DSP_Motion.Category("Merge", "結合"));
					categories.Add(new DSP_Motion.Category("Transform", "変形"));
				});

				Dictionary<string, float[]> renders = new Dictionary<string, float[]>();
				foreach (DSP_Motion.Category category in categories)
				{
					foreach (DSP_Motion.Sound sound in category.Sounds)
					{
						string name = category.Name + " " + sound.Name;
						Assert.True(sound.Patch.Sections.Count > 0, name + ": its .dsppatch did not load");
						Assert.True(sound.GameSynthPatch != null, name + ": its reference .gspatch did not load");
						DSPDrawingPad pad = sound.Patch.DrawingPad;
						Assert.True(pad.HasCurve(), name + " has no curve");
						// As MainForm places the pads and RenderFile renders the curve
						pad.Position = new Point(DSP_Motion.MainForm.PadX, DSP_Motion.MainForm.PadY);
						pad.Size = new Size(DSP_Motion.MainForm.PadWidth, DSP_Motion.MainForm.PadHeight);
						GameSynth.Globals.Patch = sound.GameSynthPatch;
						GameSynth.ExporterUtils.DSPParametersToGSParameters(sound.Patch, null);
						List<DSPDrawingPad.CurvePoint> curve = pad.Curve;
						long releaseTime = pad.ReleaseTime;
						pad.Initialize(false);
						pad.Curve = curve;
						pad.ReleaseTime = releaseTime;
						uint channels = (uint)GameSynth.Globals.Patch.GetChannelsNumber();
						renders[name] = DSP_Motion.Renderer.GenerateOffline(ref GameSynth.Globals.Patch, channels, 0, pad);
					}
				}
				Assert.Equal(96, renders.Count);
				AssertAudibleAndDistinct(renders);
			}, () =>
			{
				DSPDrawingPad.StopSoundRequested = stopSound;
				DSP_Motion.Globals.Assembly = assembly;
				DSP_Motion.Globals.Settings = settings;
			});
		}
	}
}
