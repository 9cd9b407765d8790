/*
 * Synthesizes the handling sounds named in ActionTypeNames as a sum of short timed voices. A
 * builder method picked by ActionType clears the list and fills it with Event objects. It computes
 * each event's onset, envelope, filter corners, noise level and sine level from Param, then sets a
 * soft-clip amount. The caller runs Initialize, which prepares every Event, finds the total length
 * in samples and sorts by onset, then calls Tick once per output sample until IsDone turns true.
 * One static Cache supplies random numbers and the sine table to every instance, so each draw, in
 * builders and in Tick, advances one shared stream.
 */
using System;
using GameSynth.DSP;

namespace GameSynth.DSP
{
    /// <summary>
    /// Holds at most 36 events in m_events; only the first m_eventCount slots are live, and Tick
    /// plays them against a per-instance sample counter.
    /// </summary>
    class GunFoleySequence
    {
        #region Constructor

        /// <summary>
        /// Dispatches through an if/else chain whose final branch is InsertClip, so
        /// ActionType.InsertClip and any value the chain does not list, such as an out-of-range
        /// cast, both build the insert-clip sound. The builder only fills the event list;
        /// Initialize must still run before the first Tick.
        /// </summary>
        public GunFoleySequence(ActionType action, Param param)
        {
            if (action == ActionType.RemoveClip)
                RemoveClip(param);
            else if (action == ActionType.HammerDown)
                HammerDown(param);
            else if (action == ActionType.Selector)
                Selector(param);
            else if (action == ActionType.ReloadPistol)
                ReloadPistol(param);
            else if (action == ActionType.ReloadSMG)
                ReloadSMG(param);
            else if (action == ActionType.ReloadRifle)
                ReloadRifle(param);
            else if (action == ActionType.Bolt)
                Bolt(param);
            else if (action == ActionType.Pump)
                Pump(param);
            else
                InsertClip(param);

            // Amplitude is copied after the builder has run and scales the final output of every
            // Tick; this is the only assignment to m_amplitude.
            m_amplitude = param.Amplitude;
        }

        /// <summary>
        /// Leaves the event list empty and m_amplitude at zero. A builder such as Pump can fill the
        /// list afterwards, but Tick multiplies its result by m_amplitude, which only the other
        /// constructor sets.
        /// </summary>
        public GunFoleySequence()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds two strokes of 11 and 14 events. The first stroke uses fixed onsets from 0 to
        /// 0.057 s, and the second starts at 0.2 × Speed, so only the gap between strokes follows
        /// Speed. Force raises the first envelope level of every event, Pitch shifts the filter
        /// corners, and Metallic lengthens and strengthens the pure sine rings. Saturation is set
        /// to 0.75 at the end.
        /// </summary>
        public void Pump(Param param)
        {
            // Clear only resets the count, so the Add calls below overwrite the events of a
            // previous build slot by slot.
            Clear();
            float timeOffset = 0;

            // Each Event is a new object because Add stores the reference; reusing one object
            // without new would make several slots point at the same voice.
            Event p = new Event();
            p.Duration = 0.0135f;
            p.AttackTime = 0.012f;
            p.DecayX = new float[] { 0.09f, 0.3f, 0.75f };
            // DecayY pairs with DecayX entry by entry, and only its first level depends on Force.
            // For example, Force 0.5 gives 0.29 + 0.84 = 1.13, and Force 1 gives 1.97.
            p.DecayY = new float[] { 0.29f + param.Force * 1.68f, 0.25f, 0.136f };
            // At the default Pitch 0 the noise sees a highpass near 2001 Hz and a lowpass near
            // 3000 Hz; each Pitch unit raises both corners by 400 Hz.
            p.Lowpass= 3000.24f + 400 * param.Pitch;
            p.Highpass = 2000.92f + 400 * param.Pitch;
            p.Onset = timeOffset;
            // With HarmonicsAmplitude above zero, Event.Tick also adds a 3000 Hz sine from the
            // shared table on top of the filtered noise, and that sine bypasses both filters.
            p.Frequency = 3000;
            p.NoiseAmplitude = 0.989f;
            p.HarmonicsAmplitude = 0.1f;
            Add(p);

            // NoiseAmplitude is never set here, so it stays 0 and this event is a pure enveloped
            // sine. At Metallic 0 its HarmonicsAmplitude is 0 as well, so it adds silence while
            // its envelope still runs to the end.
            p = new Event();
            // Metallic stretches the ring: Metallic 0.5 gives 0.117 + 0.35 = 0.467 s, far longer
            // than the noise bursts around it.
            p.Duration = 0.117f + 0.7f * param.Metallic;
            p.AttackTime = 0.001f;
            p.DecayX = new float[] { 0.080f + 0.095f * param.Force, 0.153f, 0.323f };
            p.DecayY = new float[] { 0.05f + 0.58f * param.Force, 0.04f, 0.002f };
            p.Frequency = 1310 + 900 * param.Metallic;
            p.Onset = timeOffset;
            p.HarmonicsAmplitude = 0.0175f * param.Metallic;
            Add(p);

            p = new Event();
            p.Duration = 0.017f;
            p.AttackTime = 0.003f;
            p.DecayX = new float[] { 0.070f, 0.22f, 0.6f };
            p.DecayY = new float[] { 0.125f + param.Force * 1.6f, 0.470f, 0.38f };
            p.Lowpass = 4000.24f + 1000 * param.Pitch;
            p.Highpass = 1400.92f + 600 * param.Pitch;
            // Onsets are timeOffset plus a small fixed delay; during the first stroke timeOffset
            // is 0, so these delays are absolute seconds from the start.
            p.Onset = timeOffset + 0.006f;
            p.Frequency = 3088.0f;
            p.NoiseAmplitude = 1.2995f;
            p.HarmonicsAmplitude = 0.09f;
            Add(p);

            p = new Event();
            p.Duration = 0.016f;
            p.AttackTime = 0.001f;
            p.DecayX = new float[] { 0.12f, 0.31f, 0.5f };
            p.DecayY = new float[] { 0.30f + param.Force * 1.6f, 0.394f, 0.28f };
            p.Lowpass= 3700.24f + 400 * param.Pitch;
            p.Highpass = 1000.92f + 400 * param.Pitch;
            p.Onset = timeOffset + 0.013f;
            p.Frequency = 3088.0f;
            p.NoiseAmplitude = 0.95f;
            p.HarmonicsAmplitude = 0.13f;
            Add(p);

            p = new Event();
            p.Duration = 0.027f;
            p.AttackTime = 0.0005f;
            // Four-point envelope: DecayX and DecayY both hold four entries here, and the first
            // breakpoint moves later with Force, from 0.025 at Force 0 to 0.125 at Force 1.
            p.DecayX = new float[] { 0.025f + param.Force * 0.1f, 0.08f, 0.306f, 0.600f };
            p.DecayY = new float[] { 0.55f + param.Force * 1.37f, 0.69f, 0.378f, 0.130f };
            p.Lowpass = 6044.0f + 1611 * param.Pitch;
            p.Highpass = 700.0f;
            p.Onset = timeOffset + 0.018f;
            p.NoiseAmplitude = 1.86f;
            Add(p);

            p = new Event();
            p.Duration = 0.018f;
            p.AttackTime = 0.00015f;
            p.DecayX = new float[] { 0.025f + param.Force * 0.1f, 0.292f, 0.650f };
            p.DecayY = new float[] { 0.415f + param.Force * 1.32f, 0.19f, 0.100f };
            p.Lowpass = 4044.0f + 1800 * param.Pitch;
            p.Highpass = 3100.0f;
            p.Onset = timeOffset + 0.0302f;
            p.NoiseAmplitude = 0.627f;
            Add(p);

            p = new Event();
            p.Duration = 0.0207f;
            p.AttackTime = 0.003f;
            p.DecayX = new float[] { 0.025f + param.Force * 0.1f, 0.138f, 0.3426f, 0.68f };
            p.DecayY = new float[] { 0.450f + param.Force * 1.47f, 0.490f, 0.329f, 0.160f };
            p.Lowpass = 3044.0f + 1011 * param.Pitch;
            p.Highpass = 1700.0f;
            p.Onset = timeOffset + 0.0344f;
            p.NoiseAmplitude = 1.79f;
            Add(p);
            
            p = new Event();
            p.Duration = 0.0247f;
            p.AttackTime = 0.0003f;
            p.DecayX = new float[] { 0.025f + param.Force * 0.1f, 0.098f, 0.2426f, 0.78f };
            p.DecayY = new float[] { 0.450f + param.Force * 1.47f, 0.439f, 0.39f, 0.109f };
            p.Lowpass = 5144.0f + 1911 * param.Pitch;
            p.Highpass = 1850.0f;
            p.Onset = timeOffset + 0.0404f;
            p.NoiseAmplitude = 2.3f;
            Add(p);

            p = new Event();
            p.Duration = 0.030f;
            p.AttackTime = 0.0002f;
            p.DecayX = new float[] { 0.025f + param.Force * 0.1f, 0.058f, 0.3426f, 0.58f };
            p.DecayY = new float[] { 0.450f + param.Force * 1.56f, 0.439f, 0.35f, 0.104f };
            p.Lowpass = 2244.0f + 911 * param.Pitch;
            p.Highpass = 2150.0f;
            p.Onset = timeOffset + 0.0510f;
            p.NoiseAmplitude = 2.4f;
            Add(p);

            // Second sine ring of the first stroke, starting together with the preceding burst at
            // 0.051 s; at Metallic 0.5 its frequency is 2410 + 450 = 2860 Hz.
            p = new Event();
            p.Duration = 0.170f + 0.6f * param.Metallic;
            p.AttackTime = 0.0015f;
            p.DecayX = new float[] { 0.080f + 0.085f * param.Force, 0.183f, 0.393f };
            p.DecayY = new float[] { 0.04f + 1.1f * param.Force, 0.040f, 0.003f };
            p.Frequency = 2410 + 900 * param.Metallic;
            p.Onset = timeOffset + 0.0510f;
            p.HarmonicsAmplitude = 0.019f * param.Metallic;
            Add(p);

            p = new Event();
            p.Duration = 0.110f;
            p.AttackTime = 0.002f;
            p.DecayX = new float[] { 0.125f + param.Force * 0.1f, 0.228f, 0.4626f, 0.78f };
            p.DecayY = new float[] { 0.450f + param.Force * 1.46f, 0.359f, 0.31f, 0.074f };
            p.Lowpass = 7500.0f + 1000 * param.Pitch;
            p.Highpass = 126.0f;
            p.Onset = timeOffset + 0.0570f;
            p.NoiseAmplitude = 2.0f;
            Add(p);

            // The second stroke starts at 0.2 × Speed seconds, which is 0.1 s at the default Speed
            // 0.5. Below Speed 0.285 it starts before the last first-stroke onset at 0.057 s.
            // Initialize sorts by onset, so adding events out of time order is harmless.
            timeOffset = 0.2f * param.Speed;

            p = new Event();
            p.Duration = 0.009f;
            p.AttackTime = 0.080f;
            p.DecayX = new float[] { 0.19f, 0.400f, 0.75f };
            p.DecayY = new float[] { 0.30f + param.Force * 1.69f, 0.450f, 0.360f };
            p.Lowpass= 3000.24f + 700 * param.Pitch;
            p.Highpass = 900.92f + 350 * param.Pitch;
            p.Onset = timeOffset;
            p.NoiseAmplitude = 0.389f;
            Add(p);

            p = new Event();
            p.Duration = 0.0175f;
            p.AttackTime = 0.100f;
            p.DecayX = new float[] { 0.19f, 0.400f, 0.75f };
            p.DecayY = new float[] { 0.30f + param.Force * 1.68f, 0.550f, 0.360f };
            p.Lowpass = 3600.24f + 700 * param.Pitch;
            p.Highpass = 700.92f + 400 * param.Pitch;
            p.Onset = timeOffset + 0.006f;
            p.NoiseAmplitude = 0.518f;
            Add(p);

            p = new Event();
            p.Duration = 0.009f;
            p.AttackTime = 0.010f;
            p.DecayX = new float[] { 0.1058f, 0.170f, 0.290f };
            p.DecayY = new float[] { 0.02f + param.Force * 1.25f, 0.075f, 0.060f };
            p.Lowpass = 5300.24f + 2000 * param.Pitch;
            p.Highpass = 300.92f + 400 * param.Pitch;
            p.Onset = timeOffset + 0.0185f;
            p.NoiseAmplitude = 0.900f;
            Add(p);

            p = new Event();
            p.Duration = 0.012f;
            p.AttackTime = 0.490f;
            p.DecayX = new float[] { 0.690f, 0.83f, 0.90f };
            p.DecayY = new float[] { 0.10f + param.Force * 0.95f, 0.105f, 0.060f };
            p.Lowpass = 2400.24f + 2000 * param.Pitch;
            p.Highpass = 500.92f + 800 * param.Pitch;
            p.Onset = timeOffset + 0.0192f;
            p.NoiseAmplitude = 1.189f;
            // Three events of this stroke share a 6834 Hz sine, each mixed at its own
            // HarmonicsAmplitude under its own envelope.
            p.Frequency = 6834f;
            p.HarmonicsAmplitude = 0.08f;
            Add(p);

            p = new Event();
            p.Duration = 0.015f;
            p.AttackTime = 0.090f;
            p.DecayX = new float[] { 0.29f, 0.53f, 0.80f };
            p.DecayY = new float[] { 0.40f + param.Force * 1.65f, 0.5f, 0.26f };
            p.Lowpass = 3400.24f + 3000 * param.Pitch;
            p.Highpass = 500.92f + 800 * param.Pitch;
            p.Onset = timeOffset + 0.0230f;
            p.NoiseAmplitude = 1.189f;
            p.Frequency = 6834f;
            p.HarmonicsAmplitude = 0.28f;
            Add(p);

            p = new Event();
            p.Duration = 0.018f;
            p.AttackTime = 0.400f;
            p.DecayX = new float[] { 0.590f, 0.730f, 0.90f };
            p.DecayY = new float[] { 0.20f + param.Force * 1.65f, 0.4f, 0.16f };
            p.Lowpass = 2700.24f + 1500 * param.Pitch;
            p.Highpass = 1200.92f + 500 * param.Pitch;
            p.Onset = timeOffset + 0.033f;
            p.NoiseAmplitude = 0.6890f;
            p.Frequency = 6834f;
            p.HarmonicsAmplitude = 0.06f;
            Add(p);

            p = new Event();
            p.Duration = 0.023f;
            p.AttackTime = 0.700f;
            p.DecayX = new float[] { 0.770f, 0.850f, 0.93f };
            p.DecayY = new float[] { 0.30f + param.Force * 1.65f, 0.4f, 0.26f };
            p.Lowpass = 2400.24f + 500 * param.Pitch;
            p.Highpass = 1000.92f + 500 * param.Pitch;
            p.Onset = timeOffset + 0.044f;
            p.NoiseAmplitude = 0.4290f;
            Add(p);

            p = new Event();
            p.Duration = 0.010f;
            p.AttackTime = 0.001f;
            p.DecayX = new float[] { 0.19f, 0.400f, 0.75f };
            p.DecayY = new float[] { 0.20f + param.Force * 1.7f, 0.450f, 0.26f };
            p.Lowpass= 4100.24f + 1000 * param.Pitch;
            p.Highpass = 1400.92f + 1000 * param.Pitch;
            p.Onset = timeOffset + 0.0600f;
            p.NoiseAmplitude = 1.0f;
            p.Frequency = 3249.0f;
            p.HarmonicsAmplitude = 0.2f;
            Add(p);

            p = new Event();
            p.Duration = 0.016f;
            p.AttackTime = 0.320f;
            p.DecayX = new float[] { 0.42f, 0.65f, 0.75f };
            p.DecayY = new float[] { 0.20f + param.Force * 1.65f, 0.15f, 0.06f };
            p.Lowpass= 4100.24f + 1000 * param.Pitch;
            p.Highpass = 1500.92f + 500 * param.Pitch;
            p.Onset = timeOffset + 0.0650f;
            p.NoiseAmplitude = 1.2f;
            Add(p);

            p = new Event();
            p.Duration = 0.012f;
            p.AttackTime = 0.040f;
            p.DecayX = new float[] { 0.12f, 0.25f, 0.40f };
            p.DecayY = new float[] { 0.30f + param.Force * 1.695f, 0.15f, 0.06f };
            p.Lowpass= 4100.24f + 1000 * param.Pitch;
            p.Highpass = 1200.92f + 1000 * param.Pitch;
            p.Onset = timeOffset + 0.0690f;
            p.NoiseAmplitude = 4.9f;
            Add(p);

            // The loudest noise source of the pump, at NoiseAmplitude 7.96 and 0.118 s long; its
            // sum with the neighbouring bursts is what the saturation set at the end compresses.
            p = new Event();
            p.Duration = 0.118f;
            p.AttackTime = 0.001f;
            p.DecayX = new float[] { 0.06f, 0.125f, 0.40f, 0.9f };
            p.DecayY = new float[] { 0.30f + param.Force * 1.695f, 0.2385f, 0.166f, 0.070f };
            p.Lowpass = 3100.24f + 500 * param.Pitch;
            p.Highpass = 800.92f + 800 * param.Pitch;
            p.Onset = timeOffset + 0.07280f;
            p.NoiseAmplitude = 7.96f;
            Add(p);

            p = new Event();
            p.Duration = 0.0375f;
            p.AttackTime = 0.040f;
            p.DecayX = new float[] { 0.12f, 0.25f, 0.40f };
            p.DecayY = new float[] { 0.30f + param.Force * 1.695f, 0.15f, 0.06f };
            p.Lowpass= 4100.24f + 1000 * param.Pitch;
            p.Highpass = 1200.92f + 1000 * param.Pitch;
            p.Onset = timeOffset + 0.0732f;
            p.NoiseAmplitude = 1.19f;
            Add(p);

            // Last ring of the pump. It starts on the same sample as the following noise burst,
            // and its first level is 0.252 + 0.6 × Force, which is 0.552 at Force 0.5.
            p = new Event();
            p.Duration = 0.090f + 0.6f * param.Metallic;
            p.AttackTime = 0.0001f;
            p.DecayX = new float[] { 0.04f + 0.075f * param.Force, 0.2830f, 0.493f };
            p.DecayY = new float[] { 0.2520f + 0.6f * param.Force, 0.02520f, 0.001600f };
            p.Frequency = 2180.0f + 450 * param.Metallic;
            p.Onset = timeOffset + 0.0740f;
            p.HarmonicsAmplitude = 0.04820f * param.Metallic;
            Add(p);

            p = new Event();
            p.Duration = 0.204f;
            p.AttackTime = 0.080f;
            p.DecayX = new float[] { 0.18f, 0.31f, 0.50f };
            p.DecayY = new float[] { 0.09126f + param.Force * 1.155f, 0.0162000f, 0.0012940f };
            p.Lowpass= 4500.24f + 700 * param.Pitch;
            p.Highpass = 1200.92f + 1000 * param.Pitch;
            p.Onset = timeOffset + 0.0740f;
            p.NoiseAmplitude = 1.5840f;
            Add(p);

            // Soft-clip weight for Tick: at 0.75, a summed sample of 3 becomes 3 × 0.25 + 0.75 × 3
            // / 4 = 1.3125 before amplitude scaling.
            m_saturation = 0.75f;
        }

        /// <summary>
        /// Builds four groups of 7, 11, 9 and 5 events starting at 0, 0.174 × Speed, 0.65 × Speed
        /// and 0.864 × Speed; inside a group the onsets are fixed offsets. Many events use tabled
        /// envelopes (UseData) and sine frequencies proportional to Pitch, and the two middle
        /// groups each carry a pair of long sine rings. With 32 events it fills the most slots of
        /// any builder, still within the 36 available.
        /// </summary>
        public void Bolt(Param param)
        {
            Clear();

            float timeOffset = 0;

            Event b = new Event();
            b.Duration = 0.0152f;
            // UseData makes Event.Initialize give DecayX to the envelope as a table; DecayY stays
            // null and AttackTime plays no part for this event.
            b.UseData = true;
            // DecayX is laid out as position/level pairs with positions rising from 0 to 1 and the
            // last level 0. Force lifts only the peak at position 0.295, for example 1 + 3.5 × 0.5
            // = 2.75.
            b.DecayX = new float[] { 0, 0, 0.053691f, 0.0166980f, 0.107383f, 0.0927240f, 0.268456f, 0.2938760f, 0.2953020f, 1 + 3.5f * param.Force, 0.312148f, 0.3095140f, 0.375839f, 0.11963365f, 0.559060f, 0.05310000f, 1.000000f, 0 };
            b.Lowpass = 7644.0f + 1400 * param.Pitch;
            b.Highpass = 900.0f;
            // The sine frequency is proportional to Pitch, so at the default Pitch 0 the phase
            // never moves. Tick then keeps reading Sine[0], which holds sin(0) = 0, and this sine
            // adds nothing.
            b.Frequency = 2700.0f * param.Pitch;
            b.Onset = timeOffset;
            b.HarmonicsAmplitude = 0.100f * param.Metallic;
            b.NoiseAmplitude = 1.595f;
            Add(b);

            b = new Event();
            b.Duration = 0.0450f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.400000f, 1 + 4.6f * param.Force, 0.800000f, 0.30000f, 1, 0};
            b.Lowpass = 2444f + 611 * param.Pitch;
            b.Highpass = 780.0f;
            b.Frequency = 2000.0f * param.Pitch;
            // Starts 0.0137 s in, just before the 15.2 ms first event ends, so the two overlap by
            // about 1.5 ms.
            b.Onset = timeOffset + 0.0137f;
            b.NoiseAmplitude = 0.7250f;
            b.HarmonicsAmplitude = 0.0250f * param.Metallic;
            Add(b);

            b = new Event();
            b.Duration = 0.0400f;
            b.AttackTime = 0.006f;
            b.DecayX = new float[] { 0.07f + param.Force * 0.10f, 0.28f, 0.6f };
            b.DecayY = new float[] { 0.097f + param.Force * 0.135f, 0.21f, 0.304f };
            b.Lowpass = 6000.0f + 1000 * param.Pitch;
            b.Highpass = 580.0f;
            b.Onset = timeOffset + 0.022f;
            // Noise only: HarmonicsAmplitude stays 0, so Tick never reads the sine table for this
            // event.
            b.NoiseAmplitude = 9.25f;
            Add(b);

            b = new Event();
            b.Duration = 0.0400f;
            b.AttackTime = 0.008f;
            b.DecayX = new float[] { 0.08f + param.Force * 0.10f, 0.27f, 0.56f };
            b.DecayY = new float[] { 0.07f + param.Force * 0.085f, 0.13f, 0.04f };
            b.Lowpass = 3444.0f + 1111 * param.Pitch;
            b.Highpass = 530.0f;
            b.Frequency = 900.0f * param.Pitch;
            b.Onset = timeOffset + 0.0317f;
            b.HarmonicsAmplitude = 0.2935f * param.Metallic;
            b.NoiseAmplitude = 5.13f;
            Add(b);

            b = new Event();
            b.Duration = 0.0850f;
            b.AttackTime = 0.010f;
            b.DecayX = new float[] { 0.01f + param.Force * 0.07f, 0.17f, 0.65f };
            b.DecayY = new float[] { 0.1f + param.Force * 0.28f, 0.185f, 0.15f };
            b.Lowpass = 12044f + 1011 * param.Pitch;
            b.Highpass = 1530.0f + 500 * param.Pitch;
            b.Frequency = 3751.0f * param.Pitch;
            b.Onset = timeOffset + 0.053f;
            b.HarmonicsAmplitude = 0.080f * param.Metallic;
            b.NoiseAmplitude = 1.8f;
            Add(b);

            b = new Event();
            b.Duration = 0.0320f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.007000f, 1 + 4.6f * param.Force, 0.045000f, 0.9f + param.Force, 0.08f, 0.218000f, 0.18f, 0.165f, 0.29f, 0.035f, 0.32f, 0.02f, 0.6f, 0.010f, 1, 0 };
            b.Lowpass = 8644f + 511 * param.Pitch;
            b.Highpass = 1000f + 500*param.Pitch;
            b.Frequency = 1051.0f * param.Pitch;
            b.Onset = timeOffset + 0.093f;
            b.HarmonicsAmplitude = 0.01950f * param.Metallic;
            b.NoiseAmplitude = 0.2447500f;
            Add(b);

            b = new Event();
            b.Duration = 0.0170f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.03950f, 2.29f + 3.6f * param.Force, 0.058f, 0.96f + param.Force, 0.13f, 0.35f, 0.41f, 0.11f, 0.6f, 0.025f, 1, 0 };
            b.Lowpass = 7644f + 511 * param.Pitch;
            b.Highpass = 830f + 500 * param.Pitch;
            b.Frequency = 2451f * param.Pitch;
            b.Onset = timeOffset + 0.105f;
            b.HarmonicsAmplitude = 0.01750f * param.Metallic;
            b.NoiseAmplitude = 0.16250f;
            Add(b);

            // Second group at 0.174 × Speed, which is 0.087 s at Speed 0.5. The first group's last
            // onset is 0.105 s, so at the default Speed the groups interleave.
            timeOffset = 0.174f * param.Speed;

            b = new Event();
            b.Duration = 0.0260f;
            b.AttackTime = 0.3585f;
            b.DecayX = new float[] { 0.46f + param.Force * 0.16f, 0.73f, 0.90f };
            b.DecayY = new float[] { 0.380f + param.Force * 0.35f, 0.3465f, 0.220f };
            b.Lowpass = 3144.0f + 1800 * param.Pitch;
            b.Highpass = 530.0f + 500 * param.Pitch;
            b.Frequency = 900.0f * param.Pitch;
            b.Onset = timeOffset;
            b.HarmonicsAmplitude = 0.25f * param.Metallic;
            b.NoiseAmplitude = 0.1890f;
            Add(b);

            b = new Event();
            b.Duration = 0.018f;
            b.AttackTime = 0.24f;
            b.DecayX = new float[] { 0.147f + param.Force * 0.030f, 0.285f, 0.72f };
            b.DecayY = new float[] { 0.1f + param.Force * 0.3f, 0.2f, 0.09f };
            b.Lowpass = 4100f + 500 * param.Pitch;
            b.Highpass = 900f + 300 * param.Pitch;
            b.Onset = timeOffset + 0.00769f;
            b.Frequency = 3027.0f * param.Pitch;
            b.HarmonicsAmplitude = 0.8f * param.Metallic;
            b.NoiseAmplitude = 6.7900f;
            Add(b);

            b = new Event();
            b.Duration = 0.0370f;
            b.AttackTime = 0.015f;
            b.DecayX = new float[] { 0.017f + param.Force * 0.030f, 0.150f, 0.65f };
            b.DecayY = new float[] { 0.15f + param.Force * 0.22f, 0.21f, 0.225f };
            b.Lowpass = 3100f + 500 * param.Pitch;
            b.Highpass = 2900f + 300 * param.Pitch;
            b.Onset = timeOffset + 0.0100f;
            b.Frequency = 1127f * param.Pitch;
            b.HarmonicsAmplitude = 0.02f * param.Metallic;
            b.NoiseAmplitude = 8.9f;
            Add(b);

            b = new Event();
            b.Duration = 0.0670f;
            b.AttackTime = 0.010f;
            b.DecayX = new float[] { 0.0737f + param.Force * 0.015f, 0.260f, 0.55f };
            b.DecayY = new float[] { 0.160f + param.Force * 0.22f, 0.36f, 0.125f };
            b.Lowpass = 2100f + 500 * param.Pitch;
            b.Highpass = 800f + 300 * param.Pitch;
            b.Onset = timeOffset + 0.0290f;
            b.Frequency = 1027.0f * param.Pitch;
            b.HarmonicsAmplitude = 0.010f * param.Metallic;
            b.NoiseAmplitude = 0.7f;
            Add(b);

            b = new Event();
            b.Duration = 0.0080f;
            b.AttackTime = 0.360f;
            b.DecayX = new float[] { 0.575f + param.Force * 0.12f, 0.65f, 0.78f };
            b.DecayY = new float[] { 0.30f + param.Force * 0.30f, 0.25f, 0.135f };
            b.Lowpass = 6500f + 1500 * param.Pitch;
            b.Highpass = 400f + 100 * param.Pitch;
            b.Onset = timeOffset + 0.0560f;
            b.NoiseAmplitude = 0.225f;
            Add(b);

            // First of a pair of long sine rings, near 1966 Hz and 366 Hz before the Metallic and
            // Pitch terms, starting 0.061 s and 0.062 s into this group.
            b = new Event();
            b.Duration = 0.34f + 0.3f * param.Metallic;
            b.AttackTime = 0.0003f;
            b.DecayX = new float[]  { 0.26f + param.Force * 0.20f, 0.413000f, 0.7431000f };
            b.DecayY = new float[] { 0.140f + param.Force * 0.127f, 0.080f, 0.0001000f };
            b.Frequency = 1966f + 400f * param.Metallic + 300f * param.Pitch;
            b.Highpass = 2000.0f;
            b.Lowpass = 3000.0f;
            b.Onset = timeOffset + 0.0610f;
            // Level is 0.0185 × Metallic × 3, which is 0.02775 at Metallic 0.5.
            b.HarmonicsAmplitude = 0.0185f * param.Metallic * 3.0f;
            Add(b);

            b = new Event();
            b.Duration = 0.3170f + 0.32f * param.Metallic;
            b.AttackTime = 0.0007f;
            b.DecayX = new float[]  { 0.26f + param.Force * 0.20f, 0.413000f, 0.7431000f };
            b.DecayY = new float[] { 0.100f + param.Force * 0.070f, 0.100f, 0.000100f };
            b.Frequency = 366f + 200f * param.Metallic + 200f * param.Pitch;
            b.Highpass = 500.0f;
            b.Lowpass = 700.0f;
            b.Onset = timeOffset + 0.062f;
            b.HarmonicsAmplitude = 0.009750f * param.Metallic * 2.0f;
            Add(b);

            // Duration grows with Force (0.05 + 0.03 × Force s). The table has a Force-dependent
            // peak at position 0.005 and a second Force-dependent level at 0.06, so Force shapes
            // both loudness and length.
            b = new Event();
            b.Duration = 0.05f + param.Force * 0.03f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.005f, 1 + 2.6f * param.Force, 0.06f, 0.097f + param.Force * 1.7f, 0.19f, 0.034f, 0.36f, 0.0026f, 1, 0 };
            b.Lowpass = 2300.0f + 1000 * param.Pitch;
            b.Highpass = 400 + 200 * param.Pitch;
            b.Frequency = 940 * param.Pitch;
            b.Onset = timeOffset + 0.061f;
            b.NoiseAmplitude = 11.1f;
            b.HarmonicsAmplitude = 2 * param.Metallic;
            Add(b);

            b = new Event();
            b.Duration = 0.084f + param.Force * 0.03f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.005f, 1 + 2.6f * param.Force, 0.09f, 0.097f + param.Force * 1.5f, 0.29f, 0.034f, 0.56f, 0.0026f, 1, 0 };
            b.Lowpass = 12600.0f + 500 * param.Pitch;
            b.Highpass = 1600 + 500 * param.Pitch;
            b.Frequency = 8934.30f * param.Pitch;
            b.Onset = timeOffset + 0.0703f;
            b.NoiseAmplitude = 11.49f;
            b.HarmonicsAmplitude = 1.276f * param.Metallic;
            Add(b);

            b = new Event();
            b.Duration = 0.134f + param.Force * 0.03f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.005f, 0.3f, 0.008f, 1 + 1.2f * param.Force, 0.04f, 0.117f + param.Force * 0.4f, 0.19f, 0.034f, 0.46f, 0.0026f, 1, 0 };
            b.Lowpass = 4600.0f + 500 * param.Pitch;
            b.Highpass = 600.0f + 500 * param.Pitch;
            b.Frequency = 834.3f * param.Pitch;
            b.Onset = timeOffset + 0.0723f;
            b.NoiseAmplitude = 15.49f;
            b.HarmonicsAmplitude = 0.676f * param.Metallic;
            Add(b);

            b = new Event();
            b.Duration = 0.154f + param.Force * 0.03f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.005f, 0.3f, 0.008f, 1 + 1.1f * param.Force, 0.04f, 0.107f + param.Force * 0.4f, 0.19f, 0.034f, 0.46f, 0.0026f, 1, 0 };
            b.Lowpass = 3600.0f + 500 * param.Pitch;
            b.Highpass = 1200.0f + 500 * param.Pitch;
            b.Frequency = 2334.3f * param.Pitch;
            b.Onset = timeOffset + 0.0789f;
            b.NoiseAmplitude = 12.49f;
            b.HarmonicsAmplitude = 0.46f * param.Metallic;
            Add(b);

            // Third group at 0.65 × Speed, which is 0.325 s at Speed 0.5.
            timeOffset = 0.65f * param.Speed;

            b = new Event();
            b.Duration = 0.008f;
            b.AttackTime = 0.360f;
            b.DecayX = new float[] { 0.575f + param.Force * 0.12f, 0.65f, 0.78f };
            b.DecayY = new float[] { 0.30f + param.Force * 0.22f, 0.25f, 0.135f };
            b.Lowpass = 6000f + 1500 * param.Pitch;
            b.Highpass = 500f + 100 * param.Pitch;
            b.Onset = timeOffset;
            b.NoiseAmplitude = 0.3f;
            Add(b);

            b = new Event();
            b.Duration = 0.05f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.005f, 1 + 3.1f * param.Force, 0.06f, 0.097f + param.Force * 1.5f, 0.19f, 0.034f, 0.36f, 0.0026f, 1, 0 };
            b.Lowpass = 2000.0f + 1000 * param.Pitch;
            b.Highpass = 500 + 200 * param.Pitch;
            b.Frequency = 960f * param.Pitch;
            b.Onset = timeOffset + 0.005f;
            b.NoiseAmplitude = 15.1f;
            b.HarmonicsAmplitude = 1.7f * param.Metallic;
            Add(b);

            b = new Event();
            b.Duration = 0.084f + param.Force * 0.03f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.005f, 1 + 2.3f * param.Force, 0.09f, 0.097f + param.Force * 0.9f, 0.29f, 0.034f, 0.56f, 0.0026f, 1, 0 };
            b.Lowpass = 10600.0f + 500 * param.Pitch;
            b.Highpass = 2600 + 500 * param.Pitch;
            b.Frequency = 8934.30f * param.Pitch;
            b.Onset = timeOffset + 0.0247f;
            b.NoiseAmplitude = 16.49f;
            b.HarmonicsAmplitude = 1.24f * param.Metallic;
            Add(b);

            b = new Event();
            b.Duration = 0.134f + param.Force * 0.03f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.005f, 0.3f, 0.008f, 1 + 2.6f * param.Force, 0.04f, 0.117f + param.Force * 0.8f, 0.19f, 0.034f, 0.46f, 0.0026f, 1, 0 };
            b.Lowpass = 4600.0f + 500 * param.Pitch;
            b.Highpass = 600.0f + 500 * param.Pitch;
            b.Frequency = 934.3f * param.Pitch;
            b.Onset = timeOffset + 0.0267f;
            b.NoiseAmplitude = 20.49f;
            b.HarmonicsAmplitude = 0.776f * param.Metallic;
            Add(b);

            b = new Event();
            b.Duration = 0.154f + param.Force * 0.03f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.005f, 0.3f, 0.008f, 1 + 3.7f * param.Force, 0.04f, 0.107f + 1.5f * param.Force, 0.19f, 0.034f, 0.46f, 0.0026f, 1, 0 };
            b.Lowpass = 3600.0f + 500 * param.Pitch;
            b.Highpass = 1200.0f + 500 * param.Pitch;
            b.Frequency = 3034.3f * param.Pitch;
            b.Onset = timeOffset + 0.0430f;
            b.NoiseAmplitude = 17.49f;
            b.HarmonicsAmplitude = 0.76f * param.Metallic;
            Add(b);

            // Another pair of rings; the factor 2 gives a level of 0.014 at Metallic 0.5.
            b = new Event();
            b.Duration = 0.32f + 0.31f * param.Metallic;
            b.AttackTime = 0.0005f;
            b.DecayX = new float[]  { 0.26f + param.Force * 0.14f, 0.413000f, 0.7431000f };
            b.DecayY = new float[] { 0.100f + param.Force * 0.080f, 0.08f, 0.0001000f };
            b.Frequency = 2066f + 400f * param.Metallic + 200f * param.Pitch;
            b.Highpass = 2000.0f;
            b.Lowpass = 3000.0f;
            b.Onset = timeOffset + 0.0430f;
            b.HarmonicsAmplitude = 0.014f * param.Metallic * 2;
            Add(b);

            b = new Event();
            b.Duration = 0.3070f + 0.4f * param.Metallic;
            b.AttackTime = 0.0005f;
            b.DecayX = new float[]  { 0.26f + param.Force * 0.13f, 0.413000f, 0.7431000f };
            b.DecayY = new float[] { 0.090f + param.Force * 0.127f, 0.100f, 0.0001000f };
            b.Frequency = 266f + 200f * param.Metallic + 200f * param.Pitch;
            b.Highpass = 500.0f;
            b.Lowpass = 700.0f;
            b.Onset = timeOffset + 0.0420f;
            b.HarmonicsAmplitude = 0.006250f * param.Metallic * 2;
            Add(b);

            b = new Event();
            b.Duration = 0.032f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.007f, 1 + 4.7f * param.Force, 0.045f, 0.9f + 2.8f * param.Force, 0.08f, 0.218f, 0.18f, 0.165f, 0.29f, 0.035f, 0.32f, 0.02f, 0.6f, 0.010f, 1, 0 };
            b.Lowpass = 8644f + 511 * param.Pitch;
            b.Highpass = 1000f + 500*param.Pitch;
            b.Frequency = 1051.0f * param.Pitch;
            b.Onset = timeOffset + 0.073f;
            b.HarmonicsAmplitude = 0.031f * param.Metallic;
            b.NoiseAmplitude = 0.2395f;
            Add(b);

            b = new Event();
            b.Duration = 0.0170f;
            b.UseData = true;
            b.DecayX = new float[] { 0, 0, 0.03950f, 2.29f + 2.8f * param.Force, 0.058f, 0.96f + 1.2f * param.Force, 0.13f, 0.35f, 0.41f, 0.11f, 0.6f, 0.025f, 1, 0 };
            b.Lowpass = 7644f + 511 * param.Pitch;
            b.Highpass = 830f + 500 * param.Pitch;
            b.Frequency = 2451f * param.Pitch;
            b.Onset = timeOffset + 0.0895f;
            b.HarmonicsAmplitude = 0.035f * param.Metallic;
            b.NoiseAmplitude = 0.1650f;
            Add(b);

            // Fourth group at 0.864 × Speed, which is 0.432 s at Speed 0.5. It repeats the first
            // group's envelope shapes with other filter, sine and Force settings.
            timeOffset = 0.864f * param.Speed;

            b = new Event();
            b.Duration = 0.0152f;
            b.UseData = true;
            b.DecayX = new float[]  { 0, 0, 0.053691f, 0.0166980f, 0.107383f, 0.0927240f, 0.268456f, 0.2938760f, 0.2953020f, 1 + 2.8f * param.Force, 0.312148f, 0.3095140f + param.Force, 0.375839f, 0.11963365f, 0.559060f, 0.05310000f, 1.000000f, 0 };
            b.Lowpass = 5644 + 1400*param.Pitch;
            // This highpass depends only on Pitch; Initialize clamps it to at least 1 Hz, so at
            // Pitch 0 it sits at 1 Hz.
            b.Highpass = 900f*param.Pitch;
            b.Frequency = 2700.0f * param.Pitch;
            b.Onset = timeOffset;
            b.HarmonicsAmplitude = 0.2f*param.Metallic;
            b.NoiseAmplitude = 1.595f;
            Add(b);

            b = new Event();
            b.Duration = 0.0450f;
            b.UseData = true;
            b.DecayX = new float[]  { 0, 0, 0.400000f, 1 + 2.6f * param.Force, 0.800000f, 0.30000f, 1, 0};
            b.Lowpass = 4444 + 1611*param.Pitch;
            b.Highpass = 780f*param.Pitch;
            b.Frequency = 1800.0f * param.Pitch;
            b.Onset = timeOffset + 0.0137f;
            b.NoiseAmplitude = 0.7250f;
            b.HarmonicsAmplitude = 0.1f * param.Metallic;
            Add(b);

            b = new Event();
            b.Duration = 0.0400f;
            b.AttackTime = 0.006f;
            b.DecayX = new float[] { 0.07f + param.Force * 0.10f, 0.28f, 0.6f };
            b.DecayY = new float[] { 0.097f + param.Force * 0.115f, 0.21f, 0.304f };
            b.Lowpass = 7000.0f + 1000 * param.Pitch;
            b.Highpass = 580.0f*param.Pitch;
            b.Onset = timeOffset + 0.022f;
            b.NoiseAmplitude = 9.275f;
            Add(b);

            b = new Event();
            b.Duration = 0.0400f;
            b.AttackTime = 0.008f;
            b.DecayX = new float[] { 0.08f + param.Force * 0.13f, 0.27f, 0.56f };
            b.DecayY = new float[] { 0.07f + param.Force * 0.085f, 0.13f, 0.04f };
            b.Lowpass = 5444.0f + 1111 * param.Pitch;
            b.Highpass = 530.0f;
            b.Frequency = 900.0f * param.Pitch;
            b.Onset = timeOffset + 0.0317f;
            b.HarmonicsAmplitude = 1.087f * param.Metallic;
            b.NoiseAmplitude = 5.13f;
            Add(b);

            b = new Event();
            b.Duration = 0.0850f;
            b.AttackTime = 0.010f;
            b.DecayX = new float[] { 0.01f + param.Force * 0.11f, 0.17f, 0.65f };
            b.DecayY = new float[] { 0.1f + param.Force * 0.08f, 0.185f, 0.15f };
            b.Lowpass = 12044f + 3011 * param.Pitch;
            b.Highpass = 1530.0f + 500 * param.Pitch;
            b.Frequency = 3851.0f * param.Pitch;
            b.Onset = timeOffset + 0.053f;
            b.HarmonicsAmplitude = 0.320f * param.Metallic;
            b.NoiseAmplitude = 1.8f;
            Add(b);

            // Full saturation: the output is o / (|o| + 1), which stays strictly between -1 and 1
            // before amplitude scaling.
            m_saturation = 1;
        }

        /// <summary>
        /// Builds a first group of eight events and then scales their onsets by Speed / 1.5 + 0.17.
        /// Nine more events follow at 0.2017 × Speed without that scaling. The mix includes tabled
        /// noise bursts, friction events with an envelope-driven lowpass, bandpass events and two
        /// pairs of sine rings.
        /// </summary>
        public void ReloadRifle(Param param)
        {
            float timeOffset = 0;
            Clear();

            Event e = new Event();
            e.Duration = 0.018f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0, 0.01f + param.Force * 0.09f, 0.50f + param.Force * 2f, 0.268456f, 0.41f, 0.759060f, 0.191f, 1.000000f, 0 };
            e.Lowpass = 3542.24f + 1200 * param.Pitch;
            e.Highpass = 626.92f + 500 * param.Pitch;
            e.Onset = timeOffset;
            // The noise level grows linearly with Force, reaching 1.28 at Force 0.5.
            e.NoiseAmplitude = 0.78f + param.Force;
            Add(e);

            e = new Event();
            e.Duration = 0.046f;
            e.UseData = true;
            // The table's first pair sits at position 0 with level 0.5 + 3 × Force instead of 0.
            e.DecayX = new float[] { 0, 0.50f + param.Force * 3f, 0.077f + param.Force * 0.09f, 0.49f, 0.468456f, 0.31f, 0.859060f, 0.171f, 1.000000f, 0 };
            e.Lowpass = 3542.24f + 1200 * param.Pitch;
            e.Highpass = 626.92f + 500 * param.Pitch;
            e.Onset = timeOffset + 0.017f;
            e.NoiseAmplitude = 0.78f + param.Force;
            Add(e);

            e = new Event();
            e.Duration = 0.040f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0.40f + param.Force * 2.9f, 0.03f, 0.35f + param.Force * 0.10f, 0.1f, 0.15f, 0.175f, 0.1168f, 0.33f, 0.09f, 0.45f, 0.0248f, 0.56f, 0.017f, 0.768456f, 0.009f, 0.859060f, 0.0071f, 1.000000f, 0 };
            e.Lowpass = 8942.24f + 1300 * param.Pitch;
            e.Highpass = 1026.92f + 900 * param.Pitch;
            e.Onset = timeOffset + 0.06f;
            e.NoiseAmplitude = 3.388f + param.Force;
            Add(e);

            e = new Event();
            e.Duration = 0.036f;
            e.UseData = true;
            e.DecayX = new float[]  { 0, 0, 0.13f - 0.07f * param.Force, 0.400000f, 0.137f, 0.49f, 0.15f, 0.30f + param.Force* 1.8f, 0.468456f, 0.35f, 0.859060f, 0.1171f, 1.000000f, 0 };
            e.Lowpass = 2342.24f + 1000 * param.Pitch;
            e.Highpass = 326.92f + 300 * param.Pitch;
            e.Onset = timeOffset + 0.017f;
            e.NoiseAmplitude = 0.6f + 1.2f * param.Force;
            Add(e);

            e = new Event();
            // IsFriction routes Tick through a lowpass whose cutoff follows the envelope between
            // MinLowpass and MaxLowpass, then through the resonators set by ResFc1/ResQ1 and
            // ResFc2/ResQ2.
            e.IsFriction = true;
            e.Duration = 0.029f;
            e.AttackTime = 0.25f;
            e.DecayX = new float[] { 0.410f - param.Force * 0.30f, 0.70f, 0.93f };
            e.DecayY = new float[] { 0.39f + param.Force * 2.4f, 0.518000f, 0.651000f };
            e.MinLowpass = 1000f;
            e.MaxLowpass = 7000f;
            // ResFc values are in hertz here; for friction events Event.Initialize divides them by
            // the sample rate in place.
            e.ResFc1 = 4050 + 1000 * param.Pitch;
            e.ResFc2 = 1030.3f + 600 * param.Pitch;
            // Q falls as Force rises: 4.2 at Force 0 and 1.8 at Force 1.
            e.ResQ1 = 4.20f - 2.4f * param.Force;
            e.ResQ2 = 3.75f - 2.4f * param.Force;
            e.Onset = timeOffset + 0.109f;
            e.NoiseAmplitude = 3.40f;
            Add(e);

            e = new Event();
            e.Duration = 0.14f + 0.12f * param.Metallic;
            e.AttackTime = 0.0003f;
            e.DecayX = new float[]  { 0.050f + param.Force * 0.020f, 0.120000f, 0.1530000f };
            e.DecayY = new float[] { 0.14f + param.Force * 0.467f, 0.110f, 0.00900000f };
            e.Frequency = 2666f + 900f*param.Metallic + 800f * param.Pitch;
            e.Onset = timeOffset + 0.136f;
            e.HarmonicsAmplitude = 0.19850f* param.Metallic * 1.9f;
            Add(e);

            e = new Event();
            e.Duration = 0.126f + 0.22f * param.Metallic;
            e.AttackTime = 0.0007f;
            e.DecayX = new float[] { 0.016f + param.Force * 0.030f, 0.130000f, 0.18430000f };
            e.DecayY = new float[] { 0.100f + param.Force * 0.489f, 0.160f, 0.00200000f };
            // Lower partner of the ring pair; both rings start at 0.136 s together with the tabled
            // burst that follows.
            e.Frequency = 966f + 600f*param.Metallic + 500f * param.Pitch;
            e.Onset = timeOffset + 0.136f;
            e.HarmonicsAmplitude = 0.147500f* param.Metallic * 2;
            Add(e);

            e = new Event();
            e.Duration = 0.025f;
            e.UseData = true;
            e.DecayX = new float[]  { 0, 0, 0.010f, 0.9f, 0.02f + param.Force * 0.07f, 0.9f + param.Force * 2.2f, 0.125f, 0.68f, 0.230f, 0.34800f, 0.305f, 0.2380f, 0.460f, 0.150f, 0.668456f, 0.080f, 0.759060f, 0.051f, 1.000000f, 0 };
            // The lowpass rises with Force: 2942 Hz at Force 0 and Pitch 0, plus 777 Hz per Force
            // unit.
            e.Lowpass = 2942.24f + param.Force * 777 + 1300 * param.Pitch;
            // At Pitch 0 this highpass is 0 Hz, and Initialize clamps it to 1 Hz.
            e.Highpass = 126.92f * param.Pitch;
            e.Onset = timeOffset + 0.136f;
            e.NoiseAmplitude = 4.28f + param.Force * 4.5f;
            Add(e);

            // Scales only the eight events added so far. At Speed 0.5 the factor is 0.5 / 1.5 +
            // 0.17 ≈ 0.503, so the 0.136 s onsets move to about 0.068 s. At Speed 0 the factor is
            // still 0.17, so the onsets do not collapse to zero.
            for (int i = 0; i < m_eventCount; ++i)
                m_events[i].Onset *= param.Speed / 1.5f + 0.17f;

            // Events added after this line keep their onsets as set; this group starts at 0.2017 ×
            // Speed, about 0.1 s at Speed 0.5.
            timeOffset = 0.2017f * param.Speed;

            e = new Event();
            e.IsFriction = true;
            e.Duration = 0.029f;
            e.AttackTime = 0.56f;
            e.DecayX = new float[] { 0.77f - param.Force * 0.40f, 0.80f, 0.93f };
            e.DecayY = new float[] { 0.20f + param.Force * 2.8f, 0.1180f, 0.0510f };
            e.MinLowpass = 1000f;
            e.MaxLowpass = 5000f;
            e.ResFc1 = 3050 + 700 * param.Pitch;
            e.ResFc2 = 1030.3f + 800 * param.Pitch;
            e.ResQ1 = 4.00f - param.Force * 2f;
            e.ResQ2 = 5.70f - param.Force * 2f;
            e.Onset = timeOffset;
            e.NoiseAmplitude = 0.1375f + param.Force * 0.1f;
            Add(e);

            e = new Event();
            e.Duration = 0.030f;
            e.UseData = true;
            // UseBandpass makes Tick send the noise through m_res1 scaled by NoiseAmplitude and
            // through m_res2 scaled by HarmonicsAmplitude. No sine is generated, so
            // HarmonicsAmplitude weights the second resonator here.
            e.UseBandpass = true;
            e.DecayX = new float[] { 0, 0, 0.130f, 0.105f, 0.295f, 0.28f, 0.325f, 0.60f + param.Force * 2.5f, 0.410f, 0.30f, 0.568456f, 0.11760f, 0.758390f, 0.04365f, 0.859060f, 0.03810f, 1.000000f, 0 };
            e.ResFc1 = 10000 + 1000 * param.Pitch;
            // Q1 drops from 9 at Force 0 to 7 at Force 1; Q2 from 3.8 to 1.3.
            e.ResQ1 = 9.00f - param.Force * 2f;
            e.ResFc2 = 1053 + 1000 * param.Pitch;
            e.ResQ2 = 3.80f - param.Force * 2.50f;
            e.Onset = timeOffset + 0.014f;
            e.NoiseAmplitude = 1.07f;
            e.HarmonicsAmplitude = 4.20f;
            Add(e);

            e = new Event();
            e.IsFriction = true;
            e.Duration = 0.019f;
            e.AttackTime = 0.65f;
            e.DecayX = new float[] { 0.47f + param.Force * 0.30f, 0.80f, 0.93f };
            e.DecayY = new float[] { 0.40f + param.Force * 1.7f, 0.2080f, 0.0910f };
            e.MinLowpass = 1000f;
            e.MaxLowpass = 8000f;
            e.ResFc1 = 3050 + 700 * param.Pitch;
            e.ResFc2 = 1030.3f + 800 * param.Pitch;
            e.ResQ1 = 6.00f - param.Force * 2;
            e.ResQ2 = 3.70f - param.Force * 2;
            e.Onset = timeOffset + 0.037f;
            e.NoiseAmplitude = 0.3625f;
            Add(e);

            e = new Event();
            e.Duration = 0.019f;
            e.UseData = true;
            e.UseBandpass = true;
            e.DecayX = new float[] { 0, 0, 0.080000f, 0.06500f, 0.10250f, 0.52f, 0.115f, 1 + 3.1f * param.Force, 0.185000f + param.Force * 0.050f, 1.8f, 0.270f, 0.48f, 0.368456f, 0.35600f, 0.475839f, 0.113365f, 0.559060f, 0.06100f, 1.000000f, 0 };
            e.ResFc1 = 2500 + 1200 * param.Pitch;
            e.ResQ1 = 6.00f - param.Force * 3.00f;
            e.ResFc2 = 7853 + 1200 * param.Pitch;
            e.ResQ2 = 3.80f  - param.Force * 2.50f;
            e.Onset = timeOffset + 0.0500f;
            // The strongest levels in the rifle build: 17.468 + 2.2 × Force for the first
            // resonator and 9.68 + 2.2 × Force for the second.
            e.NoiseAmplitude = 17.468f + param.Force * 2.2f;
            e.HarmonicsAmplitude = 9.68f + param.Force * 2.2f;
            Add(e);

            e = new Event();
            e.Duration = 0.038f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0.5f + param.Force * 2.5f, 0.21845600f + param.Force * 0.05f, 0.26f, 0.375839f, 0.13365f, 0.619060f, 0.01531f, 1.000000f, 0 };
            e.Lowpass = 6288.24f + 2300 * param.Pitch;
            // Force lowers this highpass and Pitch then scales it. At Pitch 1 it is 88.92 Hz at
            // Force 0 and 43.92 Hz at Force 1; at Pitch 0 it is clamped up to 1 Hz.
            e.Highpass = (88.92f - 45 * param.Force) * param.Pitch;
            e.Onset = timeOffset + 0.0529f;
            e.NoiseAmplitude = 3.8502f + param.Force * 2.8f;
            Add(e);

            e = new Event();
            e.Duration = 0.160f + 0.12f * param.Metallic;
            e.AttackTime = 0.0003f;
            e.DecayX = new float[] { 0.04f + param.Force * 0.05f, 0.243000f, 0.4430000f };
            e.DecayY = new float[] { 0.28f + param.Force * 0.227f, 0.090000f, 0.0005000f };
            e.Frequency = 2466f + 425f*param.Metallic + 650f * param.Pitch;
            e.Onset = timeOffset + 0.0529f;
            e.HarmonicsAmplitude = 0.254800f* param.Metallic * 2.08f;
            Add(e);

            e = new Event();
            e.Duration = 0.170f + 0.10f * param.Metallic;
            e.AttackTime = 0.0007f;
            e.DecayX = new float[] { 0.035f + param.Force * 0.06f, 0.103000f, 0.3830000f };
            e.DecayY = new float[] { 0.240f + param.Force * 0.29f, 0.150000f, 0.0050000f };
            e.Frequency = 666f + 300f*param.Metallic + 300f * param.Pitch;
            e.Onset = timeOffset + 0.0529f;
            e.HarmonicsAmplitude = 0.251775f * param.Metallic * 2.38f;
            Add(e);

            e = new Event();
            e.Duration = 0.037f + 0.004f * param.Force;
            e.UseData = true;
            e.UseBandpass = true;
            e.DecayX = new float[] { 0, 0.5f + param.Force * 3.3f, 0.1063830f + param.Force * 0.07f, 0.2892400f, 0.268456f, 0.1387600f, 0.475839f, 0.04336500f, 0.759060f, 0.0131f, 1.000000f, 0 };
            e.ResFc1 = 5000f + 1300 * param.Pitch;
            e.ResQ1 = 8.50f  - param.Force * 5f;
            e.ResFc2 = 1153f + 1000 * param.Pitch;
            e.ResQ2 = 5.35f  - param.Force *5f;
            e.Onset = timeOffset + 0.058f;
            e.NoiseAmplitude = 1.65f + param.Force;
            e.HarmonicsAmplitude = 3.74f + param.Force * 2.2f;
            Add(e);

            e = new Event();
            e.Duration = 0.038f + 0.003f * param.Force;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0.3f + param.Force * 2.9f, 0.107383f + param.Force * 0.05f, 0.3972400f, 0.21845600f, 0.1387600f, 0.475839f, 0.02336500f, 0.759060f, 0.0131f, 1.000000f, 0 };
            e.Lowpass = 4188.24f + 2000 * param.Pitch;
            e.Highpass = (100.92f - param.Force * 60f) * param.Pitch;
            e.Onset = timeOffset + 0.058f;
            e.NoiseAmplitude = 8.272f + param.Force * 2.2f;
            Add(e);

            // Saturation 0.98 keeps 2% of the raw sum beside the soft-clipped part.
            m_saturation = 0.98f;
        }

        /// <summary>
        /// Builds eight events from time 0 and six more at 0.1515 × Speed. Most are two- to
        /// four-point envelopes over band-limited noise, and one friction event adds a swept band.
        /// Sine partials near 3366 Hz and 1366 Hz appear in both groups, with Metallic shortening
        /// them in the first group and lengthening them in the second. The second group also
        /// carries two fixed-level low sines near 255 Hz and 90 Hz before Pitch.
        /// </summary>
        public void ReloadSMG(Param param)
        {
            Clear();
            float timeOffset = 0;

            Event e = new Event();
            e.Duration = 0.018f;
            e.AttackTime = 0.0004f;
            // Two-point envelope: DecayX and DecayY each hold two entries, and the first position
            // moves from 0.145 to 0.545 as Force goes from 0 to 1.
            e.DecayX = new float[] { 0.1450f + param.Force * 0.4f, 0.6790000f};
            e.DecayY = new float[] { 0.25f + param.Force * 0.8f, 0.13f };
            // At Pitch 0 the 1300 Hz lowpass sits just above the 1181 Hz highpass, leaving a
            // narrow noise band; both corners move by 300 Hz per Pitch unit.
            e.Lowpass = 1300 + 300 * param.Pitch;
            e.Highpass = 1180.92f + 300 * param.Pitch;
            e.Onset = timeOffset;
            e.NoiseAmplitude = 1.05f;
            Add(e);

            e = new Event();
            e.Duration = 0.080f;
            e.IsFriction = true;
            e.AttackTime = 0.66f;
            e.DecayX = new float[] { 0.705f, 0.94f };
            e.DecayY = new float[] { 0.210f + param.Force * 0.8f, 0.02f };
            e.MinLowpass = 1100;
            e.MaxLowpass = 5500;
            // LowpassQ is passed to m_lowpass by Initialize; this is the only event that changes
            // it from the default 0.707.
            e.LowpassQ = 1;
            e.ResFc1 = 850 + 250 * param.Pitch;
            e.ResFc2 = 2150 + 250 * param.Pitch;
            e.ResQ1 = 6.6f;
            e.ResQ2 = 5.4f;
            e.Onset = timeOffset + 0.017f;
            e.NoiseAmplitude = 1.475f;
            Add(e);

            e = new Event();
            e.Duration = 0.015f;
            e.AttackTime = 0.0006f;
            e.DecayX = new float[] { 0.0450f + param.Force * 0.1f, 0.079f, 0.153f, 0.4f };
            e.DecayY = new float[] { 0.450f + param.Force * 0.8f, 0.23f, 0.051f, 0.0040f };
            e.Lowpass = 4300 + 300 * param.Pitch;
            e.Highpass = 1580.92f + 300 * param.Pitch;
            e.Onset = timeOffset + 0.0410f;
            e.NoiseAmplitude = 1.725f;
            Add(e);

            e = new Event();
            // In this group Metallic shortens the ring, from 0.30 s at Metallic 0 to 0.21 s at
            // Metallic 1, while the matching rings of the second group grow longer.
            e.Duration = 0.30f - param.Metallic * 0.09f;
            e.AttackTime = 0.0004f;
            e.DecayX = new float[] { 0.140f + param.Force * 0.1f, 0.223f, 0.543f };
            e.DecayY = new float[] { 0.14f + param.Force * 0.8f, 0.22f, 0.0001500f };
            e.Frequency = 3366f + 515f *param.Pitch;
            e.Onset = timeOffset + 0.042f;
            e.HarmonicsAmplitude = 0.0762500f * param.Metallic;
            Add(e);
            
            e = new Event();
            e.Duration = 0.2497f - param.Metallic * 0.07f;
            e.AttackTime = 0.0006f;
            e.DecayX = new float[] { 0.160f + param.Force * 0.1f, 0.333f, 0.743f };
            e.DecayY = new float[] { 0.16f + param.Force * 0.8f, 0.18f, 0.0001f };
            e.Frequency = 1366 + 315*param.Pitch;
            e.Onset = timeOffset + 0.0440f;
            e.HarmonicsAmplitude = 0.088150f * param.Metallic;
            Add(e);

            e = new Event();
            e.Duration = 0.047f;
            e.AttackTime = 0.0006f;
            e.DecayX = new float[] { 0.0450f + param.Force * 0.02f, 0.079f, 0.153f, 0.4f };
            e.DecayY = new float[] { 0.850f + param.Force * 0.8f, 0.53f, 0.321f, 0.0014f };
            e.Lowpass = 5300 + 300 * param.Pitch;
            e.Highpass = 880.92f + 300 * param.Pitch;
            e.Onset = timeOffset + 0.0480f;
            e.NoiseAmplitude = 1.725f;
            Add(e);

            e = new Event();
            e.Duration = 0.040f;
            e.AttackTime = 0.0006f;
            e.DecayX = new float[] { 0.0750f + param.Force * 0.01f, 0.099f, 0.253f, 0.5f };
            e.DecayY = new float[] { 0.850f + param.Force * 0.8f, 0.33f, 0.121f, 0.0024f };
            e.Lowpass = 2300 + 300 * param.Pitch;
            e.Highpass = 680.92f + 300 * param.Pitch;
            e.Onset = timeOffset + 0.05750f;
            e.NoiseAmplitude = 1.670f;
            Add(e);

            e = new Event();
            e.Duration = 0.118f;
            e.AttackTime = 0.0006f;
            e.DecayX = new float[] { 0.0750f + param.Force * 0.01f, 0.099f, 0.253f, 0.5f };
            e.DecayY = new float[] { 0.850f + param.Force * 0.8f, 0.13f, 0.321f, 0.0024f };
            e.Lowpass = 1400 + 300 * param.Pitch;
            e.Highpass = 470.92f + 300 * param.Pitch;
            e.Onset = timeOffset + 0.0710f;
            e.NoiseAmplitude = 1.560f;
            Add(e);

            // The second group starts at 0.1515 × Speed. At Speed 0.5 that is 0.076 s, while the
            // 0.118 s burst that began at 0.071 s is still sounding.
            timeOffset = 0.1515f * param.Speed;

            e = new Event();
            e.Duration = 0.175f;
            e.AttackTime = 0.0005f;
            e.DecayX = new float[] { 0.095f + param.Force * 0.005f, 0.1095f, 0.353f, 0.600f };
            e.DecayY = new float[] { 0.2f + param.Force * 0.8f, 0.37f, 0.221f, 0.0054f };
            e.Lowpass = 1400 + 300 * param.Pitch;
            e.Highpass = 370.92f + 100 * param.Pitch;
            e.Onset = timeOffset;
            // The noise level trades Metallic against Force: the defaults of 0.5 each give 8.7 −
            // 1.925 + 1.75 = 8.525.
            e.NoiseAmplitude = 8.7f - 3.85f * param.Metallic + 3.5f * param.Force;
            Add(e);
            e = new Event();
            e.Duration = 0.016f;
            e.AttackTime = 0.0004f;
            e.DecayX = new float[] { 0.090f + param.Force * 0.1f, 0.630f };
            e.DecayY = new float[] { 0.50f + param.Force * 0.8f, 0.0030f };
            e.Frequency = 255 + 100*param.Pitch;
            e.Onset = timeOffset + 0.0110f;
            // HarmonicsAmplitude is a constant 2.01, so this low sine sounds whatever Metallic is.
            e.HarmonicsAmplitude = 2.010000f;
            Add(e);
            
            e = new Event();
            e.Duration = 0.20f + param.Metallic * 0.17f;
            e.AttackTime = 0.0005f;
            e.DecayX = new float[] { 0.140f + param.Force * 0.05f, 0.223f, 0.543f };
            e.DecayY = new float[] { 0.14f + param.Force * 0.8f, 0.22f, 0.00015f };
            e.Frequency = 3366f + 525f * param.Pitch;
            e.Onset = timeOffset + 0.0490f;
            e.HarmonicsAmplitude = 0.2960000f * param.Metallic;
            Add(e);

            e = new Event();
            e.Duration = 0.1797f + param.Metallic * 0.15f;
            e.AttackTime = 0.0005f;
            e.DecayX = new float[] { 0.160f + param.Force * 0.1f, 0.333f, 0.743f };
            e.DecayY = new float[] { 0.16f + param.Force * 0.8f, 0.18f, 0.0001f };
            e.Frequency = 1366 + 325 * param.Pitch;
            e.Onset = timeOffset + 0.0510f;
            e.HarmonicsAmplitude = 0.280150f * param.Metallic;
            Add(e);
            e = new Event();
            e.Duration = 0.163f;
            e.AttackTime = 0.0012f;
            e.DecayX = new float[] { 0.085f + param.Force * 0.005f, 0.095f, 0.253f, 0.5f };
            e.DecayY = new float[] { 0.66f + param.Force * 0.8f, 0.107f, 0.161f, 0.05854f };
            e.Lowpass = 8500 + 500 * param.Pitch;
            e.Highpass = 1000.92f + 500 * param.Pitch;
            e.Onset = timeOffset + 0.052f;
            e.NoiseAmplitude = 9.5f - 4f * param.Metallic + 3.5f * param.Force;
            Add(e);
            e = new Event();
            e.Duration = 0.06f;
            e.AttackTime = 0.0006f;
            e.DecayX = new float[] { 0.05f + param.Force * 0.05f, 0.430f };
            e.DecayY = new float[] { 0.24f + param.Force * 0.8f, 0.010f };
            e.Frequency = 90 + 25 * param.Pitch;
            e.Onset = timeOffset + 0.052f;
            e.HarmonicsAmplitude = 0.915f;
            Add(e);

            m_saturation = 1f;
        }

        /// <summary>
        /// Builds eleven events around time 0 and nine more at 0.24 × Speed. Most are tabled
        /// bandpass events whose breakpoints slide earlier and whose peaks rise with Force; plain
        /// tabled noise bursts and two sine rings per group complete it. Several events start
        /// within a fraction of a millisecond of each other, so their resonances stack into one
        /// transient.
        /// </summary>
        public void ReloadPistol(Param param)
        {
            float timeOffset = 0;
            Clear();

            Event e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.0328f;
            // Three breakpoint positions move earlier by 0.02 × Force together, which keeps them
            // in rising order. At Force 1 they are 0.034, 0.0375 and 0.0529, still before 0.1045.
            e.DecayX = new float[]  { 0, 0, 0.054f - 0.02f * param.Force, 0.3f + param.Force * 1.8f, 0.0574838700f - 0.02f * param.Force, 0.212165f + 0.83f * param.Force, 0.0729032300f - 0.02f * param.Force, 0.2287105f, 0.1045161f, 0.06812650f, 0.4232258f, 0.0194647300f, 0.6077419f, 0.0072992440f, 1.000000f, 0 };
            e.ResFc1 = 5165.75f + 1000 * param.Pitch;
            // Q1 goes from 8 at Force 0 to 3 at Force 1; Q2 goes from 11 to 6.
            e.ResQ1 = 8 - param.Force * 5f;
            e.ResFc2 = 4619.57f + 1000 * param.Pitch;
            e.ResQ2 = 11 - param.Force * 5f;
            e.Onset = timeOffset;
            e.NoiseAmplitude = 10 + param.Force * 2f;
            // As a bandpass event, HarmonicsAmplitude 8.6 weights the noise through the second
            // resonator, not a sine.
            e.HarmonicsAmplitude = 8.6f;
            Add(e);

            e = new Event();
            e.Duration = 0.0305f;
            e.UseData = true;
            e.DecayX = new float[]  { 0, 0, 0.034f - 0.01f * param.Force, 0.2f + param.Force * 1.8f, 0.0364838700f - 0.01f * param.Force, 0.2612165f + 0.9f * param.Force, 0.0629032300f - 0.01f * param.Force, 0.1871050f, 0.1045161f, 0.06812650f, 0.3232258f, 0.0194647300f, 0.5077419f, 0.0072992440f, 1.000000f, 0 };
            e.Lowpass = 9000.24f + 1000 * param.Pitch;
            e.Highpass = 2178.92f + 1000 * param.Pitch;
            // Shares its onset with the previous event, layering plain filtered noise onto the
            // same attack.
            e.Onset = timeOffset;
            e.NoiseAmplitude = 8f;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.008f;
            e.DecayX = new float[]  { 0, 0, 0.114f - param.Force * 0.11f, 0.3f + param.Force * 1.7f, 0.3483870000f - 0.11f * param.Force, 0.221650f + 0.73f * param.Force, 0.3890323000f - 0.11f * param.Force, 0.2210500f, 0.4451610000f, 0.16500000f, 0.6232258000f, 0.10764730f, 0.8774190000f, 0.0992440000f, 1.000000f, 0 };
            e.ResFc1 = 9000.75f + 1000 * param.Pitch;
            e.ResQ1 = 3.5f - param.Force * 2.8f;
            e.ResFc2 = 4320.57f + 1000 * param.Pitch;
            // Param values are not range-checked, so this Q is 3.30 − 2.7 = 0.6 at Force 1.
            e.ResQ2 = 3.30f - param.Force * 2.7f;
            e.Onset = timeOffset + 0.02f;
            e.NoiseAmplitude = 1.1f;
            e.HarmonicsAmplitude = 0.95f;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.037f;
            e.DecayX = new float[]  { 0, 0, 0.044f - 0.03f * param.Force, 0.3f + param.Force * 1.8f, 0.0704838700f - 0.03f * param.Force, 0.1921650f + 0.52f * param.Force, 0.0729032300f, 0.10850f, 0.2451610000f, 0.08265000f, 0.5232258000f, 0.06473000f, 0.7077419000f, 0.03292440f, 1.000000f, 0 };
            e.ResFc1 = 5000.75f + 1000 * param.Pitch;
            e.ResQ1 = 3.5f - param.Force * 2f;
            e.ResFc2 = 2320.57f + 1000 * param.Pitch;
            e.ResQ2 = 2.30f - param.Force * 1.7f;
            e.Onset = timeOffset + 0.026f;
            e.NoiseAmplitude = 3.5f + param.Force;
            e.HarmonicsAmplitude = 3.15f;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.01f;
            e.DecayX = new float[]  { 0, 0, 0.18f - param.Force * 0.1f, 0.3f + param.Force * 1.7f, 0.2483870000f - 0.1f * param.Force, 0.1912165f + 0.62f * param.Force, 0.2929032400f, 0.0871050f, 0.3451610000f, 0.06500000f, 0.4232258000f, 0.0464730000f, 0.6077419000f, 0.01299244f, 1.000000f, 0 };
            e.ResFc1 = 5500.75f + 1000 * param.Pitch;
            e.ResQ1 = 3.6f - param.Force * 2.9f;
            e.ResFc2 = 2200.57f + 1000 * param.Pitch;
            e.ResQ2 = 2.90f - param.Force * 2.4f;
            e.Onset = timeOffset + 0.047f;
            e.NoiseAmplitude = 1.2f;
            e.HarmonicsAmplitude = 0.91f;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.128f;
            e.DecayX = new float[]  { 0, 0.5f + param.Force * 1.9f, 0.030f - 0.02f * param.Force, 0.9f, 0.0374838700f - 0.02f * param.Force, 0.5612165f, 0.0529032300f, 0.2287105f, 0.1045161f, 0.06812650f, 0.2232258f, 0.0194647300f, 0.4077419f, 0.0072992440f, 1.000000f, 0 };
            e.ResFc1 = 5165.75f + 1000 * param.Pitch;
            e.ResQ1 = 12 - param.Force * 7.7f;
            e.ResFc2 = 3619.57f + 1000 * param.Pitch;
            e.ResQ2 = 12 - param.Force * 7f;
            // This onset and the next three differ by tens of microseconds. At a 48000 Hz sample
            // rate, 0.0514, 0.05142, 0.05143 and 0.05145 s round to samples 2467, 2468, 2469 and
            // 2470.
            e.Onset = timeOffset + 0.0514f;
            e.NoiseAmplitude = 6f + param.Force;
            e.HarmonicsAmplitude = 5.4f;
            Add(e);

            e = new Event();
            e.Duration = 0.105f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0.4f + param.Force * 1.7f, 0.044f - 0.03f * param.Force, 0.95f, 0.0464838700f - 0.03f * param.Force, 0.4612165f, 0.0529032300f, 0.1871050f, 0.1045161f, 0.06812650f, 0.2232258f, 0.0194647300f, 0.4077419f, 0.0072992440f, 1.000000f, 0 };
            e.Lowpass = 7000.24f + 1000 * param.Pitch;
            e.Highpass = 978.92f;
            e.Onset = timeOffset + 0.05145f;
            e.NoiseAmplitude = 5f + param.Force;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.13f;
            e.DecayX = new float[]  { 0, 0, 0.044f - param.Force * 0.03f, 0.4f + param.Force * 1.77f, 0.0454838700f - param.Force * 0.03f, 0.3512165f + param.Force * 0.6f, 0.0529032300f, 0.2287105f, 0.1045161f, 0.06812650f, 0.2232258f, 0.0194647300f, 0.4077419f, 0.0072992440f, 1.000000f, 0 };
            e.ResFc1 = 5065.75f + 1000 * param.Pitch;
            e.ResQ1 = 12 - param.Force * 7.7f;
            e.ResFc2 = 3719.57f + 1000 * param.Pitch;
            e.ResQ2 = 12 - param.Force * 5f;
            e.Onset = timeOffset + 0.05142f;
            e.NoiseAmplitude = 3.25f;
            e.HarmonicsAmplitude = 6.5f;
            Add(e);

            e = new Event();
            e.Duration = 0.105f;
            e.UseData = true;
            e.DecayX = new float[]  { 0, 0, 0.044f - 0.03f * param.Force, 0.4f + 1.8f * param.Force, 0.0454838700f - 0.03f * param.Force, 0.4012165f + param.Force * 0.5f, 0.0529032300f, 0.1971050f, 0.1045161f, 0.07812650f, 0.2232258f, 0.0194647300f, 0.4077419f, 0.0072992440f, 1.000000f, 0 };
            e.Lowpass = 5300.24f + 1000 * param.Pitch;
            e.Highpass = 1378.92f + 1000 * param.Pitch;
            e.Onset = timeOffset + 0.05143f;
            e.NoiseAmplitude = 6.74f + param.Force;
            Add(e);

            e = new Event();
            // A sine ring whose length grows with Metallic (0.14 + 0.2 × Metallic s) and whose
            // table peak at the second breakpoint rises with Force.
            e.Duration = 0.140f + 0.2f*param.Metallic;
            e.UseData = true;
            e.DecayX = new float[]  { 0, 0, 0.001000f+ param.Force*0.03f, 0.3f + param.Force * 1.7f, 0.0314838700f+param.Force*0.03f, 0.06121650f, 0.0629032300f, 0.0351050f, 0.1045161f, 0.01812650f, 0.2232258f, 0.0146473000f, 0.4077419f, 0.0072992440f, 1.000000f, 0 };
            e.Frequency = 2086.0f + 400 * param.Metallic;
            e.Onset = timeOffset + 0.0514f;
            e.HarmonicsAmplitude = 0.218500f * param.Metallic;
            Add(e);

            e = new Event();
            e.Duration = 0.217f + 0.118f * param.Metallic;
            e.UseData = true;
            e.DecayX = new float[]  { 0, 0, 0.0053000f+ param.Force*0.025f, 0.4f + param.Force * 1.6f, 0.0254838700f+param.Force*0.025f, 0.06121650f, 0.0529032300f, 0.0471050f, 0.1045161f, 0.02812650f, 0.3232258f, 0.0146473000f, 0.6077419f, 0.0092992440f, 1.000000f, 0 };
            e.Frequency = 1366.0f + 300 * param.Metallic;
            e.Onset = timeOffset + 0.0515f;
            e.HarmonicsAmplitude = 0.169500f * param.Metallic;
            Add(e);

            // Second group at 0.24 × Speed, which is 0.12 s at Speed 0.5.
            timeOffset = 0.24f * param.Speed;

            e = new Event();
            e.Duration = 0.008f;
            e.AttackTime = 0.001f;
            // Not tabled: AttackTime, DecayX and DecayY go to HardAttack. The first decay position
            // moves earlier with Force, from 0.235 at Force 0 to 0.035 at Force 1.
            e.DecayX = new float[]  { 0.235000f- param.Force * 0.20f, 0.390f, 0.783f };
            e.DecayY = new float[] { 0.058000f + param.Force * 0.9f, 0.2828000f, 0.2514000f };
            e.Lowpass = 8888.24f + 1000 * param.Pitch;
            e.Highpass = 3880.92f + 1000 * param.Pitch;
            e.Onset = timeOffset;
            e.NoiseAmplitude = 4.15f + param.Force;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.027f;
            e.DecayX = new float[]  { 0, 0, 0.048f - param.Force * 0.04f, 0.3f + param.Force * 1.8f, 0.0498700000f - param.Force * 0.04f, 0.391216500f + param.Force * 0.4f, 0.0592903230f, 0.2871050f, 0.1451610000f, 0.26500000f, 0.4232258000f, 0.1473000000f, 0.5077419000f, 0.1244000000f, 1.000000f, 0 };
            e.ResFc1 = 5100.75f + 1000 * param.Pitch;
            e.ResQ1 = 4.6f - param.Force * 3f;
            e.ResFc2 = 2200.57f + 1000 * param.Pitch;
            e.ResQ2 = 3.90f - param.Force * 2.9f;
            e.Onset = timeOffset + 0.00246f;
            e.NoiseAmplitude = 2.1f;
            e.HarmonicsAmplitude = 2.191f;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.027f;
            e.DecayX = new float[]  { 0, 0, 0.139f - 0.13f * param.Force, 0.3f + param.Force * 1.7f, 0.288387f - 0.13f * param.Force, 0.591216500f + param.Force * 0.5f, 0.29290324f, 0.417105f, 0.3451610000f, 0.31500000f, 0.4232258000f, 0.1164730000f, 0.6077419000f, 0.02992440f, 1.000000f,0 };
            e.ResFc1 = 5100.75f + 1000 * param.Pitch;
            e.ResQ1 = 5.6f - param.Force * 3.4f;
            e.ResFc2 = 2200.57f + 1000 * param.Pitch;
            e.ResQ2 = 4.9f - param.Force * 3.4f;
            e.Onset = timeOffset + 0.0188f;
            e.NoiseAmplitude = 7.2f + param.Force;
            e.HarmonicsAmplitude = 6.91f;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.128f;
            e.DecayX = new float[]  { 0, 0.4f + param.Force * 1.7f, 0.05f - 0.03f * param.Force, 0.7f + param.Force * 0.4f, 0.0574838700f, 0.5612165f, 0.0629032300f, 0.2287105f, 0.1045161f, 0.06812650f, 0.2232258f, 0.0194647300f, 0.4077419f, 0.0072992440f, 1.000000f, 0 };
            e.ResFc1 = 7165.75f + 1000 * param.Pitch;
            e.ResQ1 = 12 - param.Force * 6.6f;
            e.ResFc2 = 5619.57f + 1000 * param.Pitch;
            e.ResQ2 = 12 - param.Force * 5.6f;
            e.Onset = timeOffset + 0.0283f;
            e.NoiseAmplitude = 13.5f + param.Force;
            e.HarmonicsAmplitude = 13.9f;
            Add(e);

            e = new Event();
            e.Duration = 0.105f;
            e.UseData = true;
            e.DecayX = new float[]  { 0, 0.6f + param.Force * 1.5f, 0.044f - 0.025f * param.Force, 0.75f + param.Force * 0.5f, 0.0464838700f, 0.4612165f, 0.0529032300f, 0.1871050f, 0.1045161f, 0.06812650f, 0.2232258f, 0.0194647300f, 0.4077419f, 0.0072992440f, 1.000000f, 0 };
            e.Lowpass = 8000.24f + 1000 * param.Pitch;
            e.Highpass = 978.92f + 1000 * param.Pitch;
            e.Onset = timeOffset + 0.0311f;
            e.NoiseAmplitude = 8.9f + param.Force;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.13f;
            e.DecayX = new float[]  { 0, 0, 0.044f - 0.02f * param.Force, 0.3f + param.Force * 1.8f, 0.0504838700f - 0.005f * param.Force, 0.4512165f + param.Force * 0.4f, 0.0529032300f, 0.2287105f, 0.1045161f, 0.06812650f, 0.2232258f, 0.0194647300f, 0.4077419f, 0.0072992440f, 1.000000f, 0 };
            e.ResFc1 = 8065.75f + 1000 * param.Pitch;
            e.ResQ1 = 12 - param.Force * 6.6f;
            e.ResFc2 = 4719.57f + 1000 * param.Pitch;
            e.ResQ2 = 12 - param.Force * 5.6f;
            e.Onset = timeOffset + 0.03551f;
            e.NoiseAmplitude = 4.25f;
            e.HarmonicsAmplitude = 7.5f;
            Add(e);

            e = new Event();
            e.Duration = 0.105f;
            e.UseData = true;
            e.DecayX = new float[]  { 0, 0, 0.034f - 0.02f * param.Force, 0.5f + param.Force * 1.5f, 0.0454838700f - 0.02f * param.Force, 0.3012165f + param.Force * 0.8f, 0.0529032300f, 0.1971050f, 0.1045161f, 0.07812650f, 0.2232258f, 0.0194647300f, 0.4077419f, 0.0072992440f, 1.000000f, 0 };
            e.Lowpass = 6300.24f + 1000 * param.Pitch;
            e.Highpass = 2378.92f + 1000 * param.Pitch;
            e.Onset = timeOffset + 0.0387f;
            e.NoiseAmplitude = 7.14f + param.Force;
            Add(e);

            e = new Event();
            e.Duration = 0.190f + 0.518f*param.Metallic;
            e.UseData = true;
            // The peak level holds Metallic as well as Force, for example 0.6 + 0.5 + 0.7 = 1.8 at
            // the defaults.
            e.DecayX = new float[]  { 0, 0, 0.001000f+ 0.014f*param.Force, 0.6f + param.Metallic + param.Force * 1.4f, 0.0354838700f+0.014f*param.Force, 0.0912165f+0.5f*param.Force, 0.0529032300f, 0.0211050f, 0.1045161f, 0.01712650f, 0.2232258f, 0.0106473000f, 0.4077419f, 0.0029924400f, 1.000000f, 0 };
            e.Frequency = 2166.0f + 400*param.Metallic;
            e.Onset = timeOffset + 0.0283f;
            e.HarmonicsAmplitude = 0.379800f * param.Metallic;
            Add(e);

            e = new Event();
            e.Duration = 0.027f + 0.482f*param.Metallic;
            e.UseData = true;
            e.DecayX = new float[]  { 0, 0, 0.0043f+ 0.03f*param.Force, 0.6f + param.Metallic + param.Force * 1.4f, 0.0354838700f+0.03f*param.Force, 0.0765000000f, 0.0529032300f, 0.0581050f, 0.1045161f, 0.02512650f, 0.3232258f, 0.0114647300f, 0.6077419f, 0.0029924400f, 1.000000f, 0 };
            e.Frequency = 966.0f + 200*param.Metallic;
            e.Onset = timeOffset + 0.0283f;
            e.HarmonicsAmplitude = 0.192000f * param.Metallic;
            Add(e);

            m_saturation = 0.95f;
        }

        /// <summary>
        /// Builds five events: a short highpassed noise click, a friction event from time 0, and
        /// three sine partials near 1050, 3150 and 2520 Hz that shorten as Metallic rises. All
        /// onsets, written below 8 ms, are then multiplied by Speed. The saturation stays low at
        /// 0.03.
        /// </summary>
        public void Selector(Param param)
        {
            Clear();
            Event e = new Event();
            e.Duration = 0.035f;
            e.AttackTime = 0.0001f;
            e.DecayX = new float[] { 0.0250f + param.Force * 0.11f, 0.4440000f , 0.72f };
            e.DecayY = new float[] { 0.030000f, 0.055f, 0.00015f };
            e.Lowpass = 8300f;
            // Only the highpass follows Pitch, 4144 Hz at Pitch 0 plus 1200 Hz per unit, under a
            // fixed 8300 Hz lowpass.
            e.Highpass = 4144.0f+param.Pitch*1200.0f;
            e.Onset = 0.00690f;
            e.NoiseAmplitude = 11.000000f;
            Add(e);

            e = new Event();
            e.IsFriction = true;
            e.Duration = 0.157f;
            e.AttackTime = 0.400f;
            e.DecayX = new float[] { 0.160f+param.Force*0.27f, 0.350f , 0.780f };
            // These envelope levels have no Force term; Force only moves the first breakpoint,
            // from 0.16 to 0.43.
            e.DecayY = new float[] { 0.500000f, 0.2270f, 0.0151000f };
            e.MinLowpass = 1000f;
            e.MaxLowpass = 16000f;
            e.ResFc1 = 7550 + 1000 * param.Pitch;
            e.ResFc2 = 4130.3f + 1000 * param.Pitch;
            // High fixed Qs of 15 and 7.7 give the friction event narrow resonances near 7550 Hz
            // and 4130 Hz before Pitch.
            e.ResQ1 = 15.00f;
            e.ResQ2 = 7.70f;
            e.Onset = 0.000f;
            e.NoiseAmplitude = 0.6f;
            Add(e);

            e = new Event();
            // 0.236 s at Metallic 0 and 0.036 s at Metallic 1, while the sine level rises with
            // Metallic.
            e.Duration = 0.236f - param.Metallic*0.2f;
            e.AttackTime = 0.0004f;
            e.DecayX = new float[] { 0.08f+param.Force*0.19f, 0.38f , 0.70f };
            e.DecayY = new float[] { 0.08f, 0.07f, 0.0001f };
            e.Frequency = 1050.0f + 110*param.Pitch;
            e.Onset = 0.00750f;
            e.HarmonicsAmplitude = 0.007500f * param.Metallic;
            Add(e);
            e = new Event();
            e.Duration = 0.33f - param.Metallic*0.2f;
            e.AttackTime = 0.0006f;
            e.DecayX = new float[] { 0.08f+param.Force*0.19f, 0.38f , 0.70f };
            e.DecayY = new float[] { 0.08f, 0.07f, 0.0001f };
            e.Frequency = 3150.0f + 310*param.Pitch;
            e.Onset = 0.00770f;
            e.HarmonicsAmplitude = 0.0097500f * param.Metallic;
            Add(e);
            e = new Event();
            e.Duration = 0.29f - param.Metallic* 0.14f;
            e.AttackTime = 0.0007f;
            e.DecayX = new float[] { 0.08f+param.Force*0.19f, 0.2f };
            e.DecayY = new float[] { 0.28f, 0.0001f };
            e.Frequency = 2520.0f + 710*param.Pitch;
            e.Onset = 0.00800f;
            e.HarmonicsAmplitude = 0.010250f * param.Metallic;
            Add(e);
            // Scales every onset by Speed: at Speed 0.5 the 8 ms onset becomes 4 ms, and at Speed
            // 0 all events start together at sample 0.
            for (int i = 0; i < m_eventCount; ++i)
                m_events[i].Onset *= param.Speed;

            // Nearly linear: a summed sample of 2 becomes 2 × 0.97 + 0.03 × 2 / 3 = 1.96.
            m_saturation = 0.03f;
        }

        /// <summary>
        /// Builds six events within the first 13 ms. Three are highpassed noise bursts. The other
        /// three are sine partials near 1000, 2000 and 2800 Hz before Pitch, with levels
        /// proportional to Metallic. Onsets are then scaled by Speed, and saturation is full.
        /// </summary>
        public void HammerDown(Param param)
        {
            Clear();
            Event e = new Event();
            e.Duration = 0.008f;
            e.AttackTime = 0.0001f;
            e.DecayX = new float[] { 0.0500f+param.Force*0.12f, 0.44f , 0.70f };
            e.DecayY = new float[] { 0.16000f, 0.02500f, 0.0020000f };
            e.Lowpass = 8000.0f;
            // A highpass at 4944 Hz plus 1000 Hz per Pitch unit under a fixed 8000 Hz lowpass, so
            // the first 8 ms click is a narrow high band.
            e.Highpass = 4944.0f+param.Pitch*1000.0f;
            e.Onset = 0.000f;
            e.NoiseAmplitude = 0.8f;
            Add(e);

            e = new Event();
            e.Duration = 0.131f;
            e.AttackTime = 0.0003f;
            e.DecayX = new float[] { 0.045f+param.Force*0.08f, 0.34f , 0.65f };
            e.DecayY = new float[] { 0.10000f, 0.10500f, 0.00050f };
            e.Lowpass = 10000.0f;
            e.Highpass = 802.0f+param.Pitch*1400.0f;
            e.Onset = 0.008000f;
            e.NoiseAmplitude = 2.0f;
            Add(e);

            e = new Event();
            e.Duration = 0.040f;
            e.AttackTime = 0.0005f;
            e.DecayX = new float[] { 0.1f+param.Force*0.08f, 0.24f , 0.50f };
            e.DecayY = new float[] { 0.09000f, 0.03000f, 0.0010000f };
            e.Lowpass = 5000.0f;
            e.Highpass = 1002.0f+param.Pitch*800.0f;
            e.Onset = 0.01300f;
            e.NoiseAmplitude = 3.00f;
            Add(e);

            e = new Event();
            e.Duration = 0.110f;
            e.AttackTime = 0.0008f;
            e.DecayX = new float[] { 0.06f+param.Force*0.04f, 0.11f , 0.40f };
            e.DecayY = new float[] { 0.09700f, 0.05000f, 0.00001f };
            e.Frequency = 1000.0f + 160*param.Pitch;
            e.Onset = 0.008700f;
            // The sine level is proportional to Metallic, so at Metallic 0 all three partials are
            // silent and only the noise bursts remain.
            e.HarmonicsAmplitude = 0.65f*param.Metallic;
            Add(e);

            e = new Event();
            e.Duration = 0.110f;
            e.AttackTime = 0.0008f;
            e.DecayX = new float[] { 0.06f+param.Force*0.04f, 0.11f , 0.40f };
            e.DecayY = new float[] { 0.09700f, 0.05000f, 0.00001f };
            e.Frequency = 2000.0f + 320*param.Pitch;
            e.Onset = 0.008770f;
            e.HarmonicsAmplitude = 0.50f * param.Metallic;
            Add(e);

            e = new Event();
            e.Duration = 0.075f;
            e.AttackTime = 0.0010f;
            e.DecayX = new float[] { 0.27f+param.Force*0.11f, 0.48f , 0.60f };
            e.DecayY = new float[] { 0.7000f, 0.0200f, 0.00010f };
            e.Frequency = 2800.0f + 600 * param.Pitch;
            e.Onset = 0.013000f;
            e.HarmonicsAmplitude = 0.44f * param.Metallic;
            Add(e);

            // Same Speed scaling as Selector: Speed 2 stretches the 13 ms spread of onsets to 26
            // ms, while durations stay as set.
            for (int i = 0; i < m_eventCount; ++i)
                m_events[i].Onset *= param.Speed;

            m_saturation = 1f;
        }

        /// <summary>
        /// Builds eight tabled noise-plus-sine taps whose onsets are jittered inside small windows
        /// by cached random numbers. After a jittered offset near 0.48 s come two long sine rings
        /// and a final tabled burst. Every onset, jitter included, is multiplied by Speed at the
        /// end. Each call takes nine numbers from the shared random stream, so repeated builds
        /// differ and shift the noise that Tick reads later.
        /// </summary>
        public void RemoveClip(Param param)
        {
            Clear();
            Event e;
            float timeOffset = 0;

            e = new Event();
            e.Duration = 0.032f;
            e.UseData = true;
            // This table has Force-dependent levels at positions 0.1248 and 0.2189, lifting the
            // middle of the burst rather than its start.
            e.DecayX = new float[] { 0, 0, 0.104047f, 0.513145f, 0.1118060000f, 0.952096f, 0.1247500000f, 3.224062000f + param.Force * 0.7f, 0.2189000000f, 2.735363000f + param.Force * 0.5f, 0.2860000000f, 0.91006000f, 0.4423080000f, 0.2508290000f, 0.6835450000f, 0.0707950000f, 0.8561870000f, 0.0213960000f, 1.000000f, 0 };
            e.Lowpass = 5500.24f + 2500 * param.Pitch;
            e.Highpass = 300.92f + 300 * param.Pitch;
            // Frequency is proportional to Pitch, so at Pitch 0 the sine part is silent even
            // though HarmonicsAmplitude is above zero.
            e.Frequency = 608.0f * param.Pitch;
            e.Onset = timeOffset;
            e.NoiseAmplitude = 0.295f + param.Force * 0.15f;
            e.HarmonicsAmplitude = 0.0095f +param.Metallic* 0.120f;
            Add(e);

            e = new Event();
            e.Duration = 0.032f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0, 0.070470f, 0.213145f, 0.0850000000f, 1 + param.Force * 2f, 0.2700000000f, 0.71000000f + param.Force, 0.4600000000f, 0.43631000f, 0.7100000000f, 0.1530060000f, 0.8761870000f, 0.196f, 1.000000f, 0 };
            e.Lowpass = 2000.24f + 1100 * param.Pitch;
            e.Highpass = 130.92f + 120 * param.Pitch;
            e.Frequency = 588.0f * param.Pitch;
            // Interpolation.Linear with a fresh random draw places the onset inside a 2 ms window,
            // 0.021 to 0.023 s, before Speed scaling.
            e.Onset = timeOffset + Interpolation.Linear(0.021f, 0.023f, GunFoleySequence.CacheData.GetRandom());
            e.NoiseAmplitude = 0.175f + param.Force * 0.11f;
            e.HarmonicsAmplitude = 0.00250f + param.Metallic * 0.016f;
            Add(e);

            e = new Event();
            e.Duration = 0.035f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0, 0.020470f, 0.531450f, 0.0320000000f, 1+param.Force, 0.1200000000f, 0.4600000000f, 0.2600000000f, 0.3631000000f, 0.4100000000f, 0.1730060000f, 0.7618700000f, 0.096f, 1.000000f, 0 };
            e.Lowpass = 1400.24f + 1000 * param.Pitch;
            e.Highpass = 200.92f + 220 * param.Pitch;
            e.Frequency = 601.0f * param.Pitch;
            e.Onset = timeOffset + Interpolation.Linear(0.05f, 0.054f, GunFoleySequence.CacheData.GetRandom());
            e.NoiseAmplitude = 0.11250f + param.Force * 0.135f;
            e.HarmonicsAmplitude = 0.001750f + param.Metallic * 0.018f;
            Add(e);

            e = new Event();
            e.Duration = 0.040f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0, 0.0204700000f, 0.53145f, 0.0300000000f, 1 + param.Force, 0.2100000000f, 0.4600000000f, 0.4200000000f, 0.1631000000f, 0.6100000000f, 0.06000000f, 0.8187000000f, 0.046f, 1.000000f, 0 };
            e.Lowpass = 1700.24f + 1000 * param.Pitch;
            e.Highpass = 200.92f + 220 * param.Pitch;
            e.Frequency = 581.0f * param.Pitch;
            e.Onset = timeOffset + Interpolation.Linear(0.1242f, 0.1262f, GunFoleySequence.CacheData.GetRandom());
            e.NoiseAmplitude = 0.0840000f + param.Force * 0.0925f;
            e.HarmonicsAmplitude = 0.0015500f + param.Metallic * 0.019f;
            Add(e);

            e = new Event();
            e.Duration = 0.030f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0, 0.0204700000f, 0.531450f, 0.0300000000f, 1 + param.Force, 0.2100000000f, 0.4600000000f, 0.4200000000f, 0.1631000000f, 0.6100000000f, 0.06000000f, 0.8187000000f, 0.046f, 1.000000f, 0 };
            e.Lowpass = 3000.24f + 2000 * param.Pitch;
            e.Highpass = 200.92f + 220 * param.Pitch;
            e.Frequency = 581.0f * param.Pitch;
            e.Onset = timeOffset + Interpolation.Linear(0.205f,0.207f, GunFoleySequence.CacheData.GetRandom());
            e.NoiseAmplitude = 0.03840f + param.Force * 0.0625f;
            e.HarmonicsAmplitude = 0.002150000f + param.Metallic * 0.021f;
            Add(e);

            e = new Event();
            e.Duration = 0.028f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0, 0.0204700000f, 0.531450f, 0.0300000000f, 1 + param.Force, 0.2100000000f, 0.5600000000f, 0.4200000000f, 0.2631000000f, 0.6100000000f, 0.16000000f, 0.8187000000f, 0.096f, 1.000000f, 0 };
            e.Lowpass = 2000.24f + 1300 * param.Pitch;
            e.Highpass = 300.92f + 120 * param.Pitch;
            e.Frequency = 581.0f * param.Pitch;
            e.Onset = timeOffset + Interpolation.Linear(0.416f,0.420f, GunFoleySequence.CacheData.GetRandom());
            e.NoiseAmplitude = 0.084f + param.Force * 0.0825f;
            e.HarmonicsAmplitude = 0.0025f + param.Metallic * 0.020f;
            Add(e);

            e = new Event();
            e.Duration = 0.050f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0, 0.020470f, 0.03145f, 0.0300000000f, 0.10000000f, 0.2100000000f, 0.25600000f, 0.4300000000f, 0.463100f + 0.3f * param.Force, 0.6300000000f, 1.00000000f, 0.8187000000f, 0.6f, 1.000000f, 0 };
            e.Lowpass = 2000.24f + 500 * param.Pitch;
            e.Highpass = 900.92f + 300 * param.Pitch;
            e.Frequency = 1481.00f * param.Pitch;
            e.Onset = timeOffset + Interpolation.Linear(0.44f, 0.444f, GunFoleySequence.CacheData.GetRandom());
            e.NoiseAmplitude = 0.202f + param.Force * 0.26f;
            e.HarmonicsAmplitude = 0.00350f + param.Metallic * 0.015f;
            Add(e);

            e = new Event();
            e.Duration = 0.040f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0, 0.09250000f, 0.040f, 0.1625300000f, 0.140f, 0.2350000000f, 0.46f + param.Force * 0.3f, 0.24250000f, 0.23000000f, 0.299700000f, 0.070000000000f, 1.000000f, 0 };
            e.Lowpass = 7000.24f + 2700 * param.Pitch;
            e.Highpass = 1400.92f + 820 * param.Pitch;
            e.Frequency = 3881.0f * param.Pitch;
            e.Onset = timeOffset + Interpolation.Linear(0.4758f, 0.4798f, GunFoleySequence.CacheData.GetRandom());
            e.NoiseAmplitude = 1.400f + param.Force * 0.4925f;
            e.HarmonicsAmplitude = 0.005800f + param.Metallic * 0.080f;
            Add(e);

            // The second part starts after a jittered offset between 0.4807 and 0.4847 s;
            // timeOffset was 0 until now, so this is the whole offset.
            timeOffset += Interpolation.Linear(0.4807f, 0.4847f, GunFoleySequence.CacheData.GetRandom());

            e = new Event();
            e.Duration = 0.470f;
            e.AttackTime = 0.0007f;
            e.DecayX = new float[] { 0.100f + 0.045f * param.Force, 0.213000f, 0.3730000f };
            e.DecayY = new float[] { 0.08f + 0.18f * param.Force, 0.070000f, 0.0070000f };
            e.Frequency = 2620.0f + 400f * param.Metallic;
            e.Onset = timeOffset;
            // The ring level has a Force term besides Metallic, so at Metallic 0 it still sounds
            // at 0.011 × Force.
            e.HarmonicsAmplitude = 0.0280000f * param.Metallic + 0.011000f * param.Force;
            Add(e);

            e = new Event();
            e.Duration = 0.440f;
            e.AttackTime = 0.0010f;
            e.DecayX = new float[] { 0.08f + 0.075f * param.Force, 0.183000f, 0.3930000f };
            e.DecayY = new float[] { 0.08f + 0.18f * param.Force, 0.070000f, 0.0070000f };
            e.Frequency = 5210.0f + 400f * param.Metallic;
            e.Onset = timeOffset;
            e.HarmonicsAmplitude = 0.025f * param.Metallic + 0.009000f * param.Force;
            Add(e);

            e = new Event();
            e.Duration = 0.075f;
            e.UseData = true;
            e.DecayX = new float[] { 0, 0, 0.010000f, 0.3f, 0.0266f, 1 + param.Force, 0.036f, 0.636f, 0.055f, 0.28f, 0.23f, 0.1085f, 0.41f, 0.02375f, 0.8187f, 0.017f, 1.000000f, 0 };
            // The lowpass gets a random 200 to 484.7 Hz on top of its Pitch-based value, the ninth
            // draw of this build.
            e.Lowpass = 1700.24f + 1200 * param.Pitch + Interpolation.Linear(200f, 484.7f, GunFoleySequence.CacheData.GetRandom());
            e.Highpass = 300.92f + 300 * param.Pitch;
            e.Frequency = 681.0f * param.Pitch;
            e.Onset = timeOffset;
            e.NoiseAmplitude = 2.45f + param.Force*0.1725f;
            e.HarmonicsAmplitude = 0.0050f + param.Metallic*0.19f;
            Add(e);

            // The scaling runs after every onset is set, so the jitter windows scale too: at Speed
            // 0.5 the 0.4807 to 0.4847 s offset becomes about 0.240 to 0.242 s.
            for (int i = 0; i < m_eventCount; ++i)
                m_events[i].Onset *= param.Speed;

            // Low saturation: a sum of 1 becomes 0.85 + 0.15 × 0.5 = 0.925.
            m_saturation = 0.15f;
        }

        /// <summary>
        /// Builds a friction event from time 0 followed by four bandpass clicks, and scales those
        /// five onsets by Speed. It then adds seven events at 0.6 × Speed that are not scaled.
        /// Seven cached random draws vary the noise levels, so each build differs slightly and
        /// advances the shared stream.
        /// </summary>
        public void InsertClip(Param param)
        {
            Clear();
            Event e;
            float timeOffset = 0;

            e = new Event();
            e.IsFriction = true;
            e.Duration = 0.220f;
            e.AttackTime = 0.429f;
            e.DecayX = new float[] { 0.30f+0.09f*param.Force, 0.69f };
            e.DecayY = new float[] { 0.557f, 0.371f };
            e.MinLowpass = 1900f;
            e.MaxLowpass = 7000f;
            e.ResFc1 = 800 + 200 * param.Pitch;
            e.ResFc2 = 1900.3f + 200 * param.Pitch;
            e.ResQ1 = 5.20f + param.Metallic * 3f;
            e.ResQ2 = 3.70f + param.Metallic * 2f;
            e.Onset = timeOffset;
            // The noise level adds a random 0 to 0.3 to 1.285 + 0.2 × Metallic.
            e.NoiseAmplitude = 1.285f + param.Metallic *0.2f + CacheData.GetRandom() * 0.3f;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.076f;
            e.DecayX = new float[] { 0, 0, 0.005f, 0.5f + param.Force, 0.025f, 0.27f, 0.085f, 0.0840f, 0.205610000f, 0.0612650000f, 0.3832258000f, 0.01464730000f, 1.000000f, 0 };
            e.ResFc1 = 2300 + 350 * param.Pitch;
            e.ResQ1 = 9.20f;
            e.ResFc2 = 850.57f + 250 * param.Pitch;
            e.ResQ2 = 7.6f + param.Metallic*4;
            e.Onset = timeOffset + 0.045f;
            e.NoiseAmplitude = 2.8f;
            e.HarmonicsAmplitude = 1.98f;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.076f;
            e.DecayX = new float[] { 0, 0, 0.006f, 0.3f + param.Force*0.5f, 0.022f, 0.3f, 0.058f, 0.0900f, 0.156100000f, 0.056500000f, 0.3032258000f, 0.00647300000f, 1.000000f, 0 };
            e.ResFc1 = 2200 + 450 * param.Pitch;
            e.ResQ1 = 2.90f;
            e.Onset = timeOffset + 0.080f;
            e.NoiseAmplitude = 1.35f;
            // With HarmonicsAmplitude 0, the bandpass branch in Tick runs only m_res1; ResFc2 and
            // ResQ2 keep their defaults.
            e.HarmonicsAmplitude = 0;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.066f;
            e.DecayX = new float[] { 0, 0.350f+param.Force, 0.025f, 0.30f, 0.048f, 0.0900f, 0.156100000f, 0.056500000f, 0.3032258000f, 0.00647300000f, 1.000000f, 0 };
            e.ResFc1 = 1750 + 350 * param.Pitch;
            e.ResQ1 = 2.2f+param.Metallic*2.5f;
            e.ResFc2 = 950.57f + 150 * param.Pitch;
            e.ResQ2 = 3.60f;
            e.Onset = timeOffset + 0.108f;
            e.NoiseAmplitude = 13.50f;
            e.HarmonicsAmplitude = 0;
            Add(e);

            e = new Event();
            e.UseBandpass = true;
            e.UseData = true;
            e.Duration = 0.079f;
            e.DecayX = new float[] { 0, 0.600f+param.Force, 0.030f, 0.30f, 0.058f, 0.1000f, 0.176100000f, 0.056500000f, 0.5032258000f, 0.00647300000f, 1.000000f, 0 };
            e.ResFc1 = 1550 + 550 * param.Pitch;
            e.ResQ1 = 2.2f+param.Metallic*3.0f;
            e.ResFc2 = 950.57f + 150 * param.Pitch;
            e.ResQ2 = 4.60f;
            e.Onset = timeOffset + 0.1140f;
            e.NoiseAmplitude = 6.250f;
            e.HarmonicsAmplitude = 0;
            Add(e);

            // Multiplies only the five events added so far; at Speed 0.5 the last click moves from
            // 0.114 s to 0.057 s.
            for (int i = 0; i < m_eventCount; ++i)
                m_events[i].Onset *= param.Speed;

            // The remaining events start at 0.6 × Speed, which is 0.3 s at Speed 0.5, and keep
            // their onsets as set.
            timeOffset = 0.6f * param.Speed;

            e = new Event();
            e.IsFriction = true;
            e.Duration = 0.12f;
            e.AttackTime = 0.249f;
            e.DecayX = new float[] { 0.59f, 0.89f };
            e.DecayY = new float[] { 0.257f, 0.00071f };
            e.MinLowpass = 4000f;
            e.MaxLowpass = 18000f;
            e.ResFc1 = 4300 + 300 * param.Pitch;
            e.ResFc2 = 2030.3f + 300 * param.Pitch;
            e.ResQ1 = 5.20f;
            e.ResQ2 = 3.70f;
            e.Onset = timeOffset + 0.00009f;
            // Two separate draws: (1.15 + r1 × 0.8) × r2 lies in [0, 1.95); for example r1 = 0.5
            // and r2 = 0.5 give 0.775.
            e.NoiseAmplitude = (1.15f + CacheData.GetRandom() * 0.8f) * CacheData.GetRandom();
            Add(e);

            e = new Event();
            e.Duration = 0.044f;
            e.AttackTime = 0.0129f;
            e.DecayX = new float[] { 0.149f, 0.50f };
            e.DecayY = new float[] { 0.077f, 0.0052100f };
            e.Highpass = 871.14f + 200 * param.Pitch;
            e.Lowpass = 5072.64f + 200 * param.Pitch;
            e.Onset = timeOffset;
            e.NoiseAmplitude = 4.20f + CacheData.GetRandom() * 0.1f - 0.175f * param.Metallic;
            Add(e);
            e = new Event();
            e.Duration = 0.050f;
            // AttackTime shrinks with Force, from 0.027 at Force 0 to 0.020 at Force 1.
            e.AttackTime = 0.027f - param.Force * 0.007f;
            e.DecayX = new float[] { 0.20f - param.Force * 0.1f, 0.548f };
            e.DecayY = new float[] { 0.064f + param.Force * 0.3f, 0.013700f };
            e.Highpass = 196.94f + 200 * param.Pitch;
            e.Lowpass = 3250.34f + 200 * param.Pitch;
            e.Onset = timeOffset + 0.0054f;
            e.NoiseAmplitude = 0.7320f + CacheData.GetRandom() * 0.15f - 0.125f * param.Metallic;
            Add(e);
            e = new Event();
            e.Duration = 0.061f;
            e.AttackTime = 0.003f  - param.Force * 0.001f;
            e.DecayX = new float[] { 0.0700f+ 0.075f*param.Force, 0.313f, 0.703f };
            e.DecayY = new float[] { 0.720000f + 0.005f*param.Force, 0.2f, 0.00010f };
            // A sine partial whose level is proportional to Metallic and whose frequency rises
            // with both Metallic and Pitch.
            e.Frequency = 2120.0f+180*param.Metallic + 520*param.Pitch;
            e.Onset = timeOffset + 0.014120f;
            e.HarmonicsAmplitude = (0.1598500f + 0.041f*param.Force) * param.Metallic;
            Add(e);

            e = new Event();
            e.Duration = 0.070f;
            e.AttackTime = 0.0038f - param.Force * 0.0015f;
            e.DecayX = new float[] { 0.1f-param.Force*0.05f, 0.130f, 0.503f };
            e.DecayY = new float[] { 0.3980000f + param.Force*0.375f, 0.078f+ param.Force*0.14f, 0.0125400f };
            e.Lowpass = 10028.24f + 200 * param.Pitch;
            e.Highpass = 952.92f + 200 * param.Pitch;
            e.Onset = timeOffset + 0.0144f;
            e.NoiseAmplitude = 1.9f + CacheData.GetRandom() * 0.3f - 0.25f*param.Metallic + param.Force * 1.50f;
            Add(e);

            e = new Event();
            e.Duration = 0.070f;
            e.AttackTime = 0.003f  - param.Force * 0.001f;
            e.DecayX = new float[] { 0.0700f + 0.075f*param.Force, 0.313f, 0.703f };
            e.DecayY = new float[] { 0.720000f + 0.005f*param.Force, 0.200f, 0.0001f };
            e.Frequency = 2640.0f + 100*param.Metallic + 600*param.Pitch;
            e.Onset = timeOffset + 0.0145080f;
            e.HarmonicsAmplitude = (0.1985f + 0.025f*param.Force) * param.Metallic;
            Add(e);

            e = new Event();
            e.Duration = 0.086f;
            e.AttackTime = 0.0058f - param.Force * 0.0025f;
            e.DecayX = new float[] { 0.12f - param.Force * 0.06f, 0.160f, 0.493f };
            e.DecayY = new float[] { 0.3198f + param.Force *0.27f, 0.085f + param.Force * 0.05f, 0.01154f };
            e.Lowpass = 7828.24f + 400 * param.Pitch;
            e.Highpass = 1352.92f + 400 * param.Pitch;
            e.Onset = timeOffset + 0.0169650f;
            e.NoiseAmplitude = 1.07f + CacheData.GetRandom() * 0.2f - 0.15f*param.Metallic + param.Force * 1.70f;
            Add(e);

            m_saturation = 1f;
        }

        /// <summary>
        /// Only resets the count. m_timeStamp, m_startIdx and m_durationInSamples keep their
        /// values; Initialize resets the first two and takes a maximum with the third.
        /// </summary>
        public void Clear()
        {
            m_eventCount = 0;
        }

        /// <summary>
        /// Stores the reference and ignores any event past the 36th slot without notice; the
        /// largest builder here, Bolt, adds 32.
        /// </summary>
        public void Add(Event e)
        {
            if (m_eventCount < m_events.Length)
                m_events[m_eventCount++] = e;
        }

        /// <summary>
        /// Compares the sample counter with the total from Initialize; both start at 0, so a new
        /// instance reports done until Initialize sets a positive length.
        /// </summary>
        public bool IsDone()
        {
            return m_timeStamp >= m_durationInSamples;
        }
        
        /// <summary>
        /// Must run after a builder and before the first Tick. It resets the play position and
        /// initializes every event, turning seconds into samples and setting up filters and
        /// envelopes. It then grows m_durationInSamples to cover every event and sorts the live
        /// events by onset.
        /// </summary>
        public void Initialize()
        {
            m_startIdx = 0;
            m_timeStamp = 0;

            for (int i = 0; i < m_eventCount; ++i)
            {
                Event e = m_events[i];
                // For friction events, Event.Initialize divides the frequency fields by the sample
                // rate in place, so calling Initialize twice on one build rescales them again.
                e.Initialize();

                // te is the event's end in samples, onset plus duration rounded to nearest. For
                // example, at 48000 Hz an onset of 0.1 s (4800) and a Duration of 0.02 s (960)
                // give 5760.
                int te = e.OnsetInSamples + (int)(e.Duration * Globals.Settings.SampleRate + 0.5f);
                // The candidate adds the onset once more, so the example gives 10560. The field is
                // not reset here, so across repeated Initialize calls it can only grow.
                m_durationInSamples = Math.Max(te + e.OnsetInSamples, m_durationInSamples);
            }

            // Sort by onset time
            for (int j = 0; j < m_eventCount; ++j)
            {
                // Selection sort: pass j finds the largest onset among the first m_eventCount − j
                // events and swaps it into position m_eventCount − j − 1, leaving ascending order.
                // Equal onsets may change their relative order.
                int maxIdx = 0;

                for (int i = 1; i < m_eventCount-j; ++i)
                    if (m_events[i].Onset > m_events[maxIdx].Onset)
                        maxIdx = i;

                // When maxIdx already equals the last position, the swap leaves the array
                // unchanged.
                Event tmp = m_events[m_eventCount - j - 1];
                m_events[m_eventCount - j - 1] = m_events[maxIdx];
                m_events[maxIdx] = tmp;
            }
        }

        /// <summary>
        /// Produces one output sample. Every live event that has reached its onset gets the same
        /// noise value, and their outputs are summed. The counter then advances, and the sum is
        /// soft-clipped by m_saturation and scaled by m_amplitude. Events before their onset are
        /// not ticked, so each envelope starts at its own onset.
        /// </summary>
        public float Tick()
        {
            float o = 0;
            // Takes one value from the shared cache and maps [0, 1) to [-1, 1). Drawing once per
            // sample rather than once per event gives every event the same noise value for that
            // sample.
            float n = CacheData.GetRandom() * 2 - 1;

            // Scanning starts at m_startIdx, so events treated as finished are skipped on later
            // ticks. An event found done moves the start past itself only when it is the first
            // event in the range.
            for (int i = m_startIdx; i < m_eventCount; ++i)
            {
                // A done event contributes nothing on this tick. It advances the start index only
                // when it sits at the start.
                if (m_events[i].IsDone)
                {
                    // On the next pass i equals the new m_startIdx, so a run of finished events at
                    // the front is skipped within a single tick; a finished event behind an
                    // unfinished one is rechecked on every tick.
                    if (i == m_startIdx)
                        m_startIdx = i + 1;
                }
                else if (m_timeStamp >= m_events[i].OnsetInSamples)
                    o += m_events[i].Tick(n);
            }

            // Counts samples since Initialize; it is compared with each OnsetInSamples and with
            // m_durationInSamples.
            ++m_timeStamp;

            // n is reused to hold |o| for the soft clip.
            n = Math.Abs(o);

            // Blends the raw sum with o / (|o| + 1) by m_saturation: at 0.5 a sum of 4 gives 2 +
            // 0.5 × 4 / 5 = 2.4, and at 0 the sum passes unchanged.
            o = o * (1 - m_saturation) + m_saturation * o / (n + 1);

            // m_amplitude is applied after the clip, so it scales the clipped level without
            // changing how hard the sum is compressed.
            return o * m_amplitude;
        }

    #endregion

    #region Constants

        /// <summary>
        /// Display names in the same order as the ActionType values 0 to 8, so (int)action indexes
        /// the matching name.
        /// </summary>
        public static readonly string[] ActionTypeNames = new string[] {
            "Hammer down",
            "Selector",
            "Insert clip",
            "Remove clip",
            "Reload pistol",
            "Reload SMG",
            "Reload rifle",
            "Pump",
            "Bolt"};

        /// <summary>
        /// Values run from 0 (HammerDown) to 8 (Bolt) in declaration order; the constructor builds
        /// InsertClip for any value it does not list.
        /// </summary>
        public enum ActionType
        {
            HammerDown = 0,
            Selector,
            InsertClip,
            RemoveClip,
            ReloadPistol,
            ReloadSMG,
            ReloadRifle,
            Pump,
            Bolt
        }

        #endregion

        /// <summary>
        /// Inputs for one build. No field is clamped, so values outside 0 to 1 extrapolate the
        /// builders' formulas.
        /// </summary>
        public class Param
        {
            /// <summary>
            /// Defaults to 0, which puts every Pitch-scaled corner and frequency at its base value
            /// and silences sines whose Frequency is a constant times Pitch.
            /// </summary>
            public float Pitch;
            /// <summary>
            /// Used by every builder, mainly for sine levels and ring lengths; at 0 it turns off
            /// sines whose HarmonicsAmplitude is a pure multiple of it.
            /// </summary>
            public float Metallic = 0.5f;
            /// <summary>
            /// Stretches the spacing of onsets. Builders differ here: some multiply every onset,
            /// others only group offsets or a subset.
            /// </summary>
            public float Speed = 0.5f;
            /// <summary>
            /// Copied to m_amplitude by the constructor and multiplied into every output sample.
            /// </summary>
            public float Amplitude = 1;
            /// <summary>
            /// Mostly raises envelope peaks and noise levels and lowers resonator Q.
            /// </summary>
            public float Force = 0.5f;
        }

        #region Static Data

        /// <summary>
        /// Holds a block of TABLE_LEN random floats and a static sine table; GetRandom walks the
        /// block and refills it from m_random when it runs out.
        /// </summary>
        public class Cache
        {
            public Cache()
            {
                // F is the step in radians between table entries; Event.Tick indexes Sine by phase
                // × TABLE_LEN and wraps at the end.
                const float F = 0.0007669904f;

                for (int i = 0; i < TABLE_LEN; ++i)
                {
                    m_randomCache[i] = (float)m_random.NextDouble();
                    // Sine is static and filled with +=, so each Cache constructed adds another
                    // copy of the wave; the static CacheData field constructs one.
                    Sine[i] += (float) Math.Sin(i * F);
                }
            }

            #region Methods

            /// <summary>
            /// Returns the next cached value in [0, 1). After the last entry it refills the whole
            /// block from m_random and wraps to 0, so one refill of 8192 values happens every 8192
            /// calls.
            /// </summary>
            public float GetRandom()
            {
                float r = m_randomCache[m_index++];

                if (m_index == TABLE_LEN)
                {
                    m_index = 0;

                    for (int i = 0; i < TABLE_LEN; ++i)
                        m_randomCache[i] = (float)m_random.NextDouble();
                }

                return r;
            }

            #endregion

            #region Members

            public const int TABLE_LEN = 8192;
            private int m_index;
            private readonly float[] m_randomCache = new float[TABLE_LEN];
            /// <summary>
            /// Fixed seed: on the same System.Random implementation, the sequence, and with it
            /// every noise sample and jitter, repeats from run to run.
            /// </summary>
            private System.Random m_random = new System.Random(3232);
            /// <summary>
            /// Referenced by every Event with a nonzero HarmonicsAmplitude through
            /// Event.Initialize.
            /// </summary>
            public static readonly float[] Sine = new float[TABLE_LEN];
            
            #endregion
        }

        /// <summary>
        /// One instance serves every GunFoleySequence, so all builders and Tick calls consume the
        /// same random stream in call order.
        /// </summary>
        public static Cache CacheData = new Cache();
        #endregion

        #region Event class
        /// <summary>
        /// One voice of a sequence: an envelope over filtered noise plus an optional sine, over two
        /// bandpassed noise paths, or over swept friction noise. IsFriction and UseBandpass choose
        /// the mode. Builders set the public fields, Initialize converts them, and Tick renders one
        /// sample per call.
        /// </summary>
        public class Event
        {
        #region Methods

            /// <summary>
            /// Prepares the voice: resonators for friction and bandpass modes, the envelope shape,
            /// the lowpass and highpass, the onset in samples and the sine table reference.
            /// </summary>
            public void Initialize()
            {
                if (IsFriction)
                {
                    // Friction mode overwrites its own fields with values divided by the sample
                    // rate; Tick later uses MinLowpass and MaxLowpass in this normalized form.
                    ResFc1 /= Globals.Settings.SampleRate;
                    ResFc2 /= Globals.Settings.SampleRate;
                    MinLowpass /= Globals.Settings.SampleRate;
                    MaxLowpass /= Globals.Settings.SampleRate;
                    m_res1.Reset(ResFc1, ResQ1);
                    m_res2.Reset(ResFc2, ResQ2);
                }
                
                if (UseBandpass)
                {
                    // Bandpass mode divides into temporaries, leaving ResFc1 and ResFc2 in hertz.
                    m_res1.Reset(ResFc1/Globals.Settings.SampleRate, ResQ1);
                    m_res2.Reset(ResFc2/Globals.Settings.SampleRate, ResQ2);
                }

                // UseData selects a DecayX table of position/level pairs; otherwise AttackTime
                // plus the parallel DecayX and DecayY arrays go to HardAttack.
                if (UseData)
                    m_envelope.SetTable(DecayX);
                else
                    m_envelope.HardAttack(AttackTime, DecayX, DecayY);

                // The envelope length comes from Duration in seconds and the sample rate.
                m_envelope.Initialize(Globals.Settings.SampleRate, Duration);
                m_phase = 0;

                // Both corners are clamped to 1 to 18000 Hz before normalizing, so a Pitch-scaled
                // corner of 0 becomes 1 Hz and 12044 + 3011 × 2 = 18066 Hz is held at 18000.
                m_lowpass.Reset(MathUtils.Clamp(Lowpass, 1, 18000) / Globals.Settings.SampleRate, LowpassQ);
                m_highpass.Reset(MathUtils.Clamp(Highpass, 1, 18000) / Globals.Settings.SampleRate, 0.707f);

                // Rounds to the nearest sample for non-negative onsets: 0.0137 s at 48000 Hz is
                // 657.6 + 0.5, truncated to 658.
                OnsetInSamples = (int)(Globals.Settings.SampleRate * Onset + 0.5f);

                // m_sine stays null when there is no sine level; Tick reads it only when
                // HarmonicsAmplitude is above zero, the same test as here.
                if (HarmonicsAmplitude > 0)
                    m_sine = GunFoleySequence.Cache.Sine;

                // Copies the envelope's state so the sequence's first Tick sees it before any
                // sample is rendered.
                IsDone = m_envelope.IsDone;
            }

            /// <summary>
            /// Returns one sample for this voice from the shared noise value. Friction and bandpass
            /// modes return early, and each mode ticks the envelope once and copies its IsDone.
            /// </summary>
            public float Tick(float noise)
            {
                float output = 0;

                if (IsFriction)
                {
                    // The envelope value serves twice: as the sweep position of the lowpass cutoff
                    // and as the output gain.
                    float env = m_envelope.Tick();
                    IsDone = m_envelope.IsDone;
                    // The cutoff moves between the normalized MinLowpass and MaxLowpass; with 1000
                    // and 7000 Hz an envelope of 0.5 gives 4000 Hz, replacing the Lowpass value
                    // set in Initialize on every tick.
                    m_lowpass.Fc = Interpolation.Linear(MinLowpass, MaxLowpass, env);
                    // Noise passes the lowpass, then resonator 1, then resonator 2, so the two
                    // resonances shape the swept band.
                    return m_res2.Process(m_res1.Process(m_lowpass.Process(noise))) * env * NoiseAmplitude;
                }

                if (UseBandpass)
                {
                    // Each resonator runs only when its level is positive, so one with a zero
                    // level is not advanced at all.
                    if (NoiseAmplitude > 0)
                        output += m_res1.Process(noise) * NoiseAmplitude;

                    if (HarmonicsAmplitude > 0)
                        output += m_res2.Process(noise) * HarmonicsAmplitude;

                    // One envelope gain scales the sum of both resonator outputs.
                    output *= m_envelope.Tick();
                    IsDone = m_envelope.IsDone;
                    return output;
                }

                // Noise is scaled before the highpass and lowpass; the sine added below skips both
                // filters.
                if (NoiseAmplitude > 0)
                    output += m_lowpass.Process(m_highpass.Process(noise * NoiseAmplitude));

                if (HarmonicsAmplitude > 0)
                {
                    int len = m_sine.Length;
                    // Position in the table from the current phase in [0, 1): phase 0.25 with 8192
                    // entries gives index 2048 and fraction 0.
                    float ix = m_phase * len;
                    int intIx = (int)ix;
                    ix -= intIx;
                    int intIxP1 = intIx + 1;

                    // Wraps the two indices into the table. With a non-negative Frequency the
                    // phase stays below 1, so only intIxP1 can reach len: intIx 8191 gives intIxP1
                    // 8192, which wraps to 0.
                    for (; intIx >= len; intIx -= len)
                    {
                    }

                    for (; intIxP1 >= len; intIxP1 -= len)
                    {
                    }

                    // The phase advances after the index is taken, so the first sample reads entry
                    // 0 and each later sample moves by Frequency / sample rate.
                    m_phase += Frequency / Globals.Settings.SampleRate;

                    // Subtracting the integer part keeps the phase in [0, 1) even when one step
                    // exceeds a whole cycle, for example 2.3 becomes 0.3.
                    if (m_phase >= 1)
                        m_phase -= (int) m_phase;

                    // Interpolates between neighbouring entries by the fractional part and scales
                    // by HarmonicsAmplitude.
                    output += Interpolation.Linear(m_sine[intIx], m_sine[intIxP1], ix) * HarmonicsAmplitude;
                }

                // Gain and done state come from one envelope tick per sample; since the sequence
                // ticks only started events, each envelope runs from its own onset.
                output *= m_envelope.Tick();
                IsDone = m_envelope.IsDone;
                return output;
            }

			#endregion

		#region Members

            private readonly LinearEnvelope m_envelope = new LinearEnvelope();
            /// <summary>
            /// A swept filter in friction mode and a fixed band edge in the default mode;
            /// Initialize resets both filters with normalized cutoffs.
            /// </summary>
            private readonly Biquad m_lowpass = new Biquad(Biquad.Type.Lowpass, 0.5, 0.707f, 0.0);
            private readonly Biquad m_highpass = new Biquad(Biquad.Type.Highpass, 0.5, 0.707f, 0.0);

            /// <summary>
            /// Read only on the HardAttack path; tabled events do not use it.
            /// </summary>
            public float AttackTime = 0.001f;
            private float[] m_sine;
            /// <summary>
            /// Envelope length in seconds; it also sets where the event ends for the sequence's
            /// total length.
            /// </summary>
            public float Duration = 1f;

            /// <summary>
            /// Either a flat list of position/level pairs for UseData or the decay positions that
            /// match DecayY for HardAttack.
            /// </summary>
            public float[] DecayX;
            public float[] DecayY;
            public float Frequency = 500;
            private float m_phase;
            public float Lowpass = 1000;
            public float Highpass = 1000;
            public float NoiseAmplitude;
            public float HarmonicsAmplitude;
            /// <summary>
            /// Start time in seconds from the beginning of the sequence, after any Speed scaling
            /// done by the builder.
            /// </summary>
            public float Onset;
            /// <summary>
            /// Rounded sample copy of Onset, written by Initialize and compared with the sequence's
            /// sample counter.
            /// </summary>
            public int OnsetInSamples;
            public bool UseData;
            public bool IsFriction;
            public bool UseBandpass;
            /// <summary>
            /// Copied from the envelope by Initialize and by every Tick; the sequence reads it to
            /// skip finished voices.
            /// </summary>
            public bool IsDone;
            /// <summary>
            /// Two resonators: cascaded after the lowpass in friction mode, and run in parallel on
            /// the raw noise in bandpass mode.
            /// </summary>
            private readonly Biquad m_res1 = new Biquad(Biquad.Type.Bandpass, 0.5, 1, 0);
            private readonly Biquad m_res2 = new Biquad(Biquad.Type.Bandpass, 0.5, 1, 0);
            /// <summary>
            /// In hertz when set by builders; friction events hold the normalized value after
            /// Initialize.
            /// </summary>
            public float ResFc1 = 1000.0f;
            public float ResFc2 = 4000.0f;
            public float ResQ1 = 2.0f;
            public float ResQ2 = 1.4f;
            /// <summary>
            /// Bounds of the friction lowpass sweep, in hertz before Initialize and normalized
            /// after it.
            /// </summary>
            public float MinLowpass = 1000;
            public float MaxLowpass = 4000;
            /// <summary>
            /// Q of m_lowpass in every mode; among the builders only the SMG friction event changes
            /// it.
            /// </summary>
            public float LowpassQ = 0.707f;

        #endregion
        }
        #endregion

        #region Members

        /// <summary>
        /// Fixed capacity of 36; Add drops events beyond it, and the first m_eventCount slots are
        /// the live ones.
        /// </summary>
        private Event[] m_events = new Event[36];
        private float m_amplitude;
        private int m_eventCount;
        /// <summary>
        /// First index Tick scans; reset by Initialize and moved forward past finished events.
        /// </summary>
        private int m_startIdx;
        /// <summary>
        /// Samples rendered since Initialize.
        /// </summary>
        private int m_timeStamp;
        /// <summary>
        /// Total length in samples that IsDone compares against; it only grows.
        /// </summary>
        private int m_durationInSamples;
        /// <summary>
        /// Blend weight of the soft clip in Tick, set by each builder; 0 leaves the sum unclipped,
        /// and 1 applies o / (|o| + 1) fully.
        /// </summary>
        private float m_saturation;

        #endregion
    }
}
