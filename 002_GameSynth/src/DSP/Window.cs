using System;

namespace GameSynth.DSP
{
	/// <summary>
	/// Every window uses a length minus 1 denominator, so a length of 0 or 1 makes the spacing
	/// divide by zero or by unsigned wraparound.
	/// </summary>
	public class Window
	{
		private Window()
		{
		}

		/// <summary>
		/// The Bartlett window is very similar to the Parzen window, except it uses a line
		/// for computing the window (whereas Parzen uses a quadratic function)
		/// </summary>
		public static float[] Bartlett(uint length)
		{
			var buffer = new float[length];
			
			uint halfLength = length / 2;
			// Rises over the first half and falls over the second. For length 5, val is 0.5,
			// giving 0, 0.5, 1, 0.5, 0.
			float val = 2.0f / (length - 1);
			
			for (uint i = 0; i < halfLength; ++i)
			{
				buffer[i] = val * i;
			}
			for (uint i = halfLength; i < length; ++i)
			{
				buffer[i] = 2.0f - val * i;
			}
			
			return buffer;
		}
		
		/// <summary>
		/// The Blackman window is a taper function, like the Hamming, with lower side lobes, and
		/// a larger 3dB bandwidth. It is useful for eliminating low-level signals near a larger one
		/// </summary>
		public static float[] Blackman(uint length)
		{
			var buffer = new float[length];
			
			double multiplier = 2.0 * Math.PI / (length - 1);
			for (uint i = 0; i < length; ++i)
			{
				double t = multiplier * i;
				buffer[i] = 0.42f - 0.50f * (float) Math.Cos(t) + 0.08f * (float) Math.Cos(t + t);
			}
			
			return buffer;
		}
		
		/// <summary>
		/// The Blackman-Harris window is a taper formed by using a weighted sum of cosine terms.
		/// </summary>
		public static float[] BlackmanHarris(uint length)
		{
			var buffer = new float[length];
			
			uint index = length - 1;
			for (uint i = 0; i < length; ++i)
			{
				float term = (float) (2.0 * Math.PI * i / index);
				buffer[i] = (float) (0.35875 - 0.48829 * Math.Cos(term) + 0.14128 * Math.Cos(2.0 * term)
					- 0.01168 * Math.Cos(3.0 * term));
			}
			
			return buffer;
		}
		
		public static float[] BlackmanNuttall(uint length)
		{
			var buffer = new float[length];
			
			uint index = length - 1;
			for (uint i = 0; i < length; ++i)
			{
				float term = (float) (2.0 * Math.PI * i / index);
				buffer[i] = (float) (0.3635819 - 0.4891775 * Math.Cos(term) + 0.1365995 * Math.Cos(2.0 * term)
					- 0.0106411 * Math.Cos(3.0 * term));
			}
			
			return buffer;
		}
		
		/// <summary>
		/// The Cosine-Tapered window is useful for spreading the energy of a signal out to the side-lobes
		/// </summary>
		public static float[] CosineTapered(uint length, float alpha)
		{
			var buffer = new float[length];
			
			uint center = (length - 1) / 2;
			// L_tap samples at each end are tapered and the middle is set to 1. For length 100 and
			// alpha 0.5, L_tap is 25 and the middle covers 25 to 74.
			uint L_tap = (uint) (alpha * length / 2);
			float tap;
			
			for (uint i = 0; i < L_tap; ++i)
			{
				tap = ((float) i - alpha * center) / (alpha * center);
				buffer[i] = 0.5f * (1.0f + (float) Math.Cos(Math.PI * tap));
				buffer[length - i - 1] = buffer[i];
			}
			for (uint i = L_tap; i < length - L_tap; ++i)
			{
				buffer[i] = 1.0f;
			}
			
			return buffer;
		}
		
		/// <summary>
		/// Returns a flat top window function
		/// </summary>
		public static float[] FlatTop(uint length)
		{
			var buffer = new float[length];
			
			uint index = length - 1;
			for (uint i = 0; i < length; ++i)
			{
				float term = (float) (2.0 * Math.PI * i / index);
				buffer[i] = (float) (1.0 - 1.93 * Math.Cos(term) + 1.29 * Math.Cos(2.0 * term)
					- 0.388 * Math.Cos(3.0 * term) + 0.032 * Math.Cos(4.0 * term));
			}
			
			return buffer;
		}
		
		/// <summary>
		/// The Gaussian window is an approximation to the prolate spheroidal window with side lobes.
		/// </summary>
		public static float[] Gaussian(uint length, float alpha)
		{
			var buffer = new float[length];
			
			// For length 1, center is 0 and the term divides by zero.
			float center = (length - 1) / 2.0f;
			for (uint i = 0; i < length; ++i)
			{
				float term = ((float) i - center) / center;
				buffer[i] = (float) Math.Exp(-alpha * term * term);
			}
			
			return buffer;
		}
		
		/// <summary>
		/// Returns a "half-sine" window used to support lapped transformations
		/// </summary>
		public static float[] HalfSine(uint length)
		{
			var buffer = new float[length];
			
			double multiplier = Math.PI / (length - 1);
			for (uint i = 0; i < length; ++i)
			{
				buffer[i] = (float) Math.Sin(i * multiplier);
			}
			
			return buffer;
		}
		
		/// <summary>
		/// Given a specific length, returns a "half-sine" window raised to the power of 3
		/// </summary>
		public static float[] HalfSineCubed(uint length)
		{
			var buffer = new float[length];
			
			double multiplier = Math.PI / (length - 1);
			for (uint i = 0; i < length; ++i)
			{
				buffer[i] = (float) Math.Sin(i * multiplier);
				buffer[i] *= buffer[i] * buffer[i];
			}
			
			return buffer;
		}
		
		/// <summary>
		/// The Hamming window is a taper formed by using a rased cosine with nonzero endpoints,
		/// optimized to minimize the first side lobe.
		/// </summary>
		public static float[] Hamming(uint length)
		{
			var buffer = new float[length];
			
			double multiplier = 2.0 * Math.PI / (length - 1);
			for (uint i = 0; i < length; ++i)
			{
				buffer[i] = 0.54f - 0.46f * (float) Math.Cos(i * multiplier);
			}
			
			return buffer;
		}
		
		/// <summary>
		/// The Hanning window is a taper formed by using a raised cosine or sine-squared with ends
		/// that touch zero
		/// </summary>
		public static float[] Hanning(uint length)
		{
			var buffer = new float[length];
			
			double multiplier = 2.0 * Math.PI / (length - 1);
			for (uint i = 0; i < length; ++i)
			{
				buffer[i] = 0.5f * (1 - (float) Math.Cos(i * multiplier));
			}
			
			return buffer;
		}
		
		/// <summary>
		/// Returns the Kaiser window of length and shape beta
		/// </summary>
		public static float[] Kaiser(uint length, float alpha)
		{
			var buffer = new float[length];
			
			// Compute I0, the zeroth-order modified Bessel function of the first kind
			float i0beta = 0.0f;
			float k = 0.0f;
			float d = 1.0f, t = 1.0f;
			// Sums the power series for I0(alpha) until a term adds less than epsilon. That value,
			// d, normalises every sample so the centre equals 1.
			float tempi0beta = 1.0f, epsilon = 10E-15f, halfbeta = alpha / 2.0f;
			
			while (tempi0beta < -epsilon || tempi0beta > epsilon)
			{
				k++;
				t *= halfbeta / k;
				d += t * t;
				tempi0beta = i0beta - d;
				i0beta = d;
			}
			
			float halflength = (length - 1) / 2.0f;
			for (uint i = 0; i < length; ++i)
			{
				// The term runs from -1 at the ends to 1, so the argument of the square root stays
				// between 0 and 1.
				float term = ((float) i - halflength) / halflength;
				halfbeta = alpha * (float) Math.Sqrt(1.0 - term * term);
				
				i0beta = 0.0f;
				k = 0;
				t = 1.0f;
				tempi0beta = 1.0f;
				float j0val = 1.0f;
				halfbeta /= 2.0f;
				
				while (tempi0beta < -epsilon || tempi0beta > epsilon)
				{
					k++;
					t *= halfbeta / k;
					j0val += t * t;
					tempi0beta = i0beta - j0val;
					i0beta = j0val;
				}
				
				buffer[i] = j0val / d;
			}
			
			return buffer;
		}
		
		/// <summary>
		/// The Lanczos window is a sinc function that pushes the window values out towards the extreme
		/// edges the the window (like the lanczos resampling method)
		/// </summary>
		public static float[] Lanczos(uint length)
		{
			var buffer = new float[length];
			
			float div = ((float) length - 1.0f) / 2.0f;
			float x = -div;
			for (uint i = 0; i < length; ++i)
			{
				float func = (float) (Math.PI * x / div);
				if (func != 0.0f)
				{
					buffer[i] = (float) Math.Sin(func) / func;
				}
				else
				{
					buffer[i] = 1.0f;
				}
				x++;
			}
			return buffer;
		}
		
		/// <summary>
		/// The Nuttall Window
		/// </summary>
		public static float[] Nuttall(uint length)
		{
			var buffer = new float[length];
			
			uint index = length - 1;
			for (uint i = 0; i < length; ++i)
			{
				float term = (float) (2.0 * Math.PI * i / index);
				buffer[i] = (float) (0.355768 - 0.487396 * Math.Cos(term) + 0.144232 * Math.Cos(2.0 * term)
					- 0.012604 * Math.Cos(3.0 * term));
			}
			
			return buffer;
		}
		
		/// <summary>
		/// Returns a Parzen window (identical to Triangular)
		/// </summary>
		public static float[] Parzen(uint length)
		{
			return Triangular(length);
		}
		
		/// <summary>
		/// Returns a rectangular window
		/// </summary>
		public static float[] Rectangular(uint length)
		{
			var buffer = new float[length];
			
			for (uint i = 0; i < length; ++i)
			{
				buffer[i] = 1.0f;
			}
			
			return buffer;
		}
		
		/// <summary>
		/// Returns a "trapezoidal" window, similar to the hamming
		/// </summary>
		public static float[] Trapezoid(uint length)
		{
			var buffer = new float[length];
			// For length 8, the ramps cover 0 to 1 and 6 to 7. The first ramp reaches 4/7·1, not
			// 1, before the flat part starts.
			uint left = length / 4, right = length * 3 / 4;
			float slope = 4.0f / (length - 1);
			
			for (uint i = 0; i < left; ++i)
			{
				buffer[i] = slope * i;
			}
			for (uint i = left; i < right; ++i)
			{
				buffer[i] = 1.0f;
			}
			for (uint i = right; i < length; ++i)
			{
				buffer[i] = 4.0f - slope * i;
			}
			
			return buffer;
		}
		
		/// <summary>
		/// This window is identical to the Bartlett and Parzen windows.
		/// </summary>
		public static float[] Triangular(uint length)
		{
			var buffer = new float[length];
			
			uint index = length - 1, denom = length + 1;
			for (uint i = 0; i < length; ++i)
			{
				// The cast to int restores the negative values that 2*i - index produces in uint
				// arithmetic on the left half.
				buffer[i] = 1.0f - (float) Math.Abs((float) (int) (2 * i - index) / denom);
			}
			
			return buffer;
		}
		
		/// <summary>
		/// Returns a Tukey window. This is simply the Cosine-Tapered window.
		/// </summary>
		public static float[] Tukey(uint length, float alpha)
		{
			return CosineTapered(length, alpha);
		}
		
		/// <summary>
		/// Returns a Welch window
		/// </summary>
		public static float[] Welch(uint length)
		{
			var buffer = new float[length];
			
			uint index = length - 1;
			for (uint i = 0; i < length; ++i)
			{
				// The int cast recovers the sign before dividing, so the term runs from -1 to 1.
				float term = (float)(int)(2 * i - index) / index;
				buffer[i] = 1.0f - term * term;
			}
			
			return buffer;
		}
		
		/// <summary>
		/// Returns a window of a specific type. Additional parameters are variable, and can be omitted
		/// for default parameters (or special window types)
		/// </summary>
		public static float[] CreateWindow(WindowType type, uint length, params float[] parameters)
		{
			if (parameters.Length == 0)
			{
				switch (type)
				{
					case WindowType.Bartlett:
						return Bartlett(length);
						
					case WindowType.Blackman:
						return Blackman(length);
						
					case WindowType.BlackmanHarris:
						return BlackmanHarris(length);
						
					case WindowType.BlackmanNuttall:
						return BlackmanNuttall(length);
						
					case WindowType.FlatTop:
						return FlatTop(length);
						
					case WindowType.HalfSine:
						return HalfSine(length);
						
					case WindowType.HalfSineCubed:
						return HalfSineCubed(length);
						
					case WindowType.Hamming:
						return Hamming(length);
						
					case WindowType.Hanning:
						return Hanning(length);
						
					case WindowType.Lanczos:
						return Lanczos(length);
						
					case WindowType.Nuttall:
						return Nuttall(length);
						
					case WindowType.Parzen:
						return Parzen(length);
						
					case WindowType.Rectangular:
						return Rectangular(length);
						
					case WindowType.Trapezoid:
						return Trapezoid(length);
						
					case WindowType.Triangular:
						return Triangular(length);
						
					case WindowType.Welch:
						return Welch(length);
						
					case WindowType.CosineTapered:
						return CosineTapered(length, 0.5f);
						
					case WindowType.Gaussian:
						return Gaussian(length, 0.5f);
						
					case WindowType.Kaiser:
						return Kaiser(length, 0.5f);
						
					case WindowType.Tukey:
						return Tukey(length, 0.5f);
				}
			}
			else if (parameters.Length == 1)
			{
				switch (type)
				{
					case WindowType.CosineTapered:
						return CosineTapered(length, parameters[0]);
						
					case WindowType.Gaussian:
						return Gaussian(length, parameters[0]);
						
					case WindowType.Kaiser:
						return Kaiser(length, parameters[0]);
						
					case WindowType.Tukey:
						return Tukey(length, parameters[0]);
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Apply a window of a specific type to a signal. You can optionally supply additional
		/// parameters.
		/// </summary>
		public static void ApplyWindow(float[] signal, WindowType type, params float[] parameters)
		{
			// CreateWindow can return null, and the loop would then throw.
			float[] window = CreateWindow(type, (uint) signal.Length, parameters);
			for (uint i = 0; i < signal.Length; ++i)
			{
				signal[i] *= window[i];
			}
		}
		
		public enum WindowType
		{
			Bartlett = 0,
			Blackman,
			BlackmanHarris,
			BlackmanNuttall,
			CosineTapered, // parameters: "alpha"
			FlatTop,
			Gaussian, // parameters: "alpha"
			HalfSine,
			HalfSineCubed,
			Hamming,
			Hanning,
			Kaiser, // parameters: "beta"
			Lanczos,
			Nuttall,
			Parzen,
			Rectangular,
			Trapezoid,
			Triangular,
			Tukey, // parameters: "alpha"
			Welch
		}
	}
}
