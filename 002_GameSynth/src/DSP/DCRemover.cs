/*
 * Removes the zero-frequency part of a signal with a first-order recursive filter, y = x -
 * previous x - a1 * previous y. The coefficient comes from the global sample rate, and Tick and
 * ProcessFirstChannel share one history.
 */
using System;

namespace GameSynth.DSP
{
	public class DCRemover
	{
		private float x1, y1, a1;
		const float hImg = 0.43071148f;
		const float hReal = 0.24485044f;

		/// <summary>
		/// Takes the sin and cos of delta / sampleRate and returns the real part of a complex ratio
		/// built from them and the two constants.
		/// </summary>
		private float GetCoeff(float sampleRate)
		{
			const float delta = -125.66371f; //-2.0 * MathUtils.PI * 20.0f

			float freq = delta / sampleRate;
			float fcn = (float)Math.Cos(freq);
			float fcd = (float)Math.Sin(freq);
			
			float sfcmbr = 1.0f - fcn - hReal;
			float sfcmbi = -fcd - hImg;
			float sfcpbr = fcn; 
			
			float tmp1 = sfcpbr * 0.6755619f;
			float sfcpr = tmp1 - hImg * (sfcpbr + fcd);
			float sfcpi = tmp1 + hReal * (fcd - sfcpbr);
			
			return (sfcmbr * sfcpr + sfcmbi * sfcpi) / (sfcpr * sfcpr + sfcpi * sfcpi);
		}
		
		public DCRemover()
		{
			Reset();		
		}

		public void Reset()
		{
			// Samplerate-dependent initialisation:
			a1 = GetCoeff(Globals.Settings.SampleRate);
			x1 = 0;
			y1 = 0;
		}

		public float Tick(float input)
		{
			float outp = input - x1 - a1 * y1;
			y1 = outp;
			x1 = input;
			return outp;
		}

		/// <summary>
		/// Filters only the first sample of each interleaved frame and copies the result over every
		/// channel of that frame; channel is the frame width and inputLength counts all samples.
		/// </summary>
		public void ProcessFirstChannel(float[] audioData, int inputLength, int channel)
		{
			for (int i = 0; i < inputLength; i += channel)
			{
				var inSample = audioData[i];
				var outSample = inSample - x1 - a1 * y1;
				y1 = outSample;
				x1 = inSample;
				for (var j = 0; j < channel; ++j)
				{
					audioData[i + j] = outSample;
				}
			}
		}
	}
}
