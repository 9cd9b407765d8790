using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor
{
    /// <summary>
    /// Panel representing an envelope module.
    /// </summary>
    public class GameSynthEnvelopeModulePanel : UserControl
    {
        #region --- Private members ---

        /// <summary>
        /// Stores the envelope data.
        /// </summary>
        private List<PointF> m_envelopeData;

        /// <summary>
        /// Determines whether this panel is read only.
        /// </summary>
        private bool m_bReadOnly = false;

        /// <summary>
        /// Specifies whether this panel is readonly.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_bReadOnly; }
            set { m_bReadOnly = value; }
        }

        #endregion

        #region --- Private members ---

        /// <summary>
        /// Gets the grid line color.
        /// </summary>
        private Color m_gridLineColor = Color.Transparent;

        #endregion

        #region --- Delegates & Events ---

        /// <summary>
        /// Definition of a GameSynthEnvelopeModulePanel EventHandler.
        /// </summary>
        /// <param name="sender">Instance of the GameSynthEnvelopeModulePanel.</param>
        public delegate void GameSynthEnvelopeModulePanelEventHandler(GameSynthEnvelopeModulePanel sender);

        /// <summary>
        /// Occurs when the current envelope data gets modified.
        /// </summary>
        public event GameSynthEnvelopeModulePanelEventHandler UpdateEnvelopeData;

        #endregion

        #region --- Envelope property ---

        /// <summary>
        /// Gets and sets the current list of envelope point objects.
        /// </summary>
        public List<PointF> Envelope
        {
            get { return m_envelopeData; }
            // Setting the property stores a copy of the points, so later changes to the caller's
            // list do not reach the panel; a null value would fail in the copy loop.
            set { CloneEnvelopeData(value, ref m_envelopeData); }
        }

        #endregion

        #region --- Constructor ---

        /// <summary>
        /// Creates a new instance of the GameSynthEnvelopeModulePanel class.
        /// </summary>
        public GameSynthEnvelopeModulePanel()
        {
            InitializeComponent();
            
            m_envelopeData = new List<PointF>();
            GUIUtils.SetUpLabels(this.Controls, null);
        }

        /// <summary>
        /// Creates a new instance of the GameSynthEnvelopeModulePanel class.
        /// </summary>
        public GameSynthEnvelopeModulePanel(string parameterName)
        {
            InitializeComponent();
            
            m_envelopeData = new List<PointF>();
            m_lblName.Text = parameterName;

            GUIUtils.SetUpLabels(this.Controls, null);
        }
        #endregion


        #region --- Protected methods ---

        /// <summary>
        /// Raises the Load event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            m_pnlView.Paint += new PaintEventHandler(m_pnlView_Paint);
            m_pnlView.Click += new EventHandler(m_pnlView_Click);
            // The grid colour comes back through an out argument and is kept for the paint
            // handler.
            GUIUtils.SetColorsToSpecialModuleControls(BackColor, out Color gridLineColor, m_pnlView);
            m_gridLineColor = gridLineColor;
            // Read only panels keep the default cursor, and their click handler returns at once.
            if (!m_bReadOnly)
                m_pnlView.Cursor = Cursors.Hand;

            base.OnLoad(e);
        }

        #endregion

        #region --- Private methods (valid for this panel) ---

        /// <summary>
        /// Clones the envelope data.
        /// </summary>
        /// <param name="source">The source of the envelope data.</param>
        /// <param name="dest">The destination of the envelope data.</param>
        private void CloneEnvelopeData(List<PointF> source, ref List<PointF> dest)
        {
            // The destination is always a new list, so the source and the copy never share the
            // same list.
            dest = new List<PointF>();
            //Copy points in the new array
            foreach (PointF point in source)
                dest.Add(new PointF(point.X, point.Y));
        }

        /// <summary>
        /// Gets the drawing position of a point within a given rectangle.
        /// </summary>
        /// <param name="point">The point for which to get the drawing position.</param>
        /// <param name="rect">The rectangle within which the point is located.</param>
        /// <returns>The drawing position of the point within the rectangle.</returns>
        private PointF GetDrawingPosition(PointF point, RectangleF rect)
        {
            float x = rect.Width * point.X;
            // Points are normalised to 0..1 with Y = 1 at the top. Example: a 100 x 50 rectangle
            // at (4,4) puts (0.5, 0.2) at (54, 44).
            float y = rect.Height * (1 - point.Y);

            x += rect.X;
            y += rect.Y;

            return new PointF(x, y);
        }

        /// <summary>
        /// Fills the curve with the specified points using the given graphics object.
        /// </summary>
        /// <param name="points">The list of points that define the curve.</param>
        /// <param name="g">The graphics object used for drawing.</param>
        private void FillCurve(List<PointF> points, Graphics g)
        {
            // The first and last envelope points are added again with bottom corners at x = 0 and
            // x = 1 so the polygon closes along the bottom. These use the full client rectangle,
            // not the 4 px inset drawing area, so the fill edge can differ slightly from the line.
            points.Insert(0, GetDrawingPosition(m_envelopeData.First(), m_pnlView.ClientRectangle));
            // Inserting at index 0 after the first point leaves the bottom-left corner at the
            // start of the list.
            points.Insert(0, GetDrawingPosition(new PointF(0, 0), m_pnlView.ClientRectangle));

            points.Add(GetDrawingPosition(m_envelopeData.Last(), m_pnlView.ClientRectangle));
            points.Add(GetDrawingPosition(new PointF(1, 0), m_pnlView.ClientRectangle));

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(64, Enabled ? Color.Yellow : Color.LightGray)))
            {
                g.FillPolygon(brush, points.ToArray());
            }
        }
        #endregion
        #region --- Events ---

        /// <summary>
        /// Handles the Paint event of the m_pnlView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
        private void m_pnlView_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen1 = new Pen(m_gridLineColor, 1.0f))
            {
                List<float> temp = new List<float>();
                float segmentsVertical = 20;
                float stepWidth = (float)(m_pnlView.Width - 1) / segmentsVertical;
                for (int k = 0; k <= segmentsVertical; k++)
                    temp.Add(k * stepWidth);
                foreach (float num in temp)
                    e.Graphics.DrawLine(pen1, num, 0.0f, num, m_pnlView.Height - 1);
                temp = new List<float>();
                segmentsVertical = 10;
                stepWidth = (float)(m_pnlView.Height - 1) / segmentsVertical;
                for (int k = 0; k <= segmentsVertical; k++)
                    temp.Add(k * stepWidth);
                foreach (float num in temp)
                    e.Graphics.DrawLine(pen1, 0.0f, num, m_pnlView.Width - 1, num);
            }
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, m_pnlView.Width - 1, m_pnlView.Height - 1);
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            if (m_envelopeData != null && m_envelopeData.Count > 1)
            {
                // A 4 px inset keeps the 8 px handles fully visible at the edges.
                RectangleF rectDrawingArea = new RectangleF(4, 4, m_pnlView.ClientSize.Width - 8, m_pnlView.ClientSize.Height - 8);

                List<PointF> lineNodes = new List<PointF>();
                m_envelopeData.ForEach(new Action<PointF>((data) =>
                {
                    lineNodes.Add(GetDrawingPosition(data, rectDrawingArea));
                }));

                using (SolidBrush brush = new SolidBrush(Enabled ? Color.Yellow : Color.LightGray))
                {
                    using (Pen pen = new Pen(brush, 2F))
                    {
                        pen.LineJoin = LineJoin.Round;
                        e.Graphics.DrawLines(pen, lineNodes.ToArray());
                    }
                    // A copy is passed because FillCurve adds its corner points to the list, and
                    // the handles below must be drawn only on the real envelope points.
                    FillCurve(lineNodes.ToArray().ToList(), e.Graphics);

                    using (GraphicsPath handlePath = new GraphicsPath())
                    {
                        // Each handle is its own closed figure, so overlapping handles fill solid
                        // under the Winding fill mode.
                        handlePath.FillMode = FillMode.Winding;
                        foreach (PointF pt in lineNodes)
                        {
                            handlePath.StartFigure();
                            handlePath.AddEllipse(pt.X - 4, pt.Y - 4, 8, 8);
                            handlePath.CloseFigure();
                        }

                        e.Graphics.FillPath(brush, handlePath);
                        e.Graphics.DrawPath(Pens.Black, handlePath);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for the Click event of the m_pnlView control.
        /// </summary>
        private void m_pnlView_Click(object sender, EventArgs e)
        {
            if (m_bReadOnly)
                return;

            // The editor works on a copy; the panel's data changes only when the dialog returns
            // OK.
            List<PointF> envelopeData = new List<PointF>();
            CloneEnvelopeData(m_envelopeData, ref envelopeData);

            float duration = 0.0f;
            // Duration is read from a sibling slider named "Duration"; if there is none, the
            // editor gets 0.
            foreach (Control control in this.Parent.Controls)
            {
                if (control is GameSynthSliderPanel sliderPanel)
                    if (sliderPanel.ParameterName == "Duration")
                    {
                        duration = sliderPanel.GetValue();
                        break;
                    }
            }
            using (EnvelopeModuleDataEditForm envelopeModuleDataEditForm = new EnvelopeModuleDataEditForm(duration))
            {
                envelopeModuleDataEditForm.Text = "Edit envelope";
                envelopeModuleDataEditForm.EnvelopeData = envelopeData;
                if (envelopeModuleDataEditForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The list from the editor is taken over directly, not copied.
                    m_envelopeData = envelopeModuleDataEditForm.EnvelopeData;
                    if (UpdateEnvelopeData != null)
                    {
                        UpdateEnvelopeData(this);
                    }
                }
                Refresh();
            }
        }
        #endregion


        #region --- Initialize Designer components ---

        /// <summary>
        /// Releases all resources used by this <see cref="GameSynthEnvelopeModulePanel"/>.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; 
        /// <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Label for the module panel name.
        /// </summary>
        private Label m_lblName;

        /// <summary>
        /// Double buffered panel.
        /// </summary>
        private GameSynthDoubleBufferedPanel m_pnlView;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_lblName = new Label();
            m_pnlView = new GameSynthDoubleBufferedPanel();
            SuspendLayout();
            // 
            // m_lblName
            // 
            m_lblName.Dock = DockStyle.Top;
            m_lblName.Location = new Point(0, 0);
            m_lblName.Margin = new Padding(0);
            m_lblName.Name = "m_lblName";
            m_lblName.Size = new Size(130, 14);
            m_lblName.TabIndex = 0;
            m_lblName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_pnlView
            // 
            m_pnlView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_pnlView.Location = new Point(0, 15);
            m_pnlView.Margin = new Padding(3, 1, 3, 0);
            m_pnlView.Name = "m_pnlView";
            m_pnlView.Size = new Size(130, 100);
            m_pnlView.TabIndex = 1;
            // 
            // GameSynthEnvelopeModulePanel
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(m_pnlView);
            Controls.Add(m_lblName);
            DoubleBuffered = true;
            Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ForeColor = Color.White;
            MaximumSize = new Size(1000, 115);
            MinimumSize = new Size(0, 115);
            Name = "GameSynthEnvelopeModulePanel";
            Size = new Size(130, 115);
            ResumeLayout(false);
        }

        #endregion
    }
}
