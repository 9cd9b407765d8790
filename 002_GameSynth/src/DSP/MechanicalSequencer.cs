/*
 * Defines a timed sound event with an onset and a duration in samples, plus a sequencer that mixes
 * a fixed-capacity set of such events one sample at a time. Each event plays from its onset until
 * its own sample counter reaches its duration. Subclasses such as GearGenerator override Tick and
 * must advance m_timeStamp themselves.
 */
using System;
using System.Linq;

namespace GameSynth.DSP
{
    class MechanicalEvent
    {
        int m_endingPosition;
        int m_onsetInSamples;
        int m_durationInSamples;
        
        protected int m_timeStamp;

        public int GetEndingPosition() { return m_endingPosition; }

        public virtual void Initialize(float duration, float onset)
        {
            // Seconds are converted to samples with rounding; e.g. 0.5 s at 48000 Hz gives 24000.
            m_onsetInSamples = (int)(onset * Globals.Settings.SampleRate + 0.5f);
            m_durationInSamples = (int)(duration * Globals.Settings.SampleRate + 0.5f);
            m_endingPosition = m_onsetInSamples + m_durationInSamples;
            m_timeStamp = 0;
        }

        public bool IsPlaying(int t)
        {
            // This compares the sequencer's global time, while IsDone uses the event's own
            // counter, which starts at the event's first tick.
            return t >= m_onsetInSamples;
        }

        public bool IsDone()
        {
            return m_timeStamp >= m_durationInSamples;
        }

        public virtual float Tick(float noise)
        {
            return noise;
        }
    }

    class MechanismSequencer
    {
        MechanicalEvent[] m_events;
        int m_eventsCount;
        int m_timestamp;
        int m_durationInSamples;

        public void Resize(int n)
        {
            m_events = new MechanicalEvent[n];
            m_eventsCount = 0;
        }

        public void Add(MechanicalEvent e)
        {
            // Events beyond the capacity set by Resize are ignored; Resize must run first.
            if(m_eventsCount<m_events.Length)
                m_events[m_eventsCount++] = e;
        }

        public void Clear()
        {
            m_eventsCount = 0;
        }

        public bool IsDone()
        {
            return m_timestamp == m_durationInSamples;
        }

        public void Initialize()
        {
            // Call this after adding events; the length is the latest ending position among them.
            m_timestamp = 0;
            m_durationInSamples = GetCalculateDurationInSamples();
        }

        public float Tick(Random random)
        {
            // One noise sample per tick is shared by every active event.
            float noise = (float)random.NextDouble() * 2.0f - 1.0f;
            float signal = 0.0f;
            for (int i = 0; i < m_eventsCount; i++)
            {
                if (m_events[i].IsPlaying(m_timestamp) && !m_events[i].IsDone())
                    signal += m_events[i].Tick(noise);
            }
            ++m_timestamp;
            return signal;
        }

        private int GetCalculateDurationInSamples()
        {
            int max = 0;
            for (int i = 0; i < m_eventsCount; i++)
            {
                max = Math.Max(max, m_events[i].GetEndingPosition());
            }
            return max;
        }
    }
}
