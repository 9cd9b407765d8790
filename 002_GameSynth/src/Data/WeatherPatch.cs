/*
 * Builds a weather sound patch from a grid of rain, wind, hail, thunder and leaves elements, and
 * renders it one stereo sample at a time. Initialize reads the parameters, picks random modulation
 * destinations, sets up the reverb, the EQ and the counters, and must run before Tick. Each Tick
 * gets a position and pressure from the live stylus, from recorded curves or from a fixed centre,
 * and routes them into the shared modulation table. It then mixes every active element, weighted
 * by how close that position is to the element's zone, and passes the mix through pan, reverb, EQ,
 * gain and the release fade. The rest serialises the patch to binary or XML and restores element
 * state from its parameters when reading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.Ink;
using GameSynth.DSP;
using GameSynth.Export;
using System.IO;
using GameSynth.Controls;

namespace GameSynth.Data
{
    public class WeatherPatch : Patch, ISketchPadData
    {
        private Patch.LoadingSource m_loadingSource;

        /// <summary>
        /// Field initializers run before this body, so the element grid and the left EQ already
        /// exist when the elements and the EQ curve parameter use them. Each element registers its
        /// own parameters before the patch-wide ones are added.
        /// </summary>
        public WeatherPatch()
        {
            m_loadingSource = LoadingSource.GUI;

            for (uint elemIndex = 0; elemIndex < WeatherPatch.MAX_ELEMENTS_PER_TYPE; elemIndex++)
            {
                m_weatherElements[(int)Element.Rain, elemIndex] = new RainElement(elemIndex);
                m_weatherElements[(int)Element.Rain, elemIndex].AddParameters(m_parameters);

                m_weatherElements[(int)Element.Wind, elemIndex] = new WindElement(elemIndex);
                m_weatherElements[(int)Element.Wind, elemIndex].AddParameters(m_parameters);

                m_weatherElements[(int)Element.Thunder, elemIndex] = new ThunderElement(elemIndex);
                m_weatherElements[(int)Element.Thunder, elemIndex].AddParameters(m_parameters);

                m_weatherElements[(int)Element.Hail, elemIndex] = new HailElement(elemIndex);
                m_weatherElements[(int)Element.Hail, elemIndex].AddParameters(m_parameters);

                m_weatherElements[(int)Element.Leaves, elemIndex] = new LeavesElement(elemIndex);
                m_weatherElements[(int)Element.Leaves, elemIndex].AddParameters(m_parameters);
            }

            // The labels follow the order of the Element enum, so a selected index can be cast
            // straight to Element.
            m_parameters.Add(new EnumParameter("Element", "Element", "", 0, new string[] { "Rain", "Wind", "Hail", "Thunder", "Leaves" }, Parameter.Flags.Visual));
            m_parameters.Add(new EnumParameter("Mode", "Mode", "", 0, new string[] { "Draw", "Edit" }, Parameter.Flags.Visual));

            // The order of these labels must match ModDest exactly. Initialize casts the chosen
            // index to ModDest and uses it as a slot in m_modulations.
            string[] modDests = { "none", "main level", "main pan", "reverb", "wind speed", "wind fluctuation", "leaves wind speed", "leaves wind fluctuation",
                                    "lightning amplitude", "thunder amplitude", "thunder discharge rate", "rain showers amplitude", "rain showers density",
                                    "rain dripping amplitude", "rain dripping rate", "rain impact amplitude", "hail shower amplitude", "hail shower density",
                                    "hail pellets amplitude", "hail pellets rate"};

            m_parameters.Add(new EnumParameter("Pos X", "modulation destination of position X", "", 0, modDests, Parameter.NoFlags));
            m_parameters.Add(new EnumParameter("Pos Y", "modulation destination of position Y", "", 0, modDests, Parameter.NoFlags));
            // The default index 1 is "main level", so pressure drives ModDest.Level unless it is
            // changed.
            m_parameters.Add(new EnumParameter("Pressure", "modulation destination of pressure", "", 1, modDests, Parameter.NoFlags));
            // There is one slot per ModDest value. Initialize fills every slot with -1, which
            // means "not modulated".
            m_modulations = new float[Enum.GetValues(typeof(WeatherPatch.ModDest)).Length];

            m_parameters.Add(new EQCurveParameter("EQ Control", "", m_EQ5BandsLeft, Parameter.Flags.None));
            m_parameters.Add(new NumberParameter("Reverb Room Size", "Size of the room", "", 0.5f, 0.01f, 2.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Density", "Density of the reverberation", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Early Ref.", "Early reflections", "ms", 30.0f, 0.0f, 150.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Damping", "Reverb attenuation", "", 0.7f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Lowpass", "Lowpass", "Hz", 2000.0f, 0.0f, 15000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Highpass", "Highpass", "Hz", 50.0f, 0.0f, 500.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Dry Level", "Mix level of original signal", "", 0.6f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Reverb Wet Level", "Mix level of reverberated signal", "", 0.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter("Gain", "", "dB", 0.0f, -96.0f, 12.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.AllFlags));

            // These names must match the strings used with Event_IsActivated and RaiseEvent in
            // Tick.
            m_events.Add(new Event("Start weather zone"));
            m_events.Add(new Event("End weather zone"));
            m_events.Add(new Event("End of sound"));

            this.IsAmpModulatedByEnvelope = true;
            this.IsAmpModulatedByLFO = true;
            this.IsAmpModulatedByPressure = true;
            this.IsPanModulatedByX = true;

            this.SketchPadMinY = 0;
            this.SketchPadMaxY = 0;
            // Sets the Y range to -100..100. The min and max set just above stay at 0.
            this.SetSketchPadYRange();

            this.SpectrumIndex = 0;
            this.SpectrumIncrement = 1;

            this.PositionX = 0;
            this.PositionY = 0;
            this.Pressure = 0;

            Ink = new Microsoft.Ink.Ink();
            Strokes = new List<Stroke>();
            StrokeColor = Color.Beige;
            this.SketchPadSize = Size.Empty;
            this.UserBackGroundImageData = new SketchPadUserBackgroundImageData[SketchPadBackgroundSelector.MaxPictures];

            IsModified = false;
        }
        
        /// <summary>
        /// The grid is indexed as [(int)Element, instance], which gives 5 types by 3 instances.
        /// Every cell is filled in the constructor, so loops over the grid never meet a null.
        /// </summary>
        private WeatherElement[,] m_weatherElements = new WeatherElement[Enum.GetValues(typeof(WeatherPatch.Element)).Length, WeatherPatch.MAX_ELEMENTS_PER_TYPE];
        private uint m_numTypeElements = (uint)Enum.GetValues(typeof(WeatherPatch.Element)).Length;
        public  const uint MAX_ELEMENTS_PER_TYPE = 3;
        /// <summary>
        /// This count is taken in Initialize. Tick divides the summed mix by it.
        /// </summary>
        private uint m_numActiveElements = 0;
        /// <summary>
        /// This is the sample counter since Initialize. Curve interpolation and the duration check
        /// compare against it.
        /// </summary>
        private uint m_index = 0;
        private uint m_durationInSamples = 0;

        /// <summary>
        /// Holds the sketch pad client size. Its width-to-height ratio stretches each element's
        /// zone vertically so the zone stays round on a map that is not square.
        /// </summary>
        private SizeF m_weatherMapSize = new SizeF(1, 1);
        private ModDest m_posXDest = ModDest.Pan;
        private ModDest m_posYDest = WeatherPatch.ModDest.None;
        private ModDest m_pressureDest = WeatherPatch.ModDest.Level;

        private uint m_releaseInSamples = 0;
        private uint m_releaseIndex = 0;
        private bool m_bInRelease = false;
        
        /// <summary>
        /// Each entry is a cursor into the matching ParameterCurve's points. It holds the index of
        /// the point currently being approached.
        /// </summary>
        private int[] m_points = null;

        /// <summary>
        /// Holds three release lengths in samples from the reverb. CalculateReleaseLength picks one
        /// of them based on the wet level.
        /// </summary>
        private Tuple<int, int, int> m_reverbTrimPoint;

        EQ5Bands m_EQ5BandsLeft = new EQ5Bands();
        /// <summary>
        /// This is created in Initialize as a copy of the left bands, so both channels share the
        /// same EQ settings.
        /// </summary>
        EQ5Bands m_EQ5BandsRight;
        Reverb2 m_reverb;

        private float[] m_modulations;
        /// <summary>
        /// Holds the gain in linear form after Initialize. It is used directly when no
        /// meta-parameter or automation curve drives the gain.
        /// </summary>
        private float m_gain = 1;
        private bool m_bVariationEnabled = true;
        private StereoPanner m_panner;

        [RandomRangeDataAttribute("Gain")]
        private RandomRangeData m_rrdGain = new RandomRangeData(0, 0, 0);

        float m_currentGain;
        float m_reverbWetLevel;
        ParameterAutomationInfo m_curveGain;
        ParameterAutomationInfo m_curveReverb;

        /// <summary>
        /// Resets all playback state, so it must run before the first Tick of each render.
        /// ParameterCurves must already be set, because both the cursor array and the duration
        /// depend on them.
        /// </summary>
        public override bool Initialize(bool bFromSketchPad)
        {
            m_bFromSketchPad = bFromSketchPad;

            // A random value index is taken for each source, so a randomised variation can route
            // X, Y or pressure to different destinations.
            m_posXDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pos X"))).GetRandomValueIndex();
            m_posYDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pos Y"))).GetRandomValueIndex();
            m_pressureDest = (ModDest)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Pressure"))).GetRandomValueIndex();
            // Marks every destination as unmodulated. Tick then writes only the three chosen
            // slots.
            m_modulations = m_modulations.Select(i => -1.0f).ToArray();
            
            m_numActiveElements = 0;

            for (uint e = 0; e < m_numTypeElements; e++)
            {
                for (uint i = 0; i < MAX_ELEMENTS_PER_TYPE; i++)
                {
                    // Every element reads its parameters, including inactive ones. Only the active
                    // ones are counted.
                    m_weatherElements[e, i].InitializeParameters(ref Globals.Patch);
                    
                    if (m_weatherElements[e, i].IsActive)
                    {
                        m_numActiveElements++;
                    }
                }
            }

            m_curveReverb = GetParameterAutomationInfo("Reverb Wet Level");
            m_curveGain = GetParameterAutomationInfo("Gain");

            m_reverbWetLevel = GetValueFromNumberParameter("Reverb Wet Level");
            // Copies the left bands now, so later edits to the left EQ curve affect the right
            // channel only after the next Initialize.
            m_EQ5BandsRight = new EQ5Bands(m_EQ5BandsLeft);
            CreateReverb(true); // RANDOM
            m_reverb.Init(Globals.Settings.SampleRate);
            m_panner = new StereoConstantPowerPanner();
            
            m_gain = GetValueFromNumberParameter("Gain");
            m_gain = AudioUtils.DBToLinear(m_gain);
            m_points = null;

            if (ParameterCurves != null)
            {
                // The new array is zero-filled, so every curve cursor starts at its first point.
                m_points = new int[ParameterCurves.Count];
            }
            
            m_index = 0;
            // For example, a duration of 2.0 s at 48000 Hz gives 96000 samples before the release
            // starts.
            m_durationInSamples = (uint)(GetDuration() * Globals.Settings.SampleRate);
            m_releaseInSamples = 0;
            m_releaseIndex = 0;
            m_bInRelease = false;
            
            // Both must be initialised here, because Tick calls their Process methods on every
            // sample.
            MetaParameter_Init();
            AutomationCurve_Init();

            return true;
        }

        /// <summary>
        /// Returns true if X, Y or pressure is routed to dest. Passing ModDest.None tells whether
        /// any source is left unrouted.
        /// </summary>
        public bool IsModulated(ModDest dest)
        {
            return m_posXDest == dest || m_posYDest == dest || m_pressureDest == dest;
        }

        /// <summary>
        /// When bRandomized is true, each reverb setting is taken through the parameter's random
        /// path rather than its fixed value.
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
            // The parameter is in milliseconds and the reverb takes seconds, so 30 ms becomes
            // 0.03.
            m_reverb.EarlyReflection = GetValueFromNumberParameter("Reverb Early Ref.", bRandomized) / 1000.0f;
            m_reverb.Density = GetValueFromNumberParameter("Reverb Density", bRandomized);

            // This runs after every setting is applied, because the trim points are computed from
            // the configured reverb.
            m_reverbTrimPoint = m_reverb.GetTrimPoints(Globals.Settings.SampleRate, 3); // Threshold 3sec
        }

        public override int GetChannelsNumber() 
        { 
            return 2; 
        }

        /// <summary>
        /// Returns the longest parameter curve in seconds. For example, curves of 48000 and 96000
        /// samples at 48000 Hz give 2.0 s. With no curves, the duration is 0.02 s, or 0 in sketch
        /// pad mode.
        /// </summary>
        public override float GetDuration()
        {
            float duration = 0;

            if (ParameterCurves != null && ParameterCurves.Count != 0)
            {
                uint maxLength = 0;

                foreach (var parameterCurve in ParameterCurves)
                {
                    if (parameterCurve.GetLength() > maxLength)
                    {
                        maxLength = parameterCurve.GetLength();
                    }
                }

                duration = (float)maxLength / Globals.Settings.SampleRate;
            }
            else
            {
                if (!m_bFromSketchPad)
                    duration = 0.02f;
            }

            return duration;
        }

        /// <summary>
        /// Picks a longer release tier for a higher wet level. For example, a wet level of 0.05
        /// falls in the middle tier and takes Item2. A wet level of 0.001 or lower gives 0, which
        /// skips the fade.
        /// </summary>
        private uint CalculateReleaseLength()
        {
            uint releaseLength = 0;
            float wet = m_reverb.Wet;

            if (wet > 0.1f)
            {
                releaseLength = (uint)m_reverbTrimPoint.Item3;
            }
            else if (wet > 0.01f)
            {
                releaseLength = (uint)m_reverbTrimPoint.Item2;
            }
            else if (wet > 0.001f)
            {
                releaseLength = (uint)m_reverbTrimPoint.Item1;
            }

            return releaseLength;
        }

        /// <summary>
        /// Starts the release at once and returns its length. From then on, Tick freezes
        /// attenuations, clears modulations and fades the output.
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

        public override bool IsProcessing()
        {
            return IsPlaying;
        }

        /// <summary>
        /// Produces one stereo sample. Outside sketch pad mode, reaching the duration starts the
        /// release on that same call. Once the release is used up, the next call raises "End of
        /// sound", resets attenuations, clears IsPlaying and returns silence. In sketch pad mode,
        /// none of this duration logic applies.
        /// </summary>
        public override void Tick(out float left, out float right)
        {
            if (!m_bFromSketchPad)
            {
                if (m_index >= m_durationInSamples)
                {
                    if (!m_bInRelease)
                    {
                        m_releaseInSamples = CalculateReleaseLength();
                        m_releaseIndex = 0;
                        m_bInRelease = true;
                    }
                    else // release already active
                    {
                        if (IsPlaying && m_releaseIndex >= m_releaseInSamples)
                        {
                            if (Event_IsActivated("End of sound"))
                            {
                                RaiseEvent("End of sound", null);
                            }

                            ResetAttenuations();
                            IsPlaying = false;
                            left = right = 0;
                            m_releaseIndex++;
                            return;
                        }
                        else
                        {
                            left = right = 0;
                        }
                    }
                }
            }

            if (!IsPlaying)
            {
                IsPlaying = true;
            }

            MetaParameter_Process();
            AutomationCurve_Process();
            
            // A meta-parameter value arrives in dB and is converted below. If there is none, the
            // automation curve is used, and with no curve the stored gain, which is already
            // linear, is used.
            if (!MetaParameter_GetParameterValue("Gain", out m_currentGain)) // metaparm not affecting this param
            {
                m_currentGain = GetAutomationValue(m_gain, ref m_curveGain);

                if (m_curveGain.CurveIndex == -1) // no automation curve
                {
                    m_currentGain = m_gain;
                }
                else
                {
                    m_currentGain = AudioUtils.DBToLinear(m_currentGain);
                }
            }
            else
            {
                m_currentGain = AudioUtils.DBToLinear(m_currentGain);
            }
            
            int pointIndex = -1;
            float posX = 0;
            float posY = 0;
            float pressure = 1;

            // The live stylus position and pressure are used directly when the sketch pad drives
            // the patch.
            if (m_bFromSketchPad)
            {
                pointIndex = -1;
                posX = PositionX;
                posY = PositionY;
                pressure = Pressure;
            }
            else if (ParameterCurves == null || ParameterCurves.Count == 0)
            {
                // With no recorded curves, a fixed centre position at full pressure is used.
                pointIndex = -1;
                posX = 0.5f;
                posY = 0.5f;
                pressure = 1;
            }
            else
            {
                left = right = 0;
                pointIndex = 0;

                // Each curve overwrites posX, posY and pressure, so after the loop they hold the
                // values from the last curve in the list.
                foreach (ParameterCurve pc in ParameterCurves)
                {
                    int iPoint = m_points[pointIndex];

                    // At the first point there is no earlier point to interpolate from, so its
                    // values are used as they are.
                    if (iPoint == 0)
                    {
                        posX = pc.ParameterCurvePoints[iPoint].PosX;
                        posY = pc.ParameterCurvePoints[iPoint].PosY;
                        pressure = pc.ParameterCurvePoints[iPoint].Pressure;
                    }
                    else
                    {
                        // Example: for a previous Time of 50, a target Time of 100 and m_index of
                        // 75, ratio = 25/50 = 0.5, so the result lies half way to the target
                        // point.
                        float t0 = pc.ParameterCurvePoints[iPoint - 1].Time;
                        float t1 = pc.ParameterCurvePoints[iPoint].Time;
                        // If two points share the same or a falling Time, ratio becomes 1 and the
                        // target point's values are used.
                        float ratio = (t1 > t0) ? MathUtils.Clamp(((float)m_index - t0) / (t1 - t0), 0.0f, 1.0f) : 1.0f;

                        float x0 = pc.ParameterCurvePoints[iPoint - 1].PosX;
                        float x1 = pc.ParameterCurvePoints[iPoint].PosX;
                        posX = x0 + ratio * (x1 - x0);

                        float y0 = pc.ParameterCurvePoints[iPoint - 1].PosY;
                        float y1 = pc.ParameterCurvePoints[iPoint].PosY;
                        posY = y0 + ratio * (y1 - y0);

                        float pressure0 = pc.ParameterCurvePoints[iPoint - 1].Pressure;
                        float pressure1 = pc.ParameterCurvePoints[iPoint].Pressure;
                        pressure = pressure0 + ratio * (pressure1 - pressure0);
                    }

                    // The cursor moves past a point once its Time is at or before m_index, by at
                    // most one point per sample. It never moves past the last point, which then
                    // holds its value.
                    if (iPoint != pc.ParameterCurvePoints.Count - 1)
                    {
                        if (pc.ParameterCurvePoints[iPoint].Time <= m_index)
                        {
                            m_points[pointIndex]++;
                        }
                    }

                    ++pointIndex;
                }
            }

            // During the release, the chosen destinations are marked unmodulated, so pan, level
            // and reverb fall back to their defaults while the fade runs.
            if (m_bInRelease)
            {
                m_modulations[(int)m_posXDest] = -1;
                m_modulations[(int)m_posYDest] = -1;
                m_modulations[(int)m_pressureDest] = -1;
            }
            else
            {
                m_modulations[(int)m_posXDest] = posX;
                m_modulations[(int)m_posYDest] = posY;
                m_modulations[(int)m_pressureDest] = pressure;
            }

            float ltemp = 0, rtemp = 0;
            WeatherPatch weather = Globals.Patch as WeatherPatch;
            float am = 0;

            for (uint type = 0; type < m_numTypeElements; type++)
            {
                for (uint elemIndex = 0; elemIndex < MAX_ELEMENTS_PER_TYPE; elemIndex++)
                {
                    if (m_weatherElements[type, elemIndex].IsActive)
                    {
                        float attenuation = 1;

                        // A global element is always heard at full weight. Any other element is
                        // weighted by the distance from the current position to its centre.
                        if (!m_weatherElements[type, elemIndex].IsGlobal)
                        {
                            if (m_bInRelease)
                            {
                                // The last attenuation is frozen for the release, so the tail
                                // keeps the balance it had when the release started.
                                attenuation = m_weatherElements[type, elemIndex].LastAttenuation;
                            }
                            else
                            {
                                PointF center = new PointF(posX, posY);
                                // Both radii are half the element's Radius. Y is stretched by the
                                // map's aspect ratio. For example, on a 400 x 200 map a Radius of
                                // 0.4 gives 0.2 on X and 0.4 on Y.
                                PointF radius = new PointF(m_weatherElements[type, elemIndex].Radius * 0.5f, m_weatherElements[type, elemIndex].Radius * 0.5f * m_weatherMapSize.Width / m_weatherMapSize.Height);
                                attenuation = (float)GraphicUtils.DistanceToEllipseCenter(m_weatherElements[type, elemIndex].Center, center, radius);

                                if (attenuation > 1.0f)
                                {
                                    attenuation = 1.0f;
                                }

                                // The clamped distance is inverted into a weight. For example, a
                                // distance of 0.25 gives 0.75, and anything at or beyond 1 gives
                                // 0.
                                attenuation = 1.0f - attenuation;
                                m_weatherElements[type, elemIndex].LastAttenuation = attenuation;
                            }
                        }

                        am += attenuation * m_weatherElements[type, elemIndex].Amplitude * m_weatherElements[type, elemIndex].Tick(ref weather);

                        Element elemType = m_weatherElements[type, elemIndex].ElementType;

                        // The element's IsPlaying flag changes only when the matching event is
                        // activated. The event is raised on a task so the audio tick does not wait
                        // for handlers.
                        if (attenuation == 0 && m_weatherElements[type, elemIndex].IsPlaying)
                        {
                            if (Event_IsActivated("End weather zone"))
                            {
                                m_weatherElements[type, elemIndex].IsPlaying = false;
                                Task.Factory.StartNew(() => RaiseEvent("End weather zone", elemType));
                            }
                        }
                        else if (attenuation != 0 && !m_weatherElements[type, elemIndex].IsPlaying)
                        {
                            if (Event_IsActivated("Start weather zone"))
                            {
                                m_weatherElements[type, elemIndex].IsPlaying = true;
                                Task.Factory.StartNew(() => RaiseEvent("Start weather zone", elemType));
                            }
                        }
                    }
                }
            }
            
            if (m_numActiveElements != 0)
            {
                // Averages over the active elements counted in Initialize. For example, two active
                // elements that sum to 0.6 give 0.3.
                am /= m_numActiveElements;
            }

            float pan = 0.5f;

            if (m_modulations[(int)ModDest.Pan] != -1)
            {
                pan = m_modulations[(int)ModDest.Pan];
            }

            // Uses a linear pan split. For example, a pan of 0.25 puts 0.75 of the mix on the left
            // and 0.25 on the right.
            ltemp = (1 - pan) * am;
            rtemp = pan * am;

            // Apply reverb
            float wet = 0;
            float mainReverbWet = m_reverbWetLevel;

            if (!MetaParameter_GetParameterValue("Reverb Wet Level", out wet))
            {
                wet = GetAutomationValue(mainReverbWet, ref m_curveReverb);
            }

            // When Reverb is a modulation destination, the routed value replaces the automated wet
            // level for this sample.
            if (m_modulations[(int)WeatherPatch.ModDest.Reverb] != -1)
            {
                m_reverb.Wet = m_modulations[(int)WeatherPatch.ModDest.Reverb];
            }
            else
            {
                m_reverb.Wet = wet;
            }

            m_reverb.Tick(ltemp, rtemp, out ltemp, out rtemp);

            left = m_EQ5BandsLeft.Tick(ltemp);
            right = m_EQ5BandsRight.Tick(rtemp);

            float globalAttenuation = 1.0f;
            // Apply global amplitude modulations
            if (m_modulations[(int)ModDest.Level] != -1)
            {
                globalAttenuation *= m_modulations[(int)ModDest.Level];
            }

            // The release fades linearly. For example, with a 1000-sample release at index 250,
            // the output is scaled by 0.75.
            if (m_bInRelease && m_releaseInSamples != 0)
            {
                globalAttenuation *= 1 - (float)m_releaseIndex / m_releaseInSamples;
                m_releaseIndex++;
            }

            // The level modulation, the release fade and the current gain are combined here into
            // one scale for both channels.
            left = left * (m_currentGain * globalAttenuation);
            right = right * (m_currentGain * globalAttenuation);

            // CLAMP
            left = MathUtils.Clamp(left, -1, 1);
            right = MathUtils.Clamp(right, -1, 1);

            m_index++;
        }

        public override void Terminate() { }

        public override PatchCost CalculateCost()
        {
            PatchCost cost = new PatchCost();
            BinaryContext context = new BinaryContext();
            cost.ModelDataSize = (uint)GetBinaryObject(ref context).Length;

            return cost;
        }

        /// <summary>
        /// Stores the map size that Tick uses to correct element zones for the aspect ratio.
        /// </summary>
        public void SetSketchPadSize(SizeF clientSize)
        {
            m_weatherMapSize = clientSize;
        }

        public override void Process(float[] data, int channel, out int processedLength)
        {
            processedLength = 0;
            uint dataLength = (uint)data.Length / (uint)channel;

            for (uint i = 0; i < dataLength; i++)
            {
            }
        }
        
        /// <summary>
        /// Called when the sound ends. It clears every element's opacity and last attenuation,
        /// whether or not the element is active.
        /// </summary>
        public void ResetAttenuations()
        {
            for (uint e = 0; e < m_numTypeElements; e++)
            {
                for (uint i = 0; i < MAX_ELEMENTS_PER_TYPE; i++)
                {
                    m_weatherElements[e, i].ResetOpacity();
                    m_weatherElements[e, i].LastAttenuation = 0;
                }
            }
        }

        /// <summary>
        /// Gives direct access to the element grid. Read and external code change elements in place
        /// through it.
        /// </summary>
        public WeatherElement[,] WeatherElements { get { return m_weatherElements; } }
        /// <summary>
        /// Exposes the live destination table, where -1 means a slot is not modulated in the
        /// current sample.
        /// </summary>
        public float[] Modulations { get { return m_modulations; } }

        #region ISketchPadData

        public Microsoft.Ink.Ink Ink { get; set; }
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
        /// Stores the live stylus state. Tick reads it on every sample in sketch pad mode.
        /// </summary>
        public void SetSketchPadParameterFromStylus(float posX, float posY, float pressure)
        {
            PositionX = posX;
            PositionY = posY;
            Pressure = pressure;
        }

        public void SetSketchPadParameterCurves(List<ParameterCurve> parameterCurves)
        {
            this.ParameterCurves = parameterCurves;
        }

        public void SetSketchPadYRange()
        {
            SketchPadYRangeMax = 100.0f;
            SketchPadYRangeMin = -100.0f;
        }

        #endregion

        #region IO
        /// <summary>
        /// Writes the header and the common objects, then reserves three uint offsets. After that
        /// it writes the EQ, the reverb, the gain and the three modulation destinations, followed
        /// by the sketch pad objects. It then seeks back to fill in the offsets and returns to the
        /// end to append the assets. m_reverb must already exist from Initialize or Read.
        /// </summary>
        public override byte[] GetBinaryObject(ref BinaryContext context)
        {
            uint alignment = context.Alignment;

            using (MemoryStream _m_memoryStream = new MemoryStream())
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

                EndianBinaryWriter writer = new EndianBinaryWriter(converter, _m_memoryStream);

                WriteBinaryPatchHeader(ref writer, ref context);
                WriteBinaryCommonObjects(ref writer, ref context);

                long previousPos = writer.BaseStream.Position;

                uint val = 0;

                writer.Write(val);
                writer.Write(val);
                writer.Write(val);

                long headerEnd = writer.BaseStream.Position;

                //      ================================
                m_EQ5BandsLeft.WriteBinary(ref writer, ref context);

                m_reverb.WriteBinary(ref writer, ref context);
                WriteBinaryParam("Gain", ref m_rrdGain, ref writer, ref context);

                writer.Write((uint)m_posXDest);
                writer.Write((uint)m_posYDest);
                writer.Write((uint)m_pressureDest);

                uint patchSpecificSize = (uint)(writer.BaseStream.Position - headerEnd);

                uint sketchPadObjectsSize = SketchPadUtils.WriteBinary(this, SketchPadMinY, SketchPadMaxY, "", ColorComponent.None, ref writer, ref context);

                long currentPos = writer.BaseStream.Position;

                writer.BaseStream.Seek(previousPos, SeekOrigin.Begin);
                // The offsets are relative to the reserved block, and the three 4-byte values take
                // 12 bytes. For example, a 200-byte patch-specific section and 50 bytes of sketch
                // pad give 12, 212 and 262.
                val = 12;
                writer.Write(val);                  // start of patch specific
                val += patchSpecificSize;
                writer.Write(val);                  // start of sketchpad
                val += sketchPadObjectsSize;
                writer.Write(val);                  // start of next object

                writer.BaseStream.Seek(currentPos, SeekOrigin.Begin);
                WriteBinaryAssets(ref writer, ref context);
                //      ================================


                writer.Close();

                return _m_memoryStream.ToArray();
            }
        }
        
        // Patch Specific Objects -----------------------------------------
        public override bool Write(string path)
        {
            XmlTextWriter writer = null;

            if (!XmlUtils.CreatePatchXmlWriter(path, GetType().Name, new Version(1, 0, 0, 0), out writer))
            {
                return false;
            }

            WriteGeneralPatchData(ref writer);

            // SPECIFIC PATCH CODE
            writer.WriteStartElement("ModelSpecific");
            writer.WriteEndElement();

            XmlUtils.WriteSketchPadData(ref writer, this, m_bVariationEnabled, SketchPadMinY, SketchPadMaxY, Ink, false);

            XmlUtils.WriteEndPatchXmlFile(ref writer);

            return true;
        }

        // if stream null => path
        public override bool Read(Stream stream, string path, Patch.LoadingSource source = LoadingSource.GUI)
        {
            try
            {
                m_loadingSource = source;

                XmlDocument doc = new XmlDocument();

                if (stream != null)
                {
                    doc.Load(stream);
                }
                else
                {
                    doc.Load(path);
                }

                ReadGeneralPatchData(doc, path); // path is used for external effect (need to read other files)
                doc.SelectSingleNode("//ModelSpecific");

                if (m_reverb == null)
                {
                    // The reverb is created with randomised values only when a current patch is
                    // set.
                    CreateReverb(Globals.Patch != null);
                }

                ISketchPadData sketchPadData = this;
                XmlUtils.ReadSketchPadData(doc, ref sketchPadData, ref m_bVariationEnabled, source); // SketchData

                if (UserBackGroundImageData[0].Image != null)
                {
                    // Keeps a bitmap copy of the first background image as the stretched
                    // background.
                    this.StretchedUserBackgroundImage = new Bitmap(UserBackGroundImageData[0].Image);
                }

                for (uint type = 0; type < Enum.GetValues(typeof(WeatherPatch.Element)).Length; type++)
                {
                    for (uint elemIndex = 0; elemIndex < WeatherPatch.MAX_ELEMENTS_PER_TYPE; elemIndex++)
                    {
                        WeatherElement el = WeatherElements[type, elemIndex];
                        uint indexDisplayed = elemIndex + 1;
                        // Builds prefixes with 1-based numbers, such as "Rain1:" for the first
                        // rain element. These must match the parameter names each element
                        // registers.
                        var prefix = ((Element)type).ToString() + indexDisplayed.ToString() + ":";

                        el.IsGlobal = Convert.ToBoolean(Parameter_GetValue(prefix + "Global (no radius)"));
                        el.IsActive = Convert.ToBoolean(Parameter_GetValue(prefix + "Element Active"));
                        el.Radius = Convert.ToSingle(Parameter_GetValue(prefix + "Element Radius"));
                        el.Center = new PointF(Convert.ToSingle(Parameter_GetValue(prefix + "Element Pos X")), Convert.ToSingle(Parameter_GetValue(prefix + "Element Pos Y")));
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns at most one path, which is the selected background picture when it has one.
        /// </summary>
        public override List<string> GetExternalAssetsPaths()
        {
            var paths = new List<string>();
            string path = GetSelectedPicturePath();

            if (!string.IsNullOrWhiteSpace(path))
            {
                paths.Add(path);
            }

            return paths;
        }

        private string GetSelectedPicturePath()
        {
            string path = "";

            // The index is checked against the array bounds, and a blank original path is ignored.
            if (SelectedUserBackgroundIndex >= 0 && SelectedUserBackgroundIndex < SketchPadBackgroundSelector.MaxPictures && !string.IsNullOrWhiteSpace(UserBackGroundImageData[SelectedUserBackgroundIndex].OriginalPath))
            {
                path = UserBackGroundImageData[SelectedUserBackgroundIndex].OriginalPath;
            }
            return path;
        }

        #region UI
        public override System.Drawing.Image ModelIcon { get { return GameSynth.Properties.Resources.GS_BE_ModelIcon_WeatherPatch; } }
        public override System.Drawing.Image ModelPicture { get { return GameSynth.Properties.Resources.GSSMS_Model_Weather_Normal; } }
        #endregion

        #endregion
        public override System.Version Version
        {
            get
            {
                return new Version("1.0");
            }
        }

        public override string Name
        {
            get
            {
                return "Weather";
            }
        }

        public override string Developer
        {
            get
            {
                return "Cylerel";
            }
        }

        public override string Description
        {
            get
            {
                return "Generates weather sounds.";
            }
        }

        protected override void InitializeRandomData()
        {
            base.InitializeRandomData();
        }

        /// <summary>
        /// The setter discards any assignment, so this always reports false.
        /// </summary>
        public override bool HasBlockProcess { get { return false; } set { } }
        public override bool DefaultBlockProcess { get { return false; } }

        /// <summary>
        /// The order sets the first index of m_weatherElements, the Element labels in the
        /// constructor and the prefixes read in Read.
        /// </summary>
        public enum Element
        {
            Rain,
            Wind,
            Hail,
            Thunder,
            Leaves
        }

        /// <summary>
        /// Each value is an index into m_modulations. The order must stay aligned with the modDests
        /// labels in the constructor.
        /// </summary>
        public enum ModDest
        {
            None,
            Level,
            Pan,
            Reverb,
            WindSpeed,
            WindFluctuation,
            LeavesWindSpeed,
            LeavesWindFluctuation,
            LightningAmplitude,
            ThunderAmplitude,
            ThunderDischargeRate,
            RainShowersAmplitude,
            RainShowersDensity,
            RainDrippingAmplitude,
            RainDrippingRate,
            RainImpactAmplitude,
            HailShowerAmplitude,
            HailShowerDensity,
            HailPelletsAmplitude,
            HailPelletsRate
        }
    }
}
