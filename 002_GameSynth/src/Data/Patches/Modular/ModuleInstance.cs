using System;
using System.Drawing;


namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Holds the per-patch state of one Module: position, ID, display name, bypass flag, output row
    /// and one InputInstance per module input.
    /// </summary>
    public class ModuleInstance : IModularPanelObject
    {
        private PointF m_position = PointF.Empty;
        private Guid m_guid = Guid.Empty;
        private string m_name = "";

        private Module m_module;
        private ModuleType m_type;
        private bool m_bSelected;
        private bool m_bEnabled = true;
        private bool m_bProcessed;
        /// <summary>
        /// -1 means no output row is assigned yet. Process writes
        /// patch.InstanceOutputs[m_calculationIndex, ...], so this must be set to a valid row
        /// before the first Process call.
        /// </summary>
        private int m_calculationIndex = -1;
        private InputInstance[] m_inputInstances;

        /// <summary>
        /// Counts bypassed Process calls since Initialize. The enabled path returns before the
        /// increment, so this only advances while the module is bypassed.
        /// </summary>
        private uint m_index;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get { return m_name; } set { m_name = value; } }
        
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        public PointF Position { get { return m_position; } set { m_position = value; } }
        
        /// <summary>
        /// Gets the rectangle.
        /// </summary>
        /// <value>The rectangle.</value>
        public RectangleF Rectangle { get { return new RectangleF(m_position, m_module.Size); } }
        
        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public Guid ID { get { return m_guid; } }
        
        /// <summary>
        /// Gets the module.
        /// </summary>
        /// <value>The module.</value>
        public Module Module { get { return m_module; } }
        
        /// <summary>
        /// Gets the module type.
        /// </summary>
        /// <value>The type.</value>
        public ModuleType ModuleType { get { return m_type; } }
        
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ModuleInstance"/> is processed.
        /// </summary>
        /// <value><c>true</c> if processed; otherwise, <c>false</c>.</value>
        public bool Processed { get { return m_bProcessed; } set { m_bProcessed = value; } }
        
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ModuleInstance"/> is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        public bool Selected { get { return m_bSelected; } set { m_bSelected = value; } }
        
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ModuleInstance"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }

        /// <summary>
        /// Gets or sets the index of the calculation.
        /// </summary>
        /// <value>The index of the calculation.</value>
        public int CalculationIndex { get { return m_calculationIndex; } set { m_calculationIndex = value; } }

        /// <summary>
        /// Gets or sets the input instances.
        /// </summary>
        /// <value>The input instances.</value>
        public InputInstance[] InputInstances { get { return m_inputInstances; } set { m_inputInstances = value; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleInstance"/> class.
        /// </summary>
        public ModuleInstance() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleInstance"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public ModuleInstance(Module module)
        {
            m_module = module;
            m_guid = Guid.NewGuid();
            // This constructor names the instance through ModularPatch.GetModuleInstanceName,
            // while CreateInstance takes m_module.Name unchanged.
            m_name = ModularPatch.GetModuleInstanceName(module.Name);
            m_calculationIndex = -1;
            m_bEnabled = true;
            
            // Every Module subclass needs a ModuleAttribute. Without one, GetCustomAttribute
            // returns null and reading Type throws.
            m_type = ((ModuleAttribute)Attribute.GetCustomAttribute(m_module.GetType(), typeof(ModuleAttribute))).Type;
            
            // One InputInstance per declared input. Process and ResetInputInstances index this
            // array by input number.
            InitializeInputInstances();
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static ModuleInstance CreateInstance<T>() where T : Module, new()
        {
            // This path leaves m_inputInstances null. InputInstances must be assigned before
            // Process or ResetInputInstances runs.
            ModuleInstance newInstance = new ModuleInstance();
            newInstance.m_module = new T();
            newInstance.m_guid = Guid.NewGuid();

            newInstance.m_name = newInstance.m_module.Name;
            newInstance.m_calculationIndex = -1;
            newInstance.m_bEnabled = true;

            newInstance.m_type = ((ModuleAttribute)Attribute.GetCustomAttribute(newInstance.Module.GetType(), typeof(ModuleAttribute))).Type;

            return newInstance;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            m_module.Initialize();
            // Resetting the counter makes a bypassed event generator fire its single trigger again
            // after re-initialisation.
            m_index = 0;
        }

        /// <summary>
        /// Determines whether [this instance is infinite].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [this instance is infinite]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInfinite()
        {
            return m_module.IsInfinite();
        }
        /// <summary>
        /// Determines whether [this instance is processing].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [this instance is processing]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsProcessing()
        {
            return m_module.IsProcessing();
        }

        /// <summary>
        /// Processes this instance.
        /// </summary>
        /// <param name="patch">The patch.</param>
        public void Process(ref ModularPatch patch)
        {
            // check if enabled first
            if (m_bEnabled)
            {
                 // Returning here keeps m_index unchanged while the module is enabled.
                 m_module.Process(ref patch, m_calculationIndex, ref m_inputInstances);
                 return;
            }

            // When bypassed, the module type decides which neutral value is written in place of
            // real output.
            ModuleAttribute attr = ((ModuleAttribute[])m_module.GetType().GetCustomAttributes(typeof(ModuleAttribute), false))[0];

            // bypass audio processor module
            // audio processors pass through the first connected input
            if (attr.Type == ModuleType.AudioProcessor)
            {
                float processedVal = 0;
                // Output stays 0 when no input reports a value.
                patch.InstanceOutputs[m_calculationIndex, 0] = processedVal;

                for (int k = 0; k < m_inputInstances.Length; k++)
                {

                    // The loop stops at the first input for which GetInputPlugValue returns true,
                    // so later inputs are ignored.
                    if (m_module.GetInputPlugValue(ref patch, k, ref m_inputInstances, ref processedVal))
                    {
                        // get first input value
                        patch.InstanceOutputs[m_calculationIndex, 0] = processedVal;
                        break;
                    }
                }

                // let child modules clone the parent's processing state
                m_module.CloneParentProcessingState(ref patch, ref m_inputInstances);
            }
            else if (attr.Type == ModuleType.EventGenerator)
            {
                if (m_index == 0)
                {
                    // A bypassed event generator fires exactly one trigger, on the first bypassed
                    // sample after Initialize, and outputs 0 after that.
                    patch.InstanceOutputs[m_calculationIndex, 0] = 1;
                }
                else
                {
                    patch.InstanceOutputs[m_calculationIndex, 0] = 0.0f;
                }
            }
            else if (attr.Type == ModuleType.ControlGenerator)
            {
                // Control generators emit NaN when bypassed rather than 0.
                patch.InstanceOutputs[m_calculationIndex, 0] = float.NaN;
            }
            else
            {
                // Other types zero every output column, not only column 0.
                for (uint k = 0; k < patch.InstanceOutputs.GetLength(1); k++)
                {
                    patch.InstanceOutputs[m_calculationIndex, (int)k] = 0.0f;
                }
            }

            // incremement the counter
            m_index++;
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        public void Terminate()
        {
            m_module.Terminate();
        }

        /// <summary>
        /// Resets the input instances.
        /// </summary>
        public void ResetInputInstances()
        {
            // The loop runs to Inputs.Count, so the array must be at least that long. A value of
            // -1 marks an input with no source.
            int instanceCount = m_module.Inputs.Count;
            for (int i = 0; i < instanceCount; i++)
            {
                m_inputInstances[i].SourceInstance = -1;
                m_inputInstances[i].SourceOutput = -1;
            }
        }

        /// <summary>
        /// Initializes the input instances.
        /// </summary>
        private void InitializeInputInstances()
        {
            int inputCount = m_module.Inputs.Count;

            // This builds a new array, which drops any existing connections.
            m_inputInstances = new InputInstance[inputCount];
            for (int i = 0; i < inputCount; i++)
                m_inputInstances[i] = new InputInstance();
        }
    }
}
