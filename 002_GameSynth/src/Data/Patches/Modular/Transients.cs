/*
 * Wraps a transient processor as an audio module with an audio input, a boost control input and an
 * audio output. Initialize draws boost, pre-gain and post-gain from their parameters and hands
 * them to the processor before initializing it. Process then sends each input sample through the
 * processor, after optionally replacing the boost from the control plug.
 */
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
	[Module(ModuleType.AudioProcessor)]
	public class Transients : Module
	{
		public Transients()
		{
			m_name = "Transients";
			m_bIsDurationModifier = false;
			m_size = DEFAULT_SIZE;
			m_size.Width += 20f;
			m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.333333343f, 0f)));
			m_inputDefs.Add("boost", new ModulePlug("boost", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.6666667f, 0f)));
			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1f)));
			m_parameters.Add("Boost", new NumberParameter("Boost", "Boost", "%", 150.0f, 100.0f, 500.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
			m_parameters.Add("PreGain", new NumberParameter("PreGain", "Amplifies the audio signal prior to envelope detection", "dB", 0.0f, -96.0f, 12.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.NoFlags));
			m_parameters.Add("PostGain", new NumberParameter("PostGain", "Amplifies the audio signal after compression", "dB", 0.0f, -96.0f, 12.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.NoFlags));
			m_bitmap = GameSynth.Properties.Resources.GSMI_Transients;
			CreateParameterNameList();
		} // end of Transients

		/// <summary>
		/// Created once with the module; Initialize reconfigures this same instance on each run.
		/// </summary>
		private Transient m_transient = new Transient();
		private float m_boost;
		private float m_preGain = 0.0f;
		private float m_postGain = 0.0f;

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
			m_boost = ((NumberParameter)m_parameters["Boost"]).GetRandomValue();
			m_preGain = ((NumberParameter)m_parameters["PreGain"]).GetRandomValue();
			m_postGain = ((NumberParameter)m_parameters["PostGain"]).GetRandomValue();

			m_transient.PostGain = m_postGain;
			m_transient.PreGain = m_preGain;
			m_transient.Boost = m_boost;
			// Called after the three properties are set, so they are in place when it initializes.
			m_transient.Initialize();

			m_isProcessing = false;
		} // end of Initialize()

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			// The module is processing exactly when its parent on input 0 is.
			m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

			float input = 0f;
			GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

			// When the boost plug supplies a value, it overwrites m_boost and is mapped linearly
			// onto 100 to 500 % before reaching the processor. Without it, the processor keeps its
			// last boost, whether that came from Initialize or an earlier plug value.
			if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_boost))
				m_transient.Boost = AudioUtils.InnerValueToDisplayValue(m_boost, NumberParameter.Scale.Linear, 100f, 500f);

			float output = m_transient.Tick(input);

			patch.InstanceOutputs[calculationIndex, 0] = output;
		} // end of Process()

		public override void Terminate()
		{
		} // end of Terminate()
	} // end of class Transients
} // end of namespace GameSynth.Data.Patches.Modular
