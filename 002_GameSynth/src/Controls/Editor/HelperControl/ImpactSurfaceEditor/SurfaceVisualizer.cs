using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;
using static GameSynth.Data.SurfaceGenerator;
using GameSynth.Data;

namespace GameSynth.Controls.Editor.HelperControl.ImpactSurfaceEditor
{
    /// <summary>
    /// Draws one surface profile over a grid and sends mouse and key input to the handlers of the
    /// active SurfaceType. Edits are pushed to Globals.Patch only when it is an ImpactPatch.
    /// </summary>
    public class SurfaceVisualizer : UserControl
    {
        private static readonly Color COLOR_ENVELOPE_FILL_AND_LINE = ImpactEditor.COLOR_OF_IMPACT;
        private static readonly Color COLOR_ENVELOPE_NODE_NORMAL_EDGE = Color.White;
        private static readonly Color COLOR_ENVELOPE_NODE_NORMAL_FILL = Color.FromArgb(72, 72, 72);
        private static readonly Color COLOR_ENVELOPE_NODE_HOT_FILL = Color.FromArgb(102, 102, 102);
        private static readonly Color COLOR_ENVELOPE_NODE_SELECTED_FILL = Color.FromArgb(187, 187, 187);
        private static readonly Color COLOR_ENVELOPE_NODE_MULTI_FILL = Color.FromArgb(218, 214, 30);

        private static readonly Color COLOR_ENVELOPE_MULTI_FILL = Color.White;
        private static readonly Color COLOR_ENVELOPE_MULTI_LINE = Color.Black;

        private const int ALPHA_ENVELOPE_FILL = 20;
        private const int ALPHA_ENVELOPE_MULTI_FILL = 128;

        private const int PEN_WIDTH_ENVELOPE_LINE = 2;
        private const int PEN_WIDTH_ENVELOPE_NODE_EDGE = 1;
        private const int PEN_WIDTH_ENVELOPE_MULTI_LINE = 1;

        private delegate void PaintHelper(Graphics g);
        private delegate void MouseEventHelper(MouseEventArgs e);
        private delegate void KeyEventHelper(KeyEventArgs e);

        private SurfaceVisualizer.PaintHelper m_paintHelper = null;
        private SurfaceVisualizer.MouseEventHelper m_mouseMoveHelper = null;
        private SurfaceVisualizer.MouseEventHelper m_mouseDoubeleClickHelper = null;
        private SurfaceVisualizer.MouseEventHelper m_mouseDownHelper = null;
        private SurfaceVisualizer.MouseEventHelper m_mouseUpHelper = null;
        private SurfaceVisualizer.KeyEventHelper m_keyDownHelper = null;

        private SurfaceEnvelopeData m_envelopeData = null;
        private SurfaceHandDrawnData m_handDrawnData = null;
        
        private SurfaceType m_surfaceType = SurfaceType.Bumps;
        public SurfaceType SurfaceType
        {
            get { return m_surfaceType; }
            set 
            {
                // Swaps every handler delegate together so paint and input always belong to the
                // same surface type. None clears them all, so painting shows only the grid and
                // input does nothing.
                m_surfaceType = value;
                this.Cursor = Cursors.Default;
                if (this.ContextMenuStrip != null)
                {
                    this.ContextMenuStrip.Dispose();
                }
                switch(m_surfaceType)
                {
                case SurfaceType.BandLimitedNoise:
                    m_paintHelper = new PaintHelper(this.DrawBandlimitedNoise);
                    m_mouseMoveHelper = new MouseEventHelper(this.MouseMoveBandlimitedNoise);
                    m_mouseDoubeleClickHelper = new MouseEventHelper(this.MouseDoubleClickBandlimitedNoise);
                    m_mouseDownHelper = new MouseEventHelper(this.MouseDownBandlimitedNoise);
                    m_mouseUpHelper = new MouseEventHelper(this.MouseUpBandlimitedNoise);
                    m_keyDownHelper = new KeyEventHelper(this.KeyDownBandlimitedNoise);
                    break;
                case SurfaceType.Bumps:
                    m_paintHelper = new PaintHelper(this.DrawBumps);
                    m_mouseMoveHelper = new MouseEventHelper(this.MouseMoveBumps);
                    m_mouseDoubeleClickHelper = new MouseEventHelper(this.MouseDoubleClickBumps);
                    m_mouseDownHelper = new MouseEventHelper(this.MouseDownBumps);
                    m_mouseUpHelper = new MouseEventHelper(this.MouseUpBumps);
                    m_keyDownHelper = new KeyEventHelper(this.KeyDownBumps);
                    break;
                case SurfaceType.None:
                    m_paintHelper = null;
                    m_mouseMoveHelper = null;
                    m_mouseDoubeleClickHelper = null;
                    m_mouseDownHelper = null;
                    m_mouseUpHelper = null;
                    m_keyDownHelper = null;
                    break;
                }

                // Repaints at once so the new surface type is visible straight away.
                this.Refresh();
            }
        }

        public List<System.Drawing.PointF> BumpsData { get; set; }

        public List<System.Drawing.PointF> BandLimitedNoiseData { get; set; }

        public List<System.Drawing.PointF> RecordingData { get; set; }

        private SurfaceVisualizerContextMenuManager m_contextMenuManager = null;
        
        private Cursor m_curPen = null;

        private System.ComponentModel.IContainer components = null;

        public SurfaceVisualizer()
        {
            InitializeComponent();

            this.DoubleBuffered = true;
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer draws each frame
            // off-screen, which avoids flicker while dragging. ResizeRedraw repaints the whole
            // control when it is resized, not just the newly exposed area.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            m_contextMenuManager = new SurfaceVisualizerContextMenuManager();
            m_contextMenuManager.ItemActionCompleted += new SurfaceVisualizerContextMenuManager.SurfaceVisualizerContextMenuManagerEventHandler(m_contextMenuManager_ItemActionCompleted);

            if (m_curPen == null)
            {
                // The pencil cursor is built once and reused for drawing and for hovering over
                // empty envelope space.
                m_curPen = CursorUtils.CreateCursorFromImage(global::GameSynth.Properties.Resources.CursorPencil, new Size(-7, -7), false);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.Default;
            e.Graphics.Clear(GUIUtils.COLOR_GRID_BACKGROUND);

            using (Pen p = new Pen(GUIUtils.COLOR_GRID_LINES))
            {
                // Draws four horizontal grid lines, starting at the top edge. Example: at height
                // 240 they fall at y = 0, 60, 120 and 180.
                float yStep = (this.Height / 4f);
                for (int i = 0; i < 4; i++)
                {
                    e.Graphics.DrawLine(p, 0, yStep * i, this.Width, yStep * i);
                }
                // Draws vertical lines every 50 pixels, including x=0. Example: at width 360 they
                // fall at 0, 50, ..., 350.
                for (int i = 0; i * 50 <= this.Width; i++)
                {
                    int x = 50 * i;
                    e.Graphics.DrawLine(p, x, 0, x, this.Height);
                }
            }

            // The grid is drawn without antialiasing so it stays crisp. The curves are drawn with
            // HighQuality.
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            if (m_paintHelper != null)
            {
                m_paintHelper(e.Graphics);
            }

            // The border is drawn last so it sits on top of the curve. Width-1 and Height-1 keep
            // the right and bottom edges inside the control, since DrawRectangle covers one extra
            // pixel.
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, this.Width - 1, this.Height - 1);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (m_mouseMoveHelper != null)
            {
                m_mouseMoveHelper(e);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            if (m_mouseDoubeleClickHelper != null)
            {
                m_mouseDoubeleClickHelper(e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (m_mouseDownHelper != null)
            {
                m_mouseDownHelper(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (m_mouseUpHelper != null)
            {
                m_mouseUpHelper(e);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (m_keyDownHelper != null)
            {
                m_keyDownHelper(e);
            }
        }

        /// <summary>
        /// Closes the curve down to the bottom edge so the area under it can be filled. Prepends
        /// the bottom-left corner and a point at x=0 level with the first Y, and appends matching
        /// points on the right. Example: at 360x240 the fill runs (0,240), (0,first.Y),
        /// ...curve..., (360,last.Y), (360,240). The list must not be empty, because First() and
        /// Last() throw on an empty list.
        /// </summary>
        private void FillPolygon(Graphics g, List<PointF> pointList)
        {
            List<PointF> pointListForFill = new List<PointF>(pointList);
            pointListForFill.Insert(0, new PointF(0, this.Height));
            pointListForFill.Insert(1, new PointF(0, pointList.First().Y));
            pointListForFill.Add(new PointF(this.Width, pointList.Last().Y));
            pointListForFill.Add(new PointF(this.Width, this.Height));

            using (SolidBrush b = new SolidBrush(Color.FromArgb(64, COLOR_ENVELOPE_FILL_AND_LINE)))
            {
                g.FillPolygon(b, pointListForFill.ToArray());
            }
        }

        private void DrawLine(Graphics g, List<PointF> pointList)
        {
            using (Pen p = new Pen(COLOR_ENVELOPE_FILL_AND_LINE, PEN_WIDTH_ENVELOPE_LINE))
            {
                p.LineJoin = LineJoin.Round;
                g.DrawLines(p, pointList.ToArray());
            }
        }

        private void DrawBumps(Graphics g)
        {
            if (BumpsData != null)
            {
                FillPolygon(g, BumpsData);
                DrawLine(g, BumpsData);
            }
        }

        private void DrawBandlimitedNoise(Graphics g)
        {
            if (BandLimitedNoiseData != null)
            {
                FillPolygon(g, BandLimitedNoiseData);
                DrawLine(g, BandLimitedNoiseData);
            }
        }

        private void DrawEnvelope(Graphics g)
        {
            FillPolygon(g, m_envelopeData.PointList);
            DrawLine(g, m_envelopeData.PointList);

            
            //Node화 시키기. 
            foreach (var point in m_envelopeData.PointList)
            {
                RectangleF nodeRec = new RectangleF(point.X - 4, point.Y - 4, 8, 8);
                // IndexOf returns the first match, so a node equal to an earlier one takes that
                // earlier index's highlight state.
                int pointIndex = m_envelopeData.PointList.IndexOf(point);

                //Fill -> Edge 순으로 그리기
                if (m_envelopeData.MultiSelectedIndexList.Count != 0 && m_envelopeData.MultiSelectedIndexList.Contains(pointIndex))
                {
                    using (SolidBrush fb = new SolidBrush(COLOR_ENVELOPE_NODE_MULTI_FILL))
                    {
                        g.FillEllipse(fb, nodeRec);
                    }
                }
                else if (m_envelopeData.SelectedNodeIndex != -1 && pointIndex == m_envelopeData.SelectedNodeIndex)
                {
                    using (SolidBrush fb = new SolidBrush(COLOR_ENVELOPE_NODE_SELECTED_FILL))
                    {
                        g.FillEllipse(fb, nodeRec);
                    }
                }
                else if (m_envelopeData.UnderCursorNodeIndex != -1 && pointIndex == m_envelopeData.UnderCursorNodeIndex)
                {
                    using (SolidBrush fb = new SolidBrush(COLOR_ENVELOPE_NODE_HOT_FILL))
                    {
                        g.FillEllipse(fb, nodeRec);
                    }
                }
                else
                {
                    using (SolidBrush fb = new SolidBrush(COLOR_ENVELOPE_NODE_NORMAL_FILL))
                    {
                        g.FillEllipse(fb, nodeRec);
                    }
                }

                using (Pen eb = new Pen(COLOR_ENVELOPE_NODE_NORMAL_EDGE, PEN_WIDTH_ENVELOPE_NODE_EDGE))
                {
                    g.DrawEllipse(eb, nodeRec);
                }
            }


            //Draw MultiSelect Rec
            using (SolidBrush b = new SolidBrush(Color.FromArgb(ALPHA_ENVELOPE_MULTI_FILL, COLOR_ENVELOPE_MULTI_FILL)))
            {
                g.FillRectangle(b, m_envelopeData.MultiSelectRectangle);
            }
            // Turns antialiasing off so the one-pixel dotted outline stays sharp. The setting
            // carries over to anything drawn later in this paint pass.
            g.SmoothingMode = SmoothingMode.Default;
            using (Pen p = new Pen(COLOR_ENVELOPE_MULTI_LINE, PEN_WIDTH_ENVELOPE_MULTI_LINE))
            {
                p.DashStyle = DashStyle.Dot;
                g.DrawRectangle(p, m_envelopeData.MultiSelectRectangle);
            }
        }

        private void DrawHandDrawn(Graphics g)
        {
            if (m_handDrawnData != null)
            {
                // Copies the points into a new list of PointF for drawing.
                List<PointF> pointList = m_handDrawnData.PointListForDrawing.Select(p => new PointF(p.X, p.Y)).ToList();
                List<PointF> duplicatedPointList = new List<PointF>();

                int duplicatedIndex = 0;
                // Tiles the 200-pixel hand-drawn segment to the right until it passes the control
                // width. The do-while always copies at least once, so PointListForDrawing must not
                // be empty or Last() throws. Example: at width 360, with the segment ending near
                // x=200, copy 0 ends near 200 (< 360) and copy 1 ends near 400, so the loop stops
                // after two copies.
                do
                {
                    foreach (var p in pointList)
                    {
                        duplicatedPointList.Add(new PointF(p.X + 200 * duplicatedIndex, p.Y));
                    }
                    duplicatedIndex++;
                }
                while (duplicatedPointList.Last().X < Width);



                FillPolygon(g, duplicatedPointList);
                DrawLine(g, duplicatedPointList);

                g.SmoothingMode = SmoothingMode.Default;
                using (Pen p = new Pen(Color.White, 1))
                {
                    p.DashStyle = DashStyle.Dot;
                    // Marks x=200, the right edge of the editable hand-drawn segment. Everything
                    // to its right is a repeated copy.
                    g.DrawLine(p, 200, 0, 200, this.Height);
                }
            }
        }

        private void DrawRecording(Graphics g)
        {
            if (RecordingData != null)
            {
                FillPolygon(g, RecordingData);
                DrawLine(g, RecordingData);
            }
        }

        /// <summary>
        /// Unlike FillPolygon, this closes the shape straight down from the first and last points
        /// to the bottom corners, with no extra points level with the ends.
        /// </summary>
        private void FillGradient(Graphics g, List<Point> lineData)
        {
            List<Point> pointListForFill = new List<Point>(lineData);
            pointListForFill.Insert(0, new Point(0, this.Height));
            pointListForFill.Add(new Point(this.Width, this.Height));

            using (LinearGradientBrush b = GetLinearGradientBrush())
            {
                g.FillPolygon(b, pointListForFill.ToArray());
            }
        }

        private void FillGradient(Graphics g, List<PointF> lineData)
        {
            List<PointF> pointListForFill = new List<PointF>(lineData);
            // Point converts implicitly to PointF here.
            pointListForFill.Insert(0, new Point(0, this.Height));
            pointListForFill.Add(new Point(this.Width, this.Height));

            using (LinearGradientBrush b = GetLinearGradientBrush())
            {
                g.FillPolygon(b, pointListForFill.ToArray());
            }
        }

        private LinearGradientBrush GetLinearGradientBrush()
        {
            // Runs the gradient top to bottom over the client area, so its colors follow the
            // control height.
            return new LinearGradientBrush(this.ClientRectangle, COLOR_ENVELOPE_FILL_AND_LINE, Color.DarkGoldenrod, LinearGradientMode.Vertical) { GammaCorrection = true };
        }

        private void MouseMoveBandlimitedNoise(MouseEventArgs e)
        {
        }

        private void MouseMoveBumps(MouseEventArgs e)
        {
        }

        private void MouseMoveEnvelope(MouseEventArgs e)
        {
            // A left-button drag moves the selected node when there is one. Otherwise it extends
            // the rubber-band selection. Either way the whole point list is sent to the patch on
            // every move.
            if (e.Button == MouseButtons.Left)
            {
                if (m_envelopeData.SelectedNodeIndex != -1)
                {
                    m_envelopeData.MoveSelectedNode(this.Size, e.Location);

                    if (this.Cursor != Cursors.SizeAll)
                        this.Cursor = Cursors.SizeAll;
                }
                else
                    m_envelopeData.MultiSelectNodes(e.Location);

                (Globals.Patch as ImpactPatch)?.SetEnvelopeSurface(m_envelopeData.PointList.ToArray());
            }
            else
            {
                // With no button held, only hover feedback changes: a hand over a node, and the
                // pencil cursor elsewhere.
                m_envelopeData.FindUnderCursorNode(e.Location);

                if (m_envelopeData.UnderCursorNodeIndex != -1)
                {
                    this.Cursor = Cursors.Hand;
                }
                else
                {
                    this.Cursor = m_curPen;
                }
            }

            this.Refresh();
        }

        private void MouseMoveHandDrawn(MouseEventArgs e)
        {
            if (m_handDrawnData != null)
            {
                // Only the first 200 pixels can be edited. The Size(200, Height) passed to
                // AddPoint matches that segment width.
                if (e.Location.X <= 200)
                {
                    this.Cursor = m_curPen;
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }

                if (e.Button == MouseButtons.Left)
                {
                    if (e.Location.X <= 200)
                    {
                        // Refreshes and pushes to the patch on every move while dragging, so the
                        // sound follows the stroke as it is drawn.
                        m_handDrawnData.AddPoint(e.Location, new Size(200, this.Height));
                        this.Refresh();

                        (Globals.Patch as ImpactPatch)?.SetHandDrawnSurface(m_handDrawnData.GetPatchPointList(this.Height));
                    }
                }
            }
        }

        private void MouseMoveRecording(MouseEventArgs e)
        {
        }

        private void MouseDoubleClickBandlimitedNoise(MouseEventArgs e)
        {
        }

        private void MouseDoubleClickBumps(MouseEventArgs e)
        {
        }

        private void MouseDoubleClickEnvelope(MouseEventArgs e)
        {
            // The patch is updated and the control repainted only when AddOrRemoveNode returns
            // true.
            bool isAdded = m_envelopeData.AddOrRemoveNode(this.Size, e.Location);

            if (isAdded)
            {
                (Globals.Patch as ImpactPatch)?.SetEnvelopeSurface(m_envelopeData.PointList.ToArray());

                this.Refresh();
            }
        }

        private void MouseDoubleClickHandDrawn(MouseEventArgs e)
        {
        }

        private void MouseDoubleClickRecording(MouseEventArgs e)
        {
        }

        private void MouseDownBandlimitedNoise(MouseEventArgs e)
        {
        }

        private void MouseDownBumps(MouseEventArgs e)
        {
        }

        private void MouseDownEnvelope(MouseEventArgs e)
        {
            // Selection is decided on press, so the drag that follows in MouseMoveEnvelope knows
            // whether to move a node or draw a rectangle.
            m_envelopeData.FindSelectNode(e.Location);
            this.Refresh();
        }

        private void MouseDownHandDrawn(MouseEventArgs e)
        {
        }

        private void MouseDownRecording(MouseEventArgs e)
        {
        }

        private void MouseUpBandlimitedNoise(MouseEventArgs e)
        {
        }

        private void MouseUpBumps(MouseEventArgs e)
        {
        }

        private void MouseUpEnvelope(MouseEventArgs e)
        {
            // Ends the rubber-band selection started by a drag.
            m_envelopeData.FinishMultiSelect();
            this.Refresh();
        }

        private void MouseUpHandDrawn(MouseEventArgs e)
        {
            m_handDrawnData.FinishUpdatePointList();
            (Globals.Patch as ImpactPatch)?.SetHandDrawnSurface(m_handDrawnData.GetPatchPointList(this.Height));
        }

        private void MouseUpRecording(MouseEventArgs e)
        {
        }

        private void KeyDownBandlimitedNoise(KeyEventArgs e)
        {
        }

        private void KeyDownBumps(KeyEventArgs e)
        {
        }

        private void KeyDownEnvelope(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                m_envelopeData.RemoveNodes();
                (Globals.Patch as ImpactPatch)?.SetEnvelopeSurface(m_envelopeData.PointList.ToArray());
            }
            else if (e.KeyCode == Keys.Insert)
            {
                // Key events carry no position, so the node goes at the current mouse position,
                // converted to client coordinates.
                m_envelopeData.AddNode(PointToClient(MousePosition));
                (Globals.Patch as ImpactPatch)?.SetEnvelopeSurface(m_envelopeData.PointList.ToArray());

                this.Refresh();
            }

            this.Refresh();
        }

        private void KeyDownHandDrawn(KeyEventArgs e)
        {
        }

        private void KeyDownRecording(KeyEventArgs e)
        {
        }

        /// <summary>
        /// The local curve data changes even when the patch is not an ImpactPatch. Only the push to
        /// the patch is skipped.
        /// </summary>
        private void m_contextMenuManager_ItemActionCompleted(SurfaceVisualizerContextMenuManager sender, SurfaceVisualizerContextMenuManager.ContextMenuNames menuName)
        {
            ImpactPatch patch = Globals.Patch as ImpactPatch;
            switch (menuName)
            {
            case SurfaceVisualizerContextMenuManager.ContextMenuNames.HandDrawnLineFlat:
                // Resets to a flat line over the same 200-pixel editable width that drawing uses.
                m_handDrawnData.InitializePointList(SurfaceHandDrawnData.PointListType.Flat, new Size(200, this.Height));
                patch?.SetHandDrawnSurface(m_handDrawnData.GetPatchPointList(this.Height));
                break;
            case SurfaceVisualizerContextMenuManager.ContextMenuNames.EnvelopeSetExponentialAttackRelease:
                // Presets are built for the current control size, so they fill the visible area.
                m_envelopeData.SetPresetEnvelope(this.Size, SurfaceEnvelopeData.PresetNames.ExponentialAttackRelease);
                patch?.SetEnvelopeSurface(m_envelopeData.PointList.ToArray());
                break;
            case SurfaceVisualizerContextMenuManager.ContextMenuNames.EnvelopeSetFadeOut:
                m_envelopeData.SetPresetEnvelope(this.Size, SurfaceEnvelopeData.PresetNames.FadeOut);
                patch?.SetEnvelopeSurface(m_envelopeData.PointList.ToArray());
                break;
            case SurfaceVisualizerContextMenuManager.ContextMenuNames.EnvelopeSetHalfSineRelease:
                m_envelopeData.SetPresetEnvelope(this.Size, SurfaceEnvelopeData.PresetNames.HalfSineRelease);
                patch?.SetEnvelopeSurface(m_envelopeData.PointList.ToArray());
                break;
            case SurfaceVisualizerContextMenuManager.ContextMenuNames.EnvelopeSetHardExponentialRelease:
                m_envelopeData.SetPresetEnvelope(this.Size, SurfaceEnvelopeData.PresetNames.HardExponentialRelease);
                patch?.SetEnvelopeSurface(m_envelopeData.PointList.ToArray());
                break;
            case SurfaceVisualizerContextMenuManager.ContextMenuNames.EnvelopeSetModulatedSine:
                m_envelopeData.SetPresetEnvelope(this.Size, SurfaceEnvelopeData.PresetNames.ModulatedSine);
                patch?.SetEnvelopeSurface(m_envelopeData.PointList.ToArray());
                break;
            case SurfaceVisualizerContextMenuManager.ContextMenuNames.EnvelopeSetSoftExponentialRelease:
                m_envelopeData.SetPresetEnvelope(this.Size, SurfaceEnvelopeData.PresetNames.SoftExponentialRelease);
                patch?.SetEnvelopeSurface(m_envelopeData.PointList.ToArray());
                break;
            }

            this.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SurfaceVisualizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SurfaceVisualizer";
            this.Size = new System.Drawing.Size(360, 240);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
