namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Family of a module, given by its [Module] attribute. Its value forms the high half of the
    /// identifier written to the binary export.
    /// </summary>
    public enum ModuleType
    {
        AudioGenerator,
        AudioProcessor,
        ControlGenerator,
        EventGenerator,
        Output
    }
}
