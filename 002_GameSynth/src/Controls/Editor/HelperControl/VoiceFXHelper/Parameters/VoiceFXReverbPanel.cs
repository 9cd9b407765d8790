/*
 * Shows the reverb's four sliders in a two-by-two grid under the title: room size and damping on
 * the top row, dry level and wet level below. Each slider is placed relative to an earlier one
 * with 6 px gaps, so moving the first slider moves the whole grid. No other behavior is added
 * beyond the icon, the designer setup and disposal.
 */
namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    using GameSynth.Data.Patches.VoiceFX;
    using GameSynth.Properties;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The <see cref="VoiceFXReverb"/> effect panel.
    /// </summary>
    [VoiceFXEffectPanel(typeof(VoiceFXReverb))]
    public class VoiceFXReverbPanel : VoiceFXEffectPanelBase
    {
        private IContainer components;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="effectInstance">The effect instance to wrap.</param>
        public VoiceFXReverbPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
        {
            this.InitializeComponent();
        }

        protected override Image GetIcon()
        {
            return Resources.GS_VoiceFX_EP_Icon_Reverb;
        }

        protected override Control[] GetSpecificContentControls()
        {
            var tsCtrl = GetRandomRangeSlider("Room Size");
            // The top-left cell anchors the grid.
            tsCtrl.Location = this.TitleLabelLeftBottom;

            var dCtrl = this.GetRandomRangeSlider("Damping");
            // Copying the location first gives the same top; only the horizontal position is then
            // changed.
            dCtrl.Location = tsCtrl.Location;
            dCtrl.Left = tsCtrl.Right + 6;

            var dlCtrl = this.GetRandomRangeSlider("Dry Level");
            dlCtrl.Location = tsCtrl.Location;
            // Starts the second row 6 px below the room size slider, in the same column.
            dlCtrl.Top = tsCtrl.Bottom + 6;

            var wlCtrl = this.GetRandomRangeSlider("Wet Level");
            wlCtrl.Location = dlCtrl.Location;
            // Completes the grid: the wet level slider takes the dry level's row and sits to its
            // right.
            wlCtrl.Left = dlCtrl.Right + 6;

            return new Control[]
            {
                tsCtrl,
                dCtrl,
                dlCtrl,
                wlCtrl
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
            this.Name = "VoiceFXReverbPanel";
            this.ResumeLayout(false);
        }
    }
}
