using System;
using System.Collections.Generic;
using System.Drawing;
using GameSynth.DSP;
namespace GameSynth.Data.Patches.VoiceFX
{
    /// <summary>
    /// Represents a ring modulator effect.
    /// </summary>
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXRingModulator : VoiceFXEffect
    {
        const LFO.Polarity POLARITY = LFO.Polarity.Positive;

        bool m_isProcessing;

        public override Image Icon
        {
            get { return GameSynth.Properties.Resources.GS_VoiceFX_LB_Icon_RingModular; }
        }

        public override bool IsProcessing
        {
            get { return m_isProcessing; }
        }

        /// <summary>
        /// Ring Modulator's constructor.
        /// </summary>
        public VoiceFXRingModulator()
        {
            m_name = "Ring Modulator";
            m_parameters.Add("Shape", new EnumParameter(
                "Shape",
                "Shape",
                "",
                5,
                new string[] { "Pulse", "Random", "SampleAndHold", "SawDown", "SawUp", "Sine", "Triangle" },
                Parameter.NoFlags));
            m_parameters.Add("Depth", new VoiceFXNumberParameter(
                "Depth",
                "Depth",
                "",
                0.5f,
                0.0f,
                1.0f,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
            m_parameters.Add("Rate", new VoiceFXNumberParameter(
                "Rate",
                "Rate",
                "Hz",
                1.0f,
                0.01f,
                5000.0f,
                NumberParameter.NumberType.Integer,
                NumberParameter.Scale.FrequencyNarrow,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
        }

        /// <summary>
        /// Initializes the Ring Modulator.
        /// </summary>
        /// <param name="patch">current patch</param>
        /// <returns>true if the AudioProcessor is correctly initialized, false otherwise</returns>
        public override bool Initialize(Patch patch)
        {
            m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);
            LFO.Shape[] shapes = { 
                                     LFO.Shape.Pulse, LFO.Shape.Random, LFO.Shape.SampleAndHold, 
                                     LFO.Shape.SawDown, LFO.Shape.SawUp, LFO.Shape.Sine, LFO.Shape.Triangle 
                                 };
            m_lfo = new LFO();
            m_lfo.FadeIn = 0.0f;
            m_lfo.Phase = 0.0f;
            m_lfo.Pol = POLARITY;
            // The enum index maps by position to this array, so its order must match the "Shape"
            // names given in the constructor.
            m_lfo.Waveform = shapes[patch.GetEnumParameterValueFromInfo(m_parameterMap["Shape"])];
            // Retriggering puts the LFO back at phase zero so every render starts on the same
            // waveform position.
            m_lfo.Retrigger();
            m_isProcessing = true;
            m_rateBuffer = patch.MakeControlRateBuffer();
            m_depthBuffer = patch.MakeControlRateBuffer();
            m_lfoBuffer = patch.MakeControlRateBuffer();
            m_lastLFOValue = 0.0f;
            return true;
        }

        /// <summary>
        /// Processes the audio data to output.
        /// </summary>
        /// <param name="audioData">The audio data to be processed</param>
        /// <param name="inputLength">The length of input audio data</param>
        /// <param name="processedLength">Used to update the length of output audio data</param>
        /// <param name="channel">Number of channels of the audio data</param>
        /// <param name="a2kRate">The length of the audio for each block</param>
        /// <param name="patch">The instance of the patch, pass it in so that the audio effect can get the latest parameter values.</param>
        public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
        {
            m_isProcessing = (inputLength == 0) ? false : true;
            if (m_isProcessing)
            {
                VoiceFXPatch patchFx = patch as VoiceFXPatch;
                GeneralParameterInfo info = m_parameterMap["Rate"];
                patchFx.GetParameterValuesFromInfo(info, m_rateBuffer);
                patchFx.GetModulationValues(info, m_rateBuffer);
                info = m_parameterMap["Depth"];
                patchFx.GetParameterValuesFromInfo(info, m_depthBuffer);
                patchFx.GetModulationValues(info, m_depthBuffer);
                // The LFO is produced one value per control block, driven by the per-block rate
                // buffer.
                m_lfo.ProcessInKRate(m_lfoBuffer, m_rateBuffer, a2kRate);
                float oneOverA2KRate = 1.0f / a2kRate;
                for (int currentIndex = 0; currentIndex < inputLength; currentIndex += channel)
                {
                    // sampleIndex is the frame number; currentIndex steps over interleaved
                    // samples.
                    int sampleIndex = currentIndex / channel;
                    int kIndex = sampleIndex / a2kRate;
                    float result = audioData[currentIndex];
                    // Depth scales the positive-polarity LFO, so a depth of zero silences the
                    // signal rather than bypassing it.
                    float lfoValue = m_lfoBuffer[kIndex] * m_depthBuffer[kIndex];
                    int numberInK = sampleIndex - kIndex * a2kRate;
                    // Within a block the gain ramps linearly from the previous block's final value
                    // to this block's value, avoiding steps at block edges; e.g. with a2kRate 32,
                    // frame 8 of a block uses alpha 0.25.
                    float alpha = numberInK * oneOverA2KRate;
                    result *= Interpolation.Linear(m_lastLFOValue, lfoValue, alpha);
                    // The last value is only stored on a block's final frame, so a partial final
                    // block keeps the earlier value for the next call.
                    if (numberInK + 1 == a2kRate)
                        m_lastLFOValue = lfoValue;
                    // Only channel 0 is read; its result is written to all channels.
                    for (int currentChannel = 0; currentChannel < channel; ++currentChannel)
                        audioData[currentIndex + currentChannel] = result;
                }
            }
            processedLength = inputLength;
        }

        /// <summary>
        /// Terminates the Ring Modulator.
        /// </summary>
        /// <returns>true if the AudioProcessor is correctly terminated, false otherwise</returns>
        public override bool Terminate()
        {
            m_lfo = null;
            m_depthBuffer = null;
            m_rateBuffer = null;
            m_lfoBuffer = null;
            return true;
        }

        #region Private members

        LFO m_lfo;

        float[] m_depthBuffer;

        float[] m_rateBuffer;

        float[] m_lfoBuffer;

        float m_lastLFOValue;

        Dictionary<string, GeneralParameterInfo> m_parameterMap;

        #endregion //Private members
    }
}
