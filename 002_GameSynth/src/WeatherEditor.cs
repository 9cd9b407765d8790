using GameSynth.Controls;
using GameSynth.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Editor = GameSynth.Controls.Editor;

namespace GameSynth
{
	/// <summary>
	/// Editor of the Weather model. The sketch pad is a weather map: in Edit mode the weather
	/// elements (rain, wind, hail, thunder, leaves) are placed on it as discs, moved and resized;
	/// in Draw mode a stroke is the listener's path through the map. The selected element's
	/// parameters are shown on the left, the effects on the right.
	/// </summary>
	public class WeatherEditor : EditorBase
	{
		private System.ComponentModel.IContainer components;
		private SketchPadControl m_sketchPad;
		private FlowLayoutPanel m_flowPanelLeft;
		private FlowLayoutPanel m_flowPanelRight;
		private FlowLayoutPanel m_flowPanelElementParameters;

		private IPlayButtonControl m_playButton;

		private GameSynthComboBoxPanel m_cbpElement;
		private GameSynthComboBoxPanel m_cbpMode;
		private Button m_btnAddElement;
		private Label m_lblSelectedElement;

		private Editor.GameSynthReverbImpulsePanel m_reverbCtrl;

		// One disc per active element; the sketch pad moves and scales the discs, the editor
		// copies their position and size into the elements.
		private Dictionary<SketchPadDisc, WeatherElement> m_discElements = new Dictionary<SketchPadDisc, WeatherElement>();

		private float m_duration = 1.0f;

		private const string STR_MODE_DRAW = "Draw";
		private const string STR_MODE_EDIT = "Edit";

		public WeatherEditor()
		{
			InitializeComponent();
			// Set after InitializeComponent, which assigns false to the same property.
			m_sketchPad.NoNeedSenselRealTimeStrokeDrawing = true;
		}

		protected override void OnLoad(EventArgs e)
		{
			// The handlers are hooked before the rebuild, so its Refresh already draws the
			// elements through ObjectsDrawn.
			SetupSketchPad();
			ResetSketchPadControl();

			base.OnLoad(e);
		}

		#region EditorBase

		public override void InitializeParameters(Patch patch)
		{
			if (patch as WeatherPatch != null)
			{
				// Rebuilt on each call. A parameter name seen twice would make Add throw.
				m_allParameterDic = new Dictionary<String, Control>();

				String[] elementSection = { "Element", "Mode" };
				String[] modulationDestinationSection = { "Pos X", "Pos Y", "Pressure" };
				String[] effectsSection = {
					"EQ Control", "Reverb Room Size", "Reverb Density", "Reverb Early Ref.",
					"Reverb Damping", "Reverb Lowpass", "Reverb Highpass", "Reverb Dry Level",
					"Reverb Wet Level", "Gain" };

				List<Control> modulationDestinationControls = new List<Control>();
				List<Control> effectsControls = new List<Control>();

				for (int i = 0; i < patch.Parameter_GetNumber(); ++i)
				{
					Parameter parameter = patch.Parameter_GetInfo((short)i);

					// The elements' own parameters ("Rain1:Amplitude", ...) are shown only for the
					// selected element.
					if (parameter.Name.Contains(":"))
						continue;

					Control control = null;
					if (parameter as NumberParameter != null)
					{
						Editor.GameSynthSliderPanel sliderControl = GUIUtils.GetParameterSliderPanel((NumberParameter)parameter, parameter.Name);
						sliderControl.ValueChanged += gssp_ValueChanged;
						// Only these four reverb parameters redraw the impulse response; the
						// others change only the patch value.
						if (new String[] { "Reverb Room Size", "Reverb Density", "Reverb Early Ref.", "Reverb Damping" }.Contains(parameter.Name))
						{
							sliderControl.ValueChanged += gssp_ReverbImpulseChanged;
						}
						control = sliderControl;
					}
					else if (parameter as EnumParameter != null)
					{
						GameSynthComboBoxPanel comboBoxPanel = GUIUtils.GetParameterComboBoxPanel((EnumParameter)parameter, parameter.Name);
						comboBoxPanel.SelectedIndexChanged += gscbp_SelectedIndexChanged;
						control = comboBoxPanel;
						if (parameter.Name == "Element")
						{
							m_cbpElement = comboBoxPanel;
						}
						else if (parameter.Name == "Mode")
						{
							m_cbpMode = comboBoxPanel;
						}
					}
					else if (parameter as EQCurveParameter != null)
					{
						Editor.GameSynthEq5BandsModulePanel eqPanel = GUIUtils.GetParameterEq5BandsPanel((EQCurveParameter)parameter, parameter.Name);
						control = eqPanel;
					}

					if (control == null)
						continue;

					// Controls that belong to neither section, such as Element and Mode, go only
					// into the dictionary. The left panel places those two through their fields.
					if (new List<string>(modulationDestinationSection).Contains(parameter.Name))
					{
						modulationDestinationControls.Add(control);
					}
					else if (new List<string>(effectsSection).Contains(parameter.Name))
					{
						effectsControls.Add(control);
					}
					m_allParameterDic.Add(parameter.Name, control);
				}

				// Must run after the loop: the element section needs the Element and Mode boxes,
				// and the effects section finds "Reverb Early Ref." through the filled dictionary.
				AddElementSectionToLeftFlowPanel();
				AddModulationDestinationSectionToSketchPad(modulationDestinationControls);
				AddEffectsSectionToRightFlowPanel(effectsControls);
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			if (m_sketchPadControl != null)
			{
				m_sketchPadControl.ResizeAndSetBackgroundImage();
			}

			this.Refresh();
		}

		public override bool CheckPatchType(Patch patch)
		{
			return (patch as WeatherPatch != null);
		}

		public override void UpdateStylusInfo(object data)
		{
			if (data as Microsoft.StylusInput.PluginData.StylusDownData != null)
			{
				// Invoke runs Focus on the control's own thread and waits for it, since the stylus
				// data may be delivered from another thread.
				this.Invoke((MethodInvoker)delegate
				{
					m_sketchPad.Focus();
				});
			}

			m_sketchPad.UpdateStylusInfo(data);
		}

		public override void PlaybackByMainPlayButton()
		{
			var patch = Globals.Patch as WeatherPatch;

			if (patch != null)
			{
				// The listener's path and the map's proportions must reach the patch before
				// Initialize, which reads them.
				patch.SetSketchPadParameterCurves(base.BuildParameterCurveList());
				patch.SetSketchPadSize(m_sketchPad.StrokePanel.ClientSize);
				if (patch.Initialize(false))
				{
					this.RaisePatchInitialized();
					Globals.Playback.PlaySynth(Globals.Patch);
				}
				else //there is nothing to Playback
				{
					// The handler is called directly to restore the play buttons as if playback
					// had ended. Removing it first keeps a later state change from running it
					// again.
					Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
					this.Patch_ChangedPlayingState(Globals.Patch);

					Globals.MainForm.PlaybackFinished();
				}
			}
		}

		public override void ResetParameters(ResetSource source)
		{
			base.ResetParameters(source);

			EQCurveParameter param = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex("EQ Control")) as EQCurveParameter;
			foreach (var control in m_allParameterDic.Values)
			{
				var eq5bPanel = control as Editor.GameSynthEq5BandsModulePanel;
				if (eq5bPanel != null && param != null)
				{
					// The EQ panel is pointed at the patch's "EQ Control" parameter as it stands
					// after the base reset.
					eq5bPanel.Parameter = param;
				}
			}

			SetReverbDisplayParameters();
			// Brings the sketch pad tool in line with the Mode value after the reset.
			ApplyMode();
		}

		/// <summary>
		/// Shows the patch's strokes and rebuilds one disc per active element of the patch.
		/// </summary>
		protected override void ResetSketchPadControl()
		{
			var patch = Globals.Patch as WeatherPatch;
			if (patch != null)
			{
				m_sketchPad.UpdateStrokePanel(patch, true);
				RebuildSketchPadObjects(patch);
			}
		}

		public override void CreatePresetStrokeData(Editor.HelperControl.WhooshHelper.WhooshPresetStrokesListPanel.StrokeData data)
		{
			using (var form = new ImpactStrokeDurationSettingsForm())
			{
				form.Duration = m_duration;
				form.StartPosition = FormStartPosition.Manual;
				// Centres the dialog on the stroke panel: it is placed at the panel's centre, then
				// moved back by half its own size.
				form.Location = m_sketchPadControl.StrokePanel.PointToScreen(new Point(m_sketchPadControl.StrokePanel.Width / 2, m_sketchPadControl.StrokePanel.Height / 2));
				form.Left -= form.Width / 2;
				form.Top -= form.Height / 2;
				form.ShowDialog(m_sketchPadControl.StrokePanel);

				// The duration is in seconds; GetDurationFromEditor hands it on in milliseconds.
				m_duration = form.Duration;
			}
			base.CreatePresetStrokeData(data);
		}

		public override void Shown()
		{
			ShownHelperForEditorWithSketchPad();

			SetReverbDisplayParameters();

			base.Shown();
		}

		public override void RemoveFromParent()
		{
			RemoveFromParentHelperForEditorWithSketchPad();

			base.RemoveFromParent();
		}

		public override void DisplayTutorial(Action<Control> actScrollControlIntoView)
		{
			Globals.TutorialManager.ShowTutorial(TutorialManager.TutorialID.Weather1,
				(TutorialManager.TutorialID id) =>
				{
					Point? point = null;
					if (id == TutorialManager.TutorialID.Weather2 || id == TutorialManager.TutorialID.Weather3)
					{
						actScrollControlIntoView(m_sketchPad);
						point = m_sketchPad.PointToScreen(new Point(0, m_sketchPad.Height / 2));
					}
					else if (id == TutorialManager.TutorialID.Weather4)
					{
						actScrollControlIntoView(m_flowPanelLeft);
						point = m_flowPanelLeft.PointToScreen(new Point(m_flowPanelLeft.Width, m_flowPanelLeft.Height / 4));
					}
					else if (id == TutorialManager.TutorialID.Weather5)
					{
						actScrollControlIntoView(m_flowPanelRight);
						point = m_flowPanelRight.PointToScreen(new Point(0, m_flowPanelRight.Height / 4));
					}
					return point;
				},
				(TutorialManager.TutorialID id) => { return Globals.MainForm; },
				(TutorialManager.TutorialID id) => { return m_sketchPad; });
		}

		public override IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(Action<Control> actScrollControlIntoView)
		{
			return null;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Removes the selected element from the map (the Delete key): the element becomes
		/// inactive, and its settings stay for the next time its slot is used.
		/// </summary>
		public void DeleteSelectedSketchPadObject()
		{
			SketchPadDisc selectedDisc = m_discElements.Keys.FirstOrDefault(disc => disc.State == SketchPadObject.ObjectState.Selected);
			if (selectedDisc == null)
				return;

			WeatherElement element = m_discElements[selectedDisc];
			element.IsActive = false;
			element.IsSelected = false;

			// The disc leaves both the map and m_discElements, so the two stay in step.
			m_discElements.Remove(selectedDisc);
			m_sketchPad.Objects.Remove(selectedDisc);
			ShowElementParameters(null);

			Globals.Patch.IsModified = true;
			m_sketchPad.Refresh();
		}

		#endregion

		#region Private Methods

		private void SetupSketchPad()
		{
			m_sketchPad.VisibleComboBox = false;
			m_sketchPad.ClearStrokeEachTime = true;
			m_sketchPad.DrawTextOnTopOfPanelImage = false;

			m_sketchPad.OnlyRemoveEnvelopeCheckBox();
			m_sketchPad.OnlyRemovePressureCheckBox();
			m_sketchPad.OnlyRemovePanCheckBox();

			AddPresetStrokesPanelToSketchPad(1u);

			m_sketchPad.PlayButtonClicked += m_sketchPad_PlayButtonClicked;
			m_sketchPad.GetDurationFromEditor += m_sketchPad_GetDurationFromEditor;
			m_sketchPad.CheckSynthesizerType += m_sketchPad_CheckSynthesizerType;
			m_sketchPad.SetParameterFromStylus += m_sketchPad_SetParameterFromStylus;
			m_sketchPad.ObjectCreated += m_sketchPad_ObjectCreated;
			m_sketchPad.ObjectMoved += m_sketchPad_ObjectMoved;
			m_sketchPad.ObjectScaled += m_sketchPad_ObjectScaled;
			m_sketchPad.ObjectSelected += m_sketchPad_ObjectSelected;
			m_sketchPad.ObjectsDrawn += m_sketchPad_ObjectsDrawn;
		}

		private SketchPadDisc CreateDisc(WeatherElement element)
		{
			SketchPadDisc disc = new SketchPadDisc();
			disc.Name = element.Name;
			disc.Position = element.Center;
			// Only the outer radius is kept in the element; the inner one is always the default.
			disc.InnerRadius = WeatherElement.DEFAULT_INNER_RADIUS;
			disc.OuterRadius = element.Radius;
			// A global element covers the whole map, so its disc cannot be resized.
			disc.IsScalable = !element.IsGlobal;
			disc.State = element.IsSelected ? SketchPadObject.ObjectState.Selected : SketchPadObject.ObjectState.Normal;
			return disc;
		}

		private void RebuildSketchPadObjects(WeatherPatch patch)
		{
			m_discElements.Clear();
			m_sketchPad.Objects.Clear();
			foreach (WeatherElement element in patch.WeatherElements)
			{
				// The parameter panel is emptied below, so no element stays marked selected
				// without its parameters shown. Inactive elements get no disc.
				element.IsSelected = false;
				if (element.IsActive)
				{
					SketchPadDisc disc = CreateDisc(element);
					m_discElements.Add(disc, element);
					m_sketchPad.Objects.Add(disc);
				}
			}
			ShowElementParameters(null);
			m_sketchPad.Refresh();
		}

		/// <summary>
		/// Draw mode draws the listener's path; Edit mode edits the elements on the map.
		/// </summary>
		private void ApplyMode()
		{
			if (m_cbpMode == null)
				return;

			// m_cbpMode is null when the patch has no "Mode" parameter. Any value other than
			// "Edit" selects the pencil.
			bool editMode = (m_cbpMode.SelectedText == STR_MODE_EDIT);
			m_sketchPad.Tool = editMode ? SketchPadControl.DrawingTool.Select : SketchPadControl.DrawingTool.Pencil;
		}

		private SectionTitlePictureBox GetSectionTitlePicturePanel(Panel parentControl, Image titlePicture, int marginTop = 0)
		{
			var image = new SectionTitlePictureBox();
			image.Width = parentControl.Width - parentControl.Padding.Horizontal;
			image.Height = 20;
			image.Image = titlePicture;
			var margin = image.Margin;
			margin.Bottom = 6;
			margin.Top = marginTop;
			image.Margin = margin;
			image.Width -= image.Margin.Horizontal;
			image.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

			return image;
		}

		/// <summary>
		/// Element type and mode at the top of the left panel, then the selected element's
		/// parameters.
		/// </summary>
		private void AddElementSectionToLeftFlowPanel()
		{
			int width = m_flowPanelLeft.ClientSize.Width - m_flowPanelLeft.Padding.Horizontal;

			foreach (var control in new Control[] { m_cbpElement, m_cbpMode })
			{
				if (control != null)
				{
					// The two boxes sit side by side, each half the inner width less its margins.
					control.Width = width / 2 - control.Margin.Horizontal;
					m_flowPanelLeft.Controls.Add(control);
				}
			}

			m_btnAddElement = new Button();
			m_btnAddElement.FlatStyle = FlatStyle.Flat;
			m_btnAddElement.ForeColor = this.ForeColor;
			m_btnAddElement.Size = new Size(width - 6, 24);
			m_btnAddElement.Text = "Place the element on the map";
			m_btnAddElement.Click += m_btnAddElement_Click;
			m_flowPanelLeft.Controls.Add(m_btnAddElement);

			m_lblSelectedElement = new Label();
			m_lblSelectedElement.Size = new Size(width - 6, 22);
			m_lblSelectedElement.TextAlign = ContentAlignment.MiddleLeft;
			m_lblSelectedElement.Margin = new Padding(3, 9, 3, 3);
			m_flowPanelLeft.Controls.Add(m_lblSelectedElement);

			m_flowPanelElementParameters = new FlowLayoutPanel();
			m_flowPanelElementParameters.AutoScroll = true;
			m_flowPanelElementParameters.FlowDirection = FlowDirection.TopDown;
			m_flowPanelElementParameters.WrapContents = false;
			// The parameter panel fills the height left under the label, less 12.
			m_flowPanelElementParameters.Size = new Size(width, m_flowPanelLeft.ClientSize.Height - m_lblSelectedElement.Bottom - 12);
			m_flowPanelLeft.Controls.Add(m_flowPanelElementParameters);
		}

		private void AddModulationDestinationSectionToSketchPad(List<Control> controls)
		{
			if (controls.Count == 0)
				return;

			var section = new FlowLayoutPanel();
			int width = 0;
			int height = 0;
			foreach (var control in controls)
			{
				// The controls sit in one row, each 120 wide. Three with margins of 3 on each side
				// make a section 3 × 126 = 378 wide.
				control.Width = 120;
				section.Controls.Add(control);
				width += control.Width + control.Margin.Horizontal;
				height = Math.Max(height, control.Height + control.Margin.Vertical);
			}
			section.Size = new Size(width, height);
			m_sketchPad.AddExtraControlToBottom(section);
		}

		private void AddEffectsSectionToRightFlowPanel(List<Control> controls)
		{
			var effectsPictureBox = GetSectionTitlePicturePanel(m_flowPanelRight, Properties.Resources.GSE_Footsteps_Title_Effects);
			m_flowPanelRight.Controls.Add(effectsPictureBox);

			foreach (var control in controls)
			{
				control.Width = m_flowPanelRight.ClientSize.Width - m_flowPanelRight.Padding.Horizontal;
				control.Width -= control.Margin.Horizontal;
				m_flowPanelRight.Controls.Add(control);

				// The impulse display goes right under the Early Ref. slider. Without that
				// parameter m_reverbCtrl stays null, and SetReverbDisplayParameters does nothing.
				if (GetParameterName(control) == "Reverb Early Ref.")
				{
					m_reverbCtrl = new Editor.GameSynthReverbImpulsePanel();
					m_reverbCtrl.Width = m_flowPanelRight.ClientSize.Width - m_flowPanelRight.Padding.Horizontal;
					m_reverbCtrl.Width -= control.Margin.Horizontal;
					m_reverbCtrl.Caption = "Impulse Response";
					m_flowPanelRight.Controls.Add(m_reverbCtrl);
				}
			}
		}

		private string GetParameterName(Control paramControl)
		{
			foreach (var pair in m_allParameterDic)
			{
				if (pair.Value == paramControl)
					return pair.Key;
			}
			// Element controls are not in the dictionary, so they give an empty name.
			return string.Empty;
		}

		/// <summary>
		/// Shows the parameters of one element, without its position, size and active flag,
		/// which the map edits; null empties the panel.
		/// </summary>
		private void ShowElementParameters(WeatherElement element)
		{
			if (m_flowPanelElementParameters == null)
				return;

			m_flowPanelElementParameters.SuspendLayout();
			// Copied to a list first, since disposing a control takes it out of the collection
			// being walked.
			foreach (Control control in m_flowPanelElementParameters.Controls.Cast<Control>().ToList())
			{
				control.Dispose();
			}
			m_flowPanelElementParameters.Controls.Clear();
			// The label shows the prefix of the first parameter's name: "Rain1" for
			// "Rain1:Amplitude".
			m_lblSelectedElement.Text = (element != null) ? element.Parameters[0].Name.Split(':')[0] : string.Empty;

			if (element != null)
			{
				// Leaves room for a vertical scroll bar, so the controls need no horizontal
				// scrolling.
				int width = m_flowPanelElementParameters.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
				// The first four parameters are the ones the map edits, so Parameters must keep
				// them first.
				foreach (Parameter parameter in element.Parameters.Skip(4))
				{
					// The prefix ("Rain1:") is left out of the displayed name.
					string displayName = parameter.Name.Substring(parameter.Name.IndexOf(':') + 1);
					Control control = null;
					if (parameter as NumberParameter != null)
					{
						Editor.GameSynthSliderPanel sliderControl = GUIUtils.GetParameterSliderPanel((NumberParameter)parameter, displayName);
						sliderControl.ValueChanged += gssp_ValueChanged;
						control = sliderControl;
					}
					else if (parameter as EnumParameter != null)
					{
						GameSynthComboBoxPanel comboBoxPanel = GUIUtils.GetParameterComboBoxPanel((EnumParameter)parameter, displayName);
						// Element combo boxes are not in m_allParameterDic, so the full parameter
						// name rides in Tag for their handler.
						comboBoxPanel.Tag = parameter.Name;
						comboBoxPanel.SelectedIndexChanged += elementComboBox_SelectedIndexChanged;
						control = comboBoxPanel;
					}
					else if (parameter as BooleanParameter != null)
					{
						GameSynthCheckBoxPanel checkBoxPanel = GUIUtils.GetParameterCheckBox((BooleanParameter)parameter);
						checkBoxPanel.CheckedChanged += elementCheckBox_CheckedChanged;
						control = checkBoxPanel;
					}

					if (control != null)
					{
						control.Width = width - control.Margin.Horizontal;
						m_flowPanelElementParameters.Controls.Add(control);
					}
				}
			}
			m_flowPanelElementParameters.ResumeLayout();
		}

		private void SetReverbDisplayParameters()
		{
			if (Globals.Patch as WeatherPatch != null && m_reverbCtrl != null)
			{
				// A fresh reverb is built from the patch values each time, then initialized at the
				// settings' sample rate.
				GameSynth.DSP.Reverb2 reverb = new GameSynth.DSP.Reverb2();

				reverb.Damping = (float)Globals.Patch.Parameter_GetValue("Reverb Damping");
				reverb.Dry = (float)Globals.Patch.Parameter_GetValue("Reverb Dry Level");
				reverb.Wet = (float)Globals.Patch.Parameter_GetValue("Reverb Wet Level");
				reverb.RoomSize = (float)Globals.Patch.Parameter_GetValue("Reverb Room Size");
				reverb.LowpassFrequency = (float)Globals.Patch.Parameter_GetValue("Reverb Lowpass");
				reverb.HighpassFrequency = (float)Globals.Patch.Parameter_GetValue("Reverb Highpass");
				// Early Ref. is scaled by 1/1000 before it reaches the reverb: 20 becomes 0.02.
				reverb.EarlyReflection = (float)Globals.Patch.Parameter_GetValue("Reverb Early Ref.") / 1000.0f;
				reverb.Density = (float)Globals.Patch.Parameter_GetValue("Reverb Density");
				reverb.Init(Globals.Settings.SampleRate);

				m_reverbCtrl.Reverb = reverb;
			}
		}

		#endregion

		#region Event Handlers

		private void gssp_ValueChanged(Editor.GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), value);
			NumberParameter param = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(sender.ParameterName)) as NumberParameter;
			if (param != null)
			{
				param.RandomRange = sender.RandomValue;
			}
		}

		private void gssp_ReverbImpulseChanged(Editor.GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			SetReverbDisplayParameters();
		}

		private void gscbp_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIndex)
		{
			string name = GetParameterName(sender);
			// Only controls built for patch parameters are in the dictionary; any other sender is
			// ignored.
			if (name == string.Empty)
				return;

			Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(name), sender.Items[selectedIndex]);

			if (sender == m_cbpMode)
			{
				ApplyMode();
			}
		}

		private void elementComboBox_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIndex)
		{
			Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex((string)sender.Tag), sender.Items[selectedIndex]);
		}

		private void elementCheckBox_CheckedChanged(GameSynthCheckBoxPanel sender, bool check)
		{
			// The only boolean of an element is its global flag: a global element covers the
			// whole map, so its disc can no longer be resized.
			foreach (var pair in m_discElements)
			{
				if (pair.Value.Parameters.Any(parameter => parameter.Name == sender.ParameterName))
				{
					pair.Value.IsGlobal = check;
					pair.Key.IsScalable = !check;
					Globals.Patch.IsModified = true;
					m_sketchPad.Refresh();
					return;
				}
			}
			// Reached only when no element on the map owns the parameter. Otherwise the flag goes
			// to the element, not to the patch value.
			Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), check);
		}

		private void m_btnAddElement_Click(object sender, EventArgs e)
		{
			// The mode is switched before the object-creator tool is set. That way ApplyMode, if
			// the mode change runs it, cannot replace the tool.
			if (m_cbpMode != null && m_cbpMode.SelectedText != STR_MODE_EDIT)
			{
				m_cbpMode.SelectedIndex = m_cbpMode.Items.IndexOf(STR_MODE_EDIT);
			}
			// The next click on the map places an element of the chosen type.
			m_sketchPad.Tool = SketchPadControl.DrawingTool.ObjectCreator;
		}

		/// <summary>
		/// Places an element of the chosen type at the point, in the first free slot of that
		/// type; when all its slots are used, nothing is placed.
		/// </summary>
		private bool m_sketchPad_ObjectCreated(SketchPadControl sender, PointF point)
		{
			var patch = Globals.Patch as WeatherPatch;
			if (patch == null || m_cbpElement == null)
				return false;

			// The element box's index doubles as the type index of WeatherElements, so both must
			// list the types in the same order.
			int type = m_cbpElement.SelectedIndex;
			if (type < 0)
				return false;

			// Returns true only when a disc was placed.
			for (int slot = 0; slot < WeatherPatch.MAX_ELEMENTS_PER_TYPE; slot++)
			{
				WeatherElement element = patch.WeatherElements[type, slot];
				if (!element.IsActive)
				{
					element.IsActive = true;
					element.Center = point;
					element.Radius = WeatherElement.DEFAULT_OUTER_RADIUS;

					SketchPadDisc disc = CreateDisc(element);
					m_discElements.Add(disc, element);
					m_sketchPad.Objects.Add(disc);

					Globals.Patch.IsModified = true;
					m_sketchPad.Refresh();
					return true;
				}
			}

			GameSynthMessageBox.Show("All the elements of this type are already on the map.", "Unable to add the element", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
			return false;
		}

		private void m_sketchPad_ObjectMoved(SketchPadControl sender, SketchPadObject obj, PointF point)
		{
			SketchPadDisc disc = obj as SketchPadDisc;
			// Only discs that stand for elements are copied back.
			if (disc != null && m_discElements.ContainsKey(disc))
			{
				m_discElements[disc].Center = disc.Position;
				Globals.Patch.IsModified = true;
			}
		}

		private void m_sketchPad_ObjectScaled(SketchPadControl sender, SketchPadObject obj, float scale)
		{
			SketchPadDisc disc = obj as SketchPadDisc;
			if (disc != null && m_discElements.ContainsKey(disc))
			{
				m_discElements[disc].Radius = disc.OuterRadius;
				Globals.Patch.IsModified = true;
			}
		}

		private void m_sketchPad_ObjectSelected(SketchPadControl sender, SketchPadObject obj)
		{
			// Selecting anything but an element's disc leaves no element selected and empties the
			// panel.
			WeatherElement selectedElement = null;
			foreach (var pair in m_discElements)
			{
				bool selected = (pair.Key == obj);
				pair.Key.State = selected ? SketchPadObject.ObjectState.Selected : SketchPadObject.ObjectState.Normal;
				pair.Value.IsSelected = selected;
				if (selected)
				{
					selectedElement = pair.Value;
				}
			}
			ShowElementParameters(selectedElement);
			m_sketchPad.Refresh();
		}

		private void m_sketchPad_ObjectsDrawn(SketchPadControl sender, Graphics g, Size clientSize, bool bInRealTime)
		{
			// Only elements with a disc, the active ones, are drawn; each element draws itself.
			foreach (WeatherElement element in m_discElements.Values)
			{
				element.Draw(g, clientSize, bInRealTime);
			}
		}

		/// <summary>
		/// While the pen moves in real time, the elements under it light up.
		/// </summary>
		private void m_sketchPad_SetParameterFromStylus(SketchPadControl sender, float posX, float posY, float pressure)
		{
			Size clientSize = sender.StrokePanel.ClientSize;
			foreach (WeatherElement element in m_discElements.Values)
			{
				// Reset on every pen move, so the lighting follows only the current point.
				element.ResetOpacity();
				element.AdjustOpacity(new PointF(posX, posY), clientSize);
			}
		}

		private void m_sketchPad_PlayButtonClicked(SketchPadControl sender)
		{
			// Remembered so Patch_ChangedPlayingState resets this button's images.
			m_playButton = m_sketchPad;
			// A synth that is fading out counts as stopped, so a click starts new playback.
			if ((Globals.Playback.EngineMode == Playback.Mode.Idle) ||
				(Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut))
			{
				m_sketchPad.SetPlayButtonImages(false);
				// Subscribed before playback starts, so the end of playback reaches the handler.
				Globals.Patch.ChangedPlayingState += Patch_ChangedPlayingState;
				this.PlaybackByMainPlayButton();
			}
			else
			{
				Globals.Patch.IsPlaying = false;
				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

				m_sketchPad.SetPlayButtonImages(true);
				Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
			}
		}

		private float m_sketchPad_GetDurationFromEditor(SketchPadControl sender)
		{
			// Converts seconds to milliseconds: 1.0 gives 1000.
			return m_duration * 1000.0f;
		}

		private bool m_sketchPad_CheckSynthesizerType(SketchPadControl sender)
		{
			return this.CheckPatchType(Globals.Patch);
		}

		private void Patch_ChangedPlayingState(Patch sender)
		{
			if (sender.IsPlaying == false)
			{
				if (m_playButton != null)
				{
					m_playButton.SetPlayButtonImages(true);
				}

				// The handler removes itself once playback has stopped, so it runs once per
				// playback.
				Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;

				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

				Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_sketchPad = new GameSynth.Controls.SketchPadControl();
			this.m_flowPanelLeft = new System.Windows.Forms.FlowLayoutPanel();
			this.m_flowPanelRight = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			this.m_sketchPad.ActiveStrokeCount = -1;
			this.m_sketchPad.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.m_sketchPad.ClearStrokeEachTime = true;
			this.m_sketchPad.ComboBoxIndex = 0;
			this.m_sketchPad.DrawAnalysisSpectralHoriLine = false;
			this.m_sketchPad.DrawTextOnTopOfPanelImage = false;
			this.m_sketchPad.InitialSketchPadSize = new System.Drawing.Size(444, 564);
			this.m_sketchPad.Location = new System.Drawing.Point(465, 3);
			this.m_sketchPad.Name = "m_sketchPad";
			this.m_sketchPad.NoNeedSenselRealTimeStrokeDrawing = false;
			this.m_sketchPad.NoStrokesText = "Place elements, then draw a path";
			this.m_sketchPad.NumericUpDownEnabled = false;
			this.m_sketchPad.Size = new System.Drawing.Size(515, 794);
			this.m_sketchPad.SketchPadBakColor = System.Drawing.Color.White;
			this.m_sketchPad.SketchPadPanelImage = null;
			this.m_sketchPad.TabIndex = 1;
			this.m_sketchPad.VisibleBackgroundSelector = true;
			this.m_sketchPad.VisibleColorButton = true;
			this.m_sketchPad.VisibleComboBox = false;
			this.m_sketchPad.VisibleEnvelopeCheckBox = false;
			this.m_sketchPad.VisibleNumericUpDowns = false;
			this.m_sketchPad.VisiblePanCheckBox = false;
			this.m_sketchPad.VisiblePictureGenerator = false;
			this.m_sketchPad.VisiblePlayButton = true;
			this.m_sketchPad.VisiblePressureCheckBox = false;
			this.m_flowPanelLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)));
			this.m_flowPanelLeft.Location = new System.Drawing.Point(0, 3);
			this.m_flowPanelLeft.Margin = new System.Windows.Forms.Padding(0, 3, 9, 3);
			this.m_flowPanelLeft.Name = "m_flowPanelLeft";
			this.m_flowPanelLeft.Size = new System.Drawing.Size(453, 794);
			this.m_flowPanelLeft.TabIndex = 0;
			this.m_flowPanelRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.m_flowPanelRight.Location = new System.Drawing.Point(992, 3);
			this.m_flowPanelRight.Margin = new System.Windows.Forms.Padding(9, 3, 0, 3);
			this.m_flowPanelRight.Name = "m_flowPanelRight";
			this.m_flowPanelRight.Size = new System.Drawing.Size(228, 794);
			this.m_flowPanelRight.TabIndex = 2;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.Controls.Add(this.m_flowPanelRight);
			this.Controls.Add(this.m_flowPanelLeft);
			this.Controls.Add(this.m_sketchPad);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.MinimumSize = new System.Drawing.Size(1220, 800);
			this.Name = "WeatherEditor";
			this.Size = new System.Drawing.Size(1220, 800);
			this.ResumeLayout(false);
		}
	}
}
