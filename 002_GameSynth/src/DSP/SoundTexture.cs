/*
 * Defines a base for noise-driven sound textures described by per-band analysis tables, and a rock
 * texture built on it. RocksSoundTexture fills the tables in its constructor, and Init builds one
 * bandpass filter per audio band, each with its own envelope filters. Once per control interval,
 * Tick draws a random value per band, passes it through that band's envelope filters to get a
 * decibel level, and ramps toward it. Every sample, shared white noise passes through each band
 * filter at its ramped gain, and the sum is scaled and softly limited. Seed, Density and Mass must
 * be set before Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace GameSynth.DSP
{
    /// <summary>
    /// This class is the main SoundTexture synthesis class.
    /// </summary>
    public abstract class SoundTexture
    {
        /// <summary>
        /// The total number of audio bands in this SoundTexture.
        /// </summary>
        public int AudioBands { get; set; }
        /// <summary>
        /// The total number of envelope bands in this SoundTexture.
        /// </summary>
        public int EnvelopeBands { get; set; }
        /// <summary>
        /// The mean decibel of bands.
        /// </summary>
        public List<float> BandsMeanDB { get; set; }
        /// <summary>
        /// The total variance of amplitude envelopes.
        /// </summary>
        public List<List<float>> EnvelopeBandsVariances { get; set; }
        /// <summary>
        /// Each audio band's frequency.
        /// </summary>
        public List<float> AudioBandsFrequencies { get; set; }
        /// <summary>
        /// Center frequency of each envelope band.
        /// </summary>
        public List<float> EnvelopeBandsFrequencies { get; set; }
        /// <summary>
        /// The sample rate at the analysis stage.
        /// </summary>
        public float OriginalSampleRate { get; set; }
        public int OriginalWindowSize { get; set; }
        public int OriginalHopSize { get; set; }
        /// <summary>
        /// The order of the band filters.
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// Random number seed.
        /// </summary>
        public int Seed { get; set; }
        public SoundTexture()
        {
        }
        /// <summary>
        /// Implementations prepare their filters and state for sampleRate. Each Tick call then
        /// returns one sample, with the trigger acting as the current envelope value.
        /// </summary>
        public abstract void Init(float sampleRate);
        public abstract float Tick(float trigger);
        /// <summary>
        /// Subband filter class.
        /// </summary>
        public class SubbandFilter
        {
            /// <summary>
            /// The list of envelope bands.
            /// </summary>
            public List<SubbandFilter> Subbands { get; set; }
            /// <summary>
            /// The filter processing the input.
            /// </summary>
            public ButterBandpass Filter { get; set; }
            /// <summary>
            /// The smoothly linear ramping amplitude.
            /// </summary>
            public LineRamp LineRamp { get; set; }
            /// <summary>
            /// As RocksSoundTexture uses them, Mu is an audio band's base level in decibels and
            /// Sigma is an envelope filter's random scale. A top-level entry sets Filter, Mu,
            /// Subbands and LineRamp; an envelope entry sets only Filter and Sigma.
            /// </summary>
            public float Mu { get; set; }
            public float Sigma { get; set; }
            public SubbandFilter()
            {
            }
        }
    }
    /// <summary>
    /// This class generates a rock's sound
    /// </summary>
    public class RocksSoundTexture : SoundTexture
    {
        /// <summary>
        /// One entry per audio band, built by Init; the field stays null until Init runs.
        /// </summary>
        private List<SoundTexture.SubbandFilter> FilterBanks;
        /// <summary>
        /// m_mainRan supplies the per-sample noise fed to every band, while m_envRan gives the
        /// per-band normal draws taken once per control interval.
        /// </summary>
        private APUNoise m_mainRan;
        private NormalRandom m_envRan;
        /// <summary>
        /// Sample position within the current control interval; a value of 0 marks the start of a
        /// new interval.
        /// </summary>
        private int m_index;
        /// <summary>
        /// Length in samples of one control interval and of each level ramp, set by SetDensity.
        /// </summary>
        private int m_controlInterval;
        private float m_sampleRate = 44100;
        /// <summary>
        /// Multiplier applied to the trigger, running from 0.95 to 1.05 as Density goes from 0 to
        /// 1.
        /// </summary>
        private float m_densityAdjust = 1f;
        public float Density { get; set; }
        public float Mass { get; set; }
        /// <summary>
        /// Density, Mass and Amplitude default to 0, and while Amplitude is 0 Tick returns 0.
        /// </summary>
        public float Amplitude { get; set; }
        /// <summary>
        /// Creates a rock sound texture with its default analysis data.
        /// </summary>
        public RocksSoundTexture()
        {
            // Analysis constants. AudioBands and EnvelopeBands must not exceed the 16 entries of
            // the tables below, because Init indexes the tables with them.
            OriginalSampleRate = 48000;
            AudioBands = 16;
            EnvelopeBands = 16;
            OriginalWindowSize = 128;
            OriginalHopSize = 64;
            Order = 4;
            // Set default values.
            AudioBandsFrequencies = new List<float>
                { 50, 68.39622f, 95.824551f, 136.71951f, 197.69293f, 288.60291f, 424.14746f, 626.24109f, 927.55792f, 1376.814f, 2046.6439f, 3045.3438f, 4534.3843f, 6754.5059f, 10064.65f, 15000 };
            // Centre frequencies of the envelope filters. These filters are built with
            // OriginalSampleRate and ticked once per control interval.
            EnvelopeBandsFrequencies = new List<float>
                { 0.5f, 8.3746901f, 20.115669f, 37.621181f, 63.721481f, 102.63639f, 160.65761f, 247.16589f, 376.14761f, 568.45618f, 855.18382f, 1282.6881f, 1920.087f, 2870.4319f, 4287.375f, 6400 };
            // Base level of each audio band in decibels, which Init shifts by an offset that
            // depends on Mass.
            BandsMeanDB = new List<float>
                { -71.650361f, -63.172549f, -55.288799f, -49.223511f, -45.276889f, -43.280721f, -42.609879f, -42.477779f, -42.878601f, -43.331069f, -43.193482f,
                -42.582779f, -42.040512f, -41.978049f, -43.217931f, -47.106192f };
            // Indexed as [audio band][envelope band]; each value scales the random drive of one
            // envelope filter.
            EnvelopeBandsVariances = new List<List<float>>
            {
                new List<float> {
                        1.3080539520528456E-11f, 0.012695899978280067f, 0.52193641662597657f, 1.9184449911117554f, 3.5392410755157471f, 3.601032972335815f, 4.9277381896972656f, 14.212049484252929f, 25.125810623168944f, 28.672189712524414f, 29.712039947509767f, 29.584850311279295f, 27.357080459594728f, 23.554570198059084f, 20.460279464721681f, 20.70248985290527f } ,
                new List<float> {
                        1.277032975310544E-11f, 0.018027710169553758f, 1.0518980026245117f, 3.3617830276489258f, 5.5122971534729004f, 4.935841083526611f, 6.6696801185607913f, 20.337249755859376f, 35.51900863647461f, 38.093029022216797f, 36.786682128906253f, 35.402099609375003f, 32.236530303955081f, 28.012370109558107f, 24.169200897216798f, 21.14972114563f } ,
                new List<float> {
                        2.5039778654036555E-11f, 0.032230050116777417f, 1.6739509820938111f, 4.9842257499694826f, 7.5817618370056153f, 6.0693140029907227f, 8.169133186340332f, 26.382440567016602f, 45.637889862060547f, 45.642131805419923f, 42.937419891357422f, 40.928791046142582f, 36.236011505126955f, 29.596879005432131f, 23.931259155273439f, 19.550559997558594f } ,
                new List<float> {
                        6.599455992617686E-11f, 0.05938565731048584f, 1.982091188430786f, 6.3203778266906742f, 8.459650039672852f, 7.1762080192565922f, 9.6767320632934587f, 27.668649673461913f, 49.0248740234375f, 48.882530487060551f, 46.426189636230469f, 43.936809997558594f, 40.106820251464844f, 33.594799995422362f, 27.71747954559326f, 22.30689048767089f } ,
                new List<float> {
                        1.128192961047622E-10f, 0.08453038334846497f, 2.1759758949279787f, 7.4891901016235352f, 9.4489107131958008f, 7.5686149597167969f, 10.175149917602539f, 26.782279968261718f, 51.881420135498047f, 53.247379455566408f, 47.395429992675781f, 43.922001190185548f, 40.217990997314457f, 33.833f, 28.944429984092714f, 24.887980003356932f } ,
                new List<float> {
                        1.3067569479287012E-10f, 0.09175868034362792f, 2.142610025405884f, 6.3929991722106934f, 7.7643270492553711f, 6.2128591537475586f, 10.835050392150879f, 28.426829986572266f, 53.10426025390625f, 56.720640258789066f, 50.139329833984378f, 45.043369934082031f, 40.615780227661132f, 33.707269897460935f, 28.994949325561527f, 25.132680130004884f } ,
                new List<float> {
                        1.4583709236299787E-10f, 0.09718264043331146f, 2.0590490627288818f, 5.8626489639282227f, 7.0314140319824219f, 6.4105591773986816f, 11.353699684143066f, 26.511379776000978f, 51.70495979003906f, 57.075190551757815f, 48.721929998779296f, 42.354310354614262f, 38.318529762268069f, 32.714720001220706f, 28.031539077758789f, 24.506580543518067f } ,
                new List<float> {
                        1.4234139698031017E-10f, 0.09062208980321885f, 1.8101649713516235f, 4.1550769805908203f, 5.8198203277587891f, 5.7256598472595206f, 9.6676797866821289f, 23.315929984745126f, 48.464170043945311f, 53.537529305419923f, 45.333039825439453f, 39.98309993286133f, 36.733859768066406f, 31.158340362548826f, 26.523049198150638f, 22.47372985839845f } ,
                new List<float> {
                        1.3178099898532037E-10f, 0.08180551231384278f, 1.5802680253982544f, 3.025984525680542f, 4.9601202011108398f, 5.6745162010192871f, 8.7762689590454102f, 21.086390762329102f, 47.139721603393552f, 53.251312133789066f, 45.599621334838867f, 39.437051696777344f, 35.877239990234378f, 30.19675021362305f, 25.416439292907714f, 21.192200508117678f } ,
                new List<float> {
                        1.2793770421846862E-10f, 0.07667456311732532f, 1.378417980670929f, 2.3932011127471924f, 4.7885532379150391f, 7.5886630058288574f, 11.579349517822266f, 20.88107009887695f, 45.783180847167973f, 53.392310583496096f, 46.645079193115236f, 40.28016998291015f, 36.165169677734377f, 29.4609500579834f, 23.628909843444824f, 18.955769910812377f } ,
                new List<float> {
                        1.1955110632101414E-10f, 0.07163673080503939f, 1.2799419164657593f, 2.2794470787048341f, 4.952905f, 9.926375961303711f, 15.5323400878906f, 23.27012962341308f, 46.116020431518557f, 53.245329742431642f, 46.200521545410154f, 39.517088165283201f, 35.39315042114258f, 28.817059707641601f, 22.564870376586913f, 17.895870246887208f } ,
                new List<float> {
                        1.063784057646773E-10f, 0.06390751736270147f, 1.1388859583008289f, 2.043862009048462f, 4.5943231200981132f, 11.091189346313477f, 17.494669494628907f, 25.719329528808595f, 48.24817047119141f, 52.904190864562995f, 44.602870559692385f, 38.553959320068361f, 34.841980056762693f, 28.682069015502932f, 22.307009220123292f, 17.349070510864257f } ,
                new List<float> {
                        9.5410458856664789E-11f, 0.056187869074683191f, 0.95754581689834595f, 1.6748039722442627f, 3.5730661153793335f, 9.8554091644287109f, 16.344959640502929f, 25.95952033996582f, 49.537338317871093f, 50.740749069824216f, 41.377300811767576f, 36.395449386596681f, 32.759460384521484f, 26.354689682006837f, 19.93671035766602f, 15.406999931335449f } ,
                new List<float> {
                        7.2187449373467595E-11f, 0.045569359774322667f, 0.90228860080242157f, 1.4441959619522097f, 3.0284531116485596f, 8.0657367706298828f, 14.663420249084473f, 25.239569530487061f, 49.105520782470705f, 49.097260437011719f, 39.383449249267576f, 34.70198013305664f, 30.741690185546876f, 24.269649475097657f, 18.0606795501709f, 13.89366990852356f } ,
                new List<float> {
                        5.7188512567476204E-11f, 0.03889626832122449f, 0.8905845969915390f, 1.4880849123001099f, 2.9336099624633789f, 6.707967758178711f, 13.17643028640747f, 24.0772591552734399f, 47.21855880737305f, 46.763949890136722f, 37.399120483398441f, 32.825610351562498f, 28.60295982360839f, 22.45953910827637f, 16.558790588378908f, 12.416250038146973f } ,
                new List<float> {
                        4.6161450616448619E-11f, 0.032555448428241153f, 0.79219490289688112f, 1.4274249076843262f, 2.7553880214691162f, 5.912949562072754f, 11.81975f, 21.36662960815429f, 41.83954162597656f, 41.63940017700195f, 33.263349227905275f, 29.31543800354004f, 25.450980377197266f, 19.75786003112793f, 14.619019985198975f, 11.11841007080078f }
            };

        }
        /// <summary>
        /// Assigns random seed pairs.
        /// </summary>
        private void InitRandom()
        {
            // The Seed is bounded in the unsigned short integer.
            int mod = Seed - (Seed / 65535) * 65535;
            // Seed must be non-negative here. The remainder keeps it within 0 to 65534 for
            // Convert.ToUInt16, so 70000 gives 4465, but a negative Seed leaves a negative
            // remainder, which Convert.ToUInt16 rejects with an OverflowException.
            m_mainRan = new APUNoise(Convert.ToUInt16(mod));
            // The envelope generator receives the full Seed, without the remainder.
            m_envRan = new NormalRandom(Seed);
        }
        /// <summary>
        /// Converts Density into a control interval, scaled from 44100 Hz to the current rate. At
        /// 44100 Hz, Density 0 gives 40 samples and Density 1 gives 2; at 48000 Hz, Density 0 gives
        /// 43.5, which rounds to 44. Tick takes a modulo by this interval, so Density must keep it
        /// at 1 or more.
        /// </summary>
        public void SetDensity(float value)
        {
            Density = value;
            m_controlInterval = Convert.ToInt32(((40f - Density * 38f) / 44100f) * m_sampleRate);
            m_densityAdjust = (Density * 0.1f) + 0.95f;
        }
        /// <summary>
        /// Rebuilds all filters, ramps and random generators, so calling it again also resets the
        /// texture. Mass takes effect only here.
        /// </summary>
        public override void Init(float sampleRate)
        {
            m_sampleRate = sampleRate;
            InitRandom();

            SetDensity(Density);
            // Maps Mass to a point between 0 and 1: Mass 0 gives 1, Mass 20 gives 0.5 and Mass 180
            // gives 0.1. The duality value is its mirror.
            float frequencyDistribution = 20f / (20f + Mass);
            float frequencyDistributionDuality = 1f - frequencyDistribution;
            FilterBanks = new List<SubbandFilter>(AudioBands);
            // Creates subbands.
            float freqMax = AudioBandsFrequencies[AudioBandsFrequencies.Count / 2];
            // freqPos below divides by the middle table frequency rather than by the range. With
            // the defaults it reaches 1 near 978 Hz, so every band from 1376.814 Hz upward clamps
            // to 1.
            float freqBase = AudioBandsFrequencies[0];
            for (int x = 0; x < AudioBands; x++)
            {
                float freq = AudioBandsFrequencies[x];
                ButterBandpass bank = new ButterBandpass((uint)Order, freq, freq, sampleRate);

                float freqPos = MathUtils.Clamp((freq - freqBase) / freqMax, 0, 1f);
                float proxy1 = 1f - Math.Abs(freqPos - frequencyDistribution);
                float proxy2 = 1f - Math.Abs(frequencyDistributionDuality - freqPos);
                proxy2 = Math.Max(proxy2, 0);
                // Chooses a tilt of -11 to +11 dB. With Mass 0, freqPos 0 gives proxy1 0 and
                // proxy2 1, so proxy is 0 (-11 dB), and freqPos 1 gives proxy 1 (+11 dB); a large
                // Mass reverses this. At Mass 20, proxy1 equals proxy2, so bands are cut by up to
                // 11 dB around freqPos 0.5.
                float proxy = (proxy1 > proxy2) ? proxy1 : (1f - proxy2);
                // Scaling.
                proxy = proxy * 22f - 11f;
                float mean = BandsMeanDB[x] + (proxy);
                // Allocates envelope banks.
                List<SubbandFilter> envBank = new List<SubbandFilter>(EnvelopeBands);
                // Then creates envelope subbands.
                for (int y = 0; y < EnvelopeBands; y++)
                {
                    // Envelope filters take their Sigma values from row x, so each audio band has
                    // its own variance profile.
                    envBank.Add(new SubbandFilter
                    {
                        Filter = new ButterBandpass((uint)Order, EnvelopeBandsFrequencies[y], EnvelopeBandsFrequencies[y], OriginalSampleRate),
                        Sigma = EnvelopeBandsVariances[x][y]
                    });
                }
                // Each level ramp is created with m_controlInterval, which is why SetDensity runs
                // earlier in Init.
                FilterBanks.Add(new SubbandFilter
                {
                    Filter = bank,
                    Mu = mean,
                    Subbands = envBank,
                    LineRamp = new LineRamp(0, m_controlInterval)
                });
            }
            // Starting at 0 makes the first Tick compute the band levels before producing any
            // audio.
            m_index = 0;
        }
        /// <summary>
        /// Produces a sound tick.
        /// </summary>
        /// <param name="trigger">The general amplitude envelope</param>
        public override float Tick(float trigger)
        {
            if (m_index == 0)
            {
                // Runs only at the start of each control interval, so the trigger is read here and
                // held for the whole interval.
                float DensityBTrigger = trigger * m_densityAdjust;
                // Creates envelopes and produces packs.
                foreach (SubbandFilter b in FilterBanks)
                {
                    // One normal draw per audio band, shared by all of its envelope filters, each
                    // of which scales it by its own Sigma and the adjusted trigger. Their summed
                    // outputs move the band level g around Mu, in decibels.
                    float st = (float)m_envRan.Tick();
                    float g = b.Mu;
                    foreach (SubbandFilter e in b.Subbands)
                    {
                        float r = e.Sigma * DensityBTrigger;
                        g += e.Filter.Tick(st * r);
                    }
                    // Ramping toward g over one interval avoids level steps at interval
                    // boundaries.
                    b.LineRamp.SetTarget(g, m_controlInterval);
                }
            }
            // generates the audio stream.
            float xs = m_mainRan.NextSignedFloat();
            // The same noise sample xs drives every band, so the bands differ only by their filter
            // and gain.
            float output = 0f;
            for (int i = 0; i < FilterBanks.Count; i++)
            {
                SubbandFilter sb = FilterBanks[i];
                float fl = sb.LineRamp.Tick();
                // Converts decibels to linear amplitude as 10^(dB/20), so -43 dB gives about
                // 0.0071.
                float t = (float)Math.Pow(10, (fl * 0.05f));
                output += sb.Filter.Tick(xs * t);
            }
            output *= Amplitude;
            // The shaping o * |o| / (o^2 + 2 - Density) squares small values and tends toward +/-1
            // for large ones. With Density 0, an output of 0.1 becomes about 0.005 and an output
            // of 1 becomes 1/3.
            float iA = Math.Abs(output);
            // To reduce the noise, small values are updated using non-linear equation.
            output = output * iA / ((iA * iA) + 2 - Density);
            m_index++;
            // Wraps m_index to m_index modulo m_controlInterval. With an interval of 40, reaching
            // 40 returns it to 0 and starts a new interval.
            m_index -= (m_index / m_controlInterval) * m_controlInterval;
            return output;
        }
    }
}
