using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameSynth;
using GameSynth.Data;
using GameSynth.DSP;
using GameSynth.Workers;
using Xunit;
using Modular = GameSynth.Data.Patches.Modular;

namespace Program.Tests
{
	/// <summary>
	/// The engine's jobs: rendering a patch to WAV files, reading them back, resampling, the
	/// bank's binary export, and DSP processors at work.
	/// </summary>
	public class EngineTests
	{
		private static readonly string Folder = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));

		public EngineTests()
		{
			Directory.CreateDirectory(Folder);
			if (Globals.Settings == null)
			{
				Globals.Settings = new Settings();
			}
			if (Globals.PlatformsManager == null)
			{
				Globals.PlatformsManager = new PlatformsManager();
			}
		}

		private static Patch MakePatch()
		{
			RetroPatch patch = new RetroPatch();
			Assert.True(patch.Parameter_SetValue(patch.Parameter_GetIndex("Duration"), 0.3f));
			return patch;
		}

		/// <summary>
		/// Renders the patch as the render dialog does: a RenderWavFilesWorker behind a
		/// ProgressForm. Returns the samples of the same render done straight to a buffer.
		/// </summary>
		private static float[] RenderWithWorker(string fileName, uint bitDepth)
		{
			Globals.Patch = MakePatch();
			Globals.Random = new Random(7);
			RenderWavFilesParameters parameters = new RenderWavFilesParameters(Folder, fileName, 0f, 2, bitDepth, 1f, false);
			using (ProgressForm form = new ProgressForm())
			{
				form.Caption = "Rendering...";
				form.Reports = new List<string>() { "File name" };
				form.WorkerObject = new RenderWavFilesWorker(parameters);
				form.ShowDialog();
			}
			Assert.Equal(new[] { Path.Combine(Folder, fileName) }, parameters.RenderedFileNames);

			Globals.Patch = MakePatch();
			Globals.Random = new Random(7);
			return Patch.GenerateOffline(ref Globals.Patch, 2, 0f, 1f);
		}

		private static WaveFile ReadBack(string fileName, float[] expected, ushort bitDepth, float tolerance)
		{
			WaveFile wave = new WaveFile(Path.Combine(Folder, fileName));
			Assert.Equal(WaveFile.Result.Success, wave.ReadAll());
			Assert.Equal((uint)Globals.Settings.SampleRate, wave.SampleRate);
			Assert.Equal((ushort)2, wave.Channels);
			Assert.Equal(bitDepth, wave.BitDepth);
			Assert.Equal((uint)(expected.Length / 2), wave.Frames);
			Assert.Contains(expected, s => Math.Abs(s) > 1e-3f);
			for (int i = 0; i < expected.Length; i++)
			{
				Assert.True(Math.Abs(Math.Max(-1f, Math.Min(1f, expected[i])) - wave.Data[i]) <= tolerance, "sample " + i);
			}
			return wave;
		}

		[Fact]
		public void RenderedPatchIsReadBackFrom16BitWav()
		{
			float[] expected = RenderWithWorker("render16.wav", 16);
			ReadBack("render16.wav", expected, 16, 1f / 32768f);
		}

		[Fact]
		public void RenderedPatchIsReadBackFromFloatWav()
		{
			float[] expected = RenderWithWorker("render32.wav", 32);
			WaveFile wave = ReadBack("render32.wav", expected, 32, 0f);
			Assert.True(wave.IsFloatingPoint);
		}

		[Fact]
		public void WaveFileIsResampledThroughAudioUtils()
		{
			// One second of a 1 kHz sine at 44.1 kHz, written and read back, resampled to 48 kHz.
			float[] sine = new float[44100];
			for (int i = 0; i < sine.Length; i++)
			{
				sine[i] = 0.5f * (float)Math.Sin(2.0 * Math.PI * 1000.0 * i / 44100.0);
			}
			string path = Path.Combine(Folder, "sine.wav");
			Assert.Equal(WaveFile.Result.Success, new WaveFile(sine, 44100, 1, 0).Write(path, 24));
			WaveFile wave = new WaveFile(path);
			Assert.Equal(WaveFile.Result.Success, wave.ReadAll());

			AudioFile audio = AudioUtils.ResampleToAudioFile(wave, 48000f);
			Assert.Equal(48000u, audio.SampleRate);
			Assert.InRange((int)audio.Frames, 47990, 48010);
			Assert.Equal(BitDepthType.Signed24, audio.BitDepth);
			for (int i = 1000; i < 47000; i += 97)
			{
				float expected = 0.5f * (float)Math.Sin(2.0 * Math.PI * 1000.0 * i / 48000.0);
				Assert.InRange(audio.Data[i], expected - 0.01f, expected + 0.01f);
			}
		}

		[Fact]
		public void BankIsExportedAsLittleEndianBinary()
		{
			string patchPath = Path.Combine(Folder, "bank_patch.gspatch");
			Patch patch = new ImpactPatch();
			Assert.True(patch.Write(patchPath));
			Bank bank = new Bank();
			bank.Patches.Add(patch);
			bank.PatchFilePaths.Add(patchPath);
			string bankPath = Path.Combine(Folder, "bank.gsb");
			string errorText;
			Assert.True(bank.Export(bankPath, "PC", out errorText), errorText);

			byte[] bytes = File.ReadAllBytes(bankPath);
			Assert.Equal("GSBK", Encoding.ASCII.GetString(bytes, 0, 4));
			Assert.Equal((uint)GameSynth.Data.PlatformID.PC, BitConverter.ToUInt32(bytes, 4));
			Assert.Equal((ushort)1, BitConverter.ToUInt16(bytes, 8));
			Assert.Equal((ushort)0, BitConverter.ToUInt16(bytes, 10));
			Assert.Equal((uint)IDUtils.StringToUInt16(bankPath) << 16, BitConverter.ToUInt32(bytes, 12));
			Assert.Equal(1u, BitConverter.ToUInt32(bytes, 16));
			// The patch's data starts where the table of contents says, past its type and size.
			uint offset = BitConverter.ToUInt32(bytes, 20);
			Assert.InRange(offset + 16 + 8, 28u, (uint)bytes.Length);
		}

		[Fact]
		public void EndianBinaryWriterWritesInTheConvertersByteOrder()
		{
			MemoryStream little = new MemoryStream();
			GameSynth.Export.EndianBinaryWriter writer = new GameSynth.Export.EndianBinaryWriter(new GameSynth.Export.LittleEndianBitConverter(), little);
			writer.Write((ushort)0x0102);
			writer.AlignToWord(4);
			writer.Write(1.0f);
			writer.Close();
			Assert.Equal(new byte[] { 0x02, 0x01, 0, 0, 0x00, 0x00, 0x80, 0x3F }, little.ToArray());

			MemoryStream big = new MemoryStream();
			writer = new GameSynth.Export.EndianBinaryWriter(new GameSynth.Export.BigEndianBitConverter(), big);
			writer.Write(0x01020304u);
			writer.Write(1.0f);
			writer.Close();
			Assert.Equal(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x3F, 0x80, 0x00, 0x00 }, big.ToArray());
		}

		[Fact]
		public void ReverbImpulseResponseShowsReflectionsAndTail()
		{
			Reverb reverb = new Reverb();
			ReverbImpulseResponse response = new ReverbImpulseResponse(reverb, Globals.Settings.SampleRate);
			Assert.True(response.EarlyReflections.Count > 1);
			Assert.Contains(response.ReverbTail, p => p.Y > 0f);
		}

		[Fact]
		public void PlaybackSendsAFilesFramesInTurnAtTheDevicesBufferSize()
		{
			// A device opened at 512 frames per buffer is sent the file's frames one after the other.
			uint framesPerBuffer = Globals.Settings.FramesPerBuffer;
			Globals.Settings.FramesPerBuffer = 512;
			IntPtr output = System.Runtime.InteropServices.Marshal.AllocHGlobal(512 * 2 * sizeof(float));
			try
			{
				float[] data = new float[4096 * 2];
				for (int i = 0; i < data.Length; i++)
				{
					data[i] = i / (float)data.Length;
				}
				AudioFile file = new AudioFile() { Channels = 2, Data = data, Frames = 4096, SampleRate = 44100 };
				Playback playback = new Playback();
				Assert.True(playback.Start(44100f, 512));
				playback.Stop();
				playback.PlaySignal(file, null, null);
				PortAudioSharp.PortAudio.PaStreamCallbackTimeInfo timeInfo = new PortAudioSharp.PortAudio.PaStreamCallbackTimeInfo();
				float[] sent = new float[512 * 2];
				for (int buffer = 0; buffer < 2; buffer++)
				{
					playback.myPaStreamCallback(IntPtr.Zero, output, 512, ref timeInfo, 0, IntPtr.Zero);
					System.Runtime.InteropServices.Marshal.Copy(output, sent, 0, sent.Length);
					Assert.Equal(data.Skip(buffer * sent.Length).Take(sent.Length), sent);
				}
			}
			finally
			{
				System.Runtime.InteropServices.Marshal.FreeHGlobal(output);
				Globals.Settings.FramesPerBuffer = framesPerBuffer;
			}
		}

		/// <summary>Renders one second of a modular patch of the module given (wired after an oscillator when it takes an input) into an output.</summary>
		private static float[] RenderModule<T>(Action<Modular.Module> set) where T : Modular.Module, new()
		{
			Modular.ModularPatch patch = new Modular.ModularPatch();
			var module = patch.AddModuleInstance<T>();
			set(module.Module);
			var output = patch.AddModuleInstance<Modular.Output>();
			Assert.True(patch.Connect(module.ID, "output", output.ID, "input"));
			if (module.Module.Inputs.ContainsKey("input"))
			{
				var osc = patch.AddModuleInstance<Modular.Oscillator>();
				Assert.True(patch.Connect(osc.ID, "output", module.ID, "input"));
			}
			Patch rendered = Globals.Patch = patch;
			Globals.Random = new Random(7);
			return Patch.GenerateOffline(ref rendered, 1, 0f, 1f);
		}

		[Fact]
		public void LimiterModuleAppliesItsOutputGainToAQuietInput()
		{
			// The oscillator's 0.5 never reaches the ceiling; an output gain of -20 dB still scales it to 0.05.
			float[] output = RenderModule<Modular.Limiter>(m => m.Parameters["Output gain"].Value = -20f);
			Assert.InRange(output.Max(s => Math.Abs(s)), 0.045f, 0.055f);
		}

		[Fact]
		public void AnimalModuleBirdCriesThroughItsOwnHighFormants()
		{
			// The bird's bands lie from 6.2 to 15.7 kHz: about 8 % of its energy passes a high-pass at 5 kHz, against
			// under 3 % through the bear's bands.
			float[] output = RenderModule<Modular.Animal>(m => m.Parameters["Animals"].Value = 3);
			float[] high = (float[])output.Clone();
			new Biquad(Biquad.Type.Highpass, 5000.0 / Globals.Settings.SampleRate, 0.707, 0).Process(high);
			double ratio = high.Sum(s => (double)s * s) / output.Sum(s => (double)s * s);
			Assert.True(ratio > 0.05, ratio.ToString());
		}

		[Fact]
		public void BlipModuleOutputFollowsItsAmplitude()
		{
			// The blip starts at its amplitude and decays from there: half the amplitude, half the peak.
			float[] output = RenderModule<Modular.Blip>(m => m.Parameters["Amplitude"].Value = 0.5f);
			Assert.InRange(output.Max(s => Math.Abs(s)), 0.45f, 0.55f);
		}

		[Fact]
		public void CreatureBandpassNarrowsAsItsQRises()
		{
			// Around 1 kHz, a Q of 8 keeps two octaves up to about 3 % of the centre; a Q of 0.5 to about 46 %.
			Func<float, double> twoOctavesUp = q =>
			{
				GameSynth.Data.Patches.Creature.Biquad filter = new GameSynth.Data.Patches.Creature.Biquad(1000f, 1f, q);
				double peak = 0;
				for (int i = 0; i < Globals.Settings.SampleRate; i++)
				{
					float y = filter.Tick((float)Math.Sin(2.0 * Math.PI * 4000.0 * i / Globals.Settings.SampleRate));
					if (i > Globals.Settings.SampleRate / 2)
					{
						peak = Math.Max(peak, Math.Abs(y));
					}
				}
				return peak;
			};
			Assert.InRange(twoOctavesUp(8f), 0.0, 0.1);
			Assert.InRange(twoOctavesUp(0.5f), 0.3, 0.6);
		}

		[Fact]
		public void ModesModuleStaysFiniteAtADampingOfFour()
		{
			// The damping range reaches 5; at 4 the voice's level scaling must not divide by zero.
			float[] output = RenderModule<Modular.Modes>(m =>
			{
				((ModesParameter)m.Parameters["Modes"]).Modes.Add(new Mode(1f, 0.2f, 0.8f));
				m.Parameters["Damping"].Value = 4f;
			});
			Assert.All(output, s => Assert.False(float.IsNaN(s) || float.IsInfinity(s)));
			Assert.Contains(output, s => Math.Abs(s) > 1e-4f);
		}

		[Fact]
		public void PatchPlayerOfAnUnreadableSubPatchPlaysSilence()
		{
			// The file names a modular patch but holds none: the player stays silent and the read path is put back.
			string path = Path.Combine(Folder, "unreadable.gspatch");
			File.WriteAllText(path, "<GameSynth><Patch PatchName=\"ModularPatch\" /></GameSynth>");
			Globals.CurrentReadPatchPath = string.Empty;
			float[] output = RenderModule<Modular.PatchPlayer>(m => m.Parameters["Patch"].Value = path);
			Assert.DoesNotContain(output, s => s != 0f);
			Assert.Equal(string.Empty, Globals.CurrentReadPatchPath);
		}

		[Fact]
		public void RepeaterModuleRepeatsANoteThatStartsLate()
		{
			// A string plucked by a sequencer event at 100 ms rings for 0.2 s and is repeated twice:
			// the repeater waits for it, then plays it again from 0.3 s and from 0.5 s.
			Modular.ModularPatch patch = new Modular.ModularPatch();
			var sequencer = patch.AddModuleInstance<Modular.Sequencer>();
			((EventListParameter)sequencer.Module.Parameters["Events"]).EventList = new List<Modular.Sequencer.SequencerEvent>() { new Modular.Sequencer.SequencerEvent(100, 0f, 0f, 0f) };
			var pluck = patch.AddModuleInstance<Modular.PluckedString>();
			pluck.Module.Parameters["Duration"].Value = 0.2f;
			var repeater = patch.AddModuleInstance<Modular.Repeater>();
			repeater.Module.Parameters["Repetitions"].Value = 2f;
			var output = patch.AddModuleInstance<Modular.Output>();
			Assert.True(patch.Connect(sequencer.ID, "trigger", pluck.ID, "trigger"));
			Assert.True(patch.Connect(pluck.ID, "output", repeater.ID, "input"));
			Assert.True(patch.Connect(repeater.ID, "output", output.ID, "input"));
			Patch rendered = Globals.Patch = patch;
			Globals.Random = new Random(7);
			float[] samples = Patch.GenerateOffline(ref rendered, 1, 0f, 1f);

			int rate = (int)Globals.Settings.SampleRate;
			Assert.InRange(samples.Length, rate * 69 / 100, rate * 71 / 100);
			foreach (int start in new[] { 10, 30, 50 })
			{
				Assert.True(samples.Skip(rate * start / 100).Take(rate / 100).Max(s => Math.Abs(s)) > 0.5f, "pluck at " + start);
			}
		}

		[Fact]
		public void RingBufferReadsBehindTheWriteCursor()
		{
			// A read before the start wraps to the end: with length 8, -1.5 reads between slots 6 and 7.
			RingBuffer buffer = new RingBuffer(8);
			for (int i = 0; i < 8; i++)
			{
				buffer.Write(i);
			}
			Assert.Equal(6.5f, buffer.FractionalRead(-1.5f), 4);
		}
	}
}
