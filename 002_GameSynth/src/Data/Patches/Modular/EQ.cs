/*
 * Runs audio through a three-band equalizer as a patch module with no tail. Initialize builds a
 * fresh DSP EQ, sets its two crossover frequencies and then the three band gains. Each value is
 * drawn at random, and the gains are converted from dB to linear. Process marks the module as
 * processing exactly while its audio parent is, ticks one input sample through the EQ and writes
 * the result to output 0.
 */
using System;
using System.Drawing;

using GameSynth.DSP;
using GameSynth.Properties;

using Microsoft.Win32;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class EQ : Module
    {
        EQ3Bands m_eq;

        public EQ()
        {
            m_name = "EQ (3 bands)";
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;
            m_size.Width += 40;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1.0f)));

            // Band gains range from -96 to 12 dB, default 0 dB, which is a linear factor of 1.
            m_parameters.Add("LowGain", new NumberParameter("LowGain", "Gain in the low band", "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("MidGain", new NumberParameter("MidGain", "Gain in mid band", "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("HighGain", new NumberParameter("HighGain", "Gain in high band", "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            // The two crossover ranges meet at 1000 Hz: low-mid spans 50..1000 Hz and mid-high
            // spans 1000..16000 Hz. Draws that stay within their ranges therefore keep low-mid at
            // or below mid-high.
            m_parameters.Add("Low-mid-crossover", new NumberParameter("Low-mid-crossover", "Crossover frequency between the low and mid bands", "Hz", 880, 50, 1000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
            m_parameters.Add("Mid-high-crossover", new NumberParameter("Mid-high-crossover", "Crossover frequency between the mid and high bands", "Hz", 5000, 1000, 16000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_Eq;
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
            m_eq = new EQ3Bands();
            float lowMidCrossover = ((NumberParameter)m_parameters["Low-mid-crossover"]).GetRandomValue();
            float midHighCrossover = ((NumberParameter)m_parameters["Mid-high-crossover"]).GetRandomValue();
            // Crossovers are set with Init before the gains are set with SetGains.
            m_eq.Init(lowMidCrossover, midHighCrossover);

            float lowGain = AudioUtils.DBToLinear(((NumberParameter)m_parameters["LowGain"]).GetRandomValue());
            float midGain = AudioUtils.DBToLinear(((NumberParameter)m_parameters["MidGain"]).GetRandomValue());
            float highGain = AudioUtils.DBToLinear(((NumberParameter)m_parameters["HighGain"]).GetRandomValue());
            m_eq.SetGains(lowGain, midGain, highGain);
           
            // Stays false until a Process call finds the parent processing.
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // With no tail, the processing state simply follows the audio parent.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float input = 0.0f;
            // Input starts at 0 in case the plug gives no value.
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            float output = m_eq.Tick(input);
            
            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        public override void Terminate()
        {
            // m_eq becomes null, so Process needs a new Initialize after this.
            m_eq = null;
        }
    }
}
