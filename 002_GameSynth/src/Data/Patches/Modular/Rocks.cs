/*
 * Produces the sound of rolling rocks by summing three particle clouds (small, medium and big)
 * each sample, weighting each cloud and soft-clipping the sum. Initialize draws the amplitude,
 * density, duration and per-cloud weights from the parameters, then builds the clouds with fixed
 * random seeds. Process starts on a trigger of 1.0, or on its own when the trigger plug is
 * unconnected. It lets control plugs override the density, the overall amplitude and each cloud's
 * weight for that sample only. A finite duration ends with a one-sample pulse on the stopped
 * output, after which the module writes silence.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GameSynth.DSP;
using GameSynth.Properties;
namespace GameSynth.Data.Patches.Modular {

    /// <summary>
    /// A modular synth module that emulates rocks rolling, mixing clouds of
    /// small, medium and big rocks
    /// </summary>
    [Module(ModuleType.AudioGenerator)]
    class Rocks : Module {

        public Rocks() {
            m_name = "Rocks";
            m_bitmap = ICON;
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;
            m_inputDefs.Add("trigger", new ModulePlug("trigger",
               ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.2f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.0f, 0.5f)));
            m_inputDefs.Add("density", new ModulePlug("density",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(1.0f, 0.5f)));
            m_inputDefs.Add("small", new ModulePlug("small",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.4f, 0.0f)));
            m_inputDefs.Add("medium", new ModulePlug("medium",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.6f, 0.0f)));
            m_inputDefs.Add("big", new ModulePlug("big",
               ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.8f, 0.0f)));
            m_outputDefs.Add("output", new ModulePlug("output",
                ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.33f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped",
                ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.66f, 1.0f)));

            // Small, Medium and Big set the weight of the cloud at the same position in m_clouds.
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Rocks amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Density", new NumberParameter("Density", "Rocks density", "",
                0.5f, 0.01f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Small", new NumberParameter("Small", "small rocks rolling", "",
                0.25f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Medium", new NumberParameter("Medium", "medium rocks rolling", "",
                0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Big", new NumberParameter("Big", "big rocks rolling", "",
                0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s",
                0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

        CreateParameterNameList();
        }


        /// <summary>
        /// Flag during the playing statement
        /// </summary>
        bool m_bTriggered = false;

        /// <summary>
        /// Trigger for starting/stopping the sound
        /// </summary>
        float m_trigger;

        /// <summary>
        /// Counter for the samples
        /// </summary>
        uint m_index;

        /// <summary>
        /// Duration of the sound in samples
        /// </summary>
        uint m_durationInSamples;

        /// <summary>
        /// The Tri clouds of rocks (small medium big)
        /// </summary>
        List<TriClouds> m_clouds;

        /// <summary>
        /// The amplitudes of the clouds of rocks
        /// </summary>
        List<float> m_cloudsAmp;

        /// <summary>
        /// White noise generator for a trigger
        /// </summary>
        APUNoise m_noise;

        /// <summary>
        /// Amplitude of the clouds of rocks
        /// </summary>
        float m_amplitude;

        /// <summary>
        /// Density of most of the events
        /// </summary>
        float m_density;

        /// <summary>
        /// A flag if the emitting of sound is finished (after a duration)
        /// </summary>
        bool m_bFinished = true;

        private static readonly Bitmap ICON = Resources.GSMI_Rocks;


        public override bool IsProcessing() {
            return m_isProcessing;
        }
        public override bool IsInfinite() {
            // A Duration of 0 gives 0 samples, which means endless playback.
            return m_durationInSamples == 0;
        }
        /// <summary>
        /// Prepares the module for initial execution
        /// </summary>
        public override void Initialize() {

            // These drawn values are the defaults Process falls back on whenever a control plug
            // yields nothing.
            m_density=((NumberParameter)m_parameters["Density"]).GetRandomValue();
            m_amplitude= ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            float duration= (float)((NumberParameter)m_parameters["Duration"]).GetRandomValue();

            // Converts seconds to samples: for example, 1.5 s at 48000 Hz is 72000, and the cast
            // drops any fraction.
            m_durationInSamples = (uint)(duration * Globals.Settings.SampleRate);
            // Weights are listed small, medium, big, matching the order of the clouds built below.
            // Process pairs weights and clouds by index, so both lists must stay the same length.
            m_cloudsAmp = new List<float>() { (float)((NumberParameter)m_parameters["Small"]).GetRandomValue(),
                 (float)((NumberParameter)m_parameters["Medium"]).GetRandomValue(),
                 (float)((NumberParameter)m_parameters["Big"]).GetRandomValue() };
            InitializeTriClouds();
            // Each Initialize replaces the noise generator with a new one built from the same
            // fixed seed.
            m_noise = new APUNoise(34098);
            m_index = 0;
            // Leaves the module idle; Process starts playback.
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }


        /// <summary>
        /// Maps a 0..1 ratio linearly onto 70..250 for the clouds' mean density: 0 gives 70, 0.5
        /// gives 160, 1 gives 250. Values outside 0..1 are not clamped here.
        /// </summary>
        float GetDensity(float ratio) {
            return ratio* (250.0f-70.0f)+70.0f;
        }

        /// <summary>
        /// Builds three clouds with fixed spreads around a shared mean density. The third is a
        /// BandpassClouds with a lower frequency mean, longer durations and half the mean density.
        /// The list is rebuilt on every Initialize, which discards any earlier cloud state.
        /// </summary>
        void InitializeTriClouds() {
            float density = GetDensity(m_density);
            float sampleRate = Globals.Settings.SampleRate;
            m_clouds = new List<TriClouds>()  {
         new TriClouds() {
            AmpMean=-48.0f,AmpStd=55.0f,  DensityMean=density, DensityStd=70.0f,
            DurationMean=0.00091f,DurationStd=0.00015f,FreqMean=980.0f,
            FreqStd=810.0f, ImpactPercentage = 1.0f,DB = true
            },
         new TriClouds() {
            AmpMean=-42.0f,AmpStd=51.0f,  DensityMean=density, DensityStd=100.0f,
            DurationMean=0.00121f,DurationStd=0.00035f,FreqMean=490.0f,
            FreqStd=250.0f, ImpactPercentage = 1.0f, DB=true
            },

         new BandpassClouds (130,sampleRate, 1.0f, 3.4f) {
            AmpMean=-31.0f,AmpStd=55.0f,  DensityMean=density*0.5f, DensityStd=50.0f,
            DurationMean=0.0018f,DurationStd=0.00005f,FreqMean=170.0f,
            FreqStd=310.0f, ImpactPercentage = 1.0f, DB=true
            },
        };

            // The fixed seed means each rebuild gives the three Init calls, in list order, the
            // same random sequence.
            var rand = new System.Random(98345698);
            foreach (var cloud in m_clouds) {
                cloud.Init(sampleRate, rand);
            }
        }

        /// <summary>
        /// The function that performs the DSP
        /// </summary>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances) {
            InputPlugState state;
            // A trigger of 1.0 restarts only the counter and flags. Parameters and clouds keep the
            // values from the last Initialize.
            if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state)) {
                if (m_trigger == 1.0) {
                     m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                    m_index = 0;
                 }
            } else if (state == InputPlugState.NotConnected && m_bTriggered == false) {
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }


            // Check the flags
            if (m_bTriggered == true && m_bFinished == false) {
                //get cloud values from the sockets values
                float amp = m_amplitude;
                if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref amp)) {
                    amp = MathUtils.Clamp(amp, 0.0f, 1.0f);
                }

                // Density from the plug is clamped to 0..1, mapped through GetDensity and written
                // into every cloud each sample. This also replaces the halved mean the third cloud
                // was built with.
                float density = m_density;
                if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref density)) {
                    density = MathUtils.Clamp(density, 0.0f, 1.0f);
                }
                density = GetDensity(density);
                foreach(var c in m_clouds) {
                    c.DensityMean = density;
                }


                // ToArray makes a copy, so plug overrides apply to this sample only and never
                // change m_cloudsAmp.
                var cloudsAmp = m_cloudsAmp.ToArray();
                // val is shared by the three weight plugs, and a cloud's weight changes only when
                // its own plug yields a value.
                float val=0.0f;
                if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref val)) {
                    cloudsAmp[0]= MathUtils.Clamp(val, 0.0f, 1.0f);
                }
                if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref val)) {
                    cloudsAmp[1] = MathUtils.Clamp(val, 0.0f, 1.0f);
                }
                if (GetInputPlugValue(ref patch, 5, ref inputInstances, ref val)) {
                    cloudsAmp[2] = MathUtils.Clamp(val, 0.0f, 1.0f);
                }

                // Tick the sound generator
                float value = 0.0f;
                for(int i=0;i<m_clouds.Count;++i) {
                    value += m_clouds[i].Tick() * cloudsAmp[i];
                }
                // The soft clip x/(|x|+1) keeps the sum inside -1..1 before the overall amplitude
                // is applied. A sum of 1 becomes 0.5, and with amplitude 0.5 the output is 0.25.
                value = (value/(Math.Abs(value)+1.0f))*amp;

                // Output Value
                patch.InstanceOutputs[calculationIndex, 0] = value;

                // The stopped pulse goes out on the sample where the counter reaches the duration.
                // After it, every call writes silence until a trigger restarts playback.
                if (m_durationInSamples != 0 && m_index == m_durationInSamples) {
                    m_bFinished = true;

                    patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
                } else {
                    patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                }
                m_index++;
            } else {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
                m_isProcessing = false;
            }
        }

        /// <summary>
        /// Tidies up the module
        /// </summary>
        public override void Terminate() {
        }

    }
}
