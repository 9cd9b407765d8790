using System.Collections.Generic;

namespace GameSynth.DSP
{
    /// <summary>
    /// A growable vector of values.
    /// </summary>
    public class GVector<T> : List<T>
    {
    }
}
