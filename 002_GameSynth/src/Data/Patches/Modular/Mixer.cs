/*
 * Sums four audio inputs into one output, each scaled by its own gain. Initialize draws the four
 * dB gains once from their parameters. Every Process call then reads the four input plugs,
 * converts the stored gains to linear factors and adds up the weighted samples with a Kahan sum
 * before writing output slot 0. The module reports itself as processing while at least one of its
 * four parents is processing.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class Mixer : Module
    {
        /// <summary>
        /// Latest sample read from each input plug. Process clears all four before reading, so they
        /// only hold values for the current tick.
        /// </summary>
        private float m_input1;
        private float m_input2;
        private float m_input3;
        private float m_input4;

        /// <summary>
        /// Per-input gains in dB, drawn in Initialize within the parameter range of -96 to 12 and
        /// kept for the rest of the run. Process converts them to linear factors on every tick.
        /// </summary>
        private float m_gain1;
        private float m_gain2;
        private float m_gain3;
        private float m_gain4;

        /// <summary>
        /// Compensated accumulator reused across ticks. Process resets it before every sample, so
        /// rounding error from one sample is not carried into the next.
        /// </summary>
        private MathUtils.KahanSum kahanSum = new MathUtils.KahanSum();

        public Mixer() : base()
        {
            m_name = "Mixer";
            m_bIsDurationModifier = false;
            m_size = Module.DEFAULT_SIZE;

            // Input plugs
            m_inputDefs.Add("input1", new ModulePlug("input1", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("input2", new ModulePlug("input2", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("input3", new ModulePlug("input3", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));
            m_inputDefs.Add("input4", new ModulePlug("input4", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f)));

            // Output plugs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            // Parameters
            m_parameters.Add("Gain1", new NumberParameter("Gain1", "Gain adjustment",
                "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("Gain2", new NumberParameter("Gain2", "Gain adjustment",
                "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("Gain3", new NumberParameter("Gain3", "Gain adjustment",
                "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("Gain4", new NumberParameter("Gain4", "Gain adjustment",
                "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));

            m_bitmap = GameSynth.Properties.Resources.GSMI_Mixer;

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
            // Each gain is drawn on its own, so the four channels can end up at different levels
            // even when their parameters are equal.
            m_gain1 = ((NumberParameter)m_parameters["Gain1"]).GetRandomValue();
            m_gain2 = ((NumberParameter)m_parameters["Gain2"]).GetRandomValue();
            m_gain3 = ((NumberParameter)m_parameters["Gain3"]).GetRandomValue();
            m_gain4 = ((NumberParameter)m_parameters["Gain4"]).GetRandomValue();

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Check whether one of the parents is processing
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances) || patch.IsParentProcessing(1, ref inputInstances) || patch.IsParentProcessing(2, ref inputInstances) || patch.IsParentProcessing(3, ref inputInstances);

            // Do the processing

            // Read values of input plugs
            m_input1 = m_input2 = m_input3 = m_input4 = 0.0f;
            // Plug indices 0 to 3 follow the order in which input1 to input4 were added in the
            // constructor. Because of the reset above, any plug that GetInputPlugValue leaves
            // untouched contributes zero.
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_input1);
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_input2);
            GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_input3);
            GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_input4);

            // Calculate the Mixer
            float gain1 = AudioUtils.DBToLinear(m_gain1);
            float gain2 = AudioUtils.DBToLinear(m_gain2);
            float gain3 = AudioUtils.DBToLinear(m_gain3);
            float gain4 = AudioUtils.DBToLinear(m_gain4);

            // The output is gain1*input1 + gain2*input2 + gain3*input3 + gain4*input4. For
            // example, linear gains of 1 and 0.5 on inputs of 0.4 and 0.2, with the other two
            // inputs silent, give 0.4 + 0.1 = 0.5.
            kahanSum.Reset();
            kahanSum.Add(gain1 * m_input1);
            kahanSum.Add(gain2 * m_input2);
            kahanSum.Add(gain3 * m_input3);
            kahanSum.Add(gain4 * m_input4);

            // Write values to output
            patch.InstanceOutputs[calculationIndex, 0] = kahanSum.Sum;
        }

        public override void Terminate()
        {
        }
    }
}
