/*
 * Edits a modular patch: a patching panel on the left raises selection, plug, properties, delete
 * and enable events, and this editor turns them into parameter controls. The controls go either in
 * the docked panel on the right or in floating ModularModuleParameterForm windows, depending on
 * Globals.Settings.IsDisplayModuleParameterInFloatingWindow. Every live control is mapped to its
 * Parameter in m_dicParameterControl. Control events write the new value back into that Parameter,
 * mark the patch modified and, when needed, re-initialize the module instance named by
 * m_currentEditingParameterModuelId. The docked panel must be cleared with ClearParameters before
 * it is rebuilt, and switching display modes tears down one side before building the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Controls.Editor.HelperControl;
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;

namespace GameSynth
{
	/// <summary>
	/// Both display modes share the lookups below, so code that builds or disposes controls in one
	/// mode must keep the dictionaries used by the other mode consistent.
	/// </summary>
	public class ModularEditor : EditorBase
	{
		/// <summary>
		/// Passed as user data to Globals.Playback.PlaySignal and compared against
		/// Playback.UserData, so preview playback started from a curve module's source-audio panel
		/// can be told apart from other playback.
		/// </summary>
		private const string STR_PLAYBACK_FROM_CURVE_PARAMETER_USER_DATA = "PlaybackCurveParameterSample";
		/// <summary>
		/// User data for previews started from a wave-file string parameter panel; building
		/// parameter controls or closing a module form stops any playback that carries this tag.
		/// </summary>
		private const string STR_PLAYBACK_FROM_STRING_PARAMETER_USER_DATA = "PlaybackStringParameterSample";
		/// <summary>
		/// The height sizes each section header; the width and height together size the cached
		/// header bitmaps.
		/// </summary>
		private static readonly Size SIZE_OF_PARAMETER_NAME_LABEL = new Size(300, 25);
		/// <summary>
		/// Gap between the patching panel and the docked parameter panel, and also the space left
		/// above the explanatory text painted under docked controls.
		/// </summary>
		private const int MARGIN_PATCHING_AREA_AND_PARAMETER_AREA = 6;
		private const string STR_EXPLAIN_REPEATER_BUFFER = "The maximum recording duration of the Repeater module is 30 seconds.";
		private const string STR_EXPLAIN_EVENT_OUTPUT = "Create your event in the patch information panel on the left and reference it here.";
		private const string STR_MESSAGE_FOR_COULDNT_READ_FILE = "The file referenced by this module could not be read.";
		private const string STR_MESSAGE_FOR_COULDNT_READ_FILES_FOR_GRANULAR_PLAYER = "Some files could not be read by the GranularPlayer module.";

		/// <summary>
		/// ID of the module instance that handlers treat as being edited; Guid.Empty means none. It
		/// is set by docked rebuilds, by CreateParameterForm and by form activation, and cleared by
		/// ClearParameters, form deactivation and form closing.
		/// </summary>
		private Guid m_currentEditingParameterModuelId = Guid.Empty;
		/// <summary>
		/// Open floating forms, keyed by module instance ID. Entries are added in ShowParameterForm
		/// and removed in formParams_FormClosed, so lookups elsewhere must check ContainsKey first.
		/// </summary>
		private Dictionary<Guid, ModularModuleParameterForm> m_dicParameterForms = new Dictionary<Guid, ModularModuleParameterForm>();
		/// <summary>
		/// Parameter controls of each floating form, keyed by module instance ID. In floating mode
		/// this is how a control is traced back to its module, because m_dicParameterControl mixes
		/// controls from every open form.
		/// </summary>
		private Dictionary<Guid, List<Control>> m_dicControlsPerModule = new Dictionary<Guid, List<Control>>();
		/// <summary>
		/// Open floating plug forms, keyed by the plug they edit.
		/// </summary>
		private Dictionary<ModulePlug, ModularModuleParameterForm> m_dicPlugParameterForms = new Dictionary<ModulePlug, ModularModuleParameterForm>();
		/// <summary>
		/// Every child of each floating plug form's content panel, header included, so they can all
		/// be disposed when that form closes.
		/// </summary>
		private Dictionary<ModulePlug, List<Control>> m_dicPlugControlsPerPlug = new Dictionary<ModulePlug, List<Control>>();
		/// <summary>
		/// Text panel whose wave preview is playing; its play button images are restored when
		/// playback finishes.
		/// </summary>
		private GameSynthStringPanel m_playbackedTextPanel;
		/// <summary>
		/// Mouse position inside a section header when the left button went down, used as the
		/// anchor while dragging a floating form.
		/// </summary>
		private Point m_pointParameterFormLastPosition = Point.Empty;
		/// <summary>
		/// Module whose floating form asked to switch to docked mode, so PostCloseSettingsWindow
		/// can select it afterwards.
		/// </summary>
		private Guid m_lastEditedInFloatingWindowModuleId = Guid.Empty;
		/// <summary>
		/// Message painted below the docked controls; it is only drawn while the Paint handler is
		/// attached.
		/// </summary>
		private string m_strExtraExplainText = String.Empty;
		/// <summary>
		/// Rendered section header bitmaps keyed by section name. The same Bitmap instance is
		/// handed to every header with that name, so headers must not dispose it.
		/// </summary>
		private Dictionary<string, Bitmap> m_dicParameterNameImages = new Dictionary<string, Bitmap>();
		/// <summary>
		/// Floating content panels that show an explanatory text, mapped to that text. The Paint
		/// lambda reads the text from here on every paint, which lets UpdateExtraExplainText change
		/// it later.
		/// </summary>
		private Dictionary<Control, string> m_dicExtraExplainedParameterFormControls = new Dictionary<Control, string>();
		
		/// <summary>
		/// Maps every live parameter control, docked or in any floating form, to its Parameter. It
		/// is null after ClearParameters until a rebuild or a new form recreates it; handlers check
		/// ContainsKey to ignore controls that are not mapped.
		/// </summary>
		private Dictionary<Control, Parameter> m_dicParameterControl;
		/// <summary>
		/// Plug shaper controls last built by GetPlugPropertyControls, used to follow the owning
		/// module's enabled state.
		/// </summary>
		private List<Control> m_listPlugControl;
		/// <summary>
		/// Plug whose PlugShaper the Curve, Scale, Offset and Reversed handlers write to; it is
		/// null after a plug form closes or loses focus.
		/// </summary>
		private ModulePlug m_plugEditingParameters;
		/// <summary>
		/// Floating form that currently has focus, which is the form moved when a section header is
		/// dragged.
		/// </summary>
		private ModularModuleParameterForm m_paramFormCurrentActived;

		public ModularEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the cached header bitmaps when the editor is finalized.
		/// </summary>
		~ModularEditor()
		{
			foreach (KeyValuePair<String, Bitmap> pair in m_dicParameterNameImages)
				pair.Value.Dispose();
			m_dicParameterNameImages.Clear();
			m_dicParameterNameImages = null;
		}

		#region Public methods
		/// <summary>
		/// Groups instance IDs by module type in the enumeration order of ModuleInstances, then
		/// returns the target's 1-based position within its own type. For example, with instances A
		/// (oscillator), B (filter) and C (oscillator), C gives 2. It returns -1 if the patch is
		/// not modular or the ID is absent.
		/// </summary>
		public static int GetModuleIncrementalId(Guid targetModuleId)
		{
			int moduleId = -1;
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				Dictionary<System.Type, List<Guid>> dicModuleIdPerModuleInstance = new Dictionary<System.Type, List<Guid>>();
				System.Type currentType = null;
				foreach (KeyValuePair<Guid, ModuleInstance> instance in patch.ModuleInstances)
				{
					System.Type type = instance.Value.Module.GetType();
					if (!dicModuleIdPerModuleInstance.ContainsKey(type))
					{
						dicModuleIdPerModuleInstance.Add(type, new List<Guid>());
					}
					dicModuleIdPerModuleInstance[type].Add(instance.Key);

					if (instance.Key == targetModuleId)
					{
						currentType = type;
					}
				}

				if (currentType != null)
				{
					moduleId = dicModuleIdPerModuleInstance[currentType].IndexOf(targetModuleId) + 1;
				}
			}

			return moduleId;
		}

		/// <summary>
		/// Expects existing names of the form "&lt;moduleName&gt; &lt;number&gt;": it strips the
		/// module name and the space, parses the rest, and returns one more than the largest number
		/// found. With "Osc 1" and "Osc 3" it returns "Osc 4". Because the counter starts at 1, no
		/// existing instance still yields "Osc 2". A suffix that is not a number makes
		/// Convert.ToUInt32 throw.
		/// </summary>
		public static string GetModuleInstanceName(string moduleName)
		{
			uint counter = 1;
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				foreach (ModuleInstance instance in patch.ModuleInstances.Values)
				{
					if (instance.Module.Name == moduleName)
					{
						uint instanceNumber = Convert.ToUInt32(instance.Name.Remove(0, moduleName.Length + 1));
						if (instanceNumber > counter)
							counter = instanceNumber;
					}
				}
			}

			return moduleName + " " + (++counter);
		}

		
		#endregion

		#region Override methods from EditorBase
		/// <summary>
		/// Wires the patching panel events and the docked panel's ControlAdded stacking before the
		/// base load runs.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			m_pnlPatching.SelectedModules += m_pnlPatching_SelectedModules;
			m_pnlPatching.PlugClick += m_pnlPatching_PlugClick;
			m_pnlPatching.ExtraPaint += m_pnlPatching_ExtraPaint;
			m_pnlPatching.OpenPropertiesWindow += m_pnlPatching_OpenPropertiesWindow;
			m_pnlPatching.OpenPlugPropertiesWindow += m_pnlPatching_OpenPlugPropertiesWindow;
			m_pnlPatching.DeleteModules += m_pnlPatching_DeleteModules;
			m_pnlPatching.ChangeParameterDisplayingMode += m_pnlPatching_ChangeParameterDisplayingMode;
			m_pnlPatching.ModuleDurationMatching += m_pnlPatching_ModuleDurationMatching;
			m_pnlPatching.ModuleEnabledChanged += m_pnlPatching_ModuleEnabledChanged;
			m_pnlPatching.UpdateRandomRanges += m_pnlPatching_UpdateRandomRanges;

			InitializeParametersPanel();

			base.OnLoad(e);
		}

		/// <summary>
		/// Nothing is built up front; controls are created only when a module or plug is selected
		/// or opened.
		/// </summary>
		public override void InitializeParameters(Patch patch)
		{
		}

		/// <summary>
		/// Renamed or removed automation curves change the valid choices of GameSynthParameter
		/// combo boxes, so their items are rebuilt.
		/// </summary>
		public override void ModifieredAutomationCurves()
		{
			UpdateGameSynthParameterComboBoxItems();
		}

		public override void ModifieredMetaParameters()
		{
			UpdateGameSynthParameterComboBoxItems();
		}

		public override void ModifiedEvents()
		{
			UpdateGameSynthParameterComboBoxItems();
		}

		/// <summary>
		/// Sample list panels first end their own previews. The playing-state handler is subscribed
		/// before Initialize so that the end of playback re-enables the UI. If Initialize fails,
		/// the handler is removed again and the main form is told playback finished right away.
		/// </summary>
		public override void PlaybackByMainPlayButton()
		{
			if (m_dicParameterControl != null)
			{
				foreach (Control control in m_dicParameterControl.Keys.Where(ctrl => ctrl is GameSynthSampleListPanel).ToArray())
				{
					GameSynthSampleListPanel sampleList = control as GameSynthSampleListPanel;
					if (sampleList != null) sampleList.FinishedPlaybackSample();
				}
			}

			if (Globals.Patch is ModularPatch)
			{
				Globals.Patch.ChangedPlayingState += Patch_ChangedPlayingState;
				if (Globals.Patch.Initialize(false))
				{
					RaisePatchInitialized();

					// Editing is locked for the duration of playback; Patch_ChangedPlayingState
					// undoes this when the patch stops playing.
					m_pnlPatching.SetEnabled(false);
					if (m_dicParameterControl != null)
					{
						foreach (KeyValuePair<Control, Parameter> pair in m_dicParameterControl)
						{
							pair.Key.Enabled = false;
						}
					}

					m_pnlPatching.ResetAnalyzer();

					Globals.Playback.PlaySynth(Globals.Patch);
				}
				else
				{
					Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
					Globals.MainForm.PlaybackFinished();
					m_pnlPatching.StartSoundFinishedAnimation();
				}

			}
		}

		public override bool CheckPatchType(Patch patch)
		{
			return patch is ModularPatch;
		}

		/// <summary>
		/// Zoom is taken from the patch before anything else, docked controls are cleared, and the
		/// base reset runs. Every module instance is then initialized before the view is centered.
		/// </summary>
		public override void ResetParameters(EditorBase.ResetSource source)
		{
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				// zoom value
				m_pnlPatching.ZoomX = patch.LevelOfZoom;
				m_pnlPatching.ZoomY = patch.LevelOfZoom;
			}

			ClearParameters();

			base.ResetParameters(source);

			// initialize modules
			if (patch != null)
			{
				// ToList is needed only to reach List.ForEach; it also gives a snapshot, so
				// Initialize does not iterate the live dictionary.
				patch.ModuleInstances.Values.ToList().ForEach(mi => mi.Initialize());
			}

			// center position
			m_pnlPatching.PerformCenteringAndZooming();
		}

		public override void PrePlaybackByMainPlayButton()
		{
			m_pnlPatching.CancelWiringMode();
		}

		/// <summary>
		/// Applies the current display mode. In floating mode the docked panel is hidden and the
		/// patching panel takes the full width. In docked mode every floating form is closed, the
		/// docked panel is shown, and it is filled for the module last edited in a floating form or
		/// else for the last selected module.
		/// </summary>
		public override void PostCloseSettingsWindow()
		{
			if (Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
			{
				// ClearParameters nulls m_dicParameterControl, which open floating forms still
				// use, so it runs only when no module form is open.
				if (m_dicParameterForms.Count == 0)
				{
					ClearParameters();
				}

				m_pnlModuleParameters.Visible = false;
				m_pnlParameterPanelParent.Visible = false;

				m_pnlPatching.Width = this.Width;
			}
			else
			{
				// Closing a form runs formParams_FormClosed, which removes its dictionary entry,
				// so the forms are iterated from a copied list.
				List<ModularModuleParameterForm> paramForms = m_dicParameterForms.Values.ToList();
				foreach (ModularModuleParameterForm form in paramForms)
					form.Close();

				List<ModularModuleParameterForm> plugParamForms = m_dicPlugParameterForms.Values.ToList();
				foreach (ModularModuleParameterForm form in plugParamForms)
					form.Close();
				ClearParameters();

				m_pnlParameterPanelParent.Visible = true;
				m_pnlModuleParameters.Visible = true;
				// With the designer sizes this gives 1220 - (300 + 6) = 914, the patching panel's
				// width in InitializeComponent.
				m_pnlPatching.Width = this.Width - (m_pnlModuleParameters.Width + MARGIN_PATCHING_AREA_AND_PARAMETER_AREA);

				if (m_lastEditedInFloatingWindowModuleId != Guid.Empty)
				{
					ModularPatch modularPatch = Globals.Patch as ModularPatch;
					if (modularPatch != null)
					{
						m_pnlPatching.SelectOnlyOneModule(modularPatch, m_lastEditedInFloatingWindowModuleId, true);
						m_lastEditedInFloatingWindowModuleId = Guid.Empty;
					}
				}
				else
				{
					// GetSelectedModuleInstances may return null or an empty list, in which case
					// the docked panel stays empty.
					List<ModuleInstance> selectedInstance = m_pnlPatching.GetSelectedModuleInstances(null);
					if (selectedInstance != null && selectedInstance.Count > 0)
					{
						UpdateParametersPanel(selectedInstance.Last());
					}
				}
			}
		}

		/// <summary>
		/// Floating forms are hidden rather than closed, so their controls and dictionary entries
		/// survive while the editor is detached.
		/// </summary>
		public override void RemoveFromParent()
		{
			if (Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
			{
				List<ModularModuleParameterForm> paramForms = m_dicParameterForms.Values.ToList();
				foreach (ModularModuleParameterForm form in paramForms)
					form.Hide();
				List<ModularModuleParameterForm> plugParamForms = m_dicPlugParameterForms.Values.ToList();
				foreach (ModularModuleParameterForm form in plugParamForms)
					form.Hide();
			}
			base.RemoveFromParent();
		}

		/// <summary>
		/// Re-applies the display mode every time the editor is shown, which rebuilds the docked
		/// panel or hides it.
		/// </summary>
		public override void Shown()
		{
			this.PostCloseSettingsWindow();
			base.Shown();
		}

		/// <summary>
		/// Before a patch is loaded, floating forms for the old patch's modules are closed and
		/// their controls released, and the analyzer connection is cleared in both modes.
		/// </summary>
		public override void PreShownFromLoadPatch()
		{
			if (Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
			{
				List<ModularModuleParameterForm> paramForms = m_dicParameterForms.Values.ToList();
				foreach (ModularModuleParameterForm form in paramForms)
					form.Close();
				List<ModularModuleParameterForm> plugParamForms = m_dicPlugParameterForms.Values.ToList();
				foreach (ModularModuleParameterForm form in plugParamForms)
					form.Close();
				ClearParameters();
			}
			m_pnlPatching.ClearAnalyzerConnection();
			base.PreShownFromLoadPatch();
		}

		public override void PreShownFromNewPatch()
		{
			// A new patch needs the same teardown as a loaded one.
			PreShownFromLoadPatch();
			base.PreShownFromNewPatch();
		}

		public override void UpdateStylusInfo(object data)
		{
			// Stylus data goes only to the sketch pad edit form that is currently open, if any.
			if (SketchPadModuleEditForm.CURRENT_EDIT_FORM != null)
				SketchPadModuleEditForm.CURRENT_EDIT_FORM.UpdateStylusInfo(data);
		}

		public override void UpdateSenselInfo(PointF position, float pressure, Sensel.SenselContactState state)
		{
			if (SketchPadModuleEditForm.CURRENT_EDIT_FORM != null)
				SketchPadModuleEditForm.CURRENT_EDIT_FORM.UpdateSenselInfo(position, pressure, state);
		}

		public override void DisplayTutorial(Action<Control> actScrollControlIntoView)
		{
			// Only the patching panel is offered as a tutorial target; the other target selectors
			// return null.
			Globals.TutorialManager.ShowTutorial(
				TutorialManager.TutorialID.Modular1,
				id => null,
				id => this.m_pnlPatching,
				id => null,
				null
			);
		}

		public override IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(Action<Control> actScrollControlIntoView)
		{
			return null;
		}

		#endregion

		#region Public method
		/// <summary>
		/// Renames references held by MetaParameterInput modules: each one whose "MetaParameter"
		/// value equals oldName gets newName. Modules referring to other names are left alone.
		/// </summary>
		public void UpdateMetaParameterModuleValue(string oldName, string newName)
		{
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				foreach (ModuleInstance instance in patch.ModuleInstances.Values)
				{
					MetaParameterInput metaParamInput = instance.Module as MetaParameterInput;
					if (metaParamInput != null)
					{
						GameSynthParameter paramName = metaParamInput.Parameters["MetaParameter"] as GameSynthParameter;
						if ((paramName != null) && (paramName.Value.ToString() == oldName))
						{
							paramName.Value = newName;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same renaming for the "Automation Curve" value of AutomationCurveInput modules, followed
		/// by re-initializing those modules so the infinity display matches the renamed curve.
		/// </summary>
		public void UpdateAutomationCurveModuleValue(string oldName, string newName)
		{
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				foreach (ModuleInstance instance in patch.ModuleInstances.Values)
				{
					AutomationCurveInput autoCurveInput = instance.Module as AutomationCurveInput;
					if (autoCurveInput != null)
					{
						GameSynthParameter paramName = autoCurveInput.Parameters["Automation Curve"] as GameSynthParameter;
						if ((paramName != null) && (paramName.Value.ToString() == oldName))
						{
							paramName.Value = newName;
						}
					}
				}
				this.UpdateAutomationCurveInfinitySymbol();
			}
		}

		/// <summary>
		/// Same renaming for the "Event" value of EventOutput modules.
		/// </summary>
		public void UpdateEventModuleValue(string oldName, string newName)
		{
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				foreach (ModuleInstance instance in patch.ModuleInstances.Values)
				{
					EventOutput eventOutput = instance.Module as EventOutput;
					if (eventOutput != null)
					{
						GameSynthParameter paramName = eventOutput.Parameters["Event"] as GameSynthParameter;
						if ((paramName != null) && (paramName.Value.ToString() == oldName))
						{
							paramName.Value = newName;
						}
					}
				}
			}
		}
					
		/// <summary>
		/// Collects every AutomationCurveInput module and runs Initialize on them concurrently.
		/// Parallel.ForEach returns only after all of them finish, so Refresh repaints with the
		/// updated state. With no such module nothing is initialized and nothing repaints.
		/// </summary>
		public void UpdateAutomationCurveInfinitySymbol()
		{
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				List<Module> modules = new List<Module>();
				foreach (ModuleInstance instance in patch.ModuleInstances.Values)
				{
					if (instance.Module is AutomationCurveInput)
						modules.Add(instance.Module);
				}

				if (modules.Count > 0)
				{
					Parallel.ForEach<Module>(modules, module => module.Initialize());
					this.Refresh();
				}
			}
		}
		#endregion

		#region Private methods
		private void InitializeParametersPanel()
		{
			// Routes controls added to the docked panel through the stacking handler, which lays
			// each one out below the previous control.
			m_pnlModuleParameters.ControlAdded += m_pnlModuleParameters_ControlAdded;
		}

		/// <summary>
		/// Rebuilds the docked panel for one module. The old controls are disposed, a fresh
		/// control-to-parameter map is filled while the panel is hidden, and the panel is shown
		/// after its scroll bars are redrawn. The Paint handler that draws m_strExtraExplainText is
		/// attached only when one of the messages applies; ClearParameters detaches it.
		/// </summary>
		private void UpdateParametersPanel(ModuleInstance moduleInstance)
		{
			ClearParameters();

			m_currentEditingParameterModuelId = moduleInstance.ID;
			m_dicParameterControl = new Dictionary<Control, Parameter>();

			m_pnlModuleParameters.Visible = false;
			GetAllParameterControls(
				m_pnlModuleParameters,
				moduleInstance,
				tuple => m_dicParameterControl.Add(tuple.Item1, tuple.Item2));
			m_pnlModuleParameters.RedrawScrollBars();
			m_pnlModuleParameters.Visible = true;

			if (moduleInstance.Module is EventOutput)
			{
				m_pnlModuleParameters.Paint += m_pnlModuleParameters_Paint;
				m_strExtraExplainText = STR_EXPLAIN_EVENT_OUTPUT;
			}
			else if (moduleInstance.Module is Repeater)
			{
				m_pnlModuleParameters.Paint += m_pnlModuleParameters_Paint;
				m_strExtraExplainText = STR_EXPLAIN_REPEATER_BUFFER;
			}
			else if (moduleInstance.Module is PatchPlayer || moduleInstance.Module is SamplePlayer)
			{
				// The first StringParameter of these modules holds the file path; First throws if
				// the module has no StringParameter. A missing file shows the read-error message.
				if (!File.Exists(moduleInstance.Module.Parameters.Values.First(param => param is StringParameter).Value.ToString()))
				{
					m_pnlModuleParameters.Paint += m_pnlModuleParameters_Paint;
					m_strExtraExplainText = STR_MESSAGE_FOR_COULDNT_READ_FILE;
				}
			}
			else if (moduleInstance.Module is GranularPlayer)
			{
				SampleListParameter samples = moduleInstance.Module.Parameters["Samples"] as SampleListParameter;
				if (samples != null)
				{
					// The message appears if any sample path is missing; an empty sample list
					// passes TrueForAll, so no message is shown.
					if (!samples.Samples.Keys.ToList().TrueForAll(path => File.Exists(path)))
					{
						m_pnlModuleParameters.Paint += m_pnlModuleParameters_Paint;
						m_strExtraExplainText = STR_MESSAGE_FOR_COULDNT_READ_FILES_FOR_GRANULAR_PLAYER;
					}
				}
			}
		}

		/// <summary>
		/// Builds the controls for one module into a target container; both the docked panel and
		/// the floating forms use it. A running string-parameter preview is stopped first. Each
		/// control is reported through getParamControlAction as soon as it exists, because later
		/// overloads such as the CurveParameter one look up controls registered earlier. Polyphony
		/// and Priority of polyphonic modules go into their own section, which follows the module's
		/// own section.
		/// </summary>
		private void GetAllParameterControls(Control targetOfAddingSection, ModuleInstance moduleInstance, Action<Tuple<Control, Parameter>> getParamControlAction)
		{
			// stop playback with user data
			if (Globals.Playback.EngineMode != Playback.Mode.Idle &&
				Globals.Playback.UserData.ToString() == STR_PLAYBACK_FROM_STRING_PARAMETER_USER_DATA)
			{
				Globals.Playback.StopSignal();
			}

			List<Control> listNormalControls = new List<Control>();
			List<Control> listPolyphonyControls = new List<Control>();

			foreach (KeyValuePair<String, Parameter> pair in this.GetAddingParameterKeyAndValueList(moduleInstance.Module))
			{
				// The dynamic cast makes overload resolution happen at run time, choosing the
				// GetParameterControl overload for the parameter's actual type. A parameter type
				// with no matching overload throws a RuntimeBinderException.
				Control ctrl = GetParameterControl(
					(dynamic)pair.Value,
					pair.Key,
					moduleInstance
				);

				// These extra handlers keep dependent panels in step: Bands sets the vocoder bar
				// count, Beats sets the pattern width, and Efficiency enables or disables Formants
				// Preservation.
				if (moduleInstance.Module is Vocoder && pair.Key == "Bands")
				{
					GameSynthSliderPanel sliderPanel = ctrl as GameSynthSliderPanel;
					if (sliderPanel != null)
					{
						sliderPanel.ValueChanged += gsspVocoderBands_ValueChanged;
					}
				}
				else if (moduleInstance.Module is Pattern && pair.Key == "Beats")
				{
					GameSynthSliderPanel sliderPanel = ctrl as GameSynthSliderPanel;
					if (sliderPanel != null)
					{
						sliderPanel.ValueChanged += gsspPatternBeats_ValueChanged;
					}
				}
				else if (moduleInstance.Module is PitchShifter && pair.Key == "Efficiency")
				{
					GameSynthComboBoxPanel comboBoxPanel = ctrl as GameSynthComboBoxPanel;
					if (comboBoxPanel != null)
					{
						comboBoxPanel.SelectedIndexChanged += gscbpPitchShifterEfficiency_SelectedIndexChanged;
					}
				}

				if (moduleInstance.Module is PolyphonicModule &&
					(pair.Key == "Polyphony" || pair.Key == "Priority"))
					listPolyphonyControls.Add(ctrl);
				else
					listNormalControls.Add(ctrl);

				// The callback runs before the next parameter is built. That ordering lets a curve
				// control find the "Source Audio" panel only if that parameter comes earlier in
				// the module's parameter order.
				if (getParamControlAction != null)
				{
					getParamControlAction(new Tuple<Control, Parameter>(ctrl, pair.Value));
				}
			}

			// Controls follow the module's enabled state; disabled modules get read-only controls.
			foreach (Control control in listNormalControls)
				control.Enabled = moduleInstance.Enabled;
			foreach (Control control in listPolyphonyControls)
				control.Enabled = moduleInstance.Enabled;

			// The Efficiency handler finds its module through m_currentEditingParameterModuelId.
			// While a floating form is being built that field may still name another module, so it
			// is switched to this module for the one call and then restored. The call applies the
			// initial enabled state of Formants Preservation.
			if (moduleInstance.Module is PitchShifter && moduleInstance.Enabled)
			{
				foreach (Control control in listNormalControls)
				{
					GameSynthComboBoxPanel cbEfficiency = control as GameSynthComboBoxPanel;
					if (cbEfficiency != null && cbEfficiency.Title == "Efficiency")
					{
						// workaround...
						Guid tmpId = m_currentEditingParameterModuelId;
						m_currentEditingParameterModuelId = moduleInstance.ID;
						this.gscbpPitchShifterEfficiency_SelectedIndexChanged(cbEfficiency, cbEfficiency.SelectedIndex);
						m_currentEditingParameterModuelId = tmpId;
						break;
					}
				}
			}

			// Section order is fixed: module name first, then Polyphony. AddParameterSection skips
			// an empty list, so non-polyphonic modules get no Polyphony header.
			AddParameterSection(moduleInstance.Name, listNormalControls, targetOfAddingSection);
			AddParameterSection("Polyphony", listPolyphonyControls, targetOfAddingSection);
			AddGameSynthSliderPanelHandling(targetOfAddingSection.Controls);
			// Runs last so that combo boxes with no valid items end up disabled, even though the
			// module itself is enabled.
			ResetEnabledForGameSynthParameterComboBox(listNormalControls, moduleInstance);
		}

		/// <summary>
		/// PatchPlayer supplies its own key/value list; other modules use their Parameters
		/// dictionary in enumeration order, which fixes the order in which controls appear.
		/// </summary>
		private List<KeyValuePair<string, Parameter>> GetAddingParameterKeyAndValueList(Module module)
		{
			List<KeyValuePair<String, Parameter>> returnList = new List<KeyValuePair<String, Parameter>>();
			// PatchPlayer is special class.
			if (module is PatchPlayer)
				returnList = ((PatchPlayer)module).GetAddingParameterKeyValuePairList();
			else
				returnList = module.Parameters.ToList<KeyValuePair<String, Parameter>>();
			return returnList;
		}

		/// <summary>
		/// Tears down the docked panel only. The map and plug list are dropped, which also forgets
		/// floating-form controls that were in the map. The docked controls are copied out, removed
		/// and disposed, the preview panel reference is released, no module is marked as current,
		/// and the explanatory-text painter is detached.
		/// </summary>
		private void ClearParameters()
		{
			m_dicParameterControl = null;
			m_listPlugControl = null;

			// clear param panel
			{
				List<Control> listControls = new List<Control>();
				// The controls are copied first because Controls.Clear empties the collection that
				// is being read.
				foreach (Control ctrl in m_pnlModuleParameters.Controls)
					listControls.Add(ctrl);
				m_pnlModuleParameters.Controls.Clear();
				for (int i = 0; i<listControls.Count; i++)
				{
					listControls[i].Dispose();
					listControls[i] = null;
				}
				listControls.Clear();
				listControls = null;
			}

			if (m_playbackedTextPanel != null)
				m_playbackedTextPanel.Dispose();
			m_playbackedTextPanel = null;

			m_currentEditingParameterModuelId = Guid.Empty;

			m_pnlModuleParameters.Paint -= m_pnlModuleParameters_Paint;
		}

		/// <summary>
		/// Running the pending finished callback first restores the previously playing panel's
		/// button. The file is then read fully; only on success is the panel marked as playing and
		/// the audio played with userData as its tag. On a read failure nothing plays.
		/// </summary>
		private void PlaybackWaveFile(string userData, GameSynthStringPanel playbackTextPanel, string fileName)
		{
			Globals.Playback.InvokePlaybackFinishedCallback();
			WaveFile wav = new WaveFile(fileName);
			if (wav.ReadAll() == WaveFile.Result.Success)
			{
				m_playbackedTextPanel = playbackTextPanel;
				m_playbackedTextPanel.SetPlayButtonImages(false);
				AudioFile audioFile = AudioUtils.ToAudioFile(wav);
				Globals.Playback.PlaySignal(audioFile, FinishedPlaybackFromCurveParameterTextPanel, userData);
			}
		}

		/// <summary>
		/// Called when playback ends or when the same kind of panel is clicked again: it stops the
		/// signal and restores the play image.
		/// </summary>
		private void FinishedPlaybackFromCurveParameterTextPanel()
		{
			Globals.Playback.StopSignal();

			if (m_playbackedTextPanel != null)
			{
				m_playbackedTextPanel.SetPlayButtonImages(true);
			}
			m_playbackedTextPanel = null;
		}

		private GameSynthSliderPanel GetParameterControl(NumberParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthSliderPanel ctrl = GUIUtils.GetParameterSliderPanel(parameter, name);
			ctrl.ValueChanged += gssp_ValueChanged;
			ctrl.AssignedAutoamtionCurve += gssp_AssignedAutomationCurve;
			ctrl.UnassignedAutomationCurve += gssp_UnassignedAutomationCurve;
			ctrl.GetMetaParameterAssinedName += gssp_GetMetaParameterAssignedName;
			ctrl.AssignedMetaParamter += gssp_AssignedMetaParamter;
			ctrl.AssignToAutomationCurve(parameter.AutomationCurve);
			var metaParamAssinedName = parameter.Name + "," + moduleInstance.ID.ToString();
			foreach (string metaParamName in Globals.Patch.MetaParameter_GetNames())
			{
				if (Globals.Patch.MetaParameter_Get(metaParamName).Variations.Exists(v => v.ParameterName == metaParamAssinedName))
					ctrl.SimpleAssignToMetaParameter(metaParamName);
			}

			ModularPatch patch = Globals.Patch as ModularPatch;
			GameSynthSliderPanelShowInfinitySymbolInDurationParameter(patch, parameter, ctrl, ctrl.GetValue());

			return ctrl;
		}

		private Control GetParameterControl(EnumParameter parameter, string name, ModuleInstance moduleInstance)
		{
			Control ctrl;
			// The comparison is exact equality, so only parameters whose flags are exactly Random
			// get the random combo box; any other flag value gets the plain one.
			if (parameter.ParamFlags == Data.Parameter.Flags.Random)
			{
				GameSynthRandomComboBoxPanel panel = GUIUtils.GetParameterRandomComboBoxPanel(parameter, name);
				panel.Load += gsrcbp_Load;
				panel.SelectedIndexChanged += gsrcbp_SelectedIndexChanged;
				// The random indices are pushed into the panel in its Load handler rather than
				// here.
				ctrl = panel;
			}
			else
			{
				GameSynthComboBoxPanel panel = GUIUtils.GetParameterComboBoxPanel(parameter, name);
				panel.SelectedIndexChanged += gscbp_SelectedIndexChanged;
				ctrl = panel;
			}
			return ctrl;
		}

		private GameSynthCheckBoxPanel GetParameterControl(BooleanParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthCheckBoxPanel ctrl = GUIUtils.GetParameterCheckBox(parameter, name);
			ctrl.CheckedChanged += gscbp_CheckedChanged;
			return ctrl;
		}

		/// <summary>
		/// Wave-file paths also get a play button and header check; patch-file paths get a patch
		/// file dialog, meta-parameter import and a playback guard. Other string types get only the
		/// plain text handler.
		/// </summary>
		private GameSynthStringPanel GetParameterControl(StringParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthStringPanel ctrl = GUIUtils.GetParameterTextPanel(parameter, name);
			ctrl.TextChanged += gssp_TextChanged;

			if (parameter.m_stringType == StringType.WaveFileReadPath)
			{
				this.SetupWaveFileReadStringParameterTextPanel(ctrl, STR_PLAYBACK_FROM_STRING_PARAMETER_USER_DATA);
			}
			else if (parameter.m_stringType == StringType.PatchFileReadPath)
			{
				this.SetupPatchFileReadStringParameterTextPanel(ctrl);
			}

			return ctrl;
		}

		private GameSynthSampleListPanel GetParameterControl(SampleListParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthSampleListPanel ctrl = GUIUtils.GetParameterSampleListPanel(parameter, name);
			ctrl.UpdateSampleWeightDictionary += gsslp_UpdateSampleWeightDictionary;
			return ctrl;
		}

		private GameSynthSequenceEventListPanel GetParameterControl(EventListParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthSequenceEventListPanel ctrl = GUIUtils.GetParameterSequenceEventListPanel(parameter, name);
			ctrl.UpdateEventList += gsselp_UpdateEventList;
			return ctrl;
		}

		private GameSynthEnvelopeModulePanel GetParameterControl(EnvelopeParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthEnvelopeModulePanel ctrl = GUIUtils.GetParameterEnvelopePanel(parameter, name);
			ctrl.UpdateEnvelopeData += gsemp_UpdateEnvelopeData;
			return ctrl;
		}

		/// <summary>
		/// Looks for the "Source Audio" string panel among controls registered so far: in docked
		/// mode the whole map, in floating mode only this module's list. The panel gets the curve
		/// text handler and curve preview setup, and an existing source path is re-read to rebuild
		/// the curve. A failed read empties the source text. Only the first matching panel is used.
		/// </summary>
		private GameSynthCurveModulePanel GetParameterControl(CurveParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthCurveModulePanel ctrl = GUIUtils.GetParameterCurvePanel(parameter, name);
			ctrl.FileDroped += gscmp_FileDroped;

			List<Control> controls = null;
			if (!Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
			{
				controls = m_dicParameterControl.Keys.ToList();
			}
			else
			{
				controls = m_dicControlsPerModule[moduleInstance.ID];
			}
			foreach (Control control in controls)
			{
				GameSynthStringPanel sourceAudioPanel = control as GameSynthStringPanel;
				if (sourceAudioPanel != null)
				{
					if (sourceAudioPanel.ParameterName == "Source Audio")
					{
						sourceAudioPanel.TextChanged += curveSourceAudio_TextChanged;
						if (parameter.AudioSourcePath != null && parameter.AudioSourcePath != String.Empty)
						{
							if (sourceAudioPanel.Text != String.Empty)
							{
								if (!ReadWaveFileAndSetCurveParameter(parameter, ctrl))
								{
									sourceAudioPanel.Text = String.Empty;
								}
							}
						}

						SetupWaveFileReadStringParameterTextPanel(sourceAudioPanel, STR_PLAYBACK_FROM_CURVE_PARAMETER_USER_DATA);
						break;
					}
				}
			}

			return ctrl;
		}

		private GameSynthModesModulePanel GetParameterControl(ModesParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthModesModulePanel ctrl = GUIUtils.GetParameterModesPanel(parameter, name);
			ctrl.UpdateModes += gsmmp_UpdateModes;
			ctrl.ModeList = parameter.Modes;
			return ctrl;
		}

		/// <summary>
		/// When items exist but the stored value is empty, the parameter takes the combo box's
		/// default selected text, so a fresh module starts with a valid reference.
		/// </summary>
		private GameSynthComboBoxPanel GetParameterControl(GameSynthParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthComboBoxPanel ctrl = GUIUtils.GetParameterComboBoxPanel(parameter, name);
			ctrl.SelectedIndexChanged += gscbp_SelectedIndexChanged;

			if (ctrl.Items.Count > 0 &&
				parameter.Value.ToString() == String.Empty)
				parameter.Value = ctrl.SelectedText;

			return ctrl;
		}

		/// <summary>
		/// Only Vocoder modules get a panel here; the number of active bars starts from the
		/// module's "Bands" value.
		/// </summary>
		private Control GetParameterControl(NumberListParameter parameter, string name, ModuleInstance moduleInstance)
		{
			Control ctrl = null;

			if (moduleInstance.Module is Vocoder)
			{
				GameSynthVocoderNumberListPanel vocoderPanel = new GameSynthVocoderNumberListPanel(
					name,
					Convert.ToInt32(moduleInstance.Module.Parameters["Bands"].Value),
					parameter.List);
				vocoderPanel.ValueChanged += gsvnlp_ValueChanged;

				ctrl = vocoderPanel;
			}

			return ctrl;
		}

		private GameSynthSketchPadModulePanel GetParameterControl(SketchPadModuleParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthSketchPadModulePanel ctrl = GUIUtils.GetParameterSketchPadPanel(parameter, name);
			ctrl.StrokeChanged += gsspmp_StrokeChanged;
			return ctrl;
		}

		private GameSynthEq5BandsModulePanel GetParameterControl(EQCurveParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthEq5BandsModulePanel ctrl = GUIUtils.GetParameterEq5BandsPanel(parameter, name);
			return ctrl;
		}

		private GameSynthModulationMatrixModulePanel GetParameterControl(MatrixParameter parameter, string name, ModuleInstance moduleInstance)
		{
			return new GameSynthModulationMatrixModulePanel(name, parameter)
			{
				Height = 250
			};
		}

		private GameSynthPatternModulePanel GetParameterControl(PatternParameter parameter, string name, ModuleInstance moduleInstance)
		{
			// The pattern panel's initial width comes from the module's "Beats" value; later
			// changes arrive through gsspPatternBeats_ValueChanged.
			return new GameSynthPatternModulePanel(name, parameter, Convert.ToUInt32(moduleInstance.Module.Parameters["Beats"].Value))
			{
				Height = 96
			};
		}

		private GameSynthTextPanel GetParameterControl(TextParameter parameter, string name, ModuleInstance moduleInstance)
		{
			GameSynthTextPanel ctrl = new GameSynthTextPanel(name, parameter);
			ctrl.TextChanged += gstp_TextChanged;
			// not good, but height is different depending on OS and Interesity..
			ctrl.Height = 250;

			return ctrl;
		}
	
		/// <summary>
		/// Adds the play button and stores the user data in Tag; playback matching compares Tag
		/// with Playback.UserData. The file dialog starts in the audio assets folder. The play
		/// button is enabled only while the text names an existing file, and
		/// gsspWaveFileRead_TextChanged keeps that up to date.
		/// </summary>
		private void SetupWaveFileReadStringParameterTextPanel(GameSynthStringPanel gstpWaveFileRead, string playbackUserData)
		{
			gstpWaveFileRead.AddPlayButton();

			gstpWaveFileRead.Tag = playbackUserData;
			gstpWaveFileRead.FileFilter = "Wave file (*.wav)|*.wav";
			gstpWaveFileRead.FileDialogTitle = "Select a wave file";
			gstpWaveFileRead.FileDialogInitialDirectry = Globals.Settings.AudioAssetsPath;

			gstpWaveFileRead.PlayButtonClick += gsspWaveFileRead_PlayButtonClick;
			gstpWaveFileRead.TextChanged += gsspWaveFileRead_TextChanged;
		
			if (File.Exists(gstpWaveFileRead.Text))
			{
				gstpWaveFileRead.ChangePlayButtonEnable(true);
			}
			else
			{
				gstpWaveFileRead.ChangePlayButtonEnable(false);
			}
		}

		/// <summary>
		/// Sets up the patch file dialog and attaches the handler that imports meta parameters from
		/// the chosen patch, plus the guard that refuses a change while playback runs.
		/// </summary>
		private void SetupPatchFileReadStringParameterTextPanel(GameSynthStringPanel gstpPatchFileRead)
		{
			gstpPatchFileRead.FileDialogTitle = "Select a GameSynth patch file";
			gstpPatchFileRead.FileFilter = "GameSynth patch file (*.gspatch)|*.gspatch";
			gstpPatchFileRead.FileDialogInitialDirectry = Globals.Settings.PatchPath;

			gstpPatchFileRead.TextChanged += gsspPatchFileRead_TextChanged;
			gstpPatchFileRead.CancelFileRead += gsspPatchFileRead_CancelFileRead;
		}

		/// <summary>
		/// Gives a sample list panel its parameter's sample-to-weight dictionary once it sits in
		/// its container, then repaints it. Controls that are not mapped are left untouched.
		/// </summary>
		private void SetupSampleListItems(Control ctrl)
		{
			GameSynthSampleListPanel gsslp = ctrl as GameSynthSampleListPanel;
			if (gsslp != null && m_dicParameterControl.ContainsKey(gsslp))
			{
				SampleListParameter paramSampleList = m_dicParameterControl[gsslp] as SampleListParameter;
				if (paramSampleList != null)
				{
					gsslp.SampleWeightDictionary = paramSampleList.Samples;
				}
				gsslp.Refresh();
			}
		}
		/// <summary>
		/// Adds a header image and then the controls; the container's ControlAdded handler stacks
		/// each one below the previous control. In floating mode the header also acts as a drag
		/// handle for the form. AutoScroll is switched off while adding and restored at the end,
		/// for Panel containers only. An empty list adds nothing, not even the header.
		/// </summary>
		private void AddParameterSection(string sectionName, List<Control> controls, Control targetOfAddingSection)
		{
			if (controls.Count != 0)
			{
				PictureBox paramLabel = new PictureBox();
				paramLabel.BackColor = GUIUtils.GetColorFromColor(targetOfAddingSection.BackColor, 0.75f, 255);
				paramLabel.Size = new Size(targetOfAddingSection.Width, SIZE_OF_PARAMETER_NAME_LABEL.Height);
				paramLabel.SizeMode = PictureBoxSizeMode.CenterImage;
				paramLabel.Image = GetParameterNameLabelImage(sectionName);
				if (Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
				{
					paramLabel.MouseDown += pnlTitle_MouseDown;
					paramLabel.MouseMove += pnlTitle_MouseMove;
					paramLabel.MouseUp += pnlTitle_MouseUp;
				}
				targetOfAddingSection.Controls.Add(paramLabel);

				Panel parentTmp = targetOfAddingSection as Panel;
				if (parentTmp != null) parentTmp.AutoScroll = false;
				foreach (Control control in controls)
				{
					targetOfAddingSection.Controls.Add(control);
					SetupSampleListItems(control);
				}
				if (parentTmp != null) parentTmp.AutoScroll = true;
			}
		}

		/// <summary>
		/// Renders each section name once, centred in white on the darkened panel colour, and
		/// caches the bitmap. The colour comes from the docked panel even for floating forms; their
		/// content panels copy that back colour.
		/// </summary>
		private Bitmap GetParameterNameLabelImage(string key)
		{
			if (!m_dicParameterNameImages.ContainsKey(key))
			{
				Bitmap image = new Bitmap(SIZE_OF_PARAMETER_NAME_LABEL.Width, SIZE_OF_PARAMETER_NAME_LABEL.Height);
				using (Graphics g = Graphics.FromImage(image))
				{
					Color bgColor = GUIUtils.GetColorFromColor(m_pnlModuleParameters.BackColor, 0.75f, 255);
					g.Clear(bgColor);
					g.SmoothingMode = SmoothingMode.HighQuality;
					g.InterpolationMode = InterpolationMode.HighQualityBicubic;
					g.TextContrast = 12;
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
					using (Font font = new Font(GUIUtils.FONT_FAMILY_DICTIONARY["NotoSans"], 10, FontStyle.Bold))
					{
						TextRenderer.DrawText(g, key, font,
							new Rectangle(Point.Empty, SIZE_OF_PARAMETER_NAME_LABEL), Color.White, bgColor,
							TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
					}
				}
				m_dicParameterNameImages.Add(key, image);
			}

			return m_dicParameterNameImages[key];
		}

		/// <summary>
		/// Rebuilds the items of every mapped GameSynthParameter combo box from the patch's current
		/// valid values while keeping the selection by text. If the selected "B" is no longer among
		/// ["A","C"], a warning is shown and "A" is selected. If no item was selected, the first is
		/// chosen silently. An empty list warns once, clears the selection and disables the box.
		/// </summary>
		private void UpdateGameSynthParameterComboBoxItems()
		{
			if (m_dicParameterControl == null)
				return;

			foreach (KeyValuePair<Control, Parameter> pair in m_dicParameterControl)
			{
				GameSynthComboBoxPanel comboBoxPanel = pair.Key as GameSynthComboBoxPanel;
				GameSynthParameter param = pair.Value as GameSynthParameter;
				if ((comboBoxPanel != null) && (param != null))
				{
					String valTmp = String.Empty;
					if (comboBoxPanel.Items.Count != 0 && comboBoxPanel.SelectedIndex != -1)
					{
						valTmp = comboBoxPanel.Items[comboBoxPanel.SelectedIndex];
					}

					comboBoxPanel.Items.Clear();
					comboBoxPanel.Items.AddRange(param.GetValidValues(ref Globals.Patch).ToArray());

					// A box disabled for lack of items becomes usable again as soon as valid
					// values appear.
					if (!comboBoxPanel.Enabled && comboBoxPanel.Items.Count != 0)
						comboBoxPanel.Enabled = true;

					if (comboBoxPanel.Items.Contains(valTmp))
					{
						comboBoxPanel.SelectedIndex = comboBoxPanel.Items.IndexOf(valTmp);
					}
					else if (comboBoxPanel.Items.Count != 0)
					{
						if (valTmp != String.Empty)
						{
							GameSynthMessageBox.Show("The previously selected item does not exist anymore." + Environment.NewLine + "Selecting the fisrt item.",
								"Warning",
								GameSynthMessageBox.Buttons.Ok,
								GameSynthMessageBox.Types.Warning);
						}
						comboBoxPanel.SelectedIndex = 0;
					}
					else if (comboBoxPanel.Enabled)
					{
						GameSynthMessageBox.Show("No item to select." + Environment.NewLine + "The control will be disabled.",
							"Warning",
							GameSynthMessageBox.Buttons.Ok,
							GameSynthMessageBox.Types.Warning);
						comboBoxPanel.SelectedIndex = -1;
						comboBoxPanel.Enabled = false;
					}
				}
			}
		}

		/// <summary>
		/// Reads the whole source file for a curve parameter. On failure an error is shown, the
		/// parameter gets no wave file, the patching panel leaves its pending module-moving
		/// transition, and false is returned. The curve panel is refreshed in both cases. On
		/// success the module's Duration slider is set to the file length: for example, 88200
		/// frames at 44100 Hz gives 2.0 seconds.
		/// </summary>
		private bool ReadWaveFileAndSetCurveParameter(CurveParameter parameter, GameSynthCurveModulePanel curveModulePanel)
		{
			bool succeeded = true;

			WaveFile wav = new WaveFile(parameter.AudioSourcePath);
			if (wav.ReadAll() != WaveFile.Result.Success)
			{
				string errStr = wav.GetLastResultText();
				errStr += Environment.NewLine + Environment.NewLine + "The curves from the previous analysis or an empty curve will be used.";
				GameSynthMessageBox.Show(this, errStr, "Error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);

				wav = null;
				succeeded = false;

				m_pnlPatching.CancelTransitionToModuleMovingMode();
			}

			parameter.SourceAudioWaveFile = wav;
			curveModulePanel.SetCurveParameter(parameter);

			if (wav != null)
			{
				// set duration
				List<Control> listControlsWhichHaveDuration = null;
				if (!Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
				{
					listControlsWhichHaveDuration = m_dicParameterControl.Keys.ToList();
				}
				else
				{
					// In floating mode the Duration slider is looked for only among controls of
					// the form that holds this curve panel.
					foreach (KeyValuePair<Guid, List<Control>> pair in m_dicControlsPerModule)
					{
						if (pair.Value.Contains(curveModulePanel))
						{
							listControlsWhichHaveDuration = pair.Value;
							break;
						}
					}
				}
				float duration = (float)wav.Frames / wav.SampleRate;
				if (listControlsWhichHaveDuration != null)
				{
					foreach (Control control in listControlsWhichHaveDuration)
					{
						GameSynthSliderPanel durationSliderPanel = control as GameSynthSliderPanel;
						if (durationSliderPanel != null &&
							durationSliderPanel.ParameterName == "Duration")
						{
							durationSliderPanel.SetRealValue(duration);
							break;
						}
					}
				}
			}

			return succeeded;
		}

		/// <summary>
		/// Builds the plug shaper editor: a Curve list from the PlugShaper.Curve names, Scale and
		/// Offset sliders over 0 to 10, and a Reversed box. The handlers write to
		/// m_plugEditingParameters rather than to the plug passed in, so that field must refer to
		/// this plug whenever these controls are used.
		/// </summary>
		private void GetPlugPropertyControls(ModulePlug plug, Control targetOfAddingSection)
		{
			List<Control> listControls = new List<Control>();
			// curve
			{
				GameSynthComboBoxPanel cbp = new GameSynthComboBoxPanel();
				cbp.Title = "Curve";
				cbp.Tag = "Curve";
				cbp.TextAlign = ContentAlignment.MiddleCenter;
				cbp.Items.AddRange(Enum.GetNames(typeof(PlugShaper.Curve)));
				cbp.SelectedIndex = cbp.Items.IndexOf(Enum.GetName(typeof(PlugShaper.Curve), plug.PlugShaper.CurveType));
				cbp.SelectedIndexChanged += gscbpCurve_SelectedIndexChanged;
				listControls.Add(cbp);
			}
			// scale
			{
				GameSynthSliderPanel sp = new GameSynthSliderPanel();
				sp.ParameterName = "Scale";
				sp.DisplayingParameterName = "Scale";
				sp.Unit = String.Empty;
				sp.IsInteger = false;
				sp.AutomationCurveButtonVisible = false;
				sp.MetaParameterButtonVisible = false;
				sp.SetRealRange(0, 10);
				sp.SetRealValue(plug.PlugShaper.Scale);
				sp.LargeIncrementalValue = 1.0f;
				sp.SmallIncrementalValue = 0.1f;
				sp.DisabledRandomRange();
				sp.ValueChanged += gsspScale_ValueChanged;
				listControls.Add(sp);
			}
			// offset
			{
				GameSynthSliderPanel sp = new GameSynthSliderPanel();
				sp.ParameterName = "Offset";
				sp.DisplayingParameterName = "Offset";
				sp.Unit = String.Empty;
				sp.IsInteger = false;
				sp.AutomationCurveButtonVisible = false;
				sp.MetaParameterButtonVisible = false;
				sp.SetRealRange(0, 10);
				sp.SetRealValue(plug.PlugShaper.Offset);
				sp.LargeIncrementalValue = 1.0f;
				sp.SmallIncrementalValue = 0.1f;
				sp.DisabledRandomRange();
				sp.ValueChanged += gsspOffset_ValueChanged;
				listControls.Add(sp);
			}
			// reversed
			{
				GameSynthCheckBoxPanel chk = new GameSynthCheckBoxPanel("Reversed");
				chk.Checked = plug.PlugShaper.Reversed;
				chk.CheckedChanged += gschkbpReversed_CheckedChanged;
				listControls.Add(chk);
			}

			String sectionName = plug.Name;
			AddParameterSection(sectionName, listControls, targetOfAddingSection);

			// Replaced on every call, so in docked mode it always holds the controls of the plug
			// currently shown.
			m_listPlugControl = new List<Control>();
			m_listPlugControl.AddRange(listControls);

			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				foreach (KeyValuePair<Guid, ModuleInstance> instancePair in patch.ModuleInstances)
				{
					// The first module that has this plug as an input or output decides whether
					// the shaper controls are enabled.
					if (instancePair.Value.Module.Inputs.ContainsValue(plug) ||
						instancePair.Value.Module.Outputs.ContainsValue(plug))
					{
						m_listPlugControl.ForEach(ctrl => ctrl.Enabled = instancePair.Value.Enabled);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Hooks the module or plug variants of the close, activate and deactivate handlers,
		/// registers the form, and opens it centred on its module in screen coordinates. The form
		/// is kept inside the main form's screen working area. For example, a centre at (500, 400)
		/// and a 300x200 form give (350, 300); with a right edge at 600, X becomes 300. Add throws
		/// on a key that is already present, so callers check first.
		/// </summary>
		private void ShowParameterForm(bool isPlug, ModularModuleParameterForm form)
		{
			form.FormClosed += isPlug ? new FormClosedEventHandler(formPlugParams_FormClosed) : new FormClosedEventHandler(formParams_FormClosed);
			form.Activated += isPlug ? new EventHandler(formPlugParams_Activated) : new EventHandler(formParams_Activated);
			form.Deactivate += isPlug ? new EventHandler(formPlugParams_Deactivate) : new EventHandler(formParams_Deactivate);
			form.ChangeParameterDisplayingMode += form_ChangeParameterDisplayingMode;

			form.StartPosition = FormStartPosition.CenterParent;
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				RectangleF? bounds = null;
				if (!isPlug)
				{
					m_dicParameterForms.Add(form.ModuleInstanceId, form);
					if (patch.ModuleInstances.ContainsKey(form.ModuleInstanceId))
						bounds = patch.ModuleInstances[form.ModuleInstanceId].GetBounds();
				}
				else
				{
					m_dicPlugParameterForms.Add(form.ModulePlug, form);
					// A plug form is placed over the first module that has the plug as an input,
					// or else as an output.
					foreach (KeyValuePair<Guid, ModuleInstance> pair1 in patch.ModuleInstances)
					{
						foreach (ModulePlug plug in pair1.Value.Module.Inputs.Values)
						{
							if (plug == form.ModulePlug)
							{
								bounds = pair1.Value.GetBounds();
								break;
							}
						}
						if (bounds != null)
							break;
						foreach (ModulePlug plug in pair1.Value.Module.Outputs.Values)
						{
							if (plug == form.ModulePlug)
							{
								bounds = pair1.Value.GetBounds();
								break;
							}
						}
						if (bounds != null)
							break;
					}
				}

				if (bounds != null)
				{
					form.StartPosition = FormStartPosition.Manual;
					PointF center = (bounds as RectangleF?).Value.Location;
					center.X += (bounds as RectangleF?).Value.Width / 2;
					center.Y += (bounds as RectangleF?).Value.Height / 2;
					Point location = m_pnlPatching.GetModuleScreenPoint(center);
					location.X -= form.Width / 2;
					location.Y -= form.Height / 2;

					Screen scr = Screen.FromHandle(Globals.MainForm.Handle);
					if (location.X < scr.WorkingArea.Left)
						location.X = scr.WorkingArea.Left;
					if (location.X + form.Width >scr.WorkingArea.Right)
						location.X = scr.WorkingArea.Right - form.Width;
					if (location.Y < scr.WorkingArea.Top)
						location.Y = scr.WorkingArea.Top;
					if (location.Y + form.Height > scr.WorkingArea.Bottom)
						location.Y = scr.WorkingArea.Bottom - form.Height;
					form.Location = location;
				}
			}
			form.Show(this);
		}

		/// <summary>
		/// Content panel for a floating form, fixed at 300 px wide like the docked panel and using
		/// the same stacking handler.
		/// </summary>
		private GameSynthDoubleBufferedPanel GetParameterFormContentParentPanel()
		{
			GameSynthDoubleBufferedPanel pnl = new GameSynthDoubleBufferedPanel()
			{
				BackColor = m_pnlModuleParameters.BackColor,
				Size = new Size(300, 0),
				MinimumSize = new Size(300, 0),
				MaximumSize = new Size(300, 1000)
			};
			pnl.ControlAdded += m_pnlModuleParameters_ControlAdded;
			return pnl;
		}

		/// <summary>
		/// Modules without parameters get no form. If a form is already open it is shown again and
		/// brought to the front. Otherwise the per-module list is registered before the controls
		/// are built, because the CurveParameter overload reads it during the build. The content
		/// panel is then sized, optionally extended for a message, wrapped in a form and shown.
		/// </summary>
		private void CreateParameterForm(ModuleInstance moduleInstance)
		{
			if (moduleInstance.Module.Parameters.Count == 0)
				return;
			
			if (!m_dicParameterForms.ContainsKey(moduleInstance.ID))
			{
				// The map may be null after ClearParameters, so it is recreated for the first
				// floating form.
				if (m_dicParameterControl == null)
				{ m_dicParameterControl = new Dictionary<Control, Parameter>(); }

				m_dicControlsPerModule.Add(moduleInstance.ID, new List<Control>());

				GameSynthDoubleBufferedPanel pnlParameters = GetParameterFormContentParentPanel();

				// get parameter controls
				GetAllParameterControls(pnlParameters, moduleInstance, tuple =>
				{
					m_dicParameterControl.Add(tuple.Item1, tuple.Item2);
					m_dicControlsPerModule[moduleInstance.ID].Add(tuple.Item1);
				});

				// change control size to suit to controls
				pnlParameters.Size = pnlParameters.PreferredSize;
				pnlParameters.MinimumSize = pnlParameters.PreferredSize;
				pnlParameters.MaximumSize = pnlParameters.PreferredSize;

				string extraExplainText = null;
				if (moduleInstance.Module is EventOutput) 
					extraExplainText = STR_EXPLAIN_EVENT_OUTPUT;
				else if (moduleInstance.Module is Repeater) 
					extraExplainText = STR_EXPLAIN_REPEATER_BUFFER;
				else if (moduleInstance.Module is PatchPlayer || moduleInstance.Module is SamplePlayer)
				{
					if (!File.Exists(moduleInstance.Module.Parameters.Values.First(param => param is StringParameter).Value.ToString()))
					{ extraExplainText = STR_MESSAGE_FOR_COULDNT_READ_FILE; }
				}
				else if (moduleInstance.Module is GranularPlayer)
				{
					SampleListParameter samples = moduleInstance.Module.Parameters["Samples"] as SampleListParameter;
					if (samples != null)
					{
						if (!samples.Samples.Keys.ToList().TrueForAll(path => File.Exists(path)))
							extraExplainText = STR_MESSAGE_FOR_COULDNT_READ_FILES_FOR_GRANULAR_PLAYER;
					}
				}
				if (extraExplainText != null)
				{
					// The message is measured with word wrapping at the panel width, and the panel
					// grows by its height plus 3 px. A message that measures 30 px adds 33 px.
					Size sizeExplainText = TextRenderer.MeasureText(extraExplainText, this.Font, new Size(pnlParameters.Width, 100), TextFormatFlags.WordBreak);
					pnlParameters.MaximumSize = new Size(pnlParameters.MaximumSize.Width, pnlParameters.Height + (sizeExplainText.Height + 3));
					pnlParameters.MinimumSize = pnlParameters.MaximumSize;
					pnlParameters.Height = pnlParameters.MinimumSize.Height;

					m_dicExtraExplainedParameterFormControls.Add(pnlParameters, extraExplainText);

					// The text is read from the dictionary at paint time and drawn in a strip at
					// the bottom whose height is the one measured here.
					pnlParameters.Paint += (sender, e) =>
					{
						Rectangle rect = Rectangle.Empty;
						rect.X = 0;
						rect.Y = pnlParameters.Height - sizeExplainText.Height;
						rect.Width = pnlParameters.Width;
						rect.Height = sizeExplainText.Height;
						TextRenderer.DrawText(
							e.Graphics,
							m_dicExtraExplainedParameterFormControls[pnlParameters],
							this.Font, rect, this.ForeColor, TextFormatFlags.WordBreak);
					};
				}
				
				ModularModuleParameterForm form = new ModularModuleParameterForm(moduleInstance.ID, pnlParameters);
				ShowParameterForm(false, form);
			}
			else
			{
				if (!m_dicParameterForms[moduleInstance.ID].Visible)
				{ m_dicParameterForms[moduleInstance.ID].Show(this); }
				m_dicParameterForms[moduleInstance.ID].BringToFront();
			}
			// Set after the build, which is why the Efficiency adjustment in
			// GetAllParameterControls switches this ID temporarily.
			m_currentEditingParameterModuelId = moduleInstance.ID;
		}

		/// <summary>
		/// Applies only to parameters on the DurationWithInfinity scale. It finds the first
		/// instance that owns this exact parameter object and is not an excluded duration type,
		/// initializes it, and shows the infinity symbol if the instance reports itself infinite. A
		/// zero value with a random range passes 0.01 as the value shown with the symbol.
		/// </summary>
		private void GameSynthSliderPanelShowInfinitySymbolInDurationParameter(ModularPatch patch, NumberParameter parameter, GameSynthSliderPanel sliderPanel, float value)
		{
			if (patch != null &&
				parameter.m_scale == NumberParameter.Scale.DurationWithInfinity)
			{
				foreach (ModuleInstance instance in patch.ModuleInstances.Values.ToList())
				{
					if (instance.Module.Parameters.ContainsValue(parameter) &&
						!ModularPatchingPanel.LIST_OF_EXCLUDE_DURATION_MODULES.Contains(instance.Module.GetType()))
					{
						float? infinityValue = null;
						if (parameter.HasRandomRange() && (float)parameter.Value == 0f)
							infinityValue = 0.01f;

						instance.Initialize();
						sliderPanel.ShowInifinitySymbol(instance.IsInfinite(), infinityValue);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Marks the patch modified and then re-initializes the current module and repaints the
		/// patching panel. With the default argument this always happens for a known module. Slider
		/// edits pass false, so the re-initialization runs only if the module has a
		/// DurationWithInfinity parameter. With no current module only the modified flag is set.
		/// </summary>
		private void SetTrueToPatchIsModified(bool skipCheckSliderScaleDurationWithInfinity = true)
		{
			Globals.Patch.IsModified = true;
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				if (patch.ModuleInstances.ContainsKey(m_currentEditingParameterModuelId))
				{
					if (!skipCheckSliderScaleDurationWithInfinity)
					{
						bool runInitializeMethod = false;

						foreach (Parameter parameter in patch.ModuleInstances[m_currentEditingParameterModuelId].Module.Parameters.Values)
						{
							NumberParameter numParameter = parameter as NumberParameter;
							if (numParameter != null && numParameter.m_scale == NumberParameter.Scale.DurationWithInfinity)
							{
								runInitializeMethod = true;
								break;
							}
						}

						if (!runInitializeMethod)
							return;
					}

					patch.ModuleInstances[m_currentEditingParameterModuelId].Initialize();

					m_pnlPatching.Refresh();
				}
			}
		}

		/// <summary>
		/// For an enabled module, each mapped GameSynthParameter combo box is enabled only when it
		/// has at least one item. Disabled modules are left as they are.
		/// </summary>
		private void ResetEnabledForGameSynthParameterComboBox(List<Control> listParameterControls, ModuleInstance moduleInstance)
		{
			foreach (Control control in listParameterControls)
			{
				GameSynthComboBoxPanel cbp = control as GameSynthComboBoxPanel;
				if (cbp != null)
				{
					if (m_dicParameterControl.ContainsKey(cbp) && m_dicParameterControl[cbp] is GameSynthParameter && moduleInstance.Enabled)
					{
						cbp.Enabled = cbp.Items.Count != 0;
					}
				}
			}
		}

		/// <summary>
		/// For an enabled PitchShifter, check boxes follow the Efficiency value: they are enabled
		/// for any value other than 0. Every other control simply follows the module's enabled
		/// state.
		/// </summary>
		private void ChangePitchShifterParameterControlEnable(Control ctrl, ModuleInstance moduleInstance)
		{
			if (ctrl is GameSynthCheckBoxPanel && moduleInstance.Enabled)
			{ ctrl.Enabled = Convert.ToInt16(moduleInstance.Module.Parameters["Efficiency"].Value) != 0; }
			else
			{ ctrl.Enabled = moduleInstance.Enabled; }
		}

		/// <summary>
		/// For a PatchPlayer or SamplePlayer owning the parameter behind this text panel,
		/// recomputes the read-error message. The docked message becomes empty when the file
		/// exists. A floating content panel that directly contains the text panel is resized so its
		/// bottom strip fits the new message, and its container two levels up is resized by the
		/// same amount.
		/// </summary>
		private void UpdateExtraExplainText(GameSynthStringPanel textPanel)
		{
			if (m_dicParameterControl.ContainsKey(textPanel))
			{
				ModularPatch patch = Globals.Patch as ModularPatch;
				if (patch != null)
				{
					foreach (KeyValuePair<Module, List<Parameter>> pair in
						patch.ModuleInstances.Values.ToDictionary(mi => mi.Module, mi => mi.Module.Parameters.Values.ToList()))
					{
						if (pair.Value.Contains(m_dicParameterControl[textPanel]))
						{
							if (pair.Key is PatchPlayer || pair.Key is SamplePlayer)
							{
								if (File.Exists(textPanel.Text))
									m_strExtraExplainText = string.Empty;
								else
									m_strExtraExplainText = STR_MESSAGE_FOR_COULDNT_READ_FILE;
								m_pnlModuleParameters.Refresh();

								foreach (Control ctrl in m_dicExtraExplainedParameterFormControls.Keys)
								{
									if (ctrl.Controls.Contains(textPanel))
									{
										Size sizeExplainText = TextRenderer.MeasureText(m_dicExtraExplainedParameterFormControls[ctrl], this.Font, new Size(ctrl.Width, 100), TextFormatFlags.WordBreak);
										// The subtracted amount reduces to the old message height,
										// so the outer container first loses exactly the space the
										// old text used.
										ctrl.Parent.Parent.Height -= (ctrl.Height - (ctrl.Height - sizeExplainText.Height));
										int prevHeight = sizeExplainText.Height;
										
										m_dicExtraExplainedParameterFormControls[ctrl] = File.Exists(textPanel.Text) ? string.Empty : STR_MESSAGE_FOR_COULDNT_READ_FILE;

										sizeExplainText = TextRenderer.MeasureText(m_dicExtraExplainedParameterFormControls[ctrl], this.Font, new Size(ctrl.Width, 100), TextFormatFlags.WordBreak);
										// The content panel's height drops the old text height and
										// adds the new one plus 3 px, then is locked at that size.
										ctrl.MaximumSize = new Size(ctrl.MaximumSize.Width, ctrl.Height - prevHeight + (sizeExplainText.Height + 3));
										ctrl.MinimumSize = ctrl.MaximumSize;
										ctrl.Height = ctrl.MinimumSize.Height;
										// The outer container then grows by however much the
										// content panel now exceeds its direct parent.
										ctrl.Parent.Parent.Height += ctrl.Height - ctrl.Parent.Height;
										break;
									}
								}
							}
							break;
						}
					}
				}
			}
		}
		#endregion

		#region Events
		// module patching panel
		private void m_pnlPatching_SelectedModules(ModularPatchingPanel sender, List<ModuleInstance> selectedModules)
		{
			// Docked mode only. Re-selecting the module already shown returns early, so its
			// controls are not rebuilt. No selection, or two or more modules, clears the panel;
			// exactly one module rebuilds it.
			if (!Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
			{
				if (selectedModules.Count == 1 && m_currentEditingParameterModuelId == selectedModules.First().ID)
				{
					return;
				}

				if (selectedModules.Count == 0 || selectedModules.Count >= 2)
				{
					ClearParameters();
				}
				else if (selectedModules.Count == 1)
				{
					UpdateParametersPanel(selectedModules.First());
				}

				m_pnlModuleParameters.Refresh();
			}
		}
		private void m_pnlPatching_PlugClick(ModularPatchingPanel sender, ModulePlug plug)
		{
			// Plugs are edited here only in docked mode; floating mode uses
			// OpenPlugPropertiesWindow.
			if (Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
			{
				return;
			}

			ClearParameters();
			// Set before the controls exist, so their handlers write into this plug.
			m_plugEditingParameters = plug;

			GetPlugPropertyControls(plug, m_pnlModuleParameters);
		}

		private void m_pnlPatching_ExtraPaint(ModularPatchingPanel sender, PaintEventArgs e)
		{
		}

		private void m_pnlPatching_OpenPropertiesWindow(ModularPatchingPanel sender, List<ModuleInstance> selectedModules)
		{
			// Each selected module gets its own floating form, or has its existing form brought
			// forward.
			selectedModules.ForEach(mi => CreateParameterForm(mi));
		}

		private void m_pnlPatching_OpenPlugPropertiesWindow(ModularPatchingPanel sender, ModulePlug plug)
		{
			// The per-plug list is filled after the form is shown, with every child of the content
			// panel including the header, so closing the form disposes all of them.
			if (!m_dicPlugParameterForms.ContainsKey(plug))
			{
				m_dicPlugControlsPerPlug.Add(plug, new List<Control>());

				GameSynthDoubleBufferedPanel pnlParameters = GetParameterFormContentParentPanel();
				GetPlugPropertyControls(plug, pnlParameters);
				pnlParameters.Size = pnlParameters.PreferredSize;
				pnlParameters.MinimumSize = pnlParameters.PreferredSize;
				pnlParameters.MaximumSize = pnlParameters.PreferredSize;
				ModularModuleParameterForm form = new ModularModuleParameterForm(plug, pnlParameters);
				ShowParameterForm(true, form);

				foreach (Control control in pnlParameters.Controls)
					m_dicPlugControlsPerPlug[plug].Add(control);
			}
			else
			{
				if (!m_dicPlugParameterForms[plug].Visible)
				{ m_dicPlugParameterForms[plug].Show(this); }
				m_dicPlugParameterForms[plug].BringToFront();
			}
			m_plugEditingParameters = plug;
		}
		private void m_pnlPatching_DeleteModules(ModularPatchingPanel sender, List<ModuleInstance> selectedModules)
		{
			// Floating mode only. Forms of deleted modules and of their input and output plugs are
			// closed, and their FormClosed handlers clear the dictionaries and dispose the
			// controls.
			if (Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
			{
				foreach (ModuleInstance instance in selectedModules)
				{
					if (m_dicParameterForms.ContainsKey(instance.ID))
					{
						m_dicParameterForms[instance.ID].Close();
					}
					foreach (ModulePlug plug in instance.Module.Inputs.Values.ToList())
					{
						if (m_dicPlugParameterForms.ContainsKey(plug))
						{
							m_dicPlugParameterForms[plug].Close();
						}
					}
					foreach (ModulePlug plug in instance.Module.Outputs.Values.ToList())
					{
						if (m_dicPlugParameterForms.ContainsKey(plug))
						{
							m_dicPlugParameterForms[plug].Close();
						}
					}
				}
			}
		}
		private void m_pnlPatching_ChangeParameterDisplayingMode(ModularPatchingPanel sender)
		{
			// Flips the stored display mode and then applies it.
			Globals.Settings.IsDisplayModuleParameterInFloatingWindow = !Globals.Settings.IsDisplayModuleParameterInFloatingWindow;
			this.PostCloseSettingsWindow();
		}

		private void m_pnlPatching_ModuleDurationMatching(ModularPatchingPanel sender, float duration, List<ModuleInstance> matchingTargetModules)
		{
			// Sets the first Duration or DurationWithInfinity parameter of each target module. If
			// that parameter has a mapped slider, the slider is moved instead of writing the
			// parameter directly. If the mapped control is not a slider, that module's duration is
			// left unchanged.
			foreach (ModuleInstance instance in matchingTargetModules)
			{
				foreach (Parameter parameter in instance.Module.Parameters.Values.ToList())
				{
					NumberParameter paramDuration = parameter as NumberParameter;
					if (paramDuration != null)
					{
						if (paramDuration.m_scale == NumberParameter.Scale.Duration
							|| paramDuration.m_scale == NumberParameter.Scale.DurationWithInfinity)
						{
							// if slider panel remains, update slider value
							if ((m_dicParameterControl != null) && (m_dicParameterControl.Count != 0) &&
								m_dicParameterControl.ContainsValue(paramDuration))
							{
								GameSynthSliderPanel slider = m_dicParameterControl.ToList<KeyValuePair<Control, Parameter>>()
									.Find(pair => pair.Value == paramDuration).Key as GameSynthSliderPanel;
								if (slider == null)
									break;
								slider.SetRealValue(duration);
								slider.Refresh();
							}
							else
							{
								paramDuration.Value = duration;
							}
							break;
						}
					}
				}
			}
		}
		private void m_pnlPatching_ModuleEnabledChanged(ModularPatchingPanel sender, List<ModuleInstance> selectedModules)
		{
			List<Control> listNormalControls = null;
			List<Control> listPlugControls = null;

			// Only the first module in the list decides which controls are updated and which state
			// they take; an empty list makes First throw.
			ModuleInstance selectedModule = selectedModules.First();

			// In floating mode the controls come from that module's form and from forms of its
			// plugs; in docked mode they come from everything currently mapped and the shown plug
			// controls.
			if (Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
			{
				if (m_dicControlsPerModule != null && m_dicControlsPerModule.ContainsKey(selectedModule.ID))
				{
					listNormalControls = m_dicControlsPerModule[selectedModule.ID];
				}
				if (m_dicPlugControlsPerPlug != null)
				{
					listPlugControls = new List<Control>();
					List<ModulePlug> plugs = new List<ModulePlug>();
					plugs.AddRange(selectedModule.Module.Inputs.Values);
					plugs.AddRange(selectedModule.Module.Outputs.Values);
					foreach (ModulePlug plug in plugs)
					{
						if (m_dicPlugControlsPerPlug.ContainsKey(plug))
						{
							listPlugControls.AddRange(m_dicPlugControlsPerPlug[plug]);
						}
					}
				}
			}
			else
			{
				if (m_dicParameterControl != null)
				{
					listNormalControls = m_dicParameterControl.Keys.ToList();
				}
				if (m_listPlugControl != null)
				{
					listPlugControls = m_listPlugControl;
				}
			}

			if (listNormalControls != null)
			{
				foreach (Control control in listNormalControls)
				{
					if (selectedModule.Module is PitchShifter)
					{
						// pitch shifter
						ChangePitchShifterParameterControlEnable(control, selectedModule);
					}
					else
					{
						// otherwise
						control.Enabled = selectedModule.Enabled;
					}
				}
			}
			if (listPlugControls != null)
			{
				listPlugControls.ForEach(ctrl => ctrl.Enabled = selectedModule.Enabled);
			}
		}

		private void m_pnlPatching_UpdateRandomRanges(ModularPatchingPanel sender, List<Parameter> changedParameters)
		{
			// Copies the new random range of each changed number parameter onto its mapped slider,
			// so the slider's range display matches the data.
			if (m_dicParameterControl != null)
			{
				foreach (KeyValuePair<Control, Parameter> pair in m_dicParameterControl)
				{
					if (changedParameters.Contains(pair.Value))
					{
						GameSynthSliderPanel slider = pair.Key as GameSynthSliderPanel;
						if (slider != null)
						{
							NumberParameter numParam = pair.Value as NumberParameter;
							if (numParam != null)
								slider.RandomValue = numParam.RandomRange;
						}
					}
				}
			}
		}

		// GameSynthSliderPanel
		private void gssp_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			// Writes the value and the slider's random range into the parameter. The current
			// module receives the random range data under the parameter's name. The infinity
			// symbol is refreshed, and the patch is marked modified with the duration check
			// enabled. In floating mode the current module is the one whose form was activated
			// last.
			if (m_dicParameterControl.ContainsKey(sender))
			{
				NumberParameter param = m_dicParameterControl[sender] as NumberParameter;
				if (param != null)
				{
					param.Value = value;
					param.RandomRange = sender.RandomValue;

					ModularPatch patch = Globals.Patch as ModularPatch;
					if (patch != null)
					{
						if (patch.ModuleInstances.ContainsKey(m_currentEditingParameterModuelId))
						{
							patch.ModuleInstances[m_currentEditingParameterModuelId].Module.SetValueToRandomRangeData(param.Name, value, randomMin, randomMax);
						}
						GameSynthSliderPanelShowInfinitySymbolInDurationParameter(patch, param, sender, value);
					}

					SetTrueToPatchIsModified(false);
				}
			}
		}

		private void gssp_AssignedAutomationCurve(GameSynthSliderPanel sender)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				// Stores the chosen curve name on the parameter; unassigning stores an empty
				// string.
				m_dicParameterControl[sender].AutomationCurve = sender.AssignDestinationAutomationCurveName;
				Globals.Patch.IsModified = true;
			}
		}

		private void gssp_UnassignedAutomationCurve(GameSynthSliderPanel sender)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				m_dicParameterControl[sender].AutomationCurve = String.Empty;
				Globals.Patch.IsModified = true;
			}
		}

		private string gssp_GetMetaParameterAssignedName(GameSynthSliderPanel sender)
		{
			if (m_dicParameterControl == null || !m_dicParameterControl.ContainsKey(sender))
				return string.Empty;

			string paramName = m_dicParameterControl[sender].Name;
			Guid id = m_currentEditingParameterModuelId;
			foreach (KeyValuePair<Guid, List<Control>> pair in m_dicControlsPerModule)
			{
				if (pair.Value.Contains(sender))
				{
					id = pair.Key;
					break;
				}
			}

			return paramName + "," + id.ToString();
		}

		private void gssp_AssignedMetaParamter(GameSynthSliderPanel sender)
		{
			Globals.Patch.IsModified = true;
		}

		private void gsspVocoderBands_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			foreach (KeyValuePair<Control, Parameter> pair in m_dicParameterControl.ToList<KeyValuePair<Control, Parameter>>())
			{
				GameSynthVocoderNumberListPanel vocoderNumList = pair.Key as GameSynthVocoderNumberListPanel;
				if (vocoderNumList != null)
				{
					// The band count is rounded away from zero, so 4.5 enables 5 bars; only the
					// first vocoder list panel in the map is updated.
					vocoderNumList.NumberOfEnableBars = (int)Math.Round((double)value, MidpointRounding.AwayFromZero);
					break;
				}
			}
		}

		private void gsspPatternBeats_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			foreach (KeyValuePair<Control, Parameter> pair in m_dicParameterControl.ToList<KeyValuePair<Control, Parameter>>())
			{
				GameSynthPatternModulePanel patternSP = pair.Key as GameSynthPatternModulePanel;
				if (patternSP != null)
				{
					// Adding 0.5 before truncating rounds half up for non-negative values: 3.5
					// gives 4 beats.
					patternSP.Beats = (uint)(value + 0.5f);
					break;
				}
			}
		}

		// GameSynthComboBoxPanel
		private void gscbp_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIndex)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				// EnumParameter stores the index, and GameSynthParameter stores the item text, or
				// an empty string when nothing is selected. Any other parameter type only marks
				// the patch modified.
				if (m_dicParameterControl[sender] is EnumParameter)
				{
					m_dicParameterControl[sender].Value = selectedIndex;
				}
				else if (m_dicParameterControl[sender] is GameSynthParameter)
				{
					m_dicParameterControl[sender].Value = sender.SelectedIndex != -1 ? sender.Items[sender.SelectedIndex] : string.Empty;
				}
				SetTrueToPatchIsModified();
			}
		}

		private void gscbpPitchShifterEfficiency_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIdex)
		{
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null)
			{
				// The Formants Preservation control is disabled while "Performance" is selected
				// and enabled otherwise. The module comes from m_currentEditingParameterModuelId,
				// and the control is looked up across the whole map.
				if (patch.ModuleInstances.ContainsKey(m_currentEditingParameterModuelId))
				{
					Parameter formantsPreservParam = patch.ModuleInstances[m_currentEditingParameterModuelId].Module.Parameters["Formants Preservation"];
					foreach (KeyValuePair<Control, Parameter> paramPair in m_dicParameterControl)
					{
						if (paramPair.Value == formantsPreservParam)
						{
							paramPair.Key.Enabled = sender.SelectedText != "Performance";
							break;
						}
					}
				}
			}
		}

		private void gsrcbp_Load(object sender, EventArgs e)
		{
			GameSynthRandomComboBoxPanel gsrcbp = sender as GameSynthRandomComboBoxPanel;
			// The random selection is pushed into the panel when it loads rather than when it is
			// created.
			if (gsrcbp != null && m_dicParameterControl.ContainsKey(gsrcbp))
			{
				EnumParameter param = m_dicParameterControl[gsrcbp] as EnumParameter;
				if (param != null)
					gsrcbp.RandomNameIndices = param.RandomNameIndices;
			}
		}

		private void gsrcbp_SelectedIndexChanged(GameSynthRandomComboBoxPanel sender, int selectedIndex, short[] randomIndices)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				EnumParameter param = m_dicParameterControl[sender] as EnumParameter;
				if (param != null)
				{
					// Stores the chosen index together with the indices allowed for random choice.
					m_dicParameterControl[sender].Value = selectedIndex;
					param.RandomNameIndices = randomIndices;

					SetTrueToPatchIsModified();
				}
			}
		}

		// GameSynthCheckBoxPanel
		private void gscbp_CheckedChanged(GameSynthCheckBoxPanel sender, bool check)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				BooleanParameter param = m_dicParameterControl[sender] as BooleanParameter;
				if (param != null)
				{
					param.Value = check;
					SetTrueToPatchIsModified();
				}
			}
		}

		// GameSynthCurveModulePanel
		private void gscmp_FileDroped(GameSynthCurveModulePanel sender, string fileName)
		{
			// A file dropped on a curve panel becomes the text of every mapped panel named "Source
			// Audio", which in turn triggers their text handlers.
			foreach (KeyValuePair<Control, Parameter> pair in m_dicParameterControl)
			{
				GameSynthStringPanel gsspTmp = pair.Key as GameSynthStringPanel;
				if (gsspTmp != null && gsspTmp.ParameterName == "Source Audio")
				{
					gsspTmp.Text = fileName;
				}
			}
		}

		// GameSynthTextPanel
		private void gstp_TextChanged(GameSynthTextPanel sender)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				TextParameter par = m_dicParameterControl[sender] as TextParameter;
				if (par != null)
				{
					par.Value = sender.Text;
					SetTrueToPatchIsModified();
				}
			}
		}

		// GameSynthStringPanel
		private void gssp_TextChanged(GameSynthStringPanel sender)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				// Copies the text into the StringParameter; the wave, curve and patch-file
				// handlers attached to the same panel run in addition to this one.
				StringParameter par = m_dicParameterControl[sender] as StringParameter;
				if (par != null)
				{
					par.Value = sender.Text;
					SetTrueToPatchIsModified();
				}
			}
		}
		private void gsspWaveFileRead_PlayButtonClick(GameSynthStringPanel sender)
		{
			// The check compares Tag, which holds the panel kind's user data, so clicking any
			// panel of the same kind while one is playing stops playback instead of starting a new
			// preview.
			if ((Globals.Playback.EngineMode == Playback.Mode.PlayBack) &&
				Globals.Playback.UserData.Equals(sender.Tag))
			{
				this.FinishedPlaybackFromCurveParameterTextPanel();
				return;
			}
			m_playbackedTextPanel = sender;
			this.PlaybackWaveFile((string)sender.Tag, sender, sender.Text);
		}
		private void gsspWaveFileRead_TextChanged(GameSynthStringPanel sender)
		{
			// Play stays enabled only while the path names an existing file.
			sender.ChangePlayButtonEnable(File.Exists(sender.Text));

			// For non-empty paths whose extension does not contain "GSPATCH", for example ".wav",
			// the wave header is checked. A header error shows the error message, empties the text
			// and skips the explanatory-text update.
			if (sender.Text != string.Empty &&
				!Path.GetExtension(sender.Text).ToUpper().Contains("GSPATCH"))
			{
				WaveFile wavFile = new WaveFile(sender.Text);
				if (wavFile.ReadHeader() != WaveFile.Result.Success)
				{
					GameSynthMessageBox.Show(
						this, wavFile.GetLastResultText(), "Error",
						GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error
					);
					sender.Text = string.Empty;
					return;
				}
			}

			// extra explain text
			this.UpdateExtraExplainText(sender);
			return;
		}
		private void gsspPatchFileRead_TextChanged(GameSynthStringPanel sender)
		{
			// Reacts only to existing files; the XML is read with DTDs ignored and no resolver,
			// and any parse error leaves everything unchanged.
			if (!File.Exists(sender.Text))
				return;

			XDocument doc;
			try
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(sender.Text, settings))
				{
					doc = XDocument.Load(reader);
				}
			}
			catch (Exception)
			{
				return;
			}
			
			List<Tuple<String, float>> metaParams = new List<Tuple<string, float>>();
			foreach (XElement metaParamNode in doc.Descendants("MetaParameter"))
			{
				String name = metaParamNode.Element("Name").Attribute("value").Value;
				// float.Parse uses the current culture, and a MetaParameter node without Name or
				// Value elements throws here.
				float value = float.Parse(metaParamNode.Element("Value").Attribute("value").Value);
				metaParams.Add(new Tuple<string, float>(name, value));
			}

			// This handler is attached after gssp_TextChanged, so the "Patch" parameter already
			// holds the new path when HasPatchPlayer checks it. A patch that itself contains a
			// patch player is rejected and the path cleared; otherwise its meta parameters are
			// added as number parameters.
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch != null &&
				m_currentEditingParameterModuelId != Guid.Empty &&
				patch.ModuleInstances.ContainsKey(m_currentEditingParameterModuelId))
			{
				ModuleInstance instance = patch.ModuleInstances[m_currentEditingParameterModuelId];
				PatchPlayer player = instance.Module as PatchPlayer;
				if (player != null)
				{
					if (XmlUtils.HasPatchPlayer(((StringParameter)player.Parameters["Patch"]).Value.ToString()))
					{
						player.Parameters["Patch"].Value = String.Empty;
						GameSynthMessageBox.Show(
							"Patch player cannot load a patch containing another patch player.", "Warning",
							GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning
						);
					}
					else
					{
						player.AddMetaParameterNumberParameters(metaParams);
					}
				}
				// The ID is cleared so the early return in m_pnlPatching_SelectedModules does not
				// skip the rebuild. The controls are rebuilt to show the new parameters; a
				// floating form is closed and reopened at its old screen position.
				m_currentEditingParameterModuelId = Guid.Empty;
				if (!Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
				{
					m_pnlPatching_SelectedModules(m_pnlPatching, new List<ModuleInstance>() { instance });
				}
				else
				{
					Point location = m_dicParameterForms[instance.ID].Location;
					this.m_dicParameterForms[instance.ID].Close();
					m_pnlPatching_OpenPropertiesWindow(m_pnlPatching, new List<ModuleInstance>() { instance });
					m_dicParameterForms[instance.ID].Location = location;
				}
			}
		}
		/// <summary>
		/// Returning true refuses the new file while the engine is not idle and tells the user why.
		/// </summary>
		private bool gsspPatchFileRead_CancelFileRead(GameSynthStringPanel sender)
		{
			bool cancel = false;
			if (Globals.Playback.EngineMode != Playback.Mode.Idle)
			{
				GameSynthMessageBox.Show(
					sender, "You cannot change the patch while playing.",
					"Unable to do it", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
				cancel = true;
			}
			return cancel;
		}

		// GameSynthSampleListPanel
		private void gsslp_UpdateSampleWeightDictionary(GameSynthSampleListPanel sender)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				SampleListParameter param = m_dicParameterControl[sender] as SampleListParameter;
				if (param != null)
				{
					// The whole sample-to-weight dictionary from the panel replaces the
					// parameter's.
					param.Samples = sender.SampleWeightDictionary;
					SetTrueToPatchIsModified();
				}
			}
		}

		// GameSynthSequenceEventListPanel
		private void gsselp_UpdateEventList(GameSynthSequenceEventListPanel sender)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				EventListParameter param = m_dicParameterControl[sender] as EventListParameter;
				if (param != null)
				{
					param.EventList = sender.EventList;
					SetTrueToPatchIsModified();
				}
			}
		}

		// EnvelopeParameter
		private void gsemp_UpdateEnvelopeData(GameSynthEnvelopeModulePanel sender)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				EnvelopeParameter par = m_dicParameterControl[sender] as EnvelopeParameter;
				if (par != null)
				{
					par.Envelope = sender.Envelope;
					SetTrueToPatchIsModified();
				}
			}
		}

		private void gsmmp_UpdateModes(GameSynthModesModulePanel sender)
		{
			if (m_dicParameterControl.ContainsKey(sender))
			{
				ModesParameter par = m_dicParameterControl[sender] as ModesParameter;
				if (par != null)
				{
					// Modes changes only set the modified flag and do not re-initialize the
					// module.
					par.Modes = sender.ModeList;
					Globals.Patch.IsModified = true;
				}
			}
		}

		// GameSynthCurveModulePanel
		private void curveSourceAudio_TextChanged(GameSynthStringPanel sender)
		{
			// Finds the curve panel that belongs with this source panel. In docked mode it takes
			// the first mapped curve panel whose parameter is named "Curve"; in floating mode, the
			// first curve panel in the same form as the sender. The curve's audio source is reset
			// to the new text, and a non-empty path is read. A failed read empties the text and
			// returns without marking the patch modified.
			CurveParameter curveParameter = null;
			GameSynthCurveModulePanel curveModulePanel = null;

			if (!Globals.Settings.IsDisplayModuleParameterInFloatingWindow)
			{
				foreach (KeyValuePair<Control, Parameter> pair in m_dicParameterControl)
				{
					GameSynthCurveModulePanel curveParameterModulePanel = pair.Key as GameSynthCurveModulePanel;
					if (curveParameterModulePanel != null)
					{
						if (pair.Value.Name == "Curve" &&
							m_dicParameterControl.ContainsKey(curveParameterModulePanel))
						{
							CurveParameter param = m_dicParameterControl[curveParameterModulePanel] as CurveParameter;
							if (param != null)
							{
								curveParameter = param;
								curveModulePanel = curveParameterModulePanel;
								break;
							}
						}
					}
				}
			}
			else
			{
				foreach (KeyValuePair<Guid, List<Control>> pair in m_dicControlsPerModule)
				{
					if (pair.Value.Contains(sender))
					{
						foreach (Control control in pair.Value)
						{
							GameSynthCurveModulePanel curveParameterModulePanel = control as GameSynthCurveModulePanel;
							if (curveParameterModulePanel != null)
							{
								if (m_dicParameterControl.ContainsKey(curveParameterModulePanel))
								{
									CurveParameter param = m_dicParameterControl[curveParameterModulePanel] as CurveParameter;
									if (param != null)
									{
										curveParameter = param;
										curveModulePanel = curveParameterModulePanel;
										break;
									}
								}
							}
						}
						break;
					}
				}
			}

			// set changed audio source to curveParameterPanel.
			if (curveParameter != null && curveModulePanel != null)
			{
				curveParameter.ResetAudioSource(sender.Text);

				if (sender.Text != String.Empty)
				{
					if (!ReadWaveFileAndSetCurveParameter(curveParameter, curveModulePanel))
					{
						sender.Text = String.Empty;
						return;
					}
				}
					
				Globals.Patch.IsModified = true;
			}
		}

		// Panel of Module parameters

		private void pnlTitle_MouseDown(object sender, MouseEventArgs e)
		{
			// Remembers where in the header the drag began and shows the move cursor on the active
			// form.
			if (e.Button == MouseButtons.Left)
			{
				m_pointParameterFormLastPosition = e.Location;
				if (m_paramFormCurrentActived != null)
					m_paramFormCurrentActived.Cursor = Cursors.SizeAll;
			}
		}

		private void pnlTitle_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && m_paramFormCurrentActived != null)
			{
				// The header moves with the form, so the mouse position stays relative to the
				// header and the offset from the press point is the distance to move.
				m_paramFormCurrentActived.Left += e.X - m_pointParameterFormLastPosition.X;
				m_paramFormCurrentActived.Top += e.Y - m_pointParameterFormLastPosition.Y;
			}
		}

		private void pnlTitle_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				m_pointParameterFormLastPosition = Point.Empty;
				if (m_paramFormCurrentActived != null)
					m_paramFormCurrentActived.Cursor = Cursors.Default;
			}
		}

		// ModulePlug
		private void gscbpCurve_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIdex)
		{
			// The item text is parsed back to the enum; the items came from Enum.GetNames, so
			// every item parses.
			m_plugEditingParameters.PlugShaper.CurveType = (PlugShaper.Curve)Enum.Parse(typeof(PlugShaper.Curve), sender.Items[selectedIdex]);
			m_pnlPatching.Refresh();
		}

		private void gsspScale_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			// Shaper edits change only the plug; the patching panel is repainted so the wire
			// display reflects them.
			m_plugEditingParameters.PlugShaper.Scale = value;
			m_pnlPatching.Refresh();
		}

		private void gsspOffset_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			m_plugEditingParameters.PlugShaper.Offset = value;
			m_pnlPatching.Refresh();
		}

		private void gschkbpReversed_CheckedChanged(GameSynthCheckBoxPanel sender, bool check)
		{
			m_plugEditingParameters.PlugShaper.Reversed = check;
			m_pnlPatching.Refresh();
		}

		private void Patch_ChangedPlayingState(Patch sender)
		{
			// Handles only the transition to not playing. It unsubscribes first so each playback
			// re-enables the UI once, and Invoke runs the UI updates on the editor's thread.
			if (!sender.IsPlaying)
			{
				Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;

				this.Invoke((MethodInvoker)delegate
				{
					m_pnlPatching.SetEnabled(true);

					m_pnlPatching.StartSoundFinishedAnimation();
					if (m_dicParameterControl != null)
						foreach (KeyValuePair<Control, Parameter> pair in m_dicParameterControl)
							pair.Key.Enabled = true;
				});
			}
		}

		/// <summary>
		/// Stacks each added control 3 px below the control added before it, which is second to
		/// last in the collection. If the previous control ends at y = 120, the new one starts at
		/// 123. The first control starts at 0, and every control is stretched to the client width
		/// minus 2 px.
		/// </summary>
		private void m_pnlModuleParameters_ControlAdded(object sender, ControlEventArgs e)
		{
			Panel pnl = sender as Panel;
			if (pnl != null)
			{
				int y = 0;
				if (pnl.Controls.Count != 1)
					y = pnl.Controls[pnl.Controls.Count - 2].Bottom + 3;
				e.Control.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
				e.Control.Top = y;
				e.Control.Width = pnl.ClientRectangle.Width - 2;
			}
		}

		private void m_pnlModuleParameters_Paint(object sender, PaintEventArgs e)
		{
			// The message is drawn from 6 px below the lowest child to the bottom of the panel,
			// wrapping words.
			if (m_strExtraExplainText != null)
			{
				int maxBottomPos = 0;
				foreach (Control ctrl in m_pnlModuleParameters.Controls)
				{
					maxBottomPos = Math.Max(maxBottomPos, ctrl.Bottom);
				}
				maxBottomPos += MARGIN_PATCHING_AREA_AND_PARAMETER_AREA;
				Rectangle rectText = m_pnlModuleParameters.ClientRectangle;
				rectText.Y = maxBottomPos;
				rectText.Height -= maxBottomPos;
				TextRenderer.DrawText(e.Graphics, m_strExtraExplainText, this.Font, rectText, this.ForeColor, TextFormatFlags.WordBreak);
			}
		}

		/// <summary>
		/// GameSynthVocoderNumberListPanel
		/// </summary>
		private void gsvnlp_ValueChanged(GameSynthVocoderNumberListPanel sender)
		{
			if (this.m_dicParameterControl.ContainsKey(sender))
			{
				// The panel's values replace the number list stored in the parameter.
				NumberListParameter par = m_dicParameterControl[sender] as NumberListParameter;
				if (par != null)
				{
					par.List = sender.Values;
					this.SetTrueToPatchIsModified();
				}
			}
		}

		/// <summary>
		/// GameSynthSketchPadModulePanel
		/// </summary>
		private void gsspmp_StrokeChanged(GameSynthSketchPadModulePanel sender)
		{
			// Strokes live in the panel's parameter, so only the modified flag and module
			// re-initialization are needed.
			this.SetTrueToPatchIsModified();
		}

		private void formParams_FormClosed(object sender, FormClosedEventArgs e)
		{
			// A running string-parameter preview is stopped because the panel that started it is
			// about to be disposed.
			if (Globals.Playback.EngineMode == Playback.Mode.PlayBack &&
				Globals.Playback.UserData != null &&
				Globals.Playback.UserData.ToString() == STR_PLAYBACK_FROM_STRING_PARAMETER_USER_DATA)
			{
				Globals.Playback.StopSignal();
			}

			ModularModuleParameterForm form = sender as ModularModuleParameterForm;
			if (form != null)
			{
				// Removes the form, then unmaps, disposes and forgets every parameter control of
				// the module. The current module is cleared and the main window is brought back to
				// the front.
				m_dicParameterForms.Remove(form.ModuleInstanceId);
				foreach (Control ctrl in m_dicControlsPerModule[form.ModuleInstanceId])
				{
					if (m_dicParameterControl != null && m_dicParameterControl.ContainsKey(ctrl))
					{
						m_dicParameterControl.Remove(ctrl);
					}

					if (m_dicExtraExplainedParameterFormControls.ContainsKey(ctrl))
					{
						m_dicExtraExplainedParameterFormControls.Remove(ctrl);
					}
					ctrl.Dispose();
				}
				m_dicControlsPerModule.Remove(form.ModuleInstanceId);

				form.Dispose();
				form = null;

				m_currentEditingParameterModuelId = Guid.Empty;
			}
			Globals.MainForm.BringToFront();
		}

		/// <summary>
		/// Activating a form makes its module the one edited, selects only that module in the
		/// patching panel, and makes the form the target of header dragging.
		/// </summary>
		private void formParams_Activated(object sender, EventArgs e)
		{
			ModularModuleParameterForm form = sender as ModularModuleParameterForm;
			if (form != null)
			{
				m_currentEditingParameterModuelId = form.ModuleInstanceId;
				ModularPatch patch = Globals.Patch as ModularPatch;
				if (patch != null)
				{
					m_pnlPatching.SelectOnlyOneModule(patch, m_currentEditingParameterModuelId, false);
					m_pnlPatching.Refresh();
				}
				m_paramFormCurrentActived = form;
			}
		}

		private void formParams_Deactivate(object sender, EventArgs e)
		{
			ModularModuleParameterForm form = sender as ModularModuleParameterForm;
			// The current module is cleared only if it still belongs to this form, so activating
			// another form first keeps that form's ID.
			if (form != null && m_currentEditingParameterModuelId == form.ModuleInstanceId)
			{
				m_currentEditingParameterModuelId = Guid.Empty;
			}
			m_paramFormCurrentActived = null;
		}

		private void form_ChangeParameterDisplayingMode(ModularModuleParameterForm sender)
		{
			// Remembers the module so the docked panel shows it after the switch.
			m_lastEditedInFloatingWindowModuleId = sender.ModuleInstanceId;
			Globals.Settings.IsDisplayModuleParameterInFloatingWindow = !Globals.Settings.IsDisplayModuleParameterInFloatingWindow;
			this.PostCloseSettingsWindow();
		}

		private void formPlugParams_FormClosed(object sender, FormClosedEventArgs e)
		{
			ModularModuleParameterForm form = sender as ModularModuleParameterForm;
			if (form != null)
			{
				// Disposes every child of the plug form, header included, and clears the plug
				// being edited.
				m_dicPlugParameterForms.Remove(form.ModulePlug);
				foreach (Control ctrl in m_dicPlugControlsPerPlug[form.ModulePlug])
				{
					ctrl.Dispose();
				}
				m_dicPlugControlsPerPlug.Remove(form.ModulePlug);

				form.Dispose();
				form = null;

				m_plugEditingParameters = null;
			}
			Globals.MainForm.BringToFront();
		}
		
		private void formPlugParams_Activated(object sender, EventArgs e)
		{
			ModularModuleParameterForm form = sender as ModularModuleParameterForm;
			if (form != null)
			{
				// Activating a plug form directs the shaper handlers to its plug and makes the
				// form draggable by its header.
				m_plugEditingParameters = form.ModulePlug;
				m_paramFormCurrentActived = form;
			}
		}
		
		private void formPlugParams_Deactivate(object sender, EventArgs e)
		{
			ModularModuleParameterForm form = sender as ModularModuleParameterForm;
			// Only a plug still pointing at this form's plug is cleared.
			if (form != null && m_plugEditingParameters == form.ModulePlug)
			{
				m_plugEditingParameters = null;
			}
			m_paramFormCurrentActived = null;
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Canvas for modules and wires; it raises all the patching events handled above.
		/// </summary>
		private GameSynth.Controls.Editor.HelperControl.ModularPatchingPanel m_pnlPatching;
		/// <summary>
		/// Docked parameter panel with custom scroll bars; it is filled by UpdateParametersPanel
		/// and GetPlugPropertyControls.
		/// </summary>
		private GameSynth.Controls.GameSynthCustomScrollBarPanel m_pnlModuleParameters;
		/// <summary>
		/// Right-docked parent of the parameter panel, hidden in floating mode.
		/// </summary>
		private GameSynth.Controls.GameSynthDoubleBufferedPanel m_pnlParameterPanelParent;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Drawing.Drawing2D.Matrix matrix1 = new System.Drawing.Drawing2D.Matrix();
			this.m_pnlPatching = new GameSynth.Controls.Editor.HelperControl.ModularPatchingPanel();
			this.m_pnlModuleParameters = new GameSynth.Controls.GameSynthCustomScrollBarPanel();
			this.m_pnlParameterPanelParent = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
			this.m_pnlParameterPanelParent.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlPatching
			// 
			this.m_pnlPatching.AllowDrop = true;
			this.m_pnlPatching.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlPatching.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(67)))), ((int)(((byte)(70)))));
			this.m_pnlPatching.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_pnlPatching.Location = new System.Drawing.Point(0, 0);
			this.m_pnlPatching.Matrix = matrix1;
			this.m_pnlPatching.Name = "m_pnlPatching";
			this.m_pnlPatching.PanX = 0F;
			this.m_pnlPatching.PanY = 0F;
			this.m_pnlPatching.Size = new System.Drawing.Size(914, 687);
			this.m_pnlPatching.TabIndex = 0;
			this.m_pnlPatching.ZoomX = 1F;
			this.m_pnlPatching.ZoomY = 1F;
			// 
			// m_pnlModuleParameters
			// 
			this.m_pnlModuleParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnlModuleParameters.Location = new System.Drawing.Point(0, 0);
			this.m_pnlModuleParameters.MaximumSize = new System.Drawing.Size(300, 1000);
			this.m_pnlModuleParameters.MinimumSize = new System.Drawing.Size(200, 20);
			this.m_pnlModuleParameters.Name = "m_pnlModuleParameters";
			this.m_pnlModuleParameters.Padding = new System.Windows.Forms.Padding(1);
			this.m_pnlModuleParameters.ScrollBarMode = GameSynth.Controls.CustomScrollBarInfra.CustomScrollBarMode.Normal;
			this.m_pnlModuleParameters.Size = new System.Drawing.Size(300, 687);
			this.m_pnlModuleParameters.SkipCheckScrollBarEnableInOnControlAdded = false;
			this.m_pnlModuleParameters.SkipDrawAllScrollBarParts = false;
			this.m_pnlModuleParameters.TabIndex = 1;
			// 
			// m_pnlParameterPanelParent
			// 
			this.m_pnlParameterPanelParent.Controls.Add(this.m_pnlModuleParameters);
			this.m_pnlParameterPanelParent.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_pnlParameterPanelParent.Location = new System.Drawing.Point(920, 0);
			this.m_pnlParameterPanelParent.MaximumSize = new System.Drawing.Size(300, 2000);
			this.m_pnlParameterPanelParent.MinimumSize = new System.Drawing.Size(300, 200);
			this.m_pnlParameterPanelParent.Name = "m_pnlParameterPanelParent";
			this.m_pnlParameterPanelParent.Size = new System.Drawing.Size(300, 687);
			this.m_pnlParameterPanelParent.TabIndex = 2;
			// 
			// ModularEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.Controls.Add(this.m_pnlParameterPanelParent);
			this.Controls.Add(this.m_pnlPatching);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.MinimumSize = new System.Drawing.Size(320, 240);
			this.Name = "ModularEditor";
			this.Size = new System.Drawing.Size(1220, 687);
			this.m_pnlParameterPanelParent.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
		#endregion
	}
}
