/*
 * Runs a feedback delay on the first channel of each block and copies the result to all channels,
 * with feedback and dry/wet mix read per control-rate step. Initialize converts Time to seconds,
 * maps the trim point choice to a negative number and builds the Delay. Process estimates the
 * extra frames the echoes last with Delay.CalculateDelayedSamples and keeps reporting output until
 * that tail past the last input is used up. The highest feedback and wet values are kept, so the
 * tail estimate is never based on values lower than those already reached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.VoiceFX
{
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXDelay : VoiceFXEffect
    {
        bool m_isProcessing;
        Delay m_delay;

        float[] m_feedBackBuffer;
        float[] m_dryWetBuffer;

        /// <summary>
        /// Highest feedback and wet values since Initialize; the tail estimate uses these instead
        /// of the current values.
        /// </summary>
        float m_maxFeedback;
        float m_maxDryWetMix;

        float m_delayTime;
        float m_trimPoint;

        /// <summary>
        /// Input frames received minus frames rendered; it is not clamped and goes negative once
        /// input stops, using up the echo tail.
        /// </summary>
        int m_remainingLength;

        Dictionary<string, GeneralParameterInfo> m_parameterMap;


        public override Image Icon { get { return Properties.Resources.GS_VoiceFX_LB_Icon_Delay; } }
        public override bool IsProcessing { get { return m_isProcessing; } }

        public VoiceFXDelay()
            : base()
        {
            m_name = "Delay";
            
            m_parameters.Add("Time", new VoiceFXNumberParameter("Time",
                                                                "Time during two repetitions",
                                                                "ms", 500.0f, 1.0f, 2000f,
                                                                NumberParameter.NumberType.Integer,
                                                                NumberParameter.Scale.Exp100Center,
                                                                VoiceFXParameter.ModulationFlags.None,
                                                                VoiceFXParameter.NoFlags));
            m_parameters.Add("Feedback", new VoiceFXNumberParameter("Feedback",
                                                                    "Feedback of the delay",
                                                                    "%", 0, 0, 99,
                                                                    NumberParameter.NumberType.Float,
                                                                    NumberParameter.Scale.Linear,
                                                                    VoiceFXParameter.ModulationFlags.Modulable,
                                                                    VoiceFXParameter.AllFlags));
            m_parameters.Add("Dry/Wet Mix", new VoiceFXNumberParameter("Dry/Wet Mix",
                                                                        "Mix dry/wet of the delay",
                                                                        "%", 0, 0, 100,
                                                                        NumberParameter.NumberType.Integer,
                                                                        NumberParameter.Scale.Linear,
                                                                        VoiceFXParameter.ModulationFlags.Modulable,
                                                                        VoiceFXParameter.AllFlags));
            m_parameters.Add("Trim point", new EnumParameter("Trim point",
                                                             "Trim the output when the sound level is below a certian threshold",
                                                             "dB", 1, new string[] { "RT20", "RT40", "RT60" }, VoiceFXParameter.NoFlags));
        }

        public override bool Initialize(Patch patch)
        {
            m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

            // Example: the default 500 ms becomes 0.5 s.
            float delayTime = m_parameterMap["Time"].CurrentValue * .001f; // convert in seconds
            float feedback =  m_parameterMap["Feedback"].CurrentValue;
            float dryWetMix = m_parameterMap["Dry/Wet Mix"].CurrentValue;

            // Choice index 0, 1, 2 (RT20, RT40, RT60) becomes -1, -2, -3; the default index 1
            // gives -2.
            m_trimPoint = -1 - patch.GetEnumParameterValueFromInfo(m_parameterMap["Trim point"]);

            m_delay = new Delay();
            m_delay.Initialize(delayTime,
                               feedback,
                               dryWetMix);

            // The highest values start at the initial parameter values.
            m_maxFeedback = feedback;
            m_maxDryWetMix = dryWetMix;

            m_delayTime = delayTime;

            m_remainingLength = 0;
            m_isProcessing = false;

            m_feedBackBuffer = patch.MakeControlRateBuffer();
            m_dryWetBuffer = patch.MakeControlRateBuffer();

            return true;
        }

        public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
        {
            int numFrames = audioData.Length / channel;
            int inputFrames = inputLength / channel;

            // m_delay.Feedback and Wet hold the values set on the last frame of the previous
            // block, so modulated values count toward the highest ones.
            m_maxFeedback = Math.Max(m_maxFeedback, m_delay.Feedback);
            m_maxDryWetMix = Math.Max(m_maxDryWetMix, m_delay.Wet);

            // Recomputed every block because the highest values can rise.
            int delayedSamples = Delay.CalculateDelayedSamples(m_delayTime,
                                                               m_maxFeedback,
                                                               m_maxDryWetMix,
                                                               m_trimPoint,
                                                               Globals.Settings.SampleRate); 


            m_remainingLength += inputFrames;

            int availableSamples = numFrames;

            // Example: with a fixed 44100-frame tail and 1024-frame blocks, the count is 0 after
            // the last input block and drops by 1024 on each silent block, giving 43 full blocks
            // and then a 68-frame one.
            int numDrySample = Math.Min(availableSamples, m_remainingLength + delayedSamples);

            // Keeps the reported length at zero once the tail is spent.
            numDrySample = Math.Max(numDrySample, 0);


            m_isProcessing = numDrySample > 0;

            processedLength = numDrySample * channel;


            if (m_isProcessing)
            {
                // Silences samples past the real input so the echo tail is fed zeros.
                for (int i = inputLength; i < audioData.Length; i++)
                {
                    audioData[i] = 0.0f;
                }

                VoiceFXPatch vfxPatch = patch as VoiceFXPatch;

                // Updtae feedback and mix
                GeneralParameterInfo paramInfo = m_parameterMap["Feedback"];
                vfxPatch.GetParameterValuesFromInfo(paramInfo, m_feedBackBuffer);
                vfxPatch.GetModulationValues(paramInfo, m_feedBackBuffer);

                paramInfo = m_parameterMap["Dry/Wet Mix"];
                vfxPatch.GetParameterValuesFromInfo(paramInfo, m_dryWetBuffer);
                vfxPatch.GetModulationValues(paramInfo, m_dryWetBuffer);


                for (int i = 0; i < numFrames; i ++)
                {
                    int sampleIndex = i * channel;
                    // Maps each frame to its control-rate slot; a2kRate consecutive frames share
                    // one feedback and wet value.
                    int index = i / a2kRate;

                    m_delay.Feedback = m_feedBackBuffer[index];
                    m_delay.Wet = m_dryWetBuffer[index];

                    // Only the first channel enters the delay; its output is copied to every
                    // channel of the frame.
                    float input=m_delay.Tick(audioData[sampleIndex]);
                    
                    for (int j = 0; j < channel; j++)
                    {
                        audioData[sampleIndex + j] = input;
                    }
                }


                // Subtracts the whole block even when fewer frames were reported.
                m_remainingLength -= numFrames;
            }
        }

        public override bool Terminate()
        {
            m_delay = null;
            m_feedBackBuffer = null;
            m_dryWetBuffer = null;
            return true;
        }

    } // VoiceFXDelay
}
