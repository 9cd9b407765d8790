using GameSynth.Export;
using GameSynth.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// A base class for all modular objects.
    /// </summary>
    public abstract class Module
    {
        public enum InputPlugState
        {
		    NotConnected,
            NotProcessing,
            NanValue,
            Fine
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public virtual Bitmap Bitmap
        {
            get { return m_bitmap; }
            set { m_bitmap = value; }
        }
        public SizeF Size
        {
            get { return m_size; }
            set { m_size = value; }
        }
        public Dictionary<string, ModulePlug> Inputs
        {
            get { return m_inputDefs; }
            set { m_inputDefs = value; }
        }
        public Dictionary<string, ModulePlug> Outputs
        {
            get { return m_outputDefs; }
            set { m_outputDefs = value; }
        }
        public Dictionary<string, Parameter> Parameters
        {
            get { return m_parameters; }
        }
        public bool IsDurationModifier
        {
            get { return m_bIsDurationModifier; }
        }

        protected static readonly System.Drawing.Size DEFAULT_SIZE = new System.Drawing.Size(150, 60);

        protected string m_name = "";
        protected System.Drawing.SizeF m_size = System.Drawing.SizeF.Empty;
        protected bool m_bIsDurationModifier = true; // is the module able to change the duration of the patch?

        protected Dictionary<string, ModulePlug> m_inputDefs = new Dictionary<string, ModulePlug>();
        protected Dictionary<string, ModulePlug> m_outputDefs = new Dictionary<string, ModulePlug>();
        protected Dictionary<string, Parameter> m_parameters = new Dictionary<string, Parameter>();

        protected System.Drawing.Bitmap m_bitmap;
        protected bool m_isProcessing = false;

        protected Dictionary<string, RandomRangeData> m_dicRandomRangeData = new Dictionary<string, RandomRangeData>();
        protected Dictionary<string, RandomEnumData> m_dicRandomEnumData = new Dictionary<string, RandomEnumData>();

        protected List<Tuple<string, string>> m_parameterNames = new List<Tuple<string, string>>();

        public abstract void Initialize();

        /// <param name="inputInstances">Input instances are passed in rather than just keeping the list in the Module class as this allows us to reduce memory usage.</param>
        /// <param name="patch">The patch requesting this process call - used for instance state and output values</param>
        public abstract void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances);

        public abstract void Terminate();

        public abstract bool IsProcessing();

        public abstract bool IsInfinite();

        /// <summary>
        /// Clones the processing state of the parent modules and adds the states
        /// </summary>
        /// <param name="patch">The patch requesting this process call - used for instance state and output values</param>
        public void CloneParentProcessingState(ref ModularPatch patch, ref InputInstance[] inputInstances)
        {
            for (int i = 0; i < inputInstances.Length; ++i)
            {
                if (patch.IsParentProcessing(i, ref inputInstances) == true)
                {
                    m_isProcessing = true;
                    return;
                }
            }

            m_isProcessing = false;
        }

        /// <summary>
        /// Given the name of an input plug this will search all the plugs for a match and return the index.  This should only really
        /// be called from initialization as it will be very slow
        /// </summary>
        /// <returns>The index of the input plug, -1 if not found.</returns>
        public int GetInputPlugIndex(string name)
        {
            int counter = 0;
            foreach (string key in m_inputDefs.Keys)
            {
                if (key == name)
                {
                    return counter;
                }

                ++counter;
            }

            return -1;
        }

        /// <summary>
        /// Given the name of an input plug this will search all the plugs for a match and return the index.  This should only really
        /// be called from initialization as it will be very slow
        /// </summary>
        /// <returns>The index of the output plug, -1 if not found.</returns>
        public int GetOutputPlugIndex(string name)
        {
            int counter = 0;
            foreach (string key in m_outputDefs.Keys)
            {
                if (key == name)
                {
                    return counter;
                }

                ++counter;
            }

            return -1;
        }

        /// <summary>
        /// Returns false and leaves value untouched when the plug is unconnected, the source is not
        /// processing or its output is NaN, so callers should preset a default.
        /// </summary>
        public bool GetInputPlugValue(ref ModularPatch patch, int index, ref InputInstance[] inputInstances, ref float value)
        {
            // get input value
            int sourceInstanceID = inputInstances[index].SourceInstance;
            if (sourceInstanceID != -1)
            {
                if (patch.IsInstanceProcessing(sourceInstanceID) == false)
                {
                    return false;
                }

                int outputIndex = inputInstances[index].SourceOutput;
                float inputValue = patch.InstanceOutputs[sourceInstanceID, outputIndex];

                if (float.IsNaN(inputValue) == true)
                {
                    return false;
                }

                value = inputValue;

                return true;
            }

            return false;
        }
		
        /// <summary>
        /// Same as the overload above, but also reports which of those cases stopped the read, so a
        /// caller can tell an empty plug from a silent source.
        /// </summary>
        public bool GetInputPlugValue(ref ModularPatch patch, int index, ref InputInstance[] inputInstances, ref float value, out InputPlugState state)
        {
            // get input value
            int sourceInstanceID = inputInstances[index].SourceInstance;
            if (sourceInstanceID != -1)
            {
                if (patch.IsInstanceProcessing(sourceInstanceID) == false)
                {
                    state = InputPlugState.NotProcessing;
                    return false;
                }

                int outputIndex = inputInstances[index].SourceOutput;
                float inputValue = patch.InstanceOutputs[sourceInstanceID, outputIndex];

                if (float.IsNaN(inputValue) == true)
                {
                    state = InputPlugState.NanValue;
                    return false;
                }

                value = inputValue;
                state = InputPlugState.Fine;

                return true;
            }

            state = InputPlugState.NotConnected;

            return false;
        }

        /// <summary>
        /// Takes the magnitude of the input, so -0.5 and 0.5 both map halfway; with min 10 and max
        /// 20 that gives 15. Inputs beyond 1 clamp to max.
        /// </summary>
        public float MapInputValue(float value, float min, float max)
        {
            value = System.Math.Abs(value);
            value = MathUtils.Clamp(value, 0, 1);

            value = min + value * (max - min);

            return value;
        }

        public virtual void SetValueToRandomRangeData(string parameterName, float value, float randomMin, float randomMax)
        {
            if (m_dicRandomRangeData.ContainsKey(parameterName) == true)
            {
                m_dicRandomRangeData[parameterName] = new RandomRangeData(value, randomMin, randomMax);
            }
        }

        public void SetValueToRandomEnumData(string parameterName, short value, short[] randomIndices)
        {
            if (m_dicRandomEnumData.ContainsKey(parameterName) == true)
            {
                m_dicRandomEnumData[parameterName] = new RandomEnumData(value, randomIndices);
            }
        }

        public void Random(ref Random random)
        {
            foreach (Parameter parameter in m_parameters.Values)
            {
                parameter.Random(ref random);
            }
        }

        /// <summary>
        /// Layout is a 32-bit word with the ModuleAttribute type in the high 16 bits and the hashed
        /// class name in the low 16, then the parameter count, then each parameter in name order,
        /// word-aligned after each.
        /// </summary>
        public void WriteBinaryData(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            System.Type type = GetType();

            // Throws if the concrete class lacks a ModuleAttribute, so every exported module must
            // carry one.
            uint moduleType = (uint)(type.GetCustomAttributes(typeof(ModuleAttribute), false)[0] as ModuleAttribute).Type;
            uint name = IDUtils.StringToUInt16(type.Name);
            // Assumes the name hash fits in 16 bits; a larger value would spill into the type
            // bits.
            uint nameAndType = (moduleType << 16) + name;

            // write hashed name
            writer.Write(nameAndType);

            // The count excludes Polyphony and Priority because CreateParameterNameList skips
            // them; polyphonic modules append those two values after the list instead.
            writer.Write((uint)m_parameterNames.Count);

            foreach (Tuple<string, string> param in m_parameterNames)
            {
                if(param.Item1 == typeof(EnumParameter).Name)
                {
                    m_dicRandomEnumData[param.Item2].WriteBinary(ref writer, ref context);
                }
                else if(param.Item1 == typeof(NumberParameter).Name)
                {
                    m_dicRandomRangeData[param.Item2].WriteBinary(ref writer, ref context);
                }
                else
                {
                    m_parameters[param.Item2].WriteBinary(ref writer, ref context);
                }

                writer.AlignToWord(context.Alignment); // all writes need to be 4 byte aligned for c++ loader
            }

            // call parameter specific code
            if (this is PolyphonicModule)
            {
                writer.Write(((PolyphonicModule)this).Polyphony);
                writer.Write(((PolyphonicModule)this).Priority);
            }
        }

        /// <summary>
        /// Must run at the end of each derived constructor, after all parameters are added, or
        /// later parameters are missing from export and the random data dictionaries.
        /// </summary>
        protected void CreateParameterNameList()
        {
           // The range dictionary is rebuilt here, but the enum dictionary is not, so a second
           // call would throw on duplicate enum keys.
           m_dicRandomRangeData = new Dictionary<string,RandomRangeData>();
           m_parameterNames = new List<Tuple<string, string>>();

            foreach(KeyValuePair<string, Parameter> parameters in m_parameters)
            {
                if(parameters.Key == "Polyphony" || parameters.Key == "Priority")
                {
                    continue;
                }

                NumberParameter numberParameter = parameters.Value as NumberParameter;
                if(numberParameter != null)
                {
                    m_dicRandomRangeData.Add(parameters.Key, new RandomRangeData((float)numberParameter.Value, (float)numberParameter.Value, (float)numberParameter.Value));
                }

                EnumParameter enumParameter = parameters.Value as EnumParameter;
                if(enumParameter != null)
                {
                    m_dicRandomEnumData.Add(parameters.Key, new RandomEnumData((short)enumParameter.Value, enumParameter.RandomNameIndices));
                }

                m_parameterNames.Add(new Tuple<string, string>(parameters.Value.GetType().Name, parameters.Key));
            }

            // Sorting by parameter name gives the runtime player a stable order that does not
            // depend on dictionary insertion order.
            m_parameterNames.Sort((x, y) => x.Item2.CompareTo(y.Item2));
        }
    }
}
