/*
 * Reshapes a control input through a chosen curve and scales it to an output range. Initialize
 * draws the curve type and the output min and max, and takes the custom curve points from the
 * parameter. Process clamps the input to 0..1 and applies the curve. It then maps the result
 * linearly onto min..max.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.ControlGenerator)]
    public class Mapper : Module
    {
        public enum ScaleType
        {
            Linear,
            Slow,
            Fast,
            SCurve,
            Custom,
        }

        public Mapper()
        {
            m_name = "Mapper";
            m_size = Module.DEFAULT_SIZE;
            m_bIsDurationModifier = false;

            // inputs
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0f)));

            // parameters
            m_parameters.Add("Scale", new EnumParameter("Scale", "Type of scaling", "", 0, new String[] { "Linear", "Slow", "Fast", "S-Curve", "Custom" }, Parameter.NoFlags));
            // The custom curve starts as the "Half-Sine" preset. It is used only when the Custom
            // scale type is selected.
            m_parameters.Add("Custom curve", new EnvelopeParameter("Custom curve", "Custom curve", EnvelopeParameter.EnvelopeType.FreeDrawing, Parameter.NoFlags));
            ((EnvelopeParameter)m_parameters["Custom curve"]).Envelope = new List<PointF>(EnvelopeUtils.Presets.GetCurve("Half-Sine"));
            m_parameters.Add("Output min", new NumberParameter("Output min", "Min", "", 0, -1, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, NumberParameter.Flags.Random));
            m_parameters.Add("Output max", new NumberParameter("Output max", "Max", "", 1, -1, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, NumberParameter.Flags.Random));

            // outputs
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1f)));

            m_bitmap = Resources.GSMI_Mapper;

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

        //--------------------------------------------------------------------------------

        public override void Initialize()
        {
            // The drawn index is cast to ScaleType, which relies on the enum matching the order of
            // the Scale names.
            m_type = (ScaleType)((EnumParameter)m_parameters["Scale"]).GetRandomValueIndex();
            m_points = (List<PointF>)m_parameters["Custom curve"].Value;

            // The output range is applied after shaping: output = min + (max − min) × val. For
            // example, min −1, max 1 and val 0.875 give 0.75. A min greater than max inverts the
            // mapping.
            m_outMin = ((NumberParameter)m_parameters["Output min"]).GetRandomValue();
            m_outMax = ((NumberParameter)m_parameters["Output max"]).GetRandomValue();

            m_isProcessing = false;
        }

        //--------------------------------------------------------------------------------

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // The module counts as processing while the input's source is processing.
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

            // Value
            float val = 0;
            GetInputPlugValue(ref patch, 0, ref inputInstances, ref val);

            // Process range
            val = MathUtils.Clamp(val, 0, 1);

            // Curve type
            switch (m_type)
            {
                // The input is cubed, so small inputs stay small: 0.5 becomes 0.125, while 0 and 1
                // are unchanged.
                case ScaleType.Slow:
                    val = (float)Math.Pow(val, 3);
                    break;
                // This mirrors Slow, so values rise quickly: 0.5 becomes 1 − 0.125 = 0.875.
                case ScaleType.Fast:
                    val = 1 - (float)Math.Pow((1 - val), 3);
                    break;
                // A half cosine runs from 0 to 1. An input of 0.5 stays 0.5, and 0.25 becomes
                // about 0.146.
                case ScaleType.SCurve:
                    val = 0.5f + 0.5f * (float)Math.Sin((Math.PI * (double)val) - (Math.PI / 2));
                    break;
                case ScaleType.Custom:
                    {
                        // The exact ends return the first and last point's Y directly, without
                        // searching for a segment.
                        if (val == 0)
                        {
                            val = m_points[0].Y;
                        }
                        else if (val == 1)
                        {
                            val = m_points[m_points.Count - 1].Y;
                        }
                        else
                        {
                            // Find end of envelope segment
                            int end = 1;
                            // The loop walks to the first point whose X is not below the input, so
                            // the points must be ordered by X.
                            while (val > m_points[end].X)
                                end++;

                            // calculate current x point in envelope
                            float phase = (val - m_points[end - 1].X) / (m_points[end].X - m_points[end - 1].X);
                            // The output interpolates linearly within the segment. For example,
                            // points (0.2, 0.4) and (0.6, 0.8) with input 0.3 give phase 0.25 and
                            // value 0.4 + 0.4 × 0.25 = 0.5.
                            val = m_points[end - 1].Y + ((m_points[end].Y - m_points[end - 1].Y) * phase);
                        }
                    }
                    break;
            }

            // custom range
            float output = m_outMin + ((m_outMax - m_outMin) * val);

            // Store value
            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        //--------------------------------------------------------------------------------

        public override void Terminate()
        {
            // nothing to do
        }

        private ScaleType m_type;
        private float m_inMin;
        private float m_inMax = 1;
        private float m_outMin;
        private float m_outMax = 1;
        /// <summary>
        /// This is the custom curve point list taken from the parameter in Initialize.
        /// </summary>
        private List<PointF> m_points;
    }
}
