/*
 * Generates white noise through a lowpass and then a highpass biquad, scaled by an amplitude, for
 * a randomly drawn duration or without end. Initialize draws the amplitude, both cutoffs and the
 * duration and rebuilds the generator and filters. Process runs once per sample. It starts on a
 * trigger of exactly 1, which redraws everything, or at once when the trigger plug is unconnected,
 * and lets connected control plugs override the amplitude and cutoffs. With a nonzero duration,
 * the stopped output carries a 1 on the final sample and later calls output silence.
 */
using System;
using System.Drawing;

using Sanford.Multimedia.Midi;

using GameSynth;
using GameSynth.DSP;

using NoteOnOff = System.Tuple<bool, Sanford.Multimedia.Midi.ChannelMessage>;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Noise : Module
    {
        GameSynth.DSP.Noise m_noise;
        Biquad m_lowpass;
        Biquad m_highpass;

        const int kAmp = 1;
        const int kLow = 2;
        const short kHigh = 3;

        const NumberParameter.Scale FREQ_SCALE = NumberParameter.Scale.FrequencyWide;

        const float MIN_FREQ = 0f;
        const float MAX_FREQ = 20000f;

        float m_amp = 1.0f;
        /// <summary>
        /// Cutoffs are kept as fractions of the sample rate, not Hz.
        /// </summary>
        float m_lowCutoff =  0.0f;
        float m_highCutoff = 1.0f;
        bool  m_bTriggered = false;
        float m_trigger = 0.0f;
        uint  m_index = 0;

        float   m_duration = 0.0f;
        /// <summary>
        /// A value of 0 means no end: IsInfinite reports it, and Process never raises the stopped
        /// flag.
        /// </summary>
        uint    m_durationInSamples = 0;

        bool    m_bFinished = true;

        public Noise()
        {
            m_name = "Noise";
            m_bIsDurationModifier = true;

            m_size = DEFAULT_SIZE;

            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("lowpass", new ModulePlug("lowpass", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));
            m_inputDefs.Add("highpass", new ModulePlug("highpass", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f)));
            
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Noise amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            // The defaults put the lowpass at the top of the range and the highpass at the bottom,
            // the widest pass band these parameters allow.
            m_parameters.Add("Lowpass", new NumberParameter("Lowpass", "Lowpass filtering amount", "Hz", MAX_FREQ, 0, MAX_FREQ, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));
            m_parameters.Add("Highpass", new NumberParameter("Highpass", "Highpass filtering amount", "Hz", 0, 0, MAX_FREQ, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0f, 0.0f, 60f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));
            
            m_bitmap = Properties.Resources.GSMI_Noise;

            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }
        public override bool IsInfinite()
        {
            return m_durationInSamples == 0;
        }

        public override void Initialize()
        {
            m_noise = new GameSynth.DSP.Noise();

            m_lowpass = new Biquad();
            m_lowpass.BiquadType = Biquad.Type.Lowpass;
            
            m_highpass = new Biquad();
            m_highpass.BiquadType = Biquad.Type.Highpass;

            m_amp = (m_parameters["Amplitude"] as NumberParameter).GetRandomValue();
            // Hz to a fraction of the sample rate, e.g. 20000 / 44100 ≈ 0.4535.
            m_lowCutoff = ( (float)(m_parameters["Lowpass"] as NumberParameter).GetRandomValue() ) / Globals.Settings.SampleRate;
            m_highCutoff = ((float)(m_parameters["Highpass"] as NumberParameter).GetRandomValue() ) / Globals.Settings.SampleRate;
            m_duration = (m_parameters["Duration"] as NumberParameter).GetRandomValue();

            m_index = 0;
            // Seconds to samples, truncated: 2.5 s at 48000 Hz gives 120000. A drawn duration of 0
            // makes the module infinite.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState status;
            // Plug indices here are literals that follow the constructor's add order: 0 trigger, 1
            // amplitude, 2 lowpass, 3 highpass.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out status))
            {
                // A trigger of exactly 1 restarts the run and redraws all parameters; unlike
                // Motor, there is no length check, because a zero length means endless.
                if (m_trigger == 1.0f )
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            }
            else if (status == InputPlugState.NotConnected && !m_bTriggered )
            {
                // With no trigger cable, the run starts once and keeps the values from the last
                // Initialize.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

            if(!m_bTriggered || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

                m_isProcessing = false;
                return;
            }

            // The amplitude control is used raw, with no mapping.
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp);
            if( GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_lowCutoff) )
            {
                // The control value is made positive, converted from an inner value to Hz on the
                // wide frequency scale over 0–20000 Hz, then normalized by the sample rate like
                // the parameter path.
                m_lowCutoff = AudioUtils.InnerValueToDisplayValue(Math.Abs(m_lowCutoff), FREQ_SCALE, MIN_FREQ, MAX_FREQ) / Globals.Settings.SampleRate;
            }
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_highCutoff))
            {
                m_highCutoff = AudioUtils.InnerValueToDisplayValue(Math.Abs(m_highCutoff), FREQ_SCALE, MIN_FREQ, MAX_FREQ) / Globals.Settings.SampleRate;
            }

            float s = m_noise.Tick();
            // Cutoffs are applied every sample, so control changes take effect at once; the
            // lowpass runs before the highpass.
            m_lowpass.Fc = m_lowCutoff;
            s = m_lowpass.Process(s);
            m_highpass.Fc = m_highCutoff;
            s = m_highpass.Process(s);
            s *= m_amp;

            patch.InstanceOutputs[calculationIndex, 0] = s;

            // Only a nonzero duration can end the run; the stopped pulse goes out on the sample
            // whose index equals the duration, so a run spans duration + 1 samples.
            if (m_durationInSamples != 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;

                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
			{
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
			}

			++m_index;
        }
    
        public override void Terminate()
        {
        }
    }
}
