/*
 * Generates bullet casing impact sounds as a polyphonic module: each trigger builds a new
 * BulletCaseImpacts model from plugged or random amplitude and size plus random decay, elasticity
 * and acceleration, then starts a BulletsVoice that plays it. The cartridge type and the start
 * delay are drawn once in Initialize and shared by every voice until Initialize runs again. Each
 * Process call writes one mixed value to output slot 0 and a stop trigger to slot 1. The module
 * keeps no time counter and passes none to its voices.
 */
using System;
using System.Drawing;

using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// BulletCasing module
    /// </summary>
    [ModuleAttribute(ModuleType.AudioGenerator)]
    class BulletCasing : PolyphonicModule
    {
        /// <summary>
        /// Loaded once for the type and shared by every instance as its icon.
        /// </summary>
        private static readonly Bitmap ICON = Resources.GSMI_BulletCasing;
        private float m_trigger;
        private bool m_bTriggered;
        /// <summary>
        /// Chosen by Initialize from a random index of the Cartridge parameter and applied to every
        /// voice started afterwards.
        /// </summary>
        private BulletCaseImpacts.Cartridge m_cartridge;
        /// <summary>
        /// Start delay, converted from milliseconds to samples in Initialize; every voice waits
        /// this long before producing sound.
        /// </summary>
        private uint m_initialDelayInSamples;

        /// <summary>
        /// Voice that plays one BulletCaseImpacts model, emitting silence for a fixed number of
        /// samples before the model starts.
        /// </summary>
        private class BulletsVoice : Voice
        {
            private BulletCaseImpacts m_impacts;
            private uint m_timeStamp;
            private uint m_initialDelayInSamples;

            /// <summary>
            /// The cartridge preset is applied to the impacts object before its Initialize call; an
            /// unmatched cartridge value leaves the object as the caller configured it.
            /// </summary>
            public void UpdateParameters(BulletCaseImpacts impacts, BulletCaseImpacts.Cartridge cartridge,uint initialDelayInSamples)
            {
                m_impacts = impacts;
                // Resets the delay counter so each new set of parameters waits the full delay
                // again.
                m_timeStamp = 0;
                m_initialDelayInSamples = initialDelayInSamples;
                switch(cartridge)
                {
                    case BulletCaseImpacts.Cartridge._22:
                        m_impacts.Make22inch();
                        break;
                    case BulletCaseImpacts.Cartridge._9MM:
                        m_impacts.Make9mmX19mm();
                        break;
                    case BulletCaseImpacts.Cartridge._357:
                        m_impacts.Make357Inch();
                        break;
                    case BulletCaseImpacts.Cartridge._556:
                        m_impacts.MakeNATO556() ;
                        break;
                    case BulletCaseImpacts.Cartridge._762:
                        m_impacts.MakeNATO762();
                        break;
                    case BulletCaseImpacts.Cartridge.shotgun:
                        m_impacts.MakeShotgun();
                        break;
                    default:
                        break;
                }

                m_impacts.Initialize();
            }

            public override void Init()
            {
            }

            public override void Terminate()
            { 
            }

            /// <summary>
            /// Returns true if voice is done.
            /// </summary>
            /// <returns>true if voice is done</returns>
            public override bool IsDone()
            {
                // Only the impacts model decides when the voice ends; the delay counter plays no
                // part in it.
                return m_impacts.IsDone();
            }

            /// <summary>
            /// Process voice for one sample.
            /// </summary>
            /// <returns>current sample</returns>
            public override float Process()
            {
                // Once the counter reaches the delay it stops increasing and every call ticks the
                // model. A delay of 0 ticks the model on the first call; a delay of 3 gives
                // silence for calls 1 to 3 and model output from call 4.
                if (m_timeStamp >= m_initialDelayInSamples)
                {
                    return m_impacts.Tick();
                }
                ++m_timeStamp;
                return 0.0f;
            }
        }

        //construction
        public BulletCasing()
        {
            //general module stuff
            m_name = "Bullet Casing";
            m_bIsDurationModifier = true; //the soundgenerator writes into the single sequencer channel
            m_size = DEFAULT_SIZE;
            // Widens the module by 40 beyond the default size.
            m_size.Width += 40f;
            m_bitmap = ICON;
            //plugs
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
            // Process reads this size plug through the LowPitch input index.
            m_inputDefs.Add("size", new ModulePlug("size", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0.0f)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(1.0f / 3.0f, 1.0f)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(2.0f / 3.0f, 1.0f)));
            //parameters
            m_parameters.Add("Cartridge", new EnumParameter("Cartridge", "the cartridge", "mm", 0, BulletCaseImpacts.CartridgeName, Parameter.Flags.Random));
            // Size is a percentage from 50 to 200; Process scales it by 0.01 and subtracts it from
            // 2.5 to get the pitch.
            m_parameters.Add("Size", new NumberParameter("Size", "resize the bullet", "%", 100f, 50f, 200f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Bullets amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            // Decay is in dB from -60 to 0 and is converted to a linear factor each time a casing
            // is triggered.
            m_parameters.Add("Decay", new NumberParameter("Decay", "min amplitude of a voice", "dB", -40, -60, 0, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, Parameter.Flags.Random));
            m_parameters.Add("Elasticity", new NumberParameter("Elasticity", "elasticity", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Acceleration", new NumberParameter("Acceleration", "acceleration", "%", 0f, -100.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Initial delay", new NumberParameter("Initial delay", "Initial delay", "ms", 0f, 0.0f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            CreateParameterNameList();
            //done
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        /// <summary>
        /// Whether this module is infinite
        /// </summary>
        public override bool IsInfinite()
        {
            return false;
        }

        /// <summary>
        /// Initalize the module: called once before processing audio
        /// </summary>
        public override void Initialize()
        {
            //initialize the bulletCasing                    
            m_bTriggered = false; //don't retrigger
            m_isProcessing = false; //there was no note triggered yet, no processing has happened yet
            // Clearing the trigger keeps a leftover value from starting a casing on the first
            // Process call.
            m_trigger = 0; //reset trigger
            //set preferences
            m_cartridge = (BulletCaseImpacts.Cartridge)((EnumParameter)m_parameters["Cartridge"]).GetRandomValueIndex();
            // The delay is milliseconds times SampleRate times 0.001, plus 0.5 so that the cast to
            // uint rounds: 0.015 ms at 48000 Hz gives 0.72 + 0.5 = 1.22, stored as 1.
            m_initialDelayInSamples = (uint)(((NumberParameter)m_parameters["Initial delay"]).GetRandomValue() * Globals.Settings.SampleRate * 0.001f + 0.5f);
        }

        /// <summary>
        /// Process a block of audio
        /// </summary>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            InputPlugState trigState;

            // The self-trigger here resets no time counter, since this module keeps none.
            if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Trig, ref inputInstances, ref m_trigger, out trigState) == false)
            { //this is an optional input
                //trigger once by itself when the trigger input is unplugged
                if (m_bTriggered == false && trigState == InputPlugState.NotConnected)
                {
                    m_trigger = 1.0f;
                    m_bTriggered = true; //don't retrigger
                }
            }

            if (m_trigger == 1.0f)
            { //new bulletCasing needed
                // Each trigger gets its own impacts model for its new voice; if no voice is
                // available, the model is discarded.
                BulletCaseImpacts bulletCaseImpacts = new BulletCaseImpacts();
                //get new values
                bulletCaseImpacts.Amplitude = 0f;
                // Amplitude is the plug's target by reference, so a connected plug writes into it
                // directly; that value is clamped to 0..1, the same range the Amplitude parameter
                // uses.
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.Amp, ref inputInstances, ref bulletCaseImpacts.Amplitude) == true)
                {
                    bulletCaseImpacts.Amplitude = MathUtils.Clamp(bulletCaseImpacts.Amplitude, 0.0f, 1.0f);
                }
                else
                {
                    bulletCaseImpacts.Amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue(); //new value computed ONLY when the module is triggered                    
                }

                float sizeA = 0;
                NumberParameter param = (NumberParameter)m_parameters["Size"];
                // A plugged size arrives as 0..1, is clamped, converted through the Size
                // parameter's scale to its display percentage and scaled by 0.01; otherwise a
                // random percentage is drawn and scaled the same way.
                if (GetInputPlugValue(ref patch, (int)ModularPatch.Inputs.LowPitch, ref inputInstances, ref sizeA) == true)
                {
                    sizeA = MathUtils.Clamp(sizeA, 0.0f, 1.0f);
                    sizeA = AudioUtils.InnerValueToDisplayValue(sizeA, param) * 0.01f;
                    
                }
                else
                {
                    sizeA = (float)param.GetRandomValue() * 0.01f; //new value computed ONLY when the module is triggered                 
                }
                // Larger casings give lower pitch: sizes of 50%, 100% and 200% give 2.0, 1.5 and
                // 0.5.
                bulletCaseImpacts.Pitch = 2.5f - sizeA;
                bulletCaseImpacts.Height  = 0.1f;

                // Decay, elasticity and acceleration have no plugs and are always drawn at random.
                bulletCaseImpacts.Decay = Converter.DBToLinear((float)((NumberParameter)m_parameters["Decay"]).GetRandomValue()); //new value computed ONLY when the module is triggered                    
                bulletCaseImpacts.Elasticity = ((NumberParameter)m_parameters["Elasticity"]).GetRandomValue(); //new value computed ONLY when the module is triggered                    
                bulletCaseImpacts.Acceleration  = ((NumberParameter)m_parameters["Acceleration"]).GetRandomValue(); //new value computed ONLY when the module is triggered                    

                //now retrigger the voice
                BulletsVoice b = StartVoice<BulletsVoice>();
                // If StartVoice returns null, the trigger is still consumed and no casing plays.
                if (b != null)
                    b.UpdateParameters(bulletCaseImpacts, m_cartridge,m_initialDelayInSamples);

                m_trigger = 0.0f; //not state dependent
                m_bTriggered = true; //don't retrigger
                m_isProcessing = true;
            }

            //do we have playing voices?
            uint numberOfVoices = NumberOfPlayingVoices;
            // With no voice playing, both outputs are silent and the module reports that it is
            // idle.
            if (numberOfVoices == 0)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0f;
                patch.InstanceOutputs[calculationIndex, 1] = 0f;
                m_isProcessing = false;
                return;
            }

            //process all voices
            bool stop = false;
            float value = Process(out stop);

            //write values!! no more processing 
            patch.InstanceOutputs[calculationIndex, 0] = value;

            //send stop trigger when done with this note
            if (stop)
            {
                // The stopped output is 1.0 only on calls where the voice mix reported a finished
                // voice.
                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
            }
        }

        /// <summary>
        /// terminate
        /// </summary>
        public override void Terminate()
        {
            // Stops every voice, including any still in its delay, so nothing carries over into
            // the next run.
            StopAllVoices();
        }
    }
}
