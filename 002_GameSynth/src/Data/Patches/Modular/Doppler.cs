/*
 * Applies a DSP Doppler effect to an audio input as a patch module whose output can run on after
 * the source stops. Initialize draws distance, velocity and gain, converts gain from dB to linear
 * amplitude, configures and initializes the DSP object, and resets the tail counters. Process runs
 * TailProcessing, then reads the audio plug and four optional controls. A trigger equal to 1
 * resets the effect, the gain, velocity and distance plugs reconfigure it, and one ticked sample
 * goes to output 0. The tail length is taken from the DSP object and recomputed on each call while
 * the parent is stopped.
 */
using GameSynth.DSP;


namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class Doppler : Module, IProcessorAddingTail
    {

        private GameSynth.DSP.Doppler m_doppler;
        private float m_gain;
        /// <summary>
        /// These hold the drawn parameter values, then raw plug values once those plugs deliver,
        /// because Process reads plugs straight into them.
        /// </summary>
        private float m_sourceDistance;
        private float m_sourceVelocity;
        /// <summary>
        /// -1 means outside a tail; 0 and up counts calls since the audio parent stopped.
        /// </summary>
        int m_positionInTail = -1;
        bool m_bIsLastParentProcessing;
        int m_tailSize;

        public Doppler()
        {
            m_name = "Doppler";

            m_bIsDurationModifier = true;

            m_size = DEFAULT_SIZE;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.33333334f, 0)));
            // Process reads plugs by index in order of addition: 0 input, 1 trigger, 2 gain, 3
            // velocity, 4 distance. The x positions only place plugs on the module and follow a
            // different order.
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.16666667f, 0)));
            m_inputDefs.Add("gain", new ModulePlug("gain", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0)));
            m_inputDefs.Add("velocity", new ModulePlug("velocity", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.6666667f, 0)));
            m_inputDefs.Add("distance", new ModulePlug("distance", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.8333333f, 0)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1.0f)));

            // Distance and velocity may be negative; distance is bounded at ±2000 m, matching the
            // SourceMaxDistance set in Initialize.
            m_parameters.Add("Source distance", new NumberParameter("Source distance", "source distance", "m", 100, -2000, 2000, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Source velocity", new NumberParameter("Source velocity", "source velocity", "m/s", 50, -500, 500, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // Gain is in dB from -96 to 12 and is converted to linear amplitude before use, so 0
            // dB gives 1.0.
            m_parameters.Add("Gain", new NumberParameter("Gain", "gain", "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_Doppler;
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
            m_doppler = new GameSynth.DSP.Doppler();
            m_sourceDistance = ((NumberParameter)m_parameters["Source distance"]).GetRandomValue();
            m_sourceVelocity = ((NumberParameter)m_parameters["Source velocity"]).GetRandomValue();
            m_gain = ((NumberParameter)m_parameters["Gain"]).GetRandomValue();

            m_doppler.Amplitude = Converter.DBToLinear(m_gain);
            m_doppler.SourceVelocity = m_sourceVelocity;
            m_doppler.SourceDistance = m_sourceDistance;
            m_doppler.SourceMaxDistance = 2000.0f;
            // Called only after all source properties are set.
            m_doppler.Initialize();

            m_positionInTail = -1;
            m_isProcessing = false;
            m_bIsLastParentProcessing = false;
            // The tail size is read from the DSP object, so this must follow m_doppler.Initialize.
            m_tailSize = GetTailSize();
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            TailProcessing(ref patch, ref inputInstances);

            float input = 0.0f;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            float trigger = 0;
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref trigger))
            {
                // Only an exact value of 1 resets; any other trigger value is ignored.
                if(trigger == 1)
                {
                    m_doppler.Reset();
                }
            }

            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_gain))
            {
                // The plug value is mapped through the LogDB scale over -96..12 dB, then converted
                // to linear amplitude.
                m_doppler.Amplitude = Converter.DBToLinear(AudioUtils.InnerValueToDisplayValue(m_gain, NumberParameter.Scale.LogDB, -96, 12));
            }
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_sourceVelocity))
            {
                m_doppler.SourceVelocity = MapInputValue(m_sourceVelocity, -500, 500);
                // Velocity affects the tail length, so the length is recomputed here.
                m_tailSize = GetTailSize();
            }
            if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_sourceDistance))
            {
                // A connected distance plug zeroes the velocity, places the source directly and
                // sets the tail to 0. TailProcessing still refreshes m_tailSize from the DSP
                // object on later calls without a parent.
                m_doppler.SourceVelocity = 0;
                m_doppler.SourceDistance = MapInputValue(m_sourceDistance, -2000, 2000);
                m_tailSize = 0;
            }

            float output = m_doppler.Tick(input);
            
            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        /// <summary>
        /// Nothing is released; the next Initialize replaces m_doppler.
        /// </summary>
        public override void Terminate()
        {

        }

        public int GetTailSize()
        {
            // Delegates to the DSP object, so m_doppler must exist, meaning Initialize must have
            // run.
            return m_doppler.TailSize();
        }

        public int PositionInTail()
        {
            return m_positionInTail;
        }

        /// <summary>
        /// Follows the same states as the delay module's tail logic. The difference is that
        /// m_tailSize is refreshed from the DSP object on each call while the parent is stopped, so
        /// changes made during the tail move its end.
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
                    m_tailSize = GetTailSize();
                    if (m_positionInTail > m_tailSize - 1)
                        m_isProcessing = false;
                    else
                        m_positionInTail++;
                }
            }
            m_bIsLastParentProcessing = bIsParentProcessing;
        }
    }
}
