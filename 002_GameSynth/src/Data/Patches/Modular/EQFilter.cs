/*
 * Implements one configurable EQ filter as a patch module: lowpass, highpass, bandpass or bell,
 * with a 12, 24 or 36 dB slope. Initialize draws the filter type, slope, frequency, Q and gain,
 * normalizes the frequency by the sample rate, and sets up the nested Impl, which cascades one
 * biquad per 12 dB of slope. Process starts from Impl's current settings and replaces any that a
 * control plug supplies, after mapping the plug value into range. It writes the settings back and
 * ticks one sample. The Bitmap property chooses an icon from the current Filter parameter.
 */
using System;
using System.Drawing;

using GameSynth.DSP;
using GameSynth.Properties;

using Microsoft.Win32;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class EQFilter : Module
    {
        /// <summary>
        /// The order must match FilterType and Impl's biquad type table, since indices are cast
        /// between them.
        /// </summary>
        static readonly string[] FilterNames = { "Lowpass", "Highpass", "Bandpass", "Bell" };
        /// <summary>
        /// The order must match SlopeType; index plus one is the number of cascaded biquads.
        /// </summary>
        static readonly string[] SlopeNames = { "12dB", "24dB", "36dB" };

        enum FilterType { Lowpass, Highpass, Bandpass, Bell }
        enum SlopeType { _12dB, _24dB, _36dB }

        class Impl
        {
            /// <summary>
            /// Indexed by FilterType, with Bell mapping to the biquad Peak type.
            /// </summary>
            static readonly Biquad.Type[] filterTypes = new[] { Biquad.Type.Lowpass, Biquad.Type.Highpass, Biquad.Type.Bandpass, Biquad.Type.Peak };

            public FilterType Filter;
            public SlopeType Slope;
            public float Q;
            public float Fc;
            public float Gain;

            int m_filterCount;
            /// <summary>
            /// Six biquads are allocated, though the slope options use at most three.
            /// </summary>
            Biquad[] m_filter = new Biquad[6];

            public Impl()
            {
                for (int i = 0; i < m_filter.Length; i++)
                {
                    m_filter[i] = new Biquad();
                }
            }

            public void Initialize()
            {
                // A 12dB slope gives 1 stage, 24dB gives 2 and 36dB gives 3. Each stage is reset
                // with the same type, frequency, Q and gain.
                m_filterCount = 1 + (int)Slope;

                for (int i = 0; i < m_filterCount; i++)
                {
                    m_filter[i].Reset(filterTypes[(int)Filter], Fc, Q, Gain);
                }
            }

            public float Tick(float input)
            {
                float output = input;

                for (int i = 0; i < m_filterCount; i++)
                {
                    // Coefficients are updated every sample from the current Fc, Q and Gain, so
                    // values set by Process apply at once.
                    m_filter[i].Update(Fc, Q, Gain);
                    output = m_filter[i].Process(output);
                }

                // For the pass filters, Gain acts as an output level after the cascade: 6 dB
                // multiplies by about 1.995. For Bell it is applied only through the peak biquads.
                if (Filter != FilterType.Bell)
                    output *= Converter.DBToLinear(Gain);

                return output;
            }
        }

        Impl m_filter;

        public override Bitmap Bitmap
        {
            get
            {
                // Fallback icon when the selected name matches none of the cases.
                Bitmap result = Properties.Resources.GSMI_ArithmeticAdd;
                EnumParameter filterParameter = ((EnumParameter)m_parameters["Filter"]);
                // Looks up the name of the selected value and maps it to an icon.
                switch (filterParameter.m_valueNames[(short)filterParameter.Value])
                {
                    case "Lowpass": result = Properties.Resources.GSMI_EQLowpass; break;
                    case "Highpass": result = Properties.Resources.GSMI_EQHighpass; break;
                    case "Bandpass": result = Properties.Resources.GSMI_EQBandpass; break;
                    case "Bell": result = Properties.Resources.GSMI_EQBell; break;
                }
                return result;
            }
        }

        public EQFilter()
        {
            m_name = "EQ Filter";

            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;
            m_size.Width += 20;

            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.2f, 0)));
            m_inputDefs.Add("frequency", new ModulePlug("frequency", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.4f, 0)));
            m_inputDefs.Add("Q", new ModulePlug("Q", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.6f, 0)));
            m_inputDefs.Add("Gain", new ModulePlug("Gain", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.8f, 0)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1.0f)));

            // Filter and Slope default to index 0, Lowpass and 12dB.
            m_parameters.Add("Filter", new EnumParameter("Filter", "filter", "", 0, FilterNames, Parameter.Flags.Random));
            m_parameters.Add("Slope", new EnumParameter("Slope", "slope", "", 0, SlopeNames, Parameter.Flags.Random));
            m_parameters.Add("Frequency", new NumberParameter("Frequency", "frequency", "Hz", 1000, 20, 20000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));
            // The Q parameter spans 0.1 to 10; Gain spans -24 to 24 dB on a linear scale.
            m_parameters.Add("Q", new NumberParameter("Q", "q", "", 1, 0.1f, 10, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Gain", new NumberParameter("Gain", "gain", "dB", 0, -24, 24, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_EQFilter;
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
            m_filter = new Impl();
            m_filter.Filter = (FilterType)((EnumParameter)m_parameters["Filter"]).GetRandomValueIndex();
            m_filter.Slope = (SlopeType)((EnumParameter)m_parameters["Slope"]).GetRandomValueIndex();
            // Fc is stored as a fraction of the sample rate: 1000 Hz at 48000 Hz gives about
            // 0.0208.
            m_filter.Fc = (float)((NumberParameter)m_parameters["Frequency"]).GetRandomValue() / Globals.Settings.SampleRate;
            m_filter.Q = ((NumberParameter)m_parameters["Q"]).GetRandomValue();
            m_filter.Gain = ((NumberParameter)m_parameters["Gain"]).GetRandomValue();

            m_filter.Initialize();

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // The defaults are the current settings, so a plug that yields no value keeps the last
            // value, including one an earlier plug value set.
            float frequency = m_filter.Fc;
            float q = m_filter.Q;
            float gain = m_filter.Gain;
            float input = 0.0f;

            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref frequency))
            {
                // The plug value is mapped on the wide frequency scale over 20..20000 Hz, then
                // normalized by the sample rate like the parameter.
                frequency = AudioUtils.InnerValueToDisplayValue(frequency, NumberParameter.Scale.FrequencyWide, 20.0f, 20000.0f) / Globals.Settings.SampleRate;
            }
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref q))
            {
                // The Q plug range is 0.1 to 100, wider than the Q parameter's range.
                q = AudioUtils.InnerValueToDisplayValue(q, NumberParameter.Scale.Linear, 0.1f, 100.0f);
            }
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref gain))
            {
                gain = AudioUtils.InnerValueToDisplayValue(gain, NumberParameter.Scale.Linear, -24, 24);
            }

            // Written back before Tick, which reads these fields.
            m_filter.Fc = frequency;
            m_filter.Q = q;
            m_filter.Gain = gain;

            float output = m_filter.Tick(input);

            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        /// <summary>
        /// Nothing is released; Initialize builds a new Impl.
        /// </summary>
        public override void Terminate()
        {

        }
    }
}
