/*
 * Edits a multimode filter effect and shows its frequency response as a live curve beside the
 * controls. GetSpecificContentControls builds the Type combo box, the curve panel and the Cutoff
 * and Resonance sliders. Slider changes, combo changes, the load step and UpdateCurve all lead to
 * UpdateCurveImage, which reads the three parameters, redraws the cached bitmap m_bmpCurve and
 * repaints the curve panel. The paint handler then layers the grid, the bitmap, the border and the
 * disabled overlay. UpdateCurveImage relies on m_pnlCurve, so it can only run after the content
 * controls have been built.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters;
using GameSynth.Data;
using GameSynth.Data.Patches.VoiceFX;
using GameSynth.DSP;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    [VoiceFXEffectPanel(typeof(VoiceFXFilter))]
    public class VoiceFXFilterPanel : VoiceFXEffectPanelBase
    {
        /// <summary>
        /// Curve display; its size at the first UpdateCurveImage call sets the size of m_bmpCurve.
        /// </summary>
        private GameSynthDoubleBufferedPanel m_pnlCurve;
        /// <summary>
        /// Offscreen image of the response curve, created on the first UpdateCurveImage call and
        /// redrawn in place on later calls.
        /// </summary>
        private Bitmap m_bmpCurve;
        /// <summary>
        /// Kept so UpdateCutoffSliderMaximumValue can change the Cutoff range after the layout is
        /// built.
        /// </summary>
        private GameSynthVoiceFXSliderPanel m_sliderCutoff;
        private System.ComponentModel.IContainer components;

        public VoiceFXFilterPanel(VoiceFXEffectInstance effectInstance)
            : base(effectInstance)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the icon image for the effect panel.
        /// </summary>
        protected override Image GetIcon()
        {
            return Properties.Resources.GS_VoiceFX_EP_Icon_Filter;
        }

        /// <summary>
        /// Gets the content panel controls specific for this effect panel.
        /// </summary>
        protected override Control[] GetSpecificContentControls()
        {
            // Get the combobox for the Type
            GameSynthVoiceFXComboBoxPanel comboTypePanel = GetComboBox("Type", 100);
            comboTypePanel.DropDownHeight = 100;
            comboTypePanel.Location = this.TitleLabelLeftBottom;
            comboTypePanel.Width = 200;

            // The curve panel sits 6 pixels right of the combo box, top-aligned with it; its
            // height is set further down once both sliders are placed.
            m_pnlCurve = new GameSynthDoubleBufferedPanel()
            {
                Location = new Point(comboTypePanel.Right + 6, comboTypePanel.Top),
                BackColor = VoiceFXEffectPanelBase.BACKGROUND_DARK,
                Width = 200
            };
            m_pnlCurve.Paint += m_pnlCurve_Paint;

            // Get the sliders for the Cutoff, Resonance
            GameSynthVoiceFXSliderPanel cutoffSliderPanel = GetRandomRangeSlider("Cutoff");
            cutoffSliderPanel.Left = m_pnlCurve.Right + 6;
            cutoffSliderPanel.Top = m_pnlCurve.Top;
            m_sliderCutoff = cutoffSliderPanel;   
            
            GameSynthVoiceFXSliderPanel resonanceSliderPanel = GetRandomRangeSlider("Resonance");
            resonanceSliderPanel.Location = new Point(cutoffSliderPanel.Left, cutoffSliderPanel.Bottom + 6);

            // Matches the curve height to the span of both sliders, from the top of Cutoff to the
            // bottom of Resonance.
            m_pnlCurve.Height = resonanceSliderPanel.Bottom - cutoffSliderPanel.Top;

            return new Control[] { comboTypePanel, m_pnlCurve, cutoffSliderPanel, resonanceSliderPanel };
        }

        /// <summary>
        /// Called when the value of a GameSynthVoiceFXSliderPanel has changed.
        /// </summary>
        protected override void SliderValueChanged(VoiceFXNumberParameter parameter)
        {
            // Every slider change redraws the curve, whichever parameter moved.
            UpdateCurveImage();
        }

        /// <summary>
        /// Called when an enum parameter value has changed.
        /// </summary>
        protected override void ComboBoxSelectedIndexChanged(EnumParameter parameter)
        {
            UpdateCurveImage();
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.Load event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Draws the initial curve before the base load handling runs, so a bitmap already
            // exists for the first paint.
            UpdateCurveImage();

            base.OnLoad(e);
        }

        /// <summary>
        /// Updates the curve.
        /// </summary>
        public void UpdateCurve()
        {
            UpdateCurveImage();
            // Unlike the other callers, this also repaints the whole control, not just the curve
            // panel.
            this.Refresh();
        }

        /// <summary>
        /// Updates the Curve image.
        /// </summary>
        private void UpdateCurveImage()
        {
            MultiModeFilter.Type filterType = MultiModeFilter.Type.None;
            float cutoff = 0f;
            float resonance = 0f;

            // Parameters missing from the effect keep the defaults above: type None, cutoff 0 and
            // resonance 0.
            Dictionary<string, Parameter>.Enumerator en = this.EffectInstance.Effect.Parameters.GetEnumerator();
            while (en.MoveNext())
            {
                if (en.Current.Key == "Type")
                {
                    filterType = GetFilterType((EnumParameter)en.Current.Value);
                }
                else if (en.Current.Key == "Cutoff")
                {
                    cutoff = (float)en.Current.Value.Value;
                }
                else if (en.Current.Key == "Resonance")
                {
                    resonance = (float)en.Current.Value.Value;
                }
            }

            if (m_bmpCurve == null)
            {
                m_bmpCurve = new Bitmap(m_pnlCurve.Width, m_pnlCurve.Height);
            }
            using (Graphics g = Graphics.FromImage(m_bmpCurve))
            {
                // Clearing to transparent lets the grid, drawn by the paint handler, show through
                // around the curve.
                g.Clear(Color.Transparent);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                List<PointF> points = new List<PointF>();
                // Asks for one response point per bitmap column by passing the bitmap width as the
                // count.
                PointF[] curvePoints = EQCurveUtils.GetFrequencyResponseFromFilter(filterType, cutoff, resonance, m_bmpCurve.Width);
                foreach (PointF point in curvePoints)
                {
                    // Flips the response value into screen rows, where 0 is the top: with a
                    // 60-pixel bitmap, Y 0.25 becomes row 45 and Y 1 becomes row 0.
                    PointF newPoint = new PointF(point.X, m_bmpCurve.Height * (1f - point.Y));

                    // Infinite or NaN values are pinned to the bottom edge so the drawing calls
                    // get finite coordinates.
                    if (float.IsInfinity(newPoint.Y) || float.IsNaN(newPoint.Y))
                    {
                        newPoint.Y = m_bmpCurve.Height;
                    }

                    points.Add(newPoint);
                }

                using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(ALPHA_VALUE_OF_CURVE, Color.Red)))
                {
                    // Closes the shape by dropping from the last point to the bottom edge and back
                    // to below the first point, so the fill covers the area under the curve; First
                    // and Last throw if the curve has no points.
                    List<PointF> polyPoints = new List<PointF>(points);
                    polyPoints.Add(new PointF(points.Last().X, m_bmpCurve.Height));
                    polyPoints.Add(new PointF(points.First().X, m_bmpCurve.Height));

                    g.FillPolygon(solidBrush, polyPoints.ToArray());
                }

                g.DrawLines(Pens.Red, points.ToArray());
            }

            // Only the curve panel is repainted here; UpdateCurve adds a refresh of the whole
            // control.
            m_pnlCurve.Refresh();
        }

        /// <summary>
        /// Gets the filter type.
        /// </summary>
        private MultiModeFilter.Type GetFilterType(EnumParameter parameter)
        {
            // Maps the numeric parameter value to its display name by index; "Lowpass" and
            // "Highpass" pick the 12 dB low and high pass modes, and any other name falls back to
            // 12 dB band pass.
            string val = parameter.m_valueNames[Convert.ToInt32(parameter.Value)];
            if (val == "Lowpass")
            {
                return MultiModeFilter.Type.Lowpass12dB;
            }
            else if (val == "Highpass")
            {
                return MultiModeFilter.Type.Highpass12dB;
            }
            else
            {
                return MultiModeFilter.Type.Bandpass12dB;
            }
        }

        /// <summary>
        /// Update the cutoff slider for the new sample rate.
        /// </summary>
        public void UpdateCutoffSliderMaximumValue()
        {
            // Does nothing when the Cutoff parameter is not a VoiceFXNumberParameter.
            VoiceFXNumberParameter param = this.EffectInstance.Effect.Parameters["Cutoff"] as VoiceFXNumberParameter;
            if (param != null)
            {
                // The current value is saved before the range change and written back afterwards,
                // so changing the range keeps the chosen cutoff.
                float realValue = m_sliderCutoff.InnerValue;

                // The maximum becomes the smaller of the Nyquist frequency and the parameter's own
                // maximum: at 44100 Hz Nyquist is 22050, so a 20000 maximum stays, while at 32000
                // Hz the maximum drops to 16000.
                int nyquist = (int)(Globals.Settings.SampleRate / 2f);
                float newMaxValue = Math.Min(nyquist, param.MaxValue);

                m_sliderCutoff.SetRealValueRange(param.MinValue, newMaxValue);
                m_sliderCutoff.InnerValue = realValue;
            }            
        }

        private void m_pnlCurve_Paint(object sender, PaintEventArgs e)
        {
            // The call order sets the layering: grid underneath, the curve bitmap stretched over
            // the client area, then the border and the disabled overlay on top.
            DrawCurveGraphGrid(m_pnlCurve, e);

            if (m_bmpCurve != null)
            {
                e.Graphics.DrawImage(m_bmpCurve, m_pnlCurve.ClientRectangle);
            }

            DrawCurveGraphBorder(m_pnlCurve, e);
            DrawCurveGraphDisabled(m_pnlCurve, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Minimal designer setup: autoscaling against a 96 DPI baseline and the control name.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "VoiceFXFilterPanel";
            this.ResumeLayout(false);
        }
    }
}
