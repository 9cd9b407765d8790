using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// An object placed on the modular patching panel (a module instance or a note).
    /// </summary>
    public interface IModularPanelObject
    {
        Guid ID { get; }
        PointF Position { get; set; }
        RectangleF Rectangle { get; }
    }
}
