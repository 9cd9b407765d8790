/*
 * Edits a flanger effect through seven sliders and one combo box laid out in three rows under the
 * title. Row one holds Input Highpass, Voices and Delay. Row two puts LFO Shape under Input
 * Highpass and LFO Rate under Voices. Row three holds Depth, Feedback and Dry/Wet Mix, and that
 * last slider drops its unit and shows both proportions through its own formatter.
 */
using System.Windows.Forms;
using GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters;
using GameSynth.Data;
using GameSynth.Data.Patches.VoiceFX;
using System.Drawing;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    [VoiceFXEffectPanel(typeof(VoiceFXFlanger))]
    public class VoiceFXFlangerPanel : VoiceFXEffectPanelBase
    {
        private System.ComponentModel.IContainer components;

        public VoiceFXFlangerPanel(VoiceFXEffectInstance effectInstance)
            : base(effectInstance)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the icon image for the effect panel.
        /// </summary>
        protected override Image GetIcon()
        {
            return Properties.Resources.GS_VoiceFX_EP_Icon_Flanger;
        }

        /// <summary>
        /// Gets the content panel controls specific for this effect panel.
        /// </summary>
        protected override Control[] GetSpecificContentControls()
        {
            GameSynthVoiceFXSliderPanel inputHighpassSliderPanel = GetRandomRangeSlider("Input Highpass");
            inputHighpassSliderPanel.Location = this.TitleLabelLeftBottom;

            GameSynthVoiceFXSliderPanel voicesSliderPanel = GetRandomRangeSlider("Voices");
            voicesSliderPanel.Location = inputHighpassSliderPanel.Location;
            // Each first-row slider starts 6 pixels right of the previous one and shares its top.
            voicesSliderPanel.Left = inputHighpassSliderPanel.Right + 6;

            GameSynthVoiceFXSliderPanel delaySliderPanel = GetRandomRangeSlider("Delay");
            delaySliderPanel.Location = voicesSliderPanel.Location;
            delaySliderPanel.Left = voicesSliderPanel.Right + 6;

            GameSynthVoiceFXSliderPanel lfoRateSliderPanel = GetRandomRangeSlider("LFO Rate");
            lfoRateSliderPanel.Location = voicesSliderPanel.Location;
            lfoRateSliderPanel.Top = voicesSliderPanel.Bottom + 6;

            // The combo box takes LFO Rate's width and, below, its height, so both second-row
            // controls end on the same line and the third row lines up.
            GameSynthVoiceFXComboBoxPanel lfoShapeComboBoxPanel = GetComboBox("LFO Shape", lfoRateSliderPanel.Width);
            lfoShapeComboBoxPanel.Location = inputHighpassSliderPanel.Location;
            lfoShapeComboBoxPanel.Top = inputHighpassSliderPanel.Bottom + 6;
            lfoShapeComboBoxPanel.Height = lfoRateSliderPanel.Height;

            GameSynthVoiceFXSliderPanel depthSliderPanel = GetRandomRangeSlider("Depth");
            depthSliderPanel.Location = lfoShapeComboBoxPanel.Location;
            // Depth is placed under the combo box rather than under LFO Rate; because the two
            // share a height, the rows stay level.
            depthSliderPanel.Top = lfoShapeComboBoxPanel.Bottom + 6;

            GameSynthVoiceFXSliderPanel feedbackSliderPanel = GetRandomRangeSlider("Feedback");
            feedbackSliderPanel.Location = depthSliderPanel.Location;
            feedbackSliderPanel.Left = depthSliderPanel.Right + 6;

            GameSynthVoiceFXSliderPanel dryWetMixPanel = GetRandomRangeSlider("Dry/Wet Mix");
            dryWetMixPanel.Location = feedbackSliderPanel.Location;
            dryWetMixPanel.Left = feedbackSliderPanel.Right + 6;
            dryWetMixPanel.Unit = string.Empty;
            // The formatter is attached before the value is set, so the first label already uses
            // the dry / wet form.
            dryWetMixPanel.GetDisplayValue += sliderDryWetMix_GetDisplayValue;
            // Reads the stored mix value as a float and pushes it into the slider.
            dryWetMixPanel.SetRealValue((float)this.EffectInstance.Effect.Parameters["Dry/Wet Mix"].Value);

            return new Control[]
            {
                inputHighpassSliderPanel, 
                voicesSliderPanel, 
                delaySliderPanel, 
                lfoShapeComboBoxPanel, 
                lfoRateSliderPanel, 
                depthSliderPanel, 
                feedbackSliderPanel,
                dryWetMixPanel
            };
        }

        /// <summary>
        /// Called when the slider does to get the display value for the dry/wet mix slider.
        /// </summary>
        private string sliderDryWetMix_GetDisplayValue(GameSynthVoiceFXSliderPanel sender, float value)
        {
            // Truncates toward zero and shows the dry share first: a value of 30.7 becomes "70 /
            // 30".
            int intValue = (int)value;
            return (100 - intValue).ToString() + " / " + intValue.ToString();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Same minimal setup as the other effect panels: autoscaling from a 96 DPI baseline and
        /// the control name.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "VoiceFXFlangerPanel";
            this.ResumeLayout(false);
        }
    }
}
