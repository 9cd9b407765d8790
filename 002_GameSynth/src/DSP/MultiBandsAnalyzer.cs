/*
 * Learns statistics of a sound's band envelopes and synthesizes noise from them. Analyze splits
 * the normalized wave into band-pass bands and turns each into a per-frame dB envelope. It stores
 * each band's mean and variance plus the moments of that envelope's own subbands. Process drives
 * band-filtered noise with gains built from those moments, and Write dumps them as C#-style text.
 * Analyze must run first, with the same band, subband, frequency and Order settings, since both
 * readers index the stored moments by band and subband. A separate FFT-based pair of methods keeps
 * a mean magnitude spectrum and per-bin envelope spectra.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using GameSynth.Data;

namespace GameSynth.DSP
{
    public class MultiBandsAnalyzer
    {
        /// <summary>
        /// Frame length in samples for every framing step here; the hop is always WinSize / 2.
        /// </summary>
        public int WinSize { get; set; }
        public int NumberOfBands { get; set; }
        public float MinFrequency { get; set; }
        public float MaxFrequency { get; set; }
        public int NumberOfSubbands { get; set; }
        public float SubbandMinFrequency { get; set; }
        public float SubbandMaxFrequency { get; set; }
        /// <summary>
        /// Filter order passed to every ButterBandpass this class builds.
        /// </summary>
        public UInt32 Order { get; set; }

        /// <summary>
        /// Per band, one (mean, variance) pair for each subband of that band's mean-removed dB
        /// envelope.
        /// </summary>
        List<List<Tuple<float, float>>> m_subbandsMoments;
        /// <summary>
        /// Per band, the (mean, variance) of its frame-by-frame dB envelope.
        /// </summary>
        List<Tuple<float, float>> m_bandsMoments;
        /// <summary>
        /// Sample rate of the last analysed file, kept for WriteTimeDomain.
        /// </summary>
        float m_fs;
        /// <summary>
        /// Set by FFTAnalysis and read by FFTProcess: the WinSize / 2 + 1 mean bin magnitudes.
        /// </summary>
        float[] m_meanMagSpectrum;
        /// <summary>
        /// One magnitude spectrum per bin, describing how that bin's magnitude deviates over time.
        /// </summary>
        List<float[]> m_envMagSpectra;

        public MultiBandsAnalyzer() { }

        public void Analyze(WaveFile waveFile)
        {
            TimeDomainAnalysis(waveFile);
        }

        public void Write(string path)
        {
            WriteTimeDomain(path);
        }
        
        public float[] Process(float dur, float sampleRate)
        {
            return ProcessTimeDomain(dur, sampleRate);
        }

        /// <summary>
        /// Resynthesizes noise from the FFT-path fields. It turns each bin's stored spectrum into a
        /// time envelope by inverse transform with random phases. It then reshapes windowed white
        /// noise frame by frame so each bin's magnitude becomes its mean plus the current envelope
        /// value, and overlap-adds the frames.
        /// </summary>
        float[] FFTProcess(float dur, float sampleRate)
        {
            int hopSize = WinSize / 2;
            // A fixed seed makes the random phases and white noise repeat on every call.
            var rnd = new Random(12388);
            List<float[]> envs = new List<float[]>();
            // Each magResp holds one more entry than the FFT length used to build it, so size
            // recovers that length (the padded frame count).
            int size = m_envMagSpectra[0].Length - 1;
            var fft = new CylerelFFT2(size);

            // Generate envelopes.
            for (int i = 0; i < m_envMagSpectra.Count; i++)
            {
                var magSpec = m_envMagSpectra[i];

                // Interleaved real/imaginary pairs, the layout this code reads and writes for
                // CylerelFFT2 data.
                var ifftSrc = new float[size * 2];

                for (int j = 0; j < magSpec.Length - 1; j++)
                {
                    var mag = magSpec[j];
                    var phase = (rnd.NextDouble() * 2 * Math.PI);

                    float xCoef = (float)(Math.Cos(phase) * mag);
                    float yCoef = (float)(Math.Sin(phase) * mag);

                    ifftSrc[j * 2] = xCoef;
                    ifftSrc[j * 2 + 1] = yCoef;

                    // Also writes the conjugate pair at the position mirrored from the end of the
                    // array; bin 0 is not mirrored.
                    if (j > 0)
                    {
                        var i2 = ifftSrc.Length - j * 2;
                        ifftSrc[i2] = xCoef;
                        ifftSrc[i2 + 1] = -yCoef;
                    }
                }

                ifftSrc = fft.IFFT(ifftSrc);

                var env = new float[size];
                for (int j = 0; j < size; j++)
                {
                    // Keeps only the real part of each inverse-transformed sample.
                    env[j] = ifftSrc[j * 2];
                }

                envs.Add(env);
            }

            // Prepare for convolution.
            fft = new CylerelFFT2(WinSize);

            var meanSpec = new float[WinSize];
            for (int i = 0; i < m_meanMagSpectrum.Length; i++)
            {
                var val = m_meanMagSpectrum[i];
                meanSpec[i] = val;
                if (i > 0)
                    meanSpec[WinSize - i] = val;
            }

            // One hop per envelope value, so i / hopSize stays below size when indexing envs[k];
            // e.g. hop 512 and size 64 give 32768 samples in 64 frames.
            int resultSize = hopSize * size;
            var result = new float[resultSize];

            var whiteNoise = new float[resultSize];
            for (int i = 0; i < resultSize; i++)
            {
                whiteNoise[i] = (float)rnd.NextDouble() * 2 - 1;
            }

            // Convolution
            for (int i = 0; i < resultSize; i += hopSize)
            {
                var xx = new float[WinSize];

                // Frames are centred on i; e.g. WinSize 8 at i = 0 gives j = -4 and jMax = 4, so
                // four noise samples land in xx[4..7] and the rest stay zero.
                var j = i - WinSize / 2;
                var jMax = i + WinSize / 2;
                
                if (j < 0)
                {
                    Array.Copy(whiteNoise, 0, xx, -j, jMax);
                }
                else if (jMax > whiteNoise.Length)
                {
                    // Frames running past the end copy what remains and leave their tail zero.
                    Array.Copy(whiteNoise, j, xx, 0, whiteNoise.Length - j);
                }
                else
                {
                    Array.Copy(whiteNoise, j, xx, 0, WinSize);
                }

                // Windowing
                Window.ApplyWindow(xx, Window.WindowType.Hamming);
                xx = fft.FFT(fft.RealToComplex(xx));

                // Apply Modified Amplitude
                for (int k = 0; k < m_meanMagSpectrum.Length; k++)
                {
                    var mean = m_meanMagSpectrum[k];
                    // New magnitude is the bin's mean plus this frame's envelope value, clamped so
                    // it is never below 0.
                    var val = mean + envs[k][i / hopSize];
                    val = Math.Max(val, 0);
                    // The phase comes from the windowed noise spectrum, via Atan of imaginary over
                    // real.
                    var p = (float)Math.Atan(xx[k * 2 + 1] / xx[k * 2]);
                    xx[k * 2] = (float)Math.Cos(p) * val;
                    xx[k * 2 + 1] = (float)Math.Sin(p) * val;
                }

                // Rebuilds the upper half as the conjugate mirror of the lower half before the
                // inverse transform.
                for (int k = 2; k < xx.Length / 2; k += 2)
                {
                    xx[xx.Length - k] = xx[k];
                    xx[xx.Length - k + 1] = -xx[k + 1];
                }

                xx = fft.IFFT(xx);

                // Overlap add
                var m = j;
                var n = 0;

                // Overlap-adds the real parts (n steps by 2 over interleaved pairs); positions
                // outside result are skipped.
                while (m < jMax)
                {
                    if (m > -1 && m < result.Length)
                        result[m] += xx[n];

                    ++m;
                    n += 2;
                }
            }

            return result;
        }

        /// <summary>
        /// Short-time analysis with hop WinSize / 2. It averages the magnitude spectra of all
        /// frames, then takes each bin's deviation from that average across frames. Each bin's
        /// series is zero-padded to the next power of two and windowed, and its magnitude spectrum
        /// is kept.
        /// </summary>
        void FFTAnalysis(WaveFile waveFile)
        {
            float[] data = waveFile.Data;
            int hopSize = WinSize / 2;

            var fft = new CylerelFFT2(WinSize);
            List<float[]> spectra = new List<float[]>();

            for (int i = 0; i < data.Length; i += hopSize)
            {
                var wavePart = new float[WinSize];
                // The final frames are shorter than WinSize, and the rest of wavePart stays zero.
                var partSize = Math.Min(WinSize, data.Length - i);

                Array.Copy(data, i, wavePart, 0, partSize);

                // Windowing
                Window.ApplyWindow(wavePart, Window.WindowType.Hamming);

                var result = fft.FFT(fft.RealToComplex(wavePart));

                wavePart = new float[WinSize / 2 + 1];
                for (int j = 0; j < wavePart.Length; j++)
                {
                    float real = result[j * 2];
                    float imag = result[j * 2 + 1];

                    float x = real * real + imag * imag;

                    // Magnitude is the square root of power, except that powers at or below 1e-21
                    // are kept unchanged.
                    if (x > 1e-21f)
                        x = (float)Math.Sqrt(x);

                    wavePart[j] = x;
                }

                spectra.Add(wavePart);
            }

            // Calculate the mean magnitude spectrum.
            float[] meanMagSpec = new float[spectra[0].Length];
            for (int i = 0; i < spectra.Count; i++)
            {
                var spec = spectra[i];
                for (int j = 0; j < spec.Length; j++)
                {
                    // Running mean over frames; e.g. magnitudes 2 then 4 give 2, then 2 + (4 - 2)
                    // / 2 = 3.
                    meanMagSpec[j] += (spec[j] - meanMagSpec[j]) / (i + 1);
                }
            }

            // Calculate the mag envs.
            int size = Convert.ToInt32(MathUtils.NextPowerOf2(spectra.Count));

            // Make dimension matrix. size = freq, columns = magnitudes.
            List<List<float>> magDeviations = new List<List<float>>();

            // Transposes frames into one list per bin, holding that bin's deviation from the mean
            // in each frame.
            for (int i = 0; i < spectra.Count; i++)
            {
                var spec = spectra[i];
                if (i == 0)
                {
                    for (int j = 0; j < spec.Length; j++)
                    {
                        magDeviations.Add(new List<float>() { spec[j] - meanMagSpec[j] });
                    }
                }
                else
                {
                    for (int j = 0; j < spec.Length; j++)
                    {
                        magDeviations[j].Add(spec[j] - meanMagSpec[j]);
                    }
                }
            }

            // Pad magnitudes as the power of 2.
            foreach (var magDev in magDeviations)
            {
                while (magDev.Count < size)
                    magDev.Add(0f);
            }

            // Calculate the magnitude responses.
            List<float[]> magResps = new List<float[]>();

            fft = new CylerelFFT2(size);

            foreach (var magDev in magDeviations)
            {
                var src = magDev.ToArray();
                Window.ApplyWindow(src, Window.WindowType.Hamming);

                var result = fft.FFT(fft.RealToComplex(src));

                var magResp = new float[result.Length / 2 + 1];
                // Stops one entry short, so the last entry of each magResp stays 0.
                for (int i = 0; i < magResp.Length - 1; i++)
                {
                    float real = result[i * 2];
                    float imag = result[i * 2 + 1];

                    float x = real * real + imag * imag;

                    if (x > 1e-21f)
                        x = (float)Math.Sqrt(x);

                    magResp[i] = x;
                }

                magResps.Add(magResp);
            }

            m_meanMagSpectrum = meanMagSpec;
            m_envMagSpectra = magResps;
        }

        /// <summary>
        /// Spaces n points evenly on 0..1 and maps each through the FrequencyWide scale between low
        /// and high, with both ends included; e.g. n = 3 maps 0, 0.5 and 1. n must be at least 2,
        /// since the step is 1 / (n - 1).
        /// </summary>
        List<float> GetBandsFrequencies(int n, float low, float high)
        {
            var delta = 1f / (n - 1);

            var bandsFreqs = new List<float>(n);
            for (int i = 0; i < n; i++)
            {
                bandsFreqs.Add(AudioUtils.InnerValueToDisplayValue(i * delta, NumberParameter.Scale.FrequencyWide, low, high));
            }

            return bandsFreqs;
        }

        float[][] GetSubbands(WaveFile waveFile, List<float> bandsFrequencies)
        {
            // Normalizes a copy, so waveFile.Data keeps its original values.
            var wave = (float[])waveFile.Data.Clone();

            Converter.Normalize(wave);

            return GetSubbands(wave, waveFile.SampleRate, bandsFrequencies);
        }

        /// <summary>
        /// Runs the whole wave through a fresh band-pass filter per frequency, with low and high
        /// both set to that frequency. This yields one filtered signal per band, each as long as
        /// the wave.
        /// </summary>
        float[][] GetSubbands(float[] wave, float fs, List<float> bandsFrequencies)
        {
            var subbands = new float[bandsFrequencies.Count][];

            for (int i = 0; i < bandsFrequencies.Count; i++)
            {
                subbands[i] = new float[wave.Length];
                var freq = bandsFrequencies[i];

                var bandPass = new ButterBandpass(Order, freq, freq, fs);

                for (int j = 0; j < wave.Length; j++)
                {
                    subbands[i][j] = bandPass.Tick(wave[j]);
                }
            }


            return subbands;
        }

        List<float[][]> GetColumns(float[][] subbands)
        {
            List<float[][]> columns = new List<float[][]>();

            int hopSize = WinSize / 2;
            foreach (var subband in subbands)
            {
                // Works on a copy, since MathUtils.ZeroPad receives the array by ref.
                var zeroPad = subband.ToArray();

                MathUtils.ZeroPad(ref zeroPad);

                columns.Add(GetColumn(zeroPad, WinSize, hopSize));
            }

            return columns;
        }

        /// <summary>
        /// Cuts data into frames of up to winSize samples starting every hopSize, so frames near
        /// the end are shorter; e.g. 10 samples with winSize 4 and hop 2 give lengths 4, 4, 4, 4
        /// and 2.
        /// </summary>
        float[][] GetColumn(float[] data, int winSize, int hopSize)
        {
            List<float[]> columns = new List<float[]>();

            // Put data into a column.
            for (int i = 0; i < data.Length; i += hopSize)
            {
                List<float> column = new List<float>(winSize);

                for (int j = i; j < i + winSize && j < data.Length; j++)
                {
                    column.Add(data[j]);
                }
                columns.Add(column.ToArray());
            }

            return columns.ToArray();
        }

        void ApplyHamming(List<float[][]> data)
        {
            // Apply Hamming window.
            foreach (var dataCol in data)
            {
                foreach (var magnitudes in dataCol)
                {
                    Window.ApplyWindow(magnitudes, Window.WindowType.Hamming);
                }
            }
        }

        List<float[]> GetEnvelopes(List<float[][]> data, Func<float, float> func)
        {
            // Get Envelopes.
            List<float[]> envelopes = new List<float[]>();
            foreach (var dataCol in data)
            {
                envelopes.Add(Envelope(dataCol, func));
            }

            return envelopes;
        }

        /// <summary>
        /// One value per frame: the mean of func over that frame's samples.
        /// </summary>
        float[] Envelope(float[][] columns, Func<float, float> func)
        {
            var vals = new List<float>();
            foreach (var col in columns)
            {
                vals.Add(Moments(col, func).Item1);
            }

            return vals.ToArray();
        }
        
        /// <summary>
        /// Single-pass mean and variance (Welford's update), returning (mean, sum of squared
        /// deviations / length). E.g. for [1, 3] the mean goes 1 then 2 and the sum gains 0 then (3
        /// - 2)(3 - 1) = 2, giving (2, 1). Empty data returns mean 0 and a NaN variance.
        /// </summary>
        Tuple<float, float> Moments(float[] data, Func<float, float> func)
        {
            float mean = 0f;
            float sd = 0f;

            for (int i = 0; i < data.Length; i++)
            {
                var mean2 = mean;
                var val = func(data[i]);
                mean += (val - mean) / (i + 1);
                sd += (val - mean) * (val - mean2);
            }

            return new Tuple<float, float>(mean, sd / data.Length);
        }
        
        /// <summary>
        /// Synthesizes dur seconds from one shared noise source split by the band filters. Each
        /// band's level follows a ramp whose target is redrawn every 15 samples from the analysed
        /// moments.
        /// </summary>
        float[] ProcessTimeDomain(float dur, float sampleRate)
        {
            // Convert.ToInt32 rounds the product to the nearest sample count.
            int sampleLen = Convert.ToInt32(dur * sampleRate);
            var result = new float[sampleLen];

            var bandFreq = GetBandsFrequencies(NumberOfBands, MinFrequency, MaxFrequency);
            var subbandFreq = GetBandsFrequencies(NumberOfSubbands, SubbandMinFrequency, SubbandMaxFrequency);

            var bands = new List<ButterBandpass>();
            var subbands = new List<List<ButterBandpass>>();

            // Each band gets its own band filter and its own set of subband filters, whose state
            // carries across the whole output.
            foreach (var f in bandFreq)
            {
                bands.Add(new ButterBandpass(Order, f, f, sampleRate));

                var subbandBands = new List<ButterBandpass>();
                foreach (var sf in subbandFreq)
                {
                    subbandBands.Add(new ButterBandpass(Order, sf, sf, sampleRate));
                }

                subbands.Add(subbandBands);
            }

            // Not seeded with a fixed value, so the output is not repeatable.
            var rnd = new Random();
            var colorNoise = new APUNoise((ushort)rnd.Next(1000));
            var normRnd = new NormalRandom(rnd.Next(100000));
            LineRamp[] ramps = new LineRamp[bands.Count];
            for (int i = 0; i < bands.Count; i++)
            {
                ramps[i] = new LineRamp(0f, 15);
            }

            for (int i = 0; i < sampleLen; i++)
            {
                float x = 0;
                var col = colorNoise.NextSignedFloat();
                for (int j = 0; j < bands.Count; j++)
                {
                    // Targets are refreshed every 15 samples, starting at sample 0, the same 15
                    // that is passed to each LineRamp.
                    if (i % 15 == 0)
                    {
                        float mean = m_bandsMoments[j].Item1;
                        // One Gaussian draw per band per update, fed to every subband filter of
                        // that band.
                        var sample = (float)normRnd.Tick();
                        for (int k = 0; k < subbands[j].Count; k++)
                        {
                            var sd = (float)Math.Sqrt(m_subbandsMoments[j][k].Item2);
                            // The band mean in dB plus each subband's filtered Gaussian noise,
                            // scaled by that subband's standard deviation and offset by its mean.
                            mean += (subbands[j][k].Tick(sample) * sd + m_subbandsMoments[j][k].Item1);
                        }

                        // The summed dB level becomes a linear ramp target.
                        ramps[j].SetTarget(Converter.DBToLinear(mean));
                    }
                    
                    // The shared noise sample, scaled by this band's ramp, goes through the band
                    // filter and is summed.
                    x += bands[j].Tick(col * ramps[j].Tick());
                }
                
                var abs = Math.Abs(x);
                // Soft saturation x|x| / (x² + 1) keeps output inside (-1, 1): x = 1 gives 0.5, x
                // = 3 gives 0.9, and small inputs come out near x squared in size.
                result[i] = (x * abs) / (abs * abs + 1);
            }
            
            return result;

        }

        /// <summary>
        /// Fills m_bandsMoments and m_subbandsMoments from one file. It frames each band signal,
        /// turns each windowed frame into its mean dB magnitude, removes each band envelope's mean,
        /// then band-splits the envelope and measures each subband.
        /// </summary>
        void TimeDomainAnalysis(WaveFile waveFile)
        {
            var fs = m_fs = waveFile.SampleRate;
            var bandFreq = GetBandsFrequencies(NumberOfBands, MinFrequency, MaxFrequency);

            // Suppose that input wave is freq normalized.
            var subbands = GetSubbands(waveFile, bandFreq);
            var columns = GetColumns(subbands);
            ApplyHamming(columns);
            var envelopes = GetEnvelopes(columns, (v) => Converter.LinearToDB(Math.Abs(v)));

            var bandsMoments = new List<Tuple<float, float>>();
            foreach (var env in envelopes)
            {
                // Mean and standard deviation will be used to simulate the noise.
                var moments = Moments(env, (v) => v);
                bandsMoments.Add(moments);

                // The band's mean is removed through MathUtils.ArrayExpr before the subbands are
                // taken.
                MathUtils.ArrayExpr(env, (v) => (v - moments.Item1));
            }

            // Sample the random noise using the similar manner above.
            var subbandFreqs = GetBandsFrequencies(NumberOfSubbands, SubbandMinFrequency, SubbandMaxFrequency);
            var subbandsToLearn = new List<float[][]>();
            var subMoments = new List<List<Tuple<float, float>>>();
            foreach (var env in envelopes)
            {
                // The subband filters are designed at the audio sample rate fs and applied to the
                // envelope.
                var ssubbands = GetSubbands(env, fs, subbandFreqs);

                var smoments = new List<Tuple<float, float>>();
                foreach (var s in ssubbands)
                {
                    smoments.Add(Moments(s, (v) => v));
                }

                subMoments.Add(smoments);

                subbandsToLearn.Add(ssubbands);
            }

            m_subbandsMoments = subMoments;
            m_bandsMoments = bandsMoments;
        }

        /// <summary>
        /// Writes the model as C#-style assignment statements. It requires a prior Analyze, since
        /// both moment lists are enumerated.
        /// </summary>
        void WriteTimeDomain(string path)
        {
            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.WriteLine("OriginalSampleRate = " + m_fs + ";");
                sw.WriteLine("Bands = " + NumberOfBands + ";");
                sw.WriteLine("Subbands = " + NumberOfSubbands + ";");
                sw.WriteLine("OriginalWindowSize = " + WinSize + ";");
                sw.WriteLine("OriginalHopSize = " + WinSize / 2 + ";");
                sw.WriteLine("Order = " + Order + ";");

                sw.Write("BandsFrequencies = new List<float>(){");
                foreach (float f in GetBandsFrequencies(NumberOfBands, MinFrequency, MaxFrequency))
                {
                    sw.Write(f.ToString() + "f,");
                }
                sw.WriteLine("};");

                sw.Write("SubbandsFrequencies = new List<float>(){");
                foreach (float f in GetBandsFrequencies(NumberOfSubbands, SubbandMinFrequency, SubbandMaxFrequency))
                {
                    sw.Write(f.ToString() + "f,");
                }
                sw.WriteLine("};");

                sw.Write("BandsMeanDB = new List<float>(){");

                foreach (var m in m_bandsMoments)
                {
                    sw.Write(m.Item1 + "f,");
                }
                sw.WriteLine("};");

                // Only the variances (Item2) of the subband moments are written, one inner list
                // per band.
                sw.WriteLine("SubbandVariance = new List<List<float>> (){");
                foreach (var subM in m_subbandsMoments)
                {
                    sw.Write("new List<float>(){");
                    foreach (var m in subM)
                    {
                        sw.Write(m.Item2 + "f,");
                    }
                    sw.WriteLine("},");
                }
                sw.WriteLine("};");

                sw.Flush();
            }
        }
    }
}
