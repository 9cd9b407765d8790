using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Properties;
using GameSynth.Data.Patches.VoiceFX;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
	// VoiceFXEffectPanelAttribute: 어느 VoiceFX 효과기에서 쓰이는 패널인지 표시
	[VoiceFXEffectPanel(typeof(GameSynth.Data.Patches.VoiceFX.VoiceFXChorus))]
	public class VoiceFXChorusPanel : VoiceFXEffectPanelBase
	{
		#region Constructors
		
		/// <summary>
		/// [public] (2013.03.22) 
		///	이 컨트롤을 초기화하고 이와 대응하는 효과기 인스턴스를 지정한다.
		/// </summary>
		/// <param name="effectInstance">이 패널이 대응할 동적 효과기</param>
		public VoiceFXChorusPanel(VoiceFXEffectInstance effectInstance)
			: base(effectInstance)
		{
			// The base constructor runs before this, so the effect instance is already set.
			InitializeComponent();
		}

		#endregion
		#region UI

		/// <summary>
		/// [protected override] (2013.03.21) 
		///	이 VoiceFX 효과기에서 쓰이는 아이콘을 가져온다.
		/// </summary>
		protected override Image GetIcon()
		{
			return Resources.GS_VoiceFX_EP_Icon_Chorus;
		}

		/// <summary>
		/// [protected override] (2013.03.22) 
		/// 이 파라미터 패널에서 쓰일 컨트롤의 위치를 구하고 색도 설정한 뒤 반환.
		/// 패널의 크기나 컨트롤 색은 직접 설정하면 안됨.
		/// </summary>
		/// <returns>이 파라미터 패널에서 쓰일 컨트롤들</returns>
		protected override Control[] GetSpecificContentControls()
		{
			// Layout is two rows of three: Voices, Delay, LFO Shape on top; LFO Rate, Depth,
			// Dry/Wet Mix below, 6 pixels apart.
			GameSynthVoiceFXSliderPanel chorusVoices = GetRandomRangeSlider("Voices");
			chorusVoices.Location = TitleLabelLeftBottom;
			GameSynthVoiceFXSliderPanel delay = GetRandomRangeSlider("Delay");
			delay.Location = chorusVoices.Location;
			delay.Left = chorusVoices.Right + 6;

			// The combo box takes the slider width and height so both rows line up.
			GameSynthVoiceFXComboBoxPanel lfoShape = GetComboBox("LFO Shape", chorusVoices.Width);
			lfoShape.Location = delay.Location;
			lfoShape.Left = delay.Right + 6;
			lfoShape.Height = chorusVoices.Height;

			GameSynthVoiceFXSliderPanel lfoRate = GetRandomRangeSlider("LFO Rate");
			lfoRate.Location = chorusVoices.Location;
			lfoRate.Top = chorusVoices.Bottom + 6;

			GameSynthVoiceFXSliderPanel depth = GetRandomRangeSlider("Depth");
			depth.Location = lfoRate.Location;
			depth.Left = lfoRate.Right + 6;

			GameSynthVoiceFXSliderPanel dryWetMix = GetRandomRangeSlider("Dry/Wet Mix");
			dryWetMix.Location = depth.Location;
			dryWetMix.Left = depth.Right + 6;
			dryWetMix.Unit = string.Empty;
			// The display handler is hooked before SetRealValue so the first shown text already
			// uses the dry / wet format.
			dryWetMix.GetDisplayValue += sliderWetDryMix_GetDisplayValue;
			// Dry/Wet 값은 (100 - 습식) / 습식 으로 표시됨
			dryWetMix.SetRealValue((float)EffectInstance.Effect.Parameters["Dry/Wet Mix"].Value);

			return new Control[] { chorusVoices, delay, lfoShape, lfoRate, depth, dryWetMix };
		}	// GetSpecificContentControls()
		
		private string sliderWetDryMix_GetDisplayValue(GameSynthVoiceFXSliderPanel sender, float value)
		{
			// Value is truncated to a whole percent; e.g. 30.7 shows "70 / 30".
			int percent = (int)value;
			return (100 - percent).ToString() + " / " + percent.ToString();
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 사용 중인 모든 리소스를 정리합니다.
		/// </summary>
		/// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고 그렇지 않으면 false입니다.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// VoiceFXChorusPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "VoiceFXChorusPanel";
			this.ResumeLayout(false);

		}

		#endregion
	}
}
