/*
 * Builds the editor screen for whoosh patches and keeps its controls and the current Globals.Patch
 * in step in both directions. OnLoad wires events for the envelope section, the deflector section,
 * the sketch pad and the EQ panel. InitializeParameters then creates one control per patch
 * parameter and routes each control to a panel or section by parameter name. The Reset overrides
 * copy patch values back into the sections, and the event handlers write user edits into the
 * patch. The sketch pad, envelope and deflector play buttons follow one playback path. Each stops
 * any sample preview, subscribes Patch_ChangedPlayingState and calls PlaybackByMainPlayButton.
 * m_playButton records which button started playback so that its image can be restored when
 * playback ends.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using Microsoft.StylusInput.PluginData;
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Controls.Editor.HelperControl.WhooshHelper;
using GameSynth.Data;
using GameSynth.DSP;

namespace GameSynth
{
	/// <summary>
	/// エディタ－ホエッシュ
	/// </summary>
	public class WhooshEditor : EditorBase
	{
		/// <summary>
		/// Signature of the PlaybackFromButton events raised by both sections. The handlers in this
		/// class use only playButtonControl and ignore userData and the callback.
		/// </summary>
		public delegate void WhooshEditorPlayButtonHelperEventHandler(object sender, string userData, Playback.PlaybackFinishedCallback playbackFinishedCallback, IPlayButtonControl playButtonControl);
		
		private const int FONT_SIZE = 9;

		/// <summary>
		/// Set by every play handler before playback starts. Patch_ChangedPlayingState resets this
		/// control's image when the patch stops playing.
		/// </summary>
		private IPlayButtonControl m_playButton;

		private System.ComponentModel.IContainer components;
		private SketchPadControl m_sketchPad;
		private GameSynth.Controls.SectionTitlePictureBox sectionTitlePictureBox3;
		private GameSynth.Controls.SectionTitlePictureBox sectionTitlePictureBox5;
		/// <summary>
		/// Together with the variation and master panels, this panel stacks its children vertically
		/// through ParametersPanel_ControlAdded, in the order they are added.
		/// </summary>
		private GameSynthDoubleBufferedPanel m_pnlLFOParameters;
		private GameSynth.Controls.SectionTitlePictureBox sectionTitlePictureBox6;
		private GameSynthDoubleBufferedPanel m_pnlVariationParams;
		private GameSynth.Controls.SectionTitlePictureBox sectionTitlePictureBox7;
		private GameSynthDoubleBufferedPanel m_pnlMasterParameters;
		private SectionTitlePictureBox sectionTitlePictureBox4;
		private TableLayoutPanel m_tableLayout;
		
		private WhooshEnvelopeSectionPanel m_sectionEnvelope;
		private WhooshDeflectorsSectionPanel m_sectionDeflectors;
		
		private GameSynthEq5BandsModulePanel m_pnlEQ;

		/// <summary>
		/// Light the horizontal line on analysis sonagraph.
		/// </summary>
		public bool DrawAnalysisSpectralHoriLine
		{
	       get
	       {
	           return m_sketchPad.DrawAnalysisSpectralHoriLine;
	       }
	       set
	       {
	           // Refresh repaints the pad at once, so the new line setting shows without waiting
	           // for another invalidation.
	           m_sketchPad.DrawAnalysisSpectralHoriLine = value;
	           m_sketchPad.Refresh();
	       }
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public WhooshEditor()
		{
			InitializeComponent();
			
			this.DoubleBuffered = true;
		}

		/// <summary>
		/// Section handlers and the EQ binding are attached before base.OnLoad runs. The default
		/// curve, peak location and stroke panel are applied only after base.OnLoad.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			SetupEnvelopeSection();
			
			SetupAroundDeflectors();
			
			SetupSketchPad();
			
			SetupEQControl();

			base.OnLoad(e);

			m_sectionEnvelope.SetCurve("Modulated sine");

			m_sectionDeflectors.SetPeakLocation(WhooshDeflectorsSectionPanel.PeakLocations.Strong);

			ResetSketchPadControl();
		}

        /// <summary>
        /// Rebuilds m_allParameterDic from scratch on each call. Any patch that is not a
        /// WhooshPatch causes an InvalidCastException instead of partial setup.
        /// </summary>
        public override void InitializeParameters(Patch patch)
        {
			WhooshPatch whoosh = patch as WhooshPatch;
			if (whoosh != null)
			{
				m_allParameterDic = new Dictionary<string, Control>();

				// These name arrays decide where each control is placed. A parameter whose name is
				// in none of them is still recorded in m_allParameterDic but is not added to a
				// panel here.
				string[] LFOParam = new string[]
				{
					"LFO Rate"
					, "LFO Amount"
					, "LFO Delay"
					, "LFO Attack",
				};
				string[] VaritationParam = new string[]
				{
					"Duration"
					, "Deflectors"
					, "Movement"
					, "Pitch Range",
				};
				string[] MasterParam = new string[]
				{
					"Saturation"
					, "Delay Time"
					, "Delay Feedback"
					, "Delay Dry/Wet Mix"
					, "Gain",
				};
				string[] ToneSectionParameters = new string[]
				{
					"Tone Low Pitch"
					, "Tone High Pitch"
					, "Tone Pitch Envelope"
					, "Tone Amplitude Envelope",
				};
				string[] SampleSectionParameters = new string[]
				{
					"Sample Loop",
					"Sample Reverse",
					"Sample Pitched",
				};
				// Maps a section parameter to a shorter label by dropping its section prefix. For
				// example, "Tone Low Pitch" becomes "Low Pitch" and "Sample Loop" becomes "Loop".
				// Names not in the map pass null to the GUIUtils factory.
				Dictionary<string, string> shortenStrForLabelAndToolTipText = new Dictionary<string, string>();
				foreach (string sectionParam in ToneSectionParameters)
				{
					shortenStrForLabelAndToolTipText[sectionParam] = sectionParam.Replace("Tone ", string.Empty);
				}
				foreach (string sectionParam in SampleSectionParameters)
				{
					shortenStrForLabelAndToolTipText[sectionParam] = sectionParam.Replace("Sample ", string.Empty);
				}
				Dictionary<string, Control> dicMaster = new Dictionary<string, Control>();

				GameSynthSliderPanel gspDeflector = null, gspSample = null, gspTone = null, gspPatch = null;
				for (int paramIndex = 0; paramIndex < patch.Parameter_GetNumber(); paramIndex++)
				{
					Parameter param = patch.Parameter_GetInfo((short)paramIndex);
					// Envelope Duration gets no generic control. The envelope section edits it
					// through SetRandomRangeSlider and DurationChanged.
					if (param.Name == "Envelope Duration") continue;
					Control parent = null;

					if (param is NumberParameter)
					{
						GameSynthSliderPanel gssp = GUIUtils.GetParameterSliderPanel(param as NumberParameter, shortenStrForLabelAndToolTipText.ContainsKey(param.Name) ? shortenStrForLabelAndToolTipText[param.Name] : null);
						gssp.ValueChanged += gssp_ValueChanged;

						parent = gssp;
					}
					else if (param is EnumParameter)
					{
						// An enum carrying the Random flag gets a combo panel that also keeps the
						// set of random choices. Other enums get a plain combo panel.
						if ((param.ParamFlags & Parameter.Flags.Random) == Parameter.Flags.Random)
						{
							GameSynthRandomComboBoxPanel gsrcbp = GUIUtils.GetParameterRandomComboBoxPanel(param as EnumParameter, shortenStrForLabelAndToolTipText.ContainsKey(param.Name) ? shortenStrForLabelAndToolTipText[param.Name] : null);
							gsrcbp.RandomNameIndices = (param as EnumParameter).RandomNameIndices;
							gsrcbp.Load += new EventHandler(gsrcbp_Load);
							gsrcbp.SelectedIndexChanged += new GameSynthRandomComboBoxPanel.GameSynthRandomComboBoxPanelSelectedIndexChangeEventHandler(gsrcbp_SelectedIndexChanged);

							parent = gsrcbp;
						}
						else
						{
							GameSynthComboBoxPanel gscbp = GUIUtils.GetParameterComboBoxPanel(param as EnumParameter, shortenStrForLabelAndToolTipText.ContainsKey(param.Name) ? shortenStrForLabelAndToolTipText[param.Name] : null);
							gscbp.SelectedIndexChanged += new GameSynthComboBoxPanel.GameSynthComboBoxPanelSelectedIndexChangeEventHandler(gscbp_SelectedIndexChanged);

							parent = gscbp;
						}
						// The combo handlers cast Tag to a parameter name in order to look the
						// parameter up in the patch.
						if (shortenStrForLabelAndToolTipText.ContainsKey(param.Name))
						{
							parent.Tag = param.Name;
						}
					}
					else if (param is BooleanParameter)
					{
						GameSynthCheckBoxPanel gscb = GUIUtils.GetParameterCheckBox(param as BooleanParameter, shortenStrForLabelAndToolTipText.ContainsKey(param.Name) ? shortenStrForLabelAndToolTipText[param.Name] : null);
						gscb.AutoSize = true;
					}

					// LFO and variation controls go straight into their panels. Master controls
					// are held back so they can be added in MasterParam order. Tone controls go to
					// the deflector section, and the four level sliders are kept for
					// SetSoundSourcesLevelSliders.
					if (LFOParam.Contains(param.Name))
					{
						m_pnlLFOParameters.Controls.Add(parent);
					}
					else if (VaritationParam.Contains(param.Name))
					{
						m_pnlVariationParams.Controls.Add(parent);
					}
					else if (MasterParam.Contains(param.Name))
					{
						dicMaster.Add(param.Name, parent);
					}
					else if (ToneSectionParameters.Contains(param.Name))
					{
						m_sectionDeflectors.AddDropToneControl(parent);
					}
					else if (param.Name == "Deflectors Level")
					{
						gspDeflector = parent as GameSynthSliderPanel;
					}
					else if (param.Name == "Sample Level")
					{
						gspSample = parent as GameSynthSliderPanel;
					}
					else if (param.Name == "Tone Level")
					{
						gspTone = parent as GameSynthSliderPanel;
					}
					else if (param.Name == "Patch Level")
					{
						gspPatch = parent as GameSynthSliderPanel;
					}

					// Dictionary.Add throws if two parameters share a name.
					m_allParameterDic.Add(param.Name, parent);
				}

				// Adds master controls in array order, not patch order, which fixes their vertical
				// layout. A name missing from the patch throws KeyNotFoundException.
				foreach (string name in MasterParam)
				{
					m_pnlMasterParameters.Controls.Add(dicMaster[name]);
				}
				
				// Keeps the deflector section's peak limit in step with later changes to Max
				// Deflectors.
				whoosh.ChangeAlgoParameterValue += new Patch.PatchChangeAlgoParameterValueEventHandler(whooshPatch_ChangeAlgoParameterValue);

				// The sliders are passed as captured. Any level parameter that is absent or not a
				// slider arrives as null.
				m_sectionDeflectors.SetSoundSourcesLevelSliders(gspDeflector, gspSample, gspTone, gspPatch);

				// Runs after the level sliders are handed over, then the deflector mode is
				// switched.
				m_sectionDeflectors.ResetSampleCheckBoxValues();

				m_sectionDeflectors.SwitchDeflectorMode();
				
			}
			else
			{
				throw new InvalidCastException("patch is not whoosh patch");
			}
        }

        /// <summary>
        /// Receives stylus events and forwards them to the sketch pad. A pen-down also moves focus
        /// to the pad and may record the pad size.
        /// </summary>
        public override void UpdateStylusInfo(object data)
        {
			if (data is StylusDownData)
			{
				// Invoke runs the delegate on the control's UI thread and blocks until it
				// finishes, so focus is set before the data is forwarded.
				this.Invoke((MethodInvoker)delegate()
					{
						m_sketchPad.Focus(); // Moving focus to SketchPad from other window
					});
				
				ISketchPadData isketchpad = Globals.Patch as ISketchPadData;
				// The pad size is recorded only while the patch has no strokes. Strokes drawn
				// later therefore keep the size captured at the first stroke.
				if (isketchpad != null && isketchpad.Ink.Strokes.Count == 0)
				{
					isketchpad.SketchPadSize = m_sketchPad.StrokePanel.Size;
				}
			}
			
				
			m_sketchPad.UpdateStylusInfo(data);
			
			if (data is StylusUpData)
			{
				// On pen-up, stroke durations are stretched to match the editor duration from
				// m_sketchPad_GetDurationFromEditor.
				m_sketchPad.StretchStrokeDuration();
			}
        }

		public override void ResetParameters( ResetSource source )
		{
			// Each call adds another handler to the current patch's event.
			Globals.Patch.ChangeAlgoParameterValue += new Patch.PatchChangeAlgoParameterValueEventHandler(whooshPatch_ChangeAlgoParameterValue);

			base.ResetParameters(source);

			// Calls the handler directly with the current Max Deflectors value so the peak limit
			// matches the reset patch. The index argument of 0 is ignored by the handler.
			whooshPatch_ChangeAlgoParameterValue(Globals.Patch, "Max Deflectors", 0, Globals.Patch.AlgoParameter_GetValue("Max Deflectors"));
		}

		/// <summary>
		/// Maps three string parameters to file selectors in the sections. Any other string
		/// parameter is ignored here.
		/// </summary>
		protected override void ResetStringParameterGUI(StringParameter param)
		{
			if (param.Name == "Envelope Analysis")
			{
				m_sectionEnvelope.SetWaveFilePath((string)param.Value);
				
				
			}
			else if (param.Name == "Deflector Analysis")
			{
				m_sectionDeflectors.SetWaveFilePath((string)param.Value);
			}
			else if (param.Name == "Patch")
			{
				m_sectionDeflectors.SetPatchFilePath((string)param.Value);
			}
		}
		
		/// <summary>
		/// Pushes the Noise Bands parameter into both sections: its curve becomes the envelope
		/// nodes, and each band becomes a peak. A band with Frequency 0.3, Amplitude 0.8 and
		/// Bandwidth 0.1 becomes a peak at (0.3, 0.8) with width 0.1.
		/// m_sectionDeflectors_UpdatePeaks converts such a peak back into the same band.
		/// </summary>
		protected override void ResetNoiseBandsParameterGUI(GameSynth.Data.NoiseBandsParameter param)
        {
			m_sectionEnvelope.SetNodes(param.Curve.Data);
			
			List<PeakData> peakDataList = new List<PeakData>();
			foreach (NoiseBand band in param.Bands)
			{
				PeakData peakData = new PeakData()
                {
                    Position = new PointF(band.Frequency, band.Amplitude),
                    Width = band.Bandwidth,
                };
				peakDataList.Add(peakData);
			}
			m_sectionDeflectors.SetDeflectorsPeaks(peakDataList.ToArray());
			
			short envDurationIndex = Globals.Patch.Parameter_GetIndex("Envelope Duration");
            if (envDurationIndex != -1)
            {
				m_sectionEnvelope.SetRandomRangeSlider((NumberParameter)Globals.Patch.Parameter_GetInfo(envDurationIndex));
			}
			
			WhooshPatch whoosh = Globals.Patch as WhooshPatch;
			if (whoosh != null)
			{
				bool useSample = false;
				// If the value does not parse as a boolean, useSample stays false and the envelope
				// falls back to MultiSegment mode.
				bool.TryParse(whoosh.Parameter_GetValue("Use Sample For Envelope").ToString(), out useSample);
				m_sectionEnvelope.SwitchEnvelopeMode(useSample ? EnvelopeModel.EnvelopeMode.FromAnalysis : EnvelopeModel.EnvelopeMode.MultiSegment);

				// Sequential mode is used when no patch file was read, or when that file has any
				// attribute value containing "Tone". Otherwise ChangeModeByOldVersionPatch sets
				// the mode from Use Sample For Deflectors.
				if (Globals.CurrentReadPatchPath == string.Empty || PatchInCurrentReadPathHasToneAttr() )
				{
                    m_sectionDeflectors.ChangeModeSequential();
				}
				else
				{
					bool useSampleForDeflectors = false;
					bool.TryParse(whoosh.Parameter_GetValue("Use Sample For Deflectors").ToString(), out useSampleForDeflectors);
					m_sectionDeflectors.ChangeModeByOldVersionPatch(useSampleForDeflectors);
				}

				m_sectionDeflectors.ResetSampleCheckBoxValues();
			}
		}

		protected override void ResetSketchPadControl()
		{
			WhooshPatch patch = Globals.Patch as WhooshPatch;
			if (patch != null)
			{
				m_sketchPad.UpdateStrokePanel(patch, true);
			}
		}

		/// <summary>
		/// It is a function to be called by the Play button of the lower right of the main screen.
		/// </summary>
		public override void PlaybackByMainPlayButton()
		{
			// Both section play buttons are put back to their idle image before a new synth run
			// begins.
			m_sectionDeflectors.ResetWaveFileSelectorPlayButtonSurface();
			m_sectionEnvelope.ResetWaveFileSelectorPlayButtonSurface();
			
			WhooshPatch patch = Globals.Patch as WhooshPatch;
			if (patch != null)
			{
				patch.SetSketchPadParameterCurves(BuildParameterCurveList());

				if (patch.ParameterCurves.Count == 0)
				{
					patch.IsPlaying = false;
					return;
				}

				patch.Initialize(false);
				RaisePatchInitialized();

				Globals.Playback.PlaySynth(Globals.Patch);
			}
			
		}
		
		/// <summary>
		/// It is a function that is called when the editor is displayed.
		/// </summary>
		public override void Shown()
		{
			ShownHelperForEditorWithSketchPad();
			
			// Binds the EQ panel again to the current patch's EQ Control parameter each time the
			// editor is shown. Each call also attaches the caption handler again.
			SetupEQControl();

			base.Shown();
		}

		/// <summary>
		/// It is a function that is called to be hidden to an inactive state.
		/// </summary>
		public override void RemoveFromParent()
		{
			RemoveFromParentHelperForEditorWithSketchPad();

			// Keeps the current pad size so the next Shown can restore the layout the pad had when
			// it was hidden.
			m_sketchPad.InitialSketchPadSize = m_sketchPad.StrokePanel.Size;

			base.RemoveFromParent();
		}

		/// <summary>
		/// Check whether it is possible to set the patch this way.
		/// </summary>
		/// <param name='patch'>
		/// Patch.
		/// </param>
		public override bool CheckPatchType(Patch patch)
		{
			return (patch is WhooshPatch);
		}
		
		/// <summary>
		/// Load the preset stroke
		/// </summary>
		public override void CreatePresetStrokeData(WhooshPresetStrokesListPanel.StrokeData data)
		{
			List<List<Point>> loadedStrokes = new List<List<Point>>();
			foreach (List<PointF> strokeCoords in data.Strokes)
			{
				if (strokeCoords.Count == 0)
				{
					return;
				}

				List<Point> strokePoints = new List<Point>();
				foreach (PointF coord in strokeCoords)
				{
					float x = m_sketchPad.StrokePanel.Width * coord.X;
					float y = m_sketchPad.StrokePanel.Height * coord.Y;
					strokePoints.Add(new Point((int)x, (int)y));
				}

				loadedStrokes.Add(strokePoints);
			}

			// The flag is false only when Ctrl is the sole modifier key held.
			m_sketchPad.AddStrokesByPointsList(loadedStrokes, !(Control.ModifierKeys == Keys.Control));
		}

		/// <summary>
		/// Supplies screen points for the tutorial arrow tips. Each step first scrolls its target
		/// into view. Step IDs other than Whoosh2 to Whoosh4 get null.
		/// </summary>
		public override void DisplayTutorial(Action<Control> actScrollControlIntoView)
		{
			Globals.TutorialManager.ShowTutorial(
				TutorialManager.TutorialID.Whoosh1
				, funcOfGetTipOfArrow: (TutorialManager.TutorialID id) =>
				{
					Point? point = null;
					if (id == TutorialManager.TutorialID.Whoosh2)
					{
						actScrollControlIntoView(m_sectionDeflectors);
						// Starts at the bottom centre of the deflector section, converts it to
						// screen coordinates, then replaces Y with the envelope section's tip
						// height. Both arrows therefore sit at the same height.
						Point loc = m_sectionDeflectors.Location;
						loc.X += m_sectionDeflectors.Width / 2;
						loc.Y += m_sectionDeflectors.Height;
						loc = m_sectionDeflectors.Parent.PointToScreen(loc);
						loc.Y = m_sectionEnvelope.GetTipOfTutorialArrow().Y;
						point = loc;
					}
					else if (id == TutorialManager.TutorialID.Whoosh3)
					{
						actScrollControlIntoView(m_sectionEnvelope);
						point = m_sectionEnvelope.GetTipOfTutorialArrow();
					}
					else if (id == TutorialManager.TutorialID.Whoosh4)
					{
						actScrollControlIntoView(m_pnlLFOParameters);
						// Points at the left edge of the LFO panel at half its height.
						Point loc = m_pnlLFOParameters.Location;
						loc.Y += m_pnlLFOParameters.Height / 2;
						point = m_pnlLFOParameters.Parent.PointToScreen(loc);
					}
					return point;
				}
				, funcOfGetPrentOfFormForNoneDirection: (TutorialManager.TutorialID id) =>
				{
					return null;
				}
				, funcOfGetUndefinedTargetControl: (TutorialManager.TutorialID id) =>
				{
					return null;
				}
				, funcOfGetDirectionForUndefined: null
				);
		}

		/// <summary>
		/// Returns the LFO Rate control when it supports meta-parameter curves, otherwise null. The
		/// lookup throws if InitializeParameters has not registered LFO Rate.
		/// </summary>
		public override IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(Action<Control> actScrollControlIntoView)
		{
			if (m_allParameterDic["LFO Rate"] is IACMPControl)
			{
				actScrollControlIntoView(m_allParameterDic["LFO Rate"]);
				
				return m_allParameterDic["LFO Rate"] as IACMPControl;
			}
			return null;
		}

		/// <summary>
		/// Completely put a new deflector set in.
		/// </summary>
		private void ResetDeflectorsArea(SpectralModel spectral)
		{
			m_sectionDeflectors.Reset(spectral);
		}

		/// <summary>
		/// Acts only while a sample preview is playing. It stops the signal and invokes the
		/// finished callback, so the preview's own button can reset before synth playback starts.
		/// </summary>
		private void StopSamplePlayback()
		{
			if (Globals.Playback.EngineMode == Playback.Mode.PlayBack)
			{
				Globals.Playback.StopSignal();

				Globals.Playback.InvokePlaybackFinishedCallback();
			}
		}
		
		private bool PatchInCurrentReadPathHasToneAttr()
		{
			try
			{
				// Reloads the patch XML on every call. It returns true if any attribute value
				// anywhere below the root contains "Tone".
				return XDocument.Load(Globals.CurrentReadPatchPath).Root.Descendants().ToList().Exists((elem) => { return elem.Attributes().ToList().Exists((attr) => { return attr.Value.Contains("Tone"); }); });
				
			}
			catch
			{
				return false;
			}
		}
		
		#region  Envelope section creation
		
		private void SetupEnvelopeSection()
		{
			m_sectionEnvelope.UpdateNodes += new WhooshEnvelopeSectionPanel.WhooshEnvelopeSectionPanelUpdateNodesEventHandler(m_sectionEnvelope_UpdateNodes);
			m_sectionEnvelope.DurationChanged += new WhooshEnvelopeSectionPanel.WhooshEnvelopeSectionPanelChangeDurationEventHandler(m_sectionEnvelope_DurationChanged);
			m_sectionEnvelope.PlaybackFromButton += new WhooshEditorPlayButtonHelperEventHandler(m_sectionEnvelope_PlaybackFromButton);
			m_sectionEnvelope.ModeChanged += new WhooshEnvelopeSectionPanel.WhooshEnvelopeSectionPanelModeChangeEventHandler(m_sectionEnvelope_ModeChanged);

			// Parameter_GetIndex returns -1 when the patch has no such parameter, and then the
			// slider is left unset.
			short index = Globals.Patch.Parameter_GetIndex("Envelope Duration");
			if (index != -1)
			{
				m_sectionEnvelope.SetRandomRangeSlider((NumberParameter)Globals.Patch.Parameter_GetInfo(index));
			}
		}
		
		private void SetupAroundDeflectors()
		{
			m_sectionDeflectors.UpdatePeaks += new WhooshDeflectorsSectionPanel.WhooshDeflectorsSectionPanelUpdatePeaksEventHandler(m_sectionDeflectors_UpdatePeaks);
			m_sectionDeflectors.PlaybackFromButton += new WhooshEditorPlayButtonHelperEventHandler(m_sectionDeflectors_PlaybackFromButton);
		}
		
		#endregion
		
		#region SketchPad section creation

		private void SetupSketchPad()
		{
			// The sketch pad event handlers are attached here, so
			// m_sketchPad_GetDurationFromEditor and the play handlers are active once OnLoad has
			// run.
			AddPresetStrokesPanelToSketchPad(0u);

			m_sketchPad.SetStrokeColor(Color.FromArgb(48, 165, 177), false);
			m_sketchPad.PlayButtonClicked += new SketchPadControl.SketchPadControlEventHandler(m_sketchPad_PlayButtonClicked);
			m_sketchPad.PlayByRandom += new SketchPadControl.SketchPadControlEventHandler(m_sketchPad_PlayByRandom);
			m_sketchPad.CheckSynthesizerType += new SketchPadControl.SketchPadControlCheckingEventHandler(m_sketchPad_CheckSynthesizerType);
			m_sketchPad.GetDurationFromEditor += new SketchPadControl.SketchPadControlGetDurationEventHandler(m_sketchPad_GetDurationFromEditor);
		}
		
		#endregion
		
		private void SetupEQControl()
		{
			m_pnlEQ.ParameterName = "Equalizer";
			m_pnlEQ.CurveColor = Color.Cyan;
			m_pnlEQ.ViewPanelBackgroundColor = GUIUtils.COLOR_GRID_BACKGROUND;
			// Each call to this method attaches another caption handler.
			m_pnlEQ.GetEditFormCaption += new GameSynthEq5BandsModulePanel.GameSynthEq5BandsModulePanelEditFormGetCaptionEventHandler(m_pnlEQ_GetEditFormCaption);
			// The EQ panel is bound only when the parameter exists and is an EQCurveParameter.
			if (Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex("EQ Control")) as EQCurveParameter != null)
			{
				m_pnlEQ.Parameter = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex("EQ Control")) as EQCurveParameter;
			}
		}
		
		/// <summary>
		/// Places each added child directly under the previous one with a 3-pixel gap and stretches
		/// it to the panel width. If the previous child's bottom is 30, the new one starts at 33.
		/// The first child starts at 0.
		/// </summary>
		private void ParametersPanel_ControlAdded(object sender, ControlEventArgs e)
		{
			GameSynthDoubleBufferedPanel parent = sender as GameSynthDoubleBufferedPanel;
			if (parent != null)
			{
				int top = 0;
				if (parent.Controls.Count != 1)
				{
					top = parent.Controls[parent.Controls.Count - 2].Bottom + 3;
				}
				e.Control.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
				e.Control.Top = top;
				e.Control.Width = parent.Width;
			}
		}
		
		#region Change value of dsp parameter
		
		/// <summary>
		/// Writes both the slider value and its random range into the patch parameter whose name
		/// matches the slider.
		/// </summary>
		private void gssp_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), value);

			NumberParameter param = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(sender.ParameterName)) as NumberParameter;
			if (param != null)
			{
				param.RandomRange = sender.RandomValue;
			}
		}

		#endregion
		
		#region Event from SketchPad control

		/// <summary>
		/// PlayButton in SketchPad control was clicked.
		/// </summary>
		/// <param name="sender"></param>
		private void m_sketchPad_PlayButtonClicked(SketchPadControl sender)
		{
			m_playButton = m_sketchPad;

			StopSamplePlayback();

			if (Globals.Playback.EngineMode == Playback.Mode.Idle || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
			{
				m_sketchPad.SetPlayButtonImages(false);
				Globals.Patch.ChangedPlayingState += new Patch.PatchEventHandler(Patch_ChangedPlayingState);

				PlaybackByMainPlayButton();
			}
			else
			{
				// Unlike the section buttons, which fade out, the sketch pad button stops the
				// synth immediately.
				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
				Globals.Patch.IsPlaying = false;
				m_sketchPad.SetPlayButtonImages(true);
				Globals.Patch.ChangedPlayingState -= new Patch.PatchEventHandler(Patch_ChangedPlayingState);
			}
		}

		/// <summary>
		/// A random play request first cuts off any synth playback that is running.
		/// </summary>
		private void m_sketchPad_PlayByRandom(SketchPadControl sender)
		{
			if (Globals.Playback.EngineMode == Playback.Mode.Synth)
			{
				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
			}
		}

		private bool m_sketchPad_CheckSynthesizerType(SketchPadControl sender)
		{
			return CheckPatchType(Globals.Patch);
		}

		/// <summary>
		/// Returns the stroke duration target. The default is 1000. In MultiSegment mode it is the
		/// Envelope Duration value. In analysis mode it is the wave length in milliseconds: 88200
		/// frames at 44100 Hz gives 2 s, which is 2000.
		/// </summary>
		private float m_sketchPad_GetDurationFromEditor(SketchPadControl sender)
		{
			float duration = 1000f;

			WhooshPatch whoosh = Globals.Patch as WhooshPatch;
			if (whoosh != null)
			{
				if (whoosh.EnvelopeModel.Mode == EnvelopeModel.EnvelopeMode.MultiSegment)
				{
					duration = (float)Globals.Patch.Parameter_GetValue("Envelope Duration");
				}
				else
				{
                    WaveFile wf = new WaveFile((string)Globals.Patch.Parameter_GetValue("Envelope Analysis"));
                    // If the wave header cannot be read, the default of 1000 is kept.
                    if (wf.ReadHeader() == WaveFile.Result.Success)
                    {
                        duration = ((float)wf.Frames / (float)wf.SampleRate) * 1000f;
                    }
				}
			}

			return duration;
		}

		#endregion
		
		#region Event from whooshPatch
		
		/// <summary>
		/// Only Max Deflectors is acted on; it caps how many peaks the deflector section allows.
		/// </summary>
		private void whooshPatch_ChangeAlgoParameterValue(Patch sender, string parameterName, short index, object value)
		{
			if (parameterName == "Max Deflectors")
			{
				m_sectionDeflectors.SetMaximumPeakCount(Convert.ToUInt32(value));
			}
		}

		/// <summary>
		/// When the patch stops playing, this restores the starting button and the main play
		/// button, stops the synth, and unsubscribes itself.
		/// </summary>
		private void Patch_ChangedPlayingState(Patch sender)
		{
			if (sender.IsPlaying == false)
			{
				if (m_playButton != null)
				{
				    m_playButton.SetPlayButtonImages(true);
				}
                // Removing a new delegate instance works because delegates compare equal by target
                // and method.
                Globals.Patch.ChangedPlayingState -= new Patch.PatchEventHandler(Patch_ChangedPlayingState);
				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
				
				Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
			}
		}

		#endregion
		
		#region Event form EnvelopeSection

		/// <summary>
		/// Envelope node edits are stored in the Noise Bands curve, the same data that
		/// ResetNoiseBandsParameterGUI reads back.
		/// </summary>
		private void m_sectionEnvelope_UpdateNodes(WhooshEnvelopeSectionPanel sender, PointF[] nodes)
		{
			short noiseBandsindex = Globals.Patch.Parameter_GetIndex("Noise Bands");
			if (noiseBandsindex != -1)
			{
				((NoiseBandsParameter)Globals.Patch.Parameter_GetInfo(noiseBandsindex)).Curve.Data = nodes;
			}
		}

		/// <summary>
		/// Writes the duration through Parameter_SetValue, onto the parameter object with its
		/// random range, and into the envelope model. It then stretches the sketch strokes to the
		/// new length.
		/// </summary>
		private void m_sectionEnvelope_DurationChanged(WhooshEnvelopeSectionPanel sender, double duration, float randomValue)
		{
			short index = Globals.Patch.Parameter_GetIndex("Envelope Duration");
			if (index != -1)
			{
				Globals.Patch.Parameter_SetValue(index, (float)duration);

				NumberParameter param = (NumberParameter)Globals.Patch.Parameter_GetInfo(index);
				param.Value = (float)duration;
				param.RandomRange = randomValue;
			}
			
			WhooshPatch whoosh = Globals.Patch as WhooshPatch;
			if (whoosh != null)
			{
				whoosh.EnvelopeModel.Duration = (float)duration;
			}
			
			m_sketchPadControl.StretchStrokeDuration();
		}

		/// <summary>
		/// Same flow as the sketch pad handler, except that a running synth is faded out rather
		/// than cut.
		/// </summary>
		private void m_sectionEnvelope_PlaybackFromButton(object sender, string userData, Playback.PlaybackFinishedCallback playbackFinishedCallback, IPlayButtonControl playButtonControl)
		{
			m_playButton = playButtonControl;

			StopSamplePlayback();

			if (Globals.Playback.EngineMode == Playback.Mode.Idle || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
			{
				playButtonControl.SetPlayButtonImages(false);
				Globals.Patch.ChangedPlayingState += new Patch.PatchEventHandler(Patch_ChangedPlayingState);

				PlaybackByMainPlayButton();
			}
			else
			{
				Globals.Playback.StopSynth(Playback.StoppingMode.FadeOut);
				Globals.Patch.IsPlaying = false;
				playButtonControl.SetPlayButtonImages(true);
				Globals.Patch.ChangedPlayingState -= new Patch.PatchEventHandler(Patch_ChangedPlayingState);
			}
		}

		/// <summary>
		/// On a switch back to multi-segment mode, the model duration is restored from Envelope
		/// Duration. In analysis mode the duration comes from the wave file instead.
		/// </summary>
		private void m_sectionEnvelope_ModeChanged(WhooshEnvelopeSectionPanel sender, bool useSample)
		{
			WhooshPatch whoosh = Globals.Patch as WhooshPatch;
			if (whoosh != null)
			{
				whoosh.Parameter_SetValue(whoosh.Parameter_GetIndex("Use Sample For Envelope"), useSample);

				if (!useSample)
				{
					whoosh.EnvelopeModel.Duration = (float)whoosh.Parameter_GetValue("Envelope Duration");
				}
			}
		}

		#endregion
		
		#region Event from Deflector area
		/// <summary>
		/// Replaces every noise band with the edited peaks, mapping X to frequency, width to
		/// bandwidth and Y to amplitude.
		/// </summary>
		private void m_sectionDeflectors_UpdatePeaks(WhooshDeflectorsSectionPanel sender, PeakData[] peakDataArray)
		{
			short index = Globals.Patch.Parameter_GetIndex("Noise Bands");
			if (index != -1)
			{
				NoiseBandsParameter param = (NoiseBandsParameter)Globals.Patch.Parameter_GetInfo(index);
				param.Bands.Clear();

				foreach (PeakData data in peakDataArray)
				{
					NoiseBand noiseBand = new NoiseBand(data.Position.X, data.Width, data.Position.Y);
                    param.Bands.Add(noiseBand);
				}
			}
		}

		private void m_sectionDeflectors_PlaybackFromButton(object sender, string userData, Playback.PlaybackFinishedCallback playbackFinishedCallback, IPlayButtonControl playButtonControl)
		{
			m_playButton = playButtonControl;

			StopSamplePlayback();

			if (Globals.Playback.EngineMode == Playback.Mode.Idle || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
			{
				playButtonControl.SetPlayButtonImages(false);
				Globals.Patch.ChangedPlayingState += new Patch.PatchEventHandler(Patch_ChangedPlayingState);

				PlaybackByMainPlayButton();
			}
			else
			{
				Globals.Playback.StopSynth(Playback.StoppingMode.FadeOut);
				Globals.Patch.IsPlaying = false;
				playButtonControl.SetPlayButtonImages(true);
				Globals.Patch.ChangedPlayingState -= new Patch.PatchEventHandler(Patch_ChangedPlayingState);
			}
		}
		#endregion

		#region Event from EQControl

		/// <summary>
		/// The edit form caption is the panel's parameter name, which SetupEQControl sets to
		/// Equalizer.
		/// </summary>
		private string m_pnlEQ_GetEditFormCaption(GameSynthEq5BandsModulePanel sender)
		{
			return sender.ParameterName;
		}
		#endregion

		#region Basic Parameter value's change control event
		
		/// <summary>
		/// Stores the selected text, not the index, as the enum value.
		/// </summary>
		private void gscbp_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIdex)
		{
			Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex((string)sender.Tag), sender.SelectedText);
		}
		
		/// <summary>
		/// When the panel loads, it takes the random choices currently stored in the patch
		/// parameter.
		/// </summary>
		private void gsrcbp_Load(object sender, EventArgs e)
		{
			GameSynthRandomComboBoxPanel gsrcbp = sender as GameSynthRandomComboBoxPanel;
			if (gsrcbp != null)
			{
				EnumParameter param = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex((string)gsrcbp.Tag)) as EnumParameter;
				if (param != null)
				{
					gsrcbp.RandomNameIndices = param.RandomNameIndices;
				}
			}
		}

		/// <summary>
		/// Writes the selected index and the random choices straight onto the parameter object.
		/// </summary>
		private void gsrcbp_SelectedIndexChanged(GameSynthRandomComboBoxPanel sender, int selectedIndex, short[] randomIndices)
		{
			EnumParameter param = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex((string)sender.Tag)) as EnumParameter;
			if (param != null)
			{
				param.Value = selectedIndex;
				param.RandomNameIndices = randomIndices;
			}
		}
		#endregion
		
		#region Component Designer generated code
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates and places the child controls. It hooks ParametersPanel_ControlAdded to the
		/// three parameter panels. The EQ colours set here are replaced by SetupEQControl.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhooshEditor));
			this.m_sketchPad = new GameSynth.Controls.SketchPadControl();
			this.sectionTitlePictureBox3 = new GameSynth.Controls.SectionTitlePictureBox();
			this.sectionTitlePictureBox5 = new GameSynth.Controls.SectionTitlePictureBox();
			this.m_pnlLFOParameters = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
			this.sectionTitlePictureBox6 = new GameSynth.Controls.SectionTitlePictureBox();
			this.m_pnlVariationParams = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
			this.sectionTitlePictureBox7 = new GameSynth.Controls.SectionTitlePictureBox();
			this.m_pnlMasterParameters = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
			this.sectionTitlePictureBox4 = new GameSynth.Controls.SectionTitlePictureBox();
			this.m_tableLayout = new System.Windows.Forms.TableLayoutPanel();
			this.m_sectionEnvelope = new GameSynth.Controls.Editor.HelperControl.WhooshHelper.WhooshEnvelopeSectionPanel();
			this.m_sectionDeflectors = new GameSynth.Controls.Editor.HelperControl.WhooshHelper.WhooshDeflectorsSectionPanel();
			this.m_pnlEQ = new GameSynth.Controls.Editor.GameSynthEq5BandsModulePanel();
			((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox4)).BeginInit();
			this.m_tableLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_sketchPad
			// 
			this.m_sketchPad.ActiveStrokeCount = -1;
			this.m_sketchPad.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right;
			this.m_sketchPad.ClearStrokeEachTime = false;
			this.m_sketchPad.ComboBoxIndex = 0;
			this.m_sketchPad.DrawAnalysisSpectralHoriLine = true;
			this.m_sketchPad.InitialSketchPadSize = new System.Drawing.Size(768, 457);
			this.m_sketchPad.Location = new System.Drawing.Point(3, 311);
			this.m_sketchPad.Name = "m_sketchPad";
			this.m_sketchPad.NoStrokesText = "Draw here to generate a whoosh";
			this.m_sketchPad.NumericUpDownEnabled = true;
			this.m_sketchPad.Size = new System.Drawing.Size(839, 493);
			this.m_sketchPad.SketchPadBackgroundImage = null;
			this.m_sketchPad.SketchPadBakColor = System.Drawing.Color.White;
			this.m_sketchPad.TabIndex = 1;
			this.m_sketchPad.VisibleBackgroundSelector = false;
			this.m_sketchPad.VisibleColorButton = true;
			this.m_sketchPad.VisibleComboBox = false;
			this.m_sketchPad.VisibleEnvelopeCheckBox = true;
			this.m_sketchPad.VisibleNumericUpDowns = true;
			this.m_sketchPad.VisiblePanCheckBox = true;
			this.m_sketchPad.VisiblePlayButton = true;
			this.m_sketchPad.VisiblePressureCheckBox = true;
			// 
			// sectionTitlePictureBox3
			// 
			this.sectionTitlePictureBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.sectionTitlePictureBox3.Image = global::GameSynth.Properties.Resources.GSE_Whoosh_Title_Stroke;
			this.sectionTitlePictureBox3.LineColor = System.Drawing.Color.White;
			this.sectionTitlePictureBox3.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.sectionTitlePictureBox3.LineWidth = 1;
			this.sectionTitlePictureBox3.Location = new System.Drawing.Point(3, 285);
			this.sectionTitlePictureBox3.Name = "sectionTitlePictureBox3";
			this.sectionTitlePictureBox3.Size = new System.Drawing.Size(839, 20);
			this.sectionTitlePictureBox3.TabIndex = 29;
			this.sectionTitlePictureBox3.TabStop = false;
			// 
			// sectionTitlePictureBox5
			// 
			this.sectionTitlePictureBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.sectionTitlePictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("sectionTitlePictureBox5.Image")));
			this.sectionTitlePictureBox5.LineColor = System.Drawing.Color.White;
			this.sectionTitlePictureBox5.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			this.sectionTitlePictureBox5.LineWidth = 1;
			this.sectionTitlePictureBox5.Location = new System.Drawing.Point(860, 29);
			this.sectionTitlePictureBox5.Margin = new System.Windows.Forms.Padding(15, 3, 3, 3);
			this.sectionTitlePictureBox5.Name = "sectionTitlePictureBox5";
			this.sectionTitlePictureBox5.Size = new System.Drawing.Size(341, 20);
			this.sectionTitlePictureBox5.TabIndex = 31;
			this.sectionTitlePictureBox5.TabStop = false;
			// 
			// m_pnlLFOParameters
			// 
			this.m_pnlLFOParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlLFOParameters.Location = new System.Drawing.Point(868, 52);
			this.m_pnlLFOParameters.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.m_pnlLFOParameters.Name = "m_pnlLFOParameters";
			this.m_pnlLFOParameters.Size = new System.Drawing.Size(333, 157);
			this.m_pnlLFOParameters.TabIndex = 2;
			this.m_pnlLFOParameters.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.ParametersPanel_ControlAdded);
			// 
			// sectionTitlePictureBox6
			// 
			this.sectionTitlePictureBox6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.sectionTitlePictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("sectionTitlePictureBox6.Image")));
			this.sectionTitlePictureBox6.LineColor = System.Drawing.Color.White;
			this.sectionTitlePictureBox6.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			this.sectionTitlePictureBox6.LineWidth = 1;
			this.sectionTitlePictureBox6.Location = new System.Drawing.Point(860, 224);
			this.sectionTitlePictureBox6.Margin = new System.Windows.Forms.Padding(15, 12, 3, 3);
			this.sectionTitlePictureBox6.Name = "sectionTitlePictureBox6";
			this.sectionTitlePictureBox6.Size = new System.Drawing.Size(341, 20);
			this.sectionTitlePictureBox6.TabIndex = 32;
			this.sectionTitlePictureBox6.TabStop = false;
			// 
			// m_pnlVariationParams
			// 
			this.m_pnlVariationParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlVariationParams.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_pnlVariationParams.Location = new System.Drawing.Point(868, 247);
			this.m_pnlVariationParams.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.m_pnlVariationParams.MaximumSize = new System.Drawing.Size(333, 157);
			this.m_pnlVariationParams.MinimumSize = new System.Drawing.Size(333, 50);
			this.m_pnlVariationParams.Name = "m_pnlVariationParams";
			this.m_pnlVariationParams.Size = new System.Drawing.Size(333, 157);
			this.m_pnlVariationParams.TabIndex = 3;
			this.m_pnlVariationParams.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.ParametersPanel_ControlAdded);
			// 
			// sectionTitlePictureBox7
			// 
			this.sectionTitlePictureBox7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.sectionTitlePictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("sectionTitlePictureBox7.Image")));
			this.sectionTitlePictureBox7.LineColor = System.Drawing.Color.White;
			this.sectionTitlePictureBox7.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			this.sectionTitlePictureBox7.LineWidth = 1;
			this.sectionTitlePictureBox7.Location = new System.Drawing.Point(860, 419);
			this.sectionTitlePictureBox7.Margin = new System.Windows.Forms.Padding(15, 12, 3, 3);
			this.sectionTitlePictureBox7.Name = "sectionTitlePictureBox7";
			this.sectionTitlePictureBox7.Size = new System.Drawing.Size(341, 20);
			this.sectionTitlePictureBox7.TabIndex = 33;
			this.sectionTitlePictureBox7.TabStop = false;
			// 
			// m_pnlMasterParameters
			// 
			this.m_pnlMasterParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlMasterParameters.Location = new System.Drawing.Point(868, 597);
			this.m_pnlMasterParameters.Name = "m_pnlMasterParameters";
			this.m_pnlMasterParameters.Size = new System.Drawing.Size(333, 197);
			this.m_pnlMasterParameters.TabIndex = 4;
			this.m_pnlMasterParameters.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.ParametersPanel_ControlAdded);
			// 
			// sectionTitlePictureBox4
			// 
			this.sectionTitlePictureBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.sectionTitlePictureBox4.Image = global::GameSynth.Properties.Resources.GSE_Whoosh_Title_Parameters;
			this.sectionTitlePictureBox4.LineColor = System.Drawing.Color.White;
			this.sectionTitlePictureBox4.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.sectionTitlePictureBox4.LineWidth = 1;
			this.sectionTitlePictureBox4.Location = new System.Drawing.Point(848, 3);
			this.sectionTitlePictureBox4.Name = "sectionTitlePictureBox4";
			this.sectionTitlePictureBox4.Size = new System.Drawing.Size(353, 20);
			this.sectionTitlePictureBox4.TabIndex = 30;
			this.sectionTitlePictureBox4.TabStop = false;
			// 
			// m_tableLayout
			// 
			this.m_tableLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.m_tableLayout.ColumnCount = 2;
			this.m_tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_tableLayout.Controls.Add(this.m_sectionEnvelope, 0, 0);
			this.m_tableLayout.Controls.Add(this.m_sectionDeflectors, 1, 0);
			this.m_tableLayout.Location = new System.Drawing.Point(3, 3);
			this.m_tableLayout.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.m_tableLayout.Name = "m_tableLayout";
			this.m_tableLayout.RowCount = 1;
			this.m_tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_tableLayout.Size = new System.Drawing.Size(839, 279);
			this.m_tableLayout.TabIndex = 0;
			// 
			// m_sectionEnvelope
			// 
			this.m_sectionEnvelope.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_sectionEnvelope.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.m_sectionEnvelope.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_sectionEnvelope.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_sectionEnvelope.ForeColor = System.Drawing.Color.White;
			this.m_sectionEnvelope.Location = new System.Drawing.Point(0, 0);
			this.m_sectionEnvelope.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_sectionEnvelope.MaximumSize = new System.Drawing.Size(3600, 279);
			this.m_sectionEnvelope.MinimumSize = new System.Drawing.Size(10, 279);
			this.m_sectionEnvelope.Name = "m_sectionEnvelope";
			this.m_sectionEnvelope.Size = new System.Drawing.Size(416, 279);
			this.m_sectionEnvelope.TabIndex = 0;
			// 
			// m_sectionDeflectors
			// 
			this.m_sectionDeflectors.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.m_sectionDeflectors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_sectionDeflectors.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_sectionDeflectors.ForeColor = System.Drawing.Color.White;
			this.m_sectionDeflectors.Location = new System.Drawing.Point(422, 0);
			this.m_sectionDeflectors.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.m_sectionDeflectors.MaximumSize = new System.Drawing.Size(3600, 279);
			this.m_sectionDeflectors.MinimumSize = new System.Drawing.Size(10, 279);
			this.m_sectionDeflectors.Name = "m_sectionDeflectors";
			this.m_sectionDeflectors.Size = new System.Drawing.Size(417, 279);
			this.m_sectionDeflectors.TabIndex = 1;
			// 
			// m_pnlEQ
			// 
			this.m_pnlEQ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlEQ.CurveColor = System.Drawing.Color.Yellow;
			this.m_pnlEQ.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_pnlEQ.Location = new System.Drawing.Point(868, 442);
			this.m_pnlEQ.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.m_pnlEQ.Name = "m_pnlEQ";
			this.m_pnlEQ.ParameterName = "";
			this.m_pnlEQ.Size = new System.Drawing.Size(333, 149);
			this.m_pnlEQ.TabIndex = 34;
			this.m_pnlEQ.ViewPanelBackgroundColor = null;
			// 
			// WhooshEditor
			// 
            this.AutoScaleDimensions = new SizeF(96, 96);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.Controls.Add(this.m_pnlMasterParameters);
			this.Controls.Add(this.m_pnlEQ);
			this.Controls.Add(this.m_tableLayout);
			this.Controls.Add(this.sectionTitlePictureBox7);
			this.Controls.Add(this.m_pnlVariationParams);
			this.Controls.Add(this.sectionTitlePictureBox6);
			this.Controls.Add(this.m_pnlLFOParameters);
			this.Controls.Add(this.sectionTitlePictureBox5);
			this.Controls.Add(this.sectionTitlePictureBox4);
			this.Controls.Add(this.sectionTitlePictureBox3);
			this.Controls.Add(this.m_sketchPad);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.MinimumSize = new System.Drawing.Size(1223, 807);
			this.Name = "WhooshEditor";
			this.Size = new System.Drawing.Size(1223, 807);
			((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox4)).EndInit();
			this.m_tableLayout.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
