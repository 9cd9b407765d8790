/*
 * Combines two control inputs with one of four arithmetic operations and outputs the result each
 * sample. Initialize draws the operation from the Operation parameter. Process reads both inputs
 * with neutral defaults and applies that operation. The Bitmap property picks an icon from the
 * parameter's current selection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.ControlGenerator)]
    public class Arithmetic : Module
    {
        public Arithmetic()
        {
            m_name = "Arithmetic";
            m_size = Module.DEFAULT_SIZE;
            m_size.Width += 30;
            m_bIsDurationModifier = false;

            // inputs
            m_inputDefs.Add("control1", new ModulePlug("control1", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.33f, 0f)));
            m_inputDefs.Add("control2", new ModulePlug("control2", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.66f, 0f)));

            // parameters
            m_parameters.Add("Operation", new EnumParameter("Operation", "Type of operation", "", 0, new String[] { "Addition", "Subtraction", "Multiplication", "Division" }, Parameter.NoFlags));
            
            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));

            // create parameter name list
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

        public override System.Drawing.Bitmap Bitmap
        {
            get
            {
                // The addition icon is the fallback if the selected name matches none of the
                // cases.
                Bitmap bitmap = Resources.GSMI_ArithmeticAdd;

                EnumParameter p = ((EnumParameter)m_parameters["Operation"]);
                String[] values = p.m_valueNames;
                // The icon follows the parameter's selected index, not the operation drawn in
                // Initialize, so the two can differ when the operation is randomised.
                switch (values[(short)p.Value])
                {
                    case "Addition":
                        bitmap = Resources.GSMI_ArithmeticAdd;
                        break;
                    case "Subtraction":
                        bitmap = Resources.GSMI_ArithmeticSubtract;
                        break;
                    case "Multiplication":
                        bitmap = Resources.GSMI_ArithmeticMultiply;
                        break;
                    case "Division":
                        bitmap = Resources.GSMI_ArithmeticDivide;
                        break;
                };
                return bitmap;
            }
        }

        //--------------------------------------------------------------------------------

        public override void Initialize()
        {
            // Casting the drawn index to Operation relies on the enum listing the operations in
            // the same order as the parameter's names: Addition, Subtraction, Multiplication,
            // Division.
            m_operation = (Operation)((EnumParameter)m_parameters["Operation"]).GetRandomValueIndex();
            m_isProcessing = false;
        }

        //--------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // The module counts as processing while either input's source is processing.
            m_isProcessing = (patch.IsParentProcessing(0, ref inputInstances) || patch.IsParentProcessing(1, ref inputInstances));

            // Calculate output
            float p1 = 0;
            float p2 = 0;
            if (m_operation == Operation.Multiplication || m_operation == Operation.Division)
            {
                // Multiplication and division start from 1 rather than 0. An input that
                // GetInputPlugValue leaves untouched then acts as a neutral operand: for example,
                // p1 = 5 with p2 left at 1 gives 5 for both. For addition and subtraction, 0 is
                // the neutral default.
                p1 = 1;
                p2 = 1;
            }
            // param1
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref p1);
            // param2
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref p2);

            float output = 0;
            switch (m_operation)
            {
                case Operation.Addition:
                    output = p1 + p2;
                    break;
                case Operation.Subtraction:
                    output = p1 - p2;
                    break;
                case Operation.Multiplication:
                    output = p1 * p2;
                    break;
                case Operation.Division:
                    {
                        // Dividing by zero outputs 0 instead of an infinity or NaN. For example, 6
                        // / 0 gives 0, while 6 / 3 gives 2.
                        if (p2 != 0)
                            output = p1 / p2;
                        else
                            output = 0;
                    }
                    break;
            }

            // Store value
            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        //--------------------------------------------------------------------------------

        public override void Terminate()
        {
            // nothing to do
        }

        //--------------------------------------------------------------------------------

        public enum Operation
        {
            Addition,
            Subtraction,
            Multiplication,
            Division,
        }

        /// <summary>
        /// This holds the operation chosen by the last Initialize. Process reads it on every
        /// sample.
        /// </summary>
        private Arithmetic.Operation m_operation;
    }
}
