/*
 * Builds a stereo debris sound patch that produces one sample per Tick. The constructor registers
 * parameters, events and sketch-pad state, and Initialize resets the per-run state before
 * playback. Tick first handles the end of the timeline and the release tail. It then resolves
 * gain, saturation and delay from meta-parameters or automation curves, steps through stored
 * stylus curves when not in sketch-pad mode, and runs the signal through EQ, gain, saturation and
 * delay. Duration comes from the longest parameter curve, and the release tail is the longest
 * remaining object life plus the delay's decay length. State is saved as XML with the random seed
 * and sketch-pad data, and exported as a binary blob.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.IO;
using GameSynth.DSP;
using GameSynth.Export;
using GameSynth.Controls;
using Microsoft.Ink;
using static GameSynth.Data.Parameter;

namespace GameSynth.Data
{
    public class DebrisPatch : Patch, ISketchPadData
    {
        public delegate void DebrisEventHandler(Object sender, NewDebrisObjectEventArgs e);
        public event DebrisEventHandler NewDebrisObjectEvent;

        /// <summary>
        /// Values index m_modulations and follow the order of the Pos X, Pos Y and Pressure choice
        /// lists, so Initialize can cast a choice index straight to ModDest (3 is Pan, 2 is Pitch,
        /// 1 is Amplitude).
        /// </summary>
        public enum ModDest { None = 0, Amplitude, Pitch, Pan, ObjectsNumber, ObjectsSize, DelayMix };

        /// <summary>
        /// A fixed seed gives repeatable random sequences outside sketch-pad mode; Initialize
        /// replaces it with a GUID hash in sketch-pad mode, and Write and Read persist it.
        /// </summary>
        private int m_rndSeed = 98321;
        private Random m_random;

        /// <summary>
        /// Both the default and the upper bound of the Max Objects algorithm parameter.
        /// </summary>
        private const uint MaxObjects = 30;
        /// <summary>
        /// Live debris objects; Initialize clears the list and CalculateReleaseLength scans it for
        /// the longest remaining life.
        /// </summary>
        private List<DebrisObject> m_objects = new List<DebrisObject>();
        private uint m_generatedObjects;
        /// <summary>
        /// Sample counter since Initialize, incremented at the end of each rendered Tick; compared
        /// with m_durationInSamples and with curve point times.
        /// </summary>
        private uint m_index;

        private uint m_samplesToNextEmission;

        private int m_emitterIndex;

        /// <summary>
        /// Playback length in whole samples taken from GetDuration in Initialize; once m_index
        /// reaches it, Tick enters release.
        /// </summary>
        private uint m_durationInSamples;

        /// <summary>
        /// Release bookkeeping: m_releaseInSamples is the tail length, m_releaseIndex counts
        /// samples spent in release, and m_bInRelease marks that the tail has begun.
        /// </summary>
        private uint m_releaseInSamples;
        private uint m_releaseIndex;
        private bool m_bInRelease;

        // Modulations
        private int[] m_points;

        /// <summary>
        /// Default modulation targets; Initialize overwrites each one from its matching enum
        /// parameter.
        /// </summary>
        private ModDest m_posXDest = ModDest.Pan;
        private ModDest m_posYDest = ModDest.Pitch;
        private ModDest m_pressureDest = ModDest.Amplitude;

        /// <summary>
        /// One slot per ModDest; Initialize sets every slot to -1, which Tick reads as no
        /// modulation, so for DelayMix the regular dry/wet mix is used instead.
        /// </summary>
        private float[] m_modulations;

        // Filter
        private EQ5Bands m_EQ5BandsLeft = new EQ5Bands();
        /// <summary>
        /// Created in Initialize from the left EQ, which the EQ Control parameter is bound to, so
        /// the right channel has its own EQ5Bands instance.
        /// </summary>
        private EQ5Bands m_EQ5BandsRight;

        // FX
        private Saturator m_saturator = new Saturator();
        /// <summary>
        /// One delay line per channel, both initialized with the same time, feedback and mix.
        /// </summary>
        private Delay m_delayL = new Delay();
        private Delay m_delayR = new Delay();

        /// <summary>
        /// Holds linear gain after Initialize; the Gain parameter is in dB and goes through
        /// DBToLinear.
        /// </summary>
        private float m_gain = 1.0f;

        /// <summary>
        /// Base values read in Initialize; when no meta-parameter supplies a value, Tick feeds them
        /// to GetAutomationValue.
        /// </summary>
        private float m_masterSaturation = 0.0f;
        private float m_delayTime = 0.0f;
        private float m_delayFeedback = 0.0f;
        private float m_delayMix = 0.0f;

        /// <summary>
        /// Per-sample values resolved in Tick from a meta-parameter, an automation curve or the
        /// base value.
        /// </summary>
        private float m_currentGain;
        private float m_currentSaturation;
        private float m_currentDelayFeedback;
        private float m_currentDelayMix;

        /// <summary>
        /// Automation lookups fetched by parameter name in Initialize and passed by reference to
        /// GetAutomationValue on every Tick.
        /// </summary>
        private ParameterAutomationInfo m_curveGain;
        private ParameterAutomationInfo m_curveSaturation;
        private ParameterAutomationInfo m_curveDelayFeedback;
        private ParameterAutomationInfo m_curveDelayMix;

        /// <summary>
        /// Written with and read back from the sketch-pad data in Write and Read.
        /// </summary>
        private bool m_bVariationEnabled = true;

        /// <summary>
        /// Every random range below starts with all three values at zero, and each attribute string
        /// matches a registered parameter name.
        /// </summary>
        [RandomRangeData("Saturation")]
        private RandomRangeData m_rrdSaturation = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Delay Time")]
        private RandomRangeData m_rrdDelayTime = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Delay Feedback")]
        private RandomRangeData m_rrdDelayFeedback = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeData("Delay Dry/Wet Mix")]
        private RandomRangeData m_rrdDelayDryWetMix = new RandomRangeData(0.0f, 0.0f, 0.0f);


        [RandomRangeData("Gain")]
        private RandomRangeData m_rrdGain = new RandomRangeData(0.0f, 0.0f, 0.0f);


        /// <summary>
        /// Registers parameters in this order: per-material number, size and level for wood, metal,
        /// glass and rock; then main envelope, duration, pan, modulation targets, EQ and FX.
        /// Initialize and Tick look parameters up by these exact names, so renaming one breaks
        /// those lookups.
        /// </summary>
        public DebrisPatch()
        {
            // Max Objects goes into the algorithm parameter list rather than the sound parameters;
            // it ranges from 1 to MaxObjects (30).
            m_algoParameters.Add(new NumberParameter("Max Objects", "maximum number of simultaneous objects", "",
                                                     MaxObjects, 1, MaxObjects,
                                                     NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add(new EnvelopeParameter("Number of wood debris", "Number of wood debris over time",
                                                       EnvelopeParameter.EnvelopeType.ADSR, NoFlags));
            m_parameters.Add(new EnvelopeParameter("Size of wood debris", "Size of wood debris over time",
                                                     EnvelopeParameter.EnvelopeType.ADSR, NoFlags));
            m_parameters.Add(new NumberParameter("Wood debris level", "Wood debris level", "dB", 0.0f, -96.0f, 12.0f,
                                                    NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, AllFlags));

            m_parameters.Add(new EnvelopeParameter("Number of metal debris", "Number of metal debris over time",
                                                       EnvelopeParameter.EnvelopeType.ADSR, NoFlags));
            m_parameters.Add(new EnvelopeParameter("Size of metal debris", "Size of wood metal over time",
                                                     EnvelopeParameter.EnvelopeType.ADSR, NoFlags));
            m_parameters.Add(new NumberParameter("Metal debris level", "Metal debris level", "dB", 0.0f, -96.0f, 12.0f,
                                                    NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, AllFlags));

            m_parameters.Add(new EnvelopeParameter("Number of glass debris", "Number of glass debris over time",
                                                      EnvelopeParameter.EnvelopeType.ADSR, NoFlags));
            m_parameters.Add(new EnvelopeParameter("Size of glass debris", "Size of glass debris over time",
                                                     EnvelopeParameter.EnvelopeType.ADSR, NoFlags));
            m_parameters.Add(new NumberParameter("Glass debris level", "Glass debris level", "dB", 0.0f, -96.0f, 12.0f,
                                                    NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, AllFlags));

            m_parameters.Add(new EnvelopeParameter("Number of rock debris", "Number of rock debris over time",
                                                       EnvelopeParameter.EnvelopeType.ADSR, NoFlags));
            m_parameters.Add(new EnvelopeParameter("Size of rock debris", "Size of rock debris over time",
                                                      EnvelopeParameter.EnvelopeType.ADSR, NoFlags));
            m_parameters.Add(new NumberParameter("Rock debris level", "Rock debris level", "dB", 0.0f, -96.0f, 12.0f,
                                                    NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, AllFlags));

            m_parameters.Add(new EnvelopeParameter("Main Envelope", "Main Envelope", EnvelopeParameter.EnvelopeType.ADSR, NoFlags));
            // GetDuration computes length from the sketch-pad curves and does not read this
            // parameter.
            m_parameters.Add(new NumberParameter("Duration", "s", "s", 1.0f, 0.01f, 30.0f,
                                                   NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Flags.Random));
            m_parameters.Add(new NumberParameter("Debris Pan", "", "", 0.0f, -100.0f, 100.0f,
                                                    NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Flags.Random));

            // Modulations and curves
            m_parameters.Add(new EnumParameter("Pos X", "modulation destination of position X", "", 3, new[] { "none", "amplitude", "pitch", "pan", "number", "size", "delay" }, NoFlags));
            // Choice lists are in ModDest order; the defaults 3, 2 and 1 select Pan, Pitch and
            // Amplitude, the same as the field defaults.
            m_parameters.Add(new EnumParameter("Pos Y", "modulation destination of position Y", "", 2, new[] { "none", "amplitude", "pitch", "pan", "number", "size", "delay" }, NoFlags));
            m_parameters.Add(new EnumParameter("Pressure", "modulation destination of pressure", "", 1, new[] { "none", "amplitude", "pitch", "pan", "number", "size", "delay" }, NoFlags));
            {
                // The length equals the number of ModDest members (7), so any enum value can index
                // the array directly.
                m_modulations = new float[Enum.GetValues(typeof(ModDest)).Length];
            }

            // EQ
            m_parameters.Add(new EQCurveParameter("EQ Control", "", m_EQ5BandsLeft, Parameter.Flags.None));

            // FX
            m_parameters.Add(new NumberParameter("Saturation", "", "", 0.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, AllFlags));
            // Delay time ranges from 0.001 to 2 s with a 0.2 s default; feedback (0 to 99) and mix
            // (0 to 100) are integer percentages.
            m_parameters.Add(new NumberParameter("Delay Time", "", "s", 0.2f, 0.001f, 2.0f,
                                                   NumberParameter.NumberType.Float, NumberParameter.Scale.Exp01Center, Flags.Random));
            m_parameters.Add(new NumberParameter("Delay Feedback", "", "%", 0.0f, 0.0f, 99.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp10Center, AllFlags));
            m_parameters.Add(new NumberParameter("Delay Dry/Wet Mix", "", "%", 0.0f, 0.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, AllFlags));

            m_parameters.Add(new NumberParameter("Gain", "", "dB", 0.0f, -96.0f, 12.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, AllFlags));

            // Tick raises only End of sound, and only when that event is activated.
            m_events.Add(new Event("Start object", false));
            m_events.Add(new Event("End object", false));
            m_events.Add(new Event("End of sound", false));

            // Sketch-pad routing flags: amplitude follows the envelope, LFO and pressure, and pan
            // follows X.
            IsAmpModulatedByEnvelope = true;
            IsAmpModulatedByLFO = true;
            IsAmpModulatedByPressure = true;
            IsPanModulatedByX = true;

            // The vertical sketch-pad span is ±2400; SetSketchPadYRange puts the same bounds on
            // the range properties.
            SketchPadMinY = -2400.0f;
            SketchPadMaxY = 2400.0f;
            SetSketchPadYRange();
            SpectrumIndex = 0.0f;
            SpectrumIncrement = 1.0f;
            PositionX = 0.0f;
            PositionY = 0.0f;
            Pressure = 0.0f;
            // The sketch pad starts with empty ink and stroke containers; IsModified is reset
            // after all of these assignments.
            Ink = new Ink();
            Strokes = new List<Stroke>();
            StrokeColor = Color.Gold;
            SketchPadSize = System.Drawing.Size.Empty;
            // One background slot per picture the selector allows.
            UserBackGroundImageData = new SketchPadUserBackgroundImageData[SketchPadBackgroundSelector.MaxPictures];
            IsModified = false;
        }

        public override System.Version Version { get { return new System.Version(1, 0); } }

        public override string Name { get { return "Debris"; } }

        public override string Developer { get { return "Cylerel"; } }

        public override string Description { get { return "Generates debris with objects of different materials, size etc."; } }

        public override Image ModelIcon { get { return Properties.Resources.GS_BE_ModelIcon_ParticlesPatch; } }

        public override Image ModelPicture { get { throw new NotImplementedException(); } }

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
        /// Stores the latest stylus sample; Tick takes the stylus path in sketch-pad mode or when
        /// there are no stored curves.
        /// </summary>
        public void SetSketchPadParameterFromStylus(float posX, float posY, float pressure)
        {
            PositionX = posX;
            PositionY = posY;
            Pressure = pressure;
        }

        /// <summary>
        /// Replaces the curve list reference; Initialize sizes m_points from it and GetDuration
        /// measures its longest curve.
        /// </summary>
        public void SetSketchPadParameterCurves(List<ParameterCurve> parameterCurves)
        {
            ParameterCurves = parameterCurves;
        }

        /// <summary>
        /// Resets the Y range properties to ±2400, whatever SketchPadMinY and SketchPadMaxY hold.
        /// </summary>
        public void SetSketchPadYRange()
        {
            SketchPadYRangeMax = 2400.0f;
            SketchPadYRangeMin = -2400.0f;
        }


        /// <summary>
        /// Per-sample patch: block processing is off and the setter ignores any value.
        /// </summary>
        public override bool HasBlockProcess { get { return false; } set { } }

        public override bool DefaultBlockProcess { get { return false; } }

        /// <summary>
        /// Resets all per-run state and must run before Tick. It seeds the random generator, picks
        /// modulation targets, builds the right EQ, configures saturation and delay from
        /// parameters, sizes the curve cursors and computes the duration. Example: a longest curve
        /// of 96000 samples at 48000 Hz gives 2.0 s, so m_durationInSamples is 96000.
        /// </summary>
        public override bool Initialize(bool bFromSketchPad)
        {
            m_bFromSketchPad = bFromSketchPad;

            if (m_bFromSketchPad)
            {
                // Each sketch-pad session gets a new seed; otherwise the stored seed keeps the
                // random sequence the same between runs.
                m_rndSeed = System.Guid.NewGuid().GetHashCode();
            }

            m_random = new Random(m_rndSeed);

            m_curveGain = GetParameterAutomationInfo("Gain");
            m_curveSaturation = GetParameterAutomationInfo("Saturation");
            m_curveDelayFeedback = GetParameterAutomationInfo("Delay Feedback");
            m_curveDelayMix = GetParameterAutomationInfo("Delay Dry/Wet Mix");

            // The returned choice index is cast straight to ModDest, so each choice list must stay
            // in enum order.
            m_posXDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pos X"))).GetRandomValueIndex();
            m_posYDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pos Y"))).GetRandomValueIndex();
            m_pressureDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pressure"))).GetRandomValueIndex();
            // Sets every modulation slot to -1 (no modulation) and keeps the array length.
            m_modulations = m_modulations.Select(i => -1.0f).ToArray();

            m_EQ5BandsRight = new EQ5Bands(m_EQ5BandsLeft);
            m_masterSaturation = GetValueFromNumberParameter("Saturation", true);
            // The Saturation value is scaled by 0.1 before it reaches the saturator, both here and
            // in Tick.
            m_saturator.Init(Saturator.Type.Pow, m_masterSaturation * 0.1f);
            m_delayMix = GetValueFromNumberParameter("Delay Dry/Wet Mix", true);
            m_delayFeedback = GetValueFromNumberParameter("Delay Feedback", true);
            m_delayTime = GetValueFromNumberParameter("Delay Time", true);
            m_delayL.Initialize(m_delayTime, m_delayFeedback, m_delayMix);
            m_delayR.Initialize(m_delayTime, m_delayFeedback, m_delayMix);
            m_gain = GetValueFromNumberParameter("Gain", true);
            // Gain is read in dB and converted once here, so Tick can use it as is when neither a
            // curve nor a meta-parameter applies.
            m_gain = AudioUtils.DBToLinear(m_gain);

            // One cursor per curve, each starting at point 0; it stays null without curves, in
            // which case Tick takes the stylus path.
            m_points = null;
            if (ParameterCurves != null)
            {
                m_points = new int[ParameterCurves.Count];
            }

            m_generatedObjects = 0;
            m_index = 0;

            m_objects.Clear();

            // Truncated to whole samples. It is zero when there are no curves, which puts a
            // non-sketch-pad run into release on its first Tick.
            m_durationInSamples = (uint)(GetDuration() * Globals.Settings.SampleRate);

            m_releaseInSamples = 0;
            m_releaseIndex = 0;
            m_bInRelease = false;

            MetaParameter_Init();
            AutomationCurve_Init();

            return true;
        }

        public override int GetChannelsNumber() { return 2; }

        /// <summary>
        /// Returns the length of the longest parameter curve in seconds, or 0 when the list is null
        /// or empty. Example: curves of 24000 and 48000 samples at 48000 Hz give 1.0 s.
        /// </summary>
        public override float GetDuration()
        {
            float duration = 0.0f;
            if (ParameterCurves != null && ParameterCurves.Count > 0)
            {
                uint length = 0;
                foreach (ParameterCurve pi in ParameterCurves)
                {
                    if (pi.GetLength() > length)
                    {
                        length = pi.GetLength();
                    }
                }
                duration = (float)length / Globals.Settings.SampleRate;
            }

            return duration;
        }

        /// <summary>
        /// Tail length is the longest RemainingLife among live objects plus the delay tail that
        /// Delay.CalculateDelayedSamples reports for the current time, feedback and mix with a -3.0
        /// threshold. With no objects only the delay tail counts. Example: lives of 100 and 500 and
        /// a 2000-sample delay tail give 2500.
        /// </summary>
        private uint CalculateReleaseLength()
        {
            // Calculate when the tail will be gone
            uint maxLife = 0;
            for (int i = 0; i < m_objects.Count; ++i)
            {
                DebrisObject obj = m_objects[i];

                if (maxLife < obj.RemainingLife)
                {
                    maxLife = obj.RemainingLife;
                }
            }

            uint deleyOffset = (uint)Delay.CalculateDelayedSamples(m_delayTime, m_delayFeedback, m_delayMix, -3.0f, Globals.Settings.SampleRate);

            return (maxLife + deleyOffset);
        }


        /// <summary>
        /// Starts release for the host: computes the tail, resets the release counter and sets the
        /// release flag. Tick takes the same steps itself when m_index reaches the duration.
        /// </summary>
        public override uint GetReleaseLength()
        {
            m_releaseInSamples = CalculateReleaseLength();

            m_releaseIndex = 0;
            m_bInRelease = true;

            return m_releaseInSamples;
        }


        public override bool IsInfinite() { return false; }

        /// <summary>
        /// Mirrors IsPlaying, which Tick sets when it renders and clears when the release tail has
        /// elapsed.
        /// </summary>
        public override bool IsProcessing() { return IsPlaying; }

        private void AddDebrisObject(float positionX, float positionY, float pressure)
        {
        }


        /// <summary>
        /// Produces one stereo sample. Outside sketch-pad mode it first handles the end of the
        /// timeline: reaching m_durationInSamples starts release, and once m_releaseIndex reaches
        /// m_releaseInSamples while playing, it returns silence. Otherwise it resolves parameters,
        /// advances curve cursors, and runs the signal through EQ, gain, saturation and delay
        /// before incrementing m_index.
        /// </summary>
        public override void Tick(out float left, out float right)
        {
            if (!m_bFromSketchPad)
            {
                // On the first sample at or past the duration, the tail is computed and release
                // begins; this sample is still rendered below.
                if (m_index >= m_durationInSamples && m_bInRelease == false)
                {
                    m_releaseInSamples = CalculateReleaseLength();

                    m_releaseIndex = 0;
                    m_bInRelease = true;
                }
                else if (m_index >= m_durationInSamples && m_bInRelease == true)
                {
                    // Tail elapsed while playing: raises End of sound if activated, clears
                    // IsPlaying and returns silence without advancing m_index.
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
                        // During release, or after the tail while not playing, the release counter
                        // advances; execution then continues into the processing below, which
                        // assigns left and right again.
                        left = right = 0.0f;
                        ++m_releaseIndex;
                    }
                }
            }

            // Any Tick that gets this far marks the patch as playing, including the first call
            // after Initialize.
            if (!IsPlaying)
            {
                IsPlaying = true;
            }

            // Meta-parameters and automation curves advance once per sample, before their values
            // are read below.
            MetaParameter_Process();
            AutomationCurve_Process();

            // Get parameters
            // Gain
            if (!MetaParameter_GetParameterValue("Gain", out m_currentGain))
            {
                // Without a meta-parameter, gain comes from automation. When no curve is assigned
                // (CurveIndex -1), the linear m_gain from Initialize is used unchanged; otherwise
                // the curve's dB value is converted to linear.
                m_currentGain = GetAutomationValue(m_gain, ref m_curveGain);
                if (m_curveGain.CurveIndex == -1)
                {
                    m_currentGain = m_gain;
                }
                else
                {
                    // Convert from DB to linear
                    m_currentGain = AudioUtils.DBToLinear(m_currentGain);
                }
            }
            else
            {
                // Convert from DB to linear
                m_currentGain = AudioUtils.DBToLinear(m_currentGain);
            }

            // Saturation
            if (!MetaParameter_GetParameterValue("Saturation", out m_currentSaturation))
            {
                // Saturation, feedback and mix follow the same order as gain: meta-parameter
                // first, otherwise automation over the Initialize base value, with no unit
                // conversion.
                m_currentSaturation = GetAutomationValue(m_masterSaturation, ref m_curveSaturation);
            }

            // Delay Feedback
            if (!MetaParameter_GetParameterValue("Delay Feedback", out m_currentDelayFeedback))
            {
                m_currentDelayFeedback = GetAutomationValue(m_delayFeedback, ref m_curveDelayFeedback);
            }

            // Delay Dry/Wet Mix
            if (!MetaParameter_GetParameterValue("Delay Dry/Wet Mix", out m_currentDelayMix))
            {
                m_currentDelayMix = GetAutomationValue(m_delayMix, ref m_curveDelayMix);
            }

            // Position of the current curve in ParameterCurves; -1 marks the stylus path.
            int parameterCurveIndex = -1;

            // Sketch-pad mode, or a missing or empty curve list, reads the live stylus values
            // instead of stored curves.
            if (m_bFromSketchPad || ParameterCurves == null || ParameterCurves.Count == 0)
            {
                parameterCurveIndex = -1;
                float posX = PositionX;
                float posY = PositionY;
                float pressure = Pressure;
            }
            else
            {
                left = right = 0.0f;
                parameterCurveIndex = 0;
                foreach (ParameterCurve pi in ParameterCurves)
                {
                    // m_points holds, for each curve, the index of the next point to reach, in the
                    // same order as the curves are enumerated.
                    int nextPoint = m_points[parameterCurveIndex];


                    if (nextPoint != 0)
                    {
                        // lerp is 1 minus the time left to the next point divided by that point's
                        // absolute time. Example: next point at 1000 and m_index 750 give 1 -
                        // 250/1000 = 0.25.
                        float lerp = 1.0f - (float)(pi.ParameterCurvePoints[nextPoint].Time - m_index) /
                                     pi.ParameterCurvePoints[nextPoint].Time;

                        // Segment endpoints: position and pressure of the previous point and the
                        // next point.
                        float xA = pi.ParameterCurvePoints[(nextPoint - 1)].PosX;
                        float xB = pi.ParameterCurvePoints[(nextPoint)].PosX;
                        float yA = pi.ParameterCurvePoints[(nextPoint - 1)].PosY;
                        float yB = pi.ParameterCurvePoints[(nextPoint)].PosY;
                        float pressureA = pi.ParameterCurvePoints[(nextPoint - 1)].Pressure;
                        float pressureB = pi.ParameterCurvePoints[(nextPoint)].Pressure;

                    }
                    else
                    {
                        // At point 0 there is no previous point, so its own values are taken
                        // directly.
                        float posX = pi.ParameterCurvePoints[(nextPoint)].PosX;
                        float posY = pi.ParameterCurvePoints[(nextPoint)].PosY;
                        float pressure = pi.ParameterCurvePoints[(nextPoint)].Pressure;
                    }

                    // The cursor stops at the last point; before that it moves on once m_index
                    // reaches the next point's time, at most one point per sample.
                    if (nextPoint != (pi.ParameterCurvePoints.Count - 1))
                    {
                        if (pi.ParameterCurvePoints[nextPoint].Time <= m_index)
                        {
                            m_points[parameterCurveIndex]++;
                        }
                    }

                    ++parameterCurveIndex;
                }
            }

            // here starts signal processing
            float drum = 0.0f;
            float noise = 0.0f;

            // The mono source is copied to both channels before the per-channel EQ.
            left = drum + noise;
            right = left;

            // EQ
            left = m_EQ5BandsLeft.Tick(left);
            right = m_EQ5BandsRight.Tick(right);

            // Global Gain
            left *= m_currentGain;
            right *= m_currentGain;

            // FX
            // Saturation
            m_saturator.SaturationFactor = m_currentSaturation * 0.1f;

            // A single saturator instance processes left and then right on each sample.
            left = m_saturator.Tick(left);
            right = m_saturator.Tick(right);

            // Delay
            if (m_modulations[(int)ModDest.DelayMix] != -1)
            {
                // An active DelayMix modulation (any value other than -1) is multiplied by 100 to
                // give the Wet percentage; otherwise the resolved Dry/Wet Mix percentage is used.
                m_delayL.Wet = m_delayR.Wet = 100.0f * m_modulations[(int)ModDest.DelayMix];
            }
            else
            {
                m_delayL.Wet = m_delayR.Wet = m_currentDelayMix;
            }

            // Feedback is refreshed on every sample so automation and meta-parameters take effect
            // at once; delay time stays as set in Initialize.
            m_delayL.Feedback = m_delayR.Feedback = m_currentDelayFeedback;
            left = m_delayL.Tick(left);
            right = m_delayR.Tick(right);

            // Reached only on rendered samples; the early return at the end of the release tail
            // skips it.
            ++m_index;
        }


        public override void Terminate()
        {
        }


        /// <summary>
        /// The cost holds only the model data size, measured by serializing with a default
        /// BinaryContext; that serialization also replaces ParameterCurves (see GetBinaryObject).
        /// </summary>
        public override PatchCost CalculateCost()
        {
            PatchCost cost = new PatchCost();

            BinaryContext context = new BinaryContext();
            cost.ModelDataSize = (uint)GetBinaryObject(ref context).Length;

            return cost;
        }


        public override void Process(float[] data, int channel, out int processedLength)
        {
            processedLength = 0;

            int length = data.Length / channel;

            for (uint i = 0; i < length; ++i)
            {
            }
        }


        /// <summary>
        /// Serializes in a fixed layout: major and minor version as two uints, the common patch
        /// objects, the curve count followed by each curve, padding to the context's alignment,
        /// then assets. Byte order follows context.Endianness.
        /// </summary>
        public override byte[] GetBinaryObject(ref BinaryContext context)
        {
            uint wordAlignment = context.Alignment;

            using (MemoryStream memStream = new MemoryStream())
            {
                EndianBitConverter converter = null;
                if (context.Endianness == Endianness.BigEndian)
                {
                    converter = new BigEndianBitConverter();
                }
                else
                {
                    converter = new LittleEndianBitConverter();
                }

                EndianBinaryWriter writer = new EndianBinaryWriter(converter, memStream);

                // Write Version in the first 8 bytes
                writer.Write((uint)Version.Major);
                writer.Write((uint)Version.Minor);

                WriteBinaryCommonObjects(ref writer, ref context);

                // Write Curves
                ParameterCurves = SketchPadUtils.BuildParameterCurveListForBank(this);
                // ParameterCurves has just been replaced with a list rebuilt from the sketch pad,
                // so this call changes patch state; the curve count is written before the curves.
                writer.Write((uint)ParameterCurves.Count);
                foreach (ParameterCurve pi in ParameterCurves)
                {
                    pi.WriteBinary(ref writer, ref context);
                }
                // Pads to context.Alignment so the assets start on an aligned boundary.
                writer.AlignToWord(wordAlignment);

                WriteBinaryAssets(ref writer, ref context);

                writer.Close();

                return memStream.ToArray();
            }
        }


        /// <summary>
        /// Saves the general patch data, the random seed under ModelSpecific, and the sketch-pad
        /// data with the variation flag and Y bounds. It returns false only when the writer cannot
        /// be created.
        /// </summary>
        public override bool Write(string path)
        {
            XmlTextWriter w = null;

            if (!XmlUtils.CreatePatchXmlWriter(path, this.GetType().Name, new Version(1, 0, 0, 0), out w))
                return false;

            WriteGeneralPatchData(ref w);


            w.WriteStartElement("ModelSpecific");
            XmlUtils.WriteElement("RandomSeed", m_rndSeed.ToString());
            w.WriteEndElement();

            XmlUtils.WriteSketchPadData(ref w, this, m_bVariationEnabled, SketchPadMinY, SketchPadMaxY, Ink, false);

            XmlUtils.WriteEndPatchXmlFile(ref w);

            return true;
        }


        /// <summary>
        /// Loads from the stream when one is given, otherwise from path. Any exception while
        /// loading or parsing returns false, and fields set before the failure keep their new
        /// values.
        /// </summary>
        public override bool Read(Stream stream, string path, LoadingSource source = LoadingSource.GUI)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // A null XmlResolver stops the document from resolving external resources such as
                // DTDs.
                doc.XmlResolver = null;
                if (stream != null)
                {
                    doc.Load(stream);
                }
                else
                {
                    doc.Load(path);
                }

                ReadGeneralPatchData(doc, path);

                // The seed is the first attribute of RandomSeed; the // paths search the whole
                // document, not only under ModelSpecific.
                string rndSeed = doc.SelectSingleNode("//ModelSpecific").SelectSingleNode("//RandomSeed").Attributes[0].Value;
                m_rndSeed = Convert.ToInt32(rndSeed);

                // Passed as an interface variable so ReadSketchPadData can fill this patch's
                // sketch-pad properties through the ref parameter.
                ISketchPadData data = this;
                XmlUtils.ReadSketchPadData(doc, ref data, ref m_bVariationEnabled, source, false);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This model has no external assets, so the list is always empty.
        /// </summary>
        public override List<string> GetExternalAssetsPaths()
        {
            List<string> pathList = new List<string>();
            return pathList;
        }
    }
}
