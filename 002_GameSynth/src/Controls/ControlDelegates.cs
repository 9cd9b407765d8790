using System.Drawing;

namespace GameSynth.Controls
{
    // EnvelopePanel events.
    public delegate void EnvelopePanelNodeEventHandler(PointF[] pointArray);
    public delegate void EnvelopePanelDrawingEventHandler(Graphics g);
    /// <summary>
    /// As the drawing event, with the node points passed alongside the Graphics.
    /// </summary>
    public delegate void EnvelopePanelDrawingNodeEventHandler(Graphics g, PointF[] points);

    // MixTargetControl events.
    public delegate void OnBandValueChangEventHandler(int index, float value);
    public delegate void OnBandOverEventHandler(int index);
}
