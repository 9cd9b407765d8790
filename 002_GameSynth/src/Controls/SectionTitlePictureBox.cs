/*
 * Draws a horizontal rule through the vertical middle of a picture box, from x equal to the
 * image's pixel width to the right edge of the client area. LineColor, LineWidth and LineStyle
 * feed the pen, and each setter repaints. The line is drawn in the background pass, so the image
 * PictureBox paints afterward sits on top of it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls
{
    // Using the PictureBox control to format the layout of section titles
    public class SectionTitlePictureBox : PictureBox
    {
        #region Member Variables
        private Color m_lineColor = Color.White;
        private int m_lineWidth = 1;
        private DashStyle m_lineStyle = DashStyle.Solid;
        #endregion Member Variables

        #region Properties
        /// <summary>
        /// Lin Color
        /// </summary>
        public Color LineColor
        {
            get
            {
                return m_lineColor;
            }
            set
            {
                m_lineColor = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Line width
        /// </summary>
        public int LineWidth
        {
            get
            {
                return m_lineWidth;
            }
            set
            {
                m_lineWidth = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Line style
        /// </summary>
        public DashStyle LineStyle
        {
            get
            {
                return m_lineStyle;
            }
            set
            {
                m_lineStyle = value;
                this.Refresh();
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SectionTitlePictureBox()
        {
            this.DoubleBuffered = true;
            // Repaints on every resize so the line's vertical centre and length follow the new
            // size.
            this.ResizeRedraw = true;
        }
        #endregion Constructor

        #region Overrides
        /// <summary>
        /// Override OnPaintBackground function
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // Example: Height 24 with a 100-pixel-wide image draws from (100, 12) to the client's
            // right edge; with no image the line starts at 0.
            float pos_y = ((float)this.Height) / 2.0f;
            int image_width = 0;
            if (this.Image != null)
            {
                image_width = this.Image.Width;
            }

            // Draw line
            using (Pen pen = new Pen(m_lineColor, m_lineWidth))
            {
                // The dash style must be set on the pen before DrawLine uses it.
                pen.DashStyle = m_lineStyle;
                e.Graphics.DrawLine(pen, (float)image_width, pos_y, (float)this.ClientRectangle.Right, pos_y);
            }
        }
        #endregion Overrides
    }
}
