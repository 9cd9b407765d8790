/*
 * Thunder-and-lightning element of a weather patch. It declares eleven numeric parameters and a
 * Global flag of its own under a per-instance prefix. When the element is active, it builds a
 * ThunderLightningGenerator from their patch values. On each Tick it copies the current values
 * into the generator before returning its sample. Every value reaches the generator in the unit
 * the parameter shows (seconds, kilometres or hertz) with no rescaling.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace GameSynth.Data
{
    using GameSynth.DSP;

    public class ThunderElement : WeatherElement
    {
        #region Variables
        /// <summary>
        /// Thunder generator
        /// </summary>
        private ThunderLightningGenerator m_thunderGenerator;
        #endregion
        #region Constructor
        /// <summary>
        /// Renvoie le nom de l'élément
        /// </summary>
        public override string Name
        {
            // The start of m_prefix, giving names such as "Thunder1:Distance".
            get { return "Thunder"; }
        }

        /// <summary>
        /// Renvoie l'image des paramètres de l'élément
        /// </summary>
        public override Bitmap Picture
        {
            get { return GameSynth.Properties.Resources.GSE_Weather_Parameters_Thunder; }
        }
        /// <summary>
        /// Renvoie l'image du background de l'élément
        /// </summary>
        public override Bitmap Background
        {
            get { return GameSynth.Properties.Resources.GSE_Weather_Background_Thunder; }
        }
        /// <summary>
        /// Sketch pad pictures
        /// </summary>
        public override System.Drawing.Bitmap[] SketchPadPictures
        {
            // The same static array is returned to every instance.
            get { return m_sketchPadPictures; }
        }


        public ThunderElement(uint index)
        {
            m_index = index;
            // Index 1 gives "Thunder2:"; the one-based number keeps the parameters of several
            // thunder elements distinct.
            m_prefix = Name + ((int)(index + 1)).ToString() + ":";
            m_elementType = WeatherPatch.Element.Thunder;
        }
        #endregion
        #region Initialization methods
        /// <summary>
        /// Ajoute les paramètres de l'élément
        /// </summary>
        /// <param name="patchParameters">Liste des paramètres de l'élément</param>
        public override void AddParameters(List<Parameter> patchParameters)
        {
            // A new list on each call, while the copy appended to patchParameters grows with every
            // call.
            m_parameters = new List<Parameter>();

            AddObjectParameters();
            m_parameters.Add(new NumberParameter(m_prefix + "Amplitude", "amplitude", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Lightning amplitude", "lightning amplitude", "", 0.2f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Thunder amplitude", "thunder amplitude", "", 0.2f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // The delay defaults to 1 s within 0.01–5 s and is handed to the generator in seconds.
            m_parameters.Add(new NumberParameter(m_prefix + "Thunder delay", "thunder delay", "s", 1.0f, 0.01f, 5.0f,NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Lightning attack", "lightning attack", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Discharge rate", "discharge rate", "hz", 0.1f, 0.01f, DEFAULT_OUTER_RADIUS, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // The distance default sits at its 0.2 km minimum, with a range up to 2 km.
            m_parameters.Add(new NumberParameter(m_prefix + "Distance", "distance", "km", 0.2f, 0.2f, 2.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Tone", "tone", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Rumble", "rumble", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // The duration of each thunder runs from 7 to 20 s with a 10 s default; it is the only
            // range in this list that starts well above zero.
            m_parameters.Add(new NumberParameter(m_prefix + "Thunder duration", "the duration of each thunder", "s", 10f, 7f, 20f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter(m_prefix + "Cloud density", "cloud density", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new BooleanParameter(m_prefix + "Global (no radius)", "Global (no radius)", false, Parameter.Flags.None));

            patchParameters.AddRange(m_parameters);
        }
        /// <summary>
        /// Initialise les paramètres de l'élement
        /// </summary>
        /// <param name="patch">Patch</param>
        public override void InitializeParameters(ref Patch patch)
        {            
            // Inactive: the generator is cleared and the curves are skipped; Tick dereferences the
            // generator, so it is only valid after an active initialisation.
            if (!IsActive)
            {
                m_thunderGenerator = null;
                return;
            }
      
            // A fresh generator each time, so no state carries over from an earlier run.
            m_thunderGenerator = new ThunderLightningGenerator();

            // Values are copied raw, in their displayed units, and all of them before Initialize
            // so they are set when it runs.
            m_thunderGenerator.LightningAmplitude = patch.GetValueFromNumberParameter(m_prefix + "Lightning amplitude", true);
            m_thunderGenerator.ThunderAmplitude = patch.GetValueFromNumberParameter(m_prefix + "Thunder amplitude", true);
            m_thunderGenerator.ThunderDelay = patch.GetValueFromNumberParameter(m_prefix + "Thunder delay", true);
            m_thunderGenerator.LightningAttack = patch.GetValueFromNumberParameter(m_prefix + "Lightning attack", true);
            m_thunderGenerator.DischargeRate = patch.GetValueFromNumberParameter(m_prefix + "Discharge rate", true);
            m_thunderGenerator.Distance = patch.GetValueFromNumberParameter(m_prefix + "Distance", true);
            m_thunderGenerator.Tone = patch.GetValueFromNumberParameter(m_prefix + "Tone", true);
            m_thunderGenerator.Rumble = patch.GetValueFromNumberParameter(m_prefix + "Rumble", true);
            m_thunderGenerator.ThunderDuration = patch.GetValueFromNumberParameter(m_prefix + "Thunder duration", true);
            m_thunderGenerator.CloudDensity = patch.GetValueFromNumberParameter(m_prefix + "Cloud density", true);

            // The global sample rate is passed once every field is filled.
            m_thunderGenerator.Initialize(Globals.Settings.SampleRate);
            // The overall level is kept in the inherited m_amplitude field, not on the generator.
            m_amplitude = patch.GetValueFromNumberParameter(m_prefix + "Amplitude", true);

            // Runs after the generator and amplitude are ready.
            InitializeControlCurves(ref patch);
        }
        #endregion
        #region public methods
        /// <summary>
        /// Each sample rereads the same ten generator fields plus the amplitude through ref
        /// arguments, and the ref passing requires those members to remain fields.
        /// </summary>
        public override float Tick(ref WeatherPatch patch)
        {
            UpdateParameterValue(ref patch, "Amplitude", ref m_amplitude);
            UpdateParameterValue(ref patch, "Lightning amplitude", ref m_thunderGenerator.LightningAmplitude);
            UpdateParameterValue(ref patch, "Thunder amplitude", ref m_thunderGenerator.ThunderAmplitude);
            UpdateParameterValue(ref patch, "Thunder delay", ref m_thunderGenerator.ThunderDelay);
            UpdateParameterValue(ref patch, "Lightning attack", ref m_thunderGenerator.LightningAttack);
            UpdateParameterValue(ref patch, "Discharge rate", ref m_thunderGenerator.DischargeRate);
            UpdateParameterValue(ref patch, "Distance", ref m_thunderGenerator.Distance);
            UpdateParameterValue(ref patch, "Tone", ref m_thunderGenerator.Tone);
            UpdateParameterValue(ref patch, "Rumble", ref m_thunderGenerator.Rumble);
            UpdateParameterValue(ref patch, "Thunder duration", ref m_thunderGenerator.ThunderDuration);
            UpdateParameterValue(ref patch, "Cloud density", ref m_thunderGenerator.CloudDensity);

            // The output is the generator's sample, with no scaling by m_amplitude in this method.
            return m_thunderGenerator.Tick();
        }
        #endregion
        #region Static variables
        /// <summary>
        /// Built once per type, in the order normal, selected, hover, then All normal, All
        /// selected, All hover.
        /// </summary>
        private static Bitmap[] m_sketchPadPictures = 
        {
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Thunder_Normal,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Thunder_Selected,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Thunder_Hover,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Thunder_All_Normal,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Thunder_All_Selected,
            GameSynth.Properties.Resources.GSE_Weather_SketchPad_Thunder_All_Hover
        };
        #endregion
    }
}
