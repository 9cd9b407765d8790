/*
 * Synthesizes one mud footstep from a TriOsc whose frequency is swept by envelopes, mixed with a
 * TriClouds source and shaped by heel and toe amplitude envelopes. Init fetches an InitData preset
 * for the movement and shoe type from ShoesDataFactory. It then builds the cloud, the amplitude
 * envelopes and the frequency envelopes, adding the toe ones only in Quality mode. Each Tick
 * advances the envelope lists by one sample, removes finished envelopes and soft-clips the mix;
 * the step is done once the amplitude list is empty.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class FootstepsMud : FootstepsVoice
    {
        /// <summary>
        /// Preset values for one step. Both envelope arrays are (time, level) pairs, with times at
        /// even indices and levels at odd indices.
        /// </summary>
        public class InitData
        {
            public float[] ToeEnv;
            public float[] HeelEnv;
            public float Density = 900.0f;
            public float AmplitudeInDB = -7;
            public float Frequency = 200.0f;
            public float ToePitchScale = 1.0f;

            /// <summary>
            /// Stretches both curves in time by touching only the even entries; a scale of 0.5
            /// halves every point's time.
            /// </summary>
            public void RescaleEnvelope(float scale)
            {
                for (int i = 0; i < ToeEnv.Length; i += 2)
                    ToeEnv[i] *= scale;

                for (int i = 0; i < HeelEnv.Length; i += 2)
                    HeelEnv[i] *= scale;
            }

            /// <summary>
            /// Scales only the toe levels, the odd entries, and leaves the toe timing alone.
            /// </summary>
            public void ScaleToeEnvelope(float scale)
            {
                for (int i = 1; i < ToeEnv.Length; i += 2)
                    ToeEnv[i] *= scale;
            }
            
            /// <summary>
            /// Index 3 is the level of the second (time, level) pair, so the array needs at least
            /// four entries.
            /// </summary>
            public void RescaleHeelAttack(float scale)
            {
                HeelEnv[3] *= scale;
            }

            public void RescaleToeAttack(float scale)
            {
                ToeEnv[3] *= scale;
            }
        }

        /// <summary>
        /// In the full mix its frequency is overwritten every sample while m_freqEnv has entries.
        /// After the last one finishes, it keeps the last value set.
        /// </summary>
        private TriOsc              m_triOsc;
        private TriClouds           m_clouds;
        private List<PolyphonicVoice>    m_impactAmpEnv;
        /// <summary>
        /// Heel curve, then the toe curve in Quality mode. Their outputs are summed into one
        /// frequency, so overlapping heel and toe sweeps add together.
        /// </summary>
        private List<PolyphonicVoice>    m_freqEnv;
        private Random              m_random;
        private float               m_lastAmplitude;
        private float               m_duration;

        public override bool IsDone { get { return m_impactAmpEnv == null || m_impactAmpEnv.Count == 0; }}
        public override float LastAmplitude { get { return m_lastAmplitude; } }

        public FootstepsMud()
        {
        }

        public override float GetDuration()
        {
            return m_duration;
        }

        public override void Init(Random random, FootstepsBuilderData data)
        {
            // Fetched first because InitCloud, InitAmpEnv and InitFreqEnv all read it.
            InitData initData = ShoesDataFactory.GetFootstepsMudInitData(data.Movement, data.Shoes, data);

            m_random = random;
            m_lastAmplitude = 0;

            m_triOsc = new TriOsc(data.SampleRate, 1000);

            InitCloud(data, initData);
            InitAmpEnv(data, initData);
            InitFreqEnv(data, initData);

            // Toe onset in seconds plus the duration of the last impact envelope: the toe envelope
            // in Quality mode, the heel one otherwise.
            m_duration = data.ToeDelaySample / data.SampleRate;
            m_duration += ((AADDREnvelope)m_impactAmpEnv.Last()).GetDuration();
        }

        public override float Tick()
        {
            switch(Mode)
            {
                case ProcessingMode.Quality:
                return GenerateFullFootsteps();

                case ProcessingMode.Speed:
                return GenerateHalfFootsteps();

                default:
                return GenerateFullFootsteps();
            }
        }
        
        private float GenerateFullFootsteps()
        {            
            float cloudImpact;
            float env;

            // Once both frequency envelopes are gone, the oscillator keeps its last frequency
            // instead of being set to 0.
            if (m_freqEnv.Count > 0)
            {
                float trigFreq = ProcessEnvelope(m_freqEnv);
                m_triOsc.SetFrequency(trigFreq);
            }

            env = ProcessEnvelope(m_impactAmpEnv);
            cloudImpact = m_clouds.Tick();
            float triValue = m_triOsc.Tick();
            
            m_lastAmplitude = env;
                        
            // The cloud output both scales the oscillator (1 + cloud) and adds itself, and the
            // impact envelope shapes the sum. For example, tri 0.5, cloud 0.2 and env 0.8 give
            // (0.6 + 0.2) * 0.8 = 0.64, clipped to 0.64 / 1.64, about 0.39.
            float signal = (triValue * (1.0f + cloudImpact) + cloudImpact) * env;
            return signal / (System.Math.Abs(signal) + 1.0f);
        }

        private float GenerateHalfFootsteps()
        {
            // Speed mode leaves the oscillator and the frequency envelopes untouched and keeps
            // only the cloud layer.
            float env = ProcessEnvelope(m_impactAmpEnv);
            float cloudImpact = m_clouds.Tick();

            m_lastAmplitude = env;
            
            float signal = cloudImpact * env;
            return signal / (System.Math.Abs(signal) + 1.0f);
        }

        private float ProcessEnvelope(List<PolyphonicVoice> prototypes)
        {
            float env = 0;
            // Walking backwards keeps RemoveAt from skipping entries; a finished envelope still
            // contributes its final value.
            for (int i = prototypes.Count - 1; i > -1; i--)
            {
                env += prototypes[i].Tick();
                if (prototypes[i].IsDone)
                    prototypes.RemoveAt(i);
            }

            return env;
        }

        private void InitAmpEnv(FootstepsBuilderData data, InitData initData)
        {
            m_impactAmpEnv = new List<PolyphonicVoice>() { GetHeelAmpEnv(data, initData) };

            if (Mode == ProcessingMode.Quality)
                m_impactAmpEnv.Add(GetToeAmpEnv(data, initData));
        }

        private AADDREnvelope GetHeelAmpEnv(FootstepsBuilderData data, InitData initData)
        {
            AADDREnvelope retVal = new AADDREnvelope();
            retVal.SetPoints(initData.HeelEnv);
            retVal.Init(data.SampleRate);
            return retVal;
        }

        private AADDREnvelope GetToeAmpEnv(FootstepsBuilderData data, InitData initData)
        {
            AADDREnvelope retVal = new AADDREnvelope();
            retVal.SetPoints(initData.ToeEnv);
            retVal.Delay = data.ToeDelaySample;
            retVal.Init(data.SampleRate);
            return retVal;
        }

        private void InitFreqEnv(FootstepsBuilderData data, InitData initData)
        {
            m_freqEnv = new List<PolyphonicVoice>() { GetHeelFreqEnv(data) };

            if (Mode == ProcessingMode.Quality)
                m_freqEnv.Add(GetToeFreqEnv(data, initData));
        }

        private AADDREnvelope GetHeelFreqEnv(FootstepsBuilderData data)
        {
            float pitch = data.Pitch;
            float scuff = data.Scuff * 0.02f;

            AADDREnvelope freqEnv = new AADDREnvelope();
            // Levels are frequencies scaled by Pitch. At Pitch 1 the heel sweep goes 700, 200,
            // 101, 900, 4205 and ends at 6000, while Pitch 0 holds it at 0. Scuff adds 0.02 per
            // unit to every time except A2 and D1.
            freqEnv.SetA1(0.018f + scuff, 700 * pitch);
            freqEnv.SetA2(0.050f,         200 * pitch);
            freqEnv.SetD1(0.093f,         101 * pitch);
            freqEnv.SetD2(0.103f + scuff, 900 * pitch);
            freqEnv.SetR(0.110f + scuff, 4205 * pitch);
            freqEnv.SetEnd(0.120f + scuff, 6000 * pitch);
            freqEnv.Init(data.SampleRate);
            return freqEnv;
        }

        private AADDREnvelope GetToeFreqEnv(FootstepsBuilderData data, InitData initData)
        {
            // The preset's ToePitchScale multiplies the toe sweep on top of Pitch. This sweep is
            // much shorter, ending at 0.021 plus scuff against the heel's 0.120.
            float pitch = data.Pitch * initData.ToePitchScale;
            float scuff = data.Scuff * 0.02f;

            AADDREnvelope freqEnv = new AADDREnvelope();
            freqEnv.SetA1(0.001f,         1000 * pitch);
            freqEnv.SetA2(0.0022f,         350 * pitch);
            freqEnv.SetD1(0.006f,          500 * pitch);
            freqEnv.SetD2(0.010f + scuff, 2175 * pitch);
            freqEnv.SetR(0.016f + scuff,  6275 * pitch);
            freqEnv.SetEnd(0.021f + scuff,8000 * pitch);
            freqEnv.Delay = data.ToeDelaySample;
            freqEnv.Init(data.SampleRate);
            return freqEnv;
        }
        
        private void InitCloud(FootstepsBuilderData data, InitData initData)
        {
            float scuff = data.Scuff;
            float pitch = data.Pitch;

            // The preset's Density and AmplitudeInDB are the centres at Scuff 0. FreqMinFreq rises
            // from 100 at Pitch 0 to 200 at Pitch 1.
            m_clouds = new TriClouds
            {
                AmpMean = initData.AmplitudeInDB + scuff*5,
                AmpStd  = 30 - scuff*5,

                DensityMean = initData.Density + scuff*900,
                DensityStd  = 280 + scuff*300,

                DurationMean = 0.0028f + scuff*0.0003f,
                DurationStd  = 0.001f,

                FreqMean    = initData.Frequency + pitch*1500,
                FreqStd     = 190 + pitch*1400,
                FreqMinFreq = 100 + 100* pitch,

                ImpactPercentage = 1.0f,

                DB = true
            };

            m_clouds.Init(data.SampleRate, m_random);
        }

        /// <summary>
        /// The TriClouds source and the TriOsc are not rewound here.
        /// </summary>
        public override void Reset()
        {
            foreach(var prototype in m_impactAmpEnv)
                ((AADDREnvelope)prototype).Reset();

            foreach (var prototype in m_freqEnv)
                ((AADDREnvelope)prototype).Reset();
        }
    }


}
