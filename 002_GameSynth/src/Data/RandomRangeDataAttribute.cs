/*
 * Attribute that carries a parameter name, read-only after construction.
 */
using System;

namespace GameSynth.Data
{
    public class RandomRangeDataAttribute : Attribute
    {
        public string ParameterName { get; private set; }

        public RandomRangeDataAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }
    }
}
