/*
 * Turns an audio signal into single-sample trigger pulses when its envelope crosses a threshold.
 * Initialize picks a peak or RMS moving filter, a higher-or-lower comparison, a linear threshold
 * and a cool-down length in samples. Process runs each input sample through the filter and
 * compares the envelope with either the threshold plug or the stored threshold. It outputs 1 on a
 * trigger and 0 otherwise. After a trigger the comparison is skipped until the cool-down counter
 * returns to -1.
 */
using System;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
	[Module(ModuleType.AudioProcessor)]
	public class Threshold : Module
	{
        private const float ENV_WINDOW_SIZE = 0.01f; // 10 ms
        private const float MIN_DB = -96.0f;
        private const float MAX_DB = 0.0f;
        private const string LOWER = "Lower";
        private const string HIGHER = "Higher";
        private const string PEAK = "Peak";
        private const string RMS = "RMS";
        private static readonly System.Drawing.Bitmap ICON = GameSynth.Properties.Resources.GSMI_ThresholdEvent;
        private static readonly string[] CONDITIONS = new string[] { HIGHER, LOWER };
        private static readonly string[] ENVELOPES = new string[] { PEAK, RMS };

        /// <summary>
        /// Strategy for the comparison, chosen once in Initialize, so Process needs no branch on
        /// the Condition setting.
        /// </summary>
        private interface ITriggerCondition
        {
            bool IsTriggered(float value, float threshold);
        }

        private class LowerTrigger: ITriggerCondition
        {
            public bool IsTriggered(float value, float threshold)
            {
                // Inclusive, so a value equal to the threshold triggers under both conditions.
                return value <= threshold;
            }
        }

        private class HigherTrigger: ITriggerCondition
        {
            public bool IsTriggered(float value, float threshold)
            {
                return value >= threshold;
            }
        }

        public Threshold()
        {
            m_name = "Threshold";
            m_bitmap = ICON;
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;
            m_size.Width += 40f;
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0.0f)));
            m_inputDefs.Add("threshold", new ModulePlug("threshold", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.0f, 0.5f)));
            m_outputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1f)));
            m_parameters.Add("Condition", new EnumParameter("Condition", "triggering condition", "", 0, CONDITIONS, Parameter.Flags.None));
            m_parameters.Add("Envelope", new EnumParameter("Envelope", "peak or rms", "", 0, ENVELOPES, Parameter.Flags.None));
            m_parameters.Add("Threshold", new NumberParameter("Threshold", "the value of the threshold", "dB", -10f, MIN_DB, MAX_DB, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("Non-retriggering time", new NumberParameter("Non-retriggering time", "the time to cool down", "ms", 10f, 0f, 5000f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            CreateParameterNameList();
		} // end of Threshold

        private MovingFilter m_filter;
        private ITriggerCondition m_condition;
        private float m_thresholdValue;
        private int m_coolDownTime;
        private int m_timeStamp;

        public override bool IsProcessing()
        {
            return m_isProcessing;
        } // end of IsProcessing()

        public override bool IsInfinite()
        {
            return false;
        } // end of IsInfinite()

        public override void Initialize()
		{
            string envelope = ENVELOPES[((EnumParameter)m_parameters["Envelope"]).GetRandomValueIndex()];
            // The envelope window is 10 ms of samples with a floor of 7. That gives 441 samples at
            // 44100 Hz, but 7 at any rate below 700 Hz.
            int windowSize = Math.Max(Convert.ToInt32(ENV_WINDOW_SIZE * (float)Globals.Settings.SampleRate), 7);
            if (envelope == PEAK)
            {
                m_filter = new MovingPeakFilter(windowSize);
            }
            else //(envelope == RMS)
            {
                m_filter = new MovingRMSFilter(windowSize);
            }

            string condition = CONDITIONS[((EnumParameter)m_parameters["Condition"]).GetRandomValueIndex()];
            if (condition == HIGHER)
            {
                m_condition = new HigherTrigger();
            }
            else //(condition == LOWER)
            {
                m_condition = new LowerTrigger();
            }

            float threshold = ((NumberParameter)m_parameters["Threshold"]).GetRandomValue();
            // Stored as a linear amplitude so it can be compared directly with the filter output.
            m_thresholdValue = Converter.DBToLinear(threshold);

            // Milliseconds to samples: 10 ms at 44100 Hz gives 441.
            m_coolDownTime = Convert.ToInt32((((NumberParameter)m_parameters["Non-retriggering time"]).GetRandomValue() * 0.001f) * Globals.Settings.SampleRate);
            // A value of -1 means armed: Process only tests the condition while the counter holds
            // -1.
            m_timeStamp = -1;

            m_isProcessing = false;
		} // end of Initialize()

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float inputSample = 0f;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputSample);

            // The filter is fed on every call, including during cool-down, so its envelope is
            // current when the detector re-arms.
            float output = m_filter.Detect(inputSample);

            float thresholdInput = m_thresholdValue;
            // When the threshold plug supplies a value, it replaces the stored threshold for this
            // sample. The value is first mapped onto the -96 to 0 dB LogDB range and then
            // converted to linear.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref thresholdInput))
            {
                thresholdInput = Converter.DBToLinear(AudioUtils.InnerValueToDisplayValue(thresholdInput, NumberParameter.Scale.LogDB, MIN_DB, MAX_DB));
            }

            float outputSample = 0.0f;
            if (m_timeStamp == -1)
            {
                if (m_condition.IsTriggered(output, thresholdInput))
                {
                    outputSample = 1.0f;
                    // Starts the cool-down. With 441, the counter steps down on each following
                    // call and reaches -1 on the 442nd, so the next test happens one call later.
                    // Even a cool-down of 0 skips one sample.
                    m_timeStamp = m_coolDownTime;
                }
            }
            else
            {
                m_timeStamp--;
            }

            patch.InstanceOutputs[calculationIndex, 0] = outputSample;            
		} // end of Process()

		public override void Terminate()
		{
		} // end of Terminate()
	} // end of class Threshold
} // end of namespace GameSynth.Data.Patches.Modular
