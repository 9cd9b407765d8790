using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Data;

namespace GameSynth.Controls.Editor.HelperControl.ImpactSurfaceEditor
{
    /// <summary>
    /// A labelled numeric box bound to one number parameter of the impact patch (the surface
    /// durations). An edit is written to the current patch, then ValueChanged is raised.
    /// </summary>
    public class SurfaceNumericUpDownPanel : UserControl
    {
        public delegate void SurfaceNumericUpDownPanelEventHandler(SurfaceNumericUpDownPanel sender);
        public event SurfaceNumericUpDownPanelEventHandler ValueChanged;

        private IContainer components = null;
        private Label m_lblName;
        private GameSynthNumericUpDownV2 m_nudValue;
        private Label m_lblUnit;
        private string m_parameterName = string.Empty;
        /// <summary>
        /// Set while Minimum, Maximum and Value are assigned, since any of them can raise
        /// ValueChanged and write a half-set value to the patch.
        /// </summary>
        private bool m_bInitializing = false;

        public SurfaceNumericUpDownPanel()
        {
            InitializeComponent();
        }

        public void Initialize(ImpactPatch patch, string parameterName)
        {
            m_parameterName = parameterName;
            m_lblName.Text = parameterName;

            // If the name is not a number parameter, the box keeps its default range and unit, and
            // edits are still written under that name.
            NumberParameter parameter = patch.Parameter_GetInfo(patch.Parameter_GetIndex(parameterName)) as NumberParameter;
            if (parameter != null)
            {
                m_bInitializing = true;
                m_lblUnit.Text = parameter.m_unit;
                // Integer parameters show no decimals; all others show two.
                m_nudValue.DecimalPlaces = (parameter.m_type == NumberParameter.NumberType.Integer) ? 0 : 2;
                m_nudValue.Minimum = (decimal)parameter.m_minValue;
                m_nudValue.Maximum = (decimal)parameter.m_maxValue;
                // Value is clamped into the parameter's range because NumericUpDown throws on a
                // value outside Minimum..Maximum.
                m_nudValue.Value = Math.Max(m_nudValue.Minimum, Math.Min(m_nudValue.Maximum, (decimal)Convert.ToSingle(parameter.Value)));
                m_bInitializing = false;
            }
        }

        private void m_nudValue_ValueChanged(object sender, EventArgs e)
        {
            if (m_bInitializing)
                return;

            // The value is always written as a float, whatever the parameter type.
            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(m_parameterName), (float)m_nudValue.Value);
            if (ValueChanged != null)
            {
                ValueChanged(this);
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

        private void InitializeComponent()
        {
            this.m_lblName = new Label();
            this.m_nudValue = new GameSynthNumericUpDownV2();
            this.m_lblUnit = new Label();
            ((ISupportInitialize)this.m_nudValue).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            this.m_lblName.Location = new Point(0, 0);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new Size(110, 22);
            this.m_lblName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_nudValue
            // 
            this.m_nudValue.BackColor = Color.FromArgb(152, 152, 157);
            this.m_nudValue.BorderInner = Color.FromArgb(152, 152, 157);
            this.m_nudValue.BorderOuter = Color.FromArgb(43, 43, 43);
            this.m_nudValue.ButtonBackgroundGradientEnd = Color.FromArgb(93, 93, 100);
            this.m_nudValue.ButtonBackgroundGradientStart = Color.FromArgb(109, 109, 116);
            this.m_nudValue.ButtonTriangleGradientStart = Color.FromArgb(201, 201, 204);
            this.m_nudValue.ButtonTriangleGradietnEnd = Color.FromArgb(223, 223, 225);
            this.m_nudValue.Location = new Point(113, 0);
            this.m_nudValue.Name = "m_nudValue";
            this.m_nudValue.Size = new Size(70, 22);
            this.m_nudValue.TextAlign = HorizontalAlignment.Center;
            this.m_nudValue.ValueChanged += new EventHandler(this.m_nudValue_ValueChanged);
            // 
            // m_lblUnit
            // 
            this.m_lblUnit.Location = new Point(186, 0);
            this.m_lblUnit.Name = "m_lblUnit";
            this.m_lblUnit.Size = new Size(22, 22);
            this.m_lblUnit.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // SurfaceNumericUpDownPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.m_lblName);
            this.Controls.Add(this.m_nudValue);
            this.Controls.Add(this.m_lblUnit);
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.Name = "SurfaceNumericUpDownPanel";
            this.Size = new Size(208, 22);
            ((ISupportInitialize)this.m_nudValue).EndInit();
            this.ResumeLayout(false);
        }
    }
}
