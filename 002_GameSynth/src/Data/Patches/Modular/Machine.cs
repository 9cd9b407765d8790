/*
 * Generates a machine sound from a Servo DSP instance, scaled by an amplitude applied outside the
 * DSP. Initialize draws random values, converts the duration to samples and reinitializes the
 * servo. A trigger value of 1 restarts playback with new values, and an unconnected trigger starts
 * playback once. On every sample, Process reads four control inputs, updates throttle, speed and
 * tone, outputs one tick and raises the stopped output when the sample count is reached.
 */
using System;
using System.Drawing;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Machine : Module
    {
        private GameSynth.DSP.Servo m_charger = new GameSynth.DSP.Servo();

        private bool m_bTriggered = false;
        /// <summary>
        /// Starts true, so nothing plays before the first start. It is set again once the duration
        /// is reached.
        /// </summary>
        private bool m_bFinished = true;
        private float m_trigger = 0;
        private float m_duration;
        private UInt32 m_index = 0;
        /// <summary>
        /// Zero means endless, as IsInfinite reports. It is compared with m_index on each sample.
        /// </summary>
        private UInt32 m_durationInSamples;

        #region Attributes
        /// <summary>
        /// Values drawn in Initialize, used as defaults whenever the matching input is unconnected.
        /// </summary>
        private float m_amplitude;
        private float m_throttle;
        private float m_speed;
        private float m_tone;
        #endregion

        public Machine()
        {
            m_name = "Machine";
            m_bIsDurationModifier = true;
            m_size = Module.DEFAULT_SIZE;
            // Extra width for five input plugs, which sit at sixths of the module width.
            m_size.Width += 20;
            //
            // 1 trigger input, 2 outputs (audio and trigger) & ranges
            //
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.16666667f, 0)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.33333334f, 0)));
            m_inputDefs.Add("throttle", new ModulePlug("throttle", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0)));
            m_inputDefs.Add("speed", new ModulePlug("speed", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6666667f, 0)));
            m_inputDefs.Add("tone", new ModulePlug("tone", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8333333f, 0)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1)));
            
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Throttle", new NumberParameter("Throttle", "throttle", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Speed", new NumberParameter("Speed", "speed", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Tone", new NumberParameter("Tone", "tone", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_Machine;
           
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
            m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_throttle = ((NumberParameter)m_parameters["Throttle"]).GetRandomValue();
            m_speed = ((NumberParameter)m_parameters["Speed"]).GetRandomValue();
            m_tone = ((NumberParameter)m_parameters["Tone"]).GetRandomValue();

            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            m_index = 0;
            // Seconds to samples, truncated: 1.5 s at 48000 Hz gives 72000.
            m_durationInSamples = (UInt32)(m_duration * Globals.Settings.SampleRate);

            m_charger.Throttle = m_throttle;
            m_charger.Speed = m_speed;
            m_charger.SetTone(m_tone);
            // The servo is initialized only after throttle, speed and tone are set.
            m_charger.Initialize();

            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
           
        }

        public override void Process(ref ModularPatch patch, int calculationIndex,  ref InputInstance[] inputInstances)
        {
            //
            // Do we start?
            //
            InputPlugState eTriggerState;
            // A trigger value of exactly 1 restarts playback with fresh random values. The flags
            // are set after Initialize, which clears them.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out eTriggerState))
            {
                if (m_trigger == 1.0f)
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0;
                }
            }
            else if (eTriggerState == InputPlugState.NotConnected && m_bTriggered == false)
            {
                // Unconnected trigger: playback starts once with the values from the last
                // Initialize.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

            // Before any start or after the duration ends, the module outputs silence and no
            // stopped trigger.
            if (m_bTriggered == false || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            //
            // Get input parameters
            //
            float fInputAmplitude = m_amplitude;
            float fThrottle = m_throttle;
            float fSpeed = m_speed;
            float fTone = m_tone;

            // Each connected input replaces its default for this sample only, passed through
            // MapInputValue with a 0 to 1 range.
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref fInputAmplitude))
            {
                fInputAmplitude = MapInputValue(fInputAmplitude, 0.0f, 1.0f);
            }
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref fThrottle))
            {
                fThrottle = MapInputValue(fThrottle, 0.0f, 1.0f);
            }
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref fSpeed))
            {
                fSpeed = MapInputValue(fSpeed, 0.0f, 1.0f);
            }
            if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref fTone))
            {
                fTone = MapInputValue(fTone, 0.0f, 1.0f);
            }
      
            //
            // Process
            //
            m_charger.Throttle = fThrottle;
            m_charger.Speed = fSpeed;
            m_charger.SetTone(fTone);

            // Amplitude scales the servo output here. The servo itself is never given the
            // amplitude.
            float y = m_charger.Tick()*fInputAmplitude;
            //
            // Output sample
            //
            patch.InstanceOutputs[calculationIndex, 0] = y;

            // Stopped fires when m_index equals the sample count, and the next call outputs
            // silence. It never fires when the count is 0.
            if (m_durationInSamples != 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0;
            }

            m_index++;
        }



        public override void Terminate()
        {
          
        }
    }
}
