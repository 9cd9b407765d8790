/*
 * Event generator that steps through a time-sorted list of events, each holding a time in
 * milliseconds and three values. Initialize reads the Events, Looping, LoopStart and LoopEnd
 * parameters, then calls ReInit to set the start point. Process runs once per sample and begins on
 * a trigger of exactly 1.0, or on its first call when the trigger is unconnected. When an event
 * fires, Process writes a one-sample trigger in column 0 and holds the event's three values in
 * columns 1 to 3. Non-looping playback ends after the last event; looping playback wraps between
 * the loop points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.EventGenerator)]
    public class Sequencer : Module
    {
        /// <summary>
        /// One sequencer step. Time is in milliseconds and is multiplied by m_timeScale to get a
        /// sample index; the three values are copied to the value outputs when the step fires.
        /// </summary>
        public class SequencerEvent
        {
            private uint m_time;
            private float m_value1;
            private float m_value2;
            private float m_value3;

            public uint Time
            {
                get { return m_time; }
                set { m_time = value; }
            }

            public float Value1
            {
                get { return m_value1; }
                set { m_value1 = value; }
            }

            public float Value2
            {
                get { return m_value2; }
                set { m_value2 = value; }
            }

            public float Value3
            {
                get { return m_value3; }
                set { m_value3 = value; }
            }

            public SequencerEvent()
            {

            }

            public SequencerEvent(uint time, float value1, float value2, float value3)
            {
                m_time = time;
                m_value1 = value1;
                m_value2 = value2;
                m_value3 = value3;
            }
        }

        /// <summary>
        /// Sorted copy of the Events parameter; released by Terminate.
        /// </summary>
        private List<SequencerEvent> m_eventList;

        private bool m_bFinished = true;
        /// <summary>
        /// Current sample position, counted from m_loopStartIndex.
        /// </summary>
        private uint m_index;
        /// <summary>
        /// Index of the next event to fire, or -1 when none is left in this pass.
        /// </summary>
        private int m_currentEvent;

        private uint m_loopStartIndex;
        private uint m_loopEndIndex;
        /// <summary>
        /// Event that a loop wrap rewinds m_currentEvent to, or -1 when the loop range holds no
        /// events.
        /// </summary>
        private int m_startEvent;
        /// <summary>
        /// End sample for non-looping playback; 0 when looping.
        /// </summary>
        private uint m_durationInSamples;
        private float m_timeScale;

        private float m_currentValue1;
        private float m_currentValue2;
        private float m_currentValue3;

        private bool m_bLooping;
        private bool m_bTriggered;
        private float m_trigger;

        public Sequencer()
        {
            m_name = "Sequencer";
            m_size = Sequencer.DEFAULT_SIZE;
            m_size.Width += 20;
            m_bIsDurationModifier = true;

            // triggers
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            // Output columns follow this order: trigger is column 0, and value 1 to 3 are columns
            // 1 to 3.
            m_outputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.2f, 1.0f)));

            // control values
            m_outputDefs.Add("value 1", new ModulePlug("value 1", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.4f, 1.0f)));
            m_outputDefs.Add("value 2", new ModulePlug("value 2", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.6f, 1.0f)));
            m_outputDefs.Add("value 3", new ModulePlug("value 3", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.8f, 1.0f)));

            m_parameters.Add("Events", new EventListParameter("Events", "Events in the sequencer", new List<SequencerEvent>(), Parameter.NoFlags)); // list of events in the sequencer
            m_parameters.Add("Looping", new BooleanParameter("Looping", "Determines if the sequencer is looping", false, Parameter.NoFlags));
            // LoopStart and LoopEnd are in seconds, unlike event times.
            m_parameters.Add("LoopStart", new NumberParameter("LoopStart", "Loop starting time", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp10Center, Parameter.Flags.Random));
            m_parameters.Add("LoopEnd", new NumberParameter("LoopEnd", "Loop ending time", "s", 60, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp10Center, Parameter.Flags.Random));
        
            m_bitmap = global::GameSynth.Properties.Resources.GSMI_Sequencer;

            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return m_bLooping;
        }

        public override void Initialize()
        {
            // For example, 48000 Hz gives 48 samples per millisecond.
            m_timeScale = Globals.Settings.SampleRate / 1000.0f; // this is used since the user inputs times in ms

            // from parameters
            m_loopStartIndex = ((uint)((float)m_parameters["LoopStart"].Value * Globals.Settings.SampleRate));
            // Seconds to samples: LoopEnd 60 at 48000 Hz is 2880000. ReInit overrides both values
            // when not looping.
            m_loopEndIndex = (uint)((float)m_parameters["LoopEnd"].Value * Globals.Settings.SampleRate);

            // Sorting lets Process fire events by walking the list forward with a single index.
            m_eventList = (from item in ((EventListParameter)m_parameters["Events"]).EventList orderby item.Time select item).ToList<SequencerEvent>();

            m_bLooping = (bool)m_parameters["Looping"].Value;

            ReInit();

            m_bTriggered = false;
            m_isProcessing = false;
            // The module stays idle until Process sees a trigger of 1.0 or finds the trigger
            // unconnected.
            m_bFinished = true;
        }

        /// <summary>
        /// Resets the play position and event pointer without rereading parameters, so a retrigger
        /// replays the same events. When not looping, playback runs from sample 0 to one sample
        /// past the last event; a last event at 500 ms with 48 samples per ms gives 24001. An empty
        /// list plays for a single sample with no events. When looping, reversed loop points are
        /// swapped, and the first event inside [start, end) becomes the start event, so events
        /// before the loop start never fire.
        /// </summary>
        private void ReInit()
        {
            // adjust for looping and events

            if (m_bLooping == false)
            {
                m_loopStartIndex = 0;

                // start at first event
                if (m_eventList.Count != 0)
                {
                    m_loopEndIndex = (uint)(m_eventList.Last().Time * m_timeScale) + 1;

                    m_currentEvent = 0;
                    m_startEvent = 0;

                    m_durationInSamples = m_loopEndIndex;
                }
                else
                {
                    m_loopEndIndex = 1;
                    m_currentEvent = -1;
                    m_startEvent = -1;

                    m_durationInSamples = 1;
                }
            }
            else
            {
                // check ordering
                if (m_loopStartIndex > m_loopEndIndex)
                {
                    uint t = m_loopEndIndex;
                    m_loopEndIndex = m_loopStartIndex;
                    m_loopStartIndex = t;
                }

                m_durationInSamples = 0; // looping do not need this at all
                m_currentEvent = -1;
                m_startEvent = -1;

                for (int i = 0; i < m_eventList.Count; ++i)
                {
                    // Event time converted to samples for the loop-range test.
                    uint eventTime_ms = (uint)(m_eventList[i].Time * m_timeScale);

                    if (eventTime_ms >= m_loopStartIndex && eventTime_ms < m_loopEndIndex)
                    {
                        m_currentEvent = i;
                        m_startEvent = i;
                        break;
                    }
                }
            }

            // Looping playback begins at the loop start rather than at 0.
            m_index = m_loopStartIndex;

            // reset current values
            m_currentValue1 = 0;
            m_currentValue2 = 0;
            m_currentValue3 = 0;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // optional trigger
            m_trigger = 0.0f;
            InputPlugState inputState;
            // Only exactly 1.0 restarts playback. A connected source that is not processing or
            // gives NaN leaves playback as it is.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out inputState))
            {
                if (m_trigger == 1.0f)
                {
                    // Calls ReInit rather than Initialize, so a retrigger keeps the parameter
                    // values read at Initialize.
                    ReInit(); // reset me
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                }
            }
            else if(inputState == InputPlugState.NotConnected && m_bTriggered == false)
            {
                // no trigger so just go - normal sequencer mode
                m_bTriggered = true;
                m_isProcessing = true;
                m_bFinished = false;
            }

            // While idle or finished, the outputs are not written on this call.
            if(m_bTriggered == false || m_bFinished == true)
            {
                m_isProcessing = false;
                return; // we are not processing at the moment or indeed ever?
            }

            // check new values
            float trigger = 0.0f;
            if (m_currentEvent != -1)
            {
                SequencerEvent currentEvent = m_eventList[m_currentEvent];
                // At most one event fires per sample. Events sharing a time, or already overdue,
                // fire on successive samples, one per sample.
                if (m_index >= (uint)(currentEvent.Time * m_timeScale))
                {
                    trigger = 1.0f;
                    m_currentValue1 = currentEvent.Value1;
                    m_currentValue2 = currentEvent.Value2;
                    m_currentValue3 = currentEvent.Value3;
                    ++m_currentEvent;

                    // Once past the last event, nothing more fires until a loop wrap or ReInit
                    // resets the pointer.
                    if (m_currentEvent == m_eventList.Count)
                    {
                        m_currentEvent = -1;
                    }
                }
            }

            // Column 0 is 1 only on the sample an event fires; the three values are held until the
            // next event fires.
            patch.InstanceOutputs[calculationIndex, 0] = trigger;
            trigger = 0.0f;

            patch.InstanceOutputs[calculationIndex, 1] = m_currentValue1;
            patch.InstanceOutputs[calculationIndex, 2] = m_currentValue2;
            patch.InstanceOutputs[calculationIndex, 3] = m_currentValue3;

            ++m_index;

            if (m_bLooping)
            {
                // At the loop end, playback wraps back to the loop start and replays from the
                // start event.
                if (m_index >= m_loopEndIndex)
                {
                    m_index = m_loopStartIndex;
                    m_currentEvent = m_startEvent;
                }
            }
            else if (m_index >= m_durationInSamples && m_currentEvent == -1)
            {
                // Playback ends once the position reaches m_durationInSamples and every event has
                // fired. With 24001 samples, the last event fires at sample 24000 and the next
                // advance ends playback. With no events, a single sample of zeros is written
                // before playback ends.
                m_bFinished = true;
            }
        }

        public override void Terminate()
        {
            // Initialize must run again before the next Process, because ReInit and Process index
            // this list.
            m_eventList = null;
        }
    }
}
