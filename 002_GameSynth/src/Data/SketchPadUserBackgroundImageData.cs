using System.Drawing;

namespace GameSynth.Data
{
    /// <summary>
    /// A background picture the user loaded into the sketch pad, with the file it came from.
    /// </summary>
    public class SketchPadUserBackgroundImageData
    {
        public Image Image { get; set; }

        public string OriginalPath { get; set; }
    }
}
