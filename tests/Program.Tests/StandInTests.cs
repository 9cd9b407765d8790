using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Controls;
using GameSynth.Controls.Exporter;
using GameSynth.Data;
using GameSynth.Data.Patches.VoiceFX;
using GameSynth.DSP;
using Modular = GameSynth.Data.Patches.Modular;
using Microsoft.Ink;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	/// <summary>
	/// The stand-ins of stubs/ that do real work, each through the program code that calls it:
	/// feature extraction (event-list onsets, curve analysis, the VoiceFX droid's followers), ink
	/// in a patch file, the animation exporter and importers behind their dialogs, the Reaper
	/// export, and user32's SendMessage (mapped to stubs/native) in the VoiceFX rack.
	/// The analysis workers run without their ProgressForm: under Mono a BackgroundWorker's
	/// completion goes to the thread that first made a WinForms synchronization context, so a
	/// progress window shown after another test's UI thread may never close.
	/// </summary>
	public class StandInTests : IDisposable
	{
		private static readonly string Folder = Path.Combine(Path.GetTempPath(), "standin-tests-" + Guid.NewGuid().ToString("N"));
		private readonly Patch m_savedPatch = Globals.Patch;
		private readonly Playback m_savedPlayback = Globals.Playback;
		// A program's main form (e.g. DSP Sci-Fi's, in its tests) asks for the duration in a dialog.
		private readonly Patch.RequestRenderingDuration m_savedDurationRequest = Patch.RenderingDurationRequested;

		private readonly float m_savedSampleRate;

		public StandInTests()
		{
			Directory.CreateDirectory(Folder);
			Patch.RenderingDurationRequested = null;
			if (Globals.Settings == null)
				Globals.Settings = new Settings();
			if (Globals.PlatformsManager == null)
				Globals.PlatformsManager = new PlatformsManager();
			// The waves below are at 44.1 kHz; at another rate the engine would ask about resampling.
			m_savedSampleRate = Globals.Settings.SampleRate;
			Globals.Settings.SampleRate = 44100f;
		}

		public void Dispose()
		{
			Globals.Patch = m_savedPatch;
			Globals.Playback = m_savedPlayback;
			Patch.RenderingDurationRequested = m_savedDurationRequest;
			Globals.Settings.SampleRate = m_savedSampleRate;
		}

		/// <summary>Writes a mono 16-bit wave of the given samples at 44.1 kHz and reads it back.</summary>
		private static WaveFile Wave(string name, float[] samples)
		{
			string path = Path.Combine(Folder, name);
			Assert.Equal(WaveFile.Result.Success, new WaveFile(samples, 44100, 1, 0).Write(path, 16));
			WaveFile wave = new WaveFile(path);
			Assert.Equal(WaveFile.Result.Success, wave.ReadAll());
			return wave;
		}

		private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).First();

		[Fact]
		public void EventListAnalysisFindsTheOnsetsOfAWave()
		{
			// Three decaying 440 Hz hits at 0.5, 1.0 and 1.5 s, through the worker that
			// SequenceEventListEditForm.Analysis runs (without its progress window).
			float[] samples = new float[44100 * 2];
			foreach (int start in new[] { 22050, 44100, 66150 })
				for (int i = 0; i < 8000; i++)
					samples[start + i] = 0.8f * (float)(Math.Exp(-i / 2000.0) * Math.Sin(2 * Math.PI * 440 * i / 44100.0));
			FeatureExtraction.OnsetDetectionWorker worker = new FeatureExtraction.OnsetDetectionWorker(Wave("hits.wav", samples), "hits.wav", 0.9f, 0.05f, 100f);
			worker.Process(null);

			Assert.Equal(3, worker.EventList.Count);
			for (int i = 0; i < 3; i++)
				Assert.InRange((int)worker.EventList[i].Time, 500 * (i + 1) - 60, 500 * (i + 1) + 60);
		}

		[Fact]
		public void CurveAnalysisOfARisingToneGivesARisingPitchCurve()
		{
			// Two seconds gliding from 150 to 400 Hz, analysed as the curve module's dialog does.
			float[] samples = new float[44100 * 2];
			double phase = 0;
			for (int i = 0; i < samples.Length; i++)
			{
				phase += 2 * Math.PI * (150 + 250.0 * i / samples.Length) / 44100.0;
				samples[i] = 0.5f * (float)Math.Sin(phase);
			}
			CurveParameter curve = new CurveParameter("Curve", "", Parameter.AllFlags);
			curve.ResetAudioSource(Path.Combine(Folder, "glide.wav"));
			curve.SourceAudioWaveFile = Wave("glide.wav", samples);
			curve.CurveType = CurveParameter.CurveAnalysisType.Pitch;
			curve.AnalysisSettings = curve.SettingDictionary[curve.CurveType];

			new FeatureExtraction.CurveFeatureExtractionWorker(ref curve).Process(null);

			float[] values = curve.Curve;
			int n = values.Length;
			Assert.True(n > 10);
			Assert.True(values[n / 4] < values[n / 2] && values[n / 2] < values[3 * n / 4], string.Join(" ", values));
			Assert.Equal(1f, values.Max(), 3);
		}

		[Fact]
		public void VoiceFXDroidSpeaksOnlyWhereTheInputIsVoiced()
		{
			// Half a second of silence, then a 150 Hz tone: the droid's pitch and level followers
			// keep it silent first, then make it sound.
			float[] samples = new float[44100 * 2];
			for (int i = 22050; i < samples.Length; i++)
				samples[i] = 0.5f * (float)Math.Sin(2 * Math.PI * 150 * i / 44100.0);
			Wave("voice.wav", samples);
			VoiceFXPatch patch = new VoiceFXPatch();
			Patch rendered = Globals.Patch = patch;
			patch.Effects.First(instance => instance.Effect is VoiceFXInput).Effect.Parameters["Sample"].Value = Path.Combine(Folder, "voice.wav");
			patch.Effects.Insert(1, VoiceFXEffectInstance.CreateInstance<VoiceFXDroid>(patch));
			patch.SetSketchPadParameterCurves(new List<ParameterCurve>());

			float[] output = Patch.GenerateOffline(ref rendered, 2, 0f, 1f);

			int rate = (int)Globals.Settings.SampleRate;
			Func<int, int, double> energy = (from, to) => output.Skip(from * 2).Take((to - from) * 2).Sum(s => (double)s * s);
			Assert.True(output.Length >= rate * 3);
			Assert.Equal(0.0, energy(0, rate * 4 / 10), 6);
			Assert.True(energy(rate, rate * 3 / 2) > 1.0);
		}

		[Fact]
		public void SketchPadStrokesSurviveThePatchFile()
		{
			// A stroke as the sketch pad makes it (X, Y and time packets, tagged with its source),
			// saved in a whoosh patch and read back as the command line reads it.
			WhooshPatch patch = new WhooshPatch();
			TabletPropertyDescriptionCollection description = new TabletPropertyDescriptionCollection();
			foreach (Guid id in new[] { PacketProperty.X, PacketProperty.Y, PacketProperty.TimerTick })
				description.Add(new TabletPropertyDescription(id, new TabletPropertyMetrics { Minimum = 0, Maximum = 20000, Units = TabletPropertyMetricUnit.Centimeters, Resolution = 1000f }));
			int[] packets = Enumerable.Range(0, 20).SelectMany(i => new[] { 1000 + 400 * i, 8000 - 200 * i, 20 * i }).ToArray();
			Stroke stroke = patch.Ink.CreateStroke(packets, description);
			stroke.ExtendedProperties.Add(SketchPadControl.ID_OF_STROKE_EXTENDED_PROPERTY_STROKE_SOURCE, StrokeSources.Mouse.ToString());
			patch.Strokes.Add(stroke);
			patch.SketchPadStrokeIndex = 1;
			patch.SketchPadSize = new Size(400, 300);
			string path = Path.Combine(Folder, "stroke.gspatch");
			Assert.True(patch.Write(path));

			WhooshPatch loaded = new WhooshPatch();
			Assert.True(loaded.Read(null, path, Patch.LoadingSource.CommandLine));

			Assert.Equal(1, loaded.Ink.Strokes.Count);
			Assert.Equal(packets, loaded.Ink.Strokes[0].GetPacketData());
			Assert.Equal(new[] { StrokeSources.Mouse }, loaded.StrokeSources);
			Assert.Single(loaded.ParameterCurves);
			Assert.Equal(20, loaded.ParameterCurves[0].ParameterCurvePoints.Count);
		}

		[Fact]
		public void AutomationCurveExportedToHoudiniIsImportedBack()
		{
			// A rising automation curve of 2 s, ticked in the Houdini export dialog, written as a
			// .clip at the dialog's frame rate, then read back by the animation curve import dialog.
			Globals.Patch = new RetroPatch();
			AutomationCurve rise = new AutomationCurve() { Name = "Rise Curve", Duration = 2f };
			rise.Curve = new Curve() { Data = new[] { new PointF(0f, 0f), new PointF(1f, 1f) } };
			Assert.True(Globals.Patch.AutomationCurve_Add(rise));
			string path = Path.Combine(Folder, "rise.clip");
			using (HoudiniExportSettingForm form = new HoudiniExportSettingForm())
			{
				form.CurveNames = new List<string>() { "Rise Curve" };
				Raise(form, "OnLoad");
				Find<DataGridView>(form, "m_dgvChannels")[0, 0].Value = true;
				Raise(Find<Button>(form, "m_btnOk"), "OnClick");
				string error = "";
				Assert.True(new tsugi.Animation.HoudiniExporter().ExportFile(path, form.ChannelFile, ref error), error);
			}

			PointF[] points;
			using (AnimationCurveImportForm form = new AnimationCurveImportForm())
			{
				Assert.True(form.LoadFile(path));
				Raise(form, "OnLoad");
				Find<DataGridView>(form, "m_dgvAnimCurves").Rows[0].Selected = true;
				Raise(Find<Button>(form, "m_btnOk"), "OnClick");
				points = form.PointsDictionary["Rise_Curve"];
				Assert.InRange(form.Durations["Rise_Curve"], 1.9f, 2.1f);
			}
			Assert.True(points.Length > 10);
			for (int i = 1; i < points.Length; i++)
				Assert.True(points[i].Y >= points[i - 1].Y && points[i].X > points[i - 1].X, "point " + i);
			Assert.InRange(points.Last().Y - points.First().Y, 0.9f, 1f);
		}

		/// <summary>
		/// By extension, a file of each format the animation curve import dialog reads (trimmed as
		/// the programs that make them write them) with a curve rising linearly over 2 s.
		/// </summary>
		private static readonly Dictionary<string, string> RisingAnimations = new Dictionary<string, string>
		{
			{ ".bvh", @"HIERARCHY
ROOT Hips
{
	OFFSET 0.00 0.00 0.00
	CHANNELS 3 Xposition Yposition Zposition
	End Site
	{
		OFFSET 0.00 10.00 0.00
	}
}
MOTION
Frames: 4
Frame Time: 0.5
1.00 0.00 2.00
1.00 10.00 2.00
1.00 20.00 2.00
1.00 30.00 2.00
" },
			{ ".json", @"{
""skeleton"": { ""hash"": ""rise"", ""spine"": ""3.8.99"", ""width"": 100, ""height"": 100 },
""bones"": [ { ""name"": ""root"" } ],
""animations"": {
	""rise"": {
		""bones"": {
			""root"": {
				""translate"": [ { ""x"": 5 }, { ""time"": 1, ""x"": 5, ""y"": 50 }, { ""time"": 2, ""x"": 5, ""y"": 100 } ]
			}
		}
	}
}
}" },
			{ ".ssae", @"<?xml version=""1.0"" encoding=""utf-8"" standalone=""yes""?>
<SpriteStudioAnimePack version=""1.01.00"">
	<settings>
		<fps>30</fps>
	</settings>
	<name>rise</name>
	<animeList>
		<anime>
			<name>anime_1</name>
			<settings>
				<fps>30</fps>
				<frameCount>60</frameCount>
			</settings>
			<partAnimes>
				<partAnime>
					<partName>root</partName>
					<attributes>
						<attribute tag=""POSX"">
							<key time=""0"" ipType=""linear""><value>8</value></key>
						</attribute>
						<attribute tag=""POSY"">
							<key time=""0"" ipType=""linear""><value>0</value></key>
							<key time=""30"" ipType=""linear""><value>30</value></key>
							<key time=""59"" ipType=""linear""><value>59</value></key>
						</attribute>
					</attributes>
				</partAnime>
			</partAnimes>
		</anime>
	</animeList>
</SpriteStudioAnimePack>
" },
			{ ".anim", @"%YAML 1.1
%TAG !u! tag:unity3d.com,2011:
--- !u!74 &7400000
AnimationClip:
  m_Name: rise
  serializedVersion: 6
  m_RotationCurves: []
  m_EulerCurves: []
  m_PositionCurves:
  - curve:
      serializedVersion: 2
      m_Curve:
      - serializedVersion: 3
        time: 0
        value: {x: 0, y: 0, z: 0}
        inSlope: {x: 0, y: 0.5, z: 0}
        outSlope: {x: 0, y: 0.5, z: 0}
        tangentMode: 0
      - serializedVersion: 3
        time: 2
        value: {x: 0, y: 1, z: 0}
        inSlope: {x: 0, y: 0.5, z: 0}
        outSlope: {x: 0, y: 0.5, z: 0}
        tangentMode: 0
      m_PreInfinity: 2
      m_PostInfinity: 2
      m_RotationOrder: 4
    path: Cube
  m_ScaleCurves: []
  m_FloatCurves: []
  m_SampleRate: 60
  m_AnimationClipSettings:
    serializedVersion: 2
    m_StartTime: 0
    m_StopTime: 2
" },
			{ ".fbx", "Kaydara FBX Binary  \0" },
		};

		[Theory]
		[InlineData(".bvh", "Yposition")]
		[InlineData(".json", "y")]
		[InlineData(".ssae", "POSY")]
		[InlineData(".anim", "localPosition.y")]
		[InlineData(".fbx", null)]
		public void AnimationFileOfEachFormatIsImportedAsItsRisingCurve(string extension, string channel)
		{
			// The file is loaded by the animation curve import dialog, its rising channel's row
			// picked and OK clicked; an FBX file is refused with the importer's reason. The Spine file
			// leaves out the first key's time and y, at 0, as Spine does.
			string path = Path.Combine(Folder, "rise" + extension);
			File.WriteAllText(path, RisingAnimations[extension]);
			PointF[] points;
			using (AnimationCurveImportForm form = new AnimationCurveImportForm())
			{
				if (channel == null)
				{
					string shown = null;
					using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 100 })
					{
						timer.Tick += (s, e) =>
						{
							Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Controls.OfType<Label>().Any());
							shown = box?.Controls.OfType<Label>().First().Text ?? shown;
							box?.Close();
						};
						timer.Start();
						Assert.False(form.LoadFile(path));
					}
					Assert.Contains("FBX files cannot be read", shown);
					return;
				}
				Assert.True(form.LoadFile(path));
				Raise(form, "OnLoad");
				Find<DataGridView>(form, "m_dgvAnimCurves").Rows.Cast<DataGridViewRow>().Single(r => r.Cells[r.Cells.Count - 1].Value.Equals(channel)).Selected = true;
				Raise(Find<Button>(form, "m_btnOk"), "OnClick");
				points = form.PointsDictionary.Single().Value;
				Assert.Equal(2f, form.Durations.Single().Value, 3);
			}
			// Rising along a line from the start: each Y is its time's share of the last key's.
			Assert.True(points.Length >= 3);
			Assert.Equal(new PointF(0f, 0f), points[0]);
			for (int i = 1; i < points.Length; i++)
			{
				Assert.True(points[i].X > points[i - 1].X, "point " + i);
				Assert.Equal(points[i].X / points.Last().X, points[i].Y, 3);
			}
			Assert.Equal(1f, points.Last().Y, 3);
		}

		[Fact]
		public void ReaperExportPutsTheFilesOnTheChosenTrackOfTheProject()
		{
			// As MiddlewareExporter drives the Reaper panel: choose the project, pick its second
			// track in the assets organization panel, export.
			string project = Path.Combine(Folder, "song.rpp");
			File.WriteAllText(project, "<REAPER_PROJECT 0.1\n  <TRACK\n    NAME Music\n  >\n  <TRACK\n    NAME Effects\n  >\n>\n");
			string wave = Path.Combine(Folder, "zap.wav");
			Wave("zap.wav", new float[22050]);
			using (ReaperExporter exporter = new ReaperExporter())
			{
				IMiddlewareExportingPanel panel = exporter;
				panel.ChangeProject(project);
				Find<GameSynthComboBox>(exporter, "m_cmbTracksUsed").SelectedIndex = 1;
				Find<GameSynthComboBox>(exporter, "m_cmbTrackName").SelectedIndex = 1;
				string reason;
				Assert.True(panel.CanExport(out reason), reason);
				panel.Export(new List<string> { wave }, false);
			}

			string text = File.ReadAllText(project);
			int effects = text.IndexOf("NAME Effects"), item = text.IndexOf("<ITEM");
			Assert.True(item > effects && effects > 0, text);
			Assert.Contains("LENGTH 0.5\n", text);
			Assert.Contains("FILE \"" + wave + "\"", text);
		}

		[Fact]
		public void DraggingOverTheVoiceFXRackNearItsEdgeSendsItsScrollMessages()
		{
			// Near the rack's top edge a drag scrolls it through user32's SendMessage, which the
			// dllmap sends to stubs/native (where the messages are not delivered), not to Mono's
			// libMonoSupportW (which prints each message).
			Globals.Patch = new VoiceFXPatch();
			Globals.Playback = Globals.Playback ?? new Playback();
			using (VoiceFXEditor editor = new VoiceFXEditor())
			{
				editor.InitializeParameters(Globals.Patch);
				editor.CreateControl();
				Control rack = Find<Control>(editor, "m_pnlEffects");
				DragEventArgs drag = new DragEventArgs(new DataObject(DataFormats.StringFormat, "Gain"), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
				Raise(rack, "OnDragEnter", drag);
				Cursor.Position = rack.PointToScreen(new Point(5, 5));
				Raise(editor, "OnDragOver", drag);
				// The cursor was in the edge band, so the scroll messages were sent.
				Assert.Equal(rack.PointToScreen(new Point(5, 5)), Cursor.Position);
			}
		}

		[Fact]
		public void TempoModuleFollowsTheBeatOfASample()
		{
			// A click every 0.6 s (100 bpm) for 8 s, played into the modular Tempo module, whose
			// output (bpm / 240) goes straight to the patch's output.
			float[] samples = new float[44100 * 8];
			for (int beat = 0; beat < samples.Length; beat += 26460)
				for (int i = 0; i < 1000; i++)
					samples[beat + i] = 0.8f * (float)(Math.Exp(-i / 200.0) * Math.Sin(2 * Math.PI * 1000 * i / 44100.0));
			Wave("beat.wav", samples);
			Modular.ModularPatch patch = new Modular.ModularPatch();
			var player = patch.AddModuleInstance<Modular.SamplePlayer>();
			player.Module.Parameters["Sample"].Value = Path.Combine(Folder, "beat.wav");
			var tempo = patch.AddModuleInstance<Modular.Tempo>();
			var output = patch.AddModuleInstance<Modular.Output>();
			Assert.True(patch.Connect(player.ID, "output", tempo.ID, "input") && patch.Connect(tempo.ID, "output", output.ID, "input"));
			Patch rendered = Globals.Patch = patch;

			float[] rendering = Patch.GenerateOffline(ref rendered, 2, 0f, 1f);

			// Six seconds in, with the beat heard for a while (the rendering is stereo).
			Assert.InRange(rendering[rendering.Length * 3 / 8 * 2] * 240f, 97f, 103f);
		}
	}
}
