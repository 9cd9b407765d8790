/*
 * Hail element of a weather patch: it declares its own parameters, builds a hail generator for a
 * material picked from those parameters, and yields one sample per Tick. InitializeParameters
 * looks up the same prefixed names that AddParameters registers. When the element is inactive,
 * InitializeParameters clears the generator; otherwise it configures the generator and initialises
 * it at the global sample rate. Tick copies the current patch values into the generator's fields
 * before pulling its output, so the generator is the state that links initialisation and playback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace GameSynth.Data
{
    using GameSynth.DSP;

    public class HailElement : WeatherElement
    {
        #region Variables
        /// <summary>
        /// Hail generator
        /// </summary>
        private HailGenerator m_hailGenerator;
        #endregion
        #region Constructor
        /// <summary>
        /// Renvoie le nom de l'élément
        /// </summary>
        public override string Name
        {
            // Also the first part of m_prefix, so changing it renames every parameter of this
            // element, as in "Hail1:Amplitude".
            get { return "Hail"; }
        }

        /// <summary>
        /// Renvoie l'image des paramètres de l'élément
        /// </summary>
        public override Bitmap Picture
        {
            get { return GameSynth.Properties.Resources.GSE_Weather_Parameters_Hail; }
        }
        /// <summary>
        /// Renvoie l'image du background de l'élément
        /// </summary>
        public override Bitmap Background
        {
            get { return GameSynth.Properties.Resources.GSE_Weather_Background_Hail; }
        }
        /// <summary>
        /// Sketch pad pictures
        /// </summary>
        public override System.Drawing.Bitmap[] SketchPadPictures
        {
            // Returns the static array itself rather than a copy, so every HailElement hands out
            // the same six bitmaps.
            get { return m_sketchPadPictures; }
        }


        public HailElement(uint index)
        {
            m_index = index;
            // The prefix is the name, the one-based index and a colon: index 0 gives "Hail1:" and
            // index 2 gives "Hail3:", which keeps the parameters of several hail elements apart.
            m_prefix = Name + ((int)(index + 1)).ToString() + ":";
            m_elementType = WeatherPatch.Element.Hail;
        }
        #endregion
        #region Initialization methods
        /// <summary>
        /// Ajoute les paramètres de l'élément
        /// </summary>
        /// <param name="patchParameters">Liste des paramètres de l'élément</param>
        public override void AddParameters(List<Parameter> patchParameters)
        {
            // A fresh list is made on each call, but patchParameters is only appended to, so
            // calling twice adds the whole set twice.
            m_parameters = new List<Parameter>();

            // Runs between the list reset and this element's own entries, which follow in a fixed
            // order ending with the Global flag.
            AddObjectParameters();
            m_parameters.Add(new NumberParameter(m_prefix + "Amplitude", "amplitude", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Shower amplitude", "shower amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Shower density", "shower density", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Hailstone amplitude", "the amplitude of hailstones", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // Arguments run as default, minimum, maximum: the rate defaults to its 150 Hz ceiling
            // with 0.1 Hz as the floor, and the ice pellet rate below uses the same range.
            m_parameters.Add(new NumberParameter(m_prefix + "Hailstone rate", "the rate of falling hailstones", "Hz", 150.0f, 0.1f, 150.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Ice pellet amplitude", "the amplitude of ice pellets", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Ice pellet rate", "the rate of falling ice pellets", "Hz", 150.0f, 0.1f, 150.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Tone", "tone", "", 0.7f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Inside/Outside", "the inside to outside ratio", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // The choices come from MaterialResonator.MaterialsNames with default index 0;
            // InitializeParameters casts the chosen index straight to MaterialResonator.Material,
            // so the names list and the enum have to stay in the same order.
            m_parameters.Add(new EnumParameter(m_prefix + "Material", "material", "", 0, MaterialResonator.MaterialsNames,Parameter.Flags.None));
            m_parameters.Add(new BooleanParameter(m_prefix + "Global (no radius)", "Global (no radius)", false, Parameter.Flags.None));

            patchParameters.AddRange(m_parameters);
        }
        /// <summary>
        /// Initialise les paramètres de l'élement
        /// </summary>
        /// <param name="patch">Patch</param>
        public override void InitializeParameters(ref Patch patch)
        {            
            // An inactive element drops its generator and skips curve setup; Tick dereferences the
            // generator, so it relies on an active initialisation having run first.
            if (!IsActive)
            {
                m_hailGenerator = null;
                return;
            }    
      
            // A random entry of the material list is drawn on every initialisation, so
            // re-initialising can switch material; the factory then supplies the generator for
            // that material.
            MaterialResonator.Material material = 
                (MaterialResonator.Material)((EnumParameter)patch.Parameter_GetInfo(patch.Parameter_GetIndex(m_prefix + "Material"))).GetRandomValueIndex();
            m_hailGenerator = HailGenerator.GetHailGenerator(material);

            // All settings are assigned before Initialize, so they are in place when it runs;
            // values pass through unscaled because their ranges are already 0–1 or in Hz.
            m_hailGenerator.ShowerAmplitude = patch.GetValueFromNumberParameter(m_prefix + "Shower amplitude", true);
            m_hailGenerator.ShowerDensity = patch.GetValueFromNumberParameter(m_prefix + "Shower density", true);
            m_hailGenerator.HailstoneAmplitude = patch.GetValueFromNumberParameter(m_prefix + "Hailstone amplitude", true);
            m_hailGenerator.HailstoneRate = patch.GetValueFromNumberParameter(m_prefix + "Hailstone rate", true);
            m_hailGenerator.IcePelletsAmplitude = patch.GetValueFromNumberParameter(m_prefix + "Ice pellet amplitude", true);
            m_hailGenerator.IcePelletsRate = patch.GetValueFromNumberParameter(m_prefix + "Ice pellet rate", true);
            m_hailGenerator.Tone = patch.GetValueFromNumberParameter(m_prefix + "Tone", true);
            m_hailGenerator.IndoorToOutdoorRatio = patch.GetValueFromNumberParameter(m_prefix + "Inside/Outside", true);

            m_hailGenerator.Initialize(Globals.Settings.SampleRate);
            
            // The overall level is kept in the inherited m_amplitude field rather than on the
            // generator.
            m_amplitude = patch.GetValueFromNumberParameter(m_prefix + "Amplitude", true);

            // Runs last, once both the generator and m_amplitude are set.
            InitializeControlCurves(ref patch);
        }
        #endregion
        #region public methods
        /// <summary>
        /// Per-sample step: each member is passed by ref so UpdateParameterValue can overwrite it,
        /// and C# allows ref only on fields, so these generator members have to stay fields rather
        /// than become properties.
        /// </summary>
        public override float Tick(ref WeatherPatch patch)
        {
            UpdateParameterValue(ref patch, "Amplitude", ref m_amplitude);
            UpdateParameterValue(ref patch, "Shower amplitude", ref m_hailGenerator.ShowerAmplitude);
            UpdateParameterValue(ref patch, "Shower density", ref m_hailGenerator.ShowerDensity);
            UpdateParameterValue(ref patch, "Hailstone amplitude", ref m_hailGenerator.HailstoneAmplitude);
            UpdateParameterValue(ref patch, "Hailstone rate", ref m_hailGenerator.HailstoneRate);
            UpdateParameterValue(ref patch, "Ice pellet amplitude", ref m_hailGenerator.IcePelletsAmplitude);
            UpdateParameterValue(ref patch, "Ice pellet rate", ref m_hailGenerator.IcePelletsRate);
            UpdateParameterValue(ref patch, "Tone", ref m_hailGenerator.Tone);
            UpdateParameterValue(ref patch, "Inside/Outside", ref m_hailGenerator.IndoorToOutdoorRatio);
            
            // Returns the generator's sample as is; m_amplitude is refreshed above but is not
            // applied in this method.
            return m_hailGenerator.Tick();
        }
        #endregion
        #region Static variables
        /// <summary>
        /// Static, so it is built once and shared by all hail elements; the order is normal,
        /// selected, hover, then the same three for the All variant.
        /// </summary>
        private static Bitmap[] m_sketchPadPictures = 
        {
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Hail_Normal,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Hail_Selected,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Hail_Hover,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Hail_All_Normal,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Hail_All_Selected,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Hail_All_Hover
        };
        #endregion
    }
}
