using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Properties;

namespace GameSynth.Controls.Editor.HelperControl
{
    /// <summary>
    /// The column of tool buttons in the top left corner of the modular patching panel: zoom in,
    /// zoom out, centre, centre and zoom out to fit, remove all modules, and the two toggles that
    /// show the signal analyzer and the timeline. The patching panel does the work in its handlers.
    /// Keys pressed while a button has the focus are passed on through ButtonKeyDown, so the arrow
    /// keys keep moving the selected modules.
    /// </summary>
    public class ModulePatchingUtilityButtonsPanel : UserControl
    {
        #region Delegates and Events

        public delegate void ModulePatchingUtilityButtonsPanelEventHandler(ModulePatchingUtilityButtonsPanel sender);
        public delegate void ModulePatchingUtilityButtonsPanelKeyEventHandler(ModulePatchingUtilityButtonsPanel sender, KeyEventArgs e);
        public delegate void ModulePatchingUtilityButtonsPanelCheckedEventHandler(ModulePatchingUtilityButtonsPanel sender, bool isChecked);

        public event ModulePatchingUtilityButtonsPanelEventHandler ClearAllModules;
        public event ModulePatchingUtilityButtonsPanelEventHandler ZoomIn;
        public event ModulePatchingUtilityButtonsPanelEventHandler ZoomOut;
        public event ModulePatchingUtilityButtonsPanelEventHandler Centering;
        public event ModulePatchingUtilityButtonsPanelEventHandler CenteringAndFullZoomOut;
        public event ModulePatchingUtilityButtonsPanelKeyEventHandler ButtonKeyDown;
        public event ModulePatchingUtilityButtonsPanelCheckedEventHandler SignalAnalyzerShowingChanged;
        public event ModulePatchingUtilityButtonsPanelCheckedEventHandler TimelineShowingChanged;

        #endregion

        #region Members

        /// <summary>
        /// Vertical gap between stacked controls, also taken off the last one when sizing the
        /// panel.
        /// </summary>
        private const int BUTTON_SPACING = 3;

        private IContainer components = null;
        private ToolTip m_toolTip;
        private GameSynthButton m_btnZoomIn;
        private GameSynthButton m_btnZoomOut;
        private GameSynthButton m_btnCentering;
        private GameSynthButton m_btnCenteringAndFullZoomOut;
        private GameSynthButton m_btnClearAllModules;
        private GameSynthCheckBox m_chkSignalAnalyzer;
        private GameSynthCheckBox m_chkTimeline;
        private int m_nextTop = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Read from the toggles, so it stays right when the patching panel asks before any change
        /// event.
        /// </summary>
        public bool IsShowingAnalyzer { get { return m_chkSignalAnalyzer.Checked; } }

        public bool IsShowingTimeline { get { return m_chkTimeline.Checked; } }

        #endregion

        public ModulePatchingUtilityButtonsPanel()
        {
            InitializeComponent();
        }

        #region Public Methods

        /// <summary>
        /// The buttons that act on modules are only enabled while the patch has modules.
        /// </summary>
        public void SetButtonsEnableByModuleCount(bool hasModules)
        {
            // Zoom in, zoom out and both toggles stay enabled either way.
            m_btnCentering.Enabled = hasModules;
            m_btnCenteringAndFullZoomOut.Enabled = hasModules;
            m_btnClearAllModules.Enabled = hasModules;
        }

        /// <summary>
        /// Raises the same event as a click on the button, even while the button is disabled.
        /// </summary>
        public void PerformCenteringAndFullZoomOutButton()
        {
            RaiseEvent(CenteringAndFullZoomOut);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The event is passed in by value, so a handler removed during the call does not affect
        /// this raise.
        /// </summary>
        private void RaiseEvent(ModulePatchingUtilityButtonsPanelEventHandler handler)
        {
            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        /// Stacks a button under the previous control and sizes it to its normal image. It uses
        /// m_toolTip, so it may only run after the tool tip exists.
        /// </summary>
        private GameSynthButton AddButton(string name, string toolTip, Image disabled, Image hot, Image normal, Image pressed)
        {
            GameSynthButton button = new GameSynthButton();
            button.Kind = GameSynthButton.ButtonKind.UserSetting;
            button.ForeDisabledImage = disabled;
            button.ForeHotImage = hot;
            button.ForeNomalImage = normal;
            button.ForePressedImage = pressed;
            button.Image = normal;
            button.Location = new Point(0, m_nextTop);
            button.Name = name;
            button.Size = normal.Size;
            button.UseVisualStyleBackColor = true;
            // Both handlers are needed: the preview marks arrows as input keys, and KeyDown then
            // passes them to the patching panel.
            button.PreviewKeyDown += new PreviewKeyDownEventHandler(control_PreviewKeyDown);
            button.KeyDown += new KeyEventHandler(control_KeyDown);
            m_toolTip.SetToolTip(button, toolTip);
            this.Controls.Add(button);
            m_nextTop = button.Bottom + BUTTON_SPACING;
            return button;
        }

        /// <summary>
        /// Both toggles use the same analyzer images and differ only in position and tool tip.
        /// </summary>
        private GameSynthCheckBox AddToggle(string name, string toolTip)
        {
            GameSynthCheckBox checkBox = new GameSynthCheckBox();
            checkBox.DrawText = false;
            checkBox.ForeCheckedHot = Resources.GSCHK_MPU_Analyzer_Checked__Hot;
            checkBox.ForeCheckedNormal = Resources.GSCHK_MPU_Analyzer_Checked__Normal;
            checkBox.ForeCheckedPressed = Resources.GSCHK_MPU_Analyzer_Checked_Pressed;
            checkBox.ForeDisabled = Resources.GSCHK_MPU_Analyzer_Disabled;
            checkBox.ForeUncheckedHot = Resources.GSCHK_MPU_Analyzer_Unchecked_Hot;
            checkBox.ForeUncheckedNormal = Resources.GSCHK_MPU_Analyzer_Unchecked_Normal;
            checkBox.ForeUncheckedPressed = Resources.GSCHK_MPU_Analyzer_Unchecked_Pressed;
            checkBox.Image = Resources.GSCHK_MPU_Analyzer_Unchecked_Normal;
            checkBox.Location = new Point(0, m_nextTop);
            checkBox.Name = name;
            checkBox.Size = Resources.GSCHK_MPU_Analyzer_Unchecked_Normal.Size;
            checkBox.UseVisualStyleBackColor = true;
            checkBox.PreviewKeyDown += new PreviewKeyDownEventHandler(control_PreviewKeyDown);
            checkBox.KeyDown += new KeyEventHandler(control_KeyDown);
            m_toolTip.SetToolTip(checkBox, toolTip);
            this.Controls.Add(checkBox);
            m_nextTop = checkBox.Bottom + BUTTON_SPACING;
            return checkBox;
        }

        #endregion

        #region Event Handlers

        private void control_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Arrow keys would otherwise move the focus between the buttons.
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// The listener gets the same KeyEventArgs, so marking it handled stops further processing
        /// of the key.
        /// </summary>
        private void control_KeyDown(object sender, KeyEventArgs e)
        {
            if (ButtonKeyDown != null)
            {
                ButtonKeyDown(this, e);
            }
        }

        private void m_chkSignalAnalyzer_CheckedChanged(object sender, EventArgs e)
        {
            if (SignalAnalyzerShowingChanged != null)
            {
                SignalAnalyzerShowingChanged(this, m_chkSignalAnalyzer.Checked);
            }
        }

        private void m_chkTimeline_CheckedChanged(object sender, EventArgs e)
        {
            if (TimelineShowingChanged != null)
            {
                TimelineShowingChanged(this, m_chkTimeline.Checked);
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Order matters: the container and tool tip come first because AddButton and AddToggle use
        /// them, and controls stack in call order. The panel height is the stack height without the
        /// trailing gap, at least one pixel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.m_toolTip = new ToolTip(this.components);
            this.SuspendLayout();

            this.m_btnZoomIn = AddButton("m_btnZoomIn", "Zoom in", Resources.GSGUP_Plus_Disabled, Resources.GSGUP_Plus_Hot, Resources.GSGUP_Plus_Normal, Resources.GSGUP_Plus_Pressed);
            this.m_btnZoomIn.Click += (s, e) => RaiseEvent(ZoomIn);
            this.m_btnZoomOut = AddButton("m_btnZoomOut", "Zoom out", Resources.GSGUP_Minus_Disabled, Resources.GSGUP_Minus_Hot, Resources.GSGUP_Minus_Normal, Resources.GSGUP_Minus_Pressed);
            this.m_btnZoomOut.Click += (s, e) => RaiseEvent(ZoomOut);
            this.m_btnCentering = AddButton("m_btnCentering", "Center the modules", Resources.GSGUP_Align_Disabled, Resources.GSGUP_Align_Hot, Resources.GSGUP_Align_Normal, Resources.GSGUP_Align_Pressed);
            this.m_btnCentering.Click += (s, e) => RaiseEvent(Centering);
            this.m_btnCenteringAndFullZoomOut = AddButton("m_btnCenteringAndFullZoomOut", "Show all the modules", Resources.GSGUP_Band_Disabled, Resources.GSGUP_Band_Hot, Resources.GSGUP_Band_Normal, Resources.GSGUP_Band_Pressed);
            this.m_btnCenteringAndFullZoomOut.Click += (s, e) => RaiseEvent(CenteringAndFullZoomOut);
            this.m_btnClearAllModules = AddButton("m_btnClearAllModules", "Remove all the modules", Resources.GSGUP_Clear_Disabled, Resources.GSGUP_Clear_Hot, Resources.GSGUP_Clear_Normal, Resources.GSGUP_Clear_Pressed);
            this.m_btnClearAllModules.Click += (s, e) => RaiseEvent(ClearAllModules);

            this.m_chkSignalAnalyzer = AddToggle("m_chkSignalAnalyzer", "Show the signal analyzer");
            this.m_chkSignalAnalyzer.CheckedChanged += new EventHandler(this.m_chkSignalAnalyzer_CheckedChanged);
            this.m_chkTimeline = AddToggle("m_chkTimeline", "Show the timeline");
            this.m_chkTimeline.CheckedChanged += new EventHandler(this.m_chkTimeline_CheckedChanged);

            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Name = "ModulePatchingUtilityButtonsPanel";
            this.Size = new Size(25, Math.Max(1, m_nextTop - BUTTON_SPACING));
            this.ResumeLayout(false);
        }

        #endregion
    }
}
