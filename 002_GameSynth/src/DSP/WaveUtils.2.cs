/*
 * Builds wavetable oscillators from harmonic spectra. Each builder fills real and imaginary bin
 * arrays, and fillTables cuts the spectrum to successively halved harmonic counts. For each count,
 * makeWaveTable runs the in-place fft, scales the imaginary output and adds it as one table with
 * its TopFreq. All tables of one oscillator share the scale found for the first, fullest table, so
 * the level holds when the oscillator switches tables. MakeTable separately sums sines into a
 * plain array.
 */
using System;
using System.Windows.Forms;


namespace GameSynth.DSP
{
    /// <summary>
    /// WaveTableOsc / SampleOsc を生成するユーティリティ
    /// </summary>
    public class WaveUtils
    {
        /// <summary>
        /// Clears DC and the middle bin in the caller's arrays, then lowers bin to the highest
        /// harmonic whose magnitudes sum to at least 0.000001. Each pass copies bins 1..bin and
        /// their mirrored partners into zeroed arrays, makes one table, doubles topFreq and halves
        /// bin. A 2048-sample sawtooth thus starts at bin 1023 and yields ten tables for 1023, 511,
        /// 255 … 3, 1 harmonics. If every bin is zero, bin reaches 0 and no table is added.
        /// </summary>
        private static void fillTables(WaveTableOsc osc, double[] freqWaveRe, double[] freqWaveIm, int numSamples)
        {
            freqWaveRe[0] = freqWaveIm[0] = 0;
            freqWaveRe[numSamples >> 1] = freqWaveIm[numSamples >> 1] = 0;

            int i;
            int bin = numSamples >> 1;
            while ((Math.Abs(freqWaveRe[bin]) + Math.Abs(freqWaveIm[bin]) < 0.000001) && (bin != 0))
                bin--;

            // In cycles per sample: (2/3)/1023 ≈ 0.00065, about 28.7 Hz at 44100 Hz. At that
            // increment the top harmonic, bin × topFreq, sits at 2/3 of the sample rate, and
            // doubling topFreq as bin halves keeps that roughly true.
            double topFreq = (2.0 / 3.0) / bin;
            double[] ar = new double[numSamples];
            double[] ai = new double[numSamples];
            double scale = 0.0;
            while (bin != 0)
            {
                for (i = 0; i < numSamples; i++)
                {
                    ar[i] = ai[i] = 0;
                }
                for (i = 1; i <= bin; i++)
                {
                    ar[i] = freqWaveRe[i];
                    ai[i] = freqWaveIm[i];
                    ar[numSamples - i] = freqWaveRe[numSamples - i];
                    ai[numSamples - i] = freqWaveIm[numSamples - i];
                }
                // scale starts at 0 so the first call measures the peak. Later calls reuse it, and
                // a refused table resets it to 0.
                scale = makeWaveTable(osc, numSamples, ar, ai, scale, topFreq);
                topFreq = topFreq * 2;
                bin >>= 1;
            }
        }

        //return a fundamental WaveTable.
        public static WaveTableOsc sawOsc()
        {
            int tableLen = 2048;
            int i;
            double[] wr = new double[tableLen];
            double[] wi = new double[tableLen];
            for (i = 0; i < tableLen; i++)
                wi[i] = 0;

            // Bin i gets 1/i and its mirror −1/i, with no imaginary part. This odd spectrum makes
            // the transform purely imaginary, equal to a sum of sines with those amplitudes, which
            // is the part makeWaveTable keeps.
            wr[0] = wr[tableLen >> 1] = 0;

            for (i = 1; i < tableLen >> 1; i++)
            {
                wr[i] = 1.0 / i;
                wr[tableLen - i] = -wr[i];
            }

            WaveTableOsc t = new WaveTableOsc();

            fillTables(t, wr, wi, tableLen);

            return t;
        }

        private static void fillTables(SampleOsc osc, double[] freqWaveRe, double[] freqWaveIm, int numSamples)
        {
            freqWaveRe[0] = freqWaveIm[0] = 0;
            freqWaveRe[numSamples >> 1] = freqWaveIm[numSamples >> 1] = 0;

            int i;
            int bin = numSamples >> 1;
            while ((Math.Abs(freqWaveRe[bin]) + Math.Abs(freqWaveIm[bin]) < 0.000001) && (bin != 0))
                bin--;

            double topFreq = (2.0 / 3.0) / bin;
            double[] ar = new double[numSamples];
            double[] ai = new double[numSamples];
            double scale = 0.0;
            while (bin != 0)
            {
                for (i = 0; i < numSamples; i++)
                {
                    ar[i] = ai[i] = 0;
                }
                for (i = 1; i <= bin; i++)
                {
                    ar[i] = freqWaveRe[i];
                    ai[i] = freqWaveIm[i];
                    ar[numSamples - i] = freqWaveRe[numSamples - i];
                    ai[numSamples - i] = freqWaveIm[numSamples - i];
                }
                scale = makeWaveTable(osc, numSamples, ar, ai, scale, topFreq);
                topFreq = topFreq * 2;
                bin >>= 1;
            }
        }

        //return a fundamental WaveTable.
        public static WaveTableOsc sineOsc()
        {
            int tableLen = 2048;
            int i;
            double[] wr = new double[tableLen];
            double[] wi = new double[tableLen];
            for (i = 0; i < tableLen; i++)
                wi[i] = 0;

            wr[0] = wr[tableLen >> 1] = 0;

            // Only bin 1 is set, so fillTables produces a single table with topFreq 2/3.
            wr[1] = 1.0;
            wr[tableLen - 1] = -wr[1];

            WaveTableOsc t = new WaveTableOsc();

            fillTables(t, wr, wi, tableLen);

            return t;
        }
        
        //return a fundamental WaveTable.
        public static WaveTableOsc pulseOsc()
        {
            int tableLen = 2048;
            int i;
            double[] wr = new double[tableLen];
            double[] wi = new double[tableLen];
            for (i = 0; i < tableLen; i++)
                wi[i] = 0;

            wr[0] = wr[tableLen >> 1] = 0;

            // Only odd bins get 1/i, the Fourier series of a square wave.
            for (i = 1; i < tableLen >> 1; i++)
            {
                if ((i & 1) == 1)
                {
                    wr[i] = 1.0 / i;
                    wr[tableLen - i] = -wr[i];
                }
            }

            WaveTableOsc t = new WaveTableOsc();

            fillTables(t, wr, wi, tableLen);

            return t;
        }

        //return a fundamental WaveTable.
        public static WaveTableOsc triangleOsc()
        {
            int tableLen = 2048;
            int i;
            double[] wr = new double[tableLen];
            double[] wi = new double[tableLen];
            for (i = 0; i < tableLen; i++)
                wi[i] = 0;

            wr[0] = wr[tableLen >> 1] = 0;

            // Odd bins get 1/i² with no sign alternation, so every odd harmonic has the same
            // phase.
            for (i = 1; i < tableLen >> 1; i++)
            {
                if ((i & 1) == 1)
                {
                    wr[i] = 1.0 / (float)(i * i);
                    wr[tableLen - i] = -wr[i];
                }
            }

            WaveTableOsc t = new WaveTableOsc();

            fillTables(t, wr, wi, tableLen);

            return t;
        }

        //return a arbitrary WaveTable.
        public static WaveTableOsc waveOsc(double[] waveSamples, int tableLen)
        {
            int i;
            double[] wr = new double[tableLen];
            double[] wi = new double[tableLen];

            // The samples go into wr, but fft is called with the arrays swapped, so they enter as
            // the imaginary input over a zero real input. fillTables then receives the transformed
            // pair in the same swapped order. waveSamples must hold at least tableLen values, and
            // tableLen must be a power of two for fft.
            for (i = 0; i < tableLen; i++)
            {
                wr[i] = waveSamples[i];
                wi[i] = 0;
            }

            fft(tableLen, wi, wr);

            WaveTableOsc t = new WaveTableOsc();

            fillTables(t, wi, wr, tableLen);
            
            return t;
        }

        //return a arbitrary WaveTable.
        public static SampleOsc sampleOsc(double[] waveSamples, int tableLen)
        {
            // Same steps as waveOsc, but the tables go into a SampleOsc through its own fillTables
            // overload.
            int i;
            double[] wr = new double[tableLen];
            double[] wi = new double[tableLen];

            for (i = 0; i < tableLen; i++)
            {
                wr[i] = waveSamples[i];
                wi[i] = 0;
            }

            fft(tableLen, wi, wr);

            SampleOsc t = new SampleOsc();

            fillTables(t, wi, wr, tableLen);
            
            return t;
        }

        /// <summary>
        /// Transforms ar/ai in place and keeps only ai as the cycle. When scale is 0 it becomes
        /// 0.999 divided by the peak absolute value, so a peak of 2.5 gives about 0.3996 and the
        /// table peaks just below 1. Returns the scale in use, or 0 when AddWaveTable refuses the
        /// table so the next call measures again.
        /// </summary>
        public static float makeWaveTable(
            WaveTableOsc osc,
            int len,
            double[] ar,
            double[] ai,
            double scale,
            double topFreq)
        {
            fft(len, ar, ai);

            if (scale == 0.0)
            {
                double wpma = 0.0;
                for (int i = 0; i < len; i++)
                {
                    double vala = Math.Abs(ai[i]);
                    if (wpma < vala)
                        wpma = vala;
                }
                scale = 1.0 / wpma * 0.999;
            }

            float[] waveTable = new float[len];
            for (int i = 0; i < len; i++)
                waveTable[i] = (float)(ai[i] * scale);

            if (osc.AddWaveTable(len, waveTable, topFreq) != 0)
                scale = 0.0; //error in AddWaveTable() 

            return (float)scale;
        }

        /// <summary>
        /// Same as the overload above, apart from the oscillator type.
        /// </summary>
        public static float makeWaveTable(
            SampleOsc osc,
            int len,
            double[] ar,
            double[] ai,
            double scale,
            double topFreq)
        {
            fft(len, ar, ai);

            if (scale == 0.0)
            {
                double wpma = 0.0;
                for (int i = 0; i < len; i++)
                {
                    double vala = Math.Abs(ai[i]);
                    if (wpma < vala)
                        wpma = vala;
                }
                scale = 1.0 / wpma * 0.999;
            }

            float[] waveTable = new float[len];
            for (int i = 0; i < len; i++)
                waveTable[i] = (float)(ai[i] * scale);

            if (osc.AddWaveTable(len, waveTable, topFreq) != 0)
                scale = 0.0; //error in AddWaveTable() 

            return (float)scale;
        }

        /// <summary>
        /// Iterative radix-2 transform in place over 1-based indices, hence the −1 offsets. N must
        /// be a power of two. The negative sine makes it a forward transform, and no 1/N scaling is
        /// applied.
        /// </summary>
        private static void fft(int N, double[] ar, double[] ai)
        {
            int i, j, k, L;
            int N2 = N >> 1;
            int N1 = N - 1;
            int it;
            double c2, s, c;
            int m, l1, l2;
            double t1, t2, u1, u2;

            //step 1)
            it = N;
            // m becomes log2(N); 2048 gives 11.
            m = 0;
            while( (it >> 1) != 0 )
            {
                it >>= 1;
                m++;
            }

            //step 2)
            k = 1;
            // Bit-reversal reordering: each element is swapped with its bit-reversed partner only
            // when i < k, so no pair is swapped back. k steps through the bit-reversed count by
            // carrying from the top bit down.
            for( i = 1; i <= N1; i++ )
            {
                if( i < k )
                {
                    t1 = ar[k - 1];
                    ar[k - 1] = ar[i - 1];
                    ar[i - 1] = t1;
                    t2 = ai[k - 1];
                    ai[k - 1] = ai[i - 1];
                    ai[i - 1] = t2;
                }
                j = N2;
                while( j < k )
                {
                    k -= j;
                    j = j >> 1;
                }
                k += j;
            }

            //step 3)
            l2 = 1;
            // Each stage merges blocks of l1 into blocks of l2 = 2·l1, with butterflies between
            // elements l1 apart. The twiddle (u1,u2) starts at 1 and is rotated by −π/l1 per j
            // through complex multiplication, instead of calling sin and cos each time.
            for( L = 1; L <= m; L++)
            {
                l1 = l2;
                l2 = l1 << 1;
                u1 = 1.0;
                u2 = 0.0;

                c2 = Math.Cos( Math.PI / (float)l1);
                s = -Math.Sin( Math.PI / (float)l1);
                for( j = 1; j <= l1; j++)
                {
                    for( i = j; i <= N; i += l2 )
                    {
                        k = i + l1;
                        t1 = ar[k - 1] * u1 - ai[k - 1] * u2;
                        t2 = ar[k - 1] * u2 + ai[k - 1] * u1;
                        ar[k - 1] = ar[i - 1] - t1;
                        ai[k - 1] = ai[i - 1] - t2;
                        ar[i - 1] += t1;
                        ai[i - 1] += t2;
                    }
                    c = u1;
                    u1 = c * c2 - u2 * s;
                    u2 = c * s + u2 * c2;
                }
            }
        }

        /// <summary>
        /// Adds amp[i] times a sine of harmonic i+1, which completes i+1 cycles over size samples.
        /// Example: amp {1} with size 4 gives 0, 1, 0, −1 before Converter.Normalize runs on the
        /// sum.
        /// </summary>
        public static float[] MakeTable(float[] amp,int size)
        {
            float[] result = new float[size];
            for (int i = 0; i < amp.Length; i++)
            {
                float w = (1 + i) / (float)size;
                for (int j = 0; j < size; j++)
                    result[j] += (float)Math.Sin(Math.PI * 2.0 * j * w) * amp[i];
            }
            Converter.Normalize(result);
            return result;
        }
    }
}
