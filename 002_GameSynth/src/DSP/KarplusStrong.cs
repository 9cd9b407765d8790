/*
 * Generates a plucked-string tone. A delay line one period long is filled with zero-mean noise and
 * recirculated through a loss filter and an allpass fraction-delay filter, so the noise decays
 * into a pitched tone. The constructor works out loop length and coefficients from pitch, duration
 * and decay in dB. Tick then gives one sample per call until duration samples have passed, which
 * IsFinished reports.
 */
using System;
using System.Windows.Forms;

namespace GameSynth.DSP
{
	// From The Synthesis Tool Kit in C++ (StkLite version), rewritten for C#
	
	public class KarplusStrong
	{

		public KarplusStrong(float amp, float duration, float pitch, float decay)
		{
			dur=duration;
			amp=-1.0f;
			f1=pitch;
			Q=Math.Abs(decay);
			fe=Globals.Settings.SampleRate;

			// Period in samples, e.g. 44100 / 441 = 100.
			loop=fe/f1;

			p=(uint)loop;
			rho=1.0f;
			SS=0.5f;
			C=0.9999f;
			// Per-period gain chosen so that the f1*dur periods of the note add up to a loss of Q
			// dB; e.g. Q 60, 441 Hz and 1 s give about 0.9845.
			Gf=(float)Math.Pow(10.0,-Q/(20.0*f1*dur));
			
			// This is the loss filter's gain at f1 with both taps at 0.5. A lower needed gain is
			// met by scaling with rho (0.9845/0.9995 ≈ 0.985). Otherwise the quadratic below picks
			// a tap weight SS in (0, 0.5] that gives Gf on its own.
			G=(float)Math.Cos((Math.PI*f1)/fe);

			//Loss is -3 dB at fundamental freq.

			if (Gf <= G)
			{
				rho = Gf/G;
			}
			else
			{
				cosf1=(float)Math.Cos((MathUtils.PI2*f1)/((float)(fe)));
				a=2.0-2.0*cosf1;
				b=2.0*cosf1-2.0;
				c=1.0-Gf*Gf;
				
				D=Math.Sqrt(b*b-4.0*a*c);
				a2=2.0*a;
				
				S11=(-b+D)/(a2);
				S22=(-b-D)/(a2);
				
				if (S11 > 0 && S11 <= 0.5)
				{
					SS = (float)S11;
				}
				else
				{
					SS = (float)S22;
				}
			}
			// The loss filter adds SS samples of delay, and if that overshoots the period, one
			// sample is taken out of the line, e.g. 100 + 0.5 becomes 99.5. The leftover fraction,
			// here 0.5, sets the allpass coefficient (1-0.5)/(1+0.5) ≈ 0.333.
			delay=p+SS;
			if (delay > loop)
				delay=(--p)+SS;
			
			D=loop-delay;
			C=(float)((1.0-D)/(1.0+D));
			
			// Construction throws when any coefficient falls outside the range the filters are
			// built for.
			if (SS <= 0.0f || SS > 0.5f || rho < 0.0f || rho > 1.0f || Math.Abs(C) > 1.0f)
			{
				throw new Exception("Error calculating Karplus-Strong parameters.");
			}

			d=new float[p];
			
			float sum=0;
			
			for (uint i=0; i<p; i++)
			{
				d[i]=m_noise.Tick();
				sum+=d[i];
			}
			// Removing the mean leaves the loop with no DC offset.
			sum=sum/(float)p;
			for (uint i=0; i<p; i++)
			{
				d[i]-=sum;
			}
			
			float max=0;
			
			for (uint i=0; i<p; i++)
			{
				if (max < (float)Math.Abs(d[i]))
				{
					max=(float)Math.Abs(d[i]);
				}
			}
			// Scales by amp over the peak magnitude, so the largest sample reaches the magnitude
			// of amp as set above.
			max=amp/max;
			for (uint i=0; i<p; i++)
			{
				d[i]*=max;
			}
			
			// From here on dur is a sample count, compared against m_index in Tick; S11 now holds
			// the current-sample weight 1 - SS.
			dur*=fe;
			S11=1.0-SS;
	
			lastf1=0.0f;
			lastf2=0.0f;
    
			m_index=0;
			m_periodIndex = 0;
			m_bDone = false;
		}

		public bool IsFinished()
		{
			return m_bDone;
		}

		public float Tick()
		{
			if (m_bDone)
				return 0.0f;

			float output=d[m_periodIndex];
			float data=d[m_periodIndex];
			// Applies the two-tap loss filter to the current and previous delay-line samples, then
			// the allpass for the fractional delay. The result overwrites the slot just read, so
			// each trip round the line is filtered again.
			f1=(float)(rho*(S11*data+SS*lastsample));
			lastsample=data;
			f2=C*f1+lastf1-C*lastf2;
			d[m_periodIndex]=f2;
			lastf1=f1;
			lastf2=f2;
			m_periodIndex++;
			if (m_periodIndex == p)
				m_periodIndex = 0;
			
			m_index++;
			if (m_index >= dur)
				m_bDone = true;

			return output;
		}    
		 
		private uint p;
		private float dur;
		private float rho;
		private float SS;
		private float C;
		private float fe;
		private float f1;
		private float f2;
		private float delay;
		private float Q;
		private float Gf;
		private float G;
		private float loop;
		private float[] d;
		private float lastf1;
		private float lastf2;
		private double a;
		private double a2;
		private double b;
		private double c;
		private double D;
		private double S11;
		private double S22;
		private double cosf1;

	    private float lastsample;
	    private uint m_index;
	    private uint m_periodIndex;
	    private bool m_bDone;

	    private Noise m_noise = new Noise(456);
	}
}
