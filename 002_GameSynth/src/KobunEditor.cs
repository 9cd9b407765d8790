/*
 * Builds and runs the editing surface for a KobunPatch. InitializeParameters walks the patch's
 * parameters, makes one control per parameter by its type, stores each under its parameter name in
 * m_allParameterDic, and places the controls in sections: the left flow panel, a strip below the
 * sketch pad, or the right flow panel. The control event handlers write edits back to
 * Globals.Patch, finding the parameter by looking up the sender in the dictionary. The sketch
 * pad's play button subscribes Patch_ChangedPlayingState before playback starts, and that handler
 * unsubscribes and restores the button images once the patch stops playing. InitializeParameters
 * must run before ResetParameters and Shown, because those use the controls it creates.
 */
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
	/// Editor for KobunPatch. OnLoad configures the sketch pad, and InitializeParameters fills the
	/// three side areas with controls.
	/// </summary>
	public class KobunEditor : EditorBase
	{
		private System.ComponentModel.IContainer components;
		private SketchPadControl m_sketchPad;
		private FlowLayoutPanel m_flowPanelLeft;
		private FlowLayoutPanel m_flowPanelRight;

		/// <summary>
		/// Cleared on each stylus-down in UpdateStylusInfo; nothing else here reads it.
		/// </summary>
		private List<int> m_listPackets = new List<int>();

		private Color m_currentStrokeColor = Color.Gold;
		private IPlayButtonControl m_playButton;
		/// <summary>
		/// True from a stylus-down packet until the matching stylus-up packet.
		/// </summary>
		private bool m_bStylusInput = false;

		/// <summary>
		/// Lock object guarding reads of m_bmpRenderTargetClone in m_sketchPad_DrawStrokes.
		/// </summary>
		private object m_syncObject = new object();
		private Bitmap m_bmpRenderTargetClone;

		/// <summary>
		/// Reset to the current tick count on every stylus-down.
		/// </summary>
		private int m_lastTickCount = Environment.TickCount;

		/// <summary>
		/// The three stroke modulation destination combo boxes. Their Tag holds the parameter name
		/// ("Pos X", "Pos Y", "Pressure"), which CheckStrokeModulationDestinationDuplicate uses to
		/// read patch values.
		/// </summary>
		private GameSynthComboBoxPanel m_rcbpStrokeXModulation;
		private GameSynthComboBoxPanel m_rcbpStrokeYModulation;
		private GameSynthComboBoxPanel m_rcbpStrokePressureModulation;

		private GameSynthEnumSelector m_ctrlPersonality;
		private GameSynthEnumSelector m_ctrlMood;

		private Editor.GameSynthReverbImpulsePanel m_reverbCtrl;

		/// <summary>
		/// Each section builder overwrites this field, so after InitializeParameters it holds the
		/// Language title picture box.
		/// </summary>
		private Control m_ctrlKobunSectionHeader;

		/// <summary>
		/// Stroke duration edited through the dialog in CreatePresetStrokeData.
		/// m_sketchPad_GetDurationFromEditor reports it multiplied by 1000, so the default 1.0 is
		/// reported as 1000.
		/// </summary>
		private float m_duration = 1.0f;

		public KobunEditor()
		{
			InitializeComponent();
			m_sketchPad.NoNeedSenselRealTimeStrokeDrawing = true;
			m_sketchPad.StrokePanel.AllowDrop = true;
		}

		protected override void OnLoad(EventArgs e)
		{
			// The sketch pad is configured and its events are hooked before ResetSketchPadControl
			// loads the patch's strokes and resets the colour.
			SetupSketchPad();
			ResetSketchPadControl();

			base.OnLoad(e);
		}

		public override void InitializeParameters(Patch patch)
		{
			// Only Kobun patches build controls; for any other patch type the existing dictionary
			// and panels are left as they are.
			if (patch as KobunPatch != null)
			{
				// A fresh dictionary is made on each call. Parameter names must be unique, because
				// Dictionary.Add throws on a duplicate key.
				m_allParameterDic = new Dictionary<String, Control>();

				// These name lists decide which section a control joins. A parameter not listed in
				// any of them is still stored in the dictionary but is placed nowhere.
				String[] personalitySection = { "Personality" };
				String[] moodSection = { "Mood"};
				String[] phonemeSection = { "Speed", "Variation" };
				String[] modulationDestinationSection = { "Pos X", "Pos Y", "Pressure" };
				String[] effectsSection = {
					"EQ Control", "Reverb Room Size", "Reverb Density", "Reverb Early Ref.",
					"Reverb Damping", "Reverb Lowpass", "Reverb Highpass", "Reverb Dry Level",
					"Reverb Wet Level", "Gain" };

				List<Control> personalityControls = new List<Control>();
				List<Control> moodControls = new List<Control>();
				List<Control> phonemeControls = new List<Control>();
				List<Control> modulationDestinationControls = new List<Control>();
				List<Control> effectsControls = new List<Control>();

				for (int i = 0; i < patch.Parameter_GetNumber(); ++i)
				{
					Parameter parameter = patch.Parameter_GetInfo((short)i);
					string parameterName = parameter.Name;
					Control control = null;

					if (parameter as NumberParameter != null)
					{
						Editor.GameSynthSliderPanel sliderControl = GUIUtils.GetParameterSliderPanel((NumberParameter)parameter, parameterName);
						sliderControl.ValueChanged += gssp_ValueChanged;

						// Only these four reverb sliders also redraw the impulse response display.
						// The other reverb sliders just set their value, and the display picks
						// them up the next time it is rebuilt.
						if (new String[] { "Reverb Room Size", "Reverb Density", "Reverb Early Ref.", "Reverb Damping" }.Contains(parameter.Name))
						{
							sliderControl.ValueChanged += gssp_ReverbImpulseChanged;
						}

						control = sliderControl;
					}
					else if (parameter as EnumParameter != null)
					{
						// The control is chosen by flags: Visual gives a button selector, flags
						// exactly equal to Random give a random combo box, and anything else gives
						// a plain combo box.
						if ((parameter.ParamFlags & Parameter.Flags.Visual) != 0x00)
						{
							GameSynthEnumSelector enumSelector = new GameSynthEnumSelector();
							// Personality and Mood selectors are also kept in fields, so that
							// ResetParameters can reset them directly.
							if (parameter.Name == "Personality" || parameter.Name == "Mood")
							{
								enumSelector.MarginBottom = 25;
								if (parameter.Name == "Personality")
								{
									m_ctrlPersonality = enumSelector;
								}
								else
								{
									m_ctrlMood = enumSelector;
									m_ctrlMood.ButtonsPerRow = 6;
								}
							}
							enumSelector.Initialize("Kobun", (EnumParameter)parameter);
							control = enumSelector;
						}
						else if (parameter.ParamFlags == Parameter.Flags.Random)
						{
							GameSynthRandomComboBoxPanel comboBoxPanel = GUIUtils.GetParameterRandomComboBoxPanel((EnumParameter)parameter, parameterName);
							comboBoxPanel.Load += gsrcbp_Load;
							comboBoxPanel.SelectedIndexChanged += gsrcbp_SelectedIndexChanged;
							comboBoxPanel.SizeChanged += gsrcbp_SizeChanged;

							control = comboBoxPanel;
						}
						else
						{
							GameSynthComboBoxPanel comboBoxPanel = GUIUtils.GetParameterComboBoxPanel((EnumParameter)parameter, parameterName);
							comboBoxPanel.Load += gscbp_Load;
							comboBoxPanel.SelectedIndexChanged += gscbp_SelectedIndexChanged;

							control = comboBoxPanel;
						}
					}
					else if (parameter as BooleanParameter != null)
					{
						GameSynthCheckBoxPanel checkBoxPanel = GUIUtils.GetParameterCheckBox((BooleanParameter)parameter, null);
						checkBoxPanel.CheckedChanged += gscbp_CheckedChanged;

						control = checkBoxPanel;
					}
					else if (parameter as EQCurveParameter != null)
					{
						Editor.GameSynthEq5BandsModulePanel eqPanel = GUIUtils.GetParameterEq5BandsPanel((EQCurveParameter)parameter, parameter.Name);
						eqPanel.SizeChanged += gse5bmp_SizeChanged;

						control = eqPanel;
					}

					// For a parameter of none of the four handled types, control stays null; it
					// still goes into the lists and the dictionary.
					if (new List<string>(personalitySection).Contains(parameter.Name))
					{
						personalityControls.Add(control);
					}
					else if (new List<string>(moodSection).Contains(parameter.Name))
					{
						moodControls.Add(control);
					}
					else if (new List<string>(phonemeSection).Contains(parameter.Name))
					{
						phonemeControls.Add(control);
					}
					else if (new List<string>(modulationDestinationSection).Contains(parameter.Name))
					{
						modulationDestinationControls.Add(control);
					}
					else if (new List<string>(effectsSection).Contains(parameter.Name))
					{
						effectsControls.Add(control);
					}
					// Keyed by parameter name. GetParameterIndex and GetParameterName search this
					// dictionary in reverse, from control to name.
					m_allParameterDic.Add(parameter.Name, control);
				}

				// The call order sets the top-to-bottom order of the left panel: Personality, then
				// Mood, then Language.
				AddPersonalitySectionToLeftFlowPanel(personalityControls);
				AddMoodSectionToLeftFlowPanel(moodControls);
				AddPhonemeSectionToLeftFlowPanel(phonemeControls);
				AddModulationDestinationSectionToSketchPad(modulationDestinationControls);
				AddEffectsSectionToRightFlowPanel(effectsControls);
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			m_sketchPadControl.ResizeAndSetBackgroundImage();

			this.Refresh();
		}

		public override bool CheckPatchType(Patch patch)
		{
			return (patch as KobunPatch != null);
		}

		/// <summary>
		/// Every packet is forwarded to the sketch pad. A stylus-down packet also sets the flag
		/// and, on the UI thread, focuses the pad and clears the packet list and tick baseline.
		/// </summary>
		public override void UpdateStylusInfo(object data)
		{
			if (data as Microsoft.StylusInput.PluginData.StylusDownData != null)
			{
				m_bStylusInput = true;

				// Invoke runs the block on the control's UI thread and waits for it to finish
				// before returning.
				this.Invoke((MethodInvoker)delegate
				{
					m_sketchPad.Focus();

					m_listPackets.Clear();

					m_lastTickCount = Environment.TickCount;
				});
			}
			else if (data as Microsoft.StylusInput.PluginData.StylusUpData != null)
			{
				m_bStylusInput = false;
			}

			m_sketchPad.UpdateStylusInfo(data);
		}

		/// <summary>
		/// Pushes the sketch pad's parameter curves into the patch and initialises it. When
		/// Initialize returns false there is nothing to play, so the playing-state handler is run
		/// directly and the main form is told that playback has finished.
		/// </summary>
		public override void PlaybackByMainPlayButton()
		{
			var patch = Globals.Patch as KobunPatch;

			if (patch != null)
			{
				patch.SetSketchPadParameterCurves(base.BuildParameterCurveList());
				if (patch.Initialize(false))
				{
					this.RaisePatchInitialized();
					Globals.Playback.PlaySynth(Globals.Patch);
				}
				else //there is nothing to Playback
				{
					// Removing a handler that is not subscribed does nothing in C#. The direct
					// call below resets the buttons only when IsPlaying is already false.
					Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
					this.Patch_ChangedPlayingState(Globals.Patch);

					Globals.MainForm.PlaybackFinished();
				}
			}
		}

		/// <summary>
		/// Needs InitializeParameters to have run for a Kobun patch, since m_ctrlMood and
		/// m_ctrlPersonality are assigned there. The EQ panels are rebound to the current patch's
		/// "EQ Control" parameter object.
		/// </summary>
		public override void ResetParameters(ResetSource source)
		{
			base.ResetParameters(source);

			foreach (var control in m_allParameterDic.Values)
			{
				var eq5bPanel = control as Editor.GameSynthEq5BandsModulePanel;
				if (eq5bPanel != null)
				{
					EQCurveParameter param = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex("EQ Control")) as EQCurveParameter;
					if (param != null)
					{
						eq5bPanel.Parameter = param;
					}
				}
			}

			var moodEnumParam = Globals.Patch.Parameter_GetInfoByName("Mood") as EnumParameter;
			// Convert.ToInt16 means the enum values must fit in a short.
			m_ctrlMood.Reset(moodEnumParam, Convert.ToInt16(moodEnumParam.Value));

			var personalityEnumParam = Globals.Patch.Parameter_GetInfoByName("Personality") as EnumParameter;
			m_ctrlPersonality.Reset(personalityEnumParam, Convert.ToInt16(personalityEnumParam.Value));
		}

		protected override void ResetSketchPadControl()
		{
			var patch = Globals.Patch as KobunPatch;
			if (patch != null)
			{
				m_sketchPad.UpdateStrokePanel(patch, false);
			}
			m_sketchPad.SetStrokeColor(Color.Gold, true);
		}

		/// <summary>
		/// Shows a modal duration dialog centred on the stroke panel before the base class creates
		/// the preset stroke. The dialog's chosen duration is stored in m_duration.
		/// </summary>
		public override void CreatePresetStrokeData(Editor.HelperControl.WhooshHelper.WhooshPresetStrokesListPanel.StrokeData data)
		{

			using (var form = new ImpactStrokeDurationSettingsForm())
			{
				form.Duration = m_duration;
				form.StartPosition = FormStartPosition.Manual;
				// This places the form's top-left corner at the panel's centre in screen
				// coordinates. The next two lines shift it back by half its size. For a 200x100
				// form over a panel centred at screen (600,400), the form ends at (500,350), so
				// its centre lands on (600,400).
				form.Location = m_sketchPadControl.StrokePanel.PointToScreen(new Point(m_sketchPadControl.StrokePanel.Width / 2, m_sketchPadControl.StrokePanel.Height / 2));
				form.Left -= form.Width / 2;
				form.Top -= form.Height / 2;
				form.ShowDialog(m_sketchPadControl.StrokePanel);

				// Read back however the dialog was closed, so m_duration always reflects the
				// form's last value.
				m_duration = form.Duration;
			}
			base.CreatePresetStrokeData(data);
		}

		public override void Shown()
		{
			//HelperEditor.HELPER#3. To Shown
			ShownHelperForEditorWithSketchPad();

			//UserDefined
			SetReverbDisplayParameters();

			base.Shown();
		}

		public override void RemoveFromParent()
		{
			//HelperEditor.HELPER#4. To RemoveFromParent
			RemoveFromParentHelperForEditorWithSketchPad();

			base.RemoveFromParent();
		}

		public override void DisplayTutorial(Action<Control> actScrollControlIntoView)
		{
		}

		public override IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(Action<Control> actScrollControlIntoView)
		{
			return null;
		}

		// Private functions

		private void SetupSketchPad()
		{
			// Called once from OnLoad; calling it again would subscribe each handler a second
			// time. ClearStrokeEachTime set here overrides the designer's false value.
			m_sketchPad.VisibleBackgroundSelector = false;
			m_sketchPad.VisibleComboBox = false;
			m_sketchPad.ClearStrokeEachTime = true;
			m_sketchPad.DrawTextOnTopOfPanelImage = false;

			m_sketchPad.OnlyRemoveEnvelopeCheckBox();
			m_sketchPad.OnlyRemovePressureCheckBox();
			m_sketchPad.OnlyRemovePanCheckBox();

			m_sketchPad.SetStrokeColor(m_currentStrokeColor, false);

			AddPresetStrokesPanelToSketchPad(1u);

			m_sketchPad.PlayButtonClicked += m_sketchPad_PlayButtonClicked;
			m_sketchPad.StrokeColorChanged += m_sketchPad_StrokeColorChanged;
			m_sketchPad.GetDurationFromEditor += m_sketchPad_GetDurationFromEditor;
			m_sketchPad.PlayByRandom += m_sketchPad_PlayByRandom;
			m_sketchPad.CheckSynthesizerType += m_sketchPad_CheckSynthesizerType;
			m_sketchPad.AddStroke += m_sketchPad_AddStroke;
			m_sketchPad.DrawStrokes += m_sketchPad_DrawStrokes;
		}

		/// <summary>
		/// Reverse lookup from a control to its patch parameter index, with -1 when the control is
		/// not in the dictionary. Single throws if the same control is stored under two names.
		/// </summary>
		private short GetParameterIndex(Control paramControl)
		{
			if (m_allParameterDic.ContainsValue(paramControl))
			{
				// The null check skips entries whose control was never created.
				String key = m_allParameterDic.Single(pair => pair.Value != null ? pair.Value.Equals(paramControl) : false).Key;

				return Globals.Patch.Parameter_GetIndex(key);
			}

			return -1;
		}

		/// <summary>
		/// Same reverse lookup as GetParameterIndex, but returns the name, or an empty string when
		/// the control is not found.
		/// </summary>
		private string GetParameterName(Control paramControl)
		{
			if (m_allParameterDic.ContainsValue(paramControl))
			{
				String key = m_allParameterDic.Single(pair => pair.Value != null ? pair.Value.Equals(paramControl) : false).Key;

				return key;
			}

			return string.Empty;
		}

		/// <summary>
		/// Fits the title strip inside the parent's padding and then inside its own margin. With a
		/// 453-wide parent, no padding and the default 3-pixel left and right margins, the width
		/// becomes 453 - 6 = 447.
		/// </summary>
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

		private void AddPersonalitySectionToLeftFlowPanel(List<Control> controls)
		{
			var personalityPictureBox = GetSectionTitlePicturePanel(m_flowPanelLeft, Properties.Resources.GSE_Kobun_Title_Personality);
			m_flowPanelLeft.Controls.Add(personalityPictureBox);
			m_ctrlKobunSectionHeader = personalityPictureBox;

			int dX = 0;
			foreach (var control in controls)
			{
				control.Left = dX;
				// Each control takes half the usable width minus its own margin, using integer
				// division. A 453-wide client area gives 226, and with 3-pixel side margins the
				// control ends at 220.
				control.Width = (m_flowPanelLeft.ClientSize.Width - m_flowPanelLeft.Padding.Horizontal) / 2;
				control.Width -= control.Margin.Horizontal;
				m_flowPanelLeft.Controls.Add(control);
				dX += (m_flowPanelLeft.ClientSize.Width - m_flowPanelLeft.Padding.Horizontal) / 2;
			}
		}

		private void AddMoodSectionToLeftFlowPanel(List<Control> controls)
		{
			// The top margin of 9 separates this title from the section above it.
			var moodPictureBox = GetSectionTitlePicturePanel(m_flowPanelLeft, Properties.Resources.GSE_Kobun_Title_Mood, 9);

			m_flowPanelLeft.Controls.Add(moodPictureBox);
			m_ctrlKobunSectionHeader = moodPictureBox;

			foreach (var control in controls)
			{
				control.Width = (m_flowPanelLeft.ClientSize.Width - m_flowPanelLeft.Padding.Horizontal) / 2;
				control.Width -= control.Margin.Horizontal;
				m_flowPanelLeft.Controls.Add(control);
			}
		}

		private void AddPhonemeSectionToLeftFlowPanel(List<Control> controls)
		{
			var phonemePictureBox = GetSectionTitlePicturePanel(m_flowPanelLeft, Properties.Resources.GSE_Kobun_Title_Language, 9);

			m_flowPanelLeft.Controls.Add(phonemePictureBox);
			m_ctrlKobunSectionHeader = phonemePictureBox;

			// Phoneme controls are not flowed. They sit in a plain panel the full size of the left
			// client area, at absolute positions starting at y = 10 and stepping by 50, so Speed
			// lands at 10 and Variation at 60.
			var sketchPadModulationDestSection = new Panel
			{
				Size = m_flowPanelLeft.ClientSize,
			};

			UInt16 y = 10;
			foreach (var control in controls)
			{
				control.Width = (m_flowPanelLeft.ClientSize.Width - m_flowPanelLeft.Padding.Horizontal) / 2;
				control.Width -= control.Margin.Horizontal;
				control.Left = control.Margin.Horizontal;
				control.Top = y;
				sketchPadModulationDestSection.Controls.Add(control);
				y += 50;
			}

			m_flowPanelLeft.Controls.Add(sketchPadModulationDestSection);
		}


		/// <summary>
		/// Forces the combo boxes to 90 pixels wide and pairs each with a label. It sizes a flow
		/// panel to hold them all in one row, then finds the three destination combo boxes by name.
		/// Max throws on an empty sequence, so at least one combo box must be among controls.
		/// </summary>
		private void AddModulationDestinationSectionToSketchPad(List<Control> controls)
		{
			controls.ForEach(ctrl => { ctrl.Width = 90; });
			var allModulationControls = GetAllSketchPadModulationControls(controls);

			// Width is the sum of every width plus horizontal margin; height is the tallest
			// control plus the largest vertical margin.
			int width = allModulationControls.Sum(ctrl => ctrl.Width + ctrl.Margin.Horizontal);
			int height = allModulationControls.Max(ctrl => ctrl.Height) + allModulationControls.Max(ctrl => ctrl.Margin.Vertical);

			var sketchPadModulationDestSection = new FlowLayoutPanel
			{
				Size = new Size(width, height),
			};
			allModulationControls.ForEach(ctrl => { sketchPadModulationDestSection.Controls.Add(ctrl); });

			m_sketchPad.AddExtraControlToBottom(sketchPadModulationDestSection);
			m_sketchPad.VisiblePictureGenerator = true;

			foreach (var ctrl in allModulationControls)
			{
				foreach (var pair in m_allParameterDic)
				{
					// The labels added by GetAllSketchPadModulationControls are not in the
					// dictionary, so only combo boxes can match here.
					if (pair.Value == ctrl)
					{
						if (pair.Key == "Pos X")
						{
							m_rcbpStrokeXModulation = ctrl as GameSynthComboBoxPanel;
							m_rcbpStrokeXModulation.Tag = "Pos X";
							break;
						}
						else if (pair.Key == "Pos Y")
						{
							m_rcbpStrokeYModulation = ctrl as GameSynthComboBoxPanel;
							m_rcbpStrokeYModulation.Tag = "Pos Y";
							break;
						}
						else if (pair.Key == "Pressure")
						{
							m_rcbpStrokePressureModulation = ctrl as GameSynthComboBoxPanel;
							m_rcbpStrokePressureModulation.Tag = "Pressure";
							break;
						}
					}
				}

				// Stops scanning as soon as all three destinations are found.
				if (m_rcbpStrokePressureModulation != null && m_rcbpStrokeXModulation != null && m_rcbpStrokeYModulation != null)
					break;
			}

			// All three fields must be set by now, because each check reads the Tag of all three.
			// The true argument resets any clashing choice to the parameter default, or to 0 if
			// the default also clashes.
			CheckStrokeModulationDestinationDuplicate(m_rcbpStrokeXModulation, true);
			CheckStrokeModulationDestinationDuplicate(m_rcbpStrokeYModulation, true);
			CheckStrokeModulationDestinationDuplicate(m_rcbpStrokePressureModulation, true);
		}

		/// <summary>
		/// Reads the stored patch values of the three destinations and compares cbp's selection
		/// with the other two. A nonzero match is a clash: the selection reverts to the fallback
		/// and true is returned. For example, with X = 2 and Y = 3 stored, choosing 2 for Pressure
		/// finds 2 in {2, 3}, and Pressure reverts to its stored value. Index 0 never clashes.
		/// </summary>
		private bool CheckStrokeModulationDestinationDuplicate(GameSynthComboBoxPanel cbp, bool setDefault = false)
		{
			var param = (EnumParameter)(Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(cbp.Tag.ToString())));
			int posX = Convert.ToInt32(Globals.Patch.Parameter_GetValue(m_rcbpStrokeXModulation.Tag.ToString()));
			int posY = Convert.ToInt32(Globals.Patch.Parameter_GetValue(m_rcbpStrokeYModulation.Tag.ToString()));
			int pressure = Convert.ToInt32(Globals.Patch.Parameter_GetValue(m_rcbpStrokePressureModulation.Tag.ToString()));
			int[] values = null;
			if (cbp == m_rcbpStrokeXModulation)
			{
				values = new int[2] { posY, pressure };
			}
			else if (cbp == m_rcbpStrokeYModulation)
			{
				values = new int[2] { posX, pressure };
			}
			else if (cbp == m_rcbpStrokePressureModulation)
			{
				values = new int[2] { posX, posY };
			}

			int value = Convert.ToInt32(param.Value);

			if (setDefault)
			{
				value = Convert.ToInt32(param.DefaultValue);
				if(values.Contains(value))
				{
					value = 0;
				}
			}

			// The selected index is compared directly with stored parameter values, so item
			// positions must equal enum values.
			if (cbp.SelectedIndex != 0 && values.Contains(cbp.SelectedIndex))
			{
				cbp.SelectedIndex = value;
				return true;
			}
			else
			{
				// With no clash, the sketch pad's numeric up-downs are switched on or off by
				// comparing the selected item with "pitch".
				if (cbp.Items[cbp.SelectedIndex] == "pitch")
				{
					if (!(m_sketchPad.NumericUpDownEnabled))
					{
						m_sketchPad.NumericUpDownEnabled = true;
					}
				}
				else if ((m_sketchPad.NumericUpDownEnabled))
				{
					m_sketchPad.NumericUpDownEnabled = false;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns label, combo box pairs in input order and drops anything that is not a combo
		/// box. Each label is measured while AutoSize is on, then fixed at that width and the combo
		/// box's height so the pair lines up. The combo box's left margin is set to 0 so the label
		/// sits right against it.
		/// </summary>
		private List<Control> GetAllSketchPadModulationControls(List<Control> baseControls)
		{
			List<Control> result = new List<Control>();

			foreach (var ctrl in baseControls)
			{
				var cbp = ctrl as GameSynthComboBoxPanel;
				if(cbp != null)
				{
					cbp.HideTitle();
					var label = new Label
					{
						AutoSize = true,
						Font = this.Font,
						ForeColor = this.ForeColor,
						Text = cbp.Title,
						TextAlign = ContentAlignment.MiddleLeft,
					};

					int preferredWidth = label.PreferredWidth;
					label.AutoSize = false;
					label.Width = preferredWidth;
					label.Height = cbp.Height;

					label.Margin = new Padding(left: 3, top: 3, right: 0, bottom: 3);

					result.Add(label);

					cbp.Margin = new Padding(left: 0, top: cbp.Margin.Top, right: cbp.Margin.Right, bottom: cbp.Margin.Bottom);
					result.Add(cbp);
				}
			}

			return result;
		}

		/// <summary>
		/// Returns a clone of the first user background image, so the caller owns and must dispose
		/// the copy.
		/// </summary>
		private Image GetUserBackgroundImage(ISketchPadData sketchPadData)
		{
			return (Image)sketchPadData.UserBackGroundImageData[0].Image.Clone();
		}

		/// <summary>
		/// Effects controls take the full usable width of the right panel. The impulse response
		/// panel is inserted directly after the "Reverb Early Ref." slider. This relies on the
		/// dictionary already holding that control, which InitializeParameters guarantees by
		/// filling it first.
		/// </summary>
		private void AddEffectsSectionToRightFlowPanel(List<Control> controls)
		{
			var effectsPictureBox = GetSectionTitlePicturePanel(m_flowPanelRight, Properties.Resources.GSE_Footsteps_Title_Effects);
			m_flowPanelRight.Controls.Add(effectsPictureBox);

			foreach (var control in controls)
			{
				control.Width = m_flowPanelRight.ClientSize.Width - m_flowPanelRight.Padding.Horizontal;
				control.Width -= control.Margin.Horizontal;
				m_flowPanelRight.Controls.Add(control);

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

		/// <summary>
		/// Only the "Pitch Scale" combo box affects the sketch pad: its numeric up-downs are
		/// enabled exactly when that box shows "None".
		/// </summary>
		private void ChangeSketchPadNumericUpDownsEnabledByPitchScaleValue(GameSynthComboBoxPanel comboBoxPanel)
		{
			foreach (var pair in m_allParameterDic)
			{
				if (pair.Value == comboBoxPanel)
				{
					if (pair.Key == "Pitch Scale")
					{
						m_sketchPad.NumericUpDownEnabled = (comboBoxPanel.SelectedText == "None");
					}
				}
			}
		}

		// Control event

		private void gssp_ValueChanged(Editor.GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			// The value and the slider's random range are both written back to the patch
			// parameter.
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

		/// <summary>
		/// Rebuilds a reverb from the current patch values, initialises it at the global sample
		/// rate, and hands it to the impulse panel for display. Early reflection is divided by 1000
		/// first, so a stored 20 becomes 0.02.
		/// </summary>
		private void SetReverbDisplayParameters()
		{
			if (Globals.Patch as KobunPatch != null)
			{
				GameSynth.DSP.Reverb2 reverb = new GameSynth.DSP.Reverb2();

				reverb.Damping = (float)Globals.Patch.Parameter_GetValue("Reverb Damping");
				reverb.Dry = (float)Globals.Patch.Parameter_GetValue("Reverb Dry Level");
				reverb.Wet = (float)Globals.Patch.Parameter_GetValue("Reverb Wet Level");
				reverb.RoomSize = (float)Globals.Patch.Parameter_GetValue("Reverb Room Size");
				reverb.LowpassFrequency = (float)Globals.Patch.Parameter_GetValue("Reverb Lowpass");
				reverb.HighpassFrequency = (float)Globals.Patch.Parameter_GetValue("Reverb Highpass");
				reverb.EarlyReflection = (float)Globals.Patch.Parameter_GetValue("Reverb Early Ref.") / 1000.0f;
				reverb.Density = (float)Globals.Patch.Parameter_GetValue("Reverb Density");
				reverb.Init(Globals.Settings.SampleRate);

				m_reverbCtrl.Reverb = reverb;
			}
		}

		private void gsrcbp_Load(Object sender, EventArgs e)
		{
			// When the random combo box loads, it copies the parameter's random name indices into
			// the control.
			var rcbp = sender as GameSynthRandomComboBoxPanel;
			if (rcbp != null)
			{
				if (m_allParameterDic.ContainsValue(rcbp))
				{
					var param = Globals.Patch.Parameter_GetInfo(GetParameterIndex(rcbp)) as EnumParameter;
					if (param != null)
					{
						rcbp.RandomNameIndices = param.RandomNameIndices;
					}
				}
			}
		}

		private void gsrcbp_SelectedIndexChanged(GameSynthRandomComboBoxPanel sender, int selectedIndex, short[] randomIndices)
		{
			if (m_allParameterDic.ContainsValue(sender))
			{
				var param = Globals.Patch.Parameter_GetInfo(GetParameterIndex(sender)) as EnumParameter;
				if (param != null)
				{
					// Writes straight to the EnumParameter object rather than through
					// Parameter_SetValue.
					param.Value = selectedIndex;
					param.RandomNameIndices = randomIndices;
				}
			}
		}

		private void gsrcbp_SizeChanged(object sender, EventArgs e)
		{
			var ctrl = sender as Control;
			if (ctrl != null)
			{
				ctrl.Refresh();
			}
		}

		private void gscbp_Load(Object sender, EventArgs e)
		{
			var rcbp = sender as GameSynthComboBoxPanel;
			if (rcbp != null)
			{
				if (m_allParameterDic.ContainsValue(rcbp))
				{
					ChangeSketchPadNumericUpDownsEnabledByPitchScaleValue(rcbp);
				}
			}
		}

		private void gscbp_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIdex)
		{
			if (m_allParameterDic.ContainsValue(sender))
			{
				// A clash among the three stroke destinations cancels the write. The combo box has
				// already been reverted by the duplicate check.
				if (sender == m_rcbpStrokePressureModulation
					|| sender == m_rcbpStrokeXModulation
					|| sender == m_rcbpStrokeYModulation
					)
				{
					if (CheckStrokeModulationDestinationDuplicate(sender))
					{
						return;
					}
				}

				// Writes the selected item object, not its index, to the patch.
				Globals.Patch.Parameter_SetValue(GetParameterIndex(sender), sender.Items[selectedIdex]);

				ChangeSketchPadNumericUpDownsEnabledByPitchScaleValue(sender);
			}
		}

		private void gscbp_CheckedChanged(GameSynthCheckBoxPanel sender, bool check)
		{
			Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), check);
		}

		private void gsslp_ClickPlayButton(Editor.GameSynthSampleListPanel sender)
		{
			// Stops the synth immediately only when it is playing or fading out, and marks the
			// patch as not playing.
			if ((Globals.Playback.EngineMode == Playback.Mode.Synth) ||
				(Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut))
			{
				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
				Globals.Patch.IsPlaying = false;
			}
		}

		private void gse5bmp_SizeChanged(object sender, EventArgs e)
		{
			var ctrl = sender as Control;
			if (ctrl != null)
			{
				ctrl.Refresh();
			}
		}

		// Sketch Pad event

		private void m_sketchPad_PlayButtonClicked(SketchPadControl sender)
		{
			// The sketch pad is remembered as the active button so Patch_ChangedPlayingState
			// restores its images.
			m_playButton = m_sketchPad;
			// Idle or fade-out mode starts playback. Any other mode is treated as playing, and
			// this click stops it.
			if ((Globals.Playback.EngineMode == Playback.Mode.Idle) ||
				(Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut))
			{
				m_sketchPad.SetPlayButtonImages(false);
				// Subscribed before playback starts so the end of playback resets the buttons.
				// When Initialize fails, PlaybackByMainPlayButton calls the handler directly
				// instead.
				Globals.Patch.ChangedPlayingState += Patch_ChangedPlayingState;
				this.PlaybackByMainPlayButton();
			}
			else
			{
				// The stop path clears the flag, stops immediately, resets the images itself and
				// drops the subscription.
				Globals.Patch.IsPlaying = false;
				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

				m_sketchPad.SetPlayButtonImages(true);
				Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
			}
		}

		private void m_sketchPad_StrokeColorChanged(SketchPadControl sender, Color strokeColor)
		{
			m_currentStrokeColor = strokeColor;

			m_sketchPad.Refresh();
		}

		private float m_sketchPad_GetDurationFromEditor(SketchPadControl sender)
		{
			// Converts m_duration by multiplying by 1000, so 1.5 becomes 1500.
			return m_duration * 1000.0f;
		}

		private void m_sketchPad_PlayByRandom(SketchPadControl sender)
		{
			// Random play stops only a synth in Mode.Synth; a fade-out is left to finish.
			if ((Globals.Playback.EngineMode == Playback.Mode.Synth))
			{
				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
			}
		}

		private bool m_sketchPad_CheckSynthesizerType(SketchPadControl sender)
		{
			return this.CheckPatchType(Globals.Patch);
		}

		private void m_sketchPad_AddStroke(SketchPadControl sender, Microsoft.Ink.Stroke stroke)
		{
			this.Invoke((MethodInvoker)delegate
			{
				Point[] points = stroke.GetPoints();

				sender.Renderer.InkSpaceToPixel(sender.Handle, ref points);
			});
		}

		private void m_sketchPad_DrawStrokes(SketchPadControl sender, Graphics g)
		{
			// Reads the bitmap under m_syncObject, so any writer holding the same lock cannot swap
			// it mid-draw. It is drawn at the origin at its own size.
			lock (m_syncObject)
			{
				Bitmap bmp = m_bmpRenderTargetClone;
				if (bmp != null)
				{
					g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
				}
			}
		}

		/// <summary>
		/// Acts only when playing stops. It restores the last used play button, unsubscribes so the
		/// next play re-subscribes once, stops the synth immediately and updates the main form's
		/// play button.
		/// </summary>
		private void Patch_ChangedPlayingState(Patch sender)
		{
			if (sender.IsPlaying == false)
			{
				if (m_playButton != null)
				{
					m_playButton.SetPlayButtonImages(true);
				}

				Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;

				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

				Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// components is only disposed when Dispose is called explicitly and the container
			// exists.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The three areas sit side by side: left panel 0–453, sketch pad 465–980, right panel
		/// 992–1220. Anchors let the sketch pad stretch on resize while both side panels keep their
		/// width.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_sketchPad = new GameSynth.Controls.SketchPadControl();
			this.m_flowPanelLeft = new System.Windows.Forms.FlowLayoutPanel();
			this.m_flowPanelRight = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// m_sketchPad
			// 
			this.m_sketchPad.ActiveStrokeCount = -1;
			this.m_sketchPad.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_sketchPad.ClearStrokeEachTime = false;
			this.m_sketchPad.ComboBoxIndex = 0;
			this.m_sketchPad.DrawAnalysisSpectralHoriLine = true;
			this.m_sketchPad.DrawTextOnTopOfPanelImage = false;
			this.m_sketchPad.InitialSketchPadSize = new System.Drawing.Size(444, 564);
			this.m_sketchPad.Location = new System.Drawing.Point(465, 3);
			this.m_sketchPad.Name = "m_sketchPad";
			this.m_sketchPad.NoNeedSenselRealTimeStrokeDrawing = false;
			this.m_sketchPad.NoStrokesText = "Draw to generate footsteps";
			this.m_sketchPad.NumericUpDownEnabled = true;
			this.m_sketchPad.Size = new System.Drawing.Size(515, 794);
			this.m_sketchPad.SketchPadBackgroundImage = null;
			this.m_sketchPad.SketchPadBakColor = System.Drawing.Color.White;
			this.m_sketchPad.SketchPadPanelImage = null;
			this.m_sketchPad.TabIndex = 1;
			this.m_sketchPad.VisibleBackgroundSelector = true;
			this.m_sketchPad.VisibleColorButton = true;
			this.m_sketchPad.VisibleComboBox = true;
			this.m_sketchPad.VisibleEnvelopeCheckBox = true;
			this.m_sketchPad.VisibleNumericUpDowns = true;
			this.m_sketchPad.VisiblePanCheckBox = true;
			this.m_sketchPad.VisiblePictureGenerator = false;
			this.m_sketchPad.VisiblePlayButton = true;
			this.m_sketchPad.VisiblePressureCheckBox = true;
			// 
			// m_flowPanelLeft
			// 
			this.m_flowPanelLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_flowPanelLeft.Location = new System.Drawing.Point(0, 3);
			this.m_flowPanelLeft.Margin = new System.Windows.Forms.Padding(0, 3, 9, 3);
			this.m_flowPanelLeft.Name = "m_flowPanelLeft";
			this.m_flowPanelLeft.Size = new System.Drawing.Size(453, 794);
			this.m_flowPanelLeft.TabIndex = 0;
			// 
			// m_flowPanelRight
			// 
			this.m_flowPanelRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_flowPanelRight.Location = new System.Drawing.Point(992, 3);
			this.m_flowPanelRight.Margin = new System.Windows.Forms.Padding(9, 3, 0, 3);
			this.m_flowPanelRight.Name = "m_flowPanelRight";
			this.m_flowPanelRight.Size = new System.Drawing.Size(228, 794);
			this.m_flowPanelRight.TabIndex = 2;
			// 
			// KobunEditor
			// 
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
			this.Name = "KobunEditor";
			this.Size = new System.Drawing.Size(1220, 800);
			this.ResumeLayout(false);

		}
	}
}
