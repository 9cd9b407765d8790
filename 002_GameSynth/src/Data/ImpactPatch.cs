/*
 * Models impact and contact sounds and renders them one stereo sample per Tick call. Initialize
 * reads the patch parameters into fields and builds the playback objects: a modal resonator from
 * the resonant modes, air deflectors plus an envelope from the noise bands, a granular noise
 * layer, an optional wave-file oscillator, and a surface generator for contact excitation. Tick
 * mixes the modal and noise parts, pans the result and clamps it. Position and pressure come from
 * the sketch pad, from a single parameter curve, or from fixed defaults. Tick stays silent until
 * Initialize has run and again after Terminate. GetBinaryObject serializes the same parameters
 * into sections located by a back-patched offset table, Write and Read handle the XML form, and
 * CreateRandomMaterial pushes generated material values back into the parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using Microsoft.Ink;
using GameSynth.DSP;
using GameSynth.Data;

namespace GameSynth.Data
{
    /// <summary>
    /// Besides the patch parameters, the class carries sketch-pad state through ISketchPadData.
    /// Tick reads its position, pressure, background image and parameter curves, so that state has
    /// to be in place before Initialize, which sizes the curve cursors from it.
    /// </summary>
    public class ImpactPatch : Patch, ISketchPadData
    {
        /// <summary>
        /// These field initializers are only starting values, and Initialize overwrites each of
        /// them from the matching parameter. GetDuration can run before Initialize, and then it
        /// maps modes with these defaults, for example a base pitch of 55 and a spread of 500.
        /// </summary>
        private float m_globalLevel = 1.0f;
        private float m_basePitch = 55.0f;
        private float m_pitchSpread = 500.0f;
        private float m_globalDamping = 1.0f;
        private float m_impactForce = 0.1f;
        private float m_pitchRange = 100.0f;
        private float m_modulationRate = 1.0f;
        /// <summary>
        /// Initialize creates this as a ramp from 1 to 0 over 0.01 s of samples, which is 480 at
        /// 48000 Hz. Tick only multiplies the output by it once the remaining duration reaches the
        /// ramp's Delay.
        /// </summary>
        private LineRamp m_fadeOutlineRamp;
        /// <summary>
        /// Moves the pan toward the current X position. Initialize starts it centred at 0.5 with a
        /// 0.0005 s ramp, which is 24 samples at 48000 Hz, so a jump in X is spread over that ramp.
        /// </summary>
        private LineRamp m_panRamp;
        private float m_hardImpactLevel = 1.0f;
        private float m_softImpactLevel = 1.0f;
        private float m_softImpactDensity = 1.0f;
        private float m_softImpactAttenuation = 1.0f;
        private float m_noiseDuration = 1.0f;
        private float m_sampleImpactLevel = 1.0f;
        /// <summary>
        /// When the output is hand drawn, the impact noise layer plays only while this is true.
        /// Plain strikes play the noise regardless. The value is also exported as bit 0 of the
        /// surface flags.
        /// </summary>
        private bool m_bUseImpactNoiseForContacts = true;

        private float m_surfaceBumpsDensity = 10.0f;
        private float m_surfaceBumpsWidth = 1.0f;
        private bool m_surfaceBumpsHeightLinkedToWidth = true;
        /// <summary>
        /// GetSurfaceParameters fills these from Roughness and Shape. The envelope and drawing
        /// durations and the recording path below go straight to the surface generator in
        /// Initialize.
        /// </summary>
        private float m_surfaceLowFreq = 10.0f;
        private float m_surfaceHighFreq = 20.0f;
        private float m_surfaceEnvelopeDuration = 1.0f;
        private float m_surfaceDrawingDuration = 100.0f;
        private string m_surfaceRecPath = "";

        /// <summary>
        /// Bank of resonant modes, driven by one excitation sample per Tick. Initialize builds it
        /// from the mapped modes sorted by amplitude, GetDuration builds one lazily if it is still
        /// null, and CreateRandomMaterial replaces it with the material's modes.
        /// </summary>
        private ModalResonator m_modalRes;
        /// <summary>
        /// Contact fade length in samples, fixed at construction as 0.3 s at the sample rate
        /// current at that moment, for example 14400 at 48000 Hz. Globals.Settings must already be
        /// set when the patch is constructed.
        /// </summary>
        private int m_contactFadeOut = (int)(Globals.Settings.SampleRate * 0.3f);
        /// <summary>
        /// Level trims for contact sounds: the soft scale multiplies the resonator output when the
        /// surface is band-limited noise, and the hard scale when it is bumps.
        /// </summary>
        private float m_softContactLevelScale = 2.5f;
        private float m_hardContactLevelScale = 0.5f;
        private float m_userContactLevelScale = 0.1f;
        /// <summary>
        /// Raw modes taken from the Resonant Modes parameter. MapModesToParameters reads this field
        /// rather than an argument, so every caller reloads it from the parameter first.
        /// </summary>
        private List<Mode> m_startingModes;
        /// <summary>
        /// Divisor for the contact paths in Tick: the resonator's maximum level from Initialize,
        /// raised by 20 percent, so a maximum of 1.0 gives 1.2.
        /// </summary>
        private float m_maxModalResonatorLevel;
        private float m_detune;
        private float m_modulationAmount;
        private float m_modePitchVariation;
        private float m_modeDampingVariation;
        private float m_modeAmplitudeVariation;

        /// <summary>
        /// InitImpactNoise stretches normalized noise band values into these ranges. Several also
        /// act as limits elsewhere. DeflectorMaxFreq caps Base Pitch and scales the envelope
        /// duration. DeflectorMinAmp and DeflectorMaxAmp bound Impact Force. DeflectorMaxQ is the
        /// lower bound of Pitch Range and the roughness factor. Changing one of these constants
        /// moves all of those uses.
        /// </summary>
        public const float DeflectorMinQ = 0.1f;
        public const float DeflectorMaxQ = 50.0f;
        public const float DeflectorMinFreq = 10.0f;
        public const float DeflectorMaxFreq = 1000.0f;
        public const float DeflectorMinAmp = 0.1f;
        public const float DeflectorMaxAmp = 1.0f;
        public const float DeflectorMinGustiness = 0.0f;
        public const float DeflectorMaxGustiness = 0.3f;

        /// <summary>
        /// Filtered noise sources, summed to form the hard impact layer. InitImpactNoise rebuilds
        /// the list on every call, both from Initialize and during export.
        /// </summary>
        private List<AirDeflector> m_airDeflectors;
        /// <summary>
        /// Shapes both the deflector output and the granular layer of the impact noise. Tick
        /// advances it only while the sample index is inside the noise duration.
        /// </summary>
        private EnvelopeModel m_envelopeModel;
        /// <summary>
        /// Soft impact layer. The same instance serves the impact noise, fed 1.0, and the contact
        /// paths, fed the surface excitation, so when both run in one Tick it is advanced twice for
        /// that sample.
        /// </summary>
        private GranularNoise m_granularNoise;

        private SurfaceGenerator m_surfaceGen;
        private SurfaceGenerator.SurfaceType m_surfaceType;
        private float m_surfaceBumpsGain;
        private float m_surfaceSmoothGain;

        /// <summary>
        /// Per-sample amplitude step, derived in SetImpulse from the impulse amplitude and half the
        /// impulse length.
        /// </summary>
        private float m_impulseStep;
        private uint m_impulseLength = 1;
        private float m_impulseAmp = 1.0f;

        /// <summary>
        /// Every Tick and GetDuration read both play flags. Outside sketch-pad input, clearing one
        /// marks its part done at the next Tick, and with both cleared the patch stops at once.
        /// </summary>
        private bool m_bPlayResonantModes = true;
        private bool m_bPlayImpactNoise = true;

        /// <summary>
        /// Plays the impact wave file. It is set up, and read, only when m_bImpactSampleLoaded is
        /// true.
        /// </summary>
        private Oscillator m_sampleImpactOsc;
        private uint m_noiseDurationInSamples;
        private float m_sampleImpactDetune;
        private WaveFile m_impactSample;
        private bool m_bImpactSampleLoaded;

        /// <summary>
        /// Built fresh in Initialize and used only on the plain strike path in Tick, one sample at
        /// a time.
        /// </summary>
        private Compressor m_compressor;
        private Lowpass m_lowpass = new Lowpass(400.0f);
        /// <summary>
        /// Latches that make each end event fire once. Initialize clears them, and Tick stops
        /// playback when both are set.
        /// </summary>
        private bool m_bNoiseDone = false;
        private bool m_bModalDone = false;

        // Curves
        private uint m_index;
        /// <summary>
        /// Total playback length in samples, computed in Initialize as GetDuration times the sample
        /// rate. It ends the modal part and decides when the fade-out ramp starts.
        /// </summary>
        private uint m_durationInSamples;
        /// <summary>
        /// One point cursor per parameter curve, allocated and zeroed in Initialize. Tick uses only
        /// slot 0, for the single-curve case.
        /// </summary>
        private int[] m_points;
        private float m_lastPositionX = float.NaN;
        private float m_lastPositionY = float.NaN;
        /// <summary>
        /// Cached pixel coordinate and its modulation value, so GetPixel runs only when the mapped
        /// pixel changes. The value -1 forces a lookup on the first sample after Initialize.
        /// </summary>
        private int m_lastColorX = -1;
        private int m_lastColorY = -1;
        private float m_lastColorModulation = 1.0f;

        /// <summary>
        /// Hand-drawn surface profile with x normalized to 0..1. SetHandDrawnSurface sets it, and
        /// the next Initialize hands it to the surface generator as DrawnPoints.
        /// </summary>
        private System.Drawing.PointF[] m_handDrawnCurvePoints = null;

        #region Random parameters

        // Random Parameters
        [RandomRangeData("Base Pitch")]
        private RandomRangeData m_rrdBasePitch = new RandomRangeData(0.0f, 0.0f, 0.0f);

        /// <summary>
        /// All fields in this region start with zero ranges. GetBinaryObject passes most of them by
        /// ref to WriteBinaryParam, paired with the same name their attribute carries. The surface
        /// ones are written only for the matching surface type.
        /// </summary>
        [RandomRangeData("Pitch Spread")]
        private RandomRangeData m_rrdPitchSpread = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Detune")]
        private RandomRangeData m_rrdDetune = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Pitch Range")]
        private RandomRangeData m_rrdPitchRange = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Global Damping")]
        private RandomRangeData m_rrdGlobalDamping = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Global Amplitude")]
        private RandomRangeData m_rrdGlobalAmplitude = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Impact Force")]
        private RandomRangeData m_rrdImpactForce = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Mode Pitch Variation")]
        private RandomRangeData m_rrdModePitchVariation = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Mode Damping Variation")]
        private RandomRangeData m_rrdModeDampingVariation = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Mode Amplitude Variation")]
        private RandomRangeData m_rrdModeAmplitudeVariation = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Modulation Amount")]
        private RandomRangeData m_rrdModulationAmount = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Modulation Rate")]
        private RandomRangeData m_rrdModulationRate = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Hard Impact Level")]
        private RandomRangeData m_rrdHardImpactLevel = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Soft Impact Level")]
        private RandomRangeData m_rrdSoftImpactLevel = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Soft Impact Density")]
        private RandomRangeData m_rrdSoftImpactDensity = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Soft Impact Attenuation")]
        private RandomRangeData m_rrdSoftImpactAttenuation = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Impact Sample Level")]
        private RandomRangeData m_rrdSampleImpactLevel = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Impact Sample Detune")]
        private RandomRangeData m_rrdSampleImpactDetune = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Impact Noise Duration")]
        private RandomRangeData m_rrdNoiseDuration = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Bumps Density")]
        private RandomRangeData m_rrdBumpsDensity = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Bumps Width")]
        private RandomRangeData m_rrdBumpsWidth = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Bumps Gain")]
        private RandomRangeData m_rrdBumpsGain = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Roughness")]
        private RandomRangeData m_rrdRoughness = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Shape")]
        private RandomRangeData m_rrdShape = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Smooth Gain")]
        private RandomRangeData m_rrdSmoothGain = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Envelope Duration")]
        private RandomRangeData m_rrdEnvelopeDuration = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Drawing Duration")]
        private RandomRangeData m_rrdDrawingDuration = new RandomRangeData(0.0f, 0.0f, 0.0f);

        #endregion

        /// <summary>
        /// Initialize fetches these automation handles by name. Tick passes several of them by ref
        /// to GetAutomationValue on each sample, so their state advances with playback.
        /// </summary>
        private ParameterAutomationInfo m_curveGlobalAmp;
        private ParameterAutomationInfo m_curveBasePitch;
        private ParameterAutomationInfo m_curvePitchSpread;
        private ParameterAutomationInfo m_curveDetune;
        private ParameterAutomationInfo m_curvePitchRange;
        private ParameterAutomationInfo m_curveModAmount;
        private ParameterAutomationInfo m_curveModRate;
        private ParameterAutomationInfo m_curveHardImpactLevel;
        private ParameterAutomationInfo m_curveSoftImpactLevel;
        private ParameterAutomationInfo m_curveSampleImpactLevel;
        private ParameterAutomationInfo m_curveBumpsWidth;
        private ParameterAutomationInfo m_curveBumpsDensity;
        private ParameterAutomationInfo m_curveSmoothRoughness;
        private ParameterAutomationInfo m_curveSmoothShape;

        /// <summary>
        /// Bounds of the Base Pitch parameter, copied once in the constructor after that parameter
        /// has been added.
        /// </summary>
        private float m_minBasePitch;
        private float m_maxBasePitch;

        /// <summary>
        /// Gate for Tick: set only at the end of Initialize and cleared by Terminate. While it is
        /// false, Tick outputs silence.
        /// </summary>
        private bool m_isInitialized = false;
        /// <summary>
        /// Snapshots of the public modulation switches, taken in Initialize. Changing the
        /// properties during playback takes effect only at the next Initialize.
        /// </summary>
        private bool m_isPanModulatedByX;
        private bool m_isAmplitudeModulatedByPressure;

        public override System.Version Version { get { return new System.Version(1, 0); } }
        public override string Name { get { return "Impact"; } }
        public override string Developer { get { return "Cylerel"; } }
        public override string Description { get { return "Generates impact and contact sounds."; } }
        public override Image ModelIcon { get { return GameSynth.Properties.Resources.GS_BE_ModelIcon_ImpactPatch; } }
        public override Image ModelPicture { get { return GameSynth.Properties.Resources.GSSMS_Model_Impact_Normal; } }

        /// <summary>
        /// Always reports false and ignores assignments, which keeps rendering on the per-sample
        /// Tick path.
        /// </summary>
        public override bool HasBlockProcess
        {
            get { return false; }
            set { }
        }

        public override bool DefaultBlockProcess { get { return false; } }

        public bool PlayResonantModes
        {
            get { return m_bPlayResonantModes; }
            set { m_bPlayResonantModes = value; }
        }
        
        public bool PlayImpactNoise
        {
            get { return m_bPlayImpactNoise; }
            set { m_bPlayImpactNoise = value; }
        }

        /// <summary>
        /// The setter is private, so only SetHandDrawnSurface replaces this array.
        /// </summary>
        public System.Drawing.PointF[] HandDrawnCurvePoints
        {
            get { return m_handDrawnCurvePoints; }
            private set { m_handDrawnCurvePoints = value; }
        }

        /// <summary>
        /// Defaults and upper bounds of the Max Modes and Max Noise Bands algorithm parameters.
        /// Export keeps at most this many of the loudest modes, and InitImpactNoise keeps at most
        /// this many of the loudest bands.
        /// </summary>
        private const uint MaxModes = 30;
        private const uint MaxNoiseBands = 10;

        /// <summary>
        /// Registers the algorithm parameters, the parameters, a Default preset, the two end events
        /// and the sketch-pad defaults. The order matters: Preset_Add captures whatever parameters
        /// exist at that point, and the Base Pitch lookup near the end needs that parameter already
        /// registered.
        /// </summary>
        public ImpactPatch()
        {
            // Algorithms

            // ---------------------------------------------------------------------------
            //      Set of algorithms parameters

            m_algoParameters.Add(new NumberParameter(
                "Max Modes",
                "maximum number of modes",
                "",
                MaxModes, 1.0f, MaxModes,
                NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear,
                Parameter.NoFlags));
            
            m_algoParameters.Add(new NumberParameter(
                "Max Noise Bands",
                "maximum number of noise bands",
                "",
                MaxNoiseBands, 1.0f, MaxNoiseBands,
                NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear,
                Parameter.NoFlags));
            
            m_algoParameters.Add(
                new EnumParameter(
                    "Env. Interpolation",
                    "type of interpolation used for envelopes",
                    "",
                    (int)EnvelopeInterpolation.Linear,
                    new string[]
                    {
                        "linear",
                        "polynomial",
                        "cubic spline"
                    },
                    Parameter.NoFlags));

            // ---------------------------------------------------------------------------
            //      Set of parameters

            m_parameters.Add(
                new NumberParameter(
                    "Base Pitch",
                    "starting pitch of the resonating modes",
                    "Hz",
                    55.0f, 20.0f, DeflectorMaxFreq,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.FrequencyNarrow,
                    Parameter.AllFlags));

            // Spread is used only when the modes carry no envelopes. MapModesToParameters then
            // places each mode at base pitch plus mode frequency times spread, so a mode at 0.5
            // with the defaults 55 and 500 lands at 305 Hz.
            m_parameters.Add(
                new NumberParameter(
                    "Pitch Spread",
                    "pitch range of the resonating modes",
                    "Hz",
                    500.0f, 10.0f, 5000.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.FrequencyNarrow,
                    Parameter.Flags.Random));

            // Global damping, in 0..1, feeds both mapping branches in MapModesToParameters. On the
            // plain strike path it also sets the output divisor to 4 minus damping, so 0 divides
            // by 4 and 1 divides by 3.
            m_parameters.Add(
                new NumberParameter(
                    "Global Damping",
                    "dampling of the resonating modes",
                    "",
                    0.5f, 0.0f, 1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Exp05Center,
                    Parameter.NoControl));

            m_parameters.Add(
                new NumberParameter(
                    "Global Amplitude",
                    "amplitude of the resonating modes",
                    "",
                    0.7f, 0.0f, 1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Amplitude,
                    Parameter.AllFlags));

            // Tick turns the force into an excitation length of (uint)(force * 10) squared
            // samples. A force of 0.1 gives 1 sample, 0.5 gives 25 and 1.0 gives 100. Any force
            // from 0.1 to 0.19 truncates to the same single sample.
            m_parameters.Add(
                new NumberParameter(
                    "Impact Force",
                    "strength of the hit",
                    "",
                    0.1f, DeflectorMinAmp, DeflectorMaxAmp,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Amplitude,
                    Parameter.Flags.Random));

            // Cents, applied as a factor of 2^(cents / 1200), so +1200 doubles a frequency and
            // -1200 halves it. MapModesToParameters applies it only in its envelope branch.
            m_parameters.Add(
                new NumberParameter(
                    "Detune",
                    "frequency tuning of the resonating modes",
                    "cents",
                    0.0f, -1200.0f, 1200.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.AllFlags));

            // Percentage that MapModesToParameters uses to stretch the envelope-branch modes about
            // the lowest one. Its lower bound comes from DeflectorMaxQ, which is 50.
            m_parameters.Add(
                new NumberParameter(
                    "Pitch Range",
                    "percentage of stretching / compression of the resonating modes frequencies",
                    "%",
                    100.0f, DeflectorMaxQ, 200.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.AllFlags));

            // Tick adds modulationAmount * 0.0001 * sin(AngularFreqScaler * rate * index) to the
            // resonator's frequency scale. Even the maximum amount of 1 moves the scale by at most
            // 0.0001 per sample.
            m_parameters.Add(
                new NumberParameter(
                    "Modulation Amount",
                    "amount of modulation of the modes",
                    "",
                    0.0f, 0.0f, 1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Amplitude,
                    Parameter.AllFlags));

            m_parameters.Add(
                new NumberParameter(
                    "Modulation Rate",
                    "rate of the modulation of the modes",
                    "Hz",
                    3.0f, 1.0f, 20.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.FrequencyNarrow,
                    Parameter.AllFlags));

            // Starts with no modes. With an empty list, MapModesToParameters returns an empty list
            // and the contact paths in Tick take zero from the resonator.
            m_parameters.Add(
                new ModesParameter(
                    "Resonant Modes",
                    "set of resonaning modes",
                    new List<Mode>(),
                    Parameter.AllFlags));

            m_parameters.Add(
                new NumberParameter(
                    "Mode Pitch Variation",
                    "variation of the pitch of the resonating modes",
                    "Hz",
                    0.0f, 0.0f, 100.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.FrequencyNarrow,
                    Parameter.NoControl));

            m_parameters.Add(
                new NumberParameter(
                    "Mode Damping Variation",
                    "variation of the dampling of the resonating modes",
                    "%",
                    0.0f, 0.0f, 100.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.NoControl));

            m_parameters.Add(
                new NumberParameter(
                    "Mode Amplitude Variation",
                    "variation of the amplitude of the resonating modes",
                    "%",
                    0.0f, 0.0f, 100.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.NoControl));

            // Path to the impact wave file. Initialize loads it, GetExternalAssetsPaths reports it
            // and GetBinaryObject adds it as an asset. An empty or whitespace path leaves the
            // sample off.
            m_parameters.Add(
                new StringParameter(
                    "Impact Sample",
                    "Wave file to be played",
                    "",
                    StringType.WaveFileReadPath,
                    Parameter.NoFlags));

            m_parameters.Add(
                new NumberParameter(
                    "Impact Sample Level",
                    "level of the impact sample",
                    "",
                    1.0f, 0.0f, 1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Amplitude,
                    Parameter.AllFlags));

            // Initialize turns these cents into the oscillator's Frequency as a playback ratio: 0
            // plays at 1.0, +1200 at 2.0 and -1200 at 0.5.
            m_parameters.Add(
                new NumberParameter(
                    "Impact Sample Detune",
                    "detune of the impact sample",
                    "",
                    0.0f, -1200.0f, 1200.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.Random));

            m_parameters.Add(
                new NumberParameter(
                    "Hard Impact Level",
                    "level of the impact noise (hard impact)",
                    "",
                    1.0f, 0.0f, 1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Amplitude,
                    Parameter.AllFlags));

            m_parameters.Add(
                new NumberParameter(
                    "Soft Impact Level",
                    "level of the impact noise (soft impact)",
                    "",
                    1.0f, 0.0f, 1.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Amplitude,
                    Parameter.AllFlags));

            // Density and attenuation only reach the GranularNoise constructor in Initialize, so
            // changes apply at the next Initialize.
            m_parameters.Add(
                new NumberParameter(
                    "Soft Impact Density",
                    "density of the soft impact",
                    "",
                    10.0f, 1.0f, 100.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.FrequencyNarrow,
                    Parameter.Flags.Random));

            m_parameters.Add(
                new NumberParameter(
                    "Soft Impact Attenuation",
                    "attenuation of the soft impact",
                    "%",
                    0.0f, 0.0f, 100.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Linear,
                    Parameter.Flags.Random));

            // Seconds of impact noise. Initialize converts it to samples (0.4 s is 19200 at 48000
            // Hz) and sets the envelope duration to this value times DeflectorMaxFreq, which is
            // 1000.
            m_parameters.Add(
                new NumberParameter(
                    "Impact Noise Duration",
                    "duration of the impact noise",
                    "s",
                    0.4f, 0.1f, 2.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Exp05Center,
                    Parameter.NoControl));

            m_parameters.Add(
                new BooleanParameter(
                    "Use at contact start",
                    "play the impact noise when starting a contact sound",
                    true,
                    Parameter.NoFlags));

            // This parameter holds both the band list and the envelope curve that InitImpactNoise
            // hands to the envelope model.
            var noiseBandsParam = new NoiseBandsParameter(
                "Noise Bands",
                "set of noise bands",
                new List<NoiseBand>(),
                Parameter.AllFlags);

            // default envelope
            PointF[] initialEnvelope = new PointF[10];
            // Ten points with y = e^(15(1 - x)) / e^15, which equals e^(-15x). The first point is
            // 1, the second (at x = 1/9) is about 0.19 and the last is about 3e-7, giving a fast
            // exponential decay.
            for (int i = 0; i < initialEnvelope.Length; i++)
            {
                float x = i / (float)(initialEnvelope.Length - 1);
                float y = (float)(Math.Exp(15.0 * (1.0 - x)) / Math.Exp(15.0));
                initialEnvelope[i] = new PointF(x, y);
            }
            noiseBandsParam.Curve.Data = initialEnvelope;

            m_parameters.Add(noiseBandsParam);

            // Initialize casts the selected index directly to SurfaceGenerator.SurfaceType, so
            // each entry's position in this list is the enum value it selects.
            m_parameters.Add(new EnumParameter(
                    "Surface Type",
                    "type of algorithm used to generate the surface",
                    "",
                    (int)SurfaceGenerator.SurfaceType.None,
                    new string[]
                    {
                        "None",
                        "Bumpy",
                        "Smooth",
                    },
                    Parameter.NoFlags));

            m_parameters.Add(
                new NumberParameter(
                    "Bumps Density",
                    "density of bumps",
                    "",
                    10.0f, 1.0f, 100.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.FrequencyNarrow,
                    Parameter.Flags.Random));

            // Initialize casts density and width to uint for the surface generator, so fractions
            // are truncated and 10.7 becomes 10.
            m_parameters.Add(
                new NumberParameter(
                    "Bumps Width",
                    "width of bumps",
                    "",
                    10.0f, 1.0f, 100.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.FrequencyNarrow,
                    Parameter.Flags.Random));

            // Exported as bit 1 of the surface flags in GetBinaryObject.
            m_parameters.Add(
                new BooleanParameter(
                    "Height linked to width",
                    "does the height of the bumps depends on their width",
                    false,
                    Parameter.AllFlags));

            // Decibels, converted to a linear factor in GetSurfaceParameters and multiplied into
            // the bumps contact output.
            m_parameters.Add(
                new NumberParameter(
                    "Bumps Gain",
                    "",
                    "dB",
                    0.0f,
                    -96.0f,
                    12.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.LogDB,
                    Parameter.Flags.Random));

            // Initialize maps Roughness to the surface generator's low corner as 100 + value * 50,
            // and Shape to the high corner as 140 + value * 200. Values of 1 give 150 Hz and 340
            // Hz, and values of 10 give 600 Hz and 2140 Hz. GetSurfacePoints passes the raw values
            // instead.
            m_parameters.Add(
                new NumberParameter(
                    "Roughness",
                    "Roughness",
                    "",
                    1.0f, 0.1f, 10.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Exp1Center,
                    Parameter.Flags.Random));

            m_parameters.Add(
                new NumberParameter(
                    "Shape",
                    "Shape",
                    "",
                    1.0f, 0.1f, 10.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.Exp1Center,
                    Parameter.Flags.Random));

            // Same decibel conversion as Bumps Gain, but applied to the band-limited noise contact
            // output.
            m_parameters.Add(
                new NumberParameter(
                    "Smooth Gain",
                    "",
                    "dB",
                    0.0f,
                    -96.0f,
                    12.0f,
                    NumberParameter.NumberType.Float,
                    NumberParameter.Scale.LogDB,
                    Parameter.Flags.Random));

            // ---------------------------------------------------------------------------
            //  Set of default presets

            // create a preset from the current parameters values
            // in order to provide a default preset
            // can also be used if we want to clear the patch
            // back to a known state
            Preset_Add("Default");

            // ---------------------------------------------------------------------------
            //  Set of events
            m_events.Add(new Event("Impact noise end", false));
            // Tick raises each end event at most once per Initialize, and only when
            // Event_IsActivated reports it as active.
            m_events.Add(new Event("Modal resonance end", false));

            // ---------------------------------------------------------------------------
            // init sketch pad data

            this.Ink = new Ink();
            this.Strokes = new List<Stroke>();

            // One slot per selectable background picture. GetSelectedPicturePath bounds-checks the
            // selected index against this same MaxPictures.
            this.UserBackGroundImageData = new SketchPadUserBackgroundImageData[GameSynth.Controls.SketchPadBackgroundSelector.MaxPictures];

            this.SketchPadStrokeIndex = 0;
            this.StrokeColor = Color.FromArgb(210, 150, 0);
            this.SketchPadSize = System.Drawing.Size.Empty;

            // ---------------------------------------------------------------------------
            //  Set Default Mod
            IsPanModulatedByX = true;
            // Defaults for the modulation switches. Initialize copies them into private fields, so
            // pan follows X and amplitude follows pressure unless they are changed before then.
            IsAmpModulatedByPressure = true;

            // Sets the Y range to ±1200, matching the cents range of Detune.
            SetSketchPadYRange();
            NumberParameter p = Parameter_GetInfo(Parameter_GetIndex("Base Pitch")) as NumberParameter;
            m_minBasePitch = p.m_minValue;
            m_maxBasePitch = p.m_maxValue;

            // Cleared last, so a new patch reports itself as unmodified even though parameters and
            // the default preset were just added above.
            this.IsModified = false;
        }

        /// <summary>
        /// Copies the surface settings into fields for Initialize. Both gains are converted from
        /// decibels here, so Tick can multiply by them directly.
        /// </summary>
        private void GetSurfaceParameters()
        {
            m_surfaceBumpsDensity = GetValueFromNumberParameter("Bumps Density", true);
            m_surfaceBumpsWidth = GetValueFromNumberParameter("Bumps Width", true);
            m_surfaceBumpsHeightLinkedToWidth = (bool)Parameter_GetValue("Height linked to width");
            m_surfaceBumpsGain = AudioUtils.DBToLinear(GetValueFromNumberParameter("Bumps Gain", true));
            m_surfaceLowFreq = GetValueFromNumberParameter("Roughness", true);
            m_surfaceHighFreq = GetValueFromNumberParameter("Shape", true);
            m_surfaceSmoothGain = AudioUtils.DBToLinear(GetValueFromNumberParameter("Smooth Gain", true));
            m_surfaceRecPath = (string)Parameter_GetValue("Wave File");
            m_surfaceEnvelopeDuration = GetValueFromNumberParameter("Envelope Duration", true);
            m_surfaceDrawingDuration = GetValueFromNumberParameter("Drawing Duration", true);
        }

        /// <summary>
        /// The step is amplitude over half the length, and the halving is done in integer
        /// arithmetic before the float cast. Length 10 with amplitude 1 gives 0.2, while length 5
        /// gives 1 / 2 = 0.5.
        /// </summary>
        public void SetImpulse(uint length, float amp)
        {
            m_impulseLength = length;
            m_impulseAmp = amp;

            m_impulseStep = m_impulseAmp / (float)(m_impulseLength / 2);
        }

        /// <summary>
        /// Prepares a playback run, and the order of steps matters. The resonator and noise
        /// duration must exist before GetDuration sets the total length, and the curve cursors
        /// depend on ParameterCurves being set already. m_isInitialized is raised only at the end,
        /// so Tick stays silent until everything is built. It returns true; an unreadable wave file
        /// only leaves that layer off.
        /// </summary>
        public override bool Initialize(bool bFromSketchPad)
        {
            // initialize automation curves
            m_curveGlobalAmp = GetParameterAutomationInfo("Global Amplitude");
            m_curveBasePitch = GetParameterAutomationInfo("Base Pitch");
            m_curvePitchSpread = GetParameterAutomationInfo("Pitch Spread");
            m_curveDetune = GetParameterAutomationInfo("Detune");
            m_curvePitchRange = GetParameterAutomationInfo("Pitch Range");
            m_curveModAmount = GetParameterAutomationInfo("Modulation Amount");
            m_curveModRate = GetParameterAutomationInfo("Modulation Rate");
            m_curveHardImpactLevel = GetParameterAutomationInfo("Hard Impact Level");
            m_curveSoftImpactLevel = GetParameterAutomationInfo("Soft Impact Level");
            m_curveSampleImpactLevel = GetParameterAutomationInfo("Impact Sample Level");
            m_curveBumpsWidth = GetParameterAutomationInfo("Bumps Width");
            m_curveBumpsDensity = GetParameterAutomationInfo("Bumps Density");
            m_curveSmoothRoughness = GetParameterAutomationInfo("Roughness");
            m_curveSmoothShape = GetParameterAutomationInfo("Shape");

            // get parameter values
            m_globalLevel = GetValueFromNumberParameter("Global Amplitude", true);
            m_basePitch = GetValueFromNumberParameter("Base Pitch", true);
            m_pitchSpread = GetValueFromNumberParameter("Pitch Spread", true);
            m_globalDamping = GetValueFromNumberParameter("Global Damping", true);
            m_impactForce = GetValueFromNumberParameter("Impact Force", true);
            m_detune = GetValueFromNumberParameter("Detune", true);
            m_pitchRange = GetValueFromNumberParameter("Pitch Range", true);

            // compressor
            float threshold = -6;
            float ratio = 20;
            float attackTime = 10;
            float releaseTime = 200;
            // Threshold -6, ratio 20, attack 10 and release 200, with RMS detection at the current
            // sample rate. Only the plain strike path uses this compressor.
            m_compressor = new Compressor(threshold, ratio, 0.2f, 0f, 0f, attackTime, releaseTime, 0.0f, Globals.Settings.SampleRate, EnvelopeDetector.DetectionMode.Rms);

            // get the parameters
            m_modulationAmount = GetValueFromNumberParameter("Modulation Amount", true);
            m_modulationRate = GetValueFromNumberParameter("Modulation Rate", true);
            m_modePitchVariation = GetValueFromNumberParameter("Mode Pitch Variation", true);
            m_modeDampingVariation = GetValueFromNumberParameter("Mode Damping Variation", true);
            m_modeAmplitudeVariation = GetValueFromNumberParameter("Mode Amplitude Variation", true);
            GetSurfaceParameters();

            m_hardImpactLevel = GetValueFromNumberParameter("Hard Impact Level", true);
            m_softImpactLevel = GetValueFromNumberParameter("Soft Impact Level", true);
            m_softImpactDensity = GetValueFromNumberParameter("Soft Impact Density", true);
            m_softImpactAttenuation = GetValueFromNumberParameter("Soft Impact Attenuation", true);
            m_noiseDuration = GetValueFromNumberParameter("Impact Noise Duration", true);
            m_noiseDurationInSamples = (uint)(m_noiseDuration * Globals.Settings.SampleRate);
            // Parsed with Convert.ToBoolean because the parameter value arrives as an object.
            m_bUseImpactNoiseForContacts = System.Convert.ToBoolean(Parameter_GetValue("Use at contact start"));

            m_granularNoise = new GranularNoise(m_softImpactDensity, m_softImpactAttenuation);

            // impact sample
            var wavePathValue = (string)((StringParameter)Parameter_GetInfo(Parameter_GetIndex("Impact Sample"))).Value;
            m_bImpactSampleLoaded = false;
            // A failed read leaves m_bImpactSampleLoaded false, and Tick then skips the sample
            // without further checks.
            if (!String.IsNullOrWhiteSpace(wavePathValue))
            {
                m_impactSample = new WaveFile(wavePathValue);
                var res = m_impactSample.ReadAll();
                if (res == WaveFile.Result.Success)
                {
                    m_sampleImpactLevel = GetValueFromNumberParameter("Impact Sample Level", true);
                    m_sampleImpactDetune = GetValueFromNumberParameter("Impact Sample Detune", true);

                    m_sampleImpactOsc = new Oscillator(m_impactSample.Data);
                    m_sampleImpactOsc.Frequency = (float)Math.Pow(2.0, m_sampleImpactDetune / 1200.0f);
                    m_sampleImpactOsc.Level = m_sampleImpactLevel;
                    // One-shot playback from the start of the data, with looping off.
                    m_sampleImpactOsc.Looping = false;
                    m_sampleImpactOsc.Start = 0.0f;

                    m_bImpactSampleLoaded = true;
                }
            }

            // resonant modes
            m_startingModes = (List<Mode>)Parameter_GetValue("Resonant Modes");
            // Maps the raw modes using the freshly read base pitch, spread and damping.
            // m_startingModes must be assigned first because the mapping reads it.
            var modesMapped = MapModesToParameters(
                m_basePitch,
                m_pitchSpread,
                m_globalDamping);

            var maxModes = Convert.ToInt32(AlgoParameter_GetValue("Max Modes"));
            // Sorted ascending by amplitude, the same order GetBinaryObject uses before it trims
            // the quietest modes.
            var orderedModesMapped = modesMapped.OrderBy(o => o.Amplitude).ToList();
            m_modalRes = new ModalResonator(orderedModesMapped);
            m_maxModalResonatorLevel = m_modalRes.GetMaxLevel();
            // the normalized max amplitude of a mode is 1.0
            // we want to use the compressor in a way that the compressor only kicks in when multiple modes
            // are resonating... (i.e. not for a single note).
            // the max level is increased by 20%
            m_maxModalResonatorLevel *= 1.2f;

            // Tick changes the auxiliary frequency scale during playback, including cumulative
            // modulation, so all three scales are reset here to start each run unscaled.
            m_modalRes.AuxAmpScale = 1;
            m_modalRes.AuxDampScale = 1;
            m_modalRes.AuxFreqScale = 1;

            // impact noise
            InitImpactNoise();

            // The enum parameter's value is unboxed as short before the cast to
            // SurfaceGenerator.SurfaceType.
            m_surfaceType = (SurfaceGenerator.SurfaceType)((short)Parameter_GetValue("Surface Type"));

            // Always generate a surface gen, even if surface type is none
            // so that we can preview the surface by clicking the apply on VC
            m_surfaceGen = new SurfaceGenerator(m_surfaceType, Globals.Settings.SampleRate);
            m_surfaceGen.BumpsDensity = (uint)m_surfaceBumpsDensity;
            m_surfaceGen.BumpsWidth = (uint)m_surfaceBumpsWidth;
            m_surfaceGen.BumpsHeightLinkToWidth = m_surfaceBumpsHeightLinkedToWidth;
            // Example: Roughness 2 and Shape 3 give corners of 100 + 2 * 50 = 200 Hz and 140 + 3 *
            // 200 = 740 Hz.
            m_surfaceGen.BandLimitedNoiseLowFreq = 100.0f + m_surfaceLowFreq * DeflectorMaxQ;
            m_surfaceGen.BandLimitedNoiseHighFreq = 140.0f + m_surfaceHighFreq * 200.0f;

            m_surfaceGen.DrawnDuration = m_surfaceDrawingDuration;
            // Points drawn through SetHandDrawnSurface reach the generator only here, so a new
            // drawing needs another Initialize.
            m_surfaceGen.DrawnPoints = m_handDrawnCurvePoints;
            m_surfaceGen.EnvDuration = m_surfaceEnvelopeDuration;
            m_surfaceGen.RecordingPath = m_surfaceRecPath;
            m_surfaceGen.Initialize(false);

            // from sketch pad
            m_lastPositionX = float.NaN;
            m_lastPositionY = float.NaN;
            m_lastColorX = -1;
            m_lastColorY = -1;
            m_lastColorModulation = 1.0f;

            // Reset
            m_index = 0;
            // Must follow the resonator and noise setup above, because GetDuration reads them. For
            // example, 1.5 s at 48000 Hz gives 72000 samples.
            m_durationInSamples = (uint)(GetDuration() * Globals.Settings.SampleRate);

            m_bFromSketchPad = bFromSketchPad;

            m_bNoiseDone = false;
            m_bModalDone = false;

            // Curves
            m_points = null;
            // Cursors start at 0, so curve playback begins at the first point. Tick indexes slot 0
            // whenever exactly one curve exists.
            if (ParameterCurves != null)
            {
                m_points = new int[ParameterCurves.Count];
            }

            m_isPanModulatedByX = IsPanModulatedByX;
            m_isAmplitudeModulatedByPressure = IsAmpModulatedByPressure;

            // Meta parameters and automation curves are prepared here because Tick processes both
            // on every sample.
            MetaParameter_Init();
            AutomationCurve_Init();

            m_fadeOutlineRamp = new LineRamp(1, 0, (int)(0.01 * Globals.Settings.SampleRate));
            m_panRamp = new LineRamp(0.5f, 0.5f, (int)(0.0005 * Globals.Settings.SampleRate));

            m_isInitialized = true;

            // success!
            return true;
        }

        /// <summary>
        /// Rebuilds the impact noise objects from the Noise Bands parameter. It keeps the loudest
        /// bands up to Max Noise Bands, maps each into an air deflector, and configures the
        /// envelope model from the parameter's curve. If that parameter is absent, the deflector
        /// list ends up empty and the envelope model is left as it was.
        /// </summary>
        private void InitImpactNoise()
        {
            m_airDeflectors = new List<AirDeflector>();
            var envelopeParameterIndex = Parameter_GetIndex("Noise Bands");
            if (envelopeParameterIndex != -1)
            {
                var noiseBandsParameter = (NoiseBandsParameter)Parameter_GetInfo(envelopeParameterIndex);
                
                // limit the number of noise bands to the maximum
                var maxBands = Convert.ToInt32(AlgoParameter_GetValue("Max Noise Bands"));
                var orderedNoiseBands = noiseBandsParameter.Bands.OrderBy(o => o.Amplitude).ToList();
                if (orderedNoiseBands.Count > maxBands)
                {
                    // Bands are in ascending amplitude, so removing from index 0 drops the
                    // quietest. For example, 12 bands with a maximum of 10 lose their two softest.
                    orderedNoiseBands.RemoveRange(0, Convert.ToInt32(orderedNoiseBands.Count - maxBands));
                }

                foreach (var nb in orderedNoiseBands)
                {
                    // Normalized band values are stretched into the deflector ranges. Amplitude
                    // 0.5 becomes 0.1 + 0.5 * 0.9 = 0.55, and frequency 0.5 becomes 10 + 0.5 * 990
                    // = 505 Hz.
                    float normalizedAmp = DeflectorMinAmp + (nb.Amplitude * (DeflectorMaxAmp - DeflectorMinAmp));
                    float centerFreq = DeflectorMinFreq + (nb.Frequency * (DeflectorMaxFreq - DeflectorMinFreq));
                    // Q runs opposite to bandwidth. Bandwidth 0.2 gives 0.1 + 0.8 * 49.9, about
                    // 40, while bandwidth 1 gives the minimum of 0.1.
                    float q = DeflectorMinQ + ((1.0f-nb.Bandwidth) * (DeflectorMaxQ-DeflectorMinQ));
                    m_airDeflectors.Add(new AirDeflector(new AirDeflectorParams(normalizedAmp, 0.2f, centerFreq, q)));
                }

                m_envelopeModel = new EnvelopeModel();
                m_envelopeModel.Mode = GameSynth.Data.EnvelopeModel.EnvelopeMode.MultiSegment;
                m_envelopeModel.Points = noiseBandsParameter.Curve.Data;
                // With the default 0.4 s of noise, this sets a duration of 400.
                m_envelopeModel.Duration = m_noiseDuration * DeflectorMaxFreq;
                m_envelopeModel.PlaybackSpeed = 1.0f;
                m_envelopeModel.Initialize(m_envelopeModel.Points, m_envelopeModel.Duration);
            }
        }

        /// <summary>
        /// Turns the raw modes into resonator modes, and only the first mode decides the branch. If
        /// it has an envelope, frequencies are detuned and then stretched by Pitch Range, and
        /// damping grows linearly. Otherwise, frequencies are placed from the base pitch and
        /// spread, and damping grows exponentially. An empty list yields an empty result.
        /// </summary>
        private List<Mode> MapModesToParameters(
            float basePitch,
            float pitchSpread,
            float globalDamping)
        {
            List<Mode> mapped = new List<Mode>();

            if (m_startingModes.Count != 0 && m_startingModes[0].Envelope != null)
            {
                float min = float.MaxValue;
                float max = float.MinValue;
                for (int m = 0; m < m_startingModes.Count; m++)
                {
                    Mode mode = m_startingModes[m];
                    // Example: a 100 Hz mode maps to 200 Hz with Detune at +1200 cents, and stays
                    // at 100 Hz at 0 cents.
                    float freq = mode.Frequency * (float)Math.Pow(2.0, m_detune / 1200.0f);
                    float amp = mode.Amplitude;
                    // Linear damping: Global Damping 0 gives 0.5, and 1 gives 2.0.
                    float damp = 0.5f + globalDamping * 1.5f;
                    Mode modeMapped = new Mode(freq, damp, amp);
                    // The mapped mode keeps the source envelope, which GetBinaryObject later
                    // writes out point by point.
                    modeMapped.Envelope = mode.Envelope;
                    mapped.Add(modeMapped);

                    if (freq < min)
                    {
                        min = freq;
                    }
                    if (freq > max)
                    {
                        max = freq;
                    }
                }

                // we now can adjust for base pitch
                // this needs to be done after the creation of the whole mode pool
                for (int m = 0; m < mapped.Count; m++)
                {
                    // Example: modes at 100, 200 and 400 Hz with Pitch Range 150 become 100, 250
                    // and 550 Hz. With Pitch Range 100 they stay where they are.
                    float range = (m_pitchRange / 100.0f);
                    mapped[m].Frequency = min + (mapped[m].Frequency - min) * range;
                }
            }
            else
            {
                for (int m = 0; m < m_startingModes.Count; m++)
                {
                    Mode mode = m_startingModes[m];
                    // Example: base pitch 55, spread 500 and a mode frequency of 0.2 give 55 + 100
                    // = 155 Hz.
                    float freq = basePitch + mode.Frequency * pitchSpread;
                    float damp = (float)(Math.Exp(7.0f * globalDamping) / Math.Exp(7.0));
                    // Exponential curve e^(7(d - 1)), then scaled by 100 and offset by 0.001.
                    // Global Damping 0 gives about 0.092, 0.5 gives about 3.02 and 1 gives
                    // 100.001.
                    damp = 0.001f + damp * 100.0f;
                    float amp = mode.Amplitude;
                    mapped.Add(new Mode(freq, damp, amp));
                }
            }

            return mapped;
        }

        public override bool IsInfinite() { return false; }
        /// <summary>
        /// Reports IsPlaying, which Tick sets on the samples it renders and clears once both the
        /// noise and modal parts are done.
        /// </summary>
        public override bool IsProcessing() { return IsPlaying; }
        public override int GetChannelsNumber() { return 2; }
        /// <summary>
        /// Playback length in seconds. With parameter curves, it is the longest curve; curves of
        /// 48000 and 96000 samples at 48000 Hz give 2 s. Otherwise, it is the larger of the noise
        /// duration and the resonator's duration, counting only the enabled parts, and 0 if neither
        /// is enabled.
        /// </summary>
        public override float GetDuration()
        {
            float duration = 0.0f;

            if (ParameterCurves != null && ParameterCurves.Count != 0)
            {
                uint max = 0;
                foreach (ParameterCurve curve in ParameterCurves)
                {
                    if (curve.GetLength() > max)
                    {
                        max = curve.GetLength();
                    }
                }

                duration = (float)max / Globals.Settings.SampleRate;
            }
            else
            {
                if (m_bPlayImpactNoise)
                {
                    duration = m_noiseDuration;
                }

                if (m_bPlayResonantModes)
                {
                    // Before the first Initialize there is no resonator, so one is built here from
                    // the current fields. This one is not sorted, and Initialize replaces it.
                    if (m_modalRes == null)
                    {
                        m_startingModes = (List<Mode>)Parameter_GetValue("Resonant Modes");
                        var maxModes = Convert.ToInt32(AlgoParameter_GetValue("Max Modes"));
                        var modesMapped = MapModesToParameters(
                            m_basePitch,
                            m_pitchSpread,
                            m_globalDamping);
                        m_modalRes = new ModalResonator(modesMapped);
                    }

                    duration = (float)Math.Max(duration, (double)m_modalRes.GetDuration());
                }
            }
            
            return duration;
        }

        public override uint GetReleaseLength()
        {
            return 0;
        }

        /// <summary>
        /// Never called: the model renders sample by sample through Tick (HasBlockProcess is
        /// false).
        /// </summary>
        public override void Process(float[] data, int channel, out int processedLength)
        {
            processedLength = 0;
        }

        /// <summary>
        /// Renders one stereo sample. Outside sketch-pad input, it first checks whether the noise
        /// and modal parts have finished and stops when both have. It then reads the modulated
        /// parameter values and gets position and pressure, then samples the background colour.
        /// Next it runs the resonator on the plain strike or contact path, adds the impact noise,
        /// pans, clamps and advances the sample index.
        /// </summary>
        public override void Tick(out float left, out float right)
        {
            if (m_isInitialized)
            {
                bool bHandDrawn = false;
                // Hand drawn means live sketch-pad input, or exactly one parameter curve with a
                // surface type other than None. This decides whether the impact noise needs the
                // Use at contact start switch.
                if (m_bFromSketchPad ||
                    (ParameterCurves != null && ParameterCurves.Count == 1 && m_surfaceType != SurfaceGenerator.SurfaceType.None))
                {
                    bHandDrawn = true;
                }
                // Live sketch-pad input skips these end checks, so it keeps producing sound for as
                // long as Tick is called.
                if (!m_bFromSketchPad)
                {
                    if (!m_bNoiseDone)
                    {
                        // The noise part ends when it is disabled or the index passes the noise
                        // length. The latch keeps the event from firing again.
                        if (!m_bPlayImpactNoise || m_index >= m_noiseDurationInSamples)
                        {
                            if (Event_IsActivated("Impact noise end"))
                            {
                                // Only raise the event if they are activated
                                RaiseEvent("Impact noise end", null);
                            }

                            m_bNoiseDone = true;
                        }
                    }

                    if (!m_bModalDone)
                    {
                        // The modal part ends at the total duration, not at the resonator's own
                        // decay.
                        if (!m_bPlayResonantModes || m_index >= m_durationInSamples)
                        {
                            if (Event_IsActivated("Modal resonance end"))
                            {
                                // Only raise the event if they are activated
                                RaiseEvent("Modal resonance end", false);
                            }

                            m_bModalDone = true;
                        }
                    }

                    // if both are done, stop playing
                    if (m_bModalDone == true && m_bNoiseDone == true)
                    {
                        // Returning here skips the index increment, so later calls keep returning
                        // silence.
                        IsPlaying = false;
                        left = right = 0.0f;
                        return;
                    }
                }

                if (IsPlaying == false)
                {
                    // Any sample that gets this far marks the patch as playing, including the
                    // first one of a run.
                    IsPlaying = true;
                }

                // process automation curves
                AutomationCurve_Process();
                // For each value below, a meta parameter wins when it supplies one. Otherwise the
                // automation curve is applied to the value read in Initialize.
                MetaParameter_Process();

                // get modulated values if any
                float globalAmplitude;
                if (!MetaParameter_GetParameterValue("Global Amplitude", out globalAmplitude))
                {
                    globalAmplitude = GetAutomationValue(m_globalLevel, ref m_curveGlobalAmp);
                }
                
                float hardImpactLevel;
                if (!MetaParameter_GetParameterValue("Hard Impact Level", out hardImpactLevel))
                {
                    hardImpactLevel = GetAutomationValue(m_hardImpactLevel, ref m_curveHardImpactLevel);
                }

                float softImpactLevel;
                if (!MetaParameter_GetParameterValue("Soft Impact Level", out softImpactLevel))
                {
                    softImpactLevel = GetAutomationValue(m_softImpactLevel, ref m_curveSoftImpactLevel);
                }

                float sampleImpactLevel;
                if (!MetaParameter_GetParameterValue("Impact Sample Level", out sampleImpactLevel))
                {
                    sampleImpactLevel = GetAutomationValue(m_sampleImpactLevel, ref m_curveSampleImpactLevel);
                }

                float basePitch;
                if (!MetaParameter_GetParameterValue("Base Pitch", out basePitch))
                {
                    basePitch = GetAutomationValue(m_basePitch, ref m_curveBasePitch);
                }

                float modulationAmount;
                if (!MetaParameter_GetParameterValue("Modulation Amount", out modulationAmount))
                {
                    modulationAmount = GetAutomationValue(m_modulationAmount, ref m_curveModAmount);
                }

                float modulationRate;
                if (!MetaParameter_GetParameterValue("Modulation Rate", out modulationRate))
                {
                    modulationRate = GetAutomationValue(m_modulationRate, ref m_curveModRate);
                }

                // Defaults when neither a curve nor the sketch pad supplies input: centred pan,
                // mid-range detune and full pressure.
                float positionX = 0.5f;
                float positionY = 0.5f;
                float pressure = 1.0f;
                // With one curve, the cursor advances at most one point per sample, once the
                // current point's Time is no later than the index, and it stops on the last point.
                // With points at times 0, 100 and 200, the first point is used at index 0, the
                // second from 1 through 100, and the third from 101 on.
                if (!m_bFromSketchPad && ParameterCurves != null && ParameterCurves.Count == 1)
                {
                    var curve = ParameterCurves[0];

                    // Initialize sizes m_points, so the curve list has to be assigned before
                    // Initialize for this slot to exist.
                    var idx = m_points[0];

                    positionX = curve.ParameterCurvePoints[idx].PosX;
                    positionY = curve.ParameterCurvePoints[idx].PosY;
                    pressure = curve.ParameterCurvePoints[idx].Pressure;

                    if (idx != curve.ParameterCurvePoints.Count - 1)
                    {
                        if (curve.ParameterCurvePoints[idx].Time <= m_index)
                        {
                            m_points[0]++;
                        }
                    }
                }
                else if (m_bFromSketchPad == true)
                {
                    // Live values stored by SetSketchPadParameterFromStylus.
                    positionX = PositionX;
                    positionY = PositionY;
                    pressure = Pressure;
                }

                // color mapping
                float colorModulation = 1.0f;
                // Scales the contact excitation by one colour component of the background pixel
                // under the current position. For example, in a 640-pixel-wide image, X 0.5
                // selects column (int)(0.5 * 639) = 319. The image is cast to Bitmap for GetPixel.
                if (StretchedUserBackgroundImage != null)
                {
                    int colorX = (int)(positionX * (StretchedUserBackgroundImage.Width - 1));
                    int colorY = (int)(positionY * (StretchedUserBackgroundImage.Height - 1));
                    if (colorX == m_lastColorX && colorY == m_lastColorY)
                    {
                        colorModulation = m_lastColorModulation;
                    }
                    else
                    {
                        var color = ((Bitmap)StretchedUserBackgroundImage).GetPixel(colorX, colorY);
                        // Each component maps to 0..1: colour channels are divided by 255 and hue
                        // by 360. An index outside these cases leaves the factor at 1.
                        switch ((ColorComponent)ComboBoxIndex)
                        {
                            case ColorComponent.None:
                                colorModulation = 1.0f;
                                break;
                            case ColorComponent.Red:
                                colorModulation = color.R / 255.0f;
                                break;
                            case ColorComponent.Green:
                                colorModulation = color.G / 255.0f;
                                break;
                            case ColorComponent.Blue:
                                colorModulation = color.B / 255.0f;
                                break;
                            case ColorComponent.Brightness:
                                colorModulation = (float)color.GetBrightness();
                                break;
                            case ColorComponent.Saturation:
                                colorModulation = (float)color.GetSaturation();
                                break;
                            case ColorComponent.Hue:
                                colorModulation = (float)color.GetHue() / 360.0f;
                                break;
                        }
                        m_lastColorX = colorX;
                        m_lastColorY = colorY;
                        m_lastColorModulation = colorModulation;
                    }
                }

                //
                // process modal resonator
                //
                float modalOut = 0.0f;
                if (m_bPlayResonantModes)
                {
                    // base pitch non hand drawn
                    if (basePitch != m_basePitch)
                    {
                        // An automated or meta base pitch rescales all modes by its ratio to the
                        // stored one, so 110 against 55 gives a scale of 2. When the two match,
                        // the scale keeps its previous value.
                        m_modalRes.AuxFreqScale = basePitch / m_basePitch;
                    }

                    // modulation
                    if (m_modulationAmount != 0.0f)
                    {
                        // The sine term is added to the current scale rather than to a fixed base,
                        // so it builds up from sample to sample unless a branch below reassigns
                        // the scale. The scale is floored at 0.1.
                        m_modalRes.AuxFreqScale += modulationAmount * 0.0001f * (float)Math.Sin(Globals.Settings.AngularFreqScaler * modulationRate * m_index);
                        if (m_modalRes.AuxFreqScale < 0.1f)
                        {
                            m_modalRes.AuxFreqScale = 0.1f;
                        }
                    }

                    // Contact path, taken for live sketch-pad input or for a single curve with a
                    // surface type set. Any other curve setup, such as two curves or one curve
                    // with surface None, takes neither branch here and leaves the resonator
                    // silent.
                    if (m_bFromSketchPad ||
                        (ParameterCurves != null && ParameterCurves.Count == 1 && m_surfaceType != SurfaceGenerator.SurfaceType.None))
                    {
                        if (m_modalRes.Modes.Count == 0)
                        {
                            modalOut = 0;
                        }
                        else
                        {
                            // Both surface branches reset the auxiliary scales, which discards the
                            // modulation applied above, and then detune by Y. With SketchPadMinY
                            // -1200 and SketchPadMaxY 1200, Y 0 gives +1200 cents (a factor of 2),
                            // Y 0.5 gives a factor of 1 and Y 1 gives 0.5.
                            if (m_surfaceType == SurfaceGenerator.SurfaceType.BandLimitedNoise)
                            {
                                // set aux parameters back to normal
                                m_modalRes.AuxFreqScale = basePitch / m_basePitch;
                                m_modalRes.AuxDampScale = 1.0f;
                                m_modalRes.AuxAmpScale = 1.0f;

                                // map detune with event y
                                float detune = SketchPadMinY + (SketchPadMaxY - SketchPadMinY) * (1.0f - positionY);
                                detune = (float)Math.Pow(2.0, detune / 1200.0f);
                                m_modalRes.AuxFreqScale *= detune;

                                // inject surface generated signal into modal resonator 
                                float exciterOut = m_surfaceGen.Tick() * 0.1f * colorModulation;
                                // The resonator is excited by the surface output at a tenth of its
                                // level, times the colour factor, so a black pixel on the chosen
                                // channel stops excitation.
                                modalOut = m_modalRes.Tick(exciterOut) * m_softContactLevelScale * globalAmplitude;
                                modalOut /= m_maxModalResonatorLevel;

                                // After normalizing by the raised maximum level, the granular
                                // layer is added, fed by the same excitation, and the whole sum is
                                // then scaled by the surface gain.
                                modalOut += softImpactLevel * m_granularNoise.Process(exciterOut);

                                // surface level
                                modalOut *= m_surfaceSmoothGain;
                            }
                            else if(m_surfaceType == SurfaceGenerator.SurfaceType.Bumps)
                            {
                                // set aux parameters back to normal
                                m_modalRes.AuxFreqScale = basePitch / m_basePitch;
                                m_modalRes.AuxDampScale = 1.0f;
                                m_modalRes.AuxAmpScale = 1.0f;

                                // map detune with event y
                                float detune = SketchPadMinY + (SketchPadMaxY - SketchPadMinY) * (1.0f - positionY);
                                detune = (float)Math.Pow(2.0, detune / 1200.0f);
                                m_modalRes.AuxFreqScale *= detune;

                                // inject surface generated signal into modal resonator 
                                float exciterOut = m_surfaceGen.Tick() * 0.1f * colorModulation;
                                // Bumps use the hard contact scale of 0.5 instead of 2.5, and the
                                // bumps gain instead of the smooth gain. Otherwise this matches
                                // the band-limited noise branch.
                                modalOut = m_modalRes.Tick(exciterOut) * m_hardContactLevelScale * globalAmplitude;
                                modalOut /= m_maxModalResonatorLevel;

                                modalOut += softImpactLevel * m_granularNoise.Process(exciterOut);

                                // surface level
                                modalOut *= m_surfaceBumpsGain;
                            }
                        }
                    }
                    else if (ParameterCurves == null || ParameterCurves.Count == 0)
                    {
                        // Plain strike with no curves: the resonator gets 1.0 for the impact force
                        // length and 0.0 afterwards, so it rings freely after the hit.
                        uint impactForceInSamples = (uint)(m_impactForce * 10.0f);
                        impactForceInSamples = impactForceInSamples * impactForceInSamples;
                        if(m_index < impactForceInSamples)
                        {
                            modalOut = m_modalRes.Tick(1.0f) * globalAmplitude;
                        }
                        else
                        {
                            modalOut = m_modalRes.Tick(0.0f) * globalAmplitude;
                        }

                        // Damped patches are attenuated less here: the divisor is 4 at damping 0
                        // and 3 at damping 1.
                        modalOut /= (4.0f - m_globalDamping);

                        // compress
                        float[] modalOutValues = {modalOut};
                        // The compressor takes an array, so the single sample is wrapped and the
                        // first result read back.
                        modalOut = m_compressor.Process(modalOutValues, 1)[0];
                    }

                    // pressure
                    if (m_isAmplitudeModulatedByPressure)
                    {
                        // When enabled, pressure scales the resonator output whichever path
                        // produced it. The default pressure of 1 leaves it unchanged.
                        modalOut *= pressure;
                    }
                }

                //
                // process noise impact
                //
                float noiseOut = 0.0f;
                if (m_bPlayImpactNoise)
                {
                    // Hand-drawn playback plays the noise only if Use at contact start is on. In
                    // every case the noise stops after the noise duration.
                    if (!bHandDrawn || m_bUseImpactNoiseForContacts)
                    {
                        noiseOut = 0.0f;
                        if (m_index < m_noiseDurationInSamples)
                        {
                            // air deflectors
                            float deflectorOut = 0.0f;
                            float gustiness = 0.1f;
                            float turbulence = 0.5f;
                            float centerFreq = 20.0f;
                            float bias = 0.25f;
                            // Every deflector gets the same fixed centre frequency, gustiness,
                            // turbulence and bias on each sample. Their own ranges were set when
                            // InitImpactNoise built them.
                            for (int a = 0; a < m_airDeflectors.Count; a++)
                            {
                                deflectorOut += m_airDeflectors[a].Tick(centerFreq, gustiness, turbulence, bias);
                            }

                            // add some gustiness to the output
                            deflectorOut *= 1.0f + bias;
                            
                            // envelope
                            float envelope = m_envelopeModel.Tick();
                            // The envelope shapes the deflectors and the granular layer. The wave
                            // sample below is added without the envelope, and it is cut off when
                            // the noise duration ends even if the file is longer.
                            noiseOut = deflectorOut * envelope * hardImpactLevel;

                            // granular noise
                            noiseOut += envelope * softImpactLevel * m_granularNoise.Process(1.0f);

                            if (m_bImpactSampleLoaded)
                            {
                                noiseOut += m_sampleImpactOsc.Tick() * sampleImpactLevel;
                            }
                        }
                    }
                }

                // mix modal and air deflectors
                float signalOut = modalOut + noiseOut;

                // panning
                float leftSide = 1.0f;
                float rightSide = 1.0f;
                // Pan uses the ramped X, inverted. X 0 gives left 1 and right 0, and X 1 gives the
                // reverse. X 0.5 gives both sides PanScale * 0.25 + (1 - PanScale) * 0.5. Without
                // pan modulation, both sides stay at 1.
                if (m_isPanModulatedByX)
                {
                    m_panRamp.SetTarget(positionX);
                    float pan = 1.0f - m_panRamp.Tick();
                    float invPan = 1.0f - pan;
                    leftSide = MathUtils.PanScale * pan * pan + (1.0f - MathUtils.PanScale) * pan;
                    rightSide = MathUtils.PanScale * invPan * invPan + (1.0f - MathUtils.PanScale) * invPan;
                }

                // finally output
                float sample = signalOut;
                left = sample * leftSide;
                right = sample * rightSide;
                // Each channel is limited to -1..1 after panning, so louder mixes are
                // hard-clipped.
                left = MathUtils.Clamp(left, -1.0f, 1.0f);
                right = MathUtils.Clamp(right, -1.0f, 1.0f);

                // Counts rendered samples. Every duration check, curve cursor and modulation phase
                // above reads this counter.
                m_index++;

                // fade out if stroke duration is over
                if (m_bFromSketchPad == false && m_durationInSamples <= (m_fadeOutlineRamp.Delay + m_index))
                {
                    // Once the remaining length reaches the ramp's Delay, each sample advances the
                    // ramp toward 0 and fades the tail. Sketch-pad input never fades here.
                    var stepOut = m_fadeOutlineRamp.Tick();
                    left *= stepOut;
                    right *= stepOut;
                    return;
                }
            }
            else
            {
                // Before Initialize or after Terminate only silence comes out, and IsPlaying is
                // left unchanged.
                left = right = 0.0f;
            }
        }

        public override void Terminate() { m_isInitialized = false; }

        /// <summary>
        /// Sizes the exported model by running the full binary export. That export also reloads the
        /// modes and rebuilds the impact noise objects that Tick uses.
        /// </summary>
        public override PatchCost CalculateCost()
        {
            PatchCost cost = new PatchCost();

            Export.BinaryContext context = new Export.BinaryContext();
            byte[] bytes = GetBinaryObject(ref context);
            cost.ModelDataSize = (uint)bytes.Length;

            return cost;
        }

        /// <summary>
        /// Serializes the patch in this order: header, common objects, and a table of six uint
        /// offsets written as placeholders. Then come the modal, impact noise, envelope, surface
        /// and sketch-pad sections. Afterwards the stream seeks back to fill in the offsets and
        /// returns to the end for the asset data. Section sizes come from stream positions, except
        /// for the envelope and sketch pad, whose writers return their own byte counts.
        /// </summary>
        public override byte[] GetBinaryObject(ref GameSynth.Export.BinaryContext context)
        {
            uint alignment = context.Alignment;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                GameSynth.Export.EndianBitConverter converter = null;
                // Byte order follows the export context, and every value below goes through this
                // converter.
                if (context.Endianness == GameSynth.Export.Endianness.BigEndian)
                {
                    converter = new GameSynth.Export.BigEndianBitConverter();
                }
                else
                {
                    converter = new GameSynth.Export.LittleEndianBitConverter();
                }
                GameSynth.Export.EndianBinaryWriter writer = new GameSynth.Export.EndianBinaryWriter(converter, memoryStream);

                // write patch data type and version
                WriteBinaryPatchHeader(ref writer, ref context);

                // write patch common objects:
                // routing, effects and wave input outputs
                WriteBinaryCommonObjects(ref writer, ref context);

                // write section offsets
                // each offset points to the beginning of their respective section
                long offsetPositionImpactNoisePosition = writer.BaseStream.Position;

                // Offsets
                uint temp = 0;
                // Six zero placeholders, 24 bytes in all, overwritten once the section sizes are
                // known.
                writer.Write(temp);
                
                writer.Write(temp);
                writer.Write(temp);
                writer.Write(temp);
                writer.Write(temp);
                writer.Write(temp);

                // Next offset placeholder
                long offsetPosition = writer.BaseStream.Position;

                // Write parameters
                WriteBinaryParam("Base Pitch", ref m_rrdBasePitch, ref writer, ref context);
                WriteBinaryParam("Pitch Spread", ref m_rrdPitchSpread, ref writer, ref context);
                WriteBinaryParam("Detune", ref m_rrdDetune, ref writer, ref context);
                WriteBinaryParam("Pitch Range", ref m_rrdPitchRange, ref writer, ref context);
                WriteBinaryParam("Global Damping", ref m_rrdGlobalDamping, ref writer, ref context);
                WriteBinaryParam("Global Amplitude", ref m_rrdGlobalAmplitude, ref writer, ref context);
                WriteBinaryParam("Impact Force", ref m_rrdImpactForce, ref writer, ref context);
                WriteBinaryParam("Mode Pitch Variation", ref m_rrdModePitchVariation, ref writer, ref context);
                WriteBinaryParam("Mode Damping Variation", ref m_rrdModeDampingVariation, ref writer, ref context);
                WriteBinaryParam("Mode Amplitude Variation", ref m_rrdModeAmplitudeVariation, ref writer, ref context);
                WriteBinaryParam("Modulation Amount", ref m_rrdModulationAmount, ref writer, ref context);
                WriteBinaryParam("Modulation Rate", ref m_rrdModulationRate, ref writer, ref context);

                // write modal resonator parameters that were too complex to be randomizable
                m_startingModes = (List<Mode>)Parameter_GetValue("Resonant Modes");
                // The mapping reads the current base pitch, spread and damping fields. The
                // exported modes therefore reflect the values from the last Initialize, or the
                // field defaults if it never ran.
                var modesMapped = MapModesToParameters(
                    m_basePitch,
                    m_pitchSpread,
                    m_globalDamping);

                var maxModes = Convert.ToInt32(AlgoParameter_GetValue("Max Modes"));
                var orderedModesMapped = modesMapped.OrderBy(o => o.Amplitude).ToList();
                // Keeps the loudest modes: 40 modes with Max Modes 30 lose the 10 quietest from
                // the front of the ascending list.
                if (orderedModesMapped.Count > maxModes)
                {
                    orderedModesMapped.RemoveRange(0, Convert.ToInt32(orderedModesMapped.Count - maxModes));
                }

                uint numModes = 0;
                if (orderedModesMapped != null)
                {
                    numModes = (uint)orderedModesMapped.Count;
                }
                writer.Write(numModes);

                if (numModes != 0)
                {
                    foreach (Mode mode in orderedModesMapped)
                    {
                        // Per mode: amplitude, frequency and damping, then the envelope point
                        // count (0 when there is no envelope), then X and Y for each point.
                        writer.Write(mode.Amplitude);
                        writer.Write(mode.Frequency);
                        writer.Write(mode.Damping);

                        if (mode.Envelope == null)
                        {
                            writer.Write((uint)0);
                        }
                        else
                        {
                            writer.Write((uint)mode.Envelope.Length);
                            for (int e = 0; e < mode.Envelope.Length; e++)
                            {
                                writer.Write(mode.Envelope[e].X);
                                writer.Write(mode.Envelope[e].Y);
                            }
                        }
                    }
                }

                // Size of the modal section, measured from the first parameter to the end of the
                // last mode.
                uint numBytesImpactModal = (uint)(writer.BaseStream.Position - offsetPosition);

                offsetPosition = writer.BaseStream.Position;

                // Write parameters
                WriteBinaryParam("Hard Impact Level", ref m_rrdHardImpactLevel, ref writer, ref context);
                WriteBinaryParam("Impact Noise Duration", ref m_rrdNoiseDuration, ref writer, ref context);
                WriteBinaryParam("Soft Impact Level", ref m_rrdSoftImpactLevel, ref writer, ref context);
                WriteBinaryParam("Soft Impact Density", ref m_rrdSoftImpactDensity, ref writer, ref context);
                WriteBinaryParam("Soft Impact Attenuation", ref m_rrdSoftImpactAttenuation, ref writer, ref context);
                WriteBinaryParam("Impact Sample Level", ref m_rrdSampleImpactLevel, ref writer, ref context);
                WriteBinaryParam("Impact Sample Detune", ref m_rrdSampleImpactDetune, ref writer, ref context);
                // The sample path goes through the shared asset writer, and its data follows in
                // WriteBinaryAssets at the end.
                Patch.AddAsset(
                    (string)((StringParameter)Parameter_GetInfo(Parameter_GetIndex("Impact Sample"))).Value,
                    ref writer,
                    ref context);
                
                // write impact noise parameters
                InitImpactNoise();

                // InitImpactNoise above rebuilt the deflectors from the current Noise Bands, so
                // the count written here is that parameter trimmed to Max Noise Bands.
                uint numAirDeflectors = 0;
                if (m_airDeflectors != null)
                {
                    numAirDeflectors = (uint)m_airDeflectors.Count;
                }
                writer.Write(numAirDeflectors);

                if (numAirDeflectors != 0)
                {
                    foreach (var a in m_airDeflectors)
                    {
                        // note that you should not write the m_airDeflectors.Ips property
                        // because calling it will create a new Ips parameter object with random initial value
                        AirDeflectorParams ips = a.InitialParams;
                        writer.Write(ips.Amp);
                        writer.Write(ips.GustinessOffset);
                        writer.Write(ips.CenterFreq);
                        writer.Write(ips.Q);
                    }
                }

                uint numBytesImpactNoise = (uint)(writer.BaseStream.Position - offsetPosition);

                // Envelope section: the envelope model writes itself and returns its byte count,
                // which becomes the size of that section.
                uint numBytesImpulseNoise = m_envelopeModel.WriteBinary(ref writer, ref context);

                offsetPosition = writer.BaseStream.Position;

                // Write surface parameters
                writer.Write(Convert.ToUInt32(m_surfaceType));

                // Bit 0 holds Use at contact start and bit 1 holds Height linked to width, so both
                // on gives 3.
                uint surfaceFlags = 0;
                if (m_bUseImpactNoiseForContacts)
                {
                    surfaceFlags += 0x1 << 0;
                }
                if (m_surfaceBumpsHeightLinkedToWidth)
                {
                    surfaceFlags += 0x1 << 1;
                }
                writer.Write(surfaceFlags);

                // The surface type captured at the last Initialize decides which three parameters
                // follow. None writes only the type and flags.
                if (m_surfaceType == SurfaceGenerator.SurfaceType.Bumps)
                {
                    WriteBinaryParam("Bumps Density", ref m_rrdBumpsDensity, ref writer, ref context);
                    WriteBinaryParam("Bumps Width", ref m_rrdBumpsWidth, ref writer, ref context);
                    WriteBinaryParam("Bumps Gain", ref m_rrdBumpsGain, ref writer, ref context);
                }
                else if (m_surfaceType == SurfaceGenerator.SurfaceType.BandLimitedNoise)
                {
                    WriteBinaryParam("Roughness", ref m_rrdRoughness, ref writer, ref context);
                    WriteBinaryParam("Shape", ref m_rrdShape, ref writer, ref context);
                    WriteBinaryParam("Smooth Gain", ref m_rrdSmoothGain, ref writer, ref context);
                }

                uint numBytesImpactSurface = (uint)(writer.BaseStream.Position - offsetPosition);

                // Sketch-pad section: receives the Y range, the selected background path and the
                // colour component, and returns its byte count.
                uint numBytesImpactSketchPad = SketchPadUtils.WriteBinary(this,
                    SketchPadMinY, SketchPadMaxY,
                    GetSelectedPicturePath(),
                    (ColorComponent)ComboBoxIndex,
                    ref writer,
                    ref context);

                // Back to beginning
                long position = writer.BaseStream.Position;
                writer.BaseStream.Seek(offsetPositionImpactNoisePosition, SeekOrigin.Begin);

                // First offset is the offset for the modal data
                temp = 24;
                // Offsets count from the start of the table, so the first one is the table's own
                // 24 bytes. For example, a 100-byte modal section, a 60-byte noise section and a
                // 40-byte envelope give 24, 124, 184 and 224. The surface and sketch-pad sizes
                // then add on in turn.
                writer.Write(temp);

                // Next offset is the offset for the impact noise data
                temp += numBytesImpactModal;
                writer.Write(temp);

                // Next offset is the offset for the envelope data
                temp += numBytesImpactNoise;
                writer.Write(temp);

                // Next offset is the offset for the surface data
                temp += numBytesImpulseNoise;
                writer.Write(temp);

                // Next offset is the offset for the sketch pad data
                temp += numBytesImpactSurface;
                writer.Write(temp);

                // Next offset is the end of the sketch pad data
                temp += numBytesImpactSketchPad;
                writer.Write(temp);

                // Go back to the end
                writer.BaseStream.Seek(position, SeekOrigin.Begin);

                // Write asset data
                WriteBinaryAssets(ref writer, ref context);

                // close memory stream
                writer.Close();

                // copy to array and return
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Writes the XML form: general patch data, then the sketch-pad data including the Y range
        /// and ink. It returns false only when the writer cannot be created.
        /// </summary>
        public override bool Write(string path)
        {
            XmlTextWriter xtw = null;
            if (XmlUtils.CreatePatchXmlWriter(path, this.GetType().Name, new System.Version(1, 0, 0, 0), out xtw) == false)
            {
                return false;
            }
            WriteGeneralPatchData(ref xtw);

            // save sketch-pad data
            XmlUtils.WriteSketchPadData(ref xtw, this, true, this.SketchPadMinY, this.SketchPadMaxY, this.Ink, false);

            XmlUtils.WriteEndPatchXmlFile(ref xtw);
            return true;
        }

        /// <summary>
        /// Loads the XML from one of three sources, in order of preference. A given stream is
        /// rewound to its start and read. Otherwise the asset stream callback is used when one is
        /// registered, and failing that the file at the path is read directly. Then the general
        /// data and the sketch-pad data are read into this instance.
        /// </summary>
        public override bool Read(Stream stream, string path, LoadingSource source = LoadingSource.GUI)
        {
            XmlDocument xd = new XmlDocument();
            if (stream != null)
            {
                stream.Position = 0;
                xd.Load(stream);
            }
            else
            {
                if (Globals.AssetStreamRequested != null)
                {
                    Globals.AssetStreamRequested(path, out stream);
                    stream.Position = 0;
                    xd.Load(stream);
                }
                else
                {
                    xd.Load(path);
                }
            }

            ReadGeneralPatchData(xd, path);

            // read sketch-pad data
            var autoZoom = false;
            ISketchPadData sketchData = this;
            // A local is needed because this cannot itself be passed by ref.
            XmlUtils.ReadSketchPadData(xd, ref sketchData, ref autoZoom, source, false);

            return true;
        }

        /// <summary>
        /// Lists the wave file and the selected background picture, each only when its path is not
        /// empty or whitespace.
        /// </summary>
        public override List<string> GetExternalAssetsPaths()
        {
            List<string> paths = new List<string>();

            var wavePathValue = (string)((StringParameter)Parameter_GetInfo(Parameter_GetIndex("Impact Sample"))).Value;
            if (!String.IsNullOrWhiteSpace(wavePathValue))
            {
                paths.Add(wavePathValue);
            }

            var backgroundImagePath = GetSelectedPicturePath();
            if (!String.IsNullOrWhiteSpace(backgroundImagePath))
            {
                paths.Add(backgroundImagePath);
            }
            
            return paths;
        }

        /// <summary>
        /// Returns the original path of the selected background, or an empty string when the index
        /// is out of range or that slot has no path.
        /// </summary>
        private string GetSelectedPicturePath()
        {
            var backgroundImagePath = "";
            if (SelectedUserBackgroundIndex >= 0 &&
                SelectedUserBackgroundIndex < GameSynth.Controls.SketchPadBackgroundSelector.MaxPictures &&
                !String.IsNullOrWhiteSpace(UserBackGroundImageData[SelectedUserBackgroundIndex].OriginalPath))
            {
                backgroundImagePath = UserBackGroundImageData[SelectedUserBackgroundIndex].OriginalPath;
            }
            return backgroundImagePath;
        }

        /// <summary>
        /// Preview helper that builds a separate generator, passing numPoints where Initialize
        /// passes the sample rate. It sets only the settings for the requested type, from the
        /// current parameters and without Initialize's remapping, and returns numPoints ticks. Any
        /// type other than Bumps or BandLimitedNoise throws.
        /// </summary>
        public float[] GetSurfacePoints(SurfaceGenerator.SurfaceType type, uint numPoints)
        {
            var gen = new SurfaceGenerator(type, numPoints);
            switch (type)
            {
                case SurfaceGenerator.SurfaceType.Bumps:
                    gen.BumpsDensity = (uint)GetValueFromNumberParameter("Bumps Density", true);
                    gen.BumpsWidth = (uint)GetValueFromNumberParameter("Bumps Width", true);
                    gen.BumpsHeightLinkToWidth = (bool)Parameter_GetValue("Height linked to width");
                    break;
                case SurfaceGenerator.SurfaceType.BandLimitedNoise:
                    gen.BandLimitedNoiseLowFreq = GetValueFromNumberParameter("Roughness", true);
                    gen.BandLimitedNoiseHighFreq = GetValueFromNumberParameter("Shape", true);
                    break;
                default:
                    throw new Exception("Should only be called for surfaces of types: Bumps, BandLimitedNoise or Recording.");
            }
            gen.Initialize(true);
            float[] points = new float[numPoints];
            for (uint i = 0; i < numPoints; ++i)
            {
                points[i] = gen.Tick();
            }
            return points;
        }

        /// <summary>
        /// Stores the values as a curve with x spread evenly over 0..1, so five values get x of 0,
        /// 0.25, 0.5, 0.75 and 1.
        /// </summary>
        public void SetHandDrawnSurface(float[] points)
        {
            HandDrawnCurvePoints = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                HandDrawnCurvePoints[i] = new PointF(((float)i / (float)(points.Length-1)), points[i]);
            }
        }

        public void SetEnvelopeSurface(PointF[] points)
        {
        }

        /// <summary>
        /// Fills the patch from a factory-generated material. It sets playback fields and a new
        /// resonator directly, then writes the same values into the parameters. Initialize reloads
        /// everything from the parameters, so later playback and export see the parameter updates.
        /// Mode frequency and damping are remapped from the template's ranges to 0..1.
        /// </summary>
        public void CreateRandomMaterial(string type)
        {
            // create a new material of the desired type
            MaterialFactory factory = new MaterialFactory();

            Material material = null;
            factory.CreateMaterial(type, out material);

            // set impact patch parameters according to the material parameters
            m_modalRes = new ModalResonator();
            m_modalRes.Modes = material.Modes;

            m_modulationAmount = material.ModesModAmount;
            m_modulationRate = material.ModesModRate;

            m_hardImpactLevel = material.HardImpactLevel;
            m_softImpactLevel = material.SoftImpactLevel;
            m_softImpactDensity = material.SoftImpactDensity;
            m_softImpactAttenuation = material.SoftImpactAttenuation;
            // A generated material never uses the wave sample, so its level and detune are zeroed
            // and it is marked unloaded.
            m_sampleImpactLevel = 0;
            m_sampleImpactDetune = 0;
            m_bImpactSampleLoaded = false;
            m_noiseDuration = material.NoiseDuration;

            m_envelopeModel = new EnvelopeModel();
            m_envelopeModel.Points = material.NoiseEnvelope;

            // update also the gui
            var modesParameter = Parameter_GetInfo(Parameter_GetIndex("Resonant Modes")) as ModesParameter;
            var maxModesParameter = AlgoParameter_GetInfo(AlgoParameter_GetIndex("Max Modes")) as NumberParameter;
            // Each parameter is updated only when its lookup succeeds as the expected type.
            if (modesParameter != null && maxModesParameter != null)
            {
                // set parameters
                MaterialTemplate t = factory.GetMaterialTemplate(type);
                List<Mode> modes = new List<Mode>();
                foreach (var mode in m_modalRes.Modes)
                {
                    // we need to map the ranges of the min, max values
                    // generated by the factory, the actual impact patch uses
                    // [0,1] as ratio and not [MinFreq, MaxFreq]
                    float frequency = (float)MathUtils.Remap(mode.Frequency, t.ModesMinFreq, t.ModesMaxFreq, 0.0, 1.0);
                    float decay = (float)MathUtils.Remap(mode.Damping, t.ModesMinDamp, t.ModesMaxDamp, 0.0, 1.0);

                    modes.Add(new Mode(frequency, decay, mode.Amplitude));
                }
                modesParameter.Modes = modes;
            }
            var modulationAmountParameter = Parameter_GetInfo(Parameter_GetIndex("Modulation Amount")) as NumberParameter;
            if (modulationAmountParameter != null)
            {
                modulationAmountParameter.Value = m_modulationAmount;
            }
            var modulationRateParameter = Parameter_GetInfo(Parameter_GetIndex("Modulation Rate")) as NumberParameter;
            if (modulationRateParameter != null)
            {
                modulationRateParameter.Value = m_modulationRate;
            }

            var hardImpactLevelParameter = Parameter_GetInfo(Parameter_GetIndex("Hard Impact Level")) as NumberParameter;
            if (hardImpactLevelParameter != null)
            {
                hardImpactLevelParameter.Value = m_hardImpactLevel;
            }
            var softImpactLevelParameter = Parameter_GetInfo(Parameter_GetIndex("Soft Impact Level")) as NumberParameter;
            if (softImpactLevelParameter != null)
            {
                softImpactLevelParameter.Value = m_softImpactLevel;
            }
            var softImpactDensityParameter = Parameter_GetInfo(Parameter_GetIndex("Soft Impact Density")) as NumberParameter;
            if (softImpactDensityParameter != null)
            {
                softImpactDensityParameter.Value = m_softImpactDensity;
            }
            var softImpactAttenuationParameter = Parameter_GetInfo(Parameter_GetIndex("Soft Impact Attenuation")) as NumberParameter;
            if (softImpactAttenuationParameter != null)
            {
                softImpactAttenuationParameter.Value = m_softImpactAttenuation;
            }
            var noiseDurationParameter = Parameter_GetInfo(Parameter_GetIndex("Impact Noise Duration")) as NumberParameter;
            if (noiseDurationParameter != null)
            {
                noiseDurationParameter.Value = m_noiseDuration;
            }

            // compute envelope
            var noiseBandsParameter = Parameter_GetInfo(Parameter_GetIndex("Noise Bands")) as NoiseBandsParameter;
            var maxNoiseBandsParameter = AlgoParameter_GetInfo(AlgoParameter_GetIndex("Max Noise Bands")) as NumberParameter;
            if (noiseBandsParameter != null && maxNoiseBandsParameter != null)
            {
                // The envelope curve is replaced only when the material supplies points, but the
                // bands are replaced either way.
                if (m_envelopeModel.Points != null)
                {
                    noiseBandsParameter.Curve.Data = m_envelopeModel.Points;
                }
                noiseBandsParameter.Bands = material.NoiseBands;
            }

            var globalDampingParameter = Parameter_GetInfo(Parameter_GetIndex("Global Damping")) as NumberParameter;
            if (globalDampingParameter != null)
            {
                globalDampingParameter.Value = material.ModesDamping;
            }

            var pitchSpreadParameter = Parameter_GetInfo(Parameter_GetIndex("Pitch Spread")) as NumberParameter;
            if (pitchSpreadParameter != null)
            {
                pitchSpreadParameter.Value = material.ModesPitchSpread;
            }

            var globalAmplitudeParameter = Parameter_GetInfo(Parameter_GetIndex("Global Amplitude")) as NumberParameter;
            if (globalAmplitudeParameter != null)
            {
                globalAmplitudeParameter.Value = material.ModesAmplitude;
            }

            var basePitchParameter = Parameter_GetInfo(Parameter_GetIndex("Base Pitch")) as NumberParameter;
            if (basePitchParameter != null)
            {
                basePitchParameter.Value = material.ModesBasePitch;
            }
        }

        #region Sketch pad data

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
        public EnvelopeModel EnvelopeModel { get; set; }
        public SpectralModel SpectralModel { get; set; }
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
        public System.Drawing.Size SketchPadSize { get; set; }
        public PointF SketchPadDPI { get; set; }
        public StrokeSources[] StrokeSources { get; set; }

        /// <summary>
        /// Called with live stylus data. Tick reads these values on every sample while playing from
        /// the sketch pad.
        /// </summary>
        public void SetSketchPadParameterFromStylus(float posX, float posY, float pressure)
        {
            PositionX = posX;
            PositionY = posY;
            Pressure = pressure;
        }

        /// <summary>
        /// Tick treats exactly one curve as position input, and Initialize sizes its cursors from
        /// this list, so set it before Initialize.
        /// </summary>
        public void SetSketchPadParameterCurves(List<ParameterCurve> parameterCurves)
        {
            ParameterCurves = parameterCurves;
        }

        public void SetSketchPadYRange()
        {
            SketchPadYRangeMax = 1200.0f;
            SketchPadYRangeMin = -1200.0f;
        }

        #endregion
    }
}
