/*
 * Panel for a droid voice effect. Variation, Smoothness and Tuning sliders sit in one row under
 * the title, each 6 pixels right of the last. A 200-pixel Voice Type combo box sits below them,
 * aligned with Variation. The base class builds each control by name.
 */
using GameSynth.Data.Patches.VoiceFX;
using System;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
	[VoiceFXEffectPanel(typeof(VoiceFXDroid))]
	public class VoiceFXDroidPanel : VoiceFXEffectPanelBase
	{
		private System.ComponentModel.IContainer components;

		public VoiceFXDroidPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
		{
			this.InitializeComponent();
		}

		protected override System.Drawing.Image GetIcon()
		{
			return Properties.Resources.GS_VoiceFX_EP_Icon_Droid;
		}

		protected override Control[] GetSpecificContentControls()
		{
			GameSynthVoiceFXSliderPanel variationSliderPanel = base.GetRandomRangeSlider("Variation");
			variationSliderPanel.Location = base.TitleLabelLeftBottom;
			GameSynthVoiceFXSliderPanel smoothnessSliderPanel = base.GetRandomRangeSlider("Smoothness");
			smoothnessSliderPanel.Top = variationSliderPanel.Top;
			smoothnessSliderPanel.Left = variationSliderPanel.Right + 6;
			GameSynthVoiceFXSliderPanel tuningSliderPanel = base.GetRandomRangeSlider("Tuning");
			tuningSliderPanel.Top = smoothnessSliderPanel.Top;
			tuningSliderPanel.Left = smoothnessSliderPanel.Right + 6;
			GameSynthVoiceFXComboBoxPanel comboBox = base.GetComboBox("Voice Type", 200);
			comboBox.Left = variationSliderPanel.Left;
			comboBox.Top = variationSliderPanel.Bottom + 6;
			// Adds 2 pixels of margin below the combo box.
			comboBox.Margin += new Padding(0, 0, 0, 2);
			return new Control[]
			{
				variationSliderPanel,
				smoothnessSliderPanel,
				tuningSliderPanel,
				comboBox
			};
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
			base.Name = "VoiceFXDroidPanel";
			base.ResumeLayout(false);
		}
	}
}
