/*
 * Synthesizes one metal footstep. A triangle oscillator follows summed frequency envelopes and is
 * scaled by impact envelopes; in Quality mode TriClouds noise is mixed in, then the result runs
 * through waveguide resonators and a soft clipper. Toe envelopes are added only in Quality mode,
 * so Mode must be set before Init. Every Tick advances the envelope lists and drops envelopes that
 * report done; the voice is done once the impact list is empty. Init order matters: the random
 * source must be stored before the cloud setup, and the impact list must exist before the duration
 * is computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP
{
    using System;
using System.Collections.Generic;
using System.Linq;

    internal class FootstepsMetal : FootstepsVoice
    {

        /// <summary>
        /// Created at 300, but both generate methods overwrite its frequency every sample.
        /// </summary>
        private TriOsc m_triOsc;
        private TriClouds m_clouds;

        // Waveguides
        private Waveguide1D m_wgLow;
        private Waveguide1D m_wgHigh;
        private Waveguide1D m_wgPost;

        // Envelopes
        private List<PolyphonicVoice> m_impactAmpEnv;
        /// <summary>
        /// The envelope lists hold the live heel envelope and, in Quality mode, the toe envelope;
        /// ProcessEnvelope sums their outputs per sample.
        /// </summary>
        private List<PolyphonicVoice> m_freqEnv;
        private List<PolyphonicVoice> m_cloudAmpEnv;

        private Random m_random;
        private float m_lastAmplitude;
        private float m_duration;

        /// <summary>
        /// True before Init and after ProcessEnvelope removes the last impact envelope, even if
        /// frequency or noise envelopes are still in their lists.
        /// </summary>
        public override bool IsDone { get { return m_impactAmpEnv == null || m_impactAmpEnv.Count == 0; } }
        public override float LastAmplitude { get { return m_lastAmplitude; } }

        public override float GetDuration()
        {
            return m_duration;
        }

        public override void Init(Random random, FootstepsBuilderData data)
        {
            m_lastAmplitude = 0;
            m_random = random;
            m_triOsc = new TriOsc(data.SampleRate, 300);

            var shoesData = ShoesDataFactory.GetShoesData(Surfaces.Metal, data.Shoes, data.Movement, data);
            InitCloud(data);
            InitAmpEnv(data, shoesData);
            InitFreqEnv(data, shoesData);
            InitNoiseEnv(data);

            // Toe delay in seconds plus the last impact envelope's length. That last entry is the
            // heel envelope in Speed mode and the toe envelope in Quality mode; for example,
            // ToeDly 2205 at 44100 Hz contributes 0.05 s.
            m_duration = ((float)shoesData.ToeDly) / data.SampleRate;
            m_duration += ((AADDREnvelope)m_impactAmpEnv.Last()).GetDuration();
        }
        public override float Tick()
        {
            switch (Mode)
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
            float freq = ProcessEnvelope(m_freqEnv);
            m_triOsc.SetFrequency(freq);
            float ampImpact = ProcessEnvelope(m_impactAmpEnv);
            float ampNoise = ProcessEnvelope(m_cloudAmpEnv);
            float noise = m_clouds.Tick();
            float osc = m_triOsc.Tick();
            // The sum of impact and noise envelopes is both reported as LastAmplitude and used to
            // scale the noise below.
            m_lastAmplitude = ampImpact + ampNoise;
            float res = osc * ampImpact + noise * m_lastAmplitude;
            // The low and high waveguides run in parallel on the same input and their sum feeds
            // the post waveguide. A fixed gain of 2.137962 and the soft clip x/(|x|+1) then bound
            // the result to (-1, 1).
            res = m_wgPost.Tick(m_wgLow.Tick(res) + m_wgHigh.Tick(res)) * 2.137962f;
            return res / (Math.Abs(res) + 1);
        }

        /// <summary>
        /// Speed path: no noise cloud and no post waveguide; only the impact-scaled oscillator goes
        /// through the two parallel waveguides.
        /// </summary>
        private float GenerateHalfFootsteps()
        {
            float freq = ProcessEnvelope(m_freqEnv);
            m_triOsc.SetFrequency(freq);
            float ampImpact = ProcessEnvelope(m_impactAmpEnv);
            float osc = m_triOsc.Tick();
            m_lastAmplitude = ampImpact;
            float res = osc * ampImpact;
            res = (m_wgLow.Tick(res) + m_wgHigh.Tick(res)) * 2.137962f;
            return res / (Math.Abs(res) + 1);
        }

        #region Envelopes
        /// <summary>
        /// Sums one sample from each envelope and removes those that are done after this tick.
        /// Walking from the end keeps RemoveAt from shifting entries not yet visited, and an empty
        /// list yields 0.
        /// </summary>
        private float ProcessEnvelope(List<PolyphonicVoice> prototypes)
        {
            float amp = 0;
            for (int i = prototypes.Count-1; i > -1; i--)
            {
                var voice = prototypes[i];
                amp += voice.Tick();
                if (voice.IsDone)
                {
                    prototypes.RemoveAt(i);
                }
            }
            return amp;
        }
        private void InitAmpEnv(FootstepsBuilderData data, ShoesData shoesData)
        {
            m_impactAmpEnv = new List<PolyphonicVoice>()
            {
                GetHeelAmpEnv(data, shoesData),
            };
            if (Mode == ProcessingMode.Quality)
            {
                m_impactAmpEnv.Add(GetToeAmpEnv(data, shoesData));
            }
        }
        private AADDREnvelope GetHeelAmpEnv(FootstepsBuilderData data, ShoesData shoesData)
        {
            float scuff = data.Scuff;
            AADDREnvelope env = new AADDREnvelope();
            env.SetPoints(shoesData.HeelEnv);
            env.Init(data.SampleRate);
            return env;
        }
        private AADDREnvelope GetToeAmpEnv(FootstepsBuilderData data, ShoesData shoesData)
        {
            AADDREnvelope toeEnv = new AADDREnvelope();
            toeEnv.SetPoints(shoesData.ToeEnv);
            // The toe amplitude envelope waits ShoesData.ToeDly samples, the same value Init uses
            // for the duration.
            toeEnv.Delay = shoesData.ToeDly;
            toeEnv.Init(data.SampleRate);
            return toeEnv;
        }

        private void InitNoiseEnv(FootstepsBuilderData data)
        {
            m_cloudAmpEnv = new List<PolyphonicVoice>()
            {
                GetHeelNoiseEnv(data),
            };
            if (Mode == ProcessingMode.Quality)
            {
                m_cloudAmpEnv.Add(GetToeNoiseEnv(data));
            }
        }
        private AADDREnvelope GetHeelNoiseEnv(FootstepsBuilderData data)
        {
            float scuff = data.Scuff;
            AADDREnvelope ampNoiseHeelEnv = new AADDREnvelope();
            // Heel noise stages: scuff increases the first argument of the second and third
            // stages, so scuff 1 turns 0.0152 into 0.0252 and 0.023 into 0.038.
            ampNoiseHeelEnv.SetA1(.014f, -.03f);
            ampNoiseHeelEnv.SetA2(0.0152f+scuff*0.01f, 0.25f);
            ampNoiseHeelEnv.SetD1(0.023f + scuff* 0.015f, 0.11f);
            ampNoiseHeelEnv.SetD2(0.061f, 0.004f);
            ampNoiseHeelEnv.SetR(0.097f, 0.001f);
            ampNoiseHeelEnv.SetEnd(0.18000f, 0);
            ampNoiseHeelEnv.Init(data.SampleRate);
            return ampNoiseHeelEnv;
        }
        private AADDREnvelope GetToeNoiseEnv(FootstepsBuilderData data)
        {
            AADDREnvelope ampNoiseToeEnv = new AADDREnvelope();
            ampNoiseToeEnv.SetA1(0.002f, -.007f);
            // The second-stage value grows as SpeedScale falls: SpeedScale 1 gives 0.012 and 0.5
            // gives 0.019.
            ampNoiseToeEnv.SetA2(0.0032f, 0.005f+.007f/data.SpeedScale);
            ampNoiseToeEnv.SetD1(0.009f, 0.004f);
            ampNoiseToeEnv.SetD2(0.034f, 0.003f);
            ampNoiseToeEnv.SetR(0.051f, 0.0025f);
            ampNoiseToeEnv.SetEnd(0.162f, 0);
            // The toe noise envelope takes its delay from the builder's ToeDelaySample.
            ampNoiseToeEnv.Delay = data.ToeDelaySample;
            ampNoiseToeEnv.Init(data.SampleRate);
            return ampNoiseToeEnv;
        }

        private float FreqToCM(float fc)
        {
            // Divides 34029 by the frequency, so 250 gives about 136.1 and 1000 gives about 34.0.
            return 34029 / fc;
        }
        /// <summary>
        /// Each waveguide length comes from FreqToCM of a fixed frequency plus a quarter of the
        /// shoe heel frequency; with baseFreq 400 the inputs are 250, 1100 and 4100. Only the post
        /// waveguide's third argument follows data.Pitch.
        /// </summary>
        private void InitWaveguide(FootstepsBuilderData data,float baseFreq)
        {
            float sampleRate =data.SampleRate;
            float l = FreqToCM(150 + baseFreq * 0.25f);
            m_wgLow = new Waveguide1D(l, l, 1500, 0.1700f, -0.850f, sampleRate, 0.32120F);
            l = FreqToCM(1000 + baseFreq * 0.25f);
            m_wgHigh = new Waveguide1D(l, l, 1800, 0.17860f, -0.097f, sampleRate, 0.77200f);
            l = FreqToCM(4000 + baseFreq * 0.25f);
            m_wgPost = new Waveguide1D(l, l, 2400* data.Pitch, 0.15150f, -0.37f, sampleRate, 0.88231f);
        }

        /// <summary>
        /// The frequency envelopes and the waveguides all derive from the shoe HeelFc, so the
        /// waveguides are built here as well.
        /// </summary>
        private void InitFreqEnv(FootstepsBuilderData data, ShoesData shoesData)
        {
            var baseFreq = shoesData.HeelFc;
            m_freqEnv = new List<PolyphonicVoice>()
            {
                GetHeelFreqEnv(data, baseFreq),
            };
            if (Mode == ProcessingMode.Quality)
            {
                m_freqEnv.Add( GetToeFreqEnv(data, baseFreq) );
            }

            InitWaveguide(data, baseFreq);
        }
        /// <summary>
        /// Multipliers of baseFreq for the six heel stages, A1 through End, in order. With baseFreq
        /// 400 the stages target 396, 646.16, 576.8, 481.2, 462.4 and 240.
        /// </summary>
        private static readonly float[] HEEL_FREQ_RATIOS = new float[] { 0.990f, 1.61540f, 1.4420f, 1.203f, 1.15600f, 0.60000f };
        private AADDREnvelope GetHeelFreqEnv(FootstepsBuilderData data, float baseFreq)
        { 
            AADDREnvelope freqHeelEnv = new AADDREnvelope();
            freqHeelEnv.SetA1(0.002f, baseFreq * HEEL_FREQ_RATIOS[0]);
            // Scuff adds to the second stage's first argument, so scuff 1 turns 0.0032 into
            // 0.0092.
            freqHeelEnv.SetA2(0.0032f + data.Scuff*0.006f, baseFreq * HEEL_FREQ_RATIOS[1]);
            freqHeelEnv.SetD1(0.010f, baseFreq * HEEL_FREQ_RATIOS[2]);
            freqHeelEnv.SetD2(0.012f, baseFreq * HEEL_FREQ_RATIOS[3]);
            freqHeelEnv.SetR(0.022f, baseFreq * HEEL_FREQ_RATIOS[4]);
            freqHeelEnv.SetEnd(0.062f, baseFreq * HEEL_FREQ_RATIOS[5]);
            freqHeelEnv.Init(data.SampleRate);
            return freqHeelEnv;
        }
        /// <summary>
        /// Toe stage multipliers: with baseFreq 400 the toe sweeps 480, 456, 280, 271.2, 200 and
        /// 136.
        /// </summary>
        private static readonly float[] TOE_FREQ_RATIOS = new float[] { 1.2f, 1.14f, .7f, 0.678f, .50f, 0.34f };
        private AADDREnvelope GetToeFreqEnv(FootstepsBuilderData data,float baseFreq )
        {
            AADDREnvelope freqToeEnv = new AADDREnvelope();
            freqToeEnv.SetA1(0.0015f, baseFreq * TOE_FREQ_RATIOS[0]);
            freqToeEnv.SetA2(0.0020f, baseFreq * TOE_FREQ_RATIOS[1]);
            freqToeEnv.SetD1(0.008f, baseFreq * TOE_FREQ_RATIOS[2]);
            freqToeEnv.SetD2(0.010f, baseFreq * TOE_FREQ_RATIOS[3]);
            freqToeEnv.SetR(0.022f, baseFreq * TOE_FREQ_RATIOS[4]);
            freqToeEnv.SetEnd(0.0620f, baseFreq * TOE_FREQ_RATIOS[5]);
            freqToeEnv.Delay = data.ToeDelaySample;
            freqToeEnv.Init(data.SampleRate);
            return freqToeEnv;
        }
        #endregion

        private void InitCloud(FootstepsBuilderData data)
        {
            float scuff = data.Scuff;
            float pitch = data.Pitch;
            // Grain amplitude, density and frequency spread rise with scuff, and the centre
            // frequency rises with pitch. For example, pitch 1 gives FreqMean 1100 and scuff 1
            // gives DensityMean 800.
            m_clouds = new TriClouds()
            {
                AmpMean = 0.09095f + scuff * 0.0123f,
                AmpStd = 0.00199f + scuff * 0.0028f,

                DensityMean = 500 + scuff * 300,
                DensityStd = 50,

                DurationMean = 0.0034f,
                DurationStd = 0.00004f,

                FreqMean = 670 + 430 * pitch,
                FreqStd = 49.9f + scuff * 30,

                ImpactPercentage = 1,
                DB=false
            };
            m_clouds.Init(data.SampleRate, m_random);
        }

        public override void Reset()
        {
            // The cast holds because every envelope builder here creates AADDREnvelope instances.
            foreach (var v in m_impactAmpEnv)
            {
                ((AADDREnvelope)v).Reset();
            }
            foreach (var v in m_freqEnv)
            {
                ((AADDREnvelope)v).Reset();
            }
            foreach (var v in m_cloudAmpEnv)
            {
                ((AADDREnvelope)v).Reset();
            }
        }
    }
}
