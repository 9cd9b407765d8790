/*
 * Holds a fixed three-level table of float amplitudes, keyed by surface, then movement, then shoe
 * type, and read only through the static GetAmplitude. Each surface has five six-entry arrays, one
 * per movement. GetAmplitudeValues pairs each array's entries by position with SHOES_TYPES, each
 * surface's Data method gathers its five movement rows into a dictionary, and the private
 * constructor stores those dictionaries under ten surfaces in m_amp. The only instance is created
 * by a static field initializer, so the whole table is built before the first lookup, and nothing
 * shown changes it afterwards.
 */
using System.Collections.Generic;

namespace GameSynth.DSP
{
    /// <summary>
    /// Provides an instance of a singleton that has amplitude surface, movement and shoes mapping.
    /// </summary>
    internal class FootstepsAmplitudes
    {
        /// <summary>
        /// Maps surface to movement to shoes to amplitude. It is filled only in the constructor,
        /// and GetAmplitude indexes all three levels directly.
        /// </summary>
        private readonly Dictionary<FootstepsVoice.Surfaces, Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>> m_amp;
        /// <summary>
        /// Sets the column order for every amplitude array: index 0 Bare, 1 Boots, 2 HighHeels, 3
        /// Dress, 4 Slippers, 5 Sneakers. Reordering this array moves every value in the tables
        /// below to a different shoe.
        /// </summary>
        private readonly FootstepsVoice.Shoes[] SHOES_TYPES = { FootstepsVoice.Shoes.Bare, FootstepsVoice.Shoes.Boots, FootstepsVoice.Shoes.HighHeels, FootstepsVoice.Shoes.Dress, FootstepsVoice.Shoes.Slippers, FootstepsVoice.Shoes.Sneakers };

        /// <summary>
        /// Carpet rows. Carpet, Walk, Bare reads CARPET_WALK[0] = 2.046087, and Carpet, Run,
        /// Slippers reads CARPET_RUN[4] = 0.1208644. Every row needs at least six entries, or
        /// GetAmplitudeValues throws IndexOutOfRangeException while the singleton is being built.
        /// </summary>
        private readonly float[] CARPET_WALK = { 2.046087f, 0.6253465f, 0.9991812f, 0.7723499f, 0.8413939f, 0.7102384f };
        private readonly float[] CARPET_RUN = { 2.865459f, 0.3385686f, 0.3851208f, 0.3424033f, 0.1208644f, 0.3589462f };
        private readonly float[] CARPET_JUMP = { 1.110832f, 1.182933f, 1.401324f, 0.6342062f, 1.372071f, 0.6830283f };
        private readonly float[] CARPET_UPSTAIRS = { 2.264285f, 0.8191349f, 1.132275f, 1.192083f, 1.038533f, 0.856195f };
        private readonly float[] CARPET_DOWNSTAIRS = { 5.498232f, 0.5507507f, 1.47153f, 1.205244f, 1.636254f, 0.9066034f };

        /// <summary>
        /// Concrete rows. Concrete, Walk, HighHeels resolves to CONCRETE_WALK[2] = 2.951006, and
        /// Concrete, Jump, HighHeels resolves to CONCRETE_JUMP[2] = 4.362786.
        /// </summary>
        private readonly float[] CONCRETE_WALK = { 1.079553f, 0.7826167f, 2.951006f, 1.739337f, 1.170655f, 2.213273f };
        private readonly float[] CONCRETE_RUN = { 0.97723f, 0.2910206f, 1.133122f, 0.5954425f, 0.6333741f, 1.303607f };
        private readonly float[] CONCRETE_JUMP = { 0.939836f, 0.8191319f, 4.362786f, 1.805704f, 1.186266f, 1.359925f };
        private readonly float[] CONCRETE_UPSTAIRS = { 1.411041f, 1.07958f, 2.412351f, 2.181461f, 1.426819f, 1.865659f };
        private readonly float[] CONCRETE_DOWNSTAIRS = { 1.197199f, 0.942512f, 2.670583f, 2.361896f, 1.226607f, 2.13277f };

        /// <summary>
        /// Grass rows. Grass, Jump, Sneakers resolves to GRASS_JUMP[5] = 1.267387.
        /// </summary>
        private readonly float[] GRASS_WALK = { 1.41934f, 0.869176f, 1.204925f, 0.9022606f, 1.565495f, 1.058311f };
        private readonly float[] GRASS_RUN = { 0.699586f, 0.3952745f, 0.5592869f, 0.4038878f, 0.7528356f, 0.565629f };
        private readonly float[] GRASS_JUMP = { 1.762803f, 1.041723f, 1.464361f, 1.077511f, 1.879677f, 1.267387f };
        private readonly float[] GRASS_UPSTAIRS = { 1.76302f, 1.041723f, 1.464361f, 1.077511f, 1.879677f, 1.267278f };
        private readonly float[] GRASS_DOWNSTAIRS = { 1.602365f, 0.9435189f, 1.308092f, 0.9731107f, 1.704792f, 1.151683f };

        /// <summary>
        /// Gravel rows. Gravel, Upstairs, Dress resolves to GRAVEL_UPSTAIRS[3] = 6.95072.
        /// </summary>
        private readonly float[] GRAVEL_WALK = { 2.77446f, 3.702622f, 3.895884f, 3.874373f, 1.841264f, 3.273333f };
        private readonly float[] GRAVEL_RUN = { 1.596513f, 2.025275f, 2.044124f, 1.803586f, 0.989075f, 1.823391f };
        private readonly float[] GRAVEL_JUMP = { 4.110826f, 6.175338f, 6.088653f, 5.186959f, 2.670832f, 4.425974f };
        private readonly float[] GRAVEL_UPSTAIRS = { 5.624921f, 6.527823f, 6.687995f, 6.95072f, 2.983185f, 5.768475f };
        private readonly float[] GRAVEL_DOWNSTAIRS = { 4.186798f, 5.216012f, 5.260107f, 4.248874f, 2.42286f, 4.270709f };

        /// <summary>
        /// Leaves rows. Leaves, Run, Boots resolves to LEAVES_RUN[1] = 0.3317284.
        /// </summary>
        private readonly float[] LEAVES_WALK = { 0.676451f, 0.8346705f, 0.5329581f, 0.6688933f, 0.3935621f, 0.6051009f };
        private readonly float[] LEAVES_RUN = { 0.2382689f, 0.3317284f, 0.2448236f, 0.2820376f, 0.1789905f, 0.2615416f };
        private readonly float[] LEAVES_JUMP = { 0.5171571f, 0.7261422f, 0.5386697f, 0.6581295f, 0.3831061f, 0.5261873f };
        private readonly float[] LEAVES_UPSTAIRS = { 0.7583449f, 1.081367f, 0.745837f, 0.8224232f, 0.5163205f, 0.7380422f };
        private readonly float[] LEAVES_DOWNSTAIRS = { 0.692866f, 0.9767249f, 0.706843f, 0.8840896f, 0.4704468f, 0.7762155f };

        /// <summary>
        /// Metal rows. Metal, Walk, Dress resolves to METAL_WALK[3] = 1.0446521.
        /// </summary>
        private readonly float[] METAL_WALK = { 1.012473f, 1.200512f, 0.942216f, 1.0446521f, 0.7468968f, 1.362798f };
        private readonly float[] METAL_RUN = { 0.3744821f, 0.6326928f, 0.5604042f, 0.578959f, 0.3307742f, 0.678734f };
        private readonly float[] METAL_JUMP = { 1.295201f, 1.566967f, 1.793211f, 1.243382f, 1.105595f, 1.654791f };
        private readonly float[] METAL_UPSTAIRS = { 1.30553f, 1.483942f, 1.451469f, 1.556235f, 1.145012f, 1.712307f };
        private readonly float[] METAL_DOWNSTAIRS = { 1.02614f, 1.486279f, 1.235715f, 1.220442f, 0.8634344f, 1.629621f };

        /// <summary>
        /// Mud rows. Mud, Downstairs, HighHeels resolves to MUD_DOWNSTAIRS[2] = 0.74.
        /// </summary>
        private readonly float[] MUD_WALK = { 0.81309f, 0.5625224f, 0.8400084f, 0.686911f, 0.4700814f, 0.6679249f };
        private readonly float[] MUD_RUN = { 0.3499057f, 0.3961824f, 0.5290733f, 0.4572438f, 0.2913211f, 0.4537178f };
        private readonly float[] MUD_JUMP = { 0.3691792f, 0.4362732f, 0.6525441f, 0.539179f, 0.4264128f, 0.4867521f };
        private readonly float[] MUD_UPSTAIRS = { 0.975898f, 0.7311896f, 1.0679965f, 0.9073716f, 0.8023704f, 0.9747134f };
        private readonly float[] MUD_DOWNSTAIRS = { 0.9905228f, 0.6665539f, 0.74f, 0.799797f, 0.5673009f, 0.7986487f };

        /// <summary>
        /// Sand rows. Sand, Walk, Sneakers resolves to SAND_WALK[5] = 4.056984.
        /// </summary>
        private readonly float[] SAND_WALK = { 2.632335f, 1.043799f, 1.726914f, 1.994609f, 2.689807f, 4.056984f };
        private readonly float[] SAND_RUN = { 1.702951f, 0.4968334f, 0.7645789f, 0.9350067f, 1.325657f, 1.893869f };
        private readonly float[] SAND_JUMP = { 2.402179f, 1.513816f, 1.95329f, 2.143176f, 1.993955f, 4.106802f };
        private readonly float[] SAND_UPSTAIRS = { 1.917062f, 1.229104f, 1.852614f, 2.302082f, 1.745407f, 5.023096f };
        private readonly float[] SAND_DOWNSTAIRS = { 1.810986f, 1.085658f, 1.654257f, 2.113075f, 1.767479f, 4.840066f };

        /// <summary>
        /// Snow rows. Snow, Walk, Dress resolves to SNOW_WALK[3] = 0.62.
        /// </summary>
        private readonly float[] SNOW_WALK = { 0.7038809f, 0.9698161f, 0.9816538f, 0.62f, 1.032104f, 1.278027f };
        private readonly float[] SNOW_RUN = { 0.3570883f, 0.5237655f, 1.172761f, 0.405682f, 0.6898505f, 0.6305316f };
        private readonly float[] SNOW_JUMP = { 1.023374f, 0.6952401f, 1.096062f, 0.6911483f, 0.8460225f, 0.7285952f };
        private readonly float[] SNOW_UPSTAIRS = { 1.03137f, 1.359211f, 1.520175f, 0.8302942f, 1.971351f, 1.455104f };
        private readonly float[] SNOW_DOWNSTAIRS = { 0.986461f, 1.263969f, 1.207079f, 0.7743544f, 1.860578f, 1.360644f };

        /// <summary>
        /// Wood rows. Wood, Run, HighHeels resolves to WOOD_RUN[2] = 0.37.
        /// </summary>
        private readonly float[] WOOD_WALK = { 0.6098431f, 0.9957357f, 0.8733324f, 0.7f, 0.5705985f, 0.7600277f };
        private readonly float[] WOOD_RUN = { 0.6508809f, 0.5560008f, 0.37f, 0.3990516f, 0.2883326f, 0.3971645f };
        private readonly float[] WOOD_JUMP = { 0.7887225f, 0.2998365f, 0.8217772f, 0.5713017f, 0.900808f, 0.6028006f };
        private readonly float[] WOOD_UPSTAIRS = { 1.14208f, 0.5041174f, 0.9612514f, 0.77708f, 0.8510601f, 0.6085235f };
        private readonly float[] WOOD_DOWNSTAIRS = { 1.751863f, 0.3901308f, 0.698196f, 0.642694f, 0.604164f, 0.6308618f };

        /// <summary>
        /// Pairs SHOES_TYPES with the amplitudes by position into a new dictionary on each call, so
        /// no two movements share a dictionary. The loop length comes from SHOES_TYPES, not from
        /// amplitudes. Entries past index 5 are ignored, and a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        private Dictionary<FootstepsVoice.Shoes, float> GetAmplitudeValues(float[] amplitudes)
        {
            Dictionary<FootstepsVoice.Shoes, float> dic = new Dictionary<FootstepsVoice.Shoes, float>();
            List<FootstepsVoice.Shoes> shoesTypes = new List<FootstepsVoice.Shoes>(SHOES_TYPES);

            for (int i = 0; i < shoesTypes.Count; i++)
            {
                // A repeated shoe type in SHOES_TYPES would make Add throw ArgumentException.
                dic.Add(shoesTypes[i], amplitudes[i]);
            }

            return dic;
        }

        /// <summary>
        /// Every surface builder maps the same five movements, Walk, Jump, Run, Upstairs and
        /// Downstairs, to its rows. The order of entries in the initializer does not affect
        /// lookups. Any other Movement value makes GetAmplitude throw KeyNotFoundException.
        /// </summary>
        private Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>> ConcreteData()
        {
            return new Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>
                       {
                           {FootstepsVoice.Movement.Walk, GetAmplitudeValues(CONCRETE_WALK)},
                           {FootstepsVoice.Movement.Jump, GetAmplitudeValues(CONCRETE_JUMP)},
                           {FootstepsVoice.Movement.Run, GetAmplitudeValues(CONCRETE_RUN)},
                           {FootstepsVoice.Movement.Upstairs, GetAmplitudeValues(CONCRETE_UPSTAIRS)},
                           {FootstepsVoice.Movement.Downstairs, GetAmplitudeValues(CONCRETE_DOWNSTAIRS)}
                       };
        }

        /// <summary>
        /// Same layout as ConcreteData, but built from the WOOD_ rows.
        /// </summary>
        private Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>> WoodData()
        {
            return new Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>
                       {
                           {FootstepsVoice.Movement.Walk, GetAmplitudeValues(WOOD_WALK)},
                           {FootstepsVoice.Movement.Jump, GetAmplitudeValues(WOOD_JUMP)},
                           {FootstepsVoice.Movement.Run, GetAmplitudeValues(WOOD_RUN)},
                           {FootstepsVoice.Movement.Upstairs, GetAmplitudeValues(WOOD_UPSTAIRS)},
                           {FootstepsVoice.Movement.Downstairs, GetAmplitudeValues(WOOD_DOWNSTAIRS)}
                       };
        }

        /// <summary>
        /// Same layout as ConcreteData, but built from the CARPET_ rows.
        /// </summary>
        private Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>> CarpetData()
        {
            return new Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>
                       {
                           {FootstepsVoice.Movement.Walk, GetAmplitudeValues(CARPET_WALK)},
                           {FootstepsVoice.Movement.Jump, GetAmplitudeValues(CARPET_JUMP)},
                           {FootstepsVoice.Movement.Run, GetAmplitudeValues(CARPET_RUN)},
                           {FootstepsVoice.Movement.Upstairs, GetAmplitudeValues(CARPET_UPSTAIRS)},
                           {FootstepsVoice.Movement.Downstairs, GetAmplitudeValues(CARPET_DOWNSTAIRS)}
                       };
        }

        private Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>> GrassData()
        {
            return new Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>
                       {
                           {FootstepsVoice.Movement.Walk, GetAmplitudeValues(GRASS_WALK)},
                           {FootstepsVoice.Movement.Jump, GetAmplitudeValues(GRASS_JUMP)},
                           {FootstepsVoice.Movement.Run, GetAmplitudeValues(GRASS_RUN)},
                           {FootstepsVoice.Movement.Upstairs, GetAmplitudeValues(GRASS_UPSTAIRS)},
                           {FootstepsVoice.Movement.Downstairs, GetAmplitudeValues(GRASS_DOWNSTAIRS)}
                       };
        }

        /// <summary>
        /// Same layout as ConcreteData, but built from the GRAVEL_ rows.
        /// </summary>
        private Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>> GravelData()
        {
            return new Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>
                       {
                           {FootstepsVoice.Movement.Walk, GetAmplitudeValues(GRAVEL_WALK)},
                           {FootstepsVoice.Movement.Jump, GetAmplitudeValues(GRAVEL_JUMP)},
                           {FootstepsVoice.Movement.Run, GetAmplitudeValues(GRAVEL_RUN)},
                           {FootstepsVoice.Movement.Upstairs, GetAmplitudeValues(GRAVEL_UPSTAIRS)},
                           {FootstepsVoice.Movement.Downstairs, GetAmplitudeValues(GRAVEL_DOWNSTAIRS)}
                       };
        }

        private Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>> LeavesData()
        {
            return new Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>
                       {
                           {FootstepsVoice.Movement.Walk, GetAmplitudeValues(LEAVES_WALK)},
                           {FootstepsVoice.Movement.Jump, GetAmplitudeValues(LEAVES_JUMP)},
                           {FootstepsVoice.Movement.Run, GetAmplitudeValues(LEAVES_RUN)},
                           {FootstepsVoice.Movement.Upstairs, GetAmplitudeValues(LEAVES_UPSTAIRS)},
                           {FootstepsVoice.Movement.Downstairs, GetAmplitudeValues(LEAVES_DOWNSTAIRS)}
                       };
        }

        private Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>> MetalData()
        {
            return new Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>
                       {
                           {FootstepsVoice.Movement.Walk, GetAmplitudeValues(METAL_WALK)},
                           {FootstepsVoice.Movement.Jump, GetAmplitudeValues(METAL_JUMP)},
                           {FootstepsVoice.Movement.Run, GetAmplitudeValues(METAL_RUN)},
                           {FootstepsVoice.Movement.Upstairs, GetAmplitudeValues(METAL_UPSTAIRS)},
                           {FootstepsVoice.Movement.Downstairs, GetAmplitudeValues(METAL_DOWNSTAIRS)}
                       };
        }

        private Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>> MudData()
        {
            return new Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>
                       {
                           {FootstepsVoice.Movement.Walk, GetAmplitudeValues(MUD_WALK)},
                           {FootstepsVoice.Movement.Jump, GetAmplitudeValues(MUD_JUMP)},
                           {FootstepsVoice.Movement.Run, GetAmplitudeValues(MUD_RUN)},
                           {FootstepsVoice.Movement.Upstairs, GetAmplitudeValues(MUD_UPSTAIRS)},
                           {FootstepsVoice.Movement.Downstairs, GetAmplitudeValues(MUD_DOWNSTAIRS)}
                       };
        }

        private Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>> SnowData()
        {
            return new Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>
                       {
                           {FootstepsVoice.Movement.Walk, GetAmplitudeValues(SNOW_WALK)},
                           {FootstepsVoice.Movement.Jump, GetAmplitudeValues(SNOW_JUMP)},
                           {FootstepsVoice.Movement.Run, GetAmplitudeValues(SNOW_RUN)},
                           {FootstepsVoice.Movement.Upstairs, GetAmplitudeValues(SNOW_UPSTAIRS)},
                           {FootstepsVoice.Movement.Downstairs, GetAmplitudeValues(SNOW_DOWNSTAIRS)}
                       };
        }

        /// <summary>
        /// Same layout as ConcreteData, but built from the SAND_ rows.
        /// </summary>
        private Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>> SandData()
        {
            return new Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>
                       {
                           {FootstepsVoice.Movement.Walk, GetAmplitudeValues(SAND_WALK)},
                           {FootstepsVoice.Movement.Jump, GetAmplitudeValues(SAND_JUMP)},
                           {FootstepsVoice.Movement.Run, GetAmplitudeValues(SAND_RUN)},
                           {FootstepsVoice.Movement.Upstairs, GetAmplitudeValues(SAND_UPSTAIRS)},
                           {FootstepsVoice.Movement.Downstairs, GetAmplitudeValues(SAND_DOWNSTAIRS)}
                       };
        }

        #region Singleton

        /// <summary>
        /// The sole instance is created before GetAmplitude first reads it. Instance field
        /// initializers, including the arrays above, run before the constructor body, which is why
        /// the Data methods can read those arrays there.
        /// </summary>
        private static readonly FootstepsAmplitudes Instance = new FootstepsAmplitudes();

        /// <summary>
        /// Singleton constructor.
        /// </summary>
        private FootstepsAmplitudes()
        {
            // Registers ten surfaces one at a time. Add throws ArgumentException on a repeated
            // key, so each surface may appear only once. A Surfaces value not registered here
            // makes GetAmplitude throw KeyNotFoundException.
            m_amp = new Dictionary<FootstepsVoice.Surfaces, Dictionary<FootstepsVoice.Movement, Dictionary<FootstepsVoice.Shoes, float>>>();
            m_amp.Add(FootstepsVoice.Surfaces.Carpet, CarpetData());
            m_amp.Add(FootstepsVoice.Surfaces.Concrete, ConcreteData());
            m_amp.Add(FootstepsVoice.Surfaces.Grass, GrassData());
            m_amp.Add(FootstepsVoice.Surfaces.Gravel, GravelData());
            m_amp.Add(FootstepsVoice.Surfaces.Leaves, LeavesData());
            m_amp.Add(FootstepsVoice.Surfaces.Metal, MetalData());
            m_amp.Add(FootstepsVoice.Surfaces.Mud, MudData());
            m_amp.Add(FootstepsVoice.Surfaces.Sand, SandData());
            m_amp.Add(FootstepsVoice.Surfaces.Snow, SnowData());
            m_amp.Add(FootstepsVoice.Surfaces.Wood, WoodData());
        }
        #endregion

        public static float GetAmplitude(FootstepsVoice.Surfaces surface, FootstepsVoice.Movement movement, FootstepsVoice.Shoes shoes)
        {
            // Three chained indexer lookups with no fallback: a missing key at any level throws
            // instead of returning a default. For example, Gravel, Jump, Bare returns
            // GRAVEL_JUMP[0] = 4.110826.
            return Instance.m_amp[surface][movement][shoes];
        }
    }
}
