using System.Drawing;

namespace GameSynth.Data
{
    /// <summary>
    /// A background picture the user loaded into the sketch pad, with the file it came from. A
    /// value type: the patches allocate the slots as a bare array and every reader takes
    /// .Image of a slot, which is null for an empty one.
    /// </summary>
    public struct SketchPadUserBackgroundImageData
    {
        public Image Image { get; set; }

        public string OriginalPath { get; set; }
    }
}
