/*
 * Synthesizes a stereo whoosh one sample at a time, from drawn sketchpad strokes or from live
 * stylus input. Initialize reads the parameters, rebuilds the air deflectors from the noise bands
 * and loads an optional external patch. It then randomizes duration, pitch range, per-stroke
 * deflectors and trajectories, each scaled by the global RandomPlay amount. Tick steps every
 * stroke along its randomized curve and calls CalculateSample per stroke, which mixes the
 * deflectors, an analysed sample and the external patch, then applies envelope, LFO, pressure and
 * panning. Tick adds the drop tone and runs EQ, gain, saturation and delay. Initialize must run
 * before Tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Drawing;
using System.IO;
using Microsoft.Ink;
using GameSynth.Controls;
using GameSynth.Export;
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data
{
    // Structure de donnés pour le modèle "Whoosh"
    public class WhooshPatch : Patch, ISketchPadData
    {
        #region Variables membres de la classe

        // Quantité maximale de modificateurs pendant la lecture
        private const uint MaxDeflectors = 10;

        // Quantité de modificateurs d'air
        private List<AirDeflector> m_airDeflectors = new List<AirDeflector>();

        // Données aléatoires pour l'enveloppe de tone
        private RandomEnumData m_redTonePitchEnvelope = null;
        /// <summary>
        /// Both tone envelope records are created by InitializeRandomData. GetBinaryObject writes
        /// them right after the tone pitch ranges, so that method must have run before any export.
        /// </summary>
        private RandomEnumData m_redToneAmplitudeEnvelope = null;

        // Données aléatoires pour le patch source
        private RandomEnumData m_redSketchPadXModDest = null;
        private RandomEnumData m_redSketchPadYModDest = null;
        private RandomEnumData m_redSketchPadPressureModDest = null;

        // Permet de jouer des sons de type "Drop"
        private DropTone m_dropTone = null;

        // Niveau du modificateur d'air
        private float m_deflectorsLevel = 1.0f;

        // Niveau de l'échantillon
        private float m_sampleLevel = 1.0f;

        // Attributs de l'échantillon
        private bool m_bSampleLoop = false;
        /// <summary>
        /// Read from the Sample Loop, Reverse and Pitched parameters in Initialize. CalculateSample
        /// reads them for every sample, and GetBinaryObject packs them into one bit field.
        /// </summary>
        private bool m_bSampleReverse = false;
        private bool m_bSamplePitched = true;

        // Niveau du patch externe
        private float m_patchLevel = 1.0f;

        // Patch externe chargé ou non
        private bool m_bFileRead;

        #endregion

        #region Paramètres audio du son

        // Destinations des modulations du sketchpad
        private short m_modXDest = -1;
        /// <summary>
        /// Meta slots of the external patch. Enum index 0 means none and 1..16 select
        /// meta1..meta16, so CalculateSample subtracts one before addressing the slot.
        /// </summary>
        private short m_modYDest = -1;
        private short m_modPressureDest = -1;

        // Modificateurs courants
        private List<AirDeflector> m_currentDeflectors = new List<AirDeflector>();

        // Patch externe
        private Patch m_patch;

        // Trajectoires des doigts après variation aléatoire
        private List<ParameterCurve> m_currentCurves;

        // Module de contrôle de l'enveloppe maître
        private EnvelopeModel m_envelopeModel;

        // Modèle spectral des modificateurs d'air
        private SpectralModel m_spectralModel;

        // EQ apres le tone
        private EQ5Bands m_EQ5BandsLeft = new EQ5Bands();
        /// <summary>
        /// Created in Initialize as a copy of the left EQ, so it stays null until the first
        /// Initialize and Tick depends on that call.
        /// </summary>
        private EQ5Bands m_EQ5BandsRight;

        // Pitch minimale et maximale des doigts
        private float m_currentMinPitch = 10;
        /// <summary>
        /// Bounds of the vertical pitch mapping, clamped to 10..160 by RandomizePitchRange.
        /// CalculateSample maps posY 0 to the max and posY 1 to the min.
        /// </summary>
        private float m_currentMaxPitch = 160;

        // Module de contrôle du LFO maître
        private LFOBasic m_lfo = new LFOBasic();

        // Gain global et ses contrôles intrinsèques
        private float m_masterGain = 1.0f;
        /// <summary>
        /// Per-sample values that Tick resolves from a meta-parameter when one is set, or else from
        /// the automation curve around the base value fixed in Initialize.
        /// </summary>
        private float m_currentGain;

        // Fréquence de l'LFO maître et ses contrôles intrinsèques
        private float m_currentLFORate;

        // Amplitude de l'LFO maître et ses contrôles intrinsèques
        private float m_currentLFOAmount;

        // Saturation totale et ses contrôles intrinsèques
        private Saturator m_saturator = new Saturator();
        /// <summary>
        /// Base saturation taken from the parameter. Initialize and Tick both hand the saturator
        /// one tenth of the value in use.
        /// </summary>
        private float m_masterSaturation;
        private float m_currentSaturation;

        // Retards et ses contrôles intrinsèques
        private Delay m_delayL = new Delay();
        /// <summary>
        /// Left and right get separate delay lines with identical settings, so each channel keeps
        /// its own echo state.
        /// </summary>
        private Delay m_delayR = new Delay();
        private float m_delayTime;
        private float m_delayFeedback;
        private float m_delayMix;
        private float m_currentDelayFeedback;
        private float m_currentDelayMix;

        // Compteur de temps interne
        private uint m_index = 0;

        // Taille du buffer, permet de terminer le son
        private uint m_durationInSamples;

        // Indice du point courant de chaque courbe
        private int[] m_points = null;

        // Dernière valeur de l'enveloppe
        private float m_lastEnvTick;

        // Dernière valeur du LFO
        private float m_lastLFOTick;

        // Liste de modificateurs par doigt
        private List<AirDeflector>[] m_strokeDeflectors = null;

        // Facteur d'allongement de la durée
        private float m_durationRatio = 1.0f;

        // Courbes d'automation des paramètres
        private ParameterAutomationInfo m_curveGain;
        /// <summary>
        /// Handles fetched by parameter name in Initialize and passed by ref to GetAutomationValue
        /// in Tick. A CurveIndex of -1 marks a constant value.
        /// </summary>
        private ParameterAutomationInfo m_curveLFORate;
        private ParameterAutomationInfo m_curveLFOAmount;
        private ParameterAutomationInfo m_curveSaturation;
        private ParameterAutomationInfo m_curveDelayFeedback;
        private ParameterAutomationInfo m_curveDelayMix;

        // Mode bypass using direct patch properties only (no DSP process)
        private bool m_bWhooshBypass;

        #endregion

        #region Variables aléatoires des paramètres du son

        /// <summary>
        /// Passed by ref to the sketchpad XML reader and writer. When true, InitializeEnvelopeModel
        /// resets the multi-segment playback speed.
        /// </summary>
        private bool m_bVariationEnabled = true;

        /// <summary>
        /// Each RandomRangeData carries an attribute naming its parameter. Initialize stores the
        /// chosen value in it, and GetBinaryObject writes it under that name.
        /// </summary>
        [RandomRangeData("LFO Rate")]
        private RandomRangeData m_rrdLfoRate = new RandomRangeData(10.0f, 10.0f, 10.0f);
        [RandomRangeData("LFO Amount")]
        private RandomRangeData m_rrdLfoAmount = new RandomRangeData(50.0f, 100.0f, 100.0f);
        [RandomRangeData("LFO Delay")]
        private RandomRangeData m_rrdLfoDelay = new RandomRangeData(0, 0, 0);
        [RandomRangeData("LFO Attack")]
        private RandomRangeData m_rrdLfoAttack = new RandomRangeData(0.5f, 0.5f, 0.5f);

        /// <summary>
        /// The four variation amounts are percentages. Each Randomize method divides by 100 and
        /// multiplies by RandomPlay/100 before using it.
        /// </summary>
        [RandomRangeData("Duration")]
        private RandomRangeData m_rrdDurationVariation = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Pitch Range")]
        private RandomRangeData m_rrdPitchVariation = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Movement")]
        private RandomRangeData m_rrdTrajectoriesVariation = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Deflectors")]
        private RandomRangeData m_rrdDeflectorsVariation = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Gain")]
        private RandomRangeData m_rrdGain = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Saturation")]
        private RandomRangeData m_rrdSaturation = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Delay Time")]
        private RandomRangeData m_rrdDelayTime = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Delay Feedback")]
        private RandomRangeData m_rrdDelayFeedback = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Delay Dry/Wet Mix")]
        private RandomRangeData m_rrdDelayMix = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Envelope Duration")]
        private RandomRangeData m_rrdEnvelopeDuration = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Tone Low Pitch")]
        private RandomRangeData m_rrdToneLowPitch = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Tone High Pitch")]
        private RandomRangeData m_rrdToneHighPitch = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Deflectors Level")]
        private RandomRangeData m_rrdDeflectorsLevel = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Sample Level")]
        private RandomRangeData m_rrdSampleLevel = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Tone Level")]
        private RandomRangeData m_rrdToneLevel = new RandomRangeData(0.0f, 0.0f, 0.0f);
        [RandomRangeData("Patch Level")]
        private RandomRangeData m_rrdPatchLevel = new RandomRangeData(0.0f, 0.0f, 0.0f);

        #endregion

        // Constructeur
        public WhooshPatch()
        {
            // Paramétrage de l'interface utilisateur et du comportement du son

            // Parameters:
            // name, description, unit, defaultValue, minValue, maxValue, numberType, scale, flags

            m_algoParameters.Add(new NumberParameter(
                "Max Deflectors", "maximum number of deflectors", "",
                MaxDeflectors, 1, MaxDeflectors, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_algoParameters.Add(new EnumParameter(
                "Env. Interpolation", "type of interpolation used for envelopes", "",
                0, new string[] { "linear", "polynomial", "cubic spline" }, Parameter.NoFlags));
            
            // Lookups elsewhere go by these exact names through Parameter_GetIndex and
            // Parameter_GetValue. Renaming a string here breaks Initialize, Tick and
            // GetBinaryObject.
            m_parameters.Add(new NumberParameter(
                "LFO Rate", "", "Hz", 10.0f, 0, 20, NumberParameter.NumberType.Float, 
                NumberParameter.Scale.FrequencyNarrow, Parameter.AllFlags));

            // Stored in percent; Initialize divides by 100 before handing the amount to the LFO.
            m_parameters.Add(new NumberParameter(
                "LFO Amount", "", "%", 50.0f, 0, 100, NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear, Parameter.AllFlags));

            m_parameters.Add(new NumberParameter(
                "LFO Delay", "", "s", 0, 0, 5, NumberParameter.NumberType.Float, 
                NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));

            m_parameters.Add(new NumberParameter(
                "LFO Attack", "", "s", 0.5f, 0, 5, NumberParameter.NumberType.Float, 
                NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));

            // Duration, Deflectors, Movement and Pitch Range default to 0. At 0 the Randomize
            // methods leave durations, deflector settings, trajectories and pitch bounds at their
            // drawn or configured values.
            m_parameters.Add(new NumberParameter(
                "Duration", "", "%", 0, 0, 100, NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add(new NumberParameter(
                "Deflectors", "", "%", 0, 0, 100, NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add(new NumberParameter(
                "Movement", "", "%", 0, 0, 100, NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add(new NumberParameter(
                "Pitch Range", "", "%", 0, 0, 100, NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear, Parameter.NoFlags));

            // Gain is in dB from -96 to +12. Initialize converts the base value to linear once;
            // Tick converts meta or automated values on every sample.
            m_parameters.Add(new NumberParameter(
                "Gain", "", "dB", 0, -96, 12, NumberParameter.NumberType.Float,
                NumberParameter.Scale.LogDB, Parameter.AllFlags));

            m_parameters.Add(new NumberParameter(
                "Saturation", "", "", 0, 0, 1, NumberParameter.NumberType.Float, 
                NumberParameter.Scale.Amplitude, Parameter.AllFlags));

            m_parameters.Add(new NumberParameter(
                "Delay Time", "", "s", 0.2f, 0.001f, 2.0f, NumberParameter.NumberType.Float, 
                NumberParameter.Scale.Exp01Center, Parameter.Flags.Random));

            m_parameters.Add(new NumberParameter(
                "Delay Feedback", "", "%", 0, 0, 99, NumberParameter.NumberType.Integer, 
                NumberParameter.Scale.Exp10Center, Parameter.AllFlags));

            m_parameters.Add(new NumberParameter(
                "Delay Dry/Wet Mix", "", "%", 0, 0, 100, NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear, Parameter.AllFlags));

            // One parameter carries both the envelope curve (Curve.Data, handed to the envelope
            // model) and the band list from which InitializeAirDeflectors derives the deflectors.
            NoiseBandsParameter noiseBands = new NoiseBandsParameter(
                "Noise Bands", "set of envelope and spectral",
                new List<NoiseBand>(), Parameter.AllFlags);
            noiseBands.Curve.Data = EnvelopeUtils.Presets.ModulatedSine();
            noiseBands.Bands = NoiseBandGenerator.GetNoiseBandList(NoiseBandGenerator.Strong());
            m_parameters.Add(noiseBands);

            m_parameters.Add(new StringParameter(
                "Envelope Analysis", "", "", StringType.FileReadPath, Parameter.NoFlags));

            m_parameters.Add(new StringParameter(
                "Deflector Analysis", "", "", StringType.FileReadPath, Parameter.NoFlags));

            // Envelope length in ms. Initialize also spreads the points of every sketchpad curve
            // over this many milliseconds' worth of samples.
            m_parameters.Add(new NumberParameter(
                "Envelope Duration", "", "ms", 1000, 100, 15000,
                NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp1000Center, Parameter.Flags.None));

            m_parameters.Add(new BooleanParameter(
                "Use Sample For Envelope", "", false, Parameter.Flags.None));

            m_parameters.Add(new BooleanParameter(
                "Use Sample For Deflectors", "", false, Parameter.Flags.None));

            m_parameters.Add(new BooleanParameter(
                "Sample Loop", "", false, Parameter.Flags.None));

            m_parameters.Add(new BooleanParameter(
                "Sample Reverse", "", false, Parameter.Flags.None));

            m_parameters.Add(new BooleanParameter(
                "Sample Pitched", "", true, Parameter.Flags.None));

            m_parameters.Add(new EQCurveParameter(
                "EQ Control", "", m_EQ5BandsLeft, Parameter.Flags.None));

            // Tone Low Pitch, Tone High Pitch and Tone Level feed the DropTone built in
            // Initialize.
            m_parameters.Add(new NumberParameter(
                "Tone Low Pitch", "", "Hz", 100.0f, 0.0f, 500.0f, NumberParameter.NumberType.Float,
                NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));

            m_parameters.Add(new NumberParameter(
                "Tone High Pitch", "", "Hz", 10.0f, 0.0f, 500.0f, NumberParameter.NumberType.Float,
                NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));

            // The five names of both tone envelope enums match the dtEnvelopeTypes array in
            // Initialize index by index, so the two must keep the same order.
            m_parameters.Add(new EnumParameter(
                "Tone Pitch Envelope", "", "", 0,
                new string[] { "linear", "soft exponential", "hard exponential", "half sine", "modulated sine" },
                Parameter.Flags.Random));

            m_parameters.Add(new EnumParameter(
                "Tone Amplitude Envelope", "", "", 4,
                new string[] { "linear", "soft exponential", "hard exponential", "half sine", "modulated sine" },
                Parameter.Flags.Random));

            // Path of an external patch. InitializePatchSource creates and initializes it; Tick
            // mixes it in, or plays it alone in bypass mode.
            m_parameters.Add(new StringParameter(
               "Patch", "", "", StringType.PatchFileReadPath, Parameter.NoFlags));

            // Builds 17 entries, with index 0 for none. For example, choosing meta3 gives index 3,
            // and CalculateSample then writes slot 2 of the external patch.
            string[] xyDestinations = new string[17];
            xyDestinations[0] = "none";
            for (uint i = 1; i <= 16; i++)
            {
                xyDestinations[i] = "meta" + i.ToString();
            }

            m_parameters.Add(new EnumParameter(
                "SketchPad X Destination", "", "", 0, xyDestinations, Parameter.Flags.None));

            m_parameters.Add(new EnumParameter(
               "SketchPad Y Destination", "", "", 0, xyDestinations, Parameter.Flags.None));

            m_parameters.Add(new EnumParameter(
               "SketchPad Pressure Destination", "", "", 0, xyDestinations, Parameter.Flags.None));

            m_parameters.Add(new NumberParameter(
                "Deflectors Level", "", "", 0.5f, 0, 1, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_parameters.Add(new NumberParameter(
                "Sample Level", "", "", 0.5f, 0, 1, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_parameters.Add(new NumberParameter(
                "Tone Level", "", "", 0, 0, 1, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_parameters.Add(new NumberParameter(
                "Patch Level", "", "", 0, 0, 1, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.Flags.Random));
            
            // Defaults are saved as a preset, then the modified flag is cleared so construction
            // does not mark the patch as edited.
            Preset_Add("Default");

            IsModified = false;

            InitializeSketchPadData();

            // Initialisation des modules de contrôle

            m_envelopeModel = new EnvelopeModel();
            // Deflectors start from the spectral model's default parameters. Initialize and
            // GetBinaryObject later rebuild them from the noise bands.
            m_spectralModel = new SpectralModel();
            m_airDeflectors = new List<AirDeflector>();

            foreach (AirDeflectorParams adp in m_spectralModel.AirDeflectorParams)
            {
                m_airDeflectors.Add(new AirDeflector(adp));
            }

            // All three events are created inactive. The handlers below forward an event only
            // after it has been activated.
            m_events.Add(new Event("LFO new cycle", false));
            m_events.Add(new Event("Envelope new segment", false));
            m_events.Add(new Event("End of sound", false));

            // Association des événements
            m_envelopeModel.NewSegmentEvent += new EnvelopeModel.EnvelopeSegmentEventHandler(EnvNewSegment);
            // The LFO and the envelope fire their own events. LFONewPeriod and EnvNewSegment relay
            // them as this patch's named events.
            m_lfo.NewPeriodEvent += new LFOBasic.LFOPeriodEventHandler(LFONewPeriod);
        }

        /// <summary>
        /// Forwards an LFO period as the LFO new cycle event, but only when the sender is this
        /// patch's own LFO and the event is activated.
        /// </summary>
        private void LFONewPeriod(object sender, CounterEventArgs counterArgs)
        {
            if (sender == m_lfo && Event_IsActivated("LFO new cycle"))
            {
                RaiseEvent("LFO new cycle", counterArgs);
            }
        }

        /// <summary>
        /// Same relay for envelope segments; the sender check ignores any envelope model other than
        /// the current one.
        /// </summary>
        private void EnvNewSegment(object sender, CounterEventArgs counterArgs)
        {
            if (sender == m_envelopeModel && Event_IsActivated("Envelope new segment"))
            {
                RaiseEvent("Envelope new segment", counterArgs);
            }
        }

        #region Attributs d'environnement du son

        public override Version Version
        {
            get { return new Version(1, 0); }
        }

        public override string Name
        {
            get { return "Whoosh"; }
        }

        public override string Developer
        {
            get { return "Cylerel"; }
        }

        public override string Description
        {
            get { return "Generates aerial sounds."; }
        }

        public override Image ModelIcon
        {
            get { return Resources.GS_BE_ModelIcon_WhooshPatch; }
        }

        public override Image ModelPicture
        {
            get { return Resources.GSSMS_Model_Whoosh_Noramal; }
        }

        /// <summary>
        /// Reads false whatever is assigned, so the host renders this model through Tick rather
        /// than Process.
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

        // Mise à jour des modules de contrôle

        public EnvelopeModel EnvelopeModel
        {
            get { return m_envelopeModel; }
            set { m_envelopeModel = value; }
        }

        public SpectralModel SpectralModel
        {
            get { return m_spectralModel; }
            set { m_spectralModel = value; }
        }

        public Patch SourcePatch
        {
            get { return m_patch; }
        }

        // Mode bypass : lecture du patch externe seulement si les propriétés des paramètres le permet.
        public bool WhooshBypass
        {
            get { return m_bWhooshBypass; }
            set { m_bWhooshBypass = value; }
        }

        #endregion

        #region Implémentation de la classe Patch

        // Infini seulement en mode bypass, si le patch externe est infini
        public override bool IsInfinite()
        {
            // Outside bypass the sound ends once m_durationInSamples is reached. Only bypass with
            // an infinite external patch reports infinite.
            return m_bWhooshBypass && m_patch != null
                && m_patch.IsInfinite();
        }

        public override bool IsProcessing()
        {
            return IsPlaying;
        }

        // Initialisation du son.
        public override bool Initialize(bool bFromSketchPad)
        {
            #region Initialisation des contrôles et modules intrinsèques

            // Courbes d'automation des paramètres
            m_curveGain = GetParameterAutomationInfo("Gain");
            // Order matters from here. Automation handles come first, then the envelope and
            // deflectors, the external patch, levels, LFO and effects, the per-stroke lists,
            // randomization, curve timing, total length, drop tone, and last the meta-parameters
            // and automation.
            m_curveLFORate = GetParameterAutomationInfo("LFO Rate");
            m_curveLFOAmount = GetParameterAutomationInfo("LFO Amount");
            m_curveSaturation = GetParameterAutomationInfo("Saturation");
            m_curveDelayFeedback = GetParameterAutomationInfo("Delay Feedback");
            m_curveDelayMix = GetParameterAutomationInfo("Delay Dry/Wet Mix");

            // Initialisation des modules de contrôle
            InitializeEnvelopeModel();
            // Rebuilds m_airDeflectors before the per-stroke clones are made below, so the clones
            // reflect the current noise bands.
            InitializeAirDeflectors();

            // Initialisation des variables aléatoires
            m_modXDest = ((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("SketchPad X Destination"))).GetRandomValueIndex();
            // Each destination is drawn through GetRandomValueIndex, so a randomized enum can
            // select a different meta slot on every play.
            m_modYDest = ((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("SketchPad Y Destination"))).GetRandomValueIndex();
            m_modPressureDest = ((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("SketchPad Pressure Destination"))).GetRandomValueIndex();
            // A patch that cannot be created or read throws out of Initialize. An unrecognized
            // model type only logs, and m_patch keeps whatever it held before.
            InitializePatchSource();

            // Initialisation des niveaux et attributs de l'échantillon
            m_deflectorsLevel = GetValueFromNumberParameter("Deflectors Level", true);
            m_sampleLevel = GetValueFromNumberParameter("Sample Level", true);
            m_patchLevel = GetValueFromNumberParameter("Patch Level", true);
            m_bSampleLoop = (bool)Parameter_GetValue("Sample Loop");
            m_bSampleReverse = (bool)Parameter_GetValue("Sample Reverse");
            m_bSamplePitched = (bool)Parameter_GetValue("Sample Pitched");

            // Initialisation du LFO
            m_lfo.Rate = m_rrdLfoRate.Value = GetValueFromNumberParameter("LFO Rate", true);
            // Each LFO value is mirrored into its RandomRangeData so the export sees the chosen
            // value. The amount goes from percent to 0..1; for example, 50 becomes 0.5.
            m_lfo.Amount = m_rrdLfoAmount.Value = GetValueFromNumberParameter("LFO Amount", true) / 100.0f;
            m_lfo.StartTime = m_rrdLfoDelay.Value = GetValueFromNumberParameter("LFO Delay", true);
            m_lfo.AttackTime = m_rrdLfoAttack.Value = GetValueFromNumberParameter("LFO Attack", true);
            m_lfo.Initialize();

            // Initialisation de la cursor d'échantillon
            if (m_bSampleReverse && SpectralModel.Spectrum != null)
            {
                // Reverse playback starts at the last sample of the analysed spectrum and forward
                // playback at 0. CalculateSample then moves SpectrumIndex by SpectrumIncrement.
                SpectrumIndex = SpectralModel.Spectrum.Length - 1;
            }
            else
            {
                SpectrumIndex = 0;
            }

            SpectrumIncrement = 1.0f;

            // Initialisation des modificateurs d'effets
            m_rrdDurationVariation.Value = GetValueFromNumberParameter("Duration", true);
            m_rrdDeflectorsVariation.Value = GetValueFromNumberParameter("Deflectors", true);
            m_rrdTrajectoriesVariation.Value = GetValueFromNumberParameter("Movement", true);
            m_rrdPitchVariation.Value = GetValueFromNumberParameter("Pitch Range", true);

            // Initialisation des post effets
            m_rrdSaturation.Value = GetValueFromNumberParameter("Saturation", true);
            m_masterSaturation = m_rrdSaturation.Value;
            // Pow saturator with one tenth of the amount; for example, saturation 1 gives a factor
            // of 0.1. Tick refreshes the factor the same way.
            m_saturator.Init(Saturator.Type.Pow, m_masterSaturation * 0.1f);

            m_delayMix = m_rrdDelayMix.Value = GetValueFromNumberParameter("Delay Dry/Wet Mix", true);
            m_delayFeedback = m_rrdDelayFeedback.Value = GetValueFromNumberParameter("Delay Feedback", true);
            m_delayTime = m_rrdDelayTime.Value = GetValueFromNumberParameter("Delay Time", true);
            // Both lines start with the same time, feedback and mix. Tick later overrides feedback
            // and wet on every sample but never changes the time.
            m_delayL.Initialize(m_delayTime, m_delayFeedback, m_delayMix);
            m_delayR.Initialize(m_delayTime, m_delayFeedback, m_delayMix);

            m_rrdGain.Value = GetValueFromNumberParameter("Gain", true);
            // m_masterGain holds the linear factor Tick falls back to when Gain has neither a meta
            // value nor a curve.
            m_masterGain = AudioUtils.DBToLinear(m_rrdGain.Value);

            // Initialisation des surfaces de contact
            m_points = null;
            // Both arrays are reset and stay null when there are no sketchpad curves. In that case
            // only live sketchpad input can drive Tick.
            m_strokeDeflectors = null;

            if (ParameterCurves != null)
            {
                // One point cursor and one deflector list per stroke, indexed the same way as
                // ParameterCurves and m_currentCurves.
                m_points = new int[ParameterCurves.Count];
                m_strokeDeflectors = new List<AirDeflector>[ParameterCurves.Count];

                for (int i = 0; i < ParameterCurves.Count; i++)
                {
                    m_strokeDeflectors[i] = new List<AirDeflector>();

                    for (int j = 0; j < m_airDeflectors.Count; j++)
                    {
                        // Cloning gives each stroke its own filter state. RandomizeDeflectors then
                        // clears these lists and refills them.
                        m_strokeDeflectors[i].Add(m_airDeflectors[j].Clone());
                    }
                }
            }

            // Randomisation des élements du Patch
            RandomizeDuration();
            // Duration is randomized first because RandomizeTrajectories scales point times by
            // m_durationRatio, and InitializeEnvelopeModel applies the ratio too.
            RandomizePitchRange();
            RandomizeDeflectors();
            // Runs last and creates m_currentCurves, the list Tick walks in stroke mode.
            RandomizeTrajectories();
            #endregion

            #region Mise à jour des durées de transitions en fonction de l'aléatoire

            if (ParameterCurves != null)
            {
                // Facteur de conversion de la durée d'une enveloppe (ms) en nombre d'échantillons
                short env_idx = Parameter_GetIndex("Envelope Duration");
                // Samples per envelope duration; for example, 1000 ms at 48000 Hz gives 48000.
                float env_factor = (float)((NumberParameter)Parameter_GetInfo(env_idx)).Value / 1000.0f * Globals.Settings.SampleRate;

                // Ajustement du temps en échantillons pour chaque point d'une courbe du XML
                foreach (ParameterCurve parameterCurve in ParameterCurves)
                {
                    for (int i = 0; i < parameterCurve.ParameterCurvePoints.Count; i++)
                    {
                        // Points are spaced evenly over the envelope: with 5 points and 48000
                        // samples, point i gets i/4 of it, which is 0, 12000, 24000, 36000 and
                        // 48000.
                        parameterCurve.ParameterCurvePoints[i].Time =
                            (uint)(env_factor * ((float)i / (float)(parameterCurve.ParameterCurvePoints.Count - 1)));
                    }
                }

                // Ajustement du temps en échantillon pour chaque point d'une courbe issue de l'aléatoire
                foreach (ParameterCurve parameterCurve in m_currentCurves)
                {
                    for (int i = 0; i < parameterCurve.ParameterCurvePoints.Count; i++)
                    {
                        // Runs after RandomizeTrajectories, so the duration-scaled times it set
                        // are replaced by the same even spacing.
                        parameterCurve.ParameterCurvePoints[i].Time =
                            (uint)(env_factor * ((float)i / (float)(parameterCurve.ParameterCurvePoints.Count - 1)));
                    }
                }
            }

            // Durée totale du son
            m_durationInSamples = (uint)(GetDuration() * m_durationRatio * Globals.Settings.SampleRate);

            // Tail samples when fx are activated: included in the whoosh time
            m_durationInSamples += Delay.CalculateDelayedSamples(
                m_delayTime, m_delayFeedback, m_delayMix);

            #endregion

            #region Initialisation des parametres du tone

            float toneLowPitch = GetValueFromNumberParameter("Tone Low Pitch", true);
            float toneHighPitch = GetValueFromNumberParameter("Tone High Pitch", true);
            float toneLevel = GetValueFromNumberParameter("Tone Level", true);

            // Maps enum indices 0..4 onto the DropTone envelope types, in the order the enum names
            // list them.
            DropTone.EnvelopeType[] dtEnvelopeTypes = new DropTone.EnvelopeType[] {
                DropTone.EnvelopeType.Linear,
                DropTone.EnvelopeType.SoftExponential,
                DropTone.EnvelopeType.HardExponential,
                DropTone.EnvelopeType.HalfSine,
                DropTone.EnvelopeType.ModulatedSine
            };

            uint indexAmpEnv = (uint)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Tone Amplitude Envelope")))
                .GetRandomValueIndex();
            DropTone.EnvelopeType ampEnvType = dtEnvelopeTypes[(int)indexAmpEnv];

            uint indexPitchEnv = (uint)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Tone Pitch Envelope")))
                .GetRandomValueIndex();
            DropTone.EnvelopeType pitchEnvType = dtEnvelopeTypes[(int)indexPitchEnv];

            // The tone lasts as long as the envelope, converted from ms to seconds after
            // RandomizeDuration and InitializeEnvelopeModel have set that duration.
            m_dropTone = new DropTone(toneLowPitch, toneHighPitch, EnvelopeModel.Duration / 1000.0f,
                ampEnvType, pitchEnvType, toneLevel);
            m_dropTone.Initialize();

            #endregion

            #region Autres

            // Resets the clock that Tick compares with curve point times and with the total
            // length.
            m_index = 0;

            // Chooses live stylus input or drawn curves for the whole play.
            m_bFromSketchPad = bFromSketchPad;

            m_lastEnvTick = 0.0f;
            m_lastLFOTick = 0.0f;

            // The right EQ is copied from the left one, which the "EQ Control" parameter edits, so
            // both channels use the same settings with separate state.
            m_EQ5BandsRight = new EQ5Bands(m_EQ5BandsLeft);

            // Mise à jour des valeurs aléatoires et déterministe des Meta-Parameters.
            MetaParameter_Init();

            // Mise à jour des courbes d'automation (aléatoires ou statiques) des paramètres du modèle.
            AutomationCurve_Init();

            #endregion

            return true;
        }

        // Génère une durée aléatoire
        private void RandomizeDuration()
        {
            // Effective spread; for example, Duration 50 with RandomPlay 100 gives 0.5. A coin
            // flip below then multiplies or divides by 1 + 2·0.5·r, so r = 0.5 gives ×1.5 or ÷1.5.
            float durationRandomFactor = m_rrdDurationVariation.Value / 100.0f;
            durationRandomFactor *= Globals.Patch.RandomPlay / 100.0f;

            float durationRand = 0;
            float durationOrig = 0;
            // Base length in seconds. It comes from the multi-segment duration or, for an analysed
            // envelope, from the signal length over the sample rate; otherwise it stays 0.
            if (EnvelopeModel.Mode == EnvelopeModel.EnvelopeMode.MultiSegment)
            {
                durationRand = durationOrig = EnvelopeModel.Duration / 1000.0f;
            }
            else if (EnvelopeModel.EnvelopeSignal != null)
            {
                durationRand = durationOrig = EnvelopeModel.EnvelopeSignal.Length / Globals.Settings.SampleRate;
            }

            if (durationRandomFactor != 0)
            {
                if (Globals.Random.Next(2) == 0)
                {
                    durationRand *= 1.0f + 2 * durationRandomFactor * (float)Globals.Random.NextDouble();
                }
                else
                {
                    durationRand /= 1.0f + 2 * durationRandomFactor * (float)Globals.Random.NextDouble();
                }
            }

            // Ratio of new to old length, for example 1.5. RandomizeTrajectories and
            // InitializeEnvelopeModel stretch their times by it.
            m_durationRatio = durationRand / durationOrig;

            // When the base length is 0, both values are 0 and the division gives NaN, which is
            // caught here.
            if (float.IsNaN(m_durationRatio))
            {
                m_durationRatio = EnvelopeModel.Duration / 1000.0f;  // In seconds
            }

            // Multi-segment envelopes take the new length directly. Analysed envelopes change
            // speed instead; for example, a ratio of 1.5 gives a speed of about 0.667.
            if (EnvelopeModel.Mode == EnvelopeModel.EnvelopeMode.MultiSegment)
            {
                EnvelopeModel.Duration = durationRand * 1000.0f;
            }
            else
            {
                EnvelopeModel.PlaybackSpeed = 1.0f / m_durationRatio;
            }

            // Re-initializing scales the envelope duration parameter by the new ratio.
            InitializeEnvelopeModel();
        }

        // Génère une amplitude de fréquence aléatoire (pitch), e.g. bande passante des modificateurs
        private void RandomizePitchRange()
        {
            // Each bound moves by a uniform offset within ±75·factor. For example, at factor 1
            // with r = 0.9, MinY 10 shifts by +60 to 70; each result is then clamped to 10..160.
            float pitchVariationRandomFactor = m_rrdPitchVariation.Value / 100.0f;
            pitchVariationRandomFactor *= Globals.Patch.RandomPlay / 100.0f;

            float randPitchRange = 150.0f * pitchVariationRandomFactor;

            m_currentMinPitch = SketchPadMinY + ((float)Globals.Random.NextDouble() - 0.5f) * randPitchRange;
            if (m_currentMinPitch < 10)
            {
                m_currentMinPitch = 10;
            }
            else if (m_currentMinPitch > 160)
            {
                m_currentMinPitch = 160;
            }

            m_currentMaxPitch = SketchPadMaxY + ((float)Globals.Random.NextDouble() - 0.5f) * randPitchRange;
            if (m_currentMaxPitch < 10)
            {
                m_currentMaxPitch = 10;
            }
            else if (m_currentMaxPitch > 160)
            {
                m_currentMaxPitch = 160;
            }
        }

        // Génère une liste de modificateurs en fonction de trois critères: amplitude, bande passante et fréquence centrale
        private void RandomizeDeflectors()
        {
            // Does nothing until Initialize has created the per-stroke lists.
            if (m_strokeDeflectors != null && ParameterCurves != null)
            {
                float deflectorsRandomFactor = m_rrdDeflectorsVariation.Value / 100.0f;
                deflectorsRandomFactor *= Globals.Patch.RandomPlay / 100.0f;

                // Clear deflectors par doigt
                for (int i = 0; i < ParameterCurves.Count; i++)
                {
                    // Drops the clones made in Initialize; every stroke is refilled below.
                    m_strokeDeflectors[i].Clear();
                }

                // Chaque doigt comporte les mêmes déflecteurs
                // De nouveaux déflecteurs sont ajoutés à chaque doigt
                foreach (AirDeflectorParams originalAdp in SpectralModel.AirDeflectorParams)
                {
                    // At full variation the amplitude moves by up to ±0.45, then is clamped to
                    // 0.1..1.0, the same range InitializeAirDeflectors maps bands into.
                    float ampRandomVariation = 0.9f * deflectorsRandomFactor;
                    float amp = originalAdp.Amp  // entre 0.1 et 1.0
                        + ((float)Globals.Random.NextDouble() - 0.5f) * ampRandomVariation;

                    if (amp < 0.1f) { amp = 0.1f; }
                    else if (amp > 1.0f) { amp = 1.0f; }

                    // At full variation the frequency moves by up to ±495 Hz, clamped to 10..1000
                    // Hz.
                    float freqRandomVariation = 990 * deflectorsRandomFactor;
                    float freq = originalAdp.CenterFreq +  // entre 10 et 1000 Hz
                        ((float)Globals.Random.NextDouble() - 0.5f) * freqRandomVariation;

                    if (freq < 10.0f) { freq = 10.0f; }
                    else if (freq > 1000.0f) { freq = 1000.0f; }

                    // At full variation Q moves by up to ±24.95, clamped to 0.1..50.
                    float qRandomVariation = 49.9f * deflectorsRandomFactor;
                    float q = originalAdp.Q +  // entre 0.1 et 50.0
                        ((float)Globals.Random.NextDouble() - 0.5f) * qRandomVariation;

                    if (q < 0.1f) { q = 0.1f; }
                    else if (q > 50f) { q = 50.0f; }

                    float gustinessOffset = originalAdp.GustinessOffset;

                    // One random parameter set per original deflector is shared by all strokes,
                    // but each stroke gets its own AirDeflector instance and so its own state.
                    AirDeflectorParams randAdp = new AirDeflectorParams(amp, gustinessOffset, freq, q);

                    for (int i = 0; i < ParameterCurves.Count; i++)
                    {
                        m_strokeDeflectors[i].Add(new AirDeflector(randAdp));
                    }
                }
            }
        }

        // Génère des courbes d'automation aléatoires en fonction de la durée, la bande passante et la fréquence centrale
        private void RandomizeTrajectories()
        {
            // Each point is displaced from where the previous displaced point plus the original
            // step lands. The stroke keeps its shape while drifting by up to 0.3 of the pad at
            // full variation.
            if (ParameterCurves != null)
            {
                float trajectoriesRandomFactor = m_rrdTrajectoriesVariation.Value / 100.0f;
                trajectoriesRandomFactor *= Globals.Patch.RandomPlay / 100.0f;

                float trajectoryRandomMaxDistance = 0.3f * trajectoriesRandomFactor;

                m_currentCurves = new List<ParameterCurve>();

                foreach (ParameterCurve originalCurve in ParameterCurves)
                {
                    ParameterCurve randCurve = new ParameterCurve();
                    float curX = originalCurve.ParameterCurvePoints[0].PosX;
                    float curY = originalCurve.ParameterCurvePoints[0].PosY;

                    for (int i = 0; i < originalCurve.ParameterCurvePoints.Count; i++)
                    {
                        PointF deltaPointF = new PointF(0, 0);

                        // Original step to the next point; the last point has no successor and
                        // keeps a zero step.
                        if (i != originalCurve.ParameterCurvePoints.Count - 1)
                        {
                            deltaPointF = new PointF(originalCurve.ParameterCurvePoints[i + 1].PosX - originalCurve.ParameterCurvePoints[i].PosX,
                                originalCurve.ParameterCurvePoints[i + 1].PosY - originalCurve.ParameterCurvePoints[i].PosY);
                        }

                        float randX = 0;
                        float randY = 0;

                        int tries = 0;

                        // Draws a random offset inside a disc and retries until the point lies in
                        // the unit square, for at most ten tries.
                        do
                        {
                            float randomDistance = (float)Globals.Random.NextDouble() * trajectoryRandomMaxDistance;
                            float theta = (float)((float)Globals.Random.NextDouble() * 2 * Math.PI);

                            randX = curX + randomDistance * (float)Math.Cos(theta);
                            randY = curY + randomDistance * (float)Math.Sin(theta);

                            tries++;
                        } while ((randX < 0 || randX > 1 || randY < 0 || randY > 1) && tries < 10);

                        // After ten tries the last candidate is reflected back into 0..1; for
                        // example, x = -0.1 becomes 0.1 and x = 1.2 becomes 0.8.
                        if (tries == 10)
                        {
                            if (randX < 0) { randX = -randX; }
                            if (randY < 0) { randY = -randY; }

                            if (randX > 1) { randX = 2 - randX; }
                            if (randY > 1) { randY = 2 - randY; }
                        }

                        // Point times are stretched by the duration ratio, for example 1000 × 1.5
                        // = 1500.
                        uint addedTime = (uint)(m_durationRatio * originalCurve.ParameterCurvePoints[i].Time);
                        randCurve.ParameterCurvePoints.Add(new ParameterCurvePoint(randX, randY,
                            originalCurve.ParameterCurvePoints[i].Pressure, addedTime));

                        // The next start is this displaced point plus the original step, so
                        // offsets build up as drift rather than as noise on each point.
                        curX = randX + deltaPointF.X;
                        curY = randY + deltaPointF.Y;
                    }

                    m_currentCurves.Add(randCurve);
                }
            }
        }

        // Retourne le nombre de canaux pour ce Whoosh
        public override int GetChannelsNumber()
        {
            // Bypass reports the external patch's channel count; otherwise the output is stereo.
            if (m_bWhooshBypass && m_patch != null)
                return m_patch.GetChannelsNumber();

            return 2;
        }

        // Retourne la durée en secondes de cette réalisation nominal du son Whoosh
        public override float GetDuration()
        {
            // Longest stroke length divided by the sample rate, treating GetLength as samples; for
            // example, 96000 at 48000 Hz gives 2 s. Returns 0 without sketchpad curves.
            float whooshDuration = 0;

            if (ParameterCurves != null)
            {
                uint maxLength = 0;
                foreach (ParameterCurve curve in ParameterCurves)
                {
                    if (curve.GetLength() > maxLength)
                    {
                        maxLength = curve.GetLength();
                    }
                }
                whooshDuration = (float)maxLength / Globals.Settings.SampleRate;
            }

            return whooshDuration;  // in seconds
        }

        // Retourne le temps minimum écoulé utilisé pour que l'instance du dit objet retourne faux pour la
        // fonction IsPlaying. Ceci est pour permettre au moteur du générateur stochastique de
        // savoir quand arrêter la génération d'un patch.
        public override uint GetReleaseLength()
        {
            // No release beyond m_durationInSamples, which already includes the delay tail.
            return 0;
        }

        // Calcule l'échantillon résultant à utiliser par la fonction Tick
        private void CalculateSample(int stroke, float posX, float posY, float pressure, out float left, out float right)
        {
            // Bandwidth, cutoff and pan are fixed constants for every deflector; only the pitch
            // ratio follows the position.
            var deflectorBw = 0.1f;
            float cutoff = 0.5f;
            var deflectorIncrementRatio = 20.0f;

            var pan = 0.25f;
            float returnSample = 0;

            // posY 0 maps to m_currentMaxPitch and posY 1 to the min; for example, bounds 10..160
            // with posY 0.25 give 122.5.
            deflectorIncrementRatio = m_currentMinPitch +
                (m_currentMaxPitch - m_currentMinPitch) * (1.0f - posY);

            // Live input drives the shared deflector list. Strokes use their own list, so two
            // strokes never share filter state.
            if (m_bFromSketchPad)
            {
                foreach (AirDeflector deflector in m_airDeflectors)
                {
                    returnSample += deflector.Tick(deflectorIncrementRatio, deflectorBw, cutoff, pan);
                }

                // Sum boosted by 1 + pan, which is ×1.25 here.
                returnSample *= (1 + pan);
            }
            else
            {
                foreach (AirDeflector deflector in m_strokeDeflectors[stroke])
                {
                    returnSample += deflector.Tick(deflectorIncrementRatio, deflectorBw, cutoff, pan);
                }

                returnSample *= (1 + pan);
            }

            returnSample *= m_deflectorsLevel;

            // The analysed sample is read only while the cursor is inside the spectrum for the
            // current direction. Past the end without looping it adds nothing.
            if (SpectralModel.Spectrum != null)
            {
                if ((!m_bSampleReverse && SpectrumIndex < SpectralModel.Spectrum.Length) ||
                    (m_bSampleReverse && SpectrumIndex >= 0))
                {
                    float nextIndex = 0;

                    // Pitched playback uses the same Y mapping centred on 85. Above it the step
                    // rises to 2 at 160; below it the step falls to 0.5 at 10. For example, pitch
                    // 122.5 gives a step of 1.5.
                    if (m_bSamplePitched)
                    {
                        float realPitch = m_currentMinPitch +
                            (m_currentMaxPitch - m_currentMinPitch) * (1.0f - posY);

                        float midPitch = 85.0f;

                        if (realPitch > midPitch)
                        {
                            realPitch = (realPitch - midPitch) / (160.0f - midPitch);
                            SpectrumIncrement = 1.0f + realPitch;
                        }
                        else
                        {
                            realPitch = (realPitch - midPitch) / (10.0f - midPitch);
                            SpectrumIncrement = 1.0f - realPitch * 0.5f;
                        }
                    }
                    else
                    {
                        SpectrumIncrement = 1.0f;
                    }

                    nextIndex = 0;

                    // With looping, the next position wraps back into the spectrum; without
                    // looping it can leave the range and stop further reads.
                    if (m_bSampleReverse)
                    {
                        nextIndex = SpectrumIndex - SpectrumIncrement;

                        int maxIndex = SpectralModel.Spectrum.Length - 1;
                        while (m_bSampleLoop && nextIndex < 0)
                        {
                            nextIndex += maxIndex;
                        }
                    }
                    else
                    {
                        nextIndex = SpectrumIndex + SpectrumIncrement;
                        while (m_bSampleLoop && nextIndex >= SpectralModel.Spectrum.Length)
                        {
                            nextIndex -= SpectralModel.Spectrum.Length;
                        }
                    }

                    // At the edge the current sample is used as is. Otherwise the value moves
                    // toward the sample at the next read position by the fractional part; for
                    // example, index 4.25 to 5.25 gives s4 + 0.25·(s5 − s4).
                    if (nextIndex < 0 || nextIndex >= SpectralModel.Spectrum.Length)
                    {
                        returnSample += m_sampleLevel * SpectralModel.Spectrum[(int)SpectrumIndex];
                    }
                    else
                    {
                        returnSample += m_sampleLevel * (SpectralModel.Spectrum[(int)SpectrumIndex] +
                              (SpectralModel.Spectrum[(int)nextIndex] - SpectralModel.Spectrum[(int)SpectrumIndex])
                             * (SpectrumIndex - (int)SpectrumIndex));
                    }

                    // The cursor is a shared property, so with several strokes it moves once per
                    // stroke within each Tick.
                    SpectrumIndex = nextIndex;
                }
            }

            // The external patch is ticked only for stroke 0 or live input (stroke -1), so it
            // advances once per Tick whatever the stroke count.
            if (m_patch != null)
            {
                if (stroke <= 0)
                {
                    // Routes position and pressure to the chosen meta slots; destination 0 (none)
                    // becomes -1.
                    m_patch.MetaParameter_SetValue((short)(m_modXDest - 1), posX);
                    m_patch.MetaParameter_SetValue((short)(m_modYDest - 1), posY);
                    m_patch.MetaParameter_SetValue((short)(m_modPressureDest - 1), pressure);

                    float leftPatchSample, rightPatchSample;
                    m_patch.Tick(out leftPatchSample, out rightPatchSample);
                    // The external patch's two channels are summed into the mono signal before
                    // panning.
                    returnSample += m_patchLevel * (leftPatchSample + rightPatchSample);
                }
            }

            // Modulation de l'enveloppe en fonction de la pression
            if (IsAmpModulatedByPressure)
            {
                // Pressure, envelope and LFO scale the mono sum in turn; InitializeSketchPadData
                // turns all three on.
                returnSample *= pressure;
            }

            // Modulation d'amplitude via l'enveloppe
            if (IsAmpModulatedByEnvelope)
            {
                returnSample *= m_lastEnvTick;
            }

            // Modulation d'amplitude via le LFO
            if (IsAmpModulatedByLFO)
            {
                // Tremolo as attenuation: an LFO output of 0 passes the signal fully and 1
                // silences it.
                returnSample *= (1.0f - m_lastLFOTick);
            }

            // Modulation de panoramique en fonction de l'axe x
            float scaleLeft = 1.0f;
            float scaleRight = 1.0f;

            // Blends a square and a linear law weighted by MathUtils.PanScale; posX 0 is fully
            // left. At posX 0.5 each side gets PanScale·0.25 + (1 − PanScale)·0.5.
            if (IsPanModulatedByX)
            {
                float linearScaleL = 1.0f - posX;
                float linearScaleR = 1.0f - linearScaleL;

                scaleLeft = MathUtils.PanScale *
                    linearScaleL * linearScaleL + (1 - MathUtils.PanScale) * linearScaleL;
                scaleRight = MathUtils.PanScale *
                    linearScaleR * linearScaleR + (1 - MathUtils.PanScale) * linearScaleR;
            }

            left = returnSample * scaleLeft;
            right = returnSample * scaleRight;
        }

        /// <summary>
        /// Never called: the model renders sample by sample through Tick (HasBlockProcess is
        /// false).
        /// </summary>
        public override void Process(float[] data, int channel, out int processedLength)
        {
            processedLength = 0;
        }

        // Calcule l'échantillon courant actuel
        public override void Tick(out float left, out float right)
        {
            // Bypass plays the external patch alone at m_patchLevel, skips every other stage and
            // ends when that patch stops playing.
            if (m_bWhooshBypass && m_patch != null)
            {
                // Marks the start of playback so the end event below follows a real play.
                if (!IsPlaying)
                    IsPlaying = true;

                float leftPatchSample, rightPatchSample;
                m_patch.Tick(out leftPatchSample, out rightPatchSample);
                left = m_patchLevel * leftPatchSample;
                right = m_patchLevel * rightPatchSample;

                if (!m_patch.IsPlaying)
                {
                    if (Event_IsActivated("End of sound"))
                    {
                        RaiseEvent("End of sound", null);
                    }
                    IsPlaying = false;
                }

                return;
            }

            // Total length is curve seconds × m_durationRatio × sample rate plus the delay tail;
            // for example, 2 s, a ratio of 1.5 and 48000 Hz give 144000 plus the tail. Live
            // sketchpad playback ignores this limit.
            if (!m_bFromSketchPad && m_index >= m_durationInSamples)
            {
                // End of sound fires once: IsPlaying is cleared the first time, and later calls
                // output silence.
                if (IsPlaying)
                {
                    if (Event_IsActivated("End of sound"))
                    {
                        RaiseEvent("End of sound", null);
                    }

                    IsPlaying = false;
                }
                
                left = right = 0;
                return;
            }

            // Meta-parameters and automation advance before any value is read, so this sample uses
            // current data.
            if (!IsPlaying)
                IsPlaying = true;

            // Mise à jour des meta-parameters
            MetaParameter_Process();

            // Mise à jour des automation curves
            AutomationCurve_Process();

            // Contrôle et calcul du gain, du saturateur et du délai

            // Gain
            if (!MetaParameter_GetParameterValue("Gain", out m_currentGain))
            {
                // A meta value overrides the curve. Curve and meta values are in dB and are
                // converted here, while the constant case reuses the linear m_masterGain.
                m_currentGain = GetAutomationValue(m_masterGain, ref m_curveGain);
                if (m_curveGain.CurveIndex == -1) // Constant value
                {
                    m_currentGain = m_masterGain;
                }
                else
                {
                    // Temporary solution waiting for correct implementation of
                    // decibel curve calculation in GetAutomationValue
                    m_currentGain = AudioUtils.DBToLinear(m_currentGain);
                }
            }
            else
            {
                m_currentGain = AudioUtils.DBToLinear(m_currentGain);
            }

            // LFO Rate
            if (!MetaParameter_GetParameterValue("LFO Rate", out m_currentLFORate))
            {
                m_currentLFORate = GetAutomationValue(m_lfo.Rate, ref m_curveLFORate);
            }

            // LFO Amount
            bool bIntegerLfoAmount = MetaParameter_GetParameterValue("LFO Amount", out m_currentLFOAmount);
            if (!bIntegerLfoAmount)
            {
                m_currentLFOAmount = GetAutomationValue(m_lfo.Amount, ref m_curveLFOAmount);
            }

            // Saturation
            if (!MetaParameter_GetParameterValue("Saturation", out m_currentSaturation))
            {
                m_currentSaturation = GetAutomationValue(m_masterSaturation, ref m_curveSaturation);
            }

            // Delays
            if (!MetaParameter_GetParameterValue("Delay Feedback", out m_currentDelayFeedback))
            {
                m_currentDelayFeedback = GetAutomationValue(m_delayFeedback, ref m_curveDelayFeedback);
            }
            if (!MetaParameter_GetParameterValue("Delay Dry/Wet Mix", out m_currentDelayMix))
            {
                m_currentDelayMix = GetAutomationValue(m_delayMix, ref m_curveDelayMix);
            }

            // Envelope and LFO tick once per output sample, not per stroke, and their values are
            // kept for CalculateSample.
            m_lastEnvTick = EnvelopeModel.Tick();

            m_lfo.Rate = m_currentLFORate;

            // With no curve and no meta value, the amount is already 0..1 and is used as is.
            // Otherwise it is treated as percent; for example, 50 becomes 0.5.
            if (m_curveLFOAmount.CurveIndex == -1 && !bIntegerLfoAmount) // Constant value
            {
                m_lfo.Amount = m_currentLFOAmount;
            }
            else
            {
                m_lfo.Amount = m_currentLFOAmount / 100.0f;
            }

            m_lastLFOTick = m_lfo.Tick();

            // Génère un son
            // Le son se compose de modificateurs d'air, d'échantillons, d'enveloppe et de LFO
            if (m_bFromSketchPad)
            {
                // Live input passes stroke -1, which selects the shared deflector list and still
                // ticks the external patch.
                CalculateSample(-1, PositionX, PositionY, Pressure,
                                out left, out right);
            }
            else
            {
                float posX = 0;
                float posY = 0;
                float pressure = 1;

                left = right = 0;

                // i walks m_currentCurves in step with m_points and m_strokeDeflectors, which
                // Initialize sized from ParameterCurves.
                int i = 0;
                foreach (ParameterCurve parameterCurve in m_currentCurves)
                {
                    // Pour le doigt "i": point courant sur la courbe
                    int point = m_points[i];

                    // The point is read before its cursor moves, so a new position sounds one
                    // sample after its time. The last point holds until the sound ends.
                    posX = parameterCurve.ParameterCurvePoints[point].PosX;
                    posY = parameterCurve.ParameterCurvePoints[point].PosY;
                    pressure = parameterCurve.ParameterCurvePoints[point].Pressure;

                    // Moves at most one point per sample, once the current point's time has been
                    // reached.
                    if (point != parameterCurve.ParameterCurvePoints.Count - 1 &&
                        parameterCurve.ParameterCurvePoints[point].Time <= m_index)
                    {
                        m_points[i]++;
                    }

                    float leftStrokeSample = 0;
                    float rightStrokeSample = 0;

                    CalculateSample(i, posX, posY, pressure,
                                    out leftStrokeSample, out rightStrokeSample);

                    // Strokes are summed without normalization, so more strokes give a louder
                    // result.
                    left += leftStrokeSample;
                    right += rightStrokeSample;

                    i++;
                }
            }

            // Génère un son de type drop tone
            float dropTone = m_dropTone.Tick();
            // The drop tone is added equally to both channels after panning.
            left += dropTone;
            right += dropTone;

            // Effets en sorties
            left = m_EQ5BandsLeft.Tick(left);
            // EQ comes first, so the gain sets the level driving the saturator. Delay comes last,
            // so the echoes carry the saturated sound.
            right = m_EQ5BandsRight.Tick(right);

            left *= m_currentGain;
            right *= m_currentGain;

            // Factor again one tenth of the current saturation, matching Initialize.
            m_saturator.SaturationFactor = m_currentSaturation * 0.1f;
            left = m_saturator.Tick(left);
            right = m_saturator.Tick(right);

            // Feedback and mix follow automation on every sample; the delay time set in Initialize
            // stays fixed.
            m_delayL.Feedback = m_currentDelayFeedback;
            m_delayR.Feedback = m_currentDelayFeedback;

            m_delayL.Wet = m_currentDelayMix;
            m_delayR.Wet = m_currentDelayMix;

            left = m_delayL.Tick(left);
            right = m_delayR.Tick(right);

            // The clock advances only on rendered samples, not in bypass or after the end.
            m_index++;
        }

        // Détruit ce whoosh
        public override void Terminate()
        {

        }

        // Calcule le coût du son (taille des données du modèle)
        public override PatchCost CalculateCost()
        {
            var cost = new PatchCost();

            BinaryContext context = new BinaryContext();
            // Cost is the full serialized size, measured by running the export with a fresh
            // context.
            cost.ModelDataSize = (uint)GetBinaryObject(ref context).Length;

            return cost;
        }

        // Retourne un tableau d'octets du Whoosh
        public override byte[] GetBinaryObject(ref BinaryContext context)
        {
            // Layout: header, common objects, a five-word offset table, then four blocks and the
            // assets. The blocks are the envelope; levels, tone, sample and spectrum; LFO,
            // variations and effects; and the sketchpad. The table is reserved first and filled
            // once the block lengths are known.
            uint alignment = context.Alignment;

            using (var stream = new MemoryStream())
            {
                EndianBitConverter converter = null;

                // Byte order follows the context, so the same patch can be written for big- or
                // little-endian targets.
                if (context.Endianness == Endianness.BigEndian)
                    converter = new BigEndianBitConverter();
                else
                    converter = new LittleEndianBitConverter();

                var writer = new EndianBinaryWriter(converter, stream);

                // Header
                WriteBinaryPatchHeader(ref writer, ref context);

                // Global data
                WriteBinaryCommonObjects(ref writer, ref context);

                // Save current position and write a temporary block
                long curPos = writer.BaseStream.Position;

                // Five placeholder words (20 bytes), filled in below.
                uint tmp = 0;
                writer.Write(tmp);
                writer.Write(tmp);
                writer.Write(tmp);
                writer.Write(tmp);
                writer.Write(tmp);

                // 1st Block: Envelope
                uint lengthBlock1 = m_envelopeModel.WriteBinary(ref writer, ref context);

                // 2nd Block: Effect & Tone & Sample
                long prePos = writer.BaseStream.Position;

                // Values are written by parameter name together with their random range data. This
                // order is the format, so any reader depends on it.
                WriteBinaryParam("Tone Level", ref m_rrdToneLevel, ref writer, ref context);
                WriteBinaryParam("Patch Level", ref m_rrdPatchLevel, ref writer, ref context);
                WriteBinaryParam("Sample Level", ref m_rrdSampleLevel, ref writer, ref context);
                WriteBinaryParam("Deflectors Level", ref m_rrdDeflectorsLevel, ref writer, ref context);

                WriteBinaryParam("Tone Low Pitch", ref m_rrdToneLowPitch, ref writer, ref context);
                WriteBinaryParam("Tone High Pitch", ref m_rrdToneHighPitch, ref writer, ref context);
                m_redTonePitchEnvelope.WriteBinary(ref writer, ref context);
                m_redToneAmplitudeEnvelope.WriteBinary(ref writer, ref context);

                // Destination indices keep 0 for none and 1..16 for meta slots, widened to int.
                writer.Write((int)m_modXDest);
                writer.Write((int)m_modYDest);
                writer.Write((int)m_modPressureDest);
                Patch.AddAsset((string)Parameter_GetValue("Patch"), ref writer, ref context);

                // Bit field with 1 for loop, 2 for reverse and 4 for pitched; for example, loop
                // plus pitched gives 5.
                uint boolValues = 0;
                if (m_bSampleLoop) { boolValues += 1; }
                if (m_bSampleReverse) { boolValues += 2; }
                if (m_bSamplePitched) { boolValues += 4; }
                writer.Write(boolValues);

                // Deflectors are rebuilt from the noise bands just before writing, so the spectral
                // model's parameter list matches the current settings.
                InitializeAirDeflectors();
                m_spectralModel.WriteBinary(ref writer, ref context);

                // Block lengths are measured from stream positions, so the offsets stay correct
                // whatever each writer emits.
                uint lengthBlock2 = (uint)(writer.BaseStream.Position - prePos);

                // 3rd Block: Movement & Post Effect
                prePos = writer.BaseStream.Position;

                WriteBinaryParam("LFO Rate", ref m_rrdLfoRate, ref writer, ref context);
                WriteBinaryParam("LFO Amount", ref m_rrdLfoAmount, ref writer, ref context);
                WriteBinaryParam("LFO Delay", ref m_rrdLfoDelay, ref writer, ref context);
                WriteBinaryParam("LFO Attack", ref m_rrdLfoAttack, ref writer, ref context);

                WriteBinaryParam("Duration", ref m_rrdDurationVariation, ref writer, ref context);
                WriteBinaryParam("Pitch Range", ref m_rrdPitchVariation, ref writer, ref context);
                WriteBinaryParam("Movement", ref m_rrdTrajectoriesVariation, ref writer, ref context);
                WriteBinaryParam("Deflectors", ref m_rrdDeflectorsVariation, ref writer, ref context);

                WriteBinaryParam("Saturation", ref m_rrdSaturation, ref writer, ref context);
                WriteBinaryParam("Delay Time", ref m_rrdDelayTime, ref writer, ref context);
                WriteBinaryParam("Delay Feedback", ref m_rrdDelayFeedback, ref writer, ref context);
                WriteBinaryParam("Delay Dry/Wet Mix", ref m_rrdDelayMix, ref writer, ref context);
                WriteBinaryParam("Delay Gain", ref m_rrdGain, ref writer, ref context);

                m_EQ5BandsLeft.WriteBinary(ref writer, ref context);

                uint lengthBlock3 = (uint)(writer.BaseStream.Position - prePos);

                // 4th Block: Sketch Pad
                uint lengthBlock4 = SketchPadUtils.WriteBinary(this,
                    SketchPadMinY, SketchPadMaxY, "", ColorComponent.None,
                    ref writer, ref context);

                // Write value
                long lastPos = writer.BaseStream.Position;
                writer.BaseStream.Seek(curPos, SeekOrigin.Begin);

                // Offsets count from the table start and begin at 20, just past the five words.
                // For example, blocks of 100, 60 and 40 bytes put block 2 at 120, block 3 at 180
                // and block 4 at 220.
                tmp = 20; // aligned to 20 bytes
                writer.Write(tmp);     // Offset to block1 (Envelope)
                tmp += lengthBlock1;   
                writer.Write(tmp);     // Offset to block2 (Effect & Tone & Sample)
                tmp += lengthBlock2;
                writer.Write(tmp);     // Offset to block3 (Movement & Post Effect)
                tmp += lengthBlock3;
                writer.Write(tmp);     // Offset to block4 (Sketch Pad)
                tmp += lengthBlock4;
                writer.Write(tmp);     // End of the blocks

                // Returns to the end so the assets are appended after the blocks instead of
                // overwriting them.
                writer.BaseStream.Seek(lastPos, SeekOrigin.Begin);

                // Asset files
                WriteBinaryAssets(ref writer, ref context);

                writer.Close();
                return stream.ToArray();
            }
        }

        // Sauvegarde ce whoosh
        public override bool Write(string path)
        {
            XmlTextWriter writer = null;
            // Returns false only when the XML writer cannot be created. After the general data,
            // the sketchpad section stores the variation flag, the Y bounds and the ink.
            if (!XmlUtils.CreatePatchXmlWriter(path, GetType().Name, new Version(1, 0, 0, 0), out writer)) { return false; }

            WriteGeneralPatchData(ref writer);

            // SketchPad
            XmlUtils.WriteSketchPadData(ref writer, this, m_bVariationEnabled,
                SketchPadMinY, SketchPadMaxY, Ink, false);

            XmlUtils.WriteEndPatchXmlFile(ref writer);

            return true;
        }

        // Lit un Whoosh dans un fichier
        public override bool Read(Stream stream, string path, LoadingSource source = LoadingSource.GUI)
        {
            // Sources are tried in order: the given stream, then the asset stream callback, then
            // the file path. Any exception makes Read return false.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                if (stream != null)
                {
                    // Rewinds so loading starts at the beginning whatever the stream's current
                    // position is.
                    stream.Position = 0;
                    xmlDoc.Load(stream);
                }
                else if (Globals.AssetStreamRequested != null)
                {
                    Globals.AssetStreamRequested(path, out stream);
                    stream.Position = 0;
                    xmlDoc.Load(stream);
                }
                else
                {
                    xmlDoc.Load(path);
                }
                
                ReadGeneralPatchData(xmlDoc, path);

                // Outside the GUI, FromCommandLineReadAction sets the envelope and spectral modes
                // and loads the analysis files named by the parameters just read.
                if (source != LoadingSource.GUI)
                {
                    FromCommandLineReadAction();
                }

                // Lecture des données du sketchpad: paramètres du son + aléatoire
                ISketchPadData isketData = this;
                // Passes this as ISketchPadData, so the reader fills curves, modulation flags and
                // Y bounds directly.
                XmlUtils.ReadSketchPadData(xmlDoc, 
                    ref isketData, ref m_bVariationEnabled, source, false);

                // A lot of specific code to handle export
                if (source == LoadingSource.BinaryExport)
                {
                    // For binary export FromCommandLineReadAction has already run. This block sets
                    // the source paths again when they are not blank, so GetExternalAssetsPaths
                    // lists them, and it repeats the envelope mode choice.
                    StringParameter sp = (StringParameter)m_parameters[Parameter_GetIndex("Deflector Analysis")];

                    if (!string.IsNullOrWhiteSpace((string)sp.Value))
                    {
                        m_spectralModel.SpectrumSourceFile = (string)sp.Value;
                    }

                    sp = (StringParameter)m_parameters[Parameter_GetIndex("Envelope Analysis")];

                    if (!string.IsNullOrWhiteSpace((string)sp.Value))
                    {
                        m_envelopeModel.EnvelopeSourceFile = (string)sp.Value;
                    }

                    BooleanParameter bp = (BooleanParameter)m_parameters[Parameter_GetIndex("Use Sample For Envelope")];

                    if ((bool)bp.Value)
                    {
                        m_envelopeModel.Mode = EnvelopeModel.EnvelopeMode.FromAnalysis;
                    }
                    else
                    {
                        m_envelopeModel.Mode = EnvelopeModel.EnvelopeMode.MultiSegment;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        // Retourne le liste des fichiers d'échantillon et d'enveloppe utilisés
        public override List<string> GetExternalAssetsPaths()
        {
            // Lists the envelope file only when the envelope is in analysis mode, the spectrum
            // file whenever it is set, and the external patch path; blank entries are skipped.
            List<string> paths = new List<string>();

            if (EnvelopeModel.Mode == EnvelopeModel.EnvelopeMode.FromAnalysis &&
                !string.IsNullOrWhiteSpace(EnvelopeModel.EnvelopeSourceFile))
            {
                paths.Add(EnvelopeModel.EnvelopeSourceFile);
            }

            if (!string.IsNullOrWhiteSpace(SpectralModel.SpectrumSourceFile))
            {
                paths.Add(SpectralModel.SpectrumSourceFile);
            }

            string modelPath = (string)Parameter_GetValue("Patch");

            if (!string.IsNullOrWhiteSpace(modelPath))
                paths.Add(modelPath);
            
            return paths;
        }
        #endregion

        #region Fonctions propres à Whoosh

        // Implémentation Obligatoire
        protected override void InitializeRandomData()
        {
            // Base setup runs first. Then each tone envelope enum gets random data built from its
            // current value and its random index set.
            base.InitializeRandomData();

            EnumParameter enumParameter = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Tone Pitch Envelope"));
            m_redTonePitchEnvelope = new RandomEnumData((short)enumParameter.Value, enumParameter.RandomNameIndices);
            
            enumParameter = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Tone Amplitude Envelope"));
            m_redToneAmplitudeEnvelope = new RandomEnumData((short)enumParameter.Value, enumParameter.RandomNameIndices);
        }

        // Initialisation des modificateurs d'air associés aux noise bands (deflectors)
        private void InitializeAirDeflectors()
        {
            // Both lists are cleared first, so repeated calls from Initialize and GetBinaryObject
            // do not pile up entries.
            m_airDeflectors.Clear();
            SpectralModel.AirDeflectorParams.Clear();

            short noiseBandsIndex = Parameter_GetIndex("Noise Bands");
            if (noiseBandsIndex != -1)
            {
                NoiseBandsParameter nbp = (NoiseBandsParameter)Parameter_GetInfo(noiseBandsIndex);

                int maxDeflectors = Convert.ToInt32(AlgoParameter_GetValue("Max Deflectors"));
                // Sorted by ascending amplitude and trimmed from the front, so the loudest bands
                // survive. For example, 14 bands with a limit of 10 drop the 4 quietest.
                List<NoiseBand> bands = nbp.Bands.OrderBy(o => o.Amplitude).ToList();
                if (bands.Count > maxDeflectors)
                {
                    bands.RemoveRange(0, Convert.ToInt32(bands.Count - maxDeflectors));
                }

                foreach (NoiseBand nb in bands)
                {
                    // Normalized band values map into deflector ranges. Amplitude 0.5 gives 0.55,
                    // frequency 0.5 gives 505 Hz, and bandwidth 0.2 gives Q 40.02, so narrower
                    // bands get a higher Q.
                    float amp = 0.1f + nb.Amplitude * 0.90f;           // 0.1..1.0
                    float centerFreq = 10.0f + nb.Frequency * 990.0f; // 10..1000
                    float q = 0.1f + (1.0f - nb.Bandwidth) * 49.9f;   // 0.1..50

                    // Gustiness is fixed at 0.2. Separate instances keep the live deflectors apart
                    // from the spectral model's parameter list.
                    m_airDeflectors.Add(new AirDeflector(new AirDeflectorParams(amp, 0.2f, centerFreq, q)));
                    SpectralModel.AirDeflectorParams.Add(new AirDeflectorParams(amp, 0.2f, centerFreq, q));
                }
            }
        }

        // Initialisation du patch source
        private void InitializePatchSource()
        {
            // Cleared first and set only after the nested patch has initialized.
            m_bFileRead = false;

            string patchPath = (string)Parameter_GetValue("Patch");

            // Détecte automatiquement le type de modèle dans le stream ou le fichier XML.
            Stream assetPatchStream = null;
            Type patchType = null;

            // Type detection reads the asset stream, so the stream is rewound before Read. Without
            // the callback, the file must exist on disk.
            if (Globals.AssetStreamRequested != null)
            {
                Globals.AssetStreamRequested(patchPath, out assetPatchStream);
                patchType = XmlUtils.GetPatchType(assetPatchStream);
                assetPatchStream.Position = 0;
            }
            else if (File.Exists(patchPath))
            {
                patchType = XmlUtils.GetPatchType(patchPath);
            }

            // Missing or unrecognized patch: the method logs and returns, and m_patch keeps its
            // earlier value.
            if (patchType == null)
            {
                Console.WriteLine("Can not recognize the model in the patch: " + System.IO.Path.GetFileName(patchPath));
                return;
            }

            // Create patch
            string oldCurrentReadPatchPath = Globals.CurrentReadPatchPath;
            // The global current read path points at the nested patch while it is created and
            // read, and is restored once the patch is registered.
            Globals.CurrentReadPatchPath = patchPath;
            m_patch = Activator.CreateInstance(patchType) as Patch;

            if (m_patch == null || !m_patch.Read(assetPatchStream, patchPath, LoadingSource.PatchPlayer))
            {
                throw new Exception("The patch cannot be created");
            }

            ReferencePatchLoaded(m_patch, patchPath);
            Globals.CurrentReadPatchPath = oldCurrentReadPatchPath;

            // The nested patch inherits the global random play amount and is set to single-sample
            // ticking, since Tick pulls one sample at a time from it.
            m_patch.RandomPlay = Globals.Patch.RandomPlay;
            m_patch.HasBlockProcess = false;

            // If its Initialize fails, the patch is dropped and this whoosh plays without it.
            if (m_patch.Initialize(false))
            {
                m_patch.MetaParameter_Init();
                m_bFileRead = true;
            }
            else
            {
                m_patch = null;
                m_bFileRead = false;
            }
        }

        #endregion

        #region Implémentation de l'interface ISketchPadData Interface

        /// <summary>
        /// State shared with the sketchpad editor. SpectrumIndex and SpectrumIncrement also serve
        /// as CalculateSample's read cursor into the analysed sample.
        /// </summary>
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

        /// <summary>
        /// Latest stylus values, set by SetSketchPadParameterFromStylus and read by Tick in live
        /// mode.
        /// </summary>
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

        public void SetSketchPadParameterFromStylus(float posX, float posY, float pressure)
        {
            PositionX = posX;
            PositionY = posY;
            Pressure = pressure;
        }

        /// <summary>
        /// Stores the list by reference; Initialize must run afterwards so the per-stroke arrays
        /// match its count.
        /// </summary>
        public void SetSketchPadParameterCurves(List<ParameterCurve> parameterCurves)
        {
            ParameterCurves = parameterCurves;
        }

        /// <summary>
        /// Fixed range of 10..160, the same bounds RandomizePitchRange clamps to.
        /// </summary>
        public void SetSketchPadYRange()
        {
            SketchPadYRangeMax = 160f;
            SketchPadYRangeMin = 10f;
        }

        /// <summary>
        /// Turns every modulation on and sets the Y bounds to 10..160. It also rewinds the sample
        /// cursor, empties ink and strokes, and allocates one background slot per selectable
        /// picture.
        /// </summary>
        private void InitializeSketchPadData()
        {
            // Modulation par l'enveloppe
            IsAmpModulatedByEnvelope = true;

            // Modulation par le LFO
            IsAmpModulatedByLFO = true;

            // Modulation par la pression du doigt
            IsAmpModulatedByPressure = true;

            // Modulation du panoramique par l'axe x
            IsPanModulatedByX = true;

            // Min = aigue / Max = grave du son d'arrière plan
            SketchPadMinY = 10.0f;
            SketchPadMaxY = 160.0f;

            SetSketchPadYRange();

            // Lecture dans le sample (du sketchpad)
            SpectrumIndex = 0;
            SpectrumIncrement = 1.0f;

            // Position finale du doigt sur le sketchpad
            PositionX = 0;
            PositionY = 0;
            Pressure = 0;

            // Reinitialisation du sketchpad
            Ink = new Ink();
            Strokes = new List<Stroke>();

            // Reinitialisation de l'image arrière plan du sketchpad
            UserBackGroundImageData = new SketchPadUserBackgroundImageData[SketchPadBackgroundSelector.MaxPictures];

            StrokeColor = Color.FromArgb(48, 165, 177);
            SketchPadSize = Size.Empty;
        }

        #endregion

        /// <summary>
        /// Rebuilds the envelope from the Noise Bands curve with the duration parameter scaled by
        /// m_durationRatio, for example 1000 ms × 1.5 = 1500 ms.
        /// </summary>
        private void InitializeEnvelopeModel()
        {
            // Reset the playback speed of a procedural envelope while variation is enabled.
            // RandomizeDuration sets the speed of analysed envelopes.
            if (m_bVariationEnabled && EnvelopeModel.Mode == EnvelopeModel.EnvelopeMode.MultiSegment)
            {
                EnvelopeModel.PlaybackSpeed = 1.0f;
            }

            short noiseBandsIndex = Parameter_GetIndex("Noise Bands");
            short durationIndex = Parameter_GetIndex("Envelope Duration");

            if (noiseBandsIndex != -1 && durationIndex != -1)
            {
                NoiseBandsParameter nbp = (NoiseBandsParameter)Parameter_GetInfo(noiseBandsIndex);
                NumberParameter durationParameter = (NumberParameter)Parameter_GetInfo(durationIndex);
                m_envelopeModel.Initialize(nbp.Curve.Data, (float)(durationParameter.Value) * m_durationRatio);
            }
        }

        #region Lecture hors interface

        /// <summary>
        /// Sets each model's mode from its Use Sample flag and, in analysis mode, loads the wave
        /// file. The envelope file is normalized, reduced to an amplitude envelope and normalized
        /// again; the deflector file is normalized and becomes the spectrum. On a failed read the
        /// previous data stays.
        /// </summary>
        private void FromCommandLineReadAction()
        {
            if ((bool)Parameter_GetValue("Use Sample For Envelope"))
            {
                m_envelopeModel.Mode = EnvelopeModel.EnvelopeMode.FromAnalysis;
            }
            else
            {
                m_envelopeModel.Mode = EnvelopeModel.EnvelopeMode.MultiSegment;
            }

            if (m_envelopeModel.Mode == EnvelopeModel.EnvelopeMode.FromAnalysis)
            {
                m_envelopeModel.EnvelopeSourceFile = Parameter_GetValue("Envelope Analysis").ToString();
                WaveFile tmpFile = new WaveFile(m_envelopeModel.EnvelopeSourceFile);

                if (tmpFile.ReadAll() == WaveFile.Result.Success)
                {
                    Converter.Normalize(tmpFile.Data);
                    m_envelopeModel.EnvelopeSignal = AmplitudeEnvelope.Extract(
                        tmpFile.Data, tmpFile.SampleRate, 0.02f, 0.1f);
                    Converter.Normalize(m_envelopeModel.EnvelopeSignal);
                }
            }

            if ((bool)Parameter_GetValue("Use Sample For Deflectors"))
            {
                m_spectralModel.Mode = SpectralModel.SpectrumMode.FromAnalysis;
            }
            else
            {
                m_spectralModel.Mode = SpectralModel.SpectrumMode.BandpassFilters;
            }

            if (m_spectralModel.Mode == SpectralModel.SpectrumMode.FromAnalysis)
            {
                m_spectralModel.SpectrumSourceFile = Parameter_GetValue("Deflector Analysis").ToString();
                WaveFile tmpFile = new WaveFile(m_spectralModel.SpectrumSourceFile);

                if (tmpFile.ReadAll() == WaveFile.Result.Success)
                {
                    Converter.Normalize(tmpFile.Data);
                    m_spectralModel.Spectrum = tmpFile.Data;
                }
            }
        }
        #endregion
    }
}
