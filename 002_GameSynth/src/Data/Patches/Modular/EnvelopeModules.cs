/*
 * Defines five modular-patch modules that each produce control or trigger values, one sample per
 * Process call: a finite difference of an input, a four-row step sequencer, a gait generator, a
 * player for a drawn stroke, and a random walk. Every module follows the same lifecycle. The
 * constructor declares plugs and parameters. Initialize draws parameter values and resets state.
 * Process writes into patch.InstanceOutputs at the given calculation index, one column per output
 * plug in declaration order. Process relies on Initialize having run first, because pattern masks,
 * stroke packets and the walk are built there. Trigger-driven modules restart when the trigger
 * input reads exactly 1.0. With the trigger unplugged they start themselves once per Initialize,
 * using m_bTriggered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using GameSynth.DSP;


namespace GameSynth.Data.Patches.Modular
{
	// *************************************************************************
	// *** MODULE DERIVATIVES
	// *************************************************************************

	[ModuleAttribute(ModuleType.ControlGenerator)]
	public class Derivatives : Module
	{
		/// <summary>
		/// The member order matches the "Type" enum parameter's string list, so the drawn index can
		/// be cast straight to this enum in Initialize.
		/// </summary>
		public enum DerivativeType { Velocity, Acceleration }

		DerivativeType			m_type;
		/// <summary>
		/// Holds the input from the previous call; m_lastVelocity holds the previous first
		/// difference.
		/// </summary>
		float					m_lastPosition;
		float					m_lastVelocity;
		float					m_scaling;
		/// <summary>
		/// Counts calls since Initialize so the first two calls can take the warm-up branches.
		/// </summary>
		uint					m_index;

		public Derivatives()
		{
			m_name = "Derivatives";

			m_size = Module.DEFAULT_SIZE;
			m_size.Width += 30;

			m_bIsDurationModifier = false;

			m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));

			m_parameters.Add("Type",	    new EnumParameter("Type", "Type of derivative", "", 0, new string[] { "Velocity", "Acceleration" }));
			m_parameters.Add("Scaling",     new NumberParameter("Scaling", "Scaling", "", 1.0f, -100000.0f, 100000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

			m_bitmap = Properties.Resources.GSMI_Derivatives;

			CreateParameterNameList();
		}

		public override bool IsProcessing() { return m_isProcessing; }
		public override bool IsInfinite() { return false; }

		public override void Initialize()
		{
			// initialise parameters
			m_type = (DerivativeType)((EnumParameter)m_parameters["Type"]).GetRandomValueIndex();
			// Multiplies whichever difference is output; the range allows negative values.
			m_scaling = ((NumberParameter)m_parameters["Scaling"]).GetRandomValue();

			// Resetting the counter makes the next input be treated as the first sample, so no
			// difference is taken against a value left from an earlier run.
			m_index = 0;

			// initialize internal variables
			m_isProcessing = false;
		}

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			// Has no timeline of its own: it reports processing exactly while the parent on input
			// 0 does.
			m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

			float value = 0.0f;
			GetInputPlugValue(ref patch, 0, ref inputInstances, ref value);

			float velocity = 0.0f;
			float acceleration = 0.0f;

			// Warm-up: the first call only stores the position and outputs 0, and the second call
			// has a velocity but no earlier velocity to subtract. Example: inputs 0.2, 0.5, 0.6
			// give velocities 0, 0.3, 0.1 and accelerations 0, 0, -0.2.
			if (m_index == 0)
			{
				m_lastPosition = value;
			}
			else if (m_index == 1)
			{
				// first order derivative
				velocity = value - m_lastPosition;

				m_lastPosition = value;
				m_lastVelocity = velocity;
			}
			else
			{
				// second order derivative
				velocity = value - m_lastPosition;
				// Acceleration uses the same current-minus-previous order, applied to successive
				// velocities.
				acceleration = velocity - m_lastVelocity;

				m_lastPosition = value;
				m_lastVelocity = velocity;
			}
			m_index++;

			// Compares against 0, which is Velocity; every other type writes the acceleration.
			if (m_type == 0)
			{
				patch.InstanceOutputs[calculationIndex, 0] = velocity * m_scaling;
			}
			else
			{
				patch.InstanceOutputs[calculationIndex, 0] = acceleration * m_scaling;
			}
		}

		public override void Terminate() { }

	}

	// *************************************************************************
	// *** MODULE PATTERN
	// *************************************************************************

	[ModuleAttribute(ModuleType.EventGenerator)]
	public class Pattern : Module
	{
		/// <summary>
		/// Tempo and beat bounds define the parameter ranges and the linear mapping of the tempo
		/// and beats modulation inputs.
		/// </summary>
		const uint MIN_BPM = 50;
		const uint MAX_BPM = 250;
		const uint MIN_BEATS = 2;
		const uint MAX_BEATS = 16;
		const uint MIN_ROWS = 1;
		/// <summary>
		/// MAX_ROWS is both the number of pattern masks and the number of trigger outputs written
		/// each sample.
		/// </summary>
		const uint MAX_ROWS = 4;

		private static readonly Bitmap ICON = Properties.Resources.GSMI_Pattern;

		uint				m_tempo;
		uint				m_beats;
		uint				m_loops;
		/// <summary>
		/// Each row is a 16-bit mask whose most significant bit is beat 0.
		/// </summary>
		ushort[]			m_pattern = new ushort[MAX_ROWS];

		float				m_trigger = 1.0f;
		/// <summary>
		/// Samples left before the next step fires; a step fires when this is 0.
		/// </summary>
		uint				m_samplesToNextBeat;
		uint				m_currentBeat;
		uint				m_currentLoop;
		/// <summary>
		/// Set once playback starts, so the unplugged-trigger auto-start happens only once per
		/// Initialize.
		/// </summary>
		bool				m_bTriggered;
		bool				m_bIsFinished;

		public Pattern()
		{
			m_name = "Pattern";
			m_size = Module.DEFAULT_SIZE;

			// default
			m_bIsDurationModifier = true;
			m_bitmap = ICON;

			// inputs
			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f)));
			m_inputDefs.Add("tempo", new ModulePlug("tempo", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
			m_inputDefs.Add("beats", new ModulePlug("beats", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0.0f)));

			// parameters
			m_parameters.Add("Tempo", new NumberParameter("Tempo", "Beats per minute", "BPM", 120.0f, MIN_BPM, MAX_BPM, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Beats", new NumberParameter("Beats", "Beats of the pattern being played", "", 8.0f, MIN_BEATS, MAX_BEATS, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Loops", new NumberParameter("Loops", "Number of loops of the pattern", "", 1.0f, 1.0f, 10.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Pattern", new PatternParameter("Pattern", "The pattern to play", new ushort[] { 0, 0, 0, 0 }));

			// outputs
			m_outputDefs.Add("trigger1", new ModulePlug("trigger1", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.2f, 1.0f)));
			m_outputDefs.Add("trigger2", new ModulePlug("trigger2", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.4f, 1.0f)));
			m_outputDefs.Add("trigger3", new ModulePlug("trigger3", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.6f, 1.0f)));
			m_outputDefs.Add("trigger4", new ModulePlug("trigger4", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.8f, 1.0f)));

			CreateParameterNameList();

			m_isProcessing = false;
		}

		public override bool IsProcessing() { return m_isProcessing; }
		public override bool IsInfinite() { return false; }

		public override void Initialize()
		{
			// initialise paramters
			m_tempo = (uint)(((NumberParameter)m_parameters["Tempo"]).GetRandomValue() + 0.5f);
			m_beats = (uint)(((NumberParameter)m_parameters["Beats"]).GetRandomValue() + 0.5f);
			m_loops = (uint)(((NumberParameter)m_parameters["Loops"]).GetRandomValue() + 0.5f);

			m_pattern = (ushort[])((PatternParameter)m_parameters["Pattern"]).Value;

			// initialize internal variables
			m_samplesToNextBeat = 0;
			m_currentBeat = 0;
			m_currentLoop = 0;

			m_trigger = 0.0f;

			m_isProcessing = false;
			m_bIsFinished = false;
			m_bTriggered = false;
		}

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			InputPlugState inputPlugState = InputPlugState.NotConnected;

			// A trigger value of exactly 1.0 restarts playback from beat 0 of loop 0, even in the
			// middle of a pattern.
			if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out inputPlugState))
			{
				// we need to trigger
				if (m_trigger == 1.0f)
				{
					m_samplesToNextBeat = 0;
					m_currentBeat = 0;
					m_currentLoop = 0;

					m_isProcessing = true;
					m_bIsFinished = false;
					m_bTriggered = true;
				}
			}
			else if (inputPlugState == InputPlugState.NotConnected && !m_bTriggered)
			{
				// With nothing plugged into the trigger, playback begins on the first Process
				// after Initialize and does not restart after it finishes, because m_bTriggered
				// stays true.
				m_trigger = 1.0f;
				m_bTriggered = true;

				m_isProcessing = true;
				m_bIsFinished = false;
			}

			if (m_isProcessing && !m_bIsFinished)
			{
				// if we need to spit out another gate
				if (m_samplesToNextBeat == 0)
				{
					// see where we are
					if (m_currentLoop == m_loops)
					{
						m_trigger = 0.0f;
						m_isProcessing = false;
						m_bIsFinished = true;
						return;
					}

					// output each gate
					for (ushort row = 0; row < MAX_ROWS; row++)
					{
						// Selects the bit for the current beat: beat 0 uses 1 << 15, beat 3 uses 1
						// << 12.
						ushort mask = (ushort)(1 << (15 - (int)m_currentBeat));

						// A row outputs 1.0 only on the sample where its step fires, so each gate
						// is a single-sample pulse.
						patch.InstanceOutputs[calculationIndex, row] = (m_pattern[row] & mask) == 0 ? 0 : 1.0f;
					}

					// update our parameters if needed
					float tempo = m_tempo;
					// Modulation inputs are read only at step boundaries, so tempo and beat
					// changes take effect from the next step.
					bool bTempoChanged = GetInputPlugValue(ref patch, 1, ref inputInstances, ref tempo);
					if (bTempoChanged)
					{
						m_tempo = (uint)AudioUtils.InnerValueToDisplayValue(tempo, NumberParameter.Scale.Linear, MIN_BPM, MAX_BPM);
					}

					float beats = m_beats;
					bool bBeatsChanged = GetInputPlugValue(ref patch, 2, ref inputInstances, ref beats);
					if (bBeatsChanged)
					{
						m_beats = (uint)AudioUtils.InnerValueToDisplayValue(beats, NumberParameter.Scale.Linear, MIN_BEATS, MAX_BEATS);
					}

					// see where we are now
					m_samplesToNextBeat = (uint)((60.0f / (float)m_tempo) * ((float)Globals.Settings.SampleRate));
					m_samplesToNextBeat /= 4;

					// After the last beat the beat index wraps to 0 and the loop count advances.
					// With 8 beats and 2 loops, 16 steps fire before the loop check ends playback.
					m_currentBeat++;
					if (m_currentBeat == m_beats)
					{
						m_currentBeat = 0;
						m_currentLoop++;
					}
				}
				else
				{
					// Between steps the counter runs down and every row is held at 0.
					m_samplesToNextBeat--;

					// output nothing
					for (ushort row = 0; row < MAX_ROWS; row++)
					{
						patch.InstanceOutputs[calculationIndex, row] = 0.0f;
					}
				}
			}
			else
			{
				// output nothing
				for (ushort row = 0; row < MAX_ROWS; row++)
				{
					patch.InstanceOutputs[calculationIndex, row] = 0.0f;
				}
			}
		}

		public override void Terminate() { }
	}

	// *************************************************************************
	// *** MODULE GAIT
	// *************************************************************************

	[ModuleAttribute(ModuleType.EventGenerator)]
	public class Gait : Module
	{
		private static readonly Bitmap ICON = Properties.Resources.GSMI_Gait;

		/// <summary>
		/// Cached parameter values: stance in seconds (converted from ms), swing in seconds, and
		/// variation as a 0–1 fraction.
		/// </summary>
		int					m_pairs;
		float				m_stance;
		float				m_swing;
		float				m_variation;

		float				m_trigger = 1.0f;
		/// <summary>
		/// A value of 0 means no end, which IsInfinite reports.
		/// </summary>
		uint				m_durationInSamples;
		uint				m_timeStamp;
		bool				m_bTriggered;
		bool				m_bIsFinished;

		/// <summary>
		/// Does the actual gait synthesis; this module only feeds it parameters and counts samples.
		/// </summary>
		GaitGenerator		m_gait = new GaitGenerator();
		Random				m_random;

		public Gait()
		{
			m_name = "Gait";
			m_size = Module.DEFAULT_SIZE;

			// default
			m_bIsDurationModifier = true;
			m_bitmap = ICON;

			// inputs
			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f)));
			m_inputDefs.Add("stance", new ModulePlug("stance", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
			m_inputDefs.Add("swing", new ModulePlug("swing", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0.0f)));

			// parameters
			m_parameters.Add("Pairs of legs", new NumberParameter("Pairs of legs", "Pairs of legs", "", 2.0f, 1.0f, 10.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.None));
			m_parameters.Add("Stance duration", new NumberParameter("Stance duration", "Stance duration", "ms", 200.0f, 0.01f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));
			m_parameters.Add("Swing duration", new NumberParameter("Swing duration", "Swing duration", "s", 2.0f, 0.01f, 6.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));
			m_parameters.Add("Variation", new NumberParameter("Variation", "variation", "%", 50.0f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

			// common parameters
			m_parameters.Add("Duration", new NumberParameter("Duration", "duration", "s", 0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

			// outputs
			m_outputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(1.0f / 3, 1.0f)));
			m_outputDefs.Add("value", new ModulePlug("value", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(2.0f / 3, 1.0f)));

			CreateParameterNameList();

			m_isProcessing = false;
		}

		public override bool IsProcessing() { return m_isProcessing; }
		public override bool IsInfinite() { return (m_durationInSamples == 0); }

		public override void Initialize()
		{
			// initialise random generator
			m_random = new Random(41408);

			// initialise paramters
			m_pairs = (int)((NumberParameter)m_parameters["Pairs of legs"]).GetRandomValue();

			// Milliseconds to seconds, for example 200 ms becomes 0.2.
			m_stance = (float)((NumberParameter)m_parameters["Stance duration"]).GetRandomValue() * 0.001f;
			m_swing = ((NumberParameter)m_parameters["Swing duration"]).GetRandomValue();
			// Percent to fraction, for example 50 becomes 0.5.
			m_variation = (float)((NumberParameter)m_parameters["Variation"]).GetRandomValue() * 0.01f;

			// common parameters
			float durationInSeconds = (float)((NumberParameter)m_parameters["Duration"]).GetRandomValue();

			float sampleRate = Globals.Settings.SampleRate;
			// Rounds to the nearest sample, for example 2.5 s at 44100 Hz gives 110250. A Duration
			// of 0 s gives 0, the infinite case.
			m_durationInSamples = (uint)(durationInSeconds * sampleRate + 0.5f);
			m_timeStamp = 0;

			// initialize internal variables
			m_trigger = 0.0f;

			// Processing is switched on here, so Process ticks the gait even before any trigger
			// arrives; a trigger only rewinds the time stamp and clears the finished flag.
			m_isProcessing = true;
			m_bIsFinished = false;
			m_bTriggered = false;

			// The parameters are pushed before m_gait.Initialize so the generator starts from
			// these values.
			m_gait.Pair = m_pairs;
			m_gait.StanceDuration = m_stance;
			m_gait.SwingDuration = m_swing;
			m_gait.Variation = m_variation;
			m_gait.Initialize();
		}

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			InputPlugState inputPlugState = InputPlugState.NotConnected;

			if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out inputPlugState))
			{
				// we need to trigger
				if (m_trigger == 1.0f)
				{
					m_timeStamp = 0;

					m_isProcessing = true;
					m_bIsFinished = false;
					m_bTriggered = true;
				}
			}
			else if (inputPlugState == InputPlugState.NotConnected && !m_bTriggered)
			{
				m_trigger = 1.0f;
				m_bTriggered = true;
				m_timeStamp = 0;
			}

			if (m_isProcessing && !m_bIsFinished)
			{
				// apply modulations
				bool bModulationStance = GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_stance);
				if (bModulationStance)
				{
					m_stance = AudioUtils.InnerValueToDisplayValue(m_stance, NumberParameter.Scale.Linear, 0.01f, 1000.0f) * 0.001f;
				}

				bool bModulationSwing = GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_swing);
				if (bModulationSwing)
				{
					// Swing modulation is mapped linearly into 0.01–6 s.
					m_swing = AudioUtils.InnerValueToDisplayValue(m_swing, NumberParameter.Scale.Linear, 0.01f, 6.0f);
				}
				// Pushed every sample so modulation takes effect at once; variation has no input
				// and is simply re-sent.
				m_gait.StanceDuration = m_stance;
				m_gait.SwingDuration = m_swing;
				m_gait.Variation = m_variation;

				// see if we are finished
				if ((m_durationInSamples != 0) && (m_timeStamp == m_durationInSamples))
				{
					m_trigger = 0.0f;

					m_isProcessing = false;
					m_bIsFinished = true;
				}

				// calculate output value
				float value = m_gait.Tick();

				// Column 0 feeds the "trigger" plug with the Tick result and column 1 feeds the
				// "value" plug with the generator's amplitude.
				patch.InstanceOutputs[calculationIndex, 0] = value;
				patch.InstanceOutputs[calculationIndex, 1] = m_gait.Amplitude;
				m_timeStamp++;
			}
			else
			{
				// Only the trigger column is zeroed when idle; column 1 is not written here.
				patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
			}
		}

		public override void Terminate() { }
	}







	// *************************************************************************
	// *************************************************************************
	// MODULE SKETCH PAD =======================================================
	// *************************************************************************
	// *************************************************************************

	[ModuleAttribute(ModuleType.ControlGenerator)]
	class SketchPad : Module
	{
		float					m_duration;
		/// <summary>
		/// Stroke points with Time converted to samples; consecutive points with the same original
		/// time are dropped.
		/// </summary>
		List<SketchPadModuleParameter.StrokePacket>		m_packets;

		bool					m_bKeepDuration = true;
		bool					m_bTriggered;
		float					m_trigger;

		uint					m_index;
		/// <summary>
		/// Index of the packet that starts the current segment; m_indexInSegment counts samples
		/// into it and m_segmentDuration is its length in samples.
		/// </summary>
		int						m_currentSegment;
		int						m_indexInSegment;
		int						m_segmentDuration;
		/// <summary>
		/// Sample time of the last packet; 0 when there is no playable stroke.
		/// </summary>
		uint					m_durationInSamples;

		bool					m_bFinished = true;

		public SketchPad()
		{
			m_isProcessing = false;

			m_name = "Sketch Pad";
			m_bitmap = Properties.Resources.GSMI_SketchPad;
			m_size = Module.DEFAULT_SIZE;
			m_size.Width += 30;

			// control generator
			m_bIsDurationModifier = true;

			// input
			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f)));

			// output
			m_outputDefs.Add("X", new ModulePlug("X", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.2f, 1.0f)));
			m_outputDefs.Add("Y", new ModulePlug("Y", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.4f, 1.0f)));
			m_outputDefs.Add("pressure", new ModulePlug("pressure", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.6f, 1.0f)));
			m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.8f, 1.0f)));

			// params
			m_parameters.Add("Stroke", new SketchPadModuleParameter("Stroke", "Stroke", new Microsoft.Ink.Ink(), null));
			m_parameters.Add("Keep original duration", new BooleanParameter("Keep original duration", "Keep Original Duration", true));
			m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 1.0f, 0.01f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));

			CreateParameterNameList();
		}

		public override bool IsProcessing() { return m_isProcessing; }
		public override bool IsInfinite() { return false; }

		public override void Initialize()
		{
			// parameters
			m_bKeepDuration = (bool)m_parameters["Keep original duration"].Value;
			m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
			SketchPadModuleParameter.StrokePacket[] packets = ((SketchPadModuleParameter)m_parameters["Stroke"]).Stroke;

			// preprocess packets
			float fScale = 1.0f;
			if (!m_bKeepDuration && packets.Length != 0)
			{
				// Stroke times are in milliseconds, so this stretches the stroke to end at
				// Duration seconds. Example: last packet at 500 ms with Duration 2 s gives 2 / 0.5
				// = 4.
				fScale = m_duration / (packets.Last().Time * 0.001f);
			}

			m_packets = new List<SketchPadModuleParameter.StrokePacket>();
			int prevPacketTime = -1;
			foreach (SketchPadModuleParameter.StrokePacket packet in packets)
			{
				// Only compares with the last kept time, so only runs of equal consecutive times
				// collapse into one packet.
				if (packet.Time != prevPacketTime)
				{
					SketchPadModuleParameter.StrokePacket newPacket = packet;

					// Milliseconds to samples: 250 ms with scale 1 at 48000 Hz gives 250 × 48000 /
					// 1000 = 12000.
					newPacket.Time = (int)((float)(packet.Time * fScale * Globals.Settings.SampleRate) / 1000.0f);

					m_packets.Add(newPacket);
					prevPacketTime = packet.Time;
				}
			}

			// internal variables
			m_index = 0;
			m_bTriggered = false;
			m_isProcessing = false;

			// Fewer than two packets cannot form a segment, so the module stays finished and
			// silent, and the zero length also blocks the auto-start in Process.
			if (m_packets.Count < 2)
			{
				m_durationInSamples = 0;
				
				m_segmentDuration = 0;
				m_bFinished = true;
			}
			else
			{
				m_durationInSamples = (uint)m_packets.Last().Time;

				// The first segment runs from packet 0 to packet 1; later lengths are computed as
				// each segment ends.
				m_segmentDuration = m_packets[1].Time - m_packets[0].Time;
				m_bFinished = false;
			}
			m_currentSegment = 0;
			m_indexInSegment = 0;
			
		}

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			InputPlugState inputPlugState = InputPlugState.NotConnected;
			// The return value is not used; m_trigger is tested directly below.
			GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out inputPlugState);
			// if there's no connection to the trigger, we just howl
			if (inputPlugState == InputPlugState.NotConnected && !m_bTriggered && m_durationInSamples != 0)
			{
				// Auto-start happens once when the trigger is unplugged and a stroke exists,
				// without rebuilding the packets.
				m_bTriggered = true;
				m_index = 0;
				m_bFinished = false;
				m_isProcessing = true;
			}

			// if we got our trigger
			if (m_trigger == 1.0f)
			{
				// Initialize rebuilds the packets from the current parameters and sets m_bFinished
				// by packet count, so a trigger with an empty stroke still ends up silent.
				Initialize();

				m_bTriggered = true;
				m_isProcessing = true;

				// Cleared so the restart only repeats if the input read sets it to 1.0 again.
				m_trigger = 0.0f;
			}

			// While idle or finished, all four outputs are written as 0 and processing is reported
			// as stopped.
			if (!m_bTriggered || m_bFinished)
			{
				patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
				patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
				patch.InstanceOutputs[calculationIndex, 2] = 0.0f;
				patch.InstanceOutputs[calculationIndex, 3] = 0.0f;

				m_isProcessing = false;
				return;
			}

			// Fraction through the current segment, from 0 up to just under 1. Example: sample 3
			// of a 12-sample segment gives 0.25, used to interpolate position and pressure
			// linearly between the two packets.
			float fIndexerInSegment = (float)m_indexInSegment / (float)m_segmentDuration;

			PointF currentPosition = m_packets[m_currentSegment      ].NormalizedPosition;
			PointF nextPosition    = m_packets[m_currentSegment + 1  ].NormalizedPosition;
			float XPosition        = currentPosition.X + (nextPosition.X - currentPosition.X) * fIndexerInSegment;
			float YPosition        = currentPosition.Y + (nextPosition.Y - currentPosition.Y) * fIndexerInSegment;

			float currentPressure  = m_packets[m_currentSegment      ].Pressure;
			float nextPressure     = m_packets[m_currentSegment + 1  ].Pressure;
			float pressure         = currentPressure + (nextPressure - currentPressure) * fIndexerInSegment;
			// don't allow millions of 0s
			if (pressure <= 0)
			{
				pressure = 0;
			}

			patch.InstanceOutputs[calculationIndex, 0] = MathUtils.Clamp(XPosition, 0.0f, 1.0f);
			// Y is inverted, 1 − Y, before clamping to 0–1.
			patch.InstanceOutputs[calculationIndex, 1] = MathUtils.Clamp(1.0f - YPosition, 0.0f, 1.0f);
			patch.InstanceOutputs[calculationIndex, 2] = pressure;

			m_indexInSegment++;
			if (m_indexInSegment == m_segmentDuration)
			{
				m_indexInSegment = 0;
				m_currentSegment++;
				// A following packet exists, so the next segment's length is taken from the two
				// packet times.
				if (m_currentSegment != m_packets.Count - 1)
				{
					m_segmentDuration = m_packets[m_currentSegment + 1].Time - m_packets[m_currentSegment].Time;
				}
				else
				{
					// last packet, we finish at the next loop
					m_index = m_durationInSamples; // finish at next
				}
			}

			if (m_durationInSamples != 0 && m_index == m_durationInSamples)
			{
				m_bFinished = true;
				// The stopped output is 1.0 for one sample only; every other playing sample writes
				// 0.
				patch.InstanceOutputs[calculationIndex, 3] = 1.0f;
			}
			else
			{
				patch.InstanceOutputs[calculationIndex, 3] = 0.0f;
			}
			m_index++;

		}
	
		public override void Terminate() { }
	}

	// *************************************************************************
	// *************************************************************************
	// MODULE EVOLVER ==========================================================
	// *************************************************************************
	// * Drunken walk module that can evolve from 0 to 1 probabilistically
	// *************************************************************************
	// *************************************************************************

	[ModuleAttribute(ModuleType.ControlGenerator)]
	class Evolver : Module
	{
		/// <summary>
		/// Random-walk generator, rebuilt on every Initialize from freshly drawn parameters.
		/// </summary>
		DrunkenWalk			m_walk;

		float				m_duration;

		bool				m_bTriggered;
		float				m_trigger;

		uint				m_index;
		uint				m_durationInSamples;

		bool				m_bFinished = true;

		public Evolver()
		{
			// info
			m_name = "Evolver";
			m_bitmap = Properties.Resources.GSMI_Evolver;
			m_size = Module.DEFAULT_SIZE;

			// control generator
			m_bIsDurationModifier = true;

			// ports
			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f)));
			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
			m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

			// params
			m_parameters.Add("Start", new NumberParameter("Start", "Starting value", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp01Center, Parameter.NoFlags));
			m_parameters.Add("Min Step", new NumberParameter("Min Step", "Minimum change allowed", "", 0.1f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp01Center, Parameter.NoFlags));
			m_parameters.Add("Max Step", new NumberParameter("Max Step", "Maximum change allowed", "", 0.1f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp01Center, Parameter.NoFlags));
			m_parameters.Add("Period", new NumberParameter("Period", "Period of change", "ms", 100.0f, 1.0f, 10000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.NoFlags));
			m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

			CreateParameterNameList();
		}

		public override bool IsProcessing() { return m_isProcessing; }
		public override bool IsInfinite() { return (m_durationInSamples == 0); }

		public override void Initialize()
		{
			// parameters
			float startingValue = (float)((NumberParameter)m_parameters["Start"]).GetRandomValue();
			float period = (float)((NumberParameter)m_parameters["Period"]).GetRandomValue();
			float minStep = (float)((NumberParameter)m_parameters["Min Step"]).GetRandomValue();
			float maxStep = (float)((NumberParameter)m_parameters["Max Step"]).GetRandomValue();
			MathUtils.SwapIfNeeded(ref minStep, ref maxStep);

			m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();

			// create our generator
			m_walk = new DrunkenWalk(startingValue, minStep, maxStep, period, DrunkenWalk.Interpolation.Linear, true);

			// internal variables
			m_index = 0;
			// Truncated rather than rounded, for example 1.5 s at 48000 Hz gives 72000. A Duration
			// of 0 s means the walk never stops.
			m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

			m_bTriggered = false;
			m_bFinished = false;
			m_isProcessing = false;

		}

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			InputPlugState state = InputPlugState.NotConnected;

			// if there's no connection to the trigger, we just trigger on each Init

			if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
			{
				// if we got our trigger
				if (m_trigger == 1.0f)
				{
					// re-generate everything
					Initialize();

					m_bTriggered = true;
					m_isProcessing = true;
					m_bFinished = false;

					m_trigger = 0.0f;
				}
			}
			else if (state == InputPlugState.NotConnected && !m_bTriggered)
			{
				// Unplugged auto-start fires once and keeps the walk built by the last Initialize.
				m_bTriggered = true;
				m_index = 0;
				m_bFinished = false;
				m_isProcessing = true;
			}

			// Idle or finished: both outputs are written as 0 and processing is reported as
			// stopped.
			if (!m_bTriggered || m_bFinished)
			{
				patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
				patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

				m_isProcessing = false;
				return;
			}

			float value = m_walk.Tick();
			patch.InstanceOutputs[calculationIndex, 0] = value;

			// With a finite duration, the stopped output pulses 1.0 on the call where the sample
			// counter reaches it, and later calls stay silent.
			if (m_durationInSamples != 0 && m_index == m_durationInSamples)
			{
				m_bFinished = true;
				patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
			}
			else
			{
				patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
			}
			m_index++;
		}

		public override void Terminate()
		{
			// Drops the walk, so Initialize must run again before the next Process.
			m_walk = null;
		}
	}

}
