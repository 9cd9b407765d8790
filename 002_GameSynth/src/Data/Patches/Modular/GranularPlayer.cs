/*
 * Plays one of several loaded wave files as a voice each time it is triggered. Initialize loads
 * the sample list and picks the fade curve and selection mode. Process then draws per-trigger
 * values and chooses a wave, either by weighted random pick or from the "sample" input. It starts
 * a GranularVoice and writes the mixed voice output and a stopped flag. The weighted pick uses a
 * running-sum list, m_selectableWeights, which Shuffle and NoRepeat rebuild after each pick.
 * GranularVoice applies tuning, start offset, duration and a fade in and out to an oscillator over
 * the wave data.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Order of the "Fading Curve" strings of GranularPlayer; its voices fade with it.
    /// </summary>
    public enum FadingCurve
    {
        None,
        Linear,
        Slow,
        Fast,
        SCurve
    }

    /// <summary>
    /// audio generator: play some samples with some ranges of parameters
    /// </summary>
    [Module(ModuleType.AudioGenerator)]
    class GranularPlayer : PolyphonicModule
    {
        /// <summary>
        /// Order of the "Sample Selection" strings.
        /// </summary>
        enum SelectionMode
        {
            ProbabilitiesOnly,
            NoRepeat,
            Shuffle
        }

        float m_amp = 1;
        float m_trigger = 0;
        float m_tuning = 0;
        float m_start = 0;
        float m_duration = 0;
        float m_fadingDuration = 0;
        FadingCurve m_fadingCurve;
        SelectionMode m_selectionMode;
        const float kMinAmp = 0f;
        const float kMaxAmp = 1f;
        const float kMinDuration = 0f;
        const float kMaxDuration = 10f;
        const float kMinStart = 0f;
        const float kMaxStart = 1f;
        const float kMinTuning = -1200f;
        const float kMaxTuning = 1200f;
        const float kMinFading = 0f;
        const float kMaxFading = 1000f;
        /// <summary>
        /// Tick counter, advanced once per Process call and reset on Initialize and on the
        /// automatic trigger; each new voice receives it as its Time.
        /// </summary>
        uint m_time;
        bool m_bLooping;
        bool m_bSnapToMarkers;
        /// <summary>
        /// Set once a trigger has been handled, so the automatic trigger on an unconnected trigger
        /// plug fires only once per Initialize.
        /// </summary>
        bool m_bTriggered = false;
        /// <summary>
        /// a list of possible wave
        /// </summary>
        List<WaveFile> m_waves;
        /// <summary>
        /// the waves weights: their probabilities
        /// </summary>
        List<float> m_weights;
        /// <summary>
        /// the list of the selectable wave
        /// </summary>
        List<uint> m_selectableWaves;
        /// <summary>
        /// the weights of the selectable wave
        /// </summary>
        List<float> m_selectableWeights;
        /// <summary>
        /// the total weight of samples
        /// </summary>
        float m_totalWeights;
        /// <summary>
        /// markers: the point of interests inside the audio file e.g impact of a gun, an engine..
        /// </summary>
        List<float[]> m_markers;
        /// <summary>
        /// Created unseeded in Initialize, so the weighted picks differ from run to run.
        /// </summary>
        System.Random m_random;
        /// <summary>
        /// the last sample selected
        /// </summary>
        int m_lastWaveSelected = -1;

        public GranularPlayer()
            : base()
        {
            m_name = "Granular Player";
            m_bIsDurationModifier = true;

            m_size = new SizeF(Module.DEFAULT_SIZE);
            // Widened by 60 units beyond the default size.
            m_size.Width += 60.0f;

            // Process reads the inputs by index, 0 for trigger through 5 for sample, which matches
            // the order in which they are added here.
            m_inputDefs.Add("trigger", new ModulePlug("trigger",  ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.1f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.3f, 0.0f)));
            m_inputDefs.Add("start", new ModulePlug("start", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
            m_inputDefs.Add("duration", new ModulePlug("duration", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.7f, 0.0f)));
            m_inputDefs.Add("tuning", new ModulePlug("tuning", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.9f, 0.0f)));
            m_inputDefs.Add("sample", new ModulePlug("sample", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0f, 0.5f)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

            m_parameters.Add("Samples", new SampleListParameter("Samples", "Samples and associated weights", new Dictionary<string,float>(), Parameter.NoFlags));
            // The index chosen here is cast straight to SelectionMode, so these strings must stay
            // in that enum's order.
            m_parameters.Add("Sample Selection", new EnumParameter("Sample Selection", "Way the samples are selected", "", 0, new string[] { "Probabilities only", "Probabilities with no repeat", "Probabilities with shuffle" }, Parameter.Flags.None));
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 0.5f, kMinAmp, kMaxAmp, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Tuning", new NumberParameter("Tuning", "Tuning", "cents", 0f, kMinTuning, kMaxTuning, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Start", new NumberParameter("Start", "Start", "", 0f, kMinStart, kMaxStart, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 1f, kMinDuration, kMaxDuration, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));
            m_parameters.Add("Fading Duration", new NumberParameter("Fading Duration", "Fading Duration", "ms", 100f, kMinFading, kMaxFading, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));
            // Cast to FadingCurve by index, so these strings must stay in the enum's order.
            m_parameters.Add("Fading Curve", new EnumParameter("Fading Curve", "Type of curve used for fading", "", 0, new string[] { "None", "Linear", "Slow", "Fast", "S-Curve" }, Parameter.Flags.None));
            m_parameters.Add("Looping", new BooleanParameter("Looping", "Looping", false, Parameter.NoFlags));
            // The dictionary key "Snap to Wave Markers" is what Initialize reads, not the display
            // name passed in.
            m_parameters.Add("Snap to Wave Markers", new BooleanParameter("Snap to Markers", "Snap to Markers", false, Parameter.NoFlags));

            m_bitmap = Resources.GSMI_Granular_Player;
            CreateParameterNameList();
        }


        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }


        public override void Initialize()
        {
            m_time = 0;

            m_bTriggered = false;
            m_bLooping = (bool)m_parameters["Looping"].Value;
            m_bSnapToMarkers = (bool)m_parameters["Snap to Wave Markers"].Value;
            // Curve and selection mode are drawn once here, so they stay fixed for every trigger
            // until the next Initialize.
            m_fadingCurve = (FadingCurve)((EnumParameter)m_parameters["Fading Curve"]).GetRandomValueIndex();
            m_selectionMode = (SelectionMode)((EnumParameter)m_parameters["Sample Selection"]).GetRandomValueIndex();
            m_isProcessing = false;
            // Rebuilt on every Initialize, so all selection state from a previous run is dropped.
            m_waves = new List<WaveFile>();
            m_selectableWaves = new List<uint>();
            m_weights = new List<float>();
            m_selectableWeights = new List<float>();
            m_markers = new List<float[]>();
            m_lastWaveSelected = -1;
            m_totalWeights = 0f;

            Dictionary<string, float> samples = ((SampleListParameter)m_parameters["Samples"]).Samples;
            uint indexWave = 0;
            foreach (KeyValuePair<string, float> it in samples)
            {
                WaveFile wf = new WaveFile(it.Key);
                // A file that fails to read is skipped, and indexWave counts only loaded waves, so
                // m_waves, m_weights and m_markers stay index-aligned.
                if ( wf.ReadAll() == WaveFile.Result.Success )
                {
                    m_waves.Add(wf);
                    m_weights.Add(it.Value);
                    // m_selectableWaves holds indices into m_waves, not the waves themselves.
                    m_selectableWaves.Add(indexWave);
                    // Stores the running sum, not the weight. For weights 1, 2, 1 this list
                    // becomes 1, 3, 4 with a total of 4.
                    m_selectableWeights.Add(m_totalWeights + it.Value);

                    uint[] cuePoints = wf.GetCuePointsOffsets();

                    float[] markers = new float[cuePoints.Length];
                    for (uint i = 0; i < cuePoints.Length; ++i)
                    {
                        // Cue offsets become fractions of the file length, the same 0..1 scale as
                        // Start. A cue at frame 22050 of 88200 gives 0.25.
                        markers[i] = cuePoints[i] / (float)wf.Frames;
                    }

                    m_markers.Add(markers);

                    m_totalWeights += it.Value;
                    indexWave++;
                }
            }

            m_random = new System.Random();
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
			// check the trigger
			Module.InputPlugState state;
			// With no trigger cable connected, the module triggers itself once, at the first
			// Process call after Initialize.
			if (!GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state) &&
				!m_bTriggered && state == GameSynth.Data.Patches.Modular.Module.InputPlugState.NotConnected)
            {
                m_trigger = 1;
                m_bTriggered = true;
                m_time = 0;
            }

            // Exact comparison: only a trigger value of exactly 1 starts a voice.
            if (m_trigger == 1.0f)
            {
                // initialize the parameters
                m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
                // Each trigger draws fresh values from the parameters' random ranges, and a
                // connected control plug below replaces the drawn value.
                m_tuning = ( (NumberParameter)m_parameters["Tuning"]).GetRandomValue();
                m_start = ( (NumberParameter)m_parameters["Start"]).GetRandomValue();
                m_duration =  ( (NumberParameter)m_parameters["Duration"]).GetRandomValue();
                m_fadingDuration = ( (NumberParameter)m_parameters["Fading Duration"]).GetRandomValue();

                if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
                {
                    m_amp = MapInputValue(m_amp, kMinAmp, kMaxAmp);
                }

                if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_start))
                {
                    m_start = MapInputValue(m_start, kMinStart, kMaxStart);
                }

                if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_duration))
                {
                    m_duration = MapInputValue(m_duration, kMinDuration, kMaxDuration);
                }

                if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_tuning))
                {
                    m_tuning = MapInputValue(m_tuning, kMinTuning, kMaxTuning);
                }

                float waveIndex = 0f;
                // When the sample plug is connected, it chooses the wave by position instead of by
                // weight.
                bool bHasSampleInput = GetInputPlugValue(ref patch, 5, ref inputInstances, ref waveIndex );

                if (bHasSampleInput)
                {
					// map the sample index
                    waveIndex = MapInputValue(waveIndex, 0, 1);
                }
          
                // choose the sample to be played
                int chosenSampleIndex = -1;
                if (bHasSampleInput)
                {
                    if (m_selectableWaves.Count > 0)
                    {
                        // Scales the 0..1 input across the selectable list, ignoring weights. With
                        // 4 entries, 0.4 gives Round(1.2) = 1.
                        chosenSampleIndex = (int)Math.Round((m_selectableWaves.Count - 1) * waveIndex);
                    }
                }
                else
                {
                    // select the wave between all the waves
                    float rand = ((float)m_random.NextDouble()) * m_totalWeights;
                    // Finds the first running sum at or above rand. With sums 1, 3, 4 and rand
                    // 2.5, index 1 is picked. If nothing is selectable, the index stays -1.
                    for (int i = 0; i < m_selectableWeights.Count; i++)
                    {
                        if (rand <= m_selectableWeights[i])
                        {
                            chosenSampleIndex = i;
                            break;
                        }
                    }
                }

                // No loaded wave means no voice is started for this trigger.
                m_isProcessing = (chosenSampleIndex != -1);
                if (m_isProcessing)
                {
                    if (chosenSampleIndex > -1 && chosenSampleIndex < m_selectableWaves.Count)
                    {
                        m_lastWaveSelected = (int)m_selectableWaves[chosenSampleIndex];
                    }

                    // Replaces the random or plugged start with the nearest cue marker of the
                    // chosen wave. This only happens when that wave has markers.
                    if (m_bSnapToMarkers)
                    {
                        // should snap to the closest point of interest found in cuepoints
                        if (m_markers[m_lastWaveSelected].Length > 0)
                        {
                            m_start = GetClosestMarkerOffset(m_markers[m_lastWaveSelected], m_start);
                        }
                    }
                
                    // StartVoice can return null, in which case no voice is configured.
                    GranularVoice voice = StartVoice<GranularVoice>();
                    if (voice != null)
                    {
                        voice.UpdateParameters(m_amp, m_tuning, m_start, m_duration, m_bLooping, m_fadingDuration, m_fadingCurve, m_time, m_waves[m_lastWaveSelected]);
                    }

                    // Selection lists are only updated after weighted random picks; picks made
                    // through the sample plug leave them unchanged.
                    if (!bHasSampleInput)
                    {
                        switch (m_selectionMode)
                        {
                            case SelectionMode.Shuffle:
                                {
                                    // The running sums are rebuilt from zero after the removal.
                                    // For weights 1, 2, 1 with index 1 taken, the remaining waves
                                    // 0 and 2 get sums 1 and 2, total 2.
                                    m_totalWeights = 0f;

                                    // remove the selected sample
                                    m_selectableWaves.RemoveAt(chosenSampleIndex);
                                    m_selectableWeights.RemoveAt(chosenSampleIndex);

                                    // if we remove the last selectable sample, refill
                                    if (m_selectableWaves.Count == 0)
                                    {
                                        // Once every wave has been played, the full list is
                                        // restored, starting a new shuffle round.
                                        for (int i = 0; i < m_waves.Count; i++)
                                        {
                                            m_selectableWaves.Add((uint)i);
                                            m_selectableWeights.Add(m_totalWeights + m_weights[i]);
                                            m_totalWeights += m_weights[i];
                                        }
                                    }
                                    else
                                    {
                                        // update the selectable weights
                                        for (int i = 0; i < m_selectableWaves.Count; i++)
                                        {
                                            // Running sums must be recomputed because removing an
                                            // entry shifts every later sum.
                                            m_selectableWeights[i] = m_totalWeights + m_weights[(int)m_selectableWaves[i]];
                                            m_totalWeights += m_weights[(int)m_selectableWaves[i]];
                                        }
                                    }
                                }
                                break;
                            // No Repeat mode
                            case SelectionMode.NoRepeat:
                                {
                                    // No-repeat rebuilds the list from every wave but the one just
                                    // played; with a single sample that sample stays selectable.
                                    m_totalWeights = 0f;

                                    // remove the selected sample from the list
                                    m_selectableWaves.Clear();
                                    m_selectableWeights.Clear();

                                    // refill with every sample except the selected one
                                    for (int i = 0; i < m_waves.Count; i++)
                                    {
                                        // Every wave except the one just played is added back, so
                                        // the next weighted pick cannot repeat it while another
                                        // wave exists.
                                        if (m_lastWaveSelected != i || m_waves.Count == 1)
                                        {
                                            m_selectableWaves.Add((uint)i);
                                            m_selectableWeights.Add(m_totalWeights + m_weights[i]);
                                            m_totalWeights += m_weights[i];
                                        }
                                    }
                                }
                                break;
                        }
                    }
                } // end IsProcessing

                // Clearing the trigger stops the next call from starting another voice until the
                // input sends 1 again.
                m_trigger = 0;
                m_bTriggered = true;
			} // end trigger==1

            // With no voices left, both outputs are zeroed and processing is flagged off; the
            // voice pass below still runs and overwrites these outputs.
            if (NumberOfPlayingVoices == 0)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0f;
                m_isProcessing = false;
            }

            // generate the output
            bool bAllProcessed = false;
            // The base class Process over the voices yields the audio sample and reports whether
            // all voices have finished.
            float output = Process( out bAllProcessed);
            // Amplitude is applied per voice through the oscillator level set in
            // UpdateParameters.
            patch.InstanceOutputs[calculationIndex, 0] = output;
            if (bAllProcessed)
            {
                // The stopped output is 1 on a call where all voices report finished, and 0
                // otherwise.
                patch.InstanceOutputs[calculationIndex, 1] = 1f;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0f;
            }

            m_time++;
        }

        public override void Terminate()
        {
            StopAllVoices();
            // Terminate stops all voices and releases the loaded waves; Initialize must run before
            // the next Process.
            m_waves.Clear();
        }

        /// <summary>
        /// find the value of the closest markers in samples
        /// return the closest value found
        /// </summary>
        float GetClosestMarkerOffset(float[] markers, float offset)
        {
            // OrderBy is stable, so a tie goes to the earlier marker. With markers 0.25 and 0.6,
            // an offset of 0.5 returns 0.6. An empty array would throw, which is why callers check
            // the length first.
            return markers.OrderBy( (v) => Math.Abs((float)v - offset) ).First();
        }
    } 

    ///////////////////////////////////////////////////////////////////////////
    public class GranularVoice : Voice
    {
        float m_amp = 1;
        float m_tuning = 0;
        float m_duration = 1;
        float m_start = 0;
        float m_fadingDuration = 0;
        FadingCurve m_fadingCurve;
        DSP.Oscillator m_osc;

        /// <summary>
        /// Samples produced since Init; it drives the fades and the duration limit.
        /// </summary>
        uint m_index;
        uint m_durationInSamples;
        uint m_fadingInSamples;

        /// <summary>
        /// Fade-in scale last reached, used to scale the fade-out.
        /// </summary>
        float m_lastScale;

        public void UpdateParameters(float amp, float tuning, float start, float duration, bool bLooping, float fadingDuration, FadingCurve fadingCurve, uint time, WaveFile wavefile)
        {
            m_tuning = tuning;
            m_amp = amp;
            m_start = start;
            m_duration = duration;
            m_fadingDuration = fadingDuration;
            m_fadingCurve = fadingCurve;

            // Seconds become samples: 1 s at a rate of 44100 gives 44100.
            m_durationInSamples = (uint)(duration * Globals.Settings.SampleRate);
            // The fade is given in milliseconds: 100 ms at 44100 gives 4410 samples.
            m_fadingInSamples = (uint)(fadingDuration * Globals.Settings.SampleRate * 0.001f);
            Time = time;

            // update the oscillator
            m_osc = new DSP.Oscillator(wavefile.Data);
            // pitching
            m_osc.Frequency = (float)Math.Pow(2, m_tuning / 1200.0f);
            m_osc.Level = amp;
            m_osc.Looping = bLooping;
            // Start is the 0..1 offset into the wave, possibly snapped to a marker by
            // GranularPlayer.
            m_osc.Start = start;
        }

        public override void Init()
        {
            m_index = 0;
        }

        public override void Terminate()
        {
        }

        public override bool IsDone()
        {
            // The voice ends at its sample duration or when the oscillator reports done, whichever
            // comes first.
            return (m_index >= m_durationInSamples) ? true : m_osc.Done;
        }

        public override float Process()
        {
            // compute the fading
            float fadingScale = 1.0f;
            // Fade-in region. With a duration of 1000 samples and a fade of 100, indices 0 to 99
            // are scaled by Fade(index / 100).
            if (m_index < m_fadingInSamples &&
                m_index < m_durationInSamples - m_fadingInSamples)
            {
                fadingScale = Fade(m_index / (float)m_fadingInSamples);
                m_lastScale = fadingScale;
            }

            // Fade-out region. In the same example, indices 901 to 999 use Fade((1000 - index) /
            // 100) times the last fade-in scale.
            if (m_index > m_durationInSamples - m_fadingInSamples)
            {
                fadingScale = Fade((m_durationInSamples - m_index) / (float)m_fadingInSamples) * m_lastScale;
            }

            // get the next sample
            float output = m_osc.Tick() * fadingScale;
            m_index++;

            return output;
        }

        public float Fade(float value)
        {
            // Linear has no case and returns the input unchanged. None always returns 1, so no
            // fade is applied.
            switch (m_fadingCurve)
            {
                case FadingCurve.None:
                    value = 1;
                    break;
                // Slow: x^3
                case FadingCurve.Slow:
                    value = (float)Math.Pow(value, 3);
                    break;
                // Fast: 1-(1-x)^3
                case FadingCurve.Fast:
                    value = 1.0f - (float)Math.Pow(1 - value, 3);
                    break;
                // S-Curve: 0.5+0.5*sin(PI*x-0.5PI)
                case FadingCurve.SCurve:
                    // Eases both ends: 0 maps to 0, 0.5 to 0.5 and 1 to 1.
                    value = 0.5f + 0.5f*(float)Math.Sin(Math.PI*value - Math.PI / 2.0);
                    break;
            }

            return value;
        }
    } // end class GranularVoice

} // end namespace GameSynth.Data.Patches.Modular
