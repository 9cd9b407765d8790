/*
 * Wraps an envelope grid view with a bottom toolbar of buttons and forwards each button click to
 * one grid-view operation. The grid view holds the envelope points. This control only passes data
 * and the duration through to it. Button handlers and the panel border painter are attached in
 * OnLoad, not the constructor, so clicks before the control loads do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Ink;

namespace GameSynth.Controls.EnvelopeModuleEditor
{
    public partial class EnvelopeModuleEditor : UserControl
    {
        /// <summary>
        /// Reads and writes go straight to the grid view. In the designer, the setter does nothing
        /// and the getter returns null, so design-time serialization never touches the grid view's
        /// points.
        /// </summary>
        public List<PointF> EnvelopeData 
        {
            set
            {
                if (DesignMode) { return; }
                m_pnlGridView.EnvelopeData = value;
            }
            get 
            {
                if (DesignMode) 
                {
                    return null; 
                }

                return m_pnlGridView.EnvelopeData; 
            }        
        }
        /// <summary>
        /// Copied to the grid view only once, in OnLoad, so it must be set before the control
        /// loads. Later changes are not forwarded.
        /// </summary>
        public float Duration { get; set; }

        public EnvelopeModuleEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Paint handler is added before base.OnLoad raises Load, so it is in place before the
        /// panel's first paint.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.m_pnlUtilities.Paint += new PaintEventHandler(m_pnlUtilityButton_Paint);
            this.InitializeUtilityButtons();

            this.m_pnlGridView.Duration = this.Duration;

            base.OnLoad(e);
        }

        private void InitializeUtilityButtons()
        {
            this.m_btnRandomize.Click += new EventHandler(m_btnRandomize_Click);
            this.m_btnClear.Click += new EventHandler(m_btnClear_Click);
            this.m_btnMoveLeft.Click += new EventHandler(m_btnMoveLeft_Click);
            this.m_btnMoveRight.Click += new EventHandler(m_btnMoveRight_Click);
            this.m_btnMoveUp.Click += new EventHandler(m_btnMoveUp_Click);
            this.m_btnMoveDown.Click += new EventHandler(m_btnMoveDown_Click);
            this.m_btnBand.Click += new EventHandler(m_btnBand_Click);
            this.m_btnAlign.Click += new EventHandler(m_btnAlign_Click);
            this.m_btnFlipX.Click += new EventHandler(m_btnFlipX_Click);
            this.m_btnFlipY.Click += new EventHandler(m_btnFlipY_Click);
            this.m_btnLoad.Click += new EventHandler(m_btnLoad_Click);
            this.m_btnSave.Click += new EventHandler(m_btnSave_Click);
        }

        /// <summary>
        /// Draws the left, bottom and right edges of the toolbar and leaves the top open against
        /// the grid view. The bottom and right lines use size minus one because pixel indices end
        /// there; with a height of 20 the bottom line sits at y = 19.
        /// </summary>
        private void m_pnlUtilityButton_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawLine(Pens.Black, 0, 0, 0, this.m_pnlUtilities.Height);
            e.Graphics.DrawLine(Pens.Black, 0, this.m_pnlUtilities.Height - 1, this.m_pnlUtilities.Width, this.m_pnlUtilities.Height - 1);
            e.Graphics.DrawLine(Pens.Black, this.m_pnlUtilities.Width - 1, 0, this.m_pnlUtilities.Width - 1, this.m_pnlUtilities.Height);
        }

        private void m_btnRandomize_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.Randomize();
        }

        private void m_btnClear_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.RemoveNodes();
        }

        private void m_btnMoveLeft_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.MoveLeft();
        }

        private void m_btnMoveRight_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.MoveRight();
        }

        private void m_btnMoveUp_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.MoveUp();
        }

        private void m_btnMoveDown_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.MoveDown();
        }

        /// <summary>
        /// This button maps to EvenlyNodes on the grid view, not to a method named after bands.
        /// </summary>
        private void m_btnBand_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.EvenlyNodes();
        }

        private void m_btnAlign_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.AlignmentNodesHeight();
        }

        private void m_btnFlipX_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.FlipX();
        }

        private void m_btnFlipY_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.FlipY();
        }

        /// <summary>
        /// Releases the designer container only on an explicit Dispose(true), not during
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loading and saving, including any file choice, happen inside the grid view.
        /// </summary>
        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.LoadEnvelope();
        }

        private void m_btnSave_Click(object sender, EventArgs e)
        {
            this.m_pnlGridView.SaveEnvelope();
        }
    }
}
