/*
 * Shapes audio with three parallel band-pass filters whose frequencies come from per-vowel tables,
 * morphing between two chosen vowels. Initialize creates the filters and draws two vowel indices
 * and a morph amount. On each sample, Process can replace the morph amount from a control input.
 * It then interpolates each band's frequency between the two vowels, retunes that band and sums
 * the three band outputs with falling weights. Initialize must come before Process, because the
 * filters and vowel indices are valid only after it.
 */
using System.Drawing;


namespace GameSynth.Data.Patches.Modular
{
    #region modules
    [Module(ModuleType.AudioProcessor)]
    public class FormantFilter : Module
    {
        #region members
        /// <summary>
        /// There is one filter per frequency table. NUM_BP sets both the size of this array and the
        /// loop counts in Initialize, Process and Terminate.
        /// </summary>
        private DSP.Bandpass[] m_bandpass = new DSP.Bandpass[NUM_BP];

        private float m_morph = 0.0f;
        private const float kMinMorph = 0f;
        private const float kMaxMorph = 1f;

        /// <summary>
        /// These are indices into vowelTypes and the three frequency tables, and they stay -1 until
        /// Initialize picks them.
        /// </summary>
        private short m_vowel1 = -1;
        private short m_vowel2 = -1;
        /// <summary>
        /// This is the choice list for both vowel parameters. Its order defines which column of
        /// m_f1, m_f2 and m_f3 is used, and all four arrays hold 30 entries.
        /// </summary>
        public static string[] vowelTypes = new string[] {  "Male /iy/","Male /i/","Male /e/","Male /ae/", "Male /a/","Male /ow/","Male /u/",
                                                            "Male /oo/","Male /uh/",  "Male /er/",
                                                            "Female /iy/","Female /i/","Female /e/",
                                                            "Female /ae/","Female /a/","Female /ow/","Female /u/",
                                                            "Female /oo/","Female /uh/",  "Female /er/",
                                                            "Child /iy/","Child /i/","Child /e/",
                                                            "Child /ae/","Child /a/","Child /ow/",
                                                            "Child /u/", "Child /oo/", "Child /uh/",
                                                            "Child /er/"};
        
        const uint NUM_BP = 3;
        /// <summary>
        /// These are the frequencies for the first band, one per vowelTypes entry and in the same
        /// order. SetFrequency receives values interpolated from this table.
        /// </summary>
        private static float[] m_f1 = new float[]{
            270f,	400f,	530f,	660f,	730f,
            570f,	440f,	300f,	640f,	490f,
            300f,	430f,	600f,	860f,	850f,
            590f,	470f,	370f,	760f,	500f,
            370f,	530f,	700f,	1000f,	1030f,
            680f,	560f,	430f,	850f,	560f	
        };
        private static float[] m_f2 = new float[]{
            2300f,	2000f,	1850f,	1700f,	1100f,
            850f,	1000f,	850f,	1200f,	1350f,
            2800f,	2500f,	2350f,	2050f,	1200f,
            900f,	1150f,	950f,	1400f,	1650f,
            3200f,	2750f,	2600f,	2300f,	1350f,
            1050f,	1400f,	1150f,	1600f,	1650f	
        };
        private static float[] m_f3 = new float[]{
            3000f,	2550f,	2500f,	2400f,	2450f,
            2400f,	2250f,	2250f,	2400f,	1700f,
            3300f,	3100f,	3000f,	2850f,	2800f,
            2700f,	2700f,	2650f,	2800f,	1950f,
            3700f,	3600f,	3550f,	3300f,	3200f,
            3200f,	3300f,	3250f,	3350f,	2150f	
        };
        /// <summary>
        /// The bands are the rows of this jagged array and the vowels are the columns, so
        /// m_formants[n][v] is band n's frequency for vowel v.
        /// </summary>
        private float[][] m_formants = new float[][]{ m_f1, m_f2, m_f3 };
        #endregion

        #region constructors
        public FormantFilter()
            : base()
        {
            m_name = "Formant Filter";
            m_bIsDurationModifier = false;

            //size
            m_size = Module.DEFAULT_SIZE;
            // The module is widened by 40 beyond the default size.
            m_size.Width += 40;
            //inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0f)));
            // The morph control plug sits on the left edge, not on the top edge.
            m_inputDefs.Add("morphing", new ModulePlug("morphing", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.00f, 0.5f)));
            //parameters
            m_parameters.Add("Vowel 1", new EnumParameter("Vowel 1", "Formants for first vowel", "", 0, vowelTypes, Parameter.NoControl));
            m_parameters.Add("Vowel 2", new EnumParameter("Vowel 2", "Formants for second vowel", "", 1, vowelTypes, Parameter.NoControl));
            // The 0 to 1 range of Morphing is the interpolation weight that Process applies
            // between the two vowels.
            m_parameters.Add("Morphing", new NumberParameter("Morphing", "Morphing between the two sets of formants", "", 0.0f, kMinMorph, kMaxMorph, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));

            //outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));
            
            m_bitmap = Properties.Resources.GSMI_FormantFilter;
            CreateParameterNameList();
        }
        #endregion

        #region methods
        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        public override void Initialize()
        {
            // New filters are created on every Initialize, so no filter state carries over between
            // runs.
            for (uint i = 0; i < NUM_BP; ++i) m_bandpass[i] = new GameSynth.DSP.Bandpass();

            m_vowel1 = (m_parameters["Vowel 1"] as EnumParameter).GetRandomValueIndex();
            m_vowel2 = (m_parameters["Vowel 2"] as EnumParameter).GetRandomValueIndex();
            m_morph = (m_parameters["Morphing"] as NumberParameter).GetRandomValue();

            m_isProcessing = false;
        }

        /*  INPUT PLUGS:
         *      index = 0 -> input
         *      index = 1 -> morphing
         *  
         *  OUTPUT PLUGS:
         *      index = 0 -> output
         */
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            //take action only if parent is processing
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);
                            
            float x = 0.0f;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref x);
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_morph))
            {
                // When the morph control plug supplies a value, it is mapped into 0 to 1 and
                // overwrites m_morph.
                m_morph = MapInputValue(m_morph, kMinMorph, kMaxMorph);
            }
            
            float y = 0.0f;
            for (uint n = 0; n < NUM_BP; ++n)
            {
                // This is linear interpolation: with vowels 0 and 1 and a morph of 0.5, band 0
                // gets 270 + 0.5 * (400 - 270) = 335.
                float fq = m_formants[n][m_vowel1] + m_morph * (m_formants[n][m_vowel2] - m_formants[n][m_vowel1]) ;
                m_bandpass[n].SetFrequency(fq);
                // The band weights fall by 0.23 per band, giving 1.0, 0.77 and 0.54 for bands 0, 1
                // and 2.
                float a = 1.0f - n * 0.23f;
                y += a * m_bandpass[n].Tick(x);
            }

            //assign output sample
            patch.InstanceOutputs[calculationIndex, 0] = y;
        }

        public override void Terminate()
        {
            // After the filter slots are cleared, Process needs another Initialize before it can
            // run.
            for (uint i = 0; i < NUM_BP; ++i) m_bandpass[i] = null;
        }

        #endregion
    }
    #endregion
}
