/*
 * Shows one numeric synth parameter as a name label, a value label, a random-range slider and two
 * buttons for automation curves and meta parameters. Slider changes are formatted into the value
 * label and forwarded through ValueChanged and ValueChangedWithFlag. Clicking the value label, or
 * pressing Enter on the slider, overlays a NumericTextBox on the label. Values typed into it are
 * pushed back to the slider, and the box is removed when input ends. Assignment methods keep a
 * local record of linked curve and meta-parameter names and, for some calls, update Globals.Patch
 * as well.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using GameSynth.Data;
using System.Globalization;

namespace GameSynth.Controls.Editor
{
	public partial class GameSynthSliderPanel : UserControl, IACMPControl
	{
		#region Events
		/// <summary>
		/// Raised for both value changes and random-range changes, so handlers cannot tell which
		/// happened; ValueChangedWithFlag carries that distinction.
		/// </summary>
		public delegate void RandomRangeSliderEventHandler(GameSynthSliderPanel sender, float value, float randomMin, float randomMax);
		public event RandomRangeSliderEventHandler ValueChanged;

		public delegate void GameSynthSliderPanelEventHandler(GameSynthSliderPanel sender);
		public event GameSynthSliderPanelEventHandler AssignedAutoamtionCurve;
		public event GameSynthSliderPanelEventHandler UnassignedAutomationCurve;
		public event GameSynthSliderPanelEventHandler AssignedMetaParamter;

		/// <summary>
		/// Lets the host supply the name under which this panel's variation is stored in a meta
		/// parameter; without a handler ParameterName is used.
		/// </summary>
		public delegate string GameSynthSliderPanelMetaParameterAssinedNameEventHandler(GameSynthSliderPanel sender);
		public event GameSynthSliderPanelMetaParameterAssinedNameEventHandler GetMetaParameterAssinedName;

		public delegate void GameSynthSliderPanelValueChangeEventHandler(GameSynthSliderPanel sender, float value, bool randomRangeChanged);
		public event GameSynthSliderPanelValueChangeEventHandler ValueChangedWithFlag;

		/// <summary>
		/// When subscribed, the handler must place the text box in some container; otherwise
		/// m_lblValue_Click adds it to this panel.
		/// </summary>
		public delegate void GameSynthSliderPanelNumericTextBoxHandler(GameSynthSliderPanel sender, NumericTextBox numericTextBox);
		public event GameSynthSliderPanelNumericTextBoxHandler SetNumericTextBoxParent;
		#endregion

		#region Nested Types

		/// <summary>
		/// Text box that accepts only digits, sign and separators, keeps a clamped and rounded
		/// Value, and raises EndOfKeyInput on Enter or focus loss.
		/// </summary>
		public class NumericTextBox : TextBox
		{
			public delegate void NumericTextBoxEventHanlder(NumericTextBox sender);
			public event NumericTextBoxEventHanlder ValueChanged;
			public event NumericTextBoxEventHanlder EndOfKeyInput;

			/// <summary>
			/// Both '.' and ',' are accepted so CheckValue can map either one to the current
			/// culture's decimal separator.
			/// </summary>
			private char[] m_premitChars =
				new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '-', '.', ',' };

			private double m_value = 0;
			public double Value
			{
				get { return m_value; }
				set
				{
					// Clamps first, then rounds. Example with range 0..100 and Digits 2: 123.456
					// becomes 100 and shows "100.00"; 3.14159 becomes 3.14 and shows "3.14".
					m_value = Math.Max(m_valueMinimum, Math.Min(m_valueMaximum, value));
					m_value = Math.Round(m_value, IsInteger ? 0 : this.Digits);

					if (IsInteger == true)
					{
						Text = m_value.ToString(CultureInfo.CurrentCulture);
					}
					else
					{
						// Non-integer text always shows two decimals, whatever Digits is.
						Text = m_value.ToString("0.00").ToString(CultureInfo.CurrentCulture);
					}

					// Fires on every assignment, including arrow-key steps and values set by the
					// owning panel, not only after typed input.
					if (ValueChanged != null)
					{
						ValueChanged(this);
					}
				}
			}

			private double m_valueMinimum = 0;
			public double Minimum
			{
				get { return m_valueMinimum; }
				set
				{
					// Only the stored value is pulled into range; Text is not rewritten and
					// ValueChanged is not raised.
					m_valueMinimum = value;
					m_value = Math.Max(m_valueMinimum, m_value);
				}
			}

			private double m_valueMaximum = 100;
			public double Maximum
			{
				get { return m_valueMaximum; }
				set
				{
					m_valueMaximum = value;
					m_value = Math.Min(m_valueMaximum, m_value);
				}
			}

			public int Digits { get; set; }
			public bool IsInteger { get; set; }

			public double Increment { get; set; }

			public NumericTextBox()
			{
				AcceptsReturn = true;
				Increment = 1;
				Digits = 2;
			}

			/// <summary>
			/// Intercepts raw character and paste messages so that filtering applies before the
			/// base TextBox inserts anything.
			/// </summary>
			protected override void WndProc(ref Message m)
			{
				switch (m.Msg)
				{
					case 0x102:	// WM_CHAR
						if (m_premitChars != null && m_premitChars.Length > 0)
						{
							KeyPressEventArgs e = new KeyPressEventArgs((char)m.WParam.ToInt32());
							OnChar(e);
							// Swallowing the message here keeps a rejected character out of the
							// text.
							if (e.Handled) return;
						}
						break;
					case 0x302:	// WM_PASTE
						if (m_premitChars != null && m_premitChars.Length > 0)
						{
							OnPaste(new EventArgs());
							// Returning skips the default paste; OnPaste inserts only a filtered
							// string.
							return;
						}
						break;
				}
				base.WndProc(ref m);
			}

			protected override void OnLostFocus(EventArgs e)
			{
				// Commits whatever was typed before listeners are told that input has ended.
				CheckValue();
				if (EndOfKeyInput != null) EndOfKeyInput(this);
				base.OnLostFocus(e);
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				{
					e.Handled = true;
					// The Value setter clamps, so repeated Up presses stop at Maximum rather than
					// overshooting.
					Value += (e.KeyCode == Keys.Up) ? Increment : -Increment;
				}

				base.OnKeyDown(e);
			}

			private void OnChar(KeyPressEventArgs e)
			{
				if (char.IsControl(e.KeyChar))
				{
					// Every control character except backspace (8) commits the current text, so
					// Enter or Tab parses the input while deleting does not.
					if (e.KeyChar != 8)
					{
						CheckValue();
					}

					if (e.KeyChar == '\r')
					{
						// Enter is consumed only when someone listens for EndOfKeyInput; without a
						// listener it reaches the base control.
						if (EndOfKeyInput != null)
						{
							e.Handled = true;
							EndOfKeyInput(this);
						}
					}
				}
				else
				{
					// Printable characters outside the permitted list are dropped; the list does
					// not check position, so text like "1-2" can still be typed and will just fail
					// to parse.
					if (HasPremitChars(e.KeyChar) == false)
					{
						e.Handled = true;
					}
				}
			}

			private void CheckValue()
			{
				string tmp = Text;
				// 数値表現をジャパニーズセット用に変換
				if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
				{
					// Example: with a "." culture, "1,5" becomes "1.5" and parses to 1.5; with a
					// "," culture, "1.5" becomes "1,5".
					tmp = tmp.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				}
				else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
				{
					tmp = tmp.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				}

				double parsedValue;
				// Only a leading sign and a decimal point are allowed, so spaces, group separators
				// or exponents make parsing fail; the text then stays as typed and Value keeps its
				// old number.
				if (
					double.TryParse(
						tmp,
						NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
						CultureInfo.CurrentCulture,
						out parsedValue) == true)
				{
					Value = parsedValue;
				}
			}

			private bool HasPremitChars(char target)
			{
				for (int i = 0; i < m_premitChars.Length; i++)
				{
					if (target == m_premitChars[i])
					{
						return true;
					}
				}
				return false;
			}

			private void OnPaste(EventArgs e)
			{
				object data = Clipboard.GetDataObject().GetData(DataFormats.Text);
				string s = data != null ? data.ToString() : null;
				if (s != null)
				{
					SelectedText = GetPremitedString(s);
				}
			}


			/// <summary>
			/// All or nothing: pasting "12.5" inserts it, but pasting "12a" inserts an empty string
			/// because one character is not permitted.
			/// </summary>
			private string GetPremitedString(string target)
			{
				string ret = string.Empty;
				foreach (char c in target)
				{
					if (HasPremitChars(c) == true)
					{
						ret += c.ToString();
					}
					else
					{
						return string.Empty;
					}
				}
				return ret;
			}
		}

		#endregion

		#region Fields

		private static readonly Color COLOR_AUTOMATION_CURVE_RECTANGLE = Color.FromArgb(69, 183, 255);
		private static readonly Color COLOR_META_PARAMETER_RECTANGLE = Color.FromArgb(180, 255, 48);

		private const int RANDOM_MINIMUM_FOR_PARAMETER_VARIATION_COLOR = 0;
		private const int RANDOM_MAXIMUM_FOR_PARAMETER_VARIATION_COLOR = 255;

		/// <summary>
		/// Filled by CreateMetaParameterAndAutomationCurveImages with one recolored image per
		/// palette colour.
		/// </summary>
		private static Image[] m_s_metaParameterImages = null;

		private bool m_bIsInteger = false;

		private string m_assignDestinationAutomationCurveName = string.Empty;
		private List<string> m_assignDestinationMetaParameterNameList = new List<string>();

		/// <summary>
		/// Created in OnLoad and re-created by m_lblValue_Click when IsInteger has changed since it
		/// was built.
		/// </summary>
		private NumericTextBox m_numericTextBox = null;

		/// <summary>
		/// Set when the text box was opened with Enter on the slider, so that ending input returns
		/// focus to the slider.
		/// </summary>
		private bool m_bTextBoxFromSlider;

		private string m_unit = string.Empty;

		/// <summary>
		/// Holds the slider bounds captured when slider-only mode is entered.
		/// </summary>
		private Rectangle m_rectDoubleLinesSliderBounds = Rectangle.Empty;
		/// <summary>
		/// Two-row size to restore when leaving slider-only mode; OnSizeChanged keeps it current
		/// only while that mode is off.
		/// </summary>
		private Size m_sizeDoubleLines = System.Drawing.Size.Empty;

		private bool m_bSliderOnlyMode = false;

		/// <summary>
		/// Created in the constructor only when DesignMode is false, so members that touch the
		/// buttons depend on that path.
		/// </summary>
		private GameSynthButton m_btnAutomationCurve;
		private GameSynthButton m_btnMetaParameter;

		#endregion

		#region Properties

		/// <summary>
		/// This group of properties passes straight through to the slider and adds no checks of its
		/// own.
		/// </summary>
		public float InnerValue
		{
			get { return m_slider.InnerValue; }
			set { m_slider.InnerValue = value; }
		}

		public float RandomValue
		{
			get { return m_slider.RandomValue; }
			set { m_slider.RandomValue = value; }
		}

		public float MaximumRandomValue
		{
			get { return m_slider.MaximumRandomValue; }
			set { m_slider.MaximumRandomValue = value; }
		}

		public float RandomValueMinimum { get { return m_slider.RandomValueMinimum; } }
		public float RandomValueMaximum { get { return m_slider.RandomValueMaximum; } }

		public float SmallIncrementalValue
		{
			get
			{
				return m_slider.SmallIncrementalValue;
			}
			set
			{
				m_slider.SmallIncrementalValue = value;
			}
		}

		public float LargeIncrementalValue
		{
			get { return m_slider.LargeIncrementalValue; }
			set { m_slider.LargeIncrementalValue = value; }
		}

		public float IncrementalValueForRandom
		{
			get { return m_slider.IncrementalValueForRandom; }
			set { m_slider.IncrementalValueForRandom = value; }
		}

		public bool AutomationCurveButtonVisible
		{
			get { return m_btnAutomationCurve.Visible; }
			set { m_btnAutomationCurve.Visible = value; }
		}

		public bool MetaParameterButtonVisible
		{
			get { return m_btnMetaParameter.Visible; }
			set { m_btnMetaParameter.Visible = value; }
		}

		public string ParameterName { get; set; }

		public Color TextColor
		{
			get
			{
				return m_lblParameterName.ForeColor;
			}
			set
			{
				m_lblParameterName.ForeColor = value;
				m_lblValue.ForeColor = value;
			}
		}

		public string DisplayingParameterName
		{
			get { return m_lblParameterName.Text; }
			set { m_lblParameterName.Text = value; }
		}

		/// <summary>
		/// Key used to find this panel's ParameterVariation in a meta parameter's Variations list
		/// when assigning or unassigning.
		/// </summary>
		public string MetaParameterAssinedName
		{
			get
			{
				if (GetMetaParameterAssinedName != null)
				{
					return GetMetaParameterAssinedName(this);
				}
				else
				{
					return ParameterName;
				}
			}
		}

		public string Unit
		{
			get { return m_unit; }
			set { m_unit = value; }
		}

		/// <summary>
		/// Besides storing the flag, the setter reformats the value label at once. Example with
		/// unit "dB": 3.456 shows "3.46 dB", or "3 dB" when integer. On the LogDB scale, values at
		/// or below -96 show "-∞ dB".
		/// </summary>
		public bool IsInteger
		{
			get { return m_bIsInteger; }
			set
			{
				m_bIsInteger = value;

				if (m_slider.DisplayValueScale == Data.NumberParameter.Scale.LogDB &&
					m_slider.GetValue() <= -96)
				{
					m_lblValue.Text = "-∞ " + m_unit;
					return;
				}

				if (m_bIsInteger == false)
				{
					m_lblValue.Text = m_slider.GetValue().ToString("0.00") + " " + m_unit;
				}
				else
				{
					m_lblValue.Text = m_slider.GetValue().ToString("0") + " " + m_unit;
				}
			}
		}

		public string AssignDestinationAutomationCurveName
		{
			get { return m_assignDestinationAutomationCurveName; }
			set { m_assignDestinationAutomationCurveName = value; }
		}

		/// <summary>
		/// Returns the live list; ResetAssignMetaParameterAndAutomationCurve swaps in a new
		/// instance, so a reference taken earlier stops tracking it.
		/// </summary>
		public List<string> AssignDestinationMetaParameters
		{
			get { return m_assignDestinationMetaParameterNameList; }
		}

		public NumberParameter.Scale ValueScale
		{
			get { return m_slider.DisplayValueScale; }
			set
			{
				m_slider.DisplayValueScale = value;
			}
		}

		public bool SliderOnlyMode
		{
			get { return m_bSliderOnlyMode; }
			set
			{
				// The flag is stored before resizing so that OnSizeChanged does not overwrite
				// m_sizeDoubleLines with the shrunken size.
				m_bSliderOnlyMode = value;

				m_lblParameterName.Visible = m_bSliderOnlyMode == false;
				m_lblValue.Visible = m_bSliderOnlyMode == false;
				AutomationCurveButtonVisible = m_bSliderOnlyMode == false;
				MetaParameterButtonVisible = m_bSliderOnlyMode == false;

				if (m_bSliderOnlyMode == true)
				{
					// Example with the designer size 150x37: entering makes the panel 22 high with
					// the slider spanning 0..150, and leaving restores 150x37 with the slider at
					// x=46 and width 101.
					m_rectDoubleLinesSliderBounds = m_slider.Bounds;
					m_sizeDoubleLines = Size;
					Height = m_slider.Height;
					m_slider.Left = 0;
					m_slider.Width = Width;
				}
				else
				{
					Size = m_sizeDoubleLines;
					m_slider.Left = 46;
					m_slider.Width = Width - 49;
				}
			}
		}

		public GameSynthButton AutomationCurveButton
		{
			get { return m_btnAutomationCurve; }
		}

		public GameSynthButton MetaParameterButton
		{
			get { return m_btnMetaParameter; }
		}

		#endregion

		#region Constructions

		public GameSynthSliderPanel()
		{
			InitializeComponent();

			DoubleBuffered = true;

			// The two buttons are added inside a suspended layout so they are placed in a single
			// pass.
			SuspendLayout();
			if (this.DesignMode == false)
			{
				SetupAutomationCurveButton();
				SetupMetaParameterButton();
			}
			ResumeLayout();

			m_slider.ValueChanged += new GameSynthRandomRangeSlider.GameSynthRandomRangeSliderEventHandler(m_slider_ValueChanged);
			m_slider.RandomRangeChanged += new GameSynthRandomRangeSlider.GameSynthRandomRangeSliderEventHandler(m_slider_RandomRangeChanged);
			m_slider.KeyDown += new KeyEventHandler(m_slider_KeyDown);

			m_slider.SetValue(0);

			GUIUtils.SetUpLabels(Controls, null);

			// Captures the starting two-row size in case slider-only mode is switched on before
			// any resize.
			m_sizeDoubleLines = Size;
		}

		/// <summary>
		/// Static: rebuilds the shared image array from the light meta-parameter image, one tinted
		/// copy for each colour in the GUIUtils palette, replacing any earlier array.
		/// </summary>
		public static void CreateMetaParameterAndAutomationCurveImages()
		{
			m_s_metaParameterImages = new Image[GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length];
			for (int i = 0; i < GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length; i++)
			{
				Color color = GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE[i];

				m_s_metaParameterImages[i] =
					GUIUtils.CreateColorTranslatedImage(GameSynth.Properties.Resources.GSBTN_MetaParameter_M_Light, color);
			}
		}

		#endregion

		#region Mouse Events

		#endregion

		#region Control Events

		protected override void OnLoad(EventArgs e)
		{
			// The text box is built at load time, so it picks up the range, value, unit and
			// IsInteger set after construction; m_lblValue_Click re-syncs range, value and size on
			// every opening.
			SetupNumericTextBox();
			m_lblValue.Click += new EventHandler(m_lblValue_Click);
			// The text box is removed from its parent whenever input ends, so container disposal
			// would miss it; this handler disposes it directly.
			Disposed += new EventHandler(GameSynthSliderPanel_Disposed);

			base.OnLoad(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			if (m_bSliderOnlyMode == false)
			{
				m_sizeDoubleLines = Size;
			}

			base.OnSizeChanged(e);
		}

		#endregion

		#region Methods

		public void SetRealValue(float value)
		{
			m_slider.DisplayValue = value;
		}

		public void SetRealRange(float min, float max)
		{
			m_slider.SetRange(min, max);
			// Both random-range arguments are half the span. Example: a range of 0..10 passes 5
			// and 5.
			m_slider.SetRandomRange((max - min) / 2, (max - min) / 2);
		}

		public void DisabledRandomRange()
		{
			m_slider.SetRandomRange(0, 0);
		}

		public void AutomationCurveUnassignedAction()
		{
			if (UnassignedAutomationCurve != null)
			{
				UnassignedAutomationCurve(this);
			}
		}

		/// <summary>
		/// Throws NullReferenceException when the name was never recorded here or the patch has no
		/// such meta parameter.
		/// </summary>
		public void UnassignFromMetaParameterCurve(string metaParameterName)
		{
			if (m_assignDestinationMetaParameterNameList.Contains(metaParameterName) == false)
			{
				throw new NullReferenceException();
			}

			MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(metaParameterName);
			if (metaParameter != null)
			{
				if (metaParameter.Variations.Exists(pv => pv.ParameterName == MetaParameterAssinedName) == true)
				{
					// Single throws if more than one variation has the same name; Exists above
					// only guarantees at least one.
					ParameterVariation pargetPV =
						metaParameter.Variations.Single(pv => pv.ParameterName == MetaParameterAssinedName);
					metaParameter.Variations.Remove(pargetPV);
					// The modified meta parameter is written back so that the patch sees the
					// removal.
					Globals.Patch.MetaParameter_Set(metaParameterName, metaParameter);
				}
			}
			else
			{
				throw new NullReferenceException();
			}

			m_assignDestinationMetaParameterNameList.Remove(metaParameterName);

			// Button images return to the unassigned look only when no meta parameter is left.
			if (m_assignDestinationMetaParameterNameList.Count == 0)
			{
				m_btnMetaParameter.ForeHotImage = GameSynth.Properties.Resources.GSBTN_MetaParameter_Hot;
				m_btnMetaParameter.ForeNomalImage = GameSynth.Properties.Resources.GSBTN_MetaParameter_Normal;
				m_btnMetaParameter.ForePressedImage = GameSynth.Properties.Resources.GSBTN_MetaParameter_Hot;
			}

			// The same event as for assignment is raised, so listeners re-read the assignment
			// state rather than learn which way it changed.
			if (AssignedMetaParamter != null)
			{
				AssignedMetaParamter(this);
			}
		}

		public void AssignToAutomationCurve(string automationCurveName)
		{
			// Assignment is refused, with a message, while the playback engine is not idle.
			if (Globals.Playback.EngineMode != Playback.Mode.Idle)
			{
				GameSynthMessageBox.Show(this, "You cannot add an automation curve while playing.", "Unable to do it", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
				return;
			}

			// Assigning the curve that is already assigned does nothing and raises no event.
			if (m_assignDestinationAutomationCurveName != automationCurveName)
			{
				m_assignDestinationAutomationCurveName = automationCurveName;
				Globals.Patch.AutomationCurve_Assign(automationCurveName, ParameterName);
				if (AssignedAutoamtionCurve != null)
				{
					AssignedAutoamtionCurve(this);
				}
			}
		}

		public void AutomationCurveAssignedAction()
		{
			if (AssignedAutoamtionCurve != null)
			{
				AssignedAutoamtionCurve(this);
			}
		}

		

		/// <summary>
		/// Unlike AssignToMetaParameter, this only records the name locally: the patch, the buttons
		/// and the events are left untouched.
		/// </summary>
		public void SimpleAssignToMetaParameter(string metaParameterName)
		{
			if (m_assignDestinationMetaParameterNameList.Contains(metaParameterName) == true)
			{
				return;
			}

			m_assignDestinationMetaParameterNameList.Add(metaParameterName);
		}

		public void ResetAssignMetaParameterAndAutomationCurve()
		{
			m_assignDestinationAutomationCurveName = string.Empty;
			m_assignDestinationMetaParameterNameList = new List<string>();

			m_btnAutomationCurve.ForeHotImage = GameSynth.Properties.Resources.GSBTN_AutomationCurve_Hot;
			m_btnAutomationCurve.ForeNomalImage = GameSynth.Properties.Resources.GSBTN_AutomationCurve_Normal;
			m_btnAutomationCurve.ForePressedImage = GameSynth.Properties.Resources.GSBTN_AutomationCurve_Hot;

			m_btnMetaParameter.ForeHotImage = GameSynth.Properties.Resources.GSBTN_MetaParameter_Hot;
			m_btnMetaParameter.ForeNomalImage = GameSynth.Properties.Resources.GSBTN_MetaParameter_Normal;
			m_btnMetaParameter.ForePressedImage = GameSynth.Properties.Resources.GSBTN_MetaParameter_Hot;
		}

		public float GetValue()
		{
			float value = m_slider.DisplayValue;
			// The integer cast truncates toward zero: 3.7 gives 3 and -3.7 gives -3.
			return m_bIsInteger == false ? value : (int)value;
		}

		public void SetValueFromParameter(NumberParameter param)
		{
			// The value is set before the random range.
			SetRealValue((float)param.Value);
			m_slider.RandomValue = param.RandomRange;
		}

		public void SetCustomText(string text)
		{
			m_lblValue.Text = text;
		}

		public void RaiseValueChanged()
		{
			m_slider.RaiseValueChanged();
		}

		/// <summary>
		/// The infinity symbol is shown without the unit; otherwise formatting matches the slider
		/// handler, using the alternative value when one is given.
		/// </summary>
		public void ShowInifinitySymbol(bool showSymbol, float? alternativeDisplayValue = null)
		{
			if (showSymbol == true)
			{
				m_lblValue.Text = "∞";
			}
			else
			{
				float displayValue = m_slider.DisplayValue;
				if (alternativeDisplayValue != null)
				{
					displayValue = (float)alternativeDisplayValue;
				}

				if (m_slider.DisplayValueScale == Data.NumberParameter.Scale.LogDB &&
					displayValue <= -96)
				{
					m_lblValue.Text = "-∞ " + m_unit;
					return;
				}

				if (m_bIsInteger == false)
				{
					m_lblValue.Text = displayValue.ToString("0.00") + " " + m_unit;
				}
				else
				{
					m_lblValue.Text = displayValue.ToString("0") + " " + m_unit;
				}
			}
		}

		public void FitSlider()
		{
			m_slider.Left = m_btnAutomationCurve.Left;
			// Stretches the slider from the automation button's left edge to the value label's
			// right edge.
			m_slider.Width = m_lblValue.Right - m_slider.Left;
		}

		public void ShowNumericTextBox()
		{
			// Goes through the click handler with a null sender, so all of its guards and syncing
			// apply.
			m_lblValue_Click(null, EventArgs.Empty);
		}

		// enable for external calling
		public void MetaParameterAssignedAction()
		{
			if (AssignedMetaParamter != null)
			{
				AssignedMetaParamter(this);
			}
		}

		
		// to adjust positions for label-related to value
		public void SetValueLabelWidth(int width)
		{
			// Keeps the combined width: the name label gains whatever the value label loses.
			// Example: name 50 and value 98 set to 60 give name 88, value 60, and value left 90 on
			// a 150-wide panel.
			m_lblParameterName.Width = m_lblParameterName.Width + (m_lblValue.Width - width);
			m_lblValue.Width = width;
			m_lblValue.Left = this.Width - m_lblValue.Width;
		}

		// to adjust positions for label-related to value
		public void AddOffsetToTitleLabelLeft(int offset)
		{
			m_lblParameterName.Left = m_lblParameterName.Left + offset;
		}

		// to adjust positions for label-related to value
		public void AddOffsetToValueLabelLeft(int offset)
		{
			m_lblValue.Left = m_lblValue.Left + offset;
		}

		private void SetupAutomationCurveButton()
		{
			m_btnAutomationCurve = new GameSynthButton();

			ACMPControlUtils.SetupAutomationCurveButton(m_btnAutomationCurve);

			// Placed at y=14, just below the 14-high name label; the meta-parameter button sits at
			// x=23 and the slider at x=46.
			m_btnAutomationCurve.Location = new System.Drawing.Point(0, 14);
			m_btnAutomationCurve.Margin = new System.Windows.Forms.Padding(0);
			m_btnAutomationCurve.Name = "m_btnAutomationCurve";
			m_btnAutomationCurve.TabIndex = 2;
			m_btnAutomationCurve.Text = "gameSynthButton1";
			m_btnAutomationCurve.UseVisualStyleBackColor = true;

			Controls.Add(m_btnAutomationCurve);
		}

		private void SetupMetaParameterButton()
		{
			m_btnMetaParameter = new GameSynthButton();

			ACMPControlUtils.SetupMetaParameterButton(m_btnMetaParameter);

			m_btnMetaParameter.Location = new System.Drawing.Point(23, 14);
			m_btnMetaParameter.Margin = new System.Windows.Forms.Padding(0);
			m_btnMetaParameter.Name = "m_btnMetaParameter";
			m_btnMetaParameter.TabIndex = 3;
			m_btnMetaParameter.Text = "gameSynthButton1";
			m_btnMetaParameter.UseVisualStyleBackColor = true;

			Controls.Add(m_btnMetaParameter);
		}

		// for meta parameters
		private void AssignToMetaParameter(string metaParameterName)
		{
			if (Globals.Playback.EngineMode != Playback.Mode.Idle)
			{
				GameSynthMessageBox.Show(this, "You cannot add a meta-parameter while playing.", "Unable to do it", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
				return;
			}

			// A name that is already assigned is ignored, so no duplicate variation is added.
			if (m_assignDestinationMetaParameterNameList.Contains(metaParameterName) == true)
			{
				return;
			}

			m_assignDestinationMetaParameterNameList.Add(metaParameterName);

			MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(metaParameterName);
			if (metaParameter != null)
			{
				// A default variation keyed by MetaParameterAssinedName is appended and the meta
				// parameter is written back to the patch.
				metaParameter.Variations.Add(ParameterVariation.GetDefault(MetaParameterAssinedName));
				Globals.Patch.MetaParameter_Set(metaParameterName, metaParameter);
			}
			else
			{
				throw new NullReferenceException();
			}

			if (AssignedMetaParamter != null)
			{
				AssignedMetaParamter(this);
			}
		}

		private void SetupNumericTextBox()
		{
			m_numericTextBox = new NumericTextBox();
			m_numericTextBox.Size = m_lblValue.Size;
			m_numericTextBox.Location = m_lblValue.Location;
			m_numericTextBox.BorderStyle = BorderStyle.None;

			m_numericTextBox.Font = m_lblValue.Font;
			m_numericTextBox.ForeColor = m_lblValue.ForeColor;

			m_numericTextBox.Minimum = m_slider.GetRange().Minimum;
			m_numericTextBox.Maximum = m_slider.GetRange().Maximum;

			// Value is assigned before ValueChanged is subscribed below, so this first sync does
			// not push a value back into the slider.
			m_numericTextBox.Value = m_slider.GetValue();
			m_numericTextBox.Increment = SmallIncrementalValue;

			m_numericTextBox.IsInteger = m_bIsInteger;

			m_numericTextBox.TextAlign = HorizontalAlignment.Right;
			m_numericTextBox.Multiline = false;

			m_numericTextBox.TabIndex = 5;

			// Integer mode overrides the slider's small increment with a step of 1.
			if (m_bIsInteger == true)
			{
				m_numericTextBox.Increment = 1;
			}

			// Each channel is scaled to 90%. Example: a label colour of (100,120,200) gives
			// (90,108,180), with alpha unchanged.
			float backColorAlpha = Convert.ToSingle(m_lblValue.BackColor.R) * 0.9f;
			float backColorBeta = Convert.ToSingle(m_lblValue.BackColor.G) * 0.9f;
			float backColorGamma = Convert.ToSingle(m_lblValue.BackColor.B) * 0.9f;

			m_numericTextBox.BackColor =
				Color.FromArgb(
					m_lblValue.BackColor.A,
					(int)backColorAlpha,
					(int)backColorBeta,
					(int)backColorGamma);

			if (m_unit != string.Empty)
			{
				// Narrowing by the unit's text width leaves the right end of the label, where the
				// right-aligned unit sits, uncovered by the box.
				m_numericTextBox.Width =
					m_numericTextBox.Width -
					TextRenderer.MeasureText(m_unit, m_numericTextBox.Font).Width;
			}
			else
			{
				m_numericTextBox.Width = m_numericTextBox.Width - 2;
				m_numericTextBox.Left = m_numericTextBox.Left - 1;
			}

			m_numericTextBox.ValueChanged += new NumericTextBox.NumericTextBoxEventHanlder(m_numericTextBox_ValueChanged);
			m_numericTextBox.EndOfKeyInput += new NumericTextBox.NumericTextBoxEventHanlder(m_numericTextBox_EndOfKeyInput);
		}

		/// <summary>
		/// Ignores its argument and returns the slider's display value.
		/// </summary>
		[System.Obsolete]
		private float GetLogScaleValue(float value)
		{
			return m_slider.DisplayValue;
		}
		#endregion

		#region Event Methods

		private void GameSynthSliderPanel_Disposed(object sender, EventArgs e)
		{
			m_numericTextBox.Dispose();
			m_numericTextBox = null;
		}

		private void m_slider_ValueChanged(
			GameSynth.GameSynthRandomRangeSlider sender, float value, float randomMin, float randomMax)
		{
			if (m_slider.DisplayValueScale == Data.NumberParameter.Scale.LogDB &&
				value <= -96)
			{
				// On the LogDB scale, anything at or below -96 is shown as minus infinity plus the
				// unit.
				m_lblValue.Text = "-∞ " + m_unit;
			}
			else
			{
				if (IsInteger == false)
				{
					m_lblValue.Text = value.ToString("0.00") + " " + m_unit;
				}
				else
				{
					m_lblValue.Text = value.ToString("0") + " " + m_unit;
				}
			}

			if (ValueChanged != null)
			{
				ValueChanged(this, value, randomMin, randomMax);
			}

			if (ValueChangedWithFlag != null)
			{
				// false marks a plain value change; m_slider_RandomRangeChanged passes true.
				ValueChangedWithFlag(this, value, false);
			}
		}

		private void m_slider_RandomRangeChanged(
			GameSynth.GameSynthRandomRangeSlider sender, float value, float randomMin, float randomMax)
		{
			// The label is not reformatted here, since only the random range moved.
			if (ValueChanged != null)
			{
				ValueChanged(this, value, randomMin, randomMax);
			}

			if (ValueChangedWithFlag != null)
			{
				ValueChangedWithFlag(this, value, true);
			}
		}

		private void m_slider_KeyDown(object sender, KeyEventArgs e)
		{
			// Keys.Enter and Keys.Return are the same value. Modifiers must be exactly Shift, so
			// Ctrl+Shift+Enter takes the text-box branch.
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
			{
				if (e.Modifiers == Keys.Shift)
				{
					if (m_slider.HasRandomRange == true)
					{
						m_slider.ShowMorePreciselyRandomRangeSettingForm();
					}
				}
				else
				{
					m_lblValue_Click(null, EventArgs.Empty);
					m_bTextBoxFromSlider = true;
				}
			}
		}

		private void m_lblValue_Click(object sender, EventArgs e)
		{
			// A non-null Parent means the box is already showing, so a second click or Enter does
			// nothing.
			if (m_numericTextBox.Parent != null)
			{
				return;
			}

			if (m_numericTextBox.IsInteger != IsInteger)
			{
				SetupNumericTextBox();
			}

			m_numericTextBox.Minimum = m_slider.GetRange().Minimum;
			m_numericTextBox.Maximum = m_slider.GetRange().Maximum;

			// The event is subscribed at this point, so the assignment calls SetRealValue and
			// writes the clamped, rounded, possibly truncated value back to the slider.
			m_numericTextBox.Value = IsInteger == false ? m_slider.DisplayValue : (int)m_slider.DisplayValue;

			m_numericTextBox.Size = m_lblValue.Size;
			m_numericTextBox.Location = m_lblValue.Location;

			if (m_unit != string.Empty)
			{
				m_numericTextBox.Width =
					m_numericTextBox.Width -
					TextRenderer.MeasureText(m_unit, m_numericTextBox.Font).Width;
			}
			else
			{
				m_numericTextBox.Width = m_numericTextBox.Width - 2;
				m_numericTextBox.Left = m_numericTextBox.Left - 1;
			}

			if (SetNumericTextBoxParent != null)
			{
				SetNumericTextBoxParent(this, m_numericTextBox);
			}
			else
			{
				Controls.Add(m_numericTextBox);
			}
			// Focus is taken before bringing the box to the front, so typing goes to the box and
			// not to the slider.
			m_numericTextBox.Focus();
			m_numericTextBox.BringToFront();
		}

		private void m_numericTextBox_ValueChanged(GameSynthSliderPanel.NumericTextBox sender)
		{
			// Every Value assignment, whether typed and committed or stepped with the arrow keys,
			// moves the slider at once.
			SetRealValue((float)sender.Value);
		}

		private void m_numericTextBox_EndOfKeyInput(GameSynthSliderPanel.NumericTextBox sender)
		{
			// Both Enter and focus loss raise this event, so the handler also copes with a box
			// that was already removed.
			if (m_numericTextBox.Parent != null)
			{
				m_numericTextBox.Parent.Controls.Remove(m_numericTextBox);
			}

			m_lblValue.Visible = true;

			if (m_bTextBoxFromSlider == true)
			{
				m_slider.Focus();
				m_bTextBoxFromSlider = false;
			}
		}

		#endregion
	}
}
