using System;
using System.Drawing;
using System.Linq;
using GameSynth.DSP;

namespace GameSynth.Controls.Editor
{
    /// <summary>
    /// Shows the bands of a filter bank parameter on the noise-bands view: each band is a peak at
    /// its frequency, with its amplitude as height and its bandwidth as width. The bands are
    /// edited in their own form, so this view is read-only.
    /// </summary>
    public class GameSynthFilterBankModulePanel : GameSynthNoiseBandsModulePanel
    {
        public GameSynthFilterBankModulePanel(string parameterName)
            : base(parameterName)
        {
            this.ReadOnly = true;
        }

        public void SetPeaksFromNoiseBandArray(NoiseBand[] bands)
        {
            this.Peaks = bands.Select(band => new PeakData() { Position = new PointF(band.Frequency, band.Amplitude), Width = band.Bandwidth }).ToArray();
            this.SpectralPanel.Peaks = this.Peaks;
        }
    }
}
