/*
 * Applies a reverb to the first channel, copies the result to every channel, and keeps returning
 * output after the input stops so the tail can ring out. Initialize converts the room size into a
 * tail length in frames held in m_remainingLength. Each Process call adds the incoming frames,
 * decides how much output is valid, subtracts the buffer capacity, and may end the tail early once
 * the output is near silent. Dry and wet levels are read per control block so they can be
 * modulated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GameSynth.DSP;
namespace GameSynth.Data.Patches.VoiceFX
{
    /// <summary>
    /// Represents a reverb effect.
    /// </summary>
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXReverb : VoiceFXEffect
    {
        bool m_isProcessing;

        /// <summary>
        /// Coefficients of the cubic in room size evaluated by ReverbTail, lowest power first.
        /// </summary>
        static readonly float[] COEFF = { 11567.0f, 32896.0f, -22942.0f, 10118.0f };

        public override Image Icon
        {
            get { return GameSynth.Properties.Resources.GS_VoiceFX_LB_Icon_Reverb; }
        }

        public override bool IsProcessing
        {
            get { return m_isProcessing; }
        }

        /// <summary>
        /// Reverb's constructor.
        /// </summary>
        public VoiceFXReverb()
        {
            m_name = "Reverb";
            m_parameters.Add("Room Size", new VoiceFXNumberParameter(
                "Room Size",
                "Size of the room",
                "",
                1.0f,
                0.1f,
                2.0f,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.Exp1Center,
                VoiceFXParameter.ModulationFlags.None,
                Parameter.NoFlags));
            m_parameters.Add("Damping", new VoiceFXNumberParameter(
                "Damping",
                "Reverb attenuation",
                "",
                0.1f,
                0.0f,
                10.0f,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.Exp1Center,
                VoiceFXParameter.ModulationFlags.None,
                Parameter.NoFlags));
            m_parameters.Add("Dry Level", new VoiceFXNumberParameter(
                "Dry Level",
                "Mix level of original signal",
                "",
                0.5f,
                0.0f,
                1.0f,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
            m_parameters.Add("Wet Level", new VoiceFXNumberParameter(
                "Wet Level",
                "Mix level of reverberated signal",
                "",
                0.5f,
                0.0f,
                1.0f,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
        }

        /// <summary>
        /// Initializes the reverb.
        /// </summary>
        /// <param name="patch">current patch</param>
        /// <returns>true if the AudioProcessor is correctly initialized, false otherwise</returns>
        public override bool Initialize(Patch patch)
        {
            m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);
            m_reverb = new Reverb();
            float roomSize = m_parameterMap["Room Size"].CurrentValue;
            // The tail length is fixed here; Room Size is not modulable, so Process never
            // recomputes it.
            m_remainingLength = ReverbTail(roomSize);
            m_reverb.RoomSize = roomSize;
            m_reverb.Damping = m_parameterMap["Damping"].CurrentValue;
            m_dryBuffer = patch.MakeControlRateBuffer();
            m_wetBuffer = patch.MakeControlRateBuffer();
            m_isProcessing = true;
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
            // Lengths below are in frames per channel: a 1024-sample stereo buffer with 1024 input
            // samples gives maxLength 512 and inputChannelLength 512.
            int maxLength = audioData.Length / channel;
            int inputChannelLength = inputLength / channel;
            m_remainingLength += inputChannelLength;
            // Output is limited by both buffer capacity and the remaining count. It is clamped at
            // zero because the count can go negative after the subtraction at the end of the
            // previous call.
            int outputLength = Math.Min(maxLength, m_remainingLength);
            outputLength = Math.Max(outputLength, 0);
            m_isProcessing = (outputLength > 0);
            processedLength = outputLength * channel;
            if (m_isProcessing)
            {
                // Samples after the input are cleared so the reverb is fed silence during the
                // tail.
                for (int i = inputLength; i < audioData.Length; ++i)
                    audioData[i] = 0.0f;

                VoiceFXPatch patchFx = patch as VoiceFXPatch;
                GeneralParameterInfo info = m_parameterMap["Dry Level"];
                // Each level buffer is filled from its parameter and then handed to
                // GetModulationValues, giving one value per control block.
                patchFx.GetParameterValuesFromInfo(info, m_dryBuffer);
                patchFx.GetModulationValues(info, m_dryBuffer);
                info = m_parameterMap["Wet Level"];
                patchFx.GetParameterValuesFromInfo(info, m_wetBuffer);
                patchFx.GetModulationValues(info, m_wetBuffer);
                // The loop covers the whole buffer capacity, not just outputLength, so the reverb
                // state advances once per frame on every call.
                for (int currentIndex = 0; currentIndex < maxLength; ++currentIndex)
                {
                    int sampleIndex = currentIndex * channel;
                    // The control index is the frame divided by a2kRate: with an a2kRate of 32,
                    // frame 100 reads block 3.
                    int kIndex = currentIndex / a2kRate;
                    m_reverb.Dry = m_dryBuffer[kIndex];
                    m_reverb.Wet = m_wetBuffer[kIndex];
                    float processed = m_reverb.Tick(audioData[sampleIndex]);
                    for (int currentChannel = 0; currentChannel < channel; ++currentChannel)
                        audioData[sampleIndex + currentChannel] = processed;
                }

                // Capacity, not outputLength, is subtracted. With a 31639-frame tail and a
                // capacity of 512, output ends about 62 calls after the input stops.
                m_remainingLength -= maxLength;
                // Only once input has stopped: if the mean absolute first-channel level is under
                // 0.0001, the tail is cut to zero. With 512 frames, the sum threshold is 0.0512.
                if(inputLength == 0)
                {
                    float sum = 0.0f;
                    for (int i = 0; i < maxLength; ++i)
                        sum += Math.Abs(audioData[i * channel]);
                    if (sum < 0.0001f * maxLength)
                        m_remainingLength = 0;
                }
            }
        }

        /// <summary>
        /// Terminates the reverb.
        /// </summary>
        /// <returns>true if the AudioProcessor is correctly terminated, false otherwise</returns>
        public override bool Terminate()
        {
            m_reverb = null;
            m_parameterMap = null;
            m_dryBuffer = null;
            m_wetBuffer = null;
            return true;
        }

        #region Private members

        Reverb m_reverb;

        float[] m_dryBuffer;

        float[] m_wetBuffer;

        Dictionary<string, GeneralParameterInfo> m_parameterMap;

        int m_remainingLength;

        /// <summary>
        /// Evaluates COEFF[0] + COEFF[1]*r + COEFF[2]*r^2 + COEFF[3]*r^3 and scales it by
        /// SampleRate / 44100. At 44100 Hz, r = 1 gives 31639 frames and r = 2 gives 66535.
        /// </summary>
        int ReverbTail(float roomSize)
        {
            float kDecayTimeInMillisec = COEFF[0];
            float power = roomSize;
            for (int i = 1; i < 4; ++i)
            {
                kDecayTimeInMillisec += power * COEFF[i];
                power *= roomSize;
            }
            return (int)(kDecayTimeInMillisec * Globals.Settings.SampleRate / 44100.0f);
        }

        #endregion //Private members
    }
}
