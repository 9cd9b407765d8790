using System.Drawing;

namespace GameSynth.Controls
{
    // SpectralPanel events.
    public delegate void SpectralPanelEventHandler(GameSynth.PeakData[] peaks);
    public delegate Color SpectralPanelGetPeackColorEventHandler(SpectralPanel sender);
    public delegate void SpectralPanelDrawingEventHandler(Graphics g);
    /// <summary>
    /// Handlers get the Graphics to draw on and the peaks.
    /// </summary>
    public delegate void SpectralPanelDrawingCurveEventHandler(Graphics g, GameSynth.PeakData[] peaks);
}
