/*
 * Dialog for choosing a duration in seconds, or marking it infinite with a checkbox. The
 * constructor builds the designer layout, then resets the spinner to a 0–60 range with a step and
 * start value of one, and wires the checkbox so that checking it disables the spinner. Callers
 * adjust the range and Duration before showing the dialog, then read Duration back.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using GameSynth.Controls;
using GameSynth.Properties;

#endregion

namespace GameSynth
{
	public class ModularDurationSettingsForm : GameSynthFormBase
	{
		private IContainer components;
		private GameSynthNumericUpDownV2 m_nudDuration;
		private Label m_lblUnit;
		private GameSynthButton m_btnOk;
		private Label m_lblDuration;
		private GameSynthCheckBox m_chkInfinite;
		/// <summary>
		/// A checked box yields 0, which matches an entered zero because the minimum is zero.
		/// </summary>
		public float Duration
		{
			get
			{
				if(!this.m_chkInfinite.Checked)
				{
					return (float)this.m_nudDuration.Value;
				}
				return 0f;
			}
			set
			{
				this.m_nudDuration.Value = (decimal)value;
			}
		}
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
		public decimal Increment
		{
			get
			{
				return this.m_nudDuration.Increment;
			}
			set
			{
				this.m_nudDuration.Increment = value;
			}
		}
		public ModularDurationSettingsForm(bool allInfinitable)
		{
			this.InitializeComponent();
			// These override the designer's bounds, so the range callers see is 0–60.
			this.m_nudDuration.Maximum = new decimal(60);
			this.m_nudDuration.Minimum = decimal.Zero;
			this.m_nudDuration.Increment = decimal.One;
			this.m_nudDuration.Value = decimal.One;
			this.m_chkInfinite.CheckedChanged += new EventHandler(this.m_chkInfinite_CheckedChanged);
			// The checkbox can be turned off, but its handler stays wired.
			this.m_chkInfinite.Enabled = allInfinitable;
		}
		private void m_chkInfinite_CheckedChanged(object sender, EventArgs e)
		{
			this.m_nudDuration.Enabled = !this.m_chkInfinite.Checked;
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ModularDurationSettingsForm));
			this.m_nudDuration = new GameSynthNumericUpDownV2();
			this.m_lblUnit = new Label();
			this.m_btnOk = new GameSynthButton();
			this.m_lblDuration = new Label();
			this.m_chkInfinite = new GameSynthCheckBox();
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
			this.m_nudDuration.Location = new System.Drawing.Point(69, 9);
			this.m_nudDuration.Maximum = new decimal(new int[]
			{
				30,
				0,
				0,
				0
			});
			this.m_nudDuration.MaximumSize = new System.Drawing.Size(80, 0);
			this.m_nudDuration.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				131072
			});
			this.m_nudDuration.Name = "m_nudDuration";
			this.m_nudDuration.Size = new System.Drawing.Size(80, 22);
			this.m_nudDuration.TabIndex = 5;
			this.m_nudDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.m_nudDuration.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.m_lblUnit.Location = new System.Drawing.Point(155, 9);
			this.m_lblUnit.Margin = new System.Windows.Forms.Padding(3);
			this.m_lblUnit.Name = "m_lblUnit";
			this.m_lblUnit.Size = new System.Drawing.Size(10, 22);
			this.m_lblUnit.TabIndex = 6;
			this.m_lblUnit.Text = "s";
			this.m_lblUnit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
			this.m_btnOk.ForeDisabledImage = (System.Drawing.Image)componentResourceManager.GetObject("m_btnOk.ForeDisabledImage");
			this.m_btnOk.ForeHotImage = (System.Drawing.Image)componentResourceManager.GetObject("m_btnOk.ForeHotImage");
			this.m_btnOk.ForeNomalImage = (System.Drawing.Image)componentResourceManager.GetObject("m_btnOk.ForeNomalImage");
			this.m_btnOk.ForePressedImage = (System.Drawing.Image)componentResourceManager.GetObject("m_btnOk.ForePressedImage");
			this.m_btnOk.Image = (System.Drawing.Image)componentResourceManager.GetObject("m_btnOk.Image");
			this.m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
			this.m_btnOk.Location = new System.Drawing.Point(132, 37);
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
			this.m_chkInfinite.DrawFocusedRectangle = true;
			this.m_chkInfinite.DrawText = false;
			this.m_chkInfinite.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_chkInfinite.ForeCheckedHot = Resources.GSCHK_ModularDurationInfinite_Checked_Hot;
			this.m_chkInfinite.ForeCheckedNormal = Resources.GSCHK_ModularDurationInfinite_Checked_Normal;
			this.m_chkInfinite.ForeCheckedPressed = Resources.GSCHK_ModularDurationInfinite_Checked_Pressed;
			this.m_chkInfinite.ForeDisabled = Resources.GSCHK_ModularDurationInfinite_Disabled;
			this.m_chkInfinite.ForeUncheckedHot = Resources.GSCHK_ModularDurationInfinite_Unchecked_Hot;
			this.m_chkInfinite.ForeUncheckedNormal = Resources.GSCHK_ModularDurationInfinite_Unchecked_Normal;
			this.m_chkInfinite.ForeUncheckedPressed = Resources.GSCHK_ModularDurationInfinite_Unchecked_Pressed;
			this.m_chkInfinite.Image = Resources.GSCHK_ModularDurationInfinite_Unchecked_Normal;
			this.m_chkInfinite.Location = new System.Drawing.Point(171, 11);
			this.m_chkInfinite.Name = "m_chkInfinite";
			this.m_chkInfinite.Size = new System.Drawing.Size(26, 20);
			this.m_chkInfinite.TabIndex = 8;
			this.m_chkInfinite.Text = "gameSynthCheckBox1";
			this.m_chkInfinite.UseVisualStyleBackColor = true;
			base.AcceptButton = this.m_btnOk;
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.CancelButton = this.m_btnOk;
			base.ClientSize = new System.Drawing.Size(206, 65);
			base.Controls.Add(this.m_chkInfinite);
			base.Controls.Add(this.m_nudDuration);
			base.Controls.Add(this.m_lblUnit);
			base.Controls.Add(this.m_btnOk);
			base.Controls.Add(this.m_lblDuration);
			this.DrawCaption = false;
			this.DrawIconBackground = false;
			this.DrawSpecialIcon = false;
			this.Font = new System.Drawing.Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ForeColor = System.Drawing.Color.White;
			base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "ModularDurationSettingsForm";
			base.Padding = new System.Windows.Forms.Padding(6);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			this.Text = "ModularDurationSettingsForm";
			((ISupportInitialize)this.m_nudDuration).EndInit();
			base.ResumeLayout(false);
		}
	}
}
