/*
 * Places a mono audio input in a stereo field and writes the left and right samples to two
 * outputs. Initialize picks one of three pan laws by a random index into PAN_LAWS, creates the
 * matching DSP panner and sets its starting position. On each tick, Process may override that
 * position from the panning control plug, then ticks the panner and reads both channels back.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class Panner : Module
    {
        /// <summary>
        /// The concrete pan law is chosen in Initialize. Process needs it to be set, so Initialize
        /// must run first.
        /// </summary>
        private DSP.Panner m_panner;
        /// <summary>
        /// Pan position drawn in Initialize, from 0 to 1 with 0.5 as the default. It is the
        /// fallback whenever the control plug gives no value.
        /// </summary>
        private float m_position;

        /// <summary>
        /// Shared by all instances and loaded once, when the class is first used.
        /// </summary>
        private static readonly Bitmap ICON = Properties.Resources.GSMI_Pan;

        private static readonly String CONSTANT_POW = "Constant power";
        private static readonly String COMPROMISE = "Compromise";
        private static readonly String MOCK_MID_SIDE = "Enhanced stereo";

        /// <summary>
        /// Order matters here. The Type parameter stores an index into this array, so index 0, the
        /// constant power law, is also the default.
        /// </summary>
        private static readonly string[] PAN_LAWS = { CONSTANT_POW, COMPROMISE, MOCK_MID_SIDE };

        public Panner()
            : base()
        {
            m_name = "Panner";
            m_bIsDurationModifier = false;
            m_size = Module.DEFAULT_SIZE;
            m_bitmap = ICON;

            // Input plugs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio,
                ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
            m_inputDefs.Add("panning", new ModulePlug("panning", ModulePlug.PlugType.Control,
                ModulePlug.PlugDirection.Input, new PointF(0, 0.5f)));

            // Output plugs
            m_outputDefs.Add("outputL", new ModulePlug("outputL", ModulePlug.PlugType.Audio,
                ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("outputR", new ModulePlug("outputR", ModulePlug.PlugType.Audio,
                ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

            // Parameters
            m_parameters.Add("Pan", new NumberParameter("Pan", "Position in the audio field",
                "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.None));

            m_parameters.Add("Type", new EnumParameter("Type", "The pan law", "", 0, PAN_LAWS, Parameter.Flags.None));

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
            m_position = ((NumberParameter)m_parameters["Pan"]).GetRandomValue();
            
            // The chosen index maps back to a display string, and the string comparisons below
            // select the DSP class. In C#, string == compares contents, not references.
            var panner = PAN_LAWS[((EnumParameter)m_parameters["Type"]).GetRandomValueIndex()];

            if (panner == CONSTANT_POW)
            {
                m_panner = new DSP.StereoConstantPowerPanner();

            }
            else if (panner == COMPROMISE)
            {
                m_panner = new DSP.StereoCompromisedPanner();
            }
            else if (panner == MOCK_MID_SIDE)
            {
                m_panner = new DSP.MidSide();
            }

            // Sets the starting position so the panner holds a value even before the first Process
            // call.
            m_panner.Position = m_position;

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // Read values of input plugs
            float input = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            // Copied first so that an unconnected panning plug leaves the drawn position in place.
            // A connected plug replaces it for this tick only, and m_position keeps its drawn
            // value.
            var position = m_position;
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref position);

            m_panner.Position = position;

            // Each channel's output is read back through the panner's indexer.
            m_panner.Tick(input);

            // Write values to output
            for (int i = 0; i < 2 /* NumChannels */; i++)
            {
                // Channels 0 and 1 go to output slots 0 and 1, the order in which outputL and
                // outputR were added.
                patch.InstanceOutputs[calculationIndex, i] = m_panner[i];
            }
        }

        public override void Terminate()
        {
        }
    }
}
