/*
 * Edits a voice-effects patch on screen. The editor shows a grid of available effect names, a
 * scrolling panel that stacks one effect panel per entry of the patch's effect list, two LFO and
 * two envelope modulation panels, and a sketch pad whose strokes become parameter curves for
 * playback. SetupEffectsPanel uses reflection to map each effect data type to a panel type, and
 * AddEffectItem builds a panel, wires its events and places it at a Y chosen by one of three
 * position getters. Dragging a name from the grid inserts an effect, and dragging an existing
 * panel reorders it; DragOver, Paint and DragDrop share the pending drop through m_positionOfDrop
 * and m_typeOfEffectListDrop. OnLoad must run its setup steps first, because they fill the two
 * type maps that ResetParameters relies on when it tears down every panel and rebuilds the list
 * from the current patch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GameSynth.Controls;
using GameSynth.Controls.CustomDataGridViewItems;
using GameSynth.Controls.Editor.HelperControl.VoiceFXHelper;
using GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters;
using GameSynth.Data;
using GameSynth.Data.Patches.VoiceFX;
using System.Runtime.InteropServices;

namespace GameSynth {
    /// <summary>
    /// Specialises EditorBase for VoiceFX patches: CheckPatchType accepts only VoiceFXPatch, and
    /// the base hooks for playback, tutorials, key handling and parameter renaming are overridden
    /// to reach into the effect panels.
    /// </summary>
    public class VoiceFXEditor : EditorBase {
        /// <summary>
        /// The kind of drop that the latest DragOver accepted. It tells DragDrop whether to insert
        /// a new effect named by a string from the grid or to move an existing effect panel to a
        /// new place.
        /// </summary>
        private enum EffectListDropTypes {
            None,
            AddEffectItem,
            ReplaceEffectItemPosition
        }

        /// <summary>
        /// Win32 message ids passed to SendMessage. WM_SETREDRAW turns repainting off (wParam 0) or
        /// on (wParam 1). WM_VSCROLL with wParam 0 scrolls up one line and with wParam 1 scrolls
        /// down one line.
        /// </summary>
        private const uint WM_SETREDRAW = 11U;
        private const uint WM_VSCROLL = 277U;
        private const String MESSAGE_UNABLE_TO_ADD_EFFECT = "Unable to add new effects during playback.";
        /// <summary>
        /// Duration in seconds. It is used when the input sample's length can't be read, and it is
        /// also the starting value of m_duration.
        /// </summary>
        private const Single DEFAULT_SKETCHPAD_DURATION = 1f;

        /// <summary>
        /// Play button that gets its images reset when playback ends. It is assigned when the
        /// sketch pad's play button is clicked.
        /// </summary>
        private GameSynth.Controls.IPlayButtonControl m_playButton;
        
        /// <summary>
        /// Maps an effect display name to its effect data type; it comes from
        /// VoiceFXPatch.AvailableEffects. Its keys are both the grid row texts and the string
        /// payload of a drag from the grid.
        /// </summary>
        private Dictionary<String, Type> m_dicEffectItems;
        /// <summary>
        /// Maps an effect data type to the panel control type that edits it; SetupEffectsPanel
        /// fills it by reflection. Effects whose type is missing here get no panel at all.
        /// </summary>
        private Dictionary<Type, Type> m_dicEffectItemControls;

        /// <summary>
        /// Set only by UpdateDropPosition, and reset to None at the start of every DragOver, so it
        /// reflects the latest hover position alone.
        /// </summary>
        private EffectListDropTypes m_typeOfEffectListDrop = EffectListDropTypes.None;
        /// <summary>
        /// Last effect panel that received focus; it is the starting point for Ctrl+Tab cycling. It
        /// can refer to a panel that has since been removed, which is why the key handler checks
        /// that the sorted list still contains it.
        /// </summary>
        private VoiceFXEffectPanelBase m_lastEnteredEffect;
        /// <summary>
        /// While true, the ControlRemoved handler does nothing. ClearAllEffects raises it so that a
        /// bulk removal does not restack the panels once per removed panel.
        /// </summary>
        private Boolean m_bSkipReplaceEffect;
        /// <summary>
        /// Y of the pending drop in m_pnlEffects client coordinates, or null when the cursor is not
        /// over a gap between panels. Paint draws the insertion line only while this has a value.
        /// </summary>
        private Int32? m_positionOfDrop = null;

        /// <summary>
        /// Stroke duration in seconds chosen in the duration form. The sketch pad reads it in
        /// milliseconds through GetDurationFromEditor.
        /// </summary>
        private Single m_duration = DEFAULT_SKETCHPAD_DURATION;
        /// <summary>
        /// One redirector per effect panel, added in ControlAdded. ResetParameters releases all of
        /// them and disposes their controls before rebuilding.
        /// </summary>
        private List<MouseWheelMessageRedirector> m_redirectors = new List<MouseWheelMessageRedirector>();

        private System.ComponentModel.IContainer components;
        private GameSynth.Controls.SectionTitlePictureBox m_picTitleModulations;
        private VoiceFXModulationLfoPanel m_pnlLfo1;
        private VoiceFXModulationLfoPanel m_pnlLfo2;
        private VoiceFXModulationEnvelopePanel m_pnlEnvelope1;
        private VoiceFXModulationEnvelopePanel m_pnlEnvelope2;
        private GameSynth.Controls.SectionTitlePictureBox m_picTitleSketchPad;
        private VoiceFXModulationSourcePanel m_pnlSketchPadX;
        private VoiceFXModulationSourcePanel m_pnlSketchPadY;
        private VoiceFXModulationSourcePanel m_pnlSketchPadPressure;
        private GameSynth.Controls.SketchPadControl m_skechPad;
        private GameSynth.Controls.GameSynthDoubleBufferedPanel m_pnlSketchPadContainer;
        private GameSynth.Controls.GameSynthDataGridView m_dgvEffects;
        private GameSynth.Controls.CustomDataGridViewItems.VoiceFXEffectCellColumn Column1;
        private GameSynth.Controls.SectionTitlePictureBox m_picTitleEffects;
        private GameSynth.Controls.GameSynthCustomScrollBarPanel2 m_pnlEffects;
        private System.Windows.Forms.TableLayoutPanel m_tableLfoEnvelope;

        /// <summary>
        /// Calls InitializeComponent first, because every later step uses the designer-created
        /// controls.
        /// </summary>
        public VoiceFXEditor() {
            InitializeComponent();

            // The sketch pad sits inside m_pnlSketchPadContainer, not directly on this control, so
            // adding it never raises this control's ControlAdded. The call runs that handling by
            // hand for the sketch pad.
            this.OnControlAdded(new ControlEventArgs(this.m_skechPad));
            // Disposal releases class-level image and waveform caches, as handled in
            // VoiceFXEditor_Disposed.
            this.Disposed += new System.EventHandler(this.VoiceFXEditor_Disposed);

            // Mouse-wheel redirection for the effects panel itself; each effect panel gets its own
            // redirector when it is added in m_pnlEffects_ControlAdded.
            MouseWheelMessageRedirector.SetRedirect(this.m_pnlEffects);
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Scrolls ctrl while a drag nears its edges. Nothing happens unless the cursor is within
        /// 50 px of the top or bottom, or beyond them. For a control 772 px tall, Y=740 sends 4
        /// line-down messages and Y=800 sends 10; Y=30 sends 4 line-up messages and Y=-5 sends 10.
        /// Redraw is switched off while the messages are sent, so the panel repaints once at the
        /// end instead of once per line.
        /// </summary>
        private static void SendScrollingMessage(Control ctrl) {
            Point p = ctrl.PointToClient(Cursor.Position);
            if (p.Y > ctrl.Height - 50 || p.Y < 50) {
                SendMessage(ctrl.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);

                int repetiveMessage = 0;
                int messageType = -1;

                if (p.Y > ctrl.Height - 50) {
                    repetiveMessage = (p.Y > ctrl.Height) ? 10 : 4;
                    messageType = 1;
                } else if (p.Y < 50) {
                    repetiveMessage = (p.Y < 0) ? 10 : 4;
                    messageType = 0;
                }

                if (repetiveMessage != 0 && (messageType == 0 || messageType == 1)) {
                    for (int i = 0; i < repetiveMessage; i++) {
                        SendMessage(ctrl.Handle, WM_VSCROLL, (IntPtr)messageType, IntPtr.Zero);
                    }
                }

                // Redraw must be switched back on before the refresh, or the panel stays frozen.
                // Custom scroll-bar panels draw their own bars, so those bars are redrawn
                // explicitly to follow the new scroll position.
                SendMessage(ctrl.Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                GameSynth.Controls.GameSynthCustomScrollBarPanel scrollableParent = ctrl as GameSynth.Controls.GameSynthCustomScrollBarPanel;
                if (scrollableParent != null) {
                    scrollableParent.RedrawScrollBars();
                }
                ctrl.Refresh();
            }
        }

        /// <summary>
        /// The order matters: SetupEffectsDataGridView fills m_dicEffectItems, and
        /// SetupEffectsPanel builds the panel-type map before it creates panels from the patch.
        /// base.OnLoad runs last, so Load subscribers see an editor that is fully set up.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            this.SetupSketchPadModulationSourcePanles();
            this.SetupSketchPad();
            this.SetupEffectsDataGridView();
            this.SetupModulationPanels();
            this.SetupEffectsPanel();

            base.OnLoad(e);
        }

        /// <summary>
        /// Editor keys are ignored whenever a text box has focus, even one nested inside container
        /// controls, so that typing is not taken over. The effect panels are handled in
        /// top-to-bottom screen order, not in collection order.
        /// </summary>
        public override void OnGameSynthKeyEvent(System.Windows.Forms.KeyEventArgs e) {
            if (!this.ActiveControlIsTextBox(this.ActiveControl)) {
                e.Handled = true;

                List<Control> panels = this.GetEffectItemControlTopPositionSortedList();
                switch (e.KeyCode) {
                    case Keys.Home:
                        this.m_pnlEffects.ScrollControlIntoView(panels.First<Control>());
                        panels.First<Control>().Focus();
                        return;

                    case Keys.End:
                        this.m_pnlEffects.ScrollControlIntoView(panels.Last<Control>());
                        panels.Last<Control>().Focus();
                        return;

                    // A plain Tab is left unhandled so that normal focus navigation works.
                    // Ctrl+Tab moves to the next panel and Ctrl+Shift+Tab to the previous one,
                    // wrapping at the ends. For example, with three panels and the third last
                    // entered, Ctrl+Tab goes to the first.
                    case Keys.Tab:
                        e.Handled = false;
                        if (e.Control) {
                            e.Handled = true;
                            Control item = null;
                            // With no remembered panel, or one that is no longer in the list,
                            // cycling starts at the first panel (forward) or the last panel
                            // (backward).
                            if (this.m_lastEnteredEffect == null || !panels.Contains(this.m_lastEnteredEffect)) {
                                item = e.Shift ? panels.Last<Control>() : panels.First<Control>();
                            } else {
                                int index = panels.IndexOf(this.m_lastEnteredEffect);
                                if (e.Shift) {
                                    item = this.m_lastEnteredEffect != panels.First<Control>() ? panels[index - 1] : panels.Last<Control>();
                                } else {
                                    item = this.m_lastEnteredEffect != panels.Last<Control>() ? panels[index + 1] : panels.First<Control>();
                                }
                            }
                            this.m_pnlEffects.ScrollControlIntoView(item);
                            item.Focus();
                        }
                        return;

                    case Keys.Delete:
                        {
                            // Delete acts only when focus lies inside one of the panels. The panel
                            // that holds focus is asked to remove itself through its own Remove
                            // method.
                            if (!panels.Exists((Control ctrl) => ctrl.ContainsFocus)) {
                                return;
                            }
                            VoiceFXEffectPanelBase voiceFXEffect = panels.Single(ctrl => ctrl.ContainsFocus) as VoiceFXEffectPanelBase;
                            if (voiceFXEffect != null) {
                                voiceFXEffect.Remove();
                            }
                            return;
                        }
                }
                // Keys not handled above stay unhandled, so other handlers can still see them.
                e.Handled = false;
            }
        }

        /// <summary>
        /// Only resets the parameter map here. The effect panels and their controls are built in
        /// SetupEffectsPanel and in ResetParameters.
        /// </summary>
        public override void InitializeParameters(Patch patch) {
            this.m_allParameterDic = new Dictionary<String, Control>();
        }

        public override void UpdateStylusInfo(object data) {
            this.m_skechPad.UpdateStylusInfo(data);
        }

        protected override void OnSizeChanged(EventArgs e) {
            this.Refresh();
            base.OnSizeChanged(e);
        }

        public override Boolean CheckPatchType(Patch patch) {
            return patch is GameSynth.Data.VoiceFXPatch;
        }

        /// <summary>
        /// Turns the sketch pad strokes into parameter curves on the patch before Initialize runs.
        /// Playback starts only when Initialize returns true, and listeners are told first through
        /// RaisePatchInitialized.
        /// </summary>
        public override void PlaybackByMainPlayButton() {
            GameSynth.Data.VoiceFXPatch patch = Globals.Patch as GameSynth.Data.VoiceFXPatch;
            if (patch != null) {
                patch.SetSketchPadParameterCurves(this.BuildParameterCurveList());
                if (patch.Initialize(false)) {
                    this.RaisePatchInitialized();
                    Globals.Playback.PlaySynth(Globals.Patch);
                }
            }
        }

        public override void Shown() {
            this.ShownHelperForEditorWithSketchPad();
            base.Shown();
        }

        /// <summary>
        /// Mirrors the subscriptions made in GetVoiceFXEffectPanel. Removing with new delegate
        /// instances works because delegate equality compares the target object and the method. Any
        /// event added there must also be removed here, or a discarded panel keeps calling into
        /// this editor.
        /// </summary>
        private void UnsubscribePanels(Control.ControlCollection c) {
            foreach (Control control in c) {
                VoiceFXEffectPanelBase panel = control as VoiceFXEffectPanelBase;
                if (panel != null) {
                    panel.SizeChanged -= new System.EventHandler(this.pnlEffect_SizeChanged);
                    panel.RemoveEffect -= new VoiceFXEffectPanelBase.VoiceFXEffectPanelEventHandler(this.pnlEffect_RemoveEffect);
                    panel.BypassStateChanged -= new VoiceFXEffectPanelBase.VoiceFXEffectPanelEventHandler(this.pnlEffect_BypassStateChanged);
                    panel.FilePathChanged -= new VoiceFXEffectPanelBase.VoiceFXEffectPanelEventHandler(this.pnlEffect_FilePathChanged);
                    panel.SliderMetaParameterAssigned -= new VoiceFXEffectPanelBase.VoiceFXEffectPanelEventHandler(this.pnlEffect_SliderMetaParameterAssigned);
                    panel.ModulationSourceChanged -= new VoiceFXEffectPanelBase.VoiceFXEffectPanelEventHandler(this.pnlEffect_ModulationSourceChanged);
                    panel.Enter -= new System.EventHandler(this.pnlEffect_Enter);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole effect list from the current patch. The steps are: close the input
        /// panel's settings form, hide and suspend the panel, unsubscribe and detach the old
        /// panels, clear the container, then recreate one panel per patch effect in list order, and
        /// finally rebind the modulation panels.
        /// </summary>
        public override void ResetParameters(GameSynth.EditorBase.ResetSource source) {
            Globals.MainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            base.ResetParameters(source);
            GameSynth.Data.VoiceFXPatch patch = Globals.Patch as GameSynth.Data.VoiceFXPatch;
            String inputFileName = String.Empty;

            foreach (Control inputPanel in this.m_pnlEffects.Controls) {
                VoiceFXInputPanel voiceFXInputPanel = inputPanel as VoiceFXInputPanel;
                if (voiceFXInputPanel != null) {
                    voiceFXInputPanel.CloseSettingsForm();
                    inputFileName = voiceFXInputPanel.FileName;
                    break;
                }
            }

            this.m_pnlEffects.Visible = false;
            this.m_pnlEffects.SuspendLayout();

            // --> UNSUBSCRIBE THE EVENTS

            this.UnsubscribePanels(this.m_pnlEffects.Controls);

            foreach (Control control in this.m_pnlEffects.Controls) {
                VoiceFXEffectPanelBase panel = control as VoiceFXEffectPanelBase;
                if (panel != null) {
                    // Drops each old panel's effect instance from the current patch's list;
                    // List.Remove does nothing for an instance that isn't there.
                    patch.Effects.Remove(panel.EffectInstance);
                }
            }

            // Detaching ControlRemoved before Clear matters for more than speed. If it stayed
            // attached, each cleared panel would restack the panel and also strip its effect's
            // parameters and instance out of the patch.
            m_pnlEffects.ControlRemoved -= new System.Windows.Forms.ControlEventHandler(m_pnlEffects_ControlRemoved);

            // --> RELEASE THE CONTROL REDIRECTOR

            foreach (MouseWheelMessageRedirector item in this.m_redirectors) {
                // The redirected controls are the effect panels registered in ControlAdded. Each
                // one is released from redirection before it is disposed.
                item.Release();
                item.Control.Dispose();
            }
            this.m_redirectors.Clear();

            this.m_pnlEffects.Controls.Clear();

            // <-- DICONNECT THE CONTROLREMOVED EVENT HANDLER FOR THE PERFORMANCE

            m_pnlEffects.ControlRemoved += new System.Windows.Forms.ControlEventHandler(m_pnlEffects_ControlRemoved);
            this.m_pnlEffects.ResumeLayout();

            // Auto-scroll stays off while the panels are recreated, and is turned back on once the
            // panel is visible again at the end.
            m_pnlEffects.AutoScroll = false;
            // <-- END OF VIEW UPDATE FOR PERFORMANCE

            patch.SyncParametersInThePatch();
            // The Initial getter places each new panel at the lowest bottom among the panels
            // already added, so the panels stack in the same order as patch.Effects.
            patch.Effects.ForEach(delegate(VoiceFXEffectInstance effectInstance) {
                this.AddEffectItem(effectInstance, new Func<VoiceFXEffectPanelBase, Int32>(this.EffectItemYPositionGetter_Initial));
            });

            // File paths are reset only after every panel exists, so each resettable panel is
            // handled once in its final form.
            foreach (Control control in this.m_pnlEffects.Controls) {
                IVoiceFXFilePathResettable resettable = control as IVoiceFXFilePathResettable;
                if (resettable != null) {
                    resettable.ResetFilePath();
                }
            }

            // --> MODULATION: RESET LFO, ENVELOPE COMPONENTS
            this.m_pnlLfo1.LFOInstance = patch.Modulators["LFO1"] as VoiceFXLFO;
            // The modulators are looked up by fixed key names. The as casts leave a panel's
            // instance null if the stored modulator has a different type.
            this.m_pnlLfo2.LFOInstance = patch.Modulators["LFO2"] as VoiceFXLFO;
            this.m_pnlEnvelope1.EnvelopeInstance = patch.Modulators["Envelope1"] as VoiceFXEnvelope;
            this.m_pnlEnvelope2.EnvelopeInstance = patch.Modulators["Envelope2"] as VoiceFXEnvelope;

            // LFO panels reload their parameters from the patch; envelope panels only have their
            // settings forms closed here.
            this.m_pnlLfo1.ResetParametersFromLoad();
            this.m_pnlLfo2.ResetParametersFromLoad();
            this.m_pnlEnvelope1.CloseSettingsForm();
            this.m_pnlEnvelope2.CloseSettingsForm();

            this.m_pnlLfo1.Refresh();
            this.m_pnlLfo2.Refresh();
            this.m_pnlEnvelope1.Refresh();
            this.m_pnlEnvelope2.Refresh();

            // --> MODULATION: INDICATE SKETCHPAD GESTURE MESSAGE
            this.pnlEffect_ModulationSourceChanged(null);

            // The panel was hidden since the start of the rebuild; it is shown again, auto-scroll
            // is restored, and the wait cursor set at the top is cleared.
            this.m_pnlEffects.Visible = true;
            m_pnlEffects.AutoScroll = true;
            Globals.MainForm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Refreshes the stroke panel only when the current patch is a VoiceFXPatch.
        /// </summary>
        protected override void ResetSketchPadControl() {
            GameSynth.Data.VoiceFXPatch patch = Globals.Patch as GameSynth.Data.VoiceFXPatch;
            if (patch != null) {
                this.m_sketchPadControl.UpdateStrokePanel(patch, true);
            }
        }

        /// <summary>
        /// ForEachEffectPanels visits only effect panels that are direct children of m_pnlEffects,
        /// so only the effect panels' sliders are unassigned here, after the base editor's own
        /// handling.
        /// </summary>
        public override void UnassignAutomationCurve(String automationCurveName) {
            // general editor procedures
            base.UnassignAutomationCurve(automationCurveName);

            // change editor-specific controls/parameters
            ForEachEffectPanels(epb => epb.UnassignAutomationCurveFromSliders(automationCurveName));
        }

        /// <summary>
        /// The same pattern as the unassign overrides: the base editor renames first, then every
        /// effect panel updates its sliders that carry the old curve name.
        /// </summary>
        public override void UpdateAssignedAutomationCurveName(String oldAutomationCurveName, String newAutomationCurveName) {
            // general editor procedures
            base.UpdateAssignedAutomationCurveName(oldAutomationCurveName, newAutomationCurveName);

            // change editor-specific controls/parameters
            ForEachEffectPanels(epb => epb.UpdateAssignedAutomationCurveName(oldAutomationCurveName, newAutomationCurveName));
        }

        /// <summary>
        /// Meta-parameter unassignment is passed to each effect panel's sliders after the base
        /// handling.
        /// </summary>
        public override void UnassignMetaParameter(String metaParameterName) {
            // general editor procedures
            base.UnassignMetaParameter(metaParameterName);

            // change editor-specific controls/parameters
            ForEachEffectPanels(epb => epb.UnassignMetaParameterFromSliders(metaParameterName));
        }

        /// <summary>
        /// Renames the meta parameter on each effect panel's sliders once the base editor has done
        /// so.
        /// </summary>
        public override void UpdateAssignedMetaParameterName(String oldMetaParameterName, String newMetaParameterName) {
            // general editor procedures
            base.UpdateAssignedMetaParameterName(oldMetaParameterName, newMetaParameterName);

            // change editor-specific controls/parameters
            ForEachEffectPanels(epb => epb.UpdateAssignedMetaParameterName(oldMetaParameterName, newMetaParameterName));
        }

        /// <summary>
        /// Asks the user for a stroke duration before the base creates the preset stroke. The form
        /// starts at the input sample's length in seconds, clamped to the form's minimum and to 60.
        /// For example, 132300 frames at 44100 Hz gives 3 s, and a 90 s sample gives 60. The chosen
        /// value is stored in m_duration before the base call.
        /// </summary>
        public override void CreatePresetStrokeData(GameSynth.Controls.Editor.HelperControl.WhooshHelper.WhooshPresetStrokesListPanel.StrokeData data) {
            using (ImpactStrokeDurationSettingsForm form = new ImpactStrokeDurationSettingsForm()) {
                form.MaximumDuration = 60;
                // Requires the patch to hold an effect whose Effect is a VoiceFXInput; First
                // throws InvalidOperationException when there is none. The wave file is looked up
                // from that effect's "Sample" parameter.
                GameSynth.Data.Patches.VoiceFX.VoiceFXInput inputEffect =
                    (((GameSynth.Data.VoiceFXPatch)Globals.Patch).Effects.First((GameSynth.Data.Patches.VoiceFX.VoiceFXEffectInstance fx) => fx.Effect is GameSynth.Data.Patches.VoiceFX.VoiceFXInput)).Effect as GameSynth.Data.Patches.VoiceFX.VoiceFXInput;
                WaveFile waveFile = inputEffect.WAVFileManager.GetCurrentAudioFile(inputEffect.Parameters["Sample"].Value as String);
                // Falls back to DEFAULT_SKETCHPAD_DURATION when there is no file or its sample
                // rate is zero, which also avoids dividing by zero.
                Single trackDuration = (waveFile == null || waveFile.SampleRate == 0) ? DEFAULT_SKETCHPAD_DURATION : ((Single)waveFile.Frames / (Single)waveFile.SampleRate);
                form.Duration = Math.Min(Math.Max(trackDuration, (Single)form.MinimumDuration), (Single)form.MaximumDuration);
                form.StartPosition = FormStartPosition.Manual;
                // Centres the dialog on the stroke panel: it is placed at the panel's centre in
                // screen coordinates and then shifted by half its own size.
                form.Location = this.m_sketchPadControl.StrokePanel.PointToScreen(new System.Drawing.Point(this.m_sketchPadControl.StrokePanel.Width / 2, this.m_sketchPadControl.StrokePanel.Height / 2));
                form.Left -= form.Width / 2;
                form.Top -= form.Height / 2;
                form.ShowDialog(this.m_sketchPadControl.StrokePanel);
                this.m_duration = form.Duration;
            }
            
            base.CreatePresetStrokeData(data);
        }

        /// <summary>
        /// When the editor loses its parent, every settings form opened from the modulation panels
        /// and from the first input panel is closed, so none stays open while the editor is
        /// detached.
        /// </summary>
        protected override void OnParentChanged(EventArgs e) {
            // engine-specific implementation
            if (this.Parent == null) {
                this.m_pnlEnvelope1.CloseSettingsForm();
                this.m_pnlEnvelope2.CloseSettingsForm();
                this.m_pnlLfo1.CloseSettingsForm();
                this.m_pnlLfo2.CloseSettingsForm();

                foreach (Control control in this.m_pnlEffects.Controls) {
                    VoiceFXInputPanel voiceFXInputPanel = control as VoiceFXInputPanel;
                    if (voiceFXInputPanel != null) {
                        voiceFXInputPanel.CloseSettingsForm();
                        break;
                    }
                }
            }
            
            // general handling
            base.OnParentChanged(e);
        }

        /// <summary>
        /// The first callback returns the screen point for the tutorial pointer at each step.
        /// VoiceFX2 points to the middle of the input panel's bottom edge, VoiceFX3 to the grid's
        /// right edge a third of the way down, and VoiceFX4 to the modulations title's left edge,
        /// lowered by half the distance between the title and the first envelope panel's bottom.
        /// Other steps get null. The other two callbacks always return null.
        /// </summary>
        public override void DisplayTutorial(Action<Control> actScrollControlIntoView) {
            Globals.TutorialManager.ShowTutorial(
                TutorialManager.TutorialID.VoiceFX1,
                delegate(TutorialManager.TutorialID id) {
                    Point? pointerLocation = null;
                    if (id == TutorialManager.TutorialID.VoiceFX2) {
                        foreach (Control control in this.m_pnlEffects.Controls) {
                            GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters.VoiceFXInputPanel voiceFX = control as VoiceFXInputPanel;
                            if (voiceFX != null) {
                                this.m_pnlEffects.ScrollControlIntoView(voiceFX);
                                actScrollControlIntoView(voiceFX);
                                System.Drawing.Point location = voiceFX.Location;
                                location.X += voiceFX.Width / 2;
                                location.Y += voiceFX.Height;
                                // Location is relative to the panel's parent, so it is converted
                                // through the parent into screen coordinates.
                                pointerLocation = new Point?(voiceFX.Parent.PointToScreen(location));
                                break;
                            }
                        }
                    } else if (id == TutorialManager.TutorialID.VoiceFX3) {
                        actScrollControlIntoView(this.m_dgvEffects);
                        Point location = this.m_dgvEffects.Location;
                        location.X += this.m_dgvEffects.Width;
                        location.Y += this.m_dgvEffects.Height / 3;
                        pointerLocation = new Point?(this.m_dgvEffects.Parent.PointToScreen(location));
                    } else if (id == TutorialManager.TutorialID.VoiceFX4) {
                        actScrollControlIntoView(this.m_picTitleModulations);
                        System.Drawing.Point location = this.m_picTitleModulations.Location;
                        location.Y += (this.m_pnlEnvelope1.Bottom - this.m_picTitleModulations.Top) / 2;
                        pointerLocation = new Point?(this.m_picTitleModulations.Parent.PointToScreen(location));
                    }
                    return pointerLocation;
                }, delegate(TutorialManager.TutorialID id) {
                    return null;
                }, delegate(TutorialManager.TutorialID id) {
                    return null;
                }, null);
        }

        /// <summary>
        /// Scrolls the first input panel into view, in both the effects panel and the caller's
        /// container, and returns its slider; returns null when there is no input panel.
        /// </summary>
        public override IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(Action<Control> actScrollControlIntoView) {
            foreach (Control control in this.m_pnlEffects.Controls) {
                GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters.VoiceFXInputPanel voiceFX = control as VoiceFXInputPanel;
                if (voiceFX != null) {
                    this.m_pnlEffects.ScrollControlIntoView(voiceFX);
                    actScrollControlIntoView(voiceFX);
                    return voiceFX.GetMpAcSlider();
                }
            }
            return null;
        }

        #region VoiceFX Editor specific methods
        /// <summary>
        /// Binds the three sketch pad source panels to their modulation ids. They have no modulator
        /// instance, so the data argument is null.
        /// </summary>
        private void SetupSketchPadModulationSourcePanles() {
            this.m_pnlSketchPadPressure.SetData("Pressure", VoiceFXParameter.Modulations.SketchPad_Pressure, null);
            this.m_pnlSketchPadX.SetData("X-Axis", VoiceFXParameter.Modulations.SketchPad_X, null);
            this.m_pnlSketchPadY.SetData("Y-Axis", VoiceFXParameter.Modulations.SketchPad_Y, null);
        }

        /// <summary>
        /// Overrides the designer's settings: the numeric boxes are hidden, and ClearStrokeEachTime
        /// is set to true on the sketch pad control. The final call sets the sketch pad's hint text
        /// for the effects already in the patch.
        /// </summary>
        private void SetupSketchPad() {
            this.m_skechPad.VisibleNumericUpDowns = false;
            this.AddPresetStrokesPanelToSketchPad(1);
            
            this.m_sketchPadControl.SetStrokeColor(Color.FromArgb(0x68, 0x79, 70), false);
            this.m_sketchPadControl.ClearStrokeEachTime = true;

            this.m_sketchPadControl.PlayButtonClicked += new SketchPadControl.SketchPadControlEventHandler(this.m_sketchPadControl_PlayButtonClicked);
            this.m_sketchPadControl.StrokeColorChanged += new SketchPadControl.SketchPadControlChangeStrokeColorEventHandler(this.m_sketchPadControl_StrokeColorChanged);
            this.m_sketchPadControl.GetDurationFromEditor += new SketchPadControl.SketchPadControlGetDurationEventHandler(this.m_sketchPadControl_GetDurationFromEditor);            
            this.m_sketchPadControl.PlayByRandom += new SketchPadControl.SketchPadControlEventHandler(this.m_sketchPadControl_PlayByRandom);
            this.m_sketchPadControl.CheckSynthesizerType += new SketchPadControl.SketchPadControlCheckingEventHandler(this.m_sketchPadControl_CheckSynthesizerType);
            this.m_pnlSketchPadContainer.SizeChanged += new System.EventHandler(this.m_pnlSketchPadContainer_SizeChanged);

            this.pnlEffect_ModulationSourceChanged(null);
        }
        
        /// <summary>
        /// Fills the grid with one row per available effect name, sorted with the default string
        /// comparer. The rows are added inside BeginUpdate and EndUpdate so the grid is updated in
        /// one batch. This also sets m_dicEffectItems, which the double-click and drop handlers
        /// look names up in.
        /// </summary>
        private void SetupEffectsDataGridView() {
            this.m_dgvEffects.ScrollBarInfra.ScrollBarsAddToParent = false;

            this.m_dgvEffects.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.m_dgvEffects_DataError);
            this.m_dgvEffects.GotFocus += new System.EventHandler(this.m_dgvEffects_GotFocus);
            this.m_dgvEffects.LostFocus += new System.EventHandler(this.m_dgvEffects_LostFocus);
            this.m_dgvEffects.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dgvEffects_CellDoubleClick);
            this.m_dgvEffects.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.m_dgvEffects_CellMouseMove);
            this.m_dgvEffects.MouseLeave += new System.EventHandler(this.m_dgvEffects_MouseLeave);
            this.m_dgvEffects.KeyDown += m_dgvEffects_KeyDown;

            this.m_dicEffectItems = GameSynth.Data.VoiceFXPatch.AvailableEffects;
            List<String> effectNames = this.m_dicEffectItems.Keys.ToList<String>();
            effectNames.Sort();

            this.m_dgvEffects.BeginUpdate(false);
            foreach (String effectName in effectNames) {
                // Rows.Add() returns the index of the new row. The text goes into that row's
                // single custom cell.
                GameSynth.Controls.CustomDataGridViewItems.VoiceFXEffectCell cell = this.m_dgvEffects.Rows[this.m_dgvEffects.Rows.Add()].Cells[0] as GameSynth.Controls.CustomDataGridViewItems.VoiceFXEffectCell;
                if (cell != null) {
                    cell.Text = effectName;
                }
            }
            this.m_dgvEffects.EndUpdate();
            this.m_dgvEffects.ScrollBarInfra.SetVerticalScrollBarToParentRight();
        }

        /// <summary>
        /// The direct casts here throw InvalidCastException if a stored modulator has the wrong
        /// type, unlike the as casts in ResetParameters.
        /// </summary>
        private void SetupModulationPanels() {
            GameSynth.Data.VoiceFXPatch patch = Globals.Patch as GameSynth.Data.VoiceFXPatch;
            if (patch != null) {
                this.m_pnlLfo1.SetData("LFO 1", VoiceFXParameter.Modulations.LFO1, new object[] { (VoiceFXLFO)patch.Modulators["LFO1"] });
                this.m_pnlLfo2.SetData("LFO 2", VoiceFXParameter.Modulations.LFO2, new object[] { (VoiceFXLFO)patch.Modulators["LFO2"] });
                this.m_pnlEnvelope1.SetData("Envelope 1", VoiceFXParameter.Modulations.Envelope1, new object[] { (VoiceFXEnvelope)patch.Modulators["Envelope1"] });
                this.m_pnlEnvelope2.SetData("Envelope 2", VoiceFXParameter.Modulations.Envelope2, new object[] { (VoiceFXEnvelope)patch.Modulators["Envelope2"] });
            }
        }

        /// <summary>
        /// Wires the effects panel's events first, then builds the panel-type map, and only then
        /// creates panels, because GetVoiceFXEffectPanel needs the map.
        /// </summary>
        private void SetupEffectsPanel() {
            m_pnlEffects.HandlingScrollBarEnabledEvents();
            this.m_pnlEffects.ControlAdded += new ControlEventHandler(this.m_pnlEffects_ControlAdded);
            
            // <-- REGISTERED IN THE ResetParameters FIRST TO SAVE THE RESET TIME
            this.m_pnlEffects.ControlRemoved += new ControlEventHandler(this.m_pnlEffects_ControlRemoved);
            this.m_pnlEffects.DragOver += new DragEventHandler(this.m_pnlEffects_DragOver);
            this.m_pnlEffects.Paint += new PaintEventHandler(this.m_pnlEffects_Paint);
            this.m_pnlEffects.DragDrop += new DragEventHandler(this.m_pnlEffects_DragDrop);
            this.m_pnlEffects.Scroll += new ScrollEventHandler(this.m_pnlEffects_Scroll);
            this.m_pnlEffects.DragEnter += new DragEventHandler(this.m_pnlEffects_DragEnter);
            this.m_pnlEffects.MouseEnter += new EventHandler(this.m_pnlEffects_MouseEnter);

            // ATTACHING EFFECT PANELS
            m_dicEffectItemControls = new Dictionary<Type, Type>();
            // A panel type is registered only if its direct base is VoiceFXEffectPanelBase and it
            // carries exactly one custom attribute that is a VoiceFXEffectPanelAttribute. Deeper
            // subclasses and types with extra attributes are skipped. Two panels naming the same
            // EffectType make Dictionary.Add throw ArgumentException.
            foreach (Module module in Assembly.GetExecutingAssembly().GetModules()) {
                foreach (Type type in module.GetTypes()) {
                    if (type.BaseType == typeof(VoiceFXEffectPanelBase)) {
                        object[] attributes = type.GetCustomAttributes(false);
                        if (attributes.Length == 1) {
                            VoiceFXEffectPanelAttribute ctrlEffect = attributes[0] as VoiceFXEffectPanelAttribute;
                            if (ctrlEffect != null) {
                                this.m_dicEffectItemControls.Add(ctrlEffect.EffectType, type);
                            }
                        }
                    }
                }
            }

            GameSynth.Data.VoiceFXPatch patch = Globals.Patch as GameSynth.Data.VoiceFXPatch;
            if (patch != null) {
                patch.Effects.ForEach(delegate(VoiceFXEffectInstance effectInstance) {
                    this.AddEffectItem(effectInstance, new Func<VoiceFXEffectPanelBase, Int32>(this.EffectItemYPositionGetter_Initial));
                });
            }

            // Clears the first input panel's file name and scrolls it into view, then redraws the
            // custom scroll bars for the new position.
            foreach (Control control in this.m_pnlEffects.Controls) {
                VoiceFXInputPanel voiceFXInputPanel = control as VoiceFXInputPanel;
                if (voiceFXInputPanel != null) {
                    voiceFXInputPanel.FileName = String.Empty;
                    this.m_pnlEffects.ScrollControlIntoView(voiceFXInputPanel);
                    this.m_pnlEffects.RedrawScrollBars();
                    break;
                }
            }
        }

        /// <summary>
        /// Creates the effect by reflection and inserts it just before the current last entry, so
        /// whatever effect is last stays last. For example, [Input, Output] has Count 2, so the new
        /// effect goes in at index 1, giving [Input, New, Output]. The effect's parameters are then
        /// registered with the patch.
        /// </summary>
        private VoiceFXEffectInstance EffectInstanceCreator_AddLast(Type effectType) {
            VoiceFXEffect effect = Activator.CreateInstance(effectType) as VoiceFXEffect;
            if (effect != null) {
                VoiceFXEffectInstance effectInstance = new VoiceFXEffectInstance(effect);
                GameSynth.Data.VoiceFXPatch patch = Globals.Patch as GameSynth.Data.VoiceFXPatch;
                if (patch != null) {
                    patch.Effects.Insert(patch.Effects.Count - 1, effectInstance);
                }
                effectInstance.AddParametersToPatch(patch);
                return effectInstance;
            }
            return null;
        }

        /// <summary>
        /// Puts the new effect right after the effect whose panel sits above the drop gap. For
        /// example, with panels at 0–100 and 110–200, a drop at Y=105 picks the first panel; if its
        /// instance is at index 0, the new one goes in at 1. It returns null when the drop Y is not
        /// inside any gap or the upper control is not an effect panel. Callers must make sure
        /// m_positionOfDrop has a value.
        /// </summary>
        private VoiceFXEffectInstance EffectInstanceCreator_Insert(Type effectType) {
            GameSynth.Data.VoiceFXPatch voiceFX = Globals.Patch as GameSynth.Data.VoiceFXPatch;
            if (voiceFX == null) {
                return null;
            }

            VoiceFXEffect effect = Activator.CreateInstance(effectType) as VoiceFXEffect;
            if (effect != null) {
                VoiceFXEffectInstance effectInstance = new VoiceFXEffectInstance(effect);
                List<Control> panels = this.GetEffectItemControlTopPositionSortedList();

                for (int i = 0; i < panels.Count - 1; i++) {
                    if (this.m_positionOfDrop.Value > panels[i].Bottom && this.m_positionOfDrop.Value < panels[i + 1].Top) {
                        VoiceFXEffectPanelBase targetPanel = panels[i] as VoiceFXEffectPanelBase;
                        if (targetPanel != null) {
                            int targetPos = voiceFX.Effects.IndexOf(targetPanel.EffectInstance) + 1;
                            voiceFX.Effects.Insert(targetPos, effectInstance);
                            effectInstance.AddParametersToPatch(voiceFX);
                            return effectInstance;
                        }
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Used when panels are rebuilt in patch order. For the first panel it returns the
        /// container's top padding plus the panel's top margin; for example, 3 + 3 gives 6. After
        /// that it returns the largest Bottom found among the effect panels.
        /// </summary>
        public Int32 EffectItemYPositionGetter_Initial(VoiceFXEffectPanelBase pnlEffect) {
            if (this.m_pnlEffects.Controls.Count == 0) {
                return this.m_pnlEffects.Padding.Top + pnlEffect.Margin.Top;
            }

            int bottom = this.m_pnlEffects.Controls[0].Bottom;
            foreach (Control control in this.m_pnlEffects.Controls) {
                VoiceFXEffectPanelBase panel = control as VoiceFXEffectPanelBase;
                if (panel != null) {
                    bottom = Math.Max(bottom, panel.Bottom);
                }
            }
            return bottom;
        }

        /// <summary>
        /// Relies on the last control in the collection being the bottom one, which
        /// ResetEffectPanelTabIndex keeps true. The new panel takes that control's top, and the
        /// control moves down by the new panel's preferred height plus its vertical margin. For
        /// example, with top 400, height 120 and margins 3 + 3, the new panel is placed at 400 and
        /// the old last control moves to 526.
        /// </summary>
        public Int32 EffectItemYPositionGetter_AddLast(VoiceFXEffectPanelBase pnlEffect) {
            Control control = this.m_pnlEffects.Controls[this.m_pnlEffects.Controls.Count - 1];
            int top = control.Top;
            control.Top = top + pnlEffect.PreferredSize.Height + pnlEffect.Margin.Vertical;
            return top;
        }
        
        /// <summary>
        /// The new panel takes the top of the lower panel of the drop gap. Every panel from there
        /// down is restacked below it, each one placed at the previous panel's bottom plus vertical
        /// margin. If no gap matches, it falls back to appending above the last panel.
        /// </summary>
        public Int32 EffectItemYPositionGetter_Insert(VoiceFXEffectPanelBase pnlEffect) {
            List<Control> panels = this.GetEffectItemControlTopPositionSortedList();
            for (int i = 0; i < panels.Count - 1; i++) {
                if (this.m_positionOfDrop.Value > panels[i].Bottom && this.m_positionOfDrop.Value < panels[i + 1].Top) {
                    int top = panels[i + 1].Top;
                    int nextTop = top + pnlEffect.PreferredSize.Height + pnlEffect.Margin.Vertical;
                    for (int j = i + 1; j < panels.Count; j++) {
                        panels[j].Top = nextTop;
                        nextTop = panels[j].Bottom + panels[j].Margin.Vertical;
                    }
                    return top;
                }
            }
            return this.EffectItemYPositionGetter_AddLast(pnlEffect);
        }

        /// <summary>
        /// Acts only when DragOver classified this as an add. The dropped name must be a known
        /// effect and a drop position must be set. Data-side insertion and on-screen placement use
        /// the same gap.
        /// </summary>
        private void EffectItemsDragDrop_AddEffectItem(DragEventArgs e) {
            if (this.m_typeOfEffectListDrop == EffectListDropTypes.AddEffectItem) {
                String effectName = e.Data.GetData(DataFormats.StringFormat).ToString();
                if (this.m_dicEffectItems.ContainsKey(effectName) && this.m_positionOfDrop.HasValue) {
                    this.AddEffectItem(this.EffectInstanceCreator_Insert(this.m_dicEffectItems[effectName]), new Func<VoiceFXEffectPanelBase, Int32>(this.EffectItemYPositionGetter_Insert));
                }
            }
        }

        /// <summary>
        /// Moves an existing effect into the gap under the drop. The move happens only if there are
        /// at least four panels and both neighbours of the gap are effect panels. The dragged panel
        /// is found by checking the data for each registered panel type's full name used as a data
        /// format.
        /// </summary>
        private void EffectItemsDragDrop_ReplaceEffectItemPosition(DragEventArgs e) {
            if (!this.m_positionOfDrop.HasValue) {
                return;
            }

            GameSynth.Data.VoiceFXPatch patch = Globals.Patch as GameSynth.Data.VoiceFXPatch;
            if (patch == null) {
                return;
            }

            if (this.m_typeOfEffectListDrop == EffectListDropTypes.ReplaceEffectItemPosition) {
                List<Control> panels = this.GetEffectItemControlTopPositionSortedList();
                if (panels.Count < 4) {
                    return;
                }

                for (int i = 0; i < panels.Count - 1; i++) {
                    if (this.m_positionOfDrop.Value <= panels[i].Bottom || this.m_positionOfDrop.Value >= panels[i + 1].Top) {
                        continue;
                    }

                    VoiceFXEffectPanelBase targetPanel = panels[i] as VoiceFXEffectPanelBase;
                    VoiceFXEffectPanelBase droppedNextPanel= panels[i + 1] as VoiceFXEffectPanelBase;                    
                    if (targetPanel == null || droppedNextPanel == null) {
                        break;
                    }

                    foreach (KeyValuePair<Type, Type> pair in this.m_dicEffectItemControls) {
                        if (e.Data.GetDataPresent(pair.Value.FullName)) {
                            VoiceFXEffectPanelBase data = e.Data.GetData(pair.Value.FullName) as VoiceFXEffectPanelBase;
                            if (data == null || !patch.Effects.Contains(targetPanel.EffectInstance)) {
                                break;
                            }

                            // The target index is one after the upper neighbour. If that index is
                            // the last slot, it is pulled back one so the last effect keeps its
                            // place. If it lies after the dragged effect, it is lowered by one,
                            // because removing the dragged effect shifts later entries up. For
                            // example, dragging C from [In, A, B, C, Out] to just after In gives
                            // target 1 and the result [In, C, A, B, Out].
                            int targetPos = patch.Effects.IndexOf(targetPanel.EffectInstance) + 1;
                            if (targetPos == patch.Effects.Count - 1) {
                                targetPos = patch.Effects.Count - 2;
                            } else if (targetPos > patch.Effects.IndexOf(data.EffectInstance)) {
                                targetPos--;
                            }

                            patch.Effects.Remove(data.EffectInstance);
                            patch.Effects.Insert(targetPos, data.EffectInstance);

                            List<VoiceFXEffectPanelBase> effectPanelList = new List<VoiceFXEffectPanelBase>();
                            foreach (Control c in m_pnlEffects.Controls) {
                                VoiceFXEffectPanelBase panel = c as VoiceFXEffectPanelBase;
                                if (panel != null) {
                                    effectPanelList.Add(panel);
                                }
                            }

                            // Restacks the panels in the new patch order, starting at the current
                            // top of the first control in the collection. A panel whose instance
                            // is not in patch.Effects keeps its old position.
                            int top = this.m_pnlEffects.Controls[0].Top;
                            foreach (VoiceFXEffectInstance effectInstance in patch.Effects) {
                                foreach (VoiceFXEffectPanelBase panel in effectPanelList) {
                                    if (panel.EffectInstance == effectInstance) {
                                        panel.Top = top;
                                        top = panel.Bottom + panel.Margin.Vertical;
                                        break;
                                    }
                                }
                            }

                            this.m_pnlEffects.RedrawScrollBars();
                            // Tab order and child order are resynchronised so that Controls[0] and
                            // Controls[Count-1] are again the top and bottom panels.
                            this.ResetEffectPanelTabIndex();
                            return;
                        }
                    }
                    // Leaves after the first matching gap, whether or not a move took place.
                    break;
                }
            }
        }

        /// <summary>
        /// Recurses through each container's ActiveControl, so a TextBox nested at any depth inside
        /// the focused control counts.
        /// </summary>
        private Boolean ActiveControlIsTextBox(Control ctrl) {
            if (ctrl != null) {
                if (ctrl is TextBox) {
                    return true;
                }
                IContainerControl container = ctrl as IContainerControl;
                return container != null && ActiveControlIsTextBox(container.ActiveControl);
            }
            return false;
        }

        /// <summary>
        /// Includes every child of m_pnlEffects, not just effect panels, sorted by Top in ascending
        /// order. The gap search, keyboard navigation and relayout routines all read the panels in
        /// this order.
        /// </summary>
        private List<Control> GetEffectItemControlTopPositionSortedList() {
            List<Control> controls = new List<Control>();
            foreach (Control control in this.m_pnlEffects.Controls) {
                controls.Add(control);
            }

            controls.Sort(delegate(Control c1, Control c2) {
                return c1.Top - c2.Top;
            });
            return controls;
        }

        /// <summary>
        /// Top is computed before the panel is added, so the position getter sees only the existing
        /// panels. Controls.Add then fires ControlAdded, which redoes the tab and child order and
        /// sets up wheel redirection. If no panel type is mapped, nothing is added.
        /// </summary>
        private void AddEffectItem(VoiceFXEffectInstance effectInstance, Func<VoiceFXEffectPanelBase, Int32> yPositionGetter) {
            VoiceFXEffectPanelBase voiceFXEffectPanel = this.GetVoiceFXEffectPanel(effectInstance);
            if (voiceFXEffectPanel != null) {
                voiceFXEffectPanel.Left = 3;
                voiceFXEffectPanel.Top = yPositionGetter(voiceFXEffectPanel);
                this.m_pnlEffects.Controls.Add(voiceFXEffectPanel);
                this.m_pnlEffects.ScrollControlIntoView(voiceFXEffectPanel);
            }
        }

        /// <summary>
        /// The panel type must have a constructor that takes the effect instance; otherwise
        /// Activator.CreateInstance throws MissingMethodException. Every event subscribed here has
        /// a matching removal in UnsubscribePanels.
        /// </summary>
        private VoiceFXEffectPanelBase GetVoiceFXEffectPanel(VoiceFXEffectInstance effectInstance) {
            Type type = effectInstance.Effect.GetType();
            if (!this.m_dicEffectItemControls.ContainsKey(type)) {
                return null;
            }

            VoiceFXEffectPanelBase panel = Activator.CreateInstance(this.m_dicEffectItemControls[type], new object[] { effectInstance }) as VoiceFXEffectPanelBase;
            if (panel != null) {
                panel.SizeChanged += new System.EventHandler(this.pnlEffect_SizeChanged);
                panel.RemoveEffect += new VoiceFXEffectPanelBase.VoiceFXEffectPanelEventHandler(this.pnlEffect_RemoveEffect);
                panel.BypassStateChanged += new VoiceFXEffectPanelBase.VoiceFXEffectPanelEventHandler(this.pnlEffect_BypassStateChanged);
                panel.FilePathChanged += new VoiceFXEffectPanelBase.VoiceFXEffectPanelEventHandler(this.pnlEffect_FilePathChanged);
                panel.SliderMetaParameterAssigned += new VoiceFXEffectPanelBase.VoiceFXEffectPanelEventHandler(this.pnlEffect_SliderMetaParameterAssigned);
                panel.ModulationSourceChanged += new VoiceFXEffectPanelBase.VoiceFXEffectPanelEventHandler(this.pnlEffect_ModulationSourceChanged);
                panel.Enter += new System.EventHandler(this.pnlEffect_Enter);
                return panel;
            }
            return null;
        }

        /// <summary>
        /// Makes TabIndex and child index both follow screen order.
        /// CursorInBetweenFirstEffectItemAndLastEffectItem, the Paint handler and
        /// EffectItemYPositionGetter_AddLast treat Controls[0] as the top panel and the last child
        /// as the bottom panel.
        /// </summary>
        private void ResetEffectPanelTabIndex() {
            List<Control> panels = this.GetEffectItemControlTopPositionSortedList();
            for (int i = 0; i < panels.Count; i++) {
                panels[i].TabIndex = i;
                this.m_pnlEffects.Controls.SetChildIndex(panels[i], i);
            }
        }

        /// <summary>
        /// True only strictly between the bottom of the top panel and the top of the bottom panel.
        /// For example, with Controls[0].Bottom at 100 and the last panel's Top at 500, Y=100 and
        /// Y=500 are both rejected.
        /// </summary>
        private Boolean CursorInBetweenFirstEffectItemAndLastEffectItem(System.Drawing.Point cursorLocation) {
            return cursorLocation.Y > this.m_pnlEffects.Controls[0].Bottom && cursorLocation.Y < this.m_pnlEffects.Controls[this.m_pnlEffects.Controls.Count - 1].Top;
        }

        /// <summary>
        /// e.X and e.Y are screen coordinates, so they are converted to panel client coordinates
        /// first. A drop is accepted only inside the first-to-last range and outside every control,
        /// that is, in a gap. Only then is e.Effect set to the effect the source allows (the grid
        /// starts its drag with Copy) and the position and drop type recorded. DragDrop later
        /// switches on that effect.
        /// </summary>
        private void UpdateDropPosition(DragEventArgs e, EffectListDropTypes typeOfEffectListDrop) {
            System.Drawing.Point point = this.m_pnlEffects.PointToClient(new System.Drawing.Point(e.X, e.Y));
            if (!this.CursorInBetweenFirstEffectItemAndLastEffectItem(point)) {
                return;
            }

            bool outsidePanels = true;
            foreach (Control control in this.m_pnlEffects.Controls) {
                if (point.Y >= control.Top && point.Y <= control.Bottom) {
                    outsidePanels = false;
                    break;
                }
            }

            if (outsidePanels) {
                e.Effect = e.AllowedEffect;
                this.m_positionOfDrop = new Int32?(point.Y);
                this.m_typeOfEffectListDrop = typeOfEffectListDrop;
            }
        }

        /// <summary>
        /// Removes every effect panel except the input and output panels. All but the last are
        /// removed while m_bSkipReplaceEffect is set, so the ControlRemoved handler skips both
        /// restacking and patch updates for them. The last one is removed after the flag is
        /// cleared, so the handler restacks the panel once.
        /// </summary>
        private void ClearAllEffects() {
            List<VoiceFXEffectPanelBase> panels = new List<VoiceFXEffectPanelBase>();
            VoiceFXEffectPanelBase item;

            foreach (Control control in this.m_pnlEffects.Controls) {
                if (!(control is VoiceFXInputPanel) && !(control is VoiceFXOutputPanel)) {
                    VoiceFXEffectPanelBase panel = control as VoiceFXEffectPanelBase;
                    if (panel != null) {
                        panels.Add(panel);
                    }
                }
            }

            if (panels.Count == 0) {
                return;
            }

            this.m_pnlEffects.Visible = false;
            item = panels.Last<VoiceFXEffectPanelBase>();
            panels.Remove(item);
            this.m_pnlEffects.SuspendLayout();
            this.m_bSkipReplaceEffect = true;

            panels.ForEach(delegate(VoiceFXEffectPanelBase effect) {
                this.m_pnlEffects.Controls.Remove(effect);
            });
            panels.Clear();
            panels = null;

            this.m_bSkipReplaceEffect = false;
            this.m_pnlEffects.ResumeLayout();
            this.m_pnlEffects.Controls.Remove(item);
            this.m_pnlEffects.Visible = true;
        }

        /// <summary>
        /// Collects all descendants depth-first: each child comes before its own children. The
        /// parent itself is not included.
        /// </summary>
        private List<Control> GetAllControls(Control parent) {
            List<Control> controls = new List<Control>();
            foreach (Control control in parent.Controls) {
                controls.Add(control);
                controls.AddRange(this.GetAllControls(control));
            }
            return controls;
        }

        /// <summary>
        /// Skips controls that are not effect panels and does nothing for a null action.
        /// </summary>
        private void ForEachEffectPanels(Action<VoiceFXEffectPanelBase> action) {
            foreach (Control control in this.m_pnlEffects.Controls) {
                VoiceFXEffectPanelBase panel = control as VoiceFXEffectPanelBase;
                if (panel != null && action != null) {
                    action(panel);
                }
            }
        }

        #endregion
        #region Event handlers

        /// <summary>
        /// The released caches are class-level, so releasing them here affects every user of those
        /// types, not just this editor.
        /// </summary>
        private void VoiceFXEditor_Disposed(object sender, EventArgs e) {
            VoiceFXGridBackgroundManager.ReleaseAllImages();
            VoiceFXWaveformPanel.ReleaseCaches();
        }

        /// <summary>
        /// Toggles sketch pad playback. When the engine is idle or fading out, playback starts and
        /// Patch_ChangedPlayingState is subscribed to catch its end. Otherwise the synth stops
        /// immediately, the button images are reset and the subscription is removed. The button is
        /// saved in m_playButton so the state handler can reset it later.
        /// </summary>
        private void m_sketchPadControl_PlayButtonClicked(SketchPadControl sender) {
            this.m_playButton = this.m_skechPad as GameSynth.Controls.IPlayButtonControl;
            if (Globals.Playback.EngineMode == Playback.Mode.Idle || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut) {
                this.m_skechPad.SetPlayButtonImages(false);
                Globals.Patch.ChangedPlayingState += new GameSynth.Data.Patch.PatchEventHandler(this.Patch_ChangedPlayingState);
                this.PrePlaybackByMainPlayButton();
                return;
            }
            Globals.Patch.IsPlaying = false;
            Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
            this.m_skechPad.SetPlayButtonImages(true);
            Globals.Patch.ChangedPlayingState -= new GameSynth.Data.Patch.PatchEventHandler(this.Patch_ChangedPlayingState);
        }

        private void m_sketchPadControl_StrokeColorChanged(SketchPadControl sender, System.Drawing.Color strokeColor) {
            this.m_skechPad.Refresh();
        }

        /// <summary>
        /// Converts the stored seconds to milliseconds; for example, 2.5 becomes 2500.
        /// </summary>
        private Single m_sketchPadControl_GetDurationFromEditor(SketchPadControl sender) {
            return this.m_duration * 1000f;
        }

        /// <summary>
        /// Stops any running synth immediately. Other engine modes are left alone.
        /// </summary>
        private void m_sketchPadControl_PlayByRandom(SketchPadControl sender) {
            if (Globals.Playback.EngineMode == Playback.Mode.Synth) {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
            }
        }

        private bool m_sketchPadControl_CheckSynthesizerType(SketchPadControl sender) {
            return this.CheckPatchType(Globals.Patch);
        }

        /// <summary>
        /// Stretches the container to the editor's right and bottom edges, less its own margins,
        /// and gives the section titles and the modulation table the same width. For example, an
        /// editor 1223 wide with the container at left 891 and a right margin of 3 gives a width of
        /// 329.
        /// </summary>
        private void m_pnlSketchPadContainer_SizeChanged(object sender, EventArgs e) {
            int height = this.Height - m_pnlSketchPadContainer.Margin.Bottom;
            height -= m_pnlSketchPadContainer.Top;
            this.m_pnlSketchPadContainer.Height = height;

            int width = this.Width - m_pnlSketchPadContainer.Margin.Right;
            width -= m_pnlSketchPadContainer.Left;
            this.m_pnlSketchPadContainer.Width = width;

            this.m_picTitleModulations.Width = width;
            this.m_picTitleSketchPad.Width = width;
            this.m_tableLfoEnvelope.Width = width;
        }

        /// <summary>
        /// Runs once, when the patch reports that it stopped playing. It resets the saved play
        /// button, unsubscribes itself, stops the synth and updates the main window's play button.
        /// </summary>
        private void Patch_ChangedPlayingState(GameSynth.Data.Patch sender) {
            if (!sender.IsPlaying) {
                if (this.m_playButton != null) {
                    this.m_playButton.SetPlayButtonImages(true);
                }
                Globals.Patch.ChangedPlayingState -= new GameSynth.Data.Patch.PatchEventHandler(this.Patch_ChangedPlayingState);
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
            }
        }

        /// <summary>
        /// Handling DataError, even with an empty body, stops the DataGridView from showing its
        /// default error dialog.
        /// </summary>
        private void m_dgvEffects_DataError(object sender, DataGridViewDataErrorEventArgs e) {
        }

        /// <summary>
        /// The grid is repainted whenever it gains or loses focus, and when the mouse leaves it.
        /// </summary>
        private void m_dgvEffects_GotFocus(object sender, EventArgs e) {
            this.m_dgvEffects.Refresh();
        }

        private void m_dgvEffects_LostFocus(object sender, EventArgs e) {
            this.m_dgvEffects.Refresh();
        }

        /// <summary>
        /// Double-clicking a name appends that effect before the last one. This is blocked with a
        /// message box while the engine is not idle.
        /// </summary>
        private void m_dgvEffects_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            if (Globals.Playback.EngineMode != Playback.Mode.Idle) {
                GameSynthMessageBox.Show(this.m_dgvEffects, MESSAGE_UNABLE_TO_ADD_EFFECT, "Unable to do it", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return;
            }
            VoiceFXEffectCell cell = this.m_dgvEffects[e.ColumnIndex, e.RowIndex] as VoiceFXEffectCell;
            if (cell != null && this.m_dicEffectItems.ContainsKey(cell.Text)) {
                this.AddEffectItem(this.EffectInstanceCreator_AddLast(this.m_dicEffectItems[cell.Text]), new Func<VoiceFXEffectPanelBase, Int32>(this.EffectItemYPositionGetter_AddLast));
            }
        }

        /// <summary>
        /// Holding the left button over the selected cell starts a Copy drag whose payload is the
        /// effect name. DragOver and DragDrop on the effects panel read that string.
        /// </summary>
        private void m_dgvEffects_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e) {
            VoiceFXEffectCell cell = this.m_dgvEffects[e.ColumnIndex, e.RowIndex] as VoiceFXEffectCell;
            if (cell != null && cell.Selected && e.Button == MouseButtons.Left) {
                this.m_dgvEffects.DoDragDrop(cell.Text, DragDropEffects.Copy);
            }
        }

        private void m_dgvEffects_MouseLeave(object sender, EventArgs e) {
            this.m_dgvEffects.Refresh();
        }

        private void m_dgvEffects_KeyDown(object sender, KeyEventArgs e) {}

        /// <summary>
        /// Every added child gets scroll bars redrawn, tab and child order reset, and mouse-wheel
        /// redirection to m_pnlEffects, registered in m_redirectors.
        /// </summary>
        private void m_pnlEffects_ControlAdded(object sender, ControlEventArgs e) {
            this.m_pnlEffects.RedrawScrollBars();
            this.ResetEffectPanelTabIndex();

            MouseWheelMessageRedirector.SetRedirect(e.Control, this.m_pnlEffects, this.m_redirectors);
        }

        /// <summary>
        /// Restacks the remaining panels from the top and removes the departed panel's effect and
        /// parameters from the patch. Top is measured in the scrolled client area, so the scroll
        /// offset is subtracted. For example, with padding 3, margin 3 and a scroll value of 120,
        /// the first panel lands at -114.
        /// </summary>
        private void m_pnlEffects_ControlRemoved(object sender, ControlEventArgs e) {
            if (!this.m_bSkipReplaceEffect) {
                this.m_pnlEffects.Visible = false;
                this.m_pnlEffects.SuspendLayout();

                m_pnlEffects.AutoScroll = false;
                // <-- to save update time, layout event triggers must be disabled

                List<Control> panels = this.GetEffectItemControlTopPositionSortedList();
                if (panels.Count != 0) {
                    int top = this.m_pnlEffects.Padding.Top + panels[0].Margin.Top;
                    top -= this.m_pnlEffects.VerticalScroll.Value;
                    foreach (Control control in panels) {
                        control.Top = top;
                        top = control.Bottom + control.Margin.Vertical;
                    }

                    for (int i = 0; i < panels.Count; i++) {
                        panels[i].TabIndex = i;
                        this.m_pnlEffects.Controls.SetChildIndex(panels[i], i);
                    }
                }
                this.m_pnlEffects.RedrawScrollBars();

                // <-- to save update time, layout event triggers must be disabled
                m_pnlEffects.AutoScroll = true;
                this.m_pnlEffects.ResumeLayout();
                this.m_pnlEffects.Visible = true;

                // The patch is updated after the layout work. Only effect panels carry an effect
                // instance to remove.
                VoiceFXEffectPanelBase voiceFXPanel = e.Control as VoiceFXEffectPanelBase;
                if (voiceFXPanel != null) {
                    GameSynth.Data.VoiceFXPatch patch = Globals.Patch as GameSynth.Data.VoiceFXPatch;
                    if (patch != null) {
                        voiceFXPanel.EffectInstance.RemoveParametersFromPatch(patch);
                        patch.Effects.Remove(voiceFXPanel.EffectInstance);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the insertion line while a drop is pending. The line sits half of the upper
        /// panel's bottom margin below that panel; for example, Bottom 200 with margin 3 gives y
        /// 201. It spans the width of Controls[0].
        /// </summary>
        private void m_pnlEffects_Paint(object sender, PaintEventArgs e) {
            if (this.m_positionOfDrop.HasValue) {
                List<Control> panels = this.GetEffectItemControlTopPositionSortedList();
                int y = -1;
                for (int i = 0; i < panels.Count - 1; i++) {
                    if (this.m_positionOfDrop.Value > panels[i].Bottom && this.m_positionOfDrop.Value < panels[i + 1].Top) {
                        y = panels[i].Bottom + panels[i].Margin.Bottom / 2;
                        break;
                    }
                }
                if (y != -1) {
                    using (Pen pen = new Pen(Color.IndianRed, 2f)) {
                        e.Graphics.DrawLine(pen, this.m_pnlEffects.Controls[0].Left, y, this.m_pnlEffects.Controls[0].Right, y);
                    }
                }
            }
        }

        /// <summary>
        /// State is reset on every DragOver, so a position left over from an earlier hover never
        /// carries over. Nothing is accepted during playback, and strings containing
        /// "AutomationCurve" or "MetaParameter" are rejected. Panel moves are recognised by a data
        /// format equal to a registered panel type's full name.
        /// </summary>
        private void m_pnlEffects_DragOver(object sender, DragEventArgs e) {
            e.Effect = DragDropEffects.None;
            this.m_positionOfDrop = null;
            this.m_typeOfEffectListDrop = EffectListDropTypes.None;

            if (Globals.Playback.EngineMode != Playback.Mode.Idle) {
                return;
            }

            if (e.Data.GetDataPresent(DataFormats.StringFormat)) {
                String dragText = e.Data.GetData(DataFormats.StringFormat).ToString();
                if (dragText.Contains("AutomationCurve") || dragText.Contains("MetaParameter")) {
                    return;
                }
                this.UpdateDropPosition(e, EffectListDropTypes.AddEffectItem);
            } else if (this.m_dicEffectItemControls.Values.ToList<Type>().Exists(t => e.Data.GetDataPresent(t.FullName))) {
                this.UpdateDropPosition(e, EffectListDropTypes.ReplaceEffectItemPosition);
            }
            
            // The patch is marked modified on every DragOver that passes the idle check, whether
            // or not a valid gap was found. The invalidate lets Paint move or remove the insertion
            // line.
            Globals.Patch.IsModified = true;
            this.m_pnlEffects.Invalidate(false);
        }

        /// <summary>
        /// Dispatches on the effect accepted in DragOver: Copy adds an effect and Move reorders
        /// one. The position is then cleared and the panel repainted, which erases the insertion
        /// line.
        /// </summary>
        private void m_pnlEffects_DragDrop(object sender, DragEventArgs e) {
            switch (e.Effect) {
                case DragDropEffects.Copy:
                    this.EffectItemsDragDrop_AddEffectItem(e);
                    break;

                case DragDropEffects.Move:
                    this.EffectItemsDragDrop_ReplaceEffectItemPosition(e);
                    break;
            }

            this.m_positionOfDrop = null;
            this.m_pnlEffects.Invalidate(false);
        }

        /// <summary>
        /// Update paints invalidated areas immediately, so content keeps pace with the scrolling.
        /// </summary>
        private void m_pnlEffects_Scroll(object sender, ScrollEventArgs e) {
            this.m_pnlEffects.Update();
        }

        /// <summary>
        /// Hooks edge auto-scrolling onto every control in the editor, including the editor itself,
        /// so dragging anywhere can scroll the effects panel. Each handler is removed before it is
        /// added, so repeated DragEnter events never subscribe it twice.
        /// </summary>
        private void m_pnlEffects_DragEnter(object sender, DragEventArgs e) {
            List<Control> controls = this.GetAllControls(this);
            controls.Add(this);
            foreach (Control control in controls) {
                control.DragOver -= new System.Windows.Forms.DragEventHandler(this.ctrl_DragOver);
                control.DragOver += new System.Windows.Forms.DragEventHandler(this.ctrl_DragOver);
            }
        }

        /// <summary>
        /// Focuses the effects panel when the mouse enters it. The parent's
        /// ReturnAutoScrollPositionFromScrollToControl flag is raised only for the duration of the
        /// Focus call.
        /// </summary>
        private void m_pnlEffects_MouseEnter(object sender, EventArgs e) {
            GameSynth.Controls.GameSynthCustomScrollBarPanel3 parentScrollableControl = this.Parent as GameSynth.Controls.GameSynthCustomScrollBarPanel3;
            if (parentScrollableControl != null) {
                parentScrollableControl.ReturnAutoScrollPositionFromScrollToControl = true;
                this.m_pnlEffects.Focus();
                parentScrollableControl.ReturnAutoScrollPositionFromScrollToControl = false;
            }
        }

        /// <summary>
        /// Each drag movement over any hooked control may scroll the effects panel near its edges.
        /// </summary>
        private void ctrl_DragOver(object sender, DragEventArgs e) {
            VoiceFXEditor.SendScrollingMessage(this.m_pnlEffects);
        }

        /// <summary>
        /// A panel's size change restacks all panels from the top, again offset by the scroll
        /// value, so none overlap and no gaps are left. Tab order is unchanged because the order is
        /// unchanged.
        /// </summary>
        private void pnlEffect_SizeChanged(object sender, EventArgs e) {
            List<Control> panels = this.GetEffectItemControlTopPositionSortedList();
            if (panels.Count != 0) {
                int top = this.m_pnlEffects.Padding.Top + panels[0].Margin.Top;
                top -= this.m_pnlEffects.VerticalScroll.Value;

                foreach (Control control in panels) {
                    control.Top = top;
                    top = control.Bottom + control.Margin.Vertical;
                }
                this.m_pnlEffects.RedrawScrollBars();
            }
        }

        /// <summary>
        /// Controls.Remove raises ControlRemoved, which restacks the panel and removes the effect
        /// from the patch. The sketch pad hint is then refreshed, because the removed effect may
        /// have been the only one using a sketch pad modulation source.
        /// </summary>
        private void pnlEffect_RemoveEffect(VoiceFXEffectPanelBase sender) {
            this.m_pnlEffects.Controls.Remove(sender);
            this.pnlEffect_ModulationSourceChanged(null);
            Globals.Patch.IsModified = true;
        }

        private void pnlEffect_BypassStateChanged(VoiceFXEffectPanelBase sender) { }

        private void pnlEffect_FilePathChanged(VoiceFXEffectPanelBase sender) {}

        /// <summary>
        /// Remembers the entered panel for Ctrl+Tab cycling.
        /// </summary>
        private void pnlEffect_Enter(object sender, EventArgs e) {
            VoiceFXEffectPanelBase panel = sender as VoiceFXEffectPanelBase;
            if (panel != null) {
                this.m_lastEnteredEffect = panel;
            }
        }

        private void pnlInput_FilePathChanged(VoiceFXEffectPanelBase sender) {}

        /// <summary>
        /// Asks listeners to recheck which meta parameter is currently selected.
        /// </summary>
        private void pnlEffect_SliderMetaParameterAssigned(VoiceFXEffectPanelBase sender) {
            this.RaiseCheckCurrentSelectedMetaParameterNameEvent();
        }

        /// <summary>
        /// Picks the sketch pad's hint text. The first hint is used if any effect has a number
        /// parameter whose modulation source name contains "SketchPad"; otherwise the hint tells
        /// the user to assign sketch pad sources first. Sender is ignored, so callers pass null.
        /// </summary>
        private void pnlEffect_ModulationSourceChanged(VoiceFXEffectPanelBase sender) {
            GameSynth.Data.VoiceFXPatch patch = Globals.Patch as GameSynth.Data.VoiceFXPatch;
            if (patch != null) {
                if (patch.Effects.Exists(delegate(VoiceFXEffectInstance ei) {
                    return ei.Effect.Parameters.Values
                        .Where(p => p is VoiceFXNumberParameter)
                        .ToList()
                        .Exists(p => ((VoiceFXNumberParameter)p).ModulationSource.ToString().Contains("SketchPad"));
                })) {
                    this.m_sketchPadControl.NoStrokesText = "Draw to modulate the effect parameters";
                } else {
                    this.m_sketchPadControl.NoStrokesText = "Assign the sketch pad parameters" + System.Environment.NewLine + "to modulation destinations and draw";
                }
                this.m_sketchPadControl.Refresh();
            }
        }

        #endregion
        #region Disposing

        /// <summary>
        /// Disposes the designer component container before the base disposal.
        /// </summary>
        protected override void Dispose(Boolean disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Designer layout. Some values set here, such as ClearStrokeEachTime and
        /// VisibleNumericUpDowns on the sketch pad, are overridden later in SetupSketchPad.
        /// </summary>
        private void InitializeComponent() {
            this.m_skechPad = new GameSynth.Controls.SketchPadControl();
            this.m_pnlSketchPadPressure = new VoiceFXModulationSourcePanel();
            this.m_pnlSketchPadY = new VoiceFXModulationSourcePanel();
            this.m_pnlSketchPadX = new VoiceFXModulationSourcePanel();
            this.m_picTitleSketchPad = new GameSynth.Controls.SectionTitlePictureBox();
            this.m_pnlEnvelope2 = new VoiceFXModulationEnvelopePanel();
            this.m_pnlEnvelope1 = new VoiceFXModulationEnvelopePanel();
            this.m_pnlLfo2 = new VoiceFXModulationLfoPanel();
            this.m_pnlLfo1 = new VoiceFXModulationLfoPanel();
            this.m_picTitleModulations = new GameSynth.Controls.SectionTitlePictureBox();
            this.m_pnlSketchPadContainer = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_dgvEffects = new GameSynth.Controls.GameSynthDataGridView();
            this.Column1 = new GameSynth.Controls.CustomDataGridViewItems.VoiceFXEffectCellColumn();
            this.m_picTitleEffects = new GameSynth.Controls.SectionTitlePictureBox();
            this.m_pnlEffects = new GameSynth.Controls.GameSynthCustomScrollBarPanel2();
            this.m_tableLfoEnvelope = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_picTitleSketchPad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picTitleModulations)).BeginInit();
            this.m_pnlSketchPadContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvEffects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picTitleEffects)).BeginInit();
            this.m_tableLfoEnvelope.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_skechPad
            // 
            this.m_skechPad.ActiveStrokeCount = -1;
            this.m_skechPad.ClearStrokeEachTime = false;
            this.m_skechPad.ComboBoxIndex = 0;
            this.m_skechPad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_skechPad.DrawAnalysisSpectralHoriLine = true;
            this.m_skechPad.InitialSketchPadSize = new System.Drawing.Size(258, 360);
            this.m_skechPad.Location = new System.Drawing.Point(0, 0);
            this.m_skechPad.Margin = new System.Windows.Forms.Padding(0);
            this.m_skechPad.Name = "m_skechPad";
            this.m_skechPad.NoStrokesText = null;
            this.m_skechPad.NumericUpDownEnabled = true;
            this.m_skechPad.Size = new System.Drawing.Size(329, 396);
            this.m_skechPad.SketchPadBackgroundImage = null;
            this.m_skechPad.SketchPadBakColor = System.Drawing.Color.White;
            this.m_skechPad.TabIndex = 0;
            this.m_skechPad.VisibleBackgroundSelector = false;
            this.m_skechPad.VisibleColorButton = true;
            this.m_skechPad.VisibleComboBox = false;
            this.m_skechPad.VisibleEnvelopeCheckBox = false;
            this.m_skechPad.VisibleNumericUpDowns = true;
            this.m_skechPad.VisiblePanCheckBox = false;
            this.m_skechPad.VisiblePlayButton = false;
            this.m_skechPad.VisiblePressureCheckBox = false;
            // 
            // m_pnlSketchPadPressure
            // 
            this.m_pnlSketchPadPressure.Location = new System.Drawing.Point(1017, 380);
            this.m_pnlSketchPadPressure.Name = "m_pnlSketchPadPressure";
            this.m_pnlSketchPadPressure.Size = new System.Drawing.Size(73, 22);
            this.m_pnlSketchPadPressure.TabIndex = 5;
            this.m_pnlSketchPadPressure.TabStop = true;
            // 
            // m_pnlSketchPadY
            // 
            this.m_pnlSketchPadY.Location = new System.Drawing.Point(954, 380);
            this.m_pnlSketchPadY.Name = "m_pnlSketchPadY";
            this.m_pnlSketchPadY.Size = new System.Drawing.Size(57, 22);
            this.m_pnlSketchPadY.TabIndex = 4;
            this.m_pnlSketchPadY.TabStop = true;
            // 
            // m_pnlSketchPadX
            // 
            this.m_pnlSketchPadX.Location = new System.Drawing.Point(891, 380);
            this.m_pnlSketchPadX.Name = "m_pnlSketchPadX";
            this.m_pnlSketchPadX.Size = new System.Drawing.Size(57, 22);
            this.m_pnlSketchPadX.TabIndex = 3;
            this.m_pnlSketchPadX.TabStop = true;
            // 
            // m_picTitleSketchPad
            // 
            this.m_picTitleSketchPad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_picTitleSketchPad.Image = GameSynth.Properties.Resources.GSE_VoiceFX_Title_Sketchpad;
            this.m_picTitleSketchPad.LineColor = System.Drawing.Color.White;
            this.m_picTitleSketchPad.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_picTitleSketchPad.LineWidth = 1;
            this.m_picTitleSketchPad.Location = new System.Drawing.Point(891, 351);
            this.m_picTitleSketchPad.Margin = new System.Windows.Forms.Padding(3, 18, 3, 6);
            this.m_picTitleSketchPad.Name = "m_picTitleSketchPad";
            this.m_picTitleSketchPad.Size = new System.Drawing.Size(329, 20);
            this.m_picTitleSketchPad.TabIndex = 5;
            this.m_picTitleSketchPad.TabStop = false;
            // 
            // m_pnlEnvelope2
            // 
            this.m_pnlEnvelope2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(49)))), ((int)(((byte)(55)))));
            this.m_pnlEnvelope2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pnlEnvelope2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_pnlEnvelope2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnvelope2.EnvelopeInstance = null;
            this.m_pnlEnvelope2.Location = new System.Drawing.Point(166, 152);
            this.m_pnlEnvelope2.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.m_pnlEnvelope2.Name = "m_pnlEnvelope2";
            this.m_pnlEnvelope2.Size = new System.Drawing.Size(160, 146);
            this.m_pnlEnvelope2.TabIndex = 3;
            this.m_pnlEnvelope2.TabStop = true;
            // 
            // m_pnlEnvelope1
            // 
            this.m_pnlEnvelope1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(49)))), ((int)(((byte)(55)))));
            this.m_pnlEnvelope1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pnlEnvelope1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_pnlEnvelope1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnvelope1.EnvelopeInstance = null;
            this.m_pnlEnvelope1.Location = new System.Drawing.Point(0, 152);
            this.m_pnlEnvelope1.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.m_pnlEnvelope1.Name = "m_pnlEnvelope1";
            this.m_pnlEnvelope1.Size = new System.Drawing.Size(160, 146);
            this.m_pnlEnvelope1.TabIndex = 2;
            this.m_pnlEnvelope1.TabStop = true;
            // 
            // m_pnlLfo2
            // 
            this.m_pnlLfo2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(49)))), ((int)(((byte)(55)))));
            this.m_pnlLfo2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pnlLfo2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_pnlLfo2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLfo2.LFOInstance = null;
            this.m_pnlLfo2.Location = new System.Drawing.Point(166, 0);
            this.m_pnlLfo2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.m_pnlLfo2.Name = "m_pnlLfo2";
            this.m_pnlLfo2.Size = new System.Drawing.Size(160, 146);
            this.m_pnlLfo2.TabIndex = 1;
            this.m_pnlLfo2.TabStop = true;
            // 
            // m_pnlLfo1
            // 
            this.m_pnlLfo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(49)))), ((int)(((byte)(55)))));
            this.m_pnlLfo1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pnlLfo1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_pnlLfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLfo1.LFOInstance = null;
            this.m_pnlLfo1.Location = new System.Drawing.Point(0, 0);
            this.m_pnlLfo1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.m_pnlLfo1.Name = "m_pnlLfo1";
            this.m_pnlLfo1.Size = new System.Drawing.Size(160, 146);
            this.m_pnlLfo1.TabIndex = 0;
            this.m_pnlLfo1.TabStop = true;
            // 
            // m_picTitleModulations
            // 
            this.m_picTitleModulations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_picTitleModulations.Image = GameSynth.Properties.Resources.GSE_VoiceFX_Title_Modulations;
            this.m_picTitleModulations.LineColor = System.Drawing.Color.White;
            this.m_picTitleModulations.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_picTitleModulations.LineWidth = 1;
            this.m_picTitleModulations.Location = new System.Drawing.Point(891, 3);
            this.m_picTitleModulations.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.m_picTitleModulations.Name = "m_picTitleModulations";
            this.m_picTitleModulations.Size = new System.Drawing.Size(329, 20);
            this.m_picTitleModulations.TabIndex = 0;
            this.m_picTitleModulations.TabStop = false;
            // 
            // m_pnlSketchPadContainer
            // 
            this.m_pnlSketchPadContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlSketchPadContainer.Controls.Add(this.m_skechPad);
            this.m_pnlSketchPadContainer.Location = new System.Drawing.Point(891, 408);
            this.m_pnlSketchPadContainer.Name = "m_pnlSketchPadContainer";
            this.m_pnlSketchPadContainer.Size = new System.Drawing.Size(329, 396);
            this.m_pnlSketchPadContainer.TabIndex = 6;
            // 
            // m_dgvEffects
            // 
            this.m_dgvEffects.AllowUserToAddRows = false;
            this.m_dgvEffects.AllowUserToDeleteRows = false;
            this.m_dgvEffects.AllowUserToResizeColumns = false;
            this.m_dgvEffects.AllowUserToResizeRows = false;
            this.m_dgvEffects.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.m_dgvEffects.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_dgvEffects.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(49)))), ((int)(((byte)(55)))));
            this.m_dgvEffects.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_dgvEffects.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.m_dgvEffects.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dgvEffects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgvEffects.ColumnHeadersVisible = false;
            this.m_dgvEffects.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
            this.m_dgvEffects.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_dgvEffects.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(49)))), ((int)(((byte)(55)))));
            this.m_dgvEffects.Location = new System.Drawing.Point(3, 32);
            this.m_dgvEffects.MultiSelect = false;
            this.m_dgvEffects.Name = "m_dgvEffects";
            this.m_dgvEffects.OneRowScrolling = false;
            this.m_dgvEffects.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dgvEffects.RowHeadersVisible = false;
            this.m_dgvEffects.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.m_dgvEffects.RowTemplate.Height = 41;
            this.m_dgvEffects.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_dgvEffects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dgvEffects.ShowCellErrors = false;
            this.m_dgvEffects.ShowCellToolTips = false;
            this.m_dgvEffects.ShowEditingIcon = false;
            this.m_dgvEffects.ShowRowErrors = false;
            this.m_dgvEffects.Size = new System.Drawing.Size(176, 772);
            this.m_dgvEffects.TabIndex = 0;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_picTitleEffects
            // 
            this.m_picTitleEffects.Image = GameSynth.Properties.Resources.GSE_VoiceFX_Title_Effects;
            this.m_picTitleEffects.LineColor = System.Drawing.Color.White;
            this.m_picTitleEffects.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_picTitleEffects.LineWidth = 1;
            this.m_picTitleEffects.Location = new System.Drawing.Point(3, 3);
            this.m_picTitleEffects.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.m_picTitleEffects.Name = "m_picTitleEffects";
            this.m_picTitleEffects.Size = new System.Drawing.Size(882, 20);
            this.m_picTitleEffects.TabIndex = 14;
            this.m_picTitleEffects.TabStop = false;
            // 
            // m_pnlEffects
            // 
            this.m_pnlEffects.AllowDrop = true;
            this.m_pnlEffects.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pnlEffects.AutoScroll = true;
            this.m_pnlEffects.AutoScrollMargin = new System.Drawing.Size(0, 10);
            this.m_pnlEffects.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(49)))), ((int)(((byte)(55)))));
            this.m_pnlEffects.Location = new System.Drawing.Point(185, 32);
            this.m_pnlEffects.Name = "m_pnlEffects";
            this.m_pnlEffects.ScrollButtonHot = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.m_pnlEffects.ScrollButtonNormal = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.m_pnlEffects.ScrollButtonPressed = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(211)))));
            this.m_pnlEffects.ScrollThumbMoveColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(92)))), ((int)(((byte)(99)))));
            this.m_pnlEffects.ScrollThumbNormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(84)))));
            this.m_pnlEffects.ScrollTrackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(67)))), ((int)(((byte)(70)))));
            this.m_pnlEffects.Size = new System.Drawing.Size(700, 772);
            this.m_pnlEffects.TabIndex = 1;
            this.m_pnlEffects.TabStop = true;
            // 
            // m_tableLfoEnvelope
            // 
            this.m_tableLfoEnvelope.ColumnCount = 2;
            this.m_tableLfoEnvelope.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableLfoEnvelope.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableLfoEnvelope.Controls.Add(this.m_pnlEnvelope2, 1, 1);
            this.m_tableLfoEnvelope.Controls.Add(this.m_pnlEnvelope1, 0, 1);
            this.m_tableLfoEnvelope.Controls.Add(this.m_pnlLfo2, 1, 0);
            this.m_tableLfoEnvelope.Controls.Add(this.m_pnlLfo1, 0, 0);
            this.m_tableLfoEnvelope.Location = new System.Drawing.Point(891, 32);
            this.m_tableLfoEnvelope.Name = "m_tableLfoEnvelope";
            this.m_tableLfoEnvelope.RowCount = 2;
            this.m_tableLfoEnvelope.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableLfoEnvelope.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_tableLfoEnvelope.Size = new System.Drawing.Size(326, 298);
            this.m_tableLfoEnvelope.TabIndex = 2;
            this.m_tableLfoEnvelope.TabStop = true;
            // 
            // VoiceFXEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.Controls.Add(this.m_tableLfoEnvelope);
            this.Controls.Add(this.m_pnlEffects);
            this.Controls.Add(this.m_picTitleEffects);
            this.Controls.Add(this.m_dgvEffects);
            this.Controls.Add(this.m_pnlSketchPadContainer);
            this.Controls.Add(this.m_pnlSketchPadPressure);
            this.Controls.Add(this.m_pnlSketchPadY);
            this.Controls.Add(this.m_pnlSketchPadX);
            this.Controls.Add(this.m_picTitleSketchPad);
            this.Controls.Add(this.m_picTitleModulations);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MinimumSize = new System.Drawing.Size(1200, 800);
            this.Name = "VoiceFXEditor";
            this.Size = new System.Drawing.Size(1223, 807);
            ((System.ComponentModel.ISupportInitialize)(this.m_picTitleSketchPad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picTitleModulations)).EndInit();
            this.m_pnlSketchPadContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvEffects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picTitleEffects)).EndInit();
            this.m_tableLfoEnvelope.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
