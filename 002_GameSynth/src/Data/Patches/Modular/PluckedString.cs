/*
 * Plays plucked-string notes using the Karplus–Strong generator, one voice per trigger. On a
 * trigger, PluckedString draws amplitude, duration, pitch and decay from its parameters, with plug
 * overrides for amplitude and pitch. It then starts a PluckedStringVoice and hands those values
 * over together with the current sample time. Each Process call mixes the playing voices through
 * the polyphonic base class, writes the result to "output", and raises "stopped" on the sample the
 * base reports done. The module is silent whenever no voice is playing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GameSynth;
using GameSynth.DSP;


namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Holds one note's settings and the generator that renders it. Init builds the generator from
    /// the field defaults, and UpdateParameters rebuilds it with new values.
    /// </summary>
    public class PluckedStringVoice : Voice
    {        
        float m_amp = 1.0f;
        float m_duration = 2.0f;
        float m_decay = 6.0f;
        float m_pitch = 55.0f;

        KarplusStrong m_kss;
        
        #region Public Methods
        //Use for sequencing
        public void UpdateParameters(float amp, float duration, float pitch, float decay, uint time)
        {
            m_duration = duration;
            m_amp = amp;
            m_pitch = pitch;
            m_decay = decay;

            // The start sample of the note, as passed in from the module's running sample count.
            Time = time;

            // Decay is negated. The Decay parameter ranges from -90 to -0.1 dB, so a setting of
            // -50 reaches the generator as 50.
            m_kss = new KarplusStrong(m_amp, m_duration, m_pitch, -m_decay);
        }

        public override void Init()
        {
            m_kss = new KarplusStrong(m_amp, m_duration, m_pitch, -m_decay);                      
        }

        public override void Terminate()
        {
            
        }

        public override bool IsDone()
        {
            // The voice finishes when the generator reports it has finished.
            return m_kss.IsFinished();
        }

        public override float Process()
        {
            // Each generator sample is scaled by the note's amplitude.
            return m_amp * m_kss.Tick();
        }
        #endregion


    }

    [Module(ModuleType.AudioGenerator)]
    class PluckedString : PolyphonicModule
    {
        float m_trigger;
        uint m_time;
        bool m_bTriggered;

        float m_amp = 0.75f;
        float m_pitch = 55.0f;
        float m_duration = 2.0f;
        float m_decay = 6.0f;
        const float PITCH_MIN = 10.0f;
        const float PITCH_MAX = 1000.0f;


        #region Construction Method
        public PluckedString() : base ()
        {
            m_name = "Plucked String";

            m_bIsDurationModifier = true;

            m_size = Module.DEFAULT_SIZE;
            m_size.Width += 50;

            /// Define Input Plugs            
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0f)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0f)));

            /// Define Output Plugs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1f)));

            /// Define params
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 1, 0.01f, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Pitch", new NumberParameter("Pitch", "Pitch", "Hz", 440, PITCH_MIN, PITCH_MAX, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp500Center, Parameter.Flags.Random));
            m_parameters.Add("Decay", new NumberParameter("Decay", "Decay in dB", "dB", -50, -90, -0.1f, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration of the string vibration", "s", 2, 0.01f, PITCH_MIN, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_PluckedString;

            /// Create the Parameter Name List for Operation Window
            CreateParameterNameList();

        }
        #endregion

        #region Public Interface
        public override void Initialize()
        {
            // Resets the trigger state and sample count without stopping voices that are already
            // playing.
            m_time = 0;
            m_bTriggered = false;
            m_isProcessing = false;
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }
        #endregion

        #region Process Methods
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState state;

            /// check if our value has changed to use a variable or a parameter
            if (!GetInputPlugValue(ref patch, 0,ref inputInstances, ref m_trigger, out state) && !m_bTriggered && state == InputPlugState.NotConnected)
            {
                m_trigger = 1;
                m_bTriggered = true;
                m_time = 0;
            }


            bool bDone;
            float s;

            // Only a value of exactly 1 starts a note.
            if (m_trigger == 1)
            {
                m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
                if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp, out state))
                {
                    // The amplitude plug value is clamped to 0 to 1, not mapped into the
                    // parameter's range.
                    m_amp = MathUtils.Clamp(m_amp, 0.0f, 1.0f);
                }

                /// get duration
                m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
                /// get pitch
                /// Remember, pitch is defined as the amount of oscillations per second (Hz)
                /// This is NOT the delay
                NumberParameter pitch_param = (NumberParameter)m_parameters["Pitch"];
                m_pitch = pitch_param.GetRandomValue();
                /// We are using EXACT mapping / unmapping here
                if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_pitch, out state))
                {
                    // Converts the plug value to Hz on the Pitch parameter's scale.
                    m_pitch = AudioUtils.InnerValueToDisplayValue(m_pitch, pitch_param);
                }

                m_decay = ((NumberParameter)m_parameters["Decay"]).GetRandomValue();

                // StartVoice can return null; in that case no note starts, but the module is still
                // marked as triggered and processing.
                PluckedStringVoice ps = StartVoice<PluckedStringVoice>();
                if (ps != null)
                {
                    ps.UpdateParameters(m_amp, m_duration, m_pitch, m_decay, m_time);
                }
                
                // Cleared so the same trigger does not start another voice on the next call unless
                // the plug supplies 1 again.
                m_trigger = 0;
                m_bTriggered = true;
                m_isProcessing = true;
            }

            /// finish this.
            if (this.NumberOfPlayingVoices == 0)
            {
                /// finished
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                /// finished                   
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;

                return;
            }

            /// process
            bDone = false;
            // The base class mixes all playing voices and sets bDone, which becomes a one-sample
            // stopped pulse.
            s = Process(out bDone);

            /// output
            patch.InstanceOutputs[calculationIndex, 0] = s;

            if (bDone)
                patch.InstanceOutputs[calculationIndex, 1] = 1;
            else
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;

            m_time++;
        }

        public override void Terminate()
        {
            // Stops every playing voice when the patch ends.
            StopAllVoices();
        }

        #endregion
    }
}
