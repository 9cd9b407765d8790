/*
 * Synthesizes a motor sound over a fixed run made of a spin-up, a steady phase and a spin-down,
 * with each length drawn at random from the time parameters. Initialize samples all parameters and
 * builds a noise source, a 4 kHz bandpass and a falling-saw LFO. Process is then called once per
 * sample. It starts the run on a trigger of 1, or at once if the trigger plug is unconnected, and
 * derives a speed envelope from the sample index. It mixes filtered noise gated by the LFO with a
 * stator tone shaped from the same LFO. When the index reaches the total length, the second output
 * carries a 1 and the module stays silent until retriggered.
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
    class Motor : Module
    {
        /// <summary>
        /// Built by Initialize and null until it has run; Process uses them only once a run has
        /// started.
        /// </summary>
        GameSynth.DSP.Noise m_noise;
        Biquad m_bandpass;
        DSP.LFO m_osc;

        const float kMinAmp = 0f;
        const float kMaxAmp = 1f;

        const float kMinSpeed = 1000f;
        const float kMaxSpeed = 50000f;

        /// <summary>
        /// Input plug indices in the order the constructor adds the plugs: trigger, speed,
        /// amplitude.
        /// </summary>
        const int kTrigger = 0;
        const int kSpeed = 1;
        const int kAmp = 2;

        float m_amp = 1f;
        bool m_bTriggered = false;
        float m_trigger = 0f;
        uint m_index = 0;

        /// <summary>
        /// Phase lengths in samples, filled by Initialize from the millisecond parameters.
        /// </summary>
        uint m_startingSamples = 0;
        uint m_operatingSamples = 0;
        uint m_stoppingSamples = 0;
        float m_speed = 0f;

        float m_statorLevel = 0.8f;
        float m_rotorLevel = 0.5f;
        float m_brushLevel = 0.3f;

        /// <summary>
        /// Total run length, the sum of the three phases; a value of 0 keeps both start paths in
        /// Process from ever starting the run.
        /// </summary>
        uint m_durationInSamples = 1;
        /// <summary>
        /// Index after which the linear spin-down begins: the total length minus the stopping
        /// phase.
        /// </summary>
        uint m_stoppingPoint = 0;

        bool m_bFinished = true;

        public Motor()
        {
            m_name = "Motor";
            m_bIsDurationModifier = true;

            m_size = DEFAULT_SIZE;

            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("speed", new ModulePlug("speed", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));
            
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

            m_parameters.Add("Starting Time", new NumberParameter("Starting Time", "Time for the speed to reach its nominal value", "ms", 500f, 0.0f, 3000f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp100Center, Parameter.Flags.Random));
            m_parameters.Add("Operating Time", new NumberParameter("Operating Time", "Operating time of the motor", "ms", 2000f, 0.0f, 10000f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1000Center, Parameter.Flags.Random));
            m_parameters.Add("Stopping Time", new NumberParameter("Stopping Time", "Time for the speed to go back to null", "ms", 700f, 0.0f, 5000f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp100Center, Parameter.Flags.Random));
            m_parameters.Add("Rotation Speed", new NumberParameter("Rotation Speed", "Speed of the motor in RPM", "RPM", 10000f, kMinSpeed, kMaxSpeed, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_parameters.Add("Rotor Level", new NumberParameter("Rotor Level", "Rotor Level", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Brush Level", new NumberParameter("Brush Level", "Brush Level", "", 0.3f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Stator Level", new NumberParameter("Stator Level", "Stator Level", "", 0.8f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Main Level", new NumberParameter("Main Level", "Main Level", "", 0.7f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_Motor;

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
            // Milliseconds to samples, e.g. 500 ms at 44100 Hz gives 500 × 0.001 × 44100 = 22050
            // samples; the cast drops any fraction.
            m_startingSamples = (uint)((m_parameters["Starting Time"] as NumberParameter).GetRandomValue() * 0.001f * Globals.Settings.SampleRate);
            m_operatingSamples = (uint)((m_parameters["Operating Time"] as NumberParameter).GetRandomValue() * 0.001f * Globals.Settings.SampleRate);
            m_stoppingSamples = (uint)((m_parameters["Stopping Time"] as NumberParameter).GetRandomValue() * 0.001f * Globals.Settings.SampleRate);

            m_rotorLevel = (m_parameters["Rotor Level"] as NumberParameter).GetRandomValue();
            m_brushLevel = (m_parameters["Brush Level"] as NumberParameter).GetRandomValue();
            m_statorLevel = (m_parameters["Stator Level"] as NumberParameter).GetRandomValue();

            m_amp = (m_parameters["Main Level"] as NumberParameter).GetRandomValue();
            m_speed = (m_parameters["Rotation Speed"] as NumberParameter).GetRandomValue();
            
            m_noise = new GameSynth.DSP.Noise();

            m_bandpass = new Biquad();
            m_bandpass.BiquadType = Biquad.Type.Bandpass;
            // The cutoff is given as a fraction of the sample rate, e.g. 4000 / 48000 ≈ 0.083.
            m_bandpass.Fc = 4000.0f / Globals.Settings.SampleRate;
            m_bandpass.Q = 1.0f;

            m_osc = new DSP.LFO();
            m_osc.Amplitude = 1.0f;
            m_osc.FadeIn = 0.0f;
            // RPM divided by 60 gives revolutions per second, used as the LFO rate: 10000 RPM
            // gives about 166.7 Hz. Process overwrites this every sample with the envelope
            // applied.
            m_osc.Pitch = m_speed / 60.0f;
            m_osc.Pol = DSP.LFO.Polarity.Both;
            m_osc.Delay = 0.0f;
            m_osc.Phase = 0.0f;
            // The falling saw with Both polarity is the raw per-revolution ramp that Process
            // shapes into pulses with w⁴ and 1/(cos²(2w)+1).
            m_osc.Waveform = DSP.LFO.Shape.SawDown;
            m_osc.Retrigger();

            m_index = 0;

            // With the default times at 44100 Hz, 22050 + 88200 + 30870 gives a total of 141120
            // samples and a stopping point of 110250.
            m_durationInSamples = m_startingSamples + m_operatingSamples + m_stoppingSamples;
            m_stoppingPoint = m_durationInSamples - m_stoppingSamples;

            // Clears the run flags, so the trigger branch in Process must set them again after
            // calling this.
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState status;
            // A trigger value of exactly 1 (and a nonzero length) restarts the run and redraws
            // every random parameter; the stored trigger value is then cleared to 0.
            if (GetInputPlugValue(ref patch, kTrigger, ref inputInstances, ref m_trigger, out status))
            {
                if (m_trigger == 1.0f && m_durationInSamples != 0)
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            }
            else if (status == InputPlugState.NotConnected && !m_bTriggered && m_durationInSamples != 0)
            {
                // With no trigger cable, the run starts on the first call and keeps the values
                // from the last Initialize instead of redrawing them.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

            // When idle or finished, both outputs are zeroed and IsProcessing reports false.
            if (!m_bTriggered || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

                m_isProcessing = false;
                return;
            }

            // A connected speed control is mapped into 1000–50000 RPM; without one, the randomized
            // parameter value stays.
            if (GetInputPlugValue(ref patch, kSpeed, ref inputInstances, ref m_speed))
            {
                m_speed = MapInputValue(m_speed, kMinSpeed, kMaxSpeed);
            }
            GetInputPlugValue(ref patch, kAmp, ref inputInstances, ref m_amp);
            m_amp = MapInputValue(m_amp, kMinAmp, kMaxAmp);

            float speed = 1.0f;
            // Spin-up follows 1 − (1 − t)^6 with t = index / startingSamples, which rises fast and
            // then eases in, e.g. t = 0.5 gives 1 − 0.015625 ≈ 0.984. Because the index is
            // unsigned, a zero-length start never enters this branch and so never divides by zero.
            if (m_index < m_startingSamples)
            {
                speed = 1.0f-(float)Math.Pow((1.0f - ((float)m_index/m_startingSamples)), 6);
            }
            else if (m_index > m_stoppingPoint)
            {
                // Spin-down falls linearly from 1 at the stopping point to 0 at the last index. A
                // zero-length stop puts the stopping point at the total, which the index never
                // exceeds, so this never divides by zero.
                speed = 1.0f - ((float)(m_index - m_stoppingPoint) / m_stoppingSamples);
            }

            // Brush noise is band-limited around 4 kHz, scaled by the brush level and offset by a
            // constant rotor term before the LFO gates it.
            float s = m_noise.Tick();
            s = m_bandpass.Process(s);
            s *= m_brushLevel;
            s += 0.2f * m_rotorLevel;
            
            m_osc.Pitch = (m_speed/60.0f) * speed;

            float w = m_osc.Tick();
            // c = w⁴ stays small for most of the saw and peaks where |w| is largest, turning the
            // ramp into one sharp gate per cycle.
            float c = w * w;
            c *= c;

            s *= c;

            // d = 1 / (cos²(2w) + 1) stays between 0.5 and 1, giving the stator part a bounded
            // periodic shape.
            float v = (float)(Math.Cos(2 * w));
            float d = (1.0f / (v*v + 1.0f));

            s += d*m_statorLevel;
 
            // Multiplying by the envelope speed also fades the output, which reaches 0 at the end
            // of the spin-down.
            s *= m_amp * speed;

            patch.InstanceOutputs[calculationIndex, 0] = s;

            // The sample whose index equals the total is still written, so a run spans total + 1
            // samples, and that sample also carries the stopped pulse.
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
