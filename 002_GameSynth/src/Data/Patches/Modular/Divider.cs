/*
 * Thins a stream of triggers by passing one out of every Ratio triggers and by dropping triggers
 * that arrive within Window milliseconds of the last one passed. Process runs once per sample; the
 * ratio filter is applied before the window, and the output is forced to exactly 0 or 1.
 */
#region Using directives

using System.Drawing;
using GameSynth.Properties;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.EventGenerator)]
    public class Divider : Module
    {
        uint m_ratio = 1;
        float m_window;
        uint m_windowInSamples;
        /// <summary>
        /// Samples since the last trigger that passed the window, compared against
        /// m_windowInSamples.
        /// </summary>
        uint m_samplesProcessed;
        /// <summary>
        /// Triggers seen in the current ratio cycle; wraps to 0 when it reaches m_ratio.
        /// </summary>
        uint m_triggersReceived;

        public Divider()
        {
            m_name = "Divider";
            m_size = Module.DEFAULT_SIZE;
            m_bIsDurationModifier = false;
            m_bitmap = Resources.GSMI_Divider;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0)));

            m_parameters.Add("Ratio", new NumberParameter("Ratio (1:x)", "Ratio of triggers that are kept", "", 1, 1, 100, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Window", new NumberParameter("Window", "Time window after a trigger input is received where we cancel subsequent", "ms", 0, 0, 20000,
                NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp100Center, Parameter.Flags.Random));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));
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
            m_ratio = (uint)((NumberParameter)m_parameters["Ratio"]).GetRandomValue();
            m_window = ((NumberParameter)m_parameters["Window"]).GetRandomValue();
            // Milliseconds to samples, truncated: 50 ms at 48000 Hz gives 2400; a window of 0
            // disables the check.
            m_windowInSamples = (uint)(m_window * 0.001f * Globals.Settings.SampleRate);
            m_samplesProcessed = 0;
            m_triggersReceived = 0;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float input = 0;

            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref input))
            {
                if (input == 1)
                {
                    if (m_ratio != 1)
                    {
                        // Only the first trigger of each cycle passes: with a ratio of 3, triggers
                        // 1 and 4 pass and 2, 3, 5 and 6 are zeroed.
                        if (m_triggersReceived != 0)
                        {
                            input = 0;
                        }

                        m_triggersReceived++;

                        if (m_triggersReceived == m_ratio)
                        {
                            m_triggersReceived = 0;
                        }
                    }

                    if (m_windowInSamples != 0)
                    {
                        // A trigger inside the window is dropped, but a count of 0 is exempt so
                        // the very first sample after Initialize can pass; triggers already zeroed
                        // by the ratio do not restart the window.
                        if (m_samplesProcessed < m_windowInSamples && m_samplesProcessed != 0)
                        {
                            input = 0;
                        }
                        else if (input == 1)
                        {
                            m_samplesProcessed = 0;
                        }
                    }
                }
            }

            // Any value other than exactly 1 becomes 0.
            if (input != 1)
            {
                input = 0;
            }

            patch.InstanceOutputs[calculationIndex, 0] = input;
            // Incremented every sample, so the window is measured in elapsed samples whatever the
            // input does.
            m_samplesProcessed++;
        }

        public override void Terminate()
        {
        }
    }
}
