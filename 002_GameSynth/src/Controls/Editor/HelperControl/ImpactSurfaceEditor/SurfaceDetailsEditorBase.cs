using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Data;

namespace GameSynth.Controls.Editor.HelperControl.ImpactSurfaceEditor
{
    /// <summary>
    /// Common part of the surface detail editors: one slider per number parameter and one check
    /// box per boolean parameter of the surface type, stacked from the top. Edits are written to
    /// the current patch, then the editor raises its own ValueChanged.
    /// </summary>
    public abstract class SurfaceDetailsEditorBase : UserControl
    {
        private const int ITEM_SPACING = 3;

        private List<GameSynthSliderPanel> m_sliders = new List<GameSynthSliderPanel>();
        private List<GameSynth.Controls.GameSynthCheckBoxPanel> m_checkBoxes = new List<GameSynth.Controls.GameSynthCheckBoxPanel>();
        /// <summary>
        /// Top of the next control; each one goes ITEM_SPACING pixels below the one before.
        /// </summary>
        private int m_nextTop = ITEM_SPACING;

        protected SurfaceDetailsEditorBase()
        {
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.FromArgb(73, 77, 80);
            this.DoubleBuffered = true;
            this.Dock = DockStyle.Fill;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ForeColor = Color.White;
            this.Size = new Size(208, 113);
        }

        /// <summary>Names of the patch parameters this editor shows, in display order</summary>
        protected abstract string[] ParameterNames { get; }

        /// <summary>
        /// Called after the patch has been written, so a listener reads the new value.
        /// </summary>
        protected abstract void RaiseValueChanged();

        /// <summary>
        /// Builds the controls from the patch's parameters. Names the patch lacks are skipped.
        /// </summary>
        public void Initialize(ImpactPatch patch)
        {
            // Initialize can run again for another patch; the old controls go and the layout
            // starts again at the top.
            this.Controls.Clear();
            m_sliders.Clear();
            m_checkBoxes.Clear();
            m_nextTop = ITEM_SPACING;

            foreach (string name in ParameterNames)
            {
                Parameter parameter = patch.Parameter_GetInfo(patch.Parameter_GetIndex(name));
                Control control = null;
                // A parameter that is neither a number nor a boolean gets no control.
                if (parameter as NumberParameter != null)
                {
                    GameSynthSliderPanel slider = GUIUtils.GetParameterSliderPanel((NumberParameter)parameter, name);
                    slider.ValueChanged += new GameSynthSliderPanel.RandomRangeSliderEventHandler(slider_ValueChanged);
                    m_sliders.Add(slider);
                    control = slider;
                }
                else if (parameter as BooleanParameter != null)
                {
                    GameSynth.Controls.GameSynthCheckBoxPanel checkBox = new GameSynth.Controls.GameSynthCheckBoxPanel(name);
                    // Checked is set before the handler is hooked, so building the editor writes
                    // nothing to the patch.
                    checkBox.Checked = (bool)parameter.Value;
                    checkBox.CheckedChanged += new GameSynth.Controls.GameSynthCheckBoxPanel.GameSynthCheckedChangedEventHandler(checkBox_CheckedChanged);
                    m_checkBoxes.Add(checkBox);
                    control = checkBox;
                }

                if (control != null)
                {
                    control.Location = new Point(0, m_nextTop);
                    // Room is kept for the vertical scroll bar AutoScroll may show; the right
                    // anchor lets controls widen with the editor.
                    control.Width = this.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
                    control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    this.Controls.Add(control);
                    m_nextTop = control.Bottom + ITEM_SPACING;
                }
            }
        }

        /// <summary>
        /// Shows the values of the current patch again, e.g. after a load or a reset.
        /// </summary>
        protected void SetControlValuesFromPatch()
        {
            // With no patch loaded the controls keep the values they show.
            if (Globals.Patch == null)
                return;

            foreach (GameSynthSliderPanel slider in m_sliders)
            {
                // The slider's ParameterName is the key back into the patch, so it must match a
                // parameter name.
                NumberParameter parameter = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(slider.ParameterName)) as NumberParameter;
                if (parameter != null)
                {
                    slider.SetRealValue((float)parameter.Value);
                    slider.RandomValue = parameter.RandomRange;
                }
            }
            foreach (GameSynth.Controls.GameSynthCheckBoxPanel checkBox in m_checkBoxes)
            {
                BooleanParameter parameter = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(checkBox.ParameterName)) as BooleanParameter;
                if (parameter != null)
                {
                    checkBox.Checked = (bool)parameter.Value;
                }
            }
        }

        private void slider_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            // Edits go to Globals.Patch, not to the patch given to Initialize. The value and its
            // random range are stored before the event is raised.
            short index = Globals.Patch.Parameter_GetIndex(sender.ParameterName);
            Globals.Patch.Parameter_SetValue(index, value);
            NumberParameter parameter = Globals.Patch.Parameter_GetInfo(index) as NumberParameter;
            if (parameter != null)
            {
                parameter.RandomRange = sender.RandomValue;
            }
            RaiseValueChanged();
        }

        private void checkBox_CheckedChanged(GameSynth.Controls.GameSynthCheckBoxPanel sender, bool check)
        {
            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), check);
            RaiseValueChanged();
        }
    }
}
