/*
 * Provides the editor for retro patches: a 3×2 grid of tab-group panels (oscillator/arpeggiator,
 * filter, LFO, envelope, range) plus a sketch pad, with one control per patch parameter.
 * InitializeParameters creates those controls and sorts them by full parameter name into per-tab
 * lists, and the tab CheckedChanged handlers swap the matching list into each panel. Edits write
 * back to Globals.Patch through handlers that look the control up in m_allParameterDic. They also
 * raise the shared m_bUpdateCurveValue flag, so the next graph paint re-reads waveform, LFO or
 * filter values sized to its panel width. Arpeggiator bars are painted and edited directly with
 * the mouse, writing into "Arp Note Values". Playback pushes sketch pad curves into the patch,
 * initializes it, plays it and listens for the playing state to reset the play buttons.
 */
namespace GameSynth
{
    #region using
    //--------------------------------------------------------------------
    // using句
    //--------------------------------------------------------------------
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using GameSynth.Controls;
    using GameSynth.Properties;
    using PortAudioSharp;
    using System.Drawing.Imaging;
    using System.Linq;
    using GameSynth.Controls.Editor;

    using SketchPadCtrl = GameSynth.Controls.SketchPadControl;
    using System.ComponentModel;
    using System.Drawing.Drawing2D;
    using GameSynth.Data;

    using GameSynth.Controls.Editor.HelperControl;
    #endregion

    /// <summary>
    /// レトロ楽器エディター
    /// </summary>
    public class RetroEditor : EditorBase
    {
        /// <summary>
        /// Radio button used as a tab header: it paints the base tab image, then its text centred
        /// over the whole button, and optionally a black line down its left edge.
        /// </summary>
        private class RetroTabButton : GameSynthRadioButton
        {
            /// <summary>
            /// Set by GetTabButton only for the "Osc 1", "LFO 1", "Filter 1" and "Envelope 1" tabs.
            /// </summary>
            public bool DrawLeftVerticalLine { get; set; }
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                // The left line is left out while the button has focus.
                if (this.DrawLeftVerticalLine && !this.Focused)
                {
                    e.Graphics.DrawLine(Pens.Black, 0, 0, 0, this.Height);
                }
                // Text is drawn after base.OnPaint so it lands on top of the tab image.
                TextRenderer.DrawText(e.Graphics,
                                      this.Text, this.Font,
                                      new Rectangle(Point.Empty, this.Size),
                                      this.ForeColor,
                                      TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
        private enum TabImageState { Checked = 0, UncheckedNormal = 1, UncheckedHot = 2, UncheckedPressed = 3, }
        /// <summary>
        /// Alpha used with the theme colour for the translucent fills under curves (DrawLines) and
        /// between an arpeggiator bar's value and the centre line.
        /// </summary>
        private const int TRANSPARENT_COLOR_ALPHA = 20;
        //retroパッチのテーマカラーに使用する色は以下の色で固定しておく
        // (LightGray, Coral, GreenYellow) から選ぶこと
        private static readonly Color RETRO_THEMA_COLOR = Color.GreenYellow;
        /// <summary>
        /// Maps each oscillator tab button to its label ("Arp", "Osc 2", "Osc 1"); the label, not
        /// the button, decides which parameter list the tab shows.
        /// </summary>
        private Dictionary<GameSynthRadioButton, string> m_dicOscTabs;  //オシレータ用
        /// <summary>
        /// Controls for "Osc1 Shape"/"Osc1 Pitch" and "Osc2 Shape"/"Osc2 Pitch", built in
        /// InitializeParameters and swapped into the oscillator panel by radioOsc_CheckedChanged.
        /// </summary>
        private List<Control> m_listOsc1Params;
        private List<Control> m_listOsc2Params;
        /// <summary>
        /// The "Osc Mode" control, shown under both Osc tabs; radioOsc_CheckedChanged casts it to
        /// GameSynthRandomComboBoxPanel, so the parameter is expected to carry exactly the Random
        /// flag.
        /// </summary>
        private Control m_cmbOscMode;
        /// <summary>
        /// Keys are combo item texts of the mode box, values the control to show while that mode is
        /// selected.
        /// </summary>
        private Dictionary<string, Control> m_dicOscModeControls; //"mix"など。
        /// <summary>
        /// The mode control currently in the oscillator panel, handed back as the "old" control on
        /// the next mode change so it gets swapped out; null when the selected mode has no control.
        /// </summary>
        private Control m_ctrlOldOscModeParameter;  //Dictionary<string, Control> m_dicOscModeControlsから取得してきたコントロールに
        /// <summary>
        /// 0 while "Osc 1" is shown, 1 for "Osc 2"; passed to GetWaveform so the graph shows the
        /// selected oscillator.
        /// </summary>
        private int m_idxOsc;                       //入れ替え時はABパラメーターインデックスを格納
        private List<Control> m_listArpParams;  //アルペジエータ用
        /// <summary>
        /// Decides whether the oscillator graph paints the waveform or the arpeggiator bars, and
        /// gates mouse editing and the preset context menu.
        /// </summary>
        private bool m_bArpeggiator;            //アルペジエータかどうかのフラグ
        /// <summary>
        /// Written by UpdateApeggiatorNoteValue on hover and cleared by oscGraph_MouseLeave;
        /// DrawArpeggiatorNotes highlights this bar and shows its value indicator.
        /// </summary>
        private int m_idxArpNoteBarContainCursor = -1;  //マウスカーソルが乗ってるバーのインデックス。無い場合は-1
        private Dictionary<GameSynthRadioButton, string> m_dicLfoTabs;  //LFO用
        private List<Control> m_listLfo1Params;
        private List<Control> m_listLfo2Params;
        /// <summary>
        /// 0 for "LFO 1", 1 for "LFO 2"; passed to GetLFOShape.
        /// </summary>
        private int m_idxLfo;                       //ABインデックスを格納
        private Dictionary<GameSynthRadioButton, string> m_dicFilterTabs;   //フィルター用
        private List<Control> m_listFilter1Parmas;
        private List<Control> m_listFilter2Params;
        /// <summary>
        /// 0 for "Filter 1", 1 for "Filter 2"; passed to GetFilterResponse.
        /// </summary>
        private int m_idxFilter;                    //ABインデックスを格納
        private Dictionary<GameSynthRadioButton, string> m_dicEnvelopeTabs; //エンベロープ用
        private RetroEnvelopePanel m_envelopePanel;
        /// <summary>
        /// Enabled only while "Arp Mode" is non-zero (CheckEnableGetDurationFromArpButton).
        /// </summary>
        private GameSynthButton m_btnDurationFromArp;   //アルペジエータのバー数からDurationをとりたい場合はコレ
        private RetroRangePanel m_rangePanel;   //Gain/Saturator/BitCrush パラメーター格納
        private List<RetroTabGroupePanel> m_listTabGroupePanels;
        private IPlayButtonControl m_playButton;
        /// <summary>
        /// One flag shared by the oscillator, LFO and filter paint handlers: whichever paints first
        /// while it is set re-reads its own curve and clears it, the others keep their cached
        /// arrays until a resize or reset refetches them.
        /// </summary>
        private bool m_bUpdateCurveValue;   //Trueならオシレー波形値を取り直そうね
        /// <summary>
        /// The three curve caches hold one value per pixel column of their graph panel, so they are
        /// rebuilt whenever the panel width changes (OnSizeChanged).
        /// </summary>
        private float[] m_arryLfoCurveValues;
        private float[] m_arryFilterCurveValues;
        private float[] m_arryOscilatorCurveValues;
        /// <summary>
        /// Preset menu for the arpeggiator graph; its Opening handler cancels it unless the Arp tab
        /// is active.
        /// </summary>
        private NewGameSynthContextMenuStrip m_cmsArpeggiator;  //アルペジエータプリセットメニュー
        //コンストラクタ内で誘発されるイベントほか対策
        private bool m_bPassedConstruction;

        private IContainer components;
        private TableLayoutPanel m_tableLayoutPanel;
        private SketchPadControl m_sketchPad;
        /// <summary>
        /// The five tab-group panels are placed in the grid by InitializeComponent; the Setup
        /// methods add their tabs and centre contents.
        /// </summary>
        private RetroTabGroupePanel m_rtgpOscillator;
        private RetroTabGroupePanel m_rtgpLfo;
        private RetroTabGroupePanel m_rtgpEnvelope;
        private RetroTabGroupePanel m_rtgpFilter;
        private RetroTabGroupePanel m_rtgpRange;

        //---------------------------
        // コンストラクタ
        //---------------------------
        public RetroEditor()
        {
            // Must come first: the Setup methods below add tabs and centre contents into panels
            // that InitializeComponent creates.
            InitializeComponent();
            this.DoubleBuffered = true;

            // Only tabs and centre graphs are built here; parameter controls come later from
            // InitializeParameters, which also checks the first tab of each group.
            SetupOscillatorArea();
            SetupLfoArea();
            SetupFilterArea();
            SetupEnvelopeArea();
            SetupRangeArea();

            // Panels searched by RefreshRtgpCenterControl for the one holding an edited control:
            // oscillator (at two positions), filter and LFO; a control on any other panel triggers
            // no graph refresh.
            m_listTabGroupePanels = new List<RetroTabGroupePanel>()
            {
                m_rtgpOscillator,
                m_rtgpFilter,
                m_rtgpLfo,
                m_rtgpOscillator,
            };
            // Set last so OnSizeChanged raised during construction (InitializeComponent sets Size)
            // does not fetch curves before the panels have their centre graphs.
            m_bPassedConstruction = true;
        }
        protected override void OnLoad(EventArgs e)
        {
            // The sketch pad is configured before base.OnLoad runs.
            SetupSketchPad();
            base.OnLoad(e);
            // Controls of tabs not shown at load (Osc 2, Arp, LFO 2, Filter 2) sit on no panel, so
            // each list is briefly parented to a throwaway panel to run
            // AddGameSynthSliderPanelHandling over it, then cleared so the controls are not
            // disposed with that panel when the using block ends.
            using (var p = new Panel())
            {
                foreach (var ctrls in new List<Control>[] { m_listOsc2Params, m_listArpParams, m_listLfo2Params, m_listFilter2Params})
                {
                    foreach (var ctrl in ctrls)
                    {
                        p.Controls.Add(ctrl);
                    }
                    this.AddGameSynthSliderPanelHandling(p.Controls);
                    p.Controls.Clear();
                }
            }
            // Loads the current retro patch's strokes into the sketch pad once it is set up.
            ResetSketchPadControl();
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // In the designer nothing is forwarded, not even to the base handler.
            if (this.DesignMode)
            {
                return;
            }

            // The sketch pad lives inside the table layout panel, not directly on the editor, so
            // the base handler is told about it first, then about the table itself.
            if (e.Control.Equals(m_tableLayoutPanel))
            {
                var argsForSketchPad = new ControlEventArgs(m_sketchPad);
                base.OnControlAdded(argsForSketchPad);
            }

            base.OnControlAdded(e);
        }

        /// <summary>
        /// Builds a fresh control for every parameter of a retro patch, routes it into a tab list,
        /// fixed panel or the mode dictionary by full name, registers it in m_allParameterDic, and
        /// finally checks the first tab of each group. The lists are always recreated, so controls
        /// from an earlier call are dropped from them.
        /// </summary>
        public override void InitializeParameters(Patch patch)
        {
            m_listOsc1Params = new List<Control>();
            m_listOsc2Params = new List<Control>();
            m_dicOscModeControls = new Dictionary<string, Control>();
            m_listArpParams = new List<Control>();
            m_listLfo1Params = new List<Control>();
            m_listLfo2Params = new List<Control>();
            m_listFilter1Parmas = new List<Control>();
            m_listFilter2Params = new List<Control>();

            if (patch is RetroPatch)
            {
                // Maps full parameter name to its control (null for parameter types that get no
                // control); every handler uses it to get from a control back to its parameter
                // index, and Add throws if two parameters share a name.
                m_allParameterDic = new Dictionary<string, System.Windows.Forms.Control>();
                var up = new string[] { "Osc1 Shape", "Osc1 Pitch", };
                var uct = new string[] { "Osc2 Shape", "Osc2 Pitch", };
                var cmb = new string[] { "Osc Mode" };
                //オシレーターモードコントロールの登録用辞書 (key:パラメーター名(放っておくと番号がつくので分かりやすくする), Value:コントロールに登録するキー文字列)
                var dicModeRelatedControl = new Dictionary<string, string>()
                {
                    { "Osc Mix", "mix" },
                };
                var arp = new string[] { "Arp Mode", "Arp Notes", "Arp Tempo", "Arp Division", };
                var lfo1 = new string[] { "LFO1 Shape", "LFO1 Rate", "LFO1 Phase", "LFO1 Attack" };
                var lfo2 = new string[] { "LFO2 Shape", "LFO2 Rate", "LFO2 Phase", "LFO2 Attack" };
                var filter1 = new string[] { "Filter 1 Type", "Filter 1 Cutoff", "Filter 1 Q" };
                var filter2 = new string[] { "Filter 2 Type", "Filter 2 Cutoff", "Filter 2 Q" };
                var envelop = new string[] { "Duration" };
                var range = new string[] { "BitCrush", "Saturator", "Gain" };
                
                for (int i = 0; i < patch.Parameter_GetNumber(); i++)
                {
                    var p = patch.Parameter_GetInfo((short)i);
                    // The control title is the last word of the name, e.g. "Filter 1 Cutoff"
                    // becomes "Cutoff" and "Duration" stays "Duration".
                    var title = p.Name.Split(' ').Last();
                    Control aa_ctrl = null;
                    if (p is NumberParameter)
                    {
                        var gssp = GUIUtils.GetParameterSliderPanel((NumberParameter)p, title);
                        gssp.ValueChanged += gssp_ValueChanged;
                        aa_ctrl = gssp;
                    }
                    else if (p is EnumParameter)
                    {
                        // Compared for equality, so only parameters whose flags are exactly Random
                        // get the random combo box; any other enum gets the plain one.
                        if (p.ParamFlags == Parameter.Flags.Random)
                        {
                            var gscbp = GUIUtils.GetParameterRandomComboBoxPanel((EnumParameter)p, title);
                            gscbp.Load += gsrcbp_Load;
                            gscbp.SelectedIndexChanged += gsrcbp_SelectedIndexChanged;
                            gscbp.SizeChanged += gsrcbp_SizeChanged;
                            aa_ctrl = gscbp;
                        }
                        else
                        {
                            var gscbp = GUIUtils.GetParameterComboBoxPanel((EnumParameter)p, title);
                            gscbp.SelectedIndexChanged += gscbp_SelectedIndexChanged;
                            aa_ctrl = gscbp;
                        }
                    }
                    // A name matching none of the groups below, such as "Arp Note Values", gets no
                    // panel place but is still registered in m_allParameterDic.
                    if (up.Contains(p.Name))
                    {
                        m_listOsc1Params.Add(aa_ctrl);
                    }
                    else if (uct.Contains(p.Name))
                    {
                        m_listOsc2Params.Add(aa_ctrl);
                    }
                    else if (cmb.Contains(p.Name))
                    {
                        m_cmbOscMode = aa_ctrl;
                    }
                    else if (dicModeRelatedControl.ContainsKey(p.Name))
                    {
                        // The Mix slider is kept out of the oscillator lists; it only appears when
                        // the mode combo selects "mix".
                        AddOscillatorModeControlToDictionary(dicModeRelatedControl[p.Name], aa_ctrl);
                    }
                    else if (arp.Contains(p.Name))
                    {
                        m_listArpParams.Add(aa_ctrl);
                    }
                    else if (lfo1.Contains(p.Name))
                    {
                        m_listLfo1Params.Add(aa_ctrl);
                    }
                    else if (lfo2.Contains(p.Name))
                    {
                        m_listLfo2Params.Add(aa_ctrl);
                    }
                    else if (filter1.Contains(p.Name))
                    {
                        m_listFilter1Parmas.Add(aa_ctrl);
                    }
                    else if (filter2.Contains(p.Name))
                    {
                        m_listFilter2Params.Add(aa_ctrl);
                    }
                    else if (envelop.Contains(p.Name))
                    {
                        // Duration and the range parameters have no per-tab lists, so they go
                        // straight into their fixed panels.
                        m_rtgpEnvelope.AddParameter(aa_ctrl);
                    }
                    else if (range.Contains(p.Name))
                    {
                        m_rtgpRange.AddParameter(aa_ctrl);
                    }

                    m_allParameterDic.Add(p.Name, aa_ctrl);
                }
                // Runs after the loop so the spacer and the "from Arp" button follow the Duration
                // control in the envelope panel.
                SetupExtraEnvelopeControls();
                
                // Checking these tabs runs the CheckedChanged handlers, which fill each panel from
                // the lists just built; the lists must exist before any tab is checked.
                CheckSpecificTab(m_dicOscTabs, "Osc 1");
                CheckSpecificTab(m_dicLfoTabs, "LFO 1");
                CheckSpecificTab(m_dicFilterTabs, "Filter 1");
                CheckSpecificTab(m_dicEnvelopeTabs, "Envelope 1");
            }
        }
        /// <summary>
        /// For "mix", hooks the percent text and raises ValueChanged once so the text shows before
        /// any edit; a gssp_ValueChanged call this causes finds the control not yet in
        /// m_allParameterDic, which is filled after routing, so it writes nothing to the patch.
        /// </summary>
        private void AddOscillatorModeControlToDictionary(string keyName, Control ctrl)
        {
            m_dicOscModeControls.Add(keyName, ctrl);
            if (keyName == "mix")
            {
                var gssp = ctrl as GameSynthSliderPanel;
                if (gssp != null)
                {
                    gssp.ValueChanged += gsspMix_ValueChanged;
                    gssp.RaiseValueChanged();
                }
            }
        }
        public override void UpdateStylusInfo(object data)
        {
            m_sketchPad.UpdateStylusInfo(data);
        }
        /// <summary>
        /// Resets via the base class, then rebuilds what the controls do not show by themselves:
        /// the envelope nodes, the Arp button state, the range panel, the three curve caches, and
        /// the first tab of every group.
        /// </summary>
        public override void ResetParameters(ResetSource source)
        {
            //リセット中にパラメータ反映をすると処理が重いのでコントロールを触らないようにしておこう
            m_tableLayoutPanel.Visible = false;
            base.ResetParameters(source);
            m_tableLayoutPanel.Visible = true;
            //見た目のリセット
            envelopeRadio_CheckedChanged(null, EventArgs.Empty);
            CheckEnableGetDurationFromArpButton();
            m_rangePanel.ResetValuesFromPatch();

            //TabGroupPanelで表示してる（いずれの場合も）パラメータ値を取り直す
            GetOscilatorCurveValues();
            // The curves are fetched for the tab indices still selected; CheckSpecificTab below
            // may then switch tabs and set the refresh flag again.
            GetLfoCurveValues();
            GetFileterCurveValues();

            //どれかのタブをチェック状態にする
            CheckSpecificTab(m_dicOscTabs, "Osc 1");
            CheckSpecificTab(m_dicLfoTabs, "LFO 1");
            CheckSpecificTab(m_dicFilterTabs, "Filter 1");
            CheckSpecificTab(m_dicEnvelopeTabs, "Envelope 1");
        }
        protected override void ResetSketchPadControl()
        {
            // Does nothing unless the current patch is a retro patch.
            var patch = Globals.Patch as RetroPatch;
            if (patch != null)
            {
                m_sketchPad.UpdateStrokePanel(patch, true);
            }
        }

        public override void Shown()
        {
            this.ShownHelperForEditorWithSketchPad();
            base.Shown();
        }
        public override void RemoveFromParent()
        {
            this.RemoveFromParentHelperForEditorWithSketchPad();
            base.RemoveFromParent();
        }
        public override bool CheckPatchType(Patch patch)
        {
            return patch is RetroPatch;
        }
        /// <summary>
        /// Stores the sketch pad's parameter curves in the patch, initializes it, announces the
        /// initialization, then plays it; for a non-retro patch nothing happens.
        /// </summary>
        public override void PlaybackByMainPlayButton()
        {
            var patch = Globals.Patch as RetroPatch;
            if (patch != null)
            {
                patch.SetSketchPadParameterCurves(this.BuildParameterCurveList());
                patch.Initialize(false);
                RaisePatchInitialized();
                Globals.Playback.PlaySynth(Globals.Patch);
            }
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Curve arrays are sized to panel width, so every resize re-reads all three and
            // repaints them.
            if (m_bPassedConstruction)  //form shownでエディター拡大縮小を頻繁に行われる可能性もあるので
            {
                this.GetOscilatorCurveValues();
                this.GetLfoCurveValues();
                this.GetFileterCurveValues();
                m_rtgpFilter.RefreshCenterControl();
                m_rtgpLfo.RefreshCenterControl();
                m_rtgpOscillator.RefreshCenterControl();
            }
        }
        /// <summary>
        /// チュートリアル表示
        /// </summary>
        /// <param name="actScrollControlIntoView">特定のコントロールを表示域内に移動する処理(dlgTutorial.cs内で実装)</param>
        public override void DisplayTutorial(Action<Control> actScrollControlIntoView)
        {
            //表示開始ターゲットを設定
            Globals.TutorialManager.ShowTutorial(
                TutorialManager.TutorialID.Retro1,
                //次ページ用ターゲット
                (id) =>
                {
                    // The second page points at the range panel: the vertical middle of the panel,
                    // and horizontally the panel's left plus the smallest non-zero Left of any
                    // GameSynthDoubleBufferedPanel in a TableLayoutPanel inside it. For example,
                    // location (10, 20), height 300, value panels at Left 0, 120 and 140 give
                    // (130, 170), converted to screen coordinates through the panel's parent.
                    if (id == TutorialManager.TutorialID.Retro2)
                    {
                        actScrollControlIntoView(m_rangePanel);
                        System.Drawing.Point pos = m_rangePanel.Location;
                        pos.Y += m_rangePanel.Height / 2;
                        foreach (Control ctrl in m_rangePanel.Controls)
                        {
                            var tlp = ctrl as System.Windows.Forms.TableLayoutPanel;
                            if (tlp != null)
                            {
                                // Starts at int.MaxValue so the first qualifying Left wins
                                // Math.Min; panels at Left 0 are left out.
                                int valueLeftMax = int.MaxValue;
                                foreach (Control tlpCtrl in tlp.Controls)
                                {
                                    var dbp = tlpCtrl as GameSynthDoubleBufferedPanel;
                                    if (dbp != null && dbp.Left != 0)
                                    {
                                        valueLeftMax = Math.Min(valueLeftMax, tlpCtrl.Left);
                                    }
                                }
                                pos.X += valueLeftMax;
                            }
                        }
                        return m_rangePanel.Parent.PointToScreen(pos);
                    }
                    // Every other page gets no target point.
                    return null;
                },
                //GameSynth Sliderボタン領域用ターゲット
                (id) =>
                {
                    // No slider-button target for any page.
                    return null;
                },
                //Meta Parameterボタン領域用ターゲット
                (id) =>
                {
                    // No meta-parameter target for any page.
                    return null;
                },
                null      //強制中断処理
            );
        }

        /// <summary>
        /// Walks the filter tabs until the "Filter 1" button: if it is checked the target is
        /// "Filter 1 Cutoff", otherwise "Filter 2 Cutoff". That control is scrolled into view and
        /// returned when it implements IACMPControl; otherwise, or when no such tab is found, the
        /// result is null.
        /// </summary>
        public override IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(Action<Control> actScrollControlIntoView)
        {
            //コントロールがいっぱい並んでるのでActiveTabPagesからとる
            foreach (var tabPage in m_dicFilterTabs)
            {
                if (tabPage.Value == "Filter 1")    //Filter1を選択している
                {
                    string targetKey = tabPage.Key.Checked ? "Filter 1 Cutoff" : "Filter 2 Cutoff";
                    if (m_allParameterDic[targetKey] is IACMPControl)
                    {
                        actScrollControlIntoView(m_allParameterDic[targetKey]);
                        return m_allParameterDic[targetKey] as IACMPControl;
                    }
                    break;
                }
            }
            return null;
        }
        #region プライベートメソッド
        private void SetupSketchPad()
        {
            // Set-up order: preset strokes panel, stroke colour, then per-stroke clearing, which
            // overrides the designer's false.
            AddPresetStrokesPanelToSketchPad(1);    //1番の断面図を使う
            m_sketchPad.SetStrokeColor(RETRO_THEMA_COLOR, false);   //色をアレンジ　勝手にパネル本体の色も変わる
            m_sketchPad.ClearStrokeEachTime = true;

            // These handlers connect the sketch pad's play, colour, type check, duration and
            // random play requests to this editor.
            m_sketchPad.PlayButtonClicked += m_sketchPad_PlayButtonClicked;
            m_sketchPad.StrokeColorChanged += m_sketchPad_StrokeColorChanged;
            m_sketchPad.CheckSynthesizerType += m_sketchPad_CheckSynthesizerType;
            m_sketchPad.GetDurationFromEditor += m_sketchPad_GetDurationFromEditor;
            m_sketchPad.PlayByRandom += m_sketchPad_PlayByRandom;
        }
        /// <summary>
        /// Builds the three oscillator tabs with only "Osc 1" drawing the left line, then a
        /// double-buffered graph whose MouseDown and MouseMove both go to
        /// UpdateApeggiatorNoteValue, so a click or a left-button drag edits bars. The graph
        /// carries the arpeggiator preset menu.
        /// </summary>
        private void SetupOscillatorArea()
        {
            // Layout is suspended while tabs and centre content are added and resumed once at the
            // end.
            m_rtgpOscillator.SuspendLayout();
            m_dicOscTabs = new Dictionary<GameSynthRadioButton, string>();
            foreach (var tab in new string[] { "Arp", "Osc 2", "Osc 1" })
            {
                var rtbtn = GetTabButton(tab, tab == "Osc 1");
                rtbtn.CheckedChanged += radioOsc_CheckedChanged;
                m_rtgpOscillator.AddTab(rtbtn);
                m_dicOscTabs.Add(rtbtn, tab);
            }

            //アルペジエータプリセットメニュー
            SetupArpeggiatorContextMenuStrip();
            var p = new GameSynthDoubleBufferedPanel();
            p.BorderStyle = BorderStyle.None;
            p.SetResizeRedrawFlag(true);
            p.Paint += oscGraph_Paint;
            p.MouseDown += this.UpdateApeggiatorNoteValue;
            p.MouseMove += this.UpdateApeggiatorNoteValue;
            p.MouseDoubleClick += this.oscGraph_MouseDoubleClick;
            p.MouseLeave += this.oscGraph_MouseLeave;
            p.ContextMenuStrip = m_cmsArpeggiator;
            m_rtgpOscillator.AddCenterContent(p);
            m_rtgpOscillator.ResumeLayout();
        }
        /// <summary>
        /// One menu item per arpeggiator preset, sorted by name; ngstsmiArp_Click uses the first
        /// preset whose name equals the clicked item's text.
        /// </summary>
        private void SetupArpeggiatorContextMenuStrip()
        {
            m_cmsArpeggiator = new NewGameSynthContextMenuStrip();
            m_cmsArpeggiator.AutoSize = false;
            {
                var pl = RetroPatch.ArpPresets.Select((item) => { return item.Name; }).ToList();
                pl.Sort();
                var listItem = new List<NewGameSynthToolStripMenuItem>();
                foreach (var p in pl)
                {
                    var item = GUIUtils.GetContextMenuItem(p);
                    item.Click += this.ngstsmiArp_Click;
                    listItem.Add(item);
                }
                m_cmsArpeggiator.Items.AddRange(listItem.ToArray());
                GUIUtils.AdjustmentContextMenuStripSize(m_cmsArpeggiator, false);
                m_cmsArpeggiator.Opening += this.m_cmsArpeggiator_Opening;
            }
        }

        /// <summary>
        /// Same tab pattern as the oscillator area with "LFO 2" and "LFO 1"; the graph only paints,
        /// it takes no mouse input.
        /// </summary>
        private void SetupLfoArea()
        {
            m_dicLfoTabs = new Dictionary<GameSynthRadioButton, string>();
            foreach (var tab in new string[] { "LFO 2", "LFO 1" })
            {
                var rtbtn = GetTabButton(tab, tab == "LFO 1");
                rtbtn.CheckedChanged += lfoRadio_CheckedChanged;
                m_rtgpLfo.AddTab(rtbtn);
                m_dicLfoTabs.Add(rtbtn, tab);
            }
            var p = new GameSynthDoubleBufferedPanel();
            p.BorderStyle = BorderStyle.None;
            p.SetResizeRedrawFlag(true);
            p.Paint += lfoGraph_Paint;
            m_rtgpLfo.AddCenterContent(p);
        }
        /// <summary>
        /// Same pattern for "Filter 2" and "Filter 1", with a paint-only response graph.
        /// </summary>
        private void SetupFilterArea()
        {
            m_dicFilterTabs = new Dictionary<GameSynthRadioButton, string>();
            foreach (var tab in new string[] { "Filter 2", "Filter 1" })
            {
                var rtbtn = GetTabButton(tab, tab == "Filter 1");
                rtbtn.CheckedChanged += filterRadio_CheckedChanged;
                m_rtgpFilter.AddTab(rtbtn);
                m_dicFilterTabs.Add(rtbtn, tab);
            }
            var p = new GameSynthDoubleBufferedPanel();
            p.BorderStyle = BorderStyle.None;
            p.SetResizeRedrawFlag(true);
            p.Paint += filterGraph_Paint;
            m_rtgpFilter.AddCenterContent(p);
        }
        /// <summary>
        /// Builds the envelope tabs and the node editor panel; moving a node stores the points into
        /// the checked tab's envelope parameter.
        /// </summary>
        private void SetupEnvelopeArea()
        {
            m_dicEnvelopeTabs = new Dictionary<GameSynthRadioButton, string>();
            foreach (var tab in new string[] { "Envelope 2", "Envelope 1" })
            {
                var rtbtn = GetTabButton(tab, tab == "Envelope 1");
                rtbtn.CheckedChanged += envelopeRadio_CheckedChanged;
                m_rtgpEnvelope.AddTab(rtbtn);
                m_dicEnvelopeTabs.Add(rtbtn, tab);
            }
            m_envelopePanel = new RetroEnvelopePanel();
            m_envelopePanel.NodePositionChanged += m_envelopePanel_NodePositionChanged;
            m_rtgpEnvelope.AddCenterContent(m_envelopePanel);
            this.SetupEnvelopeContextMenuStrip();
        }
        /// <summary>
        /// Envelope presets menu, sorted by name; choosing an item loads that preset's points into
        /// the node panel.
        /// </summary>
        private void SetupEnvelopeContextMenuStrip()
        {
            var cms = new NewGameSynthContextMenuStrip();
            cms.AutoSize = false;
            {
                var pl = RetroPatch.EnvPresets.Select((item) => { return item.Name; }).ToList();
                pl.Sort();
                var listItem = new List<NewGameSynthToolStripMenuItem>();
                foreach (var p in pl)
                {
                    var item = GUIUtils.GetContextMenuItem(p);
                    item.Click += this.ngstsmiEnv_Click;
                    listItem.Add(item);
                }
                cms.Items.AddRange(listItem.ToArray());
                GUIUtils.AdjustmentContextMenuStripSize(cms, false);
                m_envelopePanel.ContextMenuStrip = cms;
            }
        }
        /// <summary>
        /// Adds an empty panel as a spacer, then a panel holding the "duration from Arp" button.
        /// </summary>
        private void SetupExtraEnvelopeControls()
        {
            m_rtgpEnvelope.AddParameter(new GameSynthDoubleBufferedPanel());
            var p = new GameSynthDoubleBufferedPanel();
            m_btnDurationFromArp = new GameSynthButton();
            m_btnDurationFromArp.Kind = GameSynthButton.ButtonKind.UserSetting;
            m_btnDurationFromArp.ForeDisabledImage = Resources.GSBTN_GetFromArp_Disabled;
            m_btnDurationFromArp.ForeHotImage = Resources.GSBTN_GetFromArp_Hot;
            m_btnDurationFromArp.ForeNomalImage = Resources.GSBTN_GetFromArp_Normal;
            m_btnDurationFromArp.ForePressedImage = Resources.GSBTN_GetFromArp_Pressed;
            m_btnDurationFromArp.Size = Resources.GSBTN_GetFromArp_Pressed.Size;
            m_btnDurationFromArp.Anchor = AnchorStyles.Left;
            m_btnDurationFromArp.Left = 3;
            // Centred on the holder panel's height at creation time, before any layout, then moved
            // 5 pixels down.
            m_btnDurationFromArp.Top = (p.Height / 2) - (m_btnDurationFromArp.Height / 2);
            m_btnDurationFromArp.Top += 5;    //Durationパラメーターを変更しやすいようにちょっと下げとこう
            // The enabled state comes from the patch's "Arp Mode" at this moment; later combo
            // changes and resets call this again.
            CheckEnableGetDurationFromArpButton();
            m_btnDurationFromArp.Click += m_btnDurationFromArp_Click;
            p.Controls.Add(m_btnDurationFromArp);
            m_rtgpEnvelope.AddParameter(p);
        }
        private void SetupRangeArea()
        {
            m_rangePanel = new RetroRangePanel();
            m_rtgpRange.AddCenterContent(m_rangePanel);
        }
        /// <summary>
        /// Draws the grid, re-reads the waveform only when the shared flag is set, then plots it
        /// over -1..1 with vertical lines from the middle.
        /// </summary>
        private void DrawOscilator(RetroPatch retroPatch, Control ctrl, Graphics g)
        {
            GUIUtils.DrawBackgroundGrid(g, ctrl.Size, 9, 9);

            //値の更新があった時のみ
            if (m_bUpdateCurveValue)
            {
                this.GetOscilatorCurveValues();
                m_bUpdateCurveValue = false;
            }
            if (m_arryOscilatorCurveValues != null)
            {
                this.DrawLines(ctrl, g, m_arryOscilatorCurveValues, -1, 1, true, false);
            }
        }
        /// <summary>
        /// The scale column is as wide as the widest label; the bar area then takes exactly 16
        /// equal bars.
        /// </summary>
        private void DrawArpeggiator(RetroPatch retroPatch, Control ctrl, Graphics g)
        {
            var scaleDic = GetArpeggiatorScaleTextAndPositionDictionary();
            int scaleAreaWidth = -1;
            int scaleTextHeight = -1;
            foreach (var pair in scaleDic)
            {
                Size textSize = TextRenderer.MeasureText(pair.Key, this.Font);
                scaleAreaWidth = Math.Max(scaleAreaWidth, textSize.Width);
                scaleTextHeight = Math.Max(scaleTextHeight, textSize.Height);
            }
            //ピッタリとはいかなさそうなので余りを16で割って余りを一番左にあるバーのサイズに足しちゃう
            scaleAreaWidth += (ctrl.Width - scaleAreaWidth) % 16;
            Color[] arrayBarBackgroundColors = GetArpeggiatorBarBackgroundColors();
            using (var brushBackground = new SolidBrush(GUIUtils.COLOR_GRID_BACKGROUND))
            {
                // The labels are drawn first, then the 16 bars to the right of the scale column.
                DrawArpeggiatorScaleTexts(g, brushBackground, scaleAreaWidth, ctrl.Height, scaleDic, scaleTextHeight);
                DrawArpeggiatorNotes(retroPatch, g, brushBackground, arrayBarBackgroundColors, scaleAreaWidth, ctrl.Size);
            }
        }
        /// <summary>
        /// アルペジエータを描く前にまずテキストと表示位置を入れた辞書を作っちゃう
        /// </summary>
        private Dictionary<string, float> GetArpeggiatorScaleTextAndPositionDictionary()
        {
            var dic = new Dictionary<string, float>();
            string[] scaleTexts = new string[] { "+24", "+12", "0", "-12", "-24"};
            // With five labels the step is 1 / 4 = 0.25.
            float scalePositionOffset = 1f / (scaleTexts.Length - 1);
            for (int i = 0; i < scaleTexts.Length; i++)
            {
                dic.Add(scaleTexts[i], scalePositionOffset * i);
            }
            return dic;
        }
        /// <summary>
        /// Fills the scale column, then draws each label right-aligned: the first with its top at
        /// its position, the last shifted up by a full text height so it stays inside, the rest
        /// centred on theirs. With height 200 and 14-pixel text, "+12" starts at 43 and "-24" at
        /// 186.
        /// </summary>
        private void DrawArpeggiatorScaleTexts(Graphics g, SolidBrush brushBackground, int scaleAreaWidth, int scaleAreaHeight, Dictionary<string, float> dicRange, int textHeight)
        {
            g.FillRectangle(brushBackground, 0, 0, scaleAreaWidth, scaleAreaHeight);
            foreach (var pair in dicRange)
            {
                var rect = new Rectangle(0, (int)(scaleAreaHeight * pair.Value), scaleAreaWidth, textHeight);
                if (dicRange.Last().Equals(pair))
                {
                    rect.Y -= textHeight;
                }
                else if (!dicRange.First().Equals(pair))
                {
                    rect.Y -= textHeight / 2;
                }
                TextRenderer.DrawText(g, pair.Key, this.Font, rect,
                                      Color.White, brushBackground.Color,
                                      TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            }
        }
        /// <summary>
        /// アルペジエータのノートバーだけを描画
        /// </summary>
        /// <param name="retroPatch"></param>
        /// <param name="g"></param>
        /// <param name="brushBackground"></param>
        /// <param name="backgroundColors"></param>
        /// <param name="scaleAreaWidth"></param>
        /// <param name="controlSize"></param>
        private void DrawArpeggiatorNotes(RetroPatch retroPatch, Graphics g, SolidBrush brushBackground, Color[] backgroundColors, int scaleAreaWidth, Size controlSize)
        {
            // For each of 16 bars paints a shaded background; unless the mode is Off it also draws
            // the note as a line and shades between it and the centre. Bars at or past "Arp Notes"
            // are darkened, and only an enabled bar under the cursor gets a white border.
            int barWidth = GetArpeggiatorNoteBarWidth(controlSize.Width, scaleAreaWidth);
            int barLeft = scaleAreaWidth;
            int enableModes = GetNumberOfEnableNotesOfApeggiator(retroPatch);
            // Indexed for all 16 bars, so the note list is expected to hold at least 16 values, as
            // the preset handler pads it to.
            var notes = (List<float>)retroPatch.Parameter_GetValue("Arp Note Values");
            int centerY = (controlSize.Height / 2);
            Point curveKeyPos = Point.Empty;
            var type = (GameSynth.DSP.Arpeggiator.ArpMode)Convert.ToInt32(retroPatch.Parameter_GetValue("Arp Mode"));
            using (var brushDisable = new SolidBrush(Color.FromArgb(128, Color.Black)))
            using (var penBarLine = new Pen(RETRO_THEMA_COLOR, 2))
            using (var brushBigValue = new SolidBrush(Color.FromArgb(TRANSPARENT_COLOR_ALPHA, penBarLine.Color)))
            {
                for (int i = 0; i < 16; i++)
                {
                    var rectBackground = new Rectangle(barLeft, 0, barWidth, controlSize.Height);
                    brushBackground.Color = backgroundColors[i];
                    g.FillRectangle(brushBackground, rectBackground);
                    //アルペジエータが有効な時のみノートバーを描画する
                    if (type != GameSynth.DSP.Arpeggiator.ArpMode.Off)
                    {
                        // Notes -24..24 map top to bottom, truncated to int first: with height
                        // 201, note 12 remaps to 0.75, so y = 200 × 0.25 = 50 against a centre of
                        // 100.
                        int valueY = (int)((rectBackground.Height - 1) * (1 - (MathUtils.Remap((int)notes[i], -24, 24, 0, 1))));
                        if (valueY != centerY)
                        {
                            var rangeTop = Math.Min(centerY, valueY);
                            // Both branches give a positive height whether the note sits above or
                            // below the centre.
                            var rangeHeight = rangeTop == centerY ? valueY - centerY : centerY - valueY;
                            g.FillRectangle(brushBigValue, barLeft, rangeTop, barWidth, rangeHeight);
                        }
                        g.DrawLine(penBarLine, barLeft, valueY, barLeft + barWidth, valueY);
                        if (i >= enableModes)
                        {
                            g.FillRectangle(brushDisable, rectBackground);
                        }
                        if (i < enableModes && i == m_idxArpNoteBarContainCursor)
                        {
                            g.DrawRectangle(Pens.White, rectBackground.X, rectBackground.Y, rectBackground.Width - 1, rectBackground.Height);
                            // Kept so the value indicator can be placed beside the hovered bar.
                            curveKeyPos.X = barLeft;
                            curveKeyPos.Y = valueY;
                        }
                        else
                        {
                            g.DrawRectangle(Pens.Black, rectBackground);
                        }
                    }
                    else
                    {
                        g.DrawRectangle(Pens.Black, rectBackground);
                    }
                    barLeft += barWidth;
                }
                // With the arpeggiator off, the whole graph including the scale column is
                // darkened.
                if (type == GameSynth.DSP.Arpeggiator.ArpMode.Off)
                {
                    g.FillRectangle(brushDisable, 0, 0, controlSize.Width, controlSize.Height);
                }
            }
            // The indicator is drawn after all bars so none of them covers it.
            if (m_idxArpNoteBarContainCursor != -1 && type != GameSynth.DSP.Arpeggiator.ArpMode.Off)
            {
                DrawArpeggiatorIndicator(g, (int)notes[m_idxArpNoteBarContainCursor], curveKeyPos, scaleAreaWidth, controlSize.Height, barWidth);
            }
        }
        /// <summary>
        /// Label reads "N semitone", singular for -1, 0 and 1. It sits left of the hovered bar,
        /// vertically centred on its line; it moves right of the bar if it would cover the scale
        /// column, and is kept inside vertically. Its border is the back colour lightened by 50 per
        /// channel, capped at 255.
        /// </summary>
        private void DrawArpeggiatorIndicator(Graphics g, int noteValue, Point basePoint, int barAreaLeft, int barAreaHeight, int barWidth)
        {
            string indicatorText = noteValue.ToString();    //パラメーターと合った意味でこのまま
            indicatorText += noteValue >= -1 && noteValue <= 1 ? " semitone" : " semitones";
            Size textSize = TextRenderer.MeasureText(indicatorText, this.Font);
            Point textPosition = Point.Empty;
            textPosition.X = basePoint.X - textSize.Width;
            textPosition.Y = basePoint.Y - (textSize.Height / 2);
            var rectText = new Rectangle(textPosition, textSize);
            //左方向にテキストはみ出し時は矩形を右方向にずらす
            if (rectText.Left < barAreaLeft)
            {
                // For example, a bar at X = 60 with an 80-wide label would start at -20, so it
                // moves to 60 + barWidth.
                rectText.X = basePoint.X + barWidth;
            }
            //上下方向にははみ出さないように制限する
            if (rectText.Top < 1)
            {
                rectText.Y = 1;
            }
            else if (rectText.Bottom > barAreaHeight)
            {
                rectText.Y = barAreaHeight - (textSize.Height + 2);
            }
            using (var bg = new SolidBrush(Color.FromArgb(200, this.BackColor)))
            {
                g.FillRectangle(bg, rectText);
            }
            TextRenderer.DrawText(g, indicatorText, this.Font, rectText,
                                    Color.White, Color.Transparent,
                                    TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            using (var borderRect = new Pen(Color.FromArgb(
                Math.Min(255, this.BackColor.R + 50),
                Math.Min(255, this.BackColor.G + 50),
                Math.Min(255, this.BackColor.B + 50)), 1))
            {
                g.DrawRectangle(borderRect, rectText);
            }
        }
        private int GetArpeggiatorNoteBarWidth(int controlWidth, int scaleAreaWidth)
        {
            // Integer division; exact after callers widen the scale column by the remainder.
            return (controlWidth - scaleAreaWidth) / 16;
        }
        /// <summary>
        /// アルペジエータのバー色を左から取得する
        /// </summary>
        private Color[] GetArpeggiatorBarBackgroundColors()
        {
            var colors = new Color[16];
            int offset = 60;    //小さいと明るい感じになる（dropper値)
            for (int i = 0; i < colors.Length; i++)
            {
                int r = (int)(GUIUtils.COLOR_GRID_BACKGROUND.R * ((float)(i + offset) / (colors.Length + offset)));
                int g = (int)(GUIUtils.COLOR_GRID_BACKGROUND.G * ((float)(i + offset) / (colors.Length + offset)));
                int b = (int)(GUIUtils.COLOR_GRID_BACKGROUND.B * ((float)(i + offset) / (colors.Length + offset)));
                colors[i] = Color.FromArgb(r, g, b);
            }
            return colors;
        }

        /// <summary>
        /// LFO波形値を取得する
        /// </summary>
        private void GetLfoCurveValues()
        {
            var retroPatch = Globals.Patch as RetroPatch;
            if (retroPatch != null)
            {
                m_arryLfoCurveValues = new float[m_rtgpLfo.CenterControl.Width];
                retroPatch.GetLFOShape(ref m_arryLfoCurveValues, m_idxLfo);
            }
        }
        /// <summary>
        /// Same for the selected filter's response.
        /// </summary>
        private void GetFileterCurveValues()
        {
            var retroPatch = Globals.Patch as RetroPatch;
            if (retroPatch != null)
            {
                m_arryFilterCurveValues = new float[m_rtgpFilter.CenterControl.Width];
                retroPatch.GetFilterResponse(ref m_arryFilterCurveValues, m_idxFilter);
            }
        }
        /// <summary>
        /// Same for the selected oscillator's waveform.
        /// </summary>
        private void GetOscilatorCurveValues()
        {
            var retroPatch = Globals.Patch as RetroPatch;
            if (retroPatch != null)
            {
                m_arryOscilatorCurveValues = new float[m_rtgpOscillator.CenterControl.Width];
                retroPatch.GetWaveform(ref m_arryOscilatorCurveValues, m_idxOsc);
            }
        }
        /// <summary>
        /// Checks the first button with the given label; an unknown label changes nothing.
        /// </summary>
        private void CheckSpecificTab(Dictionary<GameSynthRadioButton, string> tabDic, string targetTabName)
        {
            foreach (var pair in tabDic)
            {
                if (pair.Value == targetTabName)
                {
                    pair.Key.Checked = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Sets the curve flag and repaints the first listed panel that currently shows the edited
        /// control; a control on none of them leaves the graphs as they are.
        /// </summary>
        private void RefreshRtgpCenterControl(Control paramControl)
        {
            foreach (var panel in m_listTabGroupePanels)
            {
                if (panel.HasTargetParameterControl(paramControl))
                {
                    m_bUpdateCurveValue = true;
                    panel.RefreshCenterControl();
                    break;               //同一パラメーターを含む場合はない前提
                }
            }
        }
        /// <summary>
        /// OSC/LFOグラフ描画
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="g"></param>
        /// <param name="values">値</param>
        /// <param name="remapInputMin"></param>
        /// <param name="remapInputMax"></param>
        /// <param name="drawPerpendicularLine"></param>
        /// <param name="fillClosedArea"></param>
        private void DrawLines(Control ctrl, Graphics g, float[] values, double remapInputMin, double remapInputMax, bool drawPerpendicularLine, bool fillClosedArea)
        {
            float halfHeight = ctrl.Height / 2.0f;
            Color c = Color.FromArgb(TRANSPARENT_COLOR_ALPHA, RETRO_THEMA_COLOR);
            var points = new List<PointF>();

            //交流
            using (var p = new Pen(c))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    var y = 1f - (float)MathUtils.Remap(values[i], remapInputMin, remapInputMax, 0, 1);
                    y = (ctrl.Height - 3) * y; //上下に１ピクセルずつはみ出ないようにスケール補正をかける
                    points.Add(new PointF(i, y + 1)); //Yに1足すのは、スケール補正で下に来すぎるので相殺
                    if (drawPerpendicularLine)
                    {
                        // With vertical lines each column gets a translucent stroke from the
                        // middle to the curve.
                        g.DrawLine(p, i, halfHeight, i, y + 1);
                    }
                }
            }
            if (fillClosedArea)
            {
                //余白埋めのための多角行描画
                using (var b = new SolidBrush(c))
                {
                    var pol = new List<PointF>(points);
                    // The two bottom corners close the shape so the area under the curve is filled
                    // down to the bottom edge.
                    pol.Add(new PointF(points.Last().X, ctrl.Height));
                    pol.Add(new PointF(0, ctrl.Height));
                    g.FillClosedCurve(b, pol.ToArray(), FillMode.Winding);
                }
            }
            // The outline is drawn last, over the lines and the fill.
            g.DrawLines(Pens.GreenYellow, points.ToArray());
        }

        /// <summary>
        /// Reverse lookup from control to parameter index; returns -1 for an unregistered control,
        /// and Single expects the control under exactly one name.
        /// </summary>
        private short GetParameterIndexUseAllParameterDictionary(Control paramControl)
        {
            if (m_allParameterDic.ContainsValue(paramControl))
            {
                string paramName = m_allParameterDic.Single(pair => pair.Value != null && pair.Value.Equals(paramControl)).Key;
                return Globals.Patch.Parameter_GetIndex(paramName);
            }
            return -1;
        }
        /// <summary>
        /// 選択中のオシレーターモードに対応するコントロールをモードリレーション管理辞書から取得し、置き換える。
        /// </summary>
        /// <param name="comboBox"></param>
        private void AddOscillatorModeControl(GameSynthRandomComboBoxPanel comboBox)
        {
            // Only the Osc Mode combo swaps controls; for the selected item's text it shows the
            // matching control, or none, in place of the previous one. Selecting "mix" shows the
            // Mix slider, another mode removes it.
            if (m_cmbOscMode.Equals(comboBox))
            {
                Control oscModeRelatedControl = null;
                if (m_dicOscModeControls.ContainsKey(comboBox.Items[comboBox.SelectedIndex]))
                {
                    oscModeRelatedControl = m_dicOscModeControls[comboBox.Items[comboBox.SelectedIndex]];
                }
                m_rtgpOscillator.ReplaceParameterControl(m_ctrlOldOscModeParameter, oscModeRelatedControl);
                m_ctrlOldOscModeParameter = oscModeRelatedControl;
            }
        }
        /// <summary>
        /// アルペジエータモード（ループ再生の場合）に指定できるバーの数
        /// <p>ループ再生でない場合も必要</p>
        /// </summary>
        /// <param name="patch"></param>
        /// <returns></returns>
        private int GetNumberOfEnableNotesOfApeggiator(RetroPatch patch)
        {
            // Number of bars, counted from the left, that are editable and drawn undimmed.
            return Convert.ToInt32(patch.Parameter_GetValue("Arp Notes"));
        }
        private void CheckEnableGetDurationFromArpButton()
        {
            var patch = Globals.Patch as RetroPatch;
            if (patch != null)
            {
                // Enabled whenever the "Arp Mode" value is not 0.
                m_btnDurationFromArp.Enabled = (short)patch.Parameter_GetValue("Arp Mode") != 0;
            }
        }
        /// <summary>
        /// Every tab is 100×25 and uses the same image for all three checked states.
        /// </summary>
        private RetroTabButton GetTabButton(string text, bool isDrawLeftVerticalLineTab)
        {
            return new RetroTabButton()
            {
                Size = new Size(100, 25),
                Text = text,
                ForeColor = this.ForeColor,
                DrawLeftVerticalLine = isDrawLeftVerticalLineTab,
                CheckedHot = Resources.GSRADIO_RetroTab_Checked,
                CheckedNormal = Resources.GSRADIO_RetroTab_Checked,
                CheckedPressed = Resources.GSRADIO_RetroTab_Checked,
                UncheckedHot = Resources.GSRADIO_RetroTab_Unchecked_Hot,
                UncheckedNormal = Resources.GSRADIO_RetroTab_Unchecked_Normal,
                UncheckedPressed = Resources.GSRADIO_RetroTab_Unchecked_Selected
            };
        }
        #region イベントハンドラ
        //sketchPadControlのPlayButtonClickedで登録される
        void m_sketchPad_PlayButtonClicked(SketchPadCtrl sender)
        {
            // Remembers the sketch pad as the button whose image is reset when playback stops.
            m_playButton = m_sketchPad;
            if (Globals.Playback.EngineMode == Playback.Mode.Idle || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
            {
                //ボタン初期化
                m_sketchPad.SetPlayButtonImages(false);

                // Subscribed before playing so the stop notification is not missed; the handler
                // unsubscribes itself on stop.
                Globals.Patch.ChangedPlayingState += Patch_ChangedPlayingState;

                //音を出す
                PlaybackByMainPlayButton();
            }
            else
            {
                //実行中だったので任意にストップ
                Globals.Patch.IsPlaying = false;
                Globals.Playback.StopSynth(global::GameSynth.Playback.StoppingMode.Immediate);
                m_sketchPad.SetPlayButtonImages(true);

                //Patch_ChangedPlayingState delegate解除
                Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
                return;
            }
        }
        private void m_sketchPad_PlayByRandom(SketchPadControl sender)
        {
            // A running synth is stopped at once before the random play.
            if (Globals.Playback.EngineMode == global::GameSynth.Playback.Mode.Synth)
            {
                Globals.Playback.StopSynth(global::GameSynth.Playback.StoppingMode.Immediate);
            }
        }
        //SketchPadControlStrokeColorChangedで登録される
        void m_sketchPad_StrokeColorChanged(GameSynth.Controls.SketchPadControl sender, Color strokeColor)
        {
            m_sketchPad.Refresh();
        }
        //SketchPadControlCheckingで登録される
        bool m_sketchPad_CheckSynthesizerType(GameSynth.Controls.SketchPadControl sender)
        {
            return CheckPatchType(Globals.Patch);
        }
        //SketchPadControlGetDurationで登録される
        float m_sketchPad_GetDurationFromEditor(GameSynth.Controls.SketchPadControl sender)
        {
            // Returns the patch's "Duration" times 1000, e.g. 0.5 gives 500; 1000 when the patch
            // is not a retro patch.
            float ret = 1000;
            var patch = Globals.Patch as RetroPatch;
            if (patch != null)
            {
                //遅延した後のDuration値なのでGUIパネル値から拾う
                ret = (float)patch.Parameter_GetValue("Duration") * 1000;
            }
            return ret;
        }

        //スライダーパネルのValueChangedで登録される
        void gssp_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            // Controls not in m_allParameterDic, such as the Mix slider while parameters are still
            // being built, are ignored.
            if (m_allParameterDic.ContainsValue(sender))
            {
                string paramName = m_allParameterDic.Single(pair => pair.Value != null && pair.Value.Equals(sender)).Key;
                var paramIndex = Globals.Patch.Parameter_GetIndex(paramName);
                // Only a new "Duration" stretches the strokes: the slider set to the patch's own
                // value, as loading a patch does, leaves them as they were drawn.
                bool bDurationChanged = sender.DisplayingParameterName == "Duration" && Convert.ToSingle(Globals.Patch.Parameter_GetValue(paramIndex)) != value;
                // The Duration comparison above has to come before this write; afterwards the
                // patch already holds the new value.
                Globals.Patch.Parameter_SetValue(paramIndex, value);
                //ランダムレンジも現状保持
                var p = Globals.Patch.Parameter_GetInfo(paramIndex) as NumberParameter;
                if (p != null)
                {
                    // The slider's random range is kept on the parameter as well as its value.
                    p.RandomRange = sender.RandomValue;
                }
                //OscCurveValueのUpdateフラグをON
                this.RefreshRtgpCenterControl(sender);
                if (bDurationChanged)
                {
                    // Strokes are stretched only after the patch holds the new duration.
                    m_sketchPad.StretchStrokeDuration();
                }
            }
        }
        /// <summary>
        /// "Mix"パラメーターの”%表記”を担う
        /// </summary>
        void gsspMix_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            //mixは一対で値が取られているので、両方の割合を表示するようにしておく
            string customText = (100 - value).ToString("N0") + "% - " + value.ToString("N0") + "%";
            sender.SetCustomText(customText);
        }

        //非ランダムのComboboxで登録される
        void gscbp_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIdex)
        {
            if (m_allParameterDic.ContainsValue(sender))
            {
                // Writes the selected item itself, not its index, then updates the Arp button
                // since this may be the Arp Mode combo.
                Globals.Patch.Parameter_SetValue(this.GetParameterIndexUseAllParameterDictionary(sender), sender.Items[selectedIdex]);
                CheckEnableGetDurationFromArpButton();
                this.RefreshRtgpCenterControl(sender);
            }
        }
        /// <summary>
        /// ランダムRetroComboboxのロード時、列挙型パラメーターからパターン情報を取得してコントロールに設定する
        /// </summary>
        void gsrcbp_Load(object sender, EventArgs e)
        {
            // Copies the parameter's random name indices into the combo when it loads.
            var cmb = sender as GameSynthRandomComboBoxPanel;
            if (cmb != null && m_allParameterDic.ContainsValue(cmb))
            {
                var p = Globals.Patch.Parameter_GetInfo(GetParameterIndexUseAllParameterDictionary(cmb)) as EnumParameter;
                if (p != null)
                {
                    cmb.RandomNameIndices = p.RandomNameIndices;
                }
            }
        }
        /// <summary>
        /// ランダムRetroComboboxと連携して、列挙型パラメーターにパターン情報を格納する
        /// </summary>
        void gsrcbp_SelectedIndexChanged(GameSynthRandomComboBoxPanel sender, int selectedIndex, short[] randomIndices)
        {
            if (m_allParameterDic.ContainsValue(sender))
            {
                var p = Globals.Patch.Parameter_GetInfo(GetParameterIndexUseAllParameterDictionary(sender)) as EnumParameter;
                if (p != null)
                {
                    // The enum parameter is updated directly with the index and random indices;
                    // then, for the Osc Mode combo, the mode control is swapped.
                    p.Value = selectedIndex;
                    p.RandomNameIndices = randomIndices;
                    this.AddOscillatorModeControl(sender);
                    this.RefreshRtgpCenterControl(sender);
                }
            }
        }
        /// <summary>
        /// ランダムRetroComboboxのサイズ変更時、再描画する
        /// </summary>
        void gsrcbp_SizeChanged(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c != null)
            {
                c.Refresh();
            }
        }

        //タブグループ内のタブ切り替えが起こる
        void radioOsc_CheckedChanged(object sender, EventArgs e)
        {
            // The panel is cleared and refilled from the sender's list on every call, for the
            // button losing the check as well as the one gaining it; the refresh below runs only
            // for the checked one.
            m_rtgpOscillator.ClearParameters();
            m_bArpeggiator = false; //アルペジエータフラグをOFF
            var rb = sender as GameSynthRadioButton;
            if (rb != null)
            {
                if (m_dicOscTabs.ContainsKey(rb))
                {
                    if (m_dicOscTabs[rb].Contains("Osc"))
                    {
                        if (m_dicOscTabs[rb] == "Osc 1")
                        {
                            m_listOsc1Params.ForEach(param => m_rtgpOscillator.AddParameter(param));
                            m_idxOsc = 0;
                        }
                        else if (m_dicOscTabs[rb] == "Osc 2")
                        {
                            m_listOsc2Params.ForEach(param => m_rtgpOscillator.AddParameter(param));
                            m_idxOsc = 1;
                        }
                        // The mode combo follows the oscillator's own controls, then the control
                        // for the selected mode is appended after it.
                        m_rtgpOscillator.AddParameter(m_cmbOscMode);
                        AddOscillatorModeControl((GameSynthRandomComboBoxPanel)m_cmbOscMode);   //Osc1はデフォルトモードによってShapeが変更されるという挙動のため
                    }
                    else if (m_dicOscTabs[rb].Contains("Arp"))
                    {
                        m_bArpeggiator = true;  //アルペジエータフラグをON
                        m_listArpParams.ForEach(param => m_rtgpOscillator.AddParameter(param));
                    }

                    // A curve refresh is requested only for the tab that became checked.
                    if (rb.Checked)
                    {
                        m_bUpdateCurveValue = true;
                        m_rtgpOscillator.RefreshCenterControl();
                    }
                }
            }
        }
        void lfoRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Same cleared-and-refilled pattern as the oscillator tabs, choosing the LFO list and
            // index.
            m_rtgpLfo.ClearParameters();
            var rb = sender as GameSynthRadioButton;
            if (rb != null)
            {
                if (m_dicLfoTabs.ContainsKey(rb))
                {
                    if (m_dicLfoTabs[rb] == "LFO 1")
                    {
                        m_listLfo1Params.ForEach(param => m_rtgpLfo.AddParameter(param));
                        m_idxLfo = 0;
                    }
                    else if (m_dicLfoTabs[rb] == "LFO 2")
                    {
                        m_listLfo2Params.ForEach(param => m_rtgpLfo.AddParameter(param));
                        m_idxLfo = 1;
                    }
                    if (rb.Checked)
                    {
                        m_bUpdateCurveValue = true;
                        m_rtgpLfo.RefreshCenterControl();
                    }
                }
            }
        }
        void filterRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern for the filter tabs.
            m_rtgpFilter.ClearParameters();
            var rb = sender as GameSynthRadioButton;
            if (rb != null)
            {
                if (m_dicFilterTabs.ContainsKey(rb))
                {
                    if (m_dicFilterTabs[rb] == "Filter 1")
                    {
                        m_listFilter1Parmas.ForEach(param => m_rtgpFilter.AddParameter(param));
                        m_idxFilter = 0;
                    }
                    else if (m_dicFilterTabs[rb] == "Filter 2")
                    {
                        m_listFilter2Params.ForEach(param => m_rtgpFilter.AddParameter(param));
                        m_idxFilter = 1;
                    }
                    if (rb.Checked)
                    {
                        m_bUpdateCurveValue = true;
                        m_rtgpFilter.RefreshCenterControl();
                    }
                }
            }
        }
        void envelopeRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Loads the checked tab's envelope points into the node panel; the parameter name is
            // the tab label without spaces, e.g. "Envelope 1" becomes "Envelope1", and a missing
            // parameter is skipped.
            foreach (var rb in m_dicEnvelopeTabs)
            {
                if (rb.Key.Checked)
                {
                    var paramKey = rb.Value.Replace(" ", string.Empty);
                    var paramIndex = Globals.Patch.Parameter_GetIndex(paramKey);
                    if (paramIndex != -1)
                    {
                        var p = Globals.Patch.Parameter_GetInfo(paramIndex) as EnvelopeParameter;
                        m_envelopePanel.SetNodes(p.Envelope.ToArray());
                    }
                }
            }
        }

        void oscGraph_Paint(object sender, PaintEventArgs e)
        {
            // Curves are drawn smoothed; smoothing is reset so the frame stays crisp.
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            var ctrl = sender as Control;
            var retroPatch = Globals.Patch as RetroPatch;
            if (ctrl != null && retroPatch != null)
            {
                if (!m_bArpeggiator)
                { 
                    DrawOscilator(retroPatch, ctrl, e.Graphics);
                }
                else
                {
                    DrawArpeggiator(retroPatch, ctrl, e.Graphics);
                }
            }
            e.Graphics.SmoothingMode = SmoothingMode.Default;
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, ctrl.Width - 1, ctrl.Height - 1);
        }
        /// <summary>
        /// Runs on MouseDown and MouseMove of the oscillator graph while the Arp tab is shown and
        /// the mode is not 0. It repeats DrawArpeggiator's scale-width calculation so mouse
        /// positions land on the same bars, sets the note of an enabled bar under a left-button
        /// press, and records the hovered bar.
        /// </summary>
        private void UpdateApeggiatorNoteValue(object sender, MouseEventArgs e)
        {
            if (!m_bArpeggiator)
            {
                return;
            }
            var ctrl = sender as Control;
            var retroPatch = Globals.Patch as RetroPatch;
            if (ctrl != null && retroPatch != null)
            {
                int noteModes = this.GetNumberOfEnableNotesOfApeggiator(retroPatch);
                // Edits go straight into this parameter's list.
                var nv = (NumberListParameter)retroPatch.Parameter_GetInfo(retroPatch.Parameter_GetIndex("Arp Note Values"));
                if (Convert.ToInt32(retroPatch.Parameter_GetValue("Arp Mode")) == 0)
                {
                    return;
                }
                //指定個数のノートバーの幅を計算するために余白を取る
                //※y幅の左に数字を配置するための領域を確保する
                int scaleAreaWidth = -1;
                foreach (var pair in GetArpeggiatorScaleTextAndPositionDictionary())
                {
                    scaleAreaWidth = Math.Max(scaleAreaWidth, TextRenderer.MeasureText(pair.Key, this.Font).Width);
                }
                //ピッタリとはいかなさそうなので余りを16で割って余りを一番左にあるバーのサイズに足しちゃう
                scaleAreaWidth += (ctrl.Width - scaleAreaWidth) % 16;

                // For example, scale 32 and bar width 23: X = 100 gives (100 - 32) / 23 = 2.
                int indexBar = (e.X - scaleAreaWidth) / GetArpeggiatorNoteBarWidth(ctrl.Width, scaleAreaWidth);
                //カーソルがバーを指していないor有効域外の時に現在値が入っていたら残像が残るので先にクリア
                m_idxArpNoteBarContainCursor = -1;
                // Bars at or past "Arp Notes" cannot be edited or highlighted.
                if (e.X >= scaleAreaWidth && e.X <= ctrl.Width && indexBar < noteModes)
                {
                    //値更新
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        // The top edge gives +24 and the bottom -24: with height 200, Y = 50 gives
                        // 1 - 0.25 = 0.75, which is note 12.
                        nv.List[indexBar] = (float)MathUtils.Remap(1 - MathUtils.Clamp((float)e.Y / ctrl.Height, 0, 1), 0, 1, -24, 24);
                    }
                    m_idxArpNoteBarContainCursor = indexBar; //一応確保しておく
                }
                // Repaints on every event so the hover highlight follows the cursor or disappears.
                m_rtgpOscillator.RefreshCenterControl();
            }
        }
        void oscGraph_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }
        void oscGraph_MouseLeave(object sender, EventArgs e)
        {
            // Clears the hover so no highlight stays behind once the cursor is gone.
            m_idxArpNoteBarContainCursor = -1;
            if (m_bArpeggiator)
            {
                m_rtgpOscillator.RefreshCenterControl();
            }
        }
        /// <summary>
        /// Same lazy re-read as the oscillator, plotted over -1..1 with vertical lines.
        /// </summary>
        void lfoGraph_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            var ctrl = sender as Control;
            var retroPatch = Globals.Patch as RetroPatch;
            if (ctrl != null && retroPatch != null)
            {
                GUIUtils.DrawBackgroundGrid(e.Graphics, ctrl.Size, 9, 9);

                //値の更新があった時のみ
                if (m_bUpdateCurveValue)
                {
                    this.GetLfoCurveValues();
                    m_bUpdateCurveValue = false;
                }
                if (m_arryLfoCurveValues != null)
                {
                    this.DrawLines(ctrl, e.Graphics, m_arryLfoCurveValues, -1, 1, true, false);
                }
            }
            e.Graphics.SmoothingMode = SmoothingMode.Default;
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, ctrl.Width - 1, ctrl.Height - 1);
        }
        /// <summary>
        /// The filter response is plotted over 0..1 with the area below it filled instead of
        /// vertical lines.
        /// </summary>
        void filterGraph_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            var ctrl = sender as Control;
            var retroPatch = Globals.Patch as RetroPatch;
            if (ctrl != null && retroPatch != null)
            {
                GUIUtils.DrawBackgroundGrid(e.Graphics, ctrl.Size, 9, 9);

                //値の更新があった時のみ
                if (m_bUpdateCurveValue)
                {
                    this.GetFileterCurveValues();
                    m_bUpdateCurveValue = false;
                }
                if (m_arryFilterCurveValues != null)
                {
                    this.DrawLines(ctrl, e.Graphics, m_arryFilterCurveValues, 0, 1, false, true);
                }
            }
            e.Graphics.SmoothingMode = SmoothingMode.Default;
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, ctrl.Width - 1, ctrl.Height - 1);
        }

        void m_envelopePanel_NodePositionChanged(RetroEnvelopePanel sender, PointF[] nodePositions)
        {
            // Points go only to the envelope parameter of the checked tab.
            foreach (var rb in m_dicEnvelopeTabs)
            {
                //選択中のタブでのみ値を格納
                //複数編集をしていて入れ替わりを起こす場合があるので、ハンドルの値では格納しない
                if (rb.Key.Checked)
                {
                    string paramKey = rb.Value.Replace(" ", string.Empty);
                    var paramIndex = Globals.Patch.Parameter_GetIndex(paramKey);
                    if (paramIndex != -1)
                    {
                        var ep = Globals.Patch.Parameter_GetInfo(paramIndex) as EnvelopeParameter;
                        // The parameter receives a new list built from the node positions.
                        ep.Envelope = nodePositions.ToList();
                    }
                }
            }
        }
        /// <summary>
        /// Synthesizerのエンジンが停止したタイミングで発生する
        /// </summary>
        void Patch_ChangedPlayingState(Patch sender)
        {
            // Only a transition to not playing is handled: the button images are reset, the
            // handler unsubscribes itself, the synth is stopped immediately and the main play
            // button is reset.
            if (!sender.IsPlaying)
            {
                if (m_playButton != null)
                {
                    m_playButton.SetPlayButtonImages(true);
                }
                Globals.Patch.ChangedPlayingState -= this.Patch_ChangedPlayingState;
                Globals.Playback.StopSynth(global::GameSynth.Playback.StoppingMode.Immediate);
                Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
            }
        }

        /// <summary>
        /// Applies the first preset whose name matches the item: its notes padded with zeros to 16
        /// become "Arp Note Values", e.g. a 4-note preset gives its 4 notes then 12 zeros. Then the
        /// Mode combo is set to "loop" or "one-shot" and the "Arp Notes" slider to the preset's
        /// note count through the controls themselves.
        /// </summary>
        void ngstsmiArp_Click(object sender, EventArgs e)
        {
            var item = sender as NewGameSynthToolStripMenuItem;
            if (item != null)
            {
                foreach (var preset in RetroPatch.ArpPresets)
                {
                    if (preset.Name == item.Text)
                    {
                        //列挙型パネルは除いて、値を更新する
                        var rp = Globals.Patch as RetroPatch;
                        if (rp != null)
                        {
                            var nlp = (NumberListParameter)rp.Parameter_GetInfo(rp.Parameter_GetIndex("Arp Note Values"));
                            var list = new List<float>();
                            foreach (float val in preset.Notes)
                            {
                                list.Add(val);
                            }
                            while (list.Count != 16)
                            {
                                list.Add(0);
                            }
                            nlp.Value = list;
                        }

                        foreach (var c in m_listArpParams)
                        {
                            var cmb = c as GameSynthComboBoxPanel;  //モード用
                            if (cmb != null && cmb.Title == "Mode")
                            {
                                cmb.SelectedIndex = preset.Looping ? cmb.Items.IndexOf("loop") : cmb.Items.IndexOf("one-shot");
                            }
                            else
                            {
                                var slider = c as GameSynthSliderPanel; //Notes用
                                if (slider != null && slider.ParameterName == "Arp Notes")
                                {
                                    slider.SetRealValue(preset.Notes.Length);
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }
        void ngstsmiEnv_Click(object sender, EventArgs e)
        {
            var item = sender as NewGameSynthToolStripMenuItem;
            if (item != null)
            {
                foreach (var preset in RetroPatch.EnvPresets)
                {
                    if (preset.Name == item.Text)
                    {
                        // Points are loaded into the node panel only; the parameter follows
                        // through the panel's node handler.
                        m_envelopePanel.SetNodes(preset.Points);
                        return;
                    }
                }
            }
        }

        void m_cmsArpeggiator_Opening(object sender, CancelEventArgs e)
        {
            //以下場合はContextMenuを出さない
            if (!m_bArpeggiator)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Envelopeパネル持ち「Get Duration Time from Arpeggiator」ボタンイベント
        /// </summary>
        void m_btnDurationFromArp_Click(object sender, EventArgs e)
        {
            var patch = Globals.Patch as RetroPatch;
            if (patch != null && m_allParameterDic.ContainsKey("Duration"))
            {
                // The duration is set through the Duration slider rather than written to the patch
                // directly.
                var durationCtrl = m_allParameterDic["Duration"] as GameSynthSliderPanel;
                if (durationCtrl != null)
                {
                    durationCtrl.SetRealValue(patch.GetDurationFromArp());
                }
            }
        }
        #endregion

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes designer components before the base class disposes the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 3-column, 50/50-row grid: oscillator, filter and sketch pad on top; LFO,
        /// envelope and range below, each filling its cell.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tableLayoutPanel = new TableLayoutPanel();
            this.m_rtgpRange = new RetroTabGroupePanel();
            this.m_rtgpLfo = new RetroTabGroupePanel();
            this.m_rtgpEnvelope = new RetroTabGroupePanel();
            this.m_sketchPad = new SketchPadControl();
            this.m_rtgpOscillator = new RetroTabGroupePanel();
            this.m_rtgpFilter = new RetroTabGroupePanel();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.ColumnCount = 3;
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.m_tableLayoutPanel.Controls.Add(this.m_rtgpRange, 2, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_rtgpLfo, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_rtgpEnvelope, 1, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_sketchPad, 2, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_rtgpOscillator, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_rtgpFilter, 1, 0);
            this.m_tableLayoutPanel.Dock = DockStyle.Fill;
            this.m_tableLayoutPanel.Location = new Point(0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 2;
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.Size = new Size(1220, 687);
            this.m_tableLayoutPanel.TabIndex = 0;
            // 
            // m_rtgpRange
            // 
            this.m_rtgpRange.Dock = DockStyle.Fill;
            this.m_rtgpRange.Location = new Point(815, 346);
            this.m_rtgpRange.Name = "m_rtgpRange";
            this.m_rtgpRange.Size = new Size(402, 338);
            this.m_rtgpRange.TabIndex = 5;
            // 
            // m_rtgpLfo
            // 
            this.m_rtgpLfo.Dock = DockStyle.Fill;
            this.m_rtgpLfo.Location = new Point(3, 346);
            this.m_rtgpLfo.Name = "m_rtgpLfo";
            this.m_rtgpLfo.Size = new Size(400, 338);
            this.m_rtgpLfo.TabIndex = 1;
            // 
            // m_rtgpEnvelope
            // 
            this.m_rtgpEnvelope.Dock = DockStyle.Fill;
            this.m_rtgpEnvelope.Location = new Point(409, 346);
            this.m_rtgpEnvelope.Name = "m_rtgpEnvelope";
            this.m_rtgpEnvelope.Size = new Size(400, 338);
            this.m_rtgpEnvelope.TabIndex = 3;
            // 
            // m_sketchPad
            // 
            this.m_sketchPad.ActiveStrokeCount = -1;
            this.m_sketchPad.ClearStrokeEachTime = false;
            this.m_sketchPad.ComboBoxIndex = 0;
            this.m_sketchPad.Dock = DockStyle.Fill;
            this.m_sketchPad.DrawAnalysisSpectralHoriLine = true;
            this.m_sketchPad.InitialSketchPadSize = new Size(331, 301);
            this.m_sketchPad.Location = new Point(815, 3);
            this.m_sketchPad.Name = "m_sketchPad";
            this.m_sketchPad.NoStrokesText = "Draw here to modulate";
            this.m_sketchPad.NumericUpDownEnabled = true;
            this.m_sketchPad.Size = new Size(402, 337);
            this.m_sketchPad.SketchPadBackgroundImage = null;
            this.m_sketchPad.SketchPadBakColor = Color.White;
            this.m_sketchPad.TabIndex = 4;
            this.m_sketchPad.VisibleBackgroundSelector = false;
            this.m_sketchPad.VisibleColorButton = true;
            this.m_sketchPad.VisibleComboBox = false;
            this.m_sketchPad.VisibleEnvelopeCheckBox = true;
            this.m_sketchPad.VisibleNumericUpDowns = true;
            this.m_sketchPad.VisiblePanCheckBox = true;
            this.m_sketchPad.VisiblePlayButton = true;
            this.m_sketchPad.VisiblePressureCheckBox = true;
            // 
            // m_rtgpOscillator
            // 
            this.m_rtgpOscillator.Dock = DockStyle.Fill;
            this.m_rtgpOscillator.Location = new Point(3, 3);
            this.m_rtgpOscillator.Name = "m_rtgpOscillator";
            this.m_rtgpOscillator.Size = new Size(400, 337);
            this.m_rtgpOscillator.TabIndex = 0;
            // 
            // m_rtgpFilter
            // 
            this.m_rtgpFilter.Dock = DockStyle.Fill;
            this.m_rtgpFilter.Location = new Point(409, 3);
            this.m_rtgpFilter.Name = "m_rtgpFilter";
            this.m_rtgpFilter.Size = new Size(400, 337);
            this.m_rtgpFilter.TabIndex = 2;
            // 
            // RetroEditor
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(73, 77, 80);
            this.Controls.Add(this.m_tableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.MinimumSize = new Size(1100, 600);
            this.Name = "RetroEditor";
            this.Size = new Size(1220, 687);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
