/*
 * A fixed 25x25 check box with button appearance that paints one of six power images, chosen by
 * its checked state, whether the cursor is over it and whether the left mouse button is held. Each
 * paint lets the base draw first, then clears to the parent's colour and draws the chosen image
 * stretched over the client area.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Properties;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
	#region VoiceFXPowerButton
	
	/// <summary>
	/// [public] (2013.04.16) 
	///	VoiceFX에서 효과기 패널에서 효과기를 켜고 끄는 버튼
	/// </summary>
	public class VoiceFXPowerButton : System.Windows.Forms.CheckBox
	{
		#region Constructor
		
		/// <summary>
		/// [public] (2013.04.16) 
		///	이 컨트롤을 초기화한다.
		/// </summary>
		public VoiceFXPowerButton()
		{
			DoubleBuffered =  true;
			Appearance = System.Windows.Forms.Appearance.Button;
			Size = new Size(25, 25);
			// Minimum and maximum equal to the size pin the control at 25x25 under any layout.
			MinimumSize = Size;
			MaximumSize = Size;
		}		
		
		#endregion
		#region UI
		
		/// <summary>
		/// [protected] (2013.04.16) 
		///	이 버튼을 그린다.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Covers the standard look drawn by base.OnPaint; Parent is read here, so the button
			// needs one when painted.
			e.Graphics.Clear(Parent.BackColor);

			Rectangle drawRectangle = ClientRectangle;

			if (Checked == true)
			{
				// Hover and press come from the live cursor and mouse state at paint time, e.g.
				// checked, cursor inside and left held gives the Checked_Pressed image.
				if (ClientRectangle.Contains(PointToClient(Cursor.Position)) == true)
				{
					// An equality test, so left plus another button held counts as not pressed and
					// shows the Hot image.
					if (Control.MouseButtons == System.Windows.Forms.MouseButtons.Left)
						e.Graphics.DrawImage(Resources.GSCHK_VoiceFX_Power_Checked_Pressed, drawRectangle);
					else
						e.Graphics.DrawImage(Resources.GSCHK_VoiceFX_Power_Checked_Hot, drawRectangle);
				}
				else
					e.Graphics.DrawImage(Resources.GSCHK_VoiceFX_Power_Checked_Normal, drawRectangle);
			}
			else
			{
				if (ClientRectangle.Contains(PointToClient(Cursor.Position)) == true)
				{
					if (Control.MouseButtons == System.Windows.Forms.MouseButtons.Left)
						e.Graphics.DrawImage(Resources.GSCHK_VoiceFX_Power_Unchecked_Pressed, drawRectangle);
					else
						e.Graphics.DrawImage(Resources.GSCHK_VoiceFX_Power_Unchecked_Hot, drawRectangle);
				}
				else
					e.Graphics.DrawImage(Resources.GSCHK_VoiceFX_Power_Unchecked_Normal, drawRectangle);
			}
		}

		#endregion
	}	// class VoiceFXPowerButton
	
	#endregion
}
