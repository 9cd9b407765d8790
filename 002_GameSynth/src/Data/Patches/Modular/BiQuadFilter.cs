/*
 * Wraps a DSP multimode biquad as a patch module with one audio input, cutoff and resonance
 * control inputs, and one audio output. Initialize picks a random filter type, cutoff and
 * resonance, records each parameter's min and max, and builds a new filter. Process runs per
 * sample: it remaps connected control values into those stored ranges, pushes cutoff and Q to the
 * filter, and writes the filtered sample. Terminate drops the filter, so Initialize must run again
 * before the next Process.
 */
using System;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class BiquadFilter : Module
    {
        // filter
        GameSynth.DSP.MultiModeFilter m_filter;

        // parameters
        float m_cutoff = 1.0f;
        /// <summary>
        /// The bounds hold 1.0 until Initialize copies the parameter ranges into them.
        /// MapInputValue receives them in Process.
        /// </summary>
        float m_minCutoff = 1.0f;
        float m_maxCutoff = 1.0f;

        float m_resonance = 1.0f;
        float m_minResonance = 1.0f;
        float m_maxResonance = 1.0f;

        public BiquadFilter() 
            : base()
        {
            m_name = "Biquad Filter";
            m_bIsDurationModifier = false;
            m_size = DEFAULT_SIZE;
            m_size.Width += 40.0f;

            // inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.25f, 0.0f)));
            m_inputDefs.Add("cutoff", new ModulePlug("cutoff", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0.0f)));
            m_inputDefs.Add("resonance", new ModulePlug("resonance", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.75f, 0.0f)));

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1.0f)));

            // parameters
            m_parameters.Add("Type", new EnumParameter("Type", "Filter type", "", 0, new string[] { "Lowpass", "Highpass", "Bandpass" }, Parameter.NoControl));
            m_parameters.Add("Cutoff", new NumberParameter("Cutoff", "Cutoff frequency of the filter", "Hz", 1000.0f, 10, 20000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));
            m_parameters.Add("Resonance", new NumberParameter("Resonance", "Resonance of the filter", "", 1.0f, 0.1f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));

            CreateParameterNameList();
        }

        /// <summary>
        /// Chooses the icon from the name of the Type parameter's current value. The bandpass icon
        /// is the fallback when no case matches.
        /// </summary>
        public override System.Drawing.Bitmap Bitmap
        {
            get
            {
                System.Drawing.Bitmap bitmap = Properties.Resources.GSMI_BiquadFilter_BandpassFilter;

                EnumParameter filterType = (EnumParameter)m_parameters["Type"];

                // Value is cast to short to index the name array, so it must be a valid index from
                // 0 to 2.
                switch (filterType.m_valueNames[(short)filterType.Value])
                {
                    case "Lowpass":
                        bitmap = Properties.Resources.GSMI_BiquadFilter_LowpassFilter;
                        break;

                    case "Highpass":
                        bitmap = Properties.Resources.GSMI_BiquadFilter_HighpassFilter;
                        break;

                    case "Bandpass":
                        bitmap = Properties.Resources.GSMI_BiquadFilter_BandpassFilter;
                        break;
                }

                return bitmap;
            }
        }

        public override bool IsProcessing() { return m_isProcessing; }
        public override bool IsInfinite() { return false; }

        /// <summary>
        /// The randomized values are written into the fields that Process later overwrites when
        /// controls are connected.
        /// </summary>
        public override void Initialize()
        {
            // get params
            m_cutoff = ((NumberParameter)m_parameters["Cutoff"]).GetRandomValue();
            m_resonance = ((NumberParameter)m_parameters["Resonance"]).GetRandomValue();

            m_minCutoff = ((NumberParameter)m_parameters["Cutoff"]).m_minValue;
            m_maxCutoff = ((NumberParameter)m_parameters["Cutoff"]).m_maxValue;

            m_minResonance = ((NumberParameter)m_parameters["Resonance"]).m_minValue;
            m_maxResonance = ((NumberParameter)m_parameters["Resonance"]).m_maxValue;

            // set filter type
            GameSynth.DSP.MultiModeFilter.Type[] filterTypes = new GameSynth.DSP.MultiModeFilter.Type[] {
                GameSynth.DSP.MultiModeFilter.Type.Lowpass12dB,
                GameSynth.DSP.MultiModeFilter.Type.Highpass12dB,
                GameSynth.DSP.MultiModeFilter.Type.Bandpass12dB};

            // The random index selects from filterTypes, whose order must match the Type names
            // Lowpass, Highpass and Bandpass. All three entries are 12 dB variants.
            uint filterTypeIndex = (uint)((EnumParameter)m_parameters["Type"]).GetRandomValueIndex();

            // A new filter is created on each Initialize. It is then given the cutoff as a
            // fraction of the sample rate, so 1000 Hz at 48000 Hz gives Fc ≈ 0.0208, and the
            // resonance as Q.
            m_filter = new GameSynth.DSP.MultiModeFilter(filterTypes[filterTypeIndex]);

            // update filter
            m_filter.Fc = m_cutoff / Globals.Settings.SampleRate;
            m_filter.Q = m_resonance;

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // IsProcessing follows whether the module feeding input 0 is still processing.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            float input = 0.0f;
            // Connected controls write into m_cutoff and m_resonance and are then mapped into the
            // ranges recorded in Initialize. The mapped value stays in the field, replacing the
            // randomized value for later samples.
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

            // handle cutoff
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_cutoff))
                m_cutoff = MapInputValue(m_cutoff, m_minCutoff, m_maxCutoff);

            // handle resonance
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_resonance))
                m_resonance = MapInputValue(m_resonance, m_minResonance, m_maxResonance);

            // update filter coefficients
            m_filter.Fc = m_cutoff / Globals.Settings.SampleRate;
            m_filter.Q = m_resonance;

            // Coefficients are refreshed before filtering, so a control change affects the same
            // sample.
            float filtered = m_filter.Process(input);

            patch.InstanceOutputs[calculationIndex, 0] = filtered;
        }
        public override void Terminate()
        {
            // Releases the filter. Process needs a new Initialize before it can run again.
            m_filter = null;
        }
    }    
}
