/*
 * Wraps a DSP noise gate as a patch module with one input and one output. Initialize draws the
 * threshold, ratio, knee, pre-gain, post-gain, attack time and release time from their parameters
 * and copies them into the DSP object. It then initializes that object, so the settings must be
 * assigned before that call. Process feeds one input sample per tick through the gate's Tick and
 * writes the result to output slot 0, reporting processing exactly while its parent does.
 */
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class NoiseGate : Module
    {
        /// <summary>
        /// The DSP object is created once with the module and reconfigured on each Initialize
        /// rather than replaced.
        /// </summary>
        private GameSynth.DSP.NoiseGate m_noiseGate = new GameSynth.DSP.NoiseGate();

        public NoiseGate() : base()
        {
            m_name = "Noise Gate";
            m_bIsDurationModifier = false;
            m_size = Module.DEFAULT_SIZE;
            // Widened by 20 units beyond the default module size.
            m_size.Width += 20.0f;

            // Input plugs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));

            // Output plugs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            // Create the Parameters
            m_parameters.Add("Threshold", new NumberParameter("Threshold", "Level at which the compression starts",
                "dB", -20, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.NoFlags));
            // Ratio is an integer from 1 to 20 with a default of 10. Knee runs from 0 to 1.
            m_parameters.Add("Ratio", new NumberParameter("Ratio (1:x)", "Compression Ratio", "",
                10, 1, 20, NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp10Center, Parameter.NoFlags));
            m_parameters.Add("Knee", new NumberParameter("Knee", "Compression Knee", "",
                0.2f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp01Center, Parameter.NoFlags));
            m_parameters.Add("PreGain", new NumberParameter("PreGain", "Amplifies the audio signal prior to envelope detection",
                "dB", 0.0f, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.NoFlags));
            m_parameters.Add("PostGain", new NumberParameter("PostGain", "Amplifies the audio signal after compression",
                "dB", 0.0f, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.NoFlags));
            // Attack spans 0 to 200 ms and release spans 10 to 3000 ms. Both values are handed to
            // the gate unchanged.
            m_parameters.Add("Attack Time", new NumberParameter("Attack Time", "Attack Time",
                "ms", 10, 0, 200, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp10Center, Parameter.NoFlags));
            m_parameters.Add("Release Time", new NumberParameter("Attack Time", "Release Time",
                "ms", 50, 10, 3000, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp100Center, Parameter.NoFlags));



            m_bitmap = GameSynth.Properties.Resources.GSMI_NoiseGate;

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
            // Each value is drawn from its own parameter. The dictionary keys used here must match
            // the keys added in the constructor, not the display names.
            float threshold = (float)((NumberParameter)m_parameters["Threshold"]).GetRandomValue();
            float ratio = (float)((NumberParameter)m_parameters["Ratio"]).GetRandomValue();
            float knee = (float)((NumberParameter)m_parameters["Knee"]).GetRandomValue();
            float preGain = (float)((NumberParameter)m_parameters["PreGain"]).GetRandomValue();
            float postGain = (float)((NumberParameter)m_parameters["PostGain"]).GetRandomValue();
            float attackTime = (float)((NumberParameter)m_parameters["Attack Time"]).GetRandomValue();
            float releaseTime = (float)((NumberParameter)m_parameters["Release Time"]).GetRandomValue();

            // All seven properties are set before m_noiseGate.Initialize below, so the gate's
            // Initialize sees this run's values.
            m_noiseGate.Threshold = threshold;
            m_noiseGate.Ratio = ratio;
            m_noiseGate.Knee = knee;
            m_noiseGate.AttackTime = attackTime;
            m_noiseGate.ReleaseTime = releaseTime;
            m_noiseGate.PostGain = postGain;
            m_noiseGate.PreGain = preGain;

            m_noiseGate.Initialize();

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // The single parent decides the status directly, and the module adds no tail of its
            // own after the parent stops.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // Read values of input plugs
            float input = 0;
            // The input stays 0 when the plug provides no value, so the gate is still ticked, with
            // silence.
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            // Calculate the output
            var output = m_noiseGate.Tick(input);

            // Write values to output
            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        public override void Terminate()
        {
        }
    }
}
