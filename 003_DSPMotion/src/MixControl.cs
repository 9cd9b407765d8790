/*
 * Draws a timeline view with a ruler and turns left-button drags into pan or zoom states.
 * MouseDown records the anchor point. While idle with the left button held, MouseMove switches to
 * zooming once vertical travel from the anchor passes 5 pixels, or else to panning once horizontal
 * travel passes 10. MouseUp returns to idle. Zoom level and offset live in the owned Timeline,
 * which ResetDisplay and GoToStart change before repainting.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DSP_Motion
{
	public partial class MixControl : UserControl
	{
		private enum State
		{
			Iddle,
			Panning,
			Zooming
		}

		private const int	m_zoomThreshold		= 5;
		private const int	m_panThreshold		= 10;
		State				m_state;
		/// <summary>
		/// Set on every MouseDown, whatever the button. All drag deltas are measured from here.
		/// </summary>
		Point				m_anchorPoint		= Point.Empty;

		private Timeline	m_timeline			= new Timeline();

		public MixControl()
		{
			InitializeComponent();
		}

		private void MixControl_Load(object sender, EventArgs e)
		{
		}

		private void m_btnOK_Click(object sender, EventArgs e)
		{

		}

		private void m_btnCancel_Click(object sender, EventArgs e)
		{

		}

		private void MixControl_Paint(object sender, PaintEventArgs e)
		{
			Rectangle r = this.ClientRectangle;

			e.Graphics.SmoothingMode					= SmoothingMode.HighQuality;

			e.Graphics.Clear(Color.FromArgb(47,50,52));

			float rulerHeight							= 20;

			e.Graphics.DrawLine(new Pen(Color.Gray), new PointF(r.Left, rulerHeight), new PointF(r.Right, rulerHeight));

			// Ten ticks, labeled 0 to 90, span the full width, with tick i at i*Width/9. On a
			// 600-pixel control tick 3 sits at 200 and tick 9 at 600, the right edge.
			for (uint i = 0; i < 10; i++)
			{
				uint x									= (uint)((i * r.Width) / 9f);

				e.Graphics.DrawLine(new Pen(Color.Gray), new PointF(x, rulerHeight), new PointF(x, rulerHeight-8));

				// Labels start at the tick's x and at y 0, in the 20-pixel band above the ruler
				// line.
				e.Graphics.DrawString((i*10).ToString(), this.Font, new SolidBrush(Color.LightGray), new PointF(x, rulerHeight-20));
			}
		}

		/// <summary>
		/// Has the EventHandler signature, so it can be attached directly to a button or menu
		/// event.
		/// </summary>
		public void ResetDisplay(object sender, EventArgs e)
		{
			m_timeline.ZoomOffset				= 0;
			m_timeline.ZoomLevel				= 1;

			this.Refresh();
		}

		public void GoToStart()
		{
			m_timeline.ZoomOffset												= 0;

			this.Refresh();
		}

		public void GoToEnd()
		{
			this.Refresh();
		}

		private void MixControl_MouseDown(object sender, MouseEventArgs e)
		{
			m_anchorPoint														= e.Location;
		}

		private void MixControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_state == State.Panning)
			{
				int deltaX														= e.Location.X - m_anchorPoint.X;

				this.Refresh();
			}
			else if (m_state == State.Zooming)
			{
				int deltaY														= e.Location.Y - m_anchorPoint.Y;

				this.Refresh();
			}
			else if (m_state == State.Iddle && e.Button == MouseButtons.Left)
			{
				int deltaY														= e.Location.Y - m_anchorPoint.Y;
				int deltaX														= e.Location.X - m_anchorPoint.X;

				// Vertical travel is tested first, so a drag of 6 down and 20 across becomes a
				// zoom, not a pan.
				if (Math.Abs(deltaY) > m_zoomThreshold)
				{
					m_state														= State.Zooming;
				}
				else
				if (Math.Abs(deltaX) > m_panThreshold)
				{
					m_state														= State.Panning;
				}
			}
		}

		private void MixControl_MouseUp(object sender, MouseEventArgs e)
		{
			// Releasing any button returns to idle, so the next drag must pass the thresholds
			// again.
			m_state																= State.Iddle;
		}
	}
}
