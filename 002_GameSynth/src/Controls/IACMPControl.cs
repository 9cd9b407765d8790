using System.Collections.Generic;

namespace GameSynth.Controls
{
    /// <summary>
    /// A parameter control to which an automation curve and meta parameters can be assigned
    /// through its two buttons (see ACMPControlUtils).
    /// </summary>
    public interface IACMPControl
    {
        string ParameterName { get; }
        string AssignDestinationAutomationCurveName { get; set; }
        List<string> AssignDestinationMetaParameters { get; }
        GameSynthButton AutomationCurveButton { get; }
        GameSynthButton MetaParameterButton { get; }

        void AutomationCurveAssignedAction();
        void AutomationCurveUnassignedAction();
        void MetaParameterAssignedAction();
    }
}
