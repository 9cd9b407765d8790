/*
 * Holds three unsigned cost figures for a patch: CPU cycles, running memory and model data size.
 * Nothing here computes them.
 */
namespace GameSynth.Data
{
    public class PatchCost
    {
        public uint CPUCycles
        {
            get { return m_cpuCycles; }
            set { m_cpuCycles = value; }
        }
        public uint RunningMemory
        {
            get { return m_runningMemory; }
            set { m_runningMemory = value; }
        }
        public uint ModelDataSize
        {
            get { return m_modelDataSize; }
            set { m_modelDataSize = value; }
        }

        private uint m_cpuCycles;
        private uint m_runningMemory;
        private uint m_modelDataSize;
    }
}
