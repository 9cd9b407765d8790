/*
 * Displays a sketch pad parameter's stroke as a yellow line over a 10 by 10 grid and opens a modal
 * editor when the view is clicked. OnLoad takes the grid line color from the back color, then
 * attaches the view's Paint and Click handlers. Each paint clears the view, then draws the grid,
 * the stroke and a black border, in that order. A click copies the current stroke, shows the edit
 * form on the same parameter, repaints, and raises StrokeChanged only when the edited stroke
 * differs from the copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using GameSynth.Data;

namespace GameSynth.Controls.Editor
{
    public partial class GameSynthSketchPadModulePanel : UserControl
    {
        public delegate void GameSynthSketchPadModulePanelEventHandler(GameSynthSketchPadModulePanel sender);
        /// <summary>
        /// Raised after a click edit only when the stroke's length, or any packet's position,
        /// pressure or time, differs from the stroke before the dialog opened.
        /// </summary>
        public event GameSynthSketchPadModulePanelEventHandler StrokeChanged;
        /// <summary>
        /// Stays transparent until OnLoad assigns it through the out argument, so grid lines are
        /// invisible before load.
        /// </summary>
        private Color m_gridLineColor = Color.Transparent;
        /// <summary>
        /// Null after the parameterless constructor; painting and clicking read its Stroke, so both
        /// assume a parameter was passed in.
        /// </summary>
        private SketchPadModuleParameter m_sketchPadParameter = null;
        private Guid m_moduleInstanceId = Guid.Empty;
        /// <summary>
        /// Constructor
        /// </summary>
        public GameSynthSketchPadModulePanel()
            : base()
        {
            InitializeComponent();
            GUIUtils.SetUpLabels(this.Controls, null);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameterName">ParameterName</param>
        /// <param name="parameter">Parameter</param>
        public GameSynthSketchPadModulePanel(string parameterName, SketchPadModuleParameter parameter)
            : base()
        {
            InitializeComponent();
            m_lblName.Text = parameterName;
            m_sketchPadParameter = parameter;
            GUIUtils.SetUpLabels(this.Controls, null);
        }
        /// <summary>
        /// GameSynth sketch pad module panel parameter
        /// </summary>
        public SketchPadModuleParameter SketchPadParameter
        {
            get
            {
                return m_sketchPadParameter;
            }
        }

        /// <summary>
        /// Load event
        /// </summary>
        /// <param name="e">Event data</param>
        protected override void OnLoad(EventArgs e)
        {
            // Must run before the first paint, because DrawGrid builds its pen from the color this
            // call sets.
            GUIUtils.SetColorsToSpecialModuleControls(BackColor, out m_gridLineColor,
                                                      m_pnlView);
            SetupPanel();
            base.OnLoad(e);
        }

        /// <summary>
        /// Setup panel
        /// </summary>
        private void SetupPanel()
        {
            m_pnlView.Paint += new PaintEventHandler(m_pnlView_Paint);
            m_pnlView.Click += new EventHandler(m_pnlView_Click);
            m_pnlView.Cursor = Cursors.Hand;
        }

        private void DrawGrid(Graphics g)
        {
            using (Pen gridPen = new Pen(m_gridLineColor, 1f))
            {
                //Vertical lines
                List<float> xCoords = new List<float>();
                float gridLines = 10f;
                // Width minus one puts the last line on the last pixel column; for a width of 301
                // the spacing is 30 and lines fall at 0, 30, up to 300.
                float spacing = ((float)m_pnlView.Width - 1) / gridLines;

                // The bound includes gridLines itself, giving 11 lines that cover both edges.
                for (var i = 0; i <= gridLines; i++)
                {
                    xCoords.Add(spacing * i);
                }

                foreach (float x in xCoords)
                {
                    g.DrawLine(gridPen, x, 0, x, m_pnlView.Height - 1);
                }

                //Horizontal lines
                xCoords.Clear();
                gridLines = 10f;
                // Same 11-line rule as the vertical pass, now spread over the height and reusing
                // the same list.
                spacing = ((float)m_pnlView.Height - 1) / gridLines;

                for (var i = 0; i <= gridLines; i++)
                {
                    xCoords.Add(spacing * i);
                }

                foreach (float x in xCoords)
                {
                    g.DrawLine(gridPen, 0, x, m_pnlView.Width - 1, x);
                }
            }
        }

        private void DrawStroke(Graphics g)
        {
            if (m_sketchPadParameter.Stroke != null)
            {
                List<PointF> points = new List<PointF>();
                foreach (SketchPadModuleParameter.StrokePacket packet in m_sketchPadParameter.Stroke)
                {
                    // Scales each normalized coordinate by the full view size; for example, X of
                    // 0.5 on a 300 pixel wide view maps to 150.
                    float x = packet.NormalizedPosition.X * m_pnlView.Width;
                    float y = packet.NormalizedPosition.Y * m_pnlView.Height;
                    points.Add(new PointF(x, y));
                }

                if (points.Count != 0)
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    using (Pen strokePen = new Pen(Color.Yellow, 1f))
                    {
                        // DrawLines needs at least two points, so a lone packet is drawn as a 1 by
                        // 1 filled ellipse at its position.
                        if (points.Count == 1)
                        {
                            using (SolidBrush brush = new SolidBrush(strokePen.Color))
                            {
                                g.FillEllipse(brush, new RectangleF(points.First(), new SizeF(1f, 1f)));
                            }
                        }
                        else
                        {
                            g.DrawLines(strokePen, points.ToArray());
                        }
                    }
                    // Resets smoothing so the border drawn afterwards in the paint handler is not
                    // anti-aliased.
                    g.SmoothingMode = SmoothingMode.Default;
                }
            }
        }

        /// <summary>
        /// Compares packets pairwise by index; both arrays must be non-null, and arrays of
        /// different length are unequal at once.
        /// </summary>
        private bool MatchStrokes(SketchPadModuleParameter.StrokePacket[] stroke1, SketchPadModuleParameter.StrokePacket[] stroke2)
        {
            if (stroke1.Length != stroke2.Length)
                return false;
            for (int i = 0; i < stroke1.Length; i++)
            {
                SketchPadModuleParameter.StrokePacket packet1 = stroke1[i];
                SketchPadModuleParameter.StrokePacket packet2 = stroke2[i];
                if (!packet1.NormalizedPosition.Equals(packet2.NormalizedPosition))
                    return false;
                if (packet1.Pressure != packet2.Pressure)
                    return false;
                if (packet1.Time != packet2.Time)
                    return false;
            }
            return true;
        }
        private void m_pnlView_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(m_pnlView.BackColor);
            DrawGrid(e.Graphics);
            DrawStroke(e.Graphics);
            // Drawn last so the border sits on top of the grid and stroke; width and height minus
            // one keep it inside the view.
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, m_pnlView.Width - 1, m_pnlView.Height - 1);
        }

        private void m_pnlView_Click(object sender, EventArgs e)
        {
            // Snapshots the stroke before the dialog, because the edit form receives the same
            // parameter object and can replace or change its Stroke.
            SketchPadModuleParameter.StrokePacket[] oldStroke = new SketchPadModuleParameter.StrokePacket[m_sketchPadParameter.Stroke.Length];
            m_sketchPadParameter.Stroke.CopyTo(oldStroke, 0);
            using (SketchPadModuleEditForm sketchPadEditForm = new SketchPadModuleEditForm(m_sketchPadParameter))
            {
                sketchPadEditForm.Text = "Edit stroke";
                sketchPadEditForm.ShowDialog(this);
                // Repaints immediately so the view shows the edited stroke as soon as the dialog
                // closes.
                m_pnlView.Refresh();
            }

            // Comparing with the snapshot keeps StrokeChanged from firing when the dialog closes
            // without a real change.
            if (!MatchStrokes(m_sketchPadParameter.Stroke, oldStroke))
            {
                if (StrokeChanged != null)
                {
                    StrokeChanged(this);
                }
            }
        }
    }
}
