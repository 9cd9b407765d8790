/*
 * Combines two trigger inputs sample by sample with one of seven boolean gates chosen at
 * Initialize, writing 1 or 0 to the single output. An input counts as high only when it equals
 * exactly 1; an input that yields no value stays 0. The icon returned by Bitmap follows the Type
 * parameter's current value, while processing uses the gate drawn when Initialize ran.
 */
#region Using directives

using System.Drawing;
using GameSynth.Properties;

#endregion

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.EventGenerator)]
    public class LogicGate : Module
    {
        /// <summary>
        /// The numeric values follow the order of the Type parameter's value names, since
        /// Initialize casts the chosen index straight to this enum.
        /// </summary>
        public enum GateType
        {
            AND = 0,
            OR = 1,
            XOR = 2,
            NOT = 3,
            NAND = 4,
            NOR = 5,
            NXOR = 6
        }

        GateType m_gateType;

        public LogicGate()
        {
            m_name = "Logic Gate";
            m_size = Module.DEFAULT_SIZE;
            // Ten units wider than the default module size.
            m_size.Width += 10;
            m_bIsDurationModifier = false;

            //Bitmap to return is dynamic, see below Bitmap

            m_inputDefs.Add("input1", new ModulePlug("input1", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.33f, 0)));
            m_inputDefs.Add("input2", new ModulePlug("input2", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.66f, 0)));

            m_parameters.Add("Type", new EnumParameter("Type", "Type of logic gate", "", 0, new string[] { "AND", "OR", "XOR", "NOT" , "NAND", "NOR", "NXOR"}, Parameter.NoFlags));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));
            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        /// <summary>
        /// Looks the icon up by the name of the current Type value; a name matching no case leaves
        /// the AND icon.
        /// </summary>
        public override Bitmap Bitmap
        {
            get
            {
                Bitmap b = Resources.GSMI_LogicGate_AND;
                EnumParameter gt = (EnumParameter)m_parameters["Type"];

                switch (gt.m_valueNames[(short)gt.Value])
                {
                    case "AND" :
                        b = Resources.GSMI_LogicGate_AND;
                        break;
                    case "OR" :
                        b = Resources.GSMI_LogicGate_OR;
                        break;
                    case "XOR" :
                        b = Resources.GSMI_LogicGate_XOR;
                        break;
                    case "NOT":
                        b = Resources.GSMI_LogicGate_NOT;
                        break;
                    case "NAND":
                        b = Resources.GSMI_LogicGate_NAND;
                        break;
                    case "NOR":
                        b = Resources.GSMI_LogicGate_NOR;
                        break;
                    // The NXOR entry uses the XNOR icon.
                    case "NXOR":
                        b = Resources.GSMI_LogicGate_XNOR;
                        break;
                }

                return b;
            }
        }

        public override void Initialize()
        {
            var v = (EnumParameter)m_parameters["Type"];
            // Index 0 to 6 maps to AND through NXOR by position.
            m_gateType = (GateType)v.GetRandomValueIndex();

            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Active while either input's source module is active.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances) || patch.IsParentProcessing(1, ref inputInstances);

            float input1 = 0;
            float input2 = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref input1);
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref input2);

            float output = 0;

            switch (m_gateType)
            {
                case GateType.AND:
                    if ((input1 == 1) && (input2 == 1)) output = 1;
                    break;
                case GateType.OR:
                    if ((input1 == 1) || (input2 == 1)) output = 1;
                    break;
                case GateType.XOR:
                    // High when exactly one input is 1: at least one must be 1 and the two must
                    // differ.
                    if ((input1 == 1) || (input2 == 1))
                    {
                        if (input1 != input2)
                            output = 1;
                    }
                    break;
                case GateType.NOT:
                    // Only input1 is used; the output is its inverse.
                    if (input1 != 1)
                        output = 1;
                    break;
                case GateType.NAND:
                    if ((input1 != 1) || (input2 != 1))
                        output = 1;
                    break;
                case GateType.NOR:
                    if ((input1 != 1) && (input2 != 1))
                        output = 1;
                    break;
                case GateType.NXOR:
                    // High when neither input is 1 or both values are equal, so 1 and 1 or 0 and 0
                    // both give 1.
                    if ((input1 != 1) && (input2 != 1) || (input1 == input2))
                        output = 1;
                    break;
            }

            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        public override void Terminate()
        {
        }
    }
}
