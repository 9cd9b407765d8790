using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
	#region VoiceFXGridBackgroundManager
	
	/// <summary>
	/// [public static] (2013.04.11) 
	///	VoiceFX 효과기 패널의 배경 이미지를 그리는 클래스
	/// </summary>
	public static class VoiceFXGridBackgroundManager
	{
		#region Variables

		// 해상도별로 배경 이미지를 캐싱
		private static Dictionary<Size, Bitmap>		m_s_dicImages		= new Dictionary<Size, Bitmap>();
		
		#endregion
		#region Methods

		/// <summary>
		/// [public static] (2013.04.11) 
		///	이미지를 하나 꺼낸다.
		/// </summary>
		public static Bitmap GetImage(Size size)
		{
			// One bitmap per size is kept for the life of the cache and shared by every caller, so
			// callers must not dispose it.
			if (m_s_dicImages.ContainsKey(size) == false)
			{
				// 새로 만들기
				Bitmap image = new Bitmap(size.Width, size.Height);
				using (Graphics g = Graphics.FromImage(image))
				{
					// 격자선 그리기
					using (Pen gridPen = new Pen(VoiceFXEffectPanelBase.BACKGROUND_DARK_DARK, 1.0f))
					{
						// Ten equal cells each way; lines at i = 1..10, the last on the far edge.
						float xGridWidth = size.Width / 10.0f;
						float yGridHeight = size.Height / 10.0f;
						for (int i = 1; i < 11; i++)
						{
							g.DrawLine(gridPen, xGridWidth * i, 0.0f, xGridWidth * i, size.Height);
							g.DrawLine(gridPen, 0.0f, yGridHeight * i, size.Width, yGridHeight * i);
						}
					}
				}
				m_s_dicImages[size] = image;
			}

			return m_s_dicImages[size];
		}	// GetImage()

		/// <summary>
		/// [public static] (2013.04.11) 
		///	이미지를 모두 해제한다.
		/// </summary>
		public static void ReleaseAllImages()
		{
			foreach (Size iSize in m_s_dicImages.Keys.ToArray())
			{
				m_s_dicImages[iSize].Dispose();
				m_s_dicImages[iSize] = null;
			}
			m_s_dicImages.Clear();
			// After this the dictionary is null, so any later GetImage throws.
			m_s_dicImages = null;
		}		
		
		#endregion
	}	// class VoiceFXGridBackgroundManager
	
	#endregion
}
