using System.Drawing;
using GameSynth.DSP;
namespace GameSynth.Data.Patches.VoiceFX
{
    /// <summary>
    /// Represents a pitch shifter effect.
    /// </summary>
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXPitchShifter : VoiceFXEffect
    {
        bool m_isProcessing;

        bool m_hasShift;

        public override Image Icon
        {
            get { return GameSynth.Properties.Resources.GS_VoiceFX_LB_Icon_PitchShifter; }
        }

        public override bool IsProcessing
        {
            get { return m_isProcessing; }
        }

        /// <summary>
        /// Pitch shifter's constructor.
        /// </summary>
        public VoiceFXPitchShifter()
        {
            m_name = "Pitch Shifter";
            m_parameters.Add("Pitch Shift", new VoiceFXNumberParameter(
                "Pitch Shift",
                "Pitch Shift in cents",
                "cents", 
                0.0f,
                -1200.0f,
                1200.0f,
                NumberParameter.NumberType.Integer,
                NumberParameter.Scale.Linear,
                VoiceFXParameter.ModulationFlags.None,
                Parameter.NoFlags));
            m_parameters.Add("Formants Preservation", new BooleanParameter(
                "Formants Preservation",
                "Formants Preservation",
                false,
                Parameter.NoFlags));
        }

        /// <summary>
        /// Initializes the pitch shifter.
        /// </summary>
        /// <param name="patch">current patch</param>
        /// <returns>true if the AudioProcessor is correctly initialized, false otherwise</returns>
        public override bool Initialize(Patch patch)
        {
            var parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);
            float pitchShift = parameterMap["Pitch Shift"].CurrentValue;
            // A shift of exactly zero cents leaves m_hasShift false, so no PitchShifter is built
            // and Process passes audio through untouched.
            m_hasShift = pitchShift != 0;
            if (m_hasShift)
            {
                bool preserve = (bool)patch.GetSingleParameterValue(parameterMap["Formants Preservation"]);
                m_pitchShifter = new PitchShifter();
                // The pitch shifter is fixed at 2048 and 32 here; formant preservation is read
                // once, so changing it needs a new Initialize.
                m_pitchShifter.Init(pitchShift, 2048, 32, preserve);
            }
            m_isProcessing = false;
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
            // IsProcessing reports false on an empty block even when a shift is set, since this
            // effect adds no tail.
            m_isProcessing = (inputLength > 0);
            if (m_isProcessing && m_hasShift)
            {
                // Only the first channel of each interleaved frame is fed to the shifter; the
                // result is copied to every channel, so stereo input becomes mono.
                for (int currentIndex = 0; currentIndex < inputLength; currentIndex += channel)
                {
                    float processed = m_pitchShifter.Tick(audioData[currentIndex]);
                    for (int currentChannel = 0; currentChannel < channel; ++currentChannel)
                        audioData[currentIndex + currentChannel] = processed;
                }
            }
            // Output length always equals input length; the shifter's latency is not extended past
            // the input.
            processedLength = inputLength;
        }

        /// <summary>
        /// Terminates the pitch shifter.
        /// </summary>
        /// <returns>true if the AudioProcessor is correctly terminated, false otherwise</returns>
        public override bool Terminate()
        {
            m_pitchShifter = null;
            return true;
        }

        #region Private members

        PitchShifter m_pitchShifter;

        #endregion //Private members
    }
}
