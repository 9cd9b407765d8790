using System;

namespace GameSynth.Controls.Editor.HelperControl.ImpactSurfaceEditor
{
    /// <summary>
    /// Details of a recorded surface. The impact patch offers no recording surface type among its
    /// "Surface Type" values and no parameters for it, so this editor shows nothing.
    /// </summary>
    public class RecordingDetailsEditor : SurfaceDetailsEditorBase
    {
        public delegate void RecordingDetailsEditorEventHandler(RecordingDetailsEditor sender);
        public event RecordingDetailsEditorEventHandler ValueChanged;

        protected override string[] ParameterNames { get { return new string[0]; } }

        protected override void RaiseValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this);
            }
        }
    }
}
