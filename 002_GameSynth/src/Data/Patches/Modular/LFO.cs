/*
 * Drives a DSP.LFO oscillator as a control signal. An optional duration makes it stop and pulse
 * its stopped output once. Initialize draws amplitude, frequency, attack, shape, phase and
 * duration from the parameters with GetRandomValue, configures and retriggers a new oscillator,
 * and turns the duration into a sample count. Process starts on a trigger of exactly 1, or on the
 * first call when the trigger is unwired. It lets the amplitude and pitch inputs override the
 * drawn values, ticks the oscillator once per call and counts samples until the duration is
 * reached. A duration of 0 means the LFO never ends.
 */
using System;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.ControlGenerator)]
    class LFO : Module
    {
        private DSP.LFO m_lfo;

        /// <summary>
        /// Samples produced since the start; Process compares it with m_durationInSamples before
        /// incrementing it.
        /// </summary>
        private uint m_index;
        private float m_attack;
        private float m_amp = 1;
        private float m_pitch = 1;
        private float m_phase;
        private DSP.LFO.Shape m_shape = DSP.LFO.Shape.Sine;
        /// <summary>
        /// Stays Positive, since no member of this class assigns it, so every run uses this
        /// polarity.
        /// </summary>
        private DSP.LFO.Polarity m_polarity = DSP.LFO.Polarity.Positive;
        /// <summary>
        /// Parameter bounds cached by Initialize, so that Process can map the amplitude and pitch
        /// inputs into the same ranges as the parameters.
        /// </summary>
        private float m_minAmp;
        private float m_maxAmp;
        private float m_minPitch;
        private float m_maxPitch;
        private bool m_bTriggered = false;
        private float m_trigger = 0;
        private float m_duration = 0;
        /// <summary>
        /// Zero means no end, which is also the condition IsInfinite reports.
        /// </summary>
        private uint m_durationInSamples = 0;
        
        private bool m_bFinished = true;

        public LFO()
        {
            m_name = "LFO";
            m_bitmap = null;
            m_size = DEFAULT_SIZE;
            m_bIsDurationModifier = true;

            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(.25f, 0)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(.5f, 0)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(.75f, 0)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(.66f, 1f)));
            // Default index 5 selects Sine. Initialize casts the chosen index to DSP.LFO.Shape, so
            // the names list has to follow that enum's order.
            m_parameters.Add("Shape", new EnumParameter("Shape","LFO shape", "", 5, new String[]{"Pulse", "Random", "SampleAndHold", "SawDown", "SawUp", "Sine", "Triangle"}, Parameter.NoControl));
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "LFO amplitude", "", 0.5F, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Frequency", new NumberParameter("Frequency", "LFO frequency", "Hz", 1.0F, 0.01F, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
            m_parameters.Add("Phase", new NumberParameter("Phase", "LFO phase", "", 0.0F, 0, 360, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add("Attack", new NumberParameter("Attack", "LFO attack time", "s", 0.0F, 0, 10, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.NoFlags));
            // The default of 0 seconds makes the LFO infinite.
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

            CreateParameterNameList();
        }

        public override Bitmap Bitmap
        {
            get
            {
                // The sine icon is the fallback for any name not matched below.
                Bitmap bitmap = Resources.GSMI_Oscillator_SineWave;
                EnumParameter param = (EnumParameter) m_parameters["Shape"];
                String [] valueNames = param.m_valueNames;
                switch (valueNames[(short)param.Value])
                {
                    case "Pulse":
                        bitmap = Resources.GSMI_Oscillator_Square;
                        break;
                    case "SawDown":
                        bitmap = Resources.GSMI_LFO_InvSawtooth;
                        break;
                    case "SawUp":
                        bitmap = Resources.GSMI_Oscillator_Sawtooth;
                        break;
                    case "Sine":
                        bitmap = Resources.GSMI_Oscillator_SineWave;
                        break;
                    case "Triangle":
                        bitmap = Resources.GSMI_Oscillator_Triangle;
                        break;
                    case "SampleAndHold":
                        bitmap = Resources.GSMI_LFO_SampleAndHold;
                        break;
                    case "Random":
                        bitmap = Resources.GSMI_LFO_Random;
                        break;
                }
                return bitmap;
            }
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
            // Each run gets a newly constructed oscillator, and because Process calls Initialize
            // on a trigger, so does each trigger.
            m_lfo = new DSP.LFO();

            m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_pitch = ((NumberParameter)m_parameters["Frequency"]).GetRandomValue();
            m_attack = ((NumberParameter)m_parameters["Attack"]).GetRandomValue();
            m_shape = (DSP.LFO.Shape)((EnumParameter) m_parameters["Shape"]).GetRandomValueIndex();
            m_phase = ((NumberParameter)m_parameters["Phase"]).GetRandomValue();
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            m_minAmp = ((NumberParameter)m_parameters["Amplitude"]).m_minValue;
            m_maxAmp = ((NumberParameter)m_parameters["Amplitude"]).m_maxValue;
            m_minPitch = ((NumberParameter)m_parameters["Frequency"]).m_minValue;
            m_maxPitch = ((NumberParameter)m_parameters["Frequency"]).m_maxValue;

            m_lfo.Amplitude = m_amp;
            m_lfo.Pitch = m_pitch;
            m_lfo.FadeIn = m_attack;
            m_lfo.Phase = m_phase;
            m_lfo.Pol = m_polarity;
            m_lfo.Waveform = m_shape;
            m_lfo.Retrigger();

            m_index = 0;
            // Seconds become samples by truncation; for example, 0.5 s at 44100 Hz gives 22050.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState plugState;
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out plugState))
            {
                if (m_trigger == 1.0)
                {
                    // Restarting through Initialize also draws new random parameter values for
                    // this trigger and builds a new oscillator.
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0;
                }
            }
            else if (plugState == InputPlugState.NotConnected)
            {
                if (!m_bTriggered)
                {
                    m_bTriggered = true;
                    m_index = 0;
                    m_bFinished = false;
                    m_isProcessing = true;
                }
            }

            // An LFO whose wired trigger has not fired yet, or one past its duration, outputs 0 on
            // both plugs and reports that it is not processing.
            if (!m_bTriggered || m_bFinished == true)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            // A reported amplitude input replaces m_amp after mapping into the Amplitude
            // parameter's range. The mapped value stays in m_amp for later calls.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
            {
                m_amp = MapInputValue(m_amp, m_minAmp, m_maxAmp);
            }

            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_pitch))
            {
                m_pitch = MapInputValue(m_pitch, m_minPitch, m_maxPitch);
            }

            m_lfo.Amplitude = m_amp;
            m_lfo.Pitch = m_pitch;
            float res = m_lfo.Tick();
            patch.InstanceOutputs[calculationIndex, 0] = res;
            
            // The check runs before the increment. With 22050 samples, the pulse comes on the
            // 22051st processed sample, when m_index equals 22050, and the next call exits early.
            if (m_durationInSamples != 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0;
            }
            m_index++;
        }
        
        public override void Terminate()
        {
            // With the oscillator gone, Process must not reach Tick until Initialize has built a
            // new one.
            m_lfo = null;
        }
    }
}
