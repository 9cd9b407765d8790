using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using GameSynth.Export;
using System.Reflection;

namespace GameSynth.Data.Patches.Modular
{
    public class ModularPatch : Patch
    {
        #region Constants

        /// <summary>
        /// Input plug indices shared by the triggered voice modules: trigger, amplitude, then
        /// up to three modifiers.
        /// </summary>
        public enum Inputs
        {
            Trig = 0,
            Amp = 1,
            Modifier1 = 2,
            LowPitch = 2,
            Modifier2 = 3,
            Duration = 3,
            Modifier3 = 4
        }

        public delegate void ModularPatchEventHandler(ModularPatch sender);
        public event ModularPatchEventHandler GetSignalForAnalyzer;

        public override Version Version { get { return new Version(1, 0); } }
        public override string Name { get { return "Modular"; } }
        public override string Developer { get { return "Cylerel"; } }
        public override string Description { get { return "Provides a way to design models using a visual scripting system."; } }
        public override Image ModelIcon { get { return Properties.Resources.GS_BE_ModelIcon_ModularPatch; } }
        public override Image ModelPicture { get { return Properties.Resources.GSSMS_Model_Modular_Normal; } }
        public override bool HasBlockProcess { get { return false; } set { } }
        public override bool DefaultBlockProcess { get { return false; } }
        
        private string m_patchName = "";
        public string PatchName
        {
            get { return m_patchName; }
            set { m_patchName = value; }
        }

        private Dictionary<Guid, ModuleInstance> m_instances = new Dictionary<Guid, ModuleInstance>();
        public Dictionary<Guid, ModuleInstance> ModuleInstances
        {
            get { return m_instances; }
            set { m_instances = value; }
        }

        private List<Wire> m_wires = new List<Wire>();
        public List<Wire> Wires
        {
            get { return m_wires; }
            set { m_wires = value; }
        }

        private float[,] m_instanceOutputs;
        public float[,] InstanceOutputs
        {
            get { return m_instanceOutputs; }
            set { m_instanceOutputs = value; }
        }

        private List<Note> m_notes = new List<Note>();
        public List<Note> Notes
        {
            get { return m_notes; }
            set { m_notes = value; }
        }

        private TimeLine m_timeLine = new TimeLine();
        public TimeLine TimeLine
        {
            get { return m_timeLine; }
            set { m_timeLine = value; }
        }

        private float[] m_wireWaveform = new float[100];
        public float[] WireWaveform
        {
            get { return m_wireWaveform; }
            set { m_wireWaveform = value; }
        }

        /// <summary>
        /// The Modular Patch overrides the CanEditEvent in the base class. It allows to add any events in addition to the ones from the base class.
        /// </summary>
        public override bool CanEditEvents
        {
            get { return true; }
        }

        /// <summary>
        /// The Modular Patch ovirried the base class and returns "End of sound"
        /// </summary>
        public override string[] UneditableEvents
        {
            get { return new string[] { "End of sound" }; }
        }
        #endregion
        #region Action to process
        private List<ModuleInstance> m_graph = new List<ModuleInstance>();
        #endregion
        #region Hidden members

        float m_levelOfZoom = 1;
        public float LevelOfZoom
        {
            get { return m_levelOfZoom; }
            set { m_levelOfZoom = value; }
        }

        private int m_outputIndex = -1;
        private uint m_kOutputBufferSize = 64;
        private uint m_kMaxOutputs = 6;
        private uint m_index;
        private uint m_numChannels = 1;

        /// <summary>
        /// Used to know if the method CalculateCostByBankEditForm in the class MainForm is called. If it is called, disable the modal error message box in BuildGraph(). 
        /// </summary>
        public bool CalledCalculateCostByBankEditForm { get; set; }
        
        // The WireScope object (that calculates the oscilloscope image) must process all the instance outputs, but the user will only see one output each time. 
        // To optimize the WireScope process, a new member in ModularPatch called m_wireScopes that contains a WireScope object for each output in every instance,
        // and the variables m_wireScopeInstanceIndex and m_wireScopeInstanceOutput stores the indices to the instance and output that contains the WireScope that
        // is being seen at the moment. THe same can be applied when you receive the image and store it in m_wireWaveform in ModularPatch.
        private GameSynth.DSP.WireScope[,] m_wireScopes;
        private int m_wireScopeInstanceIndex = -1;
        private int m_wireScopeInstanceOutput = -1;

        private ModularPatch m_patch; 
        #endregion

        #region Public Methods

        public ModularPatch()
        {
            m_events.Add(new Event("End of sound", false)); // "End of sound" should always be at first position.
        }

        /// <summary>
        /// Disconnnects all wires and removes all module instances.
        /// </summary>
        public void Clear()
        {
            m_instances.Clear();
            m_wires.Clear();
            m_notes.Clear();
        }

        public class AutoWiringOptions
        {
            public WiringTarget WiringTarget = WiringTarget.NonWiredModules;
        }

        public enum WiringTarget
        {
            AllModules,
            NonWiredModules
        }

        /// <summary>
        /// Modules are wired greedily, one at a time, in the order they appear in m_instances. The
        /// loop ends because every Try method removes the instance from the list whether it
        /// succeeds or fails, so each module is attempted once. The method always returns true.
        /// </summary>
        public bool AutoWire(AutoWiringOptions options, out string errorText)
        {
            errorText = "";
            
            if (m_instances.Count < 2)
                return true;
                        
            // Only the wires are cleared, so every module then counts as non-wired and gets
            // rewired from scratch.
            if (options.WiringTarget == WiringTarget.AllModules)
                //// Case 1: Rewire all the modules. ///////////////////////
                m_wires.Clear();

            List<ModuleInstance> modulesToWire = GetNonWiredModules();

            // Loop while there is any non wired module.
            while (modulesToWire.Count != 0)
            {
                ModuleInstance instance = modulesToWire[0];
                bool connected = false;

                // Try to insert in the middle of a wire.
                Wire wireUnder = null;
                // Dropping a module onto an existing wire takes priority: the wire is split
                // through the module's first input and first output.
                if (IsModuleOverWire(instance, out wireUnder) && TryToInsertModule(ref instance, ref wireUnder))
                {
                    modulesToWire.Remove(instance); // instance is already wired. Update the collection.
                    connected = true;
                }

                if (!connected)
                {
                    if (instance.ModuleType == ModuleType.AudioGenerator)
                    // Generator: Try to connect its output to the closest module's first trigger input.
                    {
                        TryConnectToAModuleInput(ref instance, ref modulesToWire);
                    }
                    else if (instance.ModuleType == ModuleType.AudioProcessor)
                    // Processor: Try to connect the module's first input to the closest free output, otherwise try to connect its output to the closest module's first free input.
                    {
                        if (!TryConnectToAModuleOutput(ref instance, ref modulesToWire))
                            TryConnectToAModuleInput(ref instance, ref modulesToWire);
                    }
                    else if (instance.ModuleType == ModuleType.Output)
                    // Output: Try connecting something to the module's first trigger input.
                    {
                        TryConnectToAModuleOutput(ref instance, ref modulesToWire);
                    }
                    else if (instance.ModuleType == ModuleType.ControlGenerator)
                    {
                        if (HasInputAndOutputPlugs(ref instance, ModulePlug.PlugType.Control))
                        {
                            if (IsPrimarilyAGenerator(ref instance))
                            // Generator with inputs and outputs: Calc IO priority and try to connect the output to the closest module's first control input, otherwise connect the input to the closest module's first control output.
                            {
                                if (!TryConnectToAModuleInput(ref instance, ref modulesToWire))
                                    TryConnectToAModuleOutput(ref instance, ref modulesToWire);
                            }
                            else
                            // Control processor: Try to connect an output to the closest module's first input, otherwise try to connect the closest module's first output to the module's first input.
                            {
                                if (!TryConnectToAModuleOutput(ref instance, ref modulesToWire))
                                    TryConnectToAModuleInput(ref instance, ref modulesToWire);
                            }
                        }
                        else
                        {
                            TryConnectToAModuleInput(ref instance, ref modulesToWire);
                        }
                    }
                    else if (instance.ModuleType == ModuleType.EventGenerator)
                    // Same as ControlGenerator
                    {
                        if (HasInputAndOutputPlugs(ref instance, ModulePlug.PlugType.Trigger))
                        {
                            if (IsPrimarilyAGenerator(ref instance))
                            // Generator with inputs and outputs: Calc IO priority and try to connect the output to the closest module's first trigger input, otherwise connect the input to the closest module's first trigger output.
                            {
                                if (!TryConnectToAModuleInput(ref instance, ref modulesToWire))
                                    TryConnectToAModuleOutput(ref instance, ref modulesToWire);
                            }
                            else
                            // Control processor: Try to connect an output to the closest module's first input, otherwise try to connect the closest module's first output to the module's first input.
                            {
                                if (!TryConnectToAModuleOutput(ref instance, ref modulesToWire))
                                    TryConnectToAModuleInput(ref instance, ref modulesToWire);
                            }
                        }
                        else
                        {
                            TryConnectToAModuleInput(ref instance, ref modulesToWire);
                        }
                    }
                }
            }

            return true;
        }

        private bool TryConnectToAModuleOutput(ref ModuleInstance instance, ref List<ModuleInstance> modulesToWire)
        {
            // Only the first input plug is used, and its type decides which outputs count as
            // candidates. A module with no inputs makes First() throw.
            ModulePlug destPlug = instance.Module.Inputs.Values.First();
            Guid freeOutputModuleGuid = System.Guid.Empty;
            string outputPlugName = "";
            if (GetClosestFreeOutputOfType(instance, destPlug.Type, out freeOutputModuleGuid, out outputPlugName))
            {
                ModuleInstance freeOutputModuleInstance = GetModuleInstance(freeOutputModuleGuid);
                Wire wire = new Wire(freeOutputModuleGuid, outputPlugName, instance.ID, destPlug.Name);
                m_wires.Add(wire);

                modulesToWire.Remove(instance); // instance is already wired. Update the collection.
                // The partner is removed only when it is the very last pending module. Otherwise
                // it stays in the list and is handled on its own turn, even though it is now
                // wired.
                if (modulesToWire.Count == 1 && modulesToWire.Contains(freeOutputModuleInstance))
                    modulesToWire.Remove(freeOutputModuleInstance); // freeOutputModuleInstance is already wired. Update the collection.

                return true;
            }
            else
            {
                // The instance is dropped even when no free plug is found, so it is not retried
                // within this run.
                modulesToWire.Remove(instance); // instance is already wired. Update the collection.
                return false;
            }
        }

        private bool TryConnectToAModuleInput(ref ModuleInstance instance, ref List<ModuleInstance> modulesToWire)
        {
            ModulePlug sourcePlug = instance.Module.Outputs.Values.First();
            Guid freeInputModuleGuid = System.Guid.Empty;
            string inputPlugName = "";
            if (GetClosestFreeInputOfType(instance, sourcePlug.Type, out freeInputModuleGuid, out inputPlugName))
            {
                ModuleInstance freeInpuModuleInstance = GetModuleInstance(freeInputModuleGuid);
                Wire wire = new Wire(instance.ID, sourcePlug.Name, freeInputModuleGuid, inputPlugName);
                m_wires.Add(wire);

                modulesToWire.Remove(instance); // instance is already wired. Update the collection.
                if (modulesToWire.Count == 1 && modulesToWire.Contains(freeInpuModuleInstance))
                    modulesToWire.Remove(freeInpuModuleInstance); // freeInpuModuleInstance is already wired. Update the collection.

                return true;
            }
            else
            {
                modulesToWire.Remove(instance); // instance is already wired. Update the collection.
                return false;
            }
        }

        /// <summary>
        /// The original wire is replaced by two new wires, source to the module's first input and
        /// the module's first output to the original destination. Plug types are not compared.
        /// </summary>
        private bool TryToInsertModule(ref ModuleInstance instance, ref Wire wireUnderModule)
        {
            if (instance.Module.Inputs.Count == 0 || instance.Module.Outputs.Count == 0)
                return false;

            ModulePlug firstInput = instance.Module.Inputs.Values.First();
            Wire connectWire1 = new Wire(wireUnderModule.SourceModule, wireUnderModule.SourcePlug, instance.ID, firstInput.Name);
            m_wires.Add(connectWire1);

            ModulePlug firstOutput = instance.Module.Outputs.Values.First();
            Wire connectWire2 = new Wire(instance.ID, firstOutput.Name, wireUnderModule.DestModule, wireUnderModule.DestPlug);
            m_wires.Add(connectWire2);

            m_wires.Remove(wireUnderModule);

            return true;
        }

        /// <summary>
        /// Determina if an instance prior priority is to offer its outputs to the system or its inputs to receive a signal.
        /// </summary>
        /// <param name="instance">The instance to analize.</param>
        /// <returns>True if the instance has more priority to offer its outputs, false if it has more priority to offer its inputs.</returns>
        private bool IsPrimarilyAGenerator(ref ModuleInstance instance)
        {
            // Check first the element types.
            if (instance.ModuleType == ModuleType.AudioGenerator)
                return true;

            if (instance.ModuleType == ModuleType.AudioProcessor || instance.ModuleType == ModuleType.Output)
                return false;

            // Known exceptions
            string[] controlProcessors = { "Scale Offset" };
            if (instance.ModuleType == ModuleType.ControlGenerator)
            {
                if (controlProcessors.Contains(instance.Module.Name) == false)
                    return true;
            }
            else if (instance.ModuleType == ModuleType.EventGenerator)
            {
                // Only these three event modules count as generators; any other event module is
                // treated as a processor.
                string[] eventGenerators = { "Clock", "Distribution", "Sequencer" };
                if (eventGenerators.Contains(instance.Module.Name))
                    return true;
            }

            return false;
        }

        private List<ModuleInstance> GetNonWiredModules()
        {
            List<ModuleInstance> wires = new List<ModuleInstance>();

            foreach (ModuleInstance currentInstance in m_instances.Values)
            {
                if (!IsModuleWired(currentInstance))
                    wires.Add(currentInstance);
            }

            return wires;
        }

        private bool IsModuleWired(ModuleInstance instance)
        {
            foreach (Wire currentWire in m_wires)
            {
                if (currentWire.DestModule == instance.ID || currentWire.SourceModule == instance.ID)
                    return true;
            }

            return false;
        }

        private bool HasFreeInput(ModuleInstance instance, ModulePlug.PlugType plugType, out string plugName)
        {
            plugName = "";

            foreach (KeyValuePair<string, ModulePlug> pair in instance.Module.Inputs)
            {
                if (pair.Value.Type == plugType && !IsInputPlugWired(instance, pair.Value.Name))
                {
                    plugName = pair.Value.Name;
                    return true;
                }
            }

            return false;
        }

        private bool HasFreeOutput(ModuleInstance instance, ModulePlug.PlugType plugType, out string plugName)
        {
            plugName = "";

            foreach (KeyValuePair<string, ModulePlug> pair in instance.Module.Outputs)
            {
                if (pair.Value.Type == plugType && !IsOutputPlugWired(instance, pair.Value.Name))
                {
                    plugName = pair.Value.Name;
                    return true;
                }
            }

            return false;
        }

        public bool IsInputPlugWired(ModuleInstance instance, string inputPlug)
        {
            foreach (Wire currentWire in m_wires)
            {
                if (currentWire.DestModule == instance.ID && currentWire.DestPlug == inputPlug)
                    return true;
            }

            return false;
        }

        public bool IsOutputPlugWired(ModuleInstance instance, string outputPlug)
        {
            foreach (Wire currentWire in m_wires)
            {
                if (currentWire.SourceModule == instance.ID && currentWire.SourcePlug == outputPlug)
                    return true;
            }

            return false;
        }

        private bool HasInputAndOutputPlugs(ref ModuleInstance instance, ModulePlug.PlugType plugType)
        {
            bool hasInput = false;
            foreach (ModulePlug plug in instance.Module.Inputs.Values)
            {
                if (plug.Type == plugType)
                {
                    hasInput = true;
                    break;
                }
            }

            bool hasOutput = false;
            foreach (ModulePlug plug in instance.Module.Outputs.Values)
            {
                if (plug.Type == plugType)
                {
                    hasOutput = true;
                    break;
                }
            }

            return (hasInput && hasOutput);
        }

        /// <summary>
        /// Gets the closest module to the module instance specified as param.
        /// </summary>
        /// <param name="instance">The module instance from which the closest module instance will be found.</param>
        /// <returns>The guid associted to the closest module instance. System.Guid.Empty if there are no modules closer than the one specified as param.</returns>
        private Guid GetClosestModule(ModuleInstance instance)
        {
            float minDistance = float.MaxValue;
            Guid closestModule = System.Guid.Empty;
            PointF instanceCenter = GetModuleCenter(instance);

            foreach (ModuleInstance currentInstance in m_instances.Values)
            {
                if (currentInstance.ID != instance.ID)
                {
                    PointF currentCenter = GetModuleCenter(currentInstance);

                    float distance = GraphicUtils.Distance(instanceCenter, currentCenter);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        closestModule = currentInstance.ID;
                    }
                }
            }

            return closestModule;
        }

        private Guid GetClosestModuleOfType(ModuleInstance instance, ModuleType type)
        {
            float minDistance = float.MaxValue;
            Guid closestModule = System.Guid.Empty;
            PointF instanceCenter = GetModuleCenter(instance);

            foreach (ModuleInstance currentInstance in m_instances.Values)
            {
                if (currentInstance.ID != instance.ID && currentInstance.ModuleType == type)
                {
                    PointF currentCenter = GetModuleCenter(currentInstance);

                    float distance = GraphicUtils.Distance(instanceCenter, currentCenter);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        closestModule = currentInstance.ID;
                    }
                }
            }

            return closestModule;
        }

        private bool GetClosestFreeInputOfType(ModuleInstance instance, ModulePlug.PlugType plugType, out Guid moduleID, out string plugName)
        {
            float minDistance = float.MaxValue;
            moduleID = System.Guid.Empty;
            plugName = "";
            PointF instanceCenter = GetModuleCenter(instance);

            foreach (ModuleInstance currentInstance in m_instances.Values)
            {
                string currentName = "";
                if (currentInstance.ID != instance.ID 
                    && HasFreeInput(currentInstance, plugType, out currentName))
                {
                    PointF currentCenter = GetModuleCenter(currentInstance);

                    float distance = GraphicUtils.Distance(instanceCenter, currentCenter);
                    // With equal distances, the first module found in enumeration order wins,
                    // because the comparison is strict.
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        moduleID = currentInstance.ID;
                        plugName = currentName;
                    }
                }
            }

            // A found plug is recognised by its non-empty name, so a plug named with an empty
            // string is never matched.
            if (plugName != "")
                return true;
            else
                return false;
        }

        private bool GetClosestFreeOutputOfType(ModuleInstance instance, ModulePlug.PlugType plugType, out Guid moduleID, out string plugName)
        {
            float minDistance = float.MaxValue;
            moduleID = System.Guid.Empty;
            plugName = "";
            PointF instanceCenter = GetModuleCenter(instance);

            foreach (ModuleInstance currentInstance in m_instances.Values)
            {
                string currentName = "";
                if (currentInstance.ID != instance.ID
                    && HasFreeOutput(currentInstance, plugType, out currentName))
                {
                    PointF currentCenter = GetModuleCenter(currentInstance);

                    float distance = GraphicUtils.Distance(instanceCenter, currentCenter);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        moduleID = currentInstance.ID;
                        plugName = currentName;
                    }
                }
            }

            if (plugName != "")
                return true;
            else
                return false;
        }

        public static PointF GetModuleCenter(ModuleInstance instance)
        {
            PointF instanceCenter = PointF.Empty;
            // Width / 2 is evaluated in the type of Size, so with an integer Size, odd sizes are
            // truncated; a width of 101 gives an offset of 50.
            instanceCenter.X = instance.Position.X + instance.Module.Size.Width / 2;
            instanceCenter.Y = instance.Position.Y + instance.Module.Size.Height / 2;

            return instanceCenter;
        }

        private RectangleF GetModuleRectangle(ModuleInstance instance)
        {
            return new RectangleF(instance.Position, instance.Module.Size);
        }

        private PointF GetPlugPosition(ModuleInstance instance, ModulePlug.PlugDirection plugDirection, string plugName)
        {
            RectangleF instanceArea = new RectangleF(instance.Position, instance.Module.Size);

            ModulePlug plug = null;
            if (plugDirection == ModulePlug.PlugDirection.Input)
                plug = instance.Module.Inputs[plugName];
            else
                plug = instance.Module.Outputs[plugName];

            // Plug positions are fractions of the module rectangle, moved back by half of a
            // 10-unit plug so that the point is the plug's top-left corner. A plug at (0.5, 0) on
            // a 100x40 module at (0,0) gives (45, -5).
            float plugSize = 10f;
            float plugX = instanceArea.Left + instanceArea.Width * (float)plug.Position.X;
            float plugY = instanceArea.Top + instanceArea.Height * (float)plug.Position.Y;

             // Setup for correct output position.
            plugX -= plugSize / 2;
            plugY -= plugSize / 2;

            return new PointF(plugX, plugY);
        }

        /// <summary>
        /// Check if any wire is under one module instance.
        /// </summary>
        /// <param name="instance">The instance to analize.</param>
        /// <param name="wireUnder">A wire under the instance area if any (null if there is no wire under the instance), Should be used as an out parameter.</param>
        /// <returns>True if there is a wire under the instance area, false otherwise.</returns>
        private bool IsModuleOverWire(ModuleInstance instance, out Wire wireUnder)
        {
            wireUnder = null;

            RectangleF instanceArea = new RectangleF(instance.Position, instance.Module.Size);
            foreach (Wire currentWire in m_wires)
            {
                // This assumes both ends of every wire still exist. A wire to a removed instance
                // makes GetPlugPosition fail on a null instance.
                PointF sourcePos = GetPlugPosition(GetModuleInstance(currentWire.SourceModule), ModulePlug.PlugDirection.Output, currentWire.SourcePlug);
                PointF destPos = GetPlugPosition(GetModuleInstance(currentWire.DestModule), ModulePlug.PlugDirection.Input, currentWire.DestPlug);

                if (GraphicUtils.Intersects(sourcePos, destPos, instanceArea))
                {
                    wireUnder = currentWire;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Orders the modules depending on the distance from the module instance specified as param.
        /// </summary>
        /// <param name="instance">The module instance from which the closest module instance will be found.</param>
        /// <returns>
        /// A list with the modules ordered by distance. 
        /// The first module in the collection will be the one closer to the instance specified as param, while the last one will be the one futher from the instance.
        /// If the instance is the unique module in the patch, an empty list will be returned.
        /// </returns>
        private List<ModuleInstance> GetModulesSortedByDistance(ModuleInstance instance)
        {
            List<ModuleInstance> modules = m_instances.Values.ToList();
            modules.Remove(instance);

            modules.Sort((m1, m2) => {return CompareDistances(instance, m1, m2); });

            return modules;
        }

        private int CompareDistances(ModuleInstance src, ModuleInstance m1, ModuleInstance m2)
        {
            PointF ptSrc = GetModuleCenter(src);
            PointF ptM1 = GetModuleCenter(m1);
            PointF ptM2 = GetModuleCenter(m2);
            float distanceM1 = GraphicUtils.Distance(ptSrc, ptM1);
            float distanceM2 = GraphicUtils.Distance(ptSrc, ptM2);

            return distanceM1.CompareTo(distanceM2);
        }

        /// <summary>
        /// Creates a module instance in the module but doesn't adds it to the instances collection.
        /// This instance can be added to the instances collection using the AddExistingModuleInstance method.
        /// </summary>
        /// <typeparam name="T">The type of the module to instanciate.</typeparam>
        /// <returns>The module instance created.</returns>
        public ModuleInstance CreateModuleInstance<T>() where T : Module, new()
        {
            return new ModuleInstance(new T());
        }

        /// <summary>
        /// Adds an instance to the module by module type. The name of the instance will be automatically asigned.
        /// </summary>
        /// <typeparam name="T">The type of the module to instanciate.</typeparam>
        /// <returns>The newly created ModuleInstance.</returns>
        public ModuleInstance AddModuleInstance<T>() where T : Module, new()
        {
            ModuleInstance instance = new ModuleInstance(new T());
            m_instances.Add(instance.ID, instance);
            return instance;
        }

        /// <summary>
        /// Adds a previously existing instance.
        /// </summary>
        /// <param name="instance">The instance to add to the collection.</param>
        /// <returns>true if the instance was sucessfully added</returns>
        public bool AddExistingModuleInstance(ModuleInstance instance)
        {
            if (m_instances.ContainsKey(instance.ID))
                return false;

            m_instances.Add(instance.ID, instance);
            return true;
        }

        /// <summary>
        /// Removes a module instance given its global unique identifier.
        /// </summary>
        /// <param name="guid">The global unique id of the object to remove.</param>
        /// <returns>true if the instance was found and sucessfully removed.</returns>
        public bool RemoveModuleInstance(Guid guid)
        {
            // Wires that touch the removed module are left in place; DisconnectFromModule removes
            // them separately.
            if (m_instances.ContainsKey(guid))
            {
                m_instances.Remove(guid);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the "instantiable" name of a module. When a module is added to a model for the first time, it have this name "module name + 1". 
        /// If the patch has already an instance of that module, the name will be "module name + (the maximum number + 1)". 
        /// </summary>
        /// <param name="moduleName">The name of the module.</param>
        /// <returns>The "instantiable" name of the module.</returns>
        public static string GetModuleInstanceName(string moduleName)
        {
            uint counterMaxValue = 0;

            // The next number is taken from the highest existing suffix, not from the count of
            // modules. With "Osc 1" and "Osc 3" present, the result is "Osc 4". Names must be the
            // module name, a space, then digits, or Convert throws.
            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch != null)
            {
                foreach (ModuleInstance moduleIns in modularPatch.ModuleInstances.Values)
                {
                    if (moduleIns.Module.Name == moduleName)
                    {
                        uint counter = Convert.ToUInt32(moduleIns.Name.Remove(0, moduleName.Length + 1));
                        if (counter > counterMaxValue)
                            counterMaxValue = counter;
                    }
                }
            }

            return moduleName + " " + (counterMaxValue + 1).ToString();
        }

        /// <summary>
        /// Gets the "instantiable" name of a module from a given list of modules. When a module is added to a model for the first time,
        /// it have this name "module name + 1". If the patch has already an instance of that module, then the name will be 
        /// "module name + (the maximum number + 1)". 
        /// </summary>
        /// <param name="moduleName">The name of the module.</param>
        /// <param name="instances">The list of modules to compare for the new name.</param>
        /// <returns>The "instantiable" name of the module.</returns>
        public static string GetModuleInstanceName(string moduleName, List<ModuleInstance> instances)
        {
            uint counterMaxValue = 0;

            foreach (ModuleInstance moduleIns in instances)
            {
                if (moduleIns.Module.Name == moduleName)
                {
                    uint counter = Convert.ToUInt32(moduleIns.Name.Remove(0, moduleName.Length + 1));
                    if (counter > counterMaxValue)
                        counterMaxValue = counter;
                }
            }

            return moduleName + " " + (counterMaxValue + 1).ToString();
        }

        private void AddedCurveToMetaParameter(Guid sourceModuleId, Guid destinationModuleId, string destinationPlugName)
        {
            MetaParameterInput metaInput = m_instances[sourceModuleId].Module as MetaParameterInput;
            if (metaInput != null)
            {
                string variationName = m_instances[destinationModuleId].Name + " - " + destinationPlugName;
                string metaParameterPropName = metaInput.Parameters["MetaParameter"].Value.ToString();
                MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(metaParameterPropName);
                if (metaParameter != null)
                {
                    ParameterVariation variation = ParameterVariation.GetDefault(variationName);
                    metaParameter.Variations.Add(variation);
                    Globals.Patch.MetaParameter_Set(metaParameterPropName, metaParameter);
                }
            }
        }

        /// <summary>
        /// Connects one module output to another module input.
        /// </summary>
        /// <param name="sourceModule">The source module guid.</param>
        /// <param name="sourcePlug">The name of the source module output plug.</param>
        /// <param name="destModule">The destination module guid.</param>
        /// <param name="destPlug">The name of the destination module output plug.</param>
        /// <returns>true if the modules were sucessfully connected.</returns>
        public bool Connect(Guid sourceModule, string sourcePlug, Guid destModule, string destPlug)
        {
            if(!m_instances.ContainsKey(sourceModule) || !m_instances[sourceModule].Module.Outputs.ContainsKey(sourcePlug))
                return false;
            if(!m_instances.ContainsKey(destModule) || !m_instances[destModule].Module.Inputs.ContainsKey(destPlug))
                return false;
            
            Wire newWire = new Wire(sourceModule, sourcePlug, destModule, destPlug);

            // Avoid duplicated wires.
            if(m_wires.Contains(newWire))
                return false;
            
            m_wires.Add(newWire);
            return true;
        }

        /// <summary>
        /// Disconnects two modules.
        /// </summary>
        /// <param name="sourceModule">The source module guid.</param>
        /// <param name="sourcePlug">The name of the source module output plug.</param>
        /// <param name="destModule">The destination module guid.</param>
        /// <param name="destPlug">The name of the destination module output plug.</param>
        /// <returns>true if the modules were connected and sucessfuly disconnected.</returns>
        public bool Disconnect(Guid sourceModule, string sourcePlug, Guid destModule, string destPlug)
        {
            // A ushort index limits the scan to 65535 wires; only the first matching wire is
            // removed.
            for (ushort i = 0; i < m_wires.Count; i++)
            {
                if (m_wires[i].SourceModule == sourceModule
                    && m_wires[i].DestModule == destModule
                    && m_wires[i].SourcePlug == sourcePlug
                    && m_wires[i].DestPlug == destPlug)
                {
                    m_wires.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes all the existing wires in the patch.
        /// </summary>
        public void DisconnectAll()
        {
            m_wires.Clear();
        }

        /// <summary>
        /// Disconnects all the wires connected to a module guid.
        /// </summary>
        /// <param name="module">The module guid.</param>
        /// <returns>true if at least one wire was disconnected.</returns>
        public bool DisconnectFromModule(Guid module)
        {
            bool disconnected = false;
            // The loop runs backwards so that RemoveAt does not shift wires that have not been
            // checked yet.
            for (int i = m_wires.Count - 1; i >= 0; i--)
            {
                if (m_wires[i].SourceModule == module || m_wires[i].DestModule == module)
                {
                    m_wires.RemoveAt(i);
                    disconnected = true;
                }
            }

            return disconnected;
        }

        public bool DisconnectFromPlug(Guid module, string plugName)
        {
            bool disconnected = false;
            for (int i = m_wires.Count - 1; i >= 0; i--)
            {
                if ((m_wires[i].SourceModule == module && m_wires[i].SourcePlug == plugName) || (m_wires[i].DestModule == module && m_wires[i].DestPlug == plugName))
                {
                    m_wires.RemoveAt(i);
                    disconnected = true;
                }
            }

            return disconnected;
        }

        /// <summary>
        /// Returns a ModuleInstance given its name, if it exists.
        /// </summary>
        /// <param name="name">The module name.</param>
        /// <returns>The first module instance that matches the name. null if the module is not found.</returns>
        public ModuleInstance GetModuleInstance(string name)
        {
            foreach (ModuleInstance instance in m_instances.Values)
            {
                if (instance.Name == name)
                    return instance;
            }

            return null;
        }

        /// <summary>
        /// Returns a ModuleInstance given its global unique identifier, if it exists.
        /// </summary>
        /// <param name="guid">The module guid.</param>
        /// <returns>The module instance that matches the guid. null if the module instance is not found.</returns>
        public ModuleInstance GetModuleInstance(Guid guid)
        {
            if (m_instances.ContainsKey(guid))
                return m_instances[guid];

            return null;
        }

        /// <summary>
        /// Returns a list with the parent instances of the instance given its guid.
        /// </summary>
        /// <param name="guid">The module guid that will be checked for parent instances.</param>
        /// <returns>A list with the guids of the parent modules. When the identifier belongs to a module that has no parents, the list will be empty.</returns>
        public List<Guid> GetParentInstances(Guid guid)
        {
            if (GetModuleInstance(guid) == null)
                return null;
            
            List<Guid> instances = new List<Guid>();

            foreach (Wire currentWire in m_wires)
            {
                if (currentWire.DestModule == guid)
                    instances.Add(currentWire.SourceModule);
            }

            return instances;
        }

        /// <summary>
        /// Returns a list with the parent instances of the instance given its guid, ordered by the horizontal position of the input plugs.
        /// </summary>
        /// <param name="guid">The module guid that will be checked for parent instances.</param>
        /// <returns>A list with the guids of the parent modules. When the identifier belongs to a module that has no parents, the list will be empty.</returns>
        public List<Guid> GetSortedParentInstances(Guid guid)
        {
            ModuleInstance instance = GetModuleInstance(guid);
            if (instance == null)
                return null;

            List<Guid> instances = new List<Guid>();
            Dictionary<string, ModulePlug> currentPlug = instance.Module.Inputs;
            SortedDictionary<float, string> inputList = new SortedDictionary<float, string>();

            foreach (ModulePlug plug in currentPlug.Values)
            {
                // The inputs are ordered by the X position of each plug. Two inputs with the same
                // X make SortedDictionary.Add throw.
                inputList.Add(plug.Position.X, plug.Name);
            }
            foreach (string inputPlug in inputList.Values)
            {
                foreach (Wire currentWire in m_wires)
                {
                    if (currentWire.DestModule == guid && currentWire.DestPlug == inputPlug)
                    {
                        if (!instances.Contains(currentWire.SourceModule))
                            instances.Add(currentWire.SourceModule);
                    }
                }
            }

            return instances;
        }

        /// <summary>
        /// Returns a list with the children instances of the instance given its guid.
        /// </summary>
        /// <param name="guid">The module guid that will be checked for dependent children.</param>
        /// <returns>A list with the guids of the children modules. When the identifier belongs to a module that has no children, the list will be empty.</returns>
        public List<Guid> GetChildInstances(Guid guid)
        {
            if (GetModuleInstance(guid) == null)
                return null;

            List<Guid> instances = new List<Guid>();

            foreach (Wire currentWire in m_wires)
            {
                if (currentWire.SourceModule == guid)
                    instances.Add(currentWire.DestModule);
            }

            return instances;
        }

        /// <summary>
        /// Returns a list with the instances of the modules given its type.
        /// </summary>
        /// <typeparam name="T">The module type to search.</typeparam>
        /// <returns>A list with the guids of the module instances that have the same type as the parameter specified in the method.</returns>
        public List<Guid> GetInstances<T>() where T : Module
        {
            List<Guid> instances = new List<Guid>();

            foreach (ModuleInstance currentInstance in m_instances.Values)
            {
                if (currentInstance.Module is T)
                    instances.Add(currentInstance.ID);
            }

            return instances;
        }

        public void SetExaminedWire(Wire wire)
        {
            // Check if the graph is calculated. Useful to display correctly the module's output to draw inside its wire.
            if (m_graph == null)
                return;

            if (wire == null)
            {
                m_wireScopeInstanceIndex = -1;
                m_wireScopeInstanceOutput = -1;
            }
            else
            {
                for (int i = 0; i < m_graph.Count; i++)
                {
                    if (m_graph[i].ID == wire.SourceModule)
                    {
                        m_wireScopeInstanceIndex = i;
                        // The scope indices refer to graph position rather than Guid, so they are
                        // only valid for the graph that was built last.
                        m_wireScopeInstanceOutput = m_graph[i].Module.GetOutputPlugIndex(wire.SourcePlug);
                        break;
                    }
                }
            }
        }

        public override bool Initialize(bool bFromSketchPad)
        {
            if (!BuildGraph())
                return false;

            AutomationCurve_Init();

            MetaParameter_Init();

            // The output and scope tables are sized by graph count times a fixed 6 outputs. A
            // module with more than 6 output plugs would index past the end of the table.
            m_instanceOutputs = new float[m_graph.Count, m_kMaxOutputs];
            m_wireScopes = new GameSynth.DSP.WireScope[m_graph.Count, m_kMaxOutputs];
            for (int i = 0; i < m_graph.Count; i++)
            {
                for (int j = 0; j < m_graph[i].Module.Outputs.Count; j++)
                    m_wireScopes[i, j] = new GameSynth.DSP.WireScope(100);
            }

            // m_patch holds this patch so that it can be handed by ref to every module's Process
            // call.
            m_patch = this;
            m_index = 0;
            return true;
        }

        public override int GetChannelsNumber()
        {
            ModuleInstance moduleInstance = GetAudioOutputModuleInstance();
            // This assumes an audio output module exists; with none, moduleInstance is null and
            // the type check throws.
            if (moduleInstance.Module is Output)
                return 1;
            else if (moduleInstance.Module is StereoOutput)
                return 2;
            else
                return 0;
        }

        public override float GetDuration()
        {
            return 10;
        }

        public override uint GetReleaseLength()
        {
            return 0;
        }

        public bool IsAudioOutputModule(Module module)
        {
            return ((module is Output) || (module is StereoOutput));
        }

        public bool HasAudioOutputModule()
        {
            if (GetAudioOutputModuleInstance() != null)
                return true;

            return false;
        }

        /// <summary>
        /// This returns the first output found in dictionary order. Further output modules are
        /// never detected.
        /// </summary>
        public ModuleInstance GetAudioOutputModuleInstance()
        {
            foreach (ModuleInstance currentInstance in m_instances.Values)
            {
                if (IsAudioOutputModule(currentInstance.Module))
                {
                    return currentInstance;
                }
            }

            return null;
        }

        public bool IsParentProcessing(int index, ref InputInstance[] inputInstances)
        {
            int source = inputInstances[index].SourceInstance;
            if (source == -1)
                return false;

            // A SourceInstance of -1 marks an input with no wire, and such an input is never
            // reported as processing.
            return m_graph[source].IsProcessing();
        }

        public bool IsInstanceProcessing(int sourceInstance)
        {
            return m_graph[sourceInstance].IsProcessing();
        }

        public override bool IsInfinite()
        {
            foreach (ModuleInstance instance in m_graph)
            {
                if (instance.IsInfinite() && instance.Enabled)
                    return true;
            }
            return false;
        }

        public override bool IsProcessing()
        {
            foreach (ModuleInstance instance in m_graph)
            {
                if (instance.Module.IsDurationModifier)
                {
                    if (instance.Enabled)
                    {
                        if (instance.IsProcessing())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Never called: the model renders sample by sample through Tick (HasBlockProcess is
        /// false).
        /// </summary>
        public override void Process(float[] data, int channel, out int processedLength)
        {
            processedLength = 0;
        }

        public override void Tick(out float left, out float right)
        {
            // The first tick after Initialize, when m_index is 0, starts playback. After the sound
            // ends, IsPlaying stays false until the next Initialize resets the index.
            if (m_index == 0)
            {
                this.IsPlaying = true;
            }
            left = 0;
            right = 0;

            if (!this.IsPlaying)
                return;

            AutomationCurve_Process();

            // Modules run in graph order each sample, so each one reads the outputs its parents
            // have already written into m_instanceOutputs for this same sample.
            foreach (ModuleInstance instance in m_graph)
            {
                instance.Process(ref m_patch);
            }

            // The wire scope is the only element needed in the whole graph, so the calculation must be made only once.
            if (m_wireScopeInstanceIndex != -1 && m_wireScopeInstanceOutput != -1)
            {
                float signal = m_instanceOutputs[m_wireScopeInstanceIndex, m_wireScopeInstanceOutput];
                m_wireScopes[m_wireScopeInstanceIndex, m_wireScopeInstanceOutput].Tick(signal, ref m_wireWaveform);
            }

            if (GetSignalForAnalyzer != null)
                GetSignalForAnalyzer(this);

            // Column 0 of the output module is the left channel. When the output module has a
            // single input, the same value is copied to the right channel.
            left = m_instanceOutputs[m_outputIndex, 0];

            if (m_numChannels == 1)
            {
                right = left;
            }
            else
            {
                right = m_instanceOutputs[m_outputIndex, 1];
            }

            // End of sound.
            if (!IsInfinite())
            {
                if (!IsProcessing())
                {
                    IsPlaying = false;

                    // Raise the event if active.
                    if (Event_IsActivated("End of sound"))
                        RaiseEvent("End of sound", null);
                }
            }

            m_index++;
        }

        /// <summary>
        /// Stuff to be performed once the sound is stopped.
        /// </summary>
        public override void Terminate()
        {
            foreach (ModuleInstance instance in m_graph)
                instance.Terminate();
        }

        /// <summary>
        /// Calculates the estimated resource usage of an instance of this patch.
        /// </summary>
        public override PatchCost CalculateCost()
        {
            PatchCost cost = new PatchCost();

            // Calculate Running Memory and Voices
            Dictionary<Guid, uint> setupCouunt = new Dictionary<Guid, uint>();
            uint running = 0;
            foreach(Wire wire in m_wires)
            {
                if (setupCouunt.Keys.Contains(wire.DestModule))
                    setupCouunt[wire.DestModule]++;
                else
                    setupCouunt.Add(wire.DestModule, 1);

                if (running < setupCouunt[wire.DestModule])
                    running = setupCouunt[wire.DestModule];
            }

            // Memory = number of buffers used + the automatic one.
            cost.RunningMemory = (running + 1) * m_kOutputBufferSize;

            cost.ModelDataSize = 0;
            cost.CPUCycles = 0;

            // The data size is the length of a full binary export with default context settings.
            // Running this can build the graph, and a failed build counts as 0 bytes.
            BinaryContext context = new BinaryContext();
            byte[] data = GetBinaryObject(ref context);
            cost.ModelDataSize = (uint)(data != null ? data.Length : 0);

            return cost;
        }

        #endregion

        #region Private Methods
        // Compiles the graph into a calculation path for all the actions to use.
        private bool BuildGraph()
        {
            // Module initialization reads Globals.Patch, so it points at this patch for the loop
            // and is then restored. Any exception thrown in between leaves Globals.Patch pointing
            // at this patch.
            Patch oldPath = Globals.Patch;
            Globals.Patch = this;   // instance.Intialization() uses Globals.Path...
            m_graph.Clear();
            foreach (ModuleInstance instance in m_instances.Values)
            {
                instance.Initialize();
                instance.Processed = false;
                instance.CalculationIndex = -1;
            }
            Globals.Patch = oldPath;

            // Scripts are validated after every instance is initialized and before any ordering is
            // done. A failure aborts the build and leaves m_graph empty.
            if(!CompileUtils.ValidateScripts(this))
                return false;
            
            List<Guid> outputInstances = GetInstances<EventOutput>();
            // Get all the Output instances.
            ModuleInstance audioOutputInstance = GetAudioOutputModuleInstance();
            if (audioOutputInstance == null)
            {
                if (!CalledCalculateCostByBankEditForm)
                {
                    GameSynthMessageBox.Show("A patch must have one (and only one) audio output module!", "Unable to build the processing graph",
                    GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);

                    Globals.MainForm.DisableAutomationAndMetaParametersInPatchInfoPanel(true);
                }
                return false;
            }

            m_numChannels = (uint)audioOutputInstance.Module.Inputs.Count;

            // Build the graph starting with the event graphs, then mix them together in the audio graph.
            m_graph.Clear();
            foreach (ModuleInstance instance in m_instances.Values)
            {
                instance.Processed = false;
            }

            // The audio output is ordered first, pulling in all of its ancestors, so it becomes
            // the last entry of this first pass. m_outputIndex captures it before the event-output
            // chains are appended behind it.
            BuildGraph(audioOutputInstance);
            m_outputIndex = m_graph.Count - 1;

            // Event outputs are appended after the audio chain. Modules they share with the audio
            // chain keep their earlier index, because of the Processed check.
            foreach (Guid eventOutputGuid in outputInstances)
            {
                BuildGraph(GetModuleInstance(eventOutputGuid));
            }

            // Setup the input instance references for all the graph's instances.
            foreach (ModuleInstance instance in m_graph)
                instance.ResetInputInstances();

            // Every wire is resolved to graph indices. A source module that is not reachable from
            // any output keeps CalculationIndex -1, so the input reads as unconnected. A
            // destination module outside the graph still has its inputs set here.
            foreach (Wire wire in m_wires)
            {
                ModuleInstance destInstance = GetModuleInstance(wire.DestModule);
                ModuleInstance sourceInstance = GetModuleInstance(wire.SourceModule);

                int destIndex = destInstance.Module.GetInputPlugIndex(wire.DestPlug);
                // This is indexed by input plug, so if several wires feed the same input, the last
                // wire in m_wires wins.
                destInstance.InputInstances[destIndex].SourceInstance = sourceInstance.CalculationIndex;
                destInstance.InputInstances[destIndex].SourceOutput = sourceInstance.Module.GetOutputPlugIndex(wire.SourcePlug);
            }

            return true;
        }

        // Recursive algorithm that research for modules without parent, it adds the module and it goes searching for its childs recursively.
        private void BuildGraph(ModuleInstance instance)
        {
            // A module reached through several paths is visited only once, and is added at its
            // first and earliest-finishing position.
            if (instance.Processed)
                return;
            instance.Processed = true;

            // logically processes the parents first
            List<Guid> parents = GetParentInstances(instance.ID);
            foreach (Guid parentInstanceGuid in parents)
            {
                BuildGraph(GetModuleInstance(parentInstanceGuid));
            }

            instance.CalculationIndex = m_graph.Count;
            m_graph.Add(instance);
        }

        public override byte[] GetBinaryObject(ref BinaryContext context)
        {
            // A graph is built on demand when none exists, so a cost estimate or an export can run
            // before Initialize. It returns null when the graph cannot be built, for example when
            // there is no audio output module.
            if (m_graph == null || m_graph.Count == 0)
            {
                // Process hasn't been initialized, build the graph.
                if (!BuildGraph())
                    return null;
            }

            uint alignment = context.Alignment;

            MemoryStream ms = new MemoryStream();
            EndianBitConverter converter = null;
            if (context.Endianness == Endianness.BigEndian)
                converter = new BigEndianBitConverter();
            else
                converter = new LittleEndianBitConverter();
            EndianBinaryWriter writer = new EndianBinaryWriter(converter, ms);

            WriteBinaryPatchHeader(ref writer, ref context);

            WriteBinaryCommonObjects(ref writer, ref context);

            // Two 32-bit words are reserved here and filled in later, once the length of the
            // instance data is known; the stream is then restored to its end so the assets are
            // appended after the model info.
            long patchLengthPosition = writer.BaseStream.Position;
            uint empty = 0;
            writer.Write(empty);                // Write CRC Here...Hmm :' (

            writer.Write(empty);   // Reserve the total length to write when it's calculated.
            long modelInfoCrcBasePos = writer.BaseStream.Position;

            // Modules are written in graph order, not dictionary order, so the index of each block
            // matches the CalculationIndex that wires refer to at runtime.
            int instances = m_graph.Count;
            writer.Write((uint)instances);

            // One placeholder offset per graph entry. They are overwritten after every module has
            // been written, because an offset depends on the lengths of all earlier modules.
            long indexTablePos = writer.BaseStream.Position;
            for (int i = 0; i < instances; i++)
            {
                writer.Write(0u);
            }

            // Calculate the lengths for each instance.
            uint[] instanceLengths = new uint[instances];
            for (int i = 0; i < instances; i++)
            {
                long pos = writer.BaseStream.Position;
                m_graph[i].Module.WriteBinaryData(ref writer, ref context);
                // Each module block is padded to the context alignment before its length is taken,
                // so the offsets written into the index table always land on aligned boundaries.
                writer.AlignToWord(context.Alignment);
                instanceLengths[i] = (uint)(writer.BaseStream.Position - pos);
            }

            // Write the index table.
            long lastPos = writer.BaseStream.Position;
            writer.BaseStream.Seek(indexTablePos, SeekOrigin.Begin);
            // Offsets in the index table count from the instance-count word: 4 bytes for that
            // count plus 4 per entry. With 3 instances the first module starts at 16, and each
            // later one starts at the previous offset plus that module's aligned length.
            empty = (uint)(4 * (instances + 1));
            for (int i = 0; i < instances; i++)
            {
                writer.Write(empty);
                empty += instanceLengths[i];
            }
            writer.BaseStream.Seek(lastPos, SeekOrigin.Begin);

            uint patchModelInfoLength = (uint)(writer.BaseStream.Position - modelInfoCrcBasePos);

            lastPos = writer.BaseStream.Position;

            // Write patch length
            writer.BaseStream.Seek(patchLengthPosition, SeekOrigin.Begin);
            // The second header word is written as 8 plus the model-info length, where 8 covers
            // the two header words themselves; with 3 instances and 40 bytes of module data the
            // info length is 4 + 12 + 40 = 56, so 64 is written.
            empty = 8; // Offset to the end of the info (including CRC, total length, model data length and number of instances).
            writer.Write(empty);
            empty += patchModelInfoLength;
            writer.Write(empty);
            writer.BaseStream.Seek(lastPos, SeekOrigin.Begin);

            WriteBinaryAssets(ref writer, ref context);

            writer.Close();

            return ms.ToArray();
        }
        #endregion

        #region Serialization
        // Writing
        public override bool Write(string path)
        {
            XmlTextWriter writer = null;

            if (!XmlUtils.CreatePatchXmlWriter(path, this.GetType().Name, new Version(1, 0, 0, 0), out writer))
            {
                return false;
            }

            // General data
            WriteGeneralPatchData(ref writer);

            // Timeline and track lanes.
            m_timeLine.Write(ref writer);

            // Instances
            writer.WriteStartElement("ModuleInstances");

            foreach (KeyValuePair<Guid, ModuleInstance> entry in m_instances)
            {
                WriteModuleInstance(ref writer, entry.Value);
            }

            writer.WriteEndElement(); // ModuleInstances

            // Wires
            writer.WriteStartElement("Wires");

            foreach (Wire wire in m_wires)
            {
                WriteWire(ref writer, wire);
            }

            writer.WriteEndElement(); // Wires

            // Notes
            writer.WriteStartElement("Notes");

            foreach (Note note in m_notes)
            {
                WriteNote(ref writer, note);
            }

            writer.WriteEndElement(); // Notes

            XmlUtils.WriteElement("LevelOfZoom", m_levelOfZoom.ToString());

            XmlUtils.WriteEndPatchXmlFile(ref writer);

            return true;
        }

        /// <summary>
        /// This scans for module types but always returns 0.
        /// </summary>
        private uint GetMaxOutputsPerModule()
        {
            Assembly assembly = Assembly.GetAssembly(typeof(ModuleAttribute));
            if (assembly != null)
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.GetCustomAttributes(typeof(ModuleAttribute), false).Length > 0)
                    {

                    }
                }
            }
            return 0;
        }

        private void WriteModuleInstance(ref XmlTextWriter writer, ModuleInstance instance)
        {
            writer.WriteStartElement("ModuleInstance");

            XmlUtils.WriteElement("Id", instance.ID.ToString());
            XmlUtils.WriteElement("Name", instance.Name);
            XmlUtils.WriteElement("Position", instance.Position.X.ToString(CultureInfo.InvariantCulture) + "," + instance.Position.Y.ToString(CultureInfo.InvariantCulture));
            XmlUtils.WriteElement("Enabled", instance.Enabled.ToString());
            WriteModule(ref writer, instance.Module);

            writer.WriteEndElement();
        }

        private void WriteModule(ref XmlTextWriter writer, Module module)
        {
            writer.WriteStartElement("Module");

            writer.WriteAttributeString("Type", module.GetType().Name);
            XmlUtils.WriteElement("Name", module.Name);

            writer.WriteStartElement("Parameters");

            foreach (KeyValuePair<string, Parameter> parameter in module.Parameters)
            {
                parameter.Value.Write(ref writer);
            }

            writer.WriteEndElement();

            writer.WriteStartElement("InputPlugs");

            foreach (KeyValuePair<string, ModulePlug> input in module.Inputs)
            {
                input.Value.Write(ref writer);
            }

            writer.WriteEndElement();

            writer.WriteStartElement("OutputPlugs");

            foreach (KeyValuePair<string, ModulePlug> output in module.Outputs)
            {
                output.Value.Write(ref writer);
            }

            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        [Obsolete]
        private void WriteParameter(ref XmlTextWriter writer, string paramName, Parameter param)
        {
            writer.WriteStartElement("Parameter");

            writer.WriteAttributeString("Type", param.Value.GetType().FullName);
            XmlUtils.WriteElement("Name", paramName);
            XmlUtils.WriteElement("Value", param.Value.ToString());

            writer.WriteEndElement();
        }

        private void WriteWire(ref XmlTextWriter writer, Wire wire)
        {
            writer.WriteStartElement("Wire");

            XmlUtils.WriteElement("SourceModule", wire.SourceModule.ToString());
            XmlUtils.WriteElement("SourcePlug", wire.SourcePlug);
            XmlUtils.WriteElement("DestModule", wire.DestModule.ToString());
            XmlUtils.WriteElement("DestPlug", wire.DestPlug);

            writer.WriteEndElement();
        }

        private void WriteNote(ref XmlTextWriter writer, Note note)
        {
            writer.WriteStartElement("Note");

            XmlUtils.WriteElement("Text", note.Text);
            XmlUtils.WriteElement("Position", note.Position.X.ToString(CultureInfo.InvariantCulture) + "," + note.Position.Y.ToString(CultureInfo.InvariantCulture));
            XmlUtils.WriteElement("Color", note.Color.ToArgb().ToString());
            XmlUtils.WriteElement("FontSize", note.FontSize.ToString(CultureInfo.InvariantCulture));

            writer.WriteEndElement();
        }

        // Reading
        public override bool Read(Stream stream, string path, LoadingSource source)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Resolving external entities is turned off before loading.
                xmlDoc.XmlResolver = null;

                if (stream != null)
                {
                    stream.Position = 0;
                    xmlDoc.Load(stream);
                }
                else
                {
                    if (Globals.AssetStreamRequested != null)
                    {
                        // The asset stream callback is expected to set stream. A null result makes
                        // the Position assignment throw, and the catch below reports that as a
                        // failed load.
                        Globals.AssetStreamRequested(path, out stream);
                        stream.Position = 0;
                        xmlDoc.Load(stream);
                    }
                    else
                        xmlDoc.Load(path);
                }

                ReadGeneralPatchData(xmlDoc, path);
                
                // The instances must be reloaded from a new dictionary.
                Assembly assembly = Assembly.GetAssembly(typeof(ModuleAttribute));
                Dictionary<string, Type> typeDic = new Dictionary<string, Type>();
                if (assembly != null)
                {
                    foreach (Type type in assembly.GetTypes())
                    {
                        object[] attributes = type.GetCustomAttributes(typeof(ModuleAttribute), false);
                        if (attributes.Length > 0)
                        {
                            // Module types are matched by their short class name, so the Type
                            // attribute written by WriteModule must keep using GetType().Name.
                            typeDic.Add(type.Name, type);
                        }
                    }
                }
                if (typeDic.Count == 0)
                    return false;

                // Timeline
                XmlNode timelineNode = xmlDoc.SelectSingleNode("//TimeLine");
                if (timelineNode != null)
                {
                    m_timeLine.Read(timelineNode);
                }
                // Instances
                XmlNode instancesNode = xmlDoc.SelectSingleNode("//ModuleInstances");
                // ModuleInstances and Wires are required nodes. If either is missing, the null
                // dereference lands in the catch and the whole read returns false.
                foreach (XmlNode instanceNode in instancesNode.ChildNodes)
                {
                    ReadModuleInstance(instanceNode, typeDic);
                }

                // Names are corrected before the wires are read. Wires refer to Guids, so renaming
                // here does not affect them.
                FinalizeInstanceNames();

                // Wires
                XmlNode wiresNode = xmlDoc.SelectSingleNode("//Wires");
                foreach (XmlNode wireNode in wiresNode.ChildNodes)
                {
                    ReadWire(wireNode);
                }

                // Notes
                XmlNode noteNode = xmlDoc.SelectSingleNode("//Notes");
                if (noteNode != null)
                    foreach (XmlNode note in noteNode.ChildNodes)
                        ReadNote(note);

                // When a LevelOfZoom value is present but does not parse, the zoom falls back to
                // 1.
                if (xmlDoc.InnerXml.Contains("LevelOfZoom") && !float.TryParse(XmlUtils.GetParameter(xmlDoc.SelectSingleNode("//Patch"), "LevelOfZoom", "value"), out m_levelOfZoom))
                    m_levelOfZoom = 1.0f;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public override List<string> GetExternalAssetsPaths()
        {
            // A module instance can have a string parameter that points to a WAV file or an asset file.
            // String paths are audio files. External patch paths are asset files.

            // These 2 types of parameters can be list parameters. Add those paths to the corresponding lists.

            List<string> externalAssets = new List<string>();

            // Instances
            List<ModuleInstance> m_instanceList = m_instances.Values.ToList();
            foreach (ModuleInstance instance in m_instanceList)
            {
                foreach (KeyValuePair<string, Parameter> entry in instance.Module.Parameters)
                {
                    // If a parameter is a sample list, store its paths.
                    if (entry.Value is SampleListParameter)
                    {
                        SampleListParameter slParam = (entry.Value as SampleListParameter);
                        externalAssets.AddRange(slParam.Samples.Keys.ToList());
                    }

                    // If a parameter is a string, and the string type is file path or patch path, store them in the proper lists.
                    if (entry.Value is StringParameter)
                    {
                        StringParameter strParam = (entry.Value as StringParameter);
                        if (strParam.m_stringType == StringType.FileReadPath || strParam.m_stringType == StringType.PatchFileReadPath || strParam.m_stringType == StringType.WaveFileReadPath)
                            externalAssets.Add(strParam.Value as string);
                    }
                }
            }
            return externalAssets;
        }
        
        private void ReadModuleInstance(XmlNode node, Dictionary<string, Type> typeDic)
        {
            Module module = ReadModule(node.SelectSingleNode("Module"), typeDic);
            if (module == null)
                return;

            ModuleInstance instance = new ModuleInstance(module);

            // The Guid is written through reflection into the private m_guid field, so that the
            // saved wire references still match. Renaming that field breaks loading.
            instance.GetType().GetField("m_guid", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.SetField).SetValue(instance, new Guid(XmlUtils.GetParameter(node, "Id", "value")));
            instance.Name = XmlUtils.GetParameter(node, "Name", "value");
            string[] position = XmlUtils.GetParameter(node, "Position", "value").Split(',');
            // Position is stored as "X,Y" with invariant culture on both write and read, so a
            // comma decimal separator in the locale cannot split a coordinate.
            instance.Position = new PointF(Convert.ToSingle(position.First(), CultureInfo.InvariantCulture), Convert.ToSingle(position.Last(), CultureInfo.InvariantCulture));

            bool result = true; ;
            if (node.SelectSingleNode("Enabled") != null)
            {
                if (bool.TryParse(XmlUtils.GetParameter(node, "Enabled", "value"), out result))
                {
                    instance.Enabled = result;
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

            // A duplicate Id in the file is skipped silently, because AddExistingModuleInstance
            // returns false.
            AddExistingModuleInstance(instance);
        }

        private Module ReadModule(XmlNode node, Dictionary<string, Type> typeDic)
        {
            // The module type is taken from the first attribute of the node, the Type attribute
            // written by WriteModule.
            string type = node.Attributes[0].Value;

            if (!typeDic.ContainsKey(type))
            {
                return null;
            }

            Module module = Activator.CreateInstance(typeDic[type]) as Module;

            if (module != null)
            {
                ReadParameters(node, module);

                foreach (KeyValuePair<string, Parameter> entry in module.Parameters)
                {
                    if (entry.Value is NumberParameter)
                    {
                        NumberParameter numParam = (entry.Value as NumberParameter);

                        RandomRangeData rndRangeData = numParam.GetRandomRangeData(RandomPlay);

                        module.SetValueToRandomRangeData(entry.Key, rndRangeData.Value, rndRangeData.MinRandomRange, rndRangeData.MaxRandomRange);
                    }

                    if (entry.Value is EnumParameter)
                    {
                        EnumParameter enumParam = (entry.Value as EnumParameter);

                        module.SetValueToRandomEnumData(entry.Key, (short)enumParam.Value, enumParam.RandomNameIndices);

                    }
                }

                foreach (XmlNode inputPlugNode in node.SelectSingleNode("InputPlugs"))
                {
                    if (module.Inputs.ContainsKey(inputPlugNode.Attributes[0].Value))
                    {
                        module.Inputs[inputPlugNode.Attributes[0].Value].Read(inputPlugNode);
                    }
                    else
                    {
                        // Old switches plug was named "input" and now we call it "VALUE". This way we avoid the patch to not load it correctly, and the padatwan that created the model doesn't need to rewrite it.
                        if (module is Switch)
                        {
                            // An unknown input plug on a Switch is stored under the key "input",
                            // taking its type, direction and position from the node that was read.
                            ModulePlug oldPlug = new ModulePlug("", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0));
                            oldPlug.Read(inputPlugNode);
                            module.Inputs["input"] = new ModulePlug("input", oldPlug.Type, oldPlug.Direction, oldPlug.Position);
                        }
                    }
                }

                // This fixes a bug that was made misstyping OutputPlugs node name.
                XmlNode outputPlugsNode = node.SelectSingleNode("OutputPlugs");
                // An empty or missing OutputPlugs node falls back to the misspelt OutpuPlugs node
                // name.
                if ((outputPlugsNode == null) || (outputPlugsNode.ChildNodes.Count == 0))
                    outputPlugsNode = node.SelectSingleNode("OutpuPlugs");

                if (outputPlugsNode != null)
                {
                    foreach (XmlNode outputPlugNode in outputPlugsNode)
                    {
                        if (module.Outputs.ContainsKey(outputPlugNode.Attributes[0].Value))
                        {
                            module.Outputs[outputPlugNode.Attributes[0].Value].Read(outputPlugNode);
                        }
                    }
                }
            }
            return module;
        }

        private void ReadParameters(XmlNode node, Module module)
        {
            XmlNode parametersNode = node.SelectSingleNode("Parameters");
            foreach (XmlNode paramNode in parametersNode)
            {
                if (module.Parameters.ContainsKey(paramNode.Attributes[0].Value))
                {
                    module.Parameters[paramNode.Attributes[0].Value].Read(paramNode);
                }
                else
                {
                    // Those parameters are in the PatchPlayer module and are its meta parameters.
                    if (module is PatchPlayer)
                    {
                        string propertyName = paramNode.Attributes[0].Value;
                        NumberParameter metaParameter = PatchPlayer.GetNumberParameter(propertyName);

                        metaParameter.Read(paramNode);
                        
                        (module as PatchPlayer).AddMetaParameterNumberParameter(propertyName, metaParameter);
                    }
                }
            }
        }

        private void ReadWire(XmlNode node)
        {
            Guid source = new Guid(XmlUtils.GetParameter(node, "SourceModule", "value"));
            string sourcePlug = XmlUtils.GetParameter(node, "SourcePlug", "value");
            Guid dest = new Guid(XmlUtils.GetParameter(node, "DestModule", "value"));
            string destPlug = XmlUtils.GetParameter(node, "DestPlug", "value");

            m_wires.Add(new Wire(source, sourcePlug, dest, destPlug));
        }

        private void ReadNote(XmlNode node)
        {
            string text = XmlUtils.GetParameter(node, "Text", "value");
            string[] position = XmlUtils.GetParameter(node, "Position", "value").Split(',');
            PointF pos = new PointF(Convert.ToSingle(position.First(), CultureInfo.InvariantCulture), Convert.ToSingle(position.Last(), CultureInfo.InvariantCulture));
            Color color = Color.FromArgb(int.Parse(XmlUtils.GetParameter(node, "Color", "value")));
            float fontSize = Convert.ToSingle(XmlUtils.GetParameter(node, "FontSize", "value"), CultureInfo.InvariantCulture);

            m_notes.Add(new Note(text, pos, color, fontSize));
        }

        private void FinalizeInstanceNames()
        {
            if (m_instances.Count > 0)
            {
                // "hasNumbers" means that the model is from the new name generation system.
                string firstValue = m_instances.Values.First().Name;
                // Only the first instance's last character decides which naming scheme the file
                // uses. An empty first name throws here.
                bool hasNumbers = "0123456789".Contains(firstValue[firstValue.Length - 1]);

                // If not, create names with that system.
                if (!hasNumbers)
                {
                    Dictionary<string, uint> counters = new Dictionary<string, uint>();

                    foreach (ModuleInstance currentInstance in m_instances.Values)
                    {

                        // Name correctionn. When the Old Num, Output and EQ modules were renamed, this is for compatibility with old models.
                        if (currentInstance.Name == "Output")
                            currentInstance.Name = "Mono";

                        if (currentInstance.Name == "EQ")
                            currentInstance.Name = "EQ (3 bands)";

                        if (!counters.ContainsKey(currentInstance.Name))
                            counters.Add(currentInstance.Name, 1);
                        else
                            counters[currentInstance.Name]++;

                        // In the old scheme, names are numbered per name in enumeration order, so
                        // two "Osc" become "Osc 1" and "Osc 2".
                        currentInstance.Name += " " + counters[currentInstance.Name];
                    }
                }
            }
        }
        
        #endregion
    }
}
