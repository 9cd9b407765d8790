using System;

namespace GameSynth.Controls.Editor.HelperControl.ImpactSurfaceEditor
{
    /// <summary>
    /// Details of the "Smooth" surface (band-limited noise): roughness, shape and gain.
    /// </summary>
    public class BandlimitedNoiseDetailsEditor : SurfaceDetailsEditorBase
    {
        public delegate void BandlimitedNoiseDetailsEditorEventHandler(BandlimitedNoiseDetailsEditor sender);
        public event BandlimitedNoiseDetailsEditorEventHandler ValueChanged;

        /// <summary>
        /// These must match parameter names of the impact patch, in the order the controls are
        /// stacked.
        /// </summary>
        private static readonly string[] PARAMETER_NAMES = { "Roughness", "Shape", "Smooth Gain" };

        protected override string[] ParameterNames { get { return PARAMETER_NAMES; } }

        /// <summary>
        /// Shows the values of the current patch again.
        /// </summary>
        public void SetValuesFromPatch()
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
