/*
 * Low-pass smoothing of a signal. Initialize builds a 12 dB low-pass filter whose cutoff falls as
 * Smoothing rises, Process runs one sample through it per call, and Terminate discards the filter,
 * so Process must only run between Initialize and Terminate.
 */
using System;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Lowpass filter to smooth the input signal
    /// </summary>
    [ModuleAttribute(ModuleType.AudioProcessor)]
    public class Smooth : Module
    {
        public Smooth()
        {
            m_name = "Smooth";
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;

            // Setup plugs.
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));

            // Setup parameters
            m_parameters.Add("Smoothing", new NumberParameter("Smoothing", "Cutoff frequency of the filter", "", 10.0f, 1.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, NumberParameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_BiquadFilter_LowpassFilter;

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
            m_smoothing = ((NumberParameter)m_parameters["Smoothing"]).GetRandomValue();
            // A new filter on each Initialize starts every run with fresh filter state.
            m_filter = new MultiModeFilter(MultiModeFilter.Type.Lowpass12dB);
            // Cutoff in Hz is (101 - Smoothing) / 10, from 10 Hz at Smoothing 1 to 0.1 Hz at 100,
            // then divided by the sample rate; Smoothing 10 at 48000 Hz gives 9.1 / 48000, about
            // 0.00019.
            m_filter.Fc = ((101.0f - m_smoothing) / 10.0f) / Globals.Settings.SampleRate;
            m_filter.Q = 1.0;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // Get inputs
            float inputValue = 0;
            // The filter is advanced every sample whatever this call returns, so its state stays
            // continuous.
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputValue);

            // Get output
            float outputValue = m_filter.Process(inputValue);

            // Set output
            patch.InstanceOutputs[calculationIndex, 0] = outputValue;
        }

        public override void Terminate()
        {
            m_filter = null;
        }

        private float m_smoothing = 1.0f;
        private MultiModeFilter m_filter;
    }
}
