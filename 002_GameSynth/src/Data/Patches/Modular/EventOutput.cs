/*
 * Turns a trigger signal into a named patch event. The constructor offers the first event name of
 * the current Globals.Patch as the default, Initialize copies the chosen name and value out of the
 * parameters, and Process raises the event whenever the trigger input rises to 1.0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Outputs an event
    /// </summary>
    [ModuleAttribute(ModuleType.Output)]
    public class EventOutput : Module
    {
        public EventOutput()
        {
            m_name = "Event";
            m_size = DEFAULT_SIZE;
            m_bitmap = Properties.Resources.GSMI_Event;

            // Durations
            m_bIsDurationModifier = false;

            // An empty name is kept when there is no current patch or it has no events, and
            // Process then does nothing.
            string defaultEvent = "";
            if (Globals.Patch != null)
            {
                List<string> eventNames = Globals.Patch.Event_GetNames(Patch.EventType.All);
                if (eventNames.Count > 0)
                {
                    defaultEvent = eventNames[0];
                }
            }

            // Context
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.33f, 0.0f)));
            m_inputDefs.Add("value", new ModulePlug("value", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.66f, 0.0f)));
            m_parameters.Add("Event", new GameSynthParameter("Event", "Event", GameSynthParameter.ObjectType.ProceduralAudioEvent, defaultEvent));
            m_parameters.Add("Value", new NumberParameter("Value", "Value associated with the event", "", 1, 0, 10000, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp100Center, Parameter.NoFlags));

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

        public override void Initialize()
        {
            m_eventName = (string)((GameSynthParameter)m_parameters["Event"]).Value;
            // The Value parameter is the starting argument; Process reads the value plug into this
            // same field when an event fires.
            m_argument = (float)m_parameters["Value"].Value;

            // Resetting the last trigger to 0 lets a trigger already at 1.0 on the first sample
            // count as a rising edge.
            m_lastTrigger = 0;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            if (m_eventName != "")
            {
                float trigger = 0;
                GetInputPlugValue(ref patch, 0, ref inputInstances, ref trigger);
                // Fires only on the sample where the trigger changes to exactly 1.0, so a held 1.0
                // raises one event, not one per sample; inputs 0, 1, 1, 0, 1 fire on the second
                // and fifth samples.
                if (trigger != m_lastTrigger && trigger == 1.0f)
                {
                    GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_argument);
                    Globals.Patch.RaiseEvent(m_eventName, m_argument);
                }
                m_lastTrigger = trigger;
            }
        }

        public override void Terminate()
        {
        }

        private string m_eventName;
        private float m_lastTrigger;
        private float m_argument;
    }
}
