/*
 * Shapes an external noise sample, one per tick, into a gunshot-like sound. A blast envelope
 * drives the noise through a bandpass and a lowpass and scales the result. Early reflections and a
 * lowpassed noise tail pass through two one-pole allpasses, and a cubic saturator shapes the sum.
 * Initialize reads the public fields to set the filters, stretch the three envelopes and derive
 * the length in samples, so it must run after the fields are set and before Tick. Distance, Blast
 * and Reverberation also steer the per-tick gains.
 */
using System;

namespace GameSynth.DSP {
	class MuzzleBlast {
		/// <summary>
		/// Static tables shared by every instance, each handed to one LinearEnvelope below.
		/// </summary>
		static readonly float[] reverbTailData = new float[]
		{
			0f, 0f, 0.04490323f, 1.973479f, 0.203871f, 0.21392f,
			0.5580645f, 0.00130486f, 0.654161f, 0.00012f, 1f, 7.07e-05f,
		};

		static readonly float[] blastData = new float[]
		{
			0f, 0f, 0.01419355f, 0.0486618f, 0.01419357f, 1f,
			0.0516129f, 0.5158151f, 0.07870968f, 0.2116788f, 0.1329032f, 0.05352795f,
			0.2090323f, 0.009732366f, 0.3845161f, 0f, 0.5148387f, 0.004866183f,
			0.5290322f, 0.05839413f, 0.5935484f, 0.03649634f, 0.6632258f, 0.004866183f,
			1f, 0f,
		};

		readonly static float[] earlyReflectionsData = new float[]
		{
			0f, 0.00366f, 0.011643f, 0.330795f, 0.012937f, 0.557216f, 0.013583f, 0.623807f, 0.01423f, 0.629823f, 0.016818f, 0.483872f, 0.018111f, 0.493798f, 0.019405f, 0.432134f, 0.020678f, 0.283065f, 0.020699f, 0.33175f, 0.021992f, 0.243546f, 0.023286f, 0.257102f, 0.025873f, 0.397258f, 0.031048f, 0.486809f, 0.034929f, 0.468835f, 0.037516f, 0.364683f, 0.040103f, 0.346907f, 0.042691f, 0.373649f, 0.045278f, 0.444171f, 0.046572f, 0.405105f, 0.049159f, 0.24772f, 0.050453f, 0.271436f, 0.05304f, 0.44427f, 0.060802f, 0.252678f, 0.065977f, 0.199288f, 0.06727f, 0.207068f, 0.068564f, 0.27926f, 0.069858f, 0.408451f, 0.071151f, 0.467918f, 0.073739f, 0.257892f, 0.075032f, 0.222435f, 0.07762f, 0.296996f, 0.082774f, 0.243417f, 0.082794f, 0.288089f, 0.085382f, 0.174938f, 0.086675f, 0.180477f, 0.089263f, 0.329911f, 0.09185f, 0.22786f, 0.093144f, 0.235604f, 0.095731f, 0.380555f, 0.098318f, 0.593997f, 0.098965f, 0.617325f, 0.101552f, 0.448306f, 0.102199f, 0.447524f, 0.103473f, 0.566902f, 0.10414f, 0.74522f, 0.104787f, 0.785339f, 0.105433f, 0.747381f, 0.106727f, 0.547276f, 0.108021f, 0.422139f, 0.110608f, 0.399158f, 0.113195f, 0.326917f, 0.115783f, 0.362047f, 0.11837f, 0.279907f, 0.119664f, 0.28216f, 0.122251f, 0.357034f, 0.124838f, 0.243293f, 0.126132f, 0.247585f, 0.127426f, 0.367616f, 0.128719f, 0.601679f, 0.129366f, 0.699771f, 0.130013f, 0.737064f, 0.1326f, 0.543162f, 0.135188f, 0.562131f, 0.136481f, 0.514893f, 0.139069f, 0.328554f, 0.144243f, 0.198626f, 0.149418f, 0.177629f, 0.154592f, 0.218784f, 0.159767f, 0.098563f, 0.164942f, 0.098741f, 0.167529f, 0.153356f, 0.172704f, 0.127805f, 0.175291f, 0.237415f, 0.176585f, 0.222262f, 0.179172f, 0.128643f, 0.184347f, 0.107859f, 0.186934f, 0.13027f, 0.189521f, 0.076198f, 0.193402f, 0.183803f, 0.19599f, 0.117535f, 0.198577f, 0.10447f, 0.201164f, 0.134645f, 0.211514f, 0.089135f, 0.214101f, 0.123362f, 0.219276f, 0.091837f, 0.227038f, 0.174624f, 0.229625f, 0.083481f, 0.239974f, 0.122076f, 0.247736f, 0.079298f, 0.24903f, 0.148231f, 0.250323f, 0.170667f, 0.252911f, 0.129925f, 0.255498f, 0.16753f, 0.258085f, 0.146291f, 0.260673f, 0.195191f, 0.26326f, 0.164273f, 0.273609f, 0.204235f, 0.276843f, 0.520592f, 0.278137f, 0.943334f, 0.278461f, 0.993137f, 0.278784f, 0.994098f, 0.279431f, 0.861054f, 0.280724f, 0.453047f, 0.281371f, 0.333032f, 0.282018f, 0.276124f, 0.283312f, 0.295241f, 0.284605f, 0.425229f, 0.285899f, 0.503732f, 0.288486f, 0.364527f, 0.289457f, 0.366106f, 0.29075f, 0.474415f, 0.292044f, 0.539511f, 0.293338f, 0.492943f, 0.294631f, 0.393576f, 0.295925f, 0.351441f, 0.3011f, 0.557526f, 0.302393f, 0.668982f, 0.303687f, 0.726542f, 0.306274f, 0.450363f, 0.307568f, 0.407192f, 0.308862f, 0.450328f, 0.310155f, 0.442376f, 0.312743f, 0.230374f, 0.314036f, 0.213376f, 0.319211f, 0.433448f, 0.320505f, 0.412019f, 0.328266f, 0.149103f, 0.332147f, 0.267021f, 0.345084f, 0.142451f, 0.352199f, 0.267105f, 0.354787f, 0.208184f, 0.357374f, 0.223053f, 0.359961f, 0.286154f, 0.363842f, 0.222155f, 0.365136f, 0.251063f, 0.366429f, 0.382482f, 0.367723f, 0.576469f, 0.36837f, 0.615279f, 0.369017f, 0.579057f, 0.37031f, 0.392018f, 0.371604f, 0.261836f, 0.374191f, 0.181288f, 0.379366f, 0.191713f, 0.381953f, 0.141499f, 0.384541f, 0.179268f, 0.387128f, 0.16079f, 0.389715f, 0.210859f, 0.392303f, 0.115579f, 0.39489f, 0.145782f, 0.397477f, 0.306115f, 0.402652f, 0.293898f, 0.405239f, 0.163093f, 0.406533f, 0.144021f, 0.40912f, 0.216367f, 0.410414f, 0.231748f, 0.413001f, 0.171064f, 0.415589f, 0.160766f, 0.423351f, 0.301287f, 0.424644f, 0.326582f, 0.427232f, 0.191063f, 0.428525f, 0.219939f, 0.429819f, 0.371921f, 0.430466f, 0.460816f, 0.431113f, 0.497358f, 0.431759f, 0.454669f, 0.433053f, 0.271053f, 0.434347f, 0.172138f, 0.436934f, 0.159475f, 0.442109f, 0.213928f, 0.444696f, 0.142127f, 0.447283f, 0.176197f, 0.462807f, 0.059616f, 0.470569f, 0.080472f, 0.475744f, 0.04172f, 0.482212f, 0.140255f, 0.495149f, 0.052015f, 0.521022f, 0.094674f, 0.523609f, 0.043381f, 0.546895f, 0.063219f, 0.549483f, 0.12916f, 0.557245f, 0.072094f, 0.562419f, 0.140189f, 0.567594f, 0.072786f, 0.570181f, 0.076992f, 0.572768f, 0.126684f, 0.575356f, 0.119371f, 0.577943f, 0.068401f, 0.58053f, 0.086829f, 0.583118f, 0.162606f, 0.584411f, 0.16493f, 0.586999f, 0.05437f, 0.592173f, 0.09056f, 0.599935f, 0.036612f, 0.60511f, 0.062679f, 0.607697f, 0.150088f, 0.608991f, 0.152696f, 0.611578f, 0.054175f, 0.615459f, 0.131721f, 0.618047f, 0.036178f, 0.628396f, 0.108169f, 0.630983f, 0.048692f, 0.649094f, 0.049196f, 0.656856f, 0.104203f, 0.664618f, 0.069595f, 0.667206f, 0.114536f, 0.674968f, 0.049765f, 0.693079f, 0.033157f, 0.698254f, 0.082776f, 0.708603f, 0.012769f, 0.713777f, 0.055809f, 1f, 0f
		};

		private OnePoleAllpass m_allpass1 = new OnePoleAllpass();
		private OnePoleAllpass m_allpass2 = new OnePoleAllpass();
		private Biquad m_reverbTailFilter = new Biquad(Biquad.Type.Lowpass, 0.5, 0.5, 0);
		private Biquad m_bandpass = new Biquad(Biquad.Type.Bandpass, 0.5, 0.5, 0);
		private Biquad m_lowpass = new Biquad(Biquad.Type.Lowpass, 0.5, 0.5, 0);
		private LinearEnvelope m_reverbTailEnvelope = new LinearEnvelope(reverbTailData);
		private LinearEnvelope m_blastEnvelope = new LinearEnvelope(blastData);
		private LinearEnvelope m_earlyReflectionsEnvelope = new LinearEnvelope(earlyReflectionsData);
		public float Amplitude = 1;
		public float Frequency = 440;
		public float Tone = 1;
		public float Distance = 10;
		public float Resonance = 0.5f;
		public float Saturation;
		public float Reverberation;
		public float Blast;
		private bool m_isDone;
		private int m_timeStamp;
		private int m_durationInSamples;

		public MuzzleBlast()
		{

		}

		public bool IsDone()
		{
			return m_isDone;
		}

		public void Initialize()
		{
			m_timeStamp = 0;
			// The bandpass centre is Frequency / 2.1 as a fraction of the sample rate, so 440 Hz
			// gives about 209.5 Hz. The second argument rises from 0.010 with Resonance, reaching
			// 0.185 at 0.5.
			m_bandpass.Reset(Frequency / 2.1f / Globals.Settings.SampleRate, 0.010f + Resonance * 0.35f);
			// With Frequency 440, Tone 1 and Distance 10, the lowpass sits at 3100.47 + 66 + 1500
			// - 8 = 4658.47 Hz; each unit of Distance lowers it by 0.8 Hz.
			m_lowpass.Reset((3100.47f + Frequency * 0.15f + Tone * 1500f - 800f * Distance / 1000) / Globals.Settings.SampleRate, 0.214f + Tone * 0.5f);
			// The same settings give a tail cutoff of 630.8 Hz.
			m_reverbTailFilter.Reset((580f + Frequency * 0.12f - 200f * Distance / 1000) / Globals.Settings.SampleRate, 0.7f);

			// The second arguments stretch each envelope: tail 0.136 + 6 * Reverberation, early
			// reflections 0.29 + 0.285 * Reverberation + (Distance/4000)^2, blast 0.15 + 0.05 *
			// Blast.
			m_reverbTailEnvelope.Initialize(Globals.Settings.SampleRate, 0.136f + 6f * Reverberation);
			m_earlyReflectionsEnvelope.Initialize(Globals.Settings.SampleRate, 0.29f + Reverberation * 0.285f + MathUtils.Sqr(Distance / 4000f));
			m_blastEnvelope.Initialize(Globals.Settings.SampleRate, 0.15f + 0.05f * Blast);
			// The length is the longest of the early-reflections duration, the blast duration and
			// 49% of the tail duration, rounded to samples.
			m_durationInSamples = (int)(m_earlyReflectionsEnvelope.Duration * Globals.Settings.SampleRate + 0.5f);
			m_durationInSamples = Math.Max(m_durationInSamples, (int)(m_blastEnvelope.Duration * Globals.Settings.SampleRate + 0.5f));
			m_durationInSamples = Math.Max(m_durationInSamples, (int)(m_reverbTailEnvelope.Duration * 0.49f * Globals.Settings.SampleRate + 0.5f));
			m_allpass1.Reset();
			m_allpass2.Reset(); 
			m_isDone = false;
		}

		public float Tick(float noise)
		{
			//Update coeffs with external data 
			m_allpass1.Coeff = Distance / -1001f;
			m_allpass2.Coeff = Distance / -2001f;

			float muzzleBlast = 0;
			// Blast gain rises with Blast and falls with Distance; a Distance of 400 halves it.
			float blast = m_blastEnvelope.Tick() * (1 + Blast) / (1f + Distance / 400);
			// The early-reflections gain is 0.0001, plus 0.0397 per unit of Reverberation, plus
			// 0.002 per unit of Blast.
			float earlyReflections = m_earlyReflectionsEnvelope.Tick() * (0.0001f + 0.0397f * Reverberation + 0.002f * Blast);
			// cutOff is the same bandpass object, so its filter state advances here.
			Biquad cutOff = m_bandpass;
			// The squared blast envelope, scaled by 0.9 + 1.29 * Blast, is added to the noise
			// before filtering, so the blast shape itself passes through both filters.
			float blastFiltered = blast * blast * (0.9f + Blast * 1.29f);

			//Muzzle blast
			muzzleBlast = m_lowpass.Process(cutOff.Process((noise + blastFiltered)));
			//Add envelope and blast
			muzzleBlast = muzzleBlast * blast + m_allpass1.Tick(m_allpass2.Tick(muzzleBlast * earlyReflections) + m_reverbTailFilter.Process(noise) * m_reverbTailEnvelope.Tick() * (0.00026f + Reverberation * 0.00298f));
			m_timeStamp++;
			// This is an equality test, so IsDone is true only on the tick whose count equals the
			// length; later ticks set it false again.
			m_isDone = m_timeStamp == m_durationInSamples;

			return Cubic(muzzleBlast) * Amplitude;
		}

		private float Cubic(float x)
		{
			// Drive rises from 2 to 13 as Saturation goes from 0 to 1.
			x *= 2 + 11 * Saturation;
			float output;

			if (x < -1f)
			{
				output = -1f;
			}
			else if (x > 1f)
			{
				output = 1f;
			}
			else
			{
				var xx = x * x * x;
				// 1.5 * (x - x^3/3) reaches ±1 at x = ±1, matching the clamps. For example,
				// Saturation 0 and an input of 0.25 give x = 0.5 and an output of 0.6875.
				output = (x - xx / 3) * 1.5f;
			}
			return output;
		}
	}
}
