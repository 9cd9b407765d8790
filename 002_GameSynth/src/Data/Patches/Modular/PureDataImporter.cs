/*
 * Import entry point that empties the given patch, then returns false.
 */
namespace GameSynth.Data.Patches.Modular
{
    public class PureDataImporter
    {
        public bool ImportPatch(ref ModularPatch patch, string pdFile)
        {
            patch.Clear();

            return false;
        }
    }
}
