/*
 * Splits the input into a configurable number of frequency bands and gives each band its own delay
 * line with feedback, then sums the bands at one common amplitude. Initialize draws the band count
 * and the global delay, feedback and amplitude, and takes the per-band level, delay and feedback
 * lists from their parameters. It then builds crossover filters and two circular buffers per band
 * and measures the tail. Process updates tail tracking and lets control plugs override delay time
 * and feedback, re-measuring the tail when they do. It then runs every band for one sample.
 */
#region Using directives

using GameSynth.DSP;
using System;
using System.Collections.Generic;
using Point = System.Drawing.PointF;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class SpectralDelay : Module, IProcessorAddingTail
    {      
        // populated through parameters
        private List<float> m_bandDelays = new List<float>();         
        /// <summary>
        /// Per-band factors indexed by band number. A band's delay is its m_bandDelays entry times
        /// m_maxDelayTime, its gain is its m_bandLevels entry, and its feedback is its
        /// m_bandFeedback entry times m_maxFeedback. Initialize replaces all three references with
        /// the lists held by the parameters.
        /// </summary>
        private List<float> m_bandLevels = new List<float>();
        private List<float> m_bandFeedback = new List<float>();

        // calculated when initializing...
        private List<ButterLowpass> m_lowpass;
        /// <summary>
        /// There is one filter of each kind per crossover, so n bands need n-1 of each; band b uses
        /// m_lowpass[b] and m_highpass[b-1].
        /// </summary>
        private List<ButterHighpass> m_highpass;
        /// <summary>
        /// One delay state per band, m_numberOfBands entries.
        /// </summary>
        private List<Subband> m_subbands;

        private bool m_bIsLastParentProcessing;
        /// <summary>
        /// -1 outside a tail, otherwise the number of calls since the parent stopped.
        /// </summary>
        private int m_positionInTail;
        /// <summary>
        /// Tail length last measured by GetTailSize; copied into m_tailSize on every tail call.
        /// </summary>
        private int m_initTailSize;
        /// <summary>
        /// Running maximum that GetTailSize raises but never lowers. Initialize leaves it at 0
        /// until the first tail call copies m_initTailSize in.
        /// </summary>
        private int m_tailSize;
        /// <summary>
        /// Length of each circular buffer in samples: two seconds at the current sample rate.
        /// </summary>
        private int m_bufferSize;
        private int m_numberOfBands;
        private float m_amplitude;
        private float m_maxDelayTime;
        private float m_maxFeedback;
        /// <summary>
        /// Linear level below which a band's echoes count as gone when sizing the tail.
        /// </summary>
        private float m_tailThreshold;

        // non-user params
        public const UInt32 kMinBands = 8;
        public const UInt32 kMaxBands = 32;
        private static readonly System.Drawing.Bitmap ICON = global::GameSynth.Properties.Resources.GSMI_SpectralDelay;
        
        /// <summary>
        /// Delay state for one band: two circular buffers of m_bufferSize samples sharing one write
        /// position. FeedforwardBuffer keeps the filtered input; FeedbackwardBuffer keeps the input
        /// minus the scaled fed-back value.
        /// </summary>
        private class Subband
        {
            public float[] FeedforwardBuffer;
            public float[] FeedbackwardBuffer;
            public int DelayWrite;
        }

        public SpectralDelay()
        {
            m_name = "Spectral Delay";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;
            m_size.Width += 60.0f;

            m_bitmap = ICON;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new Point(0.25f, 0)));
            m_inputDefs.Add("delay", new ModulePlug("delay", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new Point(0.5f, 0)));
            m_inputDefs.Add("feedback", new ModulePlug("feedback", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new Point(0.75f, 0)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new Point(0.5f, 1)));

            // user parametrisation
            m_parameters.Add("Bands", new NumberParameter("Bands", "Number of bands of the vocoder", "", 20f, kMinBands, kMaxBands, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            // it's too complicated with UI Widgets to change the vector size at runtime
            // therefore we need to increase it to its maximum size _here_ 
            m_bandLevels.Clear();
            m_bandFeedback.Clear();
            m_bandDelays.Clear();
            // All three lists get kMaxBands entries of 1.0 before going to the list parameters, so
            // any band count from 8 to 32 can index them.
            for (UInt32 i = 0; i < kMaxBands; ++i)
            {
                m_bandLevels.Add(1.0f);
                m_bandFeedback.Add(1.0f);
                m_bandDelays.Add(1.0f);
            }
            
            m_parameters.Add("Band Levels", new NumberListParameter("Band Levels", "Levels for each band of the vocoder", m_bandLevels, Parameter.Flags.Random));
            m_parameters.Add("Band Delays", new NumberListParameter("Band Delays", "Delays for each band of the vocoder", m_bandDelays, Parameter.Flags.Random));
            m_parameters.Add("Band Feedback", new NumberListParameter("Band Feedback", "Feedback for each band of the vocoder", m_bandFeedback, Parameter.Flags.Random));          
            
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Delay", new NumberParameter("Delay", "Delay", "ms", 500f, 0f, 1000f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Feedback", new NumberParameter("Feedback", "Feedback", "", 0.5f, 0f, 0.99f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // create a parameter vector, so that we can bind parameteres with patch Variation modification
            CreateParameterNameList();
        }

        // ------------------------------------------------------------------------------

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        // ------------------------------------------------------------------------------

        public override bool IsInfinite()
        {
            return false;
        }

        // ------------------------------------------------------------------------------

        public override void Initialize()
        {
            // write data back from user config
            float samplerate = Globals.Settings.SampleRate;
            // Adding 0.5 before truncating rounds the drawn count to the nearest integer, so 19.6
            // becomes 20.
            m_numberOfBands = (int)((m_parameters["Bands"] as NumberParameter).GetRandomValue() + 0.5f);
            m_amplitude = (m_parameters["Amplitude"] as NumberParameter).GetRandomValue();
            m_maxDelayTime = (m_parameters["Delay"] as NumberParameter).GetRandomValue();
            m_maxFeedback = (m_parameters["Feedback"] as NumberParameter).GetRandomValue();

            // typecast, weird but true.
            this.m_bandLevels = (m_parameters["Band Levels"] as NumberListParameter).List;
            this.m_bandDelays = (m_parameters["Band Delays"] as NumberListParameter).List;
            this.m_bandFeedback = (m_parameters["Band Feedback"] as NumberListParameter).List;
            // check if there are enough items in the lists - 
            // if not fill them up with random data.
            if (m_bandLevels.Count != SpectralDelay.kMaxBands)
            {
                // Lists shorter than kMaxBands are padded with random values in [0, 1). A list
                // longer than kMaxBands is left as it is, since the loop starts past the limit.
                for (int i = m_bandLevels.Count; i < SpectralDelay.kMaxBands; ++i)
                {
                    m_bandLevels.Add((float)Globals.Random.NextDouble());
                }
            }
            if (m_bandDelays.Count != SpectralDelay.kMaxBands)
            {
                for (int i = m_bandDelays.Count; i < SpectralDelay.kMaxBands; ++i)
                {
                    m_bandDelays.Add((float)Globals.Random.NextDouble());
                }
            }
            if (m_bandFeedback.Count != SpectralDelay.kMaxBands)
            {
                for (int i = m_bandFeedback.Count; i < SpectralDelay.kMaxBands; ++i)
                {
                    m_bandFeedback.Add((float)Globals.Random.NextDouble());
                }
            }

            m_lowpass = new List<ButterLowpass>();
            m_highpass = new List<ButterHighpass>();
            m_subbands = new List<Subband>();

            // create subbands
            // first calculate the internal buffer size
            m_bufferSize = (int)(samplerate + 0.5f) * 2; // delay up to 2 seconds
            // Example: at 44100 Hz every buffer holds 88200 samples, while a delay factor of 1.0
            // with the 1000 ms maximum needs 44100.
            for (int b = 0; b < m_numberOfBands; b++)
            {
                Subband subband = new Subband();
                subband.FeedforwardBuffer = new float[m_bufferSize];
                subband.FeedbackwardBuffer = new float[m_bufferSize];
                subband.DelayWrite = 0;
                m_subbands.Add(subband);

                // create a LP filter and a matching HP filter for every band, 
                // except the last one.
                if (b + 1 < m_numberOfBands)
                {
                    // calculate host log curved frequency (uses the same curve as slider)
                    float f = AudioUtils.InnerValueToDisplayValue((float)b / (float)(m_numberOfBands - 1), NumberParameter.Scale.FrequencyWide, 100, 16000);

                    // add filters
                    ButterLowpass lp = new DSP.ButterLowpass(2, f, samplerate);
                    // Each crossover's lowpass and highpass share the frequency f, found at
                    // position b/(n-1) on the FrequencyWide curve between 100 and 16000 Hz. With
                    // 20 bands the 19 crossovers use positions 0 through 18/19, so position 1 is
                    // never used. Both filters are second order.
                    m_lowpass.Add(lp);

                    ButterHighpass hp = new DSP.ButterHighpass(2, f, samplerate);
                    m_highpass.Add(hp);
                }
            }

            // -60 dB as a linear amplitude (0.001). GetTailSize reads this value, so it must be
            // set before the call below.
            m_tailThreshold = DSP.Converter.DBToLinear(-60.0f);
            m_positionInTail = -1;
            m_bIsLastParentProcessing = false;
            m_isProcessing = false;
            // Cleared first because GetTailSize keeps the maximum of m_tailSize and each band's
            // tail. It is cleared again afterwards and only receives m_initTailSize when a tail
            // call runs.
            m_tailSize = 0;
            m_initTailSize = GetTailSize();
            m_tailSize = 0;
        }

        // ------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Runs first, so IsProcessing and PositionInTail reflect this call.
            TailProcessing(ref patch, ref inputInstances);

            float inputSample = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputSample);

            // The delay plug value lands in m_maxDelayTime, is mapped onto 0..1000 ms, and the
            // tail is re-measured. GetTailSize only raises m_tailSize, so the tail can grow during
            // a run but not shrink. The result is read from the field rather than from the return
            // value.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_maxDelayTime))
            {
                m_maxDelayTime = AudioUtils.InnerValueToDisplayValue(m_maxDelayTime, NumberParameter.Scale.Linear, 0, 1000); // get knob parameter
                GetTailSize();
                m_initTailSize = m_tailSize;
            }
            // Feedback gets the same handling, mapped onto 0..0.99, so its product with a band
            // factor of at most 1 stays below 1.
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_maxFeedback))
            {
                m_maxFeedback = AudioUtils.InnerValueToDisplayValue(m_maxFeedback, NumberParameter.Scale.Linear, 0, 0.99f); // get knob parameter
                GetTailSize();
                m_initTailSize = m_tailSize;
            }


            float outputSample = 0.0f;

            for (int b = 0; b < m_numberOfBands; ++b)
            {
                Subband subband = m_subbands[b];

                // filter and subdivide signal into band
                float filtered = inputSample;
                // Band 0 gets only the lowpass and the last band only the highpass. Each band
                // between gets the lowpass at its own crossover followed by the highpass at the
                // previous one. Every filter belongs to exactly one band, so each is ticked once
                // per call.
                if (b < m_numberOfBands - 1)
                {
                    filtered = m_lowpass[b].Tick(filtered);
                }
                if (b > 0)
                {
                    filtered = m_highpass[b - 1].Tick(filtered);
                }

                filtered *= m_bandLevels[b];

                // convert to samples
                int delayInSamples = (int)(m_bandDelays[b] * m_maxDelayTime / 1000.0f * Globals.Settings.SampleRate + 0.5f);
                // set read index
                int readIndex = subband.DelayWrite - delayInSamples;
                // The delay is the band factor times the delay in ms, converted to samples and
                // rounded. For example, 0.5 * 500 ms at 44100 Hz is 11025 samples. Adding the
                // buffer size wraps a negative read position around the circle.
                while (readIndex < 0)
                {
                    readIndex += m_bufferSize;
                }

                // write to buffer
                int writeIndex = subband.DelayWrite;
                // This write comes before the feedforward read below, so with a zero delay the
                // band passes the current filtered sample straight through.
                subband.FeedforwardBuffer[writeIndex] = filtered;

                // cap the feedback, "into infinity and beyond" is not a nice way of audio
                float buffer = filtered - (subband.FeedbackwardBuffer[readIndex] * m_maxFeedback * m_bandFeedback[b]);
                // The feedback value is read before this write, so with zero delay it comes from
                // m_bufferSize samples ago. Feedback is subtracted: filtered 0.4 with a stored
                // 0.5, m_maxFeedback 0.5 and band factor 1 gives 0.4 - 0.25 = 0.15.
                subband.FeedbackwardBuffer[writeIndex] = buffer;

                // increment write index
                writeIndex++;
                if (writeIndex == m_bufferSize)
                {
                    writeIndex = 0;
                }
                subband.DelayWrite = writeIndex;

                // add to output
                outputSample += subband.FeedforwardBuffer[readIndex] + buffer;
            }

            // Each band adds its delayed input plus its current feedback value to the sum, and the
            // total is scaled once by m_amplitude.
            patch.InstanceOutputs[calculationIndex, 0] = outputSample * m_amplitude;
        }

        // ------------------------------------------------------------------------------

        public override void Terminate()
        {
        }
   
        // ------------------------------------------------------------------------------

        public int GetTailSize()
        {
            float samplerate = Globals.Settings.SampleRate;
            // Fs is samples per millisecond, matching m_maxDelayTime in ms.
            float Fs = samplerate / 1000.0f;

            for (int b = 0; b < m_numberOfBands; b++)
            {
                float fd = (m_bandFeedback[b] * m_maxFeedback);
                // Each band's tail is its echo spacing times the feedback passes needed to fall
                // below m_tailThreshold: passes = ceil(ln(threshold/level) / ln(feedback)).
                // Example: level 1, feedback 0.5 and threshold 0.001 give ceil(6.91/0.69) = 10
                // passes. With a band delay factor of 1 and 500 ms at 44100 Hz, that is 22050 * 10
                // = 220500 samples. Zero feedback counts as one pass, and levels are floored at
                // 0.000001 to keep the logarithm finite.
                float log = (float)Math.Log(m_tailThreshold / Math.Max(m_bandLevels[b], 0.000001f));
                float iterations = fd == 0 ? 1 : MathUtils.FastCeil(log / (float)Math.Log(fd));
                int tailSize = (int)(m_bandDelays[b] * m_maxDelayTime * Fs * iterations + 0.5f); // samples
                // A band whose level is already below the threshold gives a size of 0 or less, so
                // it never raises the maximum.
                m_tailSize = Math.Max(tailSize, m_tailSize);
            }
            return m_tailSize;
        }

        // ------------------------------------------------------------------------------

        public int PositionInTail()
        {
            return m_positionInTail;
        }

        // ------------------------------------------------------------------------------

        public void TailProcessing(ref ModularPatch patch, ref InputInstance[] inputInstances)
        {
            // Only the parent on input plug 0 decides the state.
            bool isParentProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // first condition: if we've stopped, it's time to start the tail ...
            if (m_bIsLastParentProcessing)
            {
                if (isParentProcessing)
                {
                    m_isProcessing = true;
                }
                else
                {
                    m_isProcessing = true;
                    m_positionInTail = 0;
                }
            }
            // second condition: call started again before tail ended, continue normal processing
            else if (isParentProcessing)
            {
                m_isProcessing = true;
                m_positionInTail = -1; // we're safe
            }
            else // we're processing a tail
            {
                // The tail length is refreshed from m_initTailSize on every tail call, so a
                // re-measure triggered by a control plug takes effect mid-tail.
                m_tailSize = m_initTailSize;

                m_positionInTail++;
                // The tail ends when the position reaches m_tailSize. With a tail of 4, the stop
                // call sets position 0, and the fourth call after it reaches 4 and clears
                // m_isProcessing.
                if (m_positionInTail > m_tailSize - 1)
                {
                    m_isProcessing = false;  // tail ended, listen not again
                }
            }

            m_bIsLastParentProcessing = isParentProcessing;
        }
    }
}
