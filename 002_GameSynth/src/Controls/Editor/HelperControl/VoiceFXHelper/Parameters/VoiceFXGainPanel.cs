/*
 * Edits a gain effect through a single Gain slider placed at the bottom-left of the title label.
 */
using System.Windows.Forms;
using GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters;
using GameSynth.Data;
using GameSynth.Data.Patches.VoiceFX;
using System.Drawing;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    [VoiceFXEffectPanel(typeof(VoiceFXGain))]
    public class VoiceFXGainPanel : VoiceFXEffectPanelBase
    {
        private System.ComponentModel.IContainer components;

        public VoiceFXGainPanel(VoiceFXEffectInstance effectInstance)
            : base(effectInstance)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the icon image for the effect panel.
        /// </summary>
        protected override Image GetIcon()
        {
            return Properties.Resources.GS_VoiceFX_EP_Icon_Gain;
        }

        /// <summary>
        /// Gets the content panel controls specific for this effect panel.
        /// </summary>
        protected override Control[] GetSpecificContentControls()
        {
            GameSynthVoiceFXSliderPanel gainSliderPanel = GetRandomRangeSlider("Gain");
            // The slider takes the same anchor point the other effect panels use for their first
            // control.
            gainSliderPanel.Location = this.TitleLabelLeftBottom;
            return new Control[] { gainSliderPanel };
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when one exists before the base class cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "VoiceFXGainPanel";
            this.ResumeLayout(false);
        }
    }
}
