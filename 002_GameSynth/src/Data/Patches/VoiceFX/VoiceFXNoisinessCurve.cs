/*
 * Produces a modulation curve that follows the noisiness of a supplied audio buffer.
 * UpdateSettings must run before Initialize, because the Noisiness analyzer is built from the
 * fields it sets. Process then feeds the analyzer the block of source samples that matches the
 * current buffer and ramps the output linearly from the previous reading to the new one. Terminate
 * disposes the analyzer and releases the audio.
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
    public class VoiceFXNoisinessCurve : VoiceFXModulator
    {
        Noisiness m_noisinessAnalyzer;

        const int CEPSTRUM_LEN = 4;

        uint m_winSize = 512;
        uint m_hopSize = 256;
        float m_noiseFloor = 0.031622775f;
        /// <summary>
        /// Stays 0 until UpdateSettings assigns it.
        /// </summary>
        float m_sensitivity;

        float[] m_inputAudio;

        float m_lastValue;

        public VoiceFXNoisinessCurve()
            : base()
        {
            m_name = "Noisiness Curve";
        }

        public override bool Initialize()
        {
            m_noisinessAnalyzer = new Noisiness(m_winSize, m_hopSize, m_sensitivity, m_noiseFloor, CEPSTRUM_LEN);
            // Starting from 0 means the first buffer ramps up from zero.
            m_lastValue = 0;

            return true;
        }

        public override void Process(float[] modulationBuffer, double playbackPosition/* in normalized form. 0 to 1 */, int a2kRate)
        {
            // For example, a 64-entry buffer at a2kRate 32 needs 2048 source samples.
            int calcutationLengthOfSamples = modulationBuffer.Length * a2kRate;
            int sampleIndex = (int)(m_inputAudio.Length * playbackPosition);

            // The read is clamped to the end of the audio. Any shortfall is made up with zero
            // samples below, so the analyzer always receives a full block.
            int endIndex = Math.Min(sampleIndex + calcutationLengthOfSamples, m_inputAudio.Length);
            int actualCount = 0;

            while (sampleIndex < endIndex)
            {
                m_noisinessAnalyzer.Tick(m_inputAudio[sampleIndex++]);
                actualCount++;
            }

            // this is for the last part
            for (; actualCount < calcutationLengthOfSamples; actualCount++)
            {
                m_noisinessAnalyzer.Tick(0);
            }

            float si_noisiness = (float)m_noisinessAnalyzer.GetNoisiness();

            // The ramp ends exactly on the new reading. For 4 entries going from 0 to 0.8 the
            // buffer becomes 0.2, 0.4, 0.6, 0.8.
            float ratio = 1.0f / modulationBuffer.Length;
            for (int i = 0; i < modulationBuffer.Length; i++)
            {
                modulationBuffer[i] = Interpolation.Linear(m_lastValue, si_noisiness, (i + 1) * ratio);
            }
            
            m_lastValue = si_noisiness;
        }

        public override bool Terminate()
        {
            if (m_noisinessAnalyzer != null)
                m_noisinessAnalyzer.Dispose();

            m_noisinessAnalyzer = null;
            m_inputAudio = null;
            return true;
        }

        public void UpdateSettings(DSP.NoisinessAnalysisSetting noisinessAnalysisSetting, float[] inputAudio)
        {
            m_inputAudio = inputAudio;

            m_winSize = noisinessAnalysisSetting.FrameSize;

            m_noiseFloor = noisinessAnalysisSetting.NoiseFloor * 0.25f;
            m_sensitivity = noisinessAnalysisSetting.Sensitivity;

            // The interval is given in seconds; 0.01 s at 48000 Hz gives a hop of 480 samples.
            m_hopSize = (uint)(noisinessAnalysisSetting.IntervalInSecond * Globals.Settings.SampleRate);
        }
    }
}
