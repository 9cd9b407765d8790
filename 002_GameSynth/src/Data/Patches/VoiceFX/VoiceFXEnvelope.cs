/*
 * Outputs a user-drawn envelope as a control signal. Initialize takes the point list from the
 * Envelope parameter, and each Process call finds the value at the playback position and ramps the
 * buffer to it from the previous call's value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GameSynth.DSP;
namespace GameSynth.Data.Patches.VoiceFX
{
    /// <summary>
    /// Represents a modulator that outputs the shape of the envelope.
    /// </summary>
    public class VoiceFXEnvelope : VoiceFXModulator
    {
        public VoiceFXEnvelope()
        {
            m_name = "Envelope";
            m_parameters.Add("Envelope", new VoiceFXEnvelopeParameter("Envelope", "Envelope", VoiceFXEnvelopeParameter.EnvelopeTypes.FreeDrawing, Parameter.NoFlags));
        }

        public override bool Initialize()
        {
            m_envPoints = (List<PointF>)m_parameters["Envelope"].Value;
            // The point list must not be empty, since First throws otherwise.
            m_lastValue = m_envPoints.First().Y;
            return true;
        }

        public override void Process(float[] modulationBuffer, double playbackPosition, int a2kRate)
        {
            int count = m_envPoints.Count;
            int bot = 0;
            // This binary search assumes the points are sorted by X and leaves count at the first
            // point whose X exceeds the position. With X values 0, 0.5 and 1 and a position of
            // 0.25, count becomes 1.
            while (count > bot + 1)
            {
                int mid = (count - bot) / 2 + bot;
                if (m_envPoints[mid].X > playbackPosition)
                    count = mid;
                else
                    bot = mid;
            }
            int curve2 = m_envPoints.Count - 1;
            // Past the last point, both indices clamp to it and the value holds its Y.
            int curve1 = Math.Min(count, curve2);
            int curve0 = Math.Min(count - 1, curve2);
            // Equal X values give alpha 0 instead of dividing by zero.
            float alpha = m_envPoints[curve1].X > m_envPoints[curve0].X ?
                ((float)playbackPosition - m_envPoints[curve0].X) / (m_envPoints[curve1].X - m_envPoints[curve0].X) :
                0.0f;
            float amplitude = Interpolation.Linear(m_envPoints[curve0].Y, m_envPoints[curve1].Y, alpha);
            float oneOverBufferSize = 1.0f / modulationBuffer.Length;
            for (int i = 0; i < modulationBuffer.Length; ++i)
                modulationBuffer[i] = Interpolation.Linear(m_lastValue, amplitude, (i + 1) * oneOverBufferSize);
            m_lastValue = amplitude;
        }

        public override bool Terminate()
        {
            m_envPoints = null;
            return true;
        }

        #region Private members

        List<PointF> m_envPoints;

        float m_lastValue;

        #endregion //Private members
    }
}
