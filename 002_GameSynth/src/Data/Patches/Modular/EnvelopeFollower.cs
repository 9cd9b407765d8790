/*
 * Turns an audio signal into a control signal that tracks its level, using a moving peak, median
 * or RMS window. Initialize converts the Lookahead time from ms to a sample count of at least 7
 * and builds the filter for the drawn type. Process follows the audio parent's state, feeds one
 * sample to the filter's Detect and writes the result to the control output.
 */
using System;
using System.Drawing;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class EnvelopeFollower : Module
    {
        const string PEAK = "Peak";
        const string MEDIAN = "Median";
        const string RMS = "RMS";
        static readonly Bitmap ICON = Properties.Resources.GSMI_EnvelopeFollower;
        /// <summary>
        /// This order sets the indices that Initialize uses to pick the type.
        /// </summary>
        static readonly string[] TYPES = { PEAK, MEDIAN, RMS };

        MovingFilter m_follower;

        public EnvelopeFollower()
        {
            m_name = "Env Follower";

            m_bitmap = ICON;
            m_size = DEFAULT_SIZE;
            m_size.Width += 50;
            m_bIsDurationModifier = false;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0)));
            // The output is a control plug, not audio.
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1.0f)));

            m_parameters.Add("Type", new EnumParameter("Type", "the detection algorithm", "", 0, TYPES));
            // Lookahead spans 0.1 to 50 ms with a default of 2 ms, and sets the window length in
            // samples.
            m_parameters.Add("Lookahead", new NumberParameter("Lookahead", "the delay time in ms", "ms", 2, 0.1f, 50, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration));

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
            // Milliseconds become samples: 2 ms at 48000 Hz gives 96. Convert.ToInt32 rounds to
            // the nearest integer, with ties going to even.
            int spanSamples = Convert.ToInt32((float)((NumberParameter)m_parameters["Lookahead"]).GetRandomValue() / 1000.0f * Globals.Settings.SampleRate);
            // Floor of 7 samples: 0.1 ms at 48000 Hz gives 5, which is raised to 7.
            spanSamples = Math.Max(spanSamples, 7);

            string type = TYPES[((EnumParameter)m_parameters["Type"]).GetRandomValueIndex()];

            if (type == PEAK)
            {
                m_follower = new MovingPeakFilter(spanSamples);
            }
            else if (type == MEDIAN)
            {
                m_follower = new MovingMedianFilter(spanSamples);
            }
            else
            {
                // Any type other than Peak or Median uses RMS.
                m_follower = new MovingRMSFilter(spanSamples);
            }

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float input = 0.0f;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            float output = m_follower.Detect(input);

            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        /// <summary>
        /// Nothing is released; Initialize replaces the filter.
        /// </summary>
        public override void Terminate()
        {

        }
    }
}
