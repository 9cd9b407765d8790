/*
 * Builds random modular patches for testing. The constructor gathers module types carrying a
 * ModuleAttribute, grouped by category minus a skip list. CreateNewPatch then grows a tree from a
 * mono Output root: each audio branch gets zero to two processors and a source, which is either a
 * generator or a multi-input processor that recurses into more branches. Control modules land
 * randomly on control plugs, and polyphonic sources may get triggers. After parameter fixes each
 * candidate is rendered briefly and discarded if too quiet, and the accepted patch is laid out by
 * depth. All methods share m_patch, m_random and m_multiSourceChance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    ///  Exception for the Random Patch Creator
    /// </summary>
    public class RandomPatchCreatorException : Exception
    {
        /// <summary>
        /// The failed patch
        /// </summary>
        public readonly Patch Patch;

        /// <summary>
        /// The failed exception
        /// </summary>
        public readonly Exception Exception;

        /// <summary>
        /// Carries the patch that failed during validation together with the exception that stopped
        /// it, so the caller gets the offending graph along with the cause.
        /// </summary>
        public RandomPatchCreatorException(Patch patch, Exception ex)
        {
            Patch = patch;
            Exception = ex;
        }
    }

    /// <summary>
    /// Creates 'random' patches for testing purposes. Do not use this generated for distribution patches. 
    /// </summary>
    public class RandomPatchCreator
    {
        /// <summary>
        /// Constructs a new RandomPatchCreator
        /// </summary>
        public RandomPatchCreator()
        {
            // Types are skipped by their simple class name, and a skipped type is never returned
            // by GetTypeOfNewModule.
            List<string> skip = new List<string> { "PatchPlayer", "Switch", "Selector", "LogicGate",
                "SketchPad", "Threshold", "EnvelopeFollower", "Transitions", "Panner", "Script", "Divider", "Pattern", "Lerp" };

            List<string> multiInputModules = new List<string>() { "Mixer", "Convolver", "CrossSynthesis", "Vocoder", "RingModulator" };
            // Multi-input processors are kept out of the category pools because they need several
            // wired inputs; they only enter a patch through GetTypeOfMultiSourceProcessor, which
            // returns their types directly.
            skip = skip.Concat(multiInputModules).ToList();

            List<string> audioDependentModules = new List<string> { "SamplePlayer", "GranularPlayer", "Curve" };
            // Modules that need audio files are excluded when the assets folder is missing, holds
            // no .wav file in any subfolder, or cannot be searched.
            if (!Directory.Exists(Globals.Settings.AudioAssetsPath))
            {
                // No assets directory availabale. 
                skip = skip.Concat(audioDependentModules).ToList();
            }
            else
            {
                // Assets directory exist. Check to see if any assets exist. 
                try
                {
                    if (!Directory.EnumerateFiles(Globals.Settings.AudioAssetsPath, "*.wav", SearchOption.AllDirectories).Any())
                    {
                        // No assets exist. 
                        skip = skip.Concat(audioDependentModules).ToList();
                    }
                }
                catch
                {
                    // Permission issue?
                    skip = skip.Concat(audioDependentModules).ToList();
                }
            }

            // Scans every type in the assembly that defines ModuleAttribute; only the first
            // ModuleAttribute declared directly on a type decides its category.
            foreach (Type patchType in Assembly.GetAssembly(typeof(ModuleAttribute)).GetTypes())
            {
                if (!skip.Contains(patchType.Name))
                {
                    object[] moduleTypES = patchType.GetCustomAttributes(typeof(ModuleAttribute), false);
                    if (moduleTypES.Length > 0)
                    {
                        ModuleAttribute moduleTypeAttribute = moduleTypES.First() as ModuleAttribute;
                        if (moduleTypeAttribute != null)
                        {
                            if (!m_moduleTypes.ContainsKey(moduleTypeAttribute.Type))
                            {
                                m_moduleTypes.Add(moduleTypeAttribute.Type, new List<Type>());
                            }
                            m_moduleTypes[moduleTypeAttribute.Type].Add(patchType);
                        }
                    }
                }
            }

            // Seeded from a fresh GUID so two creators made in quick succession produce different
            // sequences.
            m_random = new Random(Guid.NewGuid().GetHashCode());
        }

        /// <summary>
        /// Creates a new random patch
        /// </summary>
        /// <returns>The created patch</returns>
        public ModularPatch CreateNewPatch()
        {
            bool bPlayable = false;
            ModuleInstance root = null;
            do
            {
                // Starting position.
                PointF position = new PointF(0.0f, 1000.0f);
                m_patch = new ModularPatch();
                // Reset for each attempt, because AddAudioBranch halves it each time a multi-input
                // processor is placed.
                m_multiSourceChance = kMultiSourceChance;

                // Create output node
                root = m_patch.AddModuleInstance<Output>();
                // Positions during building are rough, one row 100 units above the previous;
                // CalculateModulePositions replaces them at the end.
                root.Position = GetAdjustedPosition(ref root, position);
                position.Y -= 100.0f;

                // Create input node                  
                AddAudioBranch(root, "input", position);

                // Runs after the whole tree exists so it sees every instance of this attempt.
                AdjustPatchParameters();

                try
                {
                    // Any exception while rendering aborts the whole call, wrapped with the
                    // failing patch, instead of retrying.
                    bPlayable = ValidatePatchLevel();
                }
                catch (Exception ex)
                {
                    throw new RandomPatchCreatorException(m_patch, ex);
                }
            }
            while (!bPlayable);

            // Build our graph for ordering
            m_instanceLevels = new SortedDictionary<short, List<Guid>>();
            // Levels are computed only for the accepted patch, starting with the Output root at
            // level 0.
            TraverseGraph(root, 0);

            CalculateModulePositions();

            return m_patch;
        }

        /// <summary>
        /// Adds a chain of processors and a source.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="parentPlugName"></param>
        /// <param name="position"></param>
        private void AddAudioBranch(ModuleInstance parent, string parentPlugName, PointF position)
        {
            int numModules;
            ModuleInstance processor = AddOptionalAudioProcessing(ref parent, parentPlugName, position, out numModules);
            // Moves the source above the processors just added, 100 units per processor.
            position.Y -= numModules * 100;

            if (numModules != 0)
            {
                // With processors in between, the source must feed the deepest processor, and an
                // empty name makes AddSoundSource use that processor's first input.
                parentPlugName = "";
            }

            ModuleInstance sourceInstance = AddSoundSource(ref processor, parentPlugName, position);
            position.Y -= 100;

            // A polyphonic source gets a trigger module half the time; a rejected trigger type
            // leaves it untriggered.
            if (sourceInstance.Module is PolyphonicModule)
            {
                if (m_random.NextDouble() < kPolyTriggerChance)
                {
                    ModuleInstance trigger = AddTriggeringModule(position);
                    if (trigger != null)
                    {
                        m_patch.Connect(trigger.ID, "trigger", sourceInstance.ID, "trigger");
                    }
                }
            }
            else if (sourceInstance.ModuleType == ModuleType.AudioProcessor)
            {
                // Halving per multi-input processor makes deeper nesting less likely, 0.2 at the
                // top, 0.1 one level down, then 0.05, which keeps the recursion shallow in
                // practice.
                m_multiSourceChance *= 0.5f;
                // Multi Input modules
                if (sourceInstance.Module is Mixer)
                {
                    // Input count is 2 with probability 0.7, 3 with 0.2 and 4 with 0.1, filling
                    // plugs input1 up to input4.
                    double rnd = m_random.NextDouble();
                    short inputCount = 0;
                    if (rnd < 0.7)
                    {
                        inputCount = 2;
                    }
                    else if (rnd < 0.9)
                    {
                        inputCount = 3;
                    }
                    else
                    {
                        inputCount = 4;
                    }

                    for (short i = 1; i <= inputCount; i++)
                    {
                        // Every sub-branch starts at the same rough position; overlaps do not
                        // matter because the final layout is recalculated.
                        AddAudioBranch(sourceInstance, "input" + i.ToString(), position);
                    }
                }
                else if (sourceInstance.Module is Convolver || sourceInstance.Module is CrossSynthesis)
                {
                    if (sourceInstance.Module is Convolver)
                    {
                        AddAudioBranch(sourceInstance, "input1", position);
                        AddAudioBranch(sourceInstance, "input2", position);
                    }
                    else
                    {
                        AddAudioBranch(sourceInstance, "carrier", position);
                        AddAudioBranch(sourceInstance, "modulator", position);
                    }
                }
                else if (sourceInstance.Module is RingModulator || sourceInstance.Module is Vocoder)
                {
                    if (sourceInstance.Module is RingModulator)
                    {
                        AddAudioBranch(sourceInstance, "input 1", position);

                        // The second input is filled with probability 0.6, so a ring modulator or
                        // vocoder may run with a single branch.
                        if (m_random.NextDouble() > 0.4)
                        {
                            AddAudioBranch(sourceInstance, "input 2", position);
                        }
                    }
                    else
                    {
                        AddAudioBranch(sourceInstance, "modulator", position);

                        if (m_random.NextDouble() > 0.4)
                        {
                            AddAudioBranch(sourceInstance, "carrier", position);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a source 
        /// </summary>
        /// <param name="parentInstance"></param>
        /// <param name="parentPlugName"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        private ModuleInstance AddSoundSource(ref ModuleInstance parentInstance, string parentPlugName, PointF position)
        {
            Type sourceType = null;
            // With probability m_multiSourceChance the source is itself a multi-input processor
            // that AddAudioBranch will then feed; otherwise it is a random audio generator.
            if (m_random.NextDouble() < m_multiSourceChance)
            {
                sourceType = GetTypeOfMultiSourceProcessor();
            }
            else
            {
                sourceType = GetTypeOfNewModule(ModuleType.AudioGenerator);
            }

            // Module types are created through their parameterless constructors, then their
            // parameters are randomized with the shared generator.
            Module source = System.Activator.CreateInstance(sourceType) as Module;
            ModuleInstance sourceInstance = new ModuleInstance(source);
            sourceInstance.Module.Random(ref m_random);

            sourceInstance.Position = GetAdjustedPosition(ref sourceInstance, position);
            m_patch.AddExistingModuleInstance(sourceInstance);

            if (parentPlugName == "")
            {
                // An empty plug name means the first entry of the parent's Inputs collection.
                parentPlugName = parentInstance.Module.Inputs.Values.First().Name;
            }

            // Sources are wired from a plug named output, so every type that can be picked as a
            // source is expected to expose one under that name.
            m_patch.Connect(sourceInstance.ID, "output", parentInstance.ID, parentPlugName);

            position.Y -= 100;
            AddOptionalControlModules(ref source, ref sourceInstance, position);

            return sourceInstance;
        }

        private ModuleInstance AddTriggeringModule(PointF position)
        {
            // Switch and Comparator are rejected rather than redrawn, and nothing is added to the
            // patch in that case.
            Module k = System.Activator.CreateInstance(GetTypeOfNewModule(ModuleType.EventGenerator)) as Module;
            if (k is Switch || k is Comparator)
            {
                return null;
            }

            ModuleInstance t = new ModuleInstance(k);
            t.Module.Random(ref m_random);

            t.Position = GetAdjustedPosition(ref t, position);
            m_patch.AddExistingModuleInstance(t);
            return t;
        }

        private ModuleInstance AddControlModule(ref ModuleInstance parentInstance, PointF position)
        {
            Module cm = System.Activator.CreateInstance(GetTypeOfNewModule(ModuleType.ControlGenerator)) as Module;
            // These control types are rejected rather than redrawn, so a control plug chosen for
            // modulation can still end up unconnected.
            if ((cm is MetaParameterInput) || (cm is ScaleOffset) || (cm is AutomationCurveInput))
            {
                return null;
            }

            ModuleInstance cmI = new ModuleInstance(cm);
            cmI.Module.Random(ref m_random);

            cmI.Position = GetAdjustedPosition(ref cmI, position);

            if (cm is Curve)
            {
                // A Curve whose randomization produced no curve value is dropped before it is
                // added to the patch.
                if (cmI.Module.Parameters["Curve"].Value == null)
                    return null;
            }

            // Only accepted modules reach the patch; rejected ones are simply discarded.
            m_patch.AddExistingModuleInstance(cmI);
            return cmI;
        }

        /// <summary>
        /// Adds a processor module. 
        /// </summary>
        /// <param name="parentInstance"></param>
        /// <param name="parentPlugName"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        private ModuleInstance AddProcessorModule(ref ModuleInstance parentInstance, string parentPlugName, PointF position)
        {
            Module m = System.Activator.CreateInstance(GetTypeOfNewModule(ModuleType.AudioProcessor)) as Module;

            ModuleInstance mI = new ModuleInstance(m);
            mI.Module.Random(ref m_random);

            mI.Position = GetAdjustedPosition(ref mI, position);
            m_patch.AddExistingModuleInstance(mI);

            // A processor's first output feeds the parent, taking the plug name from the module
            // rather than the fixed output name used for sources.
            ModulePlug output = mI.Module.Outputs.Values.First();
            m_patch.Connect(mI.ID, output.Name, parentInstance.ID, parentPlugName);

            position.Y -= 100;
            AddOptionalControlModules(ref m, ref mI, position);

            return mI;
        }

        private bool AddOptionalControlModules(ref Module module, ref ModuleInstance parentInstance, PointF position)
        {
            bool processMidiMap = false;
            // Each control input is considered independently with probability 0.5, and Modes never
            // gets a modulator on its damping input.
            foreach (ModulePlug plug in module.Inputs.Values)
            {
                if (plug.Type == ModulePlug.PlugType.Control)
                {
                    if (module is Modes)
                    {
                        // Modes does not like fiddling with dampening 
                        if (plug.Name == "damping")
                        {
                            continue;
                        }
                    }

                    if (m_random.NextDouble() < kControlChance)
                    {
                        // Each control module shifts 250 units right so siblings do not stack; the
                        // shift is undone when no module was added.
                        position.X += 250;
                        ModuleInstance controlModuleInstance = AddControlModule(ref parentInstance, position);
                        if (controlModuleInstance != null)
                        {
                            ModulePlug cmInstanceOutputPlug = controlModuleInstance.Module.Outputs.Values.First();
                            m_patch.Connect(controlModuleInstance.ID, cmInstanceOutputPlug.Name, parentInstance.ID, plug.Name);

                            processMidiMap = true;
                        }
                        else
                        {
                            position.X -= 250;
                        }
                    }
                }
            }

            // True when at least one control module was connected.
            return processMidiMap;
        }

        private ModuleInstance AddOptionalAudioProcessing(ref ModuleInstance parentInstance, string parentPlugName, PointF position, out int numModules)
        {
            // Next(3) yields 0, 1 or 2 processors with equal chance.
            numModules = m_random.Next(3);
            for (int j = 0; j < numModules; j++)
            {
                if (j == 0)
                {
                    // The first processor goes on the requested plug; each further one feeds the
                    // first input of the processor just added, forming a chain.
                    parentInstance = AddProcessorModule(ref parentInstance, parentPlugName, position);
                }
                else
                {
                    parentInstance = AddProcessorModule(ref parentInstance, parentInstance.Module.Inputs.Values.First().Name, position);
                }

                position.Y -= 100;
            }

            // Because parentInstance is a ref parameter, the caller's variable also ends up
            // pointing at the deepest processor, or at the original parent when none was added.
            return parentInstance;
        }

        private Type GetTypeOfNewModule(ModuleType moduleCategory)
        {
            int count = m_moduleTypes[moduleCategory].Count;
            // Uniform choice within a category; a category with no registered types makes the
            // dictionary lookup throw KeyNotFoundException.
            return m_moduleTypes[moduleCategory][m_random.Next(count)];
        }

        private Type GetTypeOfMultiSourceProcessor()
        {
            // Probabilities are Mixer 0.6, Convolver 0.1, CrossSynthesis 0.1 and RingModulator 0.2
            // from its two 0.1 bands; Vocoder is never chosen here.
            double rnd = m_random.NextDouble();
            if (rnd < 0.6)
            {
                return typeof(Mixer);
            }
            else if (rnd < 0.7)
            {
                return typeof(RingModulator);
            }
            else if (rnd < 0.8)
            {
                return typeof(Convolver);
            }
            else if (rnd < 0.9)
            {
                return typeof(CrossSynthesis);
            }

            return typeof(RingModulator);
        }

        private PointF GetAdjustedPosition(ref ModuleInstance instance, PointF position)
        {
            // Centers the module on the point: a module 100 by 60 at (0, 1000) gets its corner at
            // (-50, 970).
            return new PointF()
            {
                X = position.X - (instance.Module.Size.Width / 2),
                Y = position.Y - (instance.Module.Size.Height / 2)
            };
        }

        private void AdjustPatchParameters()
        {
            foreach (ModuleInstance instance in m_patch.ModuleInstances.Values)
            {
                foreach (Parameter parameter in instance.Module.Parameters.Values)
                {
                    if (parameter is NumberParameter && parameter.Name == "Amplitude")
                    {
                        float amplitude = (float)parameter.Value;
                        if (amplitude < 0.5f)
                        {
                            amplitude = Math.Max(1.0f, amplitude + 0.5f);
                            parameter.Value = amplitude;
                        }
                    }
                }

                if (instance.Module is Sequencer)
                {
                    if ((bool)instance.Module.Parameters["Looping"].Value)
                    {
                        float loopStart = (float)instance.Module.Parameters["LoopStart"].Value;
                        float loopEnd = (float)instance.Module.Parameters["LoopEnd"].Value;

                        // A looping sequencer with its start after its end gets the two swapped
                        // and written back.
                        bool bWasSwap = MathUtils.SwapIfNeeded(ref loopStart, ref loopEnd);

                        if (bWasSwap)
                        {
                            instance.Module.Parameters["LoopStart"].Value = loopStart;
                            instance.Module.Parameters["LoopEnd"].Value = loopEnd;
                        }

                        // Milliseconds
                        loopStart *= 1000f;
                        loopEnd *= 1000f;
                        // Loop bounds are in seconds while event times are compared as
                        // milliseconds, hence the multiplication by 1000 above.
                        List<Sequencer.SequencerEvent> events = (List<Sequencer.SequencerEvent>)instance.Module.Parameters["Events"].Value;
                        Sequencer.SequencerEvent first = events.First();
                        Sequencer.SequencerEvent last = events.Last();

                        // When every event lies outside the loop, the loop is reset to start at 0
                        // and end 0.1 to 1.0 seconds after the last event; a last event at 2000 ms
                        // gives an end between 2.1 and 3.0.
                        if (last.Time < loopStart || first.Time > loopEnd)
                        {
                            instance.Module.Parameters["LoopStart"].Value = 0.0f;
                            instance.Module.Parameters["LoopEnd"].Value = ((float)last.Time / 1000.0f) + (0.1f + (float)m_random.NextDouble() * 0.9f);
                        }
                    }
                }
                else if (instance.Module is Vocoder)
                {
                    List<float> bands = new List<float>();
                    // Vocoder bands get 32 random levels in [0, 1) and a band count from 8 to 32;
                    // these draws use Globals.Random, not m_random.
                    for (uint i = 0; i < 32; ++i)
                    {
                        bands.Add((float)Globals.Random.NextDouble());
                    }

                    instance.Module.Parameters["Band Levels"].Value = bands;
                    instance.Module.Parameters["Bands"].Value = (float)Globals.Random.Next(8, 33);
                }
                else if (instance.Module is Curve)
                {
                    string audioSource = ((CurveParameter)instance.Module.Parameters["Curve"]).AudioSourcePath;
                    // Copies the curve's audio source path into the Source Audio parameter so both
                    // refer to the same file.
                    instance.Module.Parameters["Source Audio"].Value = audioSource;
                }
            }
        }

        private bool ValidatePatchLevel()
        {
            // Renders 0.75 s of audio, for example 36000 samples at 48000 Hz.
            uint numSamples = (uint)(kMaxSilentDuration * Globals.Settings.SampleRate);
            m_patch.Initialize(false);

            float sampleSum = 0.0f;
            for (uint i = 0; i < numSamples; i++)
            {
                float l, r;
                m_patch.Tick(out l, out r);
                // Uses the product of left and right, so a sample that is silent in either channel
                // adds 0.
                sampleSum += Math.Abs(l * r);
            }

            sampleSum /= numSamples;

            m_patch.Terminate();

            // Accepts when the mean of |l·r| exceeds 0.01: both channels held at 0.2 give 0.04 and
            // pass, while at 0.1 they give exactly 0.01 and fail.
            return (sampleSum > kMinLevel);
        }

        private void StoreInstanceLevel(Guid guid, short level)
        {
            if (!m_instanceLevels.Keys.Contains(level))
            {
                m_instanceLevels.Add(level, new List<Guid>());
            }

            m_instanceLevels[level].Add(guid);
        }

        private void TraverseGraph(ModuleInstance instance, short level)
        {
            StoreInstanceLevel(instance.ID, level);

            List<Guid> parentInstances = m_patch.GetSortedParentInstances(instance.ID);
            foreach (Guid parentGuid in parentInstances)
            {
                // Recursion walks from the output up through every module feeding it, in the order
                // GetSortedParentInstances gives, so each row's order follows that sort.
                TraverseGraph(m_patch.GetModuleInstance(parentGuid), (short)(level + 1));
            }
        }

        private void CalculateModulePositions()
        {
            PointF RootPos = new PointF(0, 1000);

            // SortedDictionary yields levels in ascending order, root row first.
            foreach (short level in m_instanceLevels.Keys)
            {
                float totalWidth = 0;

                foreach (Guid guid in m_instanceLevels[level])
                {
                    ModuleInstance instance = m_patch.GetModuleInstance(guid);
                    totalWidth += instance.Module.Size.Width;
                }
                // Row width is the sum of module widths plus a 15-unit gap between neighbours;
                // widths 100 and 120 give 235, so the row starts at -117.5 and the second module
                // at -2.5.
                totalWidth += 15 * (m_instanceLevels[level].Count - 1);

                float x = RootPos.X - totalWidth / 2;

                foreach (Guid guid in m_instanceLevels[level])
                {
                    ModuleInstance instance = m_patch.GetModuleInstance(guid);

                    PointF position = instance.Position;
                    position.X = x;
                    // Each level sits 80 units lower in Y than the one before, starting from the
                    // root at 1000.
                    position.Y = RootPos.Y - 80 * level;

                    instance.Position = position;

                    x += instance.Module.Size.Width + 15;
                }
            }
        }

        /// <summary>
        /// Module types by category, filled once in the constructor.
        /// </summary>
        private Dictionary<ModuleType, List<Type>> m_moduleTypes = new Dictionary<ModuleType, List<Type>>();
        private Random m_random;

        private ModularPatch m_patch;
        private SortedDictionary<short, List<Guid>> m_instanceLevels;

        private const float kPolyTriggerChance = 0.5f;
        private const float kControlChance = 0.5f;

        /// <summary>
        /// Starting chance of a multi-input source at the top of the tree.
        /// </summary>
        private const float kMultiSourceChance = 0.2f;

        private const float kMinLevel = 0.01f;
        private const float kMaxSilentDuration = 0.75f;
        private float m_multiSourceChance;
    }
}
