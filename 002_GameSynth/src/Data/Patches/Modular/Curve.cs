/*
 * Plays back a stored array of curve points as a control signal, stretched over the Duration
 * parameter. A second output pulses 1 for one sample when a non-looping playback reaches its end.
 * Initialize reads the curve, the duration and the looping flag, and works out how far the read
 * position moves per sample. Process starts on a trigger of exactly 1, or by itself when the
 * trigger is unwired. It then interpolates between neighbouring points, rescales waveform-type
 * curves into 0..1 and clamps the result. Looping playback wraps the read position and never
 * finishes.
 */
using System;
using System.Linq;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.ControlGenerator)]
    public class Curve : Module
    {
        private bool m_bLooping;
        private uint m_durationInSamples = 0;
        private float[] m_curve = null;
        /// <summary>
        /// Fractional read position into m_curve. Process advances it by m_inc each sample and uses
        /// its fraction as the interpolation weight.
        /// </summary>
        private float m_index = 0;
        private bool m_bFinished = true;
        private bool m_bTriggered = false;
        private float m_trigger = 0;
        private bool m_isWaveForm;
        /// <summary>
        /// Array points per output sample. For example, a 100-point curve over 1 s at a 48000 Hz
        /// sample rate gives 100/48000, about 0.0021.
        /// </summary>
        private float m_inc = 1;

        public Curve()
        {
            m_name = "Curve";
            m_size = DEFAULT_SIZE;
            m_bIsDurationModifier = true;

            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, 
                    ModulePlug.PlugDirection.Input, new PointF(.5f, 0)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, 
                    ModulePlug.PlugDirection.Output, new PointF(.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, 
                    ModulePlug.PlugDirection.Output, new PointF(.66f, 1f)));
            m_parameters.Add("Source Audio", new StringParameter("Source Audio", "Source Audio file analyzed to get the curve", "", StringType.FileReadPath, Parameter.NoFlags));
            m_parameters.Add("Curve", new CurveParameter("Curve", "Curve", Parameter.NoFlags));
            m_parameters.Add("Looping", new BooleanParameter("Looping", "Determines if the curve is looping", false, Parameter.NoFlags));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 1.0f, 0.1f, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.NoFlags));

            m_bitmap = Resources.GSMI_Curve;
            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            // Reports infinite only for a looping setting when Initialize has loaded a curve
            // array.
            return m_curve != null && m_bLooping == true;
        }

        public override void Initialize()
        {
            m_curve = ((CurveParameter)m_parameters["Curve"]).Curve;
            // Curves with no analysis type are treated as waveforms running from -1 to 1, and
            // Process rescales them into 0..1.
            m_isWaveForm = ((CurveParameter)m_parameters["Curve"]).CurveType == CurveParameter.CurveAnalysisType.None;
            m_durationInSamples = (uint) (((float)m_parameters["Duration"].Value) * Globals.Settings.SampleRate);
            m_bLooping = (bool) m_parameters["Looping"].Value;
            m_index = 0;
            if (m_curve != null)
            {
                m_inc = (float)m_curve.Length / m_durationInSamples;
            }
            m_bFinished = false;
            m_isProcessing = false;
            m_bTriggered = false;
            m_trigger = 0;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState plugState;
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out plugState))
            {
                if (m_trigger == 1.0)
                {
                    // Re-reading every parameter on each trigger makes edits take effect at the
                    // next trigger. Initialize clears m_bTriggered, so the flags are set again
                    // after it.
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0;
                }
            }
            else if (plugState == InputPlugState.NotConnected)
            {
                if (!m_bTriggered)
                {
                    m_bTriggered = true;
                    m_index = 0;
                    m_bFinished = false;
                    m_isProcessing = true;
                }
            }
           
            // As in LFO, the untriggered state is checked here, so an idle curve with a
            // connected trigger outputs zero until it is triggered.
            if (m_bFinished == true || m_curve==null || !m_bTriggered)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

			int length = m_curve.Length;
			int index0 = (int) m_index;
			int index1 = index0 + 1;
			float s = m_index - index0;
			// Wraps both indices into the array. For example, m_index 102.5 on a 100-point curve
			// gives index0 2, index1 3 and s 0.5. At m_index 99.5, index1 becomes 100 and wraps to
			// 0.
			index0 -= index0 / length * length;
			index1 -= index1 / length * length;
			float res0 = length > 0 ? DSP.Interpolation.Linear (m_curve [index0], m_curve [index1], s) : 0;
			if (m_isWaveForm)
			{
				// Maps -1..1 onto 0..1, so -0.5 becomes 0.25 and 1 stays 1.
				res0 = (res0 + 1) * .5f;
			}
            res0 = Math.Max(Math.Min(res0, 1), 0);
            m_index += m_inc;
            patch.InstanceOutputs[calculationIndex, 0] = res0;
            
            // The test uses the already advanced position. With 100 points, the end is reached
            // once m_index is at least 99. The stopped pulse is written once, and the next call
            // takes the early exit and writes 0 on both outputs.
            if (m_bLooping == false && m_index+1 >= m_curve.Length && m_bFinished == false)
            {
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
                m_bFinished = true;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0;
            }
            if (m_bLooping)
            {
				// Keeps the position inside the array while keeping its fraction, so 100.3 becomes
				// 0.3 on a 100-point curve.
				m_index -= (int) m_index / length * length;
            }
        }

        public override void Terminate()
        {
        }
    }
}
