/*
 * Pairs a two-dimensional point with a width and prints both as readable text.
 */
using System.Drawing;

namespace GameSynth
{
    public struct PeakData
    {

        public PointF Position { get; set; }

        public float Width { get; set; }


        override public string ToString()
        {
            return "Position: " + Position.ToString() + ", Width: " + Width.ToString();
        }

    }

}
