/*
 * Plays a string of keypad characters as dual-tone bursts separated by silent gaps. Initialize
 * rolls amplitude, tone length and gap length, copies the Keypad string into a key queue, and
 * precomputes a schedule of sample indices where tones and gaps alternately start. Process counts
 * samples in m_index. Each time the count reaches the next scheduled index, it toggles between
 * tone and gap; at a tone start it takes the next key, picks that key's two frequencies and
 * restarts the envelope. When the index reaches the total length, the stopped output is raised and
 * the module falls silent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class DTMF : Module
    {
        /// <summary>
        /// Breakpoints for the envelope applied to each tone. The envelope is re-initialised with
        /// the tone length at every tone start.
        /// </summary>
        private static readonly float[] TONE_ENV = { 0.0f, 0.0f, 0.05f, 1.0f, 0.95f, 1.0f, 1.0f, 0.0f };

        private SineOsc m_tone1;
        private SineOsc m_tone2;

        /// <summary>
        /// Starts true so that the first scheduled index flips it to a tone rather than a gap.
        /// </summary>
        private bool m_isPause = false;
        private int m_pauseInSamples = 0;

        private LinearEnvelope m_envelope = new LinearEnvelope(TONE_ENV);
        private float m_toneDuration = 0.0f;

        /// <summary>
        /// A space means no key has started yet, which keeps the output silent.
        /// </summary>
        private char m_currentChar = ' ';
        private float m_amp = 1.0f;

        /// <summary>
        /// Both lists are consumed from the front as playback advances, so Initialize must rebuild
        /// them before the sequence can replay.
        /// </summary>
        private List<char> m_keySequence = new List<char>();
        private List<uint> m_timeStamps = new List<uint>();

        private bool m_bFinished = true;

        public DTMF()
        {
            m_name = "DTMF";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;
            // Process reads the trigger as plug 0 and amplitude as plug 1, matching the order they
            // are added here.
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(1.0f / 3.0f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(2.0f / 3.0f, 0.0f)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.66f, 1.0f)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "duration", "ms", 100.0f, 10.0f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Interval", new NumberParameter("Interval", "interval", "ms", 100.0f, 10.0f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // Keypad string parameter with default 0123. Unlike the number parameters, it has no
            // random flag.
            m_parameters.Add("Keypad", new StringParameter("Keypad", "keypad", "0123", StringType.Keypad, Parameter.Flags.None));

            m_bitmap = GameSynth.Properties.Resources.GSMI_DTMF;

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
            m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            // Gap length in samples, rounded by adding 0.5 before truncation. For example, 100 ms
            // at 44100 Hz gives 4410.5, which truncates to 4410.
            m_pauseInSamples = (int)((float)((NumberParameter)m_parameters["Interval"]).GetRandomValue() * 0.001f * Globals.Settings.SampleRate + 0.5f);
            // Kept in seconds. It is converted to samples in the loop below and passed to the
            // envelope unchanged.
            m_toneDuration = (float)((NumberParameter)m_parameters["Duration"]).GetRandomValue() * 0.001f;
            string sequence = (string)((StringParameter)m_parameters["Keypad"]).Value;
            m_keySequence = new List<char>(sequence.ToCharArray());

            m_durationInSamples = 0;
            m_timeStamps.Clear();
            // Each key adds a tone-start stamp followed by its rounded length, and each key except
            // the last adds a gap-start stamp followed by the gap length. For 0123 with
            // 4410-sample tones and gaps, the stamps are 0, 4410, 8820, 13230, 17640, 22050 and
            // 26460, and the total is 30870.
            for (int index = 0; index < m_keySequence.Count; index++)
            {
                m_timeStamps.Add(m_durationInSamples);
                m_durationInSamples += (uint)(m_toneDuration * Globals.Settings.SampleRate + 0.5f);

                if (index + 1 != m_keySequence.Count)
                {
                    m_timeStamps.Add(m_durationInSamples);
                    m_durationInSamples += (uint)m_pauseInSamples;
                }
            }

            // Resets playback to before the first key, and creates new oscillators so each run
            // starts from fresh oscillator state.
            m_isPause = true;
            m_index = 0;
            m_currentChar = ' ';

            m_tone1 = new SineOsc();
            m_tone2 = new SineOsc();

            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        /// <summary>
        /// Sample counter, compared against both the schedule and the total length.
        /// </summary>
        private float m_trigger;
        private uint m_index;
        private uint m_durationInSamples;

        private bool m_bTriggered;

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState state;
            // A trigger value of exactly 1.0 calls Initialize, which rebuilds the schedule and
            // clears the flags, so the flags are set again afterwards.
            if (this.GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                if (m_trigger == 1.0f)
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            }
            else if (state == InputPlugState.NotConnected && m_bTriggered == false)
            {
                // With the trigger unconnected, playback runs once from the first sample, using
                // the schedule from the last Initialize.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }
            if (m_bTriggered == false || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            // A connected amplitude plug is converted through AudioUtils with the linear 0 to 1
            // scale, not through MapInputValue.
            if (this.GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
                m_amp = AudioUtils.InnerValueToDisplayValue(m_amp, NumberParameter.Scale.Linear, 0.0f, 1.0f);

            // Only the front stamp is ever checked, so the stamps must be in ascending order, as
            // Initialize builds them. Each match flips between tone and gap and is then removed.
            if (m_timeStamps.Count > 0 && m_index == m_timeStamps[0])
            {
                m_isPause = !m_isPause;
                if (!m_isPause)
                {
                    // A tone start consumes the next key and restarts the envelope for one tone
                    // length.
                    m_currentChar = m_keySequence[0];
                    m_envelope.Initialize(Globals.Settings.SampleRate, m_toneDuration);

                    // Each key maps to one low row frequency (697, 770, 852 or 941 Hz) and one
                    // high column frequency (1209, 1336, 1477 or 1633 Hz), as in the DTMF
                    // standard. A character not listed here keeps whatever frequencies the
                    // oscillators already had.
                    if (m_currentChar == '1')
                    {
                        m_tone1.Frequency = 697.0f;
                        m_tone2.Frequency = 1209.0f;
                    }
                    else if (m_currentChar == '2')
                    {
                        m_tone1.Frequency = 697.0f;
                        m_tone2.Frequency = 1336.0f;
                    }
                    else if (m_currentChar == '3')
                    {
                        m_tone1.Frequency = 697.0f;
                        m_tone2.Frequency = 1477.0f;
                    }
                    else if (m_currentChar == '4')
                    {
                        m_tone1.Frequency = 770.0f;
                        m_tone2.Frequency = 1209.0f;
                    }
                    else if (m_currentChar == '5')
                    {
                        m_tone1.Frequency = 770.0f;
                        m_tone2.Frequency = 1336.0f;
                    }
                    else if (m_currentChar == '6')
                    {
                        m_tone1.Frequency = 770.0f;
                        m_tone2.Frequency = 1477.0f;
                    }
                    else if (m_currentChar == '7')
                    {
                        m_tone1.Frequency = 852.0f;
                        m_tone2.Frequency = 1209.0f;
                    }
                    else if (m_currentChar == '8')
                    {
                        m_tone1.Frequency = 852.0f;
                        m_tone2.Frequency = 1336.0f;
                    }
                    else if (m_currentChar == '9')
                    {
                        m_tone1.Frequency = 852.0f;
                        m_tone2.Frequency = 1477.0f;
                    }
                    else if (m_currentChar == '*')
                    {
                        m_tone1.Frequency = 941.0f;
                        m_tone2.Frequency = 1209.0f;
                    }
                    else if (m_currentChar == '0')
                    {
                        m_tone1.Frequency = 941.0f;
                        m_tone2.Frequency = 1336.0f;
                    }
                    else if (m_currentChar == '#')
                    {
                        m_tone1.Frequency = 941.0f;
                        m_tone2.Frequency = 1477.0f;
                    }
                    else if (m_currentChar == 'A')
                    {
                        m_tone1.Frequency = 697.0f;
                        m_tone2.Frequency = 1633.0f;
                    }
                    else if (m_currentChar == 'B')
                    {
                        m_tone1.Frequency = 770.0f;
                        m_tone2.Frequency = 1633.0f;
                    }
                    else if (m_currentChar == 'C')
                    {
                        m_tone1.Frequency = 852.0f;
                        m_tone2.Frequency = 1633.0f;
                    }
                    else if (m_currentChar == 'D')
                    {
                        m_tone1.Frequency = 941.0f;
                        m_tone2.Frequency = 1633.0f;
                    }

                    m_keySequence.RemoveAt(0);
                }
                m_timeStamps.RemoveAt(0);
            }

            // The two sines are averaged, halving their sum, then shaped by the envelope and the
            // amplitude. Gaps and the time before the first key output zero.
            if (m_currentChar != ' ' && !m_isPause)
            {
                patch.InstanceOutputs[calculationIndex, 0] = (m_tone1.Tick() + m_tone2.Tick()) * 0.5f * m_envelope.Tick() * m_amp;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
            }

            // The sample whose index equals the total length raises stopped and ends playback. In
            // the 0123 example that is index 30870, one past the last tone sample.
            if (m_durationInSamples > 0 && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

            m_index++;
        }

        public override void Terminate()
        {
        }
    }
}
