/*
 * Builds a cloud of short filtered-noise grains whose onsets spread over MaxOnsetPosition seconds,
 * then mixes them sample by sample. Init turns the EnvelopesCDF and FreqCDF weights into
 * cumulative tables and, per grain, draws an envelope blended from two neighbouring Envelopes
 * entries, a frequency, a Q and an amplitude, then delays the grain's envelope to its onset. Tick
 * sums every live grain and removes finished ones until the list is empty. All draws share one
 * Random, so the order of calls changes the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP
{
    class FootstepsGranularWithCDF
    {
        /// <summary>
        /// Envelope point arrays; each entry is blended with the next one, and LinearInterp walks
        /// the first array's length, so a later entry must be at least as long as the one before
        /// it.
        /// </summary>
        public List<float[]> Envelopes;
        /// <summary>
        /// One weight per envelope; Init copies and accumulates them, and the count must match
        /// Envelopes.
        /// </summary>
        public List<float> EnvelopesCDF;
        /// <summary>
        /// Candidate filter centre frequencies, chosen through the matching FreqCDF weights; the
        /// two lists need equal counts.
        /// </summary>
        public List<float> Frequencies;
        public List<float> FreqCDF;

        /// <summary>
        /// Silent samples before the cloud starts; decremented on every Tick call and not touched
        /// by Init.
        /// </summary>
        public int InitDlyInSample;
        /// <summary>
        /// Written by Init: total length of the cloud in seconds.
        /// </summary>
        public float Duration;
        /// <summary>
        /// Grains are created only while their onset, in samples, falls before this span.
        /// </summary>
        public float MaxOnsetPosition;
        /// <summary>
        /// Upper limit on the number of grains one Init creates.
        /// </summary>
        public int MaxSize;
        public float Density; //number of grains per second
        public float DensityVar = 1.0f; //density variation in octaves
        public Random Random;
        public float QMean;
        public float QVar;
        public float Amp;
        /// <summary>
        /// Amplitude offsets are drawn in [0, AmplitudeVar) and added to Amp, never subtracted.
        /// </summary>
        public float AmplitudeVar; //amplitude variation between 0 ~ 1

        public bool IsDone;
        public float LastEnvelopeValue;

        List<FootstepsBPN> m_playList;
        int m_time;
        int m_durInSample;

        public FootstepsGranularWithCDF(System.Random random)
        {
            Envelopes = new List<float[]>();
            EnvelopesCDF = new List<float>();
            Frequencies = new List<float>();
            FreqCDF = new List<float>();

            m_playList = new List<FootstepsBPN>();

            Random = random;
        }

        public void Init(float sampleRate)
        {
            // initialize
            m_time = 0;
            // Rounded to the nearest sample: 0.2 s at 44100 Hz gives 8820.
            m_durInSample = (int)(MaxOnsetPosition * sampleRate + 0.5f);
            m_playList.Clear();

            //loop through _max_events
            int onsetTime = 0;
            
            //calculate onset time per grain
            int grainRateInSample = (int)(sampleRate / Density + 0.5f);

            //convert to CDF array since input are freqs
            float[] cdfArray = EnvelopesCDF.ToArray();
            // The weights are copied to arrays first, so the public lists are not the ones handed
            // to MathUtils.CDF.
            MathUtils.CDF(cdfArray);

            //convert to CDF array since input are freqs
            float[] fcdfArray = FreqCDF.ToArray();
            MathUtils.CDF(fcdfArray);
            
            // Stops at the onset span or at MaxSize grains, whichever comes first; the first grain
            // always has onset 0 if the span is positive.
            while (onsetTime < m_durInSample && m_playList.Count < MaxSize)
            {
                //calculate envelopes using CDF
                Tuple<int, int, float> indexes = CDFMix(cdfArray, Random);
                // The blend fraction is a separate uniform draw from the index draw.
                float[] environment = LinearInterp(Envelopes[indexes.Item1], Envelopes[indexes.Item2], indexes.Item3);
                                
                //calculate frequencies using CDF
                float freq = Frequencies[CDFIndex(fcdfArray, Random)];

                //calculate Q scaled by 1
                float q = MathUtils.Clamp((float)Random.NextDouble() * QVar + QMean - 1f, 0.01f, 1000f);

                ////////////////////////////////////////////////////
                ///create grains at the onset
                FootstepsBPN grain = new FootstepsBPN(Random);
                // Onset in samples goes to the envelope's Delay; every grain is ticked from the
                // first sample in Tick.
                grain.Envelope.Delay = onsetTime;
                grain.Envelope.SetPoints(environment);
                // Example: Amp 0.8 and AmplitudeVar 0.4 give 0.8 to 1.2 before the clamp, so
                // anything above 1 becomes 1.
                grain.Amp = MathUtils.Clamp(Amp + (float)Random.NextDouble() * AmplitudeVar, 0f, 1f);
                grain.Fc = freq;
                // q lies in [QMean - 1, QMean - 1 + QVar) before clamping to 0.01–1000.
                grain.Q = q;
                grain.Init(sampleRate);

                // The gap is scaled by 2 raised to (u - 0.5) times DensityVar; with Density 50 at
                // 44100 Hz the base gap is 882 samples, and DensityVar 1 gives about 624 to 1247
                // samples.
                onsetTime += (int)(grainRateInSample * (float)Math.Pow(2, (Random.NextDouble() - 0.5) * DensityVar) + 0.5f);
                m_playList.Add(grain);
            }

            ////add last duration
            if (m_playList.Count > 0)
            {
                // onsetTime has already moved one gap past the last onset, so Duration covers that
                // gap plus the last grain's envelope length.
                onsetTime += m_playList.Last().Envelope.GetDurationInSamples();
            }

            Duration = onsetTime / sampleRate;
        }

        public float Tick()
        {
            if (InitDlyInSample-- > 0)
            {
                return 0;
            }

            // True once every grain has been removed, including when Init created none.
            if ((IsDone = m_playList.Count == 0))
            {
                return 0;
            }

            float o = 0;
            LastEnvelopeValue = 0f;

            // Walking backwards keeps RemoveAt from shifting grains not yet visited in this pass.
            for (int i = m_playList.Count - 1; i > -1; i--)
            {
                FootstepsBPN n = m_playList[i];
                o += n.Tick();

                // Sum of every live grain's envelope value times its Amp, so it can exceed 1 when
                // grains overlap.
                LastEnvelopeValue += n.LastEnvelopeValue;

                if (n.IsDone)
                {
                    m_playList.RemoveAt(i); // remove FootstepsBPN
                }
            }

            m_time++;
            return o;
        }


        /// <summary>
        /// Blends point by point; delta 0 returns env1's values, delta 1 env2's.
        /// </summary>
        float[] LinearInterp(float[] env1, float[] env2, float delta)
        {
            List<float> values = new List<float>();
            for (int i = 0; i < env1.Length; i++)
            {
                values.Add(Interpolation.Linear(env1[i], env2[i], delta));
            }

            return values.ToArray();
        }

        /// <summary>
        /// Two random numbers are consumed: rf becomes the blend fraction and CDFIndex draws its
        /// own for the index.
        /// </summary>
        Tuple<int, int, float> CDFMix(float[] cdf, System.Random random)
        {
            float rf = (float)random.NextDouble();
            // The index is drawn from the weighted CDF, next is the following envelope (clamped),
            // and delta is the raw random value.
            int index = CDFIndex(cdf, random);
            float delta = rf;
            int next = index + 1;

            // CDFIndex returns at most Length - 1, and 0 for an empty table, so this clamp changes
            // nothing for non-empty tables.
            if (index >= cdf.Length)
            {
                index = cdf.Length - 1;
            }

            // The last envelope has no successor, so it is blended with itself.
            if (next >= cdf.Length)
            {
                next = cdf.Length - 1;
            }
            return new Tuple<int, int, float>(index, next, delta);
        }

        /// <summary>
        /// Binary search for the largest index i, from 1 upward, with cdf[i] &lt;= rn, else 0. With
        /// cdf {0.2, 0.5, 1.0} and rn 0.6: i=1 gives 0.5 &lt;= 0.6 so low=1, i=2 gives 1.0 &gt; 0.6
        /// so high=2, and the result is 1.
        /// </summary>
        int CDFIndex(float[] cdf, System.Random random)
        {
            float rn = (float)random.NextDouble(); 
            int low = 0;
            int high = cdf.Length; // exclusive
            while (high > low + 1)
            {
                int i = (high + low) / 2;
                if (cdf[i] <= rn)
                {
                    low = i;
                }
                else
                {
                    high = i;
                }
            }

            // When the loop ends high equals low + 1, so this evaluates to low.
            return (high + low) / 2;
        }
  
    }
}
