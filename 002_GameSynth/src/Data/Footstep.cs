/*
 * Builds and plays one footstep sound. Reinit turns an InitData description into a FootstepsVoice
 * through FootstepsBuilder, scales its level by body weight and a per-material amplitude, and sets
 * up a constant-power stereo panner. Callers then pull samples with Tick until IsFinished reports
 * the voice done, and DSPLifeTime gives the expected length in samples.
 */
using System;
using GameSynth.DSP;

namespace GameSynth.Data
{
	public class Footstep
	{
		/// <summary>
		/// Settings that Reinit copies field by field into FootstepsBuilder; BodyWeight is used
		/// twice, as the builder's mass and as a level factor.
		/// </summary>
		public class InitData
		{
			public FootstepsVoice.ProcessingMode ProcessingMode;
			public FootstepsVoice.Movement Movement;
			public float Speed;
			public float Scuff;
			public FootstepsVoice.Shoes ShoesType;
			public float ShoeSize;
			public float BodyWeight;
			public FootstepsVoice.Surfaces Material;
			public float Detune;
		}

		public uint DSPLifeTime;
		/// <summary>
		/// Reinit resets this to zero; nothing in this class advances it.
		/// </summary>
		public uint Ticks;
		public uint ID;
		public float Level;
		
		private FootstepsVoice m_voice;
		private StereoPanner m_panner;

		public float Pan 
		{
			get { return m_panner.Position; }
			set { m_panner.Position = value; }
		}

		public bool IsFinished()
    {
      // Also true when no voice exists yet, so such a footstep counts as finished.
      return m_voice == null || m_voice.IsDone;
    }

		public float Tick()
    {
      return m_voice.Tick() * Level;
    }

    public void Tick(ref float left, ref float right)
    {
      float mono = Tick();

      // The panner takes the mono sample and exposes the left channel at index 0 and the right
      // channel at index 1.
      m_panner.Tick(mono);
      left = m_panner[0];
      right = m_panner[1];
    }

			public Footstep(ref InitData init, float pan, float level, ref System.Random random)
			{
				Reinit(ref init, pan, level, ref random);
			}

			public void Reinit(ref InitData init, float pan, float level, ref System.Random random)
			{
				// A body weight of 65 is the unit level: level 1 with BodyWeight 130 gives 2
				// before the amplitude for material, movement and shoes multiplies in.
				Level = level * init.BodyWeight / 65.0f;
				Level *= FootstepsAmplitudes.GetAmplitude(init.Material,
															   init.Movement,
															   init.ShoesType);
				m_panner = new StereoConstantPowerPanner();
				m_panner.Position = pan;

				var sampleRate = Globals.Settings.SampleRate;

				FootstepsBuilder builder = new FootstepsBuilder();
				builder.Surfaces = init.Material;
				builder.PitchInCents = init.Detune;
				builder.Scuff = init.Scuff;
				builder.Shoes = init.ShoesType;
				builder.Speed = init.Speed;
				builder.FootSize = init.ShoeSize;
				builder.Mass = init.BodyWeight;
				builder.Movement = init.Movement;
				builder.Random = random;
				builder.SampleRate = sampleRate;
				m_voice = builder.Build();

				// Adding .5 before the cast rounds to the nearest sample, so 0.25 s at 44100 Hz
				// gives 11025.
				DSPLifeTime = (uint)(m_voice.GetDuration() * sampleRate + .5f);
				Ticks = 0;
			}
		};
}
