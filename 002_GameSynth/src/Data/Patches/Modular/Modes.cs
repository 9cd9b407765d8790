/*
 * Plays modal resonator sounds polyphonically: Modes is the module and ModalVoice is the voice it
 * starts on each trigger. On a trigger, Modes draws values from its parameters and lets connected
 * plugs override amplitude, pitch, damping and surface. It then hands these to a new voice
 * together with its own Pitch and Surface methods as delegates. The voice builds a ModalResonator
 * from the mode list and excites it with an impulse on its first sample; while the surface value
 * is zero or more, it also feeds in band-limited noise and tracks pitch. Because the delegates
 * read the module's current m_pitch and m_surface, every playing voice keeps following the latest
 * plug values after it starts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;

using System.Windows.Forms;

using GameSynth;
using GameSynth.Data.Patches.Modular;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    public class ModalVoice : Voice
    {
        /// <summary>
        /// Process and IsDone use the resonator created here, so this must run before them. The
        /// pitch delegate is evaluated once to fix the base pitch that later pitch changes are
        /// measured against.
        /// </summary>
        public void UpdateParameters(float amp, Func<float> pitch, float spread, float damping, float modAmount, float modRate, List<Mode> modes,
            uint time, Func<float> surface)
        {
            m_lastSurface = 0;
            m_surface = surface;

            m_damping = damping;
            m_amp = amp;
            m_pitchFinder = pitch;
            m_pitch = pitch();
            m_spread = spread;
            m_modRate = modRate;
            // Mod Amount's 0..100 range becomes 0..1 here.
            m_modAmount = modAmount / 100;
            Time = time;
            m_modes = modes;

            List<Mode> modesForSampleRate = new List<Mode>();
            foreach (Mode mode in modes)
            {
                // Each mode sits at the base pitch plus its frequency times the spread, e.g. 100
                // Hz + 2 × 100 = 300 Hz. Modes below 1 Hz, or at or above half the sample rate,
                // are dropped, so ActiveModes can be smaller than the list.
                float pitch2 = m_pitch + mode.Frequency * m_spread;
                if (pitch2 >= 1 && pitch2 < Globals.Settings.SampleRate / 2f)
                {
                    float dampFreqScale = (float)(Math.Exp(7 * m_damping) / Math.Exp(7));
                    dampFreqScale = 0.001f + damping * 100;
                    // Every kept mode gets the same damping value, 0.001 + damping × 100 (damping
                    // 0.1 gives 10.001), and keeps its own amplitude.
                    float amp2 = mode.Amplitude;
                    modesForSampleRate.Add(new Mode(pitch2, dampFreqScale, amp2));
                }
            }
            m_modalRes = new ModalResonator(modesForSampleRate);
            m_modalRes.ActiveModes = modesForSampleRate.Count;
            m_modalRes.AuxDampScale = 0.1f;

            m_index = 0;

            // Each voice gets its own band-limited noise source, set to 105..260, which Process
            // mixes in as surface excitation.
            m_surfaceGen = new SurfaceGenerator(SurfaceGenerator.SurfaceType.BandLimitedNoise, Globals.Settings.SampleRate);
            m_surfaceGen.BumpsDensity = 10;
            m_surfaceGen.BumpsWidth = 10;
            m_surfaceGen.BumpsHeightLinkToWidth = false;
            m_surfaceGen.BandLimitedNoiseLowFreq = 105;
            m_surfaceGen.BandLimitedNoiseHighFreq = 260;
            m_surfaceGen.Initialize(false);
        }

        /// <summary>
        /// Rewinds only the sample counter and the surface level; the resonator built by
        /// UpdateParameters is kept.
        /// </summary>
        public override void Init()
        {
            m_index = 0;
            m_lastSurface = 0;
        }

        public override void Terminate()
        {
        }

        public override bool IsDone()
        {
            return m_modalRes.IsDone();
        }

        public override float Process()
        {
            // With modulation on, AuxFreqScale moves by a small sine-shaped step each sample. The
            // steps accumulate rather than reset, and the scale is floored at 0.1.
            if (m_modAmount != 0)
            {
                m_modalRes.AuxFreqScale += m_modAmount * 0.0001f * (float)Math.Sin(Globals.Settings.AngularFreqScaler * m_modRate * m_index);
                if (m_modalRes.AuxFreqScale < 0.1f)
                    m_modalRes.AuxFreqScale = 0.1f;
            }

            // A single unit impulse on the first sample strikes the resonator; after that the
            // input is zero unless the surface adds noise.
            float input = 0.0f;
            if (m_index == 0)
                input = 1.0f;

            float Amp = m_amp;
            m_lastSurface = m_surface();
            // A negative surface (Modes sets -1 in Initialize) skips this branch, and the
            // resonator rings from the impulse with only modulation moving its frequency.
            // Otherwise the current pitch sets AuxFreqScale directly, replacing any modulation
            // drift for this sample; for example, a base of 100 Hz and a pitch now of 200 Hz give
            // 2. The surface also scales the noise and the amplitude, so a surface of 0, or
            // anything under 0.001, silences the output.
            if (m_lastSurface >= 0)
            {
                if (m_lastSurface < 0.001f)
                    m_lastSurface = 0;

                float pitch = m_pitchFinder();
                m_modalRes.AuxFreqScale = pitch / m_pitch;
                input += m_surfaceGen.Tick() * m_lastSurface * 0.2f;
                Amp *= m_lastSurface;
            }

            // Divides by 4 - damping but never by less than 1: damping 0.1 divides by 3.9, and
            // damping 3 or more divides by 1.
            float value = m_modalRes.Tick(input) * Amp / Math.Max(4 - m_damping, 1f);
            m_index += 1;
            return value;
        }

        Func<float> m_pitchFinder;

        float m_amp = 1.0f;
        float m_pitch = 110.0f;
        float m_spread = 1000.0f;
        float m_damping = 1.0f;
        float m_modAmount;
        float m_modRate = 1.0f;
        ModalResonator m_modalRes;
        uint m_index;
        Func<float> m_surface;
        SurfaceGenerator m_surfaceGen;
        float m_lastSurface;
        List<Mode> m_modes;
    }

    [ModuleAttribute(ModuleType.AudioGenerator)]
    internal class Modes : PolyphonicModule
    {
        public Modes() : base()
        {
            m_name = "Modes";

            m_bIsDurationModifier = true;

            m_size = DEFAULT_SIZE;

            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.16666667f, 0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.33333334f, 0f)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0f)));
            m_inputDefs.Add("damping", new ModulePlug("damping", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6666667f, 0f)));
            m_inputDefs.Add("surface", new ModulePlug("surface", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8333333f, 0f)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1f)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Pitch", new NumberParameter("Pitch", "Pitch Base", "Hz", 100.0f, kMinPitch, kMaxPitch, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));
            m_parameters.Add("Spread", new NumberParameter("Spread", "Pitch Spread", "Hz", 100.0f, 1f, 1000f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));

            // Damping defaults to its minimum, 0.1.
            m_parameters.Add("Damping", new NumberParameter("Damping", "Damping", "", kMinDamping, kMinDamping, kMaxDamping, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, Parameter.Flags.Random));

            m_parameters.Add("Mod Amount", new NumberParameter("Mod Amount", "Modulation Amount", "", 0.0f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Mod Rate", new NumberParameter("Mod Rate", "Modulation Rate", "", 1.0f, 0.05f, 20.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));

            // Starts with an empty mode list, which gives the resonator zero active modes.
            m_parameters.Add("Modes", new ModesParameter("Modes", "Set of resonant modes", new List<Mode>(), Parameter.NoFlags));

            m_bitmap = GameSynth.Properties.Resources.GSMI_Modes;

            CreateParameterNameList();
        }


        public override Boolean IsProcessing()
        {
            return m_isProcessing;
        }

        public override Boolean IsInfinite()
        {
            return false;
        }

        /// <summary>
        /// Setting the surface to -1 makes voices skip surface excitation until the surface plug
        /// supplies a value; the time counter is also rewound.
        /// </summary>
        public override void Initialize()
        {
            m_surface = -1;

            m_time = 0;

            m_bTriggered = false;
            m_isProcessing = false;
        }

        /// <summary>
        /// Floors pitch at 1 Hz. Voices divide by a base pitch taken from this method, so that
        /// divisor is never below 1.
        /// </summary>
        public float Pitch()
        {
            if (m_pitch < 1)
                return 1;
            return m_pitch;
        }

        /// <summary>
        /// Handed to voices as a delegate, so they read the latest surface on every sample.
        /// </summary>
        public float Surface()
        {
            return m_surface;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState state;
            // Without a trigger cable, one start is faked by setting m_trigger to 1 once. With a
            // cable, m_trigger holds the plug value and the block below fires only on exactly 1.0.
            if (!GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                if (state == InputPlugState.NotConnected && !m_bTriggered)
                {
                    m_trigger = 1.0f;
                    m_bTriggered = true;

                    m_time = 0;
                }
            }

            // Pitch and surface are read on every sample so the voices' delegates see plug
            // changes. Pitch is converted from the plug's inner value on the FrequencyWide scale
            // between kMinPitch and kMaxPitch.
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_pitch))
                m_pitch = AudioUtils.InnerValueToDisplayValue(m_pitch, NumberParameter.Scale.FrequencyWide, kMinPitch, kMaxPitch);

            if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_surface))
                m_surface = MapInputValue(m_surface, 0, 1);

            // Drawing the Pitch parameter overwrites the pitch just read, so the plugs are read
            // again afterwards and a connected plug wins over the drawn value.
            if (m_trigger == 1.0f)
            {
                m_spread = ((NumberParameter)m_parameters["Spread"]).GetRandomValue();
                m_modAmount = ((NumberParameter)m_parameters["Mod Amount"]).GetRandomValue();
                m_modRate = ((NumberParameter)m_parameters["Mod Rate"]).GetRandomValue();
                m_modes = ((ModesParameter)m_parameters["Modes"]).GetRandomValue();
                m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
                m_damping = ((NumberParameter)m_parameters["Damping"]).GetRandomValue();
                m_pitch = ((NumberParameter)m_parameters["Pitch"]).GetRandomValue();

                if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
                    m_amp = AudioUtils.InnerValueToDisplayValue(m_amp, NumberParameter.Scale.Amplitude, kMinAmp, kMaxAmp);
                if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_pitch))
                    m_pitch = AudioUtils.InnerValueToDisplayValue(m_pitch, NumberParameter.Scale.FrequencyWide, kMinPitch, kMaxPitch);
                if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_damping))
                    m_damping = AudioUtils.InnerValueToDisplayValue(m_damping, NumberParameter.Scale.Exp1Center, kMinDamping, kMaxDamping);

                if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_surface))
                    m_surface = MapInputValue(m_surface, 0, 1);


                // If StartVoice returns null, no voice is configured for this trigger, but the
                // flags below are still set.
                ModalVoice voice = StartVoice<ModalVoice>();
                if (voice != null)
                    voice.UpdateParameters(m_amp, Pitch, m_spread, m_damping, m_modAmount, m_modRate, m_modes, m_time, Surface);

                m_trigger = 0;
                m_bTriggered = true;
                m_isProcessing = true;
            }

            // With no voice playing, silence and a zero stopped flag are written and the module
            // reports that it is idle.
            if (NumberOfPlayingVoices == 0)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }


            bool stopped = false;
            // The base class's Process produces this sample from the playing voices and sets
            // stopped, which is forwarded to the stopped output.
            float value = Process(out stopped);
            patch.InstanceOutputs[calculationIndex, 0] = value;

            if (stopped)
            {
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
            }

            // m_time counts samples since Initialize or the automatic start, and each new voice
            // receives it as its Time.
            m_time++;
        }

        public override void Terminate()
        {
            StopAllVoices();
        }

        const float kMinAmp = 0;
        const float kMaxAmp = 1.0f;

        /// <summary>
        /// These bounds serve both the Pitch parameter's range and the pitch plug mapping, so
        /// changing them moves both.
        /// </summary>
        const float kMinPitch = 10;
        const float kMaxPitch = 10000;

        /// <summary>
        /// These bounds serve both the Damping parameter's range and the damping plug mapping.
        /// </summary>
        const float kMinDamping = 0.1f;
        const float kMaxDamping = 5f;

        float m_amp = 1.0f;
        float m_pitch = 110.0f;
        float m_damping = 1.0f;
        float m_spread = 1000.0f;
        float m_modRate = 1.0f;

        float m_modAmount;
        List<Mode> m_modes;
        /// <summary>
        /// Set to -1 by Initialize; any negative value tells voices to ignore the surface.
        /// </summary>
        float m_surface;
        float m_trigger;
        uint m_time;
        bool m_bTriggered;
    }
}
