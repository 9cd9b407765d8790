/*
 * Shows the pitch shifter's settings as a pitch shift slider under the title and a formant
 * preservation checkbox to its right. All layout is done once when the base class asks for the
 * content controls. Apart from the icon, the designer setup and disposal, the panel relies
 * entirely on the base class for its behavior.
 */
namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    using GameSynth.Data.Patches.VoiceFX;
    using GameSynth.Properties;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The <see cref="VoiceFXPitchShifter"/> effect panel.
    /// </summary>
    [VoiceFXEffectPanel(typeof(VoiceFXPitchShifter))]
    public class VoiceFXPitchShifterPanel : VoiceFXEffectPanelBase
    {
        private IContainer components;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="effectInstance">The effect instance to wrap.</param>
        public VoiceFXPitchShifterPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
        {
            this.InitializeComponent();
        }

        protected override Image GetIcon()
        {
            return Resources.GS_VoiceFX_EP_Icon_PitchShifter;
        }

        protected override Control[] GetSpecificContentControls()
        {
            var transposeCtrl = GetRandomRangeSlider("Pitch Shift");
            // The slider anchors the layout, and the checkbox is placed relative to it.
            transposeCtrl.Location = this.TitleLabelLeftBottom;

            // 144 is passed as the checkbox width, to fit the longer label.
            var fPreservingCtrl = GetCheckBox("Formants Preservation", 144);
            fPreservingCtrl.Left = transposeCtrl.Right + 6;
            // Centers the checkbox vertically on the slider; for example, with the slider at top
            // 20 and height 40 and a checkbox height of 20, the checkbox top is 20 + 20 - 10 = 30.
            fPreservingCtrl.Top = transposeCtrl.Top + transposeCtrl.Height / 2 - fPreservingCtrl.Height / 2;

            return new Control[]
            {
                transposeCtrl,
                fPreservingCtrl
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
            this.Name = "VoiceFXPitchShifterPanel";
            this.ResumeLayout(false);
        }
    }
}
