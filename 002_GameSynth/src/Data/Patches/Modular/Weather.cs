/*
 * Two trigger-driven generator modules, rain (Weather) and wind, that share one playback scheme.
 * Initialize draws random parameter values, converts the duration to a sample count, builds a new
 * DSP generator and clears the run flags. In Process, a trigger value of 1.0 re-initializes and
 * starts playback, while an unplugged trigger starts it once. Each sample then writes generator
 * output scaled by an amplitude and raises the 'stopped' output when the sample count reaches the
 * duration, after which output is silent. A duration of 0 runs without end.
 */
using System;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    class Weather : Module
    {
        GameSynth.DSP.RainGenerator m_rainGenerator;

        float m_masterVolume;
        float m_density;

        /// <summary>
        /// m_bTriggered marks that playback has started and m_index counts the samples produced
        /// since then. m_durationInSamples is the stop point, with 0 meaning unlimited. m_bFinished
        /// silences output after the stop; it starts true until Initialize clears it.
        /// </summary>
        bool m_bTriggered;
        float m_trigger;
        uint m_index;
        uint m_durationInSamples;
        bool m_bFinished = true;

        public Weather()
            : base()
        {
            m_name = "Weather";
            m_bitmap = Properties.Resources.GSMI_Bubble;
            m_size = DEFAULT_SIZE;
            m_size.Width += 50.0f;
            m_bIsDurationModifier = true;

            // inputs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("Amplitude", new ModulePlug("Amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("Density", new ModulePlug("Density", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

            // parameters
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Density", new NumberParameter("Density", "Density", "", 0.5f, 0.01f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp05Center, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

            CreateParameterNameList();
        }

        public override bool IsProcessing() { return m_isProcessing; }
        /// <summary>
        /// A zero-second duration converts to 0 samples and is treated as infinite.
        /// </summary>
        public override bool IsInfinite() { return (m_durationInSamples == 0) ? true : false; }

        public override void Initialize()
        {
            float duration = (((NumberParameter)m_parameters["Duration"]).GetRandomValue() * 1000.0f);
            // Duration in seconds is scaled by 1000 and back, then by the sample rate: 2.5 s at
            // 44100 Hz gives 110250 samples. The uint cast truncates any fraction.
            m_durationInSamples = (uint)((duration / 1000.0f) * Globals.Settings.SampleRate);

            m_bTriggered = false;
            m_index = 0;
            m_bFinished = false;

            m_density = ((NumberParameter)m_parameters["Density"]).GetRandomValue();

            m_masterVolume = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();

            // A new generator is created on every Initialize, so each trigger starts with a new
            // object.
            m_rainGenerator = new GameSynth.DSP.RainGenerator();
            m_rainGenerator.Initialize(Globals.Settings.SampleRate);

            m_index = 0;
            m_bTriggered = false;
            m_bFinished = false;

            // Initialize clears m_isProcessing, so callers that start playback must set their
            // flags after calling it.
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // handle trigger
            InputPlugState triggerState;

            // Only a trigger value of exactly 1.0 starts playback. It re-runs Initialize, which
            // re-randomizes every parameter and resets the counters, and the flags are set
            // afterwards because Initialize clears them.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out triggerState))
            {
                if (m_trigger == 1.0f)
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    // Clears the stored trigger value once it has been acted on.
                    m_trigger = 0.0f;
                }
            }
            else if (triggerState == InputPlugState.NotConnected && m_bTriggered == false)
            {
                // With no trigger plugged in, playback starts once, without re-randomizing
                // parameters.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

            // Before a start, or after the stop, both outputs are held at 0 and the module reports
            // that it is not processing.
            if (m_bTriggered == false || m_bFinished == true)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
                return;
            }

            // m_rainGenerator exists only after Initialize, so the host must have called it before
            // the unplugged-trigger path reaches here.
            float value = m_rainGenerator.Tick();
            patch.InstanceOutputs[calculationIndex, 0] = value * m_masterVolume;

            // The stop check runs after audio is produced. A duration of N samples therefore
            // outputs N+1 rain samples (m_index 0..N) and sets 'stopped' to 1 only on the last.
            // With duration 0 the check never passes, so output continues.
            if (m_durationInSamples != 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

            ++m_index;
        }

        public override void Terminate()
        {
        }
    }

    /// <summary>
    /// Wind generator using the same trigger, duration and stop logic as Weather. It adds
    /// per-sample amplitude, wind speed and fluctuation controls, and a third output carrying the
    /// generator's current wind speed.
    /// </summary>
    [Module(ModuleType.AudioGenerator)]
    class Wind : Module
    {
        //////////////////////////////////////////////////
        // variables
        GameSynth.DSP.WindGenerator m_wind;

        float m_windSpeed;
        float m_dayToNightRatio;
        float m_whistle;
        float m_tornadoDiameter;
        float m_amplitude;
        float m_low;
        float m_mid;
        float m_high;
        float m_fluctuation;

        float m_inToOutDoorRatio;
        float m_duration;

        /// <summary>
        /// Range limits for the speed (km/h) and tornado diameter (m) parameters. Initialize
        /// subtracts the minimum and divides by the maximum, which spans 0–1 only because both
        /// minimums are 0.
        /// </summary>
        public const float MIN_WIND_SPEED = 0f;
        public const float MAX_WIND_SPEED = 200f;
        public const float MIN_TORNADO_DIAMETER = 0f;
        public const float MAX_TORNADO_DIAMETER = 1000f;

        bool m_bTriggered;
        float m_trigger;
        uint m_index;
        uint m_durationInSamples;
        bool m_bFinished = true;


        /////////////////////////////////////////////////
        // member functions
        public Wind() 
            : base()
        {
            m_name = "Wind";

            m_bIsDurationModifier = true;

            m_size = DEFAULT_SIZE;

            // inputs
            m_inputDefs.Add("trigger",
                new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("amplitude",
                new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("wind speed",
                new ModulePlug("wind speed", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));
            m_inputDefs.Add("fluctuation",
                new ModulePlug("fluctuation", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f)));

            // outputs
            m_outputDefs.Add("output",
                new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.25f, 1.0f)));
            m_outputDefs.Add("stopped",
                new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));
            m_outputDefs.Add("wind speed",
                new ModulePlug("wind speed", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.75f, 1.0f)));
            
            // parameters
            m_parameters.Add("Amplitude",
                new NumberParameter("Amplitude", "amplitude", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Wind Speed",
                new NumberParameter("Wind Speed", "the speed of wind", "km/h", 100.0f, MIN_WIND_SPEED, MAX_WIND_SPEED, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Fluctuation", 
                new NumberParameter("Fluctuation", "fluctuation of wind spped", "", 0.2f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Day/Night",
                new NumberParameter("Day/Night", "temperature and air density", "", 0.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Tornado diameter",
                new NumberParameter("Tornado diameter", "tornado diameter", "m", 0.0f, MIN_TORNADO_DIAMETER, MAX_TORNADO_DIAMETER, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Whistle",
                new NumberParameter("Whistle", "the level of whistle", "", 0.3f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("High",
                new NumberParameter("High", "high", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Mid",
                new NumberParameter("Mid", "mid", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Low",
                new NumberParameter("Low", "low", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Inside/Outside",
                new NumberParameter("Inside/Outside", "the inside to outside ratio", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Duration",
                new NumberParameter("Duration", "Duration", "s", 0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_Wind;

            CreateParameterNameList();
        }

        public override bool IsProcessing() { return m_isProcessing; }
        public override bool IsInfinite() { return (m_durationInSamples == 0) ? true : false; }

        public override void Initialize()
        {
            m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            // 100 km/h becomes (100-0)/200 = 0.5.
            m_windSpeed = (float)(((NumberParameter)m_parameters["Wind Speed"]).GetRandomValue() - MIN_WIND_SPEED) / MAX_WIND_SPEED;
            m_fluctuation = ((NumberParameter)m_parameters["Fluctuation"]).GetRandomValue();
            m_dayToNightRatio = (float)((NumberParameter)m_parameters["Day/Night"]).GetRandomValue();
            // A 250 m diameter becomes (250-0)/1000 = 0.25.
            m_tornadoDiameter = (float)(((NumberParameter)m_parameters["Tornado diameter"]).GetRandomValue() - MIN_TORNADO_DIAMETER) / MAX_TORNADO_DIAMETER;
            m_whistle = ((NumberParameter)m_parameters["Whistle"]).GetRandomValue();
            m_high = ((NumberParameter)m_parameters["High"]).GetRandomValue();
            m_mid = ((NumberParameter)m_parameters["Mid"]).GetRandomValue();
            m_low = ((NumberParameter)m_parameters["Low"]).GetRandomValue();
            m_inToOutDoorRatio = (float)((NumberParameter)m_parameters["Inside/Outside"]).GetRandomValue();

            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();

            m_index = 0;

            // The Low, Mid and High parameters feed the Rumble, Stormy and Howling properties. All
            // properties are set before Initialize receives the sample rate, and Process sets them
            // again every sample.
            m_wind = new GameSynth.DSP.WindGenerator();
            m_wind.Whistle = m_whistle;
            m_wind.Rumble = m_low;
            m_wind.Stormy = m_mid;
            m_wind.Howling = m_high;
            m_wind.DayToNightRatio = m_dayToNightRatio;
            m_wind.WindSpeed = m_windSpeed;
            m_wind.IndoorToOutdoorRatio = m_inToOutDoorRatio;
            m_wind.Fluctuation = m_fluctuation;
            m_wind.Tornado = m_tornadoDiameter;
            m_wind.Initialize(Globals.Settings.SampleRate);

            // Unlike Weather, duration goes straight from seconds to samples: 2 s at 48000 Hz
            // gives 96000, and 0 means infinite.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

            m_bTriggered = false;
            m_bFinished = false;

            m_isProcessing = false;
        }
        
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // handle trigger
            InputPlugState triggerState;

            // As in Weather, a value of exactly 1.0 re-initializes with new random values, and the
            // flags are set afterwards because Initialize clears them. With no trigger plugged in,
            // playback starts once on the current values.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out triggerState))
            {
                if (m_trigger == 1.0f)
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            }
            else if (triggerState == InputPlugState.NotConnected && m_bTriggered == false)
            {
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

            // While idle or finished, the audio and 'stopped' outputs are held at 0 and processing
            // is reported as off.
            if (m_bTriggered == false || m_bFinished == true)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
                return;
            }

            // handle amplitude
            float amplitude = m_amplitude;
            // Controls are read into locals seeded with the randomized values. An unplugged input
            // therefore falls back to its Initialize value, and a plugged value never overwrites
            // the stored one.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref amplitude))
                amplitude = MathUtils.Clamp(amplitude, 0.0f, 1.0f);

            // handle wind speed
            float ws = m_windSpeed;
            // The wind speed control is clamped to 0–1, the normalized scale, not km/h.
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref ws))
                ws = MathUtils.Clamp(ws, 0.0f, 1.0f);

            // handle fluctuation
            float fl = m_fluctuation;
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref fl))
                fl = MathUtils.Clamp(fl, 0.0f, 1.0f);

            // update params
            m_wind.WindSpeed = ws;
            // Every generator property is rewritten each sample, but only speed and fluctuation
            // can differ from the Initialize values.
            m_wind.Tornado = m_tornadoDiameter;
            m_wind.Whistle = m_whistle;
            m_wind.Rumble = m_low;
            m_wind.Stormy = m_mid;
            m_wind.Howling = m_high;
            m_wind.DayToNightRatio = m_dayToNightRatio;
            m_wind.IndoorToOutdoorRatio = m_inToOutDoorRatio;
            m_wind.Fluctuation = fl;

            float windValue = m_wind.Tick();
            patch.InstanceOutputs[calculationIndex, 0] = windValue * amplitude;

            // Output 2 carries the generator's CurrentWindSpeed on the control plug.
            patch.InstanceOutputs[calculationIndex, 2] = m_wind.CurrentWindSpeed;

            // The stop rule matches Weather: a duration of N samples yields N+1 audio samples,
            // with 'stopped' set on the last.
            if (m_durationInSamples != 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

            ++m_index;
        }

        public override void Terminate()
        {

        }
    }
}
