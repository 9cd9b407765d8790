using System;


namespace GameSynth
{
    /// <summary>
    ///This structure holds an import range of Int32
    /// </summary>
    public struct Range
    {
        /// <summary>
        /// Min is inclusive, max is exclusive
        /// Because we mix up index counting with programming languages that are using 0-based array indexing, the maximum will be inclusive
        /// </summary>
        public int Minimum;

        /// <summary>
        /// Max is inclusive. range (1,1) has 1 element
        /// range (1,2) has 2 entries, (1,3) has 3 etc.
        /// </summary>
        public int Maximum;

        /// <summary>
        /// Both values are stored as given, and nothing checks that min &lt;= max.
        /// </summary>
        public Range(int min, int max)
        {
            Minimum = min;
            Maximum = max;
        }

    }
}
