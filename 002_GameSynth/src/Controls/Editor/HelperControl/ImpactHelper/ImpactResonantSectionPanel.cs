/*
 * Edits the resonant modes of an impact sound: a graph of peaks, three tabbed parameter panels, a
 * row of utility buttons and five material preset buttons. The host must call InitializePanels,
 * then the Add*ParameterControl methods, then SetupTabs and
 * SetDetuneSliderAndPitchRangeSliderLocation, and must assign ImpactEditor before playback or an
 * editability change. OnLoad wires the peak graph, utility buttons and material buttons, so their
 * handlers only run after load. Peak edits are forwarded outward as ResonantPeakLocationChanged,
 * and material clicks as MaterialButtonClicked followed by an immediate stop and replay through
 * the main form. Whether the peak graph is editable decides which pitch sliders are shown and
 * which utility buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.DSP;
using GameSynth.Properties;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls.Editor.HelperControl.ImpactHelper
{
    public partial class ImpactResonantSectionPanel : UserControl
    {
        /// <summary>
        /// Page names passed to AddPage, and compared again in m_tabResonant_PageSelected to find
        /// the panel for a selected page.
        /// </summary>
        public const string TAB_GLOBAL = "Global";
        public const string TAB_INDIVIDUAL = "Individual";
        public const string TAB_MODULATION = "Modulation";

        /// <summary>
        /// Strings passed to MaterialButtonClicked as the material name; each button click handler
        /// maps to exactly one of them.
        /// </summary>
        public const string MATERIAL_GLASS = "glass";
        public const string MATERIAL_PLASTIC = "metal1";
        public const string MATERIAL_METAL = "metal2";
        public const string MATERIAL_WOOD = "wood";
        public const string MATERIAL_GRAINS = "grains";

        public delegate void ImpactResonantSectionPanelEventHandler(ImpactResonantSectionPanel sender);
        public delegate void ImpactResonantSectionPanelMaterialButtonClickEventHandler(ImpactResonantSectionPanel sender, string materialName);
        public delegate void ImpactResonantSectionPanelResonantPeakLocationChangeEventHandler(ImpactResonantSectionPanel sender, ResonantPanel.PeakData[] peakDataArray);

        SectionTitlePictureBox m_picSection;

        ResonantPanel m_pnlResonant;

        GameSynthTabControl m_tabResonant;
        GameSynthDoubleBufferedPanel m_pnlGlobal;
        GameSynthDoubleBufferedPanel m_pnlIndividual;
        GameSynthDoubleBufferedPanel m_pnlModulation;

        GraphUtilityPanel m_pnlUtilityButtons;

        /// <summary>
        /// Set by m_pnlResonant_CursorChanged and cleared on mouse leave;
        /// m_pnlResonant_DrawIndicate paints the value tooltip only while it is true.
        /// </summary>
        bool m_bDrawIndicate = false;
        /// <summary>
        /// True only while MaterialButtonClick is inside PerformPlayButtonClick, so a play started
        /// during that call passes true to InitializePatch.
        /// </summary>
        bool m_bPlaybackFromMaterial = false;

        /// <summary>
        /// Used without a null check by the play handler and m_pnlResonant_ChangeEditable, so it
        /// must be assigned before either can run.
        /// </summary>
        ImpactEditor m_impactEditor;

        public event ImpactResonantSectionPanelEventHandler PlaySynth;
        public event ImpactResonantSectionPanelResonantPeakLocationChangeEventHandler ResonantPeakLocationChanged;
        public event ImpactResonantSectionPanelMaterialButtonClickEventHandler MaterialButtonClicked;

        public ImpactEditor ImpactEditor { set { m_impactEditor = value; } }
        /// <summary>
        /// Filled by AddGlobalParameterControl from each slider's displayed name; a slider whose
        /// name is never added stays null and breaks ChangeVisibleSliders.
        /// </summary>
        GameSynthSliderPanel m_sliderBasePitch;
        GameSynthSliderPanel m_sliderPitchSpread;
        GameSynthSliderPanel m_sliderDetune;
        GameSynthSliderPanel m_sliderPitchRange;
        GameSynthSliderPanel m_sliderGlobalDamping;
        GameSynthSliderPanel m_sliderGlobalAmplitude;
        GameSynthSliderPanel m_sliderImpactForce;
        
        GameSynthButton m_btnWood;
        GameSynthButton m_btnPlastic;
        GameSynthButton m_btnMetal;
        GameSynthButton m_btnGlass;
        GameSynthButton m_btnGrains;

        public ImpactResonantSectionPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handlers are attached here rather than in the constructor, and before base.OnLoad, so
        /// the controls are wired by the time Load subscribers run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SetupResonantPanel();

            SetupUtilityButtons();

            SetupMaterialButtons();

            m_tabResonant.PageSelected += new GameSynthTabControl.PageSelectEventHandler(m_tabResonant_PageSelected);

            base.OnLoad(e);
        }

        #region "MaxPeakCount"
        /// <summary>
        /// Guarded against a null graph and does nothing in that case.
        /// </summary>
        public void SetMaximumPeakCount(uint count)
        {
            if (m_pnlResonant != null)
            {
                m_pnlResonant.MaximumPeakCount = count;
            }
        }
        #endregion

        #region "ResonantPanel"

        /// <summary>
        /// The first mode alone decides the branch: with no modes or no envelope on the first mode,
        /// the peaks are rebuilt as editable points; otherwise the graph becomes read-only and
        /// SetPeaksIfHasEnvelope takes the modes directly.
        /// </summary>
        public void ResetModesParameterGUI(ModesParameter param)
        {
            // Editable is forced on first so the editable branch always leaves the graph editable,
            // even after a previous read-only load.
            if (!m_pnlResonant.Editable) m_pnlResonant.Editable = true;
            
            // An empty mode list takes this branch and sets Peaks to an empty array.
            if (param.Modes.Count == 0 ||param.Modes.First().Envelope == null)
            {
                List<ResonantPanel.PeakData> datas = new List<ResonantPanel.PeakData>();

                foreach (Mode mode in param.Modes)
                {
                    // Frequency maps to X, amplitude to Y and damping to the peak's color index.
                    ResonantPanel.PeakData data = new ResonantPanel.PeakData()
                    {
                        Position = new PointF(mode.Frequency, mode.Amplitude),
                        ColorIndex = mode.Damping
                    };

                    // Within this branch the first mode has no envelope, but later modes may still
                    // carry one, so each is copied individually.
                    if (mode.Envelope != null)
                    {
                        data.Envelope = mode.Envelope.ToArray();
                    }

                    datas.Add(data);
                }

                m_pnlResonant.Peaks = datas.ToArray();
            }
            else
            {
                m_pnlResonant.Editable = false;

                m_pnlResonant.SetPeaksIfHasEnvelope(param.Modes);
                
            }
        }

        #endregion

        #region "TabControl"

        /// <summary>
        /// Must run before any Add*ParameterControl call or SetupTabs, since those dereference the
        /// three panels created here.
        /// </summary>
        public void InitializePanels(Color backColor)
        {
            m_pnlGlobal = new GameSynthDoubleBufferedPanel();
            m_pnlIndividual = new GameSynthDoubleBufferedPanel();
            m_pnlModulation = new GameSynthDoubleBufferedPanel();

            GameSynthDoubleBufferedPanel[] pnlArray;
            pnlArray = new GameSynthDoubleBufferedPanel[] { m_pnlGlobal, m_pnlIndividual, m_pnlModulation };

            foreach (GameSynthDoubleBufferedPanel pnl in pnlArray)
            {
                pnl.Location = new Point(0, 0);
                pnl.Size = m_tabResonant.ContentPanelSize;
                pnl.BackColor = backColor;
                pnl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // pnlParam_ControlAdded stacks each added control below the previous one, so
                // controls appear in the order they are added.
                pnl.ControlAdded += new ControlEventHandler(pnlParam_ControlAdded);
            }
        }

        /// <summary>
        /// Any control is added to the Global panel; sliders whose displayed name matches a known
        /// string are also remembered for later visibility and value refreshes. Unmatched names are
        /// added but not remembered.
        /// </summary>
        public void AddGlobalParameterControl(Control ctrl)
        {
            if (ctrl is GameSynthSliderPanel)
            {
                GameSynthSliderPanel panel = ctrl as GameSynthSliderPanel;

                if (panel.DisplayingParameterName == "Base Pitch")
                {
                    m_sliderBasePitch = panel;
                }
                else if (panel.DisplayingParameterName == "Pitch Spread")
                {
                    m_sliderPitchSpread = panel;
                }
                else if (panel.DisplayingParameterName == "Detune")
                {
                    m_sliderDetune = panel;
                }
                else if (panel.DisplayingParameterName == "Pitch Range")
                {
                    m_sliderPitchRange = panel;
                }
                else if (panel.DisplayingParameterName == "Global Damping")
                {
                    m_sliderGlobalDamping = panel;
                }
                else if (panel.DisplayingParameterName == "Global Amplitude")
                {
                    m_sliderGlobalAmplitude = panel;
                }
                else if (panel.DisplayingParameterName == "Impact Force")
                {
                    m_sliderImpactForce = panel;
                }
            }

            m_pnlGlobal.Controls.Add(ctrl);
        }

        public void AddIndividualParameterControl(Control ctrl)
        {
            m_pnlIndividual.Controls.Add(ctrl);
        }

        public void AddModulationParameterControl(Control ctrl)
        {
            m_pnlModulation.Controls.Add(ctrl);
        }

        /// <summary>
        /// Call after the panels are filled; the order of the AddPage calls sets the tab order.
        /// </summary>
        public void SetupTabs()
        {
            m_tabResonant.AddPage(TAB_GLOBAL, m_pnlGlobal);
            m_tabResonant.AddPage(TAB_INDIVIDUAL, m_pnlIndividual);
            m_tabResonant.AddPage(TAB_MODULATION, m_pnlModulation);
        }

        /// <summary>
        /// Detune shares Base Pitch's slot and Pitch Range shares Pitch Spread's slot, position and
        /// tab index alike; ChangeVisibleSliders then shows only one slider of each pair. Requires
        /// all four sliders to have been added.
        /// </summary>
        public void SetDetuneSliderAndPitchRangeSliderLocation()
        {
            m_sliderDetune.Location = m_sliderBasePitch.Location;
            m_sliderDetune.TabIndex = m_sliderBasePitch.TabIndex;
            m_sliderPitchRange.Location = m_sliderPitchSpread.Location;
            m_sliderPitchRange.TabIndex = m_sliderPitchSpread.TabIndex;
            ChangeVisibleSliders();
        }

        #endregion
        #region "ResonantPanel functions"
        void SetupResonantPanel()
        {
            // Ten grid lines each way, overriding the single lines set in the designer.
            m_pnlResonant.GridHorizontalLineCount = 10;
            m_pnlResonant.GridVerticalLineCount = 10;

            m_pnlResonant.PeakAdded += new ResonantPanel.ResonantPanelEventHandler(m_pnlResonant_PeakAdded);
            m_pnlResonant.PeakPositionMoved += new ResonantPanel.ResonantPanelEventHandler(m_pnlResonant_PeakPositionMoved);
            m_pnlResonant.PeakRemoved += new ResonantPanel.ResonantPanelEventHandler(m_pnlResonant_PeakRemoved);
            m_pnlResonant.PeaksSet += new ResonantPanel.ResonantPanelEventHandler(m_pnlResonant_PeaksSet);
            m_pnlResonant.DrawIndicate += new ResonantPanel.ResonantPanelDrawingEventHandler(m_pnlResonant_DrawIndicate);

            m_pnlResonant.CursorChanged += new EventHandler(m_pnlResonant_CursorChanged);
            m_pnlResonant.MouseLeave += new EventHandler(m_pnlResonant_MouseLeave);
            
            m_pnlResonant.ChangeEditabled += new ResonantPanel.ResonantPanelEventHandler(m_pnlResonant_ChangeEditable);
        }
        #endregion

        #region "UtilityButton"

        void SetupUtilityButtons()
        {
            // Flip buttons are turned off; the remaining buttons get handlers and the tooltips
            // below.
            m_pnlUtilityButtons.ButtonFlipX = false;
            m_pnlUtilityButtons.ButtonFlipY = false;

            m_pnlUtilityButtons.ButtonAlignClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonAlignClick);
            m_pnlUtilityButtons.ButtonBandClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonBandClick);
            m_pnlUtilityButtons.ButtonClearClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonClearClick);
            m_pnlUtilityButtons.ButtonDownClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonDownClick);
            m_pnlUtilityButtons.ButtonLeftClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonLeftClick);
            m_pnlUtilityButtons.ButtonMinusClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonMinusClick);
            m_pnlUtilityButtons.ButtonPlayClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonPlayClick);
            m_pnlUtilityButtons.ButtonPlusClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonPlusClick);
            m_pnlUtilityButtons.ButtonRandomClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonRandomClick);
            m_pnlUtilityButtons.ButtonRightClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonRightClick);
            m_pnlUtilityButtons.ButtonUpClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonUpClick);

            Dictionary<GraphUtilityPanel.ButtonKinds, string> dic = new Dictionary<GraphUtilityPanel.ButtonKinds, string>()
            {
                {GraphUtilityPanel.ButtonKinds.Random, "Randomize"},
                {GraphUtilityPanel.ButtonKinds.Clear, "Clear"},
                {GraphUtilityPanel.ButtonKinds.Left, "Pitch down"},
                {GraphUtilityPanel.ButtonKinds.Right, "Pitch up"},
                {GraphUtilityPanel.ButtonKinds.Up, "Higher amplitude"},
                {GraphUtilityPanel.ButtonKinds.Down, "Lower amplitude"},
                {GraphUtilityPanel.ButtonKinds.Plus, "Higher damping"},
                {GraphUtilityPanel.ButtonKinds.Minus, "Lower damping"},
                {GraphUtilityPanel.ButtonKinds.Band, "Stretch modes"},
                {GraphUtilityPanel.ButtonKinds.Align, "Adjust amplitudes"},
                {GraphUtilityPanel.ButtonKinds.Play, "Play"},
            };

            foreach (KeyValuePair<GraphUtilityPanel.ButtonKinds, string> kv in dic)
            {
                m_pnlUtilityButtons.AddToolTip(kv.Key, kv.Value);
            }
        }

        #endregion

        #region "MaterialButton"

        void SetupMaterialButtons()
        {
            m_btnGlass.Click += new EventHandler(m_btnGlass_Click);
            m_btnPlastic.Click += new EventHandler(m_btnPlastic_Click);
            m_btnMetal.Click += new EventHandler(m_btnMetal_Click);
            m_btnWood.Click += new EventHandler(m_btnWood_Click);
            m_btnGrains.Click += new EventHandler(m_btnGrains_Click);
        }

        /// <summary>
        /// Does nothing when no one listens to MaterialButtonClicked, so neither the stop nor the
        /// replay happens then.
        /// </summary>
        void MaterialButtonClick(string materialName)
        {
            if (this.MaterialButtonClicked != null)
            {
                // In read-only mode the analyzed peaks are cleared before the material is applied.
                if (!m_pnlResonant.Editable) m_pnlResonant.RemoveAllPeaks();

                this.MaterialButtonClicked(this, materialName);

                // 連続で押下された場合、その直前に再生している音が止まらないので、
                // 明示的に停止し直後に再生する。
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                // The flag is set only around the synchronous call and cleared right after it.
                m_bPlaybackFromMaterial = true;
                Globals.MainForm.PerformPlayButtonClick();
                m_bPlaybackFromMaterial = false;
            }
        }

        /// <summary>
        /// Stops immediately, restores the play image on the button and unsubscribes; removal with
        /// a new delegate works because delegates compare by target and method.
        /// </summary>
        void StopSynth()
        {
            Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
            m_pnlUtilityButtons.SetPlayButtonImages(true);
            // 再生終了のイベントをはずす
            Globals.Patch.ChangedPlayingState -= new Patch.PatchEventHandler(Patch_ChangedPlayingState);
        }
        #endregion

        /// <summary>
        /// Editable shows Base Pitch, Pitch Spread and Impact Force; read-only shows Detune and
        /// Pitch Range in the same slots instead.
        /// </summary>
        void ChangeVisibleSliders()
        {
            m_sliderBasePitch.Visible = m_sliderPitchSpread.Visible = m_pnlResonant.Editable;
            m_sliderImpactForce.Visible = m_pnlResonant.Editable;
            m_sliderDetune.Visible = m_sliderPitchRange.Visible = !m_pnlResonant.Editable;
        }

        #region "Event"
        void m_pnlUtilityButtons_ButtonAlignClick(GraphUtilityPanel sender)
        {
            m_pnlResonant.AlignmentPeakHeight();
        }

        void m_pnlUtilityButtons_ButtonBandClick(GraphUtilityPanel sender)
        {
            m_pnlResonant.EvenlyPeaks();
        }

        /// <summary>
        /// Selected mode removes the selected peaks; Single mode removes the selected peak, or
        /// every peak when none is selected, which is marked by uint.MaxValue. Other modes do
        /// nothing.
        /// </summary>
        void m_pnlUtilityButtons_ButtonClearClick(GraphUtilityPanel sender)
        {
            if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlResonant.RemovePeaks(m_pnlResonant.MultiSelection.SelectedIndexList);
            }
            else if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Single)
            {
                if (m_pnlResonant.SelectedPeakIndex != uint.MaxValue)
                {
                    m_pnlResonant.RemovePeaks(new List<uint>() { m_pnlResonant.SelectedPeakIndex });
                }
                else
                {
                    m_pnlResonant.RemoveAllPeaks();
                }
            }
        }

        /// <summary>
        /// Down, Left, Right and Up follow one pattern: Selected mode shifts the selected peaks,
        /// Single mode passes the single selected index as given, and other modes do nothing. Steps
        /// come from ShiftXPositionValue and ShiftYPositionValue, 0.001 in the designer.
        /// </summary>
        void m_pnlUtilityButtons_ButtonDownClick(GraphUtilityPanel sender)
        {
            if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlResonant.ShiftDownPeaks(m_pnlResonant.ShiftYPositionValue, m_pnlResonant.MultiSelection.SelectedIndexList);
            }
            else if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Single)
            {
                m_pnlResonant.ShiftDownPeaks(m_pnlResonant.ShiftYPositionValue, new List<uint>() { m_pnlResonant.SelectedPeakIndex });
            }
        }

        void m_pnlUtilityButtons_ButtonLeftClick(GraphUtilityPanel sender)
        {
            if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlResonant.ShiftLeftPeaks(m_pnlResonant.ShiftXPositionValue, m_pnlResonant.MultiSelection.SelectedIndexList);
            }
            else if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Single)
            {
                m_pnlResonant.ShiftLeftPeaks(m_pnlResonant.ShiftXPositionValue, new List<uint>() { m_pnlResonant.SelectedPeakIndex });
            }
        }

        /// <summary>
        /// Minus and Plus change the color index of the same peaks; false here and true in the Plus
        /// handler choose the direction.
        /// </summary>
        void m_pnlUtilityButtons_ButtonMinusClick(GraphUtilityPanel sender)
        {
            if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlResonant.PeaksColorChange(m_pnlResonant.MultiSelection.SelectedIndexList, false);
            }
            else if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Single)
            {
                m_pnlResonant.PeaksColorChange(new List<uint>() { m_pnlResonant.SelectedPeakIndex }, false);
            }
        }

        /// <summary>
        /// The engine mode toggles the button: when not in synth mode it starts playback, otherwise
        /// it stops it.
        /// </summary>
        void m_pnlUtilityButtons_ButtonPlayClick(GraphUtilityPanel sender)
        {
            if (Globals.Playback.EngineMode != Playback.Mode.Synth)
            {
                if (PlaySynth != null) PlaySynth(this);

                // ボタンを停止用にする
                m_pnlUtilityButtons.SetPlayButtonImages(false);

                // The playing-state handler is attached only when InitializePatch succeeds; on
                // failure the button keeps its stop image.
                if (m_impactEditor.InitializePatch(true, m_bPlaybackFromMaterial))
                {
                    // 再生終了のイベントを登録
                    Globals.Patch.ChangedPlayingState += new Patch.PatchEventHandler(Patch_ChangedPlayingState);
                    Globals.Playback.PlaySynth(Globals.Patch);
                }
            }
            else
            {
                // IsPlaying is cleared before StopSynth detaches the playing-state handler.
                Globals.Patch.IsPlaying = false;
                StopSynth();
            }
        }

        void m_pnlUtilityButtons_ButtonPlusClick(GraphUtilityPanel sender)
        {
            if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlResonant.PeaksColorChange(m_pnlResonant.MultiSelection.SelectedIndexList, true);
            }
            else if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Single)
            {
                m_pnlResonant.PeaksColorChange(new List<uint>() { m_pnlResonant.SelectedPeakIndex }, true);
            }
        }

        /// <summary>
        /// In Single mode with no selection, existing peaks are all randomized and an empty graph
        /// gets new random peaks.
        /// </summary>
        void m_pnlUtilityButtons_ButtonRandomClick(GraphUtilityPanel sender)
        {
            if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlResonant.RandomPeaks(m_pnlResonant.MultiSelection.SelectedIndexList);
            }
            else if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Single)
            {
                if (m_pnlResonant.SelectedPeakIndex != uint.MaxValue)
                {
                    m_pnlResonant.RandomPeaks(new List<uint>() { m_pnlResonant.SelectedPeakIndex });
                }
                else if (m_pnlResonant.Peaks.Length != 0) 
                {
                    m_pnlResonant.RandomAllPeaks();
                }
                else
                {
                    // Peakひとつもない場合はみんなランダムに出す
                    m_pnlResonant.CreateRandomPeaks();
                }
            }
        }

        void m_pnlUtilityButtons_ButtonRightClick(GraphUtilityPanel sender)
        {
            if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlResonant.ShiftRightPeaks(m_pnlResonant.ShiftXPositionValue, m_pnlResonant.MultiSelection.SelectedIndexList);
            }
            else if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Single)
            {
                m_pnlResonant.ShiftRightPeaks(m_pnlResonant.ShiftXPositionValue, new List<uint>() { m_pnlResonant.SelectedPeakIndex });
            }
        }

        void m_pnlUtilityButtons_ButtonUpClick(GraphUtilityPanel sender)
        {
            if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Selected)
            {
                m_pnlResonant.ShiftUpPeaks(m_pnlResonant.ShiftYPositionValue, m_pnlResonant.MultiSelection.SelectedIndexList);
            }
            else if (m_pnlResonant.MultiSelection.Mode == ResonantPanel.MultiSelectionMode.Single)
            {
                m_pnlResonant.ShiftUpPeaks(m_pnlResonant.ShiftYPositionValue, new List<uint>() { m_pnlResonant.SelectedPeakIndex });
            }
        }

        /// <summary>
        /// ControlAdded fires after the add, so Count includes the new control and Count - 2 is the
        /// previous one. The first control sits at 6; each later one at the previous Bottom plus 6,
        /// so a previous Bottom of 40 puts the next Top at 46.
        /// </summary>
        void pnlParam_ControlAdded(object sender, ControlEventArgs e)
        {
            GameSynthDoubleBufferedPanel panel = sender as GameSynthDoubleBufferedPanel;

            if (panel != null)
            {
                int position = 0;

                if (panel.Controls.Count != 1)
                {
                    position = panel.Controls[panel.Controls.Count - 2].Bottom + 3;
                }
                
                if (panel.Controls.Count == 1)
                {
                    position += 6;
                }
                else
                {
                    position += 3;
                }

                e.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                e.Control.Top = position;
                // Width comes from the panel's preferred size, and the right anchor keeps it
                // tracking the panel on resize.
                e.Control.Width = panel.PreferredSize.Width;
            }
        }

        /// <summary>
        /// All four peak events (add, move, remove, set) are forwarded unchanged as
        /// ResonantPeakLocationChanged with the peak array they carry.
        /// </summary>
        void m_pnlResonant_PeakAdded(ResonantPanel sender, ResonantPanel.PeakData[] peakDataArray)
        {
            if (ResonantPeakLocationChanged != null) ResonantPeakLocationChanged(this, peakDataArray);
        }

        void m_pnlResonant_PeakPositionMoved(ResonantPanel sender, ResonantPanel.PeakData[] peakDataArray)
        {
            if (ResonantPeakLocationChanged != null) ResonantPeakLocationChanged(this, peakDataArray);
        }

        void m_pnlResonant_PeakRemoved(ResonantPanel sender, ResonantPanel.PeakData[] peakDataArray)
        {
            if (ResonantPeakLocationChanged != null) ResonantPeakLocationChanged(this, peakDataArray);
        }

        void m_pnlResonant_PeaksSet(ResonantPanel sender, ResonantPanel.PeakData[] peakDataArray)
        {
            if (ResonantPeakLocationChanged != null) ResonantPeakLocationChanged(this, peakDataArray);
        }

        /// <summary>
        /// Paints the value box for the peak under the cursor, or else the selected peak;
        /// uint.MaxValue means there is none.
        /// </summary>
        void m_pnlResonant_DrawIndicate(ResonantPanel sender, PaintEventArgs e)
        {
            if (m_bDrawIndicate)
            {
                // マウスの下にあるPeakを優先的に求める
                uint index = m_pnlResonant.UnderCursorPeakIndex;

                // なければ最後に選択したPeakを
                if (index == uint.MaxValue) index = m_pnlResonant.SelectedPeakIndex;

                if (index != uint.MaxValue)
                {
                    Nullable<ResonantPanel.PeakData> nullableData = m_pnlResonant.GetPeakDataAt((int)index);

                    if (nullableData.HasValue)
                    {
                        // Rebuilds a Mode from the peak's X, color index and Y.
                        Mode mode = new Mode(nullableData.Value.Position.X, nullableData.Value.ColorIndex, nullableData.Value.Position.Y);
                        float globalPitch = (float)Globals.Patch.Parameter_GetValue("Base Pitch");
                        float pitchSpread = (float)Globals.Patch.Parameter_GetValue("Pitch Spread");
                        float globalDamping = (float)Globals.Patch.Parameter_GetValue("Global Damping");
                        // Editable values are scaled by patch globals: Base Pitch 100, X 0.5 and
                        // Pitch Spread 2000 give 100 + 0.5 * 2000 = 1100 Hz.
                        float adjustedFrequency = globalPitch + mode.Frequency * pitchSpread;
                        // exp(7*d)/exp(7) equals exp(7*(d-1)): d = 1 gives 1, so 0.001 + 100 =
                        // 100.001; d = 0 gives about 0.00091, so about 0.092.
                        float decayTime = (float)(Math.Exp((double)(7 * globalDamping)) / Math.Exp(7));
                        decayTime = 0.001f + decayTime * 100;
                        float amp = mode.Amplitude;

                        // In read-only mode the raw peak values are passed to GetAnalyzedRawData
                        // instead of using the global scaling.
                        if (!m_pnlResonant.Editable)
                        {
                            adjustedFrequency = mode.Frequency;
                            amp = mode.Amplitude;
                            decayTime = mode.Damping;

                            m_pnlResonant.GetAnalyzedRawData(ref adjustedFrequency, ref amp, ref decayTime);
                        }

                        String str;
                        str = "Frequency=" + adjustedFrequency.ToString("0.00") + " Hz" + Environment.NewLine;
                        str += "Damping=" + decayTime.ToString("0.00") + Environment.NewLine;
                        str += "Amplitude=" + amp.ToString("0.00");
                        Size textSize = TextRenderer.MeasureText(str, this.Font);
                        // The box starts 5 px right of and below the cursor, and at least 10 px
                        // from the top and left edges.
                        Point controlPoint = m_pnlResonant.PointToClient(MousePosition);
                        controlPoint.X = Math.Max(10, controlPoint.X + 5);
                        controlPoint.Y = Math.Max(10, controlPoint.Y + 5);
                        Rectangle textRectangle = new Rectangle(controlPoint, textSize);

                        // 文字にはみ出したら戻す処理
                        if (textRectangle.Bottom >= m_pnlResonant.Height - 10)
                            textRectangle.Y = m_pnlResonant.Height - textRectangle.Height - 10;

                        // Like the bottom check, this keeps a 10 px margin from the panel's right
                        // edge.
                        if (textRectangle.Right >= m_pnlResonant.Width - 10)
                            textRectangle.X = m_pnlResonant.Width - textRectangle.Width - 10;

                        // Background uses alpha 200 over the control's back color.
                        using (SolidBrush brush = new SolidBrush(Color.FromArgb(200, this.BackColor)))
                            e.Graphics.FillRectangle(brush, textRectangle);
                        TextRenderer.DrawText(e.Graphics, str, this.Font, textRectangle, Color.White, Color.Transparent, TextFormatFlags.Default);

                        // Border is the back color lightened by 50 per channel, capped at 255.
                        using (Pen pen = new Pen(Color.FromArgb(Math.Min(255, this.BackColor.R + 50), Math.Min(255, this.BackColor.G + 50), Math.Min(255, this.BackColor.B + 50)), 1))
                            e.Graphics.DrawRectangle(pen, textRectangle);
                    }
                }
            }
        }

        /// <summary>
        /// The tooltip is drawn only for the SizeAll or Hand cursor; Refresh forces an immediate
        /// repaint so DrawIndicate runs with the new flag.
        /// </summary>
        void m_pnlResonant_CursorChanged(object sender, EventArgs e)
        {
            m_bDrawIndicate = m_pnlResonant.Cursor.Equals(Cursors.SizeAll) || m_pnlResonant.Cursor.Equals(Cursors.Hand);
            m_pnlResonant.Refresh();
        }

        void m_pnlResonant_MouseLeave(object sender, EventArgs e)
        {
            m_bDrawIndicate = false;
            m_pnlResonant.Refresh();
        }

        /// <summary>
        /// Of the fifteen EnableButtons flags, four are always true and the rest follow Editable.
        /// </summary>
        void m_pnlResonant_ChangeEditable(ResonantPanel sender, ResonantPanel.PeakData[] peakDataArray)
        {
            bool value = sender.Editable;

            m_pnlUtilityButtons.EnableButtons(value, true, value, value, value, value, value, value, value, value, value, value, true, true, true);
            ChangeVisibleSliders();

            // On switching to read-only, four sliders reload their values from the patch.
            if (!sender.Editable)
            {
                UpdateSlider(m_sliderDetune);
                UpdateSlider(m_sliderPitchRange);
                UpdateSlider(m_sliderGlobalAmplitude);
                UpdateSlider(m_sliderGlobalDamping);
            }
            m_impactEditor.SetEnabledToSketchPadAndSurfaces(value);
        }

        /// <summary>
        /// Finds the patch parameter by the slider's ParameterName and copies its value and random
        /// range; the cast requires a NumberParameter.
        /// </summary>
        void UpdateSlider(GameSynthSliderPanel sliderPanel)
        {
            Parameter param = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(sliderPanel.ParameterName));
            sliderPanel.SetRealValue((float)param.Value);
            sliderPanel.RandomValue = ((NumberParameter)param).RandomRange;
        }

        void m_btnGlass_Click(object sender, EventArgs e)
        {
            MaterialButtonClick(MATERIAL_GLASS);
        }

        void m_btnPlastic_Click(object sender, EventArgs e)
        {
            MaterialButtonClick(MATERIAL_PLASTIC);
        }

        void m_btnMetal_Click(object sender, EventArgs e)
        {
            MaterialButtonClick(MATERIAL_METAL);
        }

        void m_btnWood_Click(object sender, EventArgs e)
        {
            MaterialButtonClick(MATERIAL_WOOD);
        }

        void m_btnGrains_Click(object sender, System.EventArgs e)
        {
            MaterialButtonClick(MATERIAL_GRAINS);
        }

        /// <summary>
        /// Runs on each playing-state change but acts only when playback has ended, then also
        /// resets the main form's play button.
        /// </summary>
        void Patch_ChangedPlayingState(Patch sender)
        {
            if (!sender.IsPlaying)
            {
                StopSynth();
                // 再生ボタンを再生用に戻す
                m_pnlUtilityButtons.SetPlayButtonImages(true);
                // 再生終了のイベントをはずす
                Globals.Patch.ChangedPlayingState -= new Patch.PatchEventHandler(Patch_ChangedPlayingState);
                Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
            }
        }

        /// <summary>
        /// Re-fits the selected page's panel to the tab content area; unknown page names are
        /// ignored.
        /// </summary>
        void m_tabResonant_PageSelected(GameSynthTabControl sender, string pageName)
        {
            Panel panel = null;

            if (pageName == TAB_GLOBAL)
            {
                panel = m_pnlGlobal;
            }
            else if (pageName == TAB_INDIVIDUAL)
            {
                panel = m_pnlIndividual;
            }
            else if (pageName == TAB_MODULATION)
            {
                panel = m_pnlModulation;
            }

            if (panel != null)
            {
                panel.Location = new Point(0, 0);
                panel.Size = m_tabResonant.ContentPanelSize;
            }
        }
        #endregion
    }
}
