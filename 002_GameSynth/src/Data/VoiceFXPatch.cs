/*
 * Runs a chain of voice effect instances over audio blocks and modulates their number parameters
 * from ten sources: two LFOs, two envelopes, amplitude, pitch and noisiness curves taken from the
 * input audio, and sketch pad X, Y and pressure. The static constructor finds effect types by
 * reflection. Initialize must run before Process or Tick. It starts the enabled instances,
 * allocates modulation buffers and resets timestamps. Each Process call then updates the sketch
 * values, fills the modulation buffers and passes one shared buffer through each activated
 * instance in list order. Effects read those buffers through GetModulationValues. Read and Write
 * keep modulators, instances and sketch data in XML, and GetBinaryObject writes the binary export.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;
using System.Reflection;

using Microsoft.Ink;
using GameSynth.DSP;
using GameSynth.Export;
using GameSynth.Properties;
using GameSynth.Data.Patches.VoiceFX;
using GameSynth.Controls;

namespace GameSynth.Data
{
    public class VoiceFXPatch : Patch, ISketchPadData
    {
        #region Static Member Variables

        /// <summary>
        /// Filled once by the static constructor. The key is the value of each effect's Name
        /// property, not its class name, and the value is the effect type.
        /// </summary>
        private static readonly Dictionary<string, Type> m_s_availableEffects;
        /// <summary>
        /// Dictionary of available effects. Effect name is key.
        /// </summary>
        public static Dictionary<string, Type> AvailableEffects
        {
            get { return m_s_availableEffects; }
        }

        /// <summary>
        /// Only effects whose Icon property returns an Image get an entry, so this can hold fewer
        /// keys than AvailableEffects.
        /// </summary>
        private static readonly Dictionary<string, Image> m_s_effectsIcons;
        /// <summary>
        /// Dictionary of available effects' icons. Effect name is key.
        /// </summary>
        public static Dictionary<string, Image> EffectIcons
        {
            get { return m_s_effectsIcons; }
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Passed by reference to the sketch pad XML reader and writer, which read and write this
        /// flag.
        /// </summary>
        private bool m_bVariationEnabled = true;
        /// <summary>
        /// The list order is the processing order and the saved Order value. The constructor puts
        /// the input instance first and the output instance second.
        /// </summary>
        private List<VoiceFXEffectInstance> m_effects;
        /// <summary>
        /// Keyed by the names of the first ten VoiceFXParameter.Modulations values, which come from
        /// m_modulatorKeys.
        /// </summary>
        private Dictionary<string, VoiceFXModulator> m_modulators;

        /// <summary>
        /// When false, Initialize allocates m_audioBuffer, which Tick fills one block at a time.
        /// </summary>
        private bool m_hasBlockProcessing = true;
        private bool m_isFromSketchPad;
        /// <summary>
        /// Found in Initialize after the instances start. It supplies the playback position and the
        /// analysis settings and audio for the curve modulators.
        /// </summary>
        private VoiceFXInput m_inputEffect;

        private bool m_isFromCommandLine;

        /// <summary>
        /// One control-rate buffer per modulation source. Only sources that some parameter uses get
        /// a buffer; the others stay null.
        /// </summary>
        private float[][] m_modulationBuffers; // Index encodes modulation source
        /// <summary>
        /// Parallel to m_parameters. Entries for parameters that are not number parameters stay 0.
        /// </summary>
        private float[] m_modulationAmount; // Index encodes paramater, value encodes modulation amount
        /// <summary>
        /// Indexed by modulation source. Initialize sets a flag for each source that at least one
        /// number parameter uses.
        /// </summary>
        private bool[] m_modulationFlags; // Whether the modulation is currently used
        /// <summary>
        /// Maps a modulation source index to its key in m_modulators, so the loops can go from an
        /// array index to a dictionary entry.
        /// </summary>
        private string[] m_modulatorKeys;
        /// <summary>
        /// Rebuilt by each Initialize. It holds the enabled instances whose Initialize succeeded,
        /// in m_effects order, and Process runs only these.
        /// </summary>
        private List<VoiceFXEffectInstance> m_activatedInstances;

        /// <summary>
        /// Frames (samples per channel) processed since Initialize. It serves as the clock for
        /// looking up points on a recorded sketch.
        /// </summary>
        private uint m_patchTimestamp = 0;
        /// <summary>
        /// Lower bound for the binary search in ProcessSketchPad. The timestamp only grows, so each
        /// search can start where the previous one ended.
        /// </summary>
        private int m_sketchPadBegin;

        /// <summary>
        /// Frames of fade already applied during a sketch pad release. It is capped at
        /// m_fadeOutLength and reset only by Initialize.
        /// </summary>
        private int m_fadeOutTimeStamp = 0;
        private int m_fadeOutLength;

        /// <summary>
        /// Set in Initialize: two audio blocks for sketch pad playback, otherwise zero.
        /// </summary>
        private uint m_releaseLength;
        /// <summary>
        /// The last buffer handed to Process, kept so Terminate can silence it.
        /// </summary>
        private float[] m_paAudioBuffer;
        /// <summary>
        /// Set by Terminate. After that, Process reports a processed length of zero.
        /// </summary>
        private bool m_hasTerminated;

        /// <summary>
        /// Audio-rate buffer used by Tick when block processing is disabled.
        /// </summary>
        private float[] m_audioBuffer;
        /// <summary>
        /// Position in m_audioBuffer of the next sample Tick returns. It wraps modulo
        /// m_lastProcessedLength.
        /// </summary>
        private int m_TickReadIndex;
        /// <summary>
        /// Length of the block Tick last generated. It stays 0 until Tick has produced a block, and
        /// a zero value makes Tick output silence.
        /// </summary>
        int m_lastProcessedLength;

        #endregion

        #region Properties

        public override Version Version
        {
            get { return new Version(1, 0); }
        }

        public override string Name
        {
            get { return "VoiceFX"; }
        }

        public override string Developer
        {
            get { return "Cylerel"; }
        }

        public override string Description
        {
            get { return "Generate sound based on Voice files."; }
        }

        public override Image ModelIcon
        {
            get { return Resources.GS_BE_ModelIcon_VoiceFXPatch; }
        }

        public override Image ModelPicture
        {
            get { return Resources.GSSMS_Model_VoiceFX_Normal; }
        }

        public Dictionary<string, VoiceFXModulator> Modulators
        {
            get { return m_modulators; }
        }

        public List<VoiceFXEffectInstance> Effects
        {
            get { return m_effects; }
            set { m_effects = value; }
        }

        public override bool HasBlockProcess
        {
            get { return m_hasBlockProcessing; }
            set { m_hasBlockProcessing = value; }
        }

        public override bool DefaultBlockProcess
        {
            get { return true; }
        }

        public bool IsFromSketchPad
        {
            get { return m_isFromSketchPad; }
        }
        public bool IsFromCommandLine
        {
            get { return m_isFromCommandLine; }
        }
        #endregion

        #region Constructor & Initializer

        /// <summary>
        /// Scans every type in the assembly that defines VoiceFXEffectAttribute, skipping the input
        /// and output effects. Each type that carries the attribute is instantiated through its
        /// parameterless constructor, and its Name and Icon properties are read by reflection. Two
        /// effects with the same Name make Dictionary.Add throw, and that surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        static VoiceFXPatch()
        {
            m_s_availableEffects = new Dictionary<string, Type>();
            m_s_effectsIcons = new Dictionary<string, Image>();

            string[] ignoreList = { "VoiceFXInput", "VoiceFXOutput"};

            List<Type> coilTypes = Assembly.GetAssembly(typeof(VoiceFXEffectAttribute)).GetTypes().ToList();

            foreach (Type currType in coilTypes)
            {
                if (ignoreList.Contains(currType.Name))
                    continue;

                if (currType.GetCustomAttributes(typeof(VoiceFXEffectAttribute), false).Length == 0)
                    continue;

                VoiceFXEffectAttribute attribute = currType.GetCustomAttributes(typeof(VoiceFXEffectAttribute), false).First() as VoiceFXEffectAttribute;

                if (attribute == null)
                    continue;

                // The instance exists only to read Name and Icon and is then discarded.
                // Activator.CreateInstance needs a public parameterless constructor.
                var availableEffect = Activator.CreateInstance(currType);
                var effectName = availableEffect.GetType().GetProperty("Name").GetValue(availableEffect, null).ToString();
                m_s_availableEffects.Add(effectName, currType);

                Image effectIcon = availableEffect.GetType().GetProperty("Icon").GetValue(availableEffect, null) as Image;
                if (effectIcon != null)
                    m_s_effectsIcons.Add(effectName, effectIcon);
            }
        }

        /// <summary>
        /// Builds a patch holding only the input and output instances, plus one modulator for each
        /// of the ten sources.
        /// </summary>
        public VoiceFXPatch() : base()
        {
            // Replaces the shared static count manager, so instance counting restarts when a patch
            // is constructed. Read also does this.
            VoiceFXInstanceCountManager.Instance = new VoiceFXInstanceCountManager();

            #region Sketch Pad Initialize

            InitializeSketchPadData();

            #endregion

            m_parameters = new List<Parameter>(2);

            m_effects = new List<VoiceFXEffectInstance>();
            m_effects.Add(VoiceFXEffectInstance.CreateInstance<VoiceFXInput>(this));
            m_effects.Add(VoiceFXEffectInstance.CreateInstance<VoiceFXOutput>(this));

            // Enum names for values 0 to 9 become the modulator keys. Lookups elsewhere by literal
            // strings such as "LFO1" or "SketchPad_X" only work because they match these names.
            m_modulatorKeys = new string[10];
            for (int i = 0; i < 10; ++i)
                m_modulatorKeys[i] = ((VoiceFXParameter.Modulations)i).ToString();

            m_modulators = new Dictionary<string, VoiceFXModulator>();
            // The three sketch pad entries are separate VoiceFXSketchPad objects, so X, Y and
            // pressure each keep their own CurrentSketchValue.
            m_modulators.Add(m_modulatorKeys[(int)VoiceFXParameter.Modulations.LFO1], new VoiceFXLFO());
            m_modulators.Add(m_modulatorKeys[(int)VoiceFXParameter.Modulations.LFO2], new VoiceFXLFO());
            m_modulators.Add(m_modulatorKeys[(int)VoiceFXParameter.Modulations.Envelope1], new VoiceFXEnvelope());
            m_modulators.Add(m_modulatorKeys[(int)VoiceFXParameter.Modulations.Envelope2], new VoiceFXEnvelope());
            m_modulators.Add(m_modulatorKeys[(int)VoiceFXParameter.Modulations.Amplitude], new VoiceFXAmplitudeCurve());
            m_modulators.Add(m_modulatorKeys[(int)VoiceFXParameter.Modulations.Pitch], new VoiceFXPitchCurve());
            m_modulators.Add(m_modulatorKeys[(int)VoiceFXParameter.Modulations.Noisiness], new VoiceFXNoisinessCurve());
            m_modulators.Add(m_modulatorKeys[(int)VoiceFXParameter.Modulations.SketchPad_X], new VoiceFXSketchPad());
            m_modulators.Add(m_modulatorKeys[(int)VoiceFXParameter.Modulations.SketchPad_Y], new VoiceFXSketchPad());
            m_modulators.Add(m_modulatorKeys[(int)VoiceFXParameter.Modulations.SketchPad_Pressure], new VoiceFXSketchPad());

            m_activatedInstances = new List<VoiceFXEffectInstance>();

            // Process raises this event when no activated instance is still processing, except
            // during sketch pad playback.
            m_events.Add(new Event("End of sound", false));

            m_isFromCommandLine = false;
        }

        /// <summary>
        /// The order of steps matters. Instances must be initialized before m_inputEffect is looked
        /// up, and InitializeModulation reads m_inputEffect. If an instance fails to initialize,
        /// playback stops and false is returned, but instances already added stay in
        /// m_activatedInstances until the next call clears the list.
        /// </summary>
        public override bool Initialize(bool bFromSketchPad)
        {
            if (!m_hasBlockProcessing)
            {
                // Only the per-sample Tick path needs its own buffer. In block mode the caller
                // supplies the buffer to Process.
                m_audioBuffer = MakeAudioRateBuffer();
                m_TickReadIndex = 0;
            }

            m_isFromSketchPad = bFromSketchPad;

            KRate_Init();

            GetParametersInfoAndInitialize(true);

            m_activatedInstances.Clear();

            for (int i = 0; i < m_effects.Count; i++)
            {
                VoiceFXEffectInstance instance = m_effects[i];

                if (instance.Enabled)
                {
                    bool success = instance.Initialize(this);
                    if (success)
                        m_activatedInstances.Add(instance);
                    else
                    {
                        IsPlaying = false;
                        return false;
                    }
                }
            }

            // Searches all of m_effects, not only the activated instances, so a disabled input is
            // still found. First throws if there is no input instance.
            m_inputEffect = m_effects.First(effect => effect.Effect is VoiceFXInput).Effect as VoiceFXInput;

            InitializeModulation();

            IsPlaying = true;

            m_patchTimestamp = 0;
            m_sketchPadBegin = 0;

            m_fadeOutTimeStamp = 0;
            // The fade lasts 1% of a second; at a 48000 Hz sample rate that is 480 frames.
            m_fadeOutLength = (int)(Globals.Settings.SampleRate * 0.01f); // 10ms

            // Only sketch pad playback reports a release tail. Its length equals the span of the
            // fade-out that Process applies while Globals.Playback.IsInRelease is set.
            m_releaseLength = m_isFromSketchPad ? (uint)GetAudioBlockSize() * 2 : 0; // Hardcoded to two audio blocks.

            m_hasTerminated = false;

            return true;
        }

        #endregion

        #region Public Methods

        public override float GetDuration()
        {
            return 0;
        }

        public override int GetChannelsNumber()
        {
            // Reports stereo even though Tick writes the same sample to left and right.
            return 2;
        }

        public override uint GetReleaseLength()
        {
            return m_releaseLength;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        public override bool IsProcessing()
        {
            return IsPlaying;
        }

        /// <summary>
        /// Pulls one sample at a time from mono blocks. The index is reduced modulo the last block
        /// length, and whenever it reaches 0 a new block is generated with Process using channel 1.
        /// For example, with 256-sample blocks, index 256 becomes 0 and triggers a new block. On
        /// the first call hasBuffer is computed before Process sets m_lastProcessedLength, so that
        /// call returns silence and the next call reads index 1.
        /// </summary>
        public override void Tick(out float left, out float right)
        {
            bool hasBuffer = m_lastProcessedLength > 0;
            // Reset Index
            m_TickReadIndex = hasBuffer ? m_TickReadIndex - m_TickReadIndex / m_lastProcessedLength * m_lastProcessedLength : 0;

            // Generate new Audio Buffer
            if (m_TickReadIndex == 0 || !hasBuffer)
            {
                if (IsPlaying)
                    Process(m_audioBuffer, 1, out m_lastProcessedLength);
            }

            // Both outputs get the same mono sample.
            left = right = hasBuffer ? m_audioBuffer[m_TickReadIndex] : 0;
            m_TickReadIndex++;
        }

        /// <summary>
        /// Only the size of the binary export is measured, using a default BinaryContext. Because
        /// of that, this call also rebuilds ParameterCurves as a side effect of GetBinaryObject.
        /// </summary>
        public override PatchCost CalculateCost()
        {
            PatchCost cost = new PatchCost();
            BinaryContext context = new BinaryContext();
            
            cost.ModelDataSize = (uint)GetBinaryObject(ref context).Length;

            return cost;
        }

        /// <summary>
        /// The buffer is cleared first, so every early return leaves silence. Modulation runs
        /// before the instances so each instance reads this block's control values. Each instance
        /// processes audioData in place, and the length it reports is passed to the next one. For
        /// sketch pad releases, each frame is scaled by (fadeLength - stamp) / fadeLength. With 480
        /// frames the first frame keeps full level, frame 240 is at 0.5, and every frame from 480
        /// on is silent.
        /// </summary>
        public override void Process(float[] audioData, int channel, out int processedLength)
        {
            m_paAudioBuffer = audioData;
            processedLength = audioData.Length;
            MathUtils.FillArray(audioData, 0.0f);

            if (m_bIsPlaying == false)
                return;

            // Once every activated instance has stopped, playback ends here. Until Initialize runs
            // again, later calls only clear the buffer.
            if (!IsAnyRackProcessing())
            {
                if (Event_IsActivated("End of sound") && !m_isFromSketchPad)
                    RaiseEvent("End of sound", null);

                IsPlaying = false;
                return;
            }

            ProcessMetaParametersAndAutomationCurves();
            ProcessModulation();

            for (int i = 0; i < m_activatedInstances.Count; ++i)
            {
                m_activatedInstances[i].Process(audioData, processedLength, out processedLength, channel, m_controlRateInterval, this);
            }

            // i steps over interleaved frames, so all channels of one frame share one fade
            // amplitude.
            if (m_isFromSketchPad && Globals.Playback.IsInRelease)
            {
                for (int i = 0; i < processedLength; i += channel) {
                    // Fade out amplitude
                    float fadeAmp = (float)(m_fadeOutLength - m_fadeOutTimeStamp) / (float)(m_fadeOutLength);
                    for (int ch = 0; ch < channel; ++ch)
                    {
                        audioData[i + ch] *= fadeAmp;
                    }

                    m_fadeOutTimeStamp++;
                    // The cap holds fadeAmp at 0 after the fade completes, so the gain never goes
                    // negative.
                    m_fadeOutTimeStamp = Math.Min(m_fadeOutTimeStamp, m_fadeOutLength);
                }
            }

            // Counts frames, not samples. For example, 512 interleaved stereo samples add 256.
            m_patchTimestamp += (uint)(processedLength / channel);

            // Set after all processing, so the buffer is still written, but callers are told no
            // samples were produced.
            if (m_hasTerminated)
                processedLength = 0;
        }

        /// <summary>
        /// Does nothing if Process has not run since the last Terminate. Otherwise it silences the
        /// last output buffer and makes Process report zero length from then on.
        /// </summary>
        public override void Terminate()
        {
            if (m_paAudioBuffer != null)
            {
                MathUtils.FillArray(m_paAudioBuffer, 0.0f);
                m_paAudioBuffer = null;
                m_hasTerminated = true;
            }
        }

        /// <summary>
        /// Clears the patch's internal buffers, terminates each activated instance and every
        /// modulator, and drops the modulation arrays and the input reference. Process then needs a
        /// fresh Initialize, because ProcessModulation and InitializeModulation read those fields.
        /// </summary>
        private void TerminateEffects()
        {
            ClearPatchInternalBuffers();

            foreach (VoiceFXEffectInstance instance in m_activatedInstances)
            {
                instance.Terminate();
            }
            m_activatedInstances.Clear();

            foreach (VoiceFXModulator modulator in m_modulators.Values)
                modulator.Terminate();

            m_modulationBuffers = null;
            m_modulationFlags = null;
            m_modulationAmount = null;

            m_inputEffect = null;
        }

        /// <summary>
        /// Returns true at the first instance that is both enabled and processing. An empty list
        /// gives false, and a null entry ends the scan with false even if a later instance is still
        /// processing.
        /// </summary>
        private bool IsAnyRackProcessing()
        {
            foreach (VoiceFXEffectInstance instance in m_activatedInstances)
            {
                if (instance == null)
                    return false;

                if (instance.IsProcessing && instance.Enabled)
                    return true;
            }
            return false;
        }

        #region Modulation

        /// <summary>
        /// First marks which sources are used. Then it updates only the used analysis curves with
        /// the input effect's settings and audio, so unused curves skip their analysis. It seeds
        /// the sketch values, and finally allocates a buffer and calls Initialize only for used
        /// sources. UpdateSettings therefore always comes before the modulator's Initialize.
        /// </summary>
        private void InitializeModulation()
        {
            int modulatorCount = 10;

            m_modulationFlags = new bool[modulatorCount+1]; // Plus one for none type
            foreach (Parameter param in m_parameters)
            {
                if (param is VoiceFXNumberParameter)
                {
                    VoiceFXNumberParameter paramOut = param as VoiceFXNumberParameter;
                    int modSource = (int)paramOut.ModulationSource;
                    m_modulationFlags[modSource] = true;
                }
            }

            if (m_modulationFlags[(int)VoiceFXParameter.Modulations.Amplitude])
                (m_modulators[m_modulatorKeys[(int)VoiceFXParameter.Modulations.Amplitude]] as VoiceFXAmplitudeCurve).UpdateSettings(m_inputEffect.AmplitudeAnalysisSetting, m_inputEffect.InputAudio);
            if (m_modulationFlags[(int)VoiceFXParameter.Modulations.Pitch])
                (m_modulators[m_modulatorKeys[(int)VoiceFXParameter.Modulations.Pitch]] as VoiceFXPitchCurve).UpdateSettings(m_inputEffect.PitchAnalysisSetting, m_inputEffect.InputAudio);
            if (m_modulationFlags[(int)VoiceFXParameter.Modulations.Noisiness])
                (m_modulators[m_modulatorKeys[(int)VoiceFXParameter.Modulations.Noisiness]] as VoiceFXNoisinessCurve).UpdateSettings(m_inputEffect.NoisinessAnalysisSetting, m_inputEffect.InputAudio);

            SetupSketchPadModulationValues();

            // Buffers exist only for the ten real sources, so GetModulationValues also checks for
            // null.
            m_modulationBuffers = new float[modulatorCount][];
            for (int i = 0; i < modulatorCount; ++i)
            {
                if (m_modulationFlags[i])
                {
                    m_modulationBuffers[i] = MakeControlRateBuffer();

                    m_modulators[m_modulatorKeys[i]].Initialize();
                }
            }

            // Copies each number parameter's modulation amount once per Initialize. Changes to the
            // parameter after that take effect only on the next Initialize.
            m_modulationAmount = new float[m_parameters.Count];
            for (int i = 0; i < m_parameters.Count; i++)
            {
                if (m_parameters[i] is VoiceFXNumberParameter)
                {
                    VoiceFXNumberParameter nParam = m_parameters[i] as VoiceFXNumberParameter;
                    m_modulationAmount[i] = nParam.ModulationAmount;
                }
            }
        }

        /// <summary>
        /// The playback position is read once and shared by every modulator for this block. Sketch
        /// values are updated before the modulators run, so the sketch pad modulators output the
        /// current position.
        /// </summary>
        private void ProcessModulation()
        {
            // Update input parameters
            double position = m_inputEffect.PlaybackPosition;

            ProcessSketchPad();

            int modulatorCount = 10;
            for (int i = 0, length = modulatorCount; i < length; ++i)
            {
                if (m_modulationFlags[i])
                    m_modulators[m_modulatorKeys[i]].Process(m_modulationBuffers[i], position, m_controlRateInterval);
            }
        }

        /// <summary>
        /// Sets the starting sketch values. Live playback uses the stylus state, and Y is inverted
        /// so that a lower PositionY gives a higher value. Otherwise the first point of the first
        /// recorded curve is used, or zeros if that curve is empty, with Y inverted as 1 - posY.
        /// All values end up in [0, 1].
        /// </summary>
        private void SetupSketchPadModulationValues()
        {
            // Update from sketch pad values
            if (m_isFromSketchPad)
            {
                (m_modulators["SketchPad_X"] as VoiceFXSketchPad).CurrentSketchValue = Math.Max(Math.Min(PositionX, 1.0f), 0.0f);
                (m_modulators["SketchPad_Y"] as VoiceFXSketchPad).CurrentSketchValue = Math.Max(Math.Min(1.0f - PositionY, 1.0f), 0.0f);
                (m_modulators["SketchPad_Pressure"] as VoiceFXSketchPad).CurrentSketchValue = Math.Max(Math.Min(Pressure, 1.0f), 0.0f);
            }
            else if (ParameterCurves.Count > 0)
            {
                float posX = 0, posY = 0, pressure = 0;

                List<ParameterCurvePoint> parameterCurvePointList = ParameterCurves.First().ParameterCurvePoints;
                if (parameterCurvePointList.Count > 0)
                {
                    ParameterCurvePoint p = parameterCurvePointList.First();
                    posX = Math.Max(Math.Min(p.PosX, 1.0f), 0.0f);
                    posY = Math.Max(Math.Min(p.PosY, 1.0f), 0.0f);
                    pressure = Math.Max(Math.Min(p.Pressure, 1.0f), 0.0f);
                }
                (m_modulators["SketchPad_X"] as VoiceFXSketchPad).CurrentSketchValue = posX;
                (m_modulators["SketchPad_Y"] as VoiceFXSketchPad).CurrentSketchValue = 1.0f - posY;
                (m_modulators["SketchPad_Pressure"] as VoiceFXSketchPad).CurrentSketchValue = pressure;
            }
        }

        /// <summary>
        /// Live playback copies the clamped stylus state, as in SetupSketchPadModulationValues. For
        /// a recorded curve, the search leaves begin at the last point whose Time is at or before
        /// m_patchTimestamp and interpolates toward the next point. For example, with times 0, 100
        /// and 200 and a timestamp of 150, begin becomes 1 and end becomes 2, so t = 50 / 100 =
        /// 0.5. At a timestamp of 300, both indices clamp to 2, so t = 0 and the last point is
        /// held.
        /// </summary>
        private void ProcessSketchPad()
        {
            // Update from sketch pad values
            if (m_isFromSketchPad)
            {
                (m_modulators["SketchPad_X"] as VoiceFXSketchPad).CurrentSketchValue = Math.Max(Math.Min(PositionX, 1.0f), 0.0f);
                (m_modulators["SketchPad_Y"] as VoiceFXSketchPad).CurrentSketchValue = Math.Max(Math.Min(1.0f - PositionY, 1.0f), 0.0f);
                (m_modulators["SketchPad_Pressure"] as VoiceFXSketchPad).CurrentSketchValue = Math.Max(Math.Min(Pressure, 1.0f), 0.0f);
            }
            else if (ParameterCurves.Count > 0) // Pre-recorded sketch
            {
                uint timestamp = m_patchTimestamp;

                List<ParameterCurvePoint> parameterCurvePointList = ParameterCurves.First().ParameterCurvePoints;
                if (parameterCurvePointList.Count > 0)
                {
                    // Binary search
                    int begin = m_sketchPadBegin;
                    int end = parameterCurvePointList.Count;
                    int middle;
                    while (end > begin + 1)
                    {
                        middle = (begin + end) / 2;
                        if (parameterCurvePointList[middle].Time <= timestamp)
                            begin = middle;
                        else
                            end = middle;
                    }
                    m_sketchPadBegin = begin;

                    // end can equal Count when begin is the last point, so both indices are
                    // clamped to the last valid index before use.
                    int safeEnd = parameterCurvePointList.Count - 1;
                    int safeEnd2 = Math.Min(end, safeEnd);
                    int safebegin2 = Math.Min(begin, safeEnd);

                    
                    ParameterCurvePoint p1 = parameterCurvePointList[safeEnd2];  // Final point for interpolation
                    ParameterCurvePoint p2 = parameterCurvePointList[safebegin2];  // First Point for interpolation

                    uint timestamp1 = p1.Time;
                    uint timestamp2 = p2.Time;

                    // When both indices are the same point there is no segment, and t = 0 avoids
                    // dividing by zero.
                    float t = (safeEnd2 != safebegin2) ? (float)(timestamp - timestamp2) / (float)(timestamp1 - timestamp2) : 0;


                    float x1 = Math.Max(Math.Min(p1.PosX, 1.0f), 0.0f);
                    float x2 = Math.Max(Math.Min(p2.PosX, 1.0f), 0.0f);

                    // Y is inverted before clamping, the same way the live branch does it.
                    float y1 = Math.Max(Math.Min(1.0f - p1.PosY, 1.0f), 0.0f);
                    float y2 = Math.Max(Math.Min(1.0f - p2.PosY, 1.0f), 0.0f);

                    float v1 = Math.Max(Math.Min(p1.Pressure, 1.0f), 0.0f);
                    float v2 = Math.Max(Math.Min(p2.Pressure, 1.0f), 0.0f);

                    (m_modulators["SketchPad_X"] as VoiceFXSketchPad).CurrentSketchValue = Interpolation.Linear(x2, x1, t);
                    (m_modulators["SketchPad_Y"] as VoiceFXSketchPad).CurrentSketchValue = Interpolation.Linear(y2, y1, t);
                    (m_modulators["SketchPad_Pressure"] as VoiceFXSketchPad).CurrentSketchValue = Interpolation.Linear(v2, v1, t);


                }
            }
        }

        /// <summary>
        /// Returns with the buffer untouched for parameter index -1, a parameter that is not a
        /// number parameter, source None, or a source with no buffer. Otherwise each value goes
        /// into the inner domain, is lowered by the amount (but not below 0), gets the modulator
        /// sample times margin = min(2 × amount, 1) added, and is converted back. For example, with
        /// amount 0.25 the margin is 0.5; an inner value of 0.6 gives 0.35, and a modulator sample
        /// of 0.4 makes the result 0.55. The modulator buffer is read at the same index, so it must
        /// be at least as long as controlRateBuffer.
        /// </summary>
        public void GetModulationValues(GeneralParameterInfo parameterInfo, float[] controlRateBuffer)
        {
            if (parameterInfo.ParameterIndex == -1)
                return;

            VoiceFXNumberParameter parameter = m_parameters[parameterInfo.ParameterIndex] as VoiceFXNumberParameter;

            if (parameter == null)
                return;

            VoiceFXNumberParameter paramOut = parameter;

            if (paramOut == null || paramOut.ModulationSource == VoiceFXParameter.Modulations.None)
                return;

            float[] modulationBuffer = m_modulationBuffers[(int)paramOut.ModulationSource];

            if (modulationBuffer == null)
                return;

            NumberParameter.Scale scale = paramOut.Scale;
            float minValue = paramOut.MinValue;
            float maxValue = paramOut.MaxValue;

            float modulationAmount = m_modulationAmount[parameterInfo.ParameterIndex];

            float margin = Math.Min(modulationAmount * 2, 1);

            for (int i = 0; i < controlRateBuffer.Length; i++)
            {
                // delayed value
                float delayedValue = AudioUtils.DisplayValueToInnerValue(controlRateBuffer[i], scale, minValue, maxValue) - modulationAmount;
                delayedValue = Math.Max(delayedValue, 0);

                // actual 'safe' value
                float value = modulationBuffer[i] * margin + delayedValue;

                // Update Control Rate Buffer
                controlRateBuffer[i] = AudioUtils.InnerValueToDisplayValue(value, scale, minValue, maxValue);
            }
        }

        #endregion

        /// <summary>
        /// Uses the hash code of the first input effect's "Sample" parameter as a seed. First
        /// throws if there is no input instance.
        /// </summary>
        public int GetSeedFromInputRack()
        {
            return m_effects.First(effect => effect.Effect is VoiceFXInput).Effect.Parameters["Sample"].GetHashCode();
        }

        /// <summary>
        /// Expects "&lt;effect name&gt; &lt;n&gt;" and returns the n-th instance, counting from 1,
        /// whose effect Name matches the text before the last space. For example, "X 2" returns the
        /// second instance of effect X. Returns null if there are too few matches. A name with no
        /// space or a suffix that is not a number makes Substring or Convert throw.
        /// </summary>
        public VoiceFXEffectInstance GetEffectInstance(string name)
        {
            string effectName =  name.Substring(0, name.LastIndexOf(' '));
            uint effectIndex = Convert.ToUInt32(name.Substring(name.LastIndexOf(' ') + 1));
            uint count = 0;
            foreach (VoiceFXEffectInstance instance in m_effects)
            {
                if (instance.Effect.Name == effectName)
                    ++count;

                if (count == effectIndex)
                    return instance;
            }

            return null;
        }

        /// <summary>
        /// Writes, in order: the version, the common patch objects, the two LFOs and two envelopes
        /// (no other modulators), the effect count and each instance in list order, and the
        /// parameter curves. It then aligns to the context alignment and writes the assets. The
        /// reader has to follow this same order, using the byte order chosen from
        /// context.Endianness.
        /// </summary>
        public override byte[] GetBinaryObject(ref BinaryContext context)
        {
            uint alignment = context.Alignment;

            using (MemoryStream stream = new MemoryStream())
            {
                EndianBitConverter converter = null;

                if (context.Endianness == Endianness.BigEndian)
                    converter = new BigEndianBitConverter();
                else
                    converter = new LittleEndianBitConverter();

                EndianBinaryWriter writer = new EndianBinaryWriter(converter, stream);



                writer.Write((uint)Version.Major);
                writer.Write((uint)Version.Minor);

                WriteBinaryCommonObjects(ref writer, ref context);

                // MODULATORS
                m_modulators["LFO1"].WriteBinaryData(ref writer, ref context);
                m_modulators["LFO2"].WriteBinaryData(ref writer, ref context);
                m_modulators["Envelope1"].WriteBinaryData(ref writer, ref context);
                m_modulators["Envelope2"].WriteBinaryData(ref writer, ref context);

                // VOICE FX EFFECTS
                writer.Write((uint)m_effects.Count);
                foreach (VoiceFXEffectInstance instance in m_effects)
                {
                    instance.WriteBinaryData(ref writer, ref context);
                }

                // Parameter Curves
                ParameterCurves = SketchPadUtils.BuildParameterCurveListForBank(this);

                // ParameterCurves has just been rebuilt from the sketch pad by the line above, so
                // the export always has fresh curves. Playback that reads ParameterCurves later
                // sees the rebuilt list.
                writer.Write((uint)ParameterCurves.Count);
                foreach (ParameterCurve parameterCurve in ParameterCurves)
                {
                    parameterCurve.WriteBinary(ref writer, ref context);
                }




                // Align for resource writting
                writer.AlignToWord(alignment);
                WriteBinaryAssets(ref writer, ref context);

                writer.Close();

                return stream.ToArray();
            }
        }

        #endregion

        #region Serialization & Deserialization

        /// <summary>
        /// Parameters are swapped for an empty list while the general data is written, so no
        /// parameters appear there. They are stored under their owning effects instead, and Read
        /// rebuilds m_parameters from those effects with SyncParametersInThePatch.
        /// </summary>
        public override bool Write(string path)
        {
            XmlTextWriter patchFileWriter = null;

            // Creates the XML header
            if (!XmlUtils.CreatePatchXmlWriter(path, GetType().Name, new Version(Version.Major, Version.Minor, 0, 0), out patchFileWriter))
                return false;

            // Write the general patch info (version, simulator parameter, etc.)
            // calls base.Write() in the background
            List<Parameter> keepList = m_parameters;
            m_parameters = new List<Parameter>();
            WriteGeneralPatchData(ref patchFileWriter);
            m_parameters = keepList;
            keepList = null;

            // Write the modulator data
            patchFileWriter.WriteStartElement("Modulators");

            // All ten modulators are written here, but Read only reads back the LFOs and
            // envelopes.
            foreach(var module in m_modulators)
            {
                patchFileWriter.WriteStartElement("Modulator");
                XmlUtils.WriteElement("Name", module.Key);

                patchFileWriter.WriteStartElement("Parameters");
                foreach (Parameter param in module.Value.Parameters.Values)
                    param.Write(ref patchFileWriter);
                patchFileWriter.WriteEndElement();

                patchFileWriter.WriteEndElement();
            }

            patchFileWriter.WriteEndElement();

            // Write the effect instance with the effect data in cascade
            patchFileWriter.WriteStartElement("EffectInstances");
            // Read sizes its instance array from this count.
            patchFileWriter.WriteAttributeString("Count", m_effects.Count.ToString());

            int index = 0;
            foreach (VoiceFXEffectInstance instance in m_effects)
            {
                patchFileWriter.WriteStartElement("EffectInstance");

                XmlUtils.WriteElement("Id", instance.ID.ToString());
                XmlUtils.WriteElement("Name", instance.Name);
                // The list position. Read uses it as an array index to restore the order.
                XmlUtils.WriteElement("Order", (index++).ToString(CultureInfo.InvariantCulture));
                XmlUtils.WriteElement("Enabled", instance.Enabled.ToString(CultureInfo.InvariantCulture));

                VoiceFXEffect effect = instance.Effect;
                patchFileWriter.WriteStartElement("Effect");
                // The class name, not the effect's Name. ReadEffect finds the type by class name
                // and reads it as the node's first attribute, so Type must stay the first
                // attribute written.
                patchFileWriter.WriteAttributeString("Type", effect.GetType().Name);
                XmlUtils.WriteElement("Name", effect.Name);

                patchFileWriter.WriteStartElement("Parameters");
                foreach (var p in effect.Parameters)
                    p.Value.Write(ref patchFileWriter);
                patchFileWriter.WriteEndElement();

                patchFileWriter.WriteEndElement();
                patchFileWriter.WriteEndElement();
            }

            patchFileWriter.WriteEndElement();

            // Write Skecth Pad data
            XmlUtils.WriteSketchPadData(ref patchFileWriter, this, m_bVariationEnabled, SketchPadMinY, SketchPadMaxY, Ink);

            XmlUtils.WriteEndPatchXmlFile(ref patchFileWriter);
            return true;
        }

        /// <summary>
        /// Any exception makes the method return false, with the patch partly loaded. The type
        /// table here is keyed by class name and, unlike AvailableEffects, includes the input and
        /// output effects. Modulators are read into the existing objects, and unknown modulator
        /// names are ignored. The parameter list is emptied while the instances load and rebuilt at
        /// the end from the loaded effects.
        /// </summary>
        public override bool Read(Stream stream, string path, LoadingSource source = LoadingSource.GUI)
        {
            try
            {
                // Any source other than the GUI counts as a command-line load.
                m_isFromCommandLine = source != LoadingSource.GUI;

                // Load the XML document
                XmlDocument patchFile = new XmlDocument();

                if (stream != null)
                    patchFile.Load(stream);
                else
                    patchFile.Load(path);

                // Get the general patch parameters
                ReadGeneralPatchData(patchFile, path);

                // Get the available effects types
                Assembly assemb = Assembly.GetAssembly(typeof(VoiceFXEffectAttribute));
                Dictionary<string, Type> typeDic = new Dictionary<string, Type>();
                if (assemb != null)
                {
                    foreach (Type currType in assemb.GetTypes())
                    {
                        if (currType.GetCustomAttributes(typeof(VoiceFXEffectAttribute), false).Length == 0)
                            continue;

                        // Two attributed types with the same class name would make Add throw, and
                        // Read then returns false.
                        typeDic.Add(currType.Name, currType);
                    }
                }

                // Read Modulators
                foreach (XmlNode moduleNode in patchFile.SelectSingleNode("//Modulators").ChildNodes)
                {
                    string modName = moduleNode.SelectSingleNode("Name").Attributes["value"].Value;
                    if (modName == "LFO1")
                    {
                        ReadParameters(moduleNode, m_modulators["LFO1"]);
                    }
                    else if (modName == "LFO2")
                    {
                        ReadParameters(moduleNode, m_modulators["LFO2"]);
                    }
                    else if (modName == "Envelope1")
                    {
                        ReadParameters(moduleNode, m_modulators["Envelope1"]);
                    }
                    else if (modName == "Envelope2")
                    {
                        ReadParameters(moduleNode, m_modulators["Envelope2"]);
                    }
                }

                // This check comes after the modulators have already been updated from the file.
                if (typeDic.Count == 0)
                    return false;

                // Counting restarts so that instances created from the file are counted from zero.
                VoiceFXInstanceCountManager.Instance = new VoiceFXInstanceCountManager();

                XmlNode instancesNode = patchFile.SelectSingleNode("//EffectInstances");
                uint instanceCount = Convert.ToUInt32(instancesNode.Attributes["Count"].Value, CultureInfo.InvariantCulture);
                m_parameters.Clear();
                // The array is sized from the Count attribute and filled by Order. An Order
                // outside that range throws and Read returns false. A skipped or unknown effect
                // leaves a null slot, which is not added to m_effects.
                VoiceFXEffectInstance[] effectInstances = new VoiceFXEffectInstance[instanceCount];
                foreach (XmlNode instanceNode in instancesNode.ChildNodes)
                {
                    int order = Convert.ToInt32(instanceNode.SelectSingleNode("Order").Attributes["value"].Value, CultureInfo.InvariantCulture);
                    VoiceFXEffect effect = ReadEffect(instanceNode.SelectSingleNode("Effect"), typeDic);
                    if (effect != null)
                    {
                        effectInstances[order] = ReadEffectInstance(effect, instanceNode);
                    }
                }

                // The old instances are replaced only after all instance nodes have been read, so
                // a failure above leaves m_effects as it was.
                m_effects.Clear();
                m_effects.Capacity = effectInstances.Length;
                foreach (VoiceFXEffectInstance effectInstance in effectInstances)
                    if (effectInstance != null)
                        m_effects.Add(effectInstance);


                ISketchPadData sketchPadData = this;

                // Reads the sketch pad data into this patch through its ISketchPadData interface
                // and also updates m_bVariationEnabled.
                XmlUtils.ReadSketchPadData(patchFile, ref sketchPadData, ref m_bVariationEnabled, source);

                // Must run after m_effects is filled, because it builds m_parameters from the
                // instances.
                SyncParametersInThePatch(); // Sync the parameters to this Patch
            }

            catch (Exception)
            {
                return false;
            }

           return true;
        }

        /// <summary>
        /// Collects the values of string parameters that are wave, file or patch read paths. It
        /// reads m_parameters, so it only sees the effects' parameters after
        /// SyncParametersInThePatch has run.
        /// </summary>
        public override List<string> GetExternalAssetsPaths()
        {
            List<string> paths = new List<string>();

            foreach (Parameter param in m_parameters)
            {
                VoiceFXStringParameter sParam = param as VoiceFXStringParameter;
                if (sParam != null)
                {
                    if (sParam.StringType == StringType.WaveFileReadPath ||
                        sParam.StringType == StringType.FileReadPath ||
                        sParam.StringType == StringType.PatchFileReadPath)
                    {
                        paths.Add((string)sParam.Value);
                    }
                }
            }
            return paths;
        }

        /// <summary>
        /// Restores the saved ID by setting the private m_guid field through reflection, so the
        /// instance keeps its identity across save and load. An Id that is not a valid GUID makes
        /// the Guid constructor throw. A missing or unparseable Enabled value means enabled.
        /// </summary>
        private VoiceFXEffectInstance ReadEffectInstance(VoiceFXEffect effect, XmlNode node)
        {
            VoiceFXEffectInstance instance = new VoiceFXEffectInstance(effect);
            instance.GetType().GetField("m_guid", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetField | BindingFlags.GetField).SetValue(instance, new Guid(XmlUtils.GetParameter(node, "Id", "value")));

            bool isEnabled = true;
            if (node.SelectSingleNode("Enabled") != null)
            {
                if (bool.TryParse(XmlUtils.GetParameter(node, "Enabled", "value"), out isEnabled))
                {
                    instance.Enabled = isEnabled;
                }
                else
                {
                    instance.Enabled = true;
                }
            }
            else
            {
                instance.Enabled = true;
            }

            return instance;
        }

        /// <summary>
        /// Returns null for a type name not in the table, so that instance is left out. A created
        /// effect has its parameters read. Then every number parameter's random range data for
        /// RandomPlay is written back through SetValueToRandomRangeData. Effects that process
        /// external audio refresh their WAV file manager after their parameters are loaded.
        /// </summary>
        private VoiceFXEffect ReadEffect(XmlNode node, Dictionary<string, Type> typeDic)
        {
            string typeName = node.Attributes[0].Value;

            //remove rack properly
            if(!typeDic.ContainsKey(typeName))
                return null;

            VoiceFXEffect effect = Activator.CreateInstance(typeDic[typeName]) as VoiceFXEffect;

            if (effect != null)
            {
                ReadParameters(node, effect);

                foreach (var param in effect.Parameters)
                {
                    NumberParameter p = param.Value as NumberParameter;
                    if (p != null)
                    {
                        RandomRangeData rrandata = p.GetRandomRangeData(RandomPlay);
                        effect.SetValueToRandomRangeData(param.Key, rrandata.Value, rrandata.MinRandomRange, rrandata.MaxRandomRange);
                    }
                }
            }

            IExternalAudioProcessable audioEffect = effect as IExternalAudioProcessable;
            if (audioEffect != null)
            {
                audioEffect.UpdateWAVFileManager();
            }

            return effect;
        }

        /// <summary>
        /// Parameters are matched by the first attribute of each XML node. Names the effect does
        /// not define are ignored, and each parameter read gets the effect's Name as its prefix.
        /// </summary>
        private void ReadParameters(XmlNode node, VoiceFXEffect effect)
        {
            foreach (XmlNode pNode in node.SelectSingleNode("Parameters"))
            {
                if (effect.Parameters.ContainsKey(pNode.Attributes[0].Value))
                {
                    Parameter param = effect.Parameters[pNode.Attributes[0].Value];
                    param.Read(pNode);
                    param.Prefix = effect.Name;
                }
            }
        }

        /// <summary>
        /// Same matching as the effect overload, but the prefix is the modulator's Name.
        /// </summary>
        private void ReadParameters(XmlNode node, VoiceFXModulator modulator)
        {
            foreach (XmlNode pNode in node.SelectSingleNode("Parameters"))
            {
                if (modulator.Parameters.ContainsKey(pNode.Attributes[0].Value))
                {
                    Parameter param = modulator.Parameters[pNode.Attributes[0].Value];
                    param.Read(pNode);
                    param.Prefix = modulator.Name;
                }
            }
        }

        /// <summary>
        /// Cleans all the parameters and regenerates entirely based on the 
        /// current state of the VoiceFX Patch. Used to sync the parameters 
        /// </summary>
        public void SyncParametersInThePatch()
        {
            // A fresh list is filled in m_effects order, so each parameter's index follows the
            // effect order. GetModulationValues and m_modulationAmount use these indices, so
            // Initialize must run again after this is called.
            m_parameters = new List<Parameter>();
            m_effects.ForEach(instance => instance.AddParametersToPatch(this));
        }

        #endregion

        #region SketchPad Stuff

        #region SketchPad Settings

        public Microsoft.Ink.Ink Ink { get; set; }

        public List<Stroke> Strokes { get; set; }

        public List<ParameterCurve> ParameterCurves { get; set; }

        public bool IsAmpModulatedByEnvelope { get; set; }

        public bool IsAmpModulatedByPressure { get; set; }

        public bool IsAmpModulatedByLFO { get; set; }

        public bool IsPanModulatedByX { get; set; }

        public float SketchPadMinY { get; set; }

        public float SketchPadMaxY { get; set; }

        public float SketchPadYRangeMax { get; set; }

        public float SketchPadYRangeMin { get; set; }

        public uint SketchPadStrokeIndex { get; set; }

        public float SpectrumIndex { get; set; }

        public float SpectrumIncrement { get; set; }

        public float PositionX { get; set; }

        /// <summary>
        /// Stored as given. The modulation code inverts it (1 - PositionY) and clamps it to [0, 1].
        /// </summary>
        public float PositionY { get; set; }

        public float Pressure { get; set; }

        public int ComboBoxIndex { get; set; }

        public SketchPadUserBackgroundImageData[] UserBackGroundImageData { get; set; }

        public int SelectedUserBackgroundIndex { get; set; }

        public Image StretchedUserBackgroundImage { get; set; }

        public Color StrokeColor { get; set; }

        public Size SketchPadSize { get; set; }

        public PointF SketchPadDPI { get; set; }

        public StrokeSources[] StrokeSources { get; set; }

        #endregion

        /// <summary>
        /// Sets the sketch pad position and pressure from the stylus.
        /// </summary>
        /// <param name="posX">Position X</param>
        /// <param name="posY">Position Y</param>
        /// <param name="pressure">Pressure</param>
        public void SetSketchPadParameterFromStylus(float posX, float posY, float pressure)
        {
            // Only stores the values. Process picks them up through ProcessSketchPad on the next
            // block when playing from the sketch pad.
            PositionX = posX;
            PositionY = posY;
            Pressure = pressure;
        }

        /// <summary>
        /// Set parameter curve.
        /// </summary>
        /// <param name="parameterCurves">Parameter curve list to apply.</param>
        public void SetSketchPadParameterCurves(List<ParameterCurve> parameterCurves)
        {
            ParameterCurves = parameterCurves;
        }

        /// <summary>
        /// Always sets a fixed range of -2400 to 2400.
        /// </summary>
        public void SetSketchPadYRange()
        {
            SketchPadYRangeMax = 2400;
            SketchPadYRangeMin = -2400;
        }

        /// <summary>
        /// Pre-initializes the variables that are needed for the SketchPad code.
        /// </summary>
        private void InitializeSketchPadData()
        {
            // All sketch pad modulation switches start enabled.
            IsAmpModulatedByEnvelope = true;
            IsAmpModulatedByLFO = true;
            IsAmpModulatedByPressure = true;
            IsPanModulatedByX = true;

            SetSketchPadYRange();

            SketchPadMinY = 0;
            SketchPadMaxY = 1;

            SpectrumIndex = 0;
            SpectrumIncrement = 1;

            PositionX = 0;
            PositionY = 0;
            Pressure = 0;

            Ink = new Ink();
            Strokes = new List<Stroke>();

            StrokeColor = Color.Purple;

            // Sized to the selector's maximum picture count. The slots stay null until images are
            // assigned.
            UserBackGroundImageData = new SketchPadUserBackgroundImageData[SketchPadBackgroundSelector.MaxPictures];

            SketchPadSize = Size.Empty;
        }

        #endregion
    }
}
