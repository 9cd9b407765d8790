using System;
using System.Linq;
using System.Drawing;

using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Emits a 1.0 trigger at random intervals driven by Period, for Duration seconds. A duration
    /// of 0 means it runs without end.
    /// </summary>
    [Module(ModuleType.EventGenerator)]
    public class Distribution : Module
    {
        const int kPeriod = 0;

        float m_period = 1.0f;
        float m_minPeriod = 1.0f;
        float m_maxPeriod = 1.0f;
        float m_duration;       // duration in seconds
        uint m_samplesToNextTrigger;
        Random m_random;
        uint m_index = 0;
        uint m_totalIndex = 0;
        uint m_durationInSamples;
        

        /// <summary>
        /// Initializes a new instance of the <see cref="Distribution"/> class.
        /// </summary>
        public Distribution()
        {
            m_name = "Distribution";
            m_size = Module.DEFAULT_SIZE;
            m_size.Width += 20;
            m_bIsDurationModifier = true;
            m_inputDefs.Add("period", new ModulePlug("period", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
            m_parameters.Add("Period", new NumberParameter("Period", "Average period of event generation", "per s", 1.0f, 0.01f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

            m_outputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            m_bitmap = Resources.GSMI_Distribution;
            CreateParameterNameList();
            m_isProcessing = false;
        }

        /// <summary>
        /// Determines whether [this instance is processing].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [this instance is processing]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        /// <summary>
        /// Determines whether [this instance is infinite].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [this instance is infinite]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsInfinite()
        {
            // A duration of 0 seconds gives 0 samples, which is read as infinite.
            return m_durationInSamples == 0;
        }

        /// <summary>
        /// Initializes this module.
        /// </summary>
        public override void Initialize()
        {
            m_period = ((NumberParameter)m_parameters["Period"]).GetRandomValue();
            m_minPeriod = ((NumberParameter)m_parameters["Period"]).m_minValue;
            m_maxPeriod = ((NumberParameter)m_parameters["Period"]).m_maxValue;
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            m_index = 0;
            m_totalIndex = 0;

            // The sample count is truncated, e.g. 2.5 s at 44100 Hz gives 110250 samples.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

            m_isProcessing = true;

            // Starting at zero makes the first processed sample fire a trigger.
            m_samplesToNextTrigger = 0;
            // An unseeded Random is seeded from the system clock, so each Initialize gives a
            // different trigger sequence.
            m_random = new Random();
        }

        /// <summary>
        /// Processes one sample of this module.
        /// </summary>
        /// <param name="patch">The patch.</param>
        /// <param name="calculationIndex">The calculation index.</param>
        /// <param name="inputInstances">The input instances.</param>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            if (!m_isProcessing)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                return;
            }

            // set period
            if (GetInputPlugValue(ref patch, kPeriod, ref inputInstances, ref m_period))
            {
                // set period from other module output
                m_period = MapInputValue(m_period, m_minPeriod, m_maxPeriod);
            }

            float retValue = 0;

            if (m_samplesToNextTrigger <= m_index)
            {
                // Interval from m_period / SampleRate, e.g. 1.0 at 44100 Hz passes about
                // 0.0000227. m_index resets to 0 and is then incremented below, so the next
                // interval is counted from 1.
                m_samplesToNextTrigger = (uint)MathUtils.NextInterval(ref m_random, (float)m_period / (float)Globals.Settings.SampleRate);
                m_index = 0;
                retValue = 1.0f;
            }
           
            // The sample where m_totalIndex reaches the duration still writes its trigger. From
            // the next call onward the early return writes 0.
            if (m_durationInSamples != 0 && m_totalIndex == m_durationInSamples)  // infinite duration indicated by 0 input
            {
                m_isProcessing = false;
            }

            patch.InstanceOutputs[calculationIndex, 0] = retValue;
            m_totalIndex++;
            m_index++;
        }

        /// <summary>
        /// Terminates this module.
        /// </summary>
        public override void Terminate()
        {
        }
    }
}
