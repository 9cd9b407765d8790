using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
	/// <summary>
	/// Holds one magnitude and one phase per bin, with bin 0 at DC and the last bin at
	/// SampleRate/2; the frequency helpers assume that layout.
	/// </summary>
	public class Spectrum
	{
		public Spectrum()
		: this(0)
		{
		}
		
		public Spectrum(int size)
		{
			m_magnitudes = new float[size];
			m_phases = new float[size];
		}
		
		/// <summary>
		/// Keeps the caller's arrays without copying, so later scaling changes the caller's data
		/// too.
		/// </summary>
		public Spectrum(float[] magnitudes, float[] phases)
		{
			m_magnitudes = magnitudes;
			m_phases = phases;
		}
		
		/// <summary>
		/// The input is zero-padded to the next power of two before the transform, so a 1000-sample
		/// array is transformed as 1024 samples.
		/// </summary>
		public Spectrum(float[] data)
		{
			MathUtils.ZeroPad(ref data, MathUtils.NextPowerOf2(data.Length));
			Spectrum spectrum = Fourier.MagnitudeSpectrum(data);
			m_magnitudes = spectrum.Magnitudes;
			m_phases	 = spectrum.m_phases;
		}
		
		public uint Size
		{
			get { return (uint) m_magnitudes.Length; }
			// Resizing throws away all existing magnitudes and phases; setting the current size
			// keeps them.
			set
			{
				if (value != m_magnitudes.Length)
				{
					m_magnitudes = new float[value];
					m_phases = new float[value];
				}
			}
		}
		
		public float SampleRate { get { return m_sampleRate; } set { m_sampleRate = value; } }
		public float[] Magnitudes { get { return m_magnitudes; } }
		public float[] Phases { get { return m_phases; } }
		public SpectrumType Type { get { return m_type; } }
		public SpectrumScale Scale { get { return m_scale; } }
		public uint Offset { get { return m_offset; } set { m_offset = value; } }
		
		public struct SpectralPeak
		{
			public float magnitude;
			public float frequency;
			public float phase;
			public float binPos;
			public float binWidth;

			public override string ToString()
			{
				return "(Freq=" + frequency.ToString("N3") + ", Amp=" + magnitude.ToString("N3")
					+ ", BinWidth=" + binWidth.ToString("N3") + ")";
			}
		}
		
		public enum PeakPickingMethod { FirstPeaks, HighestPeaks }
		public enum SpectrumScale { Linear, Logarithmic }
		public enum SpectrumType { Magnitude, Power }

		/// <summary>
		/// Converts to dB relative to the largest magnitude, so the peak becomes 0 dB. An all-zero
		/// spectrum has no reference, so every bin is set to -96 dB instead.
		/// </summary>
		public void ToLogScale()
		{
			float max = 0f;
            for (uint i = 0; i < m_magnitudes.Length; ++i)
			{
                if (m_magnitudes[i] > max)
				{
                    max = m_magnitudes[i];
				}
			}
			
            for (uint i = 0; i < m_magnitudes.Length; ++i)
			{
				if (max != 0)
				{
					m_magnitudes[i] = Converter.LinearToDB(m_magnitudes[i] / max);
				}
				else
				{
					m_magnitudes[i] = -96f;
				}
			}

			m_scale = SpectrumScale.Logarithmic;
		}
		
		/// <summary>
		/// This only undoes the dB step. The peak stays at 1.0 and the original absolute level is
		/// not restored.
		/// </summary>
		public void ToLinearScale()
		{
			for (uint i = 0; i < m_magnitudes.Length; ++i)
			{
				m_magnitudes[i] = Converter.DBToLinear(m_magnitudes[i]);
			}

			m_scale = SpectrumScale.Linear;
		}
		
		/// <summary>
		/// Squares the values in place. Calling it twice gives the fourth power, and calling it on
		/// a dB spectrum squares the dB values.
		/// </summary>
		public void ToPowerSpectrum()
		{
			for (uint i = 0; i < m_magnitudes.Length; ++i)
			{
				m_magnitudes[i] *= m_magnitudes[i];
			}
			
			m_type = SpectrumType.Power;
		}

		/// <summary>
		/// Spacing between bins, with N bins spanning 0 to Nyquist. For example, 513 bins at 44100
		/// Hz are 22050/512 ≈ 43.07 Hz apart. A single bin divides by zero.
		/// </summary>
		public float GetBinFrequencyRange()
		{
			return m_sampleRate / 2f / (m_magnitudes.Length - 1);
		}
		
		/// <summary>
		/// Truncates toward zero. Frequencies above Nyquist or below zero give an index outside the
		/// array in GetMagnitude and GetPhase.
		/// </summary>
		public int GetFrequencyBin(float frequency)
		{
			return (int) (frequency * (m_magnitudes.Length - 1) / (m_sampleRate / 2f));
		}
		
		/// <summary>
		/// Adds half a bin width, so bin 0 is reported at about 21.5 Hz in the 513-bin example
		/// rather than at 0 Hz.
		/// </summary>
		public float GetBinCenterFrequency(int bin)
		{
			return bin * GetBinFrequencyRange() + GetBinFrequencyRange() / 2.0f;
		}
		
		public float GetMagnitude(float frequency)
		{
			int bin = GetFrequencyBin(frequency);
			return m_magnitudes[bin];
		}

		public float GetPhase(float frequency)
		{
			int bin = GetFrequencyBin(frequency);
			return m_phases[bin];
		}

		/// <summary>
		/// The allowed range depends on the current scale: 0 to 1 for linear, and -96 to 0 for dB,
		/// which is the floor ToLogScale uses.
		/// </summary>
		public bool IsNormalized()
		{
			if (m_magnitudes == null || m_magnitudes.Length == 0)
				return false;
			
			if (m_scale == SpectrumScale.Linear)
			{
				for (int i = 0; i < m_magnitudes.Length; ++i)
				{
					if (m_magnitudes[i] < 0.0f || m_magnitudes[i] > 1.0f)
						return false;
				}
			}
			else if (m_scale == SpectrumScale.Logarithmic)
			{
				for (int i = 0; i < m_magnitudes.Length; ++i)
				{
					if (m_magnitudes[i] < -96.0f || m_magnitudes[i] > 0.0f)
						return false;
				}
			}

			return true;
		}
		
		/// <summary>
		/// A dB spectrum is normalised in linear form and then converted back, so it ends with its
		/// peak at 0 dB.
		/// </summary>
		public void Normalize()
		{
			bool bWasInLog = false;
			if (m_scale == SpectrumScale.Logarithmic)
			{
				bWasInLog = true;
				ToLinearScale();
			}

			float max = float.MinValue;
			for(int i = 0; i < m_magnitudes.Length; ++i)
			{
				if (m_magnitudes[i] > max)
				{
					max = m_magnitudes[i];
				}
			}

			// An all-zero spectrum is left as it is. If it started in dB, it also stays in linear
			// scale.
			if (max == 0)
				return;

			for (int i = 0; i < m_magnitudes.Length; ++i)
			{
				m_magnitudes[i] /= max;
			}
			
			if (bWasInLog)
			{
				ToLogScale();
			}
		}

		/// <summary>
		/// Finds local maxima above magThreshold and refines each one with parabolic interpolation
		/// over three bins. The scan stops at the first peak above maxFreq. It then keeps either
		/// the first maxPeaks peaks or the maxPeaks loudest peaks.
		/// </summary>
		public List<SpectralPeak> GetPeaks(float magThreshold, float maxFreq, int maxPeaks,
			PeakPickingMethod method)
		{
			var tempPeaks = new List<SpectralPeak>();

			int size = m_magnitudes.Length;

			int peaks = 0;
			int bindiff = 0;

			float prevMag, currMag, nextMag;

			int i = 0;
			// The window is bins i, i+1 and i+2, and the candidate peak is always the middle bin,
			// i+1, held in prevMag.
			for (; i < size - 2; ++i)
			{
				currMag = m_magnitudes[i];
				prevMag = m_magnitudes[i + 1];
				nextMag = m_magnitudes[i + 2];
				
				if (prevMag == currMag && currMag == nextMag)
				{
					if (peaks > 0 && tempPeaks[peaks - 1].binWidth == 0)
					{
						// SpectralPeak is a struct, so this copy is written back to the
						// list.
						var peak = tempPeaks[peaks - 1];
						peak.binWidth = bindiff;
						tempPeaks[peaks - 1] = peak;
					}
					
					bindiff = 1;
				}
				else
				{
					if (prevMag <= currMag && prevMag <= nextMag)
					{
						if (peaks > 0 && tempPeaks[peaks - 1].binWidth == 0)
						{
							var peak = tempPeaks[peaks - 1];
							peak.binWidth = bindiff;
							tempPeaks[peaks - 1] = peak;
						}
						
						bindiff = 0;
					}

					float newFreq = 0;
					if (prevMag >= currMag && prevMag >= nextMag && prevMag > magThreshold)
					{
						int bin = i + 1;
						if (peaks > 0 && tempPeaks[peaks - 1].binWidth == 0)
						{
							var peak = tempPeaks[peaks - 1];
							int prevFrame = (int) (peak.frequency * 2 * (size - 1) / m_sampleRate);
							int prevBindiff = bindiff - (int)((bin - prevFrame) / 2.0);
							peak.binWidth = prevBindiff;
							tempPeaks[peaks - 1] = peak;
							
							bindiff = (int) ((bin - prevFrame) / 2.0);
						}
						
						if (prevMag == currMag && prevMag > nextMag && peaks > 0)
						{
	                        var peak = tempPeaks[peaks-1];
							float newFrame = peak.binPos + (i + 1 - peak.binPos) / 2;
							newFreq = newFrame * m_sampleRate / 2f / (size - 1);
							
	                        peak.frequency = newFreq;
	                        peak.magnitude = GetMagnitude(newFreq);
	                        peak.phase = GetPhase(newFreq);
							peak.binWidth = (int) (bin - peak.binPos);
	                        peak.binPos = newFrame;
	                        tempPeaks[peaks - 1] = peak;
						}
						else
						{
	                        // This is the offset of the parabola's vertex from the middle bin, in
	                        // bins. A symmetric neighbourhood gives 0, and the value lies between
	                        // -0.5 and 0.5 for a true maximum.
	                        float iipeak = ((currMag - nextMag) /
	                            (currMag - 2 * prevMag + nextMag)) * 0.5f;
							
	                        float newFrame = bin + iipeak;
	                        newFreq = newFrame * m_sampleRate / 2f / (size - 1);
							
	                        float newMag = prevMag - 0.25f * (currMag - nextMag) * iipeak;

	                        float prevPhase, nextPhase;
	                        if (iipeak >= 0)
							{
	                            prevPhase = m_phases[(i + 1)];
	                            nextPhase = m_phases[(i + 2)];
	                        }
	                        else
							{
	                            prevPhase = m_phases[(i)];
	                            nextPhase = m_phases[(i + 1)];
	                        }

							// Unwraps the phase jump across ±π so the interpolation does not pass
							// through the wrong side of the circle.
							float diff = (float)Math.Abs(nextPhase - prevPhase);
	                        if (diff > Math.PI)
							{
	                            if (nextPhase > 0)
									prevPhase += (float)(2.0 * Math.PI);
	                            else
									nextPhase += (float)(2.0 * Math.PI);
	                        }

	                        float newPhase;
	                        if (iipeak >= 0.0)
								newPhase = prevPhase + iipeak * (nextPhase - prevPhase);
	                        else
								newPhase = prevPhase + (1 + iipeak) * (nextPhase - prevPhase);
							
							// Peaks come out in rising frequency, so once one passes maxFreq no
							// later peak can be kept.
							if (newFreq > maxFreq)
								break;
							
							var peak = new SpectralPeak
							{
								frequency = newFreq,
								magnitude = newMag,
								phase = newPhase,
								binPos = newFrame,
								binWidth = 0
							};
							tempPeaks.Add(peak);
							peaks++;
						}
					}
					
					bindiff++;
				}
			}
			
			if (peaks > 0 && tempPeaks[peaks - 1].binWidth == 0)
			{
				int prevFrame = (int) (tempPeaks[peaks - 1].frequency * 2 * size / m_sampleRate);
				int prevBindiff = bindiff - (int) ((i - prevFrame) / 2.0);
				var peak = tempPeaks[peaks - 1];
				peak.binWidth = prevBindiff;
				tempPeaks[peaks - 1] = peak;
				
				bindiff = (int) ((i - prevFrame) / 2.0);
			}

			// return final peaks
			var finalPeaks = new List<SpectralPeak>();

			switch (method)
			{
				case PeakPickingMethod.FirstPeaks:
					if (tempPeaks.Count > maxPeaks)
					{
						tempPeaks.RemoveRange(maxPeaks, tempPeaks.Count - maxPeaks);
					}
					finalPeaks = tempPeaks;
					break;
				case PeakPickingMethod.HighestPeaks:
					if (tempPeaks.Count <= maxPeaks)
					{
						finalPeaks = tempPeaks;
					}
					else if (tempPeaks.Count > maxPeaks)
					{
						// finalPeaks is kept sorted in ascending magnitude, so index 0 is always
						// the weakest peak and is the one evicted.
						foreach (var peak in tempPeaks)
						{
							if (finalPeaks.Count == 0)
							{
								finalPeaks.Add(peak);
							}
							else
							{
								if (finalPeaks.Count < maxPeaks || peak.magnitude > finalPeaks[0].magnitude)
								{
									// find first element with mag < peak.magnitude
									i = 0;
									while (i < finalPeaks.Count && peak.magnitude > finalPeaks[i].magnitude)
									{
										i++;
									}

									finalPeaks.Insert(i, peak);
									// remove the smallest one if peaks.size > maxPeaks
									if (finalPeaks.Count > maxPeaks)
									{
										finalPeaks.RemoveAt(0);
									}
								}
							}
						}
					}
					break;
			}

			return finalPeaks;
		}

		/// <summary>
		/// Given a magnitude threshold, this method will return the minimum frequency of the filter's
		/// spectrum
		/// </summary>
		public float GetMinExtent(float threshold)
		{
			// first set some variables all to 0
			float freq = 0.0f;
			int bins = m_magnitudes.Length;

			// if the first magnitude in the spectrum is greater than the threshold,
			// then the minimum frequency is just 0, so just return 0
			if (m_magnitudes[0] >= threshold)
			{
				return 0.0f;
			}
			
			// otherwise, that means that the first magnitude starts out lower than the threshold, so
			// we'll need to search for the first magnitude that is larger than the threshold. This tells us
			// that after this magnitude, the spectrum becomes louder than the threshold, which means that this
			// frequency is the start of this manitude's frequency range. However, this is a simplified search
			// since we are only looking 1 magnitude lower than the threshold, there might be steep frequency rolloff
			// that completely skips over the threshold and perhaps put it in lower in the spectrum where we wouldn't
			// find it with our simple search.
			for (int i = 1; i < bins; ++i)
			{
				if (m_magnitudes[i - 1] < threshold &&
					m_magnitudes[i] >= threshold)
				{
					// found the magnitude index, so now interpolate linearly to find the frequency
					freq = (GetBinCenterFrequency(i) - GetBinCenterFrequency(i - 1))
						* ((threshold - m_magnitudes[i - 1]) / (m_magnitudes[i] - m_magnitudes[i - 1]));
					freq += GetBinCenterFrequency(i - 1);
					return freq;
				}
			}

			return freq;
		}
		
		/// <summary>
		/// Given a magnitude threshold, this method will return the max frequency of the filter's
		/// spectrum
		/// </summary>
		public float GetMaxExtent(float threshold)
		{
			// first set some variables all to 0
			float freq = 0.0f;
			int bins = m_magnitudes.Length;

			// if the last magnitude in the spectrum is greater than the threshold,
			// then the maximum frequency is just the sample rate/2, so just return this
			if (m_magnitudes[bins - 1] >= threshold)
			{
				return m_sampleRate / 2.0f;
			}

			// otherwise, we need to search for the rolloff in this spectrum. This is a simple search since we
			// are assuming that this spectrum starts out with some higher magnitudes and then just starts
			// dropping off
			for (int i = bins - 2; i >= 0; --i)
			{
				if (m_magnitudes[i] >= threshold &&
					m_magnitudes[i + 1] < threshold)
				{
					// found the magnitude index, so now interpolate linearly to find the frequency
					freq = (GetBinCenterFrequency(i + 1) - GetBinCenterFrequency(i))
						* ((m_magnitudes[i] - threshold) / (m_magnitudes[i] - m_magnitudes[i + 1]));
					freq += GetBinCenterFrequency(i);
					return freq;
				}
			}

			return freq;
		}

		/// <summary>
		/// Calculates a feature vector of the spectral bands (using ERB bands) for an input AudioFile.
		/// Uses an FFT size of 1024, with a hop of 1/2 the FFT size. 
		/// Each hop size of the frequency spectrum will be converted from linear to mel and then
		/// averaged over each mel band. At the end, all hop frames are averaged in order to create
		/// a single frame.
		/// </summary>
		public static float[] CalculateSpectralBands(AudioFile audioFile)
		{
			// Create a list of each hop's spectral band feature frame
			var spectralBandFrames = new List<float[]>();
			
			const uint FFT_SIZE = 1024;
			const uint FFT_HOP_SIZE = FFT_SIZE / 2;
			float sampleRate = audioFile.SampleRate;

			// Band.Bands is shared static state, so concurrent calls would overwrite each other's
			// bin counts.
			Band.InitializeERBBands(0, sampleRate / 2);

			for (int i = 0; i < Band.Bands.Length; ++i)
				Band.Bands[i].NumFFTBins = 0; // initialize num fft bins to 0 before calculating

			// initialize our band map, which maps a fft bin index to a mel band number
			var fftBinBandMap = new int[FFT_SIZE / 2 + 1];
			int tmp = 0;
			for (int i = 0; i < fftBinBandMap.Length; ++i)
			{
				// get the frequency of this bin
				float freq = i * sampleRate / FFT_SIZE;
				// Each FFT bin goes to the first band whose centre frequency is at or above it. At
				// 44100 Hz, bin 10 lies at about 430.7 Hz.
				while (freq > Band.Bands[tmp].CenterFreq)
				{
					tmp++;
				}
				fftBinBandMap[i] = tmp;
				Band.Bands[tmp].NumFFTBins++;
			}

			uint start = 0;
			uint size = FFT_SIZE;
			
			// divide the size by half, since we are going to do a hop size that's half the
			// fft size
			uint numHops = (uint) Math.Ceiling((float)audioFile.Frames / (float)FFT_HOP_SIZE);
			for (uint j = 0; j < numHops; ++j)
			{
				start = FFT_HOP_SIZE * j;
				
				var data = new float[size];
				for (uint i = 0; i < FFT_SIZE; ++i)
				{
					if (start + i < audioFile.Frames)
					{
						data[i] = audioFile.Data[i + start];
					}
					else
					{
						data[i] = 0.0f; // pad
					}
				}
				
				// calculate the fft
				Spectrum spec = Fourier.MagnitudeSpectrum(data);
				
				// now convert the spectrum from linear frequency to mel frequency
				var mel = new float[Band.NumBands];
				for (int i = 0; i < spec.Magnitudes.Length; ++i)
				{
					// divide the magnitude by N/2. This is different than Essentia's
					// FFT implementation, which doesn't divide by N/2! Dividing by N/2 means that this spectrum
					// data is almost exactly in the range of 0.0 - 1.0, whereas if you don't divide by N/2 then
					// the values start out quite large...
					spec.Magnitudes[i] /= (FFT_SIZE / 2);
					
					mel[fftBinBandMap[i]] += spec.Magnitudes[i];
				}
				
				// divide each mel band by the total number of fft bins assigned to it, and store the mel magnitudes
				// and average over time
				for (int i = 0; i < mel.Length; ++i)
				{
					// A band that received no FFT bins has a count of 0. Its value becomes 0/0,
					// which is NaN in float arithmetic.
					mel[i] /= Band.Bands[i].NumFFTBins;
				}
				spectralBandFrames.Add(mel);
			}

			// A file with zero frames gives no hops, and the average then divides by a count of
			// zero.
			return CalculateAverageFrames(ref spectralBandFrames);
		}

		/// <summary>
		/// Given a list of spectral band features, this method will return a feature vector which
		/// is an average of all the frames.
		/// </summary>
		public static float[] CalculateAverageFrames(ref List<float[]> spectralBands)
		{
			var features = new float[Band.NumBands];
			for (int i = 0; i < Band.NumBands; ++i)
			{
				float feature = 0.0f;
				for (int j = 0; j < spectralBands.Count; ++j)
				{
					feature += (spectralBands[j])[i];
				}
				feature /= spectralBands.Count;
				features[i] = feature;
			}

			return features;
		}

		/// <summary>
		/// This method will do spline interpolation on a set of x-y pairs
		/// </summary>
		void Spline(float[] x, float[] y, ref float[] y2)
		{
			int n = x.Length;
			
			float sig, p, qn, un;
			var u = new float[n];
			
			y2[0] = u[0] = 0.0f;
			for (int i = 1; i < n - 1; ++i)
			{
				sig = (x[i] - x[i - 1]) / (x[i + 1] - x[i - 1]);
				p = sig * y2[i - 1] + 2.0f;
				y2[i] = (sig - 1.0f) / p;
				u[i] = (y[i + 1] - y[i]) / (x[i + 1] - x[i]) - (y[i] - y[i - 1]) / (x[i] - x[i - 1]);
				u[i] = (6.0f * u[i] / (x[i + 1] - x[i - 1]) - sig * u[i - 1]) / p;
			}
			
			qn = un = 0.0f;
			y2[n - 1] = (un - qn * u[n - 2]) / (qn * y2[n - 2] + 1.0f);
			
			for (int k = n - 2; k > 0; --k)
			{
				y2[k] = y2[k] * y2[k + 1] + u[k];
			}
		}
		
		/// <summary>
		/// This method will use cubic splines to do interpolation to find y at x
		/// </summary>
		void Splint(float[] xa, float[] ya, float[] y2a, float x, ref float y)
		{
			int n = xa.Length;
			
			y = float.MaxValue;
			int k;
			
			int klo = 0;
			int khi = n - 1;
			
			while (khi - klo > 1)
			{
				k = (khi + klo) >> 1;
				if (xa[k] > x)
				{
					khi = k;
				}
				else
				{
					klo = k;
				}
			}
			
			float h = xa[khi] - xa[klo];
			if (h == 0.0)
			{
				return;
			}
			
			float a, b;
			a = (xa[khi] - x) / h;
			b = (x - xa[klo]) / h;
			y = a * ya[klo] + b * ya[khi] +
				((a * a * a - a) * y2a[klo] + (b * b * b - b) * y2a[khi]) * (h * h) / 6.0f;
		}
		
		private float[] m_magnitudes;
		private float[] m_phases;
		private float m_sampleRate;
		private uint m_offset;
		private SpectrumType m_type;
		private SpectrumScale m_scale;
	}
}
