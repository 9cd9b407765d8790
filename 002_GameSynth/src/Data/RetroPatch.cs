using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using GameSynth.Controls;
using GameSynth.DSP;
using GameSynth.Export;
using Microsoft.Ink;

namespace GameSynth.Data
{
    /// <summary>
    /// Chip-tune style model: two simple oscillators (mixed, ring-modulated or frequency
    /// modulated), an arpeggiator stepping their pitch, two filters in series, a bit crusher and
    /// a saturator. Two envelopes and two LFOs modulate amplitude, filter cutoff, pan and pitch
    /// through the 16 amounts of the modulation matrix (Modulation).
    /// </summary>
    public class RetroPatch : Patch, ISketchPadData
    {
        #region Public Types

        /// <summary>
        /// The modulation matrix. Each name is also the name of a 0..1 parameter giving the
        /// amount of that source on that destination.
        /// </summary>
        public enum Modulation
        {
            /// <summary>
            /// The order matters: each value indexes m_modulations, and the constructor adds the
            /// amount parameters in this order, which fixes their place in the binary layout.
            /// Renaming a value renames its parameter.
            /// </summary>
            AmpEnv1, FilterEnv1, PanEnv1, PitchEnv1,
            AmpEnv2, FilterEnv2, PanEnv2, PitchEnv2,
            AmpLfo1, FilterLfo1, PanLfo1, PitchLfo1,
            AmpLfo2, FilterLfo2, PanLfo2, PitchLfo2
        }

        public class ArpPreset
        {
            public string Name { get; private set; }
            public float[] Notes { get; private set; }
            public bool Looping { get; private set; }

            public ArpPreset(string name, bool looping, params float[] notes)
            {
                Name = name;
                Looping = looping;
                Notes = notes;
            }
        }

        public class EnvPreset
        {
            public string Name { get; private set; }
            public PointF[] Points { get; private set; }

            public EnvPreset(string name, params PointF[] points)
            {
                Name = name;
                Points = points;
            }
        }

        /// <summary>
        /// Note values in semitones; at most 16 notes (the editor pads to 16 with 0).
        /// </summary>
        public static readonly List<ArpPreset> ArpPresets = new List<ArpPreset>()
        {
            new ArpPreset("Major", true, 0, 4, 7, 12),
            new ArpPreset("Minor", true, 0, 3, 7, 12),
            new ArpPreset("Octaves", true, 0, 12),
            new ArpPreset("Trill", true, 0, 1),
            new ArpPreset("Power Chord", true, 0, 7, 12, 7),
            new ArpPreset("Coin", false, 0, 5),
            new ArpPreset("Level Up", false, 0, 4, 7, 12, 16, 19, 24),
            new ArpPreset("Power Up", false, -12, -5, 0, 7, 12, 19, 24),
            new ArpPreset("Fall", false, 12, 7, 4, 0, -5, -12, -17, -24),
            new ArpPreset("Chromatic Up", false, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12),
            new ArpPreset("Game Over", false, 7, 6, 5, 4, 3, 2, 1, 0, -12),
        };

        /// <summary>
        /// Five nodes each (the envelope panel keeps the node count); x is the fraction of the
        /// duration, y the level.
        /// </summary>
        public static readonly List<EnvPreset> EnvPresets = new List<EnvPreset>()
        {
            new EnvPreset("ADSR", new PointF(0f, 0f), new PointF(0.2f, 1f), new PointF(0.4f, 0.5f), new PointF(0.7f, 0.5f), new PointF(1f, 0f)),
            new EnvPreset("Pluck", new PointF(0f, 0f), new PointF(0.01f, 1f), new PointF(0.1f, 0.4f), new PointF(0.4f, 0.1f), new PointF(1f, 0f)),
            new EnvPreset("Percussive", new PointF(0f, 1f), new PointF(0.05f, 0.6f), new PointF(0.15f, 0.3f), new PointF(0.4f, 0.1f), new PointF(1f, 0f)),
            new EnvPreset("Gate", new PointF(0f, 0f), new PointF(0.01f, 1f), new PointF(0.5f, 1f), new PointF(0.98f, 1f), new PointF(1f, 0f)),
            new EnvPreset("Swell", new PointF(0f, 0f), new PointF(0.6f, 0.5f), new PointF(0.85f, 1f), new PointF(0.95f, 0.8f), new PointF(1f, 0f)),
            new EnvPreset("Ramp Up", new PointF(0f, 0f), new PointF(0.25f, 0.25f), new PointF(0.5f, 0.5f), new PointF(0.75f, 0.75f), new PointF(1f, 1f)),
            new EnvPreset("Ramp Down", new PointF(0f, 1f), new PointF(0.25f, 0.75f), new PointF(0.5f, 0.5f), new PointF(0.75f, 0.25f), new PointF(1f, 0f)),
            new EnvPreset("Double Hit", new PointF(0f, 1f), new PointF(0.25f, 0f), new PointF(0.5f, 1f), new PointF(0.75f, 0f), new PointF(1f, 0f)),
        };

        #endregion

        #region Constants

        /// <summary>
        /// The indices are fixed: TickOscillator and GetWaveform treat 2 as the triangle,
        /// GetWaveform treats 5 as noise, and GetShapeValue gives noise for anything past 4.
        /// </summary>
        private static readonly string[] OSC_SHAPES = new string[] { "square", "pulse", "triangle", "saw", "sine", "noise" };
        /// <summary>
        /// Index 0 mix, 1 ring, 2 FM, as the switch in Tick expects.
        /// </summary>
        private static readonly string[] OSC_MODES = new string[] { "mix", "ring", "FM" };
        /// <summary>
        /// The index is cast to Arpeggiator.ArpMode and compared with ArpMode.Off, so the order
        /// must follow that enum.
        /// </summary>
        private static readonly string[] ARP_MODES = new string[] { "off", "one-shot", "loop" };
        /// <summary>
        /// Index i gives Division = 1 &lt;&lt; i: 0 gives 1, the default 4 gives 16.
        /// </summary>
        private static readonly string[] ARP_DIVISIONS = new string[] { "1/1", "1/2", "1/4", "1/8", "1/16", "1/32" };
        // Same order as LFO.Shape, whose value is the index.
        private static readonly string[] LFO_SHAPES = new string[] { "pulse", "random", "sample & hold", "saw down", "saw up", "sine", "triangle" };
        // Same order as MultiModeFilter.Type, whose value is the index.
        private static readonly string[] FILTER_TYPES = new string[] { "none", "lowpass", "highpass", "bandpass", "lowpass 24dB" };

        /// <summary>
        /// Upper bound of Arp Notes and the length of the notes array handed to the arpeggiator.
        /// </summary>
        private const int NUM_ARP_NOTES = 16;
        // Range of the envelopes and LFOs on pitch (semitones) and filter cutoff (octaves)
        private const float PITCH_ENV_RANGE = 24f;
        private const float PITCH_LFO_RANGE = 12f;
        private const float FILTER_ENV_RANGE = 6f;
        private const float FILTER_LFO_RANGE = 3f;
        /// <summary>
        /// Fixed modulation index for FM2Osc in FM mode; no parameter sets it.
        /// </summary>
        private const float FM_INDEX = 2f;

        #endregion

        #region Patch implementation

        public override Version Version { get { return new Version(1, 0); } }
        public override string Name { get { return "Retro"; } }
        public override string Developer { get { return "Cylerel"; } }
        public override string Description { get { return "Generates retro video game sounds."; } }
        public override Image ModelIcon { get { return (Image)Properties.Resources.ResourceManager.GetObject("GS_BE_ModelIcon_RetroPatch"); } }
        public override Image ModelPicture { get { return Properties.Resources.GSSMS_Model_Retro_Normal; } }
        /// <summary>
        /// The setter ignores its value: the model always renders through Tick.
        /// </summary>
        public override bool HasBlockProcess { get { return false; } set { } }
        public override bool DefaultBlockProcess { get { return false; } }

        public RetroPatch()
        {
            // Parameters are written to the binary in the order they are added, so inserting one
            // shifts the layout of everything after it.
            m_parameters.Add(new EnumParameter("Osc1 Shape", "waveform of oscillator 1", "", 0, OSC_SHAPES, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Osc1 Pitch", "frequency of oscillator 1", "Hz", 440f, 20f, 5000f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.AllFlags));
            m_parameters.Add(new EnumParameter("Osc2 Shape", "waveform of oscillator 2", "", 1, OSC_SHAPES, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Osc2 Pitch", "pitch of oscillator 2 relative to oscillator 1", "semitones", 12f, -24f, 24f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new EnumParameter("Osc Mode", "how the two oscillators are combined", "", 0, OSC_MODES, Parameter.NoControl));
            m_parameters.Add(new NumberParameter("Osc Mix", "balance between oscillator 1 and oscillator 2", "%", 50f, 0f, 100f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));

            m_parameters.Add(new EnumParameter("Arp Mode", "arpeggiator mode", "", 0, ARP_MODES, Parameter.NoFlags));
            m_parameters.Add(new NumberParameter("Arp Notes", "number of arpeggiator notes", "", 8f, 1f, NUM_ARP_NOTES, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add(new NumberParameter("Arp Tempo", "arpeggiator tempo", "BPM", 120f, 30f, 480f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add(new EnumParameter("Arp Division", "length of an arpeggiator note", "", 4, ARP_DIVISIONS, Parameter.NoFlags));
            List<float> arpNotes = new List<float>();
            for (int i = 0; i < NUM_ARP_NOTES; i++)
            {
                // The defaults cycle 0, 4, 7, 12, so the 16 entries hold that chord four times.
                arpNotes.Add(new float[] { 0f, 4f, 7f, 12f }[i % 4]);
            }
            m_parameters.Add(new NumberListParameter("Arp Note Values", "arpeggiator notes in semitones", arpNotes, Parameter.NoFlags));

            for (int i = 1; i <= 2; i++)
            {
                m_parameters.Add(new EnumParameter("LFO" + i + " Shape", "waveform of LFO " + i, "", (short)LFO.Shape.Sine, LFO_SHAPES, Parameter.NoFlags));
                m_parameters.Add(new NumberParameter("LFO" + i + " Rate", "frequency of LFO " + i, "Hz", 5f, 0.01f, 50f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.AllFlags));
                m_parameters.Add(new NumberParameter("LFO" + i + " Phase", "starting phase of LFO " + i, "°", 0f, 0f, 360f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
                m_parameters.Add(new NumberParameter("LFO" + i + " Attack", "fade-in time of LFO " + i, "s", 0f, 0f, 5f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));
            }

            for (int i = 1; i <= 2; i++)
            {
                m_parameters.Add(new EnumParameter("Filter " + i + " Type", "type of filter " + i, "", 0, FILTER_TYPES, Parameter.NoFlags));
                m_parameters.Add(new NumberParameter("Filter " + i + " Cutoff", "cutoff frequency of filter " + i, "Hz", 2000f, 20f, 20000f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.AllFlags));
                m_parameters.Add(new NumberParameter("Filter " + i + " Q", "resonance of filter " + i, "", 0.707f, 0.1f, 10f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.AllFlags));
            }

            m_parameters.Add(new NumberParameter("Duration", "duration of the sound", "s", 0.5f, 0.01f, 10f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));
            m_parameters.Add(new EnvelopeParameter("Envelope1", "envelope 1", EnvelopeParameter.EnvelopeType.ADSR, Parameter.NoFlags));
            m_parameters.Add(new EnvelopeParameter("Envelope2", "envelope 2", EnvelopeParameter.EnvelopeType.ADSR, Parameter.NoFlags));

            m_parameters.Add(new NumberParameter("BitCrush", "amount of sample rate reduction", "", 0f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter("Saturator", "amount of saturation", "", 0f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.AllFlags));
            m_parameters.Add(new NumberParameter("Gain", "output gain", "dB", 0f, -96f, 12f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.AllFlags));

            m_parameters.Add(new BooleanParameter("RandomizeModulations", "true if each play draws the modulation amounts between 0 and their value", false, Parameter.NoFlags));
            foreach (Modulation modulation in Enum.GetValues(typeof(Modulation)))
            {
                // Only the first envelope shapes the amplitude by default.
                float defaultAmount = (modulation == Modulation.AmpEnv1) ? 1f : 0f;
                m_parameters.Add(new NumberParameter(modulation.ToString(), "modulation amount", "", defaultAmount, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
            }

            m_events.Add(new Event("Arp new note", false));
            m_events.Add(new Event("End of sound", false));

            m_arpeggiator.NewNoteEvent += ArpNewNote;

            IsAmpModulatedByEnvelope = true;
            IsAmpModulatedByLFO = true;
            IsAmpModulatedByPressure = true;
            IsPanModulatedByX = true;
            // Sketch Y spans ±2400 cents: Tick maps the top of the pad to +24 semitones and the
            // bottom to -24.
            SketchPadMinY = -2400;
            SketchPadMaxY = 2400;
            SetSketchPadYRange();
            Ink = new Microsoft.Ink.Ink();
            Strokes = new List<Stroke>();
            StrokeColor = Color.FromArgb(255, 96, 64);
            SketchPadSize = Size.Empty;
            // One entry per slot of the background selector.
            UserBackGroundImageData = new SketchPadUserBackgroundImageData[SketchPadBackgroundSelector.MaxPictures];
            IsModified = false;
        }

        private void ArpNewNote(object sender, CounterEventArgs counterArgs)
        {
            // Forwarded only while the event is activated.
            if (Event_IsActivated("Arp new note"))
            {
                RaiseEvent("Arp new note", counterArgs);
            }
        }

        public override bool Initialize(bool bFromSketchPad)
        {
            m_bFromSketchPad = bFromSketchPad;
            m_random = new Random();
            float sampleRate = Globals.Settings.SampleRate;

            m_duration = GetValueFromNumberParameter("Duration", true);
            // e.g. 0.5 s at 48 kHz gives 24000 samples; Tick stops once m_index reaches it.
            m_durationInSamples = (uint)(m_duration * sampleRate);

            for (int i = 0; i < 2; i++)
            {
                m_oscShapes[i] = ((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Osc" + (i + 1) + " Shape"))).GetRandomValueIndex();
                m_phases[i] = 0f;
                m_noiseValues[i] = 0f;
                // Starts at 440 Hz; TickOscillator sets its frequency each sample.
                m_triOsc[i] = new TriOsc(sampleRate, 440f);
            }
            m_oscMode = ((EnumParameter)Parameter_GetInfo(Parameter_GetIndex("Osc Mode"))).GetRandomValueIndex();
            m_fmOsc = new FM2Osc();
            m_fmOsc.Init(sampleRate);
            m_osc1Pitch = GetValueFromNumberParameter("Osc1 Pitch", true);
            m_osc2Pitch = GetValueFromNumberParameter("Osc2 Pitch", true);
            m_oscMix = GetValueFromNumberParameter("Osc Mix", true);

            SetupArpeggiator(m_arpeggiator, true);
            // Unity until the arpeggiator gives its first positive ratio.
            m_arpRatio = 1f;

            for (int i = 0; i < 2; i++)
            {
                string prefix = "LFO" + (i + 1);
                m_lfos[i] = new LFO();
                m_lfos[i].Waveform = (LFO.Shape)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex(prefix + " Shape"))).GetRandomValueIndex();
                m_lfos[i].Pol = LFO.Polarity.Both;
                m_lfos[i].Amplitude = 1f;
                m_lfos[i].Pitch = GetValueFromNumberParameter(prefix + " Rate", true);
                m_lfos[i].Phase = GetValueFromNumberParameter(prefix + " Phase", true);
                m_lfos[i].FadeIn = GetValueFromNumberParameter(prefix + " Attack", true);
                m_lfos[i].Retrigger();
                m_lfoRates[i] = m_lfos[i].Pitch;
                m_curveLfoRates[i] = GetParameterAutomationInfo(prefix + " Rate");

                string filter = "Filter " + (i + 1);
                MultiModeFilter.Type type = (MultiModeFilter.Type)((EnumParameter)Parameter_GetInfo(Parameter_GetIndex(filter + " Type"))).GetRandomValueIndex();
                m_filters[i] = new MultiModeFilter(type);
                m_filterCutoffs[i] = GetValueFromNumberParameter(filter + " Cutoff", true);
                m_filterQs[i] = GetValueFromNumberParameter(filter + " Q", true);
                // Fc is a fraction of the sample rate, e.g. 2000 Hz at 48 kHz is about 0.042.
                m_filters[i].Fc = m_filterCutoffs[i] / sampleRate;
                m_filters[i].Q = m_filterQs[i];
                m_curveFilterCutoffs[i] = GetParameterAutomationInfo(filter + " Cutoff");
                m_curveFilterQs[i] = GetParameterAutomationInfo(filter + " Q");

                // A copy, so the envelope used while playing does not follow later edits of the
                // parameter.
                m_envelopes[i] = new List<PointF>(((EnvelopeParameter)Parameter_GetInfo(Parameter_GetIndex("Envelope" + (i + 1)))).Envelope);
            }

            m_bitCrushAmount = GetValueFromNumberParameter("BitCrush", true);
            m_bitCrush.Init(m_bitCrushAmount * 0.95f, 0f);
            m_saturation = GetValueFromNumberParameter("Saturator", true);
            // Tick applies the same 0.1 factor to the saturator; the two must change together.
            m_saturator.Init(Saturator.Type.Pow, m_saturation * 0.1f);
            m_gain = GetValueFromNumberParameter("Gain", true);

            m_curveOsc1Pitch = GetParameterAutomationInfo("Osc1 Pitch");
            m_curveOsc2Pitch = GetParameterAutomationInfo("Osc2 Pitch");
            m_curveOscMix = GetParameterAutomationInfo("Osc Mix");
            m_curveBitCrush = GetParameterAutomationInfo("BitCrush");
            m_curveSaturator = GetParameterAutomationInfo("Saturator");
            m_curveGain = GetParameterAutomationInfo("Gain");

            // With RandomizeModulations each amount is drawn between 0 and its value.
            bool randomizeModulations = Convert.ToBoolean(Parameter_GetValue("RandomizeModulations"));
            foreach (Modulation modulation in Enum.GetValues(typeof(Modulation)))
            {
                float amount = Convert.ToSingle(Parameter_GetValue(modulation.ToString()));
                if (randomizeModulations)
                {
                    // NextDouble is in [0, 1), so an amount of 0.8 becomes anything from 0 to just
                    // under 0.8.
                    amount *= (float)m_random.NextDouble();
                }
                m_modulations[(int)modulation] = amount;
            }

            m_points = null;
            if (ParameterCurves != null)
            {
                // One read position per curve, each starting at the first point.
                m_points = new int[ParameterCurves.Count];
            }

            // Restarts the sound and the curve reading from the first sample.
            m_index = 0;

            MetaParameter_Init();
            AutomationCurve_Init();

            return true;
        }

        public override int GetChannelsNumber()
        {
            return 2;
        }

        public override float GetDuration()
        {
            return (float)Parameter_GetValue("Duration");
        }

        public override uint GetReleaseLength()
        {
            return 0;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        public override bool IsProcessing()
        {
            return IsPlaying;
        }

        public override void Tick(out float left, out float right)
        {
            // Past the end the output is silence; End of sound fires only once, because IsPlaying
            // is cleared right after.
            if (m_index >= m_durationInSamples)
            {
                if (IsPlaying)
                {
                    if (Event_IsActivated("End of sound"))
                    {
                        RaiseEvent("End of sound", null);
                    }
                    IsPlaying = false;
                }
                left = right = 0f;
                return;
            }
            if (!IsPlaying)
            {
                IsPlaying = true;
            }

            MetaParameter_Process();
            AutomationCurve_Process();

            float sampleRate = Globals.Settings.SampleRate;
            // Fraction of the sound played, 0 to just under 1, on the same axis as the x of the
            // envelope nodes.
            float t = (float)m_index / m_durationInSamples;

            float[] env = m_env;
            float[] lfo = m_lfo;
            for (int i = 0; i < 2; i++)
            {
                env[i] = GetEnvelopeValue(m_envelopes[i], t);
                // The rate may follow a meta-parameter or an automation curve on every sample.
                m_lfos[i].Pitch = GetCurrentValue("LFO" + (i + 1) + " Rate", m_lfoRates[i], ref m_curveLfoRates[i]);
                lfo[i] = m_lfos[i].Tick();
            }

            // A finished one-shot sequence holds its last note.
            float arpRatio = m_arpeggiator.Tick();
            if (arpRatio > 0f)
            {
                m_arpRatio = arpRatio;
            }

            float posX, posY, pressure;
            bool bHasSketch = GetSketchPadValues(out posX, out posY, out pressure);

            // e.g. PitchEnv1 at 0.5 with envelope 1 at full level adds 12 semitones, doubling the
            // pitch.
            float semitones = PITCH_ENV_RANGE * (Mod(Modulation.PitchEnv1) * env[0] + Mod(Modulation.PitchEnv2) * env[1])
                + PITCH_LFO_RANGE * (Mod(Modulation.PitchLfo1) * lfo[0] + Mod(Modulation.PitchLfo2) * lfo[1]);
            if (bHasSketch)
            {
                // Y runs from the top (0) to the bottom (1) of the pad; cents go the other way.
                semitones += (SketchPadMinY + (1f - posY) * (SketchPadMaxY - SketchPadMinY)) / 100f;
            }
            // Arpeggiator ratio times the modulation shift; 12 semitones give a factor of 2.
            float pitchRatio = m_arpRatio * (float)Math.Pow(2.0, semitones / 12.0);

            float frequency1 = GetCurrentValue("Osc1 Pitch", m_osc1Pitch, ref m_curveOsc1Pitch) * pitchRatio;
            // Osc2 Pitch is relative to oscillator 1, so +12 puts it an octave above after all
            // pitch modulation.
            float frequency2 = frequency1 * (float)Math.Pow(2.0, GetCurrentValue("Osc2 Pitch", m_osc2Pitch, ref m_curveOsc2Pitch) / 12.0);
            // Kept below half the sample rate: at 48 kHz the limit is 21600 Hz.
            frequency1 = Math.Min(frequency1, sampleRate * 0.45f);
            frequency2 = Math.Min(frequency2, sampleRate * 0.45f);

            float sample;
            switch (m_oscMode)
            {
                case 1:     // ring
                    sample = TickOscillator(0, frequency1) * TickOscillator(1, frequency2);
                    break;
                case 2:     // FM: oscillator 2 sets the ratio of the modulator
                    // The ratio uses the clamped frequencies, so near the limit it can differ from
                    // the Osc2 Pitch setting.
                    m_fmOsc.UpdateParameters(frequency1, FM_INDEX, frequency2 / frequency1);
                    sample = m_fmOsc.Tick();
                    break;
                default:    // mix
                    // Osc Mix is in percent: 50 gives equal parts of both oscillators.
                    float mix = GetCurrentValue("Osc Mix", m_oscMix, ref m_curveOscMix) * 0.01f;
                    sample = (1f - mix) * TickOscillator(0, frequency1) + mix * TickOscillator(1, frequency2);
                    break;
            }

            // e.g. FilterEnv1 at 1 with envelope 1 at 0.5 gives 3 octaves, moving a 2000 Hz cutoff
            // to 16000 Hz. Both filters get the same shift.
            float octaves = FILTER_ENV_RANGE * (Mod(Modulation.FilterEnv1) * env[0] + Mod(Modulation.FilterEnv2) * env[1])
                + FILTER_LFO_RANGE * (Mod(Modulation.FilterLfo1) * lfo[0] + Mod(Modulation.FilterLfo2) * lfo[1]);
            for (int i = 0; i < 2; i++)
            {
                float cutoff = GetCurrentValue("Filter " + (i + 1) + " Cutoff", m_filterCutoffs[i], ref m_curveFilterCutoffs[i]);
                cutoff *= (float)Math.Pow(2.0, octaves);
                // Stays between 20 Hz and 45% of the sample rate whatever the modulation.
                cutoff = Math.Max(20f, Math.Min(cutoff, sampleRate * 0.45f));
                m_filters[i].Fc = cutoff / sampleRate;
                m_filters[i].Q = GetCurrentValue("Filter " + (i + 1) + " Q", m_filterQs[i], ref m_curveFilterQs[i]);
                // In series: filter 2 takes the output of filter 1.
                sample = m_filters[i].Process(sample);
            }

            float bitCrush = GetCurrentValue("BitCrush", m_bitCrushAmount, ref m_curveBitCrush);
            // A zero amount skips the crusher entirely.
            if (bitCrush > 0f)
            {
                sample = m_bitCrush.Tick(sample);
            }
            m_saturator.SaturationFactor = GetCurrentValue("Saturator", m_saturation, ref m_curveSaturator) * 0.1f;
            sample = m_saturator.Tick(sample);

            // Envelopes scale the level down from 1 by their amount; LFOs dip it by up to their
            // amount.
            float amp = (1f - Mod(Modulation.AmpEnv1) + Mod(Modulation.AmpEnv1) * env[0])
                * (1f - Mod(Modulation.AmpEnv2) + Mod(Modulation.AmpEnv2) * env[1])
                * (1f - 0.5f * Mod(Modulation.AmpLfo1) * (1f - lfo[0]))
                * (1f - 0.5f * Mod(Modulation.AmpLfo2) * (1f - lfo[1]));
            // In the product above, AmpEnv1 at 1 follows envelope 1 exactly, and at 0.5 with the
            // envelope at 0 the level is 0.5; AmpLfo1 at 1 gives 0 with the LFO at -1 and 1 with
            // it at 1. Pressure counts only when a sketch gives values.
            if (bHasSketch && IsAmpModulatedByPressure)
            {
                amp *= pressure;
            }
            // Gain is in dB; 0 dB leaves the level unchanged.
            amp *= AudioUtils.DBToLinear(GetCurrentValue("Gain", m_gain, ref m_curveGain));
            sample *= amp;

            // Envelopes run 0..1 and are mapped to -1..1 for pan; the sketch X below is mapped the
            // same way.
            float pan = Mod(Modulation.PanEnv1) * (2f * env[0] - 1f) + Mod(Modulation.PanEnv2) * (2f * env[1] - 1f)
                + Mod(Modulation.PanLfo1) * lfo[0] + Mod(Modulation.PanLfo2) * lfo[1];
            if (bHasSketch && IsPanModulatedByX)
            {
                pan += 2f * posX - 1f;
            }
            // Several sources can add up past ±1, so the sum is clamped before the pan law.
            pan = Math.Max(-1f, Math.Min(pan, 1f));
            // Constant power: -1 is left only, 0 is centre at -3 dB, 1 is right only.
            double angle = (pan + 1.0) * Math.PI / 4.0;
            left = sample * (float)Math.Cos(angle);
            right = sample * (float)Math.Sin(angle);

            // Advanced last; the curve reading compares point times with this sample count.
            m_index++;
        }

        /// <summary>
        /// Never called: the model renders sample by sample through Tick (HasBlockProcess is
        /// false).
        /// </summary>
        public override void Process(float[] data, int channel, out int processedLength)
        {
            processedLength = 0;
        }

        public override void Terminate()
        {
        }

        public override PatchCost CalculateCost()
        {
            PatchCost cost = new PatchCost();
            BinaryContext context = new BinaryContext();
            // The cost is the size of the whole binary object, built with a fresh context.
            cost.ModelDataSize = (uint)GetBinaryObject(ref context).Length;
            return cost;
        }

        public override List<string> GetExternalAssetsPaths()
        {
            return new List<string>();
        }

        #endregion

        #region Editor helpers

        /// <summary>
        /// Length in seconds of one pass through the arpeggiator notes; 0 when the arpeggiator
        /// is off.
        /// </summary>
        public float GetDurationFromArp()
        {
            if (Convert.ToInt32(Parameter_GetValue("Arp Mode")) == (int)Arpeggiator.ArpMode.Off)
            {
                return 0f;
            }
            // A separate arpeggiator with unrandomized values, so the one that plays keeps its
            // state.
            Arpeggiator arpeggiator = new Arpeggiator();
            SetupArpeggiator(arpeggiator, false);
            return arpeggiator.GetDuration();
        }

        /// <summary>
        /// Two periods of the waveform of an oscillator (0 or 1), in -1..1, one value per entry.
        /// </summary>
        public void GetWaveform(ref float[] values, int oscIndex)
        {
            int shape = Convert.ToInt32(Parameter_GetValue("Osc" + (oscIndex + 1) + " Shape"));
            // Fixed seed, so the drawn noise is the same on every redraw.
            Random random = new Random(0);
            // A sample rate equal to the number of entries at 2 Hz gives two periods across the
            // array.
            TriOsc triOsc = new TriOsc(values.Length, 2f);
            float noise = 0f;
            for (int i = 0; i < values.Length; i++)
            {
                float phase = (2f * i / values.Length) % 1f;
                float previousPhase = (2f * (i - 1) / values.Length) % 1f;
                // A new noise value at each period start and, for noise, every 1/32 of the array
                // too, e.g. every 8 entries out of 256; Math.Max keeps arrays shorter than 32 from
                // a zero step.
                if (i == 0 || phase < previousPhase || (shape == 5 && i % Math.Max(1, values.Length / 32) == 0))
                {
                    noise = (float)(random.NextDouble() * 2.0 - 1.0);
                }
                values[i] = (shape == 2) ? triOsc.Triangle() : GetShapeValue(shape, phase, noise);
            }
        }

        /// <summary>
        /// Two periods of an LFO (0 or 1), in -1..1, with its phase and its attack drawn in
        /// proportion to the period.
        /// </summary>
        public void GetLFOShape(ref float[] values, int lfoIndex)
        {
            string prefix = "LFO" + (lfoIndex + 1);
            float rate = (float)Parameter_GetValue(prefix + " Rate");
            float sampleRate = Globals.Settings.SampleRate;
            LFO lfo = new LFO();
            lfo.Waveform = (LFO.Shape)Convert.ToInt32(Parameter_GetValue(prefix + " Shape"));
            lfo.Pol = LFO.Polarity.Both;
            lfo.Amplitude = 1f;
            lfo.Phase = (float)Parameter_GetValue(prefix + " Phase");
            // The values cover two periods, so one entry stands for 2 / (rate * length) seconds.
            lfo.Pitch = 2f * sampleRate / values.Length;
            // The attack is rescaled to the same periods: 0.5 s at 2 Hz is one period, so with 200
            // entries it lasts 100 ticks.
            lfo.FadeIn = (float)Parameter_GetValue(prefix + " Attack") * rate * values.Length / (2f * sampleRate);
            lfo.Retrigger();
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = lfo.Tick();
            }
        }

        /// <summary>
        /// Magnitude response of a filter (0 or 1) from 20 Hz to 20 kHz on a log scale, mapped
        /// from -60..+12 dB to 0..1.
        /// </summary>
        public void GetFilterResponse(ref float[] values, int filterIndex)
        {
            string prefix = "Filter " + (filterIndex + 1);
            MultiModeFilter.Type type = (MultiModeFilter.Type)Convert.ToInt32(Parameter_GetValue(prefix + " Type"));
            float cutoff = (float)Parameter_GetValue(prefix + " Cutoff");
            float q = (float)Parameter_GetValue(prefix + " Q");
            float sampleRate = Globals.Settings.SampleRate;

            Biquad biquad = new Biquad();
            // Lowpass 24dB and none fall back to the lowpass biquad; none is drawn flat at 0 dB
            // below.
            switch (type)
            {
                case MultiModeFilter.Type.Highpass12dB:
                    biquad.BiquadType = Biquad.Type.Highpass;
                    break;
                case MultiModeFilter.Type.Bandpass12dB:
                    biquad.BiquadType = Biquad.Type.Bandpass;
                    break;
                default:
                    biquad.BiquadType = Biquad.Type.Lowpass;
                    break;
            }
            biquad.Fc = Math.Min(cutoff, sampleRate * 0.45f) / sampleRate;
            biquad.Q = q;
            float[] coeff = biquad.FilterCoeff;

            for (int i = 0; i < values.Length; i++)
            {
                // Log sweep from 20 Hz at entry 0 to 20 kHz at the last; Math.Max keeps a
                // one-entry array from dividing by zero.
                double frequency = 20.0 * Math.Pow(1000.0, (double)i / Math.Max(1, values.Length - 1));
                double dB = 0.0;
                if (type != MultiModeFilter.Type.None)
                {
                    dB = biquad.Evaluate(frequency, sampleRate, coeff[0], coeff[1], coeff[2], coeff[3], coeff[4]);
                    // The 24 dB ladder is drawn as two 12 dB sections.
                    if (type == MultiModeFilter.Type.Lowpass24dB)
                    {
                        dB *= 2.0;
                    }
                }
                // -60 dB maps to 0, 0 dB to about 0.83 and +12 dB to 1; anything outside is
                // clamped.
                values[i] = (float)Math.Max(0.0, Math.Min(1.0, (dB + 60.0) / 72.0));
            }
        }

        #endregion

        #region Private Methods

        private float Mod(Modulation modulation)
        {
            // The amounts are fixed at Initialize, randomized or not.
            return m_modulations[(int)modulation];
        }

        /// <summary>
        /// A meta-parameter value first, then an automation curve, else the value drawn at
        /// Initialize.
        /// </summary>
        private float GetCurrentValue(string name, float value, ref ParameterAutomationInfo info)
        {
            // name must be the parameter name, since the meta-parameter lookup uses it.
            float metaValue;
            if (MetaParameter_GetParameterValue(name, out metaValue))
            {
                return metaValue;
            }
            return GetAutomationValue(value, ref info);
        }

        private void SetupArpeggiator(Arpeggiator arpeggiator, bool randomized)
        {
            arpeggiator.Mode = (Arpeggiator.ArpMode)Convert.ToInt32(Parameter_GetValue("Arp Mode"));
            arpeggiator.NumNotes = (uint)GetValueFromNumberParameter("Arp Notes", randomized);
            arpeggiator.BPM = (uint)GetValueFromNumberParameter("Arp Tempo", randomized);
            // Division index to note value, e.g. index 3 gives 8.
            arpeggiator.Division = 1u << Convert.ToInt32(Parameter_GetValue("Arp Division"));
            List<float> notes = ((NumberListParameter)Parameter_GetInfo(Parameter_GetIndex("Arp Note Values"))).List;
            float[] arpNotes = new float[NUM_ARP_NOTES];
            // The array is always NUM_ARP_NOTES long and entries past the stored list stay 0. The
            // cast truncates toward zero, so 4.7 gives 4 and -4.7 gives -4.
            for (int i = 0; i < NUM_ARP_NOTES && i < notes.Count; i++)
            {
                // The editor stores unrounded values and shows whole semitones.
                arpNotes[i] = (int)notes[i];
            }
            arpeggiator.Notes = arpNotes;
            arpeggiator.Init();
        }

        /// <summary>
        /// Linear interpolation between the nodes; before the first node its level, after the
        /// last node its level.
        /// </summary>
        private static float GetEnvelopeValue(List<PointF> points, float t)
        {
            // With no nodes the level is 1, which leaves the amplitude unchanged whatever the
            // amount.
            if (points == null || points.Count == 0)
            {
                return 1f;
            }
            if (t <= points[0].X)
            {
                return points[0].Y;
            }
            for (int i = 1; i < points.Count; i++)
            {
                if (t <= points[i].X)
                {
                    float width = points[i].X - points[i - 1].X;
                    // Two nodes at the same x make a vertical step; the later level is taken
                    // rather than dividing by zero.
                    if (width <= 0f)
                    {
                        return points[i].Y;
                    }
                    // e.g. nodes (0.2, 1) and (0.4, 0.5) give 0.75 at t 0.3.
                    return points[i - 1].Y + (points[i].Y - points[i - 1].Y) * (t - points[i - 1].X) / width;
                }
            }
            return points[points.Count - 1].Y;
        }

        /// <summary>
        /// Value of a shape at a phase in 0..1 (the triangle comes from TriOsc); noise holds a
        /// random value drawn once per period, which gives a pitched noise.
        /// </summary>
        private static float GetShapeValue(int shape, float phase, float noise)
        {
            switch (shape)
            {
                case 0: return (phase < 0.5f) ? 1f : -1f;                                   // square
                case 1: return (phase < 0.25f) ? 1f : -1f;                                  // pulse 25%
                case 2: return (phase < 0.5f) ? (4f * phase - 1f) : (3f - 4f * phase);      // triangle
                case 3: return 2f * phase - 1f;                                             // saw
                case 4: return (float)Math.Sin(2.0 * Math.PI * phase);                      // sine
                default: return noise;                                                      // noise
            }
        }

        private float TickOscillator(int oscIndex, float frequency)
        {
            int shape = m_oscShapes[oscIndex];
            if (shape == 2)
            {
                m_triOsc[oscIndex].SetFrequency(frequency);
                return m_triOsc[oscIndex].Triangle();
            }
            // The value is read before the phase advances, so the first sample uses phase 0.
            float value = GetShapeValue(shape, m_phases[oscIndex], m_noiseValues[oscIndex]);
            m_phases[oscIndex] += frequency / Globals.Settings.SampleRate;
            if (m_phases[oscIndex] >= 1f)
            {
                // Drops the whole part so the phase stays in 0..1, and draws the noise value of
                // the next period.
                m_phases[oscIndex] -= (int)m_phases[oscIndex];
                m_noiseValues[oscIndex] = (float)(m_random.NextDouble() * 2.0 - 1.0);
            }
            return value;
        }

        /// <summary>
        /// Position and pressure from the live stylus, or from the drawn curves read at the
        /// current sample. False when there is nothing to read.
        /// </summary>
        private bool GetSketchPadValues(out float posX, out float posY, out float pressure)
        {
            posX = 0.5f;
            posY = 0.5f;
            pressure = 1f;
            // The live stylus always counts as a sketch.
            if (m_bFromSketchPad)
            {
                posX = PositionX;
                posY = PositionY;
                pressure = Pressure;
                return true;
            }
            if (ParameterCurves == null || ParameterCurves.Count == 0 || m_points == null)
            {
                return false;
            }
            // The last curve gives the values, as in the other sketch-pad models.
            for (int curveIndex = 0; curveIndex < ParameterCurves.Count; curveIndex++)
            {
                ParameterCurve pc = ParameterCurves[curveIndex];
                if (pc.ParameterCurvePoints.Count == 0)
                {
                    continue;
                }
                // Read position on this curve; at 0 the first point is used as is.
                int index = m_points[curveIndex];
                if (index == 0)
                {
                    posX = pc.ParameterCurvePoints[index].PosX;
                    posY = pc.ParameterCurvePoints[index].PosY;
                    pressure = pc.ParameterCurvePoints[index].Pressure;
                }
                else
                {
                    ParameterCurvePoint previous = pc.ParameterCurvePoints[index - 1];
                    ParameterCurvePoint next = pc.ParameterCurvePoints[index];
                    float span = (float)next.Time - previous.Time;
                    // Point times are compared with m_index, a sample count; the fraction is
                    // clamped to 0..1, and a zero span takes the later point.
                    float slope = (span > 0f) ? Math.Max(0f, Math.Min(1f, (m_index - (float)previous.Time) / span)) : 1f;
                    posX = previous.PosX + slope * (next.PosX - previous.PosX);
                    posY = previous.PosY + slope * (next.PosY - previous.PosY);
                    pressure = previous.Pressure + slope * (next.Pressure - previous.Pressure);
                }
                // Moves on at most one point per sample once the current point's time is reached,
                // and stays on the last point.
                if (index != pc.ParameterCurvePoints.Count - 1 && pc.ParameterCurvePoints[index].Time <= m_index)
                {
                    m_points[curveIndex]++;
                }
            }
            return true;
        }

        #endregion

        #region IO

        /// <summary>
        /// Layout: common header, three uint offsets, every parameter in declaration order, the
        /// sketch-pad block, then the assets.
        /// </summary>
        public override byte[] GetBinaryObject(ref BinaryContext context)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                EndianBitConverter conv = null;
                if (context.Endianness == Endianness.BigEndian)
                    conv = new BigEndianBitConverter();
                else
                    conv = new LittleEndianBitConverter();
                EndianBinaryWriter writer = new EndianBinaryWriter(conv, stream);

                WriteBinaryPatchHeader(ref writer, ref context);
                WriteBinaryCommonObjects(ref writer, ref context);

                // The three offsets are written as zeros here and filled in once the block sizes
                // are known.
                long posHeadersStart = writer.BaseStream.Position;
                uint headerStart = 0;
                writer.Write(headerStart);
                writer.Write(headerStart);
                writer.Write(headerStart);

                long posParamHeaderStart = writer.BaseStream.Position;
                foreach (Parameter parameter in m_parameters)
                {
                    parameter.WriteBinary(ref writer, ref context);
                }
                uint paramHeaderSize = (uint)(writer.BaseStream.Position - posParamHeaderStart);

                uint sketchPadHeaderSize = SketchPadUtils.WriteBinary(this, SketchPadMinY, SketchPadMaxY, "", ColorComponent.None, ref writer, ref context);

                long posEnd = writer.BaseStream.Position;
                writer.BaseStream.Seek(posHeadersStart, SeekOrigin.Begin);
                // Offsets are relative to the end of the three 4-byte headers.
                headerStart = 12;
                // e.g. 200 bytes of parameters and 50 of sketch-pad data give 12, 212 and 262.
                writer.Write(headerStart);
                headerStart += paramHeaderSize;
                writer.Write(headerStart);
                headerStart += sketchPadHeaderSize;
                writer.Write(headerStart);
                // Back to the end, so the assets follow the sketch-pad block.
                writer.BaseStream.Seek(posEnd, SeekOrigin.Begin);

                WriteBinaryAssets(ref writer, ref context);

                writer.Close();

                return stream.ToArray();
            }
        }

        public override bool Write(string path)
        {
            XmlTextWriter writer = null;

            // If the writer cannot be created, false is returned and nothing is written.
            if (!XmlUtils.CreatePatchXmlWriter(path, GetType().Name, new Version(1, 0, 0, 0), out writer))
            {
                return false;
            }

            WriteGeneralPatchData(ref writer);
            XmlUtils.WriteSketchPadData(ref writer, this, m_bVariationEnabled, SketchPadMinY, SketchPadMaxY, Ink);

            XmlUtils.WriteEndPatchXmlFile(ref writer);

            return true;
        }

        // if stream null => path
        public override bool Read(Stream stream, string path, LoadingSource source = LoadingSource.GUI)
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                // A stream takes precedence; path is still passed on with the general data.
                if (stream != null)
                {
                    doc.Load(stream);
                }
                else
                {
                    doc.Load(path);
                }

                ReadGeneralPatchData(doc, path);

                ISketchPadData sketchPadData = this;
                XmlUtils.ReadSketchPadData(doc, ref sketchPadData, ref m_bVariationEnabled, source);
            }
            catch (Exception)
            {
                // Any exception while loading or reading gives false.
                return false;
            }

            return true;
        }

        #endregion

        #region Private Members

        private bool m_bFromSketchPad;
        private bool m_bVariationEnabled = true;
        private Random m_random = new Random();

        /// <summary>
        /// Current sample, reset to 0 by Initialize.
        /// </summary>
        private uint m_index;
        private float m_duration;
        private uint m_durationInSamples;
        private int[] m_points;

        private int[] m_oscShapes = new int[2];
        private float[] m_phases = new float[2];
        private float[] m_noiseValues = new float[2];
        private TriOsc[] m_triOsc = new TriOsc[2];
        private FM2Osc m_fmOsc;
        private int m_oscMode;
        private float m_osc1Pitch;
        private float m_osc2Pitch;
        private float m_oscMix;

        private Arpeggiator m_arpeggiator = new Arpeggiator();
        private float m_arpRatio = 1f;

        private LFO[] m_lfos = new LFO[2];
        // Envelope and LFO values of the current sample, kept so that Tick does not allocate them.
        private float[] m_env = new float[2];
        private float[] m_lfo = new float[2];
        private float[] m_lfoRates = new float[2];
        private MultiModeFilter[] m_filters = new MultiModeFilter[2];
        private float[] m_filterCutoffs = new float[2];
        private float[] m_filterQs = new float[2];
        private List<PointF>[] m_envelopes = new List<PointF>[2];

        private BitCrush m_bitCrush = new BitCrush();
        private float m_bitCrushAmount;
        private Saturator m_saturator = new Saturator();
        private float m_saturation;
        private float m_gain;

        /// <summary>
        /// One amount per Modulation value, 16 entries, indexed by the enum.
        /// </summary>
        private float[] m_modulations = new float[Enum.GetValues(typeof(Modulation)).Length];

        private ParameterAutomationInfo m_curveOsc1Pitch;
        private ParameterAutomationInfo m_curveOsc2Pitch;
        private ParameterAutomationInfo m_curveOscMix;
        private ParameterAutomationInfo[] m_curveLfoRates = new ParameterAutomationInfo[2];
        private ParameterAutomationInfo[] m_curveFilterCutoffs = new ParameterAutomationInfo[2];
        private ParameterAutomationInfo[] m_curveFilterQs = new ParameterAutomationInfo[2];
        private ParameterAutomationInfo m_curveBitCrush;
        private ParameterAutomationInfo m_curveSaturator;
        private ParameterAutomationInfo m_curveGain;

        #endregion

        #region ISketchPadData Implementation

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

        public void SetSketchPadParameterCurves(List<ParameterCurve> parameterCurves)
        {
            ParameterCurves = parameterCurves;
        }

        public void SetSketchPadYRange()
        {
            // A fixed ±100 range for this model.
            SketchPadYRangeMax = 100;
            SketchPadYRangeMin = -100;
        }

        #endregion
    }
}
