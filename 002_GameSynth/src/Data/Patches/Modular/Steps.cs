/*
 * Generates a stepped control value that moves from a start value toward an end value in equal
 * increments. Each step is taken on a trigger of value 1 or, with the trigger plug unconnected,
 * once per period. When the value changes, the output glides from the previous value to the new
 * one over the gliding time, using the chosen curve. After the last step, ProcessLastStep holds,
 * loops or reverses according to the stepping mode. A non-zero duration ends the output and raises
 * the stopped trigger for one sample. Initialize draws all the settings and must run before
 * Process.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.ControlGenerator)]
    internal class Steps : Module
    {
        #region PUBLIC
        public Steps()
        {
            m_name = "Steps";
            m_bitmap = Resources.GSMI_Steps;
            m_size = Module.DEFAULT_SIZE;
            m_bIsDurationModifier = true;

            // inputs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0f)));

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1f)));

            // parameters
            m_parameters.Add("Steps", new NumberParameter("Steps", "Number of steps", "", 10, 1, 1000, NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp100Center, NumberParameter.Flags.Random));
            // Starting and ending values lie in 0..1. The number of steps (1 to 1000) divides the
            // distance between them into equal increments.
            m_parameters.Add("Starting Value", new NumberParameter("Starting Value", "Value at the first step", "", 0, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, NumberParameter.Flags.Random));
            m_parameters.Add("Ending Value", new NumberParameter("Ending Value", "Value of the last step", "", 1, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, NumberParameter.Flags.Random));
            // The mode decides what happens after the last step. "Once" holds the end value,
            // "loop" jumps back to the start, and "Alternate" reverses direction, once or
            // repeatedly.
            m_parameters.Add("Stepping Mode", new EnumParameter("Stepping Mode", "Stepping Mode", "", 0, new String[] { "One direction (once)", "One direction (loop)", "Alternate (once)", "Alternate (loop)" }, Parameter.NoControl));
            // The gliding time and period are in milliseconds. Initialize converts both to sample
            // counts.
            m_parameters.Add("Gliding Time", new NumberParameter("Gliding Time", "Gliding time", "ms", 100, 0, 10000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, NumberParameter.Flags.Random));
            m_parameters.Add("Gliding Curve", new EnumParameter("Gliding Curve", "Gliding curve", "", 0, new String[] { "Linear", "Slow", "Fast", "HalfSine" }, Parameter.NoControl));
            m_parameters.Add("Period", new NumberParameter("Period", "Period of change", "ms", 100f, 1, 10000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, NumberParameter.Flags.Random));
            // A duration of 0 means the steps never finish, which IsInfinite reports.
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, NumberParameter.Flags.Random));

            // create parameter name list
            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        /// <summary>
        /// The module is infinite exactly when the drawn duration converts to 0 samples.
        /// </summary>
        public override bool IsInfinite()
        {
            // Steps are infinite when they are not reseted.
            return (m_durationInSamples == 0);
        }

        //--------------------------------------------------------------------------------

        public override void Initialize()
        {
            m_steps = (uint)((NumberParameter)m_parameters["Steps"]).GetRandomValue();
            m_start = ((NumberParameter)m_parameters["Starting Value"]).GetRandomValue();
            m_end = ((NumberParameter)m_parameters["Ending Value"]).GetRandomValue();
            // Example: start 0, end 1 and 10 steps give an increment of 0.1. The Steps parameter's
            // minimum is 1.
            m_stepInc = (m_end - m_start) / (float)m_steps;
            m_period = ((NumberParameter)m_parameters["Period"]).GetRandomValue();
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            m_glidingTime = ((NumberParameter)m_parameters["Gliding Time"]).GetRandomValue();
            m_glidingCurve = (GlidingCurve)((EnumParameter)m_parameters["Gliding Curve"]).GetRandomValueIndex();
            m_steppingMode = (SteppingMode)((EnumParameter)m_parameters["Stepping Mode"]).GetRandomValueIndex();
            m_index = 0;
            m_periodIndex = 0;
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);
            // At 48000 Hz, a 100 ms period gives 4800 samples. A 2 s duration gives 96000 samples.
            // The casts truncate any fractional sample.
            m_periodInSamples = (uint)((m_period * 0.001f) * Globals.Settings.SampleRate);
            m_glidingInSamples = (uint)((m_glidingTime * 0.001f) * Globals.Settings.SampleRate);
            m_currentStep = 0;
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
            // The previous and current values both begin at the start value, so the first glide
            // simply holds the start value.
            m_currentValue = m_start;
            m_lastValue = m_start;
            m_numAlternances = 0;
            m_bPeriodicMode = false;
        }

        //--------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Trigger input plug
            Module.InputPlugState state;
            // With the trigger connected, each trigger value of 1 advances one step. Periodic mode
            // stays off, so the period counter never advances steps on this path.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                // Step forward
                if (m_trigger == 1)
                {
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0;
                    // Resetting the period counter restarts the glide from the previous value
                    // toward the new one.
                    m_periodIndex = 0;

                    // Last step have been processed previous time
                    if (m_currentStep == m_steps)
                    {
                        // Once the step count has been reached, the stepping mode decides the next
                        // value instead of adding another increment.
                        ProcessLastStep();
                    }
                    else
                    {
                        // Process current value
                        m_currentStep++;
                        m_lastValue = m_currentValue;
                        m_currentValue += m_stepInc;
                    }
                }
            }
            else
            {
                // No input plug -> Start the steps an let it do infinitely it's thing
                // until it's finished.
                if (state == InputPlugState.NotConnected)
                {
                    // With no trigger plug, stepping starts on the first call and from then on
                    // advances every period.
                    if (m_bTriggered == false)
                    {
                        m_bTriggered = true;
                        m_index = 0;
                        m_bFinished = false;
                        m_isProcessing = true;
                        m_bPeriodicMode = true;
                        m_periodIndex = 0;   // Same as index but resets each cycle.
                    }
                }
            }

            // Handle internal step move counter.
            if (m_bPeriodicMode && m_periodIndex == m_periodInSamples)
            {
                // The period counter restarts at each step, so it also times the glide of each new
                // value.
                m_periodIndex = 0;

                // Last step has already been achieved
                if (m_currentStep == m_steps)
                {
                    ProcessLastStep();
                }
                else
                {
                    // Process current value
                    m_currentStep++;
                    m_lastValue = m_currentValue;
                    m_currentValue += m_stepInc;
                }
            }

            // Processing is not (yet or anymore) in play
            if (m_bTriggered == false || m_bFinished == true)
            {
                // Both outputs are 0 while the module has not started or has finished, and it
                // reports that it is not processing.
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            // Set initial value based on current step
            float output = 0; 

            // Handle gliding between steps if required
            // Note that the output is overriden in this case.
            if (m_periodIndex < m_glidingInSamples)
            {
                // During the first gliding-time samples after a step, the output is interpolated
                // from the previous value. After that, the output is the current step value.
                output = AddGliding(output);
            }
            else
            {
                // No gliding, get value as is
                output = m_currentValue;
            }

            // Store value
            patch.InstanceOutputs[calculationIndex, 0] = output;

            if (m_durationInSamples != 0 &&
                m_index == m_durationInSamples)
            {
                // The stopped plug is 1 on the sample where the elapsed count equals the duration.
                // Later calls take the idle branch.
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0;
            }

            // m_periodIndex measures time since the last step and drives both the period and the
            // glide. m_index measures time since the start and is checked against the duration.
            m_periodIndex++;
            m_index++;
        }

        //--------------------------------------------------------------------------------

        public override void Terminate()
        {
            // nothing to do
        }

        #endregion

        #region HELPERS
        /// <summary>
        /// No case exists for OneDirectionOnce, so the step count and value stay unchanged and the
        /// end value is held. The same holds for AlternateOnce after its one reversal.
        /// </summary>
        void ProcessLastStep()
        {
            switch (m_steppingMode)
            {
                // Looping jumps back to the start value. The previous value is kept so that the
                // glide runs from the end value back to the start.
                case SteppingMode.OneDirectionLoop:
                    {
                        m_currentStep = 0;
                        m_lastValue = m_currentValue;
                        m_currentValue = m_start;
                    }
                    break;
                // Example: with start 0, end 1 and 10 steps, the value reaches 1.0 at step 10. The
                // increment then becomes −0.1, the value drops to 0.9 as step 1, and nine more
                // steps bring it to 0.0 at step 10. There it holds, because m_numAlternances is
                // already 1.
                case SteppingMode.AlternateOnce:
                    {
                        // Alternate once and stop.
                        if (m_numAlternances < 1)
                        {
                            m_currentStep = 0;
                            m_stepInc = -m_stepInc;
                            m_lastValue = m_currentValue;
                            m_currentValue += m_stepInc;
                            m_currentStep++;
                            m_numAlternances++;
                        }
                    }
                    break;
                // This is the same reversal as AlternateOnce but without the counter, so the value
                // keeps bouncing between the start and end values.
                case SteppingMode.AlternateLoop:
                    {
                        // Alternate and continue looping
                        m_currentStep = 0;
                        m_stepInc = -m_stepInc;
                        m_lastValue = m_currentValue;
                        m_currentValue += m_stepInc;
                        m_currentStep++;
                    }
                    break;
            }
        }

        /// <summary>
        /// The progress through the glide is t = m_periodIndex / m_glidingInSamples. The curve
        /// shapes t, and the result interpolates between m_lastValue and m_currentValue. The Linear
        /// curve leaves t as it is.
        /// </summary>
        float AddGliding(float output)
        {
            output = (float)m_periodIndex / (float)m_glidingInSamples;
            if (m_glidingCurve == GlidingCurve.Slow)
            {
                // The curve depends on the direction of travel. For example, at t = 0.25, a rising
                // Slow glide gives 1 − e^(−0.75) ≈ 0.53, and a falling one gives e^(−2.25) ≈ 0.11.
                // Fast swaps these two formulas.
                if (m_lastValue < m_currentValue)
                    output = 1.0f - (float)(Math.Exp(3.0f * (1.0f - output)) / Math.Exp(3));
                else
                    output = (float)(Math.Exp(3.0f * output) / Math.Exp(3));
            }
            else if (m_glidingCurve == GlidingCurve.Fast)
            {
                if (m_lastValue < m_currentValue)
                    output = (float)(Math.Exp(3.0f * output) / Math.Exp(3));
                else
                    output = 1.0f - (float)(Math.Exp(3.0f * (1.0f - output)) / Math.Exp(3));
            }
            else if (m_glidingCurve == GlidingCurve.HalfSine)
            {
                // A half cosine runs from 0 to 1. At t = 0.25 it gives about 0.146, and at t = 0.5
                // it gives 0.5.
                output = 0.5f + 0.5f * (float)Math.Cos(Math.PI * (double)output + Math.PI);
            }

            // For example, moving from 0.4 to 0.5 with a shaped t of 0.5 gives 0.45.
            output = m_lastValue + ((m_currentValue - m_lastValue) * output);

            return output;
        }

        enum SteppingMode
        {
            OneDirectionOnce,
            OneDirectionLoop,
            AlternateOnce,
            AlternateLoop,
        }

        enum GlidingCurve
        {
            Linear,
            Slow,
            Fast,
            HalfSine
        }

        private float m_start;
        private float m_end;
        /// <summary>
        /// The field defaults below are overwritten by Initialize before any processing.
        /// </summary>
        private uint m_steps = 1;
        private float m_period;
        private float m_duration;
        private float m_glidingTime;
        private GlidingCurve m_glidingCurve;
        private SteppingMode m_steppingMode = SteppingMode.AlternateOnce;
        private bool m_bTriggered = false;
        private bool m_bFinished = true;
        private float m_trigger = 0;
        private uint m_index = 0;
        /// <summary>
        /// This counts the samples since the last step change. It is compared against the period in
        /// periodic mode and against the gliding length.
        /// </summary>
        private uint m_periodIndex = 0;
        private uint m_durationInSamples = 0;
        private uint m_periodInSamples = 0;
        private uint m_glidingInSamples = 0;
        private float m_stepInc;
        private float m_lastValue;
        private float m_currentValue;
        private uint m_currentStep = 0;
        /// <summary>
        /// This counts direction reversals in AlternateOnce mode, allowing only one.
        /// </summary>
        private uint m_numAlternances = 0;
        /// <summary>
        /// This is set only when the trigger plug is unconnected. It lets the period counter
        /// advance the steps.
        /// </summary>
        Boolean m_bPeriodicMode = false;
        #endregion
    }
}
