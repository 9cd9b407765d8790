/*
 * Presents one numeric sound parameter as a row: a name label, a formatted value label and a
 * random-range slider, plus an automation-curve button, a meta-parameter button and a modulation
 * panel that shows the modulation source and sets its amount. Slider changes are formatted into
 * the value label and passed on through the panel's own events, while clicking the label or
 * pressing Enter on the slider lays a nested numeric text box over the label whose value is
 * written back to the slider. The assignment menus are rebuilt each time they open from the global
 * patch, and assign, unassign and drop actions write to that patch and raise events. The
 * constructor creates the buttons, panel and slider handlers, OnLoad then creates the text box and
 * menus, and a tinted image set shared by every instance is built once per type and freed by
 * ReleaseImages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Data.Patches.VoiceFX;
using GameSynth.Properties;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper {
	public partial class GameSynthVoiceFXSliderPanel : UserControl,IACMPControl {

		#region messages

		/// <summary>
		/// Shown when a modulation source is dropped or picked from the menu while the playback
		/// engine is not in Idle mode; the unassign text below is used the same way by
		/// unassignModulation_Click.
		/// </summary>
		private const string MESSAGE_UNABLE_TO_ASSIGN_MODULATION
			= "Unable to assign modulators during playback.";

		private const string MESSAGE_UNABLE_TO_UNASSIGN_MODULATION
			= "Unable to unassign modulators during playback.";
		#endregion

		#region Static Images

		/// <summary>
		/// One tinted image per entry of the shared color table, indexed by an automation curve's
		/// or meta-parameter's ColorIndex in the ExtraPaint handlers; they are shared by every
		/// panel, filled by the static constructor and set to null by ReleaseImages.
		/// </summary>
		static Image[] m_s_metaParameterImages = null;
		static Image[] m_s_automationCurveImages = null;

		//Meta-Parameter
		static Image m_s_imgMpDisabled = Resources.GSBTN_MetaParameter_Disabled;
		static Image m_s_imgMpHot = Resources.GSBTN_MetaParameter_Hot;
		static Image m_s_imgMpNormal = Resources.GSBTN_MetaParameter_Normal;
		static Image m_s_imgMpPressed = Resources.GSBTN_MetaParameter_Pressed;
		//
		//Automation Curve
		static Image m_s_imgAcDisabled = Resources.GSBTN_AutomationCurve_Disabled;
		static Image m_s_imgAcHot = Resources.GSBTN_AutomationCurve_Hot;
		static Image m_s_imgAcNormal = Resources.GSBTN_AutomationCurve_Normal;
		static Image m_s_imgAcPressed = Resources.GSBTN_AutomationCurve_Pressed;

		/// <summary>
		/// Runs once per type, so every panel reuses the same tinted copies of the light A and M
		/// images instead of recoloring at paint time. Both arrays get exactly as many entries as
		/// the color table, so a ColorIndex outside that range cannot be drawn.
		/// </summary>
		static GameSynthVoiceFXSliderPanel() {
			m_s_metaParameterImages = new Image[GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length];
			m_s_automationCurveImages = new Image[GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length];

			for(int i = 0 ; i < GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length ; i++) {
				Color targetColor = GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE[i];

				m_s_automationCurveImages[i] = GUIUtils.CreateColorTranslatedImage(Resources.GSBTN_AutomationCurve_A_Light, targetColor);
				m_s_metaParameterImages[i] = GUIUtils.CreateColorTranslatedImage(Resources.GSBTN_MetaParameter_M_Light, targetColor);
			}
		}

		/// <summary>
		/// Disposes every tinted image and nulls both arrays. The static constructor does not run
		/// again, so the images are never rebuilt; call this only once no panel will paint an
		/// assigned button again, because both ExtraPaint handlers index these arrays.
		/// </summary>
		public static void ReleaseImages() {
			for(int i = 0 ; i < GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length ; i++) {
				if(m_s_automationCurveImages != null) {
					m_s_automationCurveImages[i].Dispose();
					m_s_automationCurveImages[i] = null;
				}
				if(m_s_metaParameterImages != null) {
					m_s_metaParameterImages[i].Dispose();
					m_s_metaParameterImages[i] = null;
				}
			}
			m_s_automationCurveImages = null;
			m_s_metaParameterImages = null;
		}

		#endregion

		#region Property variables

		/// <summary>
		/// Chooses "0" over "0.00" formatting for the value label and text box, and truncation in
		/// GetValue.
		/// </summary>
		bool m_bIsInteger = false;

		/// <summary>
		/// An empty string means no curve is assigned; the button click, the context menu and
		/// UnassignAutomationCurve all test or reset against it.
		/// </summary>
		string m_assignDestinationAutomationCurveName = string.Empty;

		/// <summary>
		/// Names of the meta-parameters this parameter is assigned to. Its count picks the button
		/// overlay: more than one draws the plain light image, exactly one draws the tinted image
		/// of that meta-parameter, none draws the dark image.
		/// </summary>
		List<string> m_assignDestinationMetaParameterNameList = new List<string>();

		bool m_bDrawAutomationCurveRectangle = false;

		bool m_bDrawMetaParameterRectangle = false;

		string m_unit = string.Empty;

		/// <summary>
		/// None disables the modulation band under the slider and the amount drag on the panel, and
		/// adds an Unassign item to the modulation menu only when not None.
		/// </summary>
		VoiceFXParameter.Modulations m_modulationSource = VoiceFXParameter.Modulations.None;
		#endregion

		/// <summary>
		/// Created in OnLoad and only shown while editing; a null Parent means it is not currently
		/// on screen.
		/// </summary>
		NumericTextBox m_numericTextBox;

		/// <summary>
		/// Set when Enter on the slider opened the text box, so that focus returns to the slider
		/// once input ends.
		/// </summary>
		bool m_bTextBoxFromSlider;

		GameSynthButton m_btnAutomationCurve;

		GameSynthButton m_btnMetaParameter;

		/// <summary>
		/// 23 by 23 panel at x 46 that draws a dot for the modulation source, accepts dropped
		/// sources and changes the amount by vertical drags.
		/// </summary>
		GameSynthDoubleBufferedPanel m_pnlModulationCircle;

		/// <summary>
		/// Amount captured when the left button goes down; drag offsets are added to this baseline
		/// rather than to the live amount.
		/// </summary>
		float m_tempModulationValue;

		/// <summary>
		/// True only between left mouse down and mouse up on the modulation panel; it gates
		/// MouseMove and keeps the ModulationAmount setter from moving the baseline mid-drag.
		/// </summary>
		bool m_bUpdateModulationAmount;

		/// <summary>
		/// The designer layout comes first, then the buttons and modulation panel are created only
		/// when DesignMode is false, with layout suspended while they are added. The slider
		/// handlers are hooked after that, and Disposed is hooked last to undo all subscriptions.
		/// </summary>
		public GameSynthVoiceFXSliderPanel() {
			InitializeComponent();
			DoubleBuffered = true;

			SuspendLayout();
			if(!DesignMode) {
				SetupAutomationCurveButton();

				SetupMetaParameterButton();

				SetupModulationCirclePanel();
			}
			ResumeLayout();

			SetupSlider();

			GUIUtils.SetUpLabels(Controls, null);

			Disposed += new EventHandler(GameSynthVoiceFXSliderPanel_Disposed);
		}


		/// <summary>
		/// Detaches every handler this panel added, including the item handlers of the three
		/// context menus through the Unsubscribe helpers. The slider's DisableValueAreaPaint and
		/// DisableRandomRangePaint handlers are removed even if never added; removing an absent
		/// delegate does nothing in C#.
		/// </summary>
		void GameSynthVoiceFXSliderPanel_Disposed(object sender,EventArgs e) {
			if(m_numericTextBox != null) {
				m_numericTextBox.ValueChanged -= m_numericTextBox_ValueChanged;
				m_numericTextBox.EndOfKeyInput -= m_numericTextBox_EndOfKeyInput;
				m_numericTextBox.Dispose();
				m_numericTextBox = null;
			}

			m_slider.DisableValueAreaPaint -= m_slider_DisableValueAreaPaint;
			m_slider.DisableRandomRangePaint -= m_slider_DisableRandomRangePaint;

			m_btnAutomationCurve.Click -= m_btnAutomationCurve_Click;
			m_btnAutomationCurve.ExtraPaint -= m_btnAutomationCurve_ExtraPaint;
			m_btnAutomationCurve.DragEnter -= m_btnAutomationCurve_DragEnter;
			m_btnAutomationCurve.DragDrop -= m_btnAutomationCurve_DragDrop;

			m_btnMetaParameter.Click -= m_btnMetaParameter_Click;
			m_btnMetaParameter.ExtraPaint -= m_btnMetaParameter_ExtraPaint;
			m_btnMetaParameter.DragEnter -= m_btnMetaParameter_DragEnter;
			m_btnMetaParameter.DragDrop -= m_btnMetaParameter_DragDrop;

			m_pnlModulationCircle.Paint -= m_pnlModulationCircle_Paint;
			m_pnlModulationCircle.MouseDown -= m_pnlModulationCircle_MouseDown;
			m_pnlModulationCircle.MouseMove -= m_pnlModulationCircle_MouseMove;
			m_pnlModulationCircle.MouseUp -= m_pnlModulationCircle_MouseUp;
			m_pnlModulationCircle.DragEnter -= m_pnlModulationCircle_DragEnter;
			m_pnlModulationCircle.DragDrop -= m_pnlModulationCircle_DragDrop;
			m_pnlModulationCircle.GotFocus -= M_pnlModulationCircle_GotFocus;
			m_pnlModulationCircle.LostFocus -= M_pnlModulationCircle_GotFocus;

			m_slider.ValueChanged -= m_slider_ValueChanged;
			m_slider.RandomRangeChanged -= m_slider_RandomRangeChanged;
			m_slider.KeyDown -= m_slider_KeyDown;
			m_slider.DisableThumbPaint -= m_slider_DisableThumbPaint;
			m_slider.Paint -= m_slider_Paint;

			m_lblValue.Click -= m_lblValue_Click;

			if(m_cmsAutomationCurve != null) {
				m_cmsAutomationCurve.Opening -= m_cmsAutomationCurve_Opening;
				this.UnsubscribeAutomationCurveContextMenu();
			}
			if(m_cmsMetaParameter != null) {
				m_cmsMetaParameter.Opening -= m_cmsMetaParameter_Opening;
				this.UnsubscribeMetaParameterContextMenu();
			}
			if(m_cmsModulation != null) {
				m_cmsModulation.Opening -= m_cmsModulation_Opening;
				this.UnsubscribeModulationsContextMenu();
			}
		}


		~GameSynthVoiceFXSliderPanel() {
			if(m_numericTextBox != null) {
				m_numericTextBox.Dispose();
				m_numericTextBox = null;
			}
		}


		/// <summary>
		/// The text box copies the slider's range and the value label's size and position, so it is
		/// built here rather than in the constructor, after the owner has had a chance to configure
		/// the range. The text box must exist before m_lblValue_Click or ShowNumericTextBox runs,
		/// so neither works before load.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			SetupNumericTextBox();
			SetupContextMenuStrip();
			SetupValueLabel();
			base.OnLoad(e);
		}

		#region Property and accepting eventhandlers

		/// <summary>
		/// Passes straight through to the slider; m_slider_Paint clamps InnerValue plus or minus
		/// the modulation amount to 0 to 1, so it treats this value as normalized.
		/// </summary>
		public float InnerValue {
			get { return m_slider.InnerValue; }
			set { m_slider.InnerValue = value; }
		}

		/// <summary>
		/// The slider's random spread; SetValueFromParameter writes a parameter's RandomRange here.
		/// </summary>
		public float RandomValue {
			get { return m_slider.RandomValue; }
			set { m_slider.RandomValue = value; }
		}

		public float MaximumRandomValue {
			get { return m_slider.MaximumRandomValue; }
			set { m_slider.MaximumRandomValue = value; }
		}

		/// <summary>
		/// Read-only lower and upper edges of the random area as computed by the slider.
		/// </summary>
		public float RandomValueMinimum {
			get { return m_slider.RandomValueMinimum; }
		}

		public float RandomValueMaximum {
			get { return m_slider.RandomValueMaximum; }
		}

		public float SmallIncrementalValue {
			get { return m_slider.SmallIncrementalValue; }
			set { m_slider.SmallIncrementalValue = value; }
		}

		public float LargeIncrementalValue {
			get { return m_slider.LargeIncrementalValue; }
			set { m_slider.LargeIncrementalValue = value; }
		}

		public float IncrementalValueForRandom {
			get { return m_slider.IncrementalValueForRandom; }
			set { m_slider.IncrementalValueForRandom = value; }
		}

		/// <summary>
		/// Valid only when the buttons exist, that is outside design mode.
		/// </summary>
		public bool AutomationCurveButtonVisible {
			get { return m_btnAutomationCurve.Visible; }
			set { m_btnAutomationCurve.Visible = value; }
		}

		public bool MetaParameterButtonVisible {
			get { return m_btnMetaParameter.Visible; }
			set { m_btnMetaParameter.Visible = value; }
		}

		/// <summary>
		/// Sets both labels, but the getter reports only the name label's color.
		/// </summary>
		public Color TextColor {
			get { return m_lblParameterName.ForeColor; }
			set { m_lblParameterName.ForeColor = value;
			m_lblValue.ForeColor = value;
			}
		}

		/// <summary>
		/// This count, ParameterPrefix and ParameterName together form the key used for every patch
		/// assignment and for matching meta-parameter variations.
		/// </summary>
		public uint ParameterInstanceCount { get; set; }

		public string ParameterPrefix { get; set; }

		public string ParameterName { get; set; }

		public string DisplayingParameterName {
			get { return m_lblParameterName.Text; }
			set { m_lblParameterName.Text = value; }
		}

		public string Unit {
			get { return m_unit; }
			set {
				m_unit = value;
			}
		}

		/// <summary>
		/// Reformats the label at once with the same rules as m_slider_ValueChanged, but without
		/// consulting GetDisplayValue. A value of 3.6 shows as "3.60" plus the unit when false and
		/// "4" plus the unit when true, since "0" rounds, while GetValue truncates the same value
		/// to 3.
		/// </summary>
		public bool IsInteger {
			get { return m_bIsInteger; }
			set {
				m_bIsInteger = value;
				if(m_slider.DisplayValueScale == NumberParameter.Scale.LogDB && m_slider.GetValue() <= -96f) {
					m_lblValue.Text = "-∞ " + m_unit;
				} else if(!m_bIsInteger) {
					m_lblValue.Text = m_slider.GetValue().ToString("0.00") + " " + m_unit;
				} else {
					m_lblValue.Text = m_slider.GetValue().ToString("0") + " " + m_unit;
				}
			}
		}

		/// <summary>
		/// Only stores the name; AssignAutomationCurve is the path that also writes the patch.
		/// </summary>
		public string AssignDestinationAutomationCurveName {
			get { return m_assignDestinationAutomationCurveName; }
			set { m_assignDestinationAutomationCurveName = value; }
		}

		/// <summary>
		/// Refresh repaints the button synchronously, so the new flag is drawn before the setter
		/// returns.
		/// </summary>
		public Boolean DrawAutomationCurveRectangle {
			get { return m_bDrawAutomationCurveRectangle; }
			set {
				m_bDrawAutomationCurveRectangle = value;

				m_btnAutomationCurve.Refresh();
			}
		}

		/// <summary>
		/// Returns the live list, so changes by callers affect this panel;
		/// ResetAutomationCurveAndMetaParameters swaps in a new list, leaving earlier references
		/// detached.
		/// </summary>
		public List<string> AssignDestinationMetaParameters {
			get { return m_assignDestinationMetaParameterNameList; }
		}

		public Boolean DrawMetaParameterRectangle {
			get { return m_bDrawMetaParameterRectangle; }
			set {
				m_bDrawMetaParameterRectangle = value;
				m_btnMetaParameter.Refresh();
			}
		}

		/// <summary>
		/// Raised for both slider value changes and random-range changes, with the current value
		/// and random bounds.
		/// </summary>
		public event GameSynthVoiceFXSliderPanelRandomRangeSliderValueChangeEventHandler
			ValueChanged;

		public event GameSynthVoiceFXSliderPanelEventHandler
			AssignedAutomationCurve;

		public event GameSynthVoiceFXSliderPanelEventHandler
			UnassinedAutomationCurve;

		public event GameSynthVoiceFXSliderPanelEventHandler MetaParameterAssigned;

		/// <summary>
		/// Same trigger as ValueChanged, with the flag true only when the random range changed.
		/// </summary>
		public event GameSynthVoiceFXSliderPanelValueChangeEventHandler
			ValueChangedWithFlag;

		/// <summary>
		/// When a handler exists it is responsible for placing the text box; the panel then does
		/// not add it to its own Controls.
		/// </summary>
		public event GameSynthVoiceFXSliderPanelNumericTextBoxHandler
			NumericTextBoxParentChanged;

		public event GameSynthVoiceFXSliderPanelEventHandler ModulationSourceChanged;

		public event GameSynthVoiceFXSliderPanelEventHandler ModulationAmountChanged;

		/// <summary>
		/// Forwarded from the slider's events of the same names; the value-area and random-range
		/// ones are forwarded only after HandlingSliderDisableValueAreaPaintEvent or
		/// HandlingSliderDisableRandomRangePaintEvent is called.
		/// </summary>
		public event GameSynthVoiceFXSliderPanelSliderExtraPaintEventHandler
			DisableThumbPaint;

		public event GameSynthVoiceFXSliderPanelSliderExtraPaintEventHandler
			DisableValueAreaPaint;

		public event GameSynthVoiceFXSliderPanelSliderExtraPaintEventHandler
			DisableRandomRangePaint;

	

		/// <summary>
		/// The LogDB scale turns on the minus-infinity text for values at or below -96 in every
		/// formatting path.
		/// </summary>
		public NumberParameter.Scale ValueScale {
			get { return m_slider.DisplayValueScale; }
			set {
				m_slider.DisplayValueScale = value;
			}
		}

		/// <summary>
		/// Raises ModulationSourceChanged and repaints the panel and slider on every set, even when
		/// the value is unchanged.
		/// </summary>
		public VoiceFXParameter.Modulations ModulationSource {
			get { return m_modulationSource; }
			set {
				m_modulationSource = value;

				if(ModulationSourceChanged != null)
					ModulationSourceChanged(this);

				m_pnlModulationCircle.Invalidate();
				m_slider.Invalidate();
			}
		}

		/// <summary>
		/// When a handler exists its return replaces the built-in formatting, but only in
		/// m_slider_ValueChanged.
		/// </summary>
		public event GameSynthVoiceFXSliderPanelGetDisplayValueTextEventHandler
			GetDisplayValue;

		float m_modulationAmount;

		/// <summary>
		/// Outside a drag the baseline follows each set, so the next drag starts from the new
		/// amount; during a drag the baseline stays at the mouse-down amount. The event fires on
		/// every set.
		/// </summary>
		public float ModulationAmount {
			get { return m_modulationAmount; }
			set {
				m_modulationAmount = value;
				if(!m_bUpdateModulationAmount)
					m_tempModulationValue = value;

				if(ModulationAmountChanged != null)
					ModulationAmountChanged(this);

				m_slider.Invalidate();
			}
		}
		#endregion

		#region etc property

		public Image ThumbImage {
			get { return m_slider.ThumbImage; }
			set { m_slider.ThumbImage = value; }
		}

		public GameSynthButton MetaParameterButton {
			get { return m_btnMetaParameter; }
		}

		public GameSynthButton AutomationCurveButton {
			get { return m_btnAutomationCurve; }
		}

		#endregion

		#region Setup method

		/// <summary>
		/// Positions the button at x 0 under the labels, with the meta-parameter button at 23 and
		/// the modulation panel at 46 forming a row of 23-pixel cells; the designer places the
		/// slider at x 70.
		/// </summary>
		void SetupAutomationCurveButton() {
			m_btnAutomationCurve = new GameSynthButton();
			m_btnAutomationCurve.AllowDrop = true;
			m_btnAutomationCurve.FocusedRectangleColor = Color.White;
			m_btnAutomationCurve.FocusedRectanglePadding = new Padding(0,0,1,1);
			m_btnAutomationCurve.Kind = GameSynthButton.ButtonKind.UserSetting;
			m_btnAutomationCurve.Location = new System.Drawing.Point(0,14);
			m_btnAutomationCurve.Margin = new System.Windows.Forms.Padding(0);
			m_btnAutomationCurve.Name = "m_btnAutomationCurve";
			m_btnAutomationCurve.Size = new System.Drawing.Size(23,23);
			m_btnAutomationCurve.TabIndex = 2;
			m_btnAutomationCurve.Text = "gameSynthButton1";
			m_btnAutomationCurve.UseVisualStyleBackColor = true;
			m_btnAutomationCurve.ForeDisabledImage = m_s_imgAcDisabled;
			m_btnAutomationCurve.ForeHotImage = m_s_imgAcHot;
			m_btnAutomationCurve.ForeNomalImage = m_s_imgAcNormal;
			m_btnAutomationCurve.ForePressedImage = m_s_imgAcPressed;
			m_btnAutomationCurve.Click += m_btnAutomationCurve_Click;
			m_btnAutomationCurve.ExtraPaint += m_btnAutomationCurve_ExtraPaint;
			m_btnAutomationCurve.DragEnter += m_btnAutomationCurve_DragEnter;
			m_btnAutomationCurve.DragDrop += m_btnAutomationCurve_DragDrop;
			Controls.Add(m_btnAutomationCurve);
		}

		void SetupMetaParameterButton() {
			m_btnMetaParameter = new GameSynthButton();
			m_btnMetaParameter.AllowDrop = true;
			m_btnMetaParameter.FocusedRectangleColor = Color.White;
			m_btnMetaParameter.FocusedRectanglePadding = new Padding(0,0,1,1);
			m_btnMetaParameter.Kind = GameSynthButton.ButtonKind.UserSetting;
			m_btnMetaParameter.Location = new System.Drawing.Point(23,14);
			m_btnMetaParameter.Margin = new System.Windows.Forms.Padding(0);
			m_btnMetaParameter.Name = "m_btnMetaParameter";
			m_btnMetaParameter.Size = new System.Drawing.Size(23,23);
			m_btnMetaParameter.TabIndex = 3;
			m_btnMetaParameter.Text = "gameSynthButton2";
			m_btnMetaParameter.UseVisualStyleBackColor = true;
			m_btnMetaParameter.ForeDisabledImage = m_s_imgMpDisabled;
			m_btnMetaParameter.ForeHotImage = m_s_imgMpHot;
			m_btnMetaParameter.ForeNomalImage = m_s_imgMpNormal;
			m_btnMetaParameter.ForePressedImage = m_s_imgMpPressed;
			m_btnMetaParameter.Click += m_btnMetaParameter_Click;
			m_btnMetaParameter.ExtraPaint += m_btnMetaParameter_ExtraPaint;
			m_btnMetaParameter.DragEnter += m_btnMetaParameter_DragEnter;
			m_btnMetaParameter.DragDrop += m_btnMetaParameter_DragDrop;
			Controls.Add(m_btnMetaParameter);
		}

		/// <summary>
		/// TabStop and the selectable state let the panel take focus, which its Paint handler shows
		/// as a dotted rectangle; both focus events invalidate it.
		/// </summary>
		void SetupModulationCirclePanel() {
			m_pnlModulationCircle = new GameSynthDoubleBufferedPanel();
			m_pnlModulationCircle.AllowDrop = true;
			m_pnlModulationCircle.Location = new System.Drawing.Point(46,14);
			m_pnlModulationCircle.Margin = new System.Windows.Forms.Padding(0);
			m_pnlModulationCircle.Name = "m_pnlModulationCircle";
			m_pnlModulationCircle.Size = new System.Drawing.Size(23,23);
			m_pnlModulationCircle.TabIndex = 4;
			m_pnlModulationCircle.TabStop = true;
			m_pnlModulationCircle.ChangeSelectableState(true);
			m_pnlModulationCircle.Paint += m_pnlModulationCircle_Paint;
			m_pnlModulationCircle.MouseDown += m_pnlModulationCircle_MouseDown;
			m_pnlModulationCircle.MouseMove += m_pnlModulationCircle_MouseMove;
			m_pnlModulationCircle.MouseUp += m_pnlModulationCircle_MouseUp;
			m_pnlModulationCircle.DragEnter += m_pnlModulationCircle_DragEnter;
			m_pnlModulationCircle.DragDrop += m_pnlModulationCircle_DragDrop;
			m_pnlModulationCircle.GotFocus += M_pnlModulationCircle_GotFocus;
			m_pnlModulationCircle.LostFocus += M_pnlModulationCircle_GotFocus;
			Controls.Add(m_pnlModulationCircle);
		}

		/// <summary>
		/// Replaces the designer's random-area color and thumb image and hooks the slider events
		/// before setting the initial value of 0.
		/// </summary>
		void SetupSlider() {
			m_slider.ColorOfRandomArea = Color.Red;
			m_slider.ThumbImage = Resources.GSRRS_VoiceFX_Thumb;
			m_slider.ValueChanged += m_slider_ValueChanged;
			m_slider.RandomRangeChanged += m_slider_RandomRangeChanged;
			m_slider.KeyDown += m_slider_KeyDown;
			m_slider.DisableThumbPaint += m_slider_DisableThumbPaint;
			m_slider.Paint += m_slider_Paint;

			m_slider.SetValue(0f);
		}

		/// <summary>
		/// Builds a borderless text box that sits over the value label with its font, color and
		/// geometry, bounded by the slider's range. The step is SmallIncrementalValue, or 1 in
		/// integer mode. It is built again by m_lblValue_Click whenever integer mode has changed
		/// since.
		/// </summary>
		void SetupNumericTextBox() {
			m_numericTextBox = new NumericTextBox();
			m_numericTextBox.Size = m_lblValue.Size;
			m_numericTextBox.Location = m_lblValue.Location;
			m_numericTextBox.BorderStyle = BorderStyle.None;
			m_numericTextBox.Font = m_lblValue.Font;
			m_numericTextBox.ForeColor = m_lblValue.ForeColor;
			m_numericTextBox.Minimum = m_slider.GetRange().Minimum;
			m_numericTextBox.Maximum= m_slider.GetRange().Maximum;
			m_numericTextBox.Value = m_slider.GetValue();
			m_numericTextBox.Increment = SmallIncrementalValue;
			m_numericTextBox.IsInteger = m_bIsInteger;
			//TextAlign
			m_numericTextBox.TextAlign = HorizontalAlignment.Right;
			//Multiline
			m_numericTextBox.Multiline = false;
			//TabIndex
			m_numericTextBox.TabIndex = 5;

			if(m_bIsInteger)
				m_numericTextBox.Increment = 1;

			// Darkens the label's back color by ten percent per channel, for example 60, 60, 60
			// becomes 54, 54, 54, with alpha kept.
			float r = m_lblValue.BackColor.R * 0.9f;
			float g = m_lblValue.BackColor.G * 0.9f;
			float b = m_lblValue.BackColor.B * 0.9f;
			m_numericTextBox.BackColor = Color.FromArgb(m_lblValue.BackColor.A,(int)r,(int)g,(int)b);

			// Trims the unit's text width off the right edge so the box covers only the number;
			// with no unit it is 2 pixels narrower and shifted 1 pixel left.
			if(m_unit != string.Empty) {
				m_numericTextBox.Width -= TextRenderer.MeasureText(m_unit,m_numericTextBox.Font).Width;
			} else {
				m_numericTextBox.Width -= 2;
				m_numericTextBox.Left -= 1;
			}

			m_numericTextBox.ValueChanged += m_numericTextBox_ValueChanged;
			m_numericTextBox.EndOfKeyInput += m_numericTextBox_EndOfKeyInput;
		}

		/// <summary>
		/// Created in OnLoad; their items are rebuilt on every Opening.
		/// </summary>
		NewGameSynthContextMenuStrip m_cmsAutomationCurve;
		NewGameSynthContextMenuStrip m_cmsMetaParameter;

		/// <summary>
		/// Each menu is attached to its button or panel, so right-clicking there raises Opening and
		/// rebuilds the items.
		/// </summary>
		private void SetupContextMenuStrip() {
			m_cmsAutomationCurve = new NewGameSynthContextMenuStrip();
			m_cmsAutomationCurve.Opening += m_cmsAutomationCurve_Opening;
			m_btnAutomationCurve.ContextMenuStrip = m_cmsAutomationCurve;

			m_cmsMetaParameter = new NewGameSynthContextMenuStrip();
			m_cmsMetaParameter.Opening += m_cmsMetaParameter_Opening;
			m_btnMetaParameter.ContextMenuStrip = m_cmsMetaParameter;

			m_cmsModulation = new NewGameSynthContextMenuStrip();
			m_cmsModulation.Opening += m_cmsModulation_Opening;
			m_pnlModulationCircle.ContextMenuStrip = m_cmsModulation;
		}

		void SetupValueLabel() {
			m_lblValue.Click += m_lblValue_Click;
		}

		/// <summary>
		/// Lists every patch curve except the one already assigned, all widened to the widest
		/// button. Assign appears only when at least one other curve exists, and Unassign only when
		/// a curve is assigned. With curves A, B and C and B assigned, the menu holds Assign with A
		/// and C, then Unassign.
		/// </summary>
		void SetupAutomationCurveContextMenu() {
			m_cmsAutomationCurve.Items.Clear();

			var assignItem = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Assign");
			var assignButtonList = new List<GameSynthToolStripDropDownButton>();

			foreach(var curveName in Globals.Patch.AutomationCurve_GetNames()) {
				if(curveName == AssignDestinationAutomationCurveName)
					continue;

				var btn = GetToolStripDropDownItemFromType<GameSynthToolStripDropDownButton>(curveName);
				btn.Click += tsddbAssignCurve_Click;
				assignButtonList.Add(btn);
			}

			if(assignButtonList.Count != 0) {
				assignButtonList.ForEach(btn => btn.Width = assignButtonList.Max(btnWM => btnWM.Width));

				var dropDown = new GameSynthToolStripDropDown();
				dropDown.Items.AddRange(assignButtonList.ToArray());
				assignItem.DropDown = dropDown;
				// Items are measured to their text by GetToolStripDropDownItemFromType, so the
				// parent item is widened by its own 20-pixel height beyond that text.
				assignItem.Width += assignItem.Height;
				m_cmsAutomationCurve.Items.Add(assignItem);
			}

			if(m_assignDestinationAutomationCurveName != string.Empty) {
				var unassignItem = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Unassign");
				unassignItem.Click += unassignItem_Click;
				m_cmsAutomationCurve.Items.Add(unassignItem);
			}

			GUIUtils.AdjustmentContextMenuStripSize(m_cmsAutomationCurve,false);
		}

		/// <summary>
		/// Finds items by their Text, so these strings must match the ones used when the menu was
		/// built.
		/// </summary>
		void UnsubscribeAutomationCurveContextMenu() {
			foreach(object item in m_cmsAutomationCurve.Items) {
				var menuItem = item as NewGameSynthToolStripMenuItem;
				if(menuItem == null)
					continue;

				if(menuItem.Text == "Unassign") {
					menuItem.Click -= unassignItem_Click;
				} else if(menuItem.Text == "Assign") {
					foreach(object subItem in menuItem.DropDown.Items) {
						var btn = subItem as GameSynthToolStripDropDownButton;
						if(btn != null)
							btn.Click -= tsddbAssignCurve_Click;
					}
				}
			}
		}

		/// <summary>
		/// Splits meta-parameters by whether the patch already holds a variation with this
		/// parameter's name, prefix and instance count; it reads the patch rather than the local
		/// name list. Assign and Assign all appear only when some are unassigned, Unassign and
		/// Unassign all only when some are assigned.
		/// </summary>
		void SetupMetaParameterContextMenu() {
			m_cmsMetaParameter.Items.Clear();

			var assignButtonList = new List<GameSynthToolStripDropDownButton>();
			var unassignButtonList = new List<GameSynthToolStripDropDownButton>();

			foreach(var metaParamName in Globals.Patch.MetaParameter_GetNames()) {
				bool assigned = Globals.Patch.MetaParameter_Get(metaParamName).Variations.Exists(pv =>
					pv.InstanceCount == ParameterInstanceCount && pv.ParameterName == ParameterName
					&& pv.ParameterPrefix == ParameterPrefix);

				var btn = GetToolStripDropDownItemFromType<GameSynthToolStripDropDownButton>(metaParamName);
				if(assigned) {
					btn.Click += tsddbUnassignMetaParam_Click;
					unassignButtonList.Add(btn);
				} else {
					btn.Click += tsddbAssignMetaParam_Click;
					assignButtonList.Add(btn);
				}
			}

			if(assignButtonList.Count != 0) {
				assignButtonList.ForEach(btn => btn.Width = assignButtonList.Max(btnWM => btnWM.Width));

				var dropDown = new GameSynthToolStripDropDown();
				dropDown.Items.AddRange(assignButtonList.ToArray());

				var assignItem = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Assign");
				assignItem.DropDown = dropDown;
				assignItem.Width += assignItem.Height;
				m_cmsMetaParameter.Items.Add(assignItem);

				var assignAllItem = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Assign all");
				assignAllItem.Click += assignToAllMetaParameter_Click;
				m_cmsMetaParameter.Items.Add(assignAllItem);
			}

			if(unassignButtonList.Count != 0) {
				unassignButtonList.ForEach(btn => btn.Width = unassignButtonList.Max(btnWM => btnWM.Width));

				var dropDown = new GameSynthToolStripDropDown();
				dropDown.Items.AddRange(unassignButtonList.ToArray());

				var unassignItem = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Unassign");
				unassignItem.DropDown = dropDown;
				unassignItem.Width += unassignItem.Height;
				m_cmsMetaParameter.Items.Add(unassignItem);

				var unassignAllItem = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Unassign all");
				unassignAllItem.Click += unassignToAllMetaParameter_Click;
				m_cmsMetaParameter.Items.Add(unassignAllItem);
			}

			GUIUtils.AdjustmentContextMenuStripSize(m_cmsMetaParameter,false);
		}

		/// <summary>
		/// Matches the four item texts used by SetupMetaParameterContextMenu; any other item is
		/// left alone.
		/// </summary>
		void UnsubscribeMetaParameterContextMenu() {
			foreach(object item in m_cmsMetaParameter.Items) {
				var menuItem = item as NewGameSynthToolStripMenuItem;
				if(menuItem == null)
					continue;

				if(menuItem.Text == "Unassign all") {
					menuItem.Click -= unassignToAllMetaParameter_Click;
				} else if(menuItem.Text == "Unassign") {
					foreach(object subItem in menuItem.DropDown.Items) {
						var btn = subItem as GameSynthToolStripDropDownButton;
						if(btn != null)
							btn.Click -= tsddbUnassignMetaParam_Click;
					}
				} else if(menuItem.Text == "Assign all") {
					menuItem.Click -= assignToAllMetaParameter_Click;
				} else if(menuItem.Text == "Assign") {
					foreach(object subItem in menuItem.DropDown.Items) {
						var btn = subItem as GameSynthToolStripDropDownButton;
						if(btn != null)
							btn.Click -= tsddbAssignMetaParam_Click;
					}
				}
			}
		}

		/// <summary>
		/// Offers every enum value except None and the current source. The three SketchPad values
		/// get readable text that tsddbAssignModulation_Click maps back; every other value uses its
		/// enum name, which that handler parses. Assign is added even when its drop-down ends up
		/// empty.
		/// </summary>
		void SetupModulationsContextMenu() {
			m_cmsModulation.Items.Clear();

			var assignItem = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Assign");
			var assignButtonList = new List<GameSynthToolStripDropDownButton>();

			foreach(VoiceFXParameter.Modulations modulation in Enum.GetValues(typeof(VoiceFXParameter.Modulations))) {
				if(modulation == VoiceFXParameter.Modulations.None || modulation == ModulationSource)
					continue;

				string text = Enum.GetName(typeof(VoiceFXParameter.Modulations),modulation);
				switch(modulation) {
					case VoiceFXParameter.Modulations.SketchPad_Pressure:
						text = "SketchPad Pressure";
						break;
					case VoiceFXParameter.Modulations.SketchPad_X:
						text = "SketchPad X-Axis";
						break;
					case VoiceFXParameter.Modulations.SketchPad_Y:
						text = "SketchPad Y-Axis";
						break;
				}

				var btn = GetToolStripDropDownItemFromType<GameSynthToolStripDropDownButton>(text);
				btn.Click += tsddbAssignModulation_Click;
				assignButtonList.Add(btn);
			}

			assignButtonList.ForEach(btn => btn.Width = assignButtonList.Max(btnWM => btnWM.Width));

			var dropDown = new GameSynthToolStripDropDown();
			dropDown.Items.AddRange(assignButtonList.ToArray());
			assignItem.DropDown = dropDown;
			assignItem.Width += assignItem.Height;
			m_cmsModulation.Items.Add(assignItem);

			if(m_modulationSource != VoiceFXParameter.Modulations.None) {
				var unassignItem = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Unassign");
				unassignItem.Click += unassignModulation_Click;
				m_cmsModulation.Items.Add(unassignItem);
			}

			GUIUtils.AdjustmentContextMenuStripSize(m_cmsModulation,false);
		}

		void UnsubscribeModulationsContextMenu() {
			foreach(object item in m_cmsModulation.Items) {
				var menuItem = item as NewGameSynthToolStripMenuItem;
				if(menuItem == null)
					continue;

				if(menuItem.Text == "Unassign") {
					menuItem.Click -= unassignModulation_Click;
				} else if(menuItem.Text == "Assign") {
					foreach(object subItem in menuItem.DropDown.Items) {
						var btn = subItem as GameSynthToolStripDropDownButton;
						if(btn != null)
							btn.Click -= tsddbAssignModulation_Click;
					}
				}
			}
		}

		/// <summary>
		/// Creates an item with AutoSize off so the measured text width and the fixed 20-pixel
		/// height are kept.
		/// </summary>
		T GetToolStripDropDownItemFromType<T>(string text) where T : ToolStripDropDownItem, new() {
			T item = new T();
			item.Text = text;
			item.AutoSize = false;
			item.Size = TextRenderer.MeasureText(item.Text,item.Font);
			item.Height = 20;
			return item;
		}
		#endregion

		#region other methods

		/// <summary>
		/// Refuses with a message unless the engine is Idle, and returns silently when the same
		/// name is already assigned; otherwise it stores the name, assigns it in the patch under
		/// this parameter's key, raises AssignedAutomationCurve and repaints. Drops and the Assign
		/// menu both come through here.
		/// </summary>
		public void AssignAutomationCurve(string automationCurveName) {
			if(Globals.Playback.EngineMode != Playback.Mode.Idle) {
				GameSynthMessageBox.Show(this,"You cannot add an automation curve while playing."
					,"Unable to do it",GameSynthMessageBox.Buttons.Ok,GameSynthMessageBox.Types.Message);
				return;
			}

			if(m_assignDestinationAutomationCurveName == automationCurveName)
				return;

			m_assignDestinationAutomationCurveName = automationCurveName;
			Globals.Patch.AutomationCurve_Assign(automationCurveName,ParameterName,ParameterPrefix,ParameterInstanceCount);

			if(AssignedAutomationCurve != null)
				AssignedAutomationCurve(this);

			m_btnAutomationCurve.Refresh();
		}

		/// <summary>
		/// Assign a Meta Parameter to this parameter.
		/// </summary>
		/// <param name="metaParameterName">A string of a Meta Parameter name</param>
		public void AssignMetaParameter(string metaParameterName) {
			if(Globals.Playback.EngineMode != Playback.Mode.Idle) {
				GameSynthMessageBox.Show(this,"You cannot add a meta-parameter while playing."
					,"Unable to do it",GameSynthMessageBox.Buttons.Ok,GameSynthMessageBox.Types.Message);
				return;
			}

			// A name already in the list returns without touching the patch or raising the event.
			if(m_assignDestinationMetaParameterNameList.Contains(metaParameterName))
				return;

			AssignMetaParameterHelper(metaParameterName);

			if(MetaParameterAssigned != null)
				MetaParameterAssigned(this);

			m_btnMetaParameter.Refresh();
		}

		/// <summary>
		/// Puts back the default button images, clears the stored name and the patch assignment,
		/// raises UnassinedAutomationCurve, and finally clears the rectangle flag, whose setter
		/// repaints the button.
		/// </summary>
		public void UnassignAutomationCurve() {
			//Automation Curve
			m_btnAutomationCurve.ForeHotImage = Resources.GSBTN_AutomationCurve_Hot;
			m_btnAutomationCurve.ForeNomalImage = Resources.GSBTN_AutomationCurve_Normal;
			m_btnAutomationCurve.ForePressedImage = Resources.GSBTN_AutomationCurve_Hot;

			m_assignDestinationAutomationCurveName = string.Empty;
			Globals.Patch.AutomationCurve_Unassign(ParameterName,ParameterPrefix,ParameterInstanceCount);

			if(UnassinedAutomationCurve != null)
				UnassinedAutomationCurve(this);

			DrawAutomationCurveRectangle = false;
		}

		/// <summary>
		/// The name must be in the local list; otherwise a NullReferenceException is thrown. The
		/// default images come back only once no meta-parameter remains, and MetaParameterAssigned
		/// is raised for unassignment too.
		/// </summary>
		public void UnassignMetaParameter(string metaParameterName) {
			if(!m_assignDestinationMetaParameterNameList.Contains(metaParameterName))
				throw new NullReferenceException();

			UnassignMetaParameterHelper(metaParameterName);

			if(m_assignDestinationMetaParameterNameList.Count == 0) {
				m_btnMetaParameter.ForeHotImage = Resources.GSBTN_MetaParameter_Hot;
				m_btnMetaParameter.ForeNomalImage = Resources.GSBTN_MetaParameter_Normal;
				m_btnMetaParameter.ForePressedImage = Resources.GSBTN_MetaParameter_Hot;
			}

			if(MetaParameterAssigned != null)
				MetaParameterAssigned(this);

			DrawMetaParameterRectangle = false;
		}

		/// <summary>
		/// To do when a new automation curve assigned.
		/// </summary>
		public void AutomationCurveAssignedAction() {

		}

		/// <summary>
		/// To do when the automation curve unassigned.
		/// </summary>
		public void AutomationCurveUnassignedAction() {

		}

		/// <summary>
		/// To do when a Meta Parameter assigned.
		/// </summary>
		public void MetaParameterAssignedAction() {

		}

		/// <summary>
		/// Set the value of the slider with real number.
		/// </summary>
		/// <param name="value">the real number of type float</param>
		public void SetRealValue(float value) {
			m_slider.DisplayValue = value;
		}

		/// <summary>
		/// Set the range of this slider.
		/// </summary>
		/// <param name="min">the lower bound</param>
		/// <param name="max">the upper bound</param>
		public void SetRealValueRange(float min,float max) {
			m_slider.SetRange(min,max);
		}

		/// <summary>
		/// Sets the range and puts both random bounds at half the span, for example min 0 and max
		/// 10 gives SetRandomRange(5, 5).
		/// </summary>
		public void SetRealRange(float min,float max) {
			m_slider.SetRange(min,max);
			m_slider.SetRandomRange((max - min) / 2,(max - min) / 2);
		}

		/// <summary>
		/// Zero on both sides leaves no random spread.
		/// </summary>
		public void DisabledRandomRange() {
			m_slider.SetRandomRange(0f,0);
		}

		/// <summary>
		/// Integer mode truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
		/// </summary>
		public float GetValue() {
			float val = m_slider.DisplayValue;
			if(!m_bIsInteger)
				return val;

			return (int)val;
		}

		/// <summary>
		/// Writes the value through SetRealValue and the parameter's RandomRange straight to the
		/// slider.
		/// </summary>
		public void SetValueFromParameter(NumberParameter param) {
			SetRealValue((float)param.Value);
			m_slider.RandomValue = param.RandomRange;
		}

		public void SetCustomText(string text) {
			m_lblValue.Text = text;
		}

		public void RaiseValueChanged() {
			m_slider.RaiseValueChanged();
		}

		/// <summary>
		/// True shows "∞" alone, without the unit. False reformats either the slider's value or the
		/// given override; the LogDB branch here writes "-∞" directly followed by the unit, while
		/// the other formatting paths put a space between.
		/// </summary>
		public void ShowInfinitySymbol(bool showSymbol,float? alternativeDisplayValue = null) {
			if(showSymbol) {
				m_lblValue.Text = "∞";
				return;
			}

			float val = m_slider.DisplayValue;
			if(alternativeDisplayValue != null)
				val = (float)alternativeDisplayValue;

			if(m_slider.DisplayValueScale == NumberParameter.Scale.LogDB && val <= -96f) {
				m_lblValue.Text = "-∞" + m_unit;
			} else if(!m_bIsInteger) {
				m_lblValue.Text = val.ToString("0.00") + " " + m_unit;
			} else {
				m_lblValue.Text = val.ToString("0") + " " + m_unit;
			}
		}

		/// <summary>
		/// With the designer layout the slider goes from the button's left edge 0 to the label's
		/// right edge 52 + 98 = 150, giving a width of 150.
		/// </summary>
		public void FitSlider() {
			m_slider.Left = m_btnAutomationCurve.Left;
			m_slider.Width = m_lblValue.Right - m_slider.Left;
		}

		/// <summary>
		/// Opens the text box the same way a label click does, so OnLoad must have run.
		/// </summary>
		public void ShowNumericTextBox() {
			m_lblValue_Click(null,EventArgs.Empty);
		}

		/// <summary>
		/// Only hides the panel; the source and amount stay, and m_slider_Paint still draws the
		/// band if a source is set.
		/// </summary>
		public void DisableMoudlation() {
			m_pnlModulationCircle.Visible = false;
		}

		/// <summary>
		/// Each call adds another subscription, so calling twice forwards each paint twice.
		/// </summary>
		public void HandlingSliderDisableValueAreaPaintEvent() {
			m_slider.DisableValueAreaPaint += m_slider_DisableValueAreaPaint;
		}

		public void HandlingSliderDisableRandomRangePaintEvent() {
			m_slider.DisableRandomRangePaint += m_slider_DisableRandomRangePaint;
		}

		public void ChangeValueLabelVisible(bool visible) {
			m_lblValue.Visible = visible;
		}

		/// <summary>
		/// Clears only this panel's state and images; the patch keeps its assignments. The name
		/// list is replaced, not cleared.
		/// </summary>
		public void ResetAutomationCurveAndMetaParameters() {
			m_assignDestinationAutomationCurveName = string.Empty;
			m_assignDestinationMetaParameterNameList = new List<string>();

			m_btnAutomationCurve.ForeHotImage = Resources.GSBTN_AutomationCurve_Hot;
			m_btnAutomationCurve.ForeNomalImage = Resources.GSBTN_AutomationCurve_Normal;
			m_btnAutomationCurve.ForeHotImage = Resources.GSBTN_AutomationCurve_Hot;

			m_btnMetaParameter.ForeHotImage = Resources.GSBTN_MetaParameter_Hot;
			m_btnMetaParameter.ForeNomalImage = Resources.GSBTN_MetaParameter_Normal;
			m_btnMetaParameter.ForePressedImage = Resources.GSBTN_MetaParameter_Hot;
		}

		/// <summary>
		/// Adds the name locally before looking the meta-parameter up, so a missing meta-parameter
		/// throws with the name already in the list. A variation is added only when none matches
		/// this parameter's key; then the patch is marked modified and the meta-parameter written
		/// back.
		/// </summary>
		void AssignMetaParameterHelper(string metaParameterName) {
			m_assignDestinationMetaParameterNameList.Add(metaParameterName);

			MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(metaParameterName);
			if(metaParameter == null)
				throw new NullReferenceException();

			if(!metaParameter.Variations.Any(variation => variation.ParameterName == ParameterName
				&& variation.ParameterPrefix == ParameterPrefix && variation.InstanceCount == ParameterInstanceCount)) {
				metaParameter.Variations.Add(ParameterVariation.GetDefault(ParameterName,ParameterPrefix,ParameterInstanceCount));
				Globals.Patch.IsModified = true;
				Globals.Patch.MetaParameter_Set(metaParameterName,metaParameter);
			}
		}

		/// <summary>
		/// Removes the single matching variation, and Single throws if more than one matches. The
		/// name is taken out of the local list even when no variation matched.
		/// </summary>
		void UnassignMetaParameterHelper(string metaParameterName) {
			MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(metaParameterName);
			if(metaParameter == null)
				throw new NullReferenceException();

			if(metaParameter.Variations.Exists(pv => pv.InstanceCount == ParameterInstanceCount
				&& pv.ParameterName == ParameterName && pv.ParameterPrefix == ParameterPrefix)) {
				ParameterVariation variation = metaParameter.Variations.Single(pv => pv.InstanceCount == ParameterInstanceCount
					&& pv.ParameterName == ParameterName && pv.ParameterPrefix == ParameterPrefix);
				metaParameter.Variations.Remove(variation);
				Globals.Patch.IsModified = true;
				Globals.Patch.MetaParameter_Set(metaParameterName,metaParameter);
			}

			m_assignDestinationMetaParameterNameList.Remove(metaParameterName);
		}
		#endregion

		#region eventhandlers

		#region buttons event handler

		void m_btnAutomationCurve_Click(object sender,EventArgs e) {
			//If automation curve has assigned to this slider
			if(m_assignDestinationAutomationCurveName != string.Empty)
				GUIUtils.ShowAutomationCurveEditForm(this,AssignDestinationAutomationCurveName);
		}

		/// <summary>
		/// Draws nothing without a loaded patch. A name that resolves to a curve gets the tinted
		/// image for its ColorIndex; otherwise the dark image is drawn.
		/// </summary>
		void m_btnAutomationCurve_ExtraPaint(GameSynthButton sender,PaintEventArgs e) {
			if(Globals.Patch == null)
				return;

			AutomationCurve curve = Globals.Patch.AutomationCurve_Get(m_assignDestinationAutomationCurveName);
			if(curve != null)
				e.Graphics.DrawImage(m_s_automationCurveImages[curve.ColorIndex],sender.ClientRectangle);
			else
				e.Graphics.DrawImage(Resources.GSBTN_AutomationCurve_A_Dark,sender.ClientRectangle);
		}

		/// <summary>
		/// Accepts only string data whose text contains the enum name of the AutomationCurve kind.
		/// </summary>
		void m_btnAutomationCurve_DragEnter(object sender,DragEventArgs e) {
			if(e.Data.GetDataPresent(typeof(string))) {
				if(((string)e.Data.GetData(typeof(string))).Contains(PatchInfoPanel.ItemKind.AutomationCurve.ToString())) {
					e.Effect = DragDropEffects.Copy;
				}else {
					e.Effect = DragDropEffects.None;
				}
			} else {
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Removes every occurrence of the kind name plus a space, so "AutomationCurve Curve1"
		/// becomes "Curve1", which then goes through AssignAutomationCurve and its playback check.
		/// </summary>
		void m_btnAutomationCurve_DragDrop(object sender,DragEventArgs e) {
			string droppedString = (string)e.Data.GetData(typeof(string));
			droppedString = droppedString.Replace(PatchInfoPanel.ItemKind.AutomationCurve.ToString() + " ",string.Empty);

			AssignAutomationCurve(droppedString);
		}

		/// <summary>
		/// Opens the edit form with every assigned meta-parameter name, and does nothing when none
		/// is assigned.
		/// </summary>
		void m_btnMetaParameter_Click(object sender,EventArgs e) {
			if(m_assignDestinationMetaParameterNameList.Count == 0)
				return;

			GUIUtils.ShowMetaParameterEditForm(this,AssignDestinationMetaParameters.ToArray());
		}

		/// <summary>
		/// A single assigned name that no longer resolves in the patch draws no overlay at all.
		/// </summary>
		void m_btnMetaParameter_ExtraPaint(GameSynthButton sender,PaintEventArgs e) {
			if(Globals.Patch == null)
				return;

			if(m_assignDestinationMetaParameterNameList == null)
				return;

			if(m_assignDestinationMetaParameterNameList.Count > 1)
				e.Graphics.DrawImage(Resources.GSBTN_MetaParameter_M_Light,sender.ClientRectangle);
			else if(m_assignDestinationMetaParameterNameList.Count == 1) {
				MetaParameter met = Globals.Patch.MetaParameter_Get(m_assignDestinationMetaParameterNameList.First());
				if(met != null)
					e.Graphics.DrawImage(m_s_metaParameterImages[met.ColorIndex],sender.ClientRectangle);
			} else
				e.Graphics.DrawImage(Resources.GSBTN_MetaParameter_M_Dark,sender.ClientRectangle);
		}

		void m_btnMetaParameter_DragEnter(object sender,DragEventArgs e) {
			if(e.Data.GetDataPresent(typeof(string))) {
				if(((string)e.Data.GetData(typeof(string))).Contains(PatchInfoPanel.ItemKind.MetaParameter.ToString())) {
					e.Effect = DragDropEffects.Copy;
				} else {
					e.Effect = DragDropEffects.None;
				}
			} else {
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Strips the MetaParameter kind name plus a space the same way, then assigns through
		/// AssignMetaParameter.
		/// </summary>
		void m_btnMetaParameter_DragDrop(object sender,DragEventArgs e) {
			string droppedString = (string)e.Data.GetData(typeof(string));
			droppedString = droppedString.Replace(PatchInfoPanel.ItemKind.MetaParameter.ToString() + " ",string.Empty);

			AssignMetaParameter(droppedString);
		}

		/// <summary>
		/// Centers a 14-pixel dot: on a 23 by 23 panel x and y are 23 / 2 - 7 = 4.
		/// </summary>
		void m_pnlModulationCircle_Paint(object sender,PaintEventArgs e) {
			int x = m_pnlModulationCircle.Width / 2 - 7;
			int y = m_pnlModulationCircle.Height / 2 - 7;
			VoiceFXModulationsExt.DrawDot(m_modulationSource,e,new Point(x,y),14);

			// The focus frame is drawn inside the panel, 22 by 22 on a 23-pixel panel.
			if(m_pnlModulationCircle.Focused) {
				using(Pen pen = new Pen(Color.White,1f)) {
					pen.DashStyle = DashStyle.Dot;


					e.Graphics.SmoothingMode = SmoothingMode.Default;
					e.Graphics.DrawRectangle(pen,0,0,m_pnlModulationCircle.Width - 1,
					m_pnlModulationCircle.Height - 1);
				}
			}
		}

		/// <summary>
		/// Focusing here lets the panel show its focus frame; a left press starts a drag from the
		/// current amount.
		/// </summary>
		void m_pnlModulationCircle_MouseDown(object sender,MouseEventArgs e) {
			m_pnlModulationCircle.Focus();

			if(e.Button == MouseButtons.Left) {
				m_tempModulationValue = m_modulationAmount;
				m_bUpdateModulationAmount = true;
			}
		}

		//Update modulation amount
		void m_pnlModulationCircle_MouseMove(object sender,MouseEventArgs e) {

			// Without a source the amount cannot be dragged.
			if(m_modulationSource == VoiceFXParameter.Modulations.None)
				return;

			if(e.Button == MouseButtons.Left && m_bUpdateModulationAmount) {
				float value = m_tempModulationValue;

				// Only movement past the panel's top or bottom edge counts, 150 pixels per 1.0.
				// With a baseline of 0.2, y = -30 gives 0.4; on a 23-pixel panel y = 53 gives 0.2
				// - 30 / 150 = 0.0. Back inside the panel the amount returns to the baseline, and
				// the result is clamped to 0 to 1.
				if(e.Y < 0) {
					value = m_tempModulationValue + (Math.Abs(e.Y) / 150f);
				} else if(e.Y > m_pnlModulationCircle.Height) {
					value = m_tempModulationValue - ((e.Y - m_pnlModulationCircle.Height) / 150f);
				}

				ModulationAmount = Math.Max(0,Math.Min(1,value));
				m_slider.Invalidate();
			}
		}

		/// <summary>
		/// Ends the drag and moves the baseline to the final amount.
		/// </summary>
		void m_pnlModulationCircle_MouseUp(object sender,MouseEventArgs e) {
			if(e.Button == MouseButtons.Left) {
				m_bUpdateModulationAmount = false;

				m_tempModulationValue = m_modulationAmount;
				m_slider.Invalidate();
			}
		}

		/// <summary>
		/// Accepts data of the Modulations type with whatever effect the source allows.
		/// </summary>
		void m_pnlModulationCircle_DragEnter(object sender,DragEventArgs e) {
			if(e.Data.GetDataPresent(typeof(VoiceFXParameter.Modulations)))
				e.Effect = e.AllowedEffect;
		}

		/// <summary>
		/// The engine must be Idle; the dropped enum value then goes through ModulationSource,
		/// which raises ModulationSourceChanged.
		/// </summary>
		void m_pnlModulationCircle_DragDrop(object sender,DragEventArgs e) {
			if(e.Data.GetDataPresent(typeof(VoiceFXParameter.Modulations))
				&& e.Effect == e.AllowedEffect) {

				if(Globals.Playback.EngineMode != Playback.Mode.Idle) {
					GameSynthMessageBox.Show(m_pnlModulationCircle,MESSAGE_UNABLE_TO_ASSIGN_MODULATION,
						"Unable to do it",GameSynthMessageBox.Buttons.Ok,GameSynthMessageBox.Types.Message);
					return;
				}

				ModulationSource = (VoiceFXParameter.Modulations)e.Data.GetData(typeof(VoiceFXParameter.Modulations));

				m_pnlModulationCircle.Invalidate();
				m_slider.Invalidate();
			}
		}
		#endregion

		#region Slider event handler

		/// <summary>
		/// Sets the label text, then raises ValueChanged and ValueChangedWithFlag with false. On
		/// the LogDB scale -100 shows as "-∞ " plus the unit; otherwise 1.234 shows as "1.23" or,
		/// in integer mode, "1", each followed by a space and the unit.
		/// </summary>
		void m_slider_ValueChanged(GameSynthRandomRangeSlider sender
			,float value,float randomMin,float randomMax) {

			if(GetDisplayValue != null)
				//Callback for value text
				m_lblValue.Text = GetDisplayValue(this,value);
			else if(sender.DisplayValueScale == NumberParameter.Scale.LogDB && value <= -96f) {
				m_lblValue.Text = "-∞ " + m_unit;
			} else if(!m_bIsInteger) {
				m_lblValue.Text = value.ToString("0.00") + " " + m_unit;
			} else {
				m_lblValue.Text = value.ToString("0") + " " + m_unit;
			}

			if(ValueChanged != null)
				ValueChanged(this,value,randomMin,randomMax);

			if(ValueChangedWithFlag != null) {
				ValueChangedWithFlag(this,value,false);
			}
		}

		/// <summary>
		/// Leaves the label alone and forwards the change with the flag true.
		/// </summary>
		void m_slider_RandomRangeChanged(GameSynthRandomRangeSlider sender
			,float value,float randomMin,float randomMax) {

			if(ValueChanged != null)
				ValueChanged(this,value,randomMin,randomMax);

			if(ValueChangedWithFlag != null) {
				ValueChangedWithFlag(this,value,true);
			}
		}

		/// <summary>
		/// Modifiers must equal Shift exactly, so Ctrl+Shift+Enter falls to the else branch and
		/// opens the text box. Shift+Enter opens the slider's precise random-range form only when
		/// the slider has a random range.
		/// </summary>
		void m_slider_KeyDown(object sender,KeyEventArgs e) {
			if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Return) {
				if(e.Modifiers == Keys.Shift) {
					if(m_slider.HasRandomRange)
						m_slider.ShowMorePreciselyRandomRangeSettingForm();
				} else {
					m_lblValue_Click(null,EventArgs.Empty);
					// Set after the click handler, even when the text box was already shown and
					// the handler returned early.
					m_bTextBoxFromSlider = true;
				}
			}
		}

		/// <summary>
		/// Draws a 2-pixel bar in the source's color from InnerValue minus amount to InnerValue
		/// plus amount, clamped to 0 to 1. With inner 0.7 and amount 0.5 the bar spans 0.2 to 1.0,
		/// and on a 22-pixel slider it sits at y 15.
		/// </summary>
		void m_slider_Paint(object sender,PaintEventArgs e) {
			if(m_modulationSource == VoiceFXParameter.Modulations.None)
				return;

			float minValue = Math.Max(0,m_slider.InnerValue - m_modulationAmount);
			float maxValue = Math.Min(1,m_slider.InnerValue + m_modulationAmount);
			Rectangle rect = m_slider.GetRandomValueAreaRectangle(minValue,maxValue);
			rect.X += 1;
			rect.Y = m_slider.Height - 7;
			rect.Height = 2;

			using(SolidBrush brush = new SolidBrush(VoiceFXModulationsExt.GetColor(m_modulationSource)))
				e.Graphics.FillRectangle(brush,rect);
		}

		void m_slider_DisableThumbPaint(GameSynthRandomRangeSlider sender,
			Graphics g,RectangleF clipRectangle) {

			if(DisableThumbPaint != null)
				DisableThumbPaint(this,sender,g,clipRectangle);
		}

		void m_slider_DisableValueAreaPaint(GameSynthRandomRangeSlider sender,
			Graphics g,RectangleF clipRectangle) {

			if(DisableValueAreaPaint != null)
				DisableValueAreaPaint(this,sender,g,clipRectangle);
		}

		void m_slider_DisableRandomRangePaint(GameSynthRandomRangeSlider sender,
			Graphics g,RectangleF clipRectangle) {

			if(DisableRandomRangePaint != null)
				DisableRandomRangePaint(this,sender,g,clipRectangle);
		}
		#endregion

		#region textbox event handler

		/// <summary>
		/// Value raises this on every set, including arrow-key steps, so the slider follows each
		/// change while typing is committed.
		/// </summary>
		void m_numericTextBox_ValueChanged(NumericTextBox sender) {
			SetRealValue((float)sender.Value);
		}

		/// <summary>
		/// Removes the box from whichever parent holds it, the panel or a container chosen by a
		/// NumericTextBoxParentChanged handler, and shows the label again.
		/// </summary>
		void m_numericTextBox_EndOfKeyInput(NumericTextBox sender) {
			if(m_numericTextBox.Parent != null) {
				m_numericTextBox.Parent.Controls.Remove(m_numericTextBox);
			}

			m_lblValue.Visible = true;

			if(m_bTextBoxFromSlider) {
				m_slider.Focus();
				m_bTextBoxFromSlider = false;
			}
		}
		#endregion

		#region context menu stripEventHandler
		/// <summary>
		/// Cancels the menu when the patch has no curves; if the only curve is the assigned one,
		/// the menu holds just Unassign.
		/// </summary>
		void m_cmsAutomationCurve_Opening(object sender,CancelEventArgs e) {
			if(Globals.Patch.AutomationCurve_GetNumber() == 0) {
				e.Cancel = true;
				return;
			}

			SetupAutomationCurveContextMenu();
		}

		/// <summary>
		/// The button's text is the curve name, so it is assigned as is.
		/// </summary>
		void tsddbAssignCurve_Click(object sender,EventArgs e) {
			var btn = sender as GameSynthToolStripDropDownButton;
			if(btn != null) {
				AssignAutomationCurve(btn.Text);
			}
		}

		void unassignItem_Click(object sender,EventArgs e) {
			UnassignAutomationCurve();
		}

		/// <summary>
		/// Cancels when the patch has no meta-parameters, otherwise rebuilds the lists.
		/// </summary>
		void m_cmsMetaParameter_Opening(object sender,CancelEventArgs e) {
			if(Globals.Patch.MetaParameter_GetNumber() == 0) {
				e.Cancel = true;
				return;
			}
			SetupMetaParameterContextMenu();
		}

		/// <summary>
		/// The button's text is the meta-parameter name; UnassignMetaParameter throws if it is not
		/// in the local list.
		/// </summary>
		void tsddbUnassignMetaParam_Click(object sender,EventArgs e) {
			var btn = sender as GameSynthToolStripDropDownButton;
			if(btn != null) {
				UnassignMetaParameter(btn.Text);
			}
		}

		void tsddbAssignMetaParam_Click(object sender,EventArgs e) {
			var btn = sender as GameSynthToolStripDropDownButton;
			if(btn != null) {
				AssignMetaParameter(btn.Text);
			}
		}

		/// <summary>
		/// Assigns every meta-parameter not yet in the list through the helper, so there is no
		/// playback check and no per-name event; MetaParameterAssigned is raised once at the end.
		/// </summary>
		void assignToAllMetaParameter_Click(object sender,EventArgs e) {
			var metaParamNames = Globals.Patch.MetaParameter_GetNames();
			foreach(var metaParamName in metaParamNames) {
				if(!m_assignDestinationMetaParameterNameList.Contains(metaParamName))
					AssignMetaParameterHelper(metaParamName);
			}

			m_btnMetaParameter.ForeHotImage = Resources.GSBTN_MetaParameter_Hot;
			m_btnMetaParameter.ForeNomalImage = Resources.GSBTN_MetaParameter_Normal;
			m_btnMetaParameter.ForePressedImage = Resources.GSBTN_MetaParameter_Pressed;

			if(MetaParameterAssigned != null)
				MetaParameterAssigned(this);
		}

		/// <summary>
		/// Unassigns every listed name through the helper, resets the images only if the list ends
		/// up empty, clears the rectangle flag and raises MetaParameterAssigned once.
		/// </summary>
		void unassignToAllMetaParameter_Click(object sender,EventArgs e) {
			var metaParamNames = Globals.Patch.MetaParameter_GetNames();
			foreach(var metaParamName in metaParamNames) {
				if(m_assignDestinationMetaParameterNameList.Contains(metaParamName))
					UnassignMetaParameterHelper(metaParamName);
			}

			if(m_assignDestinationMetaParameterNameList.Count == 0) {
				m_btnMetaParameter.ForeHotImage = Resources.GSBTN_MetaParameter_Hot;
				m_btnMetaParameter.ForeNomalImage = Resources.GSBTN_MetaParameter_Normal;
				m_btnMetaParameter.ForePressedImage = Resources.GSBTN_MetaParameter_Hot;
			}

			DrawMetaParameterRectangle = false;
			if(MetaParameterAssigned != null)
				MetaParameterAssigned(this);
		}

		/// <summary>
		/// Hooked to both GotFocus and LostFocus, so the dotted focus frame is drawn and removed.
		/// </summary>
		void M_pnlModulationCircle_GotFocus(object sender,EventArgs e) {
			m_pnlModulationCircle.Invalidate(false);
		}

		NewGameSynthContextMenuStrip m_cmsModulation;

		/// <summary>
		/// Never cancelled, so the Assign item always appears.
		/// </summary>
		void m_cmsModulation_Opening(object sender,CancelEventArgs e) {
			SetupModulationsContextMenu();
		}

		/// <summary>
		/// Maps the three SketchPad texts back to their values; any other text must be an enum name
		/// for Enum.Parse, which is how SetupModulationsContextMenu builds it.
		/// </summary>
		void tsddbAssignModulation_Click(object sender,EventArgs e) {
			var btn = sender as GameSynthToolStripDropDownButton;
			if(btn != null) {
				if(Globals.Playback.EngineMode != Playback.Mode.Idle) {
					GameSynthMessageBox.Show(m_pnlModulationCircle,MESSAGE_UNABLE_TO_ASSIGN_MODULATION,
						"Unable to do it",GameSynthMessageBox.Buttons.Ok,GameSynthMessageBox.Types.Message);
					return;
				}

				switch(btn.Text) {
					case "SketchPad X-Axis":
						ModulationSource = VoiceFXParameter.Modulations.SketchPad_X;
						break;
					case "SketchPad Y-Axis":
						ModulationSource = VoiceFXParameter.Modulations.SketchPad_Y;
						break;
					case "SketchPad Pressure":
						ModulationSource = VoiceFXParameter.Modulations.SketchPad_Pressure;
						break;
					default:
						ModulationSource = (VoiceFXParameter.Modulations)Enum.Parse(typeof(VoiceFXParameter.Modulations),
							btn.Text);
						break;
				}
			}
		}

		/// <summary>
		/// Goes through the setter, so ModulationSourceChanged fires and the band under the slider
		/// disappears.
		/// </summary>
		void unassignModulation_Click(object sender,EventArgs e) {
			if(Globals.Playback.EngineMode != Playback.Mode.Idle) {
				GameSynthMessageBox.Show(m_pnlModulationCircle,MESSAGE_UNABLE_TO_UNASSIGN_MODULATION,
					"Unable to do it",GameSynthMessageBox.Buttons.Ok,GameSynthMessageBox.Types.Message);
				return;
			}

			ModulationSource = VoiceFXParameter.Modulations.None;
		}

		/// <summary>
		/// Does nothing while the box is already shown. It rebuilds the box if integer mode
		/// changed, loads the slider value (DisplayValue 4.8 becomes 4 in integer mode), matches
		/// the label geometry minus the unit width, lets a subscriber place it or adds it here,
		/// then focuses it and brings it in front of the label.
		/// </summary>
		void m_lblValue_Click(object sender,EventArgs e) {
			if(m_numericTextBox.Parent != null)
				return;

			if(m_numericTextBox.IsInteger != IsInteger)
				SetupNumericTextBox();

			m_numericTextBox.Value = (IsInteger) ? (int)m_slider.DisplayValue : m_slider.DisplayValue;
			m_numericTextBox.Size = m_lblValue.Size;
			m_numericTextBox.Location = m_lblValue.Location;

			if(m_unit != string.Empty) {
				m_numericTextBox.Width -= TextRenderer.MeasureText(m_unit,m_numericTextBox.Font).Width;
			} else {
				m_numericTextBox.Width -= 2;
				m_numericTextBox.Left -= 1;
			}

			if(NumericTextBoxParentChanged != null) {
				NumericTextBoxParentChanged(this,m_numericTextBox);
			} else {
				Controls.Add(m_numericTextBox);
				
			}
			m_numericTextBox.Focus();
			m_numericTextBox.BringToFront();
		}
		#endregion
		#endregion

		#region controls

		#region custome control NumericTextBox
		/// <summary>
		/// TextBoxex that accepted only number in it.
		/// </summary>
		public class NumericTextBox:TextBox {
			
			/// <summary>
			/// ValueChanged fires from the Value setter; EndOfKeyInput fires on Enter and on losing
			/// focus.
			/// </summary>
			public  delegate void NumericTextBoxEventHandler(NumericTextBox sender);
			public event NumericTextBoxEventHandler ValueChanged;
			public event NumericTextBoxEventHandler EndOfKeyInput;


			/// <summary>
			/// Both separators are allowed so CheckValue can turn either one into the current
			/// culture's decimal separator.
			/// </summary>
			char[] m_premitChars = new char[] { '1','2','3','4','5','6','7','8','9'
				,'0','-','.',','
			};
			
			/// <summary>
			/// After any Value set it lies within Minimum to Maximum, which start at 0 and 100.
			/// </summary>
			double m_value;
			
			double m_valueMaximum = 100;
			
			double m_valueMinimum;
			
			/// <summary>
			/// AcceptsReturn lets Enter reach OnChar as a character.
			/// </summary>
			public NumericTextBox() : base() {
				this.AcceptsReturn = true;
				this.Increment = 1;
				this.Digits = 2;
			}

			

			/// <summary>
			/// If true, The value NumericTextBox holds is integer type, otherwise false.
			/// </summary>
			public bool IsInteger { get; set; }

			/// <summary>
			/// The number of digits after the decimal point
			/// </summary>
			public int Digits { get; set; }

			

			/// <summary>
			/// Get or set the value the NumericTextBox will increase or decrease when 
			/// the Up or Down key down
			/// </summary>
			public double Increment { get; set; }

			/// <summary>
			/// Get or set the maximum
			/// </summary>
			public double Maximum {
				// Clamps the stored number but neither updates the text nor raises ValueChanged.
				get { return m_valueMaximum; }
				set {
					this.m_valueMaximum = value;
					//m_value should be less or same to the maximum value.
					m_value = Math.Min(m_valueMaximum,m_value);
				}
			}

			/// <summary>
			/// Get or set the minimum
			/// </summary>
			public double Minimum {
				get { return m_valueMinimum; }
				set {
					m_valueMinimum = value;
					//m_value should be more or same to the minimum value.
					m_value = Math.Max(m_valueMinimum,m_value);
				}
			}

			/// <summary>
			/// Get or set the value of NumericTextBox
			/// </summary>
			public double Value {
				get { return m_value; }
				set {
					// Clamps first, then rounds to 0 or Digits places with .NET's default to-even
					// rounding, so 2.5 becomes 2 in integer mode. With maximum 10, setting 12.345
					// gives 10 and the text "10.00"; setting 3.456 gives 3.46.
					m_value = Math.Max(m_valueMinimum,Math.Min(m_valueMaximum,value));
					//Round value to integer (if IsInteger) or to Digits digits after the decimal point.
					m_value = Math.Round(m_value,IsInteger ? 0 : Digits);

					//Set text to NumericTextBox
					//If this NumericTextBox is for integer
					if(IsInteger)
						this.Text = m_value.ToString(System.Globalization.CultureInfo.CurrentCulture);
					//If this NumericTextBox is for real-number
					//Clamping text to two digit after the decimal point.
					else
						this.Text = m_value.ToString("0.00").ToString(System.Globalization.CultureInfo.CurrentCulture);

					// Raised even when the value did not change.
					if(ValueChanged != null)
						ValueChanged(this);
				}
			}


			/// <summary>
			/// Character messages go through OnChar first and are dropped when it marks them
			/// handled; paste messages are replaced by the filtered OnPaste and never reach the
			/// base TextBox. m_premitChars is never empty, so both filters always run.
			/// </summary>
			protected override void WndProc(ref System.Windows.Forms.Message m) {
				switch(m.Msg) {
					//OnChar
					case 0x102:
					if(m_premitChars != null && m_premitChars.Length > 0) {
						KeyPressEventArgs e = new KeyPressEventArgs((char)m.WParam.ToInt32());
						this.OnChar(e);
						if(e.Handled)
							return;
					}
					break;
					//OnPaste
					case 0x0302:
					if(m_premitChars != null && m_premitChars.Length > 0) {
						this.OnPaste();
						return;
					}
					break;
				}
					
				base.WndProc(ref m);
			}

			/// <summary>
			/// Commits the typed text before raising EndOfKeyInput, which the panel uses to remove
			/// the box.
			/// </summary>
			protected override void OnLostFocus(EventArgs e) {
				//Check and set value when the NumericTextBox lost focus.
				this.CheckValue();
				if(EndOfKeyInput != null)
					EndOfKeyInput(this);

				base.OnLostFocus(e);
			}

			/// <summary>
			/// Steps go through the Value setter, so they are clamped and rounded and raise
			/// ValueChanged. With Increment 0.1, maximum 1 and value 0.95, Up gives 1.05, clamped
			/// to 1.00.
			/// </summary>
			protected override void OnKeyDown(KeyEventArgs e) {
				if(e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) {
					e.Handled = true;
					this.Value = this.Value + ((e.KeyCode == Keys.Up) ? Increment : -Increment);
				}
				base.OnKeyDown(e);
			}

			/// <summary>
			/// Check pressed key
			/// </summary>
			/// <param name="e">the key event</param>
			void OnChar(KeyPressEventArgs e) {
				//If press a control key such Delete or Enter
				if(char.IsControl(e.KeyChar)) {
					// Backspace only edits; every other control character parses the text, which
					// rewrites it through the Value setter.
					if(e.KeyChar != '\u0008')
						this.CheckValue();

					// Enter is suppressed only when a handler exists, so without one it is passed
					// on to the base TextBox.
					if(e.KeyChar == '\r') {
						if(EndOfKeyInput != null) {
							e.Handled = true;
							EndOfKeyInput(this);
						}
					}
				} else {
					//Reject keys are not in premitChars
					if(!HasPremitChars(e.KeyChar))
						e.Handled = true;
				}
			}

			/// <summary>
			/// Check if the value in NumericTextBox is right number
			/// </summary>
			void CheckValue() {
				// Swaps the non-culture separator for the culture's one, for example "1.5" becomes
				// "1,5" when the separator is a comma. Text that still fails to parse, such as a
				// lone "-", leaves the value unchanged.
				string text = this.Text;
				
				if(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".") {
					text = text.Replace(",",System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				} else if(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",") {
					text = text.Replace(".",System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				}

				// Without AllowThousands, a leftover group separator makes TryParse fail. In that
				// case m_value keeps its number and the text stays as typed.
				double parsedValue;
				if(double.TryParse(text,
					System.Globalization.NumberStyles.AllowLeadingSign
					| System.Globalization.NumberStyles.AllowDecimalPoint,
					System.Globalization.CultureInfo.CurrentCulture,out parsedValue)) {
					this.Value = parsedValue;
				}

			}

			/// <summary>
			/// Check the char is in premit chars.
			/// </summary>
			/// <param name="target">the target char</param>
			bool HasPremitChars(char target) {
				for(int j = 0; j < m_premitChars.Length; j++) {
					if(target == m_premitChars[j])
						return true;
				}

				return false;
			}

			/// <summary>
			/// Process paste data from clip-board.
			/// </summary>
			void OnPaste() {
				// Inserts the clipboard text only if every character is permitted; otherwise the
				// selection is replaced by an empty string, which deletes it.
				object data = Clipboard.GetDataObject().GetData(DataFormats.Text);
				string value = data != null ? data.ToString() : null;

				if(value != null) {
					this.SelectedText = GetPremitedString(value);
				}
			}

			/// <summary>
			/// Get only char in premit chars from a string. If string has any other char except premit chars,
			/// Return string.Empty.
			/// </summary>
			/// <param name="target">The target string</param>
			/// <returns>Return the string that only has premit chars. If the targe string has any other char,
			/// return string.Empry</returns>
			string GetPremitedString(string target) {
				// "12.5" comes back unchanged, while "12 5" gives an empty string because the
				// space is not permitted.
				string strDigit = string.Empty;
				foreach(char c in target) {
					//If has premit chars
					if(HasPremitChars(c))
						strDigit += c.ToString();
					//If has any other char except premit chars.
					else
						return string.Empty;
				}

				return strDigit;
			}
		}
		#endregion
		#endregion

		#region Custom Event Handler

		/// <summary>
		/// Event signatures raised by this panel; each passes the panel itself as sender.
		/// </summary>
		public delegate void GameSynthVoiceFXSliderPanelEventHandler(GameSynthVoiceFXSliderPanel sender);
		public delegate void GameSynthVoiceFXSliderPanelNumericTextBoxHandler(GameSynthVoiceFXSliderPanel sender
			,NumericTextBox numericTextBox);
		public delegate void GameSynthVoiceFXSliderPanelRandomRangeSliderValueChangeEventHandler(GameSynthVoiceFXSliderPanel sender
			,float valule,float randomMin,float randomMax);
		public delegate void GameSynthVoiceFXSliderPanelSliderExtraPaintEventHandler(GameSynthVoiceFXSliderPanel sender
			,GameSynthRandomRangeSlider slider,Graphics g,RectangleF clipRectangle);
		public delegate void GameSynthVoiceFXSliderPanelValueChangeEventHandler(GameSynthVoiceFXSliderPanel sender,float value,
			bool randomRangeChanged);
		public delegate string GameSynthVoiceFXSliderPanelGetDisplayValueTextEventHandler(GameSynthVoiceFXSliderPanel sender,float value);

		#endregion
	}
}
