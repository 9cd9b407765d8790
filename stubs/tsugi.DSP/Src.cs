// Stands in for the maker's sample-rate converter (tsugi.DSP.Src). A real converter: band-limited
// interpolation with a Kaiser-windowed sinc kernel, low-pass at the lower of the two Nyquist
// frequencies, on interleaved frames of the given channel count.
using System;

namespace tsugi.DSP
{
    public class Src : IDisposable
    {
        /// <summary>Zero crossings of the sinc kernel on each side of the interpolation point.</summary>
        private const int HALF_TAPS = 16;
        private const double KAISER_BETA = 8.0;
        /// <summary>Kernel table points per zero crossing; values between points are interpolated linearly.</summary>
        private const int TABLE_RESOLUTION = 512;
        private static readonly double[] s_kernel = MakeKernel();

        private readonly int m_channels;
        private readonly double m_factor;

        /// <param name="factor">Output rate over input rate, e.g. 48000 / 44100.</param>
        public Src(int channels, float factor)
        {
            if (channels <= 0)
                throw new ArgumentOutOfRangeException("channels");
            if (!(factor > 0))
                throw new ArgumentOutOfRangeException("factor");
            m_channels = channels;
            m_factor = factor;
        }

        /// <summary>
        /// Converts inCount samples of input (from inOffset) into outCount samples of output (from
        /// outOffset); both counts are in samples of interleaved frames. The whole input is taken
        /// as one block whose ends are silent. Returns the number of samples written.
        /// </summary>
        /// <param name="reserved">Not used; callers pass null.</param>
        public int Process(float[] input, int inOffset, int inCount, bool endOfInput, ref float[] output, int outOffset, int outCount, object reserved, ref bool endOfOutput)
        {
            int inFrames = inCount / m_channels;
            int outFrames = Math.Min(outCount, output.Length - outOffset) / m_channels;
            // Below 1, the kernel widens so that it also filters out what the lower rate cannot hold.
            double cutoff = Math.Min(1.0, m_factor);
            double step = 1.0 / m_factor;
            double width = HALF_TAPS / cutoff;

            for (int frame = 0; frame < outFrames; frame++)
            {
                double position = frame * step;
                int first = (int)Math.Ceiling(position - width);
                int last = (int)Math.Floor(position + width);
                for (int channel = 0; channel < m_channels; channel++)
                {
                    double sum = 0;
                    for (int i = Math.Max(0, first); i <= last && i < inFrames; i++)
                    {
                        sum += input[inOffset + i * m_channels + channel] * Kernel(Math.Abs(i - position) * cutoff);
                    }
                    output[outOffset + frame * m_channels + channel] = (float)(sum * cutoff);
                }
            }
            endOfOutput = endOfInput;
            return outFrames * m_channels;
        }

        public void Dispose()
        {
        }

        /// <summary>The windowed sinc at distance d (in zero crossings) from its centre.</summary>
        private static double Kernel(double d)
        {
            double index = d * TABLE_RESOLUTION;
            int i = (int)index;
            if (i >= s_kernel.Length - 1)
                return 0;
            double fraction = index - i;
            return s_kernel[i] + (s_kernel[i + 1] - s_kernel[i]) * fraction;
        }

        private static double[] MakeKernel()
        {
            double[] kernel = new double[HALF_TAPS * TABLE_RESOLUTION + 2];
            double norm = Bessel0(KAISER_BETA);
            for (int i = 0; i < kernel.Length; i++)
            {
                double x = (double)i / TABLE_RESOLUTION;
                double r = x / HALF_TAPS;
                double window = r >= 1 ? 0 : Bessel0(KAISER_BETA * Math.Sqrt(1 - r * r)) / norm;
                double sinc = x == 0 ? 1 : Math.Sin(Math.PI * x) / (Math.PI * x);
                kernel[i] = sinc * window;
            }
            return kernel;
        }

        /// <summary>Modified Bessel function of the first kind, order 0.</summary>
        private static double Bessel0(double x)
        {
            double sum = 1, term = 1, half = x / 2;
            for (int k = 1; k < 50; k++)
            {
                term *= (half / k) * (half / k);
                sum += term;
                if (term < 1e-12 * sum)
                    break;
            }
            return sum;
        }
    }
}
