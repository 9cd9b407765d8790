/*
 * Wraps a beat tracker as a control-generator module with one audio input, one control output and
 * four numeric settings. Initialize draws the settings from their parameters, sizes the analysis
 * window from the global sample rate, and configures and initializes the tracker. Process then
 * feeds one input sample per call to the tracker and writes its scaled result to output 0.
 * Initialize must run before Process so the tracker has its window, hop and tempo limits.
 */
namespace GameSynth.Data.Patches.Modular
{
	[Module(ModuleType.ControlGenerator)]
	public class Tempo : Module
	{
		public Tempo()
		{
			m_name = "Tempo";
			m_bIsDurationModifier = false;
			m_size = DEFAULT_SIZE;
			m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0.0f)));
			m_parameters.Add("Sensitivity", new NumberParameter("Sensitivity", "sensitivity", "", 0.9f, 0.01f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
			m_parameters.Add("Noise floor", new NumberParameter("Noise floor", "noise floor", "", 0.001f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
			m_parameters.Add("Min tempo", new NumberParameter("Min tempo", "the minimum tempo", "bpm", 60.0f, 40.0f, 200.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
			m_parameters.Add("Max tempo", new NumberParameter("Max tempo", "the maximum tempo", "bpm", 120.0f, 40.0f, 200.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1f)));
			m_bitmap = GameSynth.Properties.Resources.GSMI_Tempo;
			CreateParameterNameList();
		} // end of Tempo

		/// <summary>
		/// Created once with the module and reused: Initialize reconfigures and reinitializes this
		/// same instance on each run rather than replacing it.
		/// </summary>
		private tsugiFeatureExtractionCSharp.BeatTracker m_beatTracker = new tsugiFeatureExtractionCSharp.BeatTracker();

		private float m_sensitivity;
		private float m_noiseFloor;
		private float m_minTempo;
		private float m_maxTempo;

		public override void Initialize()
		{
			// Each setting is drawn once per Initialize and stays fixed while Process runs.
			m_sensitivity = ((NumberParameter)m_parameters["Sensitivity"]).GetRandomValue();
			m_noiseFloor = ((NumberParameter)m_parameters["Noise floor"]).GetRandomValue();
			m_minTempo = ((NumberParameter)m_parameters["Min tempo"]).GetRandomValue();
			m_maxTempo = ((NumberParameter)m_parameters["Max tempo"]).GetRandomValue();

			// The window covers 50 ms of audio before NextPowerOf2 is applied, which is 2205
			// samples at 44100 Hz. The hop is half the window, so successive windows overlap by
			// half.
			int winSize = (MathUtils.NextPowerOf2((int)(Globals.Settings.SampleRate * 0.05f)));
			int hopSize = winSize / 2;

			m_beatTracker.HopSize = hopSize;
			m_beatTracker.WinSize = winSize;
			m_beatTracker.MinBPM = m_minTempo;
			m_beatTracker.MaxBPM = m_maxTempo;
			m_beatTracker.NoiseFloor = m_noiseFloor;
			m_beatTracker.Sensitivity = m_sensitivity;

			// Called after every property is set, so the tracker starts from the new values.
			m_beatTracker.Initialize();

			m_isProcessing = false;
		} // end of Initialize()

		public override bool IsProcessing()
		{
			return m_isProcessing;
		} // end of IsProcessing()

		public override bool IsInfinite()
		{
			return false;
		} // end of IsInfinite()

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

			float inputSample = 0f;
			GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputSample);

			float tempo = (float)m_beatTracker.Tick(inputSample);

			// The tracker's value is divided by 240 before output, so 120 from Tick becomes 0.5
			// and 60 becomes 0.25.
			patch.InstanceOutputs[calculationIndex, 0] = tempo / 240f;
		} // end of Process()

		public override void Terminate()
		{
		} // end of Terminate()
	} // end of class Tempo
} // end of namespace GameSynth.Data.Patches.Modular
