/*
 * Generates a rain signal one sample at a time by feeding a RainGenerator with randomly drawn
 * parameter values and live control inputs. Initialize draws every parameter value once, pushes
 * the values to the generator and resets the playback flags. Process either waits for a trigger or
 * starts on its own when the trigger plug is unconnected. While running, each call scales the
 * stored values by the three control plugs, ticks the generator into output 0, and counts samples.
 * A finite duration ends with a one-sample pulse on output 1, after which the module writes
 * silence and reports that it has stopped processing.
 */
using System;
using GameSynth.DSP;
using GameSynth.Properties;
namespace GameSynth.Data.Patches.Modular {

    /// <summary>
    /// A modular synth module that emulates a rain sound. The physical model generates
    /// a realistic description of a light tapping sound, that is supposed to be heard
    /// inside a rain proofed house
    /// </summary>
    [Module (ModuleType.AudioGenerator)]
    class Rain : Module {
        /// <summary>
        /// Constants
        /// </summary>

        public const float MIN_FAR_SHOWER_DIS = 500.0f;
        public const float MAX_FAR_SHOWER_DIS = 1000.0f;
        /// <summary>
        /// The close range ends at the value where the far range begins, so the two distance
        /// parameters together span 100 to 1000 metres, and each defaults to its own minimum.
        /// </summary>
        public const float MIN_CLOSE_SHOWER_DIS = 100.0f;
        public const float MAX_CLOSE_SHOWER_DIS = 500.0f;

        /// <summary>
        /// Variables
        /// </summary>

        float m_farShowerDensity;
        float m_farShowerAmplitude;
        float m_farShowerDistance;
        float m_closeShowerDensity;
        float m_closeShowerAmplitude;
        float m_closeShowerDistance;
        float m_lightDripRate;
        float m_lightDripAmplitude;
        float m_heavyDripRate;
        float m_heavyDripAmplitude;
        float m_closeDripAmplitude;
        float m_closeDripRate;
        float m_impactAmplitude;
        float m_inToOutDoorRatio;
        float m_duration;

        /// <summary>
        /// Multipliers taken from the three control plugs. Initialize resets them to 1, and because
        /// they are fields, the last value a plug delivered keeps applying on later samples where
        /// the plug yields nothing.
        /// </summary>
        float m_densityRate;
        float m_showerAmp;
        float m_dripsAmp;

        /// <summary>
        /// Index drawn from the Material enum parameter and cast directly to the resonator's
        /// Material enum.
        /// </summary>
        MaterialResonator.Material m_material;

        /// <summary>
        /// m_bTriggered is set once playback has started, and m_bFinished once a finite duration
        /// has run out. Process produces sound only while the first is true and the second is
        /// false.
        /// </summary>
        bool m_bTriggered = false;
        bool m_bFinished = true;
        float m_trigger;

        /// <summary>
        /// m_index counts samples since playback started and is compared with m_durationInSamples,
        /// where 0 means no end.
        /// </summary>
        uint m_index;
        uint m_durationInSamples;

        /// <summary>
        /// A single generator is reused for every playback; Process rewrites its settings on every
        /// call.
        /// </summary>
        RainGenerator m_rain = new RainGenerator();

        /// <summary>
        /// Constructor
        /// </summary>
        public Rain() {
            m_name = "Rain";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;
            m_inputDefs.Add("trigger", new ModulePlug("trigger",
               ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.2f,0.0f)));
            m_inputDefs.Add("shower amplitude", new ModulePlug("shower amplitude",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.4f,0.0f)));
            m_inputDefs.Add("drips amplitude", new ModulePlug("drips amplitude",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.6f,0.0f)));
            m_inputDefs.Add("density/rate", new ModulePlug("density/rate",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.8f, 0.0f)));
            m_outputDefs.Add("output", new ModulePlug("output",
                ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped",
                ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.66f, 1.0f)));
            // Every parameter carries the Random flag and is read through GetRandomValue in
            // Initialize, so each playback may use different values.
            m_parameters.Add("Far shower distance", new NumberParameter("Far shower distance", "distance of far shower", "m",
                MIN_FAR_SHOWER_DIS, MIN_FAR_SHOWER_DIS, MAX_FAR_SHOWER_DIS, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Far shower density", new NumberParameter("Far shower density", "density of rain in long distance", "",
                0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Far shower amplitude", new NumberParameter("Far shower amplitude", "amplitude of rain in long distance", "",
                0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Close shower distance", new NumberParameter("Close shower distance", "distance of close shower", "m",
                MIN_CLOSE_SHOWER_DIS, MIN_CLOSE_SHOWER_DIS, MAX_CLOSE_SHOWER_DIS, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Close shower density", new NumberParameter("Close shower density", "density of rain in short distance", "",
                0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Close shower amplitude", new NumberParameter("Close shower amplitude", "amplitude of rain in short distance", "",
                0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Heavy drip rate", new NumberParameter("Heavy drip rate", "rate of heavy drip", "kHz",
                5.0f, 0.01f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Heavy drip amplitude", new NumberParameter("Heavy drip amplitude", "amplitude of heavy drip", "",
                0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Light drip rate", new NumberParameter("Light drip rate", "rate of light drip", "kHz",
                5.0f, 0.01f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Light drip amplitude", new NumberParameter("Light drip amplitude", "amplitude of light drip", "",
                0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Close drip rate", new NumberParameter("Close drip rate", "rate of close drip", "Hz",
                0.5f, 0.01f, 2.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Close drip amplitude", new NumberParameter("Close drip amplitude", "amplitude of close drip", "",
                0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Inside/Outside", new NumberParameter("Inside/Outside", "the inside to outside ratio", "",
                1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Impact amplitude", new NumberParameter("Impact amplitude", "impact amplitude", "",
                0.7f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Material", new EnumParameter("Material", "material", "", 0,
                MaterialResonator.MaterialsNames, Parameter.Flags.Random));
            // A Duration of 0 on the DurationWithInfinity scale becomes 0 samples in Initialize,
            // which IsInfinite and Process treat as endless playback.
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s",
                0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));
            m_bitmap = Resources.GSMI_Rain;
            CreateParameterNameList();
        }

        public override bool IsProcessing() {
            return m_isProcessing;
        }
        public override bool IsInfinite() {
            // Also true before the first Initialize, since the uint field starts at 0.
            return m_durationInSamples == 0;
        }
        /// <summary>
        /// Prepares the module for initial execution
        /// </summary>
        public override void Initialize() {
            m_rain.Initialize((int)Globals.Settings.SampleRate);
            // Each parameter is drawn once per Initialize. Process reuses these values for the
            // whole playback and scales only some of them by the control plugs.
            m_farShowerDistance = ((NumberParameter)m_parameters["Far shower distance"]).GetRandomValue();
            m_farShowerDensity = ((NumberParameter)m_parameters["Far shower density"]).GetRandomValue();
            m_farShowerAmplitude = ((NumberParameter)m_parameters["Far shower amplitude"]).GetRandomValue();
            m_closeShowerDistance = ((NumberParameter)m_parameters["Close shower distance"]).GetRandomValue();
            m_closeShowerDensity = ((NumberParameter)m_parameters["Close shower density"]).GetRandomValue();
            m_closeShowerAmplitude = ((NumberParameter)m_parameters["Close shower amplitude"]).GetRandomValue();
            m_lightDripRate = ((NumberParameter)m_parameters["Light drip rate"]).GetRandomValue();
            m_lightDripAmplitude = ((NumberParameter)m_parameters["Light drip amplitude"]).GetRandomValue();
            m_heavyDripRate = ((NumberParameter)m_parameters["Heavy drip rate"]).GetRandomValue();
            m_heavyDripAmplitude = ((NumberParameter)m_parameters["Heavy drip amplitude"]).GetRandomValue();
            m_closeDripRate = ((NumberParameter)m_parameters["Close drip rate"]).GetRandomValue();
            m_closeDripAmplitude = ((NumberParameter)m_parameters["Close drip amplitude"]).GetRandomValue();
            m_impactAmplitude = ((NumberParameter)m_parameters["Impact amplitude"]).GetRandomValue();
            m_inToOutDoorRatio = (float)((NumberParameter)m_parameters["Inside/Outside"]).GetRandomValue();
            m_material = (MaterialResonator.Material)((EnumParameter)m_parameters["Material"]).GetRandomValueIndex();
            // Duration is in seconds and is converted to samples further down. For example, 2 s at
            // a 48000 Hz sample rate gives 96000 samples, and 0 gives 0, meaning no end.
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            m_index = 0;


            // These are the unscaled drawn values. Process overwrites them on each sample with the
            // plug-scaled versions.
            m_rain.CloseShowerDistance = m_closeShowerDistance;
            m_rain.CloseShowerAmplitude = m_closeShowerAmplitude;
            m_rain.CloseShowerDensity = m_closeShowerDensity;
            m_rain.FarShowerDistance = m_farShowerDistance;
            m_rain.FarShowerAmplitude = m_farShowerAmplitude;
            m_rain.FarShowerDensity = m_farShowerDensity;
            m_rain.LightDripAmplitude = m_lightDripAmplitude;
            m_rain.LightDripRate = m_lightDripRate;
            m_rain.HeavyDripRate = m_heavyDripRate;
            m_rain.HeavyDripAmplitude = m_heavyDripAmplitude;
            m_rain.CloseDripRate = m_closeDripRate;
            m_rain.CloseDripAmplitude = m_closeDripAmplitude;
            m_rain.ImpactAmplitude = m_impactAmplitude;
            m_rain.IndoorToOutdoorRatio = m_inToOutDoorRatio;
            m_rain.Material = m_material;
            // Initializes the generator a second time, now after every drawn value has been
            // assigned to it.
            m_rain.Initialize((int)Globals.Settings.SampleRate);

            // Control the duration
            m_durationInSamples = (uint)((m_duration) * Globals.Settings.SampleRate);

            // The control multipliers start at 1, so until a plug supplies a value the drawn
            // parameters apply unscaled.
            m_showerAmp = 1.0f;
            m_dripsAmp = 1.0f;
            m_densityRate = 1.0f;

            // Leaves the module idle; Process decides when playback starts.
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        /// <summary>
        /// The function that performs the DSP
        /// </summary>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances) {
            InputPlugState state;
            // GetInputPlugValue reports whether the trigger plug delivered a value and, through
            // state, whether the plug is connected at all.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state)) {
                // A trigger of exactly 1.0 restarts playback. Initialize draws fresh random values
                // and resets the counter, but it also clears m_bTriggered and m_isProcessing, so
                // the flags must be set after the call, not before.
                if (m_trigger == 1.0) {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            } else if (state == InputPlugState.NotConnected && m_bTriggered == false) {
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

            // Output is produced only while playback is started and not finished; otherwise the
            // else branch writes silence.
            if (m_bTriggered == true && m_bFinished == false) {
                // Each plug value is clamped to 0..1 before it scales the drawn values. A plug
                // that yields nothing leaves the previous multiplier in place.
                if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_showerAmp)) {
                    m_showerAmp = MathUtils.Clamp(m_showerAmp, 0.0f, 1.0f);
                }
                if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_dripsAmp)) {
                    m_dripsAmp = MathUtils.Clamp(m_dripsAmp, 0.0f, 1.0f);
                }
                if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_densityRate)) {
                    m_densityRate = MathUtils.Clamp(m_densityRate, 0.0f, 1.0f);
                }

                //updating the control values.
                m_rain.CloseShowerDistance = m_closeShowerDistance;
                // Shower amplitudes follow the shower plug and densities follow the density/rate
                // plug. Distances, impact amplitude, indoor ratio and material pass through
                // unchanged.
                m_rain.CloseShowerAmplitude = m_closeShowerAmplitude * m_showerAmp;
                m_rain.CloseShowerDensity = m_closeShowerDensity * m_densityRate;
                m_rain.FarShowerDistance = m_farShowerDistance;
                m_rain.FarShowerAmplitude = m_farShowerAmplitude * m_showerAmp;
                m_rain.FarShowerDensity = m_farShowerDensity * m_densityRate;
                // Rates are floored at 0.01, the lowest value their parameters allow. For example,
                // a light drip rate of 5 with a density/rate of 0.2 gives 1.0, while a
                // density/rate of 0 gives 0, which is raised to 0.01.
                m_rain.LightDripRate = Math.Max(m_lightDripRate * m_densityRate, 0.01f);
                m_rain.LightDripAmplitude = m_lightDripAmplitude * m_dripsAmp;
                m_rain.HeavyDripRate = Math.Max(m_heavyDripRate * m_densityRate, 0.01f);
                m_rain.HeavyDripAmplitude = m_heavyDripAmplitude * m_dripsAmp;
                m_rain.CloseDripRate = Math.Max(m_closeDripRate * m_densityRate, 0.01f);
                m_rain.CloseDripAmplitude = m_closeDripAmplitude * m_dripsAmp;
                m_rain.ImpactAmplitude = m_impactAmplitude;
                m_rain.IndoorToOutdoorRatio = m_inToOutDoorRatio;
                m_rain.Material = m_material;

                // Tick the rain generator
                float value = m_rain.Tick();

                // Output Value
                patch.InstanceOutputs[calculationIndex, 0] = value;

                // The stopped pulse goes out on the sample whose index equals the duration, and
                // that sample's audio is still written. For 96000 samples this is the call where
                // m_index is 96000, so 96001 samples of audio are produced. A duration of 0 never
                // matches.
                if (m_durationInSamples != 0 && m_index == m_durationInSamples) {
                    m_bFinished = true;
                    patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
                } else {
                    patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                }
                m_index++;
            } else {
                // Writes silence on both outputs, and IsProcessing now returns false.
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
            }
        }

        /// <summary>
        /// Tidies up the module
        /// </summary>
        public override void Terminate() {
        }

    }
}
