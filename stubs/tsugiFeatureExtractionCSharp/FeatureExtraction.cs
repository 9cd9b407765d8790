// Stands in for the maker's feature-extraction library (namespace tsugiFeatureExtractionCSharp;
// the code also names it cylerelFeatureExtractionCSharp). Real analysis in managed code: RMS
// amplitude, noisiness as the spectral flatness of the cepstrally whitened spectrum, pitch by the
// YIN method, onsets by spectral flux with peak picking, and a beat tracker that autocorrelates an
// onset envelope. Offline analyzers return 0 on success, 1 for invalid parameters (with a message)
// and 2 when the progress callback asks to stop (returns true).
using System;
using System.Collections.Generic;

namespace tsugiFeatureExtractionCSharp
{
    /// <summary>Receives the progress (0 to 1); returning true cancels the analysis.</summary>
    public delegate bool ProgressCallback(float progress);

    public class AmplitudeAnalysisSetting : IDisposable
    {
        public AmplitudeAnalysisSetting(uint frameSize, uint hopSize, double noiseFloor)
        {
            FrameSize = frameSize;
            HopSize = hopSize;
            NoiseFloor = noiseFloor;
        }

        internal uint FrameSize { get; private set; }
        internal uint HopSize { get; private set; }
        internal double NoiseFloor { get; private set; }

        public void Dispose()
        {
        }
    }

    public class NoisinessAnalysisSetting : IDisposable
    {
        public NoisinessAnalysisSetting(uint frameSize, uint hopSize, double sensitivity, double noiseFloor)
        {
            FrameSize = frameSize;
            HopSize = hopSize;
            Sensitivity = sensitivity;
            NoiseFloor = noiseFloor;
        }

        internal uint FrameSize { get; private set; }
        internal uint HopSize { get; private set; }
        internal double Sensitivity { get; private set; }
        internal double NoiseFloor { get; private set; }

        public void Dispose()
        {
        }
    }

    public class PitchAnalysisSetting : IDisposable
    {
        public PitchAnalysisSetting(uint frameSize, uint hopSize, uint sampleRate, double minPitch, double maxPitch, double sensitivity, double noiseFloor)
        {
            FrameSize = frameSize;
            HopSize = hopSize;
            SampleRate = sampleRate;
            MinPitch = minPitch;
            MaxPitch = maxPitch;
            Sensitivity = sensitivity;
            NoiseFloor = noiseFloor;
        }

        internal uint FrameSize { get; private set; }
        internal uint HopSize { get; private set; }
        internal uint SampleRate { get; private set; }
        internal double MinPitch { get; private set; }
        internal double MaxPitch { get; private set; }
        internal double Sensitivity { get; private set; }
        internal double NoiseFloor { get; private set; }

        public void Dispose()
        {
        }
    }

    public class EventDetectionAnalysisSetting : IDisposable
    {
        /// <param name="minInterval">Shortest time between two events, in samples.</param>
        public EventDetectionAnalysisSetting(int winSize, int hopSize, double sensitivity, uint minInterval, double noiseThreshold)
        {
            WinSize = winSize;
            HopSize = hopSize;
            Sensitivity = sensitivity;
            MinInterval = minInterval;
            NoiseThreshold = noiseThreshold;
        }

        internal int WinSize { get; private set; }
        internal int HopSize { get; private set; }
        internal double Sensitivity { get; private set; }
        internal uint MinInterval { get; private set; }
        internal double NoiseThreshold { get; private set; }

        public void Dispose()
        {
        }
    }

    /// <summary>A detected event: its time in samples and its strength (0 to 1).</summary>
    public struct Event
    {
        public long Time;
        public double Value;
    }

    public static class OfflineAnalyzer
    {
        /// <summary>RMS amplitude of each frame, one value per hop; frames below the noise floor give 0.</summary>
        public static int FollowAmplitude(float[] input, out float[] curve, AmplitudeAnalysisSetting setting, ProgressCallback callback, out string errorMessage)
        {
            return Analyze(input, setting.FrameSize, setting.HopSize, out curve, callback, out errorMessage,
                frame => (float)Analysis.Gate(Analysis.Rms(frame), setting.NoiseFloor));
        }

        /// <summary>Noisiness (0 tonal to 1 noise) of each frame, one value per hop.</summary>
        public static int GetNoisiness(float[] input, out float[] curve, NoisinessAnalysisSetting setting, ProgressCallback callback, out string errorMessage)
        {
            return Analyze(input, setting.FrameSize, setting.HopSize, out curve, callback, out errorMessage,
                frame => Analysis.Rms(frame) < setting.NoiseFloor ? 0f : (float)Analysis.Noisiness(frame, setting.Sensitivity, 4));
        }

        /// <summary>Fundamental frequency in Hz of each frame, one value per hop; unvoiced frames give 0.</summary>
        public static int GetPitchWithProgress(float[] input, out float[] curve, PitchAnalysisSetting setting, ProgressCallback callback, out string errorMessage)
        {
            if (setting.SampleRate == 0 || setting.MinPitch <= 0 || setting.MaxPitch <= setting.MinPitch)
            {
                curve = null;
                errorMessage = "The pitch range or the sample rate is not valid.";
                return 1;
            }
            return Analyze(input, setting.FrameSize, setting.HopSize, out curve, callback, out errorMessage,
                frame => Analysis.Rms(frame) < setting.NoiseFloor ? 0f :
                    (float)Analysis.Pitch(frame, setting.SampleRate, setting.MinPitch, setting.MaxPitch, setting.Sensitivity));
        }

        /// <summary>Onsets found by spectral flux: a peak of the flux above the local mean, the noise threshold and the minimum interval.</summary>
        public static int GetEvents(float[] input, out Event[] events, EventDetectionAnalysisSetting setting, ProgressCallback callback, out string errorMessage)
        {
            events = null;
            float[] flux;
            float[] level;
            int result = Analyze(input, (uint)Math.Max(0, setting.WinSize), (uint)Math.Max(0, setting.HopSize), out level, null, out errorMessage, frame => (float)Analysis.Rms(frame));
            if (result != 0)
                return result;

            int fftSize = Analysis.NextPowerOf2(setting.WinSize);
            // The analysis starts from silence, so a sound at the very start is an onset too.
            double[] previous = new double[fftSize / 2 + 1];
            int frames = level.Length;
            flux = new float[frames];
            for (int i = 0; i < frames; i++)
            {
                double[] magnitude = Analysis.Magnitude(Analysis.Frame(input, i * setting.HopSize, setting.WinSize), fftSize);
                double sum = 0;
                for (int k = 0; k < magnitude.Length; k++)
                    sum += Math.Max(0, magnitude[k] - previous[k]);
                flux[i] = (float)sum;
                previous = magnitude;
                if (callback != null && callback((float)(i + 1) / frames))
                    return 2;
            }

            float maxFlux = 0;
            foreach (float f in flux)
                maxFlux = Math.Max(maxFlux, f);
            List<Event> found = new List<Event>();
            if (maxFlux > 0)
            {
                // Higher sensitivity lowers how far above its neighbourhood a peak must stand.
                double factor = 1.0 + (1.0 - Math.Max(0, Math.Min(1, setting.Sensitivity))) * 4.0;
                const int NEIGHBOURS = 8;
                long lastTime = long.MinValue;
                for (int i = 0; i < frames; i++)
                {
                    if (level[i] < setting.NoiseThreshold)
                        continue;
                    bool isPeak = (i == 0 || flux[i] > flux[i - 1]) && (i == frames - 1 || flux[i] >= flux[i + 1]);
                    if (!isPeak)
                        continue;
                    double mean = 0;
                    int count = 0;
                    for (int j = Math.Max(0, i - NEIGHBOURS); j <= Math.Min(frames - 1, i + NEIGHBOURS); j++, count++)
                        mean += flux[j];
                    mean /= count;
                    if (flux[i] < mean * factor || flux[i] < maxFlux * 0.01)
                        continue;
                    // What frame i adds to frame i - 1 is its last hop, where the onset lies.
                    long time = i == 0 ? 0 : (long)i * setting.HopSize + setting.WinSize - setting.HopSize;
                    if (lastTime != long.MinValue && time - lastTime < setting.MinInterval)
                        continue;
                    found.Add(new Event { Time = time, Value = flux[i] / maxFlux });
                    lastTime = time;
                }
            }
            events = found.ToArray();
            return 0;
        }

        /// <summary>Runs measure on the frame starting at each hop; the curve has at least two points.</summary>
        private static int Analyze(float[] input, uint frameSize, uint hopSize, out float[] curve, ProgressCallback callback, out string errorMessage, Func<float[], float> measure)
        {
            curve = null;
            errorMessage = "";
            if (input == null || input.Length == 0)
            {
                errorMessage = "There is no audio data to analyse.";
                return 1;
            }
            if (frameSize == 0 || hopSize == 0)
            {
                errorMessage = "The frame size and the interval must be greater than zero.";
                return 1;
            }
            int frames = Math.Max(2, (int)((input.Length + hopSize - 1) / hopSize));
            float[] result = new float[frames];
            for (int i = 0; i < frames; i++)
            {
                result[i] = measure(Analysis.Frame(input, i * hopSize, (int)frameSize));
                if (callback != null && callback((float)(i + 1) / frames))
                    return 2;
            }
            curve = result;
            return 0;
        }
    }

    /// <summary>Follows the RMS amplitude of the last winSize samples, updated every hopSize samples.</summary>
    public class EnvelopeFollower : IDisposable
    {
        private readonly SlidingFrame m_frame;
        private readonly float m_noiseFloor;
        private double m_amplitude;

        public EnvelopeFollower(uint winSize, uint hopSize, float noiseFloor)
        {
            m_frame = new SlidingFrame(winSize, hopSize);
            m_noiseFloor = noiseFloor;
        }

        public void Tick(float sample)
        {
            if (m_frame.Push(sample))
                m_amplitude = Analysis.Gate(Analysis.Rms(m_frame.Current), m_noiseFloor);
        }

        public double FollowAmplitude()
        {
            return m_amplitude;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Follows the pitch (Hz) of the last winSize samples, updated every hopSize samples; 0 while unvoiced.</summary>
    public class PitchFollower : IDisposable
    {
        private readonly SlidingFrame m_frame;
        private readonly double m_minPitch, m_maxPitch, m_sensitivity, m_noiseFloor;
        private readonly uint m_sampleRate;
        private double m_pitch;

        public PitchFollower(uint winSize, uint hopSize, float minPitch, float maxPitch, uint sampleRate, float sensitivity, float noiseFloor = 0f)
        {
            m_frame = new SlidingFrame(winSize, hopSize);
            m_minPitch = minPitch;
            m_maxPitch = maxPitch;
            m_sampleRate = sampleRate;
            m_sensitivity = sensitivity;
            m_noiseFloor = noiseFloor;
        }

        public void Tick(float sample)
        {
            if (m_frame.Push(sample))
            {
                float[] frame = m_frame.Current;
                m_pitch = Analysis.Rms(frame) < m_noiseFloor ? 0 : Analysis.Pitch(frame, m_sampleRate, m_minPitch, m_maxPitch, m_sensitivity);
            }
        }

        public double GetPitch()
        {
            return m_pitch;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Follows the noisiness (0 tonal to 1 noise) of the last winSize samples, updated every hopSize samples.</summary>
    public class Noisiness : IDisposable
    {
        private readonly SlidingFrame m_frame;
        private readonly double m_sensitivity, m_noiseFloor;
        private readonly int m_cepstrumLength;
        private double m_noisiness;

        public Noisiness(uint winSize, uint hopSize, float sensitivity, float noiseFloor, int cepstrumLength)
        {
            m_frame = new SlidingFrame(winSize, hopSize);
            m_sensitivity = sensitivity;
            m_noiseFloor = noiseFloor;
            m_cepstrumLength = cepstrumLength;
        }

        public void Tick(float sample)
        {
            if (m_frame.Push(sample))
            {
                float[] frame = m_frame.Current;
                m_noisiness = Analysis.Rms(frame) < m_noiseFloor ? 0 : Analysis.Noisiness(frame, m_sensitivity, m_cepstrumLength);
            }
        }

        public double GetNoisiness()
        {
            return m_noisiness;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Estimates the tempo (BPM) of the samples fed to Tick: an onset envelope (the rise of the
    /// frame energy every HopSize samples over WinSize-sample frames) of the last few seconds is
    /// autocorrelated, and the strongest lag within MinBPM..MaxBPM, weighted by a tempo prior
    /// centred on 120 BPM (one octave wide) against half- and double-tempo errors, gives the tempo.
    /// The callers give no sample rate, so 44100 Hz is assumed.
    /// </summary>
    public class BeatTracker
    {
        private const double SAMPLE_RATE = 44100.0;
        private const double HISTORY_SECONDS = 6.0;

        private SlidingFrame m_frame;
        private List<float> m_onsets = new List<float>();
        private double m_lastEnergy;
        private double m_tempo;
        private int m_historyLength;

        public int HopSize { get; set; }
        public int WinSize { get; set; }
        public float MinBPM { get; set; }
        public float MaxBPM { get; set; }
        public float NoiseFloor { get; set; }
        public float Sensitivity { get; set; }

        public void Initialize()
        {
            m_frame = new SlidingFrame((uint)Math.Max(1, WinSize), (uint)Math.Max(1, HopSize));
            m_onsets = new List<float>();
            m_lastEnergy = 0;
            m_tempo = 0;
            m_historyLength = (int)(HISTORY_SECONDS * SAMPLE_RATE / Math.Max(1, HopSize));
        }

        public double Tick(float sample)
        {
            if (m_frame == null || !m_frame.Push(sample))
                return m_tempo;

            double energy = Analysis.Gate(Analysis.Rms(m_frame.Current), NoiseFloor);
            m_onsets.Add((float)Math.Max(0, energy - m_lastEnergy));
            m_lastEnergy = energy;
            if (m_onsets.Count > m_historyLength)
                m_onsets.RemoveAt(0);

            double framesPerSecond = SAMPLE_RATE / Math.Max(1, HopSize);
            double minBpm = Math.Max(1, Math.Min(MinBPM, MaxBPM)), maxBpm = Math.Max(MinBPM, MaxBPM);
            int minLag = Math.Max(1, (int)Math.Floor(60.0 * framesPerSecond / maxBpm));
            int maxLag = (int)Math.Ceiling(60.0 * framesPerSecond / minBpm);
            if (m_onsets.Count < maxLag * 2)
                return m_tempo;

            double[] strength = new double[maxLag + 2];
            int bestLag = 0;
            double best = 0;
            for (int lag = Math.Max(1, minLag - 1); lag <= maxLag + 1 && lag < m_onsets.Count; lag++)
            {
                double sum = 0;
                for (int i = lag; i < m_onsets.Count; i++)
                    sum += m_onsets[i] * m_onsets[i - lag];
                sum /= (m_onsets.Count - lag);
                double octaves = Math.Log(60.0 * framesPerSecond / lag / 120.0, 2);
                strength[lag] = sum * Math.Exp(-0.5 * octaves * octaves);
                if (lag >= minLag && lag <= maxLag && strength[lag] > best)
                {
                    best = strength[lag];
                    bestLag = lag;
                }
            }
            if (bestLag > 0)
            {
                // The peak lies between frames: parabolic interpolation over its neighbours.
                double lag = bestLag;
                double a = strength[bestLag - 1], b = strength[bestLag], c = strength[bestLag + 1];
                if (a - 2 * b + c < 0)
                    lag += 0.5 * (a - c) / (a - 2 * b + c);
                double bpm = 60.0 * framesPerSecond / lag;
                // The sensitivity sets how quickly the estimate follows a new measurement.
                double follow = Math.Max(0.05, Math.Min(1.0, Sensitivity));
                m_tempo = m_tempo == 0 ? bpm : m_tempo + (bpm - m_tempo) * follow;
            }
            return m_tempo;
        }
    }

    /// <summary>Keeps the last winSize samples and tells, every hopSize samples, that a frame is ready.</summary>
    internal class SlidingFrame
    {
        private readonly float[] m_buffer;
        private readonly uint m_hopSize;
        private int m_position;
        private uint m_sinceLast;

        internal SlidingFrame(uint winSize, uint hopSize)
        {
            m_buffer = new float[Math.Max(1u, winSize)];
            m_hopSize = Math.Max(1u, hopSize);
        }

        internal bool Push(float sample)
        {
            m_buffer[m_position] = sample;
            m_position = (m_position + 1) % m_buffer.Length;
            if (++m_sinceLast < m_hopSize)
                return false;
            m_sinceLast = 0;
            return true;
        }

        /// <summary>The last winSize samples, oldest first.</summary>
        internal float[] Current
        {
            get
            {
                float[] frame = new float[m_buffer.Length];
                int tail = m_buffer.Length - m_position;
                Array.Copy(m_buffer, m_position, frame, 0, tail);
                Array.Copy(m_buffer, 0, frame, tail, m_position);
                return frame;
            }
        }
    }

    internal static class Analysis
    {
        internal static float[] Frame(float[] input, long start, int size)
        {
            float[] frame = new float[size];
            for (int i = 0; i < size; i++)
            {
                long index = start + i;
                if (index >= 0 && index < input.Length)
                    frame[i] = input[index];
            }
            return frame;
        }

        internal static double Rms(float[] frame)
        {
            double sum = 0;
            foreach (float s in frame)
                sum += s * s;
            return frame.Length == 0 ? 0 : Math.Sqrt(sum / frame.Length);
        }

        internal static double Gate(double value, double noiseFloor)
        {
            return value < noiseFloor ? 0 : value;
        }

        internal static int NextPowerOf2(int n)
        {
            int p = 1;
            while (p < n)
                p <<= 1;
            return p;
        }

        /// <summary>In-place radix-2 FFT; re and im have a power-of-two length.</summary>
        internal static void Fft(double[] re, double[] im, bool inverse)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                    j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    double t = re[i]; re[i] = re[j]; re[j] = t;
                    t = im[i]; im[i] = im[j]; im[j] = t;
                }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double angle = 2 * Math.PI / len * (inverse ? 1 : -1);
                double wr = Math.Cos(angle), wi = Math.Sin(angle);
                for (int i = 0; i < n; i += len)
                {
                    double cr = 1, ci = 0;
                    for (int k = 0; k < len / 2; k++)
                    {
                        int a = i + k, b = i + k + len / 2;
                        double xr = re[b] * cr - im[b] * ci, xi = re[b] * ci + im[b] * cr;
                        re[b] = re[a] - xr; im[b] = im[a] - xi;
                        re[a] += xr; im[a] += xi;
                        double ncr = cr * wr - ci * wi;
                        ci = cr * wi + ci * wr;
                        cr = ncr;
                    }
                }
            }
            if (inverse)
            {
                for (int i = 0; i < n; i++)
                {
                    re[i] /= n;
                    im[i] /= n;
                }
            }
        }

        /// <summary>Magnitudes of bins 0..fftSize/2 of the Hann-windowed frame.</summary>
        internal static double[] Magnitude(float[] frame, int fftSize)
        {
            double[] re = new double[fftSize], im = new double[fftSize];
            for (int i = 0; i < frame.Length && i < fftSize; i++)
                re[i] = frame[i] * (0.5 - 0.5 * Math.Cos(2 * Math.PI * i / Math.Max(1, frame.Length - 1)));
            Fft(re, im, false);
            double[] magnitude = new double[fftSize / 2 + 1];
            for (int k = 0; k < magnitude.Length; k++)
                magnitude[k] = Math.Sqrt(re[k] * re[k] + im[k] * im[k]);
            return magnitude;
        }

        /// <summary>
        /// Spectral flatness (geometric over arithmetic mean) of the power spectrum once its
        /// envelope, the first cepstrumLength cepstral coefficients, is divided out: near 1 for
        /// noise, near 0 for tones. A higher sensitivity reads more noise: the flatness is raised
        /// to the power 2 * (1 - sensitivity).
        /// </summary>
        internal static double Noisiness(float[] frame, double sensitivity, int cepstrumLength)
        {
            int fftSize = NextPowerOf2(Math.Max(2, frame.Length));
            double[] magnitude = Magnitude(frame, fftSize);
            const double EPS = 1e-12;
            double[] re = new double[fftSize], im = new double[fftSize];
            for (int k = 0; k < fftSize; k++)
            {
                int bin = k <= fftSize / 2 ? k : fftSize - k;
                re[k] = Math.Log(magnitude[bin] * magnitude[bin] + EPS);
            }
            Fft(re, im, true);
            int keep = Math.Max(1, cepstrumLength);
            for (int q = keep; q <= fftSize - keep; q++)
            {
                re[q] = 0;
                im[q] = 0;
            }
            Fft(re, im, false);

            double logSum = 0, sum = 0;
            int count = magnitude.Length - 1;
            for (int k = 1; k <= count; k++)
            {
                double residual = (magnitude[k] * magnitude[k] + EPS) / Math.Exp(re[k]);
                logSum += Math.Log(residual);
                sum += residual;
            }
            double flatness = Math.Exp(logSum / count) / (sum / count);
            flatness = Math.Max(0, Math.Min(1, flatness));
            return Math.Pow(flatness, 2 * (1 - Math.Max(0, Math.Min(1, sensitivity))));
        }

        /// <summary>
        /// YIN pitch estimate in Hz within minPitch..maxPitch, or 0 when the frame is not periodic
        /// enough: the periodicity (1 minus the normalised difference at the chosen lag) must reach
        /// 1 - sensitivity.
        /// </summary>
        internal static double Pitch(float[] frame, uint sampleRate, double minPitch, double maxPitch, double sensitivity)
        {
            int minLag = Math.Max(2, (int)Math.Floor(sampleRate / maxPitch));
            int maxLag = (int)Math.Ceiling(sampleRate / minPitch);
            int window = frame.Length - maxLag - 1;
            if (window <= 0)
            {
                maxLag = frame.Length / 2;
                window = frame.Length - maxLag - 1;
                if (window <= 0 || maxLag <= minLag)
                    return 0;
            }

            double[] d = new double[maxLag + 2];
            for (int lag = 1; lag <= maxLag + 1; lag++)
            {
                double sum = 0;
                for (int i = 0; i < window; i++)
                {
                    double diff = frame[i] - frame[i + lag];
                    sum += diff * diff;
                }
                d[lag] = sum;
            }
            double running = 0;
            double[] cmnd = new double[maxLag + 2];
            cmnd[0] = 1;
            for (int lag = 1; lag <= maxLag + 1; lag++)
            {
                running += d[lag];
                cmnd[lag] = running > 0 ? d[lag] * lag / running : 1;
            }

            const double THRESHOLD = 0.15;
            int best = -1;
            for (int lag = minLag; lag <= maxLag; lag++)
            {
                if (cmnd[lag] < THRESHOLD)
                {
                    while (lag + 1 <= maxLag && cmnd[lag + 1] < cmnd[lag])
                        lag++;
                    best = lag;
                    break;
                }
            }
            if (best < 0)
            {
                best = minLag;
                for (int lag = minLag; lag <= maxLag; lag++)
                    if (cmnd[lag] < cmnd[best])
                        best = lag;
            }
            if (1 - cmnd[best] < 1 - sensitivity)
                return 0;

            // Parabolic interpolation around the minimum.
            double lagEstimate = best;
            if (best > 1 && best < maxLag + 1)
            {
                double a = cmnd[best - 1], b = cmnd[best], c = cmnd[best + 1];
                double denominator = a - 2 * b + c;
                if (Math.Abs(denominator) > 1e-12)
                    lagEstimate = best + 0.5 * (a - c) / denominator;
            }
            double pitch = sampleRate / lagEstimate;
            return pitch < minPitch || pitch > maxPitch ? 0 : pitch;
        }
    }
}
