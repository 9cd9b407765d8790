/*
 * Shows the ring modulator's settings in one row under the title: a 200 px shape drop-down, then
 * depth and rate sliders. Each control is placed to the right of the one before, with a 6 px gap,
 * starting from the title's bottom-left point. Changing the width of the drop-down therefore
 * shifts both sliders.
 */
namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    using GameSynth.Data.Patches.VoiceFX;
    using GameSynth.Properties;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The <see cref="VoiceFXRingModulator"/> effect panel.
    /// </summary>
    [VoiceFXEffectPanel(typeof(VoiceFXRingModulator))]
    public class VoiceFXRingModulatorPanel : VoiceFXEffectPanelBase
    {
        private IContainer components;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="effectInstance">The effect instance to wrap.</param>
        public VoiceFXRingModulatorPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
        {
            this.InitializeComponent();
        }

        protected override Image GetIcon()
        {
            return Resources.GS_VoiceFX_EP_Icon_RingModular;
        }

        protected override Control[] GetSpecificContentControls()
        {
            var shapeCtrl = this.GetComboBox("Shape", 200);
            // The drop-down anchors the row, and both sliders take their positions from it.
            shapeCtrl.Location = this.TitleLabelLeftBottom;
            // Limits the open list to 110 px, with scrolling for longer lists.
            shapeCtrl.DropDownHeight = 110;

            var depthCtrl = this.GetRandomRangeSlider("Depth");
            // Takes the drop-down's top, then moves 6 px past its right edge.
            depthCtrl.Location = shapeCtrl.Location;
            depthCtrl.Left = shapeCtrl.Right + 6;

            var rateCtrl = this.GetRandomRangeSlider("Rate");
            rateCtrl.Location = depthCtrl.Location;
            // Chains from the depth slider, so the rate slider lands after both earlier controls.
            rateCtrl.Left = depthCtrl.Right + 6;

            return new Control[]
            {
                shapeCtrl,
                depthCtrl,
                rateCtrl
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Disposes the designer container, then lets the base class release the rest.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "VoiceFXRingModulatorPanel";
            this.ResumeLayout(false);
        }
    }
}
