/*
 * Plays a wave file as polyphonic sample voices, one new voice per trigger, with a random
 * amplitude, a tuning in cents and a start position drawn for each note. Initialize loads the file
 * and its cue-point offsets. Process then runs once per sample: it reads the trigger, starts and
 * configures a SampleVoice, mixes all playing voices and writes the audio, marker and stopped
 * outputs. Each voice's oscillator reports cue points through a callback into MarkerNotification,
 * which sets a flag that the same Process call turns into a one-sample marker pulse. Terminate
 * stops all voices and drops the loaded file.
 */
using System;
using System.Drawing;
using System.Reflection;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(Data.Patches.Modular.ModuleType.AudioGenerator)]
    class SamplePlayer : PolyphonicModule
    {
        /// <summary>
        /// Per-note amplitude, redrawn from the Amplitude parameter on every trigger and replaced
        /// by the amplitude plug's mapped value when that plug is patched.
        /// </summary>
        float m_amp = 1.0f;

        float m_trigger;
        const float kMinAmp = 0.0f;
        const float kMaxAmp = 1.0f;

        float m_tuning;
        const float kMinTuning = -1200.0f;
        const float kMaxTuning = 1200.0f;

        float m_start;
        const float kMinStart = 0.0f;
        const float kMaxStart = 1.0f;

        /// <summary>
        /// Copied from the Looping parameter in Initialize; it also drives IsInfinite, so a looping
        /// player reports an unbounded duration.
        /// </summary>
        bool m_bLooping;

        WaveFile m_waveFile;
        /// <summary>
        /// Cue-point offsets read from the file in Initialize and handed by reference to every
        /// voice started afterwards.
        /// </summary>
        uint[] m_markers;

        /// <summary>
        /// Sample counter, reset by the self-trigger and advanced only on samples where voices are
        /// playing; its value at trigger time is passed to the new voice.
        /// </summary>
        uint m_time;

        /// <summary>
        /// Guards the one-time self-trigger used when the trigger plug is unconnected; only
        /// Initialize clears it.
        /// </summary>
        bool m_bTriggered = false;

        /// <summary>
        /// Stays false when the wave file fails to read, and then triggers start no voice and the
        /// output stays silent.
        /// </summary>
        bool m_bFileRead = false;

        /// <summary>
        /// Cleared just before each voice mix and set during it by MarkerNotification, so it
        /// reflects only markers crossed on the current sample.
        /// </summary>
        bool m_bMarkerFound;

        public SamplePlayer()
        {
            m_name = "Sample Player";

            m_bIsDurationModifier = true;

            m_size = Module.DEFAULT_SIZE;
            m_size.Width += 50;

            // Set up the module's plugs
            ModulePlug trigger = new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f));
            ModulePlug amplitude = new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f));
            ModulePlug tuning = new ModulePlug("tuning", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0.0f));

            m_inputDefs.Add("trigger", trigger);
            m_inputDefs.Add("amplitude", amplitude);
            m_inputDefs.Add("tuning", tuning);

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.25f, 1.0f)));
            m_outputDefs.Add("marker", new ModulePlug("marker", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.75f, 1.0f)));

            // Set up the module's parameters
            m_parameters.Add("Sample", new StringParameter("Sample", "Wave file to be played", "", StringType.WaveFileReadPath, Parameter.NoFlags));
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 0.5f, kMinAmp, kMaxAmp, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Tuning", new NumberParameter("Tuning", "Tuning", "cents", 0.0f, kMinTuning, kMaxTuning, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Start", new NumberParameter("Start", "Start", "", 0.0f, kMinStart, kMaxStart, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Looping", new BooleanParameter("Looping", "Looping", false, Parameter.NoFlags));

            m_bitmap = (System.Drawing.Bitmap)Properties.Resources.ResourceManager.GetObject("GSMI_SamplePlayer");

            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return m_bLooping;
        }

        public override void Initialize()
        {
            m_time = 0;
            m_bTriggered = false;
            m_isProcessing = false;
            m_bLooping = (bool)m_parameters["Looping"].Value;
            m_bFileRead = false;
                        
            string filename = ((StringParameter)m_parameters["Sample"]).Value.ToString();
            // A new WaveFile is built and fully read on every Initialize; on any result other than
            // Success the markers keep their previous value and m_bFileRead stays false.
            m_waveFile = new WaveFile(filename);
            if (m_waveFile.ReadAll() == WaveFile.Result.Success) {
                m_markers = m_waveFile.GetCuePointsOffsets();
                m_bFileRead = true;
            }
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            bool patched;
            Module.InputPlugState state;

            // check trigger
            patched = GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state);

            // trigger
            if ((!patched) && (m_bTriggered == false) && (state == InputPlugState.NotConnected))
            {
                // With nothing connected to the trigger plug, the player fires once on its own on
                // the first sample after Initialize by faking a 1.0 trigger value.
                m_trigger = 1.0f;
                m_bTriggered = true;
                m_time = 0;
            }

            // start playing a new note
            if (m_trigger == 1.0f)
            {

                // Each note draws fresh random values within the parameter ranges, for example a
                // Tuning anywhere from -1200 to 1200 cents.
                m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
                m_tuning = ((NumberParameter)m_parameters["Tuning"]).GetRandomValue();
                m_start = ((NumberParameter)m_parameters["Start"]).GetRandomValue();

                // check inputs
                if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
                {
                    // A patched control input replaces the random value and is rescaled into the
                    // module's own range by MapInputValue.
                    m_amp = MapInputValue(m_amp, kMinAmp, kMaxAmp);
                }
                if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_tuning))
                {
                    m_tuning = MapInputValue(m_tuning, kMinTuning, kMaxTuning);
                }

                if (m_bFileRead)
                {
                    // allocate a new voice
                    SampleVoice voice = StartVoice<SampleVoice>();

                    // A null voice means no new note starts, but the trigger below is still
                    // consumed.
                    if (voice != null)
                    {
                        // update parameters of Voice
                        voice.UpdateParameters(m_amp, m_tuning, m_start, m_bLooping, m_time, m_waveFile, m_markers, this.MarkerNotification);
                    }
                }

                // Consumes the trigger so that the faked 1.0 from the self-trigger path does not
                // stay set for the next sample.
                m_trigger = 0.0f;

                m_isProcessing = true;
                m_bTriggered = true;
            }


            // When no voice is playing, whether none was started or all have finished, the audio
            // and marker outputs are silenced and the module reports itself idle.
            if (NumberOfPlayingVoices == 0)
            {

                patch.InstanceOutputs[calculationIndex, 0] = 0.0f; // output
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;  // marker
                m_isProcessing = false;

                return;
            }

            // process voices
            m_bMarkerFound = false;
            bool finished = false;
            // The base Process mixes every playing voice into one sample and reports through
            // finished whether a voice ended; during that mix, an oscillator that crosses a cue
            // point calls back into MarkerNotification.
            float sample = Process(out finished);

            // Each voice's amplitude is already applied through its own oscillator level, so the
            // mix is output as it is.
            patch.InstanceOutputs[calculationIndex, 0] = sample;
            patch.InstanceOutputs[calculationIndex, 1] = m_bMarkerFound ? 1.0f : 0.0f;                
            patch.InstanceOutputs[calculationIndex, 2] = finished ? 1.0f : 0.0f;  // stopped

            // Counts only samples that had playing voices, because the silent branch above returns
            // before reaching this line.
            m_time++;
        }


        /// <summary>
        /// Callback handed to each voice; it only raises the flag, and Process writes the marker
        /// output after the mix.
        /// </summary>
        void MarkerNotification()
        {
            m_bMarkerFound = true;
        }

        public override void Terminate()
        {
            StopAllVoices();

            m_waveFile = null;
        }
    }

    /// <summary>
    /// One playing note of the sample player: a DSP Oscillator over the wave data, ticked once per
    /// sample, that finishes when the oscillator reports Done.
    /// </summary>
    public class SampleVoice : Voice
    {
        float m_amp = 1.0f;
        float m_tuning;

        GameSynth.DSP.Oscillator m_osc;

        System.Action m_notificationAction;

        /// <summary>
        /// Builds a fresh Oscillator for every note instead of reusing one, so the MarkerEvent
        /// subscription belongs to this note's oscillator alone.
        /// </summary>
        public void UpdateParameters(float amp, float tuning, float start, bool bLooping, uint time, WaveFile wavefile, uint[] markers, System.Action notifyMarker)
        {
            m_tuning = tuning;
            m_amp = amp;
            Time = time;

            // initialize oscillator
            m_osc = new GameSynth.DSP.Oscillator(wavefile.Data);
            // Converts cents to a playback rate with 2^(cents/1200): 1200 gives 2.0, an octave up;
            // -1200 gives 0.5; and 0 plays at the original rate.
            m_osc.Frequency = (float)(Math.Pow(2.0, m_tuning / 1200.0f));
            m_osc.Level = amp;
            m_osc.Looping = bLooping;
            // Scaled so that the top Start value of 1.0 becomes 0.9999 and never reaches the very
            // end of the normalized range.
            m_osc.Start = start * 0.9999f;
            m_osc.Markers = markers;
            m_osc.MarkerEvent += new GameSynth.DSP.Oscillator.OscillatorMarkerEventHandler(MarkerTriggered);

            // Only the file's first loop is used, and only when looping is on; otherwise the
            // oscillator keeps its own loop bounds.
            if ((wavefile.NumLoops != 0) && bLooping)
            {
                m_osc.LoopStart = (int)wavefile.Loops[0].Start;
                m_osc.LoopEnd = (int)wavefile.Loops[0].End;
            }

            m_notificationAction = notifyMarker;
        }

        public override void Init()
        {
        }

        public override void Terminate()
        {
            m_osc = null;
        }

        public override bool IsDone()
        {
            return m_osc.Done;
        }

        public override float Process()
        {
            return m_osc.Tick();
        }


        /// <summary>
        /// Relays the oscillator's marker event to the owning module's callback; the counter
        /// argument is ignored.
        /// </summary>
        void MarkerTriggered(object sender, CounterEventArgs counterArgs)
        {
            m_notificationAction();
        }
    }


}
