using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data.Patches.VoiceFX;
using System.Drawing;
using System.Drawing.Drawing2D;
using GameSynth.Properties;
using GameSynth.Controls.SignalDisplay;
using GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
	#region VoiceFXEffectPanelAttribute
	
	/// <summary>
	/// [public class] (2013.03.23)
	/// </summary>
	public class VoiceFXEffectPanelAttribute : Attribute
	{
		#region Properties
		
		/// <summary>
		/// [public] (2013.03.23) 
		///	효과기 패널에서 이 속성을 가지고 있는 클래스가 대응되는 효과기를 가져온다.
		/// </summary>
		public Type EffectType { get; private set; }
		
		#endregion
		#region Constructor

		/// <summary>
		/// [public] (2013.03.23) 
		///	이 효과기에 알맞는 설정 패널 속성으로 초기화한다.
		/// </summary>
		/// <param name="effectType">효과기 클래스의 형식</param>
		public VoiceFXEffectPanelAttribute(Type effectType)
		{
			// The attribute only records the effect type; whatever maps effects to panel classes
			// reads it back from EffectType.
			EffectType = effectType;
		}	// constructor
		
		#endregion
	}	// class VoiceFXEffectPanelAttribute
	
	#endregion
	
	#region VoiceFXModulationEnvelopePanel
	
	/// <summary>
	/// [public] (2013.03.23) 
	///	디자인 도구가 지원되지 않는 사용자 정의 패널이다.
	///	Envelope을 설정할 조절기 설정 UI 대화상자 폼을 관리한다.
	/// </summary>
	public class VoiceFXModulationEnvelopePanel : VoiceFXModulationSourcePanel
	{
		#region Variables

		/// <summary>
		/// Null until SetData finds a VoiceFXEnvelope in extraData; OnPaint skips the curve while
		/// it stays null.
		/// </summary>
		private VoiceFXEnvelope			m_envelope			= null;				// 조절기에 연결된 Envelope 데이터 인스턴스
		/// <summary>
		/// Created in SetData, so OnMouseClick must not run before SetData or it dereferences null.
		/// </summary>
		private VoiceFXEnvelopeSettingsForm	m_form			= null;				// 클릭하면 나타날 설정 대화상자 폼
		
		#endregion
		#region Properties

		/// <summary>
		/// [public] (2013.03.23) 
		///	지금 연결된 Envelope 인스턴스를 가져오거나 설정한다.
		///	설정하면 대화상자의 연결된 데이터도 설정된다.
		/// </summary>
		public VoiceFXEnvelope EnvelopeInstance
		{
			get { return m_envelope; }
			set
			{
				m_envelope = value;
				// The dialog is null before SetData; a value set earlier is still picked up
				// because SetData passes m_envelope to the new form.
				if (m_form != null)
					m_form.EnvelopeInstance = value;
			}
		}
		
		#endregion
		#region UI
		
		/// <summary>
		/// [protected] (2013.03.23) 
		///	이 사용자 정의 조절기 패널을 그린다.
		///	여기선 Envelope 곡선 그릴 부분을 그린다.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			DrawDotAndText(e);
			
			// 원점과 텍스트는 VoiceFXModulationSourcePanel에서 그리니가 여기선 곡선만 그리기

			if (m_envelope != null)
			{
				// The first rectangle is the title row (y 3, height 14); only its Bottom (17) is
				// used, putting the curve area at y 23.
				Rectangle drawControlSpace = new Rectangle();
				drawControlSpace.X = 20;
				drawControlSpace.Y = 3;
				drawControlSpace.Width = Width - drawControlSpace.X - 3;
				drawControlSpace.Height = 14;

				// 곡선 그릴 영역 확보
				drawControlSpace = new Rectangle(3, drawControlSpace.Bottom + 6, Width - 8, 0);
				// Height = panel height minus top (23) minus a 5-pixel margin; e.g. a 60-pixel
				// panel gives a 32-pixel curve area.
				drawControlSpace.Height = Height - (drawControlSpace.Top + 5);

				// Any failure here (missing "Envelope" key, wrong value type, empty list from
				// First/Last, fewer than two points for DrawLines) just skips the curve instead of
				// breaking painting.
				try
				{
					List<PointF> envelope = (List<PointF>)m_envelope.Parameters["Envelope"].Value;
					List<PointF> points = new List<PointF>();
					foreach (PointF point in envelope)
					{
						PointF item = new PointF();
						// Envelope points are normalised 0..1; X maps left to right across the
						// area.
						item.X = drawControlSpace.Left + drawControlSpace.Width * point.X;
						// Y is flipped because screen Y grows downward: 1.0 lands at the top, 0.0
						// at the bottom.
						item.Y = drawControlSpace.Top + drawControlSpace.Height * (1.0f - point.Y);
						points.Add(item);
					}

					// 곡선 아래 부분 그림자
					using (SolidBrush dotControlBrush = new SolidBrush(Color.FromArgb(32, m_modulation.GetColor())))
					{
						// The polygon runs from the bottom-left corner up to the first point's
						// height, along the curve, then out to the right edge and down, so the
						// fill reaches both edges even when the curve does not.
						List<PointF> shadowShape = new List<PointF>();
						shadowShape.Add(new PointF(drawControlSpace.Left, drawControlSpace.Bottom));
						shadowShape.Add(new PointF(drawControlSpace.Left, points.First().Y));
						shadowShape.AddRange(points);
						shadowShape.Add(new PointF(drawControlSpace.Right, points.Last().Y));
						shadowShape.Add(new PointF(drawControlSpace.Right, drawControlSpace.Bottom));
						e.Graphics.FillPolygon(dotControlBrush, shadowShape.ToArray());
					}
					
					// 곡선 그리기
					using (Pen pen = new Pen(m_modulation.GetColor(), 1f))
					{
						e.Graphics.DrawLines(pen, points.ToArray());
					}
				}
				catch (Exception)
				{
				}
			}
			
			// 포커스가 있는 경우
			if (Focused == true)
			{
				// Default smoothing keeps the dotted focus rectangle crisp after any anti-aliased
				// curve drawing.
				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
				using (Pen focusPen = new Pen(Color.White, 1f))
				{
					focusPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					e.Graphics.DrawRectangle(focusPen, 0, 0, Width - 3, Height - 3);
				}
			}
		}	// OnPaint()
		
		/// <summary>
		/// [protected] (2013.03.23) 
		///	마우스 클릭 이벤트 처리
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// 설정 대화상자가 위치가 정해지지 않았으면 항상 여기에 표시
				if (m_form.Location.X == int.MinValue && m_form.Location.Y == int.MinValue)
				{
					// int.MinValue in both coordinates marks a dialog that has never been placed;
					// it is then centred on this panel in screen coordinates, and later moves by
					// the user are kept.
					Point anchor = PointToScreen(new Point(Width / 2, Height / 2));
					int locationX = anchor.X - m_form.Width / 2;
					int locationY = anchor.Y - m_form.Height / 2;
					m_form.Location = new Point(locationX, locationY);
				}
				
				if (m_form.Visible == false)
				{
					// 설정 대화상자 폼 보이기
					m_form.Show(this);
				}
				else
				{
					// 이미 보여지고 있는 상태면 Z-order 순서에서 맨 앞으로
					m_form.BringToFront();
				}
			}
			
			base.OnMouseClick(e);
		}	// OnMouseClick()

		/// <summary>
		/// [protected] (2013.04.21) 
		///	크기가 변한 경우
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			// Invalidate(false) repaints this panel only, since the curve scales with the size.
			Invalidate(false);
			base.OnSizeChanged(e);
		}

		#endregion
		#region Settings
		
		/// <summary>
		/// [public] (2013.03.23) 
		/// 서브클래스에서 이 사용자 정의 조절기 패널의 파라미터 데이터를 설정한다.
		/// VoiceFX.SetModulationSettings()에서 사용된다.
		/// 이 패널만의 데이터는 extraData로 받아들인다.
		/// </summary>
		/// <param name="modulationName">조절기 이름</param>
		/// <param name="modulation">조절기 조절 대상</param>
		/// <param name="extraData">여분의 파라미터 데이터</param>
		public override void SetData(string modulationName, VoiceFXParameter.Modulations modulation, params object[] extraData)
		{
			m_modulationName = modulationName;
			m_modulation = modulation;

			#region 파라미터 데이터 변환

			// SetModulationSettings()의 어색한 형태를 원래 형태로 복구

			foreach (object item in extraData)
			{
				// Only the first VoiceFXEnvelope in extraData is used; other items are ignored,
				// and m_envelope keeps its old value if none is present.
				VoiceFXEnvelope envelope = item as VoiceFXEnvelope;
				if (envelope != null)
				{
					m_envelope = envelope;
					break;
				}
			}

			#endregion

			// A new dialog is built on every call; the earlier one is not closed or unhooked here.
			m_form = new VoiceFXEnvelopeSettingsForm(m_modulationName, m_envelope, m_modulation.GetColor());
			m_form.StartPosition = FormStartPosition.Manual;
			m_form.UpdateEnvelope += new VoiceFXEnvelopeSettingsForm.VoiceFXEnvelopeSettingsFormEventHandler(m_form_UpdateEnvelope);
			m_form.VisibleChanged += m_form_VisibleChanged;
			// Sentinel position read by OnMouseClick to centre the dialog on first show.
			m_form.Location = new Point(int.MinValue, int.MinValue);

			Refresh();
		}

		/// <summary>
		/// [public] (2013.03.25) 
		///	설정 대화상자를 닫는다.
		/// </summary>
		public void CloseSettingsForm()
		{
			if (m_form != null)
				m_form.Visible = false;
		}

		/// <summary>
		/// [public] (2013.03.25) 
		///	설정 대화상자에서 변경된 값을 모두 되돌리기.
		/// </summary>
		public void ResetParameters()
		{
			// The dialog is hidden before its values are reset.
			CloseSettingsForm();
			if (m_form != null)
				m_form.ResetParameters();
		}
		
		#endregion
		#region Handlers
		
		/// <summary>
		/// [private event handler] (2013.03.23) 
		///	Envelope 데이터를 UI에서 바꿨음.
		/// </summary>
		private void m_form_UpdateEnvelope(VoiceFXEnvelopeSettingsForm sender)
		{
			// Any edit in the dialog marks the whole patch as modified.
			Globals.Patch.IsModified = true;
			Refresh();
		}

		/// <summary>
		/// [private event handler] (2013.03.25) 
		///	다시 보이는 상태가 바뀜.
		/// </summary>
		private void m_form_VisibleChanged(object sender, EventArgs e)
		{
			// Brings the main form forward whenever the dialog is shown or hidden.
			Globals.MainForm.BringToFront();
		} 
		
		#endregion
	}	// class VoiceFXModulationEnvelopePanel

	#endregion
	
	#region VoiceFXModulationLfoPanel
	
	/// <summary>
	/// [public] (2013.03.23) 
	///	디자인 도구가 지원되지 않는 사용자 정의 패널이다.
	///	LFO를 설정할 조절기 설정 UI 대화상자 폼을 관리한다.
	/// </summary>
	public class VoiceFXModulationLfoPanel : VoiceFXModulationSourcePanel
	{
		#region Variables
		
		/// <summary>
		/// Null until SetData finds a VoiceFXLFO in extraData; OnPaint skips the curve while it
		/// stays null.
		/// </summary>
		private VoiceFXLFO					m_lfo			= null;			// 조절기에 연결된 LFO 데이터 인스턴스
		/// <summary>
		/// Created in SetupSettignsForm, so OnMouseClick must not run before SetData or it
		/// dereferences null.
		/// </summary>
		private VoiceFXLfoSettingsForm		m_form			= null;			// 클릭하면 나타날 설정 대화상자 폼
		
		#endregion
		#region Properties

		/// <summary>
		/// [public] (2013.03.23) 
		///	지금 연결된 LFO 인스턴스를 가져오거나 설정한다.
		///	설정하면 대화상자의 연결된 데이터도 설정된다.
		/// </summary>
		public VoiceFXLFO LFOInstance
		{
			get { return m_lfo; }
			set
			{
				m_lfo = value;
				if (m_form != null)
					m_form.LFOInstance = value;
			}
		}
		
		#endregion
		#region UI

		/// <summary>
		/// [public static] (2013.03.26) 
		///	LFO 곡선을 그린다.
		/// </summary>
		/// <param name="g">그리기 표면</param>
		/// <param name="lfoData">LFO 데이터의 인스턴스</param>
		/// <param name="clipRectangle">전체를 그리기에 적합한 사각형</param>
		/// <param name="curveColor">곡선 색</param>
		public static void DrawCurve(Graphics g, VoiceFXLFO lfoData, Rectangle clipRectangle, Color curveColor)
		{
			// Every plotted sample, used for the outline drawn over the shadows.
			List<PointF> curveData = new List<PointF>();

			// 곡선을 자른 부분을 하나의 곡선으로 이루는 집합
			// 튀어나온 영역의 그림자 그리기에 사용
			List<PointF[]> listOfPointsArray = new List<PointF[]>();

			// 애니메이션 곡선
			float[] curve = lfoData.GetLFOShape(201);
			
			// 곡선 점 좌표로 변환
			for (int i = 0; i < curve.Length; i++)
			{
				PointF iPoint = PointF.Empty;
				// 201 samples spread over Width - 1 pixels; dividing by 201 rather than 200 leaves
				// the last sample just short of the right edge.
				iPoint.X = clipRectangle.X + (float)MathUtils.Remap(i, 0.0, 201.0, 0.0, clipRectangle.Width - 1);
				// LFO values in -1..1 map to 0..1 and are flipped, so +1 is at the top and 0 sits
				// on the middle line.
				iPoint.Y = clipRectangle.Y + clipRectangle.Height * (1.0f - (float)MathUtils.Remap(curve[i], -1.0, 1.0, 0.0, 1.0));
				curveData.Add(iPoint);
			}

			//
			// LFO 곡선에서 0점 기준으로 잘라내기
			//
			float midLineY = clipRectangle.Y + clipRectangle.Height / 2.0f;

			// Starting on the middle line means the first sample never counts as a crossing unless
			// it lies above it.
			float prevX = clipRectangle.X;
			float prevY = midLineY;
			List<PointF> points = new List<PointF>();
			foreach (PointF iPoint in curveData)
			{
				// 0점을 경계로 끊기는 지점인 경우
				if ((prevY < midLineY && iPoint.Y >= midLineY)
					|| (prevY >= midLineY && iPoint.Y < midLineY))
				{
					// The crossing is placed halfway between the two samples in X rather than
					// interpolated.
					PointF crossPoint = new PointF((prevX + iPoint.X) / 2.0f, midLineY);
					if (points.Count > 0)
					{
						// 오른쪽 점을 확보
						points.Insert(0, new PointF(points.First().X, midLineY));

						// 곡선이 0점을 넘어 튀어나온 부분의 그림자 그리기용
						points.Add(crossPoint);
						// Each closed segment becomes one polygon running along the middle line,
						// so the shadow fills between the curve and zero on either side.
						listOfPointsArray.Add(points.ToArray());
					}

					// Segments keep no points once closed; the next one starts at the crossing, or
					// at the left edge for the first segment.
					points.Clear();

					// 곡선 시작 경계가 여기인 것을 알림
					if (listOfPointsArray.Count == 0)
						points.Add(new PointF(clipRectangle.X, midLineY));
					else
						points.Add(crossPoint);
				}
				points.Add(iPoint);

				prevX = iPoint.X;
				prevY = iPoint.Y;
			}

			// 마지막 점을 추가
			if (points.Count > 0)
			{
				// The tail segment is closed down to the middle line at both ends so the last lobe
				// is filled too.
				points.Insert(0, new PointF(points.First().X, midLineY));
				points.Add(new PointF(points.Last().X, midLineY));

				listOfPointsArray.Add(points.ToArray());
			}

			// HighQuality is set on the caller's Graphics and left set after drawing.
			g.SmoothingMode = SmoothingMode.HighQuality;
					
			// 곡선 아래 부분 그림자
			using (SolidBrush dotControlBrush = new SolidBrush(Color.FromArgb(32, curveColor)))
			{
				foreach (PointF[] iPoints in listOfPointsArray)
				{
					g.FillPolygon(dotControlBrush, iPoints);
				}
			}
			
			// 곡선 그리기
			using (Pen pen = new Pen(curveColor, 1f))
			{
				// The outline is drawn last so it stays on top of the translucent fills.
				g.DrawLines(pen, curveData.ToArray());
			}
		}	// DrawCurve()


		/// <summary>
		/// [protected] (2013.03.26) 
		///	이 사용자 정의 조절기 패널을 그린다.
		///	여기선 LFO 곡선 그릴 부분을 그린다.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			DrawDotAndText(e);

			// 원점과 텍스트는 VoiceFXModulationSourcePanel에서 그리니가 여기선 곡선만 그리기

			if (m_lfo != null)
			{
				Rectangle drawControlSpace = new Rectangle();
				drawControlSpace.X = 20;
				drawControlSpace.Y = 3;
				drawControlSpace.Width = Width - drawControlSpace.X - 3;
				drawControlSpace.Height = 14;

				// 곡선 그릴 영역 확보
				drawControlSpace = new Rectangle(3, drawControlSpace.Bottom + 6, Width - 8, 0);
				// Same layout as the envelope panel: the area starts 23 pixels down and leaves 5
				// pixels below.
				drawControlSpace.Height = Height - (drawControlSpace.Top + 5);

				// Exceptions from the LFO data or drawing only skip the curve.
				try
				{
					DrawCurve(e.Graphics, m_lfo, drawControlSpace, m_modulation.GetColor());
				}
				catch (Exception)
				{
				}
			}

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
		
		#endregion
		#region Handlers
		
		/// <summary>
		/// [protected] (2013.03.23) 
		///	부모 클래스 이벤트 처리
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// 설정 대화상자가 위치가 정해지지 않았으면 항상 여기에 표시
				if (m_form.Location.X == int.MinValue && m_form.Location.Y == int.MinValue)
				{
					Point anchor = PointToScreen(new Point(Width / 2, Height / 2));
					int locationX = anchor.X - m_form.Width / 2;
					int locationY = anchor.Y - m_form.Height / 2;
					m_form.Location = new Point(locationX, locationY);
				}

				if (m_form.Visible == false)
				{
					// 설정 대화상자 폼 보이기
					m_form.Show(this);
				}
				else
				{
					// 이미 보여지고 있는 상태면 Z-order 순서에서 맨 앞으로
					m_form.BringToFront();
				}
			}

			base.OnMouseClick(e);
		}	// OnMouseClick()

		/// <summary>
		/// [protected] (2013.04.28) 
		///	크기가 바뀐 경우
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			Invalidate(false);
			base.OnSizeChanged(e);
		}		
		
		#endregion
		#region Settings/Resetting
		
		/// <summary>
		/// [public] (2013.03.23) 
		/// 서브클래스에서 이 사용자 정의 조절기 패널의 파라미터 데이터를 설정한다.
		/// VoiceFX.SetModulationSettings()에서 사용된다.
		/// 이 패널만의 데이터는 extraData로 받아들인다.
		/// </summary>
		/// <param name="modulationName">조절기 이름</param>
		/// <param name="modulation">조절기 조절 대상</param>
		/// <param name="extraData">여분의 파라미터 데이터</param>
		public override void SetData(string modulationName, VoiceFXParameter.Modulations modulation, params object[] extraData)
		{
			m_modulationName = modulationName;
			m_modulation = modulation;

			#region 파라미터 데이터 변환

			// SetModulationSettings()의 어색한 형태를 원래 형태로 복구

			foreach (object item in extraData)
			{
				// Only the first VoiceFXLFO in extraData is used; m_lfo is unchanged if none is
				// present.
				VoiceFXLFO lfo = item as VoiceFXLFO;
				if (lfo != null)
				{
					m_lfo = lfo;
					break;
				}
			}

			#endregion

			// 설정 창 설정하기
			SetupSettignsForm();

			Refresh();
		}

		/// <summary>
		/// [private] (2013.03.26) 
		///	설정 대화상자 설정하기
		/// </summary>
		private void SetupSettignsForm()
		{
			// A new dialog is built on every call; the earlier one is not closed or unhooked here.
			m_form = new VoiceFXLfoSettingsForm(m_modulationName, m_lfo, m_modulation.GetColor());
			m_form.StartPosition = FormStartPosition.Manual;
			m_form.UpdateCurve += new VoiceFXLfoSettingsForm.VoiceFXLfoSettingsFormEventHandler(m_form_UpdateCurve);
			m_form.VisibleChanged += m_form_VisibleChanged;
			// Sentinel read by OnMouseClick to centre the dialog on first show.
			m_form.Location = new Point(int.MinValue, int.MinValue);

			Refresh();
		}

		/// <summary>
		/// [public] (2013.04.01) 
		///	설정 대화상자를 닫는다.
		/// </summary>
		public void CloseSettingsForm()
		{
			if (m_form != null)
				m_form.Visible = false;
		}

		/// <summary>
		/// [public] (2013.04.01) 
		///	설정 대화상자에서 변경된 값을 모두 되돌리기.
		/// </summary>
		public void ResetParameters()
		{
			CloseSettingsForm();
			if (m_form != null)
				m_form.ResetParameters();
		}

		/// <summary>
		/// [public] (2013.04.03) 
		///	VoiceFX에서 초기화 메시지 전달용
		/// </summary>
		public void ResetParametersFromLoad()
		{
			// Hides the dialog, then resets it via the load-specific path on the dialog.
			CloseSettingsForm();
			if (m_form != null)
				m_form.ResetParametersFromLoad();
		}	
		
		#endregion
		#region Handlers
		
		/// <summary>
		/// [private event handler] (2013.03.26) 
		///	LFO에 변경 사항이 생겼음을 알림
		/// </summary>
		private void m_form_UpdateCurve(VoiceFXLfoSettingsForm sender)
		{
			// Any LFO edit marks the whole patch as modified.
			Globals.Patch.IsModified = true;
			Refresh();
		}

		/// <summary>
		/// [private event handler] (2013.03.25) 
		///	다시 보이는 상태가 바뀜.
		/// </summary>
		private void m_form_VisibleChanged(object sender, EventArgs e)
		{
			Globals.MainForm.BringToFront();
		}		
		
		#endregion
	}	// class VoiceFXModulationLfoPanel
	
	#endregion
}
