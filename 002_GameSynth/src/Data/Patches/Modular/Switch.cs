/*
 * Sends each incoming trigger to one of four trigger outputs, chosen by the Mode drawn at
 * Initialize and limited to the first Active Outputs outputs (2 to 4). Process writes all four
 * outputs every sample: at most one is 1 and the rest are 0. Random choices and shuffles come from
 * a generator with a fixed seed, the same seed the Selector uses.
 */
#region Using directives

using System.Drawing;
using GameSynth.Properties;
using System;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.EventGenerator)]
    public class Switch : Module
    {
        public enum Mode
        {
            Sequential = 0,
            Random,
            RandomNoRepeat,
            Shuffle
        }

        const uint kNumOutputs = 4;

        Mode m_mode;
        /// <summary>
        /// Next output for Sequential, and next slot of m_order for Shuffle.
        /// </summary>
        uint m_seqOutput;
        Random m_random;
        uint[] m_order;
        /// <summary>
        /// Number of outputs in use; chosen indices range from 0 to m_activeOutputs - 1.
        /// </summary>
        uint m_activeOutputs = kNumOutputs;
        /// <summary>
        /// Starts at 4, which no draw can return, so the first RandomNoRepeat draw is always
        /// accepted.
        /// </summary>
        uint m_lastRandom = kNumOutputs;

        public Switch()
        {
            m_name = "Switch";
            m_size = Module.DEFAULT_SIZE;

            m_bitmap = Resources.GSMI_Switch;

            m_bIsDurationModifier = false;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0)));

            m_parameters.Add("Mode", new EnumParameter("Mode", "Mode", "", 0, new string[] { "Sequential", "Random", "Random No Repeat", "Shuffle"}, Parameter.NoFlags));
            m_parameters.Add("Active Outputs", new NumberParameter("Active Outputs", "Active Outputs", "", (int)kNumOutputs, 2, (int)kNumOutputs, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_outputDefs.Add("output 1", new ModulePlug("output 1", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.2f, 1)));
            m_outputDefs.Add("output 2", new ModulePlug("output 2", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.4f, 1)));
            m_outputDefs.Add("output 3", new ModulePlug("output 3", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.6f, 1)));
            m_outputDefs.Add("output 4", new ModulePlug("output 4", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.8f, 1)));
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
            Mode[] modes = { Mode.Sequential, Mode.Random, Mode.RandomNoRepeat, Mode.Shuffle };
            uint modeIndex = (uint)((EnumParameter)m_parameters["Mode"]).GetRandomValueIndex();
            m_mode = modes[modeIndex];
            // Set before GetTriggeringOrder, which sizes the shuffle from it.
            m_activeOutputs = (uint)((NumberParameter)m_parameters["Active Outputs"]).GetRandomValue();
            m_seqOutput = 0;
            m_random = new Random(1456465);
            m_lastRandom = kNumOutputs;
            GetTriggeringOrder();
            m_isProcessing = false;
        }

        /// <summary>
        /// Builds a random permutation of 0 to m_activeOutputs - 1 by swapping each slot with a
        /// random slot at or after it; with 3 active outputs a result could be {1, 2, 0}.
        /// </summary>
        void GetTriggeringOrder()
        {
            m_order = new uint[m_activeOutputs];

            for (uint i = 0; i < m_activeOutputs; i++)
            {
                m_order[i] = i;
            }

            for (int i = 0; i < m_order.Length; i++)
            {
                //swap m_order[i] with m_order[randomPosition] (between index i and array length)
                uint temp = m_order[i];
                int randomPos = m_random.Next(i, m_order.Length);
                m_order[i] = m_order[randomPos];
                m_order[randomPos] = temp;
            }
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float input = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            // A fresh zeroed array each sample, so outputs not chosen below emit 0.
            float[] outputs = new float[kNumOutputs];

            if (input == 1)
            {
                switch (m_mode)
                {
                    case Mode.Sequential :
                        // Fires the current output and then advances: with 3 active outputs
                        // successive triggers go to outputs 0, 1, 2, 0.
                        outputs[m_seqOutput] = 1;
                        m_seqOutput++;

                        if (m_seqOutput == m_activeOutputs)
                        {
                            m_seqOutput = 0;
                        }
                        break;

                    case Mode.Random :
                        outputs[m_random.Next((int)m_activeOutputs)] = 1;
                        break;

                    case Mode.RandomNoRepeat :
                        int newRandom;

                        do
                        {
                            // Redraws until the pick differs from the previous one; this needs at
                            // least two active outputs, which the parameter's minimum of 2
                            // provides.
                            newRandom = m_random.Next((int)m_activeOutputs);
                        } while (newRandom == m_lastRandom);

                        outputs[newRandom] = 1;
                        m_lastRandom = (uint)newRandom;
                        break;

                    case Mode.Shuffle :
                        // Reshuffles after each full pass, so each active output fires once per
                        // round.
                        outputs[m_order[m_seqOutput]] = 1;
                        m_seqOutput++;

                        if (m_seqOutput == m_activeOutputs)
                        {
                            m_seqOutput = 0;
                            GetTriggeringOrder();
                        }
                        break;
                }
            }

            // Writes all four plugs, including those beyond the active count.
            for (uint k = 0; k < kNumOutputs; k++)
            {
                patch.InstanceOutputs[calculationIndex, k] = outputs[k];
            }
        }

        public override void Terminate()
        {
        }
    }
}
