/*
 * Divides one audio input into four frequency bands, each on its own output, using three crossover
 * frequencies from parameters. Initialize draws each crossover and builds a matching fourth-order
 * lowpass and highpass. Per call, Process filters the input once per band and writes band i to
 * output column i. Processing follows the parent on the input directly, with no tail.
 */
#region Using directives

using GameSynth.DSP;
using System;
using System.Collections.Generic;
using Point = System.Drawing.PointF;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    public class SpectrumSplitter : Module
    {
        /// <summary>
        /// Three filters of each kind, one per crossover; index i takes its cutoff from parameter
        /// "Crossover i+1".
        /// </summary>
        private List<DSP.ButterLowpass> m_lowpassFilters;
        private List<DSP.ButterHighpass> m_highpassFilters;

        private const int NUM_BAND = 4;
        /// <summary>
        /// Defaults put the four bands below 250 Hz, from 250 to 1000 Hz, from 1000 to 4000 Hz and
        /// above 4000 Hz.
        /// </summary>
        private static readonly float[] CrossOverFreq = new float[] { 250, 1000, 4000 };
        private const String OUT_PREFIX = "Band ";
        private const String CX_PREFIX = "Crossover ";


        public SpectrumSplitter()
        {
            m_name = "Spectrum Splitter";
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;
            m_size.Width += 80.0f;

            // setup inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new Point(0.5f, 0)));
           
            // setup outputs
            for (int i = 0; i < NUM_BAND; ++i)
            {
                int bandNum = i + 1;
                string outName = OUT_PREFIX + bandNum.ToString();
                // Output plugs "Band 1" to "Band 4" are spread evenly along the bottom at 0.2,
                // 0.4, 0.6 and 0.8 of the width.
                float pos = bandNum / (float)(NUM_BAND + 1);
                m_outputDefs.Add(outName, new ModulePlug(outName, ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new Point(pos, 1)));
            }

            // InitFilters rebuilds these same "Crossover " names to find the values, so both
            // places must use the same prefix and numbering.
            for (int i = 1; i < NUM_BAND; ++i)
            {
                // setup parameters
                String parameterName = CX_PREFIX + i.ToString();
                m_parameters.Add(parameterName, new NumberParameter(parameterName, "frequency in Hz", "Hz", CrossOverFreq[i-1], 0f, 20000f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1000Center, Parameter.Flags.None));
            }

            m_bitmap = global::GameSynth.Properties.Resources.GSMI_Eq5Bands;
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
                // The lowest band takes only the first lowpass, and the highest only the last
                // highpass. The middle bands chain their own lowpass with the highpass at the
                // previous crossover, which yields a passband only when the crossovers ascend.
                // Every filter belongs to one band and is ticked once per call.
                if (i < NUM_BAND - 1)
                {
                    outSample = m_lowpassFilters[i].Tick(outSample);
                }
                if (i > 0)
                {
                    outSample = m_highpassFilters[i - 1].Tick(outSample);
                }
                // Output column i lines up with the i-th output plug defined in the constructor.
                patch.InstanceOutputs[calculationIndex,i] = outSample;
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
                // Crossovers are drawn one by one with no ordering enforced between them.
                float fc = (m_parameters[cutoffName] as NumberParameter).GetRandomValue();
                m_lowpassFilters.Add(new DSP.ButterLowpass(order, fc, fs));
                m_highpassFilters.Add(new DSP.ButterHighpass(order, fc, fs));
            }
        }
    }
}
