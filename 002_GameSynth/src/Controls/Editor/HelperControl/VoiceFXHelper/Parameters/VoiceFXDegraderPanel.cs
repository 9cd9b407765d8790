/*
 * Panel for a degrader effect with two sliders, Quantification and Decimation, placed side by side
 * under the title. The base class supplies the sliders and the icon.
 */
using GameSynth.Data.Patches.VoiceFX;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
	[VoiceFXEffectPanel(typeof(VoiceFXDegrader))]
	public class VoiceFXDegraderPanel : VoiceFXEffectPanelBase
	{
		private System.ComponentModel.IContainer components;

		public VoiceFXDegraderPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
		{
			this.InitializeComponent();
		}

		protected override System.Drawing.Image GetIcon()
		{
			return Properties.Resources.GS_VoiceFX_EP_Icon_Degredar;
		}

		protected override Control[] GetSpecificContentControls()
		{
			GameSynthVoiceFXSliderPanel quantificationSliderPanel = base.GetRandomRangeSlider("Quantification");
			quantificationSliderPanel.Location = base.TitleLabelLeftBottom;
			GameSynthVoiceFXSliderPanel decimationSliderPanel = base.GetRandomRangeSlider("Decimation");
			// Decimation copies Quantification's position so it shares the same top, then moves 6
			// pixels to the right of it.
			decimationSliderPanel.Location = quantificationSliderPanel.Location;
			decimationSliderPanel.Left = quantificationSliderPanel.Right + 6;
			return new Control[]
			{
				quantificationSliderPanel,
				decimationSliderPanel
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
			base.Name = "VoiceFXDegraderPanel";
			base.ResumeLayout(false);
		}
	}
}
