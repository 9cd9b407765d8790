/*
 * Generates a wavetable tone (pulse, saw, sine or triangle) and writes one sample per Process call
 * to the "output" plug, plus a one-sample pulse on "stopped" when a finite duration runs out.
 * Initialize draws shape, amplitude, frequency and duration from the parameters and clones one of
 * the static shared wavetables, so each instance keeps its own phase. Process then reads the
 * trigger, amplitude and pitch plugs, advances the oscillator one sample and counts samples
 * against the duration. Initialize must run before Process, because Process dereferences the
 * oscillator it creates; a trigger value of 1 runs Initialize again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using GameSynth;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Oscillator : Module
    {
        /// <summary>		
        /// Private Members		
        /// </summary>		
        static WaveTableOsc sineOsc = WaveUtils.sineOsc();
        static WaveTableOsc sawOsc  = WaveUtils.sawOsc();
        static WaveTableOsc triangleOsc = WaveUtils.triangleOsc();
        static WaveTableOsc pulseOsc = WaveUtils.pulseOsc();
        float m_amp = 1.0f;
        /// <summary>
        /// Ranges of the Amplitude and Frequency parameters, used to map control plug values in
        /// Process.
        /// </summary>
        float m_minAmp, m_maxAmp;
        float m_pitch = 220.0f;
        float m_minPitch, m_maxPitch;
        float m_duration;
        bool m_bFinished = true;
        WaveTableOsc m_osc;
        /// <summary>
        /// Samples played since the start, compared with m_durationInSamples.
        /// </summary>
        uint m_index;
        /// <summary>
        /// Zero means the tone never stops (see IsInfinite).
        /// </summary>
        uint m_durationInSamples;	
        float m_trigger;
        /// <summary>
        /// Stays false until a trigger or an unconnected trigger plug starts playback; until then
        /// Process outputs silence.
        /// </summary>
        bool m_bTriggered;

        /// <summary>		
        /// Enums just for Oscillator		
        /// </summary>		
        public enum Shape { Pulse, Saw, Sine, Triangle }
        Shape m_shape = Shape.Sine;

        /// <summary>		
        /// Construction Method		
        /// </summary>		
        public Oscillator() : base () 
        {
            m_name = "Oscillator";
            m_size = Module.DEFAULT_SIZE;
            m_size.Width += 10;

            m_bIsDurationModifier = true;

            /// Define Input Plugs            
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0f)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0f)));

            /// Define Output Plugs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1f)));

            /// Define params
            m_parameters.Add("Shape", new EnumParameter("Shape", "Oscillator shape", "", (int)Shape.Sine, new string [] {"Pulse", "Saw", "Sine", "Triangle"}, Parameter.NoControl));
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Oscillator amplitude", "", 0.5f, 0, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Frequency", new NumberParameter("Frequency", "Oscillator frequency", "Hz", 100, 0.01f, 2000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
            // The default of 0 makes m_durationInSamples 0, which plays forever.
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));



            /// Create the Parameter Name List for Operation Window
            CreateParameterNameList();
        }

        public override System.Drawing.Bitmap Bitmap
        {
            get 
            {
                // Kept as the result if the selected name matches no case.
                Bitmap bmp = Properties.Resources.GSMI_Oscillator_SineWave;
                EnumParameter shape = (EnumParameter)m_parameters["Shape"];
                string[] sarr = (string []) shape.m_valueNames;
                switch(sarr[(short)shape.Value])
                {
                    case "Pulse": bmp = Properties.Resources.GSMI_Oscillator_Square; break;
                    case "Saw": bmp = Properties.Resources.GSMI_Oscillator_Sawtooth; break;
                    case "Sine": bmp = Properties.Resources.GSMI_Oscillator_SineWave; break;
                    case "Triangle": bmp = Properties.Resources.GSMI_Oscillator_Triangle; break;
                }

                return bmp;
            }
        }

        /// <summary>		
        /// Public Methods		
        /// </summary>		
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
            // Values are drawn anew on every Initialize, so each retrigger can pick different
            // amplitude, frequency, duration and shape.
            m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_pitch = ((NumberParameter)m_parameters["Frequency"]).GetRandomValue();
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            m_shape = (Shape)((EnumParameter)m_parameters["Shape"]).GetRandomValueIndex();

            m_minAmp = ((NumberParameter)m_parameters["Amplitude"]).m_minValue;
            m_maxAmp = ((NumberParameter)m_parameters["Amplitude"]).m_maxValue;

            m_minPitch = ((NumberParameter)m_parameters["Frequency"]).m_minValue;
            m_maxPitch = ((NumberParameter)m_parameters["Frequency"]).m_maxValue;

            m_osc = new WaveTableOsc();

            // Cloning gives this instance its own phase, so instances sharing a static table do
            // not advance each other's phase.
            if (m_shape == Shape.Sine)
                m_osc = sineOsc.Clone();
            else if (m_shape == Shape.Saw)
                m_osc = sawOsc.Clone();
            else if (m_shape == Shape.Pulse)
                m_osc = pulseOsc.Clone();
            else if (m_shape == Shape.Triangle)
                m_osc = triangleOsc.Clone();

            // Frequency in cycles per sample; for example, 220 Hz at a 44100 Hz rate gives about
            // 0.00499.
            float normfreq = m_pitch / Globals.Settings.SampleRate;
            m_osc.SetFrequency(normfreq);

            m_index = 0;
            // The cast truncates: 1.5 s at 44100 Hz gives 66150 samples. A duration short enough
            // to truncate to 0 counts as infinite.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

            m_bTriggered = false;
            m_bFinished = false;
            // Playback waits for Process to see a trigger or an unconnected trigger plug.
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState state;

            /// grab trigger
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                // Only a value of exactly 1 restarts playback. Initialize resets the sample count
                // and draws new parameter values.
                if (m_trigger == 1)
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0;
                }
            }
            else if (state == InputPlugState.NotConnected && !m_bTriggered)
            {
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

            /// finish this.
            if (!m_bTriggered || m_bFinished)
            {
                /// output
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                /// finished                   
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

                m_isProcessing = false;

                return;
            }

            /// get amp if present
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
            {
                // A connected plug replaces the drawn value for this sample, mapped into the
                // parameter's range.
                m_amp = MapInputValue(m_amp, m_minAmp, m_maxAmp);
            }

            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_pitch))
            {
                m_pitch = MapInputValue(m_pitch, m_minPitch, m_maxPitch);
            }

            // Frequency is recomputed every sample because the pitch plug can change at any time.
            float normfreq = m_pitch / Globals.Settings.SampleRate;
            m_osc.SetFrequency(normfreq);

            // The current sample is read before the phase advances, so the first output comes from
            // the starting phase.
            float v = m_amp * m_osc.GetOutput();
            m_osc.UpdatePhase();

            patch.InstanceOutputs[calculationIndex, 0] = v;

            // The stopped pulse fires on the sample where the count reaches the duration, and that
            // sample still carries audio. For a duration of 2 samples, counts 0 and 1 give audio,
            // count 2 gives audio plus stopped = 1, and the next call takes the finished branch
            // and outputs silence.
            if (m_durationInSamples != 0 && m_index == m_durationInSamples)
            {      
                m_bFinished = true;
                /// finished                   
                patch.InstanceOutputs[calculationIndex, 1] = 1;                
            }
            else        
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;                


            m_index++;
        }

        public override void Terminate()
        {
            // Drops this instance's clone; Process needs another Initialize before it can run.
            m_osc = null;
        }

    }
}
