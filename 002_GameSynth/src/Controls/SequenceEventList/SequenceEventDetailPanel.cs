using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static GameSynth.Data.Patches.Modular.Sequencer;

namespace GameSynth.Controls.SequenceEventList
{
    /// <summary>
    /// One strip of numeric boxes for the selected sequencer event: its time in milliseconds and
    /// its three values (0 to 1). Every edit raises EventDataChanged; the owner reads the four
    /// values back and writes them into the event.
    /// </summary>
    public class SequenceEventDetailPanel : UserControl
    {
        public delegate void SequenceEventDetailPanelEventHandler(SequenceEventDetailPanel sender);
        public event SequenceEventDetailPanelEventHandler EventDataChanged;

        private IContainer components = null;
        private GameSynthNumericUpDownV2 m_nudTime;
        private GameSynthNumericUpDownV2 m_nudValue1;
        private GameSynthNumericUpDownV2 m_nudValue2;
        private GameSynthNumericUpDownV2 m_nudValue3;

        // Set while the boxes are filled from an event, so that filling them raises no change.
        private bool m_bSettingEventData = false;

        /// <summary>
        /// Time is whole milliseconds: the box has no decimal places and a minimum of 0, so the
        /// cast to uint holds.
        /// </summary>
        public uint Time { get { return (uint)m_nudTime.Value; } }
        /// <summary>
        /// The three values are always 0 to 1, the range of their boxes.
        /// </summary>
        public float Value1 { get { return (float)m_nudValue1.Value; } }
        public float Value2 { get { return (float)m_nudValue2.Value; } }
        public float Value3 { get { return (float)m_nudValue3.Value; } }

        public SequenceEventDetailPanel()
        {
            InitializeComponent();
        }

        public void SetEventData(SequencerEvent eventData)
        {
            // All four boxes are filled before the flag drops, so no EventDataChanged carries a
            // mix of old and new values.
            m_bSettingEventData = true;
            // A time above the box maximum is shown as the maximum.
            m_nudTime.Value = Math.Min(m_nudTime.Maximum, eventData.Time);
            m_nudValue1.Value = ClampValue(eventData.Value1);
            m_nudValue2.Value = ClampValue(eventData.Value2);
            m_nudValue3.Value = ClampValue(eventData.Value3);
            m_bSettingEventData = false;
        }

        /// <summary>
        /// Values outside 0..1 are clamped to fit the boxes, e.g. 1.3 shows as 1 and -0.2 as 0.
        /// </summary>
        private static decimal ClampValue(float value)
        {
            return (decimal)Math.Max(0f, Math.Min(1f, value));
        }

        /// <summary>
        /// Shared by the four boxes: one user edit raises EventDataChanged once.
        /// </summary>
        private void nud_ValueChanged(object sender, EventArgs e)
        {
            if (!m_bSettingEventData && EventDataChanged != null)
            {
                EventDataChanged(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds a right-aligned caption at x and its box 2 pixels after it, 22 pixels high, ranging
        /// from 0 to maximum. The box is returned so the caller can place the next caption after
        /// its Right.
        /// </summary>
        private GameSynthNumericUpDownV2 AddBox(string caption, int x, int width, int decimalPlaces, decimal maximum, decimal increment)
        {
            Label lbl = new Label();
            lbl.AutoSize = false;
            lbl.Location = new Point(x, 0);
            lbl.Size = new Size(TextRenderer.MeasureText(caption, this.Font).Width + 2, 22);
            lbl.Text = caption;
            lbl.TextAlign = ContentAlignment.MiddleRight;
            this.Controls.Add(lbl);

            GameSynthNumericUpDownV2 nud = new GameSynthNumericUpDownV2();
            nud.BackColor = Color.FromArgb(152, 152, 157);
            nud.BorderInner = Color.FromArgb(152, 152, 157);
            nud.BorderOuter = Color.FromArgb(43, 43, 43);
            nud.ButtonBackgroundGradientEnd = Color.FromArgb(93, 93, 100);
            nud.ButtonBackgroundGradientStart = Color.FromArgb(109, 109, 116);
            nud.ButtonTriangleGradientStart = Color.FromArgb(201, 201, 204);
            nud.ButtonTriangleGradietnEnd = Color.FromArgb(223, 223, 225);
            nud.DecimalPlaces = decimalPlaces;
            nud.Increment = increment;
            nud.Maximum = maximum;
            nud.Minimum = 0;
            nud.Location = new Point(lbl.Right + 2, 0);
            nud.Size = new Size(width, 22);
            nud.TextAlign = HorizontalAlignment.Center;
            nud.ValueChanged += new EventHandler(nud_ValueChanged);
            this.Controls.Add(nud);
            return nud;
        }

        /// <summary>
        /// Boxes run left to right with 6 pixels before each following caption; the panel is
        /// exactly as wide as the last box reaches.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.m_nudTime = AddBox("Time (ms)", 0, 70, 0, uint.MaxValue, 1);
            this.m_nudValue1 = AddBox("V1", this.m_nudTime.Right + 6, 60, 3, 1, 0.01m);
            this.m_nudValue2 = AddBox("V2", this.m_nudValue1.Right + 6, 60, 3, 1, 0.01m);
            this.m_nudValue3 = AddBox("V3", this.m_nudValue2.Right + 6, 60, 3, 1, 0.01m);
            this.Name = "SequenceEventDetailPanel";
            this.Size = new Size(this.m_nudValue3.Right, 22);
            this.ResumeLayout(false);
        }
    }
}
