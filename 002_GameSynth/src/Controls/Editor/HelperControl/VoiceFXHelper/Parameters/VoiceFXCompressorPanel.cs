/*
 * Shows a compressor effect's seven sliders beside a small graph of its transfer curve.
 * GetSpecificContentControls builds the sliders and the curve panel. UpdateCurveImage draws the
 * curve into a cached bitmap; it runs on load and whenever Threshold, Ratio (1:x) or Knee changes.
 * The panel's Paint handler then layers the grid, the bitmap, the border and the disabled overlay.
 * The curve panel and bitmap are fields shared by these methods, so the curve panel has to exist
 * before any redraw can happen.
 */
using GameSynth.Data.Patches.VoiceFX;
using GameSynth.DSP;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
	[VoiceFXEffectPanel(typeof(VoiceFXCompressor))]
	public class VoiceFXCompressorPanel : VoiceFXEffectPanelBase
	{
		/// <summary>
		/// The panel the curve is shown on. It stays null until GetSpecificContentControls runs,
		/// and SliderValueChanged checks for that.
		/// </summary>
		private GameSynthDoubleBufferedPanel m_pnlCurve;

		/// <summary>
		/// Cache of the drawn curve. It is created at the panel's size on the first redraw and
		/// reused after that; Paint only copies it onto the panel.
		/// </summary>
		private Bitmap m_bmpCurve;

		private System.ComponentModel.IContainer components;

		public VoiceFXCompressorPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
		{
			this.InitializeComponent();
		}

		protected override Image GetIcon()
		{
			return Properties.Resources.GS_VoiceFX_EP_Icon_Compressor;
		}

		protected override Control[] GetSpecificContentControls()
		{
			// Sliders form a grid with 6-pixel gaps. Threshold sits at the title's bottom-left,
			// with Ratio and Knee to its right. Pre Gain and Post Gain sit under Ratio and Knee,
			// and Attack Time and Release Time sit under those two.
			GameSynthVoiceFXSliderPanel thresholdSliderPanel = base.GetRandomRangeSlider("Threshold");
			thresholdSliderPanel.Location = base.TitleLabelLeftBottom;
			GameSynthVoiceFXSliderPanel ratioSliderPanel = base.GetRandomRangeSlider("Ratio (1:x)");
			ratioSliderPanel.Location = new Point(thresholdSliderPanel.Right + 6, thresholdSliderPanel.Top);
			GameSynthVoiceFXSliderPanel kneeSliderPanel = base.GetRandomRangeSlider("Knee");
			kneeSliderPanel.Location = new Point(ratioSliderPanel.Right + 6, ratioSliderPanel.Top);
			GameSynthVoiceFXSliderPanel preGainSliderPanel = base.GetRandomRangeSlider("Pre Gain");
			preGainSliderPanel.Location = new Point(ratioSliderPanel.Left, ratioSliderPanel.Bottom + 6);
			GameSynthVoiceFXSliderPanel postGainSliderPanel = base.GetRandomRangeSlider("Post Gain");
			postGainSliderPanel.Location = new Point(preGainSliderPanel.Right + 6, preGainSliderPanel.Top);
			GameSynthVoiceFXSliderPanel attackTimeSliderPanel = base.GetRandomRangeSlider("Attack Time");
			attackTimeSliderPanel.Location = new Point(preGainSliderPanel.Left, preGainSliderPanel.Bottom + 6);
			GameSynthVoiceFXSliderPanel releaseTimeSliderPanel = base.GetRandomRangeSlider("Release Time");
			releaseTimeSliderPanel.Location = new Point(postGainSliderPanel.Left, postGainSliderPanel.Bottom + 6);
			// The curve panel fills the slot under Threshold. Its height runs from the top of Pre
			// Gain to the bottom of Attack Time, so it lines up with those two slider rows.
			this.m_pnlCurve = new GameSynthDoubleBufferedPanel();
			this.m_pnlCurve.Location = new Point(thresholdSliderPanel.Left, thresholdSliderPanel.Bottom + 6);
			this.m_pnlCurve.BackColor = VoiceFXEffectPanelBase.BACKGROUND_DARK;
			this.m_pnlCurve.Paint += this.m_pnlCurve_Paint;
			this.m_pnlCurve.Height = attackTimeSliderPanel.Bottom - preGainSliderPanel.Top;
			this.m_pnlCurve.Width = thresholdSliderPanel.Width;
			return new Control[]
			{
				this.m_pnlCurve,
				thresholdSliderPanel,
				ratioSliderPanel,
				kneeSliderPanel,
				preGainSliderPanel,
				postGainSliderPanel,
				attackTimeSliderPanel,
				releaseTimeSliderPanel
			};
		}

		/// <summary>
		/// Redraws the curve only for the three parameters that shape it; the other sliders leave
		/// it unchanged. Returns early if called before the curve panel exists.
		/// </summary>
		protected override void SliderValueChanged(VoiceFXNumberParameter parameter)
		{
			if (this.m_pnlCurve == null)
			{
				return;
			}
			List<string> curveParameterNames = new List<string>
			{
				"Threshold",
				"Ratio (1:x)",
				"Knee"
			};
			if (curveParameterNames.Contains(parameter.Name))
			{
				this.UpdateCurveImage();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// The curve is drawn before the base load runs, so the first paint already has a
			// bitmap.
			this.UpdateCurveImage();
			base.OnLoad(e);
		}

		private void UpdateCurveImage()
		{
			// Each value stays 0 if its key is not found among the effect's parameters.
			float threshold = 0f;
			float ratio = 0f;
			float knee = 0f;
			
            foreach (var parameters in base.EffectInstance.Effect.Parameters)
			{
				if (parameters.Key == "Threshold")
				{
					threshold = (float)parameters.Value.Value;
					continue;
				}

				if (parameters.Key == "Ratio (1:x)")
				{
					// The ratio is truncated to a whole number, so 3.7 becomes 3.
					ratio = (int)(float)parameters.Value.Value;
					continue;
				}

				if (parameters.Key == "Knee")
				{
					knee = (float)parameters.Value.Value;
				}
			}
			if (this.m_bmpCurve == null)
			{
				this.m_bmpCurve = new Bitmap(this.m_pnlCurve.Width, this.m_pnlCurve.Height);
			}
			using (Graphics graphics = Graphics.FromImage(this.m_bmpCurve))
			{
				graphics.Clear(Color.Transparent);
				graphics.SmoothingMode = SmoothingMode.HighQuality;
				// The curve is built with the fixed bounds -96 and 12. Its points are in 0..1
				// units: X is scaled by the bitmap width, and Y is flipped so that 1 is the top.
				// On a 200×100 bitmap, (0.5, 0.25) becomes (100, 75). Non-finite Y values are
				// pinned to the bottom edge.
				var compressorCurve = CompressorCurveUtils.GetCompressorCurve(threshold, ratio, knee, this.m_pnlCurve.Width, -96, 12);
				List<PointF> points = new List<PointF>();
				foreach (PointF p in compressorCurve.Points)
				{
					PointF newPoint = new PointF((float)this.m_bmpCurve.Width * p.X, (float)this.m_bmpCurve.Height * (1f - p.Y));
					if (float.IsInfinity(newPoint.Y) || float.IsNaN(newPoint.Y))
					{
						newPoint.Y = this.m_bmpCurve.Height;
					}
					points.Add(newPoint);
				}
				using (SolidBrush brush = new SolidBrush(Color.FromArgb(ALPHA_VALUE_OF_CURVE, Color.Red)))
				{
					List<PointF> polyPoints = new List<PointF>(points);
					// Adding the two bottom corners closes the polygon, so the area under the
					// curve is filled before the outline is drawn on top.
					polyPoints.Add(new PointF(points.Last<PointF>().X, this.m_bmpCurve.Height));
					polyPoints.Add(new PointF(points.First<PointF>().X, this.m_bmpCurve.Height));
					graphics.FillPolygon(brush, polyPoints.ToArray());
				}
				graphics.DrawLines(Pens.Red, points.ToArray());
			}
			// Refresh repaints at once, so the panel picks up the new bitmap.
			this.m_pnlCurve.Refresh();
		}

		private void m_pnlCurve_Paint(object sender, PaintEventArgs e)
		{
			// The order sets the layering: grid first, the curve over it, then the border, then
			// the disabled overlay on top.
			base.DrawCurveGraphGrid(this.m_pnlCurve, e);
			if (this.m_bmpCurve != null)
			{
				e.Graphics.DrawImage(this.m_bmpCurve, this.m_pnlCurve.ClientRectangle);
			}
			base.DrawCurveGraphBorder(this.m_pnlCurve, e);
			base.DrawCurveGraphDisabled(this.m_pnlCurve, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			base.SuspendLayout();
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.Name = "VoiceFXCompressorPanel";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
