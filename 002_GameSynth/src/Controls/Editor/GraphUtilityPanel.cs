/*
 * Builds a horizontal toolbar of up to fifteen 26x26 image buttons for a graph editor and turns
 * each click into a panel-level event that carries the panel itself. The constructor creates every
 * button, maps each one to a single bit of ButtonKinds in m_buttonDic and shows a default set.
 * Each Button* property flips one bit of m_buttons and calls SetButtons, which empties Controls
 * and re-adds only the buttons whose bits are set. OnControlAdded then places those buttons left
 * to right using the running m_nextRight offset, so every visibility change lays the row out again
 * from the left edge. Code outside the panel sets tooltips, enabled states, programmatic clicks
 * and the play/stop artwork through AddToolTip, EnableButtons, PerformClick and
 * SetPlayButtonImages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using GameSynth.Properties;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor
{
	public class GraphUtilityPanel : UserControl, IPlayButtonControl
	{

		/// <summary>
		/// 右端とボタンの間の空間
		/// </summary>
		private const int MARGIN_RIGHT = 2;

		/// <summary>
		/// Running x coordinate for the next control added to the panel. OnControlAdded advances
		/// it, and SetButtons resets it to MARGIN_RIGHT before re-adding, so positions never pile
		/// up across rebuilds.
		/// </summary>
		private int m_nextRight = MARGIN_RIGHT;

		/// <summary>
		/// One button per ButtonKinds value, all created by CreateButtons in the constructor.
		/// Whether a button is shown depends on m_buttons, not on these fields.
		/// </summary>
		private GameSynthButton m_btnRandom;
		private GameSynthButton m_btnClear;
		private GameSynthButton m_btnLeft;
		private GameSynthButton m_btnRight;
		private GameSynthButton m_btnUp;
		private GameSynthButton m_btnDown;
		private GameSynthButton m_btnPlus;
		private GameSynthButton m_btnMinus;
		private GameSynthButton m_btnBand;
		private GameSynthButton m_btnAlign;
		private GameSynthButton m_btnFlipX;
		private GameSynthButton m_btnFlipY;
		private GameSynthButton m_btnPlay;

		/// <summary>
		/// Load and Save are left out of the default mask, so these two stay hidden until
		/// ButtonLoad or ButtonSave is set to true.
		/// </summary>
		private GameSynthButton m_btnLoad;
		private GameSynthButton m_btnSave;

		/// <summary>
		/// Owns m_toolTip, so Dispose releases the tooltip through this container.
		/// </summary>
		private IContainer components;
		private ToolTip m_toolTip;

		/// <summary>
		/// Signature shared by every button event. It receives the panel rather than the clicked
		/// button, so the event name is what tells subscribers which button was pressed.
		/// </summary>
		public delegate void GraphUtilityPanelEventHandling(GraphUtilityPanel sender);

		/// <summary>
		/// Each event is raised by its matching m_btn*_Click handler. With no subscribers, a click
		/// does nothing.
		/// </summary>
		public event GraphUtilityPanelEventHandling ButtonAlignClick;
		public event GraphUtilityPanelEventHandling ButtonClearClick;
		public event GraphUtilityPanelEventHandling ButtonDownClick;
		public event GraphUtilityPanelEventHandling ButtonLeftClick;
		public event GraphUtilityPanelEventHandling ButtonMinusClick;
		public event GraphUtilityPanelEventHandling ButtonPlayClick;
		public event GraphUtilityPanelEventHandling ButtonPlusClick;
		public event GraphUtilityPanelEventHandling ButtonRandomClick;
		public event GraphUtilityPanelEventHandling ButtonRightClick;
		public event GraphUtilityPanelEventHandling ButtonUpClick;
		public event GraphUtilityPanelEventHandling ButtonBandClick;
		public event GraphUtilityPanelEventHandling ButtonFlipXClick;
		public event GraphUtilityPanelEventHandling ButtonFlipYClick;
		public event GraphUtilityPanelEventHandling ButtonLoadClick;
		public event GraphUtilityPanelEventHandling ButtonSaveClick;

		/// <summary>
		/// Each member is a single bit, so kinds can be combined with | into a visibility mask; for
		/// example, Align | Band | Play is 1 + 2 + 64 = 67. AddToolTip and PerformClick act only on
		/// single-bit values.
		/// </summary>
		[Flags]
		public enum ButtonKinds
		{
			Align = 1,
			Band = 2,
			Clear = 4,
			Down = 8,
			Left = 16,
			Minus = 32,
			Play = 64,
			Plus = 128,
			Random = 256,
			Right = 512,
			Up = 1024,
			FlipX = 2048,
			FlipY = 4096,
			Load = 8192,
			Save = 16384,
		}

		/// <summary>
		/// Bitmask of the kinds currently shown. The constructor sets every kind except Load and
		/// Save.
		/// </summary>
		private ButtonKinds m_buttons;

		/// <summary>
		/// Maps each single-bit kind to its button. SetButtons walks this map to decide which
		/// buttons to add and in what order, and PerformClick looks buttons up in it.
		/// </summary>
		private Dictionary<ButtonKinds, GameSynthButton> m_buttonDic;

		/// <summary>
		/// Reading tests the Random bit of m_buttons. Writing sets or clears that bit and rebuilds
		/// the whole row through SetButtons, even when the value does not change. The other Button*
		/// properties follow the same pattern for their own bit.
		/// </summary>
		public bool ButtonRandom
		{
			get
			{
				return ((m_buttons & ButtonKinds.Random) == ButtonKinds.Random);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Random;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Random;
				}
				SetButtons();
			}
		}

		public bool ButtonClear
		{
			get
			{
				return ((m_buttons & ButtonKinds.Clear) == ButtonKinds.Clear);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Clear;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Clear;
				}
				SetButtons();
			}
		}


		public bool ButtonLeft
		{
			get
			{
				return ((m_buttons & ButtonKinds.Left) == ButtonKinds.Left);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Left;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Left;
				}
				SetButtons();
			}
		}

		public bool ButtonRight
		{
			get
			{
				return ((m_buttons & ButtonKinds.Right) == ButtonKinds.Right);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Right;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Right;
				}
				SetButtons();
			}
		}

		public bool ButtonUp
		{
			get
			{
				return ((m_buttons & ButtonKinds.Up) == ButtonKinds.Up);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Up;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Up;
				}
				SetButtons();
			}
		}

		public bool ButtonDown
		{
			get
			{
				return ((m_buttons & ButtonKinds.Down) == ButtonKinds.Down);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Down;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Down;
				}
				SetButtons();
			}
		}

		public bool ButtonPlus
		{
			get
			{
				return ((m_buttons & ButtonKinds.Plus) == ButtonKinds.Plus);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Plus;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Plus;
				}
				SetButtons();
			}
		}

		public bool ButtonMinus
		{
			get
			{
				return ((m_buttons & ButtonKinds.Minus) == ButtonKinds.Minus);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Minus;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Minus;
				}
				SetButtons();
			}
		}

		public bool ButtonBand
		{
			get
			{
				return ((m_buttons & ButtonKinds.Band) == ButtonKinds.Band);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Band;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Band;
				}
				SetButtons();
			}
		}


		public bool ButtonAlign
		{
			get
			{
				return ((m_buttons & ButtonKinds.Align) == ButtonKinds.Align);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Align;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Align;
				}
				SetButtons();
			}
		}

		public bool ButtonFlipX
		{
			get
			{
				return ((m_buttons & ButtonKinds.FlipX) == ButtonKinds.FlipX);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.FlipX;
				}
				else
				{
					m_buttons &= ~ButtonKinds.FlipX;
				}
				SetButtons();
			}
		}

		public bool ButtonFlipY
		{
			get
			{
				return ((m_buttons & ButtonKinds.FlipY) == ButtonKinds.FlipY);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.FlipY;
				}
				else
				{
					m_buttons &= ~ButtonKinds.FlipY;
				}
				SetButtons();
			}
		}

		public bool ButtonLoad
		{
			get
			{
				return ((m_buttons & ButtonKinds.Load) == ButtonKinds.Load);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Load;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Load;
				}
				SetButtons();
			}
		}

		public bool ButtonSave
		{
			get
			{
				return ((m_buttons & ButtonKinds.Save) == ButtonKinds.Save);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Save;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Save;
				}
				SetButtons();
			}
		}

		public bool ButtonPlay
		{
			get
			{
				return ((m_buttons & ButtonKinds.Play) == ButtonKinds.Play);
			}
			set
			{
				if (value)
				{
					m_buttons |= ButtonKinds.Play;
				}
				else
				{
					m_buttons &= ~ButtonKinds.Play;
				}

				SetButtons();
			}
		}


		public GraphUtilityPanel()
		{

			// Creates the tooltip and its container. The buttons are built next, but none of them
			// is added to Controls until SetButtons runs.
			InitializeComponent();

			CreateButtons();

			// The map must be filled before any call to SetButtons, including calls made by the
			// Button* setters, because SetButtons reads only this map. Buttons are added in the
			// map's enumeration order, not in the order of the ButtonKinds bit values.
			m_buttonDic = new Dictionary<ButtonKinds, GameSynthButton>();
			m_buttonDic.Add(ButtonKinds.Random, m_btnRandom);
			m_buttonDic.Add(ButtonKinds.Clear, m_btnClear);
			m_buttonDic.Add(ButtonKinds.Left, m_btnLeft);
			m_buttonDic.Add(ButtonKinds.Right, m_btnRight);
			m_buttonDic.Add(ButtonKinds.Up, m_btnUp);
			m_buttonDic.Add(ButtonKinds.Down, m_btnDown);
			m_buttonDic.Add(ButtonKinds.Plus, m_btnPlus);
			m_buttonDic.Add(ButtonKinds.Minus, m_btnMinus);
			m_buttonDic.Add(ButtonKinds.Band, m_btnBand);
			m_buttonDic.Add(ButtonKinds.Align, m_btnAlign);
			m_buttonDic.Add(ButtonKinds.FlipX, m_btnFlipX);
			m_buttonDic.Add(ButtonKinds.FlipY, m_btnFlipY);
			m_buttonDic.Add(ButtonKinds.Load, m_btnLoad);
			m_buttonDic.Add(ButtonKinds.Save, m_btnSave);
			m_buttonDic.Add(ButtonKinds.Play, m_btnPlay);

			DoubleBuffered = true;

			// Every kind except Load and Save starts visible.
			m_buttons = ButtonKinds.Align | ButtonKinds.Band | ButtonKinds.Clear | ButtonKinds.Down | ButtonKinds.Left | ButtonKinds.Minus | ButtonKinds.Play | ButtonKinds.Plus | ButtonKinds.Random | ButtonKinds.Right | ButtonKinds.Up | ButtonKinds.FlipX | ButtonKinds.FlipY;

			// Builds the initial row from the default mask.
			SetButtons();
		}

		/// <summary>
		/// Switches the tooltip to owner drawing and copies the panel's colors as they are at load
		/// time, so later changes to ForeColor or BackColor do not reach the tooltip.
		/// m_toolTip_Draw paints it.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			m_toolTip.OwnerDraw = true;
			m_toolTip.ForeColor = ForeColor;
			m_toolTip.BackColor = BackColor;
			m_toolTip.Draw += m_toolTip_Draw;
			base.OnLoad(e);
		}


		/// <summary>
		/// Places each control added to the panel directly to the right of the previous one.
		/// Example with 26-pixel-wide buttons and MARGIN_RIGHT = 2: the first button lands at Left
		/// 2 and sets m_nextRight to 28 + 2 = 30, the second lands at 30 and sets it to 58, and the
		/// third lands at 58. Only Left is assigned, so the Top of 3 from each Setup method is kept
		/// while the X of its Location is replaced.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			e.Control.Left = m_nextRight;
			m_nextRight = e.Control.Right + MARGIN_RIGHT;

			base.OnControlAdded(e);
		}

		/// <summary>
		/// Sets the tooltip text for one button. The target must be a single kind, because a
		/// combined mask or 0 matches no case and is ignored. It also works for hidden buttons,
		/// since the button objects always exist.
		/// </summary>
		public void AddToolTip(ButtonKinds target, string text)
		{
			switch (target)
			{
				case ButtonKinds.Align:
					m_toolTip.SetToolTip(m_btnAlign, text);
					break;
				case ButtonKinds.Band:
					m_toolTip.SetToolTip(m_btnBand, text);
					break;
				case ButtonKinds.Clear:
					m_toolTip.SetToolTip(m_btnClear, text);
					break;
				case ButtonKinds.Down:
					m_toolTip.SetToolTip(m_btnDown, text);
					break;
				case ButtonKinds.FlipX:
					m_toolTip.SetToolTip(m_btnFlipX, text);
					break;
				case ButtonKinds.FlipY:
					m_toolTip.SetToolTip(m_btnFlipY, text);
					break;
				case ButtonKinds.Left:
					m_toolTip.SetToolTip(m_btnLeft, text);
					break;
				case ButtonKinds.Minus:
					m_toolTip.SetToolTip(m_btnMinus, text);
					break;
				case ButtonKinds.Play:
					m_toolTip.SetToolTip(m_btnPlay, text);
					break;
				case ButtonKinds.Plus:
					m_toolTip.SetToolTip(m_btnPlus, text);
					break;
				case ButtonKinds.Random:
					m_toolTip.SetToolTip(m_btnRandom, text);
					break;
				case ButtonKinds.Right:
					m_toolTip.SetToolTip(m_btnRight, text);
					break;
				case ButtonKinds.Up:
					m_toolTip.SetToolTip(m_btnUp, text);
					break;
				case ButtonKinds.Load:
					m_toolTip.SetToolTip(m_btnLoad, text);
					break;
				case ButtonKinds.Save:
					m_toolTip.SetToolTip(m_btnSave, text);
					break;
			}
		}

		/// <summary>
		/// Swaps the play button's four state images between the play set (setPlayback true) and
		/// the stop set (false) and changes its tooltip to match. Invoke blocks the caller until
		/// the lambda has run on the UI thread, and it needs the control's handle to exist already.
		/// </summary>
		public void SetPlayButtonImages(bool setPlayback)
		{
			// 描画スレッドから動作してしまう可能性があるので、メインスレッドに処理を任せる
			Invoke(new MethodInvoker(()=> {

				if (setPlayback)
				{
					m_btnPlay.ForeDisabledImage = Resources.GSGUP_Play_Disabled;
					m_btnPlay.ForeHotImage = Resources.GSGUP_Play_Hot;
					m_btnPlay.ForeNomalImage = Resources.GSGUP_Play_Normal;
					m_btnPlay.ForePressedImage = Resources.GSGUP_Play_Pressed;
					AddToolTip(ButtonKinds.Play, "Play");
				}
				else
				{
					m_btnPlay.ForeDisabledImage = Resources.GSGUP_Stop_Disabled;
					m_btnPlay.ForeHotImage = Resources.GSGUP_Stop_Hot;
					m_btnPlay.ForeNomalImage = Resources.GSGUP_Stop_Normal;
					m_btnPlay.ForePressedImage = Resources.GSGUP_Stop_Pressed;
					AddToolTip(ButtonKinds.Play, "Stop");
				}

				// If the cursor is already over the button, shows the new hot image at once.
				// MousePosition is in screen coordinates, so it is converted into the button's
				// client space before the hit test.
				if (m_btnPlay.ClientRectangle.Contains(m_btnPlay.PointToClient(MousePosition)))
				{
					m_btnPlay.Image = m_btnPlay.ForeHotImage;
				}
			}));
		}

		/// <summary>
		/// Clicks the button for a single kind through that button's PerformClick. A combined mask
		/// or 0 is not a key and is ignored. Hidden buttons are looked up all the same, because the
		/// map holds every button.
		/// </summary>
		public void PerformClick(ButtonKinds target)
		{
			if (m_buttonDic.ContainsKey(target))
			{
				m_buttonDic[target].PerformClick();
			}
		}

		/// <summary>
		/// Sets Enabled on each button from its own argument, independent of m_buttons. A hidden
		/// button keeps the state set here and shows it once it becomes visible.
		/// </summary>
		public void EnableButtons(bool random, bool clear, bool left, bool right, bool up, bool down, bool plus, bool minus, bool band, bool align, bool flipX, bool flipY, bool load, bool save, bool play)
		{
			if (m_btnRandom != null)
			{
				m_btnRandom.Enabled = random;
			}
			if (m_btnClear != null)
			{
				m_btnClear.Enabled = clear;
			}
			if (m_btnLeft != null)
			{
				m_btnLeft.Enabled = left;
			}
			if (m_btnRight != null)
			{
				m_btnRight.Enabled = right;
			}
			if (m_btnUp != null)
			{
				m_btnUp.Enabled = up;
			}
			if (m_btnDown != null)
			{
				m_btnDown.Enabled = down;
			}
			if (m_btnPlus != null)
			{
				m_btnPlus.Enabled = plus;
			}
			if (m_btnMinus != null)
			{
				m_btnMinus.Enabled = minus;
			}
			if (m_btnBand != null)
			{
				m_btnBand.Enabled = band;
			}
			if (m_btnAlign != null)
			{
				m_btnAlign.Enabled = align;
			}
			if (m_btnFlipX != null)
			{
				m_btnFlipX.Enabled = flipX;
			}
			if (m_btnFlipY != null)
			{
				m_btnFlipY.Enabled = flipY;
			}
			if (m_btnLoad != null)
			{
				m_btnLoad.Enabled = load;
			}
			if (m_btnSave != null)
			{
				m_btnSave.Enabled = save;
			}
			if (m_btnPlay != null)
			{
				m_btnPlay.Enabled = play;
			}
		}

		/// <summary>
		/// Creates all fifteen buttons before configuring any of them. The constructor calls this
		/// once, before m_buttonDic is filled from these fields.
		/// </summary>
		private void CreateButtons()
		{
			m_btnRandom = GetButton();
			m_btnClear = GetButton();
			m_btnLeft = GetButton();
			m_btnRight = GetButton();
			m_btnUp = GetButton();
			m_btnDown = GetButton();
			m_btnPlus = GetButton();
			m_btnMinus = GetButton();
			m_btnBand = GetButton();
			m_btnAlign = GetButton();
			m_btnFlipX = GetButton();
			m_btnFlipY = GetButton();
			m_btnLoad = GetButton();
			m_btnSave = GetButton();
			m_btnPlay = GetButton();

			SetupRandomButton();
			SetupClearButton();
			SetupLeftButton();
			SetupRightButton();
			SetupUpButton();
			SetupDownButton();
			SetupPlusButton();
			SetupMinusButton();
			SetupBandButton();
			SetupAlignButton();
			SetupFlipXButton();
			SetupFlipYButton();
			SetupLoadButton();
			SetupSaveButton();
			SetupPlayButton();

		}

		/// <summary>
		/// Gives the button its four state images and hooks Click to the handler that raises
		/// ButtonRandomClick. The X of Location is replaced when the button is added to Controls,
		/// so only the Y of 3 affects its final position. The same holds for every Setup method
		/// below.
		/// </summary>
		private void SetupRandomButton()
		{
			(m_btnRandom).SuspendLayout();

			m_btnRandom.ForeDisabledImage = Resources.GSGUP_Random_Disabled;
			m_btnRandom.ForeHotImage = Resources.GSGUP_Random_Hot;
			m_btnRandom.ForeNomalImage = Resources.GSGUP_Random_Normal;
			m_btnRandom.ForePressedImage = Resources.GSGUP_Random_Pressed;

			m_btnRandom.Location = new Point(3, 3);
			m_btnRandom.Margin = new Padding(3, 3, 0, 3);
			m_btnRandom.Click += m_btnRandom_Click;
			(m_btnRandom).ResumeLayout();

		}


		private void SetupClearButton()
		{
			(m_btnClear).SuspendLayout();

			m_btnClear.ForeDisabledImage = Resources.GSGUP_Clear_Disabled;
			m_btnClear.ForeHotImage = Resources.GSGUP_Clear_Hot;
			m_btnClear.ForeNomalImage = Resources.GSGUP_Clear_Normal;
			m_btnClear.ForePressedImage = Resources.GSGUP_Clear_Pressed;

			m_btnClear.Location = new Point(30, 3);
			m_btnClear.Click += m_btnClear_Click;
			(m_btnClear).ResumeLayout();
		}


		private void SetupLeftButton()
		{
			(m_btnLeft).SuspendLayout();

			m_btnLeft.ForeDisabledImage = Resources.GSGUP_Left_Disabled;
			m_btnLeft.ForeHotImage = Resources.GSGUP_Left_Hot;
			m_btnLeft.ForeNomalImage = Resources.GSGUP_Left_Normal;
			m_btnLeft.ForePressedImage = Resources.GSGUP_Left_Pressed;

			m_btnLeft.Location = new Point(57, 3);
			m_btnLeft.Click += this.m_btnLeft_Click;
			(m_btnLeft).ResumeLayout();
		}

		private void SetupRightButton()
		{
			(m_btnRight).SuspendLayout();

			m_btnRight.ForeDisabledImage = Resources.GSGUP_Right_Disabled;
			m_btnRight.ForeHotImage = Resources.GSGUP_Right_Hot;
			m_btnRight.ForeNomalImage = Resources.GSGUP_Right_Normal;
			m_btnRight.ForePressedImage = Resources.GSGUP_Right_Pressed;

			m_btnRight.Location = new Point(84, 3);
			m_btnRight.Click += this.m_btnRight_Click;
			(m_btnRight).ResumeLayout();
		}


		private void SetupUpButton()
		{
			(m_btnUp).SuspendLayout();

			m_btnUp.ForeDisabledImage = Resources.GSGUP_Up_Disabled;
			m_btnUp.ForeHotImage = Resources.GSGUP_Up_Hot;
			m_btnUp.ForeNomalImage = Resources.GSGUP_Up_Normal;
			m_btnUp.ForePressedImage = Resources.GSGUP_Up_Pressed;

			m_btnUp.Location = new Point(111, 3);
			m_btnUp.Click += this.m_btnUp_Click;
			(m_btnUp).ResumeLayout();
		}


		private void SetupDownButton()
		{
			(m_btnDown).SuspendLayout();

			m_btnDown.ForeDisabledImage = Resources.GSGUP_Down_Disabled;
			m_btnDown.ForeHotImage = Resources.GSGUP_Down_Hot;
			m_btnDown.ForeNomalImage = Resources.GSGUP_Down_Normal;
			m_btnDown.ForePressedImage = Resources.GSGUP_Down_Pressed;

			m_btnDown.Location = new Point(138, 3);
			m_btnDown.Click += this.m_btnDown_Click;
			(m_btnDown).ResumeLayout();
		}



		private void SetupPlusButton()
		{
			(m_btnPlus).SuspendLayout();

			m_btnPlus.ForeDisabledImage = Resources.GSGUP_Plus_Disabled;
			m_btnPlus.ForeHotImage = Resources.GSGUP_Plus_Hot;
			m_btnPlus.ForeNomalImage = Resources.GSGUP_Plus_Normal;
			m_btnPlus.ForePressedImage = Resources.GSGUP_Plus_Pressed;

			m_btnPlus.Location = new Point(165, 3);
			m_btnPlus.Click += new EventHandler(m_btnPlus_Click);
			(m_btnPlus).ResumeLayout();
		}


		private void SetupMinusButton()
		{
			(m_btnMinus).SuspendLayout();

			m_btnMinus.ForeDisabledImage = Resources.GSGUP_Minus_Disabled;
			m_btnMinus.ForeHotImage = Resources.GSGUP_Minus_Hot;
			m_btnMinus.ForeNomalImage = Resources.GSGUP_Minus_Normal;
			m_btnMinus.ForePressedImage = Resources.GSGUP_Minus_Pressed;

			m_btnMinus.Location = new Point(192, 3);
			m_btnMinus.Click += new EventHandler(m_btnMinus_Click);
			(m_btnMinus).ResumeLayout();
		}

		private void SetupBandButton()
		{
			(m_btnBand).SuspendLayout();

			m_btnBand.ForeDisabledImage = Resources.GSGUP_Band_Disabled;
			m_btnBand.ForeHotImage = Resources.GSGUP_Band_Hot;
			m_btnBand.ForeNomalImage = Resources.GSGUP_Band_Normal;
			m_btnBand.ForePressedImage = Resources.GSGUP_Band_Pressed;

			m_btnBand.Location = new Point(219, 3);
			m_btnBand.Click += m_btnBand_Click;
			(m_btnBand).ResumeLayout();
		}


		private void SetupAlignButton()
		{
			(m_btnAlign).SuspendLayout();

			m_btnAlign.ForeDisabledImage = Resources.GSGUP_Align_Disabled;
			m_btnAlign.ForeHotImage = Resources.GSGUP_Align_Hot;
			m_btnAlign.ForeNomalImage = Resources.GSGUP_Align_Normal;
			m_btnAlign.ForePressedImage = Resources.GSGUP_Align_Pressed;

			m_btnAlign.Location = new Point(246, 3);
			m_btnAlign.Click += m_btnAlign_Click;
			(m_btnAlign).ResumeLayout();
		}

		private void SetupFlipXButton()
		{
			(m_btnFlipX).SuspendLayout();

			m_btnFlipX.ForeDisabledImage = Resources.GSGUP_FlipX_Disabled;
			m_btnFlipX.ForeHotImage = Resources.GSGUP_FlipX_Hot;
			m_btnFlipX.ForeNomalImage = Resources.GSGUP_FlipX_Normal;
			m_btnFlipX.ForePressedImage = Resources.GSGUP_FlipX_Pressed;

			m_btnFlipX.Location = new Point(273, 3);
			m_btnFlipX.Click += m_btnFlipX_Click;
			(m_btnFlipX).ResumeLayout();
		}

		private void SetupFlipYButton()
		{
			(m_btnFlipY).SuspendLayout();

			m_btnFlipY.ForeDisabledImage = Resources.GSGUP_FlipY_Disabled;
			m_btnFlipY.ForeHotImage = Resources.GSGUP_FlipY_Hot;
			m_btnFlipY.ForeNomalImage = Resources.GSGUP_FlipY_Normal;
			m_btnFlipY.ForePressedImage = Resources.GSGUP_FlipY_Pressed;

			m_btnFlipY.Location = new Point(300, 3);
			m_btnFlipY.Click += m_btnFlipY_Click;
			(m_btnFlipY).ResumeLayout();
		}

		private void SetupLoadButton()
		{
			(m_btnLoad).SuspendLayout();

			m_btnLoad.ForeDisabledImage = Resources.GSBTN_Save_Disabled;
			m_btnLoad.ForeHotImage = Resources.GSBTN_Save_Hot;
			m_btnLoad.ForeNomalImage = Resources.GSBTN_Save_Normal;
			m_btnLoad.ForePressedImage = Resources.GSBTN_Save_Pressed;

			m_btnLoad.Location = new Point(327, 3);
			m_btnLoad.Click += m_btnLoad_Click;
			(m_btnLoad).ResumeLayout();
		}

		private void SetupSaveButton()
		{
			(m_btnSave).SuspendLayout();

			m_btnSave.ForeDisabledImage = Resources.GSBTN_Load_Disabled;
			m_btnSave.ForeHotImage = Resources.GSBTN_Load_Hot;
			m_btnSave.ForeNomalImage = Resources.GSBTN_Load_Normal;
			m_btnSave.ForePressedImage = Resources.GSBTN_Load_Pressed;

			m_btnSave.Location = new Point(354, 3);
			m_btnSave.Click += m_btnSave_Click;
			(m_btnSave).ResumeLayout();
		}

		private void SetupPlayButton()
		{
			(m_btnPlay).SuspendLayout();

			m_btnPlay.ForeDisabledImage = Resources.GSGUP_Play_Disabled;
			m_btnPlay.ForeHotImage = Resources.GSGUP_Play_Hot;
			m_btnPlay.ForeNomalImage = Resources.GSGUP_Play_Normal;
			m_btnPlay.ForePressedImage = Resources.GSGUP_Play_Pressed;

			// Shares the X value of 273 with FlipX, yet the two do not overlap, because
			// OnControlAdded reassigns Left.
			m_btnPlay.Location = new Point(273, 3);
			m_btnPlay.Margin = new Padding(1, 3, 2, 3);
			m_btnPlay.Click += m_btnPlay_Click;
			(m_btnPlay).ResumeLayout();
		}

		/// <summary>
		/// Common factory for every button: 26x26, a white focus rectangle, and the UserSetting
		/// kind.
		/// </summary>
		private GameSynthButton GetButton()
		{
			return new GameSynthButton()
			{
				FocusedRectangleColor = Color.White,
				FocusedRectanglePadding = new Padding(0, 0, 1, 1),
				Size = new Size(26, 26),
				UseVisualStyleBackColor = true,
				Margin = new Padding(1, 3, 0, 3),
				Kind = GameSynthButton.ButtonKind.UserSetting,
			};
		}


		/// <summary>
		/// Rebuilds the visible row. It removes all child controls, resets the running offset, and
		/// re-adds the buttons whose bit is set in m_buttons; OnControlAdded then positions them
		/// one by one. Example: with only Left and Up set, the two shown buttons land at 2 and 30,
		/// wherever they sit in the full row.
		/// </summary>
		private void SetButtons()
		{
			Controls.Clear();

			// Without this reset, the rebuilt row would start after the right edge of the previous
			// row.
			m_nextRight = MARGIN_RIGHT;

			List<GameSynthButton> buttons = new List<GameSynthButton>();
			foreach (var button in m_buttonDic)
			{
				// A button is kept only when its bit is set in the mask. Because every key is a
				// single bit, this test is the same as checking for a non-zero AND.
				if ((m_buttons & button.Key) == button.Key)
				{
					buttons.Add(button.Value);
				}
			}
			// AddRange adds the buttons one at a time and raises OnControlAdded for each, so they
			// are laid out in list order.
			Controls.AddRange(buttons.ToArray());
		}

		#region -------------------- Event Handlers ------------------------------

		/// <summary>
		/// Forwards the click as ButtonRandomClick with the panel as sender. The null check skips
		/// the call when no handler is attached. The other m_btn*_Click handlers do the same for
		/// their own events.
		/// </summary>
		private void m_btnRandom_Click(object sender, EventArgs e)
		{
			if (ButtonRandomClick != null)
			{
				ButtonRandomClick(this);
			}
		}

		void m_btnClear_Click(object sender, EventArgs e)
		{
			if (ButtonClearClick != null)
			{
				ButtonClearClick(this);
			}
		}

		void m_btnLeft_Click(object sender, EventArgs e)
		{
			if (ButtonLeftClick != null)
			{
				ButtonLeftClick(this);
			}
		}

		void m_btnRight_Click(object sender, EventArgs e)
		{
			if (ButtonRightClick != null)
			{
				ButtonRightClick(this);
			}
		}

		void m_btnUp_Click(object sender, EventArgs e)
		{
			if (ButtonUpClick != null)
			{
				ButtonUpClick(this);
			}
		}

		void m_btnDown_Click(object sender, EventArgs e)
		{
			if (ButtonDownClick != null)
			{
				ButtonDownClick(this);
			}
		}

		void m_btnPlus_Click(object sender, EventArgs e)
		{
			if (ButtonPlusClick != null)
			{
				ButtonPlusClick(this);
			}
		}

		void m_btnMinus_Click(object sender, EventArgs e)
		{
			if (ButtonMinusClick != null)
			{
				ButtonMinusClick(this);
			}
		}

		void m_btnAlign_Click(object sender, EventArgs e)
		{
			if (ButtonAlignClick != null)
			{
				ButtonAlignClick(this);
			}
		}
		void m_btnFlipX_Click(object sender, EventArgs e)
		{
			if (ButtonFlipXClick != null)
			{
				ButtonFlipXClick(this);
			}
		}

		void m_btnFlipY_Click(object sender, EventArgs e)
		{
			if (ButtonFlipYClick != null)
			{
				ButtonFlipYClick(this);
			}
		}

		void m_btnLoad_Click(object sender, EventArgs e)
		{
			if (ButtonLoadClick != null)
			{
				ButtonLoadClick(this);
			}
		}

		void m_btnSave_Click(object sender, EventArgs e)
		{
			if (ButtonSaveClick != null)
			{
				ButtonSaveClick(this);
			}
		}

		/// <summary>
		/// Raised by clicks on the play button. Its play and stop images are switched separately
		/// through SetPlayButtonImages, so this handler leaves them unchanged.
		/// </summary>
		private void m_btnPlay_Click(object sender, EventArgs e)
		{
			if (ButtonPlayClick != null)
			{
				ButtonPlayClick(this);
			}
		}

		private void m_btnBand_Click(object sender, EventArgs e)
		{
			if (ButtonBandClick != null)
			{
				ButtonBandClick(this);
			}
		}

		/// <summary>
		/// Draws the tooltip with the standard background, border and text routines, which use the
		/// colors copied from the panel in OnLoad.
		/// </summary>
		private void m_toolTip_Draw(object sender, DrawToolTipEventArgs e)
		{
			e.DrawBackground();
			e.DrawBorder();
			e.DrawText();
		}
		#endregion

		/// <summary>
		/// Disposing components releases m_toolTip, which InitializeComponent registered with that
		/// container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Panel-level setup: DPI auto-scaling from a 96-DPI design base, plus AutoSize with
		/// GrowAndShrink so the panel's size follows the buttons currently placed in it. The 301x32
		/// size is only the starting size.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			m_toolTip = new ToolTip(components);
			SuspendLayout();

			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			DoubleBuffered = true;
			Name = "GraphUtilityPanel";
			Size = new Size(301, 32);
			ResumeLayout(false);
		}

	}
}
