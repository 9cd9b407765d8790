/*
 * Plays another patch file as a sub-patch inside a modular patch, scaled by an amplitude.
 * Initialize finds the file either through the Globals.AssetStreamRequested callback or on disk.
 * It refuses files whose patch type is unknown or that contain a patch player themselves. It then
 * creates the detected patch type, reads the file while Globals.CurrentReadPatchPath points at it,
 * copies matching meta parameter values, and initializes the sub-patch. Process ticks the
 * sub-patch once per call after a trigger. The meta parameter methods keep extra number parameters
 * beside Patch and Amplitude, and their names are kept in order in m_listMetaParameterNames.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;

using GameSynth;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class PatchPlayer : Module
    {
        float m_amp = 1.0f;
        float m_trigger;
        bool m_bTriggered;
        const float kMinAmp = 0;
        const float kMaxAmp = 1;
        uint m_time;
        /// <summary>
        /// Set only when the sub-patch was read and initialized; while false, Process outputs
        /// silence.
        /// </summary>
        bool m_bFileRead;

        Patch m_patch;

        /// <summary>
        /// Names of the parameters added beyond Patch and Amplitude, in the order they were added.
        /// </summary>
        List<string> m_listMetaParameterNames = new List<string>();

        /// <summary>
        /// Builds a linear 0 to 1 parameter with a default of 0.5, used for each meta parameter.
        /// </summary>
        public static NumberParameter GetNumberParameter(string parameterName)
        {
            NumberParameter np = new NumberParameter(parameterName, string.Empty, string.Empty, 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random);
            return np;
        }

        #region Construction Method
        public PatchPlayer() : base ()
        {
            m_name = "Patch Player";

            m_bIsDurationModifier = true;

            m_size = Module.DEFAULT_SIZE;
            m_size.Width += 30;

            /// Define Input Plugs            
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0f)));

            /// Define Output Plugs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));

            /// Define params
            m_parameters.Add("Patch", new StringParameter("Patch", "GameSynth patch to be played", "", StringType.PatchFileReadPath, Parameter.NoFlags));
            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));

            m_bitmap = Properties.Resources.GSMI_PatchPlayer;

            /// Create the Parameter Name List for Operation Window
            CreateParameterNameList();

        }
        #endregion

        #region Public Method
        public override bool IsProcessing()
        {
            // With no sub-patch loaded, the module reports that it is not processing and not
            // infinite.
            return m_patch != null && m_patch.IsProcessing();
        }

        public override bool IsInfinite()
        {
            return m_patch != null && m_patch.IsInfinite();
        }

        public override void Initialize()
        {
            // Each call throws the previous result away and loads the file named by the Patch
            // parameter again.
            m_time = 0;
            m_bTriggered = false;
            m_bFileRead = false;

            /// read our patch file when we process, as we don't know which one it is until now.
            string fileName = ((StringParameter)m_parameters["Patch"]).Value.ToString();

            /// if we have a resolver
            Stream fileStream = null;
            System.Type patchType = null;

            /// Asset Resolver Action - Try to get streams from app
            if (Globals.AssetStreamRequested != null)
            {                
                // The callback supplies the stream. It is rewound after each inspection because
                // the checks read from it, and Read needs it at the start.
                Globals.AssetStreamRequested(fileName, out fileStream);

                patchType = XmlUtils.GetPatchType(fileStream);
                fileStream.Position = 0;
                // A sub-patch that itself contains a patch player is refused, so patch players are
                // not loaded inside one another.
                if (patchType == null || XmlUtils.HasPatchPlayer(fileStream))
                {
                    m_patch = null;
                    return;       
                }
                else
                    fileStream.Position = 0;

            }
            else if (File.Exists(fileName))
            {                
                // On this path fileStream stays null, and Read receives the file name.
                patchType = XmlUtils.GetPatchType(fileName);
                if (patchType == null || XmlUtils.HasPatchPlayer(fileName))
                {
                    m_patch = null;
                    return;
                }
            }
           
            else
            {
                // With no callback and no file at that path, no patch is loaded.
                m_patch = null;               
                return;
            }

            string oldPath = Globals.CurrentReadPatchPath;
            // The current read path is swapped while the sub-patch loads and restored afterwards,
            // also when the sub-patch cannot be read.
            Globals.CurrentReadPatchPath = fileName;

            // Created from the detected type; the as cast yields null if that type is not a Patch.
            m_patch = System.Activator.CreateInstance(patchType) as Patch;

            if (m_patch == null || !m_patch.Read(fileStream, fileName, Patch.LoadingSource.PatchPlayer))
            {
                // The previous read path is restored on both the failure and the success path.
                Globals.CurrentReadPatchPath = oldPath;
                m_patch = null;
                return;
            }
            Globals.CurrentReadPatchPath = oldPath;
            // The sub-patch follows the host patch's RandomPlay setting.
            m_patch.RandomPlay = Globals.Patch.RandomPlay;
            
            // A meta parameter takes its value from a host parameter with the same name. The
            // change flag of each one is cleared whether or not a value was copied.
            foreach (var mp in m_patch.MetaParameter_GetEnumerable())
            {
                if (m_parameters.ContainsKey(mp.Name))
                {
                    mp.Value = (float)((NumberParameter)m_parameters[mp.Name]).Value;
                }

                mp.HasValueChanged = false;
            }
            /// The modular patch do not want to use BlockProcesses
            m_patch.HasBlockProcess = false;

            if (m_patch.Initialize(false))
            {
                m_bFileRead = true;
            }
            else
            {
                m_patch = null; 
                m_bFileRead = false;
            }

        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // No sub-patch means silence, and no plugs are read.
            if (!m_bFileRead)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                return;
            }

            float v = 0;
            // Cleared every call, so a restart happens only on calls where the trigger plug
            // supplies exactly 1.
            m_trigger = 0;
            Module.InputPlugState state;

            /// check if our value has changed to use a variable or a parameter
            if (GetInputPlugValue(ref patch,0, ref inputInstances, ref m_trigger, out state))
            {
                if (m_trigger == 1)
                {
                    m_bTriggered = true;
                    // A trigger restarts the sub-patch through its Initialize.
                    m_patch.Initialize(false);
                }
            }
            else if (state == InputPlugState.NotConnected && !m_bTriggered)
            {
                m_bTriggered = true;
            }

            /// finish this.
            if (!m_bTriggered)
            {
                /// output
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f;
                return;
            }

            /// get amp if present
            m_amp = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
            if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amp))
            {
                m_amp = MapInputValue(m_amp, kMinAmp, kMaxAmp);
            }

            /// process
            float right = 0, left = 0;

            // Only the first output value (right) feeds the mono output; left is ignored.
            m_patch.Tick(out right, out left);
            v = m_amp * right;


            /// output
            patch.InstanceOutputs[calculationIndex, 0] = v;

            m_time++;
        }

        public override void Terminate()
        {
            if(m_patch != null)
            {
                // Undoes the HasBlockProcess = false set in Initialize by restoring the
                // sub-patch's default.
                m_patch.HasBlockProcess = m_patch.DefaultBlockProcess;
            }

        }

        /// <summary>
        /// Removes every parameter except Patch and Amplitude, then adds one 0 to 1 parameter per
        /// tuple with the tuple's value. It finishes by rebuilding the parameter name list.
        /// </summary>
        public void AddMetaParameterNumberParameters(List<Tuple<string,float>> metaParameters)
        {
            var s = m_parameters.Keys.ToList();
            s.Remove("Patch");
            s.Remove("Amplitude");
            s.ForEach(name => m_parameters.Remove(name));

            m_listMetaParameterNames = new List<string>();
            foreach (var mt in metaParameters)
            {
                NumberParameter np = GetNumberParameter(mt.Item1);
                np.Value = mt.Item2;
                m_parameters.Add(mt.Item1, np);

                m_listMetaParameterNames.Add(mt.Item1);
            }

            CreateParameterNameList();
        }

        /// <summary>
        /// Unlike the list version, this adds to the existing set without clearing it and does not
        /// rebuild the parameter name list.
        /// </summary>
        public void AddMetaParameterNumberParameter(string parameterName, NumberParameter numberParameter)
        {
            m_parameters.Add(parameterName, numberParameter);
            m_listMetaParameterNames.Add(parameterName);
        }

        /// <summary>
        /// Patch and Amplitude come first, followed by the meta parameters in the order they were
        /// added.
        /// </summary>
        public List<KeyValuePair<string, Parameter>> GetAddingParameterKeyValuePairList()
        {
            List<KeyValuePair<string, Parameter>> list = new List<KeyValuePair<string, Parameter>>();

            list.Add(new KeyValuePair<string, Parameter>("Patch", m_parameters["Patch"]));
            list.Add(new KeyValuePair<string, Parameter>("Amplitude", m_parameters["Amplitude"]));

            foreach(string paramName in m_listMetaParameterNames)
            {
                list.Add(new KeyValuePair<string, Parameter>(paramName, m_parameters[paramName]));

            }
            return list;
        }
        #endregion
    }
}
