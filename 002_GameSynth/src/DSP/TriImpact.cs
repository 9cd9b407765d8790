/*
 * Produces a triangle-oscillator tone shaped by a squared rise-and-fall envelope that lasts
 * Duration seconds. Attack is a fraction of Duration marking the peak, and Init must run before
 * Tick because it builds the oscillator and sets the end and peak sample points.
 */
namespace GameSynth.DSP
{
    class TriImpact
    {
        public float Frequency;
        public float Amplitude;
        public float Attack;
        public float Duration;

        int m_time;
        float m_peak;
        int m_end;
        bool m_isDone;
        TriOsc m_triOsc;

        public TriImpact()
        {
        }
  
        public void Init(float sampleRate)
        {
            m_end = (int)(sampleRate * Duration + .5f);
            // Example: 44100 Hz, Duration 0.1 and Attack 0.2 give m_end 4410 and m_peak 882.
            m_peak = sampleRate * Attack * Duration;
            m_triOsc = new TriOsc(sampleRate, Frequency);
            Reset();
        }

        public bool IsDone { get { return m_isDone; } }

        public void Reset()
        {
            m_time = 0;
            m_isDone = false;
        }

        float GetEnvelope()
        {
            // Past the end the envelope stays 0, so Tick outputs silence.
            if (m_end <= m_time)
            {
                return 0f;
            }
            float a = 0;
            if (m_time < m_peak)
            {
                a = m_time / m_peak;
            }
            else
            {
                // The denominator is a float, so the ratio is a fraction falling linearly from 1
                // at the peak to 0 at the end.
                a = (m_end - m_time) / (m_end - m_peak);
            }
            return a * a;
        }

        public float Tick()
        {
            float a = m_triOsc.Tick();
            // The counter advances before the envelope is read, so the first sample uses m_time =
            // 1.
            m_time++;
            return a * Amplitude * GetEnvelope();
        }

    }
}
