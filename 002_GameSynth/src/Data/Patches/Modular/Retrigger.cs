/*
 * Repeats one trigger as a pulse train. After a 1.0 on the trigger input, or once on its own when
 * that input is unconnected, Process emits a 1.0 at the start of each interval until Count pulses
 * have gone out. Initialize converts Count and Interval into samples and fixes the round length as
 * interval times count. Process can retime the pulses from the interval plug, but the round still
 * ends when the sample counter reaches that fixed length. Process runs once per sample and keeps
 * all timing in the fields below.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Repeats a trigger a number of times at a given interval
    /// </summary>
    [ModuleAttribute(ModuleType.EventGenerator)]
    public class Retrigger : Module
    {
        private static readonly Bitmap ICON = Properties.Resources.GSMI_Retrigger;

        public Retrigger()
        {
            m_name = "Retrigger";
            m_size = DEFAULT_SIZE;
            m_size.Width += 20; // This module has two inputs

            m_bIsDurationModifier = true;
            m_bitmap = ICON;

            // Setup context.
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.33333334f, 0.0f)));
            m_inputDefs.Add("interval", new ModulePlug("interval", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6666667f, 0.0f)));

            m_parameters.Add("Count", new NumberParameter("Count", "count", "", 10.0f, 1.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Interval", new NumberParameter("Interval", "interval", "ms", 100, 0.01f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_outputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            CreateParameterNameList();

            m_isProcessing = false;          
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
            m_maxCount = (int)((NumberParameter)m_parameters["Count"]).GetRandomValue();
            // Interval is stored in seconds, 100 ms becoming 0.1, so it can be multiplied by the
            // sample rate.
            m_interval = (float)((NumberParameter)m_parameters["Interval"]).GetRandomValue() / 1000.0f;
            m_intervalInSamples = (uint)MathUtils.FastCeil(m_interval * Globals.Settings.SampleRate + 0.5f);
            // Round length is fixed here from the parameter interval; later changes through the
            // interval plug do not move it.
            m_durationInSamples = (uint)(m_intervalInSamples * m_maxCount);

            // Setup persistent variables.
            m_triggerTime = 0;
            m_triggerCount = 0;
            m_timeStamp = 0;
            m_trigger = 0.0f;

            // Process states
            m_isProcessing = false;
            m_bIsFinished = false;
            m_bTriggered = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Get inputs
            InputPlugState inputPlugState;
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out inputPlugState))
            {
                if (m_trigger == 1.0f)
                {
                    m_timeStamp = 0;
                    m_triggerCount = 0;
                    m_triggerTime = 0;

                    m_isProcessing = true;
                    m_bIsFinished = false;
                    m_bTriggered = true;
                }
            }
            else if (inputPlugState == InputPlugState.NotConnected)
            {
                // With nothing plugged into trigger, the module starts itself on the first
                // processed sample and, since m_bTriggered stays set, only once per Initialize.
                if (!m_bTriggered)
                {
                    // Kickstart
                    m_trigger = 1.0f;
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bIsFinished = false;
                    m_timeStamp = 0;
                }
            }

            if (!m_isProcessing || m_bIsFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                return;
            }

            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_interval))
            {
                // The plug value is mapped through the Interval parameter's linear 0.01 to 1000 ms
                // range and then to seconds.
                m_interval = AudioUtils.InnerValueToDisplayValue(m_interval, NumberParameter.Scale.Linear, 0.01f, 1000.0f) / 1000.0f;
            }

            // Rounded to nearest by adding 0.5 before truncation: 0.1 s at 48000 Hz gives 4800,
            // while 0.01 ms gives (uint)0.98 = 0, in which case the phase counter never advances
            // and a pulse goes out on every sample until the count is reached.
            m_intervalInSamples = (uint)(m_interval * Globals.Settings.SampleRate + 0.5f);

            // Check if we finished this round.
            if (m_durationInSamples != 0 && m_timeStamp == m_durationInSamples)
            {
                // Ends the round; from the next sample on, the early return above keeps the output
                // at 0 until a new trigger resets the counters.
                m_trigger = 0.0f;
                m_isProcessing = false;
                m_bIsFinished = true;
            }

            // Set output value(s)
            float output = 0.0f;
            // A pulse is sent only at phase 0 of each interval and only until maxCount pulses have
            // gone out. The trigger count is reset when the round is retriggered.
            if ((m_triggerCount < m_maxCount) && m_triggerTime == 0)
            {
                m_triggerCount++;
                output = 1.0f;
            }
            patch.InstanceOutputs[calculationIndex, 0] = output;

            // Update state
            if (m_intervalInSamples > 0)
            {
                m_triggerTime++;
                if (m_triggerTime >= m_intervalInSamples)
                {
                    // Wraps the phase; the modulo rather than a plain reset keeps the remainder
                    // when the interval shrank below the current phase, so phase 3001 with a new
                    // interval of 3000 becomes 1.
                    m_triggerTime %= (int)m_intervalInSamples;
                }
            }

            m_timeStamp++;
        }

        public override void Terminate()
        {
        }

        private int m_maxCount;
        private int m_triggerCount;
        /// <summary>
        /// Sample position within the current interval; a pulse is due whenever it is 0.
        /// </summary>
        private int m_triggerTime;
        private float m_trigger = 1.0f;

        private float m_interval;
        private uint m_intervalInSamples;
        private uint m_durationInSamples;

        /// <summary>
        /// Samples elapsed since the round started, compared against m_durationInSamples.
        /// </summary>
        private uint m_timeStamp;

        private bool m_bTriggered;
        private bool m_bIsFinished;
    }
}
