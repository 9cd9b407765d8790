/*
 * Generates bubble sounds as a polyphonic audio module: each trigger draws fresh amplitude,
 * damping, radius and rise values, lets any connected control plugs replace them, and starts a
 * BubbleVoice that wraps a GameSynth.DSP.Bubble synthesiser. Initialize must run before Process,
 * because it caches the parameter ranges Process uses to map control inputs and it resets the
 * trigger state. Each Process call writes one mixed voice value to output slot 0 and a stop
 * trigger to slot 1 of the patch's instance outputs. With the trigger plug unconnected, the module
 * fires a single bubble on its first call.
 */
using System;
using System.Drawing;
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Bubble module
    /// </summary>
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class Bubble : PolyphonicModule
    {
        //input values
        private float m_trigger;

        //dsp
        private float m_damping = 1.0f;
        /// <summary>
        /// Lower and upper bounds of the Damping parameter, copied by Initialize and used only to
        /// map the damping control input into that range.
        /// </summary>
        private float m_minDamping;
        private float m_maxDamping;
        private float m_amp = 0.75f;
        /// <summary>
        /// Bounds of the Amplitude parameter, copied by Initialize for mapping the amplitude input.
        /// </summary>
        private float m_minAmp; //Amplitude of the note
        private float m_maxAmp;

        //Adsr part
        private float m_rise = 1.0f;
        /// <summary>
        /// Bounds of the Rise parameter, set by Initialize for mapping the rise input.
        /// </summary>
        private float m_minRise;
        private float m_maxRise;
        //vco
        private float m_radius = 0.01f;
        /// <summary>
        /// Bounds of the Radius parameter in millimetres as declared (0.15 to 50); unlike these
        /// bounds, the mapped radius is divided by 1000 before use.
        /// </summary>
        private float m_minRadius;
        private float m_maxRadius;

        //audio state
        private uint m_time; //Time index of this module
        /// <summary>
        /// Set once a bubble has been started or scheduled, so the unplugged-trigger path cannot
        /// fire again until Initialize clears it.
        /// </summary>
        bool m_bTriggered;

        //construction
        public Bubble()
        {
            //general module stuff
            m_name = "Bubble";
            m_size = DEFAULT_SIZE;
            m_bIsDurationModifier = true;
            m_bitmap = Resources.GSMI_Bubble;
            //plugs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.1f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.3f, 0.0f)));
            m_inputDefs.Add("radius", new ModulePlug("radius", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
            m_inputDefs.Add("rise", new ModulePlug("rise", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.7f, 0.0f)));
            m_inputDefs.Add("damping", new ModulePlug("damping", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.9f, 0.0f)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));
            //parameters
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 1.0f, 0.01f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Damping", new NumberParameter("Damping", "Damping", "", 1.0f, 0.01f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
            // Radius is entered in millimetres with default 15 and range 0.15 to 50; Process
            // divides it by 1000 before handing it to the voice.
            m_parameters.Add("Radius", new NumberParameter("Radius", "Radius", "mm", 15.0f, 0.15f, 50.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp10Center, Parameter.Flags.Random));
            m_parameters.Add("Rise", new NumberParameter("Rise", "Rise", "", 0.8f, 0.01f, 30.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));

            CreateParameterNameList();
            //done
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        /// <summary>
        /// Whether this module is infinite
        /// </summary>
        public override bool IsInfinite()
        {
            return false;
        }

        /// <summary>
        /// Initalize the module: called once before processing audio
        /// </summary>
        public override void Initialize()
        {
            //initialize the bubble
            m_minAmp = ((NumberParameter)m_parameters["Amplitude"]).m_minValue;
            // Only parameter ranges are cached here; the parameter values themselves are drawn
            // afresh on every trigger in Process.
            m_maxAmp = ((NumberParameter)m_parameters["Amplitude"]).m_maxValue;

            m_minDamping = ((NumberParameter)m_parameters["Damping"]).m_minValue;
            m_maxDamping = ((NumberParameter)m_parameters["Damping"]).m_maxValue;

            m_minRise = ((NumberParameter)m_parameters["Rise"]).m_minValue;
            m_maxRise = ((NumberParameter)m_parameters["Rise"]).m_maxValue;

            m_minRadius = ((NumberParameter)m_parameters["Radius"]).m_minValue;
            m_maxRadius = ((NumberParameter)m_parameters["Radius"]).m_maxValue;

            m_time = 0; //start module time at 0
            m_bTriggered = false; //don't retrigger
            m_isProcessing = false; //there was no note triggered yet, no processing has happened yet
        }

        /// <summary>
        /// Process a block of audio
        /// </summary>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState trigState;

            // A false return whose trigState is NotConnected means no trigger source exists, so
            // the module fires itself exactly once.
            if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Trig, ref inputInstances, ref m_trigger, out trigState) == false)
            { //this is an optional input
                //trigger once by itself when the trigger input is unplugged
                if (m_bTriggered == false && trigState == InputPlugState.NotConnected)
                {
                    m_trigger = 1.0f;
                    m_bTriggered = true; //don't retrigger
                    // Restarts module time so the self-started bubble's voice gets Time 0.
                    m_time = 0; //reset module time
                }
            }

            // Triggering is an exact comparison with 1.0, so any other trigger level starts
            // nothing.
            if (m_trigger == 1.0f)
            { //new bubble needed
                //get new values
                m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue(); //new value computed ONLY when the module is triggered
                m_damping = ((NumberParameter)m_parameters["Damping"]).GetRandomValue();
                // The radius is drawn in millimetres and divided by 1000, so the default 15
                // becomes 0.015 before reaching the voice.
                m_radius = (float)((NumberParameter)m_parameters["Radius"]).GetRandomValue() / 1000;
                m_rise = ((NumberParameter)m_parameters["Rise"]).GetRandomValue();

                // Each control plug that supplies a value replaces the random draw with that value
                // mapped into the parameter's range; otherwise the random value stays.
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Amp, ref inputInstances, ref m_amp) == true)
                {
                    m_amp = MapInputValue(m_amp, m_minAmp, m_maxAmp);
                }

                // Read/Update VC radius to control
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Modifier1, ref inputInstances, ref m_radius) == true)
                {
                    // The mapped value is still in millimetres, so it gets the same division: a
                    // mapped 50 gives 0.05.
                    m_radius = MapInputValue(m_radius, m_minRadius, m_maxRadius) / 1000;
                }

                // Read/Update VCO rise
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Modifier2, ref inputInstances, ref m_rise) == true)
                {
                    m_rise = MapInputValue(m_rise, m_minRise, m_maxRise);
                }

                // Read/Update VCO damping
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Modifier3, ref inputInstances, ref m_damping) == true)
                {
                    m_damping = MapInputValue(m_damping, m_minDamping, m_maxDamping);
                }

                //now retrigger the voice
                BubbleVoice v = StartVoice<BubbleVoice>();

                // StartVoice may return null; then no bubble plays, but the trigger is still
                // consumed below.
                if (v != null)
                    v.UpdateParameters(m_amp, m_damping, m_radius, m_rise, m_time);
                m_trigger = 0.0f; //not state dependent
                m_bTriggered = true; //don't retrigger
                m_isProcessing = true;
            }
            else if (m_bTriggered == false)
            {
                //Instant closed/standard
                m_trigger = 1.0f;
                // With a connected trigger that has not fired yet, m_trigger is set to 1 so the
                // next call starts a bubble unless the next plug read replaces it; no voice starts
                // in this call.
                m_bTriggered = true;
                // The no-voice branch below clears this flag again in the same call when nothing
                // is playing yet.
                m_isProcessing = true;
            }

            //do we have playing voices?
            uint numberOfVoices = NumberOfPlayingVoices;
            // With no voice playing, both outputs are silenced and the module reports that it is
            // idle; m_time does not advance on this path.
            if (numberOfVoices == 0)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
                return;
            }

            //process all voices
            bool stop = false;
            // The inherited Process(out stop) mixes the playing voices into one value, and its
            // stop flag is forwarded as the stopped trigger.
            float value = Process(out stop);

            //write values!! no more processing 
            patch.InstanceOutputs[calculationIndex, 0] = value;

            //send stop trigger when done with this note
            if (stop)
            {
                // The stopped output is 1.0 only on a call where stop was set and 0.0 otherwise,
                // so it forms a single-call pulse.
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
            }

            //increment time
            ++m_time;
        }

        /// <summary>
        /// terminate
        /// </summary>
        public override void Terminate()
        {
            // Stops every voice so no bubble carries into the next run.
            StopAllVoices();
        }
    }

    /// <summary>
    /// Voice that owns one DSP Bubble synthesiser and leaves all per-sample work and the end of the
    /// sound to it.
    /// </summary>
    public class BubbleVoice : Voice
    {
        private GameSynth.DSP.Bubble m_bubble;
        private float m_damping = 1.0f;
        private float m_amp = 1.0f;
        private float m_rise = 1.0f;
        private float m_radius = 0.010f;

        /// <summary>
        /// Stores the drawn values, stamps the voice with the module time and builds a new DSP
        /// Bubble from them, replacing any earlier one.
        /// </summary>
        public void UpdateParameters(float amp, float damping, float radius, float rise, uint time)
        {
            m_damping = damping;
            m_amp = amp;
            m_rise = rise;
            m_radius = radius;
            Time = time;
            //done
            m_bubble = new GameSynth.DSP.Bubble(m_amp, m_damping, m_radius, m_rise);
        }

        public override void Init()
        {
            // Rebuilds the synthesiser from the last stored values, which are the field defaults
            // if UpdateParameters has not run.
            m_bubble = new GameSynth.DSP.Bubble(m_amp, m_damping, m_radius, m_rise);
        }

        public override void Terminate()
        { 
        }

        /// <summary>
        /// Returns true if voice is done.
        /// </summary>
        /// <returns>true if voice is done</returns>
        public override bool IsDone()
        {
            // The DSP Bubble decides when the voice ends, so the voice has no length of its own.
            return m_bubble.Done;
        }

        /// <summary>
        /// Process voice for one sample.
        /// </summary>
        /// <returns>current sample</returns>
        public override float Process()
        {
            // Each call advances the synthesiser by one sample.
            return m_bubble.Tick();
        }
    }
}
