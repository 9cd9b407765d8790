/*
 * Plays a patch-level automation curve as a control signal on a single output. Playback starts
 * when the trigger input is exactly 1. When nothing is wired to the trigger, it starts by itself
 * on the first processed sample. The curve is chosen by name through a parameter. Initialize looks
 * the name up in Globals.Patch and builds a new AutomationCurve from it, Process advances that
 * curve once per call and writes its LastValue, and Terminate drops it. The output stays 0 while
 * no curve is set and before the first trigger.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GameSynth.Data.Patches.Modular;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.ControlGenerator)]
    public class AutomationCurveInput : Module
    {
        /// <summary>
        /// Per-run curve built by Initialize from the named patch curve; while it is null, Process
        /// writes 0 on every call.
        /// </summary>
        private AutomationCurve m_automationCurve = null;
        /// <summary>
        /// Set by the first trigger or auto-start; Process only advances the curve once this is
        /// true, and Initialize clears it again.
        /// </summary>
        private bool m_bTriggered = false;
        private bool m_smoothing = true;

        public AutomationCurveInput()
        {
            m_name = "Automation Curve";
            m_bitmap = Resources.GSMI_AutomationCurve;
            m_size = DEFAULT_SIZE;
            m_size.Width += 80;
            m_bIsDurationModifier = false;
            m_isProcessing = true;

            // Defaults to the first automation curve name the patch reports, or to an empty name
            // when there is no patch or the patch has no curves.
            string defaultName = "";
            if (Globals.Patch != null)
            {
                List<string> acList = Globals.Patch.AutomationCurve_GetNames();
                if (acList.Count > 0)
                    defaultName = acList[0];
            }
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(.5f, 0)));
            m_parameters.Add("Automation Curve", new GameSynthParameter("Automation Curve", "Automation Curve", GameSynthParameter.ObjectType.AutomationCurve, defaultName));
            m_parameters.Add("Smoothing", new BooleanParameter("Smoothing", "enable smoothing", true, Parameter.Flags.None));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Output, new PointF(.5f, 1f)));
            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        /// <summary>
        /// Reads the current parameter name instead of the curve built by Initialize, so it answers
        /// before Initialize has run. An empty name or a name the patch does not resolve gives
        /// false.
        /// </summary>
        public override bool IsInfinite()
        {
            string autoName = (string)((GameSynthParameter)m_parameters["Automation Curve"]).Value;
            if (autoName != string.Empty)
            {
                AutomationCurve automationCurve = Globals.Patch.AutomationCurve_Get(autoName);
                if (automationCurve != null)
                    return automationCurve.Looping; 
            }
            return false;
        }

        public override void Initialize()
        {
            m_automationCurve = null;
            string automationCurveName = (string)((GameSynthParameter)m_parameters["Automation Curve"]).Value;
            m_smoothing = (bool)m_parameters["Smoothing"].Value;

            if (automationCurveName != "")
            {
                // Each Initialize builds a new AutomationCurve from the named patch curve, calls
                // Init on it and applies the Smoothing parameter to it.
                m_automationCurve = new AutomationCurve(Globals.Patch.AutomationCurve_Get(automationCurveName));
                m_automationCurve.Init();
                m_automationCurve.UseSmoothing = m_smoothing;
            }
            m_bTriggered = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            if (m_automationCurve != null)
            {
                float trigger = 0;
                InputPlugState plugState;
                if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref trigger, out plugState))
                {
                    // Only an exact 1.0 restarts the curve. Any other value on a connected trigger
                    // leaves the current playback running.
                    if (trigger == 1.0)
                    {
                        m_automationCurve.ReTrigger();
                        m_bTriggered = true;
                    }
                }
                else if (plugState == InputPlugState.NotConnected)
                {
                    // With no trigger wired, the curve is started once and then keeps running
                    // without any restart.
                    if (!m_bTriggered)
                    {
                        m_bTriggered = true;
                        m_automationCurve.ReTrigger();
                    }
                }

                if (m_bTriggered)
                {
                    m_automationCurve.Process();
                    float output = m_automationCurve.LastValue;
                    patch.InstanceOutputs[calculationIndex, 0] = output;

                }
                else
                {
                    patch.InstanceOutputs[calculationIndex, 0] = 0;
                }                
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0;
            }
        }

        /// <summary>
        /// After this, Process takes the null-curve branch and writes 0 until Initialize builds a
        /// curve again.
        /// </summary>
        public override void Terminate()
        {
            m_automationCurve = null;
        }
    }
}
