/*
 * Scales an audio input by a single gain factor. Initialize draws a gain in dB from the parameter
 * and converts it to a linear factor. Process multiplies each input sample by that factor. When
 * the optional amplitude control input supplies a value, Process uses an amplitude derived from it
 * instead.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    #region modules
    [Module(ModuleType.AudioProcessor)]
    public class Gain : Module
    {
        #region members
        /// <summary>
        /// After Initialize this holds a linear multiplier, not dB. Its default is unity.
        /// </summary>
        private float m_gain = 1.0f;
        #endregion

        #region constructors
        public Gain()
            : base()
        {
            m_name = "Gain";

            //size
            m_size = Module.DEFAULT_SIZE;
            //config
            m_bIsDurationModifier = false;
            //inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0f)));
            // When this control input supplies a value, it overrides the gain set from the
            // parameter.
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0, 0.5f)));
            //outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));
            //parameters
            m_parameters.Add("Gain", new NumberParameter("Gain", "Gain adjustment", "dB", 0.0f, -96.0f, 12.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            
            m_bitmap = Properties.Resources.GSMI_Gain;
            CreateParameterNameList();
        }
        #endregion

        #region methods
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
            // The draw is in dB, within -96 to +12, and is converted to linear before any sample
            // is processed.
            m_gain = (m_parameters["Gain"] as NumberParameter).GetRandomValue();
            //convert to linear
            m_gain = AudioUtils.DBToLinear(m_gain);

            m_isProcessing = false;
        }

        /*  INPUT PLUGS:
         *      index = 0 -> audio input
         *      index = 1 -> amplitude
         *  
         *  OUTPUT PLUGS:
         *      index = 0 -> audio output
         */
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            //take action only if parent is processing
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            //get input sample
            float x = 0.0f;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref x);                
            //get optional input for gain
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_gain))
            {
                // The control value becomes an amplitude over a span that ends at 0 dB, while the
                // parameter's range reaches +12 dB. The result is written into m_gain, replacing
                // the linear value set by Initialize.
                m_gain = AudioUtils.LogDBScaleIndexToAmplitude(m_gain, -96.0f, 0.0f);
            }
            //process
            float y = x * m_gain;
            //assign output sample
            patch.InstanceOutputs[calculationIndex, 0] = y;
        }

        /// <summary>
        /// There is nothing to release, because this module holds no DSP object.
        /// </summary>
        public override void Terminate()
        {
        }

        #endregion
    }
    #endregion
}
