namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Both status checks always return false, and Process never writes to this module's
    /// InstanceOutputs row.
    /// </summary>
    public class PureDataModule : Module
    {
        /// <summary>
        /// Determines whether this instance is processing.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is processing; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsProcessing()
        {
            return false;
        }

        public override bool IsInfinite()
        {
            // Always false, so this module never counts as running without end.
            return false;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
        }

        /// <summary>
        /// Processes one sample of this module.
        /// </summary>
        /// <param name="patch">The patch.</param>
        /// <param name="calculationIndex">The calculation index.</param>
        /// <param name="inputInstances">The input instances.</param>
        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        public override void Terminate()
        {
        }
    }
} 
