/*
 * Synthesizes rain one sample at a time by summing several layers: two filtered-noise showers (far
 * and close), banks of ringing bandpass drips, a swept-sine close drip, and pooled surface
 * impacts. The filters, envelope, optional bubble layer and resonator of the surface impacts
 * depend on the chosen material. RainGenerator.Initialize builds the per-material MaterialData
 * from the public Material field, so Material and the other public parameters must be set before
 * it runs. Each Tick first runs UpdateDrips, which draws from one shared seeded random stream to
 * decide whether new drips and impacts start on this sample, and then ticks every active layer.
 * The summed signal passes through a lowpass and an allpass blend, both driven by
 * IndoorToOutdoorRatio.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    /// <summary>
    /// The public fields are read again on every Tick and UpdateDrips call, so changes take effect
    /// live. Material is the exception: it shapes MaterialData only when Initialize runs, and later
    /// changes alter just the close-drip scaling in UpdateDrips.
    /// </summary>
    class RainGenerator
    {

        /// <summary>
        /// A randomizable filter setting. Impact.Initialize picks a cutoff between FcMin and FcMax
        /// and a Q between QMin and QMax, interpolating linearly with a fresh random value for
        /// each. ImpactData passes cutoffs that are already divided by the sample rate.
        /// </summary>
        public class FilterData
        {
            public float FcMin;
            public float FcMax;
            public float QMin;
            public float QMax;
            public Biquad.Type Filter;

            /// <summary>
            /// Fixes both Q bounds at 0.707 and selects a bandpass response.
            /// </summary>
            public FilterData(float fcMin, float fcMax)
            {
                FcMin = fcMin;
                FcMax = fcMax;
                QMin = 0.707f;
                QMax = 0.707f;
                Filter = Biquad.Type.Bandpass;
            }

            public FilterData(float fcMin, float fcMax, float qMin, float qMax)
            {
                FcMin = fcMin;
                FcMax = fcMax;
                QMin = qMin;
                QMax = qMax;
                Filter = Biquad.Type.Bandpass;
            }

            /// <summary>
            /// Used by every ImpactData entry, so each impact filter states its own response type.
            /// </summary>
            public FilterData(float fcMin, float fcMax, float qMin, float qMax, Biquad.Type filter)
            {
                FcMin = fcMin;
                FcMax = fcMax;
                QMin = qMin;
                QMax = qMax;
                Filter = filter;
            }
        }
        
        #region HardImpactData
        /// <summary>
        /// Per-material recipe for one impact. The amplitude in decibels is AmplitudeOffset plus
        /// AmplitudeRange times a random value, the duration in seconds is drawn the same way, and
        /// there are two filter settings for each impact size.
        /// </summary>
        class ImpactData
        {

            public float AmplitudeRange;
            public float AmplitudeOffset;
            public float DurationRange;
            public float DurationOffset;
            public FilterData SmallImpactFilter1;
            public FilterData SmallImpactFilter2;
            public FilterData LargeImpactFilter1;
            public FilterData LargeImpactFilter2;

            /// <summary>
            /// Every cutoff is divided by sampleRate here, so this data has to be rebuilt if the
            /// rate changes. A material with no case here would leave all amounts at zero and the
            /// filter settings null.
            /// </summary>
            public ImpactData(MaterialResonator.Material material,float sampleRate)
            {
                switch (material)
                {
                    case MaterialResonator.Material.Concrete:
                        // Example: a random value of 0.5 gives -3 + -88 * 0.5 = -47 dB. Any value
                        // above 57/88 ≈ 0.648 drops below -60 dB, which Impact treats as silent.
                        AmplitudeRange = -88f;
                        AmplitudeOffset = -3f;
                        DurationRange = 0.0008f;
                        DurationOffset = 0.008f;
                        // For each size the lowpass and highpass together bound a band. At 48000
                        // Hz the small lowpass cutoff spans about 0.148 to 0.203 of the rate.
                        SmallImpactFilter1 = new FilterData(7120f / sampleRate, 9721f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        SmallImpactFilter2 = new FilterData(3210f / sampleRate, 4221f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        LargeImpactFilter1 = new FilterData(11420f / sampleRate, 15121f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        LargeImpactFilter2 = new FilterData(1510f / sampleRate, 2121f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        break;
                    case MaterialResonator.Material.Grass:
                        // The range is positive and the offset deep, so the level rises with the
                        // random value. 0.5 gives +4 dB, and values below 0.36 stay under -60 dB
                        // and are skipped.
                        AmplitudeRange = 100f; ;
                        AmplitudeOffset = -96f;
                        DurationOffset = 0.014f;
                        DurationRange = 0.14f;
                        SmallImpactFilter1 = new FilterData(6000f / sampleRate, 10000f / sampleRate, 0.5f, 0.89f, Biquad.Type.Bandpass);
                        SmallImpactFilter2 = new FilterData(3920f / sampleRate, 5321f / sampleRate, 0.8f, 1.4f, Biquad.Type.Highpass);
                        LargeImpactFilter1 = new FilterData(7292f / sampleRate, 12921f / sampleRate, 0.75f, 1.1f, Biquad.Type.Lowpass);
                        LargeImpactFilter2 = new FilterData(3014f / sampleRate, 6781f / sampleRate, 0.65f, 0.9f, Biquad.Type.Highpass);
                        break;
                    case MaterialResonator.Material.Umbrella:
                        AmplitudeRange = -70f;
                        AmplitudeOffset = 0;
                        DurationOffset = 0.007f;
                        DurationRange = 0.0008f;
                        SmallImpactFilter1 = new FilterData(620f / sampleRate, 2721f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        SmallImpactFilter2 = new FilterData(320f / sampleRate, 1321f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        LargeImpactFilter1 = new FilterData(220f / sampleRate, 1721f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        LargeImpactFilter2 = new FilterData(220f / sampleRate, 721f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        break;
                    case MaterialResonator.Material.Metal:
                        AmplitudeRange = -90f;
                        AmplitudeOffset = 2f;
                        DurationOffset = 0.01f;
                        DurationRange = 0.0005f;
                        SmallImpactFilter1 = new FilterData(2020f / sampleRate, 7121f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        SmallImpactFilter2 = new FilterData(420f / sampleRate, 2121f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        LargeImpactFilter1 = new FilterData(1720f / sampleRate, 5121f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        LargeImpactFilter2 = new FilterData(2220f / sampleRate, 921f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        break;
                    case MaterialResonator.Material.Wood:
                        AmplitudeRange = -74f;
                        AmplitudeOffset = 3.4f;
                        DurationOffset = 0.008f;
                        DurationRange = 0.0019f;
                        SmallImpactFilter1 = new FilterData(920f / sampleRate, 3021f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        SmallImpactFilter2 = new FilterData(100f / sampleRate, 721f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        LargeImpactFilter1 = new FilterData(400f / sampleRate, 2921f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        LargeImpactFilter2 = new FilterData(70f / sampleRate, 321f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        break;
                    case MaterialResonator.Material.Plastic:
                        AmplitudeRange = -66f;
                        AmplitudeOffset = 5f;
                        DurationOffset = 0.007f;
                        DurationRange = 0.0016f;
                        SmallImpactFilter1 = new FilterData(3120f / sampleRate, 8521f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        SmallImpactFilter2 = new FilterData(390f / sampleRate, 2321f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        LargeImpactFilter1 = new FilterData(2420f / sampleRate, 7121f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        LargeImpactFilter2 = new FilterData(220f / sampleRate, 1321f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        break;
                    case MaterialResonator.Material.Lake:
                        // The level is 20 - 96r dB, so it runs up to +20 dB and falls silent for
                        // random values above 80/96 ≈ 0.833. This entry and Grass are the ones
                        // that use a bandpass for the first filter.
                        AmplitudeRange = -96f;
                        AmplitudeOffset = 20f;
                        DurationRange = 0.0176f;
                        DurationOffset = 0.003f;
                        SmallImpactFilter1 = new FilterData(11120f / sampleRate, 18521f / sampleRate, 0.5f, 1.5f, Biquad.Type.Bandpass);
                        SmallImpactFilter2 = new FilterData(1390f / sampleRate, 6321f / sampleRate, 0.4f, 0.8f, Biquad.Type.Highpass);
                        LargeImpactFilter1 = new FilterData(2420f / sampleRate, 8121f / sampleRate, 0.2f, 1.5f, Biquad.Type.Bandpass);
                        LargeImpactFilter2 = new FilterData(220f / sampleRate, 4721f / sampleRate, 0.4f, 0.8f, Biquad.Type.Highpass);
                        break;
                    case MaterialResonator.Material.Glass:
                        AmplitudeRange = -80f;
                        AmplitudeOffset = 7f;
                        DurationOffset = 0.006f;
                        DurationRange = 0.0129f;
                        SmallImpactFilter1 = new FilterData(1320f / sampleRate, 4521f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        SmallImpactFilter2 = new FilterData(420f / sampleRate, 1521f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        LargeImpactFilter1 = new FilterData(820f / sampleRate, 3121f / sampleRate, 0.6f, 0.8f, Biquad.Type.Lowpass);
                        LargeImpactFilter2 = new FilterData(310f / sampleRate, 1221f / sampleRate, 0.6f, 0.8f, Biquad.Type.Highpass);
                        break;
                }
            
            }
        }
        #endregion
        #region MaterialData
        /// <summary>
        /// Gathers everything about a material that the impact layers need. It also keeps a
        /// reference to the generator's shared random stream, which Impact draws from.
        /// </summary>
        class MaterialData
        {

            public float SampleRate;
            public float SurfaceImpactAmplitude;
            public MaterialResonator Resonator;
            public BubbleGenerator Bubbles;
            public ImpactData HardImpactData;
            public MaterialResonator.Material Material;
            

            public WeatherUtils.RandomCache Random;
            public float[] Envelope;

            public float SmallSurfaceTriggerRateRange;
            public float SmallSurfaceTriggerRateOffset;
            public float LargeSurfaceTriggerRateRange;
            public float LargeSurfaceTriggerRateOffset;
            
            /// <summary>
            /// Sets the bubble layer and trigger rates first, then the resonator, envelope and
            /// output gain.
            /// </summary>
            public MaterialData(MaterialResonator.Material material, float sampleRate, WeatherUtils.RandomCache random)
            {
                Random = random;
                SampleRate = sampleRate;
                Material = material;
               
                HardImpactData = new ImpactData(material, sampleRate);

                
                // Only Grass and Lake get a BubbleGenerator. For every other material Bubbles
                // stays null, and SurfaceImpact then feeds plain noise to the impacts.
                if (material == MaterialResonator.Material.Grass)
                {
                    Bubbles = new BubbleGenerator()
                    {
                        AmpMin = -80f,
                        AmpMax = -3f,
                        DurationMin = 0.003775f,
                        DurationMax = 0.004025f,
                        FrequencyMin = 821.0536f,
                        FrequencyMax = 7370.335f,
                        RateMin = 276f,
                        RateMax = 925f,
                        NoiseRatio = 0.5f,
                        BubbleRatio = 1.025f
                    };
                    // Passing the shared stream means bubble timing and pitch draw from the same
                    // sequence as the drips and impacts. Initialize also schedules the first
                    // bubble right away.
                    Bubbles.Initialize(sampleRate, random);
                    // UpdateDrips starts a surface impact when its random value is below rate *
                    // Range + Offset. Smaller numbers here make impacts rarer per drip event.
                    SmallSurfaceTriggerRateRange = 0.1f;
                    SmallSurfaceTriggerRateOffset = 0.0002f;
                    LargeSurfaceTriggerRateRange = 0.08f;
                    LargeSurfaceTriggerRateOffset = 0.0001f;
                }
                else if (material == MaterialResonator.Material.Lake)
                {
                    Bubbles = new BubbleGenerator()
                    {
                        AmpMin = -70f,
                        AmpMax = -3f,
                        DurationMin = 0.003275f,
                        DurationMax = 0.010025f,
                        FrequencyMin = 591.0536f,
                        FrequencyMax = 13770.335f,
                        RateMin = 416f,
                        RateMax = 1645f,
                        NoiseRatio = 0.097f,
                        BubbleRatio = 1.4551f
                    };
                    Bubbles.Initialize(sampleRate, random);
                    SmallSurfaceTriggerRateRange = 0.28f;
                    SmallSurfaceTriggerRateOffset = 0.00105f;
                    LargeSurfaceTriggerRateRange = 0.18f;
                    LargeSurfaceTriggerRateOffset = 0.00158f;
                }
                else
                {
                    // Default trigger rates for the materials without bubbles. They are the
                    // highest of the three sets, so hard surfaces produce impacts most often.
                    SmallSurfaceTriggerRateRange = 0.33f;
                    SmallSurfaceTriggerRateOffset = 0.005f;
                    LargeSurfaceTriggerRateRange = 0.22f;
                    LargeSurfaceTriggerRateOffset = 0.003f;
                }

            
                switch (material)
                {
                    case MaterialResonator.Material.Concrete:

                        // SurfaceImpactAmplitude scales the whole SurfaceImpact output. The
                        // Resonator, when present, processes the signal after that layer's fixed
                        // lowpass.
                        SurfaceImpactAmplitude = 10;
                        Resonator = new MaterialResonator(15.28f, 40.03f, 74.26f, 0.19f, 0.75f, 2000f, sampleRate, 1f, 0.4f);
                        // The numbers alternate between a position that climbs from 0 to 1 and a
                        // level that starts and ends at 0 and peaks at 1. Most materials use seven
                        // such pairs.
                        Envelope = new float[] { 0f, 0f, 0.116129f, 0.07055962f, 0.1596774f, 0.513382f, 0.2154839f, 1f, 0.2709678f, 0.3917275f, 0.3651613f, 0.109489f, 1f, 0f };
                        break;
                    case MaterialResonator.Material.Grass:

                        SurfaceImpactAmplitude = 5.5f;
                        Resonator = new MaterialResonator(15.28f, 40.03f, 74.26f, 0.39f, 0.55f, 7600f, sampleRate, 1f, 0.2f);
                        Envelope = new float[] { 0f, 0f, 0.046129f, 0.08055962f, 0.1096774f, 0.513382f, 0.134839f, 1f, 0.1709678f, 0.1917275f, 0.2651613f, 0.049489f, 1f, 0f };
                        break;
                    case MaterialResonator.Material.Umbrella:

                        SurfaceImpactAmplitude = 4.05f;
                        // With no resonator, SurfaceImpact.Tick takes its null branch and returns
                        // the lowpassed sum directly.
                        Resonator = null;
                        Envelope = new float[] { 0f, 0f, 0.116129f, 0.07055962f, 0.1596774f, 0.513382f, 0.2154839f, 1f, 0.2709678f, 0.3917275f, 0.3651613f, 0.109489f, 1f, 0f };
                        break;
                    case MaterialResonator.Material.Metal:

                        SurfaceImpactAmplitude = 3.4f;
                        Resonator = new MaterialResonator(15.28f, 40.03f, 74.26f, 0.19f, 0.15f, 5000f, sampleRate, 1f, 0.85f);
                        Envelope = new float[] { 0f, 0f, 0.116129f, 0.07055962f, 0.1596774f, 0.513382f, 0.2154839f, 1f, 0.2709678f, 0.3917275f, 0.3651613f, 0.109489f, 1f, 0f };
                        break;
                    case MaterialResonator.Material.Wood:

                        SurfaceImpactAmplitude = 2.9f;
                        Resonator = new MaterialResonator(15.28f, 40.03f, 74.26f, 0.19f, 0.26f, 2140f, sampleRate, 1f, 0.364f);
                        Envelope = new float[] { 0f, 0f, 0.116129f, 0.07055962f, 0.1596774f, 0.513382f, 0.2154839f, 1f, 0.2709678f, 0.3917275f, 0.3651613f, 0.109489f, 1f, 0f };
                        break;
                    case MaterialResonator.Material.Plastic:

                        SurfaceImpactAmplitude = 2.45f;
                        Resonator = new MaterialResonator(15.28f, 40.03f, 74.26f, 0.39f, 0.45f, 2800f, sampleRate, 1f, 0.26f);
                        Envelope = new float[] { 0f, 0f, 0.116129f, 0.07055962f, 0.1596774f, 0.513382f, 0.2154839f, 1f, 0.2709678f, 0.3917275f, 0.3651613f, 0.109489f, 1f, 0f };
                        break;

                    case MaterialResonator.Material.Lake:

                        SurfaceImpactAmplitude = 3.2f;
                        Resonator = new MaterialResonator(5.28f, 10.03f, 34.26f, 0.49f, 0.225f, 3500f, sampleRate, 1f, 0.229f);
                        // The Lake table has six pairs, with an earlier peak and a longer tail
                        // than the shared table.
                        Envelope = new float[] { 0f, 0f, 0.1896774f, 0.513382f, 0.2654839f, 1f, 0.509678f, 0.1917275f, 0.7651613f, 0.509489f, 1f, 0f };
                        break;
                    case MaterialResonator.Material.Glass:

                        SurfaceImpactAmplitude = 1.9f;
                        Resonator = new MaterialResonator(15.28f, 40.03f, 74.26f, 0.15f, 0.16f, 3500f, sampleRate, 1f, 0.385f);
                        Envelope = new float[] { 0f, 0f, 0.116129f, 0.07055962f, 0.1596774f, 0.513382f, 0.2154839f, 1f, 0.2709678f, 0.3917275f, 0.3651613f, 0.109489f, 1f, 0f };
                        break;
                }
                
            }
        }
            #endregion
        #region Impact
        /// <summary>
        /// One noise burst, shaped by an envelope, passed through two filters and scaled. Instances
        /// live in SurfaceImpact's pool and are reused through Initialize.
        /// </summary>
        class Impact
        {
            public enum Size
            {
                Large,
                Small
            }

            private LinearEnvelope m_envelope = new LinearEnvelope();
            private WeatherUtils.Filter m_filter1 = new WeatherUtils.Filter();
            private WeatherUtils.Filter m_filter2 = new WeatherUtils.Filter();
            private float m_amp;

            /// <summary>
            /// Follows the envelope, which Initialize also forces to done when it rejects an impact
            /// as too quiet.
            /// </summary>
            public bool IsDone
            {
                get { return m_envelope.IsDone; }
            }

            public Impact()
            {

            }

            public Impact(MaterialData data, Size size, float amplitudes)
            {
                Initialize(data, size, amplitudes);
            }

            public Impact(MaterialData data, Size size)
            {
                Initialize(data, size);
            }

            /// <summary>
            /// When the base Initialize has rejected the impact, this multiplication only touches
            /// the unused decibel value, and the impact stays done.
            /// </summary>
            public void Initialize(MaterialData data, Size size,float amplitude)
            {
                Initialize(data, size);
                m_amp *= amplitude;
            }

            /// <summary>
            /// Draws the level, both filters and the duration from MaterialData. An accepted impact
            /// uses six random values from the shared stream; a rejected one uses just one.
            /// </summary>
            public void Initialize(MaterialData data, Size size)
            {
                
                ImpactData hardImpactData = data.HardImpactData;
                WeatherUtils.RandomCache random = data.Random;
                m_amp = random.Next() * hardImpactData.AmplitudeRange + hardImpactData.AmplitudeOffset;
                // The -60 dB gate is tested before conversion. Quiet draws cost no filter or
                // envelope setup and never reach Tick.
                if (m_amp < -60)
                {
                    m_envelope.IsDone = true;
                    return;
                }
                m_amp = Converter.DBToLinear(m_amp);
                FilterData fd1;
                FilterData fd2;
                // Any size other than Small, which in practice means Large, uses the large filter
                // pair.
                if (size == Size.Small)
                {
                    fd1 = hardImpactData.SmallImpactFilter1;
                    fd2 = hardImpactData.SmallImpactFilter2;
                }
                else
                {
                    fd1 = hardImpactData.LargeImpactFilter1;
                    fd2 = hardImpactData.LargeImpactFilter2;
                }

                m_filter1.Reset(fd1.Filter, Interpolation.Linear(fd1.FcMin, fd1.FcMax, random.Next()), Interpolation.Linear(fd1.QMin, fd1.QMax, random.Next()));
                m_filter2.Reset(fd2.Filter, Interpolation.Linear(fd2.FcMin, fd2.FcMax, random.Next()), Interpolation.Linear(fd2.QMin, fd2.QMax, random.Next()));
                // The table array belongs to MaterialData and is shared by every impact of that
                // material.
                m_envelope.SetTable(data.Envelope);
                m_envelope.Initialize(data.SampleRate, hardImpactData.DurationOffset + hardImpactData.DurationRange * random.Next());

            }

            /// <summary>
            /// The envelope multiplies the noise first, then filter2 and filter1 run in series, and
            /// the fixed amplitude is applied last.
            /// </summary>
            public float Tick(float noise)
            {
                return m_filter1.Process(m_filter2.Process(noise * m_envelope.Tick())) * m_amp;
            }

        }
        #endregion
        #region SurfaceImpact

        /// <summary>
        /// A fixed pool of up to 64 impacts that all share one noise source. The pool's sum goes
        /// through a lowpass and the optional resonator.
        /// </summary>
        class SurfaceImpact
        {
            Impact[] m_impacts = new Impact[64];
            int m_impactsCount;
            /// <summary>
            /// A separate noise stream, so the noise samples consumed on each tick do not shift the
            /// shared event sequence in m_random.
            /// </summary>
            WeatherUtils.RandomCache m_noise = new WeatherUtils.RandomCache(2337634, 15000, 1);
            WeatherUtils.BiquadLowpass m_lowpass = new WeatherUtils.BiquadLowpass();
            /// <summary>
            /// Both references are copied from MaterialData in Initialize and may be null.
            /// </summary>
            BubbleGenerator m_bubbleGenerator;
            MaterialResonator m_resonator;
            float m_amplitude;

            public SurfaceImpact()
            {
            }

            public void Initialize(float sampleRate, MaterialData material)
            {
                m_bubbleGenerator = material.Bubbles;
                m_resonator = material.Resonator;
                // Fixed cutoff of 2952.36 Hz, normalized by the sample rate, with Q 0.31.
                m_lowpass.Initialize(2952.36f / sampleRate, 0.31f);
                m_amplitude = material.SurfaceImpactAmplitude;
            }

            /// <summary>
            /// Reuses the first finished slot among those already created. Otherwise it appends
            /// while the 64-slot capacity allows.
            /// </summary>
            public void Add(MaterialData data, Impact.Size size)
            {
                int index = 0;
                while (index < m_impactsCount && !m_impacts[index].IsDone)
                    index++;

                // When all created slots are busy and the pool is full, the new impact is dropped
                // without notice.
                if (index < m_impactsCount)
                    m_impacts[index].Initialize(data, size);
                else if (m_impactsCount < m_impacts.Length)
                {
                    m_impactsCount++;
                    m_impacts[index] = new Impact(data, size);
                }


            }

            /// <summary>
            /// Same slot search as the other overload, but scales the impact by amplitude.
            /// </summary>
            public void Add(MaterialData data, Impact.Size size,float amplitude)
            {
                int index = 0;
                while (index < m_impactsCount && !m_impacts[index].IsDone)
                    index++;

                if (index < m_impactsCount)
                    m_impacts[index].Initialize(data, size,amplitude);
                else if (m_impactsCount < m_impacts.Length)
                {
                    m_impactsCount++;
                    m_impacts[index] = new Impact(data, size,amplitude);
                }


            }
            public float Tick()
            {
                // Doubling the value and subtracting one centres the random value on zero.
                float noise = m_noise.Next() * 2 - 1;
                if (m_bubbleGenerator != null)
                {
                    m_bubbleGenerator.Update();
                    // For Grass and Lake, the bubble mix replaces the raw noise that every impact
                    // filters.
                    noise = m_bubbleGenerator.Tick(noise);
                }
                float val = 0f;
                // Every active impact filters the same noise sample. Slots beyond m_impactsCount
                // were never created and are skipped.
                for (int i = 0; i < m_impactsCount; i++)
                {
                    if (!m_impacts[i].IsDone)
                        val += m_impacts[i].Tick(noise);
                    
                }
                if (m_resonator != null)
                    return m_resonator.Tick(m_lowpass.Process(val)) * m_amplitude;
                else
                    return m_lowpass.Process(val) * m_amplitude;
            }
            
        }
        #endregion

        #region Drips
        /// <summary>
        /// A single impulse rings through two bandpass filters in series. The resulting tail is cut
        /// off after a set number of samples, with a linear fade over the last tenth.
        /// </summary>
        class Drips
        {
            WeatherUtils.BiquadBandpass[] m_filters;
            int m_timeStamp;
            int m_fadeOutTime;
            float m_impulse;
            public bool IsDone;
            public Drips()
            {
                m_filters = new WeatherUtils.BiquadBandpass[]{new WeatherUtils.BiquadBandpass(),new WeatherUtils.BiquadBandpass()};
            }
            /// <summary>
            /// fc and fs form the normalized centre frequency. q sets the filter Q linearly: q =
            /// 0.5 gives 3.75 on the first filter and 8.25 on the second.
            /// </summary>
            public void Initialize(float fc, float duration, float amplitude, float q, float fs)
            {

                float cosine = fc / fs;
                m_filters[0].Initialize(cosine, .5f + q * 6.5f);
                m_filters[1].Initialize(cosine, 6.5f + q * 3.5f);

                m_impulse = amplitude;
                // Rounds to samples. For example, duration 0.5 at 48000 Hz gives 24000 samples of
                // life and a 2400-sample fade.
                m_timeStamp = (int)(duration * fs + 0.5f);
                m_fadeOutTime = (int)(duration * fs * 0.1f + 0.5f);
                IsDone = false;
            }
            public float Tick()
            {
                // The assignment inside the test updates IsDone on each call and returns silence
                // once the counter has run out.
                if (IsDone = (m_timeStamp == 0))
                    return 0;
                float val = m_filters[1].Process(m_filters[0].Process(m_impulse));
                // The amplitude enters the filters only on the first tick after Initialize, so the
                // output is their impulse response.
                m_impulse = 0f;
                if (m_timeStamp < m_fadeOutTime)
                    return val * m_timeStamp-- / m_fadeOutTime;
                m_timeStamp--;
                return val;
            }
        }
        #endregion
        #region CloseDrips
        /// <summary>
        /// Plays a repeating chirp: a sine swept linearly from startFreq to endFreq under a
        /// ModulatedSineEnvelope, followed by a silence whose length depends on Rate. When a cycle
        /// ends, a new drip is drawn.
        /// </summary>
        class CloseDrips
        {

            ModulatedSineEnvelope m_env;
            LineRamp m_frequency;
            SineOsc m_osc;
            int m_timeStamp;
            int m_duration;
            float m_amp;
            public float Rate;
            public float Phase;
            public bool IsDone
            {
                get { return m_timeStamp == 0; }
            }
            float m_fs;
            float m_silenceRandom;
            /// <summary>
            /// Rate and Phase must be set before this runs. RainGenerator.Initialize sets both.
            /// </summary>
            public void Initialize(float sampleRate, WeatherUtils.RandomCache random)
            {
                m_fs = sampleRate;
                m_osc = new SineOsc(1000f, 0f);
                UpdateCloseDrip(random);
                // Reset has just zeroed the counter. This moves it forward by Phase of the drip
                // length without advancing the envelope or ramp objects, so Phase only shortens
                // the wait before the next cycle.
                m_timeStamp = (int)(m_duration * Phase + 0.5f);
            }

            private void UpdateCloseDrip(WeatherUtils.RandomCache random)
            {
                // The start pitch lies between 700 and 1400 Hz, and the end pitch is 1.341 to
                // 3.341 times the start. The level in dB is -20r - startFreq/550 + 1, so at 1100
                // Hz with r = 0.5 it is -11 dB. Duration is 0.0451 to 0.1002 seconds.
                float startFreq = 700 + random.Next() * 700;
                float endFreq = startFreq * (1.341f + random.Next() * 2);
                float amp = Converter.DBToLinear(random.Next() * -20 - startFreq / 550f + 1f);
                // Stored so that the silence after this drip stays random yet can be recomputed
                // consistently while Rate changes.
                m_silenceRandom = random.Next();
                Reset(0.0451f + 0.0551f * random.Next(), startFreq, endFreq, amp);
            }

            private float GetSilenceLength()
            {
                // Example: with Rate 1, fa = (2.7751 - 1) / 2.21 ≈ 0.803, giving about 0.848 *
                // m_silenceRandom + 0.426 seconds. Smaller rates make fa negative and the silence
                // longer. The result is clamped at zero.
                float fa = (2.7751f - 1f / Rate) / 2.21f;
                float val = ((1.25f - fa * 0.5f) * m_silenceRandom + 2f - fa * 1.96f);
                return val < 0 ? 0 : val;
            }

            private void Reset(float duration, float startFreq, float endFreq, float amplitude)
            {

                // Converts seconds to samples. The LineRamp and envelope both span exactly this
                // many samples.
                m_duration = (int)(duration*m_fs + 0.5f);
                m_env = new ModulatedSineEnvelope(m_duration, 0, true);
                m_osc.Frequency = startFreq;
                m_frequency = new LineRamp(startFreq, endFreq, m_duration);
                m_timeStamp = 0;
                m_amp = amplitude;
            }

            /// <summary>
            /// Fraction of the current drip-plus-silence cycle already played, capped at 1.
            /// UpdateDrips uses it to time surface impacts near a cycle boundary.
            /// </summary>
            public float GetPhase()
            {
                float fv = (float)m_timeStamp / (float)(m_duration + (int)(GetSilenceLength()*m_fs + 0.5f));
                return fv >1 ? 1 : fv;
            }

            public float Tick(WeatherUtils.RandomCache random)
            {
                float val;
                if (m_env.IsDone)
                    val = 0;
                else
                {
                   // The oscillator frequency follows the ramp one sample at a time. After the
                   // envelope finishes, the oscillator stops advancing and outputs zero.
                   m_osc.Frequency = m_frequency.Tick();
                   val = m_osc.Tick() * m_env.Tick() * m_amp;
                }
                m_timeStamp++;
                // The silence is recomputed from the current Rate on every sample, so changing
                // Rate during a silence moves its end.
                if (m_timeStamp >= m_duration + (int)(GetSilenceLength()*m_fs + 0.5f))
                    UpdateCloseDrip(random);
                return val;
            }

            
        }
        #endregion
        #region Shower
        /// <summary>
        /// Noise shaped by a varying highpass and a distance lowpass. Its level comes from random
        /// values smoothed by a lowpass whose speed follows density.
        /// </summary>
        class Shower
        {
            float m_lpFreq;
            float m_density;
            float m_amp;
            WeatherUtils.RandomCache m_random;
            public float Density { set { m_density = value; } }
            public float Amplitude { set { m_amp = value; } }
            /// <summary>
            /// The lowpass cutoff is inversely related to distance. Distance 100 gives 10000 Hz.
            /// </summary>
            public float Distance { set { m_lpFreq = 1000000f / value; } }
            float m_sampleRate;
            WeatherUtils.BiquadLowpass m_lp = new WeatherUtils.BiquadLowpass();
            WeatherUtils.BiquadHighpass m_hp = new WeatherUtils.BiquadHighpass();
            WeatherUtils.BiquadLowpass m_ampLp = new WeatherUtils.BiquadLowpass();
            public Shower()
            {
            }


            /// <summary>
            /// Works in mel. The start point is 800 - 500 * density - 290 * amplitude, and ratio
            /// moves it toward 1000 mel. For density 0.5, amplitude 0.5 and ratio 0, that is 405
            /// mel, converted to Hz and normalized.
            /// </summary>
            private float GetHighpassFrequency(float ratio)
            {
                float startFrequency = (800f - 500f * m_density - 290f * m_amp);
                float endFrequency = (1000 - startFrequency) * ratio;
                return MathUtils.MelToHz(startFrequency + endFrequency)/m_sampleRate;
            }
            /// <summary>
            /// Reads the current density, distance and amplitude, so those setters must run first.
            /// RainGenerator sets density and distance but not amplitude before calling this.
            /// </summary>
            public void Initialize(float sampleRate)
            {
                m_sampleRate = sampleRate;
                m_random = new WeatherUtils.RandomCache(423534, 15000, 1);
                // Smoothing cutoff runs from 10 Hz at density 0 to 1000 Hz at density 1, with Q
                // 0.1.
                m_ampLp.Initialize((m_density * 990 + 10) / m_sampleRate, 0.1f);
                m_lp.Initialize(m_lpFreq / m_sampleRate, 0.5f);

                
                m_hp.Initialize(GetHighpassFrequency(0f), 0.707f);
            }

            public float Tick()
            {
                // Recomputed every sample so that density changes take effect while playing.
                m_ampLp.SetFrequency((m_density * 990 + 10) / m_sampleRate);

                // Smoothed level between roughly 0.1 and 0.1 + density/2. Denser rain fluctuates
                // faster and louder.
                float ampVal = m_ampLp.Process(m_random.Next() * (m_density * 0.5f) + 0.1f);

                // A louder moment raises the highpass toward 1000 mel, and the amplitude raises Q
                // from 0.707 toward 1.1.
                m_hp.Update(GetHighpassFrequency(ampVal), Interpolation.Linear(0.707f, 1.1f,m_amp));
                m_lp.SetFrequency(m_lpFreq / m_sampleRate);
                
                
                return m_lp.Process(m_hp.Process(m_random.Next() * 2 - 1)) * ampVal * m_amp;
            }

        }
        #endregion

        #region Bubble generator
        /// <summary>
        /// Schedules tiny triangle-shaped micro impacts at random intervals and mixes their sum
        /// with the incoming noise.
        /// </summary>
        class BubbleGenerator
        {
            List<MicroTri> m_microTri = new List<MicroTri>();
            float m_fs;
            int m_timeStamp;
            int m_interval;

            WeatherUtils.RandomCache m_random;

            public float AmpMin;
            public float AmpMax;
            public float DurationMin;
            public float DurationMax;
            public float RateMin;
            public float RateMax;
            public float FrequencyMin;
            public float FrequencyMax;
            public float NoiseRatio;
            public float BubbleRatio;

            public void Initialize(float sampleRate, WeatherUtils.RandomCache random)
            {
                m_random = random;
                m_fs = sampleRate;
                m_timeStamp = 0;
                m_interval = 0;
                Update();
            }

            

            /// <summary>
            /// Must be called once per sample. When the counter reaches the interval, it draws the
            /// next interval, adds a micro impact with random frequency, decibel level and
            /// duration, and restarts the count.
            /// </summary>
            public void Update()
            {
                // Initialize leaves both counters at zero, so its own call to Update always adds
                // the first bubble.
                if (m_timeStamp == m_interval)
                {
                    // The interval lies between 1/RateMin and 1/RateMax seconds. For Grass at
                    // 48000 Hz that is about 174 down to 52 samples.
                    m_interval = (int)(Interpolation.Linear(1 / RateMin, 1 / RateMax, m_random.Next()) * m_fs + 0.5f);
                    m_microTri.Add(new MicroImpactTri(m_fs, Interpolation.Linear(FrequencyMin, FrequencyMax, m_random.Next()), Converter.DBToLinear(Interpolation.Linear(AmpMin, AmpMax, m_random.Next())), Interpolation.Linear(DurationMin, DurationMax, m_random.Next())));
                    m_timeStamp = 0;
                }
                else
                    m_timeStamp++;
            
            }

            public float Tick(float noise)
            {
                float val1 = 0f;
                // Iterates backward so RemoveAt does not shift entries that are still to be
                // visited. A finished bubble's last sample is still counted.
                for (int i = m_microTri.Count - 1; i > -1; i--)
                {
                    val1 += m_microTri[i].Tick();
                    if (m_microTri[i].IsDone)
                        m_microTri.RemoveAt(i);
                }

                // Weighted mix of bubbles and noise. For Lake, noise is scaled by 0.097, so
                // bubbles dominate.
                return val1 * BubbleRatio + noise * NoiseRatio;
            }

           
        }
        #endregion
        /// <summary>
        /// Sizes of the two drip banks. Every trigger re-initializes a whole bank at once.
        /// </summary>
        private const int LIGHT_DRIPS = 3;
        private const int HEAVY_DRIPS = 3;

        public float FarShowerDistance;
        public float FarShowerDensity;
        public float FarShowerAmplitude;
        public float CloseShowerDistance;
        public float CloseShowerDensity;
        public float CloseShowerAmplitude;
        public float LightDripRate;
        public float LightDripAmplitude;
        public float HeavyDripRate;
        public float HeavyDripAmplitude;
        public float CloseDripRate;
        public float CloseDripAmplitude;
        public float ImpactAmplitude;
        public float IndoorToOutdoorRatio;
        public MaterialResonator.Material Material;
        private float m_fs;
        /// <summary>
        /// Fixed seed, so a given parameter set reproduces the same rain. Drips, impacts, bubbles
        /// and the close drip all draw from this one stream.
        /// </summary>
        WeatherUtils.RandomCache m_random = new WeatherUtils.RandomCache(23434, 15000, 1);
        Shower m_far = new Shower();
        Shower m_close = new Shower();
        /// <summary>
        /// Built with a placeholder cutoff. Initialize and Tick both set the real value.
        /// </summary>
        Biquad m_lowpass = new Biquad(Biquad.Type.Lowpass, .5, .707f,0);
        OnePoleAllpass m_allpass = new OnePoleAllpass();
        List<Drips> m_lightDrips = new List<Drips>();
        List<Drips> m_heavyDrips = new List<Drips>();
        CloseDrips m_closeDrips = new CloseDrips();
        SurfaceImpact m_surfaceImpact = new SurfaceImpact();
        MaterialData m_materialData;
        
        /// <summary>
        /// Only allocates the drip objects. Nothing plays until Initialize.
        /// </summary>
        public RainGenerator()
        {
            for (int i = 0; i < LIGHT_DRIPS; i++)
                m_lightDrips.Add(new Drips());
            for (int i = 0; i < HEAVY_DRIPS; i++)
                m_heavyDrips.Add(new Drips());
        }

        public void Initialize(float sampleRate)
        {
            m_fs = sampleRate;
            m_materialData = new MaterialData(Material, sampleRate, m_random);
            // Cutoff rises from 2000 Hz at ratio 0 to 15000 Hz at ratio 1.
            m_lowpass.Reset((IndoorToOutdoorRatio * 13000 + 2000) / sampleRate, 0.707f);
            m_allpass.Reset();
            m_allpass.Coeff = 0.9f;
            m_far.Density = FarShowerDensity;
            m_far.Distance = FarShowerDistance;
            // Each Shower reads density and distance during its own Initialize, so the setters
            // come first.
            m_far.Initialize(sampleRate);
            m_close.Density = CloseShowerDensity;
            m_close.Distance = CloseShowerDistance;
            m_close.Initialize(sampleRate);
            m_surfaceImpact.Initialize(sampleRate, m_materialData);
            // Runs one update so drips and impacts can already be armed before the first Tick.
            UpdateDrips();
            m_closeDrips.Rate = CloseDripRate;
            // A random start phase places the first close drip part-way through its cycle.
            m_closeDrips.Phase = m_random.Next();
            m_closeDrips.Initialize(sampleRate, m_random);
        }


       
        

        /// <summary>
        /// Called once per sample. It rolls for new light drips, heavy drips and close-drip
        /// impacts, and the surface impact pool receives whatever is triggered.
        /// </summary>
        private void UpdateDrips()
        {
            if (LightDripAmplitude > 0f)
            {
                // Per-sample chance of a light drip event, capped at 1. A rate of 2 at 48000 Hz
                // gives n ≈ 0.0417.
                float n = LightDripRate * 1000 / m_fs;
                if (n > 1)
                    n = 1;
                float r = m_random.Next();
                float th = n;
                if (r < th)
                {
                    // The impact test is a subset of the drip test when the threshold stays below
                    // n. With the default 0.33 and 0.005 and n = 0.0417, the threshold is about
                    // 0.0188, so roughly 45% of events also add a small impact.
                    if (r < th * m_materialData.SmallSurfaceTriggerRateRange + m_materialData.SmallSurfaceTriggerRateOffset)
                        m_surfaceImpact.Add(m_materialData, Impact.Size.Small, LightDripAmplitude);

                    for (int i = 0; i < LIGHT_DRIPS; i++)
                    {

                        // The decibel span shrinks as n grows, so a higher rate makes the drips
                        // louder on average.
                        float a = 4.3f * Converter.DBToLinear(m_random.Next() * (-134 + n * 82.5f));

                        float q = .618f - n * .53f + m_random.Next() * (1.1f - n * 0.87f);
                        
                        // The centre frequency is drawn between 3000 and 15500 Hz.
                        m_lightDrips[i].Initialize(3000 + 12500 * m_random.Next(), q, a, 0.8f + m_random.Next() * 0.2f, m_fs);
                    }
                }
            }

            if (HeavyDripAmplitude > 0f)
            {
                // Unlike the light rate, this per-sample chance is not capped.
                float rate = HeavyDripRate * 1000 / m_fs;
                var r = m_random.Next();
                var th = rate;
                if (r < th)
                {
                    if (r < th * m_materialData.LargeSurfaceTriggerRateRange + m_materialData.LargeSurfaceTriggerRateOffset)
                        m_surfaceImpact.Add(m_materialData, Impact.Size.Large, HeavyDripAmplitude);
                    for (int i = 0; i < HEAVY_DRIPS; i++)
                    {
                        float a = 3.7f * Converter.DBToLinear(m_random.Next() * (-70 + rate * 38.5f));
                        float q = 0.89718f - rate * .74f + m_random.Next() * (1.2f - rate * 0.85f);

                        // Heavy drips ring lower, between 450 and 3200 Hz.
                        m_heavyDrips[i].Initialize(450 + 2750 * m_random.Next(), q, a, 0.01f + m_random.Next() * 0.36f, m_fs);
                    }


                }
            }

            
            var phase = m_closeDrips.GetPhase();
           
            // By operator precedence the test groups as (amplitude positive and phase above 0.95)
            // or phase below 0.05.
            if (CloseDripAmplitude > 0f && phase > 0.95f || phase < 0.05f)
            {
                // Folds the phase into its distance from the nearest cycle boundary, from 0 to
                // 0.05, so the chance grows toward the edge.
                phase =  phase > 0.5 ? 1 - phase : phase;
                var r = m_random.Next();
                var th = (CloseDripRate * 0.4f) * phase + .001f;
                
                float mCoeff = 0.52f;

                // Material-specific impact scale. Lake boosts to 1.85, and the unlisted materials
                // use 0.52.
                if (Material == MaterialResonator.Material.Grass)
                {
                    mCoeff = 0.9f;
                }
                else if (Material == MaterialResonator.Material.Umbrella)
                {
                    mCoeff = 0.5f;
                }
                else if (Material == MaterialResonator.Material.Lake)
                {
                    mCoeff = 1.85f;
                }


                // Uses the large trigger rates for both sizes. The size itself is chosen by a coin
                // flip.
                if (r < th * m_materialData.LargeSurfaceTriggerRateRange + m_materialData.LargeSurfaceTriggerRateOffset)
                    m_surfaceImpact.Add(m_materialData, m_random.NextBool()? Impact.Size.Large : Impact.Size.Small, mCoeff * CloseDripAmplitude * ImpactAmplitude);
               
            }
        }


        /// <summary>
        /// Produces one output sample. Showers feed a large sum and drips and impacts a small sum,
        /// then both are filtered and blended for indoor or outdoor listening.
        /// </summary>
        public float Tick()
        {
            UpdateDrips();
            float smallVal = 0f;
            float largeVal = 0f;
            if (FarShowerAmplitude > 0f)
            {
                // Parameters are pushed on every sample, so live changes reach the shower
                // immediately.
                m_far.Density = FarShowerDensity;
                m_far.Distance = FarShowerDistance;
                m_far.Amplitude = FarShowerAmplitude;

                largeVal += m_far.Tick();
            }

            if (CloseShowerAmplitude > 0)
            {
                m_close.Density = CloseShowerDensity;
                m_close.Distance = CloseShowerDistance;
                m_close.Amplitude = CloseShowerAmplitude;
                largeVal += m_close.Tick();
            }

            // Fixed gain on the shower layer relative to drips and impacts.
            largeVal *= 1.45f;

            if (CloseDripRate > 0f && CloseDripAmplitude > 0f)
            {
                // Updates Rate every sample, which feeds the silence length in CloseDrips.
                m_closeDrips.Rate = CloseDripRate;
                smallVal += m_closeDrips.Tick(m_random) * CloseDripAmplitude;
            }

            float v;
           

            // A drip bank only advances while its amplitude is positive. Otherwise its drips
            // freeze mid-tail.
            if (LightDripAmplitude > 0f)
            {
                v = 0f;
                for (int i = 0; i < m_lightDrips.Count; i++)
                    v += m_lightDrips[i].Tick();
                v *= LightDripAmplitude;
                smallVal += v;
            }

            if (HeavyDripAmplitude > 0f)
            {
                v = 0f;
                for (int i = 0; i < m_heavyDrips.Count; i++)
                    v += m_heavyDrips[i].Tick();
                v *= HeavyDripAmplitude;
                smallVal += v;
            }

          
                
            if (ImpactAmplitude > 0f)
                smallVal += m_surfaceImpact.Tick() * ImpactAmplitude;



            // Follows IndoorToOutdoorRatio live, with the same mapping used in Initialize.
            m_lowpass.Fc = (IndoorToOutdoorRatio * 13000 + 2000) / m_fs;
            v = m_lowpass.Process((smallVal + largeVal) * 1.01f);
            // Crossfades the allpassed and dry signals. A ratio of 0.25 gives 25% allpassed and
            // 75% dry lowpassed signal.
            v = m_allpass.Tick(v) * IndoorToOutdoorRatio + v * (1 - IndoorToOutdoorRatio);
            return v;
        }
    }
}
