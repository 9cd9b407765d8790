/*
 * Convolves the first channel of each block with an impulse response loaded from the Sample wave
 * file, copies the result to every channel and applies a modulable output gain. Initialize reads
 * this instance's parameters from the patch and fetches the file through the WAV manager. It
 * resamples the file to the global sample rate through the resample cache and builds the
 * convolution; without a file, Process passes audio through untouched. Process keeps a count of
 * owed frames so the convolution tail keeps rendering after input stops. Terminate drops the
 * convolution and gain buffer, so Initialize must run again before the next Process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.VoiceFX
{
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXConvolver : VoiceFXEffect, IExternalAudioProcessable
    {
        /// <summary>
        /// Set by Process only while an impulse response is loaded; it keeps its last value
        /// otherwise.
        /// </summary>
        private bool m_isProcessing;
        private bool m_hasImpulseResponse;
        protected StaticConvolution m_convolution;
        protected float[] m_gainBuffer;
        protected float m_lastGain;

        protected Dictionary<string, GeneralParameterInfo> m_parameterMap;

        /// <summary>
        /// Frames of output still owed: the convolution tail plus input not yet rendered. It goes
        /// negative when a block is longer than what is owed, and Process clamps it back to zero
        /// before use.
        /// </summary>
        int m_remainingLength;
        AudioUtils.WAVFileManager m_WAVFileManager;
        AudioUtils.ResampleCache m_resampleCache;

        public AudioUtils.WAVFileManager WAVFileManager { get { return m_WAVFileManager; } set { m_WAVFileManager = value; } }

        public override Image Icon { get { return Properties.Resources.GS_VoiceFX_LB_Icon_Convolver; } }
        public override bool IsProcessing { get { return m_isProcessing; } }

        public VoiceFXConvolver()
            : base()
        {
            m_name = "Convolver";
            
            m_WAVFileManager = new AudioUtils.WAVFileManager();
            m_resampleCache = new AudioUtils.ResampleCache(true);

            m_parameters.Add("Sample", new VoiceFXStringParameter("Sample",
                                                              "Wave file to ve played",
                                                              "", 
                                                              StringType.WaveFileReadPath, 
                                                              VoiceFXParameter.NoFlags));
            m_parameters.Add("Gain", new VoiceFXNumberParameter("Gain", "Gain adjustmenet",
                                                                    "dB",
                                                                    -9.0F,
                                                                    -96.0F,
                                                                    12.0F,
                                                                    NumberParameter.NumberType.Float,
                                                                    NumberParameter.Scale.LogDB,
                                                                    VoiceFXParameter.ModulationFlags.Modulable,
                                                                    VoiceFXParameter.AllFlags));
            m_parameters.Add("Quality", new VoiceFXNumberParameter("Quality", "Quality",
                                                                   "", 5, 0, 10,
                                                                   NumberParameter.NumberType.Integer,
                                                                   NumberParameter.Scale.Linear,
                                                                   VoiceFXParameter.ModulationFlags.None,
                                                                   VoiceFXParameter.NoFlags));
            
            m_remainingLength = 0;
        }

        /// <summary>
        /// Looks up the current Sample path in the manager and discards the returned file.
        /// </summary>
        public void UpdateWAVFileManager()
        {
            m_WAVFileManager.GetCurrentAudioFile(m_parameters["Sample"].Value as string);
        }

        public override bool Initialize(Patch patch)
        {
            m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

            // The path is the patch's stored value for this instance, read through the parameter
            // map, not the value held in m_parameters.
            string IRName = patch.GetSingleParameterValue(m_parameterMap["Sample"]) as string;

            WaveFile file = m_WAVFileManager.GetCurrentAudioFile(IRName);

            // Starting linear gain, which ApplyGain carries from block to block through
            // m_lastGain.
            m_lastGain = AudioUtils.DBToAmp(m_parameterMap["Gain"].CurrentValue);

            m_hasImpulseResponse = file != null;

            if (m_hasImpulseResponse)
            {
                // Only needed when a file was found; if the patch is not a VoiceFXPatch, vfxPatch
                // is null and the Get call below throws.
                VoiceFXPatch vfxPatch = patch as VoiceFXPatch;

                m_resampleCache.Init(IRName, file.Data, (int)file.SampleRate);

                // Quality 0 to 10 becomes window size values 0 to 6: for example 5 * 0.6999 =
                // 3.4995 truncates to 3, and 10 gives 6.999, which truncates to 6.
                StaticConvolution.WindowSize windowSize = 
                   (StaticConvolution.WindowSize)(int)(m_parameterMap["Quality"].CurrentValue * 0.6999f);

                m_convolution = new StaticConvolution(windowSize);

                // The impulse response is resampled to the global rate just below, so the
                // convolution is given that same rate.
                m_convolution.IRSamplerate = (uint)Globals.Settings.SampleRate;

                m_convolution.ImpulseResponse
                 = m_resampleCache.Get((int)Globals.Settings.SampleRate,
                                       vfxPatch.IsFromCommandLine, 
                                       vfxPatch.IsFromSketchPad);
                
                m_gainBuffer = patch.MakeControlRateBuffer();

                // Owed output starts at window size plus IR length minus 2 frames, before any
                // input is counted.
                m_remainingLength =  m_convolution.CurrentWindowSize
                                   + m_convolution.IRLength -2;
            }

                      
             return true;
        }

        public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
        {
            if (m_hasImpulseResponse)
            {
                // Frames count interleaved groups of channel samples; audioData.Length and
                // inputLength are sample counts.
                int numFrames = audioData.Length / channel;
                int inputFrames = inputLength / channel;
                m_remainingLength += inputFrames;
                // Example: with 486 frames owed and a 1024-frame block with no input, 486 frames
                // are reported and the subtraction below leaves -538; the next call clamps that to
                // 0 and reports nothing.
                m_remainingLength = Math.Max(m_remainingLength, 0);

                int numProcessedFrames = Math.Min(numFrames, m_remainingLength);

                m_isProcessing = numProcessedFrames > 0;

                processedLength = numProcessedFrames * channel;

                if (m_isProcessing)
                {

                    // Clears samples past the real input so the tail is convolved from silence
                    // rather than leftover data.
                    for (int i = inputLength; i < audioData.Length; i++)
                    {
                        audioData[i] = 0.0f;
                    }

                    VoiceFXPatch vfxPatch = patch as VoiceFXPatch;

                    // Gain
                    GeneralParameterInfo paramInfo = m_parameterMap["Gain"];
                    // Fills the control-rate buffer with the parameter's values, applies
                    // modulation, then converts dB to linear in place.
                    vfxPatch.GetParameterValuesFromInfo(paramInfo, m_gainBuffer);
                    vfxPatch.GetModulationValues(paramInfo, m_gainBuffer);
                    AudioUtils.DBToLinear(m_gainBuffer);

                    for (int i = 0; i < numFrames; i++)
                    {
                        int sampleIndex = i * channel;

                        // Only the first channel of each frame feeds the convolution; its output
                        // overwrites every channel of that frame.
                        float input = m_convolution.Tick(audioData[sampleIndex]);

                        for (int j = 0; j < channel; j++)
                        {
                            audioData[sampleIndex + j] = input;
                        }
                    }


                    // ApplyGain gets no length and so covers the whole buffer; m_lastGain carries
                    // the final gain into the next block.
                    AudioUtils.ApplyGain(audioData, channel, a2kRate, m_gainBuffer, ref m_lastGain);


                    // Subtracts the whole block, not just the reported frames, which is how the
                    // count can go negative.
                    m_remainingLength -= numFrames;
                }
            }
            else
            {
                // Without an impulse response the input length is reported unchanged and no tail
                // is produced.
                processedLength = inputLength;
            }
        }

        public override bool Terminate()
        {
            m_convolution = null;
            m_gainBuffer = null;
            return true;
        }       
    }
}
