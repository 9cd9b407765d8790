/*
 * Builds a small settings window for analysing an audio file into an event list: a file field and
 * three sliders, stacked top to bottom, plus Apply and Close buttons. Each setup step returns the
 * bounds of the control it added, and the next step places its control below those bounds. Slider
 * moves are written straight into the shared EventListParameter. A new file path is written too
 * and also raises ApplyAnalysis. The Apply button raises ApplyAnalysis with the values currently
 * shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Properties;
using GameSynth.Data;

namespace GameSynth
{
	public class SequenceEventListAnalysisSettingsForm : GameSynthFormBase
	{
		/// <summary>
		/// Receives the current file path text and the three current slider values, in the same
		/// order as the sliders appear.
		/// </summary>
		public delegate void SequenceEventListAnalysisSettingsFormAnalysisEventHandling(
			SequenceEventListAnalysisSettingsForm sender, 
			String audioFileName, 
			float sensitivity, 
			float noiseThreshold, 
			float shortestEvent);

		public event SequenceEventListAnalysisSettingsFormAnalysisEventHandling ApplyAnalysis;

		private GameSynthStringPanel m_textPanel;
		private GameSynthSliderPanel m_sliderSensitivity, m_sliderNoiseThreshold, m_sliderShortestEvent;

		/// <summary>
		/// Edited in place by the value-change handlers, so the caller's parameter object sees
		/// every change as it happens.
		/// </summary>
		private EventListParameter m_eventListParameter;

		private System.ComponentModel.IContainer components;

		public SequenceEventListAnalysisSettingsForm(EventListParameter eventListParameter)
		{
			this.InitializeComponent();
	
			m_eventListParameter = eventListParameter;

			//Setup Controls
			SuspendLayout();
			Rectangle controlBounds = SetupLabel();
			controlBounds	= SetupTextBox(controlBounds);
			controlBounds	= SetupSensitivitySlider(controlBounds);
			controlBounds	= SetupNoiseThresholdSlider(controlBounds);
			controlBounds	= SetupShortestEvent(controlBounds);
			SetupButtons(controlBounds);
			ResumeLayout(false);
		}

		/// <summary>
		/// Sets the file path as if the user had typed it, so the text-change handler records it
		/// and raises ApplyAnalysis.
		/// </summary>
		public void AnalysisByDragDrop(String fileName)
		{
			m_textPanel.Text = fileName;
		}

		private Rectangle SetupLabel()
		{
			Label analysisAudioLabel = new Label();
			analysisAudioLabel.AutoSize = true;
			analysisAudioLabel.ForeColor = ForeColor;
			analysisAudioLabel.Font = Font;
			analysisAudioLabel.Text = "Sample to analyze";
			// The left padding of 106 set in InitializeComponent sets the x where this label
			// starts, and every later control reuses that Left.
			analysisAudioLabel.Location = new Point(Padding.Left, Padding.Top);
			this.Controls.Add(analysisAudioLabel);

			return analysisAudioLabel.Bounds;
		}

		private Rectangle SetupTextBox(Rectangle beforeControlBounds)
		{
			GameSynthStringPanel textPanel = GUIUtils.GetParameterTextPanel(new StringParameter(string.Empty, string.Empty, string.Empty, StringType.WaveFileReadPath, Parameter.Flags.None), null);
			textPanel.Location = new Point(beforeControlBounds.Left, beforeControlBounds.Bottom);
			// The width set here is also inherited by every slider, because GetSliderPanel copies
			// the width of the control above it.
			textPanel.Width = Width - Padding.Horizontal;
			textPanel.FileDialogTitle = "Select a wave file";
			textPanel.FileFilter = "Wav file (*.wav)|*.wav";
			textPanel.FileDialogInitialDirectry = Globals.Settings.AudioAssetsPath;
			// The handler is attached before the initial text is assigned. No caller can subscribe
			// to ApplyAnalysis before the constructor returns, so any raise from this point finds
			// no subscribers.
			textPanel.TextChanged += new GameSynthStringPanel.GameSynthTextPanelEventHandler(textPanel_TextChanged);
			this.Controls.Add(textPanel);

			m_textPanel = textPanel;
			m_textPanel.Text = m_eventListParameter.FilePath;

			return textPanel.Bounds;
		}

		private Rectangle SetupSensitivitySlider(Rectangle beforeControlBounds)
		{
			// Defaults to 0.9 when no parameter was passed, and the slider range is 0 to 1.
			float sensitivity = 0.9f;
			if (m_eventListParameter != null)
			{
				sensitivity = m_eventListParameter.Sensitivity;
			}
			
			NumberParameter sensitivitySlideParam = new NumberParameter("Attack", string.Empty, string.Empty, sensitivity, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Log, Parameter.Flags.None);
			m_sliderSensitivity = GetSliderPanel(beforeControlBounds, sensitivitySlideParam);
			m_sliderSensitivity.ValueChanged += new GameSynthSliderPanel.RandomRangeSliderEventHandler(sliderSensitivity_ValueChanged);
			return m_sliderSensitivity.Bounds;
		}

		private Rectangle SetupNoiseThresholdSlider(Rectangle beforeControlBounds)
		{
			// Defaults to 0.05 when no parameter was passed, on a 0 to 1 range.
			float noiseFloor = 0.05f;
			if (m_eventListParameter != null)
			{
				noiseFloor = m_eventListParameter.NoiseFloor;
			}
			
			NumberParameter noiseThresholdSlideParam = new NumberParameter("Noise threshold", string.Empty, string.Empty, noiseFloor, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp01Center, Parameter.Flags.None);
			m_sliderNoiseThreshold = GetSliderPanel(beforeControlBounds, noiseThresholdSlideParam);
			m_sliderNoiseThreshold.ValueChanged += new GameSynthSliderPanel.RandomRangeSliderEventHandler(m_sliderNoiseThreshold_ValueChanged);
			return m_sliderNoiseThreshold.Bounds;
		}

		private Rectangle SetupShortestEvent(Rectangle beforeControlBounds)
		{
			// Defaults to 50 when no parameter was passed, and the slider limits it to whole
			// values from 10 to 1000 ms.
			float minimumInterval = 50;
			if (m_eventListParameter != null)
			{
				minimumInterval = m_eventListParameter.MinimumInterval;
			}
            NumberParameter shortestEventSlideParam = new NumberParameter("Shortest event", string.Empty, "ms", minimumInterval, 10.0f, 1000f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Exp100Center, Parameter.Flags.None);
			m_sliderShortestEvent = GetSliderPanel(beforeControlBounds, shortestEventSlideParam);
			m_sliderShortestEvent.ValueChanged += new GameSynthSliderPanel.RandomRangeSliderEventHandler(m_sliderShortestEvent_ValueChanged);
			return m_sliderShortestEvent.Bounds;
		}

		private void SetupButtons(Rectangle beforeControlBounds)
		{
			GameSynthButton doneButton = new GameSynthButton();
			doneButton.Kind = GameSynthButton.ButtonKind.Close;
			// Right-aligns the Close button with the last slider, 15 pixels below it.
			doneButton.Location = new Point(beforeControlBounds.Right - doneButton.Width, beforeControlBounds.Bottom + 15);
			// Also set as CancelButton below, so Escape triggers this button as well.
			doneButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			doneButton.Click += new EventHandler(btnClose_Click);

            GameSynthButton applyButton = new GameSynthButton();
			applyButton.Kind = GameSynthButton.ButtonKind.UserSetting;
			applyButton.ForeDisabledImage = Resources.GSBTN_Apply_Disabled;
			applyButton.ForeHotImage = Resources.GSBTN_Apply_Hot;
			applyButton.ForeNomalImage = Resources.GSBTN_Apply_Normal;
			applyButton.ForePressedImage = Resources.GSBTN_Apply_Pressed;
			applyButton.Size = applyButton.ForePressedImage.Size;
			// Places Apply 6 pixels to the left of Close on the same row, sized to its pressed
			// image.
			applyButton.Location = new Point(doneButton.Left - applyButton.Width - 6, doneButton.Top);
			applyButton.Click += new EventHandler(btnApply_Click);

			CancelButton = doneButton;
			Controls.Add(applyButton);
			Controls.Add(doneButton);
		}

		private GameSynthSliderPanel GetSliderPanel(Rectangle beforeControlBounds, NumberParameter parameter)
		{
			GameSynthSliderPanel sliderPanel = GUIUtils.GetParameterSliderPanel(parameter, null);
			// Sliders are spaced 6 pixels below the previous control.
			sliderPanel.Location = new Point(beforeControlBounds.Left, beforeControlBounds.Bottom + 6);
			sliderPanel.Width = beforeControlBounds.Width;
			this.Controls.Add(sliderPanel);
			return sliderPanel;
		}

		/// <summary>
		/// Reads the live slider values rather than the stored parameter, so the event carries what
		/// is on screen.
		/// </summary>
		private void RaiseApplyAnalysis()
		{
			if (ApplyAnalysis != null)
			{
				ApplyAnalysis(this, m_textPanel.Text, m_sliderSensitivity.GetValue(), m_sliderNoiseThreshold.GetValue(), m_sliderShortestEvent.GetValue());
			}
		}

		/// <summary>
		/// Slider changes only update the parameter. Analysis runs when Apply is clicked or the
		/// file path changes.
		/// </summary>
		void sliderSensitivity_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			m_eventListParameter.Sensitivity = value;
		}

		void m_sliderNoiseThreshold_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			m_eventListParameter.NoiseFloor = value;
		}

		void m_sliderShortestEvent_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
		{
			m_eventListParameter.MinimumInterval = value;
		}

		/// <summary>
		/// Stores the path first, so subscribers that read the parameter see the new file when
		/// ApplyAnalysis fires.
		/// </summary>
		private void textPanel_TextChanged(GameSynthStringPanel sender)
		{
			m_eventListParameter.FilePath = m_textPanel.Text;
			RaiseApplyAnalysis();
		}

		/// <summary>
		/// Hides the form instead of closing it, so the same instance and its settings can be shown
		/// again.
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			Visible = false;
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			RaiseApplyAnalysis();
		}
		
		/// <summary>
		/// Releases the designer components container when disposing, then lets the base form clean
		/// up.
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
		/// Designer-style setup. AutoSize with GrowAndShrink lets the form fit to the controls
		/// added in the constructor.
		/// </summary>
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameSynth.SequenceEventListAnalysisSettingsForm));
			this.SuspendLayout();
			// 
			// SequenceEventListAnalysisSettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(350, 300);
			this.DrawCaption = false;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SequenceEventListAnalysisSettingsForm";
			this.Padding = new System.Windows.Forms.Padding(106, 6, 6, 6);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SpecialIconImage = global::GameSynth.Properties.Resources.GS_WI_AudioAnalysis;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "SequenceEventListAnalysisSettingsForm";
			this.ResumeLayout(false);
		}
	}
}
