/*
 * Vocodes the input with a bank of band-pass filters, using a mix of an external wave file, noise
 * and a built-in oscillator as the carrier. Initialize builds the Vocoder with a fixed band count
 * and creates the control-rate buffers plus one audio-rate buffer, handing each array to the
 * Vocoder so Process only has to refill them. The wave file is resampled to the engine's sample
 * rate and copied once, then streamed into the audio-rate buffer one buffer per Process call, with
 * zeros after its end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GameSynth.DSP;
namespace GameSynth.Data.Patches.VoiceFX
{
    /// <summary>
    /// Represents a vocoder effect.
    /// </summary>
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXVocoder : VoiceFXEffect, IExternalAudioProcessable
    {
        /// <summary>
        /// Bounds of the Bands parameter.
        /// </summary>
        public const uint K_MIN_BANDS = 8;

        public const uint K_MAX_BANDS = 32;

        /// <summary>
        /// Frequency span handed to the Vocoder; 7040 / 55 = 128, which is seven octaves.
        /// </summary>
        public const float MIN_FREQ = 55;

        public const float MAX_FREQ = 7040;

        bool m_isProcessing;

        public override Image Icon
        {
            get { return GameSynth.Properties.Resources.GS_VoiceFX_LB_Icon_Vocoder; }
        }

        public override bool IsProcessing
        {
            get { return m_isProcessing; }
        }

        /// <summary>
        /// Vocoder's constructor.
        /// </summary>
        public VoiceFXVocoder()
        {
            m_name = "Vocoder";
            // Created here so UpdateWAVFileManager works before Initialize has run.
            m_WAVFileManager = new AudioUtils.WAVFileManager();
            m_parameters.Add("Bands", new VoiceFXNumberParameter(
                "Bands",
                "Number of bands of the vocoder",
                "",
                20.0f,
                K_MIN_BANDS,
                K_MAX_BANDS,
                NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.None,
                Parameter.NoFlags));
            // Always 32 levels of 1.0, so every allowed band count has a level.
            List<float> initBandLevels = new List<float>();
            for (uint i = 0; i < K_MAX_BANDS; ++i)
                initBandLevels.Add(1.0f);
            m_parameters.Add("Band Levels", new NumberListParameter(
                "Band Levels",
                "Levels for each band of the vocoder",
                initBandLevels,
                Parameter.NoFlags));
            m_parameters.Add("External Carrier Level", new VoiceFXNumberParameter(
                "External Carrier Level",
                "Level of the external carrier waveform",
                "",
                0.0f,
                0.0f,
                1.0f,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
            m_parameters.Add("Noise Level", new VoiceFXNumberParameter(
                "Noise Level",
                "Level of the built-in noise generator",
                "",
                0.0f,
                0.0f,
                1.0f,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
            m_parameters.Add("Synth Level", new VoiceFXNumberParameter(
                "Synth Level",
                "Level of the built-in oscillator",
                "",
                1.0f,
                0.0f,
                1.0f,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
            // The default detune is the minimum, -1200 cents.
            m_parameters.Add("Synth Detune", new VoiceFXNumberParameter(
                "Synth Detune",
                "Detune of the built-in oscillator",
                "cents",
                -1200.0f,
                -1200.0f,
                1200.0f,
                NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
            m_parameters.Add("Resonance", new VoiceFXNumberParameter(
                "Resonance",
                "Resonance of the bandpass filters",
                "",
                0.0f,
                0.0f,
                1.0f,
                NumberParameter.NumberType.Float,
                NumberParameter.Scale.Exp01Center,
                VoiceFXParameter.ModulationFlags.Modulable,
                Parameter.AllFlags));
            m_parameters.Add("Sample", new VoiceFXStringParameter(
                "Sample", 
                "Wave file to be played", 
                "", 
                StringType.WaveFileReadPath, 
                Parameter.NoFlags));
            // Built once here and reinitialized with the file path by each Initialize that finds a
            // file.
            m_resampleCache = new AudioUtils.ResampleCache(true);
        }

        /// <summary>
        /// Updates the WAVFileManager if any changes are made to the "Sample" parameter.
        /// Required by the interface: IExternalAudioProcessable
        /// </summary>
        public void UpdateWAVFileManager()
        {
            // The returned file is discarded; only the manager's handling of the current Sample
            // path is wanted here.
            m_WAVFileManager.GetCurrentAudioFile(m_parameters["Sample"].Value as string);
        }

        /// <summary>
        /// Initializes the vocoder.
        /// </summary>
        /// <param name="patch">current patch</param>
        /// <returns>true if the AudioProcessor is correctly initialized, false otherwise</returns>
        public override bool Initialize(Patch patch)
        {
            m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);
            // Band count and resonance are fixed for this Vocoder instance; Resonance is also
            // refilled per block through m_resonanceBuffer.
            uint bands = (uint)m_parameterMap["Bands"].CurrentValue;
            float resonance = m_parameterMap["Resonance"].CurrentValue;
            m_vocoder = new Vocoder(MIN_FREQ, MAX_FREQ, bands, resonance);
            // All 32 stored levels are passed even when Bands is smaller.
            float[] levels = ((List<float>)patch.GetSingleParameterValue(m_parameterMap["Band Levels"])).ToArray();
            m_vocoder.BandLevels = levels;
            m_isProcessing = false;

            m_extCarrierLevelBuffer = patch.MakeControlRateBuffer();
            m_noiseLevelBuffer = patch.MakeControlRateBuffer();
            m_synthLevelBuffer = patch.MakeControlRateBuffer();
            m_synthDetuneBuffer = patch.MakeControlRateBuffer();
            m_resonanceBuffer = patch.MakeControlRateBuffer();
            // This buffer is audio-rate, unlike the others, because it carries carrier samples
            // rather than settings.
            m_extSignalBuffer = patch.MakeAudioRateBuffer();
            // The Vocoder keeps these arrays, so Process fills the same objects, and they must not
            // be replaced while it runs.
            m_vocoder.ExtCarrierLevelBuffer = m_extCarrierLevelBuffer;
            m_vocoder.NoiseLevelBuffer = m_noiseLevelBuffer;
            m_vocoder.SynthLevelBuffer = m_synthLevelBuffer;
            m_vocoder.SynthDetuneBuffer = m_synthDetuneBuffer;
            m_vocoder.ResonanceBuffer = m_resonanceBuffer;
            m_vocoder.ExtCarrierBuffer = m_extSignalBuffer;
            
            string wavFilePath = patch.GetSingleParameterValue(m_parameterMap["Sample"]) as string;
            WaveFile file = m_WAVFileManager.GetCurrentAudioFile(wavFilePath);
            if (file != null)
            {
                m_resampleCache.Init(wavFilePath, file.Data, (int)file.SampleRate);
                VoiceFXPatch patchFx = patch as VoiceFXPatch;
                float[] extSignal = m_resampleCache.Get((int)Globals.Settings.SampleRate,patchFx.IsFromCommandLine,patchFx.IsFromSketchPad);
                // A separate copy is made so m_extIndex reads from an array this instance owns.
                m_extSignal = new float[extSignal.Length];
                Array.Copy(extSignal, m_extSignal,extSignal.Length);
                m_extLenght = extSignal.Length;
                // m_extBufferSize is the count of external samples consumed per Process call.
                m_extBufferSize = m_extSignalBuffer.Length;
            }
            else
            {
                m_extSignal = null;
                // A value of -1 makes the fill loop in Process run zero times, so the null
                // m_extSignal is never read.
                m_extLenght = -1;
                m_extBufferSize = -1;
            }
            // Each Initialize restarts the wave file from its first sample.
            m_extIndex = 0;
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
            // Nothing is read or advanced while there is no input, so the wave file position
            // pauses too.
            m_isProcessing = (inputLength > 0);
            if (m_isProcessing)
            {
                VoiceFXPatch patchFx = patch as VoiceFXPatch;
                // Each modulable setting is refilled from its parameter and then modulated, once
                // per call.
                GeneralParameterInfo info = m_parameterMap["External Carrier Level"];
                patchFx.GetParameterValuesFromInfo(info, m_extCarrierLevelBuffer);
                patchFx.GetModulationValues(info, m_extCarrierLevelBuffer);
                info = m_parameterMap["Noise Level"];
                patchFx.GetParameterValuesFromInfo(info, m_noiseLevelBuffer);
                patchFx.GetModulationValues(info, m_noiseLevelBuffer);
                info = m_parameterMap["Synth Level"];
                patchFx.GetParameterValuesFromInfo(info, m_synthLevelBuffer);
                patchFx.GetModulationValues(info, m_synthLevelBuffer);
                info = m_parameterMap["Synth Detune"];
                patchFx.GetParameterValuesFromInfo(info, m_synthDetuneBuffer);
                patchFx.GetModulationValues(info, m_synthDetuneBuffer);
                info = m_parameterMap["Resonance"];
                patchFx.GetParameterValuesFromInfo(info, m_resonanceBuffer);
                patchFx.GetModulationValues(info, m_resonanceBuffer);

                //the external signal buffer is at audio rate instead of k-rate.
                for (int i = 0; i < m_extBufferSize; ++i)
                    m_extSignalBuffer[i] = m_extIndex < m_extLenght ? m_extSignal[m_extIndex++] : 0.0f;

                // The Vocoder reads the refilled buffers, including the external chunk just
                // copied. That chunk advances by its full length each call whatever inputLength
                // is, so with 1024 per call and a 2500-sample file, calls read 0-1023, 1024-2047,
                // then 2048-2499 plus 524 zeros, then only zeros.
                m_vocoder.ProcessFirstChannel(audioData, inputLength, channel, a2kRate);
            }
            // The length is unchanged; the effect adds no tail.
            processedLength = inputLength;
        }

        /// <summary>
        /// Terminates the vocoder.
        /// </summary>
        /// <returns>true if the AudioProcessor is correctly terminated, false otherwise</returns>
        public override bool Terminate()
        {
            // The WAV file manager and the resample cache are kept, so a later Initialize can
            // reuse them.
            m_vocoder = null;
            m_extCarrierLevelBuffer = null;
            m_noiseLevelBuffer = null;
            m_synthLevelBuffer = null;
            m_synthDetuneBuffer = null;
            m_resonanceBuffer = null;
            m_parameterMap = null;
            m_extSignal = null;
            m_extSignalBuffer = null;
            return true;
        }

        /// <summary>
        /// Replacing the manager changes which one UpdateWAVFileManager and Initialize use.
        /// </summary>
        public AudioUtils.WAVFileManager WAVFileManager
        {
            get { return m_WAVFileManager; }
            set { m_WAVFileManager = value; }
        }

        #region Private members

        Vocoder m_vocoder;

        float[] m_extCarrierLevelBuffer;

        float[] m_noiseLevelBuffer;

        float[] m_synthLevelBuffer;

        float[] m_synthDetuneBuffer;

        float[] m_resonanceBuffer;

        /// <summary>
        /// Resampled copy of the wave file, or null when no file was found.
        /// </summary>
        float[] m_extSignal;

        float[] m_extSignalBuffer;

        /// <summary>
        /// Next sample of m_extSignal to copy; it only moves forward until Initialize resets it.
        /// </summary>
        int m_extIndex;

        /// <summary>
        /// Sample count of m_extSignal, or -1 without a file.
        /// </summary>
        int m_extLenght;

        int m_extBufferSize;

        Dictionary<string, GeneralParameterInfo> m_parameterMap;

        AudioUtils.WAVFileManager m_WAVFileManager;

        AudioUtils.ResampleCache m_resampleCache;

        #endregion //Private members
    }
}
