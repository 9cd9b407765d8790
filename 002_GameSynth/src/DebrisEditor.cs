/*
 * Edits a DebrisPatch and keeps the panel in step with Globals.Patch. InitializeParameters makes a
 * slider, combo box or EQ panel for each handled parameter and sorts it into the material side
 * list, the sketch pad's modulation strip, the main-envelope column or the effects column.
 * Envelopes named "number of" and "size of" are matched by name to the four material tabs. OnLoad
 * styles and wires the tabs and envelope panels, then reloads them from the patch using those
 * dictionaries. Control edits write straight into the patch, and the sketch pad's play button
 * pushes its curves into the patch before playing or stopping it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Controls.Editor.HelperControl;
using GameSynth.Data;
using GameSynth.Properties;

namespace GameSynth
{
    /// <summary>
    /// CheckPatchType accepts only DebrisPatch instances, and the reset, playback and sketch-pad
    /// callbacks cast Globals.Patch to DebrisPatch and skip their work when the cast fails.
    /// </summary>
    public class DebrisEditor : EditorBase
    {
        #region Private Const and Readonly Fields

        /// <summary>
        /// Step used by the Up, Down, Left and Right buttons of all three envelope utility panels;
        /// each click moves the selected envelope's nodes by 0.01 in the envelope's own
        /// coordinates.
        /// </summary>
        private const float ENVELOPE_SHIFT_VALUE = 0.01f;

        #endregion

        #region Private Static Readonly Fields

        /// <summary>
        /// Base colour of the tab strip and of any tab that is neither hovered nor checked;
        /// radioButton_Paint clears each tab with the strip's BackColor, which SetupRadioButtons
        /// sets to this value.
        /// </summary>
        private static readonly Color COLOR_OF_TAB_NORMAL = Color.FromArgb(54, 54, 58);
        /// <summary>
        /// Used while the mouse pointer is inside an unchecked tab at paint time.
        /// </summary>
        private static readonly Color COLOR_OF_TAB_HOT = Color.FromArgb(63, 65, 68);
        /// <summary>
        /// Wins over the hot colour, so a checked tab keeps this colour even while hovered.
        /// </summary>
        private static readonly Color COLOR_OF_TAB_CHECKED = Color.FromArgb(72, 75, 78);

        #endregion

        #region Private Fields

        /// <summary>
        /// The material tab whose envelopes are shown in the two shared envelope panels.
        /// radioButton_CheckedChanged holds it at null while it loads a new tab, and the
        /// node-update handlers write nothing while it is null.
        /// </summary>
        private RadioButton m_radioCurrentChecked;

        /// <summary>
        /// Keyed by tab text (Glass, Metal, Rock, Wood); the value is the full name of the patch
        /// envelope parameter for that material, filled by InitializeParameters. The size
        /// dictionary below works the same way for the "size of" envelopes.
        /// </summary>
        private readonly Dictionary<String, String> m_dicEnvelopesOfNumberOfObjects = new Dictionary<string, string>();
        private readonly Dictionary<String, String> m_dicEnvelopesOfSizeOfObjects = new Dictionary<string, string>();

        /// <summary>
        /// Maps each utility button panel to the envelope panel its buttons act on; every
        /// pnlEnvUtils_* handler looks the sender up here and ignores senders that are not
        /// registered.
        /// </summary>
        private readonly Dictionary<GraphUtilityPanel, EnvelopePanel> m_dicUtilPanels =
            new Dictionary<GraphUtilityPanel, EnvelopePanel>();

        /// <summary>
        /// Per material tab, the parameter controls that radioButton_CheckedChanged moves into
        /// m_flowLeft when that tab is selected.
        /// </summary>
        private readonly Dictionary<String, List<Control>> m_dicMaterialExtraControls =
            new Dictionary<string, List<Control>>();

        /// <summary>
        /// When true, every edit of the number-of-objects envelope is copied from the current
        /// material to the other three; the size flag below does the same for size envelopes. Both
        /// flip on each click of their All button.
        /// </summary>
        private bool m_bSyncAllNumberOfObjects = false;
        private bool m_bSyncAllSizeOfObjects = false;

        /// <summary>
        /// The control whose play button images Patch_ChangedPlayingState resets when playback
        /// ends; it is set to the sketch pad when its play button is pressed.
        /// </summary>
        private IPlayButtonControl m_playButton;

        /// <summary>
        /// The three stroke modulation-destination combos (Pos X, Pos Y, Pressure) placed on the
        /// sketch pad. Each Tag holds its parameter name, and
        /// CheckStrokeModulationDestinationDuplicate uses them together so no two of them pick the
        /// same destination.
        /// </summary>
        private GameSynthComboBoxPanel m_gscbpStrokeXModulation;
        private GameSynthComboBoxPanel m_gscbpStrokeYModulation;
        private GameSynthComboBoxPanel m_gscbpStrokePressureModulation;

        #endregion

        #region Constructor

        public DebrisEditor()
        {
            //全コンポーネント初期化
            InitializeComponent();

            // WinForms raises ControlAdded only for direct children. The sketch pad sits inside
            // m_table, so this raises the event for it on this control explicitly.
            this.OnControlAdded(new ControlEventArgs(m_sketchPad));
        }

        #endregion

        #region Protected OverRide Methods

        /// <summary>
        /// The setup steps run before the reset below, because ResetParameters and the tab handler
        /// rely on the event wiring and the utility-panel map built here.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            //タブアイテムの設定
            this.SetupRadioButtons();

            //エンベロープパネル設定
            this.SetupEnvelopePanels();

            //エンベロープユーティリティパネルのロジック設定
            this.SetupEnvelopeUtilityPanels();

            //FlowLayoutPanelのダブルバッファーリング指定
            this.SetupFlowLayoutPanels();

            //スケッチパッドの設定
            this.SetupSketchPad();

            // Reloads the tab envelopes, the main envelope and the EQ panels from the current
            // patch. It also flips both All sync flags, as described in ResetParameters.
            this.ResetParameters(ResetSource.Other);

            // Loads the patch's stroke data into the sketch pad; nothing happens unless
            // Globals.Patch is a DebrisPatch.
            this.ResetSketchPadControl();

            // These calls flip the sync flags just as a click would. Starting from false,
            // ResetParameters above flips each flag to true and these two calls flip it back, so
            // both All buttons end load unpressed.
            this.m_btnNumberOfObjectsAll_Click(m_btnNumberOfObjectsAll, EventArgs.Empty);
            this.m_btnSizeOfObjectsAll_Click(m_btnSizeOfObjectsAll, EventArgs.Empty);

            base.OnLoad(e);
        }

        #endregion

        #region Public OverRide Methods

        /// <summary>
        /// Builds every parameter control once, from the given patch. The dictionaries are filled
        /// with Add, so a second call on the same instance would throw on the duplicate material
        /// keys.
        /// </summary>
        public override void InitializeParameters(Patch patch)
        {
            DebrisPatch debrisPatch = patch as DebrisPatch;
            if (debrisPatch != null)
            {
                // Seeds one entry per material tab, keyed by the tab's text. The name-matching
                // lambda below searches these keys, so a tab whose text appears in no envelope
                // name keeps an empty entry.
                foreach (RadioButton rdo in new RadioButton[]
                                                {
                                                    m_radioGlass, m_radioMetal, m_radioRock, m_radioWood
                                                })
                {
                    m_dicEnvelopesOfNumberOfObjects.Add(rdo.Text, String.Empty);
                    m_dicEnvelopesOfSizeOfObjects.Add(rdo.Text, String.Empty);
                    m_dicMaterialExtraControls.Add(rdo.Text, new List<Control>());
                }

                m_allParameterDic = new Dictionary<string, Control>();

                // Assigns paramEnv's name to the first tab key that the name contains, ignoring
                // case; for example, a name containing "wood" fills the Wood entry. A name that
                // contains no key is dropped, and a later match for the same key overwrites the
                // earlier one.
                Action<Dictionary<string, string>, EnvelopeParameter> actCheckingOfMaterial =
                    (dic, paramEnv) =>
                        {
                            foreach (var key in dic.Keys)
                            {
                                if (paramEnv.Name.ToUpper().Contains(key.ToUpper()))
                                {
                                    dic[key] = paramEnv.Name;
                                    break;
                                }
                            }
                        };

                // Exact parameter names used to sort the created controls into screen sections; a
                // name found in none of these arrays gets a control that is registered but not
                // placed anywhere.
                String[] arrWoodSpecificParam = new String[] {"Wood debris level"};
                String[] arrMetalSpecificParam = new String[] {"Metal debris level"};
                String[] arrGlassSpecificParam = new String[] {"Glass debris level"};
                String[] arrRockSpecificParam = new String[] {"Rock debris level"};

                String[] arrStrokeSectionParam = new String[] {"Pos X", "Pos Y", "Pressure"};
                String[] arrMainEnvelopeSectionParam = new String[] {"Duration", "Debris Pan"};
                String[] arrEffectSectionParam = new String[]
                                                     {
                                                         "EQ Control", "Saturation", "Delay Time", "Delay Feedback",
                                                         "Delay Dry/Wet Mix", "Gain"
                                                     };

                List<Control> lstGeneral = new List<Control>();
                List<Control> lstMainEvnelope = new List<Control>();
                List<Control> lstEffect = new List<Control>();

                // Parameter indices run from 0 to Parameter_GetNumber() - 1 and are passed to the
                // patch as short.
                for (int i = 0; i < debrisPatch.Parameter_GetNumber(); ++i)
                {
                    var param = debrisPatch.Parameter_GetInfo((short) i);
                    if (param is EnvelopeParameter)
                    {
                        // Material envelopes get no control of their own: they are only recorded
                        // by name and are edited through the two shared envelope panels. Envelope
                        // parameters that match neither phrase fall through with no control.
                        if (param.Name.ToUpper().Contains("NUMBER OF"))
                        {
                            actCheckingOfMaterial(m_dicEnvelopesOfNumberOfObjects, (EnvelopeParameter) param);
                            continue;
                        }
                        else if (param.Name.ToUpper().Contains("SIZE OF"))
                        {
                            actCheckingOfMaterial(m_dicEnvelopesOfSizeOfObjects, (EnvelopeParameter) param);
                            continue;
                        }
                    }

                    String displayName = param.Name;
                    // The stroke parameters are shown without the "Pos " prefix, so "Pos X" is
                    // labelled "X"; the unchanged name is still used for sorting and as the
                    // dictionary key.
                    if (param.Name.StartsWith("Pos "))
                    {
                        displayName = param.Name.Replace("Pos ", String.Empty);
                    }

                    // Stays null for parameter types handled by none of the branches, so
                    // m_allParameterDic can hold null values.
                    Control paramCtrl = null;
                    if (param is NumberParameter)
                    {
                        var sliderPanel = GUIUtils.GetParameterSliderPanel((NumberParameter) param, displayName);
                        sliderPanel.ValueChanged += this.gssp_ValueChanged;
                        paramCtrl = sliderPanel;
                    }
                    else if (param is EnumParameter)
                    {
                        // Only a flag value exactly equal to Random selects the random combo; any
                        // other flag combination gets the plain combo.
                        if (param.ParamFlags == Parameter.Flags.Random)
                        {
                            var rndPanel = GUIUtils.GetParameterRandomComboBoxPanel((EnumParameter) param, displayName);
                            rndPanel.Load += this.gsrcbp_Load;
                            rndPanel.SelectedIndexChanged += this.gsrcbp_SelectedIndexChanged;
                            rndPanel.SizeChanged += this.gsrcbp_SizeChanged;
                            paramCtrl = rndPanel;
                        }
                        else
                        {
                            var cbPanel = GUIUtils.GetParameterComboBoxPanel((EnumParameter) param, displayName);
                            cbPanel.SelectedIndexChanged += this.gscbp_SelectedIndexChanged;
                            paramCtrl = cbPanel;
                        }
                    }
                    else if (param is EQCurveParameter)
                    {
                        var eq5BandsPanel = GUIUtils.GetParameterEq5BandsPanel((EQCurveParameter) param, displayName);
                        eq5BandsPanel.SizeChanged += this.gse5bmp_SizeChanged;
                        paramCtrl = eq5BandsPanel;
                    }

                    // Each control lands in at most one place. The material-specific names are
                    // tested first, then the stroke, main-envelope and effect sections.
                    if (arrWoodSpecificParam.Contains(param.Name))
                    {
                        m_dicMaterialExtraControls[m_radioWood.Text].Add(paramCtrl);
                    }
                    else if (arrMetalSpecificParam.Contains(param.Name))
                    {
                        m_dicMaterialExtraControls[m_radioMetal.Text].Add(paramCtrl);
                    }
                    else if (arrGlassSpecificParam.Contains(param.Name))
                    {
                        m_dicMaterialExtraControls[m_radioGlass.Text].Add(paramCtrl);
                    }
                    else if (arrRockSpecificParam.Contains(param.Name))
                    {
                        m_dicMaterialExtraControls[m_radioRock.Text].Add(paramCtrl);
                    }
                    else if (arrStrokeSectionParam.Contains(param.Name))
                    {
                        lstGeneral.Add(paramCtrl);
                    }
                    else if (arrMainEnvelopeSectionParam.Contains(param.Name))
                    {
                        lstMainEvnelope.Add(paramCtrl);
                    }
                    else if (arrEffectSectionParam.Contains(param.Name))
                    {
                        lstEffect.Add(paramCtrl);
                    }

                    // Every parameter is registered under its full name, with a null control when
                    // no control was made. A repeated parameter name would make this Add throw.
                    m_allParameterDic.Add(param.Name, paramCtrl);
                } // end of for

                // Hands the stroke controls to the sketch pad. This also fills the three stroke
                // combo fields, which the duplicate check needs.
                this.AddModulationDestinationSectionToSketchPad(lstGeneral);

                // Each control is widened to the column width minus its horizontal margin, so the
                // top-down flow shows one control per row.
                lstMainEvnelope.ForEach(
                    ctrl => { ctrl.Width = m_flowMainEvenelopeAndDuration.Width - ctrl.Margin.Horizontal; });
                m_flowMainEvenelopeAndDuration.Controls.AddRange(lstMainEvnelope.ToArray());

                // エフェクトのセクションを追加する
                this.SetupEffectsSection(lstEffect);
            } // end of if
        }

        public override void UpdateStylusInfo(object data)
        {
            // Forwards stylus data unchanged to the sketch pad.
            m_sketchPad.UpdateStylusInfo(data);
        }

        #endregion

        #region Protected OverRide Methods

        protected override void ResetSketchPadControl()
        {
            DebrisPatch debrisPatch = Globals.Patch as DebrisPatch;
            if (debrisPatch != null)
            {
                // Only the current Globals.Patch is used, not a patch passed in; a patch of
                // another type leaves the sketch pad untouched.
                m_sketchPad.UpdateStrokePanel(debrisPatch, true);
            }
        }

        #endregion

        #region Public OverRide Methods

        public override bool CheckPatchType(Patch patch)
        {
            return patch is DebrisPatch;
        }

        public override void Shown()
        {
            // Runs the shared sketch-pad show logic before the base class's own Shown handling.
            this.ShownHelperForEditorWithSketchPad();

            base.Shown();
        }

        public override void RemoveFromParent()
        {
            // Runs the shared sketch-pad detach logic before the base class removes the editor.
            this.RemoveFromParentHelperForEditorWithSketchPad();

            base.RemoveFromParent();
        }

        public override void PlaybackByMainPlayButton()
        {
            DebrisPatch debrisPatch = Globals.Patch as DebrisPatch;
            if (debrisPatch != null)
            {
                // Order matters here. The curves built from the sketch pad go into the patch
                // first, then the patch is initialized, listeners are told through
                // RaisePatchInitialized, and only then is the global playback asked to play it.
                debrisPatch.SetSketchPadParameterCurves(this.BuildParameterCurveList());
                debrisPatch.Initialize(false);
                RaisePatchInitialized();
                Globals.Playback.PlaySynth(Globals.Patch);
            }
        }

        #endregion

        #region OverRide Methods

        public override void ResetParameters(ResetSource source)
        {
            // After the base reset, the code reloads what this editor shows from Globals.Patch:
            // the current tab's envelopes, the main envelope and the EQ panels.
            base.ResetParameters(source);

            //ラジオボタンの選択を初期化する
            RadioButton tmpCurrentChecked = m_radioCurrentChecked;
            // The tab handler returns at once for a null or unchecked sender. Clearing the field
            // and passing the previously checked tab makes that tab reload its envelopes and extra
            // controls from the reset patch.
            m_radioCurrentChecked = null;
            radioButton_CheckedChanged(tmpCurrentChecked, EventArgs.Empty);

            //メインエンベロープパネルの設定
            EnvelopeParameter envParam = Globals.Patch.Parameter_GetInfoByName("Main Envelope") as EnvelopeParameter;
            if (envParam != null)
            {
                // Only the display is set here; m_envMain_ChangedNodePosition is the path that
                // writes envelope edits back to the patch.
                m_envMain.SetNodes(envParam.Envelope.ToArray());
            }

            //EQ5Bandsのアップデート
            foreach (var pair in m_allParameterDic.ToList().Where(pair => (pair.Value) is GameSynthEq5BandsModulePanel))
            {
                // EQ panels are found by type among the registered controls and handed the
                // parameter object now held by the patch, looked up by the same name.
                EQCurveParameter eqParam = Globals.Patch.Parameter_GetInfoByName(pair.Key) as EQCurveParameter;
                GameSynthEq5BandsModulePanel eq5Panel = pair.Value as GameSynthEq5BandsModulePanel;
                if (eqParam != null && eq5Panel != null)
                {
                    eq5Panel.Parameter = eqParam;
                }
            }

            //オブジェクトの数の初期化
            this.m_btnNumberOfObjectsAll_Click(m_btnNumberOfObjectsAll, EventArgs.Empty);
            this.m_btnSizeOfObjectsAll_Click(m_btnSizeOfObjectsAll, EventArgs.Empty);
        }

        public override void DisplayTutorial(Action<Control> actScrollControlIntoView)
        {
        }

        public override IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(
            Action<Control> actScrollControlIntoView)
        {
            // Adds nothing; the base class's result is returned as is.
            return base.GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(actScrollControlIntoView);
        }

        #endregion

        #region Private Methods

        //タブアイテムの設定
        private void SetupRadioButtons()
        {
            //タブのパネル背景色を設定する
            m_pnlTabs.BackColor = COLOR_OF_TAB_NORMAL;

            // All four tabs share one set of handlers, which tell the tabs apart through the
            // sender and its Text.
            foreach (
                RadioButton rdo in new RadioButton[] { m_radioMetal, m_radioWood, m_radioGlass, m_radioRock })
            {
                rdo.Paint += this.radioButton_Paint;
                rdo.MouseEnter += this.radioButton_MouseEnter;
                rdo.MouseLeave += this.radioButton_MouseLeave;
                rdo.CheckedChanged += this.radioButton_CheckedChanged;
            }

            // Set after the CheckedChanged handlers are attached, so Metal becomes the current tab
            // through radioButton_CheckedChanged. The dictionary lookups there skip entries that
            // are not filled yet.
            m_radioMetal.Checked = true;

            // Draws the black border around the top material area.
            m_pnlColumn1.Paint += this.m_pnlColumn1_Paint;
        }

        //エンベロープパネル設定
        private void SetupEnvelopePanels()
        {
            // The keys of this map are the utility panels that SetupEnvelopeUtilityPanels wires,
            // so the three pairs must be added first.
            m_dicUtilPanels.Add(m_utilsPanelMainEnvelope, m_envMain);
            m_dicUtilPanels.Add(m_utilsPanelNumberOfObjects, m_envNumberOfObjects);
            m_dicUtilPanels.Add(m_utilsPanelSizeOfObjects, m_envSizeOfObjects);

            foreach (var envPanel in m_dicUtilPanels.Values)
            {
                // The node count is fixed here, overriding the designer setting.
                envPanel.UserCanChangeNodeNum = false;
                // Each envelope gets its own menu instance. ngstsmiEnv_Click finds the target
                // envelope by comparing the clicked item's owner with these instances.
                envPanel.ContextMenuStrip = GetEnvelopeContextMenuStrip();

                // ノードの色
                envPanel.NodeVisual.EdgeColor = Color.Black;
                envPanel.NodeVisual.EdgeWidth = 1.0f;
                envPanel.NodeVisual.FillColor = Color.Yellow;
                envPanel.NodeVisual.HotEdgeColor = Color.Gray;
                envPanel.NodeVisual.HotFillColor = Color.Yellow;
                envPanel.NodeVisual.MovingEdgeColor = Color.White;
                envPanel.NodeVisual.MovingFillColor = Color.Yellow;
                envPanel.NodeVisual.MultiSelectedEdgeColor = Color.White;
                envPanel.NodeVisual.MultiSelectedFillColor = Color.Yellow;
                envPanel.NodeVisual.Radius = 4.0f;

                // 線と塗の色を設定する
                envPanel.LineVisual.Color = Color.Yellow;
                // Only the main envelope gets a translucent fill under its line; the material
                // envelopes draw just the yellow line.
                envPanel.LineVisual.FillAlpha = (envPanel == m_envMain) ? 64 : 0;
                envPanel.LineVisual.FillColor = Color.Yellow;
                envPanel.LineVisual.Width = 2.0f;

                // Redraws with the new node and line settings applied.
                envPanel.UpdateDrawingArea();
            }

            //エンベロープパネル
            m_envNumberOfObjects.ChangedNodePosition += this.m_envNumberOfObjects_UpdateNode;
            m_envNumberOfObjects.AddedNode += this.m_envNumberOfObjects_UpdateNode;
            m_envNumberOfObjects.RemovedNode += this.m_envNumberOfObjects_UpdateNode;

            m_envSizeOfObjects.ChangedNodePosition += this.m_envSizeOfObjects_UpdateNode;
            m_envSizeOfObjects.AddedNode += this.m_envSizeOfObjects_UpdateNode;
            m_envSizeOfObjects.RemovedNode += this.m_envSizeOfObjects_UpdateNode;

            // Main envelope edits go to the patch parameter named "Main Envelope", whichever tab
            // is selected.
            m_envMain.ChangedNodePosition += this.m_envMain_ChangedNodePosition;
            m_envMain.AddedNode += this.m_envMain_ChangedNodePosition;
            m_envMain.RemovedNode += this.m_envMain_ChangedNodePosition;

            //全てボタンのクリックイベント
            m_btnNumberOfObjectsAll.Click += this.m_btnNumberOfObjectsAll_Click;
            m_btnSizeOfObjectsAll.Click += this.m_btnSizeOfObjectsAll_Click;
        }

        private NewGameSynthContextMenuStrip GetEnvelopeContextMenuStrip()
        {
            NewGameSynthContextMenuStrip cms = new NewGameSynthContextMenuStrip();
            cms.AutoSize = false;

            // Menu entries are the names of RetroPatch.EnvPresets, sorted alphabetically; the
            // click handler finds the preset again by comparing names.
            List<string> lstPresetName = RetroPatch.EnvPresets.Select(item => item.Name).ToList();
            lstPresetName.Sort();

            List<NewGameSynthToolStripMenuItem> lstToolStripMenuItem = new List<NewGameSynthToolStripMenuItem>();
            lstPresetName.ForEach(name =>
            {
                var item = GUIUtils.GetContextMenuItem(name);
                item.Click += this.ngstsmiEnv_Click;
                lstToolStripMenuItem.Add(item);
            });
            cms.Items.AddRange(lstToolStripMenuItem.ToArray());

            // AutoSize is turned off above, so the strip size is set here from its items.
            GUIUtils.AdjustmentContextMenuStripSize(cms, false);
            return cms;
        }

        //エンベロープユーティリティパネルのロジック設定
        private void SetupEnvelopeUtilityPanels()
        {
            // All three utility panels share the same handlers; each handler finds its envelope
            // through m_dicUtilPanels.
            foreach (var pnlEnvUtils in m_dicUtilPanels.Keys)
            {
                pnlEnvUtils.ButtonRandomClick += this.pnlEnvUtils_ButtonRandomClick;
                pnlEnvUtils.ButtonClearClick += this.pnlEnvUtils_ButtonClearClick;
                pnlEnvUtils.ButtonUpClick += this.pnlEnvUtils_ButtonUpClick;
                pnlEnvUtils.ButtonDownClick += this.pnlEnvUtils_ButtonDownClick;
                pnlEnvUtils.ButtonLeftClick += this.pnlEnvUtils_ButtonLeftClick;
                pnlEnvUtils.ButtonRightClick += this.pnlEnvUtils_ButtonRightClick;
                pnlEnvUtils.ButtonBandClick += this.pnlEnvUtils_ButtonBandClick;
                pnlEnvUtils.ButtonAlignClick += this.pnlEnvUtils_ButtonAlignClick;
                pnlEnvUtils.ButtonFlipXClick += this.pnlEnvUtils_ButtonFlipXClick;
                pnlEnvUtils.ButtonFlipYClick += this.pnlEnvUtils_ButtonFlipYClick;
            }
        }

        //FlowLayoutPanelのダブルバッファーリング指定
        private void SetupFlowLayoutPanels()
        {
            // DoubleBuffered is a protected Control property, so it is reached by reflection. A
            // non-public instance lookup also finds it when it is inherited from a base class.
            PropertyInfo piDoubleBuffered = typeof(FlowLayoutPanel)
                .GetProperty("DoubleBuffered",
                             BindingFlags.Instance | BindingFlags.NonPublic);
            // If the property cannot be found, the panels are left as they are and nothing is
            // thrown.
            if (piDoubleBuffered != null)
            {
                foreach (var flow in new FlowLayoutPanel[]
                                         {
                                             m_flowLeft, m_flowMainEvenelopeAndDuration, m_flowEffects
                                         })
                {
                    piDoubleBuffered.SetValue(flow, true, null);
                }
            }
        }

        //スケッチパッドの設定
        private void SetupSketchPad()
        {
            // Overrides the designer's false setting and hides the background selector, combo box
            // and numeric inputs that the designer left visible.
            m_sketchPad.ClearStrokeEachTime = true;
            m_sketchPad.VisibleBackgroundSelector = false;
            m_sketchPad.VisibleComboBox = false;
            m_sketchPad.VisibleNumericUpDowns = false;

            // Removes the envelope, pan and pressure check boxes from the sketch pad.
            m_sketchPad.OnlyRemoveEnvelopeCheckBox();
            m_sketchPad.OnlyRemovePanCheckBox();
            m_sketchPad.OnlyRemovePressureCheckBox();

            //プリセット用のストローク
            this.AddPresetStrokesPanelToSketchPad(1U);

            // The sketch pad asks the editor for playback, patch-type checks and the sound
            // duration through these callbacks.
            m_sketchPad.PlayButtonClicked += this.m_sketchPad_PlayButtonClicked;
            m_sketchPad.StrokeColorChanged += this.m_sketchPad_StrokeColorChanged;
            m_sketchPad.CheckSynthesizerType += this.m_sketchPad_CheckSynthesizerType;
            m_sketchPad.GetDurationFromEditor += this.m_sketchPad_GetDurationFromEditor;
            m_sketchPad.PlayByRandom += this.m_sketchPad_PlayByRandom;
        }

        //エフェクトのセクション
        private void SetupEffectsSection(List<Control> effectsSectionControls)
        {
            //タイトル
            m_flowEffects.Controls.Add(
                this.GetSectionTitlePicturePanel(m_flowEffects, Resources.GSE_Particles_Title_Effects, 0));
            //エフェクトのコントロールを追加
            foreach (Control ctrl in effectsSectionControls)
            {
                // Width is the column width minus the control's horizontal margin, matching the
                // title picture added above it.
                ctrl.Width = m_flowEffects.Width - ctrl.Margin.Horizontal;
                m_flowEffects.Controls.Add(ctrl);
            }
        }

        /// <summary>
        /// Copies the current tab's envelope points into the matching parameters of every other
        /// material in dicEnvs. For example, with Metal selected, Glass, Rock and Wood each get
        /// their points cleared and replaced by Metal's. Nothing is copied when no tab is current
        /// or the source parameter cannot be found.
        /// </summary>
        private void SetSameEnvelopeToAll(Dictionary<String, String> dicEnvs)
        {
            if (m_radioCurrentChecked != null && dicEnvs.Keys.Contains(m_radioCurrentChecked.Text))
            {
                EnvelopeParameter srcEnvParam = Globals.Patch.Parameter_GetInfoByName(dicEnvs[m_radioCurrentChecked.Text]) as EnvelopeParameter;
                if (srcEnvParam != null)
                {
                    foreach (var pair in dicEnvs)
                    {
                        if (pair.Key != m_radioCurrentChecked.Text)
                        {
                            EnvelopeParameter dstEnvParam = Globals.Patch.Parameter_GetInfoByName(pair.Value) as EnvelopeParameter;
                            if (dstEnvParam != null)
                            {
                                // Each target list is emptied and refilled point by point; PointF
                                // is a struct, so the targets hold copies rather than links to the
                                // source.
                                dstEnvParam.Envelope.Clear();
                                foreach (PointF pt in srcEnvParam.Envelope)
                                {
                                    dstEnvParam.Envelope.Add(pt);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverse lookup from a control to its parameter index, returning -1 when the control is
        /// not registered.
        /// </summary>
        private short GetParameterIndexFromAllParameterControlDictionaryValue(Control paramControl)
        {
            if (m_allParameterDic.ContainsValue(paramControl))
            {
                // Null values are skipped because parameters without a control are stored as null.
                // Single throws if one control were registered under two names.
                string key = m_allParameterDic.Single(pair => pair.Value != null && pair.Value.Equals(paramControl)).Key;
                return Globals.Patch.Parameter_GetIndex(key);
            }
            return -1;
        }

        private void AddModulationDestinationSectionToSketchPad(List<Control> modulationDestControls)
        {
            // Fixes each stroke control at 90 pixels wide before it is paired with its label.
            modulationDestControls.ForEach(ctrl => { ctrl.Width = 90; });

            List<Control> ctrlsForSketchPad = this.GetAllSketchPadModulationControls(modulationDestControls);

            // The strip is sized to hold all controls in one row: the sum of widths plus
            // horizontal margins by the tallest height plus the largest vertical margin. Max
            // throws on an empty list, so at least one stroke combo is required.
            int width = ctrlsForSketchPad.Sum(ctrl => (ctrl.Width + ctrl.Margin.Horizontal));
            int height = ctrlsForSketchPad.Max(ctrl => ctrl.Height) + ctrlsForSketchPad.Max(ctrl => ctrl.Margin.Vertical);
            FlowLayoutPanel pnlSketchPadModulationDestSection = new FlowLayoutPanel();
            pnlSketchPadModulationDestSection.Size = new System.Drawing.Size(width, height);
            ctrlsForSketchPad.ForEach(ctrl => { pnlSketchPadModulationDestSection.Controls.Add(ctrl); });

            m_sketchPad.AddExtraControlToBottom(pnlSketchPadModulationDestSection);
            // Moves the strip 100 pixels left of the position that AddExtraControlToBottom gave
            // it.
            pnlSketchPadModulationDestSection.Left -= 100;

            // Labels never match a registered control, so only the combos are tagged. The loop
            // stops once all three stroke fields are set.
            foreach (var ctrl in ctrlsForSketchPad)
            {
                //タグにパラメーターの名前を着せる
                foreach (var kv in m_allParameterDic)
                {
                    if (kv.Value == ctrl)
                    {
                        switch (kv.Key)
                        {
                            case "Pos X":
                                m_gscbpStrokeXModulation = (GameSynthComboBoxPanel)ctrl;
                                m_gscbpStrokeXModulation.Tag = kv.Key;
                                break;
                            case "Pos Y":
                                m_gscbpStrokeYModulation = (GameSynthComboBoxPanel)ctrl;
                                m_gscbpStrokeYModulation.Tag = kv.Key;
                                break;
                            case "Pressure":
                                m_gscbpStrokePressureModulation = (GameSynthComboBoxPanel)ctrl;
                                m_gscbpStrokePressureModulation.Tag = kv.Key;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                }

                if (m_gscbpStrokePressureModulation != null &&
                    m_gscbpStrokeXModulation != null &&
                    m_gscbpStrokeYModulation != null)
                {
                    break;
                }
            }

            // Called with setDefault set, so any destination clash is resolved toward the
            // parameter's default or to None. All three fields must be set by now, because the
            // check reads the Tag of each one.
            this.CheckStrokeModulationDestinationDuplicate(m_gscbpStrokeXModulation, true);
            this.CheckStrokeModulationDestinationDuplicate(m_gscbpStrokeYModulation, true);
            this.CheckStrokeModulationDestinationDuplicate(m_gscbpStrokePressureModulation, true);
        }

        /// <summary>
        /// Returns a label and combo pair for each combo in baseControls, in order; controls of
        /// other types are left out.
        /// </summary>
        private List<Control> GetAllSketchPadModulationControls(List<Control> baseControls)
        {
            List<Control> retControl = new List<Control>();

            foreach (Control ctrl in baseControls)
            {
                GameSynthComboBoxPanel gscbp = ctrl as GameSynthComboBoxPanel;
                if (gscbp != null)
                {
                    // The combo's own title is hidden and replaced by a separate label placed to
                    // its left.
                    gscbp.HideTitle();

                    Label lblTitle = new Label();
                    lblTitle.AutoSize = true;
                    lblTitle.Font = this.Font;
                    lblTitle.ForeColor = this.ForeColor;
                    lblTitle.Text = gscbp.Title;
                    lblTitle.TextAlign = ContentAlignment.MiddleLeft;
                    // The label's width is measured with AutoSize on, then frozen at that width
                    // and stretched to the combo's height, so the text centres vertically beside
                    // the combo.
                    int titleWidth = lblTitle.PreferredWidth;
                    lblTitle.AutoSize = false;
                    lblTitle.Width = titleWidth;
                    lblTitle.Height = gscbp.Height;

                    // The label keeps no right margin and the combo keeps no left margin, so the
                    // two sit flush; the combo is narrowed by 6 pixels.
                    Padding margin = new Padding(3);
                    margin.Right = 0;
                    lblTitle.Margin = margin;

                    retControl.Add(lblTitle);

                    margin = gscbp.Margin;
                    margin.Left = 0;
                    gscbp.Margin = margin;
                    gscbp.Width -= 6;
                    retControl.Add(gscbp);
                }
            }

            return retControl;
        }

        /// <summary>
        /// Checks whether gscbp's selected index equals the current patch value of one of the other
        /// two stroke combos, with None exempt. On a clash it resets gscbp to a replacement index
        /// and returns true. The sender must be one of the three stroke combos, or the lookup list
        /// stays null.
        /// </summary>
        private bool CheckStrokeModulationDestinationDuplicate(GameSynthComboBoxPanel gscbp, bool setDefault = false)
        {
            EnumParameter enumParamToChange = (EnumParameter)Globals.Patch.Parameter_GetInfoByName(gscbp.Tag.ToString());
            int xModDestCurValue = Convert.ToInt32(
                        Globals.Patch.Parameter_GetValue(m_gscbpStrokeXModulation.Tag.ToString()));
            int yModDestCurValue = Convert.ToInt32(
                        Globals.Patch.Parameter_GetValue(m_gscbpStrokeYModulation.Tag.ToString()));
            int pressModDestCurValue = Convert.ToInt32(
                        Globals.Patch.Parameter_GetValue(m_gscbpStrokePressureModulation.Tag.ToString()));
            int[] duplicateCheckingValues = null;
            if (gscbp == m_gscbpStrokeXModulation)
            {
                duplicateCheckingValues = new int[] { yModDestCurValue, pressModDestCurValue };
            }
            else if (gscbp == m_gscbpStrokeYModulation)
            {
                duplicateCheckingValues = new int[] { xModDestCurValue, pressModDestCurValue };
            }
            else if (gscbp == m_gscbpStrokePressureModulation)
            {
                duplicateCheckingValues = new int[] { xModDestCurValue, yModDestCurValue };
            }

            // By default the replacement is the value still in the patch. During a user change
            // this is the combo's previous value, so a clashing pick is undone. For example, if X
            // picks 2 while Y holds 2, X goes back to its old value.
            int indexToChange = Convert.ToInt32(enumParamToChange.Value);
            if (setDefault)
            {
                // With setDefault the replacement is the parameter default, unless the default is
                // itself used by another combo, in which case it becomes None.
                indexToChange = Convert.ToInt32(enumParamToChange.DefaultValue);
                if (duplicateCheckingValues.Contains(indexToChange))
                {
                    indexToChange = (int)DebrisPatch.ModDest.None;
                }
            }

            // The combo's SelectedIndex is compared with the stored enum values, so combo
            // positions and enum values must line up.
            if (gscbp.SelectedIndex != (int)DebrisPatch.ModDest.None &&
                duplicateCheckingValues.Contains(gscbp.SelectedIndex))
            {
                gscbp.SelectedIndex = indexToChange;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a 20-pixel-high title picture with a 6-pixel bottom margin; its width is always
        /// taken from m_flowEffects.
        /// </summary>
        private SectionTitlePictureBox GetSectionTitlePicturePanel(Control parentControl, Image titlePicture, int marginTop = 0)
        {
            SectionTitlePictureBox ret = new SectionTitlePictureBox();
            ret.Width = m_flowEffects.Width - ret.Margin.Horizontal;
            ret.Height = 20;
            ret.Image = titlePicture;
            Padding marginOfTitle = ret.Margin;
            marginOfTitle.Bottom = 6;
            ret.Margin = marginOfTitle;

            return ret;
        }

        #endregion

        #region Private Event Handlers

        private void m_pnlColumn1_Paint(object sender, PaintEventArgs e)
        {
            // Width and height are reduced by one so the one-pixel rectangle's right and bottom
            // edges fall inside the panel.
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, m_pnlColumn1.Width - 1, m_pnlColumn1.Height - 1);
        }

        //フォーカスの表示
        private void radioButton_Paint(object sender, PaintEventArgs e)
        {
            // The whole tab is first cleared to the strip colour, then filled with the state
            // colour.
            Color bgColor = m_pnlTabs.BackColor;
            e.Graphics.Clear(bgColor);

            RadioButton rdo = sender as RadioButton;
            if (rdo != null)
            {
                // Picks the colour by priority: checked, then hot (the mouse is inside the tab at
                // paint time), then the strip colour.
                bgColor = rdo.ClientRectangle.Contains(rdo.PointToClient(Control.MousePosition))
                              ? COLOR_OF_TAB_HOT
                              : bgColor;

                if (rdo.Checked)
                {
                    bgColor = COLOR_OF_TAB_CHECKED;
                }

                using (
                    SolidBrush sb = new SolidBrush(bgColor))
                {
                    e.Graphics.FillRectangle(sb, e.ClipRectangle);
                }

                TextRenderer.DrawText(e.Graphics,
                                      rdo.Text,
                                      rdo.Font,
                                      rdo.ClientRectangle,
                                      Color.White,
                                      TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

                // Draws a dotted white border for keyboard focus in place of the default radio
                // glyph.
                if (rdo.Focused)
                {
                    using (Pen pen = new Pen(Color.White, 1.0f))
                    {
                        pen.DashStyle = DashStyle.Dot;
                        e.Graphics.DrawRectangle(pen, 0, 0, rdo.Width - 1, rdo.Height - 1);
                    }
                }
            }
        }

        private void radioButton_MouseEnter(object sender, EventArgs e)
        {
            RadioButton rdo = sender as RadioButton;
            if (rdo != null)
            {
                // Paint reads the mouse position only at paint time, so entering and leaving force
                // an immediate repaint to switch the hot colour.
                rdo.Refresh();
            }
        }

        private void radioButton_MouseLeave(object sender, EventArgs e)
        {
            RadioButton rdo = sender as RadioButton;
            if (rdo != null)
            {
                rdo.Refresh();
            }
        }

        //タブの切り替え
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for both the tab losing its check and the tab gaining it; only
            // the newly checked one does the work.
            RadioButton rdo = sender as RadioButton;
            if (rdo != null && rdo.Checked)
            {
                // Held at null while the shared envelope panels are loaded. If SetNodes raises
                // node events, the update handlers see no current tab and do not write the new
                // points into the previous material's parameter.
                m_radioCurrentChecked = null;
                EnvelopeParameter env = null;
                if (m_dicEnvelopesOfNumberOfObjects.Keys.Contains(rdo.Text))
                {
                    env =
                        Globals.Patch.Parameter_GetInfoByName(m_dicEnvelopesOfNumberOfObjects[rdo.Text]) as
                        EnvelopeParameter;
                    if (env != null)
                    {
                        m_envNumberOfObjects.SetNodes(env.Envelope.ToArray());
                    }
                }
                if (m_dicEnvelopesOfSizeOfObjects.Keys.Contains(rdo.Text))
                {
                    env =
                        Globals.Patch.Parameter_GetInfoByName(m_dicEnvelopesOfSizeOfObjects[rdo.Text]) as
                        EnvelopeParameter;
                    if (env != null)
                    {
                        m_envSizeOfObjects.SetNodes(env.Envelope.ToArray());
                    }
                }

                //コントロールパネルの更新
                m_flowLeft.Controls.Clear();
                if (m_dicMaterialExtraControls.Keys.Contains(rdo.Text))
                {
                    foreach (Control ctrl in m_dicMaterialExtraControls[rdo.Text])
                    {
                        // Widths leave 3 pixels of the side column free.
                        ctrl.Width = m_flowLeft.Width - 3;
                        m_flowLeft.Controls.Add(ctrl);
                    }
                }

                env = null;
                // Set last, after both envelopes and the extra controls for this tab are in place.
                m_radioCurrentChecked = rdo;
            }
        }

        //オブジェクトの数エンベロープのポイント更新
        private void m_envNumberOfObjects_UpdateNode(PointF[] pointArray)
        {
            // Writes the edited points into the number-of-objects parameter of the current
            // material. With sync on, the same points are then copied to the other materials.
            if (m_radioCurrentChecked != null && m_dicEnvelopesOfNumberOfObjects.Keys.Contains(m_radioCurrentChecked.Text))
            {
                EnvelopeParameter envParam = Globals.Patch.Parameter_GetInfoByName(m_dicEnvelopesOfNumberOfObjects[m_radioCurrentChecked.Text]) as EnvelopeParameter;
                if (envParam != null)
                {
                    envParam.Envelope = pointArray.ToList();

                    if (m_bSyncAllNumberOfObjects)
                    {
                        this.SetSameEnvelopeToAll(m_dicEnvelopesOfNumberOfObjects);
                    }
                }
            }
        }

        //オブジェクトのサイズエンベロープのポイント更新
        private void m_envSizeOfObjects_UpdateNode(PointF[] pointArray)
        {
            // Same as the number-of-objects handler, but for the size envelopes and their sync
            // flag.
            if (m_radioCurrentChecked != null && m_dicEnvelopesOfSizeOfObjects.Keys.Contains(m_radioCurrentChecked.Text))
            {
                EnvelopeParameter envParam = Globals.Patch.Parameter_GetInfoByName(m_dicEnvelopesOfSizeOfObjects[m_radioCurrentChecked.Text]) as EnvelopeParameter;
                if (envParam != null)
                {
                    envParam.Envelope = pointArray.ToList();

                    if (m_bSyncAllSizeOfObjects)
                    {
                        this.SetSameEnvelopeToAll(m_dicEnvelopesOfSizeOfObjects);
                    }
                }
            }
        }

        //メインエンベロープのポイント更新
        private void m_envMain_ChangedNodePosition(PointF[] pointArray)
        {
            // The point array replaces the whole stored envelope, not just the moved node.
            EnvelopeParameter envParam = Globals.Patch.Parameter_GetInfoByName("Main Envelope") as EnvelopeParameter;
            if (envParam != null)
            {
                envParam.Envelope = pointArray.ToList();
            }
        }

        /// <summary>
        /// Each utility button handler below forwards to the envelope paired with the clicking
        /// panel and does nothing for an unknown sender.
        /// </summary>
        private void pnlEnvUtils_ButtonRandomClick(GraphUtilityPanel sender)
        {
            if (m_dicUtilPanels.ContainsKey(sender))
            {
                m_dicUtilPanels[sender].RandomizeADSR();
            }
        }

        private void pnlEnvUtils_ButtonClearClick(GraphUtilityPanel sender)
        {
            if (m_dicUtilPanels.ContainsKey(sender))
            {
                m_dicUtilPanels[sender].ClearADSR();
            }
        }

        private void pnlEnvUtils_ButtonUpClick(GraphUtilityPanel sender)
        {
            if (m_dicUtilPanels.ContainsKey(sender))
            {
                // Moves the nodes by ENVELOPE_SHIFT_VALUE per click; Down, Left and Right below
                // use the same step.
                m_dicUtilPanels[sender].ShiftUpNodes(ENVELOPE_SHIFT_VALUE);
            }
        }

        private void pnlEnvUtils_ButtonDownClick(GraphUtilityPanel sender)
        {
            if (m_dicUtilPanels.ContainsKey(sender))
            {
                m_dicUtilPanels[sender].ShiftDownNodes(ENVELOPE_SHIFT_VALUE);
            }
        }

        private void pnlEnvUtils_ButtonLeftClick(GraphUtilityPanel sender)
        {
            if (m_dicUtilPanels.ContainsKey(sender))
            {
                m_dicUtilPanels[sender].ShiftLeftNodes(ENVELOPE_SHIFT_VALUE);
            }
        }

        private void pnlEnvUtils_ButtonRightClick(GraphUtilityPanel sender)
        {
            if (m_dicUtilPanels.ContainsKey(sender))
            {
                m_dicUtilPanels[sender].ShiftRightNodes(ENVELOPE_SHIFT_VALUE);
            }
        }

        private void pnlEnvUtils_ButtonBandClick(GraphUtilityPanel sender)
        {
            if (m_dicUtilPanels.ContainsKey(sender))
            {
                m_dicUtilPanels[sender].EvenlyNodes();
            }
        }

        private void pnlEnvUtils_ButtonAlignClick(GraphUtilityPanel sender)
        {
            if (m_dicUtilPanels.ContainsKey(sender))
            {
                m_dicUtilPanels[sender].AlignmentNodeHeight();
            }
        }

        private void pnlEnvUtils_ButtonFlipXClick(GraphUtilityPanel sender)
        {
            if (m_dicUtilPanels.ContainsKey(sender))
            {
                m_dicUtilPanels[sender].FlipX();
            }
        }

        private void pnlEnvUtils_ButtonFlipYClick(GraphUtilityPanel sender)
        {
            if (m_dicUtilPanels.ContainsKey(sender))
            {
                m_dicUtilPanels[sender].FlipY();
            }
        }

        private void ngstsmiEnv_Click(object sender, EventArgs e)
        {
            NewGameSynthToolStripMenuItem ngstsmi = sender as NewGameSynthToolStripMenuItem;
            if (ngstsmi != null)
            {
                // The preset is found by matching the clicked item's text against preset names;
                // the first preset with that name is used.
                foreach (var data in RetroPatch.EnvPresets)
                {
                    if (data.Name == ngstsmi.Text)
                    {
                        NewGameSynthContextMenuStrip cms = ngstsmi.Owner as NewGameSynthContextMenuStrip;
                        if (cms != null)
                        {
                            // Presets are applied only to the number or size envelope, whichever
                            // owns the clicked menu. A menu opened on the main envelope matches
                            // neither branch and changes nothing.
                            if (m_envNumberOfObjects.ContextMenuStrip == cms)
                            {
                                m_envNumberOfObjects.SetNodes(data.Points);
                            }
                            else if (m_envSizeOfObjects.ContextMenuStrip == cms)
                            {
                                m_envSizeOfObjects.SetNodes(data.Points);
                            }
                        }
                        break;
                    }
                }
            }
        }

        //オブジェクトの数の「すべて」ボタンクリック
        private void m_btnNumberOfObjectsAll_Click(object sender, EventArgs e)
        {
            // Flips the flag rather than setting it. While the flag is on, both the hot and normal
            // images show the pressed picture, so the button looks latched.
            m_bSyncAllNumberOfObjects = !m_bSyncAllNumberOfObjects;
            m_btnNumberOfObjectsAll.ForeHotImage = m_bSyncAllNumberOfObjects
                                            ? Resources.GSBTN_All_Pressed
                                            : Resources.GSBTN_All_Hot;
            m_btnNumberOfObjectsAll.ForeNomalImage = m_bSyncAllNumberOfObjects
                                              ? Resources.GSBTN_All_Pressed
                                              : Resources.GSBTN_All_Normal;

            // Turning sync on copies the current tab's envelope to the other materials at once;
            // turning it off leaves their envelopes unchanged.
            if (m_bSyncAllNumberOfObjects)
            {
                this.SetSameEnvelopeToAll(m_dicEnvelopesOfNumberOfObjects);
            }
        }

        //オブジェクトのサイズの「すべて」ボタンクリック
        private void m_btnSizeOfObjectsAll_Click(object sender, EventArgs e)
        {
            m_bSyncAllSizeOfObjects = !m_bSyncAllSizeOfObjects;
            m_btnSizeOfObjectsAll.ForeHotImage = m_bSyncAllSizeOfObjects
                                            ? Resources.GSBTN_All_Pressed
                                            : Resources.GSBTN_All_Hot;
            m_btnSizeOfObjectsAll.ForeNomalImage = m_bSyncAllSizeOfObjects
                                              ? Resources.GSBTN_All_Pressed
                                              : Resources.GSBTN_All_Normal;

            if (m_bSyncAllSizeOfObjects)
            {
                this.SetSameEnvelopeToAll(m_dicEnvelopesOfSizeOfObjects);
            }
        }

        private void gssp_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            // Only sliders registered in m_allParameterDic are handled. The value and the slider's
            // random range are written to the patch parameter with that name.
            if (m_allParameterDic.ContainsKey(sender.ParameterName))
            {
                short paramIndex = Globals.Patch.Parameter_GetIndex(sender.ParameterName);
                NumberParameter numParam = Globals.Patch.Parameter_GetInfo(paramIndex) as NumberParameter;
                if (numParam != null)
                {
                    Globals.Patch.Parameter_SetValue(paramIndex, value);
                    numParam.RandomRange = sender.RandomValue;
                }

                // A new Duration makes the sketch pad stretch its strokes to the new length.
                if (sender.DisplayingParameterName == "Duration")
                {
                    m_sketchPad.StretchStrokeDuration();
                }
            }
        }

        private void m_sketchPad_PlayButtonClicked(SketchPadControl sender)
        {
            // Remembered so Patch_ChangedPlayingState resets this button's images when playback
            // ends.
            m_playButton = m_sketchPad;

            // Idle and fade-out count as idle, so this press starts playback. Any other mode makes
            // it a stop button.
            if (Globals.Playback.EngineMode == Playback.Mode.Idle ||
                Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
            {
                m_sketchPad.SetPlayButtonImages(false);
                // Subscribed before playback starts so the end of playback is reported back. The
                // stop branch unsubscribes it again after stopping immediately.
                Globals.Patch.ChangedPlayingState += this.Patch_ChangedPlayingState;
                this.PlaybackByMainPlayButton();
            }
            else
            {
                Globals.Patch.IsPlaying = false;
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                m_sketchPad.SetPlayButtonImages(true);
                Globals.Patch.ChangedPlayingState -= this.Patch_ChangedPlayingState;
            }
        }

        private void m_sketchPad_StrokeColorChanged(SketchPadControl sender, Color strokeColor)
        {
            // Repaints the sketch pad so the new stroke colour shows.
            m_sketchPad.Refresh();
        }

        private bool m_sketchPad_CheckSynthesizerType(SketchPadControl sender)
        {
            return CheckPatchType(Globals.Patch);
        }

        private float m_sketchPad_GetDurationFromEditor(SketchPadControl sender)
        {
            // Returns the patch's Duration value times 1000, or 1000 when the current patch is not
            // a DebrisPatch; for example, a Duration of 2.5 gives 2500.
            float ret = 1000.0f;
            DebrisPatch debrisPatch = Globals.Patch as DebrisPatch;
            if (debrisPatch != null)
            {
                ret = (float)(Convert.ToDouble(debrisPatch.Parameter_GetValue("Duration"))) * 1000.0f;
            }

            return ret;
        }

        private void m_sketchPad_PlayByRandom(SketchPadControl sender)
        {
            // Only synth playback is stopped, and immediately; other engine modes are left alone.
            if (Globals.Playback.EngineMode == Playback.Mode.Synth)
            {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
            }
        }

        private void Patch_ChangedPlayingState(Patch sender)
        {
            // Acts only when playback has stopped: restores the play images, unsubscribes this
            // handler so later state changes are ignored, stops the synth and resets the main play
            // button.
            if (sender.IsPlaying == false)
            {
                if (m_playButton != null)
                {
                    m_playButton.SetPlayButtonImages(true);
                }
                Globals.Patch.ChangedPlayingState -= this.Patch_ChangedPlayingState;
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
            }
        }

        private void gsrcbp_Load(object sender, EventArgs e)
        {
            GameSynthRandomComboBoxPanel gsrcbp = sender as GameSynthRandomComboBoxPanel;
            if (gsrcbp != null)
            {
                // On load the panel is given the random name indices stored in its patch
                // parameter, found through the control-to-index lookup.
                EnumParameter enumParam = Globals.Patch.Parameter_GetInfo(GetParameterIndexFromAllParameterControlDictionaryValue(gsrcbp)) as EnumParameter;
                if (enumParam != null)
                {
                    gsrcbp.RandomNameIndices = enumParam.RandomNameIndices;
                }
            }
        }

        private void gsrcbp_SelectedIndexChanged(GameSynthRandomComboBoxPanel sender, int selectedIndex, short[] randomIndices)
        {
            EnumParameter enumParam = Globals.Patch.Parameter_GetInfo(GetParameterIndexFromAllParameterControlDictionaryValue(sender)) as EnumParameter;
            if (enumParam != null)
            {
                // Writes both the chosen index and the random index set back to the patch
                // parameter.
                enumParam.Value = selectedIndex;
                enumParam.RandomNameIndices = randomIndices;
            }
        }

        private void gsrcbp_SizeChanged(object sender, EventArgs e)
        {
            //グレーアウトを再描画する
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                // Repaints the whole control after a resize.
                ctrl.Refresh();
            }
        }

        private void gscbp_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIdex)
        {
            // Unregistered combos are ignored.
            if (m_allParameterDic.ContainsValue(sender) == true)
            {
                if (sender == m_gscbpStrokePressureModulation ||
                    sender == m_gscbpStrokeXModulation ||
                    sender == m_gscbpStrokeYModulation)
                {
                    //XYモジュレーション or 筆圧モジュレーションの場合は、重複チェックをする
                    bool hasDuplicatedValue = this.CheckStrokeModulationDestinationDuplicate(sender, false);
                    if (hasDuplicatedValue)
                    {
                        // A clash has already reset the combo to an allowed value, so the clashing
                        // choice is not written to the patch.
                        return;
                    }
                }

                // The selected item object, not its index, is passed as the new value.
                Globals.Patch.Parameter_SetValue(GetParameterIndexFromAllParameterControlDictionaryValue(sender), sender.Items[selectedIdex]);
            }
        }

        private void gse5bmp_SizeChanged(object sender, EventArgs e)
        {
            //グレーアウトを再描画する
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                ctrl.Refresh();
            }
        }

        #endregion

        #region 以下コンポーネント デザイナが生成したコード

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, if one was created, before base
            // disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            GameSynth.Controls.EnvelopePanel.LineVisualSettings lineVisualSettings1 = new GameSynth.Controls.EnvelopePanel.LineVisualSettings();
            GameSynth.Controls.EnvelopePanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings1 = new GameSynth.Controls.EnvelopePanel.MultiSelectionRectangleVisualSettings();
            GameSynth.Controls.EnvelopePanel.NodeVisualSettings nodeVisualSettings1 = new GameSynth.Controls.EnvelopePanel.NodeVisualSettings();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebrisEditor));
            GameSynth.Controls.EnvelopePanel.LineVisualSettings lineVisualSettings2 = new GameSynth.Controls.EnvelopePanel.LineVisualSettings();
            GameSynth.Controls.EnvelopePanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings2 = new GameSynth.Controls.EnvelopePanel.MultiSelectionRectangleVisualSettings();
            GameSynth.Controls.EnvelopePanel.NodeVisualSettings nodeVisualSettings2 = new GameSynth.Controls.EnvelopePanel.NodeVisualSettings();
            GameSynth.Controls.EnvelopePanel.LineVisualSettings lineVisualSettings3 = new GameSynth.Controls.EnvelopePanel.LineVisualSettings();
            GameSynth.Controls.EnvelopePanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings3 = new GameSynth.Controls.EnvelopePanel.MultiSelectionRectangleVisualSettings();
            GameSynth.Controls.EnvelopePanel.NodeVisualSettings nodeVisualSettings3 = new GameSynth.Controls.EnvelopePanel.NodeVisualSettings();
            this.m_table = new System.Windows.Forms.TableLayoutPanel();
            this.m_sketchPad = new GameSynth.Controls.SketchPadControl();
            this.m_pnlColumn1 = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_tableMaterials = new GameSynth.Controls.Editor.HelperControl.DoubleBufferedTableLayout();
            this.gameSynthDoubleBufferedPanel1 = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_lblSizeOfObjects = new System.Windows.Forms.Label();
            this.m_utilsPanelSizeOfObjects = new GameSynth.Controls.Editor.GraphUtilityPanel();
            this.m_btnSizeOfObjectsAll = new GameSynth.Controls.GameSynthButton();
            this.m_envSizeOfObjects = new GameSynth.Controls.EnvelopePanel();
            this.m_flowLeft = new System.Windows.Forms.FlowLayoutPanel();
            this.m_pnlNumberOfObjects = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_lblNumberOfObjects = new System.Windows.Forms.Label();
            this.m_btnNumberOfObjectsAll = new GameSynth.Controls.GameSynthButton();
            this.m_envNumberOfObjects = new GameSynth.Controls.EnvelopePanel();
            this.m_utilsPanelNumberOfObjects = new GameSynth.Controls.Editor.GraphUtilityPanel();
            this.m_pnlTabs = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_radioRock = new System.Windows.Forms.RadioButton();
            this.m_radioGlass = new System.Windows.Forms.RadioButton();
            this.m_radioWood = new System.Windows.Forms.RadioButton();
            this.m_radioMetal = new System.Windows.Forms.RadioButton();
            this.m_flowEffects = new System.Windows.Forms.FlowLayoutPanel();
            this.m_flowMainEvenelopeAndDuration = new System.Windows.Forms.FlowLayoutPanel();
            this.m_lblMainEnvelope = new System.Windows.Forms.Label();
            this.m_envMain = new GameSynth.Controls.EnvelopePanel();
            this.m_utilsPanelMainEnvelope = new GameSynth.Controls.Editor.GraphUtilityPanel();
            this.doubleBufferedTableLayout2 = new GameSynth.Controls.Editor.HelperControl.DoubleBufferedTableLayout();
            this.gameSynthDoubleBufferedPanel2 = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_table.SuspendLayout();
            this.m_pnlColumn1.SuspendLayout();
            this.m_tableMaterials.SuspendLayout();
            this.gameSynthDoubleBufferedPanel1.SuspendLayout();
            this.m_pnlNumberOfObjects.SuspendLayout();
            this.m_pnlTabs.SuspendLayout();
            this.gameSynthDoubleBufferedPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_table
            // 
            this.m_table.ColumnCount = 3;
            this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
            this.m_table.Controls.Add(this.m_sketchPad, 0, 1);
            this.m_table.Controls.Add(this.m_pnlColumn1, 0, 0);
            this.m_table.Controls.Add(this.m_flowEffects, 2, 1);
            this.m_table.Controls.Add(this.gameSynthDoubleBufferedPanel2, 1, 1);
            this.m_table.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_table.Location = new System.Drawing.Point(0, 0);
            this.m_table.Margin = new System.Windows.Forms.Padding(0);
            this.m_table.Name = "m_table";
            this.m_table.RowCount = 2;
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 350F));
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_table.Size = new System.Drawing.Size(1220, 800);
            this.m_table.TabIndex = 0;
            // 
            // m_sketchPad
            // 
            this.m_sketchPad.ActiveStrokeCount = -1;
            this.m_sketchPad.ClearStrokeEachTime = false;
            this.m_sketchPad.ComboBoxIndex = 0;
            this.m_sketchPad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_sketchPad.DrawAnalysisSpectralHoriLine = true;
            this.m_sketchPad.InitialSketchPadSize = new System.Drawing.Size(899, 374);
            this.m_sketchPad.Location = new System.Drawing.Point(0, 353);
            this.m_sketchPad.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.m_sketchPad.Name = "m_sketchPad";
            this.m_sketchPad.NoNeedSenselRealTimeStrokeDrawing = false;
            this.m_sketchPad.NoStrokesText = null;
            this.m_sketchPad.NumericUpDownEnabled = true;
            this.m_sketchPad.Size = new System.Drawing.Size(667, 447);
            this.m_sketchPad.SketchPadBackgroundImage = null;
            this.m_sketchPad.SketchPadBakColor = System.Drawing.Color.White;
            this.m_sketchPad.TabIndex = 0;
            this.m_sketchPad.VisibleBackgroundSelector = true;
            this.m_sketchPad.VisibleColorButton = true;
            this.m_sketchPad.VisibleComboBox = true;
            this.m_sketchPad.VisibleEnvelopeCheckBox = true;
            this.m_sketchPad.VisibleNumericUpDowns = true;
            this.m_sketchPad.VisiblePanCheckBox = true;
            this.m_sketchPad.VisiblePlayButton = true;
            this.m_sketchPad.VisiblePressureCheckBox = true;
            // 
            // m_pnlColumn1
            // 
            this.m_table.SetColumnSpan(this.m_pnlColumn1, 3);
            this.m_pnlColumn1.Controls.Add(this.m_tableMaterials);
            this.m_pnlColumn1.Controls.Add(this.m_pnlTabs);
            this.m_pnlColumn1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlColumn1.Location = new System.Drawing.Point(0, 1);
            this.m_pnlColumn1.Margin = new System.Windows.Forms.Padding(0, 1, 0, 3);
            this.m_pnlColumn1.Name = "m_pnlColumn1";
            this.m_pnlColumn1.Padding = new System.Windows.Forms.Padding(1);
            this.m_pnlColumn1.Size = new System.Drawing.Size(1220, 346);
            this.m_pnlColumn1.TabIndex = 0;
            // 
            // m_tableMaterials
            // 
            this.m_tableMaterials.ColumnCount = 2;
            this.m_tableMaterials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableMaterials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
            this.m_tableMaterials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tableMaterials.Controls.Add(this.m_flowLeft, 1, 0);
            this.m_tableMaterials.Controls.Add(this.m_pnlNumberOfObjects, 0, 0);
            this.m_tableMaterials.Controls.Add(this.gameSynthDoubleBufferedPanel1, 0, 1);
            this.m_tableMaterials.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tableMaterials.Location = new System.Drawing.Point(1, 21);
            this.m_tableMaterials.Name = "m_tableMaterials";
            this.m_tableMaterials.RowCount = 2;
            this.m_tableMaterials.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableMaterials.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableMaterials.Size = new System.Drawing.Size(1218, 324);
            this.m_tableMaterials.TabIndex = 1;
            // 
            // gameSynthDoubleBufferedPanel1
            // 
            this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_lblSizeOfObjects);
            this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_utilsPanelSizeOfObjects);
            this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_btnSizeOfObjectsAll);
            this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_envSizeOfObjects);
            this.gameSynthDoubleBufferedPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gameSynthDoubleBufferedPanel1.Location = new System.Drawing.Point(0, 162);
            this.gameSynthDoubleBufferedPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.gameSynthDoubleBufferedPanel1.Name = "gameSynthDoubleBufferedPanel1";
            this.gameSynthDoubleBufferedPanel1.Size = new System.Drawing.Size(968, 162);
            this.gameSynthDoubleBufferedPanel1.TabIndex = 1;
            // 
            // m_lblSizeOfObjects
            // 
            this.m_lblSizeOfObjects.Location = new System.Drawing.Point(3, 0);
            this.m_lblSizeOfObjects.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_lblSizeOfObjects.Name = "m_lblSizeOfObjects";
            this.m_lblSizeOfObjects.Size = new System.Drawing.Size(85, 19);
            this.m_lblSizeOfObjects.TabIndex = 0;
            this.m_lblSizeOfObjects.Text = "Size of objects";
            this.m_lblSizeOfObjects.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_utilsPanelSizeOfObjects
            // 
            this.m_utilsPanelSizeOfObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_utilsPanelSizeOfObjects.AutoSize = true;
            this.m_utilsPanelSizeOfObjects.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_utilsPanelSizeOfObjects.ButtonAlign = true;
            this.m_utilsPanelSizeOfObjects.ButtonBand = true;
            this.m_utilsPanelSizeOfObjects.ButtonClear = true;
            this.m_utilsPanelSizeOfObjects.ButtonDown = true;
            this.m_utilsPanelSizeOfObjects.ButtonFlipX = true;
            this.m_utilsPanelSizeOfObjects.ButtonFlipY = true;
            this.m_utilsPanelSizeOfObjects.ButtonLeft = true;
            this.m_utilsPanelSizeOfObjects.ButtonMinus = false;
            this.m_utilsPanelSizeOfObjects.ButtonPlay = false;
            this.m_utilsPanelSizeOfObjects.ButtonPlus = false;
            this.m_utilsPanelSizeOfObjects.ButtonRandom = true;
            this.m_utilsPanelSizeOfObjects.ButtonRight = true;
            this.m_utilsPanelSizeOfObjects.ButtonUp = true;
            this.m_utilsPanelSizeOfObjects.Location = new System.Drawing.Point(0, 127);
            this.m_utilsPanelSizeOfObjects.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.m_utilsPanelSizeOfObjects.Name = "m_utilsPanelSizeOfObjects";
            this.m_utilsPanelSizeOfObjects.Size = new System.Drawing.Size(280, 32);
            this.m_utilsPanelSizeOfObjects.TabIndex = 3;
            // 
            // m_btnSizeOfObjectsAll
            // 
            this.m_btnSizeOfObjectsAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSizeOfObjectsAll.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnSizeOfObjectsAll.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnSizeOfObjectsAll.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_All_Disabled;
            this.m_btnSizeOfObjectsAll.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_All_Hot;
            this.m_btnSizeOfObjectsAll.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_All_Normal;
            this.m_btnSizeOfObjectsAll.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_All_Pressed;
            this.m_btnSizeOfObjectsAll.Image = global::GameSynth.Properties.Resources.GSBTN_All_Normal;
            this.m_btnSizeOfObjectsAll.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnSizeOfObjectsAll.Location = new System.Drawing.Point(900, 0);
            this.m_btnSizeOfObjectsAll.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_btnSizeOfObjectsAll.Name = "m_btnSizeOfObjectsAll";
            this.m_btnSizeOfObjectsAll.Size = new System.Drawing.Size(65, 19);
            this.m_btnSizeOfObjectsAll.TabIndex = 1;
            this.m_btnSizeOfObjectsAll.Text = "gameSynthButton1";
            this.m_btnSizeOfObjectsAll.UseVisualStyleBackColor = true;
            // 
            // m_envSizeOfObjects
            // 
            this.m_envSizeOfObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_envSizeOfObjects.DrawCustomBorder = true;
            this.m_envSizeOfObjects.Filled = true;
            this.m_envSizeOfObjects.GridHorizontalLineCount = ((uint)(10u));
            this.m_envSizeOfObjects.GridVerticalLineCount = ((uint)(10u));
            lineVisualSettings1.Color = System.Drawing.Color.Black;
            lineVisualSettings1.FillAlpha = 128;
            lineVisualSettings1.FillColor = System.Drawing.Color.Black;
            lineVisualSettings1.Width = 1F;
            this.m_envSizeOfObjects.LineVisual = lineVisualSettings1;
            this.m_envSizeOfObjects.Location = new System.Drawing.Point(3, 25);
            multiSelectionRectangleVisualSettings1.EdgeColor = System.Drawing.Color.Black;
            multiSelectionRectangleVisualSettings1.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            multiSelectionRectangleVisualSettings1.EdgeWidth = 1F;
            multiSelectionRectangleVisualSettings1.FillAlpha = 128;
            multiSelectionRectangleVisualSettings1.FillColor = System.Drawing.Color.White;
            this.m_envSizeOfObjects.MultiSelectionRectangleVisual = multiSelectionRectangleVisualSettings1;
            this.m_envSizeOfObjects.Name = "m_envSizeOfObjects";
            this.m_envSizeOfObjects.NodePositionAddValueForKeybordMove = 0.01F;
            nodeVisualSettings1.EdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.EdgeWidth = 1F;
            nodeVisualSettings1.FillColor = System.Drawing.Color.White;
            nodeVisualSettings1.HotEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.HotFillColor = System.Drawing.Color.White;
            nodeVisualSettings1.MovingEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.MovingFillColor = System.Drawing.Color.White;
            nodeVisualSettings1.MultiSelectedEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.MultiSelectedFillColor = System.Drawing.Color.White;
            nodeVisualSettings1.Radius = 1F;
            this.m_envSizeOfObjects.NodeVisual = nodeVisualSettings1;
            this.m_envSizeOfObjects.PointArray = new System.Drawing.PointF[] {
                ((System.Drawing.PointF)(resources.GetObject("m_envSizeOfObjects.PointArray"))),
                ((System.Drawing.PointF)(resources.GetObject("m_envSizeOfObjects.PointArray1")))};
            this.m_envSizeOfObjects.ShiftXPositionValue = 0.001F;
            this.m_envSizeOfObjects.ShiftYPositionValue = 0.001F;
            this.m_envSizeOfObjects.Size = new System.Drawing.Size(962, 99);
            this.m_envSizeOfObjects.TabIndex = 2;
            this.m_envSizeOfObjects.UserCanChangeNodeNum = true;
            // 
            // m_flowLeft
            // 
            this.m_flowLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_flowLeft.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.m_flowLeft.Location = new System.Drawing.Point(968, 0);
            this.m_flowLeft.Margin = new System.Windows.Forms.Padding(0);
            this.m_flowLeft.Name = "m_flowLeft";
            this.m_tableMaterials.SetRowSpan(this.m_flowLeft, 2);
            this.m_flowLeft.Size = new System.Drawing.Size(250, 324);
            this.m_flowLeft.TabIndex = 2;
            // 
            // m_pnlNumberOfObjects
            // 
            this.m_pnlNumberOfObjects.Controls.Add(this.m_lblNumberOfObjects);
            this.m_pnlNumberOfObjects.Controls.Add(this.m_btnNumberOfObjectsAll);
            this.m_pnlNumberOfObjects.Controls.Add(this.m_envNumberOfObjects);
            this.m_pnlNumberOfObjects.Controls.Add(this.m_utilsPanelNumberOfObjects);
            this.m_pnlNumberOfObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlNumberOfObjects.Location = new System.Drawing.Point(0, 0);
            this.m_pnlNumberOfObjects.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlNumberOfObjects.Name = "m_pnlNumberOfObjects";
            this.m_pnlNumberOfObjects.Size = new System.Drawing.Size(968, 162);
            this.m_pnlNumberOfObjects.TabIndex = 0;
            // 
            // m_lblNumberOfObjects
            // 
            this.m_lblNumberOfObjects.Location = new System.Drawing.Point(3, 0);
            this.m_lblNumberOfObjects.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_lblNumberOfObjects.Name = "m_lblNumberOfObjects";
            this.m_lblNumberOfObjects.Size = new System.Drawing.Size(106, 19);
            this.m_lblNumberOfObjects.TabIndex = 0;
            this.m_lblNumberOfObjects.Text = "Number of objects";
            this.m_lblNumberOfObjects.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_btnNumberOfObjectsAll
            // 
            this.m_btnNumberOfObjectsAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnNumberOfObjectsAll.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnNumberOfObjectsAll.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnNumberOfObjectsAll.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_All_Disabled;
            this.m_btnNumberOfObjectsAll.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_All_Hot;
            this.m_btnNumberOfObjectsAll.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_All_Normal;
            this.m_btnNumberOfObjectsAll.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_All_Pressed;
            this.m_btnNumberOfObjectsAll.Image = global::GameSynth.Properties.Resources.GSBTN_All_Normal;
            this.m_btnNumberOfObjectsAll.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnNumberOfObjectsAll.Location = new System.Drawing.Point(900, 0);
            this.m_btnNumberOfObjectsAll.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_btnNumberOfObjectsAll.Name = "m_btnNumberOfObjectsAll";
            this.m_btnNumberOfObjectsAll.Size = new System.Drawing.Size(65, 19);
            this.m_btnNumberOfObjectsAll.TabIndex = 1;
            this.m_btnNumberOfObjectsAll.Text = "gameSynthButton1";
            this.m_btnNumberOfObjectsAll.UseVisualStyleBackColor = true;
            // 
            // m_envNumberOfObjects
            // 
            this.m_envNumberOfObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_envNumberOfObjects.DrawCustomBorder = true;
            this.m_envNumberOfObjects.Filled = true;
            this.m_envNumberOfObjects.GridHorizontalLineCount = ((uint)(10u));
            this.m_envNumberOfObjects.GridVerticalLineCount = ((uint)(10u));
            lineVisualSettings2.Color = System.Drawing.Color.Black;
            lineVisualSettings2.FillAlpha = 128;
            lineVisualSettings2.FillColor = System.Drawing.Color.Black;
            lineVisualSettings2.Width = 1F;
            this.m_envNumberOfObjects.LineVisual = lineVisualSettings2;
            this.m_envNumberOfObjects.Location = new System.Drawing.Point(2, 25);
            multiSelectionRectangleVisualSettings2.EdgeColor = System.Drawing.Color.Black;
            multiSelectionRectangleVisualSettings2.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            multiSelectionRectangleVisualSettings2.EdgeWidth = 1F;
            multiSelectionRectangleVisualSettings2.FillAlpha = 128;
            multiSelectionRectangleVisualSettings2.FillColor = System.Drawing.Color.White;
            this.m_envNumberOfObjects.MultiSelectionRectangleVisual = multiSelectionRectangleVisualSettings2;
            this.m_envNumberOfObjects.Name = "m_envNumberOfObjects";
            this.m_envNumberOfObjects.NodePositionAddValueForKeybordMove = 0.01F;
            nodeVisualSettings2.EdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings2.EdgeWidth = 1F;
            nodeVisualSettings2.FillColor = System.Drawing.Color.White;
            nodeVisualSettings2.HotEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings2.HotFillColor = System.Drawing.Color.White;
            nodeVisualSettings2.MovingEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings2.MovingFillColor = System.Drawing.Color.White;
            nodeVisualSettings2.MultiSelectedEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings2.MultiSelectedFillColor = System.Drawing.Color.White;
            nodeVisualSettings2.Radius = 1F;
            this.m_envNumberOfObjects.NodeVisual = nodeVisualSettings2;
            this.m_envNumberOfObjects.PointArray = new System.Drawing.PointF[] {
                ((System.Drawing.PointF)(resources.GetObject("m_envNumberOfObjects.PointArray"))),
                ((System.Drawing.PointF)(resources.GetObject("m_envNumberOfObjects.PointArray1")))};
            this.m_envNumberOfObjects.ShiftXPositionValue = 0.001F;
            this.m_envNumberOfObjects.ShiftYPositionValue = 0.001F;
            this.m_envNumberOfObjects.Size = new System.Drawing.Size(963, 99);
            this.m_envNumberOfObjects.TabIndex = 2;
            this.m_envNumberOfObjects.UserCanChangeNodeNum = true;
            // 
            // m_utilsPanelNumberOfObjects
            // 
            this.m_utilsPanelNumberOfObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_utilsPanelNumberOfObjects.AutoSize = true;
            this.m_utilsPanelNumberOfObjects.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_utilsPanelNumberOfObjects.ButtonAlign = true;
            this.m_utilsPanelNumberOfObjects.ButtonBand = true;
            this.m_utilsPanelNumberOfObjects.ButtonClear = true;
            this.m_utilsPanelNumberOfObjects.ButtonDown = true;
            this.m_utilsPanelNumberOfObjects.ButtonFlipX = true;
            this.m_utilsPanelNumberOfObjects.ButtonFlipY = true;
            this.m_utilsPanelNumberOfObjects.ButtonLeft = true;
            this.m_utilsPanelNumberOfObjects.ButtonMinus = false;
            this.m_utilsPanelNumberOfObjects.ButtonPlay = false;
            this.m_utilsPanelNumberOfObjects.ButtonPlus = false;
            this.m_utilsPanelNumberOfObjects.ButtonRandom = true;
            this.m_utilsPanelNumberOfObjects.ButtonRight = true;
            this.m_utilsPanelNumberOfObjects.ButtonUp = true;
            this.m_utilsPanelNumberOfObjects.Location = new System.Drawing.Point(0, 127);
            this.m_utilsPanelNumberOfObjects.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.m_utilsPanelNumberOfObjects.Name = "m_utilsPanelNumberOfObjects";
            this.m_utilsPanelNumberOfObjects.Size = new System.Drawing.Size(280, 32);
            this.m_utilsPanelNumberOfObjects.TabIndex = 3;
            // 
            // m_pnlTabs
            // 
            this.m_pnlTabs.Controls.Add(this.m_radioRock);
            this.m_pnlTabs.Controls.Add(this.m_radioGlass);
            this.m_pnlTabs.Controls.Add(this.m_radioWood);
            this.m_pnlTabs.Controls.Add(this.m_radioMetal);
            this.m_pnlTabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlTabs.Location = new System.Drawing.Point(1, 1);
            this.m_pnlTabs.Name = "m_pnlTabs";
            this.m_pnlTabs.Size = new System.Drawing.Size(1218, 20);
            this.m_pnlTabs.TabIndex = 0;
            // 
            // m_radioRock
            // 
            this.m_radioRock.AutoSize = true;
            this.m_radioRock.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_radioRock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_radioRock.Location = new System.Drawing.Point(166, 0);
            this.m_radioRock.Name = "m_radioRock";
            this.m_radioRock.Size = new System.Drawing.Size(49, 20);
            this.m_radioRock.TabIndex = 3;
            this.m_radioRock.TabStop = true;
            this.m_radioRock.Text = "Rock";
            this.m_radioRock.UseVisualStyleBackColor = true;
            // 
            // m_radioGlass
            // 
            this.m_radioGlass.AutoSize = true;
            this.m_radioGlass.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_radioGlass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_radioGlass.Location = new System.Drawing.Point(111, 0);
            this.m_radioGlass.Name = "m_radioGlass";
            this.m_radioGlass.Size = new System.Drawing.Size(55, 20);
            this.m_radioGlass.TabIndex = 2;
            this.m_radioGlass.TabStop = true;
            this.m_radioGlass.Text = "Glass";
            this.m_radioGlass.UseVisualStyleBackColor = true;
            // 
            // m_radioWood
            // 
            this.m_radioWood.AutoSize = true;
            this.m_radioWood.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_radioWood.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_radioWood.Location = new System.Drawing.Point(56, 0);
            this.m_radioWood.Name = "m_radioWood";
            this.m_radioWood.Size = new System.Drawing.Size(55, 20);
            this.m_radioWood.TabIndex = 1;
            this.m_radioWood.TabStop = true;
            this.m_radioWood.Text = "Wood";
            this.m_radioWood.UseVisualStyleBackColor = true;
            // 
            // m_radioMetal
            // 
            this.m_radioMetal.AutoSize = true;
            this.m_radioMetal.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_radioMetal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_radioMetal.Location = new System.Drawing.Point(0, 0);
            this.m_radioMetal.Name = "m_radioMetal";
            this.m_radioMetal.Size = new System.Drawing.Size(56, 20);
            this.m_radioMetal.TabIndex = 0;
            this.m_radioMetal.TabStop = true;
            this.m_radioMetal.Text = "Metal";
            this.m_radioMetal.UseVisualStyleBackColor = true;
            // 
            // m_flowEffects
            // 
            this.m_flowEffects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_flowEffects.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.m_flowEffects.Location = new System.Drawing.Point(973, 353);
            this.m_flowEffects.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.m_flowEffects.Name = "m_flowEffects";
            this.m_flowEffects.Size = new System.Drawing.Size(247, 447);
            this.m_flowEffects.TabIndex = 5;
            // 
            // m_flowMainEvenelopeAndDuration
            // 
            this.m_flowMainEvenelopeAndDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_flowMainEvenelopeAndDuration.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.m_flowMainEvenelopeAndDuration.Location = new System.Drawing.Point(0, 261);
            this.m_flowMainEvenelopeAndDuration.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.m_flowMainEvenelopeAndDuration.Name = "m_flowMainEvenelopeAndDuration";
            this.m_flowMainEvenelopeAndDuration.Size = new System.Drawing.Size(294, 186);
            this.m_flowMainEvenelopeAndDuration.TabIndex = 10;
            // 
            // m_lblMainEnvelope
            // 
            this.m_lblMainEnvelope.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblMainEnvelope.Location = new System.Drawing.Point(0, 0);
            this.m_lblMainEnvelope.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblMainEnvelope.Name = "m_lblMainEnvelope";
            this.m_lblMainEnvelope.Size = new System.Drawing.Size(294, 14);
            this.m_lblMainEnvelope.TabIndex = 0;
            this.m_lblMainEnvelope.Text = "Main Envelope";
            this.m_lblMainEnvelope.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_envMain
            // 
            this.m_envMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_envMain.DrawCustomBorder = true;
            this.m_envMain.Filled = true;
            this.m_envMain.GridHorizontalLineCount = ((uint)(10u));
            this.m_envMain.GridVerticalLineCount = ((uint)(10u));
            lineVisualSettings3.Color = System.Drawing.Color.Black;
            lineVisualSettings3.FillAlpha = 128;
            lineVisualSettings3.FillColor = System.Drawing.Color.Black;
            lineVisualSettings3.Width = 1F;
            this.m_envMain.LineVisual = lineVisualSettings3;
            this.m_envMain.Location = new System.Drawing.Point(0, 20);
            this.m_envMain.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            multiSelectionRectangleVisualSettings3.EdgeColor = System.Drawing.Color.Black;
            multiSelectionRectangleVisualSettings3.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            multiSelectionRectangleVisualSettings3.EdgeWidth = 1F;
            multiSelectionRectangleVisualSettings3.FillAlpha = 128;
            multiSelectionRectangleVisualSettings3.FillColor = System.Drawing.Color.White;
            this.m_envMain.MultiSelectionRectangleVisual = multiSelectionRectangleVisualSettings3;
            this.m_envMain.Name = "m_envMain";
            this.m_envMain.NodePositionAddValueForKeybordMove = 0.01F;
            nodeVisualSettings3.EdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings3.EdgeWidth = 1F;
            nodeVisualSettings3.FillColor = System.Drawing.Color.White;
            nodeVisualSettings3.HotEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings3.HotFillColor = System.Drawing.Color.White;
            nodeVisualSettings3.MovingEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings3.MovingFillColor = System.Drawing.Color.White;
            nodeVisualSettings3.MultiSelectedEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings3.MultiSelectedFillColor = System.Drawing.Color.White;
            nodeVisualSettings3.Radius = 1F;
            this.m_envMain.NodeVisual = nodeVisualSettings3;
            this.m_envMain.PointArray = new System.Drawing.PointF[] {
                ((System.Drawing.PointF)(resources.GetObject("m_envMain.PointArray"))),
                ((System.Drawing.PointF)(resources.GetObject("m_envMain.PointArray1")))};
            this.m_envMain.ShiftXPositionValue = 0.001F;
            this.m_envMain.ShiftYPositionValue = 0.001F;
            this.m_envMain.Size = new System.Drawing.Size(294, 200);
            this.m_envMain.TabIndex = 2;
            this.m_envMain.UserCanChangeNodeNum = true;
            // 
            // m_utilsPanelMainEnvelope
            // 
            this.m_utilsPanelMainEnvelope.AutoSize = true;
            this.m_utilsPanelMainEnvelope.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_utilsPanelMainEnvelope.ButtonAlign = true;
            this.m_utilsPanelMainEnvelope.ButtonBand = true;
            this.m_utilsPanelMainEnvelope.ButtonClear = true;
            this.m_utilsPanelMainEnvelope.ButtonDown = true;
            this.m_utilsPanelMainEnvelope.ButtonFlipX = true;
            this.m_utilsPanelMainEnvelope.ButtonFlipY = true;
            this.m_utilsPanelMainEnvelope.ButtonLeft = true;
            this.m_utilsPanelMainEnvelope.ButtonMinus = false;
            this.m_utilsPanelMainEnvelope.ButtonPlay = false;
            this.m_utilsPanelMainEnvelope.ButtonPlus = false;
            this.m_utilsPanelMainEnvelope.ButtonRandom = true;
            this.m_utilsPanelMainEnvelope.ButtonRight = true;
            this.m_utilsPanelMainEnvelope.ButtonUp = true;
            this.m_utilsPanelMainEnvelope.Location = new System.Drawing.Point(0, 223);
            this.m_utilsPanelMainEnvelope.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.m_utilsPanelMainEnvelope.Name = "m_utilsPanelMainEnvelope";
            this.m_utilsPanelMainEnvelope.Size = new System.Drawing.Size(280, 32);
            this.m_utilsPanelMainEnvelope.TabIndex = 3;
            // 
            // doubleBufferedTableLayout2
            // 
            this.doubleBufferedTableLayout2.ColumnCount = 3;
            this.doubleBufferedTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.doubleBufferedTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.doubleBufferedTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
            this.doubleBufferedTableLayout2.Location = new System.Drawing.Point(327, 52);
            this.doubleBufferedTableLayout2.Name = "doubleBufferedTableLayout2";
            this.doubleBufferedTableLayout2.RowCount = 1;
            this.doubleBufferedTableLayout2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.doubleBufferedTableLayout2.Size = new System.Drawing.Size(862, 488);
            this.doubleBufferedTableLayout2.TabIndex = 10;
            // 
            // gameSynthDoubleBufferedPanel2
            // 
            this.gameSynthDoubleBufferedPanel2.Controls.Add(this.m_flowMainEvenelopeAndDuration);
            this.gameSynthDoubleBufferedPanel2.Controls.Add(this.m_utilsPanelMainEnvelope);
            this.gameSynthDoubleBufferedPanel2.Controls.Add(this.m_envMain);
            this.gameSynthDoubleBufferedPanel2.Controls.Add(this.m_lblMainEnvelope);
            this.gameSynthDoubleBufferedPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gameSynthDoubleBufferedPanel2.Location = new System.Drawing.Point(673, 353);
            this.gameSynthDoubleBufferedPanel2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.gameSynthDoubleBufferedPanel2.Name = "gameSynthDoubleBufferedPanel2";
            this.gameSynthDoubleBufferedPanel2.Size = new System.Drawing.Size(294, 447);
            this.gameSynthDoubleBufferedPanel2.TabIndex = 1;
            // 
            // DebrisEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.Controls.Add(this.m_table);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MinimumSize = new System.Drawing.Size(1220, 800);
            this.Name = "DebrisEditor";
            this.Size = new System.Drawing.Size(1220, 800);
            this.m_table.ResumeLayout(false);
            this.m_pnlColumn1.ResumeLayout(false);
            this.m_tableMaterials.ResumeLayout(false);
            this.gameSynthDoubleBufferedPanel1.ResumeLayout(false);
            this.gameSynthDoubleBufferedPanel1.PerformLayout();
            this.m_pnlNumberOfObjects.ResumeLayout(false);
            this.m_pnlNumberOfObjects.PerformLayout();
            this.m_pnlTabs.ResumeLayout(false);
            this.m_pnlTabs.PerformLayout();
            this.gameSynthDoubleBufferedPanel2.ResumeLayout(false);
            this.gameSynthDoubleBufferedPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Root layout of three columns (flexible sketch pad, 300-pixel main envelope, 250-pixel
        /// effects) and two rows (350-pixel material area on top, the rest below).
        /// </summary>
        private TableLayoutPanel m_table;
        private GameSynthDoubleBufferedPanel m_pnlColumn1;
        private GameSynthDoubleBufferedPanel m_pnlTabs;
        private RadioButton m_radioRock;
        private RadioButton m_radioGlass;
        private RadioButton m_radioWood;
        private RadioButton m_radioMetal;
        /// <summary>
        /// Material area table: the two material envelopes stacked on the left, and the 250-pixel
        /// m_flowLeft on the right spanning both rows.
        /// </summary>
        private DoubleBufferedTableLayout m_tableMaterials;
        private GameSynthDoubleBufferedPanel m_pnlNumberOfObjects;
        private GameSynthButton m_btnNumberOfObjectsAll;
        private EnvelopePanel m_envNumberOfObjects;
        #endregion

        #region Internal Controls

        private GraphUtilityPanel m_utilsPanelNumberOfObjects;
        private GraphUtilityPanel m_utilsPanelSizeOfObjects;
        private EnvelopePanel m_envSizeOfObjects;
        private GameSynthButton m_btnSizeOfObjectsAll;
        private Label m_lblSizeOfObjects;
        private Label m_lblNumberOfObjects;
        /// <summary>
        /// Top-down list that holds the current tab's material-specific controls and is refilled on
        /// each tab change.
        /// </summary>
        private FlowLayoutPanel m_flowLeft;
        private Label m_lblMainEnvelope;
        private EnvelopePanel m_envMain;
        private GraphUtilityPanel m_utilsPanelMainEnvelope;
        private FlowLayoutPanel m_flowEffects;
        /// <summary>
        /// Hosts the stroke modulation strip added in AddModulationDestinationSectionToSketchPad
        /// and is double-buffered by SetupFlowLayoutPanels.
        /// </summary>
        private SketchPadControl m_sketchPad;
        /// <summary>
        /// Holds the Duration and Debris Pan controls below the main envelope.
        /// </summary>
        private FlowLayoutPanel m_flowMainEvenelopeAndDuration;
        private DoubleBufferedTableLayout doubleBufferedTableLayout2;
        private GameSynthDoubleBufferedPanel gameSynthDoubleBufferedPanel1;
        private GameSynthDoubleBufferedPanel gameSynthDoubleBufferedPanel2;

        #endregion
    }
}
