/*
 * Declares a module with one audio input, one audio output and no parameters. Its only per-sample
 * work is to copy the processing state of the parent on input 0; Process reads no input sample and
 * writes nothing to the patch's output array.
 */
namespace GameSynth.Data.Patches.Modular
{
    public class VocalTract : Module
    {
        public VocalTract()
        {
            m_name = "Vocal Tract";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;
            m_size.Width += 10f;
            m_inputDefs.Add("input", new ModulePlug("input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0.0f)));
            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1f)));
            m_bitmap = GameSynth.Properties.Resources.GSMI_VocalTract;
            CreateParameterNameList();
        } // end of VocalTract

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        public override void Initialize()
        {
            // Resets the processing flag, so the module starts each run as not processing until
            // Process sees an active parent.
            m_isProcessing = false;
        } // end of Initialize()

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);
        } // end of Process()

        public override void Terminate()
        {
        } // end of Terminate()
    } // end of class VocalTract
} // end of namespace GameSynth.Data.Patches.Modular
