/*
 * Leaves element of a weather patch that turns a set of rustling-foliage parameters into
 * per-sample output through a LeavesGenerator. AddParameters registers the prefixed parameters.
 * InitializeParameters reads them back by the same names and builds and initialises a new
 * generator, or drops the generator when the element is inactive. Tick rewrites the generator's
 * fields from the patch before asking it for the next sample. Wind speed is the only value
 * rescaled on the way in; the others are passed as read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data
{
    public class LeavesElement : WeatherElement
    {
        #region Variables
        /// <summary>
        /// Leaves generator
        /// </summary> 
        private LeavesGenerator m_leavesGenerator;
        #endregion
        #region Constructor
        /// <summary>
        /// Renvoie le nom de l'élément
        /// </summary>
        public override string Name
        {
            // Feeds m_prefix in the constructor, giving parameter names such as "Leaves1:Wind
            // speed".
            get { return "Leaves"; }
        }

        /// <summary>
        /// Renvoie l'image des paramètres de l'élément
        /// </summary>
        public override Bitmap Picture
        {
            get { return GameSynth.Properties.Resources.GSE_Weather_Parameters_Leaves; }
        }
        /// <summary>
        /// Renvoie l'image du background de l'élément
        /// </summary>
        public override Bitmap Background
        {
            get { return GameSynth.Properties.Resources.GSE_Weather_Background_Leaves; }
        }
        /// <summary>
        /// Sketch pad pictures
        /// </summary>
        public override System.Drawing.Bitmap[] SketchPadPictures
        {
            // Hands out the one static array, not a copy, so a change made through it is seen by
            // every instance.
            get { return m_sketchPadPictures; }
        }

        public LeavesElement(uint index)
        {
            m_index = index;
            // One-based numbering in the prefix: index 0 becomes "Leaves1:" and index 4 becomes
            // "Leaves5:".
            m_prefix = Name + ((int)(index + 1)).ToString() + ":";
            m_elementType = WeatherPatch.Element.Leaves;
        }
        #endregion
        #region Initialization methods
        /// <summary>
        /// Ajoute les paramètres de l'élément
        /// </summary>
        /// <param name="patchParameters">Liste des paramètres de l'élément</param>
        public override void AddParameters(List<Parameter> patchParameters)
        {
            // Replaced on every call, while patchParameters is only appended to, so repeated calls
            // add duplicate entries there.
            m_parameters = new List<Parameter>();

            AddObjectParameters();
            m_parameters.Add(new NumberParameter(m_prefix + "Amplitude", "amplitude", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // Wind speed runs from 0 to 50 km/h with a default of 25; InitializeParameters divides
            // by the 50 km/h maximum before handing it to the generator.
            m_parameters.Add(new NumberParameter(m_prefix + "Wind speed", "wind speed", "km/h", 25.0f, 0.0f, 50.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Wind fluctuation", "wind fluctuation", "", 0.2f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // Unlike the 0–1 controls around it, height spans 1 to 20 m with a default of 1 m, its
            // minimum, and reaches the generator in metres.
            m_parameters.Add(new NumberParameter(m_prefix + "Height in trees", "height in trees", "m", 1.0f, 1.0f, 20.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Rustling", "rustling", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Leafy", "leafy", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Tone", "tone", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Large leaves", "large leaves", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Small leaves", "small leaves", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Close", "close", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Far", "far", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // A boolean with no flags set, placed after all the numeric parameters.
            m_parameters.Add(new BooleanParameter(m_prefix + "Global (no radius)", "Global (no radius)", false, Parameter.Flags.None));

            patchParameters.AddRange(m_parameters);
        }
        /// <summary>
        /// Initialise les paramètres de l'élement
        /// </summary>
        /// <param name="patch">Patch</param>
        public override void InitializeParameters(ref Patch patch)
        {            
            // With the element inactive, the generator is cleared and control curves are not set
            // up; Tick dereferences the generator, so it depends on an earlier active
            // initialisation.
            if (!IsActive)
            {
                m_leavesGenerator = null;
                return;
            }     
      
            // A new generator on each initialisation, so nothing carries over from the previous
            // one.
            m_leavesGenerator = new LeavesGenerator();

            // Maps km/h onto 0–1 by subtracting the minimum and dividing by the range: the 25 km/h
            // default gives 0.5 and 50 km/h gives 1.
            m_leavesGenerator.WindSpeed = (patch.GetValueFromNumberParameter(m_prefix + "Wind speed", true) - 0.0f) / 50.0f;
            m_leavesGenerator.Fluctuation = patch.GetValueFromNumberParameter(m_prefix + "Wind fluctuation", true);
            // Height is not normalised, so the generator receives a value between 1 and 20.
            m_leavesGenerator.Height = patch.GetValueFromNumberParameter(m_prefix + "Height in trees", true);
            m_leavesGenerator.Rustling = patch.GetValueFromNumberParameter(m_prefix + "Rustling", true);
            m_leavesGenerator.Leafy = patch.GetValueFromNumberParameter(m_prefix + "Leafy", true);
            m_leavesGenerator.Tone = patch.GetValueFromNumberParameter(m_prefix + "Tone", true);
            m_leavesGenerator.LargeLeaves = patch.GetValueFromNumberParameter(m_prefix + "Large leaves", true);
            m_leavesGenerator.SmallLeaves = patch.GetValueFromNumberParameter(m_prefix + "Small leaves", true);
            m_leavesGenerator.Close = patch.GetValueFromNumberParameter(m_prefix + "Close", true);
            m_leavesGenerator.Far = patch.GetValueFromNumberParameter(m_prefix + "Far", true);

            // Called after every field is set, with the global sample rate.
            m_leavesGenerator.Initialize(Globals.Settings.SampleRate);
            // Amplitude goes to the inherited m_amplitude field rather than to the generator.
            m_amplitude = patch.GetValueFromNumberParameter(m_prefix + "Amplitude", true);

            // Last step, after the generator and amplitude are in place.
            InitializeControlCurves(ref patch);
        }
        #endregion
        #region public methods
        /// <summary>
        /// Per-sample refresh in the same order as the parameter list; the generator members are
        /// passed by ref, which requires them to be fields.
        /// </summary>
        public override float Tick(ref WeatherPatch patch)
        {
            UpdateParameterValue(ref patch, "Amplitude", ref m_amplitude);
            UpdateParameterValue(ref patch, "Wind speed", ref m_leavesGenerator.WindSpeed);
            UpdateParameterValue(ref patch, "Wind fluctuation", ref m_leavesGenerator.Fluctuation);
            UpdateParameterValue(ref patch, "Height in trees", ref m_leavesGenerator.Height);
            UpdateParameterValue(ref patch, "Rustling", ref m_leavesGenerator.Rustling);
            UpdateParameterValue(ref patch, "Leafy", ref m_leavesGenerator.Leafy);
            UpdateParameterValue(ref patch, "Tone", ref m_leavesGenerator.Tone);
            UpdateParameterValue(ref patch, "Large leaves", ref m_leavesGenerator.LargeLeaves);
            UpdateParameterValue(ref patch, "Small leaves", ref m_leavesGenerator.SmallLeaves);
            UpdateParameterValue(ref patch, "Close", ref m_leavesGenerator.Close);
            UpdateParameterValue(ref patch, "Far", ref m_leavesGenerator.Far);

            // Only the generator's sample is returned; there is no multiplication by m_amplitude
            // here.
            return m_leavesGenerator.Tick();
        }
        #endregion
        #region Static variables
        /// <summary>
        /// Shared by all leaves elements: the normal, selected and hover images, then the All
        /// versions of each.
        /// </summary>
        private static Bitmap[] m_sketchPadPictures = 
        {
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Leaves_Normal,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Leaves_Selected,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Leaves_Hover,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Leaves_All_Normal,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Leaves_All_Selected,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Leaves_All_Hover
        };
        #endregion
    }
}
