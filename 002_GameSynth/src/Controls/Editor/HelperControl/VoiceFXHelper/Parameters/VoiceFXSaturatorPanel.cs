/*
 * Shows the saturator's settings next to a preview of its transfer curve. A type drop-down and a
 * saturation slider sit on the left, the curve panel in the middle, and pre gain, post gain and a
 * DC-block checkbox on the right. The curve is drawn into a cached bitmap by UpdateCurveImage,
 * which runs on load and whenever the saturation slider or the type selection changes. The panel's
 * Paint handler then layers the grid, that bitmap, the border and the disabled overlay. The
 * bitmap's size is taken from the curve panel, so the panel must be laid out before the first
 * update.
 */
namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    using GameSynth.Data;
    using GameSynth.Data.Patches.VoiceFX;
    using GameSynth.DSP;
    using GameSynth.Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// The <see cref="VoiceFXSaturator"/> effect panel.
    /// </summary>
    [VoiceFXEffectPanel(typeof(VoiceFXSaturator))]
    public class VoiceFXSaturatorPanel : VoiceFXEffectPanelBase
    {
        /// <summary>
        /// Created and sized in GetSpecificContentControls; null until then.
        /// </summary>
        private GameSynthDoubleBufferedPanel m_pnlCurve;
        /// <summary>
        /// Created once, at the curve panel's size at the first update, and redrawn in place
        /// afterwards; it is not resized if the panel later changes size.
        /// </summary>
        private Bitmap m_bmpCurve;

        private IContainer components;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="effectInstance">The effect instance to wrap.</param>
        public VoiceFXSaturatorPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
        {
            this.InitializeComponent();
        }

        protected override Image GetIcon()
        {
            return Resources.GS_VoiceFX_EP_Icon_Saturator;
        }

        protected override Control[] GetSpecificContentControls()
        {
            var typeCtrl = this.GetComboBox("Type", 200);
            typeCtrl.Location = this.TitleLabelLeftBottom;
            typeCtrl.DropDownHeight = 120;

            var satCtrl = this.GetRandomRangeSlider("Saturation");
            satCtrl.Top = typeCtrl.Bottom + 6;
            satCtrl.Left = typeCtrl.Left;

            // Matching the drop-down's height to the slider keeps the two left-hand rows the same
            // height.
            typeCtrl.Height = satCtrl.Height;

            m_pnlCurve = new GameSynthDoubleBufferedPanel { Top = typeCtrl.Top, Left = typeCtrl.Right + 6, BackColor = BACKGROUND_DARK, Width = 200 };
            m_pnlCurve.Paint += this.m_pnlCurve_Paint;

            var pregainCtrl = this.GetRandomRangeSlider("Pre Gain");
            pregainCtrl.Top = typeCtrl.Top;
            pregainCtrl.Left = m_pnlCurve.Right + 6;

            var postgainCtrl = this.GetRandomRangeSlider("Post Gain");
            postgainCtrl.Top = pregainCtrl.Bottom + 6;
            postgainCtrl.Left = pregainCtrl.Left;

            var bDCctrl = this.GetCheckBox("Block DC", 69);
            bDCctrl.Top = postgainCtrl.Bottom + 6;
            bDCctrl.Left = postgainCtrl.Left;

            // The curve panel spans the full height of the right-hand column, from the pre gain
            // top to the checkbox bottom.
            m_pnlCurve.Height = bDCctrl.Bottom - pregainCtrl.Top;

            return new Control[]
            {
                typeCtrl,
                satCtrl,
                m_pnlCurve,
                pregainCtrl,
                postgainCtrl,
                bDCctrl
            };
        }

        protected override void SliderValueChanged(GameSynth.Data.Patches.VoiceFX.VoiceFXNumberParameter parameter)
        {
            // Slider notifications can arrive before the curve panel exists, and UpdateCurveImage
            // needs its size.
            if (m_pnlCurve == null) { return; }

            if (parameter.Name == "Saturation")
            {
                this.UpdateCurveImage();
            }
        }

        protected override void ComboBoxSelectedIndexChanged(EnumParameter parameter)
        {
            if (parameter.Name == "Type")
            {
                this.UpdateCurveImage();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            this.UpdateCurveImage();

            base.OnLoad(e);
        }

        private void UpdateCurveImage()
        {
            // These defaults apply if the effect has no "Type" or "Saturation" parameter.
            Saturator.Type type = Saturator.Type.ATan;
            float sat = 0f;

            foreach (var param in this.EffectInstance.Effect.Parameters)
            {
                // The stored value is used as a position in the declared order of Saturator.Type,
                // not as the enum's numeric value.
                if (param.Key == "Type") { type = (Saturator.Type)Enum.GetValues(typeof(Saturator.Type)).GetValue(Convert.ToInt32(param.Value.Value)); }
                else if (param.Key == "Saturation") { sat = (float)param.Value.Value; }
            }

            if (m_bmpCurve == null)
            {
                m_bmpCurve = new Bitmap(m_pnlCurve.Width, m_pnlCurve.Height);
            }

            using (var g = Graphics.FromImage(m_bmpCurve))
            {
                g.Clear(Color.Transparent);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                List<PointF> points = new List<PointF>();

                // Requests one curve sample per pixel of bitmap width.
                foreach (var p in SaturatorCurveUtils.GetSaturatorCurve(type, sat, m_bmpCurve.Width))
                {
                    // Maps the curve's -1..1 range to pixel rows with the top at +1; for example,
                    // with height 100 a value of 0.5 remaps to 0.75 and lands at row 100 * 0.25 =
                    // 25, and 0 lands at row 50.
                    var newP = new PointF(p.X, m_bmpCurve.Height * (1f - (float)MathUtils.Remap(p.Y, -1, 1, 0, 1)));
                    // Non-finite results are pinned to the bottom edge, so that the polygon and
                    // lines still receive drawable coordinates.
                    if (float.IsInfinity(newP.Y) || float.IsNaN(newP.Y)) { newP.Y = m_bmpCurve.Height; }
                    points.Add(newP);
                }

                using (var b = new SolidBrush(Color.FromArgb(ALPHA_VALUE_OF_CURVE, Color.Red)))
                {
                    List<PointF> bPoints = new List<PointF>(points);
                    // Dropping from the last point and the first point to the bottom edge closes
                    // the polygon, so the fill covers the area under the curve.
                    bPoints.Add(new PointF(points.Last().X, m_bmpCurve.Height));
                    bPoints.Add(new PointF(points.First().X, m_bmpCurve.Height));

                    g.FillPolygon(b, bPoints.ToArray());
                }

                // The solid outline is drawn after the translucent fill so that it stays visible
                // on top.
                g.DrawLines(Pens.Red, points.ToArray());
            }

            // Repaints the panel so the new bitmap is shown immediately.
            m_pnlCurve.Refresh();
        }

        private void m_pnlCurve_Paint(object sender, PaintEventArgs e)
        {
            // Layers are drawn in a fixed order: grid, then curve, then border, then the disabled
            // overlay last so that it covers everything.
            this.DrawCurveGraphGrid(m_pnlCurve, e);
            // Stretches the bitmap to the panel's client area.
            if (m_bmpCurve != null) { e.Graphics.DrawImage(m_bmpCurve, m_pnlCurve.ClientRectangle); }
            this.DrawCurveGraphBorder(m_pnlCurve, e);

            this.DrawCurveGraphDisabled(m_pnlCurve, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Disposes the designer container, then lets the base class release the rest.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "VoiceFXSaturatorPanel";
            this.ResumeLayout(false);
        }
    }
}
