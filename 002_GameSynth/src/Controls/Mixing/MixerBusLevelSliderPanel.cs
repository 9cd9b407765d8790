/*
 * Drives a custom-painted mixer channel strip on a double-buffered panel: a level meter with a
 * peak LED in the left half, a vertical level slider in the right half, and Solo and Mute buttons
 * along the bottom. The class stores no level or button state of its own; it pulls both through
 * GetLevel and GetSoloMuteState on every paint and pushes user changes out through UpdateLevel and
 * UpdateSoloMuteState. Mouse handlers set the drag and pressed-button flags that the draw methods
 * read to choose hot, pressed or normal looks. Layout rectangles and the meter-decay timer are
 * static, so StartAnimationTimer must run before any MeterValue is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GameSynth.DSP;

namespace GameSynth.Controls.Mixing
{
	public class MixerBusLevelSliderPanel
	{
		#region Static members

		/// <summary>
		/// Shared by all instances; it ticks only while at least one meter is still decaying toward
		/// zero.
		/// </summary>
		private static Timer s_timer = null;
		private static List<MixerBusLevelSliderPanel> s_listAnimationTargets = null;

		/// <summary>
		/// Computed once, from the client area of the first panel constructed, and reused by every
		/// later instance.
		/// </summary>
		private static Rectangle? s_rectMeterBounds = null;
		private static Rectangle? s_rectSliderBounds = null;
		private static Rectangle? s_rectButtonsBounds = null;

		public static void StartAnimationTimer()
		{
			// With a 16 ms interval and a step of 0.01, a full-scale meter of 1.0 falls to zero in
			// 100 ticks, about 1.6 seconds.
			s_timer = new Timer();
			s_timer.Interval = 16;
			s_timer.Tick += new System.EventHandler(s_timer_Tick);
			s_listAnimationTargets = new List<MixerBusLevelSliderPanel>();
		}

		private static void s_timer_Tick(object sender, EventArgs e)
		{
			// Writing through the MeterValue setter also invalidates the colour bar, so each tick
			// repaints the falling bar.
			s_listAnimationTargets.ForEach(item =>
			{
				if (item.MeterValue > 0)
				{
					item.MeterValue = Math.Max(item.MeterValue - VALUE_METER_VALUE_DECREMENT, 0);
				}
			});
			// Meters that reached zero are dropped so that the timer can stop once nothing is left
			// to animate.
			s_listAnimationTargets.RemoveAll(item => item.MeterValue == 0);

			if (s_listAnimationTargets.Count == 0)
			{
				s_timer.Stop();
			}
		}

		public static void StopAnimationTimer()
		{
			s_timer.Stop();
			s_timer.Dispose();
			s_timer = null;

			s_listAnimationTargets.Clear();
		}

		#endregion

		#region Fields

		private const float VALUE_METER_VALUE_DECREMENT = 0.01f;
		private const int PADDING_STANDARD = 6;

		/// <summary>
		/// Meter and colour bar sizes come from the K12 images, so the layout is the same for every
		/// meter type.
		/// </summary>
		private static readonly Size SIZE_OF_METER_PEAK_LED = Properties.Resources.GS_ModularAudioAnalyzer_MeterPeakLED_Off_Normal.Size;
		private static readonly Size SIZE_OF_METER_AREA = Properties.Resources.GS_ModularAudioAnalyzer_MeterScale_K12.Size;
		private static readonly Size SIZE_OF_METER_COLOR_BAR = Properties.Resources.GS_ModularAudioAnalyzer_MeterColorBar_K12.Size;

		private static readonly Size SIZE_OF_SLIDER_THUMB = new Size(20, 10);
		private static readonly int WIDTH_OF_SLIDER_SLIDABLE = 10;

		private static readonly Size SIZE_OF_BUTTON = Properties.Resources.GS_Mixer_Mute_Off_Normal.Size;

		private GameSynthDoubleBufferedPanel m_panel;
		/// <summary>
		/// Maps each button to the method that computes its rectangle, so drawing, hit testing and
		/// release handling share one definition of where a button is.
		/// </summary>
		private Dictionary<Buttons, Func<Rectangle>> m_dicButtonBoundsGetters;

		private Meters.Type m_currentMeterType = Meters.Type.K12;

		/// <summary>
		/// Set by the owner through IsPeaked and cleared by clicking the LED.
		/// </summary>
		private bool m_bIsPeaked = false;
		private float m_meterValue = 0.0f;
		/// <summary>
		/// True while the left button drags the slider; it suppresses hover highlights elsewhere
		/// and makes the thumb draw hot.
		/// </summary>
		private bool m_bUpdateLevel = false;
		/// <summary>
		/// The button that received the mouse down and has not yet been released.
		/// </summary>
		private Buttons m_currentDownButton = Buttons.None;

		#endregion

		#region Eventhandlers

		/// <summary>
		/// Expected to return the current level from 0 at the bottom of the track to 1 at the top;
		/// the value is not clamped.
		/// </summary>
		public event LevelEventHandler GetLevel;
		/// <summary>
		/// Receives the new level in an UpdateLevelEventArgs; the returned float is not used.
		/// </summary>
		public event LevelEventHandler UpdateLevel;
		/// <summary>
		/// Returns whether the button named in the args is on; with no handler, both buttons draw
		/// as off.
		/// </summary>
		public event SoloMuteEventHandler GetSoloMuteState;
		/// <summary>
		/// Raised only when a button is pressed and released inside its own bounds; the returned
		/// value is ignored.
		/// </summary>
		public event SoloMuteEventHandler UpdateSoloMuteState;

		public delegate float LevelEventHandler(MixerBusLevelSliderPanel sender, EventArgs e);
		public delegate bool SoloMuteEventHandler(MixerBusLevelSliderPanel sender, SoloMuteEventArgs e);

		public class UpdateLevelEventArgs : EventArgs
		{
			public float Level { get; private set; }
			public UpdateLevelEventArgs(float level)
			{
				this.Level = level;
			}
		}

		public class SoloMuteEventArgs : EventArgs
		{
			public Buttons Button { get; private set; }
			public SoloMuteEventArgs(Buttons button)
			{
				this.Button = button;
			}
		}

		#endregion

		public enum Buttons { Solo, Mute, None };

		internal MixerBusLevelSliderPanel(GameSynthDoubleBufferedPanel panel)
		{
			this.m_panel = panel;
			// TabStop lets the panel take focus, which MouseDown requests.
			this.m_panel.ChangeSelectableState(true);
			this.m_panel.TabStop = true;
			this.m_panel.Disposed += new EventHandler(m_panel_Disposed);
			this.m_panel.Paint += new PaintEventHandler(m_panel_Paint);
			this.m_panel.MouseMove += new MouseEventHandler(m_panel_MouseMove);
			this.m_panel.MouseLeave += new EventHandler(m_panel_MouseLeave);
			this.m_panel.MouseDown += new MouseEventHandler(m_panel_MouseDown);
			this.m_panel.MouseClick += new MouseEventHandler(m_panel_MouseClick);
			this.m_panel.MouseUp += new MouseEventHandler(m_panel_MouseUp);
			// Runs before the button getters are registered because those getters read the static
			// bounds it fills.
			this.SetContentBounds();

			this.m_dicButtonBoundsGetters = new Dictionary<Buttons, Func<Rectangle>>();
			// Mute sits in the right half of the button strip and Solo in the left.
			this.m_dicButtonBoundsGetters.Add(Buttons.Mute, this.GetRightButtonBounds);
			this.m_dicButtonBoundsGetters.Add(Buttons.Solo, this.GetLeftButtonBounds);
		}

		#region Paint panel

		private void DrawMeter(Graphics g)
		{
			if (s_rectMeterBounds != null)
			{
				// One brush is recoloured for each fill in turn: the LED, the hover highlight, and
				// the colour bar background.
				using (SolidBrush sbr = new SolidBrush(this.GetPeakLEDColor()))
				{
					g.FillRectangle(sbr, GetPeakLEDBounds());
					Rectangle rectMeterArea = this.GetMeterAreaBounds();
					bool bHot = rectMeterArea.Contains(this.m_panel.PointToClient(Cursor.Position));
					if (bHot)
					{
						// The meter does not highlight while the slider is being dragged or a
						// button is held down.
						if (this.m_bUpdateLevel || this.m_currentDownButton != Buttons.None)
						{
							bHot = false;
						}
					}

					if (bHot)
					{
						sbr.Color = this.GetStandardHotBackColor();
						g.FillRectangle(sbr, rectMeterArea);
					}

					g.DrawImage(this.GetMeterScaleImage(), this.GetMeterAreaBounds());

					// The colour bar background is the panel colour darkened to 75 percent, or to
					// 85 percent while the meter is hovered.
					sbr.Color = GUIUtils.GetColorFromColor(this.m_panel.BackColor, bHot ? 0.85f : 0.75f, 255);
					g.FillRectangle(sbr, this.GetMeterColorBarBounds());

					RectangleF rectDestColorBar = GetDestinationMeterColorBarBounds();
					// The source is taken from the bottom of the bar image at the same height as
					// the destination, so the bar is revealed from below rather than stretched.
					// With a 200 px bar and a meter value of 0.25, the destination is 50 px high
					// and the source starts at y = 150.
					RectangleF rectSrcColorBar = new RectangleF(0, SIZE_OF_METER_COLOR_BAR.Height - rectDestColorBar.Height, rectDestColorBar.Width, rectDestColorBar.Height);
					g.DrawImage(this.GetMeterColorBarImage(), rectDestColorBar, rectSrcColorBar, GraphicsUnit.Pixel);
				}
			}
		}

		private Rectangle GetPeakLEDBounds()
		{
			Rectangle rect = Rectangle.Empty;

			if (s_rectMeterBounds != null)
			{
				// A rectangle the size of the meter area is first centred in the meter half, and
				// the LED is then right-aligned inside it, 3 px below the top.
				rect.X = s_rectMeterBounds.Value.Width / 2 - SIZE_OF_METER_AREA.Width / 2;
				rect.Y = s_rectMeterBounds.Value.Top + 3;
				rect.Size = SIZE_OF_METER_AREA;

				rect.X = rect.Right - SIZE_OF_METER_PEAK_LED.Width;
				rect.Size = SIZE_OF_METER_PEAK_LED;
			}

			return rect;
		}

		private Rectangle GetMeterAreaBounds()
		{
			Rectangle rect = Rectangle.Empty;

			if (s_rectMeterBounds != null)
			{
				rect.X = s_rectMeterBounds.Value.Width / 2 - SIZE_OF_METER_AREA.Width / 2;
				// The meter area sits 6 px below the LED and shares its horizontal centring.
				rect.Y = this.GetPeakLEDBounds().Bottom + PADDING_STANDARD;
				rect.Size = SIZE_OF_METER_AREA;
			}

			return rect;
		}

		private Rectangle GetMeterColorBarBounds()
		{
			Rectangle rect = Rectangle.Empty;

			if (s_rectMeterBounds != null)
			{
				rect = this.GetMeterAreaBounds();
				// The colour bar is right-aligned inside the meter area at its own image size.
				rect.X = rect.Right - SIZE_OF_METER_COLOR_BAR.Width; //Position to rightmost
				rect.Size = SIZE_OF_METER_COLOR_BAR;
			}

			return rect;
		}

		private RectangleF GetDestinationMeterColorBarBounds()
		{
			Rectangle rect = this.GetMeterColorBarBounds();
			RectangleF rectDest = RectangleF.Empty;

			rectDest.X = rect.X;
			rectDest.Width = rect.Width;
			// The lit height scales with the meter value and is anchored to the bar's bottom edge.
			rectDest.Height = rect.Height * m_meterValue;
			rectDest.Y = rect.Bottom - rectDest.Height;

			return rectDest;
		}

		private Color GetPeakLEDColor()
		{
			bool bHot = this.GetPeakLEDBounds().Contains(this.m_panel.PointToClient(Cursor.Position));
			if (bHot)
			{
				// Hover brightening is suppressed only during a slider drag, not while a button is
				// held.
				if (m_bUpdateLevel)
				{
					bHot = false;
				}
			}

			if (this.m_bIsPeaked)
			{
                return GUIUtils.GetColorFromColor(Color.Red, bHot ? 1.0f : 0.8f, 255);
			}
			else
			{
				return GUIUtils.GetColorFromColor(this.m_panel.BackColor, bHot ? 0.9f : 0.75f, 255);
			}
		}

		private Bitmap GetMeterScaleImage()
		{
			switch (m_currentMeterType)
			{
				case Meters.Type.K12: return Properties.Resources.GS_ModularAudioAnalyzer_MeterScale_K12;
				case Meters.Type.K14: return Properties.Resources.GS_ModularAudioAnalyzer_MeterScale_K14;
				case Meters.Type.K20: return Properties.Resources.GS_ModularAudioAnalyzer_MeterScale_K20;
				case Meters.Type.RMS: return Properties.Resources.GS_ModularAudioAnalyzer_MeterScale_RMS;
				default: throw new ArgumentNullException();
			}
		}

		private Bitmap GetMeterColorBarImage()
		{
			switch (m_currentMeterType)
			{
				case Meters.Type.K12: return Properties.Resources.GS_ModularAudioAnalyzer_MeterColorBar_K12;
				case Meters.Type.K14: return Properties.Resources.GS_ModularAudioAnalyzer_MeterColorBar_K14;
				case Meters.Type.K20: return Properties.Resources.GS_ModularAudioAnalyzer_MeterColorBar_K20;
				case Meters.Type.RMS: return Properties.Resources.GS_ModularAudioAnalyzer_MeterColorBar_RMS;
				default: throw new ArgumentException();
			}
		}

		private void DrawSlider(Graphics g)
		{
			if (s_rectSliderBounds != null)
			{
				Point pt = this.m_panel.PointToClient(Cursor.Position);
				using (SolidBrush sbr = new SolidBrush(Color.Transparent))
				{
					Rectangle rect = s_rectSliderBounds.Value;
					// The slider rectangle spans the full panel height, so the button strip is cut
					// off before hover testing.
					rect.Height -= s_rectButtonsBounds.Value.Height;
					if (rect.Contains(pt) || this.m_bUpdateLevel)
					{
						if (m_currentDownButton == Buttons.None)
						{
							sbr.Color = this.GetStandardHotBackColor();
							g.FillRectangle(sbr, rect);
						}
					}

					sbr.Color = Color.Black;
					g.FillRectangle(sbr, this.GetSlidableAreaBounds());

					sbr.Color = MixerForm.COLOR_OF_SLIDER_VALUE;
					g.FillRectangle(sbr, this.GetValueAreaBounds());

					g.DrawImage(this.m_bUpdateLevel ? Properties.Resources.GS_Mixer_Slider_Thumb_Hori_Hot : Properties.Resources.GS_Mixer_Slider_Thumb_Hori_Normal, this.GetSliderThumbBounds());
				}
			}
		}

		private Rectangle GetSlidableAreaBounds()
		{
			Rectangle rect = Rectangle.Empty;

			if (s_rectSliderBounds != null && s_rectButtonsBounds != null)
			{
				// The 10 px track is centred in the slider half. Half the thumb height plus 3 px
				// is kept free at the top and a full thumb height below, so the thumb's centre can
				// reach either end. Example: with a slider height of 300, a strip of 29 and a
				// thumb of 10, the track starts at y = 8 and is 258 px high.
				rect.X = s_rectSliderBounds.Value.Left + s_rectSliderBounds.Value.Width / 2 - WIDTH_OF_SLIDER_SLIDABLE / 2;
				rect.Y = s_rectSliderBounds.Value.Top + SIZE_OF_SLIDER_THUMB.Height / 2 + 3;
				rect.Width = WIDTH_OF_SLIDER_SLIDABLE;
				rect.Height = (s_rectSliderBounds.Value.Height - s_rectButtonsBounds.Value.Height) - SIZE_OF_SLIDER_THUMB.Height - 3;
			}

			return rect;
		}

		private RectangleF GetValueAreaBounds()
		{
			RectangleF rect = this.GetSlidableAreaBounds();

			float bottom = rect.Bottom;
			// The top edge moves down by the unfilled fraction (1 - level), and the bottom stays
			// fixed, so the fill grows upward from the bottom of the track.
			rect.Y = rect.Y + rect.Height * (float)(1.0 - (this.GetLevel != null ? this.GetLevel(this, EventArgs.Empty) : 0));
			rect.Height = bottom - rect.Top;
			// The 1 px inset keeps a black border of the track visible around the fill.
			rect.Inflate(-1, -1);

			return rect;
		}

		private RectangleF GetSliderThumbBounds()
		{
			RectangleF rect = RectangleF.Empty;

			if (s_rectSliderBounds != null)
			{
				Rectangle rectSldabl = this.GetSlidableAreaBounds();

				rect.X = s_rectSliderBounds.Value.Left + s_rectSliderBounds.Value.Width / 2 - SIZE_OF_SLIDER_THUMB.Width / 2;
				// Centres the thumb vertically on the level position. In the example above, level
				// 1 puts its top at y = 3 and level 0 puts it at y = 261, centred on the track
				// bottom at 266.
				rect.Y = rectSldabl.Top - SIZE_OF_SLIDER_THUMB.Height / 2 + rectSldabl.Height * (float)(1 - (this.GetLevel != null ? this.GetLevel(this, EventArgs.Empty) : 0));
				rect.Size = SIZE_OF_SLIDER_THUMB;
			}

			return rect;
		}

		private void DrawButtons(Graphics g)
		{
			if (s_rectButtonsBounds != null)
			{
				foreach (var pair in this.m_dicButtonBoundsGetters)
				{
					Rectangle rect = pair.Value();
					// A hidden Mute button is neither drawn nor hit-tested in MouseDown.
					if (pair.Key == Buttons.Mute && !this.HideMuteButton)
					{
						g.DrawImage(this.GetMuteButtonImage(rect), rect);
					}
					if (pair.Key == Buttons.Solo)
					{
						g.DrawImage(this.GetSoloButtonImage(rect), rect);
					}
				}
			}
		}

		private Rectangle GetLeftButtonBounds()
		{
			Rectangle rect = Rectangle.Empty;

			if (s_rectButtonsBounds != null)
			{
				// Centred at one quarter of the strip width; the right button is centred at three
				// quarters. With a 100 px strip and 20 px buttons, X is 15 and 65.
				rect.X = s_rectButtonsBounds.Value.Width / 4 - SIZE_OF_BUTTON.Width / 2;
				rect.Y = s_rectButtonsBounds.Value.Top + PADDING_STANDARD;
				rect.Size = SIZE_OF_BUTTON;
			}

			return rect;
		}

		private Rectangle GetRightButtonBounds()
		{
			Rectangle rect = Rectangle.Empty;

			if (s_rectButtonsBounds != null)
			{
				rect.X = s_rectButtonsBounds.Value.Width / 2 + s_rectButtonsBounds.Value.Width / 4 - SIZE_OF_BUTTON.Width / 2;
				rect.Y = s_rectButtonsBounds.Value.Top + PADDING_STANDARD;
				rect.Size = SIZE_OF_BUTTON;
			}

			return rect;
		}

		private Bitmap GetSoloButtonImage(Rectangle bounds)
		{
			Point pt = this.m_panel.PointToClient(Cursor.Position);
			if (this.GetSoloMuteState != null && this.GetSoloMuteState(this, new SoloMuteEventArgs(Buttons.Solo)))
			{
				// Pressed wins over hot, and the hot look appears only when no button is down, so
				// dragging off a held button keeps it drawn pressed.
				if (this.m_currentDownButton == Buttons.Solo)
				{
					return Properties.Resources.GS_Mixer_Solo_On_Pressed;
				}
				else if (bounds.Contains(pt) && this.m_currentDownButton == Buttons.None)
				{
					return Properties.Resources.GS_Mixer_Solo_On_Hot;
				}
				else
				{
					return Properties.Resources.GS_Mixer_Solo_On_Normal;
				}
			}
			else
			{
				if (this.m_currentDownButton == Buttons.Solo)
				{
					return Properties.Resources.GS_Mixer_Solo_Off_Pressed;
				}
				else if (bounds.Contains(pt) && this.m_currentDownButton == Buttons.None)
				{
					return Properties.Resources.GS_Mixer_Solo_Off_Hot;
				}
				else
				{
					return Properties.Resources.GS_Mixer_Solo_Off_Normal;
				}
			}
		}

		private Bitmap GetMuteButtonImage(Rectangle bounds)
		{
			Point pt = this.m_panel.PointToClient(Cursor.Position);
			if (this.GetSoloMuteState != null && this.GetSoloMuteState(this, new SoloMuteEventArgs(Buttons.Mute)))
			{
				if (this.m_currentDownButton == Buttons.Mute)
				{
					return Properties.Resources.GS_Mixer_Mute_On_Pressed;
				}
				else if (bounds.Contains(pt) && this.m_currentDownButton == Buttons.None)
				{
					return Properties.Resources.GS_Mixer_Mute_On_Hot;
				}
				else
				{
					return Properties.Resources.GS_Mixer_Mute_On_Normal;
				}
			}
			else
			{
				if (this.m_currentDownButton == Buttons.Mute)
				{
					return Properties.Resources.GS_Mixer_Mute_Off_Pressed;
				}
				else if (bounds.Contains(pt) && this.m_currentDownButton == Buttons.None)
				{
					return Properties.Resources.GS_Mixer_Mute_Off_Hot;
				}
				else
				{
					return Properties.Resources.GS_Mixer_Mute_Off_Normal;
				}
			}
		}

		#endregion

		private void Invalidate(Rectangle bounds)
		{
			if (this.m_panel != null)
			{
				this.m_panel.Invalidate(bounds);
			}
		}

		private void SetContentBounds()
		{
			// Layout is computed only while any shared rectangle is unset, so all panels are
			// expected to share the first panel's size.
			if (s_rectMeterBounds == null || s_rectSliderBounds == null || s_rectButtonsBounds == null)
			{
				Rectangle rect = this.m_panel.ClientRectangle;

				//Meter
				rect.Width /= 2;
				s_rectMeterBounds = rect;

				//Slider
				rect.X = rect.Right;
				s_rectSliderBounds = rect;

				//Buttons
				rect.X = this.m_panel.ClientRectangle.X;
				rect.Width = this.m_panel.ClientRectangle.Width;
				// The strip is one button high plus the 6 px top padding and a 3 px margin.
				rect.Height = SIZE_OF_BUTTON.Height + PADDING_STANDARD + 3;
				rect.Y = this.m_panel.ClientRectangle.Bottom - rect.Height;
				s_rectButtonsBounds = rect;
			}
		}

		public bool HideMuteButton { get; set; }

		private Color GetStandardHotBackColor()
		{
			if (this.m_panel != null)
			{
				return GUIUtils.GetColorFromColor(this.m_panel.BackColor, 1.1f, 255);
			}
			else
			{
				return Color.Transparent;
			}
		}

		public GameSynthDoubleBufferedPanel Panel
		{
			get { return this.m_panel; }
		}

		public bool IsPeaked
		{
			get { return this.m_bIsPeaked; }
			set
			{
				this.m_bIsPeaked = value;
				this.Invalidate(this.GetPeakLEDBounds());
			}
		}

		public float MeterValue
		{
			get { return m_meterValue; }
			set
			{
				m_meterValue = value;
				// Registering here restarts the shared timer after it stopped at zero; this needs
				// StartAnimationTimer to have created the list and the timer.
				if (!s_listAnimationTargets.Contains(this))
				{
					s_listAnimationTargets.Add(this);
					s_timer.Start();
				}
				// The whole colour bar is invalidated because the lit part may have shrunk.
				this.Invalidate(this.GetMeterColorBarBounds());
			}
		}

		#region Event Processing

		private void UpdateLevelInternal()
		{
			if (this.m_panel != null && this.UpdateLevel != null)
			{
				Rectangle slidable = this.GetSlidableAreaBounds();
				// Reads the live cursor position rather than an event location, so the same code
				// serves mouse down, move and up.
				Point pt = this.m_panel.PointToClient(Cursor.Position);

				float level = 0;

				// Positions below the track give 0 and positions above it give 1, because the
				// value sent is 1 - level.
				if (pt.Y >= slidable.Bottom)
				{
					level = 1;
				}
				else if (pt.Y >= slidable.Top)
				{
					// Example: with a track top of 8 and a height of 258, a cursor at y = 137
					// gives 129 / 258 = 0.5, and 0.5 is sent.
					level = (float)(pt.Y - slidable.Top) / (float)slidable.Height;
				}

				this.UpdateLevel(this, new UpdateLevelEventArgs(1 - level));
			}
		}

		#endregion

		#region Form events

		private void m_panel_Disposed(object sender, EventArgs e)
		{
			// Removing the instance stops the shared timer from writing to a disposed panel.
			s_listAnimationTargets.Remove(this);

			// Clearing the handlers releases the subscribers once the panel is gone.
			this.GetLevel = null;
			this.UpdateLevel = null;
			this.GetSoloMuteState = null;
			this.UpdateSoloMuteState = null;
		}

		private void m_panel_Paint(object sender, PaintEventArgs e)
		{
			this.DrawMeter(e.Graphics);
			this.DrawSlider(e.Graphics);
			this.DrawButtons(e.Graphics);
		}

		private void m_panel_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.m_bUpdateLevel && s_rectSliderBounds != null)
			{
				this.UpdateLevelInternal();
				this.Invalidate(s_rectSliderBounds.Value);
			}
			else
			{
				// Outside a drag, every hover highlight may change, so the whole panel is
				// repainted at once.
				this.m_panel.Refresh();
			}
		}

		private void m_panel_MouseLeave(object sender, EventArgs e)
		{
			this.m_panel.Refresh();
		}

		private void m_panel_MouseDown(object sender, MouseEventArgs e)
		{
			this.m_panel.Focus();

			// Only the left button starts a drag or presses a button.
			if (s_rectSliderBounds != null && s_rectButtonsBounds != null && e.Button == MouseButtons.Left)
			{
				Rectangle rect = s_rectSliderBounds.Value;
				rect.Height -= s_rectButtonsBounds.Value.Height;
				if (rect.Contains(e.Location))
				{
					// Pressing anywhere in the slider area jumps the level to the cursor before
					// any drag.
					this.m_bUpdateLevel = true;
					this.UpdateLevelInternal();
					this.Invalidate(s_rectSliderBounds.Value);
				}
				else
				{
					foreach (var pair in this.m_dicButtonBoundsGetters)
					{
						if (pair.Key != Buttons.Mute || !this.HideMuteButton)
						{
							rect = pair.Value();
							if (rect.Contains(e.Location))
							{
								this.m_currentDownButton = pair.Key;
								this.Invalidate(rect);

								break;
							}
						}
					}
				}
			}
		}

		private void m_panel_MouseClick(object sender, MouseEventArgs e)
		{
			// Clicks are ignored here while a slider drag is active.
			if (!this.m_bUpdateLevel)
			{
				if (this.GetPeakLEDBounds().Contains(e.Location))
				{
					if (this.IsPeaked)
					{
						// Clicking the LED clears a peak; an unlit LED ignores the click.
						this.IsPeaked = false;
					}
				}
				else if (this.GetMeterAreaBounds().Contains(e.Location))
				{
					// Each click on the meter cycles the scale K12, K14, K20, RMS and back to K12.
					this.m_currentMeterType = this.m_currentMeterType.GetNext();
					this.Invalidate(this.GetMeterAreaBounds());
				}
			}
		}

		private void m_panel_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.m_bUpdateLevel && s_rectSliderBounds != null)
			{
				this.m_bUpdateLevel = false;
				// The level is sent once more on release, at the final cursor position.
				this.UpdateLevelInternal();
				this.Invalidate(s_rectSliderBounds.Value);
			}

			if (this.m_currentDownButton != Buttons.None)
			{
				Rectangle rect = this.m_dicButtonBoundsGetters[this.m_currentDownButton]();
				// A button fires only if it is released over its own bounds, so moving off before
				// release cancels the click.
				if (rect.Contains(e.Location))
				{
					if (this.UpdateSoloMuteState != null)
					{
						this.UpdateSoloMuteState(this, new SoloMuteEventArgs(this.m_currentDownButton));
					}
				}

				// Pressed state is cleared and repainted in every case, including when the click
				// was cancelled.
				this.m_currentDownButton = Buttons.None;
				this.Invalidate(rect);
			}
		}

		#endregion
	}
}
