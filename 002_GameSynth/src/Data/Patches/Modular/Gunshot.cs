/*
 * Generates polyphonic gunshot sounds for the modular patch. Each trigger builds a MuzzleBlast,
 * taking each value from its control plug (clamped) or from a randomized parameter, and starts a
 * GunsVoice that carries that blast. Initialize must run first: it reseeds the shared random
 * generator and converts the initial delay to samples. Process starts a voice when the trigger
 * reads exactly 1, and fires once on its own when the trigger plug is unconnected. It then writes
 * the voices' sample and a stopped flag to the patch, and every voice draws its noise from the one
 * module-wide Random.
 */
using GameSynth.DSP;
using System;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
	[Module(ModuleType.AudioGenerator)]
	class Gunshot : PolyphonicModule
	{
		static readonly Bitmap ICON = Resources.GSMI_GunShot;

		float m_trigger;
		bool m_bTriggered;
		/// <summary>
		/// Drawn once in Initialize and handed to every voice started until the next Initialize, so
		/// all voices between two Initialize calls share the same delay.
		/// </summary>
		uint m_initialDelayInSamples;

		const float MIN_EXPLOSIVE = 0.1f; //g
		const float MAX_EXPLOSIVE = 10f; //g
		const float MIN_RADIUS = 0.1f; //m
		const float MAX_RADIUS = 10f; //m
		/// <summary>
		/// Shared noise source passed to every voice. Initialize replaces it with a generator of
		/// fixed seed, so the noise sequence restarts identically after each Initialize.
		/// </summary>
		System.Random m_random = new System.Random(23897);

		class GunVoiceData
		{
			public float LastAmplitude { get; set; }
		}

		/// <summary>
		/// Stays silent for the initial delay, then feeds white noise through its MuzzleBlast;
		/// IsDone defers entirely to the blast.
		/// </summary>
		class GunsVoice : Voice
		{
			uint m_timeStamp;
			uint m_initialDelayInSamples;
			MuzzleBlast m_muzzleBlast;
			System.Random m_random;

			/// <summary>
			/// Must be called right after StartVoice. It resets the sample counter and initializes
			/// the blast, and Process and IsDone use m_muzzleBlast without a null check.
			/// </summary>
			public void UpdateParameters(MuzzleBlast muzzleBlast, System.Random random, uint initialDelayInSamples)
			{
				m_muzzleBlast = muzzleBlast;
				m_muzzleBlast.Initialize();
				m_random = random;
				m_timeStamp = 0;
				m_initialDelayInSamples = initialDelayInSamples;
			}

			public override void Init()
			{
				return;
			}

			public override void Terminate()
			{
				return;
			}

			public override Boolean IsDone()
			{
				return m_muzzleBlast.IsDone();
			}


			/// <summary>
			/// During the delay the counter advances and 0 is returned; once m_timeStamp reaches
			/// the delay it stops advancing. Example: a delay of 3 returns 0 on the first three
			/// calls and ticks the blast from the fourth, while a delay of 0 ticks at once.
			/// NextDouble lies in [0, 1), so the noise lies in [-1, 1).
			/// </summary>
			public override float Process()
			{
				if(m_timeStamp >= m_initialDelayInSamples)
				{
					return m_muzzleBlast.Tick((float)m_random.NextDouble() * 2f - 1f);
				}
				m_timeStamp++;
				return 0;
			}
		};

		public Gunshot()
			: base()
		{
			m_name = "Gunshot";
			m_bIsDurationModifier = true;
			m_size = DEFAULT_SIZE;
			m_size.Width += 15;
			m_bitmap = ICON;

			// Process reads these inputs by index 0 to 5 in this same order, trigger through tone.
			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(1f / 7f, 0)));
			m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(2f / 7f, 0)));
			m_inputDefs.Add("explosives", new ModulePlug("explosives", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(3f / 7f, 0)));
			m_inputDefs.Add("saturation", new ModulePlug("saturation", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(4f / 7f, 0)));
			m_inputDefs.Add("reverberation", new ModulePlug("reverberation", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(5f / 7f, 0)));
			m_inputDefs.Add("tone", new ModulePlug("tone", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(6f / 7f, 0)));

			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(1f / 3f, 1)));
			m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(2f / 3f, 1)));

			m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Explosives", new NumberParameter("Explosives", "explosives", "g", 2f, MIN_EXPLOSIVE, MAX_EXPLOSIVE, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Resonance", new NumberParameter("Resonance", "resonance", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Distance", new NumberParameter("Distance", "distance", "m", 500f, 0f, 1000f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Tone", new NumberParameter("Tone", "tone", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Saturation", new NumberParameter("Saturation", "saturation", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Reverberation", new NumberParameter("Reverberation", "reverberation", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Blast radius", new NumberParameter("Blast radius", "blast radius", "m", 1f, MIN_RADIUS, MAX_RADIUS, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			// Entered in milliseconds; Initialize converts it to samples.
			m_parameters.Add("Initial delay", new NumberParameter("Initial delay", "Initial delay", "ms", 0, 0, 1000, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

			CreateParameterNameList();
		}

		public override bool IsProcessing()
		{
			return m_isProcessing;
		}

		public override bool IsInfinite()
		{
			return false;
		}

		public override void Initialize()
		{
			m_bTriggered = false;
			m_isProcessing = false;
			m_random = new System.Random(3598);
			m_trigger = 0f;
			// Adding 0.5 before the uint cast rounds to the nearest sample: 250 ms at 48000 Hz
			// gives 12000.5, stored as 12000.
			m_initialDelayInSamples = (uint) (((NumberParameter)(m_parameters["Initial delay"])).GetRandomValue() * Globals.Settings.SampleRate * 0.001f + 0.5f);
		}

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			Module.InputPlugState state;
			// With nothing connected to trigger, the module fires once on its first call;
			// m_bTriggered keeps it from firing again until Initialize clears it.
			if (!GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state) && !m_bTriggered && state == InputPlugState.NotConnected)
			{
				m_trigger = 1.0f;
				m_bTriggered = true;
			}

			// A voice starts on every call where the trigger reads exactly 1; m_trigger is cleared
			// afterwards so the value must arrive again to fire again.
			if (m_trigger == 1.0f)
			{
				MuzzleBlast muzzleBlast = new MuzzleBlast();

				muzzleBlast.Amplitude = 0f;
				if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref muzzleBlast.Amplitude))
				{
					muzzleBlast.Amplitude = MathUtils.Clamp(muzzleBlast.Amplitude, 0f, 1f);
				}
				else
				{
					muzzleBlast.Amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
				}

				muzzleBlast.Frequency = 0f;
				// A connected explosives control maps 0..1 linearly onto 50..2000; for example 0.5
				// gives 1025.
				if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref muzzleBlast.Frequency))
				{
					muzzleBlast.Frequency = MathUtils.Clamp(muzzleBlast.Frequency, 0f, 1f) * 1950f + 50f;
				}
				else
				{
					// Without the plug, the Explosives parameter is normalized over its 0.1..10 g
					// range onto the same 50..2000 scale: the 2 g default gives (1.9 / 9.9) * 1950
					// + 50, about 424.
					muzzleBlast.Frequency = (((float)((NumberParameter)m_parameters["Explosives"]).GetRandomValue() - MIN_EXPLOSIVE) / (MAX_EXPLOSIVE - MIN_EXPLOSIVE) * 1950 + 50);
				}

				muzzleBlast.Saturation = 0f;
				if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref muzzleBlast.Saturation))
				{
					muzzleBlast.Saturation = MathUtils.Clamp(muzzleBlast.Saturation, 0f, 1f);
				}
				else
				{
					muzzleBlast.Saturation = ((NumberParameter)m_parameters["Saturation"]).GetRandomValue();
				}

				muzzleBlast.Reverberation = 0f;
				if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref muzzleBlast.Reverberation))
				{
					muzzleBlast.Reverberation = MathUtils.Clamp(muzzleBlast.Reverberation, 0f, 1f);
				}
				else
				{
					muzzleBlast.Reverberation = ((NumberParameter)m_parameters["Reverberation"]).GetRandomValue();
				}

				muzzleBlast.Tone = 0f;
				if (GetInputPlugValue(ref patch, 5, ref inputInstances, ref muzzleBlast.Tone))
				{
					muzzleBlast.Tone = MathUtils.Clamp(muzzleBlast.Tone, 0f, 1f);
				}
				else
				{
					muzzleBlast.Tone = ((NumberParameter)m_parameters["Tone"]).GetRandomValue();
				}

				// Distance, resonance and blast radius have no plugs and always come from the
				// parameters. The radius is normalized to 0..1, so the 1 m default gives about
				// 0.09.
				muzzleBlast.Distance = ((NumberParameter)m_parameters["Distance"]).GetRandomValue();
				muzzleBlast.Resonance = ((NumberParameter)m_parameters["Resonance"]).GetRandomValue();
				muzzleBlast.Blast = (((float)((NumberParameter)m_parameters["Blast radius"]).GetRandomValue() - MIN_RADIUS) / (MAX_RADIUS - MIN_RADIUS));

				// StartVoice can return null; the trigger is then still consumed below, and no
				// voice plays for it.
				GunsVoice v = StartVoice<GunsVoice>();
				if (v != null)
					v.UpdateParameters(muzzleBlast, m_random, m_initialDelayInSamples);

				m_trigger = 0f;
				m_bTriggered = true;
				m_isProcessing = true;
			}

			// With no voices playing, both outputs are zero and the module reports idle; the
			// stopped output is set to 1 only from the terminated flag below.
			if (NumberOfPlayingVoices == 0)
			{
				patch.InstanceOutputs[calculationIndex, 0] = 0f;
				patch.InstanceOutputs[calculationIndex, 1] = 0f;
				m_isProcessing = false;
				return;
			}

			Boolean bTerminated = false;
			// The base class produces this call's sample from the playing voices and sets
			// bTerminated, which becomes the stopped output.
			float value = Process(out bTerminated);
			patch.InstanceOutputs[calculationIndex, 0] = value;

			if (bTerminated)
			{
				patch.InstanceOutputs[calculationIndex, 1] = 1f;
			}
			else
			{
				patch.InstanceOutputs[calculationIndex, 1] = 0;
			}
		}

		public override void Terminate()
		{
			StopAllVoices();
		}
	}
}
