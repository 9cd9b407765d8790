using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GameSynth.Controls.SignalDisplay;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
	#region VoiceFXWaveformPanel

	/// <summary>
	/// [public] (2013.04.12) 
	///	VoiceFX에서 웨이브폼을 보여주는 컨트롤
	/// </summary>
	public class VoiceFXWaveformPanel : GameSynthDoubleBufferedPanel
	{
		#region Variables

		/// <summary>
		/// The waveform is drawn in this colour outline with a 32-alpha fill of the same colour.
		/// </summary>
		private static readonly Color			COLOR_OF_SIGNAL		= Color.FromArgb(255, 11, 11);
		
		// 웨이브폼 캐시
		private static Dictionary<Type, Dictionary<string, CacheData>>		m_s_waveformImageCaches		= null;

		// 오디오 신호
		private Signal[]					m_audioSignals;

		// 화면에 표시할 파형 트림 범위(시작 = 0)
		private uint						m_offsetOfDisplayWaveformEnd;

		// 파일이 바뀌어서 다시 읽었으면 이제 준비된 이미지
		private Image						m_imgWaveform;
		
		#endregion
		#region Constructor

		/// <summary>
		/// [static constructor] (2013.04.12) 
		///	캐시 초기화
		/// </summary>
		static VoiceFXWaveformPanel()
		{
			m_s_waveformImageCaches = new Dictionary<Type, Dictionary<string, CacheData>>();
		}

		/// <summary>
		/// [public static] (2013.04.12) 
		///	캐시를 해제
		/// </summary>
		public static void ReleaseCaches()
		{
			// After release the cache field is null, so RefreshWaveform must not be called again.
			foreach (Type iTypeKey in m_s_waveformImageCaches.Keys.ToArray())
			{
				foreach (string iWaveFileKey in m_s_waveformImageCaches[iTypeKey].Keys.ToArray())
				{
					m_s_waveformImageCaches[iTypeKey][iWaveFileKey].Image.Dispose();
					m_s_waveformImageCaches[iTypeKey][iWaveFileKey].Image = null;
				}
				m_s_waveformImageCaches[iTypeKey].Clear();
				m_s_waveformImageCaches[iTypeKey] = null;
			}
			m_s_waveformImageCaches.Clear();
			m_s_waveformImageCaches = null;
		}		
		
		#endregion
		#region Properties

		/// <summary>
		/// [public] (2013.04.12) 
		///	이 컨트롤을 갖는 효과기 패널 형식
		/// </summary>
		public Type TypeOfEffectPanel
		{
			get;
			set;
		}

		/// <summary>
		/// [public] (2013.04.12) 
		///	표시할 웨이브 파일
		/// </summary>
		public string FileName
		{
			set
			{
				// Only empty or missing paths are handled: the shown image is dropped and
				// repainted; any other value changes nothing.
				if (value == string.Empty || !File.Exists(value))
				{
					if (m_imgWaveform != null)
					{
						m_imgWaveform.Dispose();
						m_imgWaveform = null;

						Refresh();
					}

					return;
				}
			}
		}
		
		#endregion

		#region UI

		/// <summary>
		/// [protected] (2013.04.12) 
		///	그린다.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// 배경 격자 표시
			e.Graphics.DrawImage(VoiceFXGridBackgroundManager.GetImage(Size), ClientRectangle);

			// The grid is drawn first and the waveform is stretched over it.
			if (m_imgWaveform != null)
				e.Graphics.DrawImage(m_imgWaveform, ClientRectangle);

			// 바깥쪽 라인
			using (Pen lightBorderPen = new Pen(VoiceFXEffectPanelBase.BACKGROUND_LIGHT, 1.0f))
			{
				e.Graphics.DrawRectangle(lightBorderPen, 0, 0, Width - 1, Height - 1);
			}

			base.OnPaint(e);
		}
		
		#endregion
		#region Methods

		/// <summary>
		/// [public] (2013.04.12) 
		///	웨이브 파일의 파형 이미지를 캐시에서 가져오거나 새로 그려서 표시한다.
		/// </summary>
		/// <param name="waveFile">표시할 웨이브 파일</param>
		public void RefreshWaveform(WaveFile waveFile)
		{
			if (waveFile == null)
				return;

			//
			// 웨이브 파일에서 불러오기
			//

			// 파형을 표시하는 오디오 신호는 하나임
			m_audioSignals = null;
			// Frames - 1 is the last frame index, so the display range covers the whole file.
			m_offsetOfDisplayWaveformEnd = 0;
			m_audioSignals = new Signal[] { new Signal(waveFile.GetChannelData(0), waveFile.SampleRate) };

			// 표시 범위는 파일 전체
			m_offsetOfDisplayWaveformEnd = waveFile.Frames - 1;

			SignalDisplayParameters parameter = new SignalDisplayParameters()
			{
				// 기울기
				BackAngle = 0.0f,

				// 배경은 투명
				BackColor1 = Color.Transparent,
				BackColor2 = Color.Transparent,

				// 외곽선 색
				EdgeColor = COLOR_OF_SIGNAL,
				SignalColor1 = Color.FromArgb(32, COLOR_OF_SIGNAL),
				SignalColor2 = Color.FromArgb(32, COLOR_OF_SIGNAL),
				Signals = m_audioSignals,
				DisplayStartOffset = 0,
				DisplayEndOffset = m_offsetOfDisplayWaveformEnd,
			};

			// 그리기
			m_audioSignals = null;

			// 그릴 공간
			Rectangle drawRectangle = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);

			// Caches are kept per effect panel type; a null TypeOfEffectPanel makes Dictionary
			// lookups throw.
			if (m_s_waveformImageCaches.ContainsKey(TypeOfEffectPanel) == false)
				m_s_waveformImageCaches.Add(TypeOfEffectPanel, new Dictionary<string, CacheData>());

			// 캐시에 없으면 추가
			if (m_s_waveformImageCaches[TypeOfEffectPanel].ContainsKey(waveFile.FileName) == false)
			{
				// The image is rendered at the panel's current size; a cached image is reused even
				// if the panel size has since changed.
				Bitmap image = SignalDisplayRenderer.GetWaveformImage(drawRectangle.Size, parameter);
				FileInfo file = new FileInfo(waveFile.FileName);
				DateTime lastModified = file.LastWriteTimeUtc;
				m_s_waveformImageCaches[TypeOfEffectPanel].Add(waveFile.FileName, new CacheData(image, lastModified));
			}
			else
			{
				// 캐시를 벗어난 것 같으면 새로 그리기
				FileInfo file = new FileInfo(waveFile.FileName);
				DateTime lastModified = file.LastWriteTimeUtc;

				// Only a changed file write time triggers a redraw.
				if (lastModified != m_s_waveformImageCaches[TypeOfEffectPanel][waveFile.FileName].LastModifiedData)
				{
					// 캐시 초기화
					m_s_waveformImageCaches[TypeOfEffectPanel][waveFile.FileName].Image.Dispose();
					m_s_waveformImageCaches[TypeOfEffectPanel][waveFile.FileName].Image = null;

					// 다시 그리기
					m_s_waveformImageCaches[TypeOfEffectPanel][waveFile.FileName].Image =
						SignalDisplayRenderer.GetWaveformImage(drawRectangle.Size, parameter);

					// 수정 시간 갱신
					m_s_waveformImageCaches[TypeOfEffectPanel][waveFile.FileName].LastModifiedData = lastModified;
				}
			}
			// A clone is handed out so the cached image can be disposed on refresh without
			// touching the displayed one; the previous m_imgWaveform is replaced without being
			// disposed here.
			m_imgWaveform = (Image)m_s_waveformImageCaches[TypeOfEffectPanel][waveFile.FileName].Image.Clone();

			// 새로그림
			Refresh();
		}
		
		#endregion

		#region CacheData
		
		/// <summary>
		/// [private class] (2013.04.13) 
		///	이미지 캐싱 데이터
		/// </summary>
		private class CacheData
		{
			public Image Image
			{
				get;
				set;
			}

			public DateTime LastModifiedData
			{
				get;
				set;
			}

			public CacheData(Image image, DateTime lastModifiedData)
			{
				// LastModifiedData holds the file's UTC write time at rendering.
				Image = image;
				LastModifiedData = lastModifiedData;
			}
		}		
		
		#endregion
	}
	
	#endregion
}
