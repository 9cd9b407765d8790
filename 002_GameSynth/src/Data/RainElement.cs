/*
 * Supplies the rain layer of a weather patch: it declares the rain parameters under an indexed
 * name prefix, builds and configures a RainGenerator from the patch's values, and produces one
 * audio sample per Tick. The expected order is AddParameters, then InitializeParameters, then
 * repeated Tick calls. AddParameters fills the parameter list that the base class's control-curve
 * setup walks, and that setup creates the lookup tables Tick reads through UpdateParameterValue.
 * Drawing, opacity and modulation routing are inherited from WeatherElement; this class
 * contributes the rain pictures, name and parameter set.
 */
namespace GameSynth.Data
{
    using GameSynth.DSP;
    using GameSynth.Properties;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public class RainElement : WeatherElement
    {
        /// <summary>
        /// Six icons in the order of WeatherElement.State (Normal, Selected, Hover, then the three
        /// Global variants), because Draw picks an entry by casting a State value to an index. The
        /// array is shared by every rain element.
        /// </summary>
        private static Bitmap[] m_sketchPadPictures = new Bitmap[] { Resources.GSE_Weather_SketchPad_Rain_Normal, Resources.GSE_Weather_SketchPad_Rain_Selected, Resources.GSE_Weather_SketchPad_Rain_Hover, Resources.GSE_Weather_SketchPad_Rain_All_Normal, Resources.GSE_Weather_SketchPad_Rain_All_Selected, Resources.GSE_Weather_SketchPad_Rain_All_Hover };

        /// <summary>
        /// Replaced by InitializeParameters: a fresh generator when the element is active, null
        /// when it is not.
        /// </summary>
        private RainGenerator m_rainGenerator = new RainGenerator();

        public override Bitmap Background
        {
            get
            {
                return Resources.GSE_Weather_Background_Rain;
            }
        }

        public override string Name
        {
            get
            {
                return "Rain";
            }
        }

        public override Bitmap Picture
        {
            get
            {
                return Resources.GSE_Weather_Parameters_Rain;
            }
        }

        public override Bitmap[] SketchPadPictures
        {
            get
            {
                return m_sketchPadPictures;
            }
        }

        public RainElement(uint index)
        {
            this.m_index = index;
            // Builds the prefix that every parameter name of this element starts with; index is
            // zero-based but the prefix counts from one, so index 0 gives "Rain1:". The base class
            // later strips everything up to the first colon to recover the short name.
            this.m_prefix = this.Name + ((index + 1)).ToString() + ":";
            this.m_elementType = WeatherPatch.Element.Rain;
        }

        public override void AddParameters(List<Parameter> patchParameters)
        {
            // Builds a new list for this element and at the end appends all of it to the patch's
            // list, so the same Parameter objects live in both. Order matters to the base class:
            // AddObjectParameters must come first so Active, Pos X, Pos Y and Radius sit at
            // indices 0 to 3, and the Global flag must stay last because IsGlobal writes to the
            // final entry.
            this.m_parameters = new List<Parameter>();
            this.AddObjectParameters();
            // None of these numeric names contains "Element", so each gets an entry in the tables
            // built by InitializeControlCurves, which is what lets Tick refresh it by short name.
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Amplitude", "amplitude", "", 1f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Far shower distance", "distance of far shower", "m", 500f, 500f, 1000f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Far shower density", "density of rain in long distance", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Far shower amplitude", "amplitude of rain in long distance", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Close shower distance", "distance of close shower", "m", 100f, 100f, 500f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Close shower density", "density of rain in short distance", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Close shower amplitude", "amplitude of rain in short distance", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Heavy drip rate", "rate of heavy drip", "kHz", 5f, 0.01f, 10f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Heavy drip amplitude", "amplitude of heavy drip", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Light drip rate", "rate of light drip", "kHz", 5f, 0.01f, 10f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Light drip amplitude", "amplitude of light drip", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Close drip rate", "rate of close drip", "Hz", 0.5f, 0.01f, 2f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Close drip amplitude", "amplitude of close drip", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Inside/Outside", "the inside to outside ratio", "", 1f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            this.m_parameters.Add(new NumberParameter(this.m_prefix + "Impact amplitude", "impact amplitude", "", 0.7f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            // Material and Global are not refreshed by Tick; the material is read only once, when
            // the generator is built.
            this.m_parameters.Add(new EnumParameter(this.m_prefix + "Material", "material", "", 0, MaterialResonator.MaterialsNames, Parameter.Flags.None));
            this.m_parameters.Add(new BooleanParameter(this.m_prefix + "Global (no radius)", "Global (no radius)", false, Parameter.Flags.None));
            patchParameters.AddRange(this.m_parameters);
        }

        public override void InitializeParameters(ref Patch patch)
        {
            // An inactive element gets no generator and no control-curve tables, so Tick, which
            // dereferences both, is only usable on active elements.
            if (!base.IsActive)
            {
                this.m_rainGenerator = null;
            }
            else
            {
                this.m_rainGenerator = new RainGenerator();
                // Values are looked up by full prefixed name, e.g. "Rain1:Far shower distance" for
                // the first rain element.
                this.m_rainGenerator.FarShowerDistance = patch.GetValueFromNumberParameter(this.m_prefix + "Far shower distance", true);
                this.m_rainGenerator.FarShowerAmplitude = patch.GetValueFromNumberParameter(this.m_prefix + "Far shower amplitude", true);
                this.m_rainGenerator.FarShowerDensity = patch.GetValueFromNumberParameter(this.m_prefix + "Far shower density", true);
                this.m_rainGenerator.CloseShowerDistance = patch.GetValueFromNumberParameter(this.m_prefix + "Close shower distance", true);
                this.m_rainGenerator.CloseShowerAmplitude = patch.GetValueFromNumberParameter(this.m_prefix + "Close shower amplitude", true);
                this.m_rainGenerator.CloseShowerDensity = patch.GetValueFromNumberParameter(this.m_prefix + "Close shower density", true);
                this.m_rainGenerator.HeavyDripAmplitude = patch.GetValueFromNumberParameter(this.m_prefix + "Heavy drip amplitude", true);
                this.m_rainGenerator.HeavyDripRate = patch.GetValueFromNumberParameter(this.m_prefix + "Heavy drip rate", true);
                this.m_rainGenerator.LightDripAmplitude = patch.GetValueFromNumberParameter(this.m_prefix + "Light drip amplitude", true);
                this.m_rainGenerator.LightDripRate = patch.GetValueFromNumberParameter(this.m_prefix + "Light drip rate", true);
                this.m_rainGenerator.CloseDripAmplitude = patch.GetValueFromNumberParameter(this.m_prefix + "Close drip amplitude", true);
                this.m_rainGenerator.CloseDripRate = patch.GetValueFromNumberParameter(this.m_prefix + "Close drip rate", true);
                this.m_rainGenerator.ImpactAmplitude = patch.GetValueFromNumberParameter(this.m_prefix + "Impact amplitude", true);
                this.m_rainGenerator.IndoorToOutdoorRatio = patch.GetValueFromNumberParameter(this.m_prefix + "Inside/Outside", true);
                // Resolves the Material enum parameter by name and takes a random index from it,
                // cast directly to the resonator's material, so each initialization can pick a
                // different material.
                this.m_rainGenerator.Material = (MaterialResonator.Material)(patch.Parameter_GetInfo(patch.Parameter_GetIndex(this.m_prefix + "Material")) as EnumParameter).GetRandomValueIndex();
                // Called after every generator setting has been assigned, using the sample rate
                // from the global settings.
                this.m_rainGenerator.Initialize(Globals.Settings.SampleRate);
                this.m_amplitude = patch.GetValueFromNumberParameter(this.m_prefix + "Amplitude", true);
                // Must follow AddParameters, since it walks m_parameters; it builds the per-name
                // tables that UpdateParameterValue consults on every Tick.
                base.InitializeControlCurves(ref patch);
            }
        }

        public override float Tick(ref WeatherPatch patch)
        {
            // Each numeric setting is refreshed by short name, and the base class decides whether
            // the value comes from a modulation slot, a meta-parameter or an automation curve. The
            // generator members are passed by ref, so they have to remain fields rather than
            // properties. m_amplitude is refreshed here but is not applied to the sample returned
            // below.
            this.UpdateParameterValue(ref patch, "Amplitude", ref this.m_amplitude);
            this.UpdateParameterValue(ref patch, "Far shower distance", ref this.m_rainGenerator.FarShowerDistance);
            this.UpdateParameterValue(ref patch, "Far shower amplitude", ref this.m_rainGenerator.FarShowerAmplitude);
            this.UpdateParameterValue(ref patch, "Far shower density", ref this.m_rainGenerator.FarShowerDensity);
            this.UpdateParameterValue(ref patch, "Close shower distance", ref this.m_rainGenerator.CloseShowerDistance);
            this.UpdateParameterValue(ref patch, "Close shower amplitude", ref this.m_rainGenerator.CloseShowerAmplitude);
            this.UpdateParameterValue(ref patch, "Close shower density", ref this.m_rainGenerator.CloseShowerDensity);
            this.UpdateParameterValue(ref patch, "Heavy drip amplitude", ref this.m_rainGenerator.HeavyDripAmplitude);
            this.UpdateParameterValue(ref patch, "Heavy drip rate", ref this.m_rainGenerator.HeavyDripRate);
            this.UpdateParameterValue(ref patch, "Light drip amplitude", ref this.m_rainGenerator.LightDripAmplitude);
            this.UpdateParameterValue(ref patch, "Light drip rate", ref this.m_rainGenerator.LightDripRate);
            this.UpdateParameterValue(ref patch, "Close drip amplitude", ref this.m_rainGenerator.CloseDripAmplitude);
            this.UpdateParameterValue(ref patch, "Close drip rate", ref this.m_rainGenerator.CloseDripRate);
            this.UpdateParameterValue(ref patch, "Impact amplitude", ref this.m_rainGenerator.ImpactAmplitude);
            this.UpdateParameterValue(ref patch, "Inside/Outside", ref this.m_rainGenerator.IndoorToOutdoorRatio);
            return this.m_rainGenerator.Tick();
        }
    }
}
