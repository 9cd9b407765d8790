/*
 * Splits one audio input into four frequency bands on four outputs, separated by three crossover
 * frequencies taken from parameters. Initialize draws each crossover and builds a fourth-order
 * lowpass and highpass at it. Each Process call runs the input through those filters for every
 * band and writes band i to output column i. The module counts as processing only while its parent
 * on the input does, so it adds no tail.
 */
#region Using directives

using GameSynth.DSP;
using System;
using System.Collections.Generic;
using Point = System.Drawing.PointF;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class SpectralSplitter : Module
    {
        /// <summary>
        /// One filter of each kind per crossover, NUM_BAND - 1 = 3 of each; filter i uses the
        /// frequency from parameter "Crossover i+1".
        /// </summary>
        private List<DSP.ButterLowpass> m_lowpassFilters;
        private List<DSP.ButterHighpass> m_highpassFilters;

        private const int NUM_BAND = 4;
        /// <summary>
        /// Default crossovers giving bands below 250 Hz, 250 to 1000 Hz, 1000 to 4000 Hz and above
        /// 4000 Hz.
        /// </summary>
        private static readonly float[] CrossOverFreq = new float[] { 250, 1000, 4000 };
        private static readonly System.Drawing.Bitmap ICON = global::GameSynth.Properties.Resources.GSMI_SpectralSplitter;
        private const String OUT_PREFIX = "band";
        private const String CX_PREFIX = "Crossover ";

        public SpectralSplitter()
        {
            m_name = "Spectral Splitter";
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;
            m_size.Width += 70.0f;
            m_bitmap = ICON;

            // setup inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new Point(0.5f, 0)));
   
            // setup outputs
            for (int i = 0; i < NUM_BAND; ++i)
            {
                int bandNum = i + 1;
                string outName = OUT_PREFIX + bandNum.ToString();
                // Plugs are spaced evenly along the bottom edge, so bands 1 to 4 sit at 0.2, 0.4,
                // 0.6 and 0.8 of the width.
                float pos = bandNum / (float)(NUM_BAND + 1);
                m_outputDefs.Add(outName, new ModulePlug(outName, ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new Point(pos, 1)));
            }

            // Parameters are named "Crossover 1" to "Crossover 3". InitFilters looks them up by
            // the same names, so the prefix and numbering must stay in step.
            for (int i = 1; i < NUM_BAND; ++i)
            {
                // setup parameters
                String parameterName = CX_PREFIX + i.ToString();
                m_parameters.Add(parameterName, new NumberParameter(parameterName, "frequency in Hz", "Hz", CrossOverFreq[i - 1], 0f, 20000f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1000Center, Parameter.Flags.None));
            }
            CreateParameterNameList();
        }
        
        // ------------------------------------------------------------------------------

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        // ------------------------------------------------------------------------------

        public override bool IsInfinite()
        {
            return false;
        }

        // ------------------------------------------------------------------------------

        public override void Initialize()
        {
            // create crossover filters
            InitFilters(NUM_BAND, 4, Globals.Settings.SampleRate);
            m_isProcessing = false;
        }

        // ------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float inputSample = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref inputSample);

            for (int i = 0; i < NUM_BAND; ++i)
            {
                float outSample = inputSample;
                // Band 0 is the lowpass at crossover 1 alone, and band 3 the highpass at crossover
                // 3 alone. Bands 1 and 2 are a lowpass at their own crossover followed by a
                // highpass at the one below, which passes a range only when the crossovers ascend.
                // Each filter serves one band, so each is ticked once per call.
                if (i < NUM_BAND - 1)
                {
                    outSample = m_lowpassFilters[i].Tick(outSample);
                }
                if (i > 0)
                {
                    outSample = m_highpassFilters[i - 1].Tick(outSample);
                }
                // Column i matches the i-th output plug added in the constructor.
                patch.InstanceOutputs[calculationIndex, i] = outSample;
            }
        }

        // ------------------------------------------------------------------------------

        public override void Terminate()
        {
            
        }
  
        // ------------------------------------------------------------------------------

        private void InitFilters(int numbands, uint order, float fs)
        {
            // setup the filters
            // needs numbands-1 filters
            m_lowpassFilters = new List<DSP.ButterLowpass>(numbands - 1);
            m_highpassFilters = new List<DSP.ButterHighpass>(numbands - 1);
            for (int i = 1; i < numbands; ++i)
            {
                string cutoffName = CX_PREFIX + i.ToString();
                // Each crossover is drawn independently, so nothing keeps them in ascending order.
                float fc = (m_parameters[cutoffName] as NumberParameter).GetRandomValue();
                m_lowpassFilters.Add(new DSP.ButterLowpass(order, fc, fs));
                m_highpassFilters.Add(new DSP.ButterHighpass(order, fc, fs));
            }
        }
    }
}
