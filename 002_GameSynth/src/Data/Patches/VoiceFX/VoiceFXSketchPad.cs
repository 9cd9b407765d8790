/*
 * Turns a value set from outside through CurrentSketchValue into a modulation curve, ramping each
 * buffer linearly from the previous value to the current one.
 */
using GameSynth.Export;
using GameSynth;
using GameSynth.Data.Patches;
using GameSynth.DSP;

using tsugiFeatureExtractionCSharp;

namespace GameSynth.Data.Patches.VoiceFX
{
    public class VoiceFXSketchPad : VoiceFXModulator
    {
        float m_currentSketchValue;

        public float CurrentSketchValue
        {
            get { return m_currentSketchValue; }
            set { m_currentSketchValue = value; }
        }

        float m_lastValue;

        public override bool Initialize()
        {
            // Starting from the current value avoids a ramp from zero on the first buffer.
            m_lastValue = m_currentSketchValue;
            return true;
        }

        /// <summary>
        /// Ignores playbackPosition and a2kRate; the final entry always equals the current value.
        /// </summary>
        public override void Process(float[] modulationBuffer, double playbackPosition/* in normalized form. 0 to 1 */, int a2kRate)
        {
            float ratio = 1.0f / modulationBuffer.Length;
            for (int i = 0; i < modulationBuffer.Length; i++)
            {
                modulationBuffer[i] = Interpolation.Linear(m_lastValue, m_currentSketchValue, (i + 1) * ratio);
            }

            m_lastValue = m_currentSketchValue;
        }

        public override bool Terminate()
        {
            return true;
        }

    }
}
