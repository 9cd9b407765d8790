/*
 * Routes one of four control inputs to its output and, on each trigger, moves the selection
 * according to the Mode chosen at Initialize: stepping in order, drawing at random, drawing at
 * random without immediate repeats, or walking a shuffled order of all four. The selected input's
 * value is copied to the output on every sample, not only on triggers. Both random modes and the
 * shuffle draw from one generator with a fixed seed, so each Initialize replays the same choices.
 */
#region Using directives

using System.Drawing;
using GameSynth.Properties;
using System;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.EventGenerator)]
    public class Selector : Module
    {
        public enum Mode
        {
            Sequential = 0,
            Random,
            RandomNoRepeat,
            Shuffle
        }

        /// <summary>
        /// Plugs 0 to 3 are the control inputs; the trigger plug is index 4, added after them.
        /// </summary>
        const int kNumInputs = 4;

        Mode m_mode;
        /// <summary>
        /// Position in the sequence for Sequential and in m_order for Shuffle.
        /// </summary>
        uint m_seqInput;
        Random m_random;
        uint[] m_order;
        int m_selectedInput;
        /// <summary>
        /// Holds 4, outside the 0 to 3 range, until the first RandomNoRepeat draw, so that draw is
        /// never rejected.
        /// </summary>
        uint m_lastRandom = 4;

        public Selector()
        {
            m_name = "Selector";
            m_size = Module.DEFAULT_SIZE;

            m_bitmap = Resources.GSMI_Selector;

            m_bIsDurationModifier = false;

            m_inputDefs.Add("input1", new ModulePlug("input1", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0)));
            m_inputDefs.Add("input2", new ModulePlug("input2", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0)));
            m_inputDefs.Add("input3", new ModulePlug("input3", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0)));
            m_inputDefs.Add("input4", new ModulePlug("input4", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0)));
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0, 0.5f)));

            m_parameters.Add("Mode", new EnumParameter("Mode", "Mode", "", 0, new string[] { "Sequential", "Random", "Random No Repeat", "Shuffle"}, Parameter.NoFlags));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));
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
            // Maps the Mode parameter's value index to the enum by position.
            Mode[] modes = { Mode.Sequential, Mode.Random, Mode.RandomNoRepeat, Mode.Shuffle };
            uint modeIndex = (uint)((EnumParameter)m_parameters["Mode"]).GetRandomValueIndex();
            m_mode = modes[modeIndex];
            m_seqInput = 0;
            m_random = new Random(1456465);
            m_lastRandom = kNumInputs;
            // Builds the first shuffled order, which needs m_random created first.
            GetTriggeringOrder();
            m_selectedInput = 0;
            m_isProcessing = false;
        }

        /// <summary>
        /// Fills m_order with 0 to 3 and shuffles it in place by swapping each slot with a random
        /// slot at or after it, giving a permutation such as {2, 0, 3, 1}.
        /// </summary>
        void GetTriggeringOrder()
        {
            m_order = new uint[kNumInputs];

            for (uint i = 0; i < kNumInputs; i++)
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

        /// <summary>
        /// Sets m_isProcessing if any of the four control-input sources is active; the trigger
        /// source is not checked.
        /// </summary>
        void CheckAreParentsProcessing(ref ModularPatch patch, ref InputInstance[] inputInstances)
        {
            for (int k = 0; k < kNumInputs; k++)
            {
                if (patch.IsParentProcessing(k, ref inputInstances))
                {
                    m_isProcessing = true;
                    return;
                }
            }

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            CheckAreParentsProcessing(ref patch, ref inputInstances);

            float trigger = 0;

            if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref trigger))
            {
                if (trigger == 1)
                {
                    switch (m_mode)
                    {
                        case Mode.Sequential :
                            // Increments before selecting: from the initial input 0, successive
                            // triggers select 1, 2, 3, 0, 1 and so on.
                            m_seqInput++;

                            if (m_seqInput == kNumInputs)
                            {
                                m_seqInput = 0;
                            }

                            m_selectedInput = (int)m_seqInput;
                            break;

                        case Mode.Random :
                            m_selectedInput = m_random.Next(kNumInputs);
                            break;

                        case Mode.RandomNoRepeat :
                            int newRandom;

                            // Redraws until the result differs from the previous pick; with four
                            // inputs each draw is rejected with probability 1/4.
                            do
                            {
                                newRandom = m_random.Next(kNumInputs);
                            } while (newRandom == m_lastRandom);

                            m_selectedInput = newRandom;
                            m_lastRandom = (uint)newRandom;
                            break;

                        case Mode.Shuffle :
                            // Takes the next slot of the permutation and reshuffles once all four
                            // are used, so every input is picked once per round of four triggers.
                            m_selectedInput = (int)m_order[m_seqInput];
                            m_seqInput++;

                            if (m_seqInput == kNumInputs)
                            {
                                m_seqInput = 0;
                                GetTriggeringOrder();
                            }
                            break;
                    }
                }
            }

            float input = 0;
            // Reads whichever input is currently selected, even on samples without a trigger.
            GetInputPlugValue(ref patch, m_selectedInput, ref inputInstances, ref input);

            patch.InstanceOutputs[calculationIndex, 0] = input;
        }

        public override void Terminate()
        {
        }
    }
}
