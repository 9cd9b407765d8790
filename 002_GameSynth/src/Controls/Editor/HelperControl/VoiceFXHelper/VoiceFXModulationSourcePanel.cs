using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GameSynth.Data.Patches.VoiceFX;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
	#region VoiceFXModulationSourcePanel
	
	/// <summary>
	/// [public] (2013.03.19) 
	///	VoiceFX의 조절기에서 사용되는 커스텀 컨트롤의 부모가 되는 클래스
	/// </summary>
	public class VoiceFXModulationSourcePanel : Panel
	{
		#region Variables

		protected string						m_modulationName		= string.Empty;				// 조절기 이름
		protected VoiceFXParameter.Modulations	m_modulation			= VoiceFXParameter.Modulations.None;		// 조절기 조절 대상
		
		#endregion
		#region Constructor
		
		/// <summary>
		/// [public] (2013.03.21) 
		/// 이 컨트롤을 초기화한다.
		/// </summary>
		public VoiceFXModulationSourcePanel()
		{
			// Selectable plus TabStop lets the panel take keyboard focus, which paints the dotted
			// focus rectangle.
			DoubleBuffered = true;
			SetStyle(ControlStyles.Selectable, true);
			TabStop = true;
		}
		
		#endregion
		#region Properties
		
		/// <summary>
		/// [public] (2013.03.19) 
		/// 이 조절기가 조절하는 대상을 가져온다.
		/// </summary>
		public VoiceFXParameter.Modulations ModulationSource
		{
			get { return m_modulation; }
		}

		#endregion
		#region UI

		/// <summary>
		/// [protected] (2013.03.21) 
		/// 이 컨트롤을 그린다.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			DrawDotAndText(e);

			// 포커스가 있는 경우
			if (Focused == true)
			{
				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
				using (Pen focusPen = new Pen(Color.White, 1f))
				{
					focusPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					e.Graphics.DrawRectangle(focusPen, 0, 0, Width - 3, Height - 3);
				}
			}
		}	// OnPaint()

		/// <summary>
		/// [protected] (2013.04.09) 
		///	포커스를 받게 된 경우
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			// Focus changes only alter the focus rectangle, so a full repaint is forced both ways.
			Refresh();
			base.OnGotFocus(e);
		}

		/// <summary>
		/// [protected] (2013.04.09) 
		///	포커스를 잃게 된 경우
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			Refresh();
			base.OnLostFocus(e);
		}
		
		/// <summary>
		/// [protected] (2013.03.19) 
		/// 마우스가 눌린 경우 처리
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// 포커스 보이기
			Focus();
			
			base.OnMouseDown(e);
		}

		/// <summary>
		/// [protected] (2013.03.19) 
		/// 마우스 이동 처리
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// 마우스가 눌린 상태인 경우
			if (e.Button == MouseButtons.Left)
			{
				// 이 조절기를 드래그해서 빼고 싶은 경우
				if (ClientRectangle.Contains(e.Location) == false)
				{
					// Dragging with the left button past the panel's bounds starts a move drag
					// carrying the modulation value as its data.
					DoDragDrop(m_modulation, DragDropEffects.Move);
				}
			}
			
			base.OnMouseMove(e);
		}
		
		#endregion
		#region Settings
		
		/// <summary>
		/// [public] (2013.03.19) 
		/// 서브클래스에서 이 사용자 정의 조절기 패널의 파라미터 데이터를 설정한다.
		/// VoiceFX.SetModulationSettings()에서 사용된다.
		/// 이 패널만의 데이터는 extraData로 받아들인다.
		/// </summary>
		/// <param name="modulationName">조절기 이름</param>
		/// <param name="modulation">조절기 조절 대상</param>
		/// <param name="extraData">여분의 파라미터 데이터</param>
		public virtual void SetData(string modulationName, VoiceFXParameter.Modulations modulation, params object[] extraData)
		{
			// Base panels keep no extra data; subclasses read theirs from extraData.
			m_modulationName = modulationName;
			m_modulation = modulation;
								
			Refresh();
		}		
		
		#endregion
		#region UI Helper Methods
		
		/// <summary>
		/// [protected] (2013.03.19) 
		/// 제목과 원점을 그린다.
		/// </summary>
		protected virtual void DrawDotAndText(PaintEventArgs e)
		{
			// 조절기 회로 그리기
			m_modulation.DrawDot(e, new Point(3, 3), 14);
			
			Rectangle textArea = new Rectangle();
			// Text starts at x 17, just right of the 14-pixel dot drawn at x 3, on the same
			// 14-pixel row.
			textArea.X = 17;
			textArea.Y = 3;
			textArea.Width = Width - textArea.X - 3;
			textArea.Height = 14;
			TextRenderer.DrawText(e.Graphics, m_modulationName, Font, textArea, m_modulation.GetColor(), TextFormatFlags.VerticalCenter);
		}

		#endregion
	}	// class VoiceFXModulationSourcePanel
	
	#endregion
}
