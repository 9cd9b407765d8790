/*
 * Synthesizes one leaves footstep from a single FootstepsGranularWithCDF grain voice. Init sets
 * its grain envelopes, frequencies and density from per-shoe leaves data and from the builder's
 * pitch, speed and scuff. Mode has to be set before Init because it changes the grain density.
 * Tick passes grain samples through a soft clipper and marks the voice done on the first call
 * after the grain voice has finished.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    internal class FootstepsLeaves : FootstepsVoice
    {
        private FootstepsGranularWithCDF m_grainHeel;
        private bool m_isDone;

        private float m_lastAmplitude;

        public override Boolean IsDone { get { return m_isDone; } }
        public override float LastAmplitude { get { return m_lastAmplitude; } }

        public override float GetDuration()
        {
            if(m_grainHeel==null)
            {
                return 0;
            }
            return m_grainHeel.Duration;
        }
        /// <summary>
        /// Per-shoe scaling returned by ShoesDataFactory. HeelFrequencyScale multiplies pitch,
        /// HeelQScale shifts the envelope timing, HeelAttack scales the envelope peaks and
        /// DurationScale stretches the envelope times.
        /// </summary>
        public class InitData
        {
            public float HeelFrequencyScale;

            public float HeelQScale;

            public float HeelAmplitude = 1;

            public float HeelAttack = 1;

            public float DurationScale=1;
        }
        public override void Init(System.Random random, FootstepsBuilderData data)
        {
            var iData= ShoesDataFactory.GetLeavesInitData(data.Shoes, data.Movement, data);

            float sampleRate = data.SampleRate;
            float pitch = data.Pitch * iData.HeelFrequencyScale;
            float speedScale = data.SpeedScale;
            float scuff = data.Scuff;
            

            // Scuff pushes the envelopes later and HeelQScale pulls them earlier, with a floor of
            // -0.05. For example, scuff 0 and HeelQScale 2 give -0.086, which is clamped to -0.05,
            // while scuff 1 and HeelQScale 1 give 0.057.
            float timeOffset = 0.1f * scuff - .043f* iData.HeelQScale;
            if (timeOffset < 0.05f * -1)
            {
                timeOffset = 0.05f * -1;
            }
            // Density is 54 in Quality mode and 40 otherwise, plus 20 per unit of scuff;
            // MaxOnsetPosition grows as SpeedScale shrinks.
            m_grainHeel = new FootstepsGranularWithCDF(random)
            {
                Amp = (1 - scuff * .07f) * iData.HeelAmplitude,
                AmplitudeVar = .3f,

                Density = (Mode == ProcessingMode.Quality ?  54 : 40) + 20 * scuff,

                MaxOnsetPosition = 0.1f / speedScale + scuff * 0.2f + 0.4f,
                QMean = 1.2f - 0.13f * scuff,
                QVar = 0.1f,

                MaxSize = 3,
            };
            // These two values pair by index with the two envelope arrays added below.
            m_grainHeel.EnvelopesCDF.Add(0.8f);
            m_grainHeel.EnvelopesCDF.Add(0.2f);
            // Each array alternates a time and a level. Every time is shifted by timeOffset and
            // scaled by DurationScale, and the peak level is HeelAttack; with timeOffset 0 and
            // DurationScale 2 the peak here falls at 0.26435.
            m_grainHeel.Envelopes.Add(new float[]{
                (0.115f+timeOffset)*iData.DurationScale, 0.274436f,
                (0.132175f+timeOffset)*iData.DurationScale, 1*iData.HeelAttack,
                (0.142f+timeOffset)*iData.DurationScale, 0.366253f,
                (0.16225f+timeOffset)*iData.DurationScale, 0.185037f,
                (0.18225f+timeOffset)*iData.DurationScale, 0.0925370f,
                (0.302f+timeOffset)*iData.DurationScale, 0.0f
            });
            m_grainHeel.Envelopes.Add(new float[]{
                (0.06125f+timeOffset)*iData.DurationScale, 0.477951f,
                (0.115f+timeOffset)*iData.DurationScale, 1*iData.HeelAttack,
                (0.13275f+timeOffset)*iData.DurationScale, 0.269393f,
                (0.24f+timeOffset)*iData.DurationScale, 0.130000f,
                (0.3115f+timeOffset)*iData.DurationScale, 0.000158f,
                (0.34175f+timeOffset)*iData.DurationScale, 0.0f
            });

            // Three grain frequencies pair by index with these three values, and all of them scale
            // with pitch.
            m_grainHeel.FreqCDF.AddRange(new[] { 
                0.19427560f, 
                0.29123930f,
                0.51448506f
            });
            m_grainHeel.Frequencies.AddRange(new[]{ 
                9257.8125f * pitch, 
                1535.15625f * pitch, 
                5894.53130f * pitch
            });

            m_grainHeel.Init(sampleRate);
            m_isDone = false;
        }

        public override float Tick()
        {
            // Done is latched only here, so IsDone stays false until Tick runs once after the
            // grains finish.
            if (m_grainHeel.IsDone)
            {
                m_isDone = true;
                return 0;
            }

            float signal = m_grainHeel.Tick();
            m_lastAmplitude = m_grainHeel.LastEnvelopeValue;
            
            // signal / (|signal| + 1) keeps the output inside (-1, 1): 1 becomes 0.5, 3 becomes
            // 0.75 and -1 becomes -0.5.
            return signal / (Math.Abs(signal) + 1);
        }
        public override void Reset()
        {
        }
    }
}
