#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using GameSynth.Controls;

#endregion

namespace GameSynth
{
	/// <summary>
	/// Asks for the duration of a preset stroke before the sketch-pad editors create it. Same
	/// layout as ModularDurationSettingsForm, without the infinite choice.
	/// </summary>
	public class ImpactStrokeDurationSettingsForm : GameSynthFormBase
	{
		private IContainer components;
		private GameSynthNumericUpDownV2 m_nudDuration;
		private Label m_lblUnit;
		private GameSynthButton m_btnOk;
		private Label m_lblDuration;
		/// <summary>
		/// Seconds. The set accessor throws outside MinimumDuration..MaximumDuration, which is
		/// 0.01..30 unless changed.
		/// </summary>
		public float Duration
		{
			get
			{
				return (float)this.m_nudDuration.Value;
			}
			set
			{
				// NumericUpDown throws ArgumentOutOfRangeException outside Minimum..Maximum, so
				// set the range first.
				this.m_nudDuration.Value = (decimal)value;
			}
		}
		/// <summary>
		/// Moving a bound past the current value pulls the value to that bound, so a Duration set
		/// earlier can change. Set both bounds before Duration.
		/// </summary>
		public decimal MaximumDuration
		{
			get
			{
				return this.m_nudDuration.Maximum;
			}
			set
			{
				this.m_nudDuration.Maximum = value;
			}
		}
		public decimal MinimumDuration
		{
			get
			{
				return this.m_nudDuration.Minimum;
			}
			set
			{
				this.m_nudDuration.Minimum = value;
			}
		}
		public ImpactStrokeDurationSettingsForm()
		{
			this.InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.m_nudDuration = new GameSynthNumericUpDownV2();
			this.m_lblUnit = new Label();
			this.m_btnOk = new GameSynthButton();
			this.m_lblDuration = new Label();
			((ISupportInitialize)this.m_nudDuration).BeginInit();
			base.SuspendLayout();
			this.m_nudDuration.BackColor = System.Drawing.Color.FromArgb(152, 152, 157);
			this.m_nudDuration.BorderInner = System.Drawing.Color.FromArgb(152, 152, 157);
			this.m_nudDuration.BorderOuter = System.Drawing.Color.FromArgb(43, 43, 43);
			this.m_nudDuration.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(93, 93, 100);
			this.m_nudDuration.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(109, 109, 116);
			this.m_nudDuration.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(201, 201, 204);
			this.m_nudDuration.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(223, 223, 225);
			this.m_nudDuration.DecimalPlaces = 2;
			this.m_nudDuration.Increment = 0.1m;
			this.m_nudDuration.Location = new System.Drawing.Point(69, 9);
			// 0.01 s to 30 s, starting at 1 s.
			this.m_nudDuration.Maximum = new decimal(30);
			this.m_nudDuration.MaximumSize = new System.Drawing.Size(80, 0);
			this.m_nudDuration.Minimum = new decimal(1, 0, 0, false, 2);
			this.m_nudDuration.Name = "m_nudDuration";
			this.m_nudDuration.Size = new System.Drawing.Size(80, 22);
			this.m_nudDuration.TabIndex = 5;
			this.m_nudDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.m_nudDuration.Value = decimal.One;
			this.m_lblUnit.Location = new System.Drawing.Point(155, 9);
			this.m_lblUnit.Margin = new System.Windows.Forms.Padding(3);
			this.m_lblUnit.Name = "m_lblUnit";
			this.m_lblUnit.Size = new System.Drawing.Size(10, 22);
			this.m_lblUnit.TabIndex = 6;
			this.m_lblUnit.Text = "s";
			this.m_lblUnit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// Every caller reads Duration whatever way the dialog closes, so the one button is both
			// accept and cancel.
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
			this.m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
			this.m_btnOk.Location = new System.Drawing.Point(100, 37);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(65, 19);
			this.m_btnOk.TabIndex = 7;
			this.m_btnOk.Text = "gameSynthButton1";
			this.m_btnOk.UseVisualStyleBackColor = true;
			this.m_lblDuration.Location = new System.Drawing.Point(9, 9);
			this.m_lblDuration.Margin = new System.Windows.Forms.Padding(3);
			this.m_lblDuration.Name = "m_lblDuration";
			this.m_lblDuration.Size = new System.Drawing.Size(54, 22);
			this.m_lblDuration.TabIndex = 4;
			this.m_lblDuration.Text = "Duration";
			this.m_lblDuration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			base.AcceptButton = this.m_btnOk;
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.CancelButton = this.m_btnOk;
			base.ClientSize = new System.Drawing.Size(174, 65);
			base.Controls.Add(this.m_nudDuration);
			base.Controls.Add(this.m_lblUnit);
			base.Controls.Add(this.m_btnOk);
			base.Controls.Add(this.m_lblDuration);
			this.DrawCaption = false;
			this.DrawIconBackground = false;
			this.DrawSpecialIcon = false;
			this.Font = new System.Drawing.Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ForeColor = System.Drawing.Color.White;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "ImpactStrokeDurationSettingsForm";
			base.Padding = new System.Windows.Forms.Padding(6);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			this.Text = "ImpactStrokeDurationSettingsForm";
			((ISupportInitialize)this.m_nudDuration).EndInit();
			base.ResumeLayout(false);
		}
	}
}
