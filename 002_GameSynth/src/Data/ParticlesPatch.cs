/*
 * Generates stereo sound from a particle system whose particles play slices of imported wave
 * files. Initialize reads the parameters and makes its random choices with a seeded Random, then
 * Tick is called once per output sample. Each Tick finds the emitter position from the stylus or
 * from the drawn curves, may emit a particle, and mixes every live particle into one sample pair.
 * That pair then goes through the filter, LFO, EQ, gain, saturator and delay. The m_modulations
 * array carries position and pressure values from AddParticle to the later stages, and -1 marks a
 * slot that was never set. GetBinaryObject writes a binary layout whose section offsets are filled
 * in after the sections are written, and Write and Read store the random seed and sketch pad data
 * as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.Export;
using GameSynth.Music;
using GameSynth.DSP;
using System.Xml;
using Microsoft.Ink;
using Sanford.Multimedia.Midi;
using GameSynth.Controls;
using System.IO;
using System.Diagnostics;

namespace GameSynth.Data {
	public class ParticlesPatch : Patch, ISketchPadData {
		public delegate void ParticleEventHandler(object sender, NewParticleEventArgs e);

		/// <summary>
		/// Order matches the "Shape" choice strings, since Initialize and Read map the chosen index
		/// through an array of these values.
		/// </summary>
		private enum EmitterShape {
			Point, Line_H, Line_V, Circle, Square, Disc, Plane
		}

		/// <summary>
		/// Values are cast straight from the index chosen in the "Pos X", "Pos Y" and "Pressure"
		/// parameters, whose strings are in the same order, and they index m_modulations.
		/// </summary>
		private enum ModDest {
			None, Amplitude, Pitch, Pan, Rate, Lifetime, FilterCutoff, FilterResonance, DelayMix, Start, Sample //new ModDests must be at the end
		}

		// to keep the same index as GS3
		private enum PitchScale {
			None, Aeolian, Blues, Chinese, Chromatic, Diminished, Dorian, Enigmatic, Ionian, Japanese, Locrian, Lydian, Major, Minor, Mixolydian, Pentatonic, Phrygian, WholeTone
		}

		#region General variables
		/// <summary>
		/// Used as both the default and the maximum of the "Max Particles" parameter.
		/// </summary>
		private const uint MaxParticles = 30u;
		public event ParticleEventHandler NewParticleEvent;
		/// <summary>
		/// Fixed default seed, so a patch that was never read or played from the sketch pad makes
		/// the same random choices on every run.
		/// </summary>
		private int m_rndSeed = 45645;
		/// <summary>
		/// m_waves, m_weights and m_markers hold one entry per sample that loaded, at the same
		/// position, and m_waveKeys holds that sample's key.
		/// </summary>
		private List<float[]> m_waves = new List<float[]>();
		/// <summary>
		/// Running totals, not single weights: weights 1 and 3 are stored as 1 and 4, which
		/// AddParticle uses for weighted picking.
		/// </summary>
		private List<float> m_weights = new List<float>();
		private List<uint[]> m_markers = new List<uint[]>();
		private List<string> m_waveKeys = new List<string>();
		private MusicScales m_scales = new MusicScales();
		private List<Particle> m_particles = new List<Particle>();
		EmitterShape m_emitterShape;
		bool m_bIsEmitterPeriodic;
		float m_minRate, m_maxRate;
		bool m_bMovementModulation;
		Random m_random;
		float m_totalWeights;
		bool m_bLoop;
		bool m_bSnapToMarkers;
		uint m_fadeInSamples;
		PitchScale m_pitchScale;
		short m_key;
		ModDest m_posXDest = ModDest.Pan, m_posYDest = ModDest.Pitch, m_pressureDest = ModDest.Amplitude;
		/// <summary>
		/// Semitone offsets from -24 to +24 that fit the chosen scale, built in Initialize only
		/// when a scale is chosen.
		/// </summary>
		List<int> m_pitches;
		uint m_generatedParticles;
		/// <summary>
		/// Counts samples produced since Initialize, and is compared with curve point times and the
		/// total duration.
		/// </summary>
		uint m_index;
		/// <summary>
		/// Length of the current random gap between emissions, with m_emitterIndex counting the
		/// samples since the last one.
		/// </summary>
		uint m_samplesToNextEmission;
		int m_emitterIndex;
		uint m_durationInSamples, m_releaseInSamples, m_releaseIndex;
		bool m_bInRelease;
		/// <summary>
		/// One entry per parameter curve: the index of the curve point that Tick is moving toward.
		/// </summary>
		int[] m_points;
		/// <summary>
		/// One slot per ModDest, reset to -1 by Initialize and overwritten by each AddParticle, so
		/// a stage reads -1 as "not modulated".
		/// </summary>
		float[] m_modulations;
		LFOBasic m_lfo = new LFOBasic();
		/// <summary>
		/// The right-channel EQ is rebuilt in Initialize as a copy of the left, which the "EQ
		/// Control" parameter edits.
		/// </summary>
		EQ5Bands m_EQ5BandsLeft = new EQ5Bands(), m_EQ5BandsRight;
		Saturator m_saturator = new Saturator();
		MultiModeFilter m_filterL, m_filterR;
		Delay m_delayL = new Delay(), m_delayR = new Delay();
		float m_filterCutoff, m_filterResonance;
		float m_gain = 1f;
		float m_masterSaturation, m_delayTime, m_delayFeedback, m_delayMix;
		float m_currentGain;
		float m_currentLFORate, m_currentLFOAmount, m_currentSaturation, m_currentDelayFeedback, m_currentDelayMix, m_currentFilterCutoff, m_currentFilterResonance;
		ParameterAutomationInfo m_curveFilterCutoff, m_curveFilterResonance, m_curveGain, m_curveLFORate, m_curveLFOAmount, m_curveSaturation, m_curveDelayFeedback, m_curveDelayMix;
		ParameterAutomationInfo m_curveStart, m_curveLevel, m_curveLifeTime, m_curveEmitterSize, m_curveEmitterRate, m_curveEmitterSpeed, m_curveEmitterAngle;
		bool m_bVariationEnabled = true;
		#endregion

		#region Patch base members
		public override Version Version {
			get { return new Version(1, 0); }
		}

		public override string Name {
			get { return "Particles"; }
		}

		public override string Developer {
			get { return "Cylerel"; }
		}

		public override string Description {
			get { return "Generates sound based on a particle system."; }
		}

		public override Image ModelIcon {
			get { return Properties.Resources.GS_BE_ModelIcon_ParticlesPatch; }
		}

		public override Image ModelPicture {
			get { throw new NotImplementedException(); }
		}

		public override bool HasBlockProcess {
			get { return false; }
			set { }
		}

		public override bool DefaultBlockProcess {
			get { return false; }
		}

		/// <summary>
		/// Each RandomRangeData below is passed with its parameter name to WriteBinaryParam in
		/// GetBinaryObject.
		/// </summary>
		[RandomRangeDataAttribute("Size")]
		RandomRangeData m_rrdSize = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Rate")]
		RandomRangeData m_rrdRate = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Lifetime")]
		RandomRangeData m_rrdLifetime = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Particles Speed")]
		RandomRangeData m_rrdParticlesSpeed = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Emission Angle")]
		RandomRangeData m_rrdEmissionAngle = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Start")]
		RandomRangeData m_rrdStart = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Level")]
		RandomRangeData m_rrdLevel = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Fading")]
		RandomRangeData m_rrdFading = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Filter Cutoff")]
		RandomRangeData m_rrdFilterCutoff = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Filter Resonance")]
		RandomRangeData m_rrdFilterResonance = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("LFO Rate")]
		RandomRangeData m_rrdLfoRate = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("LFO Amount")]
		RandomRangeData m_rrdLfoAmount = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("LFO Delay")]
		RandomRangeData m_rrdLfoDelay = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("LFO Attack")]
		RandomRangeData m_rrdLfoAttack = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Saturation")]
		RandomRangeData m_rrdSaturation = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Delay Time")]
		RandomRangeData m_rrdDelayTime = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Delay Feedback")]
		RandomRangeData m_rrdDelayFeedback = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Delay Dry/Wet Mix")]
		RandomRangeData m_rrdDelayDryWetMix = new RandomRangeData(0f, 0f, 0f);
		[RandomRangeDataAttribute("Gain")]
		RandomRangeData m_rrdGain = new RandomRangeData(0f, 0f, 0f);
		/// <summary>
		/// Created in InitializeRandomData from the "Filter Type" parameter and written to the
		/// binary layout in place of a range.
		/// </summary>
		RandomEnumData m_redFilterType;
		#endregion

		#region External accesors/mutators
		/// <summary>
		/// Parameters are added in a fixed order, and the enum parameters' string lists must stay
		/// in step with the matching enums above.
		/// </summary>
		public ParticlesPatch() {
			#region Parameters
			m_algoParameters.Add(new NumberParameter("Max Particles", "maximum number of simultaneous particles", "", MaxParticles, 1, MaxParticles, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.NoFlags));
			m_parameters.Add(new EnumParameter("Shape", "shape of the emitter", "", 0, new string[] { "point", "line (horizontal)", "line (vertical)", "circle", "square", "disc", "plane" }, Parameter.NoFlags));
			m_parameters.Add(new NumberParameter("Size", "size of the emitter", "", 10f, 1f, 100f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp10Center, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("Rate", "number of particles emitted per seconde", "per s", 10f, 0.1f, 100f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp10Center, Parameter.AllFlags));
			m_parameters.Add(new BooleanParameter("Periodic", "true if the emission is always done with the same interval", false, Parameter.Flags.None));
			m_parameters.Add(new NumberParameter("Lifetime", "lifetime of particles in ms", "ms", 100f, 1f, 10000f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp1000Center, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("Particles Speed", "initial speed of particles", "", 10f, 0f, 100f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp10Center, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("Emission Angle", "angle of emission of particles", "°", 0f, 0f, 360f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
			m_parameters.Add(new BooleanParameter("Movement Modulation", "true if the movement of a particle modulates the sound", false, Parameter.Flags.None));
			m_parameters.Add(new NumberParameter("Start", "starting position of the particle in the waveform", "", 0f, 0f, 100f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("Level", "level of a single particle", "", 1f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("Fading", "amount of fade-in and out in ms", "ms", 10f, 0, 1000, NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp100Center, Parameter.NoFlags));
			m_parameters.Add(new SampleListParameter("Samples", "samples and associated weights", new Dictionary<string, float>(), Parameter.NoFlags));
			m_parameters.Add(new BooleanParameter("Loop", "do we loop if the playback position of a particle reaches the end of its waveform", false, Parameter.NoFlags));
			m_parameters.Add(new BooleanParameter("Snap to Markers", "does the starting position snap to the closest marker in the wave file", false, Parameter.NoFlags));
			m_parameters.Add(new EnumParameter("Pitch Scale", "pitch scale for the samples", "", 0, new [] { "None", "Aeolian", "Blues", "Chinese", "Chromatic", "Diminished", "Dorian", "Enigmatic", "Ionian", "Japanese", "Locrian", "Lydian", "Major", "Minor", "Mixolydian", "Pentatonic", "Phrygian", "WholeTone" }, Parameter.NoFlags));
			m_parameters.Add(new EnumParameter("Pos X", "modulation destination of position X", "", (int)ModDest.Pan, new [] { "none", "amplitude", "pitch", "pan", "rate", "lifetime", "cutoff", "resonance", "delay", "start", "sample" }, Parameter.NoFlags));
			m_parameters.Add(new EnumParameter("Pos Y", "modulation destination of position Y", "", (int)ModDest.Pitch, new [] { "none", "amplitude", "pitch", "pan", "rate", "lifetime", "cutoff", "resonance", "delay", "start", "sample" }, Parameter.NoFlags));
			m_parameters.Add(new EnumParameter("Pressure", "modulation destination of pressure", "", (int)ModDest.Amplitude, new [] { "none", "amplitude", "pitch", "pan", "rate", "lifetime", "cutoff", "resonance", "delay", "start", "sample" }, Parameter.NoFlags));
			// Sized from the enum so that every ModDest, including None, has a slot.
			m_modulations = new float[Enum.GetValues(typeof(ModDest)).Length];
			m_parameters.Add(new EnumParameter("Filter Type", "Filter type", "", 0, new string[] { "None", "Lowpass", "Highpass", "Bandpass" }, Parameter.NoControl));
			m_parameters.Add(new NumberParameter("Filter Cutoff", "", "Hz", 1e3f , 10f, 20e3f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("Filter Resonance", "", "", 1f, 0.1f, 10f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("LFO Rate", "", "Hz", 10f, 0f, 20f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("LFO Amount", "", "%", 0f, 0f, 100f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("LFO Delay", "", "s", 0f, 0f, 5f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
			m_parameters.Add(new NumberParameter("LFO Attack", "", "s", 0f, 0f, 5f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
			m_parameters.Add(new EQCurveParameter("EQ Control", "", m_EQ5BandsLeft, Parameter.Flags.None));
			m_parameters.Add(new NumberParameter("Saturation", "", "", 0f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("Delay Time", "", "s", 0.2f , 0.001f, 2f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp01Center, Parameter.Flags.Random));
			m_parameters.Add(new NumberParameter("Delay Feedback", "", "%", 0f, 0f, 99f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp10Center, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("Delay Dry/Wet Mix", "", "%", 0f, 0f, 100f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.AllFlags));
			m_parameters.Add(new NumberParameter("Gain", "", "dB", 0f, -96f, 12f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.AllFlags));
			#endregion

			#region Events
			m_events.Add(new Event("Start particle", false));
			m_events.Add(new Event("End particle", false));
			m_events.Add(new Event("LFO new cycle", false));
			m_events.Add(new Event("End of sound", false));
			// The LFO reports each new period through LFONewPeriod, which forwards it as a patch
			// event.
			m_lfo.NewPeriodEvent += new LFOBasic.LFOPeriodEventHandler(LFONewPeriod);
			#endregion

			#region Misc
			IsAmpModulatedByEnvelope = true;
			IsAmpModulatedByLFO = true;
			IsAmpModulatedByPressure = true;
			IsPanModulatedByX = true;
			// A ±2400 range in cents, which AddParticle also uses to map the Pitch modulation when
			// no scale is chosen.
			SketchPadMinY = -2400;
			SketchPadMaxY = 2400;
			SetSketchPadYRange();
			SpectrumIndex = 0.0f;
			SpectrumIncrement = 1.0f;
			PositionX = 0f;
			PositionY = 0f;
			Pressure = 0f;
			Ink = new Microsoft.Ink.Ink();
			Strokes = new List<Stroke>();
			StrokeColor = Color.Gold;
			SketchPadSize = Size.Empty;
			UserBackGroundImageData = new SketchPadUserBackgroundImageData[SketchPadBackgroundSelector.MaxPictures];
			IsModified = false;
			#endregion
		}

		/// <summary>
		/// The sender check makes sure only this patch's own LFO raises the event, and only while
		/// that event is activated.
		/// </summary>
		private void LFONewPeriod(object sender, CounterEventArgs counterArgs) {
			if (sender == m_lfo && Event_IsActivated("LFO new cycle")) {
				RaiseEvent("LFO new cycle", counterArgs);
			}
		}

		/// <summary>
		/// Reads every parameter into fields, resets the playback state and returns false only when
		/// no samples are listed outside sketch pad and command-line use; it must run before Tick.
		/// </summary>
		public override bool Initialize(bool bFromSketchPad) {
			m_bFromSketchPad = bFromSketchPad;
			if (m_bFromSketchPad) {
				// Sketch pad play gets a fresh seed each time, so its random choices change, while
				// other play reuses the stored seed and repeats them.
				m_rndSeed = Guid.NewGuid().GetHashCode();
			}
			m_random = new Random(m_rndSeed);
			m_curveGain = GetParameterAutomationInfo("Gain");
			m_curveLFORate = GetParameterAutomationInfo("LFO Rate");
			m_curveLFOAmount = GetParameterAutomationInfo("LFO Amount");
			m_curveSaturation = GetParameterAutomationInfo("Saturation");
			m_curveDelayFeedback = GetParameterAutomationInfo("Delay Feedback");
			m_curveDelayMix = GetParameterAutomationInfo("Delay Dry/Wet Mix");
			m_curveFilterCutoff = GetParameterAutomationInfo("Filter Cutoff");
			m_curveFilterResonance = GetParameterAutomationInfo("Filter Resonance");
			m_curveLevel = GetParameterAutomationInfo("Level");
			m_curveLifeTime = GetParameterAutomationInfo("Lifetime");
			m_curveStart = GetParameterAutomationInfo("Start");
			m_curveEmitterSize = GetParameterAutomationInfo("Size");
			m_curveEmitterRate = GetParameterAutomationInfo("Rate");
			m_curveEmitterSpeed = GetParameterAutomationInfo("Particles Speed");
			m_curveEmitterAngle = GetParameterAutomationInfo("Emission Angle");
			EmitterShape[] shapeChoices = { EmitterShape.Point, EmitterShape.Line_H, EmitterShape.Line_V, EmitterShape.Circle, EmitterShape.Square, EmitterShape.Disc, EmitterShape.Plane };
			// GetRandomValueIndex picks among the enabled choices of the enum parameter, and the
			// array turns that index into a shape.
			m_emitterShape = shapeChoices[((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Shape"))).GetRandomValueIndex()];
			m_bIsEmitterPeriodic = Convert.ToBoolean(Parameter_GetValue("Periodic"));
			m_minRate = ((NumberParameter)Parameter_GetInfo(Parameter_GetIndex("Rate"))).MinValue;
			m_maxRate = ((NumberParameter)Parameter_GetInfo(Parameter_GetIndex("Rate"))).MaxValue;
			m_bMovementModulation = Convert.ToBoolean(Parameter_GetValue("Movement Modulation"));
			// Converts milliseconds to samples: 10 ms at 48000 Hz gives 480 samples.
			m_fadeInSamples = (uint)(GetValueFromNumberParameter("Fading", true) * Globals.Settings.SampleRate * 0.001f);
			m_bLoop = Convert.ToBoolean(Parameter_GetValue("Loop"));
			m_bSnapToMarkers = Convert.ToBoolean(Parameter_GetValue("Snap to Markers"));
			#region stuff to keep the same pitches index as in GS3
			PitchScale[] pitchScaleChoices = { PitchScale.None, PitchScale.Aeolian, PitchScale.Blues, PitchScale.Chinese, PitchScale.Chromatic, PitchScale.Diminished, PitchScale.Dorian, PitchScale.Enigmatic, PitchScale.Ionian, PitchScale.Japanese, PitchScale.Locrian, PitchScale.Lydian, PitchScale.Major, PitchScale.Minor, PitchScale.Mixolydian, PitchScale.Pentatonic, PitchScale.Phrygian, PitchScale.WholeTone };
			m_pitchScale = pitchScaleChoices[((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pitch Scale"))).GetRandomValueIndex()];
			// The pitch list starts at -24 and adds the scale's intervals over and over, wrapping
			// back to the first interval, until it passes +24; steps beyond +24 are dropped.
			if (m_pitchScale != PitchScale.None) {
				// Display names index the scale table in MusicScales, which uses some names that
				// differ from the parameter strings.
				string scale = new String[] { "None", "Aeolian", "Blues", "Chinese", "Chromatic", "Diminished", "Dorian", "Enigmatic", "Ionian", "Japanese A", "Locrian", "Lydian", "Major", "Minor", "Mixolydian", "Pentatonic Minor", "Phrygian", "Whole Tone" }[(int)m_pitchScale];
				List<int> semitones = m_scales.Scales[scale];
				int semitonesIndex = 0;
				int step = -24;
				m_pitches = new List<int>();
				m_pitches.Add(-24);
				while (step < +24) {
					step += semitones[semitonesIndex];
					if (step <= 24) {
						m_pitches.Add(step);
					}
					semitonesIndex++;
					if (semitonesIndex >= semitones.Count) {
						semitonesIndex = 0;
					}
				}
			}
			#endregion
			SampleListParameter samplesInfo = (SampleListParameter)Parameter_GetInfo(Parameter_GetIndex("Samples"));
			// The message box is skipped when playing from the sketch pad or when the process name
			// contains that text.
			if (samplesInfo.Samples.Count == 0 && !m_bFromSketchPad && !System.Diagnostics.Process.GetCurrentProcess().ProcessName.Contains("GameSynthC")) {
				GameSynthMessageBox.Show("Please import some samples first.", "Unable to play", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
				Globals.MainForm.DisableAutomationAndMetaParametersInPatchInfoPanel(true);
				return false;
			}
			// Waves are loaded only once; later calls keep the cached audio until UpdateWaves is
			// called again.
			if (samplesInfo.Samples.Count != 0 && m_waves.Count == 0) {
				UpdateWaves();
			}
			m_posXDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pos X"))).GetRandomValueIndex();
			m_posYDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pos Y"))).GetRandomValueIndex();
			m_pressureDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pressure"))).GetRandomValueIndex();
			// Marks every modulation slot as unset, so a stage ignores it until a particle writes
			// it.
			m_modulations = m_modulations.Select(i => -1f).ToArray();
			MultiModeFilter.Type[] filterTypeChoices = {MultiModeFilter.Type.None, MultiModeFilter.Type.Lowpass12dB, MultiModeFilter.Type.Highpass12dB, MultiModeFilter.Type.Bandpass12dB };
			uint filterTypeIndex = (uint)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Filter Type"))).GetRandomValueIndex(); // keep it to have the same mechanism between the different filter type
			m_filterL = new MultiModeFilter(filterTypeChoices[filterTypeIndex]);
			m_filterR = new MultiModeFilter(filterTypeChoices[filterTypeIndex]);
			// Cutoff is stored in Hz and given to the filters divided by the sample rate: 1000 Hz
			// at 48000 Hz gives about 0.0208.
			float filterSear = m_filterCutoff = GetValueFromNumberParameter("Filter Cutoff", true);
			m_filterL.Fc = m_filterR.Fc = filterSear / Globals.Settings.SampleRate;
			m_filterL.Q = m_filterR.Q = m_filterResonance = GetValueFromNumberParameter("Filter Resonance", true);
			m_EQ5BandsRight = new EQ5Bands(m_EQ5BandsLeft);
			m_lfo.Rate = GetValueFromNumberParameter("LFO Rate", true);
			// The parameter is a percentage, while the LFO takes an amount from 0 to 1.
			m_lfo.Amount = GetValueFromNumberParameter("LFO Amount", true) / 100f;
			m_lfo.StartTime = GetValueFromNumberParameter("LFO Delay", true);
			m_lfo.AttackTime = GetValueFromNumberParameter("LFO Attack", true);
			m_lfo.Initialize();
			m_masterSaturation = GetValueFromNumberParameter("Saturation", true);
			m_saturator.Init(Saturator.Type.Pow, m_masterSaturation * 0.1f);
			m_delayMix = GetValueFromNumberParameter("Delay Dry/Wet Mix", true);
			m_delayFeedback = GetValueFromNumberParameter("Delay Feedback", true);
			m_delayTime = GetValueFromNumberParameter("Delay Time", true);
			m_delayL.Initialize(m_delayTime, m_delayFeedback, m_delayMix);
			m_delayR.Initialize(m_delayTime, m_delayFeedback, m_delayMix);
			m_gain = GetValueFromNumberParameter("Gain", true);
			// Gain is set in dB and kept as a linear factor; 0 dB gives 1.
			m_gain = AudioUtils.DBToLinear(m_gain);
			m_points = null;
			if (ParameterCurves != null) {
				// One curve index per parameter curve, all starting at the first point.
				m_points = new int[ParameterCurves.Count];
			}
			m_generatedParticles = 0;
			m_samplesToNextEmission = 0;
			m_emitterIndex = 0;
			m_index = 0;
			m_particles.Clear();
			// The total length comes from the longest curve; with no curves it is zero.
			m_durationInSamples = (uint)(GetDuration() * Globals.Settings.SampleRate);
			m_releaseInSamples = 0;
			m_releaseIndex = 0;
			m_bInRelease = false;

			// Meta parameters and automation curves are prepared last, after the base values they
			// work from are read.
			MetaParameter_Init();
			AutomationCurve_Init();

			return true;
		}

		/// <summary>
		/// Loads only the first channel of each sample, skips any file that fails to read, and
		/// rebuilds the four parallel lists from scratch.
		/// </summary>
		public void UpdateWaves() {
			if (Globals.MainForm != null) {
				Cursor.Current = Cursors.WaitCursor;
			}
			m_weights.Clear();
			m_waves.Clear();
			m_markers.Clear();
			m_waveKeys.Clear();
			m_totalWeights = 0f;

			foreach (KeyValuePair<string, float> keyVal in ((SampleListParameter)Parameter_GetInfo(Parameter_GetIndex("Samples"))).Samples) {
				WaveFile waveFile = new WaveFile(keyVal.Key);
				if (waveFile.ReadAll() == WaveFile.Result.Success) {
					m_waves.Add(waveFile.GetChannelData(0));
					// Each entry stores the running total up to and including this sample.
					m_weights.Add(m_totalWeights + keyVal.Value);
					m_markers.Add(waveFile.GetCuePointsOffsets());
					m_waveKeys.Add(keyVal.Key);
					m_totalWeights += keyVal.Value;
				}
			}
			if (Globals.MainForm != null) {
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Rebuilds the running totals from every entry in the Samples list without reloading any
		/// audio.
		/// </summary>
		public void UpdateWeights() {
			m_weights.Clear();
			m_totalWeights = 0f;

			foreach (KeyValuePair<string, float> keyVal in ((SampleListParameter)Parameter_GetInfo(Parameter_GetIndex("Samples"))).Samples) {
				m_weights.Add(m_totalWeights + keyVal.Value);
				m_totalWeights += keyVal.Value;
			}
		}

		/// <summary>
		/// Returns the marker nearest to offset, or offset itself when there are none. The long
		/// cast keeps the distance from wrapping: markers 100 and 500 with offset 320 give
		/// distances 220 and 180, so 500 is returned.
		/// </summary>
		uint GetClosestMarkerOffset(uint[] markers, uint offset) {
			if (markers == null || markers.Length == 0) {
				return offset;
			}
			return markers.OrderBy(v => Math.Abs((long)v - offset)).First();
		}

		/// <summary>
		/// True as soon as any loaded sample has at least one cue point.
		/// </summary>
		public bool HasWaveMarkers() {
			foreach (uint[] markers in m_markers) {
				if (markers != null && markers.Length > 0) {
					return true;
				}
			}
			return false;
		}

		public override int GetChannelsNumber() {
			return 2;
		}

		/// <summary>
		/// Returns the longest curve length in seconds, or 0 when there are no curves.
		/// </summary>
		public override float GetDuration() {
			if (ParameterCurves != null && ParameterCurves.Count > 0) {
				uint maxSamples = 0u;
				foreach (ParameterCurve pc in ParameterCurves) {
					if (pc.GetLength() > maxSamples) {
						maxSamples = pc.GetLength();
					}
				}
				return maxSamples / (float)Globals.Settings.SampleRate;
			}
			return 0f;
		}

		/// <summary>
		/// The release lasts until the longest-lived particle ends, plus the delay tail computed
		/// from the current delay settings.
		/// </summary>
		private uint CalculateReleaseLength() {
			uint remainingSamples = 0u;
			foreach (Particle particle in m_particles) {
				if (remainingSamples < particle.RemainingLife) {
					remainingSamples = particle.RemainingLife;
				}
			}
			return remainingSamples + (uint)Delay.CalculateDelayedSamples(m_delayTime, m_delayFeedback, m_delayMix, -3f, Globals.Settings.SampleRate);
		}

		/// <summary>
		/// Puts Tick into release mode, which stops emission and counts down the returned number of
		/// samples.
		/// </summary>
		public override uint GetReleaseLength() {
			m_releaseInSamples = CalculateReleaseLength();
			m_releaseIndex = 0u;
			m_bInRelease = true;
			return m_releaseInSamples;
		}

		public override bool IsInfinite() {
			return false;
		}

		public override bool IsProcessing() {
			return IsPlaying;
		}

		/// <summary>
		/// Builds one particle from the emitter position and pressure, which first overwrite the
		/// three modulation slots chosen by Initialize. It then adds the particle to the live list
		/// and reports it through the patch event and NewParticleEvent.
		/// </summary>
		void AddParticle(float positionX, float positionY, float pressure) {
			m_modulations[(int)m_posXDest] = positionX;
			m_modulations[(int)m_posYDest] = positionY;
			m_modulations[(int)m_pressureDest] = pressure;

			// A meta parameter value wins over the automation curve; the curve is read only when
			// no meta value exists.
			float sizeAuto = GetValueFromNumberParameter("Size", true);
			float size;
			if (!MetaParameter_GetParameterValue("Size", out size)) {
				size = GetAutomationValue(sizeAuto, ref m_curveEmitterSize);
			}
			// The size parameter runs from 1 to 100, so the emitter spans 0.01 to 1 in position
			// units.
			size *= 0.01f;

			switch (m_emitterShape) {
				case EmitterShape.Line_H:
					// Spreads the particle evenly over a line of the emitter size centred on the
					// position.
					positionX += size * ((float)m_random.NextDouble() - 0.5f);
					break;
				case EmitterShape.Line_V:
					positionY += size * ((float)m_random.NextDouble() - 0.5f);
					break;
				// Places the particle on a circle whose diameter is the emitter size, at a random
				// angle.
				case EmitterShape.Circle: {
						float a = (float)m_random.NextDouble();
						float r = size * 0.5f;
						positionX += r * (float)Math.Cos(2d * Math.PI * a);
						positionY += r * (float)Math.Sin(2d * Math.PI * a);
					}
					break;
				case EmitterShape.Square: {
						// Each quarter of the random value picks one side of the square and the
						// rest places the particle along it. For example, a = 0.1 picks the left
						// side with a Y offset of (0.4 - 0.5) * size.
						float a = (float)m_random.NextDouble();
						if (a < 0.25f) {
							positionX -= size * 0.5f;
							positionY += (a * 4f - 0.5f) * size;
						} else if (a < 0.5f) {
							positionX += ((a - 0.25f) * 4f - 0.5f) * size;
							positionY -= size*0.5f;
						} else if (a < 0.75f) {
							positionX += size * 0.5f;
							positionY += ((a - 0.5f) * 4f - 0.5f) * size;
						} else {
							positionX += ((a - 0.75f) * 4f - 0.5f) * size;
							positionY += size*0.5f;
						}
					}
					break;
				case EmitterShape.Disc: {
						float a = (float)m_random.NextDouble();
						// The second random value scales the radius, which fills the disc instead
						// of its rim.
						float r = size * 0.5f * (float)m_random.NextDouble();
						positionX += r * (float)Math.Cos(2d * Math.PI * a);
						positionY += r * (float)Math.Sin(2d * Math.PI * a);
					}
					break;
				case EmitterShape.Plane:
					// A random offset on both axes covers a square area of the emitter size.
					float offsetX = size * ((float)m_random.NextDouble() - 0.5f);
					float offsetY = size * ((float)m_random.NextDouble() - 0.5f);
					positionX += offsetX;
					positionY += offsetY;
					break;
			}

			Particle newParticle = new Particle();
			float emitterAngleAuto = GetValueFromNumberParameter("Emission Angle", true);
			float emitterAngle;
			if (!MetaParameter_GetParameterValue("Emission Angle", out emitterAngle)) {
				emitterAngle = GetAutomationValue(emitterAngleAuto, ref m_curveEmitterAngle);
			}
			newParticle.Angle = emitterAngle;

			float emitterSpeedAuto = GetValueFromNumberParameter("Particles Speed", true);
			float emitterSpeed;
			if (!MetaParameter_GetParameterValue("Particles Speed", out emitterSpeed)) {
				emitterSpeed = GetAutomationValue(emitterSpeedAuto, ref m_curveEmitterSpeed);
			}
			newParticle.Speed = emitterSpeed;
			
			// Converts speed from per-second units to per-sample steps: speed / 100 divided by the
			// sample rate. The direction comes from the base angle parameter read above.
			if (m_bMovementModulation) {
				double a = newParticle.Speed / 100f;
				a /= (double)Globals.Settings.SampleRate;
				double angleInRadians = emitterAngleAuto * Math.PI / 180.0;
				newParticle.VelocityX = Math.Cos(angleInRadians) * a;
				newParticle.VelocityY = Math.Sin(angleInRadians) * a;
			}
			// The Sample slot maps 0 to 1 onto the wave list. With 3 waves, 0.5 gives index 1, and
			// 1.0 gives 3, which is pulled back to the last index.
			if (m_modulations[(int)ModDest.Sample] != -1f) {
				newParticle.Wave = (uint)(m_waves.Count * m_modulations[(int)ModDest.Sample]);
				if (newParticle.Wave == m_waves.Count) {
					newParticle.Wave -= 1;
				}
			} else {
				// Weighted pick: the first running total at or above the random value wins. Totals
				// 1 and 4 with a random value of 2.5 choose the second wave.
				float random = (float)m_random.NextDouble() * m_totalWeights;
				for (int i = 0; i < m_weights.Count; i++) {
					if (random <= m_weights[i]) {
						newParticle.Wave = (uint)i;
						break;
					}
				}
			}
			// A pitch modulation of 0 is the top of the range, hence the 1 - value in both
			// branches.
			if (m_modulations[(int)ModDest.Pitch] == -1f) {
				newParticle.Inc = 1f;
			} else {
				if (m_pitchScale == PitchScale.None) {
					// Maps the modulation onto the cent range: with ±2400, a value of 0.25 gives
					// 1200 cents and a playback step of 2.
					float cents = SketchPadMinY + (SketchPadMaxY - SketchPadMinY) * (1f - m_modulations[(int)ModDest.Pitch]);
					newParticle.Inc = (float)Math.Pow(2f, cents / 1200f);
				} else {
					// Picks a scale step by position in the list, truncated. With 17 steps, a
					// value of 0.5 gives index 8.
					int semitonesIndex = (int)((m_pitches.Count - 1) * (1f - m_modulations[(int)ModDest.Pitch]));
					int semitones = m_pitches[semitonesIndex];
					newParticle.Inc = (float)Math.Pow(2f, +(semitones + m_key) / 12f);
				}
			}
			newParticle.MovingInc = 1f;

			float lifeTimeAuto = GetValueFromNumberParameter("Lifetime", true);
			float lifeTime;
			if (!MetaParameter_GetParameterValue("Lifetime", out lifeTime)) {
				lifeTime = GetAutomationValue(lifeTimeAuto, ref m_curveLifeTime);
			}
			// Lifetime in milliseconds becomes samples: 100 ms at 48000 Hz gives 4800.
			newParticle.LifeTime = (uint)(lifeTime * Globals.Settings.SampleRate * 0.001f);
			if (m_modulations[(int)ModDest.Lifetime] != -1f) {
				newParticle.LifeTime = (uint)(newParticle.LifeTime * m_modulations[(int)ModDest.Lifetime]);
			}
			// Without looping, the life is capped at the wave length and divided by the playback
			// step. For example, 4800 capped at a 3000-sample wave, with a step of 2, lasts 1500
			// ticks.
			if (!m_bLoop) {
				newParticle.LifeTime = (uint)Math.Min(newParticle.LifeTime, m_waves[(int)newParticle.Wave].Length);
				newParticle.LifeTime = (uint)(newParticle.LifeTime / newParticle.Inc);
			}
			newParticle.RemainingLife = newParticle.LifeTime;
			newParticle.Ticks = 0;

			float startAuto;
			if (m_modulations[(int)ModDest.Start] != -1f) {
				// Scaling by 99.99 keeps the start percentage below 100, so the start offset stays
				// inside the wave.
				startAuto = m_modulations[(int)ModDest.Start] * 99.99f;
			} else {
				startAuto = GetValueFromNumberParameter("Start", true);
			}
			float start;
			if (!MetaParameter_GetParameterValue("Start", out start)) {
				start = GetAutomationValue(startAuto, ref m_curveStart);
			}
			// Start is a percentage of the chosen wave's length: 50 on a 2000-sample wave gives
			// 1000.
			newParticle.Start = (uint)(start * 0.01f * m_waves[(int)newParticle.Wave].Length);

			if (m_bSnapToMarkers) {
				newParticle.Start = GetClosestMarkerOffset(m_markers[(int)newParticle.Wave], newParticle.Start);
			}
			newParticle.Index = newParticle.Start;
			// The fade is capped at half the life, so the fade-in and fade-out never overlap.
			if (m_fadeInSamples > (newParticle.LifeTime / 2u)) {
				newParticle.Fading = (uint)Math.Ceiling(newParticle.LifeTime / 2f);
			} else {
				newParticle.Fading = m_fadeInSamples;
			}
			// Pan 0 is fully left and 1 fully right, and an unset slot centres the particle.
			if (m_modulations[(int)ModDest.Pan] == -1) {
				newParticle.Pan = 0.5f;
			} else {
				newParticle.Pan = m_modulations[(int)ModDest.Pan];
			}
			
			newParticle.Level = GetValueFromNumberParameter("Level", true);
			float particleLevel;
			if (!MetaParameter_GetParameterValue("Level", out particleLevel)) {
				particleLevel = GetAutomationValue(newParticle.Level, ref m_curveLevel);
			}
			newParticle.Level = particleLevel;
			if (m_modulations[(int)ModDest.Amplitude] != -1f) {
				newParticle.Level *= m_modulations[(int)ModDest.Amplitude];
			}
			// IDs count up from zero per Initialize and are sent with the start and end events.
			newParticle.ID = m_generatedParticles++;
			m_particles.Add(newParticle);
			if (Event_IsActivated("Start particle")) {
				RaiseEvent("Start particle", newParticle.ID);
			}
			// The listener gets the emitter position after the shape offset, not the particle's
			// later path.
			if (NewParticleEvent != null) {
				NewParticle parent = new NewParticle();
				parent.Wave = newParticle.Wave;
				parent.PosX = positionX;
				parent.PosY = positionY;
				parent.Angle = newParticle.Angle;
				parent.Speed = newParticle.Speed;
				parent.Lifetime = newParticle.LifeTime;
				parent.Level = newParticle.Level;
				NewParticleEvent(this, new NewParticleEventArgs(parent));
			}
		}

		/// <summary>
		/// Produces one stereo sample. It handles the end of the sound and the release, updates
		/// parameter values, may emit a particle, mixes all live particles and runs the effects
		/// chain. The order of these stages matters, because emission sets the modulation slots
		/// that the filter and delay stages read.
		/// </summary>
		public override void Tick(out float left, out float right) {
			// With no loaded samples the output is silent, and no state advances.
			if (m_waves.Count == 0) {
				left = right = 0f;
				return;
			}
			// Only curve-driven play has a fixed end. The first tick past the duration starts the
			// release, and the following ticks count it down until playback stops.
			if (!m_bFromSketchPad) {
				if (m_index >= m_durationInSamples) {
					if (!m_bInRelease) {
						m_releaseInSamples = CalculateReleaseLength();
						m_releaseIndex = 0u;
						m_bInRelease = true;
					} else {
						// Once the release has fully elapsed, the end event fires a single time,
						// because IsPlaying is false on later ticks.
						if (IsPlaying && m_releaseIndex >= m_releaseInSamples) {
							if (Event_IsActivated("End of sound")) {
								RaiseEvent("End of sound", null);
							}
							IsPlaying = false;
							left = right = 0;
							++m_releaseIndex;
							return;
						}
						left = right = 0f;
						++m_releaseIndex;
					}
				}
			}
			if(!IsPlaying) {
				IsPlaying = true;
			}

			#region MetaParameters
			MetaParameter_Process();
			#endregion

			#region Automation
			AutomationCurve_Process();
			#endregion

			#region Basic parameters
			// Gain from a meta parameter or a curve is read as dB and converted. Without a curve,
			// the linear gain from Initialize is used as it is.
			bool gainMeta = MetaParameter_GetParameterValue("Gain", out m_currentGain);
			if (gainMeta == false) {
				m_currentGain = GetAutomationValue(m_gain, ref m_curveGain);
				if (m_curveGain.CurveIndex == -1) {
					m_currentGain = m_gain;
				} else {
					m_currentGain = AudioUtils.DBToLinear(m_currentGain);
				}
			} else {
				m_currentGain = AudioUtils.DBToLinear(m_currentGain);
			}
			bool lfoRateMeta = MetaParameter_GetParameterValue("LFO Rate", out m_currentLFORate);
			if (lfoRateMeta == false) {
				m_currentLFORate = GetAutomationValue(m_lfo.Rate, ref m_curveLFORate);
			}
			bool lfoAmountMeta = MetaParameter_GetParameterValue("LFO Amount", out m_currentLFOAmount);
			if (lfoAmountMeta == false) {
				m_currentLFOAmount = GetAutomationValue(m_lfo.Amount, ref m_curveLFOAmount);
			}
			bool saturationMeta = MetaParameter_GetParameterValue("Saturation", out m_currentSaturation);
			if (saturationMeta == false) {
				m_currentSaturation = GetAutomationValue(m_masterSaturation, ref m_curveSaturation);
			}
			bool delayFeedbackMeta = MetaParameter_GetParameterValue("Delay Feedback", out m_currentDelayFeedback);
			if (delayFeedbackMeta == false) {
				m_currentDelayFeedback = GetAutomationValue(m_delayFeedback, ref m_curveDelayFeedback);
			}
			bool delayMixMeta = MetaParameter_GetParameterValue("Delay Dry/Wet Mix", out m_currentDelayMix);
			if (delayMixMeta == false) {
				m_currentDelayMix = GetAutomationValue(m_delayMix, ref m_curveDelayMix);
			}
			bool filterCutoffMeta = MetaParameter_GetParameterValue("Filter Cutoff", out m_currentFilterCutoff);
			if (filterCutoffMeta == false) {
				m_currentFilterCutoff = GetAutomationValue(m_filterCutoff, ref m_curveFilterCutoff);
			}
			bool filterResonanceMeta = MetaParameter_GetParameterValue("Filter Resonance", out m_currentFilterResonance);
			if (filterResonanceMeta == false) {
				m_currentFilterResonance = GetAutomationValue(m_filterResonance, ref m_curveFilterResonance);
			}
			#endregion

			#region Particles emission
			int parameterCurveIndex = -1;
			float posX = 0f, posY = 0f, pressure = 1f;
			// Live pen input, or a missing or empty curve list, drives the emitter from the last
			// stylus position. Otherwise every curve is walked in order, and the last one sets the
			// values used.
			if (m_bFromSketchPad || ParameterCurves == null || ParameterCurves.Count == 0) {
				parameterCurveIndex = -1;
				posX = PositionX;
				posY = PositionY;
				pressure = Pressure;
			} else {
				left = 0;
				right = 0;
				parameterCurveIndex = 0;
				foreach (ParameterCurve pc in ParameterCurves) {
					// Between two points, position and pressure are linearly interpolated. At the
					// first point the values are taken as they are.
					int index = m_points[parameterCurveIndex];
					if (index == 0) {
						posX = pc.ParameterCurvePoints[index].PosX;
						posY = pc.ParameterCurvePoints[index].PosY;
						pressure = pc.ParameterCurvePoints[index].Pressure;
					} else {
						// Slope is the fraction of the segment from the previous point's Time to
						// the current point's Time already elapsed. For example, Times 500 and
						// 1000 at m_index 750 give slope 0.5.
						float slope = MathUtils.Clamp(((float)m_index - pc.ParameterCurvePoints[index - 1].Time) / ((float)pc.ParameterCurvePoints[index].Time - pc.ParameterCurvePoints[index - 1].Time), 0f, 1f);
						float previousPosX = pc.ParameterCurvePoints[index - 1].PosX;
						float nextPosX = pc.ParameterCurvePoints[index].PosX;
						posX = previousPosX + slope * (nextPosX - previousPosX);
						float previousPosY = pc.ParameterCurvePoints[index - 1].PosY;
						float nextPosY = pc.ParameterCurvePoints[index].PosY;
						posY = previousPosY + slope * (nextPosY - previousPosY);
						float previousPressure = pc.ParameterCurvePoints[index - 1].Pressure;
						float nextPressure = pc.ParameterCurvePoints[index].Pressure;
						pressure = previousPressure + slope * (nextPressure - previousPressure);
					}
					// The point index moves forward by at most one per tick once that point's time
					// is reached, and it stops at the last point.
					if (index != pc.ParameterCurvePoints.Count - 1) {
						if (pc.ParameterCurvePoints[index].Time <= m_index) {
							m_points[parameterCurveIndex]++;
						}
					}
					parameterCurveIndex++;
				}
			}

			float emitterRateAuto = GetValueFromNumberParameter("Rate", true);
			float emitterRate;
			if (!MetaParameter_GetParameterValue("Rate", out emitterRate)) {
				emitterRate = GetAutomationValue(emitterRateAuto, ref m_curveEmitterRate);
			}

			// A Rate modulation spreads 0 to 1 over the parameter's 0.1 to 100 range. If the
			// pending random gap is longer than the new period, both counters are cut so the next
			// emission arrives sooner.
			if (m_modulations[(int)ModDest.Rate] != -1f) {
				emitterRate = m_minRate + m_modulations[(int)ModDest.Rate] * (m_maxRate - m_minRate);
				if (!m_bIsEmitterPeriodic && m_samplesToNextEmission > (int)(Globals.Settings.SampleRate / emitterRate)) {
					m_emitterIndex -= (int)m_samplesToNextEmission - (int)(Globals.Settings.SampleRate / emitterRate);
					if (m_emitterIndex < 0) {
						m_emitterIndex = 0;
					}
					m_samplesToNextEmission = (uint)(Globals.Settings.SampleRate / emitterRate);
				}
			}

			// No new particles are emitted during the release; the existing ones play out.
			if (!m_bInRelease) {
				if (m_bIsEmitterPeriodic) {
					// Periodic emission fires whenever the sample counter is a multiple of the
					// period: 10 per second at 48000 Hz emits every 4800 samples, starting at
					// sample 0.
					uint nbSamplesUntilEmission = (uint)(Globals.Settings.SampleRate / emitterRate);
					if (m_index % nbSamplesUntilEmission == 0) {
						AddParticle(posX, posY, pressure);
					}
				} else {
					// Random emission fires once the counter reaches the drawn gap, then draws the
					// next gap from the rate per sample and restarts the counter.
					if (m_samplesToNextEmission <= m_emitterIndex) {
						AddParticle(posX, posY, pressure);
						m_samplesToNextEmission = (uint)MathUtils.NextInterval(ref m_random, emitterRate / Globals.Settings.SampleRate);
						m_emitterIndex = 0;
					}
					m_emitterIndex++;
				}
			}
			#endregion

			#region Particles playing/moving
			float leftTemp = 0, rightTemp = 0;
			int particleIndex;
			// Runs backwards so that removing a particle does not skip the one after it.
			for (particleIndex = m_particles.Count - 1; particleIndex >= 0; particleIndex--) {
				Particle particle = m_particles[particleIndex];
				particle.Ticks++;
				// The fractional read position is truncated to pick the sample, with no
				// interpolation.
				float playValue = m_waves[(int)particle.Wave][(int)particle.Index];
				float remainingTimeInLife = particle.LifeTime - particle.RemainingLife;
				// Fades in over the first Fading samples of life and out over the last Fading
				// samples.
				if (remainingTimeInLife < particle.Fading) {
					playValue *= remainingTimeInLife / m_fadeInSamples;
				} else if (particle.RemainingLife < particle.Fading) {
					playValue *= (float)particle.RemainingLife / m_fadeInSamples;
				}
				playValue *= particle.Level;
				leftTemp += playValue * (1 - particle.Pan);
				rightTemp += playValue * particle.Pan;
				// The step combines the pitch from emission with the bend from movement.
				particle.Index += particle.Inc * particle.MovingInc;
				if (particle.Index >= m_waves[(int)particle.Wave].Length) {
					if (m_bLoop) {
						// Looping wraps back to the particle's start plus the overshoot: with a
						// length of 1000 and a start of 200, index 1000.5 becomes 200.5.
						particle.Index -= m_waves[(int)particle.Wave].Length - particle.Start;
					} else {
						m_particles.RemoveAt(particleIndex);
						continue;
					}
				}
				// Movement drifts the pan by the X velocity each sample, clamped to 0 to 1, and
				// bends the pitch down by 2400 cents for each unit of Y velocity times the ticks
				// lived.
				if (m_bMovementModulation) {
					particle.Pan += (float)particle.VelocityX;
					particle.Pan = MathUtils.Clamp(particle.Pan, 0f, 1f);
					float cents = -2400f * (float)(particle.VelocityY * particle.Ticks);
					particle.MovingInc = (float)Math.Pow(2f, cents / 1200f);
				}
				particle.RemainingLife--;
				if (particle.RemainingLife == 0) {
					if (Event_IsActivated("End particle")) {
						RaiseEvent("End particle", particle.ID);
					}
					m_particles.RemoveAt(particleIndex);
				}
			}
			#endregion

			#region Process filters (pre-FX)
			// The cutoff modulation spans 0 to 0.5 of the sample rate, up to Nyquist. The
			// resonance modulation spans 0.1 to 10, the same range as the parameter.
			if (m_modulations[(int)ModDest.FilterCutoff] != -1f) {
				m_filterL.Fc = m_filterR.Fc = 0.5f * m_modulations[(int)ModDest.FilterCutoff];
			} else {
				m_filterL.Fc = m_filterR.Fc = m_currentFilterCutoff / Globals.Settings.SampleRate;
			}
			if (m_modulations[(int)ModDest.FilterResonance] != -1f) {
				m_filterL.Q = m_filterR.Q = 0.1f + 9.9f * m_modulations[(int)ModDest.FilterResonance];
			} else {
				m_filterL.Q = m_filterR.Q = m_currentFilterResonance;
			}
			leftTemp = m_filterL.Process(leftTemp);
			rightTemp = m_filterR.Process(rightTemp);
			#endregion

			#region LFO
			m_lfo.Rate = m_currentLFORate;
			// Without a curve or a meta value, the amount is already the 0 to 1 value set in
			// Initialize; otherwise it is read as a percentage.
			if (m_curveLFOAmount.CurveIndex == -1 && lfoAmountMeta == false) {
				m_lfo.Amount = m_currentLFOAmount;
			} else {
				m_lfo.Amount = m_currentLFOAmount / 100f;
			}
			// The LFO output lowers the amplitude: a value of 0 leaves the level as it is, and 0.3
			// scales it by 0.7.
			float m = 1f - m_lfo.Tick();
			#endregion

			#region Process
			left = leftTemp * m;
			right = rightTemp * m;
			#endregion

			#region Process FX
			left = m_EQ5BandsLeft.Tick(left);
			right = m_EQ5BandsRight.Tick(right);

			left = left * m_currentGain;
			right = right * m_currentGain;

			m_saturator.SaturationFactor = m_currentSaturation * 0.1f;
			left = m_saturator.Tick(left);
			right = m_saturator.Tick(right);
			
			// The DelayMix modulation maps 0 to 1 onto the 0 to 100 percent wet range.
			if (m_modulations[(int)ModDest.DelayMix] != -1f) {
				m_delayL.Wet = m_delayR.Wet = 100f * m_modulations[(int)ModDest.DelayMix];
			} else {
				m_delayL.Wet = m_delayR.Wet = m_currentDelayMix;
			}
			m_delayL.Feedback = m_delayR.Feedback = m_currentDelayFeedback;
			left = m_delayL.Tick(left);
			right = m_delayR.Tick(right);
			#endregion

			// The counter advances after all stages, so emission and curves see the index of the
			// sample being produced.
			m_index++;
		}

		public override void Terminate() {
		}

		/// <summary>
		/// The cost is the size in bytes of the binary object written with a default context.
		/// </summary>
		public override PatchCost CalculateCost() {
			PatchCost cost = new PatchCost();
			BinaryContext context = new BinaryContext();
			cost.ModelDataSize = (uint)GetBinaryObject(ref context).Length;
			return cost;
		}

		public override void Process(float[] data, int channel, out int processedLength) {
			int length = data.Length / channel;
			processedLength = 0;
			for (uint i = 0; i < length; i++) {
			}
		}
		#endregion

		#region Serialization stuff
		/// <summary>
		/// Writes the header and common objects, then a table of four uint offsets, then the
		/// parameter, sample list and sketch pad sections, and then the assets. The table is
		/// written as zeros first and filled in by seeking back once the section sizes are known.
		/// </summary>
		public override byte[] GetBinaryObject(ref BinaryContext context) {
			uint alignment = context.Alignment;//to make it clear that the alignment is uint    
			using (MemoryStream stream = new MemoryStream()) {
				EndianBitConverter converter = null;
				if (context.Endianness == Endianness.BigEndian) {
					converter = new BigEndianBitConverter();
				} else {
					converter = new LittleEndianBitConverter();
				}
				EndianBinaryWriter writer = new EndianBinaryWriter(converter, stream);

				WriteBinaryPatchHeader(ref writer, ref context);
				WriteBinaryCommonObjects(ref writer, ref context);
				// The position of the four-entry offset table, kept so it can be rewritten at the
				// end.
				long parametersIndexPosition = writer.BaseStream.Position;
				uint index = 0;
				writer.Write(index);
				writer.Write(index);
				writer.Write(index);
				writer.Write(index);
				long parametersPosition = writer.BaseStream.Position;

				EnumParameter emitterShape = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Shape"));
				writer.Write(Convert.ToUInt32(emitterShape.Value));
				WriteBinaryParam("Size", ref m_rrdSize, ref writer, ref context);
				WriteBinaryParam("Rate", ref m_rrdRate, ref writer, ref context);
				WriteBinaryParam("Lifetime", ref m_rrdLifetime, ref writer, ref context);
				WriteBinaryParam("Particles Speed", ref m_rrdParticlesSpeed, ref writer, ref context);
				WriteBinaryParam("Emission Angle", ref m_rrdEmissionAngle, ref writer, ref context);
				WriteBinaryParam("Start", ref m_rrdStart, ref writer, ref context);
				WriteBinaryParam("Level", ref m_rrdLevel, ref writer, ref context);
				WriteBinaryParam("Fading", ref m_rrdFading, ref writer, ref context);

				EnumParameter pitchScale = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pitch Scale"));
				writer.Write(Convert.ToUInt32(pitchScale.Value));

				// Bit 0 is periodic, bit 1 movement modulation, bit 2 loop and bit 3 snap to
				// markers, all taken from the values read in Initialize.
				uint flags = 0u;
				if (m_bIsEmitterPeriodic) {
					flags += 1u << 0;
				}
				if (m_bMovementModulation) {
					flags += 1u << 1;
				}
				if (m_bLoop) {
					flags += 1u << 2;
				}
				if (m_bSnapToMarkers) {
					flags += 1u << 3;
				}
				writer.Write(flags);

				m_redFilterType.WriteBinary(ref writer, ref context);
				WriteBinaryParam("Filter Cutoff", ref m_rrdFilterCutoff, ref writer, ref context);
				WriteBinaryParam("Filter Resonance", ref m_rrdFilterResonance, ref writer, ref context);
				WriteBinaryParam("LFO Rate", ref m_rrdLfoRate, ref writer, ref context);
				WriteBinaryParam("LFO Amount", ref m_rrdLfoAmount, ref writer, ref context);
				WriteBinaryParam("LFO Delay", ref m_rrdLfoDelay, ref writer, ref context);
				WriteBinaryParam("LFO Attack", ref m_rrdLfoAttack, ref writer, ref context);

				WriteBinaryParam("Saturation", ref m_rrdSaturation, ref writer, ref context);
				WriteBinaryParam("Delay Time", ref m_rrdDelayTime, ref writer, ref context);
				WriteBinaryParam("Delay Feedback", ref m_rrdDelayFeedback, ref writer, ref context);
				WriteBinaryParam("Delay Dry/Wet Mix", ref m_rrdDelayDryWetMix, ref writer, ref context);
				WriteBinaryParam("Gain", ref m_rrdGain, ref writer, ref context);
				m_EQ5BandsLeft.WriteBinary(ref writer, ref context);

				// The modulation destinations come from the last Initialize, not from the
				// parameters' stored values.
				writer.Write((uint)m_posXDest);
				writer.Write((uint)m_posYDest);
				writer.Write((uint)m_pressureDest);

				uint parametersSize = (uint)(writer.BaseStream.Position - parametersPosition);
				parametersPosition = writer.BaseStream.Position;

				// check if at least one sample selected
				if(m_waves.Count == 0) {
					UpdateWaves();
				}
				// The sample list starts with its count and total weight, then one offset per
				// sample measured from the start of the list.
				writer.Write((uint)m_waves.Count); // number of samples
				writer.Write(m_totalWeights);      // total weights
				// The first record comes after the count, the total and the offset table: with 2
				// samples it is at 4 + 4 + 8 = 16.
				index = sizeof(uint) + sizeof(float) + (uint)m_waves.Count * sizeof(uint);

				// start of sample list
				for (int i = 0; i < m_waves.Count; i++) {
					writer.Write(index);  // offset of the sample and the associated values
					// Each record reserves one uint for the asset written by AddAsset, then a
					// float weight and a uint marker count, plus 4 bytes per marker. Marker counts
					// of 0 and 3 give offsets 16 and 28, and a next record would start at 52.
					index += sizeof(uint) + sizeof(float) + sizeof(uint);
					index += (uint)(m_markers[i].Length * sizeof(uint)); // number of markers * size of marker
				}
				// start of the "list"
				SampleListParameter samplesParameter = (SampleListParameter)Parameter_GetInfo(Parameter_GetIndex("Samples"));
				if (m_waves.Count != 0) {
					int sampleIndex = 0;
					// Records follow the Samples dictionary order and are matched to m_markers by
					// position, so samples that did not load are skipped for the two to line up.
					foreach (KeyValuePair<string, float> kv in samplesParameter.Samples) {
						if (!m_waveKeys.Contains(kv.Key)) {
							continue;
						}
						// name is the same list as the params
						AddAsset(kv.Key, ref writer, ref context);
						writer.Write(kv.Value);
						writer.Write((uint)m_markers[sampleIndex].Length);

						for(uint j = 0; j < m_markers[sampleIndex].Length; j++) {
							writer.Write(m_markers[sampleIndex][j]);
						}
						sampleIndex++;
					}
				}
				// ... end of sample list

				uint variationSize = (uint)(writer.BaseStream.Position - parametersPosition);

				// The sketch pad data is the third section, and its size is used for the last
				// offset.
				uint metaParametersSize = SketchPadUtils.WriteBinary(this, SketchPadMinY, SketchPadMaxY, "", ColorComponent.None, ref writer, ref context);

				long savedPosition = writer.BaseStream.Position;
				writer.BaseStream.Seek(parametersIndexPosition, SeekOrigin.Begin);
				// Offsets count from the start of the table, which itself takes 16 bytes. Section
				// sizes of 200 and 60 give offsets 16, 216, 276 and then 276 plus the sketch pad
				// size.
				index = (sizeof(uint) * 4);
				writer.Write(index);
				index += parametersSize;
				writer.Write(index);
				index += variationSize;
				writer.Write(index);
				index += metaParametersSize;
				writer.Write(index);
				// Returning to the end lets the assets follow all the sections.
				writer.BaseStream.Seek(savedPosition, SeekOrigin.Begin);

				WriteBinaryAssets(ref writer, ref context);

				writer.Close();
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Saves the general patch data, the random seed and the sketch pad data as XML, and
		/// returns false only if the writer cannot be created.
		/// </summary>
		public override bool Write(string path) {
			XmlTextWriter xmlWriter = null;
			if (!XmlUtils.CreatePatchXmlWriter(path, GetType().Name, new Version(1, 0, 0, 0), out xmlWriter)) {
				return false;
			}
			WriteGeneralPatchData(ref xmlWriter);
			xmlWriter.WriteStartElement("ModelSpecific");
			XmlUtils.WriteElement("RandomSeed", m_rndSeed.ToString());
			xmlWriter.WriteEndElement();
			XmlUtils.WriteSketchPadData(ref xmlWriter, this, m_bVariationEnabled, SketchPadMinY, SketchPadMaxY, Ink, false);
			XmlUtils.WriteEndPatchXmlFile(ref xmlWriter);
			return true;
		}

		/// <summary>
		/// Restores a patch from a stream or, when the stream is null, from the path. Any
		/// exception, including a missing seed node, makes it return false.
		/// </summary>
		public override bool Read(Stream stream, string path, LoadingSource source) {
			try {
				XmlDocument doc = new XmlDocument();
				// A null resolver stops the XML loader from fetching external entities or DTDs.
				doc.XmlResolver = null;
				if (stream != null) {
					doc.Load(stream);
				} else {
					doc.Load(path);
				}
				ReadGeneralPatchData(doc, path);
				XmlNode modelSpecificNode = doc.SelectSingleNode("//ModelSpecific");
				string randomSeed = modelSpecificNode.SelectSingleNode("//RandomSeed").Attributes[0].Value;
				m_rndSeed = Convert.ToInt32(randomSeed);
				ISketchPadData sketchPadData = this;
				XmlUtils.ReadSketchPadData(doc, ref sketchPadData, ref m_bVariationEnabled, source, false);
				// Loads for playback, as opposed to the GUI, also load the audio and pick an
				// emitter shape right away.
				if (source != Patch.LoadingSource.GUI) {
					if (m_waves.Count == 0) {
						UpdateWaves();
					}
					EmitterShape[] shapeChoices = { EmitterShape.Point, EmitterShape.Line_H, EmitterShape.Line_V, EmitterShape.Circle, EmitterShape.Square, EmitterShape.Disc, EmitterShape.Plane };
					m_emitterShape = shapeChoices[((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Shape"))).GetRandomValueIndex()];
				}
			} catch (Exception) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns every sample path in the list, including ones that failed to load.
		/// </summary>
		public override List<string> GetExternalAssetsPaths() {
			return ((SampleListParameter)Parameter_GetInfo(Parameter_GetIndex("Samples"))).Samples.Keys.ToList();
		}
		#endregion

		#region Randomness
		/// <summary>
		/// Extends the base random data with the filter type and its enabled choices, which
		/// GetBinaryObject writes.
		/// </summary>
		protected override void InitializeRandomData() {
			base.InitializeRandomData();
			EnumParameter filterType = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Filter Type"));
			m_redFilterType = new RandomEnumData((short)filterType.Value, filterType.RandomNameIndices);
		}
		#endregion

		#region ISketchPadData variables
		public Microsoft.Ink.Ink Ink { get; set; }
		public List<Stroke> Strokes { get; set; }
		public List<ParameterCurve> ParameterCurves { get; set; }
		public bool IsAmpModulatedByEnvelope { get; set; }
		public bool IsAmpModulatedByPressure { get; set; }
		public bool IsAmpModulatedByLFO { get; set; }
		public bool IsPanModulatedByX { get; set; }
		public float SketchPadMinY { get; set; }
		public float SketchPadMaxY { get; set; }
		public float SketchPadYRangeMax { get; set; }
		public float SketchPadYRangeMin { get; set; }
		uint m_strokeIndex;
		public uint SketchPadStrokeIndex { get { return m_strokeIndex; } set { m_strokeIndex = value; } }
		float m_spectrumIndex;
		public float SpectrumIndex { get { return m_spectrumIndex; } set { m_spectrumIndex = value; } }
		public float SpectrumIncrement { get; set; }
		public float PositionX { get; set; }
		public float PositionY { get; set; }
		public float Pressure { get; set; }
		public int ComboBoxIndex { get; set; }
		public SketchPadUserBackgroundImageData[] UserBackGroundImageData { get; set; }
		public int SelectedUserBackgroundIndex { get; set; }
		public Image StretchedUserBackgroundImage { get; set; }
		public Color StrokeColor { get; set; }
		public Size SketchPadSize { get; set; }
		public PointF SketchPadDPI { get; set; }
		public StrokeSources[] StrokeSources { get; set; }
		#endregion

		#region ISketchPadData methods
		/// <summary>
		/// Stores the latest stylus values, which Tick reads in place of curves while playing from
		/// the sketch pad.
		/// </summary>
		public void SetSketchPadParameterFromStylus(float posX, float posY, float pressure) {
			PositionX = posX;
			PositionY = posY;
			Pressure = pressure;
		}

		public void SetSketchPadParameterCurves(List<ParameterCurve> parameterCurves) {
			ParameterCurves = parameterCurves;
		}

		/// <summary>
		/// Fixes the vertical range at ±2400, matching the minimum and maximum set in the
		/// constructor.
		/// </summary>
		public void SetSketchPadYRange() {
			SketchPadYRangeMax = 2400;
			SketchPadYRangeMin = -2400;
		}
		#endregion
	}
}
