/*
 * Passes audio through a ring buffer whose size comes from the Length setting in seconds. It keeps
 * reporting itself as processing after its parent stops, so the buffered audio can be played out.
 * Each Process call first updates the tail state, then writes one input sample into the buffer and
 * outputs what Read returns.
 */
using System;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
	[Module(ModuleType.AudioProcessor)]
	public class TimeShifter : Module, IProcessorAddingTail
	{
		public TimeShifter()
		{
			m_name = "Time Shifter";
			m_size = DEFAULT_SIZE;
			m_size.Width += 40f;
			m_bIsDurationModifier = true;
			m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1f)));
			m_parameters.Add("Length", new NumberParameter("Length", "Length of the delay", "s", 0.5f, 0.01f, 20f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
			m_bitmap = GameSynth.Properties.Resources.GSMI_Delay;
			CreateParameterNameList();
		} // end of TimeShifter

		private uint m_length;
		private RingBuffer m_buffer;
		private bool m_bIsLastParentProcessing = false;
		private int m_positionInTail = -1;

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
			float length = ((NumberParameter)m_parameters["Length"]).GetRandomValue();
			// Seconds to samples, truncated: 0.5 s at 44100 Hz gives 22050. The same count sizes
			// both the buffer and the tail.
			m_length = (uint)(length * Globals.Settings.SampleRate);
			m_buffer = new RingBuffer(m_length);

			m_positionInTail = -1;
			m_bIsLastParentProcessing = false;
			
			m_isProcessing = false;		
		} // end of Initialize()

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			TailProcessing(ref patch, ref inputInstances);

			float input = 0f;
			GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

			m_buffer.Write(input);

			float output = m_buffer.Read();

			patch.InstanceOutputs[calculationIndex, 0] = output;
		} // end of Process()

		public override void Terminate()
		{
			// After this the buffer is gone, so Initialize must run again before Process.
			m_buffer = null;
		} // end of Terminate()

		#region IProcessorAddingTail Members
		public int GetTailSize()
		{
			return (int)m_length;
		} // end of GetTailSize()

		public int PositionInTail()
		{
			return m_positionInTail;
		} // end of PositionInTail()

		public void TailProcessing(ref ModularPatch patch, ref InputInstance[] inputInstances)
		{
			bool isParentProcessing = patch.IsParentProcessing(0, ref inputInstances);
			// On the sample where the parent stops, the tail counter starts at 0. While the parent
			// stays stopped, the counter rises by one per call, and processing ends once it passes
			// m_length - 1. With m_length 3, the module still processes on the stop sample and the
			// two after it, and turns off on the third.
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
					// If the parent has not run since Initialize, m_isProcessing is still false
					// here and only the counter rises.
					m_positionInTail++;
					if (m_positionInTail > m_length - 1)
						m_isProcessing = false;
				} // end of if parent has finished processing
			} // end of if first processing

			m_bIsLastParentProcessing = isParentProcessing;
		} // end of TailProcessing()
		#endregion
	} // end of class TimeShifter
} // end of namespace GameSynth.Data.Patches.Modular
