/*
 * Wraps a DSP delay line as a patch module whose output can keep sounding after its audio source
 * stops. Initialize draws random Time, Feedback and Mix values, stores each parameter's range,
 * primes the DSP delay and computes a tail length in samples. Each Process call first runs
 * TailProcessing to update the processing flag and tail position. It then reads the audio input
 * and the optional feedback and mix plugs, rescales those into the parameter ranges, and writes
 * one ticked sample to output 0. Initialize must run before Process, and again after Terminate,
 * which drops the delay.
 */
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// IProcessorAddingTail is met by GetTailSize and PositionInTail below.
    /// </summary>
    [Module(ModuleType.AudioProcessor)]
    public class Delay : Module, IProcessorAddingTail
    {
        private GameSynth.DSP.Delay m_delay;
        float m_time = 1.0f;
        /// <summary>
        /// These range bounds start at 1.0 but are overwritten from the parameter definitions in
        /// Initialize; Process uses them to rescale control plug values.
        /// </summary>
        float m_minTime = 1.0f;
        float m_maxTime = 1.0f;
        float m_feedback = 1.0f;
        float m_minFeedback = 1.0f;
        float m_maxFeedback = 1.0f;
        float m_mix = 1.0f;
        float m_minMix = 1.0f;
        float m_maxMix = 1.0f;

        /// <summary>
        /// -1 means outside a tail; 0 and up counts calls since the audio parent stopped.
        /// </summary>
        int m_positionInTail = -1;
        /// <summary>
        /// Holds the parent state seen on the previous Process call, so TailProcessing can spot the
        /// call where the parent stops.
        /// </summary>
        bool m_bIsLastParentProcessing;
        /// <summary>
        /// Tail length in samples, computed once per Initialize from the drawn Time, Feedback and
        /// Mix.
        /// </summary>
        int m_tailSize;

        public Delay()
        {
            m_name = "Delay";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;
            // Process reads the plugs by index 0, 1 and 2, matching this order of addition: audio,
            // feedback, mix.
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.25f, 0)));
            m_inputDefs.Add("feedback", new ModulePlug("feedback", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0)));
            m_inputDefs.Add("mix", new ModulePlug("mix", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.75f, 0)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1.0f)));

            // Time spans 0.001 to 2 s with a default of 0.5 s; Feedback and Mix are percentages
            // from 0 to 100 with a default of 0.
            m_parameters.Add("Time", new NumberParameter("Time", "Time during two repetitions", "s", 0.5f, 0.001f, 2.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp01Center, Parameter.Flags.Random));
            m_parameters.Add("Feedback", new NumberParameter("Feedback", "Feedback of the delay", "%", 0, 0, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Mix", new NumberParameter("Mix", "Mix dry/wet of the delay", "%", 0, 0, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_Delay_Echo;
            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        public override void Initialize()
        {
            m_delay = new GameSynth.DSP.Delay();
            // Each Initialize draws fresh values. The ranges are kept so control plugs map into
            // the same bounds.
            m_time = ((NumberParameter)m_parameters["Time"]).GetRandomValue();
            m_feedback = ((NumberParameter)m_parameters["Feedback"]).GetRandomValue();
            m_mix = ((NumberParameter)m_parameters["Mix"]).GetRandomValue();
            m_minTime = ((NumberParameter)m_parameters["Time"]).m_minValue;
            m_maxTime = ((NumberParameter)m_parameters["Time"]).m_maxValue;
            m_minFeedback = ((NumberParameter)m_parameters["Feedback"]).m_minValue;
            m_maxFeedback = ((NumberParameter)m_parameters["Feedback"]).m_maxValue;
            m_minMix = ((NumberParameter)m_parameters["Mix"]).m_minValue;
            m_maxMix = ((NumberParameter)m_parameters["Mix"]).m_maxValue;

            // The DSP delay is set up with the drawn values. The tail counters are then reset so a
            // reused module starts outside any tail.
            m_delay.Initialize(m_time, m_feedback, m_mix);

            m_positionInTail = -1;
            m_isProcessing = false;
            // GetTailSize reads m_time, m_feedback and m_mix, so it must follow the draws above.
            // Later plug changes to feedback or mix do not recompute it.
            m_tailSize = GetTailSize();
            m_bIsLastParentProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Tail state is updated first, so IsProcessing reflects this call.
            TailProcessing(ref patch, ref inputInstances);

            float input = 0.0f;
            // Input starts at 0 in case the plug gives no value.
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            // The stored value is overwritten only when the plug yields one, and is then rescaled
            // into the parameter's range. A plug that stops yielding values leaves the last one in
            // place.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_feedback))
            {
                m_feedback = MapInputValue(m_feedback, m_minFeedback, m_maxFeedback);
            }
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_mix))
            {
                m_mix = MapInputValue(m_mix, m_minMix, m_maxMix);
            }

            // Pushed on every sample, so plug changes take effect immediately.
            m_delay.Feedback = m_feedback;
            m_delay.Wet = m_mix;

            float output = m_delay.Tick(input);
            
            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        public override void Terminate()
        {
            // m_delay becomes null, so Process needs a new Initialize after this.
            m_delay = null;
        }

        public int GetTailSize()
        {
            // The sample rate comes from global settings, so the result is a count of samples at
            // the current rate.
            return GameSynth.DSP.Delay.CalculateDelayedSamples(m_time, m_feedback, m_mix, -2.0f, Globals.Settings.SampleRate);
        }

        public int PositionInTail()
        {
            return m_positionInTail;
        }

        /// <summary>
        /// Parent running after a call without one: processing on, position -1. Parent just stopped
        /// (last true, now false): position 0. Parent still stopped: the position advances by one
        /// per call until it exceeds m_tailSize - 1, then processing turns off. Example with
        /// m_tailSize 3: positions 0, 1, 2, 3, then 3 &gt; 2 clears the flag. If the parent never
        /// ran, the position climbs from -1 while the flag stays false.
        /// </summary>
        public void TailProcessing(ref ModularPatch patch, ref InputInstance[] inputInstances)
        {
            bool bIsParentProcessing = patch.IsParentProcessing(0, ref inputInstances);
            if (m_bIsLastParentProcessing) // 2nd frame with no parent processing : let's enter in tail processing
            {
                if (bIsParentProcessing)
                    m_isProcessing = true;
                else
                {
                    m_isProcessing = true;
                    m_positionInTail = 0;
                }
            }

            else
            {
                if (bIsParentProcessing)
                {
                    m_isProcessing = true;
                    m_positionInTail = -1;
                }
                else // no parent processing
                {
                    if (m_positionInTail > m_tailSize - 1)
                        m_isProcessing = false;
                    else
                        m_positionInTail++;
                }
            }
            // Saved last so the next call can see the transition.
            m_bIsLastParentProcessing = bIsParentProcessing;
        }
    }
}
