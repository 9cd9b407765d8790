/*
 * Generates a train of single-sample trigger pulses whose rate comes from the Frequency parameter
 * or the frequency plug, optionally jittered by Variation and stopped after Duration. Initialize
 * draws the parameter values, converts the duration to samples and builds the ImpulseTrain;
 * Process is then called once per sample. A trigger plug value of 1 restarts the train, and with
 * that plug left unconnected the clock starts itself once. After each emitted pulse a new random
 * ratio is drawn, so the jitter changes from pulse to pulse rather than within a period.
 */
#region Using directives

using System;
using System.Drawing;

using GameSynth.Properties;
using GameSynth.DSP;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.EventGenerator)]
    public class Clock : Module
    {
        /// <summary>
        /// Upper bound of the Frequency parameter range, of the plug-value conversion and of both
        /// clamps on the jittered frequency.
        /// </summary>
        private float MAX_FREQ = 100; // Hz

        private static readonly Bitmap ICON = Resources.GSMI_Clock;

        float MIN_FREQ;

        ImpulseTrain m_impulse; 
        float m_freq;
        float m_variation;
        float m_ratio;
        float m_randomFreq;

        /// <summary>
        /// Shared by the parameter definition and the plug-value conversion in Process, so both
        /// read values on the same curve.
        /// </summary>
        NumberParameter.Scale FREQ_SCALE = NumberParameter.Scale.Exp10Center;

        Random m_random;
        uint m_durationInSamples;
        uint m_timeStamp;
        float m_trigger = 1;
        /// <summary>
        /// Set on the first start so the unconnected-trigger path in Process fires only once per
        /// Initialize.
        /// </summary>
        bool m_bTriggered;
        bool m_bIsFinished;

        public Clock()
        {
            m_name = "Clock";
            m_size = Module.DEFAULT_SIZE;
            m_bIsDurationModifier = true;
            m_bitmap = Clock.ICON;

            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.333f, 0)));
            m_inputDefs.Add("frequency", new ModulePlug("frequency", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.666f, 0)));

            m_parameters.Add("Frequency", new NumberParameter("Frequency", "Average Frequency of event generation", "Hz", 10, MIN_FREQ, MAX_FREQ, NumberParameter.NumberType.Float, FREQ_SCALE, Parameter.Flags.Random));
            m_parameters.Add("Variation", new NumberParameter("Variation", "Variation", "%", 0, 0, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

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
            return (m_durationInSamples == 0);
        }

        public override void Initialize()
        {
            m_freq = ((NumberParameter)m_parameters["Frequency"]).GetRandomValue();
            // A fixed seed, so every Initialize replays the same sequence of jitter ratios.
            m_random = new Random(414028);
            // Percent converted to a fraction: 25% gives 0.25.
            m_variation = (float)((NumberParameter)m_parameters["Variation"]).GetRandomValue() * 0.01f;
            // The ratio is 2 raised to a value in [-variation, variation), i.e. up to that many
            // octaves either way; 0.25 gives about 0.84 to 1.19, and zero variation gives exactly
            // 1.
            m_ratio = (float)Math.Pow(2, (m_random.NextDouble() * 2 - 1) * m_variation);
            var durationInSeconds = (float)((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            var sampleRate = Globals.Settings.SampleRate;
            // Truncated to whole samples: 1.5 s at 44100 Hz gives 66150; a Duration of 0 yields 0,
            // which IsInfinite reports as endless.
            m_durationInSamples = (uint)(durationInSeconds * sampleRate);
            m_timeStamp   = 0;
            m_trigger     = 0;
            m_isProcessing = false;
            m_bIsFinished = false;
            m_bTriggered = false;

            m_randomFreq = m_freq;
            if (m_variation > 0)
            {
                m_randomFreq *= m_ratio;
                m_randomFreq = MathUtils.Clamp(m_randomFreq, MIN_FREQ, MAX_FREQ);
            }

            m_impulse = new ImpulseTrain(m_randomFreq, sampleRate);
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState state;

            // Plug 0 is the trigger; only a value of exactly 1 restarts the train from phase zero
            // with a fresh duration count.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                if (m_trigger == 1)
                {
                    m_impulse.Reset();
                    m_timeStamp = 0;
                    m_isProcessing = true;
                    m_bIsFinished = false;
                    m_bTriggered = true;
                }
            }
            else if (state == Module.InputPlugState.NotConnected && !m_bTriggered)
            {
                // With nothing connected to the trigger plug the clock starts itself on the first
                // call; m_bTriggered stops this path from restarting it on later calls.
                m_trigger = 1;
                m_bTriggered = true;

                m_isProcessing = true;
                m_bIsFinished = false;
                m_timeStamp = 0;
            }

            // An idle or finished clock emits 0 and does not advance the impulse generator.
            if (!m_isProcessing || m_bIsFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                return;
            }

            var freq = m_freq;

            // A connected frequency plug overrides the parameter; its value is mapped through the
            // same scale and range as the parameter, then jittered by the current ratio.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref freq))
            {
                freq = AudioUtils.InnerValueToDisplayValue(freq, FREQ_SCALE, MIN_FREQ, MAX_FREQ);
                freq *= m_ratio; //random frequency ratio
            }
            else if (m_variation > 0)
            {
                freq = m_randomFreq;
            }

            m_impulse.Frequency = freq;

            if (m_durationInSamples != 0)
            {
                // The duration is checked before ticking, so the sample on which the count is
                // reached is still produced; the early return above silences output from the next
                // call on.
                if (m_timeStamp == m_durationInSamples)
                {
                    m_trigger = 0;
                    m_isProcessing = false;
                    m_bIsFinished = true;
                }
            }

            float output = m_impulse.Tick();

            if (m_variation > 0)
            {
                // Only a pulse sample redraws the ratio, so each period keeps one frequency; the
                // new m_randomFreq takes effect on the next call.
                if (output == 1)
                {
                    m_ratio = (float)Math.Pow(2, (m_random.NextDouble() * 2 - 1) * m_variation);
                    m_randomFreq = MathUtils.Clamp(m_ratio * m_freq, MIN_FREQ, MAX_FREQ);
                }
            }

            patch.InstanceOutputs[calculationIndex, 0] = output;
            // Counts samples since the last start for the duration check.
            m_timeStamp++;
        }

        public override void Terminate()
        {
        }
    }
}
