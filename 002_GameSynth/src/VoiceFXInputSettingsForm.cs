/*
 * Edits the analysis settings of a VoiceFXInput. A combo box picks one of three analysis kinds,
 * and two sliders over 0 to 1 show and write that kind's noise threshold and sensitivity values.
 * OnLoad configures the controls. The combo handler records the chosen kind and loads the slider
 * positions from the effect's named parameters. Slider changes write back to the parameter for the
 * current kind and mark the global patch as modified. The effect must be supplied through the
 * second constructor, because every handler reads or writes its Parameters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.DSP;
using GameSynth.Data.Patches.VoiceFX;

namespace GameSynth
{
    public partial class VoiceFXInputSettingsForm : GameSynthFormBase
    {
        /// <summary>
        /// Order matters: the combo handler maps an index to these strings, and index 0
        /// ("Amplitude") is the one that disables the sensitivity slider.
        /// </summary>
        private static readonly string[] COMBO_BOX_ITEMS = new string[] { "Amplitude", "Pitch", "Noisiness" };
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private VoiceFXInput m_inputEffect = null;
        /// <summary>
        /// Set only by the combo handler; the slider handler reads it to choose which parameter
        /// name to write.
        /// </summary>
        private WaveFileFeatures.Types m_typeOfAnalysis = WaveFileFeatures.Types.Amplitude;
        public VoiceFXInputSettingsForm()
        {
            InitializeComponent();
        }

        public VoiceFXInputSettingsForm( VoiceFXInput inputEffect) :
            this()
        {
            m_inputEffect = inputEffect;
        }   

        protected override void OnLoad(EventArgs e)
        {
            // The paint handler attached below has an empty body.
            m_sliderSensitivity.HandlingSliderDisableValueAreaPaintEvent();
            m_sliderSensitivity.DisableThumbPaint += new Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXSliderPanel.GameSynthVoiceFXSliderPanelSliderExtraPaintEventHandler( m_sliderSensitivity_DisableThumbPaint);
            SetupSlider("Noise threshold", m_sliderNoiseThreshold);
            SetupSlider("Sensitivity", m_sliderSensitivity);
            SetupComboBox();
            SetupButton();
            // The title image is still painted, but by OnPaint rather than by the PictureBox.
            m_picTitle.Visible = false;
            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws at the image's own size, not the PictureBox size.
            e.Graphics.DrawImage(m_picTitle.Image, m_picTitle.Location.X, m_picTitle.Location.Y, m_picTitle.Image.Width, m_picTitle.Image.Height);   
            base.OnPaint(e);
        }

        public void ResetSliders()
        {
            // Re-runs the combo handler, so both sliders are reloaded from the effect for the
            // current kind.
            m_cmbKinds_IndexChanged(m_cmbKinds);
        }
        private void SetupSlider( string parameterName, Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXSliderPanel sliderPanel)
        {
            sliderPanel.ParameterName = parameterName;
            sliderPanel.DisplayingParameterName = parameterName;
            sliderPanel.IsInteger = false;
            sliderPanel.ValueScale = Data.NumberParameter.Scale.Linear;
            // Both sliders work in real values from 0 to 1 on a linear scale, with randomization,
            // automation, meta-parameter and modulation controls turned off.
            sliderPanel.SetRealRange(0f, 1f);
            sliderPanel.DisabledRandomRange();
            sliderPanel.AutomationCurveButtonVisible = false;
            sliderPanel.MetaParameterButtonVisible = false;
            sliderPanel.DisableMoudlation();
            sliderPanel.FitSlider();
            sliderPanel.ValueChanged += 
                new Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXSliderPanel.GameSynthVoiceFXSliderPanelRandomRangeSliderValueChangeEventHandler(
                    sliderPanel_ValueChanged);
        }
        private void SetupComboBox()
        {
            m_cmbKinds.ParameterName = "Curve";
            m_cmbKinds.Title = "Curve";
            m_cmbKinds.Items = COMBO_BOX_ITEMS;
            // The handler is attached before the index is set, so any IndexChanged raised by that
            // assignment already loads the slider values.
            m_cmbKinds.IndexChanged += new Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXComboBoxPanel.GameSynthVoiceFXComboBoxPanelEventHandler(m_cmbKinds_IndexChanged);
            m_cmbKinds.SelectedIndex = 0;
        }
        private void SetupButton()
        {
            m_btnClose.Click += new EventHandler(m_btnClose_Click);
        }

        void m_sliderSensitivity_DisableThumbPaint(Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXSliderPanel sender, GameSynthRandomRangeSlider slider, Graphics g, RectangleF clipRectangle)
        {
            
        }

        void sliderPanel_ValueChanged(Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXSliderPanel sender, float valule, float randomMin, float randomMax)
        {
            if(sender == m_sliderNoiseThreshold)
            {
                // Picks the threshold parameter by kind, for example Pitch writes
                // "PitchNoiseThreshold".
                switch( m_typeOfAnalysis)
                {
                    case WaveFileFeatures.Types.Amplitude:
                        m_inputEffect.Parameters["AmplitudeNoiseThreshold"].Value = valule;
                        break;
                    case WaveFileFeatures.Types.Pitch:
                        m_inputEffect.Parameters["PitchNoiseThreshold"].Value = valule;
                        break;
                    case WaveFileFeatures.Types.Noisiness:
                        m_inputEffect.Parameters["NoisinessNoiseThreshold"].Value = valule;
                        break;
                }
            }
            else if( sender == m_sliderSensitivity)
            {
                // Amplitude has no case here, so a sensitivity change writes nothing in that mode;
                // the slider is disabled for Amplitude anyway.
                switch (m_typeOfAnalysis)
                {
                    case WaveFileFeatures.Types.Pitch:
                        m_inputEffect.Parameters["PitchSensitivity"].Value = valule;
                        break;
                    case WaveFileFeatures.Types.Noisiness:
                        m_inputEffect.Parameters["NoisiessSensitivity"].Value = valule;
                        break;
                }
            }
            // Runs for every slider change, even when no parameter case matched.
            Globals.Patch.IsModified = true;
        }

        private void m_cmbKinds_IndexChanged(Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXComboBoxPanel sender)
        {
            // Only Pitch and Noisiness (indices 1 and 2) enable sensitivity. The value label is
            // hidden together with the slider.
            m_sliderSensitivity.Enabled = (sender.SelectedIndex != 0) ? true: false;
            m_sliderSensitivity.ChangeValueLabelVisible(m_sliderSensitivity.Enabled);
            
            // The index must be 0 to 2. For example, index 2 gives "Noisiness", which loads
            // NoisinessNoiseThreshold and NoisiessSensitivity into the sliders.
            switch (COMBO_BOX_ITEMS[sender.SelectedIndex])
            {
                case "Amplitude":
                    m_typeOfAnalysis = WaveFileFeatures.Types.Amplitude;
                    // The sensitivity slider keeps its previous position here, because it is
                    // disabled.
                    m_sliderNoiseThreshold.SetRealValue((float)m_inputEffect.Parameters["AmplitudeNoiseThreshold"].Value);
                    break;
                case "Pitch":
                    m_typeOfAnalysis = WaveFileFeatures.Types.Pitch;
                    m_sliderNoiseThreshold.SetRealValue((float)m_inputEffect.Parameters["PitchNoiseThreshold"].Value);
                    m_sliderSensitivity.SetRealValue((float)m_inputEffect.Parameters["PitchSensitivity"].Value);
                    break;
                case "Noisiness":
                    m_typeOfAnalysis = WaveFileFeatures.Types.Noisiness;
                    m_sliderNoiseThreshold.SetRealValue((float)m_inputEffect.Parameters["NoisinessNoiseThreshold"].Value);
                    m_sliderSensitivity.SetRealValue((float)m_inputEffect.Parameters["NoisiessSensitivity"].Value);
                    break;
            }
        }

        private void m_btnClose_Click(object sender, EventArgs e)
        {
            // Hides the form instead of disposing it, so the same instance and its control setup
            // can be shown again.
            Visible = false;
        }
    }
}
