/*
 * Final mono stage of a modular patch: Initialize converts the Gain parameter from decibels to a
 * linear factor once, and Process writes the scaled input, or 0 when no value is read, into output
 * column 0 for the current calculation index.
 */
using System;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Mono audio output
    /// </summary>
    [ModuleAttribute(ModuleType.Output)]
    public class Output : Module
    {
        public Output()
        {
            m_name = "Mono";
            m_size = DEFAULT_SIZE;

            // Durations
            m_bIsDurationModifier = false;

            // Setup context.
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
            m_parameters.Add("Gain", new NumberParameter("Gain", "Gain adjustment", "dB", 0, -96f, 12f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, NumberParameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_Output;

            m_isProcessing = false;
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
            m_gain = ((NumberParameter)m_parameters["Gain"]).GetRandomValue();
            // Converted once here so Process only multiplies; 0 dB gives a factor of 1.0 and -96
            // dB about 0.000016.
            m_gain = AudioUtils.DBToLinear(m_gain);

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Processing state mirrors whether the module feeding input 0 is still processing.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // Get inputs
            float inputValue = 0;
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputValue))
            {
                patch.InstanceOutputs[calculationIndex, 0] = inputValue * m_gain;
                return;
            }
            // Writing an explicit 0 means the slot is refreshed on every call, even without input.
            patch.InstanceOutputs[calculationIndex, 0] = 0.0f;          
        }

        public override void Terminate()
        {
        }

        private float m_gain = 1.0f;

    }
}
