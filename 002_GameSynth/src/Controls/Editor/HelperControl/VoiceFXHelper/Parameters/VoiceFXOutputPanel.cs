/*
 * Shows the output effect's settings as a single gain slider under the title. The panel hides its
 * power button and blocks removal, so this effect cannot be switched off or deleted from the
 * chain. Resetting the panel resets only the slider panels among its inner contents, with layout
 * suspended while that happens.
 */
namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    using GameSynth.Data.Patches.VoiceFX;
    using GameSynth.Properties;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The <see cref="VoiceFXOutput"/> effect panel.
    /// </summary>
    [VoiceFXEffectPanel(typeof(VoiceFXOutput))]
    public class VoiceFXOutputPanel : VoiceFXEffectPanelBase
    {
        private IContainer components;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="effectInstance">The effect instance to wrap.</param>
        public VoiceFXOutputPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
        {
            this.InitializeComponent();

            // The output stage cannot be bypassed or removed, so neither action is offered.
            this.HidePowerButton();
            this.EnableRemoveButton = false;
        }

        protected override Image GetIcon()
        {
            return Resources.GS_VoiceFX_EP_Icon_Output;
        }

        protected override Control[] GetSpecificContentControls()
        {
            var gainCtrl = GetRandomRangeSlider("Gain");
            // Places the only control directly under the title.
            gainCtrl.Location = this.TitleLabelLeftBottom;

            return new Control[]
            {
                gainCtrl
            };
        }

        /// <summary>
        /// Resets only controls that are GameSynthVoiceFXSliderPanel; any other control in the
        /// inner contents keeps its value.
        /// </summary>
        public override void ResetParameters()
        {
            // performance boost
            {
                // Layout is suspended so that the resets do not trigger a relayout for each
                // slider.
                this.SuspendLayout();

                foreach (var ctrl in m_pnlInnerContents.Controls)
                {
                    if (ctrl is GameSynthVoiceFXSliderPanel)
                    {
                        this.ResetSlider((GameSynthVoiceFXSliderPanel)ctrl);
                    }
                }

                this.ResumeLayout();
                // Forces one repaint after all sliders are reset.
                this.Refresh();
            }

            // end of performance boost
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
            this.Name = "VoiceFXOutpuPanel";
            this.Size = new Size(670, 33);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
