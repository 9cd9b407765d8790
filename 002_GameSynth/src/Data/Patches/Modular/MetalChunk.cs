/*
 * Drives a DSP.MetalChunk generator as a triggerable module with five control plugs, an audio
 * output and a stopped output. Initialize draws a value from each parameter, computes the length
 * in samples and configures the single generator instance the module keeps for its whole life.
 * Process runs once per sample: it starts playback on a trigger of exactly 1.0, or once by itself
 * when the trigger plug is unconnected. It then applies plug overrides to per-sample copies of the
 * drawn values, ticks the generator and raises the stopped output when the sample count is
 * reached.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;

using System.Windows.Forms;

using GameSynth;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    class MetalChunk : Module
    {
        public MetalChunk() : base()
        {
            m_name = "Metal Chunk";

            m_bIsDurationModifier = true;

            m_size = DEFAULT_SIZE;
            m_size.Width += 40;

            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.14285715f, 0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.2857143f, 0f)));
            m_inputDefs.Add("scrap size", new ModulePlug("scrap size", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.42857143f, 0f)));
            m_inputDefs.Add("rate", new ModulePlug("rate", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5714286f, 0f)));
            m_inputDefs.Add("decay", new ModulePlug("decay", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.71428573f, 0f)));
            m_inputDefs.Add("tone", new ModulePlug("tone", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.85714287f, 0f)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1f)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Scrap Size", new NumberParameter("Scrap Size", "scrap size", "cm", 50.0f, 0.01f, 100f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Rate", new NumberParameter("Rate", "rate", "Hz", 10.0f, 0.01f, 15.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Decay", new NumberParameter("Decay", "decay", "", 0.5f, 0.01f, 0.99f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Tone", new NumberParameter("Tone", "tone", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // The minimum duration is 0.01 s, so at any sample rate of 100 Hz or more the sample
            // count stays above zero. The module therefore ends on its own, and IsInfinite is true
            // only if the count truncates to 0.
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 3f, 0.01f, 60f, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));

            m_bitmap = GameSynth.Properties.Resources.GSMI_Noise;
            CreateParameterNameList();
        }


        public override Boolean IsProcessing()
        {
            return m_isProcessing;
        }

        public override Boolean IsInfinite()
        {
            return (m_durationInSamples == 0);
        }

        public override void Initialize()
        {
            m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            m_scrapSize = ((NumberParameter)m_parameters["Scrap Size"]).GetRandomValue();
            m_rate = ((NumberParameter)m_parameters["Rate"]).GetRandomValue();
            m_decay = ((NumberParameter)m_parameters["Decay"]).GetRandomValue();
            m_tone = ((NumberParameter)m_parameters["Tone"]).GetRandomValue();

            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();

            m_index = 0;
            // Truncates instead of rounding: 0.0123 s at 44100 Hz gives 542.43, so 542 samples.
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;

            // The same generator object is reconfigured on every Initialize rather than replaced.
            // The drawn duration goes to the generator as well as to the sample counter.
            m_metalChunk.Amplitude = m_amplitude;
            m_metalChunk.SetScrapSize(m_scrapSize);
            m_metalChunk.SetRate(m_rate);
            m_metalChunk.SetDecay(m_decay);
            m_metalChunk.SetTone(m_tone);
            m_metalChunk.Duration = m_duration;
            m_metalChunk.Initialize();
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            Module.InputPlugState state;
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
            {
                // Exactly 1.0 restarts playback with freshly drawn values. The flags are set after
                // Initialize because it clears them.
                if (m_trigger == 1.0f)
                {
                    Initialize();

                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0;
                }
            }
            else
            {
                // Without a trigger cable, playback begins once, on the first call, using the
                // values from the last Initialize.
                if (state == InputPlugState.NotConnected)
                {
                    if (!m_bTriggered)
                    {
                        m_bTriggered = true;

                        m_index = 0;
                        m_bFinished = false;
                        m_isProcessing = true;
                    }
                }
            }

            if (!m_bTriggered || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
                patch.InstanceOutputs[calculationIndex, 1] = 0;
                m_isProcessing = false;
                return;
            }

            // Plug overrides go into locals, so the drawn values in the fields stay untouched and
            // each sample starts again from them. Amplitude is taken from its plug with no mapping
            // or clamping.
            float amplitude = m_amplitude;
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref amplitude);

            float scrapsize = m_scrapSize;
            if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref scrapsize))
                scrapsize = GameSynth.DSP.Interpolation.Linear(0.01f, 100.00f, scrapsize);

            float rate = m_rate;
            if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref rate))
                rate = GameSynth.DSP.Interpolation.Linear(0.01f, 15.0f, rate);

            float decay = m_decay;
            if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref decay))
                decay = GameSynth.DSP.Interpolation.Linear(0.01f, 0.99f, decay);

            float tone = m_tone;
            if (GetInputPlugValue(ref patch, 5, ref inputInstances, ref tone))
                tone = GameSynth.DSP.Interpolation.Linear(0.0f, 1.0f, tone);

            // Every setter is called on every sample, so plug changes reach the generator before
            // the next Tick.
            m_metalChunk.Amplitude = amplitude;
            m_metalChunk.SetScrapSize(scrapsize);
            m_metalChunk.SetRate(rate);
            m_metalChunk.SetDecay(decay);
            m_metalChunk.SetTone(tone);

            patch.InstanceOutputs[calculationIndex, 0] = m_metalChunk.Tick();

            // The count is compared before the increment, so the stopped pulse falls on the sample
            // whose index equals the count. m_bFinished then keeps later samples silent until a
            // new trigger.
            if ((m_durationInSamples != 0) && m_index == m_durationInSamples)
            {
                m_bFinished = true;
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
            }

            m_index++;
        }

        public override void Terminate()
        {
        }


        private float m_duration;
        private bool m_bTriggered;
        /// <summary>
        /// Created once and reused by every Initialize.
        /// </summary>
        private GameSynth.DSP.MetalChunk m_metalChunk = new GameSynth.DSP.MetalChunk();
        private float m_trigger;
        private uint m_index;
        private float m_amplitude;
        private float m_scrapSize, m_rate, m_decay, m_tone;
        /// <summary>
        /// Starts at 1 so that IsInfinite reports false before Initialize has run.
        /// </summary>
        private uint m_durationInSamples = 1;
        private bool m_bFinished = true;
    }
}
