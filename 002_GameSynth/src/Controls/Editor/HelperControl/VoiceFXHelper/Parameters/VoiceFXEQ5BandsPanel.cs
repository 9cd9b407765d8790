/*
 * Shows a five-band EQ effect as a clickable frequency-response graph beside Pre Gain and Post
 * Gain sliders. The constructor captures the effect's EQ Control parameter.
 * GetSpecificContentControls builds the graph panel and records its size, which
 * UpdateCurveCacheImage later uses to size a cached bitmap that DrawEqCurve paints. Clicking the
 * graph, or pressing Return on it, opens a modal editor on the same parameter, and the cache is
 * redrawn after the editor closes. Focus changes repaint the panel to add or remove a dotted focus
 * frame.
 */
using GameSynth.Data;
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
	[VoiceFXEffectPanel(typeof(VoiceFXEQ5Bands))]
	public class VoiceFXEQ5BandsPanel : VoiceFXEffectPanelBase
	{
		/// <summary>
		/// The EQ parameter whose filters are plotted and which the edit dialog works on.
		/// </summary>
		private EQCurveParameter m_eqCurveParameter;

		private Bitmap m_bmpCurve;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Size of the graph panel, kept because the panel itself is not stored. It stays empty
		/// until GetSpecificContentControls runs, so the bitmap must not be created before then.
		/// </summary>
		private Size m_sizeOfCurvePanel = Size.Empty;

		public VoiceFXEQ5BandsPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
		{
			this.InitializeComponent();
			this.m_eqCurveParameter = (EQCurveParameter)(object)effectInstance.Effect.Parameters["EQ Control"];
		}

		protected override Image GetIcon()
		{
			return Properties.Resources.GS_VoiceFX_EP_Icon_EQ;
		}

		protected override Control[] GetSpecificContentControls()
		{
			GameSynthVoiceFXSliderPanel preGainSliderPanel = base.GetRandomRangeSlider("Pre Gain");
			preGainSliderPanel.Top = base.TitleLabelLeftBottom.Y;
			// The sliders sit in a 203-pixel column on the right. The graph fills the width to
			// their left with a 6-pixel gap and spans both slider rows.
			preGainSliderPanel.Left = base.ContentsPanelWidth - 203;
			GameSynthVoiceFXSliderPanel postGainSliderPanel = base.GetRandomRangeSlider("Post Gain");
			postGainSliderPanel.Left = preGainSliderPanel.Left;
			postGainSliderPanel.Top = preGainSliderPanel.Bottom + 6;
			GameSynthDoubleBufferedPanel gameSynthDoubleBufferedPanel = new GameSynthDoubleBufferedPanel();
			gameSynthDoubleBufferedPanel.Location = base.TitleLabelLeftBottom;
			gameSynthDoubleBufferedPanel.BackColor = VoiceFXEffectPanelBase.BACKGROUND_DARK;
			gameSynthDoubleBufferedPanel.Width = preGainSliderPanel.Left - 6 - base.TitleLabelLeftBottom.X;
			gameSynthDoubleBufferedPanel.Height = postGainSliderPanel.Bottom - preGainSliderPanel.Top;
			gameSynthDoubleBufferedPanel.Cursor = Cursors.Hand;
			gameSynthDoubleBufferedPanel.TabStop = true;
			// Making the panel selectable and a tab stop lets it take keyboard focus, which the
			// Return key and the focus frame depend on.
			gameSynthDoubleBufferedPanel.ChangeSelectableState(true);
			gameSynthDoubleBufferedPanel.Paint += this.pnlCurve_Paint;
			gameSynthDoubleBufferedPanel.Click += this.pnlCurve_Click;
			gameSynthDoubleBufferedPanel.GotFocus += this.pnlCurve_GotFocus;
			gameSynthDoubleBufferedPanel.LostFocus += this.pnlCurve_LostFocus;
			gameSynthDoubleBufferedPanel.PreviewKeyDown += this.pnlCurve_PreviewKeyDown;
			this.m_sizeOfCurvePanel = gameSynthDoubleBufferedPanel.Size;
			return new Control[]
			{
				gameSynthDoubleBufferedPanel,
				preGainSliderPanel,
				postGainSliderPanel
			};
		}

		protected override void OnLoad(EventArgs e)
		{
			this.UpdateCurveCacheImage();
			base.OnLoad(e);
		}

		/// <summary>
		/// Rebuilds the cached curve, then repaints this whole control, not just the graph.
		/// </summary>
		public void UpdateCurve()
		{
			this.UpdateCurveCacheImage();
			this.Refresh();
		}

		private void DrawEqCurve(Graphics g, Size size)
		{
			// The response is computed in dB for the filters at the current sample rate, with
			// size.Width, 12 and -24 passed to the helper. Each entry then becomes one point whose
			// X is its index.
			EQCurveData eQCurveData = EQCurveUtils.BiquadsToFrequencyResponse(this.m_eqCurveParameter.EqInstance.Filters, Globals.Settings.SampleRate, size.Width, EQCurveUtils.Unit.dB, 12f, -24f);
			PointF[] points = new PointF[eQCurveData.FrequencyResponse.Length];
			for (int i = 0; i < points.Length; i++)
			{
				points[i].X = i;
				// Maps the 36 dB range from -24 to 12 onto the height, with 12 at the top. With a
				// height of 90, 0 dB gives 90 × (1 − 24/36) = 30, and -24 dB gives 90. Non-finite
				// values and anything below -24 are held at the bottom edge.
				points[i].Y = (float)size.Height * (1f - (eQCurveData.FrequencyResponse[i] + 24f) / 36f);
				if (float.IsNaN(points[i].Y) || float.IsInfinity(points[i].Y))
				{
					points[i].Y = size.Height;
				}
				points[i].Y = Math.Min(size.Height, points[i].Y);
			}
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(ALPHA_VALUE_OF_CURVE, Color.Red)))
			{
				List<PointF> polyPoints = new List<PointF>(points);
				// Adding the two bottom corners closes the polygon, so the area under the curve is
				// filled.
				polyPoints.Add(new PointF(points.Last<PointF>().X, size.Height));
				polyPoints.Add(new PointF(points.First<PointF>().X, size.Height));
				g.FillPolygon(brush, polyPoints.ToArray());
			}
			// High-quality smoothing is switched on after the fill, so only the outline is drawn
			// with it.
			g.SmoothingMode = SmoothingMode.HighQuality;
			using (Pen pen = new Pen(Color.Red, 1f))
			{
				g.DrawLines(pen, points);
			}
		}

		private void UpdateCurveCacheImage()
		{
			if (this.m_bmpCurve == null)
			{
				// Created once at the recorded panel size and reused on later redraws.
				this.m_bmpCurve = new Bitmap(this.m_sizeOfCurvePanel.Width, this.m_sizeOfCurvePanel.Height);
			}
			using (Graphics graphics = Graphics.FromImage(this.m_bmpCurve))
			{
				// Clearing to transparent lets the grid drawn in Paint show through around the
				// curve.
				graphics.Clear(Color.Transparent);
				this.DrawEqCurve(graphics, this.m_bmpCurve.Size);
			}
		}

		private void pnlCurve_Paint(object sender, PaintEventArgs e)
		{
			GameSynthDoubleBufferedPanel gameSynthDoubleBufferedPanel = sender as GameSynthDoubleBufferedPanel;
			if (gameSynthDoubleBufferedPanel != null)
			{
				base.DrawCurveGraphGrid(gameSynthDoubleBufferedPanel, e);
				if (this.m_bmpCurve != null)
				{
					// Layering runs grid, cached curve, border, a focus frame when focused, then
					// the disabled overlay last.
					e.Graphics.DrawImage(this.m_bmpCurve, 0, 0, this.m_bmpCurve.Width, this.m_bmpCurve.Height);
				}
				base.DrawCurveGraphBorder(gameSynthDoubleBufferedPanel, e);
				if (gameSynthDoubleBufferedPanel.Focused)
				{
					e.Graphics.SmoothingMode = SmoothingMode.Default;
					using (Pen pen = new Pen(Color.White, 1f))
					{
						pen.DashStyle = DashStyle.Dot;
						e.Graphics.DrawRectangle(pen, 0, 0, gameSynthDoubleBufferedPanel.Width - 1, gameSynthDoubleBufferedPanel.Height - 1);
					}
				}
				base.DrawCurveGraphDisabled(gameSynthDoubleBufferedPanel, e);
			}
		}

		private void pnlCurve_Click(object sender, EventArgs e)
		{
			GameSynthDoubleBufferedPanel gameSynthDoubleBufferedPanel = sender as GameSynthDoubleBufferedPanel;
			if (gameSynthDoubleBufferedPanel != null)
			{
				// The dialog is given m_eqCurveParameter. Once it closes, whatever its result, the
				// cache is rebuilt and the panel repainted.
				using (Eq5BandsEditForm eq5BandsEditForm = new Eq5BandsEditForm(this.m_eqCurveParameter, Color.Red, null))
				{
					eq5BandsEditForm.ShowDialog(this);
					this.UpdateCurveCacheImage();
					gameSynthDoubleBufferedPanel.Refresh();
				}
			}
		}

		/// <summary>
		/// Repaints so the dotted focus frame appears; LostFocus repaints to remove it.
		/// </summary>
		private void pnlCurve_GotFocus(object sender, EventArgs e)
		{
			GameSynthDoubleBufferedPanel gameSynthDoubleBufferedPanel = sender as GameSynthDoubleBufferedPanel;
			if (gameSynthDoubleBufferedPanel != null)
			{
				gameSynthDoubleBufferedPanel.Refresh();
			}
		}

		private void pnlCurve_LostFocus(object sender, EventArgs e)
		{
			GameSynthDoubleBufferedPanel gameSynthDoubleBufferedPanel = sender as GameSynthDoubleBufferedPanel;
			if (gameSynthDoubleBufferedPanel != null)
			{
				gameSynthDoubleBufferedPanel.Refresh();
			}
		}

		private void pnlCurve_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			GameSynthDoubleBufferedPanel gameSynthDoubleBufferedPanel = sender as GameSynthDoubleBufferedPanel;
			if (gameSynthDoubleBufferedPanel != null && e.KeyCode == Keys.Return)
			{
				// Marking Return as an input key keeps it for this panel, which then calls its
				// PerformClick.
				e.IsInputKey = true;
				gameSynthDoubleBufferedPanel.PerformClick();
			}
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
			base.Name = "VoiceFXEQ5BandsPanel";
			base.ResumeLayout(false);
		}
	}
}
