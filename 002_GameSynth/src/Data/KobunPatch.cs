/*
 * Defines a two-channel sound patch driven by a sketch pad, plus small data and event-argument
 * classes. The constructor registers named parameters and events, which later code looks up by
 * those exact names. Initialize must run before Tick: it reads parameter values, chooses where X,
 * Y and pressure are routed, and builds the reverb, the right-channel EQ and the per-curve
 * cursors. Each Tick call then yields one stereo sample. That sample takes its position from live
 * stylus values, fixed defaults or interpolated curves, is routed to modulation slots, and passes
 * through reverb, EQ, gain and a clamp; an end-of-duration release stops playback. GetBinaryObject
 * writes a binary image whose offset table is patched after its blocks are written, and Read and
 * Write handle the XML form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Diagnostics;
using GameSynth.Export;
using GameSynth.DSP;

namespace GameSynth.Data
{
    /// <summary>
    /// Patch that is also its own sketch pad data source, so the sketch pad editor and the
    /// synthesis code share the same stroke, curve and stylus properties.
    /// </summary>
    public class KobunPatch : Patch, ISketchPadData
    {
        #region Public Events

        /// <summary>
        /// Signature for handlers of NewPhonemeEvent; the phoneme arrives wrapped in
        /// NewPhonemeEventArgs.
        /// </summary>
        public delegate void PhonemeEventHandler(object sender, NewPhonemeEventArgs e);
        public event PhonemeEventHandler NewPhonemeEvent;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Later code fetches parameters by name through Parameter_GetIndex, so each name here must
        /// match the strings used in Initialize, CreateReverb, Tick and GetBinaryObject.
        /// </summary>
        public KobunPatch()
        {
            // Read replaces this with the caller's source, and CalculateReleaseLength checks it.
            m_loadingSource = LoadingSource.GUI;

            m_parameters.Add(new EnumParameter("Personality", "Personality", "", 0,
                new string[] { "Curiosity", "Laziness", "Shyness" }, Parameter.Flags.Visual));

            EnumParameter enumPersonality = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Personality"));
            // Counts the value names, giving 3 for the three personalities listed above.
            m_numPersonalityTypes = (uint)(enumPersonality.m_valueNames.Count());

            m_parameters.Add(new EnumParameter("Mood", "Mood", "", 4,
                new string[] { "Afraid", "Dependent", "Depressed", "Disdainful", "Docile", "Exuberant", "Hostile", "Relaxed" }, Parameter.Flags.Visual));

            EnumParameter enumMood = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Mood"));
            // Eight value names, so this holds 8.
            m_numMoodTypes = (uint)(enumMood.m_valueNames.Count());

            // Integer speed with default 120 and range 60 to 200.
            m_parameters.Add(new NumberParameter("Speed", "Speed or articulation", "bpm",
                120, 60, 200, NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_parameters.Add(new NumberParameter("Variation", "Variation in articulation", "%",
                10, 1, 100, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.AllFlags));

            // The value lists share the order of ModDest (none, arousal, valence, dominance), so
            // Initialize casts the chosen index straight to ModDest. The defaults 1, 2 and 3 route
            // X to arousal, Y to valence and pressure to dominance.
            m_parameters.Add(new EnumParameter("Pos X", "modulation destination of position X", "", 1,
                new string[] { "none", "arousal", "valence", "dominance" }, Parameter.NoFlags));

            m_parameters.Add(new EnumParameter("Pos Y", "modulation destination of position Y", "", 2,
                new string[] { "none", "arousal", "valence", "dominance" }, Parameter.NoFlags));

            m_parameters.Add(new EnumParameter("Pressure", "modulation destination of pressure", "", 3,
                new string[] { "none", "arousal", "valence", "dominance" }, Parameter.NoFlags));

            // One slot per ModDest value, 4 in all; slot 0 takes anything routed to "none", and
            // Tick reads only the other three.
            m_modulations = new float[Enum.GetValues(typeof(ModDest)).Length];

            // Binds the EQ parameter to the left-channel EQ instance, which already exists because
            // field initializers run before this body.
            m_parameters.Add(new EQCurveParameter("EQ Control", "", m_EQ5BandsLeft, Parameter.Flags.None));

            m_parameters.Add(new NumberParameter("Reverb Room Size", "Size of the room", "",
                0.5f, 0.01f, 2, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Exp1Center, Parameter.NoFlags));

            m_parameters.Add(new NumberParameter("Reverb Density", "Density of the reverberation", "",
                0.5f, 0, 1, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.NoFlags));

            // Entered in milliseconds; CreateReverb divides by 1000.
            m_parameters.Add(new NumberParameter("Reverb Early Ref.", "Early reflections", "ms",
                30, 0, 150, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add(new NumberParameter("Reverb Damping", "Reverb attenuation", "",
                0.7f, 0, 1, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add(new NumberParameter("Reverb Lowpass", "Lowpass", "Hz",
                2000, 0, 15000, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add(new NumberParameter("Reverb Highpass", "Highpass", "Hz",
                50, 0, 500, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear, Parameter.NoFlags));

            m_parameters.Add(new NumberParameter("Reverb Dry Level", "Mix level of original signal", "",
                0.6f, 0, 1, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Amplitude, Parameter.NoFlags));

            // A default wet level of 0 makes CalculateReleaseLength add no reverb tail.
            m_parameters.Add(new NumberParameter("Reverb Wet Level", "Mix level of reverberated signal", "",
                0, 0, 1, NumberParameter.NumberType.Float,
                NumberParameter.Scale.Amplitude, Parameter.AllFlags));

            // Stored in dB from -96 to 12; Initialize and Tick convert it to a linear factor.
            m_parameters.Add(new NumberParameter("Gain", "", "dB",
                0, -96, 12, NumberParameter.NumberType.Float,
                NumberParameter.Scale.LogDB, Parameter.AllFlags));

            // Events are registered by name; Tick raises "End of sound" only if that event is
            // activated.
            m_events.Add(new Event("Start phoneme"));
            m_events.Add(new Event("End phoneme"));

            m_events.Add(new Event("End of sound"));

            IsAmpModulatedByEnvelope = true;
            IsAmpModulatedByLFO = true;
            IsAmpModulatedByPressure = true;
            IsPanModulatedByX = true;

            // The min and max start at 0, and SetSketchPadYRange then fixes the allowed range at
            // -100 to 100.
            SketchPadMinY = 0;
            SketchPadMaxY = 0;
            SetSketchPadYRange();

            SpectrumIndex = 0;
            SpectrumIncrement = 1.0f;

            PositionX = 0;
            PositionY = 0;
            Pressure = 0;

            Ink = new Microsoft.Ink.Ink();
            Strokes = new List<Microsoft.Ink.Stroke>();
            StrokeColor = Color.Beige;
            SketchPadSize = Size.Empty;
            // One background image slot for each picture the background selector allows.
            UserBackGroundImageData = new SketchPadUserBackgroundImageData[GameSynth.Controls.SketchPadBackgroundSelector.MaxPictures];
            // Marks the freshly built patch as unchanged.
            IsModified = false;
        }

        #endregion

        #region Public Properties

        public override Version Version { get { return new Version(1, 0); } }
        public override String Name { get { return "Kobun"; } }
        public override String Developer { get { return "Cylerel"; } }
        public override String Description { get { return "Generates Kobun sounds."; } }
        public override System.Drawing.Image ModelIcon { get { return GameSynth.Properties.Resources.GS_BE_ModelIcon_FootstepsPatch; } }
        public override System.Drawing.Image ModelPicture { get { return null; } }
        /// <summary>
        /// The setter discards its value, so the getter reports false regardless.
        /// </summary>
        public override bool HasBlockProcess { get { return false; } set { } }
        public override bool DefaultBlockProcess { get { return false; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Must run before Tick. It resets the playback counters and loads randomized parameter
        /// values. It also picks the modulation routing, rebuilds the DSP chain and sizes one
        /// cursor per sketch pad curve.
        /// </summary>
        public override bool Initialize(bool bFromSketchPad)
        {
            m_bFromSketchPad = bFromSketchPad;

            // Automation info is passed by ref to GetAutomationValue in Tick.
            m_curveSpeed = GetParameterAutomationInfo("Speed");
            m_curveVariation = GetParameterAutomationInfo("Variation");
            m_curveReverb = GetParameterAutomationInfo("Reverb Wet Level");
            m_curveGain = GetParameterAutomationInfo("Gain");

            m_speed = GetValueFromNumberParameter("Speed", true);
            m_variation = GetValueFromNumberParameter("Variation", true);

            m_reverbWetLevel = GetValueFromNumberParameter("Reverb Wet Level", true);

            EnumParameter enumParam;
            enumParam = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pos X"));
            // GetRandomValueIndex yields an index into the "none/arousal/valence/dominance" list,
            // which matches ModDest order.
            m_posXDest = (ModDest)enumParam.GetRandomValueIndex();

            enumParam = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pos Y"));
            m_posYDest = (ModDest)enumParam.GetRandomValueIndex();

            enumParam = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pressure"));
            m_pressureDest = (ModDest)enumParam.GetRandomValueIndex();

            // Every slot is set to -1, so a destination with no input routed to it stays at -1
            // during Tick. Example: if pressure is routed to "none", the dominance slot keeps -1.
            m_modulations = m_modulations.Select(i => -1f).ToArray();

            // A second EQ built from the left one, so each channel runs through its own instance
            // with the same band settings.
            m_EQ5BandsRight = new EQ5Bands(m_EQ5BandsLeft);

            CreateReverb(true);

            // The reverb needs the sample rate before its first Tick.
            m_reverb.Init(Globals.Settings.SampleRate);

            m_panner = new StereoConstantPowerPanner();

            m_gain = GetValueFromNumberParameter("Gain", true);
            // The knob gain is kept as a linear factor for Tick's no-curve path.
            m_gain = AudioUtils.DBToLinear(m_gain);

            // One cursor per curve, each starting at 0, the curve's first point. The array stays
            // null when there are no curves; Tick then takes its default branch and never reads
            // it.
            m_points = null;
            if (ParameterCurves != null)
            {
                m_points = new int[ParameterCurves.Count];
            }

            m_index = 0;
            // Converts seconds to samples; for example, 0.02 s at 48000 Hz gives 960 samples.
            m_durationInSamples = (uint)(GetDuration() * Globals.Settings.SampleRate);
            m_releaseInSamples = 0;
            m_releaseIndex = 0;
            m_bInRelease = false;
            MetaParameter_Init();
            AutomationCurve_Init();

            // Fixed seed, so every Initialize starts the same random sequence.
            m_random = new Random(3532);

            return true;
        }

        /// <summary>
        /// Builds a new reverb from the eight reverb parameters, randomized when bRandomized is
        /// true. It then precomputes the trim points used for release length.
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
            // Milliseconds to seconds; the default 30 ms becomes 0.03.
            m_reverb.EarlyReflection = GetValueFromNumberParameter("Reverb Early Ref.", bRandomized) / 1000;
            m_reverb.Density = GetValueFromNumberParameter("Reverb Density", bRandomized);

            // Three sample counts that CalculateReleaseLength picks from by wet level.
            m_reverbTrimPoint = m_reverb.GetTrimPoints(Globals.Settings.SampleRate, 3);
        }

        public override int GetChannelsNumber() { return 2; }

        /// <summary>
        /// Length of the longest sketch pad curve in seconds. Example: curves of 24000 and 48000
        /// samples at 48000 Hz give 1 s. With no curves the result is 0.02 s, or 0 when the patch
        /// is played live from the sketch pad.
        /// </summary>
        public override float GetDuration()
        {
            float duration = 0;
            if (ParameterCurves != null && ParameterCurves.Count > 0)
            {
                uint maxLength = 0;
                foreach (ParameterCurve curve in ParameterCurves)
                {
                    if (curve.GetLength() > maxLength)
                        maxLength = curve.GetLength();
                }

                duration = (float)maxLength / Globals.Settings.SampleRate;
            }
            else if (!m_bFromSketchPad)
            {
                duration = 0.02f;
            }

            return duration;
        }

        /// <summary>
        /// Chooses a reverb tail from the trim points by the current wet level: above 0.1 uses
        /// Item3, above 0.01 uses Item2, above 0.001 uses Item1, and otherwise 0. Example: wet 0.05
        /// selects Item2. Tick rewrites m_reverb.Wet every sample, so the level used is the one
        /// from the last processed sample.
        /// </summary>
        private uint CalculateReleaseLength()
        {
            uint reverbLength = 0;
            if (m_loadingSource == LoadingSource.GUI && !Globals.MainForm.IsRendering())
            {
                reverbLength = 0;
            }

            uint reverbReleaseLength = 0;
            float reverbWetLevel = m_reverb.Wet;
            if (reverbWetLevel > 0.1f)
            {
                reverbReleaseLength = (uint)m_reverbTrimPoint.Item3;
            }
            else if (reverbWetLevel > 0.01f)
            {
                reverbReleaseLength = (uint)m_reverbTrimPoint.Item2;
            }
            else if (reverbWetLevel > 0.001f)
            {
                reverbReleaseLength = (uint)m_reverbTrimPoint.Item1;
            }

            return reverbLength + reverbReleaseLength;
        }
        /// <summary>
        /// Calling this also enters the release state and restarts the release counter, so it both
        /// reports and starts the release.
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

        /// <summary>
        /// Mirrors IsPlaying, which Tick sets and clears.
        /// </summary>
        public override bool IsProcessing()
        {
            return (IsPlaying);
        }

        /// <summary>
        /// Produces one stereo sample and advances the sample clock, in a fixed order. First it
        /// handles release and sets gain. It then finds the position and routes it, sets the reverb
        /// wet level, runs reverb and EQ, and applies gain and the clamp.
        /// </summary>
        public override void Tick(out float left, out float right)
        {
            // Apply release
            if (!m_bFromSketchPad && (m_index >= m_durationInSamples))
            {
                if (!m_bInRelease)
                {
                    m_releaseInSamples = CalculateReleaseLength();
                    m_releaseIndex = 0;
                    m_bInRelease = true;
                }
                else
                {
                    if (IsPlaying && m_releaseIndex >= m_releaseInSamples)
                    {
                        if (Event_IsActivated("End of sound"))
                        {
                            RaiseEvent("End of sound", null);
                        }

                        IsPlaying = false;
                        left = right = 0f;

                        ++m_releaseIndex;
                        return;
                    }

                    left = right = 0f;

                    ++m_releaseIndex;
                }
            }

            // Start playing phoneme
            if (!IsPlaying)
            {
                // A call while stopped marks the patch as playing again.
                IsPlaying = true;
            }

            // Meta-parameter and automation state are advanced before any value for this sample is
            // read.
            MetaParameter_Process();
            AutomationCurve_Process();

            // Gain source in priority order: a meta-parameter value (dB, converted), then an
            // automation curve (dB, converted). When no curve is assigned (CurveIndex -1), the
            // linear knob gain computed in Initialize is used.
            if (!MetaParameter_GetParameterValue("Gain", out m_currentGain))
            {
                m_currentGain = GetAutomationValue(m_gain, ref m_curveGain);
                if (m_curveGain.CurveIndex == -1) // knob
                {
                    m_currentGain = m_gain;
                }
                else // curve
                {
                    m_currentGain = AudioUtils.DBToLinear(m_currentGain);
                }
            }
            else // meta
            {
                m_currentGain = AudioUtils.DBToLinear(m_currentGain);
            }

            // Position and pressure come from one of three sources. From the sketch pad they are
            // live stylus values. With no curves they are the centre (0.5, 0.5) at full pressure.
            // Otherwise they are interpolated from each curve.
            int iParameterCurveIndex = -1;
            float posX = 0;
            float posY = 0;
            float pressure = 1;
            if (m_bFromSketchPad)
            {
                iParameterCurveIndex = -1;
                posX = PositionX;
                posY = PositionY;
                pressure = Pressure;
            }
            else if (ParameterCurves == null || ParameterCurves.Count == 0)
            {
                iParameterCurveIndex = -1;
                posX = 0.5f;
                posY = 0.5f;
                pressure = 1;
            }
            else
            {
                left = 0;
                right = 0;

                // Get number of elements in the list
                iParameterCurveIndex = 0;
                // Each curve overwrites posX, posY and pressure in turn, so with several curves
                // the last one's values are used.
                foreach (ParameterCurve curve in ParameterCurves)
                {
                    // Index of the point this curve is heading toward.
                    int point = m_points[iParameterCurveIndex];

                    if (point != 0)
                    {
                        // Fraction of the way from the previous point toward the current point,
                        // measured against the segment length. Example: previous point Time 500,
                        // point Time 1000, m_index 750 gives 250/500 = 0.5. A segment of zero
                        // length counts as finished.
                        float segmentStartTime = curve.ParameterCurvePoints[point - 1].Time;
                        float segmentLength = curve.ParameterCurvePoints[point].Time - segmentStartTime;
                        float curveSegmentFinishedPercentageNormInv = segmentLength > 0 ? MathUtils.Clamp(((float)m_index - segmentStartTime) / segmentLength, 0f, 1f) : 1f;

                        // Linearly interpolate
                        float startPointX = curve.ParameterCurvePoints[point - 1].PosX;
                        float endPointX = curve.ParameterCurvePoints[point].PosX;
                        posX = startPointX + (curveSegmentFinishedPercentageNormInv * (endPointX - startPointX));

                        float startPointY = curve.ParameterCurvePoints[point - 1].PosY;
                        float endPointY = curve.ParameterCurvePoints[point].PosY;
                        posY = startPointY + (curveSegmentFinishedPercentageNormInv * (endPointY - startPointY));

                        float startPointP = curve.ParameterCurvePoints[point - 1].Pressure;
                        float endPointP = curve.ParameterCurvePoints[point].Pressure;
                        pressure = startPointP + (curveSegmentFinishedPercentageNormInv * (endPointP - startPointP));
                    }
                    else
                    {
                        // At the first point there is nothing to interpolate from, so its values
                        // are used as they are.
                        posX = curve.ParameterCurvePoints[point].PosX;
                        posY = curve.ParameterCurvePoints[point].PosY;
                        pressure = curve.ParameterCurvePoints[point].Pressure;
                    }

                    // If not last
                    if ((point != curve.ParameterCurvePoints.Count - 1) && (curve.ParameterCurvePoints[point].Time <= m_index))
                    {
                        // Moves to the next point once the current point's Time is reached, at
                        // most one point per sample, and never past the last point. Example: Times
                        // 0, 1000, 2000. At m_index 0 the cursor moves 0→1, interpolation runs
                        // toward 1000, and at m_index 1000 it moves to 2.
                        ++m_points[iParameterCurveIndex];
                    }

                    iParameterCurveIndex++;
                }
            }

            // Writes each input into the slot of its chosen destination, with Y inverted (posY 0.2
            // gives 0.8). If two inputs share a destination, the later write wins: pressure over Y
            // over X.
            m_modulations[(int)m_posXDest] = posX;
            m_modulations[(int)m_posYDest] = 1-posY;
            m_modulations[(int)m_pressureDest] = pressure;

            float speed = 0;
            // Speed is read from the parameter each sample; a meta-parameter value overrides it,
            // otherwise automation is applied to the base.
            float speedBase = GetValueFromNumberParameter("Speed", true);
            if (!MetaParameter_GetParameterValue("Speed", out speed))
            {
                speed = GetAutomationValue(speedBase, ref m_curveSpeed);
            }

            // A slot that no input feeds still holds -1 from Initialize.
            float arousalMod = m_modulations[(int)ModDest.Arousal];
            float valenceMod = m_modulations[(int)ModDest.Valence];
            float dominanceMod = m_modulations[(int)ModDest.Dominance];

            float preLevel = 0;

            float preReverb = 0;
            // The wet level comes from a meta-parameter or automation over the base level from
            // Initialize. It is stored on the reverb every sample, and CalculateReleaseLength
            // reads it from there.
            float reverbWetLevelBase = m_reverbWetLevel;
            if (!MetaParameter_GetParameterValue("Reverb Wet Level", out preReverb))
            {
                preReverb = GetAutomationValue(reverbWetLevelBase, ref m_curveReverb);
            }

            m_reverb.Wet = preReverb;

            float inL = preLevel;
            float inR = preLevel;

            float outL, outR;

            m_reverb.Tick(inL, inR, out outL, out outR);

            // Each channel uses its own EQ instance, so the two channels' filters don't interfere.
            outL = m_EQ5BandsLeft.Tick(outL);
            outR = m_EQ5BandsRight.Tick(outR);

            left = outL * m_currentGain;
            right = outR * m_currentGain;

            // Clamp left and right to max values
            left = MathUtils.Clamp(left, -1f, 1f);
            right = MathUtils.Clamp(right, -1f, 1f);

            // The sample clock that is compared against the duration and against curve point
            // Times.
            ++m_index;
        }

        public override void Terminate()
        {
        }

        /// <summary>
        /// Measures model data size by serializing the whole binary object with a default context.
        /// This needs m_reverb to exist, via Initialize or Read.
        /// </summary>
        public override PatchCost CalculateCost()
        {
            PatchCost cost = new PatchCost();

            BinaryContext context = new BinaryContext();
            cost.ModelDataSize = (uint)GetBinaryObject(ref context).Length;

            return cost;
        }

        /// <summary>
        /// The number of frames is the buffer length divided by the channel count; for example,
        /// 1024 floats over 2 channels give 512. processedLength is left at 0.
        /// </summary>
        public override void Process(float[] data, int channel, out int processedLength)
        {
            processedLength = 0;
            uint numSamples = (uint)(data.Length / channel);

            for (uint iSample = 0; iSample < numSamples; ++iSample)
            {
            }
        }

        /// <summary>
        /// Layout: patch header, common objects, a 12-byte table of three uint offsets, the
        /// parameter block, the sketch pad block, then assets. The offsets are only known after the
        /// blocks are written, so they are patched afterwards. m_reverb must already exist.
        /// </summary>
        public override byte[] GetBinaryObject(ref BinaryContext context)
        {
            uint alignment = context.Alignment;

            using (MemoryStream stream = new MemoryStream())
            {
                // Create binary writer
                EndianBitConverter conv = null;
                // Byte order follows the context, so the same patch can be written for either
                // target.
                if (context.Endianness == Endianness.BigEndian)
                    conv = new BigEndianBitConverter();
                else
                    conv = new LittleEndianBitConverter();
                EndianBinaryWriter writer = new EndianBinaryWriter(conv, stream);

                WriteBinaryPatchHeader(ref writer, ref context);
                WriteBinaryCommonObjects(ref writer, ref context);

                // Write patch description struct
                long posHeadersStart = writer.BaseStream.Position;
                // Three zero placeholders reserve the offset table.
                uint headerStart = 0;
                writer.Write(headerStart);
                writer.Write(headerStart);
                writer.Write(headerStart);

                // Write params
                long posParamHeaderStart = writer.BaseStream.Position;

                EnumParameter enumPersonality = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Personality"));
                // Personality and mood are stored as their value indices.
                writer.Write(Convert.ToUInt32(enumPersonality.Value));
                EnumParameter enumMood = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Mood"));
                writer.Write(Convert.ToUInt32(enumMood.Value));

                WriteBinaryParam("Speed", ref m_rrdSpeed, ref writer, ref context);
                WriteBinaryParam("Variation", ref m_rrdVariation, ref writer, ref context);

                m_EQ5BandsLeft.WriteBinary(ref writer, ref context);
                m_reverb.WriteBinary(ref writer, ref context);
                WriteBinaryParam("Gain", ref m_rrdGain, ref writer, ref context);
                // The routing chosen in Initialize is stored as ModDest numbers.
                writer.Write((uint)m_posXDest);
                writer.Write((uint)m_posYDest);
                writer.Write((uint)m_pressureDest);

                // Byte length of the parameter block, used for the second offset.
                uint paramHeaderSize = (uint)(writer.BaseStream.Position - posParamHeaderStart);

                // Write sketch pad
                uint sketchPadHeaderSize = SketchPadUtils.WriteBinary(this, SketchPadMinY, SketchPadMaxY, "", ColorComponent.None, ref writer, ref context);

                // Go back to beginning of the file and write parameters sizes
                long posEnd = writer.BaseStream.Position;
                writer.BaseStream.Seek(posHeadersStart, SeekOrigin.Begin);
                // Offsets count from the start of the table. Example: a 40-byte parameter block
                // and a 100-byte sketch pad block give 12, 52 and 152, the last pointing where
                // assets begin.
                headerStart = 12; // skip all headers
                writer.Write(headerStart);
                headerStart += paramHeaderSize;
                writer.Write(headerStart);
                headerStart += sketchPadHeaderSize;
                writer.Write(headerStart);

                // Returns to the end so assets follow the sketch pad block.
                writer.BaseStream.Seek(posEnd, SeekOrigin.Begin);

                // Write assets
                WriteBinaryAssets(ref writer, ref context);

                // ToArray still works on a closed MemoryStream, so closing first is fine.
                writer.Close();

                return stream.ToArray();
            }

        }

        /// <summary>
        /// Returns false only if the XML writer can't be created; otherwise it writes the general
        /// data, then the sketch pad data with the variation flag and ink.
        /// </summary>
        public override bool Write(string path)
        {
            XmlTextWriter writer = null;

            if (!XmlUtils.CreatePatchXmlWriter(path, GetType().Name, new Version(1, 0, 0, 0), out writer))
            {
                return false;
            }

            WriteGeneralPatchData(ref writer);
            XmlUtils.WriteSketchPadData(ref writer, this, m_bVariationEnabled, SketchPadMinY, SketchPadMaxY, Ink);

            XmlUtils.WriteEndPatchXmlFile(ref writer);

            return true;
        }

        /// <summary>
        /// Loads the XML from path and returns false on any exception. The source is stored first
        /// because CalculateReleaseLength checks it later.
        /// </summary>
        public override bool Read(Stream stream, string path, LoadingSource source = LoadingSource.GUI)
        {
            try
            {
                m_loadingSource = source;

                XmlDocument doc = new XmlDocument();

                doc.Load(path);

                ReadGeneralPatchData(doc, path);

                if (m_reverb == null)
                {
                    // Ensures a reverb exists after loading, randomized only when Globals.Patch is
                    // set.
                    CreateReverb(Globals.Patch != null);
                }

                ISketchPadData sketchPad = this;
                XmlUtils.ReadSketchPadData(doc, ref sketchPad, ref m_bVariationEnabled, source);

            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public override List<String> GetExternalAssetsPaths()
        {
            // A new empty list on each call.
            return new List<String>();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// After the base setup, it captures the current value and random name indices of the
        /// personality and mood parameters.
        /// </summary>
        protected override void InitializeRandomData()
        {
            base.InitializeRandomData();
            EnumParameter enumPersonality;
            // Personality parameter
            enumPersonality = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Personality"));
            m_redPersonalityType = new RandomEnumData((short)enumPersonality.Value, enumPersonality.RandomNameIndices);
            // Mood parameter
            EnumParameter enumMood;
            enumMood = (EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Mood"));
            m_redMoodType = new RandomEnumData((short)enumMood.Value, enumMood.RandomNameIndices);
        }

        #endregion

        #region Public Enums

        /// <summary>
        /// Order must match the "none/arousal/valence/dominance" parameter values; the numbers also
        /// index m_modulations.
        /// </summary>
        public enum ModDest
        {
            None,
            Arousal,
            Valence,
            Dominance,
        };

        #endregion

        #region Private Members

        private LoadingSource m_loadingSource;

        /// <summary>
        /// Samples produced since Initialize; Tick advances it by one per call.
        /// </summary>
        private uint m_index;
        private uint m_durationInSamples;
        private uint m_releaseInSamples;
        private uint m_releaseIndex;
        private bool m_bInRelease;

        /// <summary>
        /// Per-curve cursor into ParameterCurvePoints, sized by Initialize.
        /// </summary>
        private int[] m_points;

        private float m_speed = 1;

        /// <summary>
        /// Tail lengths in samples for three wet-level bands, from CreateReverb.
        /// </summary>
        private Tuple<int, int, int> m_reverbTrimPoint;

        private float m_variation;

        private uint m_numMoodTypes;
        private uint m_numPersonalityTypes;

        /// <summary>
        /// Defaults until Initialize picks the routing from the parameters.
        /// </summary>
        private ModDest m_posXDest = ModDest.Arousal;
        private ModDest m_posYDest = ModDest.Valence;
        private ModDest m_pressureDest = ModDest.Dominance;
        private float[] m_modulations;

        private StereoPanner m_panner;

        /// <summary>
        /// Created at field initialization so the constructor can bind it to the EQ parameter.
        /// </summary>
        private EQ5Bands m_EQ5BandsLeft = new EQ5Bands();
        private EQ5Bands m_EQ5BandsRight;

        private Reverb2 m_reverb;

        private float m_gain = 1;

        private float m_currentGain;

        private float m_reverbWetLevel;

        private bool m_bVariationEnabled = true;

        /// <summary>
        /// The attribute ties the range data to the named parameter; GetBinaryObject passes it to
        /// WriteBinaryParam.
        /// </summary>
        [RandomRangeDataAttribute("Speed")]
        private RandomRangeData m_rrdSpeed = new RandomRangeData(0.0f, 0.0f, 0.0f);

        [RandomRangeDataAttribute("Variation")]
        private RandomRangeData m_rrdVariation = new RandomRangeData(0.0f, 0.0f, 0.0f);
        private ParameterAutomationInfo m_curveSpeed;
        private ParameterAutomationInfo m_curveVariation;
        private ParameterAutomationInfo m_curveGain;
        private ParameterAutomationInfo m_curveReverb;

        [RandomRangeDataAttribute("Gain")]
        private RandomRangeData m_rrdGain = new RandomRangeData(0.0f, 0.0f, 0.0f);

        private Random m_random;
        private RandomEnumData m_redPersonalityType;
        private RandomEnumData m_redMoodType;

        #endregion

        #region ISketchPadData Implementation

        public Microsoft.Ink.Ink Ink { get; set; }
        public List<Microsoft.Ink.Stroke> Strokes { get; set; }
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
        /// Stores live stylus values; Tick reads them when the patch was initialized from the
        /// sketch pad.
        /// </summary>
        public void SetSketchPadParameterFromStylus(float posX, float posY, float pressure)
        {
            PositionX = posX;
            PositionY = posY;
            Pressure = pressure;
        }
        /// <summary>
        /// Keeps the caller's list. Initialize sizes m_points from it, so the list should be in
        /// place before Initialize.
        /// </summary>
        public void SetSketchPadParameterCurves(List<ParameterCurve> parameterCurves)
        {
            ParameterCurves = parameterCurves;
        }
        /// <summary>
        /// Fixed range of -100 to 100, whatever the min and max values are.
        /// </summary>
        public void SetSketchPadYRange()
        {
            SketchPadYRangeMax = 100;
            SketchPadYRangeMin = -100;
        }
        #endregion
    }

    /// <summary>
    /// Empty payload type carried by NewPhonemeEventArgs.
    /// </summary>
    public class NewPhoneme
    {

    }

    #region Events

    /// <summary>
    /// Immutable wrapper carrying one NewPhoneme to NewPhonemeEvent handlers.
    /// </summary>
    public class NewPhonemeEventArgs : EventArgs
    {
        private readonly NewPhoneme m_phoneme;

        public NewPhoneme NewPhoneme
        {
            get { return m_phoneme; }
        }

        public NewPhonemeEventArgs(NewPhoneme phoneme)
        {
            this.m_phoneme = phoneme;
        }
    }

    #endregion

    /// <summary>
    /// Plain data holder with public mutable fields and no behaviour of its own.
    /// </summary>
    public class Particle
    {
        public uint Wave;
        public uint LifeTime;
        public uint RemainingLife;
        public uint Start;
        public uint Fading;
        public uint Ticks;
        public float Inc;
        public float MovingInc;
        public float Index;
        public uint ID;
        public float Pan;
        public float Level;
        public float Angle;
        public float Speed;
        public double VelocityX;
        public double VelocityY;
    }

    /// <summary>
    /// Plain data holder with public fields, carried by NewParticleEventArgs.
    /// </summary>
    public class NewParticle
    {
        public uint Wave;
        public float PosX;
        public float PosY;
        public float Angle;
        public float Speed;
        public uint Lifetime;
        public float Level;
    }

    /// <summary>
    /// Immutable wrapper exposing the NewParticle given at construction.
    /// </summary>
    public class NewParticleEventArgs : EventArgs
    {
        private readonly NewParticle m_particle;

        public NewParticle NewParticle
        {
            get { return m_particle; }
        }

        public NewParticleEventArgs(NewParticle particle)
        {
            this.m_particle = particle;
        }
    }
}
