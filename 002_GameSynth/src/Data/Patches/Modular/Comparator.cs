/*
 * Compares two control inputs on every call and writes 1 to its trigger output while the chosen
 * relation holds, and 0 otherwise. The relation comes from the Comparison enum parameter.
 * Initialize picks it once per run, and every Process call uses that choice. The Bitmap property
 * shows an icon for the parameter's current setting. Process reports the module as processing only
 * while at least one of its two parent instances is processing.
 */
using System;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.EventGenerator)]
    public class Comparator : Module
    {
        /// <summary>
        /// Member order matches the parameter's names list, because Initialize casts the chosen
        /// index straight to this enum.
        /// </summary>
        public enum Comparison
        {
            Equal,
            Different,
            Greater,
            Lesser
        }

        private Comparison m_comparison = Comparison.Equal;

        public Comparator()
        {
            m_name = "Comparator";
            m_size = DEFAULT_SIZE;
            m_size.Width += 30;
            m_bIsDurationModifier = false;

            m_inputDefs.Add("control1", new ModulePlug("control1", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(.33f, 0)));
            m_inputDefs.Add("control2", new ModulePlug("control2", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(.66f, 0)));
            m_parameters.Add("Comparison", new EnumParameter("Comparison", "Type of comparison", "", 0, new String[]{"Equal", "Different", "Greater", "Lesser"}, Parameter.NoFlags));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(.5f, 1f)));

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

        public override Bitmap Bitmap
        {
            get
            {
                // Starts from the Different icon, so a name that matches none of the four cases
                // still yields an image.
                Bitmap bitmap = Resources.GSMI_Compare_Different;
                EnumParameter param = (EnumParameter)m_parameters["Comparison"];
                String[] valueNames = param.m_valueNames;
                switch (valueNames[(short)param.Value])
                {
                    case "Equal":
                        bitmap = Resources.GSMI_Compare_Equal;
                        break;
                    case "Different":
                        bitmap = Resources.GSMI_Compare_Different;
                        break;
                    case "Greater":
                        bitmap = Resources.GSMI_Compare_Greater;
                        break;
                    case "Lesser":
                        bitmap = Resources.GSMI_Compare_Lesser;
                        break;
                }
                return bitmap;
            }
        }

        public override void Initialize()
        {
            // The index is picked once per run, not on every sample. For example, index 2 becomes
            // Comparison.Greater.
            m_comparison = (Comparison)((EnumParameter)m_parameters["Comparison"]).GetRandomValueIndex();
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // Processing mirrors the sources: true if either input's parent is still processing,
            // false only when both have stopped.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances) || patch.IsParentProcessing(1, ref inputInstances);

            float val1 = 0;
            float val2 = 0;
            // Both values start at 0 and are passed by ref, so the comparison uses whatever
            // GetInputPlugValue leaves in them.
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref val1);
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref val2);

            float res = 0;
            switch (m_comparison)
            {
                case Comparison.Greater:
                    if (val1 > val2)
                    {
                        res = 1;
                    }
                    break;
                case Comparison.Lesser:
                    if (val1 < val2)
                    {
                        res = 1;
                    }
                    break;
                case Comparison.Equal:
                    // This is exact float equality, so 0.5 and 0.50001 count as Different.
                    if (val1 == val2)
                    {
                        res = 1;
                    }
                    break;
                case Comparison.Different:
                    if (val1 != val2)
                    {
                        res = 1;
                    }
                    break;
            }


            // Written on every call, so the output stays at 1 for as many consecutive samples as
            // the relation holds, rather than being a one-sample pulse.
            patch.InstanceOutputs[calculationIndex, 0] = res;
        }

        public override void Terminate()
        {
        }
    }
}
