/*
 * Turns a named patch meta parameter into a control signal by reading its current value through
 * the first variation's curve on every call. Initialize resolves the meta parameter in
 * Globals.Patch and creates a LineRamp. Process either passes the curve value straight through or,
 * with smoothing on, hands it to the ramp as a target and outputs the ramp's tick. With holding
 * off, a value that repeats is cleared back to 0 in the meta parameter itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using GameSynth.Properties;
using GameSynth.Data.Patches.Modular;
using GameSynth.DSP;


namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.ControlGenerator)]
    public class MetaParameterInput : Module
    {
        private MetaParameter m_metaParameter = null;
        /// <summary>
        /// Created in Initialize, so with smoothing on, Process depends on Initialize having run
        /// first.
        /// </summary>
        private LineRamp m_lineRamp;
        /// <summary>
        /// Curve value from the previous call, used to tell a changed value from a repeated one.
        /// </summary>
        private float m_lastRawOutput = 0;
        private bool m_smoothing = true;

        public MetaParameterInput()
        {
            m_name = "Meta Parameter";
            m_size = DEFAULT_SIZE;
            m_size.Width += 60;
            m_bitmap = Resources.GSMI_MetaParameter;
            m_bIsDurationModifier = false;
            m_isProcessing = true;

            // Defaults to the first meta parameter name the patch reports, or to an empty name
            // when there is no patch or no meta parameter.
            string defaultName = "";
            if (Globals.Patch != null)
            {
                List<string> metaParamStrings = Globals.Patch.MetaParameter_GetNames();
                if (metaParamStrings.Count > 0)
                    defaultName = metaParamStrings[0];
            }
            m_parameters.Add("MetaParameter", new GameSynthParameter("MetaParameter", "MetaParameter", GameSynthParameter.ObjectType.MetaParameter, defaultName));
            m_parameters.Add("Holding", new BooleanParameter("Holding", "enable holding", true, Parameter.Flags.None));
            m_parameters.Add("Smoothing", new BooleanParameter("Smoothing", "enable smoothing", true, Parameter.Flags.None));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(.5f, 1f)));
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

        bool m_holding = true;

        public override void Initialize()
        {
            m_metaParameter = null;
            string metaParameterName = (string)((GameSynthParameter)m_parameters["MetaParameter"]).Value;
            m_holding = (bool)m_parameters["Holding"].Value;
            m_smoothing = (bool)m_parameters["Smoothing"].Value;
            m_lineRamp = new LineRamp(0, 500);

            // An empty name leaves m_metaParameter null, so Process then outputs only the ramp's
            // tick, or 0 without smoothing.
            if (metaParameterName != "")
            {
                m_metaParameter = Globals.Patch.MetaParameter_Get(metaParameterName);
                if (m_metaParameter != null && m_metaParameter.Variations.Count > 0)
                {
                    // Gives the ramp, before any Process call, the curve value at the meta
                    // parameter's current value.
                    float initialValue = m_metaParameter.Variations.First().Curve.GetYValue(m_metaParameter.Value);
                    m_lineRamp.ToTarget(initialValue);
                }
            }
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            float output = 0;
            if (m_metaParameter != null && m_metaParameter.Variations.Count > 0)
            {
                ParameterVariation parameterVariation = m_metaParameter.Variations.First();

                output = (float)parameterVariation.Curve.GetYValue(m_metaParameter.Value);
                bool changed = output != m_lastRawOutput;
                m_lastRawOutput = output;
              
                if (!m_holding)
                {
                    // An unchanged non-zero value is reset to zero when not holding
                    if (changed == false && output!=0)
                    {
                        // The reset is written into the meta parameter itself. For example, a raw
                        // 0.7 is output on the call where it first appears. It is cleared to 0 on
                        // the next call that reads 0.7 again.
                        m_metaParameter.Value = 0;
                        output = 0;
                    }
                }

                if (m_smoothing)
                {
                    m_lineRamp.SetTarget(output);
                }
            }

            // With smoothing on and no usable meta parameter, the ramp keeps ticking toward
            // whatever target it last received.
            if (m_smoothing)
            {
                patch.InstanceOutputs[calculationIndex, 0] = m_lineRamp.Tick();
                return;
            }

            patch.InstanceOutputs[calculationIndex, 0] = output;
        }

        public override void Terminate()
        {
        }
    }
}
