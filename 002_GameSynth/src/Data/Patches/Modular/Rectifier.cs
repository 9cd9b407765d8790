/*
 * Rectifies an audio input, either fully (absolute value) or by half (negative values removed),
 * and outputs it each sample. The rectifier type is drawn from the Type parameter whenever
 * IsProcessing is queried, and Process applies whichever type was drawn last. The Bitmap property
 * shows the icon for the parameter's current selection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioProcessor)]
    public class Rectifier : Module
    {
        private enum RectifierType
        {
            HalfWave,
            FullWave,
        }
        /// <summary>
        /// The default of full-wave matches the Type parameter's default index 1. Process uses it
        /// until IsProcessing has drawn a type.
        /// </summary>
        private RectifierType m_type = RectifierType.FullWave;

        public Rectifier()
        {
            m_name = "Rectifier";
            m_size = Module.DEFAULT_SIZE;
            m_size.Width += 10;
            m_bIsDurationModifier = false;

            // inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0f)));

            // parameters
            m_parameters.Add("Type", new EnumParameter("Type", "type of rectifier", "", 1, new String[] { "Half-wave", "Full-wave" }, Parameter.NoControl));

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));
            // This is the initial icon. The Bitmap property recomputes it from the Type parameter
            // on each read.
            m_bitmap = Resources.GSMI_Rectifier_FullWave;

            // create parameter name list
            CreateParameterNameList();
        }

        public override System.Drawing.Bitmap Bitmap
        {
            get
            {
                // The result stays null if the selected name matches neither case.
                Bitmap bitmap = null;
                 EnumParameter p = ((EnumParameter)m_parameters["Type"]);
                String[] values = p.m_valueNames;
                switch (values[(short)p.Value])
                {
                    case "Half-wave":
                        bitmap = Resources.GSMI_Rectifier_HalfWave;
                        break;
                    case "Full-wave":
                        bitmap = Resources.GSMI_Rectifier_FullWave;
                        break;
                };
                return bitmap;
            }
        }

        //--------------------------------------------------------------------------------

        public override bool IsProcessing()
        {
            // The type is drawn here rather than in Initialize, so every query of IsProcessing can
            // change the type Process uses.
            m_type = (RectifierType)((EnumParameter)m_parameters["Type"]).GetRandomValueIndex();

            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        //--------------------------------------------------------------------------------

        public override void Initialize()
        {
            m_isProcessing = false;
       }

        //--------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // The module counts as processing while the input's source is processing.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // Input value
            float p1 = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref p1);

            // Full-wave maps −0.6 to 0.6 and keeps 1.4 as 1.4. Half-wave clamps to 0..1, so −0.6
            // becomes 0 and 1.4 becomes 1.
            if (m_type == RectifierType.FullWave)
                p1 = Math.Abs(p1);
            else
                p1 = (float)MathUtils.Clamp((double)p1, 0d, 1d);

            // Store value
            patch.InstanceOutputs[calculationIndex, 0] = p1;
        }

        //--------------------------------------------------------------------------------

        public override void Terminate()
        {
            // nothing to do
        }
    }
}
