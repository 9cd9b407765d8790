namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// A processor that keeps sounding once its input stops (delays, reverbs, ...).
    /// </summary>
    public interface IProcessorAddingTail
    {
        int GetTailSize();

        int PositionInTail();

        void TailProcessing(ref ModularPatch patch, ref InputInstance[] inputInstances);
    }
}
