/*
 * Edits one voice-effect LFO in a small dialog. A shape combo box and four sliders (Amplitude,
 * Frequency, Phase, Attack) are bound to entries in the LFO's Parameters dictionary, and a panel
 * previews the resulting curve. The parameterized constructor stores the LFO object, then
 * configures each control from its parameter and wires the handlers. Every control change writes
 * straight into that shared LFO object, repaints the preview and raises UpdateCurve. The reset
 * methods push default or stored values back into the controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.Controls;
using GameSynth.Data;
using GameSynth.Controls.Editor;
using GameSynth.Data.Patches.VoiceFX;
using GameSynth.Controls.Editor.HelperControl;

namespace GameSynth
{
	public class VoiceFXLfoSettingsForm : GameSynthFormBase
	{
		#region Property

		private VoiceFXLFO m_lfoData;
		/// <summary>
		/// Setting this only swaps the object that the handlers, preview and reset methods read;
		/// the controls keep their values until a reset method runs.
		/// </summary>
		public VoiceFXLFO LFOInstance { get { return m_lfoData; } set { m_lfoData = value; } }

		#endregion Property

		#region Event

		public delegate void VoiceFXLfoSettingsFormEventHandler(VoiceFXLfoSettingsForm sender);
		/// <summary>
		/// Raised after every shape or slider change, once the preview panel has already been
		/// refreshed.
		/// </summary>
		public event VoiceFXLfoSettingsFormEventHandler UpdateCurve;

		#endregion Event

		#region Variables

		private string m_lfoName = string.Empty;
		private Color m_curveColor = Color.Transparent;

		#endregion Variables

		#region Create/Dispose

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// This constructor only builds the controls; it assigns no LFO data and hooks no preview
		/// painting, so real use goes through the parameterized constructor.
		/// </summary>
		public VoiceFXLfoSettingsForm()
		{
			InitializeComponent();
		}

		public VoiceFXLfoSettingsForm(string lfoName, VoiceFXLFO lfoData, Color curveColor)
			: this()
		{
			// Must be assigned before the setup calls, since each reads its parameter from this
			// object; the Parameters dictionary needs the keys "Shape", "Amplitude", "Frequency",
			// "Phase" and "Attack" with matching parameter types.
			m_lfoData = lfoData;

			SetupLfoPanel();
			SetupShapeComboBox();

			SetupSliderPanel("Amplitude", m_sliderAmplitude);
			SetupSliderPanel("Frequency", m_sliderFrequency);
			SetupSliderPanel("Phase", m_sliderPhase);
			SetupSliderPanel("Attack", m_sliderAttack);

			m_btnClose.Click += new EventHandler(m_btnClose_Click);

			m_lfoName = lfoName;
			m_curveColor = curveColor;
		}

		/// <summary>
		/// Paints a 30-pixel header band: a 6-pixel color bar, a 14-pixel outlined circle and the
		/// LFO name. For example, the circle lands at X = 2 + 6 + 15 = 23 and Y = 1 + 30/2 - 7 = 9,
		/// centering it in the band, and the text starts at 23 + 16 = 39.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Rectangle rect = new Rectangle(2, 1, this.Width - 4, 30);
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(39, 47, 56)))
			{
				e.Graphics.FillRectangle(brush, rect);

				rect.Width -= 6;
				brush.Color = m_curveColor;
				e.Graphics.FillRectangle(brush, rect.X, rect.Y, 6, rect.Height);

				rect.X += 6;

				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

				rect.X += 15; rect.Width -= 15;
				int deltaY = rect.Y + rect.Height / 2 - 7;
				e.Graphics.FillEllipse(brush, rect.X, deltaY, 14, 14);

				using (Pen p = new Pen(Color.FromArgb(23, 25, 31)))
				{
					e.Graphics.DrawEllipse(p, rect.X, deltaY, 14, 14);
				}

				rect.X += 16; rect.Width -= 16;
				using (Font font = new Font(this.Font.FontFamily, 12.0F))
				{
					TextRenderer.DrawText(e.Graphics, m_lfoName, font, rect, Color.White, TextFormatFlags.VerticalCenter);
				}
			}
		}

		/// <summary>
		/// Finds parameters by the combo Title and slider ParameterName, which are only set during
		/// the constructor's setup, so this must not run before it.
		/// </summary>
		public void ResetParameters()
		{
			m_cmbShape.SelectedIndex = (Int16)m_lfoData.Parameters[m_cmbShape.Title].DefaultValue;
			m_sliderAmplitude.SetRealValue((float)m_lfoData.Parameters[m_sliderAmplitude.ParameterName].DefaultValue);
			m_sliderAttack.SetRealValue((float)m_lfoData.Parameters[m_sliderAttack.ParameterName].DefaultValue);
			m_sliderFrequency.SetRealValue((float)m_lfoData.Parameters[m_sliderFrequency.ParameterName].DefaultValue);
			m_sliderPhase.SetRealValue((float)m_lfoData.Parameters[m_sliderPhase.ParameterName].DefaultValue);
		}

		/// <summary>
		/// Same lookups as ResetParameters, but restores each parameter's current Value instead of
		/// its default.
		/// </summary>
		public void ResetParametersFromLoad()
		{
			m_cmbShape.SelectedIndex = (Int16)m_lfoData.Parameters[m_cmbShape.Title].Value;
			m_sliderAmplitude.SetRealValue((float)m_lfoData.Parameters[m_sliderAmplitude.ParameterName].Value);
			m_sliderAttack.SetRealValue((float)m_lfoData.Parameters[m_sliderAttack.ParameterName].Value);
			m_sliderFrequency.SetRealValue((float)m_lfoData.Parameters[m_sliderFrequency.ParameterName].Value);
			m_sliderPhase.SetRealValue((float)m_lfoData.Parameters[m_sliderPhase.ParameterName].Value);
		}

		#endregion Create/Dispose

		#region Helper method

		/// <summary>
		/// Setup LFO Curve panel
		/// </summary>
		private void SetupLfoPanel()
		{
			m_pnlLfo.Paint += new PaintEventHandler(m_pnlLfo_Paint);
		}

		/// <summary>
		/// Setup the 'Shape' combobox
		/// </summary>
		private void SetupShapeComboBox()
		{
			// The stored shape value is used directly as the item index into the names just added.
			EnumParameter shapeParam = m_lfoData.Parameters["Shape"] as EnumParameter;
			// Title doubles as the dictionary key that the change handler and reset methods use to
			// find this parameter again.
			m_cmbShape.Title = "Shape";
			m_cmbShape.Items.AddRange(shapeParam.m_valueNames);
			m_cmbShape.SelectedIndex = (Int16)shapeParam.Value;
			m_cmbShape.SelectedIndexChanged += new GameSynthComboBoxPanel.GameSynthComboBoxPanelSelectedIndexChangeEventHandler(m_cmbShape_SelectedIndexChanged);
		}

		/// <summary>
		/// Setup Slider Panel
		/// </summary>
		private void SetupSliderPanel(string parameterName, GameSynthSliderPanel sliderPanel)
		{
			VoiceFXNumberParameter param = m_lfoData.Parameters[parameterName] as VoiceFXNumberParameter;

			// The key goes into ParameterName so the shared change handler can find the parameter
			// again; the visible label uses param.Name instead.
			sliderPanel.ParameterName = parameterName;
			sliderPanel.DisplayingParameterName = param.Name;
			sliderPanel.IsInteger = (param.Type == NumberParameter.NumberType.Integer);
			sliderPanel.ValueScale = param.Scale;
			sliderPanel.Unit = param.Unit;
			sliderPanel.SetRealRange(param.MinValue, param.MaxValue);
			sliderPanel.SetRealValue((float)param.Value);
			sliderPanel.RandomValue = param.RandomRange;
			sliderPanel.ValueChanged += new GameSynthSliderPanel.RandomRangeSliderEventHandler(sliderPanel_ValueChanged);

			if (param.CanBeRandomized() == false)
				sliderPanel.DisabledRandomRange();

			sliderPanel.FitSlider();
			// The designer turns these buttons on; every slider on this form hides them.
			sliderPanel.AutomationCurveButtonVisible = false;
			sliderPanel.MetaParameterButtonVisible = false;
		}

		#endregion Helper method

		#region Draw method

		/// <summary>
		/// Draw grid
		/// </summary>
		private void DrawGrid(Graphics g)
		{
			// Splits the panel into a 10 by 10 grid and draws the nine interior lines each way; a
			// 344-pixel width gives vertical lines at 34.4, 68.8 and so on up to 309.6.
			float cellWidth = (float)m_pnlLfo.Width / 10.0F;
			float cellHeight = (float)m_pnlLfo.Height / 10.0F;

			using (Pen pen = new Pen(Color.FromArgb(128, SystemColors.ControlDarkDark), 1.0F))
			{
				for (float i = 1.0F; i < 10.0F; i++)
				{
					float x = cellWidth * i;
					float y = cellHeight * i;

					g.DrawLine(pen, x, 0, x, m_pnlLfo.Height);
					g.DrawLine(pen, 0, y, m_pnlLfo.Width, y);
				}
			}
		}

		#endregion Draw method

		#region Event handler

		private void m_pnlLfo_Paint(object sender, PaintEventArgs e)
		{
			this.DrawGrid(e.Graphics);

			// The curve is drawn over the grid across the full panel width, using the client
			// height minus 2 pixels.
			Rectangle rect = Rectangle.Empty;
			rect.X = m_pnlLfo.ClientRectangle.X;
			rect.Y = m_pnlLfo.ClientRectangle.Y;
			rect.Width = m_pnlLfo.Width;
			rect.Height = m_pnlLfo.ClientRectangle.Height - 2;

			GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.VoiceFXModulationLfoPanel.DrawCurve(e.Graphics, m_lfoData, rect, m_curveColor);
		}

		private void m_cmbShape_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIdex)
		{
			// Only an EnumParameter is written. Refresh repaints the preview before listeners are
			// told through UpdateCurve.
			EnumParameter shapeParam = m_lfoData.Parameters[m_cmbShape.Title] as EnumParameter;
			if (shapeParam != null)
				shapeParam.Value = (Int16)sender.SelectedIndex;

			m_pnlLfo.Refresh();

			if (UpdateCurve != null)
				UpdateCurve(this);
		}

		private void sliderPanel_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			// The random range is copied from sender.RandomValue; the randomMin and randomMax
			// arguments are not read.
			VoiceFXNumberParameter param = m_lfoData.Parameters[sender.ParameterName] as VoiceFXNumberParameter;
			if (param != null)
			{
				param.Value = value;
				param.RandomRange = sender.RandomValue;
			}

			m_pnlLfo.Refresh();

			if (UpdateCurve != null)
				UpdateCurve(this);
		}

		private void m_btnClose_Click(object sender, EventArgs e)
		{
			// Only hides the form, so it and its LFO binding stay alive and can be shown again.
			this.Visible = false;
		}

		#endregion Event handler

		#region Component definition

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoiceFXLfoSettingsForm));
			this.m_pnlLfo = new GameSynthDoubleBufferedPanel();
			this.gameSynthDoubleBufferedPanel1 = new GameSynthDoubleBufferedPanel();
			this.m_sliderAttack = new GameSynthSliderPanel();
			this.m_sliderPhase = new GameSynthSliderPanel();
			this.m_sliderFrequency = new GameSynthSliderPanel();
			this.m_sliderAmplitude = new GameSynthSliderPanel();
			this.m_cmbShape = new GameSynthComboBoxPanel();
			this.m_btnClose = new GameSynthButton();
			this.gameSynthDoubleBufferedPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlLfo
			// 
			this.m_pnlLfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(47)))), ((int)(((byte)(56)))));
			this.m_pnlLfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_pnlLfo.Location = new System.Drawing.Point(23, 43);
			this.m_pnlLfo.Name = "m_pnlLfo";
			this.m_pnlLfo.Size = new System.Drawing.Size(344, 209);
			this.m_pnlLfo.TabIndex = 0;
			// 
			// gameSynthDoubleBufferedPanel1
			// 
			this.gameSynthDoubleBufferedPanel1.AutoSize = true;
			this.gameSynthDoubleBufferedPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_sliderAttack);
			this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_sliderPhase);
			this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_sliderFrequency);
			this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_sliderAmplitude);
			this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_cmbShape);
			this.gameSynthDoubleBufferedPanel1.Location = new System.Drawing.Point(373, 43);
			this.gameSynthDoubleBufferedPanel1.Name = "gameSynthDoubleBufferedPanel1";
			this.gameSynthDoubleBufferedPanel1.Size = new System.Drawing.Size(204, 209);
			this.gameSynthDoubleBufferedPanel1.TabIndex = 1;
			// 
			// m_sliderAttack
			// 
			this.m_sliderAttack.AssignDestinationAutomationCurveName = "";
			this.m_sliderAttack.AutomationCurveButtonVisible = true;
			this.m_sliderAttack.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_sliderAttack.DisplayingParameterName = "label1";
			this.m_sliderAttack.IncrementalValueForRandom = 0.1F;
			this.m_sliderAttack.InnerValue = 0F;
			this.m_sliderAttack.IsInteger = false;
			this.m_sliderAttack.LargeIncrementalValue = 0.5F;
			this.m_sliderAttack.Location = new System.Drawing.Point(0, 172);
			this.m_sliderAttack.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.m_sliderAttack.MaximumRandomValue = 1F;
			this.m_sliderAttack.MetaParameterButtonVisible = true;
			this.m_sliderAttack.Name = "m_sliderAttack";
			this.m_sliderAttack.ParameterName = null;
			this.m_sliderAttack.RandomValue = 0F;
			this.m_sliderAttack.Size = new System.Drawing.Size(204, 37);
			this.m_sliderAttack.SliderOnlyMode = false;
			this.m_sliderAttack.SmallIncrementalValue = 0.1F;
			this.m_sliderAttack.TabIndex = 4;
			this.m_sliderAttack.TextColor = System.Drawing.Color.White;
			this.m_sliderAttack.Unit = "";
			this.m_sliderAttack.ValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
			// 
			// m_sliderPhase
			// 
			this.m_sliderPhase.AssignDestinationAutomationCurveName = "";
			this.m_sliderPhase.AutomationCurveButtonVisible = true;
			this.m_sliderPhase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_sliderPhase.DisplayingParameterName = "label1";
			this.m_sliderPhase.IncrementalValueForRandom = 0.1F;
			this.m_sliderPhase.InnerValue = 0F;
			this.m_sliderPhase.IsInteger = false;
			this.m_sliderPhase.LargeIncrementalValue = 0.5F;
			this.m_sliderPhase.Location = new System.Drawing.Point(0, 129);
			this.m_sliderPhase.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.m_sliderPhase.MaximumRandomValue = 1F;
			this.m_sliderPhase.MetaParameterButtonVisible = true;
			this.m_sliderPhase.Name = "m_sliderPhase";
			this.m_sliderPhase.ParameterName = null;
			this.m_sliderPhase.RandomValue = 0F;
			this.m_sliderPhase.Size = new System.Drawing.Size(204, 37);
			this.m_sliderPhase.SliderOnlyMode = false;
			this.m_sliderPhase.SmallIncrementalValue = 0.1F;
			this.m_sliderPhase.TabIndex = 3;
			this.m_sliderPhase.TextColor = System.Drawing.Color.White;
			this.m_sliderPhase.Unit = "";
			this.m_sliderPhase.ValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
			// 
			// m_sliderFrequency
			// 
			this.m_sliderFrequency.AssignDestinationAutomationCurveName = "";
			this.m_sliderFrequency.AutomationCurveButtonVisible = true;
			this.m_sliderFrequency.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_sliderFrequency.DisplayingParameterName = "label1";
			this.m_sliderFrequency.IncrementalValueForRandom = 0.1F;
			this.m_sliderFrequency.InnerValue = 0F;
			this.m_sliderFrequency.IsInteger = false;
			this.m_sliderFrequency.LargeIncrementalValue = 0.5F;
			this.m_sliderFrequency.Location = new System.Drawing.Point(0, 86);
			this.m_sliderFrequency.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.m_sliderFrequency.MaximumRandomValue = 1F;
			this.m_sliderFrequency.MetaParameterButtonVisible = true;
			this.m_sliderFrequency.Name = "m_sliderFrequency";
			this.m_sliderFrequency.ParameterName = null;
			this.m_sliderFrequency.RandomValue = 0F;
			this.m_sliderFrequency.Size = new System.Drawing.Size(204, 37);
			this.m_sliderFrequency.SliderOnlyMode = false;
			this.m_sliderFrequency.SmallIncrementalValue = 0.1F;
			this.m_sliderFrequency.TabIndex = 2;
			this.m_sliderFrequency.TextColor = System.Drawing.Color.White;
			this.m_sliderFrequency.Unit = "";
			this.m_sliderFrequency.ValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
			// 
			// m_sliderAmplitude
			// 
			this.m_sliderAmplitude.AssignDestinationAutomationCurveName = "";
			this.m_sliderAmplitude.AutomationCurveButtonVisible = true;
			this.m_sliderAmplitude.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_sliderAmplitude.DisplayingParameterName = "label1";
			this.m_sliderAmplitude.IncrementalValueForRandom = 0.1F;
			this.m_sliderAmplitude.InnerValue = 0F;
			this.m_sliderAmplitude.IsInteger = false;
			this.m_sliderAmplitude.LargeIncrementalValue = 0.5F;
			this.m_sliderAmplitude.Location = new System.Drawing.Point(0, 43);
			this.m_sliderAmplitude.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.m_sliderAmplitude.MaximumRandomValue = 1F;
			this.m_sliderAmplitude.MetaParameterButtonVisible = true;
			this.m_sliderAmplitude.Name = "m_sliderAmplitude";
			this.m_sliderAmplitude.ParameterName = null;
			this.m_sliderAmplitude.RandomValue = 0F;
			this.m_sliderAmplitude.Size = new System.Drawing.Size(204, 37);
			this.m_sliderAmplitude.SliderOnlyMode = false;
			this.m_sliderAmplitude.SmallIncrementalValue = 0.1F;
			this.m_sliderAmplitude.TabIndex = 1;
			this.m_sliderAmplitude.TextColor = System.Drawing.Color.White;
			this.m_sliderAmplitude.Unit = "";
			this.m_sliderAmplitude.ValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
			// 
			// m_cmbShape
			// 
			this.m_cmbShape.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_cmbShape.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
			this.m_cmbShape.ButtonSurafacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbShape.ButtonSurafacePressed")));
			this.m_cmbShape.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbShape.ButtonSurfaceHot")));
			this.m_cmbShape.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbShape.ButtonSurfaceNormal")));
			this.m_cmbShape.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_cmbShape.ForeColor = System.Drawing.Color.White;
			this.m_cmbShape.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
			this.m_cmbShape.ItemHotForeColor = System.Drawing.Color.Black;
			this.m_cmbShape.ItemNormalForeColor = System.Drawing.Color.Bisque;
			this.m_cmbShape.Location = new System.Drawing.Point(0, 0);
			this.m_cmbShape.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.m_cmbShape.MaximumSize = new System.Drawing.Size(1000, 37);
			this.m_cmbShape.MinimumSize = new System.Drawing.Size(20, 37);
			this.m_cmbShape.Name = "m_cmbShape";
			this.m_cmbShape.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.m_cmbShape.SelectedIndex = -1;
			this.m_cmbShape.SelectedTextForeColor = System.Drawing.Color.Black;
			this.m_cmbShape.Size = new System.Drawing.Size(162, 37);
			this.m_cmbShape.TabIndex = 0;
			this.m_cmbShape.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_cmbShape.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			this.m_cmbShape.Title = "";
			// 
			// m_btnClose
			// 
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnClose.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnClose.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
			this.m_btnClose.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeDisabledImage")));
			this.m_btnClose.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeHotImage")));
			this.m_btnClose.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeNomalImage")));
			this.m_btnClose.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForePressedImage")));
			this.m_btnClose.Image = ((System.Drawing.Image)(resources.GetObject("m_btnClose.Image")));
			this.m_btnClose.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Close;
			this.m_btnClose.Location = new System.Drawing.Point(512, 276);
			this.m_btnClose.Margin = new System.Windows.Forms.Padding(3, 21, 3, 3);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(65, 19);
			this.m_btnClose.TabIndex = 2;
			this.m_btnClose.Text = "gameSynthButton1";
			this.m_btnClose.UseVisualStyleBackColor = true;
			// 
			// VoiceFXLfoSettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.m_btnClose;
			this.ClientSize = new System.Drawing.Size(600, 307);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.gameSynthDoubleBufferedPanel1);
			this.Controls.Add(this.m_pnlLfo);
			this.DrawCaption = false;
			this.DrawIconBackground = false;
			this.DrawSpecialIcon = false;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "VoiceFXLfoSettingsForm";
			this.Padding = new System.Windows.Forms.Padding(20, 40, 20, 9);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "VoiceFXLfoSettingsForm";
			this.gameSynthDoubleBufferedPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// m_pnlLfo is the curve preview painted by m_pnlLfo_Paint; gameSynthDoubleBufferedPanel1
		/// stacks the shape combo above the four sliders.
		/// </summary>
		private GameSynthDoubleBufferedPanel m_pnlLfo;
		private GameSynthDoubleBufferedPanel gameSynthDoubleBufferedPanel1;
		private GameSynthSliderPanel m_sliderAttack;
		private GameSynthSliderPanel m_sliderPhase;
		private GameSynthSliderPanel m_sliderFrequency;
		private GameSynthSliderPanel m_sliderAmplitude;
		private GameSynthComboBoxPanel m_cmbShape;
		private GameSynthButton m_btnClose;

		#endregion Component definition

	}
}
