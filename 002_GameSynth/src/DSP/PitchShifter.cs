/*
 * Shifts pitch with a phase vocoder working on overlapping FFT frames. Samples enter gInFIFO at
 * gRover and leave gOutFIFO at gRover - inFifoLatency, so output lags input by inFifoLatency
 * samples. Each full frame is Hann-windowed and transformed, and each bin's true frequency is
 * estimated from its phase advance since the previous frame. Bins then move to k times the ratio,
 * phases are re-accumulated, and the inverse transform is overlap-added into gOutputAccum. Tick
 * does this per sample after Init; Process does it over an array and shares every buffer and
 * gRover.
 */
using System;
using System.Linq;

namespace GameSynth.DSP
{
    public class PitchShifter : IPitchShift
    {
        #region public properties

        public float PitchShift
        {
            set
            {
                this.pitchShift = (float)Math.Pow(2, value / 1200f);
            }
        }

        public bool FormantPreservation
        {
            set
            {
                this.bFormantPreservation = value;
            }
        }

        #endregion

        #region private properties

        /// <summary>
        /// Upper bound on fftFrameSize: gInFIFO and the analysis arrays have this many slots, and
        /// the work and accumulator buffers have twice as many for interleaved complex values and
        /// the one-hop look-ahead.
        /// </summary>
        private int MAX_FRAME_LENGTH = 16000;
        private float[] gInFIFO;
        private float[] gOutFIFO;
        private float[] gFFTworksp;
        private float[] gLastPhase;
        private float[] gSumPhase;
        private float[] gOutputAccum;
        private float[] gAnaFreq;
        private float[] gAnaMagn;
        private float[] gSynFreq;
        private float[] gSynMagn;
        /// <summary>
        /// Write position in gInFIFO; it runs from inFifoLatency up to fftFrameSize - 1 and carries
        /// over between calls.
        /// </summary>
        private long gRover;
        private bool bFormantPreservation;
        private float pitchShift;
        private long fftFrameSize;
        private long osamp;
        private double freqPerBin;
        private double expct;
        private long inFifoLatency;
        private long stepSize;
        private long fftFrameSize2;

        #endregion

        #region public functions

        public PitchShifter()
        {
            gInFIFO = new float[MAX_FRAME_LENGTH];
            gOutFIFO = new float[MAX_FRAME_LENGTH];
            gFFTworksp = new float[2 * MAX_FRAME_LENGTH];
            gLastPhase = new float[MAX_FRAME_LENGTH / 2 + 1];
            gSumPhase = new float[MAX_FRAME_LENGTH / 2 + 1];
            gOutputAccum = new float[2 * MAX_FRAME_LENGTH];
            gAnaFreq = new float[MAX_FRAME_LENGTH];
            gAnaMagn = new float[MAX_FRAME_LENGTH];
            gSynFreq = new float[MAX_FRAME_LENGTH];
            gSynMagn = new float[MAX_FRAME_LENGTH];
        }

        public void Init(float pitchShift_, long fftFrameSize_, long osamp_, bool bFormantPreservation_)
        {
            // Cents become a frequency ratio: 1200 gives 2, -1200 gives 0.5, and 700 gives about
            // 1.498.
            this.pitchShift = (float)Math.Pow(2, pitchShift_ / 1200f);
            this.fftFrameSize = fftFrameSize_;
            this.osamp = osamp_;
            this.bFormantPreservation = bFormantPreservation_;

            this.fftFrameSize2 = fftFrameSize / 2;
            // With fftFrameSize 2048 and osamp 4 the hop is 512 samples, and each input sample
            // falls in osamp overlapping frames.
            this.stepSize = fftFrameSize / osamp;
            // Bin spacing in Hz, for example 48000 / 2048, about 23.44.
            this.freqPerBin = (double)Globals.Settings.SampleRate / (double)fftFrameSize;
            // The phase a bin's centre frequency advances in one hop: 2π * 512 / 2048 = π/2 in the
            // example above.
            this.expct = 2.0 * Math.PI * (double)stepSize / (double)fftFrameSize;
            // Samples of each frame kept for the next one, 1536 in the example; this is also the
            // delay from input to output.
            this.inFifoLatency = fftFrameSize - stepSize;

            // gRover is only seeded while it is below the latency, so a repeated Init keeps the
            // current FIFO position when it still fits.
            if (gRover < inFifoLatency)
            {
                gRover = inFifoLatency;
            }
        }

        public float Tick(float input)
        {
            double magn, phase, tmp, window;
            long k, qpd, index;

            float sample = 0;

            // The output index runs from 0 to stepSize - 1 while gRover crosses one hop, handing
            // out the samples the last frame completed.
            gInFIFO[gRover] = input;
            sample = gOutFIFO[gRover - inFifoLatency];
            gRover++;

            // A full frame of fftFrameSize samples now sits in gInFIFO; moving gRover back to
            // inFifoLatency makes room for the next hop.
            if (gRover >= fftFrameSize)
            {
                gRover = inFifoLatency;

                /* do windowing and re,im interleave */
                for (k = 0; k < fftFrameSize; k++)
                {
                    // Hann window, 0 at k = 0 and 1 at the frame centre.
                    window = -.5 * Math.Cos(2.0 * Math.PI * (double)k / (double)fftFrameSize) + .5;
                    gFFTworksp[2 * k] = (float)(gInFIFO[k] * window);
                    // The imaginary parts are cleared because the input is real; the transform
                    // that follows uses sign -1, the forward direction.
                    gFFTworksp[2 * k + 1] = 0.0f;
                }

                /* ***************** ANALYSIS ******************* */
                /* do transform */
                ShortTimeFourierTransform(gFFTworksp, fftFrameSize, -1);

                /* this is the analysis step */
                for (k = 0; k <= fftFrameSize2; k++)
                {

                    /* de-interlace FFT buffer */
                    double real = gFFTworksp[2 * k];
                    // Only bins 0 to fftFrameSize/2 are analysed, since for real input the upper
                    // bins mirror them.
                    double imag = gFFTworksp[2 * k + 1];

                    /* compute magnitude and phase */
                    magn = 2.0 * Math.Sqrt(real * real + imag * imag);
                    phase = Math.Atan2(imag, real);

                    /* compute phase difference */
                    tmp = phase - gLastPhase[k];
                    // gLastPhase keeps this frame's phase for the next frame's difference, so
                    // these arrays carry state from call to call.
                    gLastPhase[k] = (float)phase;

                    /* subtract expected phase difference */
                    tmp -= k * expct;

                    /* map delta phase into +/- Pi interval */
                    qpd = (long)(tmp / (Math.PI));
                    // qpd counts whole multiples of π, truncated toward zero, and is moved to the
                    // even neighbour away from zero, so subtracting qpd * π wraps the difference
                    // into -π..π. For example, 4 rad gives 4/π = 1.27, qpd 1 becomes 2, and 4 - 2π
                    // = -2.28.
                    if (qpd >= 0)
                    {
                        qpd += qpd & 1;
                    }
                    else
                    {
                        qpd -= qpd & 1;
                    }
                    tmp -= Math.PI * qpd;

                    /* get deviation from bin frequency from the +/- Pi interval */
                    tmp = osamp * tmp / (2.0 * Math.PI);

                    /* compute the k-th partials' true frequency */
                    tmp = k * freqPerBin + tmp * freqPerBin;

                    /* store magnitude and true frequency in analysis arrays */
                    gAnaMagn[k] = (float)magn;
                    // The deviation in bins is osamp * phase / 2π, so with osamp 4 a wrapped
                    // difference of π/4 adds half a bin: bin 10 at 23.44 Hz spacing reads as 10.5
                    // * 23.44, about 246 Hz.
                    gAnaFreq[k] = (float)tmp;
                }

                /* ***************** PROCESSING ******************* */
                /* this is the processing step */

                float[] formants = new float[fftFrameSize2];
                // formants is only read when preservation is on, and in that case it is replaced
                // by the envelope built from this frame's magnitudes over fftFrameSize2 + 1 bins.
                if (bFormantPreservation)
                {
                    SpectralEnvelope envelope = new SpectralEnvelope();
                    envelope.build(gAnaMagn, (int)(fftFrameSize2 + 1), 100);
                    formants = envelope.Envelope;
                }

                /* zero synthesized freq/magnitude */
                for (int i = 0; i < fftFrameSize; ++i)
                {
                    // Both synthesis arrays are cleared because the shift loop below does not
                    // write every target bin.
                    gSynMagn[i] = 0;
                    gSynFreq[i] = 0;
                }

                /* This does the actual pitch shifting */
                for (k = 0; k <= fftFrameSize2; k++)
                {
                    // Each source bin k moves to bin floor(k * ratio) and its frequency is scaled
                    // by the ratio. With ratio 1.5, bin 10 lands in bin 15; bins whose target
                    // would pass fftFrameSize2 are dropped.
                    index = (long)(k * pitchShift);
                    if (index <= fftFrameSize2)
                    {
                        if (bFormantPreservation)
                        {
                            // The magnitude is divided by the envelope at the source bin and
                            // multiplied by the envelope at the target bin, so the spectral shape
                            // stays at the same frequencies. A zero in either envelope value
                            // silences the target rather than dividing by zero.
                            if (formants[k] == 0 || formants[index] == 0)
                            {
                                gSynMagn[index] = 0;
                            }
                            else
                            {
                                gSynMagn[index] = gAnaMagn[k] / formants[k] * formants[index];
                            }
                            gSynFreq[index] = gAnaFreq[k] * pitchShift;
                        }
                        else
                        {
                            // With a ratio below 1, several source bins share one target, and the
                            // last one replaces the earlier ones: at ratio 0.5, bins 4 and 5 both
                            // map to bin 2, and bin 5 wins.
                            gSynMagn[index] = gAnaMagn[k];
                            gSynFreq[index] = gAnaFreq[k] * pitchShift;
                        }
                    }
                }

                /* ***************** SYNTHESIS ******************* */
                /* this is the synthesis step */
                for (k = 0; k <= fftFrameSize2; k++)
                {

                    /* get magnitude and true frequency from synthesis arrays */
                    magn = gSynMagn[k];
                    // Synthesis reverses the analysis: the frequency becomes a deviation in bins,
                    // then a phase advance per hop, and the bin's centre advance k * expct is
                    // added back.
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
                    // gSumPhase adds up these advances across frames, so each output bin keeps a
                    // continuous phase from frame to frame.
                    phase = gSumPhase[k];

                    /* get real and imag part and re-interlieave */
                    gFFTworksp[2 * k] = (float)(magn * Math.Cos(phase));
                    gFFTworksp[2 * k + 1] = (float)(magn * Math.Sin(phase));
                }

                // Synthesis filled only interleaved slots 0 to fftFrameSize + 1, which hold bins 0
                // to fftFrameSize/2. The slots above are cleared before the inverse transform
                // (sign 1), and only the real parts are used afterwards.
                for (k = fftFrameSize + 2; k < (2 * fftFrameSize); k++)
                {
                    gFFTworksp[k] = 0f;
                }

                /* do inverse transform */
                ShortTimeFourierTransform(gFFTworksp, fftFrameSize, 1);

                /* do windowing and add to output accumulator */
                for (k = 0; k < fftFrameSize; k++)
                {
                    window = -.5 * Math.Cos(2.0 * Math.PI * (double)k / (double)fftFrameSize) + .5;
                    // The inverse transform applies no 1/N scaling, so the frame is windowed again
                    // and scaled here by 2 / (fftFrameSize2 * osamp), which is 1/2048 for 2048 and
                    // 4.
                    gOutputAccum[k] += (float)(2.0 * window * gFFTworksp[2 * k] / (fftFrameSize2 * osamp));
                }

                for (k = 0; k < stepSize; k++)
                {
                    // The first stepSize accumulated samples are complete, because the next frame
                    // adds only from the following hop onward; Tick hands them out over the next
                    // hop.
                    gOutFIFO[k] = gOutputAccum[k];
                }

                /* shift accumulator */
                for (k = 0; k < fftFrameSize; k++)
                {
                    // Shifting by one hop reads up to index fftFrameSize + stepSize - 1, which the
                    // doubled buffer length covers.
                    gOutputAccum[k] = gOutputAccum[k + stepSize];
                }

                /* move input FIFO */
                for (k = 0; k < inFifoLatency; k++)
                {
                    // The newest inFifoLatency samples move to the front, so the next frame
                    // overlaps this one by all but one hop.
                    gInFIFO[k] = gInFIFO[k + stepSize];
                }
            }

            return sample;
        }

        /// <summary>
        /// Batch form of Tick that overwrites indata in place. Its parameters shadow the fields of
        /// the same names, and pitchShift here is used directly as the frequency ratio rather than
        /// in cents, so 2 is an octave up. The formant flag and every buffer, including gRover, are
        /// the ones Tick uses.
        /// </summary>
        public void Process(float pitchShift, long numSampsToProcess, long fftFrameSize, long osamp, float sampleRate, float[] indata)
        {
            double magn, phase, tmp, window, real, imag;
            double freqPerBin, expct;
            long i, k, qpd, index, inFifoLatency, stepSize, fftFrameSize2;

            // outdata refers to the same array as indata, so the results replace the input.
            float[] outdata = indata;

            /* set up some handy variables */
            fftFrameSize2 = fftFrameSize / 2;
            stepSize = fftFrameSize / osamp;
            freqPerBin = sampleRate / (double)fftFrameSize;
            expct = 2.0 * Math.PI * (double)stepSize / (double)fftFrameSize;
            inFifoLatency = fftFrameSize - stepSize;
            if (gRover < inFifoLatency) gRover = inFifoLatency;

            /* main processing loop */
            for (i = 0; i < numSampsToProcess; i++)
            {

                /* As long as we have not yet collected enough data just read in */
                gInFIFO[gRover] = indata[i];
                // Each input sample has already been copied into gInFIFO before its slot in the
                // shared array is overwritten with an output sample.
                outdata[i] = gOutFIFO[gRover - inFifoLatency];
                gRover++;

                /* now we have enough data for processing */
                if (gRover >= fftFrameSize)
                {
                    gRover = inFifoLatency;

                    /* do windowing and re,im interleave */
                    for (k = 0; k < fftFrameSize; k++)
                    {
                        window = -.5 * Math.Cos(2.0 * Math.PI * (double)k / (double)fftFrameSize) + .5;
                        gFFTworksp[2 * k] = (float)(gInFIFO[k] * window);
                        gFFTworksp[2 * k + 1] = 0.0f;
                    }

                    /* ***************** ANALYSIS ******************* */
                    /* do transform */
                    ShortTimeFourierTransform(gFFTworksp, fftFrameSize, -1);

                    /* this is the analysis step */
                    for (k = 0; k <= fftFrameSize2; k++)
                    {

                        /* de-interlace FFT buffer */
                        real = gFFTworksp[2 * k];
                        imag = gFFTworksp[2 * k + 1];

                        /* compute magnitude and phase */
                        magn = 2.0 * Math.Sqrt(real * real + imag * imag);
                        phase = Math.Atan2(imag, real);

                        /* compute phase difference */
                        tmp = phase - gLastPhase[k];
                        gLastPhase[k] = (float)phase;

                        /* subtract expected phase difference */
                        tmp -= k * expct;

                        /* map delta phase into +/- Pi interval */
                        qpd = (long)(tmp / (Math.PI));
                        if (qpd >= 0)
                        {
                            qpd += qpd & 1;
                        }
                        else
                        {
                            qpd -= qpd & 1;
                        }
                        tmp -= Math.PI * qpd;

                        /* get deviation from bin frequency from the +/- Pi interval */
                        tmp = osamp * tmp / (2.0 * Math.PI);

                        /* compute the k-th partials' true frequency */
                        tmp = k * freqPerBin + tmp * freqPerBin;

                        /* store magnitude and true frequency in analysis arrays */
                        gAnaMagn[k] = (float)magn;
                        gAnaFreq[k] = (float)tmp;
                    }

                    /* ***************** PROCESSING ******************* */
                    /* this is the processing step */

                    float[] formants = new float[fftFrameSize2];
                    if (bFormantPreservation)
                    {
                        SpectralEnvelope envelope = new SpectralEnvelope();
                        envelope.build(gAnaMagn, (int)(fftFrameSize2 + 1), 100);
                        formants = envelope.Envelope;
                    }

                    /* zero synthesized freq/magnitude */
                    for (int j = 0; j < fftFrameSize; ++j)
                    {
                        gSynMagn[j] = 0;
                        gSynFreq[j] = 0;
                    }

                    /* This does the actual pitch shifting */
                    for (k = 0; k <= fftFrameSize2; k++)
                    {
                        index = (long)(k * pitchShift);
                        if (index <= fftFrameSize2)
                        {
                            if (bFormantPreservation)
                            {
                                if (formants[k] == 0 || formants[index] == 0)
                                {
                                    gSynMagn[index] = 0;
                                }
                                else
                                {
                                    gSynMagn[index] = gAnaMagn[k] / formants[k] * formants[index];
                                }
                                gSynFreq[index] = gAnaFreq[k] * pitchShift;
                            }
                            else
                            {
                                // Unlike Tick's plain copy, magnitudes of source bins landing on
                                // the same target are summed here, while the frequency is still
                                // the last one's.
                                gSynMagn[index] += gAnaMagn[k];
                                gSynFreq[index] = gAnaFreq[k] * pitchShift;
                            }
                        }
                    }

                    /* ***************** SYNTHESIS ******************* */
                    /* this is the synthesis step */
                    for (k = 0; k <= fftFrameSize2; k++)
                    {

                        /* get magnitude and true frequency from synthesis arrays */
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
                        phase = gSumPhase[k];

                        /* get real and imag part and re-interlieave */
                        gFFTworksp[2 * k] = (float)(magn * Math.Cos(phase));
                        gFFTworksp[2 * k + 1] = (float)(magn * Math.Sin(phase));
                    }

                    /* zero negative frequencies */
                    for (k = fftFrameSize + 2; k < 2 * fftFrameSize; k++) gFFTworksp[k] = 0.0f;

                    /* do inverse transform */
                    ShortTimeFourierTransform(gFFTworksp, fftFrameSize, 1);

                    /* do windowing and add to output accumulator */
                    for (k = 0; k < fftFrameSize; k++)
                    {
                        window = -.5 * Math.Cos(2.0 * Math.PI * (double)k / (double)fftFrameSize) + .5;
                        gOutputAccum[k] += (float)(2.0 * window * gFFTworksp[2 * k] / (fftFrameSize2 * osamp));
                    }
                    for (k = 0; k < stepSize; k++) gOutFIFO[k] = gOutputAccum[k];

                    /* shift accumulator */
                    for (k = 0; k < fftFrameSize; k++)
                    {
                        gOutputAccum[k] = gOutputAccum[k + stepSize];
                    }

                    /* move input FIFO */
                    for (k = 0; k < inFifoLatency; k++)
                    {
                        gInFIFO[k] = gInFIFO[k + stepSize];
                    }
                }
            }
        }

        /// <param name="fftFrameSize">Must be a power of 2</param>
        public void ShortTimeFourierTransform(float[] fftBuffer, long fftFrameSize, long sign)
        {
            // In-place radix-2 complex FFT on interleaved re,im pairs: sign -1 is the forward
            // transform and sign 1 the inverse, with no 1/N scaling in either direction.
            float wr, wi, arg, temp, tr, ti, ur, ui;
            long i, bitm, j, le, le2, k;

            // Bit-reversal reordering: the inner loop builds j, the interleaved index of complex
            // element i/2 with its bits reversed. For fftFrameSize 8, element 1 (i = 2) pairs with
            // element 4 (j = 8).
            for (i = 2; i < 2 * fftFrameSize - 2; i += 2)
            {
                bitm = 2;
                j = 0;
                for (k = bitm; k < 2 * fftFrameSize; k <<= 1)
                {
                    if ((i & k) != 0) ++j;
                    j <<= 1;
                }
                // Swapping only when i < j exchanges each pair once.
                if (i < j)
                {
                    temp = fftBuffer[i];
                    fftBuffer[i] = fftBuffer[j];
                    fftBuffer[j] = temp;

                    temp = fftBuffer[i + 1];
                    fftBuffer[i + 1] = fftBuffer[j + 1];
                    fftBuffer[j + 1] = temp;
                }
            }

            // log2 of the frame size, rounded by adding 0.5 so that floating error in the
            // logarithm cannot drop a stage.
            double n2 = Math.Log((double)fftFrameSize) / Math.Log(2.0) + .5;
            int nfft = (int)n2;

            // Each stage doubles le, the span in floats of the butterflies being combined; le2 is
            // half that span.
            for (k = 0, le = 2; k < nfft; k++)
            {
                le <<= 1;
                le2 = le >> 1;
                ur = 1.0f;
                ui = 0.0f;
                // le2 >> 1 is the number of complex points in half a span, so arg is the angle
                // between successive twiddle factors in this stage; it is π in the first stage.
                arg = (float)Math.PI / (le2 >> 1);
                wr = (float)Math.Cos(arg);
                // The sign of the sine sets the rotation direction, which is all that separates
                // the forward transform from the inverse.
                wi = (float)(sign * Math.Sin(arg));
                for (j = 0; j < le2; j += 2)
                {
                    for (i = j; i < 2 * fftFrameSize; i += le)
                    {
                        tr = fftBuffer[i + le2] * ur - fftBuffer[i + le2 + 1] * ui;
                        ti = fftBuffer[i + le2] * ui + fftBuffer[i + le2 + 1] * ur;
                        fftBuffer[i + le2] = fftBuffer[i] - tr;
                        fftBuffer[i + le2 + 1] = fftBuffer[i + 1] - ti;
                        fftBuffer[i] += tr;
                        fftBuffer[i + 1] += ti;
                    }
                    // Rotates the twiddle (ur, ui) by (wr, wi) for the next butterfly position
                    // within the span.
                    tr = ur * wr - ui * wi;
                    ui = ur * wi + ui * wr;
                    ur = tr;
                }
            }
        }

        public void SetShiftAmount(float amount)
        {
            this.PitchShift = amount;
        }

        #endregion
    }
}
