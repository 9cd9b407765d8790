/*
 * Wind element of a weather patch. It declares its parameters under a per-instance prefix and,
 * when the element is active, turns their patch values into the settings of a new WindGenerator.
 * It returns one generator sample per Tick after refreshing those settings from the patch. Speed
 * and tornado diameter are normalised to 0–1 on the way in. Tick uses the generator without a null
 * check, so InitializeParameters must first have run on an active element.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data
{
    public class WindElement : WeatherElement
    {
        #region Variables
        /// <summary>
        /// Wind generator
        /// </summary>
        private WindGenerator m_windGenerator;
        #endregion
        #region Constructor
        /// <summary>
        /// Renvoie le nom de l'élément
        /// </summary>
        public override string Name
        {
            // Also forms the prefix, giving names such as "Wind1:Speed".
            get { return "Wind"; }
        }

        /// <summary>
        /// Renvoie l'image des paramètres de l'élément
        /// </summary>
        public override Bitmap Picture
        {
            get { return GameSynth.Properties.Resources.GSE_Weather_Parameters_Wind; }
        }
        /// <summary>
        /// Renvoie l'image du background de l'élément
        /// </summary>
        public override Bitmap Background
        {
            get { return GameSynth.Properties.Resources.GSE_Weather_Background_Wind; }
        }
        /// <summary>
        /// Sketch pad pictures
        /// </summary>
        public override System.Drawing.Bitmap[] SketchPadPictures
        {
            // Returns the static array shared by all wind elements, not a copy.
            get { return m_sketchPadPictures; }
        }

        public WindElement(uint index)
        {
            m_index = index;
            // Index 0 yields "Wind1:" and index 3 yields "Wind4:".
            m_prefix = Name + ((int)(index + 1)).ToString() + ":";
            m_elementType = WeatherPatch.Element.Wind;
        }
        #endregion
        #region Initialization methods
        /// <summary>
        /// Ajoute les paramètres de l'élément
        /// </summary>
        /// <param name="patchParameters">Liste des paramètres de l'élément</param>
        public override void AddParameters(List<Parameter> patchParameters)
        {
            // Rebuilt on each call, while patchParameters receives another copy of the set each
            // time.
            m_parameters = new List<Parameter>();

            AddObjectParameters();
            m_parameters.Add(new NumberParameter(m_prefix + "Amplitude", "amplitude", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // Speed runs from 0 to 200 km/h with a default of 100, and is divided by 200 in
            // InitializeParameters.
            m_parameters.Add(new NumberParameter(m_prefix + "Speed", "the speed of wind", "km/h", 100.0f, 0.0f, 200.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Fluctuation", "fluctuation of wind speed", "", 0.2f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // Day/Night defaults to 0, the bottom of its 0–1 range.
            m_parameters.Add(new NumberParameter(m_prefix + "Day/Night", "temperature and air density", "", 0.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // Tornado diameter runs from 0 to 1000 m with a default of 0, and is divided by 1000
            // when initialising.
            m_parameters.Add(new NumberParameter(m_prefix + "Tornado diameter","tornado diameter", "m", 0.0f, 0.0f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Whistle", "the level of whistle", "", 0.3f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "High", "high", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Mid", "mid", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Low", "low", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Inside/Outside", "the inside to outside ratio", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new BooleanParameter(m_prefix + "Global (no radius)", "Global (no radius)", false, Parameter.Flags.None));

            patchParameters.AddRange(m_parameters);
        }
        /// <summary>
        /// Initialise les paramètres de l'élement
        /// </summary>
        /// <param name="patch">Patch</param>
        public override void InitializeParameters(ref Patch patch)
        {            
            // Inactive: no generator and no control curves are set up.
            if (!IsActive)
            {
                m_windGenerator = null;
                return;
            }      
      
            // A fresh generator per initialisation, so nothing is kept from the previous one.
            m_windGenerator = new WindGenerator();

            // Min-max normalisation to 0–1: the 100 km/h default becomes 0.5 and 200 km/h becomes
            // 1.
            m_windGenerator.WindSpeed = (patch.GetValueFromNumberParameter(m_prefix + "Speed", true) - 0.0f) / 200.0f;
            m_windGenerator.Fluctuation = patch.GetValueFromNumberParameter(m_prefix + "Fluctuation", true);
            m_windGenerator.DayToNightRatio = patch.GetValueFromNumberParameter(m_prefix + "Day/Night", true);
            // The same mapping applies to diameter: 250 m gives 0.25 and the default 0 stays 0.
            m_windGenerator.Tornado = (patch.GetValueFromNumberParameter(m_prefix + "Tornado diameter", true) - 0.0f) / 1000.0f;
            m_windGenerator.Whistle = patch.GetValueFromNumberParameter(m_prefix + "Whistle", true);
            // The band controls land on fields with other names: High sets Howling, Mid sets
            // Stormy and Low sets Rumble.
            m_windGenerator.Howling = patch.GetValueFromNumberParameter(m_prefix + "High", true);
           m_windGenerator.Stormy = patch.GetValueFromNumberParameter(m_prefix + "Mid", true);
            m_windGenerator.Rumble = patch.GetValueFromNumberParameter(m_prefix + "Low", true);
            m_windGenerator.IndoorToOutdoorRatio = patch.GetValueFromNumberParameter(m_prefix + "Inside/Outside", true);
            
            // Called once every field is set, with the global sample rate.
            m_windGenerator.Initialize(Globals.Settings.SampleRate);
            
            // The amplitude is kept in the inherited m_amplitude field.
            m_amplitude = patch.GetValueFromNumberParameter(m_prefix + "Amplitude", true);

            // The curves are set up last, after the generator and amplitude exist.
            InitializeControlCurves(ref patch);
        }
        #endregion
        #region public methods
        /// <summary>
        /// Per-sample refresh; the generator members are passed by ref, so they must stay fields.
        /// </summary>
        public override float Tick(ref WeatherPatch patch)
        {
            UpdateParameterValue(ref patch, "Amplitude", ref m_amplitude);
            // The curve writes into WindSpeed and Tornado with the same division applied in
            // InitializeParameters.
            UpdateParameterValue(ref patch, "Speed", ref m_windGenerator.WindSpeed);
            UpdateParameterValue(ref patch, "Fluctuation", ref m_windGenerator.Fluctuation);
            UpdateParameterValue(ref patch, "Day/Night", ref m_windGenerator.DayToNightRatio);
            UpdateParameterValue(ref patch, "Tornado diameter", ref m_windGenerator.Tornado);
            UpdateParameterValue(ref patch, "Whistle", ref m_windGenerator.Whistle);
            // The same High→Howling, Mid→Stormy, Low→Rumble routing as in initialisation, so the
            // two lists have to change together.
            UpdateParameterValue(ref patch, "High", ref m_windGenerator.Howling);
            UpdateParameterValue(ref patch, "Mid", ref m_windGenerator.Stormy);
            UpdateParameterValue(ref patch, "Low", ref m_windGenerator.Rumble);
            UpdateParameterValue(ref patch, "Inside/Outside", ref m_windGenerator.IndoorToOutdoorRatio);

            // Returns the raw generator sample; m_amplitude is not applied here.
            return m_windGenerator.Tick();
        }
        #endregion
        #region Static variables
        /// <summary>
        /// Static images shared by every instance: normal, selected and hover, then the All
        /// variants in the same order.
        /// </summary>
        private static Bitmap[] m_sketchPadPictures = 
        {
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Wind_Normal,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Wind_Selected,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Wind_Hover,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Wind_All_Normal,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Wind_All_Selected,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Wind_All_Hover
        };
        #endregion
    }
}
