/*
 * Edits a formant filter effect with two vowel combo boxes side by side and a Morphing slider to
 * their right, all on the row below the title.
 */
using System.Windows.Forms;
using GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters;
using GameSynth.Data;
using GameSynth.Data.Patches.VoiceFX;
using System.Drawing;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    [VoiceFXEffectPanel(typeof(VoiceFXFormantFilter))]
    public class VoiceFXFormantFilterPanel : VoiceFXEffectPanelBase
    {
        private System.ComponentModel.IContainer components;

        public VoiceFXFormantFilterPanel(VoiceFXEffectInstance effectInstance)
            : base(effectInstance)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the icon image for the effect panel.
        /// </summary>
        protected override Image GetIcon()
        {
            return Properties.Resources.GS_VoiceFX_EP_Icon_FormantFilter;
        }

        /// <summary>
        /// Gets the content panel controls specific for this effect panel.
        /// </summary>
        protected override Control[] GetSpecificContentControls()
        {
            GameSynthVoiceFXComboBoxPanel vowel1ComboPanel = GetComboBox("Vowel 1", 200);
            vowel1ComboPanel.Location = this.TitleLabelLeftBottom;

            GameSynthVoiceFXComboBoxPanel vowel2ComboPanel = GetComboBox("Vowel 2", 200);
            // The second combo box sits 6 pixels right of the first and top-aligned with it; the
            // Morphing slider repeats that spacing after it.
            vowel2ComboPanel.Location = new Point(vowel1ComboPanel.Right + 6, vowel1ComboPanel.Top);

            // Both vowel lists open to the same 430-pixel drop-down height.
            vowel1ComboPanel.DropDownHeight = vowel2ComboPanel.DropDownHeight = 430;

            GameSynthVoiceFXSliderPanel morphingSliderPanel = GetRandomRangeSlider("Morphing");
            morphingSliderPanel.Location = new Point(vowel2ComboPanel.Right + 6, vowel1ComboPanel.Top);

            // The three controls are returned in left-to-right order.
            return new Control[] { vowel1ComboPanel, vowel2ComboPanel, morphingSliderPanel };
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when one exists, then lets the base class release
            // its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "VoiceFXFormantFilterPanel";
            this.ResumeLayout(false);
        }
    }
}
