#region 程式說明
// Inherit class for VoiceFX effect which contains remove button, title

#endregion
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using GameSynth.Data.Patches.VoiceFX;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
	public partial class VoiceFXEffectPanelBase : UserControl
	{
		#region Define
		
		/// <summary>
		/// Signature shared by all six panel events. The only argument is the panel itself, so
		/// handlers read what they need, such as EffectInstance or Title, from the sender.
		/// </summary>
		public delegate void VoiceFXEffectPanelEventHandler(VoiceFXEffectPanelBase sender);

		/// <summary>
		/// Look of the remove glyph. RefreshRemoveButtonDuringMouseMove changes it, and
		/// DrawRemoveButton uses it to pick the bitmap.
		/// </summary>
		private	enum	RemoveButtonSutates
		{
			Normal,
			Hot,
			Pressed
		}

		/// <summary>
		/// Holds two things in one value: whether the contents are shown, and whether the pointer
		/// is over the glyph. Collapse states mean the contents are visible and a click hides them.
		/// Expand states mean they are hidden and a click shows them again.
		/// </summary>
		private	enum	CollapseExpandButtonStates
		{
			CollapseNormal,
			CollapseHot,
			CollapsePressed,
			ExpandNormal,
			ExpandHot,
			ExpandPressed
		}

		#endregion

		#region Constants

		/// <summary>
		/// Top and bottom colours of the vertical gradient that fills the whole client area in
		/// OnPaintBackground. While the panel or any child has focus, the top colour becomes pure
		/// red.
		/// </summary>
		private	readonly	static	Color	COLOR_OF_LABEL_TOP	=	Color.FromArgb(215,45,64);
		private	readonly	static	Color	COLOR_OF_LABEL_BOTTOM	=	Color.FromArgb(124,21,24);

		/// <summary>
		/// Glyph hit and draw areas in client coordinates. They lie inside the 21-pixel left
		/// padding, so the docked inner panel never covers them. Remove covers x 4 to 14 and y 3 to
		/// 14, and collapse sits below it at y 18 to 29. When EnableRemoveButton is false, the
		/// collapse glyph moves up into RECTANGLE_REMOVE_BUTTON.
		/// </summary>
		private	readonly	static	Rectangle	RECTANGLE_REMOVE_BUTTON	=	new Rectangle(4,3,11,12);
		private	readonly	static	Rectangle	RECTANGLE_COLLAPSE_BUTTON	=	new Rectangle(4,18,11,12);
		/// <summary>
		/// Width of every slider built by GetRandomRangeSlider.
		/// </summary>
		protected	const	int	WIDTH_OF_RANDOM_RANGE_SLIDER	=	200;

		public	const	int	ALPHA_VALUE_OF_CURVE	=	32;

		/// <summary>
		/// Palette for derived panels. BACKGROUND_LIGHT is also the border colour in
		/// DrawCurveGraphBorder.
		/// </summary>
		public	readonly	static	Color	BACKGROUND	=	Color.FromArgb(48,55,64);
		public	readonly	static	Color	BACKGROUND_DARK	=	Color.FromArgb(36,41,48);
		public	readonly	static	Color	BACKGROUND_DARK_DARK	=	Color.FromArgb(24,28,32);
		public	readonly	static	Color	BACKGROUND_LIGHT	=	Color.FromArgb(60,69,80);

		#endregion

		#region Properties

		/// <summary>
		/// Shown by OnMouseClick when the remove glyph is clicked while the playback engine is not
		/// Idle.
		/// </summary>
		private	const	string	MESSAGE_UNABLE_TO_REMOVE	=	"Unable to remove effects during playback.";

		private	RemoveButtonSutates	m_stateRemoveButton;

		/// <summary>
		/// Starts at CollapseNormal in the constructor, so a new panel shows its contents.
		/// </summary>
		private	CollapseExpandButtonStates	m_stateCollapseExpand;

		/// <summary>
		/// Icon and title text rendered into one image by CreateTitlePicture. The inner panel's
		/// Paint handler draws it in place of the two controls, and the Disposed handler frees it.
		/// </summary>
		private	Bitmap	m_bmpTitle;

		/// <summary>
		/// Slider panels found among the derived class's content controls. It stays null when
		/// GetSpecificContentControls returns null, which is why every rename and unassign method
		/// checks it first.
		/// </summary>
		private List<GameSynthVoiceFXSliderPanel> m_listSliderPanels;

		/// <summary>
		/// False unless the effect-instance constructor sets it. When false, the remove glyph is
		/// neither drawn nor hit-tested, drag-out is off, Remove() does nothing, and the collapse
		/// glyph takes the top slot.
		/// </summary>
		public bool EnableRemoveButton{ get; set; }

		/// <summary>
		/// Effect whose parameters the controls show and edit. Every handler looks parameters up in
		/// EffectInstance.Effect.Parameters by the control's ParameterName.
		/// </summary>
		public VoiceFXEffectInstance EffectInstance { get; set; }

		/// <summary>
		/// SetupTitleLabel sets this to the upper-cased effect name. Once CreateTitlePicture has
		/// run, the text is baked into m_bmpTitle and the label is removed, so a later change here
		/// no longer alters what is painted.
		/// </summary>
		public string Title
		{
			get { return m_lblTitle.Text; }
			protected set { m_lblTitle.Text = value;}
		}

		/// <summary>
		/// Layout anchor for derived panels: the icon's left edge, 6 pixels below the label. With
		/// the designer layout this is (34, 3 + 25 + 6) = (34, 34).
		/// </summary>
		protected Point TitleLabelLeftBottom
		{
			get { return new Point(m_picIcon.Left, m_lblTitle.Bottom + 6); }
		}

		/// <summary>
		/// The inner panel fills the control minus its padding. With the designer values that is
		/// 670 - 21 - 1 = 648.
		/// </summary>
		protected int ContentsPanelWidth
		{
			get{ return m_pnlInnerContents.Width; }
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Raised by a click on the remove glyph while the engine is idle, or by Remove().
		/// </summary>
		public event VoiceFXEffectPanelEventHandler RemoveEffect;

		/// <summary>
		/// Raised after the power button has updated EffectInstance.Enabled and the Enabled state
		/// of the content controls.
		/// </summary>
		public event VoiceFXEffectPanelEventHandler BypassStateChanged;

		/// <summary>
		/// Raised only when a derived class calls RaiseFilePathChanged.
		/// </summary>
		public event VoiceFXEffectPanelEventHandler FilePathChanged;

		/// <summary>
		/// Raised before each change that could clash with sound in progress: removing, starting a
		/// drag, and toggling power.
		/// </summary>
		public event VoiceFXEffectPanelEventHandler RequestStopPlayback;

		/// <summary>
		/// Forwarded from any slider built by GetRandomRangeSlider. The slider itself is not passed
		/// on.
		/// </summary>
		public event VoiceFXEffectPanelEventHandler SliderMetaParameterAssigned;

		/// <summary>
		/// Raised after the parameter's modulation source, and its clamped amount, have been
		/// stored.
		/// </summary>
		public event VoiceFXEffectPanelEventHandler ModulationSourceChanged;
		
		#endregion

		#region Constructors

		/// <summary>
		/// Builds only the designer controls and leaves EffectInstance null, so no content is
		/// created. FixedWidth stops auto-scaling from changing the width, while AutoSize still
		/// lets the height follow the contents.
		/// </summary>
		public VoiceFXEffectPanelBase()
		{
			InitializeComponent();

			SetStyle(ControlStyles.FixedWidth, true);

			m_stateCollapseExpand = CollapseExpandButtonStates.CollapseNormal;
			m_stateRemoveButton = RemoveButtonSutates.Normal;
		}

		/// <summary>
		/// The order matters. EffectInstance must be set before SetupPowerButton and
		/// SetupSpecificContents read it. The power button must be set up before
		/// SetupSpecificContents, whose last step applies an unchecked state. GetIcon and
		/// GetSpecificContentControls are virtual calls made from this base constructor, so the
		/// overrides run before the derived constructor's body.
		/// </summary>
		public VoiceFXEffectPanelBase(VoiceFXEffectInstance effectInstance) : this()
		{
			EnableRemoveButton = true;

			EffectInstance = effectInstance;
			
			SetupTitleLabel();
			SetupPowerButton();
			SetupIcon();
			
			SetupSpecificContents();

			Disposed += new EventHandler(VoiceFXEffectPanelBase_Disposed);
		}

		#endregion
		
		#region Event Handlers

		/// <summary>
		/// Builds the title image once the control is loaded, using the icon and label sizes at
		/// that moment.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			CreateTitlePicture();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is painted while the panel is fully above or below its parent's visible
			// height, which keeps long scrolled lists cheap to redraw, and while it has no parent:
			// a panel removed from the rack is only disposed when the rack is rebuilt.
			if (Parent == null || Bottom < 0 || Top > Parent.Height)
			{
				return;
			}

			base.OnPaint(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Skips painting under the same off-screen and no-parent conditions as OnPaint.
			if (Parent == null || Bottom < 0 || Top > Parent.Height)
			{
				return;
			}

			base.OnPaintBackground(e);

			Rectangle rectangleClient = ClientRectangle;

			// A zero-width or zero-height rectangle is skipped because LinearGradientBrush rejects
			// an empty rectangle.
			if (rectangleClient.Width > 0 && rectangleClient.Height > 0)
			{
				using (LinearGradientBrush brushLabel = new LinearGradientBrush(rectangleClient,COLOR_OF_LABEL_TOP,COLOR_OF_LABEL_BOTTOM,LinearGradientMode.Vertical))
				{
					// ContainsFocus also covers a focused child. AddFocusEventToControl
					// invalidates the panel when a child's focus changes, so this highlight stays
					// current.
					if (Focused || ContainsFocus)
					{
						brushLabel.LinearColors = new Color[]{ Color.Red, COLOR_OF_LABEL_BOTTOM };
					}

					e.Graphics.FillRectangle(brushLabel,rectangleClient);
				}
			}

			// Both glyphs are drawn over the gradient in the padding strip, outside the inner
			// panel.
			DrawRemoveButton(e.Graphics);

			DrawCollapseExpandButton(e.Graphics);
		}

		/// <summary>
		/// Invalidate(false) repaints only this control and not its children, which is enough to
		/// redraw the focus gradient.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			Invalidate(false);

			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			Invalidate(false);

			base.OnLostFocus(e);
		}

		/// <summary>
		/// Positions outside the client rectangle reach this handler only while the mouse is
		/// captured after a press on the panel. Dragging out of the panel therefore stops playback
		/// and starts a Move drag that carries this panel as data.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (EnableRemoveButton == true)
			{
				RefreshRemoveButtonDuringMouseMove(e.Location);
				if (!ClientRectangle.Contains(e.Location))
				{
					InvokeRequestSoundStop();
					DoDragDrop(this, DragDropEffects.Move);
				}
			}

			RefreshCollapseExpandButtonDuringMouseMove(e.Location);

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Removal is refused with a message while the engine is not Idle. Otherwise a playback
		/// stop is requested first and then the owner is told through RemoveEffect. The collapse
		/// check runs for other clicks but only acts inside the collapse rectangle.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (EnableRemoveButton == true)
			{
				if (RECTANGLE_REMOVE_BUTTON.Contains(e.Location))
				{
					if (Globals.Playback.EngineMode != Playback.Mode.Idle)
					{
						GameSynthMessageBox.Show(this, MESSAGE_UNABLE_TO_REMOVE, "Unable to do it", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
						base.OnMouseClick(e);
						return;
					}

					InvokeRequestSoundStop();

					if (RemoveEffect != null)
					{
						RemoveEffect(this);
					}
				}
			}

			ChangeCollapseExpandState(e.Location);

			base.OnMouseClick(e);
		}
		#endregion
		
		#region Public Method

		/// <summary>
		/// Removal from code. Unlike the click path, it skips the idle check and the stop request.
		/// </summary>
		public void Remove()
		{
			if (EnableRemoveButton == true && RemoveEffect != null)
			{
				RemoveEffect(this);
			}
		}

		/// <summary>
		/// Flipping Checked raises m_chkPower_CheckedChanged, so this has the same effect as
		/// clicking the power button. It does nothing once HidePowerButton has run.
		/// </summary>
		public void ChangeBypassState()
		{
			if (m_chkPower.Visible == true)
			{
				m_chkPower.Checked = !m_chkPower.Checked;
			}
		}

		/// <summary>
		/// Default for effects without a waveform parameter; derived panels override it.
		/// </summary>
		public virtual VoiceFXParameter GetWaveformReadParameter()
		{
			return null;
		}

		/// <summary>
		/// No-op hook; derived panels restore their controls with ResetSlider and ResetCheckBox.
		/// </summary>
		public virtual void ResetParameters()
		{
		}

		/// <summary>
		/// Sliders are matched by curve name. Only those bound to exactly this name are cleared.
		/// </summary>
		public void UnassignAutomationCurveFromSliders(string automationCurveName)
		{
			if (m_listSliderPanels != null)
			{
				m_listSliderPanels.ForEach(sp => {
					if (sp.AssignDestinationAutomationCurveName == automationCurveName)
					{
						sp.UnassignAutomationCurve();
					}
				});
			}
		}

		/// <summary>
		/// A slider can carry several meta parameters, so only the named one is removed from each
		/// slider that has it.
		/// </summary>
		public void UnassignMetaParameterFromSliders(string metaParameterName)
		{
			if (m_listSliderPanels != null)
			{
				m_listSliderPanels.ForEach(sp => {
					if (sp.AssignDestinationMetaParameters.Contains(metaParameterName) == true)
					{
						sp.UnassignMetaParameter(metaParameterName);
					}
				});
			}
		}

		/// <summary>
		/// Renames only the name stored on each matching slider; the assignment itself is left as
		/// it is.
		/// </summary>
		public void UpdateAssignedAutomationCurveName(string oldAutomationCurveName, string newAutomationCurveName)
		{
			if (m_listSliderPanels != null)
			{
				m_listSliderPanels.ForEach(sp => {
					if (sp.AssignDestinationAutomationCurveName == oldAutomationCurveName)
					{
						sp.AssignDestinationAutomationCurveName = newAutomationCurveName;
					}
				});
			}
		}

		/// <summary>
		/// A rename is done by removing the old name and then adding the new one on each slider
		/// that has it.
		/// </summary>
		public void UpdateAssignedMetaParameterName(string oldMetaParameterName, string newMetaParameterName)
		{
			if (m_listSliderPanels != null)
			{
				m_listSliderPanels.ForEach(sp => {
					if (sp.AssignDestinationMetaParameters.Contains(oldMetaParameterName) == true)
					{
						sp.AssignDestinationMetaParameters.Remove(oldMetaParameterName);
						sp.AssignDestinationMetaParameters.Add(newMetaParameterName);
					}
				});
			}
		}
		#endregion

		#region Protected Method

		/// <summary>
		/// Draws a grid image for the panel's size from VoiceFXGridBackgroundManager, stretched
		/// over the client rectangle.
		/// </summary>
		protected void DrawCurveGraphGrid(GameSynthDoubleBufferedPanel panel, PaintEventArgs e)
		{
			e.Graphics.DrawImage(VoiceFXGridBackgroundManager.GetImage(panel.Size),panel.ClientRectangle);
		}

		/// <summary>
		/// Width - 1 and Height - 1 keep the 1-pixel pen inside the panel. For a 100x50 panel the
		/// outline runs from (0,0) to (99,49).
		/// </summary>
		protected void DrawCurveGraphBorder(GameSynthDoubleBufferedPanel panel, PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.Default;

			using(Pen panelBorderPen = new Pen(BACKGROUND_LIGHT,1.0f))
			{
				e.Graphics.DrawRectangle(panelBorderPen, 0, 0, panel.Width - 1, panel.Height - 1);
			}
		}

		/// <summary>
		/// Lays a black veil at alpha 64 of 255 (about 25%) over a disabled graph. Graphs become
		/// disabled when the power button turns the effect off.
		/// </summary>
		protected void DrawCurveGraphDisabled(GameSynthDoubleBufferedPanel panel, PaintEventArgs e)
		{
			if (panel != null && !panel.Enabled)
			{
				using(SolidBrush transparentBrush = new SolidBrush(Color.FromArgb(64, Color.Black)))
				{
					e.Graphics.FillRectangle(transparentBrush, 0, 0, panel.Width, panel.Height);
				}
			}
		}

		/// <summary>
		/// Restores the parameter's default value and clears the curve and meta-parameter bindings.
		/// Modulation is reset to None only for modulable parameters. Names that do not resolve to
		/// a VoiceFXNumberParameter are ignored.
		/// </summary>
		protected void ResetSlider(GameSynthVoiceFXSliderPanel slider)
		{
			VoiceFXNumberParameter parameter = EffectInstance.Effect.Parameters[slider.ParameterName] as VoiceFXNumberParameter;
			
			if (parameter != null)
			{
				slider.SetRealValue((float)parameter.DefaultValue);
				slider.ResetAutomationCurveAndMetaParameters();
				if (parameter.IsModulable == true)
					slider.ModulationSource = VoiceFXParameter.Modulations.None;
			}
		}
		
		/// <summary>
		/// Sets the check box to the parameter's default, read as a bool.
		/// </summary>
		protected void ResetCheckBox(GameSynthVoiceFXCheckBox checkBox)
		{
			GameSynth.Data.Parameter parameter = EffectInstance.Effect.Parameters[checkBox.ParameterName];
			
			if (parameter != null)
			{
				checkBox.Checked = (bool)parameter.DefaultValue;
			}
		}

		/// <summary>
		/// Throws unless overridden. SetupIcon calls it from the constructor, so every panel built
		/// with an effect instance needs an override. Returning null leaves the icon empty, and
		/// CreateTitlePicture then keeps the live label.
		/// </summary>
		protected virtual Image GetIcon()
		{
			throw new NotImplementedException("Not implement " + this.GetType().Name + ".GetIcon()");
		}

		/// <summary>
		/// Throws unless overridden, and it is called from the constructor. Returning null means no
		/// content controls and no slider list.
		/// </summary>
		protected virtual Control[] GetSpecificContentControls()
		{
			throw new NotImplementedException("Not implement " + this.GetType().Name + ".GetSpecificContentControls()");
		}

		protected void InvokeRequestSoundStop()
		{
			if (RequestStopPlayback != null)
			{
				RequestStopPlayback.Invoke(this);
			}
		}

		/// <summary>
		/// The name must resolve to a VoiceFXNumberParameter, because the cast result is used
		/// without a check. The value and random range are set before any handler is attached, so
		/// loading them cannot reach slider_ValueChanged.
		/// </summary>
		protected GameSynthVoiceFXSliderPanel GetRandomRangeSlider(string parameterName)
		{
			VoiceFXNumberParameter parameter = EffectInstance.Effect.Parameters[parameterName] as VoiceFXNumberParameter;

			GameSynthVoiceFXSliderPanel slider = new GameSynthVoiceFXSliderPanel();

			slider.Width = WIDTH_OF_RANDOM_RANGE_SLIDER;
			slider.ParameterName = parameterName;
			slider.ParameterPrefix = parameter.Prefix;
			slider.ParameterInstanceCount = parameter.InstanceCount;
			slider.DisplayingParameterName = parameter.Name;
			slider.IsInteger = parameter.Type == GameSynth.Data.NumberParameter.NumberType.Integer;
			slider.ValueScale = parameter.Scale;
			slider.Unit = parameter.Unit;
			slider.SetRealRange(parameter.MinValue, parameter.MaxValue);
			slider.SetRealValue((float)parameter.Value);
			slider.RandomValue = parameter.RandomRange;
			slider.ValueChanged += new GameSynthVoiceFXSliderPanel.GameSynthVoiceFXSliderPanelRandomRangeSliderValueChangeEventHandler(slider_ValueChanged);
			slider.MetaParameterAssigned += new GameSynthVoiceFXSliderPanel.GameSynthVoiceFXSliderPanelEventHandler(slider_MetaParameterAssigned);
			slider.ModulationSourceChanged += new GameSynthVoiceFXSliderPanel.GameSynthVoiceFXSliderPanelEventHandler(slider_ModulationSourceChanged);
			slider.ModulationAmountChanged += new GameSynthVoiceFXSliderPanel.GameSynthVoiceFXSliderPanelEventHandler(slider_ModulationAmountChanged);
			slider.DisableValueAreaPaint += new GameSynthVoiceFXSliderPanel.GameSynthVoiceFXSliderPanelSliderExtraPaintEventHandler(slider_DisableValueAreaPaint);
			slider.DisableRandomRangePaint += new GameSynthVoiceFXSliderPanel.GameSynthVoiceFXSliderPanelSliderExtraPaintEventHandler(slider_DisableRandomRangePaint);

			slider.AssignAutomationCurve(parameter.AutomationCurve);

			// A meta parameter is attached when one of its variations targets this exact name,
			// prefix and instance count. The same parameter in another instance of the effect does
			// not match.
			for (int i = 0; i < Globals.Patch.MetaParameter_GetNumber(); ++i)
			{
				GameSynth.Data.MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(Globals.Patch.MetaParameter_GetNames()[i]);

				if (metaParameter.Variations.Exists(pv => pv.InstanceCount == parameter.InstanceCount && pv.ParameterName == parameterName && pv.ParameterPrefix == parameter.Prefix) == true)
				{
					slider.AssignMetaParameter(metaParameter.Name);
				}
			}

			float modulationAmount = (parameter.ModulationAmount);

			slider.ModulationSource = parameter.ModulationSource;
			slider.ModulationAmount = modulationAmount;


			// Buttons, the random range and modulation are turned off according to what the
			// parameter supports.
			if (parameter.CanHaveAutomationCurve() == false)
			{
				slider.AutomationCurveButtonVisible = false;
			}

			if (parameter.CanHaveMetaParameter() == false)
			{
				slider.MetaParameterButtonVisible = false;
			}

			if (parameter.CanBeRandomized() == false)
			{
				slider.DisabledRandomRange();
			}

			if (parameter.IsModulable == false)
			{
				slider.DisableMoudlation();
			}
			slider.HandlingSliderDisableValueAreaPaintEvent();
			slider.HandlingSliderDisableRandomRangePaintEvent();

			return slider;
		}

		/// <summary>
		/// The parameter must be a BooleanParameter. Checked is set before CheckedChanged is wired,
		/// so the initial value does not mark the patch modified.
		/// </summary>
		protected GameSynthVoiceFXCheckBox GetCheckBox(string parameterName, int width)
		{
			GameSynth.Data.BooleanParameter parameter = EffectInstance.Effect.Parameters[parameterName] as GameSynth.Data.BooleanParameter;

			GameSynthVoiceFXCheckBox	checkBox = new GameSynthVoiceFXCheckBox()
			{ 
				ParameterName = parameterName, 
				Text = parameter.Name, 
				Checked = (bool)parameter.Value, 
				Width = width, 
				Height = 20,
				DrawText = true
			};

			checkBox.CheckedChanged += new EventHandler(checkbox_CheckedChanged);
			
			// Greys the text when the power button disables the contents.
			checkBox.EnabledChanged += new EventHandler(checkbox_EnabledChanged);
			return checkBox;
		}

		/// <summary>
		/// SelectedIndex comes from the enum parameter's value cast to short. IndexChanged is wired
		/// only afterwards.
		/// </summary>
		protected GameSynthVoiceFXComboBoxPanel GetComboBox(string parameterName, int width)
		{
			GameSynth.Data.EnumParameter parameter = EffectInstance.Effect.Parameters[parameterName] as GameSynth.Data.EnumParameter;
			GameSynthVoiceFXComboBoxPanel comboBoxPanel = new GameSynthVoiceFXComboBoxPanel()
			{
				Width = width,
				ParameterName = parameterName,
				Title = parameter.Name,
				Items = parameter.m_valueNames,
				SelectedIndex = (short)parameter.Value,
			};

			comboBoxPanel.IndexChanged += new GameSynthVoiceFXComboBoxPanel.GameSynthVoiceFXComboBoxPanelEventHandler(comboBox_IndexChanged);

			return comboBoxPanel;
		}

		/// <summary>
		/// Its play button leads to waveFileSelector_PlayButtonClick, which calls
		/// GetSamplePlaybackUserData. Derived panels that use a selector must therefore override
		/// that method.
		/// </summary>
		protected WhooshEditorWaveFileSelector GetWaveFileSelector()
		{
			WhooshEditorWaveFileSelector	rtn = new WhooshEditorWaveFileSelector()
			{ 
				Font = this.Font, 
				AutoSize = false, 
			};

			rtn.PlayButtonClick += new WhooshEditorWaveFileSelector.WhooshEditorWaveFileSelectorEventHandler(waveFileSelector_PlayButtonClick);

			return rtn;
		}

		/// <summary>
		/// After this, ChangeBypassState does nothing, and the effect keeps the Enabled state it
		/// was loaded with.
		/// </summary>
		protected void HidePowerButton()
		{
			m_chkPower.Visible = false;
		}

		protected void RaiseFilePathChanged()
		{
			if (FilePathChanged != null)
			{
				FilePathChanged.Invoke(this);
			}
		}

		/// <summary>
		/// Hook called after a slider has written a new value, random range or modulation amount
		/// into the parameter.
		/// </summary>
		protected virtual void SliderValueChanged(VoiceFXNumberParameter parameter)
		{
		}

		/// <summary>
		/// Hook called after the combo box index has been stored in the enum parameter.
		/// </summary>
		protected virtual void ComboBoxSelectedIndexChanged(GameSynth.Data.EnumParameter parameter)
		{
		}

		/// <summary>
		/// Tag passed to the engine with sample playback. A second play press stops the sample only
		/// when the engine's UserData equals this value.
		/// </summary>
		protected virtual string GetSamplePlaybackUserData()
		{
			throw new NotImplementedException("Not implement " + this.GetType().Name + ".GetSamplePlaybackUserData()");
		}
		#endregion

		#region Private Method
		/// <summary>
		/// Sets an 11-point title font. The title comes from the first VoiceFXEffectPanelAttribute
		/// on the type, inherited ones included. A throwaway instance of its EffectType is created
		/// to read the name, so that type needs a public parameterless constructor. Without the
		/// attribute, the label keeps "Title".
		/// </summary>
		private void SetupTitleLabel()
		{
			m_lblTitle.Font = new Font(this.Font.FontFamily, 11);
			
			Attribute[] attributes = Attribute.GetCustomAttributes(this.GetType(), true);

			foreach (var attribute in attributes)
			{
				VoiceFXEffectPanelAttribute panelAttribute = (attribute as VoiceFXEffectPanelAttribute);

				if (panelAttribute != null)
				{
					VoiceFXEffect		effect = (VoiceFXEffect)System.Activator.CreateInstance(panelAttribute.EffectType);

					m_lblTitle.Text = effect.Name.ToUpper();
					break;
				}
			}
		}

		/// <summary>
		/// Checked is set before the handler is attached, so loading does not fire it. The
		/// unchecked case is applied at the end of SetupSpecificContents, once the contents exist.
		/// </summary>
		private void SetupPowerButton()
		{
			m_chkPower.BackColor = this.BackColor;
			m_chkPower.Checked = EffectInstance.Enabled;
			m_chkPower.CheckedChanged += new EventHandler(m_chkPower_CheckedChanged);

			AddFocusEventToControl(m_chkPower);
		}

		public void SetupIcon()
		{
			Image	icon = GetIcon();

			if (icon != null)
			{
				m_picIcon.Image = icon;
			}
		}

		/// <summary>
		/// Focus hooks are added to each content control and its children. Only slider panels added
		/// directly are collected; a slider nested inside another container is not tracked.
		/// </summary>
		private void SetupSpecificContents()
		{
			Control[]	specificControls = GetSpecificContentControls();

			if (specificControls != null)
			{
				m_listSliderPanels = new List<GameSynthVoiceFXSliderPanel>();

				foreach (var control in specificControls)
				{
					AddFocusEventToControl(control);
					if (control is GameSynthVoiceFXSliderPanel)
					{
						m_listSliderPanels.Add((GameSynthVoiceFXSliderPanel)control);
					}
				}
		
				// Layout is suspended while the controls are added and then performed once.
				m_pnlInnerContents.SuspendLayout();
				m_pnlInnerContents.Controls.AddRange(specificControls);
				m_pnlInnerContents.ResumeLayout();
				m_pnlInnerContents.PerformLayout();
			}

			// An effect loaded as bypassed has its contents disabled by running the handler by
			// hand. This also marks the patch modified. No outside handler can be subscribed yet
			// during construction.
			if (m_chkPower.Checked == false)
			{
				m_chkPower_CheckedChanged(m_chkPower, EventArgs.Empty);
			}
		}

		private void DrawRemoveButton(Graphics g)
		{
			if (EnableRemoveButton == true)
			{
				switch (m_stateRemoveButton)
				{
					case RemoveButtonSutates.Normal:
						g.DrawImage(GameSynth.Properties.Resources.GS_VoiceFX_EP_BTN_Remove_Normal, RECTANGLE_REMOVE_BUTTON);
						break;
					case RemoveButtonSutates.Hot:
						g.DrawImage(GameSynth.Properties.Resources.GS_VoiceFX_EP_BTN_Remove_Hot, RECTANGLE_REMOVE_BUTTON);
						break;
					case RemoveButtonSutates.Pressed:
						g.DrawImage(GameSynth.Properties.Resources.GS_VoiceFX_EP_BTN_Remove_Pressed, RECTANGLE_REMOVE_BUTTON);
						break;
				}
			}
		}

		/// <summary>
		/// Draws the collapse glyph in the top slot when there is no remove button.
		/// </summary>
		private void DrawCollapseExpandButton(Graphics g)
		{
			var rect = EnableRemoveButton == true ? RECTANGLE_COLLAPSE_BUTTON : RECTANGLE_REMOVE_BUTTON;

			switch (m_stateCollapseExpand)
			{
				case CollapseExpandButtonStates.CollapseHot:
					g.DrawImage(GameSynth.Properties.Resources.GS_VoiceFX_EP_BTN_Collapse_Hot, rect);
					break;
				case CollapseExpandButtonStates.CollapseNormal:
					g.DrawImage(GameSynth.Properties.Resources.GS_VoiceFX_EP_BTN_Collapse_Normal, rect);
					break;
				case CollapseExpandButtonStates.CollapsePressed:
					g.DrawImage(GameSynth.Properties.Resources.GS_VoiceFX_EP_BTN_Collapse_Pressed, rect);
					break;
				case CollapseExpandButtonStates.ExpandHot:
					g.DrawImage(GameSynth.Properties.Resources.GS_VoiceFX_EP_BTN_Expand_Hot, rect);
					break;
				case CollapseExpandButtonStates.ExpandNormal:
					g.DrawImage(GameSynth.Properties.Resources.GS_VoiceFX_EP_BTN_Expand_Normal, rect);
					break;
				case CollapseExpandButtonStates.ExpandPressed:
					g.DrawImage(GameSynth.Properties.Resources.GS_VoiceFX_EP_BTN_Expand_Pressed, rect);
					break;
			}
		}

		/// <summary>
		/// Selector whose play button currently shows the playing look. It is null when nothing
		/// started from a selector is playing.
		/// </summary>
		WhooshEditorWaveFileSelector	m_currentPlaybackWaveFileSelector;

		/// <summary>
		/// Stops any signal or synth playback first. It then reads the whole file, resamples it to
		/// the settings' sample rate and plays it with userData and a finish callback. If the file
		/// fails to read, nothing plays and the field stays null.
		/// </summary>
		private void PlaybackSample(string userData, WhooshEditorWaveFileSelector waveFileSelector)
		{
			if (Globals.Playback.EngineMode == Playback.Mode.PlayBack)
			{
				Globals.Playback.StopSignal();
			}
			else if (Globals.Playback.EngineMode == Playback.Mode.Synth || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
			{
				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
				Globals.Patch.IsPlaying = false;
			}

			m_currentPlaybackWaveFileSelector = null;

			WaveFile	signalWaveFile = new WaveFile(waveFileSelector.WaveFilePath);

			if (signalWaveFile.ReadAll() == WaveFile.Result.Success)
			{
				m_currentPlaybackWaveFileSelector = waveFileSelector;
				m_currentPlaybackWaveFileSelector.SetPlayButtonImages(false);
				AudioFile	signal = AudioUtils.ResampleToAudioFile(signalWaveFile, Globals.Settings.SampleRate);
				Globals.Playback.PlaySignal(signal, FinishedPlaybackFromWaveFileSelector, userData);
			}
		}

		/// <summary>
		/// Called by the engine at the end of playback, and on a second press of the same sample's
		/// play button. It restores that selector's play image.
		/// </summary>
		private void FinishedPlaybackFromWaveFileSelector()
		{
			Globals.Playback.StopSignal();

			if (m_currentPlaybackWaveFileSelector != null)
			{
				m_currentPlaybackWaveFileSelector.SetPlayButtonImages(true);
			}

			m_currentPlaybackWaveFileSelector = null;
		}

		/// <summary>
		/// Hooks the panel's focus repaint onto the target and, recursively, onto its current
		/// children. Children added later are not hooked.
		/// </summary>
		private void AddFocusEventToControl(Control target)
		{
			target.GotFocus += (sender, e) => Invalidate(false);
			target.LostFocus += (sender, e) => Invalidate(false);

			foreach (Control control in target.Controls)
			{
				AddFocusEventToControl(control);
			}
		}

		/// <summary>
		/// Skipped when there is no icon, so the live label stays. With the designer sizes the
		/// width is 19 + 0 + 481 + 0 = 500 and the height is 25. The text is drawn at x = 500 - 481
		/// = 19. Both controls are read before they are removed, and the bitmap is then painted at
		/// the icon's old spot.
		/// </summary>
		private void CreateTitlePicture()
		{
			if (m_picIcon.Image == null)
			{
				return;
			}

			int	width = m_picIcon.Width + m_picIcon.Margin.Right;
			width = width + m_lblTitle.Width + m_lblTitle.Margin.Left;

			m_bmpTitle = new Bitmap(width, m_picIcon.Height);
			using (Graphics g = Graphics.FromImage(m_bmpTitle))
			{
				g.Clear(BackColor);
				g.DrawImage(m_picIcon.Image, new Rectangle(0, 0, m_picIcon.Width, m_picIcon.Height));

				int titleX = m_bmpTitle.Width - m_lblTitle.Width;

				TextRenderer.DrawText(g, m_lblTitle.Text, m_lblTitle.Font, new Rectangle(titleX, 0, m_lblTitle.Width, m_lblTitle.Height), m_lblTitle.ForeColor, BackColor, TextFormatFlags.VerticalCenter);
			}

			m_pnlInnerContents.Paint += new PaintEventHandler(m_pnlInnerContents_Paint);
			m_pnlInnerContents.Controls.Remove(m_lblTitle);
			m_pnlInnerContents.Controls.Remove(m_picIcon);
		}

		/// <summary>
		/// Switches only between Normal and Hot, and repaints just the glyph rectangle.
		/// </summary>
		private void RefreshRemoveButtonDuringMouseMove(Point mouseLocation)
		{
			if (RECTANGLE_REMOVE_BUTTON.Contains(mouseLocation))
			{
				if (m_stateRemoveButton == RemoveButtonSutates.Normal)
				{
					m_stateRemoveButton = RemoveButtonSutates.Hot;

					Invalidate(RECTANGLE_REMOVE_BUTTON);
				}
			}
			else if (m_stateRemoveButton == RemoveButtonSutates.Hot)
			{
				m_stateRemoveButton = RemoveButtonSutates.Normal;

				Invalidate(RECTANGLE_REMOVE_BUTTON);
			}
		}

		/// <summary>
		/// Entering the glyph turns Normal into Hot and leaving turns Hot back into Normal. Whether
		/// it is a collapse or expand state is kept.
		/// </summary>
		private void RefreshCollapseExpandButtonDuringMouseMove(Point mouseLocation)
		{
			var rect = EnableRemoveButton == true ? RECTANGLE_COLLAPSE_BUTTON : RECTANGLE_REMOVE_BUTTON;
			if (rect.Contains(mouseLocation))
			{
				if (m_stateCollapseExpand == CollapseExpandButtonStates.CollapseNormal)
				{
					m_stateCollapseExpand = CollapseExpandButtonStates.CollapseHot;

					Invalidate(rect);
				}
				else if (m_stateCollapseExpand == CollapseExpandButtonStates.ExpandNormal)
				{
					m_stateCollapseExpand = CollapseExpandButtonStates.ExpandHot;

					Invalidate(rect);
				}
			}
			else
			{
				if (m_stateCollapseExpand == CollapseExpandButtonStates.CollapseHot)
				{
					m_stateCollapseExpand = CollapseExpandButtonStates.CollapseNormal;

					Invalidate(rect);
				}
				else if (m_stateCollapseExpand == CollapseExpandButtonStates.ExpandHot)
				{
					m_stateCollapseExpand = CollapseExpandButtonStates.ExpandNormal;

					Invalidate(rect);
				}
			}
		}

		/// <summary>
		/// Acts only from a Hot state, which the preceding mouse move sets. Collapsing hides the
		/// contents and expanding shows them, staying Hot because the pointer is still on the
		/// glyph.
		/// </summary>
		private void ChangeCollapseExpandState(Point mouseLocation)
		{
			var rect = EnableRemoveButton == true ? RECTANGLE_COLLAPSE_BUTTON : RECTANGLE_REMOVE_BUTTON;
			if (rect.Contains(mouseLocation))
			{
				if (m_stateCollapseExpand == CollapseExpandButtonStates.CollapseHot)
				{
					m_stateCollapseExpand = CollapseExpandButtonStates.ExpandHot;
					ChangeParameterControlVisible(false);
				}
				else if (m_stateCollapseExpand == CollapseExpandButtonStates.ExpandHot)
				{
					m_stateCollapseExpand = CollapseExpandButtonStates.CollapseHot;
					ChangeParameterControlVisible(true);
				}
			}
		}

		/// <summary>
		/// The argument is the new Visible value, so true shows the contents and false hides them.
		/// The power button, icon and title are left alone.
		/// </summary>
		private void ChangeParameterControlVisible(bool isCollapse)
		{
			List<Control> controlList = new List<Control>();

			foreach (var control in m_pnlInnerContents.Controls)
			{
				if (control != m_chkPower && control != m_picIcon && control != m_lblTitle)
				{
					controlList.Add((Control)control);
				}
			}

			// Sorts by ascending Top. When showing, the list is reversed, so the bottom-most
			// control is made visible first.
			controlList.Sort((Control c1, Control c2) => { return c1.Top - c2.Top; });
			if (isCollapse == true)
				controlList.Reverse();
			controlList.ForEach((Control c) => {  c.Visible = isCollapse; } );

			Invalidate(false);
		}

		#endregion

		#region Event Handlers

		private void VoiceFXEffectPanelBase_Disposed(object sender, EventArgs e)
		{
			if (m_bmpTitle != null)
			{
				m_bmpTitle.Dispose();
				m_bmpTitle = null;
			}
		}

		/// <summary>
		/// Marks the patch modified, asks for playback to stop, and then stores Checked as the
		/// effect's Enabled. Each content control's Enabled follows it, which greys check boxes and
		/// lets derived graphs draw their disabled veil.
		/// </summary>
		private void m_chkPower_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox chk = sender as CheckBox;

			if (chk != null)
			{
				Globals.Patch.IsModified = true;
				InvokeRequestSoundStop();

				EffectInstance.Enabled = chk.Checked;

				List<Control> controlList = new List<Control>();

				foreach (var control in m_pnlInnerContents.Controls)
				{
					if (control != m_chkPower && control != m_picIcon && control != m_lblTitle)
					{
						controlList.Add((Control)control);
					}
				}

				controlList.ForEach((Control c) => { c.Enabled = chk.Checked; } );

				if (BypassStateChanged != null)
				{
					BypassStateChanged(this);
				}
			}
		}

		/// <summary>
		/// Draws the title image where the icon was, so removing the icon and label does not change
		/// the layout.
		/// </summary>
		private void m_pnlInnerContents_Paint(object sender, PaintEventArgs e)
		{
			if (m_bmpTitle != null)
			{
				e.Graphics.DrawImage(m_bmpTitle, new Rectangle(m_picIcon.Location, m_bmpTitle.Size));
			}
		}

		/// <summary>
		/// Updates the parameter only when the name exists and is a number parameter. The random
		/// range is taken from the slider's RandomValue rather than from the randomMin and
		/// randomMax arguments.
		/// </summary>
		private void slider_ValueChanged(GameSynthVoiceFXSliderPanel sender, float valule, float randomMin, float randomMax)
		{
			if (EffectInstance != null && EffectInstance.Effect.Parameters.ContainsKey(sender.ParameterName) == true)
			{
				VoiceFXNumberParameter parameter = EffectInstance.Effect.Parameters[sender.ParameterName] as VoiceFXNumberParameter;

				if (parameter != null)
				{
					Globals.Patch.IsModified = true;
					parameter.Value = valule;
					parameter.RandomRange = sender.RandomValue;

					SliderValueChanged(parameter);
				}
			}
		}

		private void slider_MetaParameterAssigned(GameSynthVoiceFXSliderPanel sender)
		{
			if (SliderMetaParameterAssigned != null)
			{
				SliderMetaParameterAssigned.Invoke(this);
			}
		}

		/// <summary>
		/// The amount is stored only when a source is set, clamped to 0 to 1. For example, 1.3 is
		/// stored as 1 and -0.2 as 0.
		/// </summary>
		private void slider_ModulationSourceChanged(GameSynthVoiceFXSliderPanel sender)
		{
			if (EffectInstance != null && EffectInstance.Effect.Parameters.ContainsKey(sender.ParameterName) == true)
			{
				VoiceFXNumberParameter parameter = EffectInstance.Effect.Parameters[sender.ParameterName] as VoiceFXNumberParameter;

				if (parameter != null)
				{
					Globals.Patch.IsModified = true;

					parameter.ModulationSource = sender.ModulationSource;
					if (sender.ModulationSource != VoiceFXParameter.Modulations.None)
						parameter.ModulationAmount = Math.Max(0, Math.Min(1f, sender.ModulationAmount));

					if (ModulationSourceChanged != null)
					{
						ModulationSourceChanged(this);
					}
				}
			}
		}

		/// <summary>
		/// Uses the same clamp to 0 to 1. The change is reported through SliderValueChanged, not
		/// through an event.
		/// </summary>
		private void slider_ModulationAmountChanged(GameSynthVoiceFXSliderPanel sender)
		{
			if (EffectInstance != null && EffectInstance.Effect.Parameters.ContainsKey(sender.ParameterName) == true)
			{
				VoiceFXNumberParameter parameter = EffectInstance.Effect.Parameters[sender.ParameterName] as VoiceFXNumberParameter;

				if (parameter != null)
				{
					Globals.Patch.IsModified = true;

					parameter.ModulationAmount = Math.Max(0, Math.Min(1f, sender.ModulationAmount));

					SliderValueChanged(parameter);
				}
			}
		}

		/// <summary>
		/// Fills and outlines the disabled value area with the slider's value colour at alpha 64.
		/// </summary>
		private void slider_DisableValueAreaPaint(GameSynthVoiceFXSliderPanel sender, GameSynthRandomRangeSlider slider, Graphics g, RectangleF clipRectangle)
		{
			using(SolidBrush brush = new SolidBrush(Color.FromArgb(64, slider.ColorOfValueArea)))
			{
				g.FillRectangle(brush, clipRectangle);

				using (Pen pen = new Pen(brush, 1.0f))
				{
					g.DrawRectangle(pen, clipRectangle.X, clipRectangle.Y, clipRectangle.Width, clipRectangle.Height);
				}
			}
		}

		/// <summary>
		/// Builds an opaque dark colour from a quarter of each random-area colour channel; for
		/// example, 200 becomes 50.
		/// </summary>
		private void slider_DisableRandomRangePaint(GameSynthVoiceFXSliderPanel sender, GameSynthRandomRangeSlider slider, Graphics g, RectangleF clipRectangle)
		{
			int r = (int)Math.Max(0, slider.ColorOfRandomArea.R * 0.25f);
			int b = (int)Math.Max(0, slider.ColorOfRandomArea.G * 0.25f);
			int g1 = (int)Math.Max(0, slider.ColorOfRandomArea.B * 0.25f);

			using (SolidBrush brush = new SolidBrush(Color.FromArgb(r, b, g1)))
			{
				g.FillRectangle(brush, clipRectangle);

				using (Pen pen = new Pen(brush, 1.0f))
				{
					g.DrawRectangle(pen, clipRectangle.X, clipRectangle.Y, clipRectangle.Width, clipRectangle.Height);
				}
			}
		}

		/// <summary>
		/// Writes the new state into the named boolean parameter and marks the patch modified.
		/// </summary>
		private void checkbox_CheckedChanged(object sender, EventArgs e)
		{
			GameSynthVoiceFXCheckBox checkBox = sender as GameSynthVoiceFXCheckBox;

			if (checkBox != null)
			{
				GameSynth.Data.BooleanParameter parameter = EffectInstance.Effect.Parameters[checkBox.ParameterName] as GameSynth.Data.BooleanParameter;

				if (parameter != null)
				{
					Globals.Patch.IsModified = true;
					parameter.Value = checkBox.Checked;
				}
			}
		}

		private void checkbox_EnabledChanged(object sender, EventArgs e)
		{
			GameSynthVoiceFXCheckBox checkboxsender = sender as GameSynthVoiceFXCheckBox;
			if (checkboxsender != null)
			{
				checkboxsender.ForeColor = checkboxsender.Enabled == true ? Color.White : Color.Gray;
			}
		}

		/// <summary>
		/// Stores the new index as the parameter value and then calls the
		/// ComboBoxSelectedIndexChanged hook.
		/// </summary>
		private void comboBox_IndexChanged(GameSynthVoiceFXComboBoxPanel sender)
		{
			GameSynth.Data.EnumParameter parameter = EffectInstance.Effect.Parameters[sender.ParameterName] as GameSynth.Data.EnumParameter;

			if (parameter != null)
			{
				Globals.Patch.IsModified = true;
				parameter.Value = sender.SelectedIndex;

				ComboBoxSelectedIndexChanged(parameter);
			}
		}

		/// <summary>
		/// Pressing play while this panel's sample is playing stops it. Any other press stops
		/// whatever is running and starts this selector's file.
		/// </summary>
		private void waveFileSelector_PlayButtonClick(WhooshEditorWaveFileSelector sender)
		{
			string userData = GetSamplePlaybackUserData();

			if (Globals.Playback.EngineMode == Playback.Mode.PlayBack && Globals.Playback.UserData.Equals(userData) == true)
			{
				FinishedPlaybackFromWaveFileSelector();
			}
			else
			{
				PlaybackSample(userData, sender);
			}
		}
		#endregion
	}
}
