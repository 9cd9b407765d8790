/*
 * Passes its audio input through while recording it, then replays the recording a set number of
 * times once the parent stops. A small state machine drives this. The module is Playing while the
 * input is live and Repeating while it loops the buffer. After the last loop it is Finished: it
 * outputs silence and stops reporting processing. A second output sends a 1 at the start of every
 * replayed loop.
 */
using GameSynth.DSP;
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class Repeater : Module
    {
        /// <summary>
        /// Loop count drawn in Initialize from the Repetitions parameter, which ranges from 1 to
        /// 100.
        /// </summary>
        private uint m_repetitions = 10;
        /// <summary>
        /// Capacity set in Initialize to 30 seconds of samples. Input beyond that capacity is still
        /// played through but is not recorded.
        /// </summary>
        private uint m_maxBufferSize = 0;
        /// <summary>
        /// Number of samples played per loop, fixed when repeating begins.
        /// </summary>
        private uint m_repetitionDuration = 0;

        private float[] m_buffer;
        /// <summary>
        /// Write position while recording and read position while repeating. It is reset to 0 at
        /// the switch between the two.
        /// </summary>
        private uint m_index;

        private enum State
        {
            Playing,
            Repeating,
            Finished
        }
        /// <summary>
        /// Completed loops, compared against m_repetitions to end the repeat phase.
        /// </summary>
        private uint m_repetitionsFinished;
        private State m_state;

        public Repeater()
            : base()
        {
            m_name = "Repeater";
            m_size = Module.DEFAULT_SIZE;
            m_bIsDurationModifier = true;

            // Input plugs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio,
                ModulePlug.PlugDirection.Input, new PointF(0.33f, 0.0f)));

            // Output plugs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio,
                ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("repetition", new ModulePlug("repetition", ModulePlug.PlugType.Trigger,
                ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

            // Parameters
            m_parameters.Add("Repetitions", new NumberParameter("Repetitions", "Number of repetitions", 
                "", 3, 1, 100,
                NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_bitmap = GameSynth.Properties.Resources.GSMI_Repeater;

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
            m_repetitions = (uint)((NumberParameter)m_parameters["Repetitions"]).GetRandomValue();

            // Initial storage
            m_isProcessing = false;

            // Init vars
            m_maxBufferSize = (uint)(30.0f * Globals.Settings.SampleRate);
            // Allocated anew on every Initialize; at 44100 Hz this is 1,323,000 floats.
            m_buffer = new float[m_maxBufferSize];
            m_index = 0;
            m_state = State.Playing;
        }

        /// <summary>
        /// Whether the parent is processing is checked on every tick, after the Finished check.
        /// Whenever the input is live, the tick takes the playthrough branch.
        /// </summary>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // LOGIC:
            //
            // Input active: Play input and store in buffer
            // Input inactive: Play out from buffer

            // Do nothing if done
            if (m_state == State.Finished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
                return;
            }

            // Indicate processing status
            m_isProcessing = true;

            // Decide whether to read from parent or from buffer
            if (patch.IsParentProcessing(0, ref inputInstances))
            {
                // Do the processing
                float input = 0;
                GetInputPlugValue(ref patch, 0, ref inputInstances, ref input);

                // Write values to output
                patch.InstanceOutputs[calculationIndex, 0] = input;
                // The trigger output stays 0 while the input is played through.
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

                // Store in buffer
                if (m_index < m_maxBufferSize)
                {
                    m_buffer[m_index++] = input;
                }
            }
            else
            {
                if (m_state != State.Repeating)
                {
                    // With fewer than two recorded samples the loop would be empty, so the module
                    // waits for the parent to play.
                    if (m_index < 2)
                    {
                        patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                        patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                        m_isProcessing = false;
                        return;
                    }
                    // Switches to looping once the parent has stopped and at least two samples
                    // have been recorded.
                    m_state = State.Repeating;
                    // The loop length is one less than the recorded count, so the last recorded
                    // sample is not replayed. For example, five recorded samples loop as samples 0
                    // to 3.
                    m_repetitionDuration = m_index - 1;
                    m_repetitionsFinished = 0;
                    m_index = 0;
                }

                // Read from buffer
                // Do the processing
                patch.InstanceOutputs[calculationIndex, 0] = m_buffer[m_index];
                // Outputs 1 on the first sample of each loop and 0 on every other sample.
                patch.InstanceOutputs[calculationIndex, 1] = m_index == 0 ? 1 : 0;

                m_index++;

                // Finished for this repetition?
                if (m_index == m_repetitionDuration)
                {
                    // With a loop of 4 samples and 3 repetitions, this wrap happens after 4, 8 and
                    // 12 replayed samples, and the third wrap ends the module.
                    m_index = 0;
                    m_repetitionsFinished++;

                    // Finished for this items?
                    if (m_repetitionsFinished == m_repetitions)
                    {
                        m_state = State.Finished;
                    }
                }
            }
        }

        public override void Terminate()
        {
        }
    }
}
