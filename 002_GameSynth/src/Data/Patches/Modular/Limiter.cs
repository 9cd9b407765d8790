/*
 * Passes audio through a DSP limiter. Initialize draws lookahead, release, ceiling, input gain and
 * output gain from the parameters and converts the three dB values to linear. It then passes all
 * five settings to the DSP object before calling that object's own Initialize. Process ticks one
 * sample per call. Terminate leaves the DSP object in place, so the same instance is reconfigured
 * on every run.
 */
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    #region modules
    [Module(ModuleType.AudioProcessor)]
    public class Limiter : Module
    {
        #region members
        /// <summary>
        /// A single instance lasts for the module's lifetime and is reconfigured on every
        /// Initialize.
        /// </summary>
        private GameSynth.DSP.Limiter m_limiter = new GameSynth.DSP.Limiter();

        private float m_lookahead;          //miliseconds
        private float m_release;             //miliseconds
        /// <summary>
        /// The ceiling parameter spans -20 to 0 dB and both gains span -96 to +12 dB. All three
        /// stay in dB here and are converted only when they are passed to the DSP object.
        /// </summary>
        private float m_ceiling;            //dB
        private float m_inputGain;          //dB                                                    0 dB  (default)
        private float m_outputGain;         //dB

        private int m_tailDurationInSamples;
        #endregion

        #region constructors
        public Limiter()
            : base()
        {
            m_name = "Limiter";

            //config
            m_bIsDurationModifier = false;
            //size
            m_size = Module.DEFAULT_SIZE;
            //inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0f)));
            //parameters
            m_parameters.Add("Lookahead", new NumberParameter("Lookahead", "lookahead", "ms", 5f, 0.01f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            // All five parameters use NoFlags, unlike the Random flag used by the Gain and Filter
            // modules.
            m_parameters.Add("Release", new NumberParameter("Release", "release", "ms", 250f, 2.0f, 2000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Ceiling", new NumberParameter("Ceiling", "ceiling", "dB", 0f, -20.0f, 0.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.NoFlags));
            m_parameters.Add("Input gain", new NumberParameter("Input gain", "input gain", "dB", 0f, -96.0f, 12.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.NoFlags));
            m_parameters.Add("Output gain", new NumberParameter("Output gain", "output gain", "dB", 0f, -96.0f, 12.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.NoFlags));
            
            //outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));
            
            m_bitmap = Properties.Resources.GSMI_Limiter;
            CreateParameterNameList();
        }
        #endregion

        #region methods
        public override void Initialize()
        {
            m_lookahead = (m_parameters["Lookahead"] as NumberParameter).GetRandomValue();
            m_release = (m_parameters["Release"] as NumberParameter).GetRandomValue();
            m_ceiling = (m_parameters["Ceiling"] as NumberParameter).GetRandomValue();
            m_inputGain = (m_parameters["Input gain"] as NumberParameter).GetRandomValue();
            m_outputGain = (m_parameters["Output gain"] as NumberParameter).GetRandomValue();
            
            m_tailDurationInSamples = (int)(Globals.Settings.SampleRate * m_lookahead + 0.5f);                
            // Lookahead and release go to the DSP object exactly as drawn. Only the ceiling and
            // the two gains are converted from dB.
            m_limiter.SetLookAHead(m_lookahead);
            m_limiter.SetRelease(m_release);
            // With the usual dB conversion, a ceiling of -6 dB becomes a linear factor of about
            // 0.5.
            m_limiter.SetCeiling(AudioUtils.DBToLinear(m_ceiling));
            m_limiter.SetInputGain(AudioUtils.DBToLinear(m_inputGain));
            m_limiter.SetOutputGain(AudioUtils.DBToLinear(m_outputGain));
            m_limiter.Initialize();

            m_isProcessing = false;
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        /*  INPUT PLUGS:
         *      index = 0 -> audio input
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
            //process
            float y = m_limiter.Tick(x);
            //assign output sample
            patch.InstanceOutputs[calculationIndex, 0] = y;
        }
        
        /// <summary>
        /// This is empty because the DSP limiter is kept and reconfigured by the next Initialize.
        /// </summary>
        public override void Terminate()
        {
        }

        #endregion
    }
    #endregion
}
