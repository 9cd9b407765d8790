using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GameSynth;
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The patch models of the model selector: each saves a .gspatch, reads it back with the same
	/// parameters, and renders sound offline; banks save, load and export their binary file.
	/// </summary>
	public class DataTests
	{
		private static readonly string Folder = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N"));

		public DataTests()
		{
			Directory.CreateDirectory(Folder);
			if (Globals.Settings == null)
			{
				Globals.Settings = new Settings();
			}
			if (Globals.Random == null)
			{
				Globals.Random = new Random(1);
			}
			if (Globals.PlatformsManager == null)
			{
				Globals.PlatformsManager = new PlatformsManager();
			}
		}

		/// <summary>
		/// A mono 16-bit sine of half a second, for the models that play samples.
		/// </summary>
		private static string WriteSineWave(string name)
		{
			string path = Path.Combine(Folder, name);
			int sampleRate = 44100, frames = sampleRate / 2;
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				writer.Write("RIFF".ToCharArray());
				writer.Write(36 + frames * 2);
				writer.Write("WAVEfmt ".ToCharArray());
				writer.Write(16);
				writer.Write((short)1);
				writer.Write((short)1);
				writer.Write(sampleRate);
				writer.Write(sampleRate * 2);
				writer.Write((short)2);
				writer.Write((short)16);
				writer.Write("data".ToCharArray());
				writer.Write(frames * 2);
				for (int i = 0; i < frames; i++)
				{
					writer.Write((short)(16000 * Math.Sin(2 * Math.PI * 440 * i / sampleRate)));
				}
			}
			return path;
		}

		private static string Describe(object value)
		{
			if (value is string || !(value is IEnumerable))
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			return string.Join(";", ((IEnumerable)value).Cast<object>().Select(Describe));
		}

		/// <summary>
		/// Saves the patch, reads it back through the type named in the file, and checks that
		/// every parameter came back with the same value. Returns the patch read.
		/// </summary>
		private static Patch SaveAndLoad(Patch patch)
		{
			string path = Path.Combine(Folder, patch.GetType().Name + ".gspatch");
			Assert.True(patch.Write(path));
			Type type = XmlUtils.GetPatchType(path);
			Assert.Equal(patch.GetType(), type);
			Patch loaded = (Patch)Activator.CreateInstance(type);
			Assert.True(loaded.Read(null, path, Patch.LoadingSource.CommandLine));
			Assert.Equal(patch.Parameter_GetNumber(), loaded.Parameter_GetNumber());
			for (short i = 0; i < patch.Parameter_GetNumber(); i++)
			{
				Assert.Equal(patch.Parameter_GetInfo(i).Name, loaded.Parameter_GetInfo(i).Name);
				Assert.Equal(Describe(patch.Parameter_GetValue(i)), Describe(loaded.Parameter_GetValue(i)));
			}
			return loaded;
		}

		/// <summary>
		/// Saves the patch under the name and makes a bank of it, read back as the bank editor reads
		/// each listed patch for the export.
		/// </summary>
		private static Bank BankOf(Patch patch, string name)
		{
			string path = Path.Combine(Folder, name);
			Assert.True(patch.Write(path));
			Patch read = (Patch)Activator.CreateInstance(patch.GetType());
			Assert.True(read.Read(null, path, Patch.LoadingSource.BinaryExport));
			Bank bank = new Bank();
			bank.PatchFilePaths.Add(path);
			bank.Patches.Add(read);
			return bank;
		}

		/// <summary>
		/// Renders the patch offline as the current patch, in stereo and from the start.
		/// </summary>
		private static float[] Render(Patch patch)
		{
			Globals.Patch = patch;
			return Patch.GenerateOffline(ref patch, 2, 0f, 1f);
		}

		/// <summary>
		/// Renders the patch as the editor plays it: a sketch-pad model first gets the curve of a
		/// stroke drawn across the pad, then Patch.GenerateOffline renders it.
		/// </summary>
		private static void AssertRendersSound(Patch patch)
		{
			Globals.Patch = patch;
			ISketchPadData sketchPad = patch as ISketchPadData;
			if (sketchPad != null)
			{
				ParameterCurve stroke = new ParameterCurve();
				for (uint i = 0; i <= 10; i++)
				{
					stroke.ParameterCurvePoints.Add(new ParameterCurvePoint(0.1f + 0.08f * i, 0.5f - 0.03f * i, 0.8f, i * 2205));
				}
				sketchPad.SetSketchPadParameterCurves(new List<ParameterCurve>() { stroke });
			}
			float[] samples = Patch.GenerateOffline(ref patch, 2, 0f, 1f);
			Assert.NotNull(samples);
			Assert.True(samples.Length > 0);
			Assert.Contains(samples, s => Math.Abs(s) > 1e-4f);
		}

		private static void SetValue(Patch patch, string name, object value)
		{
			Assert.True(patch.Parameter_SetValue(patch.Parameter_GetIndex(name), value));
		}

		[Fact]
		public void RetroPatchSavesLoadsAndRenders()
		{
			RetroPatch patch = new RetroPatch();
			SetValue(patch, "Arp Mode", "loop");
			SetValue(patch, "Filter 1 Type", "lowpass");
			SetValue(patch, "Duration", 0.3f);
			((NumberListParameter)patch.Parameter_GetInfo(patch.Parameter_GetIndex("Arp Note Values"))).List[1] = 5f;
			AssertRendersSound(SaveAndLoad(patch));
		}

		[Fact]
		public void RandomPlaySavedUnderACommaDecimalCultureLoadsBack()
		{
			RetroPatch patch = new RetroPatch();
			patch.RandomPlay = 12.5f;
			CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
			try
			{
				Assert.Equal(12.5f, SaveAndLoad(patch).RandomPlay);
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void WhooshPatchSavesLoadsAndRenders()
		{
			AssertRendersSound(SaveAndLoad(new WhooshPatch()));
		}

		[Fact]
		public void WhooshPatchPlaysThroughTheEQOfItsParameter()
		{
			// The EQ edited through "EQ Control", here with its output gain at zero, is the one
			// that plays, so the whoosh is silent.
			WhooshPatch patch = new WhooshPatch();
			((EQCurveParameter)patch.Parameter_GetInfo(patch.Parameter_GetIndex("EQ Control"))).OutputGain = 0f;
			Globals.Patch = patch;
			ParameterCurve stroke = new ParameterCurve();
			stroke.ParameterCurvePoints.Add(new ParameterCurvePoint(0.1f, 0.5f, 0.8f, 0));
			stroke.ParameterCurvePoints.Add(new ParameterCurvePoint(0.9f, 0.2f, 0.8f, 22050));
			patch.SetSketchPadParameterCurves(new List<ParameterCurve>() { stroke });
			float[] samples = Render(patch);
			Assert.True(samples.Length > 0);
			Assert.DoesNotContain(samples, s => Math.Abs(s) > 1e-6f);
		}

		[Fact]
		public void ImpactPatchSavesLoadsAndRenders()
		{
			AssertRendersSound(SaveAndLoad(new ImpactPatch()));
		}

		[Fact]
		public void ModularPatchSavesLoadsAndRenders()
		{
			ModularPatch patch = new ModularPatch();
			ModuleInstance wavetable = patch.AddModuleInstance<Wavetable>();
			wavetable.Module.Parameters["Sample"].Value = WriteSineWave("wavetable.wav");
			ModuleInstance output = patch.AddModuleInstance<Output>();
			Assert.True(patch.Connect(wavetable.ID, "output", output.ID, "input"));
			AssertRendersSound(SaveAndLoad(patch));
		}

		[Fact]
		public void ModularSaturatorKeepsAQuietSineSmooth()
		{
			// A 100 Hz sine of 0.4 through the Saturator at its defaults (Power B, drive 0.5): below
			// the drive the curve is linear, so no step between samples comes near a square's jump.
			ModularPatch patch = new ModularPatch();
			ModuleInstance oscillator = patch.AddModuleInstance<Oscillator>();
			oscillator.Module.Parameters["Amplitude"].Value = 0.4f;
			oscillator.Module.Parameters["Duration"].Value = 0.2f;
			ModuleInstance saturator = patch.AddModuleInstance<Saturator>();
			ModuleInstance output = patch.AddModuleInstance<Output>();
			Assert.True(patch.Connect(oscillator.ID, "output", saturator.ID, "input"));
			Assert.True(patch.Connect(saturator.ID, "output", output.ID, "input"));
			float[] samples = Render(patch);
			Assert.Contains(samples, s => Math.Abs(s) > 0.3f);
			for (int i = 2; i < samples.Length; i++)
			{
				Assert.True(Math.Abs(samples[i] - samples[i - 2]) < 0.1f, "frame " + i / 2);
			}
		}

		[Fact]
		public void ModularDelayFullyWetEchoesAtZeroFeedback()
		{
			// All wet and no feedback: the output is the input once more, a delay time later
			ModularPatch patch = new ModularPatch();
			ModuleInstance wavetable = patch.AddModuleInstance<Wavetable>();
			wavetable.Module.Parameters["Sample"].Value = WriteSineWave("delay.wav");
			ModuleInstance delay = patch.AddModuleInstance<Delay>();
			delay.Module.Parameters["Time"].Value = 0.1f;
			delay.Module.Parameters["Mix"].Value = 100f;
			ModuleInstance output = patch.AddModuleInstance<Output>();
			Assert.True(patch.Connect(wavetable.ID, "output", delay.ID, "input"));
			Assert.True(patch.Connect(delay.ID, "output", output.ID, "input"));
			AssertRendersSound(patch);
		}

		[Fact]
		public void ModularDopplerKeepsTheHighsOfANearSource()
		{
			// White noise a metre away: air absorption leaves it bright, so the sample-to-sample
			// change stays as large as the signal itself
			ModularPatch patch = new ModularPatch();
			ModuleInstance noise = patch.AddModuleInstance<Noise>();
			noise.Module.Parameters["Duration"].Value = 0.5f;
			ModuleInstance doppler = patch.AddModuleInstance<Doppler>();
			doppler.Module.Parameters["Source distance"].Value = 1f;
			doppler.Module.Parameters["Source velocity"].Value = 0f;
			ModuleInstance output = patch.AddModuleInstance<Output>();
			Assert.True(patch.Connect(noise.ID, "output", doppler.ID, "input"));
			Assert.True(patch.Connect(doppler.ID, "output", output.ID, "input"));
			float[] samples = Render(patch);
			double level = 0, change = 0;
			for (int i = 2; i < samples.Length; i += 2)
			{
				level += samples[i] * samples[i];
				change += (samples[i] - samples[i - 2]) * (samples[i] - samples[i - 2]);
			}
			Assert.True(level > 0);
			Assert.True(change > 0.5 * level, "change " + change + ", level " + level);
		}

		[Fact]
		public void ModularPatternPlaysAgainOnEachTrigger()
		{
			// A 2 Hz clock starts a two-beat pattern at 0 and at 0.5 s: each start gates both beats
			ModularPatch patch = new ModularPatch();
			ModuleInstance clock = patch.AddModuleInstance<Clock>();
			clock.Module.Parameters["Frequency"].Value = 2f;
			clock.Module.Parameters["Duration"].Value = 0.75f;
			ModuleInstance pattern = patch.AddModuleInstance<Pattern>();
			pattern.Module.Parameters["Tempo"].Value = 250f;
			pattern.Module.Parameters["Beats"].Value = 2f;
			pattern.Module.Parameters["Pattern"].Value = new ushort[] { 0xC000, 0, 0, 0 };
			ModuleInstance output = patch.AddModuleInstance<Output>();
			Assert.True(patch.Connect(clock.ID, "trigger", pattern.ID, "trigger"));
			Assert.True(patch.Connect(pattern.ID, "trigger1", output.ID, "input"));
			float[] samples = Render(patch);
			int[] gates = Enumerable.Range(0, samples.Length / 2).Where(i => samples[2 * i] != 0f).ToArray();
			Assert.Equal(4, gates.Length);
			Assert.InRange(gates[2], (int)(0.45f * Globals.Settings.SampleRate), (int)(0.55f * Globals.Settings.SampleRate));
		}

		[Fact]
		public void ModularGranularPlayerScalesItsSampleOnceByTheAmplitude()
		{
			// The sine peaks at 16000 / 32768; at the default amplitude of 0.5 the grain peaks at half of that.
			ModularPatch patch = new ModularPatch();
			ModuleInstance granular = patch.AddModuleInstance<GranularPlayer>();
			((SampleListParameter)granular.Module.Parameters["Samples"]).Samples[WriteSineWave("grain.wav")] = 1f;
			ModuleInstance output = patch.AddModuleInstance<Output>();
			Assert.True(patch.Connect(granular.ID, "output", output.ID, "input"));
			float[] samples = Render(patch);
			Assert.InRange(samples.Max(s => Math.Abs(s)), 0.22f, 0.26f);
		}

		[Fact]
		public void ModularGranularPlayerWithoutRepeatReplaysItsOnlySample()
		{
			// A 4 Hz clock triggers the half-second sample: with a single sample, no-repeat picks it
			// again every time, so grains still play after the first one has ended.
			ModularPatch patch = new ModularPatch();
			ModuleInstance clock = patch.AddModuleInstance<Clock>();
			clock.Module.Parameters["Frequency"].Value = 4f;
			ModuleInstance granular = patch.AddModuleInstance<GranularPlayer>();
			((SampleListParameter)granular.Module.Parameters["Samples"]).Samples[WriteSineWave("norepeat.wav")] = 1f;
			granular.Module.Parameters["Sample Selection"].Value = 1;
			ModuleInstance output = patch.AddModuleInstance<Output>();
			Assert.True(patch.Connect(clock.ID, "trigger", granular.ID, "trigger"));
			Assert.True(patch.Connect(granular.ID, "output", output.ID, "input"));
			float[] samples = Render(patch);
			Assert.Contains(samples.Skip(samples.Length * 6 / 10), s => Math.Abs(s) > 0.01f);
		}

		[Fact]
		public void ParticlesPatchSavesLoadsAndRenders()
		{
			ParticlesPatch patch = new ParticlesPatch();
			((SampleListParameter)patch.Parameter_GetInfo(patch.Parameter_GetIndex("Samples"))).Samples[WriteSineWave("particle.wav")] = 1f;
			AssertRendersSound(SaveAndLoad(patch));
		}

		[Fact]
		public void VoiceFXPatchSavesLoadsAndRenders()
		{
			VoiceFXPatch patch = new VoiceFXPatch();
			patch.Effects.First(instance => instance.Effect is GameSynth.Data.Patches.VoiceFX.VoiceFXInput).Effect.Parameters["Sample"].Value = WriteSineWave("voice.wav");
			AssertRendersSound(SaveAndLoad(patch));
		}

		[Fact]
		public void VoiceFXPatchLoadsTheEffectsItKnowsBesideAnUnknownOne()
		{
			// A patch saved with an effect type that this version does not have loads without it
			VoiceFXPatch patch = new VoiceFXPatch();
			patch.Effects.Insert(1, GameSynth.Data.Patches.VoiceFX.VoiceFXEffectInstance.CreateInstance<GameSynth.Data.Patches.VoiceFX.VoiceFXGain>(patch));
			string path = Path.Combine(Folder, "unknown effect.gspatch");
			Assert.True(patch.Write(path));
			System.Xml.XmlDocument file = new System.Xml.XmlDocument();
			file.Load(path);
			file.SelectSingleNode("//Effect[@Type='VoiceFXGain']").Attributes["Type"].Value = "VoiceFXRemoved";
			file.Save(path);

			VoiceFXPatch loaded = new VoiceFXPatch();
			Assert.True(loaded.Read(null, path, Patch.LoadingSource.CommandLine));
			Assert.Equal(patch.Effects.Where(instance => !(instance.Effect is GameSynth.Data.Patches.VoiceFX.VoiceFXGain)).Select(instance => instance.Effect.GetType()), loaded.Effects.Select(instance => instance.Effect.GetType()));
		}

		[Fact]
		public void VoiceFXEffectInstanceReadsBackTheValuesItWrote()
		{
			GameSynth.Data.Patches.VoiceFX.VoiceFXEffectInstance instance = GameSynth.Data.Patches.VoiceFX.VoiceFXEffectInstance.CreateInstance<GameSynth.Data.Patches.VoiceFX.VoiceFXGain>(new VoiceFXPatch());
			instance.Effect.Parameters["Gain"].Value = -6f;
			StringWriter text = new StringWriter();
			System.Xml.XmlTextWriter writer = XmlUtils.Writer = new System.Xml.XmlTextWriter(text);
			instance.Write(ref writer);
			writer.Flush();
			System.Xml.XmlDocument file = new System.Xml.XmlDocument();
			file.LoadXml(text.ToString());

			GameSynth.Data.Patches.VoiceFX.VoiceFXEffectInstance loaded = new GameSynth.Data.Patches.VoiceFX.VoiceFXEffectInstance();
			loaded.Read(file.DocumentElement);
			Assert.Equal(-6f, loaded.Effect.Parameters["Gain"].Value);
		}

		[Fact]
		public void PresetKeepsItsModesWhenThePatchsModesAreEdited()
		{
			GameSynth.DSP.Mode mode = new GameSynth.DSP.Mode(0.5f, 0.2f, 0.8f) { Envelope = new[] { new System.Drawing.PointF(0f, 1f), new System.Drawing.PointF(1f, 0f) } };
			ModesParameter modes = new ModesParameter("Modes", "", new List<GameSynth.DSP.Mode>() { mode }, Parameter.NoFlags);
			Preset preset = new Preset("Preset", new Dictionary<string, Parameter>() { { "Modes", modes } });
			mode.Amplitude = 0.1f;
			mode.Envelope[0].Y = 0.5f;
			GameSynth.DSP.Mode kept = ((ModesParameter)preset.ParameterValues["Modes"]).Modes[0];
			Assert.Equal(0.8f, kept.Amplitude);
			Assert.Equal(1f, kept.Envelope[0].Y);
		}

		[Fact]
		public void PatternParameterRowsAreItsOwn()
		{
			// Random values leave the default rows clear.
			ushort[] rows = { 0, 0, 0, 0 };
			PatternParameter pattern = new PatternParameter("Pattern", "", rows);
			Random random = new Random(3);
			pattern.Random(ref random);
			Assert.Contains((ushort[])pattern.Value, row => row != 0);
			Assert.Equal(new ushort[4], rows);
			Assert.Equal(new ushort[4], (ushort[])pattern.DefaultValue);

			// A module copied as the patching panel copies it: a beat set in the copy stays out of the source.
			Pattern source = new Pattern(), copy = new Pattern();
			copy.Parameters["Pattern"].SetDataFromParameter(source.Parameters["Pattern"]);
			((ushort[])copy.Parameters["Pattern"].Value)[0] = 0x8000;
			Assert.Equal(0, ((ushort[])source.Parameters["Pattern"].Value)[0]);
		}

		[Fact]
		public void FootstepsPatchSavesLoadsAndRenders()
		{
			AssertRendersSound(SaveAndLoad(new FootstepsPatch()));
		}

		[Fact]
		public void WeatherPatchSavesLoadsAndRenders()
		{
			WeatherPatch patch = new WeatherPatch();
			patch.WeatherElements[(int)WeatherPatch.Element.Rain, 0].IsActive = true;
			AssertRendersSound(SaveAndLoad(patch));
		}

		[Fact]
		public void WeatherWindIndoorsIsMuffled()
		{
			// Inside, the wind ends in a 1 kHz one-pole lowpass, so the steps between samples stay
			// small beside the level; a filter that lets the top through makes them a large part.
			WeatherPatch patch = new WeatherPatch();
			patch.WeatherElements[(int)WeatherPatch.Element.Wind, 0].IsActive = true;
			SetValue(patch, "Wind1:Inside/Outside", 0f);
			SetValue(patch, "Wind1:Global (no radius)", true);
			Patch rendered = SaveAndLoad(patch);
			Globals.Patch = rendered;
			ParameterCurve stroke = new ParameterCurve();
			stroke.ParameterCurvePoints.Add(new ParameterCurvePoint(0.5f, 0.5f, 0.8f, 0));
			stroke.ParameterCurvePoints.Add(new ParameterCurvePoint(0.5f, 0.5f, 0.8f, 22050));
			((ISketchPadData)rendered).SetSketchPadParameterCurves(new List<ParameterCurve>() { stroke });
			float[] samples = Patch.GenerateOffline(ref rendered, 2, 0f, 1f);
			double level = 0, steps = 0;
			for (int i = 2; i < samples.Length; i += 2)
			{
				level += Math.Abs(samples[i]);
				steps += Math.Abs(samples[i] - samples[i - 2]);
			}
			Assert.True(level > 0 && steps < 0.15 * level, steps + " / " + level);
		}

		[Fact]
		public void WeatherReleaseFadesOverItsWholeLength()
		{
			// A wet reverb gives a release tail: the sound ends only once the whole release has
			// played after the stroke.
			WeatherPatch patch = new WeatherPatch();
			patch.WeatherElements[(int)WeatherPatch.Element.Rain, 0].IsActive = true;
			SetValue(patch, "Reverb Wet Level", 0.5f);
			Globals.Patch = patch;
			ParameterCurve stroke = new ParameterCurve();
			stroke.ParameterCurvePoints.Add(new ParameterCurvePoint(0.5f, 0.5f, 0.8f, 0));
			stroke.ParameterCurvePoints.Add(new ParameterCurvePoint(0.5f, 0.5f, 0.8f, 22050));
			patch.SetSketchPadParameterCurves(new List<ParameterCurve>() { stroke });
			float[] samples = Render(patch);
			uint duration = (uint)(patch.GetDuration() * Globals.Settings.SampleRate);
			uint release = patch.GetReleaseLength();
			Assert.True(release > 0);
			Assert.True(samples.Length / 2 >= duration + release, (samples.Length / 2) + " frames, " + duration + " + " + release + " expected");
		}

		[Fact]
		public void WeatherPositionHoldsAtTheEndOfAShorterStroke()
		{
			// The last stroke sets the position; it ends in the rain zone while a longer stroke
			// keeps the sound going, so the rain goes on to the end.
			WeatherPatch patch = new WeatherPatch();
			WeatherElement rain = patch.WeatherElements[(int)WeatherPatch.Element.Rain, 0];
			rain.IsActive = true;
			rain.Center = new System.Drawing.PointF(0.5f, 0.5f);
			rain.Radius = 0.5f;
			Globals.Patch = patch;
			ParameterCurve longStroke = new ParameterCurve();
			longStroke.ParameterCurvePoints.Add(new ParameterCurvePoint(0.5f, 0.5f, 0.8f, 0));
			longStroke.ParameterCurvePoints.Add(new ParameterCurvePoint(0.5f, 0.5f, 0.8f, 44100));
			ParameterCurve shortStroke = new ParameterCurve();
			for (uint i = 0; i <= 2; i++)
			{
				shortStroke.ParameterCurvePoints.Add(new ParameterCurvePoint(0.4f + 0.05f * i, 0.5f, 0.8f, i * 1102));
			}
			patch.SetSketchPadParameterCurves(new List<ParameterCurve>() { longStroke, shortStroke });
			float[] samples = Render(patch);
			double firstHalf = 0, secondHalf = 0;
			for (int i = 0; i < 44100; i++)
			{
				if (i < 22050)
				{
					firstHalf += Math.Abs(samples[2 * i]);
				}
				else
				{
					secondHalf += Math.Abs(samples[2 * i]);
				}
			}
			Assert.True(firstHalf > 0 && secondHalf > 0.25 * firstHalf, secondHalf + " / " + firstHalf);
		}

		[Fact]
		public void BankExportedOverALargerFileHoldsOnlyTheNewBank()
		{
			Bank bank = BankOf(new RetroPatch(), "overwrite retro.gspatch");
			bank.Name = "Overwrite";

			string errorText;
			string binaryPath = Path.Combine(Folder, "Overwrite.gsb");
			Assert.True(bank.Export(binaryPath, "PC", out errorText), errorText);
			byte[] fresh = File.ReadAllBytes(binaryPath);
			// An older, larger bank file of the same name is exported over
			File.WriteAllBytes(binaryPath, new byte[fresh.Length + 4096]);
			Assert.True(bank.Export(binaryPath, "PC", out errorText), errorText);
			Assert.Equal(fresh, File.ReadAllBytes(binaryPath));
		}

		[Fact]
		public void BankWithADebrisPatchIsExported()
		{
			Bank bank = BankOf(new DebrisPatch(), "bank debris.gspatch");
			string errorText;
			Assert.True(bank.Export(Path.Combine(Folder, "Debris.gsb"), "PC", out errorText), errorText);
		}

		[Fact]
		public void BankSavesLoadsAndExportsItsBinaryFile()
		{
			RetroPatch retro = new RetroPatch();
			ParticlesPatch particles = new ParticlesPatch();
			((SampleListParameter)particles.Parameter_GetInfo(particles.Parameter_GetIndex("Samples"))).Samples[WriteSineWave("bank.wav")] = 1f;
			string retroPath = Path.Combine(Folder, "bank retro.gspatch");
			string particlesPath = Path.Combine(Folder, "bank particles.gspatch");
			Assert.True(retro.Write(retroPath));
			Assert.True(particles.Write(particlesPath));

			Bank bank = new Bank();
			bank.Name = "Sounds";
			bank.PatchFilePaths.Add(retroPath);
			bank.PatchFilePaths.Add(particlesPath);
			string bankPath = Path.Combine(Folder, "Sounds.gsbank");
			Assert.True(bank.Write(bankPath));

			Bank loaded = new Bank();
			Assert.True(loaded.Read(bankPath));
			Assert.Equal("Sounds", loaded.Name);
			Assert.Equal(bank.PatchFilePaths, loaded.PatchFilePaths);
			// The bank editor reads each listed patch for the export.
			foreach (string path in loaded.PatchFilePaths)
			{
				Patch patch = (Patch)Activator.CreateInstance(XmlUtils.GetPatchType(path));
				Assert.True(patch.Read(null, path, Patch.LoadingSource.BinaryExport));
				loaded.Patches.Add(patch);
			}

			string binaryPath = Path.Combine(Folder, "Sounds.gsb");
			string errorText;
			Assert.True(loaded.Export(binaryPath, "PC", out errorText), errorText);
			byte[] binary = File.ReadAllBytes(binaryPath);
			Assert.Equal("GSBK", new string(binary.Take(4).Select(b => (char)b).ToArray()));
			Assert.Equal((uint)GameSynth.Data.PlatformID.PC, BitConverter.ToUInt32(binary, 4));
			// Two patches and the wave of the particles follow the header.
			Assert.True(binary.Length > 44100);
		}
	}
}
