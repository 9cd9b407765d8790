using System;
using System.Drawing;

using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Blip module
    /// </summary>
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class Blip : PolyphonicModule
    {
        //input values
        private float m_trigger;

        //dsp
        private float m_duration = 0.200f; //In seconds
        /// <summary>
        /// Minimum and maximum duration in seconds, refreshed from the Duration parameter in
        /// Initialize and used to map the duration control input.
        /// </summary>
        private float m_minDuration = 0.200f;
        private float m_maxDuration = 0.200f;
        private float m_amp = 0.75f;
        /// <summary>
        /// Range that a connected amplitude control input is mapped onto, read from the Amplitude
        /// parameter's bounds in Initialize.
        /// </summary>
        private float m_minAmp; //Amplitude of the note
        private float m_maxAmp = 1.0f;

        //vco
        private float m_pitch1 = 1.0f;
        private float m_pitch2 = 1.0f;
        /// <summary>
        /// Range for the pitch control input, taken from the bounds of "Pitch 1" only, so the input
        /// never drives "Pitch 2".
        /// </summary>
        private float m_minPitch = 1.0f;
        private float m_maxPitch = 1.0f;
        /// <summary>
        /// Decay, pitch decay and feedback are drawn once per Initialize and then shared by every
        /// voice started afterwards.
        /// </summary>
        private float m_ampDecay;
        private float m_pitchDecay;
        private float m_feedbackAmount;

        //audio state
        private uint m_time; //Time index of this module
        bool m_bTriggered;

        //construction
        public Blip()
        {
            //general module stuff
            m_name = "Blip";
            m_size = DEFAULT_SIZE;
            m_bIsDurationModifier = true;
            m_bitmap = Resources.GSMI_Blip;
            //plugs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));
            m_inputDefs.Add("duration", new ModulePlug("duration", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));
            //parameters
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 1.0f, 0.01f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Amplitude Decay", new NumberParameter("Amplitude Decay", "Amplitude Decay", "", 1.0f, 0.000f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Pitch 1", new NumberParameter("Pitch 1", "Pitch 1 of the blip", "Hz", 220.0f, 10.0f, 3000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
            m_parameters.Add("Pitch 2", new NumberParameter("Pitch 2", "Pitch 2 of the blip", "Hz", 3000.0f, 10.0f, 3000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
            m_parameters.Add("Pitch Decay", new NumberParameter("Pitch Decay", "Pitch Decay", "", 0.75f, 0.000f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Feedback", new NumberParameter("Feedback", "Feedback", "%", 0.0f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration of the blip", "s", 0.200f, 0.010f, 5.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));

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
            //initialize the blip
            m_minAmp = ((NumberParameter)m_parameters["Amplitude"]).m_minValue;
            m_maxAmp = ((NumberParameter)m_parameters["Amplitude"]).m_maxValue;

            m_minDuration = ((NumberParameter)m_parameters["Duration"]).m_minValue;
            m_maxDuration = ((NumberParameter)m_parameters["Duration"]).m_maxValue;

            m_minPitch = ((NumberParameter)m_parameters["Pitch 1"]).m_minValue;
            m_maxPitch = ((NumberParameter)m_parameters["Pitch 1"]).m_maxValue;

            // Unlike amplitude, duration and pitches, these three are not redrawn on each trigger.
            m_ampDecay = ((NumberParameter)m_parameters["Amplitude Decay"]).GetRandomValue();
            m_pitchDecay = ((NumberParameter)m_parameters["Pitch Decay"]).GetRandomValue();
            m_feedbackAmount = ((NumberParameter)m_parameters["Feedback"]).GetRandomValue();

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

            // When the trigger plug yields no value, the module fires exactly once on its own, and
            // only if the plug is unplugged rather than merely silent.
            if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Trig, ref inputInstances, ref m_trigger, out trigState) == false)
            { //this is an optional input
                //trigger once by itself when the trigger input is unplugged
                if (m_bTriggered == false && trigState == InputPlugState.NotConnected)
                {
                    m_trigger = 1.0f;
                    m_bTriggered = true; //don't retrigger
                    m_time = 0; //reset module time
                }
            }

            // The exact comparison with 1.0 means a trigger input must deliver exactly 1.0 to
            // start a note.
            if (m_trigger == 1.0f)
            { //new blip needed
                //get new values
                m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue(); //new value computed ONLY when the module is triggered
                m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
                m_pitch1 = ((NumberParameter)m_parameters["Pitch 1"]).GetRandomValue();
                m_pitch2 = ((NumberParameter)m_parameters["Pitch 2"]).GetRandomValue();

                // A connected control input replaces the random value just drawn; the raw input is
                // mapped into the parameter's own min to max range.
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Amp, ref inputInstances, ref m_amp) == true)
                {
                    m_amp = MapInputValue(m_amp, m_minAmp, m_maxAmp);
                }

                // Read/Update VCO 1 frequency to control
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Modifier1, ref inputInstances, ref m_pitch1) == true)
                {
                    m_pitch1 = MapInputValue(m_pitch1, m_minPitch, m_maxPitch);
                }

                // Read/Update VCO duration
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Duration, ref inputInstances, ref m_duration) == true)
                {
                    m_duration = MapInputValue(m_duration, m_minDuration, m_maxDuration);
                }

                //now retrigger the voice
                BlipVoice v = StartVoice<BlipVoice>();
                if(v != null)
                    v.UpdateParameters(m_amp, m_ampDecay, m_pitch1, m_pitch2, m_pitchDecay, m_feedbackAmount/100.0f, m_duration, m_time);
                // Clearing the trigger makes each trigger start a single voice rather than one
                // voice per sample while the input is held high.
                m_trigger = 0.0f; //not state dependent
                m_bTriggered = true; //don't retrigger
                m_isProcessing = true;
            }

            //do we have playing voices?
            uint numberOfVoices = NumberOfPlayingVoices;
            // With no voice playing, both outputs are zeroed and the module reports idle, so no
            // stop pulse is sent after the last voice ends.
            if (numberOfVoices == 0)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
                return;
            }

            //process all voices
            bool stop = false;
            // Mixes all playing voices for one sample; stop reports that a voice finished during
            // this sample.
            float value = Process(out stop);

            //write values!! no more processing 
            patch.InstanceOutputs[calculationIndex, 0] = value;

            //send stop trigger when done with this note
            if (stop)
            {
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
            StopAllVoices();
        }
    }

    /// <summary>
    /// A single blip note: two sine oscillators whose pitches slide down, with the second
    /// phase-modulating the first, under an exponential amplitude decay.
    /// </summary>
    public class BlipVoice : Voice
    {
        private float m_amp = 1.0f; //Amplitude of the note
        private float m_duration = 1.0f; //(in seconds)
        private uint m_index;

        //DSP
        private float m_pitch1 = 0.010f;
        private float m_pitch2 = 1100.0f;
        private float m_ampScaler = 1.0f;
        private float m_pitchScaler = 1.0f;
        private float m_feedbackAmount;
        private uint m_durationInSamples; //precomputed for speed
        private float m_feedback;
        private const float kFeedbackScaler = 100.0f;

        public void UpdateParameters(float amp, float ampDecay, float pitch1, float pitch2, float pitchDecay, float feedbackAmount, float duration, uint time)
        {
            m_duration = duration;
            m_amp = amp;
            m_pitch1 = pitch1;
            m_pitch2 = pitch2;
            m_feedbackAmount = feedbackAmount;
            Time = time;
            //done
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);
            // A decay of exactly 1 would give a factor of 0, silencing the note after one sample,
            // so it is clamped to 0.999.
            if (ampDecay == 1.0f)
            {
                ampDecay = 0.999f; //avoid a decay of 0
            }
            // Per-sample factor chosen so that after the whole duration the amplitude has fallen
            // to (1 - decay) times its start. Example: decay 0.75 over 8820 samples gives
            // 0.25^(1/8820), about 0.999843.
            m_ampScaler = (float)Math.Pow((1 - ampDecay), 1.0f / (float)m_durationInSamples);
            if (pitchDecay == 1.0f)
            {
                pitchDecay = 0.999f; //avoid a decay of 0
            }
            // Both pitches are scaled by this same per-sample factor, so their ratio stays fixed
            // as they glide.
            m_pitchScaler = (float)Math.Pow((1 - pitchDecay), 1.0f / (float)m_durationInSamples);
        }

        public override void Init()
        {
            m_index = 0;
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
            return m_index >= m_durationInSamples;
        }

        /// <summary>
        /// Process voice for one sample.
        /// </summary>
        /// <returns>current sample</returns>
        public override float Process()
        {
            if (m_index >= m_durationInSamples)
                //reached the end of the blip
                return 0.0f;

            //still in the blip
            float value = 0;

            //vco 1
            m_pitch2 *= m_pitchScaler; //Scale pitch each sample creating downward slide
            // The phase is index times the current pitch rather than an accumulated phase, so
            // changing the pitch also rescales all earlier phase and sharpens the glide.
            float osc2 = (float)Math.Sin(Globals.Settings.AngularFreqScaler * m_index * m_pitch2);

            // This assignment makes the feedback term below use osc2 rather than the previous
            // output sample.
            m_feedback = osc2;

            m_pitch1 *= m_pitchScaler; //Scale pitch each sample creating downward slide

            // With feedback 1.0 and the scaler of 100, the added phase can reach 100 radians.
            value = (float)Math.Sin(Globals.Settings.AngularFreqScaler * m_index * m_pitch1 + osc2 + m_feedbackAmount * m_feedback * kFeedbackScaler);

            //increment
            m_index++;

            //decay
            m_amp *= m_ampScaler;

            //scale wave by blips amp
            value *= m_amp;
            m_feedback = value;

            //done
            return value;
        }
    }
}
