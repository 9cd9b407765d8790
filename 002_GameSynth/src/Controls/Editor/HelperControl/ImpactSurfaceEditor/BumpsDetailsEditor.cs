using System;

namespace GameSynth.Controls.Editor.HelperControl.ImpactSurfaceEditor
{
    /// <summary>
    /// Details of the "Bumpy" surface: density, width and gain of the bumps, and whether their
    /// height follows their width.
    /// </summary>
    public class BumpsDetailsEditor : SurfaceDetailsEditorBase
    {
        public delegate void BumpsDetailsEditorEventHandler(BumpsDetailsEditor sender);
        public event BumpsDetailsEditorEventHandler ValueChanged;

        private static readonly string[] PARAMETER_NAMES = { "Bumps Density", "Bumps Width", "Height linked to width", "Bumps Gain" };

        protected override string[] ParameterNames { get { return PARAMETER_NAMES; } }

        public void SetValuesFromaPatch()
        {
            SetControlValuesFromPatch();
        }

        protected override void RaiseValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this);
            }
        }
    }
}
