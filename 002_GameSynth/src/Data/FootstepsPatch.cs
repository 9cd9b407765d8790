/*
 * Synthesizes footstep sounds for a small simulated crowd and saves or loads the patch. The
 * constructor registers the user parameters. Initialize then resolves those parameters into
 * per-run values, spawns the persons, and builds the random generator, reverb, right-channel EQ
 * and panner, so it must run before Tick. Each Tick reads position and pressure from the stylus,
 * interpolated parameter curves or a fixed preview, and routes them through m_modulations to
 * chosen destinations. It then moves each person, spawns a Footstep voice for each step, sums and
 * ages the voices, and passes the mix through reverb, per-channel EQ, gain and a clamp.
 * GetBinaryObject, Write and Read serialize the parameters, surface colours and sketch pad data.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

using GameSynth;
using GameSynth.DSP;
using GameSynth.Export;
using GameSynth.Properties;

using Microsoft.Ink;

using GameSynth.Controls;

#endregion

namespace GameSynth.Data
{
    /** @class FootstepsPatch
     * @brief Footsteps GameSynth patch */
    public class FootstepsPatch : Patch, ISketchPadData
    {
        /// <summary>
        /// Raised from AddFootstep only for the first person in the crowd, and only when a handler
        /// is attached; the arguments carry the stylus position, a 0..1 shoe size, the level and
        /// the surface.
        /// </summary>
        public delegate void FootstepEventHandler(object sender, NewFootstepEventArgs e);
        public event FootstepEventHandler NewFootstepEvent;
        
        /// <summary>
        /// Values index m_modulations. Their order matches the eight names of the "Pos X", "Pos Y"
        /// and "Pressure" enum parameters, so Initialize can cast the chosen name index straight to
        /// this enum.
        /// </summary>
        public enum ModDest
        {
            None,
            Level,
            Pitch,
            Pan,
            Scuff,
            Speed,
            Reverb,
            CrowdRadius
        }

        // Max footsteps at the same time
        private const uint MaxFootsteps = 30;

        // Loading source
        Patch.LoadingSource m_loadingSource;

        // Random seed
        private int m_rndSeed = 45645;
        /// <summary>
        /// Created in Initialize from m_rndSeed. It is passed by ref to Person.Move and to each
        /// Footstep, so the order of draws across persons and voices shapes the output.
        /// </summary>
        private System.Random m_random;

        // General parameters
        private List<float[]> m_waves = new List<float[]>();
        /// <summary>
        /// Voices still sounding. Tick removes each one when its DSPLifeTime reaches zero, and
        /// AddFootstep uses the count to choose speed or quality processing.
        /// </summary>
        private List<Footstep> m_footsteps = new List<Footstep>();
        /// <summary>
        /// Running counter that gives each new footstep its ID; Initialize resets it to zero.
        /// </summary>
        private uint m_generatedFootsteps;

        // Parameters
        private float m_minSpeed;
        /// <summary>
        /// The speed bounds are cached from the "Speed" parameter (0.1 and 10) and used to map a
        /// Speed modulation in Tick.
        /// </summary>
        private float m_maxSpeed;
        /// <summary>
        /// The shoe size bounds (10 and 100) normalize the size sent with the NewFootstep event.
        /// </summary>
        private float m_minShoeSize;
        private float m_maxShoeSize;
        private float m_scuff = 0.5f;
        private float m_speed = 1.0f;
        private FootstepsVoice.Shoes m_shoeType = FootstepsVoice.Shoes.Boots;
        private float m_shoeSize = 25.0f;
        private float m_bodyWeight = 70.0f;
        /// <summary>
        /// Number of persons spawned in Initialize; the parameter keeps it between 1 and 20, and
        /// the offset interval divides by it.
        /// </summary>
        private uint m_crowdSize = 1;
        /// <summary>
        /// Crowd radius in metres; it is divided by m_maxRadius to get a 0..1 value for the
        /// persons.
        /// </summary>
        private float m_crowdRadius;
        /// <summary>
        /// Percentages from 0 to 100; SpawnPerson divides them by 100, and AddFootstep re-reads the
        /// timing value on each step.
        /// </summary>
        private float m_crowdTimingVariation;
        private float m_crowdShoeVariation;
        /// <summary>
        /// For each base shoe type, a list that starts with the base type and then the other five.
        /// SpawnPerson picks an entry by a variation offset, so offset 0 keeps the base shoe and
        /// larger offsets move further down the list. Each list has six entries, one per "Shoe
        /// Type" name.
        /// </summary>
        private Dictionary<FootstepsVoice.Shoes, FootstepsVoice.Shoes[]> m_dicRandomShoeTypes = new Dictionary<FootstepsVoice.Shoes, FootstepsVoice.Shoes[]>()
        { // Weight for shoe types random values
            { FootstepsVoice.Shoes.Bare, 
                new FootstepsVoice.Shoes[] 
                {FootstepsVoice.Shoes.Bare, 
                 FootstepsVoice.Shoes.Slippers, FootstepsVoice.Shoes.Sneakers, FootstepsVoice.Shoes.HighHeels, FootstepsVoice.Shoes.Dress, FootstepsVoice.Shoes.Boots} },
            { FootstepsVoice.Shoes.Slippers, 
                new FootstepsVoice.Shoes[] 
                {FootstepsVoice.Shoes.Slippers, 
                 FootstepsVoice.Shoes.Bare, FootstepsVoice.Shoes.Sneakers, FootstepsVoice.Shoes.HighHeels, FootstepsVoice.Shoes.Dress, FootstepsVoice.Shoes.Boots} },
            { FootstepsVoice.Shoes.Sneakers, 
                new FootstepsVoice.Shoes[] 
                {FootstepsVoice.Shoes.Sneakers,
                 FootstepsVoice.Shoes.Dress, FootstepsVoice.Shoes.Boots, FootstepsVoice.Shoes.HighHeels, FootstepsVoice.Shoes.Slippers, FootstepsVoice.Shoes.Bare} },
            { FootstepsVoice.Shoes.Dress, 
                new FootstepsVoice.Shoes[] 
                {FootstepsVoice.Shoes.Dress,
                 FootstepsVoice.Shoes.Sneakers, FootstepsVoice.Shoes.Boots, FootstepsVoice.Shoes.HighHeels, FootstepsVoice.Shoes.Slippers, FootstepsVoice.Shoes.Bare} },
            { FootstepsVoice.Shoes.HighHeels, 
                new FootstepsVoice.Shoes[] 
                {FootstepsVoice.Shoes.HighHeels,
                 FootstepsVoice.Shoes.Dress, FootstepsVoice.Shoes.Sneakers, FootstepsVoice.Shoes.Boots, FootstepsVoice.Shoes.Slippers, FootstepsVoice.Shoes.Bare} },
            { FootstepsVoice.Shoes.Boots, 
                new FootstepsVoice.Shoes[] 
                {FootstepsVoice.Shoes.Boots, 
                 FootstepsVoice.Shoes.Sneakers, FootstepsVoice.Shoes.Dress, FootstepsVoice.Shoes.HighHeels, FootstepsVoice.Shoes.Slippers, FootstepsVoice.Shoes.Bare} },
        };

        /// <summary>
        /// Maximum of the "Radius" parameter (100 m), used to normalize crowd radius to 0..1.
        /// </summary>
        private float m_maxRadius;
        /// <summary>
        /// Counts of the "Shoe Type" and "Movement" names (6 and 5). They scale the variation
        /// offsets in SpawnPerson, so they must match the lengths of the dictionary lists.
        /// </summary>
        private uint m_numShoeTypes;
        private uint m_numMovementTypes;
        private FootstepsVoice.Movement m_moveType;
        /// <summary>
        /// Same scheme as the shoe table: the base movement comes first, then the other four in
        /// order of preference.
        /// </summary>
        private Dictionary<FootstepsVoice.Movement, FootstepsVoice.Movement[]> m_dicRandomMovementTypes = new Dictionary<FootstepsVoice.Movement, FootstepsVoice.Movement[]>()
        { // Weight for movement types random values
            { FootstepsVoice.Movement.Walk, 
                new FootstepsVoice.Movement[]{FootstepsVoice.Movement.Walk,
                 FootstepsVoice.Movement.Run, FootstepsVoice.Movement.Jump, FootstepsVoice.Movement.Upstairs, FootstepsVoice.Movement.Downstairs} },
            { FootstepsVoice.Movement.Run, 
                new FootstepsVoice.Movement[]{FootstepsVoice.Movement.Run,
                 FootstepsVoice.Movement.Walk, FootstepsVoice.Movement.Jump, FootstepsVoice.Movement.Upstairs, FootstepsVoice.Movement.Downstairs} },
            { FootstepsVoice.Movement.Jump, 
                new FootstepsVoice.Movement[]{FootstepsVoice.Movement.Jump,
                 FootstepsVoice.Movement.Run, FootstepsVoice.Movement.Walk, FootstepsVoice.Movement.Upstairs, FootstepsVoice.Movement.Downstairs} },
            { FootstepsVoice.Movement.Upstairs, 
                new FootstepsVoice.Movement[]{FootstepsVoice.Movement.Upstairs,
                 FootstepsVoice.Movement.Downstairs, FootstepsVoice.Movement.Walk, FootstepsVoice.Movement.Run, FootstepsVoice.Movement.Jump} },
            { FootstepsVoice.Movement.Downstairs, 
                new FootstepsVoice.Movement[]{FootstepsVoice.Movement.Downstairs,
                 FootstepsVoice.Movement.Upstairs, FootstepsVoice.Movement.Walk, FootstepsVoice.Movement.Run, FootstepsVoice.Movement.Jump} },
        };

        /// <summary>
        /// Samples ticked since Initialize. It is compared with the duration to enter release, and
        /// it serves as the time axis for parameter-curve interpolation.
        /// </summary>
        private uint m_index;
        /// <summary>
        /// Length of the main phase in samples, from GetDuration times the sample rate.
        /// </summary>
        private uint m_durationInSamples;
        /// <summary>
        /// Release state. Tick sets it when the duration runs out, and GetReleaseLength sets it
        /// when the host asks; once m_bInRelease is true, no new footsteps are spawned.
        /// </summary>
        private uint m_releaseInSamples;
        private uint m_releaseIndex;
        private bool m_bInRelease;
        /// <summary>
        /// Modulation destinations for stylus or curve X, Y and pressure. Initialize overwrites
        /// these defaults from the enum parameters.
        /// </summary>
        private ModDest m_posXDest = ModDest.Pan;
        private ModDest m_posYDest;
        private ModDest m_pressureDest = ModDest.Level;
        /// <summary>
        /// For each parameter curve, the index of the next point to reach. Initialize allocates one
        /// slot per curve, each starting at 0, and Tick advances them.
        /// </summary>
        private int[] m_points;
        /// <summary>
        /// Three tail lengths in samples computed from the reverb. CalculateReleaseLength picks
        /// Item1, Item2 or Item3 as the wet level passes 0.001, 0.01 or 0.1.
        /// </summary>
        private Tuple<int, int, int> m_reverbTrimPoint;

        // Audio modulations
        private float[] m_modulations;

        // Panner
        private StereoPanner m_panner;

        // EQ5
        private EQ5Bands m_EQ5BandsLeft = new EQ5Bands();
        /// <summary>
        /// Initialize copies it from the left bands, so both channels use the EQ settings edited
        /// through the "EQ Control" parameter, which is bound to the left instance.
        /// </summary>
        private EQ5Bands m_EQ5BandsRight;

        // Reverb
        private Reverb2 m_reverb;
        /// <summary>
        /// Linear gain after Initialize converts the randomized dB value; Tick uses it when no gain
        /// curve or meta value overrides it.
        /// </summary>
        private float m_gain = 1.0f;
        /// <summary>
        /// Linear gain chosen on each Tick and applied to both channels after the EQ.
        /// </summary>
        private float m_currentGain;
        /// <summary>
        /// Randomized wet level from Initialize; it is the base value that reverb automation works
        /// on.
        /// </summary>
        private float m_reverbWetLevel;

        // Surface material
        private FootstepsVoice.Surfaces m_surface = FootstepsVoice.Surfaces.Concrete;
        /// <summary>
        /// One colour per surface, indexed by the Surfaces value. AddFootstep matches a background
        /// pixel against this array to pick the surface. Color.Empty marks a surface with no
        /// colour, and Write and GetBinaryObject emit ten empty entries when the array is null.
        /// </summary>
        private Color[] m_surfaceColors;

        /// <summary>
        /// Passed to the sketch pad XML read and write helpers, which fill and store it.
        /// </summary>
        private bool m_bVariationEnabled = true;

        // Persons
        private List<Person> m_persons;

        // Automated parameter curves
        private ParameterAutomationInfo m_curveSpeed;
        private ParameterAutomationInfo m_curveScuff;
        private ParameterAutomationInfo m_curveCrowdSize;
        private ParameterAutomationInfo m_curveCrowdRadius;
        private ParameterAutomationInfo m_curveCrowdTimingVariation;
        private ParameterAutomationInfo m_curveCrowdShoeVariation;
        private ParameterAutomationInfo m_curveDetune;
        private ParameterAutomationInfo m_curveGain;
        private ParameterAutomationInfo m_curveReverb;

        // Random Ranges
        [RandomRangeData("Scuff")]
        private RandomRangeData m_rrdScuff = new RandomRangeData(0, 0, 0);
        /// <summary>
        /// Each range is written next to its parameter by WriteBinaryParam in GetBinaryObject; the
        /// attribute text matches the parameter name.
        /// </summary>
        [RandomRangeData("Speed")]
        private RandomRangeData m_rrdSpeed = new RandomRangeData(0, 0, 0);
        [RandomRangeData("Shoe Size")]
        private RandomRangeData m_rrdShoeSize = new RandomRangeData(0, 0, 0);
        [RandomRangeData("Body Weight")]
        private RandomRangeData m_rrdBodyWeight = new RandomRangeData(0, 0, 0);
        [RandomRangeData("Size")]
        private RandomRangeData m_rrdCrowdSize = new RandomRangeData(0, 0, 0);
        [RandomRangeData("Radius")]
        private RandomRangeData m_rrdCrowdRadius = new RandomRangeData(0, 0, 0);
        [RandomRangeData("Timing Variation")]
        private RandomRangeData m_rrdCrowdTimingVariation = new RandomRangeData(0, 0, 0);
        [RandomRangeData("Shoe Variation")]
        private RandomRangeData m_rrdCrowdShoeVariation = new RandomRangeData(0, 0, 0);
        [RandomRangeData("Detune")]
        private RandomRangeData m_rrdDetune = new RandomRangeData(0, 0, 0);
        [RandomRangeData("Gain")]
        private RandomRangeData m_rrdGain = new RandomRangeData(0, 0, 0);
        // Random enum data
        private RandomEnumData m_redMovementType;
        private RandomEnumData m_redShoeType;

        public override System.Version Version
        {
            get { return new System.Version(1,0); }
        }
        public override string Name
        {
            get { return "Footsteps"; }
        }
        public override string Developer
        {
            get { return "Cylerel"; }
        }
        public override string Description
        {
            get { return "Generates footsteps sounds."; }
        }
        public override Image ModelIcon
        {
            get { return GameSynth.Properties.Resources.GS_BE_ModelIcon_FootstepsPatch; }
        }
        public override Image ModelPicture
        {
            get { throw new System.NotImplementedException(); }
        }
        /// <summary>
        /// Always reports no block processing, and assignments have no effect; audio is produced
        /// one sample at a time by Tick.
        /// </summary>
        public override bool HasBlockProcess
        {
            get { return false; }
            set { }
        }
        public override bool DefaultBlockProcess
        {
            get { return false; }
        }
        /// <summary>
        /// Exposes the array itself, not a copy, so changing its elements changes the colour
        /// matching and the saved colours.
        /// </summary>
        public Color[] SurfaceColors
        {
            get { return m_surfaceColors; }
            set { m_surfaceColors = value; }
        }

        /// <summary>
        /// Parameters are added in a fixed order, and each Parameter_GetIndex lookup runs only
        /// after its parameter is added. The cached ranges and counts therefore have to stay below
        /// the matching Add. The defaults, such as "Surface" index 1 for Concrete, "Pos X" index 3
        /// for pan and "Pressure" index 1 for level, match the field initial values.
        /// </summary>
        public FootstepsPatch()
        {
            m_loadingSource = Patch.LoadingSource.GUI;

            // Add user visible algorithm parameters
            m_algoParameters.Add(new NumberParameter("Max Footsteps", "maximum number of simultaneous footsteps", "", MaxFootsteps, 1, MaxFootsteps, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.NoFlags));

            // Add user visible patch parameters
            m_parameters.Add(new EnumParameter("Movement", "Movement", "", 0, new string[] { "Walk", "Run", "Jump", "Downstairs", "Upstairs" }, Parameter.Flags.Visual));
            m_parameters.Add(new NumberParameter("Scuff", "scuff", "", 0.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // Speed uses an Exp1Center scale from 0.1 to 10 m/s, with a default of 1.
            m_parameters.Add(new NumberParameter("Speed", "speed", "m/s", 1.0f, 0.1f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.AllFlags));
            NumberParameter speedParam = (NumberParameter)Parameter_GetInfo(Parameter_GetIndex("Speed"));
            m_minSpeed = speedParam.MinValue;
            m_maxSpeed = speedParam.MaxValue;
            EnumParameter moveTypedData = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Movement"));
            // The Movement names are converted by string in Initialize and SpawnPerson, so this
            // list order need not match the enum's order.
            m_numMovementTypes = (uint)moveTypedData.m_valueNames.Count();

            m_parameters.Add(new EnumParameter("Shoe Type", "type of shoe", "", 0, new string[] { "Bare", "Boots", "HighHeels", "LeatherShoes", "Slippers", "Sneakers" }, Parameter.Flags.Visual));
            m_parameters.Add(new NumberParameter("Shoe Size", "size of a shoe", "cm", 25.0f, 10.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add(new NumberParameter("Body Weight", "weight of a person", "kg", 70.0f, 10.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            NumberParameter shoeSizeParam = (NumberParameter)Parameter_GetInfo(Parameter_GetIndex("Shoe Size"));
            m_minShoeSize = shoeSizeParam.MinValue;
            m_maxShoeSize = shoeSizeParam.MaxValue;
            EnumParameter shoeTypesData = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Shoe Type"));
            m_numShoeTypes = (uint)shoeTypesData.m_valueNames.Count();

            // An integer parameter; Initialize truncates it to uint for the crowd size.
            m_parameters.Add(new NumberParameter("Size", "number of persons", "persons", 1, 1, 20, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add(new NumberParameter("Radius", "density of the persons", "m", 10.0f, 1.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter("Timing Variation", "variation from one person to the other", "%", 0, 0, 100, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add(new NumberParameter("Shoe Variation", "variation from one person to the other", "%", 0, 0, 100, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            NumberParameter crowdRadiusParam = (NumberParameter)Parameter_GetInfo(Parameter_GetIndex("Radius"));
            m_maxRadius = crowdRadiusParam.MaxValue;

            // Ten surfaces, matching the ten empty colour entries written when no colour array
            // exists.
            m_parameters.Add(new EnumParameter("Surface", "type of material on the ground", "", 1, new string[] { "Carpet", "Concrete", "Grass", "Gravel", "Leaves", "Metal", "Mud", "Sand", "Snow", "Wood" }, Parameter.Flags.Visual));
            // These eight names follow ModDest's order, so a chosen index maps directly to a
            // destination.
            m_parameters.Add(new EnumParameter("Pos X", "modulation destination of position X", "", 3, new string[] { "none", "level", "pitch", "pan", "scuff", "speed", "reverb", "radius" }, Parameter.NoFlags));
            m_parameters.Add(new EnumParameter("Pos Y", "modulation destination of position Y", "", 0, new string[] { "none", "level", "pitch", "pan", "scuff", "speed", "reverb", "radius" }, Parameter.NoFlags));
            m_parameters.Add(new EnumParameter("Pressure", "modulation destination of pressure", "", 1, new string[] { "none", "level", "pitch", "pan", "scuff", "speed", "reverb", "radius" }, Parameter.NoFlags));
            // One slot per ModDest value, eight in all; Initialize fills every slot with the -1
            // "unmodulated" marker.
            m_modulations = new float[System.Enum.GetValues(typeof(ModDest)).Length];

            // EQ parameters
            m_parameters.Add(new EQCurveParameter("EQ Control", "", m_EQ5BandsLeft, Parameter.Flags.None));

            // Other parameters
            m_parameters.Add(new NumberParameter("Detune", "pitch adjustment", "", 0.0f, -100, 100, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.AllFlags));

            // Reverb parameters
            m_parameters.Add(new NumberParameter("Reverb Room Size", "Size of the room", "", 0.5f, 0.01f, 2.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Density", "Density of the reverberation", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            // Entered in milliseconds; CreateReverb divides it by 1000.
            m_parameters.Add(new NumberParameter("Reverb Early Ref.", "Early reflections", "ms", 30.0f, 0.0f, 150.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Damping", "Reverb attenuation", "", 0.7f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Lowpass", "Lowpass", "Hz", 2000.0f, 0.0f, 15000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Highpass", "Highpass", "Hz", 50.0f, 0.0f, 500.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Dry Level", "Mix level of original signal", "", 0.6f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.NoFlags));
            // Defaults to 0, which keeps every reverb tail threshold in CalculateReleaseLength
            // unmet unless the level is raised.
            m_parameters.Add(new NumberParameter("Reverb Wet Level", "Mix level of reverberated signal", "", 0.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.AllFlags));

            // Other parameters
            m_parameters.Add(new NumberParameter("Gain", "", "dB", 0.0f, -96f, 12f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.AllFlags));

            // Events
            m_events.Add(new Event("Start step", false));
            m_events.Add(new Event("End step", false));
            m_events.Add(new Event("End of sound", false));

            IsAmpModulatedByEnvelope = true;
            IsAmpModulatedByLFO = true;
            IsAmpModulatedByPressure = true;
            IsPanModulatedByX = true;
            SketchPadMinY = 0.0f;
            // With both bounds at 0, a Pitch modulation gives a detune of 0 until the sketch pad
            // range is changed, because the mapping is Min + (Max - Min) * value.
            SketchPadMaxY = 0.0f;
            SetSketchPadYRange();
            SpectrumIndex = 0.0f;
            SpectrumIncrement = 1.0f;
            PositionX = 0.0f;
            PositionY = 0.0f;
            Pressure = 0.0f;
            Ink = new Ink();
            Strokes = new List<Stroke>();
            StrokeColor = System.Drawing.Color.Beige;
            SketchPadSize = System.Drawing.Size.Empty;
            // One slot per selectable background picture. Read and GetSelectedPicturePath index
            // into it.
            UserBackGroundImageData = new SketchPadUserBackgroundImageData[SketchPadBackgroundSelector.MaxPictures];
            IsModified = false;
        }

        /// <summary>
        /// Resolves each randomizable parameter for this run, spawns the crowd, resets modulations,
        /// builds the DSP objects and zeroes the counters. Tick depends on all of them, so this
        /// must run before the first Tick. It always returns true.
        /// </summary>
        public override bool Initialize(bool bFromSketchPad)
        {
            m_bFromSketchPad = bFromSketchPad;

            if (m_bFromSketchPad)
            {
                // In sketch-pad mode, each start gets a new seed from a GUID hash; otherwise the
                // stored seed is reused and the run repeats the same random sequence.
                m_rndSeed = System.Guid.NewGuid().GetHashCode();
            }
            m_random = new System.Random(m_rndSeed);

            // Retrieve parameter automation curves
            m_curveScuff = GetParameterAutomationInfo("Scuff");
            m_curveSpeed = GetParameterAutomationInfo("Speed");
            m_curveCrowdSize = GetParameterAutomationInfo("Size");
            m_curveCrowdRadius = GetParameterAutomationInfo("Radius");
            m_curveCrowdTimingVariation = GetParameterAutomationInfo("Timing Variation");
            m_curveCrowdShoeVariation = GetParameterAutomationInfo("Shoe Variation");
            m_curveDetune = GetParameterAutomationInfo("Detune");
            m_curveReverb = GetParameterAutomationInfo("Reverb Wet Level");
            m_curveGain = GetParameterAutomationInfo("Gain");

            // General
            m_moveType = FootstepsVoice.StringToMovement(((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Movement"))).GetRandomValue());
            m_scuff = GetValueFromNumberParameter("Scuff", true);
            m_speed = GetValueFromNumberParameter("Speed", true);


            // Crowd
            m_shoeType = FootstepsVoice.StringToShoes((((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Shoe Type")))).GetRandomValue());
            m_shoeSize = GetValueFromNumberParameter("Shoe Size", true);
            m_bodyWeight = GetValueFromNumberParameter("Body Weight", true);
            // The float parameter is truncated to uint; for example, 3.0 gives 3 persons.
            m_crowdSize = (uint)GetValueFromNumberParameter("Size", true);
            m_crowdRadius = GetValueFromNumberParameter("Radius", true);
            m_crowdTimingVariation = GetValueFromNumberParameter("Timing Variation", true);
            m_crowdShoeVariation = GetValueFromNumberParameter("Shoe Variation", true);
            m_reverbWetLevel = GetValueFromNumberParameter("Reverb Wet Level", true);
            // The list is created before spawning because SpawnPerson treats an empty list as
            // meaning the first person, who stays centred.
            m_persons = new List<Person>();
            // Take care of negative offsets on first tick
            float startingOffset = 0;
            // The base spacing between person start offsets; for example, a crowd of 4 gives 0.25.
            float minCrowdOffsetInterval = 1.0f / m_crowdSize;
            for (uint i = 0; i < m_crowdSize; ++i)
            {
                m_persons.Add(SpawnPerson(m_crowdTimingVariation, m_crowdShoeVariation, minCrowdOffsetInterval, ref startingOffset));
            }

            m_surface = FootstepsVoice.StringToSurfaces(((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Surface"))).GetRandomValue());

            m_posXDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pos X"))).GetRandomValueIndex();
            m_posYDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pos Y"))).GetRandomValueIndex();
            m_pressureDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pressure"))).GetRandomValueIndex();
            // -1 means "no modulation". AddFootstep and Tick test for it and fall back to
            // parameter, meta or automation values until the first Tick writes the routed slots.
            m_modulations = m_modulations.Select(i => -1.0f).ToArray();

            // Copies the left EQ so both channels start with the same curve.
            m_EQ5BandsRight = new EQ5Bands(m_EQ5BandsLeft);

            // Builds the reverb from randomized parameter values and refreshes the trim points;
            // Init then prepares it for the current sample rate.
            CreateReverb(true);
            m_reverb.Init(Globals.Settings.SampleRate);

            m_panner = new StereoConstantPowerPanner();

            m_gain = GetValueFromNumberParameter("Gain", true);
            // Stored as linear gain; for example, 0 dB gives 1.0.
            m_gain = AudioUtils.DBToLinear(m_gain);

            // Reset to null so that a patch without curves has no stale point indices; otherwise,
            // one index per curve starts at 0.
            m_points = null;
            if (ParameterCurves != null)
            {
                m_points = new int[ParameterCurves.Count];
            }

            m_generatedFootsteps = 0;
            m_index = 0;
            m_footsteps.Clear();
            // For example, a 2-second duration at 44100 Hz gives 88200 samples.
            m_durationInSamples = (uint)(GetDuration() * Globals.Settings.SampleRate);
            m_releaseInSamples = 0;
            m_releaseIndex = 0;
            m_bInRelease = false;

            // Meta parameters and automation curves are set up last, after all base values are
            // resolved.
            MetaParameter_Init();
            AutomationCurve_Init();
            return true;
        }

        /// <summary>
        /// Replaces the reverb with a new one configured from the parameters, taking randomized or
        /// base values as bRandomized says. It recomputes the trim points that
        /// CalculateReleaseLength relies on. For example, a 30 ms early reflection becomes 0.03.
        /// </summary>
        private void CreateReverb(bool bRandomized)
        {
            m_reverb = new Reverb2();
            m_reverb.Damping = GetValueFromNumberParameter("Reverb Damping", bRandomized);
            m_reverb.Dry = GetValueFromNumberParameter("Reverb Dry Level", bRandomized);
            m_reverb.Wet = GetValueFromNumberParameter("Reverb Wet Level", bRandomized);
            m_reverb.RoomSize = GetValueFromNumberParameter("Reverb Room Size", bRandomized);
            m_reverb.LowpassFrequency = GetValueFromNumberParameter("Reverb Lowpass", bRandomized);
            m_reverb.HighpassFrequency = GetValueFromNumberParameter("Reverb Highpass", bRandomized);
            m_reverb.EarlyReflection = GetValueFromNumberParameter("Reverb Early Ref.", bRandomized) / 1000.0f;
            m_reverb.Density = GetValueFromNumberParameter("Reverb Density", bRandomized);
            m_reverbTrimPoint = m_reverb.GetTrimPoints(Globals.Settings.SampleRate, 3.0f);
        }

        /// <summary>
        /// Draws a fresh random shoe, size, weight, speed and movement for one person. The first
        /// person keeps these values at the centre with no start offset. Later persons get a random
        /// radius and angle, a start offset after the previous person's, and possibly a shoe and
        /// movement moved away from the base by the variation.
        /// </summary>
        private Person SpawnPerson(float timingLevelVariation, float shoeVariation, float minCrowdOffsetInterval, ref float startingOffset)
        {
            FootstepsVoice.Shoes shoeType = FootstepsVoice.StringToShoes(((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Shoe Type"))).GetRandomValue());
            float shoeSize = GetValueFromNumberParameter("Shoe Size", true);
            float bodyWeight = GetValueFromNumberParameter("Body Weight", true);
            float speed = GetValueFromNumberParameter("Speed", true);
            FootstepsVoice.Movement moveType = FootstepsVoice.StringToMovement(((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Movement"))).GetRandomValue());

            float radius = 0.0f;
            float distanceAngle = 0.0f;
            float startOffset = 0;
            float normalizedRadius = m_crowdRadius / m_maxRadius; // Refactored for audio modulation
            // Converts the percentages to 0..1 fractions; only the local copies change.
            timingLevelVariation /= 100.0f;
            shoeVariation /= 100.0f;
            // Do not move the first person
            if (m_persons.Count > 0)
            {
                // A uniform 0..1 draw for the radius and a uniform angle over a full circle.
                radius = (float)m_random.NextDouble(); // Full random distribution
                distanceAngle = (float)(m_random.NextDouble() * (2.0 * Math.PI));
                
                // Each offset adds at least 0.001 of the interval, so offsets strictly increase.
                // For example, with an interval of 0.25, 0% variation and a draw of 0.5, the step
                // is 0.25 * 0.05 = 0.0125. A draw of 0.2 gives max(-0.25, 0.001), a step of
                // 0.00025. At 100% variation and a draw of 0.5, the step is 0.25 * 1.05 = 0.2625.
                startingOffset = startingOffset + minCrowdOffsetInterval * Math.Max(timingLevelVariation + (float)m_random.NextDouble() - 0.45f, 0.001f);
                startOffset = startingOffset;

                // Raising the product to a power favours small offsets, and because the product
                // stays below 1 the index stays at or below 5. For example, at 100% variation and
                // a draw of 0.9, 0.9^2.1 is about 0.80; 0.80 * 6 = 4.8 truncates to 4, the fifth
                // entry. At 0% variation the offset is always 0, the base shoe.
                uint shoeTypeVariationOffset = (uint)((float)Math.Pow(shoeVariation * (float)m_random.NextDouble(), 2.1) * m_numShoeTypes);
                shoeType = m_dicRandomShoeTypes[shoeType][shoeTypeVariationOffset];
                // Same scheme for movement with exponent 1.8 and five entries. For example, at
                // 100% variation and a draw of 0.5, 0.5^1.8 is about 0.287, and 0.287 * 5 = 1.4
                // gives index 1.
                uint moveTypeVariationOffset = (uint)((float)Math.Pow(shoeVariation * (float)m_random.NextDouble(), 1.8) * m_numMovementTypes);
                moveType = m_dicRandomMovementTypes[moveType][moveTypeVariationOffset];
            }

            // The first person gets zero radius, angle and start offset; all persons get the
            // normalized crowd radius and the 0..1 variations.
            return new Person(
                bodyWeight,
                shoeSize,
                shoeType,
                0,
                radius,
                normalizedRadius,
                distanceAngle,
                speed,
                moveType,
                startOffset,
                timingLevelVariation,
                m_crowdSize,
                shoeVariation);
        }

        /// <summary>
        /// Output is always stereo: left and right from Tick.
        /// </summary>
        public override int GetChannelsNumber()
        {
            return 2;
        }

        /// <summary>
        /// With parameter curves, the duration comes from the longest curve's point count divided
        /// by the sample rate. Without curves and outside sketch-pad mode, it is 0.02 s, 882
        /// samples at 44100 Hz, enough for the single preview step. In sketch-pad mode without
        /// curves it is 0, and Tick does not check the duration in that mode.
        /// </summary>
        public override float GetDuration()
        {
            float duration = 0.0f;
            if (ParameterCurves != null && ParameterCurves.Count != 0)
            {
                uint maxPointCount = 0;
                foreach (var parameterCurve in ParameterCurves)
                {
                    if (parameterCurve.GetLength() > maxPointCount)
                    {
                        maxPointCount = parameterCurve.GetLength();
                    }
                }
                duration = (float)maxPointCount / Globals.Settings.SampleRate;
            }
            else if (!m_bFromSketchPad)
            {
                duration = 0.02f;
            }
            return duration;
        }

        /// <summary>
        /// Sums a base release and a reverb tail. The base is 44100 samples when loaded from the
        /// GUI and not rendering. Otherwise it is the longest remaining DSPLifeTime among active
        /// footsteps, or 0 when none are active. The tail follows the wet level: for example, 0.05
        /// selects Item2, 0.5 selects Item3, and 0.001 or below adds nothing.
        /// </summary>
        private uint CalculateReleaseLength()
        {
            uint releaseLength = 44100;
            if (m_loadingSource != LoadingSource.GUI || Globals.MainForm.IsRendering())
            {
                // Forced stop case: take into account DSP lifetime
                releaseLength = 0;
                foreach (var footstep in m_footsteps)
                {
                    if (releaseLength < footstep.DSPLifeTime)
                    {
                        releaseLength = footstep.DSPLifeTime;
                    }
                }
            }

            // Evaluate reverb tail length
            uint reverbTailLength = 0;
            // Uses the wet level currently set on the reverb, which Tick updates every sample, so
            // modulation at the moment release begins decides the tail.
            float currentReverbWetLevel = m_reverb.Wet;
            if (currentReverbWetLevel > 0.1f)
            {
                reverbTailLength = (uint)m_reverbTrimPoint.Item3;
            }
            else if(currentReverbWetLevel > 0.01f)
            {
                reverbTailLength = (uint)m_reverbTrimPoint.Item2;
            }
            else if(currentReverbWetLevel > 0.001f)
            {
                reverbTailLength = (uint)m_reverbTrimPoint.Item1;
            }
            return (releaseLength + reverbTailLength);
        }

        /// <summary>
        /// Enters release now, with the index reset, so Tick stops spawning footsteps from the next
        /// sample. Tick compares m_releaseIndex with this length to end playback only outside
        /// sketch-pad mode.
        /// </summary>
        public override uint GetReleaseLength()
        {
            m_releaseInSamples = CalculateReleaseLength();
            m_releaseIndex = 0;
            m_bInRelease = true;
            return m_releaseInSamples;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        public override bool IsProcessing()
        {
            // Follows IsPlaying, which Tick sets on its first sample and clears when the release
            // has run out.
            return IsPlaying;
        }

        /// <summary>
        /// Builds and starts one footstep voice for a person. It picks the surface from the
        /// background pixel, then resolves detune, pan, level, crowd radius and scuff. Meta
        /// parameters override automation, and a routed sketch pad modulation overrides both. It
        /// raises Start step, and raises NewFootstepEvent for the first person.
        /// </summary>
        private void AddFootstep(Person person, float positionX, float positionY, float pressure)
        {
            // Material
            if (StretchedUserBackgroundImage != null && m_surfaceColors != null)
            {
                // Maps 0..1 stylus coordinates to pixels; for example, x = 0.5 on an
                // 801-pixel-wide image gives column 400.
                int imageX = (int)(positionX * (StretchedUserBackgroundImage.Width - 1));
                int imageY = (int)(positionY * (StretchedUserBackgroundImage.Height - 1));
                // Finds the index of the closest surface colour; -1 leaves the previous surface.
                // The chosen surface stays in the field for later steps.
                short closestColor = GraphicUtils.GetNearestColor(((Bitmap)StretchedUserBackgroundImage).GetPixel(imageX, imageY), m_surfaceColors);
                if (closestColor != -1)
                {
                    m_surface = (FootstepsVoice.Surfaces)closestColor;
                }
            }

            // Re-read with randomization on each step, so the level spread can differ from step to
            // step.
            float timingVariation = GetValueFromNumberParameter("Timing Variation", true);
            FootstepsVoice.Shoes shoeType = person.ShoeType;
            float shoeSize = person.ShoeSize;
            float volume = 0.0f;
            float detune = 0.0f;

            // Retrieve other params
            float detuneValue = GetValueFromNumberParameter("Detune", true);
            // A meta value wins; otherwise the automated value is used. A Pitch modulation then
            // replaces either.
            if (!MetaParameter_GetParameterValue("Detune", out detune))
            {
                detune = GetAutomationValue(detuneValue, ref m_curveDetune);
            }
            if (m_modulations[(int)ModDest.Pitch] != -1)
            {
                // The modulation is inverted and mapped into the sketch pad Y range. For example,
                // with a range of -100 to 100 and a value of 0.25, the result is -100 + 200 * 0.75
                // = 50, which becomes 1200 after the scaling below.
                detune = SketchPadMinY + (SketchPadMaxY - SketchPadMinY) * (1.0f - m_modulations[(int)ModDest.Pitch]);
            }
            // The same scale applies whichever source supplied the detune.
            detune *= 24;

            float posX = 0;
            // Unrouted pan sits at the centre, 0.5; a Pan modulation gives the 0..1 position
            // directly.
            if (m_modulations[(int)ModDest.Pan] == -1)
            {
                posX = 0.5f;
            }
            else
            {
                posX = m_modulations[(int)ModDest.Pan];
            }
            // Random level drop of up to 60% scaled by timing variation, giving a range of 0.4 to
            // 1. For example, 100% variation and a draw of 0.5 give 1 - 0.6 * 0.5 = 0.7; 0%
            // variation always gives 1.
            volume = 1.0f - 0.6f * ((float)m_random.NextDouble() * timingVariation / 100.0f);
            if (m_modulations[(int)ModDest.Level] != -1)
            {
                volume *= m_modulations[(int)ModDest.Level];
            }

            // Crowd radius
            float crowdRadius = 0.0f;
            // A meta or automated radius in metres is normalized, for example 25 / 100 = 0.25. A
            // CrowdRadius modulation is already 0..1 and replaces it.
            if (!MetaParameter_GetParameterValue("Radius", out crowdRadius))
            {
                crowdRadius = GetAutomationValue(m_crowdRadius, ref m_curveCrowdRadius);
            }
            crowdRadius /= m_maxRadius;
            if (m_modulations[(int)ModDest.CrowdRadius] != -1)
            {
                crowdRadius = m_modulations[(int)ModDest.CrowdRadius];
            }
            // Every person gets the new radius before this person's position offset is read.
            UpdateCrowd(crowdRadius);

            // Person position in the crowd
            posX += person.PositionOffset.X;
            posX = MathUtils.Clamp(posX, 0.0f, 1.0f);
            volume += person.PositionOffset.Y;
            volume = MathUtils.Clamp(volume, 0.0f, 1.0f);

            // Retrieve other params
            float scuff = 0.0f;
            float scuffValue = GetValueFromNumberParameter("Scuff", true);
            // Same priority as detune: meta value, then automation, then a Scuff modulation
            // overrides.
            if (!MetaParameter_GetParameterValue("Scuff", out scuff))
            {
                scuff = GetAutomationValue(scuffValue, ref m_curveScuff);
            }
            if (m_modulations[(int)ModDest.Scuff] != -1)
            {
                scuff = m_modulations[(int)ModDest.Scuff];
            }

            Footstep.InitData footstepData = new Footstep.InitData();
            footstepData.ShoeSize = shoeSize;
            footstepData.ShoesType = shoeType;
            footstepData.Movement = person.Movement;
            footstepData.Scuff = scuff;
            footstepData.Speed = person.Speed;
            footstepData.Detune = detune;
            footstepData.BodyWeight = person.BodyWeight;
            footstepData.Material = m_surface;

            volume *= person.AmplitudeScale;

            // Handling processing speed/quality mode
            if (m_footsteps.Count > FootstepsVoice.GetHighQualityProcessingThreshold(m_surface))
            {
                footstepData.ProcessingMode = FootstepsVoice.ProcessingMode.Speed;
            }
            else
            {
                footstepData.ProcessingMode = FootstepsVoice.ProcessingMode.Quality;
            }
            
            // Post-increment: the first footstep after Initialize gets ID 0.
            uint id = m_generatedFootsteps++;
            // The voice draws from the shared generator, so its construction advances the sequence
            // for everything that follows.
            var footstep = new Footstep(ref footstepData, posX, volume, ref m_random);
            footstep.Ticks = 0;
            footstep.ID = id;
            m_footsteps.Add(footstep);

            // Start step is raised synchronously; End step is raised on a background task in Tick.
            if (Event_IsActivated("Start step"))
            {
                RaiseEvent("Start step", id);
            }

            // Spawn new footstep event
            if (person == m_persons[0] && NewFootstepEvent != null)
            {
                NewFootstep nf = new NewFootstep();
                nf.ShoeType = shoeType;
                // Normalized to 0..1; for example, a 25 cm shoe gives (25 - 10) / 90, about 0.167.
                nf.ShoeSize = (shoeSize - m_minShoeSize) / (m_maxShoeSize - m_minShoeSize);
                nf.PosX = positionX;
                nf.PosY = positionY;
                nf.Lifetime = 44100;
                nf.Level = volume;
                nf.Surface = m_surface;
                NewFootstepEvent(this, new NewFootstepEventArgs(nf));
            }
        }

        /// <summary>
        /// Applies one shared normalized radius to every person.
        /// </summary>
        private void UpdateCrowd(float radius)
        {
            foreach (var person in m_persons)
            {
                person.CrowdRadius = radius;
            }
        }

        /// <summary>
        /// Produces one stereo sample. It handles the end of duration and release, resolves gain,
        /// reads position and pressure and routes them, updates speed, spawns steps, sums and
        /// retires voices, and applies reverb, EQ, gain and clamp. m_index advances at the end.
        /// </summary>
        public override void Tick(out float left, out float right)
        {
            // Stop patch if release phase is done
            if (!m_bFromSketchPad)
            {
                if (m_index >= m_durationInSamples)
                {
                    if (!m_bInRelease)
                    {
                        m_releaseInSamples = CalculateReleaseLength();
                        m_releaseIndex = 0;
                        m_bInRelease = true;
                    }
                    else
                    {
                        // Once the release is used up, the tick raises End of sound, clears
                        // IsPlaying and returns silence without running the voices.
                        if (IsPlaying && m_releaseIndex >= m_releaseInSamples)
                        {
                            if (Event_IsActivated("End of sound"))
                            {
                                RaiseEvent("End of sound", null);
                            }
                            IsPlaying = false;
                            left = right = 0.0f;
                            ++m_releaseIndex;
                            return;
                        }
                        else
                        {
                            // Processing continues below, so active voices and the reverb tail
                            // keep sounding during release while spawning stays halted.
                            left = right = 0.0f;
                            ++m_releaseIndex;
                        }
                    }
                }
            }

            if (!IsPlaying)
            {
                IsPlaying = true;
            }

            // Advances meta parameters and automation once per sample before any of their values
            // are read.
            MetaParameter_Process();
            AutomationCurve_Process();

            // Gain (common to envelope and sketch pad)
            if (!MetaParameter_GetParameterValue("Gain", out m_currentGain))
            {
                m_currentGain = GetAutomationValue(m_gain, ref m_curveGain);
                if (m_curveGain.CurveIndex == -1) // If not gain automation curve, reset gain
                {
                    m_currentGain = m_gain;
                }
                else
                {
                    m_currentGain = AudioUtils.DBToLinear(m_currentGain);
                }
            }
            else
            {
                m_currentGain = AudioUtils.DBToLinear(m_currentGain);
            }

            // Parameter curves
            int paramCurveIndex = -1;
            float posX = 0.0f; // Random bouncing
            float posY = 0.0f; // No up/down bouncing
            float pressure = 1.0f;
            // Position and pressure come from one of three sources: the live stylus, a fixed
            // centred preview at full pressure, or interpolation along the parameter curves.
            if (m_bFromSketchPad)
            {
                // Use sketchpad parameter
                paramCurveIndex = -1;
                posX = PositionX;
                posY = PositionY;
                pressure = Pressure;
            }
            else if (ParameterCurves == null || ParameterCurves.Count == 0)
            {
                // Force update for parameter curves preview
                paramCurveIndex = -1;
                posX = 0.5f;
                posY = 0.5f;
                pressure = 1.0f;
            }
            else
            {
                // Real export tic
                left = 0.0f;
                right = 0.0f;
                paramCurveIndex = 0;
                foreach (var parameterCurve in ParameterCurves)
                {
                    // pt is the next point to reach; while it is 0, the values of the first point
                    // are held.
                    int pt = m_points[paramCurveIndex];
                    if (pt == 0)
                    {
                        // On left side of the first point
                        posX = parameterCurve.ParameterCurvePoints[pt].PosX;
                        posY = parameterCurve.ParameterCurvePoints[pt].PosY;
                        pressure = parameterCurve.ParameterCurvePoints[pt].Pressure;
                    }
                    else
                    {
                        // On right side of current point
                        float interpValue = MathUtils.Clamp(1.0f - (((float)parameterCurve.ParameterCurvePoints[pt].Time - m_index) / ((float)parameterCurve.ParameterCurvePoints[pt].Time - (float)parameterCurve.ParameterCurvePoints[pt - 1].Time)), 0.0f, 1.0f);

                        float startValue = parameterCurve.ParameterCurvePoints[(pt - 1)].PosX;
                        float endValue = parameterCurve.ParameterCurvePoints[pt].PosX;
                        posX = startValue + interpValue * (endValue - startValue);

                        startValue = parameterCurve.ParameterCurvePoints[(pt - 1)].PosY;
                        endValue = parameterCurve.ParameterCurvePoints[pt].PosY;
                        posY = startValue + interpValue * (endValue - startValue);

                        startValue = parameterCurve.ParameterCurvePoints[(pt - 1)].Pressure;
                        endValue = parameterCurve.ParameterCurvePoints[pt].Pressure;
                        pressure = startValue + interpValue * (endValue - startValue);
                    }

                    // Goto right point
                    if (pt != parameterCurve.ParameterCurvePoints.Count - 1 && parameterCurve.ParameterCurvePoints[pt].Time <= m_index)
                    {
                        ++m_points[paramCurveIndex];
                    }

                    // Every curve overwrites posX, posY and pressure, so with several curves the
                    // last one's values are routed.
                    ++paramCurveIndex;
                }
            }

            // Later writes win when destinations coincide: pressure over Y over X. ModDest.None is
            // slot 0, which no reader checks, so a "none" route has no effect. Routed slots stay
            // set and never return to -1 during the run.
            m_modulations[(int)m_posXDest] = posX;
            m_modulations[(int)m_posYDest] = posY;
            m_modulations[(int)m_pressureDest] = pressure;

            // Update persons speed
            float userSpeed = 0.0f;
            float speed = GetValueFromNumberParameter("Speed", true); ;
            // A meta speed wins, then automation. A Speed modulation is cubed and mapped into the
            // speed range: for example, 0.5 gives 0.125, so 0.1 + 0.125 * 9.9 is about 1.34 m/s; 1
            // gives 10.
            if (!MetaParameter_GetParameterValue("Speed", out userSpeed))
            {
                userSpeed = GetAutomationValue(speed, ref m_curveSpeed);
            }
            if (m_modulations[(int)ModDest.Speed] != -1)
            {
                userSpeed = m_modulations[(int)ModDest.Speed];
                userSpeed *= userSpeed * userSpeed; // X^3
                userSpeed = m_minSpeed + userSpeed * (m_maxSpeed - m_minSpeed);
            }

            // Footsteps spawning
            if (!m_bInRelease)
            {
                // The curve preview moves only the first person and forces one footstep whatever
                // Move returns, then empties the list, so later ticks spawn nothing.
                if (m_index == 0 && !m_bFromSketchPad && (ParameterCurves == null || ParameterCurves.Count == 0))
                {
                    // Parameter curves preview only moves first person
                    m_persons[0].Speed = userSpeed;
                    m_persons[0].Move(ref m_random);
                    AddFootstep(m_persons[0], posX, posY, pressure);
                    m_persons.Clear();
                }
                else
                {
                    foreach (var person in m_persons)
                    {
                        person.Speed = userSpeed;
                        // A step is spawned only on ticks where Move reports one.
                        if (person.Move(ref m_random))
                        {
                            AddFootstep(person, posX, posY, pressure);
                        }
                    }
                }
            }
            
            // Footstep synthesis
            float stepsLeft = 0.0f;
            float stepsRight = 0.0f;
            // Iterates backwards so that RemoveAt does not skip the next voice.
            for (int i = m_footsteps.Count - 1; i >= 0; --i)
            {
                Footstep footstep = m_footsteps[i];
                footstep.Ticks++;
                float l = 0.0f, r = 0.0f;
                footstep.Tick(ref l, ref r);
                stepsLeft += l;
                stepsRight += r;

                // The lifetime counts down to 0; a voice is dropped on the tick it reaches 0,
                // including a voice created with 0 after its first tick.
                if (footstep.DSPLifeTime > 0)
                {
                    footstep.DSPLifeTime--;
                }
                
                if (footstep.DSPLifeTime == 0)
                {
                    m_footsteps.RemoveAt(i);
                    if (Event_IsActivated("End step"))
                    {
                        // Raised on a background task, so handlers may run after later ticks. The
                        // footstep variable is declared inside the loop, so each task gets its own
                        // ID.
                        Task.Factory.StartNew(() => RaiseEvent("End step", footstep.ID));
                    }
                }
            }

            // Wet level
            float wetLevel = 0;
            // A meta wet level wins, then automation of the base level; a Reverb modulation then
            // sets the wet level directly.
            float modWetLevel = m_reverbWetLevel;
            if (!MetaParameter_GetParameterValue("Reverb Wet Level", out wetLevel))
            {
                wetLevel = GetAutomationValue(modWetLevel, ref m_curveReverb);
            }

            // Apply sketch pad modulations
            if (m_modulations[(int)ModDest.Reverb] != -1)
            {
                m_reverb.Wet = m_modulations[(int)ModDest.Reverb];
            }
            else
            {
                m_reverb.Wet = wetLevel;
            }

            // The reverb processes the summed stereo voices in place before the EQ.
            m_reverb.Tick(stepsLeft, stepsRight, out stepsLeft, out stepsRight); // Apply reverb

            left = m_EQ5BandsLeft.Tick(stepsLeft);
            right = m_EQ5BandsRight.Tick(stepsRight);

            // Gain modulation
            left = left * m_currentGain;
            right = right * m_currentGain;

            // Clamp
            left = MathUtils.Clamp(left, -1, 1);
            right = MathUtils.Clamp(right, -1, 1);

            // Incremented last, so curve interpolation and the preview check in this tick see the
            // sample's own index.
            ++m_index;
        }

        public override void Terminate()
        {
        }

        /// <summary>
        /// Only the model data size is filled, by serializing the patch with a new BinaryContext
        /// and taking the byte count.
        /// </summary>
        public override PatchCost CalculateCost()
        {
            PatchCost cost = new PatchCost();

            BinaryContext context = new BinaryContext();
            cost.ModelDataSize = (uint)GetBinaryObject(ref context).Length;

            return cost;
        }

        /// <summary>
        /// Reports zero processed samples; this patch produces audio only through Tick.
        /// </summary>
        public override void Process(float[] data, int channel, out int processedLength)
        {
            processedLength = 0;

            uint length = (uint)(data.Length / channel);
            for (uint i = 0; i < length; ++i)
            {
            }
        }

        /// <summary>
        /// Layout: header, common objects, a table of three uint32 offsets, the patch parameter
        /// block, the sketch pad block, then assets. The offsets are relative to the table. The
        /// first is 12, the table's own size; the second adds the patch length; the third adds the
        /// sketch pad length. For example, lengths of 200 and 50 give 12, 212 and 262. The reverb
        /// and the left EQ are written directly, so Initialize or Read must have created the reverb
        /// first.
        /// </summary>
        public override byte[] GetBinaryObject(ref BinaryContext context)
        {
            uint alignment = context.Alignment;

            MemoryStream stream = new MemoryStream();

            EndianBitConverter bitConverter = null;

            if (context.Endianness == Endianness.BigEndian)
            {
                bitConverter = new BigEndianBitConverter();
            }
            else
            {
                bitConverter = new LittleEndianBitConverter();
            }

            EndianBinaryWriter writer = new EndianBinaryWriter(bitConverter, stream);

            WriteBinaryPatchHeader(ref writer, ref context);
            WriteBinaryCommonObjects(ref writer, ref context);

            long offset = writer.BaseStream.Position;

            uint offsetCount = 0;

            // Placeholders for the SketchPad curves, the EQ curve and the total structure length
            writer.Write(offsetCount);
            writer.Write(offsetCount);
            writer.Write(offsetCount);

            // Patch binary data beginning
            long patchOffset = writer.BaseStream.Position;

            // Parameters
            EnumParameter moveTypeParameter = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Movement"));
            // Enum parameters are written as the uint32 of their stored Value.
            writer.Write(Convert.ToUInt32(moveTypeParameter.Value));

            WriteBinaryParam("Scuff", ref m_rrdScuff, ref writer, ref context);
            WriteBinaryParam("Speed", ref m_rrdSpeed, ref writer, ref context);

            EnumParameter shoeTypeParameter = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Shoe Type"));
            writer.Write(Convert.ToUInt32(shoeTypeParameter.Value));

            WriteBinaryParam("Shoe Size", ref m_rrdShoeSize, ref writer, ref context);
            WriteBinaryParam("Body Weight", ref m_rrdBodyWeight, ref writer, ref context);

            WriteBinaryParam("Size", ref m_rrdCrowdSize, ref writer, ref context);
            WriteBinaryParam("Radius", ref m_rrdCrowdRadius, ref writer, ref context);
            WriteBinaryParam("Timing Variation", ref m_rrdCrowdTimingVariation, ref writer, ref context);
            WriteBinaryParam("Shoe Variation", ref m_rrdCrowdShoeVariation, ref writer, ref context);

            EnumParameter surfaceTypeParameter = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Surface"));
            writer.Write(Convert.ToUInt32(surfaceTypeParameter.Value));
            // Each colour is written as 0x00RRGGBB. 0xFFFFFFFF marks an empty colour, and because
            // alpha is stripped it cannot match a real one. A null array writes ten markers, one
            // per surface.
            if (m_surfaceColors != null)
            {
                foreach (Color color in m_surfaceColors)
                {
                    if (color.IsEmpty)
                    {
                        writer.Write(0xFFFFFFFF);
                    }
                    else
                    {
                        writer.Write((uint)(color.ToArgb() & 0xFFFFFF)); // 0xAARRGGBB -> 0x00RRGGBB
                    }
                }
            }
            else
            {
                for (int i = 0; i < 10; ++i)
                {
                    writer.Write(0xFFFFFFFF);
                }
            }

            m_EQ5BandsLeft.WriteBinary(ref writer, ref context);

            WriteBinaryParam("Detune", ref m_rrdDetune, ref writer, ref context);

            m_reverb.WriteBinary(ref writer, ref context);
            WriteBinaryParam("Gain", ref m_rrdGain, ref writer, ref context);

            // The modulation destinations currently in effect are written as uint32 values,
            // following ModDest's order.
            writer.Write((uint)m_posXDest);
            writer.Write((uint)m_posYDest);
            writer.Write((uint)m_pressureDest);

            // Size of the patch data structure
            uint patchLength = (uint)(writer.BaseStream.Position - patchOffset);

            // SketchPad data
            uint sketchPadLength = SketchPadUtils.WriteBinary(this, SketchPadMinY, SketchPadMaxY, "", ColorComponent.None, ref writer, ref context);
            
            // Set the offsets at the beginning of the block
            long endOffset = writer.BaseStream.Position;

            // Seeks back to fill the offset table, then returns to the end so assets are appended
            // after the sketch pad block.
            writer.BaseStream.Seek(offset, SeekOrigin.Begin);

            offsetCount = 12;
            writer.Write(offsetCount);

            offsetCount += patchLength;
            writer.Write(offsetCount);

            offsetCount += sketchPadLength;
            writer.Write(offsetCount);

            writer.BaseStream.Seek(endOffset, SeekOrigin.Begin);
            
            WriteBinaryAssets(ref writer, ref context);
            
            // Closing the writer does not prevent MemoryStream.ToArray from returning the written
            // bytes.
            writer.Close();
            return stream.ToArray();
        }

        /// <summary>
        /// Writes the XML file: general patch data, then the surface colours as comma-joined ARGB
        /// integers with an empty entry for Color.Empty, then the sketch pad data. For example, red
        /// followed by an empty colour gives "-65536,". Returns false only when the writer cannot
        /// be created.
        /// </summary>
        public override bool Write(string path)
        {
            XmlTextWriter writer = null;
            if (!XmlUtils.CreatePatchXmlWriter(path, this.GetType().Name, new System.Version(1,0,0,0), out writer))
            {
                return false;
            }

            WriteGeneralPatchData(ref writer);

            writer.WriteStartElement("ModelSpecific");
            List<string> surfaceColors = new List<string>();
            if (m_surfaceColors != null)
            {
                foreach (Color color in m_surfaceColors)
                {
                    if (color.IsEmpty)
                    {
                        surfaceColors.Add("");
                    }
                    else
                    {
                        surfaceColors.Add(color.ToArgb().ToString());
                    }
                }
            }
            else
            {
                for (int i = 0; i < 10; ++i)
                {
                    surfaceColors.Add("");
                }
            }
            XmlUtils.WriteElement("SurfaceColors", string.Join(",", surfaceColors));
            writer.WriteEndElement();
            XmlUtils.WriteSketchPadData(ref writer, this, m_bVariationEnabled, SketchPadMinY, SketchPadMaxY, Ink, false);

            XmlUtils.WriteEndPatchXmlFile(ref writer);

            return true;
        }

        /// <summary>
        /// Loads the XML written by Write. It rebuilds the surface colour array from the first
        /// attribute of SurfaceColors, builds a reverb if none exists yet, reads the sketch pad
        /// data and copies the first background picture for pixel lookups. Any exception makes it
        /// return false, possibly after some fields have been set.
        /// </summary>
        public override bool Read(Stream stream, string path, LoadingSource source = LoadingSource.GUI)
        {
            try
            {
                m_loadingSource = source;
                XmlDocument document = new XmlDocument();
                document.Load(path);
                ReadGeneralPatchData(document, path);
                string colorsList = document.SelectSingleNode("//ModelSpecific").SelectSingleNode("//SurfaceColors").Attributes[0].Value;
                // An empty entry becomes Color.Empty. An empty list still splits into one entry,
                // giving a single empty colour.
                string[] colArray = colorsList.Split(',');
                m_surfaceColors = new Color[colArray.Length];
                for (uint i = 0; i < colArray.Length; ++i)
                {
                    if (colArray[i] == "")
                    {
                        m_surfaceColors[i] = Color.Empty;
                    }
                    else
                    {
                        m_surfaceColors[i] = Color.FromArgb(Convert.ToInt32(colArray[i]));
                    }
                }

                if (m_reverb == null)
                {
                    // Reverb values are randomized only when Globals.Patch is set.
                    CreateReverb(Globals.Patch != null); // Read reverb settings from file if full loading
                }

                ISketchPadData patchSketchPadData = this;
                XmlUtils.ReadSketchPadData(document, ref patchSketchPadData, ref m_bVariationEnabled, source, false);
                // Slot 0, not the selected index, supplies the image that AddFootstep samples.
                if (UserBackGroundImageData[0].Image != null)
                {
                    StretchedUserBackgroundImage = new Bitmap(UserBackGroundImageData[0].Image);
                }
            }
            catch(Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the selected background picture's original path when one is set, otherwise an
        /// empty list.
        /// </summary>
        public override List<string> GetExternalAssetsPaths()
        {
            List<string> assetsPath = new List<string>();
            string image1path = GetSelectedPicturePath();
            if (!string.IsNullOrWhiteSpace(image1path))
            {
                assetsPath.Add(image1path);
            }
            return assetsPath;
        }

        private string GetSelectedPicturePath()
        {
            string path = "";
            // The index is range-checked against the picture count before the slot is read; an
            // out-of-range or blank path gives an empty string.
            if (SelectedUserBackgroundIndex >= 0 && SelectedUserBackgroundIndex < SketchPadBackgroundSelector.MaxPictures && !string.IsNullOrWhiteSpace(UserBackGroundImageData[SelectedUserBackgroundIndex].OriginalPath))
            {
                path = UserBackGroundImageData[SelectedUserBackgroundIndex].OriginalPath;
            }
            return path;
        }

        /// <summary>
        /// After the base setup, builds random enum data for Movement and Shoe Type from their
        /// current value and allowed indices.
        /// </summary>
        protected override void InitializeRandomData()
        {
            base.InitializeRandomData();
            // Parameters dependent on enums
            EnumParameter moveTypedData = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Movement"));
            m_redMovementType = new RandomEnumData((short)moveTypedData.Value, moveTypedData.RandomNameIndices);
            EnumParameter shoeTypesData = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Shoe Type"));
            m_redShoeType = new RandomEnumData((short)shoeTypesData.Value, shoeTypesData.RandomNameIndices);
        }

        #region ISketchPadData Members

        public Ink Ink { get; set; }
        public List<Stroke> Strokes { get; set; }
        public List<ParameterCurve> ParameterCurves { get; set; }
        public bool IsAmpModulatedByEnvelope { get; set; }
        public bool IsAmpModulatedByPressure { get; set; }
        public bool IsAmpModulatedByLFO { get; set; }
        public bool IsPanModulatedByX { get; set; }
        public float SketchPadMinY { get; set; }
        public float SketchPadMaxY { get; set; }
        public float SketchPadYRangeMax { get; set; }
        public float SketchPadYRangeMin { get; set; }
        public uint SketchPadStrokeIndex { get; set; }
        public float SpectrumIndex { get; set; }
        public float SpectrumIncrement { get; set; }
        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public float Pressure { get; set; }
        public int ComboBoxIndex { get; set; }
        public SketchPadUserBackgroundImageData[] UserBackGroundImageData { get; set; }
        public int SelectedUserBackgroundIndex { get; set; }
        public Image StretchedUserBackgroundImage { get; set; }
        public Color StrokeColor { get; set; }
        public Size SketchPadSize { get; set; }
        public PointF SketchPadDPI { get; set; }
        public StrokeSources[] StrokeSources { get; set; }
        /// <summary>
        /// Stores the live stylus state that Tick reads in sketch-pad mode on the next sample.
        /// </summary>
        public void SetSketchPadParameterFromStylus(float posX, float posY, float pressure)
        {
            PositionX = posX;
            PositionY = posY;
            Pressure = pressure;
        }
        /// <summary>
        /// Initialize sizes m_points from this list, so curves set after Initialize are not matched
        /// by point indices.
        /// </summary>
        public void SetSketchPadParameterCurves(List<ParameterCurve> parameterCurves)
        {
            ParameterCurves = parameterCurves;
        }
        /// <summary>
        /// Fixes the sketch pad Y range at -100 to 100.
        /// </summary>
        public void SetSketchPadYRange()
        {
            SketchPadYRangeMax = 100.0f;
            SketchPadYRangeMin = -100.0f;
        }

        #endregion

    }
}
