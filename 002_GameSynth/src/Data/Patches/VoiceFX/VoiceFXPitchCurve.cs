/*
 * Produces a modulation curve from the detected pitch of a supplied audio buffer. UpdateSettings
 * must run before Initialize, which builds a PitchFollower from its fields. Process feeds one
 * block of source samples per buffer (zero-padded past the end), maps the detected pitch into a
 * normalised value and ramps linearly to it from the previous value. Terminate disposes the
 * follower and releases the audio.
 */
using System;
using System.Linq;
using GameSynth.Export;
using GameSynth;
using GameSynth.Data.Patches;
using GameSynth.DSP;

using tsugiFeatureExtractionCSharp;

namespace GameSynth.Data.Patches.VoiceFX
{
    public class VoiceFXPitchCurve : VoiceFXModulator
    {
        float[] m_inputAudio;

        PitchFollower m_pitchFollower;

        uint m_winSize;
        uint m_hopSize;
        float m_noiseFloor;
        float m_sensitivity;

        float m_minPitch;
        float m_maxPitch;

        float m_range;
        float m_lastValue;

        public override bool Initialize()
        {
            m_lastValue = 0;
            // Used as the divisor that normalises pitch in Process.
            m_range = m_maxPitch - m_minPitch;
            m_pitchFollower = new PitchFollower(m_winSize, m_hopSize, m_minPitch, m_maxPitch, (uint)Globals.Settings.SampleRate, m_sensitivity, m_noiseFloor);
            return true;
        }

        public override void Process(float[] modulationBuffer, double playbackPosition/* in normalized form. 0 to 1 */, int a2kRate)
        {
            int calcutationLengthOfSamples = modulationBuffer.Length * a2kRate;

            // The playback fraction is turned into a source sample index; 0.5 over 96000 samples
            // starts at index 48000.
            int sampleIndex = (int)(m_inputAudio.Length * playbackPosition);

            int endIndex = Math.Min(sampleIndex + calcutationLengthOfSamples, m_inputAudio.Length);
            int actualCount = 0;

            while (sampleIndex < endIndex)
            {
                m_pitchFollower.Tick(m_inputAudio[sampleIndex++]);

                actualCount++;
            }

            // this is for the last part
            for (; actualCount < calcutationLengthOfSamples; actualCount++)
            {
                m_pitchFollower.Tick(0);
            }

            // Example with MinPitch 80, MaxPitch 880 and a detected pitch of 480: (480 − 80) / 800
            // = 0.5. Readings below the minimum clamp to 0, and readings above the maximum give
            // values over 1.
            float sx_pitch = (float)(Math.Max(m_pitchFollower.GetPitch(), m_minPitch) - m_minPitch) / m_range;

            float ratio = 1.0f / modulationBuffer.Length;
            for (int i = 0; i < modulationBuffer.Length; i++)
            {
                modulationBuffer[i] = Interpolation.Linear(m_lastValue, sx_pitch, (i + 1) * ratio);
            }

            // The next buffer ramps from this reading.
            m_lastValue = sx_pitch;
        }

        public override bool Terminate()
        {
            if (m_pitchFollower != null)
                m_pitchFollower.Dispose();

            m_pitchFollower = null;
            m_inputAudio = null;

            return true;
        }

        public void UpdateSettings(DSP.PitchAnalysisSetting pitchAnalysisSetting, float[] inputAudio)
        {
            m_inputAudio = inputAudio;

            m_winSize = pitchAnalysisSetting.FrameSize;

            m_noiseFloor = pitchAnalysisSetting.NoiseFloor * 0.34f;
            // Maps the setting linearly: 0 becomes 0.6 and 1 becomes 1.0.
            m_sensitivity = pitchAnalysisSetting.Sensitivity * 0.4f + 0.6f;

            // The interval in seconds becomes a hop in samples at the project sample rate.
            m_hopSize = (uint)(pitchAnalysisSetting.IntervalInSecond * Globals.Settings.SampleRate);

            m_minPitch = pitchAnalysisSetting.MinPitch;
            m_maxPitch = pitchAnalysisSetting.MaxPitch;
        }
    }
}
