/*
 * Generates click sounds as summed, delayed noise bursts. A GunActionsSequence holds GunAction
 * objects. Each Tick sums the actions whose start sample has been reached, removes finished ones
 * and advances a sample counter. SubtractiveSynthGunActions passes that sum through a
 * GunActionsFilters chain, which GunActionsWaveguide ends with a waveguide, and then through a
 * wavefolder. The actions shape noise with an envelope or an exponential decay and add
 * triangle-oscillator modulation; SlidingClickClack also sweeps a bandpass.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    internal class GunActionsData
	{
        public GunActionsFilters Filters;
	}

    internal abstract class GunActions
	{
		public abstract void Init(GunActionsData data, float sampleRate);
		public abstract bool IsDone{ get; }
        public abstract void Add(GunAction action);
        public abstract float Tick();
	}

    internal abstract class GunAction
    {
        public abstract bool ShouldTrigger(int time);
        public abstract bool IsDone { get; }
        public abstract float Tick();
    }

    internal class GunActionsSequence : GunActions
	{
        protected int m_time;
        protected bool m_isDone;
        protected List<GunAction> m_actions;

		public override bool IsDone
		{
			get { return m_isDone; }
		}

		public GunActionsSequence()
        {
			m_actions = new List<GunAction>();
        }

		/// <summary>
		/// Resets the time and the done flag but keeps the action list, which empties as actions
		/// finish.
		/// </summary>
		public override void Init(GunActionsData data, float sampleRate)
		{
			m_time = 0;
			m_isDone = false;
		}

		public override void Add(GunAction action)
		{
			m_actions.Add(action);
		}

		/// <summary>
		/// Iterates from the end so that RemoveAt(i) does not shift entries not yet visited. An
		/// action whose delay has not passed is neither ticked nor removed.
		/// </summary>
		public override float Tick()
		{
			// Done is set only on a tick that finds the list already empty, and that tick returns
			// 0. The tick that removes the last action still returns that action's sample.
			if ((m_isDone = (m_actions.Count == 0)))
			{
				return 0;
			}

			float val = 0;

			for (int i = m_actions.Count - 1; i > -1; i--)
			{
                GunAction action = m_actions[i];
				if (action.ShouldTrigger(m_time))
				{
					val += m_actions[i].Tick();

					if (action.IsDone)
					{
						m_actions.RemoveAt(i);
					}
				}
			}

			m_time++;

			return val;
		}

        /// <summary>
        /// Folds values outside [-1, 1] back into range along a triangle. For example, 1.5 becomes
        /// 0.5, then 1, then 0, then -1, while 2 becomes 1. Negative inputs mirror positive ones,
        /// so -1.5 gives 1.
        /// </summary>
        protected float Waveshape(float input)
		{
			float x = input;
			if (x > 1.0f)
			{
				// wrapping
				x -= (int)(x); // 0 - 1
				x *= 2.0f; // 0 - 2
				x -= 1.0f; // -1 - 1
				x = Math.Abs(x) * 2 - 1;
				return x;
			}
			else if (x < -1.0f)
			{
				x = -x;
				x -= (int)(x);
				x *= 2.0f;
				x -= 1.0f;
				x = Math.Abs(x) * -2 + 1;
				return x;
			}
			else
			{
				return input;
			}
		}


	}

    internal class SubtractiveSynthGunActions : GunActionsSequence
	{
		private GunActionsFilters m_filters;

		/// <summary>
		/// data.Filters is stored as given, and Tick calls it without a null check.
		/// </summary>
		public override void Init(GunActionsData data, float sampleRate)
		{
			base.Init(data, sampleRate);
			m_filters = data.Filters;
		}

		public override float Tick()
		{
			// Filtering comes first, so any gain in the chain can push samples past 1 and into the
			// fold.
			float x = m_filters.Tick(base.Tick());
			
            return Waveshape(x);
		}
	}

    internal class GunActionsFilters
	{
		private List<Biquad> m_filters;

		public GunActionsFilters()
		{
			m_filters = new List<Biquad>();
		}

		public void Add(Biquad filter)
		{
			m_filters.Add(filter);
		}

		public void Clear()
		{
			m_filters.Clear();
		}

		/// <summary>
		/// Runs the filters in insertion order, each on the previous output. An empty chain returns
		/// the input unchanged.
		/// </summary>
		public virtual float Tick(float input)
		{
			float output = input;
			foreach (var filter in m_filters)
			{
				output = filter.Process(output);
			}
			return output;
		}
	}

    internal class GunActionsWaveguide : GunActionsFilters
	{
		private Waveguide1D m_waveguide;

		public GunActionsWaveguide(Waveguide1D waveguide)
		{
			m_waveguide = waveguide;
		}

		public override float Tick(float input)
		{
			// The waveguide receives the output of the whole Biquad chain.
			return m_waveguide.Tick(base.Tick(input));
		}
	}

    internal class GunClickClackData
	{
        public Random Random;
        public AADDREnvelope Envelope;
        public float DecayTime;
        public float Amplitude;
        public float Frequency;
        public float FrequencyRange;
        public float LerpTime;
        public float AMFrequency;
        public float SampleRate;
        public float Delay;
	}

    internal class GunClickClack : GunAction
	{
		private bool m_isDone;
		protected AADDREnvelope m_ampEnv;
		private Random m_noise;
		private int m_delay;

		public override bool IsDone
		{
			get { return m_isDone; }
		}

		public override bool ShouldTrigger(int time)
		{
			return time >= m_delay;
		}

		public GunClickClack(GunClickClackData data)
		{
            // Convert.ToInt32 rounds halves to even, so a 2.5-sample delay becomes 2.
            m_delay = Convert.ToInt32(data.Delay * data.SampleRate);
            m_ampEnv = data.Envelope;
            m_noise = data.Random;
		}

		public override float Tick()
		{
			// The done flag is copied from the envelope before ticking it. Once done, the action
			// returns 0, and the sequence removes it.
			if ((m_isDone = m_ampEnv.IsDone))
            {
				return 0;
            }
            // The noise term lies in [-0.5, 0).
            return (((float)m_noise.NextDouble() * 0.5f) - 0.5f) * m_ampEnv.Tick();
		}
	}

    internal class TriModClickClack : GunClickClack
    {
		private TriOsc m_osc;

		public TriModClickClack(GunClickClackData data) : base(data)
        {
			m_osc = new TriOsc(data.SampleRate, data.Frequency);
        }

        public override float Tick()
		{
			// Scales the envelope-shaped noise by 1 plus the oscillator output.
			return base.Tick() * (1.0f + m_osc.Tick());
		}
    }

    internal class SlidingClickClack : GunClickClack
	{
        private Biquad m_filter;
        private float m_baseFreq;
        private float m_destFreq;
        private float m_lerpDur;
        private int m_timeStamp;
		private TriOsc m_osc;

        public SlidingClickClack(GunClickClackData data) : base(data)
		{
			float fs = data.SampleRate;
			m_baseFreq = data.Frequency / fs;
			m_destFreq = (data.Frequency + (data.FrequencyRange)) / fs;
            // Sweep length in samples. A value of 0 skips the sweep, leaving the filter at the
            // base frequency.
            m_lerpDur = Convert.ToInt32(fs * data.LerpTime);
            m_timeStamp = 0;
			
			m_filter = new Biquad(Biquad.Type.Bandpass, m_baseFreq, 1.0, 6.0);
			m_osc = new TriOsc(fs, data.AMFrequency);
		}

		public override float Tick()
		{
			// base.Tick updates IsDone, so the sequence drops this action as soon as the envelope
			// ends.
			float input = base.Tick();

            if (m_timeStamp < m_lerpDur)
			{
				// t rises from 0 toward 1 over m_lerpDur ticks. Squaring it makes the sweep start
				// slowly: halfway through, t*t is only 0.25.
				float t = ((float)m_timeStamp++ / m_lerpDur);
				float freq = Interpolation.Linear(m_baseFreq, m_destFreq, t * t);
                
				// Cutoff change coefficents.
				m_filter.Fc = freq;
			}

			// Bandpass process.
            return m_filter.Process(input * (m_osc.Tick() + 1f));
		}
	}

    internal class DecayClickClack : GunAction
	{
		private int m_delay;
		private bool m_isDone;
		private float m_amp;
		private ExpDecay m_decay;
		private TriOsc m_osc;
		private Random m_noise;

		public override bool IsDone
		{
			get { return m_isDone; }
		}

		public override bool ShouldTrigger(int time)
		{
			return time >= m_delay;
		}

		public DecayClickClack(GunClickClackData data)
		{
			float fs = data.SampleRate;
			m_amp = data.Amplitude;
			// Rounds with + 0.5 and a cast instead of Convert.ToInt32.
			m_delay = (int)(fs * data.Delay + 0.5f);
			m_decay = new ExpDecay((int)(fs * data.DecayTime + 0.5f), 0);
            m_osc = new TriOsc(fs, data.Frequency);
			m_noise = data.Random;
            m_isDone = false;
		}

		public override float Tick()
		{
			if ((m_isDone = m_decay.IsDone))
            {
				return 0;
            }
            
            float r = (((float)m_noise.NextDouble() * 0.5f) - 0.5f);
            float dm = m_amp * m_decay.Tick();
			// The output is r * dm * (1 + osc * dm). The modulation term scales with dm squared,
			// so it fades faster than the noise itself.
			float tm = m_osc.Tick() * dm + 1.0f;

			return r * tm * dm;
		}
	}
}
