/*
 * Holds a selected enum index and the set of indices eligible for random choice, and writes both
 * to the binary export as a fixed-shape record.
 */
using GameSynth.Export;

namespace GameSynth.Data
{
    public class RandomEnumData
    {
        public short LastSelectedIndex { get; set; }
        public short[] RandomIndices { get; set; }

        public RandomEnumData(short lastSelectedIndex, short[] randomIndices)
        {
            LastSelectedIndex = lastSelectedIndex;
            RandomIndices = randomIndices;
        }

        public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // The cast to ushort means an index of -1 is written as 0xFFFF.
            writer.Write((ushort)this.LastSelectedIndex);
            if (this.RandomIndices != null)
            {
                writer.Write((ushort)this.RandomIndices.Length);
                uint bitmask = 0;
                foreach (short index in this.RandomIndices)
                {
                    // Sets one bit per listed index. For example, {0, 2, 5} gives 1 + 4 + 32 = 37
                    // (0x25).
                    bitmask += (1u << index);
                }
                writer.Write(bitmask);
            }
            else
            {
                // A null list writes the same shape with a zero count and an empty mask, so the
                // record size does not depend on the list.
                writer.Write((ushort)0);
                writer.Write((uint)0);
            }

            writer.AlignToWord(context.Alignment);
        }
    }
}
