/*
 * Final stereo stage of a modular patch: one Gain parameter, converted from decibels to a linear
 * factor in Initialize, scales the left input into output column 0 and the right input into column
 * 1 on every Process call.
 */
using System;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Left and right audio outputs
    /// </summary>
    [ModuleAttribute(ModuleType.Output)]
    public class StereoOutput : Module
    {
        public StereoOutput()
        {
            m_name = "Stereo";
            m_size = DEFAULT_SIZE;

            // Durations
            m_bIsDurationModifier = false;

            // Setup context.
            m_inputDefs.Add("input L", new ModulePlug("input L", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.33f, 0.0f)));
            m_inputDefs.Add("input R", new ModulePlug("input R", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.66f, 0.0f)));
            m_parameters.Add("Gain", new NumberParameter("Gain", "Gain adjustment", "dB", 0, -96f, 12f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, NumberParameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_Stereo;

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
            // Both channels share this factor, so the left/right balance of the inputs is kept; 6
            // dB of gain roughly doubles each.
            m_gain = AudioUtils.DBToLinear(m_gain);

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Only the parent on input 0, the left plug, decides the processing state.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float inputValue = 0;
            float inputValue2 = 0;

            // Each channel is handled on its own: a channel whose input yields no value is written
            // as 0 while the other still carries its scaled input.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputValue))
            {
                patch.InstanceOutputs[calculationIndex, 0] = inputValue * m_gain;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
            }

            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref inputValue2))
            {
                patch.InstanceOutputs[calculationIndex, 1] = inputValue2 * m_gain;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
            }
        }

        public override void Terminate()
        {
        }

        /// <summary>
        /// Stays at unity until Initialize sets it from the parameter.
        /// </summary>
        private float m_gain = 1.0f;
    }
}
