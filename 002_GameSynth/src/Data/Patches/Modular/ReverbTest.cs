/*
 * Wraps a Reverb2 processor as a patch module with one audio input, one audio output and eight
 * randomisable parameters. Initialize draws a value for each parameter, builds the reverb at the
 * global sample rate and measures its tail length. Each Process call first updates the tail state
 * through TailProcessing, then feeds one input sample through the reverb into output column 0.
 * After the parent stops, the module keeps reporting itself as processing for the measured tail,
 * so the reverb decay can play out.
 */
#region Using directives

using GameSynth.DSP;
using Point = System.Drawing.PointF;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    public class ReverbTest : Module, IProcessorAddingTail
    {
        /// <summary>
        /// Built fresh in every Initialize and dropped in Terminate; Process ticks it, so
        /// Initialize must run before Process.
        /// </summary>
        private Reverb2 m_reverb;
        /// <summary>
        /// Whether the parent was processing on the previous call; TailProcessing compares it with
        /// the current state to catch the moment the parent stops.
        /// </summary>
        private bool m_bIsLastParentProcessing;
        /// <summary>
        /// Tail length in samples reported by the reverb, captured at the end of Initialize.
        /// </summary>
        private int m_tailSize;
        /// <summary>
        /// -1 while not in a tail, otherwise the number of calls since the parent stopped, starting
        /// at 0.
        /// </summary>
        private int m_positionInTail = -1;

        public ReverbTest()
        {
            m_name = "Reverb2";
            m_bIsDurationModifier = true;        
            m_size = DEFAULT_SIZE;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new Point(0.5f, 0)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new Point(0.5f, 1)));

            m_parameters.Add("Room Size", new NumberParameter("Room Size", "Size of the room", "", 0.5f, 0.01f, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Early Reflections", new NumberParameter("Early Reflections", "Early Reflections", "ms", 30f, 0f, 150f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Damping", new NumberParameter("Damping", "Reverb attenuation", "", 0.7f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Density", new NumberParameter("Density", "Density", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Lowpass", new NumberParameter("Lowpass", "Lowpass", "Hz", 10000f, 1000f, 15000f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Highpass", new NumberParameter("Highpass", "Highpass", "Hz", 20f, 0f, 150f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Dry Level", new NumberParameter("Dry Level", "Mix level of original signal", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.NoFlags));
            m_parameters.Add("Wet Level", new NumberParameter("Wet Level", "Mix level of reverberated signal", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.NoFlags));
   
            m_bitmap = global::GameSynth.Properties.Resources.GSMI_Reverb;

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
            // construct Reverb
            m_reverb = new Reverb2();

            // get parameters values from Vec
            m_reverb.RoomSize = (float)(m_parameters["Room Size"] as NumberParameter).GetRandomValue();
            // The parameter is in milliseconds and the 0.001 factor turns it into seconds, so the
            // 30 ms default becomes 0.03.
            m_reverb.EarlyReflection = (float)(m_parameters["Early Reflections"] as NumberParameter).GetRandomValue() * 0.001f;
            m_reverb.Damping = (float)(m_parameters["Damping"] as NumberParameter).GetRandomValue();
            m_reverb.Density = (float)(m_parameters["Density"] as NumberParameter).GetRandomValue();
            m_reverb.LowpassFrequency = (float)(m_parameters["Lowpass"] as NumberParameter).GetRandomValue();
            m_reverb.HighpassFrequency = (float)(m_parameters["Highpass"] as NumberParameter).GetRandomValue();
            m_reverb.Dry = (float)(m_parameters["Dry Level"] as NumberParameter).GetRandomValue();
            m_reverb.Wet = (float)(m_parameters["Wet Level"] as NumberParameter).GetRandomValue();


            // init reverb
            m_reverb.Init(Globals.Settings.SampleRate);

            m_positionInTail = -1;
            m_bIsLastParentProcessing = false;
            m_isProcessing = false;
            // Must come after the reverb is built, because GetTailSize returns 0 while m_reverb is
            // null, which would give an empty tail.
            m_tailSize = GetTailSize();
        }

        // ------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Runs before the sample is computed, so IsProcessing and PositionInTail reflect this
            // call's parent state.
            TailProcessing(ref patch, ref inputInstances);

            float inputSample = 0;
            // inputSample stays 0 unless GetInputPlugValue writes a value, so during the tail the
            // reverb keeps being ticked with silence and its decay plays out.
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputSample);

            float outputSample = 0;
            outputSample = m_reverb.Tick(inputSample);

            patch.InstanceOutputs[calculationIndex, 0] = outputSample;
        }

        // ------------------------------------------------------------------------------

        public override void Terminate()
        {
            m_reverb = null;
        }

        // ------------------------------------------------------------------------------

        public int GetTailSize()
        {
            if (m_reverb != null)
            {
                return m_reverb.CalculateTailLength(Globals.Settings.SampleRate, 3f);
            }
            return 0;
        }

        // ------------------------------------------------------------------------------

        public int PositionInTail()
        {
            return m_positionInTail;
        }

        // ------------------------------------------------------------------------------

        public void TailProcessing(ref ModularPatch patch, ref InputInstance[] inputInstances)
        {
            // Only the parent on input plug 0 decides whether the module counts as processing.
            bool isParentProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // parent has just stopped: the tail starts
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
            // parent started again: normal processing
            else if (isParentProcessing)
            {
                m_isProcessing = true;
                m_positionInTail = -1;
            }
            else // processing the tail
            {
                m_positionInTail++;
                // The tail ends once the position reaches m_tailSize. With a tail of 3, the stop
                // call sets position 0, the next two calls reach 1 and 2, and the third reaches 3
                // and clears m_isProcessing. If the parent never ran, this branch runs from the
                // first call and m_isProcessing stays false.
                if (m_positionInTail > m_tailSize - 1)
                {
                    m_isProcessing = false;
                }
            }

            // Saved last so the next call can tell a fresh stop from continuing silence.
            m_bIsLastParentProcessing = isParentProcessing;
        }
    }
}
