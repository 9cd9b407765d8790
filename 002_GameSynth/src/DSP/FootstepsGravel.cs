/*
 * Synthesizes one gravel footstep, sample by sample, as a heel impact followed by a toe impact.
 * Init picks a shoe preset and a movement preset from the builder data and scales the preset's
 * envelope times by the movement. It then builds an LFN from the heel filter settings, a TriClouds
 * source and two lists of envelopes. Each Tick sums the envelopes still in those lists, multiplies
 * the LFN and cloud outputs by them and soft-clips the result. Mode must be set before Init,
 * because Init adds the toe envelopes only in Quality mode, and Tick reads Mode again to pick the
 * full or reduced mix.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class FootstepsGravel : FootstepsVoice
    {
        /// <summary>
        /// Built from the preset's heel frequency, Q and filter type; only the Quality mix ticks
        /// it.
        /// </summary>
        private LFN                 m_lfn;
        /// <summary>
        /// Its output is scaled by the sum of both envelope lists in either mix.
        /// </summary>
        private TriClouds           m_clouds;
        /// <summary>
        /// Heel envelope first, then the toe envelope in Quality mode. Entries are dropped as they
        /// finish, and an empty list ends the step.
        /// </summary>
        private List<PolyphonicVoice>    m_impactAmpEnv;
        /// <summary>
        /// Cloud gain envelopes, in the same heel-then-toe order. They add to the impact envelopes
        /// to form the gain on the cloud layer, but they never decide IsDone.
        /// </summary>
        private List<PolyphonicVoice>    m_cloudAmpEnv;
        /// <summary>
        /// Shared random source; Init assigns it before the LFN and the cloud receive it.
        /// </summary>
        private Random              m_random;
        /// <summary>
        /// Sum of both envelope lists at the most recent Tick; 0 right after Init.
        /// </summary>
        private float               m_lastAmplitude;
        /// <summary>
        /// Seconds from the start of the step to the end of the last impact envelope, fixed in
        /// Init.
        /// </summary>
        private float               m_duration;

        /// <summary>
        /// Reads only the impact list, so cloud envelopes can still be running when the step
        /// reports done. It is also true before Init, while the list is null.
        /// </summary>
        public override bool        IsDone { get { return m_impactAmpEnv == null || m_impactAmpEnv.Count == 0; }}
        public override float       LastAmplitude { get { return m_lastAmplitude; } }

        public FootstepsGravel()
        {
        }

        public override float GetDuration()
        {
            return m_duration;
        }

        public override void Init(Random random, FootstepsBuilderData data)
        {
            m_random = random;
            m_lastAmplitude = 0;

            ShoesData shoesData = GetShoesData(data);
            MovementData movementData = GetMovementData(data);

            // The movement preset scales the heel and toe levels and the toe delay.
            // Convert.ToInt32 on a float rounds to the nearest integer, with exact halves going to
            // the even neighbour.
            shoesData.HeelAmp *= movementData.HeelAmpScale;
            shoesData.ToeAmp  *= movementData.ToeAmpScale;
            shoesData.ToeDly  = Convert.ToInt32(shoesData.ToeDly * movementData.ToeDlyScale);

            // Envelope arrays hold (time, level) pairs, so stepping by 2 from index 0 touches only
            // the times. HeelAtkScale therefore stretches or shrinks the whole heel curve, not
            // just its attack: for Run, 0.9882 moves a heel point at 0.11 to about 0.1087.
            for (int i = 0; i < shoesData.HeelEnv.Length; i += 2)
                shoesData.HeelEnv[i] *= movementData.HeelAtkScale;
            // The same applies to the toe times: Run's 0.176 turns a toe end point of 0.18 into
            // about 0.0317.
            for (int i = 0; i < shoesData.ToeEnv.Length; i += 2)
                shoesData.ToeEnv[i] *= movementData.ToeAtkScale;


            // m_random must already be assigned here, and InitCloud reads it as well.
            m_lfn = new LFN(shoesData.HeelFc, data.SampleRate, shoesData.HeelQ, shoesData.HeelType, m_random);
            InitCloud(data);
            // InitAmpEnv takes the scaled preset arrays, while InitNoiseEnv writes its own curves
            // from the movement scales.
            InitAmpEnv(data, shoesData);
            InitNoiseEnv(data, movementData);

            // Toe onset in seconds plus the duration reported by the last impact envelope. That
            // envelope is the toe one in Quality mode and the heel one otherwise.
            m_duration = data.ToeDelaySample / data.SampleRate;
            m_duration += ((AADDREnvelope)m_impactAmpEnv.Last()).GetDuration();
        }

        public override float Tick()
        {
            // An unlisted mode renders the full mix. Because Init added toe envelopes only for
            // Quality, that mix then runs without a toe layer.
            switch(Mode)
            {
                case ProcessingMode.Quality:
                return FullFootstepsProcecssing();

                case ProcessingMode.Speed:
                return HalfFootstepsProcecssing();

                default:
                return FullFootstepsProcecssing();
            }
        }

        private float FullFootstepsProcecssing()
        {
            // Each call advances every envelope in both lists by exactly one sample.
            float env = ProcessEnvelope(m_impactAmpEnv);
            float cloudEnv = ProcessEnvelope(m_cloudAmpEnv);
            float cloudImpact = m_clouds.Tick();
            float lfnValue = m_lfn.Tick();

            // LastAmplitude exposes the combined gain before the LFN and cloud signals are
            // applied.
            m_lastAmplitude = env + cloudEnv;
            // The LFN follows only the impact envelope, while the cloud layer follows impact plus
            // cloud gain.
            float signal = lfnValue * env + cloudImpact * m_lastAmplitude;
            // x / (|x| + 1) soft-clips into (-1, 1) without a hard edge: 1 becomes 0.5, 3 becomes
            // 0.75, and 0.1 becomes about 0.091.
            return signal / (System.Math.Abs(signal) + 1.0f);
        }

        private float HalfFootstepsProcecssing()
        {
            float env = ProcessEnvelope(m_impactAmpEnv);
            float cloudEnv = ProcessEnvelope(m_cloudAmpEnv);
            float cloudImpact = m_clouds.Tick();

            m_lastAmplitude = env + cloudEnv;
            // Speed mode drops the LFN layer and keeps only the cloud layer, so no LFN Tick is
            // spent per sample.
            float signal = cloudImpact * m_lastAmplitude;
            return signal / (System.Math.Abs(signal) + 1.0f);
        }

        private float ProcessEnvelope(List<PolyphonicVoice> prototypes)
        {
            float env = 0;
            // Walking backwards lets RemoveAt drop the current entry without shifting the ones
            // still to be visited. A finished envelope still adds its last Tick value before it is
            // removed, and an empty list yields 0.
            for (int i = prototypes.Count - 1; i > -1; i--)
            {
                PolyphonicVoice prototype = prototypes[i];
                env += prototype.Tick();
                if (prototype.IsDone)
                    prototypes.RemoveAt(i);
            }

            return env;
        }

        private void InitAmpEnv(FootstepsBuilderData data, ShoesData shoesData)
        {
            m_impactAmpEnv = new List<PolyphonicVoice>() { GetHeelAmpEnv(data, shoesData) };

            // GetToeAmpEnv gives this envelope a Delay of ToeDelaySample.
            if (Mode == ProcessingMode.Quality)
                m_impactAmpEnv.Add(GetToeAmpEnv(data, shoesData));
        }

        private AADDREnvelope GetHeelAmpEnv(FootstepsBuilderData data, ShoesData shoesData)
        {
            AADDREnvelope retVal = new AADDREnvelope();
            // This is the array Init already rescaled by the movement's time scale.
            retVal.SetPoints(shoesData.HeelEnv);
            retVal.Init(data.SampleRate);
            return retVal;
        }

        private AADDREnvelope GetToeAmpEnv(FootstepsBuilderData data, ShoesData shoesData)
        {
            AADDREnvelope retVal = new AADDREnvelope();
            retVal.SetPoints(shoesData.ToeEnv);
            // Takes the builder's ToeDelaySample, not the preset's ToeDly that Init scaled.
            retVal.Delay = data.ToeDelaySample;
            retVal.Init(data.SampleRate);
            return retVal;
        }

        /**
         * Noise
         */
        private void InitNoiseEnv(FootstepsBuilderData data, MovementData movementData)
        {
            // Mirrors InitAmpEnv: one heel curve, plus a toe curve only in Quality mode.
            m_cloudAmpEnv = new List<PolyphonicVoice>() { GetHeelNoiseEnv(data, movementData) };

            if (Mode == ProcessingMode.Quality)
                m_cloudAmpEnv.Add(GetToeNoiseEnv(data, movementData));
        }

        private AADDREnvelope GetHeelNoiseEnv(FootstepsBuilderData data, MovementData movementData)
        {
            // These curves are written here rather than taken from the shoe preset. Each segment
            // time is scaled by HeelAtkScale and each level by HeelAmpScale, so in this class the
            // movement amplitude scales reach the sound through these levels.
            float heelAtk = movementData.HeelAtkScale;
            float heelAmp = movementData.HeelAmpScale;
            
            AADDREnvelope cloudEnv = new AADDREnvelope();
            cloudEnv.SetA1(0.001f*heelAtk, 0.7f  *heelAmp);
            cloudEnv.SetA2(0.018f*heelAtk, 0.8f  *heelAmp);
            cloudEnv.SetD1(0.025f*heelAtk, 0.25f *heelAmp);
            // Scuff lengthens the second decay. With Walk scales and Scuff 0.5 this point sits at
            // 0.152 + 0.01 = 0.162, while the release stays at 0.199.
            cloudEnv.SetD2((0.152f + data.Scuff*0.02f) * heelAtk, 0.045f*heelAmp);
            cloudEnv.SetR(0.199f*heelAtk, 0.001f *heelAmp);
            // The curve closes at level 0. Its end time also scales with the movement, e.g. 0.240
            // * 0.695 = 0.1668 for Downstairs.
            cloudEnv.SetEnd(0.240f *heelAtk, 0.0f);
            cloudEnv.Init(data.SampleRate);
            return cloudEnv;
        }

        private AADDREnvelope GetToeNoiseEnv(FootstepsBuilderData data, MovementData movementData)
        {
            float toeAtk = movementData.ToeAtkScale;
            float toeAmp = movementData.ToeAmpScale;
                
            AADDREnvelope cloudEnv = new AADDREnvelope();
            cloudEnv.SetA1(0.001f*toeAtk, 0.5f  *toeAmp);
            cloudEnv.SetA2(0.021f*toeAtk, 0.6f  *toeAmp);
            cloudEnv.SetD1(0.035f*toeAtk, 0.145f*toeAmp);
            // The toe's scuff stretch is 0.03 per unit Scuff, against the heel's 0.02.
            cloudEnv.SetD2((0.152f + data.Scuff*0.03f) * toeAtk, 0.029f*toeAmp);
            cloudEnv.SetR(0.209f*toeAtk, 0.005f *toeAmp);
            cloudEnv.SetEnd(0.250f*toeAtk, 0.0f);
            // Same Delay as the toe amplitude envelope, so both toe envelopes start on the same
            // sample.
            cloudEnv.Delay = data.ToeDelaySample;
            cloudEnv.Init(data.SampleRate);
            return cloudEnv;
        }

        private void InitCloud(FootstepsBuilderData data)
        {
            float scuff = data.Scuff;
            float pitch = data.Pitch;

            // With Scuff 0 the cloud amplitude centre is -38 with a spread of 38; Scuff 1 gives
            // -33 and 33. Density runs from 580 to 1080 and its spread from 50 to 150 over the
            // same range. FreqMean rises 160 per unit Pitch, while FreqStd widens with Scuff.
            m_clouds = new TriClouds
            {
                AmpMean = -38 + scuff*5,
                AmpStd  = 38 - scuff*5,

                DensityMean = 580 + scuff*500,
                DensityStd  = 50 + scuff*100,
                
                DurationMean = 0.00131f,
                DurationStd  = 0.00035f,

                FreqMean    = 200 + pitch* 160,
                FreqStd     = 310 + scuff* 150,

                ImpactPercentage = 1.0f,

                DB = true
            };

            // Receives the shared random, so m_random must be set first.
            m_clouds.Init(data.SampleRate, m_random);
        }

        /**
         * Shoes Factory
         */
        private ShoesData GetShoesData(FootstepsBuilderData data)
        {
            // Unlisted shoe types fall back to the sneaker preset.
            switch (data.Shoes)
            {
                case Shoes.Bare:
                return GetBarefeetData(data);

                case Shoes.Boots:
                return GetBootsData(data);

                case Shoes.HighHeels:
                return GetHighHeelsData(data);

                case Shoes.Dress:
                return GetDressShoesData(data);

                case Shoes.Slippers:
                return GetSlippersData(data);

                case Shoes.Sneakers:
                return GetSneakersData(data);

                default:
                return GetSneakersData(data);
            }
        }

        /// <summary>
        /// Each preset builder returns a fresh ShoesData that Init then changes in place. Both
        /// envelopes are six (time, level) pairs. Scuff delays every point after the first: at
        /// Scuff 1 the heel points move by 0.03, the toe's middle points by 0.06 and its last two
        /// by 0.12, so the toe ends at 0.30 instead of 0.18.
        /// </summary>
        public ShoesData GetSneakersData(FootstepsBuilderData data)
        {
            float scuffHalfMs   = data.Scuff * 0.03f;
            float scuffMs       = data.Scuff * 0.06f;
            float toeScuffMs    = scuffMs * 2;
            // settle runs from 1 at Scuff 0 to 0 at Scuff 1, and ToeDly becomes ToeDelaySample *
            // (settle * 0.9 + 0.1), i.e. between 10% and 100% of it. With 4000 samples and Scuff
            // 0.5 that is (int)(2200 + 0.5) = 2200.
            float settle        = 1.0f - data.Scuff;
            float pow2Scuff     = data.Scuff * data.Scuff;
            // Pitch 0 gives 150 and Pitch 1 gives 300. The value goes into HeelFc, which is what
            // the LFN receives.
            float filterFc      = 150f + 150f * data.Pitch;

            ShoesData shoesData = new ShoesData()
            {
                HeelEnv = new float[]
                { 
                    0.0026f,                    0.135668f,
                    0.0045f + scuffHalfMs,      1.0f,
                    0.0080f + scuffHalfMs,      0.1044220f,
                    0.0190f + scuffHalfMs,      0.0461610f,
                    0.0550f + scuffHalfMs,      0.0035522f,
                    0.1100f + scuffHalfMs,      0.0f
                },
                ToeEnv = new float[]
                { 
                    0.0070f,                     0.2751560f,
                    0.0110f + scuffMs,           1.0f,
                    0.0210f + scuffMs,           0.0747600f,
                    0.0630f + scuffMs,           0.0261300f,
                    0.1135f + toeScuffMs,        0.0006136f,
                    0.18f   + toeScuffMs,        0.0f
                },

                ToeDly = (int)(data.ToeDelaySample * (settle * 0.9f + 0.1f) + 0.5f),

                HeelAmp = 1.0f,
                HeelFc = filterFc,
                ModFreq = filterFc * 0.45f,
                HeelType = Biquad.Type.Bandpass,
                HeelQ = 0.937f - data.Scuff * 0.5093f + 0.3f * data.Pitch,

                ToeAmp = 1.0f,
                ToeFc = (155f * pow2Scuff + 120) * data.Pitch,
                ToeType = Biquad.Type.Bandpass,
                ToeQ = 1.035f - pow2Scuff * 0.43f + 0.3f * data.Pitch,

                ModOffset = 1.0f,
                ModDepth = 0.0f
            };

            return shoesData;
        }
        
        public ShoesData GetHighHeelsData(FootstepsBuilderData data)
        {
            // Heel and toe points share one offset of 0.02 per unit Scuff, except the toe's last
            // two points, which move twice as far.
            float scuffMs       = data.Scuff * 0.02f;
            float toeScuffMs    = scuffMs * 2;
            // Squaring Scuff keeps more of the toe delay than in the other presets: Scuff 0.5
            // gives settle 0.75 and a factor of 0.775 rather than 0.55.
            float settle        = 1.0f - data.Scuff * data.Scuff;
            // HeelFc adds 200 per unit Scuff on top of this, so Pitch 0.5 with Scuff 0.5 gives
            // 427.5 + 100 = 527.5.
            float filterFc      = 300f + 255f * data.Pitch;

            ShoesData shoesData = new ShoesData()
            {
                HeelEnv = new float[]
                { 
                    0.0040f,                    0.1061485f,
                    0.0050f + scuffMs,     1.0f,
                    0.0065f + scuffMs,     0.1592760f,
                    0.0135f + scuffMs,     0.0142500f,
                    0.0570f + scuffMs,     0.0045570f,
                    0.0730f + scuffMs,     0.0f
                },
                ToeEnv = new float[]
                { 
                    0.0030f,  0.3495400f,
                    0.0040f + scuffMs,  0.6f,
                    0.0059f + scuffMs,  0.1831600f,
                    0.0309f + scuffMs,  0.0252860f,
                    0.0690f + toeScuffMs, 0.00386f,
                    0.0980f + toeScuffMs,   0.0f
                },

                ToeDly = (int)(data.ToeDelaySample * (settle * 0.9f + 0.1f) + 0.5f),

                HeelAmp = 1.0f,
                HeelFc = filterFc + 200 * data.Scuff,
                HeelType = Biquad.Type.Bandpass,
                HeelQ = 0.937f - data.Scuff * 0.5093f + 0.3f * data.Pitch,

                ToeAmp = 1.0f,
                ToeFc = 190f + 165f * data.Pitch + data.Scuff*150,
                ToeType = Biquad.Type.Bandpass,
                ToeQ = 1.035f - data.Scuff * 0.43f + 0.3f * data.Pitch,

                ModFreq = filterFc*0.9f,
                ModOffset = 1.0f - data.Scuff,
                ModDepth = 0.0f
            };

            return shoesData;
        }
        
        public ShoesData GetDressShoesData(FootstepsBuilderData data)
        {
            // The heel points after the first and the toe's middle points move by 0.03 per unit
            // Scuff; the toe's last two points move by 0.06.
            float scuffHalfMs   = data.Scuff * 0.03f;
            float scuffMs       = scuffHalfMs * 2;
            float settle        = 1.0f - data.Scuff;
            // HeelFc spans 175 at Pitch 0 to 372 at Pitch 1.
            float filterFc      = 175f + 197f * data.Pitch;

            ShoesData shoesData = new ShoesData()
            {
                HeelEnv = new float[]
                { 
                    0.0031f,  0.430055f,
                    0.0042f + scuffHalfMs,  1.0f,
                    0.0070f + scuffHalfMs,  0.1536270f,
                    0.0215f + scuffHalfMs,  0.036f,
                    0.0600f + scuffHalfMs,  0.0170010f,
                    0.0780f + scuffHalfMs,  0.0f
                },
                ToeEnv = new float[]
                { 
                    0.0010f,  0.3884620f,
                    0.0019f + scuffHalfMs,  1.0f,
                    0.0050f + scuffHalfMs,  0.0989930f,
                    0.0540f + scuffHalfMs,  0.0182000f,
                    0.0700f + scuffMs,      0.0081000f,
                    0.1150f + scuffMs,      0.0f
                },

                ToeDly = (int)(data.ToeDelaySample * (settle * 0.9f + 0.1f) + 0.5f),

                HeelAmp = 1.0f,
                HeelFc = filterFc,
                ModFreq = filterFc*0.588f,
                HeelType = Biquad.Type.Bandpass,
                HeelQ = 0.937f - data.Scuff * 0.5093f + 0.3f * data.Pitch,

                ToeAmp = 1.0f,
                ToeFc = (455f * data.Scuff + 220) * data.Pitch,
                ToeType = Biquad.Type.Bandpass,
                ToeQ = 1.035f - data.Scuff * 0.43f + 0.3f * data.Pitch,

                ModOffset = 1.0f - data.Scuff,
                ModDepth = 0.0f
            };

            return shoesData;
        }

        public ShoesData GetBootsData(FootstepsBuilderData data)
        {
            // Same scuff offsets as the dress preset: 0.03 per unit on most points and 0.06 on the
            // toe's last two.
            float scuffHalfMs   = data.Scuff * 0.03f;
            float scuffMs       = scuffHalfMs * 2;
            float settle        = 1.0f - data.Scuff;
            // 80 at Pitch 0 and 180 at Pitch 1, the lowest base of the six presets. The heel Q
            // here also starts lower, at 0.537 instead of 0.937.
            float filterFc      = 80f + 100f * data.Pitch;
            
            ShoesData shoesData = new ShoesData()
            {
                HeelEnv = new float[]
                { 
                    0.0013f,   0.378777f,
                    0.00215f + scuffHalfMs, 1.0f,
                    0.0035f + scuffHalfMs,  0.254370f,
                    0.0100f + scuffHalfMs,  0.043798f,
                    0.0650f + scuffHalfMs,  0.0118691f,
                    0.0830f + scuffHalfMs,  0.0f
                },
                ToeEnv = new float[]
                { 
                    0.0014f,  0.221964f,
                    0.0026f + scuffHalfMs,  1.0f,
                    0.0050f + scuffHalfMs,  0.227272f,
                    0.0085f + scuffHalfMs,  0.042363f,
                    0.0650f + scuffMs,      0.016163f,
                    0.0920f + scuffMs,      0.0f
                },

                ToeDly = (int)(data.ToeDelaySample * (settle * 0.9f + 0.1f) + 0.5f),

                HeelAmp = 1.0f,
                HeelFc = filterFc,
                HeelType = Biquad.Type.Bandpass,
                ModFreq = filterFc*(0.588f + data.Scuff),
                HeelQ = 0.537f - data.Scuff * 0.2293f + 0.2f * data.Pitch,

                ToeAmp = 1.0f,
                ToeFc = 170 * data.Scuff + filterFc*1.001f,
                ToeType = Biquad.Type.Bandpass,
                ToeQ = 0.735f - data.Scuff * 0.33f + 0.2f * data.Pitch,

                ModOffset = 1.0f - data.Scuff,
                ModDepth = 0.0f
            };

            return shoesData;
        }

        public ShoesData GetSlippersData(FootstepsBuilderData data)
        {
            // Twice the dress preset's offsets: 0.06 per unit Scuff on most points and 0.12 on the
            // toe's last two. The toe curve starts late, at 0.032, and its end at 0.26 plus scuff
            // is the latest of the presets.
            float scuffHalfMs   = data.Scuff * 0.06f;
            float scuffMs       = scuffHalfMs * 2;
            float settle        = 1.0f - data.Scuff;
            float pow2Scuff     = data.Scuff * data.Scuff;
            float filterFc      = 130f + 200f * data.Pitch;
            
            ShoesData shoesData = new ShoesData()
            {
                HeelEnv = new float[]
                { 
                    0.0020f,   0.0080f,
                    0.0070f + scuffHalfMs, 1.0f,
                    0.0400f + scuffHalfMs, 0.0736270f,
                    0.0800f + scuffHalfMs, 0.0536f,
                    0.1300f + scuffHalfMs, 0.0017001f,
                    0.1500f + scuffHalfMs, 0.0f
                },
                ToeEnv = new float[]
                { 
                    0.0320f,  0.0884620f,
                    0.0390f + scuffHalfMs, 1.0f,
                    0.0440f + scuffHalfMs, 0.1389899300f,
                    0.1150f + scuffHalfMs, 0.11582f,
                    0.2000f + scuffMs,      0.09281f,
                    0.2600f + scuffMs,      0.0f
                },

                ToeDly = (int)(data.ToeDelaySample * (settle * 0.9f + 0.1f) + 0.5f),

                HeelAmp = 1.0f,
                HeelFc = filterFc,
                ModFreq = filterFc*0.45f,
                HeelType = Biquad.Type.Bandpass,
                HeelQ = 0.937f - data.Scuff * 0.5093f + 0.3f * data.Pitch,

                ToeAmp = 1.0f,
                ToeFc = (155f * pow2Scuff + 120) * data.Pitch,
                ToeType = Biquad.Type.Bandpass,
                ToeQ = 1.035f - pow2Scuff * 0.43f + 0.3f * data.Pitch,

                ModOffset = 1.0f,
                ModDepth = 0.0f
            };

            return shoesData;
        }

        public ShoesData GetBarefeetData(FootstepsBuilderData data)
        {
            // Same scuff offsets as sneakers, but the second-point levels are 0.201 on the heel
            // and 0.2 on the toe instead of 1.0.
            float scuffHalfMs   = data.Scuff * 0.03f;
            float scuffMs       = data.Scuff * 0.06f;
            float toeScuffMs    = scuffMs * 2;
            float settle        = 1.0f - data.Scuff;
            float pow2Scuff     = data.Scuff * data.Scuff;
            // HeelFc runs from 150 at Pitch 0 to 270 at Pitch 1.
            float filterFc      = 150f + 120f * data.Pitch;

            ShoesData shoesData = new ShoesData()
            {
                HeelEnv = new float[]
                { 
                    0.0094320f,                    0.0125290f,
                    0.0273225798f + scuffHalfMs,      0.201f,
                    0.0410000f + scuffHalfMs,      0.1956930f,
                    0.0550000f + scuffHalfMs,      0.0697840f,
                    0.0680000f + scuffHalfMs,      0.0107200f,
                    0.1300000f + scuffHalfMs,      0.0f
                },
                ToeEnv = new float[]
                { 
                    0.0050320f,                     0.1050580f,
                    0.0703225798f + scuffMs,           0.2f,
                    0.0880000f + scuffMs,           0.0311385990f,
                    0.1350000f + scuffMs,           0.0079568f,
                    0.1680000f + toeScuffMs,        0.0021440f,
                    0.25f     + toeScuffMs,        0.0f
                },

                ToeDly = (int)(data.ToeDelaySample * (settle * 0.9f + 0.1f) + 0.5f),

                HeelAmp = 1.0f,
                HeelFc = filterFc,
                ModFreq = filterFc * 0.45f,
                HeelType = Biquad.Type.Bandpass,
                HeelQ = 0.937f - data.Scuff * 0.5093f + 0.3f * data.Pitch,

                ToeAmp = 1.0f,
                ToeFc = (115f * pow2Scuff + 120) * data.Pitch,
                ToeType = Biquad.Type.Bandpass,
                ToeQ = 1.035f - pow2Scuff * 0.43f + 0.3f * data.Pitch,

                ModOffset = 1.0f,
                ModDepth = 0.0f
            };

            return shoesData;
        }


        private MovementData GetMovementData(FootstepsBuilderData data)
        {
            // Unlisted movements fall back to Walk.
            switch (data.Movement)
            {
                case Movement.Walk:
                return GetWalkData(data);

                case Movement.Run:
                return GetRunData(data);

                case Movement.Jump:
                return GetJumpData(data);

                case Movement.Upstairs:
                return GetUpstairs(data);

                case Movement.Downstairs:
                return GetDownstairs(data);

                default:
                return GetWalkData(data);
            }
        }

        /// <summary>
        /// Walk is the identity: every scale is 1, so the shoe preset plays as written.
        /// </summary>
        public MovementData GetWalkData(FootstepsBuilderData data)
        {
            return new MovementData()
            {
                HeelAmpScale = 1,
                HeelAtkScale = 1,
                ToeAmpScale = 1,
                ToeAtkScale = 1,
                ToeDlyScale = 1
            };
        }

        /// <summary>
        /// Run gives a louder heel (x1.4823), compresses the toe times to 0.176 of the preset and
        /// scales the toe delay by 0.2.
        /// </summary>
        public MovementData GetRunData(FootstepsBuilderData data)
        {
            return new MovementData()
            {
                HeelAmpScale = 1.4823f,
                HeelAtkScale = 0.9882f,
                ToeAmpScale = 0.787f,
                ToeAtkScale = 0.176f,
                ToeDlyScale = 0.2f
            };
        }

        /// <summary>
        /// Jump gives a quiet heel (0.3) and a toe 2.1 times louder, with a toe delay scale of 0.3.
        /// </summary>
        public MovementData GetJumpData(FootstepsBuilderData data)
        {
            return new MovementData()
            {
                HeelAmpScale = 0.3f,
                HeelAtkScale = 0.7f,
                ToeAmpScale = 2.1f,
                ToeAtkScale = 0.8f,
                ToeDlyScale = 0.3f
            };
        }

        /// <summary>
        /// Upstairs makes the toe almost silent (0.11) and cuts the toe delay scale to 0.095.
        /// </summary>
        public MovementData GetUpstairs(FootstepsBuilderData data)
        {
            return new MovementData()
            {
                HeelAmpScale = 1.175f,
                HeelAtkScale = 0.812f,
                ToeAmpScale = 0.11f,
                ToeAtkScale = 0.73f,
                ToeDlyScale = 0.095f
            };
        }

        /// <summary>
        /// Downstairs has the loudest heel of the movement presets (1.771) and shortens the heel
        /// curve to 0.695 of its length.
        /// </summary>
        public MovementData GetDownstairs(FootstepsBuilderData data)
        {
            return new MovementData()
            {
                HeelAmpScale = 1.771f,
                HeelAtkScale = 0.695f,
                ToeAmpScale = 0.33f,
                ToeAtkScale = 0.76f,
                ToeDlyScale = 0.105f
            };
        }

        /// <summary>
        /// Rewinds the envelopes still held in both lists. Every entry the Init helpers add is an
        /// AADDREnvelope, so the casts hold. Envelopes already removed by ProcessEnvelope are not
        /// put back, and the LFN and cloud are not touched here.
        /// </summary>
        public override void Reset()
        {
            foreach (var prototype in m_impactAmpEnv)
                ((AADDREnvelope)prototype).Reset();

            foreach (var prototype in m_cloudAmpEnv)
                ((AADDREnvelope)prototype).Reset();
        }
    }
}
