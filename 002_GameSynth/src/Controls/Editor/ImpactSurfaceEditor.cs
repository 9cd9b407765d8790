/*
 * Lets the user pick an impact patch's surface type and see that surface drawn. Initialize builds
 * the detail sub-editors and fills the combo box from the patch's "Surface Type" enum parameter.
 * After that, every read and write goes through Globals.Patch rather than the patch passed in. A
 * new pick is written to the patch, then the matching sub-editor is placed in the details panel,
 * the visualizer's type is set and its points are recomputed. Sub-editor edits and visualizer
 * resizes recompute the points for the visualizer's width, and changes are reported through the
 * two events.
 */
using GameSynth.Controls.Editor.HelperControl.ImpactSurfaceEditor;
using GameSynth.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor
{
    public class ImpactSurfaceEditor : UserControl
    {
        #region "Delegates"

        public delegate void ImpactSurfaceEditorEventHandler(ImpactSurfaceEditor sender);

        #endregion

        #region "Members"

        private BumpsDetailsEditor m_editorBumpsDetails;
        private BandlimitedNoiseDetailsEditor m_editorBandlimitedNoise;
        private RecordingDetailsEditor m_editorRecording;
        private SurfaceNumericUpDownPanel m_pnlHnadDrawnDuration;
        private SurfaceNumericUpDownPanel m_pnlEnvelopeDuration;
        /// <summary>
        /// Name of the surface type last applied to the patch. While it is empty, the playback
        /// guard in the index handler is skipped, so the first pick is not blocked by playback.
        /// </summary>
        private string m_lastSelectedSurceType = string.Empty;

        private System.ComponentModel.IContainer components;
        private SurfaceVisualizer m_surfaceVisualizer;
        private GameSynthComboBox m_cmbSurfaceType;
        private GameSynthDoubleBufferedPanel m_pnlDetails;

        #endregion

        #region "Events"

        /// <summary>
        /// Raised only after the patch has accepted a new surface type and the details panel has
        /// been rebuilt. For Bumpy and Smooth, SurfaceParameterValueChanged has already fired once
        /// during that rebuild.
        /// </summary>
        public event ImpactSurfaceEditorEventHandler SurfaceTypeChanged;

        /// <summary>
        /// The point handlers raise this only when Globals.Patch is an ImpactPatch. The duration
        /// panels' handler raises it unconditionally.
        /// </summary>
        public event ImpactSurfaceEditorEventHandler SurfaceParameterValueChanged;

        #endregion

        #region "Properties"

        public int SurfaceTypeIndex
        {
            get { return m_cmbSurfaceType.SelectedIndex; }
            set { m_cmbSurfaceType.SelectedIndex = value; }
        }

        public GameSynthComboBox SurfaceTypeComboBox
        {
            get
            {
                return m_cmbSurfaceType;
            }
        }

        /// <summary>
        /// Read from the visualizer, which changes only for the Bumpy, Smooth and None names. Until
        /// one of those is applied, it reports the designer default, Bumps.
        /// </summary>
        public SurfaceGenerator.SurfaceType SurfaceType
        {
            get { return m_surfaceVisualizer.SurfaceType; }
        }

        #endregion

        #region "CTors"

        public ImpactSurfaceEditor()
        {
            InitializeComponent();

            DoubleBuffered = true;
        }

        #endregion

        #region "Overridden Methods"

        protected override void OnLoad(EventArgs e)
        {
            // Hooked here rather than in InitializeComponent, so the designer's initial sizing
            // does not reach the handler. The handler calls into the sub-editors, so Initialize
            // must have run before the visualizer is resized.
            m_surfaceVisualizer.SizeChanged += m_surfaceVisualizer_SizeChanged;

            base.OnLoad(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            m_cmbSurfaceType.ForeColor = (this.Enabled) ? Color.Black : Color.Gray;
            base.OnEnabledChanged(e);
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Must run before use, because the value-changed and resize handlers dereference the
        /// sub-editors created here. Calling it again appends the surface type names a second time
        /// and attaches a second selection handler.
        /// </summary>
        public void Initialize(ImpactPatch patch)
        {
            m_editorBumpsDetails = new BumpsDetailsEditor();
            m_editorBumpsDetails.ValueChanged += m_editorBumpsDetails_ValueChanged;
            m_editorBumpsDetails.Initialize(patch);

            m_editorBandlimitedNoise = new BandlimitedNoiseDetailsEditor();
            m_editorBandlimitedNoise.ValueChanged += m_editorBandlimitedNoise_ValueChanged;
            m_editorBandlimitedNoise.Initialize(patch);

            m_editorRecording = new RecordingDetailsEditor();
            m_editorRecording.ValueChanged += m_editorRecording_ValueChanged;
            m_editorRecording.Initialize(patch);

            m_pnlHnadDrawnDuration = new SurfaceNumericUpDownPanel();
            m_pnlHnadDrawnDuration.ValueChanged += SurfaceNumericUpDownPanel_ValueChanged;
            m_pnlHnadDrawnDuration.Initialize(patch, "Drawing Duration");

            m_pnlEnvelopeDuration = new SurfaceNumericUpDownPanel();
            m_pnlEnvelopeDuration.ValueChanged += SurfaceNumericUpDownPanel_ValueChanged;
            m_pnlEnvelopeDuration.Initialize(patch, "Envelope Duration");

            InitializeSurfaceTypeComboBox(patch);
        }

        public void SetValueToPatch()
        {
            switch (SurfaceType)
            {
                case SurfaceGenerator.SurfaceType.Bumps:                     
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region "Private Methods - UI Events"

        private void InitializeSurfaceTypeComboBox(ImpactPatch patch)
        {
            // Looks the parameter up by name. If it is not an EnumParameter, the combo box stays
            // empty and no selection handler is attached.
            var surfaceTypeParameter = patch.Parameter_GetInfo(patch.Parameter_GetIndex("Surface Type")) as EnumParameter;
            if (surfaceTypeParameter != null)
            {
                List<string> items = ((string[])surfaceTypeParameter.m_valueNames.Clone()).ToList();
                m_cmbSurfaceType.Items.AddRange(items.ToArray());
                
                m_cmbSurfaceType.Font = new Font("Calibri", 9f);
                m_cmbSurfaceType.TextAlign = ContentAlignment.MiddleCenter;
                // The parameter name is kept in Tag so the index handler can find the parameter
                // again through Parameter_GetIndex.
                m_cmbSurfaceType.Tag = surfaceTypeParameter.Name;
                m_cmbSurfaceType.IndexChanged += m_cmbSurfaceType_IndexChanged;
                // The stored value is an index into m_valueNames, and that name is then located
                // among the combo items. The items are a copy of the same array in the same order,
                // so a value of 1 selects combo index 1.
                m_cmbSurfaceType.SelectedIndex = m_cmbSurfaceType.Items.IndexOf(surfaceTypeParameter.m_valueNames[Convert.ToInt32(surfaceTypeParameter.Value)]);
                m_lastSelectedSurceType = m_cmbSurfaceType.SelectedText;
            }
        }

        private void m_cmbSurfaceType_IndexChanged(GameSynthComboBox sender, int index)
        {
            // During playback, a change to a different type is refused: the user is told and the
            // previous name is selected again. The method then returns when the selection matches
            // the last applied name, so the patch is left untouched while playing.
            if ((m_lastSelectedSurceType != string.Empty) && (Globals.Patch.IsPlaying))
            {
                if (m_lastSelectedSurceType != sender.SelectedText)
                {
                    GameSynthMessageBox.Show(this, "It is not possible to change the surface type during playback.", "Unable to proceed", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);

                    sender.SelectedIndex = sender.Items.IndexOf(m_lastSelectedSurceType);
                }

                if (m_lastSelectedSurceType.Equals(sender.SelectedText))
                {
                    return;
                }
            }

            // set the patch
            if (Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.Tag.ToString()), sender.SelectedText))
            {
                // refresh the UI
                m_pnlDetails.Controls.Clear();
                 // Reached only when Parameter_SetValue accepted the name. If the patch rejects
                 // it, the panel, visualizer, last name and events are all left alone.
                 m_lastSelectedSurceType=sender.SelectedText;
                // These literals must match names in the parameter's m_valueNames. Any other name
                // leaves the details panel empty and the visualizer type unchanged.
                switch (sender.SelectedText)
                {
                    case "Bumpy":
                        m_editorBumpsDetails.SetValuesFromaPatch();
                        m_pnlDetails.Controls.Add(m_editorBumpsDetails);
                        m_surfaceVisualizer.SurfaceType = SurfaceGenerator.SurfaceType.Bumps;
                        // Called directly so the visualizer gets points for the new type at once,
                        // without waiting for an edit. This also raises
                        // SurfaceParameterValueChanged.
                        m_editorBumpsDetails_ValueChanged(m_editorBumpsDetails);
                        break;
                    case "Smooth":
                        m_editorBandlimitedNoise.SetValuesFromPatch();
                        m_pnlDetails.Controls.Add(m_editorBandlimitedNoise);
                        m_surfaceVisualizer.SurfaceType = SurfaceGenerator.SurfaceType.BandLimitedNoise;
                        m_editorBandlimitedNoise_ValueChanged(m_editorBandlimitedNoise);
                        m_editorBandlimitedNoise.Refresh();
                        break;
                    // None adds no details editor, and the point lists already on the visualizer
                    // are left in place.
                    case "None":
                        m_surfaceVisualizer.SurfaceType = SurfaceGenerator.SurfaceType.None;
                        break;
                }
                m_pnlDetails.Refresh();

                if (SurfaceTypeChanged != null)
                {
                    SurfaceTypeChanged(this);
                }
            }
        }

        void m_editorBumpsDetails_ValueChanged(BumpsDetailsEditor sender)
        {
            // The bumps handler redraws its sub-editor itself; for the noise editor, the
            // type-change path does this after calling the handler.
            m_editorBumpsDetails.Refresh();

            var patch = Globals.Patch as ImpactPatch;
            if (patch != null)
            {
                // Requests one sample per pixel column of the visualizer.
                var data = patch.GetSurfacePoints(SurfaceGenerator.SurfaceType.Bumps, (uint) m_surfaceVisualizer.Width);
                m_surfaceVisualizer.BumpsData = new List<PointF>();
                for (int i = 0; i < data.Length; i++)
                {
                    // Maps each sample to y = ((Height - 1) / 2) * (1 - sample), using this
                    // editor's Height with integer halving. At Height 140 the half is 69, so 1
                    // lands at y 0, 0 at 69 and -1 at 138. The x coordinate is the sample index.
                    m_surfaceVisualizer.BumpsData.Add(new PointF(i, ((Height - 1) / 2) * (2 - (data[i] + 1))));
                }

                m_surfaceVisualizer.Refresh();

                if (SurfaceParameterValueChanged != null)
                {
                    SurfaceParameterValueChanged(this);
                }
            }
        }

        private void m_editorBandlimitedNoise_ValueChanged(BandlimitedNoiseDetailsEditor sender)
        {
            var patch = Globals.Patch as ImpactPatch;
            if (patch != null)
            {
                var data = patch.GetSurfacePoints(SurfaceGenerator.SurfaceType.BandLimitedNoise, (uint) m_surfaceVisualizer.Width);
                m_surfaceVisualizer.BandLimitedNoiseData = new List<PointF>();
                for (int i = 0; i < data.Length; i++)
                {
                    // Same mapping as the bumps handler, written into the noise list.
                    m_surfaceVisualizer.BandLimitedNoiseData.Add(new PointF(i, ((Height - 1) / 2) * (2 - (data[i] + 1))));
                }

                m_surfaceVisualizer.Refresh();

                if (SurfaceParameterValueChanged != null)
                {
                    SurfaceParameterValueChanged(this);
                }
            }
        }

        private void m_editorRecording_ValueChanged(RecordingDetailsEditor sender)
        {
        }

        private void SurfaceNumericUpDownPanel_ValueChanged(SurfaceNumericUpDownPanel sender)
        {
            // Invoke runs the refresh on the thread that owns this control's handle and waits for
            // it to finish. It throws if the handle has not been created yet. Both duration panels
            // share this handler.
            this.Invoke(new MethodInvoker(() => { m_surfaceVisualizer.Refresh(); }));

            if (SurfaceParameterValueChanged != null)
            {
                SurfaceParameterValueChanged(this);
            }
        }

        void m_surfaceVisualizer_SizeChanged(object sender, EventArgs e)
        {
            // Points are computed for a specific width, so a resize recomputes them for the active
            // type. None has no points to rebuild.
            switch (m_surfaceVisualizer.SurfaceType)
            {
                case SurfaceGenerator.SurfaceType.Bumps:
                    m_editorBumpsDetails_ValueChanged(m_editorBumpsDetails);
                    break;
                case SurfaceGenerator.SurfaceType.BandLimitedNoise:
                    m_editorBandlimitedNoise_ValueChanged(m_editorBandlimitedNoise);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region "Designer Generated Code"

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds only designer-registered components. Child controls currently in
            // Controls are disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImpactSurfaceEditor));
            this.m_pnlDetails = new GameSynthDoubleBufferedPanel();
            this.m_cmbSurfaceType = new GameSynthComboBox();
            this.m_surfaceVisualizer = new Editor.HelperControl.ImpactSurfaceEditor.SurfaceVisualizer();
            this.SuspendLayout();
            // 
            // m_pnlDetails
            // 
            this.m_pnlDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pnlDetails.Location = new System.Drawing.Point(0, 27);
            this.m_pnlDetails.Margin = new System.Windows.Forms.Padding(6, 3, 0, 0);
            this.m_pnlDetails.Name = "m_pnlDetails";
            this.m_pnlDetails.Size = new System.Drawing.Size(208, 113);
            this.m_pnlDetails.TabIndex = 1;
            // 
            // m_cmbSurfaceType
            // 
            this.m_cmbSurfaceType.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.m_cmbSurfaceType.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbSurfaceType.ButtonHot")));
            this.m_cmbSurfaceType.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbSurfaceType.ButtonNormal")));
            this.m_cmbSurfaceType.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbSurfaceType.ButtonPressed")));
            this.m_cmbSurfaceType.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbSurfaceType.ButtonSurafacePressed")));
            this.m_cmbSurfaceType.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbSurfaceType.ButtonSurfaceHot")));
            this.m_cmbSurfaceType.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbSurfaceType.ButtonSurfaceNormal")));
            this.m_cmbSurfaceType.DropDownHeight = 100;
            this.m_cmbSurfaceType.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cmbSurfaceType.ForeColor = System.Drawing.Color.Black;
            this.m_cmbSurfaceType.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cmbSurfaceType.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cmbSurfaceType.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cmbSurfaceType.Location = new System.Drawing.Point(0, 0);
            this.m_cmbSurfaceType.Margin = new System.Windows.Forms.Padding(0);
            this.m_cmbSurfaceType.Name = "m_cmbSurfaceType";
            this.m_cmbSurfaceType.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_cmbSurfaceType.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
            this.m_cmbSurfaceType.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
            this.m_cmbSurfaceType.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
            this.m_cmbSurfaceType.ScrollBarMinimumThumbHight = 10;
            this.m_cmbSurfaceType.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
            this.m_cmbSurfaceType.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
            this.m_cmbSurfaceType.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
            this.m_cmbSurfaceType.SelectedIndex = -1;
            this.m_cmbSurfaceType.Size = new System.Drawing.Size(208, 21);
            this.m_cmbSurfaceType.TabIndex = 0;
            this.m_cmbSurfaceType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_cmbSurfaceType.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            // 
            // m_surfaceVisualizer
            // 
            this.m_surfaceVisualizer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_surfaceVisualizer.BandLimitedNoiseData = null;
            this.m_surfaceVisualizer.BumpsData = null;
            this.m_surfaceVisualizer.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_surfaceVisualizer.Location = new System.Drawing.Point(215, 1);
            this.m_surfaceVisualizer.Margin = new System.Windows.Forms.Padding(7, 1, 1, 1);
            this.m_surfaceVisualizer.Name = "m_surfaceVisualizer";
            this.m_surfaceVisualizer.RecordingData = null;
            this.m_surfaceVisualizer.Size = new System.Drawing.Size(358, 137);
            this.m_surfaceVisualizer.SurfaceType = Data.SurfaceGenerator.SurfaceType.Bumps;
            this.m_surfaceVisualizer.TabIndex = 2;
            // 
            // ImpactSurfaceEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlDetails);
            this.Controls.Add(this.m_cmbSurfaceType);
            this.Controls.Add(this.m_surfaceVisualizer);
            this.DoubleBuffered = true;
            this.Name = "ImpactSurfaceEditor";
            this.Size = new System.Drawing.Size(574, 140);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
