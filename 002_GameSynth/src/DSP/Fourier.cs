using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// Static helpers only; the private constructor blocks instantiation.
    /// </summary>
    public class Fourier
    {
        const int MaxLength = 65536;
        const int MinLength = 1;
        const int MaxBits = 16;
        const int MinBits = 0;

        private Fourier() { }

        /// Perform a Fast Fourier Transform (FFT) on the input data.
        public static void FFT(float[] fftBuffer, long fftFrameSize, TransformDirection direction)
        {
            // In-place complex transform. fftBuffer holds interleaved real/imaginary pairs, so it
            // needs at least 2 * fftFrameSize floats, and fftFrameSize must be a power of two. No
            // 1/N scaling is applied in either direction.
            float wr, wi, arg, temp, wrp, wip, ur, ui, tr;

            long j, i, m;
            // sign = 1 for forwards transform, -1 for inverse transform
            long sign = 0;
            if (direction == TransformDirection.Forward)
                sign = 1; // forward
            else
                sign = -1; // inverse

            // Bit-reversal reorder. i and j are float indices, so starting bitm at 2 skips bit 0,
            // the real/imaginary selector. The first and last complex elements reverse to
            // themselves and are not visited. With fftFrameSize 4, float index 2 (element 1) maps
            // to float index 4 (element 2).
            for (i = 2; i < 2 * fftFrameSize - 2; i += 2)
            {
                // taking the log of the FFT size gives the amount of passes needed (2^16 = 65536 for example)
                // since this is complex the maximum is actually half that
                j = 0;
                for (long bitm = 2; bitm < 2 * fftFrameSize; bitm <<= 1) // bitm is the size of the block of data, so doubles per pass
                {
                    if ((i & bitm) != 0)
                        j++; // find position to swap as we progress through
                    j <<= 1;
                }
                // Swapping only when i < j moves each pair once; a second swap would undo it.
                if (i < j) // only swap the data if necessary
                {
                    temp = fftBuffer[i];
                    fftBuffer[i] = fftBuffer[j];
                    fftBuffer[j] = temp;
                    temp = fftBuffer[i + 1];
                    fftBuffer[i + 1] = fftBuffer[j + 1];
                    fftBuffer[j + 1] = temp;
                }
            }

            // take the log (base 2) of the FFT size to get the number of passes needed
            long maxBits = (long)((Math.Log(fftFrameSize)/Math.Log(2)) + 0.5);
            
            // mr and mh count floats. The first pass has mr = 4 and mh = 2, a butterfly span of
            // one complex element.
            long ms = 0, mr = 2;
            // Danielson-Lanczos algorithm
            for( ms = 0; ms < maxBits; ms++ ) // number of passes, log base 2(no of samples)
            {
                mr <<= 1; // doubling mr
                long mh = mr >> 1; // halving mr
                wr = 1.0f;
                wi = 0.0f;
                // mh >> 1 is the half-block in complex elements. The first pass therefore uses arg
                // = pi, and each twiddle step is 2*pi divided by the block length.
                arg = (float)(MathUtils.PI / (mh >> 1)); // pi/(L/2) L is the size of the block of data,  so this is pi / (the size of the block of data divided in half)
                wrp = (float)Math.Cos(arg); // cos(1/(L/2))
                wip = (float)(sign * Math.Sin(arg)); // sin(1/(L/2))
                for (m = 0; m < mh; m += 2)
                {
                    for (i = m; i < 2 * fftFrameSize; i += mr)
                    {
                        int q = (int)(i + mh); // offset to jump forward in memory
                        ur = fftBuffer[q] * wr - fftBuffer[q + 1] * wi;
                        ui = fftBuffer[q] * wi + fftBuffer[q + 1] * wr;
                        fftBuffer[q] = fftBuffer[i] - ur;
                        fftBuffer[q + 1] = fftBuffer[i + 1] - ui;
                        fftBuffer[i] += ur;
                        fftBuffer[i + 1] += ui;
                    }
                    // Advances the twiddle by a complex rotation through arg instead of calling
                    // Sin and Cos for every butterfly.
                    tr = wrp * wr - wip * wi;
                    wi = wrp * wi + wip * wr;
                    wr = tr;
                }
            }
        }

        /// Perform a Fast Fourier Transform (FFT) on the real input data.
        /// A Fast Hartley Transform (FHT) can be performed instead, but FFT is more versatile.
        public static void RealFFT(float[] data, int N, TransformDirection direction)
        {
            // get data size for real FFT
            int nn = (N >> 1);

            // data holds N real samples treated as N/2 complex values, so N must be a power of
            // two. Forward runs the complex FFT first and then untangles; inverse untangles first
            // and then runs the inverse FFT. After a forward pass, data[0] holds the DC term and
            // data[1] the Nyquist term, both real.
            float wndReps = 0.5f;
            // positive for a forward transform of real data
            float wndSign;
            // PI radians divided by (N/2)
            float wTheta = MathUtils.PI / nn;
            // if doing an inverse real transform change all signs

            if (direction == TransformDirection.Forward) // forward, real ffts
            {
                wndSign = -0.5f;
                FFT(data, N >> 1, direction); // calculate the FFT
            }
            else // inverse
            {
                // Inverse flips both the recombination sign and the rotation direction.
                wndSign = 0.5f;
                wTheta = -wTheta;
            }

            // wndpr[0] is cos(wTheta) - 1, written as -2 sin^2(wTheta/2) to keep precision for
            // small angles. wndpr[2] and wndpr[3] start the twiddle at the cos and sin of wTheta,
            // which is bin 1.
            float[] wndpr = new float[4];
            // trigonometric recurrence
            wndpr[0] = (float)(-2.0f * Math.Pow((float)Math.Sin(0.5f * wTheta), 2));
            wndpr[1] = (float)Math.Sin(wTheta);
            wndpr[2] = 1.0f + wndpr[0];
            wndpr[3] = wndpr[1];

            // length / 4 since d is an array of floats, not complex numbers
            for (int i = 1; i < N >> 2; i++)
            {
                // Bin i is paired with its mirror, bin N/2 - i, and j and k are their float
                // indices. For N = 8 and i = 1, j = 2 and k = 6.
                int j = i << 1; // * 2 since 2 floats (real & imaginary)
                int k = N - (i << 1); // also N - 1, except array is of floats and not complex numbers

                float wth1 = wndReps * (data[j] + data[k]);
                float wth2 = wndReps * (data[(j) + 1] - data[(k) + 1]);
                float wth3 = -wndSign * (data[(j) + 1] + data[(k) + 1]);
                float wth4 = wndSign * (data[j] - data[k]);

                // recombination, uses 8 real multiplies per step
                data[j] = wth1 + wndpr[2] * wth3 - wndpr[3] * wth4;
                data[(j) + 1] = wth2 + wndpr[2] * wth4 + wndpr[3] * wth3;
                data[k] = wth1 - wndpr[2] * wth3 + wndpr[3] * wth4;
                data[(k) + 1] = -wth2 + wndpr[2] * wth4 + wndpr[3] * wth3;
                // array is rotated by a small angle to compensate for missing values
                float wtemp = wndpr[2];
                wndpr[2] = wtemp * wndpr[0] - wndpr[3] * wndpr[1] + wtemp;
                wndpr[3] = wndpr[3] * wndpr[0] + wtemp * wndpr[1] + wndpr[3];
            }
            if (direction == TransformDirection.Forward) // executed by forward transform
            {
                float tmpr = data[0];
                data[0] = tmpr + data[1]; // bin 0 is real at Fs/2
                data[1] = tmpr - data[1]; // bin 1 is imaginary at Fs/2
            }
            else
            {
                float tmpr = data[0];
                // Rebuilds element 0 from the packed DC and Nyquist terms with the same 0.5 factor
                // used for the other bins.
                data[0] = wndReps * (tmpr + data[1]); // bin 1 calculated if inverse transform
                data[1] = wndReps * (tmpr - data[1]);
                FFT(data, N >> 1, TransformDirection.Backwards); // do inverse transform after preparing data
                // just does N/2 transform when N is float array length
            }
        }

        /// <summary>
        /// data.Length must be a power of two, and data itself is left unchanged. Returns size/2 +
        /// 1 bins: 1024 samples give 513 bins about 43.07 Hz apart at 44100 Hz. Magnitudes are
        /// unscaled.
        /// </summary>
        public static Spectrum MagnitudeSpectrum(float[] data)
        {
            int size = data.Length;
            float[] dataCopy = new float[size];

            for (int i = 0; i < size; i++) // copy array to avoid changing data
                dataCopy[i] = data[i];

            RealFFT(dataCopy, size, TransformDirection.Forward);

            // RealFFT packs bin 0 and the Nyquist bin into dataCopy[0] and dataCopy[1]. That is
            // why the loop runs from 1 to below size/2, and why both end bins get zero phase.
            Spectrum spectrum = new Spectrum(size / 2 + 1);

            // since it's real data we only need half the spectrum
            for (int i = 1; i < size / 2; i++)
            {
                int j = (i << 1);
                float real = dataCopy[j]; // real component
                float imaginary = dataCopy[j + 1]; // imaginary component

                // calculation done to get amplitple/magnitude from complex numbers
                spectrum.Magnitudes[i] = (float)Math.Sqrt(MathUtils.Sqr(real) + MathUtils.Sqr(imaginary));
                spectrum.Phases[i] = (float)Math.Atan2(imaginary, real);
            }

            // special case for sub-bass
            spectrum.Magnitudes[0] = Math.Abs(dataCopy[0]);
            spectrum.Phases[0] = 0;

            // special case for Nyquist
            spectrum.Magnitudes[size / 2] = (float)Math.Abs(dataCopy[1]);
            spectrum.Phases[size / 2] = 0;

            return spectrum;
        }
    }
}
