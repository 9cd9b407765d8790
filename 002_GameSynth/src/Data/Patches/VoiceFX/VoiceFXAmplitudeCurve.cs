/*
 * Turns a stored audio buffer into a smoothed control signal that follows its loudness.
 * UpdateSettings supplies the audio and analysis settings, Initialize builds the envelope follower
 * from them, and each Process call feeds the follower one control block of audio, scales its
 * reading by a running maximum and ramps the output toward it.
 */
using System;
using System.Linq;
using tsugiFeatureExtractionCSharp;
using GameSynth.DSP;
namespace GameSynth.Data.Patches.VoiceFX
{
    /// <summary>
    /// Represents a modulator that outputs the amplitude of a wave file.
    /// </summary>
    public class VoiceFXAmplitudeCurve : VoiceFXModulator
    {
        public VoiceFXAmplitudeCurve()
        {
            m_name = "Amplitude Curve";
        }
        public override bool Initialize()
        {
            m_envelopeFollower = new EnvelopeFollower(m_winSize, m_hopSize, m_noiseFloor);
            m_lastValue = 0.0f;
            // The running maximum never starts below 0.031622775, so the division in Process is
            // never by zero.
            m_maxValue = Math.Max(m_noiseFloor, 0.031622775f);
            return true;
        }

        public override void Process(float[] modulationBuffer, double playbackPosition, int a2kRate)
        {
            // Each output slot covers a2kRate audio samples. Past the end of the audio the
            // follower is fed zeros, so it always advances by this full count.
            int targetLength = modulationBuffer.Length * a2kRate;
            int currentIndex = (int)(m_inputAudio.Length * playbackPosition);
            int maxIndex = Math.Min(currentIndex + targetLength, m_inputAudio.Length);
            int amplitudesCalculated = 0;
            while (currentIndex < maxIndex)
            {
                m_envelopeFollower.Tick(m_inputAudio[currentIndex++]);
                ++amplitudesCalculated;
            }
            while (amplitudesCalculated < targetLength)
            {
                m_envelopeFollower.Tick(0);
                ++amplitudesCalculated;
            }

            #region Normalization
            float amplitude = (float)m_envelopeFollower.FollowAmplitude();
            // Divides by the maximum before updating it and clamps to 1, then moves the maximum
            // halfway toward the larger value, so the maximum never falls. A max of 0.1 and a
            // reading of 0.3 give output 1 and a new max of 0.2.
            float tempMax = Math.Max(m_maxValue, amplitude);
            amplitude /= m_maxValue;
            amplitude = Math.Min(amplitude, 1.0f);
            m_maxValue = (tempMax + m_maxValue) * 0.5f;
            #endregion //Normalization
            
            // Alpha runs (i + 1) / N, so with 4 slots it is 0.25, 0.5, 0.75 and 1, and the last
            // slot equals the new amplitude.
            float oneOverBufferSize = 1.0f / modulationBuffer.Length;
            for (int i = 0; i < modulationBuffer.Length; ++i)
                modulationBuffer[i] = Interpolation.Linear(m_lastValue, amplitude, (i + 1) * oneOverBufferSize);
            m_lastValue = amplitude;
        }

        public override bool Terminate()
        {
            if(m_envelopeFollower != null)
                m_envelopeFollower.Dispose();
            m_envelopeFollower = null;
            m_inputAudio = null;
            return true;
        }

        public void UpdateSettings(DSP.AmplitudeAnalysisSetting analysisSetting, float[] inputAudio)
        {
            m_inputAudio = inputAudio;
            m_winSize = analysisSetting.FrameSize;
            m_noiseFloor = analysisSetting.NoiseFloor * 0.25f;
            // The hop is converted from seconds to samples: 0.01 s at 44100 Hz gives 441.
            m_hopSize = (uint)(analysisSetting.IntervalInSecond * Globals.Settings.SampleRate);
        }

        #region Private members

        EnvelopeFollower m_envelopeFollower;

        float[] m_inputAudio;

        uint m_winSize = 512;

        uint m_hopSize = 256;
        
        float m_noiseFloor = 0.031622775f;

        float m_lastValue;

        float m_maxValue;

        #endregion //Private members
    }
}
