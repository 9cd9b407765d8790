/*
 * Applies one of two reverb engines to an audio input and keeps the module reporting as processing
 * for a computed tail after the input stops. Initialize picks Legacy or Modern, configures the
 * engine from drawn parameter values, sets the dry and wet levels and asks the engine for its tail
 * length. Each Process call first updates the tail state from the parent's status, then ticks the
 * engine with the current input and writes output slot 0. This means the engine keeps being ticked
 * through the tail.
 */
using System.Drawing;
using System;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class Reverb : Module, IProcessorAddingTail
    {
        /// <summary>
        /// Engine chosen in Initialize. Terminate clears it, so Initialize must run before Process
        /// or GetTailSize.
        /// </summary>
        IReverb m_reverb;

        /// <summary>
        /// This works even though it appears before the constants, because LEGACY and MODERN are
        /// compile-time constants and the array holds their values. Index 0, the parameter default,
        /// is Legacy.
        /// </summary>
        private static readonly string[] REVERB_TYPE = { LEGACY, MODERN };

        private const string LEGACY = "Legacy";
        private const string MODERN = "Modern";

        /// <summary>
        /// Parent status from the previous tick. TailProcessing compares it with the current status
        /// to detect the tick on which the input stops.
        /// </summary>
        private bool m_bIsLastParentProcessing = false;
        /// <summary>
        /// Tail length in ticks, as reported by the engine and fixed in Initialize.
        /// </summary>
        private int m_tailSize;
        /// <summary>
        /// Set to -1 while the parent plays. On later ticks without parent input it counts up from
        /// 0.
        /// </summary>
        private int m_positionInTail = -1;

        public Reverb()
            : base()
        {
            m_name = "Reverb";
            m_bIsDurationModifier = true;
            m_size = Module.DEFAULT_SIZE;

            // Input plugs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio,
                ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));

            // Output plugs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio,
                ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            // Parameters
            m_parameters.Add("Reverb type", new EnumParameter("Reverb type", "", "", 0,
                REVERB_TYPE, Parameter.Flags.None));

            m_parameters.Add("Early Reflections", new NumberParameter("Early Reflections", "Early Reflections",
                "ms", 30, 0, 150,
                NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add("Density", new NumberParameter("Density", "Density",
                "", 0.5f, 0.0f, 1.0f,
                NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add("Lowpass", new NumberParameter("Lowpass", "Lowpass",
                "Hz", 10000, 1000, 15000,
                NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add("Highpass", new NumberParameter("Highpass", "Highpass",
                "Hz", 20, 0, 150,
                NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add("Room Size", new NumberParameter("Room Size", "Size of the room", "",
                1, 0.1f, 2,
                NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.NoFlags));

            m_parameters.Add("Damping", new NumberParameter("Damping", "Reverb attenuation", "",
                0.1f, 0, 10,
                NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.NoFlags));

            m_parameters.Add("Dry Level", new NumberParameter("Dry Level", "Mix level of original signal", "",
                0.5f, 0, 1,
                NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.NoFlags));

            m_parameters.Add("Wet Level", new NumberParameter("Wet Level", "Mix level of reverberated signal", "",
                0.5f, 0, 1,
                NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.NoFlags));

            m_bitmap = GameSynth.Properties.Resources.GSMI_Reverb;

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
            // Early reflections are entered in ms and converted to seconds, so 30 ms becomes 0.03.
            float earlyReflections = (float)((NumberParameter)m_parameters["Early Reflections"]).GetRandomValue() / 1000;

            string reverbType = REVERB_TYPE[((EnumParameter)m_parameters["Reverb type"]).GetRandomValueIndex()];
            // The Legacy engine takes only room size and damping from the parameter set. Early
            // reflections, density and the filter frequencies are used only by Modern.
            if (reverbType == LEGACY)
            {
                m_reverb = new DSP.Reverb();
                m_reverb.RoomSize = (float)((NumberParameter)m_parameters["Room Size"]).GetRandomValue();
                m_reverb.Damping = (float)((NumberParameter)m_parameters["Damping"]).GetRandomValue();

            }
            else if (reverbType == MODERN)
            {
                var reverb = new Reverb2();
                reverb.EarlyReflection = earlyReflections;
                reverb.HighpassFrequency = (float)((NumberParameter)m_parameters["Highpass"]).GetRandomValue();
                reverb.LowpassFrequency = (float)((NumberParameter)m_parameters["Lowpass"]).GetRandomValue();
                reverb.Density = (float)((NumberParameter)m_parameters["Density"]).GetRandomValue();
                reverb.RoomSize = (float)((NumberParameter)m_parameters["Room Size"]).GetRandomValue();
                // Damping is entered on a 0 to 10 scale and divided by 10 for the Modern engine,
                // so the default of 0.1 becomes 0.01.
                reverb.Damping = (float)((NumberParameter)m_parameters["Damping"]).GetRandomValue() / 10;
                // Init with the sample rate is called only after all Modern settings have been
                // assigned.
                reverb.Init(Globals.Settings.SampleRate);

                m_reverb = reverb;
            }

            // Dry and wet levels are set after the branch, on whichever engine was built.
            m_reverb.Dry = (float)((NumberParameter)m_parameters["Dry Level"]).GetRandomValue();
            m_reverb.Wet = (float)((NumberParameter)m_parameters["Wet Level"]).GetRandomValue();

            m_positionInTail = -1;

            m_bIsLastParentProcessing = false;
            m_isProcessing = false;
            // Must come after the engine and its settings exist, because the engine computes the
            // tail length.
            m_tailSize = GetTailSize();
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Runs before the engine tick, so the processing status and tail position already
            // reflect this tick.
            TailProcessing(ref patch, ref inputInstances);

            // Read values of input plugs
            float input = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            var output = m_reverb.Tick(input);

            // Write values to output
            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        public override void Terminate()
        {
            m_reverb = null;
        }

        /// <summary>
        /// Queries the current engine, so it is only valid between Initialize and Terminate.
        /// </summary>
        public int GetTailSize()
        {
            return m_reverb.CalculateTailLength();
        }

        /// <summary>
        /// Returns -1 while the parent plays, and otherwise the count kept by TailProcessing.
        /// </summary>
        public int PositionInTail()
        {
            return m_positionInTail;
        }

        #region Tail processing

        /// <summary>
        /// Handles four cases from the previous and current parent status. While the parent plays,
        /// processing stays true and the tail position stays at -1. The tick on which the parent
        /// stops sets the position to 0. Each further silent tick adds one, and processing turns
        /// false once the position passes m_tailSize - 1. With a tail size of 3, the module keeps
        /// processing on the stop tick and the next two ticks, then turns off on the third tick
        /// after it.
        /// </summary>
        public void TailProcessing(ref ModularPatch patch, ref InputInstance[] inputInstances)
        {
            bool bIsParentProcessing = patch.IsParentProcessing(0, ref inputInstances);
            if (m_bIsLastParentProcessing)
            {
                if (bIsParentProcessing)
                {
                    m_isProcessing = true;
                }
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
                else
                {
                    m_positionInTail++;
                    if (m_positionInTail > (m_tailSize - 1))
                    {
                        m_isProcessing = false;
                    }
                }
            }

            // Stored last, so the next call compares against this tick's status.
            m_bIsLastParentProcessing = bIsParentProcessing;
        }

        #endregion Tail processing
    }
}
