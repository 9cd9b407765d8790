/*
 * Applies a four-state Markov step to triggers: a rising edge on input i picks output j with the
 * weights in row i of the Probability matrix, optionally perturbed by Variation. Initialize turns
 * each row into a searchable cumulative array and seeds the generator from the matrix; Process
 * clears the outputs, detects rising edges per input and sets the chosen output to 1 for that
 * sample.
 */
using System;
using System.Collections.Generic;
using GameSynth.Data.Patches.Modular;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.EventGenerator)]
    public class Transitions : Module
    {
        /// <summary>
        /// Number of inputs, outputs, and matrix rows and columns.
        /// </summary>
        private const ushort MATRIX_SIZE = 4;

        private const String INPUT_PLUG_PREFIX = "input ";
        private const String OUTPUT_PLUG_PREFIX = "output ";

        private static readonly Bitmap ICON = Resources.GSMI_Transitions;

        List<Single[]> m_transitions;
        Random m_random;
        /// <summary>
        /// Last value read on each input, used to detect rising edges.
        /// </summary>
        Single[] m_thresholding;

        public Transitions()
        {
            m_name = "Transitions";
            m_size = Module.DEFAULT_SIZE;
            m_size.Width += 30;
            m_bitmap = ICON;
            m_bIsDurationModifier = false;

            //initialize 4 default entries with 0 probability
            List<List<Single>> probList = new List<List<Single>>(MATRIX_SIZE);
            List<String> iPlugNames = new List<string>(MATRIX_SIZE);
            List<String> oPlugNames = new List<string>(MATRIX_SIZE);

            for (ushort i = 0; i < MATRIX_SIZE; ++i)
            {
                List<Single> defProbList = new List<Single>(MATRIX_SIZE);

                //set all default probabilities to 0
                for (ushort j = 0; j < MATRIX_SIZE; ++j)
                {
                    defProbList.Add(0);
                }

                probList.Add(defProbList);

                // Spreads plugs evenly: for 4 plugs the positions are 0.2, 0.4, 0.6 and 0.8 of the
                // width.
                Single pos = (i + 1.0f) / (MATRIX_SIZE + 1); // + 1 to consider the space between inputs;
                Int32 nextNumber = i + 1;

                String input = INPUT_PLUG_PREFIX + nextNumber.ToString();
                iPlugNames.Add(input);
                m_inputDefs.Add(input, new ModulePlug(input, ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(pos, 0)));

                String output = OUTPUT_PLUG_PREFIX + nextNumber.ToString();
                oPlugNames.Add(output);
                m_outputDefs.Add(output, new ModulePlug(output, ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(pos, 1)));
            }

            m_parameters.Add("Probability", new MatrixParameter("Probability", "The Markov probability", probList, oPlugNames, iPlugNames, Parameter.Flags.None));
            m_parameters.Add("Variation", new NumberParameter("Variation", "Variation", "%", 0.0f, 0, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            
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
            m_transitions = new List<Single[]>();
            Int32 seed = 1984;
            var gRnd = Globals.Random;
            var variationP = m_parameters["Variation"] as NumberParameter;
            // The product of a fresh random value, the patch's RandomPlay times 0.01, and the
            // Variation parameter's drawn value; it is 0 when any factor is 0.
            Single variation = (Single)gRnd.NextDouble() * Globals.Patch.RandomPlay * 0.01f * variationP.GetRandomValue();

            var mat = m_parameters["Probability"] as MatrixParameter;

            foreach (List<Single> probs in mat.Matrix)
            {
                Single[] cdf = probs.ToArray();
                if (variation > 0)
                {
                    // Adds a separately drawn share of the variation to every entry of the row.
                    MathUtils.ArrayExpr(cdf, p => p + variation * (Single)gRnd.NextDouble());
                }

                // The seed depends on the first entry of each row before the cumulative pass: an
                // entry of 0.25 adds 250000 to 1984, so without variation the same matrix gives
                // the same sequence.
                seed += Convert.ToInt32(cdf[0] * 1000000.0);
                // Transformed in place; GetNextState binary-searches the result, so the row must
                // come out in ascending order.
                MathUtils.CDF(cdf);
                m_transitions.Add(cdf);
            }

            m_thresholding = new Single[mat.Matrix.Count];

            m_random = new Random(seed);
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, Int32 calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = false;

            for (Int32 i = 0; i < m_transitions.Count; ++i)
            {
                patch.InstanceOutputs[calculationIndex, i] = 0;
            }

            for (Int32 i = 0; i < m_transitions.Count; ++i)
            {
                Single inputVal = 0;
                Module.InputPlugState state;
                GetInputPlugValue(ref patch, i, ref inputInstances, ref inputVal, out state);

                // Only inputs in the Fine state count, and only they mark the module as
                // processing.
                if (state == Module.InputPlugState.Fine)
                {
                    m_isProcessing = true;
                    // Positive only when the input rose since the last sample, e.g. 0 to 1 gives
                    // 0.5; holding at 1 gives 0, so one trigger fires once.
                    Single diff = (inputVal - m_thresholding[i]) * 0.5f;
                    m_thresholding[i] = inputVal;

                    if(diff > 0)
                    {
                        Int32 nextState = GetNextState(m_transitions[i]);
                        // Several inputs firing together may set the same or different outputs.
                        patch.InstanceOutputs[calculationIndex, nextState] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last index whose cumulative value is at or below a random draw, or 0 when no
        /// index past 0 qualifies; with {0.1, 0.4, 0.7, 1.0} and a draw of 0.5, M=2 narrows R to 2,
        /// M=1 raises L to 1, and the result is 1.
        /// </summary>
        private Int32 GetNextState(Single[] aCdf)
        {
            Single rand = (Single)m_random.NextDouble();
            //binary search
            Int32 L = 0, R = aCdf.Length;

            while (R > L + 1)
            {
                Int32 M = (R + L) / 2;
                if (aCdf[M] <= rand)
                    L = M;
                else
                    R = M;
            }

            // When the loop ends R equals L + 1, so this evaluates to L.
            return (R + L) / 2;
        }

        public override void Terminate()
        {
        }
    }
}
