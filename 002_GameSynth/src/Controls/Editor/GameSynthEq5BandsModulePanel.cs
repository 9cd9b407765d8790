using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.DSP;

namespace GameSynth.Controls.Editor
{
    /// <summary>
    /// Thumbnail of a 5-band EQ curve under the parameter name. A click (or Enter) opens the EQ
    /// edit form on the parameter, and the thumbnail is redrawn when the form closes.
    /// </summary>
    public class GameSynthEq5BandsModulePanel : UserControl
    {
        #region --- Delegates and Events ---

        /// <summary>
        /// Returns the caption to use for the edit form opened from this panel.
        /// </summary>
        public delegate string GameSynthEq5BandsModulePanelEditFormGetCaptionEventHandler(GameSynthEq5BandsModulePanel sender);

        /// <summary>
        /// Asks the owner for the caption of the edit form; without a handler the form keeps its
        /// own caption.
        /// </summary>
        public event GameSynthEq5BandsModulePanelEditFormGetCaptionEventHandler GetEditFormCaption;

        #endregion

        #region --- Members ---

        private IContainer components = null;
        private Label m_lblName;
        private GameSynthDoubleBufferedPanel m_pnlView;

        private EQCurveParameter m_parameter;
        private Color m_curveColor = Color.Yellow;
        private Color? m_viewPanelBackgroundColor = null;

        #endregion

        #region --- Properties ---

        public string ParameterName
        {
            get { return m_lblName.Text; }
            set { m_lblName.Text = value; }
        }

        public EQCurveParameter Parameter
        {
            get { return m_parameter; }
            set { m_parameter = value; m_pnlView.Invalidate(); }
        }

        public Color CurveColor
        {
            get { return m_curveColor; }
            set { m_curveColor = value; m_pnlView.Invalidate(); }
        }

        /// <summary>
        /// Background of the thumbnail and of the edit form's curve; null keeps the grid colour.
        /// </summary>
        public Color? ViewPanelBackgroundColor
        {
            get { return m_viewPanelBackgroundColor; }
            set { m_viewPanelBackgroundColor = value; m_pnlView.Invalidate(); }
        }

        #endregion

        #region --- Constructors ---

        public GameSynthEq5BandsModulePanel()
        {
            InitializeComponent();

            GUIUtils.SetUpLabels(this.Controls, null);
        }

        public GameSynthEq5BandsModulePanel(string parameterName, EQCurveParameter parameter)
        {
            InitializeComponent();
            m_lblName.Text = parameterName;
            m_parameter = parameter;

            GUIUtils.SetUpLabels(this.Controls, null);
        }

        #endregion

        #region --- Drawing ---

        private void DrawEqCurve(Graphics g, Size size)
        {
            // Nothing is drawn without a parameter or EQ instance, or in a view under 2 px in
            // either direction.
            if (m_parameter == null || m_parameter.EqInstance == null || size.Width < 2 || size.Height < 2)
                return;

            // One response sample per pixel column, in dB over -24..+12 dB, as in the VoiceFX EQ
            // panel.
            EQCurveData eqCurveData = EQCurveUtils.BiquadsToFrequencyResponse(m_parameter.EqInstance.Filters, Globals.Settings.SampleRate, size.Width, EQCurveUtils.Unit.dB, 12f, -24f);
            PointF[] points = new PointF[eqCurveData.FrequencyResponse.Length];
            for (int i = 0; i < points.Length; i++)
            {
                points[i].X = i;
                // Maps +12 dB to the top and -24 dB to the bottom: in a 90 px view, 0 dB lies at
                // 90 * (1 - 24 / 36) = 30.
                points[i].Y = (float)size.Height * (1f - (eqCurveData.FrequencyResponse[i] + 24f) / 36f);
                // A NaN or infinite response is drawn at the bottom edge.
                if (float.IsNaN(points[i].Y) || float.IsInfinity(points[i].Y))
                {
                    points[i].Y = size.Height;
                }
                // Clamped at the bottom only; values above +12 dB land above the top and are
                // clipped by the panel.
                points[i].Y = Math.Min(size.Height, points[i].Y);
            }
            // DrawLines needs at least two points.
            if (points.Length < 2)
                return;

            // Translucent fill under the curve, alpha 32 of 255.
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, m_curveColor)))
            {
                List<PointF> polygon = new List<PointF>(points);
                // Closes the area along the bottom edge from the last column back to the first.
                polygon.Add(new PointF(points.Last().X, size.Height));
                polygon.Add(new PointF(points.First().X, size.Height));
                g.FillPolygon(brush, polygon.ToArray());
            }
            g.SmoothingMode = SmoothingMode.HighQuality;
            using (Pen pen = new Pen(m_curveColor, 1f))
            {
                g.DrawLines(pen, points);
            }
        }

        private void m_pnlView_Paint(object sender, PaintEventArgs e)
        {
            if (m_viewPanelBackgroundColor.HasValue)
            {
                e.Graphics.Clear(m_viewPanelBackgroundColor.Value);
            }
            else
            {
                GUIUtils.DrawBackgroundGrid(e.Graphics, m_pnlView.ClientSize, 3, 9);
            }

            DrawEqCurve(e.Graphics, m_pnlView.ClientSize);

            if (m_pnlView.Focused)
            {
                e.Graphics.SmoothingMode = SmoothingMode.Default;
                using (Pen pen = new Pen(Color.White, 1f))
                {
                    pen.DashStyle = DashStyle.Dot;
                    e.Graphics.DrawRectangle(pen, 0, 0, m_pnlView.Width - 1, m_pnlView.Height - 1);
                }
            }
        }

        #endregion

        #region --- Events ---

        private void m_pnlView_Click(object sender, EventArgs e)
        {
            if (m_parameter == null)
                return;

            // The form edits the parameter directly, so the thumbnail is redrawn once it closes.
            using (Eq5BandsEditForm form = new Eq5BandsEditForm(m_parameter, m_curveColor, m_viewPanelBackgroundColor))
            {
                // Set before the form is shown, so its title is right from the start.
                if (GetEditFormCaption != null)
                {
                    form.Caption = GetEditFormCaption(this);
                }
                form.ShowDialog(this);
            }
            // Refresh paints at once, so the changed curve shows as soon as the form is gone.
            m_pnlView.Refresh();
        }

        private void m_pnlView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Marked as an input key so Enter reaches the panel instead of being taken by the
                // form's dialog keys.
                e.IsInputKey = true;
                m_pnlView_Click(sender, EventArgs.Empty);
            }
        }

        private void m_pnlView_FocusChanged(object sender, EventArgs e)
        {
            // Also wired to Resize: the curve has one sample per pixel column and must be rebuilt
            // for the new width; on focus changes it draws or clears the dotted focus frame.
            m_pnlView.Refresh();
        }

        #endregion

        #region --- Designer ---

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_lblName = new Label();
            this.m_pnlView = new GameSynthDoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            this.m_lblName.Dock = DockStyle.Top;
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new Size(200, 20);
            this.m_lblName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_pnlView
            // 
            this.m_pnlView.Cursor = Cursors.Hand;
            this.m_pnlView.Dock = DockStyle.Fill;
            this.m_pnlView.Name = "m_pnlView";
            this.m_pnlView.TabStop = true;
            this.m_pnlView.ChangeSelectableState(true);
            this.m_pnlView.Paint += new PaintEventHandler(this.m_pnlView_Paint);
            this.m_pnlView.Click += new EventHandler(this.m_pnlView_Click);
            this.m_pnlView.PreviewKeyDown += new PreviewKeyDownEventHandler(this.m_pnlView_PreviewKeyDown);
            this.m_pnlView.GotFocus += new EventHandler(this.m_pnlView_FocusChanged);
            this.m_pnlView.LostFocus += new EventHandler(this.m_pnlView_FocusChanged);
            this.m_pnlView.Resize += new EventHandler(this.m_pnlView_FocusChanged);
            // 
            // GameSynthEq5BandsModulePanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlView);
            this.Controls.Add(this.m_lblName);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.Name = "GameSynthEq5BandsModulePanel";
            this.Size = new Size(200, 120);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
