/*
 * Mono reverb: the input passes through tapped feedback delay lines, a lowpass and a highpass
 * biquad, then nine VerbFilter stages in series. Init builds all of these from the current
 * parameters, so property changes take effect only at the next Init, and Tick must not run before
 * it. The stereo Tick sends the wet signal straight to the left output and through a one-pole
 * allpass to the right. GetTrimPoints, GetDuration and GetIR run an impulse through a freshly
 * built copy, so the live instance's state is untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSynth.Export;

namespace GameSynth.DSP
{
	public class Reverb2 : IReverb
	{
		private float m_earlyReflection = 0.032f; // 初期反射
		public float EarlyReflection
		{
			get { return m_earlyReflection; }
			set { m_earlyReflection = value;  }
		}

		private float m_lowpass = 2000;
		public float LowpassFrequency
		{
			get { return m_lowpass; }
			// Clamped to 0–20000 Hz, so e.g. 25000 is stored as 20000.
			set { m_lowpass = MathUtils.Clamp(value, 0, 20000); }
		}

		private float m_highpass = 13000;
		public float HighpassFrequency
		{
			get { return m_highpass; }
			set { m_highpass = value; }
		}

		private float m_damp = 1f;
		private float m_roomSize = 1f;
		private float m_density = 0.5f;

		private List<VerbFilter> m_filters;
		public float Density
		{
			get { return m_density; }
			set { m_density = value; }
		}
		public float Damping {
			get { return m_damp; }
			set { m_damp = value; }
		}
		public float RoomSize { 
			get { return m_roomSize; }
			// The setter halves its value, so a copy writes back twice what RoomSize reads.
			set { m_roomSize = value / 2.0f; }
		}
		
		public float Dry {get; set;}
		public float Wet { get; set; }
		public float Width { get; set; }

		public float EarlyReflectionsInMs
		{
			get { return m_earlyReflection * 1000; }
		}

		TappedDelayLines m_tdl;
		Biquad m_lp;
		Biquad m_hp;
		OnePoleAllpass m_ap;

		#region 初期化
		public void Init(float sampleRate)
		{
			m_tdl = new TappedDelayLines();
			// Tap times are in seconds and offset by EarlyReflection; room size lengthens them,
			// and density moves the last two toward fixed shorter times.
			m_tdl.AddFeedback(m_earlyReflection + 0.0127f + 0.0050f * m_roomSize, 0.26f);
			m_tdl.AddFeedback(m_earlyReflection + Interpolation.Linear(0.0097f + 0.0030f * m_roomSize, 0.0061f, m_density), 0.11f);
			m_tdl.AddFeedback(m_earlyReflection + Interpolation.Linear(0.0181f + 0.0080f * m_roomSize, 0.0139f, m_density), 0.16f);
			m_tdl.Init(sampleRate);

			m_filters = new List<VerbFilter>();
			// Arguments are the delay in seconds, input gain a, feedback coefficient b and output
			// gain. Density shortens most delays, room size and damping set the coefficients, and
			// the last two delays grow with room size.
			m_filters.Add(new VerbFilter(Interpolation.Linear(0.0080f, 0.0006f, m_density), 4.0f, Interpolation.Linear(0.30f, 0.80f, m_roomSize), 0.9f + m_density * 0.3f));
			m_filters.Add(new VerbFilter(Interpolation.Linear(0.001432f, 0.0017f, m_density), 3.80f, Interpolation.Linear(0.50f, 0.70f, m_roomSize), 0.96f + m_density * 0.4f));
			m_filters.Add(new VerbFilter(Interpolation.Linear(0.002563f, 0.000532f, m_density), 1.24f, Interpolation.Linear(0.75f, 0.40f, m_damp), 0.86f + m_density * 0.6f));
			m_filters.Add(new VerbFilter(Interpolation.Linear(0.004588f, 0.000163f, m_density), 1.74f, Interpolation.Linear(0.565f, 0.30f, m_damp), 0.756f + m_density * 0.4f));
			m_filters.Add(new VerbFilter(Interpolation.Linear(0.008213f, 0.002588f, m_density), Interpolation.Linear(1.44f, 0.67f, m_damp), 0.8f, 1));
			m_filters.Add(new VerbFilter(Interpolation.Linear(0.0147f, 0.006213f, m_density), Interpolation.Linear(0.394f, 0.32f, m_damp), 0.7f, 1));
			m_filters.Add(new VerbFilter(Interpolation.Linear(0.0263f, 0.001213f, m_density), Interpolation.Linear(0.54f, 0.20f, m_damp), 0.8f, 1));
			m_filters.Add(new VerbFilter(Interpolation.Linear(0.0600f, 0.0700f, m_roomSize), Interpolation.Linear(0.64f, 0.40f, m_damp), 0.7f, 1));
			m_filters.Add(new VerbFilter(Interpolation.Linear(0.0853f, 0.10f, m_roomSize), Interpolation.Linear(0.44f, 0.30f, m_damp), 0.7f, 1));

			foreach (var f in m_filters)
			{
				f.Init(sampleRate);
			}

			// Cutoffs are normalized by the sample rate, e.g. 2000/48000 ≈ 0.0417.
			m_lp = new Biquad(Biquad.Type.Lowpass, m_lowpass / sampleRate, 0.70700001716613769531f, 0);
			m_hp = new Biquad(Biquad.Type.Highpass, m_highpass / sampleRate, 0.70700001716613769531f, 0);
			m_ap = new OnePoleAllpass { Coeff = 0.6f };
		}

		/// <summary>
		/// Doubling RoomSize restores the stored value after the copy's setter halves it, so the
		/// copy builds the same delays.
		/// </summary>
		public Reverb2 Clone()
		{
			var clone = new Reverb2
			{
				Damping = Damping,
				RoomSize = RoomSize * 2.0f,
				Density = Density,
				Dry = Dry,
				Wet = Wet,
				EarlyReflection = EarlyReflection,
				HighpassFrequency = HighpassFrequency,
				LowpassFrequency = LowpassFrequency
			};
			clone.Init(Globals.Settings.SampleRate);
			return clone;
		}
		#endregion
      
		public Dictionary<float, float> GetEarlyReflections(float rollOffDB = -60)
		{
			return m_tdl.GetImpulseResponse(rollOffDB);
		}

		public float MonoReverb(float x)
		{
			float output = m_tdl.Tick(x);
			output = m_lp.Process(output);
			output = m_hp.Process(output);

			for (int i = 0; i < m_filters.Count; ++i)
			{
				output = m_filters[i].Tick(output);
			}
            
			return output;
		}

		public float Tick(float x)
		{
			return (MonoReverb(x) * Wet + x * Dry);
		}

		public void Tick(float inputL, float inputR, out float outputL, out float outputR)
		{
			// Both channels share one reverb fed with their halved sum, e.g. inputs 0.4 and 0.2
			// feed 0.3.
			float wet = (MonoReverb(inputL + inputR) * 0.5f) * Wet;
			outputL = (wet + (inputL * Dry));
			outputR = m_ap.Tick(wet) + (inputR * Dry);
		}

		/// <summary>
		/// Returns the sample counts at which the impulse response's 4096-sample block peak first
		/// falls to 0.1, 0.01 and 0.001. Any threshold not reached by upperLimitInSecond is
		/// reported as maxSample, e.g. 144000 for 3 s at 48000 Hz. With Wet at 0 there is no tail,
		/// so all three are 0.
		/// </summary>
		public Tuple<int,int,int> GetTrimPoints(float sampleRate, float upperLimitInSecond)
		{
			if (Wet == 0) return new Tuple<int, int, int>(0,0,0);
			var clone = Clone();

			int m_milisTimeOut1 = -1;
			int m_milisTimeOut2 = -1;
			int m_milisTimeOut3 = -1;

			int maxSample = (int)(sampleRate * upperLimitInSecond + 0.5f);
			// The impulse is fed before counting starts, so sample begins at 1 and every reported
			// value has the form 1 + k × 4096.
			clone.Tick(1.0f);
			int sample = 1;
			float sum = -1.0f;

			do
			{
				sum = 0;
				for (int i = 0; i < 4096; ++i)
				{
					sum = Math.Max(sum, Math.Abs(clone.Tick(0)));
				}
				sample += 4096;

				if (m_milisTimeOut1 == -1 && sum <= 0.1f)
				{
					m_milisTimeOut1 = sample;
				}

				if (m_milisTimeOut2 == -1 && sum <= 0.01f)
				{
					m_milisTimeOut2 = sample;
				}

				if (m_milisTimeOut3 == -1 && sum <= 0.001f)
				{
					m_milisTimeOut3 = sample;
				}
			}
			while (sample < maxSample && (m_milisTimeOut1 == -1 || m_milisTimeOut2 == -1 || m_milisTimeOut3 == -1));

			if (m_milisTimeOut1 == -1)
			{
				m_milisTimeOut1 = maxSample;
			}

			if (m_milisTimeOut2 == -1)
			{
				m_milisTimeOut2 = maxSample;
			}

			if (m_milisTimeOut3 == -1)
			{
				m_milisTimeOut3 = maxSample;
			}

			return new Tuple<int,int,int>(m_milisTimeOut1, m_milisTimeOut2, m_milisTimeOut3);
		}

		public int GetDuration(float sampleRate, float upperLimitInSecond)
		{
			var clone = Clone();
			int maxSample = (int)(sampleRate * upperLimitInSecond + 0.5f);
			// Skips the first 2048 samples after the impulse, then checks the mean absolute level
			// of 64-sample blocks until it drops to 1e-6 or the limit is reached; the result is
			// capped at maxSample.
			clone.Tick(1.0f);
			for (int i = 0; i < 2048; ++i)
			{
				clone.Tick(0);
			}
			int sample = 2048;
			float sum = -1.0f;
			do
			{
				sum = 0;
				for (int i = 0; i < 64; ++i)
				{
					sum += Math.Abs(clone.Tick(0));
				}
				sum /= 64.0f;
				sample += 64;
			}
			while (sum > 0.000001f && sample < maxSample);
			return Math.Min(sample, maxSample);
		}

		/*リセットフィルターの入力レジスターを0にする@param*/
		public void Mute()
		{
			foreach (var f in m_filters)
			{
				f.Mute();
			}
		}
		
		public int CalculateTailLength()
		{
			return CalculateTailLength(Globals.Settings.SampleRate, 3.0f);
		}

		public int CalculateTailLength(float sampleRate, float upperlimit)
		{
			return GetDuration(sampleRate, upperlimit);
		}
		

		public void WriteBinary(ref GameSynth.Export.EndianBinaryWriter writer, ref BinaryContext context)
		{
			// This field order is the binary layout a reader must follow; m_roomSize is written as
			// stored, which is half of what was assigned to RoomSize.
			writer.Write(m_damp);
			writer.Write(m_density);
			writer.Write(m_earlyReflection);
			writer.Write(m_highpass);
			writer.Write(m_lowpass);
			writer.Write(m_roomSize);
			writer.Write(Dry);
			writer.Write(Wet);
			writer.AlignToWord(context.Alignment);
		}

		public List<float> GetIR(float dur, float sampleRate)
		{
			// Builds an unfiltered copy, with highpass 0 and lowpass at half the sample rate (the
			// setter limits it to 20000 Hz), and Dry and Wet at 1, so the first value includes the
			// direct impulse. Absolute values are returned for n = dur × sampleRate rounded, e.g.
			// 0.5 s at 48000 Hz gives 24000.
			var clone = new Reverb2
			{
				Damping = Damping,
				RoomSize = RoomSize * 2.0f,
				Density = Density,
				Dry = 1.0f,
				Wet = 1.0f,
				EarlyReflection = EarlyReflection,
				HighpassFrequency = 0,
				LowpassFrequency = sampleRate/2.0f
			};
			clone.Init(sampleRate);
			int n = (int)(dur*sampleRate + 0.5f);
			List<float> result = new List<float>(n);
			result.Add(Math.Abs(clone.Tick(1.0f)));
			for (int i = 1; i < n; ++i)
			{
				result.Add(Math.Abs(clone.Tick(0.0f)));
			}
			return result;
		}
	}
}
