/*
 * Generates a low-frequency-oscillator modulation signal. The constructor registers Shape,
 * Amplitude, Frequency, Phase and Attack parameters. Initialize reads them into a new LFO running
 * at unit amplitude and positive polarity, Process fills each control-rate buffer and then scales
 * it around 0.5 by Amplitude, and Terminate drops the oscillator, so Process is valid only between
 * Initialize and Terminate. GetLFOShape renders a separate preview from the current parameters
 * without touching the running oscillator.
 */
using System;

using GameSynth;
using GameSynth.Data.Patches;
using GameSynth.Export;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.VoiceFX
{
    public class VoiceFXLFO : VoiceFXModulator
    {
        private LFO m_lfo;
        private float m_amp;

        /// <summary>
        /// Initializes a new instance of the <see cref="VoiceFXLFO"/> class.
        /// </summary>
        public VoiceFXLFO()
        {
            m_name = "LFO";

            // The default index 5 selects "Sine". These names are parsed into LFO.Shape by name,
            // so each one must match a member of that enum exactly.
            m_parameters.Add("Shape", new EnumParameter("Shape", "LFO shape", "", 5, new string[] { "Pulse", "Random", "SampleAndHold", "SawDown", "SawUp", "Sine", "Triangle" }, Parameter.NoFlags));
            m_parameters.Add("Amplitude", new VoiceFXNumberParameter("Amplitude", "LFO amplitude", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.None, Parameter.NoFlags));
            m_parameters.Add("Frequency", new VoiceFXNumberParameter("Frequency", "LFO frequency", "Hz", 1, 0.01f, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, VoiceFXParameter.ModulationFlags.None, Parameter.NoFlags));
            m_parameters.Add("Phase", new VoiceFXNumberParameter("Phase", "LFO phase", "", 0, 0, 360, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.None, Parameter.NoFlags));
            m_parameters.Add("Attack", new VoiceFXNumberParameter("Attack", "LFO attack time", "s", 0, 0f, 10f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, VoiceFXParameter.ModulationFlags.None, Parameter.NoFlags));

            m_lfo = new LFO();
        }

        public override bool Initialize()
        {
            this.m_amp = (float)(m_parameters["Amplitude"] as VoiceFXNumberParameter).Value;
            float pitch = (float)(m_parameters["Frequency"] as VoiceFXNumberParameter).Value;
            float attack = (float)(m_parameters["Attack"] as VoiceFXNumberParameter).Value;
            
            // Looks up the selected display name and parses it into the matching LFO.Shape; a name
            // with no matching member makes Enum.Parse throw.
            LFO.Shape lfoShape = (LFO.Shape)Enum.Parse(typeof(LFO.Shape),
            (m_parameters["Shape"] as EnumParameter).m_valueNames[(short)(m_parameters["Shape"] as EnumParameter).Value]);
            
            float phase = (float)(m_parameters["Phase"] as VoiceFXNumberParameter).Value;

            this.m_lfo = new LFO();
            // The oscillator always runs at full amplitude; the user's Amplitude is applied
            // afterwards in Process.
            this.m_lfo.Amplitude = 1;
            this.m_lfo.Pitch = pitch;
            this.m_lfo.FadeIn = attack;
            this.m_lfo.Phase = phase;
            this.m_lfo.Pol = LFO.Polarity.Positive;
            this.m_lfo.Waveform = lfoShape;

            // Retrigger is called after all settings are in place so each run starts from the
            // configured phase.
            this.m_lfo.Retrigger();

            return true;
        }

        /// <summary>
        /// The scaling keeps 0.5 as the centre and shrinks the swing around it. With Amplitude 0.5,
        /// an LFO output of 1 becomes 0.75 and an output of 0 becomes 0.25.
        /// </summary>
        public override void Process(float[] modulationBuffer, double playbackPosition/* in normalized form. 0 to 1 */, int a2kRate)
        {
            // generate the LFO waveform over the time
            this.m_lfo.ProcessInKRate(modulationBuffer, a2kRate);

            // apply the amp
            MathUtils.ArrayExpr(modulationBuffer, x => (x - 0.5f) * this.m_amp + 0.5f);
        }

        public override bool Terminate()
        {
            // Afterwards Process dereferences a null oscillator until Initialize builds a new one.
            m_lfo = null;
            return true;
        }

        /// <summary>
        /// Builds a throwaway oscillator with no fade-in and applies the attack ramp by hand, so
        /// the preview is computed entirely from the parameters.
        /// </summary>
        public float[] GetLFOShape(uint length)
        {
            float pitch = (float)(m_parameters["Frequency"] as VoiceFXNumberParameter).Value;
            float attack = (float)(m_parameters["Attack"] as VoiceFXNumberParameter).Value;

            LFO.Shape lfoShape = (LFO.Shape)Enum.Parse(typeof(LFO.Shape),
            (m_parameters["Shape"] as EnumParameter).m_valueNames[(short)(m_parameters["Shape"] as EnumParameter).Value]);

            float phase = (float)(m_parameters["Phase"] as VoiceFXNumberParameter).Value;

            // Pitch is scaled by SampleRate / length. For example, 1 Hz at 48000 Hz over 480
            // points gives Pitch 100. Polarity here is Both, unlike the Positive used in
            // Initialize.
            LFO _tempLFO = new LFO()
            {
                  Pitch = pitch * Globals.Settings.SampleRate / (float)length
                , Delay = 0
                , Amplitude = 1
                , Pol = LFO.Polarity.Both
                , Waveform = lfoShape
                , Phase = phase
                , FadeIn = 0
            };
            _tempLFO.Retrigger();

            float[] tempLFOShape = new float[length];

            // Attack is taken as a fraction of the preview length: attack 0.5 over 200 points
            // gives fadeInPos 100, so point 50 is scaled by 0.5. Because Attack can reach 10, the
            // ramp may still be rising at the last point.
            uint fadeInPos = (uint)(((float)attack) * length);

            for (uint i = 0; i < length; i++)
            {
                tempLFOShape[i] = _tempLFO.Tick();

                // The division happens only while i < fadeInPos, which requires fadeInPos ≥ 1. A
                // tiny attack that truncates to 0 therefore skips the ramp instead of dividing by
                // zero.
                if (attack != 0)
                {
                    if (i < fadeInPos)
                        tempLFOShape[i] *= (float)i / fadeInPos;
                }
            }

            return tempLFOShape;
        }
    }
}
