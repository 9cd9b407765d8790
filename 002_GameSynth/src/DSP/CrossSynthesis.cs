/*
 * Runs a streaming phase-vocoder cross-synthesis over two input signals, taking one sample pair
 * per Tick call and returning one output sample delayed by inFifoLatency samples. Init must run
 * first to fix the frame size, the overlap and the derived constants. After that, every stepSize
 * samples Tick windows the last fftFrameSize inputs of each signal, transforms them with
 * ShortTimeFourierTransform, and turns each bin into a magnitude and a true frequency. The output
 * spectrum takes its magnitudes from the second input and its frequencies from the first, is
 * rebuilt by phase accumulation, then inverse-transformed and overlap-added. All FIFOs, phase
 * histories and the accumulator persist between calls, so one instance serves one stream.
 */
using System;
using System.Linq;
using GameSynth.Data;

namespace GameSynth.DSP
{
    public class CrossSynthesis
    {
        /// <summary>
        /// The input FIFOs hold the most recent fftFrameSize samples of each signal. gOutFIFO holds
        /// the stepSize finished samples handed out during the following step.
        /// </summary>
        private float[] gInFIFO1;
        private float[] gInFIFO2;
        private float[] gOutFIFO;
        /// <summary>
        /// Interleaved complex buffers, with the real part at 2k and the imaginary part at 2k+1,
        /// transformed in place.
        /// </summary>
        private float[] gFFTworksp1;
        private float[] gFFTworksp2;
        /// <summary>
        /// Each input keeps the per-bin phase of its previous frame, which is needed to measure
        /// phase advance between frames. gSumPhase is the running synthesis phase per bin.
        /// </summary>
        private float[] gLastPhase1;
        private float[] gLastPhase2;
        private float[] gSumPhase;
        /// <summary>
        /// Overlap-add accumulator: each frame adds fftFrameSize windowed samples, and the
        /// accumulator is then shifted left by stepSize.
        /// </summary>
        private float[] gOutputAccum;
        private float[] gAnaFreq1;
        private float[] gAnaMagn1;
        private float[] gAnaFreq2;
        private float[] gAnaMagn2;
        private float[] gSynFreq;
        private float[] gSynMagn;
        /// <summary>
        /// Write position in the input FIFOs, running from inFifoLatency up to fftFrameSize - 1
        /// between frames.
        /// </summary>
        private long gRover;

        private long fftFrameSize;
        private long osamp;

        /// <summary>
        /// These values are derived in Init. For example, fftFrameSize 1024 and osamp 4 at 44100 Hz
        /// give stepSize 256, freqPerBin of about 43.07 Hz, inFifoLatency 768, and expct of pi/2,
        /// the phase a bin-centred partial advances per step.
        /// </summary>
        private double freqPerBin;
        private double expct;
        private long inFifoLatency;
        private long stepSize;
        private long fftFrameSize2;

        /// <summary>
        /// Upper bound for fftFrameSize, because every buffer is sized from it in the constructor.
        /// </summary>
        private int MAX_FRAME_LENGTH = 16000;


        /// <summary>
        /// Allocates all buffers once at the maximum size, so Init can change the frame size
        /// without reallocating.
        /// </summary>
        public CrossSynthesis()
        {
            gInFIFO1 = new float[MAX_FRAME_LENGTH];
            gInFIFO2 = new float[MAX_FRAME_LENGTH];

            gFFTworksp1 = new float[2 * MAX_FRAME_LENGTH];
            gFFTworksp2 = new float[2 * MAX_FRAME_LENGTH];

            gLastPhase1 = new float[MAX_FRAME_LENGTH / 2 + 1];
            gLastPhase2 = new float[MAX_FRAME_LENGTH / 2 + 1];

            gAnaFreq1 = new float[MAX_FRAME_LENGTH];
            gAnaMagn1 = new float[MAX_FRAME_LENGTH];
            gAnaFreq2 = new float[MAX_FRAME_LENGTH];
            gAnaMagn2 = new float[MAX_FRAME_LENGTH];

            gSynFreq = new float[MAX_FRAME_LENGTH];
            gSynMagn = new float[MAX_FRAME_LENGTH];
            gSumPhase = new float[MAX_FRAME_LENGTH / 2 + 1];
            gOutputAccum = new float[2 * MAX_FRAME_LENGTH];
            gOutFIFO = new float[MAX_FRAME_LENGTH];
        }


        /// <summary>
        /// fftFrameSize must be a power of two no larger than MAX_FRAME_LENGTH for the FFT, and
        /// osamp must divide it for stepSize to be exact. Buffers are not cleared here, so earlier
        /// phase and accumulator contents carry over.
        /// </summary>
        public void Init(long fftFrameSize_, long osamp_)
        {
            fftFrameSize = fftFrameSize_;
            osamp = osamp_;

            fftFrameSize2 = fftFrameSize / 2;
            stepSize = fftFrameSize / osamp;
            freqPerBin = (double)Globals.Settings.SampleRate / fftFrameSize;
            expct = 2 * Math.PI * stepSize / fftFrameSize;
            inFifoLatency = fftFrameSize - stepSize;

            // gRover is set only while it is below the latency, so a later Init keeps the current
            // position when it still fits.
            if (gRover < inFifoLatency)
            {
                gRover = inFifoLatency;
            }
        }

        /// <summary>
        /// Stores the new input pair and returns an output sample computed in an earlier frame. The
        /// cost is uneven: stepSize - 1 cheap calls are followed by one call that processes a whole
        /// frame.
        /// </summary>
        public float Tick(float input1, float input2)
        {
            double magn;
            double phase;
            double tmp;
            double window;
            double real;
            double imag;
            long qpd;
            long k;

            float output = 0;

            /* As long as we have not yet collected enough data just read in */
            gInFIFO1[gRover] = input1;
            gInFIFO2[gRover] = input2;
            /* now we have enough data for processing */
            output = gOutFIFO[gRover - inFifoLatency];
            gRover++;

            // Once gRover reaches fftFrameSize the FIFOs hold a full frame. Resetting it to
            // inFifoLatency means the next stepSize calls fill only the tail left free by the
            // shift at the end.
            if (gRover >= fftFrameSize)
            {
                gRover = inFifoLatency;

                for (k = 0; k < fftFrameSize; k++)
                {
                    // Hann window, 0 at k = 0 and 1 at k = fftFrameSize/2. The imaginary parts are
                    // zeroed because the inputs are real.
                    window = -.5 * Math.Cos(2.0 * Math.PI * k / fftFrameSize) + .5;
                    gFFTworksp1[2 * k] = (float)(gInFIFO1[k] * window);
                    gFFTworksp1[2 * k + 1] = 0.0f;
                    gFFTworksp2[2 * k] = (float)(gInFIFO2[k] * window);
                    gFFTworksp2[2 * k + 1] = 0.0f;
                }

                /* do the analysis */
                ShortTimeFourierTransform(gFFTworksp1, fftFrameSize, -1);
                ShortTimeFourierTransform(gFFTworksp2, fftFrameSize, -1);

                /* this is the analysis step */
                for (k = 0; k <= fftFrameSize2; k++)
                {
                    /* de-interlace FFT buffer */
                    real = gFFTworksp1[2 * k];
                    // The doubling of magn below compensates for keeping only bins 0 to
                    // fftFrameSize/2 of the real signal's symmetric spectrum.
                    imag = gFFTworksp1[2 * k + 1];
                    /* compute magnitude and phase */
                    magn = 2.0 * Math.Sqrt(real * real + imag * imag);
                    phase = Math.Atan2(imag, real);
                    /* compute phase difference */
                    tmp = phase - gLastPhase1[k];
                    gLastPhase1[k] = (float)phase;
                    /* subtract expected phase difference */
                    tmp -= k * expct;
                    /* map delta phase into +/- Pi interval */
                    qpd = (long)(tmp / Math.PI);
                    // Rounds the truncated quotient away from zero to an even multiple, so tmp
                    // lands in the +/- pi interval. For example, 3.5 pi gives qpd 3, bumped to 4,
                    // leaving -0.5 pi; -1.2 pi gives -1, moved to -2, leaving 0.8 pi.
                    if (qpd >= 0) qpd += qpd & 1;
                    else qpd -= qpd & 1;
                    tmp -= Math.PI * qpd;
                    /* get deviation from bin frequency from the +/- Pi interval */
                    tmp = osamp * tmp / (2.0 * Math.PI);
                    /* compute the k-th partials' true frequency */
                    tmp = k * freqPerBin + tmp * freqPerBin;
                    /* store magnitude and true frequency in analysis arrays */
                    gAnaMagn1[k] = (float)magn;
                    // For example, with osamp 4, bin 10 and a wrapped deviation of 0.5 pi, the
                    // deviation is 4 * 0.5 pi / 2 pi = 1 bin, so the stored frequency is 11 *
                    // freqPerBin.
                    gAnaFreq1[k] = (float)tmp;

                    /* de-interlace FFT buffer */
                    real = gFFTworksp2[2 * k];
                    // Same analysis for the second input, using its own phase history so the two
                    // streams stay independent.
                    imag = gFFTworksp2[2 * k + 1];
                    /* compute magnitude and phase */
                    magn = 2.0 * Math.Sqrt(real * real + imag * imag);
                    phase = Math.Atan2(imag, real);
                    /* compute phase difference */
                    tmp = phase - gLastPhase2[k];
                    gLastPhase2[k] = (float)phase;
                    /* subtract expected phase difference */
                    tmp -= k * expct;
                    /* map delta phase into +/- Pi interval */
                    qpd = (long)(tmp / Math.PI);
                    if (qpd >= 0) qpd += qpd & 1;
                    else qpd -= qpd & 1;
                    tmp -= Math.PI * qpd;
                    /* get deviation from bin frequency from the +/- Pi interval */
                    tmp = osamp * tmp / (2.0 * Math.PI);
                    /* compute the k-th partials' true frequency */
                    tmp = k * freqPerBin + tmp * freqPerBin;
                    /* store magnitude and true frequency in analysis arrays */
                    gAnaMagn2[k] = (float)magn;
                    gAnaFreq2[k] = (float)tmp;
                }

                float[] specEnv1 = new float[fftFrameSize2];
                SpectralEnvelope source1 = new SpectralEnvelope();
                source1.build(gAnaMagn1, (int)fftFrameSize2 + 1, 100);
                float[] senv1 = source1.Envelope;

                float[] specEnv2 = new float[fftFrameSize2];
                SpectralEnvelope source2 = new SpectralEnvelope();
                source2.build(gAnaMagn2, (int)fftFrameSize2 + 1, 100);
                float[] senv2 = source2.Envelope;



                /* zero spectrum accumulation */
                for (int i = 0; i < fftFrameSize; i++)
                {
                    // Clears the full frame length so that bins above fftFrameSize/2 hold zero;
                    // only bins 0 to fftFrameSize/2 are refilled below.
                    gSynMagn[i] = 0.0f;
                    gSynFreq[i] = 0.0f;
                }


                /* do the cross-synthesis */
                for (k = 0; k <= fftFrameSize2; k++)
                {
                    // Each output bin keeps the second input's magnitude and the first input's
                    // true frequency.
                    gSynMagn[k] = gAnaMagn2[k];
                    gSynFreq[k] = gAnaFreq1[k];
                }


                for (k = 0; k <= fftFrameSize2; k++)
                {
                    // Reverses the analysis so that true frequency becomes a per-step phase
                    // advance. For example, 11 * freqPerBin in bin 10 with osamp 4 is a deviation
                    // of 1 bin, which becomes pi/2 radians plus 10 * expct.
                    magn = gSynMagn[k];
                    tmp = gSynFreq[k];

                    /* subtract bin mid frequency */
                    tmp -= k * freqPerBin;

                    /* get bin deviation from freq deviation */
                    tmp /= freqPerBin;

                    /* take osamp into account */
                    tmp = 2.0 * Math.PI * tmp / osamp;

                    /* add the overlap phase advance back in */
                    tmp += k * expct;

                    /* accumulate delta phase to get bin phase */
                    gSumPhase[k] += (float)tmp;
                    // gSumPhase accumulates across frames, which keeps each bin's phase continuous
                    // between overlapping frames.
                    phase = gSumPhase[k];

                    /* get real and imag part and re-interleave */
                    gFFTworksp1[2 * k] = (float)(magn * Math.Cos(phase));
                    gFFTworksp1[2 * k + 1] = (float)(magn * Math.Sin(phase));
                }

                /* zero negative frequencies */
                for (k = fftFrameSize + 2; k < 2 * fftFrameSize; k++) gFFTworksp1[k] = 0.0f;


                /* do inverse transform */
                ShortTimeFourierTransform(gFFTworksp1, fftFrameSize, 1);

                /* do windowing and add to output accumulator */
                for (k = 0; k < fftFrameSize; k++)
                {
                    window = -.5 * Math.Cos(2.0 * Math.PI * k / fftFrameSize) + .5;
                    // Applies the Hann window again, keeping only the real part. The 2 /
                    // (fftFrameSize2 * osamp) factor undoes the unscaled inverse transform and the
                    // gain from osamp overlapping windows.
                    gOutputAccum[k] += (float)(2.0 * window * gFFTworksp1[2 * k] / (fftFrameSize2 * osamp));
                }


                // The first stepSize accumulated samples are final, since no later frame overlaps
                // them; they become the output for the next stepSize calls.
                for (k = 0; k < stepSize; k++)
                {
                    gOutFIFO[k] = gOutputAccum[k];
                }

                /* shift accumulator */
                for (k = 0; k < fftFrameSize; k++) gOutputAccum[k] = gOutputAccum[k + stepSize];

                /* move input FIFO */
                for (k = 0; k < inFifoLatency; k++)
                {
                    // Keeps the newest inFifoLatency samples at the front, so the next frame
                    // overlaps the current one by fftFrameSize - stepSize samples.
                    gInFIFO1[k] = gInFIFO1[k + stepSize];
                    gInFIFO2[k] = gInFIFO2[k + stepSize];
                }
            }

            return output;
        }

        /// <summary>
        /// In-place complex FFT on fftFrameSize interleaved pairs. Sign -1 gives the forward
        /// transform and +1 the inverse, and no 1/N scaling is applied, so callers scale the
        /// result. It first reorders the buffer by bit reversal, then runs the butterfly stages.
        /// </summary>
        public void ShortTimeFourierTransform(float[] fftBuffer, long fftFrameSize, long sign)
        {
            float wr, wi, arg, temp;
            float tr, ti, ur, ui;
            long p1, p2;

            // Bit-reversal permutation: i and j are float offsets of complex elements, so they
            // step by 2. With 8 points, i = 2 (element 1, binary 001) gives j = 8 (element 4,
            // binary 100), and both floats of the pair swap. The i < j test swaps each pair only
            // once.
            for (long i = 2; i < 2 * fftFrameSize - 2; i += 2)
            {
                long j, k;
                for (j = 0, k = 2; k < 2 * fftFrameSize; k <<= 1)
                {
                    if ((i & k) != 0) j++;
                    j <<= 1;
                }
                if (i < j)
                {
                    p1 = i; p2 = j;
                    temp = fftBuffer[p1]; fftBuffer[p1++] = fftBuffer[p2];
                    fftBuffer[p2++] = temp;
                    temp = fftBuffer[p1];

                    fftBuffer[p1] = fftBuffer[p2];
                    fftBuffer[p2] = temp;
                }
            }

            // Number of butterfly stages, log2(fftFrameSize) rounded to the nearest integer, for
            // example 10 for 1024.
            long nextPowerOfTwo = (long)((Math.Log((double)(fftFrameSize)) / Math.Log(2.0)) + 0.5);

            long if1, le2, j1, j2;
            // le is the span of one butterfly group in floats, doubling from 4 up to 2 *
            // fftFrameSize, and le2 is half of it. The twiddle step angle is pi divided by le2/2
            // complex elements: pi in the first stage, pi/512 in the last stage of a 1024-point
            // transform.
            for (long number = 0, le = 2; number < nextPowerOfTwo; number++)
            {
                le <<= 1;
                le2 = le >> 1;
                ur = 1.0f;
                ui = 0.0f;
                arg = (float)((float)Math.PI / (le2 >> 1));
                wr = (float)(Math.Cos(arg));
                // The sign of the rotation is the only difference between the forward and inverse
                // transforms.
                wi = (float)(sign * Math.Sin(arg));

                // (ur, ui) starts at 1 and is rotated by (wr, wi) after each offset, giving every
                // twiddle factor in a group without calling Cos or Sin per butterfly.
                for (j1 = 0; j1 < le2; j1 += 2)
                {
                    for (if1 = j1; if1 < 2 * fftFrameSize; if1 += le)
                    {
                        j2 = if1 + le2;
                        // Butterfly step: the second element times the twiddle is subtracted from
                        // and added to the first.
                        tr = fftBuffer[j2] * ur - fftBuffer[j2 + 1] * ui;
                        ti = fftBuffer[j2] * ui + fftBuffer[j2 + 1] * ur;

                        fftBuffer[j2] = fftBuffer[if1] - tr;
                        fftBuffer[j2 + 1] = fftBuffer[if1 + 1] - ti;

                        fftBuffer[if1] += tr;
                        fftBuffer[if1 + 1] += ti;
                    }

                    tr = ur * wr - ui * wi;
                    ui = ur * wi + ui * wr;
                    ur = tr;
                }
            }
        }
    }
}
