/*
 * Holds a value together with a random range, draws uniform samples from that range, and exports
 * all three floats.
 */
using System;

using GameSynth.Export;

namespace GameSynth.Data
{
    public class RandomRangeData
    {
        public float Value { get; set; }
        public float MinRandomRange { get; set; }
        public float MaxRandomRange { get; set; }

        public RandomRangeData(float value, float min, float max)
        {
            Value = value;
            MinRandomRange = min;
            MaxRandomRange = max;
        }

        public float GetRandomValue()
        {
            // NextDouble lies in [0, 1), so with min 2 and max 6 a draw of 0.25 gives 2 + 4 × 0.25
            // = 3. Value itself plays no part in the draw.
            return (float)(MinRandomRange + (MaxRandomRange - MinRandomRange) * Globals.Random.NextDouble());
        }

        public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // Writes three floats in the order Value, Min, Max, with no alignment padding
            // afterwards.
            writer.Write(this.Value);
            writer.Write(this.MinRandomRange);
            writer.Write(this.MaxRandomRange);
        }
    }
}
