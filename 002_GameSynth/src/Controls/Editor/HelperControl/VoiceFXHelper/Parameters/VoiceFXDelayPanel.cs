/*
 * Panel for a delay effect. Time, Feedback and Dry/Wet Mix sliders sit in one row under the title,
 * each 6 pixels right of the last, with a Trim point combo box below them matching the Time
 * slider's width. The mix slider shows its value as a dry/wet pair instead of a number with a
 * unit.
 */
using GameSynth.Data.Patches.VoiceFX;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
	[VoiceFXEffectPanel(typeof(VoiceFXDelay))]
	public class VoiceFXDelayPanel : VoiceFXEffectPanelBase
	{
		private System.ComponentModel.IContainer components;

		public VoiceFXDelayPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
		{
			this.InitializeComponent();
		}

		protected override System.Drawing.Image GetIcon()
		{
			return Properties.Resources.GS_VoiceFX_EP_Icon_Delay;
		}

		protected override Control[] GetSpecificContentControls()
		{
			GameSynthVoiceFXSliderPanel timeSliderPanel = base.GetRandomRangeSlider("Time");
			timeSliderPanel.Location = base.TitleLabelLeftBottom;
			GameSynthVoiceFXSliderPanel feedbackSliderPanel = base.GetRandomRangeSlider("Feedback");
			feedbackSliderPanel.Location = base.TitleLabelLeftBottom;
			feedbackSliderPanel.Left = timeSliderPanel.Right + 6;
			GameSynthVoiceFXSliderPanel dryWetMixSliderPanel = base.GetRandomRangeSlider("Dry/Wet Mix");
			dryWetMixSliderPanel.Location = base.TitleLabelLeftBottom;
			dryWetMixSliderPanel.Left = feedbackSliderPanel.Right + 6;
			dryWetMixSliderPanel.Unit = string.Empty;
			// The display handler is attached before the current value is set, so the initial text
			// can come from it.
			dryWetMixSliderPanel.GetDisplayValue += this.sliderMix_GetDisplayValue;
			dryWetMixSliderPanel.SetRealValue((float)base.EffectInstance.Effect.Parameters["Dry/Wet Mix"].Value);
			GameSynthVoiceFXComboBoxPanel comboBox = base.GetComboBox("Trim point", timeSliderPanel.Width);
			comboBox.Location = base.TitleLabelLeftBottom;
			comboBox.Top = timeSliderPanel.Bottom + 6;
			// Adds 2 pixels of margin below the combo box.
			comboBox.Margin += new Padding(0, 0, 0, 2);
			return new Control[]
			{
				timeSliderPanel,
				feedbackSliderPanel,
				dryWetMixSliderPanel,
				comboBox
			};
		}

		/// <summary>
		/// Formats the wet percentage as dry / wet: 30 gives 70 / 30, and 30.9 is truncated to 30,
		/// giving the same text.
		/// </summary>
		private string sliderMix_GetDisplayValue(GameSynthVoiceFXSliderPanel sender, float value)
		{
			int wet = (int)value;
			return (100 - wet).ToString() + " / " + wet.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			base.SuspendLayout();
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.Name = "VoiceFXDelayPanel";
			base.ResumeLayout(false);
		}
	}
}
