using GameSynth.Data.Patches.VoiceFX;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
	/// <summary>
	/// Panel for the delay effect: Time, Feedback and Dry/Wet Mix sliders in a row, with the Trim
	/// point choice below.
	/// </summary>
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
			GameSynthVoiceFXSliderPanel randomRangeSlider = base.GetRandomRangeSlider("Time");
			randomRangeSlider.Location = base.TitleLabelLeftBottom;
			GameSynthVoiceFXSliderPanel randomRangeSlider2 = base.GetRandomRangeSlider("Feedback");
			randomRangeSlider2.Location = base.TitleLabelLeftBottom;
			randomRangeSlider2.Left = randomRangeSlider.Right + 6;
			GameSynthVoiceFXSliderPanel randomRangeSlider3 = base.GetRandomRangeSlider("Dry/Wet Mix");
			randomRangeSlider3.Location = base.TitleLabelLeftBottom;
			randomRangeSlider3.Left = randomRangeSlider2.Right + 6;
			// The unit is cleared because the display callback already writes both halves of the
			// mix.
			randomRangeSlider3.Unit = string.Empty;
			randomRangeSlider3.GetDisplayValue += this.sliderMix_GetDisplayValue;
			// Re-applies the stored value so the label is drawn with the new display callback.
			randomRangeSlider3.SetRealValue((float)base.EffectInstance.Effect.Parameters["Dry/Wet Mix"].Value);
			GameSynthVoiceFXComboBoxPanel comboBox = base.GetComboBox("Trim point", randomRangeSlider.Width);
			comboBox.Location = base.TitleLabelLeftBottom;
			comboBox.Top = randomRangeSlider.Bottom + 6;
			comboBox.Margin += new Padding(0, 0, 0, 2);
			return new Control[]
			{
				randomRangeSlider,
				randomRangeSlider2,
				randomRangeSlider3,
				comboBox
			};
		}

		private string sliderMix_GetDisplayValue(GameSynthVoiceFXSliderPanel sender, float value)
		{
			// Shows the mix as dry / wet; 30 shows as "70 / 30". The fraction is truncated, so
			// 30.9 also shows as "70 / 30".
			int num = (int)value;
			return (100 - num).ToString() + " / " + num.ToString();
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
