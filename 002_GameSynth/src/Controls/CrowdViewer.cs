/*
 * Draws a circular preview of a crowd as dots scattered inside a dashed circle whose size follows
 * CrowdRadius. Dot colour spread follows TimingVariation and dot size spread follows
 * ShoeVariation. Each property setter stores its value and repaints, apart from the colour
 * setters. A fixed random seed makes every repaint produce the same layout for the same settings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace GameSynth.Controls
{
	public partial class CrowdViewer : System.Windows.Forms.UserControl
	{
		#region members

		private uint m_crowdSize = 10;
		/// <summary>
		/// Radius is a fraction of the control's width, where 1 fills the whole control; the two
		/// variations are stored as 0-to-1 fractions.
		/// </summary>
		private float m_crowdRadius, m_timingVariation, m_shoeVariation;
		private Color m_colorBackground, m_colorRadiusLine, m_colorLightDot, m_colorDarkDot;
		private float m_centerX, m_centerY;

		private const float kNormalDotSize = 7;
		private const float kMaxDotSizeChange = 5;

		#endregion

		#region members accessors

		public uint CrowdSize
		{
			get { return m_crowdSize; }
			set { m_crowdSize = value; Refresh(); }
		}

		public float CrowdRadius
		{
			get { return m_crowdRadius; }
			set { m_crowdRadius = value; Refresh(); }
		}
		
		public float TimingVariation
		{
			get { return m_timingVariation; }
			// Takes a percentage and stores a fraction, so setting 50 makes the getter return 0.5;
			// the same holds for ShoeVariation.
			set { m_timingVariation = value / 100F; Refresh(); }
		}

		public float ShoeVariation
		{
			get { return m_shoeVariation; }
			set { m_shoeVariation = value / 100F; Refresh(); }
		}

		/// <summary>
		/// The colour setters do not repaint; new colours show on the next paint.
		/// </summary>
		public Color ColorBackground
		{
			get { return m_colorBackground; }
			set { m_colorBackground = value; }
		}

		public Color ColorRadiusLine
		{
			get { return m_colorRadiusLine; }
			set { m_colorRadiusLine = value; }
		}

		public Color ColorLightDot
		{
			get { return m_colorLightDot; }
			set { m_colorLightDot = value; }
		}

		public Color ColorDarkDot
		{
			get { return m_colorDarkDot; }
			set { m_colorDarkDot = value; }
		}

		#endregion

		public CrowdViewer() : base()
		{
			InitializeComponent();

			SetStyle(ControlStyles.AllPaintingInWmPaint
				| ControlStyles.UserPaint
				| ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw
				| ControlStyles.Selectable
				| ControlStyles.SupportsTransparentBackColor
				| ControlStyles.UserMouse,
				true);
		}

		// Overrides

		override protected void OnLoad(EventArgs e)
		{
			// make sure have square shape (better curving visuals)
			this.Size = new Size(ClientRectangle.Width, ClientRectangle.Width);

			// Integer division happens before the conversion to float, so an odd width puts the
			// centre half a pixel to the left.
			m_centerX = ClientRectangle.Width / 2;
			m_centerY = ClientRectangle.Height / 2;

			base.OnLoad(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// smooth for milled dots
			Graphics gfx = e.Graphics;
			gfx.SmoothingMode = SmoothingMode.AntiAlias;

			// background ellipse
			SolidBrush solidBrush = new SolidBrush(ColorBackground);
			gfx.FillEllipse(solidBrush, ClientRectangle);
			solidBrush.Dispose();
			
			Rectangle crowdRect = ClientRectangle;
			m_centerX = ClientRectangle.Width / 2;
			m_centerY = ClientRectangle.Height / 2;
			// For example, width 200 and radius 0.8 give a margin of 20, so the crowd circle is
			// 160 wide.
			int margin = (int)((float)crowdRect.Width * (1F - m_crowdRadius) / 2);

			// Caps the margin so the crowd circle stays at least about one normal dot wide: (200 -
			// 7) / 2 = 96 for a width of 200.
			int cap = (crowdRect.Width - (int)kNormalDotSize) / 2;
			if(margin > cap)
			   margin = cap;

			crowdRect.Inflate(-margin, -margin);

			// dashed border
			Pen dashedPen = new Pen(ColorRadiusLine);
			dashedPen.DashStyle = DashStyle.Custom;
			dashedPen.DashPattern = new float[] {4.0F, 4.0F};
			gfx.DrawEllipse(dashedPen, crowdRect);
			dashedPen.Dispose();

			// contain dots to inside given crowd area
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(crowdRect);
			// Dots near the edge are clipped to the crowd circle instead of spilling outside it.
			gfx.SetClip(path, CombineMode.Replace);

			// always same "pseudo-random" layout
			Random randomDot = new Random(237987);

			uint count = m_crowdSize;
			for(uint i = 0; i < count; ++i)
			{
				float x = m_centerX, y = m_centerY;

				// The first dot always sits at the centre. Later dots draw two extra random
				// numbers, so adding dots never moves the earlier ones.
				if(i != 0) // place remaining dots "randomly" inside the crowd circle
				{
					float radius   = (float)randomDot.NextDouble() * crowdRect.Width / 2; // diameter to radius
					float angleRad = (float)(randomDot.NextDouble() * Math.PI * 2.0F);
					x = m_centerX + radius * (float)Math.Cos(angleRad);
					y = m_centerY + radius * (float)Math.Sin(angleRad);
				}

				// The blend factor lies between 0 and the timing variation, so zero variation
				// gives each dot the same colour.
				SolidBrush colorDot = new SolidBrush(GUIUtils.ColorLerp(Color.Yellow, Color.LightGray, ((m_timingVariation * (float)randomDot.NextDouble()))));

				// The size varies by up to plus or minus 5 times the shoe variation; at full
				// variation dots range from 2 to 12 pixels.
				float dotSize = kNormalDotSize + kMaxDotSizeChange * m_shoeVariation * (2.0F * ((float)randomDot.NextDouble() - 0.5F));
				gfx.FillEllipse(colorDot, x - dotSize / 2, y - dotSize / 2, dotSize, dotSize);
				colorDot.Dispose();
			}

			base.OnPaint(e);
		}
	}
}
