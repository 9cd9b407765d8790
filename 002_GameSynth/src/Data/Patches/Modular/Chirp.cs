using System;
using System.Drawing;

using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Chirp module
    /// </summary>
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class Chirp : PolyphonicModule
    {
        //input values
        private float m_trigger;

        //dsp
        private float m_duration = 0.200f; //In seconds
        private float m_minDuration = 0.200f;
        private float m_maxDuration = 0.200f;
        private float m_amp = 0.75f;
        private float m_minAmp; //Amplitude of the note
        /// <summary>
        /// Range for the amplitude control input, read from the Amplitude parameter's bounds in
        /// Initialize.
        /// </summary>
        private float m_maxAmp;

        //Adsr part
        private float m_tone = 1.0f;
        private float m_minTone = 1.0f;
        private float m_maxTone = 1.0f;

        //audio state
        private uint m_time; //Time index of this module
        bool m_bTriggered;

        //construction
        public Chirp()
        {
            //general module stuff
            m_name = "Chirp";
            m_size = DEFAULT_SIZE;
            m_bIsDurationModifier = true;
            m_bitmap = Resources.GSMI_Chirp;
            //plugs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("tone", new ModulePlug("tone", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));
            m_inputDefs.Add("duration", new ModulePlug("duration", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));
            //parameters
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 1.0f, 0.01f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            // Tone ranges from 0.5 to 5.0; the control input maps onto these same bounds.
            m_parameters.Add("Tone", new NumberParameter("Tone", "Tone", "", 0.5f, 0.5f, 5.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration of the chirp", "s", 0.200f, 0.010f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));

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
            //initialize the chirp
            m_minAmp = ((NumberParameter)m_parameters["Amplitude"]).m_minValue;
            m_maxAmp = ((NumberParameter)m_parameters["Amplitude"]).m_maxValue;

            m_minDuration = ((NumberParameter)m_parameters["Duration"]).m_minValue;
            m_maxDuration = ((NumberParameter)m_parameters["Duration"]).m_maxValue;

            m_minTone = ((NumberParameter)m_parameters["Tone"]).m_minValue;
            m_maxTone = ((NumberParameter)m_parameters["Tone"]).m_maxValue;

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
            // start a chirp.
            if (m_trigger == 1.0f)
            { //new chirp needed
                //get new values
                m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue(); //new value computed ONLY when the module is triggered
                m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
                m_tone = ((NumberParameter)m_parameters["Tone"]).GetRandomValue();


                // A connected input overrides the random draw, mapped into the parameter's min to
                // max range.
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Amp, ref inputInstances, ref m_amp) == true)
                {
                    m_amp = MapInputValue(m_amp, m_minAmp, m_maxAmp);
                }

                // Read/Update VCO tone to control
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Modifier1, ref inputInstances, ref m_tone) == true)
                {
                    m_tone = MapInputValue(m_tone, m_minTone, m_maxTone);
                }

                // Read/Update VCO duration
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Duration, ref inputInstances, ref m_duration) == true)
                {
                    m_duration = MapInputValue(m_duration, m_minDuration, m_maxDuration);
                }

                //now retrigger the voice
                ChirpVoice v = StartVoice<ChirpVoice>();

                if (v != null)
                    v.UpdateParameters(m_amp, m_duration, m_tone, m_time);
                // Clearing the trigger means one trigger starts one voice.
                m_trigger = 0.0f; //not state dependent
                m_bTriggered = true; //don't retrigger
                m_isProcessing = true;
            }

            //do we have playing voices?
            uint numberOfVoices = NumberOfPlayingVoices;
            // The stop output stays 0 once no voice is left, so the stop pulse comes only from the
            // mix on the sample a voice finishes.
            if (numberOfVoices == 0)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
                return;
            }

            //process all voices
            bool stop = false;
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
}
