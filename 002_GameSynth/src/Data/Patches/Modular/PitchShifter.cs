/*
 * Shifts the pitch of one audio input by a number of cents. The Efficiency parameter chooses
 * either a tape-head shifter or a higher-quality shifter. Initialize builds the chosen IPitchShift
 * with the drawn shift. Process reads one sample and, when the pitch shift plug supplies a value,
 * converts it to cents and updates the shifter before ticking it. Terminate drops the shifter, so
 * Initialize has to run again before the next Process.
 */
using System;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class PitchShifter : Module
    {
        /// <summary>
        /// Created in Initialize for index 0 or 1 of the Efficiency choice, and released in
        /// Terminate.
        /// </summary>
        IPitchShift m_pitchShifter;

        short m_typeIdx = 0;
        /// <summary>
        /// Drawn in cents by Initialize. Once a control value arrives it holds the raw plug value
        /// instead, because the plug writes straight into it.
        /// </summary>
        float m_shift = 1;

        public PitchShifter()
            : base()
        {
            m_name = "Pitch Shifter";
            m_size = Module.DEFAULT_SIZE;
            m_size.Width += 40.0f;
            m_bIsDurationModifier = false;

            // Input plugs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio,
                ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f)));
            m_inputDefs.Add("pitch shift", new ModulePlug("pitch shift", ModulePlug.PlugType.Control,
                ModulePlug.PlugDirection.Input, new PointF(0.75f, 0.0f)));

            // Output plugs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio,
                ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            m_parameters.Add("Pitch Shift", new NumberParameter("Pitch Shift", "Pitch shift in cents",
                "cents", 0.0f, -1200.0f, 1200.0f, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Efficiency", new EnumParameter("Efficiency", "Quality of pitch shifting",
                "", 0, new String[] { "Performance", "High Quality" }, Parameter.Flags.None));
            m_parameters.Add("Formants Preservation", new BooleanParameter("Formants Preservation",
                "Formants Preservation", false, Parameter.Flags.None));

            m_bitmap = GameSynth.Properties.Resources.GSMI_PitchSwifter;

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
            m_shift = ((NumberParameter)m_parameters["Pitch Shift"]).GetRandomValue();
            // Unlike the other settings, this flag is read as stored rather than drawn at random.
            bool formantsPreservation = (bool)m_parameters["Formants Preservation"].Value;

            m_typeIdx = ((EnumParameter)m_parameters["Efficiency"]).GetRandomValueIndex();

            const float TAPE_HEAD_FREQ = 50; // Hz

            switch (m_typeIdx)
            {
                case 0:
                    // The tape head length in samples is the sample rate divided by 50 Hz,
                    // truncated to int. For example, 44100 Hz gives 882 and 48000 Hz gives 960.
                    m_pitchShifter = new TapeHeadPitchShifter((int)(Globals.Settings.SampleRate / TAPE_HEAD_FREQ),
                        Globals.Settings.SampleRate, m_shift);
                    break;
                case 1:
                    var ps = new DSP.PitchShifter();
                    // The arguments after the shift are 2048 and 32, followed by the formant flag.
                    // Formant preservation only reaches this branch.
                    ps.Init(m_shift, 2048, 32, formantsPreservation);
                    m_pitchShifter = ps;
                    break;
                default:
                    break;
            }

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // Read values of input plugs
            float input = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_shift))
            {
                // The plug value is mapped onto the parameter's linear range of -1200 to 1200
                // cents before it reaches the shifter.
                m_pitchShifter.SetShiftAmount(AudioUtils.InnerValueToDisplayValue(
                    m_shift, NumberParameter.Scale.Linear, -1200, 1200));
            }

            var output = m_pitchShifter.Tick(input);

            // Write values to output
            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        public override void Terminate()
        {
            // Dropping the reference lets the shifter be garbage collected once nothing else
            // refers to it.
            m_pitchShifter = null;
        }
    }
}
