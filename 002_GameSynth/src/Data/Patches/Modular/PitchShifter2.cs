/*
 * Uses the same plug layout as the first pitch shifter, but the Type parameter chooses between a
 * PSOLA shifter and a phase vocoder. Initialize configures the chosen algorithm from the drawn
 * shift in cents. On each tick, Process can retune it from the pitch shift control plug, and it
 * writes the shifted sample to output slot 0.
 */
using System;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    public class PitchShifter2 : Module
    {
        /// <summary>
        /// Built in Initialize for Type index 0 or 1, and released in Terminate.
        /// </summary>
        IPitchShift m_pitchShifter;

        short m_typeIdx = 0;
        float m_shift = 1;

        public PitchShifter2()
            : base()
        {
            m_name = "Pitch Shifter 2";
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
            m_parameters.Add("Type", new EnumParameter("Type", "Type", "",
                0, new string[] { "PSOLA", "Phase vocoder" }, Parameter.Flags.None));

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

            m_typeIdx = ((EnumParameter)m_parameters["Type"]).GetRandomValueIndex();

            if (m_typeIdx == 0)
            {
                var psola = new PSOLA();
                // PSOLA takes a frequency ratio of 2 raised to the power cents/1200. For example,
                // +1200 cents gives 2, -1200 gives 0.5 and 0 gives 1.
                psola.Scale = (float)Math.Pow(2.0, m_shift / 1200.0f);
                // Scale is set before Initialize(4096), so the shifter starts with the drawn
                // ratio.
                psola.Initialize(4096);
                m_pitchShifter = psola;

            }
            else if (m_typeIdx == 1)
            {
                DSP.PhaseShifter phaseShifter = new DSP.PhaseShifter();
                // The phase vocoder takes the shift directly in cents, and is then initialized
                // with 2048 and 128.
                phaseShifter.PitchShift = m_shift;
                phaseShifter.Initialize(2048, 128);
                m_pitchShifter = phaseShifter;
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
                // Control values are mapped linearly to cents: 0 gives -1200, 0.5 gives 0 and 1
                // gives 1200.
                m_pitchShifter.SetShiftAmount(m_shift * 2400 - 1200);
            }

            var output = m_pitchShifter.Tick(input);

            // Write values to output
            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        public override void Terminate()
        {
            // Process must not run again until Initialize rebuilds the shifter.
            m_pitchShifter = null;
        }
    }
}
