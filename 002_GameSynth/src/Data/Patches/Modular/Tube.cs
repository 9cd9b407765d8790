/*
 * Runs audio through a one-dimensional waveguide, blends the result with the dry input, and keeps
 * processing for the waveguide's tail after the parent stops. Initialize draws length, lowpass,
 * damping, dispersion and mix from their parameters, builds the waveguide from them and caches its
 * tail length. Process updates the tail state, then outputs the mix of input and waveguide output
 * for each sample.
 */
using System;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
	[Module(ModuleType.AudioProcessor)]
	public class Tube : Module, IProcessorAddingTail
	{
        private static readonly System.Drawing.Bitmap ICON = GameSynth.Properties.Resources.GSMI_Tube;

		public Tube()
		{
			m_name = "Tube";
			m_bitmap = ICON;
			m_bIsDurationModifier = true;
			m_size = DEFAULT_SIZE;
			m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0.0f)));
			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1f)));
			m_parameters.Add("Length", new NumberParameter("Length", "Length of the waveguide", "cm", 100.0f, 0.01f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp100Center, Parameter.Flags.Random));
			m_parameters.Add("Lowpass", new NumberParameter("Lowpass", "Lowpass frequency", "Hz", 1000.0f, 0.0f, 20000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));
			m_parameters.Add("Damping", new NumberParameter("Damping", "Amount of damping", "", 0.5f, 0.01f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Dispersion", new NumberParameter("Dispersion", "Amount of dispersion", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Dry/Wet Mix", new NumberParameter("Dry/Wet Mix", "Mix between wet and dry signals", "%", 50.0f, 0.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			CreateParameterNameList();
		} // end of Tube

		private Waveguide1D m_waveguide1D;
		private int m_tailSize = 0;
		private bool m_bIsLastParentProcessing = false;
		private int m_positionInTail = -1;
		private float m_wetdry = 1.0f;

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
			float l = ((NumberParameter)m_parameters["Length"]).GetRandomValue();
			float lp = (float)((NumberParameter)m_parameters["Lowpass"]).GetRandomValue();
			float d = (float)((NumberParameter)m_parameters["Damping"]).GetRandomValue();
			float disp = (float)((NumberParameter)m_parameters["Dispersion"]).GetRandomValue();
			// Percent to a 0 to 1 weight: 50 becomes 0.5.
			m_wetdry = ((NumberParameter)m_parameters["Dry/Wet Mix"]).GetRandomValue() / 100f;

			// The length value is passed for both of the first two arguments. The mix weight goes
			// to the waveguide as well as to the blend in Process.
			m_waveguide1D = new Waveguide1D(l, l, lp, d, disp, Globals.Settings.SampleRate, m_wetdry);
			m_isProcessing = false;

			m_positionInTail = -1;
			m_bIsLastParentProcessing = false;

			// Must follow the waveguide's construction, since GetTailSize asks the waveguide for
			// its tail length. Caching it keeps TailProcessing from querying the waveguide on
			// every sample.
			m_tailSize = this.GetTailSize();
		} // end of Initialize()

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			TailProcessing(ref patch, ref inputInstances);

			float input = 0f;
			GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

			// The waveguide ticks on every call, and its output is blended with the dry input
			// using m_wetdry as the interpolation weight.
			float output = Interpolation.Linear(input, m_waveguide1D.Tick(input), m_wetdry);

			patch.InstanceOutputs[calculationIndex, 0] = output;
		} // end of Process()

		public override void Terminate()
		{
		} // end of Terminate()

		#region IProcessorAddingTail Members
		public int GetTailSize()
		{
			// Depends on the waveguide built in Initialize, so it is only usable after Initialize
			// has run.
			return m_waveguide1D.GetTailLength();
		} // end of GetTailSize()

		public int PositionInTail()
		{
			return m_positionInTail;
		} // end of PositionInTail()

		public void TailProcessing(ref ModularPatch patch, ref InputInstance[] inputInstances)
		{
			bool isParentProcessing = patch.IsParentProcessing(0, ref inputInstances);
			// The tail counter starts at 0 on the sample where the parent stops and rises by one
			// on each later call while the parent stays stopped. Processing ends once the counter
			// exceeds m_tailSize - 1, and when the parent starts again the counter returns to -1.
			if (m_bIsLastParentProcessing)
			{
				if (isParentProcessing)
					m_isProcessing = true;
				else
				{
					m_isProcessing = true;
					m_positionInTail = 0;
				}
			} // end of if last processed
			else
			{
				if (isParentProcessing)
				{
					m_isProcessing = true;
					m_positionInTail = -1;
				} // end of if parent's processing
				else
				{
					m_positionInTail++;
					if (m_positionInTail > m_tailSize - 1)
						m_isProcessing = false;
				} // end of if parent has finished processing
			} // end of if first processing

			m_bIsLastParentProcessing = isParentProcessing;
		} // end of TailProcessing()
		#endregion
	} // end of class Tube
} // end of namespace GameSynth.Data.Patches.Modular
