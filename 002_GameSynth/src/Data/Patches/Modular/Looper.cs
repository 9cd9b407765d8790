/*
 * Records a stretch of incoming audio after a trigger and then replays it a set number of times.
 * Each repetition gets quieter by a fixed factor and can be mixed with the live input. A state
 * machine drives Process: Playing passes the input through, and Recording copies the input to both
 * the buffer and the output until the loop length is reached. Repeating plays the buffer back and
 * sends a one-sample pulse on the loop output each time the loop restarts, and Finished writes
 * nothing. Initialize sizes the buffer for the longest possible loop and resets to Playing, and
 * each trigger fixes the loop length and repetition count.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    #region modules
    [Module(ModuleType.AudioProcessor)]
    public class Looper : Module
    {
        #region members
        /// <summary>
        /// After Initialize this is a linear factor drawn in dB. m_currentAttenuation is multiplied
        /// by it once per repetition.
        /// </summary>
        float m_attenuation = 1.0f;
        float m_duration = 1.0f;
        uint m_repetitions = 10;
        /// <summary>
        /// The Input Mix percentage runs from 0 to 100 and is divided by 100 when the live input is
        /// mixed into the repeats.
        /// </summary>
        uint m_mixInput = 10;            
        /// <summary>
        /// These parameter bounds are cached in Initialize and used to map the repetitions and
        /// duration control inputs.
        /// </summary>
        uint m_minRepetitions;
        uint m_maxRepetitions;
        float m_minDuration;
        float m_maxDuration;

        /// <summary>
        /// This flag is set by the first trigger, so with the trigger plug unconnected, recording
        /// starts only once per Initialize.
        /// </summary>
        bool m_bTriggered = false;
        float m_trigger = 0f;
        uint m_index = 0;
        /// <summary>
        /// This is the loop length for the current recording, computed at trigger time; for
        /// example, 0.2 s at 48000 Hz gives 9600 samples.
        /// </summary>
        uint m_loopSizeInSamples;
        uint m_repetitionsPlayed;
        float m_currentAttenuation = 1f;

        /// <summary>
        /// Process has no branch for Finished, so nothing is written in that state unless a new
        /// trigger switches back to Recording.
        /// </summary>
        enum State { Playing, Recording, Repeating, Finished };
        State m_state;

        /// <summary>
        /// Initialize sizes the buffer for the maximum loop duration, so the buffer is never
        /// reallocated during a run.
        /// </summary>
        float[] m_buffer;
        #endregion

        #region constructors
        public Looper()
            : base()
        {
            m_name = "Looper";

            //size
            m_size = Module.DEFAULT_SIZE;
            //configurations
            m_bIsDurationModifier = true;                
            //inputs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0f)));
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0f)));
            m_inputDefs.Add("repetitions", new ModulePlug("repetitions", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0f)));
            m_inputDefs.Add("duration", new ModulePlug("duration", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0f)));
            //outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1f)));
            m_outputDefs.Add("loop", new ModulePlug("loop", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1f)));
            //parameters
            m_parameters.Add("Repetitions", new NumberParameter("Repetitions", "Number of repetitions", "", 3f, 1f, 20f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Loop Duration", new NumberParameter("Loop Duration", "Duration of the loop", "s", 0.2f, 0.001f, 20.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));
            m_parameters.Add("Attenuation", new NumberParameter("Attenuation", "Attenuation at each loop", "dB", 0.0f, -96.0f, 12.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("Input Mix", new NumberParameter("Input Mix", "Mix level of original signal", "%", 0.0f, 0f, 100f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            
            m_bitmap = Properties.Resources.GSMI_Looper;
            CreateParameterNameList();
        }
        #endregion

        #region methods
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
            m_mixInput = (uint)(m_parameters["Input Mix"] as NumberParameter).GetRandomValue();
            m_repetitions = (uint)(m_parameters["Repetitions"] as NumberParameter).GetRandomValue();
            m_duration = (m_parameters["Loop Duration"] as NumberParameter).GetRandomValue();
            m_attenuation = (m_parameters["Attenuation"] as NumberParameter).GetRandomValue();
            //convert to linear scale
            m_attenuation = AudioUtils.DBToLinear(m_attenuation);
            m_minRepetitions = (uint)(m_parameters["Repetitions"] as NumberParameter).m_minValue;
            m_maxRepetitions = (uint)(m_parameters["Repetitions"] as NumberParameter).m_maxValue;
            m_minDuration = (m_parameters["Loop Duration"] as NumberParameter).m_minValue;
            m_maxDuration = (m_parameters["Loop Duration"] as NumberParameter).m_maxValue;
            // The allocation uses the parameter maximum, not the drawn duration: 20 s at 48000 Hz
            // gives 960000 floats.
            uint samples = (uint)(m_maxDuration * Globals.Settings.SampleRate);
            m_buffer = new float[samples];                
            m_isProcessing = false;
            // Starting in Playing means the input passes through until a trigger arrives. When the
            // trigger plug is unconnected, recording starts on the first Process call instead.
            m_state = State.Playing;
            m_index = 0;
            m_bTriggered = false;
            m_trigger = 0;

            m_currentAttenuation = 1f;
        }

        /// <summary>
        /// This reads the repetitions and duration control plugs, when they supply values, into
        /// their cached ranges and then derives the loop length in samples from the resulting
        /// duration. It runs only when a recording starts, so control changes during a loop have no
        /// effect until the next trigger.
        /// </summary>
        private void GetLoopingParameters(ref ModularPatch patch, ref InputInstance[] inputInstances)
        {
            float repetitions = m_repetitions;
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref repetitions))
            {
                // The mapped float is truncated to a whole repetition count.
                m_repetitions = (uint)MapInputValue(repetitions, (float)m_minRepetitions, (float)m_maxRepetitions);
            }
            float duration = m_duration;
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref duration))
            {
                m_duration = MapInputValue(duration, m_minDuration, m_maxDuration);
            }
            m_loopSizeInSamples = (uint)(m_duration * Globals.Settings.SampleRate);
        }


        /*  INPUT PLUGS:
         *      index = 0 -> trigger
         *      index = 1 -> audio input
         *      index = 2 -> repetitions
         *      index = 3 -> duration
         *  OUTPUT PLUGS:
         *      index = 0 -> audio output
         *      index = 1 -> loop trigger
         */
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState state;

            //get trigger
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                // Only a value of exactly 1 starts a recording. A trigger resets the index to 0
                // even in the middle of a loop.
                if (m_trigger == 1)
                {
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_state = State.Recording;
                    m_trigger = 0;
                    m_index = 0;

                    GetLoopingParameters(ref patch, ref inputInstances);
                }
            }
            else if (state == InputPlugState.NotConnected && !m_bTriggered)
            { //initial trigger
                // With no trigger plug connected, the first Process call starts recording on its
                // own, and m_bTriggered keeps this from happening again.
                m_bTriggered = true;
                m_isProcessing = true;
                m_state = State.Recording;                    
                m_index = 0;

                GetLoopingParameters(ref patch, ref inputInstances);
            }

            //get audio input
            float input = 0.0f;
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref input);

            // This replaces any m_isProcessing value set by a trigger above, so the module follows
            // its audio parent. The Repeating branch below sets it back to true.
            m_isProcessing = patch.IsParentProcessing(1, ref inputInstances);
            
            //make actions depending on the state
            if (m_state == State.Playing)
            {
                patch.InstanceOutputs[calculationIndex, 0] = input;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                // Once the parent stops, the passthrough ends and the module enters Finished.
                if (!m_isProcessing)
                {
                    m_state = State.Finished;
                    m_isProcessing = false;
                }
            }
            else if (m_state == State.Recording)
            {
                //fill buffer
                m_buffer[m_index++] = input;
                //assign output
                patch.InstanceOutputs[calculationIndex, 0] = input;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                // Recording ends when the index reaches the loop length. Playback then restarts
                // from the first sample, and the first repetition already plays at m_attenuation
                // rather than at full level.
                if (m_index == m_loopSizeInSamples)
                {
                    //state for next cycle
                    m_state = State.Repeating;
                    //reset index
                    m_index = 0;
                    //initialize counter for reapeatitions
                    m_repetitionsPlayed = 0;
                    //keep the process running until repetitions are done
                    m_isProcessing = true;

                    // set attenuation
                    m_currentAttenuation = m_attenuation;
                }
                else
                {
                    //check for completion
                    if (!m_isProcessing)
                    {
                        // If the parent stops before the loop is full, the partial recording is
                        // never replayed.
                        m_state = State.Finished;
                        m_isProcessing = false;
                    }
                }
            }
            else if (m_state == State.Repeating)
            {
                // The output is the attenuated recorded sample plus the live input scaled by the
                // mix percentage; with a mix of 25, the live sample is added at 0.25.
                float x = m_buffer[m_index] * m_currentAttenuation + input * ((float)(m_mixInput) / (100f));
                patch.InstanceOutputs[calculationIndex, 0] = x;
                // The loop output is 1.0 on the first sample of each repetition and 0 everywhere
                // else.
                patch.InstanceOutputs[calculationIndex, 1] = (m_index == 0) ? 1.0f : 0f;
                m_isProcessing = true; //keep going until repetitions are done or an interruption comes from outside
                m_index++;
                if (m_index == m_loopSizeInSamples)
                {
                    m_index = 0;
                    // After each full pass the level is multiplied again, so with a factor of 0.5
                    // the passes play at 0.5, 0.25, 0.125 and so on.
                    ++m_repetitionsPlayed;
                    //attenuate the current gain
                    m_currentAttenuation *= m_attenuation;

                    // After m_repetitions passes the module returns to Playing and passes the
                    // input through until its parent stops.
                    if (m_repetitionsPlayed == m_repetitions)
                    {
                        m_state = State.Playing;
                    }
                }
            }
        }
        
        /// <summary>
        /// This is empty; the buffer is kept until the next Initialize replaces it.
        /// </summary>
        public override void Terminate()
        {                
            
        }

        #endregion
    }
    #endregion
}
